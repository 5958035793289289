/*
 * Small data holders: items paired with their line or bait table data, a static friend-popup flag,
 * level-up event and reward records, and service notices. JsonToRewardData is the only logic; it
 * appends one parsed reward item per call.
 */
using System.Collections.Generic;
using System;

public class LineItemAndData
{
    public ItemLineData data;
    public FishingItem item;
}

public class LureItemAndData
{
    public ItemBaitData data;
    public FishingItem item;
}

public class SocialInfo
{
    public static bool bShowFriendPopup = false;
}

public class LevelUpEventData
{
    public class LevelUpRewardItem
    {
        public string m_strItemId = null;
        public int m_iItemCnt = 0;
        public int m_iUpgrade = 0;
    }

    public delegate void DelegateUpdateEvent();

    public int m_iLevel = 0;
    public int m_iNextLevel = 0;
    public bool m_bState;
    public DateTime m_dateEnd;
    public List<LevelUpRewardItem> m_listRewardItem = new List<LevelUpRewardItem>();
    public DelegateUpdateEvent m_delUpdateEvent = null;

    public void JsonToRewardData(JSONObject jItem)
    {
        string strItemId = jItem["item_id"].safeStr;
        int nItemCnt = jItem["item_count"].safeInt;
        string strItemAttr = jItem["item_attr"].safeStr;

        // Entries without an item ID are skipped and nothing is added.
        if (strItemId == null)
            return;

        LevelUpRewardItem rewardItem = new LevelUpRewardItem();
        rewardItem.m_strItemId = strItemId;
        rewardItem.m_iItemCnt = nItemCnt;
        rewardItem.m_iUpgrade = 0;

        // The attribute string is split on backslashes, and the first positive integer token
        // becomes the upgrade: a\3\5 gives 3.
        string[] strAttrs = strItemAttr.Split('\\');
        foreach (string attr in strAttrs)
        {
            // TryParse writes 0 when it fails, so non-numeric tokens are passed over, and the
            // upgrade stays 0 if no token is positive.
            int.TryParse(attr, out rewardItem.m_iUpgrade);
            if (rewardItem.m_iUpgrade > 0)
            {
                break;
            }
        }

        m_listRewardItem.Add(rewardItem);
    }
}

public class LevelUpRewardData
{
    public int level;
    public string title = string.Empty;
    public string desc = string.Empty;
    public List<FishingItem> list_item = new List<FishingItem>();
    public List<FishingItem> list_item_basic = new List<FishingItem>();
}

public class ServiceNotice
{
    public int id;
    public DateTime date = UnityUtil.DefaultDate;
    public string message = string.Empty;
    public float time_show = 1f;
}
