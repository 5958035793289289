/*
 * Shows one result row (win, draw or lose) of the guild battle reward guide: a colored heading
 * above one sub-entry per league of a given type. Init runs once and instantiates a
 * GuildBattleRewardWinLoseSub prefab under each slot transform. SetData loads every league of the
 * passed data's type and sorts them by grade, highest first. RefreshUI then pairs the i-th league
 * with the i-th sub.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleRewardWinLoseItem : MonoBehaviour
{
	public SpriteText	m_textRewardWinLose;

	public Transform[]	m_tmListSub;

	/// <summary>
	/// Filled only by Init and only with instances that carry the sub component, so it can hold
	/// fewer entries than m_tmListSub.
	/// </summary>
	private List<GuildBattleRewardWinLoseSub> m_listSub = new List<GuildBattleRewardWinLoseSub>();

	private bool m_bInit;

	private GuildBattleData.GBResult m_eResult;

	private List<LeagueData> m_listData = new List<LeagueData>();

	static private Color COLOR_TEXT_WIN = new Color(255.0f/255.0f, 228.0f/255.0f, 88.0f/255.0f);
	static private Color COLOR_TEXT_DRAW = new Color(155.0f/255.0f, 177.0f/255.0f, 200.0f/255.0f);
	static private Color COLOR_TEXT_LOSE = new Color(253.0f/255.0f, 134.0f/255.0f, 130.0f/255.0f);

	private void Awake()
	{
		// 최초에 Init()이 안되었을 경우 대비한 코드입니다.
		Init();
	}

	public void Init()
	{
		// Awake and SetData can both reach here, and this guard stops them from instantiating a
		// second set of subs.
		if (m_bInit == true)
			return;

		UnityEngine.Object objRewardSub = Resources.Load("UI/PopupPanel/GuildBattleRewardWinLoseSub");

		foreach (Transform tmSub in m_tmListSub)
		{
			GameObject goSub = Instantiate(objRewardSub) as GameObject;
			Transform tmRewardSub = goSub.transform;
			tmRewardSub.parent = tmSub;
			tmRewardSub.localPosition = Vector3.zero;
			tmRewardSub.localScale = Vector3.one;

			GuildBattleRewardWinLoseSub rewardSub = goSub.GetComponent<GuildBattleRewardWinLoseSub>();
			if (rewardSub != null)
			{
				m_listSub.Add(rewardSub);
			}
		}

		m_bInit = true;
	}

	public void SetData(LeagueData data , GuildBattleData.GBResult result = GuildBattleData.GBResult.Win)
	{
		if (m_bInit == false)
			Init();

		m_eResult = result;

		m_listData = GameData.GetAllLeagueDataByType(data.m_iType);
		// Negating CompareTo reverses the order. For example, grades 1, 2, 3 become 3, 2, 1, so
		// slot 0 shows the highest grade.
		m_listData.Sort(( LeagueData x, LeagueData y ) => {
			return -x.m_iGrade.CompareTo(y.m_iGrade);
		});		

		RefreshUI();
	}

	public void RefreshUI()
	{
		if (m_eResult == GuildBattleData.GBResult.Win)
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Win";
			m_textRewardWinLose.Color = COLOR_TEXT_WIN;
		}
		else if (m_eResult == GuildBattleData.GBResult.Lose)
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Lose";
			m_textRewardWinLose.Color = COLOR_TEXT_LOSE;
		}
		else
		{
			m_textRewardWinLose.LocalizedText = "#League_Reward_Draw";
			m_textRewardWinLose.Color = COLOR_TEXT_DRAW;
		}
		m_textRewardWinLose.SetCharacterSize(5.4f);
		m_textRewardWinLose.ResizeByLineCount(1);

		int iCount = m_listData.Count;
		for (int i = 0; i < iCount; ++i)
		{
			// When there are more leagues than subs, this logs and stops instead of indexing past
			// m_listSub.
			if (i >= m_listSub.Count)
			{
				if ( D.L )
					Debug.LogError("GuildBattleRewardWinLoseItem.RefreshUI() - Invalid sub/data count.");
				break;
			}

			LeagueData data = m_listData[i];
			GuildBattleRewardWinLoseSub sub = m_listSub[i];

			sub.Init(data.m_iID, m_eResult);
		}
	}
}
