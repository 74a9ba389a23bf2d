/*
 * Binds a toggle to the "HapticActive" PlayerPrefs flag, which reads as on when it was never set.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech.UI;
using TalraTia.Tech;

public class HapticToggle : ToggleHandler
{
	protected override void Refresh ()
	{
		base.Refresh();
		m_Toggle.isOn = PlayerPrefs.GetInt("HapticActive", 1)==1;
	}
	protected override void OnButtonClicked(bool _IsSelected)
	{
		PlayerPrefs.SetInt("HapticActive", _IsSelected ? 1 : 0);
	}
	
}
