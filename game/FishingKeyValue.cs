/*
 * Pairs an ID string with a value string, both held in BCryptString wrappers behind plain
 * properties. Set, SetCrypt, the binary tags 1 and 2 and the JSON keys m1 and m2 all carry the two
 * fields, and Key returns the ID.
 */
using UnityEngine;

public class FishingKeyValue : BProtocolBase {
	public FishingKeyValue(){
		__strID = new BCryptString();
		__strValue = new BCryptString();
	}

	private BCryptString __strID;
	public string m_strID {
		get {
			 return __strID.val; 
		}
		set {
			 __strID.val = value;
		}
	}
	private BCryptString __strValue;
	public string m_strValue {
		get {
			 return __strValue.val; 
		}
		set {
			 __strValue.val = value;
		}
	}
	public override ushort PacketID () { return 0; }
	public string Key { get { return m_strID; } }

	public void Set(FishingKeyValue v) {
		__strID.val = v.m_strID;
		__strValue.val = v.m_strValue;
		if (IsCrypt) {
			SetCrypt ();
		}
	}

	public override void SetCrypt() {
		base.SetCrypt ();
		__strID.SetCrypt ();
		__strValue.SetCrypt ();
	}

	/// <summary>
	/// A failed ID write returns false at once, so the value is never written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__strID, 1))
			return false;
		if (!s.Write(__strValue, 2))
			return false;
		return true;
	}
	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__strID, 1))
			return false;
		if (!s.Read(__strValue, 2))
			return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_strID);
		json.SetField("m2", m_strValue);
	}
	/// <summary>
	/// Both strings are taken from the str of m1 and m2 without checking the node type.
	/// </summary>
	public override void Read(JSONObject json) {
		m_strID = json["m1"].str;
		m_strValue = json["m2"].str;
	}
}
