/// <summary>
/// The store/platform this build is made for. The build is the Google Play (Android) one:
/// PluginInfo's bundle ids, main activity and store ids are all Google ones.
/// </summary>
public static class PluginCommonSetting
{
	public static readonly bool IsGoogle = true;
	public static readonly bool IsApple = false;
}
