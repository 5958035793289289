/*
 * Shows a popup that lists the guild members whose grade equals GuildInfo.GRADE_REQ, one scroll
 * item each, and opens a user-info popup when an item asks for details. Show starts ShowAfter,
 * which rebuilds the list through UpdateReqJoinList only when the number of such members has
 * changed. After a short delay it pushes the popup onto PopupCameraManager, fades in the dark
 * backdrop and brings in the panel. While the list scrolls, DelegateReqJoinListMove switches items
 * on or off as they cross the visible band and collects the visible ones, and Update asks those
 * for their images once scrolling stops. HideAfter undoes the show, calls m_delegateClose,
 * destroys the object and clears the static instance so Instantiate builds a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGuildReqJoinListCamera : MonoBehaviour, IPopupCamera
{
	//GUILD
	[SerializeField] public UIPanel m_panel;
	[SerializeField] public SpriteRoot m_imgBlack;
	[SerializeField] public UIScrollList m_ReqJoin_ScrollList;
	[SerializeField] public GameObject m_scrollBar;

	/// <summary>
	/// Defaults to an empty delegate, and both hide paths call it after dismissing the panel.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate() { };

	public delegate void DelegateCommand(PopupGuildReqJoinListCamera popup, bool yes);
	public delegate void DelegateHide(PopupGuildReqJoinListCamera popup);
	public DelegateCommand m_delegateCommand = delegate(PopupGuildReqJoinListCamera popup, bool yes) { };

	bool m_bBlockDeviceInput;

	/// <summary>
	/// Single live popup returned by Instantiate; HideAfter sets it back to null.
	/// </summary>
	public static PopupGuildReqJoinListCamera m_PopupGuildReqJoinList;

	/// <summary>
	/// Lets Show run only once until HideAfter resets it.
	/// </summary>
	bool m_bShow; //지금 show된 상태인지 아닌지

	List<GameObject> m_ReqJoinlistItem = new List<GameObject>();

	/// <summary>
	/// Holds every built item in list order and is rebuilt by InitReqJoinList.
	/// </summary>
	List<PopupScrollItem> m_realReqJoinItems = new List<PopupScrollItem>(); //진짜 아이템
	/// <summary>
	/// Refilled on every scroll move and drained by Update once scrolling has stopped.
	/// </summary>
	List<PopupScrollItem> m_showReqJoinItems = new List<PopupScrollItem>(); //보여야 할 아이템

	/// <summary>
	/// Starts at -1 so the first count comparison in UpdateReqJoinList differs from any nonnegative
	/// count and the list gets built.
	/// </summary>
	int m_iTotalReadyCount = -1;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public class PopupScrollItem
	{
		public PopupGuildReqJoinItem m_script;
		public GameObject m_gameObj;
		/// <summary>
		/// Sentinel far outside the visible band. Items past the fifth keep it, so they count as
		/// outside and become active only when a scroll brings them into the band.
		/// </summary>
		public float m_fOldY = -9999.0f;
	}

	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Full show gives v = 1 and alpha 0.5, so the backdrop never goes fully opaque.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	public Camera GetCamera() { return GetComponent<Camera>(); }

	//BackKey
	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape"); }
		// Back key does nothing while SetBlockDeviceInput(true) is in effect.
		if (!m_bBlockDeviceInput)
		{
			OnClose();
		}
	}

	//============================================================
	//============================================================

	//============================================================
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		// 0.2 second fade; HideJust starts the backdrop hidden with no animation.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_ReqJoin_ScrollList.m_delegateMove = DelegateReqJoinListMove;
	}

	//============================================================
	void Start()
	{
		InitText();
	}

	void InitText()
	{
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_HEAD_WhiteBG/0_TEXT_TITLE", "#GUILD_REQJOIN_LIST", true, true);
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/02_BG_Guild_ReqJoin_list/Text_Desc", "#GUILD_REQJOIN_LIST_EXP", true, true);
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonClose", true, true);
	}

	//============================================================
	void Update()
	{
		m_aniBlack.Update();

		// Images are requested only after scrolling stops, and the list is cleared so each visible
		// item is asked once per stop.
		if (m_ReqJoin_ScrollList.IsScrolling == false)
		{
			foreach (PopupScrollItem popupScrollItem in m_showReqJoinItems)
			{
				popupScrollItem.m_script.RequestImage();
			}
			m_showReqJoinItems.Clear();
		}
	}

	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	public void Show()
	{
		if (m_bShow)
			return;
		m_bShow = true;
		UIManager.instance.UnlockInput();
		// The list update happens at once inside ShowAfter; only the on-screen steps wait 0.01
		// seconds.
		Show(0.01f);
	}

	//============================================================
	public void Show(float delay)
	{
		StartCoroutine(ShowAfter(delay));
	}

	/// <summary>
	/// Same on-screen steps as ShowAfter, but with no list rebuild, no delay and no sound.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);

		m_aniBlack.Show(true);

		m_panel.BringIn();
	}

	//============================================================
	public void HideForce()
	{
		// Synchronous form of HideAfter that destroys the object at once with DestroyImmediate.
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateClose != null)
			m_delegateClose();

		DestroyImmediate(gameObject);
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	/// <summary>
	/// Rebuilds every item from scratch. iCount counts only request members, so the first five (0
	/// to 4) stay visible with their real Y. Later ones are deactivated and turn the scroll bar on.
	/// Example: with seven requests, items 5 and 6 start hidden and the bar is shown.
	/// </summary>
	void InitReqJoinList()
	{
		if(GuildInfo.Data != null && m_ReqJoin_ScrollList != null)
		{
			GameObject obj = Resources.Load("UI/PopupPanel/PopupGuildReqJoinItem") as GameObject;
			m_realReqJoinItems.Clear();
			m_showReqJoinItems.Clear();
			m_ReqJoin_ScrollList.ClearList(true);
			int iCount = 0;
			for(int i = 0; i < GuildInfo.Data.m_listMember.Count; ++i)
			{
				FishingGuildMember guildMember = GuildInfo.Data.m_listMember[i];
				if(guildMember == null)
				{
					if (D.L) { Debug.LogError("Error ( guildMember == null ) i = " + i); }
					continue;
				}

				if(guildMember.m_iGrade != GuildInfo.GRADE_REQ)
					continue;

				IUIListObject iData = m_ReqJoin_ScrollList.CreateItem(obj);
				// The name uses the member index i, not the item index iCount.
				iData.gameObject.name = i.ToString() + "_PopupGuildReqJoinItem";
				PopupGuildReqJoinItem script = iData.gameObject.GetComponent<PopupGuildReqJoinItem>();
				script.Set(iCount, guildMember, OnDetailInfo);
				PopupScrollItem scrollItem = new PopupScrollItem();
				scrollItem.m_script = script;
				scrollItem.m_gameObj = iData.gameObject;
				if(iCount <= 4)
					scrollItem.m_fOldY = iData.gameObject.transform.position.y;
				m_realReqJoinItems.Add(scrollItem);

				if(iCount > 4)
				{
					scrollItem.m_gameObj.SetActive(false);
					m_scrollBar.SetActive(true);
				}
				else 
				{
					m_scrollBar.SetActive(false);
				}

				++iCount;
			}

			// Returns the rebuilt list to its top.
			m_ReqJoin_ScrollList.ScrollPosition = 0;
		}

		// Becomes 0 when guild data or the scroll list is missing.
		m_iTotalReadyCount = m_realReqJoinItems.Count;

	 	// The description text is hidden once at least one request exists.
	 	if(m_realReqJoinItems.Count > 0)
			UnityUtil.SetChildObjActive(transform, "PopupMainPanel/02_BG_Guild_ReqJoin_list/Text_Desc", false);	
	}

	void OnToolTipPress01()
	{
		 SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		GameObject objRef = UnityUtil.GetChildObjGameObj(transform, "PopupMainPanel/01_BTN_ToolTip");
		if(objRef == null) return;
		string strValue = Localization.Get("#GUILD_REQJOIN_EXP");
		GParticleCamera.ShowToolTip(strValue, objRef.transform, TextAnchor.MiddleRight);
	}

	void UpdateReqJoinList()
	{
		// Compares the last known request count with a fresh count and rebuilds only on a change,
		// clearing the new-request event first.
		int iTotalCount = m_iTotalReadyCount;
		m_iTotalReadyCount = GuildInfo.GetGradeMemberCount(GuildInfo.Data, GuildInfo.GRADE_REQ);
		if(iTotalCount == m_iTotalReadyCount)
			return; 

	// new event off
		GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.USER_REQ);

		InitReqJoinList();
	}

	void OnDetailInfo(PopupGuildReqJoinItem info)
	{
		// Items without member data cannot open a detail popup.
		if(info == null || info.Data == null)
			return;

		PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
		if (popup != null)
		{
			popup.Init(PopupUserInfoCamera.UIType.GuildJoinProc);
			popup.Show(info.Data.m_strHubID, info.Data.m_nHubUID);
			// Whether the request is allowed or refused, the user popup closes and the request
			// count is checked again.
			popup.m_delGuildMemberJoinProc = delegate(bool bAllow)
			{
				popup.Hide();

				UpdateReqJoinList();
			};
		}
	}


	//============================================================
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	//============================================================
	//============================================================
	//============================================================

	IEnumerator ShowAfter(float delay)
	{
		// Runs before the delay, so the list is already built when the panel appears.
		UpdateReqJoinList();
		yield return new WaitForSeconds(delay);

		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);

		m_aniBlack.Show(true);

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	//============================================================
	IEnumerator HideAfter()
	{
		// Waits one frame before popping and destroying.
		yield return null;

		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateClose != null)
			m_delegateClose();

		Destroy(gameObject);

		m_PopupGuildReqJoinList = null;
		m_bShow = false;	
	}
	//============================================================

	public static PopupGuildReqJoinListCamera Instantiate()
    {
		// Reuses the live popup; only when none exists is the prefab loaded and created.
		if (null == m_PopupGuildReqJoinList)
        {
			Object prefab = Resources.Load("UI/PopupPanel/PopupGuildReqJoinListCamera");
			if (null == prefab)
            {
                if (D.L) { Debug.LogError("Resources.Load(PopupGuildReqJoinListCamera) fail"); }
				return null;
            }

			GameObject objPopupGuildReqJoinListCamera = Instantiate(prefab) as GameObject;
			m_PopupGuildReqJoinList = objPopupGuildReqJoinListCamera.GetComponent<PopupGuildReqJoinListCamera>();
			if (null == m_PopupGuildReqJoinList)
            {
                if (D.L) { Debug.LogError("Resources.Load(PopupGuildReqJoinListCamera) -> GetComponent<PopupGuildReqJoinListCamera>() fail"); }
				// Drops an object that lacks this component so that no broken popup is kept.
				Destroy(objPopupGuildReqJoinListCamera);
				return null;
			}
		}

		return m_PopupGuildReqJoinList;
	}

	//---------------------------------------------

	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}

	/// <summary>
	/// Visible band is the list centre plus or minus half the viewable height, widened by 10.5.
	/// Example: list at y = 0 with a viewable height of 100 gives a band from -60.5 to 60.5.
	/// </summary>
	void DelegateReqJoinListMove()
	{
		float fAddHeight = 10.5f;
		float fViewSize = m_ReqJoin_ScrollList.viewableArea.y / 2.0f;
		float fUpperList = m_ReqJoin_ScrollList.transform.position.y + fViewSize + fAddHeight;
		float fLowerList = m_ReqJoin_ScrollList.transform.position.y - fViewSize - fAddHeight;

		m_showReqJoinItems.Clear();

		foreach (PopupScrollItem popupScrollItem in m_realReqJoinItems)
		{
			float fNowY = popupScrollItem.m_gameObj.transform.position.y;
			float fOldY = popupScrollItem.m_fOldY;
			// Stores this position as the "old" value for the next move.
			popupScrollItem.m_fOldY = fNowY;

			bool bNow = fNowY > fUpperList || fNowY < fLowerList;
			bool bOld = fOldY > fUpperList || fOldY < fLowerList;

			// SetActive is called only when an item crosses the band edge.
			if (bNow != bOld)
			{
				if (bNow)
				{
					popupScrollItem.m_gameObj.SetActive(false);
				}
				else
				{
					popupScrollItem.m_gameObj.SetActive(true);
				}
			}

			// Every item inside the band is queued, whether it just entered or was already inside.
			if (bNow == false)
				m_showReqJoinItems.Add(popupScrollItem);
		}
	}
}
