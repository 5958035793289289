/*
 * Request message for packet 118, carrying three float health values and a catch flag, with NewRes
 * giving the FishingResFishRewardNamed that receives the reply. The values sit in BCrypt wrappers
 * behind forwarding properties. They are serialised either to the binary stream with tags 2 to 5
 * or to JSON under keys m2 to m5.
 */
using UnityEngine;

// AUTO GENERATE
/// <summary>
/// 네임드 몬스터를 잡았을때 캐쉬를 보상받아 준다.
/// </summary>
public class FishingReqFishRewardNamed : BProtocolBase {
	BCryptFloat __fMaxHp;
	BCryptFloat __fCurHp;
	BCryptFloat __fDecHp;
	BCryptBool __bCatch;

	public FishingReqFishRewardNamed() {
		__fMaxHp = new BCryptFloat();
		__fCurHp = new BCryptFloat();
		__fDecHp = new BCryptFloat();
		__bCatch = new BCryptBool();
	}

	public static ushort PACKET_ID	{ get { return  118; } }
	public FishingResFishRewardNamed NewRes { get { return new FishingResFishRewardNamed(); } }
	
	public float	m_fMaxHp	{ 
		get {
			return __fMaxHp.val;
		}
		set {
			__fMaxHp.val = value;
		}
	}


	public float	m_fCurHp	{ 
		get {
			return __fCurHp.val;
		}
		set {
			__fCurHp.val = value;
		}
	}


	public float	m_fDecHp	{ 
		get {
			return __fDecHp.val;
		}
		set {
			__fDecHp.val = value;
		}
	}


	/// <summary>
	/// 잡았는지 여부, 도망 안 치고 잡았을 때만 보상
	/// </summary>
	public bool	m_bCatch	{ 
		get {
			return __bCatch.val;
		}
		set {
			__bCatch.val = value;
		}
	}


	public override ushort PacketID() {
		return PACKET_ID;
	}


	/// <summary>
	/// Copies all four values from v (a null v throws), then runs SetCrypt only when IsCrypt is on.
	/// </summary>
	public void Set( FishingReqFishRewardNamed v ) {
		__fMaxHp.val = v.m_fMaxHp;
		__fCurHp.val = v.m_fCurHp;
		__fDecHp.val = v.m_fDecHp;
		__bCatch.val = v.m_bCatch;

		if (IsCrypt)
			SetCrypt();
	}
	
	
	public override void SetCrypt() {
		base.SetCrypt();
		__fMaxHp.SetCrypt();
		__fCurHp.SetCrypt();
		__fDecHp.SetCrypt();
		__bCatch.SetCrypt();
	}

	/// <summary>
	/// No field uses tag 1. The tags start at 2, Read expects the same numbers, and writing stops
	/// at the first failure.
	/// </summary>
	public override bool Write(BProtocolStreamWrite s) {
		if (!s.Write(__fMaxHp, 		2))		return false;
		if (!s.Write(__fCurHp, 		3))		return false;
		if (!s.Write(__fDecHp, 		4))		return false;
		if (!s.Write(__bCatch, 		5))		return false;
	
		return true;
	}

	public override bool Read(BProtocolStreamRead s) {
		if (!s.Read(__fMaxHp, 		2))		return false;
		if (!s.Read(__fCurHp, 		3))		return false;
		if (!s.Read(__fDecHp, 		4))		return false;
		if (!s.Read(__bCatch, 		5))		return false;
	
		return true;
	}
	
	

	/// <summary>
	/// Keys reuse the tag numbers, so this JSON form also begins at m2.
	/// </summary>
	public override void Write(JSONObject json) {
		json.SetField("m2", (float)m_fMaxHp);
		
		json.SetField("m3", (float)m_fCurHp);
		
		json.SetField("m4", (float)m_fDecHp);
		
		json.SetField("m5", m_bCatch);
	}

	public override void Read(JSONObject json) {
		m_fMaxHp = (float)json["m2"].f;
		m_fCurHp = (float)json["m3"].f;
		m_fDecHp = (float)json["m4"].f;
		m_bCatch = json["m5"].b;
	}

	public delegate void ResFunc( FishingResFishRewardNamed res );
}
