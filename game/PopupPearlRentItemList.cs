/*
 * Pages the friend main-pearl list over a fixed grid of PopupPearlRentItem slots. Init creates the
 * slots and an equipped tag, copies UserInfo.ListFriendMainPearl, sorts it and shows the current
 * page. Overall index 0 is the add-friend button, so list entry k sits at overall index k + 1.
 * ChangePage maps each slot to that index and puts the tag on the entry equal to
 * UserInfo.SelectedFriendMainPearl. Slot events go up through m_delSelectChild or leave for the
 * main scene, and SetToGlobal writes the sorted list back to UserInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPearlRentItemList : MonoBehaviour
{
    public delegate void DelegateSelectChild(FriendMainPearlData data);

    public DelegateSelectChild m_delSelectChild = (data) => { };

    int m_iCurPage;
    int m_iTotalPage;
    int m_iMaxPage;
    /// <summary>
    /// The upper bound for ChangePageNext and IsEnableNext; RefreshData sets it equal to
    /// m_iTotalPage.
    /// </summary>
    int m_iMaxPage_Over;

    int m_iMaxItem_Page;
    int m_iWidthNum;
    int m_iHeightNum;
    int m_iStarGradeMaterial;
    float m_fDepth;

    // MainPearl List
	List<FriendMainPearlData> m_listFriendMainPearls = null;
	CommonTag m_tag;
	Transform m_tmTag;
	PopupPearlRentItem[] m_btnPearls;
	public PopupPearlRentItem[] ArrFriendRentItem { get { return m_btnPearls; } }

    #region Init/Refresh/ChangePage
    /// <summary>
    /// Slots are laid out in rows of iWidthNum, 48 units apart and centred on x = 0, with each row
    /// 20 units lower. With width 2, slot 0 is at (-24, 0), slot 1 at (24, 0) and slot 2 at (-24,
    /// -20).
    /// </summary>
    public void Init(int iWidthNum,int iHeightNum)
    {
        m_iCurPage = 0;
        m_iTotalPage = 0;
        m_iMaxPage = 0;
        m_iMaxPage_Over = 0;

        m_iWidthNum = iWidthNum;
        m_iHeightNum = iHeightNum;
        m_iMaxItem_Page = m_iWidthNum * m_iHeightNum;

        m_btnPearls = new PopupPearlRentItem[m_iMaxItem_Page];
        Object obj = Resources.Load("UI/PopupPanel/PopupPearlRentItem");
        for(int i=0; i<m_iMaxItem_Page; i++)
        {
            GameObject go = Instantiate(obj) as GameObject;
            // Names are 1-based and two digits wide, for example 01_PopupPearlRentItem.
            go.name = string.Format("{0:00}_{1}", i + 1, "PopupPearlRentItem");

            int height = i / m_iWidthNum;
            int width = i % m_iWidthNum;
            float pos_x = 48f * width - 48f * (m_iWidthNum - 1) / 2f;
            float pos_y = -20f * height;

            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(pos_x, pos_y, 0);

            m_btnPearls[i] = go.GetComponent<PopupPearlRentItem>();
            m_btnPearls[i].m_delShowPearlInfo = DelegateShowPearlInfo;
			m_btnPearls[i].m_delAddFriend = DelegateAddFriend;
        }

		// The tag is created only once, at 0.9 scale, and moved between pages.
		if (m_tmTag == null)
		{
			obj = Resources.Load("UI/Common/CommonTag");
			m_tmTag = (Instantiate(obj) as GameObject).transform;
			m_tmTag.parent = transform;
			m_tmTag.localPosition = Vector3.zero;
			m_tmTag.localScale = Vector3.one * 0.9f;
			m_tag = m_tmTag.GetComponent<CommonTag>();
			m_tag.Init(CommonTagStyle.Equipped);
		}

        // RefreshData must fill the list before ChangeSort sorts it.
        RefreshData();
        
		ChangeSort(UserInfo.PearlSortOption.m_eSortTypeRent,
			UserInfo.PearlSortOption.m_eOrderTypeRent,
			UserInfo.PearlSortOption.m_bAutoEquip);

        Refresh_CurrentPage();
    }
    #endregion

    //--------------------------------------------------------------------------------------------
    //	Unity Events
    //--------------------------------------------------------------------------------------------
	void Awake()
	{
		// Makes sure a list exists before Init; RefreshData also creates one if it is missing.
		if (m_listFriendMainPearls == null)
		{
			m_listFriendMainPearls = new List<FriendMainPearlData>();
		}
	}

    void Start()
    {
    }

    void Update()
    {
    }

    #region refresh
    public void RefreshData()
    {
        // 대표펄 정리
        // <주인, 펄> 리스트 정리
		// FriendInfo를 저장하지 않음. 존재 여부 확인하기 위해서다.

		if (m_listFriendMainPearls != null)
		{
			m_listFriendMainPearls.Clear();
		}
		else
		{
			m_listFriendMainPearls = new List<FriendMainPearlData>();
		}
		m_listFriendMainPearls.AddRange(UserInfo.ListFriendMainPearl);

		// Page 리스트 작업하기 전에
        // 100개 꽉차면 obj 추가되니까 미리 작업!
		int iTmpCnt = m_listFriendMainPearls.Count;
		if (iTmpCnt < 101)
		{
			iTmpCnt++;
		}

        // 페이지 설정.
		m_iTotalPage = iTmpCnt / m_iMaxItem_Page;
		if (m_iTotalPage > 0 && (iTmpCnt % m_iMaxItem_Page) == 0)
		{
            --m_iTotalPage;
		}
        m_iMaxPage = m_iTotalPage;

		// 페이지 연장을 막아뒀다가, 나중에 풀어쓸 수 있게.
		m_iMaxPage_Over = m_iTotalPage;
    }

    public void ChangeSort(eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort)
    {
        // The comparer reads its key and direction from UserInfo.PearlSortOption.
        m_listFriendMainPearls.Sort(DelegateSortFriendMainPearl);

        Refresh_CurrentPage();
    }

    public void Refresh_CurrentPage()
    {
        ChangePage(m_iCurPage);
    }

    public void ChangePage(int iPageNum)
    {
        // 계산
        int c = m_iMaxItem_Page * iPageNum;
		// The tag is hidden first and only shown again if the selected pearl is on this page.
		m_tmTag.gameObject.SetActive(false);

        for (int i = 0; i < m_iMaxItem_Page; i++)
        {
            // Add 버튼
			if (c + i == 0)
			{
				m_btnPearls[i].ShowAddFriend();
			}
			// MainPearl 정리
			else if (c + i <= m_listFriendMainPearls.Count)
			{
				FriendMainPearlData data = m_listFriendMainPearls[c + i - 1];
				m_btnPearls[i].Show(data);

				// 현재 선택 펄이면...
				if(data == UserInfo.SelectedFriendMainPearl)
				{
					m_tmTag.gameObject.SetActive(true);
					Vector3 vec3 = m_btnPearls[i].transform.localPosition;
					// Moves the tag 17 left, 3 up and 75 lower on z relative to the slot.
					vec3.x -= 17f;
					vec3.y += 3f;
					vec3.z -= 75f;
					m_tmTag.localPosition = vec3;
				}
			}
            else
            {
                m_btnPearls[i].Show(null);
            }
        }
    }
    #endregion

    #region Change Page Prev/Next
    public void ChangePagePre()
    {
		// Both directions play the press sound even when the move is refused at the first or last
		// page.
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (m_iCurPage < 1)
            return;

        m_iCurPage--;

        ChangePage(m_iCurPage);
    }

    public void ChangePageNext()
    {
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        if (m_iCurPage + 1 > m_iMaxPage_Over)
            return;

        m_iCurPage++;

        ChangePage(m_iCurPage);
    }

    public string GetPageText()
    {
        // Shown 1-based: current page 0 with last index 1 reads 1/2.
        return string.Format("{0}/{1}", m_iCurPage + 1, m_iMaxPage + 1);
    }


	public bool IsEnablePrev
	{ get { return m_iCurPage >= 1; } }

	public bool IsEnableNext
	{ get { return m_iCurPage < m_iMaxPage_Over; } }
    #endregion

	public void SetToGlobal()
	{
		// 정렬 유지하려고..
		UserInfo.ListFriendMainPearl = m_listFriendMainPearls;
	}

	public void DelegateShowPearlInfo(FriendMainPearlData data)
	{
        if (D.L) Debug.Log("DelegateShowPearlInfo " + data.m_nUserUID);
		m_delSelectChild(data);
	}

	public void DelegateAddFriend()
	{
        if (D.L) Debug.Log("DelegateAddFriend");

		// 스타트 버튼에서 바로 프랜즈로 가기 설정.
        MainTitleInfo.m_bOpenFriendList = true;
        LoadingCamera.BringIn(false);
        UnityScene.GoMain();
    }
    
	/// <summary>
	/// 펄 등록,미등록/친구 권한 순서해서 -> 정렬옵션.
	/// </summary>
	public static int DelegateSortFriendMainPearl(FriendMainPearlData mainPearl1,
		FriendMainPearlData mainPearl2)
	{
		// 등록된 펄이 앞으로
		if (mainPearl1.m_nSocketItemUID == 0L && mainPearl2.m_nSocketItemUID != 0L)
		{
			// Registered pearls (non-zero socket UID) sort before unregistered ones, and then
			// unused ones before used ones.
			return 1;
		}
		else if (mainPearl1.m_nSocketItemUID != 0L && mainPearl2.m_nSocketItemUID == 0L)
		{
			return -1;
		}

		// 사용중은 뒤로
		if (mainPearl1.m_bUsed == true && mainPearl2.m_bUsed == false)
		{
			return 1;
		}
		else if (mainPearl1.m_bUsed == false && mainPearl2.m_bUsed == true)
		{
			return -1;
		}

		EquipSocketItemInfo item1Data = mainPearl1.m_socketData;
		EquipSocketItemInfo item2Data = mainPearl2.m_socketData;

		FriendV4Info item1Friend = UserInfo.FindFriendInGameByUserUID(mainPearl1.m_nUserUID);
		FriendV4Info item2Friend = UserInfo.FindFriendInGameByUserUID(mainPearl2.m_nUserUID);

		// In ASCENDING, item1 with the smaller value returns 1, so larger values come first; for
		// example, grades 3 and 5 put the grade-5 pearl first. The other direction flips the
		// signs. PEARL_GRADE compares grade then order, any other sort type compares order then
		// grade, and friend level breaks the remaining tie.
		if (UserInfo.PearlSortOption.m_eOrderTypeRent == eORDER_TYPE.ASCENDING)
		{
			if (UserInfo.PearlSortOption.m_eSortTypeRent == eSORT_TYPE.PEARL_GRADE)
			{
				if (item1Data.m_iGrade < item2Data.m_iGrade)
				{
					return 1;
				}
				else if (item1Data.m_iGrade > item2Data.m_iGrade)
				{
					return -1;
				}

				if (item1Data.m_iOrder < item2Data.m_iOrder)
				{
					return 1;
				}
				else if (item1Data.m_iOrder > item2Data.m_iOrder)
				{
					return -1;
				}
			}
			else
			{
				if (item1Data.m_iOrder < item2Data.m_iOrder)
				{
					return 1;
				}
				else if (item1Data.m_iOrder > item2Data.m_iOrder)
				{
					return -1;
				}

				if (item1Data.m_iGrade < item2Data.m_iGrade)
				{
					return 1;
				}
				else if (item1Data.m_iGrade > item2Data.m_iGrade)
				{
					return -1;
				}
			}

			if (item1Friend.level < item2Friend.level)
			{
				return 1;
			}
			else if (item1Friend.level > item2Friend.level)
			{
				return -1;
			}
		}
		else
		{
			if (UserInfo.PearlSortOption.m_eSortTypeRent == eSORT_TYPE.PEARL_GRADE)
			{
				if (item1Data.m_iGrade < item2Data.m_iGrade)
				{
					return -1;
				}
				else if (item1Data.m_iGrade > item2Data.m_iGrade)
				{
					return 1;
				}

				if (item1Data.m_iOrder < item2Data.m_iOrder)
				{
					return -1;
				}
				else if (item1Data.m_iOrder > item2Data.m_iOrder)
				{
					return 1;
				}
			}
			else
			{
				if (item1Data.m_iOrder < item2Data.m_iOrder)
				{
					return -1;
				}
				else if (item1Data.m_iOrder > item2Data.m_iOrder)
				{
					return 1;
				}

				if (item1Data.m_iGrade < item2Data.m_iGrade)
				{
					return -1;
				}
				else if (item1Data.m_iGrade > item2Data.m_iGrade)
				{
					return 1;
				}
			}

			if (item1Friend.level < item2Friend.level)
			{
				return -1;
			}
			else if (item1Friend.level > item2Friend.level)
			{
				return 1;
			}
		}

        // 레벨이 같다면 아디순으로 가자!
        return string.Compare(item1Friend.display_name, item2Friend.display_name);
    }
}
