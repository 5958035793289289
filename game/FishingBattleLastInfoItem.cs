/*
 * Shows one line of last-battle info with its date. InitForGuest instead shows the empty-info key,
 * clears the date and greys the text.
 */
using UnityEngine;

public class FishingBattleLastInfoItem : MonoBehaviour {
	public SpriteText m_textLastInfo;
	public SpriteText m_textDate;

	void Start() {
	}

	void Update() {
	}

	public void Init(string strLastInfo, string strDate) {
		m_textLastInfo.LocalizedText = strLastInfo;
		m_textDate.Text = strDate;
	}

	public void InitForGuest() {
		m_textLastInfo.LocalizedText = "#BattleLastInfoEmpty";
		m_textDate.Text = string.Empty;

		Color colorText = new Color(0.8f, 0.8f, 0.8f, 1f);
		m_textLastInfo.Color = colorText;
	}
}
