/*
 * Sets up a scripted tutorial round when the scene starts. Start reads a mode string from the
 * BeginTutorial component on "TutorialObject" and maps it to a types value. SetupTutorial then
 * deals fixed cards into hands and zones, sets both scores in UIManager and GameData, and empties
 * both owners' hand lists. The begin button's listener opens the first page of the panel that
 * matches the same string. DraggableHand turns dragging on or off for the cards in the player's
 * hand list, and ActivateNextButton shows a button on the third call.
 */
using UnityEngine;
using UnityEngine.UI;
public class TutorialSetup : MonoBehaviour
{
    public enum types { Gaining, Defending, Attacking, Events,Basics };
    private static string PlayingCards;
    private static string Defending;
    private static string Attacking;
    private static string Events;
    private static string Basics;
    /// <summary>
    /// Filled with the goal text for the chosen scenario in SetupTutorial.
    /// </summary>
    public Text UpdatePlayerGoal;

    /// <summary>
    /// Expected values are "gain", "defend", "attack", "event" and "basic". TutorialChoice and
    /// ButtonListener both switch on this string.
    /// </summary>
    private string stringType = "";
    private UIManager uiManager;
    private GameControl gameControl;
    /// <summary>
    /// Starts as Gaining, the enum's zero value. If stringType matches no case,
    /// SetupTutorial(Gaining) still runs while ButtonListener opens no page.
    /// </summary>
    private types type;
    /// <summary>
    /// Counts calls to ActivateNextButton. This class never resets it.
    /// </summary>
    public int NextButton;

    public GameObject BasicPage1;
    public GameObject BasicButtonPage1;
    public GameObject AssetPage1;
    public GameObject AssetButtonPage1;
    public GameObject AttackPage1;
    public GameObject AttackButtonPage1;
    public GameObject DefensePage1;
    public GameObject DefenseButtonPage1;
    public GameObject EventPage1;
    public GameObject EventButtonPage1;

    public GameObject Control;
    public GameObject Library;
    public GameObject BeginButton;

    public GameObject PlayersHand;
    public GameObject PlayersAsset;
    public GameObject EnemyHand;
    public GameObject EnemyAsset;
    public GameObject EnemyAttack;
    public GameObject EnemyDefense;

    void Start()
    {
        // Must run before TutorialChoice, which reads stringType. GameObject.Find only returns
        // active objects, so a missing or inactive "TutorialObject" makes this line throw.
        stringType = GameObject.Find("TutorialObject").GetComponent<BeginTutorial>().stringType;
        // Both components come from Control. They must be assigned before TutorialChoice, because
        // SetupTutorial uses them at once.
        gameControl = Control.GetComponent<GameControl>();
        uiManager = Control.GetComponent<UIManager>();
        BeginButton.GetComponent<Button>().onClick.AddListener(ButtonListener);
        TutorialChoice();
    }

    public void TutorialChoice()
    {
        // A string with no matching case leaves type unchanged.
        switch (stringType)
        {
            case "gain":
                type = types.Gaining;
                break;
            case "defend":
                type = types.Defending;
                break;
            case "attack":
                type = types.Attacking;
                break;
            case "event":
                type = types.Events;
                break;
            case "basic":
                type = types.Basics;
                break;
        }
        SetupTutorial(type);
    }

    private void ButtonListener()
    {
        switch (stringType)
        {
            case "basic":
                // The parent is activated first because a child page does not render while its
                // parent is inactive. Only the basic tutorial also opens a button page.
                BasicPage1.transform.parent.gameObject.SetActive(true);
                BasicPage1.SetActive(true);
                BasicButtonPage1.transform.parent.gameObject.SetActive(true);
                BasicButtonPage1.SetActive(true);
                break;
            case "gain":
                AssetPage1.transform.parent.gameObject.SetActive(true);
                AssetPage1.SetActive(true);
                break;
            case "defend":
                DefensePage1.transform.parent.gameObject.SetActive(true);
                DefensePage1.SetActive(true);
                break;
            case "attack":
                AttackPage1.transform.parent.gameObject.SetActive(true);
                AttackPage1.SetActive(true);
                break;
            case "event":
                EventPage1.transform.parent.gameObject.SetActive(true);
                EventPage1.SetActive(true);
                break;
            // An unrecognised string opens nothing.
            default:
                break;
        }
    }

    // This function handles the set up of the actual tutorial
    private void SetupTutorial(types type)
    {

        // Find needs this object to be active at this point, otherwise the chain throws before any
        // setup happens.
        GameObject.Find("Hand Blocker Player1").SetActive(false);
        // StartCoroutine runs PlayerSetup up to its first yield before the cards below are sent.
        StartCoroutine(gameControl.PlayerSetup());

        switch (type)
        {
            case types.Basics:
                UpdatePlayerGoal.text = "Here you will learn the layout of the board.";
                SendCard("Desktop Computer", EnemyHand.transform);
                // The shown score and GameData are set to the same pair so the display and the
                // stored values agree.
                uiManager.UpdateScore(28, 26);
                GameData.playerScore = 28;
                GameData.enemyScore = 26;
                break;
            case types.Gaining:
                UpdatePlayerGoal.text = "Win the game this round.\n" +
                                        "The first player to reach 30 points wins.\n\n" +
                                        "If both players reach 30 points the player with the higher score " +
                                        "wins. If a tie occurs, play will continue another round until there is a winner.";
                SendCard("Desktop Computer", PlayersHand.transform);
                SendCard("Desktop Computer", PlayersHand.transform);
                SendCard("Anti-Malware Not Updated", EnemyHand.transform);
                SendCard("ISP Connection", PlayersHand.transform);
                SendCard("Laptop Computer", PlayersHand.transform);
                // Draggable is disabled only on cards that are in playerOwner.hand at this moment.
                DraggableHand(false);
                // Both sides start at 28, and the goal text states that 30 points wins.
                uiManager.UpdateScore(28, 28);
                GameData.playerScore = 28;
                GameData.enemyScore = 28;
                break;
            case types.Defending:
                UpdatePlayerGoal.text = "Win the game this round.\n" +
                                        "Use your defense cards to negate your opponents attack cards.";
                SendCard("Spoofing Hacking", EnemyAttack.transform);
                SendCard("Trojan Horse Malware", EnemyAttack.transform);
                SendCard("I Love You Virus", EnemyAttack.transform);
                SendCard("Denial of Service", EnemyHand.transform);
                SendCard("Wireless Sniffing", EnemyAttack.transform);
                SendCard("Firewall", PlayersHand.transform);
                SendCard("Anti-Malware Virus", PlayersHand.transform);
                SendCard("Encryption", PlayersHand.transform);
                SendCard("Wireless Router", PlayersAsset.transform);
                SendCard("Laptop Computer", PlayersAsset.transform);
                DraggableHand(false);
                uiManager.UpdateScore(28, 25);
                GameData.playerScore = 28;
                GameData.enemyScore = 25;
                break;
            case types.Attacking:
                UpdatePlayerGoal.text = "Win the game this round.\n" +
                                        "Use your attack cards to reduce your opponents point gain to win the round.";
                SendCard("Denial of Service", PlayersHand.transform);
                SendCard("Password Cracked", PlayersHand.transform);
                SendCard("Phishing", PlayersHand.transform);
                SendCard("Trojan Horse Malware", PlayersHand.transform);
                SendCard("Anti-Malware Virus", EnemyHand.transform);
                SendCard("Wireless Router", EnemyAsset.transform);
                SendCard("Laptop Computer", EnemyAsset.transform);
                SendCard("Desktop Computer", EnemyAsset.transform);
                DraggableHand(false);
                uiManager.UpdateScore(29, 28);
                GameData.playerScore = 29;
                GameData.enemyScore = 28;
                break;
            case types.Events:
                UpdatePlayerGoal.text = "Win the game this round.\n" +
                                        "Use event cards to perform special actions during either players turn to win the round.";
                SendCard("Firewall Rules Not Updated", PlayersHand.transform);
                SendCard("Budget Increase", PlayersHand.transform);
                SendCard("Security Training", PlayersHand.transform);
                SendCard("Firewall", EnemyHand.transform);
                SendCard("Budget Increase", EnemyHand.transform);
                SendCard("Phishing", EnemyAttack.transform);
                DraggableHand(false);
                // Only the events scenario changes the enemy simulator's behavior, here to
                // Defender.
                gameControl.enemyOwner.GetComponent<PlayerSimulator>().behaviorType = AIType.Defender;
                uiManager.UpdateScore(28, 29);
                GameData.playerScore = 28;
                GameData.enemyScore = 29;
                break;
            default:
                break;
        }
        // Both hand lists are emptied after every case. A later DraggableHand call only reaches
        // cards added to the list after this point.
        gameControl.playerOwner.hand.Clear();
        gameControl.enemyOwner.hand.Clear();
    }

    /// <summary>
    /// Makes the card whose image file name is the given one and puts it into the place's zone,
    /// for the player whose seat holds that place.
    /// </summary>
    private void SendCard(string card, Transform location)
    {
        // Matches the text against each CardName's file name. If nothing matches, Array.Find
        // returns default(CardName), so a misspelt name creates that card instead of failing.
        CardName name = System.Array.Find((CardName[])System.Enum.GetValues(typeof(CardName)), n => EnumHelper.GetCardFilename(n) == card);
        // The zone transform must be a direct child of the object that holds the owning Player.
        Player owner = location.parent.GetComponent<Player>();
        GameObject newCard = CardFactory.Instance.CreateCard(name);
        // Registers the click handler so tutorial cards respond like normal cards.
        newCard.GetComponent<Card>().onCardClicked += uiManager.HandleCardClicked;
        owner.LoadNewCardIntoDeck(newCard);
        // The destination zone comes from the DropZone component on the target transform.
        owner.UpdateCardLocation(newCard, location.GetComponent<DropZone>().zoneType, false);
    }

    /// <summary>
    /// Both branches walk playerOwner.hand and set Draggable.enabled to the value of active. A card
    /// without a Draggable throws.
    /// </summary>
    public void DraggableHand(bool active)
    {
        if (!active)
        {
            foreach(GameObject card in gameControl.playerOwner.hand)
            {
                card.GetComponent<Draggable>().enabled = false;
            }
        } else
        {
            foreach (GameObject card in gameControl.playerOwner.hand)
            {
                card.GetComponent<Draggable>().enabled = true;
            }
        }
    }
    public void ActivateNextButton(GameObject button)
    {
        // Only the call that makes the count exactly 3 shows the button. The fourth and later
        // calls do nothing, and the count is shared across every button passed in.
        NextButton++;
        if (NextButton == 3)
        {
            button.SetActive(true);
        }
    }
}
