/*
 * Reply packet 169 answers FishingReqUsePearlPoint. It carries a return code, the 64-bit socket
 * item UID, a nested EquipSocketItemInfo, and two pearl point ints. Scalars sit in BCrypt wrappers
 * behind plain properties. The socket info is created once in the constructor and only filled in
 * place, by Set, m_socketData_Set, ReadClass and its own JSON Read. Fields use binary tags 1 to 5
 * and JSON keys "m1" to "m5" in declaration order.
 */
using UnityEngine;

public class FishingResUsePearlPoint : BProtocolBase {
	BCryptInt				__iReturnCode;
	BCryptInt64				__nSocketItemUID;
	/// <summary>
	/// The socket info is a plain class rather than a BCrypt wrapper, so it is handled through its
	/// own Set, SetCrypt, Write and Read methods.
	/// </summary>
	EquipSocketItemInfo	__socketData;
	BCryptInt				__iPearlPoint;
	BCryptInt				__iAddPearlPoint;

	public const int ReturnCode_Fail_DB		= -1;
	public const int ReturnCode_Fail_NotYet	= -2;

	public FishingResUsePearlPoint() : base () {
		__iReturnCode = new BCryptInt();
		__nSocketItemUID = new BCryptInt64();
		__socketData = new EquipSocketItemInfo();
		__iPearlPoint = new BCryptInt();
		__iAddPearlPoint = new BCryptInt();
	}

	public static ushort PACKET_ID
	{
		get
		{
			return 169;
		}
	}

	public int m_iReturnCode
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}

	public long m_nSocketItemUID
	{
		get { return __nSocketItemUID.val; }
		set { __nSocketItemUID.val = value; }
	}

	/// <summary>
	/// Getter only: the exposed object is always the one built in the constructor.
	/// </summary>
	public EquipSocketItemInfo m_socketData
	{
		get { return __socketData; }
	}

	public int m_iPearlPoint
	{
		get { return __iPearlPoint.val; }
		set { __iPearlPoint.val = value; }
	}

	public int m_iAddPearlPoint
	{
		get { return __iAddPearlPoint.val; }
		set { __iAddPearlPoint.val = value; }
	}

	public override ushort PacketID()
	{
		return PACKET_ID;
	}

	public override int ReturnCode()
	{
		return m_iReturnCode;
	}

	/// <summary>
	/// The socket info is filled through its own Set between the UID and the pearl points, and
	/// SetCrypt reruns afterward when IsCrypt is set.
	/// </summary>
	public void Set(FishingResUsePearlPoint v) {
		__iReturnCode.val = v.m_iReturnCode;
		__nSocketItemUID.val = v.m_nSocketItemUID;
		__socketData.Set(v.m_socketData);
		__iPearlPoint.val = v.m_iPearlPoint;
		__iAddPearlPoint.val = v.m_iAddPearlPoint;
		if(IsCrypt) {
			SetCrypt();
		}
	}
	/// <summary>
	/// Hands v to the held socket info's Set instead of replacing the field, so references already
	/// taken from m_socketData still point at the packet's data.
	/// </summary>
	public void m_socketData_Set(EquipSocketItemInfo v) { __socketData.Set(v);}

	public override void SetCrypt() {
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__nSocketItemUID.SetCrypt();
		__socketData.SetCrypt();
		__iPearlPoint.SetCrypt();
		__iAddPearlPoint.SetCrypt();
	}

	/// <summary>
	/// The socket info is written with WriteClass at tag 3, between the UID and the pearl point
	/// values. If any write returns false, the method stops there and the later fields are not
	/// written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if(!s.Write(__iReturnCode, 1)) return false;
		if(!s.Write(__nSocketItemUID, 2)) return false;
		if(!s.WriteClass<EquipSocketItemInfo>(m_socketData, 3)) return false;
		if(!s.Write(__iPearlPoint, 4)) return false;
		if(!s.Write(__iAddPearlPoint, 5)) return false;
		return true;
	}

	/// <summary>
	/// The read order and tags match Write. If the socket info fails at tag 3, both pearl point
	/// fields keep their previous values.
	/// </summary>
	public override bool Read(BProtocolStreamRead s) {
		if(!s.Read(__iReturnCode, 1)) return false;
		if(!s.Read(__nSocketItemUID, 2)) return false;
		if(!s.ReadClass<EquipSocketItemInfo>(m_socketData, 3)) return false;
		if(!s.Read(__iPearlPoint, 4)) return false;
		if(!s.Read(__iAddPearlPoint, 5)) return false;
		return true;
	}

	public override void Write(JSONObject json) {
		json.SetField("m1", m_iReturnCode);
		json.SetField("m2", m_nSocketItemUID);
		// The socket info goes into a nested JSON object under "m3", while the UID at "m2" is
		// written as a 64-bit number.
		JSONObject jsonsocketData = new JSONObject(JSONObject.Type.OBJECT);
		m_socketData.Write(jsonsocketData);
		json.SetField("m3", jsonsocketData);
		json.SetField("m4", m_iPearlPoint);
		json.SetField("m5", m_iAddPearlPoint);

	}

	public override void Read(JSONObject json) {
		m_iReturnCode = json["m1"].i;
		m_nSocketItemUID = json["m2"].l;
		// The "m3" node is handed to the socket info's Read without checking its type. The UID is
		// read with .l to keep its 64-bit range.
		m_socketData.Read(json["m3"]);
		m_iPearlPoint = json["m4"].i;
		m_iAddPearlPoint = json["m5"].i;
	}
}
