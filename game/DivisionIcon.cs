/*
 * Shows a division tier badge. Setting Tier refreshes it: tiers 1 to 10 get a frame colour offset
 * and a "T<n>" label, and any other value hides the object. SetAlpha fades the glossy image, frame
 * and label together.
 */
using UnityEngine;

public class DivisionIcon : MonoBehaviour
{
	public SpriteRoot m_imgTierFrame;
	public SpriteText m_textTier;

	SpriteRoot m_imgGlossy;
	int m_iTier = 1;

	public int Tier
	{
		get { return m_iTier; }
		set
		{
			m_iTier = value;
			Refresh();
		}
	}

	static Vector3 HSL_T1 = Vector3.zero;
	static Vector3 HSL_T2 = new Vector3(20, 10, 0);
	static Vector3 HSL_T3 = new Vector3(56, 0, -15);
	static Vector3 HSL_T4 = new Vector3(106, 20, -15);
	static Vector3 HSL_T5 = new Vector3(140, 0, 0);
	static Vector3 HSL_T6 = new Vector3(150, 20, -10);
	static Vector3 HSL_T7 = new Vector3(335, 0, 0);
	static Vector3 HSL_T8 = new Vector3(225, 20, 0);
	static Vector3 HSL_T9 = new Vector3(260, 0, 0);
	static Vector3 HSL_T10 = new Vector3(300, 10, 0);
	
	void Awake()
	{		
		// SetAlpha uses this child sprite, so Awake must have run first.
		m_imgGlossy		= transform.FindChild("IMG_TIER_GLOSSY").GetComponent<PackedSprite>();
	}
	
	public void Refresh()
	{
		Vector3 hsl = HSL_T1;
		string strTier = "T" + m_iTier;
		
		// A tier outside 1 to 10 is stored as 0, so Tier reads 0 afterwards; for example, Tier =
		// 12 hides the icon and then returns 0.
		switch(m_iTier)
		{
		case 1:
			{
				m_iTier = 1;
				hsl = HSL_T1;
			}
			break;
		case 2:
			{
				hsl = HSL_T2;
			}
			break;
		case 3:
			{
				hsl = HSL_T3;
			}
			break;
		case 4:
			{
				hsl = HSL_T4;
			}
			break;
		case 5:
			{
				hsl = HSL_T5;
			}
			break;
		case 6:
			{
				hsl = HSL_T6;
			}
			break;
		case 7:
			{
				hsl = HSL_T7;
			}
			break;
		case 8:
			{
				hsl = HSL_T8;
			}
			break;
		case 9:
			{
				hsl = HSL_T9;
			}
			break;
		case 10:
			{
				hsl = HSL_T10;
			}
			break;
		default:
			{
				m_iTier = 0;
				strTier = string.Empty;
			}
			break;
		}
		
		if(m_iTier == 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			
			m_imgTierFrame.SetHSL(hsl);			
			m_textTier.Text = strTier;
		}
	}
	
	public void SetAlpha(float a)
	{
		// Alpha is clamped to the range 0 to 1, so 1.5 becomes 1.
		if(a > 1.0f)		a = 1.0f;
		else if(a < 0.0f)	a = 0.0f;
		
		Color c;
		
		c = m_imgGlossy.Color;
		c.a = a;
		m_imgGlossy.Color = c;
		
		c = m_imgTierFrame.Color;
		c.a = a;
		m_imgTierFrame.Color = c;
		
		c = m_textTier.Color;
		c.a = a;
		m_textTier.Color = c;				
	}

}
