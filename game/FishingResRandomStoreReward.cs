using UnityEngine;

/// <summary>
/// Server result for the random store reward, packet 177. Most values come in pairs: an Add field
/// with the amount gained, and a plain field with the resulting total held.
/// </summary>
public class FishingResRandomStoreReward : BProtocolBase
{
	public static ushort PACKET_ID { get {return 177;} }
	
	/// <summary>
	/// Zero means success and every failure code is negative. Callers can branch on the sign as
	/// well as on the exact value.
	/// </summary>
	public const int ReturnCode_Success = 0; // 성공
	public const int ReturnCode_Fail_DB = -1; // DB 오류
	public const int ReturnCode_Fail_NotEnoughCash = -2; // 캐쉬 부족
	public const int ReturnCode_Fail_NotEnoughGold = -3; // 골드 부족
	public const int ReturnCode_Fail_NotEnoughTicket = -4; // 아이템 뽑기권 부족
	public const int ReturnCode_Fail_ContestAlreadyFinished = -5; // 낚시대회 종료
	
	/// <summary>
	/// Read m_iReturnCode before the other values. The shown constants do not establish which
	/// fields are set on failure.
	/// </summary>
	private BCryptInt __iReturnCode; // 처리 결과값
	private BCryptInt __iAddCash; // 증가된 캐쉬값
	private BCryptInt __iCash; // 보유 캐쉬
	private BCryptInt __iAddGold; // 증가된 골드값
	private BCryptInt __iGold; // 보유 골드
	private BCryptInt __iAddGacha; // 증가된 1단계 뽑기티켓
	private BCryptInt __iGacha; // 보유 1단계 뽑기티켓
	private BCryptInt __iAddGachaGold; // 증가된 2단계 뽑기티켓
	private BCryptInt __iGachaGold; // 보유 2단계 뽑기티켓
	private BCryptInt __iAddGachaCash; // 증가된 2단계 프리미엄 뽑기티켓
	private BCryptInt __iGachaCash; // 보유 2단계 프리미엄 뽑기티켓
	private BCryptInt __iAddPearlGachaNormal; // 증가된 진주보상 뽑기권
	private BCryptInt __iPearlGachaNormal; // 보유 진주보상 뽑기권
	/// <summary>
	/// The Add field and the held field for premium pearl tickets have differently shaped names,
	/// but they sit on consecutive tags 14 and 15.
	/// </summary>
	private BCryptInt __iAddPearlGachaPremium; // 증가된 프리미엄 진주보상 뽑기권
	/// <summary>
	/// Pairs with __iAddPearlGachaPremium despite the Cash in its name. Keep the name as it is,
	/// because the property and JSON mapping refer to it.
	/// </summary>
	private BCryptInt __iPearlGachaCashPremium; // 보유 프리미엄 진주보상 뽑기권
	private BCryptInt __iAddPearlPoint; // 증가된 진주
	private BCryptInt __iPearlPoint; // 보유 진주
	private BCryptInt __iAddEnergy; // 증가된 에너지
	private BCryptInt __iEnergy; // 보유 에너지
	private BCryptBool __bNewMail; // 아이템 우편도착 유무
	private BCryptInt __iRewardAction; // 보상타입
	
	public FishingResRandomStoreReward ()
	{
		__iReturnCode = new BCryptInt ();
		__iAddCash = new BCryptInt ();
		__iCash = new BCryptInt ();
		__iAddGold = new BCryptInt ();
		__iGold = new BCryptInt ();
		__iAddGacha = new BCryptInt ();
		__iGacha = new BCryptInt ();
		__iAddGachaGold = new BCryptInt ();
		__iGachaGold = new BCryptInt ();
		__iAddGachaCash = new BCryptInt ();
		__iGachaCash = new BCryptInt ();
		__iAddPearlGachaNormal = new BCryptInt ();
		__iPearlGachaNormal = new BCryptInt ();
		__iAddPearlGachaPremium = new BCryptInt ();
		__iPearlGachaCashPremium = new BCryptInt ();
		__iAddPearlPoint = new BCryptInt ();
		__iPearlPoint = new BCryptInt ();
		__iAddEnergy = new BCryptInt ();
		__iEnergy = new BCryptInt ();
		__bNewMail = new BCryptBool ();
		__iRewardAction = new BCryptInt ();
	}
	
	
	
	// 처리 결과값
	public int m_iReturnCode 
	{
		get { return __iReturnCode.val; }
		set { __iReturnCode.val = value; }
	}
	
	
	// 증가된 캐쉬값
	public int m_iAddCash 
	{
		get { return __iAddCash.val; }
		set { __iAddCash.val = value; }
	}
	
	
	// 보유 캐쉬
	public int m_iCash 
	{
		get { return __iCash.val; }
		set { __iCash.val = value; }
	}
	
	
	// 증가된 골드값
	public int m_iAddGold 
	{
		get { return __iAddGold.val; }
		set { __iAddGold.val = value; }
	}
	
	
	// 보유 골드
	public int m_iGold 
	{
		get { return __iGold.val; }
		set { __iGold.val = value; }
	}
	
	
	// 증가된 1단계 뽑기티켓
	public int m_iAddGacha 
	{
		get { return __iAddGacha.val; }
		set { __iAddGacha.val = value; }
	}
	
	
	// 보유 1단계 뽑기티켓
	public int m_iGacha 
	{
		get { return __iGacha.val; }
		set { __iGacha.val = value; }
	}
	
	
	// 증가된 2단계 뽑기티켓
	public int m_iAddGachaGold 
	{
		get { return __iAddGachaGold.val; }
		set { __iAddGachaGold.val = value; }
	}
	
	
	// 보유 2단계 뽑기티켓
	public int m_iGachaGold 
	{
		get { return __iGachaGold.val; }
		set { __iGachaGold.val = value; }
	}
	
	
	// 증가된 2단계 프리미엄 뽑기티켓
	public int m_iAddGachaCash 
	{
		get { return __iAddGachaCash.val; }
		set { __iAddGachaCash.val = value; }
	}
	
	
	// 보유 2단계 프리미엄 뽑기티켓
	public int m_iGachaCash 
	{
		get { return __iGachaCash.val; }
		set { __iGachaCash.val = value; }
	}
	
	
	// 증가된 진주보상 뽑기권
	public int m_iAddPearlGachaNormal 
	{
		get { return __iAddPearlGachaNormal.val; }
		set { __iAddPearlGachaNormal.val = value; }
	}
	
	
	// 보유 진주보상 뽑기권
	public int m_iPearlGachaNormal 
	{
		get { return __iPearlGachaNormal.val; }
		set { __iPearlGachaNormal.val = value; }
	}
	
	
	// 증가된 프리미엄 진주보상 뽑기권
	public int m_iAddPearlGachaPremium 
	{
		get { return __iAddPearlGachaPremium.val; }
		set { __iAddPearlGachaPremium.val = value; }
	}
	
	
	// 보유 프리미엄 진주보상 뽑기권
	public int m_iPearlGachaCashPremium 
	{
		get { return __iPearlGachaCashPremium.val; }
		set { __iPearlGachaCashPremium.val = value; }
	}
	
	
	// 증가된 진주
	public int m_iAddPearlPoint 
	{
		get { return __iAddPearlPoint.val; }
		set { __iAddPearlPoint.val = value; }
	}
	
	
	// 보유 진주
	public int m_iPearlPoint 
	{
		get { return __iPearlPoint.val; }
		set { __iPearlPoint.val = value; }
	}
	
	
	// 증가된 에너지
	public int m_iAddEnergy 
	{
		get { return __iAddEnergy.val; }
		set { __iAddEnergy.val = value; }
	}
	
	
	// 보유 에너지
	public int m_iEnergy 
	{
		get { return __iEnergy.val; }
		set { __iEnergy.val = value; }
	}
	
	
	// 아이템 우편도착 유무
	public bool m_bNewMail 
	{
		get { return __bNewMail.val; }
		set { __bNewMail.val = value; }
	}
	
	
	// 보상타입
	public int m_iRewardAction 
	{
		get { return __iRewardAction.val; }
		set { __iRewardAction.val = value; }
	}
	

	
	public override ushort PacketID()
	{
		return PACKET_ID;
	}
	/// <summary>
	/// Exposes the result through the base type, so generic handling can check success without
	/// casting to this class.
	/// </summary>
	public override int ReturnCode()
	{
		return m_iReturnCode;
	}
	
	/// <summary>
	/// Copies all 21 fields from v, then re-applies protection if IsCrypt is set. A new field needs
	/// a line here, in SetCrypt, and in both Read and Write methods.
	/// </summary>
	public void Set( FishingResRandomStoreReward v)
	{
		__iReturnCode.val = v.m_iReturnCode;
		__iAddCash.val = v.m_iAddCash;
		__iCash.val = v.m_iCash;
		__iAddGold.val = v.m_iAddGold;
		__iGold.val = v.m_iGold;
		__iAddGacha.val = v.m_iAddGacha;
		__iGacha.val = v.m_iGacha;
		__iAddGachaGold.val = v.m_iAddGachaGold;
		__iGachaGold.val = v.m_iGachaGold;
		__iAddGachaCash.val = v.m_iAddGachaCash;
		__iGachaCash.val = v.m_iGachaCash;
		__iAddPearlGachaNormal.val = v.m_iAddPearlGachaNormal;
		__iPearlGachaNormal.val = v.m_iPearlGachaNormal;
		__iAddPearlGachaPremium.val = v.m_iAddPearlGachaPremium;
		__iPearlGachaCashPremium.val = v.m_iPearlGachaCashPremium;
		__iAddPearlPoint.val = v.m_iAddPearlPoint;
		__iPearlPoint.val = v.m_iPearlPoint;
		__iAddEnergy.val = v.m_iAddEnergy;
		__iEnergy.val = v.m_iEnergy;
		__bNewMail.val = v.m_bNewMail;
		__iRewardAction.val = v.m_iRewardAction;
		if( IsCrypt) {
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Base protection first, then each field. A field missing from this list is held unprotected.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		__iReturnCode.SetCrypt();
		__iAddCash.SetCrypt();
		__iCash.SetCrypt();
		__iAddGold.SetCrypt();
		__iGold.SetCrypt();
		__iAddGacha.SetCrypt();
		__iGacha.SetCrypt();
		__iAddGachaGold.SetCrypt();
		__iGachaGold.SetCrypt();
		__iAddGachaCash.SetCrypt();
		__iGachaCash.SetCrypt();
		__iAddPearlGachaNormal.SetCrypt();
		__iPearlGachaNormal.SetCrypt();
		__iAddPearlGachaPremium.SetCrypt();
		__iPearlGachaCashPremium.SetCrypt();
		__iAddPearlPoint.SetCrypt();
		__iPearlPoint.SetCrypt();
		__iAddEnergy.SetCrypt();
		__iEnergy.SetCrypt();
		__bNewMail.SetCrypt();
		__iRewardAction.SetCrypt();
	}
	
	
	/// <summary>
	/// The tags run contiguously from 1 to 21 in declaration order. Read must use identical
	/// numbers, and renumbering breaks compatibility with peers that use the old ones.
	/// </summary>
	public override bool Write( BProtocolStreamWrite s)
	{
		if( false == s.Write( __iReturnCode, 1 ) ) { // 처리 결과값
			return false;
		}
		if( false == s.Write( __iAddCash, 2 ) ) { // 증가된 캐쉬값
			return false;
		}
		if( false == s.Write( __iCash, 3 ) ) { // 보유 캐쉬
			return false;
		}
		if( false == s.Write( __iAddGold, 4 ) ) { // 증가된 골드값
			return false;
		}
		if( false == s.Write( __iGold, 5 ) ) { // 보유 골드
			return false;
		}
		if( false == s.Write( __iAddGacha, 6 ) ) { // 증가된 1단계 뽑기티켓
			return false;
		}
		if( false == s.Write( __iGacha, 7 ) ) { // 보유 1단계 뽑기티켓
			return false;
		}
		if( false == s.Write( __iAddGachaGold, 8 ) ) { // 증가된 2단계 뽑기티켓
			return false;
		}
		if( false == s.Write( __iGachaGold, 9 ) ) { // 보유 2단계 뽑기티켓
			return false;
		}
		if( false == s.Write( __iAddGachaCash, 10 ) ) { // 증가된 2단계 프리미엄 뽑기티켓
			return false;
		}
		if( false == s.Write( __iGachaCash, 11 ) ) { // 보유 2단계 프리미엄 뽑기티켓
			return false;
		}
		if( false == s.Write( __iAddPearlGachaNormal, 12 ) ) { // 증가된 진주보상 뽑기권
			return false;
		}
		if( false == s.Write( __iPearlGachaNormal, 13 ) ) { // 보유 진주보상 뽑기권
			return false;
		}
		if( false == s.Write( __iAddPearlGachaPremium, 14 ) ) { // 증가된 프리미엄 진주보상 뽑기권
			return false;
		}
		if( false == s.Write( __iPearlGachaCashPremium, 15 ) ) { // 보유 프리미엄 진주보상 뽑기권
			return false;
		}
		if( false == s.Write( __iAddPearlPoint, 16 ) ) { // 증가된 진주
			return false;
		}
		if( false == s.Write( __iPearlPoint, 17 ) ) { // 보유 진주
			return false;
		}
		if( false == s.Write( __iAddEnergy, 18 ) ) { // 증가된 에너지
			return false;
		}
		if( false == s.Write( __iEnergy, 19 ) ) { // 보유 에너지
			return false;
		}
		if( false == s.Write( __bNewMail, 20 ) ) { // 아이템 우편도착 유무
			return false;
		}
		if( false == s.Write( __iRewardAction, 21 ) ) { // 보상타입
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Mirrors Write exactly. The first failure returns false and leaves every later field
	/// unchanged.
	/// </summary>
	public override bool Read( BProtocolStreamRead s)
	{
		if( false == s.Read( __iReturnCode, 1 ) ) { // 처리 결과값
			return false;
		}
		if( false == s.Read( __iAddCash, 2 ) ) { // 증가된 캐쉬값
			return false;
		}
		if( false == s.Read( __iCash, 3 ) ) { // 보유 캐쉬
			return false;
		}
		if( false == s.Read( __iAddGold, 4 ) ) { // 증가된 골드값
			return false;
		}
		if( false == s.Read( __iGold, 5 ) ) { // 보유 골드
			return false;
		}
		if( false == s.Read( __iAddGacha, 6 ) ) { // 증가된 1단계 뽑기티켓
			return false;
		}
		if( false == s.Read( __iGacha, 7 ) ) { // 보유 1단계 뽑기티켓
			return false;
		}
		if( false == s.Read( __iAddGachaGold, 8 ) ) { // 증가된 2단계 뽑기티켓
			return false;
		}
		if( false == s.Read( __iGachaGold, 9 ) ) { // 보유 2단계 뽑기티켓
			return false;
		}
		if( false == s.Read( __iAddGachaCash, 10 ) ) { // 증가된 2단계 프리미엄 뽑기티켓
			return false;
		}
		if( false == s.Read( __iGachaCash, 11 ) ) { // 보유 2단계 프리미엄 뽑기티켓
			return false;
		}
		if( false == s.Read( __iAddPearlGachaNormal, 12 ) ) { // 증가된 진주보상 뽑기권
			return false;
		}
		if( false == s.Read( __iPearlGachaNormal, 13 ) ) { // 보유 진주보상 뽑기권
			return false;
		}
		if( false == s.Read( __iAddPearlGachaPremium, 14 ) ) { // 증가된 프리미엄 진주보상 뽑기권
			return false;
		}
		if( false == s.Read( __iPearlGachaCashPremium, 15 ) ) { // 보유 프리미엄 진주보상 뽑기권
			return false;
		}
		if( false == s.Read( __iAddPearlPoint, 16 ) ) { // 증가된 진주
			return false;
		}
		if( false == s.Read( __iPearlPoint, 17 ) ) { // 보유 진주
			return false;
		}
		if( false == s.Read( __iAddEnergy, 18 ) ) { // 증가된 에너지
			return false;
		}
		if( false == s.Read( __iEnergy, 19 ) ) { // 보유 에너지
			return false;
		}
		if( false == s.Read( __bNewMail, 20 ) ) { // 아이템 우편도착 유무
			return false;
		}
		if( false == s.Read( __iRewardAction, 21 ) ) { // 보상타입
			return false;
		}
		return true;
	} // Read
	
	/// <summary>
	/// JSON keys m1 to m21 match the binary tags one for one. For example, m15 carries
	/// m_iPearlGachaCashPremium, which is tag 15.
	/// </summary>
	public override void Write( JSONObject json)
	{	
		json.SetField("m1", m_iReturnCode); // m1:처리 결과값
		json.SetField("m2", m_iAddCash); // m2:증가된 캐쉬값
		json.SetField("m3", m_iCash); // m3:보유 캐쉬
		json.SetField("m4", m_iAddGold); // m4:증가된 골드값
		json.SetField("m5", m_iGold); // m5:보유 골드
		json.SetField("m6", m_iAddGacha); // m6:증가된 1단계 뽑기티켓
		json.SetField("m7", m_iGacha); // m7:보유 1단계 뽑기티켓
		json.SetField("m8", m_iAddGachaGold); // m8:증가된 2단계 뽑기티켓
		json.SetField("m9", m_iGachaGold); // m9:보유 2단계 뽑기티켓
		json.SetField("m10", m_iAddGachaCash); // m10:증가된 2단계 프리미엄 뽑기티켓
		json.SetField("m11", m_iGachaCash); // m11:보유 2단계 프리미엄 뽑기티켓
		json.SetField("m12", m_iAddPearlGachaNormal); // m12:증가된 진주보상 뽑기권
		json.SetField("m13", m_iPearlGachaNormal); // m13:보유 진주보상 뽑기권
		json.SetField("m14", m_iAddPearlGachaPremium); // m14:증가된 프리미엄 진주보상 뽑기권
		json.SetField("m15", m_iPearlGachaCashPremium); // m15:보유 프리미엄 진주보상 뽑기권
		json.SetField("m16", m_iAddPearlPoint); // m16:증가된 진주
		json.SetField("m17", m_iPearlPoint); // m17:보유 진주
		json.SetField("m18", m_iAddEnergy); // m18:증가된 에너지
		json.SetField("m19", m_iEnergy); // m19:보유 에너지
		json.SetField("m20", m_bNewMail); // m20:아이템 우편도착 유무
		json.SetField("m21", m_iRewardAction); // m21:보상타입

		
	} // Write
	
	/// <summary>
	/// Integer values are read as JSON integers and narrowed with an int cast. A value outside int
	/// range would not survive the cast unchanged.
	/// </summary>
	public override void Read( JSONObject json)
	{
		{ // m1:처리 결과값
			m_iReturnCode = json["m1"].i;
		}
		{ // m2:증가된 캐쉬값
			m_iAddCash = json["m2"].i;
		}
		{ // m3:보유 캐쉬
			m_iCash = json["m3"].i;
		}
		{ // m4:증가된 골드값
			m_iAddGold = json["m4"].i;
		}
		{ // m5:보유 골드
			m_iGold = json["m5"].i;
		}
		{ // m6:증가된 1단계 뽑기티켓
			m_iAddGacha = json["m6"].i;
		}
		{ // m7:보유 1단계 뽑기티켓
			m_iGacha = json["m7"].i;
		}
		{ // m8:증가된 2단계 뽑기티켓
			m_iAddGachaGold = json["m8"].i;
		}
		{ // m9:보유 2단계 뽑기티켓
			m_iGachaGold = json["m9"].i;
		}
		{ // m10:증가된 2단계 프리미엄 뽑기티켓
			m_iAddGachaCash = json["m10"].i;
		}
		{ // m11:보유 2단계 프리미엄 뽑기티켓
			m_iGachaCash = json["m11"].i;
		}
		{ // m12:증가된 진주보상 뽑기권
			m_iAddPearlGachaNormal = json["m12"].i;
		}
		{ // m13:보유 진주보상 뽑기권
			m_iPearlGachaNormal = json["m13"].i;
		}
		{ // m14:증가된 프리미엄 진주보상 뽑기권
			m_iAddPearlGachaPremium = json["m14"].i;
		}
		{ // m15:보유 프리미엄 진주보상 뽑기권
			m_iPearlGachaCashPremium = json["m15"].i;
		}
		{ // m16:증가된 진주
			m_iAddPearlPoint = json["m16"].i;
		}
		{ // m17:보유 진주
			m_iPearlPoint = json["m17"].i;
		}
		{ // m18:증가된 에너지
			m_iAddEnergy = json["m18"].i;
		}
		{ // m19:보유 에너지
			m_iEnergy = json["m19"].i;
		}
		{ // m20:아이템 우편도착 유무
			m_bNewMail = json["m20"].b;
		}
		{ // m21:보상타입
			m_iRewardAction = json["m21"].i;
		}
	} // Read
} // public class
