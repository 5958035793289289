/*
 * Pages through leagues and shows the win, draw and lose rewards for each. Init keeps only leagues
 * whose grade % 3 is 1 and creates a page indicator whose change callback drives
 * DelegateChangeIndex, then ChangeLeagueData, then RefreshUI. It picks the starting page from the
 * player's guild league and creates three normal reward items and three platinum items. Pages 0 to
 * 2 refill the normal items from the current league. Page 3 shows the platinum items, which Init
 * filled once from the last base entry.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 현재 길드전 보상 승패별 지급 가이드.
/// </summary>
public class GuildBattleRewardWinLosePanel : MonoBehaviour
{
	/// <summary>
	/// Used when there is no guild data or when the guild's league is 0.
	/// </summary>
	private const int DEFAULT_LEAGUE_ID = 100;

	public LeagueIconComponent 	m_leagueIcon;
	public Transform			m_tmPageComp;

	public SpriteText			m_textLeagueName;
	public UIScrollText			m_scrollTextDesc;

	public GameObject			m_goRootRewardNormal;
	public GameObject			m_goRootRewardPlatinum;

	public UIScrollList 		m_scrollList;
	public UIScrollList			m_scrollListPlatinum;

	private List<LeagueData>	m_listBaseData = new List<LeagueData>();

	private PageIndexComponent 	m_pageComp;
	private bool				m_bInit;
	private int					m_iCurrentPage;
	private LeagueData			m_data;

	private GuildBattleRewardWinLoseItem	m_rewardWinNormal;
	private GuildBattleRewardWinLoseItem	m_rewardDrawNormal;
	private GuildBattleRewardWinLoseItem	m_rewardLoseNormal;

	/// <summary>
	/// 아직 길드에 속하지 않은 상태에서 보여질 초기 리그 ID.
	/// </summary>
	private int					m_iSelectedLeague = DEFAULT_LEAGUE_ID;

	public void Init()
	{
		if ( m_bInit == true )
			return;

		// scroll text desc
		if ( m_scrollTextDesc.Init() )
		{
			m_scrollTextDesc.SetText("#GuildBattle_WinLoseReward_Desc");
		}

		// base data list
		m_listBaseData = GameData.ListLeagueData.FindAll( obj => obj.m_iGrade % 3 == 1 );

		// page component
		Object objPageComp = Resources.Load("UI/Common/PageIndexComponent");
		GameObject goPageComp = Instantiate(objPageComp) as GameObject;
		Transform tmPageComp = goPageComp.transform;
		tmPageComp.parent = m_tmPageComp;
		tmPageComp.localPosition = Vector3.zero;
		tmPageComp.localScale = Vector3.one;
		m_pageComp = goPageComp.GetComponent<PageIndexComponent>();

		m_leagueIcon.IsShowDia = false;

		// max page size, default index
		m_pageComp.Init(m_listBaseData.Count, 0);
		m_pageComp.m_bRorateIndex = true;			
		// Each page change on the indicator is routed to DelegateChangeIndex.
		m_pageComp.m_delChangeIndex = DelegateChangeIndex;
		
		// 초기 인덱스 설정
		// 자신의 길드 정보가 있으면 해당 길드의 현재 리그 아이콘을 초기 인덱스로 한다.
		if ( GuildInfo.Data != null )
		{
			m_iSelectedLeague = GuildInfo.Data.m_iLeague;
			if ( m_iSelectedLeague == 0 )
			{
				m_iSelectedLeague = DEFAULT_LEAGUE_ID;	// 길드가 lvl.1짜리일경우, 리그정보가 없지만, 실제 길드전은 100부터 시작한다.				
			}
			else
			{
				// Maps the guild's league to its base entry so that its ID can be matched against
				// m_listBaseData.
				LeagueData dat = GameData.GetLeagueDataBase(m_iSelectedLeague);
				m_iSelectedLeague = dat.m_iID;
			}

			if ( m_listBaseData.Count > 0 )
			{
				// FindIndex returns -1 if the ID is not in the list. ChangeLeagueData then returns
				// without setting m_data.
				m_iCurrentPage = m_listBaseData.FindIndex( obj => obj.m_iID == m_iSelectedLeague );
			}
			else
				m_iCurrentPage = 0;
		}
		else
		{
			m_iSelectedLeague = DEFAULT_LEAGUE_ID;
			m_iCurrentPage = 0;
		}
		ChangeLeagueData();

		// create list item -------
		GameObject objItem = Resources.Load("UI/PopupPanel/GuildBattleRewardWinLoseItem") as GameObject;

		// The items are created in the order win, draw, lose. Their content is filled later by
		// RefreshUI, not here.
		IUIListObject goItem = m_scrollList.CreateItem(objItem);
		m_rewardWinNormal = (goItem as Component).gameObject.GetComponent<GuildBattleRewardWinLoseItem>();
		
		goItem = m_scrollList.CreateItem(objItem);
		m_rewardDrawNormal = (goItem as Component).gameObject.GetComponent<GuildBattleRewardWinLoseItem>();

		goItem = m_scrollList.CreateItem(objItem);
		m_rewardLoseNormal = (goItem as Component).gameObject.GetComponent<GuildBattleRewardWinLoseItem>();

		// create platinum list item ---
		LeagueData lastData = m_listBaseData[m_listBaseData.Count-1];
		objItem = Resources.Load("UI/PopupPanel/GuildBattleRewardWinLosePlatinumItem") as GameObject;

		// Platinum items are built from the last base entry with a fixed result each, and they are
		// set only here.
		goItem = m_scrollListPlatinum.CreateItem(objItem);
		goItem.gameObject.GetComponent<GuildBattleRewardWinLosePlatinumItem>().SetData(lastData, GuildBattleData.GBResult.Win);

		goItem = m_scrollListPlatinum.CreateItem(objItem);
		goItem.gameObject.GetComponent<GuildBattleRewardWinLosePlatinumItem>().SetData(lastData, GuildBattleData.GBResult.Draw);

		goItem = m_scrollListPlatinum.CreateItem(objItem);
		goItem.gameObject.GetComponent<GuildBattleRewardWinLosePlatinumItem>().SetData(lastData, GuildBattleData.GBResult.Lose);
		
		m_bInit = true;
	}

	void ChangeLeagueData()
	{
		// An out-of-range page, including -1 from FindIndex, leaves both m_data and the indicator
		// unchanged.
		if (m_iCurrentPage < 0 || m_iCurrentPage >= m_listBaseData.Count)
			return;

		m_data = m_listBaseData[m_iCurrentPage];
		m_pageComp.ChangeIndex(m_iCurrentPage);
	}

	public void RefreshUI()
	{
		// The rest of this method reads m_data, which Init sets through ChangeLeagueData.
		if (m_bInit == false)
			Init();

		m_leagueIcon.League = m_data.m_iID;
		m_textLeagueName.LocalizedText = m_data.m_strName;
		m_textLeagueName.Color = GuildBattleInfo.GetLeagueTextColorByType(m_data.m_iType);

		// 일반과 플래티넘 리그 구분.
		if ( m_iCurrentPage < 3 )
		{
			// On pages 0 to 2 the normal root is shown and its three items are refilled for the
			// current league. Page 3 switches to the platinum root. Higher pages change neither
			// root.
			GameObjectUtil.SmartActive(m_goRootRewardNormal, true);
			GameObjectUtil.SmartActive(m_goRootRewardPlatinum, false);

			m_rewardWinNormal.SetData(m_data, GuildBattleData.GBResult.Win);
			m_rewardDrawNormal.SetData(m_data, GuildBattleData.GBResult.Draw);
			m_rewardLoseNormal.SetData(m_data, GuildBattleData.GBResult.Lose);
		}
		else if ( m_iCurrentPage == 3 )
		{
			GameObjectUtil.SmartActive(m_goRootRewardNormal, false);
			GameObjectUtil.SmartActive(m_goRootRewardPlatinum, true);

			m_scrollListPlatinum.UpdateCamera();
		}

		// The normal list's camera is updated on every page, whichever root is visible.
		m_scrollList.UpdateCamera();
	}

	private void DelegateChangeIndex(int index)
	{
		// Rejects indices from the page indicator that fall outside the base list.
		if (index < 0 || index >= m_listBaseData.Count)
		{
			if ( D.L )
				Debug.LogError("DelegateChangeIndex(index) - index is invalid. index="+index);
			return;
		}

		// The order matters: store the page, pick its league, then redraw with it.
		m_iCurrentPage = index;
		ChangeLeagueData();
		RefreshUI();
	}

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		string strDesc = Localization.Get("#GuildBattle_WinLoseReward_Tooltip");
		// The tooltip is anchored to this panel's transform, to its middle right.
		GParticleCamera.ShowToolTip(strDesc, transform, TextAnchor.MiddleRight);
	}
}
