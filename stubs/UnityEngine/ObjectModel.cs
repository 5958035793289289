// Stand-in for Unity (UnityEngine): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform) and the attributes the scripts carry. Lifecycle calls are dispatched by EngineLoop (Loop.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = "";
		internal bool m_destroyed;
		private static readonly List<WeakReference<Object>> s_all = new List<WeakReference<Object>>();
		private static int s_pruneAt = 4096;

		public Object()
		{
			lock (s_all)
			{
				s_all.Add(new WeakReference<Object>(this));
				if (s_all.Count >= s_pruneAt)
				{
					s_all.RemoveAll(w => { Object o; return !w.TryGetTarget(out o); });
					s_pruneAt = Math.Max(4096, s_all.Count * 2);
				}
			}
		}

		// Every object of the type that is alive and not destroyed, assets included.
		internal static List<Object> AllLive(Type type)
		{
			List<Object> list = new List<Object>();
			lock (s_all)
			{
				s_all.RemoveAll(w => { Object o; return !w.TryGetTarget(out o) || o.m_destroyed; });
				foreach (WeakReference<Object> w in s_all)
				{
					Object o;
					if (w.TryGetTarget(out o) && type.IsInstanceOfType(o)) list.Add(o);
				}
			}
			return list;
		}

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>
		/// The runtime's identity hash is returned here, and two live objects can share it, whereas
		/// Unity gives each object its own instance ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
		public override int GetHashCode() { return GetInstanceID(); }

		// Unity's rule: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.m_destroyed;
			bool bn = (object)b == null || b.m_destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if ((object)obj != null) EngineLoop.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// The flag is ignored, so this acts exactly as DestroyImmediate(obj); Unity refuses to
		/// destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go != null) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(T))) return (T)o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.SceneObjectsOfType(type).ToArray(); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && !m_destroyed && m_gameObject.activeInHierarchy && !m_gameObject.m_asset)
				{
					EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) m = EngineLoop.FindMethod(GetType(), methodName, 1 - (value == null ? 0 : 1));
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return EngineLoop.StartCoroutine(this, r as IEnumerator, methodName);
		}
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_routine == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		internal bool m_placeholder;   // blank stand-in for missing art: GetComponent adds what is asked for
		internal int m_fillDepth = EngineLoop.PlaceholderDepth;   // how deep what it adds is filled: a blank's blanks go less deep
		internal bool m_asset;         // a loaded asset (prefab), not part of the scene
		internal bool m_authored;      // a blank the host's tables say the scene or prefab holds
		private Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as a tag in this stub, whereas Unity throws when the tag being set
		/// is not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf) return false;
				}
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			EngineLoop.ChangeActive(this, () => m_activeSelf = value);
		}

		public Component AddComponent(Type type) { return EngineLoop.AddComponent(this, type, 0); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			// Unity's GetComponent never adds a component. Here a blank adds any non-abstract
			// Component type asked of it, unless Authored.s_addedByCode lists that type. So a
			// blank gives null only for abstract, listed or non-Component types.
			if (m_placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !Authored.s_addedByCode.Contains(type))
			{
				// Collider is only a base: the blank's collider is a box, as on EZ GUI controls
				if (type == typeof(Collider)) type = typeof(BoxCollider);
				return EngineLoop.AddComponent(this, type, m_fillDepth);
			}
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			// Unity gives null when nothing matches. Here a blank with no match among its active
			// children adds the component to itself through GetComponent.
			if (all.Length == 0 && m_placeholder) return GetComponent<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(this, type, includeInactive, list);
			return list.ToArray();
		}
		private static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			foreach (Transform child in go.m_transform.m_children) CollectInChildren(child.m_gameObject, type, includeInactive, list);
		}

		// Calls the method of that name (with 0 or 1 argument) on every script of this object.
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
			{
				if (c is MonoBehaviour && !c.m_destroyed && EngineLoop.CallWith((MonoBehaviour)c, methodName, value)) received = true;
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.activeInHierarchy && EngineLoop.MatchesPath(go.m_transform, name)) return go;
			}
			return null;
		}
		// The scene's tagged objects (its cameras, its UI parts) are not here: the first one asked
		// for becomes a blank placeholder of the scene, which adds the components asked of it.
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.activeInHierarchy && go.tag == tag) return go;
			}
			// Unity gives null when no active object has the tag. This stub gives null only with
			// no active scene or for Untagged; otherwise it adopts a matching blank or makes a new
			// one.
			if (string.IsNullOrEmpty(EngineLoop.s_activeScene) || tag == "Untagged") return null;
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				// a scene object registered under the tag's name is the tagged one
				if (go.activeInHierarchy && go.m_placeholder && go.name == tag && go.tag == "Untagged")
				{
					go.tag = tag;
					return go;
				}
			}
			GameObject made = new GameObject(tag, false);
			made.m_placeholder = true;
			made.tag = tag;
			return made;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		private Vector3 m_localPosition = Vector3.zero;
		private Quaternion m_localRotation = Quaternion.identity;
		private Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		internal Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		// A blank placeholder (missing art) gets the blank children asked of it by index, as it gets components.
		public Transform GetChild(int index)
		{
			// On an object that is not a blank, an index out of range throws the list's
			// ArgumentOutOfRangeException, where Unity throws its own exception. On a blank, a
			// negative index skips the loop and still throws.
			while (m_gameObject.m_placeholder && index >= m_children.Count && index >= 0)
			{
				GameObject child = new GameObject(m_gameObject.name + "_" + m_children.Count, m_gameObject.m_asset);
				child.m_placeholder = true;
				child.transform.SetParent(this, false);
			}
			return m_children[index];
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			EngineLoop.ChangeActive(m_gameObject, () =>
			{
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = p;
				if (p != null) p.m_children.Add(this);
			});
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(ps.x == 0f ? scale.x : scale.x / ps.x, ps.y == 0f ? scale.y : scale.y / ps.y, ps.z == 0f ? scale.z : scale.z / ps.z);
			}
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
				{
					if (c.m_gameObject.name == part) { found = c; break; }
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(Vector3 eulerAngles) { m_localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			if (relativeTo == Space.Self) Rotate(new Vector3(x, y, z));
			else rotation = Quaternion.Euler(x, y, z) * rotation;
		}
		public void Rotate(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }

		// Moves along the object's own axes.
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		// The old forms: angle in radians, about a world axis through the object / about a local axis.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }
		public void RotateAroundLocal(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1E-10f) return;
			Quaternion q = Quaternion.FromToRotation(Vector3.forward, dir);
			// keep the up vector as close to world up as possible
			Vector3 up = q * Vector3.up;
			Vector3 wantUp = Vector3.Cross(dir.normalized, Vector3.Cross(Vector3.up, dir.normalized));
			if (wantUp.sqrMagnitude > 1E-10f)
			{
				float angle = Vector3.Angle(up, wantUp);
				if (Vector3.Dot(Vector3.Cross(up, wantUp), dir) < 0f) angle = -angle;
				q = Quaternion.AngleAxis(angle, dir) * q;
			}
			rotation = q;
		}

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped, whereas Unity's attribute keeps it in its header field.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped, whereas Unity's attribute keeps it for its componentMenu
		/// property.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		/// <summary>
		/// Only the one-type form exists in this stub; Unity also has constructors taking two or
		/// three types, stored in m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }
}
