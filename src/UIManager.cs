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

    void Awake()
    {
        Instance = this;
    }

    public void Initialize()
    {
    }

    public void UpdateScore(int playerScore, int enemyScore)
    {
    }

    public void UpdatePlayerTurnDisplay(Player player)
    {
    }

    public void UpdateCardsPlayed(int count)
    {
    }

    /// <summary>
    /// Appends a line to the message log.
    /// </summary>
    public void LogGameAction(string message)
    {
    }

    /// <summary>
    /// Shows the card just put into play in the information centre.
    /// </summary>
    public void InfoChannel(Card card)
    {
    }

    /// <summary>
    /// Opens the card viewer for the clicked card.
    /// </summary>
    public void HandleCardClicked(GameObject card)
    {
    }
}
