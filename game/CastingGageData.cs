public class CastingGageData
{
    public static bool bIncreaseGreat = false;
    public static bool bIncreasePerfect = false;

    /// <summary>
    /// True when the cast is a success (Great, Perfect cast and so on).
    /// </summary>
    public static bool bSuccess = false;        // 캐스팅 성공유무 (Great, Perfect 캐스팅 등)
}
