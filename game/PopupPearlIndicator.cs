/*
 * Drives a pearl detail popup that shows one EquipSocketItemInfo at a time and lets the player
 * sell, disassemble, evolve, unequip, favorite, set as main pearl, or feed it pearl points. Awake
 * builds the effects, animations, tip list and favorite mark proxy. The Style setter wires the
 * bottom buttons and base layout, then Show loads a pearl into m_data and refreshes the icon,
 * stars, exp bar, options and every button from it, so Style should be set before Show. Feeding
 * points happens locally first: AddExp spends up to 100 points per step through a pool of flight
 * effects, each landed effect adds its points to the exp bar, and SendAddExpPacket reports the
 * accumulated total to the server after a pause, when evolution becomes possible, or when another
 * pearl is shown. Sell, disassemble, unequip, evolution and refresh are handed to the
 * DelegateCommand fields, while favorite, main pearl and point use requests are sent directly
 * through PhpManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 펄 정보창
/// </summary>
public class PopupPearlIndicator : MonoBehaviour
{
	/// <summary>
	/// Every callback of this type is invoked with m_data, the pearl currently shown.
	/// </summary>
	public delegate void DelegateCommand(EquipSocketItemInfo data);
	
	#region Exposed To Editor
	public GameObject m_btnToolTips;
	// -- 펄 기능 설명 -- //
	public GameObject m_objDescription;
	public GameObject m_objChar;
	public UIScrollList m_scrollListDesc;
	public SpriteText m_textDesc;
	
	public GameObject m_objDescPage;
	public SpriteText m_textDescPage;
	/// <summary>
	/// Index into m_listPearlTips for the tip page; the page buttons or the static start counter
	/// can push it out of range, and Change_PearlTip wraps it back before use.
	/// </summary>
	int m_iCurDescPage;
	
	// -- 펄 기능 설명 -- //
	
	public SpriteRoot m_imgBGFrame;
	public GameObject m_objTitle;
	public SpriteText m_textTitle;
	public GameObject m_objBGPearl;
	public Transform m_tmPearl;
	public Transform m_tmStar;
	public GameObject[] m_objStars;
	public SpriteRoot m_imgExpBar;
	public SpriteText m_textExp;
	public SpriteText m_textExpShadow;
	public GameObject m_objBGOptions;
	public UIScrollList m_scrollListOption;
	public SpriteText m_textPearlName;
	/// <summary>
	/// Option rows in display order; SetNameAndOptions fills row i with the i-th parsed option, and
	/// PlayEvolution treats row grade-1 as the option revealed by the newest grade.
	/// </summary>
	public UIListItemContainer[] m_itemPearlOptions;
	public PopupPearlOptionRoller m_optionRoller;
	public GameObject m_objFrameBottom;
	public UIButton m_btnLeft;
	#region Button Left Gray
	Transform m_tmBtnLeft = null;
	public SpriteText m_textBtnLeft;
	UIButton m_btnLeftGray = null;
	/// <summary>
	/// Restores the left, right and trash buttons to enabled and visible and hides any gray
	/// overlays made earlier, so Show starts each pearl from a clean state before the Refresh
	/// methods gray out what the new pearl cannot use. The overlays are created lazily, hence the
	/// null checks.
	/// </summary>
	void InitGrayButton()
	{		
		if( D.L )	Debug.LogError("InitGrayButton");
		
		// 왼쪽 버튼 초기화
		m_btnLeft.controlIsEnabled = true;
		m_btnLeft.gameObject.SetActive( true );
		if( null != m_btnLeftGray )	{
			m_btnLeftGray.gameObject.SetActive( false );
		}
		// 오른쪽 버튼 초기화
		m_btnRight.controlIsEnabled = true;
		m_btnRight.gameObject.SetActive( true );
		if( null != m_btnRightGray ) {
			m_btnRightGray.gameObject.SetActive( false );
		}
		// 휴지통 초기화
		m_btnTrash.controlIsEnabled = true;
		m_btnTrash.gameObject.SetActive( true );
		if( null != m_btnTrashGray ) {
			m_btnTrashGray.gameObject.SetActive( false );
		}
	}
	/// <summary>
	/// Swaps the left button for a gray overlay that carries msg as an explanation. The overlay is
	/// created on first use and copies the parent, local position and scale of m_btnLeft so it sits
	/// exactly over it. A null msg only hides the overlay and returns; it does not reactivate
	/// m_btnLeft, which is left to InitGrayButton.
	/// </summary>
	public void SetLeftGray( string msg )
	{
		if( D.L )	Debug.LogError( "SetLeftGray: " + msg );
		
		// 생성되어있지 않으면 생성
		if( null == m_btnLeftGray ) {
			// Created once and reused afterwards, so the object name keeps the msg from the first
			// call.
			m_btnLeftGray = ButtonGray.CreateButton();
			m_btnLeftGray.gameObject.layer = UnityLayer.Show_Input;
			m_btnLeftGray.gameObject.name = "ButtonLeftGray_" + msg;
			m_btnLeftGray.transform.parent = m_btnLeft.transform.parent;
			m_btnLeftGray.transform.localPosition = m_btnLeft.transform.localPosition;
			m_btnLeftGray.transform.localScale = m_btnLeft.transform.localScale;
			m_btnLeftGray.SetWidth( 50 );
		}
		
		// 널 이라면 끄기
		if( null == msg ) {
			m_btnLeftGray.gameObject.SetActive( false );
			return;
		}
		
		// 값이 있다면 체인지
		m_btnLeft.gameObject.SetActive( false );
		m_btnLeftGray.gameObject.SetActive( true );
		// Copies the current label so the overlay reads like the button it hides; the Style setter
		// and RefreshRightButton set that label, so this must run after them.
		m_btnLeftGray.LocalizedText = m_btnLeft.spriteText.Text;
		ButtonGray.SetMessageWithTitle( m_btnLeftGray, msg, "#PopupTitle_Notice" );
	}
	#endregion
	
	public UIButton m_btnRight;
	#region Button Right Grray
	Transform m_tmBtnRight = null;
	public SpriteText m_textBtnRight;
	UIButton m_btnRightGray = null;
	/// <summary>
	/// Same scheme as SetLeftGray for the right button, except that the message is attached without
	/// the notice title.
	/// </summary>
	public void SetRightGray( string msg )
	{
		if( D.L )	Debug.LogError( "SetRightGray: " + msg );
		
		// 생성되어있지 않으면 생성
		if( null == m_btnRightGray ) {
			m_btnRightGray = ButtonGray.CreateButton();
			m_btnRightGray.gameObject.layer = UnityLayer.Show_Input;
			m_btnRightGray.gameObject.name = "ButtonRightGray_" + msg;
			m_btnRightGray.transform.parent = m_btnRight.transform.parent;
			m_btnRightGray.transform.localPosition = m_btnRight.transform.localPosition;
			m_btnRightGray.transform.localScale = m_btnRight.transform.localScale;
			m_btnRightGray.SetWidth( 50 );
		}
		
		// 널 이라면 끄기
		if( null == msg ) {
			m_btnRightGray.gameObject.SetActive( false );
			return;
		}
		
		// 값이 있다면 체인지
		m_btnRight.gameObject.SetActive( false );
		m_btnRightGray.gameObject.SetActive( true );
		m_btnRightGray.LocalizedText = m_btnRight.spriteText.Text;
		ButtonGray.SetMessage( m_btnRightGray, msg );
	}
	#endregion
	
	public Transform m_tmBtnFavorite;
	public SpriteRoot m_imgFavorite;
	public GameObject m_objBtnTrash;
	public UIButton m_btnTrash;
	#region Trash Button Gray
	UIButton m_btnTrashGray = null;
	/// <summary>
	/// Same scheme for the trash button, using the trash overlay prefab and keeping its default
	/// width.
	/// </summary>
	public void SetTrashGray( string msg )
	{
		if( D.L )	Debug.LogError( "SetTrashGray: " + msg );
		
		// 생성되어있지 않으면 생성
		if( null == m_btnTrashGray ) {
			m_btnTrashGray = ButtonGray.CreateTrashButton();
			m_btnTrashGray.gameObject.layer = UnityLayer.Show_Input;
			m_btnTrashGray.gameObject.name = "ButtonTrashGray";
			m_btnTrashGray.transform.parent = m_btnTrash.transform.parent;		
			m_btnTrashGray.transform.localPosition = m_btnTrash.transform.localPosition;
			m_btnTrashGray.transform.localScale = m_btnTrash.transform.localScale;
		}
		
		// 널 이라면 끄기
		if( null == msg ) {
			m_btnTrashGray.gameObject.SetActive( false );
			return;
		}
		
		// 값이 있다면 체인지
		m_btnTrash.gameObject.SetActive( false );
		m_btnTrashGray.gameObject.SetActive( true );
		ButtonGray.SetMessage( m_btnTrashGray, msg );
	}
	#endregion
	public SpriteRoot m_imgCoin;
	public ParticleSystem m_ptcFavoriteOn;
	
	public GameObject m_objMainPearlWrapper;
	public GameObject m_objMainPearlOn;
	public SpriteRoot m_imgMainPearlOn;
	public ParticleSystem m_ptcMainPearlOn;
	public SpriteText m_textBtnMainPearlSetting;
	public SpriteText m_textPearlPoint;
	public SpriteText m_textEquipped;
	public SpriteText m_textEquippedShadow;
	public SpriteText m_textEquippedShadow2;
	
	public GameObject m_objPearlPointTooltip;
	public SpriteText m_textPearlPointTooltip;
	
	public GameObject m_objFxAddExpParticle;
	public UIButton m_btnMainPearlTooltip;
	public ParticleSystem[] m_fxAddExpParticle1;
	public ParticleSystem[] m_fxAddExpParticle2;
	public UsePeaerlPointEffect[] m_listUsePointFx;
	#endregion
	
	#region Private
	/// <summary>
	/// Tip texts filled once in Awake from consecutive localization keys.
	/// </summary>
	List<string>		m_listPearlTips		= new List<string>();
	int                 m_iIndexParticle    = 0;
	/// <summary>
	/// Round-robin index into m_listUsePointFx, advanced once per AddExp step.
	/// </summary>
	int					m_iIndexUsePointFx	= 0;
	/// <summary>
	/// Pool of twelve point-flight effects created in Awake; AddExp takes the first one that is not
	/// playing.
	/// </summary>
	PearlAddExpEffect[]	m_listFxPearlAddExp	= null;
	
	// Pearl 관련
	GameObject m_objIcon = null;
	/// <summary>
	/// Each callback starts as an empty delegate, so invoking one before the owner assigns it does
	/// nothing instead of throwing.
	/// </summary>
	public DelegateCommand m_delSell = delegate ( EquipSocketItemInfo data ) { };
	public DelegateCommand m_delEvolution = delegate ( EquipSocketItemInfo data ) { };	
	public DelegateCommand m_delUnequip = delegate ( EquipSocketItemInfo data ) { };
	public DelegateCommand m_delRefreshData = delegate ( EquipSocketItemInfo data ) { };
	public DelegateCommand m_delDisassemble = delegate ( EquipSocketItemInfo data ) { };
	public DelegateCommand m_delFavorite = delegate ( EquipSocketItemInfo data ) { };

	ScaleUpDownAni m_scriptScaleAni = null;
	/// <summary>
	/// Placeholders until Awake builds the real loops; Update advances both every frame while a
	/// pearl is shown.
	/// </summary>
	LoopAnimation m_aniMaxExp = LoopAnimation.Empty;
	LoopAnimation m_aniMainPearlOn = LoopAnimation.Empty;
	
	public enum PopupStyle
	{
		Simple,    		// 어떤 버튼도 없는 정말 간단한 버전
		Unequip,		// 인벤토리에 있던 Pearl의 상세창
		Case			// Pearl Case에서 사용하는 상세창
	}
	/// <summary>
	/// Current layout and button wiring, set through the Style property.
	/// </summary>
	PopupStyle		m_style					= PopupStyle.Simple;
	GameObject		m_objEvolutionMark		= null;
	
	/// <summary>
	/// Backing field of bShowPearlData.
	/// </summary>
	bool			m_bShowPearlData		= false;
	/// <summary>
	/// True when the player's level is at least 15; decided in Show for non-Simple styles and used
	/// by RefreshRightButton to allow feeding points.
	/// </summary>
	bool			m_bOpenRentPearl		= false;
	PearlUpgradeEffect m_effect				= null;
	GameObject		m_goFxPearlShine		= null;
	GameObject		m_goDisassembleNew		= null;
	/// <summary>
	/// Mirrors bExpFull from the last RefreshRightButton; while true, the right button and the hold
	/// input evolve the pearl instead of feeding it.
	/// </summary>
	bool			m_bEnableEvolution		= false;
	
	// 경험치 적용
	int				m_iUIPearlPoint			= 0;
	/// <summary>
	/// m_iUIPearlPoint is the balance shown while feeding, reset from UserInfo by ResetPearlPoint
	/// and lowered by each AddExp step before the server confirms. m_iUsedPearlPoint is the total
	/// spent in those steps and not yet reported; SendAddExpPacket sends it and ResetPearlPoint
	/// clears it.
	/// </summary>
	int				m_iUsedPearlPoint		= 0;
	/// <summary>
	/// Portion of the spent points whose flight effect has finished; SetExpUI adds it to
	/// m_data.m_iExp, so the bar only grows as effects land.
	/// </summary>
	int				m_iUIAddedPoint			= 0;
	/// <summary>
	/// Hold-to-feed state: while m_bAddExpPressed is true, Update calls AddExp each time
	/// m_fCurrWaitTime reaches m_fWaitInterval.
	/// </summary>
	bool			m_bAddExpPressed		= false;
	int				m_iOneTapAddExpCount		= 0;
	float			m_fOneTapTotalPressedTime	= 0.0f;
	float			m_fCurrWaitTime				= 0.0f;
	float			m_fWaitInterval				= 0.5f;
	/// <summary>
	/// Countdown that Update runs while the button is not held; StopAddExpTimer sets it to 2
	/// seconds, and once it is at or below zero every frame attempts SendAddExpPacket.
	/// </summary>
	float			m_fDelayBeforeSendAddExpPacket = 0.0f;
	bool			m_bSendingAddExpPacket		= false;
	
	/// <summary>
	/// Whether a pearl without options shows the tip text in its first option row; set on each Show
	/// call.
	/// </summary>
	bool			m_bAttr_Tip		= true;
		
	/// <summary>
	/// Static, so every instance shares it; each ShowWithoutPearl with a tip page starts at this
	/// value and then increments it.
	/// </summary>
	private static int		ms_iStartDescPageNum	= 0;
	
	/// <summary>
	/// Option text colors: the first for a pearl mounted on an item (nonzero m_nTargetItemUID), the
	/// second for an unmounted one.
	/// </summary>
	private static Color colorOptionEquipped = new Color( 2f / 255f, 212f / 255f, 246f / 255f );
	private static Color colorOptionUnEquipped = new Color(118f / 255f, 118f / 255f, 118f / 255f );
	private static Color colorFavoriteOn = new Color(1f, 252f/255f, 0f);
	
	private static Color c1_MainOn = Color.white;
	
	// 즐겨찾기 표식
	UIMarkProxy m_proxyFav = null;
	// 즐겨찾기 뉴 마크 정보
	private UIMarkProxyData m_favNewMarkData = null;
	/// <summary>
	/// Lazily built settings for the favorite button's new mark; UpdateFavoriteNewMark, registered
	/// with m_proxyFav in Awake, sets bShow only while the favorite tutorial event does not exist
	/// yet and a pearl is shown.
	/// </summary>
	private UIMarkProxyData FavoriteNewMarkData {
		get {
			if( null == m_favNewMarkData ) {
				m_favNewMarkData = new UIMarkProxyData();
				m_favNewMarkData.Type	= UIMarkProxy.MarkType.New;
				m_favNewMarkData.vPos	= new Vector3(7f, 6f, -8f);
				m_favNewMarkData.vScale	= Vector3.one * 1.4f;
			}
			
			return m_favNewMarkData;
		}
	}
	// 펄 상세창의 즐겨찾기 뉴마크 정보를 갱신
	UIMarkProxyData UpdateFavoriteNewMark()
	{
		// 현재 실행중인 튜토
		FavoriteNewMarkData.bShow = !EventInfo.IsExistEvent( "EV_TUT_PEARL_F" ) && m_data != null;		
		
		return FavoriteNewMarkData;
	}
	/// <summary>
	/// Pearl currently displayed; null until the first Show with data.
	/// </summary>
	EquipSocketItemInfo m_data = null;
	List<RodOptionValue> m_listOptionValue = null;
	/// <summary>
	/// Kept after its first creation, so the not-enough-points notice is built only once per popup.
	/// </summary>
	PopupCamera m_popupNotEnoughPoint = null;
	#endregion
		
	/// <summary>
	/// Setting the style points the left and right buttons at this component's methods by name,
	/// then sets the title, labels and invoked method for each style. Simple hides the bottom frame
	/// and description and leaves the button targets as they were. Unequip maps left to OnEvolution
	/// and right to OnUnequip; Case maps left to OnDisassemble, right to OnAddExp and trash to
	/// OnSell. The layout block then uses the tall frame for Unequip and the short one otherwise,
	/// though Show decides the height again for non-Simple styles.
	/// </summary>
	public PopupStyle Style {
		set {
			m_style = value;
			
			// 이벤트 연결
			m_btnLeft.scriptWithMethodToInvoke = this;
			m_btnRight.scriptWithMethodToInvoke = this;
			
			// 스타일 별 팝업 구성
			switch( value ) {
			case PopupStyle.Simple:						// - 아무 버튼도 없는 정말 간단한 버전
				m_textTitle.LocalizedText = "#PopupPearl_SubTitle_SelectedPearl";
				m_objFrameBottom.SetActive( false );
				m_objDescription.SetActive( false );
				ShowTrashButton( false );
				break;
			case PopupStyle.Unequip:					// - 펄 장착 해제창
				m_textTitle.LocalizedText = "#PopupPearl_SubTitle_EquippedPearl";
				m_objFrameBottom.SetActive( true );
				// 왼쪽버튼을 진화시키는 버튼으로 표시, 오른쪽 버튼은 장비해제 버튼으로 표시
				m_textBtnLeft.LocalizedText		= "#PopupPearl_ButtonEvolution";
				m_textBtnLeft.SetCharacterSize( 6.5f );
				m_btnLeft.methodToInvoke		= "OnEvolution";
				m_textBtnRight.LocalizedText	= "#PopupPearl_ButtonUnequip";
				m_textBtnRight.SetCharacterSize( 6.5f );
				m_btnRight.methodToInvoke		= "OnUnequip";
				
				ShowTrashButton( false );
				break;
			case PopupStyle.Case:						// - 펄 케이스창
				m_textTitle.LocalizedText = "#PopupPearl_SubTitle_SelectedPearl";
				m_objFrameBottom.SetActive( true );
				// 왼쪽버튼은 분해버튼으로, 오른쪽 버튼은 진화버튼으로 표시
				m_textBtnLeft.LocalizedText		= "#EquipDisAssemble_confirm";
				m_textBtnLeft.SetCharacterSize( 6.5f );
				m_btnLeft.methodToInvoke		= "OnDisassemble";
				m_textBtnRight.LocalizedText	= "#PopupPearl_ButtonEvolution";
				m_textBtnRight.SetCharacterSize( 6.5f );
				m_btnRight.methodToInvoke		= "OnAddExp";
				
				ShowTrashButton( true );
				m_btnTrash.methodToInvoke = "OnSell";
				break;
			}
			
			// Tall layout: frame height 54, with the pearl, options and buttons at y -28, -32 and
			// -52, each 10 units lower than the short layout in the else branch.
			if( m_style == PopupStyle.Unequip ) {
				m_objTitle.SetActive( false );
				m_objMainPearlWrapper.SetActive( false );
				
				// 프레임
				m_imgBGFrame.SetHeight( 54 );
				// 펄, 펄명, 펄발동 영웅 등의 이름
				Vector3 pos = m_objBGPearl.transform.localPosition;
				pos.y = -28;
				m_objBGPearl.transform.localPosition = pos;
				// 펄 능력치
				pos = m_objBGOptions.transform.localPosition;
				pos.y = -32;
				m_objBGOptions.transform.localPosition = pos;
				// 버튼묶음
				pos = m_objFrameBottom.transform.localPosition;
				pos.y = -52;
				m_objFrameBottom.transform.localPosition = pos;
			} else {
				m_objTitle.SetActive( false );
				
				if( m_style == PopupStyle.Simple ) {
					m_objMainPearlWrapper.SetActive( false );
				} else {
					m_objMainPearlWrapper.SetActive( true );
				}
				
				// 프레임
				m_imgBGFrame.SetHeight( 44 );
				// 펄, 펄명, 펄발동 영웅 등의 이름
				Vector3 pos = m_objBGPearl.transform.localPosition;
				pos.y = -18;
				m_objBGPearl.transform.localPosition = pos;
				// 펄 능력치
				pos = m_objBGOptions.transform.localPosition;
				pos.y = -22;
				m_objBGOptions.transform.localPosition = pos;
				// 버튼묶음
				pos = m_objFrameBottom.transform.localPosition;
				pos.y = -42;
				m_objFrameBottom.transform.localPosition = pos;
			}
		}
		
		get { return m_style; }
	}
	
	#region Main Pearl Tutorial
	void SetMainPearlTutorial()
	{
		if( false == PearlTutInfo.Instance.IsMainPearlTut() ) {
			return;
		}
		
		// A single arrow with zero height, placed one unit above the origin of the main pearl
		// setting label.
		float[] fHeight = new float[1] { 0 };
		Vector3[] vPos = new Vector3[1] { new Vector3( 0, 1, -0.1f ) };
		
		PearlRentalTutorial.Instance.LoadArrow( fHeight,
											   vPos,
											   m_textBtnMainPearlSetting.transform );
	}
	#endregion
	
	#region AddExp Tutorial
	void SetAddExpTutorial( EquipSocketItemInfo data )
	{
		// Shows the point-feeding arrow over the right button while the help point tutorial runs;
		// when GameData reports the pearl cannot take exp, all tutorial arrows are hidden instead.
		if( false == PearlTutInfo.Instance.IsHelpPointTut() ) {
			return;
		}
		
		// 경험치를 투자할 수 있는지 체크한다.
		if( GameData.CheckUpgradePearl(data) ) {
			// The arrow sits half the button height above the button's origin, e.g. a button 20
			// high puts it at y 10.
			float[] fHeight = new float[1] { 0 };
			Vector3[] vPos = new Vector3[1] { 
				new Vector3( 0, m_btnRight.height * 0.5f, -1.0f		)
			};
			
			PearlRentalTutorial.Instance.LoadArrow( fHeight,
												   vPos,
												   m_btnRight.transform );
			return;
		}
		
		PearlRentalTutorial.Instance.HideArrowAll();
	}
	#endregion
	
	// 표식
	GameObject EvolutionMark
	{
		get
		{
			// Loaded on first access under the bottom frame at 0.8 scale; RefreshRightButton moves
			// it next to whichever button can evolve.
			if( null == m_objEvolutionMark ) {
				m_objEvolutionMark = UnityUtil.LoadPearlEvolutionMark( m_objFrameBottom.transform, new Vector3(0,0,0) );
				m_objEvolutionMark.transform.localScale = new Vector3( 0.8f, 0.8f, 1);
			}
			
			return m_objEvolutionMark;
		}
	}
	
	#region SetPearlData
	/// <summary>
	/// Switches between the pearl frame and the description area; exactly one of the two is active
	/// after each assignment.
	/// </summary>
	bool bShowPearlData
	{
		get { return m_bShowPearlData; }
		set
		{
			m_bShowPearlData = value;
			
			if( true == value ) {
				m_imgBGFrame.gameObject.SetActive( true );
				m_objDescription.SetActive( false );
			} else {
				m_imgBGFrame.gameObject.SetActive( false );
				m_objDescription.SetActive( true );
			}
		}
	}
	#endregion
	
	// 최대 경험치 표시 애니
	void DelegateAniMaxExp( float v )
	{
		// 컬러를 깜박여준다.
		float val = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CubicInOut, v, 1.0f, 1.0f, 0.4f );
		// Driven by m_aniMaxExp with the loop phase v: the text alpha eases between 1 and 0.4 and
		// the shadow alpha between 1 and 0, so the shadow fades fully while the text only dims.
		// SetExpUI calls it with 0 after stopping the loop to leave both at the phase-zero alpha.
		Color c = m_textExp.Color;
		c.a = val;
		m_textExp.Color = c;
		val = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CubicInOut, v, 1.0f, 1.0f, 0.0f );
		c = m_textExpShadow.Color;
		c.a = val;
		m_textExpShadow.Color = c;
	}
	// 대표펄 설정 애니
	void DelegateAniMainPearlOn( float v )
	{
		// Driven by m_aniMainPearlOn; only the alpha of the white marker changes, linearly between
		// 1 and 0.7 over the loop phase v.
		float min	= 0.5f;
		
		float t		= v;
		
		Color c1	= c1_MainOn;
		
		float c1_br = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, 1.0f, 0.7f );
		
		Color c		= c1;
		c.a = c1_br;
		
		m_imgMainPearlOn.Color = c;
	}
	
	// public
	public void ShowWithoutPearl( bool hasNoPearls, bool bDescPage = false )
	{
		// 기초정보창의 펄 관련 표시
		bShowPearlData = false;
		
		// Hides the pearl data and fills the description instead. With bDescPage the page
		// navigator appears and the tip comes from the shared start counter, which then advances
		// so the next opening starts one tip later. Otherwise the message depends first on
		// hasNoPearls and then on the style; an Unequip popup that has pearls keeps whatever text
		// was there.
		if( bDescPage ) {
			
			m_objDescPage.SetActive(true);
			
			m_iCurDescPage = ms_iStartDescPageNum;
			Change_PearlTip();
			
			// 펄 기능 설명								
			ms_iStartDescPageNum ++;			
		} else {
			
			m_objDescPage.SetActive(false);
			
			if( true == hasNoPearls ) {
				m_textDesc.LocalizedText = "#PearlNpcDesc_GetPearl";
			} else if (Style == PopupStyle.Simple) {				
				m_textDesc.LocalizedText = "#PearlNpcDesc_SelectPearl";
			} else if (Style == PopupStyle.Case) {
				m_textDesc.LocalizedText = "#PearlNpcDesc_SelectPearl";
			}
		}
		
		// 스크롤 리스트 다시 계산
		ResizeDescArea();
	}
	
	// 펄 정보를 표시하는 함수 (펄 정보가 아닌 EquipSocketItemInfo 임에 주의)
	public void Show( EquipSocketItemInfo data, bool bAttr_Tip = true )
	{
		// Flushes points spent on the previous pearl before m_data is replaced; SendAddExpPacket
		// reads m_data, so moving this below the assignment would credit them to the new pearl.
		SendAddExpPacket();
		
		// 기초정보창의 펄 관련 표시
		if( data == null ) {
			// A null pearl keeps the previous display after the flush.
			return;
		}
		
		m_bAttr_Tip = bAttr_Tip;
		
		// 펄 정보 표시
		bShowPearlData = true;
		
		if( D.L )	Debug.LogError( "Show(EquipSocketItemInfo data) " + m_style );
		
		// 대표펄 영역 표시
		if( PopupStyle.Simple != m_style ) {
			// Level 15 이상 체크
			m_bOpenRentPearl = ( 15 <= UserInfo.Data.m_iLevel );
			
			// Level 15 unlocks the main pearl area and, through RefreshRightButton, point feeding.
			// Unlocked uses the tall layout and starts the main pearl and point tutorials; locked
			// uses the short layout.
			m_objMainPearlWrapper.SetActive( m_bOpenRentPearl );
			
			if( m_bOpenRentPearl ) {
				// 프레임
				m_imgBGFrame.SetHeight( 54);
				// 펄, 펄명, 펄발동 영웅 등의 이름
				Vector3 pos = m_objBGPearl.transform.localPosition;
				pos.y = -28;
				m_objBGPearl.transform.localPosition = pos;
				// 펄 능력치
				pos = m_objBGOptions.transform.localPosition;
				pos.y = -32;
				m_objBGOptions.transform.localPosition = pos;
				// 버튼묶음
				pos = m_objFrameBottom.transform.localPosition;
				pos.y = -52;
				m_objFrameBottom.transform.localPosition = pos;
				
				// 튜토
				// 대표펄로 설정하기. 
				SetMainPearlTutorial();
				
				// 펄 Help에 펄 경험치부여 튜토
				SetAddExpTutorial( data );
			} else {
				// 프레임
				m_imgBGFrame.SetHeight( 44 );
				// 펄, 펄명, 펄발동 영웅 등의 이름
				Vector3 pos = m_objBGPearl.transform.localPosition;
				pos.y = -18;
				m_objBGPearl.transform.localPosition = pos;
				// 펄 능력치
				pos = m_objBGOptions.transform.localPosition;
				pos.y = -22;
				m_objBGOptions.transform.localPosition = pos;
				// 버튼묶음
				pos = m_objFrameBottom.transform.localPosition;
				pos.y = -42;
				m_objFrameBottom.transform.localPosition = pos;
			}
		}
		
		// 아이콘
		if( null != m_objIcon ) {
			// The previous icon is detached from its panel and destroyed before the new one loads,
			// because CreateIcon replaces m_objIcon asynchronously.
			UnityUtil.RemoveSubjectOnParentPanel( m_objIcon );
			UnityUtil.DestroyIcon( m_objIcon );
			m_objIcon = null;
		}
		m_data = data;
		// Points landed on the previous pearl must not show on this one.
		m_iUIAddedPoint = 0;
		
		// 버튼 그레이 상태
		InitGrayButton();

		// 아이템 아이콘
		CreateIcon( data.m_strItemID );
			
		// 등급
		SetStarByGrade( data.m_iGrade );
		
		// 경험치 UI 셋팅
		SetExpUI();
		
		// 펄 이름과 옵션
		SetNameAndOptions();
		
		// 오른쪽 버튼 설정
		RefreshRightButton();
		
		// 휴지통 버튼 설정
		RefreshTrashButton();
		
		// 대표펄 UI 셋팅		
		RefreshMainPearlUI();
		
		// 왼쪽 버튼 갱신
		RefreshLeftButton();
		
		// 즐겨찾기 버튼 갱신
		RefreshFavoriteButton();
		
		// The refresh order above matters: InitGrayButton clears old overlays before each refresh
		// adds its own, RefreshRightButton sets m_bEnableEvolution and the evolution mark, and
		// RefreshTrashButton hides the disassemble new mark before RefreshLeftButton may show it
		// again. Then the balance is resynced from UserInfo, which also zeroes the spent total
		// already copied into any request sent at the top.
		ResetPearlPoint();
		ResetEquippedAnimation();
	}
	
	#region Private
	// 아이템 아이콘
	void CreateIcon( string strItemID )
	{
		// Loads asynchronously; m_objIcon stays null until the callback runs, and OnDestroy
		// cancels a pending load. The loaded icon goes under m_tmPearl slightly in front, is sized
		// 12 by 12 when it is a PackedSprite, and that sprite is handed to all twelve feeding
		// effects so their flights show this pearl.
		ItemLoader.LoadIcon( this, strItemID, delegate(IconLoadResult result) { 
			m_objIcon = result.go;
			if( null != m_objIcon ) {
				m_objIcon.transform.parent = m_tmPearl;
				m_objIcon.transform.localPosition = new Vector3(0,0,-0.1f);
				m_objIcon.transform.localScale = Vector3.one;
				
				var ps = m_objIcon.GetComponent<PackedSprite>();
				if( null != ps ) {
					ps.SetSize( 12, 12 );
					
					// 펄 경험치 관련 이펙트에 사용할 펄 이미지 전달
					for( int x = 0; x < m_listFxPearlAddExp.Length; x++ ) {
						m_listFxPearlAddExp[x].SetSprite( ps );
					}
				}
				
				UnityUtil.AddSubjectOnParentPanel( m_objIcon );
			}
	 	} );
	}
	
	// 별 등급
	void SetStarByGrade( int grade )
	{
		// Shows the first grade stars and hides the rest through layers; e.g. grade 3 shows stars
		// 0 to 2 and hides 3 and 4, while grade 0 hides all five.
		for( int i = 0; i < 5; i++ ) {
			// 별 등급에 따라서 켜고 끄기 
			if( i < grade ) {
				UnityUtil.SetLayerRecursively( m_objStars[i], UnityLayer.Show_NoInput );
			} else {
				UnityUtil.SetLayerRecursively( m_objStars[i], UnityLayer.Hide );
			}
		}
	}
	
	// 경험치
	void SetExpUI()
	{
		// The exp shown is the stored value plus points whose effects have landed, e.g. 900 stored
		// plus 100 landed gives 1000. Grade 5 shows a steady MAX, a lower grade at 100 percent
		// shows a blinking MAX, and both turn on the shine effect; otherwise the percent is shown
		// with the blink and shine off.
		int exp = m_data.m_iExp + m_iUIAddedPoint;
		m_imgExpBar.resizeBarValue = GameData.GetJewelleryExpProgress( m_data.m_iGrade, exp );
		m_imgExpBar.SetCustomMeshResizeBar();
		
		int percent = GameData.GetJewelleryExpPercent( m_data.m_iGrade, exp );
		
		string strPercent = "0%";
		
		// 레벨 5이거나 경험치 100퍼센트 인경우
		if( 5 == m_data.m_iGrade ) {
			// Top grade: static MAX.
			strPercent = "MAX";
			
			m_aniMaxExp.Reset();
			m_aniMaxExp.Stop();
			DelegateAniMaxExp( 0 );
			
			m_goFxPearlShine.SetActive( true );
		}
		else if( 100 == percent ) {
			// Full but below the top grade: MAX blinks to invite evolution.
			strPercent = "MAX";
			
			m_aniMaxExp.Play();
			
			m_goFxPearlShine.SetActive( true );
		}
		else {
			strPercent = string.Format( "{0}%", percent );
			
			m_aniMaxExp.Reset();
			m_aniMaxExp.Stop();
			DelegateAniMaxExp( 0 );
			
			m_goFxPearlShine.SetActive( false );
		}
				
		m_textExp.Text = strPercent;
		m_textExpShadow.Text = strPercent;
	}
	
	// 펄 이름과 옵션
	void SetNameAndOptions()
	{
		// 이름
		m_textPearlName.LocalizedText = GameData.LocalizationJewelleryFullName( m_data );
		// Centers the name by shifting it left by half its rendered width, e.g. width 40 gives x
		// -20.
		Vector3 pos = m_textPearlName.transform.localPosition;
		pos.x = -m_textPearlName.TotalWidth * 0.5f;
		m_textPearlName.transform.localPosition = pos;
		
		// 옵션 설정
		m_listOptionValue = GameData.ParsingRodOption( m_data.m_strAttr );
		if( D.L ) {
			Debug.Log( "SetNameAndOptions - " + m_data.m_strAttr + " " + m_listOptionValue.Count );
		}
		
		// Mounted pearls use the first color, unmounted ones the gray second color.
		Color colorText = colorOptionEquipped;	
		if( 0 == m_data.m_nTargetItemUID ) {
			colorText = colorOptionUnEquipped;
		}
		
		for( int i = 0; i < m_itemPearlOptions.Length; i++ ) {			
			// 표시여부 처리
			if( i < m_listOptionValue.Count ) {
				// Rows beyond the parsed count are hidden by layer; e.g. two options with four
				// rows show rows 0 and 1 and hide rows 2 and 3.
				RodOptionValue rodOptionValue = m_listOptionValue[i];
					
				// 텍스트				
				UnityUtil.SetLayerRecursively( m_itemPearlOptions[i], UnityLayer.Show_NoInput );				
				m_itemPearlOptions[i].spriteText.Color = colorText;
				m_itemPearlOptions[i].Text = GameData.LocalizationPearlOptionNameValue( rodOptionValue );
				
				// Rows whose parent is named Mover are skipped, so a row is handed to the scroll
				// list only while it sits outside that container.
				if( m_itemPearlOptions[i].transform.parent.gameObject.name != "Mover") {
					m_scrollListOption.AddItem( m_itemPearlOptions[i] );
				}
			} else {
				// 레이어만 NGUI에서 빼자
				UnityUtil.SetLayerRecursively( m_itemPearlOptions[i], UnityLayer.Hide );
			}
		}
		
		// 옵션이 하나도 없으면 출력
		if( 0 == m_listOptionValue.Count ) {
			// With no options, row 0 is reused for the attribute tip or a single blank, always in
			// the mounted color.
			UnityUtil.SetLayerRecursively( m_itemPearlOptions[0], UnityLayer.Show_NoInput );
			
			// Attr_Tip을 띄울것인가.
			if( m_bAttr_Tip ) {
				m_itemPearlOptions[0].spriteText.LocalizedText = "#Pearl_Attr_Tip";
			} else {
				m_itemPearlOptions[0].spriteText.Text = " ";
			}
			
			m_itemPearlOptions[0].spriteText.Color = colorOptionEquipped;
			
			
			if(m_itemPearlOptions[0].transform.parent.gameObject.name != "Mover") {
				m_scrollListOption.AddItem( m_itemPearlOptions[0] );			
			}
		}

		// 옵션 스크롤 초기화
		m_scrollListOption.ScrollListTo( 0 );
		// Scrolls back to the first row after the contents change.
		m_scrollListOption.UpdateCamera();
		
		// 연출
		if( m_style == PopupStyle.Case ) {
			// Only the Case popup plays the icon change animation.
			StartCoroutine( PlayPearlChangeAni() );
		}
		
		// 펄 옵션 빙글빙글 창 닫기
		m_optionRoller.Hide();
	}
	
	IEnumerator PlayPearlChangeAni()
	{
		// Waits one frame before scaling the icon; nothing happens when m_scriptScaleAni is null.
		yield return null;
		if( null != m_scriptScaleAni ) {
			m_scriptScaleAni.PlayAni( m_objIcon.transform, 1.2f );
		}
	}
	
	/// <summary>
	/// Decides whether the left button is usable for the current pearl. In Case style it is
	/// disassembly, grayed with a reason in this priority: main pearl, mounted on an item, then no
	/// disassemble ID for this item and grade; when allowed and the disassemble tutorial event does
	/// not exist yet, a new mark appears beside it. In Unequip style it is evolution, grayed at
	/// grade 5 or when exp is not full.
	/// </summary>
	void RefreshLeftButton()
	{
		// 경험치가 가득차 있는지 
		bool bExpFull = false;
		// Full means stored plus landed exp reaches the grade's upgrade exp below grade 5; e.g.
		// with 1000 needed, 950 stored and 100 landed gives 1050, so full.
		int exp = m_data.m_iExp + m_iUIAddedPoint;
		if( exp >= GameData.GetJewelleryUpgradeExp( m_data.m_iGrade ) && 
			m_data.m_iGrade < 5) {
			bExpFull = true;
		}
		
		// Type 별 선택된 대표펄과 차고 있는 펄 갱신
		if( PopupStyle.Case == m_style ) {
			// 왼쪽 버튼 분해버튼
			// 대표펄 일때는 판매가 불가능 하다.
			if( m_data.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID ) {
				m_btnLeft.controlIsEnabled	= false;
				SetLeftGray( "#PopupPearl_Unsellable_MainPearl_2" );
			}
			// 장착되어있으면 판매가 불가능 하다.
			else if( 0 != m_data.m_nTargetItemUID ) {
				m_btnLeft.controlIsEnabled = false;
				SetLeftGray( "#PopupPearl_Fail_Equiped" );
			} 
			// 분해 가능한 레벨인지 체크
			else {
				JewelleryData data = GameData.GetJewelleryInfo( m_data.m_strItemID, m_data.m_iGrade );
				if( 0 == data.m_iDisassembleID ) {
					m_btnLeft.controlIsEnabled = false;
					SetLeftGray( "#PearlPowder_NotEnough_Desc" );
				} else {
					// 분해 튜토
					if( false == EventInfo.IsExistEvent( "EV_TUT_PEARL_D_C" ) ) {
						if( null == m_goDisassembleNew ) {
							// The new mark is created once, offset 10 right, 3 up and 2 toward the
							// camera in world space from the button.
							Vector3 posNew = m_btnLeft.transform.position;
							posNew.x += 10.0f;
							posNew.y += 3f;
							posNew.z -= 2.0f;

							m_goDisassembleNew = UnityUtil.LoadNewMark( m_objFrameBottom.transform, Vector3.zero );
							m_goDisassembleNew.transform.position = posNew;
							m_goDisassembleNew.transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
						}
						
						m_goDisassembleNew.SetActive( true );
					}
				}
			}
		} else if( PopupStyle.Unequip == m_style ) {
			if( m_data.m_iGrade >= 5 ) {
				SetLeftGray( "#PopupPearl_Evolution_Fail_MaxGrade" );
			} else if( false == bExpFull ) {
				SetLeftGray( "#PopupPearl_Evolution_Fail_NotEnoughExp" );
			}
		}
	}
	
	/// <summary>
	/// Decides the right button in Case style and places the evolution mark. With the level unlock,
	/// full exp offers evolution, grade 5 grays it, a zero balance grays feeding, and otherwise
	/// feeding is enabled. Without the unlock only evolution is offered, grayed unless exp is full.
	/// The same bExpFull drives the mark and m_bEnableEvolution.
	/// </summary>
	void RefreshRightButton()
	{
		// 경험치가 가득차 있는지 
		bool bExpFull = false;
		int exp = m_data.m_iExp + m_iUIAddedPoint;
		if( exp >= GameData.GetJewelleryUpgradeExp( m_data.m_iGrade ) && 
			m_data.m_iGrade < 5) {
			bExpFull = true;
		}
		
		Vector3 posEvolutionMark = Vector3.zero;
		
		// 장비버튼
		if( PopupStyle.Unequip == Style ) {
			// 진화버튼을 누를수 없다면, 표식도 표시되지 않는다
			posEvolutionMark = m_btnLeft.transform.position;
		}
		// 장비 버튼
		else if( PopupStyle.Case == Style ) {
			// 장착하기일 경우 모두 사용 가능
			if( m_bOpenRentPearl == true ) {
				if( true == bExpFull ) {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonEvolution";
					
					m_btnRight.controlIsEnabled = true;
				} else if( m_data.m_iGrade >= 5 ) {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonEvolution";
				
					m_btnRight.controlIsEnabled = false;
					SetRightGray( "#PopupPearl_Evolution_Fail_MaxGrade" );
				} else if( UserInfo.Data.m_iPearlPoint <= 0 ) {
					// Checks the balance in UserInfo, not the local m_iUIPearlPoint, so points
					// spent but not yet reported still count as available here.
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonAddExp";
				
					m_btnRight.controlIsEnabled = false;
					SetRightGray( "#PopupPearl_Evolution_Fail_NotEnoughExp" );
				} else {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonAddExp";
				
					m_btnRight.controlIsEnabled = true;
				}
			} else {
				if( true == bExpFull ) {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonEvolution";
					
					m_btnRight.controlIsEnabled = true;
				} else if( m_data.m_iGrade >= 5 ) {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonEvolution";
				
					m_btnRight.controlIsEnabled = false;
					SetRightGray( "#PopupPearl_Evolution_Fail_MaxGrade" );
				} else {
					m_textBtnRight.LocalizedText = "#PopupPearl_ButtonEvolution";
				
					m_btnRight.controlIsEnabled = false;
					SetRightGray( "#PopupPearl_Evolution_Fail_NotEnoughExp" );
				}
			}
			posEvolutionMark = m_btnRight.transform.position;
		}
		
		// 사용가능 표식
		EvolutionMark.SetActive( bExpFull );
		// The mark appears only when exp is full, offset like the disassemble new mark; in Unequip
		// style it sits by the left button, which evolves there.
		if( true == bExpFull ) {
			posEvolutionMark.x += 10.0f;
			posEvolutionMark.y += 3f;
			posEvolutionMark.z -= 2.0f;		
			EvolutionMark.transform.position = posEvolutionMark;
		}
		
		m_bEnableEvolution = bExpFull;
		
		// 연타 중단
		if( true == m_bAddExpPressed ) {
			// Ends a running hold; StopAddExpTimer calls back into this method, but
			// m_bAddExpPressed is already false by then, so the call does not repeat.
			StopAddExpTimer();
		}
	}
	
	/// <summary>
	/// In Case style the trash button sells: it hides the disassemble new mark for
	/// RefreshLeftButton to decide again, then grays out for a mounted pearl, or stays enabled with
	/// the unsellable notice overlaid when the pearl is the main pearl. Unequip style removes the
	/// button.
	/// </summary>
	void RefreshTrashButton()
	{		
		// Case의 경우에는 갱신한다
		if( PopupStyle.Case == m_style ) {			
			if( null != m_goDisassembleNew ) {
				m_goDisassembleNew.SetActive( false );
			}
			
			// 분해 가능한 레벨인지 체크
			JewelleryData data = GameData.GetJewelleryInfo( m_data.m_strItemID, m_data.m_iGrade );
			if( D.L )	Debug.Log( "RefreshTrashButton:" + data.m_iDisassembleID );
			
			// 장비중이 아니라면
			if( 0 == m_data.m_nTargetItemUID ) {
				m_btnTrash.controlIsEnabled = true;
				// 대표펄이라면 판매불가 텍스트 표시
				if( m_data.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID ) {
					SetTrashGray( "#PopupPearl_Unsellable_MainPearl" );
				}
			} else {
				m_btnTrash.controlIsEnabled = false;
				SetTrashGray( "#PopupPearl_Fail_Equiped" );
			}
		}
		// Unequip의 경우에는 버튼을 제거
		else if( PopupStyle.Unequip == m_style ) {
			m_btnTrash.gameObject.SetActive( false );
		}			
	}
	
	// 즐겨찾기 버튼
	void RefreshFavoriteButton()
	{
		// Yellow tint when the shown pearl is a favorite, white otherwise or with no pearl; the
		// mark update then reaches UpdateFavoriteNewMark through the proxy.
		if( null != m_data && true == m_data.m_bFavorite ) {
			m_imgFavorite.Color = colorFavoriteOn;
		}
		else {
			m_imgFavorite.Color = Color.white;
		}
		
		m_proxyFav.UpdateMark( UIMarkProxy.MarkType.New );
	}
	
	// 즐겨찾기 버튼에 파티클 효과
	void PlayFavoriteParticle()
	{
		// Plays the burst only for a favorite; otherwise it stops and clears live particles.
		if( null != m_data && true == m_data.m_bFavorite ) {
			m_ptcFavoriteOn.Play();
		}
		else {
			m_ptcFavoriteOn.Stop();
			m_ptcFavoriteOn.Clear();
		}
	}
	
	
	// 다른펄 선택 버튼
	void OnDescPrevPage() 
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		// Going back from page 0 gives -1, which Change_PearlTip wraps to the last tip.
		m_iCurDescPage --;
		Change_PearlTip();
	}
	
	void OnDescNextPage()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		// Going past the last tip wraps to page 0.
		m_iCurDescPage ++;
		Change_PearlTip();
	}
	#endregion

	#region Public
	// 스크롤 영역 크기 수정
	void ResizeDescArea()
	{
		// 높이 계산
		float viewableY = m_textDesc.TotalHeight;
		
		if( D.L )	Debug.Log( viewableY );
		
		// Caps the viewable height at 36 so longer text scrolls; e.g. text 50 high gets a 36 area,
		// text 20 high gets 20.
		if( viewableY > 36f ) {
			viewableY = 36f;
		}
		
		// 스크롤 창 높이를 정함
		m_scrollListDesc.viewableArea = new Vector2( m_scrollListDesc.viewableArea.x, viewableY );
		
		// 스크롤 갱신
		m_scrollListDesc.UpdateCamera();
	}
	
	// 펄 팔기
	public void OnSell()
	{
		// Locks input for half a second against repeated taps. A mounted pearl returns silently,
		// the main pearl shows a notice, and any other pearl goes to m_delSell.
		PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		// 장착중인 펄이면 판매를 제한한다.
		if( 0 != m_data.m_nTargetItemUID ) {
			return;
		}
		// 대표펄이면 판매를 제한한다.
		if( m_data.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID ) {
			PopupCamera popup = PopupCamera.Instantiate();
			
			popup.m_textTitle.LocalizedText		= "#PopupTitle_Notice";
			popup.m_textContents.LocalizedText	= "#PopupPearl_Unsellable_MainPearl";
			popup.m_buttonYes.LocalizedText		= "#Error_Done";
			
			// The closure captures popup so the confirm button hides this same instance.
			popup.m_delegateCommand = delegate( PopupCamera a, bool b ) {
				popup.Hide();				
			};
			
			popup.Show();
			return;
		}
		
		m_delSell( m_data );
	}
	
	// 펄 분해
	public void OnDisassemble()
	{
		if( D.L )	Debug.Log( "OnDisassemble" );
		
		// Same two guards as OnSell, both silent here, then a notice when the item and grade have
		// no disassemble ID.
		PluginManager.LockInputTimer( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		// 장착중인 펄이면 분해를 제한한다.
		if( 0 != m_data.m_nTargetItemUID ) {
			return;
		}
		// 대표펄이면 분해를 제한한다.
		if( m_data.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID ) {
			return;
		}
		
		// 분해 가능한 레벨인지 체크
		JewelleryData data = GameData.GetJewelleryInfo( m_data.m_strItemID, m_data.m_iGrade );
		if( 0 == data.m_iDisassembleID ) {			
			PopupCamera popup = PopupCamera.Instantiate();
			
			popup.m_textTitle.LocalizedText		= "#PopupTitle_Notice";
			popup.m_textContents.LocalizedText	= "#PearlPowder_NotEnough_Desc";
			popup.m_buttonYes.LocalizedText		= "#Error_Done";
			
			popup.m_delegateCommand = delegate( PopupCamera a, bool b ) {
				popup.Hide();
			};
			
			popup.Show();
			return;
		}
		
		// 튜토
		if( true == EventInfo.IsExistEvent( "EV_TUT_PEARL_D_C" ) ) {
			// With the tutorial event already present, disassembles at once; otherwise an NPC
			// dialog runs first, and its close handler records the event, hides the new mark and
			// then disassembles.
			Disassemble();
		} else {		
			PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
			
			popup.m_delegateClose = ( ) => {
				EventInfo.SendEvent( "EV_TUT_PEARL_D_C" );
				
				if( null != m_goDisassembleNew ) {
					m_goDisassembleNew.SetActive( false );
				}
				
				Disassemble();
			};
			
			NpcDialogUISytle	style	= new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f );
			popup.ShowCustomDialog( "#Pearl_Tut_Resolve", style );
		}
	}
	
	/// <summary>
	/// Hands the current pearl to the owner's disassembly handler.
	/// </summary>
	void Disassemble()
	{
		m_delDisassemble( m_data );
	}
	
	// 펄 즐겨찾기 설정
	public void OnFavorite()
	{
		if( D.L )
			Debug.Log( "OnFavorite" );
		
		// 튜토
		if( false == EventInfo.IsExistEvent( "EV_TUT_PEARL_F" ) ) {
			// Without the favorite tutorial event, an NPC dialog is shown first; closing it
			// records the event, updates the new mark, which rechecks that event, and then sends
			// the request.
			PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
			
			// 대화 종료
			popup.m_delegateClose = ( ) => {
				// 튜토 완료
				EventInfo.SendEvent( "EV_TUT_PEARL_F" );
				// 표식 제거
				m_proxyFav.UpdateMark( UIMarkProxy.MarkType.New );
				
				SendFavorite();
			};
			
			NpcDialogUISytle	style	= new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f );
			popup.ShowCustomDialog( "#Pearl_Tut_Favorite", style );
		}
		
		else {
			SendFavorite();
		}
	}
	
	// 즐겨찾기 설정 패킷 전송
	private void SendFavorite()
	{
		// Locks input and shows loading until the response arrives; both are undone before the
		// failure check so an error does not leave the popup locked.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		
		FishingReqPearlFavorite msg = new FishingReqPearlFavorite();
		
		msg.m_nSocketUID = m_data.m_nSocketItemUID;
		// Requests the opposite of the current flag.
		msg.m_bFavorite	= !m_data.m_bFavorite;
		
		PhpManager.Instance.SendRequest( msg, delegate( FishingResPearlFavorite res ) {
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();
			
			// 에러 처리
			if( res.IsReturnFail ) {
				// On failure only the protocol error is shown; the button, particles and owner are
				// not refreshed.
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}
			
			// UI 갱신
			RefreshFavoriteButton();
			
			// 파티클 효과
			PlayFavoriteParticle();

			// Pearl 상자 갱신
			m_delFavorite( m_data );
		} );
	}
	
	// 펄 진화
	public void OnEvolution()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		// Evolution itself is handled by the owner; PlayEvolution runs the animation side.
		m_delEvolution( m_data );
	}
	
	// 강화
	public void OnAddExp()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		if( D.L )
			Debug.Log( "OnAddExp" );
		
		// 진화가능하다면 진화하기로 동작한다
		if( m_bEnableEvolution ) {
			// When exp is already full the feed button evolves instead, matching its label.
			OnEvolution();
			return;
		}
		
		// 강화 이미지 사용 튜토
		if( PearlTutInfo.Instance.IsHelpPointTut() ) {
			// The first use of the button ends the help point tutorial and hides its arrows.
			PearlTutInfo.Instance.SetHelpPointTutState( PearlHelpPointTutState.UseHelpPointAfter );
			PearlTutInfo.Instance.SendTutEndEvent( "EV_TUT_PXP_END", true ); 
			PearlRentalTutorial.Instance.HideArrowAll();
		}
		
		// A single tap feeds one step of up to 100 points.
		AddExp();
	}
	
	private void InputAddExpButton( ref POINTER_INFO ptr)
	{
		// Pointer handler for hold-to-feed. Press starts the timer unless the pearl can evolve; a
		// release or tap over the button stops it, or evolves when evolution is open; a release
		// off the button only stops it; drag is logged and ignored.
		switch( ptr.evt ) {
		// 눌렀을 때
		case POINTER_INFO.INPUT_EVENT.PRESS:
			// 강화 이미지 사용 튜토
			if( PearlTutInfo.Instance.IsHelpPointTut() ) {
				PearlTutInfo.Instance.SetHelpPointTutState( PearlHelpPointTutState.UseHelpPointAfter );
				PearlTutInfo.Instance.SendTutEndEvent( "EV_TUT_PXP_END", true ); 
				PearlRentalTutorial.Instance.HideArrowAll();
			}
			
			// 자동 누르기
			if( m_bEnableEvolution == false ) {
				StartAddExpTimer();
			}
			
			break;
		// 버튼을 누른후 버튼위에서 누른 손가락을 떼었을때 
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		// 버튼을 탭했을 때
		case POINTER_INFO.INPUT_EVENT.TAP:
			// 누를 수 있는 상태에서는 연타를 멈추고
			if( false == m_bEnableEvolution ) {
				StopAddExpTimer();
			}
			// 진화할수 있는 상태에서는 진화시키는 동작을 수행한다
			else {
				OnEvolution();
			}
			break;
		// 버튼 밖에서 손가락을 떼었을 때 
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			if( D.L ) {
				Debug.Log( "AddExp Release Off." );
			}
			if( false == m_bEnableEvolution ) {
				StopAddExpTimer();
			}
			break;
		case POINTER_INFO.INPUT_EVENT.DRAG:
			if( D.L ) {
				Debug.Log( "AddExp Drag" );
			}
			break;
		}
	}
	
	// 강화버튼 연타 타이머 : 보통은 더이상 연타하지 않게 PopupStyle.Case, PopupStyle.Unequip 의 경우에 왼쪽 버튼을 눌렀을때 타이머를 중지시킨다.
	void StartAddExpTimer()
	{
		// Resets the hold counters and the interval to 0.5 seconds, then feeds one step at once so
		// the press acts before Update's first interval passes.
		m_bAddExpPressed			= true;
		
		m_iOneTapAddExpCount		= 0;
		m_fOneTapTotalPressedTime	= 0.0f;
		m_fCurrWaitTime				= 0.0f;
		m_fWaitInterval				= 0.5f;
		
		AddExp();
	}
	void StopAddExpTimer()
	{
		m_bAddExpPressed					= false;
		// Gives two idle seconds before Update reports the spent points, so a quick new press
		// keeps adding to the same total.
		m_fDelayBeforeSendAddExpPacket		= 2.0f;
		
		// Reevaluates the right button now that the hold is over.
		RefreshRightButton();
	}
		
	void AddExp()
	{
		// Feeds one step. The cap check counts spent points, including those still in flight, so
		// feeding stops once enough has been committed; e.g. with 1000 needed and 850 stored,
		// steps run at 850 and 950 and stop at 1050. At the cap, or with no balance left, the
		// button and owner are refreshed and the spent total is reported.
		int nextTotalExp = GameData.GetJewelleryUpgradeExp( m_data.m_iGrade );
		
		// 펄 강화할 수 없는 상태일때 종료
		if( m_data.m_iExp + m_iUsedPearlPoint >= nextTotalExp ) {
			RefreshRightButton();
			
			// 사용한 펄 목록 갱신
			m_delRefreshData( m_data );
			
			// 사용한 펄 포인트 계산하면서 강화 정보 전송
			SendAddExpPacket();
			return;
		}
		
		// 보유 펄 포인트가 부족한지
		if( 0 >= m_iUIPearlPoint ) {
			if( D.L ) {
				Debug.LogError( "PearlPoint is 0" );
			}
			
			// 사용한 펄 포인트 계산하면서 강화 정보 전송
			if( null == m_popupNotEnoughPoint ) {							
				// 버튼
				RefreshRightButton();
				
				// 사용한 펄 목록 갱신
				m_delRefreshData( m_data );
				
				// The not-enough notice is created only on the first empty step, because
				// m_popupNotEnoughPoint is never cleared here; later empty steps just return.
				SendAddExpPacket();
				
				// 펄 포인트 부족 메세지박스
				m_popupNotEnoughPoint = PopupCamera.Instantiate();
				
				m_popupNotEnoughPoint.m_textTitle.LocalizedText = "#PopupPearl_NotEnoughPoint_Title";
				m_popupNotEnoughPoint.m_textContents.LocalizedText = "#PopupPearl_notEnoughPoint_MSG";
				m_popupNotEnoughPoint.m_buttonYes.LocalizedText = "#Error_Done";
				
				m_popupNotEnoughPoint.m_delegateCommand = delegate( PopupCamera a, bool b ) {
					m_popupNotEnoughPoint.Hide();
				};
				
				m_popupNotEnoughPoint.Show();
			}
			return;
		}
		
		// 사용가능한 이펙트가 있다면 1개를 선택하여 사용한다
		foreach( var fx in m_listFxPearlAddExp ) {
			// Takes the first idle effect; when all twelve are still flying, the step spends
			// nothing.
			if( !fx.IsPlaying ) {
				// 펄 이펙트
				int point = 100;		// 요구사항에 따라서 100% 적용
				// Spends at most 100 and never more than the balance, e.g. 40 left spends 40 and
				// leaves 0.
				if( point > m_iUIPearlPoint ) {
					point = m_iUIPearlPoint;
				}
				m_iUIPearlPoint -= point;
				m_iUsedPearlPoint += point;
				
				// The effect's end callback, DelegateAddExpEnd, later adds this amount to the exp
				// bar.
				fx.Play( point );
				
				// 펄 포인트 감량 이펙트
				m_listUsePointFx[m_iIndexUsePointFx].Play( point );
				// The point-deduction effects rotate round-robin, wrapping to 0 after the last
				// one.
				m_iIndexUsePointFx ++;
				if( m_iIndexUsePointFx >= m_listUsePointFx.Length ) {
					m_iIndexUsePointFx		= 0;
				}
				
				break;
			}
		}
	}
	#endregion

	// 장착해제 버튼
	public void OnUnequip()
	{
		// Unequipping is left to the owner.
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		m_delUnequip( m_data );
	}
	
	// 펄의 설명을 보여주는 툴팁
	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		string strTip = Localization.Get( "#PearlSystem_Desc" );
		GParticleCamera.ShowToolTip( strTip, m_btnToolTips.transform, TextAnchor.MiddleRight );
	}
	
	// 펄 진화 시작
	public void PlayEvolution()
	{
		// Expects m_data to hold the evolved grade. Options are parsed again, exp and buttons
		// refreshed, and the option row for the new grade, index grade-1, is hidden while the
		// roller is placed over it; e.g. grade 3 hides row 2 and rolls in option 2. The coroutine
		// is started by name, so it can be stopped by that name.
		SetNameAndOptions();
		
		// Grade 0 or lower has no row to reveal.
		if( m_data.m_iGrade < 1 ) {
			if( D.L ) {
				Debug.LogError( "Invalid Evolution Play" );
			}
			
			return;
		}
		
		SetExpUI();
		RefreshLeftButton();
		RefreshRightButton();
		
		// 옵션표시 숨기기
		UnityUtil.SetLayerRecursively( m_itemPearlOptions[m_data.m_iGrade - 1], UnityLayer.Hide );
		
		m_optionRoller.transform.position = m_itemPearlOptions[m_data.m_iGrade-1].transform.position;
		
		if( m_data.m_iGrade - 1 < m_listOptionValue.Count ) {
			// Runs only when the parsed list has an option for that grade.
			StartCoroutine( "EvolutionAfter", m_listOptionValue[m_data.m_iGrade - 1] );
		} else {
			if( D.L ) {
				Debug.LogError( "Error OutofRange Grade = " + m_data.m_iGrade + " OptionCount =  " + m_listOptionValue.Count );
			}
		}
	}
	
	// 펄 진화 완료 처리
	IEnumerator EvolutionAfter( RodOptionValue value )
	{
		// Input stays locked through the star and roller animation and is released only in the
		// roller's end callback.
		UIManager.SafeLockInput();		// 경고 Crash: Attempt to modify a Unity-owned object from outside of Unity.
		// Captured once so the star count and the row index stay fixed for the whole animation.
		int grade = m_data.m_iGrade;
		
		// 별을 깜박여서 보여준다.
		foreach( GameObject objStar  in m_objStars ) {
			UnityUtil.SetLayerRecursively( objStar, UnityLayer.Hide );
		}
		
		// All stars are hidden, then after half a second each star up to grade drops in one at a
		// time.
		yield return new WaitForSeconds( 0.5f );
		
		// Each star animates for 0.3 seconds.
		TimeHolder timer = new TimeHolder( 0.3f );
		for( int i = 0; i < grade; i++ ) {
			timer.Reset();
			
			GameObject objStar = m_objStars[i];
			SpriteRoot sprStar = objStar.GetComponent( typeof(SpriteRoot) ) as SpriteRoot;
			Vector3 pos = objStar.transform.localPosition;
			
			// 잠시 별을 숨겨놓는다.
			sprStar.transform.localPosition = new Vector3( pos.x, pos.y, -20f );
			// 위치설정후 별 보이기
			UnityUtil.SetLayerRecursively( objStar, UnityLayer.Show_NoInput );
				
			// Each star starts transparent at z -20, in front of the frame, while it animates.
			Color c = sprStar.Color;
			c.a = 0;
			sprStar.Color = c;
			
			yield return null;
			
			// 별 애니메이션
			do {
				timer.Update();
				
				float ratio = 1 - timer.Ratio;
				// 크기 축소
				float scale = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.ElasticOut, timer.Ratio, 1, 20, 1.0f );
				
				// Alpha rises during the first half and then holds, e.g. ratio 0.25 gives 0.5.
				if( timer.Ratio < 0.5f ) {
					c.a = 0f + ( timer.Ratio * 2.0f );
				} else {
					c.a = 1.0f;
				}
				
				// Elastic easing takes the scale from 20 down to 1 and the height from 28 above
				// the rest position down to it.
				float posY = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.ElasticOut, timer.Ratio, 1, pos.y + 28, pos.y );
				sprStar.transform.localPosition = new Vector3( pos.x, posY, -20f );
				sprStar.transform.localScale = Vector3.one * scale;
				
				sprStar.Color = c;
				
				
				yield return null;
			} while( timer.IsLive );
			
			SoundManager.Instance.PlayUISound( UI_SOUND.RecordStamp );
			
			// 별 원래 위치에 배치
			sprStar.transform.localPosition = pos;
			// Restores the exact rest position, scale and full alpha after each star.
			sprStar.transform.localScale = Vector3.one;
				
			c.a = 1.0f;
			sprStar.Color = c;
		}
		
		yield return null;
		
		
		// 펄 옵션이 올라가는 롤링
		Color colorText = colorOptionEquipped;	
		// Same color rule as SetNameAndOptions.
		if( 0 == m_data.m_nTargetItemUID ) {
			colorText = colorOptionUnEquipped;
		}
		m_optionRoller.Show( value, colorText );
		// The end callback reveals the row, plays the evolution effect and sound, unlocks input,
		// and starts the evolution tutorial follow-up while that event is not completed.
		m_optionRoller.m_delEnd = delegate() {
			// 옵션이 보이게 만든다
			UnityUtil.SetLayerRecursively( m_itemPearlOptions[grade-1], UnityLayer.Show_NoInput );
			
			if( D.L ) {
				Debug.Log( "EvolutionAfter grade:" + grade + " " + m_itemPearlOptions[grade - 1].Text );
			}

			// 펄 진화 표시
			m_effect.Show();
			
			SoundManager.Instance.PlayUISound( UI_SOUND.Firework );
			
			UIManager.SafeUnlockInput();
			
			// 펄 튜토 확인
			if( false == EventInfo.IsCompletedEvent( "EV_TUT_PEARL_UP" ) ) {
				StartCoroutine( PearlEvolutionTutAfter() );
			}
		};
	}
	IEnumerator PearlEvolutionTutAfter()
	{
		// Waits 0.7 seconds before moving the basic tutorial on and ending its event.
		yield return new WaitForSeconds( 0.7f );
		
		PearlBasicTutorial.Instance.SetState( PearlBasicTutState.EvolutionAfter );
		
		// 펄 진화 튜토리얼 이벤트 보냄
		EventInfo.EndEvent( "EV_TUT_PEARL_UP" ); 
	}
	
	// 펄팁 갱신
	void Change_PearlTip()
	{
		// Wraps an out-of-range index to the other end, then shows the tip with a one-based
		// counter, e.g. index 2 of 5 tips shows 3/5.
		if( m_iCurDescPage < 0 )
		{
			m_iCurDescPage = m_listPearlTips.Count - 1;
		}
		else if( m_iCurDescPage >= m_listPearlTips.Count )
		{
			m_iCurDescPage = 0;
		}
		
		m_textDesc.Text = m_listPearlTips[m_iCurDescPage];
		m_textDescPage.Text = ( m_iCurDescPage + 1 ) + "/" + m_listPearlTips.Count;
		
		// 스크롤 리스트 다시 계산
		ResizeDescArea();
	}
	#region Main Pearl
	/// <summary>
	/// An active main pearl tutorial is ended with its arrows hidden and its state moved past the
	/// setting step; if the tutorial is not active but its event was never completed, it is
	/// force-completed and its state moved on to the rental step.
	/// </summary>
	void CheckMainPearlTutorial()
	{
		// 튜토리얼 중이면 완료시킨다.
		if( PearlTutInfo.Instance.IsMainPearlTut() )
		{
			// 화살표 제거
			PearlRentalTutorial.Instance.HideArrowAll();
			
			// 튜토리얼 진행 종료
			PearlTutInfo.Instance.SendTutEndEvent( "EV_TUT_MAIN_PEARL", true );
			
			// 튜토리얼 상태 강제 지정
			PearlTutInfo.Instance.SetRentalTutState( PearlRentalTutState.SetMainPearlAfter );
		}
		// 튜토리얼이 완료되지 않은채 진행하지 않았다면 완료한다.
		else if( false == EventInfo.IsCompletedEvent( "EV_TUT_MAIN_PEARL" ) ) {
			// 강제로 완료처리한다.
			PearlTutInfo.Instance.SendTutEndEvent( "EV_TUT_MAIN_PEARL", true );
			
			// 튜토리얼 상태를 종료
			PearlTutInfo.Instance.SetRentalTutState( PearlRentalTutState.RentalPearlNext );
		}
	}
	#endregion
	
	// 대표펄 설정
	public void OnSetMainPearl()
	{
		// Ends the tutorial before the already-set check, so tapping the current main pearl still
		// completes it.
		if( D.L ) {
			Debug.Log( "OnSetMainPearl" );
		}
	
		if( null == m_data ) {
			if( D.L ) {
				Debug.LogError( "m_data is null." );
			}
		
			return;
		}
		
		// 튜토리얼 체크
		CheckMainPearlTutorial();
		
		// 이미 설정된 경우
		if( m_data.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID ) {
			if( D.L ) {
				Debug.Log( "Already set." );
			}
			return;
		}
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		// Input stays locked until the response arrives.
		UIManager.SafeLockInput();
		
		FishingReqSetMainPearl msg = new FishingReqSetMainPearl();
		
		msg.m_nMainSocketItemUID = m_data.m_nSocketItemUID;
		
		PhpManager.Instance.SendRequest( msg, delegate( FishingResSetMainPearl res ) {
			// Unlocked before the failure check so an error leaves the popup usable.
			UIManager.SafeUnlockInput();
			
			// 에러처리
			if( res.IsReturnFail ) {
				PopupCamera.ShowProtocolErrorMsg( res );
				return;
			}
			
			
			SoundManager.Instance.PlayUISound( UI_SOUND.ResultMark );
			
			// On success the equipped label, main pearl marker, effect and all three buttons are
			// refreshed, because main pearl status blocks sale and disassembly; the owner then
			// refreshes its data.
			ResetEquippedAnimation();
			
			RefreshMainPearlUI();
			
			// 이펙트
			m_ptcMainPearlOn.Play();
			
			RefreshRightButton();
			RefreshLeftButton();
			RefreshTrashButton();
			
			// 대표펄 UI 셋팅
			m_delRefreshData( m_data );
		} );
	}
	// 대표펄 표시
	void RefreshMainPearlUI()
	{
		// Shows the main pearl marker and runs its pulse only when the shown pearl's m_bMain is
		// set; the loop is reset first so a restart begins from phase zero.
		if( null == m_data ) {
			m_objMainPearlOn.SetActive( false );
			
			m_aniMainPearlOn.Reset();
			m_aniMainPearlOn.Stop();
		} else {
			m_objMainPearlOn.SetActive( m_data.m_bMain );
			
			if( true == m_data.m_bMain ) {
				m_aniMainPearlOn.Reset();
				m_aniMainPearlOn.Play();
			} else {
				m_aniMainPearlOn.Reset();
				m_aniMainPearlOn.Stop();
			}
		}
	}
	// 펄 포인트
	void ResetPearlPoint()
	{
		// Resyncs the balance from UserInfo and forgets spending not yet reported, so any spent
		// total that is still needed must be copied into a request before this runs, as Show and
		// SendAddExpPacket do.
		m_iUIPearlPoint = UserInfo.Data.m_iPearlPoint;
		
		// 사용한 펄 포인트
		m_iUsedPearlPoint = 0;
		SetPearlPointText();
	}
	
	// 펄 포인트 값 설정
	void SetPearlPointText()
	{
		// Both numbers use the n0 format, with group separators and no decimals, e.g. 12345 and
		// 20000 give 12,345/20,000 under an English culture.
		m_textPearlPoint.Text = string.Format( "{0:n0}/{1:n0}", m_iUIPearlPoint, UserInfo.m_iPearlPointMax ); 
	}
	
	// 대표펄 툴팁 버튼
	public void OnToolTipMainPearl()
	{
		// Uses the same tooltip anchor as OnToolTip.
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
        string strTip = Localization.Get( "#Pearl_Help_Main_AddExp" );        
        GParticleCamera.ShowToolTip( strTip, m_btnToolTips.transform, TextAnchor.MiddleRight );
	}
	
	// 펄 포인트 설명창
	public void OnPearlPointTooltip()
	{
		if( D.L )	Debug.Log( "OnPearlPointTooltip" );
		
		// The point tooltip stays open until OnPearlPointTooltipClose.
		m_objPearlPointTooltip.SetActive(true);
	}
	public void OnPearlPointTooltipClose()
	{
		if( D.L )	Debug.Log( "OnPearlPointTooltipClose" );
		
		m_objPearlPointTooltip.SetActive(false);
	}
	
	// Trash가 보이는 상태라면 기존 버튼들은 밀려난다
	void ShowTrashButton( bool bShow )
	{
		// Caches the button transforms on the first call. With the trash button, the left, right
		// and favorite buttons move to x -48, 8 and 45; without it they spread out to -42, 21 and
		// 63.
		if( null == m_tmBtnLeft ) {
			m_tmBtnLeft = m_btnLeft.transform;
		}
		if( null == m_tmBtnRight ) {
			m_tmBtnRight = m_btnRight.transform;
		}
		
		// 비활성화되어 있다면 활성화해서 보여준다.
		if( true == bShow ) {
			m_objBtnTrash.SetActive( true );
			
			Vector3 pos = m_tmBtnLeft.localPosition;
			pos.x = -48.0f;
			m_tmBtnLeft.localPosition = pos;
			
			pos = m_tmBtnRight.localPosition;
			pos.x = 8.0f;
			m_tmBtnRight.localPosition = pos;
			
			pos = m_tmBtnFavorite.localPosition;
			pos.x = 45.0f;
			m_tmBtnFavorite.localPosition = pos;
		} else {
			m_objBtnTrash.SetActive( false );
			
			Vector3 pos = m_tmBtnLeft.localPosition;
			pos.x = -42.0f;
			m_tmBtnLeft.localPosition = pos;
			
			pos = m_tmBtnRight.localPosition;
			pos.x = 21.0f;
			m_tmBtnRight.localPosition = pos;
			
			pos = m_tmBtnFavorite.localPosition;
			pos.x = 63.0f;
			m_tmBtnFavorite.localPosition = pos;
		}
	}
	
	
	#region MonoBehaviour
	void Awake()
	{
		// Everything built here is needed by the Style setter and Show, so they must not run
		// before Awake.
		UnityUtil.SetButtonScript( this );
		
		m_btnLeft.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnRight.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnMainPearlTooltip.Transitions = UnityUtil.DefaultButtonAnimation();
		
		m_iIndexParticle     = 0;
		m_iIndexUsePointFx = 0;
		
		// Effect 오브젝트 생성
		Object rsc			= Resources.Load( "Effect/Prefabs/feb_plight001" );
		// The evolution effect sits 3 units toward the camera in front of the pearl.
		GameObject effect	= Instantiate( rsc ) as GameObject;
		Vector3 pos			= m_tmPearl.position;
		pos.z -= 3;
		effect.transform.parent		= m_tmPearl;
		effect.transform.position	= pos;
		m_effect					= effect.GetComponent<PearlUpgradeEffect>();
		
		// 애니
		m_aniMaxExp = new LoopAnimation( 1.0f, DelegateAniMaxExp );
		// Built with 1.0 and 2.0 and the delegates that apply each frame's value.
		m_aniMainPearlOn = new LoopAnimation( 2.0f, DelegateAniMainPearlOn );
		
		// 펄 경험치 최대
		rsc									= Resources.Load( "Effect/Prefabs/feb_elight001" );
		// Shine effect in front of the pearl icon, off until SetExpUI shows MAX.
		m_goFxPearlShine					= Instantiate( rsc ) as GameObject;
		m_goFxPearlShine.transform.parent	= m_tmPearl;
		m_goFxPearlShine.transform.localPosition = new Vector3( 0,0,-5 );
		m_goFxPearlShine.SetActive( false );
		
		// Pearl Tip 읽기
		bool bLoop			= true;
		int iKey			= 1;
		while( bLoop ) {
			// Reads keys with a two-digit index from 01 upward until one is missing; e.g. if 01 to
			// 07 exist, seven tips load and the search stops at 08.
			string strKey		= string.Format( "#PearlInfo_Tip{0:D2}", iKey );
			if( Localization.IsExists( strKey ) ) {
				m_listPearlTips.Add( Localization.Get( strKey ) );
				iKey ++;
			} else {
				bLoop = false;
			}
		}
		
		
		
		// 펄 대표설정 버튼 문구
		m_textBtnMainPearlSetting.LocalizedText = "#PopupPearl_MainSetting";
		
		// 펄 포인트 툴팁
		m_textPearlPointTooltip.LocalizedText = "#PopupPearl_Point_Tooltip";
		
		// 펄 포인트 보유량 컬러
		m_textPearlPoint.OutlineTextColor = m_textPearlPoint.Color;
		
		// 현재 장착중인 펄
		m_textEquipped.LocalizedText = "#S7_Equiped";
		m_textEquippedShadow.LocalizedText = "#S7_Equiped";
		m_textEquippedShadow2.LocalizedText = "#S7_Equiped";
		
		// Effect 생성 및 preview에 적용
		rsc											= Resources.Load( "Effect/Prefabs/Fx_Pearl_AddExp" );
		// Twelve feeding effects limit how many steps can be in flight at once.
		m_listFxPearlAddExp							= new PearlAddExpEffect[12];
		for( int x = 0; x < 12; x++ ) {
			GameObject go							= Instantiate( rsc ) as GameObject;
			go.transform.parent						= m_objMainPearlWrapper.transform;
			m_listFxPearlAddExp[x]					= go.GetComponent<PearlAddExpEffect>();
			m_listFxPearlAddExp[x].m_delEndEffect	= DelegateAddExpEnd;
			// Each effect flies from its start point to the target in the local space of the main
			// pearl wrapper.
			m_listFxPearlAddExp[x].m_firstPosition	= new Vector3( 5.0f, 0.0f, -30.0f );
			m_listFxPearlAddExp[x].m_posTarget		= new Vector3( -28.0f, -40.0f, -30.0f );
		}
		
		// 펄 상세창 즐겨찾기 버튼의 표식 정보
		m_proxyFav = new UIMarkProxy( m_tmBtnFavorite );
		// Registers UpdateFavoriteNewMark so that every UpdateMark call on the proxy recomputes
		// the new mark.
		m_proxyFav.SetDelegateUpdateMark( UIMarkProxy.MarkType.New, UpdateFavoriteNewMark );
	}
	
	// 펄 에너지 전송
	void DelegateAddExpEnd( int point )
	{
		// 이펙트
		
		if( false == m_fxAddExpParticle1[m_iIndexParticle].isPlaying ) {
			// Runs when a feeding effect lands with its point amount. The particle pair at the
			// current index plays unless it is already playing, the landed amount joins the exp
			// bar, and the right button is reevaluated.
			m_fxAddExpParticle1[m_iIndexParticle].Play(); 
			m_fxAddExpParticle2[m_iIndexParticle].Play(); 
		}
		
		SoundManager.Instance.PlayUISound( UI_SOUND.UsePearlPointEffect );
		
		m_iUIAddedPoint += point;
		SetExpUI();
		
		RefreshRightButton();
			
			
		// 펄 진화가 가능하면 루틴 중지되었으므로, 입력한 펄 포인트 만큼 강화
		if( m_bEnableEvolution ) {
			// Once exp is full, the points are reported at once instead of waiting for the idle
			// delay.
			SendAddExpPacket();
		}

		
		// 이펙트 재사용을 위해서 이펙트 인덱스 변경
		m_iIndexParticle ++;
		// The index advances round-robin even when the particles were skipped.
		if( m_iIndexParticle >= m_fxAddExpParticle1.Length ) {
			m_iIndexParticle = 0;
		}
	}
	
	void Start()
	{
		
	}
	
	
	
	void Update()
	{
		// Nothing runs until a pearl is shown.
		if( null == m_data ) {
			return;
		}
		
		// 경험치 최대 애니
		m_aniMaxExp.Update();
		
		// 대표펄 설정
		m_aniMainPearlOn.Update();
		
		// 강화 버튼을 눌러서 강화하는 도중
		if( m_bAddExpPressed ) {
			// Touch로 버튼을 눌러서  .5초 경과시마다
			m_fOneTapTotalPressedTime += Time.deltaTime;
			
			// While held, a step is fed each interval and the interval shrinks by 0.1 seconds per
			// step toward a floor of 0.1, so holding speeds up from 0.5 seconds between steps.
			m_fCurrWaitTime += Time.deltaTime;
			if( m_fCurrWaitTime >= m_fWaitInterval ) {
				AddExp();
				
				m_iOneTapAddExpCount ++;
				m_fCurrWaitTime = 0.0f;
				
				// 속도 가속: 누른 횟수 마다 대기시간을 .1씩 감소시킨다(최소 0.1초)
				if( m_fWaitInterval > 0.1f ) {
					m_fWaitInterval -= 0.1f;
				} else {	// 0.1초가 되면 고정
					m_fWaitInterval = 0.1f;
				}
			}
		}
		// 버튼에 손을 뗏으면, 펄 강화가 끝난 다음 2초 경과하면 강화에 사용한 펄 포인트를 서버로 보낸다
		else {
			// While not held, the delay counts down and then a send is attempted every frame;
			// SendAddExpPacket returns at once when nothing is pending or a request is in flight,
			// so only new spending is reported.
			m_fDelayBeforeSendAddExpPacket -= Time.deltaTime;
			if( m_fDelayBeforeSendAddExpPacket <= 0.0f ) {
				SendAddExpPacket();
			}
		}
	}
	
	// 강화에 사용한 펄 포인트 전송
	void SendAddExpPacket()
	{
		// Skips when nothing was spent or a request is already out; the flag prevents a second
		// request for the same points.
		if( m_iUsedPearlPoint <= 0 || m_bSendingAddExpPacket ) {
			return;
		}
		
		if( null == m_data )
		{
			if( D.L )	Debug.LogError( "m_data is null" );
			return;
		}
		
		UIManager.SafeLockInput();
		
		// Set before sending and cleared in the response on both paths.
		m_bSendingAddExpPacket = true;
		
		FishingReqUsePearlPoint msg = new FishingReqUsePearlPoint();
			msg.m_nSocketItemUID		= m_data.m_nSocketItemUID;
			// Sends the total spent since the last ResetPearlPoint.
			msg.m_iAddExp					= m_iUsedPearlPoint;
		
		PhpManager.Instance.SendRequest( msg , delegate( FishingResUsePearlPoint res ) {
			UIManager.SafeUnlockInput();
			
			// 강화 실패 처리
			if( res.IsReturnFail ) {
				PopupCamera.ShowProtocolErrorMsg( res );
				
				// 펄 경험치 향상을 원위치
				m_iUIAddedPoint = 0;
				
				// Failure discards the local progress: the bar returns to the stored exp and the
				// balance to the value in UserInfo.
				SetExpUI();
				ResetPearlPoint();
				m_bSendingAddExpPacket = false;
				return;
			}
			
			// 펄 경험치 향상을 Real값으로 적용
			m_iUIAddedPoint = 0;
			
			// Success clears the landed points and resyncs the balance, and the owner refreshes
			// the pearl through m_delRefreshData.
			SetExpUI();
			ResetPearlPoint();
			
			// 펄 상세창의 펄 경험치 향상 적용
			m_delRefreshData( m_data );
			
			m_bSendingAddExpPacket = false;
		} );
	}
	
	/// <summary>
	/// Shows the equipped label only in Unequip style; other styles hide it whether or not the
	/// pearl is mounted.
	/// </summary>
	void ResetEquippedAnimation()
	{
		// 장착상태
		bool bTargeItemUID = false;
		if( null == m_data ) {
			bTargeItemUID = false;
		}
		
		// 획득한 펄 상세창에서 장착된 메세지는 출력하지 않도록 변경.. 장착해제이면 메세지를 출력
		if( PopupStyle.Unequip == Style ) {
			bTargeItemUID = true;
		}
		
		// 장착상태일 경우 텍스트 표시
		if( bTargeItemUID == true ) {
			m_textEquipped.gameObject.SetActive(true);
		} else {
			m_textEquipped.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		// Cancels a pending icon load so its callback does not touch this destroyed popup.
		ItemLoader.CancelLoadIcon( this );
	}
	#endregion
}
