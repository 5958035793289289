/*
 * Holds a reference on an asset bundle for as long as this object lives and releases it on
 * destroy.
 */
using UnityEngine;
 
public class PatchObject : MonoBehaviour 
{
	public AssetBundleManager.AssetBundleRef abRef = null;

	void OnDestroy() {
		if (abRef != null) {
			abRef.EventUnload -= EventAssetBundleUnloadHandler;
			abRef.ReduceRefCount();
			abRef = null;
		}
	}
	
	public void EventAssetBundleUnloadHandler(AssetBundleManager.AssetBundleRef _ref) {
		if (D.L) {
			Debug.LogError(string.Format("abRef({0}) was unloaded before destroying gameObject({1}).", _ref.URL, gameObject.name));
		}
		
		// Clearing abRef first keeps OnDestroy from releasing a bundle that is already unloaded.
		abRef = null;
		Object.Destroy(gameObject);
	}
}
