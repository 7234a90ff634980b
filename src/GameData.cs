/// <summary>
/// The state of the current game and its speed-dependent timings.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Total score of playerOwner.
    /// </summary>
    public static int playerScore;
    /// <summary>
    /// Total score of enemyOwner.
    /// </summary>
    public static int enemyScore;
    public static int gameplayRoundCount;
    /// <summary>
    /// Non-Event cards played this turn.
    /// </summary>
    public static int cardCounter;
    /// <summary>
    /// The seed of the current game.
    /// </summary>
    public static int currentSeed;
    /// <summary>
    /// 0 draws a fresh seed for each game; any other value replays a fixed game.
    /// </summary>
    public static int randomSeed;
    /// <summary>
    /// Seconds per card drawn.
    /// </summary>
    public static float cardDrawAnimationSpeed;
    /// <summary>
    /// Seconds the end-of-round window shows before a simulated game moves on.
    /// </summary>
    public static float endOfRoundUIDisplayDelay;

    /// <summary>
    /// Sets the timings for the speed.
    /// </summary>
    public static void SetGameSpeed(GameSpeed speed)
    {
    }
}
