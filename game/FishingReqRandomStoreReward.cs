using UnityEngine;
using System;

/// <summary>
/// Request for a reward from the random item store. It travels as packet 176 and is answered by
/// FishingResRandomStoreReward (177).
/// </summary>
public class FishingReqRandomStoreReward : BProtocolBase
{
	/// <summary>
	/// Read-only so the wire identifier cannot be reassigned at runtime. Request and response IDs
	/// are paired as 176 and 177.
	/// </summary>
	public static ushort PACKET_ID { get {return 176;} }

	/// <summary>
	/// Signature for callbacks that receive this request's typed response.
	/// </summary>
	public delegate void ResFunc( FishingResRandomStoreReward res);
	/// <summary>
	/// Builds a fresh response on every read of the property, so each caller gets its own instance
	/// to fill.
	/// </summary>
	public FishingResRandomStoreReward NewRes { get { return new FishingResRandomStoreReward(); } }
	
	private BCryptString __strSelectItemID; // 선택한 아이템 ID
	private BCryptInt __iCashPrice; // 소비 캐쉬
	private BCryptInt __iGoldPrice; // 소비 골드
	/// <summary>
	/// The list is held by reference and has no public setter. Callers change its contents through
	/// m_listConsumableItem instead of replacing it.
	/// </summary>
	private BCryptList<ConsumableInfo> __listConsumableItem; // 소비재 아이템 리스트
	private BCryptInt __iItemLeftSlot; // 연장가능한 아이템 슬롯수
	private BCryptInt __iSocketLeftSlot; // 연장 가능한 소켓 슬롯수
	private BCryptBool __bNewMail; // 아이템 우편도착 유무
	
	public FishingReqRandomStoreReward ()
	{
		__strSelectItemID = new BCryptString ();
		__iCashPrice = new BCryptInt ();
		__iGoldPrice = new BCryptInt ();
		__listConsumableItem = new BCryptList<ConsumableInfo> ();
		__iItemLeftSlot = new BCryptInt ();
		__iSocketLeftSlot = new BCryptInt ();
		__bNewMail = new BCryptBool ();
	}
	
	
	
	// 선택한 아이템 ID
	public string m_strSelectItemID 
	{
		get { return __strSelectItemID.val; }
		set { __strSelectItemID.val = value; }
	}
	
	
	// 소비 캐쉬
	public int m_iCashPrice 
	{
		get { return __iCashPrice.val; }
		set { __iCashPrice.val = value; }
	}
	
	
	// 소비 골드
	public int m_iGoldPrice 
	{
		get { return __iGoldPrice.val; }
		set { __iGoldPrice.val = value; }
	}
	
	
	// 소비재 아이템 리스트
	public BCryptList<ConsumableInfo> m_listConsumableItem 
	{
		// Returns the live list itself, so anything added to it here is what gets written.
		get { return __listConsumableItem; }
	}
	
	
	// 연장가능한 아이템 슬롯수
	public int m_iItemLeftSlot 
	{
		get { return __iItemLeftSlot.val; }
		set { __iItemLeftSlot.val = value; }
	}
	
	
	// 연장 가능한 소켓 슬롯수
	public int m_iSocketLeftSlot 
	{
		get { return __iSocketLeftSlot.val; }
		set { __iSocketLeftSlot.val = value; }
	}
	
	
	// 아이템 우편도착 유무
	public bool m_bNewMail 
	{
		get { return __bNewMail.val; }
		set { __bNewMail.val = value; }
	}
	

	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	
	
	/// <summary>
	/// Copies every field from v. Scalars copy through their values, and the list copies through
	/// its own Set. If this message is protected (IsCrypt), protection is applied again afterwards
	/// so the copied values are covered too.
	/// </summary>
	public void Set( FishingReqRandomStoreReward v)
	{
		__strSelectItemID.val = v.m_strSelectItemID;
		__iCashPrice.val = v.m_iCashPrice;
		__iGoldPrice.val = v.m_iGoldPrice;
		__listConsumableItem.Set(v.m_listConsumableItem);
		__iItemLeftSlot.val = v.m_iItemLeftSlot;
		__iSocketLeftSlot.val = v.m_iSocketLeftSlot;
		__bNewMail.val = v.m_bNewMail;
		if( IsCrypt) {
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Applies protection to the base state first and then to every field. A field added to the
	/// class must also be added here, or it stays unprotected.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__strSelectItemID.SetCrypt();
		__iCashPrice.SetCrypt();
		__iGoldPrice.SetCrypt();
		__listConsumableItem.SetCrypt();
		__iItemLeftSlot.SetCrypt();
		__iSocketLeftSlot.SetCrypt();
		__bNewMail.SetCrypt();
	}
	
	
	/// <summary>
	/// Writes each field under a fixed tag from 1 to 7. Read must use the same tag for the same
	/// field, and tags must not be renumbered once peers depend on them. Stops at the first failed
	/// write and returns false, which can leave the stream partly written.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s)
	{
		if( false == s.Write( __strSelectItemID, 1 ) ) { // 선택한 아이템 ID
			return false;
		}
		if( false == s.Write( __iCashPrice, 2 ) ) { // 소비 캐쉬
			return false;
		}
		if( false == s.Write( __iGoldPrice, 3 ) ) { // 소비 골드
			return false;
		}
		// The list is written as one tagged array rather than as separate fields.
		if( false == s.WriteArray( m_listConsumableItem, 4 ) ) { // 소비재 아이템 리스트
			return false;
		}
		if( false == s.Write( __iItemLeftSlot, 5 ) ) { // 연장가능한 아이템 슬롯수
			return false;
		}
		if( false == s.Write( __iSocketLeftSlot, 6 ) ) { // 연장 가능한 소켓 슬롯수
			return false;
		}
		if( false == s.Write( __bNewMail, 7 ) ) { // 아이템 우편도착 유무
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Mirrors Write tag for tag. Returns false at the first field that cannot be read, and fields
	/// after it keep their previous values.
	/// </summary>
	public override bool Read( BProtocolStreamRead s)
	{
		if( false == s.Read( __strSelectItemID, 1 ) ) { // 선택한 아이템 ID
			return false;
		}
		if( false == s.Read( __iCashPrice, 2 ) ) { // 소비 캐쉬
			return false;
		}
		if( false == s.Read( __iGoldPrice, 3 ) ) { // 소비 골드
			return false;
		}
		if( false == s.ReadArray( m_listConsumableItem, 4 ) ) { // 소비재 아이템 리스트
			return false;
		}
		if( false == s.Read( __iItemLeftSlot, 5 ) ) { // 연장가능한 아이템 슬롯수
			return false;
		}
		if( false == s.Read( __iSocketLeftSlot, 6 ) ) { // 연장 가능한 소켓 슬롯수
			return false;
		}
		if( false == s.Read( __bNewMail, 7 ) ) { // 아이템 우편도착 유무
			return false;
		}
		return true;
	} // Read
	
	/// <summary>
	/// The JSON keys m1 to m7 follow the binary tag numbers, so the two encodings stay aligned
	/// field by field.
	/// </summary>
	public override void Write( JSONObject json)
	{	
		json.SetField("m1", m_strSelectItemID); // m1:선택한 아이템 ID
		json.SetField("m2", m_iCashPrice); // m2:소비 캐쉬
		json.SetField("m3", m_iGoldPrice); // m3:소비 골드
		// Each consumable is written as its own JSON object inside an array under m4.
		JSONObject listConsumableItemJson = JSONObject.arr;
		foreach( ConsumableInfo t in m_listConsumableItem)
		{
			JSONObject json_t = JSONObject.obj;
			t.Write(json_t);
			listConsumableItemJson.Add( json_t);
		}
		json.SetField("m4", listConsumableItemJson); // m4:소비재 아이템 리스트
		json.SetField("m5", m_iItemLeftSlot); // m5:연장가능한 아이템 슬롯수
		json.SetField("m6", m_iSocketLeftSlot); // m6:연장 가능한 소켓 슬롯수
		json.SetField("m7", m_bNewMail); // m7:아이템 우편도착 유무

		
	} // Write
	
	public override void Read( JSONObject json)
	{
		{ // m1:선택한 아이템 ID
			m_strSelectItemID = json["m1"].str;
		}
		{ // m2:소비 캐쉬
			m_iCashPrice = json["m2"].i;
		}
		{ // m3:소비 골드
			m_iGoldPrice = json["m3"].i;
		}
		{ // m4:소비재 아이템 리스트
			if( json["m4"].type != JSONObject.Type.NULL )
			{
				JSONObject listConsumableItemJson = json["m4"];
				foreach( JSONObject json_t in listConsumableItemJson.list)
				{
					if( json_t.type != JSONObject.Type.OBJECT ) {
						if( D.L) Debug.LogError( "json is not object," + json_t.type);
						continue;
					}
					ConsumableInfo t = new ConsumableInfo();
					t.Read(json_t);
					m_listConsumableItem.Add(t);
				}
			}
		}
		{ // m5:연장가능한 아이템 슬롯수
			m_iItemLeftSlot = json["m5"].i;
		}
		{ // m6:연장 가능한 소켓 슬롯수
			m_iSocketLeftSlot = json["m6"].i;
		}
		{ // m7:아이템 우편도착 유무
			m_bNewMail = json["m7"].b;
		}
	} // Read
} // public class
