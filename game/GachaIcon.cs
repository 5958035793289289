/*
 * Shows up to eleven gacha results as icons that fly one by one into a grid. In Start,
 * GachaIconManager finds eleven GachaIcon children, records each one's grid slot and parks it
 * hidden. SetIconItemListData then fills the first Count icons through GachaIcon.Init, which sets
 * count text, stars and outline colour and loads the icon. StartAnimation runs MoveKeyObj, which
 * slides the icons in and then enables the background button. Either a tap on that button or
 * End11xGacha hides everything and restores the gacha UI.
 */
using UnityEngine;
using System.Collections;

public class GachaIcon : MonoBehaviour {

    public Transform m_tmItemPos = null;
    public SpriteRoot m_imgItemBG = null;
    public SpriteRoot m_imgItemOutline = null;
    public SpriteText m_textItemRandomCnt = null;

    public CommonGradeManager m_equipGradeManager = null;
    public CommonGradeManager m_pearlGradeManager = null;

    private Material m_matCountText = null;

    private GameObject m_objItemIcon = null;

    private string m_strItemId;
    private int m_iIdx;

    private FishingItem m_info = null;
    bool m_bPearlItem;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Both grade managers are pushed to z = -0.2 on every call, and m_info is stored before
    /// LoadItemIcon, whose callback reads it.
    /// </summary>
    public void Init(FishingItem itemInfo)
    {
        Vector3 levelPos = m_equipGradeManager.transform.localPosition;
        levelPos.z = -0.2f;
        m_equipGradeManager.transform.localPosition = levelPos;

        levelPos = m_pearlGradeManager.transform.localPosition;
        levelPos.z = -0.2f;
        m_pearlGradeManager.transform.localPosition = levelPos;

        m_info = itemInfo;
        int itemGrade = 0;

        m_strItemId = m_info.m_strItemID;
        m_bPearlItem = GameData.IsPearl(m_strItemId);

        bool bCountType = GameData.IsMaterial(m_strItemId);

        m_matCountText = m_textItemRandomCnt.GetComponent<Renderer>().material;
        m_matCountText.SetColor("_Color", Color.white);
        m_matCountText.SetColor("_OutlineColor", new Color(0.02f, 0.11f, 0.24f));


        // Rods, reels and pearls show a single space instead of a count, and every other item
        // shows m_iCount through ChangeValueString.
        if (GameData.IsRod(m_strItemId) || GameData.IsReel(m_strItemId) || m_bPearlItem)
        {
            m_textItemRandomCnt.Text = " ";
        }
        else
        {
            m_textItemRandomCnt.Text = GameData.ChangeValueString(m_info.m_iCount);
        }

        // Materials and pearls take their grade from the item's own m_iUpgrade, and other items
        // from SafeGetGrade. Materials show no stars, but m_iUpgrade still picks their outline
        // colour: a material with m_iUpgrade 3 has zero stars and the grade-3 outline.
        if (bCountType)
        {
            itemGrade = itemInfo.m_iUpgrade;
            SetStarGrade(0);
            SetStarPearlGrade(0);
        }
        else if (m_bPearlItem)
        {
            itemGrade = itemInfo.m_iUpgrade;
            SetStarGrade(0);
            SetStarPearlGrade(itemGrade);
        }
        else
        {
            itemGrade = SafeGetGrade(m_strItemId);
            SetStarGrade(itemGrade);
            SetStarPearlGrade(0);
        }

        m_imgItemOutline.Color = ShopInfo.GetGradeColor(itemGrade);

        LoadItemIcon(m_strItemId);
    }

    /// <summary>
    /// Clears existing stars first so that re-initialising an icon does not stack them, and etc and
    /// material items always get grade 0.
    /// </summary>
    void SetStarGrade(int grade)
    {
        if (GameData.IsEtc(m_strItemId) || GameData.IsMaterial(m_strItemId))
        {
            grade = 0;
        }
        m_equipGradeManager.DestroyObjs();
        m_equipGradeManager.SetGrade(m_strItemId, grade);
    }

    /// <summary>
    /// Only pearls keep a pearl grade, and any other item gets 0 after the old objects are cleared.
    /// </summary>
    void SetStarPearlGrade(int grade)
    {
        if (!GameData.IsPearl(m_strItemId))
        {
            grade = 0;
        }
        m_pearlGradeManager.DestroyObjs();
        m_pearlGradeManager.SetGrade(m_strItemId, grade);
    }

    /// <summary>
    /// Looks up m_strItemId rather than the itemId argument, so Init sets that field first. It
    /// tries the rod, lure, line, reel and material tables in turn and falls back to the etc table,
    /// returning 0 when the entry is null.
    /// </summary>
    private int SafeGetGrade(string itemId)
    {
        if (GameData.IsRod(m_strItemId))
        {
            ItemRodData itemData = GameData.GetItemRod(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
        else if (GameData.IsLure(m_strItemId))
        {
            ItemBaitData itemData = GameData.GetItemLure(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
        else if (GameData.IsLine(m_strItemId))
        {
            ItemLineData itemData = GameData.GetItemLine(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
        else if (GameData.IsReel(m_strItemId))
        {
            ItemReelData itemData = GameData.GetItemReel(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
        else if (GameData.IsMaterial(m_strItemId))
        {
            ItemMaterialData itemData = GameData.GetItemMaterial(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
        else
        {
            ItemEtcData itemData = GameData.GetItemEtc(m_strItemId);
            return (itemData != null) ? itemData.m_iGrade : 0;
        }
    }

    /// <summary>
    /// Destroys any previous icon before requesting a new one, so only the latest result stays
    /// under m_tmItemPos; the request uses m_info.m_strItemID.
    /// </summary>
    public void LoadItemIcon(string strItemId)
    {
        string strPath = GameData.GetIconPath(strItemId);

        if (m_objItemIcon != null)
        {
            UnityUtil.DestroyIcon(m_objItemIcon);
            m_objItemIcon = null;
        }

        ItemLoader.LoadIcon(
                    this,
                    m_info.m_strItemID,
                    result =>
                    {
                        m_objItemIcon = result.go;

                        // A null result leaves no icon. Otherwise the icon takes this object's
                        // layer, sits at z = -0.2 under m_tmItemPos and is scaled 0.4 for pearls
                        // or 0.5 for other items.
                        if (m_objItemIcon != null)
                        {
                            UnityUtil.ResizeIcon(m_objItemIcon, 24f);
                            m_objItemIcon.layer = gameObject.layer;

                            Transform tmItemIcon = m_objItemIcon.transform;
                            tmItemIcon.parent = m_tmItemPos;
                            Vector3 itemIconPos = Vector3.zero;
                            itemIconPos.z = -0.2f;
                            tmItemIcon.localPosition = itemIconPos;

                            if (m_bPearlItem)
                            {
                                tmItemIcon.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                            }
                            else
                            {
                                tmItemIcon.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                            }
                        }
                    },
                    true
                );
    }

    /// <summary>
    /// 아이템 정보버튼 누르면
    /// </summary>
    public void OnItemInfo()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (D.L) { Debug.Log(("OnItemInfo() : " + m_strItemId)); }

        PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
        // The single count is passed as both the minimum and the maximum.
        popup.Show(m_strItemId, m_info.m_iCount, m_info.m_iCount, string.Empty, Box.MyKit);
    }
}


public class GachaIconManager : MonoBehaviour
{
    private Gacha3dBoxCamera m_gacha3dBoxCam;
    private GachaV2UICamera m_gachaUICam;
    public UIStateToggleBtn m_stateBtnBg;

    /// <summary>
    /// Guards HideToPosition and Reset, which use the arrays that Start creates.
    /// </summary>
    bool m_bInit = false;

    GameObject[] m_gachaParticleArray;
    Vector3[] m_vecStartPosArray;

    BCryptList<FishingItem> m_gachaIconDataList = new BCryptList<FishingItem>();

    int m_iItemCount = 0;

    public bool b_IsPlay
    {
        get;
        private set;
    }

    void Start()
    {
        m_gacha3dBoxCam = transform.parent.parent.GetComponent<Gacha3dBoxCamera>();
        m_gachaUICam = transform.parent.GetComponent<GachaV2UICamera>();

        m_stateBtnBg.SetToggleState(0);

        m_gachaParticleArray = new GameObject[11];
        m_vecStartPosArray = new Vector3[11];

        // Lays the icons out in rows of five, 21 units apart; icon 7, for example, shifts by x +42
        // and y -21. Icon 10, alone on the third row, then gets x = 25. Once its slot is stored,
        // each icon is parked at (25, -113, 0) on the hidden layer.
        for (int i = 0; i < 11; i++)
        {
            string obj = "GachaIcon_" + i.ToString();
            m_gachaParticleArray[i] = transform.FindChild(obj).gameObject;

            Vector3 vPlusPos = m_gachaParticleArray[i].transform.localPosition;
            vPlusPos.x = vPlusPos.x + (i % 5 * 21);
            vPlusPos.y = vPlusPos.y - (i / 5 * 21);
            m_gachaParticleArray[i].transform.localPosition = vPlusPos;

            if (i == 10)
            {
                Vector3 vPos = m_gachaParticleArray[i].transform.localPosition;
                vPos.x = 25;
                m_gachaParticleArray[i].transform.localPosition = vPos;
            }

            m_vecStartPosArray[i] = m_gachaParticleArray[i].transform.localPosition;
            m_gachaParticleArray[i].transform.localPosition = new Vector3(25, -113, 0);

            UnityUtil.SetLayerRecursively(m_gachaParticleArray[i].transform, UnityLayer.Hide);
        }

        m_bInit = true;
        b_IsPlay = false;
        m_stateBtnBg.controlIsEnabled = false;

        UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Hide);
        gameObject.layer = UnityLayer.Hide;

    }

    public void HideToPosition()
    {
        if (m_bInit == true)
        {
            for (int i = 0; i < 11; i++)
            {
                m_gachaParticleArray[i].transform.localPosition = new Vector3(-1000, -1000, 0);
                UnityUtil.SetLayerRecursively(m_gachaParticleArray[i].transform, UnityLayer.Hide);
            }
        }
    }

    /// <summary>
    /// Puts every icon, hidden, at the launch point (24, -87, 0); MoveKeyObj calls this before each
    /// fly-in.
    /// </summary>
    public void Reset()
    {
        if (m_bInit == true)
        {
            for (int i = 0; i < 11; i++)
            {
                m_gachaParticleArray[i].transform.localPosition = new Vector3(24, -87, 0);
                UnityUtil.SetLayerRecursively(m_gachaParticleArray[i].transform, UnityLayer.Hide);
            }
        }
    }

    /// <summary>
    /// Clears the old list only when a different list object is passed, then keeps a reference to
    /// the new one. Count must not exceed eleven, or indexing m_gachaParticleArray throws.
    /// </summary>
    public void SetIconItemListData(BCryptList<FishingItem> _listItemData)
    {
        if (!ReferenceEquals(m_gachaIconDataList, _listItemData))
        {
            m_gachaIconDataList.Clear();
        }
        m_gachaIconDataList = _listItemData;
        m_iItemCount = m_gachaIconDataList.Count;

        for (int i = 0; i < m_iItemCount; i++)
        {
            m_gachaParticleArray[i].transform.GetComponent<GachaIcon>().Init(m_gachaIconDataList[i]);
            UnityUtil.SetLayerRecursively(m_gachaParticleArray[i].transform, UnityLayer.Hide);
        }
    }

    /// <summary>
    /// Switches this object to Hide_Input and starts the fly-in coroutine by name.
    /// </summary>
    public void StartAnimation()
    {
        gameObject.layer = UnityLayer.Hide_Input;
        StartCoroutine("MoveKeyObj");
    }

    /// <summary>
    /// Shows the icons one at a time. Each frame, f_startTime grows by deltaTime × 5.5 (about 0.09
    /// at 60 fps), and the current icon is slerped from where it is toward its slot by that
    /// fraction. Vector3.Slerp clamps the fraction at 1, which lands the icon exactly. Once the
    /// icon is within 0.01 units, the timer resets and the next icon is shown.
    /// </summary>
    IEnumerator MoveKeyObj()
    {
        m_stateBtnBg.SetToggleState(1);

        yield return new WaitForSeconds(0.0f);
        float f_startTime = 0.0f;
        int i = 0;

        b_IsPlay = true;

        m_gachaUICam.HideGuideArrow();
        Reset();

        UnityUtil.SetLayerRecursively(m_gachaParticleArray[0].transform, UnityLayer.Show_Input);
        UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Show_Input);

        m_gachaUICam.m_keyInfoPanel.Dismiss();
        m_stateBtnBg.controlIsEnabled = false;

        PluginManager.LockInputTimer(2.0f);

        while (i < m_iItemCount)
        {
            f_startTime += Time.deltaTime * 5.5f;
            if (Vector3.Distance(m_gachaParticleArray[i].transform.localPosition, m_vecStartPosArray[i]) > 0.01f)
            {
                Vector3 plusVec = Vector3.Slerp(m_gachaParticleArray[i].transform.localPosition, m_vecStartPosArray[i], f_startTime);
                m_gachaParticleArray[i].transform.localPosition = plusVec;
            }
            else
            {
                f_startTime = 0;
                i++;
                if (i < m_iItemCount)
                {
                    UnityUtil.SetLayerRecursively(m_gachaParticleArray[i].transform, UnityLayer.Show_Input);
                }
            }
            yield return null;
        }

        // The background accepts taps only after every icon has arrived; with a Count of zero this
        // happens at once.
        m_stateBtnBg.controlIsEnabled = true;

        m_stateBtnBg.AddInputDelegate(DelegateBtnInput);

        yield return null;
    }

    /// <summary>
    /// Ends the sequence the same way a tap does. It moves the icons off-screen, hides the
    /// background and removes its handler so later taps do nothing, and starts the box model's exit
    /// animation. It also brings back the key info UI, the guide arrow and the probability button.
    /// </summary>
    public void End11xGacha()
    {
        b_IsPlay = false;

        HideToPosition();
        m_stateBtnBg.SetToggleState(0);
        UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Hide);

        m_stateBtnBg.RemoveInputDelegate(DelegateBtnInput);

        m_gacha3dBoxCam.StopModelAnimationExit();

        m_gachaUICam.ShowKeyInfoUI();
        m_gachaUICam.ShowGuideArrow();

        m_gachaUICam.m_keyInfoPanel.BringIn();
        m_gachaUICam.SetProbabilityBtn();
        gameObject.layer = UnityLayer.Hide;
    }

    void DelegateBtnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (D.L) { Debug.Log("touch black"); }

            b_IsPlay = false;

            HideToPosition();
            m_stateBtnBg.SetToggleState(0);

            UnityUtil.SetLayerRecursively(m_stateBtnBg.transform, UnityLayer.Hide);

            m_stateBtnBg.RemoveInputDelegate(DelegateBtnInput);

            m_gacha3dBoxCam.StopModelAnimationExit();

            m_gachaUICam.ShowKeyInfoUI();
            m_gachaUICam.ShowGuideArrow();

            m_gachaUICam.m_keyInfoPanel.BringIn();
            m_gachaUICam.SetProbabilityBtn();
            gameObject.layer = UnityLayer.Hide;
        }
    }
}
