/// <summary>
/// The camera tagged SecondCamera: the sub camera that follows the main camera into its own
/// render texture.
/// </summary>
public class SecondCamObject : SubCamObject
{
}
