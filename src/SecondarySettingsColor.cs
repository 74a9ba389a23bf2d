/*
 * Paints the attached Image with the secondary color of the theme that SettingsColor loads.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SecondarySettingsColor : SettingsColor
{
	private Image m_Image;
	
	protected override void Initialize ()
	{
		base.Initialize();
		m_Image = GetComponent<Image>();
	}
	protected override void SetColor()
	{
		m_Image.color = m_ThemeData.m_SecondaryColor;
	}
}
