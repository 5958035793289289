/*
 * Holds one process-wide static string, url, with no logic of its own.
 */
using UnityEngine;

public class GachaProbabilityUrlInfo {
    public static string url;
}
