/*
 * Loads the font string table from a patch asset bundle into the static list i_stringList. Both
 * public loaders fetch the bundle from PatchLoader2.GetFontTxt, load its TextAsset named "font",
 * and pass the text to LoadFontFromJson. They differ only in that LoadFontFromPatch sets
 * b_loadedFont afterward. When the bundle or the asset is missing they log the failure and return,
 * leaving the current list unchanged. Json.Value wraps a JSONObject so that each StringData entry
 * can be built from it.
 */
using System.Collections.Generic;

using UnityEngine;


public class LocalizationData
{
    public LocalizationData()
    {
    }

    // 스트링 데이터
    public static List<StringData>   i_stringList = new List<StringData>();

    static bool                     b_loadedFont = false;
    
    public static void LoadFontFromPatch_Default()
    {
        AssetBundle assetBundle = PatchLoader2.GetFontTxt();
        if (assetBundle == null)
        {
            if (D.L) UnityEngine.Debug.LogError("GameData.LoadFontFromPatch Fail: AssetBundle is not exists");
            return;
        }

        TextAsset asset = assetBundle.Load("font", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            if (D.L) UnityEngine.Debug.LogError("GameData.LoadFontFromPatch Fail: Font is not exists");
            return;
        }

        LoadFontFromJson(asset.text, "Patch");
    }

    public static void LoadFontFromPatch()
    {
        AssetBundle assetBundle = PatchLoader2.GetFontTxt();
        if (assetBundle == null)
        {
            if (D.L) UnityEngine.Debug.LogError("GameData.LoadFontFromPatch Fail: AssetBundle is not exists");
            return;
        }

        TextAsset asset = assetBundle.Load("font", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            if (D.L) UnityEngine.Debug.LogError("GameData.LoadFontFromPatch Fail: Font is not exists");
            return;
        }

        LoadFontFromJson(asset.text, "Patch");
        b_loadedFont = true;
    }

    /// <summary>
    /// Parses the JSON and builds a StringData for each item of its StringData list. It then
    /// replaces the whole contents of i_stringList and logs how long this took, graded by elapsed
    /// seconds.
    /// </summary>
    private static void LoadFontFromJson(string json, string src)
    {
        float timeLoadBegin = Time.realtimeSinceStartup;

        JSONObject json_font = new JSONObject(json);

        // 폰트 파일 
        Dictionary<string, StringData> map = new Dictionary<string, StringData>();
        foreach (Json.Value v in json_font.GetList("StringData"))
        {
            StringData data = new StringData(v);
            // Keyed by m_strKey, so when two entries share a key only the later one is kept.
            map[data.m_strKey] = data;
        }

        // Cleared only after every entry is built, so an exception while building leaves the old
        // list in place.
        LocalizationData.i_stringList.Clear();
        foreach (StringData data in map.Values)
        {
            LocalizationData.i_stringList.Add(data);
        }
        

        float timeUsedLoad = Time.realtimeSinceStartup - timeLoadBegin;
        // Under 0.5 s it logs normally, under 1.0 s as a warning, and otherwise as an error; 0.7 s
        // gives a warning.
        if (timeUsedLoad < 0.5f)
        {
            if (D.L) UnityEngine.Debug.Log("LoadFontFromJson: elapse=" + timeUsedLoad + ", scr=" + src);
        }
        else if (timeUsedLoad < 1.0f)
        {
            if (D.L) UnityEngine.Debug.LogWarning("!! LoadFontFromJson: elapse=" + timeUsedLoad + ", scr=" + src);
        }
        else
        {
            if (D.L) UnityEngine.Debug.LogError("!!!! LoadFontFromJson: elapse=" + timeUsedLoad + ", scr=" + src);
        }
    }
}

namespace Json
{
	public class Value
	{
		public JSONObject cur;
		public Value(string v) { cur = new JSONObject(v); }
		public Value(JSONObject v) { cur = v; }
		/// <summary>
		/// Looks up a field of the wrapped object by key.
		/// </summary>
		public JSONObject this[string key]{ get { return cur[key]; } }
		// Lets foreach (Json.Value v in json.GetList(...)) wrap each item.
		public static implicit operator Value(JSONObject v) { return new Value(v); }
	}
}
