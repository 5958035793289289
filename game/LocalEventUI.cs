/*
 * Shows a map bonus event's badge. Init sets or hides the name tag, picks one icon from the
 * event's exp and gold percents, and hides the badge when the local clock is outside the event
 * window. Update keeps checking that window and deactivates the object once it falls outside, so
 * Init must run before Update.
 */
using UnityEngine;


public class LocalEventUI : MonoBehaviour
{

    public GameObject m_GoldIcon;
    public GameObject m_ExpIcon;
    public GameObject m_GoldExpIcon;

    public PackedSprite m_Tag;
    public SpriteText m_TagText; 

    private MapBonusEventInfo m_EventInfo = null;
    public void Init(MapBonusEventInfo eventinfo)
    {
        m_EventInfo = eventinfo;
        if (m_EventInfo == null)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        //텍스트 태그를 설정한다.
        if (m_EventInfo.Name.Length > 0)
        {
            if (m_TagText != null)
            {
                m_TagText.Text = m_EventInfo.Name;
                m_Tag.Color = new Color(1f, 0f, 0f, 1f);
                m_Tag.transform.localPosition = new Vector3(-6.9f, 27f, -1f);
            }
        }
        else
        {
            m_Tag.gameObject.SetActive(false);
        }

        //아이콘을 설정한다.
        m_GoldExpIcon.gameObject.SetActive(false);
        m_ExpIcon.gameObject.SetActive(false);
        m_GoldIcon.gameObject.SetActive(false);
        

        Vector3 iconloc = new Vector3(21.25f, 22.2f, -1.5f);
        // Only one icon shows: both percents above zero gives the combined icon, placed slightly
        // further left, and neither above zero leaves all three icons hidden.
        if (m_EventInfo.ExpPercent > 0 && m_EventInfo.GoldPercent > 0)
        {
            m_GoldExpIcon.gameObject.SetActive(true);
            m_GoldExpIcon.gameObject.transform.localPosition = new Vector3(19.24f, 22.2f, -1.5f);
        }
        else if (m_EventInfo.ExpPercent > 0)
        {
            m_ExpIcon.gameObject.SetActive(true);
            m_ExpIcon.gameObject.transform.localPosition = iconloc;
        }
        else if (m_EventInfo.GoldPercent > 0)
        {
            m_GoldIcon.gameObject.SetActive(true);
            m_GoldIcon.gameObject.transform.localPosition = iconloc;
        }

        // Both ends of the window are inclusive and are compared against local time.
        if (m_EventInfo.BeginDate <= System.DateTime.Now && m_EventInfo.EndDate >= System.DateTime.Now)
        {
            gameObject.layer = UnityLayer.Show_NoInput;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        return; 
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_EventInfo.BeginDate <= System.DateTime.Now && m_EventInfo.EndDate >= System.DateTime.Now)
        {

        }
        else
        {
            // Once inactive, this component gets no more Update calls, so the badge stays hidden
            // unless something else reactivates it.
            this.gameObject.SetActive(false);
        }
	}
}
