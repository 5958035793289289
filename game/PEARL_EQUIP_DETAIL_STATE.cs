/// <summary>
/// What the pearl detail popup is opened for; EQUIP shows a pearl picked to be equipped.
/// </summary>
public enum PEARL_EQUIP_DETAIL_STATE
{
	EQUIP,
}
