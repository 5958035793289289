/*
 * Shows one item slot: icon, grade outline colour, grade stars, a sign-plus-count label, an
 * optional top message and a touchable background button. Each CreateItemInfo overload sets the
 * item id, grade, count and sign, then runs the same refresh chain. That chain writes the count
 * label, loads the icon, sets stars and outline colour, applies input state and bonus layout, and
 * clears the top message. ResetNone runs most of that chain with everything emptied. Icons arrive
 * through an asynchronous ItemLoader callback that ends in LoadAfter, which fires m_delLoadAfter.
 * SetInputState points the background button's scriptWithMethodToInvoke at this component, and
 * OnSelect forwards to whichever selection delegate is set.
 */
using UnityEngine;

public class ItemInfoCommonUI : MonoBehaviour
{
    public Transform            m_tmItemParent;
	public SpriteRoot			m_imgItemGradeColor;
    public SpriteText           m_textTopMessage = null;
    public SpriteText           m_textUpgradCount;
    public SpriteRoot           m_imgParts;
    private UIButton			m_btnBG;

    private GameObject          m_objIcon;
    private string              m_strItemId = null;
    /// <summary>
    /// Holds the equipment grade, or the upgrade level for pearls, and drives both stars and
    /// outline colour.
    /// </summary>
    private int                 m_iGrade    = -1;
    private int                 m_iUpgradeCnt = 0;
    /// <summary>
    /// Stored so the parameterless SetInputState can reapply it.
    /// </summary>
    private bool                m_bInputState = true;
    private EquipSocketItemInfo m_socketData = null;
    
    public DelegateLoadAfter    m_delLoadAfter = null;
    public DelegateOnSelect     m_delOnSelect = null;
    public DelegateOnSelect2	m_delOnSelect2 = null;

    public CommonGradeManager   m_equipGradeManager;
    public CommonGradeManager   m_pearlGradeManager;
	public GameObject			m_objArrow;

	/// <summary>
	/// True only while an ItemLoader request is pending; used to cancel it before a new load or a
	/// reset.
	/// </summary>
	private bool            m_bIsLoadingIcon = false;
	private bool			m_bShowGradeStar = false;
	private bool			m_bBonusMode = false;

	/// <summary>
	/// The setter refreshes the stars immediately.
	/// </summary>
	public bool ShowGradeStar {
		get{ return m_bShowGradeStar; }
		set{ m_bShowGradeStar = value; SetStarByGrade(); }
	}

	/// <summary>
	/// The setter switches the count label between normal and bonus layout immediately.
	/// </summary>
	public bool BonusMode {
		get{ return m_bBonusMode; }
		set{ m_bBonusMode = value; LayoutBonusMode(); }
	}

    private FishingItem m_data = null;

	/// <summary>
	/// Last sign given to SetUpgradeCntText; LayoutBonusMode reuses it to rebuild the normal label.
	/// </summary>
	private string				m_strSign = string.Empty;
    private Vector2             m_vSize = Vector2.zero;

    /// <summary>
    /// Bonus layout moves the count label left (x 4.6 instead of 9.148) and shrinks its characters
    /// from 7.5 to 6.5.
    /// </summary>
    private static Vector3		POS_UPGRADE_COUNT_DEFAULT = new Vector3 (9.148f, -10.39f, -1f);
	private static Vector3		POS_UPGRADE_COUNT_BONUS = new Vector3 (4.6f, -10.39f, -1f);
	private static float		CHAR_SIZE_UPGRADE_COUNT_DEFAULT = 7.5f;
	private static float		CHAR_SIZE_UPGRADE_COUNT_BONUS = 6.5f;

    void Start()
    {
        m_textUpgradCount.TextSPO = m_textUpgradCount.text;
    }
    
    void Update()
    {
    
    }

	public Vector2 GetSize() 
	{
		return m_vSize;
	}

	// 장비/낚싯대의 Grade, 펄의 Upgrade등급으로 구분한다.
	private int GetItemGrade(string strItemId)
	{
		if (GameData.IsRod(strItemId)) {
			return GameData.GetItemRod(strItemId).m_iGrade;
		}
		else if (GameData.IsReel(strItemId)) {
			return GameData.GetItemReel(strItemId).m_iGrade;
		}
		else if (GameData.IsLine(strItemId)) {
			return GameData.GetItemLine(strItemId).m_iGrade;
		}
		else if (GameData.IsLure(strItemId)) {
			return GameData.GetItemLure(strItemId).m_iGrade;
		}
		else if (GameData.IsEtc(strItemId)) {
			return GameData.GetItemEtc(strItemId).m_iGrade;
		}

		return 0;
	}

	/// <summary>
	/// Etc items are the only GetItemGrade category without default stars, while pearls have them.
	/// </summary>
	public static bool GetDefaultShowGradeStarByItemID(string strItemId)
	{
		if (GameData.IsRod(strItemId) || GameData.IsReel(strItemId) || GameData.IsPearl(strItemId) || GameData.IsLine(strItemId) || GameData.IsLure(strItemId)) {
			return true;
		}
		return false;
	}

    //장비 아이템 정보 
    public void CreateItemInfo(FishingItem data, bool bInput)
	{
        // Rod and reel show "+" and their upgrade level. Pearls show no label and keep a count of
        // 0. Any other item shows "x" with its stack count, which is also stored in m_iUpgradeCnt,
        // e.g. a stack of 3 gives "x" followed by ChangeValueString2(3, 2).
        m_bInputState = bInput;

        m_data = data;

        m_strItemId = m_data.m_strItemID;
		if (GameData.IsPearl (m_strItemId)) {
			m_iGrade = m_data.m_iUpgrade;
		} 
		else {
			m_iGrade = GetItemGrade (m_data.m_strItemID);
		}

        m_iUpgradeCnt = m_data.m_iUpgrade;
		m_bShowGradeStar = GetDefaultShowGradeStarByItemID (m_data.m_strItemID);

		if (GameData.IsRod(m_data.m_strItemID) || GameData.IsReel(m_data.m_strItemID)) {
			SetUpgradeCntText("+", m_data.m_iUpgrade);
		}
		else if (GameData.IsPearl(m_data.m_strItemID)) {
			SetUpgradeCntText(string.Empty, 0);
			m_iUpgradeCnt = 0;
		}
		else {
			SetUpgradeCntText("x", m_data.m_iCount);
			m_iUpgradeCnt = m_data.m_iCount;
		}
     
        LoadIcon();
        
        SetStarByGrade();
        
        SetGradeColorByGrade();
  
		SetInputState();

		LayoutBonusMode();
		SetTopMessage (string.Empty);
    }

	/// <summary>
	/// The five-argument overload replaces m_data again and overrides the sign for pearls and other
	/// items, so the sign picked here only matters for rods and reels.
	/// </summary>
	public void CreateItemInfo(string strItemId, int iGrade, int iCount, bool bInput)
	{
		string strSign = null;
		m_data = new FishingItem ();
		m_data.m_strItemID = strItemId;
		if (GameData.IsRod (strItemId) || GameData.IsReel (strItemId)) {
			strSign = "+";
		}
		else if (GameData.IsPearl (strItemId)) {
			strSign = string.Empty;
		}
		else {
			strSign = "x";
		}
		CreateItemInfo (strItemId, iGrade, strSign, iCount, bInput);
	}

	/// <summary>
	/// iUpgradeCnt is an upgrade level for rods and reels but a stack count for other items. For
	/// pearls it is still shown if positive, though with no sign.
	/// </summary>
	public void CreateItemInfo(string strItemId, int iGrade, string strSign, int iUpgradeCnt, bool bInput)
	{
		m_data = new FishingItem ();
		m_data.m_strItemID = strItemId;
		if (GameData.IsRod (strItemId) || GameData.IsReel (strItemId)) {
			m_data.m_iUpgrade = iUpgradeCnt;
			m_data.m_iCount = 1;
			m_bShowGradeStar = true;
		} 
		else if (GameData.IsPearl (strItemId)) {
			strSign = string.Empty;
			m_data.m_iCount = 1;
			m_bShowGradeStar = true;
		}
		else {
			strSign = "x";
			m_data.m_iCount = iUpgradeCnt;
			m_bShowGradeStar = false;
		}

		m_strItemId = strItemId;
		m_iGrade = iGrade;
		m_iUpgradeCnt = iUpgradeCnt;

		SetUpgradeCntText(strSign, m_iUpgradeCnt);

		LoadIcon ();

		SetStarByGrade ();

		SetGradeColorByGrade ();

		SetInputState(bInput);

		LayoutBonusMode();

		SetTopMessage (string.Empty);
	}

    
    /// <summary>
    /// Unlike the other overloads, this one leaves m_data and m_bShowGradeStar as the previous item
    /// set them, and it always disables input.
    /// </summary>
    public void CreateItemInfo(string strItemId, int iGrade, int iNeedCnt)
    {        
        m_iUpgradeCnt = 0;
        m_strItemId = strItemId;
        m_iGrade = iGrade;
		m_strSign = "x";
		m_iUpgradeCnt = iNeedCnt;
		
		SetUpgradeCntText ("x", iNeedCnt);
         
        LoadIcon();

        SetStarByGrade();

        SetGradeColorByGrade();

		SetInputState(false);

		LayoutBonusMode();
		SetTopMessage (string.Empty);
    }
    
    public void SetInputState(bool bEnable)
    {
        m_bInputState = bEnable;
        SetInputState();
    }

    /// <summary>
    /// A count of zero or less clears the whole label, sign included: ("+", 0) shows nothing, ("+",
    /// 5) shows "+" followed by ChangeValueString2(5, 2).
    /// </summary>
    private void SetUpgradeCntText(string strText, int iUpgradeCount)
    {
		m_strSign = strText;
		if (strText != null && strText.Length > 0) {
			m_textUpgradCount.Text = strText;
		}
		else {
			m_textUpgradCount.Text = string.Empty;
		}

		if (iUpgradeCount > 0) {
			m_textUpgradCount.Text += (GameData.ChangeValueString2 (iUpgradeCount, 2));
		}
		else {
			m_textUpgradCount.Text = string.Empty;
		}

		ResizeUpgradeCntText (1);
    }

	/// <summary>
	/// Zero or negative line counts are treated as 1; the default character size is reapplied
	/// before the resize.
	/// </summary>
	public void ResizeUpgradeCntText (int iMaxLineCount = 1)
	{
		// 크기 조정
		if (iMaxLineCount <= 0) {
			iMaxLineCount = 1;
		}
		m_textUpgradCount.SetCharacterSize (CHAR_SIZE_UPGRADE_COUNT_DEFAULT);
		m_textUpgradCount.ResizeByLineCount (iMaxLineCount);
	}

	/// <summary>
	/// The top message height is part of the reported size, so the size is recomputed after every
	/// change.
	/// </summary>
	public void SetTopMessage(string strText)
	{
		m_textTopMessage.LocalizedText = strText;
		ComputeUISize ();
	}

    //업그레이드 
    public void UpdateInfo(int iUpgradeCnt)
    {
        // Writes "+" with the plain number, bypassing m_strSign, ChangeValueString2 and resizing,
        // so a stack item updated here shows "+" instead of "x".
        m_iUpgradeCnt = iUpgradeCnt;

        if (iUpgradeCnt > 0) 
        {
            m_textUpgradCount.Text = "+" + m_iUpgradeCnt;
        }
        else
        {   
            m_textUpgradCount.Text = string.Empty;
        }

    }
    
    private void SetInputState()
    {
		// SetInputState가 Start()보다 먼저 호출될 수 있으므로 이 시점에서 검사
		if (m_btnBG == null) {
			m_btnBG = m_tmItemParent.gameObject.GetComponent<UIButton> ();
		}
		// The button calls methods on this component, which is how OnSelect is reached.
		m_btnBG.scriptWithMethodToInvoke = this;
		m_btnBG.controlIsEnabled = m_bInputState;
    }
    
    public void SetIconScale(Vector3 vScale)
    {
        if (m_objIcon == null)
            return;
        
        m_objIcon.transform.localScale = vScale;
    }
    
    public void SetBtnScale(Vector3 vScale)
    {
        m_btnBG.transform.localScale = vScale;
    }
    
    public void UpdateUI()
    {
		if (D.L) { Debug.LogWarning ("unembodiment"); }
    }
    
    #region 로드_
    /// <summary>
    /// Pearl icons are scaled to 0.61 and others to 0.77. Items with emblem part data take the
    /// emblem texture path, which never sets the loading flag or calls LoadAfter, so m_delLoadAfter
    /// does not fire for them.
    /// </summary>
    private void LoadIcon()
    {
		// 로딩 중에 또 요청 오면 중지해준다.
		if (m_bIsLoadingIcon) {
			ItemLoader.CancelLoadIcon(this);
			m_bIsLoadingIcon = false;
		}

		float fIconSize = 0.77f;
		if (GameData.IsPearl(m_strItemId)) {
			fIconSize = 0.61f;
		}
		if (m_objIcon != null) {
			UnityUtil.DestroyIcon(m_objIcon);
			m_objIcon = null;
		}

		EmblemPartData data = GameData.GetEmblemPartData (m_strItemId);
		if (data != null) { 
			EmblemUtil.SetEmblemTexture2 (m_strItemId, m_imgParts, null);
		} 
		else {
			m_bIsLoadingIcon = true;
			// A null icon still ends in LoadAfter, so the after-load callback runs on failure too.
			ItemLoader.LoadIcon(this, m_strItemId, delegate(IconLoadResult result) {
				m_objIcon = result.go;
				if (m_objIcon == null) {
					LoadAfter();
					return;
				}

				// The parent gets the input layer while the icon and logo get the no-input layer.
				UnityUtil.SetLayerRecursively(m_tmItemParent, UnityLayer.Show_Input);
				m_objIcon.transform.parent = m_tmItemParent;
				m_objIcon.transform.localPosition = new Vector3(0.1f, 0.1f, -0.5f);
				m_objIcon.transform.localScale = new Vector3(fIconSize, fIconSize, fIconSize);
				m_objIcon.layer = UnityLayer.Show_NoInput;

				UnityUtil.ResizeIcon (m_objIcon, 24);

				UnityUtil.AddSubjectOnParentPanel(m_objIcon);

				ShopItemData itemData = ShopItemData.Create(m_strItemId);
				// 해외 대우 모델인 경우 로고 표시
				if (itemData != null && itemData.m_iMaker == 2) {
					// 아이콘에 로고 붙여주기
					Object obj = Resources.Load("UI/Common/Maker_DAIWA");
					if (obj != null) {
						GameObject go = Instantiate(obj) as GameObject;
						go.transform.parent = m_objIcon.transform;
						go.transform.localPosition = new Vector3(-4.2f, -8.0f, -0.2f);
						go.transform.localScale = new Vector3(0.84f, 0.84f, 1.0f);
						go.layer = UnityLayer.Show_NoInput;								
						UnityUtil.AddSubjectOnParentPanel(go);
					}
					else {
						if (D.L) { Debug.LogError("DAIWA Logo Load Fail!"); }
					}
				}
				LoadAfter();
			}, true);
		}
    }

    // 로드 후 처리. 성공/실패에 관계 없이 호출됨.
    private void LoadAfter()
    {
        // 콜백
        if (m_delLoadAfter != null) {
            m_delLoadAfter();
		}
		m_bIsLoadingIcon = false;
    }
    #endregion
    #region 기타_
    public void ResetNone()
    {
        SetInputState(false);

        // With an empty id and grade 0, the stars show nothing and the outline colour becomes
        // clear.
        m_strItemId = string.Empty;
        m_iGrade = 0;

        // A load still in flight is cancelled, and any existing icon is destroyed.
        if (m_bIsLoadingIcon) {
            ItemLoader.CancelLoadIcon(this);
            m_bIsLoadingIcon = false;
        }
        if (m_objIcon)
        {
            UnityUtil.DestroyIcon(m_objIcon);
            m_objIcon = null;

            ItemLoader.CancelLoadIcon(this);
        }
        
        SetStarByGrade();
        
        SetGradeColorByGrade();

		SetInputState();

        m_iUpgradeCnt = 0;
        SetUpgradeCntText(string.Empty, 0);

		LayoutBonusMode();

		SetTopMessage(string.Empty);
    }
	
	/// <summary>
	/// At most one manager receives the real grade; the other is set to 0, and both are 0 when
	/// stars are hidden.
	/// </summary>
	private void SetStarByGrade() {	
		if (m_bShowGradeStar) {
			if (GameData.IsPearl(m_strItemId)) {
				m_equipGradeManager.SetGrade (m_strItemId, 0);
				m_pearlGradeManager.SetGrade (m_strItemId, m_iGrade);
			}
			else {
				m_equipGradeManager.SetGrade (m_strItemId, m_iGrade);
				m_pearlGradeManager.SetGrade (m_strItemId, 0);
			}
		} 
		else {
			m_equipGradeManager.SetGrade (m_strItemId, 0);
			m_pearlGradeManager.SetGrade (m_strItemId, 0);
		}
	}
	
	/// <summary>
	/// Gold and cash hide the outline sprite entirely; otherwise any grade above 0, e.g. 3, takes
	/// ShopInfo's outline colour for that grade, and grade 0 or below is transparent.
	/// </summary>
	private void SetGradeColorByGrade()
	{
		if (GameData.IsGold(m_strItemId) || GameData.IsCash(m_strItemId)) {
			UnityUtil.SetLayerRecursively(m_imgItemGradeColor, UnityLayer.Hide);
		}
		else {
			UnityUtil.SetLayerRecursively(m_imgItemGradeColor, UnityLayer.Show_NoInput);
		}

		if (m_iGrade > 0) {
			m_imgItemGradeColor.Color = ShopInfo.GetGradeOutlineColor (m_iGrade);
		}
		else {
			m_imgItemGradeColor.Color = Color.clear;
		}
	}

    // 전체 터치 영역 계산
    private void ComputeUISize()
    {
        // Width is the button width; height adds the top message, e.g. a 40-high button with a
        // 12-high message gives 52.
        float btnWidth = m_btnBG.width;
        float btnHeight = m_btnBG.height;        
        m_vSize.x = btnWidth;
        m_vSize.y = btnHeight + m_textTopMessage.TotalHeight;
    }

    public float GetBtnWidth()
    {
        return m_btnBG.width;
    }
    #endregion
    #region 이벤트_
    /// <summary>
    /// m_delOnSelect wins when both are set; m_delOnSelect2 gets m_data, which the three-argument
    /// CreateItemInfo does not refresh.
    /// </summary>
    private void OnSelect()
    {
        if (m_delOnSelect != null)
        {
            m_delOnSelect(m_strItemId, m_iGrade, m_iUpgradeCnt);
        }
        else if (m_delOnSelect2 != null)
        {
            m_delOnSelect2(m_data, m_iGrade);
        }
    }
    #endregion

	public delegate void DelegateLoadAfter();
	public delegate void DelegateOnSelect(string strItemId, int iGrade, int iUpgradeCnt);
	public delegate void DelegateOnSelect2(FishingItem itemInfo, int iGrade);

	#region 출현 Effect_
	public void PrepareForLastStamp() {
		m_equipGradeManager.PrepareForLastStamp ();
	}

	public void PlayLastStamp(System.Action delDone) {
		m_equipGradeManager.PlayLastStamp (delDone);
	}
	#endregion

	/// <summary>
	/// Unlike SetUpgradeCntText, rods and reels get no zero check or ChangeValueString2: upgrade 0
	/// gives "+0" here but an empty label in the slot.
	/// </summary>
	public static string GetTextItemUpgradeCnt(FishingItem item) {
		if (GameData.IsRod(item.m_strItemID) || GameData.IsReel(item.m_strItemID)) {
			return "+" + item.m_iUpgrade.ToString ();
		}
		else if (GameData.IsPearl(item.m_strItemID)) {
			return string.Empty;
		}
		else {
			return "x" + GameData.ChangeValueString2 (item.m_iCount, 2);
		}
	}

	/// <summary>
	/// Bonus layout shows m_data.m_iCount as a percentage, e.g. 15 becomes "15%", and shows the
	/// arrow. Leaving it rebuilds the normal label from m_strSign and m_iUpgradeCnt and restores
	/// the default position and size.
	/// </summary>
	private void LayoutBonusMode() {
		if (m_bBonusMode) {
			m_textUpgradCount.Text = m_data.m_iCount.ToString () + "%";
			m_textUpgradCount.transform.localPosition = POS_UPGRADE_COUNT_BONUS;
			m_textUpgradCount.SetCharacterSize (CHAR_SIZE_UPGRADE_COUNT_BONUS);
			m_objArrow.SetActive (true);
		} 
		else {
			SetUpgradeCntText (m_strSign, m_iUpgradeCnt);
			m_textUpgradCount.transform.localPosition = POS_UPGRADE_COUNT_DEFAULT;
			m_textUpgradCount.SetCharacterSize (CHAR_SIZE_UPGRADE_COUNT_DEFAULT);
			m_textUpgradCount.ResizeByLineCount (1);
			m_objArrow.SetActive (false);
		}
	}
}
