/*
 * Copies the level, experience, gold and cash values from UserInfo.Data into four labels every
 * frame, so they follow changes without any event.
 */
using UnityEngine;


public class UserInfoPanel : MonoBehaviour {
	public SpriteText m_textLevel;
	public SpriteText m_textExp;
	public SpriteText m_textGold;
	public SpriteText m_textShell;

	
	void Start () {
	    
	}
	
	void Update () {
		m_textLevel.Text = UserInfo.Data.m_iLevel.ToString();
		m_textExp.Text = UserInfo.Data.m_iExp.ToString();
		m_textGold.Text = UserInfo.Data.m_iGold.ToString();
		// The shell label shows the m_iCash value.
		m_textShell.Text = UserInfo.Data.m_iCash.ToString();
	}
}
