/*
 * Runs the weekly mission popup: a scrolling list of reward rows, a countdown, an NPC image and
 * its own gold, cash and energy top bar. Init must run before Show, because it collects the
 * particle systems, builds the rows and fills every text that Show and Hide later rely on. Each
 * row's delegates write the tapped row's data into m_currentMissionData, which GoShortCut then
 * reads to pick a destination. A reward claim goes from a server request to ReceiveReward and
 * RefreshList. HideAfter stops the effects, destroys the popup, pops it from the popup and top-bar
 * stacks, and reports through m_delHideAfter whether a shortcut caused the close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupWeeklyMissionCamera : MonoBehaviour, ITopbar, IPopupCamera
{
	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	[Header("Top UI")]
	public SpriteText m_textTitle;
	public SpriteText m_textLebi;
	[Header("TopBar UI")]
	public SpriteText m_textEnergy;
	public SpriteText m_textGold;
	public SpriteText m_textCash;
	public Transform m_tmEnergy;
	public Transform m_tmGold;
	public Transform m_tmCash;
	[Header("Center UI")]
	public TimerUI m_timer;
	public SpriteText m_textTimer;
	public Transform m_tmNpcPos;
	public Transform m_tmParticles;
	private ParticleSystem[] m_arrParticles;
	public SpriteText m_textInfo;
	public UIScrollList m_scroll;
	private List<PopupWeeklyMissionItem> m_listMissionItem = new List<PopupWeeklyMissionItem>();
	private FishingWeeklyMissionRewardData m_currentMissionData;
	[Header("Bottom UI")]
	public UIButton m_button;

	/// <summary>
	/// Returns the camera on this same GameObject, which the top-bar methods use to project the
	/// gold, cash and energy transforms into screen space.
	/// </summary>
	public Camera GetCamera()
	{
		return base.GetComponent<Camera>();
	}

	/// <summary>
	/// While a reward can still be claimed, Escape is ignored and the popup stays open; otherwise
	/// the popup closes with no delay.
	/// </summary>
	public void OnEscape()
	{
		if (WeeklyMissionEventInfo.Instance.CanReceive())
			return;
		Hide(0f);
	}
	
	void Awake()
	{
		m_button.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void Start()
	{
		// The backdrop fade lasts 0.5 and maps progress v to half opacity, so a fully shown
		// backdrop has alpha 0.5 (v = 1 gives 0.5). On BeginShow the image is sized to 1.1 times
		// the full screen before it turns on, and on EndHide it turns off.
		m_aniBlack = new TimeAnimation(0.5f, delegate(float v, TimeAnimation.Ani ani)
		{
			m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
			if (ani == TimeAnimation.Ani.BeginShow)
			{
				UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
				m_imgBlack.gameObject.SetActive(true);
			}
			else if (ani == TimeAnimation.Ani.EndHide)
			{
				m_imgBlack.gameObject.SetActive(false);
			}
		});
		// Starts hidden at once; Update advances this animation every frame.
		m_aniBlack.HideJust();
	}
	
	public void Init()
	{
		UnityUtil.SetButtonScript(this);

		// The particle array is collected once here and stopped so nothing plays before a reward
		// is claimed. ReceiveReward and HideAfter both iterate this array, so Init must run before
		// either of them.
		m_arrParticles = m_tmParticles.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem p in m_arrParticles)
		{
			p.loop = false;
			p.Stop();
		}

		// SetData builds the rows, LoadMissionNPC places the NPC, SetUI fills the title, info,
		// timer and button texts, and SetShow writes the top-bar values without animation.
		SetData();
		LoadMissionNPC();
		SetUI();
		SetShow();
	}

	void SetData()
	{
		m_listMissionItem.Clear();

		// Creates one row per reward entry, in index order from 0 to total - 1, and reads that
		// many entries from ArrWeeklyMissionReward.
		int total = WeeklyMissionEventInfo.Instance.GetTotalRewardCount();
		for (int i = 0; i < total; i++)
		{
			FishingWeeklyMissionRewardData data = WeeklyMissionEventInfo.Instance.ArrWeeklyMissionReward[i];
			PopupWeeklyMissionItem item = PopupWeeklyMissionItem.Instantiate();
			item.Init(data);
			// Claim flow: the row's data is remembered, and the loading view and input lock stay
			// up until the response arrives. Both are released before the failure check, so a
			// failed response also gives input back before the error message appears.
			item.m_delReceiveClick = delegate (PopupWeeklyMissionItem missionItem) {
				m_currentMissionData = missionItem.Data;
				FishingReqWeeklyMissionReward req = new FishingReqWeeklyMissionReward();
				req.m_iMissionIndex = -1;	// 완료된 마지막 것을 달라는 미션.
				PluginManager.Instance.ShowLoading();
				UIManager.SafeLockInput();
				PhpManager.Instance.SendRequest(req, delegate (FishingResWeeklyMissionReward res) {
					if (D.L) Debug.Log(res.ToString());
					PluginManager.Instance.HideLoading();
					UIManager.SafeUnlockInput();
					if (res.IsReturnFail)
					{
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}
					// StartCoroutine runs ReceiveReward synchronously up to its first yield. The
					// Add* amounts are therefore read and reset before UpdateData refreshes the
					// rows.
					WeeklyMissionEventInfo.Instance.Effect = true;
					StartCoroutine(ReceiveReward());
					UpdateData();

					// 새로운 소식을 체크한다.
					missionItem.PlayComplete(true);
					// The new-mark flag is recomputed after each claim. Once nothing is claimable,
					// the button becomes OK, and OnYes then closes the popup instead of claiming.
					UserInfo.Instance.IsNewWeeklyMission = WeeklyMissionEventInfo.Instance.CanReceive();
					MainTitleScene.Instance.UpdateNewMark();	// 낚시터의 상단.
					if (!WeeklyMissionEventInfo.Instance.CanReceive())
						m_button.LocalizedText = "#ButtonOK";

				});

			};

			item.m_delToolTip = delegate (PopupWeeklyMissionItem popup) {
				m_currentMissionData = popup.Data;
				// An empty tooltip key means the row has no tooltip, so nothing is shown.
				if (m_currentMissionData.m_strToolTip.Length == 0)
					return;
				string szToolTip = Localization.Get(m_currentMissionData.m_strToolTip);
				GParticleCamera.ShowToolTip(szToolTip, m_panel.transform, TextAnchor.MiddleRight);
			};

			// GoShortCut reads m_currentMissionData, so the row's data must be stored first.
			item.m_delShortCut = delegate (PopupWeeklyMissionItem popup) {
				m_currentMissionData = popup.Data;
				GoShortCut();
			};

			item.m_delItemClick = delegate (PopupWeeklyMissionItem popup) {
				m_currentMissionData = popup.Data;
			};

			// When a row's effect finishes, the pending notice is shown once. The flag and the
			// message are then cleared so the notice never repeats.
			item.m_delEffectDone = delegate () {
				if (WeeklyMissionEventInfo.Instance.IsNewMailNotice && WeeklyMissionEventInfo.Instance.NoticeMessage.Length > 0)
				{
					PopupCamera.InstantiateSimple(Localization.Get(WeeklyMissionEventInfo.Instance.NoticeMessage));
				}
				WeeklyMissionEventInfo.Instance.IsNewMailNotice = false;
				WeeklyMissionEventInfo.Instance.NoticeMessage = string.Empty;
			};



			// Each row goes into the scroll view for display and into m_listMissionItem, which
			// RefreshList, OnYes and the BringIn handler walk.
			m_scroll.AddItem(item.gameObject);	// 리스트.
			m_listMissionItem.Add(item);
		}
	}

	/// <summary>
	/// Flies gold, cash and energy particles from the last input position. It then waits 0.3
	/// seconds, plus any time the loading camera is shown, and fires the shuffled fireworks one at
	/// a time with a random 0.4 to 0.7 second gap. For example, three systems take about 1.2 to 2.1
	/// seconds after the wait.
	/// </summary>
	IEnumerator ReceiveReward()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);

		UnityUtil.Shuffle(m_arrParticles);

		int addGold = WeeklyMissionEventInfo.Instance.AddGold;
		int addCash = WeeklyMissionEventInfo.Instance.AddCash;
		int addEnergy = WeeklyMissionEventInfo.Instance.AddEnergy;
		GParticleCamera.PlayGold(addGold, GParticleCamera.LastInputPosition);
		GParticleCamera.PlayCash(addCash, GParticleCamera.LastInputPosition);
		GParticleCamera.PlayEnergy(addEnergy, GParticleCamera.LastInputPosition);
		GParticleCamera.RefreshTopbarEnergy();
		// The amounts are cleared right after being read so a later claim does not play them
		// again.
		WeeklyMissionEventInfo.Instance.ResetRewardVal();

		yield return new WaitForSeconds(0.3f);

		while (LoadingCamera.IsShow)
			yield return null;

		foreach (ParticleSystem p in m_arrParticles)
		{
			p.loop = true;
			p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
		}
		// Looping is switched off after all systems have started, so each one finishes its current
		// cycle and then stops by itself.
		foreach (ParticleSystem p in m_arrParticles)
		{
			p.loop = false;
		}
	}

	void UpdateData()
	{
		RefreshList();
	}

	/// <summary>
	/// Rows are matched to fresh data by m_iType rather than by index, and the first entry with a
	/// matching type wins. The info text changes only when at least one reward has been received;
	/// otherwise it keeps its current value.
	/// </summary>
	void RefreshList()
	{
		var arrayData = WeeklyMissionEventInfo.Instance.ArrWeeklyMissionReward;
		foreach (PopupWeeklyMissionItem missionItem in m_listMissionItem)
		{
			foreach (FishingWeeklyMissionRewardData data in arrayData)
			{
				if (data.m_iType == missionItem.Data.m_iType)
				{
					missionItem.UpdateData(data);
					break;
				}
			}
		}

        int receiveCnt = WeeklyMissionEventInfo.Instance.GetReceivedRewardCount();
        if (receiveCnt > 0)
        {
            string strInfo = Localization.Get("#WeeklyMissionEventComplete{0}", receiveCnt);
            m_textInfo.LocalizedText = strInfo;
        }
	}

	void SetUI()
	{
		SetTimerUI();

		int receiveCnt = WeeklyMissionEventInfo.Instance.GetReceivedRewardCount();
		int totalCnt = WeeklyMissionEventInfo.Instance.GetTotalRewardCount();
		// When every reward is received, the completion text shows the total (for example 5 of 5
		// gives the text with 5). Otherwise the general info text is shown.
		string strInfo = (receiveCnt == totalCnt) ? Localization.Get("#WeeklyMissionEventComplete{0}", totalCnt) : Localization.Get("#WEEKLY_MISSION_INFO");
		
		m_textTitle.LocalizedText = "#WEEKLY_MISSION_TITLE";
		m_textInfo.LocalizedText = strInfo;
		m_textTimer.LocalizedText = "#RESET_REMAIN_TIME";

		// The button label mirrors the two branches of OnYes: claim the next reward, or close.
		if (WeeklyMissionEventInfo.Instance.CanReceive())
			m_button.LocalizedText = "#QuestGetReward";
		else
			m_button.LocalizedText = "#ButtonOK";
	}

	void SetTimerUI()
	{
		m_timer.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
		m_timer.SetMode(TimerUI.Mode.CoolTime, TimerUI.ShowType.Day);
		// The countdown shows the event's remaining time in day format. Its time-over delegate is
		// empty, so reaching zero triggers nothing here.
		m_timer.SetTime(WeeklyMissionEventInfo.Instance.GetRemainTime(), true);
		m_timer.SetDelegateTimeOver(delegate () {
		});
	}

	void LoadMissionNPC()
	{
		// The NPC is instantiated only once per popup instance. It is parented to the anchor,
		// scaled to 0.8, turned 180 degrees around Y and centred, while its image is initialised
		// on every call.
		if (m_objNPC == null)
		{
			Object objNPC = Resources.Load("UI/Common/feb_npc");
            if(objNPC == null && D.L)
            {
                Debug.LogError("o null");
            }
			m_objNPC = Instantiate(objNPC) as GameObject;
			Transform tm = m_objNPC.transform;
			tm.parent = m_tmNpcPos;
			tm.localScale = new Vector3(0.8f, 0.8f, 1f);
			tm.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			tm.localPosition = Vector3.zero;
		}
		NpcImage npc = m_objNPC.GetComponent<NpcImage>();
		npc.Init(NPC_Type.Small, NPC_ID.NPC04);
	}

	public delegate void DelegateHideAfter(bool bShortcut);
	public delegate void DelegateRequestRewardAfter(int iSuccessNo, bool bNewMail);

	private TimeAnimation m_aniBlack;
	/// <summary>
	/// Set by GoShortCut, passed to m_delHideAfter when the popup closes, and then reset to false.
	/// </summary>
	private bool m_bHideAndShortCut;
	public DelegateHideAfter m_delHideAfter;
	private GameObject m_objNPC;

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Stores the close callback, points the bottom button at this component and starts the show
	/// sequence.
	/// </summary>
	public void Show(bool bSkip, DelegateHideAfter delegateHideAfter)
	{
		m_delHideAfter = delegateHideAfter;
		m_button.scriptWithMethodToInvoke = this;
		StartCoroutine(ShowAfter());
	}	

	/// <summary>
	/// Pushing onto the popup and top-bar stacks lets reward particles target this popup's bar.
	/// After one frame the backdrop starts fading in, and the panel comes in once half of the
	/// animation's Max has passed.
	/// </summary>
	IEnumerator ShowAfter()
	{
		PopupCameraManager.Push(this, this.GetType().ToString());
		GParticleCamera.PushTopbar(this);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		yield return null;

		m_aniBlack.Show(true);
		yield return new WaitForSeconds(m_aniBlack.Max * 0.5f);

		m_panel.BringIn();
		// When the panel's BringIn completes, every row refreshes its scrolling text and its
		// button animation.
		m_panel.PopupComponentEvent += delegate(object sender, PCEventArgs e)
		{
			if (e.Type == PCEventType.BringIn)
			{
				foreach (PopupWeeklyMissionItem missionItem in m_listMissionItem)
				{
					missionItem.SetScrollText();
					missionItem.UpdateButtonAni();
				}
			}
		};

		// 새로운 소식을 체크한다.
		UserInfo.Instance.IsNewWeeklyMission = WeeklyMissionEventInfo.Instance.CanReceive();
		MainTitleScene.Instance.UpdateNewMark();	// 낚시터의 상단.
	}

	/// <summary>
	/// Shows the fixed weekly-mission tooltip anchored to the right middle of the panel.
	/// </summary>
	void OnToolTipPress()
	{
		string szToolTip = Localization.Get("#WEEKLY_MISSION_TOOLTIP");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowToolTip(szToolTip, m_panel.transform, TextAnchor.MiddleRight);
	}
	void OnTotalAchieveToolTip()
	{
		string szToolTip = Localization.Get("#WEEKLY_MISSION_TOTAL_ACHIEVE_TOOLTIP");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowToolTip(szToolTip, m_panel.transform, TextAnchor.MiddleRight);
	}

	/// <summary>
	/// Does nothing when no row has been tapped yet. Otherwise it leaves the top-bar and popup
	/// stacks, starts the hide, and opens the destination for the mission type. The shop and friend
	/// destinations reopen the weekly mission popup on close if IsNewWeeklyMission is still set,
	/// while types not listed only close the popup.
	/// </summary>
	void GoShortCut()
	{
		if (m_currentMissionData == null)
		{
			return;
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_bHideAndShortCut = true;
		GParticleCamera.PopTopbar(this);
		PopupCameraManager.Pop(this);
		Hide(0f);
		switch ((WeeklyMissionEventInfo.WeeklyMissionType)m_currentMissionData.m_iType)
		{
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_Battle:
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_Battle2:
				LoadingCamera.BringIn(false);
				BattleInfo.SetEscapeScene(UnityScene.CurrentSceneName);
				UnityScene.GoBattle();
				break;
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_SkillTraining:
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_SkillTraining2:
				LoadingCamera.BringIn(false);
				UnityScene.GoSkillPractice();
				break;
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_EquipEvolution:
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_EquipDisassemble:
				ShopPanel.s_box = Box.MyKit;
				ShopPanel.s_category = Category.Rod;
				ShopInfo.Instance.Show();
				ShopInfo.Instance.m_delegateHide = delegate () {
					if (UserInfo.Instance.IsNewWeeklyMission)
						MainTitleScene.Instance.ShowWeeklyMissionEvent(true);
				};
				break;
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_UseBooster:
				ShopPanel.s_box = Box.MyKit;
				ShopPanel.s_category = Category.Etc;
 				ShopInfo.Instance.Show();
					ShopInfo.Instance.m_delegateHide = delegate () {
					if (UserInfo.Instance.IsNewWeeklyMission)
						MainTitleScene.Instance.ShowWeeklyMissionEvent(true);
				};
				break;
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_SendEnergy:
				// 에너지 보내기
				PopupFriendV3Camera.InstantiateAndShow(delegate () {
					MainTitleBottomUI.Instance.UpdateNewMark();

					if (UserInfo.Instance.IsNewWeeklyMission)
						MainTitleScene.Instance.ShowWeeklyMissionEvent(true);
				});
				break;
			case WeeklyMissionEventInfo.WeeklyMissionType.WeeklyMissionType_GoldChest:
				// 실버박스 가챠 상자.
				UnityScene.GoGachaWithSilverBox();
				break;
		}
	}

	void OnYes()
	{
		// If a reward is claimable, Receive is called on every row whose type matches the next
		// mission. When no next mission is returned, nothing happens and the popup stays open.
		if (WeeklyMissionEventInfo.Instance.CanReceive())
		{
			FishingWeeklyMissionRewardData next = WeeklyMissionEventInfo.Instance.GetNextReceiveMission();
			if (next != null)
			{
				for (int i = 0; i < m_listMissionItem.Count; i++)
				{
					if (m_listMissionItem[i].Data.m_iType == next.m_iType)
						m_listMissionItem[i].Receive();
				}
			}
		}
		else
		{
			Hide(0f);
		}
	}

	void Hide(float fDelay)
	{
		StartCoroutine(HideAfter(fDelay));
	}

	/// <summary>
	/// Input is locked for the whole close. Particles stop first; then, after fDelay, the scroll
	/// hides, the panel is dismissed and the backdrop fades for 0.3 seconds. Destroy takes effect
	/// only at the end of the frame, so the pops and the callback that follow still run.
	/// </summary>
	IEnumerator HideAfter(float fDelay)
	{
		UIManager.SafeLockInput();

		foreach (ParticleSystem p in m_arrParticles)
		{
			p.loop = false;
			p.Stop();
		}

		yield return new WaitForSeconds(fDelay);

		m_scroll.gameObject.SetActive(false);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		yield return new WaitForSeconds(0.3f);

		UIManager.SafeUnlockInput();

		GameObject.Destroy(this.gameObject);

		GParticleCamera.PopTopbar(this);
		PopupCameraManager.Pop(this);
		if (m_delHideAfter != null)
		{
			m_delHideAfter.Invoke(m_bHideAndShortCut);
			m_bHideAndShortCut = false;
		}
		yield break;
	}

	/// <summary>
	/// Loads and instantiates the popup prefab. Returns null if the resource is missing or the
	/// prefab lacks this component; in the second case the new instance is destroyed.
	/// </summary>
	public static PopupWeeklyMissionCamera Instantiate()
	{
		Object popupObject = Resources.Load("UI/PopupPanel/PopupWeeklyMissionCamera");
		if (null == popupObject)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupWeeklyMissionCamera) fail");
			return null;
		}
		GameObject go = Instantiate(popupObject) as GameObject;
		PopupWeeklyMissionCamera weeklyCam = go.GetComponent<PopupWeeklyMissionCamera>();
		if (null == weeklyCam)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupWeeklyMissionCamera) -> GetComponent<PopupWeeklyMissionCamera>() fail");
			if (go != null)
				Destroy(go);
			return null;
		}
		return weeklyCam;
	}

	#region [ ITopbar ]
	public Component GetComponent()
	{
		return this;
	}

	/// <summary>
	/// Screen-space target where gold particles fly to.
	/// </summary>
	public Vector3 GetGoldScreenPos()
	{
		return GetCamera().WorldToScreenPoint(m_tmGold.position);
	}

	public Vector3 GetCashScreenPos()
	{
		return GetCamera().WorldToScreenPoint(m_tmCash.position);
	}

	public Vector3 GetXpScreenPos()
	{
		return GParticleCamera.GetFirstXpScreenPos(GetComponent());
	}

	public Vector3 GetEnergyScreenPos()
	{
		return GetCamera().WorldToScreenPoint(m_tmEnergy.position);
	}

	/// <summary>
	/// Parses the displayed value after removing the commas that {0:n0} inserts, so "12,345"
	/// becomes 12345. It then animates from that number to the current gold.
	/// </summary>
	public void SetGold()
	{
		string strGold = this.m_textGold.Text.Replace(",", string.Empty);
		int startGold = int.Parse(strGold, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		StartCoroutine(SetGoldAfter(startGold, UserInfo.Data.m_iGold));
	}

	/// <summary>
	/// Writes the top-bar values directly with no animation. Lebi is shown only when IsLebi is set,
	/// and each text is then resized to fit a single line.
	/// </summary>
	public void SetShow()
	{
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

		// 레비 잔액 표시.
		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			// 레비 안봄.
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
		}

		Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
		Localization.ResizeToSinglelineText(m_textCash, m_textCash.Text);
		Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
	}

	/// <summary>
	/// The balance stays 0 when there is no in-app plugin, so 0 is displayed. A negative balance
	/// hides the text.
	/// </summary>
	public void UpdateCurLebi()
	{
		int cur = 0;
		if (PluginManager.Instance.InAppPlugIn)
		{
			cur = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}

		if (cur >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Show_NoInput);
			m_textLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + cur.ToString();
		}
		else
		{
			// 레비 안봄.
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
		}
	}

	public void SetCash()
	{
		string strCash = this.m_textCash.Text.Replace(",", string.Empty);
		int startCash = int.Parse(strCash, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		StartCoroutine(SetCashAfter(startCash, UserInfo.Data.m_iCash));

		// 레비 잔액 표시.
		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			// 레비 안봄.
			UnityUtil.SetLayerRecursively(m_textLebi.transform, UnityLayer.Hide);
		}
	}

	public void SetExp()
	{
	}

	public void SetEnergy()
	{
		// The starting value is the part before the slash, so "30/50" gives 30.
		string[] arrEnergy = m_textEnergy.Text.Split('/');
		int startEnergy = int.Parse(arrEnergy[0]);
		StartCoroutine(SetEnergyAfter(startEnergy, UserInfo.Data.m_iEnergy));
	}

	/// <summary>
	/// The loop runs at least once and counts one second of real time. The last line writes the
	/// exact end value so the final frame's rounding never leaves a nearby number on screen.
	/// </summary>
	IEnumerator SetEnergyAfter(int start, int end)
	{
		SpriteText text = m_textEnergy;

		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			// Eased from start to end over one second of real time, so a paused time scale does
			// not freeze it; at 0.5 seconds QuadraticOut is about three quarters of the way.
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, r, 1f, start, end);
			text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
			yield return null;
		}
		while (delta < life);
		text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);
		m_textEnergy.ResizeByLineCount(1);
	}

	/// <summary>
	/// Uses the same one-second real-time easing as the energy counter, with thousands separators
	/// in the text.
	/// </summary>
	IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText text = m_textGold;

		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.QuadraticOut, r, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		} 
		while (delta < life);
		text.Text = string.Format("{0:n0}", end);
		m_textGold.ResizeByLineCount(1);
	}

	IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = m_textCash;

		float last = Time.realtimeSinceStartup;
		float life = 1f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, r, 1f, start, end);
			text.Text = string.Format("{0:n0}", cur);
			yield return null;
		}
		while (delta < life);
		text.Text = string.Format("{0:n0}", end);
		m_textCash.ResizeByLineCount(1);
	}

	/// <summary>
	/// This popup has no guild values: both positions are zero and both guild setters do nothing.
	/// </summary>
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
}
