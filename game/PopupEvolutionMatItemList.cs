/*
 * Shows a paged grid of buttons for choosing evolution materials. Init builds width×height button
 * slots once. SetItemData takes the user's other items that share the target's item ID, wraps them
 * in MatItemInfo entries, sorts them and shows one page at a time. A click reaches DelegateSelect
 * through each button's delegate and is checked against dim state and the required material count.
 * The item is then added to or removed from m_listShopItems, the evolution rate is recalculated
 * and m_delSelectChild2 is notified. Init must run before SetItemData, because paging and slot
 * updates use the button array and page size that Init creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupEvolutionMatItemList :  MonoBehaviour
{
    public delegate void DelegateSelectChild( int index, ShopItemData data );
    public DelegateSelectChild m_delSelectChild = ( int a, ShopItemData b ) => {};
	public delegate void DelegateSelectChild2( int index, ShopItemData matItemInfo, bool bSelect);
	public DelegateSelectChild2 m_delSelectChild2 = ( int a, ShopItemData b, bool c ) => {};
	
	public GameObject m_objSelectImage;
	
	/// <summary>
	/// Index into m_listMatItems, not into the visible slots; -1 means nothing is selected.
	/// </summary>
	int m_iSelectedIndex;
	int m_iCurPage;
	int m_iTotalPage;
	int m_iMaxPage;
    /// <summary>
    /// Last valid zero-based page index, used to limit next-page navigation; m_iMaxPage holds the
    /// same value but only feeds GetPageText.
    /// </summary>
    int m_iMaxPage_Over;
	int m_iMaxItem_Page;
    int m_iWidthNum;
    int m_iHeightNum;
    int m_iStarGradeMaterial;
    float m_fDepth;

    PEARL_LIST_TYPE m_eType;


    /// <summary>
    /// Materials currently chosen, kept in descending UID order by SortSelected; GetSelectedMatList
    /// returns this same list object.
    /// </summary>
    List<ShopItemData> m_listShopItems;

	List<MatItemInfo> m_listMatItems;
	
	/// <summary>
	/// Kept by reference so Reflash_SelectedItem can find the entry's new position after a sort.
	/// </summary>
	MatItemInfo m_SelectedMatItemInfo;
	
	PopupEvolutionMatItem [] m_btnMatItems;

    public List<MatItemInfo> ListDatas
    {
        get { return m_listMatItems; }
    }

    ShopItemData		m_data;
    EvolutionInfo   m_evoInfoData;
    float               m_fEvoRate;

	void Awake() 
	{   
		
	}
	
	/// <summary>
	/// Resets selection and paging, then instantiates one button per slot under this transform and
	/// routes each button's selection to DelegateSelect.
	/// </summary>
	public void Init( float fDepth, int iwidthnum, int iheightnum )
	{
		m_iSelectedIndex = -1;
		m_SelectedMatItemInfo = null;
		m_iCurPage = 0;
		m_iTotalPage = 0;
		m_iMaxPage = 0;
        m_iMaxPage_Over = 0;
        m_iWidthNum = iwidthnum;
        m_iHeightNum = iheightnum;
        m_fDepth = fDepth;
		m_iMaxItem_Page = m_iWidthNum * m_iHeightNum;

        m_btnMatItems = new PopupEvolutionMatItem[m_iMaxItem_Page];

		Object resource = Resources.Load("UI/PopupPanel/PopupEvolutionMatItem");
        
		for( int i = 0; i < m_iMaxItem_Page; i++ )
		{
			GameObject obj = Instantiate( resource ) as GameObject;
			obj.name = string.Format("{0:00}_{1}", (i + 1),"PopupEvolutionMatItem");

            // Slot i goes to column i % width and row i / width; with width 3, the columns sit at
            // x = -19, 0 and 19, centred on zero, and each row is 20 units lower.
            int iXcnt = i % m_iWidthNum;
            int iYcnt = i / m_iWidthNum;
			
			float fX = 19f * iXcnt - 9.5f * (m_iWidthNum - 1);
			float fY = -20 * iYcnt;
			
			obj.transform.parent = this.transform;
			obj.transform.localPosition = new Vector3(fX, fY, fDepth );
			
			m_btnMatItems[i] = obj.GetComponent<PopupEvolutionMatItem>();
			m_btnMatItems[i].m_delSelect = new PopupEvolutionMatItem.DelegateSelect( DelegateSelect );
			
			// Every slot starts empty until ChangePage fills it.
			m_btnMatItems[i].Init( i, null, false );
			
			if( m_iSelectedIndex == i && m_objSelectImage != null )
			{
				m_objSelectImage.SetActive( true );
				m_objSelectImage.transform.localPosition = new Vector3(fX, fY, fDepth );
			}
		}
	}
	
	/// <summary>
	/// idx is a slot index on the current page; values at or above the slot count return false.
	/// </summary>
	public bool IsExistData( int idx )
	{
		if( idx < m_btnMatItems.Length )
		{
			return m_btnMatItems[idx].IsExistData();
		}
		return false;
	}
	
	/// <summary>
	/// Rebuilds the candidate list, sorts it, redraws the current page and recalculates the rate,
	/// in that order; listSelected seeds the already-chosen materials.
	/// </summary>
	public void SetItemData( ShopItemData data, List<ShopItemData> listSelected = null )
	{
        m_data = data;
		m_evoInfoData = GameData.GetEvolutionInfo(m_data.m_strItemID);
		
		ReflashData(listSelected);
		Sort();
		Reflash_CurentPage();
        CalcEvoRate();
	}

    /// <summary>
    /// Rebuilds both lists; when m_data is null it returns after restoring the selection, leaving
    /// m_listMatItems null and the page counts unchanged.
    /// </summary>
    public void ReflashData(List<ShopItemData> listSelected = null)
    {
        if (null != m_listMatItems)
        {
            m_listMatItems.Clear();
            m_listMatItems = null;
        }
        if (null == m_listShopItems)
        {
            m_listShopItems = new List<ShopItemData>();
        }
        else
        {
            m_listShopItems.Clear();
        }
        if (null != listSelected)
        {
            foreach (ShopItemData itemData in listSelected)
            {
                m_listShopItems.Add(itemData);
            }
            SortSelected();
        }
        if (m_data == null)
        {
            return;
        }

        List<FishingItem> listItem = UserInfo.Instance.FindItemList(m_data.m_strItemID);
        m_listMatItems = new List<MatItemInfo>();

        foreach (FishingItem item in listItem)
        {
            // Skips the item being evolved so that it cannot be its own material.
            if (item.m_nItemUID == m_data.m_nItemUID)
            {
                continue;
            }

            MatItemInfo info = new MatItemInfo();

            ShopItemData itemData = null;
            // Reuses the already-selected ShopItemData object, so that the later
            // m_listShopItems.Remove in SelectedItem matches it by reference.
            if (m_listShopItems.Count > 0)
            {
                foreach (ShopItemData matItem in m_listShopItems)
                {
                    if (matItem.m_nItemUID == item.m_nItemUID)
                    {
                        itemData = matItem;
                        info.m_bSelected = true;
                        info.m_ItemData = itemData;
                        break;
                    }
                }
            }
            if (itemData == null)
            {
                itemData = ShopItemData.Create(item.m_strItemID);
                itemData.UpdateMyItem(item);
                info.m_ItemData = itemData;
            }
            
            // Equip is checked before lock, so an item that is both equipped and locked is dimmed
            // as EQUIP.
            if (UserInfo.Instance.IsEquip(item.m_nItemUID))
            {
                info.m_bDim = true;
                info.m_eDimType = MAT_DIM_TYPE.EQUIP;
            }
            else if (item.m_bLock)
            {
                info.m_bDim = true;
                info.m_eDimType = MAT_DIM_TYPE.LOCK;
            }
            else
            {
                info.m_bDim = false;
                info.m_eDimType = MAT_DIM_TYPE.NONE;
            }

            m_listMatItems.Add(info);
        }
        // Yields the last zero-based page index: with 12 slots, 24 items give 2, which the zero
        // remainder lowers to 1 (pages 0–1); 25 items give 2; 0 items give 0.
        m_iTotalPage = m_listMatItems.Count / m_iMaxItem_Page;

        if (m_iTotalPage > 0 && (m_listMatItems.Count % m_iMaxItem_Page == 0))
        {
            m_iTotalPage -= 1;
        }

        m_iMaxPage = m_iTotalPage;
        m_iMaxPage_Over = m_iTotalPage;
    }

    /// <summary>
    /// Orders entries with null item data last and selectable entries before dimmed ones; among
    /// dimmed entries equipped items come first; ties fall to UID in descending order. Afterwards
    /// the selected index is refreshed and the page redrawn.
    /// </summary>
    public void Sort()
    {
        m_listMatItems.Sort(
            delegate(MatItemInfo info1, MatItemInfo info2)
            {
                if (info1.m_ItemData == null && info2.m_ItemData != null)
                    return 1;
                if (info1.m_ItemData != null && info2.m_ItemData == null)
                    return -1;
                if (info1.m_ItemData == null && info2.m_ItemData == null)
                    return 0;


                if (info1.m_bDim == true && info2.m_bDim == false)
                    return 1;
                if (info1.m_bDim == false && info2.m_bDim == true)
                    return -1;

                if (info1.m_bDim == true && info2.m_bDim == true)
                {
                    if (UserInfo.Instance.IsEquip(info1.m_ItemData.m_nItemUID) == false &&
                        UserInfo.Instance.IsEquip(info2.m_ItemData.m_nItemUID) == true)
                        return 1;

                    if (UserInfo.Instance.IsEquip(info1.m_ItemData.m_nItemUID) == true &&
                        UserInfo.Instance.IsEquip(info2.m_ItemData.m_nItemUID) == false)
                        return -1;
                    
                }
                if (info1.m_ItemData.m_nItemUID > info2.m_ItemData.m_nItemUID)
                {
                    return -1;
                }
                else if (info1.m_ItemData.m_nItemUID < info2.m_ItemData.m_nItemUID)
                {
                    return 1;
                }
                return 0;
            }
            );

        Reflash_SelectedItem();
        Reflash_CurentPage();
    }

    /// <summary>
    /// Keeps the chosen materials in descending UID order, matching the tie-break used in Sort.
    /// </summary>
    void SortSelected()
    {
        m_listShopItems.Sort(
            delegate(ShopItemData item1, ShopItemData item2)
            {
                if (item1.m_nItemUID > item2.m_nItemUID)
                {
                    return -1;
                }
                else if (item1.m_nItemUID < item2.m_nItemUID)
                {
                    return 1;
                }
                return 0;
            }
            );
    }

    /// <summary>
    /// The rate is computed from the target and every chosen material, and is cached for
    /// GetEvoRate.
    /// </summary>
    void CalcEvoRate()
    {
        m_fEvoRate = PopupItemEvolutionStatus.GetEvolutionRate( m_data, m_listShopItems );

		if (D.L) { Debug.Log("CalcEvoRate" + m_fEvoRate); }
    }

    public float GetEvoRate()
    {
		if (D.L) { Debug.Log("GetEvoRate" + m_fEvoRate); }
        return m_fEvoRate;
    }

	public void Reflash_CurentPage()
	{
		ChangePage( m_iCurPage );
	}
		
	/// <summary>
	/// nRange is the list index of the page's first slot; page 2 with 12 slots starts at entry 24.
	/// Each slot receives its global list index, which DelegateSelect later uses to index
	/// m_listMatItems. Slots past the end of the list are cleared and undimmed.
	/// </summary>
	public void ChangePage( int iPageNum )
	{
		int nRange = m_iMaxItem_Page * iPageNum;
		
		for( int i = 0; i < m_iMaxItem_Page; i++ )
		{
			if( nRange + i < m_listMatItems.Count )
			{
				MatItemInfo info = m_listMatItems[nRange + i];
				
				m_btnMatItems[i].SetDim( info.m_bDim );
				m_btnMatItems[i].Init(nRange + i, info.m_ItemData, info.m_bSelected);
			}
			else
			{
                m_btnMatItems[i].SetDim(false);
                m_btnMatItems[i].Init(nRange + i, null, false);
			}
		}
		
		ChangeSelectedMark();
	}

	public void ChangePagePre()
	{
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // The click sound plays even when already on the first page.
        if (m_iCurPage < 1)
        {
            return;
        }
        m_iCurPage--;
        ChangePage(m_iCurPage);
	}
	
	public void ChangePageNext()
	{
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        // Stops at m_iMaxPage_Over, the last page that has entries.
        if ((m_iCurPage + 1) > m_iMaxPage_Over)
        {
            return;
        }
		m_iCurPage = (m_iCurPage + 1) ;
		ChangePage( m_iCurPage );
	}

    public bool IsEnablePrev
    {
        get { return m_iCurPage >= 1; }
    }

    public bool IsEnableNext
    {
        get { return m_iCurPage < m_iMaxPage_Over ; }
    }

	/// <summary>
	/// Matches by reference; if the entry is no longer present, m_iSelectedIndex keeps its previous
	/// value.
	/// </summary>
	void Reflash_SelectedItem()
	{
		if( m_SelectedMatItemInfo == null )
		{
			m_iSelectedIndex = -1;
			return;
		}
		for (int i = 0; i < m_listMatItems.Count; i++)
		{
			if( m_SelectedMatItemInfo == m_listMatItems[i])
			{
				m_iSelectedIndex = i;
				break;
			}
		}
	}
	
	public void UnSelectedItem()
	{
		m_SelectedMatItemInfo = null;
		m_iSelectedIndex = -1;
		
		m_objSelectImage.SetActive( false );
	}

	/// <summary>
	/// Shows the marker only when the selected entry lies on the current page. With 12 slots and
	/// width 3, index 14 is on page 1 at slot 2, which is column 2, row 0. The row offset is
	/// negated and the marker is nudged by 0.05 on each axis.
	/// </summary>
	public void ChangeSelectedMark()
	{
		if (m_iSelectedIndex < 0 || GetSelectedItemInfo() == null)
		{
			m_objSelectImage.SetActive(false);
		}
		else
		{
			int iCurrentSelectPage = m_iSelectedIndex / m_iMaxItem_Page;
			
			if (iCurrentSelectPage == m_iCurPage)
			{            
				m_objSelectImage.SetActive(true);
				
				int iPosCnt = m_iSelectedIndex % m_iMaxItem_Page;
		        int iXcnt = iPosCnt % m_iWidthNum;
                int iYcnt = iPosCnt / m_iWidthNum;
				
				float fX = 19f * iXcnt - 9.5f * (m_iWidthNum - 1);
				float fY = 20 * iYcnt;

				m_objSelectImage.transform.localPosition = new Vector3(fX - 0.05f, -fY + 0.05f, m_fDepth + 0.05f);
			}
			else
			{
				m_objSelectImage.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Converts both zero-based values to one-based text, e.g. "1/3".
	/// </summary>
	public string GetPageText()
	{
		return string.Format("{0}/{1}", (m_iCurPage + 1), (m_iMaxPage + 1));
	}
	
	public int GetTotalItemCount()
	{
		return m_listMatItems.Count;
	}

	public ShopItemData GetSelectedItemInfo()
	{
		if (m_iSelectedIndex < 0)
			return null;
		if (m_iSelectedIndex >= m_listMatItems.Count)
			return null;
		
		return m_listMatItems[m_iSelectedIndex].m_ItemData;
	}
	
	/// <summary>
	/// iIndex is the global list index. Selecting is refused with a notice popup once the chosen
	/// count reaches the required material count; deselecting removes the item by reference. Either
	/// way the rate is recalculated.
	/// </summary>
	void SelectedItem(int iIndex, bool bSelect, PopupEvolutionMatItem obj)
	{
        int iTotalIndex = iIndex;
		
		m_SelectedMatItemInfo = null;

        bool bSelectAble = true;
		if( iTotalIndex < m_listMatItems.Count  )
        {
            MatItemInfo info = m_listMatItems[iTotalIndex];
			
			if( info.m_ItemData != null )
			{
				if( info.m_bDim == false )
				{
			        if( bSelect == true )
			        {
						if (m_listShopItems.Count >= m_evoInfoData.m_iMaterialCount)
						{
							PopupCamera popup = PopupCamera.Instantiate();
	                        popup.m_textContents.LocalizedText = "#Evolution_MaterialAlreadyPopup";
	                        popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
	                        popup.m_buttonYes.LocalizedText = "#ButtonOK";
	                        popup.m_delegateCommand = delegate(PopupCamera a, bool b)
	                        {
	                            popup.Hide();
	                        };
	                        popup.Show();

							// Reverts the button's own selected state, because the click was
							// rejected.
							obj.SetSelected(false);
							bSelectAble = false;
						}
						else
						{
							info.m_bSelected = true;
							m_SelectedMatItemInfo = info;
							m_iSelectedIndex = iTotalIndex;
							m_listShopItems.Add(info.m_ItemData);
							SortSelected();
						}
						
			        }
			        else
			        {
						info.m_bSelected = false;
				        m_SelectedMatItemInfo = null;
			    		m_iSelectedIndex = -1;
						m_listShopItems.Remove(info.m_ItemData);
			        }
					CalcEvoRate();
				}
				else
				{
	                m_iSelectedIndex = -1;
				}
				
				// m_delSelectChild2 receives -1 as the index on a deselect, and is skipped
				// entirely when the selection was refused.
				if (bSelectAble == true)
                {
                    m_delSelectChild2(m_iSelectedIndex, info.m_ItemData, bSelect);
					ChangeSelectedMark();
    			}
			}
        }
	}
	
	/// <summary>
	/// index comes from the global list index that ChangePage passed to the slot. A dimmed entry
	/// shows the reason it cannot be used instead of being selected.
	/// </summary>
	void DelegateSelect(int index, ShopItemData data, bool bSelect, PopupEvolutionMatItem obj)
	{
        MatItemInfo info = m_listMatItems[index];

        if (info == null)
        {
            if (D.L) { Debug.LogError("DelegateSelect - Invalid MatItem Index. index=" + index); }
            return;
        }

        if (info.m_bDim == true )
		{
            ShowPopupSelectError(info.m_eDimType, data);
		}
		else
        {
           SelectedItem( index, bSelect, obj );
        }
	}

	public List<ShopItemData> GetSelectedMatList()
	{
		return m_listShopItems;
	}

    public int GetRequiredMaterialCount()
    {
        if (m_evoInfoData != null)
        {
            return m_evoInfoData.m_iMaterialCount;
        }

        return 0;
    }
	
	/// <summary>
	/// True only when the chosen count exactly equals the required count.
	/// </summary>
	public bool CheckSelectedCount()
	{
		if (m_listShopItems.Count == m_evoInfoData.m_iMaterialCount)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// The lock message wraps the item name in its grade colour and then resets to white;
    /// MAT_DIM_TYPE.NONE shows nothing.
    /// </summary>
    void ShowPopupSelectError(MAT_DIM_TYPE eType, ShopItemData data)
    {
        switch (eType)
        {
            case MAT_DIM_TYPE.EQUIP:
                PopupCamera.InstantiateSimple("#Evolution_MateralWearPopup");
                break;
            case MAT_DIM_TYPE.LOCK:
                PopupCamera.InstantiateSimple(Localization.Get("#Evolution_MaterialLockPopup", ShopInfo.GetGradeColorStr(data.m_iGrade) + data.m_strName + "[#ffffff]"));
                break;
        }
    }

    void Start() 
	{
		
	}
	
	void Update() 
	{
		
	}
}
