using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The shop / bag screen itself: its state, showing and hiding, the item list of the current box
/// and category, the detail panel and the preview models. PopupShopV7Camera.cs handles the detail
/// panel's actions (OnEvent) and PopupShopV7Camera.Buy.cs the buy, reset and model loading.
/// ShopInfo.Instance creates the screen from its prefab; Awake makes it the Instance.
/// </summary>
public partial class PopupShopV7Camera
{
	/// <summary>
	/// Actions of the detail panel, handled by OnEvent.
	/// </summary>
	public enum ShopEvent
	{
		DetailClose,
		DetailEquip,
		DetailBuyCash,
		DetailBuyGold,
		DetailGoShopUnlock,
		DetailBuyPoint,
		DetailBuyMore,
		DetailUpgrade,
		DetailSell,
		DetailRepair,
		DetailResetRodOption,
		DetailDisAssemble,
		DetailEvolution,
		DetailLock,
	}

	public delegate void DelegateHide();
	/// <summary>
	/// Runs when a buy request has ended, whether it was sent, cancelled or refused.
	/// </summary>
	public delegate void DelegateEventAfter();
	public delegate void DelegateCreateModelComplete(GameObject go);

	public static PopupShopV7Camera Instance = null;
	/// <summary>
	/// The same object as Instance, under the name the resolve popups use.
	/// </summary>
	public static PopupShopV7Camera m_instance = null;

	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public UIScrollList m_list;
	public GameObject m_prefabItem;
	public float m_fItemWidth = 20f;

	public PopupShopV7Detail m_detail;
	public PopupShopQuickSlot[] m_arrQuickSlot;

	/// <summary>
	/// The category tabs: entry i is the tab of TAB_CATEGORY[i], stacked downward from the first.
	/// </summary>
	public UIButton[] m_btnTab;
	public UIButton m_btnPearlBag;
	/// <summary>
	/// The Acc tab's page: the accessory's stats and their upgrade, shown in place of the item list.
	/// </summary>
	public PopupShopStatusDetail m_statusDetail;

	public SpriteRoot m_imgBottomBGFull;
	public SpriteRoot m_imgBottomBGRight;
	public SpriteRoot m_imgUpgradeEmpty;
	public SpriteRoot m_imgUpgradeFull;
	public SpriteRoot m_imgBlackUpgradeBottom;
	public SpriteRoot m_imgHeadShopOutlineTop;

	public ParticleSystem[] m_particleUpgrade;
	public ParticleSystem[] m_particleDisassemble;
	public SoundObject m_SoundObject;
	public UIStateToggleBtn m_shake_move_obj;

	// In-game equip tutorial arrows.
	public Transform m_tmArrow1;
	public Transform m_tmArrow2;
	public Transform m_tmArrowForBuyBtn;

	public Transform m_tmShopModelRod = null;
	public Transform m_tmShopModelReel = null;
	public Transform m_tmShopModelLure = null;
	public Transform m_tmShopModelLine = null;
	public Transform m_tmShopModelUpgradeReelCenter = null;

	[HideInInspector] public GameObject m_goShopModelRod = null;
	[HideInInspector] public GameObject m_goShopModelRodTemp = null;
	[HideInInspector] public GameObject m_goShopModelReel = null;
	[HideInInspector] public GameObject m_goShopModelReelTemp = null;
	[HideInInspector] public GameObject m_goShopModelLure = null;
	[HideInInspector] public GameObject m_goShopModelLureTemp = null;
	[HideInInspector] public GameObject m_goShopModelLine = null;
	[HideInInspector] public GameObject m_goShopModelLineTemp = null;

	public DelegateHide m_delegateHide = null;

	static readonly Category[] TAB_CATEGORY = { Category.Hit, Category.Rod, Category.Reel, Category.Lure, Category.Line, Category.Etc, Category.Acc };
	static readonly string[] TAB_NAME = { "#S7_Tab_Feature", "#S7_Tab_Rod", "#S7_Tab_Reel", "#S7_Tab_Lure", "#S7_Tab_Line", "#S7_Tab_Etc", "#AccessoryTitle" };
	List<ShopV7TabButton> m_listTab = null;
	bool m_bStatusDetailInit = false;

	InGameProc m_InGameProc = null;
	PopupUpgradeV3Camera m_popupUpgrade = null;
	PopupUpgradeResetV2Camera m_popupReset = null;
	PopupRodOptionCamera m_popupRodOptionForTut = null;
	/// <summary>
	/// Which tab (special or normal) the upgrade popup had when it last closed.
	/// </summary>
	bool m_bSpecialUpgradeTab = false;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	TimeAnimation m_aniDetail = TimeAnimation.Empty;
	TimeAnimation m_aniBlackUpgrade = TimeAnimation.Empty;

	bool m_bShow = false;
	Dictionary<string, QuestDataAndParam>.ValueCollection m_listDoingQuest = null;

	public bool IsShow
	{
		get { return m_bShow; }
	}

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape. PopupShopV7Camera");
		if (m_detail.gameObject.activeSelf)
			OnEvent(ShopEvent.DetailClose, m_detail.m_data);
		else
			Hide();
	}

	void Awake()
	{
		Instance = this;
		m_instance = this;

		m_aniBlack = new TimeAnimation(0.2f, (float v, TimeAnimation.Ani ani) =>
		{
			m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
			if (TimeAnimation.Ani.BeginShow == ani)
			{
				UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
				m_imgBlack.gameObject.SetActive(true);
			}
			else if (TimeAnimation.Ani.EndHide == ani)
			{
				m_imgBlack.gameObject.SetActive(false);
			}
		});
		m_aniBlack.HideJust();

		// The detail panel is active only while it is shown, so its activeSelf tells whether it
		// is open.
		m_aniDetail = new TimeAnimation(0.2f, (float v, TimeAnimation.Ani ani) =>
		{
			if (TimeAnimation.Ani.BeginShow == ani)
				m_detail.gameObject.SetActive(true);
			else if (TimeAnimation.Ani.EndHide == ani)
				m_detail.gameObject.SetActive(false);
		});
		m_aniDetail.HideJust();

		// Covers the screen while an upgrade or disassemble animation plays.
		m_aniBlackUpgrade = new TimeAnimation(0.2f, (float v, TimeAnimation.Ani ani) =>
		{
			m_imgBlackUpgradeBottom.Color = new Color(1, 1, 1, v * 0.7f);
			if (TimeAnimation.Ani.BeginShow == ani)
				m_imgBlackUpgradeBottom.gameObject.SetActive(true);
			else if (TimeAnimation.Ani.EndHide == ani)
				m_imgBlackUpgradeBottom.gameObject.SetActive(false);
		});
		m_aniBlackUpgrade.HideJust();

		if (UnityScene.IsInGame)
			m_InGameProc = Singleton<InGameProc>.Instance;
	}

	void Start()
	{
		UnityUtil.SetButtonScript(this);
		// The shop's own effect sounds (the evolution material count, ...).
		m_SoundObject.Init2(SCENE_PROC.Shop, delegate(bool bResult) { });
		if (!m_bShow)
			m_panel.Dismiss();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
		if (m_instance == this)
			m_instance = null;
		ItemLoader.CancelLoadIcon(this);
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniDetail.Update();
		m_aniBlackUpgrade.Update();
	}

	#region Show / Hide
	/// <summary>
	/// Opens on ShopPanel.s_box and ShopPanel.s_category.
	/// </summary>
	public void Show()
	{
		if (m_bShow)
			return;
		m_bShow = true;

		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		gameObject.SetActive(true);
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		UpdateDoingQuestList();
		ShowTab();
		ShowItem();
		SetMyInfo();
		SetLastEquipModel();
	}

	/// <summary>
	/// Opens the bag on the category and shows the owned item nItemUID in the detail panel.
	/// </summary>
	public void ShowGotoInMy(long nItemUID, Category category)
	{
		ShopPanel.s_box = Box.MyKit;
		ShopPanel.s_category = category;
		Show();
		StartCoroutine(ShowDetailAfter(() =>
		{
			FishingItem item = UserInfo.Instance.GetItem(nItemUID);
			if (item == null)
				return null;
			ShopItemData data = ShopItemData.Create(item.m_strItemID);
			data.UpdateMyItem(item);
			return data;
		}));
	}

	/// <summary>
	/// Opens the shop on the item's category and shows the item in the detail panel.
	/// </summary>
	public void ShowGotoInShop(string strItemID)
	{
		ShopItemData data = ShopItemData.CreateOrNull(strItemID);
		ShopPanel.s_box = Box.Shop;
		if (data != null)
			ShopPanel.s_category = data.m_category;
		Show();
		if (data != null)
			StartCoroutine(ShowDetailAfter(() => data));
	}

	/// <summary>
	/// Opens the shop on the Hit (best sellers) tab and shows the item there.
	/// </summary>
	public void GotoHitTab(string strItemID)
	{
		ShopPanel.s_box = Box.Shop;
		ShopPanel.s_category = Category.Hit;
		if (m_bShow)
			ShowItem();
		else
			Show();

		ShopItemData data = ShopItemData.CreateOrNull(strItemID);
		if (data != null)
			StartCoroutine(ShowDetailAfter(() => data));
	}

	/// <summary>
	/// Opens the bag, whose list ends with the add-slot row that offers more slots.
	/// </summary>
	public void ShowGotoAddSlot()
	{
		ShopPanel.s_box = Box.MyKit;
		Show();
	}

	IEnumerator ShowDetailAfter(System.Func<ShopItemData> getData)
	{
		// ShowAfter fills the list one frame after Show.
		yield return null;
		yield return null;

		ShopItemData data = getData();
		if (data == null)
			yield break;

		OpenDetail(data);
	}

	public void Hide()
	{
		if (!m_bShow)
			return;
		m_bShow = false;

		StartCoroutine(HideAfter());
	}

	IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayXButtonSound();
		yield return null;

		PopupCameraManager.Pop(this);
		m_aniDetail.HideJust();
		m_panel.Dismiss();
		m_aniBlack.Show(false);

		if (m_delegateHide != null)
			m_delegateHide();
	}

	void OnClose()
	{
		Hide();
	}
	#endregion

	#region Tabs
	/// <summary>
	/// Builds the tabs the first time; shows each with its name and how many items it lists in
	/// the current box, the tab of ShopPanel.s_category selected.
	/// </summary>
	void ShowTab()
	{
		if (m_listTab == null)
		{
			m_listTab = new List<ShopV7TabButton>();
			UIButton first = m_btnTab[0];
			for (int i = 0; i < m_btnTab.Length && i < TAB_CATEGORY.Length; ++i)
				m_listTab.Add(new ShopV7TabButton(TAB_CATEGORY[i], m_btnTab[i], first.width, first.height, first.transform.localPosition, i));
		}
		for (int i = 0; i < m_listTab.Count; ++i)
		{
			Category category = m_listTab[i].m_category;
			int count = ShopPanel.s_box == Box.MyKit ? GetMyItemList(category).Count : GetShopItemList(category).Count;
			m_listTab[i].SetV7TabButton(TAB_NAME[i], count.ToString(), true);
			m_listTab[i].Show();
		}
	}

	/// <summary>
	/// A tab shows its category's items and closes the detail panel.
	/// </summary>
	void OnTab(UIButton btn)
	{
		foreach (ShopV7TabButton tab in m_listTab)
		{
			if (tab.m_button != btn)
				continue;
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
			ShopPanel.s_category = tab.m_category;
			m_aniDetail.Show(false);
			ShowTab();
			ShowItem();
			return;
		}
	}
	#endregion

	#region Item list
	/// <summary>
	/// Rebuilds the list for ShopPanel.s_box and ShopPanel.s_category: owned items in the bag,
	/// the catalog in the shop.
	/// </summary>
	void ShowItem()
	{
		List<ShopItemData> listData = ShopPanel.s_box == Box.MyKit ? GetMyItemList(ShopPanel.s_category) : GetShopItemList(ShopPanel.s_category);

		m_list.ClearList(true);
		for (int i = 0; i < listData.Count; ++i)
		{
			IUIListObject o = m_list.CreateItem(m_prefabItem);
			PopupShopV7Item item = o.gameObject.GetComponent<PopupShopV7Item>();
			item.Init(i, m_fItemWidth, listData[i]);
			item.UpdateUI(m_listDoingQuest);
		}
		m_list.PositionItems();

		// The Acc tab shows the accessory's stats, built the first time it is shown.
		bool bStatus = ShopPanel.s_category == Category.Acc;
		m_statusDetail.gameObject.SetActive(bStatus);
		if (!bStatus)
			return;
		if (!m_bStatusDetailInit)
		{
			m_bStatusDetailInit = true;
			m_statusDetail.Init();
		}
		m_statusDetail.CheckLevelLimit();
		m_statusDetail.UpdateUI();
	}

	static List<ShopItemData> GetMyItemList(Category category)
	{
		List<ShopItemData> list = new List<ShopItemData>();
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			ShopItemData data = ShopItemData.CreateOrNull(item.m_strItemID);
			if (data == null || data.m_category != category)
				continue;
			data.UpdateMyItem(item);
			list.Add(data);
		}
		list.Sort(ShopItemData.CompareMyKit);
		return list;
	}

	static List<ShopItemData> GetShopItemList(Category category)
	{
		List<string> listID = new List<string>();
		if (category == Category.Hit)
		{
			// The best sellers are the items the live price list carries.
			foreach (string strID in LiveShopItemPriceInfo.InstanceList.Keys)
				listID.Add(strID);
		}
		else if (category == Category.Rod)
		{
			foreach (ItemRodData data in GameData.ListItemRod) listID.Add(data.m_strID);
		}
		else if (category == Category.Reel)
		{
			foreach (ItemReelData data in GameData.ListItemReel) listID.Add(data.m_strID);
		}
		else if (category == Category.Lure)
		{
			foreach (ItemBaitData data in GameData.ListItemLure) listID.Add(data.m_strID);
		}
		else if (category == Category.Line)
		{
			foreach (ItemLineData data in GameData.ListItemLine) listID.Add(data.m_strID);
		}
		else if (category == Category.Etc)
		{
			foreach (ItemEtcData data in GameData.ListItemEtc) listID.Add(data.m_strID);
		}

		// Only what can be bought with gold or cash is on sale.
		List<ShopItemData> list = new List<ShopItemData>();
		foreach (string strID in listID)
		{
			ShopItemData data = ShopItemData.CreateOrNull(strID);
			if (data != null && (data.m_iGoldPrice > 0 || data.m_iCashPrice > 0))
				list.Add(data);
		}
		list.Sort(ShopItemData.CompareShopOrder);
		return list;
	}

	/// <summary>
	/// Redraws the rows that show the owned item nItemUID.
	/// </summary>
	void UpdateUI_Item(long nItemUID)
	{
		FishingItem myItem = UserInfo.Instance.GetItem(nItemUID);
		foreach (PopupShopV7Item item in GetListItems())
		{
			if (item.m_data.m_nItemUID != nItemUID)
				continue;
			if (myItem != null)
				item.m_data.UpdateMyItem(myItem);
			item.UpdateUI(m_listDoingQuest);
		}
	}

	/// <summary>
	/// Redraws the rows that show the item strItemID.
	/// </summary>
	void UpdateUI_Item(string strItemID)
	{
		foreach (PopupShopV7Item item in GetListItems())
		{
			if (item.m_data.m_strItemID == strItemID)
				item.UpdateUI(m_listDoingQuest);
		}
	}

	List<PopupShopV7Item> GetListItems()
	{
		List<PopupShopV7Item> list = new List<PopupShopV7Item>();
		for (int i = 0; i < m_list.Count; ++i)
		{
			PopupShopV7Item item = m_list.GetItem(i).gameObject.GetComponent<PopupShopV7Item>();
			if (item != null && item.m_data != null)
				list.Add(item);
		}
		return list;
	}

	public void OnClick(PopupShopV7Item item)
	{
		OpenDetail(item.m_data);
	}

	void OpenDetail(ShopItemData data)
	{
		m_detail.m_box = ShopPanel.s_box;
		m_detail.m_category = ShopPanel.s_category;
		m_detail.m_data = data;
		m_aniDetail.Show(true);
		m_detail.UpdateUI();

		if (GameData.IsRod(data.m_strItemID))
			SetModelRod(data.m_strItemID);
		else if (GameData.IsReel(data.m_strItemID))
			SetModelReel(data.m_strItemID);
		else if (GameData.IsLure(data.m_strItemID))
			SetModelLure(data.m_strItemID);
		else if (GameData.IsLine(data.m_strItemID))
			SetModelLine(data.m_strItemID);
	}

	/// <summary>
	/// Hides the material-lock marks of the list while the upgrade animation covers the screen.
	/// </summary>
	public void HideMaterialLock()
	{
		foreach (PopupShopV7Item item in GetListItems())
			item.m_goImgMatLock.SetActive(false);
	}

	/// <summary>
	/// Shows each row's material-lock mark again for the items that are locked.
	/// </summary>
	public void RestoreMaterialLock()
	{
		foreach (PopupShopV7Item item in GetListItems())
			item.m_goImgMatLock.SetActive(item.m_data.m_bLock);
	}
	#endregion

	#region My info
	/// <summary>
	/// Refreshes everything that shows my equipment: the quick slots and the preview models.
	/// </summary>
	void SetMyInfo()
	{
		for (int i = 0; i < m_arrQuickSlot.Length; ++i)
			UpdateQuickSlot((ShopQuickSlotType)i);
	}

	/// <summary>
	/// Quick slot i shows ShopQuickSlotType i: rod, reel, lure, line, then the boosters.
	/// </summary>
	public void UpdateQuickSlot(ShopQuickSlotType eType)
	{
		int i = (int)eType;
		if (i < 0 || i >= m_arrQuickSlot.Length)
			return;
		m_arrQuickSlot[i].SetInfo(eType, OnQuickSlot);
	}

	/// <summary>
	/// A quick slot opens the equipped item of its kind in the bag.
	/// </summary>
	void OnQuickSlot(ShopQuickSlotType eType)
	{
		long nItemUID = 0;
		Category category = Category.Etc;
		if (eType == ShopQuickSlotType.Rod) { nItemUID = UserInfo.Data.m_equipment.m_nRodUID; category = Category.Rod; }
		else if (eType == ShopQuickSlotType.Reel) { nItemUID = UserInfo.Data.m_equipment.m_nReelUID; category = Category.Reel; }
		else if (eType == ShopQuickSlotType.Lure) { nItemUID = UserInfo.Data.m_equipment.m_nLureUID; category = Category.Lure; }
		else if (eType == ShopQuickSlotType.Line) { nItemUID = UserInfo.Data.m_equipment.m_nLineUID; category = Category.Line; }

		FishingItem item = UserInfo.Instance.GetItem(nItemUID);
		if (item == null)
			return;

		ShopPanel.s_box = Box.MyKit;
		ShopPanel.s_category = category;
		ShowItem();

		ShopItemData data = ShopItemData.Create(item.m_strItemID);
		data.UpdateMyItem(item);
		OpenDetail(data);
	}

	/// <summary>
	/// The ability of my current equipment.
	/// </summary>
	public EquipAbilityInfo GetAbilityInfoMe()
	{
		return EquipInfo.GetEquipAbilityInfoForUI();
	}

	/// <summary>
	/// The ability my equipment would have with the item of the detail panel in its place.
	/// </summary>
	public EquipAbilityInfo GetAbilityInfoShowNow()
	{
		ShopItemData data = m_detail.m_data;
		EquipAbilityInfo info = new EquipAbilityInfo();

		FishingItem rod = EquipInfo.currentRodItem;
		if (GameData.IsRod(data.m_strItemID))
			info.SetRod_Evo(data.m_strItemID, data.m_strRodOption, data.m_iUpgrade, data.m_iEvoGrade, string.Empty);
		else if (rod != null)
			info.SetRod_Evo(rod.m_strItemID, rod.m_strAttr, rod.m_iUpgrade, rod.m_iEvoGrade, string.Empty);

		FishingItem reel = EquipInfo.currentReelItem;
		if (GameData.IsReel(data.m_strItemID))
			info.SetReel_Evo(data.m_strItemID, data.m_strRodOption, data.m_iUpgrade, data.m_iEvoGrade, string.Empty);
		else if (reel != null)
			info.SetReel_Evo(reel.m_strItemID, reel.m_strAttr, reel.m_iUpgrade, reel.m_iEvoGrade, string.Empty);

		ItemBaitData lure = GameData.IsLure(data.m_strItemID) ? GameData.GetItemLure(data.m_strItemID) : EquipInfo.currentLure;
		if (lure != null)
			info.SetLure(lure);

		ItemLineData line = GameData.IsLine(data.m_strItemID) ? GameData.GetItemLine(data.m_strItemID) : EquipInfo.currentLine;
		if (line != null)
			info.SetLine(line);

		return info;
	}

	void OnShopUpgrade()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupShopUnlockCamera popup = PopupShopUnlockCamera.Instantiate();
		if (popup == null || !popup.Init())
			return;

		popup.SetUnlockAfter(() =>
		{
			ShowItem();
			if (m_detail.gameObject.activeSelf)
				m_detail.UpdateUI();
		});
		popup.Show();
	}

	void OnPearlBag(object sender)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupPearlCaseCamera popup = PopupPearlCaseCamera.Instantiate();
		popup.m_delHide = () =>
		{
			if (m_detail.gameObject.activeSelf)
				m_detail.UpdateUI();
		};
		popup.Show();
	}
	#endregion

	#region Quest
	public void UpdateDoingQuestList()
	{
		m_listDoingQuest = QuestInfo.Instance.GetDoingQuestList();
	}

	public void UpdateQuestMarkInShop()
	{
		foreach (PopupShopV7Item item in GetListItems())
			item.UpdateUI(m_listDoingQuest);
	}
	#endregion

	#region Model
	void CreateModelLineIcon(string id, DelegateCreateModelComplete func)
	{
		if (m_goShopModelLineTemp != null)
		{
			if (m_goShopModelLineTemp.name == id)
			{
				GameObject tmp = m_goShopModelLineTemp;
				m_goShopModelLineTemp = null;
				func(tmp);
				return;
			}
			Destroy(m_goShopModelLineTemp);
			m_goShopModelLineTemp = null;
		}
		ItemLoader.LoadIcon(this, id, delegate(IconLoadResult result)
		{
			if (result.go == null)
			{
				func(new GameObject());
			}
			else
			{
				result.go.name = id;
				UnityUtil.ResizeIcon(result.go, 20);
				func(result.go);
			}
		}, true);
	}

	/// <summary>
	/// Rods and reels lie in their preview slot at the pose their slot transform gives; the
	/// loaded model is only reset onto it.
	/// </summary>
	void SetModelRodGoodPosition()
	{
		ResetLocal(m_goShopModelRod.transform);
	}

	void SetModelReelGoodPosition()
	{
		ResetLocal(m_goShopModelReel.transform);
	}

	void SetModelLureGoodPosition()
	{
		ResetLocal(m_goShopModelLure.transform);
	}

	void SetModelLineGoodPosition()
	{
		ResetLocal(m_goShopModelLine.transform);
	}

	static void ResetLocal(Transform tm)
	{
		tm.localPosition = Vector3.zero;
		tm.localRotation = Quaternion.identity;
		tm.localScale = Vector3.one;
	}
	#endregion
}
