/*
 * In-game pause menu: opening it freezes game time, and only the chosen log, help or settings
 * subwindow is shown at a time. Start primes the settings view from CTD.Settings before wiring the
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class GameMenu : MonoBehaviour
{
    public GameObject menuWindow;
    public GameObject logWindow;
    public GameObject helpWindow;
    public GameObject settingsWindow;
    
    public Button openMenuButton;
    public Button quitGameButton;
    public Button viewLogButton;
    public Button helpButton;
    public Button settingsButton;

    private void Start()
    {
        SettingsView view = settingsWindow.GetComponent<SettingsView>();
        // Initialize runs before the slider values are set, so the sliders already forward changes
        // to Settings when these values are assigned.
        view.Initialize();
        view.sliderMusicVolume.value = CTD.Settings.instance.volumeBGM;
        view.UpdateVolumeValueDisplay( CTD.Settings.instance.volumeBGM );
        view.sliderSFXVolume.value = CTD.Settings.instance.volumeSFX;
        view.UpdateSFXVolumeDisplay( CTD.Settings.instance.volumeSFX );

        openMenuButton.onClick.AddListener( () => { OpenMenu(); } );
        quitGameButton.onClick.AddListener( () => { 
            SceneManager.LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.MainMenu ) ); 
            // Time.timeScale persists across scene loads, so it is reset to 1 here to keep the
            // main menu from starting frozen.
            Time.timeScale = 1;
        } );
        settingsButton.onClick.AddListener( () => { 
            OpenSettingsWindow(); 
        } );
        viewLogButton.onClick.AddListener( () => { OpenLogWindow(); } );
        helpButton.onClick.AddListener( () => { OpenHelpWindow(); } );
    }

    public void OpenMenu()
    {
        CloseSubwindows();
        // A timeScale of 0 pauses time-based play; MainMenuWindow.CloseMenu puts it back to 1.
        Time.timeScale = 0;
        menuWindow.SetActive( true );
    }

    public void OpenHelpWindow()
    {
        CloseSubwindows();
        helpWindow.SetActive( true );
    }

    public void OpenLogWindow()
    {
        CloseSubwindows();
        logWindow.SetActive( true );
    }

    public void OpenSettingsWindow()
    {
        CloseSubwindows();
        settingsWindow.SetActive( true );
    }

    /* Button Utility Methods */
    private void CloseSubwindows()
    {
        // Hides the three subwindows but leaves menuWindow itself open.
        logWindow.SetActive( false );
        helpWindow.SetActive( false );
        settingsWindow.SetActive( false );
    }
}
