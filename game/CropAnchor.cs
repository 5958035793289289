/*
 * Anchor choices for cropping: left, right, center, top or bottom.
 */
using UnityEngine;

public enum CropAnchor
{
	Left,
	Right,
	Center,
	Top,
	Bottom,
}
