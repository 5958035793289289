/*
 * Pages through GuildBattleData.ListHistory one entry per page and shows the current entry in
 * m_history. Instantiate builds a fresh copy on every call. Init creates the page control once,
 * initialises the history panel and draws the current page. Show pushes the camera and activates
 * the object, and ShowAfter waits frames before fading in and then setting the page control's text
 * and arrows. Hide destroys the object, so each opening needs a new Instantiate and Init.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBattleHistoryCamera : MonoBehaviour, IPopupCamera {
	
	public UIPanel		m_panel;
	public SpriteText	m_textTitle;
	public SpriteText	m_textNoData;
	public SpriteRoot	m_imgBlack;
	public UIButton 	m_btnOK;
	public UIButton	 	m_btnToolTip;
	public UIScrollText m_sclText;
	public GuildBattleHistoryPanel m_history;
	public Transform	m_tmPageControl;
	/// <summary>
	/// Created in Init under m_tmPageControl; its left and right callbacks drive OnPagePre and
	/// OnPageNext.
	/// </summary>
	private PopupPageControl m_pageControl;
	
	private new Camera	m_Camera;
	
	//---
	
	private bool		m_bInit				= false;
	
	/// <summary>
	/// Zero-based index into ListHistory.
	/// </summary>
	private int			m_iCurrPage			= 0;
	/// <summary>
	/// Only set by GetPageCtrlText; while it is 0, IsEnableNext is false because 0 &lt; -1 fails.
	/// </summary>
	private int			m_iMaxPage			= 0;
	//--------------------------------
	//---動畫
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	//---
	//---實作--IPopupCamera----S
	public Camera GetCamera()
	{
		if( m_Camera == null )
			m_Camera = GetComponent<Camera>();
		
		return m_Camera;
	}
	
	public void OnEscape() 
	{
		if( D.L ) Debug.Log( "OnEscape" );
		OnOK();
	}
	//---實作--IPopupCamera----E
	//---
	
	//--------------------------------
	//---callback
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );
		
		if( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}	
	//---
	//---
	private void Awake()
	{
		m_aniBlack					= new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}

	private void Start()
	{
		m_btnOK.scriptWithMethodToInvoke	= this;
		m_btnOK.methodToInvoke				= "OnOK";
		m_btnOK.LocalizedText				= "#ButtonOK";

		m_btnToolTip.scriptWithMethodToInvoke = this;
		// Like the OK button, the tooltip handler is found by name.
		m_btnToolTip.methodToInvoke			= "OnToolTipPress";

		m_textTitle.LocalizedText			= "#GuildBattleHistoryTitle";
	}

	private void Update()
	{
		if( m_aniBlack != null )
			m_aniBlack.Update();
	}

	public void Init()
	{
		// Ensures one page control per instance even if Init runs again.
		if( m_pageControl == null )
		{
			Object objRes = Resources.Load( "UI/PopupPanel/PopupPageControl" );
			GameObject objCtrl = Instantiate( objRes ) as GameObject;
			objCtrl.transform.parent		= m_tmPageControl;
			objCtrl.transform.localPosition = new Vector3( 0f, 0f, -1f );
			m_pageControl					= objCtrl.GetComponent<PopupPageControl>();
			m_pageControl.m_delLeft			= OnPagePre;
			m_pageControl.m_delRight		= OnPageNext;
		}

		m_history.Init();
		UpdateUI();

		// The description is set only when the scroll text reports a successful Init.
		if( m_sclText.Init() )
		{
			m_sclText.SetText( "#GuildBattleHistoryDesc" );
		}
	}
	//--------------------------------
	//--
	public void Show()
	{
		PopupCameraManager.Push( this, GetType().ToString() );
		
		m_aniBlack.HideJust();
		
		gameObject.SetActive( true );
		
		StartCoroutine( ShowAfter() );
	}

	private IEnumerator ShowAfter()
	{
		yield return null;
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
		m_aniBlack.Show( true );
		m_panel.BringIn();

		//
		yield return null;

		// A second frame passes before the page control is updated, and m_pageControl must already
		// exist from Init.
		m_pageControl.SetPage( GetPageCtrlText(), IsEnablePrev, IsEnableNext );
		UpdateUI();
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop( this );

		m_aniBlack.Show( false );

		gameObject.SetActive( false );

		// Destroyed right after deactivation, so this instance is never reused.
		Destroy( gameObject );
	}
	
	//--------------------------------
	//---UI拉lis
	private void OnOK()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		Hide();
	}

	public bool IsEnablePrev
	{
		get
		{
			return m_iCurrPage >= 1;
		}
	}

	public bool IsEnableNext
	{
		get
		{
			// With 3 entries m_iMaxPage is 3, so Next is enabled on pages 0 and 1 but not on page
			// 2.
			return m_iCurrPage < ( m_iMaxPage - 1 );
		}
	}

	private string GetPageCtrlText()
	{
		// Clamped to at least 1, so an empty history reads "1 / 1".
		m_iMaxPage = Mathf.Max( 1, GuildBattleData.ListHistory.Count );

		// The page number is shown 1-based: page 0 of 3 entries reads "1 / 3".
		return string.Format( "{0} / {1}", ( m_iCurrPage + 1 ), m_iMaxPage );
	}

	private void OnPagePre()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		// The arrow states sent to SetPage come from IsEnablePrev and IsEnableNext, recomputed
		// after each step.
		--m_iCurrPage;
		
		m_pageControl.SetPage( GetPageCtrlText(), IsEnablePrev, IsEnableNext );
		
		UpdateUI();
	}
	
	private void OnPageNext()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		++m_iCurrPage;
		
		m_pageControl.SetPage( GetPageCtrlText(), IsEnablePrev, IsEnableNext );
		
		UpdateUI();
	}

	private void UpdateUI()
	{
		// The no-data text is used when the list is empty or the index lies past its end, and the
		// history panel is hidden.
		if( GuildBattleData.ListHistory.Count == 0 || m_iCurrPage >= GuildBattleData.ListHistory.Count )
		{
			m_textNoData.LocalizedText = "#GuildBattleHistory_NoData";
			m_history.gameObject.SetActive( false );
		}
		else
		{
			m_history.gameObject.SetActive( true );
			m_history.UpdateUI( GuildBattleData.ListHistory[m_iCurrPage] );
		}
	}
	
	private void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		GParticleCamera.ShowToolTip( "#GuildBattleHistoryToolTip", null, TextAnchor.MiddleRight );
	}	
	//--------------------------------
	
	//---Static--
	public static PopupGuildBattleHistoryCamera Instantiate()
	{
		// Each step returns null on failure and logs through UnityUtil.IsNull.
		Object objRes	= Resources.Load( "UI/PopupPanel/PopupGuildBattleHistoryCamera" );
		if( UnityUtil.IsNull( "Load error", objRes ) )
		{
			return null;
		}
		
		GameObject objBundle = Instantiate( objRes ) as GameObject;
		if( UnityUtil.IsNull( "Instantiate error", objBundle ) )
		{
			return null;
		}
		
		PopupGuildBattleHistoryCamera popup = objBundle.GetComponent<PopupGuildBattleHistoryCamera>();
		if( UnityUtil.IsNull( "GetComponente<PopupGuildBattleHistoryCamera> error", popup ) )
		{
			return null;
		}
		
		return popup;
	}
}
