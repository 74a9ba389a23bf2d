/*
 * Runs a settings panel with career stats and tick marks for sound and haptics. Both are stored as
 * 0/1 PlayerPrefs flags, the same keys the toggle components use. Start syncs the ticks and hides
 * the panel, and Show refreshes the stats from GameManager before showing.
 */
using UnityEngine;
using TMPro;

public class SettingUI : TalraTia.Tech.View<SettingUI>
{
    public TextMeshProUGUI _highScore;
    public TextMeshProUGUI _shots;
    public TextMeshProUGUI _percentage;

    public GameObject _hapticTick;
    public GameObject _soundTick;
    
    void Start()
    {
        
        // A default of 1 means a flag that was never saved counts as on.
        _hapticTick.SetActive(PlayerPrefs.GetInt("HapticActive", 1)==1);
        _soundTick.SetActive(PlayerPrefs.GetInt("SoundActive", 1)==1);
        Hide();
    }

    public override void Show(string callerFilePath = "")
    {
        _highScore.text = GameManager.Instance.HighScore+"";
        _shots.text = GameManager.Instance.careerPoints + "/" + GameManager.Instance.careerShoots;
        // With no shots yet the share is 0, not 0/0.
        _percentage.text = (GameManager.Instance.careerShoots > 0 ? (float)GameManager.Instance.careerPoints/ GameManager.Instance.careerShoots *100 : 0).ToString("f2")+"%";
        base.Show(callerFilePath);
    }
    
    public void SwitchSound()
    {
        // Any positive stored value becomes 0, and 0 or less becomes 1, so the flag always ends up
        // as 0 or 1.
        var active =  PlayerPrefs.GetInt("SoundActive", 1) > 0 ? 0 : 1;
        PlayerPrefs.SetInt("SoundActive", active);
        _soundTick.SetActive(active == 1);
    }
    
    public void SwitchHaptic()
    {
        var active =  PlayerPrefs.GetInt("HapticActive", 1) > 0 ? 0 : 1;
        PlayerPrefs.SetInt("HapticActive", active);
        _hapticTick.SetActive(active == 1);
    }
}
