using UnityEngine;

/// <summary>
/// Enchant 진행 UI flash 상태
/// </summary>
public enum BUFF_FLASH_STATE {
	Idle = 0,
	FlashStart,
	FlashEnd,
}
