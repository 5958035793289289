/*
 * Shows one fish book entry: up to three fish slots, a reward button with its item icon and grade
 * mark, and a stamp shown once the reward is claimed. Init stores the book id and data, places the
 * hidden-fish help button and calls SetCollectionListUI. That method builds or reuses the
 * FishBookInfoBtn children, picks the FishBookState from the collected fish and the reward
 * progress, then loads the reward icon and styles the button. Pressing the reward button sends a
 * reward request for m_iReqRewardGrade. On success a stamp-and-flash coroutine rebuilds the entry
 * with animation; on return code 301 a sync request is sent and the entry is rebuilt without
 * animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishBookSubListItem : MonoBehaviour
{
    /// <summary>
    /// Raised from each info button's callback with this entry, the fish id and whether that fish
    /// was caught.
    /// </summary>
    public delegate void DelegateRequestFishInfo(FishBookSubListItem subFishBook, string strFishId, bool bGotFish);
    public delegate void DelegateRewardComplete(FishBookSubListItem subFishBook);
    /// <summary>
    /// Type of m_delGoMyInven, which Popup_FullSlot calls when the player confirms.
    /// </summary>
    public delegate void DelegateGoShop();

    /// <summary>
    /// Chosen in SetCollectionListUI or SetRewardStateInfo. SetRewardStateUI, Update and the tip
    /// popup read it.
    /// </summary>
    private FishBookState m_eFishBookState = FishBookState.Collecting;

    public bool[] m_arrGotFish = new bool[3];

    /// <summary>
    /// Parents for the created info buttons, indexed by slot 0 to 2, so it needs an entry for every
    /// slot that gets a button.
    /// </summary>
    public Transform[] m_arrTmFishInfoBox = null;

    public PackedSprite m_imgBGItem = null;
    public UIPanel m_stampPanel = null;
    public UIPanel m_whitePanel = null;
    public UIButton m_btnReward = null;
    /// <summary>
    /// Cached in Init and returned by TestCode.
    /// </summary>
    private Transform m_tmReward = null;

    public Transform m_tmBtnHiddenHelp = null;

    public GameObject m_objActiveBtn = null;
    public GameObject m_objActiveBtnCover = null;
    public GameObject m_objInactiveBtn = null;

    public SpriteText m_textBookTitle = null;
    public SpriteText m_textRewardBtnName = null;

    public SpriteText m_textRewardItemName = null;
    public SpriteText m_textRewardItemCount = null;
    /// <summary>
    /// Taken from the count text's renderer in SetRewardIcon. SetRewardStateUI writes colors into
    /// it, so SetRewardIcon must run first.
    /// </summary>
    private Material m_mtrlItemCountText = null;
    public SpriteText m_textRewardListBtn = null;

    private static Color Color_Brown = new Color(0.29f, 0.16f, 0.02f);
    private static Color Color_Gray = new Color(0.2f, 0.2f, 0.2f);

    /// <summary>
    /// Buttons are appended in creation order. SetCollectionListUI reuses one when the list count
    /// is greater than the slot index.
    /// </summary>
    private List<FishBookInfoBtn> m_listFishInfoBtn = new List<FishBookInfoBtn>();

    public string m_strMainBookId = null;
    public FishBookData m_data = null;

    /// <summary>
    /// Grade whose reward is shown. SetRewardStateInfo may move it to the next grade.
    /// </summary>
    private int m_iCurrRewardGrade;
    /// <summary>
    /// Current grade plus one, capped at 7.
    /// </summary>
    private int m_iNextRewardGrade;
    /// <summary>
    /// Grade sent in the reward request, copied from the icon's grade in SetRewardIcon.
    /// </summary>
    private int m_iReqRewardGrade = 1;

    private string m_strRewardId = null;
    private int m_iRewardCount = 0;

    public DelegateRequestFishInfo m_delRequestFishInfo = null;
    public DelegateRewardComplete m_delRewardComplete = null;
    public DelegateGoShop m_delGoMyInven = null;

    private SpriteRoot m_imgReward = null;

    private GameObject m_objRewardGrade = null;
    private GradeMark m_gradeMarkScript = null;

    private GameObject m_objRewardItem = null;

    /// <summary>
    /// True while the stamp coroutine runs. Update then leaves the button scale alone.
    /// </summary>
    private bool m_bAnimationTime = false;

    public Transform TestCode
    {
        get { return m_tmReward; }
    }

    private void Start()
    {
        // Keeps the white flash panel hidden until PlayStampAnimationAfter shows it.
        UnityUtil.SetLayerRecursively(m_whitePanel.transform, UnityLayer.Hide);
    }

    private void Update()
    {
        if (m_bAnimationTime == false)
        {
            if (m_eFishBookState == FishBookState.PreRewardComplete)
            {
                // Applies the shared scale from PopupFishBookCamera only while a reward is waiting
                // to be claimed. Other states reset the scale to one in SetRewardStateUI.
                m_btnReward.transform.localScale = PopupFishBookCamera.Instance.m_vRewardBtnScale;
            }
        }
    }


    /// <summary>
    /// Sets up the entry. The stamp panel starts hidden and the first build runs without animation.
    /// </summary>
    public void Init(string mainBookId, FishBookData data)
    {
        UnityUtil.SetButtonScript(this);

        UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Hide);

        m_strMainBookId = mainBookId;
        m_data = data;

        m_textBookTitle.LocalizedText = data.m_strFishBookID;

        // The rewards-list button always gets the same localization key.
        m_textRewardListBtn.LocalizedText = "#FishBookRewardInfoList";

        if (m_data != null)
        {
            SetHiddenHelpBtn();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_tmBtnHiddenHelp, UnityLayer.Hide);
        }

        m_tmReward = m_btnReward.transform;

        SetCollectionListUI(false);
    }

    /// <summary>
    /// Shows the help button only when the book's first fish is hidden, placed right of the title.
    /// x is the smaller of the title's max and actual width plus the sprite width, plus 1 when that
    /// is under 58. Example: title 40 and sprite 12 give 52, which becomes 53; title 60 gives 72,
    /// left as is.
    /// </summary>
    private void SetHiddenHelpBtn()
    {
        FishData fishData = GameData.GetFish(m_data.m_strFishID1);

        if (fishData != null && GameData.IsHiddenFish(fishData) == true)
        {
            UnityUtil.SetLayerRecursively(m_tmBtnHiddenHelp, UnityLayer.Show_Input);

            SpriteRoot spriteRoot = m_tmBtnHiddenHelp.gameObject.GetComponent<SpriteRoot>();
            Vector3 pos = m_tmBtnHiddenHelp.localPosition;
            pos.x = Mathf.Min(m_textBookTitle.maxWidth, m_textBookTitle.TotalWidth) + spriteRoot.width;
            pos.x += (58f <= pos.x) ? 0 : 1;

            m_tmBtnHiddenHelp.localPosition = pos;
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_tmBtnHiddenHelp, UnityLayer.Hide);
        }
    }

    public FishBookState GetFishBookState()
    {
        return m_eFishBookState;
    }

    private void PlayStampAnimation()
    {
        this.StartCoroutine(PlayStampAnimationAfter());
    }

    /// <summary>
    /// Locks input and marks the animation, then waits one frame before showing the stamp with its
    /// sound. After 0.6 s the stamp is swapped for the white panel at unit scale, and the entry is
    /// rebuilt with animation so the grade mark animates. After another second input is unlocked
    /// and the white panel is hidden.
    /// </summary>
    private IEnumerator PlayStampAnimationAfter()
    {
        m_bAnimationTime = true;
        UIManager.instance.LockInput();
        yield return null;

        UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Show_NoInput);
        m_stampPanel.BringIn();

        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);


        yield return new WaitForSeconds(.6f);

        UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Hide);

        UnityUtil.SetLayerRecursively(m_whitePanel.transform, UnityLayer.Show_NoInput);
        m_whitePanel.transform.localScale = Vector3.one;
        m_whitePanel.BringIn();

        SetCollectionListUI(true);

        yield return new WaitForSeconds(1.0f);

        UIManager.instance.UnlockInput();
        m_bAnimationTime = false;

        UnityUtil.SetLayerRecursively(m_whitePanel.transform, UnityLayer.Hide);
    }

    /// <summary>
    /// A slot id of "0", compared case-insensitively, marks an empty slot.
    /// </summary>
    private bool IsExistFishBookList(string strFishId)
    {
        if (string.Compare(strFishId, "0", true) != 0)
            return true;

        return false;
    }

    /// <summary>
    /// Reads the collected grade and the current reward grade, and whether the reward for that
    /// grade is already complete. bGotFishAll stays true only if every non-empty slot's button
    /// reports its fish as caught. It also stays true when all three slots are "0".
    /// </summary>
    private void SetCollectionListUI(bool bAnim)
    {
        int iGotFishGrade = FishBookInfo.Instance.GetDataParam(m_data.m_strFishBookID).m_iGotFishGrade;
        int iRewardGrade = FishBookInfo.Instance.GetRewardGrade(m_data.m_strFishBookID);

        bool bRewardComplete = UserInfo.Instance.IsFishbookComplete(m_data.m_strFishBookID, iRewardGrade);
        bool bGotFishAll = true;

        string[] arrCollectionString = { m_data.m_strFishID1, m_data.m_strFishID2, m_data.m_strFishID3 };

        FishBookInfoBtn fishInfoBtn = null;
    

        // The prefab is loaded on each call, even when every button is reused.
        Object objInfoBtn = Resources.Load("UI/FishBookPanel/FishBookInfoBtn");
        for (int i = 0; i < arrCollectionString.Length; ++i)
        {
            if (IsExistFishBookList(arrCollectionString[i]) == false)
                continue;

            // Reused buttons are given the slot id again, so their caught state is read fresh.
            if (m_listFishInfoBtn.Count > i)
            {
                fishInfoBtn = m_listFishInfoBtn[i];

                fishInfoBtn.Init(arrCollectionString[i],
                    (strFishId, bGotState) =>
                    {
                        m_delRequestFishInfo(this, strFishId, bGotState);
                    });
            }
            else
            {
                // A new button goes under its slot's box at z -0.1, in front of the box.
                GameObject goFishInfoBtn = Instantiate(objInfoBtn) as GameObject;

                goFishInfoBtn.transform.parent = m_arrTmFishInfoBox[i];
                goFishInfoBtn.transform.localPosition = new Vector3(0, 0, -0.1f);

                fishInfoBtn = goFishInfoBtn.GetComponent<FishBookInfoBtn>();
                fishInfoBtn.Init(arrCollectionString[i],
                    (strFishId, bGotState) =>
                    {
                        m_delRequestFishInfo(this, strFishId, bGotState);
                    });

                m_listFishInfoBtn.Add(fishInfoBtn);
            }

            if (fishInfoBtn.GetGotFishState() == false)
                bGotFishAll = false;
        }

        m_iCurrRewardGrade = FishBookInfo.Instance.GetRewardGrade(m_data.m_strFishBookID);
        m_iNextRewardGrade = m_iCurrRewardGrade + 1;

        // Example: current grade 6 gives next grade 7. Current grade 7 would give 8, which is
        // capped back to 7.
        if (7 <= m_iNextRewardGrade)
        {
            m_iNextRewardGrade = 7;
        }


        // A completed reward advances through SetRewardStateInfo. If all fish are caught, an
        // animated rebuild after a claim also advances; a plain rebuild marks the current grade
        // ready to claim. Otherwise the entry keeps collecting for the current grade.
        if (bRewardComplete == true)
        {
            SetRewardStateInfo(iGotFishGrade, bRewardComplete);
        }
        else if (bGotFishAll == true)
        {
            if (bAnim == true)
            {
                SetRewardStateInfo(iGotFishGrade, bRewardComplete);
            }
            else
            {
                m_eFishBookState = FishBookState.PreRewardComplete;

                FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iCurrRewardGrade, out m_strRewardId, out m_iRewardCount);
            }
        }
        else
        {
            m_eFishBookState = FishBookState.Collecting;

            FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iCurrRewardGrade, out m_strRewardId, out m_iRewardCount);
        }

        // When the lookup gives no reward id, the icon and button keep what they showed before.
        if (m_strRewardId != null)
        {
            SetRewardIcon(m_strRewardId, m_iRewardCount, m_iCurrRewardGrade, bAnim);
            SetRewardStateUI();
        }
    }


    /// <summary>
    /// Compares the collected grade with the current reward grade and moves the current grade to
    /// the next one where needed. Example: collected 3, current 2 becomes PreRewardComplete with
    /// the grade-3 reward and current 3. Collected 2, current 2 keeps collecting toward grade 3.
    /// Collected 7, current 7 stays at 7 and is RewardComplete or PreRewardComplete.
    /// </summary>
    private void SetRewardStateInfo(int iGotFishGrade, bool bRewardComplete)
    {
        if (iGotFishGrade > m_iCurrRewardGrade)
        {
            m_eFishBookState = FishBookState.PreRewardComplete;

            FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iNextRewardGrade, out m_strRewardId, out m_iRewardCount);

            m_iCurrRewardGrade = m_iNextRewardGrade;
        }
        else if (iGotFishGrade < 7)
        {
            m_eFishBookState = FishBookState.Collecting;

            FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iNextRewardGrade, out m_strRewardId, out m_iRewardCount);

            m_iCurrRewardGrade = m_iNextRewardGrade;
        }
        else
        {
            if (bRewardComplete == true)
                m_eFishBookState = FishBookState.RewardComplete;
            else
                m_eFishBookState = FishBookState.PreRewardComplete;

            FishBookInfo.Instance.GetRewardItemInfo(m_data.m_strFishBookID, m_iCurrRewardGrade, out m_strRewardId, out m_iRewardCount);
        }
    }


    /// <summary>
    /// Removes the previous icon and loads the new one through a callback. Texts, the count
    /// material and the grade mark are set at once. The request grade follows the shown grade, so
    /// the claim asks for what the player sees.
    /// </summary>
    private void SetRewardIcon(string strItemd, int iItemCount, int iItemGrade, bool bAnim)
    {
        m_iReqRewardGrade = iItemGrade;

        GameObject objResultIcon = null;
        Transform tmObj = null;

        if (m_objRewardItem != null)
        {
            UnityUtil.DestroyIcon(m_objRewardItem);
            m_objRewardItem = null;
        }

        ItemLoader.LoadIcon(this, strItemd,
            (IconLoadResult result) =>
            {
                // The icon is parented under the reward button at a small z offset, scaled 0.6 for
                // gold and 0.8 otherwise, then resized.
                m_objRewardItem = result.go;

                if (m_objRewardItem != null)
                {
                    m_imgReward = m_objRewardItem.GetComponent<SpriteRoot>();

                    if (m_imgReward == null)
                    {
                        if (D.L) Debug.LogError("reward icon null");
                    }

                    // Repeats the Collecting tint from SetRewardStateUI, so an icon that arrives
                    // after that method ran is still grayed.
                    if (m_eFishBookState == FishBookState.Collecting)
                    {
                        m_imgReward.Color = new Color(0.45f, 0.45f, 0.45f, 1.0f);
                    }

                    tmObj = m_objRewardItem.transform;

                    tmObj.parent = m_btnReward.transform;
                    tmObj.localPosition = new Vector3(0, 0.4f, -0.1f);


                    if (GameData.IsGold(strItemd) == true)
                    {
                        tmObj.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    }
                    else
                    {
                        tmObj.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    }

                    UnityUtil.ResizeIcon(m_objRewardItem, 24);
                    UnityUtil.ScanChildrenOfUIListItem(m_objRewardItem);
                }
            }, true);

        m_textRewardItemName.LocalizedText = Localization.Get(strItemd);
        // Example: a count of 5 shows as "x5".
        m_textRewardItemCount.Text = "x" + iItemCount;

        if (m_textRewardItemCount.gameObject)
        {
            m_mtrlItemCountText = m_textRewardItemCount.gameObject.GetComponent<Renderer>().material;
        }

        Localization.ResizeMultilineLocalizedText(m_textRewardItemName, m_textRewardItemName.Text);

        // The grade mark is created once, at 47% of the button's width and height, and reused on
        // later rebuilds.
        if (m_objRewardGrade == null)
        {
            m_objRewardGrade = UnityUtil.LoadGradeMark(m_btnReward.transform,
                new Vector3(m_btnReward.width * 0.47f, m_btnReward.height * 0.47f, -0.2f));
            m_gradeMarkScript = m_objRewardGrade.GetComponent<GradeMark>();
        }

        if (m_gradeMarkScript != null)
        {
            int iGrade = iItemGrade;
            // Animated rebuilds play the grade change over 0.5 s; plain rebuilds set the grade
            // directly.
            if (bAnim == true)
            {
                 m_gradeMarkScript.PlayAnimation(iGrade, 0.5f);
            }
            else
            {
                 m_gradeMarkScript.SetGrade(iGrade);
            }
        } 
    }

    /// <summary>
    /// Styles the button and texts for the state. Collecting grays them and shows the disabled
    /// inactive button. PreRewardComplete shows the enabled active button with its cover and a "get
    /// reward" label. RewardComplete shows the active button disabled, with the stamp.
    /// </summary>
    private void SetRewardStateUI()
    {
        bool bGrayStyleItemCount = false;

        switch (m_eFishBookState) {
            case FishBookState.Collecting:
                bGrayStyleItemCount = true;

                m_textRewardItemName.Color = Color_Gray;

                if (m_imgReward != null)
                {
                    m_imgReward.Color = new Color(0.45f, 0.45f, 0.45f, 1.0f);
                }

                UnityUtil.SetLayerRecursively(m_textRewardBtnName, UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_objActiveBtn, UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_objActiveBtnCover, UnityLayer.Hide);
                // Resets the scale here because Update only sets it in PreRewardComplete.
                m_btnReward.transform.localScale = Vector3.one;
                m_btnReward.controlIsEnabled = false;
                break;

            case FishBookState.PreRewardComplete:
                bGrayStyleItemCount = false;

                m_textRewardBtnName.LocalizedText = Localization.Get("#QuestGetReward");
                m_textRewardBtnName.Color = Color_Brown;

                m_textRewardItemName.Color = Color_Brown;

                UnityUtil.SetLayerRecursively(m_textRewardBtnName, UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_objActiveBtnCover, UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_objActiveBtn, UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Hide);
                m_btnReward.controlIsEnabled = true;
                break;

            case FishBookState.RewardComplete:
                bGrayStyleItemCount = false;

                m_textRewardBtnName.LocalizedText = Localization.Get("#RewardComplete");
                m_textRewardBtnName.Color = Color_Brown;

                m_textRewardItemName.Color = Color_Brown;

                UnityUtil.SetLayerRecursively(m_objActiveBtn, UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_objInactiveBtn, UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_objActiveBtnCover, UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_stampPanel.transform, UnityLayer.Show_NoInput);
                m_btnReward.transform.localScale = Vector3.one;
                m_btnReward.controlIsEnabled = false;
                break;
        }

        // The count text turns light gray with a gray outline while collecting, and white with a
        // brown outline otherwise.
        if (bGrayStyleItemCount)
        {
            m_mtrlItemCountText.SetColor("_Color", new Color(0.847f, 0.847f, 0.847f));
            m_mtrlItemCountText.SetColor("_OutlineColor", new Color(0.368f, 0.368f, 0.368f));
        }
        else
        {
            m_mtrlItemCountText.SetColor("_Color", Color.white);
            m_mtrlItemCountText.SetColor("_OutlineColor", new Color(0.28f, 0.16f, 0.01f));
        }

        // Resizes the button label to fit within two lines.
        Localization.ResizeToCustomLineLocalizedText(m_textRewardBtnName, m_textRewardBtnName.Text, 2);
    }

    private void OnHiddenFishHelp()
    {
        if (D.L) Debug.Log("OnHiddenFishHelp()");
        GParticleCamera.ShowToolTip("#Fishbook_HiddenDesc", m_tmBtnHiddenHelp, TextAnchor.LowerLeft);
    }

    /// <summary>
    /// Does nothing while the parent popup blocks the sub list. Otherwise it opens the tip popup
    /// with the current grade and state.
    /// </summary>
    private void OnRewardInfo()
    {
        if (PopupFishBookCamera.Instance.m_bBlockSubList)
            return;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        PopupFishBookTipCamera popupFishBookTip = PopupFishBookTipCamera.Instantiate();

        popupFishBookTip.Init();
        popupFishBookTip.Show(m_data, m_iCurrRewardGrade, m_eFishBookState);
    }

    /// <summary>
    /// Does nothing while the parent popup blocks the sub list. For a gold reward, the gold
    /// achievement is updated with the current gold before the request is sent.
    /// </summary>
    private void OnReward()
    {
        if (PopupFishBookCamera.Instance.m_bBlockSubList)
            return;

        if (D.L) Debug.Log("OnReward");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSuccess);

        if (GameData.IsCash(m_strRewardId))
        {
        }
        else if (GameData.IsGold(m_strRewardId))
        {
            AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
        }

        RequestFishBookComplete();
    }

    /// <summary>
    /// Sends the book id and m_iReqRewardGrade. On return code 301 it sends a sync request and, if
    /// that succeeds, rebuilds without animation; if the sync fails it shows the reward response's
    /// error. Any other failure shows the reward response's error. Success runs the stamp
    /// animation, which rebuilds the entry itself.
    /// </summary>
    private void RequestFishBookComplete()
    {
        FishingReqFishBookReward req = new FishingReqFishBookReward();
        req.m_strFishbookID = m_data.m_strFishBookID;
        req.m_iRewardGrade = m_iReqRewardGrade;

        if (D.L) Debug.LogError("Req id : "+ req.m_strFishbookID + ", req.m_iRewardGrade : " + req.m_iRewardGrade);

        PhpManager.Instance.SendRequest(req,
            (FishingResFishBookReward res) =>
            {
                if (res.IsReturnFail == true)
                {
                    if (res.m_iReturnCode == 301)
                    {
                        FishingReqFishBookSync reqSync = new FishingReqFishBookSync();

                        PhpManager.Instance.SendRequest(reqSync,
                            (FishingResFishBookSync resSync) =>
                            {
                                if (resSync.IsReturnFail == true)
                                {
                                    if (D.L) Debug.LogError("FishingReqFishBookSync fail. resSync.m_iReturnCode : " + resSync.m_iReturnCode);

                                    PopupCamera.ShowProtocolErrorMsg(res);
                                }
                                else
                                {
                                    SetCollectionListUI(false);
                                }
                            });
                    }
                    else 
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                    }
                }
                else
                {
                    PlayStampAnimation();

                    if (res.m_iAddCash > 0)
                    {
                    }
                    else if (res.m_iAddGold > 0)
                    {
                        AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
                    }


                    // Only during play are the equip UI and the pause menu's new marks refreshed.
                    if (UnityScene.IsInGame == true)
                    {
                        InGameEquipUI3.Refresh();

                        PopupInGamePauseCamera.Instance.UpdateNewMark();
                    }
                }
            });
    }

    /// <summary>
    /// Shows a full-slot message with a confirm button. Confirming hides the popup and calls
    /// m_delGoMyInven if it is set.
    /// </summary>
    private void Popup_FullSlot()
    {
        PopupCamera popup = PopupCamera.Instantiate();

        Localization.SetSpriteText(popup.m_textContents, "#GachaFullSlotMsg");
        Localization.SetSpriteText(popup.m_buttonYes, "#GachaFullSlotOK");
        popup.m_delegateHide = (PopupCamera p) =>
        {
            // No Process
        };
        popup.m_delegateCommand = (p, yes) =>
        {
            popup.Hide();
            if (yes == true && m_delGoMyInven != null)
            {
                m_delGoMyInven();
            }
        };

        popup.Show();
    }
}
