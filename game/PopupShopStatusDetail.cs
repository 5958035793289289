using UnityEngine;
using System.Collections.Generic;

public class PopupShopStatusDetail : MonoBehaviour
{
	static public PopupShopStatusDetail Instance = null;

	//Components.
	[SerializeField] public SpriteText			m_textTitle;
	[SerializeField] public SpriteText			m_textDesc;
	[SerializeField] public SpriteText			m_textUpgrade;
	[SerializeField] public SpriteText			m_textLevelLimit;

	[SerializeField] public Transform			m_tmPearlFlour;
	[SerializeField] public Transform			m_tmIconPos;
	[SerializeField] public Transform			m_tmTopLeft;

	[SerializeField] public SpriteRoot			m_imgListBG;
	[SerializeField] public SpriteRoot			m_imgListCover;

	[SerializeField] public SpriteRoot			m_imgDetailBlackBG;
	[SerializeField] public SpriteRoot			m_imgDetailBGHead;
	[SerializeField] public SpriteRoot			m_imgDetailBG;

	[SerializeField] public SpriteRoot			m_imgLine;
	[SerializeField] public SpriteRoot			m_imgSliderBG;

	[SerializeField] public UIButton			m_btnToolTip;
	[SerializeField] public UIButton			m_btnUpgrade;

	[SerializeField] public UIScrollList		m_list;
	[SerializeField] public UISlider			m_slider;

	// particle
	[SerializeField] public ParticleSystem		m_particleUpgrade1;
	[SerializeField] public ParticleSystem		m_particleUpgrade2;

	string[] 					m_arrStatName =	{	"#StatName1",	// att
													"#StatName2",	// def
													"#StatName3",	// hp
													"#StatName4"	};// mp

	// Temp Variables
	private Transform			m_tm;
	private GameObject			m_objItemInfoCommonUI;
	private PearlFlourCountUI	m_flourUI;
	private ItemInfoCommonUI	m_scriptItemInfo;

	private List<PopupShopStatusItem> m_listScript;

	private SoundObject			m_SoundObject;
	private Vector2			 	m_vResizeRatio	= Vector2.one;

	private GameObject			m_objNewMark;		// 업그레이드 가능 마크.
	private GameObject			m_objUpgradeMark;	// 전직 가능 마크.

	// Camera (popup)
	private PopupNpcDialogCamera m_popupNpc;		// Npc 튜토리얼 팝업.
	private PopupCamera			m_popup;			// 최대치 도달 팝업.

	//----------------------------------------------------------------------------

	void OnDestroy()
	{
		Instance = null;
	}

	void Awake()
	{
		// The single live panel is exposed through Instance. OnDestroy clears it.
		Instance = this;
	}

	void OnEnable()
	{
		StatusInfo.UpdateEvolutionMark();
	}

	void Start()
	{
		m_SoundObject = PopupShopV7Camera.Instance.m_SoundObject;

		// Start also stops the effects, so they are hidden even if Init has not been called yet.
		InitParticle();
	}

	void Update()
	{
	}

	/** 초기화.
	*/
	public void Init()
	{
		m_tm = transform;

		// particle 초기화.
		InitParticle();

		// scroll list, slider 설정.
		InitUI();
	}

	// 착용 중인 악세서리의 최대 레벨에 따른 UI 설정.
	public void CheckLevelLimit()
	{
		// At the level cap, the upgrade button and stat list are hidden and only the limit text is
		// shown.
		if (StatusInfo.IsLimitLevel())  {
			m_btnUpgrade.gameObject.SetActive (false);
			m_list.gameObject.SetActive (false);
			// 악세서리 최대 레벨 도달.
			m_textLevelLimit.gameObject.SetActive (true);
		}
		else {
			m_btnUpgrade.gameObject.SetActive (true);
			m_list.gameObject.SetActive (true);
			// 악세서리 레벨 한계.
			m_textLevelLimit.gameObject.SetActive (false);
		}
	}

	// 진주 가루 갯수 업데이트.
	public void UpdateUI()
	{
		// Any running upgrade effect is cleared before the count is redrawn.
		StopParticle();

		m_flourUI.Refresh();
	}

	// Check ScrollList Area: 리스트 영역에 들어왔는지.
	public bool CheckScrollListArea(Vector3 vItemWorldPos)
	{
		if (m_list == null) {
			if (D.L) Debug.LogError("Error! m_list is null!");
			return false;
		}

		// The band is centred on the list position and spans half the viewable height above and
		// below. A point exactly on an edge still counts as inside.
		float fY = m_list.viewableArea.y * 0.5f;
		float fYPlus = m_list.transform.position.y + fY;
		float fYMinus = m_list.transform.position.y - fY;

		// 같은 충돌 영역일 때만.
		if (vItemWorldPos.y > fYPlus || vItemWorldPos.y < fYMinus) {
			return false;
		}

		return true;
	}

	//----------------------------------------------------------------------------

	// Load : Item Common UI.
	private void LoadCommonItemInfo()
	{
		// Created only once. Later calls keep the existing icon and its position.
		if (m_objItemInfoCommonUI != null) return;

		Object objItemInfoCommonUI = Resources.Load("UI/Common/ItemInfoCommonUI");
		m_objItemInfoCommonUI = Instantiate(objItemInfoCommonUI) as GameObject;
		m_scriptItemInfo = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();

		// 장착 중인 악세서리의 아이콘으로 초기화.
		ItemAccData equipedItem = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);

		if (equipedItem != null) {
			string strIcon = equipedItem.m_strIcon;
			// 장착 중인 악세서리는 무조건 보유 중.
			m_scriptItemInfo.CreateItemInfo(strIcon, 0, string.Empty, 0, false);
		}
		else {
			if (D.L) Debug.LogError("m_scriptItemInfo == null");
		}

		// Item 초기화 후, Pos 설정.
		float fBGPosX	= m_imgDetailBG.width * 0.5f;
		m_tmIconPos.localPosition = new Vector3(fBGPosX, m_tmIconPos.localPosition.y, -0.1f);

		Transform tmItem = m_objItemInfoCommonUI.transform;
		tmItem.parent				= m_tmIconPos;
		tmItem.localPosition		= Vector3.zero;
		tmItem.localScale			= new Vector3(0.76f, 0.76f, 1);

		SetUpgradeBtnPos ();
	}

	//Load : Flour Count Info.
	private void LoadFlourCountInfo()
	{
		// 생성되어 있으면 갱신만.
		if (m_flourUI != null) {
			m_flourUI.Refresh();
			return;
		}

		// 크기 1로 초기화.
		m_tmPearlFlour.localScale = Vector3.one;

		// 리소스 가져오기.
		Object objFlourUI = Resources.Load("UI/Common/PearlFlourCountUI");
		GameObject objFlour = Instantiate(objFlourUI) as GameObject;
		objFlour.name				= "PearlFlourCountUI";
		objFlour.transform.parent	= m_tmPearlFlour;
		objFlour.transform.localScale		= Vector3.one;
		objFlour.transform.localPosition	= new Vector3(0, 0, -1);

		m_flourUI = objFlour.GetComponent<PearlFlourCountUI>();
		m_flourUI.Refresh();

		// 진주 가루 갯수 터치 할 때.
		m_flourUI.m_delTouchFlour = ()=>
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonPress);
			string strLocTerm	= "#PearlPower_Tooltip_Get";
			GParticleCamera.ShowPositionToolTip(strLocTerm, m_flourUI.transform, TextAnchor.LowerCenter, true);
		};
	}

	// Init : Particle.
	private void InitParticle()
	{
		StopParticle();
	}

	// 파티클 플레이.
	private void PlayParticle()
	{
		// old upgrade particle
		if (m_particleUpgrade1 != null && m_particleUpgrade1.isPlaying == false) {
			m_SoundObject.PlayEffectSound(SHOP_EFFECT_SOUND.StatUpgradeParticle);

			m_particleUpgrade1.gameObject.SetActive (true);
			m_particleUpgrade1.Play();
		}
		// new upgrade particle
		if (m_particleUpgrade2 != null && m_particleUpgrade2.isPlaying == false) {
			m_particleUpgrade2.gameObject.SetActive (true);
			m_particleUpgrade2.Play();
		}
	}

	// 파티클 스탑.
	private void StopParticle()
	{
		// old upgrade particle.
		if (m_particleUpgrade1 != null) {
			m_particleUpgrade1.gameObject.SetActive (false);
			m_particleUpgrade1.Stop();
		}
		// new upgrade particle.
		if (m_particleUpgrade2 != null) {
			m_particleUpgrade2.gameObject.SetActive (false);
			m_particleUpgrade2.Stop();
		}
	}

	// Init : UI.
	private void InitUI()
	{
		PopupShopV7Camera instance = PopupShopV7Camera.Instance;

		// Bottom Info의 아래 쪽으로 이동.
		float dBgSizeY		= instance.m_imgBottomBGRight.height;
		Vector3 vPos		= instance.m_imgBottomBGRight.transform.position;
		// Place the panel directly under the bottom info BG. It moves down by that BG's full
		// height and right by half its width, keeping its own Z.
		vPos.y				-= dBgSizeY;
		vPos.x				+= instance.m_imgBottomBGRight.width / 2.0f;
		vPos.z				= m_tm.position.z;
		m_tm.position		= vPos;

		// bg 사이즈 설정, 레이팅 계산.
		SetBackgroundUI();

		// tooltip btn.
		SetToolTipBtn();

		// upgrade btn.
		SetUpgradeBtn();

		// item info.
		LoadCommonItemInfo();

		// item info.
		LoadFlourCountInfo();

		// scroll list, slider 설정.
		SetScrollList();

		m_textLevelLimit.Color = Color.gray;
		m_textLevelLimit.LocalizedText = "#PopupLevel_NotEnough_Accessory2";

		m_textDesc.maxWidth = m_imgDetailBG.width - 10.0f;
		m_textDesc.LocalizedText = "#AccessoryDesc";
		m_textUpgrade.maxWidth = m_btnUpgrade.width - 4.0f;
		m_textUpgrade.LocalizedText = "#LimitPass";
	}

	// Set : BG UI.
	private void SetBackgroundUI()
	{
		PopupShopV7Camera instance = PopupShopV7Camera.Instance;

		// info bottom bg.
		float dBGPosY = instance.m_imgBottomBGRight.height;

		// 이전 Size
		Vector2 vPrevSize = new Vector2(m_imgDetailBG.width, m_imgDetailBG.height);

		// bg image size 변경.
		m_imgDetailBG.SetSize(instance.m_imgBottomBGRight.width - 2.0f, instance.m_imgBottomBGRight.height - 1);

		// 레이팅 계산.
		m_vResizeRatio.x = m_imgDetailBG.width / vPrevSize.x;
		m_vResizeRatio.y = m_imgDetailBG.height / vPrevSize.y;

		Vector3 vPos;
		// bg image posion 변경.
		vPos.x = 0;
		vPos.y = dBGPosY / 2.0f - 1.5f;
		vPos.z = -30;
		m_imgDetailBG.transform.localPosition = vPos;

		// bg head image
		m_imgDetailBGHead.SetWidth(m_imgDetailBG.width);

		m_imgDetailBlackBG.SetSize(instance.m_imgBottomBGRight.width, instance.m_imgBottomBGRight.height);

		// head 위치.
		vPos.x = 0;
		vPos.y = dBGPosY / 2.0f + 0.5f;
		vPos.z = m_imgDetailBG.transform.localPosition.z - 0.1f;
		m_imgDetailBGHead.transform.localPosition = vPos;

		// line image
		m_imgLine.SetWidth(m_imgDetailBGHead.width - 1.8f);

		// top-left pos
		vPos.x = -m_imgDetailBG.width / 2.0f;
		vPos.y = m_imgDetailBG.height / 2.0f;
		vPos.z = -29;
		m_tmTopLeft.localPosition = vPos;

		// text title
		SetTitleText();
	}

	// Set : ToolTip Btn.
	private void SetToolTipBtn()
	{
		m_btnToolTip.scriptWithMethodToInvoke = this;

		Transform tmBtn = m_btnToolTip.transform;
		Vector3 vPos = tmBtn.localPosition;

		// 오른쪽에서 약간 안쪽으로.
		vPos.x = m_imgDetailBGHead.width * 0.5f - m_btnToolTip.width;
		// 타이틀 위치하고 맞춰서. (수직으로 균형 맞춤.)
		vPos.y = m_textTitle.transform.localPosition.y;

		tmBtn.localPosition = vPos;
	}

	// Set : Upgrade Btn Position.
	private void SetUpgradeBtnPos()
	{
		Transform tmUpgradeBtn = m_btnUpgrade.transform;
		Vector3 vPos = tmUpgradeBtn.localPosition;

		// 아이콘 위치에서 버튼 크기만큼 떨어지도록.
		vPos.x = m_tmIconPos.localPosition.x + m_btnUpgrade.width + 0.8f;

		// 아이콘 위치 기준.
		vPos.y = m_tmIconPos.localPosition.y - 2;

		tmUpgradeBtn.localPosition = vPos;
	}

	// Set : Upgrade Btn.
	private void SetUpgradeBtn()
	{
		m_btnUpgrade.scriptWithMethodToInvoke = this;

		// 전직 훈련을 보지 않았다면, Tutorial 메뉴로 표시.
		if (AccessoryLimitPassInfo.Instance.IsTutorial)  {
			m_btnUpgrade.methodToInvoke = "OnUpgradeTutorial";
			SetNewMark();
		}
		else {
			// 최대 레벨에 도달했다면 숨김.
			if (AccessoryLimitPassInfo.Instance.IsMaxLevel) {
				// At max level, the button opens the max-level popup and the marks are hidden.
				m_btnUpgrade.methodToInvoke = "OnUpgradeMax";
				GameObjectUtil.SmartActive(m_objNewMark, false);
				GameObjectUtil.SmartActive(m_objUpgradeMark, false);
			}
			// 악세서리 레벨 제한을 해제했다면, 다시 제한을 늘리는 효과.
			else if (AccessoryLimitPassInfo.Instance.IsNewMaxLevel) {
				m_btnUpgrade.methodToInvoke = "OnUpgradeNewMaxLevel";
				SetNewMark();
			}
			// 강화 기본.
			else 
			{
				m_btnUpgrade.methodToInvoke = "OnUpgrade";
				// A fixed green tint marks the plain upgrade state.
				m_btnUpgrade.Color = new Color(4.0f/255.0f, 251.0f/255.0f, 147.0f/255.0f);
				m_textUpgrade.Color = Color.white;
				SetEvolutionMark();
			}
		}
	}

	// Set : new mark
	private void SetNewMark()
	{
		if (m_objNewMark == null) {
			// Both marks sit at the button's upper-right corner, at 48% of its width and height
			// from the centre.
			m_objNewMark = UnityUtil.LoadNewMark(m_btnUpgrade.transform, new Vector3(m_btnUpgrade.width * 0.48f, m_btnUpgrade.height * 0.48f, -0.1f));
		}
		else {
			m_objNewMark.SetActive (true);
		}
	}

	// Set : evolution mark
	private void SetEvolutionMark()
	{
		// 메뉴를 처음 봤다면 악세서리 진급 마크 표시.
		if (AccessoryLimitPassInfo.Instance.IsEnable) {
			// 전직 마크를 표시할 때에는 New 강화 마크는 표시 X.
			GameObjectUtil.SmartActive(m_objNewMark, false);

			if (m_objUpgradeMark == null) {
				m_objUpgradeMark = UnityUtil.LoadEvolutionMark(m_btnUpgrade.transform, new Vector3(m_btnUpgrade.width * 0.48f, m_btnUpgrade.height * 0.48f, -0.1f));
			}
			GameObjectUtil.SmartActive(m_objUpgradeMark, true);
		}
		else {
			GameObjectUtil.SmartActive(m_objUpgradeMark, false);
		}
	}

	// Set : Title Text.
	void SetTitleText()
	{
		m_textTitle.characterSize = 7.0f;
		m_textTitle.LocalizedText = "#AccessoryTitle";

		// 좌측에 가깝게 정렬.
		Transform tmTitleText = m_textTitle.transform;
		Vector3 vPos = tmTitleText.localPosition;
		vPos.x = -m_imgDetailBGHead.width * 0.5f + 3.0f;
		tmTitleText.localPosition = vPos;
	}

	// Set : 스크롤 리스트 설정.
	void SetScrollList()
	{
		// scrollable 리스트 생성.
		CreateList();

		// 총 아이템 높이.
		float fTotalItemHeight		= GetTotalItemHeight();

		// 리스트 높이(height) 설정.
		float fListHeight			= GetListHeight(fTotalItemHeight);

		// 상태 설명의 아래  Pos Y (공통).
		float dDescBottomPosY		= GetDescBottomPosY();

		SetSlider(fTotalItemHeight, fListHeight);

		// 리스트 상단이 설명의 아래에 맞도록.
		Vector3 vListPos			= m_list.transform.localPosition;
		// The list is positioned by its centre, so dropping half its height puts its top edge at
		// the description bottom. For example, a bottom of 40 and a height of 60 give a centre of
		// 10.
		vListPos.y					= dDescBottomPosY - fListHeight * 0.5f;
		m_list.transform.localPosition	= vListPos;

		// camera 설정.
		m_list.UpdateCamera();

		SetListBG();
	}

	// Set : List BG.
	private void SetListBG()
	{
		// pos
		Transform tmListBG	= m_imgListBG.transform;
		Vector3 vListBGPos	= tmListBG.localPosition;

		float fListWidth;
		// 슬라이더가 보이도록.
		if (m_list.controlIsEnabled) {
			vListBGPos.x = 1.5f;
			fListWidth = m_list.viewableArea.x;
		}
		else {
			vListBGPos.x = 0;
			// Without a slider, the background is narrowed by the slider BG's height, which is its
			// thickness in the list's horizontal direction.
			fListWidth = m_list.viewableArea.x - m_imgSliderBG.height;
		}

		// Size
		m_imgListBG.SetSize(fListWidth, m_list.viewableArea.y + 2);
		m_imgListCover.SetWidth( fListWidth );

		// position
		tmListBG = m_imgListCover.transform;
		tmListBG.localPosition = new Vector3(0, m_imgListBG.height * 0.5f, -5);

		vListBGPos.y = m_list.transform.localPosition.y - 1;
		m_imgListBG.transform.localPosition = vListBGPos;
	}

	// Set : Slider.
	void SetSlider(float fTotalItemHeight, float fListHeight)
	{
		// slider 설정.
		bool bControlIsEnabled = (fTotalItemHeight > fListHeight) ? true : false;
		m_list.controlIsEnabled = bControlIsEnabled;
		m_list.slider.gameObject.SetActive(bControlIsEnabled);

		// Scales the width by the ratio computed in SetBackgroundUI, so SetBackgroundUI must run
		// before SetScrollList.
		m_list.viewableArea.x *= m_vResizeRatio.x;
		m_list.viewableArea.y = fListHeight;
		m_list.UpdateCamera();

		// slider bg.
		Transform tmSliderBG = null;
		Vector3 vTemp = Vector3.zero;
		// The slider insets (7.4 and 18) are scaled with the BG height, so they stay proportional
		// after the resize.
		m_imgSliderBG.SetWidth(fListHeight - 7.4f * m_vResizeRatio.y);
		m_slider.SetWidth(fListHeight - 18.0f * m_vResizeRatio.y);

		tmSliderBG	= m_slider.transform;
		vTemp		= tmSliderBG.localPosition;
		vTemp.x		= m_list.viewableArea.x * 0.5f;
		tmSliderBG.localPosition = vTemp;
	}

	// Get : Desc Bottom Pos Y.
	private float GetDescBottomPosY()
	{
		// 베이스 이미지의 위치.
		float dBGPosY		= m_imgDetailBG.transform.localPosition.y;
		// 좌측 상단 pos 위치.
		float dTopPosY		= m_tmTopLeft.localPosition.y;
		// 아이콘의 y축 위치.
		float dItemIconPosY = m_tmIconPos.localPosition.y;
		// 설명 텍스트의 Y 축 위치.
		float dDescPosY		= m_textDesc.transform.localPosition.y;

		// 특수 케이스 보정치.
		float fComplementCase = 2.0f;

		// Thai text needs a larger margin of 5 instead of 2 below the description.
		if (Localization.IsTH) {
			fComplementCase = 5.0f;
		}

		// 설명이 끝나는 y 좌표.
		float dDescBottomPosY = dBGPosY + dTopPosY + dItemIconPosY + dDescPosY - m_textDesc.characterSize * 0.5f - fComplementCase;

		return dDescBottomPosY;
	}

	// Get : Total Item Height.
	private float GetTotalItemHeight()
	{
		// Assumes four rows, all the height of the first row. For example, a row height of 20 with
		// spacing 2 gives 20*4 + 2*4 = 88. CreateList must run first, or m_listScript[0] fails.
		float fTotalItemHeight = m_listScript[0].GetHeight() * 4.0f + m_list.itemSpacing * 4.0f;
		return fTotalItemHeight;
	}

	// Get : List Height.
	private float GetListHeight(float fTotalItemHeight)
	{
		float dDescBottomPosY	= GetDescBottomPosY (); 
		// The list never extends past the bottom of the description. With the description bottom
		// at 60 and items totalling 88, the list is 60 high and the slider turns on.
		float fListHeight		= Mathf.Min(dDescBottomPosY, fTotalItemHeight);

		return fListHeight;
	}

	// Get : Current Acc Data.
	private ItemAccData GetCurrentAccData()
	{
		return GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
	}

	// Get : 악세서리의 최대 레벨. (소지하지 않은 경우 0)
	private int GetMaxLevel()
	{
		int iMaxLevel = 0;
		ItemAccData cData = GetCurrentAccData();
		if (cData != null) iMaxLevel = cData.m_iLimitLevel;

		return iMaxLevel;
	}

	// Create : Status Item.
	void CreateList()
	{
		m_listScript = new List<PopupShopStatusItem>();

		// list item spacing.
		m_list.itemSpacing = 2;

		int iMaxLevel = GetMaxLevel();

		for (int i = 0; i < 4; i++) {
			Object objItem = Resources.Load("UI/PopupPanel/PopupShopStatusItem");
			GameObject objItemList = Instantiate(objItem) as GameObject;
			PopupShopStatusItem cItem = objItemList.GetComponent<PopupShopStatusItem>();

			// 아이템의 생성 관련한 초기화.
			cItem.InitBeforeCreate(m_vResizeRatio.x, 1.0f);

			// create item
			IUIListObject iUIObject = m_list.CreateItem(objItemList);
			// Re-read the component from the object the list created, so that the init and
			// delegates below land on the row that is actually shown.
			cItem = iUIObject.gameObject.GetComponent<PopupShopStatusItem>();

			// init
			cItem.InitForUpgrade((Season2StatusUser.StatType)(i + 1), iMaxLevel);

			// 튜토리얼 - 업그레이드 처리 후.
			cItem.m_delTutAfter = (int iDiffCnt)=> {
				m_flourUI.PlayDiffFlour(iDiffCnt, null);
			};

			// 진주 가루, pearl power 감소 파티클.
			cItem.m_delPlayParticle = ()=> {
				PlayParticle ();
			};

			// 강화 후 처리.
			cItem.m_delUpgradeAfter = (int iConsumedFlour)=> {
				m_flourUI.PlayDiffFlour(iConsumedFlour, null);
			};

			m_listScript.Add(cItem);
			// The loaded instance only serves as a template for CreateItem and is destroyed here.
			// That is why cItem is fetched again from the list's own object before its handlers
			// are attached.
			Destroy(objItemList);
		}

		// CreateAfter runs only after all four rows exist in the list.
		for (int i = 0; i < m_listScript.Count; i++)
			m_listScript[i].CreateAfter();
	}

	//-------------------------------------------------------------------

	private void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
		// 각 스탯\n능력치를 나타냅니다.
		string strLocTerm = "#S7_Tooltip_Status";
		GParticleCamera.ShowToolTip(strLocTerm, null, TextAnchor.MiddleCenter);
	}

	// 튜토리얼 버튼 터치.
	private void OnUpgradeTutorial()
	{
		if (D.L) Debug.Log("OnUpgradeTutorial");

		// Returns while a dialog reference is held, so repeated taps can't stack dialogs.
		if (m_popupNpc != null)  return;

		// This handler is bound only in the branch that calls SetNewMark, so m_objNewMark exists
		// here.
		m_objNewMark.SetActive (false);

		NpcDialogUISytle npcDialogUIStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, 
																 NpcType.Camilla, 0.8f);
		// The tutorial event is sent before the dialog opens. Closing the dialog leads straight
		// into the upgrade popup.
		AccessoryLimitPassInfo.SendEvent ("EV_TUT_ACC_1");
		m_popupNpc = PopupNpcDialogCamera.Instantiate();
		m_popupNpc.ShowCustomDialog("#LimitPass_TutorDesc", npcDialogUIStyle);
		m_popupNpc.m_delegateClose = delegate()
		{
			ShowAccUpgradeCamera ();
		};
	}

	// 악세서리 레벨 한계에 도달했을 때의 팝업.
	private void OnUpgradeMax()
	{
		if (D.L) Debug.Log("OnUpgradeMax");

		// Only one cap popup at a time. The popup is hidden on either answer, and its No button is
		// removed.
		if (m_popup != null)  return;

		m_popup						= PopupCamera.Instantiate();
		m_popup.m_textTitle.LocalizedText	= "#LimitPass";
		m_popup.m_textContents.LocalizedText = "#LimitPass_MaxLevelPopup";
		m_popup.m_buttonNo.gameObject.SetActive(false);
		m_popup.m_delegateCommand = delegate(PopupCamera popup, bool yes)
		{
			popup.Hide();
		};
		m_popup.Show();
	}

	// 악세서리 레벨 한계 증가 최초 시작 후, 처음 버튼 클릭.
	private void OnUpgradeNewMaxLevel()
	{
		if (m_popupNpc != null)  return;

		// Npc 대화창을 처음 보여줌. 보여준 후에는 플래그 제거.
		AccessoryLimitPassInfo.Instance.RemoveNewMaxLevelKeyword();
		m_objNewMark.SetActive (false);

		NpcDialogUISytle npcDialogUIStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, 
																 NpcType.Camilla, 0.8f);
	
		m_popupNpc = PopupNpcDialogCamera.Instantiate();
		m_popupNpc.ShowCustomDialog("#LimitPass_UpdateNDesc", npcDialogUIStyle);
		m_popupNpc.m_delegateClose = delegate()
		{
			ShowAccUpgradeCamera ();
		};
	}

	// 업그레이드.
	private void OnUpgrade()
	{
		if (D.L) Debug.Log("OnUpgrade");

		ShowAccUpgradeCamera ();
	}

	// 악세서리 강화, 전직 팝업.
	private void ShowAccUpgradeCamera()
	{
		PopupAccUpgradeCamera cPopupCamera = PopupAccUpgradeCamera.Instantiate();
		cPopupCamera.Init (
			// 강화 or 제한 증가 완료.
			(iMaxLv)=> {
				// 악세서리 강화 카메라에서 강화 완료 후, 악세서리 레벨의 상한치 설정.
				for (int i = 0; i < m_listScript.Count; i++) {
					// After an upgrade or a limit raise, every row updates to the new level cap.
					m_listScript [i].UpdateStatusInfo(iMaxLv);
				}
			},
			// 악세서리 강화 or 전직 팝업 hide.
			()=> {
				StatusInfo.UpdateEvolutionMark();
				// The button is rebound after the popup closes, because the tutorial, max-level
				// and evolution flags may have changed inside it.
				SetUpgradeBtn();
			}
		);

		cPopupCamera.Show();
	}
}
