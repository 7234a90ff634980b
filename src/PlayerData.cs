using System.Xml;
using UnityEngine;

/// <summary>
/// A player's profile: name, colour, avatar, the profile document and the counters. The name is
/// at once the display name, the profile file's key and the server username. Each Update* adds
/// its amount to its counter at once, so on a new object it also sets the starting value, and
/// saves it when the data is the signed-in player's.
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

    /// <summary>
    /// The sprite of avatarFilename under Images/Avatars/.
    /// </summary>
    public Sprite avatar
    {
        get { return Resources.Load<Sprite>("Images/Avatars/" + avatarFilename); }
    }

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

    /// <summary>
    /// The cards owned, counted from the document's Shop.
    /// </summary>
    public int cardsOwned
    {
        get
        {
            int owned = 0;
            if (xml != null)
            {
                foreach (XmlNode card in xml.SelectNodes("/Player/Shop/*"))
                {
                    owned += int.Parse(card.InnerText);
                }
            }
            return owned;
        }
    }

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
        Save(PlayerAttribute.Wins);
    }

    public void UpdateGamesLost(int amount)
    {
        gamesLost += amount;
        Save(PlayerAttribute.Losses);
    }

    public void UpdateGamesTied(int amount)
    {
        gamesTied += amount;
        Save(PlayerAttribute.Ties);
    }

    public void UpdateGamesForfeit(int amount)
    {
        gamesForfeit += amount;
        Save(PlayerAttribute.Forfeits);
    }

    public void UpdateGamesPlayed(int amount)
    {
        gamesPlayed += amount;
        Save(PlayerAttribute.GamesPlayed);
    }

    public void UpdateRoundsPlayed(int amount)
    {
        accumulatedRoundsPlayed += amount;
        Save(PlayerAttribute.RoundsPlayed);
    }

    public void UpdateAccumulatedScore(int amount)
    {
        accumulatedTotalScore += amount;
        Save(PlayerAttribute.AccumulatedScore);
    }

    /// <summary>
    /// Changes the balance; a positive amount also counts toward totalEarnings.
    /// </summary>
    public void UpdateCurrency(int amount)
    {
        currentBalance += amount;
        Save(PlayerAttribute.Currency);
        if (amount > 0)
        {
            totalEarnings += amount;
            Save(PlayerAttribute.TotalCurrencyEarned);
        }
    }

    public void UpdateCardsPurchased(int amount)
    {
        cardsPurchased += amount;
        Save(PlayerAttribute.CardsPurchased);
    }

    /// <summary>
    /// Saves the changed attribute when this is the signed-in player's data; other data (the AI's,
    /// or a login's before sign-in) changes in memory only.
    /// </summary>
    private void Save(PlayerAttribute attribute)
    {
        if (ProfileManager.instance != null && ProfileManager.instance.GetCurrentPlayer() == this)
        {
            ProfileWriter.UpdatePlayerProfile(this, attribute);
        }
    }
}
