/*
 * Fills a set of text fields with one player's lifetime statistics. The UpdateStats method copies
 * each counter from the given PlayerData into its matching label, with nothing cached between
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ProfileStatsUI : MonoBehaviour
{
    public TextMeshProUGUI totalGamesPlayed;
    public TextMeshProUGUI gamesWon;
    public TextMeshProUGUI gamesLost;
    public TextMeshProUGUI gamesTied;
    public TextMeshProUGUI gamesForfeit;
    public TextMeshProUGUI totalPointsAccumulated;
    public TextMeshProUGUI averageRoundsPerGame;
    public TextMeshProUGUI averageScorePerGame;
    public TextMeshProUGUI totalCurrencyEarned;
    public TextMeshProUGUI totalCardsOwned;

    public void UpdateStats(PlayerData playerData)
    {
        totalGamesPlayed.text = playerData.gamesPlayed.ToString();
        gamesWon.text = playerData.gamesWon.ToString();
        gamesLost.text = playerData.gamesLost.ToString();
        gamesTied.text = playerData.gamesTied.ToString();
        gamesForfeit.text = playerData.gamesForfeit.ToString();
        totalPointsAccumulated.text = playerData.accumulatedTotalScore.ToString();
        // Averages are shown with two decimals, e.g. 3.456 becomes "3.46".
        averageRoundsPerGame.text = playerData.averageRoundsPerGame.ToString("F2");
        averageScorePerGame.text = playerData.averageScorePerGame.ToString("F2");
        totalCurrencyEarned.text = playerData.totalEarnings.ToString();
        // The denominator is four copies of each playable card, so 30 playable cards gives a
        // display such as "57 / 120".
        totalCardsOwned.text = playerData.cardsOwned.ToString() + " / " + ((CardFactory.cardsAvailableForPlay.Count * 4).ToString());
    }
}
