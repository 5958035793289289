/*
 * Shares emblem part materials among sprites, with one material per texture name. SetEmblemTexture
 * splits an emblem ID into parts and routes each part by its first letter to one sprite.
 * SetEmblemTexture2 looks up the part's data, colours the sprite and hands it to a per-texture
 * EmblemMaterialRef. That ref loads the asset bundle once and shows the dummy material while the
 * load runs. When the bundle arrives, the ref builds the material and gives it to every sprite
 * that was waiting.
 */
using UnityEngine;
using System.Collections.Generic;

// material 을 엠블렘당 1번만 로딩하고, 나머지는 로딩 없이 적용한다.
// 메모리 좀 잡아 먹는다.

public class EmblemUtil
{
	public const string DEFAULT_EMBLEM_ID = "B01/S01/F01/D00/";

	/// <summary>
	/// Created lazily by Instance. It is set only when Init succeeds, and Init always returns true.
	/// </summary>
	private static EmblemUtil s_instance;
	private static Material m_matDummy = null;
	
	/// <summary>
	/// Keyed by the part's texture name, not by the emblem ID, so parts that share a texture share
	/// one EmblemMaterialRef and one load.
	/// </summary>
	private Dictionary<string, EmblemMaterialRef> m_dicMat;
	private bool m_bLoaded = false;
	private EmblemUtil()
	{
		m_bLoaded = Init();
		if ( m_bLoaded ) s_instance = this;
	}

	private static EmblemUtil Instance
	{
		get
		{
			if ( s_instance == null ) new EmblemUtil();
			return s_instance;
		}
	}

	/// <summary>
	/// Loaded from Resources on first use and then cached. Sprites show it while their bundle is
	/// still loading and when the part ID has no data.
	/// </summary>
	public static Material MaterialDummy
	{
		get
		{
			if ( m_matDummy == null )
			{
				m_matDummy = Resources.Load( "Material/Emblem_Dummy" ) as Material;
			}
			return m_matDummy;
		}
	}

	public delegate void DelegateSetEmblemComplete();
	class EmblemMaterialRef
	{
		#region asset bundle
		public bool			m_bLoaded;
		public string		m_strURL;
		public AssetBundleManager.AssetBundleRef	m_abRef;
		#endregion
		
		public string 		m_strTexture;
		public Material		m_mat;

		public List<SpriteRoot> m_listSprite;
		public Dictionary<SpriteRoot, DelegateSetEmblemComplete> m_dicWaitQueue;

		public EmblemMaterialRef()
		{
			m_listSprite = new List<SpriteRoot>();
			m_dicWaitQueue = new Dictionary<SpriteRoot, DelegateSetEmblemComplete>();
		}
		
		/// <summary>
		/// Until the bundle reference exists, the sprite is queued and gets the dummy material, and
		/// the first caller starts the load. Only the first callback is kept when the same sprite
		/// is queued twice. Once the bundle is loaded, the material and callback are applied at
		/// once.
		/// </summary>
		public void SetMaterial( SpriteRoot sprite, DelegateSetEmblemComplete delComplete )
		{
			if ( sprite == null ) return;

			if ( m_abRef == null )
			{
				// and queuing
				if ( m_bLoaded == false ) LoadAssetBundle();
				if ( !m_dicWaitQueue.ContainsKey( sprite ) ) m_dicWaitQueue.Add( sprite, delComplete );
				sprite.SetMaterial( EmblemUtil.MaterialDummy );
			}
			else
			{
				sprite.SetMaterial( m_mat );
				if ( delComplete != null ) delComplete();
			}
		}
		
		/// <summary>
		/// Runs when the load succeeds. Every waiting sprite gets the material and its callback,
		/// then moves to m_listSprite. The queue is cleared after the loop because the dictionary
		/// cannot be changed while it is being enumerated.
		/// </summary>
		private void ProcessQueue()
		{
			// but now my url is one by one
			foreach ( SpriteRoot sprite in m_dicWaitQueue.Keys )
			{
				sprite.SetMaterial( m_mat );
				if ( m_dicWaitQueue[ sprite ] != null ) m_dicWaitQueue[ sprite ]();
				m_listSprite.Add( sprite );
			}
			m_dicWaitQueue.Clear();
		}
		
		private void LoadAssetBundle()
		{
			// The flag is set before the async request, so repeated SetMaterial calls during the
			// load do not start more loads. A failed load resets it, and the next SetMaterial call
			// retries.
			if ( m_bLoaded ) return;		// 여러 SpriteRoot에서 1회만 호출된다. 최초 로딩 후 AB Unload 또는 로딩 실패 시에만 False 될 수 있다.
			m_bLoaded = true;
			AssetBundleManager.LoadAssetBundle( m_strURL, delegate ( AssetBundleLoadResult result )
			{
				if ( result.state == AssetBundleManager.LoadState.Loaded )
				{
					// 로드 완료 번들참조. AB Unload 했다가 다시 로딩하는 상황을 고려
					m_abRef = result.abRef;
					
					// callback registre: ref
					m_abRef.EventUnload += EventAssetBundleUnloadHandler;
					
					
					// A new material is built for each texture. Its name is the texture name,
					// which keeps it identifiable among the materials sprites carry.
					m_mat = new Material( Shader.Find( "Sprite/Vertex Colored, Fast" ) );
					m_mat.name = m_strTexture;
					Texture2D texture = UnityUtil.LoadAsset( result.ab, m_strTexture ) as Texture2D;
					m_mat.mainTexture = texture;
					
					ProcessQueue();
				}
				else
				{
					// The queued sprites stay queued on the dummy material and wait for a later
					// retry.
					m_bLoaded = false;
				}
			}, AssetBundleManager.LoadPriority.High );
		}
		
		public bool IsRefWithSprite( SpriteRoot sprite )
		{
			if ( m_listSprite.Contains( sprite ) ) return true;
			if ( m_dicWaitQueue.ContainsKey( sprite ) ) return true;
			return false;
		}
		
		public void FreeSprite( SpriteRoot sprite )
		{
			if ( m_listSprite.Contains( sprite ) ) m_listSprite.Remove( sprite );
			if ( m_dicWaitQueue.ContainsKey( sprite ) ) m_dicWaitQueue.Remove( sprite );
		}
		
		private void EventAssetBundleUnloadHandler( AssetBundleManager.AssetBundleRef _ref )
		{
			if ( _ref == null ) { if ( D.L ) Debug.LogError( "EventAssetBundleUnloadHandler - _ref is null." ); return; }
			if ( _ref.URL != m_strURL ) { if ( D.L ) Debug.LogError( "EventAssetBundleUnloadHandler - url is not equal." ); return; }

			// Looks for the first dictionary entry with the unloaded URL. It unsubscribes, drops
			// that entry and clears the sprite lists. The break is needed because the dictionary
			// is changed inside the foreach.
			foreach ( string key in Instance.m_dicMat.Keys )
			{
				EmblemMaterialRef _emblemMaterialRef = Instance.m_dicMat[key];
				if ( _emblemMaterialRef.m_strURL == m_strURL )
				{
					// [!] this delegate 를 unregistre 해서, GC 처리 될 수 있도록.
					m_abRef.EventUnload -= EventAssetBundleUnloadHandler;
					// [!] remove from dic
					Instance.m_dicMat.Remove( key );
					// [ ] 이제 EmblemMaterialRef 객체는 가비지 처리된다.
					m_listSprite.Clear();
					m_dicWaitQueue.Clear();
					break;
				}
			}
		}
	}

	private bool Init()
	{
		m_dicMat = new Dictionary<string, EmblemMaterialRef>();
		return true;
	}

	public static void SetEmblemTexture( string strEmblem, SpriteRoot spriteBG, SpriteRoot spriteShape, SpriteRoot spriteFrame, SpriteRoot spriteDeco )
	{
		if ( strEmblem == null || strEmblem == string.Empty || strEmblem.Length == 0 ) return;		// bug: prefab set null >> never occure
		
		// For "B01/S01/F01/D00/" the trailing slash yields a fifth, empty piece, which the length
		// check skips. A piece with an unknown first letter is ignored.
		string[] splits = strEmblem.Split( '/' );
		foreach ( string split in splits )
		{
			if ( split.Length == 0 ) continue;
			switch ( split[0] )
			{
				case 'B': SetEmblemTexture2( split, spriteBG ); break;
				case 'S': SetEmblemTexture2( split, spriteShape ); break;
				case 'F': SetEmblemTexture2( split, spriteFrame ); break;
				case 'D': SetEmblemTexture2( split, spriteDeco ); break;
				default: // error code
					break;
			}
		}
	}
	
	public static void SetEmblemTexture( string strEmblem, SpriteRoot[] imgEmblems )
	{
		if ( strEmblem == null || strEmblem == string.Empty || strEmblem.Length == 0 ) return;		// bug: prefab set null >> never occure

		// Entries 0 to 3 must be background, shape, frame and decoration, in that order.
		if ( imgEmblems == null || imgEmblems.Length < 4 ) return;

		SetEmblemTexture( strEmblem, imgEmblems[0], imgEmblems[1], imgEmblems[2], imgEmblems[3] );
	}
	
	public static void SetEmblemTexture2( string strEmblem, SpriteRoot sprite, DelegateSetEmblemComplete delComplete = null )
	{
		if ( sprite == null )		return;
		if ( strEmblem == null || strEmblem == string.Empty || strEmblem.Length == 0 )	return;		// bug: prefab set null >> never occure

		EmblemPartData epd = GameData.GetEmblemPartData( strEmblem );
		if ( epd == null )
		{
			sprite.SetMaterial( MaterialDummy );
			if ( delComplete != null ) delComplete();
		}
		else
		{
			// The URL comes from the texture name, so one bundle is requested per texture.
			if ( !Instance.m_dicMat.ContainsKey( epd.m_strTexture ) )
			{
				EmblemMaterialRef emr = new EmblemMaterialRef();
				emr.m_strURL = PatchInfo.WWWFilePatchByName( epd.m_strTexture );
				emr.m_strTexture = epd.m_strTexture;
				Instance.m_dicMat.Add( epd.m_strTexture, emr );
			}
			
			// 유니크하게 하나의 에블렘 num 당 1개만 로딩된다. 나머지는 참조해서 쓸뿐이다.
			
			// 1. 다른 material 의 연결된 sprite 정보 해제한다. (p.s. 현재 엠블렘은 다수의 머터리얼은 없다)
			foreach ( string key in Instance.m_dicMat.Keys )
			{
				// The sprite is detached from every other texture's ref, so only one ref tracks it
				// and a later load cannot overwrite its new material.
				if ( key == epd.m_strTexture ) continue;
				Instance.m_dicMat[key].FreeSprite( sprite );
			}
			
			// 2. color
			Color color = RichText.ColorFromColorCode(epd.m_strColor);
			sprite.SetColor(color);
			
			// 2. 현재 sprite 에 대한 새로운 material 을 세팅한다.
			DelegateSetEmblemComplete _delComplete = delComplete;
			Instance.m_dicMat[ epd.m_strTexture ].SetMaterial( sprite, _delComplete );
		}
	}
	
	public static void FreeSprite( SpriteRoot sprite )
	{
		if ( sprite == null ) return;
	}
}
