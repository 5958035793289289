/*
 * Holds an aquarium record made of an ID string, a list of FishingAquaFish entries and an upgrade
 * integer, each kept in a BCrypt wrapper behind a plain property. Set, SetCrypt, the binary Write
 * and Read and the JSON Write and Read all handle the same three fields. In both formats the
 * fields are numbered 1, 2 and 4, and the JSON keys are m1, m2 and m4.
 */
using UnityEngine;

public class FishingAquarium : BProtocolBase {
	public FishingAquarium(){
		__strAquariumID = new BCryptString();
		__listAquaFish = new BCryptList<FishingAquaFish>();
		__nAquariumUpgrade = new BCryptInt();
	}

	private BCryptString __strAquariumID;
	public string m_strAquariumID {
		get {
			 return __strAquariumID.val; 
		}
		set {
			 __strAquariumID.val = value;
		}
	}
	private BCryptList<FishingAquaFish> __listAquaFish;
	public BCryptList<FishingAquaFish> m_listAquaFish {
		get {
			 return __listAquaFish; 
		}
	}
	private BCryptInt __nAquariumUpgrade;
	public int m_nAquariumUpgrade {
		get {
			 return __nAquariumUpgrade.val; 
		}
		set {
			 __nAquariumUpgrade.val = value;
		}
	}
	public override ushort PacketID () { return 0; }
	public string Key { get { return m_strAquariumID; } }

	/// <summary>
	/// Copies all three values from v, and the fish list goes through the list's own Set. When
	/// IsCrypt is true, SetCrypt runs again on the new values.
	/// </summary>
	public void Set(FishingAquarium v) {
		__strAquariumID.val = v.m_strAquariumID;
		__listAquaFish.Set(v.m_listAquaFish);
		__nAquariumUpgrade.val = v.m_nAquariumUpgrade;
		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt ();
		__strAquariumID.SetCrypt ();
		__listAquaFish.SetCrypt ();
		__nAquariumUpgrade.SetCrypt ();
	}

	/// <summary>
	/// Writes tags 1, 2 and 4 in order. It returns false at the first failure, and the later fields
	/// stay unwritten, so Read must take the same tags in the same order.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__strAquariumID, 1))
			return false;
		if (!s.WriteArray<FishingAquaFish>(m_listAquaFish, 2))
			return false;
		if (!s.Write(__nAquariumUpgrade, 4))
			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__strAquariumID, 1))
			return false;
		if (!s.ReadArray<FishingAquaFish>(m_listAquaFish, 2))
			return false;
		if (!s.Read(__nAquariumUpgrade, 4))
			return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_strAquariumID);
		JSONObject jArray_m2 = JSONObject.arr;
		foreach(var iter in m_listAquaFish)
		{
			JSONObject add = JSONObject.obj;
			iter.Write(add);
			jArray_m2.Add(add);
		}
		json.SetField("m2", jArray_m2);
		json.SetField("m4", m_nAquariumUpgrade);
	}
	public override void Read(JSONObject json) {
		m_strAquariumID = json["m1"].str;
		// A non-array m2 leaves the list as it is. Entries that are not objects are logged when
		// D.L is true and then skipped. Each object becomes a new FishingAquaFish that is added to
		// m_listAquaFish.
		if(json["m2"].type == JSONObject.Type.ARRAY)
		{
			var arr = json["m2"];
			foreach(var json_m2 in arr.list)
			{
				if(json_m2.type != JSONObject.Type.OBJECT)
				{
					if (D.L) 
						Debug.LogError("json is not object," + json_m2.type);
					continue;
				}
				var newJson_m2 = new FishingAquaFish();
				newJson_m2.Read(json_m2);
				m_listAquaFish.Add(newJson_m2);
			}
		}
		m_nAquariumUpgrade = json["m4"].i;
	}
}
