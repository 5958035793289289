/*
 * Wraps a single 64-bit UID in a BCryptInt64, exposed as m_nUID and as Key. It is serialized under
 * tag 1 in binary and under m1 in JSON.
 */
using UnityEngine;

public class FishingUID : BProtocolBase {
	public FishingUID(){
		__nUID = new BCryptInt64();
	}

	private BCryptInt64 __nUID;
	public long m_nUID {
		get {
			 return __nUID.val; 
		}
		set {
			 __nUID.val = value;
		}
	}
	public override ushort PacketID () { return 0; }
	public long Key { get { return m_nUID; } }

	/// <summary>
	/// Copies the UID from v and re-runs SetCrypt only when IsCrypt is true.
	/// </summary>
	public void Set(FishingUID v) {
		__nUID.val = v.m_nUID;
		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt ();
		__nUID.SetCrypt ();
	}

	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__nUID, 1))
			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__nUID, 1))
			return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_nUID);
	}
	public override void Read(JSONObject json) {
		m_nUID = json["m1"].l;
	}
}
