/*
 * Fills a scroll list with ranking rows for either the current or the previous contest, plus a
 * separate row for the player's own rank under m_tmMyRank. Init chooses the source: Previous uses
 * a server response, either passed in or requested through PhpManager, and Current converts
 * UserInfo.Division.TotalRanking. Both paths copy the entries, sort them, clear the list and build
 * one PopupDivisionRankItem per entry, then refresh the own-rank row and the scroll bar. Row
 * clicks open a fish camera for Current and a user info popup for Previous. m_nDivisionUID records
 * the shown division so a second response for it is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 탑 랭킹 목록
/// </summary>
public class PopupDivisionRankItemList : MonoBehaviour
{
	public enum RankType
	{
		Current,
		Previous
	}
	
	/// <summary>
	/// Layout values for a list 73 high; SetListHeight shifts and widens from these by the
	/// difference.
	/// </summary>
	private const float BASE_HEIGHT = 73f;
	private const float BASE_Y = 12f;
	
	private const float BASE_SLIDER_BG_WIDTH = 72f;
	private const float BASE_SLIDER_WIDTH = 57f;
	
	public delegate void DelegateRankList( PopupDivisionRankItemList popup );
	public DelegateRankList m_delegateRankList = delegate(PopupDivisionRankItemList popup) { };

	public delegate void DelegateRequestRankListAfter( FishingResDivisionRankList res );
	public DelegateRequestRankListAfter m_delegateReqRankListAfter = delegate(FishingResDivisionRankList res) { };
	
	public delegate void DelegateCloseFishPopup( FishingDivisionRankData data );
	public DelegateCloseFishPopup m_delegateCloseFishPopup = delegate(FishingDivisionRankData data) {};

	public UIScrollList m_list;
	public UISlider m_slider;
	public SpriteBase m_sliderBG;
	public Transform m_tmMyRank;
	public SpriteText m_textMyRank;
	
	private GameObject m_objEffect;
	
	/// <summary>
	/// -1 before any data, so the first response is accepted unless its division UID is also -1.
	/// </summary>
	private long m_nDivisionUID = -1;
	private List<FishingDivisionRankData> m_listRankData = new List<FishingDivisionRankData>();
	private List<PopupDivisionRankItem> m_listRank = new List<PopupDivisionRankItem>();
	/// <summary>
	/// Stays null until a source supplies the player's own rank.
	/// </summary>
	private FishingDivisionRankData m_myRank = null;
	private FishingDivisionRankData m_browseData;
	private RankType m_rankType;

	/// <summary>
	/// The slider starts hidden and is shown later by UpdateScrollBar; for Previous without
	/// savedRes the rows appear only when the request answers.
	/// </summary>
	public void Init(RankType rankType, FishingResDivisionRankList savedRes = null) {
		m_slider.gameObject.SetActive(false);
		m_rankType = rankType;
		if( m_rankType == RankType.Previous ) {
			this.RequestRankList (savedRes);
		}
		else if( m_rankType == RankType.Current ) {
			this.RefreshCurrentRankInfo();
		}
		InitLocalizedText();
	}
	
	/// <summary>
	/// Example: height 100 gives added 27, a viewable height of 100, list y 12 + 13.5 = 25.5,
	/// slider width 84 and slider background width 99.
	/// </summary>
	public void SetListHeight( float height ) {
		float added = height-BASE_HEIGHT;
		m_list.viewableArea.y = height;
		m_list.gameObject.transform.LocalPositionY( BASE_Y + added /2 );
		
		m_slider.SetWidth( BASE_SLIDER_WIDTH + added );
		m_sliderBG.SetWidth( BASE_SLIDER_BG_WIDTH + added );
		
		m_list.UpdateCamera();		
		UpdateScrollBar();
	}

	private void InitLocalizedText() {
		switch (m_rankType) {
			case RankType.Current:
				m_textMyRank.LocalizedText = "#ContestRankingMyRank";
				break;
			case RankType.Previous:
				m_textMyRank.LocalizedText = "#LastContestRankingMyRank";
				break;
		}
	}

	/// <summary>
	/// With savedRes the response is handled at once, in this call; without it a new request is
	/// sent and handled in its callback.
	/// </summary>
	private void RequestRankList(FishingResDivisionRankList savedRes = null) {
		if (savedRes == null) {
			var request = new FishingReqDivisionRankList();
			PhpManager.Instance.SendRequest(request, (res) => {
				this.RequestRankListAfter(res);
			});
		}
		else {
			this.RequestRankListAfter(savedRes);		
		}
	}
	public bool HasData() {
		return m_listRankData.Count > 0 ? true : false;
	}

	/// <summary>
	/// Order matters: m_delegateReqRankListAfter sees the response before any state changes,
	/// m_delegateRankList runs after the data is stored but before the rows are rebuilt.
	/// </summary>
	void RequestRankListAfter( FishingResDivisionRankList res ) {
		//이미 받은 랭킹 데이터라면 갱신하지 않는다
		{
			if(m_nDivisionUID == res.m_nDivisionUID) {
				return;
			}
		}
		m_delegateReqRankListAfter(res);
		
		m_nDivisionUID = res.m_nDivisionUID;
		
		m_listRankData.Clear ();
		foreach(FishingDivisionRankData ranking in res.m_listRank) {
			m_listRankData.Add (ranking);
		}
		SortRankData(m_listRankData);
		
		m_myRank = res.m_myRank;
		
		m_delegateRankList(this);
		
		ClearAll();
		RefreshUI();
	}
	/// <summary>
	/// Sorts by ascending rank, treating rank 0 as 10000000 so unranked entries go last, then by
	/// higher points, then by higher tier points; for example ranks 0, 2, 1 come out as 1, 2, 0,
	/// and two unranked entries with 50 and 80 points put 80 first.
	/// </summary>
	void SortRankData(List<FishingDivisionRankData> list) {
		list.Sort (
			(left, right) => {
				int leftRank = left.m_iRank;
				int rightRank = right.m_iRank;				
				
				if (leftRank == 0) {
					leftRank = 10000000;
				}
				if (rightRank == 0) {
					rightRank = 10000000;
				}
				
				if (leftRank > rightRank)
					return 1;
				if (leftRank < rightRank)
					return -1;

				if (left.m_iPoint < right.m_iPoint)
					return 1;
				if (left.m_iPoint > right.m_iPoint)
					return -1;

				if (left.m_iTierPoint < right.m_iTierPoint)
					return 1;
				if (left.m_iTierPoint > right.m_iTierPoint)
					return -1;
				
				return 0;
			}
		);
	}
	
	/// <summary>
	/// Unlike the server path there is no same-division check, so every call rebuilds the rows.
	/// </summary>
	void RefreshCurrentRankInfo() {
		var listClientRank = UserInfo.Division.TotalRanking.m_listRanking;
		m_nDivisionUID = UserInfo.Division.DivisionUID;

		m_listRankData.Clear ();
		foreach(UserDivisionData.UserData clientRank in listClientRank) {
			var convertedRank = CreateRankDataFromUserData(clientRank);
			m_listRankData.Add (convertedRank);
		}
		SortRankData(m_listRankData);

		var clientMyRank = UserInfo.Division.TotalRanking.m_myRanking;
		// When the client has no own ranking, m_myRank keeps whatever value it already had.
		if (clientMyRank != null) {
			var convertedMyRank = CreateRankDataFromUserData(clientMyRank);
			m_myRank = convertedMyRank;
		}
		
		ClearAll();
		RefreshUI();
	}

	FishingDivisionRankData CreateRankDataFromUserData(UserDivisionData.UserData data) {
		return new FishingDivisionRankData() {
			m_iLevel = data.m_iLevel,
			m_iTier = data.m_iTier,
			m_strHubID = data.m_rankingData.m_strHubID,
			m_nHubUID = data.m_rankingData.m_nHubUID,
			m_iRank = data.m_rankingData.m_iRank,
			m_iPoint = data.m_rankingData.m_iPoint,
			m_nUserUID = data.m_rankingData.m_nUserUID,
			m_iTierPoint = data.m_rankingData.m_iTierPoint
		};
	}
	
	/// <summary>
	/// Rows are created in the sorted order of m_listRankData.
	/// </summary>
	void RefreshUI() {
		//순위그룹 갱신
		int maxCnt = m_listRankData.Count;
		for( int i = 0; i < maxCnt; i++ ) {
			AddRankToList(m_listRankData[i]);
		}
		
		AddMyRank( m_myRank );
		
		UpdateScrollBar();
	}

	/// <summary>
	/// Uses the own-rank row's background height as the height of one row; e.g. 10 rows of height 8
	/// total 80, more than a viewable height of 73, so the slider shows. With no own-rank row yet
	/// the slider keeps its current state.
	/// </summary>
	void UpdateScrollBar() {
		var myRank = m_tmMyRank.GetComponentInChildren<PopupDivisionRankItem>();
		if (myRank != null)
			m_slider.gameObject.SetActive(myRank.m_BG.height * m_list.Count > m_list.viewableArea.y);
	}

	/// <summary>
	/// Destroys the rows kept in m_listRank, taking them out of the scroll list.
	/// </summary>
	private void ClearAll() {
		m_list.ClearList(true);
		// Keeps m_listRank in step with the emptied scroll list.
		m_listRank.Clear();
	}
	
	PopupDivisionRankItem AddRankToList(FishingDivisionRankData data) {
		// The prefab is loaded from Resources on every call.
		GameObject goPrefabRankItem = Resources.Load( "UI/PopupPanel/PopupDivisionRankItem" ) as GameObject;
		IUIListObject go = m_list.CreateItem( goPrefabRankItem );
		
		PopupDivisionRankItem item = go.gameObject.GetComponent<PopupDivisionRankItem>( );
		m_listRank.Add(item);
		
		item.SetData (data);
		// Each row's handler captures its own data; for Current it also records m_browseData so
		// the fish camera's close callback reports the last row opened.
		item.m_delegateRankItem = delegate {
			if( m_rankType == RankType.Current ) {
				m_browseData = data;
				UserInfo.Division.ShowFishCamera(m_nDivisionUID, data.m_nUserUID, false, delegate(PopupDivisionFishCamera popup) {
					m_delegateCloseFishPopup.Invoke (m_browseData);
				}, false);
			}
			else if( m_rankType == RankType.Previous ) {
				PopupUserInfoCamera popupFirst = PopupUserInfoCamera.Instantiate ();
				popupFirst.Init (PopupUserInfoCamera.UIType.Info);
				popupFirst.Show (data.m_strHubID, data.m_nHubUID);
			}
		};
		// When invoked, registers the row with its parent panel and rescans its children.
		item.m_delegateProfileLoadDone = delegate(PopupDivisionRankItem go2) {
			UnityUtil.AddSubjectOnParentPanel (go2.gameObject);
			UnityUtil.ScanChildrenOfUIListItem (go2.gameObject);
		};
		
		return item;
	}
	
	/// <summary>
	/// Reuses the own-rank row if one already sits under m_tmMyRank and only updates its data; the
	/// click handler is attached only when the row is first created.
	/// </summary>
	PopupDivisionRankItem AddMyRank(FishingDivisionRankData data) {
		PopupDivisionRankItem item = m_tmMyRank.GetComponentInChildren<PopupDivisionRankItem> () ;
		if (item != null) {
			item.SetData( data);
		} else {
			GameObject goPrefabRankItem = Resources.Load( "UI/PopupPanel/PopupDivisionRankItem" ) as GameObject;
			GameObject go = GameObject.Instantiate(goPrefabRankItem);
			item = go.GetComponent<PopupDivisionRankItem>();
			item.transform.parent = m_tmMyRank;
			// The small negative z places the row just in front of its parent.
			item.transform.LocalPosition(0,0,-0.1f);
			item.SetData (data);
			item.m_delegateRankItem = delegate {
				if( m_rankType == RankType.Current ) {
					UserInfo.Division.ShowFishCamera(m_nDivisionUID, data.m_nUserUID, false, null, false);
				}
				else if( m_rankType == RankType.Previous ) {
					PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate ();
					popup.Init (PopupUserInfoCamera.UIType.Info);
					popup.Show (data.m_strHubID, data.m_nHubUID);
				}
			};
		}
		// Resets scale on both paths, since assigning transform.parent keeps the world scale
		// rather than the prefab's local scale.
		item.transform.localScale = new Vector3(1,1,1);
		
		return item;
	}
}
