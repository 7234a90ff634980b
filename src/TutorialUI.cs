/*
 * Runs a paged tutorial: Start fills infoStrings with the page texts and subscribes
 * PageChangeHandler_BasicTutorial to onPageChanged, then Begin shows page 0 and tells
 * TutorialControl to start the basic tutorial. Each click on nextPageButton advances pageNumber
 * and reruns the handler, which writes that page's text and, on certain pages, moves the pointer
 * arrow and places or clears the player's cards through TutorialControl.tutInstance. pageNumber is
 * the shared index into infoStrings, so the strings and the switch cases must stay aligned. On the
 * last page the button is rewired to load the main menu scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// Places the tutorial arrow can point to; every value has an entry in arrowPositions, so
/// SetArrowPosition finds a key for each one.
/// </summary>
public enum ArrowPos {
    CardsPlayed,
    PlayerHand,
    PlayerAssets,
    PlayerDefenses,
    PlayerAttacks,
    PlayerScore,
    CenterWindow,
    OffScreen,
    PlayerTurnIndicator,
    DeckCounter
}

/// <summary>
/// Panel holding the tutorial text, its next-page button and the arrow; pageNumber is set to 0 in
/// Start, so any Inspector value is overwritten.
/// </summary>
public class TutorialInfo : MonoBehaviour
{
    public Button nextPageButton;
    public int pageNumber;
    public TextMeshProUGUI text;
    public GameObject arrow;
    TextMeshProUGUI buttonText;
    /// <summary>
    /// Page texts in display order; index N is the text shown when pageNumber is N, so the 22
    /// strings added in BasicTutorial are pages 0 to 21.
    /// </summary>
    List<string> infoStrings;
    /// <summary>
    /// Called after every page change; Begin invokes it without a null check, so a handler must be
    /// subscribed before Begin runs.
    /// </summary>
    Action onPageChanged;

    /// <summary>
    /// Anchored positions for the arrow's RectTransform. OffScreen parks the arrow at (-4096,
    /// -4096) so it leaves view without being deactivated.
    /// </summary>
    private Dictionary<ArrowPos, Vector3> arrowPositions = new Dictionary<ArrowPos, Vector3>() {
        { ArrowPos.CardsPlayed, new Vector3(205f, 151f, 0f) },
        { ArrowPos.PlayerAssets, new Vector3(180f, -150f, 0f)},
        { ArrowPos.PlayerDefenses, new Vector3(180f, -50f, 0f)},
        { ArrowPos.PlayerAttacks, new Vector3(180f, 50f, 0f)},
        { ArrowPos.PlayerHand, new Vector3(180f, -240f, 0f)},
        { ArrowPos.PlayerScore, new Vector3(610f, 100f, 0f)},
        { ArrowPos.CenterWindow, new Vector3(227f, 230f, 0f)},
        { ArrowPos.OffScreen, new Vector3(-4096f, -4096f, 0f)},
        { ArrowPos.PlayerTurnIndicator, new Vector3(395f, 148f, 0f)},
        { ArrowPos.DeckCounter, new Vector3(621f, -174f, 0f)}
    };

    void Start()
    {
        pageNumber = 0;
        infoStrings = new List<string>();
        // Label child of the button, rewritten on every page and changed to "Exit" on the last
        // one.
        buttonText = nextPageButton.GetComponentInChildren<TextMeshProUGUI>();
        nextPageButton.onClick.AddListener(() => {
            NextPage();
        });

        // Must run before Begin: it fills infoStrings, so infoStrings[0] exists, and it subscribes
        // the handler that Begin calls.
        BasicTutorial();

        // This static counter is reset to zero before the tutorial starts.
        GameData.cardCounter = 0;
        Begin();

    }

    private void SetArrowPosition(ArrowPos posType) {
        // Throws KeyNotFoundException for any value missing from arrowPositions.
        Vector3 newPos = arrowPositions[posType];
        arrow.GetComponent<RectTransform>().anchoredPosition = newPos;
    }

    /// <summary>
    /// Pages 0 to 2, 14, 18 and 19 have no case, so on them only the text changes and the arrow
    /// stays where the previous page left it.
    /// </summary>
    private void PageChangeHandler_BasicTutorial() {
        // Reset on every call; case 21 below overrides it with "Exit", which works only because
        // this line runs first.
        buttonText.text = "OK";
        text.text = infoStrings[pageNumber];
        switch(pageNumber) {
            case 3:
                SetArrowPosition(ArrowPos.PlayerTurnIndicator);
                break;
            case 4:
                SetArrowPosition(ArrowPos.PlayerScore);
                break;
            case 5:
                SetArrowPosition(ArrowPos.CardsPlayed);
                break;
            case 6:
                SetArrowPosition(ArrowPos.DeckCounter);
                break;
            case 7:
                SetArrowPosition(ArrowPos.CenterWindow);
                break;
            case 8:
                SetArrowPosition(ArrowPos.OffScreen);
                break;
            case 9:
                SetArrowPosition(ArrowPos.PlayerAssets);
                // Page 9 places three named cards for the player while the arrow points at the
                // assets area.
                TutorialControl.tutInstance.PlaceCardsForPlayer(TutorialControl.tutInstance.playerOwner, new List<CardName>() { CardName.DesktopComputer, CardName.ISPConnection, CardName.LaptopComputer });
                break;
            case 10:
                SetArrowPosition(ArrowPos.OffScreen);
                // Clear out current player assets
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Asset)) {
                    Debug.Log("Eh? Card? " + card.name);
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                TutorialControl.tutInstance.PlaceCardsForPlayer(TutorialControl.tutInstance.playerOwner, new List<CardName>() { CardName.WirelessSniffing, CardName.AdvancedPersistentThreat, CardName.DataDestruction });
                SetArrowPosition(ArrowPos.PlayerAttacks);
                break;
            case 11:
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Attack)) {
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                TutorialControl.tutInstance.PlaceCardsForPlayer(TutorialControl.tutInstance.playerOwner, new List<CardName>() { CardName.Encryption, CardName.Honeypot, CardName.Firewall });
                SetArrowPosition(ArrowPos.PlayerDefenses);
                break;
            case 12:
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Defense)) {
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                // Page 12 shows three more named cards with the arrow moved off screen.
                TutorialControl.tutInstance.PlaceCardsForPlayer(TutorialControl.tutInstance.playerOwner, new List<CardName>() { CardName.ThreatAnalysis, CardName.AttendSecurityConference, CardName.PrivacyViolation });
                SetArrowPosition(ArrowPos.OffScreen);
                break;
            case 13:
                // Page 13 sends the cards of all three zones through LoadNewCardIntoDeck, covering
                // the examples placed on pages 9 to 12.
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Asset)) {
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Defense)) {
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                foreach (GameObject card in TutorialControl.tutInstance.playerOwner.GetCardsOfTypeInZone(ZoneType.Attack)) {
                    TutorialControl.tutInstance.playerOwner.LoadNewCardIntoDeck(card);
                }
                SetArrowPosition(ArrowPos.OffScreen);
                break;
            case 15:
                SetArrowPosition(ArrowPos.PlayerAssets);
                TutorialControl.tutInstance.RemoveCardsForPlayer(TutorialControl.tutInstance.playerOwner);
                break;
            case 16:
                SetArrowPosition(ArrowPos.PlayerHand);
                // DrawCards is a coroutine, so it runs through StartCoroutine on this component
                // rather than finishing inside this call; the end-turn button's Animator is
                // switched off on the same page.
                StartCoroutine(TutorialControl.tutInstance.playerOwner.DrawCards(7));
                GameControl.Instance.UI.endTurnButton.GetComponent<Animator>().enabled = false;

                break;
            case 17:
                // Page 17 enables the Draggable component on each card in the player's hand,
                // letting those cards be dragged.
                foreach (GameObject g in TutorialControl.tutInstance.playerOwner.hand) {
                    g.GetComponent<Draggable>().enabled = true;
                }
                SetArrowPosition(ArrowPos.OffScreen);
                break;
            case 20:
                SetArrowPosition(ArrowPos.OffScreen);
                break;
            case 21:
                // End of Tutorial, quit!
                buttonText.text = "Exit";
                // Removing the NextPage listener stops pageNumber from advancing past 21, where
                // infoStrings has no entry; from here the button only loads the main menu scene.
                nextPageButton.onClick.RemoveAllListeners();
                nextPageButton.onClick.AddListener(() => { SceneManager.LoadScene(EnumHelper.GetSceneNameFromEnum(SceneType.MainMenu)); });
                break;
        }
    }
    private void BasicTutorial() {
        infoStrings.Add("Welcome to Cyber Threat Defender! This tutorial will briefly explain the concepts and goals of the game. Click the “OK” button below to continue.");
        infoStrings.Add("Cyber Threat Defender is a card game where you use cards to build up a computer network and earn points. The first player to reach 30 points or more at the end of a round is the winner.");
        infoStrings.Add("In a round, each player takes their turn separately. When each player has had a turn, that is the end of a round. At the end of a round, the cards in play are scored. If there is no winner, a new round begins.");
        infoStrings.Add("These circles in the center of the board indicate whose turn it is. If the circle on the right is lit, that means it is your turn. ");
        infoStrings.Add("The arrow is showing your points indicator, located on the right side of the game board. The shield will fill up as you get closer to 30 points. The left side of the game board has the points indicator of your opponent.");
        infoStrings.Add("The \"Cards Played\" section shows the number of non event cards that have been played this turn.");
        infoStrings.Add("This number represents the total number of cards that are left in your current deck.");
        infoStrings.Add("This large section in the middle is the information center. Here you can find out information about current actions in the game.");
        infoStrings.Add("There are four different basic types of cards in Cyber Threat Defender. These card types are Assets, Attacks, Defenses, and Events.");
        infoStrings.Add("Asset cards represent the fundamental building blocks of a computer network. These typically generate points each round.");
        infoStrings.Add("Attack cards can have all kinds of nasty effects. They can cause a player to lose points, lose cards from their hand, or destroy cards they have in play.");
        infoStrings.Add("Defense cards can protect you and your network from Attacks and Events. They can remove cards currently affecting you and help to prevent future incidents.");
        infoStrings.Add("Event cards can do all kinds of things. They can increase the value of your cards, destroy cards that your opponent has in play, allow you to draw more cards, and more. Unlike your other cards, these don’t usually stay in play for long.");
        infoStrings.Add("Often, these basic card types (Assets, Attacks, Defenses, and Events) will have subtypes associated with them. For example, an 'Attack - Malware' card has an 'Attack' type and a 'Malware' subtype.");
        infoStrings.Add("Let's take a look at setting up a new game of Cyber Threat Defender.");
        infoStrings.Add("At the start of every game, each player must put one Asset - Service Provider and one Asset - System into play. In this case a 'ISP Connection' and a 'Desktop Computer' have been automatically put into play from the deck for us.");
        infoStrings.Add("After you put your Asset - Service Provider and Asset - System cards into play, shuffle your deck, and draw 7 cards for your hand.Your opponent cannot see the cards in your hand, although they might later use an Attack card to see what you have.");
        infoStrings.Add("At this point you will be able to play your cards. Cards that can be played will have a yellow glow around them. Cards that require something specific to be played will be darkened to show that they cannot be played.");
        infoStrings.Add("During your turn, you can play up to three non-Event cards from your hand. If you have any yellow Event cards, those can be played on either players turn. There is no limit to how many Event cards you can play. ");
        infoStrings.Add("Again, after each player has had the opportunity to take a turn, the round ends and scoring takes place. No cards can be played during the scoring phase.");
        infoStrings.Add("The goal is to use the right combination of Asset, Defense, Attack, and Event cards to build and protect your network so that you can be the first to earn 30 points and achieve victory!");
        infoStrings.Add("This concludes the tutorial. Good luck on your journey to becoming a Cyber Threat Defender!");
            
        // Subscribes with +=, so calling BasicTutorial twice would add the handler twice and run
        // it twice per page.
        onPageChanged += PageChangeHandler_BasicTutorial;
    }

    private void Begin() {
        // Invoke On Transition to first page
        onPageChanged();
        TutorialControl.tutInstance.BeginBasicTutorial();
    }

    private void NextPage() {
        // Stops advancing once pageNumber is at or past infoStrings.Count (22 here); in normal
        // flow case 21 has already removed this listener before a further click.
        if(pageNumber >= infoStrings.Count) {
            return;
        }
        pageNumber++;
        // The ?. operator skips the call when no handler is subscribed.
        onPageChanged?.Invoke();
    }
}
