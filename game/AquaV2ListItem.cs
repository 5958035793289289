/*
 * Drives one row of an aquarium list, shown either as an owned aquarium (fish count, enter and
 * add-slot buttons, main-aquarium check) or as a shop entry (a buy button over a blinded image).
 * Init must run first: it stores the data, decides guild status from the base ID, localizes the
 * labels, loads the thumbnail, derives the option type and then calls UpdateUI. UpdateUI and
 * SetUIType switch which parts are visible by moving objects between layers, then refresh the
 * quest marks, main check, fish count and max mark. Button handlers forward this item to the
 * delegates the owner assigns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AquaV2ListItem : MonoBehaviour
{
	public SpriteText m_textAquaName;
	public SpriteText m_textFishCount;
	public SpriteText m_textMaxSlot;
	public SpriteText m_textDefalutAqua;
	public SpriteText m_textPlus;
	public SpriteText m_textTagName;

	// 옵션 관련
	public SpriteText m_textGoldOption;
	public SpriteText m_textGrowthOption;

	public UIButton m_btnMainAqua;

	public UIButton m_btnEnterAqua;
	public UIButton m_btnAddSlot;

	// Shop
	public UIButton m_btnBuyAqua;
	public PackedSprite m_imgBuyAquaUnselect;
	public PackedSprite m_imgBuyAquaSelect;

	public PackedSprite m_imgMaxSlot;

	// 옵션 아이콘
	public SpriteRoot m_imgIconGold;
	public SpriteRoot m_imgIconGrowth;

	public GameObject m_objAquaImgBlind;
	public GameObject m_objPicBottomUI;

	/// main aqua check
	public GameObject m_objCheckMainAqua;

	public GameObject m_objSpecialUI;

	public GameObject m_objTag;

	GameObject m_objAquaImg;
	GameObject m_objMaxMark;

	AquaV2ListItemType m_eItemType;
	AquaOptionType m_eOptionType;

	int m_iIdx;

	/// <summary>
	/// Backing store for m_iFishCount; the property reads and writes its val member, so callers
	/// only see a plain int. The same pattern backs m_iMaxSlotCnt.
	/// </summary>
	private BCryptInt __iFishCount = new BCryptInt(true);
	public int m_iFishCount {
		get { return __iFishCount.val; }
		set { __iFishCount.val = value; }
	}

	private BCryptInt __iMaxSlotCnt = new BCryptInt(true);
	public int m_iMaxSlotCnt {
		get { return __iMaxSlotCnt.val; }
		set { __iMaxSlotCnt.val = value; }
	}

	bool m_bTag;

	AquariumData m_data;
	public AquaOptionType CurrOptionType
	{
		get { return m_eOptionType; }
	}

	public AquariumData Data
	{
		get { return m_data; }
	}

	[HideInInspector]
	public string m_strAquaId;

	/// 길드 수족관 여부
	bool m_bIsAquaGuild = false;

	public delegate void DelegateMainAqua (AquaV2ListItem info);
	public delegate void DelegateBuyAqua (AquaV2ListItem info);
	public delegate void DelegateEnterAqua (AquaV2ListItem info);
	public delegate void DelegateAddSlot (AquaV2ListItem info);

	/// <summary>
	/// Invoked from OnBuyAqua, and only for consumable aquariums.
	/// </summary>
	public DelegateMainAqua	m_delBuyAqua;
	public DelegateMainAqua	m_delMainAqua;
	public DelegateEnterAqua	m_delEnterAqua;
	public DelegateAddSlot	m_delAddSlot;

	GameObject m_objQuestMarkForBuy = null;
	GameObject m_objQuestMarkForSlot = null;

	void Start ()
	{
		UnityUtil.SetButtonScript (this);
	}

	void Update ()
	{
		
	}

	public void Init (int idx, AquariumData data)
	{
		m_iIdx = idx;
		m_data = data;

		// Init dereferences data straight away, so it needs a non-null AquariumData. The base ID
		// becomes the item's key for the guild check, the thumbnail lookup, quests, tags and the
		// main-aquarium match.
		m_strAquaId = m_data.m_strBaseID;
		if (GameData.IsAquaGuild (m_strAquaId) == true) {
			m_bIsAquaGuild = true;
		}
		else {
			m_bIsAquaGuild = false;
		}

		m_textMaxSlot.LocalizedText = "#AquaMaxSlot";
		m_textAquaName.LocalizedText = m_strAquaId;
		if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_TH) {
			m_textAquaName.ResizeByLineCount(1);
		}
		m_btnAddSlot.LocalizedText = "#AddSlot";
		m_textPlus.LocalizedText = "+";
		m_textDefalutAqua.LocalizedText = "#AquaMainView";
		Localization.ResizeToCustomLineLocalizedText (m_textDefalutAqua, "#AquaMainView", 2);
		// If the label still fits on one line after being sized for up to two, its local y is set
		// to -0.5.
		if (m_textDefalutAqua.GetDisplayLineCount () < 2)
		{
			Vector3 vec = m_textDefalutAqua.transform.localPosition;
			vec.y = -0.5f;
			m_textDefalutAqua.transform.localPosition = vec;
		}

		m_btnBuyAqua.AddInputDelegate(DelegateBuyBtnInput);
		if (m_data.m_bConsumable)
		{
			m_btnBuyAqua.LocalizedText = string.Format ("+ {0}", Localization.Get ("#BuyAquaNew"));
		}
		else
		{
			m_btnBuyAqua.LocalizedText = "#UpdateAquaBtn";
		}

		m_btnEnterAqua.LocalizedText = "#AquaShow";
		Localization.ResizeToSinglelineLocalizeText (m_btnEnterAqua.spriteText, "#AquaShow");

		LoadAquaImage ();

		m_eItemType = AquaV2ListItemType.MyList;
		// The option type has to be stored before SetOptionUI runs, because that method switches
		// on m_eOptionType.
		m_eOptionType = AquariumInfo.GetOptionType (data);
		SetOptionUI ();
		SetMaxMark ();

		SetTag ();

		UpdateUI ();
	}

	/// <summary>
	/// Replaces the data without redrawing. A later UpdateUI picks up the new max size through
	/// SetFishCountInfo, but the option type and labels keep their Init values.
	/// </summary>
	public void UpdateAquaData(AquariumData data)
	{
		m_data = data;
	}

	/// <summary>
	/// Runs at most once per item. The thumbnail name comes from the first aquarium in
	/// GameData.ListAquarium whose ID matches case-insensitively. If loading fails, a fixed
	/// thumbnail is used instead. The instance is parented to the main aquarium button at scale 90
	/// and z -0.1.
	/// </summary>
	void LoadAquaImage ()
	{
		if(m_objAquaImg != null)
		{
			if(D.L)Debug.Log ("LoadAquaImage already loaded: " + m_strAquaId);
			return;
		}

		if(D.L)Debug.Log ("LoadAquaImage : " + m_strAquaId);

		string strImageName = string.Empty;
		foreach(AquariumData it in GameData.ListAquarium)
		{
			if(String.Compare(it.m_strID, m_strAquaId, true) == 0)
			{
				strImageName = it.m_strThumbName;
				break;
			}
		}

		UnityEngine.Object resource = Resources.Load("UI/iQuariumPanel/" + strImageName);
		if (resource == null) {
			if(D.L)UnityEngine.Debug.LogError ("Load image fail, name=" + strImageName);
			resource = Resources.Load ("UI/iQuariumPanel/feb_aqsm_001_01");
		}
		else {
			if(D.L)Debug.Log ("Load image name=" + strImageName);
		}
		m_objAquaImg = UnityEngine.Object.Instantiate(resource) as GameObject;
		Transform trans = m_objAquaImg.transform;
		trans.parent = m_btnMainAqua.transform;
		trans.localScale = new Vector3(90, 90, 90);
		trans.localPosition = new Vector3(0, 0, -0.1f);
		UnityUtil.SetLayerRecursively(trans, UnityLayer.Show_Input);
	}

	/// <summary>
	/// Swaps the buy button's pressed look: PRESS shows the selected image, and RELEASE,
	/// RELEASE_OFF or TAP restore the unselected one. Other events change nothing.
	/// </summary>
	void DelegateBuyBtnInput (ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
		{
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// Select layer
			UnityUtil.SetLayerRecursively(m_imgBuyAquaSelect, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaUnselect, UnityLayer.Hide);
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
		         ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
		         ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// Unselect layer
			UnityUtil.SetLayerRecursively(m_imgBuyAquaSelect, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaUnselect, UnityLayer.Show_NoInput);
		}
	}

	/// <summary>
	/// Only ever hides the add-slot button; it never shows it again. UpdateUI shows the button
	/// first and calls this afterwards through SetFishCountInfo. For example, when the max slot
	/// count equals MAX_SLOT_NUM, the button ends up hidden and the max-slot image is shown.
	/// </summary>
	void CheckMaxSlotUI()
	{
		if(m_iMaxSlotCnt >= AquariumInfo.MAX_SLOT_NUM)
		{
			UnityUtil.SetLayerRecursively(m_imgMaxSlot, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_btnAddSlot, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Reads from the guild list for guild aquariums and from the personal list otherwise. For a
	/// matching entry, the label shows the fish count over the data's max size, so 3 fish with a
	/// max size of 10 gives "(3/10)". With no match, the counts and text stay as they were.
	/// </summary>
	void SetFishCountInfo ()
	{
		BCryptList<FishingAquarium> listAqua = UserInfo.Data.m_listAquarium;
		if (m_bIsAquaGuild == true) {
			listAqua = UserInfo.Data.m_listAquariumGuild;
		}

		foreach (FishingAquarium it in listAqua)
		{
			System.String strAquaId = it.m_strAquariumID;

			if (m_data == null && D.L) {
				UnityEngine.Debug.LogError ("m_data null");
			}

			if(String.Compare(strAquaId, m_data.m_strBaseID, true) == 0)
			{
				m_iFishCount = it.m_listAquaFish.Count;
				m_iMaxSlotCnt = m_data.m_iMaxSize;
				m_textFishCount.Text = string.Concat("(", m_iFishCount, "/", m_iMaxSlotCnt, ")");
			
				CheckMaxSlotUI();
			}
		}
	}

	/// <summary>
	/// The check mark appears only when the user's main aquarium ID matches this item's ID,
	/// ignoring case.
	/// </summary>
	void SetMainAqua()
	{
		if(String.Compare(UserInfo.Data.m_strMainAquaID, m_strAquaId, true) == 0) {
			UnityUtil.SetLayerRecursively (m_objCheckMainAqua, UnityLayer.Show_NoInput);
		} else {
			UnityUtil.SetLayerRecursively (m_objCheckMainAqua, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// The tag shows when the live info has a non-empty event name. If that name is "new" in any
	/// case, it shows only while IsNewAqua is true. With no live info or an empty name the tag is
	/// hidden. The tag text is still set for "new" even when the tag ends up hidden.
	/// </summary>
	void SetTag ()
	{
		LiveAquaListInfo aqua = LiveAquaListInfo.Get (m_strAquaId);
		if (aqua == null) {
			m_bTag = false;
			m_objTag.SetActive (m_bTag);

			return;
		}

		if (aqua.EventName != string.Empty) {
			if (String.Compare (aqua.EventName, "new", true) == 0) {
				m_bTag = aqua.IsNewAqua ();
			} else {
				m_bTag = true;
			}

			m_textTagName.Text = aqua.EventName;
		} else {
			m_bTag = false;
		}

		m_objTag.SetActive (m_bTag);
	}

	public void SetUIType (AquaV2ListItemType eType)
	{
		m_eItemType = eType;
		UpdateUI ();
	}

	/// <summary>
	/// Normal hides the special UI. Gold or growth shows the matching icon and the multiplier, so a
	/// gold option of 1.5 reads "x1.5".
	/// </summary>
	void SetOptionUI ()
	{
		switch (m_eOptionType) {
		case AquaOptionType.Normal:
			m_objSpecialUI.SetActive (false);
			break;

		case AquaOptionType.GoldBoost:
			m_objSpecialUI.SetActive (true);
			m_imgIconGold.gameObject.SetActive (true);
			m_imgIconGrowth.gameObject.SetActive (false);
			m_textGoldOption.OutlineLineColor = new Color (0.57254905f, 0.45882353f, 0.14117648f, 1); // 어두운 골드색
			m_textGoldOption.Text = string.Format ("x{0}", m_data.m_fGoldOption);
			break;

		case AquaOptionType.GrowthBoost:
			m_objSpecialUI.SetActive (true);
			m_imgIconGold.gameObject.SetActive (false);
			m_imgIconGrowth.gameObject.SetActive (true);
			m_textGrowthOption.OutlineLineColor = new Color (0.14901961f, 0.56078434f, 0.64705884f, 1); // 틸
			m_textGrowthOption.Text = string.Format ("x{0}", m_data.m_fGrowthOption);
			break;
		}
	}

	/// <summary>
	/// Any existing mark is destroyed before a new one is loaded, so repeated UpdateUI calls do not
	/// stack marks.
	/// </summary>
	void SetMaxMark ()
	{
		bool bMax = IconMarkInfo.Instance.IsMaxAqua (m_strAquaId);

		if (m_objMaxMark != null) {
			GameObject.Destroy(m_objMaxMark);
		}

		if (bMax) {
			m_objMaxMark = UnityUtil.LoadMaxMark (m_btnMainAqua.transform, new Vector3 (11.5f, 9.6f, -1));
			m_objMaxMark.transform.localScale = new Vector3 (0.8f, 0.8f, 1);
		}
	}

	// Update UI only.
	public void UpdateUI ()
	{
		// Shop mode hides the owned-aquarium controls, shows the blind and the buy button in its
		// unselected state, and disables the main button.
		if(m_eItemType == AquaV2ListItemType.Shop)
		{
			UnityUtil.SetLayerRecursively(m_textFishCount, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_objPicBottomUI, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_btnEnterAqua, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_btnAddSlot, UnityLayer.Hide);

			UnityUtil.SetLayerRecursively(m_objAquaImgBlind, UnityLayer.Show_NoInput);

			UnityUtil.SetLayerRecursively(m_btnBuyAqua, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaUnselect, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaSelect, UnityLayer.Hide);

			m_btnMainAqua.controlIsEnabled = false;
		}
		else	// My List
		{
			UnityUtil.SetLayerRecursively(m_objAquaImgBlind, UnityLayer.Hide);

			UnityUtil.SetLayerRecursively(m_btnBuyAqua, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaUnselect, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_imgBuyAquaSelect, UnityLayer.Hide);

			UnityUtil.SetLayerRecursively(m_textFishCount, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_btnEnterAqua, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_btnAddSlot, UnityLayer.Show_Input);

			SetTag();

			// Guild aquariums cannot be picked as the main aquarium, so the bottom UI is hidden
			// and the main button is disabled.
			if (m_bIsAquaGuild == true) {
				UnityUtil.SetLayerRecursively (m_objPicBottomUI, UnityLayer.Hide);
				m_btnMainAqua.controlIsEnabled = false;
			} else {
				UnityUtil.SetLayerRecursively (m_objPicBottomUI, UnityLayer.Show_Input);
				m_btnMainAqua.controlIsEnabled = true;
			}
		}

		// These refreshes run after the layer changes above. This matters for SetFishCountInfo,
		// which can hide the add-slot button that was just shown.
		UpdateQuestMark();
		SetMainAqua();
		SetFishCountInfo();
		SetMaxMark ();
	}

	/// <summary>
	/// Removes any marks shown before, then scans the quests in progress in the "fishtank"
	/// category. A quest counts if it targets all aquariums or names this ID. "buying" quests mark
	/// the buy button, but only in shop mode. "extension" quests mark the add-slot button, but only
	/// in my-list mode.
	/// </summary>
	void UpdateQuestMark()
	{
		// 이미 보여지고 있는 거 회수
		if (m_objQuestMarkForBuy != null) {
			GameObject.Destroy (m_objQuestMarkForBuy);		
		}

		if (m_objQuestMarkForSlot != null) {
			GameObject.Destroy (m_objQuestMarkForSlot);		
		}

		Dictionary<string, QuestDataAndParam>.ValueCollection list = QuestInfo.Instance.GetDoingQuestList ();

		bool bMarkForBuy = false;
		bool bMarkForSlot = false;

		foreach (QuestDataAndParam data in list)
		{
			if (data.m_data.m_strCategory == "fishtank")
			{
				if (data.m_data.m_strPerformCondition == "buying")
				{
					if (data.CheckTargetAll())
					{
						bMarkForBuy = true;
					}
					else
					{
						if (String.Compare(data.m_data.m_strPerformTarget, m_strAquaId, true) == 0)
						{
							bMarkForBuy = true;
						}	
					}
				}

				if (data.m_data.m_strPerformCondition == "extension")
				{
					if (data.CheckTargetAll())
					{
						bMarkForSlot = true;
					}
					else
					{
						if (String.Compare(data.m_data.m_strPerformTarget, m_strAquaId, true) == 0)
						{
							bMarkForSlot = true;
						}	
					}
				}
			}
		}

		if (bMarkForBuy == false && bMarkForSlot == false)
			return;

		if (bMarkForBuy == true) 
		{
			if (m_eItemType == AquaV2ListItemType.Shop) 
			{
				m_objQuestMarkForBuy = UnityUtil.LoadQuestMark (m_btnBuyAqua.transform, new Vector3(0f, 8.5f, -1.0f));
			}
		}

		if (bMarkForSlot == true)
		{
			if (m_eItemType == AquaV2ListItemType.MyList)
			{
				m_objQuestMarkForSlot = UnityUtil.LoadQuestMark(m_btnAddSlot.transform, new Vector3(0f, 8f, -1.0f));
			}
		}
	}

	/// <summary>
	/// Each On handler passes this item to its delegate when one is assigned and does nothing
	/// otherwise.
	/// </summary>
	void OnMainAqua()
	{
		if (m_delMainAqua != null)
		{
			m_delMainAqua (this);
		}
	}

	void OnEnterAqua()
	{
		if (m_delEnterAqua != null)
		{
			m_delEnterAqua (this);
		}
	}

	void OnAddSlot()
	{
		if (m_delAddSlot != null)
		{
			m_delAddSlot (this);
		}
	}

	void OnBuyAqua()
	{
		// Non-consumable aquariums skip the buy delegate. Instead, input is locked for 0.1 seconds
		// and a description popup opens.
		if (m_data.m_bConsumable == false)
		{
			PluginManager.LockInputTimer (0.1f);
			PopupCamera.InstantiateSimple("#UpdateAquaDesc");
		}
		else
		{
			if (m_delBuyAqua != null)
			{
				m_delBuyAqua (this);
			}
		}
	}
}
