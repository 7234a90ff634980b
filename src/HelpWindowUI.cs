/*
 * Help panel with tabs: each tab button shows its page after hiding the others, and an optional
 * tutorials button loads the tutorial scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HelpWindowUI : MonoBehaviour
{
    public Button tutorialsButton;
    public Button cardAnatomyButton;
    public Button objectiveButton;
    public Button playingCardsButton;

    public GameObject tutorialsWindow;
    public GameObject cardAnatomyWindow;
    public GameObject objectiveWindow;
    public GameObject playingCardsWindow;

    private void Start()
    {
        // The tutorials button and window may be left unassigned, so both are null-checked while
        // the other three pairs are required.
        if(tutorialsButton != null)
        {
            tutorialsButton.onClick.AddListener( () =>
            {
                SceneManager.LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.Tutorial ) );
            } );
        }
        cardAnatomyButton.onClick.AddListener( () => { ToggleWindow( cardAnatomyWindow ); } );
        objectiveButton.onClick.AddListener( () => { ToggleWindow( objectiveWindow ); } );
        playingCardsButton.onClick.AddListener(() => { ToggleWindow( playingCardsWindow ); } );
    }

    /// <summary>
    /// Hides every page and then shows the target, so clicking the same tab again keeps it open
    /// instead of closing it.
    /// </summary>
    private void ToggleWindow( GameObject window )
    {
        if(tutorialsWindow != null)
        {
            tutorialsWindow.SetActive( false );
        }
        cardAnatomyWindow.SetActive( false );
        objectiveWindow.SetActive( false );
        playingCardsWindow.SetActive( false );

        window.SetActive( true );
    }
}
