using UnityEngine;
using System.Collections;


public class SpriteTexObject : MonoBehaviour
{
    public int m_iTexNum;
	public int m_iTotRowNum;
	public int m_iTotColumnNum;
	public int m_iAniFramePerSec;
	public float m_fTotTexSize;
	public float m_fUnitTexSize;
	public float m_fPadding;
	public int m_iRowCnt;
	public int m_iColumnCnt;
	public bool m_bLoading;
    public bool m_bUseLoadDefault = true;

	private int m_iTexCnt;
	private float m_fAccumAniTime;
	private float m_fAniFrameTime;
	private float m_fNextTexDist;
	private float m_fNextTexRatio;
	private bool m_bPause;
	private Material m_matSprite;
	private Texture[] m_texSprite;

	private AssetBundle m_assetBundleTexture = null; 	//WWW script lets you download bundels from online as well as locally



	void Start()
	{
        m_bPause = false;
		m_bLoading = false;	
		m_iTexCnt = 0;
		// Counts become last indices because AnimateSpriteTexture tests with ">". With 4 columns
		// this gives 3, so the column counter runs 0 to 3.
		m_iTotRowNum -= 1;
		m_iTotColumnNum -= 1;
		// If m_iAniFramePerSec is zero, this gives infinity and frames never advance.
		m_fAniFrameTime = 1.0f / m_iAniFramePerSec;
		// One cell step includes the padding. With unit 256 and padding 2, the step is 258.
		m_fNextTexDist = m_fUnitTexSize + m_fPadding;
		Init();
	}

	void Update() 
	{
        if (m_bPause) return;
		AnimateSpriteTexture();
	}



    void OnDestroy() 
	{
		if (m_assetBundleTexture != null)
		{
			m_assetBundleTexture.Unload(true);
			m_assetBundleTexture = null;
		}

		if (m_texSprite != null)
		{
			for (int i =0; i< m_texSprite.Length; ++i)
			{
				m_texSprite[i] = null;
			}
			m_texSprite = null;
		}
		//材質與材質中貼圖要自己解除而非消滅
		m_matSprite.SetTexture("_MainTex", null);
    }

	public void Pause()
	{
		m_bPause = true;
	}

	public void Resume()
	{
		m_bPause = false;
	}

	public void Init()
	{
		m_matSprite = GetComponent<Renderer>().material;
		RemapSpriteUV();

        if (m_bUseLoadDefault)
        {
            StartCoroutine(LoadTextureDefault());
        }
        else
        {
            // Textures are expected from LoadTexture instead.
            m_bLoading = true;
        }
	}


    public void RemapSpriteUV()
	{
		// This scales the mesh's current UVs, so running it twice on one mesh shrinks them again.
		// Init must run only once per mesh.
		Mesh mesh = gameObject.GetComponent<MeshFilter>().mesh;
		int vertexCount = mesh.vertexCount;
		Vector2[] uvArray = new Vector2[vertexCount];
		// UVs are squeezed into the top-left cell, since UV origin is bottom-left. With total 1024
		// and unit 256, x spans 0 to 0.25 and y spans 0.75 to 1.
		float repeatYDist = (m_fTotTexSize - m_fUnitTexSize) / m_fTotTexSize;
		float repeatXDist = m_fUnitTexSize / m_fTotTexSize;
		// find next sprite distance in ratio
		m_fNextTexRatio = m_fNextTexDist / m_fTotTexSize;
		for (int i =0; i<vertexCount;i++)
		{
			uvArray[i].x = (float)(mesh.uv[i].x*repeatXDist);
			uvArray[i].y = (float)(repeatYDist + (1.0f-repeatYDist)*mesh.uv[i].y);
		}
		mesh.uv = uvArray;
	}

	
	System.Collections.IEnumerator LoadTextureDefault()
	{
			if (m_assetBundleTexture != null)
			{
				m_assetBundleTexture.Unload(true);
				m_assetBundleTexture = null;
			}
	
            string url = PatchInfo.WWWFilePatchWater2;
			WWW www = new WWW(url);
	
			yield return www;
	
			//How to detect if an error ocours when trying to download
			if (www.error != null)
			{
				if ( D.L) { Debug.LogError("Default FILE NOT FOUND, " + url); }
			}	
	
			//Once loaded, you can just access the asset as if they are already in the scene,
			//this means this part will always be loaded localy, if you didnt download these asset bundles this this failed to load.
			m_assetBundleTexture = www.assetBundle;
			m_texSprite = new Texture2D[m_iTexNum];
			// Names 01 to 09, up to m_iTexNum, are tried, and loading stops at the first one missing.
			for(int i = 1; i < 10 && i <= m_iTexNum; ++i)
			{			
				string tex = string.Format("tex_wave002_{0:00}", i);
				Object o = UnityUtil.LoadAsset(m_assetBundleTexture, tex, typeof(Texture));
                if (o == null)
                    break;
				m_texSprite[i-1] = (Texture)o;
				if (null == m_texSprite[i-1] && D.L)
				{
					Debug.LogError("LoadTextureDefault: null = " + tex);
				}			
			}
			
		
			m_matSprite.SetTexture("_MainTex", m_texSprite[0]);
			m_bLoading = true;
    }
    public void LoadTexture(Texture[] texures)
    {
        int nPage = WorldMapData.nSelMapPage;
        if(nPage < 0)
        {
            nPage = 0;
        }

        m_texSprite = texures;
        if (m_iTexNum != texures.Length && D.L)
        {
            Debug.LogError("texture count is not same, this=" + m_iTexNum + ", input=" + texures.Length);
        }

        m_matSprite = GetComponent<Renderer>().material;
        m_matSprite.SetTexture("_MainTex", m_texSprite[0]);
    }

	void AnimateSpriteTexture()
	{
        m_fAccumAniTime += Time.deltaTime;
        if (m_fAccumAniTime < m_fAniFrameTime) return;
		if (m_texSprite == null) return; 
		// Leftover time past one frame is dropped, not carried over.
		m_fAccumAniTime = 0.0f;

		m_iColumnCnt++;
		if (m_iColumnCnt > m_iTotColumnNum)
		{
			m_iRowCnt++;
			m_iColumnCnt = 0;
			if (m_iRowCnt > m_iTotRowNum)
			{
				//if none or one texures, s just loop when offset touch up/left-limit
				if (m_iTexNum > 1)
				{
					m_iTexCnt++;
					m_iTexCnt %= m_iTexNum;
					m_matSprite.SetTexture("_MainTex", m_texSprite[m_iTexCnt]);
				}
				m_iRowCnt = 0;
				m_iColumnCnt = 0;
			}
		}
		Vector2 c_v2TextureOffset;
		c_v2TextureOffset.x = m_iColumnCnt*m_fNextTexRatio;
		// A negative y offset moves down one row per count.
		c_v2TextureOffset.y = -m_iRowCnt*m_fNextTexRatio;
		m_matSprite.SetTextureOffset ("_MainTex", c_v2TextureOffset);
	}


};
