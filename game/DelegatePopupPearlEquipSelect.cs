using UnityEngine;

/// <summary>
/// Result handler of the pearl equip select popup (PopupPearlEquipSelect.OnPopupPickerResult), in
/// the same form as the detail state's result it passes on.
/// </summary>
public delegate void DelegatePopupPearlEquipSelect(RESULT eResult, GameObject objEquipItem);
