/*
 * Scans a patch folder under the persistent data path for texture asset bundles and loads them one
 * at a time in a coroutine. It also draws an IMGUI panel with a Reload button and a scrolling list
 * of entries from a string-to-string dictionary. A busy flag is set when a reload or model load
 * starts and cleared when it ends or fails. While that flag is set the buttons are disabled, so a
 * second reload cannot start during a running one. Start loads game data before the first scan.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TestFishPrefabLoad : MonoBehaviour {

	//----------------------------------------------------------------------------------------------------
	private Dictionary<string,string> m_dicFishInfo;

	//----------------------------------------------------------------------------------------------------
	private Dictionary<string, string> m_dicFishList
	{
		// Creates the backing dictionary on first access, so callers never see null; every later
		// call returns that same instance.
		get
		{
			if( this.m_dicFishInfo != null )
				return this.m_dicFishInfo;

			this.m_dicFishInfo = new Dictionary<string, string>();

			return this.m_dicFishInfo;
		}
	}

	
	//----------------------------------------------------------------------------------------------------
	private bool	m_bInit = false;
	/// <summary>
	/// Set from the start of a reload or model load until it finishes or fails; OnGUI disables its
	/// buttons while it is true.
	/// </summary>
	private bool	m_bLatingModel = false;

	//----------------------------------------------------------------------------------------------------
	private Vector2		vec2ScrollPosition = Vector2.zero;

	//----------------------------------------------------------------------------------------------------
	void Start () 
	{
		GameData.Load();
		ReloadAssetBundle();
	}
	
	//----------------------------------------------------------------------------------------------------
	void Update () 
	{
	}

	//----------------------------------------------------------------------------------------------------
	void ReloadAssetBundle()
	{
		m_bLatingModel = true;

		// The list is emptied before scanning, so a reload never shows entries left over from an
		// earlier run.
		this.m_dicFishList.Clear();

		try 
		{

			string sAssetDirectory = Application.persistentDataPath + "/" + "patch46" ;
			List< string>		ltString = new List<string>();

			// GetFiles throws if the folder does not exist; the catch below then clears the busy
			// flag so the Reload button becomes usable again.
			System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(sAssetDirectory);
			System.IO.FileInfo[] infoFiles = info.GetFiles();//모든 파일 얻기
			
			foreach(System.IO.FileInfo files in infoFiles)
			{
				string sAssetName = files.Name;
				string sFilePath = System.IO.Path.Combine( sAssetDirectory , sAssetName );
				
				string sCompleteFilePath = "file://" + sFilePath;

				// Only names starting with "tex_" are kept, minus those starting with "tex_wave";
				// for example "tex_fish01" is queued while "tex_wave01" and "model_a" are skipped.
				if( sAssetName.StartsWith( "tex_" ) && !sAssetName.StartsWith( "tex_wave" ))
				{
					ltString.Add( sCompleteFilePath );
				}
			}

			// With nothing to load no coroutine runs, so the flag has to be cleared here or the
			// GUI would stay disabled.
			if( ltString.Count > 0 )
			{
				// Starting the coroutine by name lets it receive the whole path list as its single
				// argument.
				StartCoroutine( "SubLoadAssetBundle" , ltString );
			}
			else
			{
				m_bLatingModel = false;
			}
		}
		catch( System.Exception ex )
		{
			m_bLatingModel = false;
			if( D.L )
				Debug.LogError( "ERROR: ReloadAssetBundle, " + ex.Message );
		}

	}

	//----------------------------------------------------------------------------------------------------
	IEnumerator  SubLoadAssetBundle( List< string> addrs )
	{
		// Bundles load strictly in sequence: each WWW request is awaited before the next one is
		// created.
		foreach( string fileAsset in addrs )
		{
			WWW wwwGet = new WWW(fileAsset);
			yield return wwwGet;

			// The first failing file ends the whole run, leaving the remaining files unloaded, and
			// the flag is cleared so Reload can be pressed again.
			if( wwwGet.error != null || wwwGet.assetBundle == null )
			{
				wwwGet.Dispose();
				m_bLatingModel = false;
				yield break;
			}

			// Objects are read out of the bundle before the request is disposed on the next line.
			Object[] allObjs = wwwGet.assetBundle.LoadAll();

			wwwGet.Dispose();

			foreach( Object obj in allObjs  )
			{
			}
		}
		m_bLatingModel = false;
	}
	
	//----------------------------------------------------------------------------------------------------
	void OnGUI( )
	{

		// The Reload button is enabled only when neither m_bInit nor the busy flag is set.
		GUI.enabled = !m_bInit && !m_bLatingModel ;
		if ( GUILayout.Button ("Reload", new GUILayoutOption[0]))
		{
			ReloadAssetBundle();
		}
		GUILayout.Space( 10.0f );
		

		// Enabled again so the scroll view itself stays usable during a load; each list button
		// then sets its own enabled state inside the loop.
		GUI.enabled = true;
		this.vec2ScrollPosition = GUILayout.BeginScrollView( this.vec2ScrollPosition , 
		                                               new GUILayoutOption[]{ GUILayout.Width( Screen.width ) , 
		                                               	                      GUILayout.Height( 300.0f )		} );


		// Entries are sorted by key every frame, so the button order does not depend on insertion
		// order.
		foreach( KeyValuePair< string , string> kv in this.m_dicFishList.OrderBy( a => a.Key ) )
		{
			GUI.enabled = !m_bInit && !m_bLatingModel ;
			if( GUILayout.Button( kv.Key , 
			                     new GUILayoutOption[]{ GUILayout.Width( Screen.width - 22 ) } ) )
			{
				// The key is passed as the fish id and the value as the model id.
				StartCoroutine( this.LoadModel( kv.Key , kv.Value ) );
			}
		}


		GUILayout.EndScrollView();
	}

	//----------------------------------------------------------------------------------------------------
	IEnumerator LoadModel( string fish_id , string model_id )
	{
		m_bLatingModel = true;
		// The bundle request is queued at low priority with an empty callback, and the flag is
		// cleared as soon as the call returns.
		AssetBundleManager.LoadAssetBundle(  model_id, 
		                                   new AssetBundleManager.DelegateAssetBundleLoaded(delegate(AssetBundleLoadResult resultName)
		                                                                                    {
		}),
		                                   AssetBundleManager.LoadPriority.Low );		
		m_bLatingModel = false;

		yield break;
	}
	//----------------------------------------------------------------------------------------------------
	IEnumerator CheckFishModel()
	{
		// Requests a model for every fish in the game data; each callback logs the fish id, model
		// and patch when no GameObject came back. The coroutine ends at once without waiting for
		// the callbacks.
		foreach( FishData fd in GameData.GetFishList() )
		{		
			FishLoader.LoadFish( fd , delegate(FishLoaderResult resultFL )
			                {
				if( resultFL.go == null )
				{
					DebugUtil.LogError( "Fish-Model Invalidation> FishID=" , resultFL.data.m_strID 
					                   , ", Model=" , resultFL.data.m_strModel , ", Patch=" , resultFL.data.m_strModelPatch ) ;
				}
			}  );
		}

		yield break;
	}
}
