using UnityEngine;
using UnityEngine.UI;

namespace MoreMountains.Tools
{	
	/// <summary>
	/// Holds the UI references for one entry in the on-screen achievement list; it has no behaviour
	/// of its own.
	/// </summary>
	public class MMAchievementDisplayItem : MonoBehaviour 
	{
		/// the background associated to this item when the achievement is locked
		public Image BackgroundLocked;
		/// the background associated to this item when the achievement is unlocked
		public Image BackgroundUnlocked;
		/// the icon shown for this achievement
		public Image Icon;
		/// the achievement title
		public Text Title;
		/// the achievement description
		public Text Description;
		/// the progress bar associated to this achievement
		public MMProgressBar ProgressBarDisplay;
	}
}
