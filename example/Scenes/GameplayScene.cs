// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game against the AI: the setup screen, the board with both players, the ads, the in-game
/// menu with its log, help and settings windows, the simulation window and the cheat field.
/// </summary>
public static class GameplayScene
{
    public static void Build()
    {
        Ui.Add<CTD.Settings>(null, "Settings");
        Transform canvas = Ui.Canvas();
        // Setup comes first so that it has picked the AI profile before the board's windows start.
        Setup setup = SetupScreen(canvas);
        GameControl control = Board<GameControl>(canvas);
        setup.control = control;

        AdManager ads = Ui.Add<AdManager>(canvas, "Ads");
        ads.largeImageObjects = new List<ClickableAd> { Ad(canvas, "Large Ad") };
        ads.mediumImageObjects = new List<ClickableAd> { Ad(canvas, "Medium Ad") };
        ads.gameplayLogoImageObjects = new List<ClickableAd> { Ad(canvas, "Logo Ad") };
        ads.setupLogoImageObjects = new List<ClickableAd> { Ad(setup.transform, "Setup Logo Ad") };

        GameMenu(canvas, control.UI.MessageLog);

        SimulationControl simulation = Ui.Add<SimulationControl>(canvas, "Simulation");
        simulation.simulationStatWindow = Ui.Window(canvas, "Simulation Window", "Simulation");
        simulation.simulationStatText = Ui.Text(simulation.simulationStatWindow.transform, "Stats");
        simulation.setup = setup;
        // The number of games Simulate plays, a setting of the host (see the README).
        if (int.TryParse(System.Environment.GetEnvironmentVariable("GAME_SIMULATION_RUNS"), out int runs))
        {
            SimulationControl.numSimulationsToRun = runs;
        }

        CheaterUI cheater = Ui.Add<CheaterUI>(canvas, "Cheats");
        cheater.cheatInputObject = Ui.Obj(cheater.transform, "Cheat Input", false);
        cheater.cheatInputField = Ui.Field(cheater.cheatInputObject.transform, "Cheat Code");
    }

    /// <summary>
    /// The board that the game and the tutorial share: the control object of type T with its
    /// UIManager, CardEffects, CardTriggers, CardFactory (and the card prefab) and GlowEffect, the
    /// two players with their zones (the enemy's played by a PlayerSimulator), the tabletop, the card viewer and the end-of-round window.
    /// The message log is made here, hidden, for the scene to show where it wants.
    /// </summary>
    public static T Board<T>(Transform canvas) where T : GameControl
    {
        GameObject controlObject = Ui.Obj(null, "GameControl");
        T control = controlObject.AddComponent<T>();
        UIManager ui = controlObject.AddComponent<UIManager>();
        control.UI = ui;
        control.cardEffects = controlObject.AddComponent<CardEffects>();
        controlObject.AddComponent<CardTriggers>();
        controlObject.AddComponent<CardFactory>().cardPrefab = CardPrefab();
        controlObject.AddComponent<GlowEffect>();

        ui.gameplayUICanvas = canvas.GetComponent<Canvas>();
        ui.MessageLog = Ui.Text(canvas, "Messages");
        ui.MessageLog.gameObject.SetActive(false);
        ui.endTurnButton = Ui.Button(canvas, "End Turn", "End Turn");
        ui.endTurnButton.gameObject.AddComponent<Animator>();
        control.playerOwner = Seat(canvas, "Player");
        control.enemyOwner = Seat(canvas, "Enemy");
        control.enemyOwner.gameObject.AddComponent<PlayerSimulator>();
        ui.tabletopUI = Tabletop(canvas);
        ui.cardViewerUI = CardViewer(canvas);
        ui.endOfRoundUI = EndOfRound(canvas);
        return control;
    }

    /// <summary>
    /// The card every CardFactory card is cloned from; its button is the card's click.
    /// </summary>
    static GameObject CardPrefab()
    {
        GameObject prefab = Ui.Obj(null, "Card");
        prefab.layer = LayerMask.NameToLayer("CardsUI");
        Card card = prefab.AddComponent<Card>();
        prefab.AddComponent<Draggable>();
        prefab.AddComponent<CanvasGroup>();
        prefab.AddComponent<LayoutElement>();
        prefab.AddComponent<Image>();
        prefab.AddComponent<Button>();
        card.image = Ui.Image(prefab.transform, "Face");
        card.cardHidingImage = Ui.Image(prefab.transform, "Back");
        card.cardHidingImage.sprite = Resources.Load<Sprite>("CardImages/Card Back");
        card.highlight = Ui.Image(prefab.transform, "Highlight", false);
        card.highlight.color = Color.yellow;
        card.scoreText = Ui.Text(prefab.transform, "Score");
        Engine.MarkAsPrefab(prefab);
        return prefab;
    }

    /// <summary>
    /// A player with a drop zone for the hand and each play zone, a deck and a discard pile.
    /// </summary>
    static Player Seat(Transform canvas, string name)
    {
        Player player = Ui.Add<Player>(canvas, name);
        player.handZone = Zone(player.transform, "Hand", ZoneType.Hand);
        player.assetZone = Zone(player.transform, "Assets", ZoneType.Asset);
        player.defenseZone = Zone(player.transform, "Defenses", ZoneType.Defense);
        player.attackZone = Zone(player.transform, "Attacks", ZoneType.Attack);
        player.deckObject = Ui.Obj(player.transform, "Deck");
        player.discardZone = Ui.Obj(player.transform, "Discard").transform;
        return player;
    }

    static Transform Zone(Transform parent, string name, ZoneType type)
    {
        DropZone zone = Ui.Add<DropZone>(parent, name);
        zone.zoneType = type;
        return zone.transform;
    }

    static TabletopUI Tabletop(Transform canvas)
    {
        TabletopUI tabletop = Ui.Add<TabletopUI>(canvas, "Tabletop");
        Transform t = tabletop.transform;
        ScoreUI score = Ui.Add<ScoreUI>(t, "Score");
        score.player1Slider = Ui.Image(score.transform, "Player Score Bar");
        score.player1Text = Ui.Text(score.transform, "Player Score", "0");
        score.player2Slider = Ui.Image(score.transform, "Enemy Score Bar");
        score.player2Text = Ui.Text(score.transform, "Enemy Score", "0");
        tabletop.scoreUI = score;
        tabletop.player1TurnIndicator = TurnLight(t, "Player Turn Light");
        tabletop.player2TurnIndicator = TurnLight(t, "Enemy Turn Light");
        tabletop.cardsPlayedCount = Ui.Text(t, "Cards Played", "0");
        tabletop.player1DeckCount = Ui.Text(t, "Player Deck", "0");
        tabletop.player2DeckCount = Ui.Text(t, "Enemy Deck", "0");
        tabletop.centerNotificationMessage = Ui.Text(t, "Center Console");
        return tabletop;
    }

    static IndicatorLight TurnLight(Transform parent, string name)
    {
        IndicatorLight light = Ui.Add<IndicatorLight>(parent, name);
        light.lightSprite = light.gameObject.AddComponent<Image>();
        light.disabledColor = Color.gray;
        return light;
    }

    /// <summary>
    /// The viewer slides in and out through its animator; the deck search window sits beside it.
    /// </summary>
    static CardViewerUI CardViewer(Transform canvas)
    {
        CardViewerUI viewer = Ui.Add<CardViewerUI>(canvas, "Card Viewer");
        Transform t = viewer.transform;
        viewer.viewerAnimator = viewer.gameObject.AddComponent<Animator>();
        viewer.cardImage = Ui.Image(t, "Card Image");
        viewer.chooseCardButton = Ui.Button(t, "Choose", "Choose", false);
        Ui.Image(viewer.chooseCardButton.transform, "ButtonBorder");
        viewer.optionalCardButton = Ui.Button(t, "Use Effect", "Use Effect", false);
        viewer.closeViewButton = Ui.Button(t, "Close Card", "Close Card");
        viewer.attachedCardObjects = new List<GameObject>();
        viewer.attachedCardWindow = Ui.Obj(t, "Attached Cards", false);
        viewer.attachedCardObjectContainer = viewer.attachedCardWindow;
        viewer.searchedDeckWindow = Ui.Obj(canvas, "Deck Search", false);
        viewer.searchedDeckObjectContainer = Ui.Obj(viewer.searchedDeckWindow.transform, "Found Cards");
        viewer.chooseFromDeckButton = Ui.Button(viewer.searchedDeckWindow.transform, "Choose From Deck", "Choose From Deck");
        return viewer;
    }

    static EndOfRoundUI EndOfRound(Transform canvas)
    {
        EndOfRoundUI endOfRound = Ui.Add<EndOfRoundUI>(canvas, "End Of Round");
        endOfRound.raycastBlocker = Ui.Image(endOfRound.transform, "Raycast Blocker");
        endOfRound.raycastBlocker.enabled = false;
        endOfRound.window = Ui.Obj(endOfRound.transform, "End Of Round Window", false);
        Transform t = endOfRound.window.transform;
        endOfRound.endOfRoundHeader = Ui.Text(t, "Header");
        endOfRound.playerHeader = Ui.Text(t, "Player Header");
        endOfRound.playerScoreText = Ui.Text(t, "Player Points");
        endOfRound.opponentHeader = Ui.Text(t, "Opponent Header");
        endOfRound.opponentScoreText = Ui.Text(t, "Opponent Points");
        endOfRound.gameEndCurrencyEarnedNotification = Ui.Text(t, "Coins Earned");
        endOfRound.confirmEndOfRound = Ui.Button(t, "Confirm", "Continue");
        return endOfRound;
    }

    /// <summary>
    /// The pre-game screen: the AI opponent with its avatar and name, the player's decks and the
    /// start, simulate and back buttons.
    /// </summary>
    static Setup SetupScreen(Transform canvas)
    {
        Setup setup = Ui.Add<Setup>(canvas, "Setup");
        Transform t = setup.transform;
        setup.AITypes = new List<GameObject>();
        setup.imageOfAIType = Ui.Image(t, "AI Avatar");
        setup.textForAIType = Ui.Text(t, "AI Name");
        setup.prevTypeButton = Ui.Button(t, "Previous", "Previous");
        setup.nextTypeButton = Ui.Button(t, "Next", "Next");
        setup.deckButtonContainer = Ui.Obj(t, "Decks");
        setup.deckButtonPrefab = Ui.Button(null, "Deck", "Deck").gameObject;
        Engine.MarkAsPrefab(setup.deckButtonPrefab);
        setup.startButton = Ui.Button(t, "Start", "Start");
        setup.simulateButton = Ui.Button(t, "Simulate", "Simulate");
        setup.backButton = Ui.Button(t, "Back", "Back");
        return setup;
    }

    static ClickableAd Ad(Transform parent, string name)
    {
        ClickableAd ad = Ui.Add<ClickableAd>(parent, name);
        ad.cursorTexture = Resources.Load<Texture2D>("Cursors/Hand");
        return ad;
    }

    /// <summary>
    /// The menu button and its window, which holds the log (with the game's messages), help and
    /// settings windows and the quit button.
    /// </summary>
    static void GameMenu(Transform canvas, TextMeshProUGUI messageLog)
    {
        GameMenu menu = Ui.Add<GameMenu>(canvas, "Game Menu");
        menu.openMenuButton = Ui.Button(canvas, "Menu", "Menu");
        menu.menuWindow = Ui.Obj(canvas, "Menu Window", false);
        Transform t = menu.menuWindow.transform;
        MainMenuWindow window = menu.menuWindow.AddComponent<MainMenuWindow>();
        window.headerTitle = Ui.Text(t, "Title", "Menu");
        window.closeButton = Ui.Button(t, "Resume", "Resume");
        menu.viewLogButton = Ui.Button(t, "View Log", "View Log");
        menu.helpButton = Ui.Button(t, "Help", "Help");
        menu.settingsButton = Ui.Button(t, "Settings", "Settings");
        menu.quitGameButton = Ui.Button(t, "Quit Game", "Quit Game");

        menu.logWindow = Ui.Window(t, "Log Window", "Log");
        messageLog.transform.SetParent(menu.logWindow.transform, false);
        messageLog.gameObject.SetActive(true);
        menu.helpWindow = TutorialScenes.HelpWindow(t, false);

        GameObject settings = Ui.Window(t, "Settings Window", "Settings");
        SettingsView view = MainMenuScene.Sliders(settings.AddComponent<SettingsView>(), settings.transform);
        view.settingsWindow = settings;
        menu.settingsWindow = settings;
    }
}
