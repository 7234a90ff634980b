using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Runs simulated games, in which the AI plays both seats, one after another and shows their
/// results.
/// </summary>
public class SimulationControl : MonoBehaviour
{
    public static SimulationControl instance;

    public static System.DateTime startTime;
    public static System.DateTime endTime;
    /// <summary>
    /// The number of the simulated game being played, from 1.
    /// </summary>
    public static int simulationCount;
    public static int numSimulationsToRun = 10;

    /// <summary>
    /// The window showing the simulation count and each side's wins.
    /// </summary>
    public GameObject simulationStatWindow;
    public TextMeshProUGUI simulationStatText;
    /// <summary>
    /// The setup screen, whose Simulate start each next game repeats.
    /// </summary>
    public Setup setup;

    void Awake()
    {
        instance = this;
        simulationCount = 1;
    }

    /// <summary>
    /// Shows the count and the wins and, while runs remain, starts the next game.
    /// </summary>
    public void UpdateStats(int simulationCount, int playerGamesWon, int aiGamesWon)
    {
        simulationStatText.text = "Simulation " + simulationCount + " of " + numSimulationsToRun + "\nPlayer wins: " + playerGamesWon + "\nAI wins: " + aiGamesWon;
        if (simulationCount <= numSimulationsToRun)
        {
            StartCoroutine(StartNextGame());
        }
    }

    /// <summary>
    /// Stops what is left of the ended game's turn, then a frame later resets the table and starts
    /// the next game as Setup's Simulate button does.
    /// </summary>
    private IEnumerator StartNextGame()
    {
        GameControl control = GameControl.Instance;
        control.StopAllCoroutines();
        foreach (Player player in new[] { control.playerOwner, control.enemyOwner })
        {
            player.GetComponent<PlayerSimulator>().StopAllCoroutines();
            player.GetComponent<PlayerSimulator>().pauseAI = false;
        }
        yield return null;
        control.Reset();
        setup.RunSimulation();
    }
}
