/*
 * Fills one row of a special in-app package shop from a package whose item list has at least three
 * entries. The first two entries become reward lines with text and icons, and the third is shown
 * as a bonus with its count and icon. Init binds the buttons to this component, fills the texts
 * and starts asynchronous icon loads. Each load callback parents the loaded object under a layout
 * transform and attaches a tap button that calls OnReward1, OnReward2 or OnReward3 by name.
 * UpdateUI looks the package up again by ID to refresh the remaining count and the buy button, and
 * OnDestroy cancels any icon loads still pending for this component.
 */
using System;
using UnityEngine;
using System.Text;

public class PopupShopV7SpecialInappDetailItem : MonoBehaviour
{
	public SpriteBase m_BG;

    [Header("Layout Left")]
	public ShadowTextUI m_PurchaseRemainText;
	public Transform m_tmIcon;
	public SpriteText m_BonusItemText;
	public Transform m_tmBonusItemIcon;

    public SpriteBase m_imgBonusItemIcon;
    public SpriteBase m_imgBonusItemIconGold;
	public ShadowTextUI m_RewardItemText;
	public ParticleSystem m_particle;
    
    [Header("Layout Right")]
    public SpriteText m_RewardText1;
    public Transform m_tmReward1;
    public SpriteText m_RewardText2;
    public Transform m_tmReward2;
	public SpriteText m_BuyText;
	public UIButton m_btnBuy;
	public UIButton[] m_ArrButtons;

	public Transform m_tmEnergyIcon;
	public Transform m_tmGoldIcon;	
	public Transform m_tmCashIcon;

	/// <summary>
	/// Receives purchase requests from OnBuy and is asked to refresh its own UI once a purchase
	/// completes.
	/// </summary>
	private PopupShopV7SpecialInappDetail m_parent;
	/// <summary>
	/// Set by Init, then replaced in UpdateUI by the entry found under the same ID.
	/// </summary>
	private PackageSpecialProductInfo m_data;

	/// <summary>
	/// Slots for list entries 0, 1 and 2. They stay null when Init returns early, which is why the
	/// OnReward handlers check them.
	/// </summary>
	private PackageSpecialProductItemInfo m_itemInfo1;
	private PackageSpecialProductItemInfo m_itemInfo2;
	private PackageSpecialProductItemInfo m_itemInfo3;

	/// <summary>
	/// While this is set, OnItemInfo opens no further detail popup.
	/// </summary>
	private PopupItemDetailCamera m_popupDetail;

	/// <summary>
	/// Text tints for gold, cash and energy rewards, picked in SetRewardItem from the item ID.
	/// </summary>
	private Color COLOR_GOLD = new Color(0.99607f, 0.99215f, 0.72156f);
	private Color COLOR_CASH = new Color(0.70588f, 0.99607f, 0.80784f);
	private Color COLOR_ENERGY = new Color(0.96500f, 0.62400f, 0.62700f);

	/************************************************************************/
	/* 초기화                                                                 */
	/************************************************************************/
	public void Init(
						PopupShopV7SpecialInappDetail parent,
						PackageSpecialProductInfo data
						)
	{
		m_parent = parent;
		m_data = data;

		// 외부에서 이미 리스트 체크를 했지만 그것과 상관 없이 아이템이 3개 미만인 팩이면 실행하지 않는다.
		if(m_data.m_listItemInfo.Count <= 2)
			return;

		// Buttons call methods on this component by name, for example OnBuy.
		m_btnBuy.scriptWithMethodToInvoke = this;
		foreach (var button in m_ArrButtons)
		{
			button.scriptWithMethodToInvoke = this;
		}

		// 아이템
		m_itemInfo1 = m_data.m_listItemInfo[0];
		m_itemInfo2 = m_data.m_listItemInfo[1];
		m_itemInfo3 = m_data.m_listItemInfo[2];

		// =====================
		m_tmEnergyIcon.gameObject.SetActive(false);
		m_tmCashIcon.gameObject.SetActive(false);
		m_tmGoldIcon.gameObject.SetActive(false);

		// 보너스는 3번째 아이템으로 간주하고 기존 1,2번째 아이템의 정보를 입력한다.
		SetRewardItem();

		m_BuyText.LocalizedText = m_data.GetInAppPrice();

		// 1. 대표 아이콘 로드
		for (int iconIdx = 0; iconIdx < m_data.m_listItemInfo.Count; iconIdx++)
		{
			// 3번 생성하면 빠질 구조 아니면 중간에 빠진다.
			if(iconIdx > 2)
				break;
            
			// 골드, 캐쉬, 에너지이면 그에 맞는 로컬 아이콘을 사용한다.
			if (TryLoadGoodsIcon(m_data.m_listItemInfo[iconIdx], iconIdx) == false)
			{
				// The for-loop variable is shared across iterations, so each callback needs its
				// own copy. Without it, every callback would run after the loop and see the final
				// index.
				int loadIdx = iconIdx;

				// 상점 로컬 정보가 없는 것들은 아이템 로더에서 받아온다.
				ItemLoader.LoadIcon(this, m_data.m_listItemInfo[loadIdx].m_strIconName, (IconLoadResult result) =>
				{
					LoadIconAfter(result.go, loadIdx, m_data.m_listItemInfo[loadIdx].m_strIconName);

				}, false);
			}
		}

		// Positions and scales the m_tmIcon container that every representative icon is parented
		// under, whether it loads now or later.
		ItemIconTransformInit();

		// ==================================
		// 3. 보너스 아이콘 로드, 캐쉬 보너스
		// ==================================
        bool isHighestPrice = PackageSpecialData.IsHighestPrice(m_data.m_eType, m_data.m_strID);
        
		ItemLoader.LoadIcon(this, m_itemInfo3.m_strIconName, (IconLoadResult result) =>
		{
            // 현재 팩이 최고가인지를 비교해서 이미지 셋팅
            result.go.transform.parent = m_tmBonusItemIcon;
            // For the highest-priced pack the plain frame is hidden and the gold frame stays; any
            // other pack keeps the plain frame.
            if (isHighestPrice == true)
            {
                m_imgBonusItemIcon.gameObject.SetActive(false);
            }
            else
            {
                m_imgBonusItemIconGold.gameObject.SetActive(false);
            }
            
            TransformUtil.LocalPosition(result.go.transform, 0f, 0f, -0.1f);
			
			SpriteBase spBase = result.go.GetComponent<SpriteBase>();
			if (spBase != null)
			{
				// Width is normalised to 7 and the aspect ratio is kept. A 100×50 sprite becomes
				// 7×3.5, then the 1.25 scale makes it display at 8.75×4.375.
				float height = 7f * spBase.height / spBase.width;
				spBase.SetSize(7f, height);
				spBase.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
			}

			FindAndSetButton(result.go, "OnReward3");
		},
		true);


		UpdateUI();
	}

	

	/************************************************************************/
	/* Reward text 설정                                                      */
	/************************************************************************/
	void SetRewardItem()
	{
		if(m_data == null)	
			return;

		// Gives the bonus count text, e.g. 5 becomes "x5".
		StringBuilder sb = new StringBuilder("x");
		sb.Append(m_itemInfo3.m_iNumber);
		m_BonusItemText.Text = sb.ToString();
		
		// Reading Renderer.material gives this renderer its own material instance, so the white
		// fill and black outline do not change other texts.
		Renderer r = m_BonusItemText.GetComponent<Renderer>();
		if (r != null && r.material != null)
		{
			r.material.SetColor("_Color", Color.white);
			r.material.SetColor("_OutlineColor", Color.black);
		}

		if (m_itemInfo1 != null)
		{
			string itemEnum_ = m_itemInfo1.m_strItemID;
			
			Color rewardItemColor = Color.white;
			sb = new StringBuilder();
			// An ID that is not gold, cash or energy leaves the prefix empty and the tint white,
			// so the line reads only " x1,000".
			if (GameData.IsGold(itemEnum_) || GameData.IsGold2(itemEnum_))
			{
				sb.Append(Localization.Get("#Gold"));
				rewardItemColor = COLOR_GOLD;
			}
			else if (GameData.IsCash(itemEnum_) || GameData.IsCash2(itemEnum_))
			{
				sb.Append(Localization.Get("#Cash"));
				rewardItemColor = COLOR_CASH;
			}
			else if (GameData.IsEnergy(itemEnum_) || GameData.IsEnergy2(itemEnum_))
			{
				sb.Append(Localization.Get("Ie_9996_01"));
				rewardItemColor = COLOR_ENERGY;
			}
			else
			{

			}

			// n0 adds group separators with no decimals, e.g. 12000 gives " x12,000", with the
			// separator depending on the current culture.
			sb.Append(string.Format(" x{0:n0}", m_itemInfo1.m_iNumber));

			m_RewardText1.LocalizedText = sb.ToString();
			m_RewardText1.SetColor(rewardItemColor);

			// 하단 지급 보상 아이템 아이콘
			ItemLoader.LoadIcon(this, m_itemInfo1.m_strIconName, (IconLoadResult result) =>
			{
				result.go.transform.parent = m_tmReward1;
                TransformUtil.LocalPosition(result.go.transform, 0f, 0f, -0.1f);
                {
                    SpriteBase sprite = result.go.GetComponent<SpriteBase>();

                    if (sprite != null)
                    {
                        // Forced to 6×6 whatever the source aspect ratio.
                        sprite.SetSize(6f, 6f);
                    }
                }

				FindAndSetButton(result.go, "OnReward1");

			}, true);
		}

		if (m_itemInfo2 != null)
		{
			string itemEnum_ = m_itemInfo2.m_strItemID;

			Color rewardItemColor = Color.white;
			sb = new StringBuilder();
			if (GameData.IsGold(itemEnum_) || GameData.IsGold2(itemEnum_))
			{
				sb.Append(Localization.Get("#Gold"));
				rewardItemColor = COLOR_GOLD;
			}
			else if (GameData.IsCash(itemEnum_) || GameData.IsCash2(itemEnum_))
			{
				sb.Append(Localization.Get("#Cash"));
				rewardItemColor = COLOR_CASH;
			}
			else if (GameData.IsEnergy(itemEnum_) || GameData.IsEnergy2(itemEnum_))
			{
				sb.Append(Localization.Get("Ie_9996_01"));
				rewardItemColor = COLOR_ENERGY;
			}
			else
			{

			}

			sb.Append(string.Format(" x{0:n0}", m_itemInfo2.m_iNumber));

			m_RewardText2.LocalizedText = sb.ToString();
			m_RewardText2.SetColor(rewardItemColor);

			// 하단 지급 보상 아이템 아이콘(2)
			ItemLoader.LoadIcon(this, m_itemInfo2.m_strIconName, (IconLoadResult result) =>
			{
				result.go.transform.parent = m_tmReward2;
				TransformUtil.LocalPosition(result.go.transform, 0f, 0f, -0.1f);
				{
					SpriteBase sprite = result.go.GetComponent<SpriteBase>();

					if (sprite != null)
					{
						sprite.SetSize(6f, 6f);
					}
				}

				FindAndSetButton(result.go, "OnReward2");

			}, true);
		}
		if ( m_itemInfo3 != null)
		{
			// The bonus item's ID is used directly as the localization key.
			m_RewardItemText.LocalizedText = Localization.Get(m_itemInfo3.m_strItemID);
		}
	}


	/************************************************************************/
	/* 아이템 표시하는 방법 모색                                               */
	/************************************************************************/

	bool TryLoadGoodsIcon(PackageSpecialProductItemInfo item, int iconIdx)
	{
		// Reads the entry by iconIdx instead of from the item parameter. Init passes the entry at
		// that same index, so both refer to the same entry.
		string itemID = m_data.m_listItemInfo[iconIdx].m_strItemID;
		string iconName = m_data.m_listItemInfo[iconIdx].m_strIconName;

		// Currency items reuse the prebuilt local icon objects and load nothing. A repeated
		// currency type moves the same object to the later slot.
		if (GameData.IsGold(itemID) || GameData.IsGold2(itemID))
		{
			m_tmGoldIcon.gameObject.SetActive(true);
			LoadIconAfter(m_tmGoldIcon.gameObject, iconIdx, iconName);

			return true;
		}
		else if (GameData.IsCash(itemID) || GameData.IsCash2(itemID))
		{
			m_tmCashIcon.gameObject.SetActive(true);
			LoadIconAfter(m_tmCashIcon.gameObject, iconIdx, iconName);

			return true;
		}
		else if (GameData.IsEnergy(itemID) || GameData.IsEnergy2(itemID))
		{
			m_tmEnergyIcon.gameObject.SetActive(true);
			LoadIconAfter(m_tmEnergyIcon.gameObject, iconIdx, iconName);

			return true;
		}

		return false;
	}

	/// <summary>
	///  로드한 아이콘들 세팅
	///  TryLoadGoodsIcon
	/// </summary>
	/// <param name="go"></param>
	/// <param name="iconIdx"></param>
	void LoadIconAfter(GameObject go, int iconIdx, string iconName)
	{
		// Both local currency icons and loaded icons end up under the same scaled container.
		go.transform.parent = m_tmIcon.transform;
		Vector3 iconPosition = SpecialPackageInfo.GetItemIconPosition(iconIdx);
		// Only the third slot passes true to the scale lookup.
		Vector3 iconScale = SpecialPackageInfo.GetItemIconScale(iconName, SpecialPackageInfo.GetIconSizeFromObject(go), iconIdx == 2 ? true : false);
		TransformUtil.LocalPosition(go.transform, iconPosition.x, iconPosition.y, iconPosition.z);
		// Shrinks x and y by a fixed 0.1, e.g. a scale of 1.0 becomes 0.9, while z stays
		// unchanged.
		iconScale.x -= 0.1f;
		iconScale.y -= 0.1f;
		go.transform.localScale = iconScale;

		// Index 0 gives "OnReward1", matching the handler names below.
		StringBuilder sb = new StringBuilder("OnReward");
		sb.Append(iconIdx + 1);

		FindAndSetButton(go, sb.ToString());
	}

	void OnBuy()
	{
		if (m_parent != null)
		{
			if (m_data != null)
			{
				// Purchase is requested only while purchases remain; otherwise a simple message
				// popup is shown. The completion callback refreshes the parent, not this row.
				if (m_data.m_iLeftount > 0)
				{
					m_parent.Purchase
					(
						m_data.m_strID, m_data.GetInAppPrice(),
						() =>
						{
							m_parent.ForceUpdateUI();
						}
					);
				}
				else
				{
					PopupCamera.InstantiateSimple(Localization.Get("#BuyWaitFail"));
				}
			}
		}
	}

	/// <summary>
	/// 아이템 아이콘 위치 정렬
	/// </summary>
	void ItemIconTransformInit()
	{
		// 위치 값 재설정
		float fStartX			= -26.0f;
		// With a scale of 0.8, the term (1 - 0.8) * 10 equals 2. That gives x = -26 + (-1.5 × 2) =
		// -29 and y = -5 + (-0.5 × 2) = -6, with the container scaled to 0.8.
		float fStartY			= -5.0f;
		float fAddMoveX			= -1.5f;
		float fAddMoveY			= -0.5f;
		float fAddScaleMove		= 0.80f;

		// 위치 정렬: ScaleAdjust10
		TransformUtil.LocalPosition(m_tmIcon.transform, fStartX + (fAddMoveX * (1 - fAddScaleMove) * 10), fStartY + (fAddMoveY * (1 - fAddScaleMove) * 10), -1f);
		m_tmIcon.transform.localScale = new Vector3(fAddScaleMove, fAddScaleMove, 1.0f);
	}


    
    
	/// <summary>
	/// 특별한 정보 갱신
	/// </summary>
	public void ForceUpdateUI()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		// ==========================================================
		// 업데이트
		// ==========================================================
		PackageSpecialProductInfo data = PackageSpecialData.Find_PackageInfo(m_data.m_strID);
		if(data == null)
		{
			return;
		}
		
		m_data = data;

        // 잔여 구매 가능 횟수 업데이트.
        m_PurchaseRemainText.LocalizedText = Localization.Get("#InAppCash_Event_RemainCount", m_data.m_iLeftount);

		// 잔여 횟수에 따라 구매 버튼 활성화
		if (m_data.m_iLeftount > 0)
		{
			// The buy button is enabled only while the remaining count is above zero.
			m_btnBuy.controlIsEnabled = true;
		}
		else
		{
			m_btnBuy.controlIsEnabled = false;
		}
	}


	void FindAndSetButton(GameObject go, string invokeMethodStr)
	{
		// A UIButton already on the object is moved to the Show_Input layer and rebound. For a
		// PackedSprite, a child "BUTTON" matching the sprite's size, scale and material is created
		// on the Hide_Input layer. Objects with neither get no tap handler.
		UIButton button = go.GetComponent<UIButton>();

		if (button == null)
		{
			PackedSprite sprite = go.GetComponent<PackedSprite>();
			if (sprite != null)
			{
				// button describe
				GameObject goNew = new GameObject("BUTTON");
				button = goNew.AddComponent<UIButton>();
				UnityUtil.SetLayerRecursively(goNew.transform, UnityLayer.Hide_Input);

				button.transform.parent = go.transform;
				button.SetCustomMeshResize3x3();
				button.SetSize(sprite.width, sprite.height);
				button.transform.localScale = sprite.transform.localScale;
				TransformUtil.LocalPosition(button.transform, 0f, 0f, -0.1f);

				// The button renders with the sprite's material, so it draws like the icon it
				// covers.
				button.GetComponent<Renderer>().material = sprite.GetComponent<Renderer>().material;

				// base set
				button.scriptWithMethodToInvoke = this;
				button.methodToInvoke = invokeMethodStr;
			}
		}
		else
		{
			UnityUtil.SetLayerRecursively(button.transform, UnityLayer.Show_Input);

			// base set
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = invokeMethodStr;
		}
	}

	/// <summary>
	/// Called by name from buttons bound in FindAndSetButton. Each handler opens details for its
	/// own slot.
	/// </summary>
	void OnReward1()
	{
		if(m_itemInfo1 != null)
			OnItemInfo(m_itemInfo1.m_strItemID, m_itemInfo1.m_iNumber);
	}
	void OnReward2()
	{
		if(m_itemInfo2 != null)
			OnItemInfo(m_itemInfo2.m_strItemID, m_itemInfo2.m_iNumber);
	}
	void OnReward3()
	{
		if (m_itemInfo3 != null)
			OnItemInfo(m_itemInfo3.m_strItemID, m_itemInfo3.m_iNumber);
	}



	void OnItemInfo(string itemID, int count)
	{
		// Only one detail popup is opened at a time from this row.
		if (m_popupDetail != null)
			return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		m_popupDetail = PopupItemDetailCamera.Instantiate();
		m_popupDetail.Show(itemID, count);
	}

	// 넓이
	public float GetWidth()
	{
		// Size comes from the background sprite, or 0 when none is assigned.
		if(m_BG != null)
			return m_BG.width;

		return 0f;
	}

	public float GetHeight()
	{
		if (m_BG != null)
			return m_BG.height;

		return 0f;
	}









	/// <summary>
	/// Cancels loads still pending for this component so their callbacks do not run on a destroyed
	/// object; loads that already finished are unaffected.
	/// </summary>
	void OnDestroy()
	{
		// 남은 아이콘 로드 요청만 중지, 성공하면 상관 없음 
		ItemLoader.CancelLoadIcon(this);
	}
}
