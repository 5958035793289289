/*
 * Runs a popup that plays a lure-making sequence and then shows the items it produced.
 * ShowPrePanel keeps the item id and list, shows and plays the making particles, and starts
 * ShowPrePanelAfter. That coroutine brings in the pre panel, fades in the black overlay, dismisses
 * the panel and calls Play. PlayAfter flashes a white overlay, fires m_delPrePanelHide once at the
 * flash's peak, then calls Show with the kept list. Show pushes the popup onto PopupCameraManager,
 * fills the scroll list and starts ShowAfter, which grows the background box and fires shuffled
 * particles. Hide pops the manager entry, then HideAfter runs m_delHide and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupMakeLureCamera : MonoBehaviour, IPopupCamera
{
    public Camera m_camera;
    public UIPanel m_panel;
    public ParticleSystem[] m_particle;
    public SpriteRoot m_imgBlack;
    public SpriteRoot m_imgWhite;
    public SpriteRoot m_imgBG;
    public SpriteRoot m_imgBgCover; // 배경을 cover한다.
    public SpriteRoot m_imgBgBack;  // 배경의 뒷면

    //S6 제작사용시에만 사용됨
    UIButton            m_pre_rewardItemImg;
    GameObject          m_pre_objLoadItem;
    // S6
    float               m_fVibAmp;
    public UIPanel      m_pre_panel;
    public SpriteRoot   m_pre_imgMakeCover;
    public SpriteText   m_pre_textTitle;
    public SpriteText   m_pre_textContents;
    public UIButton     m_pre_buttonYes;
    public UIButton     m_pre_btnClose;
    public UIStateToggleBtn m_pre_testbtn;
    public Transform    m_pre_tmRewardItem;
    public Transform    m_pre_tmStarGlow;
    string              m_pre_strItemId;
    int                 m_pre_iItemCount = 0;

    public Transform m_tmBG;
    public Transform m_tmBottom;

    public GameObject m_objSlider;
    public GameObject m_objSliderBG;


    public GameObject   m_objItem;
    public UIScrollList m_sclItem;
    public SpriteText   m_textTitle;
    public SpriteText   m_textDesc;
    public SpriteText m_textContents;
    public SpriteText m_textBtnName;

    public Transform m_tmStarGlow;
    public SpriteRoot m_imgStarGlow;

    public Transform m_tmBigFishWrapper;
    public GameObject m_objWildCatch;

    // particle
    public Transform    m_tm_particleMakeLure;
    public ParticleSystem[]     m_particleMakeLure;

    bool m_bSkipState = false;
    /// <summary>
    /// List passed to ShowPrePanel. ShowPrePanelAfter hands it to Show, and Show reads its count to
    /// decide whether the slider is visible.
    /// </summary>
    List<FishingItem> listItem = new List<FishingItem>();
    public delegate void DelegateCommand();
    /// <summary>
    /// Invoked once by PlayAfter when the white flash reaches full brightness. It starts as an
    /// empty delegate, so it can be called without a null check.
    /// </summary>
    public DelegateCommand m_delPrePanelHide = delegate (){};
    public delegate void DelegateHide();
    /// <summary>
    /// Called by HideAfter just before the popup object is destroyed. It starts as an empty
    /// delegate.
    /// </summary>
    public DelegateHide m_delHide = delegate (){};
    public PopupMakeRureInfo makeLureItemInfo = new PopupMakeRureInfo();
    MakeLureAniState        m_LureAniState = MakeLureAniState.None;

    public Camera GetCamera() { return m_camera; }

	public void OnEscape() { OnClose(); }

	// Use this for initialization
	void Start () {
        
	}

    void Update ()
    {
        // Spins the star glow at 45 degrees per second while it is active.
        if (m_tmStarGlow.gameObject.activeSelf)
        {
            m_tmStarGlow.Rotate(Vector3.forward, Time.deltaTime * 45f);
        }

        if (Input.touchCount > 0)
        {
            if(D.L) Debug.Log(Input.touchCount);
        }
    }

    /// <summary>
    /// Called by the static Instantiate before any Show. It wires up button handlers, stops the
    /// reward particles and sets them not to loop, and stops and hides the lure-making particles
    /// until ShowPrePanel brings them back.
    /// </summary>
    void Init()
    {
        UnityUtil.SetButtonScript(this);
        m_textBtnName.LocalizedText = "#ButtonOK";

        foreach(var obj in m_particle)
        {
            obj.loop = false;
            obj.Stop();
        }
        foreach(var obj in m_particleMakeLure)
        {
            obj.Stop();
        }
        UnityUtil.SetLayerRecursively(m_tm_particleMakeLure, UnityLayer.Hide);
    }


    public void ShowPrePanel(string strItemName, List<FishingItem> list_items)
    {
        m_pre_textTitle.LocalizedText = "#Landing_Make_Start";
        m_pre_textContents.LocalizedText = "#Landing_Make_Ing";
        m_pre_strItemId = strItemName;

        listItem.Clear();
        // The field now refers to the caller's list itself rather than a copy, so later changes
        // the caller makes to list_items are seen by Show.
        listItem = list_items;

        // Init and PlayAfter put these particles on the Hide layer, so they are moved to a visible
        // layer before they play.
        UnityUtil.SetLayerRecursively(m_tm_particleMakeLure, UnityLayer.Show_NoInput);
        foreach(var obj in m_particleMakeLure)
        {
            obj.Play();
        }
        StartCoroutine(ShowPrePanelAfter());
    }

    void OnPrePanelYes()
    {
        Hide();
    }

    void OnPrePanelClose()
    {
        Hide();
    }

    public void PrePanelHide()
    {
        StartCoroutine(PrePanelHideAfter());
    }

    /// <summary>
    /// Waits one frame, then dismisses the pre panel, then waits 0.5 s measured with
    /// realtimeSinceStartup, which is not scaled by Time.timeScale.
    /// </summary>
    System.Collections.IEnumerator PrePanelHideAfter()
    {
        float start = 0f;
        yield return null;
        m_pre_panel.Dismiss();

        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < 0.5f)
        {
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Timeline: 0.5 s wait, then the panel comes in and the black overlay fades in, then a 1.5 s
    /// hold and 0.25 s more, then the panel is dismissed and Play starts. Show runs only after
    /// Play's one-second flash, about 3.25 s after this coroutine starts.
    /// </summary>
    IEnumerator ShowPrePanelAfter()
    {
        yield return new WaitForSeconds(0.5f);
        m_pre_panel.BringIn();
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        // Not awaited: the fade runs alongside the following waits.
        StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.BeginShow));
        SoundManager.Instance.PlayUISound(UI_SOUND.Intro_impact);

        yield return new WaitForSeconds(1.5f);

        SoundManager.Instance.PlayUISound(UI_SOUND.Finish_Effect);
        yield return new WaitForSeconds(0.25f);
        m_pre_panel.Dismiss();
        Play(delegate()
        {
            Show("#Landing_Make_Complete", listItem.ToArray());
        });
        yield return null;
    }

    /// <summary>
    /// Loads the icon prefab for m_pre_strItemId from Resources and parents it under
    /// m_pre_tmRewardItem at the origin at 0.75 scale. An empty path or a failed load is only
    /// logged. The grade is read from lure data for lures and from etc data otherwise.
    /// </summary>
    public void SetReward()
    {
        string strPath = GameData.GetIconPath(m_pre_strItemId);
        if (strPath == string.Empty)
        {
            if(D.L) Debug.LogError("Not found item. " + m_pre_strItemId);
        }

        UnityEngine.Object objSource = Resources.Load(strPath);

        if (objSource == null)
        {
            if(D.L) Debug.LogError("Load fail. " + strPath);
        }

        m_pre_objLoadItem = Instantiate(objSource) as GameObject;
        m_pre_objLoadItem.transform.parent = m_pre_tmRewardItem;
        m_pre_rewardItemImg = m_pre_objLoadItem.GetComponent<UIButton>();
        Vector3 vec = Vector3.zero;

        m_pre_objLoadItem.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        m_pre_objLoadItem.transform.localPosition = vec;
        int iGrade = 1;
        if (GameData.IsLure(m_pre_strItemId))
        {
            ItemBaitData data = GameData.GetItemLure(m_pre_strItemId);
            iGrade = data.m_iGrade;
        }
        else
        {
            ItemEtcData data = GameData.GetItemEtc(m_pre_strItemId);
            iGrade = data.m_iGrade;
        }
    }

    /// <summary>
    /// Registers with PopupCameraManager, and Hide pops that entry. Each item gets one scroll-list
    /// entry set up through PopupBoxItemInfoItem.Init. The list and the template stay inactive
    /// until AniSizeUp's EndShow step reactivates the list.
    /// </summary>
    public void Show(string strTitle, FishingItem[] listitems)
    {
        PopupCameraManager.Push(this, this.GetType().ToString());

        m_textTitle.LocalizedText = strTitle;
        m_textDesc.LocalizedText = "#FishDrop_MailReward";
        m_textBtnName.LocalizedText = "#ButtonOK";

        // Uses the listItem field, not the listitems argument. With 2 entries the slider and its
        // background are hidden, and with 3 or more they are shown.
        if (listItem.Count < 3)
        {
            m_objSlider.SetActive(false);
            m_objSliderBG.SetActive(false);
        }
        else
        {
            m_objSlider.SetActive(true);
            m_objSliderBG.SetActive(true);
        }

        foreach (var item in listitems)
        {
            IUIListObject obj = m_sclItem.CreateItem(m_objItem);

            PopupBoxItemInfoItem comIcon = obj.gameObject.GetComponent<PopupBoxItemInfoItem>();

            comIcon.Init(item);
        }
        m_sclItem.gameObject.SetActive(false);
        m_objItem.SetActive(false);

        StartCoroutine(ShowAfter());
    }

    public void Hide()
    {
        PopupCameraManager.Pop(this);
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// One frame after Show, brings in the panel and starts the box-growing animation. After 0.3 s
    /// it plays the reward particles in random order, 0.4 to 0.7 s apart, with a firework sound
    /// each.
    /// </summary>
    IEnumerator ShowAfter()
    {
        yield return null;

        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
        StartCoroutine(AniSizeUp(0.5f, TimeAnimation.Ani.Moving));

        yield return new WaitForSeconds(0.3f);

        UnityUtil.Shuffle<ParticleSystem>(m_particle);

        foreach (var p in m_particle)
        {
            p.loop = false;
            p.Play();
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
        }
    }


    /// <summary>
    /// Drives the black overlay's alpha. BeginShow adds deltaTime to alpha until it reaches v, so v
    /// = 0.5 ends at about half alpha. EndHide counts alpha down from v to 0 and then deactivates
    /// the overlay. EndShow sets alpha to v at once.
    /// </summary>
    IEnumerator AniBlack(float v, TimeAnimation.Ani ani)
    {
        float timeDelta = 0;
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            m_imgBlack.gameObject.SetActive(true);
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            while (timeDelta < v)
            {
                timeDelta += Time.deltaTime * 1f;
                m_imgBlack.Color = new Color(1, 1, 1, timeDelta);
                yield return null;
            }

            yield return null;
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(true);
            while (v - timeDelta > 0)
            {
                timeDelta += Time.deltaTime * 1f;
                m_imgBlack.Color = new Color(1, 1, 1, v - timeDelta);
                yield return null;
            }

            m_imgBlack.gameObject.SetActive(false);
            yield return null;
        }
        else if (ani == TimeAnimation.Ani.EndShow)
        {
            m_imgBlack.gameObject.SetActive(true);
            m_imgBlack.Color = new Color(1, 1, 1, v);
            yield return null;
        }

        yield return null;
    }

    // 전복 상자의 사이즈 변경에 따른 영향을 미치는 UI의 위치 변경
    IEnumerator AniSizeUp(float v, TimeAnimation.Ani ani)
    {
        float dy = 78;
        Vector3 pos;
        float blackbgSize = 118.5f;

        if (ani == TimeAnimation.Ani.BeginShow || ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBG.SetSize(m_imgBG.width, blackbgSize - dy);
            m_imgBgCover.SetSize(m_imgBgCover.width, blackbgSize - dy);
            m_imgBgBack.SetSize(m_imgBgBack.width, blackbgSize - dy);

            pos = m_tmBottom.localPosition;
            pos.y = -57;
            m_tmBottom.localPosition = pos;

            pos = m_tmBG.localPosition;
            pos.y = 46;
            m_tmBG.localPosition = pos;

            if (ani == TimeAnimation.Ani.BeginShow)
            {
                m_sclItem.gameObject.SetActive(false);
            }
        }
        else if (ani == TimeAnimation.Ani.EndShow || ani == TimeAnimation.Ani.BeginHide)
        {
            m_imgBG.SetSize(m_imgBG.width, blackbgSize);
            m_imgBgCover.SetSize(m_imgBgCover.width, blackbgSize);
            m_imgBgBack.SetSize(m_imgBgBack.width, blackbgSize);

            pos = m_tmBottom.localPosition;
            pos.y = -blackbgSize;
            m_tmBottom.localPosition = pos;

            pos = m_tmBG.localPosition;
            // With blackbgSize at 118.5, the (blackbgSize - 118.5f) term is 0. That gives BG y =
            // 78 and a list viewable height of 45.
            pos.y = (dy - (blackbgSize - 118.5f)); 
            m_tmBG.localPosition = pos;

            m_sclItem.viewableArea.y = 45 - (blackbgSize - 118.5f);

            if (ani == TimeAnimation.Ani.EndShow)
            {
                m_sclItem.gameObject.SetActive(true);
            }
        }
        else if (ani == TimeAnimation.Ani.Moving)
        {
            float timeDelta = 0;
            while (timeDelta < v)
            {
                // r is eased with QuadraticOut over the elapsed time. The three box images get
                // height 40.5 + r and the bottom anchor goes to -36 - r, so the box edge and the
                // bottom move together.
                float r = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, timeDelta, 1, 20, dy);
                m_imgBG.SetSize(m_imgBG.width, (blackbgSize - dy) + r + (blackbgSize - 118.5f));
                m_imgBgCover.SetSize(m_imgBgCover.width, (blackbgSize - dy) + r + (blackbgSize - 118.5f));
                m_imgBgBack.SetSize(m_imgBgBack.width, (blackbgSize - dy) + r + (blackbgSize - 118.5f));

                pos = m_tmBottom.localPosition;
                pos.y = -36 - r - (blackbgSize - 118.5f);
                m_tmBottom.localPosition = pos;

                r = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, timeDelta, 1, 46, 78);
                pos = m_tmBG.localPosition;
                pos.y = r + (blackbgSize - 118.5f);
                m_tmBG.localPosition = pos;

                timeDelta += Time.deltaTime;
                yield return null;
            }

            // The EndShow branch does its work before its first yield, so starting it applies the
            // final layout and reveals the item list immediately after the loop.
            StartCoroutine(AniSizeUp(0, TimeAnimation.Ani.EndShow));
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// One frame after Hide, dismisses the panel and sets the black overlay alpha to 0 through
    /// EndShow. It then calls m_delHide before destroying the popup object.
    /// </summary>
    IEnumerator HideAfter()
    {
        yield return null;

        m_panel.Dismiss();
        StartCoroutine(AniBlack(0, TimeAnimation.Ani.EndShow));
        m_delHide();
        Destroy(gameObject);
    }

    void OnYes()
    {
        
    }

    void OnClose()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    /// <summary>
    /// Loads the prefab from Resources and runs Init on its component. If the component is missing,
    /// the object is destroyed and null is returned, so callers must check the result.
    /// </summary>
    public static PopupMakeLureCamera Instantiate()
    {
        UnityEngine.Object source = Resources.Load("UI/PopupPanel/PopupMakeLureCamera");
        GameObject obj = Instantiate(source) as GameObject;
        PopupMakeLureCamera component = obj.GetComponent<PopupMakeLureCamera>();

        if (null == component)
        {
            if(D.L) Debug.LogError("Resources.Load(PopupEquipResolveCamera) -> GetComponent<PopupEquipResolveCamera>() fail");
            Destroy(obj);
            return null;
        }

        component.Init();
        return component;
    }

    public delegate void DelegatePlay();
    public void Play(DelegatePlay func)
    {
        StartCoroutine(PlayAfter(func));
    }

    /// <summary>
    /// One-second white flash. For the first 0.5 s alpha rises 0→1 (Lerp factor sumDeltaTime*2),
    /// and for the next 0.5 s it falls 1→0. For example, at 0.75 s alpha is (0.75-0.5)*2 = 0.5.
    /// panelTrigger ensures m_delPrePanelHide fires only once, on the first frame past 0.5 s.
    /// </summary>
    IEnumerator PlayAfter(DelegatePlay func)
    {
        float sumDeltaTime = 0;
        bool panelTrigger = false;

        Color c = m_imgWhite.Color;
        c.a = 0;
        m_imgWhite.Color = c;
        // Puts the white overlay on a visible layer; its alpha was just set to 0, so the flash
        // starts from transparent.
        m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;

        // The black overlay fades out over 0.5 s while the flash runs, and the making particles
        // are stopped and hidden.
        StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.EndHide));

        foreach(var obj in m_particleMakeLure)
        {
            obj.Stop();
        }
        UnityUtil.SetLayerRecursively(m_tm_particleMakeLure, UnityLayer.Hide);

        while (sumDeltaTime < 1f)
        {
            if (sumDeltaTime >= 0 && sumDeltaTime < 0.5f)
            {
                sumDeltaTime += Time.deltaTime;
                c = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), sumDeltaTime * 2);
            }
            else if(sumDeltaTime >= 0.5f)
            {
                sumDeltaTime += Time.deltaTime;
                if (panelTrigger == false)
                {
                    panelTrigger = true;
                    m_delPrePanelHide();
                }
                c = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), (sumDeltaTime - 0.5f) * 2);
            }
            m_imgWhite.Color = c;
            yield return null;
        }

        sumDeltaTime = 0;
        // After the flash, the black overlay is set to 0.5 alpha and the callback (Show in
        // ShowPrePanelAfter) runs. The white overlay is then reset to transparent.
        StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.EndShow));
        func();
        c = m_imgWhite.Color;
        c.a = 0;
        m_imgWhite.Color = c;
        yield return null;
    }
}
