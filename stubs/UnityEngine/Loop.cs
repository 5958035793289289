// Stand-in for Unity (UnityEngine): the frame loop, lifecycle dispatch, coroutines, Invoke, Time.
//
// Host-facing API (the host program and the tests use only this):
//   EngineLoop.RegisterScene(string name, System.Type rootScript, params object[] objects)  scene name -> the
//                                        MonoBehaviour type that is its root, and the other objects the scene holds:
//                                        a name or a path "A/B" of names (objects its scripts find by GameObject.Find,
//                                        among a parent's children, or, named as a tag, by FindWithTag) or a script type (an
//                                        object of that name with that script); SceneManager.LoadScene /
//                                        Application.LoadLevel create them as blank placeholders, then a GameObject
//                                        named after the scene with the root script (serialized fields get blanks);
//                                        "tag:T" tags that root object T (a root script that sits on the main camera).
//   EngineLoop.Frame()                   runs one frame: pending scene load, Start, FixedUpdate, Update, Invoke,
//                                        coroutines, LateUpdate, WaitForEndOfFrame, pending Destroy.
//   EngineLoop.FrameTime                 seconds one Frame() advances (before Time.timeScale); default 1/60. The real time
//                                        (Time.realtimeSinceStartup) goes on by as much a frame; a frame starts when the web
//                                        transfers started before it are done, so a run goes alike every time.
//   EngineLoop.QuitRequested             true once Application.Quit() was called.
//   EngineLoop.Reset()                   destroys every object, forgets scenes, time, input and the quit flag (tests).
//   EngineLoop.SetKey(KeyCode, bool)     holds / releases a key from the next Frame() on.
//   EngineLoop.SetMouse(Vector3, bool)   mouse position and left button from the next Frame() on.
//   EngineLoop.SetTouches(params Touch[]) the touches Input reports from the next Frame() on.
//   EngineLoop.SetAcceleration(Vector3)  the device acceleration Input reports from the next Frame() on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float FrameTime = 1f / 60f;
		public static bool QuitRequested;

		// Levels of placeholders: a blank object's own serialized fields get blanks too, down to this depth.
		internal const int PlaceholderDepth = 3;

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Type> s_scenes = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, object[]> s_sceneObjects = new Dictionary<string, object[]>();
		internal static string s_pendingScene;
		internal static string s_activeScene = "";
		private static bool s_inEndOfFrame;
		private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		public static void RegisterScene(string name, Type rootScript, params object[] objects)
		{
			s_scenes[name] = rootScript;
			s_sceneObjects[name] = objects;
		}

		public static void SetKey(KeyCode key, bool held) { if (held) Input.s_fedKeys.Add(key); else Input.s_fedKeys.Remove(key); }
		public static void SetMouse(Vector3 position, bool button) { Input.s_fedMouse = position; Input.s_fedButton = button; }
		public static void SetTouches(params Touch[] touches) { Input.s_fedTouches = touches ?? new Touch[0]; }
		// The touches of the frame that is running (a finger on the screen while its tap is handled), until the next frame.
		public static void SetTouchesNow(params Touch[] touches) { Input.s_touches = touches ?? new Touch[0]; }
		public static void SetAcceleration(Vector3 acceleration) { Input.s_fedAcceleration = acceleration; }

		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.m_parent == null) DestroyNow(go);
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_sceneObjects.Clear();
			s_pendingScene = null;
			s_activeScene = "";
			QuitRequested = false;
			Time.ResetClock();
			Input.ResetInput();
			Resources.s_cache.Clear();
		}

		public static void Frame()
		{
			// a device's frame takes real time, in which the web transfers started before it go on
			WWW.FinishPending();
			Time.Advance(FrameTime);
			Input.NextFrame();
			if (s_pendingScene != null)
			{
				string scene = s_pendingScene;
				s_pendingScene = null;
				SceneManagement.SceneManager.LoadNow(scene);
			}
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (!b.m_started && Live(b) && b.m_enabled)
				{
					b.m_started = true;
					object r = CallResult(b, "Start");
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, "Start");
				}
			}
			if (Time.timeScale > 0f)
			{
				Each("FixedUpdate");
				Rigidbody.Simulate(Time.deltaTime);
			}
			Each("Update");
			RunInvokes();
			StepCoroutines(false);
			Each("LateUpdate");
			s_inEndOfFrame = true;
			StepCoroutines(true);
			s_inEndOfFrame = false;
			for (int i = 0; i < s_destroyQueue.Count; i++)
			{
				if (s_destroyQueue[i].Value <= Time.time)
				{
					Object o = s_destroyQueue[i].Key;
					s_destroyQueue.RemoveAt(i--);
					DestroyNow(o);
				}
			}
		}

		private static bool Live(Behaviour b)
		{
			return !b.m_destroyed && !b.m_gameObject.m_asset && b.m_gameObject.activeInHierarchy;
		}

		private static void Each(string method)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_started && b.m_enabled && Live(b)) Call(b, method);
			}
		}

		// ---- reflection helpers ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		internal static void Call(Behaviour b, string method) { CallResult(b, method); }

		internal static object CallResult(Behaviour b, string method)
		{
			MethodInfo m = FindMethod(b.GetType(), method, 0);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// Calls a method by name with 0 or 1 argument; false when the script has no such method.
		internal static bool CallWith(MonoBehaviour b, string method, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), method, 1);
			object[] args = new object[] { value };
			if (m == null || (value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				m = FindMethod(b.GetType(), method, 0);
				args = null;
			}
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, method);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// ---- objects ----

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && !go.m_asset) yield return go;
			}
		}

		internal static List<Object> SceneObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_components)
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
				}
			}
			return list;
		}

		internal static bool MatchesPath(Transform t, string path)
		{
			bool absolute = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.m_gameObject.name != parts[i]) return false;
				t = t.m_parent;
			}
			return !absolute || t == null;
		}

		internal static Component AddComponent(GameObject go, Type type, int fillDepth)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (req.m_Type0 != null && go.GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(go, req.m_Type0, fillDepth);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (go.m_placeholder) c.name = go.name;
			if (fillDepth > 0) Authored.AddHeld(go, type);
			if (fillDepth > 0) Placeholders.Fill(c, fillDepth);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				s_behaviours.Add(b);
				if (!go.m_asset && go.activeInHierarchy) Awaken(b);
			}
			return c;
		}

		private static void Awaken(MonoBehaviour b)
		{
			b.m_awoken = true;
			Call(b, "Awake");
			if (b.m_enabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		// Runs change (which alters activeSelf or the parent) and sends Awake/OnEnable/OnDisable to every
		// behaviour whose object became active or inactive in the hierarchy.
		internal static void ChangeActive(GameObject go, Action change)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go.transform, tree);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			if (go.m_asset) return;
			for (int i = 0; i < tree.Count; i++)
			{
				bool now = tree[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in tree[i].m_components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.m_destroyed) continue;
					if (now)
					{
						if (!b.m_awoken) Awaken(b);
						else if (b.m_enabled) Call(b, "OnEnable");
					}
					else
					{
						if (b.m_awoken && b.m_enabled) Call(b, "OnDisable");
						StopCoroutines(b, x => true);
					}
				}
			}
		}

		private static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.m_gameObject);
			foreach (Transform c in t.m_children) Collect(c, list);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.m_gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.m_components.ToArray())
				{
					if (!(c is Transform)) DestroyComponent(c, active);
				}
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				s_objects.Remove(go);
				go.transform.m_destroyed = true;
				go.m_destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DestroyComponent(comp, comp.m_gameObject.activeInHierarchy);
				return;
			}
			obj.m_destroyed = true;
		}

		private static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b, x => true);
				s_invokes.RemoveAll(e => e.owner == b);
				if (b.m_awoken && b.m_enabled && active) Call(b, "OnDisable");
				if (b.m_awoken) Call(b, "OnDestroy");
				s_behaviours.Remove(b);
			}
			c.m_gameObject.m_components.Remove(c);
			c.m_destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			List<Component> created = new List<Component>();
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform))
				{
					CopyFields(src, (Component)pair.Value, map);
					created.Add((Component)pair.Value);
				}
			}
			foreach (Component c in created)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null)
				{
					s_behaviours.Add(b);
					if (!b.m_destroyed && !b.m_awoken && c.gameObject.activeInHierarchy) Awaken(b);
				}
			}
			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_activeSelf = src.m_activeSelf;
			go.m_placeholder = src.m_placeholder;
			go.m_authored = src.m_authored;
			go.m_fillDepth = src.m_fillDepth;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_parent = go.transform;
				go.transform.m_children.Add(cc.transform);
			}
			return go;
		}

		// Copies the serialized fields (public or [SerializeField]) of scripts, as Unity does, and the whole
		// state of the engine's own components; references into the copied hierarchy point at the copies.
		private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
			IEnumerable<FieldInfo> fields = Placeholders.SerializedFields(src.GetType());
			if (!(src is MonoBehaviour))
			{
				List<FieldInfo> all = new List<FieldInfo>();
				for (Type t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// collections (an animation's states) start afresh in the copy
						if (!f.IsInitOnly && !(f.GetValue(src) is ICollection)) all.Add(f);
					}
				}
				fields = all;
			}
			foreach (FieldInfo f in fields)
			{
				f.SetValue(dst, Remap(f.GetValue(src), map, 0));
			}
		}

		// Serialized data is copied by value (as Unity does, to a limited depth); engine objects by reference.
		private static object Remap(object value, Dictionary<Object, Object> map, int depth)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object to;
				return map.TryGetValue(o, out to) ? to : o;
			}
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object x in (IList)value) list.Add(Remap(x, map, depth));
				return list;
			}
			if (value != null && value.GetType().IsClass && !(value is string) && Placeholders.Serializable(value.GetType()) && depth < 7)
			{
				Type t = value.GetType();
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
					? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Placeholders.SerializedFields(t))
				{
					f.SetValue(copy, Remap(f.GetValue(value), map, depth + 1));
				}
				return copy;
			}
			return value;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_owner = owner;
			c.m_routine = routine;
			c.m_methodName = methodName;
			c.m_stack.Push(routine);
			s_coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_owner == owner && which(c)) Finish(c);
			}
		}

		private static void Finish(Coroutine c)
		{
			c.m_done = true;
			c.m_stack.Clear();
			s_coroutines.Remove(c);
		}

		private static void Step(Coroutine c)
		{
			c.m_lastStep = Time.frameCount;
			while (!c.m_done)
			{
				if (c.m_stack.Count == 0)
				{
					Finish(c);
					return;
				}
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.m_done) return;
				if (!moved)
				{
					c.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine && ((Coroutine)y).m_done) continue;
				c.m_wait = y;
				if (y is WaitForSeconds) c.m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
				if (y is WaitForEndOfFrame) c.m_eofFrame = s_inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
				return;
			}
		}

		private static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				object w = c.m_wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame && Time.frameCount >= c.m_eofFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.m_resumeAt && c.m_lastStep < Time.frameCount;
				else if (w is Coroutine) ready = ((Coroutine)w).m_done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else ready = c.m_lastStep < Time.frameCount;
				if (ready) Step(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time || !s_invokes.Contains(e)) continue;
				s_invokes.Remove(e);
				if (!e.owner.m_destroyed && !CallWith(e.owner, e.method, null))
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_methodName;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_resumeAt;
		internal int m_eofFrame;
		internal int m_lastStep;
		internal bool m_done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public static class Time
	{
		// The device's real time: each frame takes its frame time, whatever the time scale, and each
		// reading of the clock a microsecond (a wait that reads it over and over within a frame ends).
		private static double s_realtime;
		private static float s_levelLoadTime;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { s_realtime += 1e-6; return (float)s_realtime; } }
		public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }

		internal static void Advance(float frameTime)
		{
			frameCount++;
			s_realtime += frameTime;
			deltaTime = frameTime * timeScale;
			smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			time += deltaTime;
		}

		internal static void LevelLoaded() { s_levelLoadTime = time; }

		internal static void ResetClock()
		{
			time = 0f;
			deltaTime = 0f;
			smoothDeltaTime = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			s_levelLoadTime = 0f;
			s_realtime = 0d;
		}
	}
}
