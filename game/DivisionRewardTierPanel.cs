/*
 * Shows the user's own tier reward: profile picture, tier icon, a gold bonus percentage and the
 * other reward items. Awake does all of it once: it picks the tier's reward list, splits out the
 * Ie_9998_01 entry as the gold bonus, and puts the rest into the item slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DivisionRewardTierPanel : MonoBehaviour
{
	// Inspector..
	public UIScrollText m_scrollTextDesc;
	public GameObject m_objProfile;
	public Transform m_tmPosGoldBonus;
	public SpriteText m_textGoldBonus;
	public SpriteText m_textGoldBonusDesc;
	public SpriteText m_textGoldBonusDesc2;
	public SpriteText m_textGuildBonus;
	public SpriteText m_textGuildBonusDesc;
	public CommonItemInfoManager[] m_arrItemMgr;
	public DivisionIconManager m_divisionIconManager;

	// Local..
	List<ItemInfoCommonUI> m_listItemInfo = new List<ItemInfoCommonUI>();
	DivisionIcon m_divisionIcon;
	FishingItem m_dataGoldBonus;
	FishingItem[] m_arrDataReward;

	void Awake()
	{
		// Profile..
		PictureManager.Instance.RequestProfile(UserInfo.HubUID, delegate(Texture tex) {
			if (tex == null)
				return;
			if (this == null)
				return;
			m_objProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
		});

		// Tier..
		SetTierIcon(UserInfo.Tier);

		// FishingItem..
		int tier = UserInfo.Tier;
		// Tiers outside 1 to 10 fall back to tier 1's rewards; the icon above still uses the raw
		// tier.
		if (tier <= 0 || tier > 10)
			tier = 1;
		List<FishingItem> list = UserInfo.Division.GetTierRewardList(tier);
		m_dataGoldBonus = list.Find(obj => obj.m_strItemID.Equals("Ie_9998_01"));

		// Assumes exactly one gold bonus entry: with 4 entries and one bonus, 3 go into
		// m_arrDataReward.
		int length = list.Count - 1;
		m_arrDataReward = new FishingItem[length];
		int idx = 0;
		foreach (FishingItem data in list)
		{
			if (data.m_strItemID.Equals("Ie_9998_01"))
				continue;

			m_arrDataReward[idx] = data;
			++idx;
			// Stops once the array is full, so entries beyond length are ignored.
			if (idx == length)
				break;
		}

		// Icon..
		ItemLoader.LoadIcon(this, m_dataGoldBonus.m_strItemID, delegate(IconLoadResult result)
		{
			if (result.go != null)
			{
				Transform tr = result.go.transform;
				tr.parent = m_tmPosGoldBonus;
				tr.localPosition = Vector3.zero;
				tr.localScale = Vector3.one * 0.7f;
			}
		}, true);

		// FishingText..
		m_textGoldBonus.Text = m_dataGoldBonus.m_iCount.ToString() + "%";
		// Needs at least length slot managers in m_arrItemMgr.
		for(int i = 0; i < length; i++)
		{
			ItemInfoCommonUI info = m_arrItemMgr[i].LoadCommonItemInfo();
			info.m_delOnSelect2 = DelegateItemSelect;
			info.CreateItemInfo(m_arrDataReward[i], true);
			m_listItemInfo.Add(info);
		}

		m_scrollTextDesc.Init();
		m_scrollTextDesc.SetText("#DivisionReward_Tier_Desc");

		// The bonus count is shown both as "N%" above and as a format argument here.
		m_textGoldBonusDesc.LocalizedText = Localization.Get("#DivisionReward_Tier_GoldBonus", m_dataGoldBonus.m_iCount);
		m_textGoldBonusDesc2.LocalizedText = "#DivisionReward_Tier_GoldBonus2";
		m_textGuildBonus.LocalizedText = "#DivisionReward_Tier_GuildBonus";
		m_textGuildBonusDesc.LocalizedText = "#DivisionReward_Tier_GuildBonus_Desc";
	}

	/// <summary>
	/// Creates the icon on the first call and only updates its tier afterwards.
	/// </summary>
	void SetTierIcon(int tier)
	{
		if (m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}

	void OnToolTip()
	{
		if (D.L) Debug.Log("OnToolTip()");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		PopupDivisionRewardTierCamera popup = PopupDivisionRewardTierCamera.Instantiate();
		popup.Show();
	}

	void DelegateItemSelect(FishingItem itemSelected, int iGrade)
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(itemSelected.m_strItemID, itemSelected.m_iCount, 0, string.Empty, Box.Shop);
	}
}
