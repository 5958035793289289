/*
 * Builds and keeps up an in-game contest panel with two tabs. The first tab shows the current
 * map's contest rule, the target fish's silhouette and a ranking list. The second tab hosts a
 * division panel loaded from Resources. Start runs Init once, which sets up the division panel and
 * tabs before it reads contest data; if the map has no contest, the fish and ranking parts are
 * skipped. Ranking rows are created once from ContestInfo.m_res and kept, so UpdateRankingInfo can
 * refresh them in place by index. Division new-events arrive through a registered handler and
 * refresh the division view and a badge on the second tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameContestInfo : MonoBehaviour 
{
	/// <summary>
	/// Rows are kept in the same order as ContestInfo.m_res.m_listContestRankData at creation time,
	/// and UpdateRankingInfo indexes both lists with the same i.
	/// </summary>
	private List<InGameContestRankingItem> m_listTopRanking = new List<InGameContestRankingItem>();
	
	public SpriteRoot m_imgBG;
	public Transform m_tmFishPos;
	public SpriteText m_textContestInfo;
	public SpriteText m_textFishName;
	public SpriteText m_textMyRankTitle;
	public SpriteText m_textLastTime;

	public GameObject m_objRankingItem;
	public InGameContestRankingItem m_scriptMyRanking;

	public UIScrollList m_sclRanking;

	public UITabButtonCtrl m_tabBtnCtrl;
	public GameObject m_objTab1;
	public GameObject m_objTab2;

	private GameObject m_objFish;
	private InGameContestRankingItem m_myRanking;
	private InGameProc m_inGameProc = Singleton<InGameProc>.Instance;

	private InGameDivisionInfo m_scriptDivision = null;
	private GameObject m_objDivisionNew = null;

	private Renderer m_rendererFish;

	private string m_strContestFishId;

	void Start()
	{
		Init();
	}

	void Update()
	{
		if ( m_inGameProc.m_eFishingState != FISHING_STATE.Ready )
			return;

		// Minutes is the minutes part of the TimeSpan (0 to 59), not the total minutes: 1 h 5 min
		// since the last response shows 5. A value of 0, as in the first minute, is raised to 1.
		int iMinute = (System.DateTime.Now - ContestInfo.m_lastResTime).Minutes;

		if ( iMinute < 1 )
			iMinute = 1;

		m_textLastTime.LocalizedText = Localization.Get("FM_Rally_TimeAlarm2", iMinute );
	}

	void Init()
	{
		InitDivisionInfo();
		InitTabBtnCtrl( );
		UpdateDivisionUI();

		// Returning here leaves the fish and ranking parts empty, while the division panel and
		// tabs set up above stay active.
		FishingContest currentContest = ContestInfo.GetCurrentContestData( MapInfo.currentMap.m_strID );

		if(currentContest == null)
		{
			if(D.L) Debug.LogError("CurrentContest null");
			return;
		}

		string strRuleDesc = Localization.Get( "#ContestRule" + currentContest.m_strRuleID );

		m_strContestFishId = currentContest.m_strFishID;
		m_textContestInfo.LocalizedText = strRuleDesc;
		m_textMyRankTitle.LocalizedText = "#ContestRankingMyRank";

		// Any pending silhouette request owned by this component is cancelled before a new one
		// starts, as OnDestroy also does.
		FishLoader.CancelLoadSilhouette(this);
		FishLoader.LoadSilhouette(this, m_strContestFishId,
		( SilhouetteLoadResult result ) =>
		{
			if(result.go == null)
			{
				DebugUtil.LogWarning("InGameEquipUI3.SetContestInfo:LoadSilhouette - result.go is null. ", result.id);
				return;
			}

			// The old fish instance is destroyed first, so only one fish sits under m_tmFishPos.
			if(m_objFish != null) 
			{ 
				Destroy(m_objFish); 
				m_objFish = null; 
			}
			
			m_objFish = Instantiate(result.go); 
			UnityUtil.SetLayerRecursively(m_objFish, UnityLayer.Show_NoInput);
			
			Transform tmFish = m_objFish.transform;
			tmFish.parent = m_tmFishPos;
			tmFish.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
			tmFish.localScale = new Vector3( 0.8f, 0.8f, 1.0f  );
			
			m_rendererFish = m_objFish.GetComponentInChildren<MeshRenderer>();
			// A fish the user has already caught gets Custom/Transparent, and one not yet caught
			// gets Custom/FishSilhouette; UpdateShader repeats this check later.
			SetFishShader( m_rendererFish, UserInfo.IsGotFish( m_strContestFishId ) );
		}, false);

		m_textFishName.LocalizedText = m_strContestFishId;

		FishingContest a_fishingContest = ContestInfo.GetCurrentContestData( MapInfo.currentMap.m_strID );

		// One row is created per entry in m_listContestRankData; no rows are created while
		// ContestInfo.m_res is null.
		for(int i = 0; i < (ContestInfo.m_res == null ? 0 : ContestInfo.m_res.m_listContestRankData.Count); i ++ )
		{
			IUIListObject iconRanking = m_sclRanking.CreateItem(m_objRankingItem);
			InGameContestRankingItem scriptRankingItem = iconRanking.gameObject.GetComponent<InGameContestRankingItem>();
			if(ContestInfo.m_res == null)
			{
				scriptRankingItem.Init( i, a_fishingContest.m_strRuleID, null );
			}
			else
			{
				scriptRankingItem.Init( i, a_fishingContest.m_strRuleID, ContestInfo.m_res.m_listContestRankData[i] );
			}
			m_listTopRanking.Add( scriptRankingItem );
		}
		// The template passed to CreateItem is hidden once all rows have been cloned from it.
		m_objRankingItem.SetActive( false );

		if(ContestInfo.m_res == null)
		{
			// Index -1 matches no medal slot, so the my-rank row never shows a medal when it has
			// no data.
			m_scriptMyRanking.Init( -1, a_fishingContest.m_strRuleID, null );
		}
		else
		{
			m_scriptMyRanking.Init( -1, a_fishingContest.m_strRuleID, ContestInfo.m_res.m_myContestRankData );
		}
	}

	void InitDivisionInfo()
	{
		UserInfo.Division.AddNewEventHandler( gameObject, DivisionNewEventHandler );
		
		Object prefObj = Resources.Load("UI/InGamePanel/InGameDivisionInfo");
		GameObject gameObj = Object.Instantiate(prefObj) as GameObject;
		// If the prefab does not load as a GameObject, m_scriptDivision stays null and
		// UpdateDivisionUI skips the division refresh.
		if(gameObj == null) { return; }
		
		Transform tmThis = gameObj.transform;
		tmThis.parent = m_objTab2.transform;
		tmThis.localScale = Vector3.one;
		tmThis.localPosition = Vector3.zero;
		
		m_scriptDivision = gameObj.GetComponent<InGameDivisionInfo>();
		m_scriptDivision.Init();
	}

	void InitTabBtnCtrl( )
	{
		if(m_tabBtnCtrl == null) 
		{
			if(D.L) Debug.LogError("m_tabBtnCtrl == null");
		}
		else
		{
			// The tab control starts at index 0 with two empty labels; the branch below then
			// selects tab 1 when division play is active.
			m_tabBtnCtrl.Init( 0, DelegateTabBtnEventAfter, new string[]{ string.Empty, string.Empty }); 
			m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f,0.36f,0.57f));
			m_tabBtnCtrl.ResizeByLineCount(2);

			// Selecting tab 1 goes through ShowDivisionUI, which also clears the Start and NewOpen
			// new-events.
			if( UserInfo.Division.IsPlay( ) )
				ChangeTabUI( 1 );
			else
				ChangeTabUI( 0 );
		}
	}

	void OnShowRightFrame()
	{
		if( InGameEquipUI3.Instance != null && InGameEquipUI3.IsShowRight == false )
		{
			InGameEquipUI3.Instance.OnTapRightArrow( );
		}		
	}

	/// <summary>
	/// The first time tab 1 is opened while the First new-event exists, that event is removed and
	/// the tab switch waits for the NPC camera callback; every other tap switches tabs at once.
	/// </summary>
	void DelegateTabBtnEventAfter( int idx )
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		OnShowRightFrame( );

		if( 1 == idx && UserInfo.Division.CheckNew( DivisionNewType.First ) )
		{
			UserInfo.Division.RemoveNewEvent( DivisionNewType.First );
			UserInfo.Division.ShowNpcCamera( "#FirstDivisionDesc", delegate( ) { ChangeTabUI( idx ); } );
		}
		else
		{
			ChangeTabUI( idx );
		}
	}

	public void ChangeTabUI( int idx )
	{
		if( m_tabBtnCtrl == null ) 
		{
			if(D.L) Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			return;
		}

		// Index 0 shows the contest tab, and any other index shows the division tab; each branch
		// also tells the division whether its in-game UI is displayed.
		if( 0 == idx )
		{
			m_objTab1.SetActive( true );
			m_objTab2.SetActive( false );
			UserInfo.Division.SetInGameUIDisplayState( false );
			m_tabBtnCtrl.UpdateUI( idx );
		}
		else
		{
			ShowDivisionUI( );
			UserInfo.Division.SetInGameUIDisplayState( true );
			m_tabBtnCtrl.UpdateUI( idx );
		}
	}

	void ShowDivisionUI( )
	{
		m_objTab1.SetActive( false );
		m_objTab2.SetActive( true );
		
		UserInfo.Division.RemoveNewEvent( DivisionNewType.Start );
		UserInfo.Division.RemoveNewEvent( DivisionNewType.NewOpen );
		
		UpdateDivisionUI();
	}
	
	/// <summary>
	/// For an Add command, a Start event forces division state 2 and refreshes the view only while
	/// tab 1 is selected, and a Finish event refreshes it on either tab. The badge is updated for
	/// every command.
	/// </summary>
	void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg )
	{
		if( DivisionNewEventArgs.CMD.Add == arg.m_eCmd )
		{
			if( true == UserInfo.Division.CheckNew( DivisionNewType.Start ) )
			{
				UserInfo.Division.ForceChangeState( 2, null );
				
				if( 1 == m_tabBtnCtrl.SelectedIndex )
					UpdateDivisionUI();
			}
			else if( true == UserInfo.Division.CheckNew( DivisionNewType.Finish ) )
			{
				UpdateDivisionUI();
			}
		}
		
		UpdateDivisionNewMark();
	}

	public void UpdateDivisionUI()
	{
		if( m_scriptDivision != null )
			m_scriptDivision.UpdateUI();
				
		UpdateDivisionNewMark();
	}
	
	void UpdateDivisionNewMark()
	{
		// The badge is created once and attached to tab 1 at offset (-3, -10, 1); after that only
		// its active state follows IsExistInGameNew.
		if( null == m_objDivisionNew )
		{
			m_objDivisionNew = UnityUtil.LoadNewMark( null, Vector3.zero );
			m_tabBtnCtrl.AddObject( 1, m_objDivisionNew, new Vector3(-3f, -10f, 1f) );
		}
		
		GameObjectUtil.SmartActive( m_objDivisionNew, UserInfo.Division.NewEventManager.IsExistInGameNew );
	}

	/// <summary>
	/// This requires ContestInfo.m_res to be set and its rank list to hold at least as many entries
	/// as rows created in Init. After refreshing, the list scrolls back to the top.
	/// </summary>
	public void UpdateRankingInfo()
	{
		for(int i = 0; i < m_listTopRanking.Count; i ++ )
		{
			InGameContestRankingItem item = m_listTopRanking[ i ];
			item.UpdateRankingInfo( ContestInfo.m_res.m_listContestRankData[i] );
		}

		m_scriptMyRanking.UpdateRankingInfo( ContestInfo.m_res.m_myContestRankData );
		m_sclRanking.ScrollListTo( 0.0f );
		m_sclRanking.UpdateCamera();
	}
	
	public void UpdateShader()
	{
		SetFishShader( m_rendererFish, UserInfo.IsGotFish( m_strContestFishId ) );
	}

	void SetFishShader( Renderer renderer, bool bDiffuseShader )
	{
		// The renderer is null until the silhouette has loaded, so a call before then does
		// nothing.
		if( renderer == null )
			return;
		
		if( bDiffuseShader )
		{
			renderer.material.shader = Shader.Find("Custom/Transparent");
		}
		else
		{
			renderer.material.shader = Shader.Find("Custom/FishSilhouette");		
		}
	}

	void OnDestroy()
	{
		FishLoader.CancelLoadSilhouette( this );
	}
}
