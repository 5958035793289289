/*
 * Wraps a JSON object for key lookup, sends logging, toast messages and installed-app checks to an
 * Android Java plugin, and provides bit-flag and string helpers. Every plugin call goes through
 * the lazily built AndroidJava object and catches any exception, logging a Unity warning and
 * returning a default result instead. The bit helpers treat a uint as 32 flags indexed 0 to 31.
 * The fish-mode functions cast each MU_FISHMODE value to its bit index, so a set of modes is held
 * in one uint and tested through masks built from those indices.
 */
using System;
using UnityEngine;


/// <summary>
/// Holds a JSONObject, and the indexer forwards key lookups straight to it.
/// </summary>
public class ModJsonValue
{
    public JSONObject m_json;
    public JSONObject this[string key]
    {
        get
        {
            return m_json[key];
        }
    }

    /// <summary>
    /// Parses the given text into a new JSONObject; the raw-object constructor below wraps an
    /// existing one instead.
    /// </summary>
    public ModJsonValue(string text)
    {
        m_json = new JSONObject(text);
    }

    public ModJsonValue(JSONObject json)
    {
        m_json = json;
    }
}


public static class ModUtil
{
    /// <summary>
    /// Each value doubles as a bit index for FishModeSet and FishModeCheck, so values must stay
    /// within 0 to 31 to have any effect.
    /// </summary>
    public enum MU_FISHMODE                         // Fish mode flag
    {
        GAME_NORMAL         = 0,
        TUTORIAL_FISH       = 1,
        MAP_FISH            = 2,
        WILD_FISH           = 3,
        GOD_FISH            = 4,
        RELAY_FISH          = 5,
        TOURNAMENT_FISH     = 6,
        BOSS_FISH           = 7,
        SPECIAL_FISH        = 8,
        LARGE_FISH          = 9,
        BIG_FISH            = 10,
        NEW_FISH            = 11
    }


    private static AndroidJavaObject mu_JavaObj = null;
    public static AndroidJavaObject AndroidJava
    {
        get
        {
            // Built once on first access from the current Unity activity, then reused by every
            // later plugin call in this class.
            if (mu_JavaObj == null)
            {
                AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jActivity = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");
                mu_JavaObj = new AndroidJavaObject("com.com2us.bigfishing.util.UtilityPlugin", jActivity);
            }

            return mu_JavaObj;
        }
    }


    public static void SysLog(int iKind, string strTag, string strMsg)
    {
        // The level is clamped to 0..5, and a blank tag or message is replaced by a default, so
        // the plugin never receives an empty string from here.
        int kind = Mathf.Clamp(iKind, 0, 5);

        string tag = !string.IsNullOrEmpty(strTag) ? strTag : "AFMod";
        string msg = !string.IsNullOrEmpty(strMsg) ? strMsg : "<no log message>";

        try
        {
            AndroidJava.Call("SysLog", kind, tag, msg);
        }

        catch (Exception e)
        {
            Debug.LogWarning(string.Format("[{0}] {1} -- SysLog() raise an exception \"{2}\"", tag, msg, e.Message));
        }
    }



    // Show float msg on your game screen
    public static void ShowFloatMsg(string strMsg, int iDuration)
    {
        if (!string.IsNullOrEmpty(strMsg))
        {
            // A duration of 0 or 1 passes through unchanged; any other value is clamped to
            // 100..10000, so -5 or 50 becomes 100 and 20000 becomes 10000.
            int duration = (iDuration >= 0 && iDuration <= 1) ? iDuration : Mathf.Clamp(iDuration, 100, 10000);

            try
            {
                AndroidJava.Call("ToastMessage", strMsg, duration);
            }

            catch (Exception e)
            {
                Debug.LogWarning("ShowFloatMsg() raise an exception: " + e.Message);
            }
        }
    }


    // Check that already installed 'TargetApp' on this device
    public static bool CheckInstalledAppByID(string strAppID)
    {
        // Stays false when the id is empty or the plugin call throws, so false does not
        // distinguish "not installed" from "could not check".
        bool ret = false;
        if (!string.IsNullOrEmpty(strAppID))
        {
            try
            {
                ret = AndroidJava.Call<bool>("checkInstallationByBundleID", strAppID);
            }

            catch (Exception e)
            {
                Debug.LogWarning("[mod]::CheckInstalledAppByID() raise an exception: " + e.Message);
            }
        }

        return ret;
    }



    public static uint MappedBitSet(uint uBits, byte cIndex, bool bState)
    {
        uint ret = uBits;

        // cIndex is a byte, so only the upper bound matters; without it a C# uint shift would use
        // the count modulo 32, and index 33 would set bit 1.
        if (cIndex >= 0 && cIndex <= 31)
        {
            uint mask = (uint)1 << cIndex;

            if (!bState)
                ret &= ~mask;
            else
                ret |= mask;
        }

        return ret;
    }


    /// <summary>
    /// Flips one bit: with uBits 0b0101 and index 2 the result is 0b0001, with index 1 it is
    /// 0b0111; indices above 31 leave the value unchanged.
    /// </summary>
    public static uint MappedBitSwitch(uint uBits, byte cIndex)
    {
        uint ret = uBits;

        if (cIndex >= 0 && cIndex <= 31)
        {
            uint mask = (uint)1 << cIndex;

            if ((ret & mask) != 0)
                ret &= ~mask;
            else
                ret |= mask;
        }

        return ret;
    }


    public static bool MappedBitTest(uint uBits, byte cIndex)
    {
        bool ret = false;

        if (cIndex >= 0 && cIndex <= 31)
        {
            uint mask = (uint)1 << cIndex;
            ret = (uBits & mask) != 0;
        }

        return ret;
    }


    /// <summary>
    /// Indices above 31 are skipped by MappedBitSet and duplicates add nothing, so (3, 7, 7, 40)
    /// yields 0x88.
    /// </summary>
    public static uint MappedBitMaskCreate(params byte[] args)
    {
        if (args == null)
            return 0;

        uint ret = 0;

        int count = args.Length;
        for (int i=0; i<count; i++)
            ret = MappedBitSet(ret, args[i], true);

        return ret;
    }


    public static bool MappedBitMaskTest(uint uBits, uint uMask, bool bMatchAll)
    {
        // With matchAll every masked bit must be set, otherwise any one is enough; for mask 0x88
        // and bits 0x08 the results are false and true. An empty mask gives true with matchAll and
        // false without.
        if (bMatchAll)
            return ((uBits & uMask) == uMask);
        else
            return ((uBits & uMask) != 0);
    }



    // Fish mode operator
    public static uint FishModeSet(uint uMappedBits, MU_FISHMODE eMode, bool bState)
    {
        return MappedBitSet(uMappedBits, (byte)eMode, bState);
    }


    public static bool FishModeCheck(uint uMappedBits, MU_FISHMODE eMode)
    {
        return MappedBitTest(uMappedBits, (byte)eMode);
    }


    /// <summary>
    /// For WILD_FISH and BOSS_FISH the mask is bits 3 and 7 (0x88), then tested as in
    /// MappedBitMaskTest.
    /// </summary>
    public static bool FishModeCheck(uint uMappedBits, bool bMatchAll, MU_FISHMODE eMode1, MU_FISHMODE eMode2)
    {
        uint mask = MappedBitMaskCreate((byte)eMode1, (byte)eMode2);
        return MappedBitMaskTest(uMappedBits, mask, bMatchAll);
    }


    public static bool FishModeCheck(uint uMappedBits, bool bMatchAll, MU_FISHMODE eMode1, MU_FISHMODE eMode2, MU_FISHMODE eMode3)
    {
        uint mask = MappedBitMaskCreate((byte)eMode1, (byte)eMode2, (byte)eMode3);
        return MappedBitMaskTest(uMappedBits, mask, bMatchAll);
    }


    public static bool FishModeCheck(uint uMappedBits, bool bMatchAll, params MU_FISHMODE[] eModes)
    {
        // A null array returns false, but an empty one gives mask 0, which returns true when
        // bMatchAll is set.
        if (eModes == null)
            return false;

        uint mask = 0;

        int count = eModes.Length;
        for (int i = 0; i < count; i++)
            mask = MappedBitSet(mask, (byte)eModes[i], true);

        return MappedBitMaskTest(uMappedBits, mask, bMatchAll);
    }



    public static string ConcatNewLine(string strStr, string strAppend)
    {
        // C# concatenation treats a null operand as empty, so null inputs still yield just the
        // newline.
        return strStr + strAppend + System.Environment.NewLine;
    }


    public static string NewLine(string strStr)
    {
        return strStr + System.Environment.NewLine;
    }



    // String helper
    public static string SafeSubString(string strStr, int iStart)
    {
        // Invalid parameter
        if (strStr == null || string.IsNullOrEmpty(strStr) ||
            iStart < 0 || iStart >= strStr.Length)
            return string.Empty;

        return strStr.Substring(iStart);
    }


    /// <summary>
    /// Returns empty for null, empty or out-of-range input; a length past the end is cut, so
    /// "abcdef" from 4 with length 5 gives length 2, "ef".
    /// </summary>
    public static string SafeSubString(string strStr, int iStart, int iLength)
    {
        // Invalid parameter
        if (strStr == null || string.IsNullOrEmpty(strStr) ||
            iStart < 0 || iLength <= 0 || iStart >= strStr.Length)
            return string.Empty;

        // Clamp length to the end of the string
        if ((iStart + iLength) >= strStr.Length)
            iLength = (strStr.Length - iStart);

        return strStr.Substring(iStart, iLength);
    }
}
