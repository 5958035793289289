/*
 * Plain data holders: one custom NPC dialog entry and one pearl socket item.
 */
using UnityEngine;

public class CustomNpcDialogInfo
{
	public string m_strBaseTag;
	public NpcDialogUISytle m_style;
}

public class PopupPearlCaseCommandData
{
	public EquipSocketItemInfo m_PearlData;
}
