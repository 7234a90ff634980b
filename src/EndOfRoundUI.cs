/*
 * Drives the panel shown between rounds and at game over, reading players, colors and scores from
 * GameControl.Instance and GameData. Start wires the confirm button to advance the round.
 * DisplayEndOfRound then waits for that click, while DisplayAnimatedEndOfRound hides the button
 * and advances on its own after a delay. DisplayEndOfGame rebinds the same button to return to the
 * main menu, pays out coins and adds scores to the profile and AI records. When the human side is
 * simulated, it then hands off to AutoReset to count runs and update simulation stats.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndOfRoundUI : MonoBehaviour
{
    public Image raycastBlocker;

    public GameObject window;
    public TextMeshProUGUI endOfRoundHeader;
    public TextMeshProUGUI playerHeader;
    public TextMeshProUGUI opponentHeader;
    public TextMeshProUGUI playerScoreText;
    public TextMeshProUGUI opponentScoreText;
    public TextMeshProUGUI gameEndCurrencyEarnedNotification;
    public Button confirmEndOfRound;

    private void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        // DisplayEndOfGame later removes this listener and replaces it with a return to the main
        // menu.
        confirmEndOfRound.onClick.AddListener( AdvanceToNextRound );

        string playerName = GameControl.Instance.playerOwner.playerName;
        Color   playerColor = GameControl.Instance.playerOwner.playerColor;
        string  enemyName = GameControl.Instance.enemyOwner.playerName;
        Color   enemyColor = GameControl.Instance.enemyOwner.playerColor;

        // Headers are built here from the colorized names; DisplayEndOfGame overwrites them to
        // mark the winner.
        playerHeader.text = GameControl.Instance.GetPlayerColorizedString( GameControl.Instance.playerOwner ) + "\nPoints Earned";
        opponentHeader.text = GameControl.Instance.GetPlayerColorizedString( GameControl.Instance.enemyOwner ) + "\nPoints Earned";
    }

    /// <summary>
    /// Both the button click and the timed coroutine come through here, so the panel is closed
    /// before GameControl advances to the next round.
    /// </summary>
    private void AdvanceToNextRound()
    {
        window.SetActive( false );
        GameControl.Instance.AdvanceToNextRound();
    }

    public void DisplayEndOfRound( int round, int player1PointsFromRound, int player2PointsFromRound )
    {
        endOfRoundHeader.text = "End of Round " + round;

        playerScoreText.color = GameControl.Instance.playerOwner.playerColor;
        playerScoreText.text = player1PointsFromRound.ToString();

        opponentScoreText.color = GameControl.Instance.enemyOwner.playerColor;
        opponentScoreText.text = player2PointsFromRound.ToString();

        // End of round logging.
        string log = "***** End of Round " + round + " *****";
        UIManager.Instance.LogGameAction( log );

        window.SetActive( true );
    }

    /// <summary>
    /// Meant for automatic play: the caller must run it with StartCoroutine. It leaves the confirm
    /// button hidden, and DisplayEndOfGame turns it back on.
    /// </summary>
    public IEnumerator DisplayAnimatedEndOfRound( int round, int player1PointsFromRound, int player2PointsFromRound )
    {
        endOfRoundHeader.text = "End of Round " + round;

        playerScoreText.color = GameControl.Instance.playerOwner.playerColor;
        playerScoreText.text = player1PointsFromRound.ToString();

        opponentScoreText.color = GameControl.Instance.enemyOwner.playerColor;
        opponentScoreText.text = player2PointsFromRound.ToString();

        confirmEndOfRound.gameObject.SetActive( false );

        window.SetActive( true );

        // With an endOfRoundUIDisplayDelay of 2, the scores stay up for two seconds of scaled time
        // before the round advances; WaitForSeconds does not progress while Time.timeScale is 0.
        yield return new WaitForSeconds( GameData.endOfRoundUIDisplayDelay );

        AdvanceToNextRound();
    }

    public void DisplayEndOfGame( Player winner )
    {
        window.SetActive( true );

        // The blocker stays enabled and catches pointer hits behind the window until the menu
        // button's handler turns it off.
        raycastBlocker.enabled = true;
        raycastBlocker.raycastTarget = true;

        // Clearing first drops the AdvanceToNextRound listener added in Initialize, so this click
        // only leaves for the main menu.
        confirmEndOfRound.onClick.RemoveAllListeners();
        confirmEndOfRound.onClick.AddListener( () =>
        {
            raycastBlocker.enabled = false;
            window.SetActive( false );
            SceneManager.LoadScene( EnumHelper.GetSceneNameFromEnum( SceneType.MainMenu ) );
        } );
        confirmEndOfRound.gameObject.SetActive( true );

        endOfRoundHeader.text = "Game Over";
        playerScoreText.text = GameData.playerScore.ToString();
        opponentScoreText.color = GameControl.Instance.enemyOwner.playerColor;
        opponentScoreText.text = GameData.enemyScore.ToString();

        Player       playerOne = GameControl.Instance.playerOwner;
        Player       playerTwo = GameControl.Instance.enemyOwner;
        int          player1Score = GameData.playerScore;
        int          player2Score = GameData.enemyScore;

        // Any winner value other than playerOne, including null, takes the else branch.
        if ( winner == playerOne )
        {
            playerHeader.text = "WINNER: " + GameControl.Instance.GetPlayerColorizedString( playerOne ) + "\nPoints Earned";
            opponentHeader.text = GameControl.Instance.GetPlayerColorizedString( playerTwo ) + "\nPoints Earned";
        }
        else
        {
            playerHeader.text = GameControl.Instance.GetPlayerColorizedString( playerOne ) + "\nPoints Earned";
            opponentHeader.text = "WINNER: " + GameControl.Instance.GetPlayerColorizedString( playerTwo ) + "\nPoints Earned";
        }

        string log = "***** Game Over *****";
        // Delta is the absolute score gap, so scores of 22 and 17 log a delta of 5 whichever side
        // has more.
        string printMe = "Winner is: " + ( winner == null ? "nobody, a tie" : GameControl.Instance.GetPlayerColorizedString( winner ) ) + " || P1 score: " + player1Score + ", P2 score: " + player2Score + " || Delta: " + Mathf.Abs( player1Score - player2Score );

        // Rewards go to the signed-in profile: 250 coins when playerOne wins and 100 in every
        // other case.
        if ( winner == playerOne )
        {
            gameEndCurrencyEarnedNotification.text = "Way to go! You earned 250 coins.";
            ProfileManager.instance.GetCurrentPlayer().UpdateCurrency( 250 );
        }
        else
        {
            gameEndCurrencyEarnedNotification.text = "Better luck next time. Spend these 100 coins wisely!";
            ProfileManager.instance.GetCurrentPlayer().UpdateCurrency( 100 );
        }

        // player1Score is added to the human profile's running total and player2Score to the AI
        // character's data.
        ProfileManager.instance.GetCurrentPlayer().UpdateAccumulatedScore( player1Score );
        AICharacterManager.currentPlayerData.UpdateAccumulatedScore( player2Score );

        log += printMe;

        // Prefixing the seed in the debug log ties each result to the game it came from.
        Debug.Log( GameData.currentSeed + " :: " + printMe );
        UIManager.Instance.LogGameAction( log );

        // Prepare for the next simulation
        if(GameControl.Instance.playerOwner.isSimulated)
        {
            AutoReset();
        }

        // Only the bottom edge moves: offsetMin.y becomes -30, stretching the blocker 30 units
        // below its anchored bottom while the x offset is kept.
        raycastBlocker.rectTransform.offsetMin = new( raycastBlocker.rectTransform.offsetMin.x, -30 );
    }

    /// <summary>
    /// Runs only for simulated games. While simulationCount is below numSimulationsToRun, it closes
    /// the panel, counts this run and pushes both win totals to the stats window. Once the target
    /// is reached, it records endTime, logs the elapsed time and leaves the game-over panel open.
    /// </summary>
    private void AutoReset()
    {
        SimulationControl.instance.simulationStatWindow.gameObject.SetActive( true );
        // Example: with numSimulationsToRun at 10 and simulationCount already 10, this branch ends
        // the batch instead of counting an eleventh run.
        if(SimulationControl.simulationCount >= SimulationControl.numSimulationsToRun )
        {
            // End of all of the simulations
            SimulationControl.endTime = System.DateTime.Now;
            Debug.Log( "Simulations: " + SimulationControl.simulationCount + " || total time: " + (SimulationControl.endTime - SimulationControl.startTime)  );
            return;
        }
        else
        {
            // Continue simulations
            raycastBlocker.enabled = false;
            window.SetActive( false );
            SimulationControl.simulationCount++;
            SimulationControl.instance.UpdateStats( SimulationControl.simulationCount, ProfileManager.instance.GetCurrentPlayer().gamesWon, AICharacterManager.currentPlayerData.gamesWon );
        }
    }
}
