/*
 * Shows the rewards every guild member gets from a guild battle, along with the guild's emblem and
 * a line that includes the guild's maximum member count. The item slots are filled only once, from
 * the battle's member reward data, and any slots beyond the data are cleared. Tapping an item
 * opens either a guild point tooltip or an item detail popup, and gold or cash items are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleRewardMemberPanel : MonoBehaviour
{
	private void Start()
	{
		this.Init();
	}

	public void Init()
	{
		if (this.m_scrollTextDesc.Init())
		{
			this.m_scrollTextDesc.SetText("#GuildBattle_MemberReward_Desc");
		}
		// The emblem and items need guild data; without it they stay unset, and RefreshUI can fill
		// the items later.
		if (GuildInfo.Data != null)
		{
			this.m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
			this.m_emblem.Level = GuildInfo.Data.m_iLevel;
			this.m_emblem.League = GuildInfo.Data.m_iLeague;
			this.SetRewardItem();
		}
		// Falls back to level 1 for the max member count when there is no guild data.
		int iGuildLevel = 1;
		if (GuildInfo.Data != null)
		{
			iGuildLevel = GuildInfo.Data.m_iLevel;
		}
		string localizedText = string.Concat(new string[]
		{
			Localization.Get("#GuildBattle_MemberReward", new object[0]),
			"\n(",
			Localization.Get("#GuildBattle_MemberRewardBase", new object[]
			{
				GameData.GetGuildMaxMemberCount(iGuildLevel)
			}),
			")"
		});
		this.m_textReward.LocalizedText = localizedText;
	}

	/// <summary>
	/// The m_bSetItem guard makes this run once, so the widgets are never loaded twice.
	/// </summary>
	private void SetRewardItem()
	{
		if (this.m_bSetItem)
		{
			if (D.L)
			{
				Debug.LogWarning("SetRewardItem() - already set items.");
			}
			return;
		}
		this.m_listItemInfo = new List<ItemInfoCommonUI>();
		foreach (CommonItemInfoManager commonItemInfoManager in this.m_arrItemMgr)
		{
			ItemInfoCommonUI itemInfoCommonUI = commonItemInfoManager.LoadCommonItemInfo();
			this.m_listItemInfo.Add(itemInfoCommonUI);
		}
		this.m_rewardData = GuildInfo.Battle.GetMemberReward();
		// A count mismatch is only logged. Extra slots are cleared below, and extra reward entries
		// are not shown.
		if (this.m_listItemInfo.Count != this.m_rewardData.m_listItemData.Count && D.L)
		{
			Debug.LogError("Invalid Reward Item Count. info:" + this.m_listItemInfo.Count + ", data:" + this.m_rewardData.m_listItemData.Count);
		}
		for (int j = 0; j < this.m_listItemInfo.Count; j++)
		{
			if (j < this.m_rewardData.m_listItemData.Count)
			{
				this.m_listItemInfo[j].CreateItemInfo(this.m_rewardData.m_listItemData[j], true);
				this.m_listItemInfo[j].m_delOnSelect2 = new ItemInfoCommonUI.DelegateOnSelect2(this.DelegateItemSelect);
			}
			else
			{
				this.m_listItemInfo[j].ResetNone();
				// Empty slots get a handler that does nothing, so tapping them has no effect.
				this.m_listItemInfo[j].m_delOnSelect2 = delegate(FishingItem a, int b)
				{
				};
			}
		}
		this.m_bSetItem = true;
	}

	private void DelegateItemSelect(FishingItem itemInfo, int iGrade)
	{
		if (GameData.IsGold(itemInfo.m_strItemID) || GameData.IsCash(itemInfo.m_strItemID))
		{
			return;
		}
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		// This one item ID shows the guild point tooltip over its own slot instead of a detail
		// popup. The slot is found by matching the ID in the reward data, and index 0 is used if
		// no entry matches.
		if (itemInfo.m_strItemID == "Ie_9004_01")
		{
			int index = 0;
			for (int i = 0; i < this.m_rewardData.m_listItemData.Count; i++)
			{
				if (this.m_rewardData.m_listItemData[i].m_strItemID == itemInfo.m_strItemID)
				{
					index = i;
					break;
				}
			}
			GParticleCamera.ShowPositionToolTip_GuildPoint(this.m_listItemInfo[index].transform, new Vector3(0f, 24f, -2f), TextAnchor.UpperCenter, true);
		}
		else
		{
			PopupItemDetailCamera popupItemDetailCamera = PopupItemDetailCamera.Instantiate();
			// Shown with a count of 0, unlike the reserved reward popup, which passes the item's
			// count.
			popupItemDetailCamera.Show(itemInfo.m_strItemID, 0, 0, string.Empty, Box.Shop);
		}
	}

	public void RefreshUI()
	{
		if (!this.m_bSetItem)
		{
			this.SetRewardItem();
		}
	}

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string desc = Localization.Get("#GuildBattle_MemberReward_Tooltip", new object[0]);
		GParticleCamera.ShowToolTip(desc, base.transform, TextAnchor.MiddleRight);
	}

	public EmblemComponent m_emblem;

	public UIScrollText m_scrollTextDesc;

	public SpriteText m_textReward;

	public CommonItemInfoManager[] m_arrItemMgr;

	private List<ItemInfoCommonUI> m_listItemInfo;

	private GuildBattleRewardData m_rewardData;

	private bool m_bSetItem;
}
