/*
 * Tabletop readouts for deck sizes, cards played, a center message and turn lights. playerOwner is
 * treated as side one and any other player as side two.
 */
using TMPro;
using UnityEngine;

public class TabletopUI : MonoBehaviour
{
    public ScoreUI scoreUI;
    public TextMeshProUGUI cardsPlayedCount;
    public TextMeshProUGUI player1DeckCount;
    public TextMeshProUGUI player2DeckCount;
    public TextMeshProUGUI centerNotificationMessage;

    public IndicatorLight player1TurnIndicator;
    public IndicatorLight player2TurnIndicator;

    public void Initialize()
    {
        // Both lights start off and light up in their owner's color once turned on.
        player1TurnIndicator.Initialize( false, GameControl.Instance.playerOwner.playerColor );
        player2TurnIndicator.Initialize( false, GameControl.Instance.enemyOwner.playerColor );
    }

    public void UpdateDeckCount( Player player )
    {
        // Any player that is not playerOwner updates the second deck count.
        if(player == GameControl.Instance.playerOwner)
        {
            player1DeckCount.text = player.deck.Count.ToString();
        }
        else
        {
            player2DeckCount.text = player.deck.Count.ToString();
        }
    }

    public void UpdateNumberOfCardsPlayed( int num )
    {
        cardsPlayedCount.text = num.ToString();
    }

    public void UpdateCenterConsoleMessage( string message )
    {
        this.centerNotificationMessage.text = message;
    }

    /// <summary>
    /// Exactly one light is on after each call, so the indicators never show both sides as active.
    /// </summary>
    public void UpdateTurnIndicators( Player activePlayer )
    {
        if(activePlayer == GameControl.Instance.playerOwner)
        {
            player1TurnIndicator.SetLightState( true );
            player2TurnIndicator.SetLightState( false );
        }
        else
        {
            player1TurnIndicator.SetLightState( false );
            player2TurnIndicator.SetLightState( true );
        }
    }
}
