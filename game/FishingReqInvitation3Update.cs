/*
 * Request packet 196, carrying a scoped ID string and a list of received-invite entries; the reply
 * is FishingResInvitation3Update, packet 197. The list property returns the list wrapper itself
 * and has no setter, so callers fill it in place. Set copies it through the list's own Set, and
 * SetCrypt forwards to the list as it does to the string.
 */
using UnityEngine;
using System;

public class FishingReqInvitation3Update : BProtocolBase
{
	public static ushort PACKET_ID { get { return 196; } }
	BCryptString __strFacebookAppScopedID;
	public string m_strFacebookAppScopedID { get { return __strFacebookAppScopedID.val; } set { __strFacebookAppScopedID.val = value; } }
	BCryptList<FriendFacebookReceivedInvite> __listReceivedInvite;
	public BCryptList<FriendFacebookReceivedInvite> m_listReceivedInvite { get { return __listReceivedInvite; } }
	public FishingResInvitation3Update NewRes { get { return new FishingResInvitation3Update(); } }
	public FishingReqInvitation3Update()
	{
		__strFacebookAppScopedID = new BCryptString();
		__listReceivedInvite = new BCryptList<FriendFacebookReceivedInvite>();
	}
	public override ushort PacketID() { return PACKET_ID; }
	public void Set(FishingReqInvitation3Update v)
	{
		__strFacebookAppScopedID.val = v.m_strFacebookAppScopedID;
		__listReceivedInvite.Set(v.m_listReceivedInvite);
		if (IsCrypt)
			SetCrypt();
	}
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strFacebookAppScopedID.SetCrypt();
		__listReceivedInvite.SetCrypt();
	}
	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__strFacebookAppScopedID, 1)) return false;
		// The list goes out as an array under tag 2, after the string at tag 1, and Read takes
		// them back in the same order.
		if (!s.WriteArray<FriendFacebookReceivedInvite>(m_listReceivedInvite, 2)) return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__strFacebookAppScopedID, 1)) return false;
		if (!s.ReadArray<FriendFacebookReceivedInvite>(m_listReceivedInvite, 2)) return false;
		return true;
	}
	public delegate void ResFunc(FishingResInvitation3Update res);
	public override void Write(JSONObject json)
	{
		json.SetField("m1", m_strFacebookAppScopedID);
		{
			// Each entry writes itself into its own JSON object, so an empty list still produces
			// an empty array under m2.
			JSONObject _arr = JSONObject.arr;
			foreach (FriendFacebookReceivedInvite _v in m_listReceivedInvite)
			{
				JSONObject _json = JSONObject.obj;
				_v.Write(_json);
				_arr.Add(_json);
			}
			json.SetField("m2", _arr);
		}
	}
	public override void Read(JSONObject json)
	{
		m_strFacebookAppScopedID = json["m1"].str;
		// If m2 is not an array, the list is left as it was. Entries are appended without clearing
		// first, so reading twice into the same object adds the entries twice.
		if (json["m2"].type == JSONObject.Type.ARRAY)
		{
			JSONObject _list = json["m2"];
			foreach (JSONObject _json in _list.list)
			{
				// Elements that are not objects are skipped: for [object, 5, object] two entries
				// are added, and the 5 is logged only under the D.L check.
				if (_json.type != JSONObject.Type.OBJECT)
				{
					if (D.L) Debug.LogError("json is not object," + _json.type);
					continue;
				}
				FriendFacebookReceivedInvite _v = new FriendFacebookReceivedInvite();
				_v.Read(_json);
				m_listReceivedInvite.Add(_v);
			}
		}
	}
}
