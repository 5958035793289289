/// <summary>
/// Build switches of the UI.
/// </summary>
public static class GameDefine
{
	/// <summary>
	/// Whether popup titles are texture-font meshes (FontMesh); this game draws them as SpriteText.
	/// </summary>
	public const bool _USE_TEXTURE_FONT_ = false;
}
