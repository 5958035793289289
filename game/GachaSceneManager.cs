using UnityEngine;

public class GachaSceneManager : MonoBehaviour
{
	public static GachaSceneManager	Instance;

	// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		SoundManager.Instance.PlayBGM();

		SReqCheckLive sendCommand = new SReqCheckLive();
		sendCommand.where = "gacha";
		PhpManager.Instance.SendSimple(sendCommand, ( bool success, SResCheckLive res )=>
		{
		} );


		// Gacha keyInfo Load
		Gacha3dBoxCamera.Instance.Init();
	}

	// Update is called once per frame
	void Update () {
		PopupPriorityManager.Update();
	}
	
	void OnDestroy()
	{
		// The key guide arrow state is reset when the scene is torn down.
		EventInfo.InitGachaKeyArrow();
		Instance = null;
	}

	/// <summary>
	/// On Scene Escape.
	/// 씬 도중 종료되는 뒤로가기 버튼을 눌러도 ExitGacha 를 통과하여 게삼함.
	/// </summary>
	public void OnSceneEscape()
	{
		if (D.L) { Debug.Log(("GachaScene Escape")); }

		GachaV2UICamera.Instance.OnGachaExit();
	}
}
