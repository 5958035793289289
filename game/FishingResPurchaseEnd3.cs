using UnityEngine;

/// <summary>
/// Server result of purchase completion, packet 179. It reports the new totals, the amounts added,
/// and the remaining daily store purchases.
/// </summary>
public class FishingResPurchaseEnd3 : BProtocolBase
{
	/// <summary>
	/// Answers request 178.
	/// </summary>
	public static ushort PACKET_ID { get {return 179;} }
	
	/// <summary>
	/// DB error is the only result code defined in this class.
	/// </summary>
	public const int ReturnCode_Fail_DB = -1; // DB 오류
	
	/// <summary>
	/// Read m_iReturnCode first. ReturnCode() exposes the same value to generic handling.
	/// </summary>
	private BCryptInt __iReturnCode; // 결과값
	private BCryptInt __iCash; // 캐쉬
	private BCryptInt __iGold; // 골드
	private BCryptString __strPurchaseItemID; // 구입한 아이템 ID
	private BCryptInt __iAddGold; // 증가된 Gold
	private BCryptInt __iAddCash; // 증가된 Cash
	private BCryptInt __iDailyStoreLeftCount; // 일일 상점에 남은 구매횟수
	private BCryptString __strTransactionID; // 트랙젝션ID
	
	public FishingResPurchaseEnd3 ()
	{
		__iReturnCode = new BCryptInt ();
		__iCash = new BCryptInt ();
		__iGold = new BCryptInt ();
		__strPurchaseItemID = new BCryptString ();
		__iAddGold = new BCryptInt ();
		__iAddCash = new BCryptInt ();
		__iDailyStoreLeftCount = new BCryptInt ();
		__strTransactionID = new BCryptString ();
	}
	
	
	
	// 결과값
	public int m_iReturnCode 
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	
	
	// 캐쉬
	public int m_iCash 
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}
	
	
	// 골드
	public int m_iGold 
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}
	
	
	// 구입한 아이템 ID
	public string m_strPurchaseItemID 
	{
		get { return __strPurchaseItemID.val; }
		set { __strPurchaseItemID.val = value; }
	}
	
	
	// 증가된 Gold
	public int m_iAddGold 
	{
		get { return __iAddGold.val; }
		set { __iAddGold.val = value; }
	}
	
	
	// 증가된 Cash
	public int m_iAddCash 
	{
		get { return __iAddCash.val; }
		set { __iAddCash.val = value; }
	}
	
	
	// 일일 상점에 남은 구매횟수
	public int m_iDailyStoreLeftCount 
	{
		get { return __iDailyStoreLeftCount.val; }
		set { __iDailyStoreLeftCount.val = value; }
	}
	
	
	// 트랙젝션ID
	public string m_strTransactionID 
	{
		get { return __strTransactionID.val; }
		set { __strTransactionID.val = value; }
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
	/// Copies all eight fields from v, then re-applies protection if IsCrypt is set.
	/// </summary>
	public void Set( FishingResPurchaseEnd3 v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iCash.val = v.m_iCash;
		__iGold.val = v.m_iGold;
		__strPurchaseItemID.val = v.m_strPurchaseItemID;
		__iAddGold.val = v.m_iAddGold;
		__iAddCash.val = v.m_iAddCash;
		__iDailyStoreLeftCount.val = v.m_iDailyStoreLeftCount;
		__strTransactionID.val = v.m_strTransactionID;
		if( IsCrypt) {
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Base protection first, then each field. A new field must be added here to be protected.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iCash.SetCrypt();
		__iGold.SetCrypt();
		__strPurchaseItemID.SetCrypt();
		__iAddGold.SetCrypt();
		__iAddCash.SetCrypt();
		__iDailyStoreLeftCount.SetCrypt();
		__strTransactionID.SetCrypt();
	}
	
	
	/// <summary>
	/// The tags are 1 and 2 and then 5 to 10, with 3 and 4 unused. Keep these numbers fixed and
	/// identical in Read.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s)
	{
		if( false == s.Write( __iReturnCode, ( byte)1 ) ) { // 결과값
			return false;
		}
		if( false == s.Write( __iCash, ( byte)2 ) ) { // 캐쉬
			return false;
		}
		if( false == s.Write( __iGold, ( byte)5 ) ) { // 골드
			return false;
		}
		if( false == s.Write( __strPurchaseItemID, ( byte)6 ) ) { // 구입한 아이템 ID
			return false;
		}
		if( false == s.Write( __iAddGold, ( byte)7 ) ) { // 증가된 Gold
			return false;
		}
		if( false == s.Write( __iAddCash, ( byte)8 ) ) { // 증가된 Cash
			return false;
		}
		if( false == s.Write( __iDailyStoreLeftCount, ( byte)9 ) ) { // 일일 상점에 남은 구매횟수
			return false;
		}
		if( false == s.Write( __strTransactionID, ( byte)10 ) ) { // 트랙젝션ID
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Mirrors Write. The first failed read returns false and leaves later fields unchanged.
	/// </summary>
	public override bool Read( BProtocolStreamRead s)
	{
		if( false == s.Read( __iReturnCode, ( byte)1 ) ) { // 결과값
			return false;
		}
		if( false == s.Read( __iCash, ( byte)2 ) ) { // 캐쉬
			return false;
		}
		if( false == s.Read( __iGold, ( byte)5 ) ) { // 골드
			return false;
		}
		if( false == s.Read( __strPurchaseItemID, ( byte)6 ) ) { // 구입한 아이템 ID
			return false;
		}
		if( false == s.Read( __iAddGold, ( byte)7 ) ) { // 증가된 Gold
			return false;
		}
		if( false == s.Read( __iAddCash, ( byte)8 ) ) { // 증가된 Cash
			return false;
		}
		if( false == s.Read( __iDailyStoreLeftCount, ( byte)9 ) ) { // 일일 상점에 남은 구매횟수
			return false;
		}
		if( false == s.Read( __strTransactionID, ( byte)10 ) ) { // 트랙젝션ID
			return false;
		}
		return true;
	} // Read
	
	/// <summary>
	/// The JSON keys follow the binary tags, including the jump from m2 to m5.
	/// </summary>
	public override void Write( JSONObject json)
	{	
		json.SetField("m1", m_iReturnCode); // m1:결과값
		json.SetField("m2", m_iCash); // m2:캐쉬
		json.SetField("m5", m_iGold); // m5:골드
		json.SetField("m6", m_strPurchaseItemID); // m6:구입한 아이템 ID
		json.SetField("m7", m_iAddGold); // m7:증가된 Gold
		json.SetField("m8", m_iAddCash); // m8:증가된 Cash
		json.SetField("m9", m_iDailyStoreLeftCount); // m9:일일 상점에 남은 구매횟수
		json.SetField("m10", m_strTransactionID); // m10:트랙젝션ID

		
	} // Write
	
	public override void Read( JSONObject json)
	{
		{ // m1:결과값
			m_iReturnCode = (int) json["m1"].i;
		}
		{ // m2:캐쉬
			m_iCash = (int) json["m2"].i;
		}
		{ // m5:골드
			m_iGold = (int) json["m5"].i;
		}
		{ // m6:구입한 아이템 ID
			m_strPurchaseItemID = json["m6"].str;
		}
		{ // m7:증가된 Gold
			m_iAddGold = (int) json["m7"].i;
		}
		{ // m8:증가된 Cash
			m_iAddCash = (int) json["m8"].i;
		}
		{ // m9:일일 상점에 남은 구매횟수
			m_iDailyStoreLeftCount = (int) json["m9"].i;
		}
		{ // m10:트랙젝션ID
			m_strTransactionID = json["m10"].str;
		}
	} // Read
} // public class
