using UnityEngine;

/// <summary>
/// Plays a seat by itself: its turns, discards and the choices forced on it.
/// </summary>
public class PlayerSimulator : MonoBehaviour
{
    /// <summary>
    /// While true the simulated player does not act.
    /// </summary>
    public bool pauseAI;
    public AIType behaviorType;

    /// <summary>
    /// Plays the simulated player's turn.
    /// </summary>
    public void BeginEnemyTurn()
    {
    }

    /// <summary>
    /// A card from its own hand to discard.
    /// </summary>
    public GameObject SelectCardToDiscard()
    {
        return null;
    }

    /// <summary>
    /// The card the simulated player picks for the played card's effect, or null.
    /// </summary>
    public GameObject AISelection(GameObject cardPlayed)
    {
        return null;
    }
}
