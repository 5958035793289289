using UnityEngine;

/// <summary>
/// 상점 탭 버튼 종류
/// </summary>
public enum ShopV7TabButtonType{
	HIT,
	ROD,
	REEL,
	LURE,
	LINE,
	ETC,
	ALL,
	ACC,
}
