/// <summary>
/// Fixed casting force bounds, both equal to 180, and a deep-water cast ratio.
/// </summary>
public class CastingProcData
{
    // cast ability
    public static readonly float fCastForceMin = 107f + 73f;
    public static readonly float fCastForceMax = 107f + 73f;
    public static readonly float fDeepWaterCastRatio = 7f;
}
