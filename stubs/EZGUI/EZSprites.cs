// Stand-in for EZ GUI (the sprite part): SpriteRoot, SpriteBase, PackedSprite, SpriteRootMeshType.
// Nothing is drawn; a sprite keeps its size, anchor, colour, UVs, material, mesh kind, bar value and
// visibility, and gives them back; its corners are worked out from size and anchor.
using UnityEngine;

public enum SpriteRootMeshType
{
	Image,
	Image3x3,
	Poly2x2
}

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT,
		TEXTURE_OFFSET,
		NONE
	}

	public float width;
	public float height;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
	public Color color = Color.white;
	public Vector3 hsl;
	public SpriteRootMeshType meshType = SpriteRootMeshType.Image;
	public float resizeBarValue = 1f;
	public bool uvsInitialized;
	public Camera renderCamera;

	protected bool m_hidden;
	protected Rect m_uvs = new Rect(0f, 0f, 1f, 1f);
	protected Material m_material;

	// EZ GUI builds the sprite's quad in its object's mesh: the four corners and their UVs.
	void Awake()
	{
		Mesh mesh = gameObject.GetComponent<MeshFilter>() != null ? gameObject.GetComponent<MeshFilter>().mesh : null;
		if (mesh == null) return;
		mesh.vertices = GetVertices();
		mesh.uv = new Vector2[] { new Vector2(m_uvs.xMin, m_uvs.yMin), new Vector2(m_uvs.xMin, m_uvs.yMax), new Vector2(m_uvs.xMax, m_uvs.yMax), new Vector2(m_uvs.xMax, m_uvs.yMin) };
	}

	public ANCHOR_METHOD Anchor { get { return anchor; } set { anchor = value; } }
	public void SetAnchor(ANCHOR_METHOD a) { anchor = a; }

	public Color Color { get { return color; } set { SetColor(value); } }
	public virtual void SetColor(Color c) { color = c; }
	public void SetHSL(Vector3 v) { hsl = v; }

	public virtual void SetSize(float w, float h) { width = w; height = h; }
	public void SetWidth(float w) { SetSize(w, height); }
	public void SetHeight(float h) { SetSize(width, h); }

	public virtual void Hide(bool bHide) { m_hidden = bHide; }
	public bool IsHidden() { return m_hidden; }

	public Camera RenderCamera { get { return renderCamera; } set { renderCamera = value; } }
	public virtual void UpdateCamera() { }

	public void SetMaterial(Material m) { m_material = m; }
	public void SetUVs(Rect uv) { m_uvs = uv; uvsInitialized = true; }
	public Rect GetUVs() { return m_uvs; }

	// The four corners (lower left, upper left, upper right, lower right) relative to the anchor.
	public Vector3[] GetVertices()
	{
		float left = 0f, top = 0f;
		switch (anchor)
		{
			case ANCHOR_METHOD.UPPER_CENTER: case ANCHOR_METHOD.MIDDLE_CENTER: case ANCHOR_METHOD.BOTTOM_CENTER: left = -width / 2f; break;
			case ANCHOR_METHOD.UPPER_RIGHT: case ANCHOR_METHOD.MIDDLE_RIGHT: case ANCHOR_METHOD.BOTTOM_RIGHT: left = -width; break;
		}
		switch (anchor)
		{
			case ANCHOR_METHOD.MIDDLE_LEFT: case ANCHOR_METHOD.MIDDLE_CENTER: case ANCHOR_METHOD.MIDDLE_RIGHT: case ANCHOR_METHOD.TEXTURE_OFFSET: case ANCHOR_METHOD.NONE: top = height / 2f; break;
			case ANCHOR_METHOD.BOTTOM_LEFT: case ANCHOR_METHOD.BOTTOM_CENTER: case ANCHOR_METHOD.BOTTOM_RIGHT: top = height; break;
		}
		return new Vector3[] {
			new Vector3(left, top - height, 0f), new Vector3(left, top, 0f),
			new Vector3(left + width, top, 0f), new Vector3(left + width, top - height, 0f) };
	}

	// Mesh kinds: the bar variants keep the filled fraction (0..1) in resizeBarValue.
	public void SetCustomMesh() { meshType = SpriteRootMeshType.Poly2x2; }
	public void SetCustomMeshResize3x3() { meshType = SpriteRootMeshType.Image3x3; }
	public void SetCustomMeshResizeBar() { meshType = SpriteRootMeshType.Poly2x2; }
	public void SetCustomMeshResizeBar(float value) { SetCustomMeshResizeBar(); resizeBarValue = Mathf.Clamp01(value); }
	public void SetCustomMeshCircle() { meshType = SpriteRootMeshType.Poly2x2; }
	public void SetCustomMeshLeft2Right() { meshType = SpriteRootMeshType.Poly2x2; }
	public void SetCustomMeshUp2Down() { meshType = SpriteRootMeshType.Poly2x2; }
}

public class SpriteBase : SpriteRoot
{
	public Vector2 ImageSize { get { return new Vector2(width, height); } }
}

// A sprite with frame animations; PlayAnim/PauseAnim keep which one runs and from which frame.
public class PackedSprite : SpriteBase
{
	string m_frameName = "";
	int m_playing = -1;
	int m_frame;
	bool m_paused;

	public void Setup(float w, float h) { SetSize(w, h); }

	public void PlayAnim(int index) { PlayAnim(index, 0); }
	public void PlayAnim(int index, int frame) { m_playing = index; m_frame = frame; m_paused = false; }
	public void PlayAnim(string name) { m_frameName = name; m_playing = 0; m_paused = false; }
	public void PlayAnimInReverse(int index) { PlayAnim(index); }
	public void PauseAnim() { m_paused = true; }

	public Material GetPackedMaterial(ref string error) { error = m_material == null ? "no material" : ""; return m_material; }

	// Points the sprite at a frame from the patched atlas by its id.
	public void UpdateFrameInfoFromPatch(string frameId) { m_frameName = frameId; uvsInitialized = true; }
}

/// <summary>The frame table of a patched sprite atlas, loaded from its text asset; it is only kept.</summary>
public static class CSpritePatchInfo
{
	static TextAsset s_info;

	public static void LoadPatchInfo(TextAsset ta)
	{
		s_info = ta;
	}
}
