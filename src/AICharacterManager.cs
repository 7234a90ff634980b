/// <summary>
/// Holds the profile of the AI opponent chosen in the game setup.
/// </summary>
public static class AICharacterManager
{
    /// <summary>
    /// The current opponent's profile; null until the setup screen picks one. Game results are
    /// added to it in memory only.
    /// </summary>
    public static PlayerData currentPlayerData;
}
