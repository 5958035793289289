/// <summary>
/// The client languages. The value is saved in the option file, indexes the language buttons of
/// the option pop-ups and is sent to the chat server as value + 1 (ChatUIUtil: 14 languages, 0 to 13).
/// null_language means none (no extra prohibited-chatword language).
/// </summary>
public enum LANGUAGE_OPTION
{
	EN_KO = 0,
	EN_US,
	EN_ZH_Hant,
	EN_ZH_Hans,
	EN_JP,
	EN_FR,
	EN_DE,
	EN_RU,
	EN_ES,
	EN_PR,
	EN_ID,
	EN_MY,
	EN_VN,
	EN_TH,
	null_language,
}
