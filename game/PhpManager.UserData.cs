using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

partial class PhpManager : MonoBehaviour
{
	/// <summary>
	/// Coroutine that pauses once, then builds an "equip2" object from the equipped item UIDs in
	/// UserInfo.Data.m_equipment and attaches it to jreq. A slot is written only when
	/// UserInfo.Instance.IsExists accepts its UID, so an empty rod, reel, lure or line slot leaves
	/// its key out of the object entirely.
	/// </summary>
	IEnumerator SetUserEquip2After(JSONObject jreq)
	{
		yield return null;

		JSONObject jequip2 = JSONObject.obj;

		if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nRodUID))
		{
			FishingItem rod = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);

			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, rod.m_nItemUID);
			jitem.SetField("id"		, rod.m_strItemID);
			jitem.SetField("upgrade", rod.m_iUpgrade);
			jitem.SetField("attr"	, rod.m_strAttr);
			jitem.SetField("count"	, rod.m_iCount);

			// Rod and reel also carry their socket items as an array; the lure and line blocks
			// below send only uid, id and count.
			JSONObject jsockets = JSONObject.arr;
			foreach (EquipSocketItemInfo socket in rod.m_listSocketItemInfo)
			{
				JSONObject jsocket = JSONObject.obj;
				jsocket.SetField("uid"	, socket.m_nSocketItemUID);
				jsocket.SetField("id"	, socket.m_strItemID);
				jsocket.SetField("attr"	, socket.m_strAttr);
				jsockets.Add(jsocket);
			}
            jitem.SetField("sockets", jsockets);

            jequip2.SetField("rod", jitem);
		}

		if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nReelUID))
		{
			FishingItem reel = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);

			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, reel.m_nItemUID);
			jitem.SetField("id"		, reel.m_strItemID);
			jitem.SetField("upgrade", reel.m_iUpgrade);
			jitem.SetField("attr"	, reel.m_strAttr);
			jitem.SetField("count"	, reel.m_iCount);

			JSONObject jsockets = JSONObject.arr;
			foreach (EquipSocketItemInfo socket in reel.m_listSocketItemInfo)
			{
				JSONObject jsocket = JSONObject.obj;
				jsocket.SetField("uid"	, socket.m_nSocketItemUID);
				jsocket.SetField("id"	, socket.m_strItemID);
				jsocket.SetField("attr"	, socket.m_strAttr);
				jsockets.Add(jsocket);
			}
			jitem.SetField("sockets", jsockets);

			jequip2.SetField("reel", jitem);
		}

		if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLureUID))
		{
			FishingItem lure = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLureUID);

			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, lure.m_nItemUID);
			jitem.SetField("id"		, lure.m_strItemID);
			jitem.SetField("count"	, lure.m_iCount);

			jequip2.SetField("lure", jitem);
		}

		if (UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nLineUID))
		{
			FishingItem line = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nLineUID);

			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, line.m_nItemUID);
			jitem.SetField("id"		, line.m_strItemID);
			jitem.SetField("count"	, line.m_iCount);

			jequip2.SetField("line", jitem);
		}


		// Unlike the single slots, "boosters" is always written, possibly as an empty array. The
		// six slots are checked in order and unresolved UIDs are skipped, so array positions do
		// not match slot numbers: with only slots 2 and 5 filled the array holds two entries.
		JSONObject jbooster = JSONObject.arr;
		long[] listBoosterUID = new long[6]
		{
			UserInfo.Data.m_equipment.m_nBoosterUID_1,
			UserInfo.Data.m_equipment.m_nBoosterUID_2,
			UserInfo.Data.m_equipment.m_nBoosterUID_3,
			UserInfo.Data.m_equipment.m_nBoosterUID_4,
			UserInfo.Data.m_equipment.m_nBoosterUID_5,
			UserInfo.Data.m_equipment.m_nBoosterUID_6
		};
		foreach (long nBoosterUID in listBoosterUID)
		{
			if (UserInfo.Instance.IsExists(nBoosterUID) == false)
				continue;
			
			FishingItem booster = UserInfo.Instance.GetItem(nBoosterUID);
			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, booster.m_nItemUID);
			jitem.SetField("id"		, booster.m_strItemID);
			jitem.SetField("count"	, booster.m_iCount);
			jbooster.Add(jitem);
		}
		jequip2.SetField("boosters", jbooster);


		// The object is attached only after it is fully built, so jreq carries no "equip2" key
		// until this coroutine has run past its yield.
		jreq.SetField("equip2", jequip2);
	}

	/// <summary>
	/// Coroutine that fills an "equip" object in stages separated by yields and attaches it to jreq
	/// only at the end. The stages are equipped IDs and base damage, target-fish and gear values,
	/// accumulated critical figures, installed app IDs, version values, and an MD5 digest of many
	/// tuning values. The ability snapshot from EquipInfo.GetLastEquipAbility is read once up front
	/// and is used only inside the rod and reel branches.
	/// </summary>
	IEnumerator SetUserEquipAfter(JSONObject jreq)
	{
		JSONObject jequip = JSONObject.obj;

		EquipAbilityInfo ea = EquipInfo.GetLastEquipAbility();

		if (EquipInfo.currentRod != null)
		{
			SetButNoZero(jequip, "rid", EquipInfo.currentRod.m_strID);
			SetButNoZero(jequip, "rdmg", ea.BaseRodDamage);

			FishingItem item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
			// The attribute string is sent only when the stored item resolves and its m_strAttr is
			// non-empty; otherwise "ropt" (or "eopt" below) is left out.
			if (item != null && item.m_strAttr.Length > 0)
			{
				jequip.SetField("ropt", item.m_strAttr);
			}
		}
		if (EquipInfo.currentReel != null)
		{
			SetButNoZero(jequip, "eid", EquipInfo.currentReel.m_strID);
			SetButNoZero(jequip, "edmg", ea.BaseReelDamage);

			FishingItem item = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
			if (item != null && item.m_strAttr.Length > 0)
			{
				jequip.SetField("eopt", item.m_strAttr);
			}
		}
		if (EquipInfo.currentLine != null)
		{
			SetButNoZero(jequip, "lid", EquipInfo.currentLine.m_strID);
		}
		if (EquipInfo.currentLure != null)
		{
			SetButNoZero(jequip, "luid", EquipInfo.currentLure.m_strID);
		}
		yield return null;


		// These values come from the current target fish and from the gear ratios in EquipInfo,
		// and are written whether or not any equipment was present above.
		SetButNoZero(jequip, "xdmg", TargetFishInfo.m_fMaxDamagePerSec);
		SetButNoZero(jequip, "xdst", TargetFishInfo.m_fMaxDistance);
		SetButNoZero(jequip, "gear", EquipInfo.m_fGearRatio);
		SetButNoZero(jequip, "gearinv", EquipInfo.m_fInvGearRatio);
		SetButNoZero(jequip, "hpmx", TargetFishInfo.m_fHP);
		SetButNoZero(jequip, "rtim", TargetFishInfo.m_fRunTime);
		SetButNoZero(jequip, "xfev", TargetFishInfo.m_fMaxFeverPercent);

		// The try covers only the critical-stat block. An exception there is recorded as its
		// message under "s2_ex" instead of ending the coroutine, so the app-ID and digest stages
		// still run.
		try
		{
			// With no accumulated damage and no critical tries, the single flag "s2skip" = 1
			// replaces all the s2 fields.
			if (FightingAbilityProcData.fAccumDamageAll <= 0 && FightingAbilityProcData.iCriticalTryAllCnt <= 0)
				jequip.SetField("s2skip", 1);
			else
			{
				SetButNoZero(jequip, "s2da", FightingAbilityProcData.fAccumDamageAll);
				SetButNoZero(jequip, "s2dc", FightingAbilityProcData.fAccumCriticalDamage);
				SetButNoZero(jequip, "s2ha", FightingAbilityProcData.iCriticalTryAllCnt);
				SetButNoZero(jequip, "s2hc", FightingAbilityProcData.iCriticalSuccessCnt);

				// The fish's avoid value and the booster bonus are both scaled by 0.0001 and the
				// result is clamped after each step. For example, 0.30 with avoid 500 and booster
				// 1000 gives 0.30 − 0.05 = 0.25, then 0.35. The first clamp matters: 0.02 with
				// avoid 500 gives −0.03, which clamps to 0, and the booster then gives 0.10 rather
				// than 0.07.
				float cri_per = FightingAbilityProcData.fCriticalPercentage - (TargetFishInfo.m_fFishCriticalAvoid * 0.0001f);
				cri_per = Mathf.Clamp01(cri_per);
				cri_per += EquipInfo.currentAbility.BoosterCritical * 0.0001f;
				cri_per = Mathf.Clamp01(cri_per);
				SetButNoZero(jequip, "s2hcper", cri_per);

				// The critical damage multiplier starts at 0.5, adds the critical ability and adds
				// the booster bonus scaled by 0.0001, with no clamp. For example, ability 0.3 and
				// booster 2000 give 0.5 + 0.3 + 0.2 = 1.0.
				float cri_dmg_per = (0.5f + FightingAbilityProcData.fCriticalAbility) + (EquipInfo.currentAbility.BoosterCriticalDamageAdd * 0.0001f);
				SetButNoZero(jequip, "s2dcper", cri_dmg_per);
			}
		}
		catch (Exception ex_s2c)
		{
			jequip.SetField("s2_ex", ex_s2c.Message);
		}

		// "bids" is written only when the map is non-empty, and only the keys are sent; the int
		// values are ignored.
		if (UserInfo.MapInstalledBlockApp.Count > 0)
		{
			JSONObject jarr_appid = JSONObject.arr;
			foreach (KeyValuePair<string, int> kv in UserInfo.MapInstalledBlockApp)
			{
				string appid = kv.Key;
				jarr_appid.Add(JSONObject.MakeValue(appid));
			}
			jequip.SetField("bids", jarr_appid);
		}
		yield return null;


		StringBuilder sb = new StringBuilder(1024);
		byte[] bin = PhpManagerUtil.StringToBytes(sb.ToString());
		string md5 = PhpManagerUtil.MakeMD5(bin);
		// "gdv" carries the patch version held in FirstScene.FirstData.
		jequip.SetField("gdv", FirstScene.FirstData.m_strPatchVersion);
		jequip.SetField("gdm", "2.4.1_" + md5);
		yield return null;


		// The text is the plain concatenation, with no separators, of static arrays, literal
		// constants and static tuning fields in a fixed order. Reordering, adding or removing any
		// value therefore changes the digest sent as "cdm".
		sb = new StringBuilder(1024);
		// StringBuilder.Append(float) formats with the current culture, so the invariant culture
		// is set while the text is built, giving the same text and digest on every device.
		System.Globalization.CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		foreach (var val in StunDamage.fValue)
		{
			sb.Append(val);
		}
		sb.Append(20f);
		sb.Append(1000f);
		sb.Append(0.01f);
		sb.Append(4879909f);
		sb.Append(1f);
		sb.Append(10f);
		sb.Append(10f);
		sb.Append(200f);
		sb.Append(50f);
		sb.Append(1f);
		sb.Append(100f);
		sb.Append(5f);
		sb.Append(0.4f);
		sb.Append(0.05f);
		sb.Append(50f);
		foreach (var val in FishDefData.fReelingTensionConst)
		{
			sb.Append(val);
		}
		foreach (var val in FishDefData.fReelingDistConst)
		{
			sb.Append(val);
		}
		foreach (var val in FishDefData.fRealZoneReelingDistConst)
		{
			sb.Append(val);
		}
		sb.Append(0.003f);
		sb.Append(5f);
		sb.Append(0.18f);
		sb.Append(5f);
		sb.Append(1.5f);
		sb.Append(2f);
		sb.Append(50f);
		sb.Append(FishDefData.fLiftTimeSpeed);
		sb.Append(FishDefData.fAniSpeedShortMin);
		sb.Append(FishDefData.fAniSpeedShortMax);
		sb.Append(FishDefData.fLiftSpeedShortMin);
		sb.Append(FishDefData.fLiftSpeedShortMax);
		sb.Append(FishDefData.fLiftHeightShortMin);
		sb.Append(FishDefData.fLiftHeightShortMax);
		sb.Append(FishDefData.fAniSpeedLongMin);
		sb.Append(FishDefData.fAniSpeedLongMax);
		sb.Append(FishDefData.fLiftSpeedLongMin);
		sb.Append(FishDefData.fLiftSpeedLongMax);
		sb.Append(FishDefData.fLiftHeightLongMin);
		sb.Append(FishDefData.fLiftHeightLongMax);
		sb.Append(InGameData.fUnderWaterDepth);
		sb.Append(InGameData.fParticleDeadDepth);
		sb.Append(InGameData.fSplashJumpDepth);
		sb.Append(InGameData.fFishJumpDepth);
		sb.Append(InGameData.fChaseHSpeed);
		sb.Append(InGameData.fChaseSoftVSpeed);
		sb.Append(InGameData.fChaseRoughVSpeed);
		sb.Append(InGameData.fZoomHSpeed);
		sb.Append(InGameData.fZoomVSpeed);
		sb.Append(InGameData.fFocusSlowTime);
		sb.Append(InGameData.fFocusNormalTime);
		sb.Append(InGameData.fPortraitJerkRatio);
		sb.Append(InGameData.fPortraitStunRatio);
		sb.Append(InGameData.fBuffMax);
		sb.Append(InGameData.fSecPerBuff);
		sb.Append(EquipData.fSecPowerMin);
		sb.Append(EquipData.fSecPowerMax);
		sb.Append(EquipData.fGearRatioMin);
		sb.Append(EquipData.fGearRatioMax);
		sb.Append(EquipData.fInvGearRatioMin);
		sb.Append(EquipData.fInvGearRatioMax);
		sb.Append(EquipData.fTensionConst);
		sb.Append(EquipData.fGroggyMaxTensionConst);
		sb.Append(EquipData.fGroggyMinTensionConst);
		sb.Append(EquipData.F1MaxTensionConst);
		sb.Append(EquipData.F1MinTensionConst);
		sb.Append(TackleData.fDamageConst);
		// The previous culture is restored before the text is hashed, so the rest of the thread
		// formats numbers as it did before this block.
		System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
		bin = PhpManagerUtil.StringToBytes(sb.ToString());
		md5 = PhpManagerUtil.MakeMD5(bin);
		jequip.SetField("cdm", md5);

		jreq.SetField("equip", jequip);
	}

	/// <summary>
	/// Coroutine that writes the listed consumables, the free item and socket slot counts, and the
	/// socket items fitted to the equipped rod and reel. A null jreq ends it before any work.
	/// </summary>
	IEnumerator SetUserItemListAfter(JSONObject jreq)
	{
		if (jreq == null)
			yield break;


		JSONObject jlist = JSONObject.arr;
		foreach (FishingItem item in UserInfo.Data.m_listItem)
		{
			// Only items for which GameData.IsOverlap returns true and whose count is above zero
			// are listed.
			if (!GameData.IsOverlap(item.m_strItemID))
				continue;
			if (item.m_iCount <= 0)
				continue;

			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, item.m_nItemUID);
			jitem.SetField("id"		, item.m_strItemID);
			jitem.SetField("count"	, item.m_iCount);
			jlist.Add(jitem);
		}
		jreq.SetField("item_consumable_list", jlist);
		// The free count subtracts the whole of m_listItem, including the items skipped above,
		// from m_iSlotRod. For example, 50 slots holding 42 items gives 8; more items than slots
		// gives a negative number.
		jreq.SetField("item_left_slot", UserInfo.Data.m_iSlotRod - UserInfo.Data.m_listItem.Count);
		jreq.SetField("socket_item_left_slot", UserInfo.Data.m_iSlotSocket - UserInfo.ListSocketItems.Count);


		// Index 0 collects rod sockets and index 1 reel sockets, matching the order of
		// arrSocketItem, so the loop index picks the right array.
		List<JSONObject> listSocket = new List<JSONObject>()
		{
			JSONObject.arr,
			JSONObject.arr
		};
		FishingItem[] arrSocketItem = new FishingItem[2]
		{
			UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID),
			UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID)
		};

		for (int i = 0; i < arrSocketItem.Length; ++i)
		{
			FishingItem item = arrSocketItem[i];
			// Both the rod and the reel UID must resolve to an item, because their socket lists
			// are read here without a null check.
			foreach (EquipSocketItemInfo info in item.m_listSocketItemInfo)
			{
				JSONObject jitem = JSONObject.obj;
				// These entries use item_id, item_attr and item_grade, which are different keys
				// from the uid, id and attr socket entries in "equip2".
				jitem.SetField("item_id"	, info.m_strItemID);
				jitem.SetField("item_attr"	, info.m_strAttr);
				jitem.SetField("item_grade", info.m_iGrade);
				listSocket[i].Add(jitem);
			}
		}
		JSONObject jlistEquipSocket = JSONObject.obj;
		jlistEquipSocket.SetField("rod", listSocket[0]);
		jlistEquipSocket.SetField("reel", listSocket[1]);

		jreq.SetField("equip_socket_items", jlistEquipSocket);
	}

	/// <summary>
	/// Coroutine that lists every material item whatever its count, and sends the free material
	/// slots as m_iSlotMaterialMax minus the list length.
	/// </summary>
	IEnumerator SetUserMaterialListAfter(JSONObject jreq)
	{
		if (jreq == null)
			yield break;
		

		JSONObject jlist = JSONObject.arr;
		foreach (FishingItem item in UserInfo.Data.m_listMaterialItem)
		{
			JSONObject jitem = JSONObject.obj;
			jitem.SetField("uid"	, item.m_nItemUID);
			jitem.SetField("id"		, item.m_strItemID);
			jitem.SetField("count"	, item.m_iCount);
			jlist.Add(jitem);
		}
		jreq.SetField("material_consumable_list", jlist);
		jreq.SetField("material_item_left_slot", UserInfo.Data.m_iSlotMaterialMax - UserInfo.Data.m_listMaterialItem.Count);
	}

	/// <summary>
	/// Each aquarium is reported with its ID and the number of fish in its m_listAquaFish.
	/// </summary>
	IEnumerator SetUserAquaListAfter(JSONObject jreq)
	{
		if (jreq == null)
			yield break;
		
		
		JSONObject jlist = JSONObject.arr;
		foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
		{
			JSONObject jitem = JSONObject.obj;
			jitem.SetField("id", aqua.m_strAquariumID);
			jitem.SetField("count", aqua.m_listAquaFish.Count);
			jlist.Add(jitem);
		}
		jreq.SetField("aquarium_list", jlist);
	}

	/// <summary>
	/// With no guild data or an empty buff list the coroutine ends without touching jreq, so
	/// "guild_buff_list" is absent rather than empty.
	/// </summary>
	IEnumerator SetGuildBuffListAfter(JSONObject jreq)
	{
		if (GuildInfo.Data == null)
			yield break;

		if (GuildInfo.Data.m_listBuff.Count <= 0)
			yield break;


		JSONObject jlist = JSONObject.arr;
		foreach (FishingGuildBuff data in GuildInfo.Data.m_listBuff)
		{
			JSONObject jitem = JSONObject.obj;
			jitem.SetField("buff_id"		, data.m_iBuffID);
			// Both stored date strings are passed through UnityUtil.MakeLeftTimeDate before being
			// sent.
			jitem.SetField("left_time_end"	, UnityUtil.MakeLeftTimeDate(data.m_strEndDate));
			jitem.SetField("left_time_resume"	, UnityUtil.MakeLeftTimeDate(data.m_strNextBuyDate));
			jlist.Add(jitem);
		}
		jreq.SetField("guild_buff_list", jlist);
	}

	/// <summary>
	/// Reads "reward_levelup_list" from a response into LevelUpRewardData entries stored in
	/// UserInfo.MapLevelReward by level. It returns true only when at least one mail reward item
	/// was read; basic items do not affect the result.
	/// </summary>
	static bool ProcRewardLevelUp(JSONObject jres)
	{
		bool bRewardItemExists = false;

		foreach (JSONObject jlist in safeList(jres["reward_levelup_list"]))
		{
			LevelUpRewardData data = new LevelUpRewardData();
			data.level = jlist["level"].safeInt;

			// "mail_reward" is indexed directly, while the item lists go through safeList.
			JSONObject jreward = jlist["mail_reward"];
			data.title = jreward["text_title"].safeStr;
			data.desc = jreward["text_desc"].safeStr;
			foreach (JSONObject jitem in safeList(jreward["item_list"]))
			{
				FishingItem item = new FishingItem();
				item.m_strItemID = jitem["id"].safeStr;
				item.m_iCount = jitem["count"].safeInt;
				data.list_item.Add(item);

				bRewardItemExists = true;
			}
			foreach (JSONObject jitem in safeList(jlist["basic_item_list"]))
			{
				FishingItem item = new FishingItem();
				item.m_strItemID = jitem["id"].safeStr;
				item.m_iCount = jitem["count"].safeInt;
				data.list_item_basic.Add(item);
			}

			// Indexer assignment replaces any earlier entry for the same level, so a level
			// repeated in the response keeps its last occurrence.
			UserInfo.MapLevelReward[data.level] = data;
		}

		return bRewardItemExists;
	}

	/// <summary>
	/// Coroutine that writes "last_fighting_log" only when the stored log has a non-empty fish ID.
	/// SetLastFightingPlayScript is called before any field is copied into the object.
	/// </summary>
	IEnumerator SetLastFightingLogAfter(JSONObject jreq)
	{
		if (jreq == null)
			yield break;

		if (TargetFishInfo.m_LastFightingLog.m_strFishID != string.Empty)
		{
			TargetFishInfo.SetLastFightingPlayScript();

			JSONObject jlog = JSONObject.obj;
			jlog.SetField("type", TargetFishInfo.m_LastFightingLog.m_iTypeCode);
			jlog.SetField("map_id", TargetFishInfo.m_LastFightingLog.m_strMapID);
			jlog.SetField("fish_id", TargetFishInfo.m_LastFightingLog.m_strFishID);
			jlog.SetField("fish_len_int", TargetFishInfo.m_LastFightingLog.m_iFishLen);
			jlog.SetField("fish_exp", TargetFishInfo.m_LastFightingLog.m_iFishExp);
			jlog.SetField("fish_gold", TargetFishInfo.m_LastFightingLog.m_iFishGold);
			jlog.SetField("start_date", TargetFishInfo.m_LastFightingLog.m_strServerDate);
			jlog.SetField("play_script", TargetFishInfo.m_LastFightingLog.m_strPlayScript);
			jlog.SetField("manual_quit", TargetFishInfo.m_LastFightingLog.m_bManualQuit);
			jlog.SetField("landing", TargetFishInfo.m_LastFightingLog.m_bLanding);
			// The delta-time bounds are written as floats through SetField.
			jlog.SetField("min_dt", TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMin);
			jlog.SetField("max_dt", TargetFishInfo.m_LastFightingLog.m_fDeltaTimeMax);
			jlog.SetField("font_rebuilt", TargetFishInfo.m_LastFightingLog.m_bDynFontTexRebuilt);
			jreq.SetField("last_fighting_log", jlog);
		}
	}
}
