public class EquipData
{
    /* real world unit value range */
    public static readonly float fSecPowerMin = 0.0198f;
    public static readonly float fSecPowerMax = 54221f;
    // 단위가 다를수있으니 체크 TargetRodInfo, TargetReelInfo 함수에서 처리해줌
    public static readonly float fGearRatioMin = 0.001f;
    public static readonly float fGearRatioMax = 0.005f;
    /// <summary>
    /// The inverse gear ratio has its own range and is not simply 1/x of the min and max above.
    /// </summary>
    public static readonly float fInvGearRatioMin = 0.1f;
    public static readonly float fInvGearRatioMax = 3f;


    /* related Tension */
    public static readonly float fTensionConst = 5f;
    public static readonly float fGroggyMaxTensionConst = 0.17f;	// F4, F2 충돌 시 최대 장력 상수
    public static readonly float fGroggyMinTensionConst = 0.01f;		// F4, F2 충돌 시 최소 장력 상수
    public static readonly float F1MaxTensionConst = 0.19f;				// F1, F2 충돌 시 최대 장력 상수
    public static readonly float F1MinTensionConst = 0.01f;				// F1, F2 충돌 시 최소 장력 상수
}
