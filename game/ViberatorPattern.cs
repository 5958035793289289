/// <summary>
/// Vibration pattern of a cast: a short pause, then the line running out in three shortening
/// pulses (pause and pulse lengths in milliseconds, alternating).
/// </summary>
public static class ViberatorPattern
{
	public static long[] GetVibePattern()
	{
		return new long[] { 0, 300, 100, 200, 100, 100 };
	}
}
