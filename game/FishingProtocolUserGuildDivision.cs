/*
 * Defines request and response message pairs for an event key exchange, a user search, a bulk
 * guild join, a guild invite cancel and a division application, plus a division rank record and a
 * field-less rank-list request. Each class that carries values keeps each one in a BCrypt holder
 * created in its constructor, and its public properties read and write that holder's val. Set
 * copies another instance's values into the holders and then calls SetCrypt when IsCrypt is true.
 * The binary Write and Read pass the fields in declaration order with tags counting up from 1, and
 * JSON uses keys m1, m2 and so on in that same order. Each request's NewRes builds an empty
 * response of its paired type, and ResFunc is the callback shape for that response.
 */
#region cls FishingReqEventKeyExchange

/// <summary>
/// Request with three string fields, sent in the order action, old event ID, new event ID, which
/// fixes binary tags 1 to 3 and JSON keys m1 to m3.
/// </summary>
public class FishingReqEventKeyExchange : BProtocolBase
{
	/// <summary>
	/// Every property, Set, SetCrypt and serializer dereferences these holders, so they must exist
	/// before any of those is called.
	/// </summary>
	public FishingReqEventKeyExchange()
	{
		__strAction = new BCryptString();
		__strOldEventID = new BCryptString();
		__strNewEventID = new BCryptString();
	}
	/// <summary>
	/// Returns a new empty response on each access, not a shared one, so each call site fills its
	/// own instance through Read.
	/// </summary>
	public FishingResEventKeyExchange NewRes
	{
		get
		{
			return new FishingResEventKeyExchange();
		}
	}

	/// <summary>
	/// Callback type for handing the paired response back once it has been read.
	/// </summary>
	public delegate void ResFunc(FishingResEventKeyExchange res);
	
	#region reqeust field
	private BCryptString __strAction;
	private BCryptString __strOldEventID;
	private BCryptString __strNewEventID;
	#endregion

	#region AccessProperties

	public string m_strAction
	{
		get
		{
			return __strAction.val;
		}
		set
		{
			__strAction.val = value;
		}
	}

	public string m_strOldEventID
	{
		get
		{
			return __strOldEventID.val;
		}
		set
		{
			__strOldEventID.val = value;
		}
	}

	public string m_strNewEventID
	{
		get
		{
			return __strNewEventID.val;
		}
		set
		{
			__strNewEventID.val = value;
		}
	}
	#endregion

	/// <summary>
	/// Returns 0 here, as PacketID does for every class in this file.
	/// </summary>
	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies each value through v's properties into this object's own holders, so the two objects
	/// keep separate holders; SetCrypt runs only after all three values have been assigned.
	/// </summary>
	public void Set(FishingReqEventKeyExchange v)
	{
		__strAction.val               = v.m_strAction               ;
		__strOldEventID.val           = v.m_strOldEventID           ;
		__strNewEventID.val           = v.m_strNewEventID           ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	/// <summary>
	/// The base step runs first, then each field holder in declaration order; a field added to the
	/// class needs a line here as well, or it is left out of this step.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__strAction               .SetCrypt();
		__strOldEventID           .SetCrypt();
		__strNewEventID           .SetCrypt();
	}
	/// <summary>
	/// Tags 1, 2 and 3 must match those in Read; the first write that returns false ends the call,
	/// so a failure on tag 2 means tag 3 is never written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__strAction, 1))
			return false;
		if(!s.Write(__strOldEventID, 2))
			return false;
		if(!s.Write(__strNewEventID, 3))
			return false;

		return true;
	}
	/// <summary>
	/// Mirrors Write with the same tags and order, and returns false on the first failed field,
	/// leaving any later holders as they were.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__strAction, 1))
			return false;
		if(!s.Read(__strOldEventID, 2))
			return false;
		if(!s.Read(__strNewEventID, 3))
			return false;

		return true;
	}

	/// <summary>
	/// For example, action "a" with IDs "x" and "y" gives {"m1":"a","m2":"x","m3":"y"}; the keys
	/// follow the binary tag numbers.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strAction);
		json.SetField("m2", m_strOldEventID);
		json.SetField("m3", m_strNewEventID);
	}
	/// <summary>
	/// Takes the str view of each key and assigns it through the properties, so the values pass
	/// through the holders just as they do in Set.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strAction      = json["m1"].str;
		m_strOldEventID  = json["m2"].str;
		m_strNewEventID  = json["m3"].str;
	}
}

#endregion


#region cls FishingResEventKeyExchange

/// <summary>
/// Response to the key exchange: a return code at tag 1 and m1, followed by the old and new event
/// IDs at tags 2 and 3.
/// </summary>
public class FishingResEventKeyExchange : BProtocolBase
{
	public FishingResEventKeyExchange()
	{
		__iReturnCode = new BCryptInt();
		__strOldEventID = new BCryptString();
		__strNewEventID = new BCryptString();
	}
	#region response field
	private BCryptInt __iReturnCode;
	private BCryptString __strOldEventID;
	private BCryptString __strNewEventID;
	#endregion

	#region AccessProperties

	public int m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}
	}

	public string m_strOldEventID
	{
		get
		{
			return __strOldEventID.val;
		}
		set
		{
			__strOldEventID.val = value;
		}
	}

	public string m_strNewEventID
	{
		get
		{
			return __strNewEventID.val;
		}
		set
		{
			__strNewEventID.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}
	/// <summary>
	/// Gives code that works against BProtocolBase the server's result code without needing to know
	/// this class.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	

	/// <summary>
	/// Same copy pattern as the request's Set, with the return code copied first; SetCrypt follows
	/// only when IsCrypt is true.
	/// </summary>
	public void Set(FishingResEventKeyExchange v)
	{
		__iReturnCode.val             = v.m_iReturnCode             ;
		__strOldEventID.val           = v.m_strOldEventID           ;
		__strNewEventID.val           = v.m_strNewEventID           ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode             .SetCrypt();
		__strOldEventID           .SetCrypt();
		__strNewEventID           .SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))
			return false;
		if(!s.Write(__strOldEventID, 2))
			return false;
		if(!s.Write(__strNewEventID, 3))
			return false;

		return true;
	}
	/// <summary>
	/// The int return code is read at tag 1 before the two strings, in the same order Write uses.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))
			return false;
		if(!s.Read(__strOldEventID, 2))
			return false;
		if(!s.Read(__strNewEventID, 3))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_strOldEventID);
		json.SetField("m3", m_strNewEventID);
	}
	/// <summary>
	/// The return code comes from the JSON int view (i), and both IDs come from the string view
	/// (str).
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode     = json["m1"].i;
		m_strOldEventID   = json["m2"].str;
		m_strNewEventID   = json["m3"].str;
	}
}

#endregion


#region cls FishingReqSearchUser

/// <summary>
/// Search request holding a string ID and three ints; for example, ID "abc", language 1, level 10
/// and league 2 serialize to JSON as {"m1":"abc","m2":1,"m3":10,"m4":2}.
/// </summary>
public class FishingReqSearchUser : BProtocolBase
{
	public FishingReqSearchUser()
	{
		__strSearchID = new BCryptString();
		__iLangCode = new BCryptInt();
		__iLevel = new BCryptInt();
		__iLeague = new BCryptInt();
	}
	public FishingResSearchUser NewRes
	{
		get
		{
			return new FishingResSearchUser();
		}
	}

	public delegate void ResFunc(FishingResSearchUser res);
	
	#region reqeust field
	private BCryptString __strSearchID;
	private BCryptInt __iLangCode;
	private BCryptInt __iLevel;
	private BCryptInt __iLeague;
	#endregion

	#region AccessProperties

	public string m_strSearchID
	{
		get
		{
			return __strSearchID.val;
		}
		set
		{
			__strSearchID.val = value;
		}
	}

	public int m_iLangCode
	{
		get
		{
			return __iLangCode.val;
		}
		set
		{
			__iLangCode.val = value;
		}
	}

	public int m_iLevel
	{
		get
		{
			return __iLevel.val;
		}
		set
		{
			__iLevel.val = value;
		}
	}

	public int m_iLeague
	{
		get
		{
			return __iLeague.val;
		}
		set
		{
			__iLeague.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies all four values before the optional SetCrypt, so that step sees the new values.
	/// </summary>
	public void Set(FishingReqSearchUser v)
	{
		__strSearchID.val             = v.m_strSearchID             ;
		__iLangCode.val               = v.m_iLangCode               ;
		__iLevel.val                  = v.m_iLevel                  ;
		__iLeague.val                 = v.m_iLeague                 ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__strSearchID             .SetCrypt();
		__iLangCode               .SetCrypt();
		__iLevel                  .SetCrypt();
		__iLeague                 .SetCrypt();
	}
	/// <summary>
	/// The string goes first at tag 1, then the three ints at tags 2 to 4; Read must keep this
	/// order and these tags.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__strSearchID, 1))
			return false;
		if(!s.Write(__iLangCode, 2))
			return false;
		if(!s.Write(__iLevel, 3))
			return false;
		if(!s.Write(__iLeague, 4))
			return false;

		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__strSearchID, 1))
			return false;
		if(!s.Read(__iLangCode, 2))
			return false;
		if(!s.Read(__iLevel, 3))
			return false;
		if(!s.Read(__iLeague, 4))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strSearchID);
		json.SetField("m2", m_iLangCode);
		json.SetField("m3", m_iLevel);
		json.SetField("m4", m_iLeague);
	}
	/// <summary>
	/// The string field uses the str view and the three ints use the i view of their keys.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strSearchID   = json["m1"].str;
		m_iLangCode     = json["m2"].i;
		m_iLevel        = json["m3"].i;
		m_iLeague       = json["m4"].i;
	}
}

#endregion


#region cls FishingResSearchUser

/// <summary>
/// Search result holding a return code and a list of FishingHubUser entries.
/// </summary>
public class FishingResSearchUser : BProtocolBase
{
	public FishingResSearchUser()
	{
		__iReturnCode = new BCryptInt();
		__listUser = new BCryptList<FishingHubUser>();
	}
	#region response field
	private BCryptInt __iReturnCode;
	private BCryptList<FishingHubUser> __listUser;
	#endregion

	#region AccessProperties

	public int m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}
	}

	/// <summary>
	/// Get-only: the list instance is made once in the constructor and filled in place by Set,
	/// ReadArray and the JSON Read, so callers add to it and cannot replace it.
	/// </summary>
	public BCryptList<FishingHubUser> m_listUser
	{
		get
		{
			return __listUser;
		}
	}

	#endregion

	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	

	/// <summary>
	/// The return code is copied by value, and the list is handed to BCryptList.Set on this
	/// object's own list instance.
	/// </summary>
	public void Set(FishingResSearchUser v)
	{
		__iReturnCode.val             = v.m_iReturnCode             ;
		__listUser                    .Set( v.m_listUser );

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	/// <summary>
	/// The list holder gets its own SetCrypt call alongside the return code.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode             .SetCrypt();
		__listUser                .SetCrypt();
	}
	/// <summary>
	/// The list goes out as one array field at tag 2 through WriteArray, after the return code at
	/// tag 1.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))
			return false;
		if(!s.WriteArray<FishingHubUser>(m_listUser, 2))
			return false;

		return true;
	}
	/// <summary>
	/// ReadArray fills the existing m_listUser instance at tag 2; the read stops before that step
	/// if the return code at tag 1 fails.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))
			return false;
		if(!s.ReadArray<FishingHubUser>(m_listUser, 2))
			return false;

		return true;
	}

	/// <summary>
	/// Each user writes itself into a fresh JSON object that is appended to the array, so an empty
	/// list still produces an empty array under m2.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		JSONObject jsonListUser = JSONObject.arr;
		foreach (var v in m_listUser)
		{ 
			JSONObject jso = JSONObject.obj;
			v.Write(jso);
			jsonListUser.Add(jso);
		}
		json.SetField("m2", jsonListUser);
	}
	/// <summary>
	/// Entries are appended to whatever m_listUser already holds, since nothing clears it first; if
	/// m2 is not an array, the list is left unchanged.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		if (json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonArr = json["m2"];
			foreach(var jso in jsonArr.list)
			{
				// Elements that are not objects are skipped, and a log line is written only when
				// D.L is true; for [obj, 5, obj], two users are added and the 5 is dropped.
				if (jso.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + jso.type);
					continue;
				}
				FishingHubUser p = new FishingHubUser();
				p.Read(jso);
				m_listUser.Add(p);
			}
		}
	}
}

#endregion


#region cls FishingReqGuildJoinAll

/// <summary>
/// Bulk join request: the user IDs travel as one string at tag 1, followed by a single accept flag
/// at tag 2 that covers the whole batch.
/// </summary>
public class FishingReqGuildJoinAll : BProtocolBase
{
	public FishingReqGuildJoinAll()
	{
		__strUserIDList = new BCryptString();
		__bAccept = new BCryptBool();
	}
	public FishingResGuildJoinAll NewRes
	{
		get
		{
			return new FishingResGuildJoinAll();
		}
	}

	public delegate void ResFunc(FishingResGuildJoinAll res);
	
	#region reqeust field
	private BCryptString __strUserIDList;
	private BCryptBool __bAccept;
	#endregion

	#region AccessProperties

	public string m_strUserIDList
	{
		get
		{
			return __strUserIDList.val;
		}
		set
		{
			__strUserIDList.val = value;
		}
	}

	public bool m_bAccept
	{
		get
		{
			return __bAccept.val;
		}
		set
		{
			__bAccept.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies both values, then runs SetCrypt only when IsCrypt is true.
	/// </summary>
	public void Set(FishingReqGuildJoinAll v)
	{
		__strUserIDList.val           = v.m_strUserIDList           ;
		__bAccept.val                 = v.m_bAccept                 ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__strUserIDList           .SetCrypt();
		__bAccept                 .SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__strUserIDList, 1))
			return false;
		if(!s.Write(__bAccept, 2))
			return false;

		return true;
	}
	/// <summary>
	/// The string is read at tag 1 and the bool at tag 2, matching Write.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__strUserIDList, 1))
			return false;
		if(!s.Read(__bAccept, 2))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strUserIDList);
		json.SetField("m2", m_bAccept);
	}
	/// <summary>
	/// The accept flag comes from the JSON bool view (b).
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strUserIDList   = json["m1"].str;
		m_bAccept         = json["m2"].b;
	}
}

#endregion


#region cls FishingResGuildJoinAll

/// <summary>
/// Response sorting users into three lists (joined, kicked and failed) that follow the return code.
/// </summary>
public class FishingResGuildJoinAll : BProtocolBase
{
	public FishingResGuildJoinAll()
	{
		__iReturnCode = new BCryptInt();
		__listJoinedUser = new BCryptList<FishingHubUser>();
		__listKickedUser = new BCryptList<FishingHubUser>();
		__listFailedUser = new BCryptList<FishingHubUser>();
	}
	#region response field
	private BCryptInt __iReturnCode;
	private BCryptList<FishingHubUser> __listJoinedUser;
	private BCryptList<FishingHubUser> __listKickedUser;
	private BCryptList<FishingHubUser> __listFailedUser;
	#endregion

	#region AccessProperties

	public int m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}
	}

	/// <summary>
	/// Like the other list properties, this one is get-only, so the instance made in the
	/// constructor is the one every reader fills.
	/// </summary>
	public BCryptList<FishingHubUser> m_listJoinedUser
	{
		get
		{
			return __listJoinedUser;
		}
	}

	public BCryptList<FishingHubUser> m_listKickedUser
	{
		get
		{
			return __listKickedUser;
		}
	}

	public BCryptList<FishingHubUser> m_listFailedUser
	{
		get
		{
			return __listFailedUser;
		}
	}

	#endregion

	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	

	/// <summary>
	/// Hands each list to BCryptList.Set on its own instance, in the order joined, kicked, failed.
	/// </summary>
	public void Set(FishingResGuildJoinAll v)
	{
		__iReturnCode.val             = v.m_iReturnCode             ;
		__listJoinedUser              .Set( v.m_listJoinedUser );
		__listKickedUser              .Set( v.m_listKickedUser );
		__listFailedUser              .Set( v.m_listFailedUser );

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode             .SetCrypt();
		__listJoinedUser          .SetCrypt();
		__listKickedUser          .SetCrypt();
		__listFailedUser          .SetCrypt();
	}
	/// <summary>
	/// The lists go out at tags 2, 3 and 4 in the order joined, kicked, failed; if any write fails,
	/// the lists after it are not written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))
			return false;
		if(!s.WriteArray<FishingHubUser>(m_listJoinedUser, 2))
			return false;
		if(!s.WriteArray<FishingHubUser>(m_listKickedUser, 3))
			return false;
		if(!s.WriteArray<FishingHubUser>(m_listFailedUser, 4))
			return false;

		return true;
	}
	/// <summary>
	/// The tags must line up with Write: a list read at the wrong tag would put users in the wrong
	/// category.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))
			return false;
		if(!s.ReadArray<FishingHubUser>(m_listJoinedUser, 2))
			return false;
		if(!s.ReadArray<FishingHubUser>(m_listKickedUser, 3))
			return false;
		if(!s.ReadArray<FishingHubUser>(m_listFailedUser, 4))
			return false;

		return true;
	}

	/// <summary>
	/// Builds one JSON array per list, so m2, m3 and m4 are always present, even when a list is
	/// empty.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		JSONObject jsonListJoinedUser = JSONObject.arr;
		foreach (var v in m_listJoinedUser)
		{ 
			JSONObject jso = JSONObject.obj;
			v.Write(jso);
			jsonListJoinedUser.Add(jso);
		}
		json.SetField("m2", jsonListJoinedUser);
		JSONObject jsonListKickedUser = JSONObject.arr;
		foreach (var v in m_listKickedUser)
		{ 
			JSONObject jso = JSONObject.obj;
			v.Write(jso);
			jsonListKickedUser.Add(jso);
		}
		json.SetField("m3", jsonListKickedUser);
		JSONObject jsonListFailedUser = JSONObject.arr;
		foreach (var v in m_listFailedUser)
		{ 
			JSONObject jso = JSONObject.obj;
			v.Write(jso);
			jsonListFailedUser.Add(jso);
		}
		json.SetField("m4", jsonListFailedUser);
	}
	/// <summary>
	/// Each key is checked on its own: if m3 is not an array, the kicked list is left alone, while
	/// m2 and m4 are still read and appended to their lists.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		if (json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonArr = json["m2"];
			foreach(var jso in jsonArr.list)
			{
				// Non-object elements are skipped, and logged only when D.L is true, just as in
				// the search response.
				if (jso.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + jso.type);
					continue;
				}
				FishingHubUser p = new FishingHubUser();
				p.Read(jso);
				m_listJoinedUser.Add(p);
			}
		}
		if (json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonArr = json["m3"];
			foreach(var jso in jsonArr.list)
			{
				if (jso.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + jso.type);
					continue;
				}
				FishingHubUser p = new FishingHubUser();
				p.Read(jso);
				m_listKickedUser.Add(p);
			}
		}
		if (json["m4"].type == JSONObject.Type.ARRAY)
		{
			JSONObject jsonArr = json["m4"];
			foreach(var jso in jsonArr.list)
			{
				if (jso.type != JSONObject.Type.OBJECT)
				{
					if (D.L) UnityEngine.Debug.LogError("json is not object," + jso.type);
					continue;
				}
				FishingHubUser p = new FishingHubUser();
				p.Read(jso);
				m_listFailedUser.Add(p);
			}
		}
	}
}

#endregion


#region cls FishingReqGuildInviteCancel

/// <summary>
/// Request with a single 64-bit user UID at tag 1 and JSON key m1.
/// </summary>
public class FishingReqGuildInviteCancel : BProtocolBase
{
	public FishingReqGuildInviteCancel()
	{
		__nCancelUserUID = new BCryptInt64();
	}
	public FishingResGuildInviteCancel NewRes
	{
		get
		{
			return new FishingResGuildInviteCancel();
		}
	}

	public delegate void ResFunc(FishingResGuildInviteCancel res);
	
	#region reqeust field
	private BCryptInt64 __nCancelUserUID;
	#endregion

	#region AccessProperties

	public long m_nCancelUserUID
	{
		get
		{
			return __nCancelUserUID.val;
		}
		set
		{
			__nCancelUserUID.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies the UID, then calls SetCrypt only when IsCrypt is true.
	/// </summary>
	public void Set(FishingReqGuildInviteCancel v)
	{
		__nCancelUserUID.val          = v.m_nCancelUserUID          ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__nCancelUserUID          .SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nCancelUserUID, 1))
			return false;

		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nCancelUserUID, 1))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nCancelUserUID);
	}
	/// <summary>
	/// Reads through the JSON long view (l), so the UID is taken as a 64-bit value rather than
	/// through the i view the int fields use.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nCancelUserUID  = json["m1"].l;
	}
}

#endregion


#region cls FishingResGuildInviteCancel

/// <summary>
/// Response carrying only a return code at tag 1 and m1.
/// </summary>
public class FishingResGuildInviteCancel : BProtocolBase
{
	public FishingResGuildInviteCancel()
	{
		__iReturnCode = new BCryptInt();
	}
	#region response field
	private BCryptInt __iReturnCode;
	#endregion

	#region AccessProperties

	public int m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}
	/// <summary>
	/// Returns the stored code as it is, so code that works against BProtocolBase sees the same
	/// value that Read placed in the holder.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	

	public void Set(FishingResGuildInviteCancel v)
	{
		__iReturnCode.val             = v.m_iReturnCode             ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode             .SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))
			return false;

		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode     = json["m1"].i;
	}
}

#endregion


#region cls FishingReqDivisionApply

/// <summary>
/// Division request holding a 64-bit division UID, then two flags, at tags 1 to 3.
/// </summary>
public class FishingReqDivisionApply : BProtocolBase
{
	public FishingReqDivisionApply()
	{
		__nDivisionUID = new BCryptInt64();
		__bApply = new BCryptBool();
		__bAutoApply = new BCryptBool();
	}
	public FishingResDivisionApply NewRes
	{
		get
		{
			return new FishingResDivisionApply();
		}
	}

	public delegate void ResFunc(FishingResDivisionApply res);
	
	#region reqeust field
	private BCryptInt64 __nDivisionUID;
	private BCryptBool __bApply;
	private BCryptBool __bAutoApply;
	#endregion

	#region AccessProperties

	public long m_nDivisionUID
	{
		get
		{
			return __nDivisionUID.val;
		}
		set
		{
			__nDivisionUID.val = value;
		}
	}

	public bool m_bApply
	{
		get
		{
			return __bApply.val;
		}
		set
		{
			__bApply.val = value;
		}
	}

	public bool m_bAutoApply
	{
		get
		{
			return __bAutoApply.val;
		}
		set
		{
			__bAutoApply.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies the UID and both flags before the optional SetCrypt.
	/// </summary>
	public void Set(FishingReqDivisionApply v)
	{
		__nDivisionUID.val            = v.m_nDivisionUID            ;
		__bApply.val                  = v.m_bApply                  ;
		__bAutoApply.val              = v.m_bAutoApply              ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__nDivisionUID            .SetCrypt();
		__bApply                  .SetCrypt();
		__bAutoApply              .SetCrypt();
	}
	/// <summary>
	/// The UID is written first, then bApply at tag 2 and bAutoApply at tag 3; the two bools share
	/// a type, so swapping their tags on one side only would go unnoticed by the stream yet swap
	/// their meaning.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nDivisionUID, 1))
			return false;
		if(!s.Write(__bApply, 2))
			return false;
		if(!s.Write(__bAutoApply, 3))
			return false;

		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nDivisionUID, 1))
			return false;
		if(!s.Read(__bApply, 2))
			return false;
		if(!s.Read(__bAutoApply, 3))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nDivisionUID);
		json.SetField("m2", m_bApply);
		json.SetField("m3", m_bAutoApply);
	}
	/// <summary>
	/// The UID comes from the l view, and both flags come from the b view.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nDivisionUID    = json["m1"].l;
		m_bApply          = json["m2"].b;
		m_bAutoApply      = json["m3"].b;
	}
}

#endregion


#region cls FishingResDivisionApply

/// <summary>
/// Response with a return code, then the same two flags, at tags 1 to 3.
/// </summary>
public class FishingResDivisionApply : BProtocolBase
{
	public FishingResDivisionApply()
	{
		__iReturnCode = new BCryptInt();
		__bApply = new BCryptBool();
		__bAutoApply = new BCryptBool();
	}
	#region response field
	private BCryptInt __iReturnCode;
	private BCryptBool __bApply;
	private BCryptBool __bAutoApply;
	#endregion

	#region AccessProperties

	public int m_iReturnCode
	{
		get
		{
			return __iReturnCode.val;
		}
		set
		{
			__iReturnCode.val = value;
		}
	}

	public bool m_bApply
	{
		get
		{
			return __bApply.val;
		}
		set
		{
			__bApply.val = value;
		}
	}

	public bool m_bAutoApply
	{
		get
		{
			return __bAutoApply.val;
		}
		set
		{
			__bAutoApply.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	

	/// <summary>
	/// Copies the code and both flags, then applies SetCrypt only when IsCrypt is true.
	/// </summary>
	public void Set(FishingResDivisionApply v)
	{
		__iReturnCode.val             = v.m_iReturnCode             ;
		__bApply.val                  = v.m_bApply                  ;
		__bAutoApply.val              = v.m_bAutoApply              ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();

		__iReturnCode             .SetCrypt();
		__bApply                  .SetCrypt();
		__bAutoApply              .SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__iReturnCode, 1))
			return false;
		if(!s.Write(__bApply, 2))
			return false;
		if(!s.Write(__bAutoApply, 3))
			return false;

		return true;
	}
	/// <summary>
	/// Reads the code first, then the two flags in the order Write uses.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__iReturnCode, 1))
			return false;
		if(!s.Read(__bApply, 2))
			return false;
		if(!s.Read(__bAutoApply, 3))
			return false;

		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_bApply);
		json.SetField("m3", m_bAutoApply);
	}
	public override void Read(JSONObject json)
	{
		m_iReturnCode     = json["m1"].i;
		m_bApply          = json["m2"].b;
		m_bAutoApply      = json["m3"].b;
	}
}

#endregion


#region cls FishingDivisionRankData

/// <summary>
/// Rank record with no NewRes, ResFunc or ReturnCode; it holds eight values at tags 1 to 8, with
/// the 64-bit fields at tags 2 and 5.
/// </summary>
public class FishingDivisionRankData : BProtocolBase
{
	public FishingDivisionRankData()
	{
		__strHubID = new BCryptString();
		__nHubUID = new BCryptInt64();
		__iLevel = new BCryptInt();
		__iRank = new BCryptInt();
		__nUserUID = new BCryptInt64();
		__iTier = new BCryptInt();
		__iPoint = new BCryptInt();
		__iTierPoint = new BCryptInt();
	}

	#region Field
	private BCryptString __strHubID;
	private BCryptInt64 __nHubUID;
	private BCryptInt __iLevel;
	private BCryptInt __iRank;
	private BCryptInt64 __nUserUID;
	private BCryptInt __iTier;
	private BCryptInt __iPoint;
	private BCryptInt __iTierPoint;
	#endregion


	#region AccessProperties

	public string m_strHubID
	{
		get
		{
			return __strHubID.val;
		}
		set
		{
			__strHubID.val = value;
		}
	}

	public long m_nHubUID
	{
		get
		{
			return __nHubUID.val;
		}
		set
		{
			__nHubUID.val = value;
		}
	}

	public int m_iLevel
	{
		get
		{
			return __iLevel.val;
		}
		set
		{
			__iLevel.val = value;
		}
	}

	public int m_iRank
	{
		get
		{
			return __iRank.val;
		}
		set
		{
			__iRank.val = value;
		}
	}

	public long m_nUserUID
	{
		get
		{
			return __nUserUID.val;
		}
		set
		{
			__nUserUID.val = value;
		}
	}

	public int m_iTier
	{
		get
		{
			return __iTier.val;
		}
		set
		{
			__iTier.val = value;
		}
	}

	public int m_iPoint
	{
		get
		{
			return __iPoint.val;
		}
		set
		{
			__iPoint.val = value;
		}
	}

	public int m_iTierPoint
	{
		get
		{
			return __iTierPoint.val;
		}
		set
		{
			__iTierPoint.val = value;
		}
	}
	#endregion

	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// Copies all eight values in declaration order, then runs SetCrypt only when IsCrypt is true.
	/// </summary>
	public void Set(FishingDivisionRankData v)
	{
		__strHubID.val                = v.m_strHubID                ;
		__nHubUID.val                 = v.m_nHubUID                 ;
		__iLevel.val                  = v.m_iLevel                  ;
		__iRank.val                   = v.m_iRank                   ;
		__nUserUID.val                = v.m_nUserUID                ;
		__iTier.val                   = v.m_iTier                   ;
		__iPoint.val                  = v.m_iPoint                  ;
		__iTierPoint.val              = v.m_iTierPoint              ;

		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	/// <summary>
	/// All eight holders get SetCrypt after the base step; a new field must be added here as well
	/// as to Set and to each serializer.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();

		__strHubID.SetCrypt();
		__nHubUID.SetCrypt();
		__iLevel.SetCrypt();
		__iRank.SetCrypt();
		__nUserUID.SetCrypt();
		__iTier.SetCrypt();
		__iPoint.SetCrypt();
		__iTierPoint.SetCrypt();
	}
	/// <summary>
	/// The tag order must stay in step with Read, because the string, long and int fields sit side
	/// by side, and a change made on one side only would pair tags with the wrong types.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__strHubID, 1))
			return false;
		if(!s.Write(__nHubUID, 2))
			return false;
		if(!s.Write(__iLevel, 3))
			return false;
		if(!s.Write(__iRank, 4))
			return false;
		if(!s.Write(__nUserUID, 5))
			return false;
		if(!s.Write(__iTier, 6))
			return false;
		if(!s.Write(__iPoint, 7))
			return false;
		if(!s.Write(__iTierPoint, 8))
			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__strHubID, 1))
			return false;
		if(!s.Read(__nHubUID, 2))
			return false;
		if(!s.Read(__iLevel, 3))
			return false;
		if(!s.Read(__iRank, 4))
			return false;
		if(!s.Read(__nUserUID, 5))
			return false;
		if(!s.Read(__iTier, 6))
			return false;
		if(!s.Read(__iPoint, 7))
			return false;
		if(!s.Read(__iTierPoint, 8))
			return false;
		return true;
	}

	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strHubID);
		json.SetField("m2", m_nHubUID);
		json.SetField("m3", m_iLevel);
		json.SetField("m4", m_iRank);
		json.SetField("m5", m_nUserUID);
		json.SetField("m6", m_iTier);
		json.SetField("m7", m_iPoint);
		json.SetField("m8", m_iTierPoint);
	}
	/// <summary>
	/// m2 and m5 use the l view to keep their 64-bit width; the other numeric keys use i, and m1
	/// uses str.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_strHubID        = json["m1"].str;
		m_nHubUID         = json["m2"].l;
		m_iLevel          = json["m3"].i;
		m_iRank           = json["m4"].i;
		m_nUserUID        = json["m5"].l;
		m_iTier           = json["m6"].i;
		m_iPoint          = json["m7"].i;
		m_iTierPoint      = json["m8"].i;
	}
}

#endregion


#region cls FishingReqDivisionRankList

/// <summary>
/// Request with no fields at all; only its type and its paired response carry meaning.
/// </summary>
public class FishingReqDivisionRankList : BProtocolBase
{
	public FishingReqDivisionRankList()
	{
	}
	public FishingResDivisionRankList NewRes
	{
		get
		{
			return new FishingResDivisionRankList();
		}
	}

	public delegate void ResFunc(FishingResDivisionRankList res);
	
	
	public override ushort PacketID()
	{
		return 0;
	}


	/// <summary>
	/// There is nothing to copy, so Set only runs the crypt step, and only when IsCrypt is true.
	/// </summary>
	public void Set(FishingReqDivisionRankList v)
	{
		if(IsCrypt)
		{
			SetCrypt();
		}
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
	}
	/// <summary>
	/// Writes nothing and reports success, so serializing this request always succeeds.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s)
	{
		return true;
	}
	/// <summary>
	/// Reads nothing and always returns true.
	/// </summary>
	public override bool Read(BProtocolStreamRead s)
	{
		return true;
	}

	/// <summary>
	/// Leaves the JSON object as it is; the Read below ignores its input in the same way.
	/// </summary>
	public override void Write(JSONObject json)
	{
	}
	public override void Read(JSONObject json)
	{
	}
}

#endregion
