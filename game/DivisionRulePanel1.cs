/*
 * Builds the first division rule page: keyword text containers plus four fish example panels that
 * show how points are counted. Init fills the text containers once; LoadFish generates seven fish
 * data entries and hands them to the four panels, then calls delLoadComplete after all four report
 * that their fish model has loaded. Update then loops an effect on the second panel, and
 * CheckScrollListArea hides fish models that scroll outside the visible band.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DivisionRulePanel1 : VerticalUIRoot
{
	// Inspector..
	public PopupDivisionFishItem[] m_arrFishInfo;
	public SpriteText  m_textMapName1;
	public SpriteText  m_textMapName2;
	public SpriteText  m_textForExample1;
	public SpriteText  m_textGrade1;
	public SpriteText  m_textGrade2;
	public SpriteText  m_textTotalPointTitle;
	
	// Local..
	List<Transform> m_listTmFish = new List<Transform>();
	/// <summary>
	/// Filled by LoadFish in a fixed order and read by index, so LoadFish must run only once.
	/// </summary>
	List<UserDivisionData.DivisionFishData> m_listData = new List<UserDivisionData.DivisionFishData>();
	float m_fElapsedTime;
	bool m_bResetAvailable;
	bool m_bInit;
	
	/// <summary>
	/// One count per fish panel; each panel's load callback lowers it, and the completion callback
	/// fires when it reaches zero.
	/// </summary>
	int m_iReqLoadCnt = 4;
	
	void Start()
	{
	}
	
	/// <summary>
	/// Loops every 5 seconds: passing 5 resets the timer and plays the effect, and once the timer
	/// passes 3 again the effect is reset. LoadFish's 2.5 start makes the first play 2.5 seconds
	/// after that load.
	/// </summary>
	void Update()
	{
		m_fElapsedTime += Time.deltaTime;
		if (m_fElapsedTime > 5f)
		{
			m_fElapsedTime = 0;
			m_bResetAvailable = true;
			PlayEffect();
		}

		if (m_fElapsedTime > 3f && m_bResetAvailable)
		{
			m_bResetAvailable = false;
			ResetEffect();
		}
	}
	
	/// <summary>
	/// Hides loaded fish whose world y is outside the list's visible band: for a list at y 0 with
	/// height 10, only fish between -5 and 5 stay active.
	/// </summary>
	public void CheckScrollListArea(UIScrollList scl)
	{
		if (scl == null && D.L)
			Debug.LogError("Error! scl is null!");
		
		float fHarfH = scl.viewableArea.y * 0.5f;
		float upperLimitY = scl.transform.position.y + fHarfH;
		float downLimitY = scl.transform.position.y - fHarfH;
		
		for (int i = 0; i < m_listTmFish.Count; i++)
		{
			bool bActive = true;
			if (m_listTmFish[i].position.y > upperLimitY || m_listTmFish[i].position.y < downLimitY)
				bActive = false;
			
			m_listTmFish[i].gameObject.SetActive(bActive);
		}
	}
	
	public void Init()
	{
		if (m_bInit)
			return;
		
		ClearKeywordInfo();
		SetKeywordInfo("#AboutDivisionTitle1", new string[]{ "#AboutDivisionDesc1" });
		SetKeywordInfo("#AboutDivisionTitle2", new string[]{ "#AboutDivisionDesc2", "#AboutDivisionDesc3", "#AboutDivisionDesc4", "#AboutDivisionDesc5" });

		// Only container indexes with registered keyword info are filled; the rest are skipped.
		for (int i = 0; i < m_listContainer.Count; i++)
		{
			ContainerKeywordInfo info = GetKeywordInfo(i);
			if (info == null)
				continue;

			SetContainer(i, info.GetTitle(), info.GetKeyword());
		}

		UpdateContainerPosition();
		m_bInit = true;
	}
	
	/// <summary>
	/// Creates seven data entries: two empty ones, one grade-6 fish with the update flag, two
	/// grade-5 fish, and one fish at grade 4 and grade 5. Their indexes 0 to 6 match the Init calls
	/// below; the map names come from the habitats of the second and third fish.
	/// </summary>
	public void LoadFish(System.Action delLoadComplete)
	{
		FishData fish = null;
		float fFishCutLen = 0;
		float fFishCutLen2 = 0;
		float fFishBigLen = 0;
		GenData(string.Empty, 0f, 3, 0);
		GenData(string.Empty, 0f, 5, 0);
		
		fish = GameData.GetFish("Fi_0006_01");
		fFishBigLen = fish.m_fGrade6;
		GenData(fish.m_strID, fFishBigLen, fish.m_iRareRate, 10,true);
		
		fish = GameData.GetFish("Fi_0094_03");
		fFishCutLen = fish.m_fGrade5;
		GenData(fish.m_strID, fFishCutLen, fish.m_iRareRate, 20);
		
		m_textMapName1.LocalizedText = fish.m_strHabitat;
		
		fish = GameData.GetFish("Fi_0038_02");
		fFishCutLen = fish.m_fGrade5;
		// 5 * 2 * 33 gives 330 points.
		GenData(fish.m_strID, fFishCutLen, fish.m_iRareRate, 5 * 2 * 33);
		
		m_textMapName2.LocalizedText = fish.m_strHabitat;
		
		fish = GameData.GetFish("Fi_0045_01");
		fFishCutLen2 = fish.m_fGrade4;
		fFishCutLen = fish.m_fGrade5;
		GenData(fish.m_strID, fFishCutLen2, fish.m_iRareRate, 2300);
		GenData(fish.m_strID, fFishCutLen, fish.m_iRareRate, 3600);
		
		m_textForExample1.LocalizedText = "#ForExample";
		m_textGrade1.LocalizedText = Localization.Get("#Evolution_GradeNotice_01", "A");
		m_textGrade2.LocalizedText = Localization.Get("#Evolution_GradeNotice_01", "S");
		m_textTotalPointTitle.LocalizedText = "#TotalPoint";
		
		UIListItemContainer listItem = this.gameObject.GetComponent<UIListItemContainer>();
		
		// Panels 0, 2 and 3 show themselves once loaded; panel 1 instead sets the effect timer and
		// starts with its effect reset.
		m_arrFishInfo[0].m_delegateLoadFishAfter = (obj) =>
		{
			m_arrFishInfo[0].Show();
			ProcLoadFishAfter(obj, delLoadComplete);
		};
		m_arrFishInfo[0].Init(m_listData[0], m_listData[1]);

		m_arrFishInfo[1].m_delegateLoadFishAfter = (obj) =>
		{
			m_fElapsedTime = 2.5f; // for effect start time..
			ProcLoadFishAfter(obj, delLoadComplete);
		};
		m_arrFishInfo[1].Init(m_listData[2], null);
		m_arrFishInfo[1].ResetEffect();
		
		m_arrFishInfo[2].m_delegateLoadFishAfter = (obj) =>
		{
			m_arrFishInfo[2].Show();
			ProcLoadFishAfter(obj, delLoadComplete);
		};
		m_arrFishInfo[2].Init(m_listData[3], m_listData[4]);
		
		m_arrFishInfo[3].m_delegateLoadFishAfter = (obj) =>
		{
			m_arrFishInfo[3].Show();
			ProcLoadFishAfter(obj, delLoadComplete);
		};
		m_arrFishInfo[3].Init(m_listData[5], m_listData[6]);

		UnityUtil.ScanChildrenOfUIListItem(gameObject);
	}
	/// <summary>
	/// Sets the update flag on data entry 2, the one shown by panel 1, before starting its effect;
	/// it runs only while that panel is active.
	/// </summary>
	public void PlayEffect()
	{
		if (m_arrFishInfo[1] != null &&m_arrFishInfo[1].gameObject.activeSelf)
		{
			m_listData[2].m_bUpdate = true;
			m_arrFishInfo[1].StartEffect(0.2f,false);
		}
	}

	void ResetEffect()
	{
		if (m_arrFishInfo[1] != null && m_arrFishInfo[1].gameObject.activeSelf)
		{
			m_listData[2].m_bUpdate = true;
			m_arrFishInfo[1].ResetEffect();
		}
	}
	
	/// <summary>
	/// Loaded fish are scaled by 1.1 and tracked for CheckScrollListArea; a null result still
	/// counts down, so completion never waits on a failed load.
	/// </summary>
	void ProcLoadFishAfter(GameObject obj, System.Action delLoadComplete)
	{
		if (obj != null)
		{
			Transform tr = obj.transform;
			tr.localScale = new Vector3(1.1f, 1.1f, 1f);
			m_listTmFish.Add(obj.transform);
		}
		
		--m_iReqLoadCnt;
		if (m_iReqLoadCnt == 0)
			delLoadComplete();
	}
	
	/// <summary>
	/// Appends to m_listData, so the order of calls sets each entry's index.
	/// </summary>
	void GenData(string strFishId, float fLength, int iRare, int iPoint, bool bUpdate = false)
	{
		UserDivisionData.DivisionFishData data = new UserDivisionData.DivisionFishData();
		data.m_strFishId = strFishId;
		data.m_fFishLen = fLength;
		data.m_iRare = iRare;
		data.m_iPoint = iPoint;
		data.m_bUpdate = bUpdate;
		m_listData.Add(data);
	}
}
