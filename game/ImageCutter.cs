/*
 * Crops a sprite's quad to a fraction of its width and/or height, changing vertices and UVs
 * together so the visible part keeps its texture scale. Init caches the mesh, its vertex and UV
 * arrays and the sprite's UV rect; UpdateImage edits the cached arrays and writes them back to the
 * mesh. From the UV assignments, vertex 0 is top-left, 1 bottom-left, 2 bottom-right and 3
 * top-right.
 */
using UnityEngine;

public class ImageCutter : MonoBehaviour
{
    public SpriteRoot m_img;

    Mesh m_mesh = null;
    Vector3[] m_vertices = null;
    Vector2[] m_uvs = null;
    Rect m_uvInfo = new Rect();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
	
	/// <summary>
	/// Returns true at once when everything is already cached; otherwise it reads the MeshFilter's
	/// mesh and returns true only if all cached parts are now present.
	/// </summary>
	public bool Init()
    {
        if (!CheckNull(false))
        {
            return true;
        }

        MeshFilter mesh = m_img.GetComponent<MeshFilter>();
        if (mesh != null)
        {
            m_mesh = mesh.mesh;
        }
		
        m_vertices = m_mesh.vertices;
        m_uvs = m_mesh.uv;
        m_uvInfo = m_img.GetUVs();

        return CheckNull(true) ? false : true;
    }

    /// <summary>
    /// Builds the rect from corners 0 and 2; with fewer than four vertices it returns an empty
    /// rect.
    /// </summary>
    public Rect GetRect()
    {
        if (m_vertices != null && m_vertices.Length > 3)
        {
            return Rect.MinMaxRect(m_vertices[0].x, m_vertices[0].y, m_vertices[2].x, m_vertices[2].y);
        }

        return Rect.MinMaxRect(0, 0, 0, 0);
    }

    /// <summary>
    /// Passing BtoT with ratio 1 for the y axis keeps the full height.
    /// </summary>
    public void UpdateImageX(CutDir xDir, float fRatio)
    {
        UpdateImage(xDir, fRatio, CutDir.BtoT, 1);
    }

    public void UpdateImageY(CutDir yDir, float fRatio)
    {
        UpdateImage(CutDir.LtoR, 1, yDir, fRatio);
    }

    /// <summary>
    /// xDir must be LtoR or RtoL and yDir must be TtoB or BtoT; otherwise it logs and returns
    /// without changes.
    /// </summary>
    public void UpdateImage(CutDir xDir, float fRatioX, CutDir yDir, float fRatioY)
    {
        if (xDir == CutDir.BtoT || xDir == CutDir.TtoB)
        {
            if (D.L)
            {
                UnityEngine.Debug.LogError("Parameter errror. xDir = " + xDir);
            }

            return;
        }

        if (yDir == CutDir.LtoR || yDir == CutDir.RtoL)
        {
            if (D.L)
            {
                UnityEngine.Debug.LogError("Parameter errror. yDir = " + yDir);
            }
            return;
        }

        if (CheckNull(true))
        {
            return;
        }

        // Sizes come from the sprite's full width and height, so repeated calls do not compound:
        // width 100 at ratio 0.3 gives 30.
        float fWidth = m_img.width * fRatioX;
        float fHeight = m_img.height * fRatioY;

        // U-V mapping info
        float fUStart = m_uvInfo.x;
        float fUEnd = fUStart + m_uvInfo.width;
        float fVStart = m_uvInfo.y;
        float fVEnd = fVStart + m_uvInfo.height;

        // RtoL keeps the right edge (vertex 2) fixed and moves the left edge, while the U range
        // keeps its start and shrinks from the end.
        if (xDir == CutDir.RtoL)
        {
            fUEnd = fUStart + m_uvInfo.width * fRatioX;
            m_vertices[0].x = m_vertices[2].x - fWidth;
            m_vertices[1].x = m_vertices[0].x;
        }
        else
        {
            // LtoR keeps the left edge fixed and moves the right edge, while the U range keeps its
            // end and shrinks from the start.
            fUStart = fUEnd - m_uvInfo.width * fRatioX;
            m_vertices[2].x = m_vertices[0].x + fWidth;
            m_vertices[3].x = m_vertices[2].x;
        }

        // TtoB keeps the top (vertex 0) fixed and lowers the bottom, keeping the upper V range;
        // BtoT keeps the bottom fixed and lowers the top.
        if (yDir == CutDir.TtoB)
        {
            fVStart = fVEnd - m_uvInfo.height * fRatioY;
            m_vertices[1].y = m_vertices[0].y - fHeight;
            m_vertices[2].y = m_vertices[1].y;
        }
        else
        {
            fVEnd = fVStart + m_uvInfo.height * fRatioY;
            m_vertices[0].y = m_vertices[1].y + fHeight;
            m_vertices[3].y = m_vertices[0].y;
        }

        // Update mesh
        m_mesh.vertices = m_vertices;

        // Update mesh UV
        m_uvs[0].x = fUStart;
        // Each UV corner matches the vertex order: 0 top-left, 1 bottom-left, 2 bottom-right, 3
        // top-right.
        m_uvs[0].y = fVEnd;

        m_uvs[1].x = fUStart;
        m_uvs[1].y = fVStart;

        m_uvs[2].x = fUEnd;
        m_uvs[2].y = fVStart;

        m_uvs[3].x = fUEnd;
        m_uvs[3].y = fVEnd;

        m_mesh.uv = m_uvs;
    }

    /// <summary>
    /// True when any cached reference is missing; m_uvInfo is a struct and only appears in the log.
    /// </summary>
    private bool CheckNull(bool bPrint = true)
    {
        if (m_img == null
            ||m_mesh == null
            || m_vertices == null
            || m_uvs == null
           )
        {
            if (bPrint && D.L)
            {
                UnityEngine.Debug.LogError("NullException. m_img = " + m_img +
                                            ", m_mesh = " + m_mesh +
                                            ", m_vertices = " + m_vertices +
                                            ", m_uvs = " + m_uvs +
                                            ", m_uvInfo = " +m_uvInfo);
            }

            return true;
        }

        return false;
    }

}
