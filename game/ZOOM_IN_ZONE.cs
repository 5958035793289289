/// <summary>
/// Three zoom zone values: Inside, Outside and EnterInto, numbered 0 to 2.
/// </summary>
public enum ZOOM_IN_ZONE
{
	Inside,
	Outside,
	EnterInto
}
