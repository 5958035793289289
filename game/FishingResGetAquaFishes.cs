/*
 * Response packet 28 answers the aqua fish request, packet 27. It holds a return code, a list of
 * aqua fish entries and a hub UID, under tags 1, 3 and 4 with keys "m1", "m3" and "m4". The list
 * field has no setter, so its contents are copied, read and written in place. UnityEngine supplies
 * the JSON error log.
 */
using UnityEngine;

public class FishingResGetAquaFishes : BProtocolBase
{
	public const int ReturnCode_Fail_DB = -1;

	BCryptInt __iReturnCode;
	BCryptList<FishingAquaFish> __listAquaFish;
	BCryptInt64 __nHubUID;
	
	public FishingResGetAquaFishes()
	{
		__iReturnCode = new BCryptInt();
		__listAquaFish = new BCryptList<FishingAquaFish>();
		__nHubUID = new BCryptInt64();
	}

	public static ushort PACKET_ID { get { return 28; } }

	public int m_iReturnCode { get { return __iReturnCode.val; } set { __iReturnCode.val = value; } }
	public BCryptList<FishingAquaFish> m_listAquaFish { get { return __listAquaFish; } }
	public long m_nHubUID { get { return __nHubUID.val; } set { __nHubUID.val = value; } }
	
	
	public override ushort PacketID() { return PACKET_ID; }

	public override int ReturnCode() { return m_iReturnCode; }
	
	public void Set(FishingResGetAquaFishes v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		// The list is copied through its own Set, so this object keeps its own list instance.
		__listAquaFish.Set(v.m_listAquaFish);
		__nHubUID.val = v.m_nHubUID;
		
		if (IsCrypt)
		{
			SetCrypt();
		}
	}

	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__listAquaFish.SetCrypt();
		__nHubUID.SetCrypt();
	}

	public override bool Write(BProtocolStreamWrite s)
	{
		if (!s.Write(__iReturnCode, 1)) { return false; }
		// The list sits between the scalars under tag 3. Both stream methods and both JSON methods
		// keep the order 1, 3, 4.
		if (!s.WriteArray(m_listAquaFish, 3)) { return false; }
		if (!s.Write(__nHubUID, 4)) { return false; }
		return true;
	}

	public override bool Read(BProtocolStreamRead s)
	{
		if (!s.Read(__iReturnCode, 1)) { return false; }
		if (!s.ReadArray(m_listAquaFish, 3)) { return false; }
		if (!s.Read(__nHubUID, 4)) { return false; }
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		JSONObject arrm3 = JSONObject.arr;
		foreach(FishingAquaFish val in m_listAquaFish)
		{
			JSONObject jsonf = JSONObject.obj;
			val.Write(jsonf);
			arrm3.Add(jsonf);
		}	
		json.SetField("m3", arrm3);
		json.SetField("m4", m_nHubUID);
	}
	
	public override void Read(JSONObject json)
	{
		m_iReturnCode = json["m1"].i;
		if(json["m3"].type == JSONObject.Type.ARRAY)
		{
			JSONObject arrm3 = json["m3"];
			// Only object entries become FishingAquaFish values. Others are skipped, with a log
			// when D.L is true, and the list is appended to rather than cleared.
			foreach(JSONObject jsonf in arrm3.list)
			{
				if(jsonf.type != JSONObject.Type.OBJECT)
				{
					if(D.L) { Debug.LogError("json is not object," + jsonf.type); }
					continue;
				}
				
				FishingAquaFish val = new FishingAquaFish();
				val.Read(jsonf);
				m_listAquaFish.Add(val);
			}
		}
		m_nHubUID = json["m4"].l;
	}
}
