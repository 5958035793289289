/*
 * Loads asset bundles by URL through WWW on a hidden singleton that lasts across scenes, and keeps
 * one AssetBundleRef per URL in a dictionary. Each ref moves through a state machine, and its
 * State setter fires the waiting load callbacks once it reaches Loaded or NotFound. Unloading
 * takes two steps: refs are marked OnUnload, and a coroutine unloads them a frame later, so a new
 * load request in that gap can flip a ref back to Loaded and keep its bundle. A separate
 * flag-driven coroutine waits for steady frame times, then calls Resources.UnloadUnusedAssets and
 * GC.Collect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetBundleManager : MonoBehaviour {
	
	/// <summary>
	/// Set by SetUnloadResources and cleared by Update after it starts UnloadResources, so each
	/// request starts the coroutine once.
	/// </summary>
	private static bool	m_bWillUnloadResources;
	/// <summary>
	/// True while UnloadResources runs; CancelUnloadResources clears it, and the coroutine exits at
	/// its next check.
	/// </summary>
	private static bool m_bUnloadingResources;

	private static AssetBundleManager	s_instance = null;
	/// <summary>
	/// Any static call that reads Instance creates the manager if it is missing, so Clean and the
	/// Unload methods check s_instance instead.
	/// </summary>
	private static AssetBundleManager Instance {
		get{
			if( null!=s_instance ){
				return s_instance;
			}
			else{
				GameObject	go = new GameObject("@AssetBundleManager");
				go.layer = UnityLayer.Hide;
				s_instance= go.AddComponent<AssetBundleManager>();
				GameObject.DontDestroyOnLoad( go );
				return s_instance;
			}
		}
	}

	public static void Clean(){
		if( null==s_instance) return ;
		GameObject	go = s_instance.gameObject;
		// The reference is cleared before Destroy, so the next Instance access builds a new
		// manager.
		s_instance = null;
		GameObject.Destroy( go );
	}

	public enum LoadState{
		Unload,
		Queue,
		OnLoad,
		Loaded,
		OnUnload,
		NotFound,
	}
	
	public enum LoadPriority{
		Low,
		High,
		Always,
	};
	
	public class AssetBundleRef{
		public string			URL;
		public AssetBundle		Bundle;
		public LoadPriority		Priority;

		private int				m_iRefCount;
		
		private LoadState		m_state;
		
		public delegate void EventUnloadHandler(AssetBundleRef _ref);
		public event EventUnloadHandler	EventUnload = null;
		
		public AssetBundleRef( string _url ){
			URL = _url;
			m_state = LoadState.Unload;
		}

		public int				RefCount{ 
			get{ return m_iRefCount; }
		}

		/// <summary>
		/// Reaching Loaded or NotFound runs every queued callback with the current Bundle, which is
		/// null for NotFound, then clears the list. Reaching Unload raises EventUnload and drops
		/// all of its handlers, so each handler is notified once.
		/// </summary>
		public LoadState State{
			get{ return m_state; }
			set{ 
				m_state = value; 
				if( LoadState.Loaded==m_state || LoadState.NotFound ==m_state ){

					if( null!=ListDelegateLoaded ){
						AssetBundleLoadResult	result = new AssetBundleLoadResult();
						result.ab = this.Bundle;
						result.state = m_state;
						result.abRef = this;
						
						foreach( DelegateAssetBundleLoaded listener in ListDelegateLoaded ){
							listener( result );
						}
						ListDelegateLoaded.Clear();
					}
				}
				else if( LoadState.Unload == m_state ){
					if(D.L) Debug.Log("unload");
					if( null!=EventUnload ){
						if(D.L) Debug.Log("EventUnload");
						EventUnload(this);
						EventUnload = null;
					}
				}
			}
		}

		
		private List<DelegateAssetBundleLoaded>	m_listDelegateLoaded;
		public List<DelegateAssetBundleLoaded> ListDelegateLoaded{
			get{
				if( null!=m_listDelegateLoaded ){
					return m_listDelegateLoaded;
				}
				else{
					m_listDelegateLoaded = new List<DelegateAssetBundleLoaded>();
					return m_listDelegateLoaded;
				}
			}

		}


		/// <summary>
		/// This does nothing unless the ref is still OnUnload, so a ref that a load request revived
		/// to Loaded keeps its bundle.
		/// </summary>
		public void Unload( bool unloadAllObject ){

			if( LoadState.OnUnload == m_state ){
				Bundle.Unload( unloadAllObject );
				Bundle = null;
				State = LoadState.Unload;
				m_iRefCount = 0;

			}
		}
		
		
		/// <summary>
		/// The added PatchObject subscribes to EventUnload, so it is notified when this bundle is
		/// unloaded; each call also adds one to RefCount.
		/// </summary>
		public void AttachPatchObject( GameObject go ){
			if( null==go ) return;
			
			m_iRefCount++;
			PatchObject	po = go.AddComponent<PatchObject> ();
			EventUnload += po.EventAssetBundleUnloadHandler;
			po.abRef = this;
		}
		
		
		public void ReduceRefCount(){
			m_iRefCount --;
		}
		
	};



	private	Dictionary<string,AssetBundleRef>	m_dicAssetBundle;
	private Dictionary<string,AssetBundleRef> DicAssetBundle{
		get{
			if( null!=m_dicAssetBundle ){
				return m_dicAssetBundle;
			}
			else{
				m_dicAssetBundle = new Dictionary<string, AssetBundleRef>();
				return m_dicAssetBundle;
			}
		}
	}



	void Start () {
	    
	}


	void Update(){
		if( m_bWillUnloadResources ){
			StartCoroutine( UnloadResources() );
			if(D.L) Debug.LogWarning("StartCoroutine UnloadResources");

			m_bWillUnloadResources = false;
		}
	}





	public static void	SetUnloadResources(){
		m_bWillUnloadResources = true;
		
		if(D.L) Debug.LogWarning("SetUnloadResources");

	}


	public static void CancelUnloadResources(){
		m_bWillUnloadResources = false;
		m_bUnloadingResources = false;
	}

	/// <summary>
	/// Waits until Time.smoothDeltaTime is at least Time.deltaTime for 10 frames in a row, and any
	/// faster frame resets the count. For example, 9 steady frames followed by a faster one start
	/// the wait from zero.
	/// </summary>
	IEnumerator UnloadResources(){
		if( m_bUnloadingResources ){
			yield break;
		}
		
		m_bUnloadingResources = true;

		float	deltaTime;
		int		count = 0;

		while( count<10 ){
			deltaTime = Time.smoothDeltaTime;

			if( deltaTime < Time.deltaTime ){
				count = 0;
			}
			else{
				count ++;
			}
			yield return null;
			if( false==m_bUnloadingResources ){
				yield break;
			}
		}
		if(D.L) Debug.LogWarning("UnloadResources");

		yield return Resources.UnloadUnusedAssets();

		// Checked again after each wait, so CancelUnloadResources can stop the coroutine between
		// steps.
		if( false==m_bUnloadingResources ){
			yield break;
		}

		// The second steady-frame wait lets things settle after UnloadUnusedAssets before the
		// forced GC.Collect.
		count = 0;
		while( count<10 ){
			deltaTime = Time.smoothDeltaTime;
			if( deltaTime < Time.deltaTime ){
				count = 0;
			}
			else{
				count ++;
			}
			yield return null;
			if( false==m_bUnloadingResources ){
				yield break;
			}
		}
		
		GC.Collect();
		if(D.L) Debug.LogWarning("UnloadResources Complete.");

		
		m_bUnloadingResources = false;
	}



	public delegate void DelegateAssetBundleLoaded( AssetBundleLoadResult result );
	/// <summary>
	/// For a URL already in the cache, the priority is only raised, never lowered. A Loaded,
	/// NotFound or OnUnload ref gets its callback at once, and an OnUnload ref is first set back to
	/// Loaded, which also flushes any queued callbacks.
	/// </summary>
	public static void LoadAssetBundle( string url, DelegateAssetBundleLoaded delegateLoaded, LoadPriority priority = LoadPriority.Low ){

		AssetBundleRef abRef;

		if(Instance.DicAssetBundle.ContainsKey( url )){
			abRef = Instance.DicAssetBundle[url];
			if( abRef.Priority < priority ){
				abRef.Priority = priority;
			}
			if( LoadState.Loaded==abRef.State || LoadState.NotFound==abRef.State || LoadState.OnUnload==abRef.State ){
				if( null!=delegateLoaded ){
					if( LoadState.OnUnload==abRef.State ){
						abRef.State = LoadState.Loaded;
					}

					AssetBundleLoadResult	result = new AssetBundleLoadResult();
					result.ab = abRef.Bundle;
					result.state = abRef.State;
					result.abRef = abRef;
					
					delegateLoaded( result );
				}
			}

			// Queued callbacks run when the ref next enters Loaded or NotFound.
			if( LoadState.Loaded != abRef.State && null!=delegateLoaded ){
				abRef.ListDelegateLoaded.Add( delegateLoaded );
			}

			// Only an Unload ref starts a new download, because Queue and OnLoad refs already have
			// one running.
			if( LoadState.Unload == abRef.State ){
				Instance.StartCoroutine("SubLoadAssetBundle", abRef );
			}
			return;
		}
		if(D.L) Debug.Log(url);

		// A new URL is stored as Queue before the coroutine starts, so repeat requests in the same
		// frame join its callback list and don't start a second download.
		abRef = new AssetBundleRef( url );
		abRef.Priority = priority;
		abRef.State = LoadState.Queue;
		
		if( null!=delegateLoaded ){
			abRef.ListDelegateLoaded.Add( delegateLoaded );
		}
				
		Instance.DicAssetBundle.Add( url, abRef );
			
		Instance.StartCoroutine("SubLoadAssetBundle", abRef );
	}
	
	IEnumerator SubLoadAssetBundle( AssetBundleRef abRef ){
		abRef.State = LoadState.OnLoad;
		WWW	web = new WWW(abRef.URL);
		yield return web;

		// On a WWW error the ref becomes NotFound, which still runs the queued callbacks with a
		// null bundle.
		if( null != web.error ){
			if(D.L) Debug.LogError("ASSETBUNDLE IS NOT FOUND. ("+abRef.URL+"), error="+web.error);
			abRef.State = LoadState.NotFound;
			yield break;
		}

		abRef.Bundle = web.assetBundle;
		abRef.State = LoadState.Loaded;
	}
	
	/// <summary>
	/// Returns null for unknown URLs and for any state but Loaded.
	/// </summary>
	public static AssetBundle	GetAssetBundle( string url ){
		if(Instance.DicAssetBundle.ContainsKey( url )){
			AssetBundleRef	abRef = Instance.DicAssetBundle[url];
			if( LoadState.Loaded==abRef.State ){
				return abRef.Bundle;
			}
			else{
				return null;
			}
		}
		else{
			return null;
		}
	}

	/// <summary>
	/// An unknown URL reports Unload, just like a cached URL that is not loaded.
	/// </summary>
	public static LoadState GetAssetBundleState( string url ){
		if(Instance.DicAssetBundle.ContainsKey( url )){
			AssetBundleRef	abRef = Instance.DicAssetBundle[url];
			return abRef.State;
		}
		else{
			return LoadState.Unload;
		}
	}






	public static void	LoadAssetBundleList( List<string> listURL, LoadPriority priority = LoadPriority.Low){
		Instance._LoadAssetBundleList( listURL, priority );
	}

	/// <summary>
	/// Every cached ref gets the given priority, even ones not in the list. The caller's listURL is
	/// changed: cached URLs are removed from it, and what remains becomes new Queue refs.
	/// </summary>
	void	_LoadAssetBundleList( List<string> listURL, LoadPriority priority){

		List<string>	listLoad;

		listLoad = new List<string>();

		foreach( KeyValuePair<string,AssetBundleRef> pair in DicAssetBundle ){
			AssetBundleRef	abRef = pair.Value;
			abRef.Priority = priority;
			if( LoadState.Unload == abRef.State ){
				if( listURL.Contains( abRef.URL ) ){
					listLoad.Add( abRef.URL );
					abRef.State = LoadState.Queue;
					listURL.Remove( abRef.URL );
				}
			}
			else{
				// URLs that are already in the cache and not Unload are not loaded again, but an
				// OnUnload one is revived to Loaded.
				if( listURL.Contains( abRef.URL ) ){
					listURL.Remove( abRef.URL );
					if( LoadState.OnUnload == abRef.State ){
						abRef.State = LoadState.Loaded;
					}
				}
			}
		}

		foreach( string url in listURL ){
			// This check skips a URL that appears twice in the list, which would otherwise make
			// DicAssetBundle.Add throw.
			if( false==listLoad.Contains( url ) ){
				AssetBundleRef	abRef;
				abRef = new AssetBundleRef( url );
				abRef.Priority = priority;
				abRef.State = LoadState.Queue;
				
				
				DicAssetBundle.Add(url, abRef);
				
				listLoad.Add( url );
			}
		}
		
		
		if(D.L) Debug.Log ("_LoadAssetBundleList() = "+listLoad.Count);
		
		
		StartCoroutine("SubLoadAssetBundleList", listLoad);
	}
	
	/// <summary>
	/// Downloads run one after another, and each waits for the one before it to finish.
	/// </summary>
	IEnumerator SubLoadAssetBundleList( List<string> listURL ){
		foreach( string url in listURL ){
			AssetBundleRef	abRef = DicAssetBundle[url];
			yield return StartCoroutine("SubLoadAssetBundle", abRef );
		}
	}



	/// <summary>
	/// Marks every Loaded ref OnUnload now; the actual unload happens later in
	/// SubUnloadAssetBundleList.
	/// </summary>
	public static void UnloadAllAssetBundles(){
		if( null==s_instance ) return ;

		List<AssetBundleRef>	listUnload = new List<AssetBundleRef>();

		foreach( KeyValuePair<string,AssetBundleRef> pair in Instance.DicAssetBundle ){
			AssetBundleRef	abRef = pair.Value;
			if( LoadState.Loaded == abRef.State ){

				abRef.State = LoadState.OnUnload;
				listUnload.Add( abRef );
			}
		}


		if( listUnload.Count>0 ){
			Instance.StartCoroutine( Instance.SubUnloadAssetBundleList( listUnload, false) );
		}
	}

	public static void UnloadAssetBundlesLowPriority(){
		if( null==s_instance ) return ;
		
		if(D.L) Debug.Log("UnloadAssetBundlesLowPriority");
		
		List<AssetBundleRef>	listUnload = new List<AssetBundleRef>();
		
		foreach( KeyValuePair<string,AssetBundleRef> pair in Instance.DicAssetBundle ){
			AssetBundleRef	abRef = pair.Value;
			// Only Loaded refs whose priority is still Low are unloaded; High and Always refs
			// stay.
			if( LoadState.Loaded == abRef.State && LoadPriority.Low == abRef.Priority ){
				if(D.L) Debug.Log("UnloadAssetBundlesLowPriority - "+abRef.URL);
				abRef.State = LoadState.OnUnload;
				listUnload.Add( abRef );
			}
		}
		
		
		if( listUnload.Count>0 ){
			Instance.StartCoroutine( Instance.SubUnloadAssetBundleList( listUnload, false) );
		}
	}
	
	
	public static void UnloadAssetBundlesExceptAlwaysPriority(){
		if( null==s_instance ) return ;
		
		if(D.L) Debug.Log("UnloadAssetBundlesExceptAlwaysPriority");
		
		List<AssetBundleRef>	listUnload = new List<AssetBundleRef>();
		
		foreach( KeyValuePair<string,AssetBundleRef> pair in Instance.DicAssetBundle ){
			AssetBundleRef	abRef = pair.Value;
			// Unloads Low and High refs but keeps Always refs.
			if( LoadState.Loaded == abRef.State && abRef.Priority!=LoadPriority.Always ){
				abRef.State = LoadState.OnUnload;
				listUnload.Add( abRef );
			}
		}
		
		
		if( listUnload.Count>0 ){
			Instance.StartCoroutine( Instance.SubUnloadAssetBundleList( listUnload, false) );
		}
	}
	
	
	
	
	
	/// <summary>
	/// The first yield delays the unload by one frame, so a load in that frame can revive a ref and
	/// make its Unload call do nothing. After that, one bundle is unloaded per frame.
	/// </summary>
	IEnumerator SubUnloadAssetBundleList( List<AssetBundleRef> list, bool unloadAllObject ){
		yield return null;

		foreach( AssetBundleRef	abRef in list )
		{
			abRef.Unload( unloadAllObject );
			yield return null;
		}

		yield break;
	}
	
	
	
	
	
	
	/// <summary>
	/// Passes false, so Bundle.Unload keeps the objects already loaded from the bundle.
	/// </summary>
	public static void UnloadAssetBundle( string url){
		UnloadAssetBundle (url, false);
	}

	public static void UnloadAssetBundle( string url, bool unloadAllObject){

		if( null==s_instance ) return ;
		
		if( Instance.DicAssetBundle.ContainsKey(url) ){
			
			AssetBundleRef	abRef = Instance.DicAssetBundle[url];
			// Only a Loaded bundle is unloaded; a ref in any other state is left as it is.
			if( LoadState.Loaded == abRef.State ){
				abRef.State = LoadState.OnUnload;
				List<AssetBundleRef>	listUnload = new List<AssetBundleRef>();
				listUnload.Add( abRef );
				
				Instance.StartCoroutine( Instance.SubUnloadAssetBundleList( listUnload, unloadAllObject) );
			}
		}
	}

	/// <summary>
	/// Clears the static reference and the cache without unloading any bundle, so the next Instance
	/// access creates a new, empty manager.
	/// </summary>
	void OnDisable(){
		s_instance = null;
		DicAssetBundle.Clear ();
	}
}
