/*
 * Static slots for a map name and a map button name, both null until set.
 */
using UnityEngine;

public class LoadingInfo
{
    public static string m_strMapName = null;
    public static string m_strMapButtonName = null;
}
