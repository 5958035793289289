/*
 * Drives the game's top bar: the energy, gold, cash, level and experience readouts, the pause and
 * back buttons, a notice strip and a chat bar. Awake publishes the object as the static Instance
 * and builds five TimeAnimation panels. Start runs Init, which attaches the bar to the first UI
 * camera, lays it out and loads the notice and chat prefabs. Update then steps the animations,
 * refreshes the energy timer once a second and calls the notice updater that matches the notice UI
 * state. Other code pushes changes in through SetGold, SetCash, SetExp and SetEnergy, which count
 * over one second from the shown figure to the value in UserInfo.
 */
using UnityEngine;
using System;
using System.Collections;

public class TopbarV2UI : MonoBehaviour, ITopbar
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. The static members read it, and the PosEffect
	/// properties, IsShow and ShowMailBoxTopbar dereference it without a null check.
	/// </summary>
	public static TopbarV2UI		Instance;

	public static bool				ShowPauseIcon;
	
	public SpriteText				m_textLevel;
	public SpriteText				m_textLevelPercent;
	public SpriteRoot				m_imgExpbarBG;
	public SpriteRoot				m_imgExpbarFG;
	public SpriteText				m_textEnergy;
	/// <summary>
	/// Every entry gets the same countdown text in AniEnergyText; an empty array just skips the
	/// loop.
	/// </summary>
	public SpriteText[]				m_textEnergyLeftTime;
	public SpriteText				m_textGold;
	/// <summary>
	/// Measuring copy of m_textGold that holds the same figure, so its line count tells whether the
	/// figure fits on one line before m_textGold is put back to character size 5.
	/// </summary>
	public SpriteText				m_textGoldDummy;
	public SpriteText				m_textCash;
	public PackedSprite				m_imgEnergy;
	public PackedSprite				m_imgGold;
	public PackedSprite				m_imgCash;
	public Transform				m_tmEffectEnergy;
	public Transform				m_tmEffectXP;
	public Transform				m_tmEffectGold;
	public Transform				m_tmEffectCash;
	public Transform				m_tmLeftTop;
	public Transform				m_tmRightTop;
	public Transform				m_tmRightTopTension;
	public UIButton					m_btnPause;
	public UIButton					m_btnBack;
	public UIButton					m_btnBuyEnergy;
	public UIButton					m_btnBuyGold;
	public UIButton					m_btnBuyCash;
	public Transform				m_tmNoticePos;
	public Transform				m_tmChatPos;

	Transform						m_tm;
	Transform						m_tmEnergy;
	Transform						m_tmEnergyClone;
	Transform						m_tmGold;
	Transform						m_tmCash;
	
	GameObject						m_objChatUI;

	GameObject						m_objNoticeUI;
	NoticeCommonUI					m_scriptNoticeUI;
	FishingChatCommonUI				m_scriptChatUI;

	Camera							m_cam;

	/// <summary>
	/// Highest level for which a level-up popup has opened. It starts at 0 and only grows, so each
	/// level opens the popup at most once per instance.
	/// </summary>
	int								m_iLastLevel;

	delegate void UpdateNoticeFunc();
	/// <summary>
	/// Indexed by the integer value of NoticeCommonUI.UIState and filled in Init.
	/// </summary>
	UpdateNoticeFunc[]				m_delUpdateNotice;

	/// <summary>
	/// World y of the currency panels when shown and when hidden. Init sets them to
	/// orthographicSize - 6 and 20 above that, e.g. 34 and 54 for a size of 40.
	/// </summary>
	float							m_yShow;
	float							m_yHide;
	TimeAnimation					m_aniPanelEnergy;
	TimeAnimation					m_aniPanelGold;
	TimeAnimation					m_aniPanelCash;
	TimeAnimation					m_aniRightTop;
	TimeAnimation					m_aniRightTopTension;

	/// <summary>
	/// Filled by ComputeTopbarBottom during Init, so GetTopbarBottom returns 0 before Start.
	/// </summary>
	float							m_fTopbarBottom;

	GameObject						m_objQuestMark;
	/// <summary>
	/// Result of the last quest check in UpdateQuestMark, kept so ShowButtons can restore the mark
	/// without asking QuestInfo again.
	/// </summary>
	bool							m_bExistQuestMark;

	/// <summary>
	/// Together with m_bTimeOverPopup, this makes the finish handling in the contest, dungeon and
	/// test updaters run once. Inside this class both flags are cleared only in Init;
	/// m_bTimeOverPopup is public, so other code can also reset it.
	/// </summary>
	bool							m_bTimeOverUI;
	public bool						m_bTimeOverPopup;

	/// <summary>
	/// Last message handled for each notice source. A message is acted on only when it differs from
	/// the saved one.
	/// </summary>
	string							str_SaveContestMsg;
	string							str_SaveDungeonMsg;
	string							str_SaveGuildBattleMsg;
	string							str_SaveDivisionMsg;
	string							str_SaveTeamworkMsg;

	/// <summary>
	/// Energy state from the previous one-second check. AniEnergyText rebuilds the text only when
	/// the state is Change or differs from this one.
	/// </summary>
	UserInfo.EnergyState			m_eOldEnergyState;
	float							m_fLastEnergyTime;

	Transform						m_tmTutArrow;
	/// <summary>
	/// Condition list passed to the "fishtank" quest check in UpdateQuestMark.
	/// </summary>
	string[]						m_arrCondition = { "buying", "extension" };
	
	/// <summary>
	/// Write-only hook for the pause button. With no Instance the value is logged and dropped, so
	/// it must be set after Awake.
	/// </summary>
	public static DelegateTopbarV2Pause DelegatePause
	{
		set
		{
			if ((null == Instance)) {
				if (D.L) Debug.LogError("TopbarV2UI.DelegatePause: Instance == null");
			} else {
				Instance.m_delegatePause = value;
			}
		}
	}
	/// <summary>
	/// Starts as an empty delegate, so OnPause can call it before anything has been assigned.
	/// </summary>
	DelegateTopbarV2Pause m_delegatePause = delegate()
	{	};
	
	public Component GetComponent() { return this; }
	
	/// <summary>
	/// Moves the gold icon's world position 5 units right and projects it with m_cam. m_cam is
	/// assigned in Init, so this and the cash, XP and energy versions need Start to have run.
	/// </summary>
	public Vector3 GetGoldScreenPos()
	{
		// 골드 표시 부분의 시작과 가운데 부분을 적절히 고안해서 교묘하게 적절히 찾아내는 방법...
		Vector3 vPos = m_imgGold.transform.position;
		vPos.x += 5;
		vPos = m_cam.WorldToScreenPoint(vPos);
		return vPos;
	}

	/// <summary>
	/// Same projection as gold, with a 2 unit shift from the cash icon.
	/// </summary>
	public Vector3 GetCashScreenPos()
	{
		// 캐시 표시 부분의 시작과 가운데 부분을 적절히 고안해서 교묘하게 적절히 찾아내는 방법...
		Vector3 vPos = m_imgCash.transform.position;
		vPos.x += 2;
		vPos = m_cam.WorldToScreenPoint(vPos);
		return vPos;
	}
	
	public Vector3 GetXpScreenPos()
	{
		// For example, with a text size of 20 by 8 the point moves 10 left and 4 up before
		// projection.
		Vector3 vPos = m_textLevel.transform.position;
		// 기준점이 경험치 문자의 왼쪽이라 절반만큼 넓혀서(여긴 지우지 말자. 커질때랑 좀 달라서 헷갈림.)
		// 기준점이 경험치 문자의 중심이 되도록 함.
		vPos.x -= m_textLevel.Size.x / 2;
		// 기준점이 경험치 문자의 맨위로 이동함.
		vPos.y += m_textLevel.Size.y / 2;
		vPos = m_cam.WorldToScreenPoint(vPos);
		return vPos;
	}
	
	/// <summary>
	/// Same projection as gold, with a 4 unit shift from the energy icon.
	/// </summary>
	public Vector3 GetEnergyScreenPos()
	{
		// 기력 표시 부분의 시작과 가운데 부분을 적절히 고안해서 교묘하게 적절히 찾아내는 방법...
		Vector3 vPos = m_imgEnergy.transform.position;
		vPos.x += 4;
		vPos = m_cam.WorldToScreenPoint(vPos);
		return vPos;
	}

	/// <summary>
	/// Walks up from the bar background's parent to m_tmRightTop, adding each local y, to get the
	/// background's y relative to rightTop; m_tmRightTop must be an ancestor, or the walk runs past
	/// the root. The bottom is rightTop's y minus the absolute gap between that y and the
	/// background height. For example, rightTop at 40, a summed y of -3 and a height of 6 give 40 -
	/// 9 = 31.
	/// </summary>
	void ComputeTopbarBottom()
	{
		Vector3 vPosSearch = m_imgExpbarBG.transform.localPosition;
		for (Transform tmParent = m_imgExpbarBG.transform.parent; tmParent != m_tmRightTop; tmParent = tmParent.parent) {
			vPosSearch.y += tmParent.localPosition.y;
		}
		m_fTopbarBottom = m_tmRightTop.localPosition.y - Mathf.Abs(vPosSearch.y - m_imgExpbarBG.height);
	}

	// 상단 바의 아래쪽 좌표를 구한다. 기준은 rightTop에 붙어있다.
	public float GetTopbarBottom()
	{
		return m_fTopbarBottom;
	}

	/// <summary>
	/// Writes the stored gold and cash at once, with no count-up, then fixes the gold size. A
	/// wrapping gold figure is shrunk to one line; otherwise size 5 comes back once the dummy copy
	/// fits on one line.
	/// </summary>
	public void SetShow()
	{
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textGoldDummy.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

		if (m_textGold.GetDisplayLineCount() > 1)
		{
			Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		}
		else if (m_textGold.characterSize != 5f && m_textGoldDummy.GetDisplayLineCount() == 1)
		{
			m_textGold.SetCharacterSize(5f);
		}
	}
	
	public void SetGold()
	{
		// Starts from the number currently displayed, not from the old stored value, so a second
		// call during an animation continues from the partly animated figure. The text must always
		// hold a plain integer with only the culture's group separators, or int.Parse throws.
		string str = m_textGold.Text.Replace(",", string.Empty);
		int iAfter = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		StartCoroutine(SetGoldAfter(iAfter, UserInfo.Data.m_iGold));
	}
	
	public void SetCash()
	{		
		// Same rule as the gold text: the cash text must contain only digits and group separators.
		string str = m_textCash.Text.Replace(",", string.Empty);
		int iAfter = int.Parse(str, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		StartCoroutine(SetCashAfter(iAfter, UserInfo.Data.m_iCash));
	}

	/// <summary>
	/// Counts from start to end over one second with cubic ease-out and writes the figure with
	/// group separators every frame. The last write lands the text exactly on end. The SetShow size
	/// fix then runs, with the dummy copied from the finished text.
	/// </summary>
	IEnumerator SetGoldAfter(int start, int end)
	{
		TimeHolder timer = new TimeHolder(1f);
		SpriteText text = m_textGold;
		do {
			timer.Update();
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		} while (timer.IsLive);
		text.Text = string.Format("{0:n0}", end);

		if (m_textGold.GetDisplayLineCount() > 1)
		{
			Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		}
		else
		{
			m_textGoldDummy.Text = m_textGold.Text;
			if (m_textGold.characterSize != 5f && m_textGoldDummy.GetDisplayLineCount() == 1)
			{
				m_textGold.SetCharacterSize(5f);
			}
		}
	}

	/// <summary>
	/// Same one-second count as gold, without the size fix.
	/// </summary>
	IEnumerator SetCashAfter(int start, int end)
	{
		TimeHolder timer = new TimeHolder(1f);
		SpriteText text = m_textCash;
		do {
			timer.Update();
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		} while (timer.IsLive);
		text.Text = string.Format("{0:n0}", end);
	}

	/// <summary>
	/// Animates the bar from its current fill to the stored experience percent. A level-up is
	/// flagged when stored experience reaches the maximum for the stored level, e.g. 120 against a
	/// maximum of 100.
	/// </summary>
	public void SetExp()
	{
		float old = m_imgExpbarFG.resizeBarValue;
		float now = GameData.GetExpPercent(UserInfo.Data.m_iLevel, UserInfo.Data.m_iExp);
		bool levelup = false;

		int maxExp = GameData.GetMaxExp(UserInfo.Data.m_iLevel);
		if (UserInfo.Data.m_iExp >= maxExp) {
			levelup = true;
		}

		StartCoroutine(SetExpAfter(old, now, levelup));
	}

	IEnumerator SetExpAfter(float old, float now, bool levelup)
	{
		// 애니 끝 처리를 위한 Clamp
		var end = Mathf.Min(1, now);
		// The target is clamped to 0..1, so an overflowing 1.3 draws a full bar and "100%".
		end = Mathf.Max(0, end);

		TimeHolder timer = new TimeHolder(1f);
		do {
			timer.Update();
			float cur = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1, old, end);
			m_imgExpbarFG.SetCustomMeshResizeBar(cur);
			m_textLevelPercent.Text = string.Format("{0}%", (int)(cur * 100.0f));

			// While the tutorial is over and the landing-success popup exists, its guide button
			// goes onto the input layer every frame and once more after the count. It returns to
			// Hide only after the popup stack has shrunk.
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd &&
				PopupLandingSuccessCamera.Instance != null)
			{
				UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, UnityLayer.Show_Input);
			}

			yield return null;
		} while (timer.IsLive);
		m_imgExpbarFG.SetCustomMeshResizeBar(end);
		m_textLevelPercent.Text = string.Format("{0}%", (int)(end * 100.0f));
		
		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd &&
			PopupLandingSuccessCamera.Instance != null)
		{
			UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, UnityLayer.Show_Input);
		}

		if (levelup) {
			int old_level = UserInfo.Data.m_iLevel;
			// The new level is one above the stored level but never above the level the experience
			// supports. For example, stored level 4 with experience worth only level 4 stays at 4,
			// and the mismatch is logged.
			int now_level = UserInfo.Data.m_iLevel + 1;

			// Reaching level 13 with no "EV_DIV_FIRST" first-enter record adds a division First
			// event.
			if (now_level == 13 && UserInfo.GetFirstEnter("EV_DIV_FIRST") == null) {
				UserInfo.Division.AddNewEvent(DivisionNewType.First);
			}

			int iRealLevel = GameData.GetLevelByExp(UserInfo.Data.m_iExp);
			if (now_level > iRealLevel)
			{
				if (D.L) Debug.LogError("incorrect now_level : " + now_level + " -> correct level : " + iRealLevel);
				now_level = iRealLevel;

			}

			// Level text and bar drop to 0% here, before the popup, so the next SetExp counts up
			// from an empty bar.
			UserInfo.Data.m_iLevel = now_level;
			m_textLevel.Text = now_level.ToString();
			m_textLevelPercent.Text = "0%";
			m_imgExpbarFG.SetCustomMeshResizeBar(0f);

			// Prevents a second popup for the same level when SetExp runs again before the level
			// changes.
			if (m_iLastLevel < now_level) {
				m_iLastLevel = now_level;
				
				// 레벨업 보상.
				LevelUpRewardData found_level_reward = null;
				if (UserInfo.MapLevelReward.ContainsKey(now_level)) {
					found_level_reward = UserInfo.MapLevelReward[now_level];
					if (D.L) Debug.LogError("LEVEL UP REWARD: " + now_level + ", basic=" + found_level_reward.list_item_basic.Count + ", mail=" + found_level_reward.list_item.Count);
				}
				else if (D.L) Debug.LogError("LEVEL UP REWARD: " + now_level + ", not found");

				PopupLevelUpV2Camera popup = PopupLevelUpV2Camera.Instantiate();
				popup.Init(found_level_reward);
				popup.UserLevel = now_level;	// 오류, 인터벌 때문에 완료 전에 레벨을 올리면 안된다.
				// Runs when the level-up popup closes. It calls SetExp again, directly or after
				// the reward item popup hides, so leftover experience fills the new bar and, if it
				// covers another level, triggers the next level-up. Experience worth two levels
				// therefore produces two popups in turn.
				popup.m_delegateClose = () => {
					UserInfo.Data.m_iLevel = now_level;	// 오류 수정, 때문에 완료 후 레벨을 올린다.
					if (UserInfo.Data.m_iLevel == 10 && InGameEquipUI3.Instance != null)
					{
						InGameEquipUI3.Refresh();
					}

					// The item popup opens only when the reward has mail items. SetExp and the
					// package event then wait until that popup hides.
					if (found_level_reward != null && found_level_reward.list_item.Count > 0) {
						PopupLevelUpRewardItemCamera item = PopupLevelUpRewardItemCamera.Instantiate();
						item.Init(found_level_reward);
						item.m_delegateHide = () => {
							SetExp();
							Singleton<ReadyState>.Instance.ShowLevelUpPackageEvent();
						};
						item.Show();
					}
					else {
						SetExp();
						Singleton<ReadyState>.Instance.ShowLevelUpPackageEvent();
					}

					// These checks read the level written at close, so they run only when exactly
					// level 25 or 15 is reached.
					if (UserInfo.Data.m_iLevel == 25)
					{
						PopupGuestJoinCamera.InstantiateAndShow(1, delegate {});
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

		// Waits at least one frame, and then until at most one popup camera remains, before moving
		// the guide button back to Hide.
		do {
			yield return null;
		} while (PopupCameraManager.StackSize > 1);

		if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd &&
			PopupLandingSuccessCamera.Instance != null)
		{
			UnityUtil.SetLayerRecursively(PopupLandingSuccessCamera.Instance.m_btnLandingGuide.transform, UnityLayer.Hide);
		}
	}


	/// <summary>
	/// Starts from the number before the '/' in the shown text, e.g. "12/30" gives 12. The text
	/// must keep that form or int.Parse throws.
	/// </summary>
	public void SetEnergy()
	{
		string[] strs = m_textEnergy.Text.Split('/');
		int iBefore = int.Parse(strs[0]);
		int iAfter = UserInfo.Data.m_iEnergy;
		StartCoroutine(SetEnergyAfter(iBefore, iAfter));
	}

	/// <summary>
	/// Each frame writes "current/full" with the current FullEnergy and re-places the text.
	/// </summary>
	IEnumerator SetEnergyAfter(int start, int end)
	{
		TimeHolder timer = new TimeHolder(1f);
		SpriteText textEnergy = m_textEnergy;
		do {
			timer.Update();
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1, start, end);
			textEnergy.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
			UpdateEnergyTextPos();
			yield return null;
		} while (timer.IsLive);
		textEnergy.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
		UpdateEnergyTextPos();
	}

	public void SetFlowText()
	{
	}
	
	/// <summary>
	/// Loads the chat prefab once and attaches it under m_tmChatPos; later calls do nothing. The
	/// size is set for in-game or world-map scenes; any other scene keeps the prefab's size.
	/// </summary>
	void InitChatUI()
	{
		if (null == m_objChatUI) {
			UnityEngine.Object obj = Resources.Load("UI/Common/ChatCommonUI");
			m_objChatUI = Instantiate(obj) as GameObject;
			m_objChatUI.transform.parent = m_tmChatPos;
			m_objChatUI.transform.localPosition = Vector3.zero;
			m_scriptChatUI = m_objChatUI.GetComponent<FishingChatCommonUI>();
			m_scriptChatUI.SetBarOnlyHide();
			if (true == UnityScene.IsInGame) {
				m_scriptChatUI.SetSizeIngame();
			} else if (true == UnityScene.IsInWorldMap) {
				m_scriptChatUI.SetSizeWorldMap();
			}
		}
	}

	/// <summary>
	/// Loads the notice prefab once. Its anchor moves to the left screen edge, -orthographicSize ×
	/// aspect, shifted by rightTop's x; e.g. size 40, aspect 1.5 and rightTop at 6 give -66. The
	/// anchor reads rightTop after SetTopbarUIMode has placed it, an order Init provides.
	/// </summary>
	void InitNotice()
	{
		if (null == m_objNoticeUI) {
			UnityEngine.Object obj = Resources.Load("UI/Common/NoticeCommonUI");
			m_objNoticeUI = Instantiate(obj) as GameObject;
			m_objNoticeUI.transform.parent = m_tmNoticePos;

			#region Notice UI 위치 보정.
			// m_cam.aspect으로 반값 부족하니까 와이드일 경우가 걸림.
			Vector3 v = m_objNoticeUI.transform.localPosition;
			v = m_tmNoticePos.localPosition;
			v.x = -m_cam.orthographicSize * m_cam.aspect;
			v.x -= m_tmRightTop.localPosition.x;
			m_tmNoticePos.localPosition = v;
			#endregion

			m_objNoticeUI.transform.localPosition = Vector3.zero;
			m_scriptNoticeUI = m_objNoticeUI.GetComponent<NoticeCommonUI>();
			m_scriptNoticeUI.Init();
		}
		
		// Runs on every call. The notice shows the current event only in the WORLDMAP state and
		// only when the event is not flagged hidden; every other state hides it.
		if (m_scriptNoticeUI.GetUIState() == NoticeCommonUI.UIState.WORLDMAP) {
			if(NoticeEventInfo.Instance.bHideEvent)
			{
				m_scriptNoticeUI.Hide();
				return;
			}
			m_scriptNoticeUI.UpdateAll(NoticeEventInfo.Instance.strCurEventLocal, NoticeEventInfo.Instance.strCurEventLeftTime);
		} else {
			m_scriptNoticeUI.Hide();
		}
	}

	public void ShowFlowText()
	{
		// m_scriptNoticeUI is set by InitNotice during Start, so this and HideFlowText need Start
		// to have run.
		m_scriptNoticeUI.Show();
	}
	
	public void HideFlowText()
	{
		m_scriptNoticeUI.Hide();
	}
	
	static public Vector3 PosEffectCamera
	{
		// Unlike ScreenPosGold, these effect positions have no null check on Instance.
		get { return Instance.m_cam.transform.position; }
	}

	static public Vector3 PosEffectXP
	{
		get { return Instance.m_tmEffectXP.position; }
	}

	static public Vector3 PosEffectGold
	{
		get { return Instance.m_tmEffectGold.position; }
	}

	static public Vector3 PosEffectCash
	{
		get { return Instance.m_tmEffectCash.position;	}
	}

	/// <summary>
	/// Projects with the Camera on the bar's parent, which is m_cam once Init has reparented the
	/// bar. Before that, or without a Camera, it logs and returns zero.
	/// </summary>
	static public Vector3 ScreenPosGold
	{
		get
		{
			// 좀 복잡하게 되었지만 rightTop이 없어짐에 따라서 문제가 되는 부분.
			if (null == Instance) {
				if (D.L) Debug.LogError("null == Instance");
				return Vector3.zero;
			}
			if (null == Instance.transform.parent.GetComponent<Camera>()) {
				if (D.L) Debug.LogError("null == Instance.transform.parent.camera");
				return Vector3.zero;
			}
			Camera cam = Instance.transform.parent.GetComponent<Camera>();
			Vector3 vPos = Instance.m_imgGold.transform.position;
			vPos = cam.WorldToScreenPoint(vPos);
			return vPos;
		}
	}

	//////////////////////////////////////////////////////////////////////////

	static public bool IsShow
	{
		// Reports only the energy panel's animation, even when gold and cash are shown separately.
		get { return Instance.m_aniPanelEnergy.IsShow; }
	}

	/// <summary>
	/// Shows gold and cash without energy and hides rightTop. Gold slides left to sit 33 units
	/// right of the energy panel, and cash keeps its old distance from gold plus 3. For example,
	/// energy at -50, gold at 0 and cash at 40 put gold at -17 and cash at 26.
	/// </summary>
	static public void ShowMailBoxTopbar()
	{
		Show(false, true, true);
		Instance.m_tmRightTop.gameObject.SetActive(false);
		Vector3 v0 = Instance.m_tmCash.localPosition;
		Vector3 v1 = Instance.m_tmGold.localPosition;
		Vector3 v;
		float fCashOffset = v0.x - v1.x;
		v = Instance.m_tmGold.localPosition;
		float fLeftEdge = Instance.m_tmGold.localPosition.x - Instance.m_tmEnergy.localPosition.x;
		v.x -= (fLeftEdge - 33f);
		Instance.m_tmGold.localPosition = v;
		v = Instance.m_tmGold.localPosition;
		v.x += fCashOffset + 3f;
		Instance.m_tmCash.localPosition = v;
	}

	static public void Show(bool b)
	{
		Show(b, b, b);
	}

	/// <summary>
	/// Energy and the tension panel move opposite ways: hiding energy shows the tension animation,
	/// which lowers m_tmRightTopTension from local y 0 to -2.5.
	/// </summary>
	static void Show(bool bEnergy, bool bGold, bool bCash)
	{
		if (null == Instance) return;
			
		Instance.m_aniPanelEnergy.Show(bEnergy);
		Instance.m_aniPanelGold.Show(bGold);
		Instance.m_aniPanelCash.Show(bCash);
		Instance.m_aniRightTopTension.Show(!bEnergy);
	}

	static public void ShowRightTop(bool b)
	{
		if (null == Instance) return;

		Instance.m_aniRightTop.Show(b);
	}
	
	/// <summary>
	/// Each currency animation moves its panel's world y between m_yHide and m_yShow with quadratic
	/// ease-out. It activates the object at BeginShow and deactivates it at EndHide. The rightTop
	/// animation fades the back and pause buttons through alpha instead. The closures read
	/// m_tmEnergy, m_tmGold and m_tmCash, which are assigned below, only when the animations run.
	/// </summary>
	void Awake()
	{
		Instance = this;

		m_aniPanelEnergy = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani) {
			Vector3 vPos = m_tmEnergy.position;
			vPos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, v, 1, m_yHide, m_yShow);
			m_tmEnergy.position = vPos;
			switch (ani) {
			case TimeAnimation.Ani.BeginShow:
				m_tmEnergy.gameObject.SetActive(true);
				break;
			case TimeAnimation.Ani.EndHide:
				m_tmEnergy.gameObject.SetActive(false);
				break;
			}
		});

		m_aniPanelGold = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani) {
			Vector3 vPos = m_tmGold.position;
			vPos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, v, 1, m_yHide, m_yShow);
			m_tmGold.position = vPos;
			switch (ani) {
			case TimeAnimation.Ani.BeginShow:
				m_tmGold.gameObject.SetActive(true);
				break;
			case TimeAnimation.Ani.EndHide:
				m_tmGold.gameObject.SetActive(false);
				break;
			}
		});

		m_aniPanelCash = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani) {
			Vector3 vPos = m_tmCash.position;
			vPos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, v, 1, m_yHide, m_yShow);
			m_tmCash.position = vPos;
			switch (ani) {
			case TimeAnimation.Ani.BeginShow:
				m_tmCash.gameObject.SetActive(true);
				break;
			case TimeAnimation.Ani.EndHide:
				m_tmCash.gameObject.SetActive(false);
				break;
			}
		});
		
		m_aniRightTop = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani) {
			// 이건 투명도의 속성이라 SpriteRoot 꼴이 아님.
			Color c = m_btnBack.Color;
			c.a = v;
			m_btnBack.Color = c;
			m_btnPause.color = c;
			switch (ani) {
			case TimeAnimation.Ani.EndHide:
				m_btnBack.gameObject.SetActive(false);
				m_btnPause.gameObject.SetActive(false);
				break;
			case TimeAnimation.Ani.BeginShow:
				m_btnBack.gameObject.SetActive(true);
				m_btnPause.gameObject.SetActive(true);
				break;
			}
		});

		m_aniRightTopTension = new TimeAnimation(0.3f, delegate(float v, TimeAnimation.Ani ani) {
			Vector3 vPos = m_tmRightTopTension.localPosition;
			vPos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, v, 1, 0f, -2.5f);
			m_tmRightTopTension.localPosition = vPos;
		});

		m_tm = transform;
		m_tmEnergy = m_imgEnergy.transform;
		m_tmGold = m_imgGold.transform;
		m_tmCash = m_imgCash.transform;

		if (UnityScene.IsInMainTitle) {
			UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Show_Input);
		}
	}

	/// <summary>
	/// Clears the static Instance and removes this bar from GParticleCamera, undoing the push in
	/// Init.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
		GParticleCamera.PopTopbar(this);
	}
	
	void Start()
	{
		Init();
	}
	
	/// <summary>
	/// The order matters. The energy panel sits at show height while the bar bottom is computed and
	/// is then moved to hide height. All five animations jump straight to hidden. SetTopbarUIMode
	/// places rightTop before InitNotice reads it.
	/// </summary>
	void Init()
	{
		int iSize = 7;
		// Slot order must follow the numbering of NoticeCommonUI.UIState; a state numbered 7 or
		// higher calls nothing in UpdateNotice.
		m_delUpdateNotice = new UpdateNoticeFunc[iSize];
		m_delUpdateNotice[0] = new UpdateNoticeFunc(UpdateNoticeNone);
		m_delUpdateNotice[1] = new UpdateNoticeFunc(UpdateNoticeWorldMap);
		m_delUpdateNotice[2] = new UpdateNoticeFunc(UpdateNoticeContest);
		m_delUpdateNotice[3] = new UpdateNoticeFunc(UpdateNoticeDungeon);
		m_delUpdateNotice[4] = new UpdateNoticeFunc(UpdateNoticeInGame);
		m_delUpdateNotice[5] = new UpdateNoticeFunc(UpdateNoticeTeamwork);
		m_delUpdateNotice[6] = new UpdateNoticeFunc(UpdateNoticeTest);
		
		if (D.L) Debug.Log("TopbarV2UI Start");
		UnityUtil.SetButtonScript(this);
		m_cam = UIManager.instance.uiCameras[0].camera;
		m_tm.parent = m_cam.transform;
		m_tm.localPosition = new Vector3(0, 0, 10);
		UnityUtil.SetRenderCamera(this);

		m_bTimeOverUI = false;
		m_bTimeOverPopup = false;

		m_yShow = m_cam.orthographicSize - 6;
		m_yHide = m_yShow + 20;
		Vector3 vPos = m_tmEnergy.position;
		vPos.y = m_yShow;
		m_tmEnergy.position = vPos;
		ComputeTopbarBottom();
		vPos.y = m_yHide;
		m_tmEnergy.position = vPos;
		m_aniPanelEnergy.HideJust();
		m_aniPanelGold.HideJust();
		m_aniPanelCash.HideJust();
		m_aniRightTop.HideJust();
		m_aniRightTopTension.HideJust();
		SetTopbarUIMode();


		// The level is recomputed from experience and overwrites the stored one, so text, percent
		// and bar start in agreement.
		int iLevel = GameData.GetLevelByExp(UserInfo.Data.m_iExp);
		UserInfo.Data.m_iLevel = iLevel;
		float now = GameData.GetExpPercent(UserInfo.Data.m_iLevel, UserInfo.Data.m_iExp);
		m_imgExpbarFG.SetCustomMeshResizeBar(now);
		m_textLevel.Text = iLevel.ToString();
		m_textLevelPercent.Text = string.Format("{0}%", (int)(now * 100.0f));

		if (PopupCashV2Camera.EnableGoldShop)
		{
			m_btnBuyGold.gameObject.SetActive(true);
		}
		else
		{
			m_btnBuyGold.gameObject.SetActive(false);
		}

		GParticleCamera.PushTopbar(this);
		if (D.L) Debug.Log("Topbar Start");

		InitNotice();
		InitChatUI();

		UpdateQuestMark();
	}
	
	public void SetTopbarUIMode()
	{
		float Topbar_Left_Size = 100.70953f;
		float Topbar_Right_Size = 10.29182f;
		
		// With aspect 1.5 and size 40 this is 120, so the edges are -60 and 60 and gap = (120 -
		// 100.70953 - 10.29182) / 3 ≈ 3.0. That puts rightTop at about 60 - 3.0 - 50.35 ≈ 6.65 and
		// leftTop at about -60 + 3.0 + 5.15 ≈ -51.85.
		float screen_height = m_cam.aspect * m_cam.orthographicSize * 2.0f;
		float screen_left = -screen_height/2.0f;
		float screen_right = -screen_left;
		float gap = (screen_height - Topbar_Left_Size - Topbar_Right_Size) / 3.0f;
		
		Vector3 pos = m_tmRightTop.localPosition;
		pos.y = m_cam.orthographicSize;
		if (!InGameInfo.IsTutorialMode)
		{
			pos.x = screen_right - gap - Topbar_Left_Size / 2.0f;
		} else if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip) {
			pos.x = screen_right - gap - Topbar_Left_Size / 2.0f;
		} else {
			pos.x = 0; // screen_right 하면 화면 바깥을 표시할 날이 옴.
		}
		m_tmRightTop.localPosition = pos;
		
		pos = m_tmLeftTop.localPosition;
		pos.y = m_cam.orthographicSize;
		pos.x = screen_left + gap + Topbar_Right_Size / 2.0f;
		m_tmLeftTop.localPosition = pos;
		
		UpdateQuestMark();
		
		// 배틀전에는 특별한 취급.
		if (InGameInfo.IsBattleMode) {
			// Battle mode ends here: pause takes input, back is hidden, and the tutorial and scene
			// rules below are skipped.
			m_btnPause.gameObject.layer = UnityLayer.Show_Input;
			m_btnBack.gameObject.layer = UnityLayer.Hide;
			return;
		}

		if (D.L) Debug.LogError("UserInfo.eCurrInGameTutorial: " + UserInfo.eCurrInGameTutorial);
		// 튜토리얼 구간 흐름.
		if (true == InGameInfo.IsTutorialMode) {
			// 1. 장비화면에서는 이전 화면으로 돌아가기만 있어야함.
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameEquip) {
				UnityUtil.SetLayerRecursively(m_btnPause, UnityLayer.Hide);
			} else {
				// 2. 낚시 시작하면 일시정지가 생김으로 바뀌어야함.
				UnityUtil.SetLayerRecursively(m_btnPause, UnityLayer.Show_Input);
			}
		} else {
			// Outside the tutorial only the button's own object gets a layer here, while the
			// tutorial branches set the layer on the whole subtree.
			m_btnPause.gameObject.layer = UnityScene.IsInGame ? UnityLayer.Hide : UnityLayer.Show_Input;
		}
		m_btnBack.gameObject.layer = UnityScene.IsInWorldMap ? UnityLayer.Hide : UnityLayer.Show_Input;
		
	}

	/// <summary>
	/// Hides the mark first, then shows it only in game when a fishtank buying or extension quest,
	/// a gacha quest or an item quest is in progress. Battle mode leaves the mark as it was.
	/// </summary>
	public void UpdateQuestMark()
	{
		if (InGameInfo.IsBattleMode) return;

		if (null != m_objQuestMark) {
			m_objQuestMark.SetActive(false);
		}

		bool bExist_Fishtank = false;
		bExist_Fishtank = QuestInfo.Instance.CheckDoingQuestMatching("fishtank", m_arrCondition);
		bool bExist_Gacha = QuestInfo.Instance.CheckDoingQuestCategory("gacha");
		bool bExist_Item = QuestInfo.Instance.CheckDoingQuestCategory("item");
		m_bExistQuestMark = bExist_Fishtank || bExist_Item || bExist_Gacha;

		// 낚시이면 보이게
		if (UnityScene.IsInGame && m_bExistQuestMark) {
			// 게임 중 퀘스트가 추가 되어 있을 때
			if( null == m_objQuestMark )
			{
				// The mark is created once under the pause button at this local offset and reused
				// afterwards.
				Vector3 pos = new Vector3(2.6f, 6.3f, -1f);
				m_objQuestMark = UnityUtil.LoadQuestMark(m_btnPause.transform, pos);
				// 크기 조정
				m_objQuestMark.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			}

			m_objQuestMark.SetActive(true);
		}
	}
	
	/// <summary>
	/// Animations step before the energy, notice and chat checks, once per frame.
	/// </summary>
	void Update()
	{
		m_aniPanelEnergy.Update();
		m_aniPanelGold.Update();
		m_aniPanelCash.Update();
		m_aniRightTop.Update();
		m_aniRightTopTension.Update();
		AniEnergyText();
		UpdateNotice();
		UpdateChatUI();
	}

	/// <summary>
	/// Every frame outside the game, world map and main title, the chat bar is set to Hide.
	/// </summary>
	void UpdateChatUI()
	{
		if (false == UnityScene.IsInGame && false == UnityScene.IsInWorldMap && false == UnityScene.IsInMainTitle) {
			FishingMessenger.Instance.GetFishingChatUI().SetChatCommonUIState(ChatCommonUIState.Hide);
		}
	}

	/// <summary>
	/// Does nothing until both the notice script and the updater table exist, which happens during
	/// Init.
	/// </summary>
	void UpdateNotice()
	{
		if (null == m_scriptNoticeUI || null == m_delUpdateNotice) return;
		int iIndex = (int)m_scriptNoticeUI.GetUIState();
		if (iIndex < m_delUpdateNotice.Length) {
			m_delUpdateNotice[iIndex]();
		}
	}

	void UpdateNoticeNone()
	{
		m_scriptNoticeUI.Hide();
	}

	void UpdateNoticeWorldMap()
	{
		if(NoticeEventInfo.Instance.bHideEvent)
		{
			m_scriptNoticeUI.Hide();
			return;
		}
		m_scriptNoticeUI.UpdateAll(NoticeEventInfo.Instance.strCurEventLocal, NoticeEventInfo.Instance.strCurEventLeftTime);
	}
	
	/// <summary>
	/// A new teamwork message is saved first and then posted to chat. If the game is paused
	/// (timeScale 0) the notice is hidden instead, and that message is never posted later because
	/// it now matches the saved one. Division and guild-battle notices follow the same rule, but
	/// only while their state is 2.
	/// </summary>
	void UpdateNoticeTeamwork()
	{
		string strMsg = GuildInfo.Teamwork.GetNoticeMessage();
		if (null != strMsg && str_SaveTeamworkMsg != strMsg) {
			str_SaveTeamworkMsg = strMsg;
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (Time.timeScale == 0f) {
				m_scriptNoticeUI.Hide();
				// 불필요하게 메세지 호출됨. 게임 플레잉 중 일시정지 중 다중 공지가 뜬다.
				// 닫아야 하는 부분이 여기만 있는 생각이 중지됨.
			} else {
				// 플레인에서는 이렇게 안하고 다른 곳을 넣어서 내용 갱신이 중첩됨.
				FishingChat.ProcessEventMessage(strMsg);
			}
		}
	}
	
	void UpdateNoticeInGame()
	{
		UpdateDivisionNotice();
		UpdateGuildBattleNotice();
	}
	
	void UpdateDivisionNotice()
	{
		if (UserInfo.Division.m_iState != 2)
			return;

		string strMsg = UserInfo.Division.GetNoticeMessage();

		if (null != strMsg && str_SaveDivisionMsg != strMsg) {
			str_SaveDivisionMsg = strMsg;
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (Time.timeScale == 0f) {
				m_scriptNoticeUI.Hide();
				// 불필요하게 메세지 호출됨. 게임 플레잉 중 일시정지 중 다중 공지가 뜬다.
				// 닫아야 하는 부분이 여기만 있는 생각이 중지됨.
			} else {
				// 플레인에서는 이렇게 안하고 다른 곳을 넣어서 내용 갱신이 중첩됨.
		FishingChat.ProcessEventMessage(strMsg);
		
			}
		}
	}

	void UpdateGuildBattleNotice()
	{
		if (GuildInfo.Battle.m_iState != 2)
			return;

		string strMsg = GuildBattleInfo.GetNoticeMessage();
		
		// 플레인에서는 이렇게 안하고 다른 곳을 넣어서 내용 갱신이 중첩됨.
		if (null != strMsg && str_SaveGuildBattleMsg != strMsg) {
			str_SaveGuildBattleMsg = strMsg;
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (Time.timeScale == 0f) {
				m_scriptNoticeUI.Hide();
				// 불필요하게 메세지 호출됨. 게임 플레잉 중 일시정지 중 다중 공지가 뜬다.
				// 닫아야 하는 부분이 여기만 있는 생각이 중지됨.
			} else {
				FishingChat.ProcessEventMessage(strMsg);
			}
		}
	}
	
	void UpdateNoticeContest()
	{
		// Once the contest is finished, the finish popup opens once, while fishing is Ready,
		// LineBreaking or LooseTension, and then the popup flag stops the rest. During a catch
		// (Loading or later in FISHING_STATE), a success or fail message taken from the last
		// result is posted. Before the finish, new contest messages go to chat, and the notice
		// hides during pause.
		string strMsg = string.Empty;
		// State 종료 되었을 때 띠우기 문구 NoticeCommonUI => ContestInfo.GetNoticeMessage 
		// 문제 해결. 이제 pop-up을 띠우자.
		if (ContestInfo.IsFinish()) {
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (m_bTimeOverPopup) return;
			if (inGameProc.m_eFishingState == FISHING_STATE.Ready) {
				ContestInfo.ShowFinishPopup("#ContestFinish");
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}
			else if (inGameProc.m_eFishingState == FISHING_STATE.LineBreaking || inGameProc.m_eFishingState == FISHING_STATE.LooseTension) {
				ContestInfo.ShowFinishPopup("#ContestFinish");
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}

			if (m_bTimeOverPopup || m_bTimeOverUI) return;

			// Relies on the FISHING_STATE order: states at or after Loading count as a
			// catch in progress, and a single success or fail message is posted, guarded by
			// m_bTimeOverUI.
			if ((int)inGameProc.m_eFishingState >= (int)FISHING_STATE.Loading) {
				// 리절트에서 현상금 대회 정보를 표시 하므로 결과 처리는 상관없음.
				if (UserInfo.LastFishRes.m_bContestTimeover) {
					strMsg = "FM_Rally_FailFish";
				}
				else {
					strMsg = "FM_Rally_SuccessFish";
				}
				FishingChat.ProcessEventMessage(strMsg);
				m_bTimeOverUI = true;
			}
		}
		else {
			// 삐끗하면 바로 닫자. 대회가 떠서 대회를 닫아 현상금 대회하려면 변수를 설정해야함.
			if (Time.timeScale == 0f) {
				m_scriptNoticeUI.Hide();
			}
			
			// 현상금 대회 리젤트에서 정보를 보여주니까 활성화 되어있는 동안은 보지 않도록 함.
			strMsg = ContestInfo.GetNoticeMessage();
			if (null != strMsg && str_SaveContestMsg != strMsg) {
				FishingChat.ProcessEventMessage(strMsg);
				str_SaveContestMsg = strMsg;
			}
		}
	}


	// 주간랭킹(던전)
	void UpdateNoticeDungeon()
	{
		// The finish popup follows the contest rules. During a catch the result message is picked
		// and m_bTimeOverUI is set, but nothing is posted. Before the finish, new dungeon messages
		// are only saved.
		string strMsg = string.Empty;
		// State 종료 되었을 때 띠우기 문구 NoticeCommonUI => ContestInfo.GetNoticeMessage 
		// 문제 해결. 이제 pop-up을 띠우자.
		if (DungeonInfo.IsFinish()) {
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (m_bTimeOverPopup) return;
			if (inGameProc.m_eFishingState == FISHING_STATE.Ready) {
				DungeonInfo.ShowFinishPopup();
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}
			else if (inGameProc.m_eFishingState == FISHING_STATE.LineBreaking || inGameProc.m_eFishingState == FISHING_STATE.LooseTension) {
				DungeonInfo.ShowFinishPopup();
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}
			
			if (m_bTimeOverPopup || m_bTimeOverUI) return;

			if ((int)inGameProc.m_eFishingState >= (int)FISHING_STATE.Loading) {
				// 리절트에서 정보를 표시 하므로 결과 처리는 상관없음.
				if (UserInfo.LastDungeonFishRes.m_bDungeonTimeover) {
					strMsg = "FM_Dungeon_FailFish";
				}
				else {
					strMsg = "FM_Dungeon_SuccessFish";
				}
				// 주간랭킹(던전)시 물고기를 잡으면 나타나는 문제
				// 상단 대화 채팅바?에 뜨는 메세지는 실제로는 여기에서 처리함.
				// 그래서 정지 해주는 것이 필요함. 
				m_bTimeOverUI = true;
			}
			return;
		}
		else {
			strMsg = DungeonInfo.GetNoticeMessage();
			if (null != strMsg && str_SaveDungeonMsg != strMsg) {
				// 주간랭킹(던전)시 아무거나 잡으면 !!! 메세지 표시만 하고 나타나지 않음.
				// 메세지는 Topbar => UpdateNoticeDungeon => DungeonInfo.GetNoticeMessage() 에서 처리함.
				str_SaveDungeonMsg = strMsg;
			}
		}
	}
	
	void UpdateNoticeTest()
	{
		// Differs from the contest updater: the popup opens for Ready or LineBreaking only, and
		// results go straight into the notice strip rather than chat. Before the finish, any test
		// message is rewritten and shown every frame, with 5.0 as the Show argument.
		string strMsg = null;
		// State 종료 되었을 때 띠우기 문구 NoticeCommonUI => ContestInfo.GetNoticeMessage 
		// 문제 해결. 이제 pop-up을 띠우자.
		if (ContestInfo.IsFinish()) {
			InGameProc inGameProc = Singleton<InGameProc>.Instance;
			if (m_bTimeOverPopup) return;
			if (inGameProc.m_eFishingState == FISHING_STATE.Ready) {
				ContestInfo.ShowFinishPopup("#ContestFinish");
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}
			else if (inGameProc.m_eFishingState == FISHING_STATE.LineBreaking) {
				ContestInfo.ShowFinishPopup("#ContestFinish");
				m_scriptNoticeUI.Hide();
				m_bTimeOverPopup = true;
			}
			
			if (m_bTimeOverUI) return;
			
			if ((int)inGameProc.m_eFishingState >= (int)FISHING_STATE.Loading) {
				// 리절트에서 정보를 표시 하므로 결과 처리는 상관없음.
				if (D.L) 
					Debug.LogError("inGameProc.m_eFishingState : " + inGameProc.m_eFishingState);
				
				if (UserInfo.LastFishRes.m_bContestTimeover) {
					strMsg = "FM_Rally_FailFish";
				}
				else {
					strMsg = "FM_Rally_SuccessFish";
				}
				m_scriptNoticeUI.UpdateText(strMsg);
				m_scriptNoticeUI.Show();
				m_bTimeOverUI = true;
			}
		}
		else {
			// 삐끗하면 바로 닫자. 대회가 떠서 대회를 닫아 현상금 대회하려면 변수를 설정해야함.
			if (Time.timeScale == 0f) {
				m_scriptNoticeUI.Hide();
			}
			
			strMsg = ContestInfo.GetTestMessage();
			if (null != strMsg) {
				m_scriptNoticeUI.UpdateText(strMsg);
				m_scriptNoticeUI.Show(5.0f);
			}
		}
	}



	/// <summary>
	/// Runs at most once per real-time second, whatever the frame rate or timeScale. A
	/// LeftEnergySecond of 125 shows "2:05" on every timer label; at full energy the labels are
	/// cleared.
	/// </summary>
	void AniEnergyText()
	{
		// 프레임 속도에 상관없이 1초마다 체크하도록 함.
		if (Time.realtimeSinceStartup - m_fLastEnergyTime < 1f) return;
		m_fLastEnergyTime = Time.realtimeSinceStartup;

		UserInfo.EnergyState eState = UserInfo.Instance.RefreshEnergy();
		if (UserInfo.EnergyState.Change != eState && m_eOldEnergyState == eState) return;
		m_eOldEnergyState = eState;

		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
		UpdateEnergyTextPos();

		if (UserInfo.Data.m_iEnergy < UserInfo.FullEnergy) {
			string strLocalization = string.Empty;
			int iMinute = UserInfo.LeftEnergySecond / 60;
			int iSecond = UserInfo.LeftEnergySecond % 60;
			if (iMinute < 0) iMinute = 0;
			strLocalization = string.Format("{0:0}:{1:00}", iMinute, iSecond);
			foreach (SpriteText ui in m_textEnergyLeftTime) {
				ui.Text = strLocalization;
			}
		}
		else {
			foreach (SpriteText ui in m_textEnergyLeftTime) {
				ui.Text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Three-digit energy (above 99) moves the text to x 22 and scales it to 0.85; otherwise it
	/// uses x 20.58 at normal scale. The choice follows stored energy, so during SetEnergyAfter the
	/// layout already fits the end value.
	/// </summary>
	void UpdateEnergyTextPos()
	{
		if (UserInfo.Data.m_iEnergy > 99) {
			TransformUtil.LocalPositionX(m_textEnergy.transform, 22f);
			m_textEnergy.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		}
		else {
			TransformUtil.LocalPositionX(m_textEnergy.transform, 20.58f);
			m_textEnergy.transform.localScale = Vector3.one;
		}
	}

	void OnBuyCash()
	{
		// Cash and energy purchases wait for the in-game tutorial to end, while gold is blocked by
		// tutorial mode instead.
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
			return;
		
		if (D.L) Debug.Log("TopbarV2UI.OnBuyCash");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// 캐시 이벤트 체크
		if(Check_InAppEvent())
		{
			ShowPopup_InAppEvent();
		}
		else
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	public static bool Check_InAppEvent()
	{
		return false;
	}

	void ShowPopup_InAppEvent()
	{
		if (!EventInfo.IsExistEvent("EV_PACK1"))
		{
			EventInfo.StartEvent("EV_PACK1");
		}

		// 이벤트 카운트 종료일 체크
		DateTime endDateTime;
		if (!EventInfo.GetEventEndDateTime("EV_PACK1", out endDateTime))
		{
			if (D.L) Debug.Log("Fail GetEventEndDateTime");
			return;
		}

		int iCurrCash = UserInfo.Data.m_iCash;
		PopupEventCamera popup = PopupEventCamera.Instantiate();
		popup.Init(endDateTime);
		popup.m_delClose = delegate () {
		};
		popup.m_delCommand = delegate (PopupEventCamera p, bool bLater, bool bYes) {
			if (bYes)
			{
				GameData.PoupShowInAppCashShop(delegate() {
					popup.Hide();
					if(UserInfo.Data.m_iCash > iCurrCash)
					{
						StartCoroutine(BuyCashAfter());
						EventInfo.EndEvent("EV_PACK1");
					}
				});
			}
			else
			{
				popup.Hide();
			}
		};
		
		ItemBoxData data = GameData.GetItemBox("box_0001_01");
		popup.Show(data);
	}
	
	IEnumerator BuyCashAfter()
	{
		yield return new WaitForSeconds(0.5f);

		PopupEventCompleteCamera popup = PopupEventCompleteCamera.Instantiate();
		string boxItemId = "box_0001_01";
		string strCash = Localization.Get("#Cash");
		string strComplete = Localization.Get("#EventComplete", new string[]{strCash});
		string strItemName = Localization.Get(boxItemId);
		string strConfirm = Localization.Get("#EventConfirm", new string[]{strItemName});
		popup.Init(boxItemId, "#DailyBonusSuccessTitle", strComplete, strConfirm);
		popup.m_delClose = delegate () {
			// 팝업으로 표시만 하고 끝내야함.
		};
		popup.Show();
	}

	// Buy Gold 가 Buy Gold Sr로 스프라이트 변경되었음.
	void OnBuyGold()
	{
		if (InGameInfo.IsTutorialMode)
			return;
		
		if (D.L) Debug.Log("TopbarV2UI.OnBuyGold");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		PopupCashV2Camera popup = PopupCashV2Camera.InstantiateGoldShop();
		// After the gold shop closes, quest completion is checked, with 0.4 passed as the delay.
		popup.m_delegateClose = delegate() {
			QuestInfo.CheckQuestCompleteAndShow(0.4f);
		};
		popup.Show();
	}
	
	void OnBuyEnergy()
	{
		if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd) return;
		
		if (D.L) Debug.Log("TopbarV2UI.OnBuyEnergy");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		PopupEnergyV2Camera popup = PopupEnergyV2Camera.Instantiate();
		popup.Show();
	}

	void OnPause()
	{
		if (D.L) Debug.Log("TopbarV2UI.OnPause");
		
		// 배틀 모드일 때는 소리가 다르다.
        if (UnityScene.IsInGame && InGameSceneManager.Instance.isSensorLock) return;
        // In game, the press is ignored silently, with no sound, while the sensor lock is on or
        // during the wind-up-to-casting section. Otherwise the sound differs for battle mode
        // before the pause hook runs.
        if (UnityScene.IsInGame && Singleton<InGameProc>.Instance.m_uiInGamePanel.IsWindUpToCastingSection) return;
        if (InGameInfo.IsBattleMode) { SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress); }
        else { SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm); }
		
		m_delegatePause();
	}

	// 튜토리얼/게임화면 및 보상화면으로 돌아 왔을때 퀘스트 마크 보이게 함.
	// Popup_QuestInfoCamera.cs 에서도 할당/해제가 이루어짐.
	public void ShowButtons()
	{
		// The mark returns only in game while fishing is Ready, and only if the last quest check
		// found a quest; elsewhere it stays as HideButtons left it.
		if (UnityScene.IsInGame && Singleton<InGameProc>.Instance.m_eFishingState == FISHING_STATE.Ready) {
			if (null != m_objQuestMark) {
				m_objQuestMark.SetActive(m_bExistQuestMark);
			}
		}
	}
	public void HideButtons()
	{
		if (null != m_objQuestMark) {
			m_objQuestMark.SetActive(false);
		}
	}

	Transform LoadArrow()
	{
		UnityEngine.Object obj = Resources.Load("Effect/Prefabs/feb_arrow_01");
		if (null == obj && D.L) { Debug.LogError("feb_arrow_01 load error"); }
		GameObject goEffect = Instantiate(obj) as GameObject;
		return goEffect.transform;
	}

	public void InitTutArrow()
	{
		// The arrow is loaded once and reused. HideTutArrow destroys it without clearing the
		// field, but a destroyed Unity object compares equal to null, so a later call loads a
		// fresh arrow.
		if (null == m_tmTutArrow) m_tmTutArrow = LoadArrow();

		Quaternion q = Quaternion.identity;
		q.eulerAngles = new Vector3(0f, 0f, 180f);
		m_tmTutArrow.parent = m_btnPause.transform;
		m_tmTutArrow.rotation = q;
		m_tmTutArrow.localPosition = new Vector3(0f, -5f, -1f);
	}
	
	public void HideTutArrow()
	{
		if (null != m_tmTutArrow) UnityEngine.Object.Destroy(m_tmTutArrow.gameObject);
	}

	//////////
	// 길드.
	// 탑바에 있던 길드 정보가 퀘스트 시스템의 문제로 하단 바로 이동함.
	//////////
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
}
