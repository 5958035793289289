/// <summary>
/// Topbar categories Normal and Guild; Max is 2, their count.
/// </summary>
public enum TopbarUICategory
{
	Normal,
	Guild,
	Max
}
