/*
 * Shows a skill practice failure notice: an NPC and its speech slide in from the left edge of the
 * screen. The notice stays for 3 seconds, then slides out and reports LandingFailEvent.Hide to the
 * caller. The static Instance points at the live object from Awake until OnDestroy. Start anchors
 * the slide at the left screen edge, builds the animation and deactivates the object. Show
 * reactivates it, picks the NPC and text, pushes it onto PopupCameraManager and starts the slide
 * after 0.5 seconds. Tapping while shown reports SkipWithNoRetry.
 */
using UnityEngine;
using System.Collections;

public class PopupSkillLandingFailCamera : MonoBehaviour, IPopupCamera
{
	public static PopupSkillLandingFailCamera Instance = null;
	
	public Camera m_cam;
	public Transform	 m_tmLeftBottom;
	public SpriteText	 m_textFail;
	public SpriteText	 m_textNpcTalk;
	public SpriteRoot	 m_imgTalkBG;
	public GameObject[] m_objNPC;
	public UIButton		 m_buttonDummy;

	public delegate void DelegateLandingFailEvent(LandingFailEvent evt);
	public DelegateLandingFailEvent m_delegateEvent;
	
	// bottom left popup time anim
	TimeAnimation m_aniLeft;

	//==============================================
	bool m_bShow = false;
  	/// <summary>
  	/// m_bWaitHide turns on when the slide-in ends, and m_fWaitTime then counts seconds up to the
  	/// automatic Hide.
  	/// </summary>
  	bool m_bShowCamFocus = false;
	float m_fCamFocusTime = 0.0f;
	bool m_bWaitHide = false;
	float m_fWaitTime = 0.0f;

	//==============================================
	public bool IsShow { get { return m_bShow; } }

	public Camera GetCamera() { return m_cam; }
	public void OnEscape()
	{
	}

	//===============================================================
	// awake
	void Awake()
	{
		Instance = this;
	}
	
	// destory
	void OnDestroy()
	{
		Instance = null;
	}
	
	// Use this for initialization
	void Start () 
	{
		UnityUtil.CheckRenderCamera( this, m_cam );		
		UnityUtil.SetButtonScript( this );

		// set bottom left position
		Vector3 posLeft = Vector3.zero;
		// Half the view width of an orthographic camera is orthographicSize times aspect; for
		// example, size 160 at aspect 1.5 puts the anchor at x -240.
		float fHalfWidth = m_cam.orthographicSize * m_cam.aspect;
		posLeft = m_tmLeftBottom.localPosition;
		posLeft.x = -fHalfWidth;
		posLeft.z = 50.0f;
		m_tmLeftBottom.localPosition = posLeft;

		m_textNpcTalk.Text = string.Empty;

		if( false == Localization.IsKO )
		{
			m_textFail.lineSpacing = 0.8f;
		}
		else
		{
			m_textFail.lineSpacing = 1.1f;
		}	
		m_textFail.LocalizedText = "#SkillPractice_Fail";
		m_textFail.UpdateCamera();

		// left slide anim
		m_aniLeft = new TimeAnimation( 0.5f, delegate( float v, TimeAnimation.Ani ani )
		{
			Vector3 pos = m_tmLeftBottom.localPosition;
			// The anchor's x moves linearly between -205 and -66.666 as v changes.
			pos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1, -205, -66.666f );
			m_tmLeftBottom.localPosition = pos;

			// When the slide-in finishes, Update starts the 3-second countdown.
			if( TimeAnimation.Ani.EndShow == ani )
			{
				m_bWaitHide = true;
			}
		});

		// The object starts inactive, so nothing shows or updates until Show reactivates it.
		m_aniLeft.HideJust();
		
		// set disable
		gameObject.SetActive( false );
	}
	
	// Update is called once per frame
	void Update ()
	{
		// left ani
		m_aniLeft.Update();
		PopupPriorityManager.Update();

		if( m_bWaitHide )
		{ 
			m_fWaitTime += Time.deltaTime;
			// Time.deltaTime accumulates, so the popup hides itself 3 seconds after the slide-in
			// ends.
			if( m_fWaitTime >= 3.0f )
			{
				Hide ();
			}
		}
	}	
	
	//===============================================================
	// public functions
	public void Show( DelegateLandingFailEvent func )
	{
		// A second Show while visible is ignored; otherwise the countdown is reset before anything
		// is shown.
		if( m_bShow )
		{
			if( D.L ) Debug.LogWarning( "already show" );
			return;
		}
		
		m_bShow = true;
		m_bWaitHide = false;
		m_fWaitTime = 0.0f;

		// set enable
		gameObject.SetActive( true );
		
		SetNpcTalkText();
		m_buttonDummy.gameObject.SetActive(true);

		// The talk width and background width are fixed before the 3x3 background is resized to
		// match.
		m_textNpcTalk.maxWidth = 75.0f;
		m_imgTalkBG.width = 125f;
		UnityUtil.SetResize3x3( m_imgTalkBG );

		m_delegateEvent = func;

		PopupCameraManager.Push( this, GetType().ToString() );	
		
		StartCoroutine( ShowAfter() );
	}

	IEnumerator ShowAfter()
	{
		yield return new WaitForSeconds(0.5f);
		m_aniLeft.Show( true );
	}

	void SetNpcTalkText()
	{
		SkillPracticeData practiceData =
			GameData.GetSkillPracticeData(SkillInfo.GetCurrSkillType());

		// Only the NPC object at the parsed index is activated. An index outside the array leaves
		// every NPC inactive.
		int nNPCIndex = StrToNPCIndex( practiceData.m_strNPCId );
		for( int i=0; i<m_objNPC.Length; ++i )
		{
			if( i == nNPCIndex )
			{
				m_objNPC[i].SetActive(true);
			}
			else
			{
				m_objNPC[i].SetActive(false);
			}
		}
		
		// set font size
		m_textNpcTalk.SetCharacterSize(8.0f);
		m_textNpcTalk.LocalizedText = practiceData.m_strFail;
		if( D.L ) Debug.Log( practiceData.m_strFail );

		if( false == Localization.IsKO )
		{
			m_textNpcTalk.lineSpacing = 0.8f;
		}
		else
		{
			m_textNpcTalk.lineSpacing = 1.1f;
		}	

		// resize when exceed max line
		if( m_textNpcTalk.GetDisplayLineCount() > 4 )
		{
			Localization.ResizeToCustomLineLocalizedText( m_textNpcTalk, m_textNpcTalk.Text, 4 );
		}
		
		m_textNpcTalk.UpdateCamera();
	}
	
	// 스킬 연습 NPC의 string -> int
	int StrToNPCIndex( string strNPC )
	{
		// Everything from the fourth character on is parsed as a 1-based number, so "3" there
		// gives index 2. A failed parse leaves 0, because TryParse sets the out value to 0, and a
		// string shorter than 3 characters throws.
		string strNum = strNPC.Substring( 3 );
		int iNum = 0;
		if( int.TryParse( strNum, out iNum ) )
		{
			iNum--;
		}
		return iNum;
	}

	public void Hide()
	{
		if( !m_bShow )
		{
			if( D.L ) Debug.LogWarning( "already hide" );
			return;
		}
		
		// The flag and the manager entry are cleared immediately, so a repeated Hide only warns,
		// while the slide-out itself starts a frame later.
		m_bShow = false;
		
		PopupCameraManager.Pop( this );

		StartCoroutine( HideAfter() );
	}

	IEnumerator HideAfter()
	{
		yield return null;
		
		// After the slide-out, it waits m_aniLeft.Max plus one second, reports Hide once and
		// clears the delegate, then deactivates a frame later.
		m_aniLeft.Show( false );
		float life = m_aniLeft.Max;
		yield return new WaitForSeconds( life + 1.0f );
		if( m_delegateEvent != null )
		{
			m_delegateEvent.Invoke(LandingFailEvent.Hide);
			m_delegateEvent = null;
		}
		
		yield return null;

		gameObject.SetActive( false );
	}

	//===============================================================
	void OnTap()
	{
		// Taps are ignored while not shown.
		if( !m_bShow )
			return;

		PluginManager.LockInputTimer(0.5f);
		m_delegateEvent.Invoke(LandingFailEvent.SkipWithNoRetry);
	}

	public static PopupSkillLandingFailCamera Create()
	{
		// Any exception during loading or instantiation is logged and turns into a null result.
		try
		{
			Object res = Resources.Load("UI/PopupPanel/PopupSkillLandingFailCamera");
			GameObject obj = Instantiate( res ) as GameObject;
			PopupSkillLandingFailCamera popupSkillLandingFailCam = obj.GetComponent<PopupSkillLandingFailCamera>();

			return popupSkillLandingFailCam;
		}
		catch( System.Exception ex )
		{
			if( D.L )
				Debug.LogError( "PopupSkillLandingFailCamera Create Fail: " + ex.Message );

			return null;
		}
	}
}
