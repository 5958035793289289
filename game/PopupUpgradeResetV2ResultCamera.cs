/*
 * Plays the result popup for an upgrade reset. A caller sets m_data, m_fOldVal and m_fNewVal, then
 * calls Show, which lays out the name, grade colors, icon and the old-to-new text before starting
 * ShowAfter. ShowAfter pushes this camera onto PopupCameraManager, locks input, flashes a white
 * overlay, starts DiffAfter in parallel, fades in the OK button and then unlocks input. DiffAfter
 * slides in the new value, grows the background, spins labels for every known rod option, then
 * reveals this item's parsed options row by row before making OK clickable. Escape and OnClose
 * both end in Hide, which dismisses the panel, pops the camera and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class PopupUpgradeResetV2ResultCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Added to the diff name's height when DiffAfter computes the background's target height.
    /// </summary>
    private const float sppedGlow = 90f;
    private const float scaleIcon = 0.85f;
    /// <summary>
    /// White flash fade-in length in seconds. ShowAfter also uses timeFadeIn + 0.1 = 0.3 s as both
    /// its wait before the button fade and the fade's length.
    /// </summary>
    private const float timeFadeIn = 0.2f;
    private const float timeFadeOut = 1f;

    public ShopItemData m_data;
    /// <summary>
    /// Shown as "old -&gt; new" in the diff texts; both must be set before Show.
    /// </summary>
    public float m_fOldVal;
    public float m_fNewVal;

    public SpriteRoot m_imgBlack;
    public SpriteRoot m_imgWhite;
    public UIPanel m_panel;
    public SpriteRoot m_imgBG;
    public Transform m_tmBottom;
    public UIButton m_btnOK;
    public SpriteText m_textOK;

    public SpriteText m_textDiffName;
    public SpriteText m_textDiffOldVal;
    public SpriteText m_textDiffCurVal;
    public SpriteText m_textRollRodOption;

    public SpriteText m_textItemName;
    public SpriteText m_textItemNameShadow;
    public SpriteText m_textItemUpgradeCount;
    public Transform m_tmItemIconPos;
    public SpriteRoot m_imgIconOutline;
    private GameObject m_goIcon;

    /// <summary>
    /// Clones of m_textRollRodOption, one per entry of GameData.ListRodOption, built in DiffAfter
    /// and animated by RollAfter.
    /// </summary>
    private List<SpriteText> m_listRollRodOption;

    /// <summary>
    /// Six rows cloned in Awake. In DiffAfter only the first m_listRodOption.Count rows are Set.
    /// </summary>
    private PopupRodOptionItem[] m_arrRodOption;
    private List<RodOptionValue> m_listRodOption;
    public GameObject m_goRodOption;

    /// <summary>
    /// When true during the option reveal, the row timer is skipped and DiffAfter ends at that row.
    /// </summary>
    private bool m_skip = false;
    /// <summary>
    /// Row 0's character size from Awake. All rows are clones of one template, so this value stands
    /// for every row when resizing.
    /// </summary>
    private float m_fRodOptionTxtSize = 0;

    /// <summary>
    /// Invoked from HideAfter. The empty-lambda default lets it be called without a null check.
    /// </summary>
    public DelegateHide m_delHide = () => { };
    public delegate void DelegateHide();

    /// <summary>
    /// Ticked every frame in Update; ShowAfter calls Show(true) on it.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        if (D.L)
        {
            Debug.Log("OnEscape. Upgrade reset camera");
        }
        OnClose();
    }

    /// <summary>
    /// Maps animation progress v to the black overlay's alpha at half strength, so v = 1 gives 0.5.
    /// On BeginShow it sizes the overlay to 1.1 times full size and activates it; on EndHide it
    /// deactivates it.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

        if (TimeAnimation.Ani.BeginShow == ani)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (TimeAnimation.Ani.EndHide == ani)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Cancels icon loads registered under this object by Show.
        ItemLoader.CancelLoadIcon(this);
    }

    private void Awake()
    {
        m_btnOK.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnOK.scriptWithMethodToInvoke = this;
        // Rows are parented beside the template and stepped 7 units lower each. Row 0 sits at the
        // template's y and row 5 at y - 35. Every row starts hidden, and the template itself is
        // deactivated afterwards.
        m_arrRodOption = new PopupRodOptionItem[6];
        for (int i = 0; i < m_arrRodOption.Length; ++i)
        {
            GameObject go = Instantiate<GameObject>(m_goRodOption);
            m_arrRodOption[i] = new PopupRodOptionItem(go, i, false);
            m_arrRodOption[i].m_tm.parent = m_goRodOption.transform.parent;
            m_arrRodOption[i].Show(false);

            Vector3 pos = m_goRodOption.transform.localPosition;
            pos.y -= i * 7;
            go.transform.localPosition = pos;
        }
        PopupRodOptionItem p = m_arrRodOption[0];
        m_fRodOptionTxtSize = p.m_text.characterSize;

        m_goRodOption.SetActive(false);
    }

    private void Start ()
    {
	}

	void Update ()
    {
        m_aniBlack.Update();
	}

    public void Show()
    {
        UnityUtil.SetFullSizeMore(m_imgWhite, 1.1f);
        UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

        Vector3 pos;
        pos = m_imgBlack.transform.localPosition;
        pos.y = 0;
        m_imgBlack.transform.localPosition = pos;

        // Keeps the new value, the roll template and the OK button on the Hide layer until the
        // animations move them to a visible layer.
        UnityUtil.SetLayerRecursively(m_textDiffCurVal.transform, UnityLayer.Hide);
        UnityUtil.SetLayerRecursively(m_textRollRodOption.transform, UnityLayer.Hide);
        UnityUtil.SetLayerRecursively(m_btnOK, UnityLayer.Hide);

        pos = m_imgWhite.transform.localPosition;
        pos.y = 0;
        m_imgWhite.transform.localPosition = pos;
        m_imgWhite.Color = new Color(1f, 1f, 1f, 0f);

        pos = m_btnOK.transform.localPosition;
        pos.y = 2.5f;
        m_btnOK.transform.localPosition = pos;

        m_textItemName.LocalizedText = m_data.m_strName;
        m_textItemNameShadow.LocalizedText = m_data.m_strName;
        m_textItemName.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);
        m_imgIconOutline.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);

        // Pushes the name left and the new value right by half of (old value width + 7), leaving
        // room for the old value between them. For example, a width of 20 shifts each side by
        // 13.5. The width is measured before the old value's text is assigned below.
        float diffTxtWidth = m_textDiffOldVal.TotalWidth + 7f;

        float fOldPos = m_textDiffName.transform.localPosition.x;
        float fNewPos = m_textDiffCurVal.transform.localPosition.x;
        Vector3 posDiffName = m_textDiffName.transform.localPosition;
        posDiffName.x = fOldPos - (diffTxtWidth / 2.0f);
        m_textDiffName.transform.localPosition = posDiffName;
        Vector3 posDiffNew = m_textDiffCurVal.transform.localPosition;
        posDiffNew.x = fNewPos + (diffTxtWidth / 2.0f);
        m_textDiffCurVal.transform.localPosition = posDiffNew;

        m_textDiffName.LocalizedText = Localization.Get("#S7_MyInfo_RodDamage");
        m_textDiffOldVal.LocalizedText = " " + m_fOldVal.ToString() + " " + Localization.Get("#S7_->");
        m_textDiffCurVal.LocalizedText = " " + m_fNewVal.ToString();
        // If the three parts together exceed 78 units, each shrinks once to 90% character size,
        // and its text is reassigned so the size applies. For example, widths 30 + 35 + 20 = 85 >
        // 78 shrink all three.
        const float MAX_WIDTH = 78.0f;
        float txt1Size = m_textDiffName.TotalWidth;
        float txt2Size = m_textDiffOldVal.TotalWidth;
        float txt3Size = m_textDiffCurVal.TotalWidth;
        float total = txt1Size + txt2Size + txt3Size;

        if (total > MAX_WIDTH)
        {
            // 첫번째 문장.
            m_textDiffName.characterSize = m_textDiffName.characterSize * 0.9f;
            m_textDiffName.LocalizedText = m_textDiffName.Text;

            // 두번째 문장.
            m_textDiffOldVal.characterSize = m_textDiffOldVal.characterSize * 0.9f;
            m_textDiffOldVal.LocalizedText = m_textDiffOldVal.Text;

            // 세번째 문장.
            m_textDiffCurVal.characterSize = m_textDiffCurVal.characterSize * 0.9f;
            m_textDiffCurVal.LocalizedText = m_textDiffCurVal.Text;
        }

        // The new value starts fully transparent; DiffAfter fades it in.
        Color c = m_textDiffCurVal.Color;
        c.a = 0f;
        m_textDiffCurVal.Color = c;

        m_textOK.LocalizedText = "#Error_Done";

        // A loaded icon is parented under m_tmItemIconPos at z -1 and scaled by scaleIcon. A null
        // result leaves the slot empty.
        ItemLoader.LoadIcon(this, m_data.m_strIconId, (IconLoadResult result) =>
        {
            if (null != result.go)
            {
                m_goIcon = result.go;
                m_goIcon.transform.parent = m_tmItemIconPos;
                m_goIcon.transform.localPosition = new Vector3(0, 0, -1f);
                m_goIcon.transform.localScale = new Vector3(scaleIcon, scaleIcon, 1f);
            }
        }, false);
        m_textItemUpgradeCount.OutlineLineColor = Color.black;
        m_textItemUpgradeCount.OutlineTextColor = Color.white;
        // The upgrade count shows as "+N" only when N is positive; zero or below shows nothing.
        if (m_data.m_iUpgrade > 0)
        {
            m_textItemUpgradeCount.Text = string.Format("+{0}", m_data.m_iUpgrade);
        }
        else
        {
            m_textItemUpgradeCount.Text = string.Empty;
        }

        StartCoroutine(ShowAfter());
    }

    private IEnumerator ShowAfter()
    {
        // 간단하다. Black 1
        m_aniBlack.Show(true);
        // Input stays locked from here until the button fade at the end of this coroutine
        // completes.
        PopupCameraManager.Push(this, GetType().ToString());
        UIManager.instance.LockInput();

        // wait time
        TimeHolder timer = new TimeHolder(timeFadeOut);
        
        // White fade in
        float start = Time.realtimeSinceStartup;
        Color c = m_imgWhite.Color;
        c.a = 0f;
        m_imgWhite.Color = c;

        m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;
        // Uses real time, so the fade runs even when Time.timeScale is zero. r is not clamped, so
        // the last frame can set alpha slightly above 1.
        start = Time.realtimeSinceStartup;
        float r;
        do
        {
            float delta = Time.realtimeSinceStartup - start;
            r = delta / timeFadeIn;
            c.a = r;
            m_imgWhite.Color = c;
            yield return null;
        }
        while (r < 1f);

        // White fade out
        m_panel.BringIn();
        c = m_imgWhite.Color;

        timer = new TimeHolder(timeFadeOut);
        
        do
        {
            timer.Update();
            r = timer.Ratio;
            c.a = 1f - r;
            m_imgWhite.Color = c;
            yield return null;
        }
        while (timer.IsLive);

        // DIFF
        StartCoroutine(DiffAfter());

        timer.Reset(timeFadeIn + 0.1f);
        do
        {
            timer.Update();
            yield return null;
        }
        while (timer.IsLive);

        // BTN
        SpriteText[] listText = m_btnOK.GetComponentsInChildren<SpriteText>();
        SpriteRoot[] listImg = m_btnOK.GetComponentsInChildren<SpriteRoot>();
        
        timer.Reset(timeFadeIn + 0.1f);
        do
        {
            timer.Update();
            r = timer.Ratio;

            foreach (var text in listText)
            {
                c = text.Color;
                c.a = r;
                text.Color = c;
            }
            foreach (var img in listImg)
            {
                c = img.Color;
                c.a = r;
                img.Color = c;
            }

            yield return null;
        }
        while (timer.IsLive);

        UIManager.instance.UnlockInput();
    }

    private IEnumerator DiffAfter()
    {
        // Waits one frame before re-measuring the old value, which now holds its assigned text,
        // and reading the current positions as the slide origin.
        yield return null;

        float diffTxtWidth = m_textDiffOldVal.TotalWidth + 7f;
        float fOldPos = m_textDiffName.transform.localPosition.x;
        float fNewPos = m_textDiffCurVal.transform.localPosition.x;

        Color c = m_textDiffCurVal.Color;
        c.a = 0f;
        m_textDiffCurVal.Color = c;
        
        // Rows past the parsed count are not Set. The reveal loop below skips any row whose IsSet
        // is false.
        m_listRodOption = GameData.ParsingRodOption(m_data.m_strRodOption);
        for (int i = 0; i < m_arrRodOption.Length; ++i)
        {
            if (i < m_listRodOption.Count)
            {
                m_arrRodOption[i].Set(m_listRodOption[i], this);    
            }
            m_arrRodOption[i].Show(false);
        }

        // Each roll label is placed at the template's origin, hidden, labeled with its option at
        // upgrade 1, and named with the order padded to three digits, so order 7 gives the suffix
        // _007.
        m_listRollRodOption = new List<SpriteText>();
        List<RodOptionData> listOption = GameData.ListRodOption;
        foreach (RodOptionData i in listOption)
        {
            GameObject go = Instantiate<GameObject>(m_textRollRodOption.gameObject);
            go.transform.parent = m_textRollRodOption.transform.parent;
            go.transform.localPosition = Vector3.zero;
            UnityUtil.SetLayerRecursively(go.transform, UnityLayer.Hide);
            SpriteText text = go.GetComponent<SpriteText>();
            text.name = m_textRollRodOption.name + "_" + i.m_iOrder.ToString("000");
            RodOptionValue v = new RodOptionValue();
            v.key = i.m_strKey;
            v.upgrade = 1;
            v.order = i.m_iOrder;
            text.LocalizedText = GameData.LocalizationRodOptionNameValue(v);
            m_listRollRodOption.Add(text);
        }

        m_textRollRodOption.gameObject.SetActive(false);
        TimeHolder timer = new TimeHolder(0.5f);

        UnityUtil.SetLayerRecursively(m_textRollRodOption, UnityLayer.Show_NoInput);
        UnityUtil.SetLayerRecursively(m_textDiffCurVal, UnityLayer.Show_NoInput);

        // Over 0.5 s the new value slides right by up to half the gap width while its alpha rises
        // with the same ratio.
        float r;
        do
        {
            timer.Update();
            r = timer.Ratio;
            Vector3 pos = m_textDiffCurVal.transform.localPosition;
            pos.x = fNewPos + (diffTxtWidth * r / 2f);
            m_textDiffCurVal.transform.localPosition = pos;
            c = m_textDiffCurVal.Color;
            c.a = r;
            m_textDiffCurVal.Color = c;
            yield return null;
        }
        while (timer.IsLive);

        float bg_height = m_imgBG.height;
        // The target height is sppedGlow + name height + 1 per roll label; for example, name
        // height 5 and 20 options give 115. m_tmBottom follows the background's lower edge each
        // frame.
        float bg_height_2 = (sppedGlow + m_textDiffName.Size.y) + (m_listRollRodOption.Count * 1);

        timer.Reset(0.5f);
        do
        {
            timer.Update();
            r = timer.Ratio;
            m_imgBG.SetHeight(UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, r, 1f, bg_height, bg_height_2));
            Vector3 pos = m_tmBottom.transform.localPosition;
            pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height;
            m_tmBottom.transform.localPosition = pos;

            yield return null;
        }
        while (timer.IsLive);

        // At most 11 rolls start, because the loop breaks after index 10. Each roll lasts 0.02 s
        // longer than the last and starts half of that longer duration later: 0 s for 0.1 s, then
        // 0.06 s for 0.12 s, then 0.13 s for 0.14 s. The sound stops once the last roll has
        // started.
        SoundManager.Instance.PlayUISound(UI_SOUND.RouletteSpin);
        float ani = 0.1f;
        float delay = 0f;
        for (int i = 0; i < m_listRollRodOption.Count; ++i)
        {
            StartCoroutine(RollAfter(m_listRollRodOption[i], delay, ani));
            if (i > 9)
            {
                break;
            }
            ani += 0.02f;
            delay += ani / 2f;
        }
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.StopUISound();

        timer = new TimeHolder(0.3f);
        List<SpriteText> listOptionText = new List<SpriteText>();
        foreach (PopupRodOptionItem option in m_arrRodOption)
        {
            listOptionText.Add(option.m_text);
        }
        // All six row texts are resized together against the stored template size before any row
        // is revealed.
        SpriteText[] arrText = listOptionText.ToArray();
        Localization.ResizeToSinglelineLocalizeText(arrText, m_fRodOptionTxtSize);
        foreach (PopupRodOptionItem rod in m_arrRodOption)
        {
            if (!rod.IsSet)
            {
                continue;
            }
            // Each set row waits 0.1 s, plays a stop sound, then runs PlayReady and Play with the
            // 0.3 s timer ratio each frame.
            yield return new WaitForSeconds(0.1f);
            SoundManager.Instance.PlayUISound(UI_SOUND.Stop_Roll);
            timer.Reset();
            rod.PlayReady();
            do
            {
                timer.UpdateOrSkip(m_skip);
                rod.Play(timer.Ratio);

                if (m_skip)
                {
                    yield break;
                }

                yield return null;
            }
            while (timer.IsLive);
        }
        // OK only becomes clickable after every set row has played.
        UnityUtil.SetLayerRecursively(m_btnOK, UnityLayer.Show_Input);
    }

    /// <summary>
    /// After the delay, alpha and y-scale both follow sin(r·π), which is 0 at the start, 1 halfway
    /// and 0 at the end. Meanwhile the label moves from y 4 to y -4, so it flicks through the
    /// centre.
    /// </summary>
    private IEnumerator RollAfter(SpriteText roll, float delay, float life)
    {
        yield return new WaitForSeconds(delay);
        roll.gameObject.layer = UnityLayer.Show_NoInput;
        Transform tmRoll = roll.transform;
        Vector3 pos = tmRoll.localPosition;
        Vector3 scale = tmRoll.localScale;
        Color c = roll.Color;
        c.a = 0f;
        roll.Color = c;

        TimeHolder timer = new TimeHolder(life);
        do
        {
            timer.Update();
            float r = timer.Ratio;

            c.a = Mathf.Sin(r * Mathf.PI);
            roll.Color = c;

            scale.y = c.a;
            tmRoll.localScale = scale;

            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Default, r, 1f, 4f, -4f);
            tmRoll.localPosition = pos;

            yield return null;
        }
        while (timer.IsLive);
    }

    /// <summary>
    /// Loads the prefab from Resources and returns its component. If the component is missing, the
    /// instance is destroyed and null is returned.
    /// </summary>
    public static PopupUpgradeResetV2ResultCamera Instantiate()
    {
        UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupUpgradeResetV2ResultCamera");
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        PopupUpgradeResetV2ResultCamera popup = go.GetComponent<PopupUpgradeResetV2ResultCamera>();
        if (null == popup)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupUpgradeResetV2ResultCamera) -> GetComponent<PopupUpgradeResetV2ResultCamera>() fail");
            }
            Destroy(go);
            return null;
        }
        return popup;
    }

    private void OnClose()
    {
        if (D.L)
        {
            Debug.Log("OnClose");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        Hide();
    }

    public void Hide()
    {
        if (D.L)
        {
            Debug.Log("Hide");
        }
        StartCoroutine(HideAfter());
    }

    private IEnumerator HideAfter()
    {
        // The panel is dismissed, the camera popped and m_delHide run at once; the GameObject is
        // destroyed 0.5 s after the next frame.
        m_panel.Dismiss();
        PopupCameraManager.Pop(this);
        m_delHide();
        m_textItemUpgradeCount.gameObject.SetActive(false);
        yield return null;
        Destroy(gameObject, 0.5f);
    }
};
