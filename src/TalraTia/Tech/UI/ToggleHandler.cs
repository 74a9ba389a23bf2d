using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.UI
{
	/// <summary>
	/// Sits on a Toggle: its value changes go to OnButtonClicked, and Refresh runs each time it is
	/// enabled so the toggle shows the stored setting.
	/// </summary>
	public abstract class ToggleHandler : MonoBehaviour
	{
		protected Toggle m_Toggle;

		protected virtual void Awake()
		{
			m_Toggle = GetComponent<Toggle>();
			m_Toggle.onValueChanged.AddListener(OnButtonClicked);
		}

		protected virtual void OnEnable()
		{
			Refresh();
		}

		protected virtual void Refresh()
		{
		}

		protected abstract void OnButtonClicked(bool _IsSelected);
	}
}
