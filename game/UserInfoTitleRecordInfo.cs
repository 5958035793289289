/*
 * Shows how many times a user earned each guild title. Init places the tooltip button after the
 * title text and sets every known title's count to zero. It then overwrites counts from the JSON
 * list it receives and instantiates one record UI per title into the icon parent slots, in
 * dictionary key order.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInfoTitleRecordInfo : MonoBehaviour {

	const		string		Loc_ToolTip = "#GuildTitleDescToolTip";

	public		SpriteText			m_textTitle;
	public		UIButton			m_btnToolTip;
	public		Transform[]			m_arrIconParent;

	private 	BoxCollider	m_collider = null;

	// 길드타이틀 id, 획득회수
	Dictionary<string, int> m_dicInfo = new Dictionary<string, int>();

	#region premitiive

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	void Start () {
	}

	void Update () {
	
	}

	#endregion

	// 길드타이틀 정보를 초기화한다
	public void Init(string strTitleInfo)
	{
		// 타이틀 , 툴팁 버튼 초기화
		SetTextAndToolTipBtn();

		// 데이터 파싱
		SetData(strTitleInfo);

		// UI정보 표시
		SetUI();
	}

	// 타이틀 , 툴팁 버튼 초기화
	void SetTextAndToolTipBtn()
	{
		m_btnToolTip.scriptWithMethodToInvoke = this;
		m_btnToolTip.methodToInvoke = "OnToolTip";

		// 타이틀 설정
		m_textTitle.LocalizedText = "#GuildTitleDescTitle";

		// 툴팁버튼 위치 설정
		var tmButton = m_btnToolTip.transform;
		// The button goes right after the title text. Its collider is widened to 1.5 times text
		// plus button width, e.g. text 20 and button 4 give a width of 36.
		Vector3 v3NewTitle = new Vector3(m_textTitle.TotalWidth + m_btnToolTip.width, 0f, -0.2f);
		tmButton.localPosition = v3NewTitle;

		m_collider = m_btnToolTip.GetComponent<BoxCollider>();
		if(m_collider != null)
		{
			Vector3 v3NewSize = m_collider.size;
			v3NewSize.x = (m_textTitle.TotalWidth + m_btnToolTip.width) * 1.5f;	// 여유공간 확보
			m_collider.size = v3NewSize;
		}
	}

	void SetData(string strTitleInfo)
	{
		// 기본정보는 다 셋팅
		var dicData = GameData.GetGuildTitleData();
		foreach(var data in dicData.Values)
		{
			// Every known title starts at zero, so titles never earned are still listed.
			m_dicInfo.Add(data.m_strID, 0);
		}

		// 넘겨 받은 문자열 정보 파싱
		JSONObject		jsonList	= new JSONObject(strTitleInfo);
		List<JSONObject>	list	= PhpManager.safeList(jsonList);

		for (int i = 0; i < list.Count; ++i)
		{
			var res = list[i];
			// Entries whose converted id is not a known title are ignored.
			var id = GuildInfo.MakeTitleID(res["id"].safeStr);
			var count = res["count"].safeInt;
			if(m_dicInfo.ContainsKey(id))
			{
				m_dicInfo[id] = count;
			}
		}
	}

	void SetUI()
	{
		int iIndex = 0;
		foreach(var id in m_dicInfo.Keys)
		{
			GuildTitleData data = GameData.GetGuildTitleData(id);
			if(data == null) continue;

			//	로드하고 복사본 생성
			UnityEngine.Object resObj = Resources.Load("UI/PopupPanel/UserInfoTitleRecordUI");
			GameObject copyObject = Instantiate(resObj) as GameObject;
			if(copyObject == null) continue;

			Transform tm = copyObject.transform;

			// 조정
			tm.parent = m_arrIconParent[iIndex++];
			tm.localPosition = Vector3.zero;
			tm.localScale = Vector3.one;

			var script = copyObject.GetComponent<UserInfoTitleRecordUI>();
			if(script == null) continue;

			script.Init(data, m_dicInfo[id]);
		}
	}

	#region button event

	void OnToolTip()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

		GParticleCamera.ShowToolTip(Loc_ToolTip, null, TextAnchor.MiddleCenter);
	}

	#endregion

}
