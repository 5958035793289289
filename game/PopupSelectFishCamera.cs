/*
 * Shows a popup for choosing a battle fish, paged by map location. Init creates three
 * FishingBattleSelectListItem rows and counts the distinct location numbers in
 * GameData.ListBattleData. SetPageUI then refreshes the map name, the page counter and each row's
 * required-level text for the chosen page. The previous and next handlers only move the page by
 * one and rely on SetPageUI to clamp it. Show waits 0.1 s before pushing onto PopupCameraManager,
 * and HideAfter pops, fades the black overlay out, calls m_delegateHide and destroys the object at
 * once.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSelectFishCamera : MonoBehaviour, IPopupCamera
{
    static PopupSelectFishCamera instance;
    public UIPanel m_panel;
    public SpriteText m_textTitle;
    public SpriteText m_textDesc;
    public SpriteText m_textMapName;
    public SpriteText m_textPageInfo;
    public Transform m_tmSelectFishParent;
    public UIScrollList m_sclDesc;
    public GameObject m_objSliderBG;
    public GameObject m_objSlider;
    public UIButton m_buttonNo;
    public SpriteRoot m_imgBlack;

    /// <summary>
    /// Location number of the first battle entry; page p shows location m_iStartLocation + p.
    /// </summary>
    int m_iStartLocation;
    /// <summary>
    /// Count of distinct location numbers, which is the page count.
    /// </summary>
    int m_iEndPage;
    int m_iCurrPageNo;
    List<FishingBattleSelectListItem> m_listScript;

    public delegate void DelegateHide(PopupSelectFishCamera popup);
    public DelegateHide m_delegateHide = (a) => { };

    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    public static PopupSelectFishCamera Instance
    {
        get { return instance; }
    }

    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        // Overlay alpha is half the animation value; BeginShow sizes the overlay to 1.1 times full
        // screen and enables it, and EndHide disables it.
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }


    public new Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        if (D.m_bEnableLog) Debug.Log("OnEscape");
        OnClose();
    }

    void Awake()
    {
        instance = this;
        UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
        UnityUtil.SetButtonScript(this);
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();

        m_textTitle.Text = "";
        m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    void Update()
    {
        m_aniBlack.Update();
    }

    public void Init()
    {
        UnityUtil.SetButtonScript(this);
        m_textTitle.LocalizedText = "#SelectBattleFishTitle";
        m_textDesc.LocalizedText = "#SelectBattleFishDesc";
        SetDescSlider();

        // Without the row prefab, Init stops here, before any rows or paging are set up.
        UnityEngine.Object obj = Resources.Load("UI/FishingBattlePanel/FishingBattleSelectListItem");
        if (null == obj)
        {
            if (D.m_bEnableLog)
                Debug.LogError("Resources.Load(FishingBattleSelectListItem) fail");
            return;
        }

        // 首先印出地圖中的物件
        m_iCurrPageNo = 0;
        float offsetX = 39.0f;
        float pos_Y = 35.0f;
        m_listScript = new List<FishingBattleSelectListItem>();
        FishingBattleSelectListItem script = null;
        // Three rows are stacked 39 units apart from y 35, giving y 35, -4 and -43, all at z -0.1.
        for (int i = 0, iMapItemCnt = 3; i < iMapItemCnt; i++)
        {
            GameObject item = GameObject.Instantiate(obj) as GameObject;
            Transform tmItem = item.transform;
            tmItem.parent = m_tmSelectFishParent;
            Vector3 localpos = tmItem.localPosition;
            localpos.x = 00.0f;
            localpos.z = -0.1f;
            localpos.y = pos_Y - i * offsetX;
            tmItem.localPosition = localpos;

            script = item.GetComponent<FishingBattleSelectListItem>();
            script.Init(m_iCurrPageNo, i);
            m_listScript.Add(script);
        }

        // Init needs at least one battle entry, since the first one fixes the start location.
        m_iStartLocation = GameData.ListBattleData[0].m_iLocationNo;

        List<int> listLocationNo = new List<int>();
        foreach (BattleData bd in GameData.ListBattleData)
        {
            if (listLocationNo.Contains(bd.m_iLocationNo) == false)
            {
                listLocationNo.Add(bd.m_iLocationNo);
            }
        }
        // Pages map to consecutive location numbers from the start location, and the number of
        // distinct locations sets the last page.
        m_iEndPage = listLocationNo.Count;

        SetPageUI(m_iCurrPageNo);
    }

    void SetDescSlider()
    {
        float viewLine = m_sclDesc.viewableArea.y;
        float lineCount = m_textDesc.GetDisplayLineCount();
        // Text height is the size per line plus the spacing between lines: size 5, 3 lines and
        // spacing 1 give 5*3 + 1*2 = 17. When the viewable area is taller, the slider and its
        // background are hidden, and nothing here turns them back on.
        float descHeigth = m_textDesc.characterSize * lineCount + m_textDesc.lineSpacing * (lineCount - 1);
        if (viewLine > descHeigth)
        {
            m_objSlider.SetActive(false);
            m_objSliderBG.SetActive(false);
        }
    }

    void SetMapName()
    {
        // Pads the location number to four digits: start location 3 on page 1 gives the key
        // M_0004_Name.
        string localKey = string.Format("M_{0:0000}_Name", m_iStartLocation + m_iCurrPageNo);
        m_textMapName.LocalizedText = localKey;
    }

    void OnPrevPage()
    {
        // sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (D.m_bEnableLog) Debug.Log("OnPrevPage()");
        SetPageUI(m_iCurrPageNo - 1);
    }

    void OnNextPage()
    {
        // sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (D.m_bEnableLog) Debug.Log("OnNextPage()");
        SetPageUI(m_iCurrPageNo + 1);
    }

    /// <summary>
    /// Starts at -1 so the first SetPageUI call always runs.
    /// </summary>
    int m_iPrevPageNo = -1;
    void SetPageUI(int iPageNo)
    {
        // Clamps to 0 through m_iEndPage-1, so OnPrevPage on the first page or OnNextPage on the
        // last lands on the same page, and the check below skips the refresh.
        if (iPageNo < 0) iPageNo = 0;
        if (iPageNo > m_iEndPage - 1) iPageNo = m_iEndPage - 1;

        if (m_iPrevPageNo == iPageNo)
            return;

        m_iCurrPageNo = iPageNo;
        m_iPrevPageNo = m_iCurrPageNo;

        SetMapName();
        // Zero-based location index. Each location has three require-level keys, so with start
        // location 1, page 0 uses keys 0-2 and page 1 uses keys 3-5.
        int idx = m_iStartLocation - 1 + m_iCurrPageNo;
        // The page counter is one-based, for example 1/4 on the first of four pages.
        m_textPageInfo.LocalizedText = string.Format("{0}/{1}", m_iCurrPageNo + 1, m_iEndPage);

        string localKey = null;
        for (int i = 0; i < m_listScript.Count; i++)
        {
            localKey = string.Format("#FishingBattleRequireLevel{0}", idx * 3 + i);
            m_listScript[i].Update(m_iCurrPageNo, i, localKey);
        }
    }

    void OnClose()
    {
        // sound
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    public void Show()
    {
        StartCoroutine(ShowAfter(0.1f));
    }

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    IEnumerator ShowAfter(float delay)
    {
        // Unlike Hide, which waits one frame, Show waits the given 0.1 s before pushing and fading
        // in.
        yield return new WaitForSeconds(delay);

        PopupCameraManager.Push(this, this.GetType().ToString());

        m_aniBlack.Show(true);

        m_panel.BringIn();
        // sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    IEnumerator HideAfter()
    {
        yield return null;

        PopupCameraManager.Pop(this);

        m_panel.Dismiss();

        m_aniBlack.Show(false);
        // m_delegateHide runs before DestroyImmediate, while the popup object still exists.
        m_delegateHide(this);

        DestroyImmediate(gameObject);
    }

    public static PopupSelectFishCamera Instantiate()
    {
        UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupSelectFishCamera");
        if (null == obj)
        {
            if (D.m_bEnableLog)
                Debug.LogError("Resources.Load(PopupCamera) fail");
            return null;
        }

        GameObject prefab = GameObject.Instantiate(obj) as GameObject;
        PopupSelectFishCamera script = prefab.GetComponent<PopupSelectFishCamera>();
        // If the clone lacks this component, the clone is destroyed and null is returned.
        if (null == script)
        {
            if (D.m_bEnableLog)
                Debug.LogError("Resources.Load(PopupSelectFishCamera) -> GetComponent<PopupSelectFishCamera>() fail");
            GameObject.Destroy(prefab);
            return null;
        }

        return script;
    }
}
