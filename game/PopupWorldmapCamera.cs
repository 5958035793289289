/*
 * Shows a world-map popup for one map in one of three modes (boss fish, guild-battle fish, or a
 * construction notice) and reports the player's yes/no answer through m_delegateCommand. Init
 * picks the mode and button state, then starts asynchronous fish model loads through LoadFish,
 * which counts pending requests in m_iReqLoadFish. Show pushes the popup onto PopupCameraManager,
 * and its coroutine waits until that count reaches zero before fading in the backdrop and bringing
 * the panel in. Each finished load parents the model, starts a looping swim animation and calls
 * UpdateUI, which redraws the shared text and the panels for the current mode. Horizontal swipes
 * switch modes, and Hide pops and destroys the popup one frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupWorldmapCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;

	public GameObject m_objBoss;
	public GameObject m_objGuildBattle;

	public Transform m_tmBossFishParent;
	public Transform m_tmGuildFishParent;

	/// <summary>
	/// Unlock and NextMap look the same: both show the blue button. Lock shows the gray one
	/// instead.
	/// </summary>
	public enum BtnState { Lock = 0, NextMap = 1, Unlock }

	/// <summary>
	/// OnYes calls this with true when the aquarium is not full. OnNo and OnEscape call it with
	/// false.
	/// </summary>
	public delegate void DelegateCommand(PopupWorldmapCamera popup, bool yes);
	public delegate void DelegateHide();
	/// <summary>
	/// Receives a freshly instantiated fish copy. LoadFish calls it only when the loader returned a
	/// prefab.
	/// </summary>
	private delegate void DelegateLoadAfter(GameObject objFish);

	public SpriteText m_textTitle;
	public SpriteText[] m_arrFishName;
	public SpriteText m_textEnter;
	public SpriteText m_textFishTag;
	public SpriteText m_textBossRewardTitle;
	public SpriteText m_textRewardName;
	public SpriteText m_textCloseTitle;
	public SpriteText m_textCloseContents;

	public UIButton m_buttonParent;
	public UIButton m_buttonNo;
	public UIButton m_buttonInfo;
	public UIButton m_btnInputArea;

	public SpriteText[] m_arrInfoBtnName;

	public GameObject m_objUIChangeBtnParent;
	// 현재 페이지 표시
	public SpriteRoot m_imgLeftCircle;
	/// <summary>
	/// The lit circle gets ColorBtnSelect (alpha 1) and the other gets ColorBtnUnselect (alpha
	/// 0.61). The left circle is lit in GuildBattle mode and the right one in MapBoss mode.
	/// </summary>
	public SpriteRoot m_imgRightCircle;

	/// <summary>
	/// Dimmed backdrop faded by m_aniBlack through DelegateAniBlack.
	/// </summary>
	public SpriteRoot m_imgBlack;

	public GameObject m_imgBlueBtn;
	public GameObject m_imgGrayBtn;

	public GameObject m_objLight;
	public GameObject m_objArrow;

	public Transform m_tmAquaBG;
	public Transform m_tmMaplockBG;

	public CommonItemInfoManager m_ItemInfoManager;
	public CommonGradeManager m_commonGradeMgr;

	public GuildBattleRankingItem m_battleRanking;

	/// <summary>
	/// Starts as a no-op, so OnYes and OnNo can invoke it without a null check when the caller sets
	/// nothing.
	/// </summary>
	public DelegateCommand m_delegateCommand = delegate(PopupWorldmapCamera a, bool b) { return; };

	private ItemInfoCommonUI m_ItemInfo;   // 보스물고기는 아이템이 고정되어 있음. 길드배틀물고기는 순위에 따라 다른 아이템이 나옴.

	// 보스물고기
	private GameObject m_goBossFish;

	// 길드배틀 물고기
	private GameObject m_goGuildBattleFish;

	private MapData m_mapData;
	private BtnState m_eBtnState;

	public enum UIType { Construction, MapBoss, GuildBattle }
	private UIType m_eUIType = UIType.MapBoss;

	/// <summary>
	/// Cached when the fish data is read, before the model loads, so UpdateUI can set the grade
	/// even while the model is still missing.
	/// </summary>
	private int m_iBattleFishRareRate = 0;
	private int m_iBossFishRareRate = 0;

	/// <summary>
	/// Number of fish loads still in flight. LoadFish increments it and its callback decrements it,
	/// and ShowAfter waits for it to reach zero.
	/// </summary>
	private int m_iReqLoadFish = 0;
	private bool m_bGotBossFish = false;

	private GameObject m_objConstructionIcon;

	private Renderer m_bossRenderer;
	private Renderer m_battleFishRenderer;

	private PopupFishBookCamera m_popupFishbook;
	private PopupAttendanceCamera m_popupAttendance;

	/// <summary>
	/// This map's entry in GuildBattleData.DicWorldMapDetail, or null when the map has none.
	/// UpdateGuildBattleData refreshes it.
	/// </summary>
	private GuildBattleData.MapRecord m_mapBattleRecord;

	/// <summary>
	/// Dividing by 255 turns 0–255 channel values into Unity's 0–1 range; for example, 247/255 is
	/// about 0.969.
	/// </summary>
	private Color ColorGuildTag = new Color(10.0f / 255.0f, 247.0f / 255.0f, 43.0f / 255.0f);
	private Color ColorBossTag = new Color(1.0f, 223.0f / 255.0f, 27.0f / 255.0f, 1.0f);

	private Color ColorBtnSelect = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	private Color ColorBtnUnselect = new Color(1.0f, 1.0f, 1.0f, 0.61f);

	private Vector3 ScaleDefalt = Vector3.one;
	private Vector3 ScaleGuildBattle = Vector3.one;

	/// <summary>
	/// One request object is reused for every member-list request.
	/// </summary>
	FishingReqGuildBattleAttendMember m_reqGetMember = new FishingReqGuildBattleAttendMember();

	/// <summary>
	/// A release counts as a swipe only when the horizontal move exceeds this many device-position
	/// units in either direction.
	/// </summary>
	private const float m_fDragThreshold = 8.0f;

	// 화면 터치드래그 감지하기.
	private Vector3 m_vInputStart, m_vInputEnd;
	/// <summary>
	/// Set on press and cleared on the first release, so a release with no press before it never
	/// triggers a swipe.
	/// </summary>
	private bool m_bInput = false;

	/// <summary>
	/// Placeholder only. Awake replaces it with a 0.1 s animation bound to DelegateAniBlack.
	/// </summary>
	TimeAnimation m_aniBlack = new TimeAnimation(1.0f, delegate(float v, TimeAnimation.Ani ani) { return; } );


	//
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is half the animation value; v = 1 gives 0.5 and v = 0.4 gives 0.2.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			// Activated and stretched to full screen with a 1.1 factor when the show animation
			// begins.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			// Deactivated only after the hide animation finishes, so the fade-out stays visible.
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	#region PopupCameraBase
	public Camera GetCamera()
	{
        return m_camera;
    }
	/// <summary>
	/// 뒤로가기
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		// The back key behaves exactly like the No button, including its sound and the false
		// command.
		OnNo();
	}
	#endregion

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_camera);

		UnityUtil.SetButtonScript(this);

		m_buttonParent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();

		// HideJust puts the backdrop straight into the hidden state without animating.
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// Routes touches on the input area to the swipe detector.
		m_btnInputArea.AddInputDelegate(DelegateInputArea);
	}

	void OnDestroy()
	{
		// Cancels icon loads registered under this component once it is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}

	void Update()
	{
		// Advances the backdrop fade each frame.
		m_aniBlack.Update();
	}

	private void DelegateInputArea(ref POINTER_INFO ptr)
	{
		bool bToggle = false;
		// PRESS records the start point. Any kind of release records the end point and arms a
		// swipe check only if a press was seen. DRAG is ignored, so only the final release
		// position matters.
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				m_bInput = true;
				m_vInputStart = ptr.devicePos;
				break;

			case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:	// 터치스크린용 입력 해제

				m_vInputEnd = ptr.devicePos;

				if (m_bInput)
				{
					bToggle = true;
					m_bInput = false;
				}
				break;

			case POINTER_INFO.INPUT_EVENT.DRAG:	// 터치드래그
				break;
		}

		// 버튼을 눌렀다 처리한 경우
		if (bToggle)
		{
			// Example: start x = 300, end x = 280 gives dx = -20, which is below -8, so the boss
			// UI is shown. With dx = 5, nothing changes.
			Vector3 vDrag = m_vInputEnd - m_vInputStart;

			if (vDrag.x < -m_fDragThreshold)
			{
				OnChangeBossFishUI();
			}
			else if (vDrag.x > m_fDragThreshold)
			{
				OnChangeGuildBattleUI();
			}

			// Resets the start point so the next release measures from here.
			m_vInputStart = m_vInputEnd;

			bToggle = false;
		}

		Debug.DrawLine(m_vInputStart, m_vInputEnd);
	}


	// mapData = 전체 맵 중에서 pandoraButton이 find된 맵
	public void Init(MapData currentMap, bool bBtnLock)
	{
		m_mapData = currentMap;

		// Live Service에서 막힌 맵이면
		if (LiveServiceInfo.ListMapLock.Contains(m_mapData.m_strID))
		{
			// A map in the live-service lock list gets only the construction mode: no fish is
			// loaded and no reward item is built.
			SetUIType(UIType.Construction);
		}
		else
		{
			// 아이템 정보 출력 초기화
			InitItemInfoUI(null);

			Vector3 scaleTmp = Vector3.one;

			// 맵 초기화 셋팅
			if (bBtnLock)
			{
				// 예외처리
				if (MapInfo.HasTicket(currentMap.m_strPreOpenMapID))
				{
					// A locked map still gets the blue button if the player holds a ticket for its
					// pre-open map ID.
					UpdateBtnState(BtnState.NextMap);
				}
				else
				{
					UpdateBtnState(BtnState.Lock);
				}
			}
			else
			{
				UpdateBtnState(BtnState.Unlock);
			}

			// UI타입 설정 - 길드배틀중이면 패널 추가된거
			UpdateGuildBattleData();

			// During a battle that has a record for this map, both fish load, so later swipes can
			// switch modes without a new load. Otherwise only the boss loads.
			if (CheckGuildBattle())
			{
				scaleTmp = ScaleGuildBattle;
				SetUIType(UIType.GuildBattle);

				LoadGuildBattleFish();
				LoadBossFish();
			}
			else
			{
				scaleTmp = ScaleDefalt;
				SetUIType(UIType.MapBoss);

				LoadBossFish();
			}

			// Both fish parents get the same scale chosen above.
			m_tmBossFishParent.localScale = scaleTmp;
			m_tmGuildFishParent.localScale = scaleTmp;
		}
	}

	// 길드배틀중인지 체크하기
	private bool CheckGuildBattle()
	{
		// Relies on UpdateGuildBattleData having refreshed m_mapBattleRecord first.
		if (GuildInfo.Battle.IsPlay()
			&& m_mapBattleRecord != null)
		{
			return true;
		}

		return false;
	}

	private void LoadGuildBattleFish()
	{
		// With no record or an unknown fish ID, nothing loads. The battle fish stays null and its
		// name shows empty.
		if (m_mapBattleRecord == null)
		{
			return;
		}

		string strFishID = m_mapBattleRecord.m_strFishID;
		FishData fishData = GameData.GetFish(strFishID);

		if (fishData == null)
		{
			return;
		}

		// Stored before the async load, for the same reason as in LoadBossFish.
		m_iBattleFishRareRate = fishData.m_iRareRate;
		LoadFish(fishData, delegate(GameObject objFish)
		{
			// Destroy previous instance
			if (m_goGuildBattleFish != null)
				Destroy(m_goGuildBattleFish);

			// Replacing the previous instance keeps a single battle model under the parent even if
			// loads repeat.
			m_goGuildBattleFish = objFish;
			m_goGuildBattleFish.name = fishData.m_strID;
			m_goGuildBattleFish.transform.parent = m_tmGuildFishParent;
			m_goGuildBattleFish.transform.localScale = Vector3.one;
			Animation ani = null;
			m_battleFishRenderer = null;
			// Positions the model for the UI and returns its Animation and Renderer through the
			// out parameters.
			UnityUtil.SetFishUITransform(fishData, m_goGuildBattleFish, out ani, out m_battleFishRenderer);

			// Plays the swim clip on loop at 0.7 speed.
			ani.Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
			ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
			ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.7f;


			// UI갱신
			UpdateUI();
		});
	}

	// 물고기 모델 불러오기
	private void LoadBossFish()
	{
		// 보스물고기 목록 불러오기
		string strFishID = MapInfo.currentMap.m_strBossFishID;
		FishData fishData = GameData.GetFish(strFishID);

		if (fishData == null)
		{
			// An unknown boss fish ID destroys the whole popup instead of showing it.
			Destroy(gameObject);
			return;
		}

		m_iBossFishRareRate = fishData.m_iRareRate;

		// 보스물고기 도감보상 아이템 표시
		FishBookData fishBookData = FishBookInfo.Instance.GetFishBookData(m_mapData.m_strBossFishBookID);

		// 보상아이템 출력
		FishingItem item = new FishingItem();
		// The reward shown is the fish book reward of this map's boss book entry, with its count.
		item.m_strItemID = fishBookData.m_strRewardID;
		item.m_iCount = fishBookData.m_iRewardCount;

		// Depends on m_ItemInfo, which Init creates through InitItemInfoUI before loading.
		m_ItemInfo.CreateItemInfo(item, true);

		string strBossRewardName = Localization.Get(fishBookData.m_strRewardID);
		m_textRewardName.LocalizedText = strBossRewardName;
		int iGrade = GameData.GetGrade(fishBookData.m_strRewardID);
		// The reward name is colored by the grade of the reward item.
		m_textRewardName.SetColor(ShopInfo.GetGradeColor(iGrade));

		LoadFish(fishData, delegate(GameObject objFish)
		{
            // A null instance leaves any existing boss model and the UI unchanged.
            if (objFish == null)
            {
                return;
            }
			// Destroy previous instance
			if (m_goBossFish != null)
				Destroy(m_goBossFish);

			m_goBossFish = objFish;
			m_goBossFish.name = fishData.m_strID;
			m_goBossFish.transform.parent = m_tmBossFishParent;
			m_goBossFish.transform.localScale = Vector3.one;
			Animation ani = null;
			// m_bossRenderer 도 초기화됨.
			UnityUtil.SetFishUITransform(fishData, m_goBossFish, out ani, out m_bossRenderer);

			// Same looping 0.7-speed swim as the battle fish.
			ani.Play(FishAni.strAni[(int)FISH_ANI_TYPE.Swim]);
			ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].wrapMode = WrapMode.Loop;
			ani[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]].speed = 0.7f;

			// UI갱신
			UpdateUI();
		});
	}

	private void LoadFish(FishData data, DelegateLoadAfter delLoadAfter)
	{
		// Counted before the request so ShowAfter cannot finish early.
		m_iReqLoadFish++;

		FishLoader.LoadFish(data, delegate(FishLoaderResult result)
		{
			// Decremented before the null check, so a failed load still lets ShowAfter proceed.
			m_iReqLoadFish--;

			UnityEngine.Object objPrefab = result.go;
			if (objPrefab == null)
			{
                return;
            }

            // The callback receives a new copy of the prefab and becomes responsible for it.
            GameObject objFish = Instantiate(objPrefab) as GameObject;
			delLoadAfter(objFish);
		});
	}

	// Item 정보 출력UI 초기화
	private void InitItemInfoUI(ItemInfoCommonUI.DelegateOnSelect2 delSelect2)
	{
		// Returns when there is no manager or the item UI already exists, so only the first call
		// creates it.
		if (m_ItemInfoManager == null)
			return;

		if (m_ItemInfo != null)
			return;

		// 아이템 생성
		m_ItemInfo = m_ItemInfoManager.LoadCommonItemInfo();
		m_ItemInfo.m_delLoadAfter = delegate()
		{
		};
		// Selecting the reward item plays a press sound and opens a detail popup for that item ID
		// and count.
		m_ItemInfo.m_delOnSelect2 = delegate(FishingItem itemInfo, int iGrade)
		{
			// 사운드 출력
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

			// 아이템 세부 정보창 출력
			PopupItemDetailCamera popUp = PopupItemDetailCamera.Instantiate();
			popUp.Show(itemInfo.m_strItemID, itemInfo.m_iCount);
		};
	}

	public void Show()
	{
		// Registers with the popup manager under this type's name, then waits for the fish loads
		// before appearing.
		PopupCameraManager.Push(this, this.GetType().ToString());

		StartCoroutine(ShowAfter());
	}

	#region Button Delegate
	private void OnFishBook()
	{
		if (D.L) Debug.Log("OnFishBook");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// 물고기 라이트 비활성화
		EnableLight(false);

		// Opens the sub fish book for the current map's main book ID. The light goes off first and
		// comes back when that book hides.
		m_popupFishbook = PopupFishBookCamera.Instantiate();
		m_popupFishbook.ShowSubFishBook(MapInfo.currentMap.m_strMainFishBookID, false);

		// 팝업도감이 닫힐 때 불이 다시 들어오도록
		PopupFishBookCamera.Instance.m_delegateHide = delegate(PopupFishBookCamera popup)
		{
			EnableLight(true);
		};
	}

	private void OnGuildBattleMember()
	{
		if (D.L) Debug.Log("OnGuildBattleMember");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// 요청 전송
		PluginManager.Instance.ShowLoading();
		// Input stays locked and the loading indicator stays shown until the server responds. Both
		// are released before the failure check, so an error path also frees them.
		UIManager.SafeLockInput();

		PhpManager.Instance.SendRequest(m_reqGetMember, (FishingResGuildBattleAttendMember res) =>
		{
			PluginManager.Instance.HideLoading();
			UIManager.SafeUnlockInput();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			// 물고기 라이트 비활성화
			EnableLight(false);

			// The light goes off while the attendance popup is open, and m_delClose turns it back
			// on.
			m_popupAttendance = PopupAttendanceCamera.Instantiate();
			m_popupAttendance.Init();
			m_popupAttendance.Show();

			// 팝업이 닫힐 때 불이 다시 들어오도록
			m_popupAttendance.m_delClose = delegate
			{
				EnableLight(true);
			};
		});
	}
	#endregion

	//
	public void EnableLight(bool isEnable)
	{
		m_objLight.SetActive(isEnable);
	}

	//
	public void ActiveArrow(bool bActive)
	{
		m_objArrow.SetActive(bActive);
	}

	// 공사중
	private void ShowConstruction()
	{
		// Moves the lock background to a visible layer that takes no input.
		UnityUtil.SetLayerRecursively(m_tmMaplockBG, UnityLayer.Show_NoInput);

		// Destroys any earlier icon so repeated calls leave only one.
		if (m_objConstructionIcon != null)
			Destroy(m_objConstructionIcon);

		UnityEngine.Object res = Resources.Load("UI/WorldMapPanel/IconConstruction");
		m_objConstructionIcon = (GameObject)GameObject.Instantiate(res);
		m_objConstructionIcon.transform.parent = m_tmMaplockBG;
		m_objConstructionIcon.transform.localPosition = new Vector3(0f, 13.5f, -0.1f);

		m_textCloseTitle.LocalizedText = "#NowMapConstruction";
		m_textCloseContents.LocalizedText = "#NowMapConstructionContents";
	}

	private void HideConstruction()
	{
		UnityUtil.SetLayerRecursively(m_tmMaplockBG, UnityLayer.Hide);

		if (m_objConstructionIcon != null)
			Destroy(m_objConstructionIcon);
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	private IEnumerator HideAfter()
	{
		// Waits one frame, then pops from the manager, hides the arrow and destroys the popup.
		yield return null;

		PopupCameraManager.Pop(this);

		ActiveArrow(false);
		Destroy(gameObject);
	}

	// UI 타입 설정
	private void SetUIType(UIType eType)
	{
		// Every mode change redraws the whole UI.
		m_eUIType = eType;

		UpdateUI();
	}

	// UI 업데이트
	private void UpdateUI()
	{
		// Shared parts are refreshed first, then the panels for the current mode.
		UpdateUIChangeBtn();
		UpdateCommonUI();
		UpdateEnterText();

		switch (m_eUIType)
		{
			case UIType.Construction:
				{
					ShowConstruction();
					// Construction mode always forces the gray button, whatever Init chose.
					UpdateBtnState(BtnState.Lock);
				}
				break;

			case UIType.MapBoss:
				{
					m_objBoss.SetActive(true);
					m_objGuildBattle.SetActive(false);

					HideConstruction();

					// 보스배수 격파
					m_textBossRewardTitle.LocalizedText = "#PopupBossRewardTitleV2";
					m_textBossRewardTitle.ResizeByLineCount(2);

					m_imgLeftCircle.SetColor(ColorBtnUnselect);
					m_imgRightCircle.SetColor(ColorBtnSelect);

					// The boss model may not exist yet. Its load callback calls UpdateUI again
					// once it arrives.
					if (m_goBossFish != null)
					{
						// Diffuse임시 설정(그림자 있음)
						m_bossRenderer = m_goBossFish.GetComponentInChildren<Renderer>();
						if (m_bossRenderer != null)
						{
							// The boss model uses the Diffuse shader when its fish book entry is
							// complete and Custom/Black otherwise.
							m_bGotBossFish = FishBookInfo.Instance.IsComplete(MapInfo.currentMap.m_strBossFishBookID);
							SetFishShader(m_bossRenderer, m_bGotBossFish);
						}
					}

					m_commonGradeMgr.SetGrade(CommonGradeAnchor.Left, m_iBossFishRareRate, false);
				}
				break;

			case UIType.GuildBattle:
				{
					// Re-reads the battle record each time this mode is drawn.
					UpdateGuildBattleData();

					m_objBoss.SetActive(false);
					m_objGuildBattle.SetActive(true);

					HideConstruction();

					// RankingItem
					m_battleRanking.Init(GuildBattleRankingItem.UIAlignment.Right);

					// Only the top ranker (index 0) is shown, and only when the list is not empty.
					if (m_mapBattleRecord != null
						&& m_mapBattleRecord.m_listRanker.Count > 0)
					{
						m_battleRanking.UpdateUI(m_mapBattleRecord.m_listRanker[0]);
					}

					m_imgLeftCircle.SetColor(ColorBtnSelect);
					m_imgRightCircle.SetColor(ColorBtnUnselect);

					if (m_goGuildBattleFish != null)
					{
						m_battleFishRenderer = m_goGuildBattleFish.GetComponentInChildren<Renderer>();
						if (m_battleFishRenderer != null
							&& m_mapBattleRecord != null)
						{
							// The battle fish is drawn with Diffuse when the user has caught it,
							// otherwise with Custom/Black.
							bool bGot = UserInfo.IsGotFish(m_mapBattleRecord.m_strFishID);
							SetFishShader(m_battleFishRenderer, bGot);
						}
					}

					m_commonGradeMgr.SetGrade(CommonGradeAnchor.Left, m_iBattleFishRareRate, false);
				}
				break;
		}
	}

	// 물고기 천에 Diffuse쉐이더 적용/해제
	private void SetFishShader(Renderer renderer, bool bDiffuseShader)
	{
		if (renderer == null)
		{
			return;
		}

		if (bDiffuseShader)
		{
			// Setting the shader through renderer.material changes only this renderer's own
			// material instance.
			renderer.material.shader = Shader.Find("Mobile/Diffuse");
		}
		else
		{
			renderer.material.shader = Shader.Find("Custom/Black");
		}
	}

	private void UpdateGuildBattleData()
	{
		// Records are keyed by map ID. A missing key clears the record, which also turns off
		// guild-battle mode.
		if (GuildBattleData.DicWorldMapDetail.ContainsKey(m_mapData.m_strID))
		{
			m_mapBattleRecord = GuildBattleData.DicWorldMapDetail[m_mapData.m_strID];
		}
		else
		{
			m_mapBattleRecord = null;
		}
	}

	// 엔터텍스트 갱신
	private void UpdateEnterText()
	{
		// Only GuildBattle mode uses different button text; every other mode uses the fishing
		// text.
		if (m_eUIType == UIType.MapBoss)
		{
			m_textEnter.LocalizedText = "#PopupGofishingButton";
		}
		else if (m_eUIType == UIType.GuildBattle)
		{
			m_textEnter.LocalizedText = "#PopupGuildBattleBtn";
		}
		else
		{
			m_textEnter.LocalizedText = "#PopupGofishingButton";
		}
	}

	// 공통 UI 갱신
	private void UpdateCommonUI()
	{
		// 상단 텍스트
		string strInfoBtn1 = string.Empty;
		string strInfoBtn2 = string.Empty;
		string strFishName = string.Empty;

		switch (m_eUIType)
		{
			case UIType.Construction:
				{
					// 공사중인 UI는 너무 다름..
				}
				break;

			case UIType.MapBoss:
				{
					// 물고기 태그 표시
					m_textFishTag.TextSP = "BOSS";
					m_textFishTag.SetColor(ColorBossTag);

					// The book data is fetched only when the param exists, so both are non-null
					// inside the next block.
					FishBookDataParam paramFish = FishBookInfo.Instance.GetDataParam(MapInfo.currentMap.m_strMainFishBookID);

					FishBookData bookData = null;
					if (paramFish != null)
					{
						bookData = FishBookInfo.Instance.GetFishBookData(MapInfo.currentMap.m_strMainFishBookID);
					}

					if (bookData != null)
					{
						int iCount = bookData.m_iFishCount;
						int iGot = paramFish.m_iGotFishCount;

						// Example: 3 caught out of 10 gives the localized caption followed by
						// (3/10). This colored version goes to the first label and the plain
						// version to the second.
						strInfoBtn1 = string.Format("[#CEFAFF]{0} [#FFFFFF]({1}[#CEFAFF]/{2}[#FFFFFF])"
							, Localization.Get("#PopupCaptured"), iGot, iCount);

						strInfoBtn2 = string.Format("{0} ({1}/{2})", Localization.Get("#PopupCaptured"), iGot, iCount);

						// 버튼표시
						m_buttonInfo.methodToInvoke = "OnFishBook";
					}

					// The load callback named the model after its fish ID, so the name serves as
					// the localization key below. It is empty until the model loads.
					strFishName = m_goBossFish != null ? m_goBossFish.name : string.Empty;
				}
				break;

			case UIType.GuildBattle:
				{
					// 물고기 태그 표시
					m_textFishTag.TextSP = "GUILD";
					m_textFishTag.SetColor(ColorGuildTag);

					// 길드원수
					strInfoBtn1 = Localization.Get("#GuildBattleMemberBtn");
					strInfoBtn2 = strInfoBtn1;

					// 버튼표시
					m_buttonInfo.methodToInvoke = "OnGuildBattleMember";

					// Uses the battle fish's ID-based name, the same way as the boss branch.
					strFishName = m_goGuildBattleFish != null ? m_goGuildBattleFish.name : string.Empty;
				}
				break;
		}

		// 물고기 이름 공통으로 보임
		string strFishNameLocalized = Localization.Get(strFishName);
		// Every fish-name label gets the same text, fitted to one line.
		foreach (SpriteText txt in m_arrFishName)
		{
			txt.LocalizedText = strFishNameLocalized;
			txt.ResizeByLineCount(1);
		}

		// 버튼 정보 갱신
		if (m_arrInfoBtnName.Length > 0)
		{
			// Index 0 gets the colored text and index 1 the plain text, each fitted to two lines.
			m_arrInfoBtnName[0].LocalizedText = strInfoBtn1;
			m_arrInfoBtnName[1].LocalizedText = strInfoBtn2;

			m_arrInfoBtnName[0].ResizeByLineCount(2);
			m_arrInfoBtnName[1].ResizeByLineCount(2);
		}
	}

	// UI타입 변경 버튼 표시, 숨기기
	private void UpdateUIChangeBtn()
	{
		// The mode-switch buttons appear only outside construction mode, and only while a battle
		// with a record for this map is running.
		if (m_eUIType == UIType.Construction)
		{
			m_objUIChangeBtnParent.SetActive(false);
		}
		else
		{
			m_objUIChangeBtnParent.SetActive(CheckGuildBattle());
		}
	}

	// 버튼상태 갱신
	public void UpdateBtnState(BtnState eState)
	{
		// Stored state controls which button's layer is shown with input and which is hidden.
		m_eBtnState = eState;

		if (m_eBtnState == BtnState.Unlock
			|| m_eBtnState == BtnState.NextMap)
		{
			UnityUtil.SetLayerRecursively(m_imgBlueBtn, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_imgGrayBtn, UnityLayer.Hide);
		}
		else if (m_eBtnState == BtnState.Lock)
		{
			UnityUtil.SetLayerRecursively(m_imgBlueBtn, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_imgGrayBtn, UnityLayer.Show_Input);
		}
	}

	// 코루틴
	IEnumerator ShowAfter()
	{
		// Polls once per frame until every fish load has called back.
		while (m_iReqLoadFish > 0)
			yield return null;

		// Fades the backdrop in, brings the panel in and plays the popup sound.
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	void OnYes()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		FullAquaCode code = FullAquaCode.NotFull;
		// When the aquarium is full, a full-aquarium message with the Private code appears
		// instead, and the command delegate is not called.
		if (UserInfo.Instance.IsFullAqua(out code))
		{
			code = FullAquaCode.Private;
			Popup_FullAqua(code);
		}
		else
		{
			m_delegateCommand(this, true);
		}
	}

	private void Popup_FullAqua(FullAquaCode code)
	{
		// 메시지 팝업만 가짐.
		PopupCamera popup = PopupCamera.Instantiate();

		// 메시지에 따른 대응
		popup.m_delegateCommand = (PopupCamera p, bool yes) =>
		{
			// The message popup hides on either answer. Yes flags the aquarium list to open and
			// moves to the aquarium scene.
			p.Hide();

			if (yes)
			{
				AquaInfo.m_bOpenAquaList = true;
				UnityScene.GoAquarium();
			}
		};

		// Guild gets its own text. The call from OnYes always passes Private.
		if (code == FullAquaCode.Guild)
		{
			Localization.SetSpriteText(popup.m_textContents, "#AquaFull_Guild");
		}
		else
		{
			Localization.SetSpriteText(popup.m_textContents, "#AquaFull");
		}

		Localization.SetSpriteText(popup.m_buttonYes, "#AquaFullButton");
		popup.Show();
	}

	void OnNo()
	{
		SoundManager.Instance.PlayXButtonSound();

		// Reports No to the owner, which decides what to do with the popup.
		m_delegateCommand(this, false);
	}

	// 입력에 따른 UI전환
	private void OnChangeUI()
	{
		UIType eChangeType = UIType.MapBoss;
		if (m_vInputEnd.x < Screen.width * 0.5f)
		{
			eChangeType = UIType.GuildBattle;
		}

		if (eChangeType == m_eUIType)
		{
			if (D.L) Debug.Log("Ignore OnChangeUI. Selected same type = " + eChangeType);
			return;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (eChangeType == UIType.MapBoss)
		{
			ChangeBossFish();
		}
		else
		{
			ChangeBattleFish();
		}
	}

	private void OnChangeGuildBattleUI()
	{
		// Does nothing when already in this mode, so the scroll sound does not repeat.
		if (m_eUIType == UIType.GuildBattle)
		{
			return;
		}

		// 사운드 출력
		SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);

		ChangeBattleFish();
	}

	private void OnChangeBossFishUI()
	{
		// Does nothing when already in boss mode.
		if (m_eUIType == UIType.MapBoss)
		{
			return;
		}

		// 사운드 출력
		SoundManager.Instance.PlayUISound(UI_SOUND.WorldMapScroll);

		ChangeBossFish();
	}

	// 길드배틀 UI전환
	private void ChangeBattleFish()
	{
		SetUIType(UIType.GuildBattle);
	}

	// 보스 UI전환
	private void ChangeBossFish()
	{
		SetUIType(UIType.MapBoss);
	}

	// 프리팹으로부터 생성
	public static PopupWorldmapCamera Instantiate()
	{
		// Returns null when the prefab is missing or lacks this component; in the second case the
		// copy is destroyed first.
		UnityEngine.Object res1 = Resources.Load("UI/PopupPanel/PopupWorldmapCamera");
		if (null == res1)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupWorldmapCamera) fail");
			return null;
		}

		GameObject copy1 = (GameObject)GameObject.Instantiate(res1);
		PopupWorldmapCamera popup1 = copy1.GetComponent<PopupWorldmapCamera>();
		if (null == popup1)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupWorldmapCamera) -> GetComponent<PopupWorldmapCamera>() fail");
			Destroy(copy1);
			return null;
		}

		return popup1;
	}
}
