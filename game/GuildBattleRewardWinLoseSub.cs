/*
 * Draws one league entry of a win/lose row: a tier label, up to three diamond sprites, and the
 * reward item infos. Awake hooks the background button's transitions to refresh the enclosing
 * list's cameras, creates three diamond sprites, and loads one item info per manager, where
 * selecting an info opens the reward popup. Init stores the league and result, fetches the
 * matching rewards when GuildInfo.Battle exists, and calls RefreshUI. RefreshUI fills the infos by
 * index, and SetDia then shows and places the diamonds for the league's grade.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleRewardWinLoseSub : MonoBehaviour
{
	/// <summary>
	/// Back.
	/// character info3 2.png 뒷화면임.
	/// </summary>
	public UIButton			m_btnBg;
	public Transform		m_tmDiaParent;
	public SpriteText		m_textGrade;

	public CommonItemInfoManager[]	m_listItemInfoMgr;
	
	private int m_iLeague;
	private SpriteRoot[]	m_imgDias;
	private Transform[]		m_tmLeagueDia;

	private GuildBattleData.GBResult m_eResult;

	/// <summary>
	/// Assigned in Start, so transition callbacks that fire before then do nothing.
	/// </summary>
	private UIListItemContainer m_listContainer;

	private List<ItemInfoCommonUI> m_listItemInfo = new List<ItemInfoCommonUI>();
	/// <summary>
	/// Assigned only when GuildInfo.Battle exists; otherwise the earlier list is kept.
	/// </summary>
	private List<FishingItem>	m_listRewardItem;

	private void Awake()
	{
		foreach (EZTransitionList trans in m_btnBg.Transitions)
		{
			foreach (EZTransition t in trans.list)
			{
				// When any transition of the background button ends, the containing list item and
				// its scroll list recompute their cameras.
				t.AddTransitionEndDelegate( (EZTransition transition) =>
				{
					if (m_listContainer != null)
					{
						m_listContainer.UpdateCamera();
						m_listContainer.GetScrollList().UpdateCamera();
					}
				});
			}
		}

		// dia
		m_imgDias = new SpriteRoot[3];
		// Three diamond objects, each with a PackedSprite, all at the local origin until SetDia
		// places them.
		m_tmLeagueDia = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject goItem = new GameObject("Dia" + (i+1));
			SpriteRoot dia = goItem.AddComponent(typeof(PackedSprite)) as SpriteRoot;
			Transform tmDia = goItem.transform;
			tmDia.parent = m_tmDiaParent;
			tmDia.localPosition = Vector3.zero;
			tmDia.localScale = Vector3.one;
			m_imgDias[i] = dia;
			m_tmLeagueDia[i] = tmDia;
		}

		// item info
		foreach (CommonItemInfoManager mgr in m_listItemInfoMgr)
		{
			ItemInfoCommonUI info = mgr.LoadCommonItemInfo();
			// After an info finishes loading, the list item's children are rescanned. Selecting an
			// info goes to the same popup as OnClick.
			info.m_delLoadAfter = () => { UnityUtil.ScanChildrenOfUIListItem(gameObject);  };
			info.m_delOnSelect = (a, b, c) => { OnClick(); };
				
			m_listItemInfo.Add(info);
		}
	}

	void Start()
	{
		m_listContainer = UnityUtil.GetComponentInParent<UIListItemContainer>(transform);
	}
	
	public void Init(int league, GuildBattleData.GBResult result = GuildBattleData.GBResult.Win)
	{
		m_iLeague = league;

		LeagueData leagueData = GameData.GetLeagueData(m_iLeague);
		// This raw key is replaced by RefreshUI with the localized text followed by " :".
		m_textGrade.LocalizedText = "#League_Tier" + leagueData.m_iGrade;

		m_eResult = result;

		// item data
		if (GuildInfo.Battle != null)
		{
			if (m_eResult == GuildBattleData.GBResult.Win)
			{
				m_listRewardItem = GuildInfo.Battle.GetWinReward(league);
			}
			else if (m_eResult == GuildBattleData.GBResult.Lose)
			{
				m_listRewardItem = GuildInfo.Battle.GetLoseReward(league);
			}
			else
			{
				m_listRewardItem = GuildInfo.Battle.GetDrawReward(league);
			}
		}
		
		RefreshUI();
	}

	public void RefreshUI()
	{
		LeagueData data = GameData.GetLeagueData(m_iLeague);

		if (data != null)
			m_textGrade.LocalizedText = Localization.Get("#League_Tier" + data.m_iGrade) + " :";
		else
			m_textGrade.LocalizedText = string.Empty;
		m_textGrade.SetCharacterSize(5.6f);
		m_textGrade.ResizeByLineCount(1);

		// item info
		int iCount = m_listRewardItem.Count;
		for (int i = 0; i < iCount; ++i)
		{
			// When there are more rewards than infos, this logs and stops instead of indexing past
			// m_listItemInfo.
			if (i >= m_listItemInfo.Count)
			{
				if ( D.L )
					Debug.LogError("GuildBattleRewardWinLoseSub.RefreshUI() - Invalid info/item count.");
				break;
			}

			FishingItem item = m_listRewardItem[i];
			ItemInfoCommonUI info = m_listItemInfo[i];

			info.CreateItemInfo(item, true);
		}

		// dia
		LeagueIconUtil.SetDias(m_iLeague, m_imgDias);
		SetDia(data.m_iGrade);
	}

	void SetDia(int grade)
	{
		// Any grade outside 0 to 3 is treated as 0, which hides all three diamonds.
		if (grade < 0 || grade > 3)
			grade = 0;

		// With size 6, grade 2 puts the diamonds at x = -1.5 and 1.5, and grade 3 puts them at x =
		// -3, 0 and 3. Each later diamond sits one unit lower in z.
		float fSize = 6f;
		if (grade == 1)
		{
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);

			m_tmLeagueDia[0].localPosition = new Vector3(0f, 0f, -1f);

			m_imgDias[0].SetSize(fSize, fSize);
		}
		else if (grade == 2)
		{
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);

			m_tmLeagueDia[0].localPosition = new Vector3(-fSize / 4, 0f, -1f);
			m_tmLeagueDia[1].localPosition = new Vector3(fSize / 4, 0f, -2f);

			m_imgDias[0].SetSize(fSize, fSize);
			m_imgDias[1].SetSize(fSize, fSize);
		}
		else if (grade == 3)
		{
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Show_NoInput);

			m_tmLeagueDia[0].localPosition = new Vector3(-fSize / 2, 0f, -1f);
			m_tmLeagueDia[1].localPosition = new Vector3(0, 0f, -2f);
			m_tmLeagueDia[2].localPosition = new Vector3(fSize / 2, 0f, -3f);

			m_imgDias[0].SetSize(fSize, fSize);
			m_imgDias[1].SetSize(fSize, fSize);
			m_imgDias[2].SetSize(fSize, fSize);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);
		}
	}

	void OnClick()
	{
		if ( D.L )
			Debug.Log("GuildBattleRewardWinLoseSub.OnClick()");

		// Blocks input for 0.5 seconds, then opens a popup listing this league's rewards.
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemListCamera popupItemList = PopupItemListCamera.Instantiate();
		popupItemList.Show (m_listRewardItem,
							"#RewardInfoTitle",
							"#RewardInfoDesc_Touch_To_ShowDetail");
	}
}
