using UnityEngine;

/// <summary>
/// Builds a four-layer emblem (background, shape, frame, decoration) plus a level badge with up to
/// three league gems under this transform, by instantiating the EmblemComponent prefab and finding
/// its children by name.
/// </summary>
public class EmblemComponent : MonoBehaviour
{
	#region properties

	public float ScaleFactor = 1.0f;

	// 에블럼 클수록 인식잘 되겠지!
	public float m_fHeightEmblem = 30.0f;

	// 폰트 보고 키우자
	public float m_fHeightLevel = 12.0f;

	// 음수일 때에는 보이지 않을 수 있으니 sorting.order 조정 필요
	public bool bShowLevelOnAwake = true;

	/// <summary>
	/// Direction from the emblem centre to the level badge; it is normalized before use, so only
	/// its direction matters.
	/// </summary>
	public Vector3 m_dirLevel = new Vector3(1f, -0.9f, 0);		// unit vector recommended.

	/// <summary>
	/// Badge offset length is m_fHeightEmblem * m_fDirRatio; with the defaults 30 * 0.46 = 13.8
	/// units along m_dirLevel.
	/// </summary>
	public float m_fDirRatio = 0.46f;							// widthEmblem or heightEmblem * m_fDirRatio = dirLevel의 크기

	#endregion



	#region constant
	/// <summary>
	/// Child names must match the prefab exactly; if any one is missing, Load fails and the whole
	/// object is deactivated.
	/// </summary>
	const string NAME_BACKGROUND = "1_Background";	// prefab 구조에 맞게
	const string NAME_SHAPE = "2_Shape";			// prefab 구조에 맞게
	const string NAME_FRAME = "3_Frame";			// prefab 구조에 맞게
	const string NAME_DECORATION = "4_Decoration";	// prefab 구조에 맞게

	const string NAME_LEVEL_BG = "9_Level_Root";	// prefab 구조에 맞게
	const string NAME_LEVEL_TEXT = "Text_Level";	// prefab 구조에 맞게
	const string NAME_LEAGUE_DIA1 = "Dia1";			// prefab 구조에 맞게
	const string NAME_LEAGUE_DIA2 = "Dia2";			// prefab 구조에 맞게
	const string NAME_LEAGUE_DIA3 = "Dia3";			// prefab 구조에 맞게

	/// <summary>
	/// Level text size is m_fHeightLevel * 0.56, e.g. 12 * 0.56 = 6.72.
	/// </summary>
	const float LEVEL_TEXT_RATIO = 0.56f;			// Font: Levelled in project

	/// <summary>
	/// Gem size is m_fHeightLevel * 0.26, e.g. 12 * 0.26 = 3.12 square.
	/// </summary>
	const float LEAGUE_DIA_RATIO = 0.26f;			// Asset: Levelled in project

	const float LEAGUE_DIA_POS_Y = 0.35f;			// 800 pixel H = 1, 60 pixel H = ~0.325

	/// <summary>
	/// Gem spacing is gem width * 0.71, e.g. 3.12 * 0.71 = about 2.2, so neighbouring gems overlap
	/// slightly.
	/// </summary>
	const float LEAGUE_DIA_INTERVAL = 0.71f;		// relative with width of one dia. dia, dia interval = width_dia * interval

	#endregion



	#region emblem

	private bool m_bAwaked = false;
	/// <summary>
	/// These flags record a value set before Awake or while the UI could not refresh, so that Awake
	/// or Update applies it later instead of losing it.
	/// </summary>
	private bool m_bWillSetEmblem = false;			// SetEmblemID 콜된 이후 Enable <-> Disable 할 경우 이벤트 누락 방지.
	private bool m_bWillSetLevel = false;			// SetLevel 으로 레벨이 바꼈음을 나타냄. 리소스 위치 지정등에 쓰임
	private bool m_bWillSetLeague = false;			// SetLeague 으로 리그가 바꼈음을 나타냄

	// child nested prefab
	SpriteRoot m_imgBackground;
	SpriteRoot m_imgShape;
	SpriteRoot m_imgFrame;
	SpriteRoot m_imgDecoration;

	// child nested prefab
	SpriteRoot m_imgLevelBg;
	Transform m_tmLevelBg;
	SpriteText m_textLevel;
	SpriteRoot m_imgLeagueDia1;
	SpriteRoot m_imgLeagueDia2;
	SpriteRoot m_imgLeagueDia3;
	Transform[] m_tmLeagueDia;

	// level
	bool m_bShowLevel;

	// emblem
	string m_strEmblem;
	int m_iLevel;
	int m_iLeague;

	// etc
	SpriteRoot[] m_imgEmblems;
	SpriteRoot[] m_imgDias;

	// etc
	protected IUIContainer m_parentContainer = null;

	/// <summary>
	/// Starts true so every guard refuses UI work until Load has fully succeeded.
	/// </summary>
	private bool m_bLoadFail = true;

	#endregion



	#region getter, setter

	public string EmblemID
	{
		get { return m_strEmblem; }
		set { SetEmblemID( value ); }
	}

	public bool IsShowLevel
	{
		get { return m_bShowLevel; }
		set
		{
			if ( m_bShowLevel == value ) return;
			m_bShowLevel = value;
			// Throws if Load failed before the level root was found, because m_tmLevelBg is then
			// null.
			m_tmLevelBg.gameObject.SetActive( m_bShowLevel );
			if ( m_bShowLevel )
			{
				RepositionLevelUI();
				RepositionLeagueDia();
			}
		}
	}

	public int Level
	{
		get { return m_iLevel; }
		set { SetLevel( value ); }
	}

	public int League
	{
		get { return m_iLeague; }
		set { SetLeague( value ); }
	}

	#endregion



	#region initialize instantiate method framework

	/// <summary>
	/// Order matters: Load creates the children, Init fills the arrays and defaults, and only then
	/// are values set before Awake applied.
	/// </summary>
	void Awake()
	{
		m_bLoadFail = true;
		Load();
		if ( IsLoadFail() == false )
		{
			m_bShowLevel = bShowLevelOnAwake;
			m_tmLevelBg.gameObject.SetActive( m_bShowLevel );
			Init();
		}

		// Set even on failure, so later setters still return early because of the load-fail check.
		m_bAwaked = true;
		// 흐름이 길고, 끊임없으므로 에러 처리 건너뛰고, LoadFail이 안되었을 경우에 검사하자.
		if ( IsLoadFail() == false )
		{
			if ( m_bWillSetEmblem ) RefreshEmblemUI();
			if ( m_bWillSetLevel ) RefreshLevelUI();
			if ( m_bWillSetLeague ) RefreshLeagueUI();
		}
	}

	/// <summary>
	/// Every sprite starts on a default part (B01, S01, F01, D00) so something is shown before a
	/// real emblem id arrives; any missing child stops loading and calls LoadFail.
	/// </summary>
	void Load()
	{
		// 폴더구조, 파일 containing 구조를 무시한 하드코딩
		var resEmblemComponent = Resources.Load( "UI/Common/EmblemComponent" );
		var objEmblemComponent = Instantiate( resEmblemComponent ) as GameObject;
		objEmblemComponent.name = "EmblemComponent";

		// 단, prefab 이 nested 된 구조이므로 tr 은 nested을 가져온다.
		Transform tmEmblemRoot = objEmblemComponent.transform;
		tmEmblemRoot.parent = this.transform;
		tmEmblemRoot.localPosition = Vector3.zero;
		tmEmblemRoot.localScale = Vector3.one * ScaleFactor;

		// emblem 은 모두 unit size 1 xy 의 texture 이므로 height 에 맞춰서 sprite를 resize 한다.
		Transform tmBackground;
		if ( UnityUtil.GetChild( tmEmblemRoot,  NAME_BACKGROUND,  out tmBackground ) )
		{
			m_imgBackground = tmBackground.gameObject.AddComponent<PackedSprite>();
			EmblemUtil.SetEmblemTexture2( "B01", m_imgBackground );
			m_imgBackground.SetSize( m_fHeightEmblem, m_fHeightEmblem );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_BACKGROUND + " is none.");
			LoadFail();
			return;
		}

		Transform tmShape;
		if ( UnityUtil.GetChild( tmEmblemRoot,  NAME_SHAPE,  out tmShape ) )
		{
			m_imgShape = tmShape.gameObject.AddComponent<PackedSprite>();
			EmblemUtil.SetEmblemTexture2( "S01", m_imgShape );
			m_imgShape.SetSize( m_fHeightEmblem, m_fHeightEmblem );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_SHAPE + " is none.");
			LoadFail();
			return;
		}

		Transform tmFrame;
		if ( UnityUtil.GetChild( tmEmblemRoot,  NAME_FRAME,  out tmFrame ) )
		{
			m_imgFrame = tmFrame.gameObject.AddComponent<PackedSprite>();
			EmblemUtil.SetEmblemTexture2( "F01", m_imgFrame );
			m_imgFrame.SetSize( m_fHeightEmblem, m_fHeightEmblem );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_FRAME + " is none.");
			LoadFail();
			return;
		}

		Transform tmDecoration;
		if ( UnityUtil.GetChild( tmEmblemRoot,  NAME_DECORATION,  out tmDecoration ) )
		{
			m_imgDecoration = tmDecoration.gameObject.AddComponent<PackedSprite>();
			EmblemUtil.SetEmblemTexture2( "D00", m_imgDecoration );
			m_imgDecoration.SetSize( m_fHeightEmblem, m_fHeightEmblem );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_DECORATION + " is none.");
			LoadFail();
			return;
		}


		// 9_Level_Root > GO, TEXT, DIA_1~3
		if ( UnityUtil.GetChild( tmEmblemRoot,  NAME_LEVEL_BG,  out m_tmLevelBg ) )
		{
			m_imgLevelBg = m_tmLevelBg.gameObject.AddComponent<PackedSprite>();
			m_imgLevelBg.SetSize( m_fHeightLevel, m_fHeightLevel );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_LEVEL_BG + " is none.");
			LoadFail();
			return;
		}

		Transform tmLevelText;
		if ( UnityUtil.GetChild( m_tmLevelBg,  NAME_LEVEL_TEXT,  out tmLevelText ) )
		{
			m_textLevel = tmLevelText.gameObject.GetComponent<SpriteText>();
			m_textLevel.SetCharacterSize( m_fHeightLevel * LEVEL_TEXT_RATIO );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_LEVEL_TEXT + " is none.");
			LoadFail();
			return;
		}
		// Index order 0..2 matches Dia1..Dia3 and the grade layout in RepositionLeagueDia.
		m_tmLeagueDia = new Transform[3];
		float hDia = m_fHeightLevel * LEAGUE_DIA_RATIO;
		Transform tmLeagueDia1;
		if ( UnityUtil.GetChild( m_tmLevelBg,  NAME_LEAGUE_DIA1,  out tmLeagueDia1 ) )
		{
			m_tmLeagueDia[0] = tmLeagueDia1;
			m_imgLeagueDia1 = tmLeagueDia1.gameObject.AddComponent<PackedSprite>();
			m_imgLeagueDia1.SetSize( hDia, hDia );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_LEAGUE_DIA1 + " is none.");
			LoadFail();
			return;
		}
		Transform tmLeagueDia2;
		if ( UnityUtil.GetChild( m_tmLevelBg,  NAME_LEAGUE_DIA2,  out tmLeagueDia2 ) )
		{
			m_tmLeagueDia[1] = tmLeagueDia2;
			m_imgLeagueDia2 = tmLeagueDia2.gameObject.AddComponent<PackedSprite>();
			m_imgLeagueDia2.SetSize( hDia, hDia );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_LEAGUE_DIA2 + " is none.");
			LoadFail();
			return;
		}
		Transform tmLeagueDia3;
		if ( UnityUtil.GetChild( m_tmLevelBg,  NAME_LEAGUE_DIA3,  out tmLeagueDia3 ) )
		{
			m_tmLeagueDia[2] = tmLeagueDia3;
			m_imgLeagueDia3 = tmLeagueDia3.gameObject.AddComponent<PackedSprite>();
			m_imgLeagueDia3.SetSize( hDia, hDia );
		}
		else
		{
			if ( D.L ) Debug.LogError( "Load Error. " + NAME_LEAGUE_DIA3 + " is none.");
			LoadFail();
			return;
		}
		// maybe Done.
		m_bLoadFail = false;
	}

	/// <summary>
	/// Deactivates the GameObject, so Update stops running for this component.
	/// </summary>
	void LoadFail()
	{
		m_bLoadFail = true;
		gameObject.SetActive( false );
		m_bShowLevel = false;
	}

	public bool IsLoadFail()						{	return m_bLoadFail;		}

	private void Init()
	{
		// 로드 실패면 예외처리 건너뛰고 나가라. 초기화 필요없다.
		if ( IsLoadFail() )
		{
			if ( D.L ) Debug.LogError( "EmblemComponent.Init() - LoadFailed." );
			return;
		}

		// 배열화. updatable 하게 하기 위해서, 자동화된 loop 구조로 만들기 위해서.
		m_imgEmblems = new SpriteRoot[4];
		m_imgEmblems[0] = m_imgBackground;
		m_imgEmblems[1] = m_imgShape;
		m_imgEmblems[2] = m_imgFrame;
		m_imgEmblems[3] = m_imgDecoration;

		// 이벤트 발생 전에 Enable -> 굳이 기본스프라이트 로딩하지 말고, 다른 머터리얼 있으면 갈아끼우고, 아니면 다운로드 해라.
		if ( !m_bWillSetEmblem ) m_strEmblem = "B01/S01/F01/D00/";

		// 배열화. updatable 하게 하기 위해서, 자동화된 loop 구조로 만들기 위해서.
		m_imgDias = new SpriteRoot[3];
		m_imgDias[0] = m_imgLeagueDia1;
		m_imgDias[1] = m_imgLeagueDia2;
		m_imgDias[2] = m_imgLeagueDia3;
		// 이벤트 발생 전에 Enable -> 굳이 씹어먹고 기본스프라이트 로딩 하지 말고, 이벤트 올때까지 기다려라.
		if ( !m_bWillSetLeague )
		{
			// Forces SetLeague to see a change (-1 never equals 100), so the default league 100 is
			// marked for refresh.
			m_iLeague = -1;
			SetLeague( 100 );
		}
		// 이벤트 발생 전에 Enable -> 기본 레벨 세팅.
		if ( !m_bWillSetLevel )
		{
			// range of level: [0,99]
			m_iLevel = 1;
			m_textLevel.Text = m_iLevel.ToString();
		}

		// reposition
		RepositionLevelUI();

		// 6. AddChildrenToParent <-- followed by parent event
		AddChildrenToParent();
	}
	#endregion



	public void SetEmblemID( string emblem )
	{
		// Null or empty falls back to the default emblem id instead of clearing the emblem.
		if ( emblem == null || emblem == string.Empty || emblem.Length == 0 )
		{
			if ( D.L ) Debug.LogError( "SetEmblemID() - Invalid emblem id=" + emblem );
			emblem = "B01/S01/F01/D00/";
		}

		m_strEmblem = emblem;
		m_bWillSetEmblem = true;

		if ( m_bAwaked == false )	return;		// Awake Event 발생전에 UI 로직이 변경될 수 있으므로 UI 로직을 타지 않는다.
		if ( IsLoadFail() )			return;		// LoadFail 이면 UI에서 발생하는 버그가 있을 수 있으니 UI 로직을 타지 않는다.

		RefreshEmblemUI();
	}

	void RefreshEmblemUI()
	{
		if ( m_bAwaked == false ) return;
		if ( IsLoadFail() ) return;		// some refresh call one method, so it will be recalled few times.
		if ( m_bWillSetEmblem == false ) return;

		EmblemUtil.SetEmblemTexture( m_strEmblem, m_imgEmblems );
		m_bWillSetEmblem = false;
	}

	public void SetEmblemSize( float height )
	{
		if ( IsLoadFail() ) return;

		m_fHeightEmblem = height;

		m_imgBackground.SetSize( height, height );
		m_imgShape.SetSize( height, height );
		m_imgFrame.SetSize( height, height );
		m_imgDecoration.SetSize( height, height );

		RepositionLevelUI();
	}

	public void SetLevel( int level )
	{
		if ( level < 0 )
		{
			if ( D.L ) Debug.LogError( "invalid level=" + level );
			return;
		}

		// Setting the same level again does nothing; negative levels are rejected and the old
		// value kept.
		if ( m_iLevel == level ) return;

		m_iLevel = level;
		m_bWillSetLevel = true;

		if ( m_bAwaked == false )	return;		// Awake Event 발생전에 UI 로직이 변경될 수 있으므로 UI 로직을 타지 않는다.
		if ( IsLoadFail() )			return;		// LoadFail 이면 UI에서 발생하는 버그가 있을 수 있으니 UI 로직을 타지 않는다.

		RefreshLevelUI();
	}

	void RefreshLevelUI()
	{
		if ( m_bAwaked == false ) return;
		if ( IsLoadFail() ) return;		// some refresh call one method, so it will be recalled few times.
		// While the level is hidden the pending flag stays set, so the text updates on a later
		// refresh once the level is shown.
		if ( m_bShowLevel == false ) return;
		if ( m_bWillSetLevel == false ) return;

		m_textLevel.Text = m_iLevel.ToString();
		m_bWillSetLevel = false;
	}

	public void SetLeague( int league )
	{
		// League ids below 100 are clamped to 100, the lowest valid id.
		if ( league < 100 )
		{
			if ( D.L ) Debug.LogError( "invalid league=" + league );
			league = 100;
		}

		if ( m_iLeague == league ) return;

		m_iLeague = league;
		m_bWillSetLeague = true;

		if ( m_bAwaked == false )	return;		// Awake Event 발생전에 UI 로직이 변경될 수 있으므로 UI 로직을 타지 않는다.
		if ( IsLoadFail() )			return;		// LoadFail 이면 UI에서 발생하는 버그가 있을 수 있으니 UI 로직을 타지 않는다.

		RefreshLeagueUI();
	}

	void RefreshLeagueUI()
	{
		if ( m_bAwaked == false ) return;
		if ( IsLoadFail() ) return;		// some refresh call one method, so it will be recalled few times.
		if ( m_bWillSetLeague == false ) return;

		LeagueIconUtil.SetLeagueSmallIconTexture( m_iLeague, m_imgLevelBg, m_imgDias );
		// Must follow the texture call, because the spacing reads the width of the first gem
		// sprite.
		RepositionLeagueDia();
		m_bWillSetLeague = false;
	}

	// 고려. 게임 로드먼에 의해 1 회는 메소드 실행해야한다! ㅋ 까먹지 말자
	void RepositionLevelUI()
	{
		if ( IsLoadFail() ) return;
		if ( m_bShowLevel == false ) return;

		Vector3 dir = m_dirLevel;
		dir = dir.normalized;
		// The z of m_dirLevel is dropped by the -1 below, so only x and y set the direction.
		dir = dir * m_fHeightEmblem * m_fDirRatio;
		dir.z = -1;		// font 이므로 z축 -1 로 이동. -1 도 표현에서 제외되는 경우가 생길 수 있으므로 레이어링에 조심

		// 기준은 emblem 중점으로, y축을 간단하게 내리는 방식이다. 이만해도 절반 넘는건 표현 가능할 듯
		m_tmLevelBg.localPosition = dir;
	}

	// 고려. 리그정보는 서버로 맵핑해둔 미리 정의된 ID 체계이다.
	void RepositionLeagueDia()
	{
		if ( IsLoadFail() ) return;
		if ( m_bShowLevel == false ) return;

		LeagueData data = GameData.GetLeagueData( m_iLeague );
		if ( data == null )
		{
			data = GameData.GetLeagueDataDefault();
			if ( data == null ) return;
		}

		int grade = data.m_iGrade;
		// Grades outside 1..3 become 0, which hides all three gems.
		if ( grade < 1 || 3 < grade ) grade = 0;

		float offsetDiaY = m_fHeightLevel * LEAGUE_DIA_POS_Y;
		float wDia = m_imgLeagueDia1.width;
		float intervalDia = wDia * LEAGUE_DIA_INTERVAL;

		switch ( grade )
		{
		case 1:
			m_tmLeagueDia[0].gameObject.SetActive( true );
			m_tmLeagueDia[1].gameObject.SetActive( false );
			m_tmLeagueDia[2].gameObject.SetActive( false );

			m_tmLeagueDia[0].localPosition = new Vector3( 0, -offsetDiaY, -1 );
			break;
		case 2:
			m_tmLeagueDia[0].gameObject.SetActive( true );
			m_tmLeagueDia[1].gameObject.SetActive( true );
			m_tmLeagueDia[2].gameObject.SetActive( false );

			// Two gems sit at ±interval/2 around the badge centre; three sit at -interval, 0 and
			// +interval.
			m_tmLeagueDia[0].localPosition = new Vector3( -intervalDia/2, -offsetDiaY, -1 );
			m_tmLeagueDia[1].localPosition = new Vector3( intervalDia/2, -offsetDiaY, -1 );
			break;
		case 3:
			m_tmLeagueDia[0].gameObject.SetActive( true );
			m_tmLeagueDia[1].gameObject.SetActive( true );
			m_tmLeagueDia[2].gameObject.SetActive( true );

			m_tmLeagueDia[0].localPosition = new Vector3( -intervalDia, -offsetDiaY, -1 );
			m_tmLeagueDia[1].localPosition = new Vector3( 0, -offsetDiaY, -1 );
			m_tmLeagueDia[2].localPosition = new Vector3( intervalDia, -offsetDiaY, -1 );
			break;
		default:
			m_tmLeagueDia[0].gameObject.SetActive( false );
			m_tmLeagueDia[1].gameObject.SetActive( false );
			m_tmLeagueDia[2].gameObject.SetActive( false );
			break;
		}
	}

	/// <summary>
	/// Applies values that were set while refreshing was blocked, e.g. level changes made while the
	/// level was hidden.
	/// </summary>
	void Update()
	{
		if ( m_bAwaked == false ) return;		// Awake Event 발생전에 UI 로직이 변경될 수 있으므로 UI 로직을 타지 않는다.
		if ( IsLoadFail() ) return;				// LoadFail 이면 UI에서 발생하는 버그가 있을 수 있으니 UI 로직을 타지 않는다.

		// refresh callback only.
		if ( m_bWillSetEmblem ) RefreshEmblemUI();
		if ( m_bWillSetLevel ) RefreshLevelUI();
		if ( m_bWillSetLeague ) RefreshLeagueUI();
	}

	public void AddChildrenToParent()
	{
		if ( IsLoadFail() ) return;
		// The parent container is looked up once and cached; if none is found the children are not
		// registered and removal does nothing.
		if ( m_parentContainer == null ) m_parentContainer = (IUIContainer)UnityUtil.GetComponentInParent( transform, typeof( IUIContainer ) );
		if ( m_parentContainer != null )
		{
			m_parentContainer.AddChild( m_imgBackground.gameObject );
			m_parentContainer.AddChild( m_imgShape.gameObject );
			m_parentContainer.AddChild( m_imgFrame.gameObject );
			m_parentContainer.AddChild( m_imgDecoration.gameObject );

			m_parentContainer.AddChild( m_imgLevelBg.gameObject );
			m_parentContainer.AddChild( m_textLevel.gameObject );
			m_parentContainer.AddChild( m_imgLeagueDia1.gameObject );
			m_parentContainer.AddChild( m_imgLeagueDia2.gameObject );
			m_parentContainer.AddChild( m_imgLeagueDia3.gameObject );
		}
	}

	public void RemoveChildrenFromParent()
	{
		if ( m_parentContainer == null ) return;
		if ( IsLoadFail() ) return;

		m_parentContainer.RemoveChild( m_imgBackground.gameObject );
		m_parentContainer.RemoveChild( m_imgShape.gameObject );
		m_parentContainer.RemoveChild( m_imgFrame.gameObject );
		m_parentContainer.RemoveChild( m_imgDecoration.gameObject );

		m_parentContainer.RemoveChild( m_imgLevelBg.gameObject );
		m_parentContainer.RemoveChild( m_textLevel.gameObject );
		m_parentContainer.RemoveChild( m_imgLeagueDia1.gameObject );
		m_parentContainer.RemoveChild( m_imgLeagueDia2.gameObject );
		m_parentContainer.RemoveChild( m_imgLeagueDia3.gameObject );
		// Cleared so a second removal call does nothing.
		m_parentContainer = null;
	}

	void OnDestroy()
	{
		if ( IsLoadFail() ) return;

		RemoveChildrenFromParent();
		if ( EZAnimator.Exists() )
		{
			EZAnimator.instance.Stop( m_imgBackground.gameObject );
			EZAnimator.instance.Stop( m_imgShape.gameObject );
			EZAnimator.instance.Stop( m_imgFrame.gameObject );
			EZAnimator.instance.Stop( m_imgDecoration.gameObject );

			EZAnimator.instance.Stop( m_imgLevelBg.gameObject );
			EZAnimator.instance.Stop( m_textLevel.gameObject );
			EZAnimator.instance.Stop( m_imgLeagueDia1.gameObject );
			EZAnimator.instance.Stop( m_imgLeagueDia2.gameObject );
			EZAnimator.instance.Stop( m_imgLeagueDia3.gameObject );
		}
	}
}
