/*
 * Shows the guild-battle attendance roster as a sortable scroll list behind a fading dark overlay.
 * Init builds one PopupAttendanceItem row per member and then sets up three sort buttons; marking
 * the map button ascending at once sorts the list by map through that button's callback. Each sort
 * callback reorders the attendance list in place, rewrites the rows by index and lights only its
 * own button. Instantiate hands out one cached instance, and Show and Hide push and pop it on
 * PopupCameraManager, toggling the object rather than destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupAttendanceCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public SpriteText m_textDesc;
	public SpriteRoot m_imgBlack;
	public UIButton m_btnOK;
	public UIScrollList m_sclList;
	public PopupAttendanceSortBtn m_sortById;
	public PopupAttendanceSortBtn m_sortByMap;
	public PopupAttendanceSortBtn m_sortByLevel;
	public PopupAttendanceItem m_item;
	
	/// <summary>
	/// Starts as an empty delegate, so closing works even when no caller assigned a handler.
	/// </summary>
	public PopupDelegateClose m_delClose = delegate() {};	
	
	/// <summary>
	/// Rows kept in the same order as m_listAttendance; UpdateMemberList relies on index i matching
	/// between the two.
	/// </summary>
	private List<PopupAttendanceItem> m_scriptMember = new List<PopupAttendanceItem>();	
	
	/// <summary>
	/// Captured once when the component is created; sorting reorders this list object itself, not a
	/// copy.
	/// </summary>
	private List<GuildBattleData.AttendanceMember> m_listAttendance = GuildBattleData.ListAttendanceMember;
	
	private Dictionary<SortBy, PopupAttendanceSortBtn> m_dicSortBtn = new Dictionary<SortBy, PopupAttendanceSortBtn>();
	
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	private SortBy m_eSortBy;
	/// <summary>
	/// Filled on the first GetCamera call and reused afterwards.
	/// </summary>
	private Camera m_Camera = null;
	/// <summary>
	/// Stays set after Hide, because Hide only deactivates the object.
	/// </summary>
	private static PopupAttendanceCamera m_popup;
	
	private enum SortBy
	{
		Id,
		Map,
		Level
	};
	
	public Camera GetCamera()
	{
		if( m_Camera == null )
			m_Camera = GetComponent<Camera>();
		return m_Camera;
	}
	
	public void OnEscape()
	{
		if( D.L ) Debug.Log("OnEscape");
		OnOK();
	}
			
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value, so the overlay peaks at 0.5; at v = 0.4 it is 0.2.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		if (ani ==TimeAnimation.Ani.BeginShow)
		{
			// On the first frame of showing, the overlay is resized with a 1.1 factor and enabled;
			// it is disabled only once hiding ends.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}
	
	
	private void Awake()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
		
	private void Start() 
	{
		// The button calls back by method name, so this string must keep matching OnOK.
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";
		m_btnOK.LocalizedText = "#ButtonOK";		
		m_textTitle.LocalizedText = "#GuildBattleMemberTitle";
		m_textDesc.LocalizedText = "#GuildBattleMemberDesc";		
	}
	
	private void Update()
	{
		if (m_aniBlack != null)
			m_aniBlack.Update();
	}
			
	public void Init()
	{
		// Rows must exist first, because setting the map button's state sorts the list and
		// rewrites m_scriptMember by index immediately.
		InitScrollList();
		InitSortBtn();
	}
	
	private void InitSortBtn()
	{
		// Callbacks are wired before the map state is set below, so that state change can trigger
		// its sort.
		m_sortById.Init("#AttendanceSortById", DelegateSortById);
		m_sortByMap.Init("#AttendanceSortByMap", DelegateSortByMap);
		m_sortByLevel.Init("#AttendanceSortByLevel", DelegateSortByLevel);		
		
		// Clearing first lets Init run again without Add throwing on duplicate keys.
		m_dicSortBtn.Clear();
		m_dicSortBtn.Add(SortBy.Id, m_sortById);
		m_dicSortBtn.Add(SortBy.Map, m_sortByMap);
		m_dicSortBtn.Add(SortBy.Level, m_sortByLevel);
		
		// A non-None state fires DelegateSortByMap, so the first view is sorted by map ascending
		// and the other buttons lose their arrows.
		m_dicSortBtn[SortBy.Map].UpdateSortUIState(PopupAttendanceSortBtn.SortUIState.Assending);
	}
	
	private void InitScrollList()
	{
		// Rebuilds from scratch: old items are cleared and each member gets a new row created from
		// the m_item template.
		m_sclList.ClearList(true);
		m_scriptMember.Clear();
		
		for (int i =0; i < m_listAttendance.Count; ++i)
		{
			GuildBattleData.AttendanceMember member = m_listAttendance[i];
			
	        IUIListObject item = m_sclList.CreateItem(m_item.gameObject);
			
	        GameObject goItem = (item as MonoBehaviour).gameObject;
	        PopupAttendanceItem scriptMember = goItem.GetComponent<PopupAttendanceItem>();
			scriptMember.UpdateUI(member);
			m_scriptMember.Add(scriptMember);
		}
		
		// The template itself is hidden once the rows have been created from it.
		m_item.gameObject.SetActive(false);
	}
	
	private void UpdateMemberList()
	{
		// When the member count differs from the row count, rows are rebuilt so the loop below
		// cannot index past m_scriptMember.
		if (m_listAttendance.Count != m_sclList.Count )
			InitScrollList();
		
		for(int i = 0; i < m_listAttendance.Count; ++i)
			m_scriptMember[i].UpdateUI(m_listAttendance[i]);
		
		if (m_listAttendance.Count == 0)
			UpdateSortBtnsInactive();
	}
	
	private void UpdateSortBtnsInactive()
	{
		foreach (SortBy eSortBy in m_dicSortBtn.Keys)
				m_dicSortBtn[eSortBy].UpdateActiveState(PopupAttendanceSortBtn.ActiveState.Inactive);
	}
	
	private void UpdateSortBtns(SortBy eSortBy)
	{
		// Lights only the chosen button; the rest go Inactive, which clears their arrows so a
		// later tap on them starts ascending.
		m_eSortBy = eSortBy;
		
		foreach (SortBy currentSortBy in m_dicSortBtn.Keys)
		{
			if (currentSortBy == m_eSortBy)
				m_dicSortBtn[currentSortBy].UpdateActiveState(PopupAttendanceSortBtn.ActiveState.Active);
			else
				m_dicSortBtn[currentSortBy].UpdateActiveState(PopupAttendanceSortBtn.ActiveState.Inactive);
		}
	}
	private void DelegateSortById(PopupAttendanceSortBtn.SortUIState eSortState)
	{
		if( D.L ) Debug.Log("SortById = " + eSortState);
		
		// Descending swaps the operands; for hub ids "a" and "b", ascending puts "a" first and
		// descending puts "b" first.
		m_listAttendance.Sort(delegate(GuildBattleData.AttendanceMember data1, GuildBattleData.AttendanceMember data2) 
		{
			if(eSortState == PopupAttendanceSortBtn.SortUIState.Assending)
				return data1.m_strHubId.CompareTo(data2.m_strHubId);
			else
				return data2.m_strHubId.CompareTo(data1.m_strHubId);
		});
		
		// Rows are refreshed after sorting so each row shows the member now at its index.
		UpdateMemberList();		
		UpdateSortBtns(SortBy.Id);
	}
	
	private void DelegateSortByMap(PopupAttendanceSortBtn.SortUIState eSortState)
	{
		if( D.L ) Debug.Log("SortByMap = " + eSortState);
		
		m_listAttendance.Sort(delegate(GuildBattleData.AttendanceMember data1, GuildBattleData.AttendanceMember data2) 
		{
			if(eSortState == PopupAttendanceSortBtn.SortUIState.Assending)
				return data1.m_strMapId.CompareTo(data2.m_strMapId);
			else
				return data2.m_strMapId.CompareTo(data1.m_strMapId);
		});
		
		UpdateMemberList();		
		UpdateSortBtns(SortBy.Map);
	}
	
	private void DelegateSortByLevel(PopupAttendanceSortBtn.SortUIState eSortState)
	{
		if( D.L ) Debug.Log("SortByLevel = " + eSortState);
		
		m_listAttendance.Sort(delegate(GuildBattleData.AttendanceMember data1, GuildBattleData.AttendanceMember data2) 
		{
			// Levels compare as integers, so level 9 precedes level 10 when ascending.
			if(eSortState ==PopupAttendanceSortBtn.SortUIState.Assending)
				return data1.m_iLevel.CompareTo(data2.m_iLevel);
			else
				return data2.m_iLevel.CompareTo(data1.m_iLevel);
		});
 		
		UpdateMemberList();
		UpdateSortBtns(SortBy.Level);

	}
	
	
	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		
		m_aniBlack.HideJust();
		// The object must be active before StartCoroutine, since Unity cannot start a coroutine on
		// an inactive object.
		gameObject.SetActive(true);
		StartCoroutine(ShowAfter());
	}
	
	IEnumerator ShowAfter()
	{
		// Waits one frame after activation before the sound, overlay fade-in and panel entrance.
		yield return null;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop(this);
		m_aniBlack.Show(false);
		// Resets the panel to local position (0, 400, 98) before the object is deactivated.
		TransformUtil.LocalPosition(m_panel.transform, 0f, 400f, 98f);		
		gameObject.SetActive(false);

		if (m_delClose != null)
			m_delClose();
	}
	
	void OnOK()
	{
		// Shared by the OK button and OnEscape.
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}
	
    public static PopupAttendanceCamera Instantiate()
    {
        if (m_popup != null)
            return m_popup;

        GameObject obj = ObjectPool.Instantiate("UI/PopupPanel/PopupAttendanceCamera");
        m_popup = obj.GetComponent<PopupAttendanceCamera>();
		// On a missing component null is returned and m_popup stays null, so the next call tries
		// again.
		if (UnityUtil.IsNull("GetComponente<PopupAttendanceCamera> error", m_popup))
			return null;

		return m_popup;
	}
}
