/// <summary>
/// Holds one guild achievement row: an ID, a title, a description, an integer target, a reward ID
/// and an index, each kept in a BCryptString or BCryptInt wrapper behind an m_ property. It can be
/// read from a Json.Value or a JSONReadOnly using keys m1 to m6 in field order, or copied from
/// another instance, in which case LoadSecond runs last.
/// </summary>
public class GuildAchievementData
{
	BCryptString	__strID;
	public string 	m_strID{ get{ return __strID.val;} set{ __strID.val = value;} }
	BCryptString	__strTitle;
	public string 	m_strTitle{ get{ return __strTitle.val;} set{ __strTitle.val = value;} }
	BCryptString	__strDesc;
	public string 	m_strDesc{ get{ return __strDesc.val;} set{ __strDesc.val = value;} }
	BCryptInt		__iTarget;
	public int 		m_iTarget{ get{ return __iTarget.val;} set{ __iTarget.val = value;} }
	BCryptString	__strRewardID;
	public string 	m_strRewardID{ get{ return __strRewardID.val;} set{ __strRewardID.val = value;} }
	BCryptInt		__iIdx;
	public int 		m_iIdx{ get{ return __iIdx.val;} set{ __iIdx.val = value;} }

	#region Json
	public GuildAchievementData(Json.Value value)
	{
		// The wrappers come first because the property setters below write straight into them.
		__strID			= new BCryptString( true	);
		__strTitle		= new BCryptString( true	);
		__strDesc		= new BCryptString( true	);
		__iTarget		= new BCryptInt( true	);
		__strRewardID	= new BCryptString( true	);
		__iIdx			= new BCryptInt( true	);

		m_strID			= value["m1"].asString();
		m_strTitle		= value["m2"].asString();
		m_strDesc		= value["m3"].asString();
		// m_iTarget and m_iIdx are taken as read, and nothing here bounds them.
		m_iTarget		= value["m4"].asInt();
		m_strRewardID	= value["m5"].asString();
		m_iIdx			= value["m6"].asInt();
	}
	#endregion

	#region JSON
	public GuildAchievementData(JSONReadOnly value)
	{
		__strID			= new BCryptString( true	);
		__strTitle		= new BCryptString( true	);
		__strDesc		= new BCryptString( true	);
		__iTarget		= new BCryptInt( true	);
		__strRewardID	= new BCryptString( true	);
		__iIdx			= new BCryptInt( true	);

		m_strID			= value["m1"].safeStr;
		m_strTitle		= value["m2"].safeStr;
		m_strDesc		= value["m3"].safeStr;
		m_iTarget		= value["m4"].safeInt;
		m_strRewardID	= value["m5"].safeStr;
		m_iIdx			= value["m6"].safeInt;
	}
	#endregion


	/// <summary>
	/// New wrappers receive the copied values, so the copy shares no wrapper with its source.
	/// </summary>
	public GuildAchievementData(GuildAchievementData data)
	{
		__strID			= new BCryptString( true	);
		__strTitle		= new BCryptString( true	);
		__strDesc		= new BCryptString( true	);
		__iTarget		= new BCryptInt( true	);
		__strRewardID	= new BCryptString( true	);
		__iIdx			= new BCryptInt( true	);

		m_strID			= data.m_strID;
		m_strTitle		= data.m_strTitle;
		m_strDesc		= data.m_strDesc;
		m_iTarget		= data.m_iTarget;
		m_strRewardID	= data.m_strRewardID;
		m_iIdx			= data.m_iIdx;

		LoadSecond();
	}

	public void LoadSecond()
	{

	}
}
