/*
 * Main menu controller: which buttons appear depends on whether a profile is signed in and whether
 * CTD.Settings says play is online. Start fills references from live singletons, subscribes to
 * static sign-in, sign-out and login-window events, draws the first button layout and wires the
 * clicks. OnDestroy unsubscribes those static events so they stop calling into a destroyed menu.
 * Sign-in and sign-out redraw the layout through SetButtonsToDisplay, and scene changes go through
 * LoadScene behind a loading screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{

    [SerializeField] public Button quitButton;
    [SerializeField] public Button signInButton;
    [SerializeField] public Button startGameButton;

    [SerializeField] public Button deckBuilderButton;
    [SerializeField] public Button helpButton;
    [SerializeField] public Button creditsButton;
    [SerializeField] public Button versionNotesButton;
    [SerializeField] public Button feedbackButton;
    [SerializeField] public Button createProfileButton;
    [SerializeField] public Button bonusButton;

    [SerializeField] public Button settingsButton;

    [SerializeField] public Button toggleOnlinePlayModeButton;

    [SerializeField] public ProfileManager profileManager;

    [SerializeField] public SettingsView settingsView;

    [SerializeField] public GameObject creditsWindow;
    [SerializeField] public GameObject helpWindow;
    [SerializeField] public GameObject feedbackWindow;
    [SerializeField, HideInInspector] public GameObject bonusWindow;
    [SerializeField] public GameObject versionNotesWindow;

    [SerializeField] public GameObject footer;

    [SerializeField] public GameObject loadingScreen;

    private void Start()
    {
        // These three assignments replace whatever the inspector held, so VideoAdManager.instance
        // and CTD.Settings.viewInstance must already exist when this Start runs.
        bonusWindow = VideoAdManager.instance.adMenu.gameObject;
        profileManager = FindObjectOfType<ProfileManager>();
        settingsView = CTD.Settings.viewInstance;

        ProfileManager.onProfileSignedIn += OnProfileSignIn;
        ProfileManager.onProfileSignedOut += OnProfileSignedOut;

        ProfileOnlineLoginView.onWindowClosed += ShowFooter;
        ProfileOfflineLoginView.onWindowClosed += ShowFooter;

        // The layout is drawn once here for the current profile state; later changes arrive
        // through the two ProfileManager events.
        SetButtonsToDisplay( ProfileManager.instance.IsPlayerSignedIn() );

        // Switching to offline turns off online play and then signs in through the profile
        // manager.
        toggleOnlinePlayModeButton.onClick.AddListener( () =>
        {
            OfflinePlayMode();
        } );

        quitButton.onClick.AddListener( () =>
        {
            Application.Quit();
        } );

        createProfileButton.onClick.AddListener( () =>
        {
            profileManager.createProfileWindow.SetActive( true );
        } );
        startGameButton.onClick.AddListener(() =>
        {
            LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.Gameplay ) );
        } );
        deckBuilderButton.onClick.AddListener(() =>
        {
            LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.DeckBuilder ) );
        } );
        helpButton.onClick.AddListener(() =>
        {
            helpWindow.SetActive( true );
        } );
        creditsButton.onClick.AddListener(() =>
        {
            creditsWindow.SetActive( true );
        } );

        bonusButton.onClick.AddListener( () =>
        {
            ShowBonusWindow();
        } );

        settingsButton.onClick.AddListener(() =>
        {
            settingsView.ShowSettingsWindow();
        } );

        versionNotesButton.onClick.AddListener(() =>
        {
            // Version notes and feedback open and close on repeated clicks, unlike help and
            // credits, which only open.
            versionNotesWindow.SetActive( !versionNotesWindow.activeSelf );
        } );
        
        feedbackButton.onClick.AddListener(() =>
        {
            feedbackWindow.SetActive( !feedbackWindow.activeSelf );
        } );
    }

    /// <summary>
    /// The profile header's stats and sign-out buttons are hidden while the bonus window is up. The
    /// coroutine restores them once the window is deactivated elsewhere.
    /// </summary>
    private void ShowBonusWindow()
    {
        if(ProfileManager.instance != null)
        {
            ProfileManager.instance.profileView.viewStatsButton.gameObject.SetActive( false );
            ProfileManager.instance.profileView.signOutButton.gameObject.SetActive( false );
        }
        bonusWindow.SetActive( true );
        StartCoroutine( ShowHeaderButtonsOnBonusWindowClosed() );
    }

    private IEnumerator ShowHeaderButtonsOnBonusWindowClosed()
    {
        // WaitWhile checks once per frame, so the header buttons return on the first frame after
        // the window closes.
        yield return new WaitWhile( () => bonusWindow.activeSelf );
        if(ProfileManager.instance != null)
        {
            ProfileManager.instance.profileView.viewStatsButton.gameObject.SetActive( true );
            ProfileManager.instance.profileView.signOutButton.gameObject.SetActive( true );
        }
    }

    private void HideFooter()
    {
        SetFooterActive( false );
    }

    private void ShowFooter()
    {
        SetFooterActive( true );
    }

    private void SetFooterActive( bool isActive )
    {
        footer.gameObject.SetActive( isActive );
    }

    /// <summary>
    /// Clearing the flag first means that any SetButtonsToDisplay pass during sign-in takes the
    /// offline branch.
    /// </summary>
    private void OfflinePlayMode()
    {
        CTD.Settings.instance.isPlayingOnline = false;

        profileManager.OnOfflineProfileSignIn();
    }

    /// <summary>
    /// Static events outlive this object, so each handler added in Start is removed here.
    /// </summary>
    private void OnDestroy()
    {
        ProfileManager.onProfileSignedIn -= OnProfileSignIn;
        ProfileManager.onProfileSignedOut -= OnProfileSignedOut;
        ProfileOnlineLoginView.onWindowClosed -= ShowFooter;
        ProfileOfflineLoginView.onWindowClosed -= ShowFooter;

        quitButton.onClick.RemoveAllListeners();
        signInButton.onClick.RemoveAllListeners();
        startGameButton.onClick.RemoveAllListeners();
        deckBuilderButton.onClick.RemoveAllListeners();
        helpButton.onClick.RemoveAllListeners();
        creditsButton.onClick.RemoveAllListeners();
        createProfileButton.onClick.RemoveAllListeners();
        bonusButton.onClick.RemoveAllListeners();
        settingsButton.onClick.RemoveAllListeners();
        toggleOnlinePlayModeButton.onClick.RemoveAllListeners();
    }



    public void OnProfileSignIn( string profileName )
    {
        Debug.Log("display buttons");
        SetButtonsToDisplay( ProfileManager.instance.IsPlayerSignedIn() );
        ShowFooter();
    }
    /// <summary>
    /// Signing out restores online mode before the layout is redrawn, so the layout follows the
    /// online branch.
    /// </summary>
    public void OnProfileSignedOut()
    {
        CTD.Settings.instance.isPlayingOnline = true;
        SetButtonsToDisplay( ProfileManager.instance.IsPlayerSignedIn() );
    }

    private void SetButtonsToDisplay( bool isPlayerSignedIn )
    {
        // Offline play decides from local XML data; online play shows Start whenever a profile is
        // signed in.
        if(!CTD.Settings.instance.isPlayingOnline )
        {
            // This is true when at least one saved player name exists, so sign-in is offered only
            // when there is someone to sign in as.
            bool needsToCreateAPlayer = XML.GetPlayerNames().Count > 0;
            // The && short-circuit means GetCurrentPlayer is only called when someone is signed
            // in. Example: a signed-in player with zero saved decks gets no Start button.
            bool playerHasDeck = isPlayerSignedIn && XML.GetDeckNames( ProfileManager.instance.GetCurrentPlayer().xml ).Count > 0;
            signInButton.gameObject.SetActive( !isPlayerSignedIn && needsToCreateAPlayer );
            startGameButton.gameObject.SetActive( isPlayerSignedIn && playerHasDeck );
        }
        else
        {
            startGameButton.gameObject.SetActive( isPlayerSignedIn );
        }   

        quitButton.gameObject.SetActive( true );
        creditsButton.gameObject.SetActive( true );

        Debug.Log( isPlayerSignedIn );

        // Bonus, help and deck builder need a profile; the offline toggle shows only while nobody
        // is signed in.
        bonusButton.gameObject.SetActive( isPlayerSignedIn );
        helpButton.gameObject.SetActive( isPlayerSignedIn );
        deckBuilderButton.gameObject.SetActive( isPlayerSignedIn );

        toggleOnlinePlayModeButton.gameObject.SetActive( !isPlayerSignedIn );

        Debug.Log("finished buttons display");
    }
    /// <summary>
    /// The loading screen is shown before the async load starts and is not hidden here, so it
    /// covers the menu until the new scene replaces it.
    /// </summary>
    private void LoadScene( string sceneName )
    {
        loadingScreen.SetActive( true );
        SceneManager.LoadSceneAsync( sceneName );
    }
}
