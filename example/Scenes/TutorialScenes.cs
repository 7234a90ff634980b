// Host example, written for this project: stands in for the engine's player and the scenes built in its editor.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The help window the menus show, the basic tutorial, the lesson scene and the card evaluator
/// tool.
/// </summary>
public static class TutorialScenes
{
    /// <summary>
    /// The help window with its page buttons and pages; the main menu's also has the tutorials
    /// button and the tutorials page with its topic buttons, which shows first.
    /// </summary>
    public static GameObject HelpWindow(Transform parent, bool tutorials)
    {
        GameObject window = Ui.Window(parent, "Help Window", "Help");
        Transform t = window.transform;
        HelpWindowUI help = window.AddComponent<HelpWindowUI>();
        if (tutorials)
        {
            help.tutorialsButton = Ui.Button(t, "Tutorials", "Tutorials");
            help.tutorialsWindow = Ui.Obj(t, "Tutorials Page");
            TutorialMenuUI menu = help.tutorialsWindow.AddComponent<TutorialMenuUI>();
            Transform page = menu.transform;
            menu.basics = Ui.Button(page, "Basics", "Basics");
            menu.gainingPoints = Ui.Button(page, "Gaining Points", "Gaining Points");
            menu.attacking = Ui.Button(page, "Attacking", "Attacking");
            menu.defending = Ui.Button(page, "Defending", "Defending");
            menu.events = Ui.Button(page, "Events", "Events");
        }
        help.cardAnatomyButton = Ui.Button(t, "Card Anatomy", "Card Anatomy");
        help.objectiveButton = Ui.Button(t, "Objective", "Objective");
        help.playingCardsButton = Ui.Button(t, "Playing Cards", "Playing Cards");

        help.cardAnatomyWindow = Ui.Obj(t, "Card Anatomy Page", false);
        CardAnatomyController anatomy = help.cardAnatomyWindow.AddComponent<CardAnatomyController>();
        Ui.Text(anatomy.transform, "Text", "Each card shows its title, type and subtype, its points and how long it stays in play. Click Next Card to see another.");
        // The editor shows the first playable card until the browser steps on.
        anatomy.cardDisplayObject = Ui.Image(anatomy.transform, "Card");
        anatomy.cardDisplayObject.sprite = CardFactory.LoadSprite(EnumHelper.GetCardFilename(CardFactory.cardsAvailableForPlay.First()));
        anatomy.interactableDisplayObject = Ui.Button(anatomy.transform, "Next Card", "Next Card");

        help.objectiveWindow = Ui.Obj(t, "Objective Page", !tutorials);
        Ui.Text(help.objectiveWindow.transform, "Text", "Build and protect your network with Asset, Defense, Attack and Event cards. The first player to reach 30 points or more at the end of a round wins; if both do, the higher score wins, and a tie plays another round.");
        help.playingCardsWindow = Ui.Obj(t, "Playing Cards Page", false);
        Ui.Text(help.playingCardsWindow.transform, "Text", "On your turn, drag up to three non-Event cards from your hand into play. Event cards can be played on either player's turn, with no limit. At the end of your turn you discard down to your hand limit and draw.");
        return window;
    }

    /// <summary>The lesson the TutorialLesson scene sets up: basic, gain, defend, attack or event.</summary>
    public static string Lesson = "basic";

    /// <summary>
    /// The basic tutorial: the board under TutorialControl, and the tutorial window with its text,
    /// OK button and arrow.
    /// </summary>
    public static void Tutorial()
    {
        Transform canvas = Ui.Canvas();
        GameplayScene.Board<TutorialControl>(canvas);
        TutorialInfo info = Ui.Add<TutorialInfo>(canvas, "Tutorial");
        info.text = Ui.Text(info.transform, "Text");
        info.nextPageButton = Ui.Button(info.transform, "Next Page", "OK");
        Image arrow = Ui.Image(canvas, "Arrow");
        info.arrow = arrow.gameObject;
        arrow.sprite = Resources.Load<Sprite>("Images/Tutorial Arrow");
    }

    /// <summary>
    /// A lesson: the board under TutorialControl, the goal text, the Begin button, each lesson's first
    /// help page (its OK button on it) under the hidden help pages, the blocker over the player's
    /// hand and the TutorialObject naming the lesson.
    /// </summary>
    public static void TutorialLesson()
    {
        Transform canvas = Ui.Canvas();
        GameControl control = GameplayScene.Board<TutorialControl>(canvas);
        TutorialSetup setup = Ui.Add<TutorialSetup>(canvas, "Tutorial Setup");
        setup.Control = control.gameObject;
        setup.UpdatePlayerGoal = Ui.Add<Text>(setup.transform, "Player Goal");
        setup.BeginButton = Ui.Button(setup.transform, "Begin", "Begin").gameObject;
        Transform pages = Ui.Obj(canvas, "Help Pages", false).transform;
        setup.BasicButtonPage1 = HelpPage(pages, "Basics", "The board: your hand at the bottom, your assets, defenses and attacks above it, the opponent's across the table, the scores at the sides.", out setup.BasicPage1);
        setup.AssetButtonPage1 = HelpPage(pages, "Gaining Points", "Asset cards earn points each round. Play assets to build your network and pass 30 points first.", out setup.AssetPage1);
        setup.DefenseButtonPage1 = HelpPage(pages, "Defending", "Defense cards protect your network: they remove attacks affecting you and prevent new ones.", out setup.DefensePage1);
        setup.AttackButtonPage1 = HelpPage(pages, "Attacking", "Attack cards cost your opponent points, cards in hand or cards in play.", out setup.AttackPage1);
        setup.EventButtonPage1 = HelpPage(pages, "Events", "Event cards can be played on either player's turn, with no limit, for special actions.", out setup.EventPage1);

        Player player = control.playerOwner, enemy = control.enemyOwner;
        setup.PlayersHand = player.handZone.gameObject;
        setup.PlayersAsset = player.assetZone.gameObject;
        setup.EnemyHand = enemy.handZone.gameObject;
        setup.EnemyAsset = enemy.assetZone.gameObject;
        setup.EnemyAttack = enemy.attackZone.gameObject;
        setup.EnemyDefense = enemy.defenseZone.gameObject;
        Ui.Image(canvas, "Hand Blocker Player1");
        Ui.Add<BeginTutorial>(null, "TutorialObject").stringType = Lesson;
    }

    /// <summary>A lesson's help page, hidden, with its OK button, which closes it.</summary>
    static GameObject HelpPage(Transform pages, string title, string text, out GameObject page)
    {
        page = Ui.Obj(pages, title + " Page 1", false);
        Ui.Text(page.transform, "Title", title);
        Ui.Text(page.transform, "Text", text);
        GameObject shown = page;
        Button ok = Ui.Button(page.transform, "OK", "OK");
        ok.onClick.AddListener(() => shown.SetActive(false));
        return ok.gameObject;
    }

    /// <summary>The card evaluator tool: it writes its table of card utilities when it starts.</summary>
    public static void CardEvaluator()
    {
        Ui.Add<CardEvaluator>(null, "CardEvaluator");
    }
}
