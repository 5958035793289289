/*
 * Manages the material panel for upgrading a target pearl: the target's icon and stars, a
 * "count/max" label and four material slots cloned from a template. Init must run first, because
 * it stores the target and the delegates that SetFullSlot and the slot callbacks call without a
 * null check. SelectMaterial places a same-grade item in the first empty enabled slot, and a
 * slot's own unselect calls back through the lambda set up in Init. Both paths keep m_iMaterialCnt
 * and the full flag up to date and report to the owner's delegates. GetSelectMaterialUids and
 * SetPacket_SelectMaterialItem then read the first m_iMaxMaterialCnt slots to build a request.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPearlMaterialInfo : MonoBehaviour
{

    public Transform m_tmIcon;
    public Transform m_tmStar;
    public Transform m_tmMaterialPos;

    public GameObject[] m_objStars;
    public GameObject m_objMaterialItem;
    public SpriteText m_textMaterial;

    GameObject m_objIcon = null;
    int m_iMaxMaterialCnt = 0;
    int m_iMaterialCnt = 0;
    bool m_bFullSlot = false;

    [HideInInspector]
    public delegate void DelegateSelectOK(EquipSocketItemInfo data);

    public delegate void DelegateUnselectAfter(EquipSocketItemInfo data);
    public DelegateSelectOK m_delSelectOK = null;
    public DelegateUnselectAfter m_delUnselectAfter = null;

    public delegate void DelegateFullMaterial(bool isFull);
    public DelegateFullMaterial m_delFullMaterial = null;

    EquipSocketItemInfo m_targetInfo = null;

    List<PopupPearlMaterialItem> m_listMaterialItem = new List<PopupPearlMaterialItem>();

    public bool IsFullSlot { get { return m_bFullSlot; } }
    /// <summary>
    /// Fires m_delFullMaterial only when the flag actually changes, so a listener is not told the
    /// same state twice in a row.
    /// </summary>
    void SetFullSlot(bool isFull)
    {
        if (m_bFullSlot == isFull)
            return;
        m_bFullSlot = isFull;
        m_delFullMaterial(m_bFullSlot);
    }

    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this); 
    }

    // Use this for initialization
    void Start()
    {
        // If Init has not run yet, the label shows the zero counts both fields start with.
        SetMaterialText();
    }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// Calling Init again is allowed: it destroys the previous slots, cancels any pending icon load
    /// and removes the old icon before building the new state.
    /// </summary>
    public void Init(EquipSocketItemInfo targetInfo, DelegateUnselectAfter delUnselectAfter, DelegateFullMaterial delFullMaterial)
    {
        m_targetInfo = targetInfo;
        string strItemID = m_targetInfo.m_strItemID;
        int iGrade = m_targetInfo.m_iGrade;

        m_delUnselectAfter = delUnselectAfter;
        // These delegates are assigned before anything below can call SetFullSlot, since
        // SetFullSlot invokes m_delFullMaterial directly.
        m_delFullMaterial = delFullMaterial;

        for (int i = 0; i < m_listMaterialItem.Count; ++i)
        {
            if (m_listMaterialItem[i].gameObject != null)
                Destroy(m_listMaterialItem[i].gameObject);
        }
        m_listMaterialItem.Clear();

        ItemLoader.CancelLoadIcon(this);
        if (m_objIcon != null)
        {
            Destroy(m_objIcon);
            m_objIcon = null;
        }
        CreateIcon(strItemID);
        SetStarByGrade(iGrade);

        // The number of usable slots comes from GameData for the target's grade. Slot indexes at
        // or above it are built disabled (grey), and every loop over slots stops at this count.
        m_iMaxMaterialCnt = GameData.GetJewelleryUpgradeNeedSlot(m_targetInfo.m_iGrade);
        m_iMaterialCnt = 0;
        SetMaterialText();

        m_listMaterialItem = new List<PopupPearlMaterialItem>();

        float width_gap = 0.4f;
        // Slots are placed side by side 0.4 closer than the button width. With a width of 10, the
        // x positions are 1, 10.6, 20.2 and 29.8.
        float width = m_objMaterialItem.GetComponent<UIButton>().width - width_gap;
        for (int i = 0; i < 4; ++i)
        {
            GameObject materialObj = Instantiate(m_objMaterialItem);
            materialObj.SetActive(true);
            Transform materialTrans = materialObj.transform;
            materialTrans.parent = m_tmMaterialPos;
            Vector3 localPos = materialTrans.localPosition;
            localPos.x = 1 + i * width;
            localPos.y = 0;
            localPos.z = -1;
            materialTrans.localPosition = localPos;
            PopupPearlMaterialItem item = materialObj.GetComponent<PopupPearlMaterialItem>();
            // The unselect lambda clears the full flag, decrements the count, refreshes the label
            // and then forwards the freed item to the owner.
            item.Init(i, iGrade, i < m_iMaxMaterialCnt ? true : false, (idx, unselectInfo) =>
            {
                SetFullSlot(false);
                --m_iMaterialCnt;
                SetMaterialText();
                m_delUnselectAfter(unselectInfo);
            });
            m_listMaterialItem.Add(item);
        }
        // The template is hidden after the loop; each slot is made active itself, because on a
        // later Init the slots are cloned from the hidden template.
        m_objMaterialItem.SetActive(false);

        GetEmptySlotState();
        // Called unconditionally, because SetFullSlot stays silent when the flag did not change;
        // this way the listener always receives the initial state.
        m_delFullMaterial(m_bFullSlot);
    }

    /// <summary>
    /// A material is accepted only if its grade equals the target's grade.
    /// </summary>
    bool CheckValidGrade(EquipSocketItemInfo selectData)
    {
        if (m_targetInfo.m_iGrade != selectData.m_iGrade)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a comma-joined list of the UIDs in the enabled slots. An empty slot adds an empty
    /// string, so max 3 with only slot 0 filled gives "123,,".
    /// </summary>
    public string GetSelectMaterialUids()
    {
        string strMatUid = string.Empty;
        for (int i = 0; i < m_iMaxMaterialCnt; ++i)
        {
            if (i > 0)
                strMatUid += ",";
            strMatUid += m_listMaterialItem[i].MaterialUID;
        }
        return strMatUid;
    }

    /// <summary>
    /// Only filled slots are added to the request; empty ones are skipped.
    /// </summary>
    public void SetPacket_SelectMaterialItem(FishingReqBuyCashItem req)
    {
        for (int i = 0; i < m_iMaxMaterialCnt; ++i)
        {
            if (m_listMaterialItem[i].MaterialSocketItemInfo == null)
                continue;
            req.m_listMaterialSocketItemInfo.Add(m_listMaterialItem[i].MaterialSocketItemInfo);
        }
    }

    /// <summary>
    /// Rejects a wrong grade or a full panel with a simple popup. Otherwise it fills the first
    /// empty enabled slot and notifies delSelectOK, then rescans all enabled slots to update the
    /// full flag.
    /// </summary>
    public void SelectMaterial(EquipSocketItemInfo data, DelegateSelectOK delSelectOK)
    {
        if (!CheckValidGrade(data))
        {
            PopupCamera.InstantiateSimple("#PearlMaterialGradeError");
            return;
        }

        if (m_bFullSlot)
        {
            PopupCamera.InstantiateSimple("#PearlMaterialFull");
            return;
        }
        m_delSelectOK = delSelectOK;
        for (int i = 0; i < m_iMaxMaterialCnt; ++i)
        {
            if (m_listMaterialItem[i].IsExistData == false)
            {
                m_listMaterialItem[i].SetInfo(data);
                ++m_iMaterialCnt;
                SetMaterialText();
                m_delSelectOK(data);
                break;
            }
        }

        bool isFull = true;
        for (int i = 0; i < m_iMaxMaterialCnt; ++i)
        {
            if (m_listMaterialItem[i].IsExistData == false)
            {
                isFull = false;
                break;
            }
        }
        SetFullSlot(isFull);
    }

    public bool GetEmptySlotState()
    {
        bool isFull = true;
        for (int i = 0; i < m_iMaxMaterialCnt; ++i)
        {
            if (m_listMaterialItem[i].IsExistData == false)
            {
                isFull = false;
                break;
            }
        }
        SetFullSlot(isFull);
        return m_bFullSlot;
    }

    /// <summary>
    /// Only deactivates the slot objects; the icon, stars and counts are left untouched.
    /// </summary>
    public void Hide()
    {
        for (int i = 0; i < m_listMaterialItem.Count; ++i)
        {
            m_listMaterialItem[i].gameObject.SetActive(false);
        }
    }

    void CreateIcon(string strItemID)
    {
        // The loaded icon is placed under m_tmIcon at unit scale, and its PackedSprite, if it has
        // one, is sized to 10 by 10.
        ItemLoader.LoadIcon(this, strItemID, (result) =>
        {
            if (result.go == null)
            {
                return;
            }

            m_objIcon = result.go;
            m_objIcon.transform.parent = m_tmIcon;
            m_objIcon.transform.localScale = Vector3.one;
            m_objIcon.transform.localPosition = new Vector3(0.0f, 0.0f, -0.10f);

            PackedSprite iconSprite = m_objIcon.GetComponent<PackedSprite>();
            if (iconSprite != null)
            {
                iconSprite.SetSize(10.0f, 10.0f);
            }
        }, true);
    }

    /// <summary>
    /// Expects m_objStars to hold at least five entries; the first `grade` stars are shown.
    /// </summary>
    void SetStarByGrade(int grade)
    {
        for (int i = 0; i < 5; ++i)
        {
            if (i < grade)
            {
                m_objStars[i].SetActive(true);
            }
            else
            {
                m_objStars[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The localized format receives the current count and then the maximum.
    /// </summary>
    void SetMaterialText()
    {
        m_textMaterial.Text = Localization.Get("#PearlMaterialText", m_iMaterialCnt, m_iMaxMaterialCnt);
    }
}
