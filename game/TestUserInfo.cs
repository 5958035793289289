/*
 * Every 4 seconds, shows the user's level, experience, gold and cash on this object's SpriteText.
 */
using UnityEngine;

public class TestUserInfo : MonoBehaviour
{
    private SpriteText m_text = null;
    private float m_timer = 0f;

    // Use this for initialization
    void Start()
    {
        m_text = GetComponent<SpriteText>();
        if(m_text)
		    m_text.Text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        m_timer += Time.deltaTime;

        if (m_timer > 4f)
        {
            // Subtracting 4 rather than resetting to 0 keeps the overshoot, so the refresh period
            // does not drift.
            m_timer -= 4f;

			m_text.Text = string.Format("LV:{0} Exp:{1} Gold:{2} Cash:{3}", UserInfo.Data.m_iLevel, UserInfo.Data.m_iExp, UserInfo.Data.m_iGold, UserInfo.Data.m_iCash);
		}
    }
}
