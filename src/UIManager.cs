using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game board's interface: end-turn button, message log, score, turn and card counters, the
/// card viewer and the end-of-round window. Sits on the same object as GameControl.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public Button endTurnButton;
    /// <summary>
    /// The game's log; lines carry rich-text colour tags.
    /// </summary>
    public TextMeshProUGUI MessageLog;
    /// <summary>
    /// The canvas dragged cards move on.
    /// </summary>
    public Canvas gameplayUICanvas;
    public EndOfRoundUI endOfRoundUI;
    public TabletopUI tabletopUI;
    public CardViewerUI cardViewerUI;

    /// <summary>
    /// The end turn button is the only thing that starts GameControl.EndTurn for the human.
    /// </summary>
    void Awake()
    {
        Instance = this;
        endTurnButton.onClick.AddListener(() => GameControl.Instance.StartCoroutine(GameControl.Instance.EndTurn()));
    }

    public void Initialize()
    {
        tabletopUI.Initialize();
    }

    public void UpdateScore(int playerScore, int enemyScore)
    {
        tabletopUI.scoreUI.UpdateScore(playerScore, enemyScore);
    }

    public void UpdatePlayerTurnDisplay(Player player)
    {
        tabletopUI.UpdateTurnIndicators(player);
    }

    public void UpdateCardsPlayed(int count)
    {
        tabletopUI.UpdateNumberOfCardsPlayed(count);
    }

    /// <summary>
    /// Appends a line to the message log.
    /// </summary>
    public void LogGameAction(string message)
    {
        MessageLog.text += message + "\n";
    }

    /// <summary>
    /// Shows the card just put into play in the information centre.
    /// </summary>
    public void InfoChannel(Card card)
    {
        tabletopUI.UpdateCenterConsoleMessage(GameControl.Instance.GetPlayerColorizedString(card.owner) + " put " + card.name + " into play.");
    }

    /// <summary>
    /// Opens the card viewer for the clicked card, face down while the card is.
    /// </summary>
    public void HandleCardClicked(GameObject card)
    {
        Card clicked = card.GetComponent<Card>();
        cardViewerUI.ViewCard(clicked, clicked.cardHidingImage.enabled);
    }
}
