/*
 * A guild-category filter popup: Start fills a three-item rule combo box, a fourteen-item language
 * combo box and a seven-entry map list, and the click handlers and OnYes write the choices into a
 * GuildSearchData. A caller typically creates it with Instantiate, passes data through InitItems,
 * registers a callback with SetGetFilterDelegate, then calls Show. Show and Hide each wait one
 * frame in a coroutine before pushing or popping the popup on PopupCameraManager and fading a
 * black backdrop. On hide, the data and a confirm flag go to the callback, then m_delegateClose
 * runs and the GameObject is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Guild category 에서 사용함
/// 이곳의 단위: 1=1
/// </summary>
public class PopupSearchFilterCamera : MonoBehaviour, IPopupCamera {
    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public ComboBoxHelper m_comboBox;
    public ComboBoxHelper m_comboBoxWithDynamicFont;
    public UIRadioButtonCtrl m_radioBtnCtrl;
    public UIButton m_btnClose;
    public UIButton m_btnYes;

    /// <summary>
    /// The bool is true only when the popup closed through OnYes; OnClose and Escape pass false.
    /// </summary>
    public delegate void DelegateGetFilterData(GuildSearchData data, bool confirm);

    public DelegateGetFilterData m_delegateGetData;
    /// <summary>
    /// Starts as an empty delegate, so HideAfter can call it without a null check.
    /// </summary>
    public PopupDelegateClose m_delegateClose = delegate() { };

    public SpriteText m_TextTitle;
    public SpriteText m_TextLanguage;
    public SpriteText m_TextCharacter;
    public SpriteText m_TextZone;

    private GuildSearchData m_guildSearchData = new GuildSearchData();

    private bool m_bInitUI;
    /// <summary>
    /// Static, so this one flag is shared by every instance of the popup; Show does nothing while
    /// it is true.
    /// </summary>
    private static bool m_bShow = false;
    /// <summary>
    /// Stays false unless OnYes runs, so HideAfter reports an unconfirmed result by default.
    /// </summary>
    private bool m_bConfirm = false;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; IsExists reads it to tell whether a popup of this
    /// type is alive.
    /// </summary>
    public static PopupSearchFilterCamera Instance = null;
    public static bool IsExists { get { return Instance != null; } }

    /// <summary>
    /// Awake replaces this with a fade built from 0.2f and DelegateAniBlack; Update advances it
    /// every frame.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    //-->Public
    /// <summary>
    /// 카메라 돌려주기
    /// </summary>
    /// <returns></returns>
    public Camera GetCamera() { return GetComponent<Camera>(); }

    /// <summary>
    /// v = 0 ~ 1
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani) {
        // Alpha is half the fade value, so a fully shown fade (v = 1) darkens to 0.5 and v = 0.4
        // gives 0.2.
        m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
        switch (ani) {
            case TimeAnimation.Ani.BeginShow:
                UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
                m_imgBlack.gameObject.SetActive(true);
                break;
            case TimeAnimation.Ani.EndHide:
                m_imgBlack.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 에스켑 키 눌렸음
    /// </summary>
    public void OnEscape() {
        if (D.L) Debug.Log("OnEscape");
        OnClose();
    }

    //<--Public
    
    //-->Private
    private void OnClose() {
        if (D.L) Debug.Log("OnClose");
        // Cleared so HideAfter hands false to the callback even if an earlier OnYes had set it.
        m_bConfirm = false;
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    private void OnYes() {
        if (D.L) Debug.Log("OnYes");
        // iZone is rebuilt from scratch: it is zeroed first, then the mask flag of each selected
        // map index is folded in, so zones that were deselected do not survive.
        List<int> selectIdxList = m_radioBtnCtrl.GetSelectIdx();
        m_guildSearchData.iZone = 0;

        foreach (int selectIdx in selectIdxList)
        {
            m_guildSearchData.iZone = UnityUtil.OnMapZoneFlag(ref m_guildSearchData.iZone, GuildInfo.GetZonMaskFlag(selectIdx));
        }

        // Set before Hide so that HideAfter, one frame later, passes true to the callback.
        m_bConfirm = true;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

        Hide();
    }

    void OnDestroy() {
        Instance = null;
    }

    void Awake() {
        Instance = this;

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }

    // Use this for initialization
    void Start() {
        // These checks only log; Start goes on to use both fields afterwards.
        if (m_comboBox == null)
        {
            if (D.L) Debug.LogError("m_comboBox == null");
        }
        if (m_radioBtnCtrl == null)
        {
            if (D.L) Debug.LogError("m_radioBtnCtrl == null");
        }

        // 길드 가입 조건 소팅
        for (int i = 0; i < 3; ++i)
        {
            // Three rule items; the clicked index is stored unchanged in iRule, and SettingUI
            // later uses iRule directly as the selected item.
            m_comboBox.CreateItem(Localization.Get("#GUILD_INFO_RULE" + i), new ComboBoxHelper.DelegateClickItem(ClickRuleGetter));
        }

        // 길드 가용 언어 소팅
        for (int i = 0; i < 14; ++i)
        {
            // The keys are numbered from 1 and the items from 0, so item 0 shows #OptionLanguage1;
            // the item index itself becomes iLanguageCode.
            string itemText = Localization.Get("#OptionLanguage" + (i + 1));
            m_comboBoxWithDynamicFont.CreateItemWithDynamicText(itemText, 100, true, new ComboBoxHelper.DelegateClickItem(ClickLangGetter));
        }

        // 맵 체크 리스트
        List<string> listMapNameLang = new List<string>();
        for (int i = 0; i < 7; i++)
        {
            // Map ids 0 to 6 give the keys M_0001_Name to M_0007_Name.
            listMapNameLang.Add(Localization.Get(GetMapLocalKey(i)));
        }

        string[] t_arrString = m_radioBtnCtrl.MakeKeywordArray(listMapNameLang.ToArray());

        // Seven entries, matching the seven map names and the 0 to 6 loops in OnYes and SettingUI.
        m_radioBtnCtrl.Init(1, 7, t_arrString, new int[] 
        {

        }
        );

        // Each notification from the map list is shown as a simple popup whose text is the enum
        // value's name.
        m_radioBtnCtrl.SetNotification(
            delegate(UIRadioButtonCtrl.Notification eNoti)
            {
                PopupCamera.InstantiateSimple(eNoti.ToString());
            }
            );

        m_btnClose.scriptWithMethodToInvoke = this;
        m_btnYes.scriptWithMethodToInvoke = this;

        m_TextTitle.LocalizedText = "#GuildSearch_Filter_title";
        m_TextLanguage.LocalizedText = "#GuildSearch_Filter_language";
        m_TextCharacter.LocalizedText = "#GuildSearch_Filter_character";
        m_TextZone.LocalizedText = "#GuildSearch_Filter_map";

        // Set only after all controls exist; until then, SettingUI returns at once, so an
        // InitItems call made before Start just stores the data.
        m_bInitUI = true;

        UnityUtil.SetChildObjText(transform, "PANEL/BG_TAIL/BTN_Yes/TEXT_BtnName", "#ButtonOK", true, true);

        GameObject buttonToolTip = UnityUtil.GetChildObjGameObj(transform, "PANEL/BG/13_BTN_ToolTip");
        if (buttonToolTip != null)
        {
            UIButton button = buttonToolTip.GetComponent<UIButton>();
            if (button != null)
            {
                button.scriptWithMethodToInvoke = this;
            }
        }

        // Applies any data that InitItems stored before Start ran.
        SettingUI();
    }

    // Update is called once per frame
    void Update() {
        m_aniBlack.Update();

    }

    public void ClickRuleGetter(int index)
    {
        if(D.L)Debug.Log(index);
        m_guildSearchData.iRule = index;
    }

    public void ClickLangGetter(int index)
    {
        if (D.L) Debug.Log(index);
        m_guildSearchData.iLanguageCode = index;
    }

    /// <summary>
    /// 출력
    /// </summary>
    public void Show() {
        // Repeated Show calls are ignored until Hide clears the shared flag.
        if (m_bShow) return;
        m_bShow = true;

        StartCoroutine(ShowAfter());
    }

    /// <summary>
    /// 숨김
    /// </summary>
    public void Hide() {
        m_bShow = false;

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// 대기후에 출력
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowAfter() {
        yield return null;  // 대기

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        // Registered under the type name before the panel is brought in and the backdrop fades in.
        PopupCameraManager.Push(this, GetType().ToString());
        m_panel.BringIn();

        m_aniBlack.Show(true);
    }

    IEnumerator HideAfter() {
        yield return null; // 대기

        // The callback runs before the panel is dismissed and the object destroyed, so it receives
        // the final data and confirm flag.
        PopupCameraManager.Pop(this);
        if (m_delegateGetData != null)
        {
            m_delegateGetData(m_guildSearchData, m_bConfirm);
        }

        m_panel.Dismiss();

        m_delegateClose();

        m_aniBlack.Show(false);
        Destroy(gameObject);
    }

    private void SettingUI()
    {
        if (!m_bInitUI)
        {
            return;
        }

        // The stored rule and language codes are used directly as combo item indices.
        m_comboBox.SetCurSelectedText(m_guildSearchData.iRule);
        m_comboBoxWithDynamicFont.SetCurSelectedText(m_guildSearchData.iLanguageCode);

        m_radioBtnCtrl.RemoveSelectAll();

        List<int> selectIdxList = new List<int>();

        // Marks each of the seven map entries whose zone flag is set in iZone.
        for (int i = 0; i < 7; ++i)
        {
            if (UnityUtil.IsOnMapZoneFlag(ref m_guildSearchData.iZone, GuildInfo.GetZonMaskFlag(i)))
            {
                m_radioBtnCtrl.SetSelect(i);
            }
        }

        // Only the modify type changes the title; otherwise, the filter title set in Start stays.
        if( m_guildSearchData.type == SearchFilterCameraType.Guild_modify )
        {
            m_TextTitle.LocalizedText = "#GUILD_INFO_MODIFY_title";
        }
    }

    public void InitItems(GuildSearchData data)
    {
        m_guildSearchData = data;
        SettingUI();
    }

    public void SetGetFilterDelegate(DelegateGetFilterData func)
    {
        m_delegateGetData = func;
    }
    #region Tooltip

    void OnToolTipPress01()
    {
        // The tooltip is anchored to this button, and the method returns without effect if the
        // button is absent.
        GameObject obj = UnityUtil.GetChildObjGameObj(transform, "PANEL/BG/13_BTN_ToolTip");
        if (obj == null)
        {
            return;
        }

        string lang = Localization.Get("#GUILD_GUILD_OPTION_EXP");
        GParticleCamera.ShowToolTip(lang, obj.transform, TextAnchor.MiddleRight);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
    }

    #endregion

    //<--Private

    //-->조각
    private string GetMapLocalKey(int mapId)
    {
        // For example, mapId 2 gives "M_000" + 3 + "_Name", which is M_0003_Name.
        string localStr = "M_000";
        localStr += (mapId + 1);
        localStr += "_Name";
        return localStr;
    }

    public static PopupSearchFilterCamera Instantiate()
    {
        // Returns null when the prefab cannot be loaded, so callers need to check the result.
        Object objPopupSearchFilterCamera = Resources.Load("UI/PopupPanel/PopupSearchFilterCamera");
        if (null == objPopupSearchFilterCamera)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupSearchFilterCamera) fail");
            return null;
        }
        GameObject goPopupSearchFilterCamera = GameObject.Instantiate(objPopupSearchFilterCamera) as GameObject;
        return goPopupSearchFilterCamera.GetComponent<PopupSearchFilterCamera>();
    }

    //<--조각
}
