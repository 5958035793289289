/// <summary>
/// Four evolution table rows are each read from a JSON object keyed "m1", "m2" and so on, in
/// property order. EvolutionDamage holds an evolution grade, an add/minus field and a value.
/// EvolutionFail holds a fail count and a bonus rate. EvolutionInfo holds an item ID and its
/// evolved item ID, with gold, success rate and material count, map and grade. EvolutionRate holds
/// an upgrade number with normal and special rates. All values sit in BCrypt wrappers behind m_
/// properties, and each type offers Json.Value, JSONReadOnly and copy constructors, the copy one
/// ending with the empty LoadSecond.
/// </summary>
public class EvolutionDamage
{
	private BCryptInt __iEvoGrade;
	private BCryptInt __iAddMinus;
	private BCryptInt __iValue;
	public int m_iEvoGrade { get { return __iEvoGrade.val; } set { __iEvoGrade.val = value; } }
	/// <summary>
	/// m_iAddMinus is an int read from m2, and this class attaches no meaning to its values.
	/// </summary>
	public int m_iAddMinus { get { return __iAddMinus.val; } set { __iAddMinus.val = value; } }
	public int m_iValue { get { return __iValue.val; } set { __iValue.val = value; } }
	public EvolutionDamage(Json.Value value)
	{
		__iEvoGrade = new BCryptInt(true);
		__iAddMinus = new BCryptInt(true);
		__iValue = new BCryptInt(true);
		// For {"m1":2,"m2":1,"m3":50} this gives m_iEvoGrade 2, m_iAddMinus 1 and m_iValue 50.
		m_iEvoGrade = value["m1"].asInt();
		m_iAddMinus = value["m2"].asInt();
		m_iValue = value["m3"].asInt();
	}
	public EvolutionDamage(JSONReadOnly value)
	{
		__iEvoGrade = new BCryptInt(true);
		__iAddMinus = new BCryptInt(true);
		__iValue = new BCryptInt(true);
		m_iEvoGrade = value["m1"].safeInt;
		m_iAddMinus = value["m2"].safeInt;
		m_iValue = value["m3"].safeInt;
	}
	public EvolutionDamage(EvolutionDamage data)
	{
		__iEvoGrade = new BCryptInt(true);
		__iAddMinus = new BCryptInt(true);
		__iValue = new BCryptInt(true);
		m_iEvoGrade = data.m_iEvoGrade;
		m_iAddMinus = data.m_iAddMinus;
		m_iValue = data.m_iValue;
		LoadSecond();
	}
	public void LoadSecond() {}
}
/// <summary>
/// A two-column row maps m1 to m_iFailCount and m2 to m_iBonusRate. Nothing here looks up a rate by
/// fail count; the rows are only stored.
/// </summary>
public class EvolutionFail
{
	private BCryptInt __iFailCount;
	private BCryptInt __iBonusRate;
	public int m_iFailCount { get { return __iFailCount.val; } set { __iFailCount.val = value; } }
	public int m_iBonusRate { get { return __iBonusRate.val; } set { __iBonusRate.val = value; } }
	public EvolutionFail(Json.Value value)
	{
		__iFailCount = new BCryptInt(true);
		__iBonusRate = new BCryptInt(true);
		m_iFailCount = value["m1"].asInt();
		m_iBonusRate = value["m2"].asInt();
	}
	public EvolutionFail(JSONReadOnly value)
	{
		__iFailCount = new BCryptInt(true);
		__iBonusRate = new BCryptInt(true);
		m_iFailCount = value["m1"].safeInt;
		m_iBonusRate = value["m2"].safeInt;
	}
	public EvolutionFail(EvolutionFail data)
	{
		__iFailCount = new BCryptInt(true);
		__iBonusRate = new BCryptInt(true);
		m_iFailCount = data.m_iFailCount;
		m_iBonusRate = data.m_iBonusRate;
		LoadSecond();
	}
	public void LoadSecond() {}
}
/// <summary>
/// Seven columns: two item ID strings (m1, m2) followed by five integers (m3 to m7) for gold,
/// success rate, and material count, map and grade.
/// </summary>
public class EvolutionInfo
{
	private BCryptString __strItemID;
	private BCryptString __strEvoItemID;
	private BCryptInt __iGold;
	/// <summary>
	/// This is stored exactly as read from m4, with no range check here.
	/// </summary>
	private BCryptInt __iSuccessRate;
	private BCryptInt __iMaterialCount;
	private BCryptInt __iMaterialMap;
	private BCryptInt __iMaterialGrade;
	public string m_strItemID { get { return __strItemID.val; } set { __strItemID.val = value; } }
	public string m_strEvoItemID { get { return __strEvoItemID.val; } set { __strEvoItemID.val = value; } }
	public int m_iGold { get { return __iGold.val; } set { __iGold.val = value; } }
	public int m_iSuccessRate { get { return __iSuccessRate.val; } set { __iSuccessRate.val = value; } }
	public int m_iMaterialCount { get { return __iMaterialCount.val; } set { __iMaterialCount.val = value; } }
	public int m_iMaterialMap { get { return __iMaterialMap.val; } set { __iMaterialMap.val = value; } }
	public int m_iMaterialGrade { get { return __iMaterialGrade.val; } set { __iMaterialGrade.val = value; } }
	public EvolutionInfo(Json.Value value)
	{
		__strItemID = new BCryptString(true);
		__strEvoItemID = new BCryptString(true);
		__iGold = new BCryptInt(true);
		__iSuccessRate = new BCryptInt(true);
		__iMaterialCount = new BCryptInt(true);
		__iMaterialMap = new BCryptInt(true);
		__iMaterialGrade = new BCryptInt(true);
		m_strItemID = value["m1"].asString();
		m_strEvoItemID = value["m2"].asString();
		m_iGold = value["m3"].asInt();
		m_iSuccessRate = value["m4"].asInt();
		m_iMaterialCount = value["m5"].asInt();
		m_iMaterialMap = value["m6"].asInt();
		m_iMaterialGrade = value["m7"].asInt();
	}
	/// <summary>
	/// The key mapping must match the Json.Value constructor above; here strings use safeStr and
	/// integers use safeInt.
	/// </summary>
	public EvolutionInfo(JSONReadOnly value)
	{
		__strItemID = new BCryptString(true);
		__strEvoItemID = new BCryptString(true);
		__iGold = new BCryptInt(true);
		__iSuccessRate = new BCryptInt(true);
		__iMaterialCount = new BCryptInt(true);
		__iMaterialMap = new BCryptInt(true);
		__iMaterialGrade = new BCryptInt(true);
		m_strItemID = value["m1"].safeStr;
		m_strEvoItemID = value["m2"].safeStr;
		m_iGold = value["m3"].safeInt;
		m_iSuccessRate = value["m4"].safeInt;
		m_iMaterialCount = value["m5"].safeInt;
		m_iMaterialMap = value["m6"].safeInt;
		m_iMaterialGrade = value["m7"].safeInt;
	}
	/// <summary>
	/// All seven values are copied through the getters into new wrappers before LoadSecond is
	/// called.
	/// </summary>
	public EvolutionInfo(EvolutionInfo data)
	{
		__strItemID = new BCryptString(true);
		__strEvoItemID = new BCryptString(true);
		__iGold = new BCryptInt(true);
		__iSuccessRate = new BCryptInt(true);
		__iMaterialCount = new BCryptInt(true);
		__iMaterialMap = new BCryptInt(true);
		__iMaterialGrade = new BCryptInt(true);
		m_strItemID = data.m_strItemID;
		m_strEvoItemID = data.m_strEvoItemID;
		m_iGold = data.m_iGold;
		m_iSuccessRate = data.m_iSuccessRate;
		m_iMaterialCount = data.m_iMaterialCount;
		m_iMaterialMap = data.m_iMaterialMap;
		m_iMaterialGrade = data.m_iMaterialGrade;
		LoadSecond();
	}
	public void LoadSecond() {}
}
/// <summary>
/// m1 gives m_iUpgrade, m2 gives m_iNormalRate and m3 gives m_iSpecialRate, so
/// {"m1":4,"m2":30,"m3":10} yields upgrade 4 with rates 30 and 10. The two rates are stored side by
/// side, and nothing here combines them.
/// </summary>
public class EvolutionRate
{
	private BCryptInt __iUpgrade;
	private BCryptInt __iNormalRate;
	private BCryptInt __iSpecialRate;
	public int m_iUpgrade { get { return __iUpgrade.val; } set { __iUpgrade.val = value; } }
	public int m_iNormalRate { get { return __iNormalRate.val; } set { __iNormalRate.val = value; } }
	public int m_iSpecialRate { get { return __iSpecialRate.val; } set { __iSpecialRate.val = value; } }
	public EvolutionRate(Json.Value value)
	{
		__iUpgrade = new BCryptInt(true);
		__iNormalRate = new BCryptInt(true);
		__iSpecialRate = new BCryptInt(true);
		m_iUpgrade = value["m1"].asInt();
		m_iNormalRate = value["m2"].asInt();
		m_iSpecialRate = value["m3"].asInt();
	}
	public EvolutionRate(JSONReadOnly value)
	{
		__iUpgrade = new BCryptInt(true);
		__iNormalRate = new BCryptInt(true);
		__iSpecialRate = new BCryptInt(true);
		m_iUpgrade = value["m1"].safeInt;
		m_iNormalRate = value["m2"].safeInt;
		m_iSpecialRate = value["m3"].safeInt;
	}
	/// <summary>
	/// This follows the same pattern as the other copy constructors: fresh wrappers first, then the
	/// three values, then LoadSecond.
	/// </summary>
	public EvolutionRate(EvolutionRate data)
	{
		__iUpgrade = new BCryptInt(true);
		__iNormalRate = new BCryptInt(true);
		__iSpecialRate = new BCryptInt(true);
		m_iUpgrade = data.m_iUpgrade;
		m_iNormalRate = data.m_iNormalRate;
		m_iSpecialRate = data.m_iSpecialRate;
		LoadSecond();
	}
	/// <summary>
	/// This is empty, so the call from the copy constructor has no effect.
	/// </summary>
	public void LoadSecond() {}
}
