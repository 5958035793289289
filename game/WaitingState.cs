/*
 * Runs the fishing wait phase that follows a cast. Enter resets the wait counters and, depending
 * on the game mode, either sends a server request for the fish to hook (dungeon, teamwork, normal)
 * or enables hooking at once (tutorial, battle, normal retry). Each frame, Execute waits until the
 * casting camera is done and m_bCheckHooking is set, then rolls a bite chance at per-step time
 * thresholds. A hit switches to Loading; a miss moves to the next step. Exit copies the stored
 * server response for the active mode into TargetFishInfo, sets or computes the fish HP, and
 * resets per-fight values.
 */
using System;
using UnityEngine;

/// <summary>
/// Class of waiting state, State Pattern가 적용된 FiSM Class. 낚시 대기 단계의 상태를 처리
/// </summary>
public sealed class WaitingState : FSMState<FishingState>
{
	/// <summary>
	/// Waiting time step
	/// </summary>
	private int m_iWaitingStep;

	/// <summary>
	/// Waiting time. 낚싯대를 캐스팅 한 뒤의 대기 시간.
	/// </summary>
	private float m_fWaitingTime;

	/// <summary>
	/// Cached in Enter and dereferenced by Execute and Exit, so Enter must run first.
	/// </summary>
	private InGameProc m_InGameProc;

	/// <summary>
	/// Gates the bite roll in Execute. It is set at once for tutorial mode, battle mode and
	/// retries, and otherwise only by a successful response callback; a failed response leaves it
	/// false.
	/// </summary>
	private bool m_bCheckHooking;


	/// <summary>
	/// Constructor of WaitingState
	/// </summary>
	public WaitingState()
	{
		DebugUtil.Log("WaitingState Constructor");

		return;
	}

	private void ShowInGameDialog()
	{
		m_InGameProc.m_npcDialog.ShowInGameInfo();
	}


	/// <summary>
	/// Enter. DoLife()가 호출되기 전에 한 번만 호출된다.
	/// </summary>
	public override void Enter( FishingState fishingState )
	{
		DebugUtil.Log("WaitingState Enter");

		// 게임 이벤트 설정
		FishingManager.eFishingState = FISHING_STATE.Waiting;

		m_InGameProc = Singleton<InGameProc>.Instance;

		// 반짝임 효과 생성.
		m_InGameProc.m_TwinkleObject.CreateTwinkleEffect();

		// for Unloading unused resources
		AssetBundleManager.UnloadAssetBundlesLowPriority();

		// Indexes the WaitingProcData threshold and chance arrays, so it restarts from the first
		// entry on every cast.
		m_iWaitingStep = 0;
		// 대기 시작 시간.
		m_fWaitingTime = 0.0f;


		// Tutorial and battle modes send no server request here.
		if ( InGameInfo.IsTutorialMode || InGameInfo.IsBattleMode )
		{
			m_bCheckHooking = true;
		}
		else
		{
			m_bCheckHooking = false;

			if ( InGameInfo.IsDungeonMode )
			{
				FishingReqDungeonTry reqDungeonTry = new FishingReqDungeonTry();
				reqDungeonTry.m_strMapID = MapInfo.currentMap.m_strID;
				reqDungeonTry.m_iConsumeEnergy = DungeonInfo.m_currTargetInfo.m_iConsumeEnergy;
				reqDungeonTry.m_equipment.Set( UserInfo.Data.m_equipment );
				PhpManager.Instance.SendRequest( reqDungeonTry, DelegateResDungeonTry );
			}
			else if ( InGameInfo.IsTeamworkMode )
			{
				FishingReqGuildGoldenTry reqGuildGoldenTry = new FishingReqGuildGoldenTry();
				reqGuildGoldenTry.m_strMapID = MapInfo.currentMap.m_strID;
				// Teamwork takes its energy cost from the current map, while dungeon takes it from
				// the dungeon target info.
				reqGuildGoldenTry.m_iConsumeEnergy = MapInfo.currentMap.m_iRequiresCastingEnergy;
				reqGuildGoldenTry.m_iDifficulty = GuildInfo.Teamwork.Difficulty;
				reqGuildGoldenTry.m_equipment.Set( UserInfo.Data.m_equipment );
				PhpManager.Instance.SendRequest( reqGuildGoldenTry, DelegateResGuildGoldenTry );
			}
			else
			{
				// On a retry no new fish is requested and hooking starts right away. The previous
				// LastFishRes is reused in Exit.
				if ( TargetFishInfo.m_bRetry == true )
				{
					// 재시도면 바로 처리
					m_bCheckHooking = true;
					return;
				}

				PhpManager.Instance.RequestFish( DelegateResReqFish );
			}
		}
	}

	public override void Execute( FishingState fishingState )
	{
		// Time accumulates even while the casting camera is still running, so the cast animation
		// counts toward the first threshold.
		m_fWaitingTime += Time.deltaTime;

		if ( m_InGameProc.m_MainCamObject.GetCamState() == MAIN_CAM_STATE.Waiting )
		{
			// return, 캐스팅 연출이 진행중일 때는 체크하지 않음
			return;
		}

		if ( m_bCheckHooking == true )
		{
			if ( m_InGameProc.m_InGameCastingUI.eSuccessState == SUCCESS_STATE.Normal )
			{
				// The timer is never reset between steps, so each threshold is compared against
				// total time since Enter. With thresholds {2, 4}, a miss at 2s leads to the next
				// roll at 4s.
				if ( m_fWaitingTime < WaitingProcData.fNormalWaitingTime[m_iWaitingStep] )
				{
					// return, 기다리는 중...
					return;
				}
			}
			else
			{
				if ( m_fWaitingTime < WaitingProcData.fWaitingTime[m_iWaitingStep] )
				{
					// return, 기다리는 중...
					return;
				}
			}

			// HOOKING 처리시작.
			if ( this.IsHookingSuccess() )
			{
				// Changing state triggers Exit, which fills TargetFishInfo from the stored
				// response.
				m_InGameProc.ChangeFishingState( FISHING_STATE.Loading );
			}
			else
			{
				// After a miss, the next frame compares the timer against the next entry of the
				// arrays.
				m_iWaitingStep++;
			}
		}

		return;
	}

	/// <summary>
	/// Exit. State가 종료되기 전에 한 번만 호출된다.
	/// </summary>
	public override void Exit( FishingState fishingState )
	{
		DebugUtil.Log("WaitingState Exit");

		// Cleared first because the tutorial branch returns before the booster check below, which
		// leaves the flag false for tutorials.
		TargetFishInfo.m_bUseGoldBooster = false;

		if ( InGameInfo.IsTutorialMode == true )
		{
			// 체력 계산
			this.ComputeTargetFishHP();
			// Tutorial mode also skips the quest bonus and the max damage and distance resets at
			// the end.
			return;
		}
		else if ( InGameInfo.IsBattleMode == true )
		{
			// 체력 계산
			this.ComputeTargetFishHP();

			// to set map fish data
			this.SetMapFishData( TargetFishInfo.currentFish.m_strID, m_InGameProc.m_DayNightCycle.IsNightTime() );
		}
		else if ( InGameInfo.IsDungeonMode == true )
		{
			// Reads the response stored by DelegateResDungeonTry; dungeon HP comes from the
			// server, not from ComputeTargetFishHP.
			TargetFishInfo.m_strFishID = UserInfo.LastDungeonFishRes.m_strFishID;
			TargetFishInfo.m_fFishLength = UserInfo.LastDungeonFishRes.m_fFishLength;
			TargetFishInfo.m_fHP = UserInfo.LastDungeonFishRes.m_fHP;
			TargetFishInfo.m_iFishExp = UserInfo.LastDungeonFishRes.m_iRewardExp;
			TargetFishInfo.m_iFishExpBefore = UserInfo.LastDungeonFishRes.m_iRewardExpBefore;
			TargetFishInfo.m_iFishPxp = UserInfo.LastDungeonFishRes.m_iRewardPxp;
			TargetFishInfo.m_iFishPxpBefore = UserInfo.LastDungeonFishRes.m_iRewardPxpBefore;
			TargetFishInfo.m_iFishGold = UserInfo.LastDungeonFishRes.m_iRewardGold;
			TargetFishInfo.m_iFishGoldBefore = UserInfo.LastDungeonFishRes.m_iRewardGoldBefore;
			TargetFishInfo.m_iFishPoint = UserInfo.LastDungeonFishRes.m_iRewardPoint;
			TargetFishInfo.m_iFishGrade = UserInfo.LastDungeonFishRes.m_iFishGrade;

			// A value of zero or less means the response has no HP length, so the plain fish
			// length is used instead.
			if( UserInfo.LastDungeonFishRes.m_fFishLengthForHP > 0.0f )
			{
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastDungeonFishRes.m_fFishLengthForHP;
			}
			else
			{
				// for server compatible
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastDungeonFishRes.m_fFishLength;
			}

			DungeonInfo.CheckTargetFish( UserInfo.LastDungeonFishRes.m_strFishID );

			DungeonFishData fishData = GameData.GetDungeonFish( UserInfo.LastDungeonFishRes.m_strFishID );

			TargetFishInfo.SetDungeonFishData( fishData );
		}
		else if ( InGameInfo.IsTeamworkMode == true )
		{
			TargetFishInfo.m_strFishID = UserInfo.LastTeamworkFishRes.m_strFishID;
			TargetFishInfo.m_fFishLength = UserInfo.LastTeamworkFishRes.m_fFishLength;
			TargetFishInfo.m_fHP = UserInfo.LastTeamworkFishRes.m_fHP;
			TargetFishInfo.m_iFishExp = UserInfo.LastTeamworkFishRes.m_iRewardExp;
			TargetFishInfo.m_iFishExpBefore = UserInfo.LastTeamworkFishRes.m_iRewardExpBefore;
			TargetFishInfo.m_iFishPxp = UserInfo.LastTeamworkFishRes.m_iRewardPxp;
			TargetFishInfo.m_iFishPxpBefore = UserInfo.LastTeamworkFishRes.m_iRewardPxpBefore;
			TargetFishInfo.m_iFishGold = UserInfo.LastTeamworkFishRes.m_iRewardGold;
			TargetFishInfo.m_iFishGoldBefore = UserInfo.LastTeamworkFishRes.m_iRewardGoldBefore;
			TargetFishInfo.m_iFishPoint = UserInfo.LastTeamworkFishRes.m_iRewardPoint;
			TargetFishInfo.m_iFishGrade = UserInfo.LastTeamworkFishRes.m_iFishGrade;

			if( UserInfo.LastTeamworkFishRes.m_fFishLengthForHP > 0.0f )
			{
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastTeamworkFishRes.m_fFishLengthForHP;
			}
			else
			{
				// for server compatible
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastTeamworkFishRes.m_fFishLength;
			}
		}
		else // normal mode
		{
			TargetFishInfo.m_strFishID = UserInfo.LastFishRes.m_strFishID;
			TargetFishInfo.m_fFishLength = UserInfo.LastFishRes.m_fFishLength;

			if( UserInfo.LastFishRes.m_fFishLengthForHP > 0.0f )
			{
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastFishRes.m_fFishLengthForHP;
			}
			else
			{
				// for server compatible
				TargetFishInfo.m_fFishLengthForHP = UserInfo.LastFishRes.m_fFishLength;
			}

			// Named mode takes its current HP from the server. ComputeTargetFishHP reads
			// m_fFishLengthForHP, so that value must be set above before the call.
			if( InGameInfo.IsNamedMode == true )
			{
				TargetFishInfo.m_fHP = UserInfo.LastFishRes.m_fFishCurHp;
			}
			else
			{
				// 물고기 체력 계산
				this.ComputeTargetFishHP();
			}
			TargetFishInfo.m_iFishExp = UserInfo.LastFishRes.m_iRewardExp;
			TargetFishInfo.m_iFishExpBefore = UserInfo.LastFishRes.m_iRewardExpBefore;
			TargetFishInfo.m_iFishPxp = UserInfo.LastFishRes.m_iRewardPxp;
			TargetFishInfo.m_iFishPxpBefore = UserInfo.LastFishRes.m_iRewardPxpBefore;
			TargetFishInfo.m_iFishGold = UserInfo.LastFishRes.m_iRewardGold;
			TargetFishInfo.m_iFishGoldBefore = UserInfo.LastFishRes.m_iRewardGoldBefore;
			TargetFishInfo.m_iFishPoint = UserInfo.LastFishRes.m_iRewardPoint;
			TargetFishInfo.m_iFishGrade = UserInfo.LastFishRes.m_iFishGrade;

			// 최근에 잡은 물고기는 여기서 설정
			this.SetMapFishData( UserInfo.LastFishRes.m_strFishID, UserInfo.LastFishRes.m_bNight );
		}

		TargetFishInfo.m_bUseGoldBooster = this.CheckUseGoldBooster();
		// The quest distance bonus is cleared when the hooked fish is the quest's fish.
		if( TargetFishInfo.m_strQuestDistFishID == TargetFishInfo.currentFish.m_strID )
		{
			TargetFishInfo.m_fQuestDistAddBonus = 0.0f;
		}

		TargetFishInfo.m_fMaxDamagePerSec = 0.0f;
		TargetFishInfo.m_fMaxDistance = 0.0f;

		return;
	}

	private void ComputeTargetFishHP()
	{
		FishData fishData = TargetFishInfo.currentFish;
		
		float fLength = TargetFishInfo.m_fFishLengthForHP;
		
		// Ellipsoid-style volume 4π/3 × half width × half height × scale. Width uses the HP length
		// and height uses the real length. With both lengths 1 and both ratios 0.1: 4.18879 × 0.05
		// × 0.1 × 5000000 ≈ 104720.
		TargetFishInfo.m_fHP = 4.1887903f
							 * ( fLength / 2.0f * fishData.m_fHalfWidthRatio )
							 * ( TargetFishInfo.m_fFishLength * fishData.m_fHalfHeightRatio )
							 * 5000000.0f;

		// Clamping keeps HP above zero even when a length or ratio is zero, and caps it at the
		// upper bound.
		TargetFishInfo.m_fHP = MathUtil.Clamp( TargetFishInfo.m_fHP,
											   0.01f,
											   4879909.0f );

		return;
	}

	/// <summary>
	/// 물고기 응답 처리
	/// </summary>
	/// <param name="res"><see cref="FishingResFish"/></param>
	private void DelegateResReqFish( FishingResFish res )
	{
		// On failure m_bCheckHooking stays false, so Execute never rolls a bite. Code -2 returns
		// to the world scene; other codes go to the first scene unless response errors are
		// suppressed.
		if ( res.IsReturnFail == true )
		{
			DebugUtil.LogError("ResponseFish: error="+ res.m_iReturnCode);

			PopupCamera.ShowProtocolErrorMsg( res, "#ErrorMsg", () =>
			{
				if( res.m_iReturnCode == -2 )
				{
					UnityScene.GoWorld();
				}
				else
				{
					if( PopupCamera.DoNotShowResponseError == false )
					{
						UnityScene.GoFirst();
					}
				}
			} );
		}
		else
		{
			DebugUtil.Log( "FishingReqFish Success" );

			// Stored for Exit's normal branch, and reused unchanged by a later retry.
			UserInfo.LastFishRes = res;

			// reflect server fakeplay
			InGameInfo.SetFightingPlay( res.m_iFightingPlay );

			// check book info
			FishBookInfo.Instance.AddCurrentMapWildFishInfo( res.m_strFishID );

			if ( res.m_bGuildBattleFish == true )
			{
				// For guild battle fish, hooking is enabled only after the sync callback runs,
				// whatever its success flag.
				GuildInfo.Battle.SyncData( res, (_bSuccess) =>
				{
					m_bCheckHooking = true;
				} );
			}
			else
			{
				m_bCheckHooking = true;
			}
		}
	}

	/// <summary>
	/// 응답데이터 회수
	/// </summary>
	///  <param name="res"><see cref="FishingResGuildGoldenTry"/></param>
	private void DelegateResGuildGoldenTry( FishingResGuildGoldenTry res )
	{
		if ( res.IsReturnFail == true )
		{
			DebugUtil.LogError("ResponseFish: error="+ res.m_iReturnCode);

			PopupCamera.ShowProtocolErrorMsg( res, "#ErrorMsg", () =>
			{
				if( res.m_iReturnCode == -2 )
				{
					UnityScene.GoWorld();
				}
				else
				{
					if( PopupCamera.DoNotShowResponseError == false )
					{
						UnityScene.GoFirst();
					}
				}
			} );
		}
		else
		{
			UserInfo.LastTeamworkFishRes = res;

			m_bCheckHooking = true;
		}
	}

	/// <summary>
	/// 응답데이터 회수
	/// </summary>
	///  <param name="res"><see cref="FishingResDungeonTry"/></param>
	private void DelegateResDungeonTry( FishingResDungeonTry res )
	{
		if ( res.IsReturnFail == true )
		{
			DebugUtil.LogError("ResponseFish: error="+ res.m_iReturnCode);

			// Code 603 shows the dungeon finish popup instead of the generic error popup.
			if( res.m_iReturnCode == 603 )
			{
				DungeonInfo.ShowFinishPopup();
			}
			else
			{
				PopupCamera.ShowProtocolErrorMsg( res, "#ErrorMsg", () =>
				{
					if( res.m_iReturnCode == -2 )
					{
						UnityScene.GoWorld();
					}
					else
					{
						if( PopupCamera.DoNotShowResponseError == false )
						{
							UnityScene.GoFirst();
						}
					}
				} );
			}
		}
		else
		{
			UserInfo.LastDungeonFishRes = res;

			m_bCheckHooking = true;
		}
	}

	/// <param name="strFishID"></param>
	/// <param name="bNightTime"></param>
	private void SetMapFishData( string strFishID, bool bNightTime )
	{
		// Only the first entry with a matching ID is applied; if none matches, TargetFishInfo is
		// left unchanged.
		foreach ( MapFishData mapFishData in MapInfo.currentMap.m_fishes )
		{
			if ( mapFishData.m_strFishID != strFishID )
			{
				continue;
			}

			TargetFishInfo.SetMapFishData( mapFishData, bNightTime );
			break;
		}
	}

	/// <summary>
	/// 아이템 사용중인지 체크
	/// </summary>
	/// <returns></returns>
	private bool CheckUseGoldBooster()
	{
		bool bResult = false;
		// Collects the boosters equipped in all six slots; the result is true if any slot holds
		// the checked ID.
		string[] aData = new string[]{
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot1 ),
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot2 ),
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot3 ),
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot4 ),
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot5 ),
			UserInfo.Instance.GetEquipBoosterID( BoosterSlotTag.Slot6 ) };

		for( int i = 0; i < aData.Length; i++ )
		{
			if( aData[i] == "bs_0002_01" )
			{
				bResult = true;
				break;
			}
		}

		return bResult;
	}

	/// <returns></returns>
	private bool IsHookingSuccess()
	{
		// The integer overload excludes the upper bound, giving 0 to 99, so each chance entry acts
		// as a percent: an entry of 30 hits on 30 of the 100 values.
		int iRand = UnityEngine.Random.Range( 0, 100 );

		if ( m_InGameProc.m_InGameCastingUI.eSuccessState == SUCCESS_STATE.Normal )
		{
			if ( iRand < WaitingProcData.nNormalBiteChance[m_iWaitingStep] )
			{
				return true;
			}
		}
		else
		{
			if ( iRand < WaitingProcData.nBiteChance[m_iWaitingStep] )
			{
				return true;
			}
		}

		return false;
	}
}
