/*
 * Holds a guild invitation: its own UID, a date string and a full FishingGuild, moved through the
 * same stream, JSON, Set and SetCrypt paths as FishingGuild, with the nested guild handled under
 * tag 4 by that class's own methods.
 */
using UnityEngine;
public class FishingGuildInvite : BProtocolBase
{
	private BCryptInt64 __nGuildInviteUID; // m1
	private BCryptString __strDate; // m3
	private FishingGuild __guild; // m4
	
	public FishingGuildInvite()
	{
		__nGuildInviteUID = new BCryptInt64();
		__strDate = new BCryptString();
		__guild = new FishingGuild();
	}

	public long m_nGuildInviteUID
	{
		get{ return __nGuildInviteUID.val; }
		set{ __nGuildInviteUID.val = value; }
	}
	
	public string m_strDate
	{
		get{ return __strDate.val; }
		set{ __strDate.val = value; }
	}
	
	/// <summary>
	/// There is no setter, so the nested guild is changed in place through m_guild_Set or Set,
	/// which copy into the instance built by the constructor.
	/// </summary>
	public FishingGuild m_guild
	{
		get
		{
			return __guild;
		}
	}
	

	public override ushort PacketID()
	{
		return 0;
	}
	
	public void Set(FishingGuildInvite v)
	{
		__nGuildInviteUID.val = v.m_nGuildInviteUID;
		__strDate.val = v.m_strDate;
		__guild.Set(v.m_guild);
		
		if(IsCrypt)
		{
			SetCrypt();
		}
	}

	public void m_guild_Set(FishingGuild v)
	{
		__guild.Set(v);
	}
	
	public override void SetCrypt()
	{
		base.SetCrypt();
		__nGuildInviteUID.SetCrypt();
		__strDate.SetCrypt();
		__guild.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if(!s.Write(__nGuildInviteUID, 1))
		{
			return false;
		}
		if(!s.Write(__strDate, 3))
		{
			return false;
		}
		// Tag 2 has no field, and the nested guild goes out as a single class value under tag 4.
		if(!s.WriteClass<FishingGuild>(m_guild, 4))
		{
			return false;
		}

		return true;
	}
	
	public override bool Read(BProtocolStreamRead s)
	{
		if(!s.Read(__nGuildInviteUID,	1))
		{
			return false;
		}
		if(!s.Read(__strDate,	3))
		{
			return false;
		}
		if(!s.ReadClass<FishingGuild>(m_guild,	4))
		{
			return false;
		}

		return true;
	}
	
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_nGuildInviteUID);
		json.SetField("m3", m_strDate);
		
		JSONObject m4 = JSONObject.obj;
		m_guild.Write(m4);
		json.SetField("m4", m4);
	}
	
	/// <summary>
	/// Unlike the list items in FishingGuild, json["m4"] is passed to FishingGuild.Read without an
	/// object-type check, and that Read appends to the guild's lists without clearing them.
	/// </summary>
	public override void Read(JSONObject json)
	{
		m_nGuildInviteUID = json["m1"].l;
		m_strDate = json["m3"].str;
		m_guild.Read(json["m4"]);
	}
}
