/*
 * Runs a popup with three tabs: guild gold ranking, guild experience ranking and a guild title
 * description panel. The static Instantiate creates it from a prefab. Init loads the title panel,
 * sets up the tabs and fills the description text. Show pushes the popup onto PopupCameraManager,
 * opens tab 0 at once, and after 0.3 s fades in the black backdrop and brings in the panel. Hide
 * pops the camera and destroys the object a frame later. A GuildInfo handler, registered in Awake
 * and removed in OnDestroy, adds or removes a "new" mark on the title tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildMemberRankingCamera : MonoBehaviour, IPopupCamera
{
    //길드 골드 랭킹
    //길드 경험치 랭킹
    //설명
    //툴팁

    const string    Loc_GoldTab = "#GuildGoldRankingTitle";
    const string    Loc_ExpTab = "#GuildExpRankingTitle";
    const string    Loc_DescTab = "#GuildTitleDescTitle";
    const string    Loc_Desc    = "#GuildMemberRankingDesc";
    const string    Loc_ToolTip = "#GuildMemberRankingToolTip";
    const string    Loc_ToolTip2 = "#GuildTitleDescToolTip";

    #region public member


    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;

    public GameObject m_objRankingParent;
    public Transform m_tmTooltip;
    public Transform m_tmTitlePanelPos;

    public UIButton     m_btnOK;
    public UITabButtonCtrl m_tabBtnCtrl;
    public UIScrollList m_sclRanking;
    public UIScrollText m_sclText;

    public GuildMemberRankingItem m_item;



    #endregion public member
    #region private variables
    GameObject                      m_objGuildTitleNew = null;
    GuildBattleTitleInfoUI          m_scriptTitleInfo = null;
    TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// Set by tab 0 or 1 before SetRankingList reads it; tab 2 leaves the last value in place.
    /// </summary>
    GuildMemberRankingInfo.RankingMode m_eRankingMode;
    #endregion


    #region public  
    // IPopupCamera interface
    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        if (D.L)
            Debug.Log("OnEscape");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        Hide();
    }
    #endregion    

    void OnDestroy()
    {
        if (D.L)
            Debug.Log("OnDestroy: " + name);

        GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
    }

    void Awake()
    {
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);

        // A 0.2-second animation whose progress value drives DelegateAniBlack.
        m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        // Starts hidden so the backdrop stays off until ShowAfter shows it.
        m_aniBlack.HideJust();

        // Paired with the removal in OnDestroy so GuildInfo does not keep calling into a destroyed
        // popup.
        GuildInfo.AddNewEventHandler(GuildNewEventHandler);
    }


    void                GuildNewEventHandler(object sender, GuildNewEventArgs arg)
    {
        if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI)
        {
            if (arg.Command == GuildNewEventArgs.CMD.Remove)
            {
                RemoveGuildTitleTabNew();
            }
            else if (arg.Command == GuildNewEventArgs.CMD.Add)
            {
                AddGuildTitleTabNew();
            }
        }
    }

    void                AddGuildTitleTabNew()
    {
        if (m_objGuildTitleNew == null)
        {
            // Created only while the field is null, so repeated add events produce a single mark;
            // index 2 is the title description tab.
            m_objGuildTitleNew = UnityUtil.LoadNewMark(null, Vector3.zero);            
            m_tabBtnCtrl.AddObject(2, m_objGuildTitleNew, new Vector3(19.1f, 6.2f, -0.5f));
        }
    }
    void                RemoveGuildTitleTabNew()
    {
        if (m_objGuildTitleNew != null)
        {
            // Once the destroy takes effect, Unity's == null reports true for the field, so a
            // later add can create a fresh mark.
            Destroy(m_objGuildTitleNew);
        }
    }


    // Update is called once per frame
    void                Update()
    {
        // Advances the backdrop fade every frame.
        m_aniBlack.Update();
    }

    /// <summary>
    /// Expected to run before Show, because ShowAfter opens tab 0 through m_tabBtnCtrl, which
    /// InitTabBtnCtrl sets up.
    /// </summary>
    public void             Init()
    {
        LoadTitleDescPanel();

        InitTabBtnCtrl();

        // set text scroll
        if (m_sclText.Init())
        {
            m_sclText.SetText(Loc_Desc);
        }

        //set localize text
        m_btnOK.LocalizedText = "#ButtonOK";
    }


    //길드 칭호 뷰 초기화
    void                LoadTitleDescPanel()
    {
        // Guards against loading the title panel a second time.
        if (m_scriptTitleInfo != null)
            return;

        Object obj = Resources.Load("UI/PopupPanel/GuildBattleTitleInfoUI");
        GameObject goTitleInfo = Instantiate(obj) as GameObject;
        // The as cast yields null if the loaded asset is not a GameObject, and then no title panel
        // is attached.
        if (goTitleInfo == null)
        {
            return;
        }

        goTitleInfo.transform.parent = m_tmTitlePanelPos;
        goTitleInfo.transform.localPosition = Vector3.zero;

        m_scriptTitleInfo = goTitleInfo.GetComponent<GuildBattleTitleInfoUI>();
        m_scriptTitleInfo.Init(true);
    }


    public void             Show()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        StartCoroutine(ShowAfter());
    }

    IEnumerator ShowAfter()
    {
        // Pushed before the delay so the popup is on the camera stack while it animates in.
        PopupCameraManager.Push(this, this.GetType().ToString());
        // Builds tab 0's content straight away, before the panel slides in.
        DelegateTabBtnEventAfter(0);
        yield return new WaitForSeconds(0.3f);
        m_aniBlack.Show(true);
        m_panel.BringIn();
    }

    public void                 Hide()
    {
        StartCoroutine(HideAfter());
    }

    IEnumerator     HideAfter()
    {        
        // Waits one frame, so the pop and destroy happen on the next frame rather than inside the
        // press that called Hide.
        yield return null;
        PopupCameraManager.Pop(this);
        m_aniBlack.Show(false);
        // Destroying the object triggers OnDestroy, which unregisters the GuildInfo handler.
        Destroy(gameObject);    
    }


    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        // The alpha is half the animation value: v = 1 gives 0.5, and v = 0 gives fully
        // transparent.
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }



    // instantiate

    public static PopupGuildMemberRankingCamera Instantiate()
    {
        // A null result means the prefab path did not load, and the caller gets null.
        Object prefab = Resources.Load("UI/PopupPanel/PopupGuildMemberRankingCamera");
        if (null == prefab)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupGuildMemberRankingCamera) fail");
            return null;
        }

        // Instantiate(prefab) resolves to Unity's Object.Instantiate overload, not to this
        // parameterless method.
        GameObject obj = Instantiate(prefab) as GameObject;

        PopupGuildMemberRankingCamera camera
            = obj.GetComponent<PopupGuildMemberRankingCamera>();

        if (null == camera)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupGuildMemberRankingCamera) -> GetComponent<PopupGuildMemberRankingCamera>() fail");
            // Removes the instance so a prefab without this component does not leave a stray
            // object behind.
            Destroy(obj);
            return null;
        }

        return camera;
    }

    //tab button 설정. 
    void            InitTabBtnCtrl()
    {
        if (m_tabBtnCtrl == null )
        {
            if (D.L)
                Debug.LogError("m_tabBtnCtrl == null");
            return;
        }

        // Starts on tab 0. The labels are given in index order (0 gold, 1 experience, 2 title
        // description), matching the branches in DelegateTabBtnEventAfter.
        m_tabBtnCtrl.Init(0, new UITabButtonCtrl.DelegateTapEventAfter(DelegateTabBtnEventAfter),
            new string[] { Loc_GoldTab, Loc_ExpTab, Loc_DescTab });

        m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
		m_tabBtnCtrl.ResizeByLineCount(2);

        // Shows the mark at once if a title notification is already pending.
        if (GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI))
        {
            AddGuildTitleTabNew();
        }
    }

    void            DelegateTabBtnEventAfter(int idx)
    {
        if (m_tabBtnCtrl == null )
        {
            if (D.L)
                Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
            return;
        }

        // The title tab hides the ranking list, shows the title panel, records the first visit and
        // clears the pending title notification.
        if (idx == 2)
        {
            m_objRankingParent.SetActive(false);
            m_tmTitlePanelPos.gameObject.SetActive(true);

            UserInfo.Instance.AppendFirstEnter("HadSeenGuildTitle");
            GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_TITLE_NOTI);

        }
        else
        {
            m_objRankingParent.SetActive(true);
            m_tmTitlePanelPos.gameObject.SetActive(false);

            // Any index other than 0 or 1 keeps the previous ranking mode.
            if (idx == 0)
                m_eRankingMode = GuildMemberRankingInfo.RankingMode.Gold;
            else if (idx == 1)
                m_eRankingMode = GuildMemberRankingInfo.RankingMode.Exp;


            SetRankingList();
        }

        m_tabBtnCtrl.UpdateUI(idx);
    }

    void                SetRankingList()
    {
        IUIListObject iobject = null;
        GuildMemberRankingItem item = null;
        
        string groupName = "GuildMemberRanking";
        // Clears the visible list but keeps cached rows under this group name, so later passes
        // reuse them. New rows are created and cached only when the ranking is longer than the
        // cache, for example 8 entries with 5 cached creates 3.
        m_sclRanking.ClearListAndCaching(groupName);
        int cachingCount = m_sclRanking.GetCachingCount(groupName);

        List<GuildMemberRankingData> rankingList = null;

        rankingList = GuildInfo.Ranking.GetRankingList(m_eRankingMode);
        
        if (rankingList == null)
        {
            return;
        }

        int count = rankingList.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < cachingCount)
            {
                iobject = m_sclRanking.GetCachingItem(groupName, i);
            }
            else
            {
                iobject = m_sclRanking.CreateItem(m_item.gameObject);
                m_sclRanking.AddCachingList(groupName, iobject);                
            }

            item = iobject.gameObject.GetComponent<GuildMemberRankingItem>();

            item.Init(i, m_eRankingMode, rankingList[i]);
            item.RefreshUI();
            item.SetClippingArea(m_sclRanking);
            // Each row gets a callback that removes it from the scroll list by the index it
            // reports.
            item.SetRemoveItemDelegate(
                (int idx) =>
                {
                    m_sclRanking.RemoveItem(idx, true);                        
                });
        }

        // With 5 or fewer rows the slider is hidden; from 6 rows on it is shown.
        if (m_sclRanking.Count < 6)
        {
            m_sclRanking.slider.gameObject.SetActive(false);
        }
        else
        {
            m_sclRanking.slider.gameObject.SetActive(true);
        }

        

        // The template row is hidden after it has been used as the source for new rows.
        m_item.gameObject.SetActive(false);
    }


    public void                 OnToolTipPress()
    {
        if (D.L)
            Debug.Log("OnToolTipPress");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        // Shows the ranking tooltip text anchored at m_tmTooltip.
        GParticleCamera.ShowToolTip(Loc_ToolTip, m_tmTooltip, TextAnchor.MiddleCenter);
    }

    void            OnOK()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        Hide();
    }
}
