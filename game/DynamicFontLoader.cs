/*
 * Loads a dynamic font from a downloaded asset bundle and applies it, with a stored scale and
 * vertical offset, to TextMesh objects. It also runs text-based "CH" commands that move, restyle
 * or add children under named transforms, and it keeps preloaded JSON UI trees for the title,
 * world map and in-game scenes. A single hidden, persistent GameObject holds all shared state and
 * is created lazily by the private Instance property. Font loading, command processing and
 * preloading are asynchronous and report back through a PopupDelegateAction callback, which must
 * be waited for before the font or preloads are used. DynamicOrBitmapText shows one string on
 * either dynamic TextMesh or bitmap SpriteText objects.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

//-----------------------------------------------------------------------
public class DynamicFontLoader : MonoBehaviour
{
	/// <summary>
	/// Stays null until a load in LoadAfter succeeds; Link and LinkWithoutPosition refuse to run
	/// while it is null.
	/// </summary>
	public Font m_font = null;
	/// <summary>
	/// Set only by the Instance getter; any copy of this component created another way keeps false
	/// and destroys itself in Start.
	/// </summary>
	private bool m_bInstance = false;
	/// <summary>
	/// Multiplier for TextMesh character sizes, stored by LoadAfter whether or not the font itself
	/// loads.
	/// </summary>
	private float m_scale = 1.0f;
	/// <summary>
	/// Vertical offset in local units, applied multiplied by m_scale, so a scale of 1.5 with an
	/// offset of 2 shifts text up by 3.
	/// </summary>
	private float m_offset_y = 0.0f;

	//------------------------------------------
	private static DynamicFontLoader s_instance = null;
	/// <summary>
	/// Creates the singleton on first access, keeps it across scene loads and subscribes
	/// DynamicFontRebuilt to Font.textureRebuilt once, at creation; the preload methods read
	/// s_instance directly and so never create it.
	/// </summary>
	private static DynamicFontLoader Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject obj = new GameObject("@DynamicFontLoader");
				s_instance = obj.AddComponent<DynamicFontLoader>();
				s_instance.m_bInstance = true;
				GameObject.DontDestroyOnLoad(obj);

				Font.textureRebuilt += DynamicFontRebuilt;
			}
			return s_instance;
		}
	}

	//------------------------------------------
	void Start()
	{
		// Removes any extra copy, such as one placed in a scene, so only the lazily created object
		// holds state.
		if (m_bInstance == false)
		{
			if(D.L) Debug.LogError("DynamicFontLoader destroy, not single instance");
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
	}

	//------------------------------------------
	public static void Clear()
	{
		// Only logs; no loaded font or preload is released.
		if (D.L) Debug.Log("DynamicFontLoader: Clear");
	}

	//------------------------------------------
	public static void Link(TextMesh text_mesh)
	{
		if (text_mesh == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, text_mesh is null");
			return;
		}
		MeshRenderer mesh_render = text_mesh.gameObject.GetComponent<MeshRenderer>();
		if (mesh_render == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, mesh_render is null, name=" + text_mesh.name);
			return;
		}
		if (Instance.m_font == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, m_font is not loaded, name=" + text_mesh.name);
			return;
		}

		// The renderer material must be switched with the font, otherwise the text would render
		// with the old font's texture.
		text_mesh.font = Instance.m_font;
		mesh_render.material = Instance.m_font.material;
		// Multiplies rather than assigns, so linking the same TextMesh twice compounds the scale,
		// e.g. 0.1 becomes 0.15 and then 0.225 at scale 1.5.
		text_mesh.characterSize *= Instance.m_scale;
		Vector3 pos = text_mesh.transform.localPosition;
		// The offset is added to the current y, so repeated calls keep shifting the text;
		// SetPosition sets an absolute value instead.
		pos.y += (Instance.m_scale * Instance.m_offset_y);
		text_mesh.transform.localPosition = pos;

		if (D.L) Debug.Log("DynamicFontLoader: Link ok, " + text_mesh.name + ", scale=" + text_mesh.characterSize);
	}

	//------------------------------------------
	public static void LinkWithoutPosition(TextMesh text_mesh)
	{
		if (text_mesh == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, text_mesh is null");
			return;
		}
		MeshRenderer mesh_render = text_mesh.gameObject.GetComponent<MeshRenderer>();
		if (mesh_render == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, mesh_render is null, name=" + UnityUtil.GetFullName(text_mesh.transform));
			return;
		}
		if (Instance.m_font == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LinkTo fail, m_font is not loaded, name=" + UnityUtil.GetFullName(text_mesh.transform));
			return;
		}
	
		// Swaps only font and material, leaving character size and position for the caller to set
		// through SetCharacterSize and SetPosition.
		text_mesh.font = Instance.m_font;
		mesh_render.material = Instance.m_font.material;

		if (D.L) Debug.Log("DynamicFontLoader: Link ok, " + text_mesh.name + ", scale=" + text_mesh.characterSize);
	}

	//------------------------------------------
	public static void SetPosition(TextMesh text_mesh, float textMesh_localPosY )
	{
		Vector3 pos = text_mesh.transform.localPosition;
		// Sets y absolutely to the given base plus scale times offset, so calling again with the
		// same base gives the same position.
		textMesh_localPosY += (Instance.m_scale * Instance.m_offset_y);
		pos.y = textMesh_localPosY;
		text_mesh.transform.localPosition = pos;
	}

	//------------------------------------------
	public static void SetCharacterSize(TextMesh text_mesh, float _characterSize)
	{
		// Absolute like SetPosition: the given size times the loaded scale, not the current size.
		text_mesh.characterSize = _characterSize * Instance.m_scale;
	}

    //------------------------------------------
    public static float GetFontScale()
    {
        return Instance.m_scale;
    }

	//------------------------------------------
	static public void Load(string name, float scale, float offset_y, PopupDelegateAction func)
	{
		// Goes through Instance so the coroutine runs on the persistent object and survives scene
		// changes.
		Instance.Load2(name, scale, offset_y, func);
	}
	//------------------------------------------
	void Load2(string name, float scale, float offset_y, PopupDelegateAction func)
	{
		StartCoroutine(LoadAfter(name, scale, offset_y, func));
	}

	//------------------------------------------
	private IEnumerator LoadAfter(string name, float scale, float offset_y, PopupDelegateAction func)
	{
		// The bundle path is fixed; name only selects which asset inside the bundle is taken as
		// the font.
		string path = "file:///" + Application.persistentDataPath + "/patch50/dynamic_font.unity3d";
		WWW web = new WWW(path);
		yield return web;
		if (web.error != null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LoadAfter fail, path=" + path + ", error=" + web.error);
			// The callback runs on every exit path, failure included, so callers must check for a
			// loaded font themselves.
			func.Invoke();
			yield break;
		}
		AssetBundle asset = web.assetBundle;
		// Scale and offset are stored before the font is looked up and so stay set even when that
		// lookup fails.
		m_scale = scale;
		m_offset_y = offset_y;
		m_font = (Font)UnityUtil.LoadAsset(asset, name, null);
		// Unload(false) frees the bundle but keeps objects already loaded from it, so m_font stays
		// valid.
		asset.Unload(false);
		if (m_font == null)
		{
			if (D.L) Debug.LogError("DynamicFontLoader: LoadAfter fail, m_font is null, name=" + name);
			func.Invoke();
			yield break;
		}
		if (D.L) Debug.Log("DynamicFontLoader: LoadAfter ok");
		func.Invoke();
	}

    //------------------------------------------
    static public string GetTempCacheFullPath(string fname)
    {
        // Picks a cache folder from the two characters before the last dot: for "foo_w.dat" the
        // dot is at 5, Substring(3,2) is "_w", giving file_week.
        int pos = fname.LastIndexOf('.');
        if (pos > 2)
        {
            string ext = fname.Substring(pos - 2, 2);
            if (ext == "_d")
            {
                return Application.temporaryCachePath + "/file_day/" + fname;
            }
            else if (ext == "_w")
            {
                return Application.temporaryCachePath + "/file_week/" + fname;
            }
            else if (ext == "_m")
            {
                return Application.temporaryCachePath + "/file_month/" + fname;
            }
        }
        // Names without a dot, with the dot at index 2 or lower, or with any other suffix all fall
        // back to file_day.
        return Application.temporaryCachePath + "/file_day/" + fname;
    }

	

	//--------------------------------------------------------
	private class ChCommandCache
	{
		/// <summary>
		/// Replaced by commands such as shape, image, unity and list, so later keys on the same
		/// line act on the new child.
		/// </summary>
		public Transform found;
		private SpriteText m_stext = null;
		private UIButton m_button = null;
		private SpriteRoot m_sprite_root = null;

		public SpriteText stext
		{
			get {
				// A found component is cached, so once it has been fetched it keeps referring to
				// the earlier object even after found changes; a null result is looked up again on
				// the next access.
				if (m_stext != null) return m_stext;
				m_stext = found.GetComponent<SpriteText>();
				return m_stext;
			}
		}
		public UIButton button
		{
			get
			{
				if (m_button != null) return m_button;
				m_button = found.GetComponent<UIButton>();
				return m_button;
			}
		}
		public SpriteRoot sprite_root
		{
			get
			{
				if (m_sprite_root != null) return m_sprite_root;
				m_sprite_root = found.GetComponent<SpriteRoot>();
				return m_sprite_root;
			}
		}
	}

	//--------------------------------------------------------
	delegate void DelegateProcCHCommand(ChCommandCache cache, string val);
	/// <summary>
	/// Maps a command key to its handler; built once by InitProcCHCommand before any parsing.
	/// </summary>
	static Dictionary<string, DelegateProcCHCommand> s_map_proc_chcmd = null;
	private static void InitProcCHCommand()
	{
		// Guards repeated calls from ParseChCommand so the map is built only on the first one.
		if (s_map_proc_chcmd != null) return;

		s_map_proc_chcmd = new Dictionary<string, DelegateProcCHCommand>();
		
		s_map_proc_chcmd["pos"] = delegate(ChCommandCache cache, string v)
		{
			Vector3 val = cache.found.localPosition;
			// The current position is passed as the fallback value for the parse.
			cache.found.localPosition = UnityUtil.SafeVector3Parse(v, val);
		};

		s_map_proc_chcmd["text_size"] = delegate(ChCommandCache cache, string v)
		{
			cache.stext.SetCharacterSize(UnityUtil.SafeIntParser(v));
		};

		s_map_proc_chcmd["text_color"] = delegate(ChCommandCache cache, string v)
		{
			cache.stext.Color = UnityUtil.SafeColor256Parser(v );
		};

		s_map_proc_chcmd["shape"] = delegate(ChCommandCache cache, string v)
		{
			// Loads a prefab by name from Resources/UI/JsonUI; if none exists, an empty
			// placeholder named after v is attached instead so later commands still have a target.
			UnityEngine.Object unknown = Resources.Load("UI/JsonUI/" + v);
			if (unknown == null)
			{
				if (D.L) Debug.LogError("shape fail, unkonwn_name=" + v);
				GameObject gameobj = new GameObject();
				gameobj.name = v;
				Transform trans = gameobj.transform;
				trans.parent = cache.found;
				trans.localPosition = Vector3.zero;

				cache.found = trans;
				return;
			}
			GameObject unknown_obj = UnityEngine.Object.Instantiate(unknown) as GameObject;
			unknown_obj.name = v;
			Transform unknown_trans = unknown_obj.transform;
			unknown_trans.parent = cache.found;
			unknown_trans.localPosition = Vector3.zero;

			cache.found = unknown_trans;
		};

		s_map_proc_chcmd["name"] = delegate(ChCommandCache cache, string v)
		{
			cache.found.name = v;
		};

		s_map_proc_chcmd["text"] = delegate(ChCommandCache cache, string v)
		{
			cache.stext.LocalizedText = v;
		};

		s_map_proc_chcmd["action"] = delegate(ChCommandCache cache, string v)
		{
			cache.button.methodToInvoke = v;
		};

		s_map_proc_chcmd["btn_text"] = delegate(ChCommandCache cache, string v)
		{
			cache.button.spriteText.LocalizedText = v;
		};

		s_map_proc_chcmd["image"] = delegate(ChCommandCache cache, string v)
		{
			GameObject gameobj = new GameObject();
			gameobj.name = "image";
			Transform trans = gameobj.transform;
			trans.parent = cache.found;
			trans.localPosition = Vector3.zero;
			PopupJsonImage image = gameobj.AddComponent<PopupJsonImage>();
			image.m_url = v;

			cache.found = trans;
		};

		s_map_proc_chcmd ["scale"] = delegate(ChCommandCache cache, string v)
		{
			Vector3 val = cache.found.localScale;
			cache.found.localScale = UnityUtil.SafeVector3Parse(v, val);
		};

		s_map_proc_chcmd ["size"] = delegate(ChCommandCache cache, string v)
		{
			// Alias that gives the same result as the scale command.
			s_map_proc_chcmd["scale"](cache, v);
		};

		s_map_proc_chcmd ["uisize"] = delegate(ChCommandCache cache, string v)
		{
			// Starts from the sprite's current width and height so a value that cannot be parsed
			// leaves the size unchanged.
			Vector3 warp_val = new Vector3(cache.sprite_root.width, cache.sprite_root.height);
			warp_val = UnityUtil.SafeVector3Parse(v, warp_val);
			cache.sprite_root.SetSize(warp_val.x, warp_val.y);
		};

		s_map_proc_chcmd ["rotate"] = delegate(ChCommandCache cache, string v)
		{
			// Works in Euler angles, so v gives degrees per axis, in the same form as the pos and
			// scale commands.
			Vector3 ang = cache.found.localRotation.eulerAngles;
			Vector3 val = UnityUtil.SafeVector3Parse(v, ang);
			cache.found.localRotation = Quaternion.Euler(val);
		};

		s_map_proc_chcmd["unity"] = delegate(ChCommandCache cache, string v)
		{
			// Expects "url,asset[,animation[,wrap]]"; with fewer than two parts it returns without
			// creating anything and found stays as it was.
			string[] arr = v.Split(',');
			if (arr.Length < 2)
			{
				if (D.L) Debug.LogError("PopupJsonUnity arr.Length fail, v=" + v);
				return;
			}

			GameObject gameobj = new GameObject();
			gameobj.name = "model";
			Transform trans = gameobj.transform;
			trans.parent = cache.found;
			trans.localPosition = Vector3.zero;
			PopupJsonUnity unity = gameobj.AddComponent<PopupJsonUnity>();
			unity.m_url = arr[0];
			unity.m_asset = arr[1];

			if (arr.Length > 2)
				unity.m_ani = arr[2];

			if (arr.Length > 3)
			{
				string wrap = arr[3];

				// Wrap names other than the five listed leave m_wrap and m_wrap_change as the
				// component sets them by default.
				if (wrap == "once")
				{
					unity.m_wrap = WrapMode.Once;
					unity.m_wrap_change = true;
				}
				else if (wrap == "loop")
				{
					unity.m_wrap = WrapMode.Loop;
					unity.m_wrap_change = true;
				}
				else if (wrap == "pingpong")
				{
					unity.m_wrap = WrapMode.PingPong;
					unity.m_wrap_change = true;
				}
				else if (wrap == "clamp")
				{
					unity.m_wrap = WrapMode.Clamp;
					unity.m_wrap_change = true;
				}
				else if (wrap == "clamp_forever")
				{
					unity.m_wrap = WrapMode.ClampForever;
					unity.m_wrap_change = true;
				}
			}

			cache.found = trans;
		};

		s_map_proc_chcmd ["layer"] = delegate(ChCommandCache cache, string v)
		{
			// Any value other than hide, hide_input or show_input gives Show_NoInput.
			int layer = UnityLayer.Show_NoInput;
			if (v == "hide")
			{
				layer = UnityLayer.Hide;
			}
			else if (v == "hide_input")
			{
				layer = UnityLayer.Hide_Input;
			}
			else if (v == "show_input")
			{
				layer = UnityLayer.Show_Input;
			}
			cache.found.gameObject.layer = layer;
		};

		s_map_proc_chcmd ["list"] = delegate (ChCommandCache cache, string v)
		{
			// Attaches the json_ui_list prefab first, which moves found onto it, so the
			// UIScrollList is read from the new child.
			s_map_proc_chcmd ["shape"](cache, "json_ui_list");
			UIScrollList list = cache.found.GetComponent<UIScrollList>();
			Vector2 list_size = list.viewableArea;
			// The parsed value is assigned to a Vector2, so only its x and y become the viewable
			// area.
			list.viewableArea = UnityUtil.SafeVector3Parse(v, list_size);
		};
	}

	//------------------------------------------
	static public void ProcessCHCommand(Component c, PopupDelegateAction func)
	{
		Instance.ProcessCHCommand2(c, func);
	}
	//------------------------------------------
	void ProcessCHCommand2(Component c, PopupDelegateAction func)
	{
		StartCoroutine(ProcessCHCommandAfter(c, func));
	}
	//------------------------------------------
	IEnumerator ProcessCHCommandAfter(Component c, PopupDelegateAction func)
	{
		// Waits one frame before reading the command file.
		yield return null;

		// The file is chosen by the component's runtime type name, e.g.
		// StreamingAssets/CH_TitleMenu.txt for a TitleMenu component.
		string path = Application.streamingAssetsPath + "/CH_" + c.GetType() + ".txt";
		string chcmd_text = string.Empty;
		try
		{
			chcmd_text = System.IO.File.ReadAllText(path);
			if (D.L) Debug.Log("ProcessCHCommandAfter file read ok, " + path + "\n" + chcmd_text);
		}
		catch(Exception e)
		{
			// A failed read leaves an empty command text and processing still continues.
			if (D.L) Debug.LogError("ProcessCHCommandAfter file read ng, " + path + "\n" + e.Message);
		}

		JSONObject json = JSONObject.obj;
		json.SetField("name", c.name);
		json.SetField("child", JSONObject.arr);
		json.SetField("chcmd", chcmd_text);
		bool wait = true;
		PopupJsonPreload preload = null;
		// Create reports through a callback, so the flag is polled once per frame until it fires.
		PopupJsonPreload.Create(json, delegate(PopupJsonPreload preload2)
		{
			preload = preload2;
			wait = false;
		});
		while (wait) yield return null;
		//---------------------------------------
		if (preload == null)
		{
			string json_text = json.ToString();
			if (D.L) Debug.LogError("ProcessCHCommandAfter fail, preload is null, " + path + ", " + json_text);
			// The callback is invoked even on failure, so the caller's flow always continues.
			func();
			yield break;
		}

		PopupJsonPreloadAttach[] attach_list = preload.transform.GetComponentsInChildren<PopupJsonPreloadAttach>();
		foreach (PopupJsonPreloadAttach attach in attach_list)
		{
			// Each attach component carries the name of the child of c under which its object is
			// to be placed.
			Transform obj_parent = c.transform.FindChild(attach.m_parent_name);
			if (obj_parent == null)
			{
				if (D.L) Debug.LogError("ProcessCHCommandAfter attch fail, parent=" + attach.m_parent_name + ", name=" + attach.name);
				// Destroying the component, not its GameObject, so an attach whose parent is
				// missing stays under the preload object.
				GameObject.Destroy(attach);
				continue;
			}

			// Reparenting keeps the world transform, so the local values are saved first and
			// written back to keep the layout from the preload.
			Vector3 pos = attach.transform.localPosition;
			Quaternion rot = attach.transform.localRotation;
			Vector3 scl = attach.transform.localScale;

			attach.transform.parent = obj_parent;
			attach.transform.localPosition = pos;
			attach.transform.localRotation = rot;
			attach.transform.localScale = scl;
			// Removes only the marker component, leaving the reparented object in place.
			GameObject.Destroy(attach);
		}

		if (preload.m_listCHCommand != null)
		{
			// Commands run after reparenting, so they can target objects that have just been
			// attached.
			ParseChCommand(c.transform, preload.m_listCHCommand);
		}

		func();
	}

	//------------------------------------------
	public static void LoadCHCommand(Transform tm, string fname)
	//------------------------------------------
	{
		// Reads a command file from persistent data; unlike ProcessCHCommandAfter, a read failure
		// is not caught here.
		string[] json_lines = System.IO.File.ReadAllLines(Application.persistentDataPath + "/patch_data/" + fname);
		ParseChCommand(tm, json_lines);
	}

	//------------------------------------------
	private static void ParseChCommand(Transform tm, string[] lines)
	{
		InitProcCHCommand();
		foreach (string line in lines)
		{
			string real_line = line.Trim();

			if (real_line.Length <= 0)
				continue;

			// Tokens are split on single spaces, so values cannot contain spaces and a double
			// space produces an empty token that is skipped for lacking "=".
			string[] arr_data = real_line.Split(' ');
			if (arr_data.Length < 2)
			{
				if (D.L) Debug.LogError("LoadCHCommand: arr count fail, count=" + arr_data.Length + ", cmd=" + real_line);
				continue;
			}
			string chname = arr_data[0];
			if (chname.Length <= 0)
			{
				if (D.L) Debug.LogError("LoadCHCommand: name_condition.Lengh fail, val=" + arr_data[0] + ", cmd=" + real_line);
				continue;
			}
			Transform found = UnityUtil.FindTransform(tm, chname);
			if (found == null)
			{
				if (D.L) Debug.LogError("LoadCHCommand: not found name=" + chname + ", cmd=" + real_line);
				continue;
			}

			// A fresh cache per line, so a child created by one line is not carried into the next.
			ChCommandCache cache = new ChCommandCache();
			cache.found = found;

			for (int i = 1; i < arr_data.Length; i++)
			{
				string val = arr_data[i];
				if (val.IndexOf('=') < 0)
				{
					if (D.L) Debug.LogError("LoadCHCommand: not found equal mark, data=" + val);
					continue;
				}
				string[] arr_equal = val.Split('=');
				string key = arr_equal[0];
				// Only the text between the first and second "=" is used as the value; anything
				// after a second "=" is dropped.
				string value = arr_equal[1];
				if (false == s_map_proc_chcmd.ContainsKey(key))
				{
					if (D.L) Debug.LogError("ProcessCHCommandAfter: not found key=" + key + ", cmd=" + real_line);
					continue;
				}
				if (D.L) Debug.Log("LoadCHCommand: parsing, data=" + val);
				s_map_proc_chcmd[key](cache, value);
			}
		}
	}

	//------------------------------------------
	static public PopupJsonPreload GetPreloadMainTitle()
	//------------------------------------------
	{
		if (s_instance == null)
			return null;
		// Hands the preload over to the caller and clears it, so a second call returns null until
		// PreloadMainTitle runs again.
		PopupJsonPreload ret = s_instance.m_objPreloadMainTitle;
		s_instance.m_objPreloadMainTitle = null;
		return ret;
	}

	//------------------------------------------
	static public void PreloadMainTitle(PopupDelegateAction func)
	//------------------------------------------
	{
		// Does nothing but call back when the singleton does not exist yet, since these preload
		// methods never create it.
		if (s_instance == null)
		{
			func();
			return;
		}

		if (s_instance.m_objPreloadMainTitle != null)
		{
			// Any earlier preload still held is destroyed before a new one is created.
			GameObject.DestroyObject(s_instance.m_objPreloadMainTitle.gameObject);
			s_instance.m_objPreloadMainTitle = null;
		}

		if (JsonPreloadMainTitle == null)
		{
			func();
			return;
		}

		// Without a "child" field there is nothing to build, so it calls back with no preload.
		if (JsonPreloadMainTitle.IsExists("child") == false)
		{
			func();
			return;
		}

		PopupJsonPreload.Create(JsonPreloadMainTitle, delegate(PopupJsonPreload obj)
		{
			s_instance.m_objPreloadMainTitle = obj;
			if (obj != null)
			{
				// Parenting under the persistent singleton keeps the preloaded tree alive across
				// scene loads until it is taken.
				s_instance.m_objPreloadMainTitle.transform.parent = s_instance.transform;
			}
			func();
		});
	}

	//------------------------------------------
	static public PopupJsonPreload GetPreloadWorldMap()
	//------------------------------------------
	{
		// Takes and clears the stored world map preload in the same way as GetPreloadMainTitle.
		if (s_instance == null)
			return null;
		PopupJsonPreload ret = s_instance.m_objPreloadWorldMap;
		s_instance.m_objPreloadWorldMap = null;
		return ret;
	}

	//------------------------------------------
	static public void PreloadWorldMap(PopupDelegateAction func)
	//------------------------------------------
	{
		// Follows the same steps as PreloadMainTitle, using the world map JSON and field.
		if (s_instance == null)
		{
			func();
			return;
		}

		if (s_instance.m_objPreloadWorldMap != null)
		{
			GameObject.DestroyObject(s_instance.m_objPreloadWorldMap.gameObject);
			s_instance.m_objPreloadWorldMap = null;
		}

		if (JsonPreloadWorldMap == null)
		{
			func();
			return;
		}

		if (JsonPreloadWorldMap.IsExists("child") == false)
		{
			func();
			return;
		}

		PopupJsonPreload.Create(JsonPreloadWorldMap, delegate(PopupJsonPreload obj)
		{
			s_instance.m_objPreloadWorldMap = obj;
			if (obj != null)
			{
				s_instance.m_objPreloadWorldMap.transform.parent = s_instance.transform;
			}
			func();
		});
	}

	//------------------------------------------
	static public PopupJsonPreload GetPreloadInGame()
	//------------------------------------------
	{
		// Takes and clears the stored in-game preload in the same way as GetPreloadMainTitle.
		if (s_instance == null)
			return null;
		PopupJsonPreload ret = s_instance.m_objPreloadInGame;
		s_instance.m_objPreloadInGame = null;
		return ret;
	}

	//------------------------------------------
	static public void PreloadInGame(PopupDelegateAction func)
	//------------------------------------------
	{
		// Follows the same steps as PreloadMainTitle, using the in-game JSON and field.
		if (s_instance == null)
		{
			func();
			return;
		}

		if (s_instance.m_objPreloadInGame != null)
		{
			GameObject.DestroyObject(s_instance.m_objPreloadInGame.gameObject);
			s_instance.m_objPreloadInGame = null;
		}

		if (JsonPreloadInGame == null)
		{
			func();
			return;
		}

		if (JsonPreloadInGame.IsExists("child") == false)
		{
			func();
			return;
		}

		PopupJsonPreload.Create(JsonPreloadInGame, delegate(PopupJsonPreload obj)
		{
			s_instance.m_objPreloadInGame = obj;
			if (obj != null)
			{
				s_instance.m_objPreloadInGame.transform.parent = s_instance.transform;
			}
			func();
		});
	}

	//-----------------------------------------------------------------------
	static public void DynamicFontRebuilt(Font font)
	{
		// Fires for any rebuilt font texture; only the font loaded here is of interest.
		if (s_instance == null || s_instance.m_font != font)
			return;

		//フォントテクスチャがクリアされていたら表示更新が必要
		//-------------------------------------------------------
		if (UnityScene.IsInGame)
		{
			// Only a rebuild during the hooking, braking or fighting states is recorded, as a flag
			// on the last fighting log.
			if (Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Hooking ||
				Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Braking ||
				Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Fighting)
			{
				TargetFishInfo.m_LastFightingLog.m_bDynFontTexRebuilt = true;
			}
		}
	}

	//-----------------------------------------------------------------------
	public static JSONObject JsonPreloadMainTitle;
	/// <summary>
	/// Filled by PreloadMainTitle's callback and emptied by GetPreloadMainTitle; the JSON above it
	/// is the source it is built from.
	/// </summary>
	public PopupJsonPreload m_objPreloadMainTitle;

	//-----------------------------------------------------------------------
	public static JSONObject JsonPreloadWorldMap;
	public PopupJsonPreload m_objPreloadWorldMap;

	//-----------------------------------------------------------------------
	public static JSONObject JsonPreloadInGame;
	public PopupJsonPreload m_objPreloadInGame;
}

//-----------------------------------------------------------------------
public class LoadFontForEditor
{
	/// <summary>
	/// Creating this object adds a FirstScene component on a new GameObject.
	/// </summary>
	public LoadFontForEditor()
	{
		GameObject obj = new GameObject();
		obj.AddComponent<FirstScene>();
	}
}

//-----------------------------------------------------------------------
public class DynamicOrBitmapText
{
	/// <summary>
	/// Only the array selected by m_use_dynamic receives text and color; the other is kept blank.
	/// </summary>
	private TextMesh[] m_arrDynamicText;
	private SpriteText[] m_arrBitmapText;
	private bool m_use_dynamic = false;

	/// <summary>
	/// The array form always selects the bitmap texts, while the single-pair form below selects the
	/// dynamic one.
	/// </summary>
	public DynamicOrBitmapText( TextMesh[] arrDynamic, SpriteText[] arrBitmap )
	{
		m_arrDynamicText = arrDynamic;
		m_arrBitmapText = arrBitmap;
		m_use_dynamic = false;
		Init();
	}

	public DynamicOrBitmapText(TextMesh dyn, SpriteText bitmap)
	{
		m_arrDynamicText = new TextMesh[]{dyn};
		m_arrBitmapText = new SpriteText[]{bitmap};
		m_use_dynamic = true;
		Init();
	}

	private void Init()
	{
		foreach (TextMesh dyn in m_arrDynamicText)
		{
			// Both kinds of text are put on the Show_NoInput layer whichever one is active.
			dyn.gameObject.layer = UnityLayer.Show_NoInput;
		}

		foreach (SpriteText bitmap in m_arrBitmapText)
		{
			bitmap.gameObject.layer = UnityLayer.Show_NoInput;
		}
	}

	public string Text
	{
		set
		{
			foreach (TextMesh dyn in m_arrDynamicText)
			{
				// Writing empty text to the inactive kind keeps the two from showing the same
				// string at once.
				dyn.text = m_use_dynamic ? value : string.Empty;
			}

			foreach (SpriteText bitmap in m_arrBitmapText)
			{
				bitmap.Text = m_use_dynamic ? string.Empty : value;
			}
		}
	}
	/// <summary>
	/// Applied to both kinds regardless of which is active.
	/// </summary>
	public float characterSize
	{
		set
		{
			foreach (TextMesh dyn in m_arrDynamicText)
			{
				dyn.characterSize = value;
			}

			foreach (SpriteText bitmap in m_arrBitmapText)
			{
				bitmap.characterSize = value;
			}
		}
	}
	public Color Color
	{
		get
		{
			if (m_use_dynamic)
			{
				// Reads the first element of the active array, so that array must not be empty.
				return m_arrDynamicText[0].color;
			}
			else
			{
				return m_arrBitmapText[0].Color;
			}
		}
		set
		{
			if (m_use_dynamic)
			{
				foreach (TextMesh dyn in m_arrDynamicText)
				{
					dyn.color = value;
				}
			}
			else
			{
				foreach (SpriteText bitmap in m_arrBitmapText)
				{
					bitmap.Color = value;
				}
			}
		}
	}
}
