/*
 * Enums for a store box kind, with Invalid as 0, and four cut directions.
 */
using UnityEngine;

public enum Box
{
	Invalid = 0,
	None,
	PackageStore,
	Shop,
	MyKit,
	GuildShop,
}

public enum CutDir
{
	LtoR,
	RtoL,
	BtoT,
	TtoB
}
