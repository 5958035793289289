/*
 * Drives a mission popup: a framed panel with three mission slots, a reward display and a
 * countdown, over a 3D view that a secondary camera renders into a texture. Show queues the popup
 * through PopupPriorityManager; ShowNow builds the render texture and starts the render camera,
 * whose third ready callback starts ShowAfter to bring the panel in. The slots are MissionItem
 * instances whose callbacks show fish in the render camera and, once the third slot finishes,
 * unlock the refresh button and show the event tags. Reward claims and mission refreshes are
 * server requests whose replies replace MissionInfo.Data and replay the slot animation. The
 * refresh button's enabled state doubles as a busy flag that OnClose checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupMissionCamera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateHide();
    public delegate void DelegateShow();

    /// <summary>
    /// Both callbacks start as empty delegates so ShowAfter and HideAfter can invoke them with no
    /// null check when nobody has subscribed.
    /// </summary>
    public DelegateShow m_delegateShow = delegate{};
    public DelegateHide m_delegateHide = delegate{};

    public Camera m_camera;
    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public Camera m_renderCamera;
    public Renderer m_render;
    private RenderTexture m_renderTexture;
    public Transform[] m_arrTmMissionPos;
    public GameObject m_objRewardItem;
    public GameObject m_objRewardMoney;
    public Transform m_tmRewardItemPos;
    public Transform m_tmRewardMoneyPos;
    public UIButton m_btnClose;
    public UIButton m_btnNewMission;
    public GameObject m_objNewMissionEnable;
    public GameObject m_objNewMissionDisable;
    public UIButton m_btnReward;
    public GameObject m_objRewardEnable;
    public GameObject m_objRewardDisable;
    public GameObject m_objEventTag;
    public GameObject m_objSpecialEventTag;
    public Transform m_tmEventArrow;
    public SpriteText m_textPopupTitle;
    public SpriteText m_textRewardTitle;
    public SpriteText m_textEvent;
    public SpriteText m_textSpecialEvent;
    public SpriteText m_textAmount;
    public SpriteText m_textEventPercent;
    public SpriteText m_textItemCnt;
    public SpriteText m_textItemName;
    public SpriteText m_textRemainTimeTitle;
    public SpriteText m_textRemainTime;
    public SpriteText m_textPopupDesc;
    public SpriteText m_textNewMissionBtn;
    public SpriteText m_textGetRewardBtn;
    public UIPanel m_panelCompleteStamp;
    public bool m_bTest;
    private bool m_bFirstMission;
    /// <summary>
    /// Cleared by UpdateRemainTime once the mission is complete, so the countdown freezes; a
    /// successful RefreshMission sets it again.
    /// </summary>
    private bool m_bUpdateRemainTime = true;
    /// <summary>
    /// Set when a reward request fails, so a later OnClose hides the popup instead of sending the
    /// claim again.
    /// </summary>
    private bool m_bRewardException;
    /// <summary>
    /// Copied from MissionInfo.m_bExistEvent by SetMissionEventTag; DelegateLoopAni does nothing
    /// while it is false.
    /// </summary>
    private bool m_bEventMission;
    private bool m_bShow;
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    /// <summary>
    /// One MissionItem per slot, rebuilt by SetMissionUI; RefreshMission and PlayRandomAnimation
    /// index entries 0 to 2 directly, so at least three slots are required.
    /// </summary>
    private List<MissionItem> m_listMissionScript = new List<MissionItem>();
    /// <summary>
    /// The ten random fish ids from the current MissionData, handed to every MissionItem.Init.
    /// </summary>
    private List<string> m_listRandomFish = new List<string>();
    private List<GameObject>[] m_listAnimFish = new List<GameObject>[3];
    /// <summary>
    /// Slot objects instantiated once by LoadSilhouetteItem and reused on every later SetMissionUI
    /// call.
    /// </summary>
    private List<GameObject> m_listMissionSilhouette = new List<GameObject>();

    private GameObject m_objReward;
    private SpriteRoot m_imgEventArrow;

    private InGameProc m_inGameProc;
    private LoopAnimation m_aniSpecialEffect;
    private AquaRenderCamera m_renderScript;
    /// <summary>
    /// Non-null only between a successful reward reply and the answer to its dialog; see OnReward.
    /// </summary>
    private PopupCamera m_popup;

    /// <summary>
    /// True from ShowNow until HideAfter has started hiding; Update reads the same flag to decide
    /// whether the countdown is refreshed.
    /// </summary>
    public bool IsShow
    {
        get { return m_bShow; }
    }

    public Camera GetCamera()
    {
        return m_camera;
    }

    /// <summary>
    /// Per-frame callback of m_aniSpecialEffect; it pulses the alpha of the event texts and arrow,
    /// and drives each slot's special effect when the mission is special.
    /// </summary>
    private void DelegateLoopAni(float v)
    {
        if (m_bEventMission)
        {
            // The phase is reversed before use, and the reversed value is also what the slots
            // receive.
            v = 1f - v;
            float value = UnityUtil.Interpolation((EZAnimation.EASING_TYPE)21, v, 0.9f, 1f, 0.1f);
            Color color = m_textEvent.Color;

            if (MissionInfo.IsGoldEvent())
            {
                color.a = value;
                m_textEvent.Color = color;

                color = m_textEventPercent.Color;
                color.a = value;
                m_textEventPercent.Color = color;

                color = m_imgEventArrow.Color;
                color.a = value;
                m_imgEventArrow.Color = color;
            }

            // Gold and special checks are independent, so both may run in one frame; the special
            // branch runs second and forces the arrow to alpha 0, which overrides the gold branch.
            if (MissionInfo.IsSpecialMission())
            {
                color = m_textSpecialEvent.Color;
                color.a = value;
                m_textSpecialEvent.Color = color;

                color = m_imgEventArrow.Color;
                color.a = 0f;
                m_imgEventArrow.Color = color;

                for (int i = 0; i < m_listMissionScript.Count; ++i)
                {
                    m_listMissionScript[i].UpdateSpecialMissionEffect(v);
                }
            }
        }
    }

    /// <summary>
    /// Callback of the 0.2 second fade built in Init; the overlay's alpha is half the progress, so
    /// a progress of 1 gives alpha 0.5.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

        // The overlay is enabled and stretched to 1.1 times full size only when a show starts, and
        // it is disabled only when a hide ends.
        if (ani == TimeAnimation.Ani.BeginShow)
        {
            m_imgBlack.gameObject.SetActive(true);
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
        }
        else if (ani == TimeAnimation.Ani.EndShow)
        {
            m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
            m_imgBlack.gameObject.SetActive(true);
            m_imgBlack.Color = new Color(1f, 1f, 1f, 0.5f);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    public void OnEscape()
    {
        OnClose();
    }

	private void Start () 
    {
	}

    /// <summary>
    /// Must run before Show, since it builds m_aniBlack, finds the event arrow sprite and sets the
    /// first button states; the arrow starts on the hidden layer.
    /// </summary>
    public void Init()
    {
        if (D.L) Debug.Log("Init");

        UnityUtil.SetButtonScript(this);
        // The 0.2 second duration here matches the wait in HideAfter, so the fade ends before the
        // popup is popped and deactivated.
        m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        m_inGameProc = Singleton<InGameProc>.Instance;
        m_imgEventArrow = m_tmEventArrow.gameObject.GetComponent<SpriteRoot>();
        UnityUtil.SetLayerRecursively(m_imgEventArrow.gameObject, UnityLayer.Hide);

        SetDefaultLocalization();
        SetMissionEventTag();
        SetHeadButtonUI();
        SetTailButtonUI();
    }

    /// <summary>
    /// While the mission is complete the close button is hidden, and the reward button is enabled
    /// instead by SetRewardBtnUI.
    /// </summary>
    private void SetHeadButtonUI()
    {
        if (MissionInfo.CheckMissionComplete())
        {
            m_btnClose.gameObject.SetActive(false);
        }
        else
        {
            m_btnClose.gameObject.SetActive(true);
        }
    }

    private void SetTailButtonUI()
    {
        SetNewMissionBtnUI();
        SetRewardBtnUI();
    }

    /// <summary>
    /// A complete mission locks the refresh button, which also makes OnClose ignore close requests
    /// until the button is unlocked again.
    /// </summary>
    private void SetNewMissionBtnUI()
    {
        if (MissionInfo.CheckMissionComplete())
        {
            LockRefreshBtnUI();

            m_objNewMissionEnable.SetActive(false);
            m_objNewMissionDisable.SetActive(true);
        }
        else
        {
            UnlockRefreshBtnUI();

            m_objNewMissionEnable.SetActive(true);
            m_objNewMissionDisable.SetActive(false);
        }
    }

    /// <summary>
    /// The reward button accepts input only while the mission is complete; the enable and disable
    /// child objects give the matching look.
    /// </summary>
    private void SetRewardBtnUI()
    {
        if (MissionInfo.CheckMissionComplete())
        {
            m_btnReward.controlIsEnabled = true;

            m_objRewardEnable.SetActive(true);
            m_objRewardDisable.SetActive(false);
        }
        else
        {
            m_btnReward.controlIsEnabled = false;

            m_objRewardEnable.SetActive(false);
            m_objRewardDisable.SetActive(true);
        }
    }

    private void SetDefaultLocalization()
    {
        m_textPopupTitle.LocalizedText = "#MissionPopupTitle";
        m_textRewardTitle.LocalizedText = Localization.Get("#Reward") + " :";
        m_textEvent.Text = "EVENT";
        m_textSpecialEvent.Text = "EVENT";
        m_textRemainTimeTitle.LocalizedText = "#MissionRemainTitle";
        m_textPopupDesc.LocalizedText = "#MissionDesc";
        m_textNewMissionBtn.LocalizedText = "#GetNewMissionBtn";
        m_textGetRewardBtn.LocalizedText = "#QuestGetReward";
    }

	/// <summary>
	/// Advances the black fade and the event pulse every frame; the countdown text is refreshed
	/// only while the popup is shown and not frozen.
	/// </summary>
	private void Update () 
    {
        m_aniBlack.Update();

        if (m_aniSpecialEffect != null)
        {
            m_aniSpecialEffect.Update();
        }

        if (m_bShow && m_bUpdateRemainTime)
        {
            UpdateRemainTime();
        }
	}

    /// <summary>
    /// Opens the NPC explanation dialog; closing it hides the event tags and starts the slot
    /// animation, which is how a first visit gets its animation.
    /// </summary>
    public void ShowDescDialog()
    {
        if (D.L) Debug.Log("ShowDescDialog()");

        PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
        popup.m_delegateClose = delegate
        {
            HideAllMissionEventTag();
            PlayRandomAnimation();
        };

        NpcDialogUISytle style = new NpcDialogUISytle(
            DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Rachel_Large, 0.8f);

        popup.ShowCustomDialog("#MissionNPCDesc", style);
    }

    public void Show()
    {
        if (D.L) Debug.Log("Show");

        PopupPriorityManager.ShowRequest(this);
    }

    /// <summary>
    /// Called when the priority queue lets this popup through; without a render camera nothing is
    /// shown and the popup is not pushed.
    /// </summary>
    public void ShowNow()
    {
        if (D.L) Debug.Log("ShowNow");

        if (m_renderCamera == null)
        {
            if (D.L) Debug.LogError("m_renderCamera == null");
            return;
        }

        // Set before the render camera setup so Update starts the countdown at once, even though
        // the panel only appears later in ShowAfter.
        m_bShow = true;
        PopupCameraManager.Push(this, this.GetType().ToString());

        SetRenderTexture();
        SetAquaRenderCamera(true);
    }

    /// <summary>
    /// Shows loading and locks input, enables the popup and its render camera, and starts the
    /// mission mode of AquaRenderCamera. With bShow false (from PlayRandomAnimation) the same setup
    /// runs but ShowAfter is not started again.
    /// </summary>
    private void SetAquaRenderCamera(bool bShow)
    {
        if (m_renderCamera == null)
        {
            if (D.L) Debug.LogError("m_renderCamera == null");
            return;
        }

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();
        this.gameObject.SetActive(true);
        m_renderCamera.gameObject.SetActive(true);

        // The closure counts ready callbacks; loading and the input lock are released only on the
        // third call, and with bShow true that call also starts ShowAfter.
        int cnt = 0;
        m_renderScript = m_renderCamera.GetComponent<AquaRenderCamera>();
        m_renderScript.InitMissionMode(delegate
        {
            ++cnt;
            if (cnt == 3)
            {
                PluginManager.Instance.HideLoading();
                UIManager.SafeUnlockInput();

                if (bShow)
                {
                    StartCoroutine(ShowAfter());
                }
            }
        });
    }

    /// <summary>
    /// Waits one frame, then brings the panel in by one of three paths: time-over popup first,
    /// normal show, or completed mission with stamp. The light object is enabled at the end on
    /// every path, and on the time-over path that happens before the player answers the popup.
    /// </summary>
    private IEnumerator ShowAfter()
    {
        yield return null;
        m_panel.gameObject.SetActive(true);

        if (!MissionInfo.CheckMissionComplete())
        {
            m_panelCompleteStamp.gameObject.SetActive(false);

            // On a first visit the new-mission flag is cleared here, so the 0.1 second check below
            // does not start the animation; ShowDescDialog starts it when its dialog closes.
            m_bFirstMission = MissionInfo.IsShowIntroduce();
            if (m_bFirstMission)
            {
                MissionInfo.m_bNewMission = false;

                UserInfo.Instance.AppendFirstEnter("FirstMissionDesc");
                ShowDescDialog();
            }

            // On time over, the panel contents are built only after the player answers the popup,
            // and RefreshMission(false) then requests a new mission.
            bool bTimeOver = MissionInfo.CheckTimeOver();

            if (bTimeOver)
            {
                PopupCamera popup = PopupCamera.Instantiate();
                popup.m_textContents.LocalizedText = "#MissionTimeOver";
                popup.Show();
                popup.m_delegateCommand = delegate(PopupCamera p, bool yes)
                {
                    p.Hide();

                    m_aniBlack.Show(true);
                    m_panel.BringIn();
                    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

                    SetRewardUI();
                    SetMissionUI();
                    RefreshMission(false);
                    SetHeadButtonUI();
                    SetTailButtonUI();

                    m_delegateShow();
                };
            }
            else
            {
                m_aniBlack.Show(true);
                m_panel.BringIn();
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

                SetRewardUI();
                SetMissionUI();

                // The short wait lets the panel begin its entrance before the slot animation
                // starts.
                yield return new WaitForSeconds(0.1f);

                if (MissionInfo.m_bNewMission)
                {
                    MissionInfo.m_bNewMission = false;
                    PlayRandomAnimation();
                }

                m_delegateShow();
                yield return new WaitForSeconds(0.3f);

                // The amount colour is set again after the 0.3 second wait, with the same gold or
                // cash choice SetRewardUI made.
                bool bGold = GameData.IsGold(MissionInfo.Data.m_strItemID);
                m_textAmount.Color = (bGold) ? ShopInfo.colorGold_TopBar : ShopInfo.colorCash_TopBar;
            }
        }
        else
        {
            // For a completed mission the stamp stays off until 0.3 seconds after the panel starts
            // coming in, then appears with the stamp sound.
            m_panelCompleteStamp.gameObject.SetActive(false);

            m_aniBlack.Show(true);
            m_panel.BringIn();
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

            SetRewardUI();
            SetMissionUI();
            m_delegateShow();

            yield return new WaitForSeconds(0.3f);
            SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
            m_panelCompleteStamp.gameObject.SetActive(true);
            m_panelCompleteStamp.BringIn();
        }

        m_renderScript.m_objLight.SetActive(true);
    }

    public void Hide()
    {
        if (D.L) Debug.Log("Hide");

        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Waits one frame, notifies listeners, dismisses the panel, fades out the overlay and unloads
    /// the rendered fish. After 0.2 seconds, the length of the fade, the popup is popped from
    /// PopupCameraManager and deactivated.
    /// </summary>
    private IEnumerator HideAfter()
    {
        yield return null;

        m_delegateHide();
        m_bShow = false;
        m_panel.Dismiss();
        m_aniBlack.Show(false);
        m_renderScript.UnloadFish();
        m_renderScript.m_objLight.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        PopupCameraManager.Pop(this);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// A disabled refresh button means a slot animation or refresh is in progress, or a complete
    /// mission is displayed, and the close request is then ignored.
    /// </summary>
    private void OnClose()
    {
        if (m_btnNewMission.controlIsEnabled == false)
        {
            if (D.L) Debug.LogWarning("Ignore OnClose. m_btnNewMission.controlIsEnabled is false");
            return;
        }

        // A complete mission whose reward has not failed before turns the close into a reward
        // claim.
        if (MissionInfo.CheckMissionComplete() &&
            m_bRewardException == false)
        {
            OnReward();
            return;
        }

        SoundManager.Instance.PlayXButtonSound();
        StopEffectSound();
        Hide();
    }

    private void StopEffectSound()
    {
        m_inGameProc.StopEffectSound(INGAME_EFFECT_SOUND.RouletteSpin);
    }

    /// <summary>
    /// Shows the time left until the mission's finish date as hours, minutes and seconds, for
    /// example 1 hour 5 minutes 9 seconds as "1:05:09"; a finish time already past shows "0:00:00".
    /// </summary>
    private void UpdateRemainTime()
    {
        if (MissionInfo.Data == null)
        {
            m_textRemainTime.LocalizedText = "??:??:??";
            return;
        }

        System.DateTime future = System.Convert.ToDateTime(MissionInfo.Data.m_dateFinish);

        System.TimeSpan remain = future - System.DateTime.Now;

        if (future < System.DateTime.Now)
        {
            m_textRemainTime.LocalizedText = "0:00:00";
        }
        else
        {
            m_textRemainTime.LocalizedText = string.Format("{0}:{1:00}:{2:00}", remain.Hours, remain.Minutes, remain.Seconds);
        }

        // Once the mission is complete the text stops updating until RefreshMission turns updates
        // back on.
        if (MissionInfo.CheckMissionComplete())
        {
            m_bUpdateRemainTime = false;
        }
    }

    /// <summary>
    /// Rebuilds the target texture on every show and shows it on m_render through the material's
    /// main texture.
    /// </summary>
    private void SetRenderTexture()
    {
        if (D.L) Debug.Log("SetRenderTexture");

        // The camera is detached before the old texture is released and destroyed, so it never
        // points at a destroyed texture; without this step each show would leave the previous
        // texture allocated.
        if (m_renderTexture != null)
        {
            m_renderCamera.targetTexture = null;
            m_renderTexture.Release();
            Destroy(m_renderTexture);
        }
        m_renderTexture = new RenderTexture(512, 256, 16, RenderTextureFormat.RGB565);
        m_renderTexture.wrapMode = TextureWrapMode.Clamp;
        m_renderTexture.useMipMap = false;
        m_renderTexture.isPowerOfTwo = true;
        m_renderTexture.filterMode = FilterMode.Bilinear;
        m_renderTexture.Create();

        m_renderCamera.aspect = 2.3157895f;
        m_renderCamera.depth = 0f;
        m_renderCamera.targetTexture = m_renderTexture;
        m_renderCamera.depthTextureMode = DepthTextureMode.None;

        m_render.material.SetTexture("_MainTex", m_renderTexture);
    }

    /// <summary>
    /// Replaces the reward icon with the current mission's item and fills in the amount or item
    /// texts. Both reward groups are turned off here and stay off until ActiveRewardItemUI turns
    /// one on after a slot shows its fish.
    /// </summary>
    private void SetRewardUI()
    {
        string strItemId = MissionInfo.Data.m_strItemID;

        // The previous icon is removed from its panel and destroyed before the new load starts, so
        // repeated calls do not stack icons.
        if (m_objReward != null)
        {
            UnityUtil.RemoveSubjectOnParentPanel(m_objReward);
            UnityUtil.DestroyIcon(m_objReward);
            m_objReward = null;
        }

        bool bGold = GameData.IsGold(strItemId);
        bool bCash = GameData.IsCash(strItemId);

        // The icon arrives in a callback; gold and cash icons go under the money anchor and every
        // other item under the item anchor, at 0.4 scale.
        ItemLoader.LoadIcon(this, strItemId, delegate(IconLoadResult result)
        {
            m_objReward = result.go;
            if (m_objReward == null)
            {
                if (D.L) Debug.LogError("Load icon fail. id=" + strItemId);
                return;
            }

            if (bGold || bCash)
            {
                m_objReward.transform.parent = m_tmRewardMoneyPos;
            }
            else
            {
                m_objReward.transform.parent = m_tmRewardItemPos;
            }

            m_objReward.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            m_objReward.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            UnityUtil.AddSubjectOnParentPanel(m_objReward);
        },
        true
        );

        m_objRewardItem.SetActive(false);
        m_objRewardMoney.SetActive(false);

        if (bGold || bCash)
        {
            string strAmount = null;
            m_textAmount.Color = (bGold) ? ShopInfo.colorGold_TopBar : ShopInfo.colorCash_TopBar;

            // In a gold event the percent text is placed 1 unit right of the amount, and the arrow
            // is placed at the width of "(N%". The text is then widened with spaces and a closing
            // bracket so the arrow sits inside it.
            if (MissionInfo.IsGoldEvent())
            {
                string strCurrency = Localization.GetRealCurrency(MissionInfo.Data.m_iItemCount);
                strAmount = string.Format("x {0}", strCurrency);
                m_textAmount.Text = strAmount;

                Vector3 vPos = m_textEventPercent.transform.localPosition;
                vPos.x = m_textAmount.TotalWidth + 1f;
                m_textEventPercent.transform.localPosition = vPos;
                m_textEventPercent.Text = string.Format("({0}%", MissionInfo.Data.m_iEventOption);

                vPos = m_tmEventArrow.localPosition;
                vPos.x = m_textEventPercent.TotalWidth;
                m_tmEventArrow.localPosition = vPos;
                m_textEventPercent.Text = string.Format("({0}%    )", MissionInfo.Data.m_iEventOption);

                // The percent text starts fully transparent and shows only once DelegateLoopAni
                // raises its alpha.
                Color color = m_textEventPercent.Color;
                color.a = 0f;
                m_textEventPercent.Color = color;
            }
            else
            {
                m_textEventPercent.Text = string.Empty;
                string strCurrency = Localization.GetRealCurrency(MissionInfo.Data.m_iItemCount);
                strAmount = string.Format("x {0}", strCurrency);
                m_textAmount.Text = strAmount;
            }
        }
        else
        {
            // A non-money reward hides the event arrow and tints both the item name and the
            // background sprite with the item's grade colour.
            UnityUtil.SetLayerRecursively(m_tmEventArrow, UnityLayer.Hide);
            m_textItemName.LocalizedText = strItemId;

            ShopItemData itemData = ShopItemData.Create(strItemId);
            int iGrade = itemData.m_iGrade;

            Color color = ShopInfo.GetGradeColor(iGrade);
            m_textItemName.Color = color;

            PackedSprite imgBack = m_tmRewardItemPos.GetComponent<PackedSprite>();
            imgBack.SetColor(color);

            m_textItemCnt.Text = string.Empty + MissionInfo.Data.m_iItemCount;
        }
    }

    /// <summary>
    /// Turns on the money or the item reward group to match the current reward id; the slot
    /// callbacks call this once a fish is shown.
    /// </summary>
    private void ActiveRewardItemUI()
    {
        string strItemId = MissionInfo.Data.m_strItemID;
        bool bGold = GameData.IsGold(strItemId);
        bool bCash = GameData.IsCash(strItemId);

        if (bGold || bCash)
        {
            m_objRewardItem.SetActive(false);
            m_objRewardMoney.SetActive(true);
        }
        else
        {
            m_objRewardItem.SetActive(true);
            m_objRewardMoney.SetActive(false);
        }
    }

    /// <summary>
    /// Creates one slot object per mission anchor the first time; later calls return at once
    /// because the list is already full.
    /// </summary>
    private void LoadSilhouetteItem()
    {
        if (m_listMissionSilhouette.Count == m_arrTmMissionPos.Length)
        {
            return;
        }

        UnityEngine.Object prefab = null;
        GameObject missionSilhouette = null;

        prefab = Resources.Load("UI/MissionPanel/MissionItem");

        if (prefab == null)
        {
            if (D.L) Debug.LogError("MissionItem null");
            return;
        }

        for (int i = 0; i < m_arrTmMissionPos.Length; ++i)
        {
            missionSilhouette = Instantiate(prefab) as GameObject;
            m_listMissionSilhouette.Add(missionSilhouette);
        }
    }

    /// <summary>
    /// Fills the random fish list from the mission's data, creates the slots if needed and
    /// initialises each one with its index. It also builds a new one second loop animation for the
    /// event pulse, which RefreshMission later needs to exist.
    /// </summary>
    private void SetMissionUI()
    {
        MissionData missionData = GameData.GetMissionData(MissionInfo.Data.m_strMissionID);
        m_listRandomFish.Clear();
        m_listRandomFish.Add(missionData.m_strRandomFishID1);
        m_listRandomFish.Add(missionData.m_strRandomFishID2);
        m_listRandomFish.Add(missionData.m_strRandomFishID3);
        m_listRandomFish.Add(missionData.m_strRandomFishID4);
        m_listRandomFish.Add(missionData.m_strRandomFishID5);
        m_listRandomFish.Add(missionData.m_strRandomFishID6);
        m_listRandomFish.Add(missionData.m_strRandomFishID7);
        m_listRandomFish.Add(missionData.m_strRandomFishID8);
        m_listRandomFish.Add(missionData.m_strRandomFishID9);
        m_listRandomFish.Add(missionData.m_strRandomFishID10);

        m_listMissionScript.Clear();
        for (int i = 0; i < 3; ++i)
        {
            m_listAnimFish[i] = new List<GameObject>();
        }

        LoadSilhouetteItem();

        GameObject missionSilhouette = null;
        Transform tm = null;

        m_aniSpecialEffect = new LoopAnimation(1f);
        m_aniSpecialEffect.SetAni(new LoopAnimation.DelegateAni(DelegateLoopAni));

        for (int i = 0; i < m_arrTmMissionPos.Length; ++i)
        {
            missionSilhouette = m_listMissionSilhouette[i];
            MissionItem script = missionSilhouette.GetComponent<MissionItem>();
            // This callback shows the slot's fish in the render view, starts the event pulse when
            // an event exists and shows the reward group.
            script.Init(i, m_listRandomFish, m_bFirstMission, delegate(int idx)
            {
                m_renderScript = m_renderCamera.GetComponent<AquaRenderCamera>();
                m_renderScript.ShowFish(idx);

                if (MissionInfo.m_bExistEvent)
                {
                    m_aniSpecialEffect.Play();
                }
                
                ActiveRewardItemUI();
            }
            );

            // Set animation end callback
            script.SetDelegateAniAfter(delegate(int idx)
            { 
                m_renderScript = m_renderCamera.GetComponent<AquaRenderCamera>();
                m_renderScript.ShowFish(idx);
                m_inGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.LightEffect);
 
                // Only the slot with index 2 passes this check, for example indexes 0 and 1 only
                // show their fish and play the light sound. Index 2 also stops the spin sound,
                // unlocks refresh and shows the event tags.
                if (idx > 1)
                {
                    StopEffectSound();
                    UnlockRefreshBtnUI();

                    if (MissionInfo.m_bExistEvent)
                    {
                        m_aniSpecialEffect.Play();
                        SetMissionEventTag();
                    }

                    ActiveRewardItemUI();
                }
            }
            );

            m_listMissionScript.Add(script);

            tm = missionSilhouette.transform;
            // Each slot is parented to its anchor at unit scale, just in front of it on z.
            tm.parent = m_arrTmMissionPos[i];
            tm.localScale = Vector3.one;
            tm.localPosition = new Vector3(0f, 0f, -0.1f);
        }
    }

    private void OnReward()
    {
        if (D.L) Debug.Log("OnReward");

        // m_popup is set once a reward claim succeeds and is cleared when its dialog is answered,
        // so no claim goes to the server while that dialog is open.
        if (m_popup != null)
        {
            if (D.L) Debug.Log("Skip event");
            return;
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Claims the reward for the current map; a failure sets m_bRewardException and shows the
        // protocol error.
        FishingReqMissionFishReward req = new FishingReqMissionFishReward();
        req.m_strMapID = MapInfo.currentMap.m_strID;

        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();
        PhpManager.Instance.SendRequest(req, delegate(FishingResMissionFishReward res)
        {
            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();
            PluginManager.LockInputTimer(0.5f);

            if (res.IsReturnFail)
            {
                m_bRewardException = true;
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // The dialog's no button is hidden, so it is answered only with yes, which clears
            // m_popup and requests the next mission.
            m_popup = PopupCamera.Instantiate();
            UnityUtil.SetLayerRecursively(m_popup.m_buttonNo, UnityLayer.Hide);

            // When the reply reports new mail, the text names the reward item with the mail
            // message; otherwise the plain reward complete text is shown.
            if (res.m_bNewMail)
            {
                string strItemName = Localization.Get(res.m_strItemID);
                m_popup.m_textContents.LocalizedText = Localization.Get("#Error_NewMail", strItemName);
            }
            else
            {
                m_popup.m_textContents.LocalizedText = "#RewardComplete";
            }

            m_popup.Show();
            m_popup.m_delegateCommand = delegate(PopupCamera popup, bool yes)
            {
                popup.Hide();
                m_popup = null;
                RefreshMission(false);
            };
        });
    }

    /// <summary>
    /// Requests a mission for the current map, spending cash when bUseCash is true. Input is locked
    /// and the event pulse stopped until the reply; success replaces MissionInfo.Data and replays
    /// the slot animation.
    /// </summary>
    private void RefreshMission(bool bUseCash)
    {
        m_panelCompleteStamp.gameObject.SetActive(false);

        FishingReqMissionFish req = new FishingReqMissionFish();
        req.m_strMapID = MapInfo.currentMap.m_strID;

        if (bUseCash == true)
        {
            // Use 1 cash
            req.m_strAction = "refresh";
            req.m_iCashPrice = 1;
        }

        if (D.L) Debug.Log("MissionFishEventInfo.Enable : " + MissionFishEventInfo.Enable);
        if (D.L) Debug.Log("Req mission map : " + req.m_strMapID);

        // The load flag is cleared before the request is sent; nothing here sets it again.
        MissionInfo.m_bLoadComplete = false;

        UIManager.SafeLockInput();
        m_aniSpecialEffect.Stop();

        PhpManager.Instance.SendRequest(req, delegate(FishingResMissionFish res)
        {
            UIManager.SafeUnlockInput();
            // On failure the refresh button is unlocked so the player can retry or close.
            if (res.IsReturnFail)
            {
                UnlockRefreshBtnUI();
                if (D.L) Debug.LogError("FishingResMissionFish fail");

                // Return code -2 gets the not-enough-cash popup whose yes button opens the cash
                // shop; after the shop closes, OnRefreshMission asks for confirmation again.
                if (res.m_iReturnCode == -2)
                {
                    PopupCamera popup = PopupCamera.Instantiate();
                    popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
                    popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
                    popup.m_delegateHide = delegate(PopupCamera p)
                    {
                    };

                    popup.m_delegateCommand = delegate(PopupCamera p, bool bYes)
                    {
                        p.Hide();

                        if (bYes)
                        {
                            GameData.PoupShowInAppCashShop(delegate()
                            {
                                OnRefreshMission();
                            }
                            );
                        }
                    };

                    popup.Show();
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }

                return;
            }

            // The new mission gets a running countdown even if the old one was frozen.
            m_bUpdateRemainTime = true;

            MissionInfo.ResetMissionInfo();
            MissionInfo.Data = res;

            if (D.L) Debug.LogWarning("------------------------------------------------");
            if (D.L) Debug.LogWarning("MapId : " + req.m_strMapID);
            if (D.L) Debug.LogWarning("MissionId:" + res.m_strMissionID);
            if (D.L) Debug.LogWarning("FishId1 : " + res.m_strFishID_1);
            if (D.L) Debug.LogWarning("FishId2 : " + res.m_strFishID_2);
            if (D.L) Debug.LogWarning("FishId3 : " + res.m_strFishID_3);
            if (D.L) Debug.LogWarning("Catch1 : " + res.m_bCatch_1);
            if (D.L) Debug.LogWarning("Catch2 : " + res.m_bCatch_2);
            if (D.L) Debug.LogWarning("Catch3 : " + res.m_bCatch_3);
            if (D.L) Debug.LogWarning("m_bRewardComplete : " + res.m_bRewardComplete);
            if (D.L) Debug.LogWarning("ItemId : " + res.m_strItemID);
            if (D.L) Debug.LogWarning("ItemCnt : " + res.m_iItemCount);
            if (D.L) Debug.LogWarning("DateFinish : " + res.m_dateFinish);
            if (D.L) Debug.LogWarning("------------------------------------------------");

            InGameEquipUI3.Instance.SetMission();
            InGameEquipUI3.Instance.SetMissionShader();

            if (D.L) Debug.Log("OnRefreshMission OK");

            // Each of the three slots reloads its fish data from the new MissionInfo.Data before
            // the animation plays.
            m_listMissionScript[0].SetMissionFishData();
            m_listMissionScript[1].SetMissionFishData();
            m_listMissionScript[2].SetMissionFishData();

            // Tags are hidden during the animation; the after callback of slot index 2 calls
            // SetMissionEventTag to show them again.
            HideAllMissionEventTag();
            SetHeadButtonUI();
            SetTailButtonUI();
            PlayRandomAnimation();
        });
    }

    private void HideAllMissionEventTag()
    {
        m_objEventTag.SetActive(false);
        m_objSpecialEventTag.SetActive(false);
        UnityUtil.SetLayerRecursively(m_tmEventArrow, UnityLayer.Hide);
    }

    /// <summary>
    /// Shows the gold event tag and arrow and the special event tag to match the current event. The
    /// arrow's alpha is reset to 0 first, so it only appears when the pulse animation raises it.
    /// </summary>
    private void SetMissionEventTag()
    {
        m_bEventMission = MissionInfo.m_bExistEvent;
        Color color = m_imgEventArrow.Color;
        color.a = 0f;
        m_imgEventArrow.Color = color;

        if (m_bEventMission)
        {
            if (MissionInfo.IsGoldEvent())
            {
                m_objEventTag.SetActive(true);
                UnityUtil.SetLayerRecursively(m_tmEventArrow, UnityLayer.Show_NoInput);
            }
            else
            {
                m_objEventTag.SetActive(false);
                UnityUtil.SetLayerRecursively(m_tmEventArrow, UnityLayer.Hide);
            }

            if (MissionInfo.IsSpecialMission())
            {
                m_objSpecialEventTag.SetActive(true);
            }
            else
            {
                m_objSpecialEventTag.SetActive(false);
            }
        }
        else
        {
            m_objEventTag.SetActive(false);
            m_objSpecialEventTag.SetActive(false);
            UnityUtil.SetLayerRecursively(m_tmEventArrow, UnityLayer.Hide);
        }
    }

    private void LockRefreshBtnUI()
    {
        if (D.L) Debug.Log("Lock btnRefresh");

        m_btnNewMission.controlIsEnabled = false;
    }

    private void UnlockRefreshBtnUI()
    {
        if (D.L) Debug.Log("Unlock btnRefresh");

        m_btnNewMission.controlIsEnabled = true;
    }

    /// <summary>
    /// Asks the player to confirm a paid refresh; yes locks the refresh button and sends
    /// RefreshMission(true), and no unlocks the button.
    /// </summary>
    private void OnRefreshMission()
    {
        if (D.L) Debug.Log("OnRefreshMission");

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        PluginManager.LockInputTimer(0.5f);

        PopupCamera popup = PopupCamera.Instantiate();
        popup.m_textContents.LocalizedText = "#DailyQuestRefresh_03";
        popup.m_delegateCommand = delegate(PopupCamera p, bool yes)
        {
            p.Hide();
            if (yes)
            {
                LockRefreshBtnUI();
                RefreshMission(true);
            }
            else
            {
                UnlockRefreshBtnUI();
            }
        };
        popup.Show();
    }

    /// <summary>
    /// Locks refresh, restarts the render camera setup without starting ShowAfter, reloads the
    /// reward UI and starts the spin sound and every slot's animation. The lock stays until the
    /// slot with index 2 finishes.
    /// </summary>
    private void PlayRandomAnimation()
    {
        LockRefreshBtnUI();
        SetAquaRenderCamera(false);
        SetRewardUI();

        m_inGameProc.PlayEffectSound(INGAME_EFFECT_SOUND.RouletteSpin);
        m_listMissionScript[0].LoadAnimationFish();
        m_listMissionScript[0].PlayRandomAnimation(0);

        m_listMissionScript[1].LoadAnimationFish();
        m_listMissionScript[1].PlayRandomAnimation(1);

        m_listMissionScript[2].LoadAnimationFish();
        m_listMissionScript[2].PlayRandomAnimation(2);
    }

    /// <summary>
    /// Opens the detail popup for the reward item; rods and reels show their maximum duration
    /// instead of the reward count. An id with no shop data opens nothing.
    /// </summary>
    public void OnItemInfo()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        string strId = MissionInfo.Data.m_strItemID;
        int iCount = MissionInfo.Data.m_iItemCount;

        if (GameData.IsRod(strId) || GameData.IsReel(strId))
        {
            iCount = ShopItemData.Create(strId).m_iMaxDuration;
        }

        ShopItemData itemData = ShopItemData.CreateOrNull(strId);
        if (itemData == null)
        {
            return;
        }

        PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
        popup.m_delHide = delegate(PopupItemDetailCamera p)
        {
        };

        popup.Show(strId, iCount, 0, string.Empty, Box.MyKit);
    }

    /// <summary>
    /// Takes the popup from the object pool; if the pooled object lacks this component, it is
    /// destroyed and null is returned.
    /// </summary>
    public static PopupMissionCamera Instantiate()
    {
        GameObject originalPrefab = ObjectPool.Instantiate("UI/PopupPanel/PopupMissionCamera");

        PopupMissionCamera instance = originalPrefab.GetComponent<PopupMissionCamera>();
        if (null == instance)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupMissionCamera) -> GetComponent<PopupMissionCamera>() fail");
            GameObject.Destroy(originalPrefab);
            return null;
        }

        return instance;
    }

    /// <summary>
    /// Cancels the icon loads started under this component, such as the one in SetRewardUI, when it
    /// is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ItemLoader.CancelLoadIcon(this);
    }
}
