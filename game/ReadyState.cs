using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//낚시중이 아닌 대기 상태
public sealed class ReadyState : FSMState<FishingState>
{   	
	private bool m_bReadyToCast;	//캐스팅을 해도 되는지 여부. RodObject로부터 정보를 받아옴.
	private bool m_bInputDelay;		//대기상태에 진입한 직후에는 바로 반응하지 않도록 설정 (설계상)
	private float m_fFlipTime;      //대기 상태 진입 후 경과 시간.
    private InGameProc m_InGameProc;
	private bool m_bReqReview;		//리뷰 팝업 요청 여부

    public ReadyState()
    {        
        DebugUtil.Log( "ReadyState Constructor" );
    }

	public bool _Test1
	{
		get { return m_bReadyToCast; }
	}
	
    public override void Enter( FishingState fishingState )
    {
		UIManager.instance.UnlockInput();
		
        DebugUtil.Log( "ReadyState Enter" );

		if( InGameInfo.IsNormalGameScene )
		{
			InGameInfo.SetFightingPlay( 0 );
		}

		//낚시 제작 상태 = 대기 상태로 초기화
		FishingManager.eFishingState = FISHING_STATE.Ready;

		// The current map is recorded as the last map left each time this state is entered.
		MapInfo.m_strLastLeaveMapID = MapInfo.currentMap.m_strID;

		m_fFlipTime = 0;		
		m_bReadyToCast = false;
		m_bInputDelay = false;

		EquipInfo.m_fCurrTensionRatio = 0.0f;

		m_InGameProc = Singleton< InGameProc >.Instance;

		m_InGameProc.m_RodObject.SetRodState( ROD_STATE.Ready );
		m_InGameProc.m_LureObject.SetLureState( LURE_STATE.Ready );
		m_InGameProc.m_FishLineObject.SetLineState( LINE_STATE.Ready );
		m_InGameProc.m_MainCamObject.SetCamState( MAIN_CAM_STATE.Ready );

		//대기상태로 돌아오면 채비를 하나로 보여줌.
		m_InGameProc.ActiveEquipment( true );

		// The fish object can be missing in the ready state, so it is reset only when it exists.
		if( m_InGameProc.m_FishObject )
		{
			m_InGameProc.m_FishObject.SetFishState( FISH_STATE.Ready );
		}

		FightingProcData.fDamage = 0.0f;
		FightingInfo.Reset();

		m_InGameProc.ActiveDOF( false );
		m_InGameProc.ActiveWaterRipple( false, null );

		//인게임 UI 초기화
		m_InGameProc.m_uiInGamePanel.Ready();

		m_InGameProc.ActiveInGamePanel( true );

		m_InGameProc.ShowUI( MAIN_PANEL_CTRL.StunDir, false );
		m_InGameProc.ShowUI( MAIN_PANEL_CTRL.LeftDir, false );
		m_InGameProc.ShowUI( MAIN_PANEL_CTRL.RightDir, false );
		m_InGameProc.ShowUI( MAIN_PANEL_CTRL.ReelEffect, false );
		
		m_InGameProc.SetTensionWarnState( TENSION_WARNING_STATE.Safe );			//텐션 경고 등 숨기고
		m_InGameProc.SetTensionPanelState( TENSION_PANEL_STATE.Dismiss );		//하단 텐션 점수 UI 숨김
		
		m_InGameProc.m_InGameTension.SetStunDamageState( STUN_DAMAGE_STATE.Idle );	//스턴 텐션 3개 다 숨김.

		//아이템 개수 체크하여 0개면 지움.
		UserInfo.DestroyItemZeroCount();

		InGameEquipUI3.Refresh();

		//채비 진입 연출로 바뀜
		m_InGameProc.SetEquipUIState( EQUIP_UI_STATE.BringIn );

		TopbarV2UI.Show( true );
		TopbarV2UI.Instance.ShowButtons();
		TopbarV2UI.ShowRightTop( true );

		// 튜토리얼
		if( UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.WorldMapGuide )
		{
			UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.GuideEnd;
		}

		// # NPC 대사 초기화
		m_InGameProc.InitNpcDialog();
		
		InGameInfo.ResetRetryCnt();
		
		//대어전에서는 물고기 이름과 텐션 게이지를 숨김.		
		FishingMessenger.Instance.GetFishingChatUI().SetChatCommonUIState( ChatCommonUIState.Only_BAR_Hide );
		
		// Tutorial mode returns here, so no mode popups, package offers or division sync run. The
		// line-break reason and the fighting log are also left as they were.
		if( InGameInfo.IsTutorialMode )
		{
			FishingMessenger.Instance.GetFishingChatUI().SetChatCommonUIState( ChatCommonUIState.Hide );
			
			DebugUtil.Log( "Tutorial mode" );
			return;
		}		

		FirstBirthDayEventManager.Instance.InitParticle();

		if( InGameInfo.IsDefaultMode )
		{ 
			EnterDefault();
		}
        else if( InGameInfo.IsBattleMode )
        {
            EnterBattle();
        }
		else if( InGameInfo.IsContestMode )
		{
			EnterContest();
		}
		else if( InGameInfo.IsDungeonMode )
        {
            EnterDungeon();
        }
        else if( InGameInfo.IsTeamworkMode )
        {
            EnterTeamwork();
        }

		// Reset after the mode handlers run, so those handlers can still read the last line break
		// reason before it is cleared.
		TargetFishInfo.LastLineBreakReason = TargetFishInfo.LineBreakReason.None;
		TargetFishInfo.ClearLastFightingLog();

	}

	// 일반 모드 입장했을 때 팝업 관리
	private void EnterDefault()
	{
		//피쉬 북 진행완료 하였을 때 최초 1회만 팝업 띄움
		if( FishBookInfo.Instance.IsNewComplete )
		{
			Popup_CompleteFishBook();
			FishBookInfo.Instance.ResetCompleteFlag();
		}

		//새로운 맵 풀리면 팝업
		MapInfo.Instance.CheckAndShowNewMap();

		//미션이 풀리지 않았거나 새로 풀린 미션이 있는지 확인하여 진행중 UI 띄우기
		if( MissionInfo.m_bLockMissionMap == false )
		{			
			InGameEquipUI3.Instance.SetMissionShader();
		}
		
		//퀘스트 알림
		CheckAndShowQuest();

		//미션 관련 팝업창 출력 조건 체크
		if( MissionInfo.Data != null )
		{
			if( MissionInfo.IsShowIntroduce() || //신규 미션의 소개가 진행되어야 하는지
			    MissionInfo.m_bNewMission || //신규 미션이 풀렸는지
			    MissionInfo.CheckMissionComplete() ) //진행중인 미션이 클리어 되었는지
			{			
				InGameEquipUI3.Instance.ShowMissionPopup();
			}
		}

		// 애슐리 상점 오픈 메시지
		ShowAshleyStore();

		// 리뷰 유도 팝업
		ShowReviewPopup();
		

		//런칭 패키지 상품 팝업
		ShowPackageItemEventPopup();

		// 공용진진주 튜토리얼 이벤트 설정
		SetPearlEquipTutorial();

		// 길드배틀 이벤트 알림 갱신 (InGameEquipUI2.LateUpdate와 InGameEquipUI3.InitUI에서 초기화한다.
		// 이곳에서는 최근잡은 물고기에 따른 정보를 갱신해 준다.
		GuildInfo.Battle.SyncData( UserInfo.LastFishRes, null );

		//장비각성 단계 갱신
		int iDivisionState = GetLastDivisionState();
		// The callback's bool argument is ignored; the division UI is refreshed whatever SyncData
		// reports.
		UserInfo.Division.SyncData( iDivisionState, delegate(bool a){
			InGameEquipUI3.Instance.UpdateDivision();
		});
	}

	private int GetLastDivisionState()
	{
		int divisionState = UserInfo.Division.m_iState;

		// The division state comes from the last dungeon result in dungeon mode and from the last
		// normal result otherwise. It falls back to the stored state when there is no result yet.
		if( InGameInfo.IsDungeonMode )
		{
			if( UserInfo.LastDungeonFishRes != null )
			{
				divisionState = UserInfo.LastDungeonFishRes.m_iDivisionState;
			}
		}
		else
		{
			if( UserInfo.LastFishRes != null )
			{
				divisionState = UserInfo.LastFishRes.m_iDivisionState;
			}
		}

		return divisionState;
	}

	// 대결전 모드 입장 팝업
	void EnterBattle()
	{
		// 최초 방문
		if( BattleInfo.IsFirstEnter )
		{
			ShowBattleNpcDesc();
		}
	}

	// 대회 모드 입장 팝업
	void EnterContest()
	{
		//대회 퀘스트의 타겟 갱신
		QuestInfo.UpdateQuestContest();
		
		if( ContestInfo.IsFinish( ) )
		{
			ContestInfo.ShowFinishPopup( "#ContestFinish" );
			// A finished contest shows only its finish popup. The cheer, ranking and division
			// refresh are skipped.
			return;
		}
		else if( ContestInfo.IsCheerPopupEnable )
		{
			m_InGameProc.m_npcDialog.ShowContestCheer( 3.0f );
			ContestInfo.IsCheerPopupEnable = false;
		}
		
		InGameEquipUI3.Instance.m_scriptContestInfo.UpdateRankingInfo();
		
		//아이콘 표시 (진행중일때만 추가작업함)
		InGameEquipUI3.Instance.m_scriptContestInfo.UpdateShader( );

		//장비각성 단계 갱신
		int iDivisionState = GetLastDivisionState();
		UserInfo.Division.SyncData( iDivisionState, delegate(bool a){
			InGameEquipUI3.Instance.UpdateDivision();
		});
	}

	// 던전 모드 입장 팝업 = 던전 최초 입장여부 체크
	void EnterDungeon()
	{
		if( DungeonInfo.IsFinish( ) )
		{
			// The time-over flag is cleared before the finish popup appears, so it is not reported
			// twice.
			DungeonInfo.m_bTimeOver = false;			
			DungeonInfo.ShowFinishPopup( );
		}
		else if( InGameEquipUI3.Instance.m_scriptDungeonInfo.IsFirstEnter( ) )
		{
			//NPC 대사 Queue를 잠시 얻어옴.
			Queue<CustomNpcDialogInfo> d = DungeonInfo.m_npcKeyword.GetFirstEnter( );
			
			//태그를 읽음
			UserInfo.Instance.AppendFirstEnter( d.Peek( ).m_strBaseTag );
			// The first-enter tag is saved at once, so the dungeon intro plays only once even if
			// the dialog is never closed. Peek throws if the keyword queue is empty.
			UserInfo.Save();
			
			//던전 UI 첫 진입 애니메이션 시작 연출 
			InGameEquipUI3.Instance.m_scriptDungeonInfo.InitFirstAnimationBefore();
			
			PopupNpcDialogCamera d_i = PopupNpcDialogCamera.Instantiate( );
			d_i.ShowCustomDialog( d, 0.1f );
			// The first-entry animation is started only after the dialog is closed.
			d_i.m_delegateClose = delegate() {
				
				//대사창이 닫히면 에니메이션 출력
				InGameEquipUI3.Instance.m_scriptDungeonInfo.PlayFirstAnimation();
			};
		}
		else
		{
			//장비각성 단계 갱신
			int iDivisionState = GetLastDivisionState();
			UserInfo.Division.SyncData( iDivisionState, delegate(bool a){
				InGameEquipUI3.Instance.UpdateDivision();
			});
		}
	}

	void EnterTeamwork()
	{
        if( InGameEquipUI3.Instance.TeamworkUI != null )
        {
            InGameTeamworkUI teamUI = InGameEquipUI3.Instance.TeamworkUI;
            teamUI.EnableUpdate();
            teamUI.UpdateData();
            teamUI.UpdateUI();
        }
	}

	void SetPearlEquipTutorial()
	{
		//이미 튜토리얼 진행됨
		if( EventInfo.IsCompletedEvent( "EV_TUT_PEARL" ) ) { return; }
		
		//종료 체크 시점이 없으므로
		//패킷을 주고받는 상황에서 체크하는 방법으로 시도합니다.
		//10레벨 이후 플레이시 패킷 요청이 상당히 많아서 해당 체크엔 조건을 추가합니다.
		if( EventInfo.IsExistEvent( "EV_TUT_PEARL" ) && UserInfo.ListSocketItems.Count == 0 ) { return; }
		
		bool bEquiped = false;
		// Any socket item with a nonzero target UID counts as equipped and ends the tutorial
		// event. Otherwise the event is started, or restarted.
		for( int i = 0; i < UserInfo.ListSocketItems.Count; i++ )
		{
			EquipSocketItemInfo info = UserInfo.ListSocketItems[ i ];
			if( info.m_nTargetItemUID != 0 )
			{
				bEquiped = true;
				break;
			}
		}
		
		if( bEquiped )
		{
			EventInfo.EndEvent( "EV_TUT_PEARL" );
		}
		else
		{
			EventInfo.StartEvent( "EV_TUT_PEARL", false );
		}
	}

	void ShowBattleNpcDesc()
	{
		PopupNpcDialogCamera d = PopupNpcDialogCamera.Instantiate( );
		
		d.m_delegateClose = delegate() {
			//NPC 대사가 종료되면 태그 추가.
			UserInfo.Instance.AppendFirstEnter( "BattleFirstEnter" );
		};
		
		NpcDialogUISytle s = new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Victor, 0.8f );
		d.ShowCustomDialog( "#BattleFirstEnter", s );
	}

	void CheckAndShowQuest()
	{
		var temp = QuestInfo.Instance.GetCompleteList( );
		QuestDataAndParam questData = null;
		if( temp.Count > 0 )
		{
			// Only the first completed quest is shown on each entry. The others wait for later
			// ready states.
			questData = temp[ 0 ];
			if( questData != null )
			{
				ShowQuest( questData.m_data.m_strID );
			}
		}
		else
		{
			//아직 무엇도 한 것이 없고 이전맵에서 확인한 적이 없을 때 플레이 맵의 퀘스트를 보여줌.
			questData = QuestInfo.Instance.GetDoingQuest( MapInfo.currentMap.m_strID );
			if( questData != null )
			{
				string firstData = UserInfo.GetFirstEnter( questData.m_data.m_strID );
				
				// A doing quest is shown only if it has no first-enter record. ShowQuest adds that
				// record once the dialog finishes.
				if( firstData == null )
				{
					ShowQuest( questData.m_data.m_strID );
				}
			}
		}
	}

	//퀘스트 NPC 3~4초에서 뜨도록 바꿈. 그 전에 InGameEquipUI에서 보여야할 건 다 보여야함!!
	void ShowQuest( string strQuestID )
	{
		float fDelay = 0.5f;
		
		QuestInfo.Instance.ShowQuest( strQuestID, fDelay, delegate() {
			
			//완료된 대사는 First Enter 목록에 추가한다.
			UserInfo.Instance.AppendFirstEnter( strQuestID );
			
		}, false );
	}

	void ShowReviewPopup()
	{
		// m_bReqReview keeps the review prompt from being queued twice while one is still open.
		// The popup's command callback clears the flag again.
		if( m_bReqReview )
			return;
		
		// If any review-complete event already exists, the player is never asked for a review
		// again.
		foreach( string str in EventInfo.EVENT_REVIEW_COMPLETE_LIST )
		{
			if( EventInfo.IsExistEvent( str ) )
				return;
		}
		
		bool bRequest = false;
		
		if( PluginManager.Instance.m_bRequestReview == true )
		{
			bRequest = true;
		}
		
		if( bRequest )
		{
			m_bReqReview = true;
			// The plugin's request flag is cleared as soon as the popup is queued, so later ready
			// states do not ask again unless the flag is set once more.
			PluginManager.Instance.m_bRequestReview = false;
			var popup = PopupConfirmCamera.Instantiate();
			popup.InitForReview( "#ReviewTitle", "#ReviewMessage_NoReward" );
			popup.SetReward( string.Empty, 0, 0 );
			popup.m_delCommand = delegate( PopupConfirmCamera p, bool bLater, bool bYes ){
				p.Hide();
				if( bLater )
				{
				}
				else if( bYes )
				{
					EventInfo.StartEvent( "EV_REVIEW_C2" );
				}
				m_bReqReview = false;
			};
			PopupPriorityManager.ShowRequest( popup );
		}
		
	}

    void ShowAshleyStore()
    {
        if (RandomShopInfo.IsOpenRandomShop() && !PopupPriorityManager.IsExistPopupAshleyStoreCamera())
        {
            PopupAshleyStoreCamera popup = PopupAshleyStoreCamera.Instantiate();
            PopupPriorityManager.ShowRequest(popup);
        }
    }

	#region 패키지 판매 관련

	//패키지 아이템 판매 조건 체크
	public void ShowPackageItemEventPopup()
	{
		string eventID = string.Empty;
		
		//II. 시작 패키지. 
		//- 기본 낚싯대를 장착했을 때, 수량이 0인 경우 나타나므로 현 0번 문제에서는 해당 조건에 도달합니다.
		if( EquipInfo.currentRod.m_strID == "Ro_0042_01" )
		{
			FishingItem itemRod = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nRodUID );
			
			// This reads itemRod without a null check, so the equipped rod UID must resolve to an
			// item in the inventory.
			if( itemRod.m_iCount == 0 )
			{
				// EV_PACK2 marks the start package as already offered. Once it exists, neither
				// branch shows the offer again.
				if( FindBetterRodInItemBox( "box_5001_01" ) && !EventInfo.IsExistEvent( "EV_PACK2" ) )
				{
					eventID = "EV_PACK2";
					ShowPackageDiscount( eventID, "box_5001_01", false );
					InGameEquipUI3.ShowEventSale();
				}
			}
		}
		else
		{
			//II. 시작 패키지. 
			//- 대박존을 제외한 0 지역을 벗어난 경우. 상품이 보름 이내로 갱신되는 경우 제외.
			//M_0001_01 맵을 제외한 mapID 중 0001_01 ~ 0001_04 이하가 아닐 때
			bool isZeroMap = false;
			// The comparison ignores case, and any map id containing M_0001 other than M_0001_01
			// counts as the zero area. Example: M_0001_03 qualifies, M_0001_01 does not.
			if( MapInfo.currentMap.m_strID.Contains( "M_0001" ) && string.Compare( MapInfo.currentMap.m_strID, "M_0001_01", true ) != 0 )
			{
				isZeroMap = true;
			}
			
			if( isZeroMap && !EventInfo.IsExistEvent( "EV_PACK2" ) )
			{
				//현재 장착중인 낚싯대의 공격력과 시작 패키지의 아이템 중 낚싯대의 최고 공격력을 비교합니다.
				//창 낚싯대는 획득 불가능.(달인의 낚싯대로 교체 가능하기 때문에.)
				if( FindBetterRodInItemBox( "box_5001_01" ) )
				{
					eventID = "EV_PACK2";
					ShowPackageDiscount( eventID, "box_5001_01", false );
					InGameEquipUI3.ShowEventSale();
				}
			}
		}
	}

	//러시안룰렛의 낚싯대보다 좋은 낚싯대가 있는지
	bool FindBetterRodInItemBox( string strItemBoxID )
	{
		ItemBoxData dataBox = GameData.GetItemBox( strItemBoxID );
		ItemRodData dataItemRod = null;
		float fMaxBattlePower = 0.0f; 
		
		foreach( FishingItem data in UserInfo.Data.m_listItem )
		{
			dataItemRod = null;
			
			// Ro_0042_01 is left out of the maximum, so the rod equipped in the starting case
			// never blocks the start-package offer.
			if( "Ro_0042_01" == data.m_strItemID )
			{
				//달인의 낚싯대
			}
			else if( GameData.IsRod( data.m_strItemID ) )
			{
				dataItemRod = GameData.GetItemRod( data.m_strItemID );
				
				// This reads dataItemRod without a null check, so GetItemRod must return data for
				// every id that passes IsRod.
				if( dataItemRod.m_fDamage > fMaxBattlePower)
				{
					fMaxBattlePower = dataItemRod.m_fDamage;
				}
			}
		}
		
		bool isBetterRod = false;
		// The comparison uses >=, so a box rod with the same damage as the best owned rod still
		// counts as better. If the player owns no rods other than Ro_0042_01, the maximum stays 0
		// and any rod in the box qualifies.
		foreach( BoxData data in dataBox.m_listItem )
		{			
			dataItemRod = null;
			
			if( GameData.IsRod( data.m_strItemId ) )
			{
				dataItemRod = GameData.GetItemRod( data.m_strItemId );
				if( dataItemRod.m_fDamage >= fMaxBattlePower )
				{
					isBetterRod = true;
					break;
				}
			}
		}
			
		return isBetterRod;
	}

	//특정 ( strItemBoxID )에 해당하는 상품에 유저가 구매한 것이 낚싯대, 릴이 존재하는지
	bool HasSameRodOrReelInItemBox( string strItemBoxID )
	{
		ItemBoxData dataBox = GameData.GetItemBox( strItemBoxID );
		Dictionary<string, BoxData> hashRodOrReelItems = new Dictionary<string, BoxData>();
		bool bHasEquipment = false;
		//목숨상자에 담긴 낚싯대, 릴의 id를 키(Key)로 설정하여 Dictionary의 키(Key)에 추가합니다. (중복 inert시 예외 발생)
		//박스 데이터에서 Rod나 Reel이 들어있는 BoxData을 Dictionary의 값(Value)으로 설정.
		foreach( BoxData data in dataBox.m_listItem )
		{
			
			if( GameData.IsRod( data.m_strItemId ) )
			{
				// Dictionary.Add throws on a duplicate key, so the box must not list the same rod
				// or reel id twice.
				hashRodOrReelItems.Add( data.m_strItemId, data );
			}
			else if( GameData.IsReel( data.m_strItemId ) )
			{ 
				hashRodOrReelItems.Add( data.m_strItemId, data );
			}
		}
		
		//유저 인벤토리의 configure아이템(낚싯대, 릴)중에 목숨 패키지의 낚싯대나 릴이 있으면 
		//이벤트 종료
		foreach( FishingItem data in UserInfo.Data.m_listItem )
		{
			if( GameData.IsRod( data.m_strItemID ) || GameData.IsReel( data.m_strItemID ) )
			{
				if( hashRodOrReelItems.ContainsKey( data.m_strItemID ) )
				{
					bHasEquipment = true;
					break;
				}
			}
		}

		return bHasEquipment;
	}

	public void ShowLevelUpPackageEvent()
	{
		//V. 레벨업 패키지
		//- 17레벨 달성. 현재 그 보다 좋은 낚싯대 or 릴을 가지고 있지 않음.
		if( UserInfo.Data.m_iLevel >= 17 )
		{
			if( !HasSameRodOrReelInItemBox( "box_5002_01" ) && !EventInfo.IsExistEvent( "EV_PACK3" ) )
			{
				string eventID = "EV_PACK3";
				ShowPackageDiscount( eventID, "box_5002_01", true );
				InGameEquipUI3.ShowEventSale();
			}
		}
	}

	bool CheckBossFail()
	{
		//실패한 대어가 보스개체일 때
		if( string.Compare( TargetFishInfo.currentFish.m_strID, MapInfo.currentMap.m_strBossFishID, true ) == 0
		   && TargetFishInfo.LastLineBreakReason != TargetFishInfo.LineBreakReason.None )
		{
			return true;
		}
		return false;
	}
	
	void ShowPackageDiscount( string strEventID, string strBoxID, bool bSpecialDiscount )
	{
		if( InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode )
			return;
		
		// The event is started before the popup is built, so the end date read next belongs to
		// this offer.
		EventInfo.StartEvent( strEventID );
		
		System.DateTime tempEndDate = System.DateTime.Now;
		
		// tempEndDate is overwritten through the out parameter. The Now value only matters if
		// GetEventEndDateTime leaves it unchanged.
		EventInfo.GetEventEndDateTime( strEventID, out tempEndDate );
		
		PopupEvent2Camera popup = PopupEvent2Camera.Instantiate( );
		ItemBoxData data = GameData.GetItemBox( strBoxID );
		
		popup.Init( strEventID, data, tempEndDate, bSpecialDiscount );
		
		popup.m_delClose = delegate( ) { 
		};
		
		#region 이벤트 진행 요청
		popup.m_delCommand = delegate( PopupEvent2Camera p, bool bLater, bool bYes ){
			if( bLater )
			{
				p.Hide();
			}
			else if( bYes )
			{
				RequestBoxItem( popup, data, p.GetEventItemPrice() );
			}
			else
			{ 
				p.Hide();
			}
		};
		#endregion
		
		//팝업을 요청. ( 기존에 있었으면 취소하고 자신이 표시됨 )
		PopupPriorityManager.ShowRequest( popup );
	}

	void Popup_BuyFail_NotEnoughCash( )
	{
		PopupCamera popupFail = PopupCamera.Instantiate( );

		popupFail.m_delegateHide = delegate( PopupCamera a ) {
		};
		
		popupFail.m_delegateCommand = delegate( PopupCamera popup, bool yes ) {
			popupFail.Hide( );
			if( yes == false )
				return;
			
			//결제창 호출
			GameData.PoupShowInAppCashShop( null );
		};
		
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		
		//팝업 출력
		popupFail.Show( );
	}

	//구매 요청 핸들러
	private void RequestBoxItem( PopupEvent2Camera popupEvent2, ItemBoxData dataBox, int iCash )
	{
		//구매 시도시 이벤트가 종료된 상태인수 있음으로 Event popup을 확인하여 구매를 시도하도록 한다.
		FishingReqBuyCashItem req = new FishingReqBuyCashItem();
		req.m_iCashPrice = iCash;
		req.m_strAction = "BUY_PACKAGE";
		req.m_strItemID = dataBox.m_strID;

		// The cash check runs on the client before any request is sent; the server result is still
		// checked below, because its code -2 reports the same shortage when local cash is out of
		// date.
		if( UserInfo.Data.m_iCash < req.m_iCashPrice )
		{
			Popup_BuyFail_NotEnoughCash();
			return;
		}
				
		//상품 구매 후 콜백 응답 처리
		string strTempTitle = popupEvent2 != null ? popupEvent2.m_textPopupTitle.Text : string.Empty;
		string strCost = null;
		// The cancel callback does nothing, so a cancelled purchase request leaves the package
		// popup open and no event is started or ended.
		PhpManager.DelegatePacketCancel cancelFunc = () => {
		};

		//현재 패키지 상품 팝업이 제일 최상위에 있다고 판단하고 서버로 구매요청을 보냅니다.
		PhpManager.Instance.SendRequestBuyCashItem( strTempTitle, strCost, cancelFunc, req, delegate(FishingResBuyCashItem res)
	    {
			if( res.IsReturnFail )
			{
				if( res.IsReturn( -2 ) ) //Cash 부족 : -2
				{
					Popup_BuyFail_NotEnoughCash();
				}
				else
				{ 
					//errorCode 해석
					PopupCamera.ShowProtocolErrorMsg( res );
				}
				return;
			}
			
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonBuy );
			
			//이벤트 종료 발생.
			switch( req.m_strItemID )
			{
			case "box_5001_01": //시작 패키지
				if( !EventInfo.IsExistEvent( "EV_DC1" ) )
					EventInfo.StartEvent( "EV_DC1" );
				if( EventInfo.IsExistEvent( "EV_PACK2" ) )
					EventInfo.EndEvent( "EV_PACK2" );
				break;
			case "box_5002_01": //레벨업 패키지
				if( !EventInfo.IsExistEvent( "EV_DC2" ) )
					EventInfo.StartEvent( "EV_DC2" );
				if( EventInfo.IsExistEvent( "EV_PACK3" ) )
					EventInfo.EndEvent( "EV_PACK3" );
				break;
			case "box_5003_01": //대결전 보급 패키지
				if( !EventInfo.IsExistEvent( "EV_DC2" ) )
					EventInfo.StartEvent( "EV_DC2" );
				if( EventInfo.IsExistEvent( "EV_PACK4" ) )
					EventInfo.EndEvent( "EV_PACK4" );
				break;
			default:
				if( !EventInfo.IsExistEvent( "EV_DC2" ) )
					EventInfo.StartEvent( "EV_DC2" );
				break;
			}
			
			//인게임씬이면 할인 UI 갱신
			if( UnityScene.IsInGame )
			{
				InGameEquipUI3.Instance.UpdateEventSale(  );
			}

			EventInfo.ShowEventComplete( req.m_strItemID );
			
			//구매창 끄기
			popupEvent2.Hide( );
		} );
	}
	#endregion

	void Popup_CompleteFishBook()
	{
		PopupFishBookCompleteCamera c = PopupFishBookCompleteCamera.Instantiate();
		c.m_delegateClose = delegate() {
		};
		
		c.Show( );
	}

	public override void Execute( FishingState fishingState )
    {
		// Leaving for casting is driven by the rod object's state. No input is checked here.
		if( m_InGameProc.m_RodObject.GetRodState() == ROD_STATE.Casting )
		{
			m_InGameProc.ChangeFishingState( FISHING_STATE.Casting );
			return;
		}

		//PopupUI관련 우선순위 갱신
		PopupPriorityManager.Update();
    }

    public override void Exit( FishingState fishingState )
    {		
        DebugUtil.Log( "ReadyState Exit" );

		InGameEquipUI3 instEquipUI = InGameEquipUI3.Instance;
		// Teamwork UI updates are turned on in EnterTeamwork and turned off again here. The same
		// null check covers modes that have no teamwork UI.
		if( instEquipUI.TeamworkUI != null )
		{
			instEquipUI.TeamworkUI.DisableUpdate();
		}
    }
}
