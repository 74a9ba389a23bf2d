/*
 * Shows an integer score as plain text in a TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class ScoreUI : TalraTia.Tech.View<ScoreUI>
{
    public TextMeshProUGUI _scoreText;
    public void UpdateScore(int value)
    {
        _scoreText.text = value + "";
    }
}
