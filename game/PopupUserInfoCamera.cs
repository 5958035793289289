/*
 * Shows another player's profile in a popup: their info panel, equipped rod, reel, line and main
 * pearl, guild titles, and a pair of action buttons chosen by UIType. Callers create the popup
 * with Instantiate, assign any callback delegates, call Init to load the info component, and then
 * call Show. Show fetches the target's equipment from the server, and on success ShowAfter fills
 * every section and pushes the popup onto PopupCameraManager. Each button routes by method name to
 * a private handler here; the handlers send a request or report back through the delegate fields.
 * Hide pops the popup, runs m_delClose and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IPopupCamera through GetCamera and OnEscape; OnEscape closes the popup the same way
/// the close button does.
/// </summary>
public class PopupUserInfoCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Init uses this to pick which component is loaded, and SetUserProfileUI uses it to pick the
    /// title and the ButtonType layout.
    /// </summary>
    public enum UIType
    {
        Info,
        Friend,
        GuildMemberInfo,
        GuildJoinProc,
        GuildInvite,
        GuildInviteCancel,       //길드 가입 요청상태일때
        AddFriendFromInviteUI,   //길드 가입요청 UI에서 친구추가 버튼을 누를때
        AddFriendCancelFromInviteUI, //친구 추가 >> 취소
    }

    /// <summary>
    /// Slides in during ShowAfter through BringIn and slides out in HideAfter through Dismiss.
    /// </summary>
    public UIPanel          m_panel;

    /// <summary>
    /// Dimming backdrop whose alpha and visibility are driven by m_aniBlack through
    /// DelegateAniBlack.
    /// </summary>
    public SpriteRoot       m_imgBlack;

    public SpriteText       m_textTitle;
    public SpriteText       m_textDesc;

    /// <summary>
    /// These buttons are shared by every layout: SetButtonType reactivates them, moves them under
    /// the left or right anchor and rebinds their methodToInvoke names.
    /// </summary>
    public UIButton         m_btnClose;
    public UIButton         m_btnDelete;
    public UIButton         m_btnAddFriend;
    public UIButton         m_btnGoAqua;
    public UIButton         m_btnInviteCancel;

    /// <summary>
    /// Parent of the info component that ComponentInstantiate loads.
    /// </summary>
    public Transform        m_tmInfoParent;
    public Transform        m_tmEquipmentParent;//item info가 생성될 위치
    public Transform        m_tmLeftBtnPos;
    public Transform        m_tmRightBtnPos;

    /// <summary>
    /// Shown or hidden by switching its layer in LoadItemInfoUI, depending on whether the target
    /// has a main pearl.
    /// </summary>
    public SpriteText       m_textNoMainPearl;

    public UserInfoTitleRecordInfo m_titleRecordInfo;

    /// <summary>
    /// Set by Init through LoadDefComponent or LoadEditorComponent; Show refuses to run while it is
    /// null.
    /// </summary>
    private UserInfoComponent m_component;

    /// <summary>
    /// The real buttons last placed at the left and right anchors, kept so that
    /// delegateSetGrayButton can hide them when a gray twin takes their place.
    /// </summary>
    private GameObject      m_objBtnLeft;
    private GameObject      m_objBtnRight;

    /// <summary>
    /// Gray twins created in Start with the same size as the delete and add-friend buttons; they
    /// stand in for a disabled action and can show a notice message.
    /// </summary>
    private UIButton        m_btnGrayLeft;
    private UIButton        m_btnGrayRight;

    /// <summary>
    /// Read only by the guild grade checks and LoadEditorComponent; it stays null when Init is
    /// called without guild data.
    /// </summary>
    private FishingGuild    m_guildData; //nullable

    /// <summary>
    /// Equipment slot indices; InstantiateItemInfo also uses them as the horizontal slot position.
    /// </summary>
    private readonly int IDX_Rod = 0;
    private readonly int IDX_Reel = 1;
    private readonly int IDX_Line = 2;
    private readonly int IDX_Pearl = 3;

    /// <summary>
    /// Set by Show; every request and callback in this class targets this user.
    /// </summary>
    private string m_strHubID;
    private long m_nHubUID;
    private UIType m_eUIType = UIType.Info;
    private GameObject      m_objQuestMark = null;//아쿠아에 퀘스트 마크
    /// <summary>
    /// The target's equipment and profile response, assigned only when Show succeeds; it is null
    /// before that, and most layout and handler code reads it.
    /// </summary>
    private FishingResUserEquipExtend m_res = null;
    /// <summary>
    /// Confirmation popup opened by the resign and invite handlers; while it is non-null both
    /// handlers return at once, so a second tap opens no second dialog.
    /// </summary>
    private PopupCamera m_popup = null;

    /// <summary>
    /// Fades the backdrop over 0.2 seconds; it is advanced every frame in Update.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    /// <summary>
    /// Each value names the left and right actions that SetButtonType places, in that order.
    /// </summary>
    public enum ButtonType
    {
        ReqFriendAndAqua,  //추가버튼, 아쿠아버튼
        DelFriendAndAqua,

        RejectAndAccept,
        ResignAndReqFriend,

        DelListAndInvite,

        GuildInviteCancel,

        AddFriendFromInviteUI, //길드 가입요청 UI에서 친구추가 버튼을 누를때
        AddFriendCancelFromInviteUI, //친구 추가 >> 취소
    }


    public delegate void DelegateGuildMemberGradeChange( int iGrade );
    public delegate void DelegateGuildMemberJoinProc( bool bAllow );
    public delegate void DelegateGuildMemberOut();
    public delegate void DelegateDeleteFriend();
    /// <summary>
    /// Every callback starts as an empty lambda, so handlers can invoke it even when the caller
    /// never assigned one.
    /// </summary>
    public DelegateGuildMemberGradeChange m_delGuildMemberGradeChange = (int iGrade) => {};
    public DelegateGuildMemberJoinProc m_delGuildMemberJoinProc = (bool bAllow) => {};
    public DelegateGuildMemberOut m_delGuildMemberOut = () => {};
    public DelegateDeleteFriend m_delDeleteFriend = () => {};
    public DelegateDeleteFriend m_delAddFriendFromInviteUI = () => {};
    public DelegateDeleteFriend m_delAddFriendCancelFromInviteUI = () => {};

    public delegate void DelegateSetUIAfter();
    /// <summary>
    /// Invoked by ShowAfter after the profile, equipment and titles are filled and before the popup
    /// is pushed and shown.
    /// </summary>
    public DelegateSetUIAfter m_delSetUIAfter = () => {};

    public delegate void DelegateDeleteInviteList( string strHubID );
    /// <summary>
    /// Receives the target's hub ID when the delete button of the invite-list layout is pressed.
    /// </summary>
    public DelegateDeleteInviteList m_delDeleteInviteList = (string a) => {};

    public delegate void DelegateInviteCancel( long hubUID );
    public DelegateInviteCancel m_delInviteCancel = (long a) => {};

    public delegate void DelegateClose();
    /// <summary>
    /// Invoked by HideAfter just before the popup object is destroyed.
    /// </summary>
    public DelegateClose m_delClose = () => {};

    public delegate void DelegateGoFriendAqua();

    /// <summary>
    /// Delegate types for the local lambdas that SetButtonType and SetUserProfileUI build.
    /// </summary>
    private delegate void DelegateSetButton( UIButton btnLeft, UIButton btnRight, string strMethod1, string strMethod2 );
    private delegate void DelegateSetGrayButton( bool bEnable1, bool bEnable2, string strMsg1, string strMsg2 );
    private delegate void DelegateSetStyle( string strTitle, ButtonType eBtnType );

    /// <summary>
    /// Animation callback for m_aniBlack: the backdrop alpha is half of v, so v of 1 gives 0.5. At
    /// BeginShow the backdrop is activated and stretched to 1.1 times full size, and at EndHide it
    /// is deactivated.
    /// </summary>
    private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
    {
        m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );
        if ( ani == TimeAnimation.Ani.BeginShow )
        {
            m_imgBlack.gameObject.SetActive( true );
            UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
        }
        else if ( ani == TimeAnimation.Ani.EndHide )
            m_imgBlack.gameObject.SetActive( false );
    }

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        // Escape follows the same path as the close button, so the close sound plays and the popup
        // hides.
        if ( D.L ) Debug.Log( "OnEscape" );
        OnHide();
    }

    private void Awake()
    {
        // The animation is hidden at once so the backdrop starts invisible until ShowAfter calls
        // Show(true).
        m_aniBlack = new TimeAnimation( 0.2f, new TimeAnimation.DelegateAni( DelegateAniBlack ) );
        m_aniBlack.HideJust();
    }

    private void Start()
    {
        // Binding the buttons to this script lets their methodToInvoke strings reach the private
        // handlers in this class.
        UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() );
        m_btnDelete.scriptWithMethodToInvoke = this;
        m_btnAddFriend.scriptWithMethodToInvoke = this;
        m_btnGoAqua.scriptWithMethodToInvoke = this;
        m_btnClose.scriptWithMethodToInvoke = this;

        // SetButtonType depends on these gray buttons; it only runs after the Show response
        // arrives, which is after Start.
        m_btnGrayLeft = ButtonGray.CreateButtonSameSize( m_btnDelete );
        m_btnGrayRight = ButtonGray.CreateButtonSameSize( m_btnAddFriend );
    }

    private void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Adds a quest mark above the aquarium button only while a friendvisit quest is in progress;
    /// the mark is loaded once and cached in m_objQuestMark.
    /// </summary>
    void SetitAquaQuestMark()
    {
        bool bQuestFriendVisit = QuestInfo.Instance.CheckDoingQuestCategory( "friendvisit" );
        if ( ! bQuestFriendVisit )
            return;

        if ( m_objQuestMark == null )
            m_objQuestMark = UnityUtil.LoadQuestMark( m_btnGoAqua.spriteText.transform, new Vector3( 0f, 7.5f, -1f ) );
    }

    /// <summary>
    /// Returns true only when the member's grade in m_guildData is 400; without guild data it logs
    /// and returns false.
    /// </summary>
    bool IsGuildMaster(long nHubUID)
    {
        if ( m_guildData == null )
        {
            if ( D.L ) Debug.LogError( "UIType.GuildMemberInfo init fail. Need to guild data" );
            return false;
        }

        int iMemberGrade = GuildInfo.GetMemberGrade( m_guildData, nHubUID );
        if ( iMemberGrade == 400 )
            return true;

        return false;
    }

    /// <summary>
    /// Returns true for member grade 400 or 300. It is called with the viewer's UID to choose the
    /// component and layout, and with the target's UID to decide whether resigning is allowed.
    /// </summary>
    bool IsGuildEditor(long nHubUID)
    {
        if ( m_guildData == null )
        {
            if ( D.L ) Debug.LogError( "UIType.GuildMemberInfo init fail. Need to guild data" );
            return false;
        }

        int iMemberGrade = GuildInfo.GetMemberGrade( m_guildData, nHubUID );
        if ( iMemberGrade == 400 || iMemberGrade == 300 )
            return true;

        return false;
    }

    /// <summary>
    /// Applies the IsEnableUser checks first and then rejects a target who is already an in-game
    /// friend. strGrayMsg receives the localization key of the first failing check, or null when
    /// the request is allowed.
    /// </summary>
    bool IsEnableReqFriend(out string strGrayMsg)
    {
        strGrayMsg = null;
        if ( ! IsEnableUser(out strGrayMsg) )
            return false;

        bool isFriendInGame = UserInfo.IsFriendInGame( m_nHubUID );
        if ( isFriendInGame )
        {
            strGrayMsg = "#ReqFriend_Gray_AlreadyFriend";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Overload for callers that do not need the gray-button message.
    /// </summary>
    bool IsEnableReqFriend()
    {
        string strDummy;
        return IsEnableReqFriend(out strDummy);
    }

    /// <summary>
    /// Checks in order whether the target is the viewer, whether the target is a guest, and whether
    /// the viewer is a guest. The target check reads m_res, so this can only run after Show has
    /// stored a response.
    /// </summary>
    bool IsEnableUser(out string strGrayMsg)
    {
        strGrayMsg = null;
        if ( IsMe() )
        {
            strGrayMsg = "#ReqFriend_Gray_Me";
            return false;
        }

        if ( m_res.m_bGuest )
        {
            strGrayMsg = "#ReqFriend_Gray_GuestUser";
            return false;
        }

        if ( Hub2Manager.Instance.IsGuest )
        {
            strGrayMsg = "#ReqFriend_Gray_Guest";
            return false;
        }

        return true;
    }

    bool IsEnableUser()
    {
        string strDummy;
        return IsEnableUser(out strDummy);
    }

    bool IsMe()
    {
        // Compares the viewer's hub UID with the target set by Show.
        if ( UserInfo.HubUID == m_nHubUID )
            return true;
        return false;
    }
    
    /// <summary>
    /// Sets the shared texts, then picks the title and the button layout from m_eUIType. Info,
    /// GuildJoinProc and the non-editor GuildMemberInfo case also ask the component to show the
    /// target's point text. An unknown type only logs, which leaves the title and buttons as they
    /// were.
    /// </summary>
    private void SetUserProfileUI()
    {
        SetitAquaQuestMark();
        m_btnGoAqua.LocalizedText = "#VisitAqua";
        m_btnAddFriend.LocalizedText = "#RequestAddFriendTitle";
        m_textNoMainPearl.LocalizedText = "#Chat_MainPearl_Empty";
        
        m_btnAddFriend.controlIsEnabled = true; //초반에는 항상 켜놓기.

        DelegateSetStyle delegateSetStyle = (string strTitle, ButtonType eBtnType) => {
            m_textTitle.LocalizedText = strTitle;
            SetButtonType(eBtnType);
        };

        if ( m_eUIType == UIType.Info )
        {
            delegateSetStyle( "#Chat_UserInfo", ButtonType.ReqFriendAndAqua );
            m_component.SetPointText();
        }
        else if ( m_eUIType == UIType.Friend )
        {
            delegateSetStyle( "#FriendInfo", ButtonType.DelFriendAndAqua );
        }
        else if ( m_eUIType == UIType.GuildMemberInfo )
        {
            // A guild editor viewing a member gets the resign layout, while other members see the
            // same request-friend and aquarium pair as Info.
            if ( IsGuildEditor( UserInfo.HubUID ) )
                delegateSetStyle( "#GuildMemberInfo", ButtonType.ResignAndReqFriend );
            else
            {
                m_component.SetPointText();
                delegateSetStyle( "#GuildMemberInfo", ButtonType.ReqFriendAndAqua ); 
            }
        }
        else if ( m_eUIType == UIType.GuildJoinProc )
        {
            delegateSetStyle( "#GuildJoinProcInfo", ButtonType.RejectAndAccept );
            m_component.SetPointText();
        }
        else if ( m_eUIType == UIType.GuildInvite )
        {
            delegateSetStyle( "#Chat_UserInfo", ButtonType.DelListAndInvite );
        }
        else if ( m_eUIType == UIType.GuildInviteCancel )
        {
            delegateSetStyle( "#Chat_UserInfo", ButtonType.GuildInviteCancel );
        }
        else if ( m_eUIType == UIType.AddFriendFromInviteUI )
        {
            delegateSetStyle( "#Chat_UserInfo", ButtonType.AddFriendFromInviteUI );
        }
        else if ( m_eUIType == UIType.AddFriendCancelFromInviteUI )
        {
            delegateSetStyle( "#Chat_UserInfo", ButtonType.AddFriendCancelFromInviteUI );
        }

        else 
            if ( D.L ) Debug.LogError( "Unknown type = " + m_eUIType );
    }

    /// <summary>
    /// Places the buttons for a layout. delegateSetButton hides all four real buttons, activates
    /// the pair, binds their handler names, moves them to the anchors and copies their current
    /// labels onto the gray twins. Labels must therefore be set before delegateSetButton is called.
    /// delegateSetGrayButton then shows a gray twin over each side whose flag is true, and gives it
    /// a notice message when one is supplied.
    /// </summary>
    void SetButtonType( ButtonType eType )
    {
        GameObject objBtnLeft = null;
        GameObject objBtnRight = null;
        DelegateSetButton delegateSetButton = (UIButton btnLeft, UIButton btnRight, string strMethod1, string strMethod2) => {
            m_btnGoAqua.gameObject.SetActive(false);
            m_btnAddFriend.gameObject.SetActive(false);
            m_btnDelete.gameObject.SetActive(false);
            m_btnInviteCancel.gameObject.SetActive(false);

            objBtnLeft = btnLeft.gameObject;
            objBtnRight = btnRight.gameObject;

            objBtnLeft.SetActive( true );
            objBtnRight.SetActive( true );
            btnLeft.methodToInvoke = strMethod1;
            btnRight.methodToInvoke = strMethod2;

            m_objBtnLeft = SetButtonParent( btnLeft, m_tmLeftBtnPos );
            m_objBtnRight = SetButtonParent( btnRight, m_tmRightBtnPos );

            m_btnGrayLeft.LocalizedText = btnLeft.spriteText.Text;
            m_btnGrayRight.LocalizedText = btnRight.spriteText.Text;
        };

        // When a flag is false that gray twin is hidden and the real button stays visible; a null
        // message leaves the gray button without a notice.
        DelegateSetGrayButton delegateSetGrayButton 
            = (bool bEnable1, bool bEnable2, string strMsg1, string strMsg2) => {
            objBtnLeft = m_btnGrayLeft.gameObject;
            objBtnRight = m_btnGrayRight.gameObject;

            objBtnLeft.SetActive( bEnable1 );
            objBtnRight.SetActive( bEnable2 );

            if ( bEnable1 )
            {
                GameObjectUtil.SmartActive( m_objBtnLeft, false );
                SetButtonParent( m_btnGrayLeft, m_tmLeftBtnPos );
                if ( strMsg1 != null )
                    ButtonGray.SetMessageWithTitle( m_btnGrayLeft, strMsg1, "#PopupTitle_Notice" );
            }

            if ( bEnable2 )
            {
                GameObjectUtil.SmartActive( m_objBtnRight, false );
                SetButtonParent( m_btnGrayRight, m_tmRightBtnPos );
                if ( strMsg2 != null )
                    ButtonGray.SetMessageWithTitle( m_btnGrayRight, strMsg2, "#PopupTitle_Notice" );
            }
        };

        bool bRsignGrayBtnOn = false;
        string strRsignMsg = null;

        bool bAddGrayBtnOn = false;
        string strAddMsg = null;

        // On the viewer's own profile, every layout is replaced by a single OK button.
        bool bMe = IsMe();

        // The close button is hidden on the own profile because the OK button closes the popup
        // instead.
        m_btnClose.gameObject.SetActive( ! bMe );
        if ( bMe)
        {
            m_btnGoAqua.gameObject.SetActive(false);
            m_btnDelete.gameObject.SetActive(false);
            m_btnAddFriend.gameObject.SetActive(true);
            m_btnInviteCancel.gameObject.SetActive(false);

            delegateSetGrayButton( false, false, null, null);

            // The OK button is centred at x 0, widened to 60 and bound to OnHide.
            TransformUtil.LocalPositionX( m_btnAddFriend.transform, 0 );
            m_btnAddFriend.methodToInvoke = "OnHide";
            m_btnAddFriend.LocalizedText = "#ButtonOK";
            m_btnAddFriend.SetWidth(60);
        }

        else
        {

            // The own-profile branch sets this button's width to 60, so other layouts put back the
            // width checked here before placing it.
            if ( m_btnAddFriend.width != 46.05066f ) //direct로 값을 줄 때는 원상복귀 시켜줌
                m_btnAddFriend.SetWidth( 46.05066f );

            switch ( eType )
            {
                case ButtonType.ReqFriendAndAqua:
                    // The aquarium button goes on the left and add-friend on the right. Because
                    // this branch only runs when bMe is false, the left gray twin stays hidden,
                    // and the right one appears with the key from IsEnableReqFriend whenever a
                    // friend request is not allowed.
                    delegateSetButton( m_btnGoAqua, m_btnAddFriend, "OnGoFriendAqua", "OnAddFriend" );
                    if ( ! IsEnableReqFriend(out strRsignMsg) )
                        bAddGrayBtnOn = true;
                    delegateSetGrayButton( bMe, bAddGrayBtnOn, "#Error_CannotVisitAqua", strRsignMsg );
                    break;

                case ButtonType.DelFriendAndAqua:
                    m_btnDelete.LocalizedText = "#DeleteFriend";
                    delegateSetButton( m_btnDelete, m_btnGoAqua, "OnDeleteFriend", "OnGoFriendAqua" );
                    delegateSetGrayButton(false, false, null, null );
                    break;

                case ButtonType.RejectAndAccept:
                    m_btnAddFriend.LocalizedText = "#AcceptMember";
                    m_btnDelete.LocalizedText = "#RejectMember";
                    delegateSetButton( m_btnDelete, m_btnAddFriend, "OnRejectGuildMember", "OnAcceptGuildMember" );
                    delegateSetGrayButton(false, false, null, null );
                    break;

                // Resign goes on the left and add-friend on the right; the labels are set first so
                // the gray twins copy them.
                case ButtonType.ResignAndReqFriend:
                    m_btnDelete.LocalizedText = "#GuildMemberResign";
                    delegateSetButton( m_btnDelete, m_btnAddFriend, "OnResignGuildMember", "OnAddFriend" );
                    
                    // Resigning an editor target is grayed with #Error_CannotResign unless the
                    // viewer's own grade is 400. For example, a grade 300 viewer and a grade 400
                    // target give a gray resign button, while a grade 400 viewer and a grade 300
                    // target keep it active. A non-editor target always keeps resign active.
                    if(GuildInfo.GetMyMemberGrade() == 400  && IsGuildEditor(m_nHubUID))
                    {
                        bRsignGrayBtnOn = false;
                    }else if ( IsGuildEditor( m_nHubUID ) ) 
                    {
                        bRsignGrayBtnOn = true;
                        strRsignMsg = "#Error_CannotResign";
                    }

                    if ( ! IsEnableReqFriend(out strAddMsg) )
                        bAddGrayBtnOn = true;

                    if ( D.L ) Debug.LogError( "bRsignGrayBtnOn : " + bRsignGrayBtnOn );

                    delegateSetGrayButton( bRsignGrayBtnOn, bAddGrayBtnOn, strRsignMsg, strAddMsg ); 
                    break;

                // Delete goes on the left and invite on the right. The invite button is grayed
                // when the viewer's own guild (GuildInfo.Data, not m_guildData) already has as
                // many members as its level allows, for example when the count equals that
                // maximum.
                case ButtonType.DelListAndInvite:
                    m_btnAddFriend.LocalizedText = "#GuildInvite";
                    m_btnDelete.LocalizedText = "#Delete";

                    int iCurrMemberCount = GuildInfo.GetMemberCount( GuildInfo.Data );
                    int iMaxMemberCount = GameData.GetGuildMaxMemberCount( GuildInfo.Data.m_iLevel );
                    if ( iCurrMemberCount >= iMaxMemberCount )
                    {
                        bAddGrayBtnOn = true;
                        strAddMsg = "#ErrorMsg_FishingResGuildJoinProcess-6";
                    }
                    else
                    {
                        bAddGrayBtnOn = false;
                        strAddMsg = string.Empty;
                    }

                    bRsignGrayBtnOn = false;
                    strRsignMsg = string.Empty;

                    delegateSetButton( m_btnDelete, m_btnAddFriend, "OnDeleteInviteList", "OnGuildInvite" );
                    delegateSetGrayButton( bRsignGrayBtnOn, bAddGrayBtnOn, strRsignMsg, strAddMsg );
                    break;

                // Only the invite-cancel button stays visible; delegateSetButton is not called
                // here, so the anchors and handler bindings are left unchanged.
                case ButtonType.GuildInviteCancel:
                    m_btnGoAqua.gameObject.SetActive(false);
                    m_btnAddFriend.gameObject.SetActive(false);
                    m_btnDelete.gameObject.SetActive(false);
                    m_btnInviteCancel.gameObject.SetActive(true);

                    m_btnInviteCancel.LocalizedText = "#InviteCancel";

                    //버튼비활성화
                    delegateSetGrayButton(false, false, string.Empty, string.Empty );
                    break;

                // The aquarium button is placed on the left with no handler and is then covered by
                // its gray twin, which carries its label. Add-friend on the right calls
                // OnAddFriendFromInviteUI.
                case ButtonType.AddFriendFromInviteUI:
                    m_btnGoAqua.gameObject.SetActive(false);
                    m_btnDelete.gameObject.SetActive(false);
                    m_btnAddFriend.gameObject.SetActive(true);

                    m_btnAddFriend.LocalizedText = "#RequestAddFriendTitle";

                    //버튼비활성화
                    delegateSetButton( m_btnGoAqua, m_btnAddFriend, string.Empty, "OnAddFriendFromInviteUI" );
                    delegateSetGrayButton(true, false, null, null );
                    break;

                // Same arrangement as the add-friend case, with the delete button relabelled as
                // cancel on the right and calling OnAddFriendCancelFromInviteUI.
                case ButtonType.AddFriendCancelFromInviteUI:
                    m_btnGoAqua.gameObject.SetActive(false);
                    m_btnAddFriend.gameObject.SetActive(false);
                    m_btnDelete.gameObject.SetActive(true);

                    m_btnDelete.LocalizedText = "#AddFriendCancel";

                    //버튼비활성화
                    delegateSetButton( m_btnGoAqua, m_btnDelete, string.Empty, "OnAddFriendCancelFromInviteUI" );
                    delegateSetGrayButton(true, false, null, null );
                    break;
            }
        }

    }

    /// <summary>
    /// Moves the button under the anchor and zeroes its local position so it sits exactly on the
    /// anchor; the returned object is what SetButtonType tracks as the left or right button.
    /// </summary>
    GameObject SetButtonParent( UIButton btn, Transform tmParent )
    {
        Transform tmBtn = btn.transform;
        tmBtn.parent = tmParent;
        tmBtn.localPosition = Vector3.zero;
        return btn.gameObject;
    }

    /// <summary>
    /// Forwards to the component, so Init must have run first or m_component is still null.
    /// </summary>
    public void SetLastLoginText(string strLastLogin)
    {
        m_component.SetLastLoginText( strLastLogin );
    }

    public void SetLevelText(int iLevel)
    {
        m_component.SetLevelText( iLevel );
    }

    /// <summary>
    /// Must be called before Show. The editor component is loaded only for GuildMemberInfo when the
    /// viewer is an editor in the given guild data. Without guild data IsGuildEditor returns false,
    /// so the default component is used.
    /// </summary>
    public void Init(UIType eType, FishingGuild data = null)
    {
        m_eUIType = eType;
        m_guildData = data;

        if ( m_eUIType == UIType.GuildMemberInfo && IsGuildEditor( UserInfo.HubUID ) )
            LoadEditorComponent();
        else
            LoadDefComponent();
    }

    void LoadDefComponent()
    {
        // On a load failure m_component stays null, and Show will then refuse to open.
        GameObject objChild = ComponentInstantiate( "UI/UserInfoPanel/UserInfoDefComponent" );

        if ( objChild != null )
        {
            UserInfoDefComponent comp = objChild.GetComponent<UserInfoDefComponent>();
            m_component = comp;
        }

        else
            if ( D.L ) Debug.LogError( "Load fail. UserInfoDefComponent" );
    }

    /// <summary>
    /// Loads the editor component and gives it the grade-change callback. The delegate value is
    /// copied at this point, so m_delGuildMemberGradeChange must be assigned before Init;
    /// reassigning the field later does not reach the component.
    /// </summary>
    void LoadEditorComponent()
    {
        if ( m_guildData == null )
        {
            if ( D.L ) Debug.LogError( "UIType.GuildMemberInfo init fail. Need to guild data" );
            return;
        }

        GameObject objChild = ComponentInstantiate( "UI/UserInfoPanel/UserInfoEditorComponent" );
        if ( objChild != null )
        {
            UserInfoEditorComponent comp = objChild.GetComponent<UserInfoEditorComponent>();
            comp.m_delGradeChange = m_delGuildMemberGradeChange;
            m_component = comp;
        }
        else
            if ( D.L ) Debug.LogError( "Load fail. UserInfoEditorComponent" );
    }

    /// <summary>
    /// Loads the prefab at strPath, instantiates it under m_tmInfoParent at the local origin, and
    /// returns it. It returns null when UnityUtil.IsNull reports either the loaded asset or the
    /// instance as null.
    /// </summary>
    GameObject ComponentInstantiate( string strPath )
    {

        Object objLoad = Resources.Load( strPath );
        if ( UnityUtil.IsNull( "Load fail. path=" + strPath, objLoad ) )
            return null;

        GameObject objChild = Instantiate( objLoad ) as GameObject;
        if ( UnityUtil.IsNull( "Instantiate fail. path=" + strPath, objChild ) )
            return null;

        objChild.transform.parent = m_tmInfoParent;
        objChild.transform.localPosition = Vector3.zero;

        return objChild;
    }


    /// <summary>
    /// Stores the target and requests their equipment while input is locked and the loading
    /// indicator is shown. Both outcomes unlock input. On failure only the protocol error is shown
    /// and the popup is never pushed or displayed. On success the response is kept in m_res and
    /// ShowAfter builds the UI.
    /// </summary>
    public void Show( string userHubID, long userHubUID )
    {
        if ( UnityUtil.IsNull( "Init fail!", m_component ) )
            return;

        m_strHubID = userHubID;
        m_nHubUID = userHubUID;

        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqUserEquipExtend req = new FishingReqUserEquipExtend();
        req.m_nTargetHubUID = userHubUID;

        PhpManager.Instance.SendRequest(req, (FishingResUserEquipExtend res) =>
        {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if(res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res );
                return;
            }

            m_res = res;
            
            StartCoroutine( ShowAfter() );
        });
    }

    /// <summary>
    /// Fills the title record list from the response's guild title list; without a response it does
    /// nothing.
    /// </summary>
    private void SetGuildTitleUI()
    {
        if ( m_res == null )
            return;

        m_titleRecordInfo.Init( m_res.m_strGuildTitleList );
    }

    /// <summary>
    /// Creates one item slot under the equipment parent, centred as a row of four spaced 24 apart.
    /// DELTA_X is 24 * 3 * 0.5 = 36, so slots 0 to 3 land at x -36, -12, 12 and 36.
    /// </summary>
    private GameObject InstantiateItemInfo(int i)
    {
        const int EQUIP_COUNT = 4;
        const float OFFSET_X = 24;
        const float DELTA_X = OFFSET_X * (EQUIP_COUNT - 1) * 0.5f;

        Object objLoad = Resources.Load( "UI/Common/ItemInfoCommonUI" );
        GameObject objChild = Instantiate( objLoad ) as GameObject;

        if ( objChild == null )
        {
            return null;
        }

        Transform tm = objChild.transform;
        tm.parent = m_tmEquipmentParent;
        tm.localPosition = new Vector3( OFFSET_X * i - DELTA_X, 0, -0.1f );
        return objChild;
    }

    /// <summary>
    /// Always fills the pearl slot with an empty item, whatever index is passed.
    /// </summary>
    void LoadEmptyPearlUI( int i )
    {
        LoadItemInfoUI( IDX_Pearl, null, null, 0, 0 );
    }

    /// <summary>
    /// With a null id the slot stays empty, and for the pearl slot it is reset and the no-pearl
    /// text is shown. A pearl id builds a pearl view, hides the no-pearl text and opens the pearl
    /// popup when selected. Any other id builds an equipment view that opens the equipment detail
    /// popup. For the pearl slot, SetEquipInfoUI passes the main pearl's grade as upgrade and its
    /// exp as evoGrade.
    /// </summary>
    void LoadItemInfoUI( int i, string id, string attr, int upgrade, int evoGrade )
    {
        GameObject comp = InstantiateItemInfo( i );
        if ( comp == null )
        {
            return;
        }

        ItemInfoCommonUI itemInfo = comp.GetComponent<ItemInfoCommonUI>();

        if ( itemInfo == null )
        {
            return;
        }

        var item = new FishingItem();

        if ( id != null ) //pearl == null
        {
            item.m_strItemID = id;
            item.m_strAttr = attr;
            item.m_iUpgrade = upgrade;
            item.m_iEvoGrade = evoGrade;

            if ( GameData.IsPearl( id ) )
            {
                itemInfo.CreateItemInfo( item.m_strItemID, item.m_iUpgrade, 0, true );
                UnityUtil.SetLayerRecursively( m_textNoMainPearl, UnityLayer.Hide );
                itemInfo.m_delOnSelect2 = DelegateSelectPearlInfo;
            }
            else
            {
                itemInfo.CreateItemInfo( item, true );
                itemInfo.UpdateInfo( item.m_iUpgrade );
                itemInfo.m_delOnSelect2 = DelegateSelectItemInfo;
            }
        }
        else
        {
            if ( i == IDX_Pearl )
            {
                itemInfo.ResetNone();
                UnityUtil.SetLayerRecursively( m_textNoMainPearl, UnityLayer.Show_NoInput );
            }

            // Empty slots get a no-op select callback, so tapping them opens nothing.
            itemInfo.m_delOnSelect2 = (FishingItem a, int b) => { };
        }

    }

    /// <summary>
    /// Fills the rod, reel and line slots, with upgrade and evolution fixed at 0 for the line. The
    /// pearl slot uses the main pearl only when its UID is non-zero and is empty otherwise.
    /// </summary>
    private void SetEquipInfoUI()
    {
        FishingResUserEquipExtend equip = m_res;

        LoadItemInfoUI( IDX_Rod, equip.m_strRodID, equip.m_strRodAttr, equip.m_iRodUpgrade, equip.m_iRodEvoGrade );
        LoadItemInfoUI( IDX_Reel, equip.m_strReelID, equip.m_strReelAttr, equip.m_iReelUpgrade, equip.m_iReelEvoGrade );
        LoadItemInfoUI( IDX_Line, equip.m_strLineID, equip.m_strLineAttr, 0, 0 );

        if ( equip.m_nMainPearlUID != 0 )
            LoadItemInfoUI( IDX_Pearl, equip.m_strMainPearlID, equip.m_strMainPearlAttr, equip.m_iMainPearlGrade, equip.m_iMainPearlExp );
        else
            LoadEmptyPearlUI( IDX_Pearl );
        
        // The aquarium button is disabled on the viewer's own profile.
        m_btnGoAqua.controlIsEnabled = (m_nHubUID == UserInfo.HubUID)? false : true;
        m_tmEquipmentParent.localScale = new Vector3(0.88f,0.88f,1);
    }


    /// <summary>
    /// Builds the pearl data from m_res rather than from the selected item, then opens the pearl
    /// popup for this user's main pearl.
    /// </summary>
    void DelegateSelectPearlInfo( FishingItem selectItem, int iGrade2 )
    {
        FishingResUserEquipExtend equip = m_res;
        FriendMainPearlData data = new FriendMainPearlData();
        data.m_nSocketItemUID = equip.m_nMainPearlUID;

        data.m_socketData.m_strItemID = equip.m_strMainPearlID;
        data.m_socketData.m_strAttr   = equip.m_strMainPearlAttr;
        data.m_socketData.m_iGrade    = equip.m_iMainPearlGrade;
        data.m_socketData.m_iExp      = equip.m_iMainPearlExp;

        PopupPearlRentUseCamera popup = PopupPearlRentUseCamera.Instantiate();
        popup.ShowUserPearl( data );
    }

    /// <summary>
    /// Opens the equipment detail popup with the rod's or reel's socket list from m_res, chosen by
    /// the selected item's type; any other item gets no list.
    /// </summary>
    void DelegateSelectItemInfo(FishingItem selectItem, int iGrade2)
    {
        FishingResUserEquipExtend equip = m_res;

        PopupEquipDetailCamera popup = PopupEquipDetailCamera.Instantiate();

        BCryptList<EquipSocketItemInfo> listSocketInfo = null;
        if ( GameData.IsRod( selectItem.m_strItemID ) )
            listSocketInfo = equip.m_listRodSocketInfo;
        else if ( GameData.IsReel( selectItem.m_strItemID ) )
            listSocketInfo = equip.m_listReelSocketInfo;
        else
            listSocketInfo = null; //line은 소켓 정보가 없음.

        popup.Init( selectItem, listSocketInfo, PopupEquipDetailCamera.UIType.FriendItem );
        popup.m_delegateHide = () => {};
        popup.Show();
    }


    /// <summary>
    /// Locks input again while the UI is built. The component is initialised first, before
    /// SetUserProfileUI calls SetPointText on it, and the caller's m_delSetUIAfter runs after every
    /// section is filled.
    /// </summary>
    private IEnumerator ShowAfter()
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        m_component.Init( m_strHubID, m_nHubUID, m_res, m_eUIType );
        SetUserProfileUI();
        SetEquipInfoUI();
        SetGuildTitleUI();
        m_delSetUIAfter();

        // Waits one frame after building before the popup is pushed, the backdrop fades in and the
        // panel slides in.
        yield return null;

        PopupCameraManager.Push(this, GetType().ToString() );

        m_aniBlack.Show( true );
        m_panel.BringIn();
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );

        UIManager.SafeUnlockInput();
        PluginManager.Instance.HideLoading();
    }

    /// <summary>
    /// Stops a ShowAfter that may still be running, then starts the hide sequence.
    /// </summary>
    public void Hide()
    {
        StopCoroutine("ShowAfter");
        StartCoroutine( HideAfter() );
    }

    /// <summary>
    /// Waits one frame, pops the popup, dismisses the panel and hides the backdrop, runs the close
    /// callback, and finally destroys the whole popup object.
    /// </summary>
    private IEnumerator HideAfter()
    {
        yield return null;
        PopupCameraManager.Pop( this );

        m_panel.Dismiss();
        m_aniBlack.Show( false );

        if ( m_delClose != null )
        {
            m_delClose();
        }

        Destroy( gameObject );
    }

    /// <summary>
    /// Handler for the close button, the own-profile OK button and escape; it plays the close sound
    /// before hiding.
    /// </summary>
    private void OnHide()
    {
        if ( D.L ) Debug.Log( "OnHide" );

        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    /// <summary>
    /// Requests the target's aquarium. On success the response and the target UID are stored in the
    /// static AquaInfo fields with social mode and non-friend mode set, and then the popup hides
    /// and the aquarium scene loads. On failure only the error is shown.
    /// </summary>
    private void OnGoFriendAqua()
    {
        if ( D.L ) Debug.LogError( "OnGoFriendAqua" );

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonGoAqua );
        PluginManager.Instance.ShowLoading();

        var req = new FishingReqVisitFriendAqua();
        req.m_nFriendHubUID = m_nHubUID;

        PhpManager.Instance.SendRequest(req, (FishingResVisitFriendAqua res) => {
            PluginManager.Instance.HideLoading();
            if(res.IsReturnFail == true)
            {
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            AquaInfo.m_resFriendAqua = res;
            AquaInfo.m_nFriendHubUID = req.m_nFriendHubUID;
            AquaInfo.m_bSocialMode = true;
            AquaInfo.m_bNonFriend = true;
            AquaInfo.m_eCategory = TopbarUICategory.Normal;


            if ( D.L ) Debug.Log( "[Friend]" );

            if ( D.L ) Debug.Log( "MainAquaId : " + AquaInfo.m_resFriendAqua.m_strMainAquaID );
            if ( D.L ) Debug.Log( "ItemId : " + AquaInfo.m_resFriendAqua.m_strItemID );
            if ( D.L ) Debug.Log( "ItemCount : " + AquaInfo.m_resFriendAqua.m_iItemCount );
            if ( D.L ) Debug.Log( "FishCount : " + AquaInfo.m_resFriendAqua.m_listAquaFish.Count );

            Hide();
            UnityScene.GoAquarium();
        });
    }

    /// <summary>
    /// Asks for confirmation before removing the target from the guild. Only a yes sends the
    /// request, and only a successful response runs m_delGuildMemberOut and hides this popup.
    /// </summary>
    private void OnResignGuildMember()
    {
        if ( m_popup != null )
            return;

        if ( D.L ) Debug.Log( "OnResignGuildMember: hub_uid=" + m_nHubUID );
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        m_popup = PopupCamera.Instantiate();
        m_popup.m_textTitle.LocalizedText = "#GuildMemberResign";
        m_popup.m_textContents.LocalizedText = "#MemberResignConfirm";
        m_popup.m_delegateCommand = (PopupCamera p, bool bYes) => {
            p.Hide();

            if ( bYes )
            {
                PluginManager.Instance.ShowLoading();

                FishingReqGuildMemberOut req = new FishingReqGuildMemberOut();
                req.m_nMemberHubUID = m_nHubUID;

                PhpManager.Instance.SendRequest(req, (FishingResGuildMemberOut res) => {
                    PluginManager.Instance.HideLoading();

                    if(res.IsReturnFail == true)
                    {
                        PopupCamera.ShowProtocolErrorMsg( res );
                        return;
                    }

                    if ( m_delGuildMemberOut != null )
                        m_delGuildMemberOut();

                    Hide();
                
                });

                
            }


        };

        m_popup.Show();
    }

    /// <summary>
    /// Accept and reject share SendGuildJoinProc, differing only in the allow flag.
    /// </summary>
    private void OnAcceptGuildMember()
    {
        if ( D.L ) Debug.Log( "OnAcceptGuildMember" );

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        SendGuildJoinProc( true ); 
    }

    private void OnRejectGuildMember()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        SendGuildJoinProc( false );
    }

    /// <summary>
    /// Sends the join decision with input locked. On success the caller gets the same allow flag
    /// through m_delGuildMemberJoinProc; this popup is not hidden here, so closing it is up to the
    /// caller.
    /// </summary>
    void SendGuildJoinProc( bool bAllow )
    {
        UIManager.SafeLockInput();
        PluginManager.Instance.ShowLoading();

        FishingReqGuildJoinProcess req = new FishingReqGuildJoinProcess();
        req.m_nHubUID = m_nHubUID;
        req.m_bAllow = bAllow;

        PhpManager.Instance.SendRequest(req, (FishingResGuildJoinProcess res) =>
        {
            UIManager.SafeUnlockInput();
            PluginManager.Instance.HideLoading();

            if(res.IsReturnFail == true)
            {
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            if ( m_delGuildMemberJoinProc != null )
                m_delGuildMemberJoinProc( req.m_bAllow );
        });
    }

    /// <summary>
    /// Sends the friend deletion without a loading indicator; only a successful response runs
    /// m_delDeleteFriend, and the popup stays open.
    /// </summary>
    private void OnDeleteFriend()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        FishingReqFriendV4Del req = new FishingReqFriendV4Del();
        req.m_nFriendHubUID = m_nHubUID;
        PhpManager.Instance.SendRequest(req, (FishingResFriendV4Del res) => {
            if(res.IsReturnFail == true)
            {
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            if ( m_delDeleteFriend != null )
                m_delDeleteFriend();
        });
    }

    private void OnAddFriend()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
        // The popup hides after a successful request and also after a failure with return code -3.
        TryRequestFriend( () => Hide() );
    }

    //길드 가입신청 UI에서 친구 추가 버튼을 눌렀을때
    private void OnAddFriendFromInviteUI()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        // Hands the action to the guild request UI through its callback; this class sends no
        // request for it.
        m_delAddFriendFromInviteUI();
    }

    //길드 가입신청 UI 에서 친구 추가 >> 취소 버튼을 눌렀을때
    private void OnAddFriendCancelFromInviteUI()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        // Like the add-friend case, this only hands the cancel action to its callback.
        m_delAddFriendCancelFromInviteUI();
    }

    /// <summary>
    /// Sends a friend request to the target. On failure funcComplete still runs when the return
    /// code is -3, and the error popup is shown either way. On success the request is recorded
    /// locally, a done popup is shown, Hub2Manager is notified, and funcComplete runs last.
    /// </summary>
    void TryRequestFriend( PopupDelegateAction funcComplete )
    {
        FishingReqFriendV4Req req = new FishingReqFriendV4Req();

        req.m_nFriendHubUID = m_nHubUID;

        PhpManager.Instance.SendRequest(req, (FishingResFriendV4Req res ) => {
            if(res.IsReturnFail == true)
            {
                if ( res.m_iReturnCode == -3 )
                {
                    funcComplete();
                }
                PopupCamera.ShowProtocolErrorMsg( res );
                return;
            }

            //친구요청한 UserInfo를 따로 저장하여 유저정보가 변할수도 있으니 map에 해쉬로 저장함
            Hub2UserInfo hub2UserInfo = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
            // The record combines the hub ID and UID from Show, picture and country from
            // Hub2Manager's cached info, the send time, and the tier from m_res.
            FriendV4Info info = new FriendV4Info();
            info.hub_id = m_strHubID;
            info.hub_uid = m_nHubUID;
            info.picture = hub2UserInfo.picture;
            info.country = hub2UserInfo.country;
            info.date_send = System.DateTime.Now;
            info.tier = m_res.m_iTier;

            // The indexer overwrites any earlier request recorded for the same UID, so a repeated
            // request keeps only the latest record.
            UserInfo.MapFriendV4Req[ m_nHubUID ] = info;

            PopupCamera popupRes = PopupCamera.Instantiate();
            popupRes.m_textTitle.LocalizedText = "#RequestAddFriendDoneTitle";
            popupRes.m_textContents.LocalizedText = "#RequestInviteFriend";
            popupRes.m_delegateCommand = (PopupCamera a, bool b) => {
                popupRes.Hide();
            };
            popupRes.Show();

            Hub2Manager.Instance.Request_FriendRequest(m_nHubUID, false, (bool success, bool add_friend) => { });
            funcComplete();
        });
    }


    /// <summary>
    /// Confirms the invitation with the target's hub ID in the message and sends it with input
    /// locked. On success it shows a notice, marks the target in m_res as no longer invitable, and
    /// hides the popup.
    /// </summary>
    private void OnGuildInvite()
    {
        if ( m_popup != null )
            return;

        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        m_popup = PopupCamera.Instantiate();
        m_popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        m_popup.m_textContents.LocalizedText = Localization.Get( "#AskGuildInvitation", m_strHubID );
        m_popup.m_delegateCommand = (PopupCamera p, bool yes) => {
            p.Hide();

            if ( yes )
            {
                UIManager.SafeLockInput();
                PluginManager.Instance.ShowLoading();
                FishingReqGuildInvite req = new FishingReqGuildInvite();
                req.m_nTargetHubUID = m_nHubUID;

                PhpManager.Instance.SendRequest(req, (FishingResGuildInvite res) => {
                    UIManager.SafeUnlockInput();
                    PluginManager.Instance.HideLoading();

                    if(res.IsReturnFail == true)
                    {
                        PopupCamera.ShowProtocolErrorMsg( res );
                        return;
                    }
                    PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#RequestAddFriendDoneTitle", () => { } );
                    
                    m_res.m_bCanNotGuildInvite = true; //멤버 리스트 정보 업데이트
                    Hide();
                });
            }
        };

        m_popup.Show();
    }

    /// <summary>
    /// Passes the target's hub ID to the caller's list-removal callback and hides; no request is
    /// sent from here.
    /// </summary>
    private void OnDeleteInviteList()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        m_delDeleteInviteList( m_strHubID );
        Hide();
    }

    /// <summary>
    /// Loads and instantiates the popup prefab. It returns null when the prefab is missing, and
    /// also when the instance lacks this component, in which case the instance is destroyed first.
    /// </summary>
    public static PopupUserInfoCamera Instantiate()
    {
        Object obj = Resources.Load( "UI/PopupPanel/PopupUserInfoCamera" );
        if ( null == obj )
        {
            if ( D.L ) Debug.LogError( "Resources.Load(PopupUserInfoCamera) fail" );
            return null;
        }

        GameObject objPopup = Instantiate( obj ) as GameObject;
        PopupUserInfoCamera popup = objPopup.GetComponent<PopupUserInfoCamera>();

        if ( null == popup )
        {
            if ( D.L ) Debug.LogError( "Resources.Load(PopupUserInfoCamera) -> GetComponent<PopupUserInfoCamera>() fail" );
            Destroy( objPopup );
            return null;
        }

        return popup;
    }

    /// <summary>
    /// Passes the target's UID to the caller's cancel callback and then hides the popup.
    /// </summary>
    private void OnInviteCancel()
    {
        SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

        m_delInviteCancel(m_nHubUID);
        Hide();
    }

}
