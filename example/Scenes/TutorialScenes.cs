using System.Linq;
using UnityEngine;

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

    /// <summary>The card evaluator tool: it writes its table of card utilities when it starts.</summary>
    public static void CardEvaluator()
    {
        Ui.Add<CardEvaluator>(null, "CardEvaluator");
    }
}
