using UnityEngine;

/// <summary>
/// Class of world map procedure, State Pattern가 적용된 FiSM Class. 게임이 진행되는 상태를 처리
/// </summary>
public sealed class WorldMapProc : FSMState<SceneProcedure>
{
	// to control sound
	public SoundObject m_SoundObject;

	/// <summary>
	/// Constructor of WorldMapProc.
	/// </summary>
	public WorldMapProc()
	{
		return;
	}

	/// <summary>
	/// Enter. DoLife()가 호출되기 전에 한 번만 호출된다.
	/// </summary>
	public override void Enter( SceneProcedure SceneProc )
	{
		// Logging runs only when D.L is true.
		if( D.L )
		{
			Debug.Log( "WorldMapProc Enter");
		}
		// Init only logs, so entering this state has no side effects beyond logging.
		this.Init();
	}

	public override void Execute( SceneProcedure SceneProc )
	{
		return;
	}

	/// <summary>
	/// Exit. State가 종료되기 전에 한 번만 호출된다.
	/// </summary>
	public override void Exit( SceneProcedure SceneProc )
	{		
		if( D.L )
		{
			Debug.Log( "WorldMapProc Exit");
		}
	}

	/// <summary>
	/// to initialize of this state
	/// </summary>
	private void Init()
	{
		if( D.L )
		{
			Debug.Log( "WorldMapProc Enter");
		}
	}
}
