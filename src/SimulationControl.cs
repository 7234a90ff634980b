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
    public static int simulationCount;
    public static int numSimulationsToRun;

    /// <summary>
    /// The window showing the simulation count and each side's wins.
    /// </summary>
    public GameObject simulationStatWindow;

    void Awake()
    {
        instance = this;
    }

    public void UpdateStats(int simulationCount, int playerGamesWon, int aiGamesWon)
    {
    }
}
