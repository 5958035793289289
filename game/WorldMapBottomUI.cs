/*
 * Runs the world map's bottom menu bar. On start it sets button animations and labels, shrinks
 * long labels, moves the bar to the bottom of the UI camera's view, and spaces the five main
 * buttons evenly between the outermost two. It also shows, hides and stacks the event buttons
 * (in-app, holiday, low price, level up) from store and event state. Small new, event and quest
 * marks are created on buttons the first time they are needed and then toggled. UpdateNewMark is
 * the main refresh: it runs after Start, after several popups close, and whenever the in-app bonus
 * count changes. Guild, guild battle, division and quest events refresh only their own marks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldMapBottomUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no bar is alive.
	/// </summary>
	public static WorldMapBottomUI Instance;

	public UIButton m_btnBotBattle;
	public UIButton m_btnBotDivision;
	public UIButton m_btnBotGuildBattle;
	public UIButton m_btnBotGacha;
	public UIButton m_btnBotShop;
	public UIButton m_btnBotEvent;
	public UIButton m_btnBotLvUpEvent;
	public UIButton m_btnBotInappEvent;
	public UIButton m_btnBotHolidayEvent;
	public UIButton m_btnBotLowPriceEvent;
	public GameObject m_objEvent;
	public GameObject m_objInAppEvent;
	public GameObject m_objLvUpEvent;
	public GameObject m_objHolidayEvent;
	public GameObject m_objLowPriceEvent;

	/// <summary>
	/// These mark objects stay null until a refresh first needs them; the Set*Mark helpers return
	/// the object to keep, which is why their results are assigned back.
	/// </summary>
	private GameObject m_objGachaQuestMark;
	private GameObject m_objShopQuestMark;
	private GameObject m_objAquaQuestMark;
	private GameObject m_objLvEventNewMark;
	private GameObject m_objHolidayNewMark;
	private GameObject m_objEventNewMark;
	private GameObject m_objGachaEventMark;
	private GameObject m_objBattleNewMark;
	private GameObject m_objAquaMaxFishMark;
	private GameObject m_objGachaNewMark;
	private GameObject m_objShopNewMark;
	private GameObject m_objGuildBattleNew;
	private GameObject m_objLowPriceNew;

	private UIMarkProxy m_divisionMark = null;

	/// <summary>
	/// Last in-app bonus count written to the label. It starts at -1, so the first check in Start
	/// differs from any non-negative count and writes the label.
	/// </summary>
	int m_iOldCountInApp = -1;

	/// <summary>
	/// Offsets of marks from their buttons: the first is for the battle and division new marks, the
	/// second for the gacha box and guild shop marks, the third for the gacha and shop quest marks.
	/// </summary>
	Vector3 m_vMarkPos = new Vector3(6.5f, 7.0f, -2.0f);
	Vector3 m_vMarkPos2 = new Vector3(8.63f, 6.6f, -2.0f);
	Vector3 m_vMarkQuestPos = new Vector3(0.0f, 11.0f, -1.0f);

	/// <summary>
	/// Non-null while the level-up window is open; the window's close delegate sets it back to
	/// null.
	/// </summary>
	PopupLevelUpEvent2Camera m_popupLvEvent = null;

	/// <summary>
	/// Awake runs before Start, so the division proxy exists before Start's UpdateNewMark calls
	/// m_divisionMark.UpdateMark. A null proxy there would throw.
	/// </summary>
	void Awake()
	{
		Instance = this;

		m_btnBotLvUpEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotHolidayEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotLowPriceEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotInappEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotDivision.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotBattle.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotGacha.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotShop.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotGuildBattle.Transitions = UnityUtil.DefaultButtonAnimation();

		TargetFishInfo.ClearLastFightingLog();

		QuestInfo.Instance.AddMarkEventHandler(gameObject, QuestMarkEventHandler);

		m_divisionMark = new UIMarkProxy(m_btnBotDivision.transform);
		// When UpdateMark(New) is called, the proxy asks UpdateDivisionNewMark whether and where
		// to draw the mark.
		m_divisionMark.SetDelegateUpdateMark(UIMarkProxy.MarkType.New, UpdateDivisionNewMark);
	}

	/// <summary>
	/// Polled every frame from Update. The cached count keeps the label and UpdateNewMark from
	/// running again until the count changes. For example, if the count drops from 3 to 2, the
	/// label is reformatted with 2, 2 is cached, and the event buttons are laid out again.
	/// </summary>
	void UpdateCashBonusCount()
	{
		// Update event count
		if (InappCashBonusInfo.CurrnetCount == m_iOldCountInApp)
		{
			return;
		}
		m_btnBotInappEvent.LocalizedText = Localization.Get("#MainTitle_InAppEvent", InappCashBonusInfo.CurrnetCount);
		m_iOldCountInApp = InappCashBonusInfo.CurrnetCount;

		// 신메뉴 
		UpdateNewMark();
	}

	void OnDestroy()
	{
		GuildInfo.RemoveNewEventHandler(GuildNewEventHandler);
		GuildBattleInfo.NewRewardEvent -= GuildBattleNewRewardEventHandler;
		Instance = null;
	}

	void Start()
	{
		UnityUtil.SetButtonScript(this);

		m_btnBotEvent.LocalizedText = "#MainTitle_Event";
		m_btnBotDivision.LocalizedText = "#Division";
		m_btnBotBattle.LocalizedText = "#MainTitle_Battle";
		m_btnBotGacha.LocalizedText = "#MainTitle_Gacha";
		m_btnBotShop.LocalizedText = "#MainTitle_Shop";
		m_btnBotLvUpEvent.LocalizedText = "#MainTitle_Event";
		m_btnBotGuildBattle.LocalizedText = "#MainTitle_GuildBattle";
		m_btnBotHolidayEvent.LocalizedText = "#MainTitle_HolidayEvent";
		m_btnBotLowPriceEvent.LocalizedText = "#MainTitle_LowPriceEvent";

		UpdateCashBonusCount();

		// Resize long text
		SpriteText[] sprites = new SpriteText[] {
			m_btnBotBattle.spriteText,
			m_btnBotDivision.spriteText,
			m_btnBotGuildBattle.spriteText,
			m_btnBotGacha.spriteText,
			m_btnBotShop.spriteText,
			m_btnBotLvUpEvent.spriteText
		};

		// For EN_KO the labels get an explicit 0.82 resize factor; every other language uses the
		// default.
		if (Localization.currentLanguage == LANGUAGE_OPTION.EN_KO)
		{
			Localization.ResizeMultilineLocalizedText(sprites, 0.82f);
		}
		else
		{
			Localization.ResizeMultilineLocalizedText(sprites);
		}

		#region Layout of Button
		Camera c = GameObject.Find("UI Camera").GetComponent<Camera>();

		Vector3 pos = Vector3.zero;
		pos = transform.localPosition;
		// Orthographic size is half the view height, so a y of minus that size places the bar's
		// origin at the bottom edge of the camera's view.
		pos.y = -c.orthographicSize;
		transform.localPosition = pos;

		UIButton[] arrayUIButton = null;
		arrayUIButton = new UIButton[] { m_btnBotBattle, m_btnBotDivision, m_btnBotGuildBattle, m_btnBotGacha, m_btnBotShop };

		// Sentinels for a min and max search over the buttons' x positions.
		float fLeftX = 9999f;
		float fRightX = -9999f;
		foreach (UIButton button in arrayUIButton)
		{
			if (fLeftX > button.transform.localPosition.x)
				fLeftX = button.transform.localPosition.x;
			if (fRightX < button.transform.localPosition.x)
				fRightX = button.transform.localPosition.x;
		}

		// The array has five buttons, so the divisor is 4. For example, with the leftmost x at
		// -100 and the rightmost at 100, the gap is 50 and the buttons land at -100, -50, 0, 50
		// and 100. The array's order sets their left-to-right order, not their original x.
		float fGapDist = (fRightX - fLeftX) / (arrayUIButton.Length - 1);

		for (int i = 0; i < arrayUIButton.Length; ++i)
		{
			pos = arrayUIButton[i].transform.localPosition;
			pos.x = fLeftX + fGapDist * i;
			arrayUIButton[i].transform.localPosition = pos;
		}
		#endregion


		// OnDestroy removes the guild and guild battle handlers added here.
		GuildInfo.AddNewEventHandler(GuildNewEventHandler);
		GuildBattleInfo.NewRewardEvent += GuildBattleNewRewardEventHandler;
		UserInfo.Division.AddNewEventHandler(gameObject, DivisionNewEventHandler);

		UpdateQuestMark();
		UpdateNewMark();

		InitLevelUpEventUI();

		// UpdateNewMark, just above, has already set the holiday and low-price buttons active or
		// inactive. So their animations start only for buttons that are visible.
		if (GameObjectUtil.IsActiveSelf(m_objHolidayEvent))
		{
			StartCoroutine(PlayHolidayEventBtnAni());
		}

		if (GameObjectUtil.IsActiveSelf(m_objLowPriceEvent))
		{
			StartCoroutine(PlayLowPriceEventBtnAni());
		}
	}

	/// <summary>
	/// Hides the level-up button when there are no entries. Otherwise UpdateLevelUpEventUI may
	/// still hide it, and the animation and first-login window follow only if the button stays
	/// active.
	/// </summary>
	void InitLevelUpEventUI()
	{
		if (UserInfo.ListLevelUpEventInfo.Count == 0)
		{
			m_objLvUpEvent.SetActive(false);
			return;
		}

		UpdateLevelUpEventUI();

		if (GameObjectUtil.IsActiveSelf(m_objLvUpEvent))
		{
			StartCoroutine(PlayLvUpEventBtnAni());

			//첫 로그인 이벤트창 노출
			if(UserInfo.GetFirstEnter("ShowFirstLvUpEventUI") == null)
			{
				UserInfo.Instance.AppendFirstEnter("ShowFirstLvUpEventUI");
				ShowLevelUpEventCamera();
			}
		}
	}

	/// <summary>
	/// Holds the button animation for 1 second, then plays it with 2.75. The holiday and low-price
	/// versions below differ only in the button and their timings (1.0/3.0 and 0.8/3.1).
	/// </summary>
	IEnumerator PlayLvUpEventBtnAni()
	{
		ButtonAni2 btnAni = m_btnBotLvUpEvent.gameObject.GetComponent<ButtonAni2>();
		if (btnAni == null)
		{
			if(D.L)
			{
				Debug.LogError("NotFound script of ButtonAni2");
			}
			yield break;
		}

		btnAni.Pause();
		yield return new WaitForSeconds(1.0f);

		btnAni.Play(2.75f);
	}

	IEnumerator PlayHolidayEventBtnAni()
	{
		ButtonAni2 btnAni = m_btnBotHolidayEvent.gameObject.GetComponent<ButtonAni2>();
		if (btnAni == null)
		{
			if (D.L)
			{
				Debug.LogError("NotFound script of ButtonAni2 >>>");
			}
			yield break;
		}

		btnAni.Pause();
		yield return new WaitForSeconds(1.0f);

		btnAni.Play(3.0f);
	}

	IEnumerator PlayLowPriceEventBtnAni()
	{
		ButtonAni2 btnAni = m_btnBotLowPriceEvent.gameObject.GetComponent<ButtonAni2>();
		if (btnAni == null)
		{
			if (D.L)
			{
				Debug.LogError("NotFound script of ButtonAni2 >>>");
			}
			yield break;
		}

		btnAni.Pause();
		yield return new WaitForSeconds(0.8f);
		btnAni.Play(3.1f);
	}

	/// <summary>
	/// The checks run in order: expired, no data, all complete. Each hides the button and stops.
	/// Only a live, unfinished event gets a reward mark and a level label.
	/// </summary>
	void UpdateLevelUpEventUI()
	{
		LevelUpEventData data = PopupLevelUpEventInfo.FindData();

		// The null check keeps this line from throwing; a missing data object is caught by the
		// next check instead. The end date is compared with local time, and a negative difference
		// means it has passed.
		if (data != null && (data.m_dateEnd - System.DateTime.Now).TotalSeconds < 0.0d)
		{
			if (D.L)
			{
				Debug.LogError("Time over");
			}
			else
			{
			}

			m_objLvUpEvent.SetActive(false);
			return;
		}

		if (UserInfo.ListLevelUpEventInfo.Count == 0 || data == null)
		{
			if (D.L)
			{
				Debug.LogError("No data");
			}
			else
			{
			}
			m_objLvUpEvent.SetActive(false);
			return;
		}

		if (PopupLevelUpEventInfo.IsAllComplete)
		{
			if (D.L)
			{
				Debug.LogError("Event finish");
			}
			else
			{

			}

			m_objLvUpEvent.SetActive(false);
			return;
		}

		// The new mark is created on first need and then only toggled.
		if (PopupLevelUpEventInfo.IsExistReward(data) == true)
		{
			if (null == m_objLvEventNewMark)
			{
				m_objLvEventNewMark = UnityUtil.LoadNewMark(m_btnBotLvUpEvent.transform, new Vector3(9.3f, 2.3f, -2.0f));
			}

			GameObjectUtil.SmartActive(m_objLvEventNewMark, true);
		}
		else
		{
			GameObjectUtil.SmartActive(m_objLvEventNewMark, false);
		}

		// A level of 5 gives "Lv 5". A level of 0 or less leaves the label set in Start.
		if (data.m_iLevel > 0)
		{
			m_btnBotLvUpEvent.LocalizedText = string.Format("Lv {0}", data.m_iLevel);
		}
	}

	void Update()
	{
		UpdateCashBonusCount();
	}

	void OnAqua()
	{
		if(D.L)
		{
			Debug.Log("OnAqua");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		UnityScene.GoAquarium();
	}

	void OnDivision()
	{
		// A non-zero popup stack means a popup is already open, so the tap is ignored. Aqua, Gacha
		// and Battle have no such check.
		if (PopupCameraManager.StackSize > 0) return;

		if (D.L)
		{
			Debug.Log("OnDivision");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		UserInfo.Division.Show();
	}

	void OnGuildBattle()
	{
		if (PopupCameraManager.StackSize > 0) return;

		if (D.L)
		{

			Debug.Log("OnGuildBattle");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		GuildInfo.Battle.Show(new PopupDelegateClose(() =>
		{
			WorldMapUtil.RefreshWorldMapAll();
		}));
	}

	void OnGacha()
	{
		if (D.L)
		{
			Debug.Log("OnGacha");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(null != m_objGachaEventMark)
		{
			m_objGachaEventMark.GetComponent<EventMark>().SetFullAlpha();
		}

		UnityScene.GoGacha();
	}

	void OnShop()
	{
		if (PopupCameraManager.StackSize > 0) return;

		if (D.L)
		{
			Debug.Log("OnShop");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// The shop opens on the Shop box and Acc category. Its hide delegate refreshes the marks,
		// including the guild shop new mark.
		ShopPanel.s_box = Box.Shop;
		ShopPanel.s_category = Category.Acc;

		ShopInfo.Instance.m_delegateHide = ()=> {
			UpdateNewMark();
		};
		ShopInfo.Instance.Show();
	}

	public void OnBattle()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (!BattleInfo.IsEnableUI)
		{
			if (D.L)
			{
				Debug.LogWarning("Skip OnBattle(). BattleInfo.IsEnableUI is false");
			}
			else
			{
			}

			return;
		}

		// A user at level 15 gets the NPC limit dialog; at level 16 or above, the current scene is
		// stored as the escape scene before the battle scene loads.
		if (UserInfo.Data.m_iLevel < 16)
		{
			ShowBattleLevelLimit();
			return;
		}

		BattleInfo.SetEscapeScene(UnityScene.CurrentSceneName);

		UnityScene.GoBattle();
	}

	void OnGuildWar()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupCamera.InstantiateSimpleTitle("Test", "GuildWar popup");
	}

	void OnEvent()
	{
		if (PopupCameraManager.StackSize > 0) return;

		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupMercuryEventCamera popup = PopupMercuryEventCamera.Instantiate();
		if (popup != null)
		{
			popup.Show();
		}

		UpdateNewMark();
	}

	void OnLevelUpEvent()
	{
		// One level up window at a time. The field is cleared when the window closes, so later
		// taps can open it again.
		if (m_popupLvEvent != null) return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (UserInfo.ListLevelUpEventInfo.Count > 0)
		{
			ShowLevelUpEventCamera();
		}
	}

	void ShowLevelUpEventCamera()
	{
		// InitLevelUpEventUI also calls this method, so it repeats the open-window guard.
		if (m_popupLvEvent != null)
		{
			return;
		}
		m_popupLvEvent = PopupLevelUpEvent2Camera.Instantiate();
		// The close delegate clears the field first, then redraws the button, so an event that
		// ended while the window was open hides the button.
		m_popupLvEvent.m_delegateClose = () => {
			if (D.L)
			{
				Debug.LogError("m_delegateClose");
			}
			m_popupLvEvent = null;
			UpdateLevelUpEventUI();
		};
		m_popupLvEvent.Show();
	}

	void OnInAppEvent()
	{
		if (PopupCameraManager.StackSize > 0) return;

		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupInAppCashCamera popup = PopupInAppCashCamera.Instantiate();
		if (popup != null)
		{
			popup.Init();
			popup.m_delegateClose = () => {
				UpdateNewMark();
			};
			popup.Show(PopupInAppCashCamera.SHOW_TYPE.EVENT);
		}
	}

	void OnHolidayEvent()
	{
		if (PopupCameraManager.StackSize > 0) return;

		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupHolidayStoreCamera popup = PopupHolidayStoreCamera.Instantiate();
		// Checking the box stores today's date under "PopupHolidayStoreCamera", and unchecking
		// stores an empty string. Either way the change is saved at once.
		popup.m_delegateCheckBox = (PopupHolidayStoreCamera storePopup, bool isCheck) =>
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
		popup.m_delHide = () => {
			UpdateNewMark();
		};
		popup.Show();
	}

	void OnLowPriceEvent()
	{
		if (PopupCameraManager.StackSize > 0) return;

		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupShopV7SpecialInappDetail popup = PopupShopV7SpecialInappDetail.Instantiate();
		popup.Init(PACKAGESTORE_TYPE.LOW_PRICE);
		popup.m_delegateHide = (PopupShopV7SpecialInappDetail selectedPopup) => {
		};

		popup.m_delegateCommand = (PopupShopV7SpecialInappDetail selectedPopup) => {
			popup.Hide();
		};

		// After a purchase the marks are redrawn and the button is set again from
		// LowPriceStoreData.IsActive, so it disappears when the store turns inactive.
		popup.m_delegateBuyAfter = (PACKAGESTORE_TYPE type) =>
		{
			UpdateNewMark();
			m_objLowPriceEvent.SetActive(LowPriceStoreData.IsActive());
		};

		popup.Show();
		LowPriceStoreData.UpdateNewMarkUI();
	}

	void ShowBattleLevelLimit()
	{
		DebugUtil.Log("ShowLevelLimit()");

		PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
		popup.m_delegateClose = () => { };

		NpcDialogUISytle style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Victor, 0.8f);
		popup.ShowCustomDialog("#BattleLevelLimit", style);
	}

	public void UpdateQuestMark()
	{
		// SetQuestMark may create or replace the mark, so the returned object is kept.
		m_objGachaQuestMark = IconMarkUtil.SetQuestMark(m_objGachaQuestMark, "gacha", m_btnBotGacha.transform, m_vMarkQuestPos);
		m_objShopQuestMark = IconMarkUtil.SetQuestMark(m_objShopQuestMark, "item", m_btnBotShop.transform, m_vMarkQuestPos);
	}

	/// <summary>
	/// Add events for Buy, Equip or Upgrade show the shop quest mark, creating it if needed. A
	/// Remove event hides it only when no quest in the "item" category is still in progress. The
	/// gacha quest mark is not changed here.
	/// </summary>
	void QuestMarkEventHandler(object sender, QuestMarkEventArgs arg)
	{
		if (arg.eCMD == QuestMarkEventArgs.CMD.Add)
		{
			if (arg.eMarkType == QuestMarkType.Buy || arg.eMarkType == QuestMarkType.Equip || arg.eMarkType == QuestMarkType.Upgrade)
			{
				if (null == m_objShopQuestMark)
				{
					m_objShopQuestMark = UnityUtil.LoadQuestMark(m_btnBotShop.transform, m_vMarkQuestPos);
				}

				GameObjectUtil.SmartActive(m_objShopQuestMark, true);
			}
		}
		else if (arg.eCMD == QuestMarkEventArgs.CMD.Remove)
		{
			bool isExist = QuestInfo.Instance.CheckDoingQuestCategory("item");

			if (false == isExist)
			{
				GameObjectUtil.SmartActive(m_objShopQuestMark, false);
			}
		}
	}



	////---------------------------------------------------------------------------
	////						메뉴  NEW
	////---------------------------------------------------------------------------
	public void UpdateNewMark()
	{
		// Vertical stacking of the event buttons. With in-app shown, the holiday button sits at 59
		// and the low-price button at 59, or at 88.7 when the holiday button is shown. With in-app
		// hidden, these become 29.7 and 29.7 or 59.4. Each button moves up one 29.7 slot for each
		// button shown below it.
		float fInappMenuPosY = 59f;
		bool bShowHoliday = HolidayStoreData.IsActive();
		float fLowPricePosY = fInappMenuPosY;
		bool bShowInapp = InappCashBonusInfo.IsEvent();
		if (bShowInapp)
		{
			m_objInAppEvent.SetActive(true);
		}
		else
		{
			fInappMenuPosY = 29.7f;
			fLowPricePosY = fInappMenuPosY;
			m_objInAppEvent.SetActive(false);
		}

		if(bShowHoliday)
		{
			fLowPricePosY = fInappMenuPosY + 29.7f;
		}

		m_objHolidayEvent.SetActive(bShowHoliday);
		TransformUtil.LocalPositionY(m_objHolidayEvent.transform, fInappMenuPosY);

		m_objLowPriceEvent.SetActive(LowPriceStoreData.IsActive());
		TransformUtil.LocalPositionY(m_objLowPriceEvent.transform, fLowPricePosY);

		m_objEvent.SetActive(LiveMercuryEventInfo.IsShowEventIcon);
		m_objEventNewMark = IconMarkUtil.SetNewMark(m_objEventNewMark, IconMarkInfo.MercuryEvent, m_btnBotEvent.transform, new Vector3(10.6f, 1.36f, -2.0f));
		m_objBattleNewMark = IconMarkUtil.SetNewMark(m_objBattleNewMark, IconMarkInfo.Battle, m_btnBotBattle.transform, m_vMarkPos);
		m_objLowPriceNew = IconMarkUtil.SetNewMark(m_objLowPriceNew, LowPriceStoreData.IsNew, m_btnBotLowPriceEvent.transform, new Vector3(8f, 5.5f, -2.0f));

		// The Gacha event mark takes precedence. GachaPearl is tried at the same spot only when
		// the Gacha mark ended up inactive.
		m_objGachaEventMark = IconMarkUtil.SetEventMark(m_objGachaEventMark, IconMarkInfo.Gacha, m_btnBotGacha.transform, new Vector3(0.65f, -2.67f, -0.1f));
		if (!GameObjectUtil.IsActiveSelf(m_objGachaEventMark))
			m_objGachaEventMark = IconMarkUtil.SetEventMark(m_objGachaEventMark, IconMarkInfo.GachaPearl, m_btnBotGacha.transform, new Vector3(0.65f, -2.67f, -0.1f));

		m_objGachaNewMark = IconMarkUtil.SetNewMark(m_objGachaNewMark, IconMarkInfo.GachaBox, m_btnBotGacha.transform, m_vMarkPos2);
		// When the gacha box new mark is active, the gacha quest mark is hidden.
		if (GameObjectUtil.IsActiveSelf(m_objGachaNewMark))
			GameObjectUtil.SmartActive(m_objGachaQuestMark, false);
		
		m_objShopNewMark = IconMarkUtil.SetNewMark(m_objShopNewMark, IconMarkInfo.GuildShop, m_btnBotShop.transform, m_vMarkPos2);

		UpdateGuildBattleNewMark();
		// Redraws the division mark through the proxy, which calls UpdateDivisionNewMark.
		m_divisionMark.UpdateMark(UIMarkProxy.MarkType.New);
	}

	void UpdateGuildBattleNewMark()
	{
		// The mark shows for either guild battle new type or a pending guild battle reward. It is
		// created once, on first need, and then only toggled.
		bool show = (GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_RESULT)
			|| GuildInfo.IsGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT)
			|| GuildBattleInfo.NewRewardExists);
		if (show && m_objGuildBattleNew == null)
		{
			m_objGuildBattleNew = UnityUtil.LoadNewMark(m_btnBotGuildBattle.transform, new Vector3(8.6f, 6.6f, -2.0f));
		}

		GameObjectUtil.SmartActive(m_objGuildBattleNew, show);
	}

	void GuildNewEventHandler(object sender, GuildNewEventArgs arg)
	{
		// Other guild new types do not affect this button, so they are ignored.
		if (arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_EXIT || arg.NewType == GuildInfo.eGUILD_NEW_TYPE.GUILD_BATTLE_RESULT)
		{
			UpdateGuildBattleNewMark();
		}
	}

	void GuildBattleNewRewardEventHandler(object sender, EventArgs e)
	{
		UpdateGuildBattleNewMark();
	}

	void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg)
	{
		m_divisionMark.UpdateMark(UIMarkProxy.MarkType.New);
	}

	UIMarkProxyData m_divisionNewMarkData = null;
	/// <summary>
	/// Builds one data object on first use and reuses it; each refresh changes only bShow.
	/// </summary>
	UIMarkProxyData DivisionNewMarkData
	{
		get
		{
			if (m_divisionNewMarkData == null)
			{
				m_divisionNewMarkData = new UIMarkProxyData();
				m_divisionNewMarkData.Type = UIMarkProxy.MarkType.New;
				m_divisionNewMarkData.vPos = m_vMarkPos;
				m_divisionNewMarkData.vScale = Vector3.one;
			}

			return m_divisionNewMarkData;
		}
	}

	UIMarkProxyData UpdateDivisionNewMark()
	{
		// The && skips the rest when CanLevel is false. Otherwise the non-short-circuit | runs all
		// three checks, so CheckNewRecord and CheckAni are called even when an earlier one is
		// already true.
		DivisionNewMarkData.bShow = UserInfo.Division.CanLevel && (UserInfo.Division.NewRewardExists
			| UserInfo.Division.CheckNewRecord() | UserInfo.Division.CheckAni(DivisionAniType.FirstFishList));

		return DivisionNewMarkData;
	}
}
