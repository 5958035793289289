/*
 * A guild-log row that lays out a message as wrapped dynamic text at a given width, sizes its
 * button and box collider to fit, and calls a click delegate when tapped. Init stores the size
 * values and the delegate. If the object is inactive, the message is kept and laid out in
 * OnEnable, because Unity cannot start a coroutine on an inactive object.
 */
using UnityEngine;
using System.Collections;

public class GuildLogScrollItem : MonoBehaviour
{
    public delegate void DelegateClickMsg();

    public UIButton m_msgAreaBtn = null;
    private bool bInit = false;
    public CustomTextMesh m_textMesh = null;

    public DelegateClickMsg m_delClickMsg;

    private int itemWidth = 0;
    private float characterSize = 0;

    private FishingGuildLogInfo m_LogData = null;
    /// <summary>
    /// Set by Init while inactive; OnEnable clears it and lays out m_strMsg once.
    /// </summary>
    private bool m_bWillUpdate = false;
    private string m_strMsg = string.Empty;

    void OnEnable()
    {
        if (m_bWillUpdate == true)
        {
            m_bWillUpdate = false;

            StartCoroutine(SetDynamicText(m_strMsg));
        }
    }

    // Use this for initialization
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

    /// <summary>
    /// Runs over two frames: the text is set first, the button size is set a frame later as text
    /// height plus 1.5 per line, and the collider is set after one more frame to the text height
    /// without that padding.
    /// </summary>
    IEnumerator SetDynamicText(string str)
    {
        m_textMesh.SyncFontSever();
        m_textMesh.SetCharacSize(characterSize);
        m_textMesh.SetPositionY(0.0f);

        m_textMesh.SetDynamicText(str, itemWidth, true, 1f);

        yield return null;

        m_msgAreaBtn.SetSize(itemWidth, m_textMesh.GetHeight() + (m_textMesh.GetLineCount() * 1.5f));

        yield return null;

        SetCollisonArea();
    }

    public void Init(string msg, DelegateClickMsg del, float CharacterSize, int ItemWidth)
    {
        characterSize = CharacterSize;
        itemWidth = ItemWidth;
        m_delClickMsg = del;

        if (GameObjectUtil.IsActiveSelf(this.gameObject) == true)
        {
            StartCoroutine(SetDynamicText(msg));
        }
        else
        {
            m_strMsg = msg;
            m_bWillUpdate = true;
        }
    }

    private void SetCollisonArea()
    {
        m_msgAreaBtn.GetComponent<BoxCollider>().size = new Vector3(itemWidth, m_textMesh.GetHeight(), 0);
    }

    public void OnClickMsg()
    {
        // Starts the 0.5 second input lock before calling the delegate, if one is set.
        PluginManager.LockInputTimer(0.5f);

        if (null != m_delClickMsg)
        {
            m_delClickMsg();
        }
    }
}
