/*
 * Keeps four in-memory flag words and reads and writes named settings in a JSONObject fetched by
 * VarsNeeded. Dev, system and first-level flags take indices 0 to 30; GetFlag, SetFlag and
 * ToggleFlag extend this to 61 by routing 31 to 61 into the second word. Out-of-range indices read
 * as false and writes to them are ignored. Each named getter and setter calls VarsNeeded first, so
 * the JSON object is fetched on first use.
 */
using System;
using UnityEngine;


/// <summary>
/// The flag words live only in memory and start cleared. Named settings are read from and written
/// to the shared JSON object.
/// </summary>
public static class ModVars
{
    // Cache the mod-vars data from Json file
    private static uint mv_uFlags1 = 0;                 // Normal flags
    /// <summary>
    /// Holds flag indices 31 to 61, stored as bits 0 to 30.
    /// </summary>
    private static uint mv_uFlags2 = 0;                 // Normal flags
    private static uint mv_uSysFlags = 0;               // System flags
    private static uint mv_uDevFlags = 0;               // Developer test flags
    /// <summary>
    /// Null until VarsNeeded first runs; afterwards every named get and set goes through this one
    /// reference.
    /// </summary>
    private static JSONObject mv_Json = null;           // Structured json object



    // Fetch the shared json object that stores all customize settings
    public static void VarsNeeded()
    {
        // Fetches only while the cache is null, so later calls keep the first reference and never
        // fetch again.
        if (mv_Json == null)
            mv_Json = JSONObject.obj;
    }


    // Dev-flags operator
    public static bool GetDevFlag(uint uIndex)
    {
        bool bRet = false;
        // Only bits 0 to 30 are reachable; larger indices return false without touching the word.
        if (uIndex <= 30)
            bRet = ModUtil.MappedBitTest(mv_uDevFlags, (byte)uIndex);

        return bRet;
    }


    // System-flags operator
    public static bool GetSysFlag(uint uIndex)
    {
        bool bRet = false;
        if (uIndex <= 30)
            bRet = ModUtil.MappedBitTest(mv_uSysFlags, (byte)uIndex);

        return bRet;
    }


    // 1st/2nd-level flags operator
    public static bool GetFlag(uint uIndex)
    {
        bool bRet = false;
        // Index 40 falls in the second range and reads bit 9 of mv_uFlags2; indices above 61
        // return false.
        if (uIndex <= 30)
            bRet = ModUtil.MappedBitTest(mv_uFlags1, (byte)uIndex);

        else if (uIndex <= 61)
            bRet = ModUtil.MappedBitTest(mv_uFlags2, (byte)(uIndex - 31));

        return bRet;
    }


    // Structured JSONObject for Get
    public static JSONObject GetField(string strName)
    {
        JSONObject _mj = null;
        // Returns null for an empty name, a missing root or an absent key, which the typed getters
        // below treat the same way.
        if (!string.IsNullOrEmpty(strName))
        {
            VarsNeeded();

            JSONObject jRoot = mv_Json;
            if (jRoot != null && jRoot.IsExists(strName))
                _mj = jRoot.GetField(strName);
        }

        return _mj;
    }


    public static bool GetBool(string strName)
    {
        bool bRet = false;

        JSONObject _mj = GetField(strName);
        // A null field, including one for an empty name, logs a level-3 message with the default
        // tag and returns false; the other getters fall back to 0 or an empty string the same way.
        if (_mj != null)
            bRet = _mj.asBool();
        else
            ModUtil.SysLog(3, null, "[mod]::GetBool() -> Invalid container for: " + strName);

        return bRet;
    }


    public static float GetFloat(string strName)
    {
        float lfRet = 0f;

        JSONObject _mj = GetField(strName);
        if (_mj != null)
            lfRet = _mj.asFloat();
        else
            ModUtil.SysLog(3, null, "[mod]::GetFloat() -> Invalid container for: " + strName);

        return lfRet;
    }


    public static int GetInt(string strName)
    {
        int iRet = 0;

        JSONObject _mj = GetField(strName);
        if (_mj != null)
            iRet = _mj.asInt();
        else
            ModUtil.SysLog(3, null, "[mod]::GetInt() -> Invalid container for: " + strName);

        return iRet;
    }


    public static Int64 GetLong(string strName)
    {
        Int64 llRet = 0;

        JSONObject _mj = GetField(strName);
        if (_mj != null)
            llRet = _mj.asLong();
        else
            ModUtil.SysLog(3, null, "[mod]::GetLong() -> Invalid container for: " + strName);

        return llRet;
    }


    public static string GetString(string strName)
    {
        string strRet = string.Empty;

        JSONObject _mj = GetField(strName);
        if (_mj != null)
            strRet = _mj.asString();
        else
            ModUtil.SysLog(3, null, "[mod]::GetString() -> Invalid container for: " + strName);

        return strRet;
    }



    // Dev-flags operator
    public static void SetDevFlag(uint uIndex, bool bState)
    {
        // Indices above 30 are silently ignored, matching the getter's range, so bit 31 of each
        // word is never set here.
        if (uIndex <= 30)
            mv_uDevFlags = ModUtil.MappedBitSet(mv_uDevFlags, (byte)uIndex, bState);
    }


    // System-flags operator
    public static void SetSysFlag(uint uIndex, bool bState)
    {
        if (uIndex <= 30)
            mv_uSysFlags = ModUtil.MappedBitSet(mv_uSysFlags, (byte)uIndex, bState);
    }


    // 1st/2nd-level flags operator
    public static void SetFlag(uint uIndex, bool bState)
    {
        // Index 31 maps to bit 0 of mv_uFlags2, 61 to bit 30; above 61 nothing changes.
        if (uIndex <= 30)
            mv_uFlags1 = ModUtil.MappedBitSet(mv_uFlags1, (byte)uIndex, bState);

        else if (uIndex <= 61)
            mv_uFlags2 = ModUtil.MappedBitSet(mv_uFlags2, (byte)(uIndex - 31), bState);
    }


    public static void SetBool(string strName, bool Value)
    {
        VarsNeeded();
        // Unlike the getters, an empty name is ignored without a log message.
        if (mv_Json != null && !string.IsNullOrEmpty(strName))
            mv_Json.SetField(strName, Value);
    }


    public static void SetFloat(string strName, float Value)
    {
        VarsNeeded();
        if (mv_Json != null && !string.IsNullOrEmpty(strName))
            mv_Json.SetField(strName, Value);
    }


    public static void SetInt(string strName, int Value)
    {
        VarsNeeded();
        if (mv_Json != null && !string.IsNullOrEmpty(strName))
            mv_Json.SetField(strName, Value);
    }


    public static void SetLong(string strName, Int64 Value)
    {
        VarsNeeded();
        if (mv_Json != null && !string.IsNullOrEmpty(strName))
            mv_Json.SetField(strName, Value);
    }


    public static void SetString(string strName, string Value)
    {
        VarsNeeded();
        if (mv_Json != null && !string.IsNullOrEmpty(strName))
            mv_Json.SetField(strName, Value);
    }



    // Dev-flags operator
    public static void ToggleDevFlag(uint uIndex)
    {
        if (uIndex <= 30)
            mv_uDevFlags = ModUtil.MappedBitSwitch(mv_uDevFlags, (byte)uIndex);
    }


    // System-flags operator
    public static void ToggleSysFlag(uint uIndex)
    {
        if (uIndex <= 30)
            mv_uSysFlags = ModUtil.MappedBitSwitch(mv_uSysFlags, (byte)uIndex);
    }


    // 1st/2nd-level flags operator
    public static void ToggleFlag(uint uIndex)
    {
        // Uses the same index split as SetFlag, flipping the bit instead of setting it.
        if (uIndex <= 30)
            mv_uFlags1 = ModUtil.MappedBitSwitch(mv_uFlags1, (byte)uIndex);

        else if (uIndex <= 61)
            mv_uFlags2 = ModUtil.MappedBitSwitch(mv_uFlags2, (byte)(uIndex - 31));
    }
}
