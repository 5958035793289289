/*
 * Drives a shared bar at the top of the screen. It shows a title, an icon and a back button, plus
 * either the player's gold and cash or the guild's gold and points. SetUIType2 maps a screen type
 * to a title, an icon, a colour scheme and a category (Normal or Guild), and ChangeUICategory
 * turns the matching currency boxes on. Each public currency setter and position getter indexes a
 * per-category delegate table built in Awake. A Normal bar therefore animates gold and cash, while
 * a Guild bar animates only the guild values, and each returns zero positions for the pair it does
 * not show. Init or SetCamera must supply the camera before screen positions or the slide-in can
 * be computed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements ITopbar. The static Instance points at the copy that ran Awake most recently, and
/// OnDestroy clears it only if it still points at the copy being destroyed.
/// </summary>
public class TopbarCommonUI : MonoBehaviour, ITopbar
{
    public static TopbarCommonUI Instance = null;

    /// <summary>
    /// Per-category handlers: action delegates refresh one counter, and position delegates return a
    /// currency box's screen position.
    /// </summary>
    private delegate void DelegateTopbarAction();
    private delegate Vector3 DelegateTopbarPos();

    public delegate void DelegateBack();

    private Camera m_cam = null; // 해상도 조절과 위치 이동을 위해 카메라를 직접 가지고 있는다.

    public Transform m_tm = null;
    public Transform m_tmLeftUI = null;
    public GameObject m_objIconParent = null;
    public GameObject[] m_arrIcon = null;

    public UIButton m_btnGold = null;
    public UIButton m_btnCash = null;

    public UIButton m_btnBack = null;
    public SpriteText m_textTitle = null;
    
    public SpriteText m_textGold = null;
    public SpriteText m_textCash = null;

    public SpriteText m_textGuildGold = null;
    public SpriteText m_textGuildPoint = null;

    public Transform m_tmGold = null;
    public Transform m_tmCash = null;

    public Transform m_tmGuildGold = null;
    public Transform m_tmGuildPoint = null;

    /// <summary>
    /// m_vScreenTop is the resting spot at the camera's top edge. m_vTopbarPos is the live
    /// position: it starts 15 units above the resting spot, and Update eases its y down to it.
    /// </summary>
    Vector3 m_vTopbarPos = Vector3.zero;
    Vector3 m_vScreenTop = Vector3.zero;

    public bool m_bShowAni = false;

    /// <summary>
    /// Holds the last object made by the static Instantiate; Create does not set it.
    /// </summary>
    static GameObject m_topbar = null;

    /// <summary>
    /// Called by OnTopbarBack; when null, pressing back only plays the button sound.
    /// </summary>
    public DelegateBack m_delBack = null;
    
    public UIButton m_btnBg = null;

    public SpriteRoot m_imgBgAlpha = null;

    public SpriteRoot m_imgGoldBg = null;
    public SpriteRoot m_imgGoldBgAlpha = null;

    public SpriteRoot m_imgCashBg = null;
    public SpriteRoot m_imgCashBgAlpha = null;

    public SpriteRoot m_imgGuildGoldBg = null;
    public SpriteRoot m_imgGuildGoldBgAlpha = null;

    public SpriteRoot m_imgGuildPointBg = null;
    public SpriteRoot m_imgGuildPointBgAlpha = null;

    /// <summary>
    /// Show moves each of these to the Show_Input layer, on top of the recursive layer pass over
    /// m_tm.
    /// </summary>
    public GameObject[] m_arrObjHideInput = null;

    /// <summary>
    /// Each table has one slot per category and is indexed by (int)TopbarUICategory. Awake sizes it
    /// to Max and fills only the Normal and Guild slots.
    /// </summary>
    DelegateTopbarAction[] m_delSetGold = null;
    DelegateTopbarAction[] m_delSetCash = null;
    DelegateTopbarAction[] m_delSetGuildGold = null;
    DelegateTopbarAction[] m_delSetGuildPoint = null;

    DelegateTopbarPos[] m_delGetGoldPos = null;
    DelegateTopbarPos[] m_delGetCashPos = null;
    DelegateTopbarPos[] m_delGetGuildGoldPos = null;
    DelegateTopbarPos[] m_delGetGuildPointPos = null;

    /// <summary>
    /// Resting x scale of the icon parent, captured in Awake. ChangeWithAnimationAfter pulses the
    /// icon from this value up to 1.2 and back.
    /// </summary>
    float m_fScale = 0.0f;

    TopbarUIType m_eTopbarUIType = TopbarUIType.None;
    /// <summary>
    /// Starts at Max, which IsInvalidCategory rejects, so the setters do nothing and the getters
    /// return zero until ChangeUICategory stores a valid category.
    /// </summary>
    TopbarUICategory m_eTopbarUICategory = TopbarUICategory.Max;

    /// <summary>
    /// One-shot override for the gold position: set by SetTempGoldPos and consumed by the next
    /// GetGoldScreenPos.
    /// </summary>
    bool m_bSetTempGoldPos = false;
    Vector3 m_posTempGold = Vector3.zero;

    /// <summary>
    /// Set when an achievement screen hid all four currency boxes, so the next normal category
    /// change re-enables them even if the category is unchanged.
    /// </summary>
    bool m_bCurrencyHidden = false;

    float m_fElapsedTime = 0.0f;

    /// <summary>
    /// Only the very next GetGoldScreenPos call returns pos; calls after that go back to the
    /// category table.
    /// </summary>
    public void SetTempGoldPos(Vector3 pos)
    {
        m_posTempGold = pos;
        m_bSetTempGoldPos = true;
    }

    public Component GetComponent()
    {
        return this;
    }

    public Vector3 GetGoldScreenPos()
    {
        // The override is checked before the category, so it is returned even while no valid
        // category is set.
        if (m_bSetTempGoldPos)
        {
            m_bSetTempGoldPos = false;
            return m_posTempGold;
        }

        // Guards the table index: the initial Max value would fall outside the array.
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            return Vector3.zero;
        }

        // In Normal this is the gold box's screen point (zero on UserAchieve); in Guild it is
        // always zero.
        return m_delGetGoldPos[(int)m_eTopbarUICategory]();
    }

    public Vector3 GetCashScreenPos()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            return Vector3.zero;
        }

        return m_delGetCashPos[(int)m_eTopbarUICategory]();
    }

    /// <summary>
    /// Not gated by category; projects the icon parent through m_cam, so the camera must already be
    /// set.
    /// </summary>
    public Vector3 GetXpScreenPos()
    {
        return m_cam.WorldToScreenPoint(m_objIconParent.transform.position);
    }

    public Vector3 GetEnergyScreenPos()
    {
        return Vector3.zero;
    }

    /// <summary>
    /// Normal starts the animated gold counter; Guild maps to DelegateIdle, so the call does
    /// nothing.
    /// </summary>
    public void SetGold()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            if (D.L) { Debug.LogError("Invalid Category. " + m_eTopbarUICategory); }
            return;
        }

        m_delSetGold[(int)m_eTopbarUICategory]();
    }
       
    /// <summary>
    /// Writes all four counters at once from the stored values, with no animation. The "{0:n0}"
    /// format gives grouped digits (12345 shows as 12,345 in an English culture), which the
    /// Delegate* parsers later read back. Guild gold falls back to 0 when there is no guild data.
    /// Only the gold and guild gold texts are resized.
    /// </summary>
    public void SetShow()
    {
        {
            {
                {
                    m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
                    m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

                    ResizeTextSize(m_textGold);
                    {
                        long nGuildGold = 0;
                        if (GuildInfo.Data != null)
                        {
                            nGuildGold = GuildInfo.Data.m_nGold;
                        }
                        m_textGuildGold.Text = string.Format("{0:n0}", nGuildGold);
                        m_textGuildPoint.Text = string.Format("{0:n0}", UserInfo.Data.m_iGuildPoint);

                        ResizeTextSize(m_textGuildGold);
                    }
                }
            }
        }
    }
    
    public void SetCash()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            if (D.L) { Debug.LogError("Invalid Category. " + m_eTopbarUICategory); }
            return;
        }

        m_delSetCash[(int)m_eTopbarUICategory]();
    }
    
    public void SetExp()
    {
    }
    
    public void SetEnergy()
    {
    }
    
    /// <summary>
    /// Counts the gold text from start to end over life = 1 second of Time.realtimeSinceStartup, so
    /// Time.timeScale does not slow it. The do-while draws at least one frame. The last frame can
    /// have r slightly above 1, so the text is set to end exactly once the loop finishes.
    /// </summary>
    IEnumerator SetGoldAfter(int start, int end)
    {
        SpriteText text = m_textGold;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            // The cast truncates the eased value to an int for display.
            int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.dampstep1, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", cur);
            ResizeTextSize(text);

            yield return null;

        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);
        ResizeTextSize(text);
    }

    /// <summary>
    /// Same timing as SetGoldAfter, but the cash text is not passed through ResizeTextSize during
    /// or after the count.
    /// </summary>
    IEnumerator SetCashAfter(int start, int end)
    {
        SpriteText text = m_textCash;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.dampstep1, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", cur);

            yield return null;

        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);
    }

    /// <summary>
    /// Same as SetGoldAfter but in long throughout, so guild gold beyond the int range stays exact
    /// in the end value.
    /// </summary>
    IEnumerator SetGuildGoldAfter(long start, long end)
    {
        SpriteText text = m_textGuildGold;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            long cur = (long)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.dampstep1, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", cur);
            ResizeTextSize(text);

            yield return null;

        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);
        ResizeTextSize(text);
    }

    /// <summary>
    /// Same pattern as SetCashAfter, applied to the guild point text, with no resizing.
    /// </summary>
    IEnumerator SetGuildPointAfter(int start, int end)
    {
        SpriteText text = m_textGuildPoint;

        float last = Time.realtimeSinceStartup;
        float life = 1.0f;
        float delta = 0.0f;

        do
        {
            delta = Time.realtimeSinceStartup - last;
            float r = delta / life;
            int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.dampstep1, r, 1f, start, end);

            text.Text = string.Format("{0:n0}", cur);

            yield return null;

        } while (delta < life);

        text.Text = string.Format("{0:n0}", end);
    }

    /// <summary>
    /// Keeps a counter on one line. If the text wraps, Localization shrinks it to fit a single
    /// line. Otherwise a size already shrunk below 6.2 is restored to 6.2 and laid out on one line
    /// again, so the text grows back once the number gets shorter.
    /// </summary>
    void ResizeTextSize(SpriteText text)
    {
        if (text == null)
        {
            if (D.L) { Debug.LogError("text is null!!"); }
            return;
        }

        // 두 줄이상인가?
        if (text.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(text, text.Text);
        }
        else // 한 줄로 다시 보여주기 위해서...
        {
            float fMin = 6.2f;
            float fValues = text.characterSize;
            if (fValues < fMin)
            {
                text.SetCharacterSize(fMin);
                text.ResizeByLineCount(1);
            }
        }
    }

    /// <summary>
    /// Registers this copy as Instance, builds the per-category tables and records the icon scale.
    /// In the tables, Normal gets the real gold and cash handlers while its guild slots get idle or
    /// zero. Guild gets the reverse.
    /// </summary>
    void Awake()
    {
        Instance = this;
        

        {
            m_delSetGold = new DelegateTopbarAction[(int)TopbarUICategory.Max];
            m_delSetGold[(int)TopbarUICategory.Normal] = DelegateSetGold;
            m_delSetGold[(int)TopbarUICategory.Guild] = DelegateIdle;
        }

        {
            m_delSetCash = new DelegateTopbarAction[(int)TopbarUICategory.Max];
            m_delSetCash[(int)TopbarUICategory.Normal] = DelegateSetCash;
            m_delSetCash[(int)TopbarUICategory.Guild] = DelegateIdle;
        }

        {
            m_delSetGuildGold = new DelegateTopbarAction[(int)TopbarUICategory.Max];
            m_delSetGuildGold[(int)TopbarUICategory.Normal] = DelegateIdle;
            m_delSetGuildGold[(int)TopbarUICategory.Guild] = DelegateSetGuildGold;
        }

        {
            m_delSetGuildPoint = new DelegateTopbarAction[(int)TopbarUICategory.Max];
            m_delSetGuildPoint[(int)TopbarUICategory.Normal] = DelegateIdle;
            m_delSetGuildPoint[(int)TopbarUICategory.Guild] = DelegateSetGuildPoint;
        }


        {
            m_delGetGoldPos = new DelegateTopbarPos[(int)TopbarUICategory.Max];
            m_delGetGoldPos[(int)TopbarUICategory.Normal] = DelegateGetGoldPos;
            m_delGetGoldPos[(int)TopbarUICategory.Guild] = DelegatePosZero;
        }

        {
            m_delGetCashPos = new DelegateTopbarPos[(int)TopbarUICategory.Max];
            m_delGetCashPos[(int)TopbarUICategory.Normal] = DelegateGetCashPos;
            m_delGetCashPos[(int)TopbarUICategory.Guild] = DelegatePosZero;
        }

        {
            m_delGetGuildGoldPos = new DelegateTopbarPos[(int)TopbarUICategory.Max];
            m_delGetGuildGoldPos[(int)TopbarUICategory.Normal] = DelegatePosZero;
            m_delGetGuildGoldPos[(int)TopbarUICategory.Guild] = DelegateGetGuildGoldPos;
        }

        {
            m_delGetGuildPointPos = new DelegateTopbarPos[(int)TopbarUICategory.Max];
            m_delGetGuildPointPos[(int)TopbarUICategory.Normal] = DelegatePosZero;
            m_delGetGuildPointPos[(int)TopbarUICategory.Guild] = DelegateGetGuildPointPos;
        }

        // Read before any pulse animation runs, so it is the unscaled resting size.
        m_fScale = m_objIconParent.transform.localScale.x;


    }

    /// <summary>
    /// Clears Instance only if it is still this copy, so a newer topbar stays registered. Also
    /// undoes the PushTopbar registration made in Show.
    /// </summary>
    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }

        GParticleCamera.PopTopbar(this);
    }

    /// <summary>
    /// The gold button's visibility is decided once, from PopupCashV2Camera.EnableGoldShop at
    /// Start; later changes to that flag are not picked up here.
    /// </summary>
    void Start()
    {
        if (PopupCashV2Camera.EnableGoldShop)
        {
            m_btnGold.gameObject.SetActive(true);
        }
        else
        {
            m_btnGold.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits one frame, then stops if Instance has been cleared. Otherwise it recomputes the top
    /// and left anchors as Init does, with z = 1 instead of 2, and restarts the slide-in from 15
    /// units above.
    /// </summary>
    IEnumerator ShowAfter()
    {
        yield return null;

        if (Instance == null)
        {
            if (D.L) { Debug.LogError("TopbarCommonUI Instance null"); }
            yield break;
        }

        // 세로 위치 (Top)
        m_vScreenTop.x = UnityUtil.GetWorldPosX(m_cam, UnityUtil.ScrAnchorTop, 0.0f);
        m_vScreenTop.y = UnityUtil.GetWorldPosY(m_cam, UnityUtil.ScrAnchorTop, 0.0f);
        m_vScreenTop.z = 1.0f;

        m_vTopbarPos = m_vScreenTop;
        m_vTopbarPos.y += 15f;

        Vector3 vPos = m_tmLeftUI.localPosition;
        vPos.x = UnityUtil.GetWorldPosX(m_cam, UnityUtil.ScrAnchorLeft, 0.0f);       
        m_tmLeftUI.localPosition = vPos;

        m_bShowAni = true;
        if (D.L) { Debug.LogError("TopbarCommonUI LeftTop vPos : " + vPos); }
    }
    
    /// <summary>
    /// While m_bShowAni is set, feeds the current y, the resting y, 2 and the accumulated time into
    /// MathUtil.SimpleFeedbackFloat each frame. Once more than 1 second has passed it snaps exactly
    /// to the resting y and zeroes the timer, so the next slide-in starts fresh.
    /// </summary>
    void Update()
    {        
        if (m_bShowAni)
        {
            m_fElapsedTime += Time.deltaTime;
            m_vTopbarPos.y = MathUtil.SimpleFeedbackFloat(m_vTopbarPos.y, m_vScreenTop.y, 2f, m_fElapsedTime);
            m_tm.localPosition = m_vTopbarPos;
            if (m_fElapsedTime > 1f)
            {
                m_fElapsedTime = 0f;
                m_bShowAni = false;
                m_vTopbarPos.y = m_vScreenTop.y;
                m_tm.localPosition = m_vTopbarPos;
            }
        }
    }
    
    /// <summary>
    /// Loads and instantiates the topbar prefab from Resources and returns its component; m_topbar
    /// and the position are left untouched.
    /// </summary>
    public static TopbarCommonUI Create()
    {
        Object o = UnityEngine.Resources.Load("UI/Common/TopbarCommonUI");
        GameObject go = Object.Instantiate(o) as GameObject;
        return go.GetComponent<TopbarCommonUI>();
    }

    /// <summary>
    /// Stores the camera and widens the alpha background to the full visible width plus 20. For
    /// example, orthographic size 160 with aspect 1.5 gives 160 * 1.5 * 2 + 20 = 500.
    /// </summary>
    public void SetCamera(Camera c)
    {
        m_cam = c;
        UnityUtil.SetRenderCamera(m_cam, this);

        float fGoldCurrSize = m_cam.orthographicSize * m_cam.aspect * 2 + 20f;
        m_imgBgAlpha.SetSize(fGoldCurrSize, m_imgBgAlpha.height);

    }

    /// <summary>
    /// Same prefab as Create, but the object is kept in the static m_topbar and parked at local (0,
    /// 1000, 500) until Init re-parents m_tm.
    /// </summary>
    public static TopbarCommonUI Instantiate()
    {
        Object o = UnityEngine.Resources.Load("UI/Common/TopbarCommonUI");
        m_topbar = Object.Instantiate(o) as GameObject;
        m_topbar.transform.localPosition = new Vector3(0f, 1000f, 500f);
        return m_topbar.GetComponent<TopbarCommonUI>();
    }

    /// <summary>
    /// Uses the first UI camera from UIManager.
    /// </summary>
    public void Init()
    {
        Init(UIManager.instance.uiCameras[0].camera);
    }
    
    /// <summary>
    /// m_cam must be assigned before the anchor math below, which projects the screen edges through
    /// it. The bar is placed 15 units above its resting y with z = 2, ready for the slide-in Show
    /// starts. The left group is aligned to the camera's left edge.
    /// </summary>
    public void Init(Camera cam)
    {
        m_cam = cam;

        // Parenting to the camera makes every localPosition below relative to the camera.
        m_tm.parent = m_cam.transform;

        m_textGold.Text = Localization.GetRealCurrency(UserInfo.Data.m_iGold);
        m_textCash.Text = Localization.GetRealCurrency(UserInfo.Data.m_iCash);

        m_vScreenTop.x = UnityUtil.GetWorldPosX(m_cam, UnityUtil.ScrAnchorTop, 0.0f);
        m_vScreenTop.y = UnityUtil.GetWorldPosY(m_cam, UnityUtil.ScrAnchorTop, 0.0f);
        m_vScreenTop.z = 2.0f;

        m_vTopbarPos = m_vScreenTop;
        m_vTopbarPos.y += 15f;
        m_tm.localPosition = m_vTopbarPos;


        Vector3 vPos = m_tmLeftUI.localPosition;
        vPos.x = UnityUtil.GetWorldPosX(m_cam, UnityUtil.ScrAnchorLeft, 0.0f);
        m_tmLeftUI.localPosition = vPos;


    }
    
    /// <summary>
    /// Call after Init: the slide-in started here moves m_tm toward m_vScreenTop, which Init
    /// computes. Show stores the back callback, makes the bar take input, applies the screen type
    /// and registers with GParticleCamera, which Hide and OnDestroy later undo.
    /// </summary>
    public void Show(TopbarUIType eType, DelegateBack delBack)
    {
        m_delBack = delBack;

        UnityUtil.SetButtonScript(this);
        UnityUtil.SetRenderCamera(this);

        UnityUtil.SetLayerRecursively(m_tm, UnityLayer.Show_Input);
        foreach (GameObject go in m_arrObjHideInput)
        {
            go.layer = UnityLayer.Show_Input;
        }

        SetUIType2(eType);

        m_bShowAni = true;

        GParticleCamera.PushTopbar(this);
    }
    
    /// <summary>
    /// Stops any slide-in and puts the bar back 15 units above the top, so the next Show slides it
    /// in again.
    /// </summary>
    public void Hide()
    {
        m_bShowAni = false;
        m_vTopbarPos = m_vScreenTop;
        m_vTopbarPos.y += 15f;
        m_tm.localPosition = m_vTopbarPos;

        UnityUtil.SetLayerRecursively(m_tm, UnityLayer.Hide);

        GParticleCamera.PopTopbar(this);
    }

    /// <summary>
    /// Forwards to the current Instance, so a topbar must exist when this is called.
    /// </summary>
    public static void SetUIType(TopbarUIType eType)
    {
        Instance.SetUIType2(eType);        
    }

    /// <summary>
    /// Hides every icon first, then shows the icon for eType. If eType is not below
    /// m_arrIcon.Length, it logs and returns with all icons hidden and nothing else changed.
    /// </summary>
    public void SetUIType2(TopbarUIType eType)
    {
        string strTitle = "Title";

        GameObject objIcon = null;
        bool isWhiteTitle = true;
        // Starts from the current category, so a type missing from the switch keeps the "Title"
        // text and the current category.
        TopbarUICategory cate = m_eTopbarUICategory;

        UnityUtil.SetLayerRecursively(m_objIconParent, UnityLayer.Hide);

        if ((int)eType < m_arrIcon.Length)
        {
            objIcon = m_arrIcon[(int)eType];
        }
        else
        {
            if (D.L) { Debug.LogError("Type error! type = " + eType); }
            return;
        }

        switch (eType)
        {
            case TopbarUIType.Gacha:
                strTitle = "#MainTitle_Gacha";
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.Aqua:
                strTitle = "#PauseV2Aquarium";
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.FishBook:
                strTitle = "#FishListTitle";
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.MailBox:
                strTitle = "#MainTitle_Mail";
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.Shop:
                strTitle = "#MainTitle_Shop";
                isWhiteTitle = false;
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.Bag:
                strTitle = "#S7_MyOwn";
                isWhiteTitle = false;
                cate = TopbarUICategory.Normal;
                break;

            case TopbarUIType.GuildAqua:
                strTitle = "#Guild_Topbar_1";
                cate = TopbarUICategory.Guild;
                break;

            case TopbarUIType.GuildShop:
                strTitle = "#Guild_Topbar_2";
                isWhiteTitle = false;
                cate = TopbarUICategory.Guild;
                break;

            case TopbarUIType.UserAchieve:
                strTitle = "#MainTitle_Achieve";
                cate = TopbarUICategory.Normal;

                // Only the two achievement cases set maxWidth; other cases leave whatever value it
                // already has.
                m_textTitle.maxWidth = 0;
                break;

            case TopbarUIType.GuildAchieve:
                strTitle = "#GuildAchieveTitle";
                cate = TopbarUICategory.Guild;

                m_textTitle.maxWidth = 0;
                break;

            case TopbarUIType.PackageStore:
                strTitle = "#S7CategoryPackageStore";
                isWhiteTitle = false;
                cate = TopbarUICategory.Normal;
                break;
        }

        // Stored before ChangeUICategory because that method checks for the achievement types.
        m_eTopbarUIType = eType;

        UnityUtil.SetLayerRecursively(objIcon, UnityLayer.Show_NoInput);
        m_textTitle.LocalizedText = strTitle;
        
        // The white-title scheme gives a dark blue title over the opaque backgrounds, which take
        // input. The other scheme gives a white title over the alpha backgrounds, with the opaque
        // ones hidden.
        if (isWhiteTitle)
        {
            m_textTitle.Color = new Color(0.11f, 0.25f, 0.54f);
            m_imgBgAlpha.gameObject.layer = UnityLayer.Hide;

            m_imgGoldBgAlpha.gameObject.layer = UnityLayer.Hide;
            m_imgCashBgAlpha.gameObject.layer = UnityLayer.Hide;
            m_imgGuildGoldBgAlpha.gameObject.layer = UnityLayer.Hide;
            m_imgGuildPointBgAlpha.gameObject.layer = UnityLayer.Hide;

            m_btnBg.gameObject.layer = UnityLayer.Show_Input;
            m_imgGoldBg.gameObject.layer = UnityLayer.Show_Input;
            m_imgCashBg.gameObject.layer = UnityLayer.Show_Input;
            m_imgGuildGoldBg.gameObject.layer = UnityLayer.Show_Input;
            m_imgGuildPointBg.gameObject.layer = UnityLayer.Show_Input;
        }
        else
        {
            m_textTitle.Color = Color.white;
            m_imgBgAlpha.gameObject.layer = UnityLayer.Show_NoInput;

            m_imgGoldBgAlpha.gameObject.layer = UnityLayer.Show_NoInput;
            m_imgCashBgAlpha.gameObject.layer = UnityLayer.Show_NoInput;
            m_imgGuildGoldBgAlpha.gameObject.layer = UnityLayer.Show_NoInput;
            m_imgGuildPointBgAlpha.gameObject.layer = UnityLayer.Show_NoInput;

            m_btnBg.gameObject.layer = UnityLayer.Hide;
            m_imgGoldBg.gameObject.layer = UnityLayer.Hide;
            m_imgCashBg.gameObject.layer = UnityLayer.Hide;
            m_imgGuildGoldBg.gameObject.layer = UnityLayer.Hide;
            m_imgGuildPointBg.gameObject.layer = UnityLayer.Hide;
        }
        
        ChangeUICategory(cate);
    }

    /// <summary>
    /// Invalid categories log and return. For the two achievement types all four boxes are hidden
    /// and m_eTopbarUICategory keeps its previous value, so the setters and getters still dispatch
    /// by the category that was last in use.
    /// </summary>
    public void ChangeUICategory(TopbarUICategory cate)
    {
        if(IsInvalidCategory(cate))
        {
            if (D.L) { Debug.LogError("Invalid Category. " + cate); }
            return;
        }

        if (m_eTopbarUIType == TopbarUIType.UserAchieve || m_eTopbarUIType == TopbarUIType.GuildAchieve)
        {
            m_tmGold.gameObject.SetActive(false);
            m_tmCash.gameObject.SetActive(false);
            m_tmGuildGold.gameObject.SetActive(false);
            m_tmGuildPoint.gameObject.SetActive(false);
            m_bCurrencyHidden = true;
            return;
        }

        // Returning on the same category skips redundant SetActive calls, unless an achievement
        // screen left the boxes hidden.
        if (cate == m_eTopbarUICategory && !m_bCurrencyHidden)
        {
            return;
        }

        m_bCurrencyHidden = false;
        // Storing the category here is what lets the setters and getters index their tables from
        // now on.
        m_eTopbarUICategory = cate;

        switch(cate)
        {
            case TopbarUICategory.Normal:
                if (D.L) { Debug.Log("Change to Normal Topbar."); }

                m_tmGold.gameObject.SetActive(true);
                m_tmCash.gameObject.SetActive(true);

                m_tmGuildGold.gameObject.SetActive(false);
                m_tmGuildPoint.gameObject.SetActive(false);
                break;

            case TopbarUICategory.Guild:
                if (D.L) { Debug.Log("Change to Guild Topbar."); }

                m_tmGold.gameObject.SetActive(false);
                m_tmCash.gameObject.SetActive(false);

                m_tmGuildGold.gameObject.SetActive(true);
                m_tmGuildPoint.gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Valid means Normal or above and below Max; for example Max itself, the initial value, is
    /// invalid.
    /// </summary>
    public static bool IsInvalidCategory(TopbarUICategory cate)
    {
        if ((int)cate < (int)TopbarUICategory.Normal ||
            (int)cate >= (int)TopbarUICategory.Max)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Does nothing if eType is already shown. Otherwise it applies the new type and pulses the
    /// icon parent.
    /// </summary>
    public void ChangeWithAnimation(TopbarUIType type)
    {
        if (m_eTopbarUIType == type)
        {
            return;
        }

        SetUIType2(type);

        Transform[] arr = {m_objIconParent.transform};
        StartCoroutine(ChangeWithAnimationAfter(arr));
    }

    public void ChangeShopWithAnimation()
    {
        if (D.L) { Debug.Log("ChangeShopWithAnimation: " + m_eTopbarUIType); }
        ChangeWithAnimation(TopbarUIType.Shop);
    }

    public void ChangeBagWhithAnimation()
    {
        ChangeWithAnimation(TopbarUIType.Bag);
    }    

    /// <summary>
    /// Waits a frame, then scales x and y from m_fScale up to 1.2 over 0.15 s with dampstep1. It
    /// then resets the timer to its full length and scales back to m_fScale with QuarticOut, about
    /// 0.3 s in total. z scale is always written as 1.
    /// </summary>
    IEnumerator ChangeWithAnimationAfter(Transform[] arr)
    {
        yield return null;

        Vector3 s = Vector3.one;
        TimeHolder timer = new TimeHolder(0.15f);

        do
        {
            timer.Update();

            s.x = s.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.dampstep1, timer.Ratio, 1f, m_fScale, 1.2f);

            foreach (Transform t in arr)
            {
                t.localScale = s;
            }

            yield return null;
        } while (timer.IsLive == true);


        timer.Reset(timer.Max);

        do
        {
            timer.Update();

            s.x = s.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuarticOut, timer.Ratio, 1f, 1.2f, m_fScale);

            foreach (Transform t in arr)
            {
                t.localScale = s;
            }

            yield return null;
        } while (timer.IsLive );
    }

    /// <summary>
    /// Runs the cash or gold handler straight away, then yields one frame. It is started by its
    /// name as a string, so renaming it breaks OnBuyCash and OnBuyGold.
    /// </summary>
    IEnumerator GetInappItemAndShowCashShop(bool isCashShop)
    {
        if (isCashShop)
        {
            OnBuyCashAfter();
        }
        else
        {
            OnBuyGoldAfter();
        }

        yield return null;
    }

    void OnBuyCash()
    {
        StartCoroutine("GetInappItemAndShowCashShop", true);
    }

    void OnBuyGold()
    {
        StartCoroutine("GetInappItemAndShowCashShop", false);
    }

    /// <summary>
    /// Ignored until the in-game tutorial has reached InGameTutorialEnd. Then it plays the button
    /// sound and opens either the in-app event popup or the cash shop.
    /// </summary>
    void OnBuyCashAfter()
    {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
            return;

        if (D.L) { Debug.Log("OnBuyCash"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (TopbarV2UI.Check_InAppEvent())
        {
            ShowPopup_InAppEvent();
        }
        else
        {
            GameData.PoupShowInAppCashShop(null);
        }
    }

    /// <summary>
    /// Starts the EV_PACK1 event if it is missing, and returns without a popup if its end time
    /// cannot be read. Choosing yes opens the cash shop. When the shop closes, a cash balance above
    /// the snapshot counts as a purchase: the completion popup is queued and the event is ended. If
    /// cash did not rise, the event stays open.
    /// </summary>
    void ShowPopup_InAppEvent()
    {
        if (!EventInfo.IsExistEvent("EV_PACK1"))
        {
            EventInfo.StartEvent("EV_PACK1");
        }

        System.DateTime endTime;
        if (!EventInfo.GetEventEndDateTime("EV_PACK1", out endTime))
        {
            if (D.L) { Debug.Log("Fail GetEventEndDateTime"); }
            return;
        }

        // Snapshot taken before the shop opens; the close callback compares against it.
        int iCurrCash = UserInfo.Data.m_iCash;

        PopupEventCamera popup = PopupEventCamera.Instantiate();
        popup.Init(endTime);
        popup.m_delClose = delegate
            {

            };
        popup.m_delCommand = delegate(PopupEventCamera p, bool bLater, bool bYes)
        {
            if (bYes)
            {
                GameData.PoupShowInAppCashShop(delegate
                    {
                        popup.Hide();

                        if (UserInfo.Data.m_iCash > iCurrCash) // 캐쉬 구입 완료
                        {
                            StartCoroutine(BuyCashAfter());

                            EventInfo.EndEvent("EV_PACK1");
                        }
                    });
            }
            else
            {
                popup.Hide();
            }
        };

        //보상 표시
        ItemBoxData itemBox = GameData.GetItemBox("box_0001_01");

        popup.Show(itemBox);
    }

    /// <summary>
    /// WaitForSeconds follows Time.timeScale, so the 0.5 s delay stretches while the game is
    /// slowed. The popup's first line puts the localized "#Cash" into "#EventComplete"; the second
    /// line puts the box's name into "#EventConfirm".
    /// </summary>
    IEnumerator BuyCashAfter()
    {
        yield return new WaitForSeconds(0.5f);

        PopupEventCompleteCamera popup = PopupEventCompleteCamera.Instantiate();

        //구입 완료 팝업 문자열
        string strBoxItemId = "box_0001_01";
        string strCash = Localization.Get("#Cash");
        string strFirstLine = Localization.Get("#EventComplete", strCash);
        
        string strItemName = Localization.Get(strBoxItemId);
        string strSecondLine = Localization.Get("#EventConfirm", strItemName);
        popup.Init(strBoxItemId, "#DailyBonusSuccessTitle", strFirstLine, strSecondLine);

        popup.m_delClose = delegate
            {
                
            };

        popup.Show();
    }

    /// <summary>
    /// Same tutorial gate as cash; opens the gold shop popup with a close callback that does
    /// nothing.
    /// </summary>
    void OnBuyGoldAfter()
    {
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
            return;

        if (D.L) { Debug.Log("OnBuyGold"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PopupCashV2Camera popup = PopupCashV2Camera.InstantiateGoldShop();
        popup.m_delegateClose = delegate
            {
                
            };
        popup.Show();
    }

    void OnTopbarBack()
    {
        if (D.L) { Debug.Log("OnTopbarBack"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (m_delBack != null)
        {
            m_delBack();
        }
    }


    void OnTopbarArea()
    {
        if (D.L) { Debug.Log("OnTopbarArea"); }
    }
    

    #region 튜토리얼 화살표 적용

    /// <summary>
    /// Parents the arrow to the back button at unit scale, 7 units below it. rotation is set in
    /// world space, so the arrow ends up turned 180 degrees around z whatever the button's own
    /// rotation.
    /// </summary>
    public void InitTutArrow()
    {
        //화살표 준비하기
        Object obj = UnityEngine.Resources.Load("Effect/Prefabs/feb_arrow_01");
        if (obj == null)
        {
            if (D.L) {Debug.LogError("feb_arrow_01 load error");}
        }

        GameObject go = Object.Instantiate(obj) as GameObject;
        Transform tm = go.transform;

        Quaternion q = Quaternion.identity;
        q.eulerAngles = new Vector3(0, 0, 180);


        tm.parent = m_btnBack.transform;
        tm.localScale = Vector3.one;
        tm.rotation = q;
        tm.localPosition = new Vector3(0, -7.0f, 0);
    }

    /// <summary>
    /// Moves the back button to local z = 0 and enables it; InActiveBackButtonInTutorial only
    /// disables it and leaves z as it is.
    /// </summary>
    public void ActiveBackButtonInTutorial()
    {
        //Top UI의 Back Button
        Vector3 v = m_btnBack.transform.localPosition;
        v.z = 0;

        m_btnBack.transform.localPosition = v;
        m_btnBack.controlIsEnabled = true;
    }

    #endregion

    public void InActiveBackButtonInTutorial()
    {
        //Top UI의 Back Button
        m_btnBack.controlIsEnabled = false;
    }

    #region Guild

    /// <summary>
    /// Guild returns the guild gold box's screen point; Normal returns zero.
    /// </summary>
    public Vector3 GetGuildGoldPos()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            return Vector3.zero;
        }

        return m_delGetGuildGoldPos[(int)m_eTopbarUICategory]();
    }

    public Vector3 GetGuildPointPos()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            return Vector3.zero;
        }

        return m_delGetGuildPointPos[(int)m_eTopbarUICategory]();
    }

    /// <summary>
    /// Guild starts the animated guild gold counter; Normal maps to DelegateIdle.
    /// </summary>
    public void SetGuildGold()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            if (D.L) { Debug.LogError("Invalid Category. " + m_eTopbarUICategory); }
            return;
        }

        m_delSetGuildGold[(int)m_eTopbarUICategory]();
    }

    public void SetGuildPoint()
    {
        if (IsInvalidCategory(m_eTopbarUICategory))
        {
            if (D.L) { Debug.LogError("Invalid Category. " + m_eTopbarUICategory); }
            return;
        }

        m_delSetGuildPoint[(int)m_eTopbarUICategory]();
    }

    #endregion

    
    #region Delegate

    void DelegateSetGold()
    {
        // The start value is parsed back from the displayed text, so the text must stay a plain
        // "{0:n0}" number; a localized currency string makes int.Parse throw. Group separators of
        // the current culture are accepted.
        string strGold = m_textGold.Text.Replace(",", string.Empty);
        int iStart = int.Parse(strGold, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetGoldAfter(iStart, UserInfo.Data.m_iGold));
    }

    /// <summary>
    /// Same parse-and-animate as gold. For example, the text "1,250" becomes "1250", which parses
    /// to 1250 and counts up to m_iCash.
    /// </summary>
    void DelegateSetCash()
    {
        string strCash = m_textCash.Text.Replace(",", string.Empty);
        int iStart = int.Parse(strCash, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetCashAfter(iStart, UserInfo.Data.m_iCash));
    }

    /// <summary>
    /// The end value falls back to 0 without guild data, matching SetShow.
    /// </summary>
    void DelegateSetGuildGold()
    {
        if (D.L) { Debug.Log("DelegateSetGuildGold"); }
        // Parsed back from the text as gold is, with the culture's group separators accepted;
        // this path uses long because guild gold is held as a long and can exceed int range.
        string strGuildGold = m_textGuildGold.Text.Replace(",", string.Empty);
        long iStart = long.Parse(strGuildGold, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);

        long nGuildGold = 0;
        if (GuildInfo.Data != null)
        {
            nGuildGold = GuildInfo.Data.m_nGold;
        }

        StartCoroutine(SetGuildGoldAfter(iStart, nGuildGold));
    }

    /// <summary>
    /// Parses the guild point text the same way as gold and counts to m_iGuildPoint.
    /// </summary>
    void DelegateSetGuildPoint()
    {
        if (D.L) { Debug.Log("DelegateSetGuildPoint"); }
        string strGuildPoint = m_textGuildPoint.Text.Replace(",", string.Empty);
        int iStart = int.Parse(strGuildPoint, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
        StartCoroutine(SetGuildPointAfter(iStart, UserInfo.Data.m_iGuildPoint));
    }

    /// <summary>
    /// Fills the table slots for values the current category does not show.
    /// </summary>
    void DelegateIdle()
    {

    }

    /// <summary>
    /// Returns zero on UserAchieve because the boxes are hidden there. Otherwise it projects the
    /// gold box through m_cam.
    /// </summary>
    Vector3 DelegateGetGoldPos()
    {
        if (m_eTopbarUIType == TopbarUIType.UserAchieve)
        {
            return DelegatePosZero();
        }

        Vector3 vPos = m_cam.WorldToScreenPoint(m_tmGold.position); ;
        return vPos;
    }
  
    Vector3 DelegateGetCashPos()
    {
        if (m_eTopbarUIType == TopbarUIType.UserAchieve)
        {
            return DelegatePosZero();
        }

        Vector3 vPos = m_cam.WorldToScreenPoint(m_tmCash.position);
        return vPos;
    }

    /// <summary>
    /// No achievement check here; it always projects the guild gold box through m_cam.
    /// </summary>
    Vector3 DelegateGetGuildGoldPos()
    {
        Vector3 vPos = m_cam.WorldToScreenPoint(m_tmGuildGold.position);
        return vPos;
    }

    Vector3 DelegateGetGuildPointPos()
    {
        Vector3 vPos = m_cam.WorldToScreenPoint(m_tmGuildPoint.position);
        return vPos;
    }

    Vector3 DelegatePosZero()
    {
        return Vector3.zero;
    }

    #endregion

    /// <summary>
    /// Plays the confirm sound, then shows the guild gold tooltip anchored to its box at offset
    /// (10, 0, -0.2). The guild point tooltip below uses (0, 0, -0.2).
    /// </summary>
    void OnTooltipGuildGold()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        Vector3 pos = new Vector3(10, 0, -0.2f);
        GParticleCamera.ShowPositionToolTip_GuildGold(m_tmGuildGold, pos, TextAnchor.UpperCenter, true);
    }

    void OnTooltipGuildPoint()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        Vector3 pos = new Vector3(0, 0, -0.2f);
        GParticleCamera.ShowPositionToolTip_GuildPoint(m_tmGuildPoint, pos, TextAnchor.UpperCenter, true);
    }
}
