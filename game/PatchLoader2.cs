/*
 * Downloads asset bundles with WWW coroutines on one persistent hidden object and keeps the font
 * and sound bundles for later use. Static entry points reach the instance through inst, which
 * creates it on first use. Each entry point starts a coroutine that reports back through a
 * callback. The bundle fields are shared state: later loads replace them, the static getters read
 * them, and Clean unloads them and drops the instance. bLoaded is set by the sound-loading
 * coroutines and by StartAfter, and Load either runs its callback at once or stores it for
 * StartAfter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PatchLoader2 : MonoBehaviour {

	private const float NORMAL_NOTIFY = 6.0f;

	/// <summary>
	/// Unloads the font and sound bundles without destroying assets already taken from them, then destroys
	/// the host object. Does nothing if no instance exists.
	/// </summary>
	public static void Clean(){
		if (ms_this == null) {
			return;
		}

		if (ms_this.m_font != null) {
			ms_this.m_font.Unload(false);
			ms_this.m_font = null;
		}

		if (ms_this.m_fontTxt != null) {
			ms_this.m_fontTxt.Unload(false);
			ms_this.m_fontTxt = null;
		}

		if (ms_this.m_AQuariumSound != null) {
			ms_this.m_AQuariumSound.Unload(false);
			ms_this.m_AQuariumSound = null;
		}

		GameObject _top = ms_this.gameObject;
		// Clearing the static reference before Destroy means the next call through inst builds a
		// fresh object instead of returning the one being destroyed.
		ms_this = null;
		UnityEngine.Object.Destroy(_top);
	}

	/// <summary>
	/// Single shared instance; null until inst first runs, and again after Clean.
	/// </summary>
	static PatchLoader2	ms_this;

	public AssetBundle	m_fish = null;
	public AssetBundle	m_font = null;
	public AssetBundle	m_fontTxt = null;
	public AssetBundle	m_AQuariumSound;

	/// <summary>
	/// Both start as empty delegates so StartAfter can call them even if Load was never called.
	/// </summary>
	PopupDelegateAction		mdel		= delegate() {};
	PopupDelegateProcress	loadFunc	= delegate(float f) {};

	/// <summary>
	/// Creates the host object and component on first access; DontDestroyOnLoad keeps it, and the
	/// bundles it holds, alive across scene changes.
	/// </summary>
	static private PatchLoader2 inst{
		get{
			if (ms_this != null) {
				return ms_this;
			}

			GameObject		_top_ = new GameObject ("@PatchLoader2");
			_top_.layer = 0x0E;
			ms_this =  _top_.AddComponent <PatchLoader2> ();
			DontDestroyOnLoad (_top_);
			return ms_this;
		}
	}

	public static void Load(PopupDelegateAction _callback, PopupDelegateProcress _load) {
		// When loading has already finished the callback runs immediately; otherwise both
		// delegates are overwritten, so only the most recent caller is notified.
		if (inst.bLoaded) {
			_callback();
		}else{
			inst.mdel		= _callback;
			inst.loadFunc	= _load;
		}
	}

	/// <summary>
	/// Unlike inst, these getters never create an instance; they return null before any load or
	/// after Clean.
	/// </summary>
	public static AssetBundle GetFont(){
		if (ms_this == null) {
			return null;
		}

		if (ms_this.m_font == null) {
			return null;
		}

		return ms_this.m_font;
	}
	public static AssetBundle GetFontTxt(){
		if (ms_this == null) {
			return null;
		}

		if (ms_this.m_fontTxt == null) {
			return null;
		}

		return ms_this.m_fontTxt;
	}

	public static AssetBundle GetAQuariumSound(){
		if (ms_this == null) {
			return null;
		}
		
		if (ms_this.m_AQuariumSound == null) {
			return null;
		}
		
		return ms_this.m_AQuariumSound;
	}

	/// <summary>
	/// Reports bEnable, not the download flag; completion is read through isLoad(), which returns
	/// bLoaded.
	/// </summary>
	public bool isLoaded{
		get {
			return	this.bEnable;
		}
	}

	bool	bLoaded			= false;	// ロード完了フラグ
	bool	bEnable			= true;

	// Use this for initialization
	void Start () {
	}

	// タイトル表示に使うフォントをDLファイルから読み出し
	public delegate void DelegateFont(bool success);
	public static void LoadingDefaultFont(LANGUAGE_OPTION lang, DelegateFont _func) {
		inst._LoadingDefaultFont(lang, _func);
	}
	void _LoadingDefaultFont(LANGUAGE_OPTION lang, DelegateFont _func) {

		StartCoroutine(LoadingDefaultFont2(lang, _func));
	}


	// ここはYieldやりたいので一旦関数を分ける
	IEnumerator LoadingDefaultFont2(LANGUAGE_OPTION lang, DelegateFont _func) {

		// フォントバンドルを同期DL
		string _url = PatchInfo.WWWFileDefaultFont;
		// Downloads two bundles in order, the shared font bundle and then the one for lang; on the
		// first error it reports false and stops.
		WWW w = new WWW (_url);
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
			_func(false);
			yield break;
		}
		if (m_fontTxt != null) {
			// Unload(true) also destroys assets already taken from the old bundle, unlike the
			// patch loaders below, which keep them.
			m_fontTxt.Unload(true);
		}
		m_fontTxt = w.assetBundle;


		_url = PatchInfo.WWWFileDefaultFont_Seperate(lang);
		w = new WWW (_url);
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
			_func(false);
			yield break;
		}

		if (m_font != null) {
			m_font.Unload(true);
		}
		m_font = w.assetBundle;
		// A failure on the second download leaves the new m_fontTxt paired with the old m_font.
		_func(true);
	}

	public static bool isLoad() {
		return inst.bLoaded;
	}

	// ロード完了したらフラグ立てる
	public delegate void DelegateFontAndSound(bool success);
	public static void LoadingPatchFontAndSound(LANGUAGE_OPTION lang, DelegateFontAndSound _func) {
		inst._LoadingPatchFontAndSound(lang, _func);
	}
	void _LoadingPatchFontAndSound(LANGUAGE_OPTION lang, DelegateFontAndSound _func) {
		if( D.L) Debug.Log ("_LoadingPatchFont: " + lang);
		StartCoroutine(LoadingDPatchFontAndSound2(lang, _func));
	}


	// ここはYieldやりたいので一旦関数を分ける
	IEnumerator LoadingDPatchFontAndSound2(LANGUAGE_OPTION lang, DelegateFontAndSound _func) {

		// フォントバンドルを同期DL
		WWW w = new WWW (PatchInfo.WWWFilePatchFont);
		yield return w;
		// Three downloads run one after another: shared patch font, per-language patch font, then
		// aquarium sound. Any error stops the chain and reports false, with the earlier bundles
		// already replaced.
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + PatchInfo.WWWFilePatchFont);
			_func(false);
			yield break;
		}
		if (m_fontTxt != null) {
			m_fontTxt.Unload(false);
		}
		m_fontTxt = w.assetBundle;


		w = new WWW (PatchInfo.WWWFilePatchFont_Seperate(lang));
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + PatchInfo.WWWFilePatchFont_Seperate(lang));
			_func(false);
			yield break;
		}
		if (m_font != null) {
			m_font.Unload(false);
		}
		m_font = w.assetBundle;



		// アクアリウム用のサウンドを同期DL
		w = new WWW (PatchInfo.WWWFileDefaultPath + "/AquaEffectSound.unity3d");
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + PatchInfo.WWWFileDefaultPath + "/AquaEffectSound.unity3d");
			_func(false);
			yield break;
		}
		if (m_AQuariumSound != null) {
			m_AQuariumSound.Unload(false);
		}
		m_AQuariumSound = w.assetBundle;
		// The callback runs before bLoaded is set, so isLoad() still returns false inside it.
		_func(true);

		bLoaded = true;
	}
        
	// ロード完了したらフラグ立てる
	public delegate void DelegateSound(bool success);
	public static void LoadingStreamingAssetSound(DelegateSound _func) {
		inst._LoadingStreamingAssetSound(_func);
	}
	void _LoadingStreamingAssetSound(DelegateSound _func) {
		StartCoroutine(LoadingStreamingAssetSoundAfter(_func));
	}


	// ここはYieldやりたいので一旦関数を分ける
	IEnumerator LoadingStreamingAssetSoundAfter(DelegateSound _func) {

		// アクアリウム用のサウンドを同期DL
		WWW w = new WWW (PatchInfo.WWWFileDefaultPath + "/AquaEffectSound.unity3d");
		// Loads only the aquarium sound bundle and leaves the fonts as they are, yet success still
		// sets bLoaded, so Load then runs its callbacks immediately.
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + PatchInfo.WWWFileDefaultPath + "/AquaEffectSound.unity3d");
			_func(false);
			yield break;
		}
		if (m_AQuariumSound != null) {
			m_AQuariumSound.Unload(false);
		}
		m_AQuariumSound = w.assetBundle;
		_func(true);

		bLoaded = true;
	}


	/// <summary>
	/// Loads the default fonts while reporting progress to loadFunc in sixths: 0, then 1/6, 4/6,
	/// 5/6 and finally 1.
	/// </summary>
	IEnumerator StartAfter() {
		yield return null;

		if( D.L) Debug.Log ("StartAfter");

		loadFunc (0f);

		loadFunc (0.1666666f);

		AssetBundleManager.GetAssetBundle (string.Empty);

		// フォントバンドルを同期DL
		string _url = PatchInfo.WWWFileDefaultFont;
		WWW w = new WWW (_url);
		yield return w;
		// Unlike the other loaders, a download error is only logged; the field is assigned
		// whatever the request returned and loading continues.
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
		}
		
		// 失敗してもここには入る
		m_fontTxt = w.assetBundle;

		loadFunc (0.6666667f);

		_url = PatchInfo.WWWFileDefaultFont_Seperate(OptionInfo.eLanguage);
		if( D.L) Debug.LogError(_url);
		w = new WWW (_url);
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
		}

		// 失敗しても入る
		m_font = w.assetBundle;

		loadFunc (0.8333333f);

		loadFunc (1f);
		yield return null;

		loadFunc (1f);
		bLoaded = true;

		// mdel runs after bLoaded is set, so isLoad() is true inside it. Both delegates are then
		// reset to no-ops so a later run does not notify earlier callers.
		mdel ();

		this.mdel = delegate() {
			return;
		};

		loadFunc = delegate(float f) {
			return;
		};
		yield break;
	}

	public static void ChangeLanguge(LANGUAGE_OPTION lang, DelegateFont _func) {
		inst._LoadFont(lang, _func);
	}
	void _LoadFont(LANGUAGE_OPTION lang, DelegateFont _func) {
		if( D.L) Debug.Log ("LoadFont fron unity patch_file, lang=" + lang);
		StartCoroutine(LoadFont(lang, _func));
	}

	/// <summary>
	/// Reloads only the per-language patch font; m_fontTxt is kept.
	/// </summary>
	IEnumerator LoadFont(LANGUAGE_OPTION lang, DelegateFont _func) {
		string _url = PatchInfo.WWWFilePatchFont_Seperate(lang);
		WWW w = new WWW (_url);
		yield return w;
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
			_func(false);
			yield break;
		}
		if (m_font != null) {
			m_font.Unload(false);
		}
		m_font = w.assetBundle;
		_func(true);
	}

	public delegate void DelegateGameData(string loader);
	public static void LoadGameData(DelegateGameData _callback) {
		inst._LoadGameData(_callback);
	}
	void _LoadGameData(DelegateGameData _callback) {
		StartCoroutine(LoadGameDataAfter(_callback));
	}

	IEnumerator LoadGameDataAfter(DelegateGameData _callback) {
		string _url = PatchInfo.WWWFilePatchData;
		WWW w = new WWW (_url);
		yield return w;
		// On a download error the callback gets null instead of text.
		if (w.error != null) {
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
			_callback(null);
			yield break;
		}

		AssetBundle	bundle			= w.assetBundle;
		TextAsset	textAsset		= bundle.Load ("data", typeof(TextAsset)) as TextAsset;
		string		result			= textAsset.text;
		// The text is already held in a string, so the bundle and its loaded TextAsset can be
		// destroyed with Unload(true).
		bundle.Unload (true);

		_callback(result);
		yield break;
	}


	public delegate void DelegateWaterLoaded(Texture[] result);
	public static void LoadWater(int water, DelegateWaterLoaded _func) {
		inst._LoadWater(water, _func);
	}
	public void _LoadWater(int waterID, DelegateWaterLoaded _func) {
		StartCoroutine(LoadWaterAfter(waterID, _func));
	}
	IEnumerator LoadWaterAfter(int waterID, DelegateWaterLoaded _func) {
		yield return null;

		System.Collections.Generic.List<Texture>	textures	= new System.Collections.Generic.List<Texture>();

		// Only IDs 1 to 4 map to a bundle URL; any other ID is logged and yields an empty array.
		if (waterID == 1 || waterID == 2 || waterID == 3 || waterID == 4) {
			string _url;
			if (waterID == 1) {
				_url = PatchInfo.WWWFilePatchWater1;
			} else if (waterID == 2) {
				_url = PatchInfo.WWWFilePatchWater2;
			} else if (waterID == 3) {
				_url = PatchInfo.WWWFilePatchWater3;
			} else {
				_url = PatchInfo.WWWFilePatchWater4;
			}
			if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);

			WWW w = new WWW (_url);
			yield return w;
			if (w.error != null) {
				if( D.L) Debug.LogError ("PATCH FILE NOT FOUND, " + _url);
			}

			AssetBundle	bundle	= w.assetBundle;
			// Without a bundle, textures stays empty and the callback receives an empty array.
			if (bundle != null) {
				for (int i = 1; i < 10; i++) {
					// The name pads the ID to three digits and the index to two, so waterID 2 with
					// i 1 gives tex_wave002_01. At most nine are read, stopping at the first
					// missing one.
					string		name	= string.Format ("tex_wave{0:000}_{1:00}", waterID, i);
					UnityEngine.Object	obj		= bundle.Load (name, typeof(Texture));
					if (obj == null) {
						break;
					}
					textures.Add ((Texture)obj);
				}
				// Unload(false) frees the bundle but keeps the loaded textures valid for the
				// callback.
				w.assetBundle.Unload (false);
			}
		} else {
			if( D.L) Debug.LogError ("unknown water id=" + waterID);
		}

		_func (textures.ToArray ());
	}
}
