/*
 * Runs the in-game pause menu: a dimmed backdrop, decorative lines and a set of buttons that open
 * the shop, fish book or options, or leave for another scene. Show works out which buttons are
 * enabled from the tutorial, dungeon and fishing state, pushes the popup onto PopupCameraManager
 * and starts ShowAfter. ShowAfter plays three TimeAnimations one after another with input locked.
 * Update ticks those animations each frame, and their delegates apply scale, alpha, activation and
 * input layers; when the buttons finish showing, quest marks, new marks and the gacha guide are
 * refreshed. HideAfter plays the animations in reverse, pops the popup and deactivates the object,
 * and Start must run before Show because it allocates m_bEnables and the animations.
 */
using System.Collections;
using UnityEngine;

public class PopupInGamePauseCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it refers to the most recently awakened
    /// instance.
    /// </summary>
    public static PopupInGamePauseCamera Instance;
    public Camera m_camera;
    public SpriteRoot m_imgBlack;
    public SpriteRoot m_imgLine1;
    public SpriteRoot m_imgLine2;
    public SpriteRoot m_imgLine3;
    public SpriteText m_textMainMenu;
    public SpriteText m_textWorldMap;
    public SpriteText m_textAquarium;
    public SpriteText m_textMyBag;
    public SpriteText m_textShop;
    public SpriteText m_textMailBox;
    public SpriteText m_textOption;
    public SpriteText m_textFishList;
    public SpriteText m_textAchievement;
    public SpriteText m_textGuildAchievement;
    public SpriteText m_textGacha;
    public Transform m_center;
    /// <summary>
    /// Indexed by BtnNameIdx. DelegateAniButtons loops over m_bEnables.Length and indexes this
    /// array with the same i, so the two arrays must stay the same length, which Start ensures.
    /// </summary>
    public Transform[] m_buttons;
    /// <summary>
    /// Every entry must carry a SpriteRoot, because Start and DelegateAniLines fetch it without a
    /// null check.
    /// </summary>
    public Transform[] m_lines;
    /// <summary>
    /// Invoked at the very start of HideAfter, before any hide animation runs.
    /// </summary>
    public DelegateHide m_delegateHide = null;
    TimeAnimation m_aniButtons = null;
    TimeAnimation m_aniLines = null;
    /// <summary>
    /// Per-button enabled flags, parallel to m_buttons. Show rebuilds them on each call, and the
    /// button animation and UpdateNewMark read them.
    /// </summary>
    bool[] m_bEnables = null;
    TimeAnimation m_aniBlack = null;
    /// <summary>
    /// Set to true when the button animation reaches EndShow; until then UpdateQuestMark does
    /// nothing.
    /// </summary>
    bool m_isShow = false;
    /// <summary>
    /// Each mark field holds the object returned by IconMarkUtil, and that object is passed back in
    /// on the next refresh.
    /// </summary>
    GameObject m_objAquaQuestMark = null;
    GameObject m_objGachaQuestMark = null;
    GameObject m_objMyKitQuestMark = null;
    GameObject m_objShopQuestMark = null;
    GameObject m_objFriendQuestMark = null;
    GameObject m_objFriendInviteQuestMark = null;
    GameObject m_objGachaNewMark;
    GameObject m_objAchievementNewMark = null;
    GameObject m_objGuildAchievementNewMark;
    GameObject m_objFishBookNewMark = null;
    GameObject m_objMailNewMark = null;
    GameObject m_objAquaMaxFishMark = null;
    GameObject m_objShopNewMark;
    GameObject m_objGachaGuide;
    /// <summary>
    /// Raised at BeginShow and cleared by the first enabled button at EndShow, so marks and guide
    /// refresh once per show; if no button is enabled, it stays raised.
    /// </summary>
    bool m_bNeedUpdateMark = false;     // NewMark MaxMark SE

    /// <summary>
    /// Equipped UIDs snapshotted in GoShop and compared against the current equipment when the shop
    /// closes.
    /// </summary>
    long m_nOldRodUID = 0;
    long m_nOldReelUID = 0;
    long m_nOldLureUID = 0;
    long m_nOldLineUID = 0;

    /// <summary>
    /// Created by InitTutArrow and destroyed by HideTutArrow.
    /// </summary>
    Transform m_tmTutArrow = null;

    /// <summary>
    /// Values are indices into m_buttons and m_bEnables: Shop is 4 and Close is 11, the literal
    /// indices Show uses in tutorial mode.
    /// </summary>
    enum BtnNameIdx : int
    {
        MainTitle = 0,
        Woldmap,
        Aquarium,
        MyKit,
        Shop,
        Option,
        GuildAchievement,
        FishBook,
        Achievement,
        MailBox,
        Gacha,
        Close
    }

    public delegate void DelegateHide();

    /// <summary>
    /// Maps animation progress to backdrop alpha: v = 1 gives 0.65 and v = 0.5 gives 0.325. The
    /// backdrop is resized with a 1.1 factor and activated on BeginShow, and deactivated on
    /// EndHide.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.65f);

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

    public Camera GetCamera()
    {
        return m_camera;
    }

    /// <summary>
    /// While the show or hide coroutines hold the input lock, escape is ignored, so a second hide
    /// cannot start mid-animation.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
        { Debug.Log("OnEscape"); }

        if (UIManager.instance.blockInput == false)
        {
            OnHide();
        }
        else
        {
            if (D.L) { Debug.LogWarning("BlockInput"); }
        }
    }

    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }
    /// <summary>
    /// One-time setup: line sprites, button transitions, localized labels, all flags enabled and
    /// three animations created. It ends by deactivating the object, so the popup stays hidden
    /// until Show.
    /// </summary>
    void Start()
    {
        UnityUtil.CheckRenderCamera(this, m_camera);
        UnityUtil.SetButtonScript(this);

        foreach (Transform tr in m_lines)
        {
            SpriteRoot line = tr.gameObject.GetComponent<SpriteRoot>();
            UnityUtil.SetResize3x3(line);
        }

        // Set Button Animaition
        foreach (UIButton btn in GetComponentsInChildren<UIButton>())
        {
            btn.Transitions = UnityUtil.DefaultButtonAnimation();
            btn.controlIsEnabled = true;
        }

        // Set Localize
        m_textMainMenu.LocalizedText = "#PauseV2MainMenu";
        m_textFishList.LocalizedText = "#PauseV2FishList";
        m_textAquarium.LocalizedText = "#PauseAquarium";
        m_textWorldMap.LocalizedText = "#PauseV2WorldMap";
        m_textMyBag.LocalizedText = "#PauseV2MyOwn";
        m_textShop.LocalizedText = "#MainTitle_Shop";
        m_textOption.LocalizedText = "#MainTitle_Option";
        m_textAchievement.LocalizedText = "#MainTitle_Achieve";
        m_textGuildAchievement.LocalizedText = "#GuildAchieveTitle";
        m_textMailBox.LocalizedText = "#MainTitle_Mail";
        m_textGacha.LocalizedText = "#MainTitle_Gacha";

        Localization.ResizeToSinglelineLocalizeText(m_textAquarium, m_textAquarium.Text);

        m_center.localPosition = Vector3.zero;
        // Sized from m_buttons so each button has exactly one flag.
        m_bEnables = new bool[m_buttons.Length];
        for (int i = 0; i < m_buttons.Length; i++)
        {
            m_bEnables[i] = true;
        }

        // Durations are 0.1 s for the backdrop, 0.1 s for the lines and 0.2 s for the buttons.
        // Each is put through HideJust before first use, as ShowAfter does again on every show.
        m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
        m_aniBlack.HideJust();

        m_aniLines = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(this.DelegateAniLines));
        m_aniLines.HideJust();

        m_aniButtons = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniButtons));
        m_aniButtons.HideJust();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity only calls Update while the object is active, so nothing ticks between Start's
    /// deactivation and Show's activation.
    /// </summary>
    void Update()
    {
        m_aniBlack.Update();
        m_aniButtons.Update();
        m_aniLines.Update();
    }

    /// <summary>
    /// Skipped in tutorial mode and before the first full show. All marks share one offset, and the
    /// friend quest mark is attached to the MainTitle button.
    /// </summary>
    public void UpdateQuestMark()
    {
        if (InGameInfo.IsTutorialMode)
        {
            return;
        }

        if (!m_isShow)
        {
            return;
        }

        if (D.L) { Debug.Log("UpdateQuestMark()"); }

        Vector3 questMarkPosOffset = new Vector3(0, 10, -1);
        string[] strQuestKeys;

        // 아쿠아리움
        strQuestKeys = new string[] { "buying", "extension" };
        m_objAquaQuestMark = IconMarkUtil.SetQuestMark(m_objAquaQuestMark, "fishtank", strQuestKeys, m_buttons[(int)BtnNameIdx.Aquarium], questMarkPosOffset);

        // 마이키트
        strQuestKeys = new string[] { "equipment", "upgrade" };
        m_objMyKitQuestMark = IconMarkUtil.SetQuestMark(m_objMyKitQuestMark, "item", strQuestKeys, m_buttons[(int)BtnNameIdx.MyKit], questMarkPosOffset);

        // 상점
        strQuestKeys = new string[] { "buying" };
        m_objShopQuestMark = IconMarkUtil.SetQuestMark(m_objShopQuestMark, "item", strQuestKeys, m_buttons[(int)BtnNameIdx.Shop], questMarkPosOffset);

        // 친구
        bool bFriendQuest = QuestInfo.Instance.CheckDoingQuestCategoryAndMap(MapInfo.currentMap.m_strID, "friendinvite")
                        | QuestInfo.Instance.CheckDoingQuestCategoryAndMap(MapInfo.currentMap.m_strID, "friendvisit");
        m_objFriendQuestMark = IconMarkUtil.SetQuestMark(m_objFriendQuestMark, bFriendQuest, m_buttons[(int)BtnNameIdx.MainTitle], questMarkPosOffset);

        // 가챠
        m_objGachaQuestMark = IconMarkUtil.SetQuestMark(m_objGachaQuestMark, "gacha", m_buttons[(int)BtnNameIdx.Gacha], questMarkPosOffset);
    }

    /// <summary>
    /// Unlike UpdateQuestMark, this does not check m_isShow, so the fish book's hide callback can
    /// call it. The fish book mark is set whatever its flag says; for disabled buttons the existing
    /// mark is deactivated instead of refreshed.
    /// </summary>
    public void UpdateNewMark()
    {
        if (InGameInfo.IsTutorialMode)
        {
            return;
        }

        Vector3 newMarkPosOffset = new Vector3(8, 7.8f, -1);

        // 도감
        m_objFishBookNewMark = IconMarkUtil.SetNewMark(m_objFishBookNewMark, IconMarkInfo.FishBook, m_buttons[(int)BtnNameIdx.FishBook], newMarkPosOffset);

        // 메일
        if (m_bEnables[(int)BtnNameIdx.MailBox] == true)
        {
            m_objMailNewMark = IconMarkUtil.SetNewMark(m_objMailNewMark, IconMarkInfo.MailBox, m_buttons[(int)BtnNameIdx.MailBox], newMarkPosOffset);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objMailNewMark, false);
        }

        // 업적
        if (m_bEnables[(int)BtnNameIdx.Achievement] == true)
        {
            m_objAchievementNewMark = IconMarkUtil.SetNewMark(m_objAchievementNewMark, IconMarkInfo.Achievement, m_buttons[(int)BtnNameIdx.Achievement], newMarkPosOffset);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objAchievementNewMark, false);
        }

        // 길드업적
        if (m_bEnables[(int)BtnNameIdx.GuildAchievement] == true)
        {
            m_objGuildAchievementNewMark = IconMarkUtil.SetNewMark(m_objGuildAchievementNewMark, IconMarkInfo.GuildAchievement, m_buttons[(int)BtnNameIdx.GuildAchievement], newMarkPosOffset);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objGuildAchievementNewMark, false);
        }

        // 가챠
        if (m_bEnables[(int)BtnNameIdx.Gacha] == true)
        {
            m_objGachaNewMark = IconMarkUtil.SetNewMark(m_objGachaNewMark, IconMarkInfo.GachaBox, m_buttons[(int)BtnNameIdx.Gacha], newMarkPosOffset);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objGachaNewMark, false);
        }

        // 아쿠아리움 MAX
        if (m_bEnables[(int)BtnNameIdx.Aquarium] == true)
        {
            var tmAqua = m_buttons[(int)BtnNameIdx.Aquarium];
            var b = tmAqua.gameObject.GetComponent<UIButton>();
            // The max mark's height follows the button: a button 20 units tall puts it at y = 9.6.
            m_objAquaMaxFishMark = IconMarkUtil.SetMaxMark(m_objAquaMaxFishMark, IconMarkInfo.Aqua, m_buttons[(int)BtnNameIdx.Aquarium], new Vector3(0.34f, b.height * 0.48f, -0.1f));
        }
        else
        {
            GameObjectUtil.SmartActive(m_objAquaMaxFishMark, false);
        }

        // 길드 상점 New!
        if (m_bEnables[(int)BtnNameIdx.Shop] == true)
        {
            m_objShopNewMark = IconMarkUtil.SetNewMark(m_objShopNewMark, IconMarkInfo.GuildShop, m_buttons[(int)BtnNameIdx.Shop], newMarkPosOffset);
        }
        else
        {
            GameObjectUtil.SmartActive(m_objShopNewMark, false);
        }
    }

    /// <summary>
    /// On the first call that needs it, the guide arrow prefab is instantiated and attached to the
    /// Gacha button, turned -90 degrees about z at local (10, 0, -1). Later calls only toggle it on
    /// or off.
    /// </summary>
    private void UpdateGuide()
    {
        // 가챠 한번 이상 하기 전까지 가이드 표시
        if (EventInfo.bShowGachaArrow == true)
        {
            if (m_objGachaGuide != null)
            {
                m_objGachaGuide.SetActive(true);
            }
            else
            {
                Object obj = Resources.Load("Effect/Prefabs/feb_arrow_01");
                if ((null == obj) && D.L)
                {
                    Debug.LogError("feb_arrow_01 load error");
                }

                m_objGachaGuide = Instantiate(obj) as GameObject;
                Transform tm = m_objGachaGuide.transform;

                Quaternion q = Quaternion.identity;
                q.eulerAngles = new Vector3(0, 0, -90);

                tm.parent = m_buttons[(int)BtnNameIdx.Gacha];
                tm.localScale = Vector3.one;
                tm.rotation = q;
                tm.localPosition = new Vector3(10.0f, 0.0f, -1);
            }
        }
        else
        {
            if (m_objGachaGuide != null)
            {
                m_objGachaGuide.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scales and fades all lines together: v = 0.5 gives half size and half alpha. Lines are
    /// activated on BeginShow and deactivated on EndHide.
    /// </summary>
    void DelegateAniLines(float v, TimeAnimation.Ani ani)
    {
        foreach (Transform tr in m_lines)
        {
            tr.localScale = new Vector3(v, v, 1);
            SpriteRoot sprite = tr.gameObject.GetComponent<SpriteRoot>();
            sprite.Color = new Color(1f, 1f, 1f, v);

            if (ani == TimeAnimation.Ani.BeginShow)
            {
                sprite.gameObject.SetActive(true);
            }
            else if (ani == TimeAnimation.Ani.EndHide)
            {
                sprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Scales every button by v, then per button sets alpha, activation and input layer according
    /// to the animation phase.
    /// </summary>
    void DelegateAniButtons(float v, TimeAnimation.Ani ani)
    {
        Vector3 localScale = new Vector3(v, v, 1);

        foreach (Transform tr in m_buttons)
        {
            tr.localScale = localScale;
        }

        // set alpha
        for (int i = 0; i < m_bEnables.Length; i++)
        {
            bool bEnable = m_bEnables[i];

            // The target alpha passed is 1 for enabled buttons and 0.5 for disabled ones, so
            // disabled buttons end up dimmed.
            float f = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, 1, 0, bEnable ? 1.0f : 0.5f);
            Color color = new Color(1f, 1f, 1f, f);
            UIButton btn = m_buttons[i].gameObject.GetComponent<UIButton>();
            btn.Color = color;
            if (null != btn.spriteText)
            {
                btn.spriteText.Color = color;
            }

            // BeginShow activates the buttons and requests a mark refresh; EndShow assigns layers
            // and refreshes; EndHide deactivates them.
            if (ani == TimeAnimation.Ani.BeginShow)
            {
                m_bNeedUpdateMark = true;
                m_buttons[i].gameObject.SetActive(true);
            }
            else if (ani == TimeAnimation.Ani.EndShow)
            {
                m_isShow = true;
                if (bEnable == true)
                {
                    // The layer is what separates clickable buttons from dimmed ones, since every
                    // button keeps controlIsEnabled true from Start.
                    m_buttons[i].gameObject.layer = UnityLayer.Show_Input;  // UI

                    if (m_bNeedUpdateMark == true)
                    {
                        UpdateQuestMark();
                        UpdateNewMark();
                        UpdateGuide();
                        m_bNeedUpdateMark = false;
                    }
                }
                else
                {
                    m_buttons[i].gameObject.layer = UnityLayer.Show_NoInput; // IGONORE_RAYCAST
                }
            }
            else if (ani == TimeAnimation.Ani.EndHide)
            {
                m_buttons[i].gameObject.SetActive(false);
            }
        }

        // remove marks
        if (ani == TimeAnimation.Ani.BeginShow || ani == TimeAnimation.Ani.BeginHide)
        {
            GameObject[] objs = new GameObject[]
            {
                m_objAquaQuestMark, m_objGachaQuestMark, m_objMyKitQuestMark, m_objShopQuestMark, m_objFriendQuestMark, m_objFriendInviteQuestMark,
                m_objGachaNewMark, m_objAchievementNewMark, m_objFishBookNewMark, m_objMailNewMark,
                m_objAquaMaxFishMark, m_objShopNewMark
            };

            foreach (GameObject obj in objs)
            {
                if (obj == null)
                {
                    continue;
                }

                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reflects the object's active state, which holds from Show until the end of HideAfter; this
    /// differs from m_isShow.
    /// </summary>
    public bool IsShow()
    {
        return GameObjectUtil.IsActiveSelf(gameObject);
    }

    /// <summary>
    /// Example: in a dungeon while casting, Aquarium, Gacha, MailBox, Achievement,
    /// GuildAchievement, MyKit, Shop, FishBook and Option are disabled, leaving MainTitle, Woldmap
    /// and Close enabled.
    /// </summary>
    public void Show()
    {
        if (InGameInfo.IsTutorialMode)
        {
            for (int i = 0; i < m_bEnables.Length; i++)
            {
                m_bEnables[i] = false;
            }

            // 장비 튜토리얼이 시작되는 것을 표시
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip &&
                (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.EnterShop ||
                UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.ShowArrow))
            {
                // Moves the tutorial from EnterShop to ShowArrow, so reopening the menu takes this
                // branch again.
                UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.ShowArrow;

                // 상점만 활성화
                m_bEnables[4] = true;
                m_bEnables[11] = false;

                // 화살표 출력
                Singleton<InGameProc>.Instance.ShowArrowOntoShopIcon();
            }
            else
            {
                // 닫기 버튼 활성화
                m_bEnables[11] = true;
            }
        }
        else
        {
            // Outside the tutorial everything starts enabled, and the checks below only ever
            // switch flags off.
            for (int i = 0; i < m_bEnables.Length; i++)
            {
                m_bEnables[i] = true;
            }

            // 던전에서는 아쿠아리움, 가챠, 메일, 업적, 길드업적을 비활성화
            if (InGameInfo.IsDungeonMode)
            {
                m_bEnables[(int)BtnNameIdx.Aquarium] = false;
                m_bEnables[(int)BtnNameIdx.Gacha] = false;
                m_bEnables[(int)BtnNameIdx.MailBox] = false;
                m_bEnables[(int)BtnNameIdx.Achievement] = false;
                m_bEnables[(int)BtnNameIdx.GuildAchievement] = false;
            }

            // 던지는 중에는 상점과 도감 보기, 박스 비활성화
            if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
            {
                m_bEnables[(int)BtnNameIdx.MyKit] = false;
                m_bEnables[(int)BtnNameIdx.Shop] = false;
                m_bEnables[(int)BtnNameIdx.FishBook] = false;
                m_bEnables[(int)BtnNameIdx.Option] = false;
                m_bEnables[(int)BtnNameIdx.Achievement] = false;
                m_bEnables[(int)BtnNameIdx.GuildAchievement] = false;
            }
            else
            {
                if (FishingManager.eFishingState == FISHING_STATE.Ready && Singleton<InGameProc>.Instance.m_InGameCastingUI.GetCastingUIState() == CASTING_STATE.Show)
                {
                    m_bEnables[(int)BtnNameIdx.MyKit] = false;
                    m_bEnables[(int)BtnNameIdx.Shop] = false;
                }
            }
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SoundManager.Instance.PlayUISound(UI_SOUND.OpenMenu);

        // Pushed before activation, so the popup is registered with the camera manager before its
        // first Update.
        PopupCameraManager.Push(this, GetType().ToString());
        gameObject.SetActive(true);
        StartCoroutine(ShowAfter());
    }

    /// <summary>
    /// The waits measure Time.realtimeSinceStartup, which ignores Time.timeScale. The lines start
    /// after the backdrop's Max and the buttons after 80% of the lines' Max. If Max equals the
    /// constructor durations, input unlocks about 0.1 + 0.08 + 0.2 = 0.38 s after the first frame.
    /// </summary>
    IEnumerator ShowAfter()
    {
        m_aniBlack.HideJust();
        m_aniLines.HideJust();
        m_aniButtons.HideJust();

        UIManager.instance.LockInput();

        // One frame passes between activation and the first Show(true) call.
        yield return null;

        m_aniBlack.Show(true);
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniBlack.Max)
            yield return null;

        m_aniLines.Show(true);
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniLines.Max * 0.8f)
            yield return null;

        m_aniButtons.Show(true);
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniButtons.Max)
            yield return null;

        UIManager.instance.UnlockInput();
    }

    /// <summary>
    /// Shared exit path for OnEscape, GoShop, OnFishList and OnOption.
    /// </summary>
    void OnHide()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.CloseMenu);

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Reverses the show order: buttons, lines after 80% of the buttons' Max, backdrop after 80% of
    /// the lines' Max, then a further Max + 1.0 s before the popup is popped and input is unlocked.
    /// </summary>
    IEnumerator HideAfter()
    {
        UIManager.instance.LockInput();

        if (m_delegateHide != null)
        {
            m_delegateHide();
        }

        m_aniButtons.Show(false);

        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniButtons.Max * 0.8f)
            yield return null;

        m_aniLines.Show(false);
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniLines.Max * 0.8f)
            yield return null;

        m_aniBlack.Show(false);
        start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - start < m_aniBlack.Max + 1.0f)
            yield return null;

        PopupCameraManager.Pop(this);

        UIManager.instance.UnlockInput();

        // Deactivation comes last because it stops Update, and with it the animations and this
        // coroutine.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When fishing is in neither Ready nor TutReady, a confirmation popup comes first; otherwise
    /// the scene changes at once. OnAqua, OnWorldMap, OnGacha and OnMailBox follow the same
    /// pattern.
    /// </summary>
    void OnMainMenu()
    {
        PluginManager.LockInputTimer(1.0f);

        if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
        {
            OnShowExitPopup(eSCENE_NAME.Main);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            StartCoroutine(SceneChangeAfter(eSCENE_NAME.Main));
        }
    }

    void OnMyBag()
    {
        PluginManager.LockInputTimer(0.5f);

        // bag으로 옴
        ShopPanel.s_category = Category.Rod;
        // GoShop sets the category to Rod again, after this assignment.
        GoShop(Box.MyKit);
    }

    void OnShop()
    {
        GoShop(Box.Shop);
    }

    /// <summary>
    /// Returns with a cancel sound when InGameSceneManager.Instance is null. Otherwise it hides the
    /// menu, sets the shop's static box and category, snapshots the four equipped UIDs and installs
    /// a hide callback before showing the shop.
    /// </summary>
    private void GoShop(Box eBox)
    {
        if (InGameSceneManager.Instance == null)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
            if (D.L)
            {
                Debug.LogWarning("InGameSceneManager.Instance == null");
            }
            return;
        }

        OnHide();

        ShopPanel.s_box = eBox;
        ShopPanel.s_category = Category.Rod;

        m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
        m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
        m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
        m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;

        // Overwrites any earlier ShopInfo hide callback.
        ShopInfo.Instance.m_delegateHide = () =>
        {
            // Gear is reloaded only if at least one of rod, reel, lure or line changed. Inside the
            // chain, the reel and lure load after the rod, and the line changes after the lure.
            if (m_nOldRodUID != UserInfo.Data.m_equipment.m_nRodUID ||
            m_nOldReelUID != UserInfo.Data.m_equipment.m_nReelUID ||
            m_nOldLureUID != UserInfo.Data.m_equipment.m_nLureUID ||
            m_nOldLineUID != UserInfo.Data.m_equipment.m_nLineUID)
            {
                InGameProc proc = Singleton<InGameProc>.Instance;
                proc.LoadRod(() =>
                {
                    proc.LoadReel();
                    proc.LoadLure(() =>
                    {
                        proc.ChangeFishLine();
                    });
                });
                EquipUtil.SetEquipInfo();
                UserInfo.SaveNow();
            }

            OhShopHideForTutorial();

            InGameEquipUI3.Refresh();
        };

        ShopInfo.Instance.Show();
    }

    /// <summary>
    /// Acts only when the equip tutorial has reached Complete. It shows a dialog whose hide
    /// callback moves the tutorial to the jerking stage and shows the next dialog.
    /// </summary>
    void OhShopHideForTutorial()
    {
        if (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.Complete)
        {
            // 장비에 대한 상세한 설명과 처음 획득한 장비를 수평으로 5번 흔들어 보시길...
            InGameProc proc = Singleton<InGameProc>.Instance;
            proc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
            proc.m_npcDialog.m_delHide = () =>
            {
                // next tutorial
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
                UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
                TopbarV2UI.Instance.SetTopbarUIMode();
                TopbarV2UI.ShowRightTop(false);
                proc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
                proc.SetEquipUIState(EQUIP_UI_STATE.Hide);
                // Cleared inside the callback so closing the follow-up dialog does not move the
                // tutorial forward again.
                proc.m_npcDialog.m_delHide = null;
            };
        }
    }

    /// <summary>
    /// Opens the fish book, refreshes new marks when it closes and hides this menu.
    /// </summary>
    void OnFishList()
    {
        PluginManager.LockInputTimer(0.5f);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PopupFishBookCamera popup = PopupFishBookCamera.Instantiate();
        popup.m_delegateHide = (PopupFishBookCamera p) =>
        {
            UpdateNewMark();
        };
        popup.Show();

        OnHide();
    }

    void OnAqua()
    {
        PluginManager.LockInputTimer(0.5f);

        if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
        {
            OnShowExitPopup(eSCENE_NAME.Aquarium);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            StartCoroutine(SceneChangeAfter(eSCENE_NAME.Aquarium));
        }
    }

    void OnWorldMap()
    {
        PluginManager.LockInputTimer(1f);

        if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
        {
            OnShowExitPopup(eSCENE_NAME.World);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            StartCoroutine(SceneChangeAfter(eSCENE_NAME.World));
        }
    }

    void OnRanking()
    {
        PluginManager.LockInputTimer(0.5f);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Nothing runs when the ranking popup closes.
        PopupRankingCamera.InstantiateAndShow(() =>
        {
        });
    }

    void OnGacha()
    {
        PluginManager.LockInputTimer(0.5f);

        if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
        {
            OnShowExitPopup(eSCENE_NAME.Gacha);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            StartCoroutine(SceneChangeAfter(eSCENE_NAME.Gacha));
        }
    }

    void OnMailBox()
    {
        PluginManager.LockInputTimer(0.5f);

        if (FishingManager.eFishingState != FISHING_STATE.Ready && FishingManager.eFishingState != FISHING_STATE.TutReady)
        {
            OnShowExitPopup(eSCENE_NAME.MailBox);
        }
        else
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
            StartCoroutine(SceneChangeAfter(eSCENE_NAME.MailBox));
        }
    }

    /// <summary>
    /// When the options popup closes, the pause menu reopens through a full Show, so the enabled
    /// flags are recomputed.
    /// </summary>
    void OnOption()
    {
        PluginManager.LockInputTimer(0.5f);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        OnHide();

        PopupOptionV2Camera.InstantiateAndShow(true);
        PopupOptionV2Camera.Instance.m_delHide = () =>
        {
            Show();
        };
    }

    /// <summary>
    /// Opens the achievement scene on tab 0 (tab 1 for the guild version) without checking the
    /// fishing state.
    /// </summary>
    void OnAchievement()
    {
        AchievementInfo.m_iDefaultTabIdx = 0;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        StartCoroutine(SceneChangeAfter(eSCENE_NAME.Achievement));
    }
    void OnGuildAchievement()
    {
        AchievementInfo.m_iDefaultTabIdx = 1;
        
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        StartCoroutine(SceneChangeAfter(eSCENE_NAME.Achievement));
    }

    /// <summary>
    /// Time.timeScale is set to 1 before the WaitForSeconds, because that wait runs on scaled time
    /// and would not finish while time is stopped.
    /// </summary>
    IEnumerator SceneChangeAfter(eSCENE_NAME name)
    {
        PopupCameraManager.Pop(this);

        MapInfo.m_strLastLeaveMapID = MapInfo.currentMap.m_strID;

        Time.timeScale = 1.0f;

        yield return new WaitForSeconds(0.1f);

        // In contest mode, going to Main or World leaves the fighting-play state untouched; other
        // exits from a normal game scene reset it to 0.
        if (InGameInfo.IsContestMode &&
            (name == eSCENE_NAME.Main ||
            name == eSCENE_NAME.World))
        {
            // 유지~
        }
        else if (InGameInfo.IsNormalGameScene)
        {
            InGameInfo.SetFightingPlay(0);
        }

        if (name == eSCENE_NAME.MailBox)
        {
            UnityScene.GoMailBox();
        }
        else if (name == eSCENE_NAME.Main)
        {
            UnityScene.GoMain();
        }
        else if (name == eSCENE_NAME.Aquarium)
        {
            UnityScene.GoAquarium();
            SoundManager.Instance.PlayBGM();
        }
        else if (name == eSCENE_NAME.World)
        {
            GoWorldMap();
        }
        else if (name == eSCENE_NAME.Achievement)
        {
            UnityScene.GoAchievement();
        }
        else if (name == eSCENE_NAME.Gacha)
        {
            UnityScene.GoGacha();
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("unknown scene, name=" + name);
            }
        }
    }

    /// <summary>
    /// During a guild battle, battle data is updated before moving to the world map; the move
    /// happens whether or not the update succeeds.
    /// </summary>
    private void GoWorldMap()
    {
        //////////// 길드전중이면 업데이트한 후에 이동한다.
        if (GuildInfo.Battle.IsPlay())
        {
            GuildInfo.Battle.UpdateData(true, (bool bSuccess) =>
            {
                UnityScene.GoWorld();
            });
        }
        else
        {
            UnityScene.GoWorld();
        }
    }

    /// <summary>
    /// Confirming starts SceneChangeAfter on this menu; cancelling or hiding only closes the
    /// confirmation popup.
    /// </summary>
    void OnShowExitPopup(eSCENE_NAME gotoSceneName)
    {
        PopupCamera popup = PopupCamera.Instantiate();
        popup.SetBlockDeviceInput(true);

        popup.m_delegateHide = (PopupCamera a) =>
        {
            popup.Hide();
        };

        popup.m_delegateCommand = (PopupCamera p, bool yes) =>
        {
            if (yes)
            {
                StartCoroutine(SceneChangeAfter(gotoSceneName));
            }
            else
            {
                popup.Hide();
            }
        };

        popup.m_textTitle.LocalizedText = "#IngameWarning";
        popup.m_textContents.LocalizedText = "#IngameOut";
        popup.m_buttonYes.LocalizedText = "#IngameOutTitle";

        popup.ShowForce();
    }

    /// <summary>
    /// Loads the same prefab as UpdateGuide and returns its transform without a parent.
    /// </summary>
    Transform LoadArrow()
    {
        Object obj = Resources.Load("Effect/Prefabs/feb_arrow_01");

        if ((null == obj) && D.L)
        {
            Debug.LogError("feb_arrow_01 load error");
        }

        GameObject objAni = Instantiate(obj) as GameObject;

        return objAni.transform;
    }

    /// <summary>
    /// Creates the arrow once and attaches it above the Shop button at local (0, 9, -1) with no
    /// rotation, unlike the gacha guide's -90 degree turn.
    /// </summary>
    public void InitTutArrow()
    {
        // Load Arrow
        if (m_tmTutArrow == null)
        {
            m_tmTutArrow = LoadArrow();
        }

        // Show arrow
        Quaternion q = Quaternion.identity;
        q.eulerAngles = new Vector3(0, 0, 0);

        m_tmTutArrow.parent = m_buttons[(int)BtnNameIdx.Shop].transform;
        m_tmTutArrow.rotation = q;
        m_tmTutArrow.localPosition = new Vector3(0, 9, -1);
        m_tmTutArrow.localScale = Vector3.one;
    }

    public void HideTutArrow()
    {
        // UnloadArrow
        if (m_tmTutArrow != null)
        {
            Destroy(m_tmTutArrow.gameObject);
        }
    }

}
