using UnityEngine;

public class DebugUtil
{
    public static void Log(params object[] objs)
    {
#if ENABLE_DEBUG
        UnityEngine.Debug.Log(StringUtil.String(objs));
#endif
    }

    public static void LogWarning(params object[] objs)
    {
#if ENABLE_DEBUG
        UnityEngine.Debug.LogWarning(StringUtil.String(objs));
#endif
    }

    public static void LogError(params object[] objs)
    {
#if ENABLE_DEBUG
        UnityEngine.Debug.LogError(StringUtil.String(objs));
#endif
    }
}
