/*
 * Holds the parts of one pop-up item and animates them. DelegateAni is a TimeAnimation callback
 * that sets the text's alpha, and the icon's if there is one, to v. It activates them when a show
 * begins and deactivates them when a hide ends.
 */
using UnityEngine;

public class PopupItemSource
{
	public string m_strID;
	public string m_strIcon;
	public string m_strText;
}


//--------------------------------------------------------
[System.Serializable]
public class PopupItemUI
{
	[HideInInspector]
	public SpriteRoot m_imageIcon;
	public UIButton m_button;
	public Transform m_transformIcon;

	public SpriteText m_textIcon;

	public TimeAnimation m_ani;

	public string m_strID;

	// ani
	public void DelegateAni(float v, TimeAnimation.Ani ani)
	{
		// Text alpha follows v directly, unlike the dimmer's half alpha.
		Color c = m_textIcon.Color;
		// Only alpha changes here, so the text keeps its own color, while the icon below is reset
		// to white.
		c.a = v;
		m_textIcon.Color = c;

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_textIcon.gameObject.SetActive(true);
			m_textIcon.gameObject.layer = UnityLayer.Show_NoInput;
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_textIcon.gameObject.SetActive(false);
		}

		// The icon is optional; with none, only the text fades.
		if (null == m_imageIcon) return;

		m_imageIcon.Color = new Color(1f, 1f, 1f, v);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imageIcon.gameObject.SetActive(true);
			m_imageIcon.gameObject.layer = UnityLayer.Show_NoInput;
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imageIcon.gameObject.SetActive(false);
		}
	}
}
