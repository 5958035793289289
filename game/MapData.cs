/*
 * Holds one map definition: its ID, cash cost, file name, level and casting energy requirements, a
 * distance bonus range, boss and main fish references, item and lure discounts, a previous map ID,
 * a water index and a sound name. Every scalar sits in a wrapper behind a property. The Json.Value
 * and JSONReadOnly constructors read the same sparse set of keys from m2 to m29. The copy
 * constructor rebuilds each wrapper from another instance. The m_fishes list is a plain field that
 * no constructor assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapData
{
#region SPECIAL_VARIABLE
	/// <summary>
	/// Each private wrapper is paired with the property on the next line. The getter and setter
	/// forward to val and do nothing else.
	/// </summary>
	private BCryptString __strID;
	public string m_strID{ get{return __strID.val;} set{__strID.val = value;} }
	private BCryptInt __iReqCash;
	public int m_iReqCash{ get{return __iReqCash.val;} set{__iReqCash.val = value;} }
	private BCryptString __strFileName;
	public string m_strFileName{ get{return __strFileName.val;} set{__strFileName.val = value;} }
	private BCryptInt __iRequiresLevel;
	public int m_iRequiresLevel{ get{return __iRequiresLevel.val;} set{__iRequiresLevel.val = value;} }
	private BCryptInt __iRequiresCastingEnergy;
	public int m_iRequiresCastingEnergy{ get{return __iRequiresCastingEnergy.val;} set{__iRequiresCastingEnergy.val = value;} }
	/// <summary>
	/// The min and max distance bonuses are stored as two separate floats. The constructors assign
	/// each as read and never compare them.
	/// </summary>
	private BCryptFloat __fDistanceBonusMin;
	public float m_fDistanceBonusMin{ get{return __fDistanceBonusMin.val;} set{__fDistanceBonusMin.val = value;} }
	private BCryptFloat __fDistanceBonusMax;
	public float m_fDistanceBonusMax{ get{return __fDistanceBonusMax.val;} set{__fDistanceBonusMax.val = value;} }
	private BCryptString __strBossFishBookID;
	public string m_strBossFishBookID{ get{return __strBossFishBookID.val;} set{__strBossFishBookID.val = value;} }
	private BCryptString __strMainFishBookID;
	public string m_strMainFishBookID{ get{return __strMainFishBookID.val;} set{__strMainFishBookID.val = value;} }
	private BCryptString __strBossFishID;
	public string m_strBossFishID{ get{return __strBossFishID.val;} set{__strBossFishID.val = value;} }
	private BCryptString __strDiscountItemID;
	public string m_strDiscountItemID{ get{return __strDiscountItemID.val;} set{__strDiscountItemID.val = value;} }
	private BCryptInt __iDiscountItemCnt;
	public int m_iDiscountItemCnt{ get{return __iDiscountItemCnt.val;} set{__iDiscountItemCnt.val = value;} }
	private BCryptFloat __fDiscountRate;
	public float m_fDiscountRate{ get{return __fDiscountRate.val;} set{__fDiscountRate.val = value;} }
	private BCryptString __strPreOpenMapID;
	public string m_strPreOpenMapID{ get{return __strPreOpenMapID.val;} set{__strPreOpenMapID.val = value;} }
	/// <summary>
	/// The three lure discounts are laid out as matching pairs: an ID wrapper followed by its count
	/// wrapper, numbered 1 to 3.
	/// </summary>
	private BCryptString __strDiscountLureID1;
	public string m_strDiscountLureID1{ get{return __strDiscountLureID1.val;} set{__strDiscountLureID1.val = value;} }
	private BCryptInt __iDiscountLureCnt1;
	public int m_iDiscountLureCnt1{ get{return __iDiscountLureCnt1.val;} set{__iDiscountLureCnt1.val = value;} }
	private BCryptString __strDiscountLureID2;
	public string m_strDiscountLureID2{ get{return __strDiscountLureID2.val;} set{__strDiscountLureID2.val = value;} }
	private BCryptInt __iDiscountLureCnt2;
	public int m_iDiscountLureCnt2{ get{return __iDiscountLureCnt2.val;} set{__iDiscountLureCnt2.val = value;} }
	private BCryptString __strDiscountLureID3;
	public string m_strDiscountLureID3{ get{return __strDiscountLureID3.val;} set{__strDiscountLureID3.val = value;} }
	private BCryptInt __iDiscountLureCnt3;
	public int m_iDiscountLureCnt3{ get{return __iDiscountLureCnt3.val;} set{__iDiscountLureCnt3.val = value;} }
	private BCryptInt __iWaterIdx;
	public int m_iWaterIdx{ get{return __iWaterIdx.val;} set{__iWaterIdx.val = value;} }
	private BCryptString __strSoundName;
	public string m_strSoundName{ get{return __strSoundName.val;} set{__strSoundName.val = value;} }
#endregion
	/// <summary>
	/// Not wrapped and not filled by any constructor. It starts null after each of the three
	/// constructors, and the copy constructor leaves it null even when the source's list is set.
	/// </summary>
	public List<MapFishData> m_fishes;

	/// <summary>
	/// Reads a map record from a Json.Value with asInt, asString and asFloat.
	/// </summary>
	public MapData(Json.Value value)
	{
		// All twenty-two wrappers are created before the first property assignment below, because
		// each setter writes through its wrapper.
		__strID = new BCryptString(true);
		__iReqCash = new BCryptInt(true);
		__strFileName = new BCryptString(true);
		__iRequiresLevel = new BCryptInt(true);
		__iRequiresCastingEnergy = new BCryptInt(true);
		__fDistanceBonusMin = new BCryptFloat(true);
		__fDistanceBonusMax = new BCryptFloat(true);
		__strBossFishBookID = new BCryptString(true);
		__strMainFishBookID = new BCryptString(true);
		__strBossFishID = new BCryptString(true);
		__strDiscountItemID = new BCryptString(true);
		__iDiscountItemCnt = new BCryptInt(true);
		__fDiscountRate = new BCryptFloat(true);
		__strPreOpenMapID = new BCryptString(true);
		__strDiscountLureID1 = new BCryptString(true);
		__iDiscountLureCnt1 = new BCryptInt(true);
		__strDiscountLureID2 = new BCryptString(true);
		__iDiscountLureCnt2 = new BCryptInt(true);
		__strDiscountLureID3 = new BCryptString(true);
		__iDiscountLureCnt3 = new BCryptInt(true);
		__iWaterIdx = new BCryptInt(true);
		__strSoundName = new BCryptString(true);

		// Keys are not contiguous. This constructor reads m2, m6, m7, m9 to m12, m14 to m19 and
		// m21 to m29, so anything under m1, m3, m4, m5, m8, m13 or m20 is ignored. For example,
		// {"m2":"A","m6":50} gives m_strID "A" and m_iReqCash 50.
		m_strID = value["m2"].asString();
		m_iReqCash = value["m6"].asInt();
		m_strFileName = value["m7"].asString();
		// m9 and m10 supply the two requirement integers, read as ints just like m6.
		m_iRequiresLevel = value["m9"].asInt();
		m_iRequiresCastingEnergy = value["m10"].asInt();
		m_fDistanceBonusMin = value["m11"].asFloat();
		m_fDistanceBonusMax = value["m12"].asFloat();
		// m14, m15 and m16 are three separate string references: boss fish book, main fish book
		// and boss fish.
		m_strBossFishBookID = value["m14"].asString();
		m_strMainFishBookID = value["m15"].asString();
		m_strBossFishID = value["m16"].asString();
		// The item discount spans three consecutive keys: m17 is the item ID, m18 its count (int)
		// and m19 its rate (float).
		m_strDiscountItemID = value["m17"].asString();
		m_iDiscountItemCnt = value["m18"].asInt();
		m_fDiscountRate = value["m19"].asFloat();
		m_strPreOpenMapID = value["m21"].asString();
		// Lure discounts take keys m22 to m27 in ID and count pairs, so {"m22":"L","m23":4} sets
		// m_strDiscountLureID1 "L" and m_iDiscountLureCnt1 4.
		m_strDiscountLureID1 = value["m22"].asString();
		m_iDiscountLureCnt1 = value["m23"].asInt();
		m_strDiscountLureID2 = value["m24"].asString();
		m_iDiscountLureCnt2 = value["m25"].asInt();
		m_strDiscountLureID3 = value["m26"].asString();
		m_iDiscountLureCnt3 = value["m27"].asInt();
		// m28 and m29 close the record as the water index (int) and the sound name (string).
		m_iWaterIdx = value["m28"].asInt();
		m_strSoundName = value["m29"].asString();
	}

	/// <summary>
	/// Reads a map record from a JSONReadOnly with safeInt, safeStr and safeFloat.
	/// </summary>
	public MapData(JSONReadOnly value)
	{
		__strID = new BCryptString(true);
		__iReqCash = new BCryptInt(true);
		__strFileName = new BCryptString(true);
		__iRequiresLevel = new BCryptInt(true);
		__iRequiresCastingEnergy = new BCryptInt(true);
		__fDistanceBonusMin = new BCryptFloat(true);
		__fDistanceBonusMax = new BCryptFloat(true);
		__strBossFishBookID = new BCryptString(true);
		__strMainFishBookID = new BCryptString(true);
		__strBossFishID = new BCryptString(true);
		__strDiscountItemID = new BCryptString(true);
		__iDiscountItemCnt = new BCryptInt(true);
		__fDiscountRate = new BCryptFloat(true);
		__strPreOpenMapID = new BCryptString(true);
		__strDiscountLureID1 = new BCryptString(true);
		__iDiscountLureCnt1 = new BCryptInt(true);
		__strDiscountLureID2 = new BCryptString(true);
		__iDiscountLureCnt2 = new BCryptInt(true);
		__strDiscountLureID3 = new BCryptString(true);
		__iDiscountLureCnt3 = new BCryptInt(true);
		__iWaterIdx = new BCryptInt(true);
		__strSoundName = new BCryptString(true);

		// Uses exactly the same sparse key set as the Json.Value constructor. Adding a field means
		// updating both constructors with the same key.
		m_strID = value["m2"].safeStr;
		m_iReqCash = value["m6"].safeInt;
		m_strFileName = value["m7"].safeStr;
		m_iRequiresLevel = value["m9"].safeInt;
		m_iRequiresCastingEnergy = value["m10"].safeInt;
		m_fDistanceBonusMin = value["m11"].safeFloat;
		m_fDistanceBonusMax = value["m12"].safeFloat;
		m_strBossFishBookID = value["m14"].safeStr;
		m_strMainFishBookID = value["m15"].safeStr;
		m_strBossFishID = value["m16"].safeStr;
		m_strDiscountItemID = value["m17"].safeStr;
		m_iDiscountItemCnt = value["m18"].safeInt;
		m_fDiscountRate = value["m19"].safeFloat;
		m_strPreOpenMapID = value["m21"].safeStr;
		m_strDiscountLureID1 = value["m22"].safeStr;
		m_iDiscountLureCnt1 = value["m23"].safeInt;
		m_strDiscountLureID2 = value["m24"].safeStr;
		m_iDiscountLureCnt2 = value["m25"].safeInt;
		m_strDiscountLureID3 = value["m26"].safeStr;
		m_iDiscountLureCnt3 = value["m27"].safeInt;
		// The water index and sound name again come from m28 and m29, matching the other
		// constructor.
		m_iWaterIdx = value["m28"].safeInt;
		m_strSoundName = value["m29"].safeStr;
	}

	/// <summary>
	/// Copy Constructor
	/// </summary>
	public MapData(MapData data)
	{
		// New wrappers are made here rather than reusing data's, so the copy owns its storage.
		__strID = new BCryptString(true);
		__iReqCash = new BCryptInt(true);
		__strFileName = new BCryptString(true);
		__iRequiresLevel = new BCryptInt(true);
		__iRequiresCastingEnergy = new BCryptInt(true);
		__fDistanceBonusMin = new BCryptFloat(true);
		__fDistanceBonusMax = new BCryptFloat(true);
		__strBossFishBookID = new BCryptString(true);
		__strMainFishBookID = new BCryptString(true);
		__strBossFishID = new BCryptString(true);
		__strDiscountItemID = new BCryptString(true);
		__iDiscountItemCnt = new BCryptInt(true);
		__fDiscountRate = new BCryptFloat(true);
		__strPreOpenMapID = new BCryptString(true);
		__strDiscountLureID1 = new BCryptString(true);
		__iDiscountLureCnt1 = new BCryptInt(true);
		__strDiscountLureID2 = new BCryptString(true);
		__iDiscountLureCnt2 = new BCryptInt(true);
		__strDiscountLureID3 = new BCryptString(true);
		__iDiscountLureCnt3 = new BCryptInt(true);
		__iWaterIdx = new BCryptInt(true);
		__strSoundName = new BCryptString(true);

		// Every wrapped value is read through data's getter and written into this object's
		// wrapper. A null data throws NullReferenceException on this first read.
		this.m_strID = data.m_strID;
		this.m_iReqCash = data.m_iReqCash;
		this.m_strFileName = data.m_strFileName;
		this.m_iRequiresLevel = data.m_iRequiresLevel;
		this.m_iRequiresCastingEnergy = data.m_iRequiresCastingEnergy;
		this.m_fDistanceBonusMin = data.m_fDistanceBonusMin;
		this.m_fDistanceBonusMax = data.m_fDistanceBonusMax;
		this.m_strBossFishBookID = data.m_strBossFishBookID;
		this.m_strMainFishBookID = data.m_strMainFishBookID;
		this.m_strBossFishID = data.m_strBossFishID;
		this.m_strDiscountItemID = data.m_strDiscountItemID;
		this.m_iDiscountItemCnt = data.m_iDiscountItemCnt;
		this.m_fDiscountRate = data.m_fDiscountRate;
		this.m_strPreOpenMapID = data.m_strPreOpenMapID;
		this.m_strDiscountLureID1 = data.m_strDiscountLureID1;
		this.m_iDiscountLureCnt1 = data.m_iDiscountLureCnt1;
		this.m_strDiscountLureID2 = data.m_strDiscountLureID2;
		this.m_iDiscountLureCnt2 = data.m_iDiscountLureCnt2;
		this.m_strDiscountLureID3 = data.m_strDiscountLureID3;
		this.m_iDiscountLureCnt3 = data.m_iDiscountLureCnt3;
		this.m_iWaterIdx = data.m_iWaterIdx;
		this.m_strSoundName = data.m_strSoundName;
		// LoadSecond runs only after all twenty-two values are copied, and neither JSON
		// constructor calls it.
		LoadSecond();
	}

	/// <summary>
	/// Has no statements, so calling it changes nothing in the object.
	/// </summary>
	public void LoadSecond()
	{

	}
}
