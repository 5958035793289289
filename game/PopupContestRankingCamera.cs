/*
 * Fetches a contest's ranking from the server, fills in each ranked player's name, country and
 * picture from a second user lookup, and then loads and shows a scrolling ranking popup.
 * InstantiateAndShow runs both requests and, only when both succeed, calls OpenPopup. OpenPopup
 * sets m_data, m_res and m_delegateHide before calling Init and Show, because Show, SetRankingData
 * and HideAfter read them. While the popup is open, the list's move callback tracks which rows are
 * on screen, and Update requests images for those rows once scrolling stops. Hide finishes all row
 * images, pops the popup, fades the overlay and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupContestRankingCamera : MonoBehaviour, IPopupCamera
{
	public GameObject m_prefabItem;
	public UIScrollList m_list;
	public PopupContestRankingItem m_myitem;
	public UIPanel	m_panel;

	public SpriteRoot m_imgBlack;
	
	public SResContestRanking m_res;
	public FishingContest m_data;
	
	public SpriteText m_textContestTitle;
	public SpriteText m_textContestDate;
	public SpriteText m_textContestTime;
	public SpriteText m_textRequireLevel;

	/// <summary>
	/// Counts rows as SetRankingData walks the ranking, and restarts at 0 on each call.
	/// </summary>
	int m_last_load_index = 0;

	TimeAnimation m_aniBlack;
	public DelegateHide m_delegateHide;
	public delegate void DelegateHide();

	List<PopupContestRankingItem> m_realitems = new List<PopupContestRankingItem>();
	/// <summary>
	/// Holds the rows that the last DelegateListMove found visible. Update drains it only when the
	/// list is not scrolling, so images are fetched only for rows that come to rest on screen.
	/// </summary>
	List<PopupContestRankingItem> m_showitems = new List<PopupContestRankingItem>();

	public Camera GetCamera() { return GetComponent<Camera> (); }
	public void OnEscape() { 
		if (D.L) Debug.Log("OnEscape");
		OnClose(); 
	}

	void Start()
	{
		// OpenPopup calls Init right after instantiating, before Start runs, so this check keeps
		// the callbacks from being set up a second time.
		if(m_aniBlack == null) Init();
	}

	void Update()
	{
		if(m_aniBlack != null) m_aniBlack.Update();

		if(!m_list.IsScrolling)
		{
			foreach(PopupContestRankingItem item in m_showitems)
				item.RequestImage();
			m_showitems.Clear();
		}
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The overlay's alpha is half the animation value, so v = 1 gives an alpha of 0.5. The
		// overlay is sized a little beyond full screen when the fade-in begins and switched off
		// when the fade-out ends.
		m_imgBlack.Color = new Color (1.0f, 1.0f, 1.0f, v*0.5f);
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void DelegateListMove()
	{
		// A row counts as visible inside a band around the list's centre. With a viewable height
		// of 200 and the list at y = 0, half is 100 and the lines sit at about 110.52 and -110.52.
		float borderMargin = 10.52289f;
		float half = m_list.viewableArea.y / 2;
		float topLine = m_list.transform.position.y + half + borderMargin;
		float bottomLine = m_list.transform.position.y - half - borderMargin;

		m_showitems.Clear();
		foreach (PopupContestRankingItem item in m_realitems)
		{
			float current_y = item.m_tm.position.y;
			float old_y = item.m_fOldY;
			item.m_fOldY = current_y;

			// A row is toggled only when it has changed side since the previous call, so rows that
			// stay inside or outside are left alone. The current y is stored on every call for the
			// next comparison.
			bool current_hide = current_y > topLine || current_y < bottomLine;
			bool old_hide = old_y > topLine || old_y < bottomLine;
			
			if (current_hide != old_hide)
			{
				if (current_hide)
				{
					item.gameObject.SetActive(false);
				}
				else
				{
					item.gameObject.SetActive(true);
				}	
			}
			
			if (!current_hide)
			{
				m_showitems.Add(item);
			}
		}				
	}
	
	void Init()
	{
		// The fade lasts 0.2 seconds, which the 0.5 second destroy delay in HideAfter outlasts.
		m_aniBlack = new TimeAnimation (0.2f, new TimeAnimation.DelegateAni (DelegateAniBlack));

		// From here on, every list move calls DelegateListMove.
		m_list.m_delegateMove = DelegateListMove;
		
		UnityUtil.SetButtonScript(this);
	}

	public void Show(string strContestMainTitle, FishingContest data)
	{
		m_aniBlack.Show (true);

		// Registers the popup with PopupCameraManager; HideAfter pops it again.
		PopupCameraManager.Push (this, GetType ().ToString());
		
		m_panel.BringIn ();

		// 콘테스트 기간
		DateTime beginTime= ContestInfo.GetContestBeginDate(m_data);
		// Both dates come from m_data, not from data. OpenPopup sets both to the same contest
		// before Show runs.
		DateTime endTime= ContestInfo.GetContestEndDate(m_data);
		
		int[] begin = ContestInfo.GetUITime(beginTime);
		int[] end = ContestInfo.GetUITime(endTime);

		int begin_hour = begin[0];
		int begin_min = begin[1];
		int end_hour = end[0];
		int end_min = end[1];

		// The day label is a localization key built from the begin date's weekday number; a
		// Wednesday gives "#Day3".
		string strDayOfWeek = string.Format("#Day{0}", (int)beginTime.DayOfWeek );
		// Hours and minutes are zero padded, so 9:05 to 21:00 shows as "09:05 - 21:00".
		string strContestTime = string.Format ("{0:00}:{1:00} - {2:00}:{3:00}", begin_hour, begin_min, end_hour, end_min);

		m_textContestTitle.LocalizedText = strContestMainTitle;
		m_textContestDate.LocalizedText = Localization.Get(strDayOfWeek);
		m_textContestTime.LocalizedText = strContestTime;
		m_textRequireLevel.LocalizedText = string.Format("Lv {0} - Lv {1}", data.m_iLevelMin, data.m_iLevelMax);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		SetRankingData ();
	}

	void SetRankingData()
	{
		float last = 0.0f;
		int last_rank = 0;
		m_last_load_index = 0;

		// Clearing the list and m_realitems first keeps repeated calls from stacking rows.
		m_list.ClearList (true);
		m_realitems.Clear ();

		// The player's own row is filled and its images requested at once, because it is not part
		// of the scrolled list.
		m_myitem.Set(m_res.m_dataContestRankMe, m_data.m_strRuleID, true);
		m_myitem.RequestImage ();

		foreach(SResContestRanking.ContestRankingData data in m_res.m_listContestRank)
		{
			m_last_load_index ++;
			if(last != data.m_fValue) 
			{
				last = data.m_fValue;
				last_rank = m_last_load_index;
			}

			IUIListObject item = m_list.CreateItem(m_prefabItem);
			PopupContestRankingItem script = item.gameObject.GetComponent<PopupContestRankingItem>();
			script.Set(data, m_data.m_strRuleID, false);
			// Every row starts with its old y at the list's centre, so it counts as previously
			// visible. The first move then hides the rows outside the band.
			script.m_fOldY =  m_list.transform.position.y;
			m_realitems.Add(script);
		}

		m_list.ScrollPosition = 0.0f;
	}

	public void Hide()
	{
		StartCoroutine(HideAfter ());
	}

	IEnumerator HideAfter()
	{
		// Images are finished, the panel dismissed and the caller's callback run at once. The
		// overlay fade-out and the delayed destroy wait one frame.
		m_myitem.FinishImage ();
		foreach(PopupContestRankingItem item in m_realitems)
			item.FinishImage();

		m_panel.Dismiss ();
		PopupCameraManager.Pop (this);

		if(m_delegateHide != null) m_delegateHide();

		yield return null;
		
		m_aniBlack.Show (false);

		Destroy (gameObject, 0.5f);
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound ();
		Hide ();
	}

	public static void InstantiateAndShow(string strContestMainTitle, FishingContest contest, DelegateHide funcHide)
	{
		// The reply callback releases the loading indicator and the input lock first, on every
		// path.
		PluginManager.Instance.ShowLoading ();
		UIManager.SafeLockInput ();
		
		SReqContestRanking q = new SReqContestRanking ();
		q.contest_id = contest.m_strID;
		q.rule_id = contest.m_strRuleID;
		PhpManager.Instance.SendSimple (q,
			(success_contest_ranking, res)=>{

			PluginManager.Instance.HideLoading ();
			UIManager.SafeUnlockInput ();
				
			if(!success_contest_ranking)
			{
				// On each early exit funcHide is called, so the caller is told even though no
				// popup opens.
				funcHide();
				
				SResContestRanking res2 = res;
				PopupCamera.ShowSimpleProtocolErrorMsg(res2);
				return;
			}

			if(res.m_bNotYet)
			{
				funcHide();
				PopupCamera.InstantiateSimple("#ContestRankingNotYet");
				return;
			}

			// The player's own row is filled from local user data rather than from the lookup.
			res.m_dataContestRankMe.m_nHubUID = UserInfo.HubUID;
			res.m_dataContestRankMe.m_strHubID = UserInfo.HubID;
			res.m_dataContestRankMe.m_iLevel = UserInfo.Data.m_iLevel;
			res.m_dataContestRankMe.m_strCountry = UserInfo.HubCountry;
			res.m_dataContestRankMe.m_strPicture = UserInfo.HubPicture;
			
			// 사용자 정보 받기
			List<long> listUserId = new List<long>();
			// Collects every ranked player's id for one batched user request.
			foreach(SResContestRanking.ContestRankingData rankingData in res.m_listContestRank)
			{
				Hub2UserInfo hub2UserInfo = Hub2Manager.Instance.GetHub2UserInfo(rankingData.m_nHubUID);
				listUserId.Add(rankingData.m_nHubUID);
			}
			
			Hub2Manager.Instance.Request_users(listUserId, (success, users)=>{		
				if(!success)
				{
					funcHide();
					PopupCamera.InstantiateErrorResIsNull();
					return;
				}

				foreach(SResContestRanking.ContestRankingData data in res.m_listContestRank)
				{
					// Players missing from the reply get "G" plus their id as a name, so id 123
					// becomes "G123", with no country or picture.
					if(!users.ContainsKey(data.m_nHubUID))
					{
						data.m_strHubID = "G" + data.m_nHubUID;
						data.m_strCountry = string.Empty;
						data.m_strPicture = string.Empty;
					}
					else
					{
						Hub2UserInfo user = users[data.m_nHubUID];
						data.m_strHubID = user.hub_id;
						data.m_strCountry = user.country;
						data.m_strPicture = user.picture;
					}
				}

				OpenPopup(strContestMainTitle, contest, res, funcHide);
			});				
		});
	}

	static void OpenPopup(string strContestMainTitle, FishingContest data, SResContestRanking res, DelegateHide funcHide)
	{
		UnityEngine.Object loadResource = Resources.Load("UI/PopupPanel/PopupContestRankingCamera");
		GameObject instanceObject = GameObject.Instantiate(loadResource) as GameObject;
		PopupContestRankingCamera script = instanceObject.GetComponent<PopupContestRankingCamera>();
		// If the prefab lacks this component, the instance is destroyed and funcHide is called, so
		// the caller is not left waiting.
		if(null == script)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupContestRankingCamera) -> GetComponent<PopupContestRankingCamera>() fail");
			GameObject.Destroy(instanceObject);

			funcHide();
			return;
		}

		script.m_data = data;
		script.m_res = res;
		script.m_delegateHide = funcHide;
		script.Init ();
		script.Show(strContestMainTitle, data);
	}
}
