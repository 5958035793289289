using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 펄 장착 팝업의 펄 아이템 리스트
/// </summary>
public class PopupPearlEquipItemList : MonoBehaviour
{
	/// <summary>
	/// 선택 표시 이미지
	/// </summary>
	public GameObject	m_objSelectImage;
	/// <summary>
	/// 메인 펄 표시
	/// </summary>
	public GameObject	m_objMainPearlImage;



	/// <summary>
	/// 선택된 인덱스
	/// </summary>
	private int m_iSelectedIndex = 0;
	/// <summary>
	/// 현재 페이지
	/// </summary>
	private int m_iCurPage = 0;

	/// <summary>
	/// 현제 아이템 슬롯에 맞는 페이지 전체 수.
	/// </summary>
	private int		m_iTotalPage = 0;

	/// <summary>
	/// 확장 슬롯의 모든 페이지 전체 수.
	/// </summary>
	private int		m_iMaxPage = 0;

	/// <summary>
	/// 확장 슬롯에 필요한 아이템 까지만.
	/// 구매를 유도 하지 않기 위해서.
	/// </summary>
	private int		m_iMaxPage_Over = 0;

	/// <summary>
	/// 테이블 아이템 카운트
	/// </summary>
	private int m_iMaxItem_Page = 0;
	/// <summary>
	/// 테이블 한줄에 존재하는 아이템 수
	/// </summary>
	private int		m_iWidthNum = 0;
	/// <summary>
	/// 테이블 한 페이지에 존재하는 줄 수
	/// </summary>
	private int		m_iHeightNum = 0;
	private int		m_iStarGradeMaterial = -1;
	private float	m_fDepth = 0.0f;
	private PEARL_LIST_TYPE m_eType;

	/// <summary>
	/// 펄 확장 옵션이 열려있는지.
	/// </summary>
	private bool	m_bExtend = false;

	/// <summary>
	/// 펄 리스트
	/// </summary>
	private List<PearlItemInfo> m_listPearlsocketItems = null;
	/// <summary>
	/// 선택된 펄
	/// </summary>
	private PearlItemInfo	m_SelectedPearlItemInfo = null;
	/// <summary>
	/// 아이템 버튼들
	/// </summary>
	private PopupPearlEquipItem[] m_btnPearls = null;

	public delegate void DelegateSelectChild(int index, EquipSocketItemInfo data);
	public DelegateSelectChild m_delSelectChild = (a, b) => { };

	public delegate void DelegateSelectChild2(int index, PearlItemInfo pearlItemInfo);
	public DelegateSelectChild2 m_delSelectChild2 = (a, b) => { };

	public List<PearlItemInfo>	ListDatas
	{
		get { return m_listPearlsocketItems; }
	}

	void Awake()
	{
		
	}

	/// <summary>
	/// 초기화
	/// </summary>
	public void Init(float fDepth, int iwidthnum, int iheightnum, PEARL_LIST_TYPE etype, bool bExtend)
	{
		m_bExtend = bExtend;

		m_iSelectedIndex = -1;
		m_SelectedPearlItemInfo = null;

		m_iCurPage = 0;
		m_iTotalPage = 0;
		m_iMaxPage = 0;
		m_iMaxPage_Over = 0;

		m_iWidthNum = iwidthnum;
		m_iHeightNum = iheightnum;
		m_eType = etype;
		m_fDepth = fDepth;

		// Slots per page. The button array is built once at this size, and all page and slot index
		// math below divides by it.
		m_iMaxItem_Page = m_iWidthNum * m_iHeightNum;
		m_btnPearls = new PopupPearlEquipItem[m_iMaxItem_Page];

		// 오브젝트 생성
		Object obj = Resources.Load("UI/PopupPanel/PopupPearlEquipItem");
		// One button is created per slot and reused on every page; ChangePage only rebinds the
		// data, so the buttons are never recreated.
		for (int i = 0; i < m_iMaxItem_Page; i++)
		{
			GameObject item = Instantiate(obj) as GameObject;

			item.name = string.Format("{0:00}_{1}", (i + 1), "PopupPearlEquipItem");
			// Row-major layout: slot i is at column i % width and row i / width.
			int w = i % m_iWidthNum;		// 가로
			int h = i / m_iWidthNum;		// 세로
			// This centres each row on x = 0. For example, with a width of 5, columns 0..4 land at
			// -38, -19, 0, 19 and 38.
			float x = 19f * w - 9.5f * (m_iWidthNum - 1);
			// Rows go downward 20 units apart. ChangeSelectedMark repeats this formula, so both
			// places must change together.
			float y = -20 * h;

			item.transform.parent			= transform;
			item.transform.localPosition	= new Vector3(x, y, fDepth);

			m_btnPearls[i] = item.GetComponent<PopupPearlEquipItem>();
			m_btnPearls[i].m_delSelect = DelegateSelect;
			m_btnPearls[i].Init(i, null);

			if (m_iSelectedIndex == i && m_objSelectImage != null)
			{
				m_objSelectImage.SetActive(true);
				m_objSelectImage.transform.localPosition = new Vector3(x, y, fDepth);
			}
		}
		m_objMainPearlImage.SetActive(false);

		// The list must be built before it is sorted, and it must be sorted before the page is
		// drawn. Otherwise the first page shows unsorted data.
		ReflashData();
		ChangeSort(
			UserInfo.PearlSortOption.m_eSortType,
			UserInfo.PearlSortOption.m_eOrderType,
			UserInfo.PearlSortOption.m_bEquipSort);
		Reflash_CurentPage();

	}

	/// <summary>
	/// 해당 인덱스에 아이템이 있는지.
	/// </summary>
	public bool IsExistData(int idx)
	{
		if (idx < m_btnPearls.Length)
		{
			return m_btnPearls[idx].IsExistData();
		}

		return false;
	}

	public void SetCurrentPearl(EquipSocketItemInfo socketIteminfo)
	{
		if (socketIteminfo != null)
		{
			// A null argument keeps the previous grade. A grade of 0 means no pearl is selected,
			// so every material is dimmed.
			m_iStarGradeMaterial = socketIteminfo.m_iGrade;
		}
		Reflash_PearItemInfo();
		Reflash_CurentPage();
	}

	/// <summary>
	/// NEW 표시 전체 해제.
	/// </summary>
	public void ClearNew()
	{
		// This only resets the local list to empty and clears the NEW flag on the user's pearls.
		// The page shows nothing until ReflashData runs again.
		m_listPearlsocketItems = new List<PearlItemInfo>();

		foreach(EquipSocketItemInfo info in UserInfo.ListSocketItems)
		{
			info.m_bNew = false;
		}
	}

	/// <summary>
	/// 전체 재생성.
	/// </summary>
	public void ReflashData()
	{
		if (m_listPearlsocketItems != null)
		{
			m_listPearlsocketItems.Clear();
			m_listPearlsocketItems = null;
		}

		m_listPearlsocketItems = new List<PearlItemInfo>();

		foreach(EquipSocketItemInfo socketItemInfo in UserInfo.ListSocketItems)
		{
			// In NO_EQUIP mode, pearls that are already attached to an item are left out of the
			// list entirely.
			if (m_eType == PEARL_LIST_TYPE.NO_EQUIP &&
				socketItemInfo.m_nTargetItemUID != 0)
			{
				// 장착할때는 장착된 펄은 표시 않함.
				continue;
			}

			PearlItemInfo info = new PearlItemInfo();
			info.m_PearlData = socketItemInfo;
			info.m_nSocketUID = socketItemInfo.m_nSocketItemUID;

			// 재료 펄인 경우
			if (m_eType == PEARL_LIST_TYPE.ALL_MATERIAL)
			{
				// The dim reasons are checked in priority order, and only the first match is
				// recorded. For example, an equipped pearl of the wrong grade is reported as
				// EQUIP.
				if (m_iStarGradeMaterial == 0)
				{
					// 선택된 펄이 없을때는 모든 펄이 Dim 처리 됨
					info.m_bDim = true;
					info.m_eDimType = PEARL_DIM_TYPE.NO_MATERIAL;
				}
				else if (info.m_PearlData.m_nTargetItemUID != 0)
				{

					// 이미 장착된 아이템
					info.m_bDim = true;
					info.m_eDimType = PEARL_DIM_TYPE.EQUIP;
				}
				else if (info.m_PearlData.m_iGrade < m_iStarGradeMaterial)
				{
					// 선택된 펄보다 재료 펄이 작은 경우
					info.m_bDim = true;
					info.m_eDimType = PEARL_DIM_TYPE.GRADE_LOW;
				}
				else if (info.m_PearlData.m_iGrade > m_iStarGradeMaterial)
				{
					// 선택된 펄보다 재료 펄이 큰 경우
					info.m_bDim = true;
					info.m_eDimType = PEARL_DIM_TYPE.GRADE_HIGH;
				}
				else if (info.m_PearlData.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID)
				{
					// 메인펄은 사용 불가
					info.m_bDim = true;
					info.m_eDimType = PEARL_DIM_TYPE.MAIN_PEARL;
				}
			}
			// 색상만 Dim 처리되고 클릭가능.
			else if (m_eType == PEARL_LIST_TYPE.ALL_DIM_SELECTED_EQUIP &&
				info.m_PearlData.m_nTargetItemUID != 0)
			{
				// 이미 장착된 아이템
				info.m_bDim = true;
				info.m_eDimType = PEARL_DIM_TYPE.EQUIP;
			}

			// 최대 레벨이 전제
			if (socketItemInfo.m_iGrade < 5 &&
				GameData.GetJewelleryExpPercent(socketItemInfo.m_iGrade, socketItemInfo.m_iExp) == 100)
			{
				// 강화가능한 펄 확인
				info.m_bUpgrade = true;
			}

			info.m_bNew = socketItemInfo.m_bNew;

			m_listPearlsocketItems.Add(info);
		}

		// 몇페이지 존재하는지 확인
		m_iTotalPage = UserInfo.Data.m_iSlotSocket / m_iMaxItem_Page;
		if (m_iTotalPage > 0 && UserInfo.Data.m_iSlotSocket % m_iMaxItem_Page == 0)
		{
			m_iTotalPage--;
		}

		if (m_bExtend)
		{
			// 몇페이지 존재하는지 확인
			m_iMaxPage = UserInfo.Data.m_iSlotSocketMax / m_iMaxItem_Page;
			if (m_iMaxPage > 0 && UserInfo.Data.m_iSlotSocketMax % m_iMaxItem_Page == 0)
			{
				m_iMaxPage--;
			}

			// If the player holds more pearls than the maximum slot count, the reachable pages
			// grow so that every pearl is shown. For example, 65 pearls at 20 per page gives 3
			// (pages 0..3).
			if (UserInfo.Data.m_iSlotSocketMax < m_listPearlsocketItems.Count)
			{
				m_iMaxPage_Over = m_listPearlsocketItems.Count / m_iMaxItem_Page;
				if (m_listPearlsocketItems.Count % m_iMaxItem_Page == 0)
				{
					m_iMaxPage_Over--;
				}
			}
			else
			{
				m_iMaxPage_Over = m_iMaxPage;
			}
		}
		else
		{
			// Without the extend option, all three limits are equal, so no extend pages exist.
			m_iMaxPage = m_iTotalPage;
			m_iMaxPage_Over = m_iTotalPage;
		}
	}

	/// <summary>
	/// This relinks each entry to the user's current pearl by socket UID, so the sort order and
	/// selection stay in place. Entries whose pearl no longer exists get null data and UID 0, and
	/// they render as empty slots.
	/// </summary>
	public void ReflashData_Data()
	{
		if (m_listPearlsocketItems == null)
		{
			return;
		}

		foreach (PearlItemInfo localInfo in m_listPearlsocketItems)
		{
			if (localInfo.m_PearlData == null)
			{
				localInfo.m_nSocketUID = 0;
				continue;
			}

			EquipSocketItemInfo socketItemInfo = UserInfo.GetUserPearlItem(localInfo.m_nSocketUID);
			if (socketItemInfo == null)
			{
				localInfo.m_PearlData = null;
				localInfo.m_nSocketUID = 0;
				continue;
			}

			localInfo.m_PearlData = socketItemInfo;
		}

		Reflash_CurentPage();
	}

	/// <summary>
	/// 리스트 소팅
	/// </summary>
	public void ChangeSort()
	{
		// 소팅
		m_listPearlsocketItems.Sort(delegate (PearlItemInfo info1, PearlItemInfo info2)
		{
			// Entries with null data always sort after real pearls.
			if (info1.m_PearlData == null && info2.m_PearlData != null)
				return 1;
			else if (info1.m_PearlData != null && info2.m_PearlData == null)
				return -1;
			else if (info1.m_PearlData == null && info2.m_PearlData == null)
				return 0;

			// The sort rules live in SortUtil. Afterwards the selection index is looked up again,
			// because positions have moved.
			return DataSort.SortUtil.PearlSort(info1.m_PearlData, info2.m_PearlData);
		});

		Reflash_SelectedItem();
		Reflash_CurentPage();
	}
	/// <summary>
	/// 리스트 소팅
	/// </summary>
	public void ChangeSort(eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort)
	{
		// 소팅
		m_listPearlsocketItems.Sort(delegate (PearlItemInfo info1, PearlItemInfo info2)
		{
			// Null entries always go last, whatever the chosen options are.
			if (info1.m_PearlData == null && info2.m_PearlData != null)
				return 1;
			else if (info1.m_PearlData != null && info2.m_PearlData == null)
				return -1;
			else if (info1.m_PearlData == null && info2.m_PearlData == null)
				return 0;


			// NEW 표시
			if(!info1.m_bNew && info2.m_bNew)
				return 1;
			else if(info1.m_bNew && !info2.m_bNew)
				return -1;

			// 장착 순서 정렬 사용 시
			if(bEquipSort)
			{
				if(info1.m_PearlData.m_nTargetItemUID == 0 && info2.m_PearlData.m_nTargetItemUID != 0)
					return 1;
				else if(info1.m_PearlData.m_nTargetItemUID != 0 && info2.m_PearlData.m_nTargetItemUID == 0)
					return -1;
				else if(info1.m_PearlData.m_nTargetItemUID != 0 && info2.m_PearlData.m_nTargetItemUID != 0)
				{
					// When both pearls name a target item, those whose item counts as equipped (by
					// UserInfo.IsEquip) come first.
					bool bEquip1 = UserInfo.Instance.IsEquip(info1.m_PearlData.m_nTargetItemUID);
					bool bEquip2 = UserInfo.Instance.IsEquip(info2.m_PearlData.m_nTargetItemUID);

					if(!bEquip1 && bEquip2)
						return 1;
					else if(bEquip1 && !bEquip2)
						return -1;
				}
			}

			if (eOrderType == eORDER_TYPE.ASCENDING)
			{
				// 오름차순
				// 별 등급 순
				if (eSortType == eSORT_TYPE.PEARL_GRADE)
				{
					// In the ASCENDING branch, a higher grade or order returns -1, which places it
					// earlier in the list. DESCENDING reverses every comparison, including the
					// upgradable tie-break.
					if (info1.m_PearlData.m_iGrade < info2.m_PearlData.m_iGrade)
					{
						return 1;
					}
					else if (info1.m_PearlData.m_iGrade > info2.m_PearlData.m_iGrade)
					{
						return -1;
					}
					else
					{
						if (info1.m_PearlData.m_iOrder < info2.m_PearlData.m_iOrder)
						{
							return 1;
						}
						else if (info1.m_PearlData.m_iOrder > info2.m_PearlData.m_iOrder)
						{
							return -1;
						}
					}
				}
				// 펄 종류순
				else
				{
					if (info1.m_PearlData.m_iOrder < info2.m_PearlData.m_iOrder)
					{
						return 1;
					}
					else if (info1.m_PearlData.m_iOrder > info2.m_PearlData.m_iOrder)
					{
						return -1;
					}
					else
					{
						if (info1.m_PearlData.m_iGrade < info2.m_PearlData.m_iGrade)
						{
							return 1;
						}
						else if (info1.m_PearlData.m_iGrade > info2.m_PearlData.m_iGrade)
						{
							return -1;
						}
					}
				}

				// 강화가능한 펄 확인
				if (!info1.m_bUpgrade && info2.m_bUpgrade)
				{
					return 1;
				}
				else if (info1.m_bUpgrade && !info2.m_bUpgrade)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				// 내림차순
				if (eSortType == eSORT_TYPE.PEARL_GRADE)
				{
					if (info1.m_PearlData.m_iGrade < info2.m_PearlData.m_iGrade)
					{
						return -1;
					}
					else if (info1.m_PearlData.m_iGrade > info2.m_PearlData.m_iGrade)
					{
						return 1;
					}
					else
					{
						if (info1.m_PearlData.m_iOrder < info2.m_PearlData.m_iOrder)
						{
							return -1;
						}
						else if (info1.m_PearlData.m_iOrder > info2.m_PearlData.m_iOrder)
						{
							return 1;
						}
					}
				}
				else
				{
					if (info1.m_PearlData.m_iOrder < info2.m_PearlData.m_iOrder)
					{
						return -1;
					}
					else if (info1.m_PearlData.m_iOrder > info2.m_PearlData.m_iOrder)
					{
						return 1;
					}
					else
					{
						if (info1.m_PearlData.m_iGrade < info2.m_PearlData.m_iGrade)
						{
							return -1;
						}
						else if (info1.m_PearlData.m_iGrade > info2.m_PearlData.m_iGrade)
						{
							return 1;
						}
					}
				}

				// 강화가능한 펄 확인
				if (!info1.m_bUpgrade && info2.m_bUpgrade)
				{
					return -1;
				}
				else if (info1.m_bUpgrade && !info2.m_bUpgrade)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		});

		Reflash_SelectedItem();
		Reflash_CurentPage();
	}

	/// <summary>
	/// 펄 케이스 슬롯 페이지수 변경시.
	/// </summary>
	public void Reflash_PearCaseSlotPage()
	{
		// 몇페이지 존재하는지 확인
		m_iTotalPage = UserInfo.Data.m_iSlotSocket / m_iMaxItem_Page;
		if (m_iTotalPage > 0 && UserInfo.Data.m_iSlotSocket % m_iMaxItem_Page == 0)
		{
			m_iTotalPage--;
		}

		if (m_bExtend)
		{
			// 몇페이지 존재하는지 확인
			m_iMaxPage = UserInfo.Data.m_iSlotSocketMax / m_iMaxItem_Page;
			if (m_iMaxPage > 0 && UserInfo.Data.m_iSlotSocketMax % m_iMaxItem_Page == 0)
			{
				m_iMaxPage--;
			}

			if (UserInfo.Data.m_iSlotSocketMax < m_listPearlsocketItems.Count)
			{
				m_iMaxPage_Over = m_listPearlsocketItems.Count / m_iMaxItem_Page;
				if (m_listPearlsocketItems.Count % m_iMaxItem_Page == 0)
				{
					m_iMaxPage_Over--;
				}
			}
			else
			{
				m_iMaxPage_Over = m_iMaxPage;
			}
		}
		else
		{
			m_iMaxPage = m_iTotalPage;
			m_iMaxPage_Over = m_iTotalPage;
		}
	}

	/// <summary>
	/// 펄 정보가 변경되면 다른 표시 재확인
	/// </summary>
	public void Reflash_PearItemInfo()
	{
		// Dim state is reset first and then rebuilt from the current material grade, so dims set
		// by hand through SetDim_PearlItem are discarded.
		foreach (PearlItemInfo info in m_listPearlsocketItems)
		{
			info.m_eDimType = PEARL_DIM_TYPE.NONE;
			info.m_bDim = false;

			if (info.m_PearlData != null)
			{
				// 재료펄인 경우 다시 체크
				if (m_eType == PEARL_LIST_TYPE.ALL_MATERIAL)
				{
					if (m_iStarGradeMaterial == 0)
					{
						// 선택된 펄이 없을때는 모든 펄이 Dim 처리 됨
						info.m_bDim = true;
						info.m_eDimType = PEARL_DIM_TYPE.NO_MATERIAL;
					}
					else if (info.m_PearlData.m_nTargetItemUID != 0)
					{
						// 이미 장착된 아이템
						info.m_bDim = true;
						info.m_eDimType = PEARL_DIM_TYPE.EQUIP;
					}
					else if (info.m_PearlData.m_iGrade < m_iStarGradeMaterial)
					{
						// 선택된 펄보다 재료 펄이 작은 경우
						info.m_bDim = true;
						info.m_eDimType = PEARL_DIM_TYPE.GRADE_LOW;
					}
					else if (info.m_PearlData.m_iGrade > m_iStarGradeMaterial)
					{
						// 선택된 펄보다 재료 펄이 큰 경우
						info.m_bDim = true;
						info.m_eDimType = PEARL_DIM_TYPE.GRADE_HIGH;
					}
					else if (info.m_PearlData.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID)
					{
						// 메인펄은 사용 불가
						info.m_bDim = true;
						info.m_eDimType = PEARL_DIM_TYPE.MAIN_PEARL;
					}
				}
				// 색상만 Dim 처리되고 클릭가능.
				else if (m_eType == PEARL_LIST_TYPE.ALL_DIM_SELECTED_EQUIP &&
					info.m_PearlData.m_nTargetItemUID != 0)
				{
					// 이미 장착된 아이템
					info.m_eDimType = PEARL_DIM_TYPE.EQUIP;
				}
			}
		}
	}

	/// <summary>
	/// 현재 페이지
	/// </summary>
	public void Reflash_CurentPage()
	{
		// 현재 페이지 새로고침
		ChangePage(m_iCurPage);
	}

	/// <summary>
	/// 해당 펄의 Dim 설정.
	/// </summary>
	public bool SetDim_PearlItem(bool bActive, long nSocketItemUID)
	{
		// This looks up the pearl by socket UID. It returns false if no loaded pearl matches. The
		// button is redrawn only when that pearl is on the visible page; other pages pick up the
		// change on their next ChangePage.
		for (int idx = 0; idx < m_listPearlsocketItems.Count; ++idx)
		{
			if (m_listPearlsocketItems[idx].m_PearlData == null)
			{
				continue;
			}

			if (m_listPearlsocketItems[idx].m_PearlData.m_nSocketItemUID == nSocketItemUID)
			{
				m_listPearlsocketItems[idx].m_bDim = bActive;

				// Turning the dim off also clears its reason. Turning it on keeps whatever reason
				// was already set.
				if (!bActive)
				{
					m_listPearlsocketItems[idx].m_eDimType = PEARL_DIM_TYPE.NONE;
				}

				int iPage = idx / m_iMaxItem_Page;

				if (iPage == m_iCurPage)
				{
					int idx1 = idx % m_iMaxItem_Page;
					m_btnPearls[idx1].SetDim(m_listPearlsocketItems[idx].m_bDim);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 해당 펄의 Dim 및 Dim 타입 설정.
	/// </summary>
	public bool SetDim_PearlItem2(bool bActive, long nSocketItemUID, PEARL_DIM_TYPE eDimType)
	{
		for (int idx = 0; idx < m_listPearlsocketItems.Count; ++idx)
		{
			if (m_listPearlsocketItems[idx].m_PearlData == null)
			{
				continue;
			}

			if (m_listPearlsocketItems[idx].m_PearlData.m_nSocketItemUID == nSocketItemUID)
			{
				m_listPearlsocketItems[idx].m_bDim = bActive;

				if (bActive)
				{
					m_listPearlsocketItems[idx].m_eDimType = eDimType;
				}
				else
				{
					m_listPearlsocketItems[idx].m_eDimType = PEARL_DIM_TYPE.NONE;
				}

				int iPage = idx / m_iMaxItem_Page;

				if (iPage == m_iCurPage)
				{
					int idx1 = idx % m_iMaxItem_Page;
					m_btnPearls[idx1].SetDim(m_listPearlsocketItems[idx].m_bDim);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 전체 펄 Dim 설정
	/// </summary>
	public void SetDim_PearlItemAll(bool bActive)
	{
		// This changes only the flags and the visible buttons. Dim types are left untouched.
		for (int idx = 0; idx < m_listPearlsocketItems.Count; ++idx)
		{
			m_listPearlsocketItems[idx].m_bDim = bActive;
		}

		for (int idx = 0; idx < m_iMaxItem_Page; ++idx)
		{
			m_btnPearls[idx].SetDim(bActive);
		}
	}

	/// <summary>
	/// 페이지 전환
	/// </summary>
	public void ChangePage(int iPageNum)
	{
		// The first list index for this page. Slot i on the page shows list entry curIndex + i.
		int curIndex = m_iMaxItem_Page * iPageNum;

		eEXTEND_TYPE eExtendType = eEXTEND_TYPE.NONE;
		// The extend type is derived from m_iCurPage, so it is only meaningful when redrawing the
		// current page. For any other page number it is treated as NONE.
		if (m_iCurPage == iPageNum)
		{
			eExtendType = GetExtendType();
		}

		bool bSetActiveMainPearlImage = false;

		// 페이지 변경에 따른 리셋
		for (int i = 0; i < m_iMaxItem_Page; i++)
		{
			if (curIndex + i < m_listPearlsocketItems.Count)
			{
				PearlItemInfo info = m_listPearlsocketItems[curIndex + i];

				m_btnPearls[i].SetDim(info.m_bDim);
				m_btnPearls[i].Init(curIndex + i, info.m_PearlData);

				if (eExtendType == eEXTEND_TYPE.NONE)
				{
					if (info.m_PearlData != null)
					{
						// Dim 아닐때 레벨별 이미지 변경
						// 강화가능한 펄 확인
						if (info.m_bDim == false &&
							info.m_PearlData.m_iGrade < 5 &&
							GameData.GetJewelleryExpPercent(info.m_PearlData.m_iGrade, info.m_PearlData.m_iExp) == 100)
						{
							m_btnPearls[i].SetUpgradeMark(true);
							m_btnPearls[i].SetNewMark(false);
						}
						else
						{
							m_btnPearls[i].SetUpgradeMark(false);
							m_btnPearls[i].SetNewMark(info.m_bNew);
						}
					}
					else
					{
						// 에러
						m_btnPearls[i].SetUpgradeMark(false);
						m_btnPearls[i].SetNewMark(false);
					}
				}
				else
				{
					// On extend pages (past the owned slots), all marks are hidden.
					m_btnPearls[i].SetUpgradeMark(false);
					m_btnPearls[i].SetNewMark(false);
				}

				// 메인 펄 표시 업데이트
				if (info.m_PearlData != null &&
					info.m_PearlData.m_nSocketItemUID == UserInfo.m_nMainSocketItemUID)
				{
					bSetActiveMainPearlImage = true;

					Vector3 pos = m_btnPearls[i].transform.localPosition;
					// The main pearl badge sits 7.4 above the slot and is pulled 10 toward the
					// camera, so it draws over the button.
					pos.y += 7.4f;
					pos.z -= 10;
					m_objMainPearlImage.transform.localPosition = pos;
				}

			}
			else
			{
				m_btnPearls[i].SetDim(false);

				// PearlItemList 정보 갱신
				m_btnPearls[i].Init(curIndex + i, null);

				m_btnPearls[i].SetUpgradeMark(false);
				m_btnPearls[i].SetNewMark(false);
			}
		}

		// The badge is hidden when the main pearl is not on this page. SetActive is only called
		// when the state actually changes.
		if (m_objMainPearlImage.activeSelf != bSetActiveMainPearlImage)
		{
			m_objMainPearlImage.SetActive(bSetActiveMainPearlImage);
		}

		ChangeSelectedMark();
	}

	/// <summary>
	/// 페이지 전환. 이전
	/// </summary>
	public void ChangePagePre()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);	// 사운드

		// Going back from page 0 wraps to the last owned page, not to the extend pages beyond it.
		--m_iCurPage;
		if (m_iCurPage < 0)
		{

			m_iCurPage = m_iTotalPage;
		}

		ChangePage(m_iCurPage);
	}

	/// <summary>
	/// 페이지 전환. 이후
	/// </summary>
	public void ChangePageNext()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);	// 사운드

		// Going forward may enter the extend pages up to m_iMaxPage_Over, then wraps to 0.
		++m_iCurPage;
		if (m_iCurPage > m_iMaxPage_Over)
		{
			m_iCurPage = 0;
		}

		ChangePage(m_iCurPage);
	}

	/// <summary>
	/// 페이지변경을 할려고 하는데 문제가 있으면 확장옵션이 표시 됨
	/// </summary>
	/// <returns>NONE:확장옵션이 아님</returns>
	public eEXTEND_TYPE GetExtendType()
	{
		// The page just after the last owned page shows the extend offer: UPGRADE while still
		// within the slot maximum, otherwise MAX_UPGRADE. Any page further on is NO_UPGRADE.
		if (m_iCurPage > m_iTotalPage)
		{
			if (m_iCurPage == m_iTotalPage + 1)
			{
				// 확장 보상 버튼
				if (m_iCurPage <= m_iMaxPage)
				{
					return eEXTEND_TYPE.UPGRADE;
				}
				else
				{
					return eEXTEND_TYPE.MAX_UPGRADE;
				}
			}
			else
			{
				// 지급량이 없어 리턴 화면 없는 경우
				return eEXTEND_TYPE.NO_UPGRADE;
			}
		}

		return eEXTEND_TYPE.NONE;
	}

	/// <summary>
	/// 이전페이지가 가능한지의 여부.
	/// 옵션창 제외
	/// </summary>
	public bool IsEnablePrev
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 다음페이지가 가능한지의 여부.
	/// 옵션창 제외
	/// </summary>
	public bool IsEnableNext
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 선택 된 펄 리프레시
	/// </summary>
	private void Reflash_SelectedItem()
	{
		// The selection is held by reference, because sorting moves indices. If the held entry is
		// no longer in the list, the old index is kept.
		if (m_SelectedPearlItemInfo == null)
		{
			m_iSelectedIndex = -1;
			return;
		}

		// 선택된 아이템들 리프레시
		for (int i = 0; i < m_listPearlsocketItems.Count; ++i)
		{
			if (m_SelectedPearlItemInfo == m_listPearlsocketItems[i])
			{
				m_iSelectedIndex = i;
				break;
			}
		}
	}

	/// <summary>
	/// 펄 리스트 선택 해제
	/// </summary>
	public void UnSelectedItem()
	{
		m_SelectedPearlItemInfo = null;
		m_iSelectedIndex = -1;
		m_objSelectImage.SetActive(false);
	}

	/// <summary>
	/// 선택 되어있는 아이템의 이미지 변경
	/// </summary>
	public void ChangeSelectedMark()
	{
		if (m_iSelectedIndex < 0 || GetSelectedItemInfo() == null)
		{
			m_objSelectImage.SetActive(false);
			return;
		}

		// The selection frame is shown only when the selected entry is on the visible page.
		int index = m_iSelectedIndex / m_iMaxItem_Page;
		if (index == m_iCurPage)
		{
			// 보이는 화면에서 선택되어있는 아이템만 보이게 함
			m_objSelectImage.SetActive(true);
			int i = m_iSelectedIndex % m_iMaxItem_Page;
			int w = i % m_iWidthNum;		// 가로
			int h = i / m_iWidthNum;		// 세로
			float x = 19f * w - 9.5f * (m_iWidthNum - 1);
			float y = 20 * h;
			// This uses the same grid as Init, with y negated here. The small offsets nudge the
			// frame slightly against the button.
			m_objSelectImage.transform.localPosition = new Vector3(x - 0.05f, -y + 0.05f, m_fDepth + 0.05f);
		}
		else
		{
			m_objSelectImage.SetActive(false);
		}
	}

	/// <summary>
	/// 페이지 정보얻어옴
	/// </summary>
	/// <returns>현재페이지 / 전체페이지</returns>
	public string GetPageText()
	{
		// The total shown counts pages up to m_iMaxPage, so pages past it can display a current
		// number larger than the total.
		return string.Format("{0}/{1}", (m_iCurPage + 1), (m_iMaxPage + 1));
	}

	/// <summary>
	/// 표시될 총 아이템 개수 확인
	/// </summary>
	public int GetTotalItemCount()
	{
		return m_listPearlsocketItems.Count;
	}

	/// <summary>
	/// 선택된 아이템 확인
	/// </summary>
	public EquipSocketItemInfo GetSelectedItemInfo()
	{
		if (m_iSelectedIndex < 0)
			return null;

		if (m_iSelectedIndex >= m_listPearlsocketItems.Count)
			return null;

		return m_listPearlsocketItems[m_iSelectedIndex].m_PearlData;
	}

	public void SelectedItemForTutorial(int iIndex)
	{
		// Tutorial-driven selection is allowed only during the main pearl or help point tutorials.
		// Otherwise the call is ignored.
		if (PearlTutInfo.Instance.IsMainPearlTut() ||
			PearlTutInfo.Instance.IsHelpPointTut())
		{
			// 튜토리얼 중에만 선택 가능
		}
		else
		{
			if (D.L)
			{
				Debug.LogWarning("Skip. SelectedItemForTutorial()");
			}

			return;
		}

		SelectedItem(iIndex);
	}

	private void SelectedItem(int iIndex)
	{
		int selIndex = iIndex;
		// Selecting the already selected index does nothing, so the callbacks do not fire again.
		if (m_iSelectedIndex == iIndex)
			return;

		m_SelectedPearlItemInfo = null;
		if (selIndex < m_listPearlsocketItems.Count)
		{
			PearlItemInfo tempInfo = m_listPearlsocketItems[selIndex];
			if (tempInfo.m_PearlData != null)
			{
				if (m_eType == PEARL_LIST_TYPE.ALL_NO_SELECTED_EQUIP)
				{
					// 장착 된 펄은 선택하지 않음
					if (tempInfo.m_PearlData.m_nTargetItemUID != 0)
					{
						return;
					}
				}

				m_SelectedPearlItemInfo = tempInfo;
				m_iSelectedIndex = selIndex;

				// The first callback runs before the NEW flag is cleared, and the second runs
				// after. The NEW flag is cleared on both the list entry and the user's pearl data.
				m_delSelectChild(m_iSelectedIndex, tempInfo.m_PearlData);		// 상단 표시 갱신

				if (tempInfo.m_bNew)
				{
					// 선택되면 NEW 표시 삭제
					tempInfo.m_bNew = false;
					tempInfo.m_PearlData.m_bNew = false;

					int i = m_iSelectedIndex % m_iMaxItem_Page;
					m_btnPearls[i].SetNewMark(false);
				}

				m_delSelectChild2(m_iSelectedIndex, tempInfo);	// 강화등에 표시 갱신

				ChangeSelectedMark();	// 선택된 표시 이미지 갱신
			}
		}
	}

	/// <summary>
	/// 아이템 선택 작동 delegate
	/// </summary>
	private void DelegateSelect(int index, EquipSocketItemInfo data)
	{
		SelectedItem(index);
	}

	/// <summary>
	/// 아이템의 즐겨찾기가 변경된 경우 이에 대한 이펙트를 표시하기 위함.
	/// </summary>
	public void RefreshFavorite(EquipSocketItemInfo data)
	{
		// The selected pearl is matched by reference. Otherwise only the visible page is searched,
		// and the search stops at the end of the list.
		if (GetSelectedItemInfo() == data)
		{
			int iPage = m_iSelectedIndex / m_iMaxItem_Page;

			if (iPage == m_iCurPage)
			{
				int i = m_iSelectedIndex % m_iMaxItem_Page;
				m_btnPearls[i].PlayFavoriteEffect();
			}
		}
		else
		{
			int curIndex = m_iMaxItem_Page * m_iCurPage;

			// 현재 페이지에서 해당 아이템 찾기
			for (int i = 0; i < m_iMaxItem_Page; i++)
			{
				if (curIndex + i < m_listPearlsocketItems.Count)
				{
					PearlItemInfo info = m_listPearlsocketItems[curIndex + i];

					if (info.m_PearlData == data)
					{
						m_btnPearls[i].PlayFavoriteEffect();
						break;
					}
				}
				else
				{
					break;
				}
			}
		}
	}

	void Start()
	{

	}
	void Update()
	{

	}
}
