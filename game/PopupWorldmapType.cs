/*
 * Lists the two styles, Blue and Gray, for a worldmap popup.
 */
using UnityEngine;

public enum PopupWorldmapType
{
	Blue,
	Gray,
}
