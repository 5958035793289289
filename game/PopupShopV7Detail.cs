/*
 * Drives the item detail panel of a shop popup. Awake builds the fixed parts once: three pearl
 * slot buttons, six rod option rows and the effect controllers for each slot. InitUI sizes and
 * places the panel from the camera's bottom-right background. UpdateUI rebuilds the content row
 * for m_data and m_box, and for each action button chooses between shown, hidden, or a gray copy
 * carrying a message. Button handlers lock input briefly and forward a ShopEvent carrying m_data
 * to PopupShopV7Camera. Pearl slot taps open an equip popup whose commands send server requests
 * and then call UpdateUI again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupShopV7Detail : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake. InitUI uses it to move the whole panel, keeping the panel's own z while
    /// changing x and y.
    /// </summary>
    [HideInInspector]
    public Transform m_tm;
    /// <summary>
    /// Prefab instantiated into m_list as the single content row on every UpdateUI. Its root must
    /// carry PopupShopV7Contents2, because UpdateUI reads that component and its buttons without a
    /// null check.
    /// </summary>
    public GameObject m_prefabContents;

    public UIScrollList m_list;

    /// <summary>
    /// InitUI moves these corner and bottom anchors to the edges of m_imgDetailBG, so anything
    /// parented to them follows the background's computed size.
    /// </summary>
    public Transform m_tmTopLeft;
    public Transform m_tmTopRight;
    public Transform m_tmBottom;
    public Transform m_tmDetailIcon;

    public SpriteRoot m_imgTab;
    public SpriteText m_textTab;

    public SpriteRoot m_imgDetailBG;
    public SpriteRoot m_imgDetailBlackBG;
    public SpriteText m_textDetailTitle;
    public SpriteText m_textDetailBuyOption;
    public UIButton m_btnClose;
    public UIButton m_btnBuyMore;
    public SpriteRoot m_imgIcon;
    /// <summary>
    /// On every UpdateUI, each outline sprite is recolored from the item grade and moved to the
    /// Popup2 layer.
    /// </summary>
    public SpriteRoot[] m_imgIconOutline;

    public UIButton m_btnEquip;

    public UIButton m_btnCash;
    public UIButton m_btnGold;
    public UIButton m_btnPoint;
    public UIButton m_btnRecommendGuild;
    /// <summary>
    /// Gray overlays for the guild point, gold and gacha buttons. UpdateUI and UpdateGuildItemBtn
    /// show or hide them by changing their layer, not by SetActive.
    /// </summary>
    public SpriteRoot m_imgPointGray;
    public SpriteRoot m_imgGoldGray;
    public UIButton m_btnGacha;
    public SpriteRoot m_imgGachaGray;

    public UIButton m_btnEquipAlready;
    public UIButton m_btnToolTip;

    
    public UIButton m_btnSell;

    public UIButton m_btnResetRodOption;
    public UIButton m_btnDisassembleEquipment;


    public Transform m_tmPearlSlotParent;
    public SpriteRoot m_imgRodOptionBG;
    /// <summary>
    /// Scroll list holding the six rod option rows. Awake clones m_goRodOption into it, and InitUI
    /// sets its viewable area to 95% of m_imgRodOptionBG.
    /// </summary>
    public UIScrollList m_sclRodOption;
    public GameObject m_goRodOption;
    /// <summary>
    /// Receives the item id and grade from SetStarGrade on each UpdateUI.
    /// </summary>
    public CommonGradeManager m_gradeManager;


    private Box m_box2;
    /// <summary>
    /// Every write of the box kind passes through this one setter, which may log the new value
    /// before storing it in m_box2. UpdateUI, UpdateBGColor and the socket and button logic all
    /// branch on it, so it must be set before UpdateUI.
    /// </summary>
    [HideInInspector]
    public Box m_box
    {
        get
        {
            return this.m_box2;
        }
        set
        {
            if (D.L)
            {
                Debug.LogError("m_box2:" + value);
            }
            this.m_box2 = value;
        }
    }

    [HideInInspector]
    public Category m_category;
    /// <summary>
    /// Item currently shown. UpdateUI does nothing while it is null, and every button handler
    /// passes it to PopupShopV7Camera as the event payload.
    /// </summary>
    public ShopItemData m_data;

    /// <summary>
    /// SetIcon returns early when this equals m_data.m_strIconPath, which skips destroying and
    /// reloading the icon.
    /// </summary>
    private string m_strIcon = string.Empty;
    /// <summary>
    /// Icon instance loaded by SetIcon and parented under m_imgIcon. The previous instance is
    /// removed from its panel and destroyed before a new load starts.
    /// </summary>
    private GameObject m_goIcon;
    /// <summary>
    /// Component of the list row created in UpdateUI. It is nulled at the start of UpdateUI and
    /// reassigned once the new row exists. SetButtonGray, UpdateDiffText and UpdateQuestMark read
    /// its buttons and texts.
    /// </summary>
    private PopupShopV7Contents2 m_contents;    
    /// <summary>
    /// Six option rows created once in Awake. UpdateUI fills the first m_listRodOption.Count of
    /// them and hides the rest.
    /// </summary>
    private PopupRodOptionItem[] m_arrRodOption;
    /// <summary>
    /// Options parsed from m_data.m_strRodOption during UpdateUI. OnToolTip reads this list later,
    /// so the tooltip reflects the last update.
    /// </summary>
    private List<RodOptionValue> m_listRodOption;
    /// <summary>
    /// Character size of the first option row, captured in Awake. UpdateUI passes it to
    /// ResizeToSinglelineLocalizeText as the base size for the visible option texts.
    /// </summary>
    private float m_fRodOptionTxtSize = 0f;

    /// <summary>
    /// Three pearl slot buttons built in Awake. The list index equals the slot index given to each
    /// button and is also used to index the effect arrays.
    /// </summary>
    private List<PopupShopPearlSlotBtn> m_listPearlSlotBtn;

    public GameObject m_goImgMatLock;
    
    /// <summary>
    /// One equip and one unequip effect per pearl slot, indexed like m_listPearlSlotBtn. UpdateUI
    /// and OnClose stop all of them, and server callbacks in DelegateOnPearlSlot play the one for
    /// the affected slot.
    /// </summary>
    private IEffectController[] m_fxPearlEquipControl;
    private IEffectController[] m_fxPearlUnequipControl;

    public ParticleSystem m_ptcLockEffect;
    public ParticleSystem[] m_ptcUnlockEffect;

    // Evolution: New Mark Object
    private GameObject m_objNewMarkEvolution;
    /// <summary>
    /// New mark placed on the material lock button while its tutorial is incomplete. UpdateUI turns
    /// it on or off along with the lock button's state.
    /// </summary>
    private GameObject m_objNewMarkLock;

    private UIButton m_btnRepairGray;
    private UIButton m_btnRodUpgradeGray;
    private UIButton m_btnRodEvolutionGray;
    private UIButton m_btnRodMatLockGray;
    private UIButton m_btnSellGray;
    private UIButton m_btnDisassembleEquipmentGray;
    private UIButton m_btnResetRodOptionGrey;
    /// <summary>
    /// Price shown on the guild point button, set by SetGuildPointBtn. It holds the discount price
    /// when m_data.m_bEvent is true and the normal point price otherwise. Only the getter is
    /// public.
    /// </summary>
    private int m_iGuildPoint;
    public int GuildPoint
    {
        get
        {
            return m_iGuildPoint;
        }
    }

    /// <summary>
    /// UpdateUI calls this right after nulling m_contents and before clearing the old row from
    /// m_list. Only the four contents-row gray references are reset; the sell, disassemble and
    /// reset-option grays survive.
    /// </summary>
    private void ClearContentsButtonGray()
    {
        m_btnRepairGray = null;
        m_btnRodUpgradeGray = null;
        m_btnRodEvolutionGray = null;
        m_btnRodMatLockGray = null;
    }

    /// <summary>
    /// Shows either the original button or its gray copy. A null msg activates the original and
    /// deactivates the gray. Any other msg hides the original and shows the gray, using the
    /// original's caption and msg as its message. The gray copy is created on first need and stored
    /// through the ref, so later calls reuse it. When m_contents is null the method only clears the
    /// ref and leaves both buttons untouched.
    /// </summary>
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

        if (D.L)
        {
            Debug.Log("SetButtonGray: " + btn.name + ", " + msg);
        }

        // The original is put on the visible popup layer on every call, so only the SetActive
        // calls below decide which of the pair appears.
        UnityUtil.SetLayerRecursively(btn, (int)UILayers.kLayerNGUIPopup3);

        if (btn_gray == null)
        {
            UIButton original_repair = m_contents.m_btnRodRepair;
            UIButton original_upgrade = m_contents.m_btnRodUpgrade;
            UIButton original_evolution = m_contents.m_btnRodEvolution;
            UIButton original_matlock = m_contents.m_btnRodMatLock;
            // The gray variant depends on which contents-row button is wrapped. Repair, upgrade
            // and evolution get a round-rect copy, and the material lock button gets a round-rect
            // copy that clones its children. Every other button gets a same-size copy.
            if (
                btn == original_repair ||
                btn == original_upgrade ||
                btn == original_evolution)
            {
                btn_gray = ButtonGray.CreateButtonRoundRect(btn);
            }
            else if (btn == original_matlock)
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
            // Copies the original caption so the gray copy reads the same as the button it
            // replaces.
            if (btn.spriteText != null)
            {
                btn_gray.LocalizedText = btn.spriteText.Text;
            }
            ButtonGray.SetMessage(btn_gray, msg);
        }
    }

    /// <summary>
    /// Builds the parts that never change: pearl slot buttons, option rows and effect controllers.
    /// UpdateUI, UpdateSocketUI and OnClose loop over exactly three slots, so the slot count here
    /// must stay in step with them.
    /// </summary>
    private void Awake()
    {
        m_tm = this.transform;

        m_btnClose.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnBuyMore.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnGold.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnCash.Transitions = UnityUtil.DefaultButtonAnimation();

        m_btnEquip.Transitions = UnityUtil.DefaultButtonAnimation();

        m_listPearlSlotBtn = new List<PopupShopPearlSlotBtn>();
        // Slots stack downward from the parent at y = -(button height + 0.5) * index. With a
        // button height of 10, the slots sit at 0, -10.5 and -21.
        for (int iSlotIndex = 0; iSlotIndex < 3; ++iSlotIndex)
        {
            Object objPopupPrefab = Resources.Load("UI/PopupPanel/PopupShopPearlSlotBtn");
            GameObject goPearlSlot = Instantiate(objPopupPrefab) as GameObject;
            goPearlSlot.transform.parent = m_tmPearlSlotParent;

            Transform tmPearlSlot = goPearlSlot.transform;

            PopupShopPearlSlotBtn script = goPearlSlot.GetComponent<PopupShopPearlSlotBtn>();
            // The slot calls back into DelegateOnPearlSlot with its own index, which later selects
            // the effect controller to play.
            script.m_delPearlSlot = this.DelegateOnPearlSlot;
            script.m_iSlotIndex = iSlotIndex;
            float fMargin = script.m_btnBG.height + 0.5f;

            Vector3 vPearlSlotLocalPos = tmPearlSlot.localPosition;
            vPearlSlotLocalPos.y = -fMargin * (iSlotIndex + 0);
            vPearlSlotLocalPos.x = vPearlSlotLocalPos.z = 0f;
            tmPearlSlot.localPosition = vPearlSlotLocalPos;

            this.m_listPearlSlotBtn.Add(script);

            // Slots start on the Popup4 layer. UpdateSocketUI moves a slot to Popup3 only for rod
            // or reel items that have a socket at that index.
            UnityUtil.SetLayerRecursively(goPearlSlot, (int)UILayers.kLayerNGUIPopup4);
        }

        m_btnSell.Transitions = UnityUtil.DefaultButtonAnimation();

        m_btnResetRodOption.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnDisassembleEquipment.Transitions = UnityUtil.DefaultButtonAnimation();

        m_btnGacha.Transitions = UnityUtil.DefaultButtonAnimation();

        m_arrRodOption = new PopupRodOptionItem[6];
        for (int ii = 0; ii < m_arrRodOption.Length; ++ii)
        {
            // Rows are created from the m_goRodOption template through the scroll list and stay
            // hidden until UpdateUI fills them.
            IUIListObject item = m_sclRodOption.CreateItem(m_goRodOption);
            GameObject goRodOption = item.gameObject;
            m_arrRodOption[ii] = new PopupRodOptionItem(goRodOption, ii, false);
            m_arrRodOption[ii].Show(false);
        }
        // Read from row 0 before the template is deactivated. This is the base size later used to
        // fit option texts on one line.
        m_fRodOptionTxtSize = m_arrRodOption[0].m_text.characterSize;
        m_goRodOption.SetActive(false);

        // Controllers are attached to the slot transforms with a z offset of -5 and stay stopped
        // until a pearl command succeeds.
        m_fxPearlEquipControl = new IEffectController[3];
        m_fxPearlUnequipControl = new IEffectController[3];
        
        for (int ii = 0; ii < 3; ++ii)
        {
            m_fxPearlEquipControl[ii] = EffectManager.GetController(m_listPearlSlotBtn[ii].transform, "PearlEquip", new Vector3(0f, 0f, -5f), null);
            m_fxPearlUnequipControl[ii] = EffectManager.GetController(m_listPearlSlotBtn[ii].transform, "PearlUnequip", new Vector3(0f, 0f, -5f), null);
        }

        // UpdateUI makes the same call again after adding its new contents row.
        UnityUtil.SetButtonScript(this);
    }

    /// <summary>
    /// Lays out the panel from the geometry of PopupShopV7Camera.Instance, so that instance must
    /// exist and Awake must have run, since m_tm is used. All sizes derive from m_imgBottomBGRight.
    /// The panel, inner background, corner anchors, option area, reset and disassemble buttons and
    /// content list are set in that order, each step reading widths set by the earlier ones.
    /// </summary>
    public void InitUI()
    {
        PopupShopV7Camera popup = PopupShopV7Camera.Instance;

        float fBGY = popup.m_imgBottomBGRight.height;

        Vector3 v = m_tmDetailIcon.transform.localPosition;
        // Once the in-game tutorial has ended, the detail icon is moved to z -20; otherwise its z
        // is left as is.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            v.z = -20f;
        }
        m_tmDetailIcon.transform.localPosition = v;

        v = popup.m_imgUpgradeEmpty.transform.position;
        // The camera's upgrade-empty image gets a world z one unit below the detail icon's world
        // z.
        v.z = m_tmDetailIcon.transform.position.z - 1f;
        popup.m_imgUpgradeEmpty.transform.position = v;

        // The panel is placed one background height below and half a background width right of the
        // bottom-right background. With that background at (100, 50), width 80 and height 40, the
        // panel moves to (140, 10) and keeps its own z.
        v = popup.m_imgBottomBGRight.transform.position;
        v.y -= fBGY;
        v.x += popup.m_imgBottomBGRight.width * 0.5f;
        v.z = m_tm.position.z;
        m_tm.position = v;

        m_imgDetailBlackBG.SetSize(popup.m_imgBottomBGRight.width, popup.m_imgBottomBGRight.height);
        // The inner background is 2 units narrower and 1 unit shorter than the black one behind
        // it, leaving a thin black edge.
        m_imgDetailBG.SetSize(popup.m_imgBottomBGRight.width - 2f, popup.m_imgBottomBGRight.height - 1f);
        v.x = 0; 
        // Centers vertically at half the background height minus 0.5; a height of 40 gives y 19.5,
        // at z -30.
        v.y = fBGY * 0.5f - 0.5f; 
        v.z = -30f;
        m_imgDetailBG.transform.localPosition = v;

        // The top-left and top-right anchors go to the upper corners of the inner background, and
        // the bottom anchor to the middle of its lower edge.
        v.x = -m_imgDetailBG.width * 0.5f;
        v.y = m_imgDetailBG.height * 0.5f;
        v.z = -31f;
        m_tmTopLeft.localPosition = v;
        v.x = m_imgDetailBG.width * 0.5f;
        v.y = m_imgDetailBG.height * 0.5f;
        v.z = 0f;
        m_tmTopRight.localPosition = v;

        v.x = 0;
        v.y = -m_imgDetailBG.height * 0.5f;
        v.z = 0f;
        m_tmBottom.localPosition = v;

        // The option background fills the width to the right of the icon: detail width minus icon
        // width.
        m_imgRodOptionBG.SetWidth(m_imgDetailBG.width - m_imgIcon.width);

        m_btnToolTip.scriptWithMethodToInvoke = this;
        v = m_btnToolTip.transform.localPosition;
        // The tooltip button sits 6 units inside the right end of the option background and calls
        // methods on this component.
        v.x = m_imgRodOptionBG.width - 6f;
        m_btnToolTip.transform.localPosition = v;

        // The option list shows 95% of the option background in each direction, and UpdateCamera
        // applies the new area.
        m_sclRodOption.viewableArea.x = m_imgRodOptionBG.width * 0.95f;
        m_sclRodOption.viewableArea.y = m_imgRodOptionBG.height * 0.95f;

        m_sclRodOption.UpdateCamera();

        v = m_sclRodOption.transform.localPosition;
        v.x = m_imgRodOptionBG.width * 0.5f;
        m_sclRodOption.transform.localPosition = v;

        m_btnResetRodOption.LocalizedText = "#S7_Reset_RodOption";
        // The width is divided by the parent's x scale so the drawn width is 45% of the option
        // background. A background 60 wide with parent scale 0.5 gives SetWidth(54), which is
        // drawn as 27.
        m_btnResetRodOption.SetWidth(m_imgRodOptionBG.width * 0.45f / m_btnResetRodOption.transform.parent.localScale.x);

        m_btnDisassembleEquipment.LocalizedText = "#EquipDisAssemble";
        m_btnDisassembleEquipment.SetWidth(m_btnResetRodOption.width);

        // All three components replace the template position, so only the computed x, y and z are
        // used. x is a quarter of the way into the option background. y is below its bottom by
        // half the scaled button height plus 1.5.
        v = m_goRodOption.transform.localPosition;
        v.x = m_imgRodOptionBG.transform.localPosition.x + m_imgRodOptionBG.width * 0.25f;
        v.y = m_imgRodOptionBG.transform.localPosition.y - m_imgRodOptionBG.height - m_btnResetRodOption.height * 0.5f * m_btnResetRodOption.transform.parent.localScale.y - 1.5f;
        v.z = -2f;

        m_btnResetRodOption.transform.parent.localPosition = v;
        // The disassemble parent goes a further half background width plus 1 to the right, about
        // three quarters across, beside the reset button.
        v.x += m_imgRodOptionBG.width * 0.5f + 1f;
        m_btnDisassembleEquipment.transform.parent.localPosition = v;

        // The content list fills the area right of the icon and takes the detail height minus 37.4
        // units.
        m_list.viewableArea.x = m_imgDetailBG.width - m_imgIcon.width;
        m_list.viewableArea.y = m_imgDetailBG.height - 37.4f;
        v = m_list.transform.localPosition;
        // The list center is placed so the list's left edge starts at the icon's right edge, minus
        // 1. An icon at x 0 with width 20 and a list width of 60 give x = 0 + 10 + 30 - 1 = 39.
        v.x = m_imgIcon.transform.localPosition.x + (m_imgIcon.width * 0.5f) + (m_list.viewableArea.x * 0.5f) - 1f;
        v.y = -(m_imgDetailBG.height * 0.5f) + 3.5f;
        m_list.transform.localPosition = v;

        m_list.UpdateCamera();
    }

    /// <summary>
    /// Refreshes the limited tag, then replaces the icon when the icon path has changed. The new
    /// icon arrives through an ItemLoader callback registered under this component, and OnDestroy
    /// cancels such loads.
    /// </summary>
    private void SetIcon()
    {
        {
            // The limited tag is updated before the early return below, so it follows m_data even
            // when the icon is reused.
            bool bIsLimited = LimitedItemInfo.IsShopItem(m_data.m_strItemID, ShopPanel.s_box);
            m_imgTab.gameObject.SetActive(bIsLimited);
            if (bIsLimited)
            {
                m_imgTab.Color = ShopInfo.colorTagRed;
                m_textTab.characterSize = 4f;
                m_textTab.maxWidth = 12f;
                m_textTab.LocalizedText = "#S7_Limited";
                m_textTab.ResizeByLineCount(1);
            }
        }

        if (m_strIcon == m_data.m_strIconPath)
        {
            return;
        }

        if (m_goIcon != null)
        {
            UnityUtil.RemoveSubjectOnParentPanel(m_goIcon);
            UnityUtil.DestroyIcon(m_goIcon);
            m_goIcon = null;
        }

        ItemLoader.LoadIcon(this, m_data.m_strItemID, delegate(IconLoadResult result)
        {
            // A failed load leaves m_goIcon null, because the old icon was already destroyed
            // before the request.
            if (result.go == null)
            {
                return;
            }

            m_goIcon = result.go;

            m_goIcon.transform.parent = m_imgIcon.transform;

            m_goIcon.transform.localPosition = new Vector3(0.1f, 0.1f, -0.5f);
            m_goIcon.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            m_goIcon.layer = (int)UILayers.kLayerNGUIPopup2;

            // The icon is scaled down, placed on Popup2 and resized to 24 units before it is
            // registered with its parent panel.
            UnityUtil.ResizeIcon(m_goIcon, 24f);
            UnityUtil.AddSubjectOnParentPanel(m_goIcon);

            // A maker value of 2 adds a maker logo prefab as a child of the icon. If the prefab is
            // missing, only an error is logged.
            if (m_data.m_iMaker == 2)
            {
                UnityEngine.Object objMakerPrefab = Resources.Load("UI/Common/Maker_DAIWA");
                if (objMakerPrefab != null)
                {
                    GameObject goMaker = Instantiate(objMakerPrefab) as GameObject;
                    goMaker.transform.parent = m_goIcon.transform;
                    goMaker.transform.localPosition = new Vector3(-4.739189f, -9f, -0.2f);
                    goMaker.transform.localScale = Vector3.one;
                    goMaker.layer = (int)UILayers.kLayerNGUIPopup2;

                    UnityUtil.AddSubjectOnParentPanel(goMaker);
                }
                else
                {
                    if (D.L)
                    {
                        Debug.LogError("DAIWA Logo Load Fail!");
                    }
                }
            }
        }, true);
    }

    /// <summary>
    /// Box kinds other than MyKit, Shop and GuildShop leave the previous color in place.
    /// </summary>
    private void UpdateBGColor()
    {
        if (m_box == Box.MyKit)
        {
            m_imgDetailBG.Color = ShopInfo.colorBagBG;
        }
        else if (m_box == Box.Shop)
        {
            m_imgDetailBG.Color = ShopInfo.colorShopBG;
        }
        else if (m_box == Box.GuildShop)
        {
            m_imgDetailBG.Color = ShopInfo.colorGuildShopBG;
        }
    }

    /// <summary>
    /// Returns "+" for a gain and an empty string otherwise, because a negative value already
    /// prints its own minus sign. The out color is one tag for gains, another for losses, and empty
    /// for zero.
    /// </summary>
    private string GetDiffTextSign(float fDelta, out string strColor)
    {
        string strSign = string.Empty;
        if (fDelta > 0f)
        {
            strSign = "+";
            strColor = "[#68fe3f]";
        }
        else if (fDelta < 0f)
        {
            strColor = "[#fc1919]";
        }
        else
        {
            strColor = string.Empty;
        }

        return strSign;
    }

    /// <summary>
    /// Compares the shown item's abilities with the player's current ones; each delta is
    /// GetAbilityInfoShowNow minus GetAbilityInfoMe. The colored text goes to
    /// m_contents.m_textDiff[0] and the plain text to m_textDiff[1]. Categories other than rod,
    /// reel, lure and line, or a missing ability info, write empty strings to both. It needs
    /// m_contents, so UpdateUI calls it after the row exists.
    /// </summary>
    private void UpdateDiffText()
    {
        // This variable collects the full colored display text, not just a sign.
        string strSign = string.Empty;
        string strValue = string.Empty;
        string strValue2 = string.Empty;
        string strColor = string.Empty;
        EquipAbilityInfo si = null;
        EquipAbilityInfo sh = null;
        switch (m_data.m_category)
        {
            case Category.Rod:
            case Category.Reel:
            case Category.Lure:
            case Category.Line:
                {
                    si = PopupShopV7Camera.Instance.GetAbilityInfoMe();
                    sh = PopupShopV7Camera.Instance.GetAbilityInfoShowNow();
                }
                break;
            default:
                break;
        }

        if (si != null && sh != null)
        {
            if (m_data.m_category == Category.Rod)
            {
                // The n0 format rounds the delta and adds group separators. A BaseRodDamage of 120
                // against 100 gives "+20", and a delta of 1234.6 would show as "+1,235".
                float fDiff = (sh.BaseRodDamage - si.BaseRodDamage);
                if (fDiff != 0f)
                {
                    string strSignDamage = GetDiffTextSign(fDiff, out strColor);
                    strValue = string.Format("{0}{1:n0}", strSignDamage, fDiff);
                    strValue2 = strValue;
                    strSign += string.Format("{0}{1}", strColor, strValue);
                }
            }
            else if (m_data.m_category == Category.Reel)
            {
                float fDiff = (sh.BaseReelDamage - si.BaseReelDamage);
                if (fDiff != 0f)
                {
                    string strSignDamage = GetDiffTextSign(fDiff, out strColor);
                    strValue = string.Format("{0}{1:n0}", strSignDamage, fDiff);
                    strValue2 = strValue;
                    strSign += string.Format("{0}{1}", strColor, strValue);
                }
            }
            else if (m_data.m_category == Category.Line)
            {
                // Tension is shown as a percentage with up to three decimals, so a delta of 0.05
                // becomes "+5%".
                float fDiffTension = (sh.BaseLineTension - si.BaseLineTension);
                string strReceivePower = string.Empty;
                if (fDiffTension != 0f)
                {
                    strReceivePower = GetDiffTextSign(fDiffTension, out strColor);

                    strValue = string.Format("{0}{1:0.###}%", strReceivePower, fDiffTension * 100);
                    strSign += string.Format("{0}{1}", strColor, strValue);
                    strValue2 += strValue;
                }

                // The newline is added even when tension is unchanged, so the line length always
                // lands on the second line of both texts.
                strSign += "\n";
                strValue2 += "\n";

                float fDiffLength = (sh.BaseLineLength - si.BaseLineLength);
                // The length text is formatted before the zero check but appended only for a
                // nonzero delta.
                string strLineLength = Localization.GetLengthOfLineDistanceInt(fDiffLength, true);
                if (fDiffLength != 0f)
                {
                    strReceivePower = GetDiffTextSign(fDiffLength, out strColor);
                    strValue = string.Format("{0}{1}", strReceivePower, strLineLength);
                    strValue2 += strValue;
                    strSign += string.Format("{0}{1}", strColor, strValue);
                }
            }
            else if (m_data.m_category == Category.Lure)
            {
                // Fish size and rarity deltas are printed as percent values with at most one
                // decimal, so a delta of 2.5 shows as "+2.5%". As with line, the newline between
                // them is always added.
                float fDiffFishSize = (sh.BaseFishSize - si.BaseFishSize);
                string strReceivePower = string.Empty;
                if (fDiffFishSize != 0f)
                {
                    strReceivePower = GetDiffTextSign(fDiffFishSize, out strColor);

                    strValue = string.Format("{0}{1:0.#}%", strReceivePower, fDiffFishSize);
                    strSign += string.Format("{0}{1}", strColor, strValue);
                    strValue2 += strValue;
                }

                strSign += "\n";
                strValue2 += "\n";

                float fDiffFishRare = (sh.BaseFishRare - si.BaseFishRare);
                if (fDiffFishRare != 0f)
                {
                    strReceivePower = GetDiffTextSign(fDiffFishRare, out strColor);
                    strValue = string.Format("{0}{1:0.#}%", strReceivePower, fDiffFishRare);
                    strValue2 += strValue;
                    strSign += string.Format("{0}{1}", strColor, strValue);
                }
            }
        }

        m_contents.m_textDiff[0].LocalizedText = strSign;
        m_contents.m_textDiff[1].LocalizedText = strValue2;
    }

    /// <summary>
    /// Rebuilds the panel for m_data and m_box. It recreates the content row, then sets the icon,
    /// diff text, title and grade. For each action button it then chooses between shown, hidden, or
    /// gray with a message. Rod and reel items in MyKit get the most controls, while the shop and
    /// guild shop mostly show prices. Pearl command callbacks and the guild popup call it again
    /// after changes.
    /// </summary>
    public void UpdateUI()
    {
        if (m_data == null)
        {
            return;
        }

        // ClearList is about to discard the old row, so references into it, and the gray copies
        // made for its buttons, are dropped first.
        m_contents = null;
        ClearContentsButtonGray();
        m_list.ClearList(true);

        gameObject.SetActive(true);
        // Stops any pearl effect from the previous item. Callbacks that play an effect do so after
        // calling this method, otherwise this stop would cancel it.
        for (int ii = 0; ii < 3; ++ii)
        {
            m_fxPearlEquipControl[ii].Stop();
            m_fxPearlUnequipControl[ii].Stop();
        }

        

        // The rod, reel, lure and line flags come from the item id, while UpdateDiffText and
        // UpdateSocketUI use m_data.m_category.
        bool bRod = GameData.IsRod(m_data.m_strItemID);
        bool bReel = GameData.IsReel(m_data.m_strItemID);
        bool bLure = GameData.IsLure(m_data.m_strItemID);
        bool bLine = GameData.IsLine(m_data.m_strItemID);
        bool bIsEquiped = UserInfo.Instance.IsEquip(m_data.m_nItemUID);
        bool bIsCash = m_data.m_iCashPrice > 0;
        bool bIsGold = m_data.m_iGoldPrice > 0;
        bool bIsBooster = GameData.IsBooster(m_data.m_strItemID);
        bool bIsGacha = m_data.m_bConnectGacha;

        UpdateBGColor();

        // The tooltip button is visible only for rods and reels in MyKit. Popup4 is the layer this
        // class uses to hide controls, as the fallback equip branch below shows by logging "just
        // hide".
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            UnityUtil.SetLayerRecursively(m_btnToolTip, (int)UILayers.kLayerNGUIPopup3);            
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnToolTip, (int)UILayers.kLayerNGUIPopup4);
        }

        IUIListObject item = m_list.CreateItem(m_prefabContents);
        item.gameObject.SetActive(true);

        UnityUtil.SetButtonScript(this);

        // The row must be sized and filled before the calls below, which read its buttons and diff
        // texts.
        m_contents = item.gameObject.GetComponent<PopupShopV7Contents2>();
        m_contents.SetParentListSize(m_list.viewableArea);
        m_contents.Set(m_data, m_box);

        SetIcon();

        UpdateDiffText();

        m_textDetailTitle.LocalizedText = m_data.m_strName;

        m_textDetailTitle.Color = Color.white;
        foreach (SpriteRoot s in m_imgIconOutline)
        {
            s.gameObject.layer = (int)UILayers.kLayerNGUIPopup2;
            s.Color = ShopInfo.GetGradeOutlineColor(m_data.m_iGrade);
        }

        SetStarGrade();


        // The lock image follows m_data.m_bLock only for rods and reels in MyKit.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            GameObjectUtil.SmartActive(m_goImgMatLock, m_data.m_bLock);
        }
        else
        {
            GameObjectUtil.SmartActive(m_goImgMatLock, false);
        }

        // In the shop and guild shop, a rod or reel with a grade above 0 shows an unknown-option
        // line, plus a socket count line when it has sockets. All other cases clear the text.
        if (m_box == Box.Shop || m_box == Box.GuildShop)
        {
            if (bRod || bReel)
            {
                if (m_data.m_iGrade > 0)
                {
                    string strTemp = Localization.Get("#S7_Option_Unknown", m_data.m_iGrade);
                    if (m_data.m_iSocket > 0)
                    {
                        strTemp += "\n" + Localization.Get("#S7_Socket_Cnt", m_data.m_iSocket);
                    }

                    m_textDetailBuyOption.LocalizedText = strTemp;
                }
                else
                {
                    m_textDetailBuyOption.Text = string.Empty;
                }
            }
            else
            {
                m_textDetailBuyOption.Text = string.Empty;
            }
        }
        else
        {
            m_textDetailBuyOption.Text = string.Empty;
        }


        // In the equip tutorial the upgrade button is grayed. Otherwise CanUpgrade is asked about
        // the next level. A refusal at level 0 reads as unable, and at a higher level as max. For
        // example, an item at upgrade 3 for which CanUpgrade(id, 4) is false shows the max
        // message.
        UIButton original_upgrade = m_contents.m_btnRodUpgrade;
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            original_upgrade.LocalizedText = "#S7_Upgrade";
            bool bUpgradable = GameData.CanUpgrade(m_data.m_strItemID, m_data.m_iUpgrade + 1);
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(original_upgrade, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Tutorial");
            }
            else if (bUpgradable == false)
            {
                if (m_data.m_iUpgrade == 0)
                {
                    SetButtonGray(original_upgrade, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Unable");
                }
                else
                {
                    SetButtonGray(original_upgrade, ref m_btnRodUpgradeGray, "#S7_Upgrade_Gray_Max");
                }
            }
            else
            {
                SetButtonGray(original_upgrade, ref m_btnRodUpgradeGray, null);
            }
        }
        else
        {
            original_upgrade.gameObject.SetActive(false);
            if (m_btnRodUpgradeGray != null)
            {
                m_btnRodUpgradeGray.gameObject.SetActive(false);
            }
        }


        // Until the evolution tutorial is complete, the evolution button gets a new mark. An
        // existing child named feb_mark_new_ani is reused; otherwise a mark is loaded under that
        // name.
        if (!(PopupItemEvolutionCamera.IsCompleteTutorial()))
        {
            Transform tfobj = m_contents.m_btnRodEvolution.transform.FindChild("feb_mark_new_ani");
            if (tfobj != null)
                m_objNewMarkEvolution = tfobj.gameObject;
            else
            {
                m_objNewMarkEvolution = UnityUtil.LoadNewMark(m_contents.m_btnRodEvolution.transform, new Vector3(-7f, 3f, -3f));
                m_objNewMarkEvolution.name = "feb_mark_new_ani";
            }
        }

        UIButton original_evolution = m_contents.m_btnRodEvolution;
        // The new mark is shown only when evolution is possible. When it is not, grade 6 or higher
        // reads as max and lower grades as unable.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            original_evolution.LocalizedText = "#Evolution";
            bool bEvolution = GameData.CanEvolution(m_data.m_strItemID);
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(original_evolution, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Tutorial");
                GameObjectUtil.SmartActive(m_objNewMarkEvolution, false);
            }
            else if (bEvolution == false)
            {
                if (m_data.m_iGrade >= 6)
                {
                    SetButtonGray(original_evolution, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Max");
                }
                else
                {
                    SetButtonGray(original_evolution, ref m_btnRodEvolutionGray, "#S7_Evolution_Gray_Unable");
                }
                GameObjectUtil.SmartActive(m_objNewMarkEvolution, false);
            }
            else
            {
                SetButtonGray(original_evolution, ref m_btnRodEvolutionGray, null);
                GameObjectUtil.SmartActive(m_objNewMarkEvolution, true);
            }
        }
        else
        {
            original_evolution.gameObject.SetActive(false);
            if (m_btnRodEvolutionGray != null)
            {
                m_btnRodEvolutionGray.gameObject.SetActive(false);
            }
        }


        // Passes the inverse of the lock flag.
        m_contents.SetLockImage(!m_data.m_bLock);

        // While the material tutorial is incomplete, a new mark is loaded onto the lock button and
        // given the same child name.
        if (!(PopupItemEvolutionCamera.IsCompleteMatTutorial()))
        {
            Transform tfobj = m_contents.m_btnRodMatLock.transform.FindChild("feb_mark_new_ani");
            if (tfobj != null)
                m_objNewMarkLock = tfobj.gameObject;

            m_objNewMarkLock = UnityUtil.LoadNewMark(m_contents.m_btnRodMatLock.transform, new Vector3(3f, 3f, -3f));
            m_objNewMarkLock.name = "feb_mark_new_ani";
        }

        UIButton original_matlock = m_contents.m_btnRodMatLock;
        // Outside the equip tutorial, the lock button is always available for rods and reels in
        // MyKit.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(original_matlock, ref m_btnRodMatLockGray, "#S7_Lock_Gray_Tutorial");
                GameObjectUtil.SmartActive(m_objNewMarkLock, false);
            }
            else
            {
                SetButtonGray(original_matlock, ref m_btnRodMatLockGray, null);
                GameObjectUtil.SmartActive(m_objNewMarkLock, true);
            }
        }
        else
        {
            original_matlock.gameObject.SetActive(false);
            if (m_btnRodMatLockGray != null)
            {
                m_btnRodMatLockGray.gameObject.SetActive(false);
            }
        }



        // Buy more is hidden for rods and reels in every box. It is shown with the owned count
        // only for other MyKit items that have a cash or gold price.
        if ((bRod || bReel))
        {
            UnityUtil.SetLayerRecursively(m_btnBuyMore, (int)UILayers.kLayerNGUIPopup4);
        }
        else if (m_box == Box.MyKit && (bIsCash || bIsGold))
        {
            UnityUtil.SetLayerRecursively(m_btnBuyMore, (int)UILayers.kLayerNGUIPopup3);
            m_btnBuyMore.LocalizedText = Localization.Get("#S7_BuyMore", m_data.m_iBuyCount);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnBuyMore, (int)UILayers.kLayerNGUIPopup4);
        }


        UIButton original_repair = m_contents.m_btnRodRepair;
        // Repair checks run in order: not consumable reads as indestructible, then not repairable,
        // then full duration. An item at 100 of 100 duration therefore shows the full message only
        // if it is consumable and repairable.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            original_repair.LocalizedText = "#S7_RepairShort";
            if (m_data.m_bConsumable == false)
            {
                SetButtonGray(original_repair, ref m_btnRepairGray, "#S7_Repair_Gray_Indestructible");
            }
            else if (m_data.m_bRepairable == false)
            {
                SetButtonGray(original_repair, ref m_btnRepairGray, "#S7_Repair_Unable");
            }
            else if (m_data.m_iDuration >= m_data.m_iMaxDuration)
            {
                SetButtonGray(original_repair, ref m_btnRepairGray, "#S7_Repair_Gray_Full");
            }
            else
            {
                SetButtonGray(original_repair, ref m_btnRepairGray, null);
            }
        }
        else
        {
            original_repair.gameObject.SetActive(false);
            if (m_btnRepairGray != null)
            {
                m_btnRepairGray.gameObject.SetActive(false);
            }
        }



        // Sell is hidden in both shops. Elsewhere the checks run in order: no sell price,
        // equipped, locked. So an equipped item without a sell price shows the no-price message.
        if (m_box == Box.Shop || m_box == Box.GuildShop)
        {
            m_btnSell.gameObject.SetActive(false);
            if (m_btnSellGray != null)
            {
                m_btnSellGray.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnSell.LocalizedText = "#S7_Sell";
            if (m_data.m_iSellGoldPrice <= 0)
            {
                SetButtonGray(m_btnSell, ref m_btnSellGray, "#S7_Sell_Gray_NoPrice");
            }
            else if (bIsEquiped)
            {
                SetButtonGray(m_btnSell, ref m_btnSellGray, "#S7_Sell_Gray_Equiped");
            }
            else if (m_data.m_bLock)
            {
                SetButtonGray(m_btnSell, ref m_btnSellGray, "#Lock2_SellPopupDesc");
            }
            else
            {
                SetButtonGray(m_btnSell, ref m_btnSellGray, null);
            }
        }

        // Runs before the equip label below, because an equipped booster then destroys the equip
        // quest mark created here.
        UpdateQuestMark();

        if (bIsEquiped && bIsBooster)
        {
            m_btnEquip.LocalizedText = "#S7_EquipRelease";
            if (m_objEquipQuestMark != null)
            {
                Destroy(m_objEquipQuestMark);
                m_objEquipQuestMark = null;
            }
        }
        else
        {
            m_btnEquip.LocalizedText = "#S7_Equip";
        }

        // Items that are neither rod nor reel lose the option area and pearl slots here. The box
        // branches below may hide them again or, for MyKit rods and reels, turn them back on.
        if (bRod == false && bReel == false)
        {
            m_imgRodOptionBG.gameObject.SetActive(false);
            m_tmPearlSlotParent.gameObject.SetActive(false);
        }

        // Refreshes the pearl slots before the box branches change whether the slot parent is
        // visible.
        UpdateSocketUI();

        // Equip and already-equipped buttons are hidden in both shops. In MyKit the equip button
        // shows for boosters, rods, reels, lures and lines. An equipped non-booster swaps it for
        // the already-equipped button on Popup2.
        if (m_box == Box.Shop || m_box == Box.GuildShop)
        {
            UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup4);
            UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);

            m_imgRodOptionBG.gameObject.SetActive(false);
            m_tmPearlSlotParent.gameObject.SetActive(false);
        }
        else if (m_box == Box.MyKit)
        {
            FishingItem fillOption = UserInfo.Instance.GetItem(m_data.m_nItemUID);

            if (bIsBooster)
            {
                UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup3);
                UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);

                m_imgRodOptionBG.gameObject.SetActive(false);
                m_tmPearlSlotParent.gameObject.SetActive(false);
            }
            else if (bReel || bRod)
            {
                m_imgRodOptionBG.gameObject.SetActive(true);
                m_tmPearlSlotParent.gameObject.SetActive(true);
                UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup3);
                UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);
            }
            else if (bLure || bLine)
            {
                m_imgRodOptionBG.gameObject.SetActive(false);
                m_tmPearlSlotParent.gameObject.SetActive(false);
                UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup3);
                UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);                
            }
            else
            {
                m_imgRodOptionBG.gameObject.SetActive(false);
                m_tmPearlSlotParent.gameObject.SetActive(false);
                UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup4);
                UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);
            }

            if (bIsEquiped && bIsBooster == false)
            {
                m_btnEquipAlready.LocalizedText = "#S7_Equiped";
                UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup4);
                UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup2);
            }
        }
        else
        {
            if (D.L)
            {
                Debug.LogError("unknown equip button state, just hide");
            }
            UnityUtil.SetLayerRecursively(m_btnEquip, (int)UILayers.kLayerNGUIPopup4);
            UnityUtil.SetLayerRecursively(m_btnEquipAlready, (int)UILayers.kLayerNGUIPopup4);

            m_imgRodOptionBG.gameObject.SetActive(false);
            m_tmPearlSlotParent.gameObject.SetActive(false);
        }

        // The cash price button appears only in the shop, and only for non-gacha items. When the
        // item also has a gold price, cash moves to x -25 and gold to x 20; otherwise each is
        // centered at 0.
        if ((m_box == Box.Shop) && bIsCash && !bIsGacha)
        {
            m_btnCash.spriteText.Color = ShopInfo.colorCash_TopBar;
            m_btnCash.Text = string.Format("{0:n0}", m_data.m_iCashPrice);
            UnityUtil.SetLayerRecursively(m_btnCash, (int)UILayers.kLayerNGUIPopup3);

            Vector3 v = m_btnCash.transform.localPosition;
            if (!bIsGold)
            {
                v.x = 0f;
            }
            else
            {
                v.x = -25f;
            }
            m_btnCash.transform.localPosition = v;
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnCash, (int)UILayers.kLayerNGUIPopup4);
        }

        if ((m_box == Box.Shop) && bIsGold && !bIsGacha)
        {
            UnityUtil.SetLayerRecursively(m_btnGold, (int)UILayers.kLayerNGUIPopup3);
            m_btnGold.spriteText.Color = ShopInfo.colorGold_TopBar;
            m_btnGold.Text = string.Format("{0:n0}", m_data.m_iGoldPrice);

            Vector3 v = m_btnGold.transform.localPosition;
            if (!bIsCash)
            {
                v.x = 0f;
            }
            else
            {
                v.x = 20f;
            }
            m_btnGold.transform.localPosition = v;

            // Only the root object's layer changes here; its children keep the Popup3 layer set
            // just above. An item level above the player's level moves the gold button root to
            // Popup4; otherwise the gray image root goes to Popup4.
            if (m_data.m_iLevel > UserInfo.Data.m_iLevel)
            {
                m_btnGold.gameObject.layer = (int)UILayers.kLayerNGUIPopup4;
            }
            else
            {
                m_imgGoldGray.gameObject.layer = (int)UILayers.kLayerNGUIPopup4;
            }
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnGold, (int)UILayers.kLayerNGUIPopup4);
        }

        // Gacha items hide the cash and gold buttons even if they were set above. The gacha button
        // is disabled, and its gray image shown, while the gacha level exceeds the player's level.
        if ((m_box == Box.Shop) && bIsGacha)
        {
            UnityUtil.SetLayerRecursively(m_btnGacha, (int)UILayers.kLayerNGUIPopup3);

            if (m_data.m_iGachaLevel > UserInfo.Data.m_iLevel)
            {
                UnityUtil.SetLayerRecursively(m_imgGachaGray, (int)UILayers.kLayerNGUIPopup2);
                m_btnGacha.controlIsEnabled = false;
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_imgGachaGray, (int)UILayers.kLayerNGUIPopup4);
                m_btnGacha.controlIsEnabled = true;
            }

            m_btnGacha.LocalizedText = Localization.Get("#Q01012_InGame");

            UnityUtil.SetLayerRecursively(m_btnCash, (int)UILayers.kLayerNGUIPopup4);
            UnityUtil.SetLayerRecursively(m_btnGold, (int)UILayers.kLayerNGUIPopup4);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnGacha, (int)UILayers.kLayerNGUIPopup4);
        }

        // Handles the guild point and guild buttons. Outside the guild shop it hides both and
        // returns.
        UpdateGuildItemBtn();

        // Rows beyond the parsed count are hidden, and options past the sixth get no row. An empty
        // list hides the option background even for MyKit rods and reels.
        m_listRodOption = GameData.ParsingRodOption(m_data.m_strRodOption);
        if (m_listRodOption.Count == 0)
        {
            m_imgRodOptionBG.gameObject.SetActive(false);
        }
        List<SpriteText> listCheckSpriteText = new List<SpriteText>();
        for (int ii = 0; ii < m_arrRodOption.Length; ++ii)
        {
            if (ii < m_listRodOption.Count)
            {
                // Only the texts of visible rows are collected, for the single-line resize at the
                // end.
                listCheckSpriteText.Add(m_arrRodOption[ii].m_text);

                m_arrRodOption[ii].Set(m_listRodOption[ii], this);
                m_arrRodOption[ii].Show(true);
                m_arrRodOption[ii].PlayReady();
                m_arrRodOption[ii].Play(1f);

                // Row buttons call methods on this component.
                m_arrRodOption[ii].m_btn.scriptWithMethodToInvoke = this;
            }
            else
            {
                m_arrRodOption[ii].Show(false);
            }
        }

        m_sclRodOption.UpdateCamera();

        // Reset option applies only to rods and reels in MyKit. Two specific item IDs hide it with
        // no gray copy. Next comes the tutorial check, then grade 5 or lower without m_bEquipInit,
        // then above 5 without m_bEvoEquipInit, each grayed with its own message. A grade 6 item
        // lacking m_bEvoEquipInit shows the evolution message; a grade 4 item with m_bEquipInit
        // shows the button.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            if (m_data.m_strItemID == "Re_0001_01" || m_data.m_strItemID == "Ro_0001_01")
            {
                m_btnResetRodOption.gameObject.SetActive(false);
                if (m_btnResetRodOptionGrey != null)
                {
                    m_btnResetRodOptionGrey.gameObject.SetActive(false);
                }
            }
            else if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(m_btnResetRodOption, ref m_btnResetRodOptionGrey, "#S7_ResetOption_Gray_Tutorial");
            }
            else if (m_data.m_bEquipInit == false && m_data.m_iGrade <= 5)
            {
                SetButtonGray(m_btnResetRodOption, ref m_btnResetRodOptionGrey, "#S7_ResetOption_Gray_Unable");
            }
            else if (m_data.m_iGrade > 5 && m_data.m_bEvoEquipInit == false)
            {
                SetButtonGray(m_btnResetRodOption, ref m_btnResetRodOptionGrey, "#Evolution_6NotInitializePopup");
            }
            else
            {
                m_btnResetRodOption.gameObject.SetActive(true);
                if (m_btnResetRodOptionGrey != null)
                {
                    m_btnResetRodOptionGrey.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_btnResetRodOption.gameObject.SetActive(false);
            if (m_btnResetRodOptionGrey != null)
            {
                m_btnResetRodOptionGrey.gameObject.SetActive(false);
            }
        }


        // Disassemble is hidden for the same two IDs. Otherwise the equipped check comes before
        // the tutorial check, followed by can-disassemble and then lock.
        if (m_box == Box.MyKit && (bRod || bReel))
        {
            if (m_data.m_strItemID == "Re_0001_01" || m_data.m_strItemID == "Ro_0001_01")
            {
                m_btnDisassembleEquipment.gameObject.SetActive(false);
                if (m_btnDisassembleEquipmentGray != null)
                {
                    m_btnDisassembleEquipmentGray.gameObject.SetActive(false);
                }
            }
            else if (bIsEquiped)
            {
                SetButtonGray(m_btnDisassembleEquipment, ref m_btnDisassembleEquipmentGray, "#S7_Disassemble_Gray_Equiped");
            }
            else if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
            {
                SetButtonGray(m_btnDisassembleEquipment, ref m_btnDisassembleEquipmentGray, "#S7_Disassemble_Gray_Tutorial");
            }
            else if (m_data.m_bCanDisassemble == false)
            {
                SetButtonGray(m_btnDisassembleEquipment, ref m_btnDisassembleEquipmentGray, "#S7_Disassemble_Gray_Unable");
            }
            else if (m_data.m_bLock)
            {
                SetButtonGray(m_btnDisassembleEquipment, ref m_btnDisassembleEquipmentGray, "#Lock2_DisAssemblePopupDesc");
            }
            else
            {
                m_btnDisassembleEquipment.gameObject.SetActive(true);
                if (m_btnDisassembleEquipmentGray != null)
                {
                    m_btnDisassembleEquipmentGray.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            m_btnDisassembleEquipment.gameObject.SetActive(false);
            if (m_btnDisassembleEquipmentGray != null)
            {
                m_btnDisassembleEquipmentGray.gameObject.SetActive(false);
            }
        }

        // Resizes the collected option texts together, starting from the base size saved in Awake.
        SpriteText[] listSpriteText = listCheckSpriteText.ToArray();
        Localization.ResizeToSinglelineLocalizeText(listSpriteText, m_fRodOptionTxtSize);

        // Applied last because the content row may have changed size.
        m_list.UpdateCamera();
    }

    /// <summary>
    /// Outside the guild shop both guild buttons are hidden. A guild member sees the point button,
    /// enabled when the item level is within the guild's unlock level. Above that level, a member
    /// whose grade is 400 gets a shop-upgrade button, while others get a disabled point button with
    /// its gray image. Non-members get a recommend-guild button. With unlock level 10, item level
    /// 12 takes the locked path and item level 10 is enabled.
    /// </summary>
    private void UpdateGuildItemBtn()
    {
        if (m_box != Box.GuildShop)
        {
            UnityUtil.SetLayerRecursively(m_btnPoint, (int)UILayers.kLayerNGUIPopup4);
            UnityUtil.SetLayerRecursively(m_btnRecommendGuild, (int)UILayers.kLayerNGUIPopup4);
            return;
        }

        if (GuildInfo.IsJoined())
        {
            if(m_data.m_iLevel > GuildInfo.Data.m_iUnlockLevel)
            {
                if(GuildInfo.GetMyMemberGrade() == 400)
                {
                    SetGoGuildShopUpgradeBtn();
                    return;
                }
                else
                {
                    SetGuildPointBtn(true);
                    m_btnPoint.controlIsEnabled = false;
                    UnityUtil.SetLayerRecursively(m_imgPointGray, (int)UILayers.kLayerNGUIPopup2);
                }
            }
            else
            {
                SetGuildPointBtn(false);
                m_btnPoint.controlIsEnabled = true;
                UnityUtil.SetLayerRecursively(m_imgPointGray, (int)UILayers.kLayerNGUIPopup4);
            }
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_btnPoint, (int)UILayers.kLayerNGUIPopup4);
            UnityUtil.SetLayerRecursively(m_btnRecommendGuild, (int)UILayers.kLayerNGUIPopup3);
            m_btnRecommendGuild.LocalizedText = "#GuildRecommendBtn";
            // methodToInvoke names a method of this class by string, so renaming OnRecommendGuild
            // or OnGoGuildShopUnlock breaks these buttons without a compile error.
            m_btnRecommendGuild.methodToInvoke = "OnRecommendGuild";
        }
    }

    /// <summary>
    /// Reuses the recommend button with another label and method, and hides the point button.
    /// </summary>
    private void SetGoGuildShopUpgradeBtn()
    {
        UnityUtil.SetLayerRecursively(m_btnPoint, (int)UILayers.kLayerNGUIPopup4);
        UnityUtil.SetLayerRecursively(m_btnRecommendGuild, (int)UILayers.kLayerNGUIPopup3);
        m_btnRecommendGuild.methodToInvoke = "OnGoGuildShopUnlock";
        m_btnRecommendGuild.LocalizedText = "#GuildUpgradeBtn";
    }

    /// <summary>
    /// Shows the point button with the event or normal price and centers it at x 0. bEnable sets
    /// whether the button is enabled, which callers also set right after this call.
    /// </summary>
    private void SetGuildPointBtn(bool bEnable)
    {
        UnityUtil.SetLayerRecursively(m_btnRecommendGuild, (int)UILayers.kLayerNGUIPopup4);
        UnityUtil.SetLayerRecursively(m_btnPoint, (int)UILayers.kLayerNGUIPopup3);
        m_btnPoint.controlIsEnabled = bEnable;
        m_btnPoint.spriteText.Color = ShopInfo.colorGuildPoint;
        if (m_data.m_bEvent)
        {
            m_iGuildPoint = m_data.m_iPointDiscountPrice;
        }
        else
        {
            m_iGuildPoint = m_data.m_iPointPrice;
        }
        m_btnPoint.spriteText.Color = ShopInfo.colorGuildPoint;
        m_btnPoint.Text = string.Format("{0:n0}", m_iGuildPoint);

        TransformUtil.LocalPositionX(m_btnPoint.transform, 0);
    }

    /// <summary>
    /// Returns the first socket item whose UID matches the slot's UID. A UID of 0, a null list or
    /// no match all return null, and the slot button receives that null as its pearl info.
    /// </summary>
    private EquipSocketItemInfo GetSocketItemInfo(int iSlotIdx, long nMySocketSlotUID, BCryptList<EquipSocketItemInfo> listSocketItemInfo)
    {
        if (nMySocketSlotUID == 0)
        {
            return null;
        }

        if (listSocketItemInfo == null)
        {
            return null;
        }

        EquipSocketItemInfo foundSocketItemInfo = null;
        foreach (EquipSocketItemInfo tmSocketInfo in listSocketItemInfo)
        {
            if (tmSocketInfo.m_nSocketItemUID == nMySocketSlotUID)
            {
                foundSocketItemInfo = tmSocketInfo;
                break;
            }
        }

        return foundSocketItemInfo;
    }

    /// <summary>
    /// Returns 0 for a missing list or an index past its end, so slots beyond the stored slot data
    /// read as empty.
    /// </summary>
    private long SafeSocketUID(int idx, BCryptList<FishingUID> listSocketSlotInfo)
    {
        if (listSocketSlotInfo == null)
        {
            return 0;
        }

        if (idx >= listSocketSlotInfo.Count)
        {
            return 0;
        }

        return listSocketSlotInfo[idx].m_nUID;
    }


    /// <summary>
    /// Refreshes the three pearl slots from the player's copy of the item. When UserInfo has no
    /// item for m_nItemUID, it returns before touching the slots, so they keep their previous
    /// layers. Slots at or past m_iSocket, and every slot of an item that is neither rod nor reel,
    /// go to Popup4. With m_iSocket 2, slots 0 and 1 show and slot 2 is hidden.
    /// </summary>
    private void UpdateSocketUI()
    {
        bool bIsRod = m_data.m_category == Category.Rod ? true : false;
        bool bIsReel = m_data.m_category == Category.Reel ? true : false;
        bool bIsRodOrReel = bIsRod || bIsReel ? true : false;

        FishingItem fillOption = UserInfo.Instance.GetItem(m_data.m_nItemUID);
        if (fillOption == null)
        {
            return;
        }
            
        for (int ii = 0; ii < 3; ++ii)
        {
            // Every slot gets the box mode before its visibility is decided.
            m_listPearlSlotBtn[ii].ChangeShopMode(m_box);

            if ((bIsRodOrReel == false) || (ii >= m_data.m_iSocket))
            {
                UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[ii].transform, (int)UILayers.kLayerNGUIPopup4);
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_listPearlSlotBtn[ii].transform, (int)UILayers.kLayerNGUIPopup3);

                long nMySocketSlotUID = SafeSocketUID(ii, fillOption.m_listSocketSlotInfo);
                EquipSocketItemInfo myPearlInfo = GetSocketItemInfo(ii, nMySocketSlotUID, fillOption.m_listSocketItemInfo);

                m_listPearlSlotBtn[ii].SetPearlInfo(myPearlInfo);
            }
        }
    }

    /// <summary>
    /// Etc and material items are shown with grade 0, whatever m_data.m_iGrade holds.
    /// </summary>
    private void SetStarGrade()
    {
        int iGrade = m_data.m_iGrade;
        if (GameData.IsEtc(m_data.m_strItemID) || GameData.IsMaterial(m_data.m_strItemID))
        {
            iGrade = 0;
        }
        m_gradeManager.SetGrade(m_data.m_strItemID, iGrade);
    }

    /// <summary>
    /// Each UpdateQuestMark call destroys these quest marks and recreates them when needed. The buy
    /// mark goes on the cash or gold button, the other two on the equip and upgrade buttons.
    /// </summary>
    private GameObject m_objBuyQuestMark;
    private GameObject m_objEquipQuestMark;
    private GameObject m_objUpgradeQuestMark;
    /// <summary>
    /// Extra item ids that count as equip or upgrade quest items. They are compared
    /// case-insensitively with the shown item id and set through the two public setters below.
    /// </summary>
    private string m_strSubEquipQuestItem;
    private string m_strSubUpgradeQuestItem;
    /// <summary>
    /// Rebuilds the quest marks for m_data. In the shop only a buy mark is possible. It goes on the
    /// cash button when the item has a cash price, else on the gold button when the player's level
    /// is high enough, else nowhere. Other boxes may mark the equip and upgrade buttons. The
    /// non-shop branch reads m_contents, so UpdateUI must have created the row first.
    /// </summary>
    public void UpdateQuestMark()
    {
        if (m_objBuyQuestMark != null)
            Destroy(m_objBuyQuestMark);

        if (m_objEquipQuestMark != null)
            Destroy(m_objEquipQuestMark);

        if (m_objUpgradeQuestMark != null)
            Destroy(m_objUpgradeQuestMark);

        if (m_data == null)
            return;

        if (m_box == Box.Shop)
        {
            bool isQuestItem = QuestInfo.Instance.IsBuyQuestItem(m_data.m_strItemID);
            if (isQuestItem)
            {
                Transform tfBtn = null;
                if (m_data.m_iCashPrice > 0)
                    tfBtn = m_btnCash.transform;
                else
                {
                    if (m_data.m_iLevel > UserInfo.Data.m_iLevel)
                        tfBtn = null;
                    else
                        tfBtn = m_btnGold.transform;
                }

                if (tfBtn != null)
                    m_objBuyQuestMark = UnityUtil.LoadQuestMark(tfBtn.transform, new Vector3(0f, 7f, -1f));
            }
        }
        else
        {
            bool isEquipQuestItem = QuestInfo.Instance.IsEquipQuestItem(m_data.m_strItemID);
            bool isUpgradeQuestItem = QuestInfo.Instance.IsUpgradeQuestItem(m_data.m_strItemID);
            if (string.Compare(m_strSubEquipQuestItem, m_data.m_strItemID, true) == 0)
                isEquipQuestItem = true;
            if (string.Compare(m_strSubUpgradeQuestItem, m_data.m_strItemID, true) == 0)
                isUpgradeQuestItem = true;

            if (isEquipQuestItem)
            {
                m_objEquipQuestMark = UnityUtil.LoadQuestMark(m_btnEquip.transform, new Vector3(0f, 7f, -1f));
            }

            UIButton original_upgrade = m_contents.m_btnRodUpgrade;
            if (isUpgradeQuestItem)
            {
                m_objUpgradeQuestMark = UnityUtil.LoadQuestMark(original_upgrade.transform, new Vector3(0f, 7f, -2f));
            }
        }
    }

    /// <summary>
    /// Takes effect on the next UpdateQuestMark.
    /// </summary>
    public void SetSubEquipQuestItem(string strSubItemId)
    {
        m_strSubEquipQuestItem = strSubItemId;
    }
        
    public void SetSubUpgradeQuestItem(string strSubItemId)
    {
        m_strSubUpgradeQuestItem = strSubItemId;
    }

    /// <summary>
    /// Locks input for half a second and tells the camera the detail was closed.
    /// </summary>
    private void OnClose()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailClose, m_data);

        // 진주 장착 이펙트는 정지시켜야 한다.
        for (int ii = 0; ii < 3; ++ii)
        {
            m_fxPearlEquipControl[ii].Stop();
            m_fxPearlUnequipControl[ii].Stop();
        }
    }

    /// <summary>
    /// Like the other action handlers below, locks input for half a second before forwarding its
    /// ShopEvent with m_data to PopupShopV7Camera.
    /// </summary>
    private void OnEquip()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailEquip, m_data);
    }

    private void OnBuyMore()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailBuyMore, m_data);
    }

    private void OnUpgrade()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailUpgrade, m_data);
    }

    private void OnEvolution()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailEvolution, m_data);
    }

    private void OnLock()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailLock, m_data);
    }

    private void OnResetRodOption()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailResetRodOption, m_data);
    }

    private void OnBuyCash()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailBuyCash, m_data);
    }

    private void OnBuyGold()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailBuyGold, m_data);
    }

    private void OnBuyPoint()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailBuyPoint, m_data);
    }

    /// <summary>
    /// Opens the guild popup in create mode. UpdateUI runs when the first callback reports bOpen as
    /// false, or when the second callback fires, so the guild buttons are rebuilt.
    /// </summary>
    void OnRecommendGuild()
    {
        GuildInfo.ShowGuildPopup(delegate(bool bOpen)
        {
            if(bOpen == false)
            {
                UpdateUI();
            }
        }, delegate()
        {
            UpdateUI();
        }, GuildInfo.eGUILD_SHOW_POPUP.CREATE);
    }

    void OnGoGuildShopUnlock()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailGoShopUnlock, m_data);
    }

    private void OnSell()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailSell, m_data);
    }

    private void OnRepair()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailRepair, m_data);
    }

    private void OnDisassembleEquipment()
    {
        PluginManager.LockInputTimer(0.5f);
        PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailDisAssemble, m_data);
    }

    /// <summary>
    /// Locks input and moves to the gacha scene without raising a shop event.
    /// </summary>
    private void OnGoGacha()
    {
        PluginManager.LockInputTimer(0.5f);

        UnityScene.GoGacha();
    }

    /// <summary>
    /// Builds one entry per visible option: the row text in one color tag, then on the next line
    /// the localized text for "#S7_Tooltip_Option_" plus the row's Key. Entries are separated by
    /// newlines, and the tooltip is anchored lower-right at the tooltip button.
    /// </summary>
    private void OnToolTip()
    {
        if (D.L)
        {
            Debug.LogError("OnToolTip");
        }
        string strTooltipText = string.Empty;
        string strFindTooltipKey = string.Empty;
        // Options beyond the six rows are skipped because the loop stops at the shorter of
        // m_listRodOption and the row array.
        for (int ii = 0; ii < m_listRodOption.Count && ii < m_arrRodOption.Length; ++ii)
        {
            if (ii > 0)
            {
                strTooltipText += "\n";
            }

            PopupRodOptionItem item = m_arrRodOption[ii];

            strFindTooltipKey = Localization.Get("#S7_Tooltip_Option_" + item.Key);

            strTooltipText += ("[#3fd4ff]" + m_arrRodOption[ii].m_text.Text + "[#ffffff]\n " + strFindTooltipKey);
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        GParticleCamera.ShowToolTip(strTooltipText, m_btnToolTip.transform, TextAnchor.LowerRight);
    }

    /// <summary>
    /// Opens the pearl equip popup for the tapped slot and handles its commands. Equip, unequip,
    /// sell and change each send a server request. On success the panel is rebuilt with UpdateUI,
    /// and equip, unequip and change then play the slot's effect. Unequip and change first check
    /// cash and gold locally and stop on a shortfall. Closing the popup refreshes only the pearl
    /// slots.
    /// </summary>
    private void DelegateOnPearlSlot(EquipSocketItemInfo info, int iSlotIndex)
    {
        if (D.L)
        {
            Debug.Log("DelegateOnPearlSlot");
        }

        PopupPearlEquipV2Camera popup = PopupPearlEquipV2Camera.Instantiate();
        popup.Init(info);
        popup.m_delCommand = delegate(PopupPearlEquipCommandType command, PopupPearlEquipCommandData data)
        {
            if (command == PopupPearlEquipCommandType.Equip)
            {
                // Targets the displayed item and the slot index captured from the slot button.
                FishingReqSocketEquip req = new FishingReqSocketEquip();
                req.m_nSocketItemID = data.pearlData.m_nSocketItemUID;
                req.m_nTargetItemID = m_data.m_nItemUID;
                req.m_strSocketItemID = m_data.m_strItemID;
                req.m_iSlotIndex = iSlotIndex;
                PhpManager.Instance.SendRequest(
                    req,
                    delegate(FishingResSocketEquip res)
                    {
                        if (res.IsReturnFail)
                        {
                            PopupCamera.ShowProtocolErrorMsg(res);
                            return;
                        }
                        // UpdateUI stops every pearl effect, so the effect must be played after
                        // it.
                        this.UpdateUI();
                        popup.Hide();

                        m_fxPearlEquipControl[iSlotIndex].Play();
                    });
            }
            else if (command == PopupPearlEquipCommandType.Unequip)
            {
                // Unequip goes through the cash item purchase request with action SOCKET_CLEAR,
                // carrying the prices the popup supplied.
                FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
                req.m_strItemID = m_data.m_strItemID;
                req.m_strAction = "SOCKET_CLEAR";
                req.m_nItemUID = m_data.m_nItemUID;
                req.m_nUseItemUID = data.pearlData.m_nSocketItemUID;
                req.m_iCashPrice = data.cashPrice;
                req.m_iGoldPrice = data.goldPrice;
                req.m_iSlotIndex = iSlotIndex;
                // Checked locally, so a shortfall shows the message without sending a request; for
                // example, cash 50 against a price of 80 stops here.
                if (UserInfo.Data.m_iCash < req.m_iCashPrice)
                {
                    PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
                    return;
                }

                // gold 계산
                if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
                {
                    PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughGold();
                    return;
                }

                string strLogAction = "#PopupPearl_ButtonUnequip";
                string strResStringKey = null;
                PhpManager.DelegatePacketCancel delCancel = delegate()
                {
                };
                PhpManager.Instance.SendRequestBuyCashItem(strLogAction, strResStringKey, delCancel, req,
                delegate(FishingResBuyCashItem res)
                {
                    if (res.IsReturnFail)
                    {
                        // Return code -2 maps to the not-enough-cash message and -3 to
                        // not-enough-gold. Any other failure shows the generic protocol error.
                        if (res.IsReturn(-2))
                        {
                            PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
                        }
                        else if (res.IsReturn(-3))
                        {
                            PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughGold();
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
                    popup.Hide();

                    UpdateUI();

                    // 제거 시 파티클 재생
                    m_fxPearlUnequipControl[iSlotIndex].Play();
                });
            }
            else if (command == PopupPearlEquipCommandType.Evolution)
            {
                // Evolution sends nothing from here; the panel is only rebuilt.
                UpdateUI();
            }
            else if (command == PopupPearlEquipCommandType.Sell)
            {
                // Selling keeps the pearl popup open and refreshes it after UpdateUI.
                FishingReqSellSocketItem req = new FishingReqSellSocketItem();
                req.m_nSocketItemUID = data.pearlData.m_nSocketItemUID;
                PhpManager.Instance.SendRequest(
                    req,
                    delegate(FishingResSellSocketItem res)
                    {
                        if (res.IsReturnFail)
                        {
                            PopupCamera.ShowProtocolErrorMsg(res);
                            return;
                        }
                        this.UpdateUI();
                        popup.RefreshUI();
                    });
            }
            else if (command == PopupPearlEquipCommandType.Change)
            {
                // Change swaps the current pearl (m_nUseItemUID) for the selected one
                // (m_nEquipItemUID) with action SOCKET_SWAP. It uses the same local and
                // server-side price checks as unequip.
                FishingReqBuyCashItem req = PhpManager.NewFishingReqBuyCashItem;
                req.m_strItemID = m_data.m_strItemID;
                req.m_strAction = "SOCKET_SWAP";
                req.m_nItemUID = m_data.m_nItemUID;
                req.m_nUseItemUID = data.pearlData.m_nSocketItemUID;
                req.m_nEquipItemUID = data.changeData.m_nSocketItemUID;
                req.m_iCashPrice = data.cashPrice;
                req.m_iGoldPrice = data.goldPrice;
                req.m_iSlotIndex = iSlotIndex;
                if (UserInfo.Data.m_iCash < req.m_iCashPrice)
                {
                    PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
                    return;
                }

                // gold 계산
                if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
                {
                    PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughGold();
                    return;
                }

                string strLogAction = "#PopupPearl_ButtonChange";
                string strResStringKey = null;
                PhpManager.DelegatePacketCancel delCancel = delegate()
                {
                };
                PhpManager.Instance.SendRequestBuyCashItem(strLogAction, strResStringKey, delCancel, req,
                delegate(FishingResBuyCashItem res)
                {
                    if (res.IsReturnFail)
                    {
                        if (res.IsReturn(-2))
                        {
                            PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughCash();
                        }
                        else if (res.IsReturn(-3))
                        {
                            PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughGold();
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
                    popup.Hide();
                    UpdateUI();

                    // 교체 시 진주 장착 파티클 재생
                    m_fxPearlEquipControl[iSlotIndex].Play();
                });
            }
        };
        // Closing the popup refreshes only the slots, not the whole panel.
        popup.m_delHide = delegate()
        {
            this.UpdateSocketUI();
        };

        popup.Show();
    }

    /// <summary>
    /// Cancels pending icon loads that SetIcon registered under this component.
    /// </summary>
    private void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this);
    }
}
