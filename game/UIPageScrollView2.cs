using UnityEngine;

/// <summary>
/// Paged scroll view of a popup's item list (PopupPearlEquipSelect.m_PageScrollView), set up in the
/// prefab.
/// </summary>
public class UIPageScrollView2 : MonoBehaviour
{
}
