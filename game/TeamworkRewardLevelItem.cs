/*
 * One row of a chest reward list: it shows a level range, highlights the row when the user's level
 * is inside that range, and fills a fixed set of item slots with that range's rewards. Awake
 * creates one ItemInfoCommonUI per CommonItemInfoManager and hooks each slot's load callback.
 * RefreshUI then sets how many slots should load and resets the counter, so AllIconLoaded turns
 * true once the shown slots have all reported back. Tapping a reward opens an item detail popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamworkRewardLevelItem : MonoBehaviour {
    public UIButton m_btnBg;
    public SpriteText m_textLevel;
    public CommonItemInfoManager[] m_listItemInfoMgr;

    GuildTeamworkData.ChestRewardUserLevelData m_data = null;

    List<ItemInfoCommonUI> m_listItemInfo = new List<ItemInfoCommonUI>();

    // 리스트의 스프라이트 안쪽 스프라이트가 활성화된 채로 스크롤되는 문제를 해결하기 위한 리스트 컨테이너 핸들
    UIListItemContainer m_listContainer = null;

    // 아이템 로드된 이후 호출해 주기 위해 몇개의 아이템을 세고 있는지
    int m_iItemCount = 0;
    int m_iLoadIconCount = 0;

    // 아이템 로드 작업이 모두 완료되었는지.
    bool m_bAllIconLoaded = false;
    public bool AllIconLoaded { get { return m_bAllIconLoaded; } }

    // 내 레벨을 표시해주는 배경 색깔
    private static Color COLOR_MY_LEVEL = new Color(0f, 1f, 0.6392157f);  // R0 G255 B163

    void Awake()
    {
        // btnBg 의 EZ 트랜지션이 끝나면 리스트 컨테이너와 스크롤 리스트의 카메라를 갱신한다.
        foreach (EZTransitionList transitionList in m_btnBg.Transitions)
        {
            foreach (EZTransition transition in transitionList.list)
            {
                // Each transition end refreshes the cameras of the enclosing container and its
                // scroll list. The container is only looked up in Start, so a transition that ends
                // before then does nothing.
                transition.AddTransitionEndDelegate(delegate(EZTransition ez)
                {
                    if (m_listContainer != null)
                    {
                        m_listContainer.UpdateCamera();
                        m_listContainer.GetScrollList().UpdateCamera();
                    }
                });
            }
        }



        // 보상 아이템들 등록
        foreach (CommonItemInfoManager mngr in m_listItemInfoMgr)
        {
            ItemInfoCommonUI itemInfoUi = mngr.LoadCommonItemInfo();

            // Runs when a slot finishes loading. The test is for equality, so the flag is set only
            // by the callback that reaches the target; with 3 shown rewards, the third callback
            // sets it.
            itemInfoUi.m_delLoadAfter = delegate()
            {
                UnityUtil.ScanChildrenOfUIListItem(gameObject);

                m_iLoadIconCount++;
                if (m_iLoadIconCount == m_iItemCount)
                {
                    m_bAllIconLoaded = true;
                }
            };

            itemInfoUi.m_delOnSelect2 = DelegateItemSelect;

            m_listItemInfo.Add(itemInfoUi);
        }
    }

    // Use this for initialization
	void Start ()
    {
        m_listContainer = UnityUtil.GetComponentInParent<UIListItemContainer>(transform);
	}

    public void Init(GuildTeamworkData.ChestRewardUserLevelData data)
    {
        m_data = data;
        RefreshUI();
    }

    public void RefreshUI()
    {
        int nRewardCount = 0;
        if (m_data != null)
        {
            m_textLevel.Text = "Lv." + m_data.m_iMin + "~" + m_data.m_iMax;
            nRewardCount = m_data.m_listReward.Count;

            // 내 레벨일 경우
            int nMyLevel = UserInfo.Data.m_iLevel;
            // Both ends are inclusive, so for a range of 10~19, levels 10 and 19 are both
            // highlighted.
            if (m_data.m_iMin <= nMyLevel && nMyLevel <= m_data.m_iMax)
            {
                m_btnBg.Color = COLOR_MY_LEVEL;
            }
            else
            {
                m_btnBg.Color = Color.white;
            }
        }

        m_textLevel.SetCharacterSize(10f);
        m_textLevel.ResizeByLineCount(1);

        // 로드할 아이템 개수 설정
        m_iItemCount = Mathf.Min(nRewardCount, m_listItemInfo.Count);

        // With nothing to load no callback will arrive, so the flag must be set here, or the
        // owning panel's paging check would never pass.
        if (m_iItemCount > 0)
        {
            m_bAllIconLoaded = false;
        }
        else
        {
            m_bAllIconLoaded = true;
        }

        m_iLoadIconCount = 0;

        for (int i = 0; i < m_listItemInfo.Count; ++i)
        {
            ItemInfoCommonUI itemInfo = m_listItemInfo[i];

            // Slots past the reward count are hidden and cleared. m_data is non-null whenever this
            // branch runs, because nRewardCount stays 0 without data.
            if (i < nRewardCount)
            {
                FishingItem fishItem = m_data.m_listReward[i];

                itemInfo.gameObject.SetActive(true);
                itemInfo.CreateItemInfo(fishItem, true);
            }
            else
            {
                itemInfo.gameObject.SetActive(false);
                itemInfo.ResetNone();
            }
        }

        UnityUtil.ScanChildrenOfUIListItem(gameObject);
    }

    // Update is called once per frame
	void Update ()
    {
	
	}

    void OnClick()
    {
        if (D.L) Debug.Log("TeamworkRewardLevelItem.OnClick()");

        PluginManager.LockInputTimer(0.5f);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
    }

    void DelegateItemSelect(FishingItem itemSelected, int iGrade)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // 일반 아이템 툴팁
        PopupItemDetailCamera tooltip = PopupItemDetailCamera.Instantiate();
        tooltip.Show(itemSelected.m_strItemID, itemSelected.m_iCount, 0, string.Empty, Box.Shop);
        tooltip.SetCountTextForce(itemSelected.m_iCount);

        
    }

    /// <summary>
    /// Clears every slot. TeamworkRewardPanel calls this when the row is moved into its pool.
    /// </summary>
    public void CancelLoadIcon()
    {
        foreach (var itemInfo in m_listItemInfo)
        {
            itemInfo.ResetNone();
        }
    }
}
