/*
 * Drives one aquarium slot card: it shows an empty slot, an add-slot or buy-aquarium prompt, or a
 * fish with its name, length, grade, rarity stars and growth progress. Init stores the fish
 * record, parks all three panels at x=300, and parses the received and moved dates into a growth
 * end time. SetUISate then brings the chosen panel to the front, but only once Init has cached the
 * panel transforms. UpdateGrowthData computes growth rate and current gold only while the UI type
 * is FishInfo, so growth values filled in during Init exist only if that type was already set.
 * Update runs the blinking select-background animation, and OnSelect hands clicks to
 * m_delSelectFish.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AquaFishInfo : MonoBehaviour {
	private enum AnimState {
		Play,
		Stop
	}
	
	/// <summary>
	/// Seconds the blink stays paused in the Stop state before Update restarts it.
	/// </summary>
	const float				m_fNextAnimTime = 2f;
	/// <summary>
	/// Set by Awake, so it refers to whichever card woke last.
	/// </summary>
	static AquaFishInfo		s_instance;

	public enum FishInfoUIType {
		EmptySlot,
		FishInfo,
		AddSlot,
		BuyAqua
	}
	
	FishInfoUIType m_eUIType;
	
	public SpriteText		m_textDummyFishName;					// 물고기 이름 [FishID]
	public SpriteText		m_textFishName;
	public SpriteText		m_textFishLength;						// 물고기 길이 [FishLength]
	
	public SpriteText		m_textBuySlot;							// 수족관 추가 구매
	public SpriteText		m_textEmptySlot;						// 수족관 슬롯이 비었음
	
	public UIButton			m_btnBackground;						// 클릭 타켓
	public Transform		m_tmBackground;
	public PackedSprite		m_spriteSelectBG;						// 빈슬롯에서 추가슬롯을 표시해주는 것
	public SpriteRoot		m_imgGrowthComplete;					// 성장 완료 표시
	public SpriteText		m_txtGrowthComplete;					// 성장 완료 표시
	
	public Transform	m_tmGradeParent;							// 등급 및 희귀도 시작 위치

	Transform		m_tmEmptySlotParent;
	Transform		m_tmAddSlotParent;
	Transform		m_tmFishInfoParent;
		
	public GameObject m_goEmptySlotParent;
	public GameObject m_goAddSlotParent;
	public GameObject m_goFishInfoParent;
	public GameObject m_objGrade;
	public PackedSprite[] m_arrSpriteStar;
	
	List<UIButton>	m_listGrade;
	List<UIButton>	m_listRarity;
	
	public delegate void DelegateSelect(AquaFishInfo	selectFish);
	
	[HideInInspector] public int 			m_iIndex;								// 현재 선택된 어항 Index
		
	public int				m_iRarity;											// 희귀도
	public int				m_iGradeSpriteIdx;									// 길이 등급
	public int				m_iCost;											// 얻었을 때 비용
	public float			m_fLength;											// 물고기 길이
	public string			m_strFishId;										// 물고기 아이디
	
	/// <summary>
	/// Remembered by SetMaxTag so that UpdateGrowthData can reapply the same choice once growth
	/// completes.
	/// </summary>
	private bool			m_bActiveMaxTag = true;								// 되면 MAX 라벨 붙을 수 있음
	private bool			m_bActive = true;									// 활성화 Collider 자체를 끄고 킴
	/// <summary>
	/// Master switch for the blink; Update does nothing while it is false.
	/// </summary>
	private bool			m_bFullSlotAni;										// FullSlot 애니 여부
	private AnimState		m_eFullSlotAniState = AnimState.Stop;				// 현재 애니 진행 여부
	private float			m_fElapsedTime;										// 흐른 시간
	private int				m_iAniCount;										// 반복 회수
	private bool			m_bAlphaDown = true;								// 알파 감소 여부
	/// <summary>
	/// Only its alpha changes: it moves by 2 per second between 0 and 1 and is pushed to
	/// m_spriteSelectBG every frame.
	/// </summary>
	private Color 			m_addSlotColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);	// 현재 애니 구간의 컬러 값

	public FishingAquaFish	m_data = null;
	FishData 		m_fishData;

	public int      m_iMaxGold;
	public int      m_iCurrGold;
	public int      m_iCash;
	public float    m_fGrowthRate;
	public string   m_strRemainTitme;
	public bool		m_bTest = false;
	public bool     m_bGrowthComplete;
	private DateTime m_gotFishDate;
	private DateTime m_currAquaEnterDate;
	private DateTime m_growEndDate;
	private int m_iGrowMaxMinutes;
	private int m_iGrowMaxSeconds;
	/// <summary>
	/// Not read by any code here.
	/// </summary>
	private double m_lfElapsedSeconds;
	

	bool					m_bIsGuild;
	public DelegateSelect	m_delSelectFish;

	public static AquaFishInfo Instance
	{
		get { return s_instance; }
	}
		
	void Awake()
	{
		s_instance	= this;
	}
	
	void Start ()
	{
		m_bActive			= true;
		m_btnBackground.scriptWithMethodToInvoke = this;
		SetRarity();
	}
	
	public void Init(int idx, FishingAquaFish data)
	{
		m_data = data;
	
		m_iIndex			= idx;
		m_tmEmptySlotParent	= m_goEmptySlotParent.transform;
		m_tmFishInfoParent	= m_goFishInfoParent.transform;
		m_tmAddSlotParent	= m_goAddSlotParent.transform;
		
		// All three panels start at the same parked position; SetUISate moves only the chosen one
		// to (0, 0, -0.3) and never moves the others back.
		m_tmEmptySlotParent.localPosition = new Vector3(300f, 0f, 10f);
		m_goFishInfoParent.transform.localPosition = new Vector3(300f, 0f, 10f);
		m_goAddSlotParent.transform.localPosition = new Vector3(300f, 0f, 10f);
		
		// 선택 배경 꺼주기
		UnityUtil.SetLayerRecursively(m_tmBackground, UnityLayer.Show_Input);
		UnityUtil.SetLayerRecursively(m_spriteSelectBG.transform, UnityLayer.Show_NoInput);

		// An empty slot hides the growth badge and stops here, so m_fishData stays null and
		// UpdateGrowthData later returns at once.
		if ( m_data == null ) {
			UnityUtil.SetLayerRecursively(m_imgGrowthComplete.transform, UnityLayer.Show_NoInput);
			return;
		}

		m_strFishId = m_data.m_strFishID;

		m_bIsGuild = GameData.IsAquaGuild(m_data.m_strAquariumID);

		if (m_strFishId == null)
		{
			if(D.L)	Debug.LogError("m_strFishId null error");
			return;
		}
		
		// An unknown id also leaves m_fishData null and the labels unset.
		if(GameData.IsFish(m_strFishId) == false)
			return;

		m_fishData = GameData.GetFish(m_strFishId);
		m_iCash = m_fishData.m_iGrowthCompleteCash;
		
		Localization.SetSpriteText(m_textDummyFishName, m_strFishId);
		Localization.SetSpriteText(m_textFishName, m_strFishId );
		
		string strFishLenth = Localization.GetLengthOfFish(m_data.m_fFishLength, false);
		string strShowFormat = string.Format("{0:0.00} {1}", strFishLenth, Localization.GetLengthOfFishUnit(m_data.m_fFishLength));

		m_iRarity = m_fishData.m_iRareRate;
		m_iCost = data.m_iFishGold;
		
		m_textFishLength.Text = strShowFormat;
		
		// The dummy label is only used to measure the name's width; wider names shrink the visible
		// label's character size to 4.
		if(m_textDummyFishName.TotalWidth > 42f)		{ // 5.5 * 14
			m_textFishName.characterSize = 4f;
		}
		
		SetLengthGrade(m_data.m_iFishGrade);
		SetRarity();
		
		SetGrowthData();
	}
	
	/// <summary>
	/// Reads fixed positions: year from characters 0–3, then two characters each for month, day,
	/// hour, minute and second. Characters after the fourteenth are ignored. Strings shorter than
	/// 14 return false with every output 0. A field that fails to parse stays 0, yet the method
	/// still returns true.
	/// </summary>
	bool GotFishDateParsing(string strDate, out int y, out int m, out int d, out int hours, out int min, out int sec)
	{
		y = m = d = hours = min = sec = 0;
	
		if (strDate.Length < 14)
		{
			if (D.L)
				Debug.LogError("Unknown date format. " + strDate);
			return false;
		}
		
		string year, mon, day, hour, minute, second;
		
		year	= strDate.Substring(0, 4);
		mon		= strDate.Substring(4, 2);
		day		= strDate.Substring(6, 2);
		hour	= strDate.Substring(8, 2);
		minute	= strDate.Substring(10, 2);
		second	= strDate.Substring(12, 2);
		
		int.TryParse(year, out y);
		int.TryParse(mon, out m);
		int.TryParse(day, out d);
		int.TryParse(hour, out hours);
		int.TryParse(minute, out min);
		int.TryParse(second, out sec);
		
		return true;
	}
	
	/// <summary>
	/// If the received-date string fails the length check, m_growEndDate keeps its default minimum
	/// value, so the Now comparison below marks the fish complete.
	/// </summary>
	void SetGrowthData()
	{
		int y, m, d, hours, min, sec;
		var strDate = 	m_data.m_strDate;
		var strReceiveDate = m_data.m_strFishMoveDate;
		if (GotFishDateParsing(strReceiveDate, out y, out m, out d, out hours, out min, out sec))
		{
			m_currAquaEnterDate = new DateTime(y, m, d);
			TimeSpan ts = new TimeSpan(hours, min, sec);
			m_currAquaEnterDate += ts;
		}

		if (GotFishDateParsing(strDate, out y, out m, out d, out hours, out min, out sec))
		{			
			// Total growth time is m_iGrowthMax steps of m_iGrowthMinute minutes each; for
			// example, 3 × 20 gives 60 minutes, or 3600 seconds.
			m_iGrowMaxMinutes = m_fishData.m_iGrowthMax * m_fishData.m_iGrowthMinute;
			m_iGrowMaxSeconds = m_iGrowMaxMinutes * 60;
			
			m_gotFishDate = new DateTime(y, m, d);
			TimeSpan ts = new TimeSpan(hours, min, sec);
			m_gotFishDate += ts;
			
			m_growEndDate = m_gotFishDate.AddMinutes(m_iGrowMaxMinutes);
			
			// The aquarium's gold option scales the maximum; with no current aquarium it is 1.0.
			m_iMaxGold = GameData.GetFishMaxGold(m_data.m_strFishID, m_data.m_iFishGold, m_data.m_iFishGrade, (iQuariumV2UICamera.Instance.CurrAquaData != null ? iQuariumV2UICamera.Instance.CurrAquaData.m_fGoldOption : 1.0f));
		}
		
		if(DateTime.Now >= m_growEndDate)
		{
			m_bGrowthComplete = true;
		}
		
		// 성장 데이터 갱신
		UpdateGrowthData();
	}

	/// <summary>
	/// 어항 Info 해당 타입에 맞는 UI를 띄움
	/// </summary>
	public void SetUISate(FishInfoUIType eUIType)
	{
		// The type is stored even when the transforms are still null, so a call before Init still
		// enables UpdateGrowthData without moving any panel.
		m_eUIType	= eUIType;
		
		if(m_tmEmptySlotParent == null || m_tmAddSlotParent == null || m_tmFishInfoParent == null)
			return;
		
		switch(m_eUIType)
		{
		case FishInfoUIType.EmptySlot:
			m_tmEmptySlotParent.localPosition = new Vector3(0f, 0f, -0.3f);
			UnityUtil.SetLayerRecursively(m_goEmptySlotParent.transform, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_goFishInfoParent.transform, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_goAddSlotParent.transform, UnityLayer.Hide);

			m_textEmptySlot.LocalizedText = "#AquaEmptySlot";
			break;
		// AddSlot and BuyAqua share the add-slot panel and differ only in its label text.
		case FishInfoUIType.AddSlot:
			m_tmAddSlotParent.localPosition = new Vector3(0f, 0f, -0.3f);
			m_textBuySlot.LocalizedText   = string.Format("+ {0}", Localization.Get("#AddAquaSlot"));
			UnityUtil.SetLayerRecursively(m_goFishInfoParent.transform, UnityLayer.Hide);

			break;	
		case FishInfoUIType.BuyAqua:
			m_tmAddSlotParent.localPosition = new Vector3(0f, 0f, -0.3f);
			m_textBuySlot.LocalizedText   = string.Format("+ {0}", Localization.Get("#BuyAquaNew"));
			UnityUtil.SetLayerRecursively(m_goFishInfoParent.transform, UnityLayer.Hide);
			break;
		case FishInfoUIType.FishInfo:
			m_tmFishInfoParent.localPosition = new Vector3(0f, 0f, -0.3f);
			UnityUtil.SetLayerRecursively(m_goAddSlotParent.transform, UnityLayer.Hide);
			break;
		}
	}
	
	public FishInfoUIType GetUIType()
	{
		return m_eUIType;
	}
	
	/// <summary>
	/// Max Tag를 활성화 줌.
	/// </summary>
	public void SetMaxTag(bool bActive)
	{
		m_bActiveMaxTag	= bActive;
		
		if(m_bActiveMaxTag && m_bGrowthComplete)
		{
			// 성장이 완료되엇을 경우에만 켜줌
			UnityUtil.SetLayerRecursively(m_imgGrowthComplete.transform, UnityLayer.Show_Input);
		}
		else
		{
			// 꺼줌
			UnityUtil.SetLayerRecursively(m_imgGrowthComplete.transform, UnityLayer.Show_NoInput);
		}
	}
	
	/// <summary>
	/// true의 경우 활성화 어항이고 false의 경우 비활성화 어항을 의미한다. 
	/// </summary>
	public void SetActive(bool bActive)
	{
		m_bActive			= bActive;
		m_btnBackground.controlIsEnabled	= m_bActive;
		
		if(m_bActive)
		{
			UnityUtil.SetLayerRecursively(m_tmBackground, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_spriteSelectBG.transform, UnityLayer.Hide);
			SetMaxTag(true);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_tmBackground, UnityLayer.Show_NoInput);
			UnityUtil.SetLayerRecursively(m_spriteSelectBG.transform, UnityLayer.Show_Input);
			SetMaxTag(false);
		}
	}

	/// <summary>
	/// Turning the blink off forces the sprite back to opaque white. The running alpha, direction
	/// and loop count carry over to the next start.
	/// </summary>
	public void PlayBtnAlphaAni(bool bAnimation)
	{
		m_bFullSlotAni   = bAnimation;
		
		if(m_bFullSlotAni)
		{
			// 애니 시작하는 참
			UnityUtil.SetLayerRecursively(m_spriteSelectBG.transform, UnityLayer.Show_Input);
			m_eFullSlotAniState	= AnimState.Play;
		}
		else
		{
			// 애니 끝나고 다시 꺼주는 참
			m_spriteSelectBG.SetColor(Color.white);
			UnityUtil.SetLayerRecursively(m_spriteSelectBG.transform, UnityLayer.Show_NoInput);
		}
	}
	
	void SetLengthGrade(int iGrade)
	{
		GradeMark gradeMark = m_objGrade.GetComponent<GradeMark>();
		gradeMark.SetGrade(iGrade);
	}
	
	/// <summary>
	/// Shows stars at indices below m_iRarity and hides the rest; with rarity 3 and five stars,
	/// indices 0–2 show and 3–4 hide. A rarity of 0 hides all of them.
	/// </summary>
	void SetRarity()
	{
		if(m_arrSpriteStar == null)
			return;
		
		for(int i=0; i < m_arrSpriteStar.Length ; i++)
		{
			UnityUtil.SetLayerRecursively(m_arrSpriteStar[i], UnityLayer.Show_Input);
			
			if(i > m_iRarity-1)
				UnityUtil.SetLayerRecursively(m_arrSpriteStar[i], UnityLayer.Hide);
		}
	}
	
	/// <summary>
	/// Fading from 1 to 0 takes 0.5 s. Each time alpha reaches 0 the loop count rises, and at
	/// loopCnt the state switches to Stop with the sprite left transparent. After Update's 2 s
	/// pause, play resumes by fading back up, so with loopCnt 1 each cycle is about 1 s of blink
	/// and 2 s hidden.
	/// </summary>
	void PlayFullSlotBtnAnimation(int loopCnt)
	{
		if (m_bAlphaDown)
		{
			m_addSlotColor.a -= Time.deltaTime * 2f;
			
			if (m_addSlotColor.a <= 0f)
			{
				m_iAniCount++;
				m_addSlotColor.a	= 0f;
				m_bAlphaDown			= false;
				
				if (m_iAniCount >= loopCnt)
					m_eFullSlotAniState	= AnimState.Stop;
			}
		}
		else
		{
			m_addSlotColor.a += Time.deltaTime * 2f;

			if (m_addSlotColor.a >= 1f)
				m_bAlphaDown = true;
		}
		
		m_spriteSelectBG.SetColor(m_addSlotColor);
	}

	string   GetRemainTime()
	{
		// The reference point is growth time, not the wall clock: the received date plus the
		// scaled grow seconds from UpdateGrowthData.
		DateTime now = m_gotFishDate.AddSeconds( m_fTotalGrowSeconds );
		TimeSpan remainTime = m_growEndDate - now;
		string strTime = string.Empty;
		
		// At most the two largest non-zero units are kept. For example, 1 day 3 h 20 m gives "1d
		// 3h", 1 day 0 h 20 m gives "1d 20m", and 5 m 7 s gives "5m 7s". Nothing left, or negative
		// time, gives an empty string.
		int countHaveTime = 0;
		
		if(remainTime.Days > 0)
		{
			strTime = string.Format("{0}d", remainTime.Days);
			countHaveTime++;
		}
		
		if(remainTime.Hours > 0)
		{
			if(countHaveTime > 0)
				strTime += " ";
			
			strTime += string.Format("{0}h", remainTime.Hours);
			countHaveTime++;
			
			// 두개까지만
			if(countHaveTime > 1)
				return strTime;
		}

		if (remainTime.Minutes > 0)
		{
			if(countHaveTime > 0)
				strTime += " ";
			
			strTime += string.Format("{0}m", remainTime.Minutes);
			countHaveTime++;
			
			// 두개까지만
			if(countHaveTime > 1)
				return strTime;
		}
		
		if (remainTime.Seconds > 0)
		{
			if(countHaveTime > 0)
				strTime += " ";
			
			strTime += string.Format("{0}s", remainTime.Seconds);
			countHaveTime++;
			
			// 두개까지만
			if(countHaveTime > 1)
				return strTime;
		}
		
		return strTime;
	}

	int		iTotalGrowSeconds;
	/// <summary>
	/// Scaled and capped grow seconds, written by UpdateGrowthData and read by GetRemainTime.
	/// </summary>
	float	m_fTotalGrowSeconds = 0f;

	/// <summary>
	/// 성장 데이터를 갱신함.
	/// </summary>
	public void UpdateGrowthData()
	{
		if(m_data == null || m_fishData == null)
			return;
		
		if(m_eUIType != FishInfoUIType.FishInfo)
			return;
	
		// Once complete, the rate and gold stay pinned at their maximums without recomputing time.
		if(m_bGrowthComplete == true)
		{
			m_fGrowthRate = 1f;			
			m_iCurrGold = m_iMaxGold;
			
			SetMaxTag(m_bActiveMaxTag);
			return;
		}
		
		float growthTime = 1.0f;
		
		if(iQuariumV2UICamera.Instance.CurrAquaData != null)
		{
			growthTime		= iQuariumV2UICamera.Instance.CurrAquaData.m_fGrowthOption;
		}		

		DateTime currTime = DateTime.Now;
		// When the end time has passed, the elapsed time below is measured only up to the end
		// time, not to now.
		if( currTime >= m_growEndDate )
		{
			m_bGrowthComplete = true;
		}
		
		int currFishGold = m_data.m_iFishGold;
		
		int growthGoldPerGrade = GameData.GetGrowthGoldPerGrade(m_data.m_iFishGrade, m_fishData);
		// Gold gained per grade is scaled by the aquarium gold option and floored.
		growthGoldPerGrade = Mathf.FloorToInt(growthGoldPerGrade * (iQuariumV2UICamera.Instance.CurrAquaData != null ? iQuariumV2UICamera.Instance.CurrAquaData.m_fGoldOption : 1.0f));
		
		TimeSpan elapsedTime = TimeSpan.Zero;
		if( m_bGrowthComplete )
			elapsedTime = TimeSpan.FromTicks( m_growEndDate.Ticks - m_currAquaEnterDate.Ticks );
		else
			elapsedTime = TimeSpan.FromTicks( currTime.Ticks - m_currAquaEnterDate.Ticks );

		// Elapsed time counts from entering the current aquarium and is clamped at 0 if that date
		// lies ahead of the end point.
		int elapsedSeconds = Mathf.Max( 0, (int)elapsedTime.TotalSeconds );
		// The stored grow time plus the scaled elapsed time; for example, 600 + 300 × 2 = 1200
		// seconds.
		m_fTotalGrowSeconds = m_data.m_iTotalGrowTime + elapsedSeconds * growthTime;

		if ( m_fTotalGrowSeconds < 0 ) m_fTotalGrowSeconds = 0;
		int totalGrowSeconds = (int)m_fTotalGrowSeconds;

		// Capped at the full growth duration, so the rate below can reach exactly 1.
		if ( totalGrowSeconds > m_iGrowMaxSeconds )
		{
			totalGrowSeconds = m_iGrowMaxSeconds;
			m_fTotalGrowSeconds = m_iGrowMaxSeconds;
		}
		
		// For example, 1200 / 3600 gives about 0.33; the clamp keeps the result within 0–1.
		m_fGrowthRate = m_fTotalGrowSeconds / m_iGrowMaxSeconds;
		m_fGrowthRate = Mathf.Clamp(m_fGrowthRate, 0f, 1f);
				
		m_iCurrGold = GameData.GetFishGoldPerSec(currFishGold, growthGoldPerGrade, m_fishData.m_iGrowthMinute, totalGrowSeconds);

		// Reaching a rate of exactly 1 shows the badge and asks the camera to show its max-fish
		// button.
		if (m_fGrowthRate == 1f)
		{
			m_bGrowthComplete	= true;
			UnityUtil.SetLayerRecursively(m_imgGrowthComplete, UnityLayer.Show_Input);
            iQuariumV2UICamera.Instance.ShowMaxFishBtn(true);
		}
		else
		{
			m_strRemainTitme	= GetRemainTime();
			UnityUtil.SetLayerRecursively(m_imgGrowthComplete.transform, UnityLayer.Show_NoInput);
		}
	}

	void Update ()
	{
		// While the animation is on, the state alternates: Play runs the blink and Stop waits
		// m_fNextAnimTime seconds before resetting the count and playing again.
		if (m_bFullSlotAni)
		{
			switch(m_eFullSlotAniState)
			{
			case AnimState.Play:
				PlayFullSlotBtnAnimation(1);
				break;
			case AnimState.Stop:
				m_fElapsedTime	+= Time.deltaTime;

				if(m_fElapsedTime > m_fNextAnimTime)
				{
					m_fElapsedTime = 0f;
					m_iAniCount = 0;
					m_eFullSlotAniState	= AnimState.Play;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Start points the background button's invoke target at this component; selection is forwarded
	/// to m_delSelectFish and ignored when none is assigned.
	/// </summary>
	void OnSelect()
	{
		if(m_delSelectFish != null)
			m_delSelectFish(this);
	}
}
