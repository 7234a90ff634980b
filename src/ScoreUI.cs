/*
 * Draws both players' running scores as fill bars and numbers in each player's color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreUI : MonoBehaviour
{
    public Image    player1Slider;
    public Image    player2Slider;
    public TextMeshProUGUI  player1Text;
    public TextMeshProUGUI  player2Text;

    public void UpdateScore( int player1Score, int player2Score )
    {
        player1Slider.color = GameControl.Instance.playerOwner.playerColor;
        // Fill is the score out of 30: 15 gives 0.5, and Image clamps fillAmount, so 30 or more
        // shows a full bar.
        player1Slider.fillAmount = player1Score/30f;
        player1Text.color = GameControl.Instance.playerOwner.playerColor;
        player1Text.text = player1Score.ToString();

        player2Slider.color = GameControl.Instance.enemyOwner.playerColor;
        player2Slider.fillAmount = player2Score/30f;
        player2Text.color = GameControl.Instance.enemyOwner.playerColor;
        player2Text.text = player2Score.ToString();
    }
    void Start()
    {
    }

}
