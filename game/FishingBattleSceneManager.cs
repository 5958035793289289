using UnityEngine;

public class FishingBattleSceneManager : MonoBehaviour {
	public static FishingBattleSceneManager Instance;

	public PopupFishingBattleCamera m_popup;

	void Awake() {
		// Only one instance is kept; OnDestroy clears it so no stale reference remains after the
		// scene unloads.
		Instance = this;

		// 게임 나가기 체크 오브젝트 활성화.
		AppQuitCheckObject.On();
	}

	void Start() {
		// The callback is assigned before Show so it is in place when the popup finishes showing.
		m_popup.m_delShowAfter = delegate() 
		{
			// 로딩씬이 표시 중이면 진행률을 완료로 갱신한다.
			if(LoadingCamera.IsShow) LoadingCamera.UpdateProgress(1f);
		};

		m_popup.Show();
	}

	public void OnSceneEscape() {
		if(D.L) Debug.Log("OnEscape");
		m_popup.OnEscape();
	}

	void OnDestroy() {
		Instance = null;
	}
}
