/*
 * Shows a popup with the details of one fishing equipment item. The item is either the player's
 * own item or one taken from a friend's battle loadout. An Init overload records the item and
 * mode, sets up the accessory button, the three pearl slot buttons and the six rod option rows.
 * Show then fades in a black backdrop, rebuilds the content through UpdateUI and slides the panel
 * in through ShowAfter. Server requests for buying, repairing and changing pearl sockets call
 * UpdateUI or SetPearlSlotButton again when they succeed. Close, equip change, upgrade and
 * evolution all leave through HideAfter, which pops the popup from PopupCameraManager and invokes
 * m_delegateHide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Detail popup for one equipment item in two modes. MyItem offers buy-more, repair, upgrade,
/// evolution, equip change and pearl slot actions. FriendItem only displays. Many buttons are
/// hidden by moving them to UnityLayer.Hide rather than deactivating them, and UpdateUI later reads a
/// layer back to decide layout, so the layer is the visibility flag.
/// </summary>
public class PopupEquipDetailCamera : MonoBehaviour, IPopupCamera
{
    public enum UIType
    {
        MyItem,
        FriendItem,
    }

    /// <summary>
    /// ShowAfter fades the repair button in over this time plus 0.01 seconds. HideAfter waits this
    /// long after Dismiss before it parks and deactivates the panel.
    /// </summary>
    private const float PanelAnimationTime = 0.3f;

    /// <summary>
    /// UpdateUI instantiates this into m_list on every refresh. Its PopupShopV7Contents2 component
    /// supplies the repair, upgrade, evolution and material lock buttons that the Set*Button
    /// methods configure.
    /// </summary>
    public GameObject m_prefabContents;
    /// <summary>
    /// Backdrop whose alpha is driven by m_aniBlack, from 0 up to at most 0.5.
    /// </summary>
    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public UIButton m_btnBuyMore;
    public UIButton m_btnClose;
    public UIButton m_btnEquipChange;
    public UIButton m_btnOK;
    public UIButton m_btnToolTip;
    public SpriteRoot m_imgIcon;
    public SpriteRoot m_imgIconOutline;
    public UIScrollList m_list;
    public SpriteText m_textName;
    public GameObject m_goRodOption;
    public SpriteText m_textUpgradeCount;
    /// <summary>
    /// Parent of the three pearl slot buttons. InitPearlSlotUI moves it to local y -2 when the
    /// accessory button is shown and to y 16 when it is not.
    /// </summary>
    public Transform m_tmPearlSlotParent;
    public CommonGradeManager m_gradeManager;
    /// <summary>
    /// Accessory button root. It is also the anchor of the evolution mark proxy that Awake creates.
    /// </summary>
    public Transform m_tmBtnAcc;

    /// <summary>
    /// Rebuilt by every UpdateUI from m_myData. The buy, repair and pearl requests read the UID,
    /// prices and counts from whatever instance is current when they run.
    /// </summary>
    private ShopItemData m_data;
    /// <summary>
    /// UpdateUI sets this to null and then assigns the component of the newly created list item.
    /// SetButtonGray does nothing while it is null.
    /// </summary>
    private PopupShopV7Contents2 m_contents;
    private GameObject m_goIcon;
    /// <summary>
    /// Path of the icon currently loaded. It starts empty, so the first UpdateUI with a non-empty
    /// path always loads an icon; later calls reload only when the path changes.
    /// </summary>
    private string m_strIcon = string.Empty;

    /// <summary>
    /// Starts as TimeAnimation.Empty so that Update can tick it every frame before Show creates the
    /// real animation.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// Like the other delegate fields, this defaults to an empty anonymous method, so it can be
    /// invoked without a null check when no owner has assigned one.
    /// </summary>
    public PopupDelegateClose m_delegateHide = delegate() { };

    // Rod option
    private bool m_bLoadIconAcc = false;
    /// <summary>
    /// Accessory icon object, parented under m_tmBtnAcc once the load completes.
    /// </summary>
    private GameObject m_goIconAcc;
    /// <summary>
    /// Shows the evolution mark on the accessory button. UpdateAccessoryEvolutionMark decides its
    /// visibility each time UpdateMark is called.
    /// </summary>
    private UIMarkProxy m_accMarkProxy;

    /// <summary>
    /// Six rows created once by SetRodOption and reused by later Init calls on the same instance.
    /// </summary>
    private PopupRodOptionItem[] m_arrRodOption;
    /// <summary>
    /// Options parsed from the current m_data by UpdateUI. SetRepairButton and OnToolTip read its
    /// count, and row i of m_arrRodOption shows entry i.
    /// </summary>
    private List<RodOptionValue> m_listRodOption;

    // Pearl slot option
    private List<PopupShopPearlSlotBtn> m_listPearlSlotBtn;

    // Pearl Effect
    private IEffectController[] m_fxPearlEquipControl;
    /// <summary>
    /// Unequip effect controller for each slot. The unequip and change callbacks play it, and
    /// OnClose stops it.
    /// </summary>
    private IEffectController[] m_fxPearlUnequipControl;

    /// <summary>
    /// The battle Init overload handles only Rod, Reel and Line. Any other value falls into its
    /// default branch.
    /// </summary>
    public enum ItemType
    {
        None = -1,
        Rod = 0,
        Reel,
        Line,
        Lure,
        Booster,
    }

    // Friend..
    private UIType m_eUIType = UIType.MyItem;
    /// <summary>
    /// Set only by the battle Init overload. It is the source of the friend socket lists when
    /// m_listSocketInfo is null.
    /// </summary>
    private FishingBattleInfo m_battleData;
    /// <summary>
    /// The item being shown. The battle Init overload builds one from the battle record fields.
    /// </summary>
    private FishingItem m_myData;
    /// <summary>
    /// Filled by the second Init overload. When it is non-null, both friend socket getters return
    /// it instead of reading m_battleData.
    /// </summary>
    private List<EquipSocketItemInfo> m_listSocketInfo;
    /// <summary>
    /// Selects which battle fields the battle Init overload reads.
    /// </summary>
    private ItemType m_eItemType = ItemType.None;

    /// <summary>
    /// Invoked by UpdateUI on every refresh, right after the old content and gray buttons are
    /// dropped.
    /// </summary>
    public PopupDelegateUpdateUI m_delegateUpdateUI = delegate() { };
    public PopupDelegateAction m_delegateEquipChange = delegate() { };
    public PopupDelegateAction m_delegateUpgradeGuide = delegate() { };
    public PopupDelegateAction m_delegateEvolution = delegate() { };

    private UIButton m_btnRepairGray = null;
    private UIButton m_btnRodUpgradeGray = null;
    private UIButton m_btnRodEvolutionGray = null;
    /// <summary>
    /// Last stat upgrade event of type All. Its flour flag can force the accessory evolution mark
    /// to show.
    /// </summary>
    private StatUpgradeEventArgs m_lastStatUpgradeEventArg = null;

    /// <pre>
    /// return camera include Component
    /// </pre>
    public Camera GetCamera()
    {
        // Returns the Camera on this same GameObject. The Init overloads pass the same component
        // to UnityUtil.CheckRenderCamera.
        return this.GetComponent<Camera>();
    }

    /// <pre>
    /// IPopupCamera
    /// </pre>
    public void OnEscape()
    {
        // The escape key behaves exactly like the close button: it plays the close sound, locks
        // input and stops every pearl effect before hiding.
        OnClose();
    }

    // Use this for initialization
    void Awake()
    {
        // Created in Awake so that it exists before any Init. UpdateAccessoryEvolutionMark is
        // registered as the source of the Evolution mark data.
        m_accMarkProxy = new UIMarkProxy(m_tmBtnAcc);
        m_accMarkProxy.SetDelegateUpdateMark(UIMarkProxy.MarkType.Evolution, UpdateAccessoryEvolutionMark);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Ticks the backdrop fade. Before Show assigns a real animation this updates
        // TimeAnimation.Empty.
        m_aniBlack.Update();
    }

    /// <summary>
    /// Builds the Evolution mark for the accessory button at the fixed offset (9, 9, -3) with unit
    /// scale. Without the CriticalDamage tutorial, the mark shows when AccessoryLimitPassInfo is
    /// enabled. With that tutorial, it shows unless StatusInfo reports the limit level. In both
    /// cases, the flour flag from the last event can also turn it on: for example, tutorial present
    /// and limit level reached gives bShow false, but m_bEnoughFlour true still shows the mark.
    /// </summary>
    UIMarkProxyData UpdateAccessoryEvolutionMark()
    {
        UIMarkProxyData data = new UIMarkProxyData();
        data.Type = UIMarkProxy.MarkType.Evolution;
        data.vPos = new Vector3(9f, 9f, -3f);
        data.vScale = new Vector3(1f, 1f, 1f);

        bool bShow = false;
        if (!StatusInfo.IsExistTut(Season2StatusUser.StatType.CriticalDamage))
        {
            if (AccessoryLimitPassInfo.Instance.IsEnable)
            {
                bShow = true;
            }
            else
            {
                bShow = false;
            }
        }
        else
        {
            if (StatusInfo.IsLimitLevel())
            {
                bShow = false;
            }
            else
            {
                bShow = true;
            }
        }

        bool bShowEle = false;
        // Stays false until at least one All-type event has arrived.
        if (m_lastStatUpgradeEventArg != null)
        {
            bShowEle = m_lastStatUpgradeEventArg.m_bEnoughFlour;
        }

        data.bShow = bShow || bShowEle;
        return data;
    }

    /// <summary>
    /// InitPearlSlotUI registers this handler only while the accessory button is shown. Events for
    /// any stat other than All are ignored, so they cannot overwrite the stored flour flag.
    /// </summary>
    private void EnoughFlourEventHandler(object sender, StatUpgradeEventArgs arg)
    {
        if (arg.m_eStatusType != Season2StatusUser.StatType.All)
            return;

        m_lastStatUpgradeEventArg = arg;
        m_accMarkProxy.UpdateMark(UIMarkProxy.MarkType.Evolution);
    }

    private void ClearContentsButtonGray()
    {
        m_btnRepairGray = null;
        m_btnRodUpgradeGray = null;
        m_btnRodEvolutionGray = null;
    }

    private void SetButtonGray(UIButton btn, ref UIButton btn_gray, string msg)
    {
        if (m_contents == null)
        {
            if (D.L)
            {
                Debug.Log("SetButtonGray m_contents is not exists, " + btn.name + ", " + msg);
            }
            btn_gray = null;
            return;
        }

        // The real button is moved to the visible layer first. From here on, visibility between
        // the two is decided only by the active flags below.
        UnityUtil.SetLayerRecursively(btn, UnityLayer.Show_NoInput);

        if (btn_gray == null)
        {
            UIButton btnRepair = m_contents.m_btnRodRepair;
            UIButton btnUpgrade = m_contents.m_btnRodUpgrade;
            UIButton btnEvolution = m_contents.m_btnRodEvolution;
            UIButton btnLockMat = m_contents.m_btnRodMatLock;

            if (btn == btnRepair || btn == btnUpgrade || btn == btnEvolution)
            {
                btn_gray = ButtonGray.CreateButtonRoundRect(btn);
            }
            else if (btn == btnLockMat)
            {
                btn_gray = ButtonGray.CreateButtonRoundRectCloneChild(btn);
            }
            else
            {
                btn_gray = ButtonGray.CreateButtonSameSize(btn);
            }
        }

        if (msg == null)
        {
            btn_gray.gameObject.SetActive(false);
            btn.gameObject.SetActive(true);
        }
        else
        {
            btn.gameObject.SetActive(false);
            btn_gray.gameObject.SetActive(true);

            if (btn.spriteText != null)
            {
                btn_gray.LocalizedText = btn.spriteText.Text;
            }
            ButtonGray.SetMessage(btn_gray, msg);
        }
    }

    /// <summary>
    /// Applies default transitions to the four popup-level buttons only. Content buttons are
    /// recreated in UpdateUI and are not covered here.
    /// </summary>
    void InitDefaultAnimation()
    {
        m_btnBuyMore.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnEquipChange.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnOK.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    /// <summary>
    /// Own-item mode. This overload does not call UpdateUI; Show does that. SetUIType must run
    /// before InitPearlSlotUI, because that method reads m_eUIType both for IsShowAccessory and to
    /// choose each slot's tap delegate.
    /// </summary>
    public void Init(FishingItem data)
    {
        m_myData = data;
        SetUIType(UIType.MyItem);
        UnityUtil.CheckRenderCamera(this, this.GetComponent<Camera>());
        InitDefaultAnimation();

        InitPearlSlotUI();

        SetRodOption();
    }

    /// <summary>
    /// For a friend's item, Close is hidden and Show puts OK on UnityLayer.Show_NoInput, so OK becomes the way
    /// out.
    /// </summary>
    void SetUIType(UIType eType)
    {
        // Stored mode that Show, UpdateUI, InitPearlSlotUI and SetPearlSlotButton branch on.
        m_eUIType = eType;
        if (m_eUIType == UIType.FriendItem)
        {
            UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Hide);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Show_NoInput);
        }
    }

    void SetItemType(ItemType eType)
    {
        m_eItemType = eType;
    }

    /// <summary>
    /// Mode-selectable overload with an optional socket list. m_listSocketInfo is always a new list
    /// after this call, empty when listSocketInfo is null. Friend socket lookups therefore return
    /// it, possibly empty, and never fall back to m_battleData.
    /// </summary>
    public void Init(FishingItem data, BCryptList<EquipSocketItemInfo> listSocketInfo, UIType eType)
    {
        m_myData = data;
        SetUIType(eType);

        m_listSocketInfo = new List<EquipSocketItemInfo>();
        if (listSocketInfo != null)
        {
            // Copies entries one by one into a plain List, so later lookups index a
            // List<EquipSocketItemInfo>.
            foreach (var v in listSocketInfo)
            {
                m_listSocketInfo.Add(v);
            }

            if (D.L)
            {
                Debug.LogError("m_listSocketInfo.Count : " + m_listSocketInfo.Count);
            }
        }

        UnityUtil.CheckRenderCamera(this, this.GetComponent<Camera>());
        InitDefaultAnimation();
        InitPearlSlotUI();
        SetRodOption();    
    }

    /// <summary>
    /// Friend battle mode. It builds m_myData from the battle record for the given slot type and
    /// calls UpdateUI right away; Show then refreshes again.
    /// </summary>
    public void Init(FishingBattleInfo battleData, ItemType eType)
    {
        UnityUtil.CheckRenderCamera(this, this.GetComponent<Camera>());
        m_battleData = battleData;

        SetUIType(UIType.FriendItem);
        SetItemType(eType);

        InitDefaultAnimation();
        InitPearlSlotUI();
        SetRodOption();

        // Defaults for the default branch: no item ID, no attribute, no upgrade and no evolution.
        string id = null;
        string attr = null;
        int up = 0;
        int evo = 0;
        switch (m_eItemType)
        {
            case ItemType.Rod:
                id = m_battleData.rod_id;
                attr = m_battleData.rod_attr;
                up = m_battleData.rod_up;
                evo = m_battleData.rod_evo;
                break;
            case ItemType.Reel:
                id = m_battleData.reel_id;
                attr = m_battleData.reel_attr;
                up = m_battleData.reel_up;
                evo = m_battleData.reel_evo;
                break;
            // Lines carry only an ID in the battle record, so the attribute, upgrade and evolution
            // grade stay empty or zero.
            case ItemType.Line:
                id = m_battleData.line_id;
                attr = null;
                up = 0;
                evo = 0;
                break;
            default:
                DebugUtil.LogError("Unknown type error.");
                break;
        }        

        // A fresh FishingItem with only the ID, attribute, upgrade and evolution grade set from
        // the battle record. UpdateUI creates ShopItemData from this ID.
        m_myData = new FishingItem();
        m_myData.m_strItemID = id;
        m_myData.m_strAttr = attr;
        m_myData.m_iUpgrade = up;
        m_myData.m_iEvoGrade = evo;

        UpdateUI();
    }

    /// <summary>
    /// True only for an own item that is a rod and has the same UID as EquipInfo.currentRodItem,
    /// the rod currently equipped. A friend's item, another rod, or a reel, line, lure or booster
    /// all give false.
    /// </summary>
    bool IsShowAccessory()
    {
        if (m_eUIType != UIType.MyItem)
            return false;

        if (!GameData.IsRod(m_myData.m_strItemID))
            return false;

        FishingItem rod_item = EquipInfo.currentRodItem;
        if (rod_item.m_nItemUID != m_myData.m_nItemUID)
            return false;

        return true;
    }

    /// <summary>
    /// Sets up the accessory button, then the pearl slot buttons. The first call creates three slot
    /// buttons and their effects. Later calls on the same instance only rebind each slot's tap
    /// delegate and text animation, because a later Init may switch between own and friend mode.
    /// </summary>
    void InitPearlSlotUI()
    {
        if (IsShowAccessory())
        {
            m_tmBtnAcc.gameObject.SetActive(true);
            if (!m_bLoadIconAcc)
            {
                m_bLoadIconAcc = true;
                // The icon for the current accessory level is loaded asynchronously. The callback
                // parents it under the accessory button at z -1 with 0.65 scale and resizes it to
                // 24.
                ItemAccData data = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
                ItemLoader.LoadIcon(this, data.m_strIcon, delegate (IconLoadResult result)
                {
                    m_goIconAcc = result.go;
                    if (m_goIconAcc != null)
                    {
                        Transform tm = m_goIconAcc.GetComponent<Transform>();
                        tm.parent = m_tmBtnAcc;
                        tm.localPosition = new Vector3(0f, 0f, -1f);
                        tm.localScale = new Vector3(65f / 100f, 65f / 100f, 1f);
                        UnityUtil.ResizeIcon(m_goIconAcc, 24f);
                    }
                    else
                    {
                        m_bLoadIconAcc = false;
                    }
                }, bFindData: false);
            }

            TransformUtil.LocalPositionY(m_tmPearlSlotParent, -2f);
            // While the accessory button is shown, this subscribes to stat upgrade events and
            // requests a mark refresh. The else branch unsubscribes, so a friend view or an
            // unequipped item gets no events.
            StatusInfo.AddUpgradeEventHandler(this, EnoughFlourEventHandler);
            StatusInfo.UpdateEvolutionMark();
        }
        else
        {
            m_tmBtnAcc.gameObject.SetActive(false);
            TransformUtil.LocalPositionY(m_tmPearlSlotParent, 16f);
            StatusInfo.RemoveUpgradeEventHandler(EnoughFlourEventHandler);
        }

        if (m_listPearlSlotBtn != null)
        {
            // Three is the fixed slot count. It matches the effect arrays and the loop in OnClose.
            const int pearl_slot = 3;
            for (int i = 0; i < pearl_slot; ++i)
            {
                PopupShopPearlSlotBtn PearlSlot = m_listPearlSlotBtn[i];
                if (m_eUIType == UIType.FriendItem)
                {
                    PearlSlot.m_delPearlSlot = new PopupShopPearlSlotBtn.DelegateOnPearlSlot(DelegateOnFriendPearlSlot);
                    PearlSlot.EnableTextAni(false);
                }
                else
                {
                    PearlSlot.m_delPearlSlot = new PopupShopPearlSlotBtn.DelegateOnPearlSlot(DelegateOnPearlSlot);
                    PearlSlot.EnableTextAni(true);
                }
            }
        }
        else
        {
            const int pearl_slot = 3;
            m_listPearlSlotBtn = new List<PopupShopPearlSlotBtn>();

            m_fxPearlEquipControl = new IEffectController[pearl_slot];
            m_fxPearlUnequipControl = new IEffectController[pearl_slot];            

            for (int i = 0; i < pearl_slot; ++i)
            {
                // Each slot button is loaded from Resources, instantiated and parented under
                // m_tmPearlSlotParent.
                UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupShopPearlSlotBtn");
                GameObject goBtn = GameObject.Instantiate(obj) as GameObject;
                goBtn.transform.parent = m_tmPearlSlotParent;
                Transform tmBtn = goBtn.transform;

                PopupShopPearlSlotBtn PearlSlot = goBtn.GetComponent<PopupShopPearlSlotBtn>();
                PearlSlot.m_iSlotIndex = i;

                if (m_eUIType == UIType.FriendItem)
                {
                    PearlSlot.m_delPearlSlot = new PopupShopPearlSlotBtn.DelegateOnPearlSlot(DelegateOnFriendPearlSlot);
                    PearlSlot.EnableTextAni(false);
                }
                else
                {
                    PearlSlot.m_delPearlSlot = new PopupShopPearlSlotBtn.DelegateOnPearlSlot(DelegateOnPearlSlot);
                    PearlSlot.EnableTextAni(true);
                }

                // Stacks the slots downwards, each one background height plus 0.5 below the last.
                // For a background 10 high, the y values are 0, -10.5 and -21.
                float height = PearlSlot.m_btnBG.height + 0.5f;
                Vector3 vPos = tmBtn.localPosition;
                vPos.y = -height * i;
                vPos.x = vPos.z = 0f;
                tmBtn.localPosition = vPos;

                m_listPearlSlotBtn.Add(PearlSlot);
                // Hidden until SetPearlSlotButton decides which slots the item actually has.
                UnityUtil.SetLayerRecursively(goBtn, UnityLayer.Hide);

                // Equip and unequip effects are attached to each slot at z -5 in front of the
                // button and stored by slot index.
                m_fxPearlEquipControl[i] = EffectManager.GetController(tmBtn, "PearlEquip", new Vector3(0f, 0f, -5f), null);
                m_fxPearlUnequipControl[i] = EffectManager.GetController(tmBtn, "PearlUnequip", new Vector3(0f, 0f, -5f), null);
            }
        }
    }

    /// <summary>
    /// On the first call, clones six option rows from the m_goRodOption template beside it, at x
    /// -24 and 7 units apart. A template at y Y gives rows at Y, Y-7 and so on down to Y-35. Later
    /// calls reset and hide the existing rows. The template itself is deactivated at the end, so
    /// only clones are ever seen.
    /// </summary>
    void SetRodOption()
    {
        if (m_arrRodOption == null)
        {
            const int max_option = 6;
            m_arrRodOption = new PopupRodOptionItem[max_option];
        }

        for (int i = 0; i < m_arrRodOption.Length; ++i)
        {
            if (m_arrRodOption[i] != null)
            {
                m_arrRodOption[i].Reset();
                m_arrRodOption[i].Show(false);
            }
            else
            {
                GameObject goOptionItem = GameObject.Instantiate(m_goRodOption);
                m_arrRodOption[i] = new PopupRodOptionItem(goOptionItem, i, false);
                m_arrRodOption[i].m_tm.parent = m_goRodOption.transform.parent;
                m_arrRodOption[i].Show(false);

                Vector3 vPos = m_goRodOption.transform.localPosition;
                vPos.x = -24;
                vPos.y -= i * 7;
                goOptionItem.transform.localPosition = vPos;
            }
        }

        m_goRodOption.SetActive(false);
    }

    /// <summary>
    /// In friend mode, OK is the only visible action button. In own mode, OK is hidden and buy-more
    /// is aligned vertically with equip change; UpdateUI sets their horizontal placement. The
    /// content is rebuilt before activation, and ShowAfter handles the animated entrance.
    /// </summary>
    public void Show()
    {
        UnityUtil.SetButtonScript(this);
        if (D.L)
        {
            Debug.Log("show" + m_eUIType);
        }
        if (m_eUIType == UIType.FriendItem)
        {
            m_btnOK.LocalizedText = "#ButtonOK";
            UnityUtil.SetLayerRecursively(m_btnOK, UnityLayer.Show_NoInput);
            UnityUtil.SetLayerRecursively(m_btnEquipChange, UnityLayer.Hide);
            UnityUtil.SetLayerRecursively(m_btnBuyMore, UnityLayer.Hide);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnOK, UnityLayer.Hide);
            m_btnEquipChange.LocalizedText = "#ButtonEquipChange";

            Vector3 vPos = m_btnBuyMore.transform.localPosition;
            vPos.y = m_btnEquipChange.transform.localPosition.y;
            m_btnBuyMore.transform.localPosition = vPos;
        }
        // Over 0.2 seconds, v from 0 to 1 maps to a backdrop alpha from 0 to 0.5. At BeginShow the
        // backdrop is enlarged to 1.1 times full size and recentered. At EndHide it is
        // deactivated.
        m_aniBlack = new TimeAnimation(0.2f, (float v, TimeAnimation.Ani ani) =>
        {
            m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
            if (ani == TimeAnimation.Ani.BeginShow)
            {
                UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
                m_imgBlack.gameObject.SetActive(true);
                Vector3 vPos = m_imgBlack.transform.localPosition;
                vPos.x = vPos.y = 0f;
                m_imgBlack.transform.localPosition = vPos;
            }
            else if (ani == TimeAnimation.Ani.EndHide)
            {
                m_imgBlack.gameObject.SetActive(false);
            }
        });
        // Starts the backdrop fully hidden, so ShowAfter's Show(true) fades it in from zero.
        m_aniBlack.HideJust();

        // Runs before the object is activated, so the content, icon and buttons are set when the
        // panel starts to appear.
        UpdateUI();

        gameObject.SetActive(true);
        StartCoroutine(ShowAfter());
    }

    /// <summary>
    /// Stops the equip and unequip effects of all three slots. The effect arrays exist because
    /// every Init overload calls InitPearlSlotUI, which creates them on its first run.
    /// </summary>
    void OnClose()
    {
        SoundManager.Instance.PlayXButtonSound();
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnClose");
        }

        for (int i = 0; i < 3; i++)
        {
            m_fxPearlEquipControl[i].Stop();
            m_fxPearlUnequipControl[i].Stop();
        }

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Opens a purchase confirmation for m_data's buy count and name. Gold and cash prices are set
    /// only when they are nonzero. Close hides the confirmation, and each buy button sends a
    /// request in its own currency.
    /// </summary>
    void OnBuyMore()
    {
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnBuyMore");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        ShopItemData data = m_data;
        bool is_cash = data.m_iCashPrice != 0;
        bool is_gold = data.m_iGoldPrice != 0;

        PopupShopBuyCamera popupBuy = PopupShopBuyCamera.Instantiate();
        popupBuy.TitleName = "#BuyMoreButton";
        popupBuy.ItemID = data.m_strItemID;
        popupBuy.Grade = data.m_iGrade;
        popupBuy.m_textCount.Text = string.Format("x{0}", data.m_iBuyCount);
        popupBuy.ContentsText = Localization.Get("#S7_BuyItemQuestion", data.m_strName, ShopInfo.GetGradeColorStrOnBright(data.m_iGrade));
        if (is_gold)
        {
            popupBuy.GoldPrice = data.m_iGoldPrice;
        }

        if (is_cash)
        {
            popupBuy.CashPrice = data.m_iCashPrice;
        }

        // The confirmation's hide callback does nothing; results are handled in SendBuyPacket.
        popupBuy.m_delegateHide = delegate(PopupShopBuyCamera a) { };
        popupBuy.m_delegateCommand = delegate(PopupShopBuyCamera.ButtonType b)
        {
            if (b == PopupShopBuyCamera.ButtonType.Close)
            {
                popupBuy.Hide();
            }
            else if (b == PopupShopBuyCamera.ButtonType.BuyCash)
            {
                SendBuyPacket(popupBuy, true);
            }
            else if (b == PopupShopBuyCamera.ButtonType.BuyGold)
            {
                SendBuyPacket(popupBuy, false);
            }
        };
        popupBuy.Show();
    }

    /// <summary>
    /// The owner's delegate performs the equip change. This popup only starts hiding afterwards.
    /// OnUpgrade and OnEvolution follow the same pattern with their own delegates.
    /// </summary>
    void OnEquipChange()
    {
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnEquipChange");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        m_delegateEquipChange();
        StartCoroutine(HideAfter());
    }

    void OnUpgrade()
    {
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnUpgrade");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        m_delegateUpgradeGuide();
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Asks for confirmation of a gold repair that costs m_iTotalRepairGoldPrice. Any command other
    /// than BuyGold simply closes the confirmation.
    /// </summary>
    void OnRepair()
    {
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnRepair");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        ShopItemData data = m_data;
        PopupShopBuyCamera popup = PopupShopBuyCamera.Instantiate();
        popup.ItemID = data.m_strItemID;
        popup.Grade = data.m_iGrade;
        popup.TitleName = "#S7_Repair";
        popup.ContentsText = ShopInfo.GetGradeColorStr(data.m_iGrade) + data.m_strName + "\n[#C8C8C8]" + Localization.Get("#Repair_Question", data.m_iTotalRepairGoldPrice);
        popup.GoldPrice = data.m_iTotalRepairGoldPrice;
        popup.m_delegateCommand = delegate(PopupShopBuyCamera.ButtonType b)
        {
            if (b == PopupShopBuyCamera.ButtonType.BuyGold)
            {
                SendRepair(popup);
            }
            else
            {
                popup.Hide();
            }
        };
        popup.Show();
    }

    void OnEvolution()
    {
        PluginManager.LockInputTimer(0.5f);
        if (D.L)
        {
            Debug.Log("OnUpgrade");
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        m_delegateEvolution();
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Sends a REPAIR_ROD request with the item count set to the maximum duration and the total
    /// repair price in gold. If gold is short, the gold offer is shown; any other failure shows the
    /// protocol error. In both failure cases the confirmation stays open. On success it plays a
    /// sound, refreshes the popup and closes the confirmation.
    /// </summary>
    void SendRepair(PopupShopBuyCamera popup)
    {
        FishingReqBuyCashItem data = new FishingReqBuyCashItem();
        data.m_nItemUID = m_data.m_nItemUID;
        data.m_iItemCount = m_data.m_iMaxDuration;
        data.m_iGoldPrice = m_data.m_iTotalRepairGoldPrice;
        data.m_strAction = "REPAIR_ROD";

        string sendMessage = "#S7_Repair";
        string failMessage = null;
        PhpManager.DelegatePacketCancel cancelFunc = delegate()
        {

        };
        PhpManager.Instance.SendRequestBuyCashItem(failMessage, sendMessage, cancelFunc, data, delegate(FishingResBuyCashItem res)
            {
                if (res.IsReturnFail)
                {
                    if (res.IsReturn(PacketResult.NOT_ENOUGH_GOLD))
                    {
                        Popup_BuyFail_NotEnoughGold();
                    }
                    else
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                    }
                    return;
                }
                else
                {
                    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
                    UpdateUI();
                    popup.Hide();
                }
            });
    }

    /// <summary>
    /// Only the chosen currency carries a price. For example, cash chosen with prices of 30 cash
    /// and 500 gold sends cash 30 and gold 0. The item count is m_iBuyCount.
    /// </summary>
    void SendBuyPacket(PopupShopBuyCamera popupBuy, bool is_cash)
    {
        ShopItemData data = m_data;
        long item_uid = data.m_nItemUID;

        bool is_gold = !is_cash;
        FishingReqBuyCashItem req = new FishingReqBuyCashItem();
        req.m_iCashPrice = is_gold ? 0 : data.m_iCashPrice;
        req.m_iGoldPrice = is_gold ? data.m_iGoldPrice : 0;
        req.m_strAction = "BUY_ITEM";
        req.m_nItemUID = item_uid;
        req.m_strItemID = data.m_strItemID;
        req.m_iItemCount = data.m_iBuyCount;

        string sendMessage = "#S7_BuyCashTitle";
        string failMessage = null;
        PhpManager.DelegatePacketCancel cancelFunc = delegate()
        {
        };
        PhpManager.Instance.SendRequestBuyCashItem(sendMessage, failMessage, cancelFunc, req, delegate(FishingResBuyCashItem res)
            {
                // When cash or gold is short, the buy popup stays open behind the offer popup. Any
                // other failure closes it before the error is shown.
                if (res.IsReturnFail)
                {
                    if (res.IsReturn(PacketResult.NOT_ENOUGH_CASH))
                    {
                        Popup_BuyFail_NotEnoughCash();
                    }
                    else if (res.IsReturn(PacketResult.NOT_ENOUGH_GOLD))
                    {
                        Popup_BuyFail_NotEnoughGold();
                    }
                    else
                    {
                        popupBuy.Hide();
                        PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
                    }
                    return;
                }
                
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
                // Adds one purchase pack to the local owned count for lures and lines. Other
                // categories are not adjusted here.
                if(GameData.IsLure(data.m_strItemID))
                {
                    ItemBaitData bait_data = GameData.GetItemLure(data.m_strItemID);
                    data.m_iHaveCount += bait_data.m_iCount;
                }
                else if(GameData.IsLine(data.m_strItemID))
                {
                    ItemLineData line_data = GameData.GetItemLine(data.m_strItemID);
                    data.m_iHaveCount += line_data.m_iCount;
                }
                
                popupBuy.Hide();
                UpdateUI();
                PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#BuyComplete");
            });
    }

    /// <summary>
    /// Central refresh. It rebuilds m_data from m_myData, drops the content and its gray buttons,
    /// and notifies the owner. It then recreates the single scroll list item at 0.9 scale and fills
    /// the icon, name, upgrade text, grade and option rows. Last it applies mode-specific buttons,
    /// which need the new m_contents to exist.
    /// </summary>
    void UpdateUI()
    {
        m_data = ShopItemData.Create(m_myData.m_strItemID);
        m_data.UpdateMyItem(m_myData);
        m_contents = null;

        ClearContentsButtonGray();
        m_delegateUpdateUI();

        bool is_lure = m_data.m_category == Category.Lure;
        bool is_line = m_data.m_category == Category.Line;
        bool is_cash = m_data.m_iCashPrice != 0;
        bool is_gold = m_data.m_iGoldPrice != 0;
        // Clears the previous content item so the list always holds exactly one.
        m_list.ClearList( true );
        m_list.positionItemsImmediately = false;

        IUIListObject item = m_list.CreateItem( m_prefabContents );
        item.transform.localScale = Vector3.one * 0.9f;
        m_contents = item.gameObject.GetComponent<PopupShopV7Contents2>();

        // Moves the content's empty-state text to y 0 before the list positions its items.
        Vector3 localpos = m_contents.m_textEmpty.transform.localPosition;
        localpos.y = 0f;
        m_contents.m_textEmpty.transform.localPosition = localpos;
        m_list.PositionItems();
        if (m_eUIType == UIType.FriendItem)
        {
            m_contents.SetShowDurationCount(false);
        }
        else
        {
            m_contents.SetShowDurationCount(true);
        }
        m_contents.SetParentListSize(m_list.viewableArea);
        // Fills the content from m_data in the MyKit box; the list camera is updated afterwards to
        // match.
        m_contents.Set(m_data, Box.MyKit);
        m_list.UpdateCamera();

        List<SpriteText> list = new List<SpriteText>();
        
        // Rows fill in option order, and rows past the option count are hidden. With 2 options,
        // rows 0 and 1 are set and animated while rows 2 to 5 are hidden. SetRepairButton then
        // shows the tooltip button for a rod or reel.
        m_listRodOption = GameData.ParsingRodOption(m_data.m_strRodOption);
        for(int i = 0; i < m_arrRodOption.Length; ++i)
        {
            if (i < m_listRodOption.Count)
            {
                m_arrRodOption[i].Set(m_listRodOption[i], this);
                m_arrRodOption[i].Show(true);
                m_arrRodOption[i].PlayReady();
                m_arrRodOption[i].Play(1f);

                list.Add(m_arrRodOption[i].m_text);
            }
            else
            {
                m_arrRodOption[i].Show(false);
            }
        }

        // All shown option texts are resized together for one line, starting from the first row's
        // character size, so they end up at a matching size.
        if (list.Count > 0)
        {
            SpriteText[] arr = list.ToArray();
            float fontsize = list[0].characterSize;
            Localization.ResizeToSinglelineLocalizeText(arr, fontsize);
        }

        // A different icon path drops the old icon from the panel, destroys it and cancels pending
        // loads for this component before loading the new one. This keeps an earlier load from
        // attaching its icon afterwards.
        if (m_strIcon != m_data.m_strIconPath)
        {
            if (m_goIcon != null)
            {
                UnityUtil.RemoveSubjectOnParentPanel(m_goIcon);
                UnityUtil.DestroyIcon(m_goIcon);
                m_goIcon = null;
            }
            m_strIcon = m_data.m_strIconPath;
            ItemLoader.CancelLoadIcon(this);
            ItemLoader.LoadIcon(this, m_data.m_strItemID, delegate (IconLoadResult result)
            {
                m_goIcon = result.go;
                if (m_goIcon != null)
                {
                    // The loaded icon is parented under m_imgIcon at z -0.5 and 0.75 scale, put on
                    // the Show_Input layer and resized to 24.
                    m_goIcon.transform.parent = m_imgIcon.transform;
                    m_goIcon.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                    m_goIcon.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
                    m_goIcon.layer = UnityLayer.Show_Input;
                    UnityUtil.ResizeIcon(m_goIcon, 24f);

                    // When the maker value is 2, a maker logo prefab is added as a child of the
                    // icon at (-5, -9, -0.2). If it cannot be loaded, only a debug log is written.
                    if (m_data.m_iMaker == 2)
                    {
                        UnityEngine.Object objMaker = Resources.Load("UI/Common/Maker_DAIWA");
                        if (objMaker != null)
                        {
                            GameObject goMaker = GameObject.Instantiate(objMaker) as GameObject;
                            goMaker.transform.parent = m_goIcon.transform;
                            goMaker.transform.localPosition = new Vector3(-5f, -9f, -0.2f);
                            goMaker.transform.localScale = Vector3.one;
                            goMaker.layer = UnityLayer.Show_Input;
                        }
                        else
                        {
                            if (D.L)
                            {
                                Debug.LogError("DAIWA Logo Load Fail!");
                            }
                        }
                    }

                    m_goIcon.SetActive(true);

                    // The icon is registered with the parent panel here, and UpdateUI removes it
                    // again before destroying it.
                    UnityUtil.AddSubjectOnParentPanel(m_goIcon);
                }
            }, bFindData: true);
        }
        else
        {
            // With the same path, the existing icon is reactivated, since HideAfter deactivates it
            // on every close.
            GameObjectUtil.SmartActive(m_goIcon, true);
        }

        m_textUpgradeCount.gameObject.SetActive(true);
        m_textUpgradeCount.OutlineLineColor = Color.black;
        m_textUpgradeCount.OutlineTextColor = Color.white;
        // Shows the upgrade as "+N" only when it is positive: 3 gives "+3", while 0 clears the
        // text.
        if (m_data.m_iUpgrade > 0)
        {
            m_textUpgradeCount.Text = string.Format("+{0}", m_data.m_iUpgrade);
        }
        else
        {
            m_textUpgradeCount.Text = string.Empty;
        }

        m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor(m_data.m_iGrade);

        Localization.ResizeToSinglelineText(m_textName, Localization.Get(m_data.m_strName));

        // A friend's item hides repair and upgrade through their layer and registers the grade
        // display with the panel. It also fills the pearl slots read-only and hides the tooltip
        // button.
        if (m_eUIType == UIType.FriendItem)
        {            
            UnityUtil.SetLayerRecursively(m_contents.m_btnRodRepair, UnityLayer.Hide);
            UnityUtil.SetLayerRecursively(m_contents.m_btnRodUpgrade, UnityLayer.Hide);

            m_gradeManager.SetGrade(m_data.m_strItemID, m_data.m_iGrade);
            m_panel.AddSubject(m_gradeManager.gameObject);

            SetPearlSlotButton();
            UnityUtil.SetLayerRecursively(m_btnToolTip, UnityLayer.Hide);
        }
        else
        {
            // Buy-more appears only for lures and lines that have a gold or cash price and are
            // consumable. For example, a consumable line with a gold price shows it, labelled with
            // the buy count; a rod never shows it.
            bool is_show_buymore = false;
            if (is_lure || is_line)
            {
                is_show_buymore = (is_gold || is_cash) && m_data.m_bConsumable;
                if (is_show_buymore)
                {
                    UnityUtil.SetLayerRecursively(m_btnBuyMore, UnityLayer.Show_NoInput);
                    m_btnBuyMore.LocalizedText = Localization.Get("#S7_BuyMore", m_data.m_iBuyCount);
                }
                else
                {
                    UnityUtil.SetLayerRecursively(m_btnBuyMore, UnityLayer.Hide);
                }
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_btnBuyMore, UnityLayer.Hide);
            }

            // equipchange
            Vector3 vLocalPos = m_btnEquipChange.transform.localPosition;
            // Reads back the layer set just above. When buy-more is on UnityLayer.Show_NoInput, equip change
            // moves 23 units left to sit beside it; otherwise it is centered at x 0.
            if (m_btnBuyMore.gameObject.layer == UnityLayer.Show_NoInput)
            {
                vLocalPos.x = -23f;
            }
            else
            {
                vLocalPos.x = 0f;
            }
            m_btnEquipChange.transform.localPosition = vLocalPos;

            m_gradeManager.SetGrade(m_data.m_strItemID, m_data.m_iGrade);

            SetPearlSlotButton();
            SetRepairButton();
            SetUpgradeButton();
            SetEvolutionButton();
        }

        m_list.UpdateCamera();

        // The evolution mark is refreshed only while the accessory button is shown.
        if (IsShowAccessory())
        {
            m_accMarkProxy.UpdateMark(UIMarkProxy.MarkType.Evolution);
        }
    }

    /// <summary>
    /// Own mode reads the item again from UserInfo by UID. The number of slots shown is the item's
    /// socket slot count. A slot UID of 0 marks an empty slot; otherwise the pearl is looked up by
    /// socket item UID, and a missing match shows the slot as empty. For example, slot UIDs [0, X]
    /// with a listed pearl X give slot 0 empty, slot 1 with that pearl and slot 2 hidden.
    /// </summary>
    void SetPearlSlotButton()
    {
        UnityUtil.SetLayerRecursively(m_tmPearlSlotParent, UnityLayer.Show_NoInput);
        if (m_eUIType == UIType.MyItem)
        {
            FishingItem data = UserInfo.Instance.GetItem(m_data.m_nItemUID);
            for (int i = 0; i < m_listPearlSlotBtn.Count; ++i)
            {
                if (i < data.m_listSocketSlotInfo.Count)
                {
                    UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[i].gameObject, UnityLayer.Show_NoInput);

                    FishingUID UID = data.m_listSocketSlotInfo[i];
                    if (UID.m_nUID == 0)
                    {
                        m_listPearlSlotBtn[i].SetPearlInfo(null);
                        continue;
                    }
                    else
                    {
                        bool bFind = false;
                        for (int j = 0; j < data.m_listSocketItemInfo.Count; ++j)
                        {
                            var info = data.m_listSocketItemInfo[j];
                            if (info.m_nSocketItemUID == UID.m_nUID)
                            {
                                bFind = true;
                                m_listPearlSlotBtn[i].SetPearlInfo(info, m_eUIType);
                                break;
                            }
                        }

                        if (!bFind)
                        {
                            m_listPearlSlotBtn[i].SetPearlInfo(null);
                        }
                    }
                }
                else
                {
                    UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[i].gameObject, UnityLayer.Hide);
                }
            }

            // When the tutorial instance exists and the item has at least one slot, the tutorial
            // is pointed at the first slot button.
            if (PearlBasicTutorial.Instance != null &&
                data.m_listSocketSlotInfo.Count > 0)
            {
                PearlBasicTutorial.Instance.SetState(PearlBasicTutState.PearlSlot, m_listPearlSlotBtn[0].transform);
            }
        }
        else // friend
        {
            // Friend mode shows m_data.m_iSocket slots and fills them by position from the friend
            // socket list. An item that is neither rod nor reel keeps an empty list, so every
            // shown slot appears empty.
            bool bRod = GameData.IsRod(m_myData.m_strItemID);
            bool bReel = GameData.IsReel(m_myData.m_strItemID);

            List<EquipSocketItemInfo> listInfo = new List<EquipSocketItemInfo>();
            if (bRod)
            {
                listInfo = GetFriendRodSocketInfo();
            }
            else if (bReel)
            {
                listInfo = GetFriendReelSocketInfo();
            }

            for (int i = 0; i < m_listPearlSlotBtn.Count; ++i)
            {
                if(i < m_data.m_iSocket)
                {
                    UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[i].gameObject, UnityLayer.Show_NoInput);
                    // A null list, or one shorter than the socket count, leaves the extra slots
                    // shown as empty.
                    if(listInfo != null && i < listInfo.Count)
                    {
                        m_listPearlSlotBtn[i].SetPearlInfo(listInfo[i], m_eUIType);
                    }
                    else
                    {
                        m_listPearlSlotBtn[i].SetPearlInfo(null);
                    }
                }
                else
                {
                    UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[i].gameObject, UnityLayer.Hide);
                }
            }
        }
    }

    /// <summary>
    /// The list passed to Init takes precedence. Otherwise entries are built from the battle
    /// record's parallel rod socket lists at the same index. The attribute and grade lists must
    /// therefore be at least as long as the ID list. With no battle data this returns null, and the
    /// caller shows empty slots.
    /// </summary>
    List<EquipSocketItemInfo> GetFriendRodSocketInfo()
    {
        if (m_listSocketInfo != null)
        {
            return m_listSocketInfo;
        }

        if (m_battleData == null)
            return null;

        List < EquipSocketItemInfo > listInfo = new List<EquipSocketItemInfo>();
        for (int i = 0; i < m_battleData.listRodSocketId.Count; ++i)
        {
            EquipSocketItemInfo info = new EquipSocketItemInfo();
            info.m_strItemID = m_battleData.listRodSocketId[i];
            info.m_strAttr = m_battleData.listRodSocketAttr[i];
            info.m_iGrade = m_battleData.listRodSocketGrade[i];
            listInfo.Add(info);
        }
        return listInfo;
    }

    /// <summary>
    /// Same as the rod version, but reads the reel socket ID, attribute and grade lists.
    /// </summary>
    List<EquipSocketItemInfo> GetFriendReelSocketInfo()
    {
        if (m_listSocketInfo != null)
        {
            return m_listSocketInfo;
        }
        
        List<EquipSocketItemInfo> listInfo = new List<EquipSocketItemInfo>();
        for (int i = 0; i < m_battleData.listReelSocketId.Count; ++i)
        {
            EquipSocketItemInfo info = new EquipSocketItemInfo();
            info.m_strItemID = m_battleData.listReelSocketId[i];
            info.m_strAttr = m_battleData.listReelSocketAttr[i];
            info.m_iGrade = m_battleData.listReelSocketGrade[i];
            listInfo.Add(info);
        }
        return listInfo;
    }

    /// <summary>
    /// Applies only to rods and reels. The tooltip button is shown when the item has options, and
    /// the label depends on whether the item is repairable. The gray reasons are checked in order:
    /// not consumable, then not repairable, then duration already at or above the maximum. For
    /// example, 100 of 100 duration grays the button with the full message. Only a repairable,
    /// consumable, damaged item keeps the real button.
    /// </summary>
    void SetRepairButton()
    {
        var Category = m_data.m_category;
        bool is_rod = Category.Rod == Category;
        bool is_reel = Category.Reel == Category;

        UIButton btn = m_contents.m_btnRodRepair;
        btn.scriptWithMethodToInvoke = this;

        if (is_rod || is_reel)
        {
            if (m_listRodOption.Count > 0)
            {
                UnityUtil.SetLayerRecursively(m_btnToolTip, UnityLayer.Show_NoInput);
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_btnToolTip, UnityLayer.Hide);
            }
            btn.LocalizedText = m_data.m_bRepairable ? "#S7_RepairShort" : "#S7_RepairDisable";

            if (!m_data.m_bConsumable)
            {
                SetButtonGray(btn, ref m_btnRepairGray, "#S7_Repair_Gray_Indestructible");
            }
            else if (!m_data.m_bRepairable)
            {
                SetButtonGray(btn, ref m_btnRepairGray, "#S7_Repair_Unable");
            }
            else if (m_data.m_iDuration >= m_data.m_iMaxDuration)
            {
                SetButtonGray(btn, ref m_btnRepairGray, "#S7_Repair_Gray_Full");
            }
            else
            {
                SetButtonGray(btn, ref m_btnRepairGray, null);
            }
        }
        else
        {
            btn.gameObject.SetActive(false);
            if (m_btnRepairGray != null)
            {
                m_btnRepairGray.gameObject.SetActive(false);
            }

            UnityUtil.SetLayerRecursively(m_btnToolTip, UnityLayer.Hide);
        }
    }

    /// <summary>
    /// Checks whether the next level, current plus one, is allowed. During the InGameEquip tutorial
    /// the button is grayed before that check matters. When the next level is not allowed, level 0
    /// gives the unable message and a higher level gives the max message. For example, upgrade 5
    /// with level 6 not allowed shows max.
    /// </summary>
    void SetUpgradeButton()
    {
        var Category = m_data.m_category;
        bool is_rod = Category.Rod == Category;
        bool is_reel = Category.Reel == Category;

        UIButton btn = m_contents.m_btnRodUpgrade;
        btn.scriptWithMethodToInvoke = this;

        if (is_rod || is_reel)
        {
            btn.LocalizedText = "#S7_Upgrade";

            bool bCanUpgrade = GameData.CanUpgrade(m_data.m_strItemID, m_data.m_iUpgrade + 1);
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(btn, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Tutorial");
            }
            else if (!bCanUpgrade)
            {
                if (m_data.m_iUpgrade == 0)
                {
                    SetButtonGray(btn, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Unable");
                }
                else
                {
                    SetButtonGray(btn, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Max");
                }
            }
            else
            {
                SetButtonGray(btn, ref m_btnRodUpgradeGray, null);
            }
        }
        else
        {
            btn.gameObject.SetActive(false);
            if (m_btnRodUpgradeGray != null)
            {
                m_btnRodUpgradeGray.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// During the InGameEquip tutorial the button is grayed first. If evolution is not possible, a
    /// grade of 6 or more shows the max message and any lower grade shows the unable message.
    /// Unlike the repair and upgrade buttons, the click target is set only for rods and reels.
    /// </summary>
    void SetEvolutionButton()
    {
        var Category = m_data.m_category;
        bool is_rod = Category.Rod == Category;
        bool is_reel = Category.Reel == Category;

        UIButton btn = m_contents.m_btnRodEvolution;

        if (is_rod || is_reel)
        {
            btn.LocalizedText = "#Evolution";
            btn.scriptWithMethodToInvoke = this;

            bool bCanEvolution = GameData.CanEvolution(m_data.m_strItemID);
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(btn, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Tutorial");
            }
            else if (!bCanEvolution)
            {
                if (D.L)
                {
                    Debug.LogError("m_iGrade=" + m_data.m_iGrade);
                }
                if (m_data.m_iGrade >= 6)
                {
                    SetButtonGray(btn, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Max");
                }
                else
                {
                    SetButtonGray(btn, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Unable");
                }
            }
            else
            {
                SetButtonGray(btn, ref m_btnRodEvolutionGray, null);
            }
        }
        else
        {
            btn.gameObject.SetActive(false);
            if (m_btnRodEvolutionGray != null)
            {
                m_btnRodEvolutionGray.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Registers with PopupCameraManager, then waits one frame so the backdrop fade starts after
    /// activation. It waits out the backdrop fade before bringing the panel in with a sound. The
    /// repair button fade runs only when that button is on the Show_Input layer.
    /// </summary>
    IEnumerator ShowAfter()
    {
        PopupCameraManager.Push(this, GetType().ToString());
        yield return null;
        m_aniBlack.Show(true);
        yield return new WaitForSeconds(m_aniBlack.Max);

        m_panel.gameObject.SetActive(true);
        m_panel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        if (m_contents.m_btnRodRepair.gameObject.layer == UnityLayer.Show_Input)
        {
            TimeHolder timer = new TimeHolder(PanelAnimationTime + 0.01f);
            do
            {
                timer.Update();

                Color col = m_contents.m_btnRodRepair.Color;
                // The alpha follows the timer ratio at half strength: a ratio of 0.5 gives 0.25,
                // and the fade ends at 0.5 for both the button and its text.
                col.a = timer.Ratio * 0.5f;
                m_contents.m_btnRodRepair.Color = col;

                col = m_contents.m_btnRodRepair.spriteText.Color;
                col.a = timer.Ratio * 0.5f;
                m_contents.m_btnRodRepair.spriteText.Color = col;

                yield return null;
            } while (timer.IsLive);
        }
    }

    /// <summary>
    /// Waits a frame, then hides the slot icons, the upgrade text and the item icon before
    /// dismissing the panel. After the panel animation the panel is parked at (0, 200, 30) and
    /// deactivated, the popup is popped and the backdrop fades out. The owner's hide delegate runs
    /// before the final wait, and the whole object is deactivated last.
    /// </summary>
    IEnumerator HideAfter()
    {
        yield return null;

        for (int i = 0; i < m_listPearlSlotBtn.Count; ++i)
        {
            m_listPearlSlotBtn[i].HideIcon();
        }

        m_textUpgradeCount.gameObject.SetActive(false);
        if (m_goIcon != null)
        {
            m_goIcon.SetActive(false);
        }
        m_panel.Dismiss();
        yield return new WaitForSeconds(PanelAnimationTime);

        m_panel.transform.localPosition = new Vector3(0f, 200f, 30f);
        m_panel.gameObject.SetActive(false);
        PopupCameraManager.Pop(this);
        m_aniBlack.Show(false);
        m_delegateHide();
        yield return new WaitForSeconds(m_aniBlack.Max);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// If the gold shop is enabled, offers a yes or no choice; either answer closes it, and yes
    /// opens the gold shop. Otherwise only a simple message is shown.
    /// </summary>
    void Popup_BuyFail_NotEnoughGold()
    {
        if (PopupCashV2Camera.EnableGoldShop)
        {
            PopupCamera popupFail = PopupCamera.Instantiate();
            popupFail.m_delegateHide = delegate(PopupCamera a) { };
            popupFail.m_delegateCommand = delegate(PopupCamera popup, bool yes)
            {
                popupFail.Hide();
                if (yes)
                {
                    PopupCashV2Camera popupgold = PopupCashV2Camera.InstantiateGoldShop();
                    popupgold.m_delegateClose = delegate() { };
                    popupgold.Show();
                }
            };
            popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
            popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
            popupFail.Show();
        }
        else
        {
            PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
        }
    }

    /// <summary>
    /// Hides the offer popup, and opens the in-app cash shop only on yes.
    /// </summary>
    void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
    {
        popup.Hide();
        if (yes)
        {
            GameData.PoupShowInAppCashShop(null);
        }
    }

    void Popup_BuyFail_NotEnoughCash()
    {
        PopupCamera popupFail = PopupCamera.Instantiate();
        popupFail.m_delegateHide = delegate(PopupCamera a) { };
        popupFail.m_delegateCommand = new PopupCamera.DelegateCommand(DelegatePopupGetMoreCash);
        popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
        popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
        popupFail.Show();
    }

    /// <summary>
    /// Builds one tooltip entry per option: the row's text in a highlight color, then a new line
    /// with the description localized from the option key. Entries are separated by new lines. Row
    /// i is read for option i because UpdateUI fills the rows in the same order.
    /// </summary>
    void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string sztooltip = string.Empty;
        string option = string.Empty;
        for (int i = 0;i < m_listRodOption.Count; ++i)
        {
            if(i > 0)
            {
                sztooltip += "\n";
            }

            PopupRodOptionItem ROp = m_arrRodOption[i];
            option = Localization.Get("#S7_Tooltip_Option_" + ROp.Key);
            sztooltip += "[#3fd4ff]" + m_arrRodOption[i].m_text.Text + "[#ffffff]" + "\n " + option;
        }

        GParticleCamera.ShowToolTip(sztooltip, m_btnToolTip.transform, TextAnchor.LowerRight);
    }

    void OnTapAccessory()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        InGameSceneManager.Instance.DelegateInGameEquipEvent(EQUIP_UI_EVENT.TapAccessory);
    }

    /// <summary>
    /// Friend slots are view-only. An empty slot does nothing, and a filled one opens a pearl info
    /// popup.
    /// </summary>
    void DelegateOnFriendPearlSlot(EquipSocketItemInfo info, int iSlotIndex)
    {
        if (D.L)
        {
            Debug.Log("DelegateOnFriendPearlSlot");
        }

        if (info == null)
        {
            return;
        }
        PopupPearlInfoCamera popup = PopupPearlInfoCamera.Instantiate();
        popup.Show(info);
    }

    /// <summary>
    /// Opens the pearl equip popup for this slot and handles its commands with the slot index.
    /// Equip sends a socket equip request. Unequip and change send paid SOCKET_CLEAR and
    /// SOCKET_SWAP requests with the prices from the popup. Evolution refreshes the whole view, and
    /// sell refreshes only the pearl popup. The slots are refreshed again whenever the pearl popup
    /// hides.
    /// </summary>
    void DelegateOnPearlSlot(EquipSocketItemInfo info, int iSlotIndex)
    {
        if (D.L)
        {
            Debug.Log("DelegateOnPearlSlot  " + iSlotIndex);
        }

        PopupPearlEquipV2Camera popup = PopupPearlEquipV2Camera.Instantiate();
        popup.Init(info);
        popup.m_delCommand = delegate(PopupPearlEquipCommandType command, PopupPearlEquipCommandData data)
        {
            if (command == PopupPearlEquipCommandType.Equip)
            {
                FishingReqSocketEquip req = new FishingReqSocketEquip();
                req.m_nSocketItemID = data.pearlData.m_nSocketItemUID;
                req.m_nTargetItemID = m_data.m_nItemUID;
                req.m_strSocketItemID = m_data.m_strItemID;
                req.m_iSlotIndex = iSlotIndex;
                PhpManager.Instance.SendRequest(req, delegate(FishingResSocketEquip res)
                {
                    if (res.IsReturnFail)
                    {
                        if (D.L)
                        {
                            Debug.Log("FishingResSocketEquip Return Fail. " + res.m_iReturnCode);
                        }
                        // An equip failure is only logged, and the pearl popup stays open.
                        return;
                    }

                    // On success the slots are refreshed from UserInfo, the pearl popup is hidden
                    // and the equip effect plays at this slot.
                    SetPearlSlotButton();
                    popup.Hide();
                    m_fxPearlEquipControl[iSlotIndex].Play();
                });
            }
            else if (command == PopupPearlEquipCommandType.Unequip)
            {
                FishingReqBuyCashItem req = new FishingReqBuyCashItem();
                req.m_strItemID = m_data.m_strItemID;
                req.m_strAction = "SOCKET_CLEAR";
                req.m_nItemUID = m_data.m_nItemUID;
                req.m_nUseItemUID = data.pearlData.m_nSocketItemUID;
                req.m_iCashPrice = data.cashPrice;
                req.m_iGoldPrice = data.goldPrice;
                req.m_iSlotIndex = iSlotIndex;

                string sendMessage = "#PopupPearl_ButtonUnequip";
                string failMessage = null;
                PhpManager.DelegatePacketCancel cancelFunc = delegate()
                {

                };
                // Shortages of cash or gold open the matching offer popup; other failures show the
                // protocol error. In every failure case the pearl popup stays open.
                PhpManager.Instance.SendRequestBuyCashItem(sendMessage, failMessage, cancelFunc, req, delegate(FishingResBuyCashItem res)
                {
                    if (res.IsReturnFail)
                    {
                        if (res.IsReturn(PacketResult.NOT_ENOUGH_CASH))
                        {
                            Popup_BuyFail_NotEnoughCash();
                        }
                        else if (res.IsReturn(PacketResult.NOT_ENOUGH_GOLD))
                        {
                            Popup_BuyFail_NotEnoughGold();
                        }
                        else
                        {
                            PopupCamera.ShowProtocolErrorMsg(res);
                        }
                        return;
                    }

                    PluginManager.LockInputTimer(0.5f);
                    if (D.L)
                    {
                        Debug.Log("Buy Success: " + req.m_strAction);
                    }

                    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
                    SetPearlSlotButton();

                    popup.Hide();
                    m_fxPearlUnequipControl[iSlotIndex].Play();
                });
            }
            else if (command == PopupPearlEquipCommandType.Evolution)
            {
                UpdateUI();
            }
            else if (command == PopupPearlEquipCommandType.Sell)
            {
                FishingReqSellSocketItem req = new FishingReqSellSocketItem();
                req.m_nSocketItemUID = data.pearlData.m_nSocketItemUID;
                PhpManager.Instance.SendRequest(req, delegate(FishingResSellSocketItem res)
                {
                    if (res.IsReturnFail)
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                        return; 
                    }

                    // After a successful sale only the pearl popup refreshes. The slots are
                    // refreshed later by the popup's hide callback.
                    popup.RefreshUI();
                });
            }
            else if (command == PopupPearlEquipCommandType.Change)
            {
                FishingReqBuyCashItem req = new FishingReqBuyCashItem();
                req.m_strItemID = m_data.m_strItemID;
                req.m_strAction = "SOCKET_SWAP";
                req.m_nItemUID = m_data.m_nItemUID;
                req.m_nUseItemUID = data.pearlData.m_nSocketItemUID;
                req.m_nEquipItemUID = data.changeData.m_nSocketItemUID;
                req.m_iCashPrice = data.cashPrice;
                req.m_iGoldPrice = data.goldPrice;
                req.m_iSlotIndex = iSlotIndex;

                string sendMessage = "#PopupPearl_ButtonChange";
                string failMessage = null;
                PhpManager.DelegatePacketCancel cancelFunc = delegate()
                {

                };
                PhpManager.Instance.SendRequestBuyCashItem(sendMessage, failMessage, cancelFunc, req, delegate(FishingResBuyCashItem res)
                {
                    if (res.IsReturnFail)
                    {
                        if (res.IsReturn(PacketResult.NOT_ENOUGH_CASH))
                        {
                            Popup_BuyFail_NotEnoughCash();
                        }
                        else if (res.IsReturn(PacketResult.NOT_ENOUGH_GOLD))
                        {
                            Popup_BuyFail_NotEnoughGold();
                        }
                        else
                        {
                            PopupCamera.ShowProtocolErrorMsg(res);
                        }
                        return;
                    }

                    PluginManager.LockInputTimer(0.5f);
                    if (D.L)
                    {
                        Debug.Log("Buy Success: " + req.m_strAction);
                    }

                    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
                    SetPearlSlotButton();

                    popup.Hide();
                    m_fxPearlUnequipControl[iSlotIndex].Play();
                });
            }
        };
        popup.m_delHide = delegate()
        {
            SetPearlSlotButton();
        };
        popup.Show();
    }

    /// <summary>
    /// Takes the prefab from ObjectPool and puts it on the Show_NoInput layer. If the component is
    /// missing, the object is destroyed and null is returned, so callers must check for null.
    /// </summary>
    public static PopupEquipDetailCamera Instantiate()
    {
        GameObject go = ObjectPool.Instantiate("UI/PopupPanel/PopupEquipDetailCamera");
        UnityUtil.SetLayerRecursively(go, UnityLayer.Show_NoInput);
        PopupEquipDetailCamera script = go.GetComponent<PopupEquipDetailCamera>();
        if (null == script)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupEquipDetailCamera) -> GetComponent<PopupEquipDetailCamera>() fail");
            }
            Object.Destroy(go);
            return null;
        }
        return script;
    }


    /// <summary>
    /// Identical to Instantiate, except that it passes "friendInfo" as an extra first argument to
    /// ObjectPool.Instantiate.
    /// </summary>
    public static PopupEquipDetailCamera InstantiateForBattle()
    {
        GameObject go = ObjectPool.Instantiate("friendInfo", "UI/PopupPanel/PopupEquipDetailCamera");
        UnityUtil.SetLayerRecursively(go, UnityLayer.Show_NoInput);
        PopupEquipDetailCamera script = go.GetComponent<PopupEquipDetailCamera>();
        if (null == script)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupEquipDetailCamera) -> GetComponent<PopupEquipDetailCamera>() fail");
            }
            Object.Destroy(go);
            return null;
        }
        return script;
    }

    void OnDestroy()
    {
        // Cancels icon loads registered under this component, the same key UpdateUI cancels before
        // it loads a new icon.
        ItemLoader.CancelLoadIcon(this);
    }
}
