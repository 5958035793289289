/*
 * Drives the in-game scene. It creates the scene procedure and steps it every frame. It routes
 * taps from the equipment UI to detail popups, the pearl-rental flow or the shop, and it opens the
 * pause and battle-exit popups. Every shop entry path hides the in-game UI, waits 0.2 s of real
 * time and snapshots the equipped rod, reel, lure and line UIDs just before showing the shop. The
 * matching hide handler compares those UIDs with the current equipment to decide whether to reload
 * the tackle. m_InGameProc is assigned in Start, so most handlers here depend on Start having run
 * first.
 */
using UnityEngine;
using System.Collections;

public class InGameSceneManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake and set to null in OnDestroy, so it is null before this object wakes and
	/// after it is destroyed; a second Awake would overwrite it.
	/// </summary>
	public static InGameSceneManager Instance;	
	public SceneProcedure m_SceneProc;
	/// <summary>
	/// Static, so the value outlives this component and is shared across scenes; it is reached only
	/// through eSceneProc.
	/// </summary>
	private static SCENE_PROC m_eSceneProc;
	
	public UIPanel			m_panelMain;

	public InGameFever		m_InGameFever;
	public InGameMiscUI2	m_InGameMiscUI;
	public InGameTension	m_InGameTension;
	public UnderWaterObject	m_UnderWaterObject;
	public TutorialObject	m_TutorialObject;

	// 인게임 프로시져
	private InGameProc		m_InGameProc = null;

	/// <summary>
	/// Snapshot of the equipped UIDs, taken in Start and again right before each shop opens. The
	/// shop-hide handlers compare it with current equipment so that tackle reloads only when
	/// something changed.
	/// </summary>
	private long	m_nOldRodUID = 0;
	private long	m_nOldReelUID = 0;
	private long	m_nOldLureUID = 0;
	private long	m_nOldLineUID = 0;
	
	private float updateInterval = 1.0F;
	private float timeleft;
	private float accum = 0;
	private int frames = 0;
	private string str_frame = string.Empty;

	/// <summary>
	/// Set when a shop path starts and cleared one second after OnShopHideAfter restores the UI; it
	/// is read through isSensorLock.
	/// </summary>
	public bool	m_bSensorInputLock = false;

	/// <summary>
	/// While this holds a popup, OnShowExitBattle returns at once, so a second battle-exit popup is
	/// not created.
	/// </summary>
	private PopupCamera m_popupBattleExit;

	public static SCENE_PROC eSceneProc
	{
		set { m_eSceneProc = value; }
		get { return m_eSceneProc; }
	}
	
	public bool isSensorLock
	{
		get { return m_bSensorInputLock; }
	}

	public bool IsInGamePause
	{
		get
		{
			// If no pause popup instance exists, this reports not paused instead of failing.
			if (PopupInGamePauseCamera.Instance != null )
				return PopupInGamePauseCamera.Instance.IsShow();
			return false;
		}
	}

	public void OnSceneEscape()
	{
		DebugUtil.Log("Scene Escape");

		// Escape is ignored in tutorial mode, before loading has finished, or while any UI input
		// lock is held; OnPause then applies its own fishing-state gate.
		if ( InGameInfo.IsTutorialMode == true )
			return;

		if ( m_InGameProc.IsLoadComplete == true && UIManager.GetLockInputCount() == 0 )
		{
			OnPause();
		}
	}

	private void Awake()
	{
		// Awake runs before any Start in the scene, so Instance is already set when other objects
		// start.
		UnityUtil.RemoveResourceMatAll();

		Instance = this;
	}
	
	void OnDestroy()
	{
		// Dungeon mode is checked first, so if both flags were set only DungeonInfo.Exit runs.
		if ( InGameInfo.IsDungeonMode == true )
			DungeonInfo.Exit();
		else if( InGameInfo.IsBattleMode == true )
			BattleInfo.m_bPlay = false;
		
		// Uses m_SceneProc, which is created in Start, so this line needs Start to have run.
		m_SceneProc.ChangeState( Singleton<EndProc>.Instance );
		Instance = null;
	}

	// Use this for initialization
	private void Start()
	{
		DebugUtil.Log("InGameScenManager Start");
		
		AppQuitCheckObject.On();
		
		// 플러그인이 먼저 초기화돼야 PluginManager::LockInputTimer가 제대로 동작한다.
		PluginManager plugin_mgr = PluginManager.Instance;

		// 장착정보 UI
		InGameEquipUI3.SetDelegateEvent( DelegateInGameEquipEvent );

		// The procedure created here is stepped every frame by Update.
		m_SceneProc = new SceneProcedure();
		m_SceneProc.Init( SCENE_PROC.InGame );

		// Initial snapshot, so closing the shop without changing anything skips the tackle reload.
		m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
		m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
		m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
		m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;

		// 미리 만들어 놔야 한다.
		PopupLandingFailCamera.Create();
		PopupLandingSuccessCamera.Create();

		// TopBar
		TopbarV2UI.DelegatePause = OnPause;
		
		// 인게임 프로시져
		m_InGameProc = Singleton<InGameProc>.Instance;

		// Clears the shared input lock so the scene starts with input open.
		InGameData.bInputLock = false;

		DebugUtil.Log("InGameScenManager End");
	}

	/// <summary>
	/// Returns true when renting is blocked and shows why. The checks run in order (battle,
	/// contest, level below 15), so only the first match is shown. For example, a level 10 player
	/// in battle sees only the battle notice.
	/// </summary>
	bool CheckRentalPearlLimit()
	{
		if ( InGameInfo.IsBattleMode == true )
		{
			ShowDefaultPopup("#PopupTitle_Notice", "#PopupRentalLimit_Battle");
			return true;
		}

		if ( InGameInfo.IsContestMode == true )
		{
			ShowDefaultPopup("#PopupTitle_Notice", "#PopupRentalLimit_Contest");
			return true;
		}

		if ( UserInfo.Data.m_iLevel < 15 )
		{
			ShowDefaultPopup("#PopupTitle_Notice", "#PopupLevel_NotEnough_FriendPearl");
			return true;
		}

		return false;
	}

	/// <summary>
	/// The single default popup; ShowDefaultPopup shows nothing while this is set.
	/// </summary>
	private PopupCamera m_popup;

	public void DelegateInGameEquipEvent( EQUIP_UI_EVENT evt )
	{
		// Dispatches on the tapped slot. Detail popups are used for equipped items; the shop opens
		// directly for empty line, lure and booster slots.
		DebugUtil.Log( "DelegateInGameEquipEvent = " + evt );

		if ( evt == EQUIP_UI_EVENT.TapReset )
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);

			if ( StatusInfo.IsLimitLevel() == true )
			{
				ShowDefaultPopup("#PopupTitle_Notice", "#PopupLevel_NotEnough_Accessory");
			}
			else
			{
				PopupAbilityCamera popup = PopupAbilityCamera.Instantiate();
				popup.Init();
				popup.Show();
			}
		}
		else if ( evt == EQUIP_UI_EVENT.TapRental )
		{
			ProcessTapRentalEvent();
		}
		else if ( evt == EQUIP_UI_EVENT.TapRod )
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
			
			// For rod and reel, equip change opens MyBox in the category with the fixed value
			// -99999L. Upgrade and evolution instead pass the currently equipped UID, read at the
			// moment the delegate runs.
			FishingItem		rodItem = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nRodUID );
			PopupEquipDetailCamera popup = PopupEquipDetailCamera.Instantiate();
			popup.Init( rodItem );
			popup.m_delegateHide = delegate() { InGameEquipUI3.Instance.UpdateSocketUI(); };
			popup.m_delegateUpdateUI = delegate() { InGameEquipUI3.Refresh(); };
			popup.m_delegateEquipChange = delegate ()
			{
				StartCoroutine( GoShopWithMybox( -99999L, Category.Rod ) );
			};
			popup.m_delegateUpgradeGuide = delegate ()
			{
				StartCoroutine( GoShopWithMybox( UserInfo.Data.m_equipment.m_nRodUID, Category.Rod ) );
			};
			popup.m_delegateEvolution = delegate ()
			{
				StartCoroutine( GoShopWithMybox( UserInfo.Data.m_equipment.m_nRodUID, Category.Rod ) );
			};
			popup.Show();
		}
		else if ( evt == EQUIP_UI_EVENT.TapReel )
		{
			FishingItem		reelItem = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nReelUID );
			PopupEquipDetailCamera popup = PopupEquipDetailCamera.Instantiate();
			popup.Init( reelItem );
			popup.m_delegateHide = delegate() { InGameEquipUI3.Instance.UpdateSocketUI(); };
			popup.m_delegateUpdateUI = delegate() { InGameEquipUI3.Refresh(); };
			popup.m_delegateEquipChange = delegate ()
			{
				StartCoroutine( GoShopWithMybox( -99999L, Category.Reel ) );
			};
			popup.m_delegateUpgradeGuide = delegate ()
			{
				StartCoroutine( GoShopWithMybox( UserInfo.Data.m_equipment.m_nReelUID, Category.Reel ) );
			};
			popup.m_delegateEvolution = delegate ()
			{
				StartCoroutine( GoShopWithMybox( UserInfo.Data.m_equipment.m_nReelUID, Category.Reel ) );
			};
			popup.Show();
		}
		else if ( evt == EQUIP_UI_EVENT.TapLine )
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
			// With no line equipped, the buy page for the last line ID opens. GoShopWithBuyDetail
			// does not lock sensor input itself, so the lock is taken here.
			if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLineUID))
			{
				FishingItem lineItem = UserInfo.Instance.GetItem (UserInfo.Data.m_equipment.m_nLineUID);
				PopupEquipDetailCamera popup = PopupEquipDetailCamera.Instantiate ();
				popup.Init (lineItem);
				popup.m_delegateUpdateUI = delegate () { InGameEquipUI3.Refresh (); };
				popup.m_delegateEquipChange = delegate () {
					StartCoroutine (GoShopWithMybox (-99999L, Category.Line));
				};
				popup.Show ();
			} 
			else
			{
				StartCoroutine( GoShopWithBuyDetail( EquipInfo.m_strLastLineID ) );

				if ( D.L ) UnityEngine.Debug.Log ("LockSensorInput");

				LockSensorInput ();
			}
		}
		else if ( evt == EQUIP_UI_EVENT.TapLure )
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
			// Lure changes are refused in battle mode with a notice; no shop opens.
			if ( InGameInfo.IsBattleMode == true )
			{
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#BattleEquipNotice", null);
			}
			else
			{
				if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLureUID))
				{
					FishingItem	lureItem = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nLureUID );
					PopupEquipDetailCamera popup = PopupEquipDetailCamera.Instantiate();
					popup.Init( lureItem );
					popup.m_delegateUpdateUI = delegate() { InGameEquipUI3.Refresh(); };
					popup.m_delegateEquipChange = delegate ()
					{
						StartCoroutine( GoShopWithMybox( -99999L, Category.Lure ) );
					};
					popup.Show();
				}
				else
				{
					StartCoroutine( GoShopWithBuyDetail( EquipInfo.m_strLastLureID ) );

					if ( D.L ) UnityEngine.Debug.Log ("LockSensorInput");

					LockSensorInput();
				}
			}
		}
		else if( evt == EQUIP_UI_EVENT.TapMission )
		{
			SoundManager.Instance.PlayUISound (UI_SOUND.ButtonNotYet);
		}
		else if ( ( evt >= EQUIP_UI_EVENT.TapBooster1 ) && ( evt <= EQUIP_UI_EVENT.TapBooster6 ) )
		{
			// Booster taps are ignored while the pause popup is showing; otherwise input is locked
			// for 0.5 s.
			if (!PopupInGamePauseCamera.Instance.IsShow())
			{
				PluginManager.LockInputTimer (0.5f);

				long iBooster = 0;

				switch ( evt )
				{
				case EQUIP_UI_EVENT.TapBooster1: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_1; break;
				case EQUIP_UI_EVENT.TapBooster2: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_2; break;
				case EQUIP_UI_EVENT.TapBooster3: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_3; break;
				case EQUIP_UI_EVENT.TapBooster4: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_4; break;
				case EQUIP_UI_EVENT.TapBooster5: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_5; break;
				case EQUIP_UI_EVENT.TapBooster6: iBooster = UserInfo.Data.m_equipment.m_nBoosterUID_6; break;
				}

				// A zero UID means the slot is empty, which opens the buy page for the fixed
				// booster ID; a filled slot opens that item in MyBox under Category.Etc.
				if ( iBooster == 0 )
				{
					StartCoroutine( GoShopWithBuyDetail( "bs_0000_01" ) );
				}
				else
				{
					StartCoroutine( GoShopWithMybox( iBooster, Category.Etc ) );
				}
			}
		}
		else
		{
			DebugUtil.LogError( "unknown evt = ", evt );
		}
	}
	
	/// <summary>
	/// Opens the shop at a given box and category through the static ShopPanel fields. Its hide
	/// callback is OnShopHide.
	/// </summary>
	IEnumerator GoShop(Box box, Category category)
	{
		// Yields one frame before checking IsShow, so the check runs on the frame after the tap.
		yield return null;
		
		if ( ShopInfo.Instance.IsShow == false )
		{
			m_panelMain.Dismiss();
			
			if ( D.L ) UnityEngine.Debug.Log ("LockSensorInput");
			LockSensorInput();
			
			m_InGameFever.Show( false, 0.0f );
			
			m_InGameProc.PauseInGameCastingUI();
			
			// The wait uses real time, so it still ends when Time.timeScale is 0.
			float start = Time.realtimeSinceStartup;
			while( ( Time.realtimeSinceStartup - start ) < 0.2f )
			{
				yield return null;
			}
			
			// The snapshot is taken after the wait, just before Show, so any difference seen on
			// hide comes from changes made inside the shop.
			m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
			m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
			m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
			m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;
			
			ShopPanel.s_box = box;
			ShopPanel.s_category = category;
			ShopInfo.Instance.m_delegateHide = OnShopHide;
			ShopInfo.Instance.Show();
		}
	}

	/// <summary>
	/// Landing variant: no sensor lock and no box or category set. Its hide callback only
	/// re-enables the camera, leaving the reload to LandingAfterEquipChange, which compares against
	/// the snapshot taken here.
	/// </summary>
	IEnumerator GoShopInLanding()
	{
		yield return null;
		
		if ( ShopInfo.Instance.IsShow == false )
		{
			m_panelMain.Dismiss();
			
			m_InGameFever.Show( false, 0.0f );
			
			m_InGameProc.PauseInGameCastingUI();
			
			float start = Time.realtimeSinceStartup;
			while( ( Time.realtimeSinceStartup - start ) < 0.2f )
			{
				yield return null;
			}
			
			m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
			m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
			m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
			m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;
			
			ShopInfo.Instance.m_delegateHide = OnShopHideInLanding;
			ShopInfo.Instance.Show();
		}
	}
	
	/// <summary>
	/// Like GoShop, but it opens the shop on a specific item UID and category and leaves the
	/// ShopPanel statics unchanged.
	/// </summary>
	IEnumerator GoShopWithMybox( long nItemUID, Category category )
	{
		yield return null;
		
		if ( ShopInfo.Instance.IsShow == false )
		{
			m_panelMain.Dismiss();
			
			m_InGameFever.Show( false, 0.0f );
			
			if ( D.L ) UnityEngine.Debug.Log ("LockSensorInput");
			LockSensorInput();
			
			m_InGameProc.PauseInGameCastingUI();
			
			float start = Time.realtimeSinceStartup;
			while( ( Time.realtimeSinceStartup - start ) < 0.2f )
			{
				yield return null;
			}
			
			m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
			m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
			m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
			m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;

			ShopInfo.Instance.m_delegateHide = OnShopHide;
			ShopInfo.Instance.ShowGotoInMy( nItemUID, category );
		}
	}

	IEnumerator GoShopWithBuyDetail( string strItemID )
	{
		// Unlike the other shop coroutines, this one checks IsShow at once without first yielding
		// a frame.
		if ( ShopInfo.Instance.IsShow == true )
			yield break;

		m_panelMain.Dismiss();
		
		m_InGameFever.Show( false, 0.0f );
		
		m_InGameProc.PauseInGameCastingUI();
		
		float start = Time.realtimeSinceStartup;
		while( ( Time.realtimeSinceStartup - start ) < 0.2f )
		{
			yield return null;
		}
		
		m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
		m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
		m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
		m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;

		ShopInfo.Instance.m_delegateHide = OnShopHide;
		ShopInfo.Instance.ShowGotoInShop( strItemID );
	}

	void Update ()
	{
		// Steps the scene procedure, then updates the casting UI by hand each frame while the
		// procedure and its casting UI exist.
		m_SceneProc.Update();

		if ( m_InGameProc != null && m_InGameProc.m_InGameCastingUI != null )
		{
			m_InGameProc.m_InGameCastingUI.Update();
		}
	}

	public bool IsShopAvailable()
	{
		// The shop and bag open only in the Ready fishing state; OnShop and OnMyBag both gate on
		// this.
		if ( m_InGameProc.m_eFishingState != FISHING_STATE.Ready )
		{
			if ( D.L ) UnityEngine.Debug.Log (m_InGameProc.m_eFishingState);
			
			return false;
		}
		return true;
	}

	/// <summary>
	/// Same Ready-only rule as IsShopAvailable, without logging.
	/// </summary>
	bool IsQuestAvailable()
	{
		if ( m_InGameProc.m_eFishingState != FISHING_STATE.Ready )
			return false;

		return true;
	}

	void ProcessTapRentalEvent()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Order: sound, then the limit check, then the tutorial. The rental popup opens only if
		// neither consumed the tap, and closing it refreshes the rental pearl slot.
		if ( CheckRentalPearlLimit() == true )
			return;

		if ( ProcessRentalTutorial() == true )
			return;

		PopupPearlRentCamera popup = PopupPearlRentCamera.Instantiate();
		popup.m_delHide = delegate () { InGameEquipUI3.Instance.UpdateRentalPearl(); };
		popup.Show();
	}

	PearlTutInfo PearlTutoInfo
	{
		get { return PearlTutInfo.Instance; }
	}

	/// <summary>
	/// Returns true when a tutorial step takes over the rental tap. In the level-reached case, the
	/// shop opens from the callback only if the main-pearl tutorial is still pending by then. The
	/// main-pearl case always opens it. The rental-wait case only advances the tutorial state and
	/// returns false, so the normal rental popup still opens.
	/// </summary>
	bool ProcessRentalTutorial()
	{
		Transform __tmPearlQuickSlot = InGameEquipUI3.Instance.TmPearlQuickSlot;

		if ( PearlTutoInfo.IsReachLevelTut() == true )
		{
			PearlRentalTutorial.Instance.SetState(PearlRentalTutState.ReachRequiredLvCase1,
				delegate (PearlRentalTutState eState)
				{
					if ( PearlTutoInfo.IsMainPearlTut() == true )
					{
						PearlTutoInfo.m_bOpenPearlBag = true;
						OnShop();
					}
				},
				__tmPearlQuickSlot);
			return true;
		}
		else if ( PearlTutoInfo.IsMainPearlTut() == true )
		{
			PearlRentalTutorial.Instance.SetState(PearlRentalTutState.SetMainPearl,
				delegate (PearlRentalTutState eState)
				{
					PearlTutoInfo.m_bOpenPearlBag = true;
					OnShop();
				}, __tmPearlQuickSlot);

			InGameEquipUI3.Instance.UpdateRentalTutorial();
			return true;
		}
		else if ( PearlTutoInfo.IsRentalTutWait() == true )
		{
			PearlTutoInfo.SelectRentalTutState();
		}

		return false;
	}

	public void OnShop()
	{
		if ( IsShopAvailable() == false )
		{
			DebugUtil.Log("OnShop: IsShopAvailable fail");
			return;
		}

		DebugUtil.Log("OnShop");

		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);

		// Opens Box.Shop on Category.Hit; OnMyBag uses Box.MyKit with Category.Acc.
		StartCoroutine( GoShop( Box.Shop, Category.Hit ) );
	}
	
	public void OnMyBag()
	{
		if ( IsShopAvailable() == false )
		{
			DebugUtil.Log("OnShop: IsShopAvailable fail");
			return;
		}

		DebugUtil.Log("OnMyBag");

		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);

		StartCoroutine( GoShop( Box.MyKit, Category.Acc ) );
	}

	/// <summary>
	/// Skips the Ready-state check and the panel dismissal that OnShop performs.
	/// </summary>
	public void OnShopFromRetry()
	{
		DebugUtil.Log("OnShop");

		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
		
		StartCoroutine( OnShopEnterFromRetry() );
	}
	
	public void OnShopInLanding()
	{
		DebugUtil.Log("OnShopInLanding");

		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonConfirm);
		
		StartCoroutine( GoShopInLanding() );
	}
	
	/// <summary>
	/// Saves ShopPanel's box and category, forces only the box to Shop, and restores both when the
	/// shop hides.
	/// </summary>
	IEnumerator OnShopEnterFromRetry()
	{
		yield return null;
		
		if ( ShopInfo.Instance.IsShow == false )
		{
			m_InGameProc.PauseInGameCastingUI();
			
			// Loops while _time.Update() returns true, first with 0.2 and again with 0.5 after the
			// shop is shown.
			TimeHolder _time = new TimeHolder( 0.2f );

			while ( _time.Update() == true )
				yield return null;
			
			
			m_nOldRodUID = UserInfo.Data.m_equipment.m_nRodUID;
			m_nOldReelUID = UserInfo.Data.m_equipment.m_nReelUID;
			m_nOldLureUID = UserInfo.Data.m_equipment.m_nLureUID;
			m_nOldLineUID = UserInfo.Data.m_equipment.m_nLineUID;

			Box old_box = ShopPanel.s_box;
			Category old_cat = ShopPanel.s_category;

			ShopPanel.s_box = Box.Shop;
			ShopInfo.Instance.m_delegateHide = delegate()
			{
				ShopPanel.s_box = old_box;
				ShopPanel.s_category = old_cat;

				// Here the refresh, save and equip-info update happen only when a UID changed;
				// ability reset and casting-UI resume run every time.
				if ( m_nOldRodUID != UserInfo.Data.m_equipment.m_nRodUID ||
					 m_nOldReelUID != UserInfo.Data.m_equipment.m_nReelUID ||
					 m_nOldLureUID != UserInfo.Data.m_equipment.m_nLureUID ||
					 m_nOldLineUID != UserInfo.Data.m_equipment.m_nLineUID )
				{
					// Reload chain: the reel and lure load inside the rod's completion callback,
					// and the line changes only after the lure finishes. Because the check is one
					// OR over all four snapshots, a change to just the line still reloads all four
					// pieces.
					m_InGameProc.LoadRod( delegate ()
					{
						m_InGameProc.LoadReel();
						m_InGameProc.LoadLure( delegate ()
						{
							m_InGameProc.ChangeFishLine();
						});
					});
					// These run immediately after starting the chain, not after the loads
					// complete.
					EquipUtil.SetEquipInfo();
					UserInfo.SaveNow();
					InGameEquipUI3.Refresh();
				}

				EquipInfo.ResetAbility();

				m_InGameProc.ResumeInGameCastingUI();
			};
			ShopInfo.Instance.Show();
			_time.Reset( 0.5f );

			while( _time.Update() == true )
			{
				yield return null;
			}
		}
	}

	public void ShopHideInFromRecommand()
	{
		// Same change test as OnShopHide, but without ability reset, input locking or panel
		// restore; the equip UI is refreshed either way.
		if ( m_nOldRodUID != UserInfo.Data.m_equipment.m_nRodUID ||
		     m_nOldReelUID != UserInfo.Data.m_equipment.m_nReelUID ||
		     m_nOldLureUID != UserInfo.Data.m_equipment.m_nLureUID ||
		     m_nOldLineUID != UserInfo.Data.m_equipment.m_nLineUID )
		{
			m_InGameProc.LoadRod( delegate ()
			{
				m_InGameProc.LoadReel();
				m_InGameProc.LoadLure( delegate ()
				{
					m_InGameProc.ChangeFishLine();
				});
			});
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		InGameEquipUI3.Refresh();
	}

	/**
	 * 인게임 상점/MyBag 에서 나갈 때 들어오는 곳.
	 */
	void OnShopHide()
	{
		// Hide callback for GoShop, GoShopWithMybox and GoShopWithBuyDetail. It reloads tackle on
		// change, then locks UI input; both the tutorial and normal branches reach
		// OnShopHideAfter, which unlocks after 0.3 s.
		if ( D.L ) UnityEngine.Debug.LogError( "OnShopHide" );

		if ( m_nOldRodUID != UserInfo.Data.m_equipment.m_nRodUID ||
			 m_nOldReelUID != UserInfo.Data.m_equipment.m_nReelUID ||
			 m_nOldLureUID != UserInfo.Data.m_equipment.m_nLureUID ||
			 m_nOldLineUID != UserInfo.Data.m_equipment.m_nLineUID )
		{
			m_InGameProc.LoadRod( delegate ()
			{
				m_InGameProc.LoadReel();
				m_InGameProc.LoadLure( delegate ()
				{
					m_InGameProc.ChangeFishLine();
				});
			});
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		InGameEquipUI3.Refresh();
		
		EquipInfo.ResetAbility();
		
		UIManager.instance.LockInput();
		
		FirstBirthDayEventManager.Instance.InitParticle();

		// While the in-game tutorial is unfinished, the tutorial branch runs and the socket UI
		// refresh is skipped.
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
		{
			OnShopHideInTutorial();
		}
		else
		{
			InGameEquipUI3.Instance.UpdateSocketUI();
			StartCoroutine( OnShopHideAfter( 0.3f ) );
		}
	}

	void OnShopHideInTutorial()
	{
		// Once the equip tutorial is complete, the NPC dialog shows. Its hide handler moves the
		// tutorial to the jerking stage, shows the next dialog, hides the equip UI and clears
		// itself so it fires only once.
		if (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.Complete)
		{
			m_InGameProc.m_npcDialog.ShowTutorial( NPC_DIALOG_MODE.InGameTutorial );
			
			m_InGameProc.m_npcDialog.m_delHide =
				delegate() {
					UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
					UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
					m_InGameProc.m_npcDialog.ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
					m_InGameProc.SetEquipUIState( EQUIP_UI_STATE.Hide );
					m_InGameProc.m_npcDialog.m_delHide = null;
				};
		}

		StartCoroutine( OnShopHideAfter( 0.3f ) );
	}

	IEnumerator OnShopHideAfter( float sleep )
	{
		if ( D.L ) UnityEngine.Debug.Log ("OnShopHideAfter");
		
		// This wait sums real elapsed time per frame, so it ignores Time.timeScale. For example,
		// with 0.1 s real frames, sleep 0.3 ends after about three frames.
		float last = Time.realtimeSinceStartup;
		float life = sleep;
		
		while( life > 0.0f )
		{
			yield return null;
			life -= Time.realtimeSinceStartup - last;
			last = Time.realtimeSinceStartup;
		}
		
		m_panelMain.BringIn();
		
		m_InGameProc.ShowFeverUI();
		
		m_InGameProc.InitInGamePanelUI();

		Camera.main.enabled = true;
		
		// Balances the LockInput in OnShopHide.
		UIManager.instance.UnlockInput();
		
		// The second wait uses scaled Time.deltaTime, unlike the first, so its length follows
		// Time.timeScale before the sensor lock is released.
		life = 1.0f;
		while( life > 0.0f )
		{
			life -= Time.deltaTime;
			yield return null;
		}
		
		if ( D.L ) UnityEngine.Debug.Log ("UnLockSensorInput");
		UnLockSensorInput();
	}
	
	void OnShopHideInLanding()
	{
		// Only restores the camera and plays a sound; the equipment check happens later in
		// LandingAfterEquipChange.
		Camera.main.enabled = true;
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
	}
	
	public void LandingAfterEquipChange()
	{
		// Compares against the snapshot from GoShopInLanding or the latest earlier shop entry,
		// then restores the panel whether or not a reload ran.
		if ( m_nOldRodUID != UserInfo.Data.m_equipment.m_nRodUID ||
		    m_nOldReelUID != UserInfo.Data.m_equipment.m_nReelUID ||
		    m_nOldLureUID != UserInfo.Data.m_equipment.m_nLureUID ||
		    m_nOldLineUID != UserInfo.Data.m_equipment.m_nLineUID )
		{
			m_InGameProc.LoadRod( delegate ()
			{
				m_InGameProc.LoadReel();
				m_InGameProc.LoadLure( delegate ()
				{
					m_InGameProc.ChangeFishLine();
				});
			});
			EquipUtil.SetEquipInfo();
			UserInfo.SaveNow();
		}
		
		m_panelMain.BringIn();
		m_InGameProc.InitInGamePanelUI();
	}
	
	private void OnApplicationPause(bool isPause)
	{
		// Unity passes true when the app goes to the background; the resume call does nothing
		// here.
		if (!isPause)
			return;

		if ( PopupCameraManager.StackSize > 0 )
			return;
		
		// The pause popup opens on backgrounding only in fishing states from Ready up to, but not
		// including, Pause. It also requires that no popup is stacked.
		if ( (int)m_InGameProc.m_eFishingState < (int)FISHING_STATE.Ready
		    || m_InGameProc.m_eFishingState >= FISHING_STATE.Pause )
		{
			if ( D.L ) UnityEngine.Debug.LogWarning ("Skip ProcPauseEvent(). Current m_eFishingState = " + m_InGameProc.m_eFishingState);
			return;
		}
		
		// Calls ShowPauseCamera directly, so battle mode and the priority-popup checks in OnPause
		// are not applied on backgrounding.
		ShowPauseCamera();
	}

	private void OnShowExitBattle()
	{
		if ( m_popupBattleExit != null )
			return;

		// Pauses the procedure and hides the panel; hiding the popup for any reason runs
		// DelegatePauseContinue, which resumes.
		m_InGameProc.Pause();
		m_panelMain.Dismiss();

		m_popupBattleExit = PopupCamera.Instantiate();
		m_popupBattleExit.SetBlockDeviceInput(true);

		m_popupBattleExit.m_delegateHide = delegate(PopupCamera a)
		{
			DelegatePauseContinue();
		};

		m_popupBattleExit.m_delegateCommand = delegate(PopupCamera p, bool yes)
		{
			if ( yes == true )
			{
				// Confirming reports the battle as "fail". Loading and input lock stay up until
				// the reply arrives. On failure, the protocol error is shown and the scene stays;
				// on success, the retry count is reset, loading starts at 0, Time.timeScale
				// returns to 1 and the battle scene loads.
				FishingReqBattleReward req = new FishingReqBattleReward();
				req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();
				req.m_iCount = BattleInfo.Instance.GetRelayCnt();
				req.m_strAction = "fail";

				PluginManager.Instance.ShowLoading();
				UIManager.instance.LockInput();

				PhpManager.Instance.SendRequest( req, delegate (FishingResBattleReward res)
				{
					PluginManager.Instance.HideLoading();
					UIManager.instance.UnlockInput();

					if ( res.IsReturnFail == true )
					{
						if ( D.L ) UnityEngine.Debug.LogError ("FishingReqBattleReward fail, BattleInfo.ACTION_FAIL");
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}

					InGameInfo.ResetRetryCnt();

					LoadingCamera.BringIn( false );
					LoadingCamera.UpdateProgress( 0.0f );

					Time.timeScale = 1.0f;

					UnityScene.GoBattle();
				});
			}
			else
			{
				// Declining hides the popup, which triggers the resume path through
				// m_delegateHide.
				m_popupBattleExit.Hide();
			}
		};

		m_popupBattleExit.m_textTitle.LocalizedText = "#IngameWarning";
		m_popupBattleExit.m_textContents.LocalizedText = "#InGameBattleOutDesc";
		m_popupBattleExit.m_buttonYes.LocalizedText = "#IngameOutTitle";
		m_popupBattleExit.ShowForce();
	}

	private void OnPause()
	{
		DebugUtil.Log("OnPause");

		// Same state gate as OnApplicationPause, relying on FISHING_STATE enum order: only states
		// from Ready up to but not including Pause may pause.
		if ( m_InGameProc.m_eFishingState < FISHING_STATE.Ready
		    || m_InGameProc.m_eFishingState >= FISHING_STATE.Pause )
		{
			if ( D.L ) UnityEngine.Debug.LogWarning ("Skip OnPause(). Current m_eFishingState = " + m_InGameProc.m_eFishingState);
			return;
		}

		// In battle mode, pausing means offering to leave the battle instead of showing the pause
		// popup.
		if ( InGameInfo.IsBattleMode == true )
			OnShowExitBattle();
		else
		{
			if ( PopupPriorityManager.IsExistPopupAshleyStoreCamera() == true ||
				 PopupPriorityManager.IsExistPopupMissionCamera() == true )
			{
				if ( D.L ) UnityEngine.Debug.LogWarning( "Skip OnPause(). Because of exist high priority camera than InGamePauseCamera" );
				return;
			}

			ShowPauseCamera();
		}
	}

	private void ShowPauseCamera()
	{
		// Does nothing if no pause popup instance exists or it is already showing.
		if ( PopupInGamePauseCamera.Instance == null )
		{
			if ( D.L ) UnityEngine.Debug.LogError ("InGameSceneManager OnPause: PopupInGamePauseCamera.Instance == null");
			return;
		}
		
		if ( PopupInGamePauseCamera.Instance.IsShow() == false )
		{
			m_InGameProc.Pause();
			m_InGameProc.PauseInGameCastingUI();
			
			// Reads the lock count once and unlocks that many times, so all UI input locks are
			// cleared; a count of 3 gives three SafeUnlockInput calls.
			int iLockCount = UIManager.GetLockInputCount();
			for( int i = 0; i < iLockCount; ++i )
				UIManager.SafeUnlockInput();

			if ( D.L ) UnityEngine.Debug.Log ("UnlockInput all");
			
			PopupInGamePauseCamera.Instance.m_delegateHide = DelegatePauseContinue;
			PopupInGamePauseCamera.Instance.Show();
			
			m_panelMain.Dismiss();
			
			m_InGameFever.Show( false, 0.0f );
			m_InGameProc.m_uiInGamePanel.Reset();
		}
		else
			DebugUtil.LogWarning( "InGameSceneManager OnPause: Already show" );
	}
	
	void DelegatePauseContinue()
	{
		DebugUtil.Log("DelegatePauseContinue");

		StartCoroutine( DelegatePauseContinueAfter() );
	}
	
	IEnumerator DelegatePauseContinueAfter()
	{
		DebugUtil.Log("DelegatePauseContinueAfter");
		
		// The panel returns at once, but play resumes only after one second of real time; fever UI
		// and casting UI come back only outside battle mode.
		m_panelMain.BringIn();
		
		if ( InGameInfo.IsBattleMode == false )
		{
			m_InGameProc.ShowFeverUI();
		}

		float start = Time.realtimeSinceStartup;
		while( ( Time.realtimeSinceStartup - start ) < 1.0f )
		{
			yield return null;
		}
		
		m_InGameProc.Resume();
		if ( InGameInfo.IsBattleMode == false )
			m_InGameProc.ResumeInGameCastingUI();
	}

	/// <summary>
	/// A plain flag with no counting: one UnLockSensorInput clears any number of earlier locks.
	/// </summary>
	public void LockSensorInput()
	{
		m_bSensorInputLock = true;
	}
	
	public void UnLockSensorInput()
	{
		m_bSensorInputLock = false;
	}

	void ShowDefaultPopup(string strTitle, string strMsg)
	{
		// Only one default popup is allowed; either answer just hides it.
		if ( m_popup != null )
			return;

		m_popup = PopupCamera.Instantiate();
		m_popup.m_textTitle.LocalizedText = strTitle;
		m_popup.m_textContents.LocalizedText = strMsg;
		
		m_popup.m_delegateCommand = delegate (PopupCamera popup, bool yes)
		{
			popup.Hide();
		};
		
		m_popup.Show();
	}
	
	void OnGUI()
	{
	}
}
