/*
 * Shows a popup describing one socket item (a pearl): its localized name, a scrolling list of its
 * options, its icon and a row of grade stars. Callers get an instance from the static Instantiate,
 * which loads a prefab from Resources, and then call Show with the item data. Show pushes the
 * popup onto PopupCameraManager, so closing it through OnEscape or OnHide must pop it again before
 * the GameObject is destroyed. The icon arrives through an ItemLoader callback registered under
 * this component, and OnDestroy cancels that request.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPearlInfoCamera : MonoBehaviour, IPopupCamera
{
    public UIButton m_btnHide;
    public SpriteRoot m_imgFxGrade;
    public SpriteText m_textItemName;
    public SpriteText m_textOption;
    public Transform m_tmIconParent;
    public GameObject[] m_arrStar;

    public UIScrollList m_sclOption;

    GameObject m_objIcon = null;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    /// <summary>
    /// Escape plays the button sound and then closes the popup the same way the hide button does.
    /// </summary>
    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape");
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        OnHide();
    }

    // Use this for initialization
    void Awake()
    {
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);
    }
	void Start () 
    {
        UnityUtil.SetFullSizeMore(m_btnHide, 1.1f);
	}
	
    // Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Registers this popup with PopupCameraManager first, so the popup is on the stack before any
    /// content is built.
    /// </summary>
    public void Show(EquipSocketItemInfo info)
    {
        PopupCameraManager.Push(this, GetType().ToString());

        string strItemID = info.m_strItemID;
        int iGrade = info.m_iGrade;
        List<RodOptionValue> listRodOption = GameData.ParsingRodOption(info.m_strAttr);

        m_textItemName.LocalizedText = GameData.LocalizationJewelleryFullName(info);

        // m_textOption acts as a template: each option's text is written to it and then cloned
        // into the scroll list, and the clone's text is set again. An item with no parsed options
        // gets one list entry holding its "<itemID>_DESC" text, or an empty string if that key is
        // not localized.
        if (listRodOption.Count > 0)
        {
            for (int i = 0; i < listRodOption.Count; ++i)
            {
                RodOptionValue rodOp = listRodOption[i];
                string strOption = Localization.POINT + " " + GameData.LocalizationPearlOptionNameValue(rodOp);
                m_textOption.LocalizedText = strOption;

                IUIListObject item = m_sclOption.CreateItem(m_textOption.gameObject);
                item.gameObject.GetComponent<SpriteText>().LocalizedText = strOption;
            }
        }
        else
        {
            IUIListObject item = m_sclOption.CreateItem(m_textOption.gameObject);
            SpriteText spritText = item.gameObject.GetComponent<SpriteText>();

            string strKey = info.m_strItemID + "_DESC";
            if (Localization.IsExists(strKey)) spritText.LocalizedText = Localization.Get(strKey);
            else spritText.LocalizedText = string.Empty;
        }
        // Lays out the created entries, and then hides the template so only the clones stay
        // visible.
        m_sclOption.PositionItems();

        m_textOption.gameObject.SetActive(false);

        LoadIcon(strItemID);
        SetGrade(iGrade);
    }

    /// <summary>
    /// The icon loads asynchronously. On success the callback parents it under m_tmIconParent,
    /// scales it to 0.38 and offsets it by -0.1 on z; on failure it only logs.
    /// </summary>
    void LoadIcon(string strItemId)
    {
        ItemLoader.LoadIcon(this, strItemId, result => {
            m_objIcon = result.go;
            if (m_objIcon == null)
            {
                if (D.L) Debug.Log("Load icon fail. id=" + strItemId);
                return;
            }
            Transform tmObj = m_objIcon.transform;
            tmObj.parent = m_tmIconParent;
            tmObj.localScale = new Vector3(0.38f, 0.38f, 1.0f);
            tmObj.localPosition = new Vector3(0.0f, 0.0f, -0.1f);

            UnityUtil.AddSubjectOnParentPanel(m_objIcon);
        }, true);
    }

    /// <summary>
    /// Centres the first iGrade stars around x = 0 with a 4.4 spacing and moves the rest to the
    /// Hide layer. For grade 3 the x positions are -4.4, 0 and 4.4. A grade below 1 also disables
    /// the grade effect sprite, and any other grade tints it with the outline colour ShopInfo gives
    /// for that grade.
    /// </summary>
    void SetGrade(int iGrade)
    {
        const float gap = 4.4f;

        for (int i = 0; i < m_arrStar.Length; ++i)
        {
            GameObject go = m_arrStar[i];
            if (i < iGrade)
            {
                UnityUtil.SetLayerRecursively(go, UnityLayer.Show_NoInput);
                go.transform.localPosition = new Vector3(-(iGrade - 1) * gap * 0.5f + (gap * i), 0.0f, -0.1f);
            }
            else
            {
                UnityUtil.SetLayerRecursively(go, UnityLayer.Hide);
            }
        }

        if (iGrade < 1)
        {
            m_imgFxGrade.gameObject.SetActive(false);
        }
        else
        {
            m_imgFxGrade.gameObject.SetActive(true);
            m_imgFxGrade.Color = ShopInfo.GetGradeOutlineColor(iGrade);
        }
    }

    /// <summary>
    /// Pops the popup from the manager before destroying it, which keeps the manager's stack in
    /// step with the push done in Show.
    /// </summary>
    void OnHide()
    {
        if (D.L) Debug.LogError("OnHide()");
        PopupCameraManager.Pop(this);
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns null if the prefab is missing. If the prefab lacks this component, the spawned
    /// object is destroyed and null is returned, so callers must check the result before calling
    /// Show.
    /// </summary>
    public static PopupPearlInfoCamera Instantiate()
    {
        Object objRes = Resources.Load("UI/PopupPanel/PopupPearlInfoCamera");
        if (null == objRes)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupPearlInfoCamera) fail");
            return null;
        }

        GameObject objIns = Instantiate(objRes) as GameObject;
        PopupPearlInfoCamera popup = objIns.GetComponent<PopupPearlInfoCamera>();
        if (null == popup)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupPearlInfoCamera) -> GetComponent<PopupPearlInfoCamera>() fail");
            Destroy(objIns);
            return null;
        }

        return popup;
    }
    void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this); 
    }
}
