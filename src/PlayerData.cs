using System.Xml;
using UnityEngine;

/// <summary>
/// A player's profile: name, colour, avatar, the profile document and the counters. The name is
/// at once the display name, the profile file's key and the server username. Each Update* adds
/// its amount to its counter at once, so on a new object it also sets the starting value.
/// </summary>
public class PlayerData
{
    public string name;
    public Color color;
    /// <summary>
    /// The profile document in memory.
    /// </summary>
    public XmlDocument xml;
    /// <summary>
    /// When the profile was last updated.
    /// </summary>
    public System.DateTime date;

    public string avatarFilename;
    public Sprite avatar;

    public int gamesWon;
    public int gamesLost;
    public int gamesTied;
    public int gamesForfeit;
    public int gamesPlayed;
    public int accumulatedRoundsPlayed;
    public int accumulatedTotalScore;

    /// <summary>
    /// All coins ever earned; UpdateCurrency adds every positive amount here too.
    /// </summary>
    public int totalEarnings;
    public int currentBalance;
    public int cardsPurchased;
    public int cardsOwned;

    /// <summary>
    /// Rounds per game played; 0 before the first game.
    /// </summary>
    public float averageRoundsPerGame
    {
        get { return gamesPlayed == 0 ? 0 : (float)accumulatedRoundsPlayed / gamesPlayed; }
    }

    /// <summary>
    /// Score per game played; 0 before the first game.
    /// </summary>
    public float averageScorePerGame
    {
        get { return gamesPlayed == 0 ? 0 : (float)accumulatedTotalScore / gamesPlayed; }
    }

    public void UpdateGamesWon(int amount)
    {
        gamesWon += amount;
    }

    public void UpdateGamesLost(int amount)
    {
        gamesLost += amount;
    }

    public void UpdateGamesTied(int amount)
    {
        gamesTied += amount;
    }

    public void UpdateGamesForfeit(int amount)
    {
        gamesForfeit += amount;
    }

    public void UpdateGamesPlayed(int amount)
    {
        gamesPlayed += amount;
    }

    public void UpdateRoundsPlayed(int amount)
    {
        accumulatedRoundsPlayed += amount;
    }

    public void UpdateAccumulatedScore(int amount)
    {
        accumulatedTotalScore += amount;
    }

    /// <summary>
    /// Changes the balance; a positive amount also counts toward totalEarnings.
    /// </summary>
    public void UpdateCurrency(int amount)
    {
        currentBalance += amount;
        if (amount > 0)
        {
            totalEarnings += amount;
        }
    }

    public void UpdateCardsPurchased(int amount)
    {
        cardsPurchased += amount;
    }
}
