/*
 * Defines three protocol messages, each deriving from BProtocolBase: a fish-reward request, a
 * purchase-completion request, and the response to that purchase request. Every value sits in a
 * BCrypt wrapper field and is reached through a property that calls the wrapper's Get or Set. The
 * class-level methods all walk the same field list in a fixed order. Set takes each value from
 * another instance, SetCrypt runs the wrapper step on each field, Write and Read move fields
 * through a binary stream keyed by numeric tags, and the JSONObject overloads reuse those tags as
 * "m"-prefixed keys. Adding or removing a field means updating all of these walks with the same
 * tag.
 */
using UnityEngine;

//커스텀 FishingReqFishReward
public class FishingReqFishReward : BProtocolBase
{
	/// <summary>
	/// Callback type for handling the reply to this request. It takes a FishingResFishReward, the
	/// same type that NewRecvClass builds.
	/// </summary>
	public delegate void ResFunc(FishingResFishReward resRecv);
	
	/// <summary>
	/// Each private field below is a wrapper object created with the instance and never reassigned.
	/// Properties reach its value only through Get and Set, and every method in the class lists the
	/// fields in this same order.
	/// </summary>
	private	BCryptInt _nFishType = new BCryptInt();
	private	BCryptFloat _nRank = new BCryptFloat();
	private	BCryptString _strRarityName = new BCryptString();
	private	BCryptFloat _nFishSize = new BCryptFloat();
	private	BCryptInt _nRarity = new BCryptInt();
	/// <summary>
	/// This string is carried as its own field next to the sFishBait list further down, and each
	/// has its own tag (12 and 28).
	/// </summary>
	private	BCryptString _strConsumableList = new BCryptString();
	private	BCryptInt _nRewardCoin = new BCryptInt();
	private	BCryptInt _nRewardExp = new BCryptInt();
	private	BCryptFloat _fRewardSpCount = new BCryptFloat();
	private	BCryptString _strItemSubjectId = new BCryptString();
	private	BCryptString _strItemMessageId = new BCryptString();
	private	BCryptString _strItemIconId = new BCryptString();
	private	BCryptInt _nRewardItemId = new BCryptInt();
	private	BCryptBool _bIsMinLevelBonus = new BCryptBool();
	private	BCryptBool _bIsMinWeightBonus = new BCryptBool();
	private	BCryptBool _bIsMaxLevelBonus = new BCryptBool();
	private	BCryptBool _bIsMaxWeightBonus = new BCryptBool();
	private	BCryptBool _bIsMiracleTime = new BCryptBool();
	private	BCryptBool _bIsChampion = new BCryptBool();
	private	BCryptInt _nFatigueValue = new BCryptInt();
	private	BCryptBool _bIsTicketRollback = new BCryptBool();
	/// <summary>
	/// The bait list is a wrapper collection rather than a scalar. It is exposed by reference
	/// through sFishBait, which has no setter, so callers change entries on this instance's own
	/// list.
	/// </summary>
	private	BCryptList<ConsumableInfo> _sFishBait = new BCryptList<ConsumableInfo>();
	private	BCryptInt _nBonusExp = new BCryptInt();
	
	/// <summary>
	/// Fixed identifier of this message type. The instance method PacketID returns the same value,
	/// so code holding only the type can match it without creating an instance.
	/// </summary>
	public static ushort StaticPacketID {
		get { return 7; }
	}
	
	/// <summary>
	/// Returns a new, empty response object on every access, ready for a Read call to fill it.
	/// Nothing is cached between calls.
	/// </summary>
	public FishingResFishReward NewRecvClass {
		get { return new FishingResFishReward(); }
	}
	
	/// <summary>
	/// Each setter hands the value to the wrapper's Set and each getter reads it back through Get,
	/// so no property keeps a value of its own.
	/// </summary>
	public int nFishType {
		get { return _nFishType.Get(); }
		set { _nFishType.Set(value); }
	}
	public float nRank {
		get { return _nRank.Get(); }
		set { _nRank.Set(value); }
	}
	public string strRarityName {
		get { return _strRarityName.Get(); }
		set { _strRarityName.Set(value); }
	}
	public float nFishSize {
		get { return _nFishSize.Get(); }
		set { _nFishSize.Set(value); }
	}
	public int nRarity {
		get { return _nRarity.Get(); }
		set { _nRarity.Set(value); }
	}
	public string strConsumableList {
		get { return _strConsumableList.Get(); }
		set { _strConsumableList.Set(value); }
	}
	public int nRewardCoin {
		get { return _nRewardCoin.Get(); }
		set { _nRewardCoin.Set(value); }
	}
	public int nRewardExp {
		get { return _nRewardExp.Get(); }
		set { _nRewardExp.Set(value); }
	}
	public float fRewardSpCount {
		get { return _fRewardSpCount.Get(); }
		set { _fRewardSpCount.Set(value); }
	}
	public string strItemSubjectId {
		get { return _strItemSubjectId.Get(); }
		set { _strItemSubjectId.Set(value); }
	}
	public string strItemMessageId {
		get { return _strItemMessageId.Get(); }
		set { _strItemMessageId.Set(value); }
	}
	public string strItemIconId {
		get { return _strItemIconId.Get(); }
		set { _strItemIconId.Set(value); }
	}
	public int nRewardItemId {
		get { return _nRewardItemId.Get(); }
		set { _nRewardItemId.Set(value); }
	}
	public bool IsMinLevelBonus {
		get { return _bIsMinLevelBonus.Get(); }
		set { _bIsMinLevelBonus.Set(value); }
	}
	public bool IsMinWeightBonus {
		get { return _bIsMinWeightBonus.Get(); }
		set { _bIsMinWeightBonus.Set(value); }
	}
	public bool IsMaxLevelBonus {
		get { return _bIsMaxLevelBonus.Get(); }
		set { _bIsMaxLevelBonus.Set(value); }
	}
	public bool IsMaxWeightBonus {
		get { return _bIsMaxWeightBonus.Get(); }
		set { _bIsMaxWeightBonus.Set(value); }
	}
	public bool IsMiracleTime {
		get { return _bIsMiracleTime.Get(); }
		set { _bIsMiracleTime.Set(value); }
	}
	public bool IsChampion {
		get { return _bIsChampion.Get(); }
		set { _bIsChampion.Set(value); }
	}
	public int nFatigueValue {
		get { return _nFatigueValue.Get(); }
		set { _nFatigueValue.Set(value); }
	}
	public bool IsTicketRollback {
		get { return _bIsTicketRollback.Get(); }
		set { _bIsTicketRollback.Set(value); }
	}
	/// <summary>
	/// Unlike the other members, this returns the wrapper list itself rather than a value obtained
	/// through Get.
	/// </summary>
	public BCryptList<ConsumableInfo> sFishBait {
		get { return _sFishBait; }
	}
	public int nBonusExp {
		get { return _nBonusExp.Get(); }
		set { _nBonusExp.Set(value); }
	}
	/// <summary>
	/// Override of the base hook that reports which message this is. It defers to StaticPacketID so
	/// the two always agree.
	/// </summary>
	public override ushort PacketID()
	{
		return StaticPacketID;
	}
	
	/// <summary>
	/// Brings every field to the value held by rhs, in declaration order, reading each scalar
	/// through rhs's Get. For the bait list, the whole wrapper is passed to BCryptList's own Set,
	/// so how its entries are carried over is decided there.
	/// </summary>
	public void Set(FishingReqFishReward rhs)
	{
		_nFishType.Set(rhs._nFishType.Get());
		_nRank.Set(rhs._nRank.Get());
		_strRarityName.Set(rhs._strRarityName.Get());
		_nFishSize.Set(rhs._nFishSize.Get());
		_nRarity.Set(rhs._nRarity.Get());
		_strConsumableList.Set(rhs._strConsumableList.Get());
		_nRewardCoin.Set(rhs._nRewardCoin.Get());
		_nRewardExp.Set(rhs._nRewardExp.Get());
		_fRewardSpCount.Set(rhs._fRewardSpCount.Get());
		_strItemSubjectId.Set(rhs._strItemSubjectId.Get());
		_strItemMessageId.Set(rhs._strItemMessageId.Get());
		_strItemIconId.Set(rhs._strItemIconId.Get());
		_nRewardItemId.Set(rhs._nRewardItemId.Get());
		_bIsMinLevelBonus.Set(rhs._bIsMinLevelBonus.Get());
		_bIsMinWeightBonus.Set(rhs._bIsMinWeightBonus.Get());
		_bIsMaxLevelBonus.Set(rhs._bIsMaxLevelBonus.Get());
		_bIsMaxWeightBonus.Set(rhs._bIsMaxWeightBonus.Get());
		_bIsMiracleTime.Set(rhs._bIsMiracleTime.Get());
		_bIsChampion.Set(rhs._bIsChampion.Get());
		_nFatigueValue.Set(rhs._nFatigueValue.Get());
		_bIsTicketRollback.Set(rhs._bIsTicketRollback.Get());
		_sFishBait.Set(rhs._sFishBait);
		_nBonusExp.Set(rhs._nBonusExp.Get());
		// IsCrypt comes from the base class. When it is set, the full SetCrypt pass runs only
		// after all values are in place, so every field, including those that just received new
		// values, goes through that step together.
		if (IsCrypt)
		{
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Calls the base step first, then SetCrypt on each of the 23 wrapper fields. A field left out
	/// of this list would skip the step while all its neighbours receive it.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		_nFishType.SetCrypt();
		_nRank.SetCrypt();
		_strRarityName.SetCrypt();
		_nFishSize.SetCrypt();
		_nRarity.SetCrypt();
		_strConsumableList.SetCrypt();
		_nRewardCoin.SetCrypt();
		_nRewardExp.SetCrypt();
		_fRewardSpCount.SetCrypt();
		_strItemSubjectId.SetCrypt();
		_strItemMessageId.SetCrypt();
		_strItemIconId.SetCrypt();
		_nRewardItemId.SetCrypt();
		_bIsMinLevelBonus.SetCrypt();
		_bIsMinWeightBonus.SetCrypt();
		_bIsMaxLevelBonus.SetCrypt();
		_bIsMaxWeightBonus.SetCrypt();
		_bIsMiracleTime.SetCrypt();
		_bIsChampion.SetCrypt();
		_nFatigueValue.SetCrypt();
		_bIsTicketRollback.SetCrypt();
		_sFishBait.SetCrypt();
		_nBonusExp.SetCrypt();
	}
	
	/// <summary>
	/// Serialises the fields to the binary stream in a fixed order, each with a numeric tag. It
	/// returns false as soon as one write fails, leaving later fields unwritten, and returns true
	/// only after all 23 succeed.
	/// </summary>
	public override bool Write(BProtocolStreamWrite streamWrite)
	{
		// Tags are not consecutive (2, then 5, then 8, 9, 10, 12 and onward), so a field's tag
		// cannot be worked out from its position. Read must pair each field with the same tag, and
		// the JSON keys reuse these numbers as m2, m5 and so on.
		if (!streamWrite.Write(_nFishType, 2))
			return false;
		if (!streamWrite.Write(_nRank, 5))
			return false;
		if (!streamWrite.Write(_strRarityName, 8))
			return false;
		if (!streamWrite.Write(_nFishSize, 9))
			return false;
		if (!streamWrite.Write(_nRarity, 10))
			return false;
		if (!streamWrite.Write(_strConsumableList, 12))
			return false;
		if (!streamWrite.Write(_nRewardCoin, 13))
			return false;
		if (!streamWrite.Write(_nRewardExp, 14))
			return false;
		if (!streamWrite.Write(_fRewardSpCount, 15))
			return false;
		if (!streamWrite.Write(_strItemSubjectId, 16))
			return false;
		if (!streamWrite.Write(_strItemMessageId, 17))
			return false;
		if (!streamWrite.Write(_strItemIconId, 18))
			return false;
		if (!streamWrite.Write(_nRewardItemId, 19))
			return false;
		if (!streamWrite.Write(_bIsMinLevelBonus, 20))
			return false;
		if (!streamWrite.Write(_bIsMinWeightBonus, 21))
			return false;
		if (!streamWrite.Write(_bIsMaxLevelBonus, 22))
			return false;
		if (!streamWrite.Write(_bIsMaxWeightBonus, 23))
			return false;
		if (!streamWrite.Write(_bIsMiracleTime, 24))
			return false;
		if (!streamWrite.Write(_bIsChampion, 25))
			return false;
		if (!streamWrite.Write(_nFatigueValue, 26))
			return false;
		if (!streamWrite.Write(_bIsTicketRollback, 27))
			return false;
		// The list goes through WriteArray rather than Write, under tag 28, between the ticket
		// flag and the bonus experience.
		if (!streamWrite.WriteArray(_sFishBait, 28))
			return false;
		if (!streamWrite.Write(_nBonusExp, 29))
			return false;
		return true;
	}
	
	/// <summary>
	/// Mirror of Write: reads each field with the same tag in the same order and stops at the first
	/// failure, returning false. Fields before the failing one have already been overwritten; those
	/// after it keep their previous values.
	/// </summary>
	public override bool Read(BProtocolStreamRead streamRead)
	{
		if (!streamRead.Read(_nFishType, 2))
			return false;
		if (!streamRead.Read(_nRank, 5))
			return false;
		if (!streamRead.Read(_strRarityName, 8))
			return false;
		if (!streamRead.Read(_nFishSize, 9))
			return false;
		if (!streamRead.Read(_nRarity, 10))
			return false;
		if (!streamRead.Read(_strConsumableList, 12))
			return false;
		if (!streamRead.Read(_nRewardCoin, 13))
			return false;
		if (!streamRead.Read(_nRewardExp, 14))
			return false;
		if (!streamRead.Read(_fRewardSpCount, 15))
			return false;
		if (!streamRead.Read(_strItemSubjectId, 16))
			return false;
		if (!streamRead.Read(_strItemMessageId, 17))
			return false;
		if (!streamRead.Read(_strItemIconId, 18))
			return false;
		if (!streamRead.Read(_nRewardItemId, 19))
			return false;
		if (!streamRead.Read(_bIsMinLevelBonus, 20))
			return false;
		if (!streamRead.Read(_bIsMinWeightBonus, 21))
			return false;
		if (!streamRead.Read(_bIsMaxLevelBonus, 22))
			return false;
		if (!streamRead.Read(_bIsMaxWeightBonus, 23))
			return false;
		if (!streamRead.Read(_bIsMiracleTime, 24))
			return false;
		if (!streamRead.Read(_bIsChampion, 25))
			return false;
		if (!streamRead.Read(_nFatigueValue, 26))
			return false;
		if (!streamRead.Read(_bIsTicketRollback, 27))
			return false;
		// ReadArray fills the wrapper list in place. Whether existing entries are kept is decided
		// inside the stream reader.
		if (!streamRead.ReadArray(_sFishBait, 28))
			return false;
		if (!streamRead.Read(_nBonusExp, 29))
			return false;
		return true;
	}
	
	/// <summary>
	/// Builds a JSON form keyed by "m" plus the stream tag, e.g. nFishType under m2 and nRank under
	/// m5, so the binary and JSON formats share one numbering.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m2", nFishType);
		json.SetField("m5", nRank);
		json.SetField("m8", strRarityName);
		json.SetField("m9", nFishSize);
		json.SetField("m10", nRarity);
		json.SetField("m12", strConsumableList);
		json.SetField("m13", nRewardCoin);
		json.SetField("m14", nRewardExp);
		json.SetField("m15", fRewardSpCount);
		json.SetField("m16", strItemSubjectId);
		json.SetField("m17", strItemMessageId);
		json.SetField("m18", strItemIconId);
		json.SetField("m19", nRewardItemId);
		json.SetField("m20", IsMinLevelBonus);
		json.SetField("m21", IsMinWeightBonus);
		json.SetField("m22", IsMaxLevelBonus);
		json.SetField("m23", IsMaxWeightBonus);
		json.SetField("m24", IsMiracleTime);
		json.SetField("m25", IsChampion);
		json.SetField("m26", nFatigueValue);
		json.SetField("m27", IsTicketRollback);
		// The bait list becomes a JSON array of objects, with each ConsumableInfo writing itself
		// into a fresh object. An empty list still produces an empty array under m28.
		JSONObject jsonSFishBait = JSONObject.arr;
		foreach(ConsumableInfo listValue in sFishBait)
		{
			JSONObject jsonObject = JSONObject.obj;
			listValue.Write(jsonObject);
			jsonSFishBait.Add(jsonObject);
		}
		json.SetField("m28", jsonSFishBait);
		json.SetField("m29", nBonusExp);
	}
	
	/// <summary>
	/// Fills the properties from a JSON object using the m-prefixed keys written above. Each value
	/// goes through its property setter and from there into the matching wrapper.
	/// </summary>
	public override void Read(JSONObject json)
	{
		nFishType = json["m2"].n;
		nRank = json["m5"].f;
		strRarityName = json["m8"].str;
		nFishSize = json["m9"].f;
		nRarity = json["m10"].n;
		strConsumableList = json["m12"].str;
		nRewardCoin = json["m13"].n;
		nRewardExp = json["m14"].n;
		fRewardSpCount = json["m15"].f;
		strItemSubjectId = json["m16"].str;
		strItemMessageId = json["m17"].str;
		strItemIconId = json["m18"].str;
		nRewardItemId = json["m19"].n;
		IsMinLevelBonus = json["m20"].b;
		IsMinWeightBonus = json["m21"].b;
		IsMaxLevelBonus = json["m22"].b;
		IsMaxWeightBonus = json["m23"].b;
		IsMiracleTime = json["m24"].b;
		IsChampion = json["m25"].b;
		nFatigueValue = json["m26"].n;
		IsTicketRollback = json["m27"].b;
		{
			// The bait array is handled in its own block. If m28 is not an array, the loop is
			// skipped and the list is left exactly as it was.
			JSONObject jsonSFishBait = json["m28"];
			if (jsonSFishBait.type == JSONObject.Type.ARRAY)
				foreach(JSONObject jsonSFishBaitObject in jsonSFishBait.list)
				{
					// Elements that are not objects are skipped instead of aborting the read. The
					// error is logged only when D.logEnable is true, and the remaining elements
					// are still processed.
					if (jsonSFishBaitObject.type != JSONObject.Type.OBJECT)
					{
						if (D.logEnable)
							Debug.LogError("json is not object," + jsonSFishBaitObject.type);
						continue;
					}
					ConsumableInfo jsonObject = new ConsumableInfo();
					jsonObject.Read(jsonSFishBaitObject);
					// Each parsed entry is appended with Add. Nothing in this method empties
					// sFishBait first, so entries already in the list stay ahead of the new ones.
					sFishBait.Add(jsonObject);
				}
		}
		// Read after the bait block, in the same position Write gives it.
		nBonusExp = json["m29"].n;
	}
}
//커스텀 FishingReqPurchaseEnd2
public class FishingReqPurchaseEnd2 : BProtocolBase
{
	/// <summary>
	/// Callback type for handling the reply, taking the FishingResPurchaseEnd2 defined below.
	/// </summary>
	public delegate void ResFunc(FishingResPurchaseEnd2 resRecv);
	
	/// <summary>
	/// All 21 fields are strings held in wrapper objects, and every method walks them in this
	/// declaration order.
	/// </summary>
	private	BCryptString _strProductId = new BCryptString();
	private	BCryptString _strBillingPurchaseData = new BCryptString();
	private	BCryptString _strBillingPurchaseSignature = new BCryptString();
	private	BCryptString _strGoogleClientVer = new BCryptString();
	private	BCryptString _strPhoneId = new BCryptString();
	private	BCryptString _strClientMacId = new BCryptString();
	private	BCryptString _strModelName = new BCryptString();
	private	BCryptString _strCarrierCode = new BCryptString();
	private	BCryptString _strCountryCode = new BCryptString();
	private	BCryptString _strOsVer = new BCryptString();
	private	BCryptString _strGlVendor = new BCryptString();
	private	BCryptString _strGlRenderer = new BCryptString();
	private	BCryptString _strGlVersion = new BCryptString();
	private	BCryptString _strGlExtensions = new BCryptString();
	private	BCryptString _strCid = new BCryptString();
	private	BCryptString _strMid = new BCryptString();
	private	BCryptString _strClientIp = new BCryptString();
	private	BCryptString _strReceipt = new BCryptString();
	private	BCryptString _strPayment = new BCryptString();
	private	BCryptString _strServerVer = new BCryptString();
	private	BCryptString _strExtraData = new BCryptString();
	
	/// <summary>
	/// Identifier 35 for this request; the response type created by NewRecvClass reports 36.
	/// </summary>
	public static ushort StaticPacketID {
		get { return 35; }
	}
	
	/// <summary>
	/// Returns a new FishingResPurchaseEnd2 on each access: the object that a reply to this request
	/// is read into.
	/// </summary>
	public FishingResPurchaseEnd2 NewRecvClass {
		get { return new FishingResPurchaseEnd2(); }
	}
	
	public string strProductId {
		get { return _strProductId.Get(); }
		set { _strProductId.Set(value); }
	}
	public string strBillingPurchaseData {
		get { return _strBillingPurchaseData.Get(); }
		set { _strBillingPurchaseData.Set(value); }
	}
	public string strBillingPurchaseSignature {
		get { return _strBillingPurchaseSignature.Get(); }
		set { _strBillingPurchaseSignature.Set(value); }
	}
	public string strGoogleClientVer {
		get { return _strGoogleClientVer.Get(); }
		set { _strGoogleClientVer.Set(value); }
	}
	public string strPhoneId {
		get { return _strPhoneId.Get(); }
		set { _strPhoneId.Set(value); }
	}
	public string strClientMacId {
		get { return _strClientMacId.Get(); }
		set { _strClientMacId.Set(value); }
	}
	public string strModelName {
		get { return _strModelName.Get(); }
		set { _strModelName.Set(value); }
	}
	public string strCarrierCode {
		get { return _strCarrierCode.Get(); }
		set { _strCarrierCode.Set(value); }
	}
	public string strCountryCode {
		get { return _strCountryCode.Get(); }
		set { _strCountryCode.Set(value); }
	}
	public string strOsVer {
		get { return _strOsVer.Get(); }
		set { _strOsVer.Set(value); }
	}
	public string strGlVendor {
		get { return _strGlVendor.Get(); }
		set { _strGlVendor.Set(value); }
	}
	public string strGlRenderer {
		get { return _strGlRenderer.Get(); }
		set { _strGlRenderer.Set(value); }
	}
	public string strGlVersion {
		get { return _strGlVersion.Get(); }
		set { _strGlVersion.Set(value); }
	}
	public string strGlExtensions {
		get { return _strGlExtensions.Get(); }
		set { _strGlExtensions.Set(value); }
	}
	public string strCid {
		get { return _strCid.Get(); }
		set { _strCid.Set(value); }
	}
	public string strMid {
		get { return _strMid.Get(); }
		set { _strMid.Set(value); }
	}
	public string strClientIp {
		get { return _strClientIp.Get(); }
		set { _strClientIp.Set(value); }
	}
	public string strReceipt {
		get { return _strReceipt.Get(); }
		set { _strReceipt.Set(value); }
	}
	public string strPayment {
		get { return _strPayment.Get(); }
		set { _strPayment.Set(value); }
	}
	public string strServerVer {
		get { return _strServerVer.Get(); }
		set { _strServerVer.Set(value); }
	}
	public string strExtraData {
		get { return _strExtraData.Get(); }
		set { _strExtraData.Set(value); }
	}
	/// <summary>
	/// Same pattern as the reward request: the instance hook returns the static identifier.
	/// </summary>
	public override ushort PacketID()
	{
		return StaticPacketID;
	}
	
	/// <summary>
	/// Takes each of the 21 string values from rhs through its Get and stores it with Set. As in
	/// the reward request, it then runs SetCrypt when the base IsCrypt flag is on.
	/// </summary>
	public void Set(FishingReqPurchaseEnd2 rhs)
	{
		_strProductId.Set(rhs._strProductId.Get());
		_strBillingPurchaseData.Set(rhs._strBillingPurchaseData.Get());
		_strBillingPurchaseSignature.Set(rhs._strBillingPurchaseSignature.Get());
		_strGoogleClientVer.Set(rhs._strGoogleClientVer.Get());
		_strPhoneId.Set(rhs._strPhoneId.Get());
		_strClientMacId.Set(rhs._strClientMacId.Get());
		_strModelName.Set(rhs._strModelName.Get());
		_strCarrierCode.Set(rhs._strCarrierCode.Get());
		_strCountryCode.Set(rhs._strCountryCode.Get());
		_strOsVer.Set(rhs._strOsVer.Get());
		_strGlVendor.Set(rhs._strGlVendor.Get());
		_strGlRenderer.Set(rhs._strGlRenderer.Get());
		_strGlVersion.Set(rhs._strGlVersion.Get());
		_strGlExtensions.Set(rhs._strGlExtensions.Get());
		_strCid.Set(rhs._strCid.Get());
		_strMid.Set(rhs._strMid.Get());
		_strClientIp.Set(rhs._strClientIp.Get());
		_strReceipt.Set(rhs._strReceipt.Get());
		_strPayment.Set(rhs._strPayment.Get());
		_strServerVer.Set(rhs._strServerVer.Get());
		_strExtraData.Set(rhs._strExtraData.Get());
		if (IsCrypt)
		{
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Base step first, then each of the 21 string wrappers in declaration order. A new field has
	/// to be added here as well as in Set, both Write methods and both Read methods.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		_strProductId.SetCrypt();
		_strBillingPurchaseData.SetCrypt();
		_strBillingPurchaseSignature.SetCrypt();
		_strGoogleClientVer.SetCrypt();
		_strPhoneId.SetCrypt();
		_strClientMacId.SetCrypt();
		_strModelName.SetCrypt();
		_strCarrierCode.SetCrypt();
		_strCountryCode.SetCrypt();
		_strOsVer.SetCrypt();
		_strGlVendor.SetCrypt();
		_strGlRenderer.SetCrypt();
		_strGlVersion.SetCrypt();
		_strGlExtensions.SetCrypt();
		_strCid.SetCrypt();
		_strMid.SetCrypt();
		_strClientIp.SetCrypt();
		_strReceipt.SetCrypt();
		_strPayment.SetCrypt();
		_strServerVer.SetCrypt();
		_strExtraData.SetCrypt();
	}
	
	/// <summary>
	/// Writes the 21 strings with tags 4 through 24, one tag per field and no gaps. The first
	/// failed write returns false and the remaining strings are not written.
	/// </summary>
	public override bool Write(BProtocolStreamWrite streamWrite)
	{
		if (!streamWrite.Write(_strProductId, 4))
			return false;
		if (!streamWrite.Write(_strBillingPurchaseData, 5))
			return false;
		if (!streamWrite.Write(_strBillingPurchaseSignature, 6))
			return false;
		if (!streamWrite.Write(_strGoogleClientVer, 7))
			return false;
		if (!streamWrite.Write(_strPhoneId, 8))
			return false;
		if (!streamWrite.Write(_strClientMacId, 9))
			return false;
		if (!streamWrite.Write(_strModelName, 10))
			return false;
		if (!streamWrite.Write(_strCarrierCode, 11))
			return false;
		if (!streamWrite.Write(_strCountryCode, 12))
			return false;
		if (!streamWrite.Write(_strOsVer, 13))
			return false;
		if (!streamWrite.Write(_strGlVendor, 14))
			return false;
		if (!streamWrite.Write(_strGlRenderer, 15))
			return false;
		if (!streamWrite.Write(_strGlVersion, 16))
			return false;
		if (!streamWrite.Write(_strGlExtensions, 17))
			return false;
		if (!streamWrite.Write(_strCid, 18))
			return false;
		if (!streamWrite.Write(_strMid, 19))
			return false;
		if (!streamWrite.Write(_strClientIp, 20))
			return false;
		if (!streamWrite.Write(_strReceipt, 21))
			return false;
		if (!streamWrite.Write(_strPayment, 22))
			return false;
		if (!streamWrite.Write(_strServerVer, 23))
			return false;
		if (!streamWrite.Write(_strExtraData, 24))
			return false;
		return true;
	}
	
	/// <summary>
	/// Reads the same tags in the same order as Write. On a failure it returns false, with earlier
	/// fields already replaced and later ones untouched.
	/// </summary>
	public override bool Read(BProtocolStreamRead streamRead)
	{
		if (!streamRead.Read(_strProductId, 4))
			return false;
		if (!streamRead.Read(_strBillingPurchaseData, 5))
			return false;
		if (!streamRead.Read(_strBillingPurchaseSignature, 6))
			return false;
		if (!streamRead.Read(_strGoogleClientVer, 7))
			return false;
		if (!streamRead.Read(_strPhoneId, 8))
			return false;
		if (!streamRead.Read(_strClientMacId, 9))
			return false;
		if (!streamRead.Read(_strModelName, 10))
			return false;
		if (!streamRead.Read(_strCarrierCode, 11))
			return false;
		if (!streamRead.Read(_strCountryCode, 12))
			return false;
		if (!streamRead.Read(_strOsVer, 13))
			return false;
		if (!streamRead.Read(_strGlVendor, 14))
			return false;
		if (!streamRead.Read(_strGlRenderer, 15))
			return false;
		if (!streamRead.Read(_strGlVersion, 16))
			return false;
		if (!streamRead.Read(_strGlExtensions, 17))
			return false;
		if (!streamRead.Read(_strCid, 18))
			return false;
		if (!streamRead.Read(_strMid, 19))
			return false;
		if (!streamRead.Read(_strClientIp, 20))
			return false;
		if (!streamRead.Read(_strReceipt, 21))
			return false;
		if (!streamRead.Read(_strPayment, 22))
			return false;
		if (!streamRead.Read(_strServerVer, 23))
			return false;
		if (!streamRead.Read(_strExtraData, 24))
			return false;
		return true;
	}
	
	/// <summary>
	/// Stores each string under "m" plus its stream tag, running from m4 for the product ID to m24
	/// for the extra data.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m4", strProductId);
		json.SetField("m5", strBillingPurchaseData);
		json.SetField("m6", strBillingPurchaseSignature);
		json.SetField("m7", strGoogleClientVer);
		json.SetField("m8", strPhoneId);
		json.SetField("m9", strClientMacId);
		json.SetField("m10", strModelName);
		json.SetField("m11", strCarrierCode);
		json.SetField("m12", strCountryCode);
		json.SetField("m13", strOsVer);
		json.SetField("m14", strGlVendor);
		json.SetField("m15", strGlRenderer);
		json.SetField("m16", strGlVersion);
		json.SetField("m17", strGlExtensions);
		json.SetField("m18", strCid);
		json.SetField("m19", strMid);
		json.SetField("m20", strClientIp);
		json.SetField("m21", strReceipt);
		json.SetField("m22", strPayment);
		json.SetField("m23", strServerVer);
		json.SetField("m24", strExtraData);
	}
	
	/// <summary>
	/// Assigns each property from the .str of the matching key. There is no list here, so every
	/// member is a single lookup.
	/// </summary>
	public override void Read(JSONObject json)
	{
		strProductId = json["m4"].str;
		strBillingPurchaseData = json["m5"].str;
		strBillingPurchaseSignature = json["m6"].str;
		strGoogleClientVer = json["m7"].str;
		strPhoneId = json["m8"].str;
		strClientMacId = json["m9"].str;
		strModelName = json["m10"].str;
		strCarrierCode = json["m11"].str;
		strCountryCode = json["m12"].str;
		strOsVer = json["m13"].str;
		strGlVendor = json["m14"].str;
		strGlRenderer = json["m15"].str;
		strGlVersion = json["m16"].str;
		strGlExtensions = json["m17"].str;
		strCid = json["m18"].str;
		strMid = json["m19"].str;
		strClientIp = json["m20"].str;
		strReceipt = json["m21"].str;
		strPayment = json["m22"].str;
		strServerVer = json["m23"].str;
		strExtraData = json["m24"].str;
	}
}
//커스텀 FishingResPurchaseEnd2
public class FishingResPurchaseEnd2 : BProtocolBase
{
	/// <summary>
	/// The value that the name marks as success for iErrorCode, and so for ReturnCode. It is -1, so
	/// an error code of 0 does not match it.
	/// </summary>
	public const int	ReturnCode_Success = -1;
	
	/// <summary>
	/// Seven wrapper fields, six integers and one string. This class has no ResFunc or
	/// NewRecvClass; it is the type that FishingReqPurchaseEnd2.NewRecvClass produces.
	/// </summary>
	private	BCryptInt _iErrorCode = new BCryptInt();
	private	BCryptInt _iResultCode = new BCryptInt();
	private	BCryptInt _iAssetCoin = new BCryptInt();
	private	BCryptString _strThaiPurchaseUrl = new BCryptString();
	private	BCryptInt _iBillingType = new BCryptInt();
	private	BCryptInt _iBillingValue = new BCryptInt();
	private	BCryptInt _iBillingCashIteminfoIdx = new BCryptInt();
	
	/// <summary>
	/// Identifier 36; the matching request reports 35.
	/// </summary>
	public static ushort StaticPacketID {
		get { return 36; }
	}
	
	public int iErrorCode {
		get { return _iErrorCode.Get(); }
		set { _iErrorCode.Set(value); }
	}
	public int iResultCode {
		get { return _iResultCode.Get(); }
		set { _iResultCode.Set(value); }
	}
	public int iAssetCoin {
		get { return _iAssetCoin.Get(); }
		set { _iAssetCoin.Set(value); }
	}
	public string strThaiPurchaseUrl {
		get { return _strThaiPurchaseUrl.Get(); }
		set { _strThaiPurchaseUrl.Set(value); }
	}
	public int iBillingType {
		get { return _iBillingType.Get(); }
		set { _iBillingType.Set(value); }
	}
	public int iBillingValue {
		get { return _iBillingValue.Get(); }
		set { _iBillingValue.Set(value); }
	}
	public int iBillingCashIteminfoIdx {
		get { return _iBillingCashIteminfoIdx.Get(); }
		set { _iBillingCashIteminfoIdx.Set(value); }
	}
	public override ushort PacketID()
	{
		return StaticPacketID;
	}
	
	/// <summary>
	/// Overrides the base result hook with the error-code field, not iResultCode. For example,
	/// iErrorCode = -1 returns -1, which equals ReturnCode_Success, whatever iResultCode holds.
	/// </summary>
	public override int ReturnCode()
	{
		return	iErrorCode;
	}
	
	/// <summary>
	/// Takes the seven values from rhs in declaration order, then re-applies SetCrypt when IsCrypt
	/// is on.
	/// </summary>
	public void Set(FishingResPurchaseEnd2 rhs)
	{
		_iErrorCode.Set(rhs._iErrorCode.Get());
		_iResultCode.Set(rhs._iResultCode.Get());
		_iAssetCoin.Set(rhs._iAssetCoin.Get());
		_strThaiPurchaseUrl.Set(rhs._strThaiPurchaseUrl.Get());
		_iBillingType.Set(rhs._iBillingType.Get());
		_iBillingValue.Set(rhs._iBillingValue.Get());
		_iBillingCashIteminfoIdx.Set(rhs._iBillingCashIteminfoIdx.Get());
		if (IsCrypt)
		{
			SetCrypt();
		}
	}
	
	/// <summary>
	/// Base step first, then each of the seven wrappers, matching the order used by every other
	/// method here.
	/// </summary>
	public override void SetCrypt()
	{
		base.SetCrypt();
		_iErrorCode.SetCrypt();
		_iResultCode.SetCrypt();
		_iAssetCoin.SetCrypt();
		_strThaiPurchaseUrl.SetCrypt();
		_iBillingType.SetCrypt();
		_iBillingValue.SetCrypt();
		_iBillingCashIteminfoIdx.SetCrypt();
	}
	
	/// <summary>
	/// Tags run 1, 2, then jump to 5 through 9. The error code is written first, so it is also the
	/// first field Read recovers.
	/// </summary>
	public override bool Write(BProtocolStreamWrite streamWrite)
	{
		if (!streamWrite.Write(_iErrorCode, 1))
			return false;
		if (!streamWrite.Write(_iResultCode, 2))
			return false;
		if (!streamWrite.Write(_iAssetCoin, 5))
			return false;
		if (!streamWrite.Write(_strThaiPurchaseUrl, 6))
			return false;
		if (!streamWrite.Write(_iBillingType, 7))
			return false;
		if (!streamWrite.Write(_iBillingValue, 8))
			return false;
		if (!streamWrite.Write(_iBillingCashIteminfoIdx, 9))
			return false;
		return true;
	}
	
	/// <summary>
	/// Same tags and order as Write. It returns false at the first failed read, leaving the later
	/// fields as they were.
	/// </summary>
	public override bool Read(BProtocolStreamRead streamRead)
	{
		if (!streamRead.Read(_iErrorCode, 1))
			return false;
		if (!streamRead.Read(_iResultCode, 2))
			return false;
		if (!streamRead.Read(_iAssetCoin, 5))
			return false;
		if (!streamRead.Read(_strThaiPurchaseUrl, 6))
			return false;
		if (!streamRead.Read(_iBillingType, 7))
			return false;
		if (!streamRead.Read(_iBillingValue, 8))
			return false;
		if (!streamRead.Read(_iBillingCashIteminfoIdx, 9))
			return false;
		return true;
	}
	
	/// <summary>
	/// JSON keys follow the stream tags (m1, m2, then m5 to m9), so no m3 or m4 key is written.
	/// </summary>
	public override void Write(JSONObject json)
	{
		json.SetField("m1", iErrorCode);
		json.SetField("m2", iResultCode);
		json.SetField("m5", iAssetCoin);
		json.SetField("m6", strThaiPurchaseUrl);
		json.SetField("m7", iBillingType);
		json.SetField("m8", iBillingValue);
		json.SetField("m9", iBillingCashIteminfoIdx);
	}
	
	/// <summary>
	/// Reads the seven keys back: strThaiPurchaseUrl comes from .str and the six integers from .n,
	/// each passed through its property setter.
	/// </summary>
	public override void Read(JSONObject json)
	{
		iErrorCode = json["m1"].n;
		iResultCode = json["m2"].n;
		iAssetCoin = json["m5"].n;
		strThaiPurchaseUrl = json["m6"].str;
		iBillingType = json["m7"].n;
		iBillingValue = json["m8"].n;
		iBillingCashIteminfoIdx = json["m9"].n;
	}
}
