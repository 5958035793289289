/*
 * Shows one user from a friend search as a row with name, last-login text, tier icon, level,
 * profile picture, country flag, and either an add button or a cancel button. Init fills the row
 * from a FriendV4Info and picks the button state by looking for the user's hub_uid in
 * UserInfo.MapFriendV4Req. OnDetailInfo opens a user-info popup whose action leads to
 * OnRequestFriend or OnRequestCancel, depending on the current state. Each of those asks for
 * confirmation and then sends a request through PhpManager. On success it shows a done popup,
 * calls m_delAfterAction with the user's hub_uid and hides any open user-info popup.
 */
using UnityEngine;

public class FindFriendResult : MonoBehaviour
{
    /// <summary>
    /// Receives the hub_uid of the user after the server accepts a friend request or a cancel.
    /// </summary>
    public delegate void DelegateAfterAction( long hub_uid );

    public SpriteText m_textName;
    public SpriteText m_textLastConnection;
    public SpriteRoot m_imgProfileOutline;
    public GameObject m_picCountry;
    public GameObject m_picProfile;
    public UIButton m_btnRequest;
    public UIButton m_btnCancel;

    public DivisionIconManager m_divisionIconManager;
    private DivisionIcon m_divisionIcon;
    public SpriteText m_textLevel;

    private FriendV4Info m_data = null;
    /// <summary>
    /// Decides which button is visible and which popup type OnDetailInfo opens. It starts as Add
    /// and becomes Cancel when the user already has a sent request.
    /// </summary>
    private FriendUIState m_eUIState = FriendUIState.Add;
    /// <summary>
    /// Holds the user-info popup opened by OnDetailInfo, so that a successful server reply can hide
    /// it and clear the field.
    /// </summary>
    private PopupUserInfoCamera m_popupUserInfo = null;

    /// <summary>
    /// Set by Init and called from the reply handlers of OnRequestFriend and OnRequestCancel.
    /// </summary>
    public DelegateAfterAction m_delAfterAction = null;

    public FriendV4Info GetData()
    {
        return m_data;
    }

    void Start()
    {
        if ( D.L )
        {
            Debug.Log( "FindFriendResult Start" );
        }

        UnityUtil.SetButtonScript( this );
    }

    /// <summary>
    /// A null data hides the whole GameObject and returns at once, so no text, button, picture or
    /// tier is set up for that row.
    /// </summary>
    public void Init( FriendV4Info data, DelegateAfterAction delAfterAction )
    {
        m_data = data;
        if ( null == m_data )
        {
            gameObject.SetActive( false );
            return;
        }

        m_textName.LocalizedText = m_data.display_name;
        // DeltaDateAgoToText turns date_login into relative text, which is then inserted into the
        // localized pattern.
        m_textLastConnection.LocalizedText = Localization.Get("#Min_0019", UnityUtil.DeltaDateAgoToText( data.date_login, false ) );

        m_delAfterAction = delAfterAction;

        RequestImage();

        m_btnRequest.LocalizedText = "#Add";
        m_btnCancel.LocalizedText = "#Cancel";
        // The row starts in Add state and switches to Cancel if any entry of the sent-request map
        // has the same hub_uid. A second match only sets Cancel again.
        ChangeUIState( FriendUIState.Add );
        foreach ( FriendV4Info info in UserInfo.MapFriendV4Req.Values )
        {
            if ( info.hub_uid == m_data.hub_uid )
            {
                ChangeUIState( FriendUIState.Cancel );
            }
        }

        SetTier( m_data.tier );

        // A level of 0 or less leaves the label empty. For example, level 12 shows "Lv12".
        if(data.level > 0)
        {
            m_textLevel.TextSP = "Lv" + data.level;
        }
        else
        {
            m_textLevel.TextSP = string.Empty;
        }
    }

    /// <summary>
    /// Shows exactly one of the two buttons and points it at this component. A state other than Add
    /// or Cancel records the state and changes only the name text. This method also runs from Init,
    /// after Init has put display_name into the name label.
    /// </summary>
    public void ChangeUIState( FriendUIState uiState )
    {
        m_eUIState = uiState;

        m_textName.text = m_data.hub_id;
        if ( FriendUIState.Add == m_eUIState )
        {
            m_btnRequest.gameObject.SetActive( true );
            m_btnCancel.gameObject.SetActive( false );
            m_btnRequest.scriptWithMethodToInvoke = this;
        }
        else if ( FriendUIState.Cancel == m_eUIState )
        {
            m_btnRequest.gameObject.SetActive( false );
            m_btnCancel.gameObject.SetActive( true );
            m_btnCancel.scriptWithMethodToInvoke = this;
        }
    }

    /// <summary>
    /// A hub_uid of zero or less hides the flag and requests nothing. Otherwise it asks
    /// PictureManager for the profile picture and the flag. Their callbacks can run later, so each
    /// one drops a null texture and stops if this component or its target object has been
    /// destroyed.
    /// </summary>
    public void RequestImage()
    {
        if ( null == m_data ) return;

        if ( m_data.hub_uid <= 0 )
        {
            UnityUtil.SetLayerRecursively (m_picCountry, UnityLayer.Hide);
            return;
        }

        PictureManager.Instance.RequestProfile(m_data.hub_uid,
                                    ( Texture tex ) =>
                                    {
                                        if ( null == tex ) return;

                                        // Unity's == reports a destroyed component as null, so
                                        // this stops a late callback from touching a row that is
                                        // already gone.
                                        if ( null == this ) return;
                                        if ( null == m_picProfile ) return;

                                        m_picProfile.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
                                    } );
        
        PictureManager.Instance.RequestCountryFlag(m_data.hub_uid,
                                        ( Texture tex ) =>
                                        {
                                            if ( null == tex ) return;

                                            if ( null == this ) return;
                                            if ( null == m_picCountry ) return;

                                            // The flag returns from the Hide layer only once its
                                            // texture has arrived.
                                            UnityUtil.SetLayerRecursively (m_picCountry, UnityLayer.Show_NoInput);

                                            m_picCountry.GetComponent<Renderer>().material.SetTexture( "_MainTex", tex );
                                        } );
    }

    /// <summary>
    /// Only moves both picture objects to the Hide layer; the objects and their materials stay, and
    /// a later flag callback from RequestImage shows the flag again.
    /// </summary>
    public void DestroyImage()
    {
        if ( m_picProfile != null )
            m_picProfile.gameObject.layer = UnityLayer.Hide;
        if ( m_picCountry != null )
            m_picCountry.gameObject.layer = UnityLayer.Hide;
    }

    /// <summary>
    /// Locks input for 0.3 seconds, then opens a user-info popup of the type that matches
    /// m_eUIState. The popup gets the last-login text and a close callback that only logs. In Add
    /// state the popup's add action calls OnRequestFriend; in any other state its cancel action
    /// calls OnRequestCancel.
    /// </summary>
    void OnDetailInfo()
    {
        if ( D.L )
        {
            Debug.LogError( "OnDetailInfo: " + m_data.hub_id );
        }
        
        PluginManager.LockInputTimer( 0.3f );
        
        if ( FriendUIState.Add == m_eUIState )
        {
            // Stored in the field so the server reply handlers can hide this popup after a
            // success.
            m_popupUserInfo = PopupUserInfoCamera.Instantiate();
            m_popupUserInfo.Init( PopupUserInfoCamera.UIType.AddFriendFromInviteUI, null );

            string strTitle = UnityUtil.DeltaDateAgoToText( m_data.date_login, false );
            m_popupUserInfo.SetLastLoginText( strTitle );

            m_popupUserInfo.m_delAddFriendFromInviteUI = delegate()
            {
                if ( D.L )
                {
                    Debug.LogError( "m_delDeleteFriend: " + m_data.hub_id );
                }
                OnRequestFriend();
            };
            m_popupUserInfo.m_delClose = delegate()
            {
                if ( D.L )
                {
                    Debug.LogError( "m_delClose: " + m_data.hub_id );
                }
            };
            m_popupUserInfo.Show( m_data.hub_id, m_data.hub_uid );
        }
        else
        {
            m_popupUserInfo = PopupUserInfoCamera.Instantiate();
            m_popupUserInfo.Init( PopupUserInfoCamera.UIType.AddFriendCancelFromInviteUI, null );

            string strTitle = UnityUtil.DeltaDateAgoToText( m_data.date_login, false );
            m_popupUserInfo.SetLastLoginText( strTitle );

            m_popupUserInfo.m_delAddFriendCancelFromInviteUI = delegate()
            {
                if ( D.L )
                {
                    Debug.LogError( "m_delDeleteFriend: " + m_data.hub_id );
                }
                OnRequestCancel();
            };
            m_popupUserInfo.m_delClose = delegate()
            {
                if ( D.L )
                {
                    Debug.LogError( "m_delClose: " + m_data.hub_id );
                }
            };
            m_popupUserInfo.Show( m_data.hub_id, m_data.hub_uid );
        }
    }

    /// <summary>
    /// Refuses when accepted friends, sent requests and received requests together reach
    /// UserInfo.MaxFriendV4. For example, 40 + 5 + 5 = 50 against a maximum of 50 shows the limit
    /// popup and sends nothing. Otherwise it asks for confirmation, and only a yes sends the
    /// request.
    /// </summary>
    void OnRequestFriend()
    {
        PluginManager.LockInputTimer(0.3f);

        // The uid is copied to a local, and the nested closures below read this copy.
        long iFriendHubUID = m_data.hub_uid;

        int iFriendCount = UserInfo.MapFriendV4.Count + UserInfo.MapFriendV4Req.Count + UserInfo.MapFriendV4Res.Count;
        if ( iFriendCount >= UserInfo.MaxFriendV4 )
        {
            if ( D.L )
            {
                Debug.LogError( "OnAddFriend fial, uid=" + iFriendHubUID + ", count=" + iFriendCount );
            }

            PopupCamera.InstantiateSimple( "#FriendListLimit" );
            return;
        }
        
        if ( D.L )
        {
            Debug.LogError( "OnAddFriend: uid=" + iFriendHubUID );
        }

        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_textTitle.LocalizedText = "#RequestAddFriendTitle";
        popup.m_textContents.LocalizedText = Localization.Get( "#RequestAddFriend_150129", m_data.hub_id );
        popup.Show();
        popup.m_delegateCommand = delegate( PopupCamera popup2, bool yes )
        {
            popup2.Hide();
            if ( false == yes )
            {
                return;
            }

            FishingReqFriendV4Req req = new FishingReqFriendV4Req();
            req.m_nFriendHubUID = iFriendHubUID;
            PhpManager.Instance.SendRequest( req, delegate( FishingResFriendV4Req res )
            {
                if ( res.IsReturnFail )
                {
                    PopupCamera.ShowProtocolErrorMsg( res );

                    return;
                }

                // 요청 Req에 추가
                m_data.date_send = System.DateTime.Now;
                // The user goes into the sent-request map under its hub_uid. A later Init for this
                // user then starts in Cancel state, and the count check above includes the entry.
                UserInfo.MapFriendV4Req[ iFriendHubUID ] = m_data;

                PopupCamera popupDone = PopupCamera.Instantiate();
                popupDone.m_textTitle.LocalizedText = "#RequestAddFriendDoneTitle";
                popupDone.m_textContents.LocalizedText = "#RequestInviteFriend";
                popupDone.m_delegateCommand = DelegateCommand;
                popupDone.Show();

                // Runs after the map update, so the callback already sees the new sent request.
                m_delAfterAction.Invoke( iFriendHubUID );

                // Also passes the request to Hub2Manager. Its result callback is empty, so the
                // outcome has no effect on this row.
                Hub2Manager.Instance.Request_FriendRequest( iFriendHubUID, false, delegate( bool success, bool add_friend )
                    {
                        
                    } );

                if ( m_popupUserInfo != null )
                {
                    m_popupUserInfo.Hide();
                    m_popupUserInfo = null;
                }
            } );
        };
    }

    /// <summary>
    /// Asks for confirmation. On yes, it locks UI input and shows loading while the delete request
    /// is in flight. The reply unlocks both before the failure check, so they are released on
    /// failure as well. Unlike OnRequestFriend, this reply handler does not change
    /// UserInfo.MapFriendV4Req.
    /// </summary>
    void OnRequestCancel()
    {
        if ( D.L )
        {
            Debug.LogError( "OnRequestCancel: " + m_data.hub_uid );
        }

        PluginManager.LockInputTimer(0.5f);

        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_textTitle.LocalizedText = "#FriendRequestCancelTitle";
        popup.m_textContents.LocalizedText = Localization.Get( "#FriendRequestCancel", m_data.hub_id );
        popup.Show();
        popup.m_delegateCommand = delegate( PopupCamera popup2, bool yes )
        {
            popup2.Hide();
            if ( false == yes )
            {
                return;
            }

            UIManager.instance.LockInput();
            PluginManager.Instance.ShowLoading();
            FishingReqFriendV4Del req = new FishingReqFriendV4Del();
            req.m_nFriendHubUID = m_data.hub_uid;
            PhpManager.Instance.SendRequest( req, delegate( FishingResFriendV4Del res )
            {
                UIManager.instance.UnlockInput();
                PluginManager.Instance.HideLoading();
                if ( res.IsReturnFail )
                {
                    PopupCamera.ShowProtocolErrorMsg( res );

                    return;
                }

                PopupCamera popupDone = PopupCamera.Instantiate();
                popupDone.m_textTitle.LocalizedText = "#FriendRequestCancelDoneTitle";
                popupDone.m_textContents.LocalizedText = "#FriendRequestCancelDone";
                popupDone.m_delegateCommand = DelegateCommand;
                popupDone.Show();

                // Gives the callback the hub_uid of the user whose request was cancelled.
                m_delAfterAction.Invoke( m_data.hub_uid );

                if ( m_popupUserInfo != null )
                {
                    m_popupUserInfo.Hide();
                    m_popupUserInfo = null;
                }
            } );
        };
    }

    /// <summary>
    /// Builds a one-button popup that hides itself on any command; its hide callback does nothing.
    /// </summary>
    void ShowPopup( string msg )
    {
        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_delegateHide = delegate( PopupCamera a )
        {
        };
        popup.m_delegateCommand = delegate( PopupCamera a, bool b )
        {
            popup.Hide();
        };
        popup.m_buttonYes.Text = Localization.Get( "#QuestDone_OK" );
        popup.m_textContents.LocalizedText = msg;
        popup.Show();
    }
    
    static PopupCamera.DelegateHide DelegateNetworkError = delegate( PopupCamera popup )
    {
        PluginManager.ResetGame( true );
    };

    /// <summary>
    /// Closes the done popups whichever button was pressed.
    /// </summary>
    void DelegateCommand( PopupCamera popup, bool yes )
    {
        popup.Hide();
    }

    /// <summary>
    /// The first call loads a division icon through the manager. Later calls only change the tier
    /// of the icon already loaded, so repeated Init calls reuse one icon.
    /// </summary>
    void SetTier( int tier )
    {
        if ( m_divisionIcon == null )
        {
            m_divisionIcon = m_divisionIconManager.LoadDivisionIcon( tier );
        }
        else
        {
            m_divisionIcon.Tier = tier;
        }
    }
}
