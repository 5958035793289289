/// <summary>
/// Two camera types: Search_filter at 0 and Guild_modify at 1.
/// </summary>
public enum SearchFilterCameraType
{
	Search_filter,
	Guild_modify
}
