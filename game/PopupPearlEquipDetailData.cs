using UnityEngine;

/// <summary>
/// What the pearl detail state ("STATE_POPUP_PEARLEQUIP_DETAIL") shows for one pearl: the item,
/// its grade, star tint and count, and the HP, attack and defence rates scaled by 10000.
/// </summary>
public class PopupPearlEquipDetailData
{
	public EquipSocketItemInfo			eqItem;
	public string						strItemID;
	public int							iLevel;
	public PEARL_EQUIP_DETAIL_STATE		eState;
	public int							iGrade;
	public Color						clrObjective;
	public ItemGrade					eObjType;
	public int							iStarCnt;
	public long							nSocketUID;
	public bool							bFavorite;
	public bool							IsCollection;
	public int							iHPVALUE;
	public int							iATVALUE;
	public int							iDFVALUE;
}
