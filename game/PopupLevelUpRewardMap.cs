/*
 * Wraps one map reward row: Set finds the name and open texts among the object's children by name
 * and writes OPEN into the open text.
 */
using UnityEngine;

public class PopupLevelUpRewardMap
{
	public string m_strID; // map_id
	public Transform m_tm;
	public SpriteText m_textName; // map_name
	public SpriteText m_textOpen;

	public void	Set( GameObject o )
	{
		m_tm = o.transform;
		
		m_textName = m_tm.FindChild( "TEXT_NAME" ).gameObject.GetComponent<SpriteText>();
		m_textOpen = m_tm.FindChild( "TEXT_OPEN" ).gameObject.GetComponent<SpriteText>();
		m_textOpen.Text = "OPEN";
	}
}
