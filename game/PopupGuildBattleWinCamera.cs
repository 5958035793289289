/*
 * Shows the popup that follows a guild battle win or promotion. Init copies the league numbers
 * from GuildBattleData.LastResultData, and SetUI chooses the visible objects and texts for the
 * result. Show queues the popup with PopupPriorityManager, and ShowNow pushes its camera and
 * starts ShowAfter after 0.5 s. For a win, ShowAfter counts the match points up while ShowRankAni
 * and FadeOutOldRank swap the group rank, then plays the title icon with input locked and starts
 * the fireworks. Closing destroys the object, pops the camera and calls m_delegateClose.
 */
using System.Collections;
using UnityEngine;

public class PopupGuildBattleWinCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_cameraPopup;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgBG;
	public Transform m_tmFireworkParent;
	public SpriteRoot m_imgStarLeft;
	public Transform m_tmStarGlow;
	public UIButton m_buttonClose;
	public SpriteText m_textTitle;
	// win
	public GameObject m_goTextWin;
	public SpriteText m_textMsgLargeWin;
	public SpriteText m_textMsgSmallWin;
	public SpriteText m_textMatchPoint;
	public SpriteText m_textMatchPointAdd;

	public SpriteRoot[] m_arrImgRank;
	public Transform m_tmLeagueRankVal;
	public SpriteText m_textLeagueRankVal;
	public SpriteText m_textLeagueRankValOld;

	// promotion
	public GameObject m_goTextPromotion;
	public SpriteText m_textMsgLarge;
	public SpriteText m_textMsgSmall;
	public GameObject m_objVictory;
	public GuildBattlePromotionEffect m_promotion;

	// show guild title vs try effect
	public GuildTitleIconAniPlayer			m_aniTitleIcon;

	/// <summary>
	/// Filled by Init and read only by the promotion branch of ShowAfter, which passes them to
	/// m_promotion.Init.
	/// </summary>
	int m_iNowLeague = 0;
	int m_iOldLeague = 0;

	/// <summary>
	/// Stored by SetUI and branched on by ShowAfter; a value other than Win or Promotion only
	/// brings in the panel.
	/// </summary>
	GuildBattleData.GBResult				m_eResult;

	public delegate void DelegateClose();
	/// <summary>
	/// Defaults to an empty lambda, so HideAfter can call it when no caller has assigned a close
	/// handler.
	/// </summary>
	public DelegateClose m_delegateClose = () => {};
	/// <summary>
	/// Placeholder until Start builds the real 0.1 s fade that drives the black overlay.
	/// </summary>
	TimeAnimation							m_aniBlack						= TimeAnimation.Empty;

	IEffectController m_fxFireworkControl;

	Color cRank;

	/// <summary>
	/// Callback for m_aniBlack, where v is the fade progress; the overlay alpha is v * 0.5, so a
	/// fully shown overlay is half transparent black. On BeginShow the overlay is stretched to 1.1
	/// times full size and enabled, and on EndHide it is disabled.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.50f );
		switch ( ani )
		{
		case TimeAnimation.Ani.BeginShow:
			{
				UnityUtil.SetFullSizeMore( m_imgBlack, 1.10f );
				m_imgBlack.gameObject.SetActive( true );
			}
			break;
		case TimeAnimation.Ani.EndHide:
			{
				m_imgBlack.gameObject.SetActive( false );
			}
			break;
		}
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera( this, m_cameraPopup );

		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	// Use this for initialization
	void Start()
	{
		m_buttonClose.scriptWithMethodToInvoke = this;
		m_buttonClose.LocalizedText = "#ButtonOK"; // 확인

		// The firework effect is created and stopped right away, so it stays idle until the end of
		// the win sequence in ShowAfter; OnClose stops it again.
		m_fxFireworkControl = EffectManager.GetController( m_tmFireworkParent , "Fireworks", new Vector3(0f, 0f, -5f), null );
		m_fxFireworkControl.Stop();

		m_aniBlack = new TimeAnimation( 0.10f, DelegateAniBlack );
		// Starts the overlay in its hidden state, so nothing dims the screen until ShowAfter calls
		// Show.
		m_aniBlack.HideJust();
	}

	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();

		// Scaling by deltaTime gives 45 degrees per second at any frame rate.
		m_tmStarGlow.transform.Rotate( Vector3.forward, Time.deltaTime * 45.0f );
	}


	void OnClose()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm ); // 버튼 확인
		m_fxFireworkControl.Stop();

		Hide();
	}

	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	/// <summary>
	/// Unlike OnClose, this path plays no sound and does not stop the fireworks before hiding.
	/// </summary>
	public void OnEscape()
	{
		if ( D.L ) Debug.Log( "OnEscape" );
		Hide();
	}

	/// <summary>
	/// Must run before ShowNow, because ShowAfter branches on the result that SetUI stores. With no
	/// result data it returns without calling SetUI, so nothing is set up.
	/// </summary>
	public void Init( GuildBattleData.GBResult eResult )
	{
		if ( GuildBattleData.LastResultData == null )
			return;

		m_iNowLeague = GuildBattleData.LastResultData.m_iNowLeague;
		m_iOldLeague = GuildBattleData.LastResultData.m_iOldLeague;

		SetUI( eResult );
	}

	void SetUI( GuildBattleData.GBResult eResult )
	{
		m_eResult = eResult;
		
		string strTitle = string.Empty;
		string strMsgLarge = string.Empty;
		string strMsgSmall = string.Empty;
		string strLeagueName = string.Empty;
		
		// 그룹 순위
		foreach ( SpriteRoot ri in m_arrImgRank )
		{
			UnityUtil.SetLayerRecursively( ri, UnityLayer.Hide );
		}
		
		switch ( m_eResult )
		{
		case GuildBattleData.GBResult.Win:
			m_aniTitleIcon.Init( true );
			m_objVictory.SetActive( true );
			m_promotion.gameObject.SetActive( false );
			m_goTextWin.SetActive( true );
			m_goTextPromotion.SetActive( false );
			
			strTitle			= "#GuildBattleWinTitle"; // 클랜전 승리
			strMsgLarge			= "#Congratulation"; // 승리 축하~~
			strMsgSmall			= "#RewardToMailBox2"; // 우편함을 확인해 보세요.
			
			m_textMsgLargeWin.LocalizedText	= strMsgLarge;
			m_textMsgSmallWin.LocalizedText	= strMsgSmall;
			m_textMsgSmallWin.ResizeByLineCount( 2 );
			break;
		case GuildBattleData.GBResult.Promotion:
			m_objVictory.SetActive( false );
			m_promotion.gameObject.SetActive( true );
			m_goTextWin.SetActive( false );
			m_goTextPromotion.SetActive( true );
			
			if ( GuildBattleData.LastResultData != null )
			{
				// The league name comes from the league the guild now holds, and it is localized
				// before being passed as the format argument of the message.
				strLeagueName = GameData.GetLeagueData( GuildBattleData.LastResultData.m_iNowLeague ).m_strGradeName;
				strLeagueName = Localization.Get( strLeagueName );
			}
			
			strTitle			= "#GuildBattlePromotionTitle"; // "클랜전 승급"
			strMsgLarge			= "#Congratulation"; // 승리 축하
			
			// The last entry of ListLeagueData counts as the top league. For example, if that
			// entry has m_iID 5 and the guild is now in league 5 or higher, the end-of-ladder
			// message is used. An empty list never counts as the top league.
			bool bLastLeague = false;
			if ( GameData.ListLeagueData.Count > 0 )
			{
				LeagueData maxLeagueData = GameData.ListLeagueData[ GameData.ListLeagueData.Count - 1 ];
				if ( GuildBattleData.LastResultData.m_iNowLeague >= maxLeagueData.m_iID )
					bLastLeague = true;
			}
			
			if ( bLastLeague )
				strMsgSmall = Localization.Get( "#GuildBattlePromotionEndMsg", strLeagueName ); 		// 최고 리그 달성! ~~
			else
				strMsgSmall = Localization.Get( "#GuildBattlePromotionMsg", strLeagueName ); 			// {0}로 승급 ~~
			
			m_textMsgLarge.LocalizedText	= strMsgLarge;
			m_textMsgSmall.LocalizedText	= strMsgSmall;
			break;
		}
		
		m_textTitle.LocalizedText			= strTitle;
	}

	public void Show()
	{
		PopupPriorityManager.ShowRequest( this );
	}

	public void ShowNow()
	{
		// Saves the battle UID before the popup appears, then pushes the camera so that this popup
		// renders on top.
		GuildInfo.Battle.SaveLastBattleUID();

		PopupCameraManager.Push( this, GetType().ToString() );
		StartCoroutine( ShowAfter( 0.50f ) );
	}

	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	IEnumerator ShowAfter( float fDelay )
	{
		yield return new WaitForSeconds( fDelay );

		m_aniBlack.Show( true );

		if ( m_eResult == GuildBattleData.GBResult.Win )
		{
			int gmpBefore = GuildBattleData.LastResultData.m_iBeforeGMP;
			int gmpAfter = GuildBattleData.LastResultData.m_iAfterGMP;
			int gmpDiff = gmpAfter - gmpBefore;

			int rankBefore = GuildBattleData.LastResultData.m_iOldGroupRank;
			int rankAfter = GuildBattleData.LastResultData.m_iGroupRank;
			int rankDiff = rankAfter - rankBefore;

			// The match point text starts at the old value, and the "+diff" label starts fully
			// transparent so it can fade in later.
			m_textMatchPoint.TextSP = GuildBattleData.LastResultData.m_iBeforeGMP.ToString();
			m_textMatchPointAdd.TextSP = "+" + gmpDiff;
			Color cMPAdd = m_textMatchPointAdd.Color;
			cMPAdd.a = 0.0f;
			m_textMatchPointAdd.Color = cMPAdd;

			rankDiff = System.Math.Abs( rankDiff );
			cRank = m_textLeagueRankVal.Color;
			bool bRankCount = false;

			// The rank counts up numerically only when it moved by at least 5 places and the new
			// rank is outside the top 3. For example, 12 to 6 counts, while 5 to 2 or 4 to 3 pops
			// in with a stamp. Otherwise the current-rank text is hidden by alpha and already
			// holds the new rank.
			if ( rankDiff >= 5 && rankAfter > 3 )
			{
				bRankCount = true;
				m_textLeagueRankVal.TextSP = rankBefore.ToString();
			}
			else
			{
				cRank.a = 0.0f;
				m_textLeagueRankVal.Color = cRank;
				m_textLeagueRankVal.TextSP = rankAfter.ToString();
			}

			SetOldRank( rankBefore, bRankCount );

			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
			m_panel.BringIn();
			SoundManager.Instance.PlayUISound( UI_SOUND.LandingRewardGood );

			// Input stays locked from here until the title icon animation has finished.
			UIManager.instance.LockInput();
			yield return new WaitForSeconds( 0.50f );

			TimeHolder timer = new TimeHolder( 0.50f );
			timer.Reset();

			// Runs in parallel with the match point count below, and both last 0.5 s.
			StartCoroutine( ShowRankAni( bRankCount, rankBefore, rankAfter ) );

			SoundManager.Instance.PlayUISound( UI_SOUND.CountLength );

			do
			{
				timer.Update();

				// Eases from gmpBefore to gmpAfter with a quadratic ease-out. The cast truncates,
				// so the exact final value is written after the loop.
				int mp = ( int )UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, timer.Ratio, 1.0f, gmpBefore, gmpAfter );
				m_textMatchPoint.TextSP = mp.ToString();
				yield return null;
			}
			while ( timer.IsLive );

			m_textMatchPoint.TextSP = gmpAfter.ToString();

			StartCoroutine( StopUISound( 0.2f ) );
			// The "+diff" label animates only when points rose. Over 0.3 s it fades in and moves
			// its local y from 0 to 4, and HideMatchPointAdd then fades it out.
			if ( gmpDiff > 0 )
			{
				timer.Reset( 0.30f );
				Transform tmAdd = m_textMatchPointAdd.GetComponent<Transform>();
				Vector3 vPos = tmAdd.localPosition;

				do
				{
					timer.Update();
					cMPAdd.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticInOut, timer.Ratio, 1.0f, 0.0f, 1.0f );
					m_textMatchPointAdd.Color = cMPAdd;

					vPos.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticInOut, timer.Ratio, 1.0f, 0.0f, 4.0f );
					tmAdd.localPosition = vPos;
					yield return null;
				}
				while ( timer.IsLive );

				StartCoroutine( HideMatchPointAdd() );
			}

			yield return new WaitForSeconds( 0.20f );

			// 클랜 대전 길드 타이틀 아이콘 연출
			float fTitleAniTime = m_aniTitleIcon.Play();
			// Waits out the title icon animation only when Play reports a positive duration.
			if( fTitleAniTime > 0.0f )
			{
				timer = new TimeHolder(fTitleAniTime);
				do
				{
					timer.Update();
					yield return null;
				}
				while ( timer.IsLive ) ;
			}
			UIManager.instance.UnlockInput();

			m_fxFireworkControl.Play();
		}
		else if ( m_eResult == GuildBattleData.GBResult.Promotion )
		{
			// Promotion sets up the league effect first, brings the panel in 0.2 s later, and
			// plays the effect after another 0.3 s.
			m_promotion.Init( m_iOldLeague, m_iNowLeague );
			yield return new WaitForSeconds( 0.20f );

			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
			m_panel.BringIn();

			yield return new WaitForSeconds( 0.30f );

			m_promotion.Play();
		}
		else
		{
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
			m_panel.BringIn();
		}
	}

	/// <summary>
	/// Waits one frame, then destroys the object, pops the camera and notifies the owner.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		Destroy( gameObject );
		PopupCameraManager.Pop( this );
		if ( m_delegateClose != null )
		{
			m_delegateClose();
		}
	}

	IEnumerator HideMatchPointAdd()
	{
		TimeHolder timer = new TimeHolder( 0.30f );
		Color cMPAdd = m_textMatchPointAdd.Color;

		do
		{
			timer.Update();
			// Fades the label alpha from 1 to 0 over 0.3 s, starting from the colour left by the
			// fade-in.
			cMPAdd.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, timer.Ratio, 1.0f, 1.0f, 0.0f );
			m_textMatchPointAdd.Color = cMPAdd;
			yield return null;
		}
		while ( timer.IsLive );
	}

	/// <summary>
	/// Clears every rank visual, including the old-rank text. In counting mode the old text is
	/// emptied. Otherwise the old rank is shown at full alpha: as text when it is above 3, as the
	/// matching image when it is 1 to 3, and not at all when it is 0 or less.
	/// </summary>
	void SetOldRank( int rankBefore, bool bRankCount )
	{
		// 레이어 초기화
		foreach ( SpriteRoot ri in m_arrImgRank )
		{
			UnityUtil.SetLayerRecursively( ri, UnityLayer.Hide );
		}
		UnityUtil.SetLayerRecursively( m_textLeagueRankValOld, UnityLayer.Hide );
		
		if ( bRankCount )
		{
			m_textLeagueRankValOld.TextSP	= string.Empty;
		}
		else
		{
			Vector3 scale;
			Vector3 pos;
			Color c;
			
			GetRankCurrentUIValues( rankBefore, out scale, out pos, out c );
			c.a			= 1.0f;
			
			SetRankUIValues( rankBefore, scale, pos, c );
			if ( rankBefore > 3 )
			{
				m_textLeagueRankValOld.TextSP = rankBefore.ToString();
				UnityUtil.SetLayerRecursively( m_textLeagueRankValOld, UnityLayer.Show_NoInput ); // front
			}
			else if ( rankBefore > 0 )
			{
				UnityUtil.SetLayerRecursively( m_arrImgRank[ rankBefore - 1 ], UnityLayer.Show_NoInput ); // front
			}
		}
	}

	/// <summary>
	/// Maps a rank to its visual: ranks 1 to 3 use the rank images, a rank equal to the stored old
	/// group rank uses the old-rank text, and any other rank uses the current-rank text.
	/// SetRankLayer and SetRankUIValues use the same mapping, so the three must change together.
	/// </summary>
	void GetRankCurrentUIValues( int rank, out Vector3 scale, out Vector3 pos, out Color c )
	{
		if ( rank > 0 && rank <= 3 )
		{
			SpriteRoot img				= m_arrImgRank[ rank - 1 ];
			Transform tmRank			= img.transform;
			
			scale						= tmRank.localScale;
			pos							= tmRank.localPosition;
			c							= img.Color;
		}
		else if ( rank == GuildBattleData.LastResultData.m_iOldGroupRank )
		{
			Transform tmRank			= m_textLeagueRankValOld.transform;
			
			scale						= tmRank.localScale;
			pos							= tmRank.localPosition;
			c							= m_textLeagueRankValOld.Color;
		}
		else
		{
			Transform tmRank			= m_tmLeagueRankVal;
			
			scale						= tmRank.localScale;
			pos							= tmRank.localPosition;
			c							= m_textLeagueRankVal.Color;
		}
	}

	void SetRankLayer( int rank, int nLayer )
	{
		if ( rank > 0 && rank <= 3 )
		{
			SpriteRoot img				= m_arrImgRank[ rank - 1 ];
			UnityUtil.SetLayerRecursively( img, nLayer );
		}
		else if ( rank == GuildBattleData.LastResultData.m_iOldGroupRank )
		{
			UnityUtil.SetLayerRecursively( m_textLeagueRankValOld, nLayer );
		}
		else
		{
			UnityUtil.SetLayerRecursively( m_tmLeagueRankVal, nLayer );
		}
	}

	void SetRankUIValues( int rank, Vector3 scale, Vector3 pos, Color c )
	{
		if ( rank > 0 && rank <= 3 )
		{
			SpriteRoot img				= m_arrImgRank[ rank - 1 ];
			Transform tmRank			= img.transform;
			
			tmRank.localScale			= scale;
			tmRank.localPosition		= pos;
			img.Color					= c;
		}
		else if ( rank == GuildBattleData.LastResultData.m_iOldGroupRank )
		{
			Transform tmRank			= m_textLeagueRankValOld.transform;
			
			tmRank.localScale			= scale;
			tmRank.localPosition		= pos;
			m_textLeagueRankValOld.Color= c;
		}
		else
		{
			Transform tmRank			= m_tmLeagueRankVal;
			
			tmRank.localScale			= scale;
			tmRank.localPosition		= pos;
			m_textLeagueRankVal.Color	= c;
		}
	}

	/// <summary>
	/// Does nothing when the rank did not change. In counting mode the number eases from the old
	/// rank to the new one over 0.5 s. Otherwise the new rank's visual is moved to the front while
	/// the old one fades out.
	/// </summary>
	IEnumerator ShowRankAni( bool bRankCount, int rankBefore, int rankAfter )
	{
		if ( rankBefore == rankAfter )
			yield break;

		TimeHolder timer = new TimeHolder( 0.50f );
		
		if ( bRankCount )
		{
			timer.Reset( 0.50f );
			
			do
			{
				timer.Update();
				int rank = ( int )UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, timer.Ratio, 
				                                          1.0f, rankBefore, rankAfter );
				m_textLeagueRankVal.TextSP = rank.ToString();
				yield return null;
			}
			while ( timer.IsLive );
		}
		else
		{
			SetRankLayer( rankAfter, UnityLayer.Show_NoInput ); // front
			StartCoroutine( FadeOutOldRank() );
			Vector3 s;
			Vector3 pos;
			Color c;
			
			GetRankCurrentUIValues( rankAfter, out s, out pos, out c );
			
			timer.Reset( 0.30f );
			
			do
			{
				timer.Update();
				float f				= 1.0f - timer.Ratio;
				float scale			= 1.0f;
				
				// For the first 70% the scale springs elastically from 20 down to 1. After that, f
				// falls from 0.3 to 0, giving a scale of 1.0 at ratio 0.7, 0.25 at ratio 0.85 and
				// 1.0 at ratio 1, which makes a squash and rebound.
				if ( timer.Ratio < 0.70f )
					scale			= UnityUtil.Interpolation( EZAnimation.EASING_TYPE.ElasticOut, timer.Ratio / 0.70f, 1.0f, 20.0f, 1.0f );
				else
					scale			= Mathf.Abs( f - 0.15f ) / 0.20f + 0.25f;
				
				// Alpha rises from 0 to 1 over the first half and then holds at 1.
				if ( timer.Ratio < 0.50f ) 
					c.a				= 0.0f + timer.Ratio * 2.0f;
				else
					c.a				= 1.0f;
				
				// The visual drops from 5 units above its rest height with a BackOut overshoot.
				// While animating, z is held at -20, and the final call restores the original
				// position.
				float posY			= UnityUtil.Interpolation( EZAnimation.EASING_TYPE.BackOut, 
				                                              timer.Ratio, 1.0f, pos.y + 5.0f, pos.y );
				SetRankUIValues( rankAfter, Vector3.one * scale, new Vector3( pos.x, posY, -20.0f ), c );
				yield return null;
			}
			while ( timer.IsLive );

			SoundManager.Instance.PlayUISound( UI_SOUND.RecordStamp );

			c.a = 1.0f;
			SetRankUIValues( rankAfter, Vector3.one, pos, c );
		}
	}

	IEnumerator FadeOutOldRank()
	{
		int oldRank					= GuildBattleData.LastResultData.m_iOldGroupRank;

		Vector3 s;
		Vector3 pos;
		Color c;
		
		GetRankCurrentUIValues( oldRank, out s, out pos, out c );
		
		TimeHolder timer = new TimeHolder( 0.20f );
		
		do
		{
			timer.Update();
			// Over 0.2 s the old rank grows from 1 to 1.2 times its size, and it is fully
			// transparent by the halfway point.
			float scale					= UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, timer.Ratio, 1.0f, 1.0f, 1.20f );
			
			if ( timer.Ratio < 0.50f )
				c.a						= 1.0f - timer.Ratio * 2.0f;
			else
				c.a						= 0.0f;
			
			SetRankUIValues( oldRank, Vector3.one * scale, pos, c );
			yield return null;
		}
		while ( timer.IsLive );
		
		// After hiding, the stored scale and full alpha are restored so the slot looks normal if
		// it is shown again.
		SetRankLayer( oldRank, UnityLayer.Hide );
		
		c.a = 1.0f;
		SetRankUIValues( oldRank, s, pos, c );
	}

	IEnumerator StopUISound( float seconds )
	{
		yield return new WaitForSeconds( seconds );

		SoundManager.Instance.StopUISound();
	}

	/// <summary>
	/// Loads the prefab from Resources and instantiates it. It logs and returns null when loading
	/// fails, and it also destroys the new instance when the component is missing.
	/// </summary>
	public static PopupGuildBattleWinCamera Instantiate()
	{
		UnityEngine.Object	obj			= null;
		obj								= Resources.Load( "UI/PopupPanel/PopupGuildBattleWinCamera" );
		
		if ( null == obj )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupGuildBattleWinCamera) fail" );
			return null;
		}
		
		GameObject goPopup				= GameObject.Instantiate( obj ) as GameObject;
		PopupGuildBattleWinCamera popup = goPopup.GetComponent<PopupGuildBattleWinCamera>();
		
		if ( null == popup )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupGuildBattleWinCamera) -> GetComponent<PopupGuildBattleWinCamera>() fail" );
			Destroy( goPopup );
			return null;
		}
		
		return popup;
	}
}
