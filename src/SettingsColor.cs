/*
 * Base for components that tint themselves from a theme. Awake loads every SettingsThemeData under
 * Resources/ThemeData, keeps the first one, then calls SetColor.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SettingsColor : MonoBehaviour
{
	private SettingsThemeData[] m_ThemesData;
	protected SettingsThemeData m_ThemeData;
	
	private void Awake()
	{
		Initialize();
		SetColor();
	}

	protected virtual void Initialize () 
	{
		m_ThemesData = Resources.LoadAll<SettingsThemeData>("ThemeData");
		if(m_ThemesData.Length > 0)
		{
			m_ThemeData = m_ThemesData[0];
		}
	}
	
	protected abstract void SetColor();
}
