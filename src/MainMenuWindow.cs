/*
 * Closable window that also resumes game time on close, undoing the pause set by
 * GameMenu.OpenMenu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuWindow : MonoBehaviour
{
    public Button closeButton;

    public TextMeshProUGUI headerTitle;
    private void Start()
    {
        closeButton.onClick.AddListener( () =>
        {
            CloseMenu();
        } );
    }

    public void CloseMenu()
    {
        gameObject.SetActive( false );
        Time.timeScale = 1;
    }

    public void SetHeaderTitle( string title )
    {
        headerTitle.text = title;
    }
}
