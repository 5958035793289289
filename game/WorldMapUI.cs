/*
 * Runs a swipeable world map of eight pages: the first seven carry up to five location anchors
 * with level flags, and the eighth gets no locations. Init fills the per-location data
 * (SetAllMapLv, then SetUserMapPage), builds the page-index dots and the page panels, and starts
 * InitAfter, a coroutine that shows intro popups one after another. Each frame, Update reads touch
 * input, animates the current page's flags and calls the handler that m_eMapPageState selects from
 * a delegate table built in Start. Input only changes that state; the handlers slide every page
 * together and snap them to multiples of the page width. m_iCurrMapPage links it all: it picks the
 * flags that animate, the pages left active and the map ID built when a location is tapped.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMapUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. UpdateWorldMap uses it to reach the live map and does
	/// nothing while it is null.
	/// </summary>
	public static WorldMapUI	Instance = null;

	public UIButton				m_btnNextMap;
	public UIButton				m_btnPrevMap;
	public Transform			m_tmTipParent;
	/// <summary>
	/// InitAfter moves this to the bottom-left corner of the UI camera's view.
	/// </summary>
	public Transform			m_tmBtnMapInfo;	// 임시로 위치만 가질 버튼
	public SpriteText			m_textMapInfoTitle;
	public SpriteText			m_textMapName;
	public Camera				m_camUI;

	/// <summary>
	/// Resource names of the eight page prefabs under UI/WorldMapPanel, indexed by page. The first
	/// seven also name the page-index dots, and only those seven get locations.
	/// </summary>
	static string[]				m_strWorldMap = { "WorldMap1st", "WorldMap2nd", "WorldMap3rd", "WorldMap4th", "WorldMap5th", "WorldMap6th", "WorldMap7th", "WorldMapLast" };
	/// <summary>
	/// Child names of the location anchors on a page. RefreshWorldMap reads only the first four,
	/// indexed by location column.
	/// </summary>
	static string[]				m_strMapLocation = { "Loc01", "Loc02", "Loc03", "Loc04", "Loc05" };

	GameObject					m_objMapImage = null;
	Transform					m_tmThumbNailPos = null;
#region	// worldmap transform
	/// <summary>
	/// Seven page-index dots made in MakeWorldMapBasePanel. The current page's dot is drawn at full
	/// alpha and the rest at 0.45.
	/// </summary>
	Transform[]					m_tmSelMapPage = null;
	/// <summary>
	/// Current page, held within 0..6 by every move; page 7 is never current.
	/// </summary>
	int							m_iCurrMapPage = 0;
#endregion
#region
	#region	// lv flag
	/// <summary>
	/// Seven pages by four locations, filled by SetAllMapLv. Column 3 holds the next page's first
	/// required level, which bounds the third location's range.
	/// </summary>
	MAP_INFO[,]					m_MapInfo = new MAP_INFO[7, 4];
	/// <summary>
	/// These are structs held in an array, so every change is written through m_LvFlag[i, j] in
	/// place; copying an element into a local variable would change only the copy.
	/// </summary>
	LV_FLAG[,]					m_LvFlag = new LV_FLAG[7, 4];
	/// <summary>
	/// Set when a new level-1 location is shown to a player with little experience. WorldMapPopUp
	/// then moves the guide arrow into the popup, and WorldMapPopupHideAfter brings it back.
	/// </summary>
	bool						m_bGuideMode = false;
	#endregion
#endregion
#region
	#region	// drag info
	/// <summary>
	/// Becomes true on touch Began and false on release. Because UpdateInput skips input while a
	/// popup is stacked, a touch that began under a popup never sets it, so its later Moved and
	/// Ended phases are ignored.
	/// </summary>
	bool						m_bValidInput = false;
	/// <summary>
	/// Holds the clip flag of the last UpdateClipMap call. It is true after any snap, so the first
	/// move of a drag re-clips the pages once with neighbours shown; that call sets it back to
	/// false and stops the loop for the rest of the drag.
	/// </summary>
	bool						m_bMapClipped = false;
	PopupBuyCamera				m_popupLvLimit = null;
	PopupCamera					m_popupPreOpenMap = null;
	int							m_iSelMapLv = 0;
	string						m_strSelMapName = string.Empty;
	/// <summary>
	/// Horizontal pointer movement since the last frame, in pixels. UpdateMapPageDrag consumes it;
	/// input zeroes it to freeze the pages at the first and last edges.
	/// </summary>
	float						m_fDeltaX = 0.0f;
	/// <summary>
	/// Pointer x, in screen pixels, where the touch began. Release compares the current x against
	/// it to choose the next state.
	/// </summary>
	float						m_fDragOrgX = 0.0f;
	float						m_fDragPrevX = 0.0f;
	float						m_fDragCurrX = 0.0f;
	/// <summary>
	/// Page spacing in world units: the UI camera's view width plus 0.03. Page i sits at (i -
	/// current) times this width.
	/// </summary>
	float						m_fScreenWidth = 0.0f;
	/// <summary>
	/// World units per screen pixel, for example 20 world units over 1000 pixels gives 0.02, so a
	/// 50-pixel drag moves the pages by 1 unit.
	/// </summary>
	float						m_fWorldXPerPixel = 0.0f;
	/// <summary>
	/// Eight page roots, indexed like m_strWorldMap. A slot stays null if its prefab fails to load,
	/// and every loop checks the slot before use.
	/// </summary>
	Transform[]					m_tmWorldMap = null;
	/// <summary>
	/// Popup opened for a location. While it is set, a touch release does not change the page
	/// state.
	/// </summary>
	PopupWorldmapCamera			m_popupWorldMap = null;
	#endregion
	#region	// contest
	/// <summary>
	/// Contest component of the most recently refreshed page. TapMap04Button refreshes it when the
	/// contest popup hides.
	/// </summary>
	ContestLocation				m_objContestLoc = null;
	ContestLocation				m_objPracticeLoc = null;
	#endregion
	#region // dungeon
	/// <summary>
	/// Reassigned on each SetDungeonLocation that finds an anchor, so after MakeWorldMapChain it
	/// holds the last such page's dungeon; TapMap05Button uses it.
	/// </summary>
	DungeonLocation				m_scriptDungeonLoc = null;
	#endregion
#endregion

	/// <summary>
	/// Continuation type passed to ShowInappCashBonus so the next intro popup runs after the
	/// previous one closes.
	/// </summary>
	public delegate void DelegateFunc();

	#region World Map State
	MAP_PAGE_STATE				m_eMapPageState = MAP_PAGE_STATE.Ready;
	/// <summary>
	/// One handler per non-negative state, indexed by (int)state and filled in Start. Update
	/// indexes it directly, so the state must never be InvalidState when Update runs.
	/// </summary>
	MapPageFunc[]				m_delMapPageFunc = null;

	/// <summary>
	/// Ready is idle and Drag follows the finger. MoveLeft and MoveRight animate to the next or
	/// previous page, ReturnLeft and ReturnRight slide back to the current page, and MoveComplete
	/// refreshes the page UI and returns to Ready.
	/// </summary>
	enum MAP_PAGE_STATE
	{
		InvalidState = -1,
		Ready,
		Drag,
		MoveLeft,
		MoveRight,
		ReturnLeft,
		ReturnRight,
		MoveComplete
	}

	delegate void MapPageFunc();
	#endregion
	#region World Map Icon
	/// <summary>
	/// SetAllMapLv assigns only None, New or Complete. Complete is checked after New, so a
	/// completed fish book wins over the new mark.
	/// </summary>
	enum MAP_ICON_STATE
	{
		None,
		Locked,
		New,
		Complete
	}

	struct MAP_INFO
	{
		public int					m_iRequiredLv;
		public bool					m_bOpenedByTicket;
		public MAP_ICON_STATE		m_eIconState;
		public MapBonusEventInfo	m_Eventinfo;
	}
	#endregion
	#region	Level Flag
	/// <summary>
	/// RefreshWorldMap picks the state from the player's level. Below the location's required level
	/// the flag is OpenedByTicket or Locked; from that level up to the next location's level it is
	/// Normal; at or above the next level it is Low.
	/// </summary>
	enum FLAG_STATE
	{
		None,
		Locked,
		Low,
		Normal,
		OpenedByTicket
	}

	/// <summary>
	/// Animation state of one flag. The flag bobs between m_vOrgPos and m_vEndPos (1.5 units
	/// higher), and Normal flags also pulse in scale.
	/// </summary>
	struct LV_FLAG
	{
		public bool			m_bInit;
		public bool			m_bTicket;
		public FLAG_STATE	m_eFlagState;
		public int			m_iScaleCnt;
		public bool			m_bHide;
		public bool			m_bAniUp;
		public bool			m_bScaleUp;
		public float		m_fPosUpSpeed;
		public float		m_fPosDownSpeed;
		public Vector3		m_vOrgPos;
		public Vector3		m_vEndPos;
		public Transform	m_tmFlag;
	}
	#endregion

#region MonoBehaviour Functions

	/// <summary>
	/// Calls HideLoading once for each load the plugin reports, which clears every pending loading
	/// indicator before the map appears.
	/// </summary>
	void Awake()
	{
		Instance = this;

		int nLoadCnt = PluginManager.Instance.GetLoadingCount();
		for (int i = 0; i < nLoadCnt; i++)
			PluginManager.Instance.HideLoading();
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Start()
	{
		m_eMapPageState = MAP_PAGE_STATE.Ready;

		// Built here rather than in Init, so it exists before the first Update, which indexes the
		// table every frame.
		m_delMapPageFunc = new MapPageFunc[7];
		m_delMapPageFunc[(int)MAP_PAGE_STATE.Ready] = UpdateMapPageReady;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.Drag] = UpdateMapPageDrag;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.MoveLeft] = UpdateMapPageMoveLeft;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.MoveRight] = UpdateMapPageMoveRight;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.ReturnLeft] = UpdateMapPageReturnLeft;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.ReturnRight] = UpdateMapPageReturnRight;
		m_delMapPageFunc[(int)MAP_PAGE_STATE.MoveComplete] = UpdateMapPageMoveComplete;

		// Routes the top bar's back or pause action to TapBack, which returns to the main scene.
		TopbarV2UI.DelegatePause = TapBack;
		TopbarV2UI.Show(true);
		TopbarV2UI.ShowRightTop(true);
	}

	/// <summary>
	/// Runs the intro after Init in a fixed order: the guild battle intro, then the guild battle
	/// return screen, the new-map check, the helper description, and then the in-app bonus, holiday
	/// store and division notice chain. Each step waits on its callback flag before the next
	/// starts.
	/// </summary>
	IEnumerator InitAfter()
	{
		TopbarV2UI.DelegatePause = TapBack;

		Vector3	vPos = m_tmBtnMapInfo.localPosition;
		// Puts the button at the view's left edge. With an orthographic size of 160 and an aspect
		// of 1.5, x = -(160 * 1.5) - 12 = -252 and y = -160 + 40 = -120.
		vPos.x = -(m_camUI.orthographicSize * m_camUI.aspect) - 12.0f;
		vPos.y = -(m_camUI.orthographicSize) + 40.0f;
		m_tmBtnMapInfo.localPosition = vPos;

		m_textMapInfoTitle.Color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
		m_textMapInfoTitle.LocalizedText = "#LocationTitle";

		UpdateMapInfo();

		yield return new WaitForSeconds(0.3f);

		TopbarV2UI.Show(true);
		TopbarV2UI.ShowRightTop(true);

		if (LoadingCamera.IsShow == true)
		{
			LoadingCamera.UpdateProgress(1.0f);
		}

		bool bGuildBattleIntro = GuildInfo.Battle.IsIntro;

		bool bGuildBattleShow = false;

		// Shown when the intro flag is set or a previous battle result exists. Both callbacks
		// clear the flag, and the loop yields frames until one of them runs.
		if (bGuildBattleIntro || GuildBattleData.LastResultData != null)
		{
			bGuildBattleIntro = true;
			GuildInfo.Battle.ShowJust(() => { bGuildBattleIntro = false; },
									  () => bGuildBattleIntro = false);
			while (bGuildBattleIntro)
			{
				yield return null;
			}
		}

		// The flag is cleared before the show, so this screen appears once per trip from the main
		// scene.
		if (GuildBattleInfo.m_bMainToWorldmap == true)
		{
			bGuildBattleShow = true;

			GuildBattleInfo.m_bMainToWorldmap = false;

			GuildInfo.Battle.ShowJust(() => { bGuildBattleShow = false; }, null);
			while (bGuildBattleShow)
			{
				yield return null;
			}
		}

		MapInfo.Instance.CheckAndShowNewMap();

		//===========================================================
		// just show
		//===========================================================
		bool bWaitNamedHelper = true;
		bool bActiveFromNamedHelper = false;
		// The popup chain below runs only when the helper reports bActive as true. Otherwise the
		// in-app popup is marked as already opened, so ShowInappCashBonus skips it later.
		NamedHelper.ShowWorldMapDesc((bool bActive) =>
		{
			bWaitNamedHelper = false;
			bActiveFromNamedHelper = bActive;
		});

		while (bWaitNamedHelper)
		{
			yield return null;
		}

		if (bActiveFromNamedHelper)
		{
			ShowInappCashBonus(() =>
			{
				if(HolidayStoreData.IsActive() && !PopupHolidayStoreCamera.m_bFirstOpen)
				{
					string strFirstEnter = UserInfo.GetFirstEnter("PopupHolidayStoreCamera");
					bool bShow = true;

					// A stored first-enter date suppresses the holiday popup for that day. A date
					// of today gives TotalDays = 0 and no popup, a date from yesterday gives 1 and
					// shows it, and no stored date always shows it.
					if (strFirstEnter != null && strFirstEnter != string.Empty)
					{
						DateTime dtSubscription = Convert.ToDateTime(strFirstEnter);
						TimeSpan tsDaySub = DateTime.Today.Subtract(dtSubscription);
						bShow = (tsDaySub.TotalDays > 0) ? true : false;
					}

					if (bShow)
					{
						PopupHolidayStoreCamera holidayPopup = PopupHolidayStoreCamera.Instantiate();
                        

						// Ticking the box stores today's date, which hides the popup until
						// tomorrow. Unticking stores an empty string, so the popup shows next
						// time; the value is saved at once.
						holidayPopup.m_delegateCheckBox = (PopupHolidayStoreCamera popup, bool isCheck) =>
						{
							if (isCheck)
							{
								UserInfo.Instance.AppendEvent("PopupHolidayStoreCamera", DateTime.Today.ToString());
							}
							else
							{
								UserInfo.Instance.AppendEvent("PopupHolidayStoreCamera", string.Empty);
							}

							UserInfo.SaveNow();
						};

						// The division notice runs only after this popup hides, which keeps the
						// popups one after another.
						holidayPopup.m_delHide = () =>
						{
							WorldMapBottomUI.Instance.UpdateNewMark();
							ShowNoticeDivisionAutoApply();
						};

						holidayPopup.Show();
					}
					else
					{
						ShowNoticeDivisionAutoApply();
					}
				}
				else
				{
					ShowNoticeDivisionAutoApply();
				}

			});
		}
		else
		{
			PopupInAppCashCamera.m_bFirstOpen = true;
		}

		// Hides every page except the current one once the intro chain has been started.
		for (int i = 0; i <= 7; i++)
		{
			UpdateClipMap(i, true);
		}
	}

	/// <summary>
	/// Shows a single-button notice when the division auto-apply notice is pending. SaveAutoApply
	/// runs whether or not the notice was shown.
	/// </summary>
	private void ShowNoticeDivisionAutoApply()
	{
		if (UserInfo.Division.IsNoticeAutoApply())
		{
			// Locks input for half a second before the notice appears.
			PluginManager.LockInputTimer(0.5f);
			PopupCamera popup = PopupCamera.Instantiate();

			popup.m_delegateHide = (PopupCamera self) => { };

			popup.m_delegateCommand = (PopupCamera popup2, bool yes) =>
			{
				popup2.Hide();
				UserInfo.Division.Show();
			};

			// Only the Yes button stays visible; pressing it hides the notice and opens the
			// division screen.
			popup.m_buttonNo.gameObject.SetActive(false);
			popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
			popup.m_buttonYes.LocalizedText = "#Error_Done";
			popup.m_textContents.LocalizedText = "#NOTICE_AUTOAPPLY_CANCEL";
			popup.Show();
		}

		UserInfo.Division.SaveAutoApply();
	}

	/// <summary>
	/// Shows the in-app cash bonus popup once per day while the event runs, then calls func. func
	/// runs at once when there is no event, the popup was already opened, or the date check says
	/// no; otherwise it runs from the popup's close delegate.
	/// </summary>
	private void ShowInappCashBonus(DelegateFunc func)
	{
		if (InappCashBonusInfo.IsEvent() && !PopupInAppCashCamera.m_bFirstOpen)
		{
			DailyStoreInfo dsInfo = DailyStoreData.GetCurrentDailStoreData();
			string strFirstEnter = UserInfo.GetFirstEnter("PopupInAppCashCamera");
			bool bShow = true;

			// Same daily rule as the holiday popup: a first-enter date of today hides the popup
			// until the next day.
			if (strFirstEnter != null && strFirstEnter != string.Empty)
			{
				DateTime dtSubscription = Convert.ToDateTime(strFirstEnter);
				TimeSpan tsDaySub = DateTime.Today.Subtract(dtSubscription);
				bShow = (tsDaySub.TotalDays > 0) ? true : false;
			}

			if (bShow)
			{
				PopupInAppCashCamera popup = PopupInAppCashCamera.Instantiate();
				if (popup != null)
				{
					popup.Init();

					popup.m_delegateClose = () =>
					{
						WorldMapBottomUI.Instance.UpdateNewMark();
						func();
					};
					popup.ShowEventType();
				}
			}
			else
			{
				func();
			}
		}
		else
		{
			func();
		}
	}

	void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// Tooltip key from the 1-based page number; page 0 gives "M_0001_Desc".
		string strTip = string.Format("M_{0:0000}_Desc", m_iCurrMapPage + 1);
		GParticleCamera.ShowToolTip(strTip, m_tmTipParent, TextAnchor.LowerRight);
	}

	/// <summary>
	/// Page index 2 gives the key "M_0003_Name".
	/// </summary>
	void UpdateMapInfo()
	{
		// 월드맵 타이틀
		string strMapTitle = string.Format("M_{0:0000}_Name", m_iCurrMapPage + 1);
		m_textMapName.LocalizedText = strMapTitle;
	}

	/// <summary>
	/// Input runs first so that a state set by a release is handled in the same frame by the page
	/// handler below.
	/// </summary>
	void Update()
	{
		UpdateInput();
		UpdateLvFlag();
		PopupPriorityManager.Update();
		DungeonInfo.UpdateUIState();

		m_delMapPageFunc[(int)m_eMapPageState]();
	}
#endregion

#region Update
	void UpdateInput()
	{
		// While any popup is stacked, touches are ignored, so dragging on a popup cannot move the
		// pages beneath it.
		if (0 < PopupCameraManager.StackSize)
			return;

		UpdateDeviceInput();
	}

	/// <summary>
	/// Mouse version of UpdateDeviceInput using button 0, with the same thresholds and state
	/// changes.
	/// </summary>
	void UpdateEditorInput()
	{
		if (Input.GetMouseButtonDown(0))
		{
			m_bValidInput = true;
			m_fDragOrgX = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton(0))
		{
			if (false == m_bValidInput)
				return;

			if (m_bMapClipped == true)
			{
				for (int i = 0; i < 8; i++)
				{
					UpdateClipMap(i);
				}
			}

			m_fDragCurrX = Input.mousePosition.x;
			switch (m_eMapPageState)
			{
				case MAP_PAGE_STATE.Ready:
				{
					float fDistanceX = m_fDragCurrX - m_fDragOrgX;
					if (fDistanceX > 0.1f || fDistanceX < -0.1f)
					{
						m_fDeltaX = 0;
						m_fDragPrevX = m_fDragCurrX;
						m_eMapPageState = MAP_PAGE_STATE.Drag;
					}
				}
				break;
				case MAP_PAGE_STATE.Drag:
				{
					m_fDeltaX = m_fDragCurrX - m_fDragPrevX;
					if (0 == m_iCurrMapPage)
					{
						float fDragMinusX = m_fDragOrgX - m_fDragCurrX;
						if (fDragMinusX < 0)
						{
							m_fDeltaX = 0;
						}
					}
					else if (m_iCurrMapPage >= 6)
					{
						float fDragPlsX = m_fDragOrgX - m_fDragCurrX;
						if (fDragPlsX > Screen.width * 0.4f)
						{
							m_fDeltaX = 0;
						}
					}

					m_fDragPrevX = m_fDragCurrX;
				}
				break;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if (m_popupWorldMap != null)
				return;

			if (false == m_bValidInput)
				return;

			m_fDragCurrX = Input.mousePosition.x;
			float fDragPlsX = m_fDragCurrX - m_fDragOrgX;
			if (MAP_PAGE_STATE.Ready == m_eMapPageState || MAP_PAGE_STATE.Drag == m_eMapPageState)
			{
				if (fDragPlsX > 0)
				{
					if (fDragPlsX > Screen.width * 0.15f)
					{
						if (0 == m_iCurrMapPage)
						{
							m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
						}
						else
						{
							m_eMapPageState = MAP_PAGE_STATE.MoveRight;
							SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
						}
					}
					else
					{
						m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
					}
				}
				else if (fDragPlsX < Screen.width * (-0.15f))
				{
					if (m_iCurrMapPage >= 6)
					{
						m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
					}
					else
					{
						m_eMapPageState = MAP_PAGE_STATE.MoveLeft;
						SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
					}
				}
				else
				{
					m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
				}
			}

			m_bValidInput = false;
		}
	}

	/// <summary>
	/// Reads only the first touch. Began records the origin, Moved drives dragging, Ended chooses a
	/// move or return, and any other phase resets the state to Ready.
	/// </summary>
	void UpdateDeviceInput()
	{
		if (0 >= Input.touchCount)
			return;

		switch (Input.GetTouch(0).phase)
		{
		case TouchPhase.Began:
			{
				m_bValidInput = true;
				m_fDragOrgX = Input.GetTouch(0).position.x;
			}
			break;
		case TouchPhase.Moved:
			{
				if (false == m_bValidInput)
					return;

				// Shows the current page and its neighbours before the pages start sliding, so the
				// page coming into view is active.
				if (m_bMapClipped == true)
				{
					for (int i = 0; i < 8; i++)
					{
						UpdateClipMap(i);
					}
				}

				m_fDragCurrX = Input.GetTouch(0).position.x;
				switch (m_eMapPageState)
				{
					case MAP_PAGE_STATE.Ready:
					{
						float fDistanceX = m_fDragCurrX - m_fDragOrgX;
						// Any movement beyond 0.1 pixel from the origin starts Drag, and the
						// previous x is primed so the first delta is zero.
						if (fDistanceX > 0.1f || fDistanceX < -0.1f)
						{
							m_fDeltaX = 0;
							m_fDragPrevX = m_fDragCurrX;
							m_eMapPageState = MAP_PAGE_STATE.Drag;
						}
					}
					break;
					case MAP_PAGE_STATE.Drag:
					{
						// On page 0 a drag to the right of the origin is frozen so the first page
						// cannot be pulled right. On page 6 a leftward drag stops once it passes
						// 40% of the width, which is 400 pixels on a 1000-pixel screen.
						m_fDeltaX = m_fDragCurrX - m_fDragPrevX;
						if (0 == m_iCurrMapPage)
						{
							float fDragMinusX = m_fDragOrgX - m_fDragCurrX;
							if (fDragMinusX < 0)
							{
								m_fDeltaX = 0;
							}
						}
						else if (m_iCurrMapPage >= 6)
						{
							float fDragPlsX = m_fDragOrgX - m_fDragCurrX;
							if (fDragPlsX > Screen.width * 0.4f)
							{
								m_fDeltaX = 0;
							}
						}

						m_fDragPrevX = m_fDragCurrX;
					}
					break;
				}
			}
			break;
		case TouchPhase.Ended:
			{
				if (m_popupWorldMap != null)
					return;

				if (false == m_bValidInput)
					return;

				m_fDragCurrX = Input.GetTouch(0).position.x;
				float fDragPlsX = m_fDragCurrX - m_fDragOrgX;
				// On a 1000-pixel screen a release at +200 goes to the previous page (MoveRight)
				// unless on page 0, and -200 goes to the next page (MoveLeft) unless on page 6.
				// Any drag within 150 pixels slides back: a right drag returns through ReturnLeft,
				// and a left drag or no drag through ReturnRight.
				if (MAP_PAGE_STATE.Ready == m_eMapPageState || MAP_PAGE_STATE.Drag == m_eMapPageState)
				{
					if (fDragPlsX > 0)
					{
						if (fDragPlsX > Screen.width * 0.15f)
						{
							if (0 == m_iCurrMapPage)
							{
								m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
							}
							else
							{
								m_eMapPageState = MAP_PAGE_STATE.MoveRight;
								SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
							}
						}
						else
						{
							m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
						}
					}
					else if (fDragPlsX < Screen.width * (-0.15f))
					{
						if (m_iCurrMapPage >= 6)
						{
							m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
						}
						else
						{
							m_eMapPageState = MAP_PAGE_STATE.MoveLeft;
							SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
						}
					}
					else
					{
						m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
					}
				}

				m_bValidInput = false;
			}
			break;
		// Stationary and Canceled both land here. A finger held still therefore drops to Ready,
		// and its next movement past 0.1 pixel from the origin re-enters Drag.
		default:
			{
				m_eMapPageState = MAP_PAGE_STATE.Ready;
			}
			break;
		}
	}

	/// <summary>
	/// Animates only the current page's flags; hidden and Locked flags stay still.
	/// </summary>
	void UpdateLvFlag()
	{
		int i = m_iCurrMapPage;
		int j = 0;

		for (j = 0; j < 4; j++)
		{
			if (m_LvFlag[i, j].m_bHide == true)
				continue;

			switch (m_LvFlag[i, j].m_eFlagState)
			{
			case FLAG_STATE.Locked:
				break;
			case FLAG_STATE.OpenedByTicket:
			case FLAG_STATE.Low:
				TranslateFlag(i, j, m_LvFlag[i, j].m_fPosUpSpeed, m_LvFlag[i, j].m_fPosDownSpeed);
				break;
			// A Normal flag rises first (m_bAniUp starts true), pulses in scale twice at the top,
			// falls, resets its pulse count at the bottom and rises again.
			case FLAG_STATE.Normal:
				if (m_LvFlag[i, j].m_bAniUp == false)
				{
					if (m_LvFlag[i, j].m_iScaleCnt < 2)
					{
						ScaleFlag(i, j, 0.5f);
					}
					else
					{
						TranslateFlag(i, j, 3.0f, 3.0f);
						if (m_LvFlag[i, j].m_bAniUp == true)
							m_LvFlag[i, j].m_iScaleCnt = 0;
					}
				}
				else
				{
					TranslateFlag(i, j, 3.0f, 3.0f);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Moves the flag by speed times frame time, in local units per second. Past the top it clamps
	/// and turns down; below the start it clamps and turns up. At 1.5 units per second the 1.5-unit
	/// rise takes one second.
	/// </summary>
	void TranslateFlag(int i, int j, float fSpeedUp, float fSpeedDown)
	{
		Vector3	vPos = m_LvFlag[i, j].m_tmFlag.localPosition;
		if (m_LvFlag[i, j].m_bAniUp == true)
		{
			vPos.y += Time.deltaTime * fSpeedUp;
		}
		else
		{
			vPos.y -= Time.deltaTime * fSpeedDown;
		}

		if (vPos.y > m_LvFlag[i, j].m_vEndPos.y)
		{
			m_LvFlag[i, j].m_bAniUp = false;
			vPos = m_LvFlag[i, j].m_vEndPos;
		}
		else if (vPos.y < m_LvFlag[i, j].m_vOrgPos.y)
		{
			m_LvFlag[i, j].m_bAniUp = true;
			vPos = m_LvFlag[i, j].m_vOrgPos;
		}

		m_LvFlag[i, j].m_tmFlag.localPosition = vPos;
	}

	/// <summary>
	/// Pulses the scale between 1.0 and 1.05. At a speed of 0.5 each half takes 0.1 seconds. Each
	/// return to 1.0 counts one pulse, which UpdateLvFlag reads to end the pulsing.
	/// </summary>
	void ScaleFlag(int i, int j, float fSpeed)
	{
		Vector3 vScale = m_LvFlag[i, j].m_tmFlag.localScale;
		if (m_LvFlag[i, j].m_bScaleUp == true)
		{
			vScale += Vector3.one * (Time.deltaTime * fSpeed);
		}
		else
		{
			vScale -= Vector3.one * (Time.deltaTime * fSpeed);
		}

		if (vScale.x > 1.05f)
		{
			m_LvFlag[i, j].m_bScaleUp = false;
			vScale = new Vector3(1.05f, 1.05f, 1.0f);
		}
		else if (vScale.x < 1.0f)
		{
			m_LvFlag[i, j].m_iScaleCnt++;
			m_LvFlag[i, j].m_bScaleUp = true;
			vScale = Vector3.one;
		}

		m_LvFlag[i, j].m_tmFlag.localScale = vScale;
	}

	void UpdateMapPageReady()
	{
		//do nothing
	}

	/// <summary>
	/// Moves every loaded page by the frame's drag delta in world units. If the current page ends
	/// up more than one page width away, all pages snap back to their slots and the state switches
	/// to a return so the drag cannot run past a page.
	/// </summary>
	void UpdateMapPageDrag()
	{
		for (int i = 0; i < 8; i++)
		{
			if (m_tmWorldMap[i] == true)
			{
				m_tmWorldMap[i].Translate(m_fWorldXPerPixel * m_fDeltaX, 0, 0);
			}
		}

		Vector3 vDeltaPos = m_tmWorldMap[m_iCurrMapPage].position;
		if (vDeltaPos.x > m_fScreenWidth)
		{
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);

			m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
			m_fDeltaX = 0;
		}
		else if (vDeltaPos.x < -m_fScreenWidth)
		{
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);

			m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
			m_fDeltaX = 0;
		}
	}

	/// <summary>
	/// Slides all pages left until the current page is a full width off-screen to the left, then
	/// advances the index (held at 6), snaps the pages into their slots and lets MoveComplete
	/// refresh the UI.
	/// </summary>
	void UpdateMapPageMoveLeft()
	{
		// 다음 맵으로 이동
		MoveMapPage(-410.0f);
		if (m_tmWorldMap[m_iCurrMapPage].position.x < -m_fScreenWidth)
		{
			    m_iCurrMapPage++;
                GuideObject.Instance.SetTempParent();

			if (m_iCurrMapPage >= 7)
			{
				m_iCurrMapPage = 6;
			}
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);
			m_eMapPageState = MAP_PAGE_STATE.MoveComplete;
		}
	}

	void UpdateMapPageMoveRight()
	{
		// 이전 맵으로 이동
		MoveMapPage(410.0f);
		// The 0.01 tolerance lets the float position count as having reached a full width.
		if (m_tmWorldMap[m_iCurrMapPage].position.x > (m_fScreenWidth - 0.01f))
		{
			m_iCurrMapPage--;

			if (m_iCurrMapPage < 0)
			{
				m_iCurrMapPage = 0;
			}
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);
			m_eMapPageState = MAP_PAGE_STATE.MoveComplete;
		}
	}

	void UpdateMapPageReturnLeft()
	{
		// 왼쪽 맵이 드래그 중이다가 손 뗌
		MoveMapPage(-310.0f);
		// Slides left until the current page is back at x below 0.01, then snaps every page
		// exactly into place and accepts input again.
		if (m_tmWorldMap[m_iCurrMapPage].position.x < (0.01f))
		{
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);

			m_eMapPageState = MAP_PAGE_STATE.Ready;
		}
	}

	void UpdateMapPageReturnRight()
	{
		// 오른쪽 맵이 드래그 중이다가 손 뗌
		MoveMapPage(310.0f);

		if (m_tmWorldMap[m_iCurrMapPage].position.x > (-0.01f))
		{
			ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);
			m_eMapPageState = MAP_PAGE_STATE.Ready;
		}
	}

	/// <summary>
	/// Also called directly by the next and previous buttons: it highlights the current dot and
	/// updates the page title.
	/// </summary>
	void UpdateMapPageMoveComplete()
	{
		ActiveCurrentMapPageIndex();
		UpdateMapInfo();
		m_eMapPageState = MAP_PAGE_STATE.Ready;
	}

	/// <summary>
	/// Translates every loaded page by speed times frame time; a negative speed moves left.
	/// </summary>
	void MoveMapPage(float fConstDist)
	{
		// 설정된 방향으로 맵 아이템들을 움직임
		for (int i = 0; i < 8; i++)
		{
			if (m_tmWorldMap[i] == true)
			{
				m_tmWorldMap[i].Translate(Time.deltaTime * fConstDist, 0, 0);
			}
		}
	}

	/// <summary>
	/// Places page i at fStartDist + width * i. With fStartDist = -current * width, the current
	/// page lands at x = 0; for page 2 and a width of 20, page 0 sits at -40 and page 3 at 20. Each
	/// page is then clipped so only the current one stays active.
	/// </summary>
	void ClampMapPage(float fStartDist)
	{
		Vector3 vDeltaPos = Vector2.zero;

		for (int i = 0; i < 8; i++)
		{
			if (m_tmWorldMap[i] == true)
			{
				vDeltaPos = m_tmWorldMap[i].position;
				vDeltaPos.x = fStartDist + m_fScreenWidth * i;
				m_tmWorldMap[i].position = vDeltaPos;
				UpdateClipMap(i, true);
			}
		}
	}

	/// <summary>
	/// Out-of-range indexes and empty slots are ignored. With clip true only the current page stays
	/// active; with clip false the current page and the pages either side stay active, so a drag
	/// shows its neighbours.
	/// </summary>
	void UpdateClipMap(int nIndex, bool clip = false)
	{
		if (m_tmWorldMap.Length <= nIndex || nIndex < 0)
			return;

		if (m_tmWorldMap[nIndex] == null)
			return;

		m_bMapClipped = clip;

		if (clip == true)
		{
			// 드래그중이지 않을 경우, 현재 페이지를 제외한 모든 페이지를 비활성화
			if (nIndex == m_iCurrMapPage)
			{
				if (false == m_tmWorldMap[nIndex].gameObject.activeInHierarchy)
					m_tmWorldMap[nIndex].gameObject.SetActive(true);
			}
			else
			{
				if (true == m_tmWorldMap[nIndex].gameObject.activeInHierarchy)
					m_tmWorldMap[nIndex].gameObject.SetActive(false);
			}
		}
		else
		{
			// 드래그 중일 경우, 현재 페이지와 인접한 페이지만 활성화
			if (nIndex == m_iCurrMapPage || nIndex == m_iCurrMapPage - 1 || nIndex == m_iCurrMapPage + 1)
			{
				if (false == m_tmWorldMap[nIndex].gameObject.activeInHierarchy)
					m_tmWorldMap[nIndex].gameObject.SetActive(true);
			}
			else
			{
				if (true == m_tmWorldMap[nIndex].gameObject.activeInHierarchy)
					m_tmWorldMap[nIndex].gameObject.SetActive(false);
			}
		}
	}
#endregion
	/// <summary>
	/// Order matters here. The page array must exist before MakeWorldMapChain, SetAllMapLv must
	/// fill the required levels before SetUserMapPage and RefreshWorldMap read them, and
	/// SetUserMapPage must pick the page before pages are positioned around it.
	/// </summary>
	public void Init()
	{
		m_iCurrMapPage = 0;
		m_bValidInput = false;

		m_tmWorldMap = new Transform[8];

		Vector2 vSize = Vector2.zero;
		UnityUtil.GetResolutionWorldSpace(m_camUI, out vSize);
		m_fScreenWidth = vSize.x + 0.03f;

		m_fWorldXPerPixel = m_fScreenWidth / Screen.width;
		m_bGuideMode = false;
		GuideObject.Instance.Init();

		SetAllMapLv();
		SetUserMapPage();
		MakeWorldMapBasePanel(vSize);
		MakeWorldMapChain();
		DungeonInfo.Reset();

		// MAP BGM으로 변경
		SoundManager.Instance.PlayBGM();

		//라이브 이벤트 언어변경
		LiveMercuryEventInfo.SetCurrLanguageEvent();

		// Records this scene as the last map the player left.
		MapInfo.m_strLastLeaveMapID = "WorldMapScene";

		StartCoroutine(InitAfter());
	}

	/// <summary>
	/// Map IDs use 1-based page and location numbers, so page 2 location 3 is "M_0003_04". A map
	/// missing from the game data gets a required level of 0, so the level check never blocks it.
	/// </summary>
	void SetAllMapLv()
	{
		int i = 0;
		for (i = 0; i < 7; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				string strMapID = string.Format("M_{0:0000}_{1:00}", i + 1, j + 1);

				MapData map = GameData.GetMap(strMapID);
				if (map != null)
					m_MapInfo[i, j].m_iRequiredLv = map.m_iRequiresLevel;
				else
					m_MapInfo[i, j].m_iRequiredLv = 0;

				// new icon setting
				m_MapInfo[i, j].m_eIconState = MAP_ICON_STATE.None;
				if (UserInfo.Instance.IsNewMap(strMapID) == true)
				{
					m_MapInfo[i, j].m_eIconState = MAP_ICON_STATE.New;
				}

				m_MapInfo[i, j].m_bOpenedByTicket = MapInfo.HasTicket(strMapID);

				// complete icon setting
				FishBookDataParam fishBookParam = FishBookInfo.Instance.GetDataParam(strMapID);
				if (fishBookParam != null)
				{
					bool bComplete = FishBookInfo.Instance.IsComplete(fishBookParam.m_strMainBookID);
					if (bComplete == true)
					{
						m_MapInfo[i, j].m_eIconState = MAP_ICON_STATE.Complete;
					}
				}

				MapBonusEventInfo eventinfo = null;
				if (MapBonusEventInfo.InstanceList.ContainsKey(strMapID))
				{
					eventinfo = MapBonusEventInfo.InstanceList[strMapID];
				}

				m_MapInfo[i, j].m_Eventinfo = eventinfo;
			}
		}

		// Copies each next page's first level into column 3 so RefreshWorldMap can compare the
		// third location against it. The last page has no next page, so its column 3 gets 100000,
		// which keeps its third location from ever reaching Low.
		for (i = 0; i < 6; i++)
		{
			m_MapInfo[i, 3].m_iRequiredLv = m_MapInfo[i + 1, 0].m_iRequiredLv;
		}

		// 마지막 맵 4 레벨제한 숨김
		m_MapInfo[6, 3].m_iRequiredLv = 100000;
	}

	/// <summary>
	/// With no saved selection (a negative page), scans pages 0..6 and their first three locations,
	/// keeping the last one whose required level the player meets, which is the furthest reachable
	/// location. If none qualifies, nothing is assigned and the map ID is still built from the
	/// unchanged saved selection.
	/// </summary>
	void SetUserMapPage()
	{
		if (WorldMapData.nSelMapPage < 0)
		{
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (UserInfo.Data.m_iLevel >= m_MapInfo[i, j].m_iRequiredLv)
					{
						m_iCurrMapPage = i;
						WorldMapData.nSelMapPage  = i;
						WorldMapData.nSelLocIndex = j;
					}
				}
			}

			MapInfo.m_strMapID = string.Format("M_{0:0000}_{1:00}", WorldMapData.nSelMapPage + 1, WorldMapData.nSelLocIndex + 1);
		}
		else
		{
			m_iCurrMapPage = WorldMapData.nSelMapPage;
		}
	}

	void MakeWorldMapBasePanel(Vector2 vSize)
	{
		Transform ui = null;
		GameObject objBasePanel = GameObject.FindWithTag("WorldMapBasePanel");
		Transform tmBasePanel = objBasePanel.transform;
		Vector3 vPos = Vector3.zero;

		// 하단 아이콘 배경 위치 조정
		if (UnityUtil.GetChild(tmBasePanel, "IconBG", out ui))
		{
			// Pins the bottom icon background and the icons to fixed fractions above the screen
			// bottom, so they follow the resolution.
			vPos = ui.position;
			vPos.y = UnityUtil.GetWorldPosY(m_camUI, UnityUtil.ScrAnchorBottom, 0.01f);
			ui.position = vPos;
		}

		// 하단 아이콘 위치 조정
		string[] strChildren = { "QuestBtn", "GachaBtn", "AquaBtn", "StoreBtn" };
		for (int i = 0; i < 4; i++)
		{
			if (UnityUtil.GetChild(tmBasePanel, strChildren[i], out ui))
			{
				vPos = ui.position;
				vPos.y = UnityUtil.GetWorldPosY(m_camUI, UnityUtil.ScrAnchorBottom, 0.1f);
				ui.position = vPos;
			}
		}

		// 이미지 패널 아이템 초기화
		m_tmSelMapPage = new Transform[7];
		Transform tmImagePanel = null;
		UnityUtil.GetChild(tmBasePanel, "Panel", out tmImagePanel);
		// The seven dots are spaced 7 local units apart from -21, so they span -21..21 with page 3
		// at the centre.
		float fInitPosX = -21.0f;

		for (int i = 0; i < 7; i++)
		{
			GameObject objMapPage = Instantiate(Resources.Load("UI/WorldMapPanel/MapPage")) as GameObject;
			objMapPage.name = m_strWorldMap[i];
			m_tmSelMapPage[i] = objMapPage.transform;
			m_tmSelMapPage[i].parent = tmImagePanel;
			m_tmSelMapPage[i].localPosition = new Vector3(fInitPosX + i * 7, -60.0f, 0.0f);
			vPos = m_tmSelMapPage[i].position;
			vPos.y = UnityUtil.GetWorldPosY(m_camUI, UnityUtil.ScrAnchorBottom, 0.2f);
			m_tmSelMapPage[i].position = vPos;
			UnityUtil.SetSpriteAlphaRecursive(m_tmSelMapPage[i], 0.45f);
		}

		ActiveCurrentMapPageIndex();
	}

	/// <summary>
	/// Highlights the current page's dot and dims the previous button on page 0 and the next button
	/// on page 6, matching the range that input and the buttons allow.
	/// </summary>
	void ActiveCurrentMapPageIndex()
	{
		for (int i = 0; i < 7; i++)
		{
			if (m_tmSelMapPage[i] == null)
			{
				if (D.L)
				{
					Debug.LogError("NullException. m_tmSelMapPage[" + i + "]");
				}
			}
			else
			{
				if (i == m_iCurrMapPage)
				{
					UnityUtil.SetSpriteAlphaRecursive(m_tmSelMapPage[i], 1.0f);
				}
				else
				{
					UnityUtil.SetSpriteAlphaRecursive(m_tmSelMapPage[i], 0.45f);
				}
			}
		}

		if (m_iCurrMapPage == 0)
			UnityUtil.ChangeButtonAlpha(m_btnPrevMap, 0.45f);
		else
			UnityUtil.ChangeButtonAlpha(m_btnPrevMap, 1.0f);

		if (m_iCurrMapPage >= 6)
			UnityUtil.ChangeButtonAlpha(m_btnNextMap, 0.45f);
		else
			UnityUtil.ChangeButtonAlpha(m_btnNextMap, 1.0f);

		UnityUtil.SetLayerRecursively(m_btnNextMap, UnityLayer.Show_NoInput);
		UnityUtil.SetLayerRecursively(m_btnPrevMap, UnityLayer.Show_NoInput);
	}

	/// <summary>
	/// Marks every flag hidden; InitLvFlag unhides a slot only on the first call for that slot,
	/// because of its m_bInit guard.
	/// </summary>
	void ResetLvFlag()
	{
		for (int i = 0; i < 7; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				m_LvFlag[i, j].m_bHide = true;
			}
		}
	}

	/// <summary>
	/// Runs once per slot. Random up and down speeds keep neighbouring flags out of step, and the
	/// top of the bob is 1.5 local units above the anchor's starting position.
	/// </summary>
	void InitLvFlag(int i, int j, Transform tmFlag)
	{
		if (m_LvFlag[i, j].m_bInit == true)
			return;

		m_LvFlag[i, j].m_bInit = true;
		m_LvFlag[i, j].m_eFlagState = FLAG_STATE.None;
		m_LvFlag[i, j].m_bTicket = false;
		m_LvFlag[i, j].m_iScaleCnt = 0;
		m_LvFlag[i, j].m_bHide = false;
		m_LvFlag[i, j].m_bAniUp = true;
		m_LvFlag[i, j].m_bScaleUp = true;
		m_LvFlag[i, j].m_fPosUpSpeed = UnityEngine.Random.Range(1.3f, 1.7f);
		m_LvFlag[i, j].m_fPosDownSpeed = UnityEngine.Random.Range(2.3f, 2.7f);
		m_LvFlag[i, j].m_tmFlag = tmFlag;
		m_LvFlag[i, j].m_vOrgPos = tmFlag.localPosition;
		Vector3 vEndPos = m_LvFlag[i, j].m_vOrgPos;
		vEndPos.y += 1.5f;
		m_LvFlag[i, j].m_vEndPos = vEndPos;
	}

	/// <summary>
	/// Creates all eight pages, parents them under the WorldMapUI root and offsets each by width *
	/// (page - current) so the current page is centred. A page whose prefab fails to load is
	/// skipped and its slot stays null. Only pages 0..6 get the practice, contest and dungeon
	/// locations and flag refresh, and force-touch wiring runs after all pages exist.
	/// </summary>
	void MakeWorldMapChain()
	{
		int nPageIndex = 0;
		string strText = string.Empty;
		Vector3 vPos = Vector3.zero;
		GameObject objInsPage;
		GameObject objRoot = GameObject.FindWithTag("WorldMapUI");
		GameObject objUI;
		Transform ui;
		Transform tmParentRoot = objRoot.transform;

		ResetLvFlag();

		GuideObject.Instance.ActiveArrow(false);
		for (int i = 0; i <= 7; i++)
		{
			nPageIndex = m_iCurrMapPage - 1 + i;
			if (i < 0 || i > 7)
				continue;

			// Any page already in the slot is destroyed first, so a rebuild does not leave two
			// copies.
			if (m_tmWorldMap[i] == true)
			{
				Destroy(m_tmWorldMap[i].gameObject);
			}

			strText = "UI/WorldMapPanel/" + m_strWorldMap[i];
			UnityEngine.Object objList = Resources.Load(strText);
			if (objList == null)
			{
				if (D.L)
				{
					Debug.LogError("Resources.Load fail. strName = " + strText);
				}
				continue;
			}

			objInsPage = Instantiate(Resources.Load(strText)) as GameObject;
			if (objInsPage == null)
			{
				if (D.L)
				{
					Debug.LogError("Object.Instantiate fail. strName = " + strText);
				}
				continue;
			}

			UnityUtil.SetButtonScript(this);

			m_tmWorldMap[i] = objInsPage.transform;
			m_tmWorldMap[i].parent = tmParentRoot;
			m_tmWorldMap[i].localPosition = new Vector3(m_fScreenWidth * (i - m_iCurrMapPage), 0, 50.0f);

			if (UnityUtil.GetChild(m_tmWorldMap[i], "MapBG", out ui))
			{
				if(i != 8)
				{
					WorldMapBG	mapbg = ui.GetComponent<WorldMapBG>();
					// The background texture is chosen by the 1-based page number.
					mapbg.SetTextureMapPage(i + 1);    
				}
			}

			if (i == 7)
				continue;

			SetPracticeLocation(m_tmWorldMap[i]);
			SetContestLocation(m_tmWorldMap[i]);
			SetDungeonLocation(i, m_tmWorldMap[i]);
			RefreshWorldMap(i);
		}

		SetForceTouchEvent();
	}

	/// <summary>
	/// Does nothing on devices without force touch. Otherwise it wires the first three location
	/// buttons of each of pages 0..6 by method name, so these strings must match the handler names
	/// below.
	/// </summary>
	void SetForceTouchEvent()
	{
		if (ForceTouchManager.Instance.IsSupport() == false)
			return;
		
		Transform ui;
		UIButton button;
		for(int i =0 ; i < 7 ; i++)
		{
			if (UnityUtil.GetChild(m_tmWorldMap[i], "Loc01Parent", out ui) &&
			    UnityUtil.GetChild(ui, "Btn", out ui))
			{
				button = ui.GetComponent<UIButton>();

				button.forceTouchScriptWithMethodToInvoke = this;
				button.forceTouchEnterMethodToInvoke = "OnForceTouchEnterLoc1";
				button.forceTouchExitMethodToInvoke = "OnForceTouchExit";
			}

			if (UnityUtil.GetChild(m_tmWorldMap[i], "Loc02Parent", out ui) &&
			    UnityUtil.GetChild(ui, "Btn", out ui))
			{
				button = ui.GetComponent<UIButton>();

				button.forceTouchScriptWithMethodToInvoke = this;
				button.forceTouchEnterMethodToInvoke = "OnForceTouchEnterLoc2";
				button.forceTouchExitMethodToInvoke = "OnForceTouchExit";
			}
			
			if (UnityUtil.GetChild(m_tmWorldMap[i], "Loc03Parent", out ui) &&
			    UnityUtil.GetChild(ui, "Btn", out ui))
			{
				button = ui.GetComponent<UIButton>();

				button.forceTouchScriptWithMethodToInvoke = this;
				button.forceTouchEnterMethodToInvoke = "OnForceTouchEnterLoc3";
				button.forceTouchExitMethodToInvoke = "OnForceTouchExit";
			}
		}
	}

	void OnForceTouchEnterLoc(int idx)
	{
		// Fish book ID from the 1-based page and location, for example page 0 location 2 gives
		// "Co_0102_00". No popup opens if that ID has no data.
		string strFishbookID = string.Format("Co_{0:00}{1:00}_00", m_iCurrMapPage + 1, idx);
		FishBookDataParam param = FishBookInfo.Instance.GetDataParam(strFishbookID);
		if (param != null)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

			if (OptionInfo.bDeviceVib == true)
			{
				Handheld.Vibrate();
			}
			
			PopupFishBookCamera popup = PopupFishBookCamera.Instantiate();
			popup.m_delegateHide = (PopupFishBookCamera p) => { };
			popup.ShowSubFishBook(param.m_strMainBookID, true);
		}	
	}

	void OnForceTouchEnterLoc1()
	{
		OnForceTouchEnterLoc(1);
	}

	void OnForceTouchEnterLoc2()
	{
		OnForceTouchEnterLoc(2);
	}

	void OnForceTouchEnterLoc3()
	{
		OnForceTouchEnterLoc(3);
	}

	/// <summary>
	/// Applies the same release rules as a touch ending, reading the pointer from
	/// Input.mousePosition, so leaving a force-touch press still settles the page.
	/// </summary>
	void OnForceTouchExit()
	{
		if (m_popupWorldMap != null)
			return;
		
		if (false == m_bValidInput)
			return;
		
		m_fDragCurrX = Input.mousePosition.x;
		float fDragPlsX = m_fDragCurrX - m_fDragOrgX;
		if (MAP_PAGE_STATE.Ready == m_eMapPageState || MAP_PAGE_STATE.Drag == m_eMapPageState)
		{
			if (fDragPlsX > 0)
			{
				if (fDragPlsX > Screen.width * 0.15f)
				{
					if (0 == m_iCurrMapPage)
					{
						m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
					}
					else
					{
						m_eMapPageState = MAP_PAGE_STATE.MoveRight;
						SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
					}
				}
				else
				{
					m_eMapPageState = MAP_PAGE_STATE.ReturnLeft;
				}
			}
			else if (fDragPlsX < Screen.width * (-0.15f))
			{
				if (m_iCurrMapPage >= 6)
				{
					m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
				}
				else
				{
					m_eMapPageState = MAP_PAGE_STATE.MoveLeft;
					SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);
				}
			}
			else
			{
				m_eMapPageState = MAP_PAGE_STATE.ReturnRight;
			}
		}
		
		m_bValidInput = false;
	}

	/// <summary>
	/// Adds the practice location prefab under the page's practice anchor; pages without that
	/// anchor get none.
	/// </summary>
	void SetPracticeLocation(Transform tmParent)
	{
		Transform ui;
		if (UnityUtil.GetChild(tmParent, "LocPracticeParent", out ui) == false)
		{
			return;
		}

		UnityEngine.Object objPrefab = Resources.Load("UI/WorldMapPanel/SkillPracticeLocation");
		GameObject objLocation = Instantiate(objPrefab) as GameObject;
		objLocation.name = "LocPractice";

		Transform tmLocation = objLocation.transform;
		tmLocation.parent = ui;
		tmLocation.localPosition = Vector3.zero;
	}

	void SetContestLocation(Transform tmParent)
	{
		Transform ui;
		if (UnityUtil.GetChild(tmParent, "Loc04Parent", out ui) == false)
		{
			return;
		}

		UnityEngine.Object objPrefab = Resources.Load("UI/WorldMapPanel/ContestLocation");
		GameObject objLocation = Instantiate(objPrefab) as GameObject;
		objLocation.name = "Loc04";

		Transform tmLocation = objLocation.transform;
		tmLocation.parent = ui;
		tmLocation.localPosition = Vector3.zero;
	}

	/// <summary>
	/// The dungeon location is initialised with the 1-based page number.
	/// </summary>
	void SetDungeonLocation(int page, Transform tmParent)
	{
		Transform ui;
		if (UnityUtil.GetChild(tmParent, "Loc05Parent", out ui) == false)
		{
			return;
		}

		UnityEngine.Object objPrefab = Resources.Load("UI/WorldMapPanel/DungeonLocation");
		GameObject objLocation = Instantiate(objPrefab) as GameObject;
		objLocation.name = "Loc05";

		m_scriptDungeonLoc = objLocation.GetComponent<DungeonLocation>();
		m_scriptDungeonLoc.Init(page + 1);

		Transform tmLocation = objLocation.transform;
		tmLocation.parent = ui;
		tmLocation.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Lowers a location group when the top of its description background would sit above the top
	/// bar's bottom edge. With the top at 130 and the bar edge at 120, the grandparent is moved
	/// down by 10.
	/// </summary>
	void ComapreBetweenFlagAndWorldBG(int i)
	{
		Transform ui1 = null;
		for (int j = 0; j < 4; j++)
		{
			if (UnityUtil.GetChild(m_tmWorldMap[i], m_strMapLocation[j], out ui1) == false)
				continue;

			Transform ui2 = null;
			float fParentY = ui1.parent.localPosition.y + ui1.localPosition.y;
			if (UnityUtil.GetChild(ui1, "DescBG", out ui2))
			{
				PackedSprite uiPackedSprite = ui2.GetComponent<PackedSprite>();
				uiPackedSprite.RenderCamera = m_camUI;

				float fWorldY = fParentY + ui2.localPosition.y + uiPackedSprite.height * 0.5f;
				float fTopbarBotY = TopbarV2UI.Instance.GetTopbarBottom();
				if (fWorldY > fTopbarBotY)
				{
					Vector3 pos = ui1.parent.parent.localPosition;
					pos.y -= fWorldY - fTopbarBotY;
					ui1.parent.parent.localPosition = pos;
				}
			}
		}
	}

	/// <summary>
	/// Refreshes one page's four location anchors. Column 3 only re-initialises the contest
	/// component; columns 0..2 update their helper, then choose a flag state and its prefab.
	/// </summary>
	void RefreshWorldMap(int index)
	{
		int i = index;
		Transform ui1, ui2, ui3;
		string strText = string.Empty;

		for ( int j = 0; j < 4; j++ )
		{
			if ( UnityUtil.GetChild(m_tmWorldMap[i], m_strMapLocation[j], out ui1) == false )
				continue;
	
			InitLvFlag(i, j, ui1);
	
			if ( j == 3 )
			{
				if ( UnityUtil.GetChild(ui1, m_strMapLocation[j], out ui2) == true )
				{
					m_objContestLoc = ui2.GetComponent<ContestLocation>();
					m_objContestLoc.Init(i);
				}
			}
			else
			{
				PackedSprite ps;
				LocationUIHelper helper = ui1.GetComponent<LocationUIHelper>();
				if (helper == null)
				{
					helper = ui1.gameObject.AddComponent<LocationUIHelper>();
					string strMapId = string.Format("M_{0:0000}_{1:00}", i+1, j+1);
					helper.Init(strMapId);
					helper.UpdateUI();
				}
				else
				{
					helper.UpdateUI();
				}
	
				// lv flag setting
				m_LvFlag[i, j].m_bTicket = false;
				// Column 2 compares against column 3, which holds the next page's first level.
				// With levels 10 and 15, a level-12 player gets Normal, level 15 or more gets Low,
				// and level 9 gets OpenedByTicket with a ticket or Locked without one.
				m_LvFlag[i, j].m_eFlagState = FLAG_STATE.None;
	
				string strFlag = string.Empty;
				if ( UserInfo.Data.m_iLevel < m_MapInfo[i, j].m_iRequiredLv )
				{
					if (m_MapInfo[i,j].m_bOpenedByTicket)
					{
						m_LvFlag[i,j].m_bTicket = true;
						m_LvFlag[i, j].m_eFlagState = FLAG_STATE.OpenedByTicket;
						strFlag = "LvFlagOpened";
					}
					else
					{
						m_LvFlag[i,j].m_bTicket = false;
						m_LvFlag[i, j].m_eFlagState = FLAG_STATE.Locked;
						strFlag = "LvFlagLocked";
					}
				}
				else if ( UserInfo.Data.m_iLevel >= m_MapInfo[i, j].m_iRequiredLv && UserInfo.Data.m_iLevel < m_MapInfo[i, j + 1].m_iRequiredLv )
				{
					m_LvFlag[i, j].m_eFlagState = FLAG_STATE.Normal;
					strFlag = "LvFlagNormal";
				}
				else if ( UserInfo.Data.m_iLevel >= m_MapInfo[i, j + 1].m_iRequiredLv )
				{
					m_LvFlag[i, j].m_eFlagState = FLAG_STATE.Low;
					strFlag = "LvFlagLow";
				}
	
				// When the matching flag prefab is already a child, the rest of this location is
				// skipped, including the icon, level text, name and event UI, so they are only
				// refreshed when the flag state changes.
				if ( UnityUtil.GetChild(ui1, strFlag, out ui3) == true )
					continue;

				//remove old UI
				foreach (Transform tm in ui1)
				{
					// Clears the previous flag prefab before the new one is added below.
					if (tm.name.StartsWith("LvFlag"))
					{
						Destroy(tm.gameObject);
					}
				}
				
				strText = "UI/WorldMapPanel/" + strFlag;
				GameObject objLvFlag = Instantiate(Resources.Load(strText)) as GameObject;
				objLvFlag.transform.parent = ui1;
				objLvFlag.transform.localPosition = Vector3.zero;
				ps = objLvFlag.GetComponent<PackedSprite>();
				ps.RenderCamera = m_camUI;

				//update content
				if ( UnityUtil.GetChild(ui1, "StateIcon", out ui2) == true )
				{
					ps = ui2.gameObject.GetComponent<PackedSprite>();
					ps.RenderCamera = m_camUI;

					// Frame 0 is locked, 1 is new and 2 is complete; any other location hides its
					// icon. Locked takes priority over the new and complete marks.
					if (m_LvFlag[i,j].m_eFlagState == FLAG_STATE.Locked)
					{
						ps.PlayAnim(0, 0);
						ps.PauseAnim();
					}
					else if (m_MapInfo[i,j].m_eIconState == MAP_ICON_STATE.New)
					{
						// The guide arrow is attached to the flag only for a new location that
						// needs level 1 while the player has fewer than 20 experience points.
						if (m_MapInfo[i,j].m_iRequiredLv == 1 &&
						    UserInfo.Data.m_iExp < 20)
						{
							m_bGuideMode = true;
							Vector3 vTrLocal = new Vector3(0.0f, 27.0f, -2.0f);
							GuideObject.Instance.SetArrowParent(m_LvFlag[i,j].m_tmFlag);
							GuideObject.Instance.SetArrowTm(vTrLocal, Vector3.zero);
							GuideObject.Instance.ActiveArrow(true);
						}
						ps.PlayAnim(0, 1);
						ps.PauseAnim();
					}
					else if (m_MapInfo[i,j].m_eIconState == MAP_ICON_STATE.Complete)
					{
						ps.PlayAnim(0, 2);
						ps.PauseAnim();
					}
					else
					{
						ps.Hide(true);
					}
				}
	
				if ( UnityUtil.GetChild(ui1, "Lv", out ui2) == true )
				{
					SpriteText lv = ui2.GetComponent<SpriteText>();
					lv.Text = "Lv. " + m_MapInfo[i,j].m_iRequiredLv.ToString();
					switch (m_LvFlag[i,j].m_eFlagState)
					{
						case FLAG_STATE.Locked:
							lv.Color = new Color(0.313f, 0.313f, 0.313f);
							break;
						case FLAG_STATE.Low:
							lv.Color = new Color(0.015f, 0.611f, 0.043f);
							break;
						case FLAG_STATE.Normal:
							lv.Color = new Color(0.313f, 0.631f, 0.678f);
							break;
						case FLAG_STATE.OpenedByTicket:
							lv.Color = new Color(0.945f, 0.400f, 0.000f);
							break;
					}
				}
	
				if ( UnityUtil.GetChild(ui1, "Name", out ui2) == true )
				{
					SpriteText label = ui2.GetComponent<SpriteText>();
					string strKey = string.Format("M_{0:0000}_{1:00}_Name", i+1, j+1);
					// Lays the name out within 32 units across several lines, then resizes it as
					// single-line text.
					label.maxWidth = 32;
					label.multiline = true;
					Localization.SetSpriteText(label, strKey);
					Localization.ResizeToSinglelineText(label, label.Text);
	
					switch (m_LvFlag[i,j].m_eFlagState)
					{
						case FLAG_STATE.Locked:
							label.Color = new Color(0.388f, 0.388f, 0.388f);
							break;
						case FLAG_STATE.Low:
							label.Color = new Color(0.345f, 0.439f, 0.341f);
							break;
						case FLAG_STATE.Normal:
							label.Color = new Color(0.105f, 0.458f, 0.482f);
							break;
						case FLAG_STATE.OpenedByTicket:
							label.Color = new Color(0.564f, 0.258f, 0.023f);
							break;
					}
				}
	
				// An existing event badge is destroyed when the location has no event. A new badge
				// is created only for an event on a location that is not Locked.
				if ( UnityUtil.GetChild(ui1, "LocalEventUI", out ui2) == true )
				{
					if (m_MapInfo[i, j].m_Eventinfo == null)
					{
						Destroy(ui2.gameObject);
					}
					else
					{
						LocalEventUI localeventUI = ui2.GetComponent<LocalEventUI>();
						localeventUI.Init(m_MapInfo[i, j].m_Eventinfo);
					}
				}
				else if(m_MapInfo[i,j].m_Eventinfo != null && m_LvFlag[i,j].m_eFlagState != FLAG_STATE.Locked)
				{
					strText = "UI/WorldMapPanel/" + "LocalEventUI";
					GameObject objEventUI = Instantiate(Resources.Load(strText)) as GameObject;
					objEventUI.name = "LocalEventUI";
					objEventUI.transform.parent = ui1;
					objEventUI.transform.localPosition = Vector3.zero;
					LocalEventUI localeventUI = objEventUI.GetComponent<LocalEventUI>();
					if (localeventUI != null)
					{
						localeventUI.Init(m_MapInfo[i, j].m_Eventinfo);
					}
				}
			}
		}
	}

	void MakeWorldMapEtc()
	{
	}
#region Command
	/// <summary>
	/// Location buttons pass 0-based column indexes to SelectedLocation.
	/// </summary>
	void TapMap01Button()
	{
		SelectedLocation(0);
	}

	void TapMap02Button()
	{
		SelectedLocation(1);
	}

	void TapMap03Button()
	{
		SelectedLocation(2);
	}

	/// <summary>
	/// Records the contest location as selected without opening the map popup, then opens the
	/// contest popup titled with the page name. Hiding it refreshes the contest location's data.
	/// </summary>
	void TapMap04Button()
	{
		PopupCameraManager.CheckStack();
		SelectedLocation(3);

		string strMessage = string.Format("M_{0:0000}_Name", m_iCurrMapPage + 1);
		PopupContestCamera popup = PopupContestCamera.InstantiateAndShow(strMessage);
		popup.m_delHide = () => 
		{ 
			m_objContestLoc.UpdateContestData(); 
		};
	}

	/// <summary>
	/// Index 4 only records the selection; the dungeon component handles the rest.
	/// </summary>
	void TapMap05Button()
	{
		SelectedLocation(4);
		if (m_scriptDungeonLoc != null)
		{
			m_scriptDungeonLoc.OnDungeon();
		}
	}

	/// <summary>
	/// Jumps to the next page at once without animation, held at page 6, then refreshes the dots
	/// and title.
	/// </summary>
	void TapNextMapButton()
	{
		m_iCurrMapPage++;

		if (m_iCurrMapPage >= 7)
		{
			m_iCurrMapPage = 6;
		}

		ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);
		UpdateMapPageMoveComplete();
	}

	void TapPrevMapButton()
	{
		m_iCurrMapPage--;

		if (m_iCurrMapPage < 0)
		{
			m_iCurrMapPage = 0;
		}

		ClampMapPage(-m_iCurrMapPage * m_fScreenWidth);
		UpdateMapPageMoveComplete();
	}

	/// <summary>
	/// Ignored while pages are moving. The selection is saved for other screens, the map ID is
	/// built from 1-based numbers (page 0 location 1 gives "M_0001_02"), and only columns 0..2 open
	/// the map popup.
	/// </summary>
	void SelectedLocation(int nIdx)
	{
		if( MAP_PAGE_STATE.Ready != m_eMapPageState )
		{
			return;
		}

		WorldMapData.nSelMapPage = m_iCurrMapPage;
		WorldMapData.nSelLocIndex = nIdx;

		if (nIdx == 4)
			return;

		MapInfo.m_strMapID = string.Format("M_{0:0000}_{1:00}", WorldMapData.nSelMapPage + 1, WorldMapData.nSelLocIndex + 1);

		if (nIdx != 3)
			WorldMapPopUp();
	}

	void WorldMapLockPopup()
	{
		if (PopupCameraManager.StackSize > 0)
			return;
		
		m_popupWorldMap = PopupWorldmapCamera.Instantiate();
		m_popupWorldMap.m_delegateCommand = DelegateWorldmapCloseCommand;
		string strMessage = string.Format("M_{0:0000}_{1:00}_Name", WorldMapData.nSelMapPage + 1, WorldMapData.nSelLocIndex + 1);
		Localization.SetSpriteText(m_popupWorldMap.m_textTitle, strMessage);
		Localization.ResizeMultilineLocalizedText(m_popupWorldMap.m_textTitle, strMessage);
		m_popupWorldMap.Show();


	}
	/// <summary>
	/// Opens only when no popup is stacked. Locked flags open it locked; a flag still in None opens
	/// it unlocked.
	/// </summary>
	void WorldMapPopUp()
	{
		if ( PopupCameraManager.StackSize > 0 )
			return;

		m_popupWorldMap = PopupWorldmapCamera.Instantiate();
		m_popupWorldMap.m_delegateCommand = DelegateWorldmapCommand;

		// During the guide, the arrow moves from the map into the popup only for the first
		// location of the first page.
		if (m_bGuideMode == true && WorldMapData.nSelMapPage == 0 && WorldMapData.nSelLocIndex == 0)
		{
			GuideObject.Instance.ActiveArrow(false);
			m_popupWorldMap.ActiveArrow(true);
		}
		else
		{
			m_popupWorldMap.ActiveArrow(false);
		}

		string strMessage = string.Format( "M_{0:0000}_{1:00}_Name", WorldMapData.nSelMapPage + 1, WorldMapData.nSelLocIndex + 1 );
		Localization.SetSpriteText(m_popupWorldMap.m_textTitle, strMessage);
		Localization.ResizeMultilineLocalizedText(m_popupWorldMap.m_textTitle, strMessage);

		bool bLock = false;
		switch (m_LvFlag[m_iCurrMapPage, WorldMapData.nSelLocIndex].m_eFlagState)
		{
			case FLAG_STATE.Locked:
				bLock = true;
				break;
			case FLAG_STATE.Low:
			case FLAG_STATE.Normal:
			case FLAG_STATE.OpenedByTicket:
				bLock = false;
				break;
		}

		m_popupWorldMap.Init(MapInfo.currentMap, bLock);
		m_popupWorldMap.Show();
	}

	void RenewalWorldMapPopUp()
	{
		if(null != m_popupWorldMap)
		{
			switch (m_LvFlag[m_iCurrMapPage, WorldMapData.nSelLocIndex].m_eFlagState)
			{
				case FLAG_STATE.Locked:
					m_popupWorldMap.UpdateBtnState(PopupWorldmapCamera.BtnState.Lock);
					break;
				case FLAG_STATE.Low:
				case FLAG_STATE.Normal:
				case FLAG_STATE.OpenedByTicket:
					m_popupWorldMap.UpdateBtnState(PopupWorldmapCamera.BtnState.Unlock);
					break;
			}
		}		
	}

	/// <summary>
	/// Sets the drag origin and previous x to the current x and returns to Ready, so the touch that
	/// closed the popup is not read as a swipe.
	/// </summary>
	void WorldMapPopupHideAfter()
	{
		
		if ( m_bGuideMode == true )
		{
			GuideObject.Instance.ActiveArrow(true);
		}

		// Input.GetTouch(0) throws if there is no touch (the back key closes the popup with none),
		// and this value is replaced on the next line anyway.
		if (0 < Input.touchCount)
			m_fDragOrgX = Input.GetTouch(0).position.x;
		m_fDragOrgX = m_fDragCurrX;
		m_fDragPrevX = m_fDragCurrX;
			
		m_eMapPageState = MAP_PAGE_STATE.Ready;
		m_bValidInput = false;
	}

	void DelegateWorldmapCloseCommand(PopupWorldmapCamera popup, bool yes)
	{
		if (yes == false)
		{
			popup.Hide();
			WorldMapPopupHideAfter();
			return;
		}
	}

	void DelegateWorldmapCommand(PopupWorldmapCamera popup, bool yes)
	{
		if (yes == true)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
			// Entry is allowed when the player meets the map's level or a first-enter record
			// exists for it. On entry the loading screen starts at 0 and the scene changes after
			// 0.1 seconds.
			bool b = (UserInfo.Data.m_iLevel >= MapInfo.currentMap.m_iRequiresLevel) || (UserInfo.GetFirstEnter(MapInfo.currentMap.m_strID) != null);
			if (b)
			{
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);

				LoadingCamera.BringIn(true);
				LoadingCamera.UpdateProgress(0.0f);

				popup.Hide();
				StartCoroutine(TapGoFishingAfter());
			}
			else
			{
				// Otherwise the popup is dimmed while WorldMapUtil handles the entry, then
				// brightened again. On success the current page and the popup's buttons are
				// refreshed so the new unlock shows at once.
				popup.EnableLight(false);
				// WorldMapUtil.ProcEnterException
				// 스테이터스 변경에 성공했으면 true 실패했으면 false
				WorldMapUtil.ProcEnterException(MapInfo.currentMap, (bool bSuccess) =>
				{
					popup.EnableLight(true);

					if (bSuccess)
					{
						// 월드맵을 갱신한다.
						UpdateWorldMap(m_iCurrMapPage);
						RenewalWorldMapPopUp();
					}
				});
			}
		}
		else
		{
			popup.Hide();
			WorldMapPopupHideAfter();
			return;
		}
	}
#endregion

	/// <summary>
	/// Recomputes data for all pages but re-renders only the given page.
	/// </summary>
	public static void UpdateWorldMap(int iCurrMapPage)
	{
		if (Instance == null)
			return;

		Instance.SetAllMapLv();
		Instance.RefreshWorldMap(iCurrMapPage);
	}

	/// <summary>
	/// Waits 0.1 seconds before changing scene; TabBackAfter and LoadLevelAquariumAfter use the
	/// same delay.
	/// </summary>
	IEnumerator TapGoFishingAfter()
	{
		yield return new WaitForSeconds(0.1f);
		UnityScene.GoGame();
	}

	void TapStore()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		ShopInfo.Instance.m_delegateHide = () => { };
		ShopInfo.Instance.Show();
	}

	void OnQuestHide()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	}

	void TapAqua()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoAqua);
		StartCoroutine(LoadLevelAquariumAfter());
	}

	/// <summary>
	/// Plays only the not-yet sound and opens nothing.
	/// </summary>
	void TapTournament()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonNotYet);
	}

	void TapRanking()
	{
		PopupRankingCamera.InstantiateAndShow(OnQuestHide);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	}

	void TapGacha()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		UnityScene.GoGacha();
	}

	void TapBack()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		StartCoroutine(TabBackAfter());
	}

	IEnumerator TabBackAfter()
	{
		yield return new WaitForSeconds(0.1f);
		UnityScene.GoMain();
	}

	IEnumerator LoadLevelAquariumAfter()
	{
		yield return new WaitForSeconds(0.1f);
		UnityScene.GoAquarium();
	}
}
