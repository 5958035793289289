/*
 * Drives the in-game dungeon panel, a two-tab view. The first tab shows up to three target fish
 * slots for the current dungeon step, and the second hosts a spawned division panel. Init builds
 * the slots from DungeonInfo's current target data, lays them out and picks a starting tab.
 * UpdateUI later branches into a map-clear or step-clear coroutine that locks input, plays
 * fireworks, shows NPC dialogs and lays the slots out again before calling the caller's callback.
 * New marks on both tabs follow DungeonInfo.IsNewComplete and division new events, and once
 * m_bInitClearMap is set, later updates go straight to the callback.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class InGameDungeonInfo : MonoBehaviour
{
    public SpriteRoot			m_imgBG					= null;

    public UIPanel				m_panelTitle			= null;
	public SpriteText			m_textTitle 			= null;
	
	public Transform			m_tmObjsParent			= null;
	public Transform			m_tmInfoPos				= null;
	
    public Transform[]          m_arrTmInfoPos          = null;

    public ParticleSystem[]     m_particle              = null;
    
    public UITabButtonCtrl      m_tabBtnCtrl            = null;
    
    public GameObject           m_objTab1               = null;
    public GameObject           m_objTab2               = null;

    /// <summary>
    /// Set once the map-clear UI has been built, either in Init for an already cleared map or at
    /// the start of MapClearAfter; after that UpdateUI only invokes its callback.
    /// </summary>
    private bool				m_bInitClearMap 		= false;
	/// <summary>
	/// Target data for the step being shown; replaced in Init, in UpdateUI and after a step clear.
	/// </summary>
	private DungeonTurnInfo	m_data					= null;
	
	private PopupNpcDialogCamera m_popupNpc				= null;
	
	// 타입이 추가되면 바꿔줘야한다.
	private InGameDivisionInfo	m_scriptDivision		= null;
	private GameObject			m_objDivisionNew		= null;
	
	private GameObject			m_objDungeonNew			= null;
	
	private Transform			m_tmBoosterParent		= null;

	/// <summary>
	/// NaN marks a value not yet captured; SetDefaultPosY records each default local Y only once.
	/// </summary>
	private float 				m_fDefBoosterPosY		= float.NaN;
	private float               m_fDefObjsPosY          = float.NaN;

    /// <summary>
    /// Target slots in creation order; Init adds three, and layout, stamps and animations index
    /// into this list.
    /// </summary>
    private List<InGameDungeonFishInfo> m_listInfo      = new List<InGameDungeonFishInfo>();
	
	/// <summary>
	/// True until the map-clear UI has been set up; SelectDefaultTab uses it to keep the dungeon
	/// tab in front while the clear animation is pending.
	/// </summary>
	public bool NotYetClearUI
	{
		get { return !m_bInitClearMap; }
	}
	
    /// <summary>
    /// Particles start stopped and non-looping so fireworks appear only when a clear coroutine
    /// calls Play.
    /// </summary>
    void Start()
    {
        foreach (ParticleSystem p in m_particle)
        {
            p.loop = false;
            p.Stop();
        }
    }

    private void Update()
    {
    }
	
	/// <summary>
	/// Returns true only when the first-enter dialog queue has entries and the current step is at
	/// most 1 with, at level 1, nothing caught yet; for example, level 1 with one catch returns
	/// false.
	/// </summary>
	public bool IsFirstEnter()
	{
		// 맵을 클리어할 경우
        Queue<CustomNpcDialogInfo> queue = DungeonInfo.m_npcKeyword.GetFirstEnter();
		
		if(null == queue || 0 == queue.Count)
			return false;
		
		// 1 스탭을 클리어했을 때 계산을 해야하기 때문에 
		// 맨 첫 스탭만 확인한다.
		if(DungeonInfo.m_currTargetInfo.m_iLevel > 1)
			return false;
		if(DungeonInfo.m_currTargetInfo.m_iLevel == 1 && DungeonInfo.m_currTargetInfo.GetGotCount() > 0)
			return false;
		
		return true;
	}

	/// <summary>
	/// Spawns the division panel first, because the tab setup right after it may switch to the
	/// division tab and refresh that panel; then builds the target slots from the current map's
	/// data and sizes them.
	/// </summary>
	public void Init(Transform tmBoosterParent)
    {
		InitDivisionInfo();
		
        InitTabBtnCtrl();
        UpdateDivisionUI();
		
		m_tmBoosterParent   = tmBoosterParent;
		
		// Data for the current map's step, fetched by map id; the slot loop below reads target ids
		// and got states from it.
		m_data				= DungeonInfo.GetCurrTargetInfo(MapInfo.currentMap.m_strID);

		Object	prefInfo    = Resources.Load("UI/InGamePanel/InGameDungeonFishInfo");

		GameObject objInfo  = null;
        InGameDungeonFishInfo  scriptInfo = null;

		List<string> listTargetId   = m_data.m_listTargetFish;
		List<bool> listGotState     = m_data.m_listGotState;
        // Exactly three slots are created; indexes past the target list get a null id, so with two
        // targets slot 2 starts empty. listGotState is indexed alongside listTargetId and must be
        // at least as long.
        for(int i = 0; i < 3; ++i)
        {
            objInfo         = Instantiate(prefInfo) as GameObject;
            scriptInfo      = objInfo.GetComponent<InGameDungeonFishInfo>();

			if(i >= listTargetId.Count)
				scriptInfo.Init(i, null, false);
			else		
				scriptInfo.Init(i, listTargetId[i], listGotState[i]);

            m_listInfo.Add(scriptInfo);
        }
		
        SetTitle(m_data.m_iLevel);
		
		// Captures the booster parent's and objects parent's starting heights, the first time
		// only.
		SetDefaultPosY(tmBoosterParent);
		
		// 맵을 모두 클리어함 
		int iUICount = listTargetId.Count;
		if(DungeonInfo.m_bClearMap)
		{
			// A cleared map shows two rows, the targets plus the clear message, which goes into
			// the slot right after the last target; with three targets there is no such slot.
			iUICount = 2;
			if(listTargetId.Count < m_listInfo.Count)
				m_listInfo[listTargetId.Count].ShowClearMessage();
			m_bInitClearMap = true;
		}

		// With two targets on an uncleared map this lays out two rows.
		ResizeUI(iUICount);
	}
	
	/// <summary>
	/// UI를 적절한 크기로 다시 조절한다
	/// </summary>
	private void ResizeUI(int iUICount)
	{
        // Zero rows returns before the division by iUICount, leaving the slots unparented and
        // unplaced.
        if (iUICount == 0)
            return;

        InGameDungeonFishInfo scriptInfo      = null;

        // Rows share 46.5 units of height centered on m_tmInfoPos. With iUICount 2 the gap is
        // 23.25 and the first row sits at 11.625, so slots land at 11.625, -11.625 and -34.875;
        // with 3 they land at 15.5, 0 and -15.5.
        float fTotalHeight      = 46.5f;
        float fGap              = fTotalHeight / iUICount;						// 각자의 영역을 구해준다. 처음은 넘겨준다.
        float fDefaultHeight    = fTotalHeight * 0.5f - fGap * 0.5f;	// 배치되는 전체 길이의 반을 구한 다음 한개의 영역의 반만큼 뺀다

        // Tells each slot how many of the three rows are unused: two rows gives 1, three rows
        // gives 0.
        int iMaxCount           = 3 - iUICount;		// 없는 오브젝트의 수만큼 넣어준다

		// Every slot is positioned, including ones past iUICount, which fall below the shared
		// area.
		for(int i = 0; i < m_listInfo.Count; i++)
        {
            scriptInfo = m_listInfo[i];
			scriptInfo.ResizeUI(iMaxCount, fGap);
			
			Transform tm    = scriptInfo.transform;
            tm.parent       = m_tmInfoPos;
			
			Vector3	p   	= Vector3.zero;
			
			p.y				= fDefaultHeight - (fGap * i);
			tm.localPosition= p;
        }
	}
	
	/// <summary>
	/// Sets up two tabs with empty labels, starting on index 0 with DelegateTabBtnEventAfter as the
	/// click handler, then lets SelectDefaultTab choose the visible tab.
	/// </summary>
	private void InitTabBtnCtrl()
	{
        if (null == m_tabBtnCtrl)
        {
			if(D.L)
				Debug.LogError("m_tabBtnCtrl == null");
			return;
		}
		
        m_tabBtnCtrl.Init(0, DelegateTabBtnEventAfter, new string[]{ string.Empty, string.Empty });
        m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
        m_tabBtnCtrl.ResizeByLineCount(2);

        // 디폴트 탭을 선택불가능하게 만듦
		SelectDefaultTab();
	}
	
	/// <summary>
	/// The dungeon tab wins while a first-enter dialog is pending, a level was just cleared, or the
	/// map-clear animation has not yet built its UI; otherwise the division tab opens only if the
	/// division is in play.
	/// </summary>
	public void SelectDefaultTab()
	{
		bool isFirstEnterUI  = DungeonInfo.m_bClearMapAni && NotYetClearUI;
		if(InGameEquipUI3.Instance.m_scriptDungeonInfo.IsFirstEnter() || DungeonInfo.m_bClearLevel || isFirstEnterUI)
		{
            ChangeTabUI(0);
		}
		else if(UserInfo.Division.IsPlay())
		{
			ChangeTabUI(1);
		}
		else
		{	
			ChangeTabUI(0);
		}
	}
	
	// Show Right Frame으로 넘겨야 함
	private void OnShowRightFrame()
	{
		// Opens the right frame only when the equip UI exists and that frame is hidden.
		if(null != InGameEquipUI3.Instance 
			&& false == InGameEquipUI3.IsShowRight)
		{
			InGameEquipUI3.Instance.OnTapRightArrow();
		}
	}
	
    /// <summary>
    /// Plays the press sound and opens the right frame before switching. The first switch to the
    /// division tab while the First new flag is set removes that flag, so the intro plays once, and
    /// defers the switch until the NPC camera finishes.
    /// </summary>
    public void DelegateTabBtnEventAfter(int idx)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnShowRightFrame();
		
		// 처음 시즌 UI로 넘어갈 경우 
		if(1 == idx && UserInfo.Division.CheckNew(DivisionNewType.First))
		{
			UserInfo.Division.RemoveNewEvent(DivisionNewType.First);
			UserInfo.Division.ShowNpcCamera("#FirstDivisionDesc", delegate()
			{
        		ChangeTabUI(idx);
			});
		}
		else
		{
	    	ChangeTabUI(idx);
		}
	}

    /// <summary>
    /// Index 0 shows the dungeon tab; any other index shows the division tab. The division display
    /// state is stored on the user's division data along with the tab highlight.
    /// </summary>
    public void ChangeTabUI(int idx)
	{
        if (null == m_tabBtnCtrl)
        {
			if(D.L)
				Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			return;
		}
		
        if(0 == idx)
        {
            ShowDungeonUI();
            UserInfo.Division.SetInGameUIDisplayState(false);
            m_tabBtnCtrl.UpdateUI(idx);
        }
        else
        {
            ShowDivisionUI();
            UserInfo.Division.SetInGameUIDisplayState(true);
            m_tabBtnCtrl.UpdateUI(idx);
        }
    }
	
	private void ShowDungeonUI()
	{
		// 화면 ON | OFF
        m_objTab1.SetActive(true);
        m_objTab2.SetActive(false);
		
		// PlayCompleteStamp clears IsNewComplete in both branches, so the new mark refreshed
		// afterwards is hidden whenever this tab is shown; the stamp animates only when a
		// completion was new.
		if(DungeonInfo.IsNewComplete)
            PlayCompleteStamp();
        else
            PlayCompleteStamp(false);
	
		// 뉴마크 ON | OFF
		UpdateDungeonNewMark();
	}
	
	private void ShowDivisionUI()
	{
		// 화면 ON | OFF
        m_objTab1.SetActive(false);
        m_objTab2.SetActive(true);

		// 뉴마크 체크
		UserInfo.Division.RemoveNewEvent(DivisionNewType.Start);
		UserInfo.Division.RemoveNewEvent(DivisionNewType.NewOpen);
		
		// 뉴마크 ON | OFF
		UpdateDivisionUI();
	}
	
#region Division 정보
	/// <summary>
	/// Subscribes to division new events for this GameObject and spawns the division panel under
	/// the second tab with unit scale at its origin; if instantiation yields null, m_scriptDivision
	/// stays null and UpdateDivisionUI skips it.
	/// </summary>
	private void InitDivisionInfo()
	{
		// 새소식 핸들러 추가
		UserInfo.Division.AddNewEventHandler(gameObject, DivisionNewEventHandler);
	
		Object pref = Resources.Load("UI/InGamePanel/InGameDivisionInfo");
		GameObject go = Instantiate(pref) as GameObject;
		
		if(null == go)
			return;
		
		Transform tm 	= go.transform;
		tm.parent 		= m_objTab2.transform;
		tm.localScale	= Vector3.one;
		tm.localPosition= Vector3.zero;
		
		m_scriptDivision = go.GetComponent<InGameDivisionInfo>();
		m_scriptDivision.Init();
	}
#endregion Division 정보

	/// <summary>
	/// 타이틀을 설정한다
	/// </summary>
	private void SetTitle(int level)
	{
		string titleString 				= null;
		
		// At or past the map's max level the title is a fixed key: #BattleStart when the current
		// target info reports clear, else #Boss. Below it the level fills #DungeonStep, so level 3
		// gives the step-3 text.
		if(level >= DungeonInfo.m_iCurrMapMaxLv)
		{
			if(DungeonInfo.m_currTargetInfo.IsClear)
				titleString 				= "#BattleStart";
			else
				titleString	 				= "#Boss";
		}
		else
		{
			titleString 					= Localization.Get("#DungeonStep", level);
		}
		
		m_textTitle.LocalizedText 			= titleString;
	}
	
	/// <summary>
	/// Marks a slot as caught only when its got state is true and the data reports a changed state;
	/// slots past the got-state list are left alone.
	/// </summary>
	public void UpdateFishSilhouette()
	{
		// 목표 물고기 실루엣을 표시한다
        for(int i = 0; i < m_listInfo.Count; ++i)
        {
            if(i < m_data.m_listGotState.Count)
            {
                if(m_data.m_listGotState[i])
                {
                    if(m_data.m_bChangeState)
					{
		            	m_listInfo[i].SetGotStateUI();
					}
                }
            }
        }
	}

    #region Division Interface
	/// <summary>
	/// On an Add event, a new Start forces the division into the running state and refreshes the
	/// panel only while tab 1 is selected; a new Finish refreshes it regardless. Every event,
	/// whatever its command, ends by refreshing the division new mark.
	/// </summary>
	private void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg)
	{
		if(arg.m_eCmd == DivisionNewEventArgs.CMD.Add)
		{
			// 정보 갱신
			if(UserInfo.Division.CheckNew(DivisionNewType.Start))
			{
				UserInfo.Division.ForceChangeState(UserDivisionInfo.STATE_RUNNING, null);
				
				// 현재 화면에 포커스가 된 경우 UI 즉시 업데이트
				if(m_tabBtnCtrl.SelectedIndex == 1)
				{
					UpdateDivisionUI();
				}
			}
			// 현재 화면에 포커스가 된 경우 UI 즉시 업데이트
			else if(UserInfo.Division.CheckNew(DivisionNewType.Finish))
			{
				UpdateDivisionUI();
			}
		}
		
		UpdateDivisionNewMark();
	}
	
	/// <summary>
	/// OnEnable 과 새소식이 추가될 때 호출된다.
	/// </summary>
	public void UpdateDivisionUI()
	{
		if(null != m_scriptDivision)
			m_scriptDivision.UpdateUI();

		UpdateDivisionNewMark();
	}
	
	/// <summary> 시즌 New 마크 처리 </summary>
	private void UpdateDivisionNewMark()
	{
		// The mark is created once and attached to tab 1, offset downward; later calls only toggle
		// it by whether an in-game division new event exists.
		if(null == m_objDivisionNew)
		{
			m_objDivisionNew = UnityUtil.LoadNewMark(null, Vector3.zero);
		    m_tabBtnCtrl.AddObject(1, m_objDivisionNew, new Vector3(-3, -10, 1));
		}

		GameObjectUtil.SmartActive(m_objDivisionNew, UserInfo.Division.NewEventManager.IsExistInGameNew);
	}
	
	/// <summary> 지하던전 New 마크 처리 </summary>
	public void UpdateDungeonNewMark()
	{
		// Same one-time creation for tab 0, offset upward; its visibility follows IsNewComplete.
		if(null == m_objDungeonNew)
		{
			m_objDungeonNew = UnityUtil.LoadNewMark(null, Vector3.zero);
            m_tabBtnCtrl.AddObject(0, m_objDungeonNew, new Vector3(-3, 10, -1));
		}
		
		GameObjectUtil.SmartActive(m_objDungeonNew, DungeonInfo.IsNewComplete);
	}
    #endregion Division Interface

	/// <summary>
    /// UI 업데이트
    /// </summary>
    /// <param name="tmBoosterParent">Booster Parent</param>
    /// <param name="delUpdateUIAfter">Update UI 후에 호출할 클래스</param>
    public void UpdateUI(Transform tmBoosterParent, UpdateUIAfter delUpdateUIAfter)
    {
		// 클리어 처리를 한번 한 후에는 실행하지 않는다.
		if(m_bInitClearMap)
		{
			delUpdateUIAfter();
			return;
		}
		
		// Refreshes from the live current target info, then takes one path: map clear, level
		// clear, or a plain refresh that stamps caught targets. Each path ends by calling
		// delUpdateUIAfter, the clear paths only once their coroutine is done.
		m_data				= DungeonInfo.m_currTargetInfo;
		
		// 맵을 모두 클리어함 
		if(DungeonInfo.m_bClearMap)
		{
			MapClear(tmBoosterParent, delUpdateUIAfter);
		}
		// 레벨을 클리어했을 때
		else if(DungeonInfo.m_bClearLevel)
		{
			StepClear(tmBoosterParent, delUpdateUIAfter);
		}
		else
		{
			m_data = DungeonInfo.m_currTargetInfo;
			SetTitle(m_data.m_iLevel);
			PlayCompleteStamp();
			delUpdateUIAfter();
		}

	}

    /// <summary>
    /// 맵을 모두 클리어했을 때
    /// </summary>
	private void MapClear(Transform tmBoosterParent, UpdateUIAfter delUpdateUIAfter)
	{
		// 입력을 막는다
		UIManager.SafeLockInput();

        // Shuffling varies the firework order; the input lock taken above is released inside the
        // coroutine.
        UnityUtil.Shuffle(m_particle);

		StartCoroutine(MapClearAfter(tmBoosterParent, delUpdateUIAfter));
	}
	
	private IEnumerator MapClearAfter(Transform tmBoosterParent, UpdateUIAfter delUpdateUIAfter)
	{
		// Set before any wait so an UpdateUI call during the animation only invokes its callback.
		m_bInitClearMap	= true;
		
		// NPC 다이얼로그를 출력하지 않을 경우
		bool isShowNpc	= true;
        
        Queue<CustomNpcDialogInfo> queue = DungeonInfo.m_npcKeyword.GetMapClear();
        // Without map-clear dialog entries, the effects and clear message are skipped: input
        // unlocks and the callback runs at once.
        if(null == queue || 0 == queue.Count)
		{
            UIManager.SafeUnlockInput();
            delUpdateUIAfter();
			yield break;
		}
        
		// 업데이트 된 걸 보여준다
        for(int i = 0; i < m_listInfo.Count; ++i)
            m_listInfo[i].SetGotStateUI();
		
        yield return new WaitForSeconds(0.2f);
		
        // 완료 표시
        for(int i = 0; i < m_listInfo.Count; ++i)
            m_listInfo[i].ShowComplete(true, 0);

		// Moves the shared particle parent to x 0 and half the first UI camera's orthographic size
		// in y; an orthographic size of 10 puts it at y 5.
		Camera cam		= UIManager.instance.uiCameras[0].camera;		
		Transform tm	= m_particle[0].transform.parent;
		Vector3 vPos	= tm.position;
		
		vPos.x			= 0;
		vPos.y			= cam.orthographicSize * 0.5f;
		tm.position		= vPos;
		
		// 파티클 처리
        foreach (ParticleSystem p in m_particle)
        {
            p.loop = false;
            p.Play();
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
        }
		
		// 입력 풀고 TOUCH를 보여준다
		UIManager.SafeUnlockInput();
        
        // 다음 스탭의 정보를 찾는다
        queue = DungeonInfo.m_npcKeyword.GetMapClear();
		// Peek needs the re-fetched queue to have an entry; its first entry's base tag is recorded
		// as a first enter and saved before the dialog opens.
		UserInfo.Instance.AppendFirstEnter(queue.Peek().m_strBaseTag);
		
		UserInfo.Save();
		
		// NPC화면으로 이동
		ShowNpcDialog(queue, delegate() { isShowNpc = false; });
		
		// isShowNpc turns false only in the dialog's close delegate, so the coroutine waits here
		// until the dialog closes.
		while(isShowNpc)
			yield return null;

        // The clear message goes into the first slot past the targets. With a next map, the button
        // goes one slot further, clamped to the last slot: one target puts the message at 1 and
        // the button at 2 with three rows, and two targets put both in slot 2. Without one, rows
        // end at the message.
        int iClearMsgIdx = DungeonInfo.m_currTargetInfo.m_listTargetFish.Count;
        if (iClearMsgIdx < m_listInfo.Count)
        {
            m_listInfo[iClearMsgIdx].ShowClearMessage();
            if (DungeonServerInfo.m_strNewMapId != null)             // 다음 맵 존재
            {
                int iNextBtnIdx = Mathf.Min(iClearMsgIdx + 1, m_listInfo.Count - 1);
                m_listInfo[iNextBtnIdx].ShowNextMapBtn();
                ResizeUI(iNextBtnIdx + 1);
            }
            else
                ResizeUI(iClearMsgIdx + 1);
        }

		delUpdateUIAfter();
	}
	
	/// <summary>
	/// 애니메이션을 초기화한다
	/// </summary>
	public void InitFirstAnimationBefore()
	{
		// Hides the title and every slot so PlayFirstAnimation can reveal them.
		m_panelTitle.Dismiss();
		
		for(int i = 0; i < m_listInfo.Count; i++)
			m_listInfo[i].HideInfo();
	}
	
	public void PlayFirstAnimation()
	{
		StartCoroutine(PlayFirstAnimationAfter());
	}
	
	/// <summary>
	/// Stamps the title in with a sound, waits 0.5 seconds, forces the dungeon tab, then reveals
	/// each target 0.1 seconds apart; the loop stops at the smaller of the slot and target counts.
	/// </summary>
	private IEnumerator PlayFirstAnimationAfter()
	{
		// 타이틀 업데이트 및 액션
		SetTitle(m_data.m_iLevel);
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelTitle.transform.localScale = Vector3.one;
		m_panelTitle.BringIn();
		
		yield return new WaitForSeconds(0.5f);
		
		// 던전 인포머 탭으로 포커스
		ChangeTabUI(0);
		
		// 알아야할 정보 초기화
        List<string> listTargetId = m_data.m_listTargetFish;
        int iTargetCnt  = listTargetId.Count;
        
        // 정보를 초기화한다
        for(int i = 0; i < m_listInfo.Count; i++)
            m_listInfo[i].HideInfo();
        
        for(int i = 0; i < m_listInfo.Count && i < iTargetCnt; i++)
        {
            m_listInfo[i].ChangeTargetInfo(m_data.m_listTargetFish[i]);
            yield return new WaitForSeconds(0.1f);
        }
		
		yield return null;
	}

    /// <summary>
    /// 스탭을 모두 클리어했을 때
    /// </summary>
    private void StepClear(Transform tmBoosterParent, UpdateUIAfter delUpdateUIAfter)
	{
        // Same lock, shuffle and coroutine pattern as MapClear; StepClearAfter releases and
        // retakes the lock around the NPC dialog.
        UIManager.SafeLockInput();
        
        UnityUtil.Shuffle(m_particle);
		
		StartCoroutine(StepClearAfter(tmBoosterParent, delUpdateUIAfter));
	}
	
    /// <summary>
    /// Stamps every slot whose got state is true, animated unless bAni is false, then clears
    /// IsNewComplete so the completion counts as seen.
    /// </summary>
    private void PlayCompleteStamp(bool bAni=true)
    {
        for(int i = 0; i < m_listInfo.Count; ++i)
        {
            if(i < m_data.m_listGotState.Count && m_data.m_listGotState[i])
            {
            	m_listInfo[i].ShowComplete(bAni, 0);
            }
        }

        DungeonInfo.IsNewComplete   = false;
    }

	private IEnumerator StepClearAfter(Transform tmBoosterParent, UpdateUIAfter delUpdateUIAfter)
	{
        // 업데이트 된 걸 보여준다
        for(int i = 0; i < m_listInfo.Count; ++i)
            m_listInfo[i].SetGotStateUI();

        yield return new WaitForSeconds(0.2f);

        // 완료 표시
        for(int i = 0; i < m_listInfo.Count; ++i)
            m_listInfo[i].ShowComplete(true, 0);
		
		Camera cam		= UIManager.instance.uiCameras[0].camera;
		Transform tm	= m_particle[0].transform.parent;
		// Particles are centered on the objects parent, then the first three are placed at local Y
		// 14, 4 and -6, so the array needs at least three entries.
		Vector3 vPos	= m_tmObjsParent.transform.position;
		
		tm.position		= vPos;

        // 파티클 처리
        float fFirstY                   = 14f;
        for(int i = 0; i < 3; i++)
        {
            ParticleSystem p = m_particle[i];
            p.loop = false;
            p.Play();
            vPos                            = p.transform.localPosition;
            vPos.x                          = 0;
            vPos.y                          = fFirstY - (i*10);                                 // 10 은 대충 계산한 오페셋
            p.transform.localPosition       = vPos;
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
        }
        yield return new WaitForSeconds(0.5f);
		
		UIManager.SafeUnlockInput();
		
		bool isShowNpc	= true;
        
        Queue<CustomNpcDialogInfo> queue = null;
		// A null level-clear queue skips the dialog; a non-null queue is passed to the popup as
		// is.
		queue = DungeonInfo.m_npcKeyword.GetLevelClear(DungeonInfo.m_currTargetInfo.m_iLevel);
		
        if(null != queue)
        {
            ShowNpcDialog(queue, delegate() { isShowNpc = false; });
        }
        else
        {
            isShowNpc = false;
        }
		
		while(isShowNpc)
			yield return null;
			
		// Input is locked again for the step transition: the title and slots hide, the level info
		// advances and the new title stamps in.
		UIManager.SafeLockInput();

        // 다음 스탭으로 업데이트하기
        m_panelTitle.Dismiss();
        for(int i = 0; i < m_listInfo.Count; i++)
            m_listInfo[i].HideInfo();
        // 정보 업데이트
        
        yield return new WaitForSeconds(0.2f);

        // UpdateLevelUpInfo must run before GetCurrTargetInfo so the fetched data belongs to the
        // next step.
        DungeonInfo.UpdateLevelUpInfo(MapInfo.currentMap.m_strID);
        DungeonTurnInfo nextData    = DungeonInfo.GetCurrTargetInfo(MapInfo.currentMap.m_strID);
        
        m_data                      = nextData;
        SetTitle(nextData.m_iLevel);
        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelTitle.transform.localScale = Vector3.one;
        m_panelTitle.BringIn();
        yield return new WaitForSeconds(0.5f);

        // Lays out rows for the new step's target count before revealing them one by one; the
        // reveal loop indexes slots by target, so a step holds at most three targets.
        ResizeUI(m_data.m_listTargetFish.Count);
        
        // 타겟 정보를 순차적으로 업데이트 한다
        List<string> listTargetId   = nextData.m_listTargetFish;
        int iNextTargetCnt          = listTargetId.Count;
        
        // 정보를 초기화한다
        for(int i = 0; i < m_listInfo.Count; i++)
            m_listInfo[i].HideInfo();
        
        for(int i = 0; i < iNextTargetCnt; ++i)
        {
            m_listInfo[i].ChangeTargetInfo(nextData.m_listTargetFish[i]);
            yield return new WaitForSeconds(0.1f);
        }

        // NPC 화면과 스탭 업이 필요없는 경우
        queue = null;
        // Level 4 brings the middle-event dialog and the map's max level the boss-before dialog;
        // other levels get none.
        if(4 == nextData.m_iLevel)
        {
            queue = DungeonInfo.m_npcKeyword.GetMiddleEvent();
        }
        else if(DungeonInfo.m_iCurrMapMaxLv == nextData.m_iLevel)
        {
            queue = DungeonInfo.m_npcKeyword.GetBossBefore();
        }
        
        // With no dialog the callback runs, then input unlocks. With one, after a one-second pause
        // input unlocks, the level-clear flag resets, the dialog tag is recorded and saved, and
        // the callback waits for the dialog to close.
        if(null == queue || 0 == queue.Count)
		{
            delUpdateUIAfter();
            UIManager.SafeUnlockInput();
		}
		else
		{
            yield return new WaitForSeconds(1.00f);
            UIManager.SafeUnlockInput();
			DungeonInfo.m_bClearLevel = false;
            
            UserInfo.Instance.AppendFirstEnter(queue.Peek().m_strBaseTag);
            UserInfo.Save();
			
            ShowNpcDialog(queue, delegate()
            {
                delUpdateUIAfter();
            });
		}
	}

	/// <summary>
	/// Records each default height only while it is still NaN, so repeated calls keep the first
	/// values.
	/// </summary>
	private void SetDefaultPosY(Transform tmBoosterParent)
	{
		if(float.IsNaN(m_fDefBoosterPosY))
		{
			m_fDefBoosterPosY = tmBoosterParent.localPosition.y;
		}
		
		if(float.IsNaN(m_fDefObjsPosY))
		{
			m_fDefObjsPosY	= m_tmObjsParent.localPosition.y;
		}
	}
	
    /// <summary>
    /// Opens a popup only when none is held, shows the queue with no delay and runs delClose when
    /// the popup closes.
    /// </summary>
    private void ShowNpcDialog(Queue<CustomNpcDialogInfo> queueInfo, PopupNpcDialogCamera.DelegateClose delClose)
	{
		if(null != m_popupNpc)
			return;
		
		m_popupNpc 						= PopupNpcDialogCamera.Instantiate();
		
		float fWaitTime 				= 0.0f;
		
		m_popupNpc.ShowCustomDialog(queueInfo, fWaitTime);
		m_popupNpc.m_delegateClose		= delegate() { delClose(); };
	}

    /// <summary>
    /// Callback that UpdateUI invokes once its chosen refresh or clear sequence completes.
    /// </summary>
    public delegate void UpdateUIAfter();
};
