/*
 * Builds the client request that completes a purchase. It carries nine string fields, each held in
 * a BCryptString wrapper and exposed through a plain string property. The fields travel two ways:
 * over a binary protocol stream tagged with byte field numbers, or as a JSONObject keyed by "m"
 * plus the same number. Set copies another instance and re-applies SetCrypt when IsCrypt is on,
 * and NewRes supplies the matching FishingResPurchaseEnd3 reply object.
 */
using UnityEngine;

public class FishingReqPurchaseEnd3 : BProtocolBase
{
	/// <summary>
	/// PacketID returns this value, so any change here changes the identifier the packet is sent
	/// and matched under.
	/// </summary>
	public static ushort PACKET_ID { get {return 178;} }

	public delegate void ResFunc( FishingResPurchaseEnd3 res);
	/// <summary>
	/// Each access constructs a new reply object, so two reads of NewRes yield two distinct
	/// instances with default values.
	/// </summary>
	public FishingResPurchaseEnd3 NewRes { get { return new FishingResPurchaseEnd3(); } }
	
	private BCryptString __strItemID; // 구입한 아이템 번호
	private BCryptString __strPrice; // 구입금액
	private BCryptString __strGoogleReceipt; // Google영수증
	private BCryptString __strGoogleSignature; // Google싸인값
	private BCryptString __strProductID; // 애플스토어인식번호
	private BCryptString __strTransactionID; // 트랜젝선ID
	private BCryptString __strTitle; // 상품명
	private BCryptString __strLeviBilling; // 레비결제여부 (Y,N)
	private BCryptString __strMarketID; // 안드로이드 마켓 지정 인식 번호
	
	/// <summary>
	/// Every wrapper must exist before use, because each property, Set, SetCrypt and both
	/// Read/Write pairs dereference these fields directly.
	/// </summary>
	public FishingReqPurchaseEnd3 ()
	{
		__strItemID = new BCryptString ();
		__strPrice = new BCryptString ();
		__strGoogleReceipt = new BCryptString ();
		__strGoogleSignature = new BCryptString ();
		__strProductID = new BCryptString ();
		__strTransactionID = new BCryptString ();
		__strTitle = new BCryptString ();
		__strLeviBilling = new BCryptString ();
		__strMarketID = new BCryptString ();
	}
	
	
	
	// 구입한 아이템 번호
	public string m_strItemID 
	{
		get { return __strItemID.val; }
		set { __strItemID.val = value; }
	}
	
	
	// 구입금액
	public string m_strPrice 
	{
		get { return __strPrice.val; }
		set { __strPrice.val = value; }
	}
	
	
	// Google영수증
	public string m_strGoogleReceipt 
	{
		get { return __strGoogleReceipt.val; }
		set { __strGoogleReceipt.val = value; }
	}
	
	
	// Google싸인값
	public string m_strGoogleSignature 
	{
		get { return __strGoogleSignature.val; }
		set { __strGoogleSignature.val = value; }
	}
	
	
	// 애플스토어인식번호
	public string m_strProductID 
	{
		get { return __strProductID.val; }
		set { __strProductID.val = value; }
	}
	
	
	// 트랜젝선ID
	public string m_strTransactionID 
	{
		get { return __strTransactionID.val; }
		set { __strTransactionID.val = value; }
	}
	
	
	// 상품명
	public string m_strTitle 
	{
		get { return __strTitle.val; }
		set { __strTitle.val = value; }
	}
	
	
	// 레비결제여부 (Y,N)
	public string m_strLeviBilling 
	{
		get { return __strLeviBilling.val; }
		set { __strLeviBilling.val = value; }
	}
	
	
	// 안드로이드 마켓 지정 인식 번호
	public string m_strMarketID 
	{
		get { return __strMarketID.val; }
		set { __strMarketID.val = value; }
	}
	

	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	
	/// <summary>
	/// Values are pulled through v's properties, so they arrive as plain strings from v's wrappers
	/// and are stored into this instance's wrappers. SetCrypt is then re-run only when IsCrypt is
	/// true.
	/// </summary>
	public void Set( FishingReqPurchaseEnd3 v)
	{
		__strItemID.val = v.m_strItemID;
		__strPrice.val = v.m_strPrice;
		__strGoogleReceipt.val = v.m_strGoogleReceipt;
		__strGoogleSignature.val = v.m_strGoogleSignature;
		__strProductID.val = v.m_strProductID;
		__strTransactionID.val = v.m_strTransactionID;
		__strTitle.val = v.m_strTitle;
		__strLeviBilling.val = v.m_strLeviBilling;
		__strMarketID.val = v.m_strMarketID;
		if( IsCrypt) {
			SetCrypt();
		}
	}
	
	/// <summary>
	/// The base state is handled first, then each of the nine wrappers. A field added to the class
	/// must also be added here, in Set, and in both Read/Write pairs.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strItemID.SetCrypt();
		__strPrice.SetCrypt();
		__strGoogleReceipt.SetCrypt();
		__strGoogleSignature.SetCrypt();
		__strProductID.SetCrypt();
		__strTransactionID.SetCrypt();
		__strTitle.SetCrypt();
		__strLeviBilling.SetCrypt();
		__strMarketID.SetCrypt();
	}
	
	
	/// <summary>
	/// Fields go out in a fixed order with tags 4–7 and 15–19; tags 8–14 are not used by this
	/// packet. The method returns false at the first failed write, so the stream may already hold
	/// the earlier fields.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s)
	{
		if( false == s.Write( __strItemID, ( byte)4 ) ) { // 구입한 아이템 번호
			return false;
		}
		if( false == s.Write( __strPrice, ( byte)5 ) ) { // 구입금액
			return false;
		}
		if( false == s.Write( __strGoogleReceipt, ( byte)6 ) ) { // Google영수증
			return false;
		}
		if( false == s.Write( __strGoogleSignature, ( byte)7 ) ) { // Google싸인값
			return false;
		}
		if( false == s.Write( __strProductID, ( byte)15 ) ) { // 애플스토어인식번호
			return false;
		}
		if( false == s.Write( __strTransactionID, ( byte)16 ) ) { // 트랜젝선ID
			return false;
		}
		if( false == s.Write( __strTitle, ( byte)17 ) ) { // 상품명
			return false;
		}
		if( false == s.Write( __strLeviBilling, ( byte)18 ) ) { // 레비결제여부 (Y,N)
			return false;
		}
		if( false == s.Write( __strMarketID, ( byte)19 ) ) { // 안드로이드 마켓 지정 인식 번호
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Order and tags must match Write exactly. On a failed read the earlier fields already hold
	/// new values while the later ones keep their previous contents.
	/// </summary>
	public override bool Read( BProtocolStreamRead s)
	{
		if( false == s.Read( __strItemID, ( byte)4 ) ) { // 구입한 아이템 번호
			return false;
		}
		if( false == s.Read( __strPrice, ( byte)5 ) ) { // 구입금액
			return false;
		}
		if( false == s.Read( __strGoogleReceipt, ( byte)6 ) ) { // Google영수증
			return false;
		}
		if( false == s.Read( __strGoogleSignature, ( byte)7 ) ) { // Google싸인값
			return false;
		}
		if( false == s.Read( __strProductID, ( byte)15 ) ) { // 애플스토어인식번호
			return false;
		}
		if( false == s.Read( __strTransactionID, ( byte)16 ) ) { // 트랜젝선ID
			return false;
		}
		if( false == s.Read( __strTitle, ( byte)17 ) ) { // 상품명
			return false;
		}
		if( false == s.Read( __strLeviBilling, ( byte)18 ) ) { // 레비결제여부 (Y,N)
			return false;
		}
		if( false == s.Read( __strMarketID, ( byte)19 ) ) { // 안드로이드 마켓 지정 인식 번호
			return false;
		}
		return true;
	} // Read
	
	/// <summary>
	/// Each JSON key is "m" followed by the same tag number the stream uses, e.g. the price field
	/// with tag 5 becomes "m5".
	/// </summary>
	public override void Write( JSONObject json)
	{	
		json.SetField("m4", m_strItemID); // m4:구입한 아이템 번호
		json.SetField("m5", m_strPrice); // m5:구입금액
		json.SetField("m6", m_strGoogleReceipt); // m6:Google영수증
		json.SetField("m7", m_strGoogleSignature); // m7:Google싸인값
		json.SetField("m15", m_strProductID); // m15:애플스토어인식번호
		json.SetField("m16", m_strTransactionID); // m16:트랜젝선ID
		json.SetField("m17", m_strTitle); // m17:상품명
		json.SetField("m18", m_strLeviBilling); // m18:레비결제여부 (Y,N)
		json.SetField("m19", m_strMarketID); // m19:안드로이드 마켓 지정 인식 번호

		
	} // Write
	
	/// <summary>
	/// Assignments go through the properties, so each string lands in its wrapper's val setter just
	/// as a direct property set would.
	/// </summary>
	public override void Read( JSONObject json)
	{
		{ // m4:구입한 아이템 번호
			m_strItemID = json["m4"].str;
		}
		{ // m5:구입금액
			m_strPrice = json["m5"].str;
		}
		{ // m6:Google영수증
			m_strGoogleReceipt = json["m6"].str;
		}
		{ // m7:Google싸인값
			m_strGoogleSignature = json["m7"].str;
		}
		{ // m15:애플스토어인식번호
			m_strProductID = json["m15"].str;
		}
		{ // m16:트랜젝선ID
			m_strTransactionID = json["m16"].str;
		}
		{ // m17:상품명
			m_strTitle = json["m17"].str;
		}
		{ // m18:레비결제여부 (Y,N)
			m_strLeviBilling = json["m18"].str;
		}
		{ // m19:안드로이드 마켓 지정 인식 번호
			m_strMarketID = json["m19"].str;
		}
	} // Read
} // public class
