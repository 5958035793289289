/*
 * Drives one slot of the material item grid. Init fills the slot with an item's grade, icon,
 * upgrade level, equipped tag and lock mark, or clears it to an empty slot when data is null. A
 * tap reaches OnSelect through the UIButton, which toggles the check mark and reports the index,
 * data, new state and the slot itself through m_delSelect. A dimmed slot hides its check group and
 * ignores selection changes. MatItemInfo bundles an item with its dim and selection flags.
 */
using UnityEngine;



public class PopupEvolutionMatItem : MonoBehaviour
{
	public delegate void DelegateSelect( int index, ShopItemData data, bool bSelected, PopupEvolutionMatItem obj );

	public CommonGradeManager	m_equipGradeManager;
	public GameObject			m_objTag;
	public GameObject			m_objDim;
	public SpriteRoot			m_imgGradeColor;
	public SpriteText			m_Tagtext;
	public GameObject			m_objTmCheck;
	public GameObject			m_objImgCheck;
	public GameObject			m_objImgUncheck;
	public GameObject			m_objImgLock;
	public SpriteText			m_textUpgrade;


	ShopItemData		m_data;

	SpriteRoot			m_imgBtn;
	GameObject			m_objIcon;


	bool	m_bTagActive		= false;
	bool	m_bDim				= false;
	bool	m_bEvolutionMark	= false;
	bool	m_bNewMark			= false;

	public DelegateSelect	m_delSelect		= delegate( int a, ShopItemData b, bool c, PopupEvolutionMatItem d ) { return; };

	/// <summary>
	/// Stays -1 until Init assigns the slot's position; the value is echoed back through
	/// m_delSelect.
	/// </summary>
	int			m_index			= -1;
	bool		m_bSelected		= false;
	
	

	void Awake()
	{
		UIButton button			= GetComponent<UIButton>();
		button.methodToInvoke	= "OnSelect";

		m_textUpgrade.OutlineLineColor	= Color.black;
		m_textUpgrade.OutlineTextColor	= Color.white;
	}


	public bool IsDim()
	{
		return m_bDim;
	}


	public bool IsExistData()
	{
		if ( m_data != null )
			return true;

		return false;
	}


	/// <summary>
	/// Dimming hides the check group. SetSelected and ToggleSelected return early while the slot is
	/// dim, so its selection state is frozen.
	/// </summary>
	public void SetDim( bool bDim )
	{
		m_bDim				= bDim;

		m_objDim.SetActive( m_bDim );
		m_objTmCheck.SetActive( !m_bDim );

		SetUpgradeText( 0 );
	}

	/// <summary>
	/// Safe to call again on a reused slot: the previous icon is unregistered and destroyed first,
	/// so repeated calls don't stack icons. The button tint is reset to 0.6 gray each time.
	/// </summary>
	public  void Init( int index, ShopItemData data = null, bool bSelected = false )
	{
		m_index				= index;

		if ( m_imgBtn == null )
			m_imgBtn		= gameObject.GetComponent<SpriteRoot>();
		m_imgBtn.Color 		= new Color(0.6f, 0.6f, 0.6f );


		if ( m_objIcon != null )
		{
			UnityUtil.RemoveSubjectOnParentPanel( m_objIcon );
			UnityUtil.DestroyIcon( m_objIcon );
			m_objIcon		= null;
		}


		if ( m_Tagtext != null )
		{
			m_Tagtext.LocalizedText = "#S7_Equiped";
		}


		m_data					= data;

		if ( data != null )
		{
			SetGradeUI( data.m_iGrade );

			CreateIcon( data.m_strItemID );
			
			SetUpgradeText( data.m_iUpgrade );

			if ( m_objTag != null )
			{
				// The tag is shown only for items UserInfo reports as equipped, and is tinted with
				// a fixed colour.
				if ( UserInfo.Instance.IsEquip(m_data.m_nItemUID) == false )
				{
					m_objTag.SetActive( false );
				}
				else
				{
					m_objTag.SetActive( true );
					PackedSprite sprite = m_objTag.GetComponent<PackedSprite>();
					sprite.SetColor( new Color( 0.40784314f, 0.24705882f,0.99607843f,1f ) );
				}
			}
			
			
			// SetSelected also re-enables the check group, which the null-data branch below
			// disables.
			SetSelected( bSelected );
			m_objImgLock.SetActive( data.m_bLock );
		}
		else
		{
			// Empty slot: the grade display is reset with a fixed item ID and grade 0, every mark
			// is hidden, and -1 blanks the upgrade text.
			m_equipGradeManager.SetGrade( "Ro_0001_01", 0 );
		
			m_imgGradeColor.gameObject.SetActive( false );
			if ( m_objTag != null )
				m_objTag.SetActive( false );
			m_objTmCheck.SetActive( false );
			m_objImgLock.SetActive( false );
			SetUpgradeText( -1 );

		}
	}
	
	void SetGradeUI( int grade )
	{
		m_equipGradeManager.SetGrade( m_data.m_strItemID, grade );
		m_imgGradeColor.gameObject.SetActive( true );
		m_imgGradeColor.Color = ShopInfo.GetGradeColor( grade );
	}

	/// <summary>
	/// -1 means blank; other values print as a plus sign and the number, so 0 gives "+0" and 3
	/// gives "+3".
	/// </summary>
	void SetUpgradeText( int up )
	{
		if ( up == -1 )
		{
			m_textUpgrade.Text 	= string.Empty;
			return;
		}

		if ( up == 0 )
		{
			m_textUpgrade.Text 	= "+0";
		}
		else
		{
			m_textUpgrade.Text 	= "+" + up;
		}
	}
	
	/// <summary>
	/// The icon arrives through a callback, which parents it under the slot at z -0.2, sets it to
	/// 13×13 when it has a SpriteRoot, and registers it with the parent panel; Init undoes this
	/// before replacing it. OnDestroy cancels any load still pending for this slot.
	/// </summary>
	void CreateIcon( string strItemID )
	{
		ItemLoader.LoadIcon( this, strItemID, delegate( IconLoadResult result )
		{
			m_objIcon = result.go;
			if ( m_objIcon != null )
			{
				m_objIcon.transform.parent	= transform;
				m_objIcon.transform.localPosition = new Vector3( 0.0f, 0.0f, -0.2f );
				m_objIcon.transform.localScale = Vector3.one;  
				SpriteRoot sprite = (SpriteRoot)m_objIcon.GetComponent(typeof(SpriteRoot));
				if ( sprite != null )
				{
					sprite.SetSize( 13.0f, 13.0f );
				}
				UnityUtil.AddSubjectOnParentPanel( m_objIcon );
			}
		});
	}
	

	/// <summary>
	/// Empty slots ignore taps. A dim slot still fires m_delSelect, but with m_bSelected unchanged,
	/// because ToggleSelected returns early.
	/// </summary>
	public void OnSelect()
	{
		if ( m_data != null )
		{
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

			ToggleSelected();
			m_delSelect( m_index, m_data, m_bSelected, this );
		}
	}

	void ToggleSelected()
	{
		if ( m_bDim == true )
			return;

		SetSelected( !m_bSelected );
	}

	/// <summary>
	/// Reactivates the check group if Init hid it, then shows exactly one of the check and uncheck
	/// images.
	/// </summary>
	public void SetSelected( bool bSelected )
	{
		if ( m_bDim == true )
			return;

		m_bSelected				= bSelected;
		if ( m_objTmCheck.activeSelf == false )
		{
			m_objTmCheck.SetActive( true );
		}

		if ( m_bSelected == true )
		{
			m_objImgCheck.SetActive( true );
			m_objImgUncheck.SetActive( false );
		}
		else
		{
			m_objImgCheck.SetActive( false );
			m_objImgUncheck.SetActive( true );
		}
	}


	/// <summary>
	/// Binds the button's callback to this component by method name; Awake only sets the name, and
	/// Start also sets the target script.
	/// </summary>
	void Start()
	{
		UIButton button			= GetComponent<UIButton>();
		button.methodToInvoke	= "OnSelect";
		button.scriptWithMethodToInvoke = this;
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon( this );
	}
}

/// <summary>
///	처리순서를 구하기위한 클래스
/// </summary>
public class MatItemInfo
{
	public ShopItemData		m_ItemData;
	public bool				m_bDim;
	public MAT_DIM_TYPE		m_eDimType;
	public bool				m_bSelected;

}
