/*
 * Drives a popup with two tabs, a guild buff panel and a guild battle panel, shown on its own
 * popup camera over a fading black backdrop. Callers create it with Instantiate and call Init to
 * build the tabs and choose the default one. Show then pushes it on PopupCameraManager and, over
 * the next frames, fades in, refreshes the new-marks and opens the default tab. Hide, reached
 * through OK or escape, pops it and runs the hide callback. A tab switch waits 0.2 seconds, may
 * fetch battle data through GuildInfo.Battle, and then picks the Buff, Battle or NoBattle view.
 * GuildInfo's new-event handler, added in Awake and removed in OnDestroy, keeps the tab new-marks
 * current.
 */
using UnityEngine;
using System;
using System.Collections;

/*
 * 임투 버튼 클릭시 캠프에서 사용하는 UI
 */
public class PopupInGameGuildCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public UIButton m_btnOK;
	public UITabButtonCtrl m_tabBtnCtrl;
	public GuildBuffPanel m_guildBuff;
	public GuildBattleRecordPanel m_battleRecord;
	public GuildBattleApplyPanel m_battleApply;

    public enum UIType { Buff, Battle, NoBattle }
    /// <summary>
    /// Last view chosen by SetUI: Battle shows the record panel, NoBattle the apply panel, and Buff
    /// the buff panel.
    /// </summary>
    private UIType m_eUIType;

	/// <summary>
	/// Drives the backdrop alpha through DelegateAniBlack and is advanced every frame in Update.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Created lazily by the first SetGuildBuffNew or SetGuildBattleNew call and attached to tab 0
	/// or tab 1.
	/// </summary>
	GameObject m_objNewBuff = null;
	GameObject m_objNewBattle = null;

	/// <summary>
	/// Supplied by Show and invoked at the end of Hide.
	/// </summary>
	Action m_delHide = null;
    Camera m_Camera;

    /// <summary>
    /// Win, lose and draw marks share one position on tab 1, and UpdateWinLoseMark keeps at most
    /// one of them active.
    /// </summary>
    GameObject m_objWin;
    GameObject m_objLose;
    GameObject m_objDraw;

    /// <summary>
    /// Tab opened by ShowAfter; InitTabBtnCtrl sets it to 1 for UIType.Battle and to 0 otherwise.
    /// </summary>
    int m_iDefTabIdx = 0;

    /// <summary>
    /// Caches the Camera component on the first call.
    /// </summary>
    public Camera GetCamera()
    {
        if (m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }
        return m_Camera;
    }
	
    /// <summary>
    /// Escape behaves like pressing OK, playing the confirm sound and then hiding the popup.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
            Debug.Log( "OnEscape" );
        
		OnOK();
    }

	/// <summary>
	/// The alpha is half the animation value, so v = 1 gives 0.5. On BeginShow the backdrop is
	/// passed to SetFullSizeMore with 1.1 and then activated, and on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani ) {
		
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		
		if( ani == TimeAnimation.Ani.BeginShow ) {
			UnityUtil.SetFullSizeMore (m_imgBlack,1.1f);
            m_imgBlack.gameObject.SetActive(true);
		} else if( ani == TimeAnimation.Ani.EndHide ) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
//#### UNITY ########################################################
	void OnDestroy()
	{
		GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
	}

	void Awake()
	{
		// Built in Awake so it exists before Start, Update or Show touch it, with a duration of
		// 0.2 and an immediate hide.
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		// Paired with RemoveNewEventHandler in OnDestroy, so guild new-event changes refresh the
		// tab marks while this object exists.
		GuildInfo.AddNewEventHandler(GuildNewEventHandler);
	}
	
	void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
	{
		UpdateNewMark();
	}

	void UpdateNewMark()
	{
		SetGuildBuffNew(GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF));
		SetGuildBattleNew(GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT));
	}

	void SetGuildBuffNew(bool bNew)
	{
		if (m_objNewBuff == null)
		{
			m_objNewBuff = UnityUtil.LoadNewMark(null, Vector3.zero);
			m_tabBtnCtrl.AddObject(0, m_objNewBuff, new Vector3(23.5f, 7.5f, -0.5f));
		}

        // The mark on the currently selected tab is always hidden; on the other tab it follows
        // bNew.
        if (m_tabBtnCtrl.SelectedIndex == 0)
        {
            GameObjectUtil.SmartActive(m_objNewBuff, false);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objNewBuff, bNew);
        }
	}

	void SetGuildBattleNew(bool bNew)
	{
		if (m_objNewBattle == null)
		{
			m_objNewBattle = UnityUtil.LoadNewMark(null, Vector3.zero);
			m_tabBtnCtrl.AddObject(1, m_objNewBattle, new Vector3(23.5f, 7.5f, -0.5f));
		}

        // Same rule for the battle tab: it is hidden while selected and follows bNew otherwise.
        if (m_tabBtnCtrl.SelectedIndex == 1)
        {
            GameObjectUtil.SmartActive(m_objNewBattle, false);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objNewBattle, bNew);
        }
	}

	// Use this for initialization
	void Start () {
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";
		m_btnOK.LocalizedText = "#ButtonOK";
	}
	
	// Update is called once per frame
	void Update () {
		if( m_aniBlack != null )
			m_aniBlack.Update();

	}

	void InitTabBtnCtrl(UIType eType)
	{
		if (m_tabBtnCtrl == null)
		{
			if (D.L)
				Debug.LogError("m_tabBtnCtrl == null");
			return;
		}

        // Only UIType.Battle opens tab 1 first; Buff and NoBattle both open tab 0.
        m_iDefTabIdx = (eType == UIType.Battle ? 1 : 0);

		//버프 , 투기장
		m_tabBtnCtrl.Init(m_iDefTabIdx, DelegateTabBtnEventAfter, new string[] { "#GUILD_BUF", "#GuildBattleTitle" });
		m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
		m_tabBtnCtrl.ResizeByLineCount(2);

        //탭에 승패마크 추가.
        if (m_objWin == null)
        {
            m_objWin = LoadGameObject("Etc/feb_mark_win");
            m_objWin.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            AddTabObject(1, m_objWin, new Vector3(28f, 6f, -0.5f));
        }

        if (m_objLose == null)
        {
            m_objLose = LoadGameObject("Etc/feb_mark_lose");
            m_objLose.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            AddTabObject(1, m_objLose, new Vector3(28f, 6f, -0.5f));
        }

        if (m_objDraw == null)
        {
            m_objDraw = LoadGameObject("Etc/feb_mark_draw");
            m_objDraw.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            AddTabObject(1, m_objDraw, new Vector3(28f, 6f, -0.5f));
        }

        // All three marks start hidden until a battle record reports a result.
        UpdateWinLoseMark(GuildBattleData.GBResult.Unknown);
	}

    /// <summary>
    /// Skips the parenting when the tab control has no button at that index.
    /// </summary>
    void AddTabObject(int idx, GameObject obj, Vector3 pos)
    {
        var tab = m_tabBtnCtrl.GetTabButton(idx);
        if (tab)
        {
            obj.transform.parent = tab.transform;
            obj.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Returns null when nothing loads from the Resources path.
    /// </summary>
    GameObject LoadGameObject(string strPath)
    {
        UnityEngine.Object obj = Resources.Load(strPath);
        if (obj == null) return null;
        return Instantiate(obj) as GameObject;
    }

	/// <summary>
	/// Returns false only when the tab control is missing. Tab 0 switches at once, while tab 1 may
	/// first refresh data through GuildInfo.Battle and finish in UpdateTabObjectAfter from its
	/// callback, so that tab's UpdateUI can run after this method returns. UpdateNewMark runs
	/// immediately, before any such callback.
	/// </summary>
	bool UpdateTabObject(int idx)
	{
		if (m_tabBtnCtrl == null)
		{
			if (D.L)
				Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");

			return false;
		}

		if(idx == 0)
		{
            SetUI(UIType.Buff);
			m_tabBtnCtrl.UpdateUI(idx);
		}
		else if (idx == 1)
		{
            if (IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT)) // 서버에서 DirtyFlag로 전달되었으면
            {
                // The pending GUILD_BATTLE_EXIT event is cleared before the map record request,
                // and the view is chosen only when the request calls back.
                GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT);
                GuildInfo.Battle.UpdateMapRecord(MapInfo.currentMap.m_strID, (bool a) => 
                {
                    UpdateTabObjectAfter(idx);
                }); // 요청해서 가져옴.
                
			}
            else if (GuildInfo.Battle.m_iStateForUI == GuildBattleInfo.STATE_WAITING) // SIGN UP
            {
                if (!GuildInfo.Battle.IsPlay())
                {
                    GuildInfo.Battle.UpdateData((bool a) =>
                    {
                        UpdateTabObjectAfter(idx);
                    });
                }
                else
                {
                    UpdateTabObjectAfter(idx);
                }
            }
            else
            {
                UpdateTabObjectAfter(idx);
            }
		}

		UpdateNewMark();

		return true;
	}

    void UpdateTabObjectAfter(int idx)
    {
        // The record view needs a playing battle and a detail entry for the current map, because
        // SetUI indexes DicWorldMapDetail by that map ID.
        if (GuildInfo.Battle.IsPlay() && IsExistRecord())
        {
            SetUI(UIType.Battle);
        }
        else
        {
            SetUI(UIType.NoBattle);
        }

        m_tabBtnCtrl.UpdateUI(idx);
    }

	void DelegateTabBtnEventAfter( int idx )
	{
		// The switch is deferred through a coroutine, which stops if the popup is deactivated
		// before the 0.2 second wait ends.
		StartCoroutine( DelegateTabBtnEventDelay(idx) );
	}

	IEnumerator DelegateTabBtnEventDelay( int idx )
	{
		yield return new WaitForSeconds(0.2f);

		UpdateTabObject(idx);
	}

    bool IsExistRecord()
    {
        if (GuildBattleData.DicWorldMapDetail.Count > 0 
            && GuildBattleData.DicWorldMapDetail.ContainsKey(MapInfo.currentMap.m_strID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each branch activates one panel and deactivates the other two. Battle fills the record for
    /// the current map and sets the win/lose mark in its callback. NoBattle hides all marks. Buff
    /// stops the record animation, clears the buff new event and its mark, and calls OnShow last.
    /// </summary>
    void SetUI(UIType eType)
	{
        m_eUIType = eType;
        
        if (m_eUIType == UIType.Battle)
        {
            m_guildBuff.OnHide();
            m_guildBuff.gameObject.SetActive(false);
            m_battleApply.gameObject.SetActive(false);
            m_battleRecord.gameObject.SetActive(true);
            m_battleRecord.Init();
            m_battleRecord.UpdatePanelInfo(GuildBattleData.DicWorldMapDetail[MapInfo.currentMap.m_strID],(bool bSuccess)=> {
                m_battleRecord.PlayAnimation();
                UpdateWinLoseMark(m_battleRecord.GetResult() );
            });
        }
        else if (m_eUIType == UIType.NoBattle)
        {
            m_guildBuff.OnHide();
            m_guildBuff.gameObject.SetActive(false);
            m_battleRecord.gameObject.SetActive(false);
            m_battleApply.gameObject.SetActive(true);
            m_battleApply.Init();
            UpdateWinLoseMark(GuildBattleData.GBResult.Unknown);
        }
        else
        {
            m_battleRecord.StopAnimation();

            GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF);
            SetGuildBuffNew(false);

            m_guildBuff.gameObject.SetActive(true);
            m_battleRecord.gameObject.SetActive(false);
            m_battleApply.gameObject.SetActive(false);
            m_guildBuff.OnShow();
        }

	}

    /// <summary>
    /// Any result other than Win, Lose or Draw, such as Unknown, hides all three marks. The marks
    /// must already exist, which InitTabBtnCtrl ensures.
    /// </summary>
    void UpdateWinLoseMark(GuildBattleData.GBResult eResult)
    {
        if (eResult == GuildBattleData.GBResult.Win)
        {
            m_objWin.SetActive(true);
            m_objLose.SetActive(false);
            m_objDraw.SetActive(false);
        }
        else if (eResult == GuildBattleData.GBResult.Lose)
        {
            m_objWin.SetActive(false);
            m_objLose.SetActive(true);
            m_objDraw.SetActive(false);
        }
        else if (eResult == GuildBattleData.GBResult.Draw)
        {
            m_objWin.SetActive(false);
            m_objLose.SetActive(false);
            m_objDraw.SetActive(true);
        }
        else
        {
            m_objWin.SetActive(false);
            m_objLose.SetActive(false);
            m_objDraw.SetActive(false);
        }
    }

	/// <summary>
	/// Must run before Show, since it sets the default tab and creates the marks that ShowAfter and
	/// SetUI use.
	/// </summary>
	public void Init(UIType eType)
	{
		InitTabBtnCtrl(eType);
	}

	public void Show(Action delHide)
	{
		m_delHide = delHide;
		
		PopupCameraManager.Push(this, this.GetType().ToString());
		
		m_aniBlack.HideJust();

        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        this.gameObject.SetActive( true );
        StartCoroutine(ShowAfter());
	}

    /// <summary>
    /// Waits one frame before the sound, the fade-in and BringIn, then another frame before
    /// refreshing the new-marks and opening the default tab.
    /// </summary>
    IEnumerator ShowAfter()
    {
        yield return null;
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        this.gameObject.SetActive(true);
        m_aniBlack.Show(true);
        m_panel.BringIn();

        yield return null;

        SetGuildBuffNew(IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF));
        SetGuildBattleNew(IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT));
        UpdateTabObject(m_iDefTabIdx);
    }

	bool IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE eType)
	{
		return GuildInfo.IsGuildNewEvent(eType);
	}

	/// <summary>
	/// Pops the camera and starts the fade-out, resets the panel to y 300 at scale 0.9, and then
	/// deactivates the object, which also stops its coroutines; the hide callback runs last.
	/// </summary>
	public void Hide()		
	{
		PopupCameraManager.Pop(this);
		
		m_aniBlack.Show(false);

		TransformUtil.LocalPositionY( m_panel.transform, 300f );
		m_panel.transform.localScale = new Vector3(0.9f,0.9f,1f);

		gameObject.SetActive( false );
		
		if( m_delHide != null )
			m_delHide();
	}
	
	void OnOK()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		Hide();
	}
	
	/// <summary>
	/// Returns null when UnityUtil.IsNull flags either the pooled object or its
	/// PopupInGameGuildCamera component.
	/// </summary>
	public static PopupInGameGuildCamera Instantiate()
	{
		GameObject popup = ObjectPool.Instantiate("UI/PopupPanel/PopupInGameGuildCamera");
		if( UnityUtil.IsNull("Instantiate error", popup) ) return null;
		
		PopupInGameGuildCamera pop = popup.GetComponent<PopupInGameGuildCamera>();
		if( UnityUtil.IsNull("GetComponente<PopupInGameGuildCamera> error",pop) ) return null;
		
		return pop;
	}
}
