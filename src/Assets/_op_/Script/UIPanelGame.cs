/*
 * Game HUD panel that writes the score, the last gain and the level into its three Text fields.
 */
using UnityEngine.UI;

/// <summary>
/// 游戏界面：分数、加分、等级
/// </summary>
public class UIPanelGame : UIPanel
{
    public Text scoreText;
    public Text gainText;
    public Text levelText;

    public void SetScore(int score, int gain, bool doubled)
    {
        scoreText.text = score.ToString();
        // E.g. a gain of 5 shows "+5 x2" when doubled, otherwise "+5".
        gainText.text = doubled ? "+" + gain + " x2" : "+" + gain;
    }

    public void SetLevel(int level)
    {
        levelText.text = level.ToString();
    }

    public void RestData()
    {
        // Restores the start state: score 0, no gain shown, level 1.
        scoreText.text = "0";
        gainText.text = string.Empty;
        SetLevel(1);
    }
}
