/*
 * Shows the popup for a fish that got away. It lays out the star row, the fish name and length,
 * and a paged list of NPC messages picked by line-break reason, retry state and mode. Shop, retry,
 * give-up and tap are all reported through one callback. Callers fill the public save fields, then
 * call Show. Show lays out the content, pushes the popup onto PopupCameraManager and then either
 * runs ShowAfter's slide-in or first sends an event reward request that ends in RetryExperience.
 * Update ticks every TimeAnimation and the under-water preview states, which ShowUnderWater and
 * HideUnderWater drive. Hide pops the popup, slides the panels out, reports Hide and deactivates
 * the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Only one popup is reachable through the static Instance, which Awake sets and OnDestroy clears,
/// so the last one created wins.
/// </summary>
public class PopupLandingFailCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// States of the under-water preview quad. Invalid is negative so that AnimateRenderTexture can
	/// skip all work with a single comparison.
	/// </summary>
	private enum RenderTextureAni
	{
	    Invalid = -1,
	    Idle,
	    ScaleUp,
	    ScaleDown,
    }

    /// <summary>
    /// The single channel through which every button press and lifecycle step is reported to the
    /// owner.
    /// </summary>
    public delegate void DelegateLandingFailEvent(LandingFailEvent evt);
    /// <summary>
    /// Indexes into m_arrNpc. ShowNpcImage ignores any index past the end of the array.
    /// </summary>
    private const int m_NpcId_Rachel = 0;
    private const int m_NpcId_Camila = 1;

    public static PopupLandingFailCamera Instance = null;
    
    public Camera m_cam = null;

    /// <summary>
    /// Start moves both anchors to the screen edges, and m_aniLeft and m_aniRight then slide them
    /// in and out.
    /// </summary>
    public Transform m_tmLeftBottom = null;
    public Transform m_tmRightBottom = null;
    /// <summary>
    /// Show uses one of these two arrays, picked by TargetFishInfo.m_bStampWild. Only its first
    /// m_iFishStar entries are put on a visible layer.
    /// </summary>
    public SpriteRoot[] m_imgStars = null;
    public SpriteRoot[] m_imgRainbowStars = null;

    public GameObject[] m_arrNpc = null;

    public SpriteText m_textFail = null;
    public SpriteText m_textFishName = null;
    public SpriteText[] m_textFishLength = null;
    public SpriteText m_textNpcTalk = null;
    public SpriteText m_textCurrDescNo;

    public SpriteRoot m_imgTalkBG_Normal = null;
    public SpriteRoot m_imgTalkBG_StaminaInfo = null;
    public GameObject m_objBtnForRetry;
    public UIButton m_buttonNextDesc = null;
    public UIButton m_buttonPrevDesc = null;

    public UIButton m_buttonDummy = null;
    public GameObject m_buttonParent = null;
    public UIButton m_btnShop = null;
    public UIButton m_btnRetry = null;
    public SpriteText m_textRetryPrice = null;
    public UIButton m_btnGiveUp = null;
    public PackedSprite m_spriteLeftFocus = null;
    public PackedSprite m_spriteRightFocus = null;
    public PackedSprite m_spriteOutlineQuater = null;

    public Transform m_tmRT = null;
    public Renderer m_rendererRT = null;

    public SpriteRoot m_imgBgFishInfo = null;
    public Transform m_tmStars = null;
    public Transform m_tmRainbowStars = null;
    public Transform m_tmFishLen = null;

    public GameObject m_goNamedInfo = null;
    public Transform m_tmNamedRewardBG = null;
    public SpriteText m_textNamedCountTitle;
    public SpriteText m_textNamedCount;
    public SpriteText m_textNamedDateTitle;
    public SpriteText m_textNamedDate;
    public SpriteText m_textNamedReward = null;
    public SpriteText m_textNamedTouch = null;

    /// <summary>
    /// OnShop, OnRetry, OnGiveUp, OnTap and the in-app paths call this without a null check, so
    /// Show must have set it first. HideAfter clears it after reporting Hide.
    /// </summary>
    public DelegateLandingFailEvent m_delegateEvent = null;

    #region animation
    private TimeAnimation m_aniLeft = null;
    private TimeAnimation m_aniRight = null;
    private TimeAnimation m_aniRightButtons = null;
    private TimeAnimation m_aniNamedRewardBG = null;
    private TimeAnimation m_aniNamedTouch = null;
    /// <summary>
    /// Guards Show and Hide against running twice. Button handlers also check it and ignore taps
    /// while the popup is hidden.
    /// </summary>
    private bool m_bShow = false;
    /// <summary>
    /// While true, the touch-prompt animation reverses at each end, so the prompt keeps fading in
    /// and out.
    /// </summary>
    private bool m_bShowNamedTouch = false;
    #endregion

    #region save
	/// <summary>
	/// Inputs that Show reads. The caller must assign them before each Show.
	/// </summary>
	public string m_strFishID = string.Empty;
    public float m_fFishLen = 0.0f;
    public int m_iFishStar = 0;
    public bool m_bRetry = false;
    /// <summary>
    /// Read by ShowInAppRecAfter to pick a recommendation popup. Hide resets it to None.
    /// </summary>
    public RECOMMEND_IN_APP_TYPE m_eRecommandInAppType = RECOMMEND_IN_APP_TYPE.None;
	bool bBoss = false;
    public bool m_bBig = false;
    public bool m_bNewfish = false;
    public bool m_bSpecial = false;
    public TargetFishInfo.LineBreakReason m_eLineBreakReason = TargetFishInfo.LineBreakReason.None;
	#endregion

    #region render texture
	/// <summary>
	/// Starts Invalid so no preview is animated until ShowUnderWater sets ScaleUp.
	/// </summary>
	RenderTextureAni m_eRenderTextureAni = RenderTextureAni.Invalid;

	#endregion
    
    #region focus
	/// <summary>
	/// Blink state for the two focus sprites. AnimateFocus flips it every 0.3 s while the preview
	/// is Idle.
	/// </summary>
	bool m_bShowCamFocus = false;
    float m_fCamFocusTime = 0.0f;
	#endregion
    
    #region desc
	/// <summary>
	/// Current page within m_listDescTag. Show rebuilds the list each time with strings that
	/// Localization.Get or NamedHelper have already produced.
	/// </summary>
	int m_iDescNo = 0;
    List<string> m_listDescTag;
	#endregion

	#region property
	public bool IsShow
    {
        get { return m_bShow; }
    }

	/// <summary>
	/// Wraps bBoss. The setter also logs the new value under the D.L check. Show reads it to decide
	/// on the one-time retry experience.
	/// </summary>
	public bool m_bBoss
	{
		get
		{
			return bBoss;
		}
		set
		{
			bBoss = value;
			if (D.L) UnityEngine.Debug.LogWarning("bBoss : " + bBoss);
		}
	}

    /// <summary>
    /// The retry price is kept in a BCryptInt, and m_iRetryPrice reads and writes it only through
    /// val.
    /// </summary>
    private BCryptInt __iRetryPrice = new BCryptInt(true);
    private int m_iRetryPrice
    {
        get { return __iRetryPrice.val; }
        set { __iRetryPrice.val = value; }
    }
    public int RetryPrice
    { 
        get { return m_iRetryPrice; } 
    }
    #endregion

    public Camera GetCamera()
    {
        return m_cam;
    }

    /// <summary>
    /// The back key has no effect while this popup is up.
    /// </summary>
    public void OnEscape()
    {
    }

    #region UNITY_FUNC
    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Wires the buttons, pins the side anchors to the screen edges, builds every slide and fade
    /// animation and then deactivates the object. The popup therefore stays hidden, with Update not
    /// running, until Show reactivates it.
    /// </summary>
    private void Start()
    {
        UnityUtil.CheckRenderCamera(this, m_cam);
        UnityUtil.SetButtonScript(this);
        m_btnShop.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnRetry.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnGiveUp.Transitions = UnityUtil.DefaultButtonAnimation();

        Vector3 v = Vector3.zero;
        // orthographicSize is half the view height, so multiplying by aspect gives the half width.
        // For example, size 100 with aspect 1.5 puts the anchors at x = -150 and x = 150.
        float f = m_cam.orthographicSize * m_cam.aspect;
        v = m_tmLeftBottom.localPosition;
        v.x = -f;
        v.z = 50.0f;
        m_tmLeftBottom.localPosition = v;
        v = m_tmRightBottom.localPosition;
        v.x = f;
        v.z = 50.0f;
        m_tmRightBottom.localPosition = v;

        m_textNpcTalk.Text = String.Empty;

        // Korean text gets wider line spacing than other languages. SetNpcTalkText applies the
        // same rule.
        if (!Localization.IsKO)
        {
            m_textFail.lineSpacing = 0.8f;
        }
        else
        {
            m_textFail.lineSpacing = 1.1f;
        }

        m_textFail.LocalizedText = "#LandingFail_Fail";
        m_textFail.UpdateCamera();

        UnityUtil.SetQuarterImageToCircle(m_spriteOutlineQuater);

        // Moves the left anchor's x between -205 and -66.666 with a quintic ease-out over 0.5 s.
        // HideJust starts it at its hidden end.
        m_aniLeft = new TimeAnimation(0.5f, delegate(float _fValue, TimeAnimation.Ani _eAni)
        {
            Vector3 v3 = m_tmLeftBottom.localPosition;
            v3.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, _fValue, 1.0f, -205f, -66.666f);
            m_tmLeftBottom.localPosition = v3;
        });
        m_aniLeft.HideJust();

        m_aniRight = new TimeAnimation(0.5f, delegate(float _fValue, TimeAnimation.Ani _eAni)
        {
            Vector3 v3 = m_tmRightBottom.localPosition;
            v3.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, _fValue, 1.0f, 266.6666f, 66.666f);
            m_tmRightBottom.localPosition = v3;
        });
        m_aniRight.HideJust();

        // Moves the retry button group's x between 66.6666 and -4.5, using the same 0.5 s ease as
        // the side panels.
        m_aniRightButtons = new TimeAnimation(0.5f, delegate(float _fValue, TimeAnimation.Ani _eAni)
        {
            Vector3 v3 = m_buttonParent.transform.localPosition;
            v3.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, _fValue, 1.0f, 66.6666f, -4.5f);
            m_buttonParent.transform.localPosition = v3;
        });
        m_aniRight.HideJust();

        m_aniNamedRewardBG = new TimeAnimation(0.5f, delegate(float _fValue, TimeAnimation.Ani _eAni)
        {
            Vector3 v3 = m_tmNamedRewardBG.localPosition;
            v3.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuinticOut, _fValue, 1.0f, -80.0f, 4.0f);
            m_tmNamedRewardBG.localPosition = v3;
        });
        m_aniNamedRewardBG.HideJust();

        // Fades the touch prompt's alpha linearly between 0 and 1 over 0.8 s. While
        // m_bShowNamedTouch is set, reaching EndShow starts a hide and reaching EndHide starts a
        // show, so the prompt pulses.
        m_aniNamedTouch = new TimeAnimation(0.8f, delegate(float _fValue, TimeAnimation.Ani _eAni)
        {
            Color v4 = m_textNamedTouch.Color;
            v4.a = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, _fValue, 1.0f, 0, 1.0f);
            m_textNamedTouch.Color = v4;
            if (m_bShowNamedTouch)
            {
                if (TimeAnimation.Ani.EndShow == _eAni)
                {
                    m_aniNamedTouch.Show(false);
                }
                else if (TimeAnimation.Ani.EndHide == _eAni)
                {
                    m_aniNamedTouch.Show(true);
                }
            }
        });
        m_aniNamedTouch.HideJust();

        m_eRenderTextureAni = RenderTextureAni.Invalid;
        // Parks the preview off to the side at scale unchanged; Show later zeroes its scale.
        m_tmRT.localPosition = new Vector3(40.0f, 0.0f, 0.0f);

        this.gameObject.SetActive(false);

        ShowNpcImage(m_NpcId_Rachel);
    }

    /// <summary>
    /// Every animation is advanced here, so nothing moves while the object is inactive.
    /// PopupPriorityManager is ticked from here as well.
    /// </summary>
    private void Update()
    {
        m_aniLeft.Update();
        m_aniRight.Update();
        m_aniRightButtons.Update();
        m_aniNamedRewardBG.Update();
        m_aniNamedTouch.Update();
        AnimateRenderTexture();
        PopupPriorityManager.Update();
    }
    #endregion
    
    /// <summary>
    /// Copies the save fields into locals and returns at once if the popup is already shown.
    /// Otherwise it builds the whole layout and message list before animating anything.
    /// </summary>
    public void Show(DelegateLandingFailEvent func)
    {
        string strFishID = m_strFishID;
        float fFishLen = m_fFishLen;
        int iFishStar = m_iFishStar;
        bool bRetry = m_bRetry;
        if (true == m_bShow)
        {
            if (D.L) UnityEngine.Debug.LogWarning("already show");
            return;
        }
        
        m_bShow = true;
        this.gameObject.SetActive(true);

		SpriteRoot[] arrayStar = m_imgStars;
		
		if (TargetFishInfo.m_bStampWild)
			arrayStar = m_imgRainbowStars;
			
        // Centers the visible stars 8.25 apart. For three stars, len is 16.5 and start is -8.25,
        // giving x = -8.25, 0 and 8.25. Hidden stars continue the same row.
        float spacing = 8.25f;
        float len = (iFishStar - 1) * spacing;
        float start = -(len * 0.5f);
        for (int i = 0; i < arrayStar.Length; ++i)
        {
            arrayStar[i].gameObject.layer = (i < iFishStar) ? UnityLayer.Show_NoInput : UnityLayer.Hide;
            Vector3 v3 = arrayStar[i].transform.localPosition;
            v3.x = start + i * spacing;
            arrayStar[i].transform.localPosition = v3;
        }
        
        m_textFishName.LocalizedText = strFishID;
        string strLen = Localization.GetLengthOfFish(fFishLen);
        foreach (SpriteText lengthText in m_textFishLength)
        {
            lengthText.Text = strLen;
        }

        // Paging restarts at the first page. The list is created on first use and cleared on later
        // shows.
        m_iDescNo = 0;
        if (m_listDescTag == null)
        {
            m_listDescTag = new List<string>();
        }
        m_listDescTag.Clear();

        // Stays empty when the reason is None or unknown.
        string strWrongNpcMassage = string.Empty;

        // Starts from the default NPC and normal talk background. Only StaminaLow switches both.
        ShowNpcImage(m_NpcId_Rachel);
        UnityUtil.SetLayerRecursively(m_imgTalkBG_Normal.transform, UnityLayer.Show_NoInput);
        UnityUtil.SetLayerRecursively(m_imgTalkBG_StaminaInfo.transform, UnityLayer.Hide);

        if (TargetFishInfo.LineBreakReason.TensionLow == m_eLineBreakReason)
        {
            strWrongNpcMassage = Localization.Get("#LandingFail_NPCMSG_01");
        }
        else if (TargetFishInfo.LineBreakReason.TensionHigh == m_eLineBreakReason)
        {
            strWrongNpcMassage = Localization.Get("#LandingFail_NPCMSG_02");
        }
        else if (TargetFishInfo.LineBreakReason.MaxLineLength == m_eLineBreakReason)
        {
            // Random.Range with int arguments excludes the upper bound, so this picks 1 to 4,
            // formatted as 01 to 04.
            strWrongNpcMassage = Localization.Get(string.Format("#LandingFail_NPCMSG_03_{0:00}", UnityEngine.Random.Range(1, 5)));//#LandingFail_NPCMSG_03_01 ~ #LandingFail_NPCMSG_03_04
        }
        else if (TargetFishInfo.LineBreakReason.StaminaLow == m_eLineBreakReason)
        {
            strWrongNpcMassage = Localization.Get("#LandingFail_NPCMSG_05");
            ShowNpcImage(m_NpcId_Camila);
            UnityUtil.SetLayerRecursively(m_imgTalkBG_Normal.transform, UnityLayer.Hide);
            UnityUtil.SetLayerRecursively(m_imgTalkBG_StaminaInfo.transform, UnityLayer.Show_NoInput);
        }
        else if (TargetFishInfo.LineBreakReason.None != m_eLineBreakReason)
        {
            if (D.L) UnityEngine.Debug.LogError("PopupLandingFailCamera.Show: reason unknown: " + m_eLineBreakReason);
        }

        m_textNamedReward.LocalizedText = "#NamedLandingFail_Reward";
        m_textNamedTouch.LocalizedText = "#NamedLandingFail_Touch";
        m_aniNamedTouch.HideJust();

        // In tutorial mode the list stays empty, so SetNpcTalkText shows blank text and hides the
        // page controls.
        if (!InGameInfo.IsTutorialMode)
        {
            if (bRetry)
            {
                UnityUtil.SetLayerRecursively(m_objBtnForRetry.transform, UnityLayer.Show_Input);

                // Picks one of three retry tips at random and rotates through all of them,
                // incrementing before each use and wrapping past 3 to 1. For example, a start of 2
                // gives tips 03, 01 and 02.
                int iRandom = UnityEngine.Random.Range(1, 4);
                int iProc = iRandom;
                string strTag = "#LandingFail_Retry_";
                string strDescTag = null;

                for (int i = 0; i < 3; ++i)
                {
                    iProc = iRandom = ++iRandom;
                    if (iRandom > 3)
                    {
                        iProc = 1;//if full, start from 1 to 3
                        iRandom = 1;
                    }

                    strDescTag = string.Format("{0}{1:00}", strTag, iProc);
                    m_listDescTag.Add(Localization.Get(strDescTag));
                }

                // With even odds, the reason message goes first or after the tips. NPCMSG_04
                // always comes last, for five pages in total.
                if (0 == UnityEngine.Random.Range(0, 2))
                {
                    m_listDescTag.Insert(0, strWrongNpcMassage);
                }
                else
                {
                    m_listDescTag.Add(strWrongNpcMassage);
                }

                strDescTag = "#LandingFail_NPCMSG_04";
                m_listDescTag.Add(Localization.Get(strDescTag));
            }
            else if (TargetFishInfo.m_bStampWild)
            {
                UnityUtil.SetLayerRecursively(m_objBtnForRetry.transform, UnityLayer.Show_Input);

                // Adds four NamedHelper messages, starting at a random index from 1 to 3 and
                // wrapping after 4. For example, a start of 3 gives 3, 4, 1 and 2. The reason
                // message is not added in this branch.
                int iRandom = UnityEngine.Random.Range(1, 4);
                int iProc = iRandom;

                for (int i = 0; i < 4; ++i)
                {
                    m_listDescTag.Add(NamedHelper.GetLandingFailMessage(iProc));

                    iProc = iRandom = ++iRandom;
                    if (iRandom > 4)
                    {
                        iProc = 1;
                        iRandom = 1;
                    }
                }
            }
            else
            {
                // Without retry, the list holds only the reason message, so the page counter is
                // hidden.
                m_listDescTag.Add(strWrongNpcMassage);
                UnityUtil.SetLayerRecursively(m_objBtnForRetry.transform, UnityLayer.Hide);
            }
        }

        SetNpcTalkText();

        // Only the retry layout shows the shop, retry and give-up buttons. The non-retry layout
        // shows the dummy button instead.
        if (bRetry)
        {
            m_buttonParent.SetActive(true);
            m_buttonDummy.gameObject.SetActive(false);

            // Battle mode takes the price from battle data. Otherwise it comes from the current
            // map's entry for the current fish. If no entry matches, the price stays 1.
            int iPrice = 1;  //임시로 설정
            //보석 구매 가격
            if (InGameInfo.IsBattleMode)
            {
                iPrice = BattleInfo.Instance.GetData().m_iRetryCash;
            }
            else
            {
                foreach (MapFishData mapFish in MapInfo.currentMap.m_fishes)
                {
                    if (mapFish.m_strFishID == TargetFishInfo.currentFish.m_strID)
                    {
                        iPrice = mapFish.m_iRetryCashPrice;
                        break;
                    }
                }
            }

            m_iRetryPrice = iPrice;
            m_textRetryPrice.Text = iPrice.ToString();

            m_btnShop.LocalizedText = "#S7_Shop";

            // Two language options get a smaller retry label.
            if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_JP)
			{
				m_btnRetry.spriteText.characterSize = 4;
			}
			else if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ZH_Hans)
			{
				m_btnRetry.spriteText.characterSize = 4;
			}
			else
			{
				m_btnRetry.spriteText.characterSize = 6.0f;
			}
            m_btnRetry.LocalizedText = "#LandingFail_Retry";
            if (InGameInfo.IsBattleMode)
            {
                m_btnGiveUp.LocalizedText = "#ButtonLater";
            }
            else
            {
                m_btnGiveUp.LocalizedText = "#LandingFail_GiveUp";
            }


            m_textNpcTalk.maxWidth = 75.0f;

            m_imgTalkBG_Normal.width = 125.0f;
            m_imgTalkBG_StaminaInfo.width = m_imgTalkBG_Normal.width;
            UnityUtil.SetResize3x3(m_imgTalkBG_Normal);
            UnityUtil.SetResize3x3(m_imgTalkBG_StaminaInfo);
        }
        else
        {
            m_buttonParent.SetActive(false);
            m_buttonDummy.gameObject.SetActive(true);

            m_textNpcTalk.maxWidth = 75.0f;

            m_imgTalkBG_Normal.width = 125.0f;
            m_imgTalkBG_StaminaInfo.width = m_imgTalkBG_Normal.width;
            UnityUtil.SetResize3x3(m_imgTalkBG_Normal);
            UnityUtil.SetResize3x3(m_imgTalkBG_StaminaInfo);
        }

        m_delegateEvent = func;

        // Registers this popup with PopupCameraManager under its type name. Hide pops it again.
        PopupCameraManager.Push(this, this.GetType().ToString());
        m_spriteLeftFocus.Hide(true);
        m_spriteRightFocus.Hide(true);

        // The preview stays collapsed and idle until ShowUnderWater runs.
        m_eRenderTextureAni = RenderTextureAni.Invalid;
        m_tmRT.localScale = new Vector3(0.0f, 0.0f, 1.0f);

        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            QuestInfo.UpdateQuestSkillSuccess();
        }

        // Only logs, and only when the event has already been recorded and D.L holds.
        if (UserInfo.GetFirstEnter("EV_RETRY") != null && D.L)
        {
            UnityEngine.Debug.LogWarning("Already complete(Retry experience)");
        }

        // Named mode shows play count and fish creation date and uses the rainbow stars. The other
        // two modes instead set the fish-info background height to 38.3.
        if (InGameInfo.IsNamedMode)
        {
            m_goNamedInfo.SetActive(true);

            m_textNamedCountTitle.LocalizedText = "#NamedLandingFailInfo_TitleCount";
            m_textNamedCount.LocalizedText = Localization.Get("#NamedLandingFailInfo_Count", UserInfo.LastFishRes.m_iPlayCount);

            m_textNamedDateTitle.LocalizedText = "#NamedLandingFailInfo_TitleDate";
            m_textNamedDate.LocalizedText = UnityUtil.SafeDateParse(UserInfo.LastFishRes.m_strFishCreateDate).ToString("yyyy/MM/dd");

			m_tmRainbowStars.gameObject.SetActive(true);
			m_tmStars.gameObject.SetActive(false);
        }
        else if (TargetFishInfo.m_bStampWild)
        {
			m_goNamedInfo.SetActive(false);
			m_imgBgFishInfo.SetSize(m_imgBgFishInfo.width, 38.3f);
			m_tmStars.gameObject.SetActive(false);
			m_tmRainbowStars.gameObject.SetActive(true);
        }
        else
        {
            m_goNamedInfo.SetActive(false);
			m_imgBgFishInfo.SetSize(m_imgBgFishInfo.width, 38.3f);
			m_tmStars.gameObject.SetActive(true);
			m_tmRainbowStars.gameObject.SetActive(false);
        }

        // True only on the map whose ID matches this literal, ignoring case, against a boss,
        // before EV_RETRY is recorded, when no owned rod has more than 1700 damage, and outside
        // battle mode.
        bool bBossMapExperienceLandingFail = (string.Compare(MapInfo.currentMap.m_strID, "M_0001_01", true) == 0)
            && m_bBoss
            && UserInfo.GetFirstEnter("EV_RETRY") == null
            && !(FindBetterRodInMyKit(1700.0f))
            && !(InGameInfo.IsBattleMode);

        if (bBossMapExperienceLandingFail)
        {
            FishingReqEventReward req = new FishingReqEventReward();
            req.m_strEventID = "EV_RETRY";

            long nItemUID = 0;
            // If the reward request fails, the popup falls back to the normal slide-in. On success
            // the popup never slides in. It records the event, saves, shows an NPC dialog and,
            // when that closes, equips the new item and reloads gear.
            PhpManager.Instance.SendRequest(req, delegate (FishingResEventReward res)
            {
                if (res.IsReturnFail)
                {
                    StartCoroutine(ShowAfter());
                }
                else
                {
                    UserInfo.Instance.AppendFirstEnter("EV_RETRY");
                    UserInfo.Save();

                    nItemUID = res.m_NewItem.m_nItemUID;
                    NpcDialogUISytle NPCStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Steve, 0.75f);
                    PopupNpcDialogCamera camDialogNPC = PopupNpcDialogCamera.Instantiate();
                    camDialogNPC.ShowCustomDialog("#Experience_Retry", NPCStyle);
                    camDialogNPC.m_delegateClose = delegate ()
                    {
                        UserInfo.Instance.Equip(nItemUID);
                        InGameProc InGameProcInst = Singleton<InGameProc>.Instance;

                        // Loads the rod, then the reel, then the lure. RetryExperience is reported
                        // only after the lure callback has swapped the fishing line.
                        InGameProcInst.LoadRod(delegate ()
                        {
                            InGameProcInst.LoadReel(); //need to change sound Pitch by reel striketype.
                            InGameProcInst.LoadLure(delegate ()
                            {
                                InGameProcInst.ChangeFishLine();
                                OnRetryExperience();
                            }//end callback Lure
                            );
                        });  //end callback loadRod

                        // These run as soon as LoadRod is called, without waiting for its
                        // callback.
                        EquipUtil.SetEquipInfo();
                        UserInfo.SaveNow();
                        PhpManager.Instance.SendSimpleSReqSaveEquip();
                    };//end callback
                }//end else
            });
        }
        else
        {
            StartCoroutine(ShowAfter());
        }
    }

    /// <summary>
    /// Scans the inventory for a rod with damage strictly above the threshold and stops at the
    /// first one found. One item ID is always skipped. A rod whose damage only equals the threshold
    /// does not count.
    /// </summary>
    public bool FindBetterRodInMyKit(float fCompareDamage)
    {
        ItemRodData itemRod = null;

        bool retValue = false;
        float petDamage = 0f;

        foreach (FishingItem item in UserInfo.Data.m_listItem)
        {
            itemRod = null;

            if ("Ro_0042_01" == item.m_strItemID)
                continue;

            if (GameData.IsRod(item.m_strItemID))
            {
                itemRod = GameData.GetItemRod(item.m_strItemID);

                if (itemRod.m_fDamage > fCompareDamage)
                {
                    retValue = true;
                    break;
                }
            }
        }

        return retValue;
    }
    
    /// <summary>
    /// Waits 0.5 s, then slides the side panels in. The retry buttons snap to shown or hidden by
    /// m_bRetry. In named mode with a first reward pending, input is locked for 3 s, and
    /// HideUnderWater or OnTap shows the reward later. Otherwise the reward background snaps in,
    /// and 0.5 s later the touch prompt starts pulsing.
    /// </summary>
    IEnumerator ShowAfter()
	{
        yield return new WaitForSeconds(0.5f);
        
        m_aniLeft.Show(true);
        m_aniRight.Show(true);

        if (m_bRetry)
        {
            m_aniRightButtons.ShowJust();
        }
        else
        {
            m_aniRightButtons.HideJust();
        }

        if (InGameInfo.IsNamedMode)
        {
            if (NamedHelper.CheckRewardFirst())
            {
                PluginManager.LockInputTimer(3);
            }
            else
            {
                m_aniNamedRewardBG.ShowJust();
                yield return new WaitForSeconds(0.5f);

                m_bShowNamedTouch = true;
                m_aniNamedTouch.Show(true);
            }
        }
        else
        {
            m_aniNamedRewardBG.HideJust();
            m_bShowNamedTouch = false;
            m_aniNamedTouch.HideJust();
        }
    }

    /// <summary>
    /// Stays on the last page instead of wrapping, but still refreshes the view.
    /// </summary>
    private void OnNext()
    {
        if (m_iDescNo < m_listDescTag.Count - 1)
        {
            ++m_iDescNo;
        }
        SetNpcTalkText();
    }
    
    private void OnPrev()
    {
        if (m_iDescNo > 0)
        {
            --m_iDescNo;
        }
        SetNpcTalkText();
    }

    /// <summary>
    /// Refreshes the page arrows, the page counter and the text for m_iDescNo. An empty list, as in
    /// tutorial mode, leaves the talk text blank.
    /// </summary>
    void SetNpcTalkText()
    {
        // Arrows are drawn at half alpha when there is no page in their direction. With a single
        // page, both are dimmed.
        if (m_iDescNo == m_listDescTag.Count - 1)
        {
            m_buttonNextDesc.Color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            m_buttonNextDesc.Color = Color.white;
        }

        if (m_iDescNo == 0)
        {
            m_buttonPrevDesc.Color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            m_buttonPrevDesc.Color = Color.white;
        }

        // The page controls appear only with two or more pages. For example, the second of five
        // pages shows "2/5". This overrides the layer that Show set on the same object.
        if (m_listDescTag.Count < 2)
        {
            m_objBtnForRetry.SetActive(false);
        }
        else
        {
            m_objBtnForRetry.SetActive(true);
            m_textCurrDescNo.Text = string.Format("{0}/{1}", (m_iDescNo + 1), (m_listDescTag.Count).ToString());
        }

        m_textNpcTalk.SetCharacterSize(8.0f);
        if (m_listDescTag.Count > 0)
            m_textNpcTalk.LocalizedText = m_listDescTag[m_iDescNo];
        else
            m_textNpcTalk.Text = String.Empty;

        if (!Localization.IsKO)
        {
            m_textNpcTalk.lineSpacing = 0.8f;
        }
        else
        {
            m_textNpcTalk.lineSpacing = 1.1f;
        }

        // If the text wraps past four lines, it is resized to fit four.
        if (4 < m_textNpcTalk.GetDisplayLineCount())
        {
            Localization.ResizeToCustomLineLocalizedText(m_textNpcTalk, m_textNpcTalk.Text, 4);
        }
        m_textNpcTalk.UpdateCamera();
    }

    /// <summary>
    /// Does nothing while the popup is hidden. A null texture keeps the preview's current texture.
    /// The preview is moved into place and grown from zero scale.
    /// </summary>
    public void ShowUnderWater(RenderTexture rt)
    {
        if (false == m_bShow)
        {
            return;
        }
        if (null != rt)
        {
            m_rendererRT.material.SetTexture("_MainTex", rt);
        }

        m_eRenderTextureAni = RenderTextureAni.ScaleUp;
        m_tmRT.localPosition = new Vector3(-44.0f, 150.0f, 0.0f);
        m_tmRT.localScale = new Vector3(0.0f, 0.0f, 1.0f);

		// After the in-game tutorial, the in-app recommendation follows. During the tutorial,
		// input is only locked briefly.
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			StartCoroutine(ShowInAppRecAfter());
		} else
		{
			PluginManager.LockInputTimer(0.7f);	//v.갱신_TweenEnded 때 LockInput 걸도록 타임연장
		}
    }

	/// <summary>
	/// Locks input for 1.5 s and waits 1 s, then reports InAppRecShow and opens the recommendation
	/// popup that matches the type. Any other type skips the popup, resets the type and reports
	/// InAppRecHide straight away.
	/// </summary>
	IEnumerator ShowInAppRecAfter()
	{
		PluginManager.LockInputTimer(1.5f);

        yield return new WaitForSeconds(1.0f);

		switch (m_eRecommandInAppType)
		{
		case RECOMMEND_IN_APP_TYPE.OverTension://엔진구매 추천
			m_delegateEvent(LandingFailEvent.InAppRecShow);
			InAppRecObject.Instance.ShowBuyRodRecommendationPopUp(OnHideInAppRecommand);
			break;
		case RECOMMEND_IN_APP_TYPE.OverLine://선경 추천
			m_delegateEvent(LandingFailEvent.InAppRecShow);
			InAppRecObject.Instance.ShowBuyLineRecommendationPopUp(OnHideInAppRecommand);
			break;
		default:
			if (D.L) UnityEngine.Debug.Log("ShowUnderWaterAfter: else, m_eRecommandInAppType =" + m_eRecommandInAppType);
			m_eRecommandInAppType = RECOMMEND_IN_APP_TYPE.None;
			OnHideInAppRecommand();
			break;
		}
	}

    /// <summary>
    /// Shrinks the preview away. In named mode with a first reward pending, it also shows the
    /// reward and starts the touch prompt and reward background.
    /// </summary>
    public void HideUnderWater()
    {
        m_eRenderTextureAni = RenderTextureAni.ScaleDown;
        if (InGameInfo.IsNamedMode && NamedHelper.CheckRewardFirst())
        {
            PluginManager.LockInputTimer(0.5f);
            NamedHelper.ShowRewardFirst();
            m_bShowNamedTouch = true;
            m_aniNamedTouch.Show(true);
            m_aniNamedRewardBG.Show(true);
        }
    }

	/// <summary>
	/// Passed as the close callback to the recommendation popups, and also called directly when no
	/// recommendation applies.
	/// </summary>
	void OnHideInAppRecommand()
	{
		if (D.L) UnityEngine.Debug.Log("OnHideInAppRecommand: retry=" + m_bRetry);
        m_delegateEvent(LandingFailEvent.InAppRecHide);
	}

    /// <summary>
    /// Ignored if already hidden. The popup is popped at once, while HideAfter deactivates the
    /// object later.
    /// </summary>
    public void Hide()
    {
        if (false == m_bShow)
        {
            if (D.L) UnityEngine.Debug.LogWarning("already hide");
            return;
        }

        m_bShow = false;
        m_eRecommandInAppType = RECOMMEND_IN_APP_TYPE.None;
        PopupCameraManager.Pop(this);

        StartCoroutine(HideAfter());
    }
    
    /// <summary>
    /// Waits one frame and then slides everything out. It then waits for the longer of the side
    /// animations' Max plus one second before reporting Hide. The callback is cleared so later taps
    /// cannot reach the old owner. One more frame passes before the object is deactivated.
    /// </summary>
    IEnumerator HideAfter()
    {
        yield return null;
        
        m_aniLeft.Show(false);
        m_aniRight.Show(false);
        m_aniRightButtons.Show(false);
        
        float life = Mathf.Max(m_aniLeft.Max, m_aniRight.Max);
        yield return new WaitForSeconds(life + 1.0f);

        if (null != m_delegateEvent)
        {
            m_delegateEvent(LandingFailEvent.Hide);
            m_delegateEvent = null;
        }

        m_bShowNamedTouch = false;

        yield return null;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The shop, retry, give-up and tap handlers all ignore taps while hidden and lock input for
    /// 0.5 s before reporting.
    /// </summary>
    void OnShop()
    {
        if (false == m_bShow)
            return;

        PluginManager.LockInputTimer(0.5f);
        m_delegateEvent(LandingFailEvent.Shop);
    }

    void OnRetry()
    {
        if (false == m_bShow)
            return;

        PluginManager.LockInputTimer(0.5f);
        m_delegateEvent(LandingFailEvent.Retry);
    }

    /// <summary>
    /// Has no m_bShow check. It is called from the lure-loaded callback after the experience rod is
    /// equipped.
    /// </summary>
    void OnRetryExperience()
    {
        m_delegateEvent(LandingFailEvent.RetryExperience);
    }

    void OnGiveUp()
    {
        if (false == m_bShow)
            return;

        PluginManager.LockInputTimer(0.5f);
        m_delegateEvent(LandingFailEvent.GiveUp);
    }

    /// <summary>
    /// In named mode, the first tap shows a pending first reward and its animations. Once no reward
    /// is pending, a tap reports GiveUp. Outside named mode, a tap reports SkipWithNoRetry.
    /// </summary>
    void OnTap()
    {
        if (false == m_bShow)
            return;

        PluginManager.LockInputTimer(0.5f);
        if (InGameInfo.IsNamedMode)
        {
            if (NamedHelper.CheckRewardFirst())
            {
                m_bShowNamedTouch = true;
                NamedHelper.ShowRewardFirst();
                m_aniNamedTouch.Show(true);
                m_aniNamedRewardBG.Show(true);
            }
            else
            {
                m_delegateEvent(LandingFailEvent.GiveUp);
            }
        }
        else
        {
            m_delegateEvent(LandingFailEvent.SkipWithNoRetry);
        }
    }

    void OnNamedReward()
    {
        if (false == m_bShow)
            return;

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        NamedHelper.ShowRewardFirst();
    }

    private void HideAllNpc()
    {
        for (int i = 0; i < m_arrNpc.Length; ++i)
        {
            m_arrNpc[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides every NPC, then activates the requested one only if the index is within the array. An
    /// out-of-range index leaves them all hidden.
    /// </summary>
    private void ShowNpcImage(int npc_index)
    {
        HideAllNpc();
        if (npc_index < m_arrNpc.Length)
        {
            m_arrNpc[npc_index].SetActive(true);
        }
    }

    #region animation
    /// <summary>
    /// Invalid, the only negative state, skips the frame entirely. Each other state has its own
    /// per-frame update.
    /// </summary>
    void AnimateRenderTexture()
    {
        if ((int)m_eRenderTextureAni < 0)
        {
            return;
        }

        switch (m_eRenderTextureAni)
        {
        case RenderTextureAni.Idle:
            UpdateIdle();
            break;

        case RenderTextureAni.ScaleUp:
            UpdateScaleUp();
            break;

        case RenderTextureAni.ScaleDown:
            UpdateScaleDown();
            break;
        }
    }
    
    void UpdateIdle()
    {
        AnimateFocus();
    }
    
    /// <summary>
    /// Grows the scale by 15 per second, so a full scale-up takes about 0.067 s, roughly four
    /// frames at 60 fps. At 1 the scale is clamped and the state becomes Idle, which starts the
    /// focus blink.
    /// </summary>
    void UpdateScaleUp()
    {
        Vector3 v = m_tmRT.localScale;
        v.x += Time.deltaTime * 15.0f;
        v.y = v.x;
        if (v.x > 1.0f)
        {
            v.x = 1.0f;
            v.y = 1.0f;
            m_eRenderTextureAni = RenderTextureAni.Idle;
        }
        m_tmRT.localScale = v;
    }
    
    /// <summary>
    /// Shrinks at the same rate, clamps at 0 and returns to Invalid, which stops all preview
    /// updates.
    /// </summary>
    void UpdateScaleDown()
    {
        Vector3 v = m_tmRT.localScale;
        v.x -= Time.deltaTime * 15.0f;
        v.y = v.x;
        if (v.x < 0.0f)
        {
            v.x = 0.0f;
            v.y = 0.0f;
            m_eRenderTextureAni = RenderTextureAni.Invalid;
        }
        m_tmRT.localScale = v;
    }
    
    /// <summary>
    /// Shows the focus sprites for 0.3 s, then hides them for 0.3 s. The timer is not reset when
    /// Idle begins, so the first toggle can come early.
    /// </summary>
    void AnimateFocus()
    {
        m_fCamFocusTime += Time.deltaTime;
        if (m_bShowCamFocus)
        {
            if (m_fCamFocusTime > 0.3f)
            {
                m_fCamFocusTime = 0.0f;
                m_bShowCamFocus = false;

                m_spriteLeftFocus.Hide(true);
                m_spriteRightFocus.Hide(true);
            }
        }
        else
        {
            if (m_fCamFocusTime > 0.3f)
            {
                m_fCamFocusTime = 0.0f;
                m_bShowCamFocus = true;
                
                m_spriteLeftFocus.Hide(false);
                m_spriteRightFocus.Hide(false);
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Loads the prefab from Resources and instantiates it. Instantiating runs Awake, which sets
    /// Instance. Any exception from loading, instantiating or getting the component is logged under
    /// D.L and returns null.
    /// </summary>
    public static PopupLandingFailCamera Create()
    {
        try
        {
            UnityEngine.Object objClass = UnityEngine.Resources.Load("UI/PopupPanel/PopupLandingFailCamera");
            GameObject goClass = GameObject.Instantiate(objClass) as GameObject;
            var PlayClass = goClass.GetComponent<PopupLandingFailCamera>();
            return PlayClass;
        }
        catch (Exception e)
        {
            if (D.L) UnityEngine.Debug.LogError("PopupLandingFailCamera Create Fail: " + e.Message);
            return null;
        }
    }
}
