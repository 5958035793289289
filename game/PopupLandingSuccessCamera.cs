using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result screen after a fish is landed. It is created once when the in-game scene starts
/// (Create) and reached through Instance. The fishing code fills the m_*Set* values and the stamp
/// flags, the landing reply fills the rank data, and Show brings the screen in. Each button is
/// reported to the Show caller as a LandingSuccessEvent; SendFishReward then sends the reward
/// request (sell, aquarium or make-bait) and closes the screen when it is done.
/// </summary>
public class PopupLandingSuccessCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateLandingSuccessEvent(LandingSuccessEvent evt);

	public static PopupLandingSuccessCamera Instance = null;

	public Camera m_cam = null;
	public UIPanel m_panel = null;

	public UIButton m_btnLandingGuide = null;
	public UIButton m_btnAqua = null;
	public UIButton m_btnAquaGuild = null;
	public UIButton m_btnAquaSmall = null;
	public UIButton m_btnMakeLure = null;

	public SpriteText m_textFishName = null;
	public SpriteText[] m_textFishLength = null;
	public SpriteText[] m_textExp = null;
	public SpriteText[] m_textGold = null;
	public SpriteText[] m_textPxp = null;
	public SpriteText[] m_textGuildPoint = null;

	public Transform m_tmAllPointsText = null;
	public Transform m_tmButtonGuild = null;
	public Transform m_tmFishFullGrowthReward = null;
	public Transform m_tmStamp2 = null;
	public Transform m_tmStars = null;
	public Transform m_tmLenGrade = null;

	public GameObject m_objStampNewfish = null;
	public GameObject m_objStampNewrecord = null;
	public GameObject m_objStampBoss = null;
	public GameObject m_objStampBig = null;
	public GameObject m_objStampSpecial = null;

	/// <summary>
	/// Three rows each: world best, friend best, guild battle best.
	/// </summary>
	public Transform[] m_tmRankWorld = null;
	public Transform[] m_tmRankFriend = null;
	public Transform[] m_tmRankGuildBattle = null;

	// Filled by the fishing code before Show.
	public string m_strSetFishID = string.Empty;
	public float m_fSetFishLen = 0f;
	public float m_fSetPoint = 0f;
	public int m_iSetExp = 0;
	public int m_iSetExpBefore = 0;
	public int m_iSetPxp = 0;
	public int m_iSetPxpBefore = 0;
	public int m_iSetGold = 0;
	public int m_iSetGoldBefore = 0;
	public int m_iSetStarCount = 0;

	public bool m_bStampNewfish = false;
	public bool m_bStampNewrecord = false;
	public bool m_bStampBoss = false;
	public bool m_bStampBig = false;
	public bool m_bStampSpecial = false;
	public bool m_bMakeBait = false;

	// Filled from the landing reply.
	public bool m_bReceiveLandingSuccess = false;
	public bool m_bIsGuildBattle = false;
	public bool m_bIsGuildBattleFish = false;
	public bool m_bRankChange = false;
	public bool m_bRankChangeFriend = false;
	public bool m_bRankChangeWorld = false;
	public bool m_bRankChangeGuildBattle = false;

	public PopupLandingSuccessRankData m_rankdataWorld1 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataWorld2 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataWorld3 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataFriend1 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataFriend2 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataFriend3 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataGuildBattle1 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataGuildBattle2 = new PopupLandingSuccessRankData();
	public PopupLandingSuccessRankData m_rankdataGuildBattle3 = new PopupLandingSuccessRankData();

	/// <summary>
	/// Pictures loaded by RequestImage, keyed by the hub user's picture and country.
	/// </summary>
	public Dictionary<string, Texture> m_dicTexProfile = new Dictionary<string, Texture>();
	public Dictionary<string, Texture> m_dicTexCountry = new Dictionary<string, Texture>();

	/// <summary>
	/// Buttons the server asked to grey out ("landing_btn_mod"): a list of button names.
	/// </summary>
	public JSONObject m_jsonGray = null;

	DelegateLandingSuccessEvent m_delegateEvent = null;
	bool m_bShow = false;
	bool m_bTutorial = false;
	bool m_bContestTimeOver = false;
	bool m_bSending = false;

	List<PopupLandingRankingItem> m_listRankItem = new List<PopupLandingRankingItem>();
	List<PopupLandingSuccessRankData> m_listRankData = new List<PopupLandingSuccessRankData>();

	public bool IsShow
	{
		get { return m_bShow; }
	}

	public Camera GetCamera()
	{
		return m_cam;
	}

	public void OnEscape()
	{
		// The result screen is closed only through its buttons.
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	void Start()
	{
		UnityUtil.SetButtonScript(this);

		AddRankRows(m_tmRankWorld, m_rankdataWorld1, m_rankdataWorld2, m_rankdataWorld3);
		AddRankRows(m_tmRankFriend, m_rankdataFriend1, m_rankdataFriend2, m_rankdataFriend3);
		AddRankRows(m_tmRankGuildBattle, m_rankdataGuildBattle1, m_rankdataGuildBattle2, m_rankdataGuildBattle3);

		if (!m_bShow)
			m_panel.Dismiss();
	}

	void AddRankRows(Transform[] arrTm, params PopupLandingSuccessRankData[] arrData)
	{
		for (int i = 0; i < arrTm.Length && i < arrData.Length; ++i)
		{
			m_listRankItem.Add(new PopupLandingRankingItem(arrTm[i]));
			m_listRankData.Add(arrData[i]);
		}
	}

	/// <summary>
	/// The transform of the length grade mark, for the landing guide's highlight.
	/// </summary>
	public Transform GetTransformLenGrade()
	{
		return m_tmLenGrade;
	}

	public void Show(bool bTutorial, float fDelay, DelegateLandingSuccessEvent func)
	{
		m_bTutorial = bTutorial;
		m_delegateEvent = func;
		m_bContestTimeOver = false;
		m_bSending = false;
		m_bShow = true;

		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter(fDelay));
	}

	IEnumerator ShowAfter(float fDelay)
	{
		SendEvent(LandingSuccessEvent.ShowBegin);

		if (fDelay > 0f)
			yield return new WaitForSeconds(fDelay);
		else
			yield return null;

		SetFishInfo();
		SetRankInfo();
		SetGrayButtons();

		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		SendEvent(LandingSuccessEvent.Show);
	}

	void SetFishInfo()
	{
		m_textFishName.Text = Localization.Get(m_strSetFishID);
		SetTexts(m_textFishLength, Localization.GetLengthOfFish(m_fSetFishLen, true));
		SetTexts(m_textExp, string.Format("+{0:n0}", m_iSetExp));
		SetTexts(m_textGold, string.Format("+{0:n0}", m_iSetGold));
		SetTexts(m_textPxp, string.Format("+{0:n0}", m_iSetPxp));
		SetTexts(m_textGuildPoint, string.Format("+{0:n0}", (int)m_fSetPoint));

		// One star child per rarity step.
		for (int i = 0; i < m_tmStars.childCount; ++i)
			m_tmStars.GetChild(i).gameObject.SetActive(i < m_iSetStarCount);

		m_objStampNewfish.SetActive(m_bStampNewfish);
		m_objStampNewrecord.SetActive(m_bStampNewrecord);
		m_objStampBoss.SetActive(m_bStampBoss);
		m_objStampBig.SetActive(m_bStampBig);
		m_objStampSpecial.SetActive(m_bStampSpecial);

		// The guild aquarium button row is offered only for a guild member, and not in the
		// tutorial.
		m_tmButtonGuild.gameObject.SetActive(!m_bTutorial && GuildInfo.Data != null);
		m_btnMakeLure.gameObject.SetActive(!m_bTutorial);
	}

	static void SetTexts(SpriteText[] arrText, string str)
	{
		foreach (SpriteText text in arrText)
			text.Text = str;
	}

	void SetRankInfo()
	{
		for (int i = 0; i < m_listRankItem.Count; ++i)
			m_listRankItem[i].SetRankData(m_listRankData[i]);
	}

	void SetGrayButtons()
	{
		if (m_jsonGray == null || m_jsonGray.list == null)
			return;

		foreach (JSONObject jname in m_jsonGray.list)
		{
			string strName = jname.safeStr;
			foreach (UIButton btn in new UIButton[] { m_btnAqua, m_btnAquaGuild, m_btnAquaSmall, m_btnMakeLure })
			{
				if (btn.name == strName)
					btn.controlIsEnabled = false;
			}
		}
	}

	/// <summary>
	/// Loads the profile picture and the country flag of every ranked user once; each arrival
	/// refreshes the rank rows.
	/// </summary>
	public void RequestImage()
	{
		foreach (PopupLandingSuccessRankData data in m_listRankData)
		{
			if (data.m_nHubUID == 0)
				continue;

			Hub2UserInfo userInfo = Hub2Manager.Instance.GetHub2UserInfo(data.m_nHubUID);
			if (userInfo == null)
				continue;

			string strPicture = userInfo.picture;
			if (!m_dicTexProfile.ContainsKey(strPicture))
			{
				PictureManager.Instance.RequestProfile(data.m_nHubUID, (Texture tex) =>
				{
					if (null == tex || null == this)
						return;
					m_dicTexProfile[strPicture] = tex;
					SetRankInfo();
				});
			}

			string strCountry = userInfo.country;
			if (!m_dicTexCountry.ContainsKey(strCountry))
			{
				PictureManager.Instance.RequestCountryFlag(data.m_nHubUID, (Texture tex) =>
				{
					if (null == tex || null == this)
						return;
					m_dicTexCountry[strCountry] = tex;
					SetRankInfo();
				});
			}
		}
	}

	/// <summary>
	/// Sends the reward request for the landed fish. iRewardAction: 1 keep in the aquarium
	/// strAquaID, 2 sell, 3 make bait. iAquaLeftCount is the number of free places left in that
	/// aquarium. In the guild's teamwork round the catch is claimed as the round's reward.
	/// </summary>
	public void SendFishReward(string strAquaID, int iAquaLeftCount, int iRewardAction)
	{
		if (m_bSending)
			return;
		m_bSending = true;

		// A catch of the guild's teamwork round is the round's reward: its answer carries the round's
		// chest with the tries left, which the round's screen shows next.
		if (InGameInfo.IsTeamworkMode)
		{
			PhpManager.Instance.SendRequest(new FishingReqGuildGoldenReward(), (FishingResGuildGoldenReward res) =>
			{
				m_bSending = false;
				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}
				Hide();
			});
			return;
		}

		FishingReqFishReward2 req = new FishingReqFishReward2();
		req.m_iLevel = UserInfo.Data.m_iLevel;
		req.m_strFishID = m_strSetFishID;
		req.m_fFishLength = m_fSetFishLen;
		req.m_fFightingTime = TargetFishInfo.m_fFightingTime;
		req.m_iAddGold = m_iSetGold;
		req.m_iAddExp = m_iSetExp;
		req.m_fFishPoint = m_fSetPoint;
		req.m_iFishGrade = TargetFishInfo.m_iFishGrade;
		req.m_strMapID = MapInfo.currentMap.m_strID;
		FishingContest contest = ContestInfo.GetCurrentContestData(MapInfo.currentMap.m_strID);
		req.m_strContestID = contest != null ? contest.m_strID : string.Empty;
		req.m_strAquariumID = strAquaID;
		req.m_iAquariumMaxSize = iAquaLeftCount;
		req.m_bStampBoss = m_bStampBoss;
		req.m_bStampSpecial = m_bStampSpecial;
		req.m_bStampBigFish = m_bStampBig;
		req.m_bStampNewRecord = m_bStampNewrecord;
		req.m_bStampNewFish = m_bStampNewfish;
		req.m_iRewardAction = iRewardAction;

		PhpManager.Instance.SendRequest(req, (FishingResFishReward2 res) =>
		{
			m_bSending = false;
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			if (m_bContestTimeOver)
			{
				SendEvent(LandingSuccessEvent.ContestTimeover);
				return;
			}

			// A make-bait reward stays on screen: RewardSettingForMakeBait has shown what it gave.
			if (iRewardAction != 3)
				Hide();
		});
	}

	/// <summary>
	/// Shows what a make-bait reward gave, in place of the catch rewards.
	/// </summary>
	public void RewardSettingForMakeBait(int iAddGold, int iAddCash, int iAddExp, int iAddEnergy, long nAddGuildGold)
	{
		m_bMakeBait = true;
		SetTexts(m_textGold, string.Format("+{0:n0}", iAddGold + iAddCash));
		SetTexts(m_textExp, string.Format("+{0:n0}", iAddExp));
		SetTexts(m_textPxp, string.Format("+{0:n0}", iAddEnergy));
		SetTexts(m_textGuildPoint, string.Format("+{0:n0}", nAddGuildGold));
	}

	/// <summary>
	/// Set by the reward reply when the contest of this map ended while fishing; the reward
	/// callback then reports ContestTimeover instead of closing.
	/// </summary>
	public void SetContestTimeOver()
	{
		m_bContestTimeOver = true;
	}

	public void Hide()
	{
		if (!m_bShow)
			return;
		m_bShow = false;

		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_jsonGray = null;
		m_bMakeBait = false;

		SendEvent(LandingSuccessEvent.Hide);
	}

	void SendEvent(LandingSuccessEvent evt)
	{
		if (m_delegateEvent != null)
			m_delegateEvent(evt);
	}

	void OnSell()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SendEvent(LandingSuccessEvent.Sell);
	}

	void OnAqua()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SendEvent(LandingSuccessEvent.Aqua);
	}

	void OnAquaGuild()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SendEvent(LandingSuccessEvent.AquaGuild);
	}

	void OnMakeLure()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SendEvent(LandingSuccessEvent.MakeLure);
	}

	void OnShare()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		SendEvent(LandingSuccessEvent.Share);
	}

	public static PopupLandingSuccessCamera Create()
	{
		UnityEngine.Object objClass = Resources.Load("UI/PopupPanel/PopupLandingSuccessCamera");
		if (objClass == null)
		{
			if (D.L) Debug.LogError("PopupLandingSuccessCamera Create Fail");
			return null;
		}
		GameObject goClass = GameObject.Instantiate(objClass) as GameObject;
		return goClass.GetComponent<PopupLandingSuccessCamera>();
	}
}
