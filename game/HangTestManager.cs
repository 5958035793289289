/// <summary>
/// Drives the in-game fishing scene. It sends taps on the equipment bar either to item detail
/// popups or into the shop, and it runs the pause popup. Each way into the shop is a coroutine: it
/// waits a frame, hides the main panel, pauses the casting UI, waits a short real-time delay, and
/// records the four equipped UIDs (rod, reel, lure, line) before opening the shop. Each shop-hide
/// handler compares those recorded UIDs with the live equipment and reloads the gear and saves only
/// if one of them changed. Start must run before Update, OnPause or any shop path, because it
/// creates m_SceneProc and fetches m_inGameProc. m_bPauseShow stops the pause popup from opening
/// twice.
/// </summary>
public class HangTestManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before Awake and after this component
	/// is destroyed.
	/// </summary>
	public static HangTestManager Instance;

	public SceneProcedure m_SceneProc;

	private bool m_bInitialized;

	private UnityEngine.Transform m_trRoot;

	/// <summary>
	/// Static backing field for CurrentSceneProc, so one value is shared through the type rather
	/// than held per instance.
	/// </summary>
	private static SCENE_PROC s_eSceneProc;

	public UIPanel m_panelMain;

	private InGameProc m_inGameProc;

	public string m_strMapID = "M_0001_01";

	/// <summary>
	/// Rod UID recorded in Start and again just before each shop opens. The hide handlers compare
	/// it and the three fields below against the live equipment to decide whether the gear must be
	/// reloaded.
	/// </summary>
	private long m_lEquipRodId;

	private long m_lEquipReelId;

	private long m_lEquipLureId;

	private long m_lEquipLineId;

	/// <summary>
	/// True while the pause popup is up. OnPause sets it and DelegatePauseContinueAfter clears it.
	/// OnPause checks it so the popup is not shown a second time.
	/// </summary>
	private bool m_bPauseShow;

	public System.Collections.Generic.List<UnityEngine.GameObject> ListLoadedFish = new System.Collections.Generic.List<UnityEngine.GameObject>();

	public float hSliderValue;

	private UnityEngine.Vector2 m_vScrollPos = UnityEngine.Vector2.zero;

	public static string s_strDataVerTitle = "Enter Data Ver";

	public static string s_strDataVer = string.Empty;

	public static SCENE_PROC CurrentSceneProc
	{
		get
		{
			return s_eSceneProc;
		}
		set
		{
			s_eSceneProc = value;
		}
	}

	public bool IsPauseShow
	{
		get
		{
			return m_bPauseShow;
		}
	}

	/// <summary>
	/// Does nothing while an in-game tutorial is running. Otherwise it pauses only after loading
	/// reaches PostLoadComplete, so an escape during loading is ignored.
	/// </summary>
	public void OnSceneEscape()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("Scene Escape");
		}
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			return;
		}
		if (m_inGameProc.m_eLoadingState == LOADING_STATE.PostLoadComplete)
		{
			OnPause();
		}
	}

	private void Awake()
	{
		HangTestManager.Instance = this;
	}

	/// <summary>
	/// Ends the scene procedure and closes every popup before clearing the static Instance.
	/// </summary>
	private void OnDestroy()
	{
		m_SceneProc.ChangeState(Singleton<EndProc>.Instance);
		PopupCameraManager.PopAll();
		HangTestManager.Instance = null;
	}

	private void Start()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("InGameScenManager Start");
		}
		AppQuitCheckObject.On();
		PluginManager pluginManager = PluginManager.Instance;
		// Replaces the shop's hide callback with an empty one, so a shop hide before this scene
		// opens its own shop runs no leftover handler.
		ShopInfo.Instance.m_delegateHide = delegate
		{
		};
		InGameEquipUI3.SetDelegateEvent(DelegateInGameEquipEvent);
		// Update calls m_SceneProc.Update and OnDestroy calls ChangeState on it, so both rely on
		// it being created here.
		m_SceneProc = new SceneProcedure();
		m_SceneProc.Init(SCENE_PROC.InGame);
		// First recording of the equipped UIDs, so a hide handler that runs before any shop
		// coroutine still has values to compare with.
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		PopupLandingFailCamera.Create();
		PopupLandingSuccessCamera.Create();
		// The top bar's pause button goes through the same OnPause guards as the escape key and
		// application pause.
		TopbarV2UI.DelegatePause = OnPause;
		m_inGameProc = Singleton<InGameProc>.Instance;
		InGameData.bInputLock = false;
		if (D.L)
		{
			UnityEngine.Debug.Log("InGameScenManager End");
		}
	}

	/// <summary>
	/// Picks the action from a chain of equality checks and returns after the first match. Rod and
	/// reel always open a detail popup. Line and lure open one only if the equipped UID exists in
	/// the inventory; otherwise they open the buy page for the last line or lure ID. Boosters go to
	/// the inventory, or to the buy page when the slot is empty. An unhandled event is logged as an
	/// error only when D.L is set.
	/// </summary>
	public void DelegateInGameEquipEvent(EQUIP_UI_EVENT evt)
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("DelegateInGameEquipEvent = " + evt);
		}
		if (evt == EQUIP_UI_EVENT.TapKeys)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			UnityScene.GoGacha();
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapRod)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			FishingItem item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
			PopupEquipDetailCamera popupEquipDetailCamera = PopupEquipDetailCamera.Instantiate();
			popupEquipDetailCamera.Init(item);
			popupEquipDetailCamera.m_delegateUpdateUI = delegate
			{
				InGameEquipUI3.Refresh();
			};
			// Changing equipment opens the inventory with a fixed id of -99999 in the rod
			// category. The upgrade guide below passes the equipped rod UID instead.
			popupEquipDetailCamera.m_delegateEquipChange = delegate
			{
				StartCoroutine(GoShopWithMybox(-99999L, Category.Rod));
			};
			popupEquipDetailCamera.m_delegateUpgradeGuide = delegate
			{
				// Reads the equipped UID when the callback runs, not when the popup was built.
				StartCoroutine(GoShopWithMybox(UserInfo.Data.m_equipment.m_nRodUID, Category.Rod));
			};
			popupEquipDetailCamera.Show();
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapReel)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			FishingItem item2 = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
			PopupEquipDetailCamera popupEquipDetailCamera3 = PopupEquipDetailCamera.Instantiate();
			popupEquipDetailCamera3.Init(item2);
			popupEquipDetailCamera3.m_delegateUpdateUI = delegate
			{
				InGameEquipUI3.Refresh();
			};
			popupEquipDetailCamera3.m_delegateEquipChange = delegate
			{
				StartCoroutine(GoShopWithMybox(-99999L, Category.Reel));
			};
			popupEquipDetailCamera3.m_delegateUpgradeGuide = delegate
			{
				StartCoroutine(GoShopWithMybox(UserInfo.Data.m_equipment.m_nReelUID, Category.Reel));
			};
			popupEquipDetailCamera3.Show();
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapLine)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			// Unlike rod and reel, the line popup gets no upgrade-guide callback.
			if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLineUID))
			{
				FishingItem item3 = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);
				PopupEquipDetailCamera popupEquipDetailCamera5 = PopupEquipDetailCamera.Instantiate();
				popupEquipDetailCamera5.Init(item3);
				popupEquipDetailCamera5.m_delegateUpdateUI = delegate
				{
					InGameEquipUI3.Refresh();
				};
				popupEquipDetailCamera5.m_delegateEquipChange = delegate
				{
					StartCoroutine(GoShopWithMybox(-99999L, Category.Line));
				};
				popupEquipDetailCamera5.Show();
			}
			else
			{
				StartCoroutine(GoShopWithBuyDetail(EquipInfo.m_strLastLineID));
			}
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapLure)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLureUID))
			{
				FishingItem item4 = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLureUID);
				PopupEquipDetailCamera popupEquipDetailCamera7 = PopupEquipDetailCamera.Instantiate();
				popupEquipDetailCamera7.Init(item4);
				popupEquipDetailCamera7.m_delegateUpdateUI = delegate
				{
					InGameEquipUI3.Refresh();
				};
				popupEquipDetailCamera7.m_delegateEquipChange = delegate
				{
					StartCoroutine(GoShopWithMybox(-99999L, Category.Lure));
				};
				popupEquipDetailCamera7.Show();
			}
			else
			{
				StartCoroutine(GoShopWithBuyDetail(EquipInfo.m_strLastLureID));
			}
			return;
		}
		// A mission tap only plays the not-yet sound and opens nothing.
		if (evt == EQUIP_UI_EVENT.TapMission)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonNotYet);
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapQuest)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			OnQuest();
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapBooster1)
		{
			long booster1 = UserInfo.Data.m_equipment.m_nBoosterUID_1;
			// A booster UID of 0 is treated as an empty slot and opens the buy page instead of the
			// inventory.
			if (booster1 == 0L)
			{
				StartCoroutine(GoShopWithBuyDetail("bs_0000_01"));
			}
			else
			{
				StartCoroutine(GoShopWithMybox(booster1, Category.Etc));
			}
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapBooster2)
		{
			long booster2 = UserInfo.Data.m_equipment.m_nBoosterUID_2;
			if (booster2 == 0L)
			{
				StartCoroutine(GoShopWithBuyDetail("bs_0000_01"));
			}
			else
			{
				StartCoroutine(GoShopWithMybox(booster2, Category.Etc));
			}
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapBooster3)
		{
			long booster3 = UserInfo.Data.m_equipment.m_nBoosterUID_3;
			if (booster3 == 0L)
			{
				StartCoroutine(GoShopWithBuyDetail("bs_0000_01"));
			}
			else
			{
				StartCoroutine(GoShopWithMybox(booster3, Category.Etc));
			}
			return;
		}
		if (evt == EQUIP_UI_EVENT.TapBooster4)
		{
			long booster4 = UserInfo.Data.m_equipment.m_nBoosterUID_4;
			if (booster4 == 0L)
			{
				StartCoroutine(GoShopWithBuyDetail("bs_0000_01"));
			}
			else
			{
				StartCoroutine(GoShopWithMybox(booster4, Category.Etc));
			}
		}
		else if (D.L)
		{
			UnityEngine.Debug.LogError("unknown evt = " + evt);
		}
	}

	/// <summary>
	/// Waits one frame, then stops if the shop is already open, so repeated taps cannot open it
	/// twice. It opens the shop on the Shop box and Hit category, with OnShopHide as the close
	/// handler.
	/// </summary>
	private System.Collections.IEnumerator GoShop()
	{
		yield return null;
		if (ShopInfo.Instance.IsShow)
		{
			yield break;
		}
		m_panelMain.Dismiss();
		m_inGameProc.PauseInGameCastingUI();
		// Uses realtimeSinceStartup, so the 0.2 s wait still finishes when Time.timeScale is 0.
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup - startTime < 0.2f)
		{
			yield return null;
		}
		// The UIDs are recorded right before the shop opens, so OnShopHide compares against the
		// gear held when the shop was entered.
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		ShopPanel.s_box = Box.Shop;
		ShopPanel.s_category = Category.Hit;
		ShopInfo.Instance.m_delegateHide = OnShopHide;
		ShopInfo.Instance.Show();
		// During the equipment step of the tutorial, the NPC dialog is hidden so it does not stay
		// over the shop.
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip)
		{
			m_inGameProc.m_npcDialog.Hide();
		}
	}

	/// <summary>
	/// Same steps as GoShop, but it keeps the shop's current box and category and closes through
	/// OnShopHideInLanding. That handler neither reloads gear nor brings the panel back;
	/// LandingAfterEquipChange does both.
	/// </summary>
	private System.Collections.IEnumerator GoShopInLanding()
	{
		yield return null;
		if (ShopInfo.Instance.IsShow)
		{
			yield break;
		}
		m_panelMain.Dismiss();
		m_inGameProc.PauseInGameCastingUI();
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup - startTime < 0.2f)
		{
			yield return null;
		}
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		ShopInfo.Instance.m_delegateHide = OnShopHideInLanding;
		ShopInfo.Instance.Show();
	}

	/// <summary>
	/// Opens the shop straight into the inventory at the given item and category. The hide path is
	/// the same as GoShop's.
	/// </summary>
	private System.Collections.IEnumerator GoShopWithMybox(long itemId, Category category)
	{
		yield return null;
		if (ShopInfo.Instance.IsShow)
		{
			yield break;
		}
		m_panelMain.Dismiss();
		m_inGameProc.PauseInGameCastingUI();
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup - startTime < 0.2f)
		{
			yield return null;
		}
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		ShopInfo.Instance.m_delegateHide = OnShopHide;
		ShopInfo.Instance.ShowGotoInMy(itemId, category);
	}

	/// <summary>
	/// Opens the shop on the buy page for the given item code. The hide path is the same as
	/// GoShop's.
	/// </summary>
	private System.Collections.IEnumerator GoShopWithBuyDetail(string itemCode)
	{
		yield return null;
		if (ShopInfo.Instance.IsShow)
		{
			yield break;
		}
		m_panelMain.Dismiss();
		m_inGameProc.PauseInGameCastingUI();
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup - startTime < 0.2f)
		{
			yield return null;
		}
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		ShopInfo.Instance.m_delegateHide = OnShopHide;
		ShopInfo.Instance.ShowGotoInShop(itemCode);
	}

	public void DelegateCheckQuestComplete()
	{
	}

	/// <summary>
	/// Each frame, advances the scene procedure and then the casting UI.
	/// </summary>
	private void Update()
	{
		m_SceneProc.Update();
		m_inGameProc.m_InGameCastingUI.Update();
	}

	/// <summary>
	/// The shop is allowed only in the Ready fishing state. Any other state is logged when D.L is
	/// set.
	/// </summary>
	public bool IsShopAvailable()
	{
		if (m_inGameProc.m_eFishingState != FISHING_STATE.Ready)
		{
			if (D.L)
			{
				UnityEngine.Debug.Log(m_inGameProc.m_eFishingState);
			}
			return false;
		}
		return true;
	}

	private bool IsQuestAvailable()
	{
		if (m_inGameProc.m_eFishingState != FISHING_STATE.Ready)
		{
			return false;
		}
		return true;
	}

	public void OnShop()
	{
		if (!IsShopAvailable())
		{
			if (D.L)
			{
				UnityEngine.Debug.Log("OnShop: IsShopAvailable fail");
			}
			return;
		}
		if (D.L)
		{
			UnityEngine.Debug.Log("OnShop");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		StartCoroutine(GoShop());
	}

	/// <summary>
	/// Skips the IsShopAvailable check that OnShop applies, so it opens in any fishing state.
	/// </summary>
	public void OnShopFromRetry()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("OnShop");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		StartCoroutine(OnShopEnterFromRetry());
	}

	public void OnShopInLanding()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("OnShopInLanding");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		StartCoroutine(GoShopInLanding());
	}

	/// <summary>
	/// Retry variant: it leaves the main panel as it is and uses TimeHolder for the 0.2 s wait. It
	/// saves the shop's box and category and puts them back in its own hide callback.
	/// </summary>
	private System.Collections.IEnumerator OnShopEnterFromRetry()
	{
		yield return null;
		if (ShopInfo.Instance.IsShow)
		{
			yield break;
		}
		m_inGameProc.PauseInGameCastingUI();
		TimeHolder timer = new TimeHolder(0.2f);
		while (timer.Update())
		{
			yield return null;
		}
		m_lEquipRodId = UserInfo.Data.m_equipment.m_nRodUID;
		m_lEquipReelId = UserInfo.Data.m_equipment.m_nReelUID;
		m_lEquipLureId = UserInfo.Data.m_equipment.m_nLureUID;
		m_lEquipLineId = UserInfo.Data.m_equipment.m_nLineUID;
		// The previous values are captured in locals, so the hide closure can restore them after
		// the shop changes them.
		Box prevBox = ShopPanel.s_box;
		Category prevCategory = ShopPanel.s_category;
		ShopPanel.s_box = Box.Shop;
		ShopInfo.Instance.m_delegateHide = delegate
		{
			ShopPanel.s_box = prevBox;
			ShopPanel.s_category = prevCategory;
			// Any single changed UID reloads all four parts. For example, rod 101 changed to 205
			// with the rest the same still runs LoadRod, LoadReel, LoadLure and ChangeFishLine,
			// then saves.
			if (m_lEquipRodId != UserInfo.Data.m_equipment.m_nRodUID || m_lEquipReelId != UserInfo.Data.m_equipment.m_nReelUID || m_lEquipLureId != UserInfo.Data.m_equipment.m_nLureUID || m_lEquipLineId != UserInfo.Data.m_equipment.m_nLineUID)
			{
				m_inGameProc.LoadRod();
				m_inGameProc.LoadReel();
				m_inGameProc.LoadLure();
				m_inGameProc.ChangeFishLine();
				EquipUtil.SetEquipInfo();
				UserInfo.SaveNow();
				InGameEquipUI3.Refresh();
			}
			// The casting UI resumes whether or not the gear changed, which pairs with the pause
			// taken before Show.
			m_inGameProc.ResumeInGameCastingUI();
		};
		ShopInfo.Instance.Show();
		// After Show, the coroutine waits a further 0.5 s before it ends.
		timer.Reset(0.5f);
		while (timer.Update())
		{
			yield return null;
		}
	}

	/// <summary>
	/// Reloads and saves gear only when a recorded UID differs, but always refreshes the equipment
	/// UI. It does not lock input or bring back the main panel.
	/// </summary>
	public void ShopHideInFromRecommand()
	{
		if (m_lEquipRodId != UserInfo.Data.m_equipment.m_nRodUID || m_lEquipReelId != UserInfo.Data.m_equipment.m_nReelUID || m_lEquipLureId != UserInfo.Data.m_equipment.m_nLureUID || m_lEquipLineId != UserInfo.Data.m_equipment.m_nLineUID)
		{
			m_inGameProc.LoadRod();
			m_inGameProc.LoadReel();
			m_inGameProc.LoadLure();
			m_inGameProc.ChangeFishLine();
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		InGameEquipUI3.Refresh();
	}

	/// <summary>
	/// Locks input here. Both branches below end in OnShopHideAfter, which unlocks it, so input
	/// stays blocked for about 0.3 s of real time.
	/// </summary>
	private void OnShopHide()
	{
		if (m_lEquipRodId != UserInfo.Data.m_equipment.m_nRodUID || m_lEquipReelId != UserInfo.Data.m_equipment.m_nReelUID || m_lEquipLureId != UserInfo.Data.m_equipment.m_nLureUID || m_lEquipLineId != UserInfo.Data.m_equipment.m_nLineUID)
		{
			m_inGameProc.LoadRod();
			m_inGameProc.LoadReel();
			m_inGameProc.LoadLure();
			m_inGameProc.ChangeFishLine();
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		InGameEquipUI3.Refresh();
		UIManager.instance.LockInput();
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			OnShopHideInTutorial();
		}
		else
		{
			StartCoroutine(OnShopHideAfter(0.3f));
		}
	}

	/// <summary>
	/// If the equipment tutorial is complete, the NPC dialog is shown. When that dialog is hidden,
	/// the tutorial moves to the jerking stage. The callback sets m_delHide to null, so it runs
	/// only once.
	/// </summary>
	private void OnShopHideInTutorial()
	{
		if (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.Complete)
		{
			m_inGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
			m_inGameProc.m_npcDialog.m_delHide = delegate
			{
				UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
				UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
				m_inGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
				m_inGameProc.SetEquipUIState(EQUIP_UI_STATE.Hide);
				m_inGameProc.m_npcDialog.m_delHide = null;
			};
		}
		StartCoroutine(OnShopHideAfter(0.3f));
	}

	/// <summary>
	/// Counts down the delay with real-time frame gaps. For example, a delay of 0.3 with frames 0.1
	/// s apart ends after three frames. It then restores the panel, the main camera and input.
	/// </summary>
	private System.Collections.IEnumerator OnShopHideAfter(float delay)
	{
		float lastTime = UnityEngine.Time.realtimeSinceStartup;
		float remain = delay;
		while (remain > 0f)
		{
			yield return null;
			remain -= UnityEngine.Time.realtimeSinceStartup - lastTime;
			lastTime = UnityEngine.Time.realtimeSinceStartup;
		}
		m_panelMain.BringIn();
		m_inGameProc.InitInGamePanelUI();
		UnityEngine.Camera.mainCamera.enabled = true;
		UIManager.instance.UnlockInput();
		// A new main quest popup is offered only after the in-game tutorial has ended.
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd && PopupQuestV2Camera.instance.CheckNewMainQuest())
		{
			PopupQuestV2Camera.instance.SetShowDelay(0.5f);
			PopupQuestV2Camera.instance.SetPopupMode(QUEST_MODE.CurrMainQuest);
			PopupQuestV2Camera.instance.Show();
		}
	}

	/// <summary>
	/// Only turns the main camera back on and plays a sound. Reloading gear and restoring the panel
	/// are left to LandingAfterEquipChange.
	/// </summary>
	private void OnShopHideInLanding()
	{
		UnityEngine.Camera.mainCamera.enabled = true;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	/// <summary>
	/// Compares against the UIDs recorded by GoShopInLanding, reloading and saving only on a
	/// change. It always brings back the main panel.
	/// </summary>
	public void LandingAfterEquipChange()
	{
		if (m_lEquipRodId != UserInfo.Data.m_equipment.m_nRodUID || m_lEquipReelId != UserInfo.Data.m_equipment.m_nReelUID || m_lEquipLureId != UserInfo.Data.m_equipment.m_nLureUID || m_lEquipLineId != UserInfo.Data.m_equipment.m_nLineUID)
		{
			m_inGameProc.LoadRod();
			m_inGameProc.LoadReel();
			m_inGameProc.LoadLure();
			m_inGameProc.ChangeFishLine();
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		m_panelMain.BringIn();
		m_inGameProc.InitInGamePanelUI();
	}

	private void OnApplicationPause(bool pause)
	{
		// The game pauses automatically when the application is paused only in the Waiting or
		// Fighting state.
		if (pause && (m_inGameProc.m_eFishingState == FISHING_STATE.Waiting || m_inGameProc.m_eFishingState == FISHING_STATE.Fighting))
		{
			OnPause();
		}
	}

	/// <summary>
	/// If input is blocked, the popup is already shown, or the pause popup instance is missing, it
	/// only logs a warning (when D.L is set). In FirstReady, Landing or PostLanding it returns
	/// without a pause.
	/// </summary>
	private void OnPause()
	{
		if (UIManager.instance.blockInput)
		{
			if (D.L)
			{
				UnityEngine.Debug.LogWarning("InGameSceneManager OnPause: UIManager.instance.blockInput true");
			}
		}
		else if (m_bPauseShow)
		{
			if (D.L)
			{
				UnityEngine.Debug.LogWarning("InGameSceneManager OnPause: m_bPauseShow == true");
			}
		}
		else if (PopupInGamePauseCamera.Instance == null)
		{
			if (D.L)
			{
				UnityEngine.Debug.LogWarning("InGameSceneManager OnPause: PopupInGamePauseCamera.Instance == null");
			}
		}
		else
		{
			if (m_inGameProc.m_eFishingState == FISHING_STATE.FirstReady || m_inGameProc.m_eFishingState == FISHING_STATE.Landing || m_inGameProc.m_eFishingState == FISHING_STATE.PostLanding)
			{
				return;
			}
			// In Ready there is no game logic to pause, but the casting UI is still paused and the
			// popup is still shown.
			if (m_inGameProc.m_eFishingState != FISHING_STATE.Ready)
			{
				m_inGameProc.Pause();
			}
			m_inGameProc.PauseInGameCastingUI();
			PopupInGamePauseCamera.Instance.m_delegateHide = DelegatePauseContinue;
			PopupInGamePauseCamera.Instance.Show();
			m_panelMain.Dismiss();
			m_bPauseShow = true;
		}
	}

	private void DelegatePauseContinue()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("DelegatePauseContinue");
		}
		StartCoroutine(DelegatePauseContinueAfter());
	}

	/// <summary>
	/// Clears m_bPauseShow and brings the panel back at once, but resumes play only after 1 s of
	/// real time. This gives the player a moment before the game continues.
	/// </summary>
	private System.Collections.IEnumerator DelegatePauseContinueAfter()
	{
		if (D.L)
		{
			UnityEngine.Debug.Log("DelegatePauseContinueAfter");
		}
		m_bPauseShow = false;
		m_panelMain.BringIn();
		float startTime = UnityEngine.Time.realtimeSinceStartup;
		while (UnityEngine.Time.realtimeSinceStartup - startTime < 1f)
		{
			yield return null;
		}
		m_inGameProc.Resume();
		m_inGameProc.ResumeInGameCastingUI();
	}

	/// <summary>
	/// Plays the not-yet sound unless the fishing state is Ready, in which case it plays the
	/// confirm sound.
	/// </summary>
	private void OnQuest()
	{
		if (!IsQuestAvailable())
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonNotYet);
		}
		else
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			if (null != PopupQuestV2Camera.instance)
			{
			}
		}
	}
}
