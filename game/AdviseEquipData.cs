/*
 * Holds static rod-advice state; Reset clears only the flag, leaving m_fUnderRotAng unchanged.
 */
using UnityEngine;

/// <summary>
/// 낚싯대 전용
/// </summary>
public class AdviseEquipData
{
	public static bool  m_bAdviseRod = false;

    public static float m_fUnderRotAng = 360f;

    public static void Reset()
    {
        m_bAdviseRod = false;
    }
}
