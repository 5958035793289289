/// <summary>
/// Game-wide state of the popup states: the state stack and the current language.
/// </summary>
public static class Global
{
	public static GrandOpenClass _GrandOpenClass = new GrandOpenClass();

	/// <summary>
	/// The language chosen in the options, as a LANGUAGE_OPTION number.
	/// </summary>
	public static int _CURRENT_LANGUAGE_ { get { return (int)OptionInfo.eLanguage; } }

	/// <summary>
	/// Texture-font header keys, one row per language; read only while
	/// GameDefine._USE_TEXTURE_FONT_ is on, and this game has no texture-font headers, so no row
	/// is filled.
	/// </summary>
	public static string[][] _CURRENT_LANGUAGE_STRING_KEY__ = new string[(int)LANGUAGE_OPTION.null_language][];
}
