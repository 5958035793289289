/*
 * Shared enums and small structs for popups: anchor modes, in-app purchase reasons, daily store
 * item kinds, counting states, equipment categories, chat UI visibility, and result holders for
 * achievements and asset bundle loads.
 */
using UnityEngine;

public enum ANCHOR_METHOD {
    NONE = 0,
    MIDDLE_LEFT,
    MIDDLE_CENTER,
    MIDDLE_RIGHT,
}

public enum BUY_IN_APP_TYPE
{
    /// <summary>
    /// None is -1, so the first real value, UpgradeEquip, is 0.
    /// </summary>
    None = -1,
    UpgradeEquip,
    BuyEquip,
    BuyLine,
    BuyLure,
};

public enum DAILYSTORE_ITEMTYPE
{
    NONE = 0,
    CASH,
    GOLD,
    ENERGE,
    GOLDKEY,
    SILVERKEY
};

public enum COUNTING_STATE {
	Idle,
	StartCounting,
	Counting,
	EndCounting,
	ReverseCounting,
};

public enum Category
{
	None = 0,
	Hit,
	Rod,
	Reel,
	Lure,
	Line,
	Etc,
	Acc,
	Unlock,
}

public struct CompleteAchieveInfo
{
	public string m_strAchieveId;
	public string	m_achieveDate;
}

public enum ChatCommonUIState
{
	Show,
	Hide,
	Only_BAR_Hide,
}

public struct AssetBundleLoadResult
{
    public AssetBundle ab;
    public AssetBundleManager.LoadState state;
    public AssetBundleManager.AssetBundleRef abRef;
}
