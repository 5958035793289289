/*
 * Builds one row of a guild battle reward list from JSON reward data. GuildBattleRewardItemData
 * reads a rank and two item ID/count pairs. Init shows a rank icon for ranks 1 to 3 or the raw
 * rank text otherwise, fills the first item through the shared item-info UI, and shows an optional
 * second item as a small icon with colored amount text. Awake must run before Init, because Init
 * uses the item-info UI that Awake creates.
 */
using UnityEngine;


public class GuildBattleRewardItemData
{
	public string	m_strRank = null;
	public string   m_strItemID1 = null;
	public int		m_iItemCount1 = 0;
	public string   m_strItemID2 = null;
	public int		m_iItemCount2 = 0;

	/// <summary>
	/// A null json logs an error and leaves every field at its null or zero default.
	/// </summary>
	public GuildBattleRewardItemData (JSONObject json)
	{
		if (json == null) 
		{
			if(D.L) { Debug.LogError("GuildBattleRewardItemData(json) - json is null."); }
			return;
		}
	
		m_strRank      = json["rank"].safeStr;
		m_strItemID1   = json["id_1"].safeStr;
		m_iItemCount1  = json["count_1"].safeInt;
		m_strItemID2   = json["id_2"].safeStr;
		m_iItemCount2  = json["count_2"].safeInt;
	}
}

public class GuildBattleRewardItemData2
{
	public string m_strID    = null;
	public string m_strCount = null;
}

public class GuildBattleRewardItem : MonoBehaviour
{
	public	GameObject[]		m_listIconRank;		//0 Gold, 1 Silver, 2 Bronze
	public	SpriteText			m_textReward;
	public	SpriteText			m_textRank;

	public  CommonItemInfoManager	m_ItemInfoManager;
	private ItemInfoCommonUI		m_ItemInfo = null;

	public	GameObject			m_goAdditionalItem;
	public	Transform			m_tmCurrencyIconParent;
	public	SpriteText			m_textCurrency;

	private	GuildBattleRewardItemData m_data = null;
	private	GameObject				  m_goCurrencyIcon = null;

	private static Color C_TEXT_GOLD = new Color(0.9529412f, 0.84313726f, 0.22352941f);
	private static Color C_TEXT_CASH = new Color(0.57254905f, 0.7764706f, 0.5019608f);
	private static Color C_TEXT_GUILDPOINT = new Color(0.0f, 0.99607843f, 1f);
	private static Color C_TEXT_DEFAULT = new Color(0.69803923f, 0.69803923f, 0.69803923f);


	//---------------------------------------------------------------------
	void Awake()
	{
		// This scan is repeated after each change to the row's children: when item info loads,
		// after the old icon is destroyed, and after a new icon is attached.
		UnityUtil.ScanChildrenOfUIListItem(gameObject);

		if (m_ItemInfoManager != null)
		{
			m_ItemInfo = m_ItemInfoManager.LoadCommonItemInfo();
			m_ItemInfo.m_delLoadAfter   = delegate() { UnityUtil.ScanChildrenOfUIListItem(gameObject); };
			// Selecting the item locks input for half a second, plays a click, then opens a detail
			// popup for that item's ID and count.
			m_ItemInfo.m_delOnSelect2   = delegate(FishingItem itemInfo, int iGrade) //FishingItem(itemid, count)
			{
	            PluginManager.LockInputTimer(0.5f);
	            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	            PopupItemDetailCamera kPopup = PopupItemDetailCamera.Instantiate();
	            kPopup.Show(itemInfo.m_strItemID, itemInfo.m_iCount, 0, string.Empty, Box.Shop);
			};
		}

		m_textReward.LocalizedText = Localization.Get("#Reward") + " :";
		m_textReward.SetCharacterSize(6);
		m_textReward.ResizeByLineCount(1);	
	}

	//-------------------------------------------------------------------
	public	void	Init(GuildBattleRewardItemData data)
	{
		if (data == null) 
		{
			if(D.L) { Debug.LogError("Init(data) - data is null."); }
			return;
		}

		m_data = data;
		foreach (GameObject go in m_listIconRank) {
			go.SetActive(false);
		}

		// A rank that does not parse as an integer becomes -1 and is shown as text.
		int iRank = -1;
		if (int.TryParse(m_data.m_strRank, out iRank) == false) {
			iRank = -1;
		}

		// Example: "2" lights m_listIconRank[1]; "12" is outside 1 to 3, so the text "12" is shown
		// instead.
		if (iRank >= 1 && iRank <= 3) {
			m_listIconRank[ iRank - 1 ].SetActive(true);
			m_textReward.gameObject.SetActive(true);
			m_textRank.gameObject.SetActive(false);
		}
		else {
			m_textReward.gameObject.SetActive(false);
			m_textRank.gameObject.SetActive(true);

			m_textRank.Text = m_data.m_strRank;
		}



		FishingItem item1st = new FishingItem();
		item1st.m_strItemID = m_data.m_strItemID1;
		item1st.m_iCount    = m_data.m_iItemCount1;
		m_ItemInfo.CreateItemInfo(item1st, true);

		// The icon from an earlier Init is destroyed first, so reusing the row does not stack
		// icons.
		if (m_goCurrencyIcon != null)
		{
			UnityUtil.DestroyIcon(m_goCurrencyIcon);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}
		// The second item shows only with a non-empty ID and a positive count; otherwise its whole
		// group is hidden.
		if (!string.IsNullOrEmpty(m_data.m_strItemID2) && m_data.m_iItemCount2 > 0)
		{
			GameObjectUtil.SmartActive(m_goAdditionalItem, true);

			// The icon arrives in a callback, which parents it under m_tmCurrencyIconParent,
			// centres it and resizes it to 24.
			ItemLoader.LoadIcon(this, m_data.m_strItemID2, delegate(IconLoadResult result)
			{
				m_goCurrencyIcon = result.go;
				if (m_goCurrencyIcon != null)
				{
					Transform traItemIcon = m_goCurrencyIcon.transform;
		            traItemIcon.parent        = m_tmCurrencyIconParent;
		            traItemIcon.localPosition = Vector3.zero;
		            traItemIcon.localScale    = Vector3.one;
		            UnityUtil.ResizeIcon(m_goCurrencyIcon, 24f);

					UnityUtil.ScanChildrenOfUIListItem(gameObject);
				}
			}, true);


			m_textCurrency.Text = Localization.GetRealCurrency(m_data.m_iItemCount2);
			m_textCurrency.SetCharacterSize(5);
			m_textCurrency.ResizeByLineCount(1);

			// Color by item kind: gold IDs or "GC_GOLD_01", cash IDs, "Ie_9004_01", then the
			// default for anything else.
			if (GameData.IsGold2(m_data.m_strItemID2) || m_data.m_strItemID2 == "GC_GOLD_01")	
			{
				m_textCurrency.SetColor(C_TEXT_GOLD);
			}
			else if (GameData.IsCash2(m_data.m_strItemID2))	
			{
				m_textCurrency.SetColor(C_TEXT_CASH);
			}
			else if (m_data.m_strItemID2 == "Ie_9004_01") 
			{
				m_textCurrency.SetColor(C_TEXT_GUILDPOINT);
			}
			else 
			{
				m_textCurrency.SetColor(C_TEXT_DEFAULT);
			}
		}
		else
		{
			GameObjectUtil.SmartActive(m_goAdditionalItem, false);
		}
	}
}
