using UnityEngine;

/// <summary>
/// 전투 플레이 유형 상수
/// </summary>
public class FightingPlay
{
	/// <summary>
	/// Play-type values; they match by number, so keep them unchanged.
	/// </summary>
	public const int Normal = 0;
	public const int Named = 1;
	public const int God = 2;
} // end FightingPlay
