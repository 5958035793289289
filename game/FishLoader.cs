/*
 * Loads fish models, fish silhouettes, miscellaneous models and water textures from asset bundles,
 * running each request as a coroutine on one shared loader component and handing the outcome to a
 * caller-supplied delegate. Fish loads try a bundle fetched through WWW from the default path,
 * then the patch bundle, and finally a fixed default model. Silhouette requests take records from
 * a reusable pool, run at most COROUTINE_MAX at once, wait in a ready list otherwise, and can be
 * cancelled per caller; every finished silhouette coroutine calls PostSilhouetteCoroutine to free
 * its record and start waiting ones. Miscellaneous loads poll the bundle manager and fall back to
 * a fixed model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishLoader : MonoBehaviour
{
	/// <summary>
	/// Cancel is both the state of a freshly pooled record and the flag CancelLoadSilhouette sets;
	/// _LoadSilhouette moves a record to Queue, and the loaders set OnLoadBundle once a bundle is
	/// requested and Done just before the callback.
	/// </summary>
	public enum LoadState
	{
		Queue,
		OnLoadBundle,
		Done,
		Cancel,
	}

	/// <summary>
	/// One silhouette request; records are reused from the pool, and bIsUsing marks a record as
	/// taken until PostSilhouetteCoroutine frees it, either when its coroutine ends or when it is
	/// dropped as cancelled from the ready list.
	/// </summary>
	private class SilhouetteLoadData
	{
		public MonoBehaviour caller;
		public int index;
		public string model;
		public DelegateSilhouetteLoaded func;
		public AssetBundleManager.LoadPriority priority;
		public LoadState state;

		public bool bIsUsing;
	}

	private struct FishLoaderData
	{
		public long UID;
		public FishData data;
		public DelegateFishLoaded func;
	}

	private struct EtcLoaderData
	{
		public string strModel;
		public string strModelPatch;
		public DelegateEtcLoaded func;
	}

	/// <summary>
	/// Upper bound on silhouette coroutines counted in m_iSilouetteCoroutineCount; at 1,
	/// silhouettes load strictly one after another.
	/// </summary>
	private const int COROUTINE_MAX = 1;

	public delegate void DelegateFishLoaded( FishLoaderResult result );
	public delegate void DelegateEtcLoaded( EtcLoaderResult result );

	public delegate void DelegateSilhouetteLoaded( SilhouetteLoadResult result );
	public delegate void DelegateWaterLoaded( Texture[] water );

	private static FishLoader s_instance = null;
	public static FishLoader Instance
	{
		get
		{
			if( s_instance != null )
				return s_instance;

			GameObject go = GameObject.Find( "@LoaderObject" );
			if( go == null )
			{
				go = new GameObject( "@LoaderObject" );
				DontDestroyOnLoad( go );
			}
			go.layer = UnityLayer.Hide;
			s_instance = go.AddComponent<FishLoader>();

			s_instance.m_listSilhouetteLoadDataPool = new List<SilhouetteLoadData>();
			s_instance.m_listSilhouetteReadyData = new List<SilhouetteLoadData>();
			s_instance.m_listSilhouetteLoadData = new List<SilhouetteLoadData>();
			s_instance.m_iSilouetteCoroutineCount = 0;

			return s_instance;
		}
	}


	/// <summary>
	/// Clearing the static lets the next Instance access build a new loader instead of returning a
	/// destroyed one.
	/// </summary>
	private void OnDestroy()
	{
		s_instance = null;
	}

	/// <summary>
	/// Only the first component to wake claims s_instance and gets its lists.
	/// </summary>
	private void Awake()
	{
		if( s_instance == null )
		{
			s_instance = this;
			m_listSilhouetteLoadDataPool = new List<SilhouetteLoadData>();
			m_listSilhouetteReadyData = new List<SilhouetteLoadData>();
			m_listSilhouetteLoadData = new List<SilhouetteLoadData>();
			m_iSilouetteCoroutineCount = 0;
		}
	}

	/// <summary>
	/// UID -1 is passed through to FishLoaderResult.UID as is; the other overload passes the
	/// caller's UID instead.
	/// </summary>
	public static void LoadFish( FishData fish, DelegateFishLoaded func )
	{
		FishLoaderData data = new FishLoaderData();
		data.UID = -1;
		data.data = fish;
		data.func = func;

		Instance._LoadFish( data );
	}

	public static void LoadFish( long UID, FishData fish, DelegateFishLoaded func )
	{
		FishLoaderData data = new FishLoaderData();
		data.UID = UID;
		data.data = fish;
		data.func = func;

		Instance._LoadFish( data );
	}

	// --------------------------
	public static void LoadEtc( string strModel, string strModelPatch, DelegateEtcLoaded func )
	{
		EtcLoaderData data = new EtcLoaderData();
		data.strModel = strModel;
		data.strModelPatch = strModelPatch;
		data.func = func;

		Instance._LoadEtc( data );
	}

	void _LoadFish( FishLoaderData dataLoad )
	{
		StartCoroutine( "LoadFishAfter", dataLoad );
	}

	/// <summary>
	/// Waits one frame, then requests "&lt;default path&gt;/&lt;model in lowercase&gt;.unity3d"
	/// through WWW; a model named "Abc" becomes ".../abc.unity3d". On success the lowercase asset
	/// name is loaded, shaders are restored, the callback runs and the bundle is unloaded with
	/// Unload(false), which keeps the objects already taken from it. Otherwise the patch bundle is
	/// used, from the manager's cache or by a Low priority request; there the asset is looked up by
	/// the name as given, not lowercased.
	/// </summary>
	IEnumerator LoadFishAfter( FishLoaderData dataLoad )
	{
		FishLoaderResult result = new FishLoaderResult();
		result.UID = dataLoad.UID;
		result.data = dataLoad.data;

		yield return null;

		string url2 = PatchInfo.WWWFileDefaultPath + "/" + dataLoad.data.m_strModel.ToLower() + ".unity3d";
		WWW web = new WWW( url2 );
		yield return web;

		if( web.error == null && web != null && web.assetBundle != null )
		{
			Object o = UnityUtil.LoadAsset( web.assetBundle, dataLoad.data.m_strModel.ToLower(), typeof( GameObject ) );
			result.go = o as GameObject;

			UnityUtil.RecoveryShader( this, result.go ); // 노트 후처리
			dataLoad.func( result );

			web.assetBundle.Unload( false );
			yield break;
		}

		// streamingassets 에 잇지 않으면 패치 버전에서 로딩한다
		string url = PatchInfo.WWWFilePatchByName( dataLoad.data.m_strModelPatch );
		AssetBundle ab = AssetBundleManager.GetAssetBundle( url );
		if( ab == null )
		{
			AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult result2 )
			{
				Object o = UnityUtil.LoadAsset( result2.ab, dataLoad.data.m_strModel, typeof( GameObject ) );
				result.go = o as GameObject;
				// A missing asset hands the request to LoadFishDefaultAfter, which calls func
				// itself, so func is not called here on that path.
				if( result.go == null )
				{
					if( D.L ) Debug.LogWarning( "There's no patch_file for '" + dataLoad.data.m_strModel + "'. Load Default Fish Model." );
					StartCoroutine( "LoadFishDefaultAfter", dataLoad );
				}
				else // extra fish
				{
					UnityUtil.RecoveryShader( this, result.go ); // 노트 후처리
					dataLoad.func( result );
				}
			}, AssetBundleManager.LoadPriority.Low );
		}
		else
		{
			Object o = UnityUtil.LoadAsset( ab, dataLoad.data.m_strModel, typeof( GameObject ) );
			result.go = o as GameObject;
			if( result.go == null )
			{
				if( D.L ) Debug.LogWarning( "There's no patch_file for '" + dataLoad.data.m_strModel + "'. Load Default Fish Model." );
				StartCoroutine( "LoadFishDefaultAfter", dataLoad );
			}
			else
			{
				UnityUtil.RecoveryShader( this, result.go ); // 노트 후처리
				dataLoad.func( result );
			}
		}
	}

	/// <summary>
	/// Same search order built only on AssetBundleManager: the default-path bundle, then
	/// LoadFishPatchAfter, which in turn falls back to LoadFishDefaultAfter; results from this
	/// chain also carry the bundle's abRef.
	/// </summary>
	IEnumerator LoadFishStreamingAssetAfter( FishLoaderData dataLoad )
	{
		yield return null;

		string url = PatchInfo.WWWFileDefaultPath + "/" + dataLoad.data.m_strModel.ToLower() + ".unity3d";

		AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult abResult )
		{
			if( abResult.state == AssetBundleManager.LoadState.Loaded )
			{
				Object o = UnityUtil.LoadAsset( abResult.ab, dataLoad.data.m_strModel.ToLower(), typeof( GameObject ) );
				FishLoaderResult result = new FishLoaderResult();
				result.UID = dataLoad.UID;
				result.data = dataLoad.data;
				result.go = o as GameObject;
				result.abRef = abResult.abRef;
				dataLoad.func( result );
			}
			else
			{
				StartCoroutine( "LoadFishPatchAfter", dataLoad );
			}
		}, AssetBundleManager.LoadPriority.Low );
	}

	IEnumerator LoadFishPatchAfter( FishLoaderData dataLoad )
	{
		yield return null;

		string url = PatchInfo.WWWFilePatchByName( dataLoad.data.m_strModelPatch );
		AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult abResult )
		{
			if( abResult.state == AssetBundleManager.LoadState.Loaded )
			{
				Object o = UnityUtil.LoadAsset( abResult.ab, dataLoad.data.m_strModel.ToLower(), typeof( GameObject ) );
				// Both a failed bundle load and a bundle lacking the asset fall through to the
				// default model below.
				if( o != null )
				{
					FishLoaderResult result = new FishLoaderResult();
					result.UID = dataLoad.UID;
					result.data = dataLoad.data;
					result.go = o as GameObject;
					result.abRef = abResult.abRef;

					UnityUtil.RecoveryShader( this, result.go ); // 노트 후처리
					dataLoad.func( result );

					return;
				}
			}

			StartCoroutine( "LoadFishDefaultAfter", dataLoad );
		}, AssetBundleManager.LoadPriority.Low );
	}

	/// <summary>
	/// Loads a fixed fallback asset from a fixed patch bundle. func is called whether or not the
	/// bundle loaded, so on failure the callback receives a result whose go is null and must cope
	/// with it.
	/// </summary>
	IEnumerator LoadFishDefaultAfter( FishLoaderData dataLoad )
	{
		yield return null;

		string url = PatchInfo.WWWFilePatchByName( "tex_0002_0004" );
		AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult abResult )
		{
			FishLoaderResult result = new FishLoaderResult();
			result.UID = dataLoad.UID;
			result.data = dataLoad.data;

			if( abResult.state == AssetBundleManager.LoadState.Loaded )
			{
				Object o = UnityUtil.LoadAsset( abResult.ab, "feb_fi_0002_01", typeof( GameObject ) );
				result.go = o as GameObject;
				result.abRef = abResult.abRef;

				UnityUtil.RecoveryShader( this, result.go ); // 노트 후처리
			}
			else
			{
				if( D.L ) Debug.LogError( "LoadFishDefaultAfter fail, url=" + url );
			}

			dataLoad.func( result );
		}, AssetBundleManager.LoadPriority.Low );
	}

	/// <summary>
	/// Ready holds waiting requests in FIFO order, LoadData holds requests whose coroutine is
	/// running and is what cancellation scans, and the pool keeps every record ever created for
	/// reuse.
	/// </summary>
	List<SilhouetteLoadData> m_listSilhouetteReadyData;
	List<SilhouetteLoadData> m_listSilhouetteLoadData;
	List<SilhouetteLoadData> m_listSilhouetteLoadDataPool;
	int m_iSilouetteCoroutineCount;

	/// <summary>
	/// Called once at the end of each silhouette coroutine to balance its increment. It frees the
	/// finished record, then starts waiting requests front first while under the cap, freeing any
	/// that were cancelled while waiting. Because StartCoroutine runs the coroutine up to its first
	/// yield, the started one has already incremented the count, so with a cap of 1 the loop starts
	/// one request; one that finishes without yielding re-enters this method before StartCoroutine
	/// returns.
	/// </summary>
	void PostSilhouetteCoroutine( SilhouetteLoadData doneData )
	{
		if( doneData != null )
		{
			m_listSilhouetteLoadData.Remove( doneData );
			doneData.bIsUsing = false;
		}

		m_iSilouetteCoroutineCount--;

		while( m_iSilouetteCoroutineCount < COROUTINE_MAX && m_listSilhouetteReadyData.Count > 0 )
		{
			SilhouetteLoadData data = m_listSilhouetteReadyData[0];
			m_listSilhouetteReadyData.RemoveAt( 0 );
			if( data.state == LoadState.Queue )
			{
				m_listSilhouetteLoadData.Add( data );
				StartCoroutine( "LoadSilhouetteAfter", data );
			}
			else
			{
				data.bIsUsing = false;
			}
		}
	}

	/// <summary>
	/// Returns the first free pooled record, or creates and keeps a new one when all are taken, so
	/// the pool only grows. Fields are reset each time: index -1, empty model, a no-op callback,
	/// Low priority and state Cancel until _LoadSilhouette sets Queue.
	/// </summary>
	SilhouetteLoadData GetSilhouetteLoadData()
	{
		SilhouetteLoadData data = null;
		for( int i = 0; i < m_listSilhouetteLoadDataPool.Count; i++ )
		{
			if( m_listSilhouetteLoadDataPool[i].bIsUsing == false )
			{
				data = m_listSilhouetteLoadDataPool[i];
				data.bIsUsing = true;
				break;
			}
		}

		if( data == null ) {						// 이렇게 하는 건 별로지만, 일단 이렇게 넘어가자 // 나중에 방법을 찾자.
			data = new SilhouetteLoadData();
			m_listSilhouetteLoadDataPool.Add( data );
			data.bIsUsing = true;
		}

		data.caller = null;
		data.index = -1;
		data.model = string.Empty;
		data.func = delegate( SilhouetteLoadResult a ) { return; };
		data.priority = AssetBundleManager.LoadPriority.Low;
		data.state = LoadState.Cancel;

		return data;
	}

	/// <summary>
	/// Maps a fish id to its silhouette name through GameData; for an id GameData does not know,
	/// the id itself is used as the model name.
	/// </summary>
	static string GetSafeSilhouette( string fishID )
	{
		string retStr = fishID;
		FishData data = GameData.GetFish( fishID );

		if( data != null )
			retStr = data.m_strSilhouette;
		
		return retStr;
	}

	public static void LoadSilhouette( MonoBehaviour caller, string fishID, DelegateSilhouetteLoaded func, bool isMission = false )
	{
		SilhouetteLoadData data = Instance.GetSilhouetteLoadData();
		data.caller = caller;
		data.index = -1;
		data.model = GetSafeSilhouette( fishID );
		data.func = func;
		// Mission requests ask the bundle manager for High priority; the priority matters only
		// when the bundle is actually requested.
		data.priority = isMission ? AssetBundleManager.LoadPriority.High : AssetBundleManager.LoadPriority.Low;

		Instance._LoadSilhouette( data );
	}

	public static void LoadSilhouette( MonoBehaviour caller, int index, string fishID, DelegateSilhouetteLoaded func, bool isMission = false )
	{
		SilhouetteLoadData data = Instance.GetSilhouetteLoadData();
		data.caller = caller;
		data.index = index;
		data.model = GetSafeSilhouette( fishID );
		data.func = func;
		data.priority = isMission ? AssetBundleManager.LoadPriority.High : AssetBundleManager.LoadPriority.Low;

		Instance._LoadSilhouette( data );
	}

	/// <summary>
	/// Starts the request now when under the cap, otherwise queues it. Example with a cap of 1: the
	/// first call starts LoadSilhouetteAfter, which raises the count to 1 before StartCoroutine
	/// returns, so a second call in the same frame goes to the ready list until the first posts its
	/// completion.
	/// </summary>
	void _LoadSilhouette( SilhouetteLoadData data )
	{
		data.state = LoadState.Queue;
		if( m_iSilouetteCoroutineCount < COROUTINE_MAX )
		{
			m_listSilhouetteLoadData.Add( data );
			StartCoroutine( "LoadSilhouetteAfter", data );
		}
		else
		{
			m_listSilhouetteReadyData.Add( data );
		}
	}

	/// <summary>
	/// Every exit path calls PostSilhouetteCoroutine once to match the increment at its start.
	/// Cancellation is checked on entry, after the first frame, and on every frame while waiting
	/// for the bundle; a cancelled request returns without calling its callback.
	/// </summary>
	IEnumerator LoadSilhouetteAfter( SilhouetteLoadData data )
	{
		m_iSilouetteCoroutineCount++;

		if( data.state == LoadState.Cancel ) {
			PostSilhouetteCoroutine( data );
			yield break;
		}

		SilhouetteLoadResult result = new SilhouetteLoadResult();
		result.index = data.index;
		result.id = data.model;

		// 파일 패치 + vanish만 예외로 넣는다..
		if( data.model.Equals( "Fi_0006_01" ) )
		{
			string path = "FishSilhouette/Prefabs/" + data.model;
			GameObject go = Resources.Load( path ) as GameObject;
			
			if( null != go )
			{
				if( D.L ) Debug.LogError( "FishLoader(Silhouette): loaded from Resources, " + path );
				data.state = LoadState.Done;
				result.go = go;
				UnityUtil.RecoveryShader( this, result.go ); // 실루엣 후처리
				data.func( result );

				PostSilhouetteCoroutine( data );
				yield break;
			}
		}

		yield return null;

		if( data.state == LoadState.Cancel ) {
			PostSilhouetteCoroutine( data );
			yield break;
		}

		string url = PatchInfo.WWWFilePatchByName( data.model );
		AssetBundle ab = null;
		// The callback only stores the bundle; the loop below polls that local each frame and
		// gives up when the manager reports NotFound, after which the Resources prefab is used.
		AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult res )
		{
			ab = res.ab;
		}, data.priority );
		data.state = LoadState.OnLoadBundle;

		while( ab == null )
		{
			yield return null;

			if( data.state == LoadState.Cancel ) {
				PostSilhouetteCoroutine( data );
				yield break;
			}

			if( AssetBundleManager.GetAssetBundleState( url ) == AssetBundleManager.LoadState.NotFound )
				break;
		}

		if( ab != null )
		{
			Object o = UnityUtil.LoadAsset( ab, data.model, typeof( GameObject ) );
			result.go = o as GameObject;
			UnityUtil.RecoveryShader( this, result.go ); // 실루엣 후처리
		}
		else
		{
			if( D.L ) Debug.LogWarning( "There's No Patch for '" + data.model + "'. Load Default Silhouette." );
			result.go = Resources.Load( "FishSilhouette/Prefabs/Fi_0006_01" ) as GameObject;
		}

		// Done is set before the callback, and the record returns to the pool in
		// PostSilhouetteCoroutine right after.
		data.state = LoadState.Done;
		data.func( result );
		PostSilhouetteCoroutine( data );
	}

	/// <summary>
	/// Variant that shares the Resources shortcut, without restoring shaders, and otherwise starts
	/// LoadSilhouettePatchAfter for the bundle while posting its own completion at once.
	/// </summary>
	IEnumerator LoadSilhouetteStreamingAssetAfter( SilhouetteLoadData data )
	{
		m_iSilouetteCoroutineCount++;
		if( data.state == LoadState.Cancel ) {
			PostSilhouetteCoroutine( data );
			yield break;
		}

		// 파일 패치 + vanish만 예외로 넣는다..
		if( data.model.Equals( "Fi_0006_01" ) )
		{
			string path = "FishSilhouette/Prefabs/" + data.model;
			GameObject go = Resources.Load( path ) as GameObject;

			if( null != go )
			{
				if( D.L ) Debug.LogError( "FishLoader(Silhouette): loaded from Resources, " + path );
				SilhouetteLoadResult result = new SilhouetteLoadResult();
				result.index = data.index;
				result.id = data.model;
				result.go = go;
				data.state = LoadState.Done;
				data.func( result );

				PostSilhouetteCoroutine( data );
				yield break;
			}
		}

		StartCoroutine( "LoadSilhouettePatchAfter", data );
		PostSilhouetteCoroutine( data );
	}

	/// <summary>
	/// Counts itself like the other silhouette coroutines but calls PostSilhouetteCoroutine right
	/// after issuing the request, so the cap limits only this first frame, not the bundle load.
	/// When the bundle arrives the callback always runs, using the Resources prefab if the bundle
	/// did not load.
	/// </summary>
	IEnumerator LoadSilhouettePatchAfter( SilhouetteLoadData data )
	{
		m_iSilouetteCoroutineCount++;

		yield return null;

		string url = PatchInfo.WWWFilePatchByName( data.model );
		if( data.state == LoadState.Cancel ) {
			PostSilhouetteCoroutine( data );
			yield break;
		}

		data.state = LoadState.OnLoadBundle;
		AssetBundleManager.LoadAssetBundle( url, delegate( AssetBundleLoadResult abResult )
		{
			SilhouetteLoadResult result = new SilhouetteLoadResult();
			result.index = data.index;
			result.id = data.model;

			if( abResult.state == AssetBundleManager.LoadState.Loaded )
			{
				Object o = UnityUtil.LoadAsset( abResult.ab, data.model, typeof( GameObject ) );
				result.go = o as GameObject;
				result.abRef = abResult.abRef;
			}
			else
			{
				if( D.L ) Debug.LogWarning( "There's No Patch for '" + data.model + "'. Load Default Silhouette." );
				result.go = Resources.Load( "FishSilhouette/Prefabs/Fi_0006_01" ) as GameObject;
			}

			data.state = LoadState.Done;
			data.func( result );
		}, data.priority );

		PostSilhouetteCoroutine( data );
	}

	
	/*
	 * Etc 모델 로딩
	 */

	void _LoadEtc( EtcLoaderData data )
	{
		StartCoroutine( "LoadEtcAfter", data );
	}

	/// <summary>
	/// Requests the patch bundle with no callback and polls GetAssetBundle each frame until it
	/// appears or the manager reports NotFound. On a miss it repeats the same wait once with a
	/// fixed model and bundle pair; if that fails too, go stays null. func is called exactly once
	/// on every path.
	/// </summary>
	IEnumerator LoadEtcAfter( EtcLoaderData data )
	{
		EtcLoaderResult result = new EtcLoaderResult();
		result.strModel = data.strModel;

		yield return null;

		string url = PatchInfo.WWWFilePatchByName( data.strModelPatch );
		AssetBundleManager.LoadAssetBundle( url, null, AssetBundleManager.LoadPriority.Low );
		AssetBundle ab = AssetBundleManager.GetAssetBundle( url );

		while( ab == null )
		{
			yield return null;

			if( AssetBundleManager.GetAssetBundleState( url ) == AssetBundleManager.LoadState.NotFound )
				break;

			ab = AssetBundleManager.GetAssetBundle( url );
		}

		if( ab != null )
		{
			UnityEngine.Object o = UnityUtil.LoadAsset( ab, data.strModel, typeof( GameObject ) );
			result.go = o as GameObject;
			UnityUtil.RecoveryShader( this, result.go );
		}
		else
		{
			// Only this coroutine's copy of the struct changes; result.strModel was set earlier
			// and still reports the requested model.
			data.strModel = "feb_ie_0001_01";
			data.strModelPatch = "tex_IE_Key004_01";

			url = PatchInfo.WWWFilePatchByName( data.strModelPatch );
			AssetBundleManager.LoadAssetBundle( url, null, AssetBundleManager.LoadPriority.Low );
			ab = AssetBundleManager.GetAssetBundle( url );

			while( ab == null )
			{
				yield return null;

				if( AssetBundleManager.GetAssetBundleState( url ) == AssetBundleManager.LoadState.NotFound )
					break;

				ab = AssetBundleManager.GetAssetBundle( url );
			}

			if( ab != null )
			{
				UnityEngine.Object o = UnityUtil.LoadAsset( ab, data.strModel, typeof( GameObject ) );
				result.go = o as GameObject;
				UnityUtil.RecoveryShader( this, result.go );
			}
		}

		data.func( result );
	}

	/*
	 * 취소 기능
	 */

	public static void CancelLoadSilhouette( MonoBehaviour caller )
	{
		if( s_instance == null )
			return;

		foreach( SilhouetteLoadData i in Instance.m_listSilhouetteReadyData )
		{
			if( i.caller == caller )
				i.state = LoadState.Cancel;
		}

		foreach( SilhouetteLoadData data in Instance.m_listSilhouetteLoadData )
		{
			if( data.caller == caller )
			{
				data.state = LoadState.Cancel;
			}
		}
	}

	/// <summary>
	/// An instance method, unlike the other loaders, so callers go through Instance. Ids 1 to 4
	/// pick one of four patch URLs; any other id logs an error and the callback gets an empty
	/// array.
	/// </summary>
	public void LoadWater( int id, DelegateWaterLoaded func )
	{
		StartCoroutine( LoadWaterAfter( id, func ) );
	}

	IEnumerator LoadWaterAfter( int id, DelegateWaterLoaded func )
	{
		List<Texture> list = new List<Texture>();

		if( id == 1 || id == 2 || id == 3 || id == 4 )
		{
			string url;
			if( id == 1 )
				url = PatchInfo.WWWFilePatchWater1;
			else if( id == 2 )
				url = PatchInfo.WWWFilePatchWater2;
			else if( id == 3 )
				url = PatchInfo.WWWFilePatchWater3;
			else
				url = PatchInfo.WWWFilePatchWater4;

			WWW web = new WWW( url );
			yield return web;

			// A failed download still calls func, with an empty array, before stopping.
			if( web.error != null )
			{
				if( D.L )
					Debug.LogError( "LoadWater fail, file not found, " + url );

				func( list.ToArray() );
				yield break;
			}
			else
			{
				AssetBundle ab = web.assetBundle;
				// Texture names follow tex_wave{id:000}_{i:00} for i from 1 to 9, for id 2
				// tex_wave002_01 through tex_wave002_09, and collection stops at the first missing
				// one, so the array holds the found prefix, possibly empty.
				for( int i = 1; i < 10; i++ )
				{
					string tex = string.Format( "tex_wave{0:000}_{1:00}", id, i );
					Object o = UnityUtil.LoadAsset( ab, tex, typeof( Texture ) );
					if( o == null )
					{
						break;
					}

					list.Add( o as Texture );
				}
				web.assetBundle.Unload( false );
			}
		}
		else
		{
			if( D.L )
				Debug.LogError( "LoadWater fail, unknown water id=" + id );
		}

		func( list.ToArray() );
	}

}
