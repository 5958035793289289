/*
 * Renders one chat line inside a scroll list and reports taps on it. Init stores a
 * FishingChatData, writes its formatted message into the text mesh (a single space when the data
 * is null) and then sizes two button colliders from the laid-out text: one over the bracketed user
 * id prefix and one over the whole message. The read-only properties expose fields of the stored
 * data, falling back to empty, zero, NONE or null when no data is set. The click handlers pass
 * this item to whichever delegates the owner assigned.
 */
using UnityEngine;

public class ChatScrollListItem : MonoBehaviour
{
    public delegate void DelegateClickUserId( ChatScrollListItem info );
    public delegate void DelegateClickMsg( ChatScrollListItem info );

    const float fixedItemWidth = 110f;
    const int fixedMaxWidth = 110;

    private FishingChatData m_data = null;

    public UIButton         m_userIdBtn = null;
    public UIButton         m_msgAreaBtn = null;
    private bool            bInit = false;
    //UI
    public CustomTextMesh   m_textMesh;
    public PackedSprite     img;            //배경

    public DelegateClickUserId      m_delClickUserId = null;
    public DelegateClickMsg         m_delClickMsg = null;
    

    #region property
    public string HubID
    {
        get
        {
            if (m_data != null)
            {
                return m_data.UserID;
            }
            return string.Empty;
        }
        private set
        {

        }
    }
    public long HubUID
    {
        get
        {
            if (m_data != null)
            {
                return m_data.UserUID;
            }
            return 0;
        }
        private set
        {

        }
    }

    public FishingItem ItemData
    {
        get
        {
            if (m_data != null)
            {
                return m_data.Item;
            }
            return null;
        }
    }

    public string FishId
    {
        get
        {
            if (m_data != null)
            {
                return m_data.FishID;
            }
            return string.Empty;
        }
    }


    public FishingChat.NOTICE_TYPE NoticeType
    {
        get
        {
            if (m_data != null)
            {
                return m_data.NoticeType;
            }
            return FishingChat.NOTICE_TYPE.NONE;
        }
    }

    public FishingChatData Data
    {
        get
        {
            if (m_data != null)
            {
                return m_data;
            }
            return null;
        }
    }
    #endregion

    void Start()
    {

        UnityUtil.SetButtonScript(this);
	}

    public void UpdateClipping()
    {
        m_textMesh.UpdateClipping();
    }

    public void SetClippingArea(UIScrollList scl)
    {
        m_textMesh.SetClippingArea(scl);
    }
    public void SetDynamicText( string str )
    {
        m_textMesh.SyncFontSever();
        m_textMesh.SetDynamicText( str, fixedMaxWidth, true );
        m_textMesh.SetCharacSize(2.2f);
        m_textMesh.SetPositionY(0f);
        // The background width is fixed, and its height is the text height plus half a unit per
        // line; for example, a height of 6 over 3 lines gives 6 + 1.5 = 7.5.
        img.SetSize(fixedItemWidth, m_textMesh.GetHeight() + m_textMesh.GetLineCount() * 0.5f);
    }

    public void Init(FishingChatData data)
    {
        m_data = data;

        SetChatMessage();

        // This must run after SetChatMessage, because it measures the text mesh laid out there.
        SetIdCollisonArea(HubID);
    }

    public void SetIdCollisonArea(string userId)
    {
        // xPos is the rendered width of the "[id] : " prefix and yPos is the height of one line,
        // so the id collider spans the prefix on a single line.
        float xPos = m_textMesh.GetCharacWidth("[" + userId + "] : ");
        float yPos = m_textMesh.GetHeight() / m_textMesh.GetLineCount();
        // The centre is offset by half a line per extra line; with 3 lines and a total height of
        // 6, yPos is 2 and the centre y is 2 * 0.5 * 2 = 2, while a single line gives 0.
        m_userIdBtn.GetComponent<BoxCollider>().center = new Vector3(xPos * 0.5f, yPos * 0.5f * (m_textMesh.GetLineCount() - 1), 0);
        m_userIdBtn.GetComponent<BoxCollider>().size = new Vector3(xPos, yPos, 0);
        // Only the size of the message collider is set here, to the fixed item width by the full
        // text height; its centre is left as it was.
        m_msgAreaBtn.GetComponent<BoxCollider>().size = new Vector3(fixedItemWidth, m_textMesh.GetHeight(), 0);
    }

    private void SetChatMessage()
    {
        if (m_data == null)
        {
            SetDynamicText(" ");
            return;
        }

        SetDynamicText(m_data.FormattedMessage);
    }
    #region button event

    public void OnClickUserId()     // msgAreaUser
    {
        // Input is locked for half a second before the delegate runs; if no delegate is assigned,
        // the lock is the only effect.
        PluginManager.LockInputTimer( 0.5f );
        if ( m_delClickUserId != null ) m_delClickUserId( this );
    }
    public void OnClickMsg()        // msgArea
    {
        PluginManager.LockInputTimer( 0.5f );
        if ( m_delClickMsg != null ) m_delClickMsg( this );
    }

    #endregion
}
