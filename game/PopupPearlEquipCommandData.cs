using UnityEngine;

// 보석창에서 보석(장비)을 장착할때 들어가는 데이터Root
public class PopupPearlEquipCommandData
{
	public EquipSocketItemInfo	pearlData	= null;	// 보석 정보
	public EquipSocketItemInfo	changeData	= null;	// 빈 슬롯이면 null, null이 아니면 교체할려는 정보이다.
	/// <summary>
	/// Both prices default to zero.
	/// </summary>
	public int					goldPrice	= 0;		// Gold 가격
	public int					cashPrice	= 0;		// Cash 가격
}
