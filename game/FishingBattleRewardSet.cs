/*
 * One row of the battle reward map, each row covering five rounds. Init mirrors the layout on even
 * indexes and fills the reward item's name, count and icon. It then compares its index with relay
 * count / 5 to draw the row as completed, current or upcoming. On the current row it places the
 * step marker at the step within the row and shows Wait or Enable from BattleInfo's wait state.
 * Start begins a looping fade that Update advances, and OnItemInfo opens the item detail popup for
 * this row's reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishingBattleRewardSet : MonoBehaviour {
	public PackedSprite m_imgLineBG;
	public PackedSprite m_imgLineColor;

	/// <summary>
	/// Step positions. The last element anchors the reward item, and the current row also reads the
	/// element at (relay count) % 5, which ranges from 0 to 4.
	/// </summary>
	public Transform[] m_arrTmStep;

	public Transform[] m_arrTmWait;						// paw color off
	public PackedSprite[] m_arrImgStep;

	public GameObject m_objLoadItem;					// load item object
	public Transform m_tmRewardItemPos;

	public PackedSprite m_imgItemColor;
	public PackedSprite m_imgRewardItemLine;

	public PackedSprite m_imgCurrentStepLine;
	public PackedSprite m_imgCurrentStepEffect;

	public SpriteText m_textRewardDesc;
	public SpriteText m_textItemName;
	public SpriteText m_textItemCount;
	public SpriteText m_textCurrCount;
	public SpriteText m_textBattleState;

	public UIButton m_btnItemInfo;

	Transform m_tmRewardItem;
	int m_iIdx;

	BattleData m_data;

	BattleState m_eBattleState;

	LoopAnimation m_aniCurrentStepEffect;

	bool m_bEtcItem;

	void Awake() {
	}

	void Start() {
		UnityUtil.SetButtonScript(this);

		// 배틀 보상 차수.
		m_aniCurrentStepEffect = new LoopAnimation(0.7f, delegate(float v) {
			float fTextAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, 0.7f, 0.1f, 1.0f);
			float fImgAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, 0.7f, 0.1f, 0.75f);

			Color colorText = m_textBattleState.Color;
			colorText.a = fTextAlpha;
			m_textBattleState.Color = colorText;

			Color colorImg = m_imgCurrentStepEffect.Color;
			colorImg.a = fImgAlpha;
			m_imgCurrentStepEffect.Color = colorImg;
		});
		m_aniCurrentStepEffect.Play();
	}

	void Update() {
		// The animation only exists after Start, so Update skips it until then.
		if(m_aniCurrentStepEffect != null) {
			m_aniCurrentStepEffect.Update();
		}
	}

	/// <summary>
	/// m_eBattleState is never assigned Invalid. An unset field holds 0, which is Enable.
	/// </summary>
	enum BattleState {
		Invalid = -1,
		Enable = 0,
		Wait,
		Complete
	}

	public void Init(int idx) {
		m_iIdx = idx;
		m_data = BattleInfo.Instance.GetData();
		
		// 5라운드마다 보상 텍스트
		m_textRewardDesc.LocalizedText = Localization.Get("#BattleRewardDesc", (idx * 5) + 5);

		m_tmRewardItem = m_arrTmStep[m_arrTmStep.Length-1];

		Vector3 vPos = m_tmRewardItem.localPosition;
		Vector3 vTextRewardDesc = m_textRewardDesc.transform.localPosition;
		Vector3 vItemName = m_textItemName.transform.localPosition;

		// 배틀 보상 가져오기 - Line 영역
		Vector3 vCurrentStepEffect = m_imgCurrentStepEffect.transform.localPosition;
		float fRewardItemLineMargin = 2.55f;
		Transform tmImgCurrentStepEffect = m_imgCurrentStepEffect.transform;

		bool bPattern = false;									// 라인정렬 패턴변경

		// Even rows mirror the x of the reward item, description and item name, and put the effect
		// to the right of the reward line. Odd rows keep the prefab positions and put the effect
		// to the left; both sides add a margin of 2.55.
		if(m_iIdx % 2 == 0) {
			bPattern = true;

			// layout(40,9,0) align(Left or Right) resolution(640,960)
			vPos.x = -vPos.x;
			vTextRewardDesc.x = -vTextRewardDesc.x;
			vItemName.x = -vItemName.x;
			vCurrentStepEffect.x = m_imgRewardItemLine.width + fRewardItemLineMargin;
			vCurrentStepEffect.y = 0;
			m_textRewardDesc.anchor = SpriteText.Anchor_Pos.Lower_Left;
			m_imgRewardItemLine.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT;

			// 파트 정렬 변경 후 카메라 위치도 업데이트를 해줘야한다. -> 카메라 설정시 UpdateCamera()호출 때문
			m_imgRewardItemLine.UpdateCamera();
		}
		else {
			// layout(40,9,0) align(Left or Right) resolution(640,960)
			// 현재 배틀 보상 - Map Arrow Area
			vCurrentStepEffect.x = -m_imgRewardItemLine.width - fRewardItemLineMargin;
			vCurrentStepEffect.y = 0;
			m_imgRewardItemLine.anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT;
			
			// 파트 정렬 변경 후 카메라 위치도 업데이트를 해줘야한다. -> 카메라 설정시 UpdateCamera()호출 때문
			m_imgRewardItemLine.UpdateCamera();
		}

		tmImgCurrentStepEffect.localPosition = vCurrentStepEffect;

		// 배틀 보상 가져오기 - Line 배경색
		Color colorRewardLine = m_imgCurrentStepEffect.Color;
		// Start runs after Init, so the looping fade overwrites this alpha from then on.
		colorRewardLine.a = 0.75f;
		m_imgCurrentStepEffect.Color = colorRewardLine;
		
		// 배틀 보상 가져오기
		m_tmRewardItem.localPosition = vPos;
		// 아이템 이름 라인 위치 적용
		m_textItemName.transform.localPosition = vItemName;
		// 배틀 회차 텍스트 위치 적용
		m_textRewardDesc.transform.localPosition = vTextRewardDesc;


		string strID = m_data.m_listReward[idx].m_strItemID;
		Color color = ShopInfo.GetGradeColor(GameData.GetGrade(strID));

		// Cash, gold and energy rewards put the count inside the name. Other items are tinted by
		// grade and get the count in their own label. m_bEtcItem must be set before LoadRewardItem
		// reads it.
		if(GameData.IsCash(strID) || GameData.IsGold(strID) || GameData.IsEnergy(strID)) {
			m_bEtcItem = true;
			string strItemName = Localization.Get(strID);
			int iCount = m_data.m_listReward[m_iIdx].m_iItemCount;
			m_textItemName.LocalizedText = string.Format("{0} {1}", iCount, strItemName);
		}
		else {
			m_bEtcItem = false;
			m_imgItemColor.Color = color;
			m_textItemName.Color = color;
			m_textItemName.LocalizedText = strID;
		}

		LoadRewardItem(strID);

		// 회차 완료 태그 예정
		int iRandomCount = BattleInfo.Instance.GetRelayCnt() + 1;
		int iCurrentStep = BattleInfo.Instance.GetRelayCnt() / 5;

		m_textCurrCount.LocalizedText = Localization.Get("#BattleCount", iRandomCount);

		m_textBattleState.LocalizedText = "#BattleWait";
		m_textBattleState.LocalizedText = "#BattleEnable";


		// The first row hides its first step.
		if(idx == 0) {		
			UnityUtil.SetLayerRecursively(m_arrTmStep[0].transform, UnityLayer.Hide);
		}

		// The last row shortens both lines to a height of 36.
		if(idx == m_data.m_listReward.Count - 1) { 
			m_imgLineBG.SetHeight(36);
			m_imgLineColor.SetHeight(36);
		}

		int iCurCount = -1;

		if(idx == iCurrentStep) {
			if(m_btnItemInfo == null) {
				UnityUtil.SetLayerRecursively(m_imgCurrentStepLine.transform, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_imgLineColor, UnityLayer.Hide);
			}
			else {
				UnityUtil.SetLayerRecursively(m_imgCurrentStepLine.transform, UnityLayer.Show_NoInput);
			}
			iCurCount = (iRandomCount - 1) % 5;
			
			Transform tm = m_imgCurrentStepLine.transform;
			Vector3 vCurLine = tm.localPosition;
			vCurLine.y = m_arrTmStep[iCurCount].localPosition.y;
			tm.localPosition = vCurLine;

			UnityUtil.SetLayerRecursively(m_imgLineColor, UnityLayer.Show_NoInput);
			// The coloured line shrinks to the share of steps reached. For example, step 2 keeps
			// 40% of its height, and step 0 collapses it to zero.
			m_imgLineColor.SetHeight(m_imgLineColor.height * (iCurCount / 5.0f));

			// Only the current row can enter Wait. Otherwise the field keeps its default, Enable.
			if(BattleInfo.Instance.GetWaitState() == true) {
				m_eBattleState = BattleState.Wait;
			}

			// 도달한 파트 Active on
			for(int i=0; i<iCurCount; i++) {
				m_arrImgStep[i].Color = Color.white;	
			}

			// 현재 배틀 보상 - Map Arrow Area
			Transform tmCurrentStep = m_imgCurrentStepLine.transform;
			Vector3 vPosCurrentStep = tmCurrentStep.localPosition;
			
			bool bCurrentStepPattern = false;
			// align(Left or Right) resolution(640,960)
			if(bPattern == true) {
				if(iCurCount > 2) {
					bCurrentStepPattern = false;
				}
				else {
					bCurrentStepPattern = true;
				}
			}
			else {
				if(iCurCount > 2) {
					bCurrentStepPattern = true;
				}
				else {
					bCurrentStepPattern = false;
				}
			}

			if(bCurrentStepPattern == true) {
				vPosCurrentStep.x = -vPosCurrentStep.x;
				m_imgCurrentStepLine.Anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_LEFT;
				m_textCurrCount.Anchor = SpriteText.Anchor_Pos.Lower_Left;
				m_textBattleState.Anchor = SpriteText.Anchor_Pos.Upper_Left;
			}
			else {
				m_imgCurrentStepLine.Anchor = SpriteRoot.ANCHOR_METHOD.MIDDLE_RIGHT;
				m_textCurrCount.Anchor = SpriteText.Anchor_Pos.Lower_Right;
				m_textBattleState.Anchor = SpriteText.Anchor_Pos.Upper_Right;
			}

			tmCurrentStep.localPosition = vPosCurrentStep;

          	if(m_eBattleState == BattleState.Wait) {
				UnityUtil.SetLayerRecursively(m_arrTmWait[iCurCount], UnityLayer.Show_NoInput);
				m_textBattleState.LocalizedText = "#BattleWait";
			}
			else {
				m_textBattleState.LocalizedText = "#BattleEnable";
			}
		}
		else {
			// Rows past the current one hide the coloured line. Earlier rows are Complete, with a
			// white reward line and every step lit.
			if(idx > iCurrentStep) {
				UnityUtil.SetLayerRecursively(m_imgLineColor, UnityLayer.Hide);
				m_eBattleState = BattleState.Enable;
			}
			else {
				m_imgRewardItemLine.Color = Color.white;
				m_eBattleState = BattleState.Complete;
			}

			// 파트 색
			UnityUtil.SetLayerRecursively(m_imgCurrentStepLine.transform, UnityLayer.Hide);

			switch(m_eBattleState) {
				case BattleState.Enable:
					break;
				case BattleState.Complete:
					for(int i=0; i<m_arrImgStep.Length; i++) {
						m_arrImgStep[i].Color = Color.white;
					}
					break;
			}
		}
	}

	/// <summary>
	/// Clears the count for etc items and shows "x" plus the count for others. It destroys any
	/// earlier icon before loading the new one, so at most one stays attached. The loaded icon is
	/// parented at m_tmRewardItemPos, scaled 0.55 for lures and 0.5 otherwise, and resized to 24.
	/// </summary>
	void LoadRewardItem(string strItemId) {
		if(m_bEtcItem) {
			m_textItemCount.Text = string.Empty;
		}
		else {
			int iCount = m_data.m_listReward[m_iIdx].m_iItemCount;
	        m_textItemCount.Text = "x" + iCount;
		}

		if(m_objLoadItem != null) {
			UnityUtil.DestroyIcon(m_objLoadItem);
			m_objLoadItem = null;
		}

		GameObject obj = gameObject;

		// 아이콘 로드
		ItemLoader.LoadIcon(this, strItemId, delegate(IconLoadResult result) {
			m_objLoadItem = (result.go);
	
			if(m_objLoadItem != null) {
				float fScale = 0.5f;

				if(GameData.IsLure(strItemId)) {
					fScale = 0.55f;
				}
				else if(GameData.IsLine(strItemId)) {
					fScale = 0.5f;
				}

				m_objLoadItem.transform.parent = m_tmRewardItemPos;
				m_objLoadItem.transform.localScale = new Vector3(fScale, fScale, 1f);
				m_objLoadItem.transform.localPosition = new Vector3(0f, 0f, -0.2f);

				UnityUtil.ResizeIcon(m_objLoadItem, 24f);
				
				UnityUtil.ScanChildrenOfUIListItem(m_objLoadItem);
			}
		}, true);
	}

	void OnItemInfo() {
		// 리스트 영역 유효 체크.
		PopupFishingBattleDetailCamera popup = PopupFishingBattleDetailCamera.Instance;
		// Taps on a reward scrolled outside the list area are ignored.
		if(popup.CheckScrollListArea(m_tmRewardItemPos.transform.position) == false) {
			if(D.L) Debug.Log("Outside of scroll list.");
			return;
		}

		if(D.L) Debug.Log("OnItemInfo(). m_iIdx : " + gameObject.name);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// 물고기 아이템.
		int iIdx;
	    // The index comes from the object name set by FishingBattleRewardMapItem. A name that does
	    // not parse leaves iIdx at 0.
	    int.TryParse(gameObject.name, out iIdx);

		List<BattleRewardData> listRewards = BattleInfo.Instance.GetData().m_listReward;

		string strItemID = listRewards[iIdx].m_strItemID;
		int iCount = listRewards[iIdx].m_iItemCount;

		PopupItemDetailCamera popup2 = PopupItemDetailCamera.Instantiate();
		popup2.Show(strItemID, iCount, 0, string.Empty, Box.MyKit);
	}
}
