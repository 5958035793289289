/*
 * Shows one result's rewards for a single league: a heading colored by result, plus one icon slot
 * per reward item. SetData stores the league and result, then RefreshUI fetches the win, lose or
 * draw reward list from GuildInfo.Battle. It destroys the icons loaded before and requests a new
 * icon for each reward, placing it in the slot with the same index. Grade, count text and grade
 * tint are set directly for each reward. OnClick opens a popup listing the same rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleRewardWinLosePlatinumItem : MonoBehaviour
{
	public SpriteText	m_textRewardWinLose;
	public Transform[]	m_tmListItem;

	public SpriteRoot[]			m_arrSprItemGrade;	/// 아이템 등급컬러.
	public SpriteText[]			m_arrTextCount;
	public CommonGradeManager[]	m_arrGradeManager;

	private LeagueData	m_data;
	/// <summary>
	/// Reassigned on each RefreshUI. OnClick hands this same list to the popup.
	/// </summary>
	private List<FishingItem>	m_listRewardItem;

	private List<GameObject> m_listItemIcon = new List<GameObject>();

	private GuildBattleData.GBResult m_eResult;

	static private Color COLOR_TEXT_WIN = new Color(255.0f/255.0f, 228.0f/255.0f, 88.0f/255.0f);
	static private Color COLOR_TEXT_DRAW = new Color(155.0f/255.0f, 177.0f/255.0f, 200.0f/255.0f);
	static private Color COLOR_TEXT_LOSE = new Color(253.0f/255.0f, 134.0f/255.0f, 130.0f/255.0f);

	public void SetData(LeagueData data, GuildBattleData.GBResult result = GuildBattleData.GBResult.Win)
	{
		m_data = data;
		m_eResult = result;
		
		RefreshUI();
	}

	public void RefreshUI()
	{
		m_listRewardItem = null;

		if (m_eResult == GuildBattleData.GBResult.Win)
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Win";
			m_textRewardWinLose.Color = COLOR_TEXT_WIN;
			m_listRewardItem = GuildInfo.Battle.GetWinReward(m_data.m_iID);
		}
		else if (m_eResult == GuildBattleData.GBResult.Lose)
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Lose";
			m_textRewardWinLose.Color = COLOR_TEXT_LOSE;
			m_listRewardItem = GuildInfo.Battle.GetLoseReward(m_data.m_iID);
		}
		else
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Draw";
			m_textRewardWinLose.Color = COLOR_TEXT_DRAW;
			m_listRewardItem = GuildInfo.Battle.GetDrawReward(m_data.m_iID);
		}

		// The heading is sized for two lines and then resized again: one line when
		// Localization.IsTH is set, two otherwise.
		m_textRewardWinLose.SetCharacterSize(4.8f);
		m_textRewardWinLose.ResizeByLineCount(2);

		if ( Localization.IsTH )
		{
			m_textRewardWinLose.ResizeByLineCount(1);
		}
		else
		{			
			m_textRewardWinLose.ResizeByLineCount(2);
		}

		// reward items
		if (m_listItemIcon.Count > 0)
		{
			// Icons from the previous refresh are detached from their panel and destroyed so new
			// icons don't pile up in the slots.
			foreach (GameObject item in m_listItemIcon)
			{
				UnityUtil.RemoveSubjectOnParentPanel(item);
				UnityUtil.DestroyIcon(item);
			}
			m_listItemIcon.Clear();
		}

		// reward item load.. (3개)
		for (int i = 0; i < m_listRewardItem.Count; i++)
		{
			FishingItem item = m_listRewardItem[i];
			// Index i is passed to the loader, and the callback places the icon by result.iIdx
			// rather than by the loop variable.
			ItemLoader.LoadIcon(this, i, item.m_strItemID, delegate(IconLoadResult result)
			{
				if (result.go != null)
				{
					Transform tmItemIcon = result.go.transform;
					tmItemIcon.parent = m_tmListItem[result.iIdx];
					// The negative z and the 0.55 scale place the icon inside its slot.
					tmItemIcon.localPosition = new Vector3(0f, 0f, -2.5f);
					tmItemIcon.localScale = Vector3.one * 0.55f;

					UnityUtil.ScanChildrenOfUIListItem(result.go);
					m_listItemIcon.Add(result.go);
				}
			}, true);

			// The arrays indexed by i need at least as many entries as there are reward items.
			m_arrGradeManager[i].SetGrade(item.m_strItemID, GameData.GetGrade2(item.m_strItemID));
			m_arrTextCount[i].Text = ItemInfoCommonUI.GetTextItemUpgradeCnt(item);
			m_arrTextCount[i].SetCharacterSize(6f);
			m_arrTextCount[i].ResizeByLineCount(1);

			ShopItemData shopItem;
			// Only items with shop data that are neither gold nor cash get a grade tint. Every
			// other item gets Color.clear, which leaves the frame untinted.
			if ((shopItem = ShopItemData.Create(item.m_strItemID)) != null && 
				 ((GameData.IsGold(item.m_strItemID) || GameData.IsCash(item.m_strItemID)) == false))
				m_arrSprItemGrade[i].SetColor(ShopInfo.GetGradeColor(shopItem.m_iGrade));
			else
				m_arrSprItemGrade[i].SetColor(Color.clear);
		}
	}

	void OnClick()
	{
		// Blocks further input for 0.5 seconds before opening the popup.
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);


		PopupItemListCamera popupItemList = PopupItemListCamera.Instantiate();
		popupItemList.Show (m_listRewardItem,
							"#RewardInfoTitle",
							"#RewardInfoDesc_Touch_To_ShowDetail");
	}

}
