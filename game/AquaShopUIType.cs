/*
 * Enum of aqua shop UI types: Invalid is -1, followed by Buy and SoldOut.
 */
using UnityEngine;

public enum AquaShopUIType {
	Invalid = -1,
	Buy = 0,
	SoldOut,
}
