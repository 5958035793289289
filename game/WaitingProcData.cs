/// <summary>
/// Fixed waiting times in seconds and bite chances in percent, with three entries per array and a
/// separate set for normal bait.
/// </summary>
public class WaitingProcData
{
    public static readonly float[] fWaitingTime = new float[] { 3f, 4f, 5f };      // [sec]
    public static readonly int[] nBiteChance = new int[] { 0, 70, 100 };     // [%]

    // bait ability
    public static readonly float[] fNormalWaitingTime = new float[] { 5.5f, 6f, 7f };      // [sec]
    public static readonly int[] nNormalBiteChance = new int[] { 70, 70, 100 };     // [%]
}
