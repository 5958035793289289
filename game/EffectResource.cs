/*
 * Describes one effect prefab by name, load path and load type, and instantiates copies of it.
 * Instantiate acts only for the Resource load type and does nothing for a count of zero or less.
 * Copies are created synchronously, kept across scene loads, and handed out in one
 * InstantiateEvent, which an EffectPool subscribes to before asking.
 */
using System;
using UnityEngine;
using Object	= UnityEngine.Object;

public class EffectResource
{
	public enum PrefabLoad {
		Resource,
		StreamingAsset,
		Asset,
	}

	// accessor
	public string					EffectName;
	public string					ResourceName;
	public PrefabLoad				LoadType;
	public event EventHandler<ResourceInstantiateEventArgs>	InstantiateEvent	= (a,b)=>{};	// callback of instantiate.
	public Action  OnPlay;

	public	EffectResource(string fxName, string resName, PrefabLoad type, Action func) {
		EffectName	= fxName;
		ResourceName= resName;
		LoadType	= type;
		OnPlay		= func;
	}

	// Instantiate resource method.
	public	void Instantiate(int count) {
		if (count <= 0) return;

		if (LoadType == PrefabLoad.Resource) {
			InstantiateFromResource(count);
		}
	}

	private	void InstantiateFromResource(int count) {
		if (count <= 0) return;

		GameObject[] objs	= new GameObject[count];
		Object       resource	= Resources.Load(ResourceName);
		// When the prefab cannot be loaded, no event is raised, so the waiting pool receives no
		// instances.
		if (resource == null) {
			if (D.L) Debug.LogError("Instantiate failed. EffectName=" + EffectName + ", ResourcName=" + ResourceName);
			return;
		}

		for (int i = 0 ; i < count ; ++i) {
			GameObject obj	= Object.Instantiate(resource) as GameObject;
			GameObject.DontDestroyOnLoad(obj);
			objs[i] = obj;
		}

		InstantiateEvent(this, new ResourceInstantiateEventArgs(EffectName, objs));
	}

	public	bool IsSameResource(EffectResource res) {
		// OnPlay is not compared, so resources that differ only in their sound callback count as
		// the same.
		if (this.EffectName == res.EffectName &&
			this.ResourceName == res.ResourceName &&
			this.LoadType == res.LoadType)
			return true;

		return false;
	}

}

public class ResourceInstantiateEventArgs : EventArgs
{
	public string		EffectName;
	public GameObject[] Objects;

	public ResourceInstantiateEventArgs(string name, GameObject[] objs) {
		EffectName = name;
		Objects		= objs;

	}
}
