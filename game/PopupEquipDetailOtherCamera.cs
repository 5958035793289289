/*
 * Shows a detail popup for one fishing equipment item. The item is either one of the player's own
 * items, looked up by UID, or a rod, reel or line taken from another player's battle info. One of
 * the Init overloads must run before Show, since UpdateUI reads the stored UID or built item.
 * UpdateUI turns that item into ShopItemData, fills one list entry, up to five rod-option rows and
 * the icon. Show pushes the popup, fades in a black backdrop and then brings the panel in; closing
 * does the reverse and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEquipDetailOtherCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Matches the panel's dismiss animation, so HideAfter waits this long before fading the
	/// backdrop.
	/// </summary>
	public const float PanelAnimationTime = 0.3f;

	public GameObject m_prefabContents;
	public SpriteRoot m_imgBlack = null;
	public UIPanel m_panel = null;
	private PopupShopV7Contents2 m_contents = null;

	public UIButton m_btnClose;
	public UIButton m_btnClose_bottom;

	// 장비 이름 표시하는 영역
	public SpriteRoot m_imgIcon;
	public SpriteRoot m_imgIconOutline;
	public UIScrollList m_list;

	public SpriteText m_textName;

	public GameObject m_goRodOption;

	private long m_nItemUID;
	private FishingItem m_itemInfo;

	private ShopItemData m_data;

	private GameObject m_goIcon;

	public enum ItemType { None = -1, Rod, Reel, Line, Lure, Booster }

	/// <summary>
	/// Cached icon path; UpdateUI reloads the icon only when ShopItemData reports a different path.
	/// </summary>
	private string m_strIcon = string.Empty;
	private ItemType m_eItemType = ItemType.None;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private bool m_show;
	
	private PopupRodOptionItem[] m_arrRodOption; // 표시되는 옵션 UI
	private List<RodOptionValue> m_listRodOption; // 옵션 정보

	/// <summary>
	/// When this is non-null, UpdateUI shows m_itemInfo instead of looking the UID up in UserInfo.
	/// </summary>
	private FishingBattleInfo m_battleData;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		OnClose();
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnClose_bottom.Transitions = UnityUtil.DefaultButtonAnimation();

		// Builds five option rows by cloning the template under the template's own parent, all
		// hidden until UpdateUI fills them.
		m_arrRodOption = new PopupRodOptionItem[5];
		for (int i = 0; i < m_arrRodOption.Length; i++)
		{
			GameObject objOption = Instantiate(m_goRodOption);
			m_arrRodOption[i] = new PopupRodOptionItem(objOption, i, false);
			m_arrRodOption[i].m_tm.parent = m_goRodOption.transform.parent;
			m_arrRodOption[i].Show(false);

			Vector3 pos = m_goRodOption.transform.localPosition;
			// Each row sits 7 units below the previous one, so row 0 is at the template's y and
			// row 4 is 28 lower.
			pos.y -= i * 7;
			objOption.transform.localPosition = pos;
		}
		// The template is only a source for clones, so it is switched off after cloning.
		m_goRodOption.SetActive(false);
	}

	void Start()
	{
		UnityUtil.SetButtonScript(this);
		m_btnClose_bottom.LocalizedText = "#ButtonOK";

		// The backdrop's alpha is half the animation value, so a fully shown backdrop is 50%
		// opaque.
		m_aniBlack = new TimeAnimation(0.2f, delegate(float v, TimeAnimation.Ani ani)
		{
			m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

			switch (ani)
			{
			case TimeAnimation.Ani.BeginShow:
				// On show, the backdrop is stretched to 1.1 times full size and recentred so it
				// covers the whole screen.
				UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			    m_imgBlack.gameObject.SetActive(true);
				Vector3 pos = m_imgBlack.transform.localPosition;
				pos.x = pos.y = 0f;
				m_imgBlack.transform.localPosition = pos;
				break;
			case TimeAnimation.Ani.EndHide:
				m_imgBlack.gameObject.SetActive(false);
				break;
			}
		});
		// Starts hidden so the first Show fades in from nothing.
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	public void Init(long nItemUID)
	{
		// m_battleData stays unset here, so UpdateUI treats the UID as the player's own item.
		m_nItemUID = nItemUID;
		UpdateUI();
	}

	public void Init(FishingBattleInfo battleData, ItemType eType)
	{
		m_battleData = battleData;
		m_eItemType = eType;

		string strItemId = null;
		string strAttr = null;
		int iUpgrade = 0;

		// A rod or reel copies its id, attribute and upgrade; a line carries only an id, so attr
		// stays null and upgrade stays 0. Any other type only logs an error and leaves the id
		// null.
		switch (m_eItemType)
		{
			case ItemType.Rod:
				strItemId = m_battleData.rod_id;
				strAttr = m_battleData.rod_attr;
				iUpgrade = m_battleData.rod_up;
				break;
			case ItemType.Reel:
				strItemId = m_battleData.reel_id;
				strAttr = m_battleData.reel_attr;
				iUpgrade = m_battleData.reel_up;
				break;
			case ItemType.Line:
				strItemId = m_battleData.line_id;
				break;
			default:
				DebugUtil.LogError("Unknown type error.");
				break;
		}

		m_itemInfo = new FishingItem();
		m_itemInfo.m_strItemID = strItemId;
		m_itemInfo.m_strAttr = strAttr;
		m_itemInfo.m_iUpgrade = iUpgrade;

		UpdateUI();
	}

	public void Show()
	{
		UpdateUI();

		StartCoroutine(ShowAfter());
	}

	private void OnClose()
	{
		PluginManager.LockInputTimer(0.5f);

		if (D.L) UnityEngine.Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();

		StartCoroutine(HideAfter());
	}

	private void UpdateUI()
	{
		FishingItem itemInfo = null;

		// The source is chosen by whether battle data was given, not by which Init ran last.
		if (m_battleData != null)	// 낚시터에서 SendInfo 에서 전해주는 장비일 경우
		{
			itemInfo = m_itemInfo;
		}
		else	// 내 장비일 경우
		{
			itemInfo = UserInfo.Instance.GetItem(m_nItemUID);
		}

		m_data = ShopItemData.Create(itemInfo.m_strItemID);
		m_data.UpdateMyItem(itemInfo);
		bool bRod = (m_data.m_category == Category.Rod);
		bool bReel = (m_data.m_category == Category.Reel);
		bool bLure = (m_data.m_category == Category.Lure);
		bool bLine = (m_data.m_category == Category.Line);
		bool bCash = (m_data.m_iCashPrice != 0);
		bool bGold = (m_data.m_iGoldPrice != 0);

		// The list is cleared first, so repeated calls (Init, then Show) leave exactly one
		// contents entry.
		m_list.ClearList(true);
		IUIListObject io = m_list.CreateItem(m_prefabContents);

		m_contents = io.gameObject.GetComponent<PopupShopV7Contents2>();
		m_contents.SetShowDurationCount(false);
		m_contents.Set(m_data, Box.MyKit);

		List<SpriteText> listText = new List<SpriteText>();

		// Rows beyond the parsed option count are hidden. If there are more than five options,
		// only the first five are shown because the loop stops at the array length.
		m_listRodOption = GameData.ParsingRodOption(m_data.m_strRodOption);
		for (int i = 0; i < m_arrRodOption.Length; i++)
		{
			if (i < m_listRodOption.Count)
			{
				m_arrRodOption[i].Set(m_listRodOption[i], this);
				m_arrRodOption[i].Show(true);
				m_arrRodOption[i].PlayReady();
				m_arrRodOption[i].Play(1.0f);
				listText.Add(m_arrRodOption[i].m_text);
			}
			else
			{
				m_arrRodOption[i].Show(false);
			}
		}

		// All visible option texts are resized together, starting from the first row's character
		// size, so they share one size.
		if (listText.Count > 0)
		{
			SpriteText[] arr = listText.ToArray();
			float fSize = listText[0].characterSize;
			Localization.ResizeToSinglelineLocalizeText(arr, fSize);
		}

		if (m_strIcon != m_data.m_strIconPath)
		{
			if (m_goIcon != null)
			{
				Destroy(m_goIcon);
				m_goIcon = null;
			}

			// The path is stored even when loading fails, so a missing icon is not retried until
			// the path changes.
			m_strIcon = m_data.m_strIconPath;

			Object objWant = Resources.Load(m_data.m_strIconPath);
			if (objWant == null)
			{
				if (D.L) UnityEngine.Debug.LogError("PopupEquipDetailOtherCamera fail: load icon, path=" + m_data.m_strIconPath);
			}
			else
			{
				m_goIcon = Instantiate(objWant) as GameObject;
				m_goIcon.transform.parent = m_imgIcon.transform;
				m_goIcon.transform.localPosition = new Vector3(0, 0, -0.5f);
				m_goIcon.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
				m_goIcon.layer = UnityLayer.Show_NoInput;
				UnityUtil.ResizeIcon(m_goIcon, 24);
			}
		}
		// The outline colour follows the item's grade on every refresh, even when the icon is
		// reused.
		m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(m_data.m_iGrade);
		m_textName.LocalizedText = m_data.m_strName;
	}

	private IEnumerator ShowAfter()
	{
		// The popup is pushed to the manager before the one-frame wait, so escape is routed here
		// right away.
		PopupCameraManager.Push(this, GetType().ToString());
		yield return null;

		m_aniBlack.Show(true);
		// The panel comes in only after the backdrop fade has finished.
		yield return new WaitForSeconds(m_aniBlack.Max);
		m_panel.BringIn();
	}

	private IEnumerator HideAfter()
	{
		// The popup is popped before any animation runs, so further escape presses no longer reach
		// it.
		PopupCameraManager.Pop(this);
		yield return null;

		m_panel.Dismiss();
		yield return new WaitForSeconds(PanelAnimationTime);

		m_aniBlack.Show(false);
		yield return new WaitForSeconds(m_aniBlack.Max);

		// The object is destroyed only after both the panel dismiss and the backdrop fade have had
		// their time.
		Destroy(gameObject);
	}

	private void Popup_BuyFail_NotEnoughGold()
	{
	    // Offers a yes/no prompt that opens the gold shop when that shop is enabled; otherwise it
	    // shows a plain message.
	    if (PopupCashV2Camera.EnableGoldShop)
	    {
	        PopupCamera popupFail = PopupCamera.Instantiate();
	        popupFail.m_delegateHide = delegate(PopupCamera a) { };
	        popupFail.m_delegateCommand = delegate(PopupCamera popup, bool yes)
	        {
	            popupFail.Hide();

	            if (yes)
	            {
	                PopupCashV2Camera popupGoldShop = PopupCashV2Camera.InstantiateGoldShop();
	                popupGoldShop.m_delegateClose = delegate { };
                    popupGoldShop.Show();
	            }
	        };

	        popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
	        popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
	        popupFail.Show();
	    }
	    else
	    {
	        PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
	    }
	}

	/// <summary>
	/// Closes the prompt first and opens the in-app cash shop only on yes.
	/// </summary>
	private void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();

		if (yes)
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	private void Popup_BuyFail_NotEnoughCash()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_delegateHide = delegate(PopupCamera a) { };
		popupFail.m_delegateCommand = DelegatePopupGetMoreCash;

		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popupFail.Show();
	}

	private void Popup_BuyFail()
	{
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail";
		popupFail.m_delegateHide = delegate(PopupCamera a) { };
		popupFail.m_delegateCommand = delegate(PopupCamera a, bool b) { popupFail.Hide(); };
		popupFail.Show();
	}

	public static PopupEquipDetailOtherCamera Instantiate()
	{
		Object objWant = Resources.Load("UI/PopupPanel/PopupEquipDetailOtherCamera");
		if (null == objWant)
		{
			if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupEquipDetailOtherCamera) fail");
			return null;
		}

		// Layers are set on the whole hierarchy so every child receives input. If the component is
		// missing, the clone is destroyed and null is returned.
		GameObject goDlg = Instantiate(objWant) as GameObject;
		UnityUtil.SetLayerRecursively(goDlg, UnityLayer.Show_Input);

		PopupEquipDetailOtherCamera p = goDlg.GetComponent<PopupEquipDetailOtherCamera>();
		if (null == p)
		{
			if (D.L) UnityEngine.Debug.LogError("Resources.Load(PopupEquipDetailOtherCamera) -> GetComponent<PopupEquipDetailOtherCamera>() fail");
			Destroy(goDlg);
			return null;
		}
		return p;
	}

	/// <summary>
	/// Each tooltip handler is bound to a fixed row index and builds its localisation key from that
	/// row's option Key.
	/// </summary>
	void OnToopTip_0()
	{
		PopupRodOptionItem item = m_arrRodOption[0];

		string desc = "#S7_Tooltip_Option_" + item.Key;
		GParticleCamera.ShowToolTip(desc, item.m_btn.transform, TextAnchor.LowerRight);
	}

	void OnToopTip_1()
	{
		PopupRodOptionItem item = m_arrRodOption[1];

		string desc = "#S7_Tooltip_Option_" + item.Key;
		GParticleCamera.ShowToolTip(desc, item.m_btn.transform, TextAnchor.LowerRight);
	}

	void OnToopTip_2()
	{
		PopupRodOptionItem item = m_arrRodOption[2];

		string desc = "#S7_Tooltip_Option_" + item.Key;
		GParticleCamera.ShowToolTip(desc, item.m_btn.transform, TextAnchor.LowerRight);
	}

	void OnToopTip_3()
	{
		PopupRodOptionItem item = m_arrRodOption[3];

		string desc = "#S7_Tooltip_Option_" + item.Key;
		GParticleCamera.ShowToolTip(desc, item.m_btn.transform, TextAnchor.LowerRight);
	}

	void OnToopTip_4()
	{
		PopupRodOptionItem item = m_arrRodOption[4];

		string desc = "#S7_Tooltip_Option_" + item.Key;
		GParticleCamera.ShowToolTip(desc, item.m_btn.transform, TextAnchor.LowerRight);
	}
}
