/*
 * Effect name constants, plus a table mapping each name to its EffectResource: a prefab path
 * loaded from Resources and a sound played through SoundManager when the effect is shown, empty
 * for Fireworks. The names double as EffectManager pool keys, and GetResources returns all
 * registered resources, for example to pass to EffectManager.SetResource.
 */
using System.Collections.Generic;

public static class EffectType
{

	public const string PearlEquip = "PearlEquip";
	public const string PearlUnequip = "PearlUnequip";
	public const string Fireworks = "Fireworks";
	public const string PearlFavSet = "PearlFavSet";

	// Effect名からEffectResourceを引くための辞書
	private static Dictionary<string, EffectResource> s_dicResource;

	/// <summary>
	/// Reading the const names does not run this static constructor, because C# inlines them; the
	/// table is built on the first call to GetResources.
	/// </summary>
	static EffectType(){
		if (D.L) UnityEngine.Debug.Log("EffectType static constructor.");

		s_dicResource = new Dictionary<string, EffectResource> ();

		s_dicResource.Add(  PearlEquip,
			new EffectResource(
				PearlEquip,
				"Effect/Prefabs/feb_ulight001",
				EffectResource.PrefabLoad.Resource,
				() =>{SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);}
			)
		);
		s_dicResource.Add(  PearlUnequip,
			new EffectResource(
				PearlUnequip,
				"Effect/Prefabs/feb_flight002",
				EffectResource.PrefabLoad.Resource,
				() =>{SoundManager.Instance.PlayUISound(UI_SOUND.ResultExp);}
			)
		);
		s_dicResource.Add(  Fireworks,
			new EffectResource(
				Fireworks,
				"Effect/Prefabs/Fx_fireworks_lvlup",
				EffectResource.PrefabLoad.Resource,
				() =>{}
			)
		);
		s_dicResource.Add(  PearlFavSet,
			new EffectResource(
				PearlFavSet,
				"Effect/Prefabs/Fx_Favorite",
				EffectResource.PrefabLoad.Resource,
				() =>{SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);}
			)
		);      
	}

	// 登録されている全EffectResourceを返す
	static public	IEnumerable<EffectResource>	GetResources() {
		return s_dicResource.Values;
	}
}
