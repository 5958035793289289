/*
 * A row in the lounge battle list that shows one friend's current battle round and switches
 * between battle, waiting and reward buttons. Set stores the round and friend data. SetBattleInfo
 * then turns the numeric round state into m_eBattleInfo and fills the texts, and UpdateUI shows
 * the matching button, guide arrow and new mark. Pressing battle sends a refresh request and takes
 * the round again from UserInfo.ListFishingBattle. The row then either redraws itself, when the
 * state changed, or opens the fish-select or detail popup. Pressing reward sends a reward request
 * and then refreshes the list popup's current page.
 */
using System;
using UnityEngine;

// 홈 > 라운지 > 배틀 > 배틀 회차 리스트 아이템
public class FishingBattleItem : MonoBehaviour {
	/// <summary>
	/// Cached in Awake so other code can read the transform without calling the property again.
	/// </summary>
	[HideInInspector]
	public Transform m_tm;

	public UIButton m_btnSlideArea;

	public SpriteText m_textUserLevel;
	public SpriteText m_textName;
	public SpriteText m_textFishName;			// 내가 잡을 물고기 이름
	public SpriteText m_textLastPlay;
	public SpriteText m_textLastPlayShadow;
	public SpriteText m_textBattleCount1;		// 내가 잡은 진행상태
	public SpriteText m_textBattleCount2;
	public SpriteText m_textReward;

	public SpriteRoot m_imgProfileOutline;
	
	public GameObject m_picCountry;
	public GameObject m_picProfile;
	public SpriteRoot m_imgBattleIcon;

	// 배틀버튼 타입
	public GameObject m_objBtnBattle;
	public GameObject m_objBgDoing;
	public GameObject m_objBgNone;
	public GameObject m_objBtnWaiting;
	public GameObject m_objBtnReward;

	public DivisionIconManager m_divisionIconManager;
	DivisionIcon m_divisionIcon;

	GameObject m_objNewMark;
	
	/// <summary>
	/// Local offsets under the battle button for the guide arrow and the new mark, which
	/// UpdateGuideArrow and UpdateNewMark load there.
	/// </summary>
	Vector3 m_vGuideArrowPos = new Vector3(-7.5f, 0f, -2f);
	Vector3 m_vNewMarkPos = new Vector3(6.5f, 5.3f, -2f);

	/// <summary>
	/// Turns the loaded arrow 90 degrees about Z.
	/// </summary>
	Quaternion m_qtArrow = Quaternion.Euler(new Vector3(0f, 0f, 90f));

	UIButton m_btnBattle;
	UIButton m_btnWaiting;
	UIButton m_btnReward;

	FishingBattleInfo m_infoData;		// 현재 배틀 회차 정보
	FriendV4Info m_data;				// 라운지에서 등록해준 친구 정보
	
	/// <summary>
	/// Starts as Invalid. Set always runs SetBattleInfo before UpdateUI, so a real state is in
	/// place before the buttons are chosen.
	/// </summary>
	BattleInfo.BattleState m_eBattleInfo = BattleInfo.BattleState.Invalid;

	int m_iIdx;

	GameObject m_objArrow;

	[HideInInspector]
	public float m_fOldY = -9999f;

	/// <summary>
	/// Grey-blue tint used for the battle icon and the count labels when no battle is active.
	/// </summary>
	Color Color_NoneState = new Color(0.66f, 0.74f, 0.79f, 1f);

	void Awake() {
		m_tm = transform;

		// The flag stays off until the RequestCountryFlag callback delivers a texture and turns it
		// back on.
		if(m_picCountry != null) {
			m_picCountry.gameObject.SetActive(false);
		}
	}

	void Start() {
		UnityUtil.SetButtonScript(this);
	}

	void Update() {
		// 보상획득 버튼 애니메이션		
		if(m_eBattleInfo == BattleInfo.BattleState.Reward) {
			// m_btnReward is only assigned in UpdateUI. Every path that sets the Reward state
			// calls UpdateUI right after SetBattleInfo, so it is set before this line runs.
			m_btnReward.transform.localScale = PopupFishingBattleCamera.Instance.m_vRewardBtnScale;
		}
	}

	public FishingBattleInfo GetData() {
		return m_infoData;
	}

	public void SetIndex(int iNewIdx) {
		m_iIdx = iNewIdx;
	}

	public int GetIndex() {
		return m_iIdx;
	}

	// 배틀버튼 타입 갱신
	public void ResetUI() {
		UpdateUI();
	}

	public void UpdateUI() {
		// m_infoData가 null이면, 배틀회차가 없던지 Invalid 상태에서 왔다.
		if(m_infoData == null) {
			m_eBattleInfo = BattleInfo.BattleState.None;
		}

		// Each button component is looked up once and cached in its field.
		if(m_btnBattle == null) {
			m_btnBattle = m_objBtnBattle.GetComponent<UIButton>();
		}

		if(m_btnWaiting == null) {
			m_btnWaiting = m_objBtnWaiting.GetComponent<UIButton>();
		}

		if(m_btnReward == null) {
			m_btnReward = m_objBtnReward.GetComponent<UIButton>();
		}

		switch(m_eBattleInfo) {
			// None and Battle both show the battle button. They differ only in which background
			// layer is visible and in the icon tint.
			case BattleInfo.BattleState.None:
				m_objBtnBattle.SetActive(true);
				m_objBtnWaiting.SetActive(false);
				m_objBtnReward.SetActive(false);

				m_btnBattle.scriptWithMethodToInvoke = this;

				UnityUtil.SetLayerRecursively(m_objBgNone, UnityLayer.Show_NoInput);
				UnityUtil.SetLayerRecursively(m_objBgDoing, UnityLayer.Hide);
				m_imgBattleIcon.Color = Color_NoneState;
				break;
			case BattleInfo.BattleState.Battle:
				m_objBtnBattle.SetActive(true);
				m_objBtnWaiting.SetActive(false);
				m_objBtnReward.SetActive(false);

				m_btnBattle.scriptWithMethodToInvoke = this;

				UnityUtil.SetLayerRecursively(m_objBgNone, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_objBgDoing, UnityLayer.Show_NoInput);
				m_imgBattleIcon.Color = Color.white;
				break;
			// Waiting and Reward leave the backgrounds and the icon tint as the previous state set
			// them.
			case BattleInfo.BattleState.Waiting:
				m_objBtnBattle.SetActive(false);
				m_objBtnWaiting.SetActive(true);
				m_objBtnReward.SetActive(false);

				m_btnWaiting.scriptWithMethodToInvoke = this;
				break;
			case BattleInfo.BattleState.Reward:
				m_objBtnBattle.SetActive(false);
				m_objBtnWaiting.SetActive(false);
				m_objBtnReward.SetActive(true);

				m_textReward.LocalizedText = "#Reward";

				m_btnReward.scriptWithMethodToInvoke = this;
				break;
		}

		// Both markers depend on m_eBattleInfo and m_infoData, so they are rebuilt after every
		// state change.
		UpdateGuideArrow();
		UpdateNewMark();
	}

	// 가이드 화살표 표시
	void UpdateGuideArrow() {
		// 먼저 기존 화살표는 삭제한다.
		if(m_objArrow != null) {
			// Destroying the old arrow first keeps at most one arrow on the row across repeated
			// UpdateUI calls.
			Destroy(m_objArrow);
			m_objArrow = null;
		}

		// The arrow appears only on the row whose index equals the shared guide index, on first
		// entry, and only while no battle exists.
		if(BattleInfo.IsFirstEnter == true &&
			BattleInfo.m_iGuideItemIdx == m_iIdx &&
			m_eBattleInfo == BattleInfo.BattleState.None)
		{
			m_objArrow = UnityUtil.LoadArrow(m_objBtnBattle.transform, m_vGuideArrowPos, m_qtArrow);
		}
	}

	// 새로운 배틀이 도착했다는 표시
	void UpdateNewMark() {
		// 먼저 기존 NewMark는 삭제한다.
		if(m_objNewMark != null) {
			Destroy(m_objNewMark);
			m_objNewMark = null;
		}

		if(m_infoData == null) {
			return;
		}
		else if(m_infoData.count == 1 && m_eBattleInfo == BattleInfo.BattleState.Battle) {
			m_objNewMark = UnityUtil.LoadNewMark(m_objBtnBattle.transform, m_vNewMarkPos);
		}
	}

	public void Set(int iIdx, FriendBattleData info) {
		m_iIdx = iIdx;
		UnityUtil.SetLayerRecursively(this, UnityLayer.Show_Input);
		UnityUtil.SetRenderCamera(this);

		// A null info skips the name and tier. SetBattleInfo then works from whatever m_infoData
		// and m_data already hold, which gives None on a fresh row.
		if(info != null) {
			m_infoData = info.m_battleInfo;
			m_data = info.m_friendData;

			// 닉네임
			m_textName.removeUnsupportedCharacters = true;
			m_textName.LocalizedText = m_data.hub_id;

			// 티어
			SetTier(m_data.tier);
		}

		SetBattleInfo();
		UpdateUI();
	}
	
	void SetBattleInfo() {
		const string DEFAULT_NONE_FISH = "#NoExistBattleFish";

		int iBattleCount = 0;
		string strFishID = null;

		// 받아온 회차 정보가 null이면, NO_EXIST
		if(m_infoData == null) {
			// 배틀파트의 물고기 이미지가 어둡게 출력되는 경우
			m_eBattleInfo = BattleInfo.BattleState.None;
			m_textBattleCount1.Color = Color_NoneState;
			m_textBattleCount2.Color = Color_NoneState;

			strFishID = DEFAULT_NONE_FISH;
		}
		else {
			iBattleCount = m_infoData.count;
			
			//배틀을 잡지 못했거나 상대방의 배틀을 잡은 상황에서는 파트를 어둡게 보여준다.
			if(m_infoData.state == (int)BattleInfo.BattleState.None) {
				m_textBattleCount1.Color = Color_NoneState;
				m_textBattleCount2.Color = Color_NoneState;
			}
			else {
				m_textBattleCount1.Color = Color.white;
				m_textBattleCount2.Color = Color.white;
			}

			switch(m_infoData.state) {
				case 2:
					m_eBattleInfo = BattleInfo.BattleState.Battle;
					m_textBattleCount1.Color = Color.white;
					m_textBattleCount2.Color = Color.white;
					strFishID = m_infoData.fish_id;
					break;
				case 3:
					m_eBattleInfo = BattleInfo.BattleState.Reward;
					strFishID = "#BattleRewardInfo";
					break;
				default:
					m_eBattleInfo = BattleInfo.BattleState.Waiting;
					strFishID = "#BattleWait";
					break;
			}
		}

		// Both count labels get the same number as plain text.
		m_textBattleCount1.Text = string.Empty + iBattleCount;
		m_textBattleCount2.Text = string.Empty + iBattleCount;

		// 레벨
		if(m_data != null && m_data.level > 0) {
			// The custom format prints the level without padding, so level 7 gives "Lv 7" and
			// level 12 gives "Lv 12". A missing or zero level leaves the label empty.
			m_textUserLevel.Text = string.Format("Lv {0:##}", m_data.level);
		}
		else {
			m_textUserLevel.Text = string.Empty;
		}

		// 내가 잡을 물고기 이름
		m_textFishName.LocalizedText = strFishID;

		// 마지막 접속시간
		m_textLastPlay.LocalizedText = m_data != null ? GetLastPlayTime() : string.Empty;
		// When Localization.IsES or IsPR is true, both last-login labels are drawn at character
		// size 4.
		if(Localization.IsES || Localization.IsPR) {
			m_textLastPlay.SetCharacterSize(4f);
		}
		// The shadow copies the main label's already resolved text, so the two always match.
		m_textLastPlayShadow.LocalizedText = m_textLastPlay.Text;
		if(Localization.IsES || Localization.IsPR) {
			m_textLastPlayShadow.SetCharacterSize(4f);
		}
	}

	/// <summary>
	/// Builds the last-login text from the time since date_login, capped at 20 days. For example,
	/// 25 days gives "20d", 0 days and 5 hours gives "5h", and under an hour gives "1h". A negative
	/// day count gives "No Data". The result is passed through the localized template when that key
	/// exists.
	/// </summary>
	string GetLastPlayTime() {
		const int LIMIT_DAY = 20;
		DateTime dt = m_data.date_login;
		TimeSpan timeInterval = DateTime.Now - dt;
		string strTime = string.Empty;
	
		int iDay = timeInterval.Days;
		int iTime = timeInterval.Hours;

		if(iDay >= LIMIT_DAY) {
			iDay = LIMIT_DAY;
		}

		if(iDay > 0) {
			strTime = strTime + iDay + "d";
		}
		else if(iDay == 0) {
			if(iTime == 0) {
				strTime = "1h";
			}
			else {
				strTime = strTime + iTime + "h";
			}
		}
		else {
			strTime = "No Data";
		}

		if(Localization.IsExists("#BattleInfoLastLogin")) {
			strTime = Localization.Get("#BattleInfoLastLogin", strTime);
		}

		return strTime;
	}

	/// <summary>
	/// Sends no request without friend data. An empty hub_id hides the flag instead of requesting
	/// images.
	/// </summary>
	public void RequestImage() {
		if(m_data == null) {
			return;
		}

		if(m_data != null && m_data.hub_id.Length <= 0) {
			UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Hide);
			return;
		}
		PictureManager.Instance.RequestProfile(m_data.hub_uid,
			delegate(Texture tex) {
				// The callbacks can arrive after the row is destroyed. Unity's overloaded == makes
				// "this == null" true then, so the callback skips touching dead objects.
				if(tex == null) return;
				if(this == null) return;
				if(m_picProfile == null) return;
				m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			}
		);

		PictureManager.Instance.RequestCountryFlag(m_data.hub_uid, 
			delegate(Texture tex) {
				if(tex == null) return;
				if(this == null) return;
				if(m_picCountry == null) return;
				m_picCountry.gameObject.SetActive(true);
				m_picCountry.transform.localPosition = Vector3.zero;
				m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			}
		);
	}

	public void HideOutlineText() {
		if(m_textBattleCount1 != null) {
			UnityUtil.SetLayerRecursively(m_textBattleCount1, UnityLayer.Hide);
		}

		if(m_textBattleCount2 != null) {
			UnityUtil.SetLayerRecursively(m_textBattleCount2, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Only moves the pictures to the hidden layer; the objects and their textures are kept.
	/// </summary>
	public void DestroyImage() {
		if(m_picProfile != null) {
			m_picProfile.gameObject.layer = UnityLayer.Hide;
		}

		if(m_picCountry != null) {
			m_picCountry.gameObject.layer = UnityLayer.Hide;
		}
	}

	// 회차 기본 정보 요청
	void OnBattle() {
		if(D.L) Debug.Log("OnBattle");

		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// The friend data must be stored first, because the request fields below are read back
		// from BattleInfo.
		BattleInfo.Instance.SetBattleFriendData(m_data);

		FishingReqBattleTry req = new FishingReqBattleTry();
		req.m_strAction = "refresh";
		req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();
		req.m_strFishID = BattleInfo.Instance.GetFishID();
		req.m_iCount = BattleInfo.Instance.GetRelayCnt();

		PhpManager.Instance.SendRequest( req, delegate(FishingResBattleTry res) {
			// A failure with return code -2 falls through to the normal handling. Any other
			// failure shows the protocol error and stops.
			if(res.IsReturnFail) {
				// 이미 시간이 지난 경우는 에러 처리에서 제외한다. 대신 사용자가 이후 명시적으로 선택해서 처리하도록.
				if(res.m_iReturnCode == -2) {
					// NOP.
				}
				else {
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}
			}

			// 클라이언트에서 보유한 회차 정보는 신뢰할 수 없다.
			// 따라서 응답 결과를 이용해서 update.
			m_infoData = null;
			if(res.m_iState != (int)BattleInfo.BattleState.None) {
				// 선택한 라운지 유저가 내가 응답받은 친구 데이터를 가지고 있는지 확인한다.
				FishingBattleInfo info = null;
				bool bHave = false;
				for(int j=0; j<UserInfo.ListFishingBattle.Count; j++) {
					info = UserInfo.ListFishingBattle[j];
					if(req.m_nFriendHubUID == info.hub_uid) {	// hub_uid == 상대 친구Hub UID
						bHave = true;
						break;
					}
				}

				if(bHave == true) {
					m_infoData = info;
				}
			}
			
			// 응답받은 회차 데이타. 1일 경우, NewMark
			if(m_infoData != null && m_infoData.count == 1) {
				// Sets the shared new-mark flag for a first round.
				BattleInfo.m_bNewMark = true;
			}

			// If the server state differs from what the row shows, the row only redraws and stores
			// the wait flag (set when the round state is 1). If the state is unchanged, the press
			// goes on to SelectBattleAfter.
			if(res.m_iState != (int)m_eBattleInfo) {
				// 갱신한 회차 정보의 상태가 1이면 대기 상태로 설정한다.
				if(m_infoData != null && m_infoData.state == 1) {
					BattleInfo.Instance.SetWaitState(true);
				}
				else {
					BattleInfo.Instance.SetWaitState(false);
				}
				
				// 버튼 타입 변경 (다시 잡기, 보상, 배틀하기...)
				SetBattleInfo();
				UpdateUI();
			}
			else {
				SelectBattleAfter();
			}
		});
	}

	void CheckExistMyTurn() {
	}

	// 배틀 시작하기 전 씬으로 이동.				
	void SelectBattleAfter() {
		// 라운지에서 회차 정보를 불러와야한다.
		if(m_infoData == null) {
			PopupSelectFishCamera popup = PopupSelectFishCamera.Instantiate();
			popup.Init();
			popup.Show();
		}
		else {
			BattleInfo.Instance.SetBattleInfo(m_infoData);
			
			SetBattleInfo();
			UpdateUI();

			PopupFishingBattleDetailCamera popup = PopupFishingBattleDetailCamera.Instantiate();
			popup.Init();
			popup.Show();
		}
	}

	void OnReward() {
		if(D.L) Debug.Log("OnReward");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// Both values are stored before the request, because the friend UID and relay count are
		// read back from BattleInfo.
		BattleInfo.Instance.SetBattleFriendData(m_data);
		BattleInfo.Instance.SetBattleInfo(m_infoData);

		FishingReqBattleReward req = new FishingReqBattleReward();
		req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();		
		// Relay count modulo 5, times 5; for example, a relay count of 7 gives (7 % 5) * 5 = 10.
		req.m_iCount = (BattleInfo.Instance.GetRelayCnt() % 5) * 5;
		req.m_strAction = "success";

		// Input stays locked for the whole request. The callback unlocks it before any other
		// handling.
		UIManager.instance.LockInput();
		PhpManager.Instance.SendRequest(req,
			delegate(FishingResBattleReward res) {
				UIManager.instance.UnlockInput();
				PluginManager.LockInputTimer(0.5f);
				if(res.IsReturnFail) {
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				else {
					// The result popup appears only when a reward item id comes back. The list
					// page is refreshed either when that popup hides or immediately.
					if(res.m_strRewardItemID != null && res.m_strRewardItemID.Length > 0) {
						PopupBattleResultCamera popup = PopupBattleResultCamera.Instantiate();
						popup.Init(res);
						popup.m_delegateHide = delegate(PopupBattleResultCamera camera) {
							PopupFishingBattleCamera.Instance.RefreshCurrentPage();
						};
						popup.Show();
					}
					else {
						PopupFishingBattleCamera.Instance.RefreshCurrentPage();
					}
				}
			}
		);
	}

	/// <summary>
	/// The first call loads the division icon and then runs ScanChildrenOfUIListItem over this row.
	/// Later calls only change the existing icon's tier.
	/// </summary>
	void SetTier(int tier) {
		if(m_divisionIcon == null) {
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}
		else {
			m_divisionIcon.Tier = tier;
		}
	}
}
