/*
 * Shows a popup about the current relay fishing battle: the target fish's silhouette and name, the
 * win count, the size of the previous catch, a reward map, a description, and start and give-up
 * buttons. Init reads the battle data, win count and fish length from BattleInfo. It builds the
 * one reward map list item, fills the texts and button states, then scrolls the map a frame later.
 * Show and Hide run through coroutines that push or pop the popup on PopupCameraManager and fade a
 * black backdrop, whose TimeAnimation Update advances each frame. Start sends a "try" request and
 * on success fills TargetFishInfo and loads the game scene; give-up confirms, sends a "giveup"
 * request and on success resets BattleInfo and refreshes the battle page.
 */
using System.Collections;
using UnityEngine;

public class PopupFishingBattleDetailCamera : MonoBehaviour, IPopupCamera
{
/////////////////////////////////////////////////////////////////
// static
/////////////////////////////////////////////////////////////////
	private static PopupFishingBattleDetailCamera s_instance = null;
	/// <summary>
	/// Points at the most recently awakened popup; Awake sets it and nothing in this class clears
	/// it on destroy.
	/// </summary>
	public static PopupFishingBattleDetailCamera Instance { get { return s_instance; } }
	public UIPanel	m_panel = null;						// panel

	public SpriteText	m_textTitle					= null;	// 타이틀
	public SpriteText	m_textFishNameTitle			= null;	// fish name title
	public SpriteText	m_textFishName				= null;	// fish name
	public SpriteText	m_textBattleCntTitle		= null;	// 배틀 카운트 title
	public SpriteText	m_textBattleCnt				= null;	// 배틀 카운트
	public SpriteText	m_textFishSizeTitle			= null;	// fish size title
	public SpriteText	m_textFishSize				= null;	// fish size
	public SpriteText	m_textDesc 					= null;	// 설명

	public SpriteText	m_textGiveUpReward			= null; // give up reward
	public SpriteText	m_textGiveUpRewardName		= null; // give up reward
	public SpriteText	m_textNoReward				= null; // 아이템 없음
	public SpriteText	m_textGiveUpRewardCnt		= null; // 아이템 개수

	public UIScrollList	m_sclRewardMap				= null;	// 보상 나무 스크롤 리스트
	public UIScrollList	m_sclDesc					= null;	// desc 스크롤 리스트
	public GameObject	m_objSliderBG				= null; // 슬라이더 배경
	public GameObject	m_objSlider					= null; // 슬라이더

	public PackedSprite m_imgRewardItemColor		= null; // 보상를 감싼 테두리
	public Transform	m_tmGiveUpRewardPos			= null;	// give up reward 넣을 위치
	public Transform	m_tmFishPos					= null;	// fish 넣을 위치

// UI
	public UIButton		m_btnClose;		// X 닫기 버튼
	public UIButton		m_btnStart;		// 전투 시작 버튼
	public UIButton		m_btnGiveUp;	// 포기하기
	public GameObject   m_objDisableGiveUp; // give up disable
	public GameObject	m_objDisableStart = null; // start disable

// panel
	public SpriteRoot	m_imgBlack = null;	// 검은 배경
	/// <summary>
	/// Holds TimeAnimation.Empty until Awake builds the real 0.2 second fade.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private GameObject	m_objFish = null;

	private int			m_iCurrPageNo = 0;		// 현재 선택된 page의 번호
	private BattleData	m_data = null;			// battle data

	/// <summary>
	/// Set from the battle data in SetBattleFishInfoUI and used to load the silhouette.
	/// </summary>
	private string		m_strFishId = string.Empty;	// 잡고 있는 물고기 id
	private float		m_fFishLength = 0.0f;		// 잡고 있는 물고이 length
	/// <summary>
	/// A snapshot taken in Init; SetBattleFishInfoUI and InitAfter use this copy, while
	/// SetTailButtonUI and SetGiveUpRewardUI ask BattleInfo for the live count each time.
	/// </summary>
	private int			m_iRelayCount = 0;			// 연전연승 횟수
												
	/// <summary>
	/// Filled only by SetGiveUpRewardUI; LoadRewardItem and OnItemInfo read it along with
	/// m_iItemCnt.
	/// </summary>
	private string		m_strItemId = string.Empty; // give up reward item id
	private int			m_iItemCnt = 0;				// give up reward 아이템 개수

	private GameObject  m_objArrow			= null;
	private static DelegateHide s_delHide;

	/// <summary>
	/// Rotation and offset that UpdateGuideArrow passes to LoadArrow, relative to the start button.
	/// </summary>
	Quaternion 		m_qtArrow	= Quaternion.Euler(new Vector3(0f, 0f, 0f));
	Vector3 		m_vGuideArrowPos = new Vector3(0f, 4.5f, -2f);

/////////////////////////////////////////////////////////////////
// UI callback
/////////////////////////////////////////////////////////////////
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The fade value is halved, so at v = 1 the backdrop is black at alpha 0.5.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v*0.5f);
		// BeginShow turns the backdrop on and EndHide turns it off, so it is only active while
		// shown or fading.
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Sends the back key through the same path as the X button, including the input lock and close
	/// sound.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		
        OnClose();
	}
/////////////////////////////////////////////////////////////////
// base interface
/////////////////////////////////////////////////////////////////
	void Awake()
	{
		s_instance = this;

		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);

		// A 0.2 second fade that HideJust puts straight into the hidden state, so the backdrop
		// starts invisible.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_textTitle.Text = string.Empty;

		m_btnClose.Transitions		= UnityUtil.DefaultButtonAnimation();
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Checks only the vertical axis: the band is centred on the list's transform and is
	/// viewableArea.y tall. With the list at y = 0 and a viewable height of 4, y from -2 to 2
	/// counts as inside, both ends included. It returns false when no list is assigned.
	/// </summary>
	public bool CheckScrollListArea(Vector3 vItemWorldPos)
	{
		if (m_sclRewardMap == null)
		{
			if (D.L) Debug.LogError("Error! m_sclRewardMap is null!");
			return false;
		}

		float fHalfHeight = m_sclRewardMap.viewableArea.y * 0.5f;
		float fUpY = m_sclRewardMap.transform.position.y + fHalfHeight;
		float fDownY = m_sclRewardMap.transform.position.y - fHalfHeight;

		if (vItemWorldPos.y > fUpY || vItemWorldPos.y < fDownY)
		{
			return false;
		}
		return true;
	}

	public void Init()
	{
		// Init expects BattleInfo to already hold the battle that is shown; every later step reads
		// m_data.
		m_data = BattleInfo.Instance.GetData();
		m_fFishLength = BattleInfo.Instance.GetFishLength();
		m_iRelayCount = BattleInfo.Instance.GetRelayCnt();

		UnityUtil.SetButtonScript(this);
		m_textTitle.LocalizedText = "#BattleDetailTitle";

		// 보상 스크롤 리스트 생성
		Object				objBox	= Resources.Load("UI/FishingBattlePanel/FishingBattleRewardMapItem");
		
		if ( null==objBox ) { if (D.L) Debug.LogError("Resources.Load(FishingBattleRewardMapItem) fail"); }
		
		GameObject			goBox	= Instantiate(objBox) as GameObject;
		// The clone is turned into a list item, initialised, scanned for children and the list
		// camera updated; only then is goBox destroyed.
		IUIListObject item	= m_sclRewardMap.CreateItem(goBox);
		item.gameObject.GetComponent<FishingBattleRewardMapItem>().Init();
		item.gameObject.GetComponent<UIListItemContainer>().ScanChildren();
		item.GetScrollList().UpdateCamera();

		Destroy(goBox);

		// The text setup runs before SetDescSlider because the slider check measures the lines of
		// the localized description.
		SetBattleFishInfoUI();
		SetDescText();
		SetDescSlider();
		SetTailButtonUI();
		UpdateGuideArrow();
		StartCoroutine(InitAfter());
	}

	IEnumerator InitAfter()
	{
		// Waits one frame before scrolling the reward map.
		yield return null;

		// Each reward entry covers five wins. With 4 rewards the maximum is 20; at 5 wins the list
		// scrolls to (20 - 5) / 20 = 0.75, at 0 wins to 1.0 and at 20 wins to 0.
		int iMaxRelayCount = m_data.m_listReward.Count * 5;

		m_sclRewardMap.ScrollListTo((iMaxRelayCount - m_iRelayCount) / (float)iMaxRelayCount);
	}

	private void SetDescSlider()
	{
		float fViewableAreaHeight = m_sclDesc.viewableArea.y;
		float fCntLine = m_textDesc.GetDisplayLineCount();
		// Estimates the text height as lines times character size plus the gaps between lines: 3
		// lines at size 2 with spacing 0.5 give 6 + 1 = 7.
		float fSizeAreaHeight = (m_textDesc.characterSize * fCntLine) + (m_textDesc.lineSpacing * (fCntLine - 1));

		// The slider and its background are only ever hidden here, when the whole text fits;
		// nothing turns them back on.
		if (fViewableAreaHeight > fSizeAreaHeight)
		{
			m_objSlider.SetActive(false);
			m_objSliderBG.SetActive(false);
		}
	}

	/// <summary>
	/// Updates the buttons and scrolls the map again; the scroll still uses the win count saved at
	/// Init.
	/// </summary>
	private void RefreshUI()
	{
		SetTailButtonUI();
		StartCoroutine(InitAfter());
	}

	private void SetTailButtonUI()
	{
		m_btnStart.LocalizedText	= "#BattleStart";
		m_btnGiveUp.LocalizedText	= "#BattleGiveUp";

		// While BattleInfo reports a wait state, start is disabled and its overlay is put on the
		// Show_NoInput layer; otherwise the overlay goes to the Hide layer.
		if (BattleInfo.Instance.GetWaitState())
		{
			m_btnStart.controlIsEnabled = false;
			UnityUtil.SetLayerRecursively(m_objDisableStart, UnityLayer.Show_NoInput);
		}
		else
		{
			m_btnStart.controlIsEnabled = true;
			UnityUtil.SetLayerRecursively(m_objDisableStart, UnityLayer.Hide);
		}

		// Giving up needs at least one win, so a count of 0 disables the button and shows its
		// overlay.
		if (BattleInfo.Instance.GetRelayCnt() == 0)
		{
			m_btnGiveUp.controlIsEnabled = false;
			UnityUtil.SetLayerRecursively(m_objDisableGiveUp, UnityLayer.Show_NoInput);
		}
		else
		{
			m_btnGiveUp.controlIsEnabled = true;
			UnityUtil.SetLayerRecursively(m_objDisableGiveUp, UnityLayer.Hide);
		}
	}

	private void StartLock()
	{
		m_btnStart.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_objDisableStart, UnityLayer.Show_NoInput);
	}

	/// <summary>
	/// Locks both tail buttons with the same overlay layering that SetTailButtonUI uses for its
	/// disabled cases.
	/// </summary>
	private void SetTailButtonUILock()
	{
		StartLock();
		m_btnGiveUp.controlIsEnabled = false;
		UnityUtil.SetLayerRecursively(m_objDisableGiveUp, UnityLayer.Show_NoInput);
	}

	private void SetBattleFishInfoUI()
	{
		m_strFishId = m_data.m_strFishID;

		m_textFishNameTitle.LocalizedText = "#BattleInfoFishNameTitle";
		m_textBattleCntTitle.LocalizedText = "#BattleInfoCount";
		m_textFishSizeTitle.LocalizedText = "#BattleInfoFishSizeTitle";
		if (Localization.IsFR)
		{
			// 프랑스어는 타이틀이 길어서 resize 해줌
			Localization.ResizeToSinglelineLocalizeText(m_textFishNameTitle, m_textFishNameTitle.Text);
			Localization.ResizeToSinglelineLocalizeText(m_textBattleCntTitle, m_textBattleCntTitle.Text);
			Localization.ResizeToSinglelineLocalizeText(m_textFishSizeTitle, m_textFishSizeTitle.Text);
		}

		// 데이터가 갱신안돼서 이전 데이터 사용함.
		if (m_iRelayCount > 0)
		{
			// The size shown is that of the previously caught fish from BattleInfo, not
			// m_fFishLength.
			m_textBattleCnt.LocalizedText = Localization.Get("#BattleCount2", m_iRelayCount);
			m_textFishSize.LocalizedText = Localization.GetLengthOfFish(BattleInfo.Instance.GetPrevGotFishLength());
		}
		else
		{
			m_textBattleCnt.LocalizedText = "---";
			m_textFishSize.LocalizedText = "---";
		}
		m_textFishName.LocalizedText = m_strFishId;

		bool bResize = Localization.ResizeMultilineLocalizedText(m_textFishName, m_textFishName.Text);

		// When the fish name had to be resized, every locale except Korean tightens its line
		// spacing to 0.9.
		if (bResize && !Localization.IsKO)
		{
			m_textFishName.lineSpacing = 0.9f;
		} 

		LoadFishIcon(m_strFishId);
	}

	private void SetDescText()
	{
		m_textDesc.LocalizedText = "#BattleTreeDesc";
	}

	/// <summary>
	/// Below 5 wins there is no reward to show. Otherwise the index is wins / 5: 7 wins give 1 and
	/// 12 give 2. m_listReward must have more entries than that index.
	/// </summary>
	private void SetGiveUpRewardUI()
	{
		if (BattleInfo.Instance.GetRelayCnt() < 5)
		{
			m_textNoReward.LocalizedText = "#NoGiveUpReward";
			UnityUtil.SetLayerRecursively(m_tmGiveUpRewardPos, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_textGiveUpRewardName.transform, UnityLayer.Hide);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textNoReward.transform, UnityLayer.Hide);
			int iIdx = BattleInfo.Instance.GetRelayCnt() / 5;

			m_strItemId = m_data.m_listReward[iIdx].m_strItemID;
			m_iItemCnt = m_data.m_listReward[iIdx].m_iItemCount;


			m_textGiveUpReward.LocalizedText		= "#GiveUpRewardTitle";
			m_textGiveUpRewardName.LocalizedText	= m_strItemId;
			// The count is shown as "x " followed by the number, for example "x 3".
			m_textGiveUpRewardCnt.Text				= "x " + m_iItemCnt;

			LoadRewardItem();
		}
	}

	private void LoadRewardItem()
	{
		// Cancels any icon load still registered for this popup before requesting the current
		// reward item.
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon(this, m_strItemId, (IconLoadResult result) =>
		{
			GameObject go = result.go;
			// A failed load is logged and the reward slot stays empty.
			if (go == null)
			{
				if (D.L) Debug.LogError("Load fail. id=" + m_strItemId);
				return;
			}

			// The icon goes under the reward anchor at half scale and 0.2 toward the camera, and
			// is then sized to 24 and registered with the parent panel.
			go.transform.parent = m_tmGiveUpRewardPos;
			go.transform.localScale = new Vector3(0.5f, 0.5f, 1);
			go.transform.localPosition = new Vector3(0f, 0f, -0.2f);

			UnityUtil.ResizeIcon(go, 24f);
			UnityUtil.AddSubjectOnParentPanel(go);
		});
	}

	private void LoadFishIcon(string strFishId)
	{
		UnityUtil.SetButtonScript(this);
		FishLoader.CancelLoadSilhouette(this);
		FishLoader.LoadSilhouette(this, strFishId, (SilhouetteLoadResult result) =>
		{
			// A missing silhouette falls back to a fixed prefab from Resources, so a fish is
			// always placed.
			if (result.go == null)
			{
				DebugUtil.LogWarning("PopupFishingBattleDetailCamera.LoadFishIcon:LoadSilhouette - result.go is null. ", result.id);
				result.go = Resources.Load("FishSilhouette/Prefabs/Fi_0006_01") as GameObject;
			}

			// Destroys the earlier fish before the new one is made, so at most one instance hangs
			// under m_tmFishPos.
			if (m_objFish != null)
				Destroy(m_objFish);

			m_objFish = Instantiate(result.go);
			UnityUtil.SetLayerRecursively(m_objFish.transform, UnityLayer.Show_NoInput);
			
			Transform tmFish = m_objFish.transform;
			tmFish.parent = m_tmFishPos;
			tmFish.localPosition = new Vector3(0, 0, -0.1f);

			// These two ids keep full scale; every other fish is drawn at 0.8.
			if (strFishId == "Fi_0018_01" ||
				strFishId == "Fi_0004_01") // 스트로비르, 이카라스류의 경우
			{
				tmFish.localScale = Vector3.one;
			}
			else
			{
				tmFish.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			}
		});
	}

	private void UpdateGuideArrow()
	{
		// The old arrow is always removed. A new one appears only on the first entry and only when
		// the start button is not in a wait state.
		if (m_objArrow != null)
			Destroy(m_objArrow);

		if (BattleInfo.IsFirstEnter && !BattleInfo.Instance.GetWaitState())
		{
			m_objArrow = UnityUtil.LoadArrow(m_btnStart.transform, m_vGuideArrowPos, m_qtArrow);
		}
	}

	private void OnItemInfo()
	{
		PluginManager.LockInputTimer(0.2f);
		if (D.L) Debug.Log("OnItemInfo()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemDetailCamera	camera	= PopupItemDetailCamera.Instantiate();
		// Shows the give-up reward id and count as last set by SetGiveUpRewardUI.
		camera.Show(m_strItemId, m_iItemCnt, 0, string.Empty, Box.MyKit);
	}

	private void OnClose()
	{
		PluginManager.LockInputTimer(0.2f);

		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	private void OnBlockInput()
	{
		// dummy 이벤트
	}

	private void OnBattleStart()
	{
		PluginManager.LockInputTimer(0.2f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (D.L) Debug.Log("OnBattleStart");

		// Zero-pads the location to four digits and the map to two: location 3 and map 12 give
		// "M_0003_12".
		string strMapId = string.Format("M_{0:0000}_{1:00}", m_data.m_iLocationNo, m_data.m_iMapNo);
		MapInfo.m_strMapID = strMapId;
		WorldMapData.nSelMapPage = UnityScene.GetWorldMapPage(strMapId);

		// Request
		FishingReqBattleTry		 	req		= new FishingReqBattleTry();

		req.m_strAction					= "try";
		req.m_nFriendHubUID				= BattleInfo.Instance.GetFriendHubUID();
		req.m_strFishID					= BattleInfo.Instance.GetFishID();
		// The server gets the current win count together with the friend uid and fish id from
		// BattleInfo.
		req.m_iCount					= BattleInfo.Instance.GetRelayCnt();

		PhpManager.Instance.SendRequest(req, (FishingResBattleTry res) =>
		{
			// On codes -2 and -3 this popup and the select-fish popup both close and a specific
			// message is shown. Any other failure shows the generic protocol error and this popup
			// stays open.
			if (res.IsReturnFail)
			{
				if (D.L) Debug.LogError("ResponseFish: error=" + res.m_iReturnCode);

				if (res.m_iReturnCode == -2) // 잡으려는 물고기가 없어짐.
				{
					Hide();
					if (PopupSelectFishCamera.Instance != null)
					{
						PopupSelectFishCamera.Instance.Hide();
					}

					PopupCamera.InstantiateSimple("#Error_StartFail");
				}
				else if (res.m_iReturnCode == -3) // 포기 한 번 했음.
				{
					Hide();
					if (PopupSelectFishCamera.Instance != null)
					{
						PopupSelectFishCamera.Instance.Hide();
					}

					PopupCamera.InstantiateSimple("#Error_AlreadyGiveUp");
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				return;
			}

			if (D.L) Debug.Log("res.m_strFishID : " + res.m_strFishID + ", res.m_fFishLen : " + res.m_fFishLen + ", res.m_iCount : " + res.m_iCount);

			// On success the server's fish and length become the target, used both as the length
			// and the HP length. The exp, gold and point fields are zeroed and the last fish
			// result is cleared before the win count is updated from the response.
			TargetFishInfo.m_strFishID = res.m_strFishID;
			TargetFishInfo.m_fFishLength = res.m_fFishLen;
			TargetFishInfo.m_fFishLengthForHP = res.m_fFishLen;
			TargetFishInfo.m_iFishExp = 0;
			TargetFishInfo.m_iFishExpBefore = 0;
			TargetFishInfo.m_iFishPxp = 0;
			TargetFishInfo.m_iFishPxpBefore = 0;
			TargetFishInfo.m_iFishGold = 0;
			TargetFishInfo.m_iFishGoldBefore = 0;
			TargetFishInfo.m_iFishPoint = 0;
			UserInfo.LastFishRes = null;

			BattleInfo.Instance.RefreshRelayCount(res.m_iCount);

			// The scene change waits one frame in OnBattleStartAfter instead of running inside the
			// response callback.
			StartCoroutine(OnBattleStartAfter());
		});
	}

	private IEnumerator OnBattleStartAfter()
	{
		yield return null;
		
		// Marks battle play before the loading screen comes in at 0 progress and the game scene is
		// loaded.
		BattleInfo.m_bPlay = true;

		LoadingCamera.BringIn(true);
		LoadingCamera.UpdateProgress(0f);
		UnityScene.GoGame();
	}

	private void OnGiveUp()
	{
		PluginManager.LockInputTimer(0.2f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (D.L) Debug.Log("OnGiveUp");

		PopupCamera	camera	= PopupCamera.Instantiate();

		camera.m_textContents.LocalizedText	= "#AskGiveUP";
		camera.m_buttonYes.LocalizedText	= "#ButtonYes";
		camera.m_delegateCommand			= delegate(PopupCamera p, bool yes)
		{
			// The confirmation popup closes whichever answer is given; only yes sends the request.
			p.Hide();
			if (yes)
			{
				FishingReqBattleReward req	= new FishingReqBattleReward();
				req.m_nFriendHubUID = BattleInfo.Instance.GetFriendHubUID();
				// Sends the wins in completed blocks of five; with 7 wins that is 5
				// * 1 = 5.
				req.m_iCount = 5 * (BattleInfo.Instance.GetRelayCnt() / 5);
				req.m_strAction = "giveup";

				// Input stays locked for the whole request and is unlocked first in the callback,
				// whether it succeeds or fails.
				UIManager.instance.LockInput();
				PhpManager.Instance.SendRequest(req, (FishingResBattleReward res) =>
				{
					UIManager.instance.UnlockInput();
					if (res.IsReturnFail)
					{
						// Only -2 closes this popup and the select-fish popup; other failures show
						// the error and keep it open.
						if (res.m_iReturnCode == -2) // 잡으려는 물고기가 없어짐.
						{
							Hide();
							if (PopupSelectFishCamera.Instance != null)
							{
								PopupSelectFishCamera.Instance.Hide();
							}

							PopupCamera.ShowProtocolErrorMsg(res, "#Error_GiveUpFail");
						}
						else
						{
							PopupCamera.ShowProtocolErrorMsg(res);
						}
					}
					else
					{
						// On success the battle state is reset and the battle list page redraws,
						// reading the data that was just reset.
						Hide();
						BattleInfo.Instance.ResetInfo();
						PopupFishingBattleCamera.Instance.RefreshCurrentPage();
					}
				});
			}
		};
		camera.Show();
	}
/////////////////////////////////////////////////////////////////
// Popup base interface
/////////////////////////////////////////////////////////////////
	public void Show()
	{
		// Waits 0.1 seconds before pushing the popup and fading it in.
		StartCoroutine(ShowAfter(0.1f));
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	private IEnumerator ShowAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		PopupCameraManager.Push(this, GetType().ToString());
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private IEnumerator HideAfter()
	{
		// Waits one frame, then pops the popup, dismisses the panel, starts the fade-out, notifies
		// m_delegateHide and destroys the object, in that order.
		yield return null;
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide(this);
		Destroy(gameObject);
	}
/////////////////////////////////////////////////////////////////
// static function
/////////////////////////////////////////////////////////////////
	public delegate void DelegateHide(PopupFishingBattleDetailCamera popup);
	/// <summary>
	/// The default is an empty lambda so HideAfter can call it without checking for null.
	/// </summary>
	public DelegateHide m_delegateHide = (PopupFishingBattleDetailCamera a) => { return; };

	/// <summary>
	/// Loads and clones the prefab. It returns null if the prefab is missing or the clone lacks
	/// this component, and in the second case destroys the clone.
	/// </summary>
	public static PopupFishingBattleDetailCamera Instantiate()
	{
		Object	obj	= Resources.Load("UI/PopupPanel/PopupFishingBattleDetailCamera");
		
		if ( null==obj ) { if (D.L) Debug.LogError("Resources.Load(PopupFishingBattleDetailCamera) fail"); return null; }
		
		GameObject	go	= Instantiate(obj) as GameObject;
		PopupFishingBattleDetailCamera	script = go.GetComponent<PopupFishingBattleDetailCamera>();
		
		if ( null==script ) { if (D.L) Debug.LogError("Resources.Load(PopupFishingBattleDetailCamera) -> GetComponent<PopupFishingBattleDetailCamera>() fail"); Destroy(go); return null;}

		return script;
	}

	void OnDestroy()
	{
		// Cancels the icon and silhouette loads still registered for this popup, since their
		// callbacks use its fields.
		ItemLoader.CancelLoadIcon(this);
		FishLoader.CancelLoadSilhouette(this);
	}
}
