/*
 * Pages through the guild teamwork chests in GuildInfo.Teamwork.ListRewardData. For the current
 * chest (m_iIndex) it shows the icon, name, page number and a scroll list of reward rows by level
 * range. Awake starts loading each distinct chest icon once; icons that arrive later are parented
 * under m_tmChestIconParent and activated only if they match the current chest. Rows are recycled:
 * before each page is built, every row is detached into m_tmPool and m_listPool, and pooled rows
 * are reused before new ones are created. OnLeft and OnRight refuse to page until every active row
 * reports its reward icons loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamworkRewardPanel : MonoBehaviour {
    public SpriteText m_textChestName;
    public UIScrollText m_sclTextDesc;
    public Transform m_tmChestIconParent;
    public SpriteText m_textPage;
    public SpriteText m_textReward;
    public UIScrollList m_sclList;

    public Transform m_tmPool;      // 비활성화된 아이템 리스트 아이템들을 보관한다. 캐싱 및 속도 개선을 위함

    int m_iIndex = 0;
    /// <summary>
    /// Detached reward rows waiting for reuse, in the order they were returned.
    /// </summary>
    List<IUIListObject> m_listPool;

    List<GameObject> m_listChestIcon;
    /// <summary>
    /// Maps an icon ID to its loaded object. A null value means loading has started but not
    /// finished, and the key check also stops the same icon from being requested twice.
    /// </summary>
    Dictionary<string, GameObject> m_dicChestIcon;

    void Awake()
    {
        m_iIndex = 0;
        m_sclTextDesc.Init();
        m_sclTextDesc.SetText("#GuildTeamwork_Reward_Desc");

        m_textReward.LocalizedText = "#GuildTeamwork_Reward_ByUserLevel";

        m_listPool = new List<IUIListObject>();

        m_listChestIcon = new List<GameObject>();
        m_dicChestIcon = new Dictionary<string, GameObject>();

        LoadChestIcons();
    }

    public void Init()
    {
        SetCurrentChestData();
    }

    void SetCurrentChestData()
    {
        if (GuildInfo.Teamwork.ListRewardData.Count == 0)
        {
            if (D.L) Debug.LogError("There's no teamwork chest reward data.");
            return;
        }

        // Out-of-range indices wrap to the first chest. OnRight relies on this: with 3 chests,
        // index 2 becomes 3 there and is reset to 0 here.
        if (m_iIndex < 0 || m_iIndex >= GuildInfo.Teamwork.ListRewardData.Count)
        {
            m_iIndex = 0;
        }
        
        GuildTeamworkData.ChestInfoData chestData = GuildInfo.Teamwork.ListRewardData[m_iIndex];

        SetIcon(chestData.m_strChestIcon);
        m_textChestName.LocalizedText = GuildTeamworkInfo.GetChestName(chestData.m_iChestLevel);
        m_textPage.Text = string.Format("{0}/{1}", (m_iIndex + 1), GuildInfo.Teamwork.ListRewardData.Count);
        SetRewardList(chestData);
    }

    void SetRewardList(GuildTeamworkData.ChestInfoData data)
    {
        // Empties the list first so rows from the previous chest do not pile up under the new one.
        ReturnListItems();

        foreach (GuildTeamworkData.ChestRewardUserLevelData rewardData in data.m_listLevelReward) 
        {
            IUIListObject newItem = null;
            TeamworkRewardLevelItem component = null;

            // Pooled rows are used before the prefab is loaded, so a page of N rows with P rows
            // pooled creates only N minus P new instances.
            if (m_listPool.Count > 0)
            {
                newItem = m_listPool[0];
                m_listPool.Remove(newItem);

                m_sclList.AddItem(newItem);
            }
            else
            {
                Object rewardlistItem = Resources.Load("UI/PopupPanel/TeamworkRewardLevelItem");
                newItem = m_sclList.CreateItem(rewardlistItem as GameObject);
            }

            component = newItem.gameObject.GetComponent<TeamworkRewardLevelItem>();
            component.Init(rewardData);
        }

        m_sclList.UpdateCamera();
    }

    void ReturnListItems()
    {
        int nCount = m_sclList.Count;

        // nCount is read before the loop because Count shrinks with each removal, and index 0 is
        // always taken because the remaining rows shift forward.
        for (int i = 0; i < nCount; ++i)
        {
            IUIListObject item = m_sclList.GetItem(0);
            m_sclList.RemoveItem(item, false);

            item.transform.parent = m_tmPool;

            m_listPool.Add(item);

            TeamworkRewardLevelItem itemHide = item.gameObject.GetComponent<TeamworkRewardLevelItem>();
            // Clears the row's reward slots before it waits in the pool.
            itemHide.CancelLoadIcon();
        }
    }

    void LoadChestIcons()
    {
        foreach (GuildTeamworkData.ChestInfoData chestInfoData in GuildInfo.Teamwork.ListRewardData)
        {
            if (m_dicChestIcon.ContainsKey(chestInfoData.m_strChestIcon) == false)
            {
                m_dicChestIcon.Add(chestInfoData.m_strChestIcon, null);

                // The callback may arrive after the user has changed pages, so it compares against
                // the chest that is current when it arrives, not when the load was requested.
                ItemLoader.LoadIcon(this, chestInfoData.m_strChestIcon, delegate(IconLoadResult result)
                {
                    if (result.go != null)
                    {
                        m_dicChestIcon[result.strID] = result.go;
                        m_listChestIcon.Add(result.go);

                        Transform tmChestIcon = result.go.transform;
                        tmChestIcon.parent = m_tmChestIconParent;
                        tmChestIcon.localPosition = new Vector3(0f, 0f, -1f);

                        if (GuildInfo.Teamwork.ListRewardData[m_iIndex].m_strChestIcon == result.strID)
                        {
                            result.go.SetActive(true);
                        }
                        else
                        {
                            result.go.SetActive(false);
                        }

                    }
                }, true);
            }
        }
    }

    // 로드된 리스트중에 특정 스트링을 가지고 있는 것만 Active 한다.
    void SetIcon(string strIcon)
    {
        foreach (GameObject go in m_listChestIcon)
        {
            go.SetActive(false);
        }

        // A null entry means the icon is still loading; the load callback will activate it if this
        // chest is still current then.
        if (m_dicChestIcon[strIcon] != null)
        {
            m_dicChestIcon[strIcon].SetActive(true);
        }
    }

    #region UI Event

    void OnLeft()
    {
        if (D.L) Debug.Log("OnLeft");

        // Refuses to change pages while any visible row is still loading its reward icons.
        if (IsAllListIconLoaded() == false)
        {
            return;
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Wraps from the first chest to the last; for example, index 0 with 4 chests becomes 3.
        if (m_iIndex <= 0 && GuildInfo.Teamwork.ListRewardData.Count >= 1)
        {
            m_iIndex = GuildInfo.Teamwork.ListRewardData.Count - 1;
        }
        else
        {
            m_iIndex--;
        }


        SetCurrentChestData();
    }

    void OnRight()
    {
        if (D.L) Debug.Log("OnRight");

        if (IsAllListIconLoaded() == false)
        {
            return;
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Stepping past the last chest leaves m_iIndex equal to Count, and SetCurrentChestData
        // then wraps it to 0.
        if (m_iIndex >= GuildInfo.Teamwork.ListRewardData.Count)
        {
            m_iIndex = 0;
        }
        else
        {
            m_iIndex++;
        }

        SetCurrentChestData();
    }


    void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strTooltip = Localization.Get("#GuildTeamwork_Reward_Tooltip");
        GParticleCamera.ShowToolTip(strTooltip, transform, TextAnchor.MiddleRight);
    }

    #endregion UI Event

    bool IsAllListIconLoaded()
    {
        // 리스트 아이템들. 로드 작업 완료여부 확인
        int nCount = m_sclList.Count;

        for (int i = 0; i < nCount; ++i)
        {
            IUIListObject item = m_sclList.GetItem(i);
            TeamworkRewardLevelItem itemHide = item.gameObject.GetComponent<TeamworkRewardLevelItem>();

            // Rows inactive in the hierarchy are skipped, so their load state cannot block paging.
            if (itemHide.gameObject.activeInHierarchy == true)
            {
                if (itemHide.AllIconLoaded == false)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Opens an item detail popup for the chosen reward, forcing its count text to the reward
    /// count.
    /// </summary>
    void DelegateItemSelect(FishingItem itemSelected, int iGrade)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // 일반 아이템 툴팁
        PopupItemDetailCamera tooltip = PopupItemDetailCamera.Instantiate();
        tooltip.Show(itemSelected.m_strItemID, itemSelected.m_iCount, 0, string.Empty, Box.Shop);
        tooltip.SetCountTextForce(itemSelected.m_iCount);
    }

}
