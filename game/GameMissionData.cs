/// <summary>
/// A global mission success flag and casting distance, shared through static fields.
/// </summary>
public class GameMissionData
{
    public static bool bSuccess;
    public static float fCastingDist;
}
