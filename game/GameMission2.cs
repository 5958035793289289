/*
 * Drives a mission panel through a small state machine in which each frame runs the handler for
 * the current state. States are set from outside through SetMissionState. Present rolls a casting
 * distance, fills in the text and moves to Idle by itself. Fail waits one second and then moves to
 * Complete, which dismisses the panel.
 */
using UnityEngine;

public class GameMission2 : MonoBehaviour
{
	// Datas.
	public UIPanel		m_panelGameMission;
	public SpriteText	m_textTitle;
	public SpriteText	m_textContents;

	private		float				m_fAccumTime;
	private		GAME_MISSION_STATE	m_eMissionState;
	private		GameMissionFunc[]	m_delGameMissionFunc;

	void Start()
	{
		// Init resets the state to Invalid, so a SetMissionState call made before Start is
		// overwritten.
		Init();
	}
	
	// Update is called once per frame
	void Update()
	{
		// Invalid and any other state ordered before Idle run no handler.
		if( m_eMissionState < GAME_MISSION_STATE.Idle )
			return;

		// The handler is picked by the state's integer value, so the array order in Init must
		// match the enum order.
		m_delGameMissionFunc[ (int)m_eMissionState ]();
	}

	private void Init()
	{
		m_fAccumTime		= 0.0f;
		m_eMissionState		= GAME_MISSION_STATE.Invalid;
		m_delGameMissionFunc= new GameMissionFunc[5]{ UpdateIdle, UpdatePresent, UpdateSuccess, UpdateFail, UpdateComplete };
	}

	// Func.
	// 외부에서 제어 가능하도록 유지.
	public void SetMissionState( GAME_MISSION_STATE eState )
	{
		m_eMissionState = eState;
	}

	void UpdateIdle()
	{
	}

	void UpdatePresent()
	{
		// The timer is zeroed only here and in Init, so Fail's one-second wait counts from the
		// last Present or from startup.
		m_fAccumTime = 0.0f;

		// 캐스팅, 타이틀/컨텐츠 설정.
		m_textTitle.Text = "Mission";
		float fDist = Random.Range( MapInfo.currentMap.m_fDistanceBonusMin, MapInfo.currentMap.m_fDistanceBonusMax );
		// The distance is rounded down, for example 123.7 becomes 123.
		GameMissionData.fCastingDist = Mathf.Floor( fDist );
		string strDist = Localization.GetLengthOfLineDistance( GameMissionData.fCastingDist );
		Localization.SetSpriteText( m_textContents, "#CastingMission", new object[]{ strDist } );

		m_panelGameMission.BringIn();

		// 별도의 코드상 제어 없이 Idle 전환.
		m_eMissionState = GAME_MISSION_STATE.Idle;
	}

	void UpdateSuccess()
	{
		// These texts are set again on every frame while the state stays Success.
		Localization.SetSpriteText( m_textTitle, "#Success", new object[0] );
		Localization.SetSpriteText( m_textContents, "#GameMissionReward", new object[0] );
	}
	
	void UpdateFail()
	{
		m_fAccumTime += Time.deltaTime;
		if( m_fAccumTime < 1.0f )
			return;

		m_eMissionState = GAME_MISSION_STATE.Complete;
	}

	void UpdateComplete()
	{
		// Dismiss is called again on every frame until the state changes.
		m_panelGameMission.Dismiss();
	}
}
