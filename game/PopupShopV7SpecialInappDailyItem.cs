/*
 * Shows one daily in-app package in a special package popup: its reward preview, its price on a
 * buy button, and either a description or remaining/received counts. Init stores the parent detail
 * view and data, instantiates the reward preview prefab and fills the texts. Buying goes through
 * the parent's Purchase; on completion the parent refreshes and the daily package end handler
 * runs. UpdateUI refetches the package by ID before drawing, so the latest copy replaces m_data.
 */
using System;
using UnityEngine;


public class PopupShopV7SpecialInappDailyItem : MonoBehaviour
{
	[Header("Top Layout")]
	public	Transform			m_tmLayoutTop;
	public	Transform			m_tmRewardBasePos;
	[Header("Bottom Layout")]
	public	Transform			m_tmLayoutBottom;
	public ShadowTextUI			m_InfoText;
	public UIButton				m_btnBuy;
	public SpriteText			m_textBuy;
	public ShadowTextUI			m_RemainText;
	public ShadowTextUI			m_ReceiveText;

	private PackageSpecialProductInfo			m_data					= null;
	private PopupShopV7SpecialInappDetail		m_parent				= null;

    public void	Init(PopupShopV7SpecialInappDetail parent, PackageSpecialProductInfo data)
    {
		m_parent		= parent;
		m_data			= data;

		m_textBuy.LocalizedText	= m_data.GetInAppPrice();
		m_btnBuy.scriptWithMethodToInvoke = this;

		CreateRewardItem(m_data);
		UpdateUI();
    }

	void CreateRewardItem(PackageSpecialProductInfo data)
	{
		if( data == null )
			return;

		// The reward preview comes from a Resources prefab; an instance without a
		// DailyRewardItemLarge component is destroyed and nothing is shown.
		UnityEngine.Object oPrefab	= Resources.Load("UI/PopupPanel/DailyRewardItemLarge");
        GameObject resourceObj		= Instantiate(oPrefab) as GameObject;
		
		DailyRewardItemLarge dailyRewardItem	= resourceObj.GetComponent<DailyRewardItemLarge>();
		if ( dailyRewardItem == null )
		{
			Destroy( resourceObj );
			return;
		}

		dailyRewardItem.transform.parent		= m_tmRewardBasePos;
		// Parented under the reward anchor at z = -1, which draws it in front of the anchor's
		// layer.
		TransformUtil.LocalPosition(dailyRewardItem.transform, 0f, 0f, -1f);
		dailyRewardItem.Init(data);
	}

	//-------------------------------
// button event
	void OnBuy()
	{
		if( m_parent != null && m_data != null )
		{
			// When the package cannot be bought the purchase is not attempted and a wait-fail
			// message is shown.
			if( m_data.m_bCanBuy )
				m_parent.Purchase( m_data.m_strID, m_data.GetInAppPrice(), ()=>
									{ 
					 					m_parent.ForceUpdateUI();
											SpecialPackageInfo.OnDailyPackagePurchaseEnd();
									});
			else
				PopupCamera.InstantiateSimple(Localization.Get("#BuyWaitFail"));
		}
	}

	// button event end

	//---------------
	public void ForceUpdateUI()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		// An ID missing from the package data leaves the previous display untouched.
		PackageSpecialProductInfo tempInfo	= PackageSpecialData.Find_PackageInfo(m_data.m_strID);
		if ( tempInfo == null )
			return;

		m_data	= tempInfo;

		if( m_data.m_bCanBuy )
		{
			string strBaseItem = string.Empty;
			string strLastItem = string.Empty;
			
			// One last-day item gives either the base-item-cash text or a three-value text using
			// the second base item (empty when there are fewer than two), the last item and its
			// count; two last-day items give a two-name text; other counts keep the previous text.
			if( m_data.m_listLast_ItemInfo.Count == 1)
			{
				if(m_data.CheckBaseItemCash())
				{
					strBaseItem = Localization.Get(m_data.m_listLast_ItemInfo[0].m_strItemID);
					m_InfoText.LocalizedText = Localization.Get("#PACKAGE_ITEM_DAILY_DAY15", strBaseItem);
				}
				else
				{
					if(m_data.m_listBase_ItemInfo.Count > 1)
					{
						strBaseItem = Localization.Get(m_data.m_listBase_ItemInfo[1].m_strItemID);
					}
					strLastItem = Localization.Get(m_data.m_listLast_ItemInfo[0].m_strItemID);
					m_InfoText.LocalizedText = Localization.Get("#PACKAGE_ITEM_DAILY_DAY15_3", strBaseItem, strLastItem, m_data.m_listLast_ItemInfo[0].m_iNumber);
				}
			}
			else if( m_data.m_listLast_ItemInfo.Count == 2)
			{
				strBaseItem = Localization.Get(m_data.m_listLast_ItemInfo[0].m_strItemID);
				strLastItem = Localization.Get(m_data.m_listLast_ItemInfo[1].m_strItemID);
				m_InfoText.LocalizedText = Localization.Get("#PACKAGE_ITEM_DAILY_DAY15_2", strBaseItem, strLastItem);
			}

			m_InfoText.gameObject.SetActive( true );
			m_RemainText.gameObject.SetActive( false );
			m_ReceiveText.gameObject.SetActive( false );

			m_btnBuy.controlIsEnabled	= true;
		}
		else
		{
			// Received count is the limit minus the left count, e.g. limit 15 with 10 left shows 5
			// received.
			int receiveCount = m_data.m_ilimit_count - m_data.m_iLeftount;
			m_RemainText.LocalizedText = Localization.Get("#REMAIN_COUNT", m_data.m_iLeftount);
			m_ReceiveText.LocalizedText = Localization.Get("#RECEIVE_COUNT", receiveCount);

			m_InfoText.gameObject.SetActive( false );
			m_RemainText.gameObject.SetActive( true );
			m_ReceiveText.gameObject.SetActive( true );

			m_btnBuy.controlIsEnabled	= false;
		}
	}
}
