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
    /// Seconds per card drawn, for a card moved with animation to land, and between the AI's
    /// plays.
    /// </summary>
    public static float cardDrawAnimationSpeed;
    /// <summary>
    /// Seconds the end-of-round window shows before a simulated game moves on.
    /// </summary>
    public static float endOfRoundUIDisplayDelay;

    /// <summary>
    /// Sets the timings for the speed; Instant waits nothing.
    /// </summary>
    public static void SetGameSpeed(GameSpeed speed)
    {
        switch (speed)
        {
            case GameSpeed.Slow:
                SetTimings(0.4f, 4f);
                break;
            case GameSpeed.Normal:
                SetTimings(0.2f, 2f);
                break;
            case GameSpeed.Fast:
                SetTimings(0.1f, 1f);
                break;
            default:
                SetTimings(0f, 0f);
                break;
        }
    }

    private static void SetTimings(float drawAnimation, float endOfRoundDelay)
    {
        cardDrawAnimationSpeed = drawAnimation;
        endOfRoundUIDisplayDelay = endOfRoundDelay;
    }
}
