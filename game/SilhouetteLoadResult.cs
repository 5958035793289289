/*
 * Groups the index, id, GameObject and asset bundle reference of one silhouette load.
 */
using UnityEngine;

public struct SilhouetteLoadResult
{
	public int index;

	public string id;

	public GameObject go;

	public AssetBundleManager.AssetBundleRef abRef;
}
