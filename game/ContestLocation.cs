using UnityEngine;

public class ContestLocation : MonoBehaviour {

	enum	FlagAniState
	{
		Inactive,	// 비 활성
		Active,		// 활성
	};

	public SpriteText	m_textContestType;
	public SpriteText	m_textGold;
	public SpriteText	m_textCash;
	public SpriteText	m_textEvent;
	public SpriteText	m_textFishName;

	public Transform	m_tmBgTop;
	public Transform	m_tmBgBottom;
	public Transform	m_tmIconGold;
	public Transform	m_tmIconCash;

	public GameObject	m_objEventTag;
	public GameObject	m_objGoldTrophy;
	public GameObject	m_objGrayTrophy;

	Vector3	m_vOrgPos;						// 기본 포지션
	Vector3	m_vEndPos;						// 이동할 포지션

	bool	m_bAniUp;						// 이동 플래그
	bool	m_bScaleUp;

	bool	m_bPlayingContest;				// 현재 컨테스트 중인지 아닌지
	bool	m_bPrevContest;

	int		m_iScaleCnt;
	int		m_idx;
	FishingContest	m_firstContestData;		// 버튼을 누르면 띄울 데이터(현재 진행중이라면 해당 컨테스트, 아니라면 오픈 예정중인 첫번째를 띄움)
	GameObject 	m_objQuestMark;				// 퀘스트 마크

	FlagAniState	m_eFlagAni = FlagAniState.Inactive;		// 깃발 상태

	void Start () {

		m_bAniUp = true;
		m_bScaleUp = true;
		m_iScaleCnt = 0;

		// The rest position is captured in Start, and Init derives the top of the bob from it, so
		// Init must run after Start.
		m_vOrgPos = this.transform.localPosition;
	}

	void Update () {

		// 깃발 Enable
		m_bPlayingContest = ContestInfo.CheckPlayingContest( m_firstContestData );

		if (m_bPrevContest != m_bPlayingContest)
		{
			UpdateUI();
			m_bPrevContest = m_bPlayingContest;
		}

		if (m_eFlagAni == FlagAniState.Active)
		{
			// While moving down the flag first pulses in scale twice; when scale returns below 1
			// the counter rises, and only then does it keep sinking.
			if (!m_bAniUp)		// down
			{
				if (m_iScaleCnt < 2)		// up/down을 몇회 반복하고 일어나는지 여기서 정해짐
				{
					ScaleFlag(0.5f);
				}
				else
				{
					TranslateFlag(3f, 3f);
					// The counter is reset once the flag reaches the bottom and turns upward, so
					// each cycle pulses again.
					if(m_bAniUp)
						m_iScaleCnt = 0;
				}
			}
			else				// up
			{
				TranslateFlag(3f, 3f);
			}
		}
		else
		{
			// An inactive flag bobs more slowly, at 2 units per second instead of 3.
			TranslateFlag(2f, 2f);
		}
	}	// update()

	public void Init(int mapIdx)
	{
		m_idx = mapIdx;

		m_vEndPos = m_vOrgPos;
		// The flag bobs 1.5 units above its rest position.
		m_vEndPos.y += 1.5f;

		SetDefaultText();

		UpdateUI();

		SetQuestMark();

		// Map index 5 is map number 6.
		if (mapIdx+1 == 6)	// Guild 부분인 경우, Rotation을 y축쪽으로 180도 바꿔준다.
		{
			Quaternion q = Quaternion.Euler(new Vector3(0f, 180f, 0f));
			m_tmBgTop.localRotation = q;
			m_tmBgBottom.localRotation = q;

			var pos = m_tmBgBottom.localPosition;
			pos.x = 7.9f;		// 광역 컨테스트 x값
			m_tmBgBottom.localPosition = pos;
		}
	}

	void SetDefaultText()
	{
		m_textContestType.multiline = true;
		m_textContestType.lineSpacing = 0.8f;
		m_textContestType.Text = string.Empty;

		m_textGold.Text = string.Empty;
		m_textCash.Text = string.Empty;
		
		m_textFishName.Text = string.Empty;
	}

	void SetQuestMark()
	{
		if(m_objQuestMark != null)
		{
			DestroyImmediate(m_objQuestMark);
		}

		bool bQuest = QuestInfo.Instance.CheckDoingQuestCategory("contestenter");
		if (bQuest)
		{
			m_objQuestMark = UnityUtil.LoadQuestMark(m_textContestType.transform, new Vector3(0, 5.3f, -0.5f));
		}
	}

	void UpdateUI()
	{
		ContestInfo.SortingContestData();
		// Map ids use the 1-based map number with four digits and a fixed suffix: index 0 gives
		// "M_0001_04".
		string strMapID = string.Format("M_{0:0000}_{1:00}", m_idx+1, 4);

		// 컨테스트 타입
		var listContest = ContestInfo.GetDoingContestList(strMapID);
		if( listContest != null && listContest.Count > 0)
		// IsPlayingContestInMap 으로도 listContest.Count를 알 수 있음. 차이점은 데이터 검증
		{
			if(m_objQuestMark != null)
			{
				UnityUtil.SetLayerRecursively(m_objQuestMark, UnityLayer.Show_NoInput);
			}
			// Layer 8 shows the location while a contest is running; layer 14 hides it otherwise.
			UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Show_Input);

			// 리스트의 첫번째 항목에 버튼 클릭시 팝업UI를 띄운다.
			m_firstContestData = listContest [0];

			m_textGold.LocalizedText = m_firstContestData.m_strGold;
			m_textCash.LocalizedText = m_firstContestData.m_strCash;

			var pos = m_tmIconGold.localPosition;
			// Shifts each currency icon left by 70% of its text width so it sits before the
			// amount.
			pos.x = -m_textGold.TotalWidth * 0.7f;
			m_tmIconGold.localPosition = pos;

			pos = m_tmIconCash.localPosition;
			pos.x = -m_textCash.TotalWidth * 0.7f;
			m_tmIconCash.localPosition = pos;
			
			m_textContestType.LocalizedText = Localization.Get("#ContestRule" + m_firstContestData.m_strRuleID);
			Localization.ResizeToSinglelineLocalizeText(m_textContestType, m_textContestType.Text);

			m_textFishName.LocalizedText = m_firstContestData.m_strFishID;

		}
		else // 만약 맵에 진행중인 컨테스트가 없다면(대기라던가), 텍스트를 비워 놓고 버튼 클릭에 대한 기능은 수행하지 않는다.
		{
			if(m_objQuestMark != null)
			{
				UnityUtil.SetLayerRecursively(m_objQuestMark, UnityLayer.Hide);
			}
			UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Hide);
		}

		bool bLevel = CheckLevel();

		// The flag animates only when a contest is running and the player's level is in its range.
		if( m_bPlayingContest && bLevel )	// 컨테스트 참여중 && 참여가능한 레벨
		{
			// 버튼 on, 깃발 on(활성), 트로피:금 ON, 트로피:회 off, 대회이름(EventName) ON || OFF
			m_eFlagAni = FlagAniState.Active;
			m_objGrayTrophy.SetActive(false);
			m_objGoldTrophy.SetActive(true);

			if(m_firstContestData != null && m_firstContestData.m_strEventName != null
					&& m_firstContestData.m_strEventName != string.Empty)
			{
				m_objEventTag.SetActive(true);
				m_textEvent.Text = m_firstContestData.m_strEventName;
			}
			else
			{
				m_objEventTag.SetActive(false);
			}
		}
		else	// 진행중이지 않을때
		{
			// 버튼 off, 깃발 off(비활성), 트로피:금 OFF, 트로피:회 on, 대회이름(EventName) OFF
			m_eFlagAni = FlagAniState.Inactive;
			m_objGrayTrophy.SetActive(true);
			m_objGoldTrophy.SetActive(false);
			m_objEventTag.SetActive(false);
		}
	}

	bool CheckLevel()
	{
		if( m_firstContestData == null)
		{
			return false;
		}

		// The level range includes both ends.
		if( UserInfo.Data.m_iLevel >= m_firstContestData.m_iLevelMin &&
			UserInfo.Data.m_iLevel <= m_firstContestData.m_iLevelMax)
		{
			return true;
		}

		return false;
	}

	public void UpdateContestData()
	{
		Init(m_idx);
	}

	void TranslateFlag(float fSpeedUp, float fSpeedDown)
	{
		// 움직인다
		Vector3 pos = this.transform.localPosition;

		if(m_bAniUp)
		{
			pos.y += Time.deltaTime * fSpeedUp;
		}
		else
		{
			pos.y -= Time.deltaTime * fSpeedDown;
		}

		// 원위치 되면 방향 바꿈
		if( pos.y > m_vEndPos.y )
		{
			m_bAniUp = false;
			pos = m_vEndPos;
		}
		else if( pos.y < m_vOrgPos.y )
		{
			m_bAniUp = true;
			pos = m_vOrgPos;
		}

		this.transform.localPosition = pos;
	}

	void ScaleFlag(float fSpeed)
	{
		// 크기 조정한다
		Vector3 scale = this.transform.localScale;

		if(m_bScaleUp)
		{
			scale += Vector3.one * (Time.deltaTime * fSpeed);
		}
		else
		{
			scale -= Vector3.one * (Time.deltaTime * fSpeed);
		}

		// 원위치 되면 방향 바꿈
		if( scale.x > 1.05f )
		{
			m_bScaleUp = false;
			scale = new Vector3(1.05f, 1.05f, 1.0f);
		}
		else if( scale.x < 1.0f)
		{
			m_iScaleCnt++;
			m_bScaleUp = true;
			scale = Vector3.one;
		}

		this.transform.localScale = scale;
	}
}
