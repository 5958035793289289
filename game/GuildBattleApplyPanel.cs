/*
 * Draws the guild battle apply panel: status text, the apply/cancel button, the auto-apply
 * checkbox and a countdown for the current battle state. Init builds the description table, the
 * timer and the button wiring. UpdateUIState then turns GuildInfo.Battle.m_iStateForUI and the
 * guild's apply permission into the UIType, ApplyType and AutoApplyType fields, and UpdateUI draws
 * only from those fields. Both run again after every server reply and when the countdown ends; on
 * time-out, ChangeNextState advances the UI type locally. In a game scene the apply controls are
 * hidden and the text names the current map.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleApplyPanel : MonoBehaviour, GuildBattlePanelBase {
	/// <summary>
	/// Each UIType is looked up in m_dicTypeDesc for its status text; Apply and Running get no
	/// entry from InitDescLocal, so their text is empty.
	/// </summary>
	private enum UIType {
		// 신청기간중
		Apply,			// 신청가능 (승패표시기호, 길드멤버 정보)
		Matching,		// 매칭중(신청완료, 길드멤버 정보)
		MatchingException,	// 매칭 예외상황 (길드가 없는 경우. 남은시간정보 없음)
		MatchingToRunning,// 매칭->게임 (매칭종료)
		
		// 대전기간중
		Running,		// 대전중 (남은시간, 매칭정보, 상세정보불가)
		Waiting,		// 대기중 (남은시간, 매칭정보, 상세정보불가)
		
		// 대기기간중
		WaitingToApply,	// 대기->신청 (대기종료)
		InGame,
	}
	Dictionary<UIType, string> m_dicTypeDesc = new Dictionary<UIType, string>();

	/// <summary>
	/// Only meaningful while m_eUIType is Apply; UpdateUIState leaves it Unknown in every other
	/// state.
	/// </summary>
	private enum ApplyType {
		Unknown,
		Yet_NoAuth, // 미신청 + "지원불가" => 참여 + 사유팝업(1)
		Already_NoAuth, // 신청완료 + "지원불가" => 참여 + 사유팝업(1')
		Already, // 신청완료 + "지원가능" => 참여취소(2,3)
		Yet, // 미신청 + "지원가능" => 참여(2)
	}
	/// <summary>
	/// NoAuth is chosen whenever the guild can't apply, and it hides the whole auto-apply UI.
	/// </summary>
	private enum AutoApplyType {
		Manual,
		Auto,
		NoAuth,
	}
	public EmblemComponent m_emblem;
	public UIButton m_btnApply;
	public UIButton m_btnApplyGray;
	public UIButton m_btnAutoApply;
	public UIButton m_btnToolTip;
	public GameObject m_objAutoApplyCheck;
	public GameObject m_objAutoApplyUI;
	public UIScrollText m_sclText;
	public Transform m_tmTimerPos;
	TimerUI m_timerUI;

	public SpriteText m_textTimeOver;
	public SpriteText m_textStateDesc;
	
	UIType m_eUIType;
	ApplyType m_eApplyType;
	AutoApplyType m_eAutoApplyType;
	
	PopupCamera m_popup;
	
	void OnEnable() {
	}
	
	// Use this for initialization
	void Start () {
		UnityUtil.SetRenderCamera( this );
	}
	
	// Update is called once per frame
	void Update () {		
	}
	
	/// <summary>
	/// InitDescLocal and InitTimer must run before UpdateUI, which reads the table and the timer.
	/// UpdateUIState must run before UpdateUI, which reads the three type fields. The apply
	/// button's method is assigned later, in UpdateApplyUI.
	/// </summary>
	public void Init() {
		// Load DescLocal
		InitDescLocal();
		InitTimer();
		InitAutoApplyBtn();
		InitApplyGrayBtn();
		InitMatchEndTimeInfo();
		
		m_btnToolTip.scriptWithMethodToInvoke = this;
		m_btnToolTip.methodToInvoke = "OnToolTipPress";
		
		m_btnApply.scriptWithMethodToInvoke = this;
		m_btnApply.LocalizedText = "#Apply";
		
		UpdateUIState();
		UpdateUI();
		
		if( GuildInfo.Data != null ) {
			m_emblem.SetEmblemID( GuildInfo.Data.m_strIcon );
			m_emblem.SetLeague( GuildInfo.Data.m_iLeague );
			m_emblem.SetLevel( GuildInfo.Data.m_iLevel );
		}
	}
	
	void InitMatchEndTimeInfo() {
		if( m_sclText.Init() ) {
			m_sclText.SetTextSize( 4.5f );
			
			// When the real state and the UI state match, the text shows when matching begins.
			// When they differ, the text is set only if the UI is in the waiting state, showing
			// the next matching time; otherwise it is left as it was.
			if( GuildInfo.Battle.m_iState != GuildInfo.Battle.m_iStateForUI ) {
				if( GuildInfo.Battle.m_iStateForUI == GuildBattleInfo.STATE_WAITING ) {
					m_sclText.SetText( GetBeginDesc( GuildBattleInfo.NEXT_MATCHING ) );
				}
			} else {
				m_sclText.SetText( GetBeginDesc( GuildBattleInfo.STATE_MATCHING ) );
			}
		}
	}
	
	void InitApplyGrayBtn() {
		m_btnApplyGray.LocalizedText = "#GuildBattleGrayBtn";
		m_btnApplyGray.scriptWithMethodToInvoke = this;
		m_btnApplyGray.methodToInvoke = "OnAutoApplyException";
		m_btnApplyGray.gameObject.SetActive( false );
	}
	
	void InitAutoApplyBtn() {
		m_btnAutoApply.scriptWithMethodToInvoke = this;
		m_btnAutoApply.methodToInvoke = "OnChangeAutoApplyState";
		m_btnAutoApply.LocalizedText = "#GuildBattleAutoApply";
		
		
		// 오른쪽 정렬 UI 이므로 적당히 버튼 크기를 넓혀준다.
		// # 계산된 Label의 Width 값을 이용하여 적당히 체크박스 마우스 사이즈를 늘린다.
		const float BTN_CLICK_MARGIN = 4f;
        // Right-aligned layout: the button moves left by the label width plus the button width,
        // less 30% of the button width. With a label of 40 and a button of 10, the total is 50 and
        // x becomes -50 + 3 = -47.
        SpriteText spText = m_btnAutoApply.spriteText;
		float fTotalWidth = spText.TotalWidth + m_btnAutoApply.width;
        TransformUtil.LocalPositionX( m_btnAutoApply.transform, -fTotalWidth + m_btnAutoApply.width * 0.3f );
		
		BoxCollider boxCol = m_btnAutoApply.gameObject.GetComponent< BoxCollider >();
		if (boxCol != null) {
			Vector3 v = boxCol.size;
			// The collider widens to cover the label plus a 4-unit margin, and its centre shifts
			// right. With the same numbers, the size x is 54 and the centre x is 25 - 5 = 20.
			v.x = fTotalWidth + BTN_CLICK_MARGIN;
			boxCol.size = v;
			v = boxCol.center;
			v.x = fTotalWidth * 0.5f - m_btnAutoApply.width * 0.5f;
			boxCol.center = v;
		}
	}

	public void OnShow() {	
	}

	void InitTimer() {
		// Creates the timer only once. A failed load or instantiate leaves m_timerUI null, and
		// UpdateTimer then does nothing.
		if( m_timerUI != null ) { return; }

		Object objTimer = Resources.Load( "UI/Common/TimerUI" );
		if( UnityUtil.IsNull( "Resources.Load fail.", objTimer ) ) { return; }
		GameObject objBuf = Instantiate( objTimer ) as GameObject;
		if( UnityUtil.IsNull( "Instantiate fail.", objBuf ) ) { return; }

		objBuf.transform.parent = m_tmTimerPos;
		objBuf.transform.localPosition = Vector3.zero;
		objBuf.transform.localScale = Vector3.one;

		m_timerUI = objBuf.GetComponent<TimerUI>();
	}
	
	void InitDescLocal() {
		// Filled only once per instance, so the InGame key chosen from InGameInfo.IsDefaultMode at
		// the first Init is kept afterwards.
		if( m_dicTypeDesc.Count > 0 ) { return; }
		
		if( InGameInfo.IsDefaultMode ) {
			SetDescByUIType( UIType.InGame, "#GuildBattle_MustPlay" );
		} else {
			SetDescByUIType( UIType.InGame, "#GuildBattle_OnlyGeneralMap" );
		}
		SetDescByUIType( UIType.Matching, "#GuildBattleMatchingState" );
		SetDescByUIType( UIType.MatchingException, "#GuildBattleMustApply" );
		SetDescByUIType( UIType.Waiting, "#GuildBattleWaitingState" );
		SetDescByUIType( UIType.MatchingToRunning, "#GuildBattle_MatchingEnd" );
		SetDescByUIType( UIType.WaitingToApply, "#GuildBattle_WaitingEnd" );
	}

	/// <summary>
	/// Redraws from the types last computed by UpdateUIState; it does not read the battle state
	/// again.
	/// </summary>
	public void Refresh() {
		UpdateUI();
	}
	
	void UpdateUIState() {
		m_eApplyType = ApplyType.Unknown;
		
		// Any UI state other than matching, waiting or running is treated as the apply period.
		if( GuildInfo.Battle.m_iStateForUI == GuildBattleInfo.STATE_MATCHING ) {
			m_eUIType = UIType.Matching;
		} else if( GuildInfo.Battle.m_iStateForUI == GuildBattleInfo.STATE_WAITING ) {
			m_eUIType = UIType.Waiting;
		} else if( GuildInfo.Battle.m_iStateForUI == GuildBattleInfo.STATE_RUNNING ) {
			m_eUIType = UIType.Running;
		} else {
			m_eUIType = UIType.Apply;
			// 신청기간
			
			// 신청권한
			if( GuildInfo.CanApplyBattle() ) {
				m_eApplyType = ( GuildInfo.Battle.m_bApply ? ApplyType.Already : ApplyType.Yet );
			} else {
				m_eApplyType = ( GuildInfo.Battle.m_bApply ? ApplyType.Already_NoAuth : ApplyType.Yet_NoAuth );
			}
		}
		
		// 자동신청 권한
		if( GuildInfo.CanApplyBattle() ) {
			m_eAutoApplyType = ( GuildInfo.Battle.m_bAutoApply ? AutoApplyType.Auto : AutoApplyType.Manual );
		} else {
			m_eAutoApplyType = AutoApplyType.NoAuth;
		}
		
		if( D.L ) { Debug.Log( "m_eUIType  = " + m_eUIType ); }
	}
	
	// 다음 상태로 타이머가 종료되어 변경되어야하는 UI 타입을 반환한다.
	int ChangeNextState() {
		// Starts from the current UI state, so a UI type with no case (MatchingException,
		// MatchingToRunning, WaitingToApply, InGame) returns it and keeps m_eUIType. Example:
		// Matching returns STATE_RUNNING and switches the UI to MatchingToRunning.
		int iBattleState = GuildInfo.Battle.m_iStateForUI;
		
		switch( m_eUIType ) {
		case UIType.Apply:
			iBattleState = GuildBattleInfo.STATE_MATCHING;
			// Apply Timer가 종료될 때 신청한 상태라면 Matching으로, 신청안한 상태라면 매칭 예외상황으로 UI만 변경
			m_eUIType = GuildInfo.Battle.m_bApply ? UIType.Matching : UIType.MatchingException;
			break;
			
		case UIType.Matching:
			iBattleState = GuildBattleInfo.STATE_RUNNING;
			m_eUIType = UIType.MatchingToRunning;
			break;
			
		case UIType.Running:
			iBattleState = GuildBattleInfo.STATE_WAITING;
			m_eUIType = UIType.Waiting;
			break;
			
		case UIType.Waiting:
			iBattleState = GuildBattleInfo.STATE_APPLY_NOW;
			m_eUIType = UIType.WaitingToApply;
			break;
		}
		
		return iBattleState;
	}
	
	void SetDescByUIType( UIType eType, string str ) {
		if( m_dicTypeDesc.ContainsKey( eType ) ) {
			m_dicTypeDesc[eType] = str;
		} else {
			m_dicTypeDesc.Add( eType, str );
		}
	}
	
	string GetDescByUIType( UIType eType ) {
		return m_dicTypeDesc.ContainsKey( eType ) ? m_dicTypeDesc[eType] : string.Empty;
	}
	
	void UpdateUI() {
		UpdateStateText();
		UpdateApplyUI();
		// The callback lets the auto-apply state hide or show the apply button. It runs after
		// UpdateApplyUI, so in the apply period it overrides the visibility set there.
		UpdateAutoApplyUI( ( bool bActive ) => { m_btnApply.gameObject.SetActive( bActive ); } );
		UpdateTimer();
	}

	bool IsActiveApply() {
		return m_eUIType == UIType.Apply;
	}
	
	void UpdateStateText() {
		if( UnityScene.IsInGame ) {
			string strKey = GetDescByUIType( UIType.InGame );
			
			string strResult = string.Empty;
            //  정의된 레벨이면 레벨 제한 표시
            if (GuildInfo.Battle.IsLimitLevel())
            {
                strResult = "#GuildBattleLevelLimit";
            }
            else
            {
                // The InGame key is filled with the localized name of the current map, looked up
                // as "<mapID>_Name".
                string strKeyBuf = MapInfo.currentMap.m_strID + "_Name";
                string strMapName = Localization.Get(strKeyBuf);
                strResult = Localization.Get(strKey, strMapName);
            }
			
			m_textStateDesc.LocalizedText = strResult;
			
		} else {
			m_textStateDesc.LocalizedText = GetDescByUIType( m_eUIType );
		}
	}
	
	// IsActiveApply 체크 이 후 호출해야한다.
	void UpdateApplyUI() {
		if( UnityScene.IsInGame ) {
			m_btnApply.gameObject.SetActive( false );
			
		} else {
			m_btnApply.gameObject.SetActive( IsActiveApply() );
			
			if( IsActiveApply() ) {
				Color btnColor;
				Color btnTextColor;
				// Yet and Already keep normal colours and route to OnApply or OnCancel. The NoAuth
				// variants are grayed and route to handlers that only show a notice.
				if( m_eApplyType == ApplyType.Yet ||
					m_eApplyType == ApplyType.Already ) {
					btnColor = Color.white;
					btnTextColor = Color.white;
					m_btnApply.LocalizedText = ( m_eApplyType == ApplyType.Yet ) ? "#Apply" : "#GuildBattleCancelBtn";
					m_btnApply.methodToInvoke = ( m_eApplyType == ApplyType.Yet ) ? "OnApply" : "OnCancel";
				} else {
					btnColor = Color.gray;
					btnTextColor = Color.gray;
					m_btnApply.methodToInvoke = ( m_eApplyType == ApplyType.Yet_NoAuth ) ? "OnYet_NoAuth" : "OnAlready_NoAuth";
					m_btnApply.LocalizedText = ( m_eApplyType == ApplyType.Yet_NoAuth ) ? "#Apply" : "#GuildBattleCompleteBtn";
				}
				m_btnApply.SetColor( btnColor );
				m_btnApply.spriteText.SetColor( btnTextColor );
			}
		}
	}
	
	void UpdateAutoApplyUI( System.Action<bool> delChangeApplyBtn ) {
		if( UnityScene.IsInGame ) {
			m_objAutoApplyUI.SetActive( false );
			
		} else {
			if( m_eAutoApplyType == AutoApplyType.NoAuth ) {
				m_objAutoApplyUI.SetActive( false );
			} else {
				m_objAutoApplyUI.SetActive( true );
				bool bAutoApply = ( m_eAutoApplyType == AutoApplyType.Auto );
				m_objAutoApplyCheck.SetActive( bAutoApply );
				
				
				// Outside the apply period the gray button is hidden. Inside it, auto-apply on
				// shows the gray button and hides the apply button; auto-apply off does the
				// reverse.
				if( m_eUIType != UIType.Apply ) {
					m_btnApplyGray.gameObject.SetActive( false );
					return;
				}
				
				if( IsActiveApply() ) {
					m_btnApplyGray.gameObject.SetActive( bAutoApply );
					delChangeApplyBtn( !bAutoApply );
				}
			}
		}
	}
	
	void UpdateTimer() {
		if( m_timerUI == null ) { return; }
		
		// MatchingException hides the timer without text. The two transition types hide it and
		// show the time-over text of the state that ended. Every other type runs a live countdown.
		if( m_eUIType == UIType.MatchingException ) {
			m_textTimeOver.LocalizedText = string.Empty;
			m_timerUI.SetDelegateTimeOver( null );
			m_timerUI.gameObject.SetActive( false );
			
			
		} else if( m_eUIType == UIType.MatchingToRunning ||
					m_eUIType == UIType.WaitingToApply ) {
			m_timerUI.SetDelegateTimeOver( null );
			m_timerUI.gameObject.SetActive( false );
 
			// MatchingToRunning reports STATE_MATCHING and WaitingToApply reports STATE_WAITING,
			// formatted into "#GuildBattleState{id}_TimeOver".
			int iStateID = ( m_eUIType == UIType.MatchingToRunning ) ? GuildBattleInfo.STATE_MATCHING : GuildBattleInfo.STATE_WAITING;
			m_textTimeOver.LocalizedText = string.Format( "#GuildBattleState{0}_TimeOver", iStateID );
			
		} else {
			m_textTimeOver.LocalizedText = string.Empty;
			m_timerUI.gameObject.SetActive( true );
			
			m_timerUI.SetMode( TimerUI.Mode.Timer, TimerUI.ShowType.Hour );
			// The label key is built from the numeric UI state, so each state needs its own
			// "#GuildBattleState{n}_Time" entry.
			string strKey = string.Format( "#GuildBattleState{0}_Time", GuildInfo.Battle.m_iStateForUI );
			// 자연스러운 텍스트 표현을 위해서 종료시점 표현을 변경한다. 
			SpriteTextProperty prop = m_timerUI.GetNameProperty();
			prop.fMaxwidth = 70f;
			m_timerUI.SetName( strKey, prop );
				
			System.DateTime dat = GuildInfo.Battle.GetStateRemainTime( GuildInfo.Battle.m_iStateForUI );
			// 남은 시간 계산에 실패 한 경우
			// 우리 게임은 실시간 서버와 연동되어있기 때문에 타이머 기반으로 UI 변경이 필수적이다.
			// 어떠한 이유로 타이머가 종료가 완료 된 상태인데 UI를 변경하지 않는 경우가 발생 했으므로
			// 임시적으로 그런 상황이 발생한 경우 UI 자체를 닫아주도록 한다.
			if( ( System.DateTime.Now - dat ).TotalSeconds > 0 ) {
				GuildInfo.Battle.ForceHideBattle();
				return;
			}
			// The countdown is armed only when the end time is still ahead. The time-out callback
			// is replaced on every call.
			m_timerUI.SetTime( GuildInfo.Battle.GetStateRemainTime( GuildInfo.Battle.m_iStateForUI ), true );
			m_timerUI.SetDelegateTimeOver( delegate {
				// When time runs out, the state is forced forward locally, then the UI is rebuilt
				// from the new state, keeping the UI type chosen by ChangeNextState.
				GuildInfo.Battle.ForceChangeState( ChangeNextState() );
				UIType eNextUIType = m_eUIType;
				UpdateUIState();
				m_eUIType = eNextUIType;
				UpdateUI();
			});
		}
	}
	
	/// <summary>
	/// The weekday key "#Day{n}" comes from DayOfWeek (0 is Sunday). The hour and minute read from
	/// the date are then overwritten through GetUITime's out parameters before formatting.
	/// </summary>
	string GetBeginDesc( int idx ) {
		System.DateTime dat = GuildInfo.Battle.GetStateRemainTime( idx );
				
		// 요일
		int iDayOfWeek = ( int )dat.DayOfWeek;
		string strDay = string.Format( "#Day{0}", iDayOfWeek );
		strDay = Localization.Get( strDay );
		
		// 시간
		dat = GuildInfo.Battle.GetStateRemainTime( idx );
		int iHour = dat.Hour;
		int iMinute = dat.Minute;
		// 포맷팅
		GuildBattleUtil.GetUITime( dat, out iHour, out iMinute );
		
		// 최종
		return Localization.Get( "#GuildBattleRemain", strDay, iHour, iMinute );
	}
	
	void OnYet_NoAuth() {
		PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#GuildStaffOnly" );
	}
	
	void OnAlready_NoAuth() {
		PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#GuildBattleAlreadyApply" );
	}
	
	void OnApply() {
		// Input is locked for 0.5 s before the permission check, so a refused tap still blocks
		// input briefly and then returns silently.
		PluginManager.LockInputTimer( 0.5f );
		if( !GuildInfo.CanApplyBattle() ) {
			return;
		}
		if( D.L ) { Debug.Log( "OnApply - " + GuildInfo.Battle.m_bApply ); }
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		SendRequest( true, false );
	}
	
	void OnCancel() {
		PluginManager.LockInputTimer( 0.5f );
		// Cancelling is checked with its own permission test, separate from applying; a refusal
		// shows a master-only notice.
		if( !GuildInfo.CanCancelBattle() ) {
			PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#GuildMasterOnly" );
			return;
		}
		if( D.L ) { Debug.Log( "OnCancel - " + GuildInfo.Battle.m_bApply  ); }
		
		// m_popup is shared with OnAutoApplyException; while it still refers to an existing popup,
		// neither handler opens another.
		if( m_popup != null ) { return; }
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_popup = PopupCamera.Instantiate ();
		m_popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		m_popup.m_textContents.LocalizedText = "#GuildBattleCancelConfirm";
		m_popup.m_delegateCommand = delegate( PopupCamera p, bool bYes ) {
			p.Hide();
			
			if( bYes ) {
				SendRequest( false, false );
			}
		};
		m_popup.Show();
	}
	
	void OnChangeAutoApplyState() {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		// Sends the opposite of the stored auto-apply flag; the second argument marks the request
		// as an auto-apply change rather than a plain apply.
		bool bAutoApply = !GuildInfo.Battle.m_bAutoApply;
		SendRequest( bAutoApply, true );
	}
	
	void OnAutoApplyException() {
		if( m_popup != null ) { return; }
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_popup = PopupCamera.InstantiateSimpleTitle( "#PopupTitle_Notice", "#AutoApplyException" );
	}
	
	void OnToolTipPress() {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		GParticleCamera.ShowToolTip( "#GuildBattleAutoApplyToolTip" );
	}
	
	void SendRequest( bool bApply, bool bAutoApplyAction ) {
		// When the reply arrives, input is locked again and the panel is rebuilt from the updated
		// battle state.
		GuildInfo.Battle.SendRequestApply( bApply, bAutoApplyAction, delegate() {
			PluginManager.LockInputTimer( 0.5f );
			UpdateUIState();
			UpdateUI();
		});
	}
}
