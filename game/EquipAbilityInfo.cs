/*
 * Collects the numeric effects of a player's rod, reel, line, lure, boosters and guild buffs into
 * one object, with every value held in a BCryptFloat or BCryptInt wrapper and exposed through a
 * plain float or int property. The Set methods fill it. SetRod, SetReel and their _Evo forms store
 * base stats looked up through GameData, then pass this instance to GameData.ParsingEquipOption
 * and ParsingPearlOption with a rod/reel flag. SetLure and SetLine overwrite base values, while
 * SetBooster and SetGuildBuff add amounts onto the current totals. Most float setters pass through
 * Round, so stored values carry at most six decimal places, and Print dumps the values as a debug
 * string.
 */
using UnityEngine;

/// <summary>
/// SetBooster (outside battle mode) and SetGuildBuff add to the current values rather than
/// overwrite them, so a reused instance holds the sum of every such call made on it.
/// </summary>
public class EquipAbilityInfo
{
	/// <summary>
	/// Empty constructor; all state comes from the field initialisers below, which give each stat
	/// its own new wrapper.
	/// </summary>
	public EquipAbilityInfo ()
	{
	}

	#region 장비 옵션 키 정의
	/// <summary>
	/// Two-character option codes. SetGuildBuff compares incoming option IDs against five of them
	/// with string ==, which is an ordinal, case-sensitive comparison.
	/// </summary>
	public const string			Key_Damage					= "D_";
	public const string			Key_Map1					= "M1";
	public const string			Key_Map2					= "M2";
	public const string			Key_Map3					= "M3";
	public const string			Key_Map4					= "M4";
	public const string			Key_Map5					= "M5";
	public const string			Key_Map6					= "M6";
	public const string			Key_Map7					= "M7";
	public const string			Key_SeaWater				= "MS";
	public const string			Key_FreshWater				= "MR";
	public const string			Key_SmallFish				= "Ds";
	public const string			Key_LargeFish				= "Dl";
	public const string			Key_DamageJerking			= "DJ";
	public const string			Key_DamageStun				= "Du";
	public const string			Key_StunGaugeBonus			= "U_";
	public const string			Key_Rare					= "R_";
	public const string			Key_Big						= "B_";
	public const string			Key_Gold					= "G_";
	public const string			Key_Exp						= "X_";
	/// <summary>
	/// Key_Damage_Value is not among the keys SetGuildBuff matches, so a guild buff carrying it
	/// ends in the unknown-key branch.
	/// </summary>
	public const string			Key_Damage_Value			= "FD";
	#endregion

	#region 낚싯대 옵션
	/// <summary>
	/// Rod option totals, one wrapper per option. The Map1..Map7, SeaWater/FreshWater and
	/// SmallFish/LargeFish values are kept as separate totals, and nothing in this class combines
	/// them.
	/// </summary>
	BCryptFloat					__fRodOptionDamageAdd				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageAdd_Value			= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap1				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap2				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap3				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap4				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap5				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap6				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageMap7				= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageSeaWater			= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageFreshWater		= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageSmallFish			= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageLargeFish			= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageJerking			= new BCryptFloat(true);
	BCryptFloat					__fRodOptionDamageStun				= new BCryptFloat(true);

	/// <summary>
	/// Every rod option property follows the same pattern: the getter returns the wrapper's val,
	/// and the setter rounds first. Writing 0.1234567 therefore reads back as 0.123457.
	/// </summary>
	public float RodOptionDamageAdd
	{
		get { return __fRodOptionDamageAdd.val; }
		set { __fRodOptionDamageAdd.val = Round(value); }
	}
	public float RodOptionDamageAdd_Value
	{
		get { return __fRodOptionDamageAdd_Value.val; }
		set { __fRodOptionDamageAdd_Value.val = Round(value); }
	}

	/// <summary>
	/// Map1 through Map7 correspond to the M1..M7 key constants only by name; no code in this class
	/// maps a key to one of these properties.
	/// </summary>
	public float RodOptionDamageMap1
	{
		get { return __fRodOptionDamageMap1.val; }
		set { __fRodOptionDamageMap1.val = Round(value); }
	}

	public float RodOptionDamageMap2
	{
		get { return __fRodOptionDamageMap2.val; }
		set { __fRodOptionDamageMap2.val = Round(value); }
	}

	public float RodOptionDamageMap3
	{
		get { return __fRodOptionDamageMap3.val; }
		set { __fRodOptionDamageMap3.val = Round(value); }
	}

	public float RodOptionDamageMap4
	{
		get { return __fRodOptionDamageMap4.val; }
		set { __fRodOptionDamageMap4.val = Round(value); }
	}

	public float RodOptionDamageMap5
	{
		get { return __fRodOptionDamageMap5.val; }
		set { __fRodOptionDamageMap5.val = Round(value); }
	}

	public float RodOptionDamageMap6
	{
		get { return __fRodOptionDamageMap6.val; }
		set { __fRodOptionDamageMap6.val = Round(value); }
	}

	public float RodOptionDamageMap7
	{
		get { return __fRodOptionDamageMap7.val; }
		set { __fRodOptionDamageMap7.val = Round(value); }
	}

	public float RodOptionDamageSeaWater
	{
		get { return __fRodOptionDamageSeaWater.val; }
		set { __fRodOptionDamageSeaWater.val = Round(value); }
	}

	public float RodOptionDamageFreshWater
	{
		get { return __fRodOptionDamageFreshWater.val; }
		set { __fRodOptionDamageFreshWater.val = Round(value); }
	}

	public float RodOptionDamageSmallFish
	{
		get { return __fRodOptionDamageSmallFish.val; }
		set { __fRodOptionDamageSmallFish.val = Round(value); }
	}

	public float RodOptionDamageLargeFish
	{
		get { return __fRodOptionDamageLargeFish.val; }
		set { __fRodOptionDamageLargeFish.val = Round(value); }
	}

	public float RodOptionDamageJerking
	{
		get { return __fRodOptionDamageJerking.val; }
		set { __fRodOptionDamageJerking.val = Round(value); }
	}

	public float RodOptionDamageStun
	{
		get { return __fRodOptionDamageStun.val; }
		set { __fRodOptionDamageStun.val = Round(value); }
	}
	#endregion

	#region 릴 옵션
	/// <summary>
	/// Reel option totals mirror the rod set field for field, so a rod and a reel contribution to
	/// the same option stay in separate totals instead of being summed here.
	/// </summary>
	BCryptFloat					__fReelOptionDamageAdd				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageAdd_Value		= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap1				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap2				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap3				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap4				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap5				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap6				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageMap7				= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageSeaWater			= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageFreshWater		= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageSmallFish		= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageLargeFish		= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageJerking			= new BCryptFloat(true);
	BCryptFloat					__fReelOptionDamageStun				= new BCryptFloat(true);

	/// <summary>
	/// Same read-through getter and round-on-set pattern as the rod option properties.
	/// </summary>
	public float ReelOptionDamageAdd
	{
		get { return __fReelOptionDamageAdd.val; }
		set { __fReelOptionDamageAdd.val = Round(value); }
	}
	public float ReelOptionDamageAdd_Value
	{
		get { return __fReelOptionDamageAdd_Value.val; }
		set { __fReelOptionDamageAdd_Value.val = Round(value); }
	}

	public float ReelOptionDamageMap1
	{
		get { return __fReelOptionDamageMap1.val; }
		set { __fReelOptionDamageMap1.val = Round(value); }
	}

	public float ReelOptionDamageMap2
	{
		get { return __fReelOptionDamageMap2.val; }
		set { __fReelOptionDamageMap2.val = Round(value); }
	}

	public float ReelOptionDamageMap3
	{
		get { return __fReelOptionDamageMap3.val; }
		set { __fReelOptionDamageMap3.val = Round(value); }
	}

	public float ReelOptionDamageMap4
	{
		get { return __fReelOptionDamageMap4.val; }
		set { __fReelOptionDamageMap4.val = Round(value); }
	}

	public float ReelOptionDamageMap5
	{
		get { return __fReelOptionDamageMap5.val; }
		set { __fReelOptionDamageMap5.val = Round(value); }
	}

	public float ReelOptionDamageMap6
	{
		get { return __fReelOptionDamageMap6.val; }
		set { __fReelOptionDamageMap6.val = Round(value); }
	}

	public float ReelOptionDamageMap7
	{
		get { return __fReelOptionDamageMap7.val; }
		set { __fReelOptionDamageMap7.val = Round(value); }
	}

	public float ReelOptionDamageSeaWater
	{
		get { return __fReelOptionDamageSeaWater.val; }
		set { __fReelOptionDamageSeaWater.val = Round(value); }
	}

	public float ReelOptionDamageFreshWater
	{
		get { return __fReelOptionDamageFreshWater.val; }
		set { __fReelOptionDamageFreshWater.val = Round(value); }
	}

	public float ReelOptionDamageSmallFish
	{
		get { return __fReelOptionDamageSmallFish.val; }
		set { __fReelOptionDamageSmallFish.val = Round(value); }
	}

	public float ReelOptionDamageLargeFish
	{
		get { return __fReelOptionDamageLargeFish.val; }
		set { __fReelOptionDamageLargeFish.val = Round(value); }
	}

	public float ReelOptionDamageJerking
	{
		get { return __fReelOptionDamageJerking.val; }
		set { __fReelOptionDamageJerking.val = Round(value); }
	}

	public float ReelOptionDamageStun
	{
		get { return __fReelOptionDamageStun.val; }
		set { __fReelOptionDamageStun.val = Round(value); }
	}
	#endregion

	#region 공용 옵션
	/// <summary>
	/// Options that are not split by rod and reel have a single total each.
	/// </summary>
	BCryptFloat					__fCommonOptionStunGaugeBonus		= new BCryptFloat(true);
	BCryptFloat					__fCommonOptionRare					= new BCryptFloat(true);
	BCryptFloat					__fCommonOptionBig					= new BCryptFloat(true);
	BCryptFloat					__fCommonOptionGold					= new BCryptFloat(true);
	BCryptFloat					__fCommonOptionExp					= new BCryptFloat(true);

	/// <summary>
	/// Common option setters round like the others, so accumulating into them with += re-rounds
	/// after each addition.
	/// </summary>
	public float CommonOptionStunGaugeBonus
	{
		get { return __fCommonOptionStunGaugeBonus.val; }
		set { __fCommonOptionStunGaugeBonus.val = Round(value); }
	}

	public float CommonOptionRare
	{
		get { return __fCommonOptionRare.val; }
		set { __fCommonOptionRare.val = Round(value); }
	}

	public float CommonOptionBig
	{
		get { return __fCommonOptionBig.val; }
		set { __fCommonOptionBig.val = Round(value); }
	}

	public float CommonOptionGold
	{
		get { return __fCommonOptionGold.val; }
		set { __fCommonOptionGold.val = Round(value); }
	}

	public float CommonOptionExp
	{
		get { return __fCommonOptionExp.val; }
		set { __fCommonOptionExp.val = Round(value); }
	}
	#endregion

	#region 부스터
	/// <summary>
	/// Booster totals, written only by SetBooster in this class: either summed from its list or
	/// zeroed in battle mode.
	/// </summary>
	BCryptFloat					__fBoosterDamageAdd					= new BCryptFloat(true);
	BCryptFloat					__fBoosterNamedDamageAdd			= new BCryptFloat(true);
	BCryptFloat					__fBoosterStrunGaugeBonus			= new BCryptFloat(true);
	BCryptFloat					__fBoosterStrunDamageBonus			= new BCryptFloat(true);
	BCryptFloat					__fBoosterFixedDamageAdd			= new BCryptFloat(true);
	BCryptFloat					__fBoosterCritical					= new BCryptFloat(true);
	BCryptFloat					__fBoosterCriticalDamageAdd			= new BCryptFloat(true);
	BCryptFloat					__fBoosterHitAdd					= new BCryptFloat(true);
	BCryptFloat					__fBoosterStaminaAdd				= new BCryptFloat(true);
	BCryptFloat					__fBoosterRare						= new BCryptFloat(true);
	BCryptFloat					__fBoosterBig						= new BCryptFloat(true);
	BCryptFloat					__fBoosterGold						= new BCryptFloat(true);
	BCryptFloat					__fBoosterExp						= new BCryptFloat(true);
	BCryptFloat					__fBoosterJerking					= new BCryptFloat(true);

	/// <summary>
	/// Because += on these properties reads through the getter and writes through the rounding
	/// setter, the running sum is re-rounded after each booster is added.
	/// </summary>
	public float BoosterDamageAdd
	{
		get { return __fBoosterDamageAdd.val; }
		set { __fBoosterDamageAdd.val = Round(value); }
	}

	public float BoosterNamedDamageAdd
	{
		get { return __fBoosterNamedDamageAdd.val; }
		set { __fBoosterNamedDamageAdd.val = Round(value); }
	}

	public float BoosterStrunGaugeBonus
	{
		get { return __fBoosterStrunGaugeBonus.val; }
		set { __fBoosterStrunGaugeBonus.val = Round(value); }
	}

	public float BoosterStrunDamageBonus
	{
		get { return __fBoosterStrunDamageBonus.val; }
		set { __fBoosterStrunDamageBonus.val = Round(value); }
	}

	public float BoosterFixedDamageAdd
	{
		get { return __fBoosterFixedDamageAdd.val; }
		set { __fBoosterFixedDamageAdd.val = Round(value); }
	}

	public float BoosterCritical
	{
		get { return __fBoosterCritical.val; }
		set { __fBoosterCritical.val = Round(value); }
	}

	/// <summary>
	/// Unlike its neighbours, this setter stores the value as given, without Round, so it can keep
	/// more than six decimal places.
	/// </summary>
	public float BoosterCriticalDamageAdd
	{
		get { return __fBoosterCriticalDamageAdd.val; }
		set { __fBoosterCriticalDamageAdd.val = (value); }
	}

	public float BoosterHitAdd
	{
		get { return __fBoosterHitAdd.val; }
		set { __fBoosterHitAdd.val = Round(value); }
	}

	public float BoosterStaminaAdd
	{
		get { return __fBoosterStaminaAdd.val; }
		set { __fBoosterStaminaAdd.val = Round(value); }
	}

	public float BoosterRare
	{
		get { return __fBoosterRare.val; }
		set { __fBoosterRare.val = Round(value); }
	}

	public float BoosterBig
	{
		get { return __fBoosterBig.val; }
		set { __fBoosterBig.val = Round(value); }
	}

	public float BoosterGold
	{
		get { return __fBoosterGold.val; }
		set { __fBoosterGold.val = Round(value); }
	}

	public float BoosterExp
	{
		get { return __fBoosterExp.val; }
		set { __fBoosterExp.val = Round(value); }
	}

	/// <summary>
	/// Also stored without Round, so repeated additions keep the raw float sum.
	/// </summary>
	public float BoosterJerking
	{
		get { return __fBoosterJerking.val; }
		set { __fBoosterJerking.val = (value); }
	}
	#endregion

	#region 버프
	/// <summary>
	/// Guild buff totals, written by SetGuildBuff, each one fed by a single option key.
	/// </summary>
	BCryptFloat					__fBuffGold							= new BCryptFloat(true);
	BCryptFloat					__fBuffDamageAdd					= new BCryptFloat(true);
	BCryptFloat					__fBuffJerking						= new BCryptFloat(true);
	BCryptFloat					__fBuffStunDamageBonus				= new BCryptFloat(true);
	BCryptFloat					__fBuffBig							= new BCryptFloat(true);

	public float BuffGold
	{
		get { return __fBuffGold.val; }
		set { __fBuffGold.val = Round(value); }
	}

	public float BuffDamageAdd
	{
		get { return __fBuffDamageAdd.val; }
		set { __fBuffDamageAdd.val = Round(value); }
	}

	/// <summary>
	/// This setter skips Round, so the total is the unrounded float result of the additions.
	/// </summary>
	public float BuffJerking
	{
		get { return __fBuffJerking.val; }
		set { __fBuffJerking.val = value; }
	}

	public float BuffStunDamageBonus
	{
		get { return __fBuffStunDamageBonus.val; }
		set { __fBuffStunDamageBonus.val = Round(value); }
	}

	public float BuffBig
	{
		get { return __fBuffBig.val; }
		set { __fBuffBig.val = Round(value); }
	}
	#endregion

	#region 찌, 채비
	/// <summary>
	/// Line and lure base values, overwritten on each SetLine or SetLure call. Line length is the
	/// only int among them and is never rounded.
	/// </summary>
	BCryptFloat					__fBaseLineTension					= new BCryptFloat(true);
	BCryptInt					__iBaseLineLength					= new BCryptInt(true);
	BCryptFloat					__fBaseFishSize						= new BCryptFloat(true);
	BCryptFloat					__fBaseFishRare						= new BCryptFloat(true);

	public float BaseLineTension
	{
		get { return __fBaseLineTension.val; }
		set { __fBaseLineTension.val = Round(value); }
	}

	/// <summary>
	/// This is an int property, so it has no rounding step; the value is stored exactly as SetLine
	/// receives it from GameData.GetLineAttr2Val.
	/// </summary>
	public int BaseLineLength
	{
		get { return __iBaseLineLength.val; }
		set { __iBaseLineLength.val = value; }
	}

	public float BaseFishSize
	{
		get { return __fBaseFishSize.val; }
		set { __fBaseFishSize.val = Round(value); }
	}

	public float BaseFishRare
	{
		get { return __fBaseFishRare.val; }
		set { __fBaseFishRare.val = Round(value); }
	}
	#endregion

	#region 낚싯대
	/// <summary>
	/// Rod base stats written by SetRod and SetRod_Evo. The NoUpgrade value is the same lookup done
	/// at upgrade 0, so subtracting it from BaseRodDamage isolates the upgrade's share; for
	/// example, lookups of 120 at the current level and 100 at level 0 give 20.
	/// </summary>
	BCryptInt					__iBaseRodDamage					= new BCryptInt(true);
	BCryptInt					__iBaseRodDamageNoUpgrade			= new BCryptInt(true);
	BCryptInt					__iBaseRodTension					= new BCryptInt(true);
	BCryptInt					__iRodUpgrade						= new BCryptInt(true);

	/// <summary>
	/// These are int properties, so none of the rod base setters round.
	/// </summary>
	public int BaseRodDamage
	{
		get { return __iBaseRodDamage.val; }
		set { __iBaseRodDamage.val = value; }
	}

	public int BaseRodDamageNoUpgrade
	{
		get { return __iBaseRodDamageNoUpgrade.val; }
		set { __iBaseRodDamageNoUpgrade.val = value; }
	}

	public int BaseRodTension
	{
		get { return __iBaseRodTension.val; }
		set { __iBaseRodTension.val = value; }
	}

	/// <summary>
	/// Keeps the upgrade level that was passed to SetRod or SetRod_Evo.
	/// </summary>
	public int RodUpgrade
	{
		get { return __iRodUpgrade.val; }
		set { __iRodUpgrade.val = value; }
	}
	#endregion

	#region 릴
	/// <summary>
	/// Reel base stats, the reel counterpart of the rod fields, written by SetReel and SetReel_Evo.
	/// </summary>
	BCryptInt					__iBaseReelDamage					= new BCryptInt(true);
	BCryptInt					__iBaseReelDamageNoUpgrade			= new BCryptInt(true);
	BCryptInt					__iBaseReelTension					= new BCryptInt(true);
	BCryptInt					__iReelUpgrade						= new BCryptInt(true);

	public int BaseReelDamage
	{
		get { return __iBaseReelDamage.val; }
		set { __iBaseReelDamage.val = value; }
	}

	public int BaseReelDamageNoUpgrade
	{
		get { return __iBaseReelDamageNoUpgrade.val; }
		set { __iBaseReelDamageNoUpgrade.val = value; }
	}

	public int BaseReelTension
	{
		get { return __iBaseReelTension.val; }
		set { __iBaseReelTension.val = value; }
	}

	public int ReelUpgrade
	{
		get { return __iReelUpgrade.val; }
		set { __iReelUpgrade.val = value; }
	}
	#endregion

	/// <summary>
	/// Rounds to six decimal places: it scales by 1000000, rounds to the nearest whole number with
	/// Mathf.Round, then scales back. For example, 0.1234567 becomes 123456.7, then 123457, then
	/// 0.123457.
	/// </summary>
	private float Round(float fValue)
	{
		// Zero (including negative zero) is returned as is, skipping the multiply and divide.
		if (fValue == 0)
			return fValue;

		// A value with magnitude below 0.0000005 comes back as 0; for example, 0.0000004 scales to
		// 0.4 and rounds to 0. Floats hold only about seven significant digits, so for larger
		// values the rounding changes little beyond the representable precision.
		return UnityEngine.Mathf.Round(fValue * 1000000.0f) / 1000000.0f;
	}

	/// <summary>
	/// Builds a multi-line debug dump by repeated string concatenation, grouped under section
	/// headers in the same order as the regions above. Floats appear in their default ToString
	/// form.
	/// </summary>
	public string Print()
	{
		// Every line starts with the same eqab tag, so these lines can be picked out of a mixed
		// log.
		string strResult = "eqab ==== EquipAbility =======================================";
		strResult += "\n eqab rod option";
		strResult += "\n eqab RodOptionDamageAdd = " + RodOptionDamageAdd;
		strResult += "\n eqab RodOptionDamageAdd_Value = " + RodOptionDamageAdd_Value;
		strResult += "\n eqab RodOptionDamageMap1 = " + RodOptionDamageMap1;
		strResult += "\n eqab RodOptionDamageMap2 = " + RodOptionDamageMap2;
		strResult += "\n eqab RodOptionDamageMap3 = " + RodOptionDamageMap3;
		strResult += "\n eqab RodOptionDamageMap4 = " + RodOptionDamageMap4;
		strResult += "\n eqab RodOptionDamageMap5 = " + RodOptionDamageMap5;
		strResult += "\n eqab RodOptionDamageMap6 = " + RodOptionDamageMap6;
		strResult += "\n eqab RodOptionDamageMap7 = " + RodOptionDamageMap7;
		strResult += "\n eqab RodOptionDamageSeaWater = " + RodOptionDamageSeaWater;
		strResult += "\n eqab RodOptionDamageFreshWater = " + RodOptionDamageFreshWater;
		strResult += "\n eqab RodOptionDamageSmallFish = " + RodOptionDamageSmallFish;
		strResult += "\n eqab RodOptionDamageLargeFish = " + RodOptionDamageLargeFish;
		strResult += "\n eqab RodOptionDamageJerking = " + RodOptionDamageJerking;
		strResult += "\n eqab RodOptionDamageStun = " + RodOptionDamageStun;

		strResult += "\n eqab reel option";
		strResult += "\n eqab ReelOptionDamageAdd = " + ReelOptionDamageAdd;
		strResult += "\n eqab ReelOptionDamageAdd_Value = " + ReelOptionDamageAdd_Value;
		strResult += "\n eqab ReelOptionDamageMap1 = " + ReelOptionDamageMap1;
		strResult += "\n eqab ReelOptionDamageMap2 = " + ReelOptionDamageMap2;
		strResult += "\n eqab ReelOptionDamageMap3 = " + ReelOptionDamageMap3;
		strResult += "\n eqab ReelOptionDamageMap4 = " + ReelOptionDamageMap4;
		strResult += "\n eqab ReelOptionDamageMap5 = " + ReelOptionDamageMap5;
		strResult += "\n eqab ReelOptionDamageMap6 = " + ReelOptionDamageMap6;
		strResult += "\n eqab ReelOptionDamageMap7 = " + ReelOptionDamageMap7;
		strResult += "\n eqab ReelOptionDamageSeaWater = " + ReelOptionDamageSeaWater;
		strResult += "\n eqab ReelOptionDamageFreshWater = " + ReelOptionDamageFreshWater;
		strResult += "\n eqab ReelOptionDamageSmallFish = " + ReelOptionDamageSmallFish;
		strResult += "\n eqab ReelOptionDamageLargeFish = " + ReelOptionDamageLargeFish;
		strResult += "\n eqab ReelOptionDamageJerking = " + ReelOptionDamageJerking;
		strResult += "\n eqab ReelOptionDamageStun = " + ReelOptionDamageStun;

		strResult += "\n eqab common option";
		strResult += "\n eqab CommonOptionStunGaugeBonus = " + CommonOptionStunGaugeBonus;
		strResult += "\n eqab CommonOptionRare = " + CommonOptionRare;
		strResult += "\n eqab CommonOptionBig = " + CommonOptionBig;
		strResult += "\n eqab CommonOptionGold = " + CommonOptionGold;
		strResult += "\n eqab CommonOptionExp = " + CommonOptionExp;

		strResult += "\n eqab booster";
		strResult += "\n eqab BoosterDamageAdd = " + BoosterDamageAdd;
		strResult += "\n eqab BoosterNamedDamageAdd = " + BoosterNamedDamageAdd;
		strResult += "\n eqab BoosterStrunGaugeBonus = " + BoosterStrunGaugeBonus;
		strResult += "\n eqab BoosterStrunDamageBonus = " + BoosterStrunDamageBonus;
		strResult += "\n eqab BoosterFixedDamageAdd = " + BoosterFixedDamageAdd;
		strResult += "\n eqab BoosterRare = " + BoosterRare;
		strResult += "\n eqab BoosterBig = " + BoosterBig;
		strResult += "\n eqab BoosterGold = " + BoosterGold;
		strResult += "\n eqab BoosterExp = " + BoosterExp;
		strResult += "\n eqab BoosterJerking = " + BoosterJerking;

		strResult += "\n eqab buff";
		strResult += "\n eqab BuffGold = " + BuffGold;
		strResult += "\n eqab BuffDamageAdd = " + BuffDamageAdd;
		strResult += "\n eqab BuffJerking = " + BuffJerking;
		strResult += "\n eqab BuffStunDamageBonus = " + BuffStunDamageBonus;
		strResult += "\n eqab BuffBig = " + BuffBig;

		strResult += "\n eqab line";
		strResult += "\n eqab BaseLineTension = " + BaseLineTension;
		strResult += "\n eqab BaseLineLength = " + BaseLineLength;

		strResult += "\n eqab lure";
		strResult += "\n eqab BaseFishSize = " + BaseFishSize;
		strResult += "\n eqab BaseFishRare = " + BaseFishRare;

		strResult += "\n eqab rod";
		strResult += "\n eqab BaseRodDamage = " + BaseRodDamage;
		strResult += "\n eqab BaseRodDamageNoUpgrade = " + BaseRodDamageNoUpgrade;
		strResult += "\n eqab BaseRodTension = " + BaseRodTension;
		strResult += "\n eqab RodUpgrade = " + RodUpgrade;

		strResult += "\n eqab reel";
		strResult += "\n eqab BaseReelDamage = " + BaseReelDamage;
		strResult += "\n eqab BaseReelDamageNoUpgrade = " + BaseReelDamageNoUpgrade;
		strResult += "\n eqab BaseReelTension = " + BaseReelTension;
		strResult += "\n eqab ReelUpgrade = " + ReelUpgrade;

		return strResult;
	}

	/// <summary>
	/// Sets the rod's base damage at the given upgrade, the same lookup at upgrade 0, the tension
	/// at the given upgrade, and the upgrade level itself. It then hands this instance to GameData
	/// twice, once for the equip option string and once for the socket option string, both times
	/// with the rod flag true.
	/// </summary>
	public void SetRod(ItemRodData data, string option, int upgrade, string socket_option)
	{
		BaseRodDamage = GameData.GetRodAttr1Val(data, upgrade);
		// Passing 0 here keeps BaseRodDamageNoUpgrade at the unupgraded figure, whatever upgrade
		// was passed in.
		BaseRodDamageNoUpgrade = GameData.GetRodAttr1Val(data, 0);
		BaseRodTension = GameData.GetRodAttr2Val(data, upgrade);
		RodUpgrade = upgrade;

		// The true argument marks rod parsing in both calls; every reel setter passes false
		// instead.
		GameData.ParsingEquipOption(this, option, true);
		GameData.ParsingPearlOption(this, socket_option, true);
	}

	/// <summary>
	/// Mirrors SetRod, using the reel lookups, the reel fields and the flag false for both parse
	/// calls.
	/// </summary>
	public void SetReel(ItemReelData data, string option, int upgrade, string socket_option)
	{
		BaseReelDamage = GameData.GetReelAttr1Val(data, upgrade);
		BaseReelDamageNoUpgrade = GameData.GetReelAttr1Val(data, 0);
		BaseReelTension = GameData.GetReelAttr2Val(data, upgrade);
		ReelUpgrade = upgrade;

		GameData.ParsingEquipOption(this, option, false);
		GameData.ParsingPearlOption(this, socket_option, false);
	}

	/// <summary>
	/// Evolved rod variant: damage comes from GameData.GetEvolutionTotalDamage, keyed by item ID,
	/// upgrade and evolution grade, instead of from an ItemRodData record. Option and socket
	/// parsing work as in SetRod.
	/// </summary>
	public void SetRod_Evo(string strItemID, string option, int upgrade, int iEvoGrade, string socket_option)
	{
		BaseRodDamage = GameData.GetEvolutionTotalDamage(strItemID, upgrade, iEvoGrade);
		BaseRodDamageNoUpgrade = GameData.GetEvolutionTotalDamage(strItemID, 0, iEvoGrade);
		// Tension is set to 0 rather than looked up, so an evolved rod contributes no
		// BaseRodTension.
		BaseRodTension = 0;
		RodUpgrade = upgrade;

		GameData.ParsingEquipOption(this, option, true);
		GameData.ParsingPearlOption(this, socket_option, true);
	}

	/// <summary>
	/// Evolved reel variant of SetRod_Evo; it writes the reel fields, sets tension to 0 and passes
	/// false to both parse calls.
	/// </summary>
	public void SetReel_Evo(string strItemID, string option, int upgrade, int iEvoGrade, string socket_option)
	{
		BaseReelDamage = GameData.GetEvolutionTotalDamage(strItemID, upgrade, iEvoGrade);
		BaseReelDamageNoUpgrade = GameData.GetEvolutionTotalDamage(strItemID, 0, iEvoGrade);
		BaseReelTension = 0;
		ReelUpgrade = upgrade;

		GameData.ParsingEquipOption(this, option, false);
		GameData.ParsingPearlOption(this, socket_option, false);
	}

	/// <summary>
	/// Only parses the rental option string, with the same false flag the reel setters use; no base
	/// stat is touched.
	/// </summary>
	public void SetRentalPearl(string rental_option)
	{
		GameData.ParsingPearlOption(this, rental_option, false);
	}

	/// <summary>
	/// Overwrites both lure base values; they go through the rounding setters.
	/// </summary>
	public void SetLure(ItemBaitData lure)
	{
		BaseFishSize = GameData.GetLureAttr1Val(lure);
		BaseFishRare = GameData.GetLureAttr2Val(lure);
	}

	/// <summary>
	/// Overwrites line tension (rounded) and line length (an int, stored exactly).
	/// </summary>
	public void SetLine(ItemLineData line)
	{
		BaseLineTension = GameData.GetLineAttr1Val(line);
		BaseLineLength = GameData.GetLineAttr2Val(line);
	}

	/// <summary>
	/// In battle mode, zeroes the booster totals listed below and returns without reading the list.
	/// Otherwise it adds each booster's fields onto the current totals, so the totals equal the
	/// sums for this list only if they started at zero; calling twice with the same list doubles
	/// them.
	/// </summary>
	public void SetBooster(System.Collections.Generic.List<ItemEtcData> boosters)
	{
		// The list is not dereferenced in this branch, so even a null list passes when battle mode
		// is on.
		if (InGameInfo.IsBattleMode)
		{
			BoosterDamageAdd = 0;
			BoosterNamedDamageAdd = 0;
			BoosterStrunGaugeBonus = 0;
			BoosterRare = 0;
			BoosterBig = 0;
			BoosterGold = 0;
			BoosterExp = 0;
			BoosterStrunDamageBonus = 0;
			BoosterFixedDamageAdd = 0;
			BoosterCritical = 0;
			BoosterCriticalDamageAdd = 0;
			BoosterHitAdd = 0;
			BoosterStaminaAdd = 0;
			return;
		}

		// A null list throws a NullReferenceException here, while an empty list leaves every total
		// unchanged.
		foreach (ItemEtcData booster in boosters)
		{
			// Named damage accumulates only outside teamwork mode; in teamwork mode
			// BoosterNamedDamageAdd keeps whatever value it already had.
			if (InGameInfo.IsTeamworkMode == false)
				BoosterNamedDamageAdd			+= booster.m_fNamedDamageBooster;

			// Each += rounds the new total. For example, boosters of 0.1 and 0.2 leave
			// BoosterDamageAdd at 0.3, rounded to six places after the second step, if it started
			// at 0.
			BoosterDamageAdd					+= booster.m_fDamageBooster;
			BoosterStrunGaugeBonus				+= booster.m_fStunBooster;
			BoosterRare							+= booster.m_fRareBooster;
			BoosterBig							+= booster.m_fSizeBooster;
			BoosterGold							+= booster.m_fGoldBooster;
			BoosterExp							+= booster.m_fExpBooster;
			BoosterStrunDamageBonus				+= booster.m_fStunDamageBooster;
			BoosterFixedDamageAdd				+= booster.m_fFixedDamageBooster;
			BoosterCritical						+= booster.m_fCriticalBooster;
			BoosterCriticalDamageAdd			+= booster.m_fCriticalDamageBooster;
			BoosterHitAdd						+= booster.m_fHitBooster;
			BoosterStaminaAdd					+= booster.m_fStaminaBooster;
		}
	}

	/// <summary>
	/// For each guild buff, adds its percent to the Buff total chosen by its option ID. Empty IDs
	/// are skipped, and unrecognised IDs change nothing beyond an optional warning. Buffs sharing
	/// an ID add together, nothing is reset first, and a null list throws at the foreach.
	/// </summary>
	public void SetGuildBuff(System.Collections.Generic.List<GuildBuffData> buffs)
	{
		foreach (GuildBuffData buff in buffs)
		{
			string strKey	= buff.m_strOptionID;
			float fValue	= buff.m_fOptionPercent;

			// Every log call here is gated on D.L; the values added to the totals do not depend on
			// it.
			if(D.L)
				Debug.LogError("Key = " + strKey + " value = " + fValue);

			// An empty option ID lands in this empty branch, so it is neither applied nor
			// reported. A null ID is not equal to string.Empty and instead reaches the unknown-key
			// warning.
			if (strKey == string.Empty)
			{
			}
			else if(strKey == Key_Damage)
			{
				// For example, two buffs of 5 and 3 with this key leave BuffDamageAdd at 8 if it
				// started at 0.
				BuffDamageAdd += fValue;

				if(D.L)
					Debug.LogError("buff.BoosterDamageAdd = " + fValue);
			}
			else if(strKey == Key_DamageJerking)
			{
				// BuffJerking's setter does not round, so this sum keeps the raw float result.
				BuffJerking += fValue;

				if(D.L)
					Debug.LogError("buff.BoosterJerking = " + fValue);
			}
			else if(strKey == Key_DamageStun)
			{
				// Stun-damage buffs accumulate here, rounded by the setter after each addition.
				BuffStunDamageBonus += fValue;

				if(D.L)
					Debug.LogError("buff.BoosterStrunDamageBonus = " + fValue);
			}
			else if(strKey == Key_Big)
			{
				// Size buffs accumulate into BuffBig, separately from BoosterBig and
				// CommonOptionBig.
				BuffBig += fValue;

				if(D.L)
					Debug.LogError("buff.BoosterBig = " + fValue);
			}
			else if(strKey == Key_Gold)
			{
				// Gold buffs accumulate into BuffGold, separately from the booster and common gold
				// totals.
				BuffGold += fValue;

				if(D.L)
					Debug.LogError("buff.BoosterGold = " + fValue);
			}
			else
			{
				// Any other key, including constants defined above such as Key_Rare or Key_Exp,
				// changes no total and at most logs a warning.
				if(D.L)
					Debug.LogWarning("SetGuildBuff fial: unknown key=" + strKey);
			}
		}
	}
}
