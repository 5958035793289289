using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MainTitleScene : MonoBehaviour, ITopbar
{
    #region Member variables
    private const float FIRST_INPUT_LOCK_TIME = 1.0f;

    private const int LAYER_UI = 8;
    private const int LAYER_UI_TOP = 13;
    private const int LAYER_INVISIBLE = 14;

    public Transform				m_tmBotLeft = null;
	public Transform				m_tmBotCenter = null;
	public UIButton					m_btnMainAqua = null;
	public UIButton					m_btnMenu = null;
	public UIButton					m_btnMailBox = null;
    public UIButton                 m_btnDailyMissionEvent = null;
    public UIButton                 m_btnWeeklyMissionEvent = null;
    public UIButton                 m_btnGuild = null;
    public UIButton					m_buttonAqua = null;
    public UIButton                 m_buttonGPG = null;
    public SocialNetworkShortcutPanel m_socialShortcut = null;
	public SpriteRoot				m_spriteMainAquaTextEN = null;
	public SpriteRoot				m_spriteMainAquaTextKO = null;
	public Transform				m_tmFish = null;
	public Transform				m_tmTopLeft = null;
	public SpriteRoot				m_spriteAquaEN = null;
	public SpriteRoot				m_spriteAquaKO = null;
	public Transform				m_tmTopRight = null;
    public Transform                m_tmChatPos = null;
    public GameObject               m_objGuildApplyBtn = null;
	public SpriteRoot				m_spriteBG = null;
	public SpriteRoot				m_spriteLeftBotBG = null;
	public SpriteRoot				m_spriteShip = null;
	public SpriteText				m_textUserID = null;
	public UIPanel					m_skipPanel = null;
	public UIButton					m_btnSkip = null;
	public UIButton					m_btnBlackScreen = null;

	public GameObject				m_objArrow = null;
	private Transform				m_tmArrow = null;
	
	private PopupNpcDialogCamera	m_popupNpcDialog = null;
	private bool 					m_bTutorial = false;

	public UIButton					m_buttonGo = null;
	public SpriteRoot				m_spriteGoEN = null;
	public SpriteRoot				m_spriteGoKO = null;
	public PackedSprite				m_spriteWave = null;

	public Transform				m_tmEnergy = null;
	public Transform				m_tmGold = null;
	public Transform				m_tmCash = null;
	public Transform				m_tmExp = null;
	
	public SpriteText 				m_textLastLebi = null;
	public SpriteText				m_textEnergy = null;
	public SpriteText				m_textEnergyTime = null;
	public SpriteText				m_textGold = null;
	public SpriteText				m_textCash = null;
	public SpriteText				m_textLevel = null;
	public SpriteText				m_textExp = null;
	public GameObject				m_gameobjPic = null;
	public PackedSprite				m_imgGauge = null;
	private int						m_iLastLevel = 0;

	public SpriteRoot[] 			m_arrSpriteUseless = null;

    private AquaRenderCamera        m_AquaRenderCamera = null;

    private Vector3                 m_posShip;
    private ParticleSystem          m_particleShip = null;
    private LoopAnimation           m_aniShip = null;
    private LoopAnimation           m_aniGo = null;
    private TimeAnimation           m_aniShipForward = null;

    public bool                     m_bQuitPopup = false;
    private bool                    m_bInputLock = true;
    private float                   m_fStartTime = 0.0f;

    private GameObject              m_objChatUI = null;
    private FishingChatCommonUI     m_scriptChatUI = null;

    public Camera                   m_renderCamera = null;
    public Renderer                 m_render = null;
    private RenderTexture           m_renderTexture = null;

    public static MainTitleScene Instance = null;
    public static bool m_bStoreReady = false;
    public static bool m_bLimitPackageStoreReady = false;  
    public static bool m_bLimitStoreReady = false;
    public static bool m_bFriendPxpReady = false;

    public static bool IsExistFriendQuest = false;
    public static bool IsNewReqFriend = false;
    public static bool IsNewUserAchieve = false;
    public static bool IsNewGuildAchieve = false;
    public static bool IsNewFishbook = false;
    public static bool IsNewPractice = false;
    public static bool IsExistQuestInMenu
    {
        get
        {
            if (IsExistFriendQuest)
            {
                return true;
            }

            return false;
        }
    }

    public static bool DoNotShowAgainDailyStore
	{
		get
		{
			bool bDoNotShow = false;

			try
			{
				string strDate = UserInfo.GetFirstEnter("PopupLimitStoreCamera");
				if (strDate != null && strDate != string.Empty)
				{
					DateTime saved = System.Convert.ToDateTime(strDate);
					DateTime today = System.DateTime.Today;
					if (saved == today)
					{
						bDoNotShow = true;
					}
				}
			}
			catch (Exception e)
			{
				if (D.L) { Debug.LogError(D.F + "DoNotShowAgainDailyStore: exception=" + e.Message); }
			}

			return bDoNotShow;
		}
	}

    public static bool DoNotShowAgainHolidayStore
	{
		get
		{
			bool bDoNotShow = false;

			try
			{
				string strDate = UserInfo.GetFirstEnter("PopupHolidayStoreCamera");
				if (strDate != null && strDate != string.Empty)
				{
					DateTime saved = System.Convert.ToDateTime(strDate);
					DateTime today = System.DateTime.Today;
					if (saved == today)
					{
						bDoNotShow = true;
					}
				}
			}
			catch (Exception e)
			{
				if (D.L) { Debug.LogError(D.F + "PopupHolidayStoreCamera: exception=" + e.Message); }
			}

			return bDoNotShow;
		}
	}

	private int						m_iOldGold = -1;
	private int						m_iOldCash = -1;
	private int						m_iOldLevel = -1;
	private int						m_iOldExp = -1;

    private TopbarUIType m_eTopbarUIType = TopbarUIType.None;
    
    public bool Temp_m_vOrgPos
    {
        get
        {
            return m_bTutorial;
        }
    }
    
    #endregion

    #region Update Info
    public void UpdateInfo()
	{
		if (m_textGold != null)
		{
			if (m_iOldGold != UserInfo.Data.m_iGold)
			{
				m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
				m_iOldGold = UserInfo.Data.m_iGold;
			}
		}

		if (m_textCash != null)
		{
			if (m_iOldCash != UserInfo.Data.m_iCash)
			{
				m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
				m_iOldCash = UserInfo.Data.m_iCash;
			}
		}

		if (m_iOldLevel != UserInfo.Data.m_iLevel ||
			m_iOldExp != UserInfo.Data.m_iExp)
		{
			if (m_iOldLevel != UserInfo.Data.m_iLevel)
			{
				if (m_textLevel != null)
					m_textLevel.Text = string.Format("Lv{0}", UserInfo.Data.m_iLevel);
			}

			float fPercent = GameData.GetExpPercent(UserInfo.Data.m_iLevel, UserInfo.Data.m_iExp);
			if (m_textExp != null)
				m_textExp.Text = string.Format("{0}%", (int)(fPercent * 100));
			if (m_imgGauge != null)
				m_imgGauge.SetCustomMeshResizeBar(fPercent);

			m_iOldLevel = UserInfo.Data.m_iLevel;
			m_iOldExp = UserInfo.Data.m_iExp;
		}
	}

	public void UpdateEnergyText(bool check_1_sec)
	{
		if (check_1_sec)
		{
			if (Time.realtimeSinceStartup - m_fLastEnergyTime < 1.0f)
			{
				return;
			}
		}

		m_fLastEnergyTime = Time.realtimeSinceStartup;
		
		UserInfo.EnergyState now = UserInfo.Instance.RefreshEnergy();

		if (now != UserInfo.EnergyState.Change)
		{
			if (m_iOldEnergy == UserInfo.Data.m_iEnergy && m_eOldEnergyState == now)
			{
				return;
			}
		}

		m_iOldEnergy = UserInfo.Data.m_iEnergy;
		m_eOldEnergyState = now;

		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

		if (UserInfo.Data.m_iEnergy < UserInfo.FullEnergy)
		{
			string strLeftEnergyTime = string.Empty;

			int iUserInfoLeftEnergySecond = UserInfo.LeftEnergySecond;

			int min = (iUserInfoLeftEnergySecond / 60);
			int sec = (iUserInfoLeftEnergySecond % 60);
			if (min < 0)
			{
				min = 0;
			}
			m_textEnergyTime.Text = string.Format("{0:00}:{1:00}", min, sec);
		}
		else
		{
			m_textEnergyTime.Text = string.Empty;
		}
	}
	#endregion

	#region System Function

	private int						m_iOldEnergy = 0;
	private float					m_fLastEnergyTime = 0.0f;
	private UserInfo.EnergyState	m_eOldEnergyState = UserInfo.EnergyState.None;

	public void OnSceneEscape()
	{
		if (D.L) { Debug.Log(D.F + "Scene Escape"); }
		
		PluginManager.Instance.HideLoading();
		UIManager.SafeUnlockInput();
		
		if (m_bQuitPopup == false)
		{
			PopupCamera2 popup = PopupCamera2.Instantiate();
			popup.SetBtnColor(PopupCamera2.BTN_COLOR.Blue, PopupCamera2.BTN_COLOR.Red);

			popup.m_delegateHide = (PopupCamera2 p) =>
			{
				m_bQuitPopup = false;
			};
			
			popup.m_delegateCommand = delegate(PopupCamera2 p, bool bYes1, bool bYes2)
			{
			    p.Hide();

				if (bYes1)
				{
					Application.Quit();
				}
				else
				{
                    Hub2Manager.Instance.ShowMoreGamesDialog();
				}
			};
			
			popup.m_textContents.LocalizedText = "#PopupQuit";
			popup.m_buttonYes1.LocalizedText = "#ButtonQuit";
			popup.m_buttonYes2.LocalizedText = "#MoreGames";
			
			popup.Show();
			
			m_bQuitPopup = true;
		}
	}

	#region Awake / OnDestroy
	private void Awake()
	{
        UnityUtil.RemoveResourceMatIcon();

        MainTitleScene.Instance = this;
		m_bStoreReady = false;
        m_particleShip = GameObject.Find("feb_effect_maintitle_ship").GetComponent<ParticleSystem>();
		m_particleShip.Stop();

        m_buttonAqua.AddInputDelegate(DelegateAquaButton);
#if UNITY_IOS
        SetGPGBtn(false);
#else
        SetGPGBtn(true);
#endif
        SetSocialShortcut();

        InitChatUI();

        InitGuildApply();

        Hub2Manager.Instance.CacheClearAfterLogin();
        PhpManager.Instance.CacheClearAfterLogin();
	}

    void OnDestroy()
    {
        Instance = null;
        GParticleCamera.PopTopbar(this);
        GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
        GuildBattleInfo.ApplyChangeEvent -= GBApplyChangeEventHandler;
    }

	private IEnumerator CheckStoreInit()
	{
		while(PluginManager.Instance.pluginInitialized == false)
		{
			yield return null;
		}

        if (InAppCallBack.IsLebi)
        {
            SetGPGBtn(false);
            UpdateCurLebi();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, LAYER_INVISIBLE);

            PluginManager.Instance.InitGameCenter();    // 게임센터 프리페칭
            yield return null;
            DRATADEXChartboostPlugin2.ShowChartboost();
            yield return null;
        }

        PluginManager.Instance.InAppCB.SetBuySuccessDelegate(PluginInApp_EndBuySuccess);

		while (InAppCallBack.IsStoreInit == false)
		{
            if (D.L) { Debug.Log(D.F + "not yet store init"); }
			yield return null;
		}
		
		PluginManager.Instance.InAppPlugIn.iapStoreStart();

        yield return null;

        m_bStoreReady = true;
        
        m_iLastLevel = UserInfo.Data.m_iLevel;
    }

    void DelegateAquaButton(ref POINTER_INFO ptr)
    {
    }

    private void SetButtonUIInputState(bool bEnable)
    {
        m_btnMailBox.controlIsEnabled = bEnable;
        m_btnMainAqua.controlIsEnabled = bEnable;
        m_buttonGo.controlIsEnabled = bEnable;
        m_buttonAqua.controlIsEnabled = bEnable;
        m_btnDailyMissionEvent.controlIsEnabled = bEnable;
        m_btnWeeklyMissionEvent.controlIsEnabled = bEnable;
        m_btnGuild.controlIsEnabled = bEnable;
    }
	#endregion

	#region Start
	void Start()
	{
		AppQuitCheckObject.On();

        PopupJsonPreload preload = DynamicFontLoader.GetPreloadMainTitle();
        if (preload == null)
        {
        }
        else
        {
            PopupJsonPreloadAttach[] atts = preload.transform.GetComponentsInChildren<PopupJsonPreloadAttach>();
            
            foreach (PopupJsonPreloadAttach p in atts)
            {
                GameObject parent = GameObject.Find(p.m_parent_name);
                if (parent == null)
                {
                    if (D.L)
                    {
                        Debug.LogError(D.F + "Preload attch fail, parent=" + p.m_parent_name + ", name=" + p.name);
                    }

                    Destroy(p);
                    continue;
                }

                Vector3 v = p.transform.localPosition;
                Quaternion q = p.transform.localRotation;
                Vector3 s = p.transform.localScale;

                p.transform.parent = parent.transform;
                
                p.transform.localPosition = v;
                p.transform.localRotation = q;
                p.transform.localScale = s;
                
                Destroy(p);
            }
        }

        // Remove invalid OverlapItem from user
        List<long> remove_uid = new List<long>();
        
        foreach (FishingItem item in UserInfo.Data.m_listItem)
        {
            if (GameData.IsOverlap(item.m_strItemID) == false)
            {
                continue;
            }

            if (item.m_iCount > 0)
            {
                continue;
            }
            
            remove_uid.Add(item.m_nItemUID);
        }
        
        foreach (long uid in remove_uid)
        {
            foreach (FishingItem item in UserInfo.Data.m_listItem)
            {
                if (item.m_nItemUID != uid)
                {
                    continue;
                }
                
                UserInfo.Data.m_listItem.Remove(item);
                
                break;
            }
        }

        UserInfo.Instance.SafeEquipSetting();

        m_bInputLock = true;
        m_fStartTime = Time.realtimeSinceStartup;

        SetButtonUIInputState(false);

        UnityUtil.SetButtonScript(this);
        UnityUtil.SetResize3x3(this);
        
		SoundManager.Instance.PlayBGM();
		
		MapInfo.m_strLastLeaveMapID = "MainTitleScene";
		
		m_posShip = m_spriteShip.transform.localPosition;

        foreach (SpriteRoot s in m_arrSpriteUseless)
        {
            UnityUtil.SetLayerRecursively(s.transform, LAYER_INVISIBLE);
        }

		m_aniShip = new LoopAnimation(1.7f, delegate(float v) {
			Vector3 m = m_posShip;
			m.y += UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceInOut, v, 1.0f, 0.0f, 1.0f);
			m_spriteShip.transform.localPosition = m;
		});
        
        m_aniShip.Play();
        
        m_aniGo = new LoopAnimation(1.5f, delegate(float v)
        {
            float a = 0.3f + (v * 1.0f);
            
            if (a < 0.0f)
            {
                a = 0.0f;
            }
            else if (a > 1.0f)
            {
                a = 1.0f;
            }
            
            Color c = new Color(1, 1, 1, a);
            
            m_spriteGoKO.Color = c;
            m_spriteGoEN.Color = c;
        });
        
        m_aniGo.Play();

        Vector3 begin = m_spriteShip.transform.localPosition;
        Vector3 delta = new Vector3(250, 100, 0);

        m_aniShipForward = new TimeAnimation(4.0f, delegate(float v, TimeAnimation.Ani ani)
        {
            float m = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticInOut, v, 1.0f, 0.0f, 1.0f);

            m_spriteShip.transform.localPosition = begin + (delta * m);

            float a = 1.0f - v - 0.8f;

            if (a < 0.0f)
            {
                a = 0.0f;
            }

            Color c = new Color(1, 1, 1, a);

            m_spriteGoEN.Color = c;
            m_spriteGoKO.Color = c;
        });
        
        m_aniShipForward.HideJust();
        
        // 한국어로 Layer 설정
        m_spriteGoEN.gameObject.layer = UnityLayer.CommonGlobalUI;
        m_spriteGoKO.gameObject.layer = UnityLayer.KoreanUI;
        
        m_spriteWave.PlayAnim(0);

		Camera cam = UIManager.instance.uiCameras[0].camera;

		m_tmBotLeft.localPosition = new Vector3(-cam.orthographicSize * cam.aspect, -cam.orthographicSize, 0);
		m_tmTopLeft.localPosition = new Vector3(-cam.orthographicSize * cam.aspect, cam.orthographicSize, 0);
		m_tmTopRight.localPosition = new Vector3(cam.orthographicSize * cam.aspect, cam.orthographicSize, 0);
		m_tmBotCenter.localPosition = new Vector3(0, -cam.orthographicSize, 0);

        if (cam.aspect > (3.0f / 4.0f))
		{
            m_spriteBG.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        }
        
        List<SpriteRoot> menu_button = new List<SpriteRoot>();

        if (IsUseless(m_btnMenu) == false)
        {
            menu_button.Add(m_btnMenu);
        }

        if (IsUseless(m_btnMailBox) == false)
        {
            menu_button.Add(m_btnMailBox);
        }

        if (DailyMissionEventInfo.Instance.m_bEnable)
        {
            menu_button.Add(m_btnDailyMissionEvent);
        }
        if (WeeklyMissionEventInfo.Instance.Enable)
        {
            menu_button.Add(m_btnWeeklyMissionEvent);
        }

        if (IsUseless(m_btnGuild) == false)
        {
            menu_button.Add(m_btnGuild);
        }
        
        SpriteRoot[] children = menu_button.ToArray();
        
        float button_width = children[0].width;
        float gap = button_width * 0.85f;
        float py = -(button_width * 0.9f);
        float pz = m_btnMenu.transform.localPosition.z;
        
        children[0].transform.localPosition = new Vector3(gap, py, pz);
        
        for (int i = 1; i < children.Length; ++i)
        {
            float px = children[i - 1].transform.localPosition.x;

            button_width = children[i - 1].width;

            if (m_btnGuild.name == children[i].name)
            {
                // 길드우편 버튼은 따로 z값이 변경된 Prefab형태라서 이렇게 수정하여 사용한다.
                children[i].transform.localPosition = new Vector3(px + button_width + (3.0f), py - 0.43f, pz);
            }
            else
            {
                children[i].transform.localPosition = new Vector3(px + button_width + (3.0f), py, pz);
            }
        }

        if (children.Length > 0)
        {
            TransformUtil.LocalPositionX(m_buttonGPG.transform, children[0].transform.localPosition.x);
        }

        m_btnMenu.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnMailBox.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnDailyMissionEvent.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnWeeklyMissionEvent.Transitions = UnityUtil.DefaultButtonAnimation();
        m_btnGuild.Transitions = UnityUtil.DefaultButtonAnimation();

        m_btnMenu.LocalizedText = "#MainTitle_Menu";
        m_btnMailBox.LocalizedText = "#MainTitle_Mail";
        m_btnDailyMissionEvent.LocalizedText = "#MainTitle_DailyMissionEvent";
        m_btnWeeklyMissionEvent.LocalizedText = "#WEEKLY_MISSION_TITLE";
        m_btnGuild.LocalizedText = "#GUILD";

        ResizeBtnText(m_btnMenu, 2);
        ResizeBtnText(m_btnMailBox, 2);
        if (Localization.IsFR)
        {
            m_btnDailyMissionEvent.spriteText.lineSpacing = 0.9f;
            ResizeBtnText(m_btnDailyMissionEvent, 3);
            m_btnWeeklyMissionEvent.spriteText.lineSpacing = 0.9f;
            ResizeBtnText(m_btnWeeklyMissionEvent, 3);
        }
        else
        {
            m_btnDailyMissionEvent.spriteText.lineSpacing = 0.9f;
            ResizeBtnText(m_btnDailyMissionEvent, 2);
            m_btnWeeklyMissionEvent.spriteText.lineSpacing = 0.9f;
            ResizeBtnText(m_btnWeeklyMissionEvent, 2);
        }

        m_btnDailyMissionEvent.gameObject.SetActive(false);

        m_textUserID.Text = string.Empty;

		m_btnSkip.LocalizedText = "#NextChapter";
        UnityUtil.SetLayerRecursively(m_skipPanel, LAYER_INVISIBLE);
		m_skipPanel.transform.localPosition = new Vector3(300, 0, 0); // 스킵 UI 포지션.

		m_bTutorial = false;

		m_objArrow.SetActive(false);
		ActiveBlackScreen(false, false);
		
        UpdateQuestMark();
        UpdateNewMark();
        
        StartCoroutine(StartAfter());

        m_AquaRenderCamera = m_renderCamera.GetComponent<AquaRenderCamera>();
        m_AquaRenderCamera.Init();
        m_AquaRenderCamera.LoadFishies();
        
        SetAquaRenderTexture();

        UpdateInfo();

        if (m_gameobjPic != null)
        {
            PictureManager.Instance.RequestProfile(UserInfo.HubPicture, delegate(Texture tex)
            {
                if (tex == null)
                {
                    return;
                }

                if (this == null)
                {
                    return;
                }

                m_gameobjPic.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
            });
        }

        GParticleCamera.PushTopbar(this);

        // Check user nick
        NamedHelper.UpdateFirstEnter();

        long[] arrWeaponUID = {
            UserInfo.Data.m_equipment.m_nRodUID,
            UserInfo.Data.m_equipment.m_nReelUID,
            UserInfo.Data.m_equipment.m_nLineUID,
            UserInfo.Data.m_equipment.m_nLureUID
        };
        foreach (long weaponUID in arrWeaponUID)
        {
            FishingItem weaponItem = UserInfo.Instance.GetItem(weaponUID);
            if (weaponItem == null)
            {
                continue;
            }
            AchievementInfo.UpdateAchievementItem(weaponItem.m_strItemID);
        }

        if (FirstScene.UseSyncDevice == true)
        {
            string[] arrMapID = {
            "M_0001_01", "M_0001_02", "M_0001_03"
            , "M_0002_01", "M_0002_02", "M_0002_03"
            , "M_0003_01", "M_0003_02", "M_0003_03"
            , "M_0004_01", "M_0004_02", "M_0004_03"
            };
            foreach (string mapID in arrMapID)
            {
                string bossID = GameData.GetMapBossID(mapID);
                if (string.Empty == bossID || null == bossID)
                {
                    continue;
                }

                if (null == UserInfo.GetMyBestRecord(bossID))
                {
                    continue;
                }

                AchievementInfo.RestoreAchievementFishInTank(mapID, bossID);
            }

            foreach (FishingAquarium tank in UserInfo.Data.m_listAquarium)
            {
                foreach (FishingAquaFish fish in tank.m_listAquaFish)
                {
                    AchievementInfo.RestoreAchievementFishInTank(fish.m_strMapID, fish.m_strFishID);
                }
            }
        }

        GuildInfo.AddNewEventHandler(GuildNewEventHandler);
        CheckGuildNewMark();
	}

    private void ResizeBtnText(UIButton btn, int maxLine)
    {
        SpriteText spriteText = btn.spriteText;
        bool isVertical = Localization.GetFontLengthRatio(spriteText) > 0.6f ? true : false;
        if (isVertical)
        {
            spriteText.ResizeByLineCount(maxLine);
        }
        else
        {
            spriteText.ResizeByLineCount(1);
        }
    }

    private void SetAquaRenderTexture()
    {
        m_renderCamera.depth = 0;
    }

    private void SetGPGBtn(bool show)
    {
        if (PluginCommonSetting.IsGoogle)
        {
            if (show)
            {
                UnityUtil.SetLayerRecursively(m_buttonGPG, LAYER_UI);
            }
            else
            {
                UnityUtil.SetLayerRecursively(m_buttonGPG, LAYER_INVISIBLE);
            }
                
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_buttonGPG, LAYER_INVISIBLE);
        }
    }

    private void SetSocialShortcut()
    {
        m_socialShortcut.Init();
    }

	#endregion

	#region Tutorial
	private void LoadNpcDialog()
	{
		if (m_popupNpcDialog == null)
		{
			m_popupNpcDialog = PopupNpcDialogCamera.Instantiate();
		}
	}

	private void InitGuide()
	{
		LoadNpcDialog();

        if (D.L) { Debug.LogWarning(D.F + "Init Guide"); }

        m_tmArrow = m_objArrow.transform;
		m_objArrow.SetActive(false);
		ActiveBlackScreen(false, false);
		m_popupNpcDialog.ShowTutorialDialog(NPC_DIALOG_MODE.WorldMapGuide);
		UserInfo.Instance.AppendFirstEnter("WorldMapGuide");
	}

	private void InitTutorial()
	{
		LoadNpcDialog();

		m_bTutorial = true;
		m_tmArrow = m_objArrow.transform;
		m_objArrow.SetActive(false);
		InitBlackScreen();
		m_popupNpcDialog.ShowTutorialDialog(NPC_DIALOG_MODE.MainTitleTutorial);
	}

	private void InitBlackScreen()
	{
		Camera cam = UIManager.instance.uiCameras[0].camera;
		Vector2 sreenSize = Vector2.zero;
		ActiveBlackScreen(true, true);
		UnityUtil.GetResolutionWorldSpace(cam, out sreenSize);
		m_btnBlackScreen.SetSize(sreenSize.x + 30, sreenSize.y + 30);
	}

	private void ActiveBlackScreen(bool bActive, bool bDark)
	{
		m_btnBlackScreen.gameObject.SetActive(bActive);

		if (bDark == false)
		{
			m_btnBlackScreen.Color = new Color(1, 1, 1, 0.8f);
		}
		else
		{
			m_btnBlackScreen.Color = Color.white;
		}
	}
    
    public void ActiveBoat()
    {
        Vector3 v = m_buttonGo.transform.position;
		v.z = 30.0f;
		m_buttonGo.transform.position = v;

        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
			if (D.L) { Debug.LogWarning(D.F + "UserInfo.eCurrInGameTutorial : " + UserInfo.eCurrInGameTutorial); }
			InitTutArrow(0f, new Vector3(12f, -4f, 0f));
			ActiveBlackScreen(true, false);
			UnityUtil.SetLayerRecursively(m_skipPanel, LAYER_UI);
			m_skipPanel.BringIn();
        }
        else if (UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.WorldMapGuide )
        {
			if (D.L) { Debug.LogWarning(D.F + "UserInfo.eBeginnerGuide : " + UserInfo.eBeginnerGuide); }
            ActiveBlackScreen(false, false);
            InitTutArrow(0f, new Vector3(12f, -4f, 0f));
        }
		else
		{
			if (D.L) { Debug.LogWarning(D.F + "Else UserInfo.eBeginnerGuide : " + UserInfo.eBeginnerGuide); }
		}
    }

	private void InitTutArrow(float fRot, Vector3 vStartPos)
	{
		Quaternion q = Quaternion.identity;
		q.eulerAngles = new Vector3(0f, 0f, fRot);
		m_tmArrow.rotation = q;
		m_tmArrow.localPosition = vStartPos;
		m_objArrow.SetActive(true);
    }

    private void ShowTutSkipConfirm()
    {
		PopupSimpleConfirmCamera popup = PopupSimpleConfirmCamera.Instantiate();
		popup.Init("#TutorialSkipTitle", "#TutorialSkipDESC", string.Empty, "#TutorialSkipWarn");
		popup.Show();
		popup.m_btnYes1.LocalizedText = "#ButtonSkip";
		popup.m_btnYes2.LocalizedText = "#ButtonNoSkip";
		popup.m_delCommand = delegate(PopupSimpleConfirmCamera p, bool bYes1, bool bYes2)
		{
			p.Hide();

			if (bYes1)
			{
				RequestTutCompleteReward();

				m_bTutorial = false;
				m_objArrow.SetActive(false);
				ActiveBlackScreen(false, false);
				UnityUtil.SetLayerRecursively(m_skipPanel, LAYER_INVISIBLE);
                UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.WorldMapGuide;

				FishingMessenger.Instance.GetFishingChatUI().SetChatCommonUIState(ChatCommonUIState.Only_BAR_Hide);

				if (UserInfo.GetFirstEnter("WorldMapGuide") == null)
				{
					InitGuide();
				}
                else
                {
                    if (D.L) { Debug.LogWarning(D.F + "Already exist WorldMapGuide in FirstEnter"); }
                }
            }
		};
    }

	private void OnTutAllSkip()
	{
		ShowTutSkipConfirm();
	}

	private void RequestTutCompleteReward()
	{
		FishingReqEventReward req = new FishingReqEventReward();
		req.m_strEventID = "EV_TUT_C_A";
		req.m_bDoNotSessionClear = true;

		PhpManager.Instance.SendRequest(req, delegate(FishingResEventReward res)
		{
			if (res.IsReturnFail)
			{
				if (res.IsReturn(-3))
				{
					if (D.L) { Debug.Log(D.F + "Request fail!"); }
				}
				else if (res.IsReturn(-4))
				{
					UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
					m_popupNpcDialog.SaveCurrentInGameTutorial();
					UnityScene.GoMailBox();
				}
			}
			else
			{
				if (D.L) { Debug.Log(D.F + "Success reward"); }
				UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
				UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Max;
				UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Max;
				UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Max;
				UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Max;
				UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Max;
				m_popupNpcDialog.SaveCurrentInGameTutorial();
			}
		});
	}
	#endregion

	private IEnumerator StartAfter()
	{
        UIManager.SafeLockInput();

        m_spriteAquaEN.gameObject.layer = UnityLayer.CommonGlobalUI;
        Localization.Show(m_spriteAquaKO, LANGUAGE_OPTION.EN_KO);
        m_spriteGoEN.gameObject.layer = UnityLayer.CommonGlobalUI;
        Localization.Show(m_spriteGoKO, LANGUAGE_OPTION.EN_KO);

        if (InGameInfo.IsTutorialMode)
		{
			InitTutorial();
		}

		yield return null;
		
		if (InGameInfo.IsTutorialMode == false)
		{
            if (UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.InAppAndHUB)
            {
                ShowPopup_InAppEvent();
            }
			else if (UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.WorldMapGuide)
			{
				if (UserInfo.GetFirstEnter("WorldMapGuide") == null)
				{
					if (UserInfo.Data.m_iExp > 15)
					{
						UserInfo.Instance.AppendFirstEnter("WorldMapGuide");
					}
					else
					{
						InitGuide();
					}
				}
                else
                {
                    if (D.L) { Debug.LogWarning(D.F + "Already exist WorldMapGuide in FirstEnter"); }
                }
			}

			if(SocialInfo.bShowFriendPopup)
			{
				SocialInfo.bShowFriendPopup = false;
				PopupFriendV3Camera.InstantiateAndShow(delegate()
				{
				});
			}
		}

		int iInputLockCount = 0;
		iInputLockCount = UIManager.GetLockInputCount();

		for(int i = 0; i < iInputLockCount; i++)
		{
			UIManager.SafeUnlockInput();
		}

		int iLoadingCount = 0;
		iLoadingCount = PluginManager.Instance.GetLoadingCount();

		for(int i = 0; i < iLoadingCount; i++)
		{
			PluginManager.Instance.HideLoading();
		}

		#region 이벤트 팝업
		if (InGameInfo.IsTutorialMode == false && UserInfo.Data.m_iLevel >= 10)
		{
			bool b_IsSimpleNotice = true;
			string str_evnetKey = "EV_TUT_ENG_10";
			if(UserInfo.GetEventAlarmKey() != null)
			{
				str_evnetKey = UserInfo.GetEventAlarmKey();
			}

			if(UserInfo.GetFirstEnter(str_evnetKey) != null)
			{
				b_IsSimpleNotice = false;
			}
			else
			{
				UserInfo.Instance.AppendEvent(str_evnetKey, System.DateTime.Today.ToString());

				ShowSimpleNoticePopup("#PopupTitle_Notice", "#" + str_evnetKey, delegate(PopupCamera a) {
					b_IsSimpleNotice = false;
					SendEventCheckRequest(str_evnetKey);
				});
			}

			while (b_IsSimpleNotice == true)
			{
				yield return null;
			}
        }
		#endregion


        if (D.L)
        {
            Debug.Log(D.F + "DailyMissionEventInfo.Instance.m_bEnable : " + DailyMissionEventInfo.Instance.m_bEnable);
        }
        m_btnDailyMissionEvent.gameObject.SetActive(DailyMissionEventInfo.Instance.m_bEnable);
        m_btnWeeklyMissionEvent.gameObject.SetActive(WeeklyMissionEventInfo.Instance.Enable);

        m_bFriendPxpReady = true;

		yield return StartCoroutine(CheckStoreInit());

        m_bLimitPackageStoreReady = false;
        m_bLimitStoreReady = false;

        if (InGameInfo.IsTutorialMode == false)
        {
            if (ComebackEventInfo.IsExist() == true)
            {
                PopupComebackEventCamera popupComeback = ComebackEventInfo.SafeShow();
                while (popupComeback != null)
                {
                    yield return null;
                }
            }

            if (DailyMissionEventInfo.Instance.m_bEnable == true)
            {
                ShowDailyMissionEvent(false);
            }
            else if (WeeklyMissionEventInfo.Instance.Enable == true)
            {
                ShowWeeklyMissionEvent(false);
            }
            else
            {
                m_bLimitPackageStoreReady = true;
            }

            if (InAppCallBack.IsLebi == false)
            {
                if (D.L) { Debug.Log(D.F + "iapRestoreItem call"); }
                PluginManager.Instance.InAppPlugIn.iapRestoreItem(UserInfo.HubUID.ToString());
                yield return null;
            }

            while (m_bLimitPackageStoreReady == false)
            {
                yield return null;
            }

            if (PopupLimitPackageManager.IsAutoShow == true)
            {
                PopupLimitPackageManager.Show(delegate()
                {
                    MainTitleBottomUI.Instance.SetPackageStoreBtn();
                    m_bLimitStoreReady = true;
                });
            }
            else
            {
                m_bLimitStoreReady = true;
            }

            while (m_bLimitStoreReady == false)
            {
                yield return null;
            }

            #region 히든 한정 상점..
            if (PopupLimitStoreCamera.m_bFirstOpen == false && UserInfo.Data.m_iLevel >= 5 && DailyStoreData.m_bInspection == false)
            {
                PopupLimitStoreCamera.m_bFirstOpen = true;

                int iDailyStoreItemCount = DailyStoreData.GetCurrentDailStoreDataCount();

                if (iDailyStoreItemCount == 1)
                {
                    DailyStoreInfo info = DailyStoreData.GetCurrentDailStoreData();

                    if (info != null && info.m_iCurBuyCount > 0)
                    {
                        string strDate = UserInfo.GetFirstEnter("PopupLimitStoreCamera");
                        bool bShow = true;    // 첫 접속일 경우

                        if (strDate != null && strDate != string.Empty)
                        {
                            DateTime date = System.Convert.ToDateTime(strDate);
                            TimeSpan ts = System.DateTime.Today.Subtract(date);
                            bShow = (ts.TotalDays > 0) ? true : false;
                        }

                        if (bShow == true)
                        {
                            while (LoadingCamera.IsShow == true)
                            {
                                yield return null;
                            }

                            m_bFriendPxpReady = false;

                            PopupLimitStoreCamera popupLimitedStore = PopupLimitStoreCamera.Instantiate(DoNotShowAgainDailyStore);

                            popupLimitedStore.m_delHide = delegate()
                            {
                                m_bFriendPxpReady = true;
                            };

                            popupLimitedStore.m_delegateCheckBox = delegate(PopupLimitStoreCamera popup, bool isCheck)
                            {
                                if (isCheck)
                                {
                                    UserInfo.Instance.AppendEvent("PopupLimitStoreCamera", System.DateTime.Today.ToString());
                                }
                                else
                                {
                                    UserInfo.Instance.AppendEvent("PopupLimitStoreCamera", string.Empty);
                                }

                                UserInfo.SaveNow();
                            };

                            popupLimitedStore.Show(info);
                        }
                    }
                }
                else if (iDailyStoreItemCount >= 2)
                {
                    DailyStoreInfo info = DailyStoreData.GetCurrentDailStoreData(1);
                    DailyStoreInfo info2 = DailyStoreData.GetCurrentDailStoreData(2);

                    if (info != null && info2 != null)
                    {
                        if (info.m_iCurBuyCount > 0 || info2.m_iCurBuyCount > 0)
                        {
                            string strDate = UserInfo.GetFirstEnter("PopupLimitStoreV2Camera");
                            bool bShow = true;    // 첫 접속일 경우

                            if (strDate != null && strDate != string.Empty)
                            {
                                DateTime date = System.Convert.ToDateTime(strDate);
                                TimeSpan ts = System.DateTime.Today.Subtract(date);
                                bShow = (ts.TotalDays > 0) ? true : false;
                            }

                            if (bShow == true)
                            {
                                while (LoadingCamera.IsShow == true)
                                {
                                    yield return null;
                                }

                                m_bFriendPxpReady = false;

                                PopupLimitStoreV2Camera popupLimitedStoreV2 = PopupLimitStoreV2Camera.Instantiate(DoNotShowAgainDailyStore);

                                popupLimitedStoreV2.m_delegateCheckBox = delegate(PopupLimitStoreV2Camera popup, bool isCheck)
                                {
                                    if (isCheck)
                                    {
                                        UserInfo.Instance.AppendEvent("PopupLimitStoreV2Camera", System.DateTime.Today.ToString());
                                    }
                                    else
                                    {
                                        UserInfo.Instance.AppendEvent("PopupLimitStoreV2Camera", string.Empty);
                                    }

                                    UserInfo.SaveNow();
                                };

                                popupLimitedStoreV2.m_delHide = delegate()
                                {
                                    m_bFriendPxpReady = true;
                                };

                                popupLimitedStoreV2.Show(info, info2);
                            }
                        }
                    }
                }
            }
            #endregion
	    }

        if (PopupGuildMgrV2Camera.IsGuildMgrOpen == true)
        {
            GuildInfo.ShowGuildPopup(delegate(bool bOpen)
            {
            },
            null,
            GuildInfo.eGUILD_SHOW_POPUP.MGR);
        }

        while (PopupGuildMgrV2Camera.IsExist())
        {
            yield return null;
        }

        // 친구 펄포인트 받기
        if (InGameInfo.IsTutorialMode == false && ReceivePearlPointSingleton.IsReceiveFriend == true)
        {
            if (UserInfo.Data.m_iPearlPoint > UserInfo.m_iPrePearlPoint)
            {
                while (m_bFriendPxpReady == false || LoadingCamera.IsShow == true)
                {
                    yield return null;
                }

                ShowPxpResultPopup();
            }
        }

        StartCoroutine("CheckGuildNewBuff", 1.0f);

        // 반짝이 연출...마지막에...
        yield return null;
        RestoreQuestComplete();

        yield break;
	}
	#endregion

	#region Update
	void Update()
	{
		UpdateEnergyText(true);

		m_aniShip.Update();
		m_aniGo.Update();
		m_aniShipForward.Update();

        if (m_bInputLock && Time.realtimeSinceStartup - m_fStartTime > FIRST_INPUT_LOCK_TIME)
        {
            SetButtonUIInputState(true);
            m_bInputLock = false;
        }

		PopupPriorityManager.Update();
	}
	#endregion

	#region Function
	private void RestoreQuestComplete()
	{
		System.Collections.Generic.Dictionary<string, QuestDataAndParam>.ValueCollection quest_list = QuestInfo.Instance.GetDoingQuestList();
		QuestInfo.UpdateQuestCompleteData(quest_list);
		QuestInfo.CheckQuestCompleteAndShow(0.0f);
    }
    #endregion

    #region Quest Mark & New Mark

    /// <summary>
    /// 하나라도 NewMark가 있으면, true.
    /// </summary>
    public static bool IsNewInMenu
    {
        get
        {
            if (IsNewReqFriend || IsNewUserAchieve || IsNewFishbook || IsNewPractice)
            {
                return true;
            }

            return false;
        }
    }

    private bool m_bShowNewMarkGuild = false;

    private GameObject m_objNewMarkGuild = null;

    private void SafeHideObject(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    public void UpdateQuestMark()
    {
        // QuestMark
        SafeHideObject(m_objAquaQuestMark);
        string[] strExceptCategory = { "buying", "extension"};  // 수족관에서 구입/확장 퀘스트
        bool bExistBuyingExtensionQuest = QuestInfo.Instance.CheckDoingQuestMatching("fishtank", strExceptCategory);
        if (bExistBuyingExtensionQuest)
        {
            if (m_objAquaQuestMark == null)
            {
                m_objAquaQuestMark = UnityUtil.LoadQuestMark(m_btnMainAqua.transform, new Vector3(0.75f, 5.2f, -0.2f));
            }
            else
            {
                m_objAquaQuestMark.SetActive(true);
            }
        }

        IsExistFriendQuest = QuestInfo.Instance.CheckDoingQuestCategory("friendinvite");

        SafeHideObject(m_objMenuQuestMark);

        if (IsExistQuestInMenu)
        {
            if (m_objMenuQuestMark == null)
            {
                m_objMenuQuestMark = UnityUtil.LoadQuestMark(m_btnMenu.transform, new Vector3(0f, 8.5f, -0.2f));
            }
            else
            {
                m_objMenuQuestMark.SetActive(true);
            }
        }
    }

    public void UpdateNewMark()
    {
        SafeHideObject(m_objMailNewMark);

        if (IconMarkInfo.CheckNewMark(IconMarkInfo.MailBox))
        {
            if (m_objMailNewMark == null)
            {
                m_objMailNewMark = UnityUtil.LoadNewMark(m_btnMailBox.transform, new Vector3(m_btnMailBox.width * 0.5f, 7f, -0.2f));
            }
            else
            {
                m_objMailNewMark.SetActive(true);
            }
        }

        // 우선 순위 처리 (퀘스트마크 > 맥스마크):퀘스트마크가 보이는 경우엔 맥스마크를 보이지 않도록 우선순위 적용
        SafeHideObject(m_objAquaMaxMark);
        if (m_objAquaQuestMark == null || m_objAquaQuestMark.activeSelf == false)
        {
            if (IconMarkInfo.CheckMaxMark(IconMarkInfo.Aqua))
            {
                m_objAquaMaxMark = UnityUtil.LoadMaxMark(m_btnMainAqua.transform, new Vector3(0.87f, -9.5f, -2.0f));
            }
        }

        // 우선 순위 처리 (NEW마크 > 다른마크):NEW마크가 보이는 경우엔 다른마크를 보이지 않도록 우선순위 적용
        SafeHideObject(m_objDailyMissionNewMark);
        UpdateDailyMissionNewMark();
        UpdateWeeklyMissionNewMark();

        IsNewFishbook = IconMarkInfo.CheckNewMark(IconMarkInfo.FishBook);
        IsNewUserAchieve = IconMarkInfo.CheckNewMark(IconMarkInfo.Achievement);
        IsNewGuildAchieve = IconMarkInfo.CheckNewMark(IconMarkInfo.GuildAchievement);
        IsNewReqFriend = false; // 친구 초대 문서는 여러 곳에서 받을 수 있으므로 제외합니다.
        IsNewPractice = IconMarkInfo.CheckNewMark(IconMarkInfo.SkillPractice);

        SafeHideObject(m_objMenuNewMark);

        if (IsExistQuestInMenu == false && IsNewInMenu)
        {
            if (m_objMenuNewMark == null)
            {
                m_objMenuNewMark = UnityUtil.LoadNewMark(m_btnMenu.transform, new Vector3(m_btnMenu.width * 0.45f, 7f, -0.2f));
            }
            else
            {
                m_objMenuNewMark.SetActive(true);
            }
        }
    }

    void UpdateDailyMissionNewMark()
    {
        SafeHideObject(m_objDailyMissionNewMark);

        if (IconMarkInfo.CheckNewMark(IconMarkInfo.EIconType.DailyMissionEvent))
        {
            if (m_objDailyMissionNewMark == null)
            {
                m_objDailyMissionNewMark = UnityUtil.LoadNewMark(m_btnDailyMissionEvent.transform, new Vector3(m_btnDailyMissionEvent.width * 0.485f, 7f, -0.2f));
            }
            else
            {
                m_objDailyMissionNewMark.SetActive(true);
            }
        }
    }

    void UpdateWeeklyMissionNewMark()
    {
        SafeHideObject(m_objWeeklyMissionNewMark);

        if (UserInfo.Instance.IsNewWeeklyMission == true)
        {
            if (m_objWeeklyMissionNewMark == null)
            {
                m_objWeeklyMissionNewMark = UnityUtil.LoadNewMark(m_btnWeeklyMissionEvent.transform, new Vector3(m_btnWeeklyMissionEvent.width * 0.485f, 7f, -0.2f));
            }
            else
            {
                m_objWeeklyMissionNewMark.SetActive(true);
            }
        }
    }

    private bool IsUseless(SpriteRoot s)
    {
        foreach (SpriteRoot useless in m_arrSpriteUseless)
        {
            if (s == useless)
            {
                return true;
            }
        }
        
        return false;
    }
	#endregion

	#region InApp Event Popup
    private void ShowPopup_InAppEvent()
    {
	    if (EventInfo.IsExistEvent("EV_PACK1") == false)
        {
            EventInfo.StartEvent("EV_PACK1");
        }

        DateTime dt;
        if (EventInfo.GetEventEndDateTime("EV_PACK1", out dt) == false)
        {
            if (D.L) { Debug.Log(D.F + "Fail GetEventEndDateTime"); }
            return;
        }

        int iCurrCash = UserInfo.Data.m_iCash;

        PopupEventCamera popup = PopupEventCamera.Instantiate();
        popup.Init(dt);
        popup.m_delClose = delegate()
        {
		};
        popup.m_delCommand = delegate(PopupEventCamera p, bool bLater, bool bYes)
        {
			if (bYes)
            {
				GameData.PoupShowInAppCashShop(delegate()
				{
					if (UserInfo.Data.m_iCash > iCurrCash)
					{
						StartCoroutine(BuyCashAfter(popup));

                        if (D.L) { Debug.LogWarning(D.F + "AppendFirstEnter FirstBuyCashEvent FirstBuyCashEvent 0"); }

						EventInfo.EndEvent("EV_PACK1");
					}
				});
            }
            else
            {
		        popup.Hide();
                UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.WorldMapGuide;
		        InitGuide();
            }
        };

        ItemBoxData itemBoxData = GameData.GetItemBox("box_0001_01");
        popup.Show(itemBoxData);
    }

	private IEnumerator BuyCashAfter(PopupEventCamera p)
	{
        yield return null;
        
		p.Hide();
		
		yield return new WaitForSeconds(0.5f);
		
        PopupEventCompleteCamera popup = PopupEventCompleteCamera.Instantiate();
        string strBoxItemId = "box_0001_01";
        string strCash = Localization.Get("#Cash");
        string strComplete = Localization.Get("#EventComplete", strCash);
        string strItemName = Localization.Get(strBoxItemId);
        string strConfirm = "* " + Localization.Get("#EventConfirm", strItemName);

        popup.Init(strBoxItemId, "#DailyBonusSuccessTitle", strComplete, strConfirm);

        popup.m_delClose = delegate()
        {
            if (Hub2Manager.Instance.IsGuest)
            {
                ShowPopup_RecommendHub();
            }
            else
            {
                UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.WorldMapGuide;
                InitGuide();
            }
        };

        popup.Show();
	}

    private void ShowPopup_RecommendHub()
    {
        if (D.L) { Debug.Log(D.F + "ShowPopup_RecommendHub"); }

        StartCoroutine(ShowPopup_RecommendHubAfter());
    }

    private void ShowReconfirm()
    {
        PopupSimpleConfirmCamera popup = PopupSimpleConfirmCamera.Instantiate();
        popup.Init("#GuestReconfirmTitle", "#GuestReconfirmDesc", "#GuestReconfirmInfo", "#GuestReconfirmWarning");
        popup.Show();

        popup.m_delCommand = delegate(PopupSimpleConfirmCamera p, bool bYes1, bool bYes2)
        {
            p.Hide();

            if (bYes1)
            {
                UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.WorldMapGuide;
                InitGuide();
            }
            else if (bYes2)
            {
                PluginManager.Instance.ShowHubLoginView();
            }
        };
    }

    private IEnumerator ShowPopup_RecommendHubAfter()
    {
        yield return new WaitForSeconds(0.5f);
        
        PopupConfirmCamera popupConfirm = PopupConfirmCamera.Instantiate();
        popupConfirm.Init("#GuestBuyInAppTitle", "#GuestBuyInAppDesc");
        popupConfirm.SetReward("Ie_9996_01", 10, 5);
        popupConfirm.ShowNow();
		
        popupConfirm.m_delCommand = delegate(PopupConfirmCamera p, bool bLater, bool bYes)
        {
            p.Hide();

            if (bLater)
            {
                ShowReconfirm();
            }
            else if (bYes)
            {
                PluginManager.Instance.ShowHubLoginView();
            }

        };
    }
	#endregion

	#region Touch Event
    private void OnAqua()
    {
		if (D.L) { Debug.Log(D.F + "OnAqua"); }

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);

        // 길드전 맥스마크일 경우에는 길드에서 시작합니다
        if (IconMarkInfo.Instance.IsMaxAquaOnlyGuild())
        {
            AquaInfo.m_eCategory = TopbarUICategory.Guild;
        }
        else
        {
            AquaInfo.m_eCategory = TopbarUICategory.Normal;
        }

        StartCoroutine(LoadLevelAquariumAfter());
    }

	private void OnGo()
	{
		if (D.L) { Debug.Log(D.F + "Go time : " + Time.realtimeSinceStartup); }

        if (D.L) { Debug.Log(D.F + "OnGo"); }
        m_aniShip.Stop();
        m_aniGo.Stop();
        m_spriteWave.gameObject.layer = LAYER_INVISIBLE;
        m_aniShipForward.Show(true);

        if (m_particleShip != null)
        {
            m_particleShip.Play();
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSailing);

		if (m_objArrow.activeSelf)
		{
			m_objArrow.SetActive(false);
		}

        ContestInfo.Reset();

        StartCoroutine(OnGoAfter());
    }

	private void OnMyInfo()
	{
        if (D.L) { Debug.Log(D.F + "OnMyInfo"); }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        PopupUserInfoCamera popupMyInfo = PopupUserInfoCamera.Instantiate();
        popupMyInfo.Init(PopupUserInfoCamera.UIType.Info);
        popupMyInfo.Show(UserInfo.HubID, UserInfo.HubUID);
    }

    private IEnumerator OnGoAfter()
    {
        UIManager.SafeLockInput();
        SetButtonUIInputState(false);

	    yield return new WaitForSeconds(1.5f);

        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            LoadingCamera.BringIn(true);
            LoadingCamera.UpdateProgress(0f);
            yield return new WaitForSeconds(0.1f);
			UserInfo.Instance.Equip(-1);
			UserInfo.Instance.Equip(-2);
			UserInfo.Instance.Equip(-3);
			UserInfo.Instance.Equip(-4);
            MapInfo.m_strMapID = "M_0003_02";
			WorldMapData.nSelMapPage = 2;
            UIManager.SafeUnlockInput();
            UnityScene.GoGame();
        }
        else
        {
            UIManager.SafeUnlockInput();
            GoWorldMap();
        }

		yield break;
    }

    private void GoWorldMap()
    {
        UnityScene.SelectWorldMapPage();
		UnityScene.GoWorld();
    }

	private void OnMenu()
	{
		if (PopupCameraManager.StackSize > 0)
		{
			return;
		}

        if (m_popupMenu != null)
        {
            return;
        }

		if (D.L) { Debug.Log(D.F + "OnMenu"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        m_popupMenu = PopupMenuCamera.Instantiate();
        m_popupMenu.m_delegateHide = delegate
        {
            m_btnMenu.controlIsEnabled = true;
            UpdateQuestMark();
            UpdateNewMark();
        };
        m_popupMenu.Init();
        m_popupMenu.Show();
        m_btnMenu.controlIsEnabled = false;
    }
    PopupMenuCamera m_popupMenu = null;
	
	private void OnMailBox()
	{
		if (D.L) { Debug.Log(D.F + "OnMailBox"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		UnityScene.GoMailBox();
	}

    private void OnDailyMissionEvent()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        
        ShowDailyMissionEvent(true);
    }

    private void OnWeeklyMissionEvent()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        ShowWeeklyMissionEvent(true);
    }

    private void OnGuild()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        GuildInfo.ShowGuildPopup(null, delegate { CheckGuildNewMark(); }, GuildInfo.eGUILD_SHOW_POPUP.NONE);
    }

    private void OnGuildBattleApply()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        PluginManager.LockInputTimer(0.5f);

        // 정보가 없을 때는 갱신 후 시도
        if (GuildInfo.Battle.m_nBattleUID == 0)
        {
            GuildInfo.Battle.UpdateData((bool a) =>
            {
                GuildInfo.Battle.SendRequestApply(true, GuildInfo.Battle.m_bAutoApply, () => { });
            });
        }
        else
        {
            GuildInfo.Battle.SendRequestApply(true, GuildInfo.Battle.m_bAutoApply, () => { });
        }
    }

    private void ShowPopupCamera(string strMsg, DelegateComfirm func)
    {
        PluginManager.LockInputTimer(0.5f);

        PopupCamera popupCamera =  PopupCamera.Instantiate();
        popupCamera.m_delegateHide = delegate(PopupCamera a)
        {
        };
        popupCamera.m_delegateCommand = delegate(PopupCamera popup2, bool yes)
        {
            popup2.Hide();
            func();
        };

        popupCamera.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        popupCamera.m_buttonYes.LocalizedText = "#Error_Done";
        popupCamera.m_textContents.LocalizedText = strMsg;

        popupCamera.Show();
    }

    public delegate void DelegateComfirm();
    
    private void ShowPxpResultPopup()
    {
        PopupFriendPxpCamera.InstantiateAndShow(delegate()
        {
            ReceivePearlPointSingleton.IsReceiveFriend = false;

            if (PearlTutInfo.Instance.IsHelpPointTut() == true)
            {
                PearlRentalTutorial.Instance.SetHelpPointTutState(PearlHelpPointTutState.UseHelpPoint, null);
            }
        });
    }
    
	public void ShowDailyMissionEvent(bool bSkip)
    {
		m_btnDailyMissionEvent.gameObject.SetActive(DailyMissionEventInfo.Instance.m_bEnable);

        PluginManager.Instance.ShowLoading();

        FishingReqDailyMission req = new FishingReqDailyMission();

        PhpManager.Instance.SendRequest(req, delegate(FishingResDailyMission res)
        {
            PluginManager.Instance.HideLoading();

            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
				m_bLimitPackageStoreReady = true;
            }
            else
            {
                bool bFind = DailyMissionEventInfo.Instance.FindRewardIdx(res);
                bool bExist = bFind;

                if (bSkip)
                {
                    bExist = true;
                }
                else if (DailyMissionEventInfo.Instance.m_bFirstOpen == true)
                {
                    DailyMissionEventInfo.Instance.IsMissionExist = !DailyMissionEventInfo.Instance.GetTodayRewardState();
                    bExist = DailyMissionEventInfo.Instance.IsMissionExist;
                }
                else if (bFind == true)
                {
                    bExist = true;
                }
                else
                {
                    DailyMissionEventInfo.Instance.IsMissionExist = !DailyMissionEventInfo.Instance.GetTodayRewardState();
                }
                UpdateDailyMissionNewMark();

                if (bExist == true)
                {
                    DailyMissionEventInfo.Instance.m_bFirstOpen = false;
                    PopupDailyMissionCamera popup = PopupDailyMissionCamera.Instantiate();
                    if (popup != null)
                    {
                        popup.Init();
                        popup.Show(delegate
                        {
							m_bLimitPackageStoreReady = true;

							if (DailyMissionEventInfo.Instance.GetTodayRewardState())
							{
								DailyMissionEventInfo.Instance.IsMissionExist = false;
								UpdateDailyMissionNewMark();
							}

                            UpdateInfo();
						});
					}
					else
					{
						m_bLimitPackageStoreReady = true;
					}
				}
				else
				{
					m_bLimitPackageStoreReady = true;
				}
			}
		});
	}

    public void ShowWeeklyMissionEvent(bool bSkip)
    {
        PluginManager.Instance.ShowLoading();
        UIManager.SafeLockInput();

        FishingReqWeeklyMission req = new FishingReqWeeklyMission();

        PhpManager.Instance.SendRequest(req, delegate(FishingResWeeklyMission res)
        {
            if (res.IsReturnFail)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                m_bLimitPackageStoreReady = true;
            }
            else
            {
                bool bExist = bSkip;
                if (bExist == false)
                {
                    bool bFirstEnter = WeeklyMissionEventInfo.Instance.FirstEnter;
                    bool bReceivedAll = WeeklyMissionEventInfo.Instance.IsReceiveAll();
                    bool bNewReward = WeeklyMissionEventInfo.Instance.NewReward;

                    if ((!bFirstEnter && !bReceivedAll)
                        || bNewReward)
                    {
                        bExist = true;
                        WeeklyMissionEventInfo.Instance.FirstEnter = true;
                    }
                }

                if (WeeklyMissionEventInfo.Instance.Enable && bExist)
                {
                    PopupWeeklyMissionCamera popup = PopupWeeklyMissionCamera.Instantiate();
                    popup.Init();
                    popup.Show(bSkip, delegate(bool hideShortCut)
                    {
                        m_bLimitPackageStoreReady = !hideShortCut;
                        UpdateWeeklyMissionNewMark();
                    });

                    WeeklyMissionEventInfo.Instance.NewReward = false;
                }
                else
                {
                    m_bLimitPackageStoreReady = true;
                }
            }

            PluginManager.Instance.HideLoading();
            UIManager.SafeUnlockInput();
        });
    }
    #endregion

	private IEnumerator LoadLevelAquariumAfter()
	{
		yield return new WaitForSeconds(0.1f);
		UnityScene.GoAquarium();
	}
    

    #region Store Callback
    void PluginInApp_EndBuySuccess(string product_id, string[] args)
    {
        PluginManager.Instance.HideLoading();
        UIManager.SafeUnlockInput();

        string strDebug = string.Empty;
        for (int i = 0; i < args.Length; ++i)
        {
            if (args[i] == null)
            {
                continue;
            }
            strDebug += i + "=" + args[i] + ", ";
        }
        if (D.L) { Debug.Log(D.F + "PluginInApp_EndBuySuccess:" + strDebug); }

        FishingReqPurchaseEnd3 req = new FishingReqPurchaseEnd3();
        req.m_strItemID = string.Empty;
        req.m_strPrice = string.Empty;
        req.m_strProductID = product_id;
        req.m_strTitle = string.Empty;

        if (PluginCommonSetting.IsGoogle)
        {
            if (InAppCallBack.IsLebi)
            {
                req.m_strLeviBilling = args[12];
                req.m_strMarketID = "LB";
            }
            else
            {
                req.m_strGoogleReceipt = args[35];
                req.m_strGoogleSignature = args[36];
                req.m_strMarketID = "GO";
            }
        }
        else
        {
            if (D.L) { Debug.LogError(D.F + "PluginInApp_EndBuySuccess: unknown store=" + Store.Google); }
        }
        

        PhpManager.Instance.SendRequest(req, delegate(FishingResPurchaseEnd3 res)
        { 
            Delegate_ResPurchaseEnd(res);

            if (res.IsReturnFail ==  false)
            {
                ItemList item = InAppCallBack.FindInAppItem(product_id);
                if (item != null)
                {
                    try
                    {
                        double f_AmmountAsDollar = PluginManager.GetInAppUSDPrice(product_id);   

                        Partytrack.sendPayment(item.localizedTitle, 1, "USD", f_AmmountAsDollar);
                        PluginManager.Instance.MATSendPayment(item.localizedTitle, 1, "USD", f_AmmountAsDollar, res.m_strTransactionID);
                    }
                    catch { }
                }
            }
        });
    }

    void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
    {
        if (res.IsReturnFail)
        {
            PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail");
        }
        else
        {
            if (PluginManager.Instance.InAppPlugIn != null)
            {
                PluginManager.Instance.InAppPlugIn.iapBuyFinish();
            }
        }
    }

    private void OnAquaClick()
    {
        if (D.L) { Debug.Log(D.F + "OnAquaClick"); }
        
        if (m_AquaRenderCamera != null)
        {
            m_AquaRenderCamera.UpdateTouchEvent();
        }
    }
    #endregion

    #region InfoUpdate

    private void OnEnergy()
	{
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			return;
		}

		if (D.L) { Debug.Log(D.F + "MainTitleScene.OnEnergy"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PopupEnergyV2Camera popup = PopupEnergyV2Camera.Instantiate();
		popup.Show();
	}

	private void OnGold()
	{
		if (InGameInfo.IsTutorialMode)
		{
			return;
		}

		if (D.L) { Debug.Log(D.F + "TopbarV2UI.OnBuyGold"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        PopupCashV2Camera popup = PopupCashV2Camera.InstantiateGoldShop();
        popup.m_delegateClose = delegate()
		{
			QuestInfo.CheckQuestCompleteAndShow(0.4f);
		};
        popup.Show();
	}

	private void OnCash()
	{
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			return;
		}

		if (D.L) { Debug.Log(D.F + "TopbarV2UI.OnBuyCash"); }
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        GameData.PoupShowInAppCashShop(null);
    }

	#region ITopbar
	public Component GetComponent()
	{
		return this;
	}

	public Vector3 GetGoldScreenPos()
	{
		Camera cam = transform.parent.GetComponent<Camera>();
		if (cam == null)
		{
			return new Vector3(0, 1000, 80);
		}
		Vector3 vPos = m_tmGold.position;
		vPos.z = 80;
		Vector3 vScreenPos = cam.WorldToScreenPoint(vPos);
		return vScreenPos;
	}

	public Vector3 GetCashScreenPos()
	{
		Camera cam = transform.parent.GetComponent<Camera>();
		if (cam == null)
		{
			return new Vector3(0, 1000, 80);
		}
		Vector3 vPos = m_tmCash.position;
		vPos.z = 80;
		Vector3 vScreenPos = cam.WorldToScreenPoint(vPos);
		return vScreenPos;
	}

	public Vector3 GetXpScreenPos()
	{
		Camera cam = transform.parent.GetComponent<Camera>();
		if (cam == null)
		{
			return new Vector3(0, 1000, 80);
		}
		Vector3 vPos = m_tmExp.position;
		vPos.z = 80;
		Vector3 vScreenPos = cam.WorldToScreenPoint(vPos);
		return vScreenPos;
	}

	public Vector3 GetEnergyScreenPos()
	{
		Camera cam = transform.parent.GetComponent<Camera>();
		if (cam == null)
		{
			return new Vector3(0, 1000, 80);
		}
		Vector3 vPos = m_tmEnergy.position;
		vPos.z = 80;
		Vector3 vScreenPos = cam.WorldToScreenPoint(vPos);
		return vScreenPos;
	}

	public void SetGold()
	{
		string temp = m_textGold.Text.Replace(",", string.Empty);
        int startGold = int.Parse(temp, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		StartCoroutine(SetGoldAfter(startGold, UserInfo.Data.m_iGold));
	}

	public void SetShow()
	{
        m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
        m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

        m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

        if (InAppCallBack.IsLebi)
        {
            UpdateCurLebi();
        }
        else
        {
            if (m_textLastLebi != null)
            {
                UnityUtil.SetLayerRecursively(m_textLastLebi.transform, LAYER_INVISIBLE);
            }
        }

		m_textGold.ResizeByLineCount(1);
	}

	public void SetCash()
    {
        string str = m_textCash.Text.Replace(",", string.Empty);
		int startCash = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);

        StartCoroutine(SetCashAfter(startCash, UserInfo.Data.m_iCash));

        if (InAppCallBack.IsLebi)
        {
            UpdateCurLebi();
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, LAYER_INVISIBLE);
        }
	}

	public void SetExp()
	{
		float fStart = m_imgGauge.resizeBarValue;
		float fEnd = GameData.GetExpPercent(UserInfo.Data.m_iLevel, UserInfo.Data.m_iExp);

		bool bLevelUp = false;
		int iMaxExp = GameData.GetMaxExp(UserInfo.Data.m_iLevel);
		if (UserInfo.Data.m_iExp >= iMaxExp)
		{
			bLevelUp = true;
		}

		StartCoroutine(SetExpAfter(fStart, fEnd, bLevelUp));
	}

	public void SetEnergy()
	{
		string[] strSplit = m_textEnergy.Text.Split('/');
		int startEnergy = int.Parse(strSplit[0]);

		StartCoroutine(SetEnergyAfter(startEnergy, UserInfo.Data.m_iEnergy));
	}

	#endregion

	#region Animation Number
	private IEnumerator SetEnergyAfter(int start, int end)
	{
		SpriteText text = m_textEnergy;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;

		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);

			yield return null;
        }
        while (delta < life);

		text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
		m_textEnergy.ResizeByLineCount(1);
	}

	private IEnumerator SetGoldAfter(int start, int end)
	{
  		SpriteText text = m_textGold;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;

		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0:n0}", cur);

			yield return null;
        }
        while (delta < life);

		text.Text = string.Format("{0:n0}", end);
		m_textGold.ResizeByLineCount(1);
	}

	private IEnumerator SetCashAfter(int start, int end)
	{
  		SpriteText text = m_textCash;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;

		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end);
			text.Text = string.Format("{0:n0}", cur);

			yield return null;
        }
        while (delta < life);

		text.Text = string.Format("{0:n0}", end);
	}

	private IEnumerator SetExpAfter(float old, float now, bool levelup)
	{
		float end = Mathf.Min(1.0f, now);
		end = Mathf.Max(0.0f, end);

        TimeHolder timer = new TimeHolder(1f);
        do
        {
			timer.Update();
            float cur = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1.0f, old, end);
			m_imgGauge.SetCustomMeshResizeBar(cur);
			m_textExp.Text = string.Format("{0}%", (int)(cur * 100));

            if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd &&
                PopupLandingSuccessCamera.Instance != null)
            {
                UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, LAYER_UI_TOP);
            }

            yield return null;
        }
		while (timer.IsLive);

		m_imgGauge.SetCustomMeshResizeBar(end);
		m_textExp.Text = string.Format("{0}%", (int)(end * 100));

        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd && 
            PopupLandingSuccessCamera.Instance != null)
        {
            UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, LAYER_UI_TOP);
        }

        if (levelup)
		{
            int old_level = UserInfo.Data.m_iLevel;
			int now_level = UserInfo.Data.m_iLevel + 1;

            {
                int iRealLevel = GameData.GetLevelByExp(UserInfo.Data.m_iExp);

                if (now_level > iRealLevel)
                {
                    if (D.L) { Debug.LogError(D.F + "incorrect now_level : " + now_level + " -> correct level : " + iRealLevel); }
                    now_level = iRealLevel;
                }
            }
            
            UserInfo.Data.m_iLevel = now_level;

			m_textLevel.Text = string.Format("Lv{0}", now_level);
			m_textExp.Text = string.Format("0%");
			m_imgGauge.SetCustomMeshResizeBar(0f);

			if (m_iLastLevel < now_level)
			{
				m_iLastLevel = now_level;

				LevelUpRewardData found_level_reward = null;

				if (UserInfo.MapLevelReward.ContainsKey(now_level) == true)
				{
					found_level_reward = UserInfo.MapLevelReward[now_level];

					if (D.L) { Debug.LogError(D.F + "LEVEL UP REWARD: " + now_level + ", basic=" + found_level_reward.list_item_basic.Count + ", mail=" + found_level_reward.list_item.Count); }
				}
				else
				{
					if (D.L) { Debug.LogError(D.F + "LEVEL UP REWARD: " + now_level + ", not found"); }
				}
			    
				PopupLevelUpV2Camera popup = PopupLevelUpV2Camera.Instantiate();
                popup.Init(found_level_reward);
                popup.UserLevel = now_level;

                popup.m_delegateClose = delegate
				{
					UserInfo.Data.m_iLevel = now_level;

					if (found_level_reward != null && found_level_reward.list_item.Count > 0)
					{
						PopupLevelUpRewardItemCamera popup2 = PopupLevelUpRewardItemCamera.Instantiate();
                        popup2.Init(found_level_reward);
						popup2.m_delegateHide = delegate()
						{
							SetExp();
						};
						popup2.Show();
					}
					else
					{
						SetExp();
					}

                    if (UserInfo.Data.m_iLevel == 25)
                    {
                        PopupGuestJoinCamera popup3 = PopupGuestJoinCamera.InstantiateAndShow(1, delegate { });
                    }

                    if (UserInfo.Data.m_iLevel == 15)
                    {
                        PearlTutInfo.Instance.SetRentalTutState(PearlRentalTutState.ReachRequiredLvCase2);
                        if (InGameEquipUI3.Instance != null)
                        {
                            InGameEquipUI3.Instance.UpdateRentalTutorial();
                        }
                    }
                };

				popup.Show();
			}
		}

        do
        {
            yield return null;
        }
        while (PopupCameraManager.StackSize > 1);

        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd && 
            PopupLandingSuccessCamera.Instance != null)
        {
            UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, LAYER_UI);
        }
	}

	public void UpdateCurLebi()
	{
		int lebi_cash = 0;

        if (PluginManager.Instance.InAppPlugIn)
        {
            lebi_cash = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
        }

		if (lebi_cash >= 0)
		{
            UnityUtil.SetLayerRecursively(m_textLastLebi.transform, LAYER_UI_TOP);
			m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + lebi_cash.ToString();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, LAYER_INVISIBLE);
		}
    }

	public void SendEventCheckRequest(string eventId)
    {
        FishingReqEventReward req = new FishingReqEventReward();
        req.m_strEventID = eventId;
        req.m_bDoNotSessionClear = true;

        PhpManager.Instance.SendRequest(req, delegate(FishingResEventReward res)
        {
            if (res.IsReturnFail)
            {
                if (D.L) { Debug.LogError(D.F + "Request fail! : " + req.m_strEventID); }
            }
            else
            {
                if (D.L) { Debug.Log(D.F + "TutPacket success. id : " + req.m_strEventID); }
            }
        });
    }

    public void ShowSimpleNoticePopup(string title, string msg, PopupCamera.DelegateHide delClose)
    {
        PopupCamera popup = PopupCamera.Instantiate();

        popup.m_textContents.LocalizedText = msg;
        popup.m_textTitle.LocalizedText = title;
        UnityUtil.SetLayerRecursively(popup.m_buttonNo, LAYER_INVISIBLE);
        popup.m_delegateHide = delClose;
        popup.m_delegateCommand = delegate(PopupCamera a, bool b)
        {
            popup.Hide();
        };

        popup.Show();
    }

    private void InitChatUI()
    {
        if (m_objChatUI == null)
        {
            UnityEngine.Object resChatUI = Resources.Load("UI/Common/ChatCommonUI");
            m_objChatUI = Instantiate(resChatUI) as GameObject;
            m_objChatUI.transform.parent = m_tmChatPos;
            m_objChatUI.transform.localPosition = Vector3.zero;
            m_scriptChatUI = m_objChatUI.GetComponent<FishingChatCommonUI>();
            m_scriptChatUI.SetBarOnlyHide();
        }
    }
	#endregion
    #endregion

    #region Guild UI
    private void InitGuildApply()
    {
        UIButton btnApply = m_objGuildApplyBtn.GetComponent<UIButton>();
        if (btnApply != null)
        {
            btnApply.Transitions = UnityUtil.DefaultButtonAnimation(1.1f, 1.1f, 1.1f);
            if (btnApply.spriteText != null)
            {
                btnApply.spriteText.LocalizedText = "#GuildBattleApply";
                btnApply.spriteText.SetCharacterSize(5f);
                btnApply.spriteText.ResizeByLineCount(2);

                SpriteText textApply = UnityUtil.FindRecursively<SpriteText>(btnApply.spriteText.gameObject, "TEXT_GUILDAPPLY");
                if (textApply != null)
                {
                    textApply.LocalizedText = "#GuildBattleApply";
                    textApply.SetCharacterSize(5f);
                    textApply.ResizeByLineCount(2);
                }
            }
        }

        GuildBattleInfo.ApplyChangeEvent += GBApplyChangeEventHandler;
        CheckGuildApply();
    }

    private void CheckGuildApply()
    {
        bool bShow = false;
        if (GuildInfo.CanApplyBattle() && GuildInfo.Battle.m_iState == 0 && GuildInfo.Battle.m_bApply == false)
        {
            bShow = true;
        }

        GameObjectUtil.SmartActive(m_objGuildApplyBtn, bShow);
    }

    private void GBApplyChangeEventHandler(object sender, EventArgs args)
    {
        CheckGuildApply();
    }

    #region ITopbar 구현
    public Vector3 GetGuildGoldPos()
    {
        return Vector3.zero;
    }

    public Vector3 GetGuildPointPos()
    {
        return Vector3.zero;
    }

    public void SetGuildGold()
    {
    }

    public void SetGuildPoint()
    {
    }
    #endregion

    #region 인스펙터

    private GameObject m_objAquaQuestMark = null;
    private GameObject m_objAquaMaxMark = null;

    private GameObject m_objInvitationQuestMark = null;

    private GameObject m_objMailNewMark = null;
    private GameObject m_objDailyMissionNewMark = null;
    private GameObject m_objWeeklyMissionNewMark = null;
    private GameObject m_objMenuNewMark = null;
    private GameObject m_objMenuQuestMark = null;

    #endregion

    #region 서브 타이틀 길드 버프

    private IEnumerator CheckGuildNewBuff(float fSeconds)
    {
        do
        {
            yield return new WaitForSeconds(fSeconds);

            // 새로운 버프 여부를 확인한다
            GuildInfo.RefreshBuffNew();
        }
        while (GuildBuffChecker.CheckNewBuff());
    }

    #endregion

    #region 인스펙터 'New' 마크

    private void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
    {
        if (arg.Command == GuildNewEventArgs.CMD.Clear)
        {
            // 클리어 모두
            SetGuildNewMark(false);
            return;
        }
        else if (arg.Command == GuildNewEventArgs.CMD.Add)
        {
            if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF)
            {
                StartCoroutine("CheckGuildNewBuff", 1f);
            }
        }

        CheckGuildNewMark();
    }

    private void CheckGuildNewMark()
    {
        // 메인타이틀에서 조건에 따라서 new 마크를 표시한다
        bool bNewMark = GuildInfo.CheckMainTitleGuildNewMark();
        SetGuildNewMark(bNewMark);
    }

    private void SetGuildNewMark(bool bNewMark)
    {
        if (D.L) { Debug.Log(D.F + "SetGuildNewMark " + bNewMark); }
        if (m_bShowNewMarkGuild == bNewMark)
        {
            return;
        }

        if (m_objNewMarkGuild == null)
        {
            m_objNewMarkGuild = UnityUtil.LoadNewMark(m_btnGuild.transform, new Vector3(m_btnGuild.width * 0.44f, 7f, -1f));
            if (m_objNewMarkGuild == null)
            {
                if (D.L) { Debug.LogError(D.F + "SetGuildNewMark() - LoadNewMark Failed."); }
                m_bShowNewMarkGuild = false;
                return;
            }
        }

        GameObjectUtil.SmartActive(m_objNewMarkGuild, bNewMark);
        m_bShowNewMarkGuild = bNewMark;
    }

    #endregion
    #endregion

    #region 소셜 UI
    private void OnFB()
    {
        m_socialShortcut.OnClickFB();
    }

    private void OnNaver()
    {
        m_socialShortcut.OnClickNaver();
    }
    #endregion
}
