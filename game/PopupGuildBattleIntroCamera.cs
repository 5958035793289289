/*
 * Plays a timed versus intro between the player's guild and the rival guild, then closes itself.
 * Instantiate loads the prefab inactive. Show goes through PopupPriorityManager, and ShowNow
 * activates the object, pushes its camera and starts two coroutines in parallel: one plays two
 * sounds, and the other runs the visual sequence. At the end PlayAfter pops the camera, calls
 * m_delClose and destroys the object. OnEscape is empty, so the back key does not skip the intro.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBattleIntroCamera : MonoBehaviour, IPopupCamera {
	//--------------------------------
	//---
	public Camera		m_camera;
	
	public SpriteRoot	m_imgBlack;
	public WhiteOut		m_whiteOut;
	
	public UIPanel		m_panelCircle;
	public UIPanel		m_panelVS;
	public GuildBattleIntroAnimation m_myGuildInfo;
	public GuildBattleIntroAnimation m_rivalGuildInfo;

	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	public Camera GetCamera() 
	{
		// Returns the camera assigned in the inspector rather than a looked-up one.
		return m_camera;
	}
	
	public void OnEscape() 
	{

	}
	//--------------------------------
	//--
	public void Show()
	{
		PopupPriorityManager.ShowRequest( this );
	}
	
	public void ShowNow()
	{
		// The object is activated first because the coroutines below cannot start on an inactive
		// GameObject.
		gameObject.SetActive( true );
		
		PopupCameraManager.Push( this, GetType().ToString() );
		
		StartCoroutine( PlayAfter() );
		StartCoroutine( PlaySound() );
	}

	private IEnumerator PlaySound()
	{
		yield return new WaitForSeconds( 0.5f );
		SoundManager.Instance.PlayUISound( UI_SOUND.RecordStamp );
		// The second sound comes 1.7 seconds after ShowNow.
		yield return new WaitForSeconds( 1.2f );
		SoundManager.Instance.PlayUISound( UI_SOUND.Intro_impact );
	}
	
	private IEnumerator PlayAfter()
	{
		// The backdrop is scaled to five times full size at 0.65 alpha.
		UnityUtil.SetFullSizeMore( m_imgBlack, 5f );

		m_imgBlack.SetColor( new Color( 1f, 1f, 1f, 0.65f ) );

		yield return null;

		Vector2 vScreen = Vector2.zero;
		UnityUtil.GetResolutionWorldSpace( GetCamera(), out vScreen );

		// Half the visible world width. With a width of 20, the two guild panels start at x = -10
		// and x = 10, the left and right edges.
		float fScreenRightCoord = vScreen.x * 0.5f;

		Transform tm = m_myGuildInfo.transform;
		TransformUtil.LocalPositionX( tm, -fScreenRightCoord );

		tm = m_rivalGuildInfo.transform;
		TransformUtil.LocalPositionX( tm, fScreenRightCoord );

		m_myGuildInfo.Init( GuildBattleInfo.MyGuild );
		m_myGuildInfo.BringIn();

		m_rivalGuildInfo.Init( GuildBattleInfo.RivalGuild );
		m_rivalGuildInfo.BringIn();

		m_panelCircle.BringIn();
		m_panelVS.BringIn();

		yield return new WaitForSeconds( 0.5f );

		// 0.5 seconds after the bring-in, a white flash plays, taking 0.3 seconds in and 0.3
		// seconds out.
		m_whiteOut.SetMaxAlpha( 1f );
		m_whiteOut.Play( 0.3f, 0.3f, EZAnimation.EASING_TYPE.Linear, EZAnimation.EASING_TYPE.Linear );

		// The versus screen holds for 3 seconds, then dismisses and waits 0.3 seconds before
		// closing.
		yield return new WaitForSeconds( 3f );

		m_myGuildInfo.Dismiss();
		m_rivalGuildInfo.Dismiss();
		m_panelVS.Dismiss();

		yield return new WaitForSeconds( 0.3f );

		PopupCameraManager.Pop( this );
		
		// The default is an empty delegate, so this call needs no null check unless a caller
		// assigns null.
		m_delClose();
		
		Destroy( gameObject );
	}
	
	public PopupDelegateClose m_delClose = delegate(){};
	
	
	//---Static--
	public static PopupGuildBattleIntroCamera Instantiate()
	{
		Object objPopup = Resources.Load( "UI/PopupPanel/PopupGuildBattleIntroCamera" );
		if( null == objPopup )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupGuildBattleIntroCamera) fail" );
			return null;
		}

		GameObject objGame = Instantiate( objPopup ) as GameObject;

		PopupGuildBattleIntroCamera popup = objGame.GetComponent<PopupGuildBattleIntroCamera>();
		if( null == popup )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupGuildBattleIntroCamera) -> GetComponent<PopupGuildBattleIntroCamera>() fail" );
			// If the component is missing, the created object is destroyed before returning null.
			Destroy( objGame );
			return null;
		}
		
		// Returned inactive; ShowNow activates it.
		popup.gameObject.SetActive( false );
		
		//---
		return popup;
	}
}
