/*
 * Shows a popup for unlocking the next guild shop level. Init reads the current unlock level from
 * GuildInfo, loads that level's unlock data and lays out one of two views: a master view, whose OK
 * button shows the price and starts the unlock, or a normal view, whose OK button only closes.
 * Init returns false and skips the layout when that data is missing, and it must run before Show
 * because Show lists the items of m_iNextShopLevel. Show fills the scroll list with each
 * GuildShopData at the next level, then a coroutine pushes the popup onto PopupCameraManager and
 * fades the backdrop in. Confirming the unlock checks the guild level, sends the request and, if
 * the reply is not a failure, runs the delegate given to SetUnlockAfter.
 */
using UnityEngine;

/// <summary>
/// 설비소 해금.
/// </summary>
public class PopupShopUnlockCamera : MonoBehaviour, IPopupCamera
{
	public Camera					m_camera;
	public UIPanel					m_panel;
	public UIButton					m_btnClose;
	public UIButton					m_btnOK;

	public SpriteRoot				m_imgBlack;
	public SpriteText				m_textTitle;
	public SpriteText				m_textDesc;

	public GameObject				m_objIconPoint;

	public UIScrollList				m_sclItem;

	public delegate void			DelegateUnlockAfter();
	/// <summary>
	/// Starts as a no-op lambda, so the success callback in SendReqShopUnlock can call it even if
	/// SetUnlockAfter is never used.
	/// </summary>
	private DelegateUnlockAfter		m_delUnlockAfter	= () => {};

	/// <summary>
	/// Placeholder until Init builds the real 0.2 second fade; Update ticks it every frame.
	/// </summary>
	private TimeAnimation			m_aniBlack			= TimeAnimation.Empty;

	private int						m_iCurrShopLevel;
	private int						m_iNextShopLevel;
	/// <summary>
	/// Unlock data of the current level: its price, required guild level and shop level feed the
	/// button label, the confirm text and the request.
	/// </summary>
	private GuildUnlockData			m_currData;

	/// <summary>
	/// Set by the first OnUnlock; while it is non-null, further presses of the unlock button return
	/// early.
	/// </summary>
	private PopupCamera				m_popupConfirm		= null;

	private enum UIType : int
	{
		Master = 0,
		Normal,
	}

	/// <summary>
	/// Written by SetMasterGradeUI or SetNormalGradeUI to record which layout SetUI chose.
	/// </summary>
	private UIType					m_eUIType			= UIType.Normal;





	//################################################//
	#region IPopupCamera
	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		OnClose();
	}
	#endregion // IPopupCamera





	//################################################//
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Maps animation progress to at most half opacity, e.g. v = 0.6 gives alpha 0.3.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);

		if( TimeAnimation.Ani.BeginShow == ani )
		{
			// Before the fade-in starts, the backdrop is stretched to 1.1 times the full size and
			// activated; EndHide deactivates it so it stops drawing.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	//################################################//





	//################################################//
	void Start()
	{

	}

	void Update()
	{
		// Without this tick the fade never advances and DelegateAniBlack is never called.
		m_aniBlack.Update();
	}
	//################################################//





	//################################################//
	public bool Init()
	{
		m_aniBlack			= new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		// Puts the new fade straight into its hidden state, so the backdrop starts invisible.
		m_aniBlack.HideJust();

		m_iCurrShopLevel	= GuildInfo.Data.m_iUnlockLevel;				// 현재 상점 해금 상태.
		// E.g. a current level of 3 gives 4: the list and the title use level 4, while price and
		// requirement come from the level 3 data.
		m_iNextShopLevel	= m_iCurrShopLevel + 1;							// 해금 하려는 상점 레벨.
		m_currData			= GameData.GetGuildShopUnlockData(m_iCurrShopLevel);
		// Returns false before SetUI, leaving the buttons unconfigured, so a caller should not
		// Show after a false result.
		if( UnityUtil.IsNull("GetGuildShopUnlockData fail. level="+m_iCurrShopLevel, m_currData) )		return false;

		SetUI();

		return true;
	}

	/// <summary>
	/// 해금 후 취할 동작을 지정한다.
	/// </summary>
	public void SetUnlockAfter(DelegateUnlockAfter delUnlockAfter)
	{
		m_delUnlockAfter = delUnlockAfter;
	}

	public void Show()
	{
		//! 해금할 상점 리스트를 생성한다.
		Object res = Resources.Load("UI/PopupPanel/ItemInfoInList");
		if( UnityUtil.IsNull("ResLoad fail. ItemInfoInList", res) )			return;

		// A template clone that CreateItem copies from; it is destroyed once the list is built.
		GameObject cloneResBaseInList = Instantiate(res) as GameObject;
		if( UnityUtil.IsNull("Instantiate fail. ItemInfoInList", cloneResBaseInList) )		return;

		// Empties the list first, so it holds only the entries added below.
		m_sclItem.ClearList(true);
		foreach( GuildShopData data in GameData.ListGuildShop )
		{
			// Only shop entries of the level being unlocked are listed; the other levels are
			// skipped.
			if( data.m_iLevel == m_iNextShopLevel )
			{
				IUIListObject item = m_sclItem.CreateItem(cloneResBaseInList);
				// On failure it stops adding entries but still scans the list and destroys the
				// template.
				if( UnityUtil.IsNull("CreateItem fail. ItemInfoInList") )		break;

				ItemInfoInList script = item.gameObject.GetComponent<ItemInfoInList>();
				script.Init(data.m_strItemID, data.m_iItemCount, false, 0f);
			}
		}
		UnityUtil.ScanChildrenOfUIListItem(m_sclItem.gameObject);		// UIListItem 에 달려 있는 UIButton, UILabel 등 초기화.
		// The template is no longer needed once every entry has been created from it.
		Destroy(cloneResBaseInList);

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		// The popup leaves the manager at once, while the panel dismissal waits a frame in
		// HideAfter.
		PopupCameraManager.Pop(this);
		StartCoroutine(HideAfter());
	}

	private System.Collections.IEnumerator ShowAfter()
	{
		// Pushes before the one-frame wait, so the fade and panel slide start on the next frame.
		PopupCameraManager.Push(this, GetType().ToString());
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private System.Collections.IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		Destroy(gameObject);
	}

	private void SetUI()
	{
		// The OK button calls methods on this component by name; each layout below picks which
		// method.
		m_btnOK.scriptWithMethodToInvoke = this;

		if( GuildInfo.CanUpgradeShop() )
			SetMasterGradeUI();
		else
			SetNormalGradeUI();
	}

	private void SetMasterGradeUI()
	{
		m_eUIType = UIType.Master;

		m_objIconPoint.SetActive(true);
		m_btnClose.gameObject.SetActive(true);

		m_textTitle.LocalizedText	= Localization.Get("#GuildShopItemListBtn", m_iNextShopLevel);				// "%d 설비"
		m_textDesc.LocalizedText	= "#GuildShopUnlockDesc_Master";

		// Moves the OK label to x = 2 in the master layout; the normal layout resets it to 0.
		SetBtnTextPos(2f);

		m_btnOK.spriteText.Color	= ShopInfo.colorGold_TopBar;
		// The label is the formatted unlock price of the current level's data.
		m_btnOK.LocalizedText		= Localization.GetRealCurrency(m_currData.m_iUnlockPrice);
		// Bound by string, so renaming OnUnlock would silently break the button.
		m_btnOK.methodToInvoke		= "OnUnlock";
		m_btnClose.scriptWithMethodToInvoke	= this;
	}

	private void SetNormalGradeUI()
	{
		m_eUIType = UIType.Normal;

		m_objIconPoint.SetActive(false);
		m_btnClose.gameObject.SetActive(false);

		m_textTitle.LocalizedText	= Localization.Get("#GuildShopItemListBtn", m_iNextShopLevel);				// "%d 설비"
		m_textDesc.LocalizedText	= "#GuildShopUnlockDesc_Member";

		if(D.L) Debug.Log("m_textTitle text Level = " + m_iNextShopLevel);

		SetBtnTextPos(0f);

		m_btnOK.spriteText.Color	= Color.white;
		// In the normal layout the OK button only closes the popup.
		m_btnOK.methodToInvoke		= "OnClose";
		m_btnOK.LocalizedText		= "#ButtonOK";
	}

	private void SetBtnTextPos(float fX)
	{
		// Only x changes; y and z of the label's local position are kept.
		Transform tr = m_btnOK.spriteText.transform;
		Vector3 localPos = tr.localPosition;
		localPos.x = fX;
		tr.localPosition = localPos;
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	private void OnUnlock()
	{
		if( null != m_popupConfirm )		return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_popupConfirm		= PopupCamera.Instantiate();
		m_popupConfirm.m_textTitle.LocalizedText	= "#GuildShopUnlockTitle";
		string priceText	= Localization.GetRealCurrency(m_currData.m_iUnlockPrice);
		m_popupConfirm.m_textContents.LocalizedText	= Localization.Get("#GuildShopUnlockConfirm", priceText);
		// The confirm popup is hidden first, and only a yes answer sends the unlock.
		m_popupConfirm.m_delegateCommand	= ((PopupCamera popup, bool yes) =>
		{
			popup.Hide();
			if( yes )	SendReqShopUnlock();
		});

		m_popupConfirm.Show();
	}

	private void SendReqShopUnlock()
	{
		// 길드 레벨 체크.
		if( !IsUnlockLevel(m_currData.m_iGuildLevel) )
		{
			if(D.L) Debug.Log("low level! requireGuildLevel = "+m_currData.m_iGuildLevel + ", myGuildLevel = "+GuildInfo.Data.m_iLevel + ", guildShopLevel = "+GuildInfo.Data.m_iUnlockLevel);

			PopupCamera.InstantiateSimple("#ShopUnlockFail_LowGuildLv");
			return;
		}

		// 서버로 해금 요청.
		PluginManager.Instance.ShowLoading();
		// The loading indicator and input lock are released at the start of the response callback,
		// for both success and failure.
		UIManager.SafeLockInput();

		FishingReqGuildUnlockLevel msg			= new FishingReqGuildUnlockLevel();
		// Sends the shop level and price stored in the current-level unlock data.
		msg.m_iUnlockLevel						= m_currData.m_iShopLevel;
		msg.m_iUnlockPrice						= m_currData.m_iUnlockPrice;
		PhpManager.Instance.SendRequest(msg, (FishingResGuildUnlockLevel res) =>
		{
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();

			// 실패.
			if( res.IsReturnFail )
			{
				// On failure an error message is shown and the after-unlock delegate is not run.
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			// 해금 후 취할 동작을 실행한다.
			m_delUnlockAfter();
		});
	}

	private bool IsUnlockLevel(int iRequiredLevel)
	{
		// Inclusive comparison: guild level 5 meets a requirement of 5.
		if( GuildInfo.Data.m_iLevel >= iRequiredLevel )		return true;
		return false;
	}
	//################################################//





	//################################################//
	public static PopupShopUnlockCamera Instantiate()
	{
		// Loads the prefab, clones it and returns its component, or null on any failure; the clone
		// is destroyed if the component is missing. Callers then Init, optionally SetUnlockAfter,
		// and Show.
		Object res			= Resources.Load("UI/PopupPanel/PopupShopUnlockCamera");
		if( UnityUtil.IsNull("ResLoad fail. PopupShopUnlockCamera", res) )					return null;

		GameObject resClone = Instantiate(res) as GameObject;
		if( UnityUtil.IsNull("Instantiate fail. PopupShopUnlockCamera", resClone) )			return null;

		PopupShopUnlockCamera newPopup = resClone.GetComponent<PopupShopUnlockCamera>();
		if( UnityUtil.IsNull("GetComponent fail. PopupShopUnlockCamera", newPopup) )
		{
			Destroy(resClone);
			return null;
		}

		return newPopup;
	}
	//################################################//
}
