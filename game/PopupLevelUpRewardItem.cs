/*
 * Wraps one reward row of an instantiated object. Set finds the icon, two count texts, the name
 * text and an optional button among the object's children by name. m_strCount writes one string to
 * both count texts.
 */
using UnityEngine;

public class PopupLevelUpRewardItem
{
	public string				m_strID;
	public Transform			m_tm;
	public SpriteText[]			m_itemCouunts;
	public SpriteText			m_textName;
	public SpriteRoot			m_imgIcon;
	public UIButton				m_btn2;


	public string					m_strCount
	{
		set
		{
			foreach ( SpriteText item in this.m_itemCouunts )
			{
				item.LocalizedText = value;
			}
		}
	}

	public void	Set( GameObject o )
	{
		m_tm = o.transform;
		m_imgIcon = m_tm.FindChild( "IMG_ICON" ).gameObject.GetComponent<SpriteRoot>();
		
		m_itemCouunts = new SpriteText[2];
		m_itemCouunts[0] = m_tm.FindChild( "TEXT_COUNT" ).gameObject.GetComponent<SpriteText>();
		m_itemCouunts[1] = m_tm.FindChild( "TEXT_COUNT_1" ).gameObject.GetComponent<SpriteText>();
		
		m_textName = m_tm.FindChild( "TEXT_NAME" ).gameObject.GetComponent<SpriteText>();

		// BTN is optional; without it m_btn2 stays null.
		if ( m_tm.FindChild( "BTN" ) != null )
		{
			m_btn2 = m_tm.FindChild ("BTN").gameObject.GetComponent<UIButton>();
		}
	}
}
