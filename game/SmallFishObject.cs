/*
 * Plays a sprite-sheet animation on a mesh by shrinking its UVs to one cell of an atlas, then
 * sliding the material's main texture offset from cell to cell. Start turns the inspector counts
 * and sizes into a per-frame time and a step ratio. SetMapEnv remaps the UVs once. Each Update
 * then moves the offset at a fixed frame interval, looping from m_iEndFrame back to m_iStartFrame.
 */
using UnityEngine;


public class SmallFishObject : MonoBehaviour 
{
    public int m_iTotRowNum;
    public int m_iTotColumnNum;

    public int m_iAniFramePerSec;       //텍스쳐UV 가 1초에 몇번 Update 가 일어나는가
    public float m_fTotTexSize;         //텍스쳐가 512 * 512 일 경우 512를 넣는다
    public float m_fUnitTexSize;        //A unit Texture 의 크기 m_fTotTexSize / m_iTotRowNum(or m_iTotColumnNum)
    public float m_fPadding;            //Texture 가공여백

    public int m_iStartFrame;           //재생을 시작할 시작틱
    public int m_iEndFrame;             //재생을 끝낼 마지막틱

    int m_iRowCnt;
    int m_iColumnCnt;
    int m_iCurrentFrame;

    float m_fAccumAniTime;
    float m_fAniFrameTime;

    float m_fNextTexDist;
    float m_fNextTexRatio;

    Material m_matFish;
    Mesh m_meshFish;

    // Use this for initialization
    void Start()
    {
        // From here on the two counts hold the last index, so later code adds 1 back to get the
        // column count.
        m_iTotRowNum--;
        m_iTotColumnNum--;

        // Float division: an m_iAniFramePerSec of 0 gives infinity, so the frame never advances.
        m_fAniFrameTime = 1.0f / m_iAniFramePerSec;

        m_fNextTexDist = m_fUnitTexSize + m_fPadding;

        m_iCurrentFrame = m_iStartFrame;

        SetMapEnv();
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {
        AnimateWaterTexture();
    }

    public void SetMapEnv()
    {
        m_meshFish = gameObject.GetComponent<MeshFilter>().mesh;
        m_matFish = GetComponent<Renderer>().material;

        RemapWaterUV();
    }

    void RemapWaterUV()
    {
        int iNumOfVertex = m_meshFish.vertexCount;

        Vector2[] tmpUV = new Vector2[iNumOfVertex];

        // Maps the mesh into the top-left cell: with a 512 atlas and 128 cells, fVStart is 0.75
        // and fTexelRatio 0.25, so UV (1,1) becomes (0.25, 1) and (0,0) becomes (0, 0.75).
        float fVStart = (m_fTotTexSize - m_fUnitTexSize) / m_fTotTexSize;
        float fTexelRatio = m_fUnitTexSize / m_fTotTexSize;

        m_fNextTexRatio = m_fNextTexDist / m_fTotTexSize;

        for(int i=0; i< iNumOfVertex; i++)
        {
            tmpUV[i].x = m_meshFish.uv[i].x * fTexelRatio;
            tmpUV[i].y = fVStart + (1.0f - fVStart) * m_meshFish.uv[i].y;
        }

        m_meshFish.uv = tmpUV;
    }

    void AnimateWaterTexture()
    {
        m_fAccumAniTime += Time.deltaTime;

        if (m_fAccumAniTime < m_fAniFrameTime)
            return;

        m_iCurrentFrame++;
        if(m_iCurrentFrame > m_iEndFrame)
            m_iCurrentFrame = m_iStartFrame;

        // Frames run left to right, then top to bottom; with 4 columns and a step ratio of 0.25,
        // frame 5 is column 1, row 1, offset (0.25, -0.25), the negative V moving down the sheet.
        m_iColumnCnt = m_iCurrentFrame % (m_iTotColumnNum + 1);
        m_iRowCnt = m_iCurrentFrame / (m_iTotColumnNum + 1);
        m_fAccumAniTime = 0;

        Vector2 vUV;
        vUV.x = m_iColumnCnt * m_fNextTexRatio;
        vUV.y = -(float)m_iRowCnt * m_fNextTexRatio;

        m_matFish.SetTextureOffset("_MainTex", vUV);
        if (D.L)
        {
            Debug.Log("vUV = " + vUV);
        }
        else
        {}
    }
}
