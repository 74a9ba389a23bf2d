using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

/// <summary>
/// The power bar shown while the player holds. It is full when the hold lasts jumpTimer, the jump's
/// apex; with a = 1 its value is AiPlayerController's accuracy.
/// </summary>
public class SliderUpdater : SingletonMB<SliderUpdater>
{
    public Slider slider;

    // How fast the bar empties away from the apex; GameManager lowers it with the accuracy upgrade.
    public float a = 1f;

    public float UpdateSlider(float pressTime, float jumpTimer)
    {
        slider.gameObject.SetActive(true);
        slider.value = Mathf.Clamp01(1 - a * Mathf.Abs(pressTime - jumpTimer) / jumpTimer);
        return slider.value;
    }

    public void Hide()
    {
        slider.gameObject.SetActive(false);
    }
}
