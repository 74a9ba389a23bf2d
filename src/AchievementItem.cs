/*
 * Shows one achievement row with a progress bar, a count label, a description, a reward label and
 * a button. The five-argument SetValue fills the labels and stores the achievement, then hands the
 * count to the one-argument SetValue, which moves the slider and switches the button between a
 * localized "Claim" and "Locked".
 */
using Lean.Localization;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
	// Start is called before the first frame update 
	void Start()
	{

	}

	// Update is called once per frame 
	void Update()
	{

	}

	public Slider slider;
	public Text progressText;
	private int current;
	private int target;
	public Button button;
	public Text rewardText;
	public Text desc;
	public Text buttonText;
	private MMAchievement item;
	private float progress;
	private int points;

	public void SetValue(int current, int target, int points, string desc, MMAchievement item)
	{
		// The count label is set only here, so later calls to SetValue(current) move the slider
		// but leave this text as it was.
		progressText.text = current + "/" + target;
		this.target = target;
		this.desc.text = desc;
		this.points = 50;
		rewardText.text = "x" + points;
		this.item = item;
		SetValue(current);
	}

	public void SetValue(int current)
	{
		this.current = current;
		// Float division gives the fill fraction, e.g. 3 of 10 gives 0.3.
		slider.value = (float)current / target;
		// Reaching or passing the target unlocks the button.
		if (current >= target)
		{
			button.interactable = true;
			buttonText.text = LeanLocalization.GetTranslationText("Claim");
		}
		else
		{
			button.interactable = false;
			buttonText.text = LeanLocalization.GetTranslationText("Locked");
		}
	}
}
