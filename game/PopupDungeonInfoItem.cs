/*
 * Displays one target fish row in the dungeon step list as locked, enabled or completed.
 * CreateFishGrade is called on the template before it goes into the list and sets the grade
 * display from the fish's rarity. Init on the listed row sets the covers and, for rows that are
 * not locked, starts an asynchronous silhouette load whose callback picks a shader from the stored
 * type. Pending loads are cancelled before each new request and when the item is destroyed.
 */
using UnityEngine;

public class PopupDungeonInfoItem : MonoBehaviour
{
    public GameObject m_objLockCover;
    public GameObject m_objComplete;
    public Transform m_tmSilhouetteParent;

    public SpriteRoot[] m_arrClipped3x3;
    public SpriteText[] m_arrFishName;
    public CommonGradeManager m_gradeManager;

    /// <summary>
    /// Starts as Lock; SetItemType replaces it, and the load callback reads it to choose a shader.
    /// </summary>
    DungeonInfoItemType m_eType = DungeonInfoItemType.Lock;

	void Start()
	{
		
	}
	
	void OnDestroy()
	{
		CancelLoadSilhouette();
	}
	
	void Update()
	{
		
	}

    public void CreateFishGrade(string strFishId, DungeonInfoItemType eType)
    {
        // Locked fish show no grade, and no fish data is read.
        if (eType == DungeonInfoItemType.Lock) {
            m_objComplete.SetActive(false);
            SetLockUI();
            m_gradeManager.SetActive(false);
            return;
        }

        // no lock? load grade
        FishData data = GameData.GetFish(strFishId);
        if (data != null) {
            m_gradeManager.SetActive(true);
            // The grade comes from the fish's rare rate; fish without data hide it.
            m_gradeManager.SetGrade(CommonGradeAnchor.Left, data.m_iRareRate, false);
        } else {
            m_gradeManager.SetActive(false);
        }
    }

    public void Init(string strFishId, DungeonInfoItemType eType)
    {
        SetItemType(strFishId, eType);
    }

    void SetItemType(string strFishId, DungeonInfoItemType eType)
    {
        m_eType = eType;

        // real case
        if (m_eType == DungeonInfoItemType.Complete) {
            SetComplteUI(strFishId);
        }
        else if (m_eType == DungeonInfoItemType.Enable) {
            SetEnableUI(strFishId);
        }
        else if (m_eType == DungeonInfoItemType.Lock) {
            SetLockUI();
        }
        else {
            // invalid - lock
            SetLockUI();
        }
    }

    void CancelLoadSilhouette()
    {
        FishLoader.CancelLoadSilhouette(this);
    }

    void LoadFishSilhouette(string strFishId)
    {
        GameObject obj = null;
        Transform tmObj = null;

        for (int i = 0; i < m_arrFishName.Length; i++) {

            if (Localization.IsKO) {
                m_arrFishName[i].lineSpacing = 1.1f;
            }
            else {
                m_arrFishName[i].lineSpacing = 1f;
            }
            // Every name text gets the fish id as its localized key, with line spacing 1.1 in
            // Korean and 1 otherwise.
            m_arrFishName[i].LocalizedText = strFishId;
        }

        // Cancels any earlier request from this item before starting a new one.
        CancelLoadSilhouette();

        FishLoader.LoadSilhouette(this, strFishId,
            delegate(SilhouetteLoadResult result) {
                if (result.go == null) {
                    if (D.L) {
                        Debug.LogWarning("o is null! strFish : " + result.id);
                    }

                    // A fixed fallback prefab is used when the silhouette failed to load.
                    result.go = Resources.Load("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
                }

                obj = Instantiate(result.go);

                // Enabled fish use the silhouette shader; completed ones use the transparent
                // shader.
                if (m_eType == DungeonInfoItemType.Enable) {
                    string strShader = "Custom/FishSilhouette";
                    SetShader(obj, strShader);
                }
                else {
                    string strShader = "Custom/Transparent";
                    SetShader(obj, strShader);
                }

                UnityUtil.SetLayerRecursively(obj.transform, UnityLayer.Show_NoInput);

                tmObj = obj.transform;
                tmObj.parent = m_tmSilhouetteParent;
                tmObj.localPosition = new Vector3(0f, 0f, -0.1f);
                // Two fish ids keep full scale; every other silhouette is shown at 0.8.
                if (result.id == "Fi_0018_01" || result.id == "Fi_0004_01")
                {
                    tmObj.localScale = Vector3.one;
                }
                else
                {
                    tmObj.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }, false);
    }

    void SetShader(GameObject obj, string shaderName)
    {
        MeshRenderer meshRender = obj.GetComponentInChildren<MeshRenderer>();
        meshRender.material.shader = Shader.Find(shaderName);
    }

    void SetComplteUI(string strFishId)
    {
        m_objComplete.SetActive(true);
        m_objLockCover.SetActive(false);
        LoadFishSilhouette(strFishId);
    }

    void SetLockUI()
    {
        m_objComplete.SetActive(false);
        m_objLockCover.SetActive(true);
        // Only the first name text is hidden on lock; the others keep their state.
        m_arrFishName[0].gameObject.SetActive(false);
    }

    void SetEnableUI(string strFishId)
    {
        m_objComplete.SetActive(false);
        m_objLockCover.SetActive(false);
        LoadFishSilhouette(strFishId);
    }
}
