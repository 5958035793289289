// Stand-in for Unity (UnityEngine.SceneManagement, Resources): scenes come from the host's registry
// (EngineLoop.RegisterScene), assets are blank placeholders, since no engine scene or art exists here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private string m_name;
		internal Scene(string name) { m_name = name; }
		public string name { get { return m_name; } }
	}

	public static class SceneManager
	{
		// As in Unity, the load completes at the start of the next frame.
		public static void LoadScene(string sceneName)
		{
			if (!EngineLoop.s_scenes.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
				return;
			}
			EngineLoop.s_pendingScene = sceneName;
		}

		public static Scene GetActiveScene() { return new Scene(EngineLoop.s_activeScene); }

		internal static void LoadNow(string sceneName)
		{
			foreach (GameObject go in new List<GameObject>(EngineLoop.SceneObjects()))
			{
				if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroy) EngineLoop.DestroyNow(go);
			}
			EngineLoop.s_activeScene = sceneName;
			Time.LevelLoaded();
			Random.Restart();
			GameObject root = new GameObject(sceneName);
			root.m_placeholder = true;   // the scene's other components (its camera) are not here: asked for, they are added
			GameObject camera = new GameObject("Camera");   // and the object it sits under (scripts ask their parent's camera)
			camera.m_placeholder = true;
			root.transform.SetParent(camera.transform, false);
			// the objects first, then the scripts: a script's field of another script the scene holds is set to that one
			foreach (object held in EngineLoop.s_sceneObjects[sceneName])
			{
				if (held is string && ((string)held).StartsWith("tag:"))
				{
					root.tag = ((string)held).Substring(4);
					continue;
				}
				Type script = held as Type;
				// a name may be a path ("Panel/Child"): each object along it is made once
				Transform parent = root.transform;
				foreach (string part in (script != null ? script.Name : (string)held).Split('/'))
				{
					Transform found = parent.Find(part);
					GameObject go = found != null ? found.gameObject : new GameObject(part);
					go.m_placeholder = true;
					if (found == null) go.transform.SetParent(parent, false);
					parent = go.transform;
				}
			}
			s_loading = root.transform;
			foreach (object held in EngineLoop.s_sceneObjects[sceneName])
			{
				if (held is Type) Script((Type)held);
			}
			s_loading = null;
			EngineLoop.AddComponent(root, EngineLoop.s_scenes[sceneName], EngineLoop.PlaceholderDepth);
		}

		// The scene being loaded, while its scripts are added.
		private static Transform s_loading;

		// The script of that type the scene being loaded holds (added now if it is not yet), or null.
		internal static Component Script(Type type)
		{
			if (s_loading == null || !type.IsSubclassOf(typeof(MonoBehaviour))) return null;
			foreach (object held in EngineLoop.s_sceneObjects[EngineLoop.s_activeScene])
			{
				Type script = held as Type;
				if (script == null || !type.IsAssignableFrom(script)) continue;
				GameObject go = s_loading.Find(script.Name).gameObject;
				return go.GetComponent(script) ?? EngineLoop.AddComponent(go, script, EngineLoop.PlaceholderDepth);
			}
			return null;
		}
	}
}

namespace UnityEngine
{
	// Blank placeholders for the art and scene references that do not exist here.
	internal static class Placeholders
	{
		// Serialized fields as Unity sees them: public or [SerializeField], not static, not readonly, not
		// [NonSerialized], of a type Unity serializes.
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
				}
			}
		}

		// Primitives, strings, enums, engine objects and values, [Serializable] classes and structs, and
		// arrays or lists of these; not delegates, dictionaries or other generic types.
		internal static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
		}

		// Gives each null serialized reference field of c (a UnityEngine.Object type, or an array of one)
		// a blank object of that type (an array a few, or as many as the host says were authored);
		// components and game objects are made children of c's object. A list or an array of plain
		// [Serializable] entries gets blank entries only where the host gives its authored length.
		internal const int AuthoredListLength = 4;

		internal static void Fill(Component c, int depth)
		{
			FillFields(c, c.GetType(), c.gameObject, depth);
		}

		// entry: the key of the list entry target is ("Script.field[2]"), whose own fields the host may give lengths of
		private static void FillFields(object target, Type type, GameObject owner, int depth, string entry = null)
		{
			foreach (FieldInfo f in SerializedFields(type))
			{
				// an array left empty (or of empty slots) by its initializer is unauthored too: the editor's list replaces it
				object v = f.GetValue(target);
				bool slots = v is object[] && ((object[])v).Length > 0 && Array.TrueForAll((object[])v, e => e == null);
				if (v != null && !(v is Array && ((Array)v).Length == 0) && !slots && !(v is IList && ((IList)v).Count == 0 && !f.FieldType.IsArray)) continue;
				Type ft = f.FieldType;
				string key = target is Component ? Authored.Key((Component)target, f.Name) ?? Authored.Key(type, f.Name) : Authored.Key(type, f.Name);
				if (entry != null && Authored.s_lengths.ContainsKey(entry + "." + f.Name)) key = entry + "." + f.Name;
				Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
				if (element != null)
				{
					int length;
					bool authored = Authored.s_lengths.TryGetValue(key, out length);
					if (!authored && (!ft.IsArray || !typeof(Object).IsAssignableFrom(element))) continue;
					if (!authored) length = slots ? ((Array)v).Length : AuthoredListLength;
					// an authored list: its blank entries (none when the type can't be made)
					List<object> entries = new List<object>();
					for (int i = 0; i < length; i++)
					{
						object o = MakeValue(element, f.Name + i, owner, depth, key, key + "[" + i + "]");
						if (o != null) entries.Add(o);
					}
					if (ft.IsArray)
					{
						Array a = Array.CreateInstance(element, entries.Count);
						for (int i = 0; i < entries.Count; i++) a.SetValue(entries[i], i);
						f.SetValue(target, a);
					}
					else
					{
						IList list = (IList)(v ?? Activator.CreateInstance(ft));
						foreach (object o in entries) list.Add(o);
						f.SetValue(target, list);
					}
				}
				else if (typeof(Object).IsAssignableFrom(ft))
				{
					// a field the host gives length 0 was not set in the editor (the code sets it)
					int set;
					if (Authored.s_lengths.TryGetValue(key, out set) && set == 0) continue;
					// a blank the scene or prefab holds under the field's name, below c's object, or the script of the
					// field's type the scene holds, is the one set in the editor
					GameObject held = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) ? Held(owner.transform, f.Name) : null;
					// a camera the host gives the script's own object (path "") is the one its camera field was set to
					if (held == null && ft == typeof(Camera) && target is Component && Authored.HoldsOwn(type, ft)) held = owner;
					Object o = held != null ? (ft == typeof(GameObject) ? held : held.GetComponent(ft)) : (Object)SceneManagement.SceneManager.Script(ft) ?? (Object)MakeValue(ft, f.Name, owner, depth, key);
					if ((object)o != null) f.SetValue(target, o);
					// a [Serializable] entry's other objects sit under its own transform (the parent that moves them)
					if (entry != null && o is Transform) owner = ((Transform)o).gameObject;
				}
			}
		}

		// A blank entry of an authored field: an engine object (with what the host says its object holds),
		// or a [Serializable] value whose own fields are filled the same way.
		// The object of a list's entry holds what the host gives for the list and for that entry ("Script.field[1]").
		private static object MakeValue(Type type, string name, GameObject owner, int depth, params string[] keys)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = Make(type, name, owner, depth);
				GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
				foreach (string key in keys)
				{
					if (go != null) Authored.AddHeld(go, key);
				}
				return o;
			}
			if (type.IsValueType || type == typeof(string) || !Serializable(type) || depth <= 0) return null;
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			object value = ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			FillFields(value, type, owner, depth - 1, keys.Length > 1 ? keys[1] : null);
			return value;
		}

		// A blank named name among t's descendants that holds no script and was not made for a script's field
		// (the objects a scene or a prefab lists by path, and blank game objects).
		private static GameObject Held(Transform t, string name)
		{
			foreach (Transform child in t.m_children)
			{
				GameObject go = child.m_gameObject;
				if (go.name == name && go.m_placeholder && (go.m_authored || go.m_components.Count == 1 && go.m_fillDepth == EngineLoop.PlaceholderDepth)) return go;
				go = Held(child, name);
				if (go != null) return go;
			}
			return null;
		}

		internal static Object Make(Type type, string name, GameObject owner, int depth)
		{
			if (type.IsAbstract || type.IsInterface) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, owner != null ? owner.m_asset : true);
				go.m_placeholder = true;
				// a blank for a script's field holds less than the one above it (so blanks asked of blanks end); a game object (a prefab) holds all
				if (type != typeof(GameObject)) go.m_fillDepth = depth - 1;
				if (owner != null) go.transform.SetParent(owner.transform, false);
				if (type == typeof(GameObject)) return go;
				if (type == typeof(Transform)) return go.transform;
				return EngineLoop.AddComponent(go, type, depth - 1);
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null) return null;
			Object asset = (Object)ctor.Invoke(null);
			asset.name = name;
			return asset;
		}
	}

	/// <summary>
	/// What the editor authored in the scenes and prefabs, where the code does not make it itself: the
	/// length of a list a script's field holds, and the named objects (with their components) that a
	/// script's object, a field's object or a loaded prefab holds. The host gives these from its tables;
	/// the blanks are made with them. An owner is a script's type name ("WorldMapUI"), a field
	/// ("PopupMenuCamera.m_buttons": each entry's object, for a list; "PopupMenuCamera.m_buttons[6]": one
	/// entry's), or a prefab's path or name
	/// ("UI/WorldMapPanel/WorldMap1st").
	/// </summary>
	public static class Authored
	{
		internal static readonly Dictionary<string, int> s_lengths = new Dictionary<string, int>();
		internal static readonly Dictionary<string, List<KeyValuePair<string, Type[]>>> s_held = new Dictionary<string, List<KeyValuePair<string, Type[]>>>();

		internal static readonly Dictionary<string, List<KeyValuePair<string, object>>> s_values = new Dictionary<string, List<KeyValuePair<string, object>>>();

		public static void SetListLength(string field, int length) { s_lengths[field] = length; }

		// The scripts no scene or prefab holds: the code adds them itself, so a blank asked for one does not make it.
		internal static readonly HashSet<Type> s_addedByCode = new HashSet<Type>();
		public static void AddedByCode(Type script) { s_addedByCode.Add(script); }

		// A value the editor set on the owner's object: the field of that name of its component that has one,
		// or of the object itself ("active": its active checkbox).
		public static void SetValue(string owner, string field, object value)
		{
			List<KeyValuePair<string, object>> list;
			if (!s_values.TryGetValue(owner, out list)) s_values[owner] = list = new List<KeyValuePair<string, object>>();
			list.Add(new KeyValuePair<string, object>(field, value));
		}

		// path "" is the owner's own object; "A/B" makes A, then B below it.
		public static void Hold(string owner, string path, params Type[] components)
		{
			List<KeyValuePair<string, Type[]>> list;
			if (!s_held.TryGetValue(owner, out list)) s_held[owner] = list = new List<KeyValuePair<string, Type[]>>();
			list.Add(new KeyValuePair<string, Type[]>(path, components));
		}

		// The field's key under the type that declares it, or under a subclass the host names.
		internal static string Key(Type type, string field)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				string key = t.Name + "." + field;
				if (s_lengths.ContainsKey(key) || s_held.ContainsKey(key) || s_values.ContainsKey(key)) return key;
			}
			return type.Name + "." + field;
		}

		// The key of a field of a blank made for a script's field, where the host names it under that
		// field ("Script.field.itsField"): what the editor set on that one object; null when it does not.
		internal static string Key(Component c, string field)
		{
			Transform parent = c.gameObject.transform.parent;
			if (parent == null) return null;
			foreach (Component owner in parent.gameObject.m_components)
			{
				string key = owner.GetType().Name + "." + c.gameObject.name + "." + field;
				if (s_lengths.ContainsKey(key)) return key;
			}
			return null;
		}

		// Whether the host gives the script's own object (path "") a component of that type.
		internal static bool HoldsOwn(Type script, Type component)
		{
			List<KeyValuePair<string, Type[]>> list;
			for (Type t = script; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				if (s_held.TryGetValue(t.Name, out list) && list.Exists(h => h.Key.Length == 0 && Array.IndexOf(h.Value, component) >= 0)) return true;
			}
			return false;
		}

		// Makes what the owner holds below go (a script's type and its base types hold theirs).
		internal static void AddHeld(GameObject go, Type script)
		{
			for (Type t = script; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) AddHeld(go, t.Name);
		}

		internal static void AddHeld(GameObject go, string owner)
		{
			List<KeyValuePair<string, object>> values;
			if (s_values.TryGetValue(owner, out values))
			{
				foreach (KeyValuePair<string, object> value in values)
				{
					List<Object> targets = new List<Object>(go.GetComponents(typeof(Component)));
					targets.Add(go);
					foreach (Object c in targets)
					{
						FieldInfo f = c.GetType().GetField(value.Key);
						if (f != null && f.FieldType.IsInstanceOfType(value.Value)) f.SetValue(c, value.Value);
						// or its property of that name (a transform's place)
						PropertyInfo p = f == null ? c.GetType().GetProperty(value.Key) : null;
						if (p != null && p.CanWrite && p.PropertyType.IsInstanceOfType(value.Value)) p.SetValue(c, value.Value);
					}
				}
			}
			List<KeyValuePair<string, Type[]>> list;
			if (!s_held.TryGetValue(owner, out list)) return;
			foreach (KeyValuePair<string, Type[]> held in list)
			{
				Transform parent = go.transform;
				if (held.Key.Length > 0)
				{
					foreach (string part in held.Key.Split('/'))
					{
						Transform found = parent.Find(part);
						GameObject child = found != null ? found.gameObject : new GameObject(part, go.m_asset);
						child.m_placeholder = true;
						child.m_authored = true;
						if (found == null) child.transform.SetParent(parent, false);
						parent = child.transform;
					}
				}
				foreach (Type type in held.Value)
				{
					if (parent.gameObject.GetComponent(type.Name) == null) EngineLoop.AddComponent(parent.gameObject, type, EngineLoop.PlaceholderDepth);
				}
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public class TextAsset : Object
	{
		private string m_text;
		public TextAsset() { m_text = ""; }
		internal TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		// Text resources the project ships are read from <Application.dataPath>/Resources/<path>.<ext>.
		private static string ShippedFile(string path)
		{
			string dir = Path.Combine(Application.dataPath, "Resources");
			string baseName = Path.Combine(dir, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string ext in new string[] { ".txt", ".bytes", ".json", ".xml", ".csv", ".fnt" })
			{
				if (File.Exists(baseName + ext)) return baseName + ext;
			}
			return null;
		}

		// The kind of asset an untyped path names, read from the folder conventions the code uses.
		internal static Type KindOf(string path)
		{
			string[] parts = path.Split('/');
			string last = parts[parts.Length - 1];
			if (parts[0] == "Shader" || parts[0] == "Custom") return typeof(Shader);
			if (Array.IndexOf(parts, "Material") >= 0 || last.EndsWith("_Material")) return typeof(Material);
			if (parts[0] == "Font") return typeof(TextAsset);
			if (Array.IndexOf(parts, "Texture") >= 0 || last.StartsWith("tex_")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_cache))
			{
				if (ReferenceEquals(p.Value, assetToUnload)) s_cache.Remove(p.Key);
			}
			EngineLoop.DestroyNow(assetToUnload);
		}

		// The blank assets hold no memory worth freeing, so this is a garbage collection; it completes at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			return new AsyncOperation();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = Object.AllLive(type);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}

		public static Object Load(string path) { return Load(path, null); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = ShippedFile(path);
			Type type = systemTypeInstance ?? (file != null ? typeof(TextAsset) : KindOf(path));
			string key = type.FullName + ":" + path;
			Object o;
			if (s_cache.TryGetValue(key, out o) && o != null) return o;
			if (type == typeof(TextAsset)) o = new TextAsset(file != null ? File.ReadAllText(file) : "");
			else if (type == typeof(Object)) o = Placeholders.Make(typeof(GameObject), "", null, EngineLoop.PlaceholderDepth);
			else o = Placeholders.Make(type, "", null, EngineLoop.PlaceholderDepth);
			if ((object)o == null) return null;
			if (o is GameObject) Authored.AddHeld((GameObject)o, path);
			o.name = Path.GetFileName(path);
			s_cache[key] = o;
			return o;
		}
	}
}
