using UnityEngine;

/// <summary>
/// The social network shortcut buttons of the main title. Init shows a button only for a network
/// whose page address came with the login reply (UserInfo.SocialNetworkShortcutData); a click
/// opens that page.
/// </summary>
public class SocialNetworkShortcutPanel : MonoBehaviour
{
	const string TYPE_FACEBOOK = "facebook";
	const string TYPE_NAVER = "naver";

	public UIButton m_btnFB;
	public UIButton m_btnNaver;

	public void Init()
	{
		m_btnFB.gameObject.SetActive(!string.IsNullOrEmpty(UserInfo.SocialNetworkShortcutData.GetURL(TYPE_FACEBOOK)));
		m_btnNaver.gameObject.SetActive(!string.IsNullOrEmpty(UserInfo.SocialNetworkShortcutData.GetURL(TYPE_NAVER)));
	}

	public void OnClickFB()
	{
		Open(TYPE_FACEBOOK);
	}

	public void OnClickNaver()
	{
		Open(TYPE_NAVER);
	}

	void Open(string strType)
	{
		string strURL = UserInfo.SocialNetworkShortcutData.GetURL(strType);
		if (string.IsNullOrEmpty(strURL))
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginInfo.OpenURL(strURL);
	}
}
