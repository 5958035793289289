/*
 * Plain data holder with three public strings: id, name and icon.
 */
using UnityEngine;

public class PopupLevelUpItemInfo
{
	public string id;
	public string name;
	public string icon;
}
