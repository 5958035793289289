/*
 * Shows one tier row of the division reward table: a tier label and up to one item slot per slot
 * manager. Init copies and sorts the items so gold entries come first, then RefreshUI fills the
 * slots, and the first slot opens the gold bonus popup while the others open the item detail
 * popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DivisionRewardTierItem : MonoBehaviour
{
	// Inspector..
	public UIButton m_btnBg;
	public SpriteText m_textTier;
	public CommonItemInfoManager[] m_listItemInfoMgr;

	// Local..
	int m_iTier;
	List<ItemInfoCommonUI> m_listItemInfo = new List<ItemInfoCommonUI>();
	List<FishingItem> m_listItem;
	UIListItemContainer m_listContainer;

	void Awake()
	{
		// After any background button transition ends, the parent list item and its scroll list
		// cameras are refreshed; m_listContainer is set only in Start, so transitions before then
		// do nothing.
		foreach (EZTransitionList buttonTransitionList in m_btnBg.Transitions)
		{
			foreach (EZTransition transiton in buttonTransitionList.list)
			{
				transiton.AddTransitionEndDelegate(delegate(EZTransition t) {
					if (m_listContainer != null)
					{
						m_listContainer.UpdateCamera();
						m_listContainer.GetScrollList().UpdateCamera();
					}
				});
			}
		}

		foreach (CommonItemInfoManager mgr in m_listItemInfoMgr)
		{
			ItemInfoCommonUI item = mgr.LoadCommonItemInfo();
			item.m_delLoadAfter = delegate() {
				UnityUtil.ScanChildrenOfUIListItem(gameObject);
			};
			m_listItemInfo.Add(item);
		}
	}

	void Start()
	{
		m_listContainer = UnityUtil.GetComponentInParent<UIListItemContainer>(transform);
	}

	public void Init(int tier, List<FishingItem> list)
	{
		m_iTier = tier;
		// The caller's list is copied, so sorting never reorders it.
		m_listItem = new List<FishingItem>();
		m_listItem.AddRange(list);
		// Nulls go last and gold items first; List.Sort is not stable, so the order among equal
		// items is not kept.
		m_listItem.Sort((x, y) =>
		{
			if (x == null && y != null)
				return 1;
			if (x != null && y == null)
				return -1;
			if (x == null && y == null)
				return 0;
			
			if (GameData.IsGold(x.m_strItemID) && !GameData.IsGold(y.m_strItemID))
				return -1;
			else if (!GameData.IsGold(x.m_strItemID) && GameData.IsGold(y.m_strItemID))
				return 1;
		
			return 0;
		});
		RefreshUI();
	}

	public void RefreshUI()
	{
		m_textTier.TextSP = "T" + m_iTier;

		int count = m_listItem.Count;
		for (int i = 0; i < count; i++)
		{
			// Extra items beyond the slot count are dropped with a log; unused slots keep whatever
			// they showed before.
			if (i >= m_listItemInfo.Count)
			{
				if (D.L)
					Debug.LogError("DivisionRewardTierItem.RefreshUI() - Invalid info/item count.");
				break;
			}

			FishingItem item = m_listItem[i];
			ItemInfoCommonUI info = m_listItemInfo[i];
			info.CreateItemInfo(item, true);
			// After the sort, slot 0 holds a gold item whenever the list has one, and it is given
			// bonus mode and the gold bonus popup.
			if (i == 0)
			{
				info.BonusMode = true;
				info.m_delOnSelect2 = DelegateItemSelectGoldBonus;
			}
			else
			{
				info.BonusMode = false;
				info.m_delOnSelect2 = DelegateItemSelect;
			}
		}
	}

	void DelegateItemSelect(FishingItem itemSelected, int iGrade)
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(itemSelected.m_strItemID, itemSelected.m_iCount, 0, string.Empty, Box.Shop);
	}

	/// <summary>
	/// The item count is passed to the gold bonus popup as its value.
	/// </summary>
	void DelegateItemSelectGoldBonus(FishingItem itemSelected, int iGrade)
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupGoldBonusCamera popup = PopupGoldBonusCamera.Instantiate();
		popup.Init(itemSelected.m_iCount);
		popup.Show();
	}
}
