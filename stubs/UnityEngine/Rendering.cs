// Stand-in for Unity (UnityEngine): rendering types keep their state and draw nothing. Camera projections
// are real math, so that screen <-> world conversions give the positions the scripts expect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		internal float nearClipPlane = 0.3f;
		internal float farClipPlane = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		internal bool orthographic;
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }

		private float m_aspect = -1f;
		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (float)pixelWidth / pixelHeight; }
			set { m_aspect = value; }
		}
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.SceneObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				}
				GameObject tagged = GameObject.FindWithTag("MainCamera");
				Camera made = tagged == null || tagged.m_placeholder == false ? null : tagged.GetComponent<Camera>();
				return made != null && made.enabled ? made : null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// camera space: x right, y up, looking down -z (as Unity)
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1f;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				float n = nearClipPlane, f = farClipPlane;
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / (f - n);
					m.m23 = -(f + n) / (f - n);
					m.m33 = 1f;
				}
				else
				{
					float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					m.m00 = t / aspect;
					m.m11 = t;
					m.m22 = -(f + n) / (f - n);
					m.m23 = -2f * f * n / (f - n);
					m.m32 = -1f;
				}
				return m;
			}
		}

		// Half extents of the view at distance 1 (perspective) or in world units (orthographic).
		private Vector2 HalfView(float distance)
		{
			if (orthographic) return new Vector2(orthographicSize * aspect, orthographicSize);
			float h = Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * distance;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(local.z);
			float vx = half.x == 0f ? 0.5f : (local.x / half.x + 1f) * 0.5f;
			float vy = half.y == 0f ? 0.5f : (local.y / half.y + 1f) * 0.5f;
			return new Vector3(vx, vy, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView(position.z);
			float nx = position.x / pixelWidth * 2f - 1f;
			float ny = position.y / pixelHeight * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(nx * half.x, ny * half.y, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 a = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 b = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}
	}

	public class Renderer : Component
	{
		private Material m_material;
		public bool enabled { get; set; } = true;
		public Material material
		{
			get
			{
				if ((object)m_material == null) m_material = new Material();
				return m_material;
			}
			set { m_material = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }

		// World bounds: those of the mesh on this object (if any), moved and scaled by the transform.
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = gameObject.GetComponent<MeshFilter>();
				Bounds local = mf != null && (object)mf.m_mesh != null ? mf.m_mesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds { get; set; }
	}

	public class MeshFilter : Component
	{
		internal Mesh m_mesh;
		public Mesh mesh
		{
			get
			{
				if ((object)m_mesh == null) m_mesh = new Mesh();
				return m_mesh;
			}
			set { m_mesh = value; }
		}
	}

	public class Mesh : Object
	{
		private Vector3[] m_vertices = new Vector3[0];
		private int[] m_indices = new int[0];
		private MeshTopology m_topology;

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public int vertexCount { get { return m_vertices.Length; } }
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];

		internal Bounds bounds
		{
			get
			{
				if (m_vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = m_vertices[0], max = m_vertices[0];
				foreach (Vector3 v in m_vertices)
				{
					min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
					max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			m_indices = (int[])indices.Clone();
			m_topology = topology;
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_indices = new int[0];
			uv = new Vector2[0];
			colors = new Color[0];
		}
	}

	public class Shader : Object
	{
		internal Shader() { }
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }

		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public Color GetColor(string name)
		{
			Color c;
			return m_colors.TryGetValue(name, out c) ? c : (name == "_Color" ? Color.white : Color.clear);
		}
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public void SetTexture(string name, Texture value) { m_textures[name] = value; }
		public void SetTextureOffset(string name, Vector2 offset) { m_offsets[name] = offset; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture
		{
			get
			{
				Texture t;
				return m_textures.TryGetValue("_MainTex", out t) ? t : null;
			}
			set { SetTexture("_MainTex", value); }
		}
		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 v;
				return m_offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero;
			}
			set { SetTextureOffset("_MainTex", value); }
		}

		// Nothing is drawn, so a pass is always ready.
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		private Color32[] m_pixels;

		internal Texture2D() : this(8, 8, TextureFormat.RGB24, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color32[width * height];
		}

		public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }
		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Array.Copy(colors, m_pixels, colors.Length);
		}

		// Reads from the screen, which holds nothing drawn (black).
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx < width && ty < height) m_pixels[ty * width + tx] = new Color32(0, 0, 0, 255);
				}
			}
		}

		public void Apply() { }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color32[width * height];
			return true;
		}

		public byte[] EncodeToJPG() { return JpegEncoder.Encode(m_pixels, width, height); }
	}

	public class RenderTexture : Texture
	{
		private bool m_created;
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}
		public bool useMipMap { get; set; }
		public bool isPowerOfTwo { get; set; }
		public bool Create() { m_created = true; return true; }
		public void Release() { m_created = false; }
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public LightType type { get; set; } = LightType.Point;
		public int cullingMask { get; set; } = -1;
		public float range { get; set; } = 10f;
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Font font { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public static event Action<Font> textureRebuilt;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	// Immediate-mode drawing: nothing is drawn.
	public static class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Vertex3(float x, float y, float z) { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	// Immediate-mode GUI: nothing is drawn and nobody clicks, so the controls return what they were given.
	public static class GUI
	{
		public static bool enabled { get; set; } = true;
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static string TextArea(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text, int maxLength) { return text; }
		public static string TextField(Rect position, string text) { return text; }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
	}

	public static class GUILayout
	{
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public sealed class GUILayoutOption
	{
	}

	// Layer names are given numbers on first use, after Unity's built-in ones.
	public struct LayerMask
	{
		private static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		public static int NameToLayer(string layerName)
		{
			int i = s_layers.IndexOf(layerName);
			if (i >= 0 && layerName != "") return i;
			if (s_layers.Count >= 32) return -1;
			s_layers.Add(layerName);
			return s_layers.Count - 1;
		}
	}
}
