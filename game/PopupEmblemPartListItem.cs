using UnityEngine;

/// <summary>
/// One emblem part cell in the part list; works out lock and bought state from the part data and
/// guild info.
/// </summary>
public class PopupEmblemPartListItem : MonoBehaviour
{
	const float EMBLEM_LIST_SIZE = 18.0f;

	public enum PartType
	{
		None = 0,
		Frame = 1,
		Background = 2,
		Shape = 3,
		Deco = 4,
	}

	public enum OpenType
	{
		Normal = 1,
		GuildGold = 2,		// 길드 샾에서 길드 골드로 살수 있는 타입
		Cash = 3,			// 캐쉬샵에서 캐쉬로 살수 있는 타입.
		Dummy = 4,			// 나중에 업데이트 에정인 상태.
		Achievement = 5,	// 길드 업적 보상으로 잠기는 경우
	}

	public delegate void DelegateSelect( PopupEmblemPartListItem item );
	
	#region UI 변수
	public GameObject m_objBGAlpha;
	public GameObject m_objParts;
	public UIListButton m_btnBlackCover;
	public GameObject m_objLock;
	public GameObject m_objGuildGold;
	public GameObject m_objCash;
	/// <summary>
	/// 길드 업적 보상품 오브젝트
	/// </summary>
	public GameObject m_objAchieve;
	/// <summary>
	/// 길드 엠블렘의 잠기가 됬음을알림.
	/// </summary>
	public SpriteText m_textLock;
	public SpriteText m_textLockShadow;
	#endregion
	
	//색 정의
	static Color COLOR_TEXT_DUMMY = Color.white;
	/// <summary>
	/// Colors are given as 0-255 values divided down to Unity's 0-1 range.
	/// </summary>
	static Color COLOR_TEXT_GUILDGOLD = new Color(249.0f/255.0f, 255.0f/255.0f, 162.0f/255.0f);
	static Color COLOR_TEXT_CASH = new Color(150.0f/255.0f, 245.0f/255.0f, 175.0f/255.0f);

	PackedSprite m_sprBGAlpha = null;
	UIListButton m_btnParts = null;

	EmblemPartData m_data = null;			// 파츠 데이터
	bool m_bIsLock = false;				// 파츠가 잠금
	bool m_bIsBought = false;				// 파츠를 구매한(사용 가능)
	PartType m_ePartType = PartType.None;	// 파츠의 타입 구분
	OpenType m_eOpenType;					// 파츠의 오픈방법
	
	public EmblemPartData Data
	{
		get { return m_data; }
		set { SetData(value); }
	}
	
	/// <summary>
	///  파츠가 잠겼는지(잠겼으면 참)
	/// </summary>
	public bool Lock
	{
		get { return m_bIsLock; }
	}
	
	/// <summary>
	/// 파츠가 길드 업적보상 엠블렘인지 체크. 이것을 사용해서 해당 보상 잠김 파츠라는 것을 알려줌
	/// </summary>
	public bool LockAchievement
	{
		// True only for achievement parts that are still locked.
		get { return m_eOpenType == OpenType.Achievement? m_bIsLock : false;  }
	}

	/// <summary>
	/// 이것이 길드 파츠샵 파츠면 true, 파츠 리스트에 있는 파츠면 false
	/// </summary>
	public bool CanBuy
	{
		// Only unbought guild gold or cash parts count as purchasable.
		get { return (m_eOpenType == OpenType.GuildGold || m_eOpenType == OpenType.Cash) && (m_bIsBought == false); }
	}

	public DelegateSelect m_delSelect =  (a) => {};

		
	void Awake()
	{
		if (m_sprBGAlpha == null)
		{
			m_sprBGAlpha = m_objBGAlpha.AddComponent<PackedSprite>();
			m_sprBGAlpha.SetSize (EMBLEM_LIST_SIZE, EMBLEM_LIST_SIZE);
		}

		if (m_btnParts == null)
		{
			m_btnParts = m_objParts.AddComponent<UIListButton>();
			m_btnParts.scriptWithMethodToInvoke = this;
			m_btnParts.methodToInvoke = "OnSelect";
			m_btnParts.SetSize(EMBLEM_LIST_SIZE, EMBLEM_LIST_SIZE);
		}
		
		if (m_btnBlackCover != null)
		{
			m_btnBlackCover.scriptWithMethodToInvoke = this;
			m_btnBlackCover.methodToInvoke = "OnSelect";
			// This resizes m_btnParts, not the cover button.
			m_btnParts.SetSize (EMBLEM_LIST_SIZE, EMBLEM_LIST_SIZE);
		}
	}

	/// <summary>
	/// data 데이터와 초기화 해줌
	/// </summary>
	/// <param name="data">Data.</param>
	public void SetData(EmblemPartData data)
	{
		if(  null == data)
		{
			if (D.L) { Debug.LogError ("SetData() - data is null."); } else { }
		}
		else if (m_data != null && m_data.m_strID == data.m_strID)
		{
			if (D.L) { Debug.LogWarning ("SetData() - same data already setted."); } else { }
			return;
		}
		
		// Null is still stored, and CheckData then shows an empty locked Dummy cell.
		m_data = data;
		
		RefreshUI ();
	}


	/// <summary>
	///   파츠 리스트 아이템의  UI를 다시 설정해주는 함수.
	/// </summary>
	public void RefreshUI ()
	{
		CheckData ();
		
		LayoutItems ();
	}

	/// <summary>
	///  데이터에 따라 파츠 타입과 잠금 상태를 설정함
	/// </summary>
	private void CheckData ()
	{
		// 데이터 없으면 해당 파츠를 비우고 잠김 상태로 변경. NONE
		if (m_data == null) 
		{
			m_ePartType = PartType.None;
			m_eOpenType = OpenType.Dummy;
			m_bIsLock = true;
			
			return;
		}
		
		// 2. 기본 데이터에 따른 초기화 - 실제  타입(뭐가 담겼냐에 따라서 배치를 다르게 함)
		m_ePartType = (PartType)m_data.m_iPartType;
		m_eOpenType = (OpenType)m_data.m_iOpenType;
		
		// Parts from a later update group stay locked whatever their open type.
		if (m_data.m_iUpdateGroup > GuildInfo.EmblemUpdateGroup)  
		{
			//또한 데이터가 업그레이드 그룹보다 사용가능 업데이트 그룹 수치보다 클경우 보통은 해당되지 않음. 
			m_bIsLock = true;
		}
		else if (m_eOpenType == OpenType.GuildGold || m_eOpenType == OpenType.Cash ||
		         m_eOpenType == OpenType.Achievement)
		{
			//파츠데이터의 오픈타입을 처리해줌, 
			
			//기본적으로 오픈타입에 따라서  기본값으로 true로 시작.
			m_bIsLock = true;
			// Lock and bought flags are reset only in this branch; other branches leave
			// m_bIsBought as it was.
			m_bIsBought = false;

			if (GuildInfo.Data != null)
			{
				// Bought ids are matched by exact string equality.
				foreach(FishingString idData in GuildInfo.Data.m_listIconBought)
				{
					if(idData.m_str.Equals(m_data.m_strID))
					{
						m_bIsLock = false;
						m_bIsBought = true;
						break;
					}
				}
			}
		}
		else
		{
			m_bIsLock = false;
		}
	}

	// 파츠 리스트 타입에 따라 이미지를 변경해주는 함수
	// 1은 FRAME(가장 위에 있는 아이템), 2은 배경, 3은 아이템, 4는 Deco(가장 아래)
	void LayoutItems()
	{
		// Part 타입에 따른 아이템 설정
		switch (m_ePartType)
		{
			case PartType.Background:
				// Background parts use layer 14; the others use layer 13 with a dimmed base image
				// behind them.
				UnityUtil.SetLayerRecursively	(m_sprBGAlpha, UnityLayer.Hide); 
				EmblemUtil.SetEmblemTexture2	(m_data.m_strID, m_btnParts); 				
				break;
			
			case PartType.Frame:
			case PartType.Shape:
			case PartType.Deco:
				UnityUtil.SetLayerRecursively	(m_sprBGAlpha, UnityLayer.Show_NoInput);
				// The tint is applied in the callback after the texture loads, since an earlier
				// SetColor could be overwritten by that load.
				EmblemUtil.SetEmblemTexture2	("B01", m_sprBGAlpha, () => {
					m_sprBGAlpha.SetColor(new Color(0.3f, 0.3f, 0.3f)); });
				EmblemUtil.SetEmblemTexture2	(m_data.m_strID, m_btnParts);

				break;
			
			default:
				ShowDefaultPart();
				break;
		}
		
		LayoutLockUI (); // 현재 길드 샾의 파츠가 잠계졌는지에 대한 상태 정보	
	}

	/// <summary>
	/// 기본 파츠 이미지를 보여주는 것(BLACK 파츠)함수.
	/// </summary>
	void ShowDefaultPart()
	{
		UnityUtil.SetLayerRecursively	(m_sprBGAlpha, UnityLayer.Hide);
		EmblemUtil.SetEmblemTexture2	("B01", m_btnParts,() => { 
			m_sprBGAlpha.SetColor(new Color(0.3f, 0.3f, 0.3f)); });
	}

	/// <summary>
	/// 파츠의 잠금 상태에 따라서 파츠 배치 상태를 변경하는 함수
	/// </summary>
	void LayoutLockUI ()
	{
		if(m_bIsLock)
		{
			string strText = string.Empty;
			// The black cover also calls OnSelect, so locked parts still report selection to show
			// their price or lock.
			m_btnBlackCover.gameObject.SetActive(true);
			switch( m_eOpenType )
			{
			case OpenType.Dummy:
				m_objLock.SetActive(true);
				m_objGuildGold.SetActive(false);
				m_objCash.SetActive(false);
				m_objAchieve.SetActive(false);

				UnityUtil.SetLayerRecursively	(m_textLock, UnityLayer.Show_NoInput);
				strText = "#UpdateAquaBtn";
				m_textLock.Color = COLOR_TEXT_DUMMY;
				m_textLock.LocalizedText = strText;
				m_textLockShadow.LocalizedText = strText;
				break;
			case OpenType.GuildGold:
				m_objLock.SetActive(false);
				m_objGuildGold.SetActive(true);
				m_objCash.SetActive(false);
				m_objAchieve.SetActive(false);
				
				UnityUtil.SetLayerRecursively	(m_textLock, UnityLayer.Show_NoInput);
				// Guild gold uses the game's value format while cash uses the currency format.
				strText = GameData.ChangeValueString(m_data.m_iGuildGoldPrice);
				m_textLock.Color = COLOR_TEXT_GUILDGOLD;
				m_textLock.TextSP = strText;
				m_textLockShadow.TextSP = strText;
				break;
			case OpenType.Cash:
				m_objLock.SetActive(false);
				m_objGuildGold.SetActive(false);
				m_objCash.SetActive(true);
				m_objAchieve.SetActive(false);
				
				UnityUtil.SetLayerRecursively(m_textLock, UnityLayer.Show_NoInput);
				strText = Localization.GetRealCurrency(m_data.m_iCashPrice);
				m_textLock.Color = COLOR_TEXT_CASH;
				m_textLock.TextSP = strText;
				m_textLockShadow.TextSP = strText;
				break;
			case OpenType.Achievement:
				m_objLock.SetActive(false);
				m_objGuildGold.SetActive(false);
				m_objCash.SetActive(false);
				m_objAchieve.SetActive(true);
				
				// Achievement and other types leave the lock text unchanged from any earlier
				// state.
				UnityUtil.SetLayerRecursively(m_textLock, UnityLayer.Hide);
				break;
			default:
				UnityUtil.SetLayerRecursively(m_textLock, UnityLayer.Hide);
				break;
			}
		}
		else
		{
			m_btnBlackCover.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// OnSelect.
	/// 이 스크립트가 붙은 버튼이 선택될시 실행하게 만드는 이벤트
	/// </summary>	
	void OnSelect()
	{
		string strID = "null";
		if(m_data != null)
		{
			strID = m_data.m_strID;
		}
		
		if( D.L ){ Debug.Log("OnSelect - " + strID); } else{}
		
		// 완료시 늘 호출하는 함수.
		if(null != m_delSelect)
			m_delSelect(this);

	}
}
