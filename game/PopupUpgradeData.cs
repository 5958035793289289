/// <summary>
/// Holds the values for an upgrade popup: an icon path, item ID, names before and after, the text
/// id of a changed stat, a rod option string, prices, discount rates, old and new stat values,
/// grade, upgrade count and m_iMaker. Each numeric property stores nothing itself. Get and set go
/// straight to the val of its own private BCryptInt or BCryptFloat, so callers read and write plain
/// int and float.
/// </summary>
public class PopupUpgradeData
{
    // 로컬시에만 필요한 변수
    public string			IconPath;

    // 네트워크 쪽으로 보내기 위한 변수
    public string			ItemID;
    public string			ItemNameBefore;			// before name
    public string			ItemNameAfter;			// after name
    public string           ItemDiffName;           // 변형에 따른 값의 변화가 있다면 해당 Local text의 id. ex) Damage
    public string RodOption;                        // 낚시대 옵션

    /// <summary>
    /// Every wrapper is created per instance with the argument true, so each PopupUpgradeData keeps
    /// separate values. The public property after each wrapper only forwards to its val.
    /// </summary>
    private BCryptInt __GoldPrice = new BCryptInt(true);
    public int	GoldPrice { get { return __GoldPrice.val; } set { __GoldPrice.val = value; } }

    private BCryptInt __CashPrice = new BCryptInt(true);
    public int		CashPrice { get { return __CashPrice.val; } set { __CashPrice.val = value; } }

    private BCryptInt __TicketPrice = new BCryptInt(true);
    public int		TicketPrice { get { return __TicketPrice.val; } set { __TicketPrice.val = value; } }

    private BCryptFloat __DCRate = new BCryptFloat(true);
    public float    DCRate { get { return __DCRate.val; } set { __DCRate.val = value; } }

    private BCryptFloat __TicketDCRate = new BCryptFloat(true);
    public float    TicketDCRate { get { return __TicketDCRate.val; } set { __TicketDCRate.val = value; } }

    private BCryptInt __ItemDiffOldVal = new BCryptInt(true);
    public int		ItemDiffOldVal { get { return __ItemDiffOldVal.val; } set { __ItemDiffOldVal.val = value; } }

    private BCryptInt __ItemDiffNewVal = new BCryptInt(true);
    public int		ItemDiffNewVal { get { return __ItemDiffNewVal.val; } set { __ItemDiffNewVal.val = value; } }

    private BCryptInt __ItemGrade = new BCryptInt(true);
    public int		ItemGrade{ get { return __ItemGrade.val; } set { __ItemGrade.val = value; } }

    private BCryptInt __ItemUpgradeCount = new BCryptInt(true);
    public int		ItemUpgradeCount{ get { return __ItemUpgradeCount.val; } set { __ItemUpgradeCount.val = value; } }
    /// <summary>
    /// A plain int field defaulting to 1, kept outside the wrapper pattern used by the numeric
    /// properties above.
    /// </summary>
    public int m_iMaker = 1;
};
