using UnityEngine;

/// <summary>
/// Tween animation of a popup part (PopupPearlEquipSelect: the popup, its info panel and its
/// arrow), set up in the prefab.
/// </summary>
public class UITweenController : MonoBehaviour
{
}
