/*
 * Static state for the skill practice mode. It handles the entry popup and the return to the
 * previous scene. It caches record and design-table data per skill type and tracks the current and
 * previous skill type. It also measures a distance or time record for each run. Each
 * Start*Practice method saves the current skill type into m_iCheckSkillType and starts measuring.
 * The matching End method finalizes the record only if the type is unchanged. It then locks input
 * and starts a reverse count, whose callback moves InGameSkillProc to SKILL_STATE.Reward and
 * unlocks UIManager input. While m_bUpdateRecord is true, callers poll CheckDistanceUpdate or
 * CheckTimeUpdate for the live value.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfo
{
	/// <summary>
	/// Key passed to UserInfo.GetFirstEnter. IsNew treats a null result from that lookup as "never
	/// entered".
	/// </summary>
	public const string FIRST_ENTER_KEWORD = "SkillFirstEnter";
	#region Variables
	private static PopupGoSkillPracticeCamera m_popup = null;	
	private static PopupNpcDialogCamera m_npcDialog = null;

	/// <summary>
	/// Each of these values lives in a BCrypt wrapper and is reached only through the matching
	/// property's val. SetSkillType moves the old current type into the previous type.
	/// </summary>
	private static BCryptInt __iCurrentSkillType = new BCryptInt(true);
	private static int m_iCurrentSkillType
	{
		get { return __iCurrentSkillType.val; }
		set { __iCurrentSkillType.val = value; }
	}
	private static BCryptInt __iPreviousSkillType = new BCryptInt(true);
	private static int m_iPrevSkillType
	{
		get { return __iPreviousSkillType.val; }
		set { __iPreviousSkillType.val = value; }
	}
	/// <summary>
	/// Snapshot of the skill type taken by every Start*Practice method. CheckSameMode compares it
	/// with the current type, so an End call that arrives after the type changed leaves the record
	/// untouched.
	/// </summary>
	private static BCryptInt __iCheckSkillType = new BCryptInt(true);
	private static int m_iCheckSkillType
	{
		get { return __iCheckSkillType.val; }
		set { __iCheckSkillType.val = value; }
	}
	
	/// <summary>
	/// True from a Start call until its End call. It gates the Update and End methods, so a second
	/// End call does not overwrite the final record.
	/// </summary>
	public static bool	m_bUpdateRecord = false;
	private static BCryptFloat __fPrevBestRecord = new BCryptFloat(true);
	public static float m_fPrevBestRecord
	{
		get { return __fPrevBestRecord.val; }
		set { __fPrevBestRecord.val = value; }
	}
	private static BCryptFloat __fRecord = new BCryptFloat(true);
	public static float m_fRecord
	{
		get { return __fRecord.val; }
		set { __fRecord.val = value; }
	}
	private static BCryptBool __bComplete = new BCryptBool(true);
	public static bool m_bComplete
	{ 
		get { return __bComplete.val; }
		set { __bComplete.val = value; }
	}
	private static BCryptBool __bIsNewRecord = new BCryptBool(true);
	public static bool m_bIsNewRecord
	{
		get { return __bIsNewRecord.val; }
		set { __bIsNewRecord.val = value; }
	}
	public static string m_strShowWinMessage = string.Empty;
	/// <summary>
	/// Virtual fish distance at the start. The record is this value minus the current distance: for
	/// example, a start of 30 and a current distance of 12 gives 18.
	/// </summary>
	private static BCryptFloat __m_fStartDist = new BCryptFloat(true);
	private static float m_fStartDist
	{
		get { return __m_fStartDist.val; }
		set { __m_fStartDist.val = value; }
	}
	/// <summary>
	/// Start time kept as the text of DateTime.Now.Ticks. GetStartTime parses it back.
	/// </summary>
	private static BCryptString __m_strStartTime = new BCryptString(true);
	private static string m_strStartTime
	{
		get { return __m_strStartTime.val; }
		set { __m_strStartTime.val = value; }
	}
	/// <summary>
	/// Seconds accumulated before the current start point. PausePractice adds to it, and
	/// CheckTimeStart zeroes it only when no measurement is running.
	/// </summary>
	private static BCryptFloat __m_fPlayTime = new BCryptFloat(true);
	private static float m_fPlayTime
	{
		get { return __m_fPlayTime.val; }
		set { __m_fPlayTime.val = value; }
	}

	/// <summary>
	/// Both caches are keyed by skill type. GetRecordData inserts a placeholder when a key is
	/// missing, while GetTableData returns a default without storing it.
	/// </summary>
	private static Dictionary<int, SkillPracticeRecordData> m_dicRecordData = new Dictionary<int, SkillPracticeRecordData>();
	private static Dictionary<int, SkillPracticeDesignTableData> m_dicTableData = new Dictionary<int, SkillPracticeDesignTableData>();

	/// <summary>
	/// Set by SetEscapeScene, read once by EscapeScene, then cleared.
	/// </summary>
	private static string m_strEscapeScene = string.Empty;
	#endregion

	#region Show Popup
	/// <summary>
	/// 스킬 연습 입장 팝업
	/// </summary>
	public static void ShowEntrywayCamera()
	{
		// The popup is created on first use and reused afterwards. The delegate is reassigned on
		// every call, so only one handler is attached.
		if (m_popup == null)
		{
			m_popup = PopupGoSkillPracticeCamera.Instantiate();
		}
		// The callback hides the popup for either answer. On yes, it shows the loading screen at
		// progress 0 before switching scenes.
		m_popup.m_delegateCommand = delegate(PopupGoSkillPracticeCamera _popup, bool yes)
		{
			m_popup.Hide();

			if (yes)
			{
				LoadingCamera.BringIn(true);
				LoadingCamera.UpdateProgress(0.0f);
				UnityScene.GoSkillPractice();	
			}
		};
		m_popup.Show();	
	}
	#endregion

	public static void SetEscapeScene(string strEscapeScene)
	{
		m_strEscapeScene = strEscapeScene;	
	}
	/// <summary>
	/// True only when today's mission type is 23 or 99 and that mission is not yet complete.
	/// </summary>
	private static bool IsSkillMission()
	{
		int skillMissionTemp = DailyMissionEventInfo.Instance.GetTodayMissionType();
		
		if( skillMissionTemp == 23||skillMissionTemp == 99)
		{
			if( DailyMissionEventInfo.Instance.IsTodayMissionComplete() == false )
				return true;
		}		
		return false;
	}
	/// <summary>
	/// 스킬 연습 시작 전 씬으로 복귀
	/// </summary>
	public static void EscapeScene()
	{
		// Goes to the main scene when such a mission is pending or when the entry came from
		// "MainTitleScene". Otherwise it goes to the world map, reset to page 0.
		if( IsSkillMission() == true || m_strEscapeScene == "MainTitleScene" )
			UnityScene.GoMain();
		else
		{
			WorldMapData.nSelMapPage = 0;
			UnityScene.GoWorld();
		}

		// Clearing the stored scene means a later EscapeScene call without a new SetEscapeScene
		// takes the world-map branch, unless the mission check applies.
		SetEscapeScene(string.Empty);
	}

	#region Recycled
	public static bool IsNew()
	{
		return UserInfo.GetFirstEnter(FIRST_ENTER_KEWORD) == null;
	}
	public static void Clear()
	{
		// Empties both caches and resets the current and previous type to 0. Record values and
		// m_iCheckSkillType are left as they are.
		m_dicRecordData.Clear();
		m_dicTableData.Clear();
		m_iCurrentSkillType = 0;
		m_iPrevSkillType = 0;
	}
	
	/// <summary>
	/// 스파 캐릭웹 연동 후에 서버에서 달아준 레코드 정보 세팅 
	/// </summary>
	public static void SetRecordData(int skillType, SkillPracticeRecordData recordData)
	{
		// A duplicate key is logged as an error and then overwritten, so the last value set wins.
		if (!m_dicRecordData.ContainsKey(skillType))
		{
			m_dicRecordData.Add(skillType, recordData);
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("SkillPracticeRecordData already set. skillType=" + skillType);
			}
			m_dicRecordData[skillType] = recordData;
		}
	}

	/// <summary>
	/// 스파 캐릭웹 연동 후에 서버에서 달아준 레코드 정보 rawData
	/// </summary>
	public static SkillPracticeRecordData GetRecordData(int skillType)
	{
		// For a missing key, a placeholder with record and all rewards set to -1 is built and
		// cached. Later calls therefore return that same object, and a later SetRecordData for
		// this type takes the "already set" branch.
		if (m_dicRecordData.ContainsKey(skillType))
		{
			return m_dicRecordData[skillType];
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("SkillPracticeRecordData is not available for " + skillType);
			}
			SkillPracticeRecordData recordData = new SkillPracticeRecordData();
			recordData.m_nUserUID = UserInfo.UserUID;
			recordData.m_iSkillType = skillType;
			recordData.m_fRecord = -1.0f;
			recordData.m_iRewardGold = -1;
			recordData.m_iRewardSilver = -1;
			recordData.m_iRewardBronze = -1;
			m_dicRecordData.Add(skillType, recordData);
			return recordData;
		}
	}
	
	/// <summary>
	/// 안드로이드 설계데이터에 세팅된 정보 세팅
	/// </summary>
	public static void SetTableData(int skillType, SkillPracticeDesignTableData tableData)
	{
		if (!m_dicTableData.ContainsKey(skillType))
		{
			m_dicTableData.Add(skillType, tableData);
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("SkillPracticeDesignTableData already set. skillType=" + skillType);
			}
			m_dicTableData[skillType] = tableData;
		}
	}

	/// <summary>
	/// 넘어온 스파링 NPC 데이터 rawInfo
	/// </summary>
	public static SkillPracticeDesignTableData GetTableData(int skillType)
	{
		// A missing key yields a fresh default on every call, and it is never added to the cache.
		// That default uses NPC "NPC01" for all three tiers, zero rewards and thresholds, and
		// value type 1.
		if (m_dicTableData.ContainsKey(skillType))
		{
			return m_dicTableData[skillType];
		}
		else
		{
			if (D.L)
			{
				Debug.LogError("SkillPracticeDesignTableData is not available for " + skillType);
			}
			SkillPracticeDesignTableData tableData = new SkillPracticeDesignTableData();
			tableData.m_strBronzeNPC = "NPC01";
			tableData.m_iBronzeRewardCount = 0;
			tableData.m_strBronzeRewardItemID = string.Empty;
			tableData.m_fBronzeValue = 0.0f;
			
			tableData.m_strSilverNPC = "NPC01";
			tableData.m_iSilverRewardCount = 0;
			tableData.m_strSilverRewardItemID = string.Empty;
			tableData.m_fSilverValue = 0.0f;
			
			tableData.m_strGoldNPC = "NPC01";
			tableData.m_iGoldRewardCount = 0;
			tableData.m_strGoldRewardItemID = string.Empty;
			tableData.m_fGoldValue = 0.0f;
			
			tableData.m_iSkillType = skillType;
			tableData.m_iValueType = 1;
			return tableData;
		}
	}

	/// <summary>
	/// 스킬 타입 설정
	/// </summary>
	/// <param name="iSkillType">적용할 스킬 타입</param>
	public static void SetSkillType(int iSkillType)
	{
		// Setting the same type again is ignored, which keeps the previous type intact. For
		// example, 1 then 3 gives previous 1 and current 3; setting 3 again leaves previous at 1.
		if (m_iCurrentSkillType == iSkillType)
		{
			if (D.L)
			{
				Debug.LogWarning("Same type." + iSkillType);
			}
			return;
			
		}
		m_iPrevSkillType = m_iCurrentSkillType;
		m_iCurrentSkillType = iSkillType;
	}

	/// <summary>
	/// 스킬 타입을 반환한다.
	/// 스킬 타입이라 함은 1,2,3,4를 가리킨다.
	/// </summary>
	/// <returns>스킬 타입.</returns>
	public static int GetCurrSkillType()
	{
		return m_iCurrentSkillType;
	}
	#endregion

	#region Calculate
	public static void ResetRecord()
	{
		// Stops any running measurement and zeroes the record, the start distance and the
		// accumulated play time. The start time text becomes empty.
		m_fStartDist = 0.0f;
		m_fRecord = 0.0f;
		m_strStartTime = string.Empty;
		m_fPlayTime = 0.0f;
		m_bUpdateRecord = false;
	}
	/// <summary>
	/// There is no guard here, so a second start overwrites the start distance with the current
	/// one.
	/// </summary>
	private static void CheckDistanceStart()
	{
		m_bUpdateRecord = true;
		m_fStartDist = TargetFishInfo.m_fVirtualDist;
	}
	
	/// <summary>
	/// 실시간 기록 갱신
	/// </summary>
	public static void CheckDistanceUpdate()
	{
		if( !m_bUpdateRecord )
			return;

		// The live value is clamped at 0. For example, a start of 30 and a current distance of 35
		// shows 0 instead of -5.
		m_fRecord = Mathf.Max(0, m_fStartDist - TargetFishInfo.m_fVirtualDist);
	}
	
	/// <summary>
	/// 최종 기록 저장
	/// </summary>
	private static void CheckDistanceEnd()
	{
		if( !m_bUpdateRecord )
			return;

		m_bUpdateRecord = false;
		// Unlike the live update, this final value is not clamped, so it can be negative.
		m_fRecord = m_fStartDist - TargetFishInfo.m_fVirtualDist;
		
		if (D.L)
		{
			Debug.LogError("Result distance : " + m_fRecord + ", Start Dist : "+ m_fStartDist + ", End Dist : " + TargetFishInfo.m_fVirtualDist);
		}
	}

	
	private static void CheckTimeStart()
	{
		// Accumulated seconds are kept if a measurement is already running; only the start point
		// moves.
		if (!m_bUpdateRecord)
		{
			m_fPlayTime = 0.0f;
		}
		
		m_bUpdateRecord = true;
		// The start time is stored as text in ticks and read back with GetStartTime. The stored format has
		// to round-trip through that reader.
		m_strStartTime = System.DateTime.Now.Ticks.ToString();
	}

	private static System.DateTime GetStartTime()
	{
		long lTicks;
		// Tick text is parsed first. Text that is not a number, such as the empty string left by
		// ResetRecord, falls through to UnityUtil.SafeDateParse.
		if (long.TryParse(m_strStartTime, out lTicks))
			return new System.DateTime(lTicks);
		return UnityUtil.SafeDateParse(m_strStartTime);
	}

	/// <summary>
	/// 실시간 기록 갱신
	/// </summary>
	public static void CheckTimeUpdate()
	{
		if( !m_bUpdateRecord )
			return;

		System.DateTime dtStart = GetStartTime();

		// Elapsed seconds since the start point are added to the accumulated time. For example,
		// 4.0 accumulated plus 2.5 elapsed gives a record of 6.5.
		float fCurrTime = (float)(System.DateTime.Now - dtStart).TotalSeconds;
		m_fRecord = m_fPlayTime + fCurrTime;
	}
	
	private static void CheckTimeEnd()
	{
		if( !m_bUpdateRecord )
			return;

		m_bUpdateRecord = false;
		System.DateTime dtStart = GetStartTime();

		float fCurrTime = (float)(System.DateTime.Now - dtStart).TotalSeconds;
		m_fRecord = m_fPlayTime + fCurrTime;
		// Clamped at 0 in case DateTime.Now reads earlier than the stored start.
		m_fRecord = Mathf.Max(0, m_fRecord);
	}

	private static bool CheckSameMode()
	{
		return m_iCurrentSkillType == m_iCheckSkillType;
	}
	#endregion

	#region InGame
	public static void ShowYankingModeGuide()
	{
		SkillPanelManager.Instance.m_InGameMiniMsg.BringIn();
	}
	
	public static void HideYankingModeGuide(float fDelay)
	{
		SkillPanelManager.Instance.m_InGameMiniMsg.DismissAllPanel(fDelay);
	}
	
	public static void StartYankingPractice()
	{
		if (D.L) Debug.Log("StartYankingPractice");
		
		// Snapshot used later by EndYankingPracticeSuccess through CheckSameMode.
		m_iCheckSkillType = m_iCurrentSkillType;		
		CheckDistanceStart();
	}

	public static void EndYankingPracticeSuccess()
	{
		// On a type mismatch, the method returns before finalizing the record or locking input.
		if (!CheckSameMode())
		{
			if (D.L) Debug.LogWarning("!CheckSameMode() m_iCurrentSkillType : " + m_iCurrentSkillType + ", prev type : " + m_iCheckSkillType);
			return;
		}
		
		if (D.L) Debug.Log("EndYankingPractice");

		CheckDistanceEnd();
		
		// Both InGameData.bInputLock and UIManager input are locked here. The counting callback
		// unlocks only UIManager.
		InGameData.bInputLock = true;
		UIManager.SafeLockInput();
		//발사 카운팅이 끝나면 피니쉬 함수 실행 및 발사 완료.
		Singleton<InGameSkillProc>.Instance.m_CountingObject.StartReverseCounting(delegate()
		{
			// ChangeSkillState(SKILL_STATE.Reward);으로 리턴하면, 2.5초 멈추고 나감.
			Singleton<InGameSkillProc>.Instance.ChangeSkillState(SKILL_STATE.Reward);
			UIManager.SafeUnlockInput();
		});
	}
	
	/// <summary>
	/// The fail path skips CheckSameMode and CheckDistanceEnd. m_bUpdateRecord stays true, and
	/// m_fRecord keeps the last clamped value from CheckDistanceUpdate.
	/// </summary>
	public static void EndYankingPracticeFail()
	{
		InGameData.bInputLock = true;
		UIManager.SafeLockInput();
		//발사 카운팅이 끝나면 피니쉬 함수 실행 및 발사 완료.
		Singleton<InGameSkillProc>.Instance.m_CountingObject.StartReverseCounting(delegate()
		{
			// ChangeSkillState(SKILL_STATE.Reward);으로 리턴하면, 2.5초 멈추고 나감.
			Singleton<InGameSkillProc>.Instance.ChangeSkillState(SKILL_STATE.Reward);
			UIManager.SafeUnlockInput();
		});
	}

	public static void StartTensionPractice()
	{
		if (D.L) Debug.Log("StartTensionPractice");

		// Snapshot of the type before starting the time-based measurement.
		m_iCheckSkillType = m_iCurrentSkillType;		
		CheckTimeStart();
	}

	public static void EndTensionPractice()
	{
		if (!CheckSameMode())
		{
			return;
		}
		
		if (D.L) Debug.Log("EndTensionPractice");

		// The final time is computed before input is locked and counting begins.
		CheckTimeEnd();

		InGameData.bInputLock = true;
		UIManager.SafeLockInput();
		//발사 카운팅이 끝나면 피니쉬 함수 실행 및 발사 완료.
		Singleton<InGameSkillProc>.Instance.m_CountingObject.StartReverseCounting(delegate()
		{
			// ChangeSkillState(SKILL_STATE.Reward);으로 리턴하면, 2.5초 멈추고 나감.
			Singleton<InGameSkillProc>.Instance.ChangeSkillState(SKILL_STATE.Reward);
			UIManager.SafeUnlockInput();
		});
	}

	public static void StartPowerSkillPractice()
	{
		if (D.L) Debug.Log("StartPowerSkillPractice");

		// Distance-based measurement, as in StartYankingPractice.
		m_iCheckSkillType = m_iCurrentSkillType;
		CheckDistanceStart();
	}
	
	public static void EndPowerSkillPractice()
	{
		if (!CheckSameMode())
		{
			return;
		}
		
		if (D.L) Debug.Log("EndPowerSkillPractice");

		CheckDistanceEnd();
		
		InGameData.bInputLock = true;
		UIManager.SafeLockInput();
		//발사 카운팅이 끝나면 피니쉬 함수 실행 및 발사 완료.
		Singleton<InGameSkillProc>.Instance.m_CountingObject.StartReverseCounting(delegate()
		{
			// ChangeSkillState(SKILL_STATE.Reward);으로 리턴하면, 2.5초 멈추고 나감.
			Singleton<InGameSkillProc>.Instance.ChangeSkillState(SKILL_STATE.Reward);
			UIManager.SafeUnlockInput();
		});
	}

	public static void StartFreeStylePractice()
	{
		if (D.L) Debug.Log("StartFreeStylePractice");

		m_iCheckSkillType = m_iCurrentSkillType;
		CheckTimeStart();
	}

	/// <summary>
	/// Finalizes the time record only; there is no input lock and no reverse count.
	/// </summary>
	public static void EndFreeStylePractice()
	{
		if (!CheckSameMode())
		{
			return;
		}
		
		if (D.L) Debug.Log("EndFreeStylePractice");

		CheckTimeEnd();
	}

	/// <summary>
	/// 스파이크,급감기 중에 팝업등으로 입력이 계속 되어 있어야만 하는 경우가 있으면 일시 정지해준다.
	/// </summary>
	public static void PausePractice()
	{
		// Accumulates elapsed seconds only for skill types 2 and 4; other types are left
		// unchanged.
		if (m_iCurrentSkillType == 2
		    || m_iCurrentSkillType == 4)
		{
			System.DateTime dtStart = GetStartTime();
			
			float fCurrTime = (float)(System.DateTime.Now - dtStart).TotalSeconds;
			m_fPlayTime += fCurrTime;
		}
	}
	#endregion
}
