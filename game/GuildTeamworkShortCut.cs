using UnityEngine;

/// <summary>
/// 팀전 바로가기 컴포넌트
/// </summary>
public class GuildTeamworkShortCut : MonoBehaviour {

	public SpriteText m_textChestName;			// 보물창 이름
	public SpriteText m_textNotice;				// 안내 문구
	public UIButton m_btnGoTeamwork;			// 팀전 입장 버튼

	// Use this for initialization
	void Start() {
	}
	
	// Update is called once per frame
	void Update() {
	}

	public void Init() {
		m_textNotice.LocalizedText = "#GuildTeamworkSimpleNotice";

		m_btnGoTeamwork.LocalizedText = "#TeamworkShortCutBtn";
		// The button calls OnGoTeamwork by name, so renaming that method silently breaks the
		// button.
		m_btnGoTeamwork.scriptWithMethodToInvoke = this;
		m_btnGoTeamwork.methodToInvoke = "OnGoTeamwork";
	}

	public void UpdateText() {
		m_textChestName.LocalizedText = GuildInfo.ChestName;
	}

	void OnGoTeamwork() {
		// Only IsEnterGolden allows entering the game; otherwise the fail popup is shown and
		// nothing starts.
		if( GuildTeamworkInfo.IsEnterGolden ) {
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonGoFishing );
			GuildInfo.Teamwork.GoGame();
		} else {
			SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
			GuildTeamworkInfo.ShowEnterFailPopup();
		}
	}
}
