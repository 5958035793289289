/*
 * Assigns league emblem materials to sprites, loading their textures from asset bundles in the
 * background. Large icons get one LeagueIconMaterialRef per icon name. Each ref loads its own
 * bundle on first request, and until that bundle arrives it keeps sprites on a dummy material in a
 * wait queue. Small icons and diamond badges share one atlas material built in Init from the
 * "GBL_Icon" bundle, with a UV rectangle for each icon read from a JSON asset. Requests made
 * before that load finishes are held in two sprite-to-league queues and replayed from the load
 * callback. A lazily created singleton holds all of this state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class LeagueIconUtil 
{
    private const string ICON_NONE = "GBL_None";

	/// <summary>
	/// State for one large-icon texture: the bundle URL, the material built once it loads, the
	/// sprites already given that material, and the sprites still waiting with their completion
	/// callbacks.
	/// </summary>
	private class LeagueIconMaterialRef
	{
		public bool						m_bLoaded;
		public string					m_strURL;
		public AssetBundleManager.AssetBundleRef	m_abRef;
		public string					m_strTexture;
		public Material					m_mat;
		public List<SpriteRoot>			m_listSprite;
		public Dictionary<SpriteRoot, DelegateSetIconComplete>	m_dicWaitQueue;

		public LeagueIconMaterialRef()
		{
			m_listSprite = new List<SpriteRoot>();
			m_dicWaitQueue = new Dictionary<SpriteRoot, DelegateSetIconComplete>();
		}

		/// <summary>
		/// Before the bundle has loaded, the sprite shows the dummy emblem and is queued, and its
		/// callback runs later from ProcessQueue. If the sprite is already queued, the first
		/// callback is kept and the new one is dropped. After the load, the material is applied and
		/// the callback runs at once.
		/// </summary>
		public void SetMaterial(SpriteRoot sprite, DelegateSetIconComplete delComplete)
		{
			if (sprite == null)  return;

			if (m_abRef == null)
			{
				if ( D.L ) Debug.Log("m_abRef is null");
				
				// m_bLoaded is set when the request is sent, so only the first call starts a load
				// and later calls just queue.
				if (!m_bLoaded)
				{
					LoadAssetBundle();
				}

				if (!m_dicWaitQueue.ContainsKey(sprite))
				{
					m_dicWaitQueue.Add(sprite, delComplete);
				}
				
				sprite.SetMaterial(EmblemUtil.MaterialDummy);
				return;
			}

			sprite.SetMaterial(m_mat);

			if (null != delComplete)
			{
				delComplete();
			}
		}

		/// <summary>
		/// Runs from the load callback once m_mat is built. Each waiting sprite gets the material
		/// and its callback, then moves into m_listSprite so IsRefWithSprite still finds it.
		/// </summary>
		private void ProcessQueue()
		{
			if (D.L) Debug.LogError("ProcessQueue");
	
			foreach (SpriteRoot key in m_dicWaitQueue.Keys)
			{
				key.SetMaterial(m_mat);

				if (null != m_dicWaitQueue[key])
				{
					m_dicWaitQueue[key]();
				}
	
				m_listSprite.Add(key);
			}

			// Cleared after the loop rather than inside it, because a Dictionary cannot change
			// while its keys are being enumerated.
			m_dicWaitQueue.Clear();
		}

		/// <summary>
		/// On a failed load only a log is written and m_bLoaded stays true, so no later call sends
		/// a new request and queued sprites keep the dummy material.
		/// </summary>
		private void LoadAssetBundle()
		{
			if (m_bLoaded == true)
			{
				return;
			}

			m_bLoaded = true;
			
			if ( D.L ) Debug.Log("LoadAssetBundle");

			AssetBundleManager.LoadAssetBundle(
				m_strURL,
				delegate (AssetBundleLoadResult result) 
				{
					if (result.state == AssetBundleManager.LoadState.Loaded)
					{
						if (D.L) Debug.LogError("LoadAssetBundle - Loaded. url=" + result.abRef.URL);
						
						m_abRef = result.abRef;

						// The material is named after the texture, and the texture is looked up in
						// the bundle by the same name as the icon key.
						m_mat = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
						m_mat.name = m_strTexture;

						Texture2D texture = UnityUtil.LoadAsset(result.ab, m_strTexture) as Texture2D;
						m_mat.mainTexture = texture;

						ProcessQueue();
					}
					else
					{
						if (D.L)
						{
							Debug.LogError("Patch load failed. " + result.state + " url:" + m_strURL);
						}
					}
					
				}
				, 
				AssetBundleManager.LoadPriority.High
			);
		}

		public bool IsRefWithSprite( SpriteRoot sprite )
		{
			if (m_listSprite.Contains(sprite))
			{
				return true;
			}

			if (m_dicWaitQueue.ContainsKey(sprite))
			{
				return true;
			}

			return false;
		}

		public void FreeSprite(SpriteRoot sprite)
		{		
			if (m_listSprite.Contains(sprite))
			{
				m_listSprite.Remove(sprite);
			}
			
			if (m_dicWaitQueue.ContainsKey(sprite))
			{
				m_dicWaitQueue.Remove(sprite);
			}
		}

		/// <summary>
		/// Acts only when the unloaded bundle's URL matches this ref. It then removes the
		/// singleton's first entry with that URL, so the next request for that icon builds a fresh
		/// ref.
		/// </summary>
		private void EventAssetBundleUnloadHandler(AssetBundleManager.AssetBundleRef _ref)
        {
			if (_ref == null)
			{
				if (D.L) Debug.LogError("EventAssetBundleUnloadHandler - _ref is null.");
				return;
			}
			
			if (_ref.URL != m_strURL)
			{
				if (D.L) Debug.LogError("EventAssetBundleUnloadHandler - url is not equal.");
				return;
			}
			
			foreach (string key in LeagueIconUtil.Instance.m_dicMat.Keys)
			{
				LeagueIconMaterialRef refs = LeagueIconUtil.Instance.m_dicMat[key];
				
				if (refs.m_strURL == m_strURL)
				{
					LeagueIconUtil.Instance.m_dicMat.Remove(key);
					m_listSprite.Clear();
					m_dicWaitQueue.Clear();
					// Leaving the loop right after Remove means enumeration never continues over
					// the changed dictionary, which would throw.
					break;
				}
			}
		}
	}//end class


	private static LeagueIconUtil	s_instance = null;

    private Dictionary<string, LeagueIconMaterialRef>   m_dicMat;
	/// <summary>
	/// Small-icon sprites waiting for the atlas, each mapped to the league last requested for it;
	/// m_dicWaitQueueDia does the same for diamond sprites.
	/// </summary>
	private Dictionary<SpriteRoot, int> m_dicWaitQueue;
	private Dictionary<SpriteRoot, int> m_dicWaitQueueDia;
	private Dictionary<string, Rect> m_dicUV;
	/// <summary>
	/// Null until the atlas bundle loads. Every small-icon and diamond path tests it to decide
	/// whether to apply the material or queue the sprite.
	/// </summary>
	private Material m_matSmallIcon;
	private bool m_bLoaded;

	public delegate void			DelegateSetIconComplete();


	private LeagueIconUtil()
	{
		m_bLoaded = Init();

		if (m_bLoaded)
		{
			s_instance = this;
		}
	}

	/// <summary>
	/// The constructor assigns s_instance itself, so the result of new is not kept. Init returns
	/// true here, so the instance is assigned.
	/// </summary>
	private static LeagueIconUtil Instance
	{
		get
		{
			if (s_instance == null)
			{
				new LeagueIconUtil();
			}

			return s_instance;
		}
	}
    
    /// <summary>
    /// An unknown league falls back to the default league data, and with no default the sprite gets
    /// the dummy material. A large-icon name equal to ICON_NONE returns before any ref, material or
    /// diamond change.
    /// </summary>
    public static void SetLeagueIconTexture(int league, SpriteRoot sprite, SpriteRoot[] sprDias = null)
    {
		if ( null == sprite )
		{
			return;
		}

		LeagueData leagueData = GameData.GetLeagueData(league);
		if ( null == leagueData )
		{
			leagueData = GameData.GetLeagueDataDefault();
			
			if ( null == leagueData )
			{
				sprite.SetMaterial( EmblemUtil.MaterialDummy );
				SetDias(league, sprDias);
				return;
			}
		}

		if (leagueData.m_strIconLarge == ICON_NONE)
			return;

		if (!Instance.m_dicMat.ContainsKey(leagueData.m_strIconLarge))
		{
			LeagueIconMaterialRef refs = new LeagueIconMaterialRef();
			refs.m_strURL = PatchInfo.WWWFilePatchByName(leagueData.m_strIconLarge);
			refs.m_strTexture = leagueData.m_strIconLarge;
			Instance.m_dicMat.Add(leagueData.m_strIconLarge, refs);
		}

        // Removes the sprite from every other icon's ref, so a sprite moved to another league does
        // not get the old icon when that earlier load completes.
        foreach (string key in Instance.m_dicMat.Keys)
        {
            if (key == leagueData.m_strIconLarge)
                continue;

            Instance.m_dicMat[key].FreeSprite(sprite);
        }

		Instance.m_dicMat[leagueData.m_strIconLarge].SetMaterial(sprite, delegate {

		});

		SetDias(league, sprDias);
    }

	public static void SetLeagueSmallIconTexture(int league, SpriteRoot sprite, SpriteRoot[] sprDias)
	{
		if (null == sprite)
		{
			return;
		}

		if (null == Instance.m_matSmallIcon)
		{
			Instance.AddSmallWaitQueue(league, sprite, sprDias);
			return;
		}

		SetSmall(league, sprite);
		SetDias(league, sprDias);
	}

	/// <summary>
	/// Queuing a sprite again replaces its league, so only the latest request is applied when the
	/// atlas arrives.
	/// </summary>
	private void AddSmallWaitQueue(int league, SpriteRoot sprite, SpriteRoot[] sprDias)
	{
		if (null == sprite)
			return;

		if (!m_dicWaitQueue.ContainsKey(sprite))
		{
			m_dicWaitQueue.Add(sprite, league);
		}
		else
		{
			m_dicWaitQueue[sprite] = league;
		}
		sprite.SetMaterial(EmblemUtil.MaterialDummy);

		if (null != sprDias)
		{
			foreach (SpriteRoot item in sprDias)
			{
				if (!m_dicWaitQueueDia.ContainsKey(item))
				{
					m_dicWaitQueueDia.Add(item, league);
				}
				else
				{
					m_dicWaitQueueDia[item] = league;
				}

				item.SetMaterial(EmblemUtil.MaterialDummy);
			}
		}
	}

	/// <summary>
	/// With no league data and no default, the sprite is left unchanged. The small-icon id must be
	/// in the UV table, because the indexer throws on a missing key.
	/// </summary>
	private static void SetSmall(int league, SpriteRoot sprite)
	{
		if (null == sprite)
			return;

		LeagueData data = GameData.GetLeagueData(league);
		if (null == data)
		{
			data = GameData.GetLeagueDataDefault();
			if (null == data) return;
		}

		sprite.SetMaterial(Instance.m_matSmallIcon);
		sprite.SetUVs(Instance.m_dicUV[data.m_strIconSmall]);
	}
	
	public static void SetDias(int league, SpriteRoot[] sprDias)
	{
		if (null == sprDias)
			return;

		foreach (SpriteRoot item in sprDias)
		{
			if (null == Instance.m_matSmallIcon)
			{
				if (Instance.m_dicWaitQueueDia.ContainsKey(item))
				{
					Instance.m_dicWaitQueueDia[item] = league;
				}
				else
				{
					Instance.m_dicWaitQueueDia.Add(item, league);
				}

				item.SetMaterial(EmblemUtil.MaterialDummy);
				continue;
			}

			SetDia(league, item);
		}
	}

	public static void SetDia(int league, SpriteRoot sprite)
	{
		if (null == sprite)
			return;

		LeagueData data = GameData.GetLeagueData(league);
		if (null == data)
		{
			data = GameData.GetLeagueDataDefault();
			if (data == null)
			{
				sprite.SetMaterial(EmblemUtil.MaterialDummy);
				return;
			}
		}
		
		// The diamond atlas id comes from the large-icon name; for example "GBL_X" becomes
		// "GBLD_X".
		string strDia = data.m_strIconLarge.Replace("GBL_", "GBLD_");

		sprite.SetMaterial(Instance.m_matSmallIcon);

		if (Instance.m_dicUV.ContainsKey(strDia))
		{
			sprite.SetUVs(Instance.m_dicUV[strDia]);
		}
		else
		{
			// With no UV entry, the sprite still gets the atlas material but samples a near-zero
			// area at the atlas origin.
			sprite.SetUVs(new Rect(0.0f, 0.0f, 0.000001f, 0.000001f));
		}
	}

	/// <summary>
	/// Sends the atlas request and returns at once; the material, the UV table and the queue replay
	/// are all set up later in the callback.
	/// </summary>
	private bool Init()
	{
		m_dicMat = new Dictionary<string, LeagueIconMaterialRef>();
		m_dicWaitQueue = new Dictionary<SpriteRoot, int>();
		m_dicWaitQueueDia = new Dictionary<SpriteRoot, int>();
		m_dicUV = new Dictionary<string, Rect>();

		AssetBundleManager.LoadAssetBundle(
			PatchInfo.WWWFilePatchByName("GBL_Icon"),
			delegate (AssetBundleLoadResult result)
			{
				if (result.state == AssetBundleManager.LoadState.Loaded)
				{
                    if (D.L) Debug.LogError("LoadAssetBundle - Loaded. url=" + result.abRef.URL);

					m_matSmallIcon = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
					m_matSmallIcon.name = "GBL_Icon";

					Texture2D texture = UnityUtil.LoadAsset(result.ab, "GBL_Icon") as Texture2D;
					m_matSmallIcon.mainTexture = texture;

					TextAsset asset = (UnityUtil.LoadAsset(result.ab, "GBL_Icon_uv")) as TextAsset;
					JSONObject jsonObjectUV = new JSONObject(asset.text);
					// Each entry needs id, x, y, w and h. A repeated id makes Add throw partway
					// through, before the queues are replayed.
					foreach (JSONObject json in jsonObjectUV.list)
					{
						string strId = json["id"].safeStr;
						float fX = json["x"].safeFloat;
						float fY = json["y"].safeFloat;
						float fW = json["w"].safeFloat;
						float fH = json["h"].safeFloat;

						m_dicUV.Add(strId, new Rect(fX, fY, fW, fH));
					}

					if (m_dicWaitQueue.Count > 0)
					{
						foreach (SpriteRoot item in m_dicWaitQueue.Keys)
						{
							int league = m_dicWaitQueue[item];
							SetSmall(league, item);
						}
						m_dicWaitQueue.Clear();
					}

					if (m_dicWaitQueueDia.Count > 0)
					{
						foreach (SpriteRoot item in m_dicWaitQueueDia.Keys)
						{
							int league = m_dicWaitQueueDia[item];
							SetDia(league, item);
						}
						m_dicWaitQueueDia.Clear();
					}
				}
				else
				{
					if (D.L)
					{
						Debug.LogError("Patch load failed. " + result.state + " url:" + result.abRef.URL);
					}
				}
			},
			AssetBundleManager.LoadPriority.Always
		);

		return true;
	}

	public static void FreeSprite(SpriteRoot sprite)
	{
		if (sprite == null)
			return;
	}
}
