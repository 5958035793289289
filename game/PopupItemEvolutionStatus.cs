using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Works out and caches the display values for evolving one item. Rates are kept in basis points
/// (10000 = 100%) and shown as percent with one decimal.
/// </summary>
public class PopupItemEvolutionStatus
{
	// Source Item Data.
	private ShopItemData m_data;

	// Evolution info.
	private EvolutionInfo m_evoInfoData;
	private int m_iEvoFailBonus;

	// Target item data.
	private ShopItemData m_targetData;

	// Selected materials.
	private List<ShopItemData> m_listMaterials;

	// Base evolution rate.
	private float m_fEvoRateItem = 0f;

	// Drug evolution rate.
	private float m_fEvoRateDrug = 0;

	// Evolution rate with Drugs.
	private float m_fEvoRateWithDrug = 0;

	// Selected drug tab index.
	private int m_iSelectedDrug;

	// Drug count selected current tab.
	private int m_iDrugTab;

	// Maximum usage count limit of Premium Drug.
	private int m_iMaxDrugPremium = 0;

	// Maximum usage count limit of Basic Drug.
	private int m_iMaxDrugNormal = 0;

	// Drug count selected on Premium tab.
	private int m_iSelectedDrugPremium;

	// Drug count selected on Normal tab.
	private int m_iSelectedDrugNormal;



	// Return strings.

	private string m_strItemName;
	private Color m_colorItem;

	private string m_strEvoGradeOld;
	private string m_strEvoGradeNew;

	private int m_iOldDamage;
	private int m_iNewDamage;
	private int m_iEvoMaxDamage;

	private string m_strEvoRateItem;
	private string m_strEvoRateDrug;
	private string m_strEvoRateWithDrug;


	public PopupItemEvolutionStatus(ShopItemData data)
	{
		if (data == null)
		{
			if (D.L) { Debug.LogError("PopupItemEvolutionStatus() - data is null.");	}
			// Returning early leaves every field null, so RefreshValues and the rate getters must
			// not be called on this instance.
			return;
		}
		m_data = data;

		m_evoInfoData = GameData.GetEvolutionInfo(data.m_strItemID);
		m_targetData = ShopItemData.Create(m_evoInfoData.m_strEvoItemID);

		InitDrugValues();
		RefreshValues();
	}

	public void InitDrugValues()
	{
		ResetDrugTab();

		// -1 means "not chosen yet". GetSelectedDrugCount treats -1 as the maximum usable count.
		m_iSelectedDrug = -1;
		m_iSelectedDrugPremium = -1;
		m_iSelectedDrugNormal = -1;
	}
	private void ResetDrugTab()
	{
		// Select drug tab. Premium or Normal.
		if (0 == UserInfo.Data.m_iEvoDrugPremium && 0 < UserInfo.Data.m_iEvoDrugNormal)
		{
			// Switches to the Normal tab only when no Premium drug is owned and some Normal drug
			// is. Otherwise the Premium tab (0) is chosen.
			m_iDrugTab = 1;
		}
		else
		{
			m_iDrugTab = 0;
		}
	}

	public void RefreshValues()
	{
		// Rates go first, because the drug limits worked out in CalcEvoRateItem feed the drug
		// count used by CalcEvoRateDrug.
		CalcEvoRate();

		// Item name.
		m_strItemName = GameData.LocalizationRodFullName(
						m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_strRodOption, 0);

		// Item color.
		m_colorItem = ShopInfo.GetGradeColor(m_data.m_iGrade);

		// Evolution grade.
		if (0 == m_data.m_iEvoGrade)
		{
			m_strEvoGradeOld = "#Evolution_NoGrade";
			m_strEvoGradeNew = Localization.Get("#Evolution_GradeNotice_02", 1, 10);
		}
		else
		{
			m_strEvoGradeOld = Localization.Get("#Evolution_GradeNotice_01", m_data.m_iEvoGrade);
			m_strEvoGradeNew = Localization.Get("#Evolution_GradeNotice_02", m_data.m_iEvoGrade, 10);
		}

		// Damage.
		m_iOldDamage = GameData.GetEvolutionTotalDamage(
			m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_iEvoGrade);

		// An item with no evolution grade is compared at grade 1, the same grade the "new" label
		// shows.
		int iTargetEvoGrade = 1;

		if (0 != m_data.m_iEvoGrade)
		{
			iTargetEvoGrade = m_data.m_iEvoGrade;
		}
		m_iNewDamage = GameData.GetEvolutionTotalDamage(
			m_targetData.m_strItemID, m_targetData.m_iUpgrade, iTargetEvoGrade);

		// Maximum damage.
		m_iEvoMaxDamage = GameData.GetEvolutionTotalDamage(
			m_targetData.m_strItemID, 10, iTargetEvoGrade);
	}

	private void CalcEvoRate()
	{
		// Calc evo rates.
		CalcEvoRateItem();
		CalcEvoRateDrug();
		CalcEvoRateTotal();
	}

	private void CalcEvoRateItem()
	{
		// Base rate.
		int iRate = m_evoInfoData.m_iSuccessRate;

		// Fail bonus.
		m_iEvoFailBonus = GameData.GetEvolutionFailBonus(m_data.m_iFailCount);

		// Materials upgrade and option.
		if (null != m_listMaterials)
		{
			foreach (ShopItemData data in m_listMaterials)
			{
				iRate += GameData.GetUpgradeBonusRate(data.m_iUpgrade, data.m_strRodOption);
			}
		}

		iRate += m_iEvoFailBonus;

		// The rate is clamped at 100%. For example, 9500 base plus 800 bonus gives 10000, shown as
		// "100.0%".
		if (10000 < iRate)
		{
			iRate = 10000;
		}

		m_fEvoRateItem = iRate / 100.0f;
		m_strEvoRateItem = string.Format("{0:0.0}%", m_fEvoRateItem);

		// Drugs may only fill the gap up to 100%, and never more than 50%. For example, 7000 gives
		// a gap of 3000; at 400 per drug that is ceil(7.5) = 8 drugs.
		int iDrugRate = 10000 - iRate;

		if (5000 < iDrugRate)
		{
			iDrugRate = 5000;
		}


		float f = (float)iDrugRate / m_data.m_iEvoDrugRatePremium;
		float f2 = (float)iDrugRate / m_data.m_iEvoDrugRateNormal;
		
		// A drug rate of 0 makes the division infinite. The limit then becomes 0 instead of
		// overflowing CeilToInt.
		if (float.IsInfinity(f))
		{
			f = 0;
		}
		if (float.IsInfinity(f2))
		{
			f2 = 0;
		}
		m_iMaxDrugPremium = Mathf.CeilToInt(f);
		m_iMaxDrugNormal= Mathf.CeilToInt(f2);
	}

	private void CalcEvoRateDrug()
	{
		int iUseDrugCount = GetSelectedDrugCount();

		// Each drug rate.
		int iDrugRate = 0;
		// Maximum limit. 50%
		int iMaxDrugRate = 50;
		// Any tab other than 0, including -1, uses the Normal rate. With -1 the count is 0, so the
		// result is 0%.
		if (0 == m_iSelectedDrug)
		{
			iDrugRate = m_data.m_iEvoDrugRatePremium;
		}
		else
		{
			iDrugRate = m_data.m_iEvoDrugRateNormal;
		}

		// Basis points per drug times count, turned into a percent. For example, 250 × 3 / 100 =
		// 7.5%.
		m_fEvoRateDrug = iDrugRate * iUseDrugCount / 100.0f;

		if (m_fEvoRateDrug > iMaxDrugRate)
		{
			m_fEvoRateDrug = iMaxDrugRate;
		}

		// Truncate to one decimal place.
		m_fEvoRateDrug = Mathf.Floor(m_fEvoRateDrug * 10);
		m_fEvoRateDrug = (m_fEvoRateDrug / 10.0f);

		m_strEvoRateDrug = string.Format("{0:0.0}%", m_fEvoRateDrug);
	}

	private void CalcEvoRateTotal()
	{
		// The sum is not clamped. The item rate is limited to 100 and the drug rate to 50, but the
		// two are only bounded by the drug count limit.
		m_fEvoRateWithDrug = m_fEvoRateItem + m_fEvoRateDrug;
		m_strEvoRateWithDrug = string.Format("{0:0.0}%", m_fEvoRateWithDrug);
	}

	/// <summary>
	/// Return the item data before evolution.
	/// </summary>
	/// <returns>Item data</returns>
	public ShopItemData GetItemData()
	{
		return m_data;
	}

	/// <summary>
	/// Get Source item grade.
	/// </summary>
	public int GetItemGradeOld()
	{
		if (m_data != null)
		{
			return m_data.m_iGrade;
		}

		if (D.L) { Debug.LogError("GetItemGradeOld() - m_data is null."); }

		// Falls back to 1 when there is no source item, so callers still get a usable grade.
		return 1;
	}

	/// <summary>
	/// Get required material count for evolution.
	/// </summary>
	public int GetRequiredMaterialCount()
	{
		if (m_evoInfoData != null)
		{
			return m_evoInfoData.m_iMaterialCount;
		}

		if (D.L) { Debug.LogError("GetRequiredMaterialCount() - m_evoInfoData is null."); }

		return 5;
	}

	public int GetEvolutionGold()
	{
		if (m_evoInfoData != null)
		{
			return m_evoInfoData.m_iGold;
		}

		if (D.L) { Debug.LogError("GetEvolutionGold() - m_evoInfoData is null."); }

		return 0;
	}

	public string GetItemName()
	{
		return m_strItemName;
	}
	public Color GetItemColor()
	{
		return m_colorItem;
	}
	public string GetEvoGradeOld()
	{
		return m_strEvoGradeOld;
	}
	public string GetEvoGradeNew()
	{
		return m_strEvoGradeNew;
	}
	public int GetOldDamage()
	{
		return m_iOldDamage;
	}
	public int GetNewDamage()
	{
		return m_iNewDamage;
	}
	public int GetEvoMaxDamage()
	{
		return m_iEvoMaxDamage;
	}
	public string GetEvoRateItem()
	{
		return m_strEvoRateItem;
	}
	public string GetEvoRateDrug()
	{
		return m_strEvoRateDrug;
	}
	public string GetEvoRateWithDrug()
	{
		return m_strEvoRateWithDrug;
	}

	public float EvoRateItem
	{
		get { return m_fEvoRateItem; }
	}

	/// <summary>
	/// Evolution rate.
	/// </summary>
	public float EvoRate
	{
		get { return m_fEvoRateWithDrug; }
	}

	public void SetMaterials(List<ShopItemData> list)
	{
		m_listMaterials = list;

		// Materials change only the item rate and the drug limits. The drug rate is not recomputed
		// here, so labels refresh on the next RefreshValues.
		CalcEvoRateItem();
		CalcEvoRateTotal();
	}

	/// <summary>
	/// Returns material list.
	/// </summary>
	public List<ShopItemData> GetMaterials()
	{
		return m_listMaterials;
	}

	/// <summary>
	/// Update drug info.
	/// </summary>
	/// <param name="tabIndex">CurrentSelectedTab. Premimun or Normal (0 or 1).</param>
	/// <param name="count">Count used</param>
	public void SetDrugs(int tabIndex, int count)
	{
		// The tab is stored even for an invalid index, and -1 is caught below.
		m_iDrugTab = m_iSelectedDrug = tabIndex;
		if (0 == m_iSelectedDrug)
		{
			m_iSelectedDrugPremium = count;
		}
		else if (1 == m_iSelectedDrug)
		{
			m_iSelectedDrugNormal = count;
		}
		else
		{
			if (D.L) { Debug.LogError("SetDrugs() - invalid index. tabIndex=" + tabIndex + ", count=" + count); }
		}

		// No drug used.
		if (0 == count)
		{
			m_iSelectedDrug = -1;
		}

		// Initialized. reset drug tab.
		if (-1 == m_iDrugTab)
		{
			ResetDrugTab();
		}

		// Recalc and refresh.
		RefreshValues();
	}

	/// <summary>
	/// Returns selected drug id.
	/// </summary>
	/// <returns>Drug id</returns>
	public string GetSelectedDrugID()
	{
		if (0 == m_iSelectedDrug)
		{
			return "Ie_7001_01";
		}
		else if (1 == m_iSelectedDrug)
		{
			return "Ie_7001_02";
		}

		return string.Empty;
	}

	/// <summary>
	/// Returns current selected drug tab.
	/// </summary>
	/// <returns>Drug tab index</returns>
	public int GetSelectedDrugTab()
	{
		return m_iDrugTab;
	}

	public int GetSelectedDrugCount()
	{
		return GetSelectedDrugCount(m_iSelectedDrug);
	}
	public int GetSelectedDrugCount(int drugTab)
	{
		int iUseCount = 0;
		int iLimitCount = GetMaxDrugCount(drugTab);
		if (0 == drugTab)
		{
			iUseCount = m_iSelectedDrugPremium;
		}
		else if (1 == drugTab)
		{	
			iUseCount = m_iSelectedDrugNormal;
		}
		else
		{
			return 0;
		}
		
		// An untouched tab (-1) defaults to using as many drugs as allowed.
		if (-1 == iUseCount)
		{
			return iLimitCount;
		}
		return iUseCount;
	}

	/// <summary>
	/// Returns maximum usage count of drug. much >= inventory count.
	/// </summary>
	/// <param name="drugTab">Tab index. 0=Premium,1=Normal</param>
	/// <returns></returns>
	public int GetMaxDrugCount(int drugTab)
	{
		int iLimitCount = 0;
		int iInventoryCount = 0;
		if (0 == drugTab)
		{
			iLimitCount = m_iMaxDrugPremium;
			iInventoryCount = UserInfo.Data.m_iEvoDrugPremium;
		}
		else if (1 == drugTab)
		{
			iLimitCount = m_iMaxDrugNormal;
			iInventoryCount = UserInfo.Data.m_iEvoDrugNormal;
		}
		else
		{
			if (D.L) { Debug.LogError("GetMaxDrugCount() - invalid index. drugTab=" + drugTab); }
			return 0;
		}

		// Need true maximum count.
		if (iLimitCount <= iInventoryCount)
		{
			return iLimitCount;
		}

		return iInventoryCount;
	}

	public bool CheckSelectedCount()
	{
		// Evolution may proceed only when exactly the required number of materials is chosen.
		if (null != m_listMaterials &&
			null != m_evoInfoData &&
			m_listMaterials.Count == m_evoInfoData.m_iMaterialCount)
		{
			return true;
		}

		return false;
	}

	public void SetItemInfo(ItemInfoCommonUI itemOld, ItemInfoCommonUI itemNew)
	{
		if (itemOld != null && m_data != null)
		{
			itemOld.CreateItemInfo(m_data.m_strItemID, m_data.m_iGrade, m_data.m_iUpgrade, false);

			if (0 == m_data.m_iUpgrade)
			{
				// UpdateInfo is skipped at 0, so "+0" is written directly.
				itemOld.m_textUpgradCount.Text = "+0";
			}
			else
			{
				itemOld.UpdateInfo(m_data.m_iUpgrade);
			}
		}

		if (itemNew != null && m_targetData != null)
		{
			itemNew.CreateItemInfo(
				m_targetData.m_strItemID,
				m_targetData.m_iGrade,
				m_targetData.m_iUpgrade,
				false);

			// The evolved item always starts at +0.
			itemNew.m_textUpgradCount.Text = "+0";
		}
	}

	/// <summary>
	/// Drug count를 기준으로 확률상승의 수치를 구한다.
	/// </summary>
	/// <param name="drugTab">Premium or Normal Index 0, 1</param>
	/// <param name="count">Use count</param>
	/// <returns>증가확률 수치 문자열. (format: +12.3%)</returns>
	public string GetRateWithDrugCount(int drugTab, int count)
	{
		string imageRate = "+0%";

		float f = 0;
		int eachRate = 0;
		if (drugTab < 0 || 1 < drugTab)
		{
			return imageRate;
		}

		// A count of 0 shows "+0%" instead of "+0.0%".
		if (0 == count)
		{
			return imageRate;
		}

		// Each drug rate.
		if (0 == drugTab)
		{
			eachRate = m_data.m_iEvoDrugRatePremium;
		}
		else
		{
			eachRate = m_data.m_iEvoDrugRateNormal;
		}

		int iMaxDrugRate = 50;
		f = eachRate * count / 100.0f;

		if (f > iMaxDrugRate)
		{
			f = iMaxDrugRate;
		}

		// Truncate to one decimal place.
		f = Mathf.Floor(f * 10);
		f = (f / 10.0f);

		imageRate = string.Format("+{0:0.0}%", f);

		return imageRate;
	}


	/// <summary>
	/// 진화확률을 구한다.
	/// </summary>
	/// <param name="data">대상장비</param>
	/// <param name="listMat">재료장비</param>
	/// <returns>확률</returns>
	public static float GetEvolutionRate(ShopItemData data, List<ShopItemData> listMat)
	{
		int iRate = GameData.GetEvolutionInfo(data.m_strItemID).m_iSuccessRate;

		if (null != listMat)
		{
			foreach (ShopItemData mat in listMat)
			{
				iRate += GameData.GetUpgradeBonusRate(mat.m_iUpgrade, mat.m_strRodOption);
			}
		}
		iRate += GameData.GetEvolutionFailBonus(data.m_iFailCount);
		// Integer division drops the last digit, so 8765 becomes 876 and then 87.6%. This
		// truncates in the same way as the instance display.
		iRate = iRate / 10;

		float f = iRate / 10.0f;
		// Clamped after the conversion. Unlike CalcEvoRateItem, no instance fields are used or
		// changed.
		if (f > 100.0f)
		{
			f = 100.0f;
		}
		return f;
	}
}
