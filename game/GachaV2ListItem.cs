/*
 * Shows one possible gacha prize in a list: its icon, localized name, count range, grade stars and
 * grade-coloured outline. It also runs an effect in which two balls travel around the frame. Init
 * builds the per-state effect table and calls UpdateUI, which can be called again to show another
 * item. Other code drives the effect through SetEffectState, and Update calls the matching method
 * every frame. MoveBall1 and MoveBall2 move the balls along corner points laid out by
 * SetEffectAnimation.
 */
using UnityEngine;

public class GachaV2ListItem : MonoBehaviour 
{
	public Transform	m_tmItemPos = null;
	
	public SpriteRoot	m_imgItemBG = null;
	public SpriteRoot	m_imgItemBGCover = null;
	public SpriteRoot	m_imgEffectBallLeft = null;
	public SpriteRoot	m_imgEffectBallRight = null;
	public SpriteRoot	m_imgItemOutline = null;
	public SpriteText	m_textItemName = null;
	public SpriteText	m_textItemRandomCnt = null;
	public SpriteRoot	m_imgBGItemName = null ;
	
	public GameObject[]	m_arrObjStar = null;  // 골드 - 씰버 - 브론즈
	public GameObject[]	m_arrObjPearlStar;    // 골드 - 씰버 - 브론즈

	public CommonGradeManager m_gradeManager;
	public CommonGradeManager m_pearlGradeManager;

	Material	m_matCountText = null;
	
	private GameObject	m_objItemIcon = null;

	Transform			m_tmEffectLeft;
	Transform			m_tmEffectRight;

	private string		m_strItemId;
	private int			m_iIdx;
	private EffectState m_eEffectState;
	
	private GachaItemInfo m_info = null;

	public delegate void DelegateEffectAni();
	/// <summary>
	/// Indexed by EffectState and filled in Init; while it is still null before Init, Update does
	/// nothing.
	/// </summary>
	DelegateEffectAni[] m_delEffectAni;

	public	enum	EffectState
	{
		Invalid = 0,
		MoveBall1,
		MoveBall2,

		/// <summary>
		/// Max is the table size, not a state.
		/// </summary>
		Max
	}

	/// <summary>
	/// Three corner points per ball, appended by each SetEffectAnimation call; MoveBall reads
	/// entries idx and idx + 1.
	/// </summary>
	private System.Collections.Generic.List<Vector3> m_listLeftEffectPos = new System.Collections.Generic.List<Vector3>();
	private System.Collections.Generic.List<Vector3> m_listRightEffectPos = new System.Collections.Generic.List<Vector3>();

	// Use this for initialization
	void Start () 
	{
		UnityUtil.SetButtonScript(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (m_delEffectAni != null)
			m_delEffectAni[(int)m_eEffectState]();
	}

	public void Init(int idx, GachaItemInfo itemInfo)
	{
		m_iIdx = idx;
		m_info = itemInfo;
		int itemGrade = 0;
		
		m_strItemId = m_info.GetItemID();

		m_matCountText = m_textItemRandomCnt.GetComponent<Renderer>().material;
		m_matCountText.SetColor("_Color", Color.white);
		m_matCountText.SetColor("_OutlineColor", new Color(0.02f, 0.11f, 0.24f));

		InitEffectColor();
		
		UpdateUI(idx, itemInfo);

		// The effect stays idle until SetEffectState is called.
		m_eEffectState = EffectState.Invalid;

		m_delEffectAni = new DelegateEffectAni[(int)EffectState.Max];

		m_delEffectAni[(int)EffectState.Invalid]	= Invalid;
		m_delEffectAni[(int)EffectState.MoveBall1]	= MoveBall1;
		m_delEffectAni[(int)EffectState.MoveBall2]	= MoveBall2;
	}
	
    public void UpdateUI(int idx, GachaItemInfo itemInfo)
    {
        m_info = itemInfo;
        int itemGrade = 0;

		m_strItemId = m_info.GetItemID();

        LoadItemIcon(m_strItemId);
		
		// 변경 :아이템이름을 원래 1 Line일때 big font : 
		m_textItemName.characterSize = 5f; // 1 Line
		m_textItemName.LocalizedText = m_strItemId;
		
		// Line spacing is 1.1 only for EN_KO and 1 otherwise, and it is applied before the
		// multiline resize.
		if(OptionInfo .eLanguage != LANGUAGE_OPTION.EN_KO){
			m_textItemName.lineSpacing = 1f;
		}else{
			m_textItemName.lineSpacing = 1.1f;
		}
		Localization.ResizeMultilineLocalizedText(m_textItemName, m_textItemName.Text);

        // Rods, reels and pearls show a blank count. Other items show nothing when m_iMaxCount is
        // 1 or less. Otherwise a min of 3 and a max of 10 yield ChangeValueString(3) + " - " +
        // ChangeValueString(10).
        if (GameData.IsRod(m_strItemId) || GameData.IsReel(m_strItemId) || GameData.IsPearl(m_strItemId))
        {
            m_textItemRandomCnt.Text = " ";
        }
        else
        {
            int iMinCnt = m_info.m_iMinCount;
            int iMaxCnt = m_info.m_iMaxCount;

            if (iMaxCnt <= 1)
            {
                m_textItemRandomCnt.Text = string.Empty;
            }
            else
            {
                string strBaseCnt = GameData.ChangeValueString(iMinCnt);
                string strMaxCnt = GameData.ChangeValueString(iMaxCnt);

                string strResultCnt = strBaseCnt + " - " + strMaxCnt;
                Localization.ResizeToSinglelineText(m_textItemRandomCnt, strResultCnt);
            }
        }

        // Pearls take their grade from m_dataJewellery, which must be set for pearl items, and
        // other items use the catalog grade. Each branch zeroes the other set of stars.
        if (GameData.IsPearl(m_strItemId))
        {
            itemGrade = itemInfo.m_dataJewellery.m_iGrade;

            SetStarPearlGrade(itemGrade);
            SetStarGrade(0);

			UnityUtil.ScanChildrenOfUIListItem(m_gradeManager.gameObject);
        }
        else
        {
            itemGrade = SafeGetGrade(m_strItemId);

            SetStarPearlGrade(0);
            SetStarGrade(itemGrade);

			UnityUtil.ScanChildrenOfUIListItem(m_pearlGradeManager.gameObject); 
        }

        // The name text takes the same grade colour as the outline.
        m_imgItemOutline.Color = ShopInfo.GetGradeColor(itemGrade);
        m_textItemName.Color = m_imgItemOutline.Color;

        Color alphaColor = m_imgItemBGCover.Color;
        alphaColor.a = 0;

        SetEffectAnimation();
        m_eEffectState = EffectState.Invalid;

    }


	/// <summary>
	/// Looks up m_strItemId, not the argument. Tables are tried in the order rod, lure, line, reel,
	/// material, then etc, returning 0 when the entry is missing.
	/// </summary>
	private int SafeGetGrade(string itemId)
	{
		if (GameData.IsRod(m_strItemId))
		{
			ItemRodData itemData = GameData.GetItemRod(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
		else if (GameData.IsLure(m_strItemId))
		{
			ItemBaitData itemData = GameData.GetItemLure(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
		else if (GameData.IsLine(m_strItemId))
		{
			ItemLineData itemData = GameData.GetItemLine(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
		else if (GameData.IsReel(m_strItemId))
		{
			ItemReelData itemData = GameData.GetItemReel(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
		else if (GameData.IsMaterial(m_strItemId))
		{
			ItemMaterialData itemData = GameData.GetItemMaterial(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
		else
		{
			ItemEtcData itemData = GameData.GetItemEtc(m_strItemId);
			return (itemData != null) ? itemData.m_iGrade : 0;
		}
	}

	/// <summary>
	/// The cover and both balls start fully transparent, and MoveBall sets their alpha from
	/// GachaV2UICamera while it runs.
	/// </summary>
	void InitEffectColor()
	{
		m_imgItemBGCover.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		m_imgEffectBallLeft.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_imgEffectBallRight.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	}

	public EffectState GetEffectState()
	{
		return m_eEffectState;
	}

	public void SetEffectState( EffectState eState )
	{
		m_eEffectState = eState;
	}

	void Invalid()
	{
	}

	void MoveBall1()
	{
		MoveBall(0, EZAnimation.EASING_TYPE.Linear);
	}

	void MoveBall2()
	{
		MoveBall(1, EZAnimation.EASING_TYPE.BounceOut);
	}

	/// <summary>
	/// Moves both balls between corner idx and corner idx + 1, and returns if that pair is not in
	/// the lists. fPercent comes from UnityUtil.Interpolation with the given easing and the shared
	/// m_fEffectTime. Each ball is placed at corner idx plus the gap between the two corners times
	/// fPercent, and the cover and ball alphas are set every frame.
	/// </summary>
	void MoveBall(int idx, EZAnimation.EASING_TYPE eType)
	{
		if (idx+1 >= m_listLeftEffectPos.Count)
			return;

		m_imgItemBGCover.Color = new Color(1.0f, 1.0f, 1.0f, GachaV2UICamera.Instance.m_fEffectAlpha1 );

		float fPercent = 0.0f;
		Vector3 vLeftDiff = m_listLeftEffectPos[idx + 1] - m_listLeftEffectPos[idx];
		Vector3 vRightDiff = m_listRightEffectPos[idx + 1] - m_listRightEffectPos[idx];
		fPercent = UnityUtil.Interpolation(eType,
			GachaV2UICamera.Instance.m_fEffectTime,
			1f,
			0f,
			1f);
		
		Vector3	vLeftMove = m_tmEffectLeft.localPosition;
		vLeftMove = vLeftDiff * fPercent;

		Vector3 vRightMove = m_tmEffectRight.localPosition;
		vRightMove= vRightDiff * fPercent;

		m_imgEffectBallLeft.Color = new Color(1.0f, 1.0f, 1.0f, GachaV2UICamera.Instance.m_fEffectAlpha2 );
		m_imgEffectBallRight.Color = new Color(1.0f, 1.0f, 1.0f, GachaV2UICamera.Instance.m_fEffectAlpha2 );

		m_tmEffectLeft.localPosition = m_listLeftEffectPos[idx] + vLeftMove;
		m_tmEffectRight.localPosition = m_listRightEffectPos[idx] + vRightMove;
	}

	/// <summary>
	/// Corners sit at 45.5% of the background size from the local origin, at z = -1.1. With width
	/// 100 and height 80, fLeft = 45.5 and fTop = 36.4. The left ball goes (-45.5, 36.4) → (-45.5,
	/// -36.4) → (45.5, -36.4), and the right ball goes (-45.5, 36.4) → (45.5, 36.4) → (45.5,
	/// -36.4).
	/// </summary>
	void SetEffectAnimation()
	{
		m_tmEffectLeft = m_imgEffectBallLeft.transform;
		m_tmEffectRight = m_imgEffectBallRight.transform;

		Vector3 vPos = m_imgItemBGCover.transform.localPosition;

		float	fLeft = m_imgItemBG.width * 0.455f;
		float	fRight = fLeft * -1.0f;
		float	fTop = m_imgItemBG.height * 0.455f;
		float	fBottom = fTop * -1.0f;
		float	fZ = -1.1f;

		vPos.x = fRight;
		vPos.y = fTop;
		vPos.z = fZ;
		m_listLeftEffectPos.Add(vPos);

		vPos.x = fRight;
		vPos.y = fBottom;
		vPos.z = fZ;
		m_listLeftEffectPos.Add(vPos);

		vPos.x = fLeft;
		vPos.y = fBottom;
		vPos.z = fZ;
		m_listLeftEffectPos.Add(vPos);

		vPos.x = fRight;
		vPos.y = fTop;
		vPos.z = fZ;
		m_listRightEffectPos.Add(vPos);

		vPos.x = fLeft;
		vPos.y = fTop;
		vPos.z = fZ;
		m_listRightEffectPos.Add(vPos);

		vPos.x = fLeft;
		vPos.y = fBottom;
		vPos.z = fZ;
		m_listRightEffectPos.Add(vPos);
	}

    /// <summary>
    /// Etc and material items never show stars.
    /// </summary>
    void SetStarGrade(int grade)
    {
		if (GameData.IsEtc(m_strItemId) || GameData.IsMaterial(m_strItemId))
		{
			grade = 0;
		}
        m_gradeManager.SetGrade(m_strItemId, grade);
    }

    void SetStarPearlGrade(int grade)
    {
        m_pearlGradeManager.SetGrade(m_strItemId, grade);
    }

    /// <summary>
    /// Cancels icon loads still pending for this component, then unregisters and destroys the
    /// current icon before requesting the new one.
    /// </summary>
    public void LoadItemIcon(string strItemId)
    {
        ItemLoader.CancelLoadIcon(this);

        if (m_objItemIcon != null)
        {
			UnityUtil.RemoveChildOfUIListItem(m_objItemIcon);
            UnityUtil.DestroyIcon(m_objItemIcon);
            m_objItemIcon = null;
        }

        ItemLoader.LoadIcon(
                    this,
                    strItemId,
                    result =>
                    {
						m_objItemIcon = result.go;

                        // A null result leaves the slot empty. Otherwise the icon is sized,
                        // parented at z = -0.1, scaled 0.5 and registered with the list item.
                        if (m_objItemIcon != null)
                        {
                            UnityUtil.ResizeIcon(m_objItemIcon, 24f);

                            Transform tmItemIcon = m_objItemIcon.transform;
                            tmItemIcon.parent = m_tmItemPos;
                            Vector3 itemIconPos = Vector3.zero;
                            itemIconPos.z = -0.1f;
                            tmItemIcon.localPosition = itemIconPos;
                            tmItemIcon.localScale = new Vector3(0.5f, 0.5f, 0.5f);

							UnityUtil.ScanChildrenOfUIListItem(m_objItemIcon);
                        }
                    },
                    true
                );
    }
	
	/// <summary>
	/// 아이템 정보버튼 누르면
	/// </summary>
	public void OnItemInfo()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (D.L) { Debug.Log(("OnItemInfo() : " + m_strItemId)); }

		PopupItemDetailCamera	popup = PopupItemDetailCamera.Instantiate();
		// Pearls use the overload that also passes the jewellery grade, and both overloads pass
		// the min and max counts.
		if (GameData.IsPearl(m_strItemId))
		{
			int itemGrade = m_info.m_dataJewellery.m_iGrade;
			popup.Show(m_strItemId, m_info.m_iMinCount, m_info.m_iMaxCount, itemGrade, string.Empty, Box.MyKit);
		}
		else
			popup.Show(m_strItemId, m_info.m_iMinCount, m_info.m_iMaxCount, string.Empty, Box.MyKit);
	}
}
