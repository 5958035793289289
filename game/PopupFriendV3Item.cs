/*
 * One row of the friend list. It shows a friend's name, level, last login, tier, pictures and an
 * energy-send button in blue, cyan or gray, or a special go-add-friend entry. Set stores the
 * FriendV4Info and calls UpdateUI, which compares the last send date with the day before
 * UserInfo.DateResetDayEnergySendCount to choose between a sendable button and the gray waiting
 * button. OnSendEnergy sends one item through PhpManager, blocked by the daily cap, by the waiting
 * state and by an in-flight send tracked in PopupFriendV3Camera. On success it stamps date_send
 * and redraws. The owning list reacts through the delegate fields.
 */
using UnityEngine;

public class PopupFriendV3Item : MonoBehaviour
{
    public delegate void DelegateAddFriend();
    public delegate void DelegateDetailInfo( PopupFriendV3Item info );
    public delegate void DelegateGoAddFriend();
    public delegate void DelegateOnDeleteFriend( PopupFriendV3Item info );
    /// <summary>
    /// Called with true when a wait ends in GetRemainTime, and with false after a successful send.
    /// </summary>
    public delegate void DelegateChangeEnergyState( bool bEnable );

    [HideInInspector]
    public Transform m_tm;

    public UIButton m_btnSlideArea;

    public SpriteText m_textName;
    public SpriteText m_textLevel;
    public SpriteText m_textLastConnection;
    public SpriteText m_textEnergyOne;
    public SpriteText m_textEnergyThree;
    public SpriteText m_textRemainTime;
    public SpriteText m_textPoints;
    public SpriteText m_textPointUnit;
    public SpriteRoot m_imgProfileOutline;
    public GameObject m_picCountry;
    public GameObject m_picProfile;
    public GameObject m_objBtnBlue;
    public GameObject m_objBtnCyan;
    public GameObject m_objBtnGray;

    public DivisionIconManager m_divisionIconManager;
    private DivisionIcon m_divisionIcon;

    /// <summary>
    /// Stays -1 until Set or SetIndex runs. Only the row at index 0 can get the visit quest mark.
    /// </summary>
    protected int m_iIdx = -1;
    protected FriendV4Info m_data1 = null;
    /// <summary>
    /// RequestImage does nothing while this is true.
    /// </summary>
    protected bool m_bRequestPic = false;

    /// <summary>
    /// True for the go-add-friend entry. That entry stores no data and skips UpdateUI, image
    /// requests and the quest mark.
    /// </summary>
    protected bool m_bAddFriendType = false;
    /// <summary>
    /// Set to true by UpdateUI while the gray waiting button is shown. While it is true,
    /// OnSendEnergy refuses to send and GetSendEnergyState returns false.
    /// </summary>
    protected bool m_bUpdateRemainTime = false;
    private System.DateTime m_nextDate;

    public DelegateGoAddFriend m_delGoAddFriend = null;
    public DelegateDetailInfo m_delDetailInfo = null;
    public DelegateAddFriend m_delAddFriend = null;
    public DelegateChangeEnergyState m_delChangeEnergyState = null;

    [HideInInspector]
    public float m_fOldY = -9999.0f;

    private GameObject m_objVisitQuestMark = null;
    private bool m_bVisitQuestMark = false;

    public string m_strLastLogin = string.Empty;
    /// <summary>
    /// Caches the transform and hides the flag until RequestImage delivers its texture.
    /// </summary>
    void Awake()
    {
        m_tm = transform;
        if ( null != m_picCountry )
        {
            m_picCountry.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Virtual so that PopupFriendPxpItem can skip this setup. The gray button is pointed at this
    /// component so that its click is handled here.
    /// </summary>
    protected virtual void Start()
    {
        UnityUtil.SetButtonScript( this );

        m_textEnergyOne.gameObject.SetActive( true );
        m_textEnergyThree.gameObject.SetActive( true );
        m_textRemainTime.gameObject.SetActive( true );
            
        UIButton btnGray = m_objBtnGray.GetComponent<UIButton>();
        if ( btnGray != null )
        {
            btnGray.scriptWithMethodToInvoke = this;
        }
    }

    public FriendV4Info GetData()
    {
        return m_data1;
    }

    public void SetIndex( int iNewIdx )
    {
        m_iIdx = iNewIdx;
    }

    public int GetIndex()
    {
        return m_iIdx;
    }

    /// <summary>
    /// Does nothing for the go-add-friend entry, because that entry has no data to draw.
    /// </summary>
    public void ResetUI()
    {
        if ( m_bAddFriendType )
        {
            return;
        }

        UpdateUI();
    }

    /// <summary>
    /// Returns false when no data has been set.
    /// </summary>
    public bool GetSendEnergyState()
    {
        if ( null == m_data1 )
        {
            return false;
        }

        return ( false == m_bUpdateRemainTime );     // 남은시간 표시중이 아닐때, 에너지보내기가능 작은 파랑이미지 표시
    }

    // 갱신해 보자~~
    void UpdateRemainTime()
    {
        m_textRemainTime.Text = GetRemainTime();
    }

    // 재전송 남은 시간을 반환
    string GetRemainTime()
    {
        System.DateTime now = System.DateTime.Now;

        System.TimeSpan remainTime = m_nextDate - now;
        
        string hour = string.Format( "{0:00}", remainTime.Hours );
        string minute = string.Format( "{0:00}", remainTime.Minutes );
        string second = string.Format( "{0:00}", remainTime.Seconds );
        string strText = string.Empty;
        if(remainTime.Hours > 0)
        {
            strText += hour + ":" + minute;
        }
        else
        {
            strText += minute + ":" + second;
        }

        // Once the target time has passed, the true notice fires only if the row was waiting.
        // UpdateUI then chooses the buttons again, and the flag is cleared afterwards, which
        // overrides the value UpdateUI has just set.
        if ( remainTime.TotalSeconds < 0d )
        {
            if ( m_bUpdateRemainTime && m_delChangeEnergyState != null )
            {
                m_delChangeEnergyState( true );
            }

            UpdateUI();
            
            m_bUpdateRemainTime = false;
        }

        return strText;
    }

    /// <summary>
    /// A friend can receive again when the last send is earlier than one day before the next reset.
    /// For example, with the next reset on day 10 at 04:00, a send on day 8 shows a sendable
    /// button, but a send on day 9 at 05:00 shows the gray button. Friends not logged in for more
    /// than 6 whole days get cyan, and the others get blue.
    /// </summary>
    protected virtual void UpdateUI()
    {
        if ( null == m_data1 )
        {
            if ( D.L )
            {
                Debug.LogError( "m_data null in UpdateUI" );
            }

            return;
        }

        System.DateTime dateLastSend = m_data1.date_send;     // 내가 마지막으로 준 날
        System.DateTime dateLastReceived = m_data1.date_login;   // 상대가 마지막으로 받은 날, 로그인날짜로 대체
        System.DateTime dateStandardReset = UserInfo.DateResetDayEnergySendCount.AddDays( -1 ); // 리셋시간 하루전, 서버도 이날 기준으로 가능한 전송시간을 비교함
        System.DateTime dateNextReset = UserInfo.DateResetDayEnergySendCount;   // 다음번 리셋시간, 서버도 이 날짜를 기준으로 가능한 전송시간을 비교함
        System.TimeSpan loginTime = System.DateTime.Now - dateLastReceived;
        System.TimeSpan remainTime = dateStandardReset - dateLastSend;

        // Sendable state. Both colored buttons go back to the input layer, because the waiting
        // branch may have hidden one of them.
        if ( dateStandardReset > dateLastSend )
        {
            m_objBtnBlue.layer = UnityLayer.Show_Input;
            m_objBtnCyan.layer = UnityLayer.Show_Input;
            m_bUpdateRemainTime = false;
            if ( loginTime.Days >  6 )
            {
                m_objBtnBlue.SetActive( false );
                m_objBtnGray.SetActive( false );
                m_objBtnCyan.SetActive( true );
            }
            else
            {
                m_objBtnBlue.SetActive( true );
                m_objBtnGray.SetActive( false );
                m_objBtnCyan.SetActive( false );
            }
        }
        else
        {
            // Waiting state. The matching colored button stays active but moves to the Hide layer,
            // the gray button is shown, and the remaining-time text is cleared.
            if ( loginTime.Days > 6 )
            {
                m_objBtnBlue.SetActive( false );
                m_objBtnCyan.SetActive( true );
                m_objBtnCyan.layer = UnityLayer.Hide;
            }
            else
            {
                m_objBtnBlue.SetActive( true );
                m_objBtnBlue.layer = UnityLayer.Hide;
                m_objBtnCyan.SetActive( false );
            }
            m_objBtnGray.SetActive( true );
            m_bUpdateRemainTime = true;
            m_textRemainTime.LocalizedText = string.Empty;
        }

        SetTier( m_data1.tier );
    }

    public void SetVisitQuest( bool bVisitQuestMark )
    {
        m_bVisitQuestMark = bVisitQuestMark;
    }

    /// <summary>
    /// For the go-add-friend entry it sets only the label and the quest mark and returns early, so
    /// m_data1 keeps whatever value it had before.
    /// </summary>
    public virtual void Set(int iIdx, FriendV4Info data, bool bAddFriendType)
    {        
        m_iIdx = iIdx;
        m_bAddFriendType = bAddFriendType;

        UnityUtil.SetLayerRecursively( this, UnityLayer.Show_Input );
        if ( m_bAddFriendType )
        {
            // 친구찾기 특수 UI
            m_textName.LocalizedText = "#GoAddFriend";
            UpdateQuestMark();
            return;
        }

        UnityUtil.SetRenderCamera( this );
        
            m_data1 = data;
            m_textName.removeUnsupportedCharacters = true;
            m_textName.LocalizedText = m_data1.display_name;                
            // A level of 0 or less leaves the label empty. For example, level 7 shows "Lv7".
            if(data.level > 0)
            {
                m_textLevel.Text = "Lv" + data.level;
            }
            else
            {
                m_textLevel.Text = string.Empty;
            }
            m_textPoints.Text = string.Empty;
            m_textPointUnit.Text = string.Empty;

            // 최근 접속 날짜
            if ( m_textLastConnection == null && D.L)           
            {
                Debug.LogError("m_textLastConnection null");
            }

            m_strLastLogin = UnityUtil.DeltaDateAgoToText( m_data1.date_login, false);
            m_textLastConnection.LocalizedText = Localization.Get( "#BattleInfoLastLogin", m_strLastLogin );

        UpdateUI();

        UpdateQuestMark();
    }

    /// <summary>
    /// The previous mark is only deactivated here; DestroyImage destroys the current one. A new
    /// mark is loaded only for index 0 when the visit flag is set and the row is not the
    /// go-add-friend entry.
    /// </summary>
    public void UpdateQuestMark()
    {
        if ( m_objVisitQuestMark != null )
        {
            m_objVisitQuestMark.SetActive( false );
        }

        if ( m_bVisitQuestMark && false == m_bAddFriendType )
        {
            if ( m_iIdx == 0 )
            {
                m_objVisitQuestMark = UnityUtil.LoadQuestMark( m_picProfile.transform, new Vector3( 0.0f, 7.3f, -1.0f ) );
                m_objVisitQuestMark.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Stops early when there is no data, for the go-add-friend entry, and while m_bRequestPic is
    /// set. Callbacks can arrive after the row has been destroyed, and the destroyed-object check
    /// covers that case.
    /// </summary>
    public void RequestImage()
    {
        if ( null == m_data1 )
        {
            return;
        }

        if ( m_bAddFriendType )
        {
            return;
        }

        if ( m_bRequestPic )
        {
            return;
        }

        PictureManager.Instance.RequestProfile( m_data1.hub_uid,
                                    ( Texture tex ) =>
                                    {
                                        if ( null == tex ) return;

                                        if ( null == this ) return;
                                        m_picProfile.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
                                    } );

        PictureManager.Instance.RequestCountryFlag( m_data1.hub_uid,
                                        ( Texture tex ) =>
                                        {
                                            if ( null == tex ) return;

                                            if ( null == this ) return;
                                            if ( null == m_picCountry ) return;

                                            // The flag is activated and reset to its local origin
                                            // only when its texture arrives.
                                            m_picCountry.gameObject.SetActive( true );
                                            m_picCountry.transform.localPosition = Vector3.zero;

                                            m_picCountry.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
                                        } );
    }

    public void HideOutlineText()
    {
    }

    /// <summary>
    /// Destroys the quest mark, then moves the picture objects to the Hide layer without destroying
    /// them.
    /// </summary>
    public void DestroyImage()
    {
        if ( m_objVisitQuestMark != null )
        {
            Destroy( m_objVisitQuestMark );
            m_objVisitQuestMark = null;
        }

        if ( m_picProfile != null )
            m_picProfile.gameObject.layer = UnityLayer.Hide;
        if ( m_picCountry != null )
            m_picCountry.gameObject.layer = UnityLayer.Hide;
    }

    void OnGoAddFriend()
    {
        if ( m_delGoAddFriend != null )
        {
            m_delGoAddFriend();
        }
    }

    void OnDetailInfo()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        if ( D.L )
        {
            Debug.Log( "OnDetailInfo in item" );
        }

        if ( m_delDetailInfo != null )
        {
            if ( D.L )
            {
                Debug.Log( "OnDetailInfo in item2" );
            }
            m_delDetailInfo( this );
        }
    }

    /// <summary>
    /// A tap on the gray button only shows a message and sends no request.
    /// </summary>
    void OnSendEnergyGray()
    {
        if ( D.L )
        {
            Debug.Log( "OnSendEnergy: " + m_data1.hub_id );
        }

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        PopupCamera.InstantiateSimple( "#FriendV4SendCompleteRenewal01");
    }

    /// <summary>
    /// The checks run in this order: daily cap, waiting state, in-flight send. Each failed check
    /// returns without locking input. This method does not change UserInfo.DayEnergySendCount.
    /// </summary>
    void OnSendEnergy()
    {
        if ( D.L )
        {
            Debug.Log( "OnSendEnergy: " + m_data1.hub_id );
        }

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        if ( UserInfo.DayEnergySendCount >= 30 )
        {
            if ( D.L )
            {
                Debug.LogError( "OnSendEnergy: count over, " + m_data1.hub_id );
            }

            SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
            PopupCamera.InstantiateSimple("#Error_SendEnergyMax");
            return;
        }
        
        if ( m_bUpdateRemainTime )
        {
            if (D.L)
            {
                Debug.LogError("SendEnergyPacket: fail, remain time, " + m_data1.hub_id);
            }
            return;
        }

        if ( PopupFriendV3Camera.IsSending( m_data1.hub_uid ) )
        {
            if ( D.L )
            {
                Debug.LogError( "SendEnergyPacket: fail, sending, " + m_data1.hub_id );
            }
        
            return;
        }

        PluginManager.LockInputTimer(0.3f);

        // The uid is marked as sending before the request goes out. The reply clears the mark
        // first, so it is cleared on failure too.
        PopupFriendV3Camera.AddSending( m_data1.hub_uid );

        if ( D.L )
        {
            Debug.Log( "SendEnergyPacket: success, " + m_data1.hub_id );
        }

        FishingReqFriendV4Send req = new FishingReqFriendV4Send();
        req.m_strItemID = "Ie_9996_01";
        req.m_iItemCount = 1;
        FishingLong fLong = new FishingLong();
        fLong.m_long = m_data1.hub_uid;
        req.m_listSendFriendHubUID.Add( fLong );
        PhpManager.Instance.SendRequest( req, delegate( FishingResFriendV4Send res )
        {
            PopupFriendV3Camera.RemoveSending( m_data1.hub_uid );
            if ( res.IsReturnFail )
            {
                PopupCamera.ShowProtocolErrorMsg( res );

                return;
            }

            if ( D.L )
            {
                Debug.Log( "FishingResFriendV4Send success" );
            }

            // Stamping the send time makes UpdateUI see a send after the standard reset, so the
            // row switches to the gray waiting button.
            m_data1.date_send = System.DateTime.Now;

            UpdateUI();
            if ( m_delChangeEnergyState != null )
            {
                m_delChangeEnergyState( false );
            }
        } );
    }

    /// <summary>
    /// The first call loads the icon and then calls UnityUtil.ScanChildrenOfUIListItem on the row.
    /// Later calls only change the tier of the icon already loaded.
    /// </summary>
    protected void SetTier( int tier )
    {
        if ( m_divisionIcon == null )
        {
            m_divisionIcon = m_divisionIconManager.LoadDivisionIcon( tier );
            UnityUtil.ScanChildrenOfUIListItem(gameObject);
        }
        else
        {
            m_divisionIcon.Tier = tier;
        }
    }
}
