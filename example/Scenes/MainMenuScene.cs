// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: the menu buttons, the profile header and its windows, settings, and the help,
/// credits, version notes, feedback, create-profile and loading windows.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// Builds the main menu scene. Settings and ProfileManager sit on root objects outside the
    /// canvas, and everything else hangs under the canvas. The profile header and the
    /// create-profile window are given to ProfileManager, and the buttons and windows are given to
    /// MainMenuController, so later code reaches them through those two components.
    /// </summary>
    public static void Build()
    {
        Ui.Add<CTD.Settings>(null, "Settings");
        Transform canvas = Ui.Canvas();

        // Save is added to the same object as ProfileManager, so the two live and die together.
        ProfileManager profileManager = Ui.Add<ProfileManager>(null, "ProfileManager");
        profileManager.gameObject.AddComponent<Save>();
        // Header returns the ProfileView and also builds the stats window it opens, as a separate
        // canvas child.
        profileManager.profileView = Header(canvas);
        profileManager.createProfileWindow = CreateProfileWindow(canvas);

        MainMenuController menu = Ui.Add<MainMenuController>(canvas, "Main Menu");
        Transform buttons = Ui.Obj(canvas, "Menu Buttons").transform;
        // Each button gets an object named by the first string and a label showing the second, all
        // under "Menu Buttons" in this order.
        menu.startGameButton = Ui.Button(buttons, "Start Game", "Start Game");
        menu.deckBuilderButton = Ui.Button(buttons, "Deck Builder", "Deck Builder");
        menu.signInButton = Ui.Button(buttons, "Sign In", "Sign In");
        menu.createProfileButton = Ui.Button(buttons, "Create Profile", "Create Profile");
        // The online-mode toggle starts labelled "Play Offline".
        menu.toggleOnlinePlayModeButton = Ui.Button(buttons, "Play Offline", "Play Offline");
        menu.helpButton = Ui.Button(buttons, "Help", "Help");
        menu.settingsButton = Ui.Button(buttons, "Settings", "Settings");
        menu.bonusButton = Ui.Button(buttons, "Bonus", "Bonus");
        menu.creditsButton = Ui.Button(buttons, "Credits", "Credits");
        menu.versionNotesButton = Ui.Button(buttons, "Version Notes", "Version Notes");
        menu.feedbackButton = Ui.Button(buttons, "Feedback", "Feedback");
        menu.quitButton = Ui.Button(buttons, "Quit", "Quit");
        // This must come after the sign-in button exists, because SignInWindow adds the listener
        // that opens the login view to that button.
        SignInWindow(canvas, menu.signInButton);

        menu.profileManager = profileManager;
        menu.settingsView = SettingsWindow(canvas);
        // Passing true adds the tutorials button and page, and leaves the objective page hidden so
        // the tutorials page shows first.
        menu.helpWindow = TutorialScenes.HelpWindow(canvas, true);
        // Ui.Window objects start inactive, with a title and a close button that hides them again.
        menu.creditsWindow = Ui.Window(canvas, "Credits Window", "Credits");
        menu.versionNotesWindow = Ui.Window(canvas, "Version Notes Window", "Version Notes");
        menu.feedbackWindow = FeedbackWindow(canvas);
        // The loading screen starts inactive with a fixed "Loading..." label.
        menu.loadingScreen = Ui.Obj(canvas, "Loading Screen", false);
        Ui.Text(menu.loadingScreen.transform, "Text", "Loading...");
        menu.footer = Ui.Obj(canvas, "Footer");
        Ui.Text(menu.footer.transform, "Text", "A card game about defending a computer network.");
    }

    /// <summary>The signed-in player's header, with the statistics panel it opens.</summary>
    static ProfileView Header(Transform canvas)
    {
        ProfileView view = Ui.Add<ProfileView>(canvas, "Profile Header");
        // The placeholder name shows until a profile is loaded; the coins, avatar and buttons
        // below start hidden with their parent display.
        view.headerProfileName = Ui.Text(view.transform, "Profile Name", "[No Player Profile Loaded]");
        view.currentProfileDisplay = Ui.Obj(view.transform, "Current Profile", false);
        Transform display = view.currentProfileDisplay.transform;
        view.avatar = Ui.Image(display, "Avatar");
        view.profileCurrency = Ui.Text(display, "Coins");
        view.viewStatsButton = Ui.Button(display, "View Stats", "View Stats");
        view.signOutButton = Ui.Button(display, "Sign Out", "Sign Out");

        // The stats window is a sibling of the header, not its child, so hiding the header display
        // does not hide an open stats window.
        GameObject window = Ui.Window(canvas, "Stats Window", "Statistics");
        ProfileStatsUI stats = window.AddComponent<ProfileStatsUI>();
        stats.totalGamesPlayed = Ui.Text(window.transform, "Games Played");
        stats.gamesWon = Ui.Text(window.transform, "Games Won");
        stats.gamesLost = Ui.Text(window.transform, "Games Lost");
        stats.gamesTied = Ui.Text(window.transform, "Games Tied");
        stats.gamesForfeit = Ui.Text(window.transform, "Games Forfeit");
        stats.totalPointsAccumulated = Ui.Text(window.transform, "Total Points");
        stats.averageRoundsPerGame = Ui.Text(window.transform, "Average Rounds Per Game");
        stats.averageScorePerGame = Ui.Text(window.transform, "Average Score Per Game");
        stats.totalCurrencyEarned = Ui.Text(window.transform, "Total Coins Earned");
        stats.totalCardsOwned = Ui.Text(window.transform, "Cards Owned");
        view.profileStatsUI = stats;
        return view;
    }

    /// <summary>
    /// The settings sliders; SettingsView sits on an active object so Settings finds it. The labels
    /// start with what the sliders' starting value 0 means, as laid out in the editor: a slider set
    /// to the value it already holds raises no change.
    /// </summary>
    public static SettingsView SettingsWindow(Transform canvas)
    {
        // The view's own object is active, but the settings window under it starts hidden, like
        // every Ui.Window.
        SettingsView view = Ui.Add<SettingsView>(canvas, "Settings View");
        view.settingsWindow = Ui.Window(view.transform, "Settings Window", "Settings");
        // Sliders fills the window and hands back the same view.
        return Sliders(view, view.settingsWindow.transform);
    }

    /// <summary>The view's sliders and their labels, in the window.</summary>
    public static SettingsView Sliders(SettingsView view, Transform window)
    {
        view.sliderMusicVolume = Ui.Slider(window, "Music Volume");
        // "P0" formats zero as a percentage with no decimals, using the current culture's percent
        // format.
        view.musicVolumeDisplay = Ui.Text(window, "Music Volume Value", 0f.ToString("P0"));
        view.sliderSFXVolume = Ui.Slider(window, "Effects Volume");
        view.SFXVolumeDisplay = Ui.Text(window, "Effects Volume Value", 0f.ToString("P0"));
        view.sliderAISpeed = Ui.Slider(window, "AI Speed");
        view.AISpeedDisplay = Ui.Text(window, "AI Speed Value", GameSpeed.Slow.ToString());
        return view;
    }

    static GameObject FeedbackWindow(Transform canvas)
    {
        GameObject window = Ui.Window(canvas, "Feedback Window", "Feedback");
        // surveyNum is zero-based: "Survey 1" carries 0 and "Survey 2" carries 1.
        Ui.Button(window.transform, "Survey 1", "Take Survey 1").gameObject.AddComponent<SurveyButton>().surveyNum = 0;
        Ui.Button(window.transform, "Survey 2", "Take Survey 2").gameObject.AddComponent<SurveyButton>().surveyNum = 1;
        return window;
    }

    /// <summary>
    /// The registration window: Registration checks its fields on each change and posts them, with
    /// the colour its palette holds, on Register.
    /// </summary>
    static GameObject CreateProfileWindow(Transform canvas)
    {
        GameObject window = Ui.Window(canvas, "Create Profile Window", "Create Profile");
        Registration registration = window.AddComponent<Registration>();
        registration.username = Ui.Field(window.transform, "Username");
        registration.password = Ui.Field(window.transform, "Password");
        registration.verifyPassword = Ui.Field(window.transform, "Verify Password");
        // All three fields share one handler; the typed text is ignored and Registration rechecks
        // every field.
        foreach (TMP_InputField field in new[] { registration.username, registration.password, registration.verifyPassword })
        {
            field.onValueChanged.AddListener(text => registration.VerifyInputs());
        }
        ColorPicker picker = Ui.Add<ColorPicker>(window.transform, "Color Palette");
        // The palette Image goes on the picker's own object, and the selection indicator is a
        // child of it.
        picker.colorPalette = picker.gameObject.AddComponent<Image>();
        // Resources.Load returns null if no sprite exists at that path, which leaves the palette
        // image without a sprite.
        picker.colorPalette.sprite = Resources.Load<Sprite>("Images/ColorPalette");
        picker.paletteSelectionIndicator = Ui.Image(picker.transform, "Selection Indicator");
        registration.chosenColor = Ui.Image(window.transform, "Chosen Color");
        registration.colorPicker = picker;
        registration.submitButton = Ui.Button(window.transform, "Register", "Register");
        // Register starts disabled, so a click before the first field change cannot submit.
        registration.submitButton.interactable = false;
        registration.submitButton.onClick.AddListener(registration.CallRegister);
        return window;
    }

    /// <summary>
    /// The online sign-in window that the menu's sign-in button opens: Login checks its fields on
    /// each change and signs in with them; ProfileOnlineLoginView shows how it went.
    /// </summary>
    static void SignInWindow(Transform canvas, Button signInButton)
    {
        ProfileOnlineLoginView view = Ui.Add<ProfileOnlineLoginView>(canvas, "Online Login View");
        // The view's object stays active while the window it controls starts hidden.
        view.viewObject = Ui.Obj(view.transform, "Sign In Window", false);
        Transform window = view.viewObject.transform;
        Ui.Text(window, "Title", "Sign In");
        Login login = view.viewObject.AddComponent<Login>();
        login.username = Ui.Field(window, "Username");
        login.password = Ui.Field(window, "Password");
        // The validators are added to the same objects as the login fields, and each is pointed at
        // its own field.
        view.usernameInput = login.username.gameObject.AddComponent<ValidatedInputField>();
        view.passwordInput = login.password.gameObject.AddComponent<ValidatedInputField>();
        view.usernameInput.inputField = login.username;
        view.passwordInput.inputField = login.password;
        // Either field changing makes Login recheck both, ignoring the text passed in.
        login.username.onValueChanged.AddListener(text => login.VerifyInputs());
        login.password.onValueChanged.AddListener(text => login.VerifyInputs());
        view.errorText = Ui.Text(window, "Message");
        // One button is stored both as the view's sign-in button and as Login's submit button.
        view.signIn = login.submitButton = Ui.Button(window, "Log In", "Log In");
        // Log In starts disabled, so an empty form cannot be sent before either field changes.
        view.signIn.interactable = false;
        view.signIn.onClick.AddListener(login.CallLogin);
        view.closeWindow = Ui.Button(window, "Close", "Close");
        // The menu button opens the window through the view rather than by activating the object
        // directly.
        signInButton.onClick.AddListener(() => view.SetLoginWindowActive(true));
    }
}
