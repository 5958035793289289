/*
 * Opens a guild storage popup that lists guild gold-give log entries in a scroll list. Show sends
 * a FishingReqGuildLog request under a loading indicator, with m_bShow guarding against a second
 * open. If the request succeeds and the member grade is high enough, Show(delay) runs ShowAfter,
 * which rebuilds the list from GuildInfo.Data.m_listGuildLogInfoStorage, pushes the camera and
 * fades in. Instantiate keeps a single live instance in the static m_PopupGuildStorage, and
 * HideAfter clears it. DelegateMove runs whenever the scroll list moves and hides rows that fall
 * outside the viewable band.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;	// List

/*
    길드 창고 보관함 팝업
*/
public class PopupGuildStorageCamera : MonoBehaviour, IPopupCamera
{
	//====================================
	// multi call, can't multi call
	//====================================

	public delegate void DelegateCommand(PopupGuildStorageCamera popup, bool yes);
	public delegate void		DelegateHide(PopupGuildStorageCamera popup);

	//============================================
	// single call, auto release, after hide
	//============================================

	public UIPanel 			m_panel = null;
	
	public SpriteRoot		m_imgBlack = null;

	public Transform 		m_tmGuildGold = null;
	public Transform 		m_tmGuildPoint = null;

	public UIScrollList	m_Log_ScrollList;

	/// <summary>
	/// While true, OnEscape ignores escape. Only SetBlockDeviceInput changes it.
	/// </summary>
	private bool m_bBlockDeviceInput = false;
	public bool BlockDeviceInput
	{
		get { return m_bBlockDeviceInput; }
	}

	// track of how many log can view in scroll list
	private const int canViewLogItem = 8;
	/// <summary>
	/// Template for each log row. The scroll bar is hidden when there are fewer than canViewLogItem
	/// entries.
	/// </summary>
	public GameObject m_guildLogScrollItem;
	public GameObject m_guildLogScrollBar;

	/// <summary>
	/// The one shared instance: Instantiate sets it, HideAfter clears it.
	/// </summary>
	public static PopupGuildStorageCamera m_PopupGuildStorage = null;

	/// <summary>
	/// Blocks re-entry into Show while the request is in flight or the popup is open. It is reset
	/// on a failed request, on a too-low grade and in HideAfter.
	/// </summary>
	private bool m_bShow = false;

	/// <summary>
	/// Rows made by AddGuildLogMsg and walked by DelegateMove. ClearLogList empties it together
	/// with the scroll list.
	/// </summary>
	private List<GuildLogScrollItem> m_SyncItemList = new List<GuildLogScrollItem>();
	private BCryptList<FishingGuildLogInfo> m_logDataList = new BCryptList<FishingGuildLogInfo>();
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate(){};
	public PopupGuildStorageCamera.DelegateCommand m_delegateCommand = delegate(PopupGuildStorageCamera a, bool b){};

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Same fade as the other popups: v = 1 gives backdrop alpha 0.5, BeginShow resizes and
	/// activates the backdrop, and EndHide deactivates it.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns the camera on this same GameObject.
	/// </summary>
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if(D.L)	D.debug.Log("OnEscape");

		if(!m_bBlockDeviceInput) OnClose();
	}

	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		// Built in Awake, so the backdrop animation already exists when any Show path runs.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start()
	{
		InitText();
	}

	/// <summary>
	/// Numbers use the {0:n0} format, so 1234567 shows as 1,234,567 under an English culture. Gold
	/// is only written when GuildInfo.Data exists, but the member's guild point is always written.
	/// </summary>
	void InitText()
	{
		// base member
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_HEAD_WhiteBG/0_TEXT_TITLE", "#GUILD_STORAGE", true, true);
		
		// contribution
		if(null != GuildInfo.Data)
		{
			UnityUtil.SetChildObjText(transform, "PopupMainPanel/3_Guild_Gold_Info/Text_GuildGold", string.Format("{0:n0}", GuildInfo.Data.m_nGold), false, false);
		}

		//  user guild point
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/4_Guild_Point_Info/Text_GuildPoint", string.Format("{0:n0}", UserInfo.Data.m_iGuildPoint), false, false);
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	// multi & cleanup popup call
	public void Show()
	{
		if(m_bShow) return;
		m_bShow = true;

		UIManager.instance.UnlockInput();		// m_btnMemberItem.OnClick()에서 락을 건 후 실행된다.

		// The loading indicator is hidden first thing in the callback, on every path.
		PluginManager.Instance.ShowLoading();

		FishingReqGuildLog req = new FishingReqGuildLog();		
		PhpManager.Instance.SendRequest(req, delegate(FishingResGuildLog res)
		{
			PluginManager.Instance.HideLoading();

			if(res.IsReturnFail)
			{
				if(D.L)	D.debug.LogError("FishingReqGuildCreate fail");
				m_bShow = false;
				return;
			}

			// Opens only for members whose grade is above GRADE_REQ and only when guild data is
			// present. Otherwise the flag is reset so a later Show can retry.
			if(GuildInfo.GetMyMemberGrade() <= GuildInfo.GRADE_REQ || GuildInfo.Data == null)
			{
				if(D.L)	D.debug.LogError("Error GuildInfo.GetMyMemberGrade() = "+GuildInfo.GetMyMemberGrade()+" <= GuildInfo.GRADE_REQ || GuildInfo.Data == null ");
				m_bShow = false;
				return;
			}

			Show(0.01f);
		});
	}
		
	/// <summary>
	/// Skips the server request and the m_bShow guard, and goes straight to building and showing
	/// the list.
	/// </summary>
	public void Show(float delay)
	{
		StartCoroutine(ShowAfter(delay));
	}

	/// <summary>
	/// Shows immediately, with no log rebuild, delay or sound.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);

		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	/// <summary>
	/// Hides synchronously and uses DestroyImmediate, so the object is gone before this call
	/// returns.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if(m_delegateClose != null)
		{
			m_delegateClose();
		}

		DestroyImmediate(gameObject);
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Rebuilds the rows from the stored log list on every show, so old rows never pile up.
	/// </summary>
	IEnumerator ShowAfter(float delay)
	{
		ClearLogList();
		// NetInfo
		if(null != GuildInfo.Data)
		{
			for(int i=0;i<GuildInfo.Data.m_listGuildLogInfoStorage.Count;i++)
			{
				FishingGuildLogInfo loginfo = GuildInfo.Data.m_listGuildLogInfoStorage[i];
				AddGuildLogMsg(loginfo);
			}	
		}

		// With 5 entries the bar is hidden. With 8 or more it stays active.
		if(GuildInfo.Data.m_listGuildLogInfoStorage.Count < canViewLogItem)
		{
			m_guildLogScrollBar.SetActive(false);
		}

		m_Log_ScrollList.m_delegateMove = this.DelegateMove;
		// Called once right away so rows outside the view start hidden before any scrolling.
		DelegateMove();	// first move

		yield return new WaitForSeconds(delay);
		
		// ScrollList!
		m_Log_ScrollList.RepositionItems();

		PopupCameraManager.Push(this, GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		
		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		yield return null;

		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if(m_delegateClose != null)
		{
			m_delegateClose();
		}

		GameObject.Destroy(gameObject);

		// Cleared after Destroy is scheduled, so the next Instantiate builds a new popup and a new
		// Show is accepted.
		m_PopupGuildStorage = null;
		m_bShow = false;
	}


	/// <summary>
	/// Returns the existing instance when one is alive and loads the prefab only when none is.
	/// </summary>
	public static PopupGuildStorageCamera Instantiate()
	{
		if(m_PopupGuildStorage == null)
		{
			Object prefab = Resources.Load("UI/PopupPanel/PopupGuildStorageCamera");

			if(null == prefab)
			{
				if(D.L)	D.debug.LogError("Resources.Load(PopupGuildStorageCamera) fail");
				return null;
			}

			GameObject goPopup = Object.Instantiate(prefab) as GameObject;

			m_PopupGuildStorage = goPopup.GetComponent<PopupGuildStorageCamera>();

			if(null == m_PopupGuildStorage)
			{
				if(D.L)	D.debug.LogError("Resources.Load(PopupGuildStorageCamera) -> GetComponent<PopupGuildStorageCamera>() fail");

				Object.Destroy(goPopup);
				return null;
			}
		}
		
		return m_PopupGuildStorage;
	}
	
	/// <summary>
	/// Accepts a position inside a vertical band centred on the list, half the viewable height each
	/// way. For a list at y 0 with viewable height 200, y from -100 to 100 passes, bounds included.
	/// </summary>
	public bool CheckScrollListArea(Vector3 vItemWorldPos)
	{
		if(m_Log_ScrollList == null)
		{
			if(D.L) D.debug.LogError("Error! m_list is null!");
			return false;
		}

		float r = m_Log_ScrollList.viewableArea.y * 0.5f;

		float top = m_Log_ScrollList.transform.position.y + r;
		float bottom = m_Log_ScrollList.transform.position.y - r;
		
		if(vItemWorldPos.y > top)	return false;
		if(vItemWorldPos.y < bottom) return false;

		return true;
	}

	private void ClearLogList()
	{
		m_SyncItemList.Clear();
		m_Log_ScrollList.ClearList(true); 
	}

	/// <summary>
	/// Rows inside the band go to Show_NoInput, which shows them without taking input. Rows outside
	/// go to Hide, and every row's clipping is refreshed.
	/// </summary>
	private void DelegateMove()
	{
		foreach(GuildLogScrollItem iter in m_SyncItemList)
		{
			if(CheckScrollListArea(iter.transform.position) == false)
			{
				UnityUtil.SetLayerRecursively(iter.transform, UnityLayer.Hide);
			}
			else
			{
				UnityUtil.SetLayerRecursively(iter.transform, UnityLayer.Show_NoInput);
			}
			iter.SetClippingArea(m_Log_ScrollList);
			iter.UpdateClipping();
		}
	}

	/// <summary>
	/// Each row reads "MM-dd HH:mm" (taken from m_iLeftTime), a space and the gold-give text built
	/// from m_strHubID and m_iOption1. Clicking a row only logs.
	/// </summary>
	private void AddGuildLogMsg(FishingGuildLogInfo info)
	{
		string logStr = string.Empty;
		
		GuildLogScrollItem.DelegateClickMsg func = delegate()
		{
			if(D.L) D.debug.Log("click log item");
			
		};

		string dateTimeStr = UnityUtil.GetLeftTimeDate(info.m_iLeftTime).ToString(@"MM-dd HH:mm");

		{
			logStr = RichTextMakeHelper.MakeGuildGoldGiveLog(info.m_strHubID, info.m_iOption1);
		}
		
		// ScrollList
		IUIObject obj = m_Log_ScrollList.CreateItem(m_guildLogScrollItem);
		GuildLogScrollItem logSyncItem = obj.gameObject.GetComponent<GuildLogScrollItem>();
		
		float width = 2f;

		// The row width passed is the list's viewable width plus 10.
		logSyncItem.Init(dateTimeStr + " " + logStr, func, width, (int)m_Log_ScrollList.viewableArea.x + 10);

		logSyncItem.SetClippingArea(m_Log_ScrollList);
		logSyncItem.UpdateClipping();

		m_SyncItemList.Add(logSyncItem);
	}

	/// <summary>
	/// Opens the guild-gold tooltip offset to the left of its icon.
	/// </summary>
	private void OnTooltipGuildGold()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowPositionToolTip_GuildGold(m_tmGuildGold, new Vector3(-10f, 0f, -3f), TextAnchor.UpperLeft, true);
	}

	/// <summary>
	/// Opens the guild-point tooltip offset to the right of its icon.
	/// </summary>
	private void OnTooltipGuildPoint()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowPositionToolTip_GuildPoint(m_tmGuildPoint, new Vector3(9f, 0f, -3f), TextAnchor.UpperCenter, true);
	}
} // class PopupGuildStorageCamera : MonoBehaviour
