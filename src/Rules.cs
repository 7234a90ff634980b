using UnityEngine;

/// <summary>
/// The rules of play: the scores that end a game and whether a card may be played or fires.
/// </summary>
public static class Rules
{
    /// <summary>
    /// A player with this many points or more at the end of a round, and ahead, wins.
    /// </summary>
    public static int pointsToWin = 30;
    /// <summary>
    /// Scores beyond this, up or down, end a runaway game.
    /// </summary>
    public static int pointsToDeclareStalemate;

    /// <summary>
    /// May the card be played now?
    /// </summary>
    public static bool CheckPlayability(GameObject card)
    {
        return false;
    }

    /// <summary>
    /// Why the card may not be played now, for the centre console.
    /// </summary>
    public static string GetPlayabilityFailureMessage(GameObject card)
    {
        return "";
    }

    /// <summary>
    /// Does the registered trigger card fire on the card just played?
    /// </summary>
    public static bool CheckTriggered(Card triggered, Card catalyst)
    {
        return false;
    }
}
