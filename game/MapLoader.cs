/*
 * Loads map and boat prefabs from asset bundles and hands them to a caller's callback. The static
 * LoadMap and LoadBoat pack the ID and callback into a struct and start a coroutine on a lazily
 * created loader component. That component lives on a hidden object that persists across scenes.
 * Each coroutine waits one frame and builds the bundle URL from the first six characters of the
 * ID. It then takes the bundle from AssetBundleManager if it is already loaded, or requests it at
 * high priority.
 */
using UnityEngine;
using System.Collections;

public class MapLoader : MonoBehaviour
{
    private static MapLoader s_instance;

    private struct MapLoaderData
    {
        public string strMapID;
        public DelegateMapLoaded func;
    }

    private static MapLoader Instance
    {
        get
        {
            if (null != s_instance)
                return s_instance;

            GameObject kLoaderObject = GameObject.Find("@LoaderObject");
            if (null == kLoaderObject)
            {
                kLoaderObject = new GameObject("@LoaderObject");
                DontDestroyOnLoad(kLoaderObject);
            }

            kLoaderObject.layer = UnityLayer.Hide;

            s_instance = kLoaderObject.AddComponent<MapLoader>();

            return s_instance;
        }
    }

    /// <summary>
    /// Clearing the cache lets the next Instance access build a new loader after this one is
    /// destroyed.
    /// </summary>
    void OnDestroy() { s_instance = null; }

    public delegate void DelegateMapLoaded(MapLoaderResult result);

    public static void LoadMap(string mapID, DelegateMapLoaded func)
    {
        MapLoaderData data = new MapLoaderData();
        data.strMapID = mapID;
        data.func = func;

        Instance._LoadMap(data);
    }

    void _LoadMap(MapLoaderData dataLoad)
    {
		// This by-name overload passes the single struct argument through as an object.
		StartCoroutine("LoadMapAfter", dataLoad);
    }
	
	IEnumerator LoadMapAfter(MapLoaderData dataLoad)
	{
        MapLoaderResult result = new MapLoaderResult();
        result.strMapID = dataLoad.strMapID;

		//	다른 로더의 StartCoroutine로 파괴됨
		yield return null;

        // The first six characters pick the bundle, e.g. "M_0001_01" gives "M_0001"; an ID shorter
        // than six characters makes Substring throw.
        string url = PatchInfo.WWWFilePatchByName(dataLoad.strMapID.Substring(0, 6));

        AssetBundle ab = AssetBundleManager.GetAssetBundle(url);
        if (null == ab)
        {
            // When the bundle is not yet loaded, the callback fires only after the bundle finishes
            // loading, so the caller's function may run in a later frame.
            AssetBundleManager.LoadAssetBundle(url, delegate(AssetBundleLoadResult result2)
            {
                Object assetMap = UnityUtil.LoadAsset(result2.ab, dataLoad.strMapID, typeof(GameObject));

                result.goMap = assetMap as GameObject;

                dataLoad.func(result);
            }, AssetBundleManager.LoadPriority.High);
        }
        else
        {
            Object assetMap = UnityUtil.LoadAsset(ab, dataLoad.strMapID, typeof(GameObject));
            result.goMap = assetMap as GameObject;
            dataLoad.func(result);
        }

        yield break;
	}








    public static void LoadBoat(string mapID, DelegateMapLoaded func)
    {
        MapLoaderData data = new MapLoaderData();
        data.strMapID = mapID;
        data.func = func;

        Instance._LoadBoat(data);
    }

    void _LoadBoat(MapLoaderData dataLoad)
    {
        StartCoroutine("LoadBoatAfter", dataLoad);
    }

    IEnumerator LoadBoatAfter(MapLoaderData dataLoad)
    {
        MapLoaderResult result = new MapLoaderResult();
        result.strMapID = dataLoad.strMapID;

        //	다른 로더의 StartCoroutine로 파괴됨
        yield return null;

        string url = PatchInfo.WWWFilePatchByName(dataLoad.strMapID.Substring(0, 6));
        // The boat comes from the map's bundle, with every "M_" replaced by "Bo_", e.g.
        // "M_0001_01" becomes "Bo_0001_01".
        string boatName = dataLoad.strMapID.Replace("M_", "Bo_");

        AssetBundle ab = AssetBundleManager.GetAssetBundle(url);
        if (null == ab)
        {
            // No callback is passed here; instead, the loop below polls GetAssetBundle once per
            // frame until it returns the bundle.
            AssetBundleManager.LoadAssetBundle(url, null, AssetBundleManager.LoadPriority.High);
        }

        while (null == ab)
        {
            yield return null;

            ab = AssetBundleManager.GetAssetBundle(url);
        }

        Object asset = UnityUtil.LoadAsset(ab, boatName, typeof(GameObject));

        result.goBoat = asset as GameObject;

        UnityUtil.RecoveryShader(this, result.goBoat);

        dataLoad.func(result);

        yield break;
    }

}
