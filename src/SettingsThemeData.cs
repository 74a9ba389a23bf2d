/*
 * Asset holding the main and secondary colors used by SettingsColor subclasses.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SettingsThemeData", menuName = "Data/Setting/ThemeData")]
public class SettingsThemeData : ScriptableObject
{
	public Color m_MainColor;
	public Color m_SecondaryColor;
}
