/*
 * Fills the end-of-round result panel from HoopGameManager and then activates it. The labels are
 * set only when ShowResult runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinUI : MonoBehaviour
{
    public Text score;
    public Text shots;
    public Text money;
    public Text perfects;
    public Text longestStreak;
    public Text careerShots;
    public Text percentages;
    public Text best;
    public GameObject newBest;

    public void ShowResult(bool newBest = false)
    {
        score.text = "Score: " + HoopGameManager.Instance.GetScore();
        // The numerator is the score minus money balls; with a score of 12 and 2 money balls
        // against 10 shots, it shows "10/10".
        shots.text = HoopGameManager.Instance.GetScore() - HoopGameManager.Instance.GetMoneyBalls() + "/" + HoopGameManager.Instance.maxShots;
        money.text = "" + HoopGameManager.Instance.GetMoneyBalls();
        perfects.text = "" + HoopGameManager.Instance.GetPerfects();
        longestStreak.text = "" + HoopGameManager.Instance.GetLongestStreak();
        careerShots.text = HoopGameManager.Instance.GetCareerPoints() + "/" + HoopGameManager.Instance.GetCareerShoots();
        // The career accuracy is a percentage with two decimals; 30 points from 40 shots shows
        // "75.00%".
        percentages.text = ((float)HoopGameManager.Instance.GetCareerPoints() / HoopGameManager.Instance.GetCareerShoots() *100).ToString("f2")+"%";
        best.text = "" + HoopGameManager.Instance.GetBest();
        // this.newBest is the badge object, and the bare newBest is the parameter that switches it
        // on or off.
        this.newBest.SetActive(newBest);
        gameObject.SetActive(true);
    }
}
