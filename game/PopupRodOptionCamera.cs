/*
 * Shows a popup for a rod, reel or pearl item: its name and stats, up to six option rows and, when
 * m_bShowUserEquip is false, rod or reel stat differences against the user's equipped item.
 * Callers get an instance from Instantiate, set the public item fields, then call Show, which
 * builds all texts and clones while hidden and starts a reveal coroutine. ShowAfter plays a
 * rolling-text effect and reveals options one by one, while ShowUserEquipAfter shows them at once.
 * OnYes and OnClose call m_delegateEvent and run HideAfter, which sets m_skip to stop the reveal,
 * fades out and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupRodOptionCamera : MonoBehaviour, IPopupCamera {
    private bool m_show = false;
    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public UIButton m_btnClose;
    public UIButton m_btnYes;
    public UIButton m_btnTooltipRodDuration;
    public UIButton m_btnTooltipRodAttr1;
    public SpriteText m_textItemName;
    public SpriteText m_textItemCount;
    public SpriteText m_textSocketCnt;
    public SpriteText[] m_textItemAttr;
    public SpriteText[] m_textItemAttrValue;
    public GameObject m_goRodOption;
    public SpriteRoot m_imgLine;
    public SpriteText m_textDesc;
    public Transform m_tmRollOption;
    /// <summary>
    /// Six option rows cloned from m_goRodOption in Show; rows with no parsed option stay unset and
    /// are skipped when revealed, and the OnToopTip_ handlers read rows by index.
    /// </summary>
    private PopupRodOptionItem[] m_arrRodOption;
    public SpriteText m_textRollRodOption;
    public SpriteRoot m_imgBg;
    public Transform m_tmBottom;

    /// <summary>
    /// Options parsed from m_rodoption; entry i fills row i, and entries past the sixth get no row.
    /// </summary>
    List<RodOptionValue> m_listRodOption;
    /// <summary>
    /// Roll-candidate texts cloned in Show, one per rod option type or random jewellery entry;
    /// ShowAfter animates at most eleven of them.
    /// </summary>
    List<SpriteText> m_listRollRodOption;

    public int m_iUpgrade = 0;
    public int m_iMaker = 1;
    public int m_iEvoGrade = 0;
    public string m_rodoption;
    public string m_item_id;
    public UIType m_uitype;

    /// <summary>
    /// Character size of the first option row as cloned, used later as the target size when the
    /// option texts are fitted to a single line.
    /// </summary>
    float m_fRodOptionTxtSize = 0f;
    public CommonItemInfoManager m_itemInfoManager;

    /// <summary>
    /// Set by HideAfter; ShowAfter checks it between reveal steps and exits, so a closing popup
    /// stops revealing options.
    /// </summary>
    private bool m_skip = false;

    public enum UIType {
        Shop,
        ShopTutorial,
        Gacha
    }

    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    public delegate void DelegateEvent(bool yes);
    /// <summary>
    /// Called with true from OnYes and false from OnClose, before the hide coroutine starts; the
    /// default is a no-op, so the popup works without a listener.
    /// </summary>
    public DelegateEvent m_delegateEvent = (yes) => { };

    private bool m_bShow;
    /// <summary>
    /// When true, Show skips the equipped-item comparison and the roll animation and runs
    /// ShowUserEquipAfter instead of ShowAfter.
    /// </summary>
    [HideInInspector]
    public bool m_bShowUserEquip;

    /// <summary>
    /// Quest marker attached above the Yes button by SetQuestMark; ShowAfter keeps it hidden during
    /// the reveal and shows it at the end.
    /// </summary>
    GameObject m_objQuestMark;

    // Black 배경 Animation.
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani) {
        // The alpha is half the animation value, so at full show (v = 1) the backdrop alpha is
        // 0.5.
        m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

        // On the first show frame the backdrop is scaled to 1.1 times full size, enabled and
        // centred on x and y with its z kept; on the final hide frame it is disabled.
        if (ani == TimeAnimation.Ani.BeginShow) {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
            Vector3 p = m_imgBlack.transform.localPosition;
            p.x = p.y = 0f;
            m_imgBlack.transform.localPosition = p;
        }
        else if (ani == TimeAnimation.Ani.EndHide) {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    void Awake() {
        m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnYes.Transitions = UnityUtil.DefaultButtonAnimation();
        // The backdrop fade lasts 0.2 s; HideJust starts it hidden, and Update advances it every
        // frame.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
        UnityUtil.SetButtonScript(this);
    }
    void Start() {
    }

    public Camera GetCamera() {
        return GetComponent<Camera>();
    }

    /// <summary>
    /// Escape goes through OnClose, so it is ignored under the same tutorial and close-button
    /// checks.
    /// </summary>
    public void OnEscape() {
        OnClose();
    }
    
    /// <summary>
    /// Queues the popup with PopupPriorityManager instead of calling Show directly.
    /// </summary>
    public void ShowRequest() {
        PopupPriorityManager.ShowRequest(this);
    }

    /// <summary>
    /// Reads m_item_id, m_rodoption, m_iUpgrade, m_iEvoGrade, m_uitype and m_bShowUserEquip, so
    /// they must be set before this runs. It builds every text and cloned object while they are
    /// hidden, then hands off to a reveal coroutine.
    /// </summary>
    public void Show() {
        bool isRod = GameData.IsRod(m_item_id);
        bool isReel = GameData.IsReel(m_item_id);
        bool isJewellery = GameData.IsPearl(m_item_id);

        // Only the data object matching the item kind is filled; for pearls, grade, socket count
        // and duration all stay 0.
        ItemRodData data_rod = null;
        ItemReelData data_reel = null;
        JewelleryData data_jewel = null;
        int iDuration = 0, iGrade = 0;
        int iSocketCount = 0;

        if (isRod) {
            data_rod = GameData.GetItemRod(m_item_id);

            iGrade = data_rod.m_iGrade;
            iDuration = data_rod.m_iMaxDuration;
            iSocketCount = data_rod.m_iSocket;
        }
        else if (isReel) {

            data_reel = GameData.GetItemReel(m_item_id);

            iGrade = data_reel.m_iGrade;
            iDuration = data_reel.m_iMaxDuration;
            iSocketCount = data_reel.m_iSocket;
        }
        else if (isJewellery) {
            data_jewel = GameData.GetJewelleryInfo(m_item_id, m_iUpgrade);
            iDuration = 0;
        }

        ////////////////////////////////////////////////////////////////////////
        // 옵션
        float y = 0f;
        // Rods and reels get a socket-count line, and y = 7 shifts the option rows and the roll
        // area down to make room for it; pearls get a blank text and no shift.
        if (isJewellery == false) {

            if (D.L) {
                Debug.LogError("m_item_id : " + m_item_id + ", iSocketCnt : " + iSocketCount);
            }

            m_textSocketCnt.LocalizedText = Localization.Get("#S7_Socket_Cnt", iSocketCount);
            y = 7f;
        }
        else {
            m_textSocketCnt.Text = " ";
        }
        // Each row is a clone of m_goRodOption under the same parent, placed i * 7 + y below it;
        // with y = 7, row 0 sits 7 units down and row 5 sits 42 units down.
        m_arrRodOption = new PopupRodOptionItem[6];
        for (int i = 0; i < m_arrRodOption.Length; i++) {
            GameObject go = GameObject.Instantiate(m_goRodOption);
            m_arrRodOption[i] = new PopupRodOptionItem(go, i, isJewellery);
            m_arrRodOption[i].m_tm.parent = m_goRodOption.transform.parent;
            m_arrRodOption[i].Show(false);

            Vector3 p = m_goRodOption.transform.localPosition;
            p.y -= i * 7 + y;
            go.transform.localPosition = p;
        }
        m_fRodOptionTxtSize = m_arrRodOption[0].m_text.characterSize;

        Vector3 pos = m_tmRollOption.localPosition;
        pos.y -= y;
        m_tmRollOption.localPosition = pos;

        // For pearls the template row is turned off; for rods and reels it stays active at its own
        // position.
        if (y == 0) {
            m_goRodOption.SetActive(false);
        }

        // 낚싯대 옵션 불러오기
        m_listRodOption = GameData.ParsingRodOption(m_rodoption);
        // Rows without a parsed option are left unset; all rows start hidden and are revealed by
        // the coroutines.
        for (int i = 0; i < m_arrRodOption.Length; i++) {
            if (i < m_listRodOption.Count) {
                m_arrRodOption[i].Set(m_listRodOption[i], this);
            }
            m_arrRodOption[i].Show(false);
        }

        // 버튼 활성화로 초기 구성각을 떠버린다.
        m_imgLine.gameObject.layer = UnityLayer.Hide;
        // The Yes button returns from the hidden layer at the end of either reveal coroutine, but
        // the line and description return only at the end of ShowAfter.
        m_textDesc.gameObject.layer = UnityLayer.Hide;
        m_btnYes.gameObject.layer = UnityLayer.Hide;
        m_btnYes.spriteText.gameObject.layer = UnityLayer.Hide;

        ////////////////////////////////////////////////////////////////////////
        // 낚싯대 기본 정보

        // 기본 정보 세팅하기 전에 장착된 장비 정보와 이 장비의 정보를 비교합니다.
        string attrValue = string.Empty;

        // The attribute text is the damage string from GameData plus, on a new line, an
        // evolution-grade label when m_iEvoGrade is above 0.
        if (isRod) {
            string strRodInfo = string.Empty;
            if (m_iEvoGrade > 0) {
                strRodInfo = Localization.Get("#Evolution_SuccessGrade", m_iEvoGrade);
            }

            attrValue = GameData.GetRodDamageString(m_item_id, m_iUpgrade, m_iEvoGrade) + "\n" + strRodInfo;
        }
        else if (isReel) {
            string strReelInfo = string.Empty;
            if (m_iEvoGrade > 0) {
                strReelInfo = Localization.Get("#Evolution_SuccessGrade", m_iEvoGrade);
            }

            attrValue = GameData.GetReelDamageString(m_item_id, m_iUpgrade, m_iEvoGrade) + "\n" + strReelInfo;
        }
        else {
            if (D.L) Debug.LogError("unsupport item_id=" + m_item_id);
        }

        // Every attribute text gets the same string.
        foreach (SpriteText s in m_textItemAttr) {
            s.LocalizedText = attrValue;
        }

        m_textItemName.LocalizedText = GameData.LocalizationRodFullName(m_item_id, 0, m_rodoption, m_iEvoGrade);
        Localization.ResizeMultilineLocalizedText(m_textItemName, m_textItemName.Text);

        // iDuration fills both format arguments of the duration text.
        if (isJewellery == false) {
            m_textItemCount.LocalizedText = Localization.Get("#S7_Duration_Rod", iDuration, iDuration);
        }
        else {
            m_textItemCount.Text = " ";
        }

        // Compares this item with the user's equipped one of the same kind. Each stat difference
        // is written with a green tag and a plus sign when positive, a red tag when negative, and
        // nothing when zero. m_textItemAttrValue[0] gets the tagged text and [1] the same numbers
        // untagged, two lines each.
        if (m_bShowUserEquip == false) {
            if (isRod) {
                FishingItem item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
                EquipAbilityInfo zero = new EquipAbilityInfo();
                EquipAbilityInfo other = new EquipAbilityInfo();

                string strBase = string.Empty;
                string strValue = string.Empty;

                // zero holds the equipped rod with its own attribute, upgrade and evolution; other
                // holds this rod with m_rodoption at upgrade 0.
                zero.SetRod_Evo(EquipInfo.currentRod.m_strID, item.m_strAttr, item.m_iUpgrade, item.m_iEvoGrade, string.Empty);
                other.SetRod(data_rod, m_rodoption, 0, string.Empty);

                // Example: other 120 and zero 100 give destPower 20, so strBase gets
                // "[#68fe3f]+20" and strValue gets "+20".
                int destPower = (other.BaseRodDamage - zero.BaseRodDamage);
                if (destPower > 0) {
                    strBase += "[#68fe3f]";
                    strBase += string.Format("+{0}", (destPower));
                    strValue += string.Format("+{0}", (destPower));
                }
                else if (destPower < 0) {
                    strBase += "[#fc1919]";
                    strBase += string.Format("{0}", (destPower));
                    strValue += string.Format("{0}", (destPower));
                }

                // The newline is added even when the difference is zero, so the tension value
                // stays on the second line.
                strBase += "\n";
                strValue += "\n";


                int destTension = (other.BaseRodTension - zero.BaseRodTension);
                if (destTension > 0) {
                    strBase += "[#68fe3f]";
                    strBase += string.Format("+{0}", (destTension));
                    strValue += string.Format("+{0}", (destTension));
                }
                else if (destTension < 0) {
                    strBase += "[#fc1919]";
                    strBase += string.Format("{0}", (destTension));
                    strValue += string.Format("{0}", (destTension));
                }

                m_textItemAttrValue[0].Text = strBase; // 기존 방어구 힘, 인장력
                m_textItemAttrValue[1].Text = strValue; // 강화된 방어구 힘, 인장력
            }
            else if (isReel) {
                FishingItem item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
                EquipAbilityInfo zero = new EquipAbilityInfo();
                EquipAbilityInfo other = new EquipAbilityInfo();

                string strBase = string.Empty;
                string strValue = string.Empty;

                // The reel comparison mirrors the rod one: zero is built from the equipped reel
                // and other from this reel.
                zero.SetReel_Evo(EquipInfo.currentReel.m_strID, item.m_strAttr, item.m_iUpgrade, item.m_iEvoGrade, string.Empty);
                other.SetReel(data_reel, m_rodoption, 0, string.Empty);

                int destPower = (other.BaseReelDamage - zero.BaseReelDamage);
                if (destPower > 0) {
                    strBase += "[#68fe3f]";
                    strBase += string.Format("+{0}", (destPower));
                    strValue += string.Format("+{0}", (destPower));
                }
                else if (destPower < 0) {
                    strBase += "[#fc1919]";
                    strBase += string.Format("{0}", (destPower));
                    strValue += string.Format("{0}", (destPower));
                }

                strBase += "\n";
                strValue += "\n";

                int destTension = (other.BaseRodTension - zero.BaseRodTension);
                if (destTension > 0) {
                    strBase += "[#68fe3f]";
                    strBase += string.Format("+{0}", (destTension));
                    strValue += string.Format("+{0}", (destTension));
                }
                else if (destTension < 0) {
                    strBase += "[#fc1919]";
                    strBase += string.Format("{0}", (destTension));
                    strValue += string.Format("{0}", (destTension));
                }

                m_textItemAttrValue[0].Text = strBase; // 기존 방어구 힘, 인장력
                m_textItemAttrValue[1].Text = strValue; // 강화된 방어구 힘, 인장력
            }
            else if (isJewellery == true) {
                m_textItemAttrValue[0].Text = " "; // 기존 방어구 힘, 인장력
                m_textItemAttrValue[1].Text = " "; // 강화된 방어구 힘, 인장력
            }
        }
        else {
            // The equipped-item view has no comparison, so both value texts are blanked.
            m_textItemAttrValue[0].Text = " "; // 기존 방어구 힘, 인장력
            m_textItemAttrValue[1].Text = " "; // 강화된 방어구 힘, 인장력
        }

        // Shop and ShopTutorial get the same button and description keys, and Gacha gets its own;
        // any other value falls back to the done label with an empty description.
        if (m_uitype == UIType.Shop) {
            m_btnYes.LocalizedText = "#S7_Equip";
            m_textDesc.LocalizedText = "#RodOption_Buy_Desc";
        }
        else if (m_uitype == UIType.ShopTutorial) {
            m_btnYes.LocalizedText = "#S7_Equip";
            m_textDesc.LocalizedText = "#RodOption_Buy_Desc";
        }
        else if (m_uitype == UIType.Gacha) {
            m_btnYes.LocalizedText = "#Error_Done";
            m_textDesc.LocalizedText = "#RodOption_Gacha_Desc";
        }
        else {
            if (D.L) Debug.LogError("unknown m_uitype=" + m_uitype);
            m_btnYes.LocalizedText = "#Error_Done";
            m_textDesc.LocalizedText = string.Empty;
        }

        // 낚싯대 랜덤 옵션 후보
        m_listRollRodOption = new List<SpriteText>();
        // Roll candidates are clones of m_textRollRodOption, placed at its parent's origin on the
        // hidden layer; RollAfter later shows and animates them.
        if (isJewellery == false) {
            foreach (RodOptionData data in GameData.ListRodOption) {
                GameObject go = GameObject.Instantiate(m_textRollRodOption.gameObject);
                go.transform.parent = m_textRollRodOption.transform.parent;
                go.transform.localPosition = Vector3.zero;
                go.layer = UnityLayer.Hide;
                SpriteText text = go.GetComponent<SpriteText>();
                // The name is the template name plus the order padded to three digits; for
                // example, order 7 gives the suffix _007.
                text.name = string.Format("{0}_{1:000}", m_textRollRodOption.name, data.m_iOrder);
                RodOptionValue r = new RodOptionValue();
                r.key = data.m_strKey;
                // Integer Random.Range excludes its upper bound, so the shown value is 1 to 9;
                // these texts only feed the roll effect and do not change m_rodoption.
                r.upgrade = UnityEngine.Random.Range(1, 10);
                r.order = data.m_iOrder;
                text.LocalizedText = GameData.LocalizationRodOptionNameValue(r);
                m_listRollRodOption.Add(text);
            }
        }
        else {
            // Pearls use the random jewellery list, naming clones by m_iValue and labelling them
            // with the pearl option text.
            List<RandomJewelleryData> randomJewelleryDataList = GameData.GetRandomJewelleryDataList();

            foreach (RandomJewelleryData randomJewelleryData in randomJewelleryDataList) {
                GameObject go = GameObject.Instantiate(m_textRollRodOption.gameObject);
                go.transform.parent = m_textRollRodOption.transform.parent;
                go.transform.localPosition = Vector3.zero;
                go.layer = UnityLayer.Hide;
                SpriteText text = go.GetComponent<SpriteText>();
                text.name = string.Format("{0}_{1:000}", m_textRollRodOption.name, randomJewelleryData.m_iValue);
                RodOptionValue r = new RodOptionValue();
                r.key = randomJewelleryData.m_strIndex;
                r.upgrade = UnityEngine.Random.Range(1, 10);
                text.LocalizedText = GameData.LocalizationPearlOptionNameValue(r);
                m_listRollRodOption.Add(text);
            }
        }
        // The template is disabled once it has been cloned, so only the clones can appear.
        m_textRollRodOption.gameObject.SetActive(false);

        SetQuestMark();
        
        // grade is forwarded to LoadCommonItemInfo; it is the rod or reel grade, or 0 for pearls.
        if (m_bShowUserEquip == true) {
            StartCoroutine(ShowUserEquipAfter(iGrade));
        }
        else {
            StartCoroutine(ShowAfter(iGrade));
        }
    }

    private void SetStarPearlGrade(int grade) {
    }

    /// <summary>
    /// Replaces any earlier marker, then adds one above the Yes button only when an ongoing quest
    /// with category item and condition equipment targets this item id, compared
    /// case-insensitively.
    /// </summary>
    private void SetQuestMark() {
        if (m_objQuestMark != null) {
            Destroy(m_objQuestMark);
        }
         
        Dictionary<string, QuestDataAndParam>.ValueCollection objArrCurrQuestValues = QuestInfo.Instance.GetDoingQuestList();

        bool match = false;
        foreach (QuestDataAndParam obj in objArrCurrQuestValues) {
            if (obj.m_data.m_strCategory == "item") {
                if (obj.m_data.m_strPerformCondition == "equipment") {
                    if (string.Compare(this.m_item_id, obj.m_data.m_strPerformTarget, true) == 0) {
                        match = true;
                        break;
                    }
                }
            }
        }

        if (match == false) return;

        m_objQuestMark = UnityUtil.LoadQuestMark(m_btnYes.transform, new Vector3(0f, 7.2f, -1f));
    }

    /// <summary>
    /// Timeline: a 0.3 s wait, the backdrop fade, the panel coming in, another 0.3 s wait and the
    /// roll effect. After that, each set option is revealed after a 0.3 s pause with a 0.3 s
    /// animation, then the line, description and Yes button fade in over 0.15 s. Each option step
    /// exits as soon as m_skip is set.
    /// </summary>
    IEnumerator ShowAfter(int grade) {
        if (m_objQuestMark != null) {
            UnityUtil.SetLayerRecursively(m_objQuestMark, UnityLayer.Hide);
            m_objQuestMark.SetActive(false);
        }

        // The line and description start transparent so the final fade-in begins from zero alpha.
        Color c = new Color(1, 1, 1, 0);
        m_imgLine.Color = c;
        m_textDesc.Color = c;

        yield return new WaitForSeconds(0.3f);

        PopupCameraManager.Push(this, this.GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        m_aniBlack.Show(true);
        // Waits for the full backdrop fade before bringing in the panel.
        yield return new WaitForSeconds(m_aniBlack.Max);
        m_panel.BringIn();
        // The close button accepts input only from this point; before it, OnClose ignores clicks.
        UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Show_Input);
        m_itemInfoManager.LoadCommonItemInfo(m_item_id, grade, "+", m_iUpgrade, false);
        yield return new WaitForSeconds(0.3f);

        // The tooltip buttons are kept on a hidden input layer in this popup.
        m_btnTooltipRodDuration.gameObject.layer = UnityLayer.Hide_Input;
        m_btnTooltipRodAttr1.gameObject.layer = UnityLayer.Hide_Input;

        // 랜덤 텍스트 효과 시작
        SoundManager.Instance.PlayUISound(UI_SOUND.RouletteSpin);

        // Each candidate starts half its own life after the previous one, and each life is 0.02 s
        // longer. Lives of 0.1, 0.12 and 0.14 give start times of 0, 0.06 and 0.13. The break
        // comes after the candidate at index 10 is started, so at most eleven roll.
        float ani = 0.1f;
        float delay = 0f;
        for (int i = 0; i < m_listRollRodOption.Count; i++) {
            StartCoroutine(RollAfter(m_listRollRodOption[i], delay, ani));
            if (i > 9) break;
            ani += 0.02f;
            delay += ani / 2f;
        }

        // 랜덤 텍스트 효과가 종료될 때까지 대기
        ani = 0.15f;
        // Waits for the accumulated start delay, then stops the spin sound.
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.StopUISound();


        TimeHolder timer = new TimeHolder(0.3f);

        List<SpriteText> listOptionText = new List<SpriteText>();
        foreach (PopupRodOptionItem option in m_arrRodOption) {
            listOptionText.Add(option.m_text);
        }
        SpriteText[] arrText = listOptionText.ToArray();
        // All six option texts are fitted to one line at the row size captured in Show.
        Localization.ResizeToSinglelineLocalizeText(arrText, m_fRodOptionTxtSize);

        // Unset rows are skipped, so only parsed options play their stop animation.
        foreach (PopupRodOptionItem i in m_arrRodOption) {
            if (i.IsSet == false)
                continue;

            yield return new WaitForSeconds(0.3f);
            if (m_skip) yield break;


            SoundManager.Instance.PlayUISound(UI_SOUND.Stop_Roll);

            timer.Reset();

            i.PlayReady();

            do {
                // UpdateOrSkip receives m_skip, and the loop leaves the coroutine as soon as
                // m_skip is set.
                timer.UpdateOrSkip(m_skip);
                i.Play(timer.Ratio);
                if (m_skip) yield break;

                yield return null;
            }
            while (timer.IsLive);
        }

        // The line, description and Yes button become visible without input; the Yes button gets
        // input only after the fade.
        m_imgLine.gameObject.layer = UnityLayer.Show_NoInput;
        timer.Reset(0.15f);
        m_textDesc.gameObject.layer = UnityLayer.Show_NoInput;
        m_btnYes.gameObject.layer = UnityLayer.Show_NoInput;
        m_btnYes.spriteText.gameObject.layer = UnityLayer.Show_NoInput;

        // The alpha of the line, description and Yes button follows the timer ratio for 0.15 s.
        do {
            timer.Update();
            c = m_imgLine.Color;
            c.a = timer.Ratio;
            m_imgLine.Color = c;

            m_textDesc.Color = c;

            c.a = timer.Ratio;
            m_textDesc.Color = c;

            c.a = timer.Ratio;
            m_btnYes.Color = c;
            m_btnYes.spriteText.Color = c;

            yield return null;
        }
        while (timer.IsLive);

        m_btnYes.gameObject.layer = UnityLayer.Show_Input;

        // The quest marker appears only now, after the Yes button takes input.
        if (m_objQuestMark != null) {
            UnityUtil.SetLayerRecursively(m_objQuestMark, UnityLayer.Show_NoInput);
            m_objQuestMark.SetActive(true);
        }
    }

    /// <summary>
    /// Same opening as ShowAfter without the roll: all set options appear at once and the Yes
    /// button takes input. The bottom group moves up 20 units, while the background loses 20 units
    /// of height and moves up 10, half the height removed. The line and description stay on the
    /// hidden layer.
    /// </summary>
    IEnumerator ShowUserEquipAfter(int grade) { 
        Color c = new Color(1, 1, 1, 0);
        m_imgLine.Color = c;
        m_textDesc.Color = c;
         
        yield return new WaitForSeconds(0.3f);

        PopupCameraManager.Push(this, this.GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        m_aniBlack.Show(true);
        yield return new WaitForSeconds(m_aniBlack.Max);
        m_panel.BringIn();
        UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Show_Input);
        m_itemInfoManager.LoadCommonItemInfo(m_item_id, grade, "+", m_iUpgrade, false);

        m_btnTooltipRodDuration.gameObject.layer = UnityLayer.Hide_Input;
        m_btnTooltipRodAttr1.gameObject.layer = UnityLayer.Hide_Input;

        List<SpriteText> listOptionText = new List<SpriteText>();
        foreach (PopupRodOptionItem option in m_arrRodOption) {
            listOptionText.Add(option.m_text);
        }
        SpriteText[] arrText = listOptionText.ToArray();
        Localization.ResizeToSinglelineLocalizeText(arrText, m_fRodOptionTxtSize);

        foreach (PopupRodOptionItem i in m_arrRodOption) {
            if (i.IsSet == false)
                continue;

            i.Show(true);
        }

        m_btnYes.gameObject.layer = UnityLayer.Show_Input;
        m_btnYes.spriteText.gameObject.layer = UnityLayer.Show_NoInput;

        Vector3 pos = m_tmBottom.localPosition;
        pos.y += 20f;
        m_tmBottom.localPosition = pos;

        m_imgBg.SetHeight(m_imgBg.height - 20f);
        pos = m_imgBg.transform.localPosition;
        pos.y += 10f;
        m_imgBg.transform.localPosition = pos;
    }

    /// <summary>
    /// Plays one roll candidate for life seconds after delay. Alpha is sin(r·π), so it is 0 at the
    /// start, 1 at r = 0.5 and 0 again at the end, and the y scale copies the alpha so the text
    /// opens and closes vertically. The y position is set from r through UnityUtil.Interpolation.
    /// </summary>
    IEnumerator RollAfter(SpriteText roll, float delay, float life) {
        yield return new WaitForSeconds(delay);

        roll.gameObject.layer = UnityLayer.Show_NoInput;

        Transform tmRoll = roll.transform;
        Vector3 pos = tmRoll.localPosition;
        Vector3 scale = tmRoll.localScale;
        Color c = roll.Color;

        c.a = 0;
        roll.Color = c;

        TimeHolder timer = new TimeHolder(life);
        do {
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
    /// m_skip is set first so the reveal coroutine exits at its next check. Input is locked across
    /// the camera pop and one frame, then the backdrop fades and the panel is dismissed. The object
    /// is destroyed after 1 s, which also ends any coroutines still running on it.
    /// </summary>
    IEnumerator HideAfter() {
        m_skip = true;
        UIManager.instance.LockInput();
        PopupCameraManager.Pop(this);
        yield return null;
        m_aniBlack.Show(false);
        m_panel.Dismiss();
        UIManager.instance.UnlockInput();
        yield return new WaitForSeconds(1.0f);

        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Advances the backdrop animation; without it the fade never progresses.
    /// </summary>
    void Update() {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Ignored until the in-game tutorial has ended and a reveal coroutine has moved the close
    /// button onto the input layer; once both hold, it reports false and starts hiding.
    /// </summary>
    void OnClose() {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) {
            if (D.L) Debug.Log("Ignore close event in RodOptionCamera");
            return;
        }

        if (D.L) Debug.Log("OnClose");
        if (m_btnClose.gameObject.layer != UnityLayer.Show_Input) {
            if (D.L) Debug.Log("PopupRodOptionCamera OnClose: skip, close button layer=" + m_btnClose.gameObject.layer);
            return;
        }

        m_show = false;

        //-- Button Sound 변경.
        SoundManager.Instance.StopUISound();
        SoundManager.Instance.PlayXButtonSound();

        m_delegateEvent(false);
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Reports true and starts hiding with no layer check of its own; the Yes button gets input
    /// only at the end of either reveal coroutine. Achievements are updated for every type except
    /// Gacha.
    /// </summary>
    void OnYes() {
        m_show = false;

        SoundManager.Instance.StopUISound();
        if (D.L) Debug.Log("OnYes");
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        m_delegateEvent(true);
        StartCoroutine(HideAfter());


        if (m_uitype != PopupRodOptionCamera.UIType.Gacha) {
            AchievementInfo.UpdateAchievementItem(m_item_id);
        }
    }

    /// <summary>
    /// Each tooltip handler reads its row's Key and shows the #S7_Tooltip_Option_ text for it,
    /// anchored lower right at that row's button; the rows exist only after Show has run.
    /// </summary>
    void OnToopTip_0() {
        PopupRodOptionItem option = m_arrRodOption[0];
        string strSpriteText = "#S7_Tooltip_Option_" + option.Key;
        GParticleCamera.ShowToolTip(strSpriteText, option.m_btn.transform, TextAnchor.LowerRight);
    }
    void OnToopTip_1() {
        PopupRodOptionItem option = m_arrRodOption[1];
        string strSpriteText = "#S7_Tooltip_Option_" + option.Key;
        GParticleCamera.ShowToolTip(strSpriteText, option.m_btn.transform, TextAnchor.LowerRight);
    }
    void OnToopTip_2() {
        PopupRodOptionItem option = m_arrRodOption[2];
        string strSpriteText = "#S7_Tooltip_Option_" + option.Key;
        GParticleCamera.ShowToolTip(strSpriteText, option.m_btn.transform, TextAnchor.LowerRight);
    }
    void OnToopTip_3() {
        PopupRodOptionItem option = m_arrRodOption[3];
        string strSpriteText = "#S7_Tooltip_Option_" + option.Key;
        GParticleCamera.ShowToolTip(strSpriteText, option.m_btn.transform, TextAnchor.LowerRight);
    }
    void OnToopTip_4() {
        PopupRodOptionItem option = m_arrRodOption[4];
        string strSpriteText = "#S7_Tooltip_Option_" + option.Key;
        GParticleCamera.ShowToolTip(strSpriteText, option.m_btn.transform, TextAnchor.LowerRight);
    }

    void OnToopTip_RodDuration() {
        GParticleCamera.ShowToolTip("#S7_Tooltip_RodDuration", m_btnTooltipRodDuration.transform, TextAnchor.MiddleRight);
    }

    void OnToopTip_RodAttr1() {
        GParticleCamera.ShowToolTip("#S7_Tooltip_RodAttr1", m_btnTooltipRodAttr1.transform, TextAnchor.MiddleRight);
    }

    /// <summary>
    /// Loads the prefab from Resources and returns its component, or null when either the resource
    /// or the component is missing; when the component is missing, the instance is destroyed first.
    /// No item fields are set here.
    /// </summary>
    public static PopupRodOptionCamera Instantiate() {
        UnityEngine.Object resource = Resources.Load("UI/PopupPanel/PopupRodOPtionCamera");
        if (null == resource) {
            if (D.L) Debug.LogError("PopupRodOPtionCamera: Resources.Load() fail");
            return null;
        }

        GameObject goUi = Instantiate(resource) as GameObject;
        PopupRodOptionCamera pRodOption = goUi.GetComponent<PopupRodOptionCamera>();
        if (null == pRodOption) {
            if (D.L) Debug.LogError("PopupRodOPtionCamera: GetComponent() fail");
            GameObject.Destroy(goUi);
            return null;
        }

        return pRodOption;
    }

    /// <summary>
    /// Instantiates the arrow effect prefab; a failed load is only logged.
    /// </summary>
    Transform LoadArrow() {
        if (D.L) Debug.LogWarning("LoadArrow");
        UnityEngine.Object resource = Resources.Load("Effect/Prefabs/feb_arrow_01");

        if (resource == null && D.L) {
            Debug.LogError("feb_arrow_01 load error");
        }

        GameObject go = Instantiate(resource) as GameObject;
        return go.transform;

    }
    /// <summary>
    /// Parents the arrow to the Yes button, turns it 90 degrees about z in world rotation and sets
    /// its local position to (-21, 0, -1). Every axis of the button's copied position is
    /// overwritten, so only these constants matter.
    /// </summary>
    public void InitTutArrow() {
        Transform tm = LoadArrow();

        tm.parent = this.m_btnYes.transform;

        Quaternion q = Quaternion.identity;
        q.eulerAngles = new Vector3(0f, 0f, 90f);
        tm.rotation = q;

        Vector3 pos = this.m_btnYes.transform.localPosition;
        pos.x = -21f;
        pos.y = 0f;
        pos.z = -1f;
        tm.localPosition = pos;
    }

    /// <summary>
    /// Runs on any destruction, including the one at the end of HideAfter.
    /// </summary>
    void OnDestroy() {
        ItemLoader.CancelLoadIcon(this);
    }

}
