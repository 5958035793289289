/*
 * Holds the game's static data tables, fills them from encrypted patch packs and answers lookups
 * on them. The component lives on one hidden GameObject so the load can run as coroutines.
 * LoadSeperatedGameData clears the tables in SeperateBegin, reads each pack named in hash.txt
 * through decryption, LZF decompression and an MD5 check, and adds its rows in SeperateRead.
 * SeperateEnd then builds the cross-table indexes and sets the loaded flag. The tables are static
 * fields shared by the whole program, so the static getters see whatever the last load left. The
 * other members classify ids, parse rod option strings, compute upgrade, evolution and pearl
 * values, and build icon paths and display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour because the loader needs StartCoroutine on a live component. The
/// tables and nearly all methods are static, so callers reach them without an instance and only the
/// load goes through Instance.
/// </summary>
public class GameData : MonoBehaviour {
	/// <summary>
	/// Currency and resource item ids. IsGold, IsCash and IsEnergy compare an id to these exactly.
	/// IsGold2, IsCash2 and IsEnergy2 match only the first seven characters anywhere in the id, so
	/// any suffix passes.
	/// </summary>
	public const string ENERGY_ID = "Ie_9996_01";
	public const string GOLD_ID = "Ie_9998_01";
	public const string CASH_ID = "Ie_9999_01";
	public const string EXP_ID = "Ie_9997_01";
	public const string GUILD_GOLD_ID = "GC_GOLD_01";
	public const string GUILD_POINT_ID = "Ie_9004_01";
	public const string GUILD_EXP_ID = "Ie_9005_01";

	/// <summary>
	/// Key item ids. IsKey compares an id to each of these through LIST_KEY_ID, ignoring case.
	/// </summary>
	public const string NORMAL_TICKET_ID = "Ie_0001_01";
	public const string GOLD_TICKET_ID = "Ie_0002_01";
	public const string CASH_TICKET_ID = "Ie_0003_01";
	public const string GOLD_PEARL_TICKET_ID = "Ie_0004_01";
	public const string CASH_PEARL_TICKET_ID = "Ie_0005_01";

	/// <summary>
	/// Default gear ids. IsConsumable and IsOverlap return false for each of them before any table
	/// lookup, so default gear is never consumed or stacked, whatever its table row says.
	/// </summary>
	public const string DEFAULT_ROD_ID = "Ro_0001_01";
	public const string DEFAULT_LINE_ID = "Li_0001_01";
	public const string DEFAULT_LURE_ID = "Ba_0001_01";
	public const string DEFAULT_REEL_ID = "Re_0001_01";

	public const long DEFAULT_ROD_UID = -1;
	public const long DEFAULT_LINE_UID = -2;
	public const long DEFAULT_LURE_UID = -3;
	public const long DEFAULT_REEL_UID = -4;

	/// <summary>
	/// EMPTY_BOOSTER_ID is not in LIST_BOOSTER_ID, so IsBooster is false for it. GetEtcIconPath and
	/// GetEtcIconID catch it with a direct compare before they look in the etc table.
	/// </summary>
	public const string EMPTY_BOOSTER_ID = "bs_0000_01";
	/// <summary>
	/// Two series of booster ids, 0001 to 0014 and 1001 to 1014, plus one event booster. Every id
	/// from here down to EVENT_BOOSTER_ID is listed in LIST_BOOSTER_ID, so IsBooster accepts them
	/// all.
	/// </summary>
	public const string EXP_BOOSTER_ID = "bs_0001_01";
	public const string GOLD_BOOSTER_ID = "bs_0002_01";
	public const string RARE_BOOSTER_ID = "bs_0003_01";
	public const string DAMAGE_BOOSTER_ID = "bs_0004_01";
	public const string SIZE_BOOSTER_ID = "bs_0005_01";
	public const string STUN_BOOSTER_ID = "bs_0006_01";
	public const string NAMED_BOOSTER_ID = "bs_0007_01";
	public const string PEARL_EXP_BOOSTER_ID = "bs_0008_01";
	public const string STUN_DAMAGE_BOOSTER_ID = "bs_0009_01";
	public const string FIXED_BOOSTER_ID = "bs_0010_01";
	public const string CRITICAL_BOOSTER_ID = "bs_0011_01";
	public const string CRITICAL_DMG_BOOSTER_ID = "bs_0012_01";
	public const string HIT_BOOSTER_ID = "bs_0013_01";
	public const string STAMINA_BOOSTER_ID = "bs_0014_01";

	public const string EXP_BOOSTER2_ID = "bs_1001_01";
	public const string GOLD_BOOSTER2_ID = "bs_1002_01";
	public const string DAMAGE_BOOSTER2_ID = "bs_1003_01";
	public const string SIZE_BOOSTER2_ID = "bs_1004_01";
	public const string PEARL_EXP_BOOSTER2_ID = "bs_1005_01";
	public const string STUN_DAMAGE_BOOSTER2_ID = "bs_1006_01";
	public const string RARE_BOOSTER2_ID = "bs_1007_01";
	public const string STUN_BOOSTER2_ID = "bs_1008_01";
	public const string NAMED_BOOSTER2_ID = "bs_1009_01";
	public const string FIXED_BOOSTER2_ID = "bs_1010_01";
	public const string CRITICAL_BOOSTER2_ID = "bs_1011_01";
	public const string CRITICAL_DMG_BOOSTER2_ID = "bs_1012_01";
	public const string HIT_BOOSTER2_ID = "bs_1013_01";
	public const string STAMINA_BOOSTER2_ID = "bs_1014_01";
	public const string EVENT_BOOSTER_ID = "bs_2001_01";
	/// <summary>
	/// IsDrug compares an id to these two evolution drug ids, ignoring case.
	/// </summary>
	public const string EVO_DRUG_PREMIUM_ID = "Ie_7001_01";
	public const string EVO_DRUG_NORMAL_ID = "Ie_7001_02";
	/// <summary>
	/// IsResetItem matches these two ids exactly, ignoring case. IsTicket instead matches any id
	/// containing "Ie_9002" or "Ie_9003", so the coupon id below counts both as a reset item and as
	/// a ticket, and so does the upgrade ticket.
	/// </summary>
	public const string RESET_RODOPTION_ID = "Ie_9001_01";
	public const string RESET_RODOPTION_COUPON_ID = "Ie_9002_01";

	public const string UPGRADE_TICKECT_ID = "Ie_9003_01";

	public const string X_MAS_COUPON_ID = "Ie_9995_01";

	public const string FREE_PEARLGACHA_TICKET_ID = "EV_TUT_PEARL_GC";

	public const int PEARL_UID_CAMILLA = -1;
	public const int PEARL_UID_NONE = 0;

	public const int BAIT_TYPE_NORMAL = 1;
	public const int BAIT_TYPE_NAMED = 2;

	public const int OPEN_LV_RENT_PEARL = 15;

	public const int GUEST_JOIN_NOTICE = 25;

	private const int FishCategory_Shark = 1;
	private const int FishCategory_Marlin = 2;
	private const int FishCategory_Tuna = 3;
	private const int FishCategory_Etc = 4;
	private const int FishCategory_Special = 6;
	private const int FishCategory_Boss = 7;

	private const int BOXTYPE_ALL = 1;
	private const int BOXTYPE_RANDOM = 2;

	/// <summary>
	/// Multiplier used in every upgrade price and ticket-count formula, applied after the per-step
	/// bonus from UpgradeData and before rounding up.
	/// </summary>
	private const float K_UPGRADE_PRICE_MORE = 3.3f;

	/// <summary>
	/// GetLeagueDataDefault looks this id up. It returns null when no league row has this id.
	/// </summary>
	public const int DEFAULT_LEAGUE_ID = 100;

	private bool m_is_instance = false;
	/// <summary>
	/// Set only by the Instance getter. If its GameObject is destroyed, Unity's overloaded null
	/// compare makes the getter create a new host on the next access.
	/// </summary>
	static private GameData s_instance = null;

	/// <summary>
	/// Read only by IsKey, which compares each entry to the given id ignoring case.
	/// </summary>
	static string[] LIST_KEY_ID = new string[] 
	{
			NORMAL_TICKET_ID, GOLD_TICKET_ID, CASH_TICKET_ID, GOLD_PEARL_TICKET_ID, CASH_PEARL_TICKET_ID,
	};

	/// <summary>
	/// IsBooster scans this list ignoring case, and GetBoosterItemNo reads m_iNO from GetItemEtc
	/// without a null check. Any id added here must therefore also have an ItemEtcData row.
	/// </summary>
	static string[] LIST_BOOSTER_ID = new string[] 
	{
		EXP_BOOSTER_ID, GOLD_BOOSTER_ID, RARE_BOOSTER_ID, DAMAGE_BOOSTER_ID, SIZE_BOOSTER_ID, STUN_BOOSTER_ID, 
		CRITICAL_BOOSTER_ID, CRITICAL_DMG_BOOSTER_ID, HIT_BOOSTER_ID, STAMINA_BOOSTER_ID, NAMED_BOOSTER_ID,

		EXP_BOOSTER2_ID, GOLD_BOOSTER2_ID, DAMAGE_BOOSTER2_ID, SIZE_BOOSTER2_ID, PEARL_EXP_BOOSTER_ID,
		PEARL_EXP_BOOSTER2_ID, STUN_DAMAGE_BOOSTER_ID, STUN_DAMAGE_BOOSTER2_ID, RARE_BOOSTER2_ID, STUN_BOOSTER2_ID,
		NAMED_BOOSTER2_ID, FIXED_BOOSTER_ID, FIXED_BOOSTER2_ID, CRITICAL_BOOSTER2_ID, CRITICAL_DMG_BOOSTER2_ID, HIT_BOOSTER2_ID,
		STAMINA_BOOSTER2_ID, EVENT_BOOSTER_ID,
	};

	static public int MaxRodShopStrength = 0;
	static public float MaxRodLength = 0f;
	static public int MaxBaitSize = 5;
	static public int MaxBaitRare = 5;
	static public int MaxLineTension = 0;
	static public float MaxLineLength = 0f;
	/// <summary>
	/// A small code read by IsGachaEvent_Equip and IsGachaEvent_Pearl: 1 turns on the equip event,
	/// 2 the pearl event and 3 both. Any other value, including 0, turns both off.
	/// </summary>
	static public int GachaEventValue = 0;
	
	// Data
	static private Dictionary<string,FishData> dicFish = new Dictionary<string,FishData>();
	static private Dictionary<string,ItemBaitData> dicItemBait = new Dictionary<string,ItemBaitData>();
	static private Dictionary<string,ItemEtcData> dicItemEtc = new Dictionary<string,ItemEtcData>();
	static private Dictionary<string,ItemBoxData> dicItemBox = new Dictionary<string,ItemBoxData>();
	static private Dictionary<string,ItemRodData> dicItemRod = new Dictionary<string,ItemRodData>();
	static private Dictionary<string,ItemReelData> dicItemReel = new Dictionary<string,ItemReelData>();
	static private Dictionary<string,ItemLineData> dicItemLine = new Dictionary<string,ItemLineData>();
	static private Dictionary<string,ItemAccData> dicItemAccData = new Dictionary<string,ItemAccData>();
	static private Dictionary<string,ItemMaterialData> dicItemMaterialData = new Dictionary<string,ItemMaterialData>();
	static private Dictionary<string,MapData> dicMap = new Dictionary<string,MapData>();
	static private Dictionary<string,QuestData> dicQuest = new Dictionary<string,QuestData>();
	/// <summary>
	/// Keyed by the id a quest names as its next quest, and holding that quest. GetQuestPrev can
	/// then walk a chain backwards. Only main quests, those not of type 11 to 13, are added.
	/// </summary>
	static private Dictionary<string,QuestData> dicQuestPrev = new Dictionary<string,QuestData>();
	/// <summary>
	/// Built in SeperateEnd. For each map id it holds the ordered chain of main quests on that map.
	/// It stays empty until every pack has been read.
	/// </summary>
	static private Dictionary<string,List<QuestData>> dicMapQuestList = new Dictionary<string,List<QuestData>>();
	static private Dictionary<string,AchievementData> dicAchievement = new Dictionary<string,AchievementData>();
	static private Dictionary<string,SocialFeed> dicSocialFeed = new Dictionary<string,SocialFeed>();
	static private Dictionary<string,AquariumData> dicAquarium = new Dictionary<string,AquariumData>();
	static private Dictionary<string,AquaFishData> dicAquaFish = new Dictionary<string,AquaFishData>();
	static private Dictionary<string,DungeonFishData> dicDungeonFish = new Dictionary<string,DungeonFishData>();
	static private Dictionary<string,GuildShopData> dicGuildShop = new Dictionary<string,GuildShopData>();
	static private Dictionary<string,GuildAchievementData> dicGuildAchievement = new Dictionary<string,GuildAchievementData>();
	static private Dictionary<string,GuildTitleData> dicGuildTitle = new Dictionary<string,GuildTitleData>();
	static private Dictionary<string,GachaData> dicGacha = new Dictionary<string,GachaData>();
	/// <summary>
	/// Two pearl gacha tables, filled from separate JSON lists, each with its own item list.
	/// GetCashPearlGacha and GetGoldPearlGacha read one or the other per call.
	/// </summary>
	static private Dictionary<string,GachaJewelleryData> dicGachaJewelleryData = new Dictionary<string,GachaJewelleryData>();
	static private Dictionary<string,GachaJewelleryData> dicGachaJewelleryData2 = new Dictionary<string,GachaJewelleryData>();
	static private Dictionary<string,FishBookData> dicFishBook = new Dictionary<string,FishBookData>();
	static private Dictionary<string,BattleData> dicBattle = new Dictionary<string,BattleData>();
	static private Dictionary<string,MissionData> dicMission = new Dictionary<string,MissionData>();
	static private Dictionary<string,float> dicFishMaxLen = new Dictionary<string,float>();
	/// <summary>
	/// Keyed by bag size before the extension, so GetBuySlot finds the next purchase from the
	/// current size. Rows with the same size overwrite each other, so the last one read stays.
	/// </summary>
	static private Dictionary<int,InvenExtendData> dicInvenExtend = new Dictionary<int,InvenExtendData>();
	static private Dictionary<int,JewelleryInvenExtendData> dicJewelleryInvenExtend = new Dictionary<int,JewelleryInvenExtendData>();
    static private Dictionary<int, DailyMissionEventData1> dicDailyMissionEvent1 = new Dictionary<int, DailyMissionEventData1>();
    static private Dictionary<int, DailyMissionEventData2> dicDailyMissionEvent2 = new Dictionary<int, DailyMissionEventData2>();
	/// <summary>
	/// One entry per pearl id, holding a dictionary of rows by grade. GetJewelleryInfo needs both
	/// the id and the grade to exist.
	/// </summary>
	static private Dictionary<string,JewelleryDataEx> dicJewellerys = new Dictionary<string,JewelleryDataEx>();
	static private Dictionary<int,JewelleryExpData> dicJewelleryExp = new Dictionary<int,JewelleryExpData>();
	static private Dictionary<string,RandomJewelleryData> dicRandomJewelleryData = new Dictionary<string,RandomJewelleryData>();
	static private Dictionary<int,JewelleryProbability01Data> dicJewelleryProbability01Data = new Dictionary<int,JewelleryProbability01Data>();
	static private Dictionary<int,JewelleryProbability02Data> dicJewelleryProbability02Data = new Dictionary<int,JewelleryProbability02Data>();
	static private Dictionary<int,SkillPracticeData> dicSkillPractice = new Dictionary<int,SkillPracticeData>();
	/// <summary>
	/// Used as a set of supported item ids. The values are always 0. SeperateBegin clears it and
	/// SeperateEnd fills it.
	/// </summary>
	static private Dictionary<string,int> dicItemID = new Dictionary<string,int>();
	static private Dictionary<int,AccessoryData> dicAccessoryData = new Dictionary<int,AccessoryData>();
	/// <summary>
	/// GetEvolutionInfo reads only one of these two tables per call, picked by
	/// UserInfo.IsEvolutionEvent at that moment.
	/// </summary>
	static private Dictionary<string,EvolutionInfo> dicEvolutionInfo = new Dictionary<string,EvolutionInfo>();
	static private Dictionary<string,EvolutionInfo> dicEvolutionInfo2 = new Dictionary<string,EvolutionInfo>();
	static private Dictionary<int,EvolutionRate> dicEvolutionRate = new Dictionary<int,EvolutionRate>();
	static private Dictionary<int,EvolutionFail> dicEvolutionFailBonus = new Dictionary<int,EvolutionFail>();
	static private Dictionary<int,EvolutionDamage> dicEvolutionDamage = new Dictionary<int,EvolutionDamage>();

	static private Dictionary<int, GuildUnlockData> dicGuildUnlockData = new Dictionary<int, GuildUnlockData>();

	static private Dictionary<int, GuildBuffData> dicGuildBuffData = new Dictionary<int, GuildBuffData>();
	static private Dictionary<string, EmblemPartData> dicEmblemPartData = new Dictionary<string, EmblemPartData>();

	static private Dictionary<int, LeagueData> dicLeagueData = new Dictionary<int, LeagueData>();

    /// <summary>
    /// Public, unlike most tables, so other code can read or change the package store tables
    /// directly. The lookups below catch a missing key.
    /// </summary>
    public static Dictionary<int, PackageStore_mainData> dicPackageStore_main = new Dictionary<int, PackageStore_mainData>();

    public static Dictionary<string, PackageStoreItemData> dicPackageStore = new Dictionary<string, PackageStoreItemData>();

    /// <summary>
    /// Keyed by upgrade step. The damage helpers add m_fBonusDamage over every row whose step is at
    /// or below the target, so row order does not matter. The target step must still have a key, or
    /// the helpers return the base damage.
    /// </summary>
    public static Dictionary<int, UpgradeData> dicUpgrade = new Dictionary<int, UpgradeData>();

	
	// List
	static private List<QuestData>[] ArrListDailyQuest = null;
	static private List<QuestData> ListCurrentDaily = new List<QuestData>();
	/// <summary>
	/// Every quest whose type is not 11, 12 or 13, in read order, including self-linked ones.
	/// SeperateEnd walks this list to build the per-map chains.
	/// </summary>
	static private List<QuestData> ListMainQuest = new List<QuestData>();
	static public List<GuildLevelData> ListGuildLevel = new List<GuildLevelData>();
	static public List<GuildBuffData> ListGuildBuff = new List<GuildBuffData>();
	static public List<GuildBuffSpecialData> ListGuildBuffSpecial = new List<GuildBuffSpecialData>();
	static public List<GuildShopData> ListGuildShop = new List<GuildShopData>();
	static public List<GuildUnlockData> ListGuildUnlockData = new List<GuildUnlockData>();
	static public List<EmblemPartData> ListEmblemPartData = new List<EmblemPartData>();
	static public List<LeagueData> ListLeagueData = new List<LeagueData>();
	/// <summary>
	/// Lures and baits share one table. ListItemLure returns this same list object.
	/// </summary>
	static public List<ItemBaitData> ListItemBait = new List<ItemBaitData>();
	static public List<ItemEtcData> ListItemEtc = new List<ItemEtcData>();
	static public List<ItemRodData> ListItemRod = new List<ItemRodData>();
	static public List<ItemReelData> ListItemReel = new List<ItemReelData>();
	/// <summary>
	/// Sorted by m_iPriority after each pack's lines are added, so the list stays in priority order
	/// across packs.
	/// </summary>
	static public List<ItemLineData> ListItemLine = new List<ItemLineData>();
	static public List<ItemAccData> ListItemAcc = new List<ItemAccData>();
	static public List<MapData> ListMap = new List<MapData>();
	static public List<QuestData> ListQuest = new List<QuestData>();
	static public List<AchievementData> ListAchievement = new List<AchievementData>();
	static public List<GuildAchievementData> ListGuildAchievement = new List<GuildAchievementData>();
	static public List<SocialFeed> ListSocialFeed = new List<SocialFeed>();
	/// <summary>
	/// GetLevelBonusDamage and GetLevelBonusLength index this list as level minus 1. GetLevelByExp,
	/// GetMinExp and GetMaxExp search it by m_iLevel instead.
	/// </summary>
	static public List<LevelData> ListLevel = new List<LevelData>();
	static public List<AquariumData> ListAquarium = new List<AquariumData>();
	static public List<FishBookData> ListFishBook = new List<FishBookData>();
	/// <summary>
	/// Source of valid option keys. ParsingRodOption keeps only keys found here, and
	/// GetRandomRodOption draws from it weighted by m_fRatio.
	/// </summary>
	static public List<RodOptionData> ListRodOption = new List<RodOptionData>();
	static public List<BattleData> ListBattleData = new List<BattleData>();
	static public List<MissionData> ListMissionData = new List<MissionData>();
	static public List<DungeonTurnData> ListDungeonTurnData = new List<DungeonTurnData>();
    static public List<DailyMissionEventData1> ListDailyMissionData1 = new List<DailyMissionEventData1>();
    static public List<DailyMissionEventData2> ListDailyMissionData2 = new List<DailyMissionEventData2>();
	/// <summary>
	/// Searched by GetDailyQuestResetData for the row with the highest level not above the
	/// player's.
	/// </summary>
	static private List<DailyQuestResetData> ListDailyQuestRest = new List<DailyQuestResetData>();


	// Data
	static private bool Loaded = false;
	
	static public GameData Instance 
	{
		get 
		{
			// The singleton is created on first access. m_is_instance marks this copy, so Start
			// destroys any other GameData, such as one placed in a scene.
			if( s_instance == null ) 
			{
				GameObject go = new GameObject("@GameData");
				go.layer = UnityLayer.Hide;
				s_instance = go.AddComponent<GameData>();
				s_instance.m_is_instance = true;
			}
						
			return s_instance;
		}
	}
	static public void Load() 
	{
	}

	void Start() 
	{		
		// Any GameData not created through Instance removes itself.
		if(!m_is_instance) 
		{
			Destroy(gameObject); return;
		}

	}

	/// <summary>
	/// Starts the load on this component. func gets true once every listed pack has been read and
	/// indexed, and false on a decryption or checksum failure. If an exception is thrown inside the
	/// coroutine, the coroutine stops and func is not called.
	/// </summary>
	public void LoadSeperatedGameData(PopupDelegateReturnBool func)
	{
		StartCoroutine(LoadSeperatedGameDataAfter(func));
	}

	/// <summary>
	/// Yields while the tables are cleared, while each decryption callback is awaited and while
	/// each pack is read, so frames keep running during the load.
	/// </summary>
	private IEnumerator LoadSeperatedGameDataAfter(PopupDelegateReturnBool func)
	{
		BCryption2.Clear();

		// Every table is cleared first, so a reload does not hit duplicate-key exceptions from
		// Add.
		yield return StartCoroutine(SeperateBegin());

		// Only files named in hash.txt are loaded. Names are data.txt, then data1.txt to
		// data9.txt, taken in that fixed order.
		string hash = System.IO.File.ReadAllText(Application.persistentDataPath + "/patch_data/hash.txt");
		// Only the name field of each parsed entry is used here, to decide which pack files to
		// open.
		List<NuPatchInfo> list_info = NuPatchInfo.ParseList(hash);
		const int MAX_INDEX = 10;
		List<string> list_name = new List<string>();
		// Index 0 maps to "data.txt" and every later index to "dataN.txt". A missing number is
		// skipped, so data1.txt and data3.txt can load without data2.txt.
		for(int index = 0; index < MAX_INDEX; index++)
		{
			string fname = "data.txt";
			if(index != 0)
			{
				fname = "data" + index + ".txt";
			}

			// The break keeps one entry per slot even if hash.txt lists the same name twice.
			foreach(NuPatchInfo info in list_info)
			{
				if(info.name != fname)
				{
					continue;
				}				

				list_name.Add(info.name);
				break;
			}
		}
		
		// Stays null unless a pack fails. Any value makes the method report false and skip
		// SeperateEnd.
		string error_msg = null;
		// Packs are read one after another into the same tables. Tables filled with Add throw if
		// the same key shows up in two packs.
		foreach(string name in list_name)
		{
			if(D.L)
			{
				Debug.Log("ReadGameData: " + name);
			}
						
			// Pack layout is a 16-byte MD5, then a 4-byte decompressed size, then the encrypted
			// body. The body length is the file length minus 20, so a file shorter than 20 bytes
			// throws here.
			byte[] bin = UnityUtil.SafeReadAllBytes(Application.persistentDataPath + "/patch_data/" + name);
			byte[] md5_raw = new byte[16];
			int size_raw = 0;
			byte[] bin_enc = new byte[bin.Length -16 -4];
			int i = 0;
			// i is one read cursor shared by the three copy loops. It covers bytes 0 to 15 for the
			// MD5, then 16 to 19 for the size, then 20 to the end for the encrypted body.
			for(int j =0; j<md5_raw.Length; j++, i++)
			{
				md5_raw[j] = bin[i];
			}

			byte[] bsize_raw = new byte[4];
			for(int j =0; j<bsize_raw.Length; j++, i++)
			{
				bsize_raw[j] = bin[i];
			}
			// Read in platform byte order. This is the exact length the LZF decompressor must
			// produce.
			size_raw = BitConverter.ToInt32(bsize_raw, 0);
			for(int j =0; j<bin_enc.Length; j++, i++)
			{
				bin_enc[j] = bin[i];
			}

			byte[] bin_lzf = null;
			bool dec_wait = true;
			// Decryption completes through a callback. The coroutine polls once per frame until
			// the callback clears dec_wait, so the callback must always be called or loading never
			// finishes.
			PhpManager.Instance.WaitDecBin(bin_enc, delegate(byte[] bin_dec) 
			{
				// The captured locals carry the result out of the callback, because the coroutine
				// cannot receive it as a return value.
				bin_lzf = bin_dec;
				dec_wait = false;
			});

			while(dec_wait)
			{
				yield return null;
			}

			// A null result means decryption failed. The loop stops and the remaining packs are
			// skipped. SeperateEnd is not run, so IsLoad stays false.
			if(bin_lzf == null)
			{
				error_msg = "dec fail, name=" + name;
				break;
			}

			byte[] bin_raw = PhpManagerUtil.LZFDecompress(bin_lzf, size_raw);
			byte[] md5_last = PhpManagerUtil.MakeMD5Bin(bin_raw);
			// The stored MD5 covers the decompressed bytes, so it checks decryption and
			// decompression together.
			if(!PhpManagerUtil.CompareBin(md5_raw, md5_last))
			{
				error_msg = "last md5 fail, " + PhpManagerUtil.BytesToHex(md5_raw) + " != " + PhpManagerUtil.BytesToHex(md5_last);
				break;
			}

			// The decompressed bytes are JSON text. Each pack is one object whose top-level lists
			// are named after the tables.
			string json_text = PhpManagerUtil.BytesToString(bin_raw);
			JSONObject json = new JSONObject(json_text);
			// Waits for SeperateRead to finish before opening the next pack. Packs are therefore
			// applied in slot order, and a later pack can attach child rows to parents read
			// earlier.
			yield return StartCoroutine(SeperateRead(json));
		}

		if(error_msg != null)
		{
			if(D.L)
			{
				Debug.LogError("nu data fail, error_msg=" + error_msg);
			}

			// Rows from packs read before the failure stay in the tables. The caller learns of the
			// failure only through this false.
			func(false);
			yield break;
		}

		// SeperateEnd builds cross-table indexes, such as item ids and map quest chains. It must
		// run only after every pack has been read.
		yield return StartCoroutine(SeperateEnd());
		// Runs only after SeperateEnd has built the indexes and set Loaded, so a caller reacting
		// to true can use every lookup.
		func(true);
	}

	public static bool IsGachaEvent_Equip
	{
		get
		{
			// Value 3 turns on both the equip and the pearl gacha event.
			if(GachaEventValue == 1 || GachaEventValue == 3)
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Works like IsGachaEvent_Equip, but value 2 or 3 turns it on.
	/// </summary>
	public static bool IsGachaEvent_Pearl
	{
		get
		{
			if(GachaEventValue == 2 || GachaEventValue == 3)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Lures and baits are one table, so this returns the same list object as ListItemBait.
	/// </summary>
	public static List<ItemBaitData> ListItemLure
	{
		get
		{
			return ListItemBait;
		}
	}

    /// <summary>
    /// The lookup getters below follow one pattern. A missing key, or a null key, is caught, logged
    /// when D.L is on, and returned as null. Callers must null-check.
    /// </summary>
    public static PackageStore_mainData Find_PackageStore_mainData(int iIndex)
    {
        try
        {
            return dicPackageStore_main[iIndex];
        }
        catch(Exception e)
        {
            if(D.L)
            {
                Debug.LogError("GameData.Find_PackageStore_mainData: key=" + iIndex + ", Message=" + e.Message);
            }
            return null;
        }
	}

    /// <summary>
    /// Keyed by in-app id, the m_strInAppID read in SeperateRead.
    /// </summary>
    public static PackageStoreItemData Find_PackageStoreItemData(string strid)
    {
        try
        {
            return dicPackageStore[strid];
        }
        catch (Exception e)
        {
            if (D.L)
            {
                Debug.LogError("GameData.Find_PackageStoreItemData: key=" + strid + ", Message=" + e.Message);
            }
            return null;
        }
    }

    public static FishBookData GetFishBook(string id)
	{
		try
		{
			return dicFishBook[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetFishBook: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Battles with a display order below 1 are never stored, so their fish ids also give null
	/// here.
	/// </summary>
	public static BattleData GetBattleData(string fish_id)
	{
		try
		{
			return dicBattle[fish_id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetBattleData: key=" + fish_id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Returns the shared list itself, not a copy. A caller that changes it changes what every
	/// later reader sees.
	/// </summary>
	public static List<MissionData> GetMissionDataList()
	{
		return ListMissionData;
	}

	public static MissionData GetMissionData(string id)
	{
		try
		{
			return dicMission[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetMissionData: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

    public static List<DailyMissionEventData1> GetDailyMissionDataList1()
    {
        return ListDailyMissionData1;
    }

    public static List<DailyMissionEventData2> GetDailyMissionDataList2()
    {
        return ListDailyMissionData2;
    }

	/// <summary>
	/// Copies the values into a new array in dictionary enumeration order. The array belongs to the
	/// caller, but the FishData objects are still shared with the table.
	/// </summary>
	public static FishData[] GetFishList()
	{
		int count = dicFish.Count;
		FishData[] ret = new FishData[count];

		int i = 0;
		foreach(KeyValuePair<string, FishData> pair in dicFish)
		{
			ret[i++] = pair.Value;
		}

		return ret;
	}

	/// <summary>
	/// GetFishGrade and GetFishMaxGold depend on this lookup and turn a null result into grade 1 or
	/// 0 gold.
	/// </summary>
	public static FishData GetFish(string id)
	{
		try
		{
			return dicFish[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetFish: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static DungeonFishData GetDungeonFish(string id)
	{
		try
		{
			return dicDungeonFish[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetDungeonFish: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// A linear scan over ListDungeonTurnData. It returns null when no row matches. A null mapId
	/// matches only rows whose map id is also null, because string.Compare treats two nulls as
	/// equal.
	/// </summary>
	public static DungeonTurnData GetDungeonTurnData(string mapId, int level)
	{
		try
		{
			DungeonTurnData data = null;
			for(int i = 0; i<ListDungeonTurnData.Count; i++)
			{
				data = ListDungeonTurnData[i];
				// Map ids are compared case-insensitively. The first row matching both map and
				// level wins.
				if(string.Compare(data.m_strMapID, mapId, true) == 0 && data.m_iLevel == level)
				{
					return data;
				}
			}

			return null;
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetDungeonTurnData: key=" + mapId + ", level=" + level + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static float GetFishMaxLength(string fish_id)
	{
		// Filled from MapFishData as the larger of the day and night max size. An unknown fish
		// gives 0.
		if(dicFishMaxLen.ContainsKey(fish_id))
		{
			return dicFishMaxLen[fish_id];
		}

		if(D.L)
		{
			Debug.LogError("GetFishMaxLength: unknown fish_id=" + fish_id);
		}
		return 0;
	}

	public static int GetFishGrade(FishingRecord record)
	{
		if(record == null)
		{
			if(D.L)
			{
				Debug.LogError("GetFishGrade: record is null");
			}
			// A null record falls back to the lowest grade, 1.
			return 1;
		}

		return GetFishGrade(record.m_strFishID, record.m_fFishLength);
	}

	/// <summary>
	/// Grades run from 1 to 7 and come from the seven length thresholds on the fish's row. An
	/// unknown fish id gives 1.
	/// </summary>
	public static int GetFishGrade(string fish_id, float fish_len)
	{
		FishData fish_data = GetFish(fish_id);
		if(fish_data == null)
		{
			if(D.L)
			{
				Debug.LogError("GetFishGrade: fish_data is null, fish_id=" + fish_id + ", " + fish_len);
			}

			return 1;
		}

		// Grade is one more than the position of the highest threshold the length exceeds. It
		// stays 1 if none is exceeded.
		int grade = 1;
		// index is the 1-based position of the threshold being checked. It moves in step with i.
		int index = 1;
		float[] grades = new float[] 
		{
			fish_data.m_fGrade1, fish_data.m_fGrade2, fish_data.m_fGrade3, fish_data.m_fGrade4,
			fish_data.m_fGrade5, fish_data.m_fGrade6, fish_data.m_fGrade7
		};

		for(int i = 0; i<grades.Length; i++, index++)
		{
			float limit = grades[i];

			// A zero threshold marks an unused grade and is skipped. Later non-zero thresholds
			// still count.
			if(limit == 0.0f) // eq
			{
				continue;
			}

			// For example, with thresholds 10, 20, 30, 0, 0, 0, 0 and length 25, grade becomes 3.
			// A length of exactly 20 gives 2, because the compare is strict.
			if(limit < fish_len) {

				grade = index + 1;
			}
		}

		// A length above the seventh threshold yields 8, which is clamped to 7.
		if(grade > 7)
		{
			if(D.L)
			{
				Debug.LogError("GetFishGrade: grade over, fish_id=" + fish_id + ", " + fish_len);
			}
			grade = 7;
		}

		return grade;
	}

	public static bool IsHiddenFish(FishData fish)
	{
		if(fish == null)
		{
			return false;
		}
		
		// Hidden fish ids start with "hf" in any case and must be longer than two characters.
		if(fish.m_strID != null && fish.m_strID.Length > 2 && fish.m_strID.ToLower().IndexOf("hf") == 0)
		{
			return true;
		}
		
		return false;
	}

	public static ItemBaitData GetItemLure(string id)
	{
		return GetItemBait(id);
	}

	public static ItemBaitData GetItemBait(string id)
	{
		try
		{
			return dicItemBait[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemBait: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static ItemEtcData GetItemEtc(string id)
	{
		try
		{
			return dicItemEtc[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemEtc: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Copies the box values into a new array in enumeration order, as GetFishList does for fish.
	/// </summary>
	public static ItemBoxData[] GetItemBoxList()
	{
		ItemBoxData[] ret = new ItemBoxData[dicItemBox.Count];
		int i = 0;
		foreach(KeyValuePair<string, ItemBoxData> pair in dicItemBox)
		{
			ret[i++] = pair.Value;
		}

		return ret;
	}

	public static ItemBoxData GetItemBox(string id)
	{
		try
		{
			return dicItemBox[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemBox: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static ItemRodData GetItemRod(string id)
	{
		try
		{
			return dicItemRod[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemRod: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static ItemReelData GetItemReel(string id)
	{
		try
		{
			return dicItemReel[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemReel: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static ItemLineData GetItemLine(string id)
	{
		try
		{
			return dicItemLine[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemLine: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static ItemAccData GetItemAcc(string id)
	{
		try
		{
			return dicItemAccData[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemAccData: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}
	
	public static ItemMaterialData GetItemMaterial(string id)
	{
		try
		{
			return dicItemMaterialData[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetItemMaterialData: ke=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static List<MapData> GetMapDataList()
	{
		return ListMap;
	}

	public static MapData GetMap(string id)
	{
		try
		{
			return dicMap[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetMap: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static MapData GetRecommendMapData(int level)
	{
		MapData rst = null;
		// temp_level starts at 0, so the first map at or below level is always taken. Later maps
		// only replace it with an equal or higher requirement.
		int temp_level = 0;

		// Picks the map with the highest required level that does not exceed level. Maps requiring
		// less than 1 are ignored. On equal levels the later map in the list wins, because only a
		// strictly lower level is skipped.
		foreach(MapData map in ListMap)
		{
			if(map.m_iRequiresLevel < 1)
			{
				continue;
			}

			if(map.m_iRequiresLevel > level)
			{
				continue;
			}

			// For example, with maps requiring 1, 5 and 10 and level 7, the result is the level-5
			// map.
			if(temp_level > map.m_iRequiresLevel)
			{
				continue;
			}

			temp_level = map.m_iRequiresLevel;
			rst = map;

		}

		return rst;
	}

	public static MapData GetNextMapData(string map_id)
	{
		// Returns the first map whose prerequisite is map_id. Null means no map follows.
		foreach(MapData data in ListMap)
		{
			if(data.m_strPreOpenMapID != map_id)
			{
				continue;
			}

			return data;
		}

		return null;
	}

	/// <summary>
	/// Keyed by accessory level, the m_iLV of each AccessoryData row.
	/// </summary>
	public static AccessoryData GetAccessoryData(int level)
	{
		try
		{
			return dicAccessoryData[level];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetAccessoryData: level=" + level + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Despite the similar name, this returns the map's main fish book id, while GetMapBossID
	/// returns the boss fish id. Both give an empty string for an unknown map and throw
	/// ArgumentNullException on a null id.
	/// </summary>
	public static string GetMapBoosID(string map_id)
	{
		if(!dicMap.ContainsKey(map_id))
		{
			return string.Empty;
		}

		MapData data = dicMap[map_id];
		return data.m_strMainFishBookID;
	}

	/// <summary>
	/// Returns m_strBossFishID of the map row. An empty string means the map is unknown, not that
	/// it has no boss.
	/// </summary>
	public static string GetMapBossID(string map_id)
	{
		if(!dicMap.ContainsKey(map_id))
		{
			return string.Empty;
		}
		
		MapData data = dicMap[map_id];
		return data.m_strBossFishID;
	}

	public static List<RodOptionData> GetRodOption()
	{
		return ListRodOption;
	}

	public static string GetRandomRodOption(int grade)
	{
		// Works on a copy, so options are drawn without replacement from the shared list.
		List<RodOptionData> listSrc = new List<RodOptionData>();
		foreach(RodOptionData data in ListRodOption)
		{
			listSrc.Add(data);
		}

		// Stays empty when grade is 0 or below or no options are loaded, because the draw loop
		// then adds nothing.
		string ret = string.Empty;
		// Draws up to grade distinct options, each weighted by m_fRatio. It stops early once the
		// pool is empty.
		for(int i =0; i<grade; i++)
		{
			if(listSrc.Count <= 0)
			{
				break;
			}
			
			float ratio = 0;
			foreach(RodOptionData data in listSrc)
			{
				ratio += data.m_fRatio;
			}
			
			// For example, ratios 1 and 3 give a total of 4. A draw of 2.5 minus 1 leaves 1.5 > 0,
			// so it moves on. Minus 3 then reaches 0 or below, so the second option is picked.
			float rand = UnityEngine.Random.Range(0, ratio);
	
			foreach(RodOptionData option in listSrc)
			{
				rand -= option.m_fRatio;
				if(rand > 0)
				{
					continue;
				}

				ret += option.m_strKey;
				// New options start at level 0. The result looks like "D_0/M10/", in the format
				// ParsingRodOption reads.
				ret += "0/";
				// Removing while enumerating is safe only because the loop breaks right after.
				listSrc.Remove(option);
				break;
			}
		}

		return ret;
	}

	public static string UpgradeRodOption(string options)
	{
		string ret = string.Empty;

		// Every option level rises by one, for example "D_3/M10/" becomes "D_4/M11/". Keys unknown
		// to ListRodOption are dropped on the way.
		List<RodOptionValue> list = ParsingRodOption(options);
		foreach(RodOptionValue value in list)
		{
			ret += string.Format("{0}{1}/", value.key, value.upgrade+1);
		}

		return ret;
	}

	/// <summary>
	/// Format is a two-character key, then the level, each entry closed by '/'. For example,
	/// "D_3/M12/" gives (D_, 3) and (M1, 2).
	/// </summary>
	public static List<RodOptionValue> ParsingRodOption(string options)
	{
		List<RodOptionValue> ret = new List<RodOptionValue>();
		if(options == null)
		{
			if(D.L)
			{
				Debug.LogError("ParsingRodOption fail: options is null");
			}
			return ret;
		}

		int index = 0;
		string temp = string.Empty;
		// Text after the last '/' is never parsed.
		while(index < options.Length)
		{
			char c = options[index];
			index++;
			if(c != '/')
			{
				temp += c;
				continue;
			}
			
			int nLv = -1;
			string key = UnityUtil.SafeSubstring(temp, 0, 2);
			// TryParse writes 0 on failure, so an entry with an unreadable level is kept at level
			// 0. Only a negative number is dropped.
			int.TryParse(UnityUtil.SafeSubstring(temp, 2, 100), out nLv);
			temp = string.Empty;

			if(nLv < 0)
			{
				continue;
			}

			// Keys not present in ListRodOption are dropped. The order field is copied from the
			// matching option.
			foreach(RodOptionData option in ListRodOption)
			{
				if(option.m_strKey != key)
				{
					continue;
				}
				RodOptionValue val = new RodOptionValue();
				val.key = key;
				val.order = option.m_iOrder;
				val.upgrade = nLv;
				ret.Add(val);
				break;
			}
		}

		return ret;

	}
	
	/// <summary>
	/// Adds each option's val to the rod or reel fields by is_rod. Common keys from U_ to X_ go to
	/// shared fields either way, so a rod and a reel with the same key stack.
	/// </summary>
	public static void ParsingEquipOption(EquipAbilityInfo info, string option, bool is_rod )
	{
		List<RodOptionValue> list = ParsingRodOption(option);
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			// The info fields are only ever added to. Calling this twice with the same option
			// string doubles its effect, so the caller must start from a fresh or reset
			// EquipAbilityInfo.
			float val = value.val;

			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "D_")
			{
				if(is_rod)
				{
					info.RodOptionDamageAdd += val;
				}
				else
				{
					info.ReelOptionDamageAdd += val;
				}
			}
			else if(key == "M1")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap1 += val;
				}
				else
				{
					info.ReelOptionDamageMap1 += val;
				}
			}
			else if(key == "M2")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap2 += val;
				}
				else
				{
					info.ReelOptionDamageMap2 += val;
				}
			}
			else if(key == "M3")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap3 += val;
				}
				else
				{
					info.ReelOptionDamageMap3 += val;
				}
			}
			else if(key == "M4")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap4 += val;
				}
				else
				{
					info.ReelOptionDamageMap4 += val;
				}
			}
			else if(key == "M5")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap5 += val;
				}
				else
				{
					info.ReelOptionDamageMap5 += val;
				}
			}
			else if(key == "M6")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap6 += val;
				}
				else
				{
					info.ReelOptionDamageMap6 += val;
				}
			}
			else if(key == "M7")
			{
				if(is_rod)
				{
					info.RodOptionDamageMap7 += val;
				}
				else
				{
					info.ReelOptionDamageMap7 += val;
				}
			}
			else if(key == "MS")
			{
				if(is_rod)
				{
					info.RodOptionDamageSeaWater += val;
				}
				else
				{
					info.ReelOptionDamageSeaWater += val;
				}
			}
			else if(key == "MR")
			{
				if(is_rod)
				{
					info.RodOptionDamageFreshWater += val;
				}
				else
				{
					info.ReelOptionDamageFreshWater += val;
				}
			}
			else if(key == "Ds")
			{
				if(is_rod)
				{
					info.RodOptionDamageSmallFish += val;
				}
				else
				{
					info.ReelOptionDamageSmallFish += val;
				}
			}
			else if(key == "Dl")
			{
				if(is_rod)
				{
					info.RodOptionDamageLargeFish += val;
				}
				else
				{
					info.ReelOptionDamageLargeFish += val;
				}
			}
			else if(key == "DJ")
			{
				if(is_rod)
				{
					info.RodOptionDamageJerking += val;
				}
				else
				{
					info.ReelOptionDamageJerking += val;
				}
			}
			else if(key == "Du")
			{
				if(is_rod)
				{
					info.RodOptionDamageStun += val;
				}
				else
				{
					info.ReelOptionDamageStun += val;
				}
			}
			else if(key == "U_")
			{
				info.CommonOptionStunGaugeBonus += val;
			}
			else if(key == "R_")
			{
				info.CommonOptionRare += val;
			}
			else if(key == "B_")
			{
				info.CommonOptionBig += val;
			}
			else if(key == "G_")
			{
				info.CommonOptionGold += val;
			}
			else if(key == "X_")
			{
				info.CommonOptionExp += val;
			}
			else
			{
				if(D.L)
				{
					Debug.LogWarning("ParsingRodOption fial: unknown key=" + key);
				}
			}
		}
	}

    /// <summary>
    /// Same as ParsingEquipOption, but uses Pearl_val and also accepts FD, which adds to the flat
    /// damage fields.
    /// </summary>
    public static void ParsingPearlOption(EquipAbilityInfo info, string option, bool is_rod)
    {
        List<RodOptionValue> list = ParsingRodOption(option);
        foreach (RodOptionValue value in list)
        {
            string key = value.key;
            // Pearl_val is added as is, whether Pearl_val_Type marks it a flat value or a
            // fraction. Keeping the two kinds apart relies on which keys carry which type.
            float val = value.Pearl_val;

            if (key == string.Empty)
            {
                continue;
            }
            else if (key == "D_")
            {
                if (is_rod)
                {
                    info.RodOptionDamageAdd += val;
                }
                else
                {
                    info.ReelOptionDamageAdd += val;
                }
            }
            else if (key == "FD")
            {
                if (is_rod)
                {
                    info.RodOptionDamageAdd_Value += val;
                }
                else
                {
                    info.ReelOptionDamageAdd_Value += val;
                }
            }
            else if (key == "M1")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap1 += val;
                }
                else
                {
                    info.ReelOptionDamageMap1 += val;
                }
            }
            else if (key == "M2")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap2 += val;
                }
                else
                {
                    info.ReelOptionDamageMap2 += val;
                }
            }
            else if (key == "M3")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap3 += val;
                }
                else
                {
                    info.ReelOptionDamageMap3 += val;
                }
            }
            else if (key == "M4")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap4 += val;
                }
                else
                {
                    info.ReelOptionDamageMap4 += val;
                }
            }
            else if (key == "M5")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap5 += val;
                }
                else
                {
                    info.ReelOptionDamageMap5 += val;
                }
            }
            else if (key == "M6")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap6 += val;
                }
                else
                {
                    info.ReelOptionDamageMap6 += val;
                }
            }
            else if (key == "M7")
            {
                if (is_rod)
                {
                    info.RodOptionDamageMap7 += val;
                }
                else
                {
                    info.ReelOptionDamageMap7 += val;
                }
            }
            else if (key == "MS")
            {
                if (is_rod)
                {
                    info.RodOptionDamageSeaWater += val;
                }
                else
                {
                    info.ReelOptionDamageSeaWater += val;
                }
            }
            else if (key == "MR")
            {
                if (is_rod)
                {
                    info.RodOptionDamageFreshWater += val;
                }
                else
                {
                    info.ReelOptionDamageFreshWater += val;
                }
            }
            else if (key == "Ds")
            {
                if (is_rod)
                {
                    info.RodOptionDamageSmallFish += val;
                }
                else
                {
                    info.ReelOptionDamageSmallFish += val;
                }
            }
            else if (key == "Dl")
            {
                if (is_rod)
                {
                    info.RodOptionDamageLargeFish += val;
                }
                else
                {
                    info.ReelOptionDamageLargeFish += val;
                }
            }
            else if (key == "DJ")
            {
                if (is_rod)
                {
                    info.RodOptionDamageJerking += val;
                }
                else
                {
                    info.ReelOptionDamageJerking += val;
                }
            }
            else if (key == "Du")
            {
                if (is_rod)
                {
                    info.RodOptionDamageStun += val;
                }
                else
                {
                    info.ReelOptionDamageStun += val;
                }
            }
            else if (key == "U_")
            {
                info.CommonOptionStunGaugeBonus += val;
            }
            else if (key == "R_")
            {
                info.CommonOptionRare += val;
            }
            else if (key == "B_")
            {
                info.CommonOptionBig += val;
            }
            else if (key == "G_")
            {
                info.CommonOptionGold += val;
            }
            else if (key == "X_")
            {
                info.CommonOptionExp += val;
            }
            else
            {
                if (D.L)
                {
                    Debug.LogWarning("ParsingRodOption fial: unknown key=" + key);
                }
            }
        }
    }

	/// <summary>
	/// Builds the upgrade prefix, then the item name and option title in a language-dependent
	/// order, then the evolution grade. For example, upgrade 3 with title T and name R gives "+3 R
	/// T" in the EN_PR and EN_KO group, "+3 TR" in the EN_ID, EN_US and EN_JP group, and "+3 T R"
	/// otherwise.
	/// </summary>
	public static string LocalizationRodFullName(string rod_id, int upgrade, string options, int iEvoGrade = 0)
	{
		string rod_name = Localization.Get(rod_id);
		string opt_name = LocalizationRodFirstName(options);
		
		string str_up = string.Empty;
		// An upgrade of 0 or below gives no prefix, so the name starts directly with the item or
		// the title.
		if(upgrade > 0)
		{
			str_up = "+" + upgrade;
		}

		string str = string.Empty;
		
		if(str_up.Length > 0)
		{
			str += str_up + " ";
		}
		// For these languages the option title follows the item name. For the others it comes
		// first.
		if(OptionInfo.eLanguage == LANGUAGE_OPTION.EN_PR || OptionInfo.eLanguage == LANGUAGE_OPTION.EN_KO)
		{
			str += rod_name;
			if(opt_name.Length > 0)
			{
				str += " " + opt_name;
			}
		}
		else
		{
			if(opt_name.Length > 0)
			{	
				// These languages get no space between the option title and the name.
				if(
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ID ||
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_US ||
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_JP

					)
				{
					str += opt_name;
				}
				else
				{
					str += opt_name + " ";
				}
			}

			str += rod_name;
		}

        // The evolution suffix is added last. A grade of 0 or below adds nothing.
        if (iEvoGrade > 0)
        {
            str += string.Format(" ({0})", Localization.Get("#Evolution_GradeNotice_01", iEvoGrade));
        }

		return str;
	}

	public static string LocalizationRodFirstName(string options)
	{
		string str = string.Empty;
		List<RodOptionValue> list = ParsingRodOption(options);
		// Only the first parsed option gives the title. Empty or unparsable options give an empty
		// string.
		if(list.Count > 0)
		{
			RodOptionValue temp = list[0];
			// The localization key is the title prefix plus the two-character option key, for
			// example "#S7_OptionTitle_D_" for key D_.
			string strText = "#S7_OptionTitle_" + temp.key;
			str = Localization.Get(strText);
		}

		return str;
	}

	public static string LocalizationRodOptionNameValue(RodOptionValue data)
	{
		string strName = LocalizationRodOptionName(data);
		string strValue = LocalizationRodOptionValue(data);
		// Joins name and value with " +", for example a name N and value 12.34 give "N +12.34%".
		return string.Format("{0} +{1}", strName, strValue);
	}

	public static string LocalizationRodOptionName(RodOptionValue data)
	{
		return Localization.Get("#S7_OptionNameOnly_" + data.key);
	}

	public static string LocalizationRodOptionValue(RodOptionValue data)
	{
		// val goes through GetMakeValue, so it is scaled to a percent and nudged down before the
		// two-decimal format.
		float value = GetMakeValue(data.val);
		return string.Format("{0:0.##}%", value);
	}
	
	public static string LocalizationPearlOptionNameValue(RodOptionValue data)
	{
		string strName = LocalizationRodOptionName(data);
		string strValue = LocalizationPearlOptionValue(data);
		return string.Format("{0} +{1}", strName, strValue);
	}
	
	public static string LocalizationPearlOptionValue(RodOptionValue data)
	{
		// Flat values are shown as stored. Every other type is shown as a percentage.
		if(data.Pearl_val_Type == JewelleryOptionValue.TYPE_VALUE.VALUE)
		{
			return string.Format("{0}", data.Pearl_val);

		}
		else // data.TYPE_VALUE.PERCENT
		{
			float value = GetMakeValue(data.Pearl_val);
			return string.Format("{0:0.##}%", value);
		}
	}

	/// <summary>
	/// Returns BIG_RARE_ITEM bit flags gathered from the equipped rod's options plus the sockets
	/// attached to it.
	/// </summary>
	public static int IsBigRareAttr_MyRod()
	{
		int result = 0;

		// When the rod has no option string, the method returns 0 before the socket loop. Socketed
		// pearls then add no flags either.
		string options = EquipInfo.currentRodOption;
		if(options == null) return result;

		List<RodOptionValue> list = ParsingRodOption(options);
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			float val = value.val;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				result = result | (int)BIG_RARE_ITEM.BIG;
			}
			else if(key == "R_")
			{
				result = result | (int)BIG_RARE_ITEM.RARE;
			}
			
			// Stops scanning once both flags are set.
			if(result == (int)(BIG_RARE_ITEM.BIG | BIG_RARE_ITEM.RARE))
				break;
		}


		// Add Socket
		if(UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nRodUID))
		{
			// Runs only when the equipped uid is in the inventory, and the item is used without a
			// null check, so IsExists and GetItem must agree.
			FishingItem itemRod = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
			
			foreach(EquipSocketItemInfo info in itemRod.m_listSocketItemInfo)
			{
				// Only sockets whose target is this rod are counted.
				if(info.m_nTargetItemUID != itemRod.m_nItemUID)
					continue;

				// Clear empties the previous list before the variable is bound to the socket's
				// freshly parsed list. The cleared list is not read again.
				list.Clear();
				list = GameData.ParsingRodOption(info.m_strAttr);
				
				foreach(RodOptionValue value in list)
				{
					string key = value.key;

					if(key == string.Empty)
					{
						continue;
					}
					else if(key == "B_")
					{
						result = result | (int)BIG_RARE_ITEM.BIG;
					}
					else if(key == "R_")
					{
						result = result | (int)BIG_RARE_ITEM.RARE;
					}
					
					// This break leaves only the inner loop. Later sockets are still visited but
					// cannot change the result.
					if(result == (int)(BIG_RARE_ITEM.BIG | BIG_RARE_ITEM.RARE))
						break;
				}
			}
		}


		return result;
	}


	/// <summary>
	/// Same as IsBigRareAttr_MyRod, but for the equipped reel.
	/// </summary>
	public static int IsBigRareAttr_MyReel()
	{
		int result = 0;

		// Same null rule as the rod version. Without reel options the sockets on the reel are not
		// checked.
		string options = EquipInfo.currentReelOption;
		if(options == null) return result;
		
		List<RodOptionValue> list = ParsingRodOption(options);
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			float val = value.val;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				result = result | (int)BIG_RARE_ITEM.BIG;
			}
			else if(key == "R_")
			{
				result = result | (int)BIG_RARE_ITEM.RARE;
			}
			
			if(result == (int)(BIG_RARE_ITEM.BIG | BIG_RARE_ITEM.RARE))
				break;
		}


		// Add Socket
		if(UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nReelUID))
		{
			FishingItem itemReel = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
			
			foreach(EquipSocketItemInfo info in itemReel.m_listSocketItemInfo)
			{
				if(info.m_nTargetItemUID != itemReel.m_nItemUID)
					continue;

				list.Clear();
				list = GameData.ParsingRodOption(info.m_strAttr);
				
				foreach(RodOptionValue value in list)
				{
					string key = value.key;

					if(key == string.Empty)
					{
						continue;
					}
					else if(key == "B_")
					{
						result = result | (int)BIG_RARE_ITEM.BIG;
					}
					else if(key == "R_")
					{
						result = result | (int)BIG_RARE_ITEM.RARE;
					}
					
					if(result == (int)(BIG_RARE_ITEM.BIG | BIG_RARE_ITEM.RARE))
						break;
				}
			}
		}


		return result;
	}

	/// <summary>
	/// Uses only the selected friend's main pearl socket. Returns 0 when none is selected.
	/// </summary>
	public static int IsBigRareAttr_RentalPearl()
	{
		int result = 0;
		
		string options = null;
		if(UserInfo.SelectedFriendMainPearl != null && UserInfo.SelectedFriendMainPearl.m_socketData != null)
		{
			options = UserInfo.SelectedFriendMainPearl.m_socketData.m_strAttr;
		}
		
		if(options == null) return 0;
		List<RodOptionValue> list = ParsingRodOption(options);
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			float val = value.val;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				result = result | (int)BIG_RARE_ITEM.BIG;
			}
			else if(key == "R_")
			{
				result = result | (int)BIG_RARE_ITEM.RARE;
			}
			
			if(result == (int)(BIG_RARE_ITEM.BIG | BIG_RARE_ITEM.RARE))
				break;
		}
		
		return result;
	}

	/// <summary>
	/// Adds Pearl_val of every B_ entry on the selected friend's main pearl. The result is 0 when
	/// no friend pearl is selected or it has no socket data.
	/// </summary>
	public static float GetBigValue_RentalPearl()
	{
		string options = null;
		if(UserInfo.SelectedFriendMainPearl != null && UserInfo.SelectedFriendMainPearl.m_socketData != null)
		{
			options = UserInfo.SelectedFriendMainPearl.m_socketData.m_strAttr;
		}

		if(options == null)  return 0;

		List<RodOptionValue> list = ParsingRodOption(options);
		float result = 0.0f;
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				result += value.Pearl_val;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// The rod's own options add val. Socketed pearls add Pearl_val.
	/// </summary>
	public static float GetBigValue_MyRod()
	{
		string options = EquipInfo.currentRodOption;
		if(options == null) return 0;
		
		List<RodOptionValue> list = ParsingRodOption(options);
		float result = 0.0f;
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				// Every B_ entry adds its value, so two B_ entries on the same rod stack.
				result += value.val;
			}
		}

		
		// Add Socket
		if(UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nRodUID))
		{
			FishingItem itemRod = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nRodUID);
			
			foreach(EquipSocketItemInfo info in itemRod.m_listSocketItemInfo)
			{
				if(info.m_nTargetItemUID != itemRod.m_nItemUID)
					continue;
				
				list.Clear();
				list = GameData.ParsingRodOption(info.m_strAttr);
				
				foreach(RodOptionValue value in list)
				{
					string key = value.key;
					
					if(key == string.Empty)
					{
						continue;
					}
					else if(key == "B_")
					{
						result += value.Pearl_val;
					}
				}
			}
		}

		return result;
	}
	
	/// <summary>
	/// Reel version of GetBigValue_MyRod. The reel's own B_ options add val and matching sockets
	/// add Pearl_val. No reel options means 0, with the sockets skipped.
	/// </summary>
	public static float GetBigValue_MyReel()
	{
		string options = EquipInfo.currentReelOption;
		if(options == null) return 0;
		
		List<RodOptionValue> list = ParsingRodOption(options);
		float result = 0.0f;
		foreach(RodOptionValue value in list)
		{
			string key = value.key;
			
			if(key == string.Empty)
			{
				continue;
			}
			else if(key == "B_")
			{
				result += value.val;
			}
		}
		

		
		// Add Socket
		if(UserInfo.Instance.IsExists(UserInfo.Data.m_equipment.m_nReelUID))
		{
			FishingItem itemReel = UserInfo.Instance.GetItem(UserInfo.Data.m_equipment.m_nReelUID);
			
			foreach(EquipSocketItemInfo info in itemReel.m_listSocketItemInfo)
			{
				if(info.m_nTargetItemUID != itemReel.m_nItemUID)
					continue;
				
				list.Clear();
				list = GameData.ParsingRodOption(info.m_strAttr);
				
				foreach(RodOptionValue value in list)
				{
					string key = value.key;

					if(key == string.Empty)
					{
						continue;
					}
					else if(key == "B_")
					{
						result += value.Pearl_val;
					}
				}
			}
		}

		return result;
	}

	public static bool IsSupportItem(string item_id)
	{
		// dicItemID is built in SeperateEnd, so this is false for everything before loading
		// completes.
		if(dicItemID.ContainsKey(item_id))
		{
			return true;
		}

		if(D.L)
		{
			Debug.LogError("is not support item_id=" + item_id);
		}

		return false;
	}

	/// <summary>
	/// These membership checks pass the id straight to ContainsKey, which throws
	/// ArgumentNullException on a null id.
	/// </summary>
	public static bool IsRod(string id)
	{
		return dicItemRod.ContainsKey(id);
	}
	
	public static bool IsReel(string id)
	{
		return dicItemReel.ContainsKey(id);
	}
	
	public static bool IsLine(string id)
	{
		return dicItemLine.ContainsKey(id);
	}
	
	public static bool IsBait(string id)
	{
		return dicItemBait.ContainsKey(id);
	}
	
	public static bool IsLure(string id)
	{
		return dicItemBait.ContainsKey(id);
	}

	public static bool IsBox(string id)
	{
		return dicItemBox.ContainsKey(id);
	}
	
	public static bool IsEtc(string id)
	{
		return dicItemEtc.ContainsKey(id);
	}
	
	public static bool IsAccessory(string id)
	{
		return dicItemAccData.ContainsKey(id);
	}
	
	public static bool IsMaterial(string id)
	{
		return dicItemMaterialData.ContainsKey(id);
	}
	
	public static bool IsPearl(string id)
	{
		return dicJewellerys.ContainsKey(id);
	}
	
	public static bool IsMap(string id)
	{
		return dicMap.ContainsKey(id);
	}
	
	public static bool IsFish(string id)
	{
		return dicFish.ContainsKey(id);
	}

	public static bool IsQuest(string id)
	{
		return dicQuest.ContainsKey(id);
	}

	public static bool IsAqua(string id)
	{
		return dicAquarium.ContainsKey(id);
	}

	public static bool IsAquaGuild(string id)
	{
		// Guild aquariums need both an aquarium row and the "Gq_" prefix.
		return IsAqua(id) && id.StartsWith("Gq_");
	}

	public static bool IsEnergy2(string id)
	{
		// These substring checks match any id that contains the prefix. IsGold, IsCash and
		// IsEnergy below need an exact match.
		return id.Contains("Ie_9996");
	}

	public static bool IsGold2(string id)
	{
		return id.Contains("Ie_9998");
	}

	public static bool IsCash2(string id)
	{
		return id.Contains("Ie_9999");
	}

	/// <summary>
	/// Substring match like IsGold2, with no table lookup, so any id containing the prefix counts.
	/// </summary>
	public static bool IsPearlFlour(string id)
	{
		return id.Contains("Ie_9993");
	}
		
	public static bool IsFishBook(string id)
	{
		return dicFishBook.ContainsKey(id);
	}

	/// <summary>
	/// Any id containing "Gt_" counts, with no table check. GetGuildTitleIconPath strips a "_Large"
	/// suffix before it looks the title up.
	/// </summary>
	public static bool IsGuildTitle(string id)
	{
		return id.Contains("Gt_");
	}

	/// <summary>
	/// Matches "Gc_000" anywhere in the id, with no table check. GetIconID returns such ids
	/// unchanged as their own icon id.
	/// </summary>
	public static bool IsGacha(string id)
	{
		return id.Contains("Gc_000");
	}

	/// <summary>
	/// A linear scan of LIST_KEY_ID that ignores case, so "ie_0001_01" also counts as a key.
	/// </summary>
	public static bool IsKey(string strItemID)
	{
		foreach(string id in LIST_KEY_ID)
		{
			if(string.Compare(id, strItemID, true) == 0)
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsTicket(string strItemID)
	{
		if(strItemID.Contains("Ie_9002"))
		{
			return true;
		}

		if(strItemID.Contains("Ie_9003"))
		{
			return true;
		}

		return false;
	}
	
	public static bool IsDrug(string strItemID)
	{
		if(string.Compare(strItemID, EVO_DRUG_PREMIUM_ID, true) == 0 
		   || string.Compare(strItemID, EVO_DRUG_NORMAL_ID, true) == 0)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A linear scan of LIST_BOOSTER_ID that ignores case.
	/// </summary>
	public static bool IsBooster(string strItemID)
	{
		foreach(string id in LIST_BOOSTER_ID)
		{
			if(string.Compare(id, strItemID, true) == 0)
			{
				return true;
			}
		}
	
		return false;
	}

	/// <summary>
	/// A case-sensitive prefix check only. No table is consulted.
	/// </summary>
	public static bool IsUserBuffTicket(string strItemID)
	{
		if(strItemID.StartsWith("Ti_8"))
		{
			return true;
		}
		return false;
	}

	public static bool IsResetItem(string strItemID)
	{
		if(string.Compare(strItemID, RESET_RODOPTION_ID, true) == 0 
		   || string.Compare(strItemID, RESET_RODOPTION_COUPON_ID, true) == 0)
		{
			return true;
		}
		
		return false;
	}

	public static bool IsGold(string strItemID)
	{
		return strItemID == GOLD_ID ? true : false;
	}

	public static bool IsCash(string strItemID)
	{
		return strItemID == CASH_ID ? true : false;
	}

	public static bool IsEnergy(string strItemID)
	{
		return strItemID == ENERGY_ID ? true : false;
	}

	/// <summary>
	/// Requires both a FishData row and the case-sensitive "Nf_" prefix. The debug log runs for
	/// every known fish passed in, named or not.
	/// </summary>
	public static bool IsNamedFish(string id)
	{
		bool ret = IsFish(id);
		if(ret)
		{
			if(D.L)
			{
				Debug.Log("IsNamedFish " + id);
			}
			ret = id.StartsWith("Nf_");
		}
		
		return ret;
	}

	/// <summary>
	/// Requires a FishData row, not a DungeonFishData row, plus the case-sensitive "Df_" prefix.
	/// </summary>
	public static bool IsDungeonFish(string id)
	{
		bool ret = IsFish(id);
		if(ret)
		{
			ret = id.StartsWith("Df_");
		}
		
		return ret;
	}
	
	static public int GetLevelByExp(int exp)
	{
		// Highest level whose required exp is at or below exp. This works whatever order ListLevel
		// is in, and the result is at least 1.
		int level = 1;
		for(int i = 0; i<ListLevel.Count; i++)
		{
			LevelData ld = ListLevel[i];
			if(ld.m_iNeedExpToThisLv <= exp)
			{
				level = Math.Max(ld.m_iLevel, level);
			}
		}
		
		return level;
	}
	 
	public static DailyQuestResetData GetDailyQuestResetData(int level)
	{
		DailyQuestResetData result = null;

		// Picks the row with the highest m_iLevel not above level. On equal levels the later row
		// wins.
		foreach(DailyQuestResetData data in ListDailyQuestRest)
		{
			if(data.m_iLevel > level)
			{
				continue;
			}
			
			if(result != null)
			{
				if(result.m_iLevel > data.m_iLevel)
				{
					continue;
				}
			}
			
			result = data;
		}
		
		// Null when every row needs a higher level than given, or when the list is empty.
		if(result == null)
		{
			if(D.L)
			{
				Debug.LogError("not found DailyQuestResetData: level=" + level + ", count=" + ListDailyQuestRest.Count);
			}
		}

		return result;
	}
	
	static public int GetItemCompareData(string itemId)
	{
		int val = 0;
		if(D.L)
		{
			Debug.LogWarning("itemid : " + itemId);
		}
		
		// Returns the first non-zero value from: rod damage, reel damage, lure number, line
		// length, booster number. Values from different kinds are not on one scale, so the
		// isBetter methods only compare ids of the same kind.
		val = GetRodItemDamage(itemId);
		if(D.L)
		{
			Debug.LogWarning("Rod val : " + val);
		}
		
		if(val == 0)
		{
			val = GetReelItemDamage(itemId);
		}
		if(D.L)
		{
			Debug.LogWarning("Reel val : " + val);
		}
		
		if(val == 0)
		{
			val = GetLureItemNo(itemId);
		}
		if(D.L)
		{
			Debug.LogWarning("Lure val : " + val);
		}
		
		if(val == 0)
		{
			val = GetLineItemLength(itemId);
		}
		if(D.L)
		{
			Debug.LogWarning("Line val : " + val);
		}
		
		if(val == 0)
		{
			val = GetBoosterItemNo(itemId);
		}
		if(D.L)
		{
			Debug.LogWarning("Booster val : " + val);
		}
		return val;
	}

	/// <summary>
	/// Both ids must be rods, or the result is false. It is true only when the first value from
	/// GetItemCompareData is strictly larger, so equal damage gives false. For a rod with non-zero
	/// damage that value is its truncated damage.
	/// </summary>
	static public bool isBetterRod(string strDestID, string strCompareID)
	{
		if(!IsRod(strDestID) || !IsRod(strCompareID))
		{
			if(D.L)
			{
				Debug.LogError("Param error! param1 : " + strDestID + ", param2 : " + strCompareID);
			}
			return false;
		}
		
		int iDestValue = GetItemCompareData(strDestID);
		int iCompareValue = GetItemCompareData(strCompareID);
		
		if(iDestValue > iCompareValue)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// For a reel, GetItemCompareData gets 0 from the rod step and then uses the truncated reel
	/// damage. Equal damage gives false.
	/// </summary>
	static public bool isBetterReel(string strDestID, string strCompareID)
	{
		if(!IsReel(strDestID) || !IsReel(strCompareID))
		{
			if(D.L)
			{
				Debug.LogError("Param error! param1 : " + strDestID + ", param2 : " + strCompareID);
			}
			return false;
		}
		
		int iDestValue = GetItemCompareData(strDestID);
		int iCompareValue = GetItemCompareData(strCompareID);
		
		if(iDestValue > iCompareValue)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// For lures, the compared value is m_iNO, so the lure with the higher number counts as better.
	/// </summary>
	static public bool isBetterLure(string strDestID, string strCompareID)
	{
		if(!IsLure(strDestID) || !IsLure(strCompareID))
		{
			if(D.L)
			{
				Debug.LogError("Param error! param1 : " + strDestID + ", param2 : " + strCompareID);
			}
			return false;
		}
		
		int iDestValue = GetItemCompareData(strDestID);
		int iCompareValue = GetItemCompareData(strCompareID);
		
		if(iDestValue > iCompareValue)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// For lines, the compared value is the truncated line length, so the longer line counts as
	/// better and equal lengths give false.
	/// </summary>
	static public bool isBetterLine(string strDestID, string strCompareID)
	{
		if(!IsLine(strDestID) || !IsLine(strCompareID))
		{
			if(D.L)
			{
				Debug.LogError("Param error! param1 : " + strDestID + ", param2 : " + strCompareID);
			}
			return false;
		}
		
		int iDestValue = GetItemCompareData(strDestID);
		int iCompareValue = GetItemCompareData(strCompareID);
		
		if(iDestValue > iCompareValue)
		{
			return true;
		}
		
		return false;
	}

	public static List<QuestData> GetQuestList()
	{
		return ListQuest;
	}

	public static QuestData GetQuest(string id)
	{
		try
		{
			return dicQuest[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetQuest: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Null for the first quest of a chain, for daily quests and for self-linked quests, because
	/// only main quests naming a different next quest are indexed.
	/// </summary>
	public static QuestData GetQuestPrev(string id)
	{
		if(dicQuestPrev.ContainsKey(id))
		{
			return dicQuestPrev[id];
		}
		return null;
	}

	/// <summary>
	/// 0 for a map with no main quest chain, and for every map before SeperateEnd has run.
	/// </summary>
	public static int GetMapQuestListCount(string map_id)
	{
		if(dicMapQuestList.ContainsKey(map_id))
		{
			return dicMapQuestList[map_id].Count;
		}
		return 0;
	}

	/// <summary>
	/// Null, not an empty list, for an unknown map. GetMapQuestListCount answers the same question
	/// without a null.
	/// </summary>
	public static List<QuestData> GetMapQuestList(string map_id)
	{
		if(dicMapQuestList.ContainsKey(map_id))
		{
			return dicMapQuestList[map_id];
		}

		if(D.L)
		{
			Debug.LogError("empty quest, map_id=" + map_id);
		}
		return null;
	}

	public static AchievementData GetAchievement(string id)
	{
		try
		{
			return dicAchievement[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogWarning("GameData.GetAchievement: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static GuildTitleData GetGuildTitleData(string id)
	{
		try
		{
			return dicGuildTitle[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogWarning("GameData.GetGuildTitleData: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Returns the live title table, not a copy.
	/// </summary>
	public static Dictionary<string, GuildTitleData> GetGuildTitleData()
	{
		return dicGuildTitle;
	}

	public static List<GuildAchievementData> GetGuildAchievementList()
	{
		return ListGuildAchievement;
	}
	/// <summary>
	/// Logs the table size on every call when D.L is on, not only when the lookup fails.
	/// </summary>
	public static bool IsGuildAchievementID(string id)
	{
		if(D.L)
		{
			Debug.LogError("dicGuildAchievement=" + dicGuildAchievement.Count + ",id=" + id);
		}
		return dicGuildAchievement.ContainsKey(id);
	}
	public static GuildAchievementData GetGuildAchievement(string id)
	{
		try
		{		
			return dicGuildAchievement[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetGuildAchievement: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static SocialFeed GetSocialFeed(string id)
	{
		try
		{
			return dicSocialFeed[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogWarning("GameData.GetSocialFeed: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}


	public static SkillPracticeData GetSkillPracticeData(int id)
	{
		try
		{
			return dicSkillPractice[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogWarning("GameData.GetSkillPracticeInfo: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Takes the full id with the two-digit upgrade suffix, not the base id that GetAquaUpgradeData
	/// and GetCurrentAquaData take.
	/// </summary>
	public static AquariumData GetAquarium(string aqua_full_id)
	{
		try
		{
			return dicAquarium[aqua_full_id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogWarning("GameData.GetAquarium: id=" + aqua_full_id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	public static int GetAquaUpgradeNum(AquariumData data)
	{
		// Characters 8 and 9 of the full id hold the two-digit upgrade number. Ids shorter than 10
		// characters throw.
		return int.Parse(data.m_strID.Substring(8, 2));
	}
	
	/// <summary>
	/// Only the first row matching both the base id and the current max size is used. The result is
	/// null when no row matches or when the next tier's id is not in the table.
	/// </summary>
	public static AquariumData GetAquaUpgradeData(string strAquaID, int iMaxSize)
	{
		foreach(AquariumData data in ListAquarium)
		{
			if(data.m_strBaseID != strAquaID)
			{
				continue;
			}
			
			if(data.m_iMaxSize != iMaxSize)
			{
				continue;
			}
			
			int cur_num = int.Parse(data.m_strID.Substring(8, 2));
			
			// The next tier keeps the first 8 characters and adds the next number. For example,
			// suffix 03 becomes 04.
			string nextAquaId = data.m_strID.Substring(0, 8) + string.Format("{0:00}", cur_num + 1);
			if(!IsAqua(nextAquaId))
			{
				return null;		// 패치 안했던 유저의 경우 확장을 무한으로 할 수 있는 버그
			}
			return GetAquarium(nextAquaId);
		}
		
		if(D.L)
		{
			Debug.LogWarning("GetAquaUpgradeData: fail not found next aqua_id, AquaID:" + strAquaID + ", MaxSize:" + iMaxSize);
		}
		
		return null;
	}
	
	/// <summary>
	/// Matches rows the same way as GetAquaUpgradeData, but returns the matching row itself instead
	/// of the next tier.
	/// </summary>
	public static AquariumData GetCurrentAquaData(string strAquaID, int iMaxSize)
	{
		foreach(AquariumData data in ListAquarium)
		{
			if(data.m_strBaseID != strAquaID)
			{
				continue;
			}

			if(data.m_iMaxSize != iMaxSize)
			{
				continue;
			}

			string currentAquID = data.m_strID;
			if(!IsAqua(currentAquID))
			{
				return null;		// 패치 안했던 유저의 경우 확장을 무한으로 할 수 있는 버그
			}
			return GetAquarium(currentAquID);
		}
		
		if(D.L)
		{
			Debug.LogWarning("GetCurrentAquaData: fail not found next aqua_id, AquaID:" + strAquaID + ", MaxSize:" + iMaxSize);
		}
		
		return null;
	}


	public static AquariumData GetAquariumByIdAndUpgrade(FishingAquarium aqua)
	{
		if(aqua == null)
		{
			if(D.L)
			{
				Debug.LogError("GetAquariumByIdAndUpgrade fail, aqua is null");
			}
			return null;
		}

		return GetAquariumByIdAndUpgrade(aqua.m_strAquariumID, aqua.m_nAquariumUpgrade);
	}

	public static AquariumData GetAquariumByIdAndUpgrade(string aqua_base_id, int upgrade)
	{
		if(aqua_base_id.Length < 8)
		{
			if(D.L)
			{
				Debug.LogError("GetAquariumByIdAndUpgrade fail, aqua_id is too short, aqua_base_id=" + aqua_base_id);
			}
			return null;
		}

		// An upgrade below 1 is treated as 1. The base id must also have at least one row in
		// ListAquarium.
		int up = Math.Max(upgrade, 1);
		// Keeps the first 8 characters of the base id and appends the two-digit step. For example,
		// a base "AAAAAAAA01" at upgrade 3 gives "AAAAAAAA03". The loop below only checks that the
		// base id exists in ListAquarium. The row returned is the one found by the built id.
		string aqua_id = aqua_base_id.Substring(0, 8) + string.Format("{0:00}", up);

		foreach(AquariumData data in ListAquarium)
		{
			if(data.m_strBaseID != aqua_base_id)
			{
				continue;
			}

			if(!IsAqua(aqua_id))
			{
				if(D.L)
				{
					Debug.LogError("GetAquariumByIdAndUpgrade: no more upgrade, aqua_full_id=" + aqua_id);
				}
				return null;
			}

			AquariumData aqua_master = GetAquarium(aqua_id);
			if(aqua_master == null)
			{
				if(D.L)
				{
					Debug.LogError("GetAquariumByIdAndUpgrade fail, but not exists data aqua_full_id=" + aqua_id + ", upgrade_id:" + up);
				}
				return null;
			}
			
			return aqua_master;
		}

		if(D.L)
		{
			Debug.LogError("GetAquariumByIdAndUpgrade fail, not found next aqua_base_id=" + aqua_base_id + ", upgrade_id:" + up);
		}
		return null;
	}
	
	public static AquaFishData GetFirstAquaFish()
	{
		// Returns whichever entry enumerates first. It is not a chosen fish.
		foreach(KeyValuePair<string, AquaFishData> pair in dicAquaFish)
		{
			return pair.Value;
		}

		if(D.L)
		{
			Debug.LogError("GameData.GetFirstAquaFish fail");
		}
		return null;
	}

	public static AquaFishData GetAquaFish(string id)
	{
		try
		{
			return dicAquaFish[id];
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GameData.GetAquaFish: key=" + id + ", Message=" + e.Message);
			}
			return null;
		}
	}

	/// <summary>
	/// Collects every type 7 row into a new list in dictionary enumeration order. The list is
	/// rebuilt on each call.
	/// </summary>
	public static List<GachaData> GetCashGachaList()
	{
		if(dicGacha == null)
		{
			return null;
		}

		List<GachaData> ret = new List<GachaData>();
		foreach(KeyValuePair<string, GachaData> pair in dicGacha)
		{
			GachaData data = pair.Value;
			// Type 7 rows are the cash gacha.
			if(data.m_iType != 7)
			{
				continue;
			}


			ret.Add(data);
		}

		return ret;
	}
	
	/// <summary>
	/// The next three methods pick, within one type, the row with the highest minimum level not
	/// above level. On equal minimum levels the later entry wins.
	/// </summary>
	public static GachaData GetCashGacha(int level)
	{
		GachaData ret = null;
		foreach(KeyValuePair<string, GachaData> pair in dicGacha)
		{
			GachaData data = pair.Value;
			
			if(data.m_iType != 7)
			{
				continue;
			}
			
			if(data.m_iMinLevel > level)
			{
				continue;
			}
			
			if(ret != null)
			{
				if(ret.m_iMinLevel > data.m_iMinLevel)
				{
					continue;
				}
			}
			
			ret = data;
		}
		
		if(ret == null)
		{
			if(D.L)
			{
				Debug.LogError("GetCashGacha fail: level=" + level);
			}
		}

		return ret;
	}

	/// <summary>
	/// Same selection as GetCashGacha, over type 8 rows.
	/// </summary>
	public static GachaData GetTicketGacha(int level)
	{
		GachaData ret = null;
		foreach(KeyValuePair<string, GachaData> pair in dicGacha)
		{
			GachaData data = pair.Value;
			
			if(data.m_iType != 8)
			{
				continue;
			}
			
			if(data.m_iMinLevel > level)
			{
				continue;
			}
			
			if(ret != null)
			{
				if(ret.m_iMinLevel > data.m_iMinLevel)
				{
					continue;
				}
			}
			
			ret = data;
		}
		
		if(ret == null)
		{
			if(D.L)
			{
				Debug.LogError("GetCashGacha fail: level=" + level);
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Same selection as GetCashGacha, over type 9 rows.
	/// </summary>
	public static GachaData GetGoldGacha(int level)
	{
		GachaData ret = null;
		foreach(KeyValuePair<string, GachaData> pair in dicGacha)
		{
			GachaData data = pair.Value;
			
			if(data.m_iType != 9)
			{
				continue;
			}
			
			if(data.m_iMinLevel > level)
			{
				continue;
			}
			
			if(ret != null)
			{
				if(ret.m_iMinLevel > data.m_iMinLevel)
				{
					continue;
				}
			}
			
			ret = data;
		}
		
		if(ret == null)
		{
			if(D.L)
			{
				Debug.LogError("GetCashGacha fail: level=" + level);
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Returns the first type 26 row in enumeration order of the chosen table. Unlike the
	/// level-based gacha getters, no level is considered.
	/// </summary>
	public static GachaJewelleryData GetCashPearlGacha()
	{
		Dictionary<string, GachaJewelleryData> list = null;
		// Type 2 switches to the second pearl gacha table. Every other value uses the first.
		if(UserInfo.GachaPearlType == 2)
			list = dicGachaJewelleryData2;
		else
			list = dicGachaJewelleryData;
		
		if(list == null)
		{
			if(D.L)
			{
				Debug.LogError("Not Found Type:" + UserInfo.GachaPearlType);
			}
			return null;
		}
		
		GachaJewelleryData ret = null;
		foreach(KeyValuePair<string, GachaJewelleryData> pair in list)
		{
			GachaJewelleryData data = pair.Value;
			
			if(data.m_iType != 26)
			{
				continue;
			}

			ret = data;
			if(D.L)
			{
				Debug.Log("GetCashPearlGacha " + ret.m_listItem.Count);
			}
			break;
		}
		
		if(ret == null)
		{
			if(D.L)
			{
				Debug.LogError("GetCashPearlGacha fail");
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Picks the table the same way as GetCashPearlGacha, then returns the first row of type 25.
	/// </summary>
	public static GachaJewelleryData GetGoldPearlGacha()
	{
		Dictionary<string, GachaJewelleryData> list = null;
		if(UserInfo.GachaPearlType == 2)
			list = dicGachaJewelleryData2;
		else
			list = dicGachaJewelleryData;
		
		if(list == null)
		{
			if(D.L)
			{
				Debug.LogError("Not Found Type:" + UserInfo.GachaPearlType);
			}
			return null;
		}
		
		GachaJewelleryData ret = null;
		foreach(KeyValuePair<string, GachaJewelleryData> pair in list)
		{
			GachaJewelleryData data = pair.Value;
			
			// Compares against the value of this constant, 25, as the gacha type.
			if(data.m_iType != GUEST_JOIN_NOTICE)
			{
				continue;
			}

			ret = data;
			break;
		}
		
		if(ret == null)
		{
			if(D.L)
			{
				Debug.LogError("GetGoldPearlGacha fail");
			}
		}
		
		return ret;
	}




	/// <summary>
	/// A thin wrapper over List.Contains, so a null vecInt throws.
	/// </summary>
	public static bool IsExists(List<int> vecInt, int n)
	{
		return vecInt.Contains(n);
	}
	
	/// <summary>
	/// True only after SeperateEnd has finished. Unload turns it off without clearing any table.
	/// </summary>
	static public bool IsLoad
	{
		get { return Loaded; }
	}
	
	/// <summary>
	/// Resets only the flag. The tables keep their rows until the next SeperateBegin clears them.
	/// </summary>
	static public void Unload()
	{
		Loaded = false;
	}
	
	/// <summary>
	/// Separators are '[', ',', ':' and ']'. Each token is parsed as a float and truncated, so
	/// "[1.9,2]" gives 1 and 2.
	/// </summary>
	static public List<int> MakeArrayInt(string str)
	{
		List<int> arr = new List<int>();
		string temp = string.Empty;
		for(int i=0; i<str.Length; i++)
		{
			char c = str[i];
			if(c == '[' || c == ',' || c == ':' || c == ']')
			{
				if(temp.Length > 0)
				{
					float outNum = 0;
					// A token that fails to parse is not cleared, so it joins onto the next
					// token's characters. For example, "[x,2]" gives an empty list, because "x2"
					// fails too.
					bool success = float.TryParse(temp, out outNum);
					if(success)
					{
						int intNum = (int)outNum;
						arr.Add(intNum);
						temp = string.Empty;
					}
				}
			}
			else
			{
				temp += c;
			}
		}
		
		if(temp.Length > 0)
		{
			float outNum = 0;
			bool success = float.TryParse(temp, out outNum);
			if(success)
			{
				int intNum = (int)outNum;
				arr.Add(intNum);
			}
		}
		
		return arr;
	}
	
	/// <summary>
	/// Uses the same separators as MakeArrayInt but keeps tokens as text. Empty tokens are dropped,
	/// so "[a,,b]" gives "a" and "b".
	/// </summary>
	static public List<string> MakeArrayString(string str)
	{
		List<string> arr = new List<string>();
		string temp = string.Empty;
		for(int i=0; i<str.Length; i++)
		{
			char c = str[i];
			if(c == '[' || c == ',' || c == ':' || c == ']')
			{
				if(temp.Length > 0)
				{
					arr.Add(temp);
					temp = string.Empty;
				}
			}
			else
			{
				temp += c;
			}
		}
		
		if(temp.Length > 0)
		{
			arr.Add(temp);
		}
		
		return arr;
	}

	/// <summary>
	/// A missing ratio defaults to 0. The count list must have at least as many entries as the item
	/// list.
	/// </summary>
	static public List<InBoxInfo> MakeArrayInBoxInfo(string item, string ratio, string count)
	{
		List<string> arrItem = MakeArrayString(item);
		List<int> arrRatio = MakeArrayInt(ratio);
		List<int> arrCount = MakeArrayInt(count);

		List<InBoxInfo> result = new List<InBoxInfo>();
		for(int i = 0; i<arrItem.Count; i++)
		{
			InBoxInfo data = new InBoxInfo();
			data.m_strItemID = arrItem[i];
			data.m_iRatio = arrRatio.Count > i ? arrRatio[i] : 0;
			data.m_iCount = arrCount[i];
			result.Add(data);
		}	

		return result;
	}

	static public UnityEngine.Vector3 MakeVector3(string str )
	{
		// The trailing comma flushes the last field. Missing components stay 0, so "1,2" gives (1,
		// 2, 0).
		str += ",";
		int count = 0;
		string temp = string.Empty;
		Vector3 ret = Vector3.zero;
		for(int i=0; i<str.Length; i++)
		{
			char c = str[i];
			if(c == ',')
			{
				if(count == 0)
				{
					// A field that does not parse leaves its component at 0, because TryParse
					// writes 0 on failure.
					float.TryParse(temp, out ret.x);
				}
				else if(count == 1)
				{
					float.TryParse(temp, out ret.y);
				}
				else if(count == 2)
				{
					float.TryParse(temp, out ret.z);
					break;
				}
				
				temp = string.Empty;
				count ++;
			}
			else
			{
				temp += c;
			}
		}
		
		return ret;
	}

	/// <summary>
	/// Truncates the rod's float damage to an int.
	/// </summary>
	static public int GetRodShopStrength(ItemRodData data)
	{
		return (int)data.m_fDamage;
	}
	
	static public List<QuestData> GetMainQuestList()
	{
		return ListMainQuest;
	}

	static public List<QuestData> GetDailyQuestList(int iDifficultyLevel)
	{
		// Codes 11, 12 and 13 map to lists 0, 1 and 2, matching how SeperateRead files daily
		// quests.
		switch(iDifficultyLevel)
		{
		case 11:
			return ArrListDailyQuest[0];
		case 12:
			return ArrListDailyQuest[1];
		case 13:
			return ArrListDailyQuest[2];
		default:
			if(D.L)
			{
				Debug.LogError("param error! : " + iDifficultyLevel);
			}
			return null;
		}
	}

	static public InBoxInfo[] OpenBox(ItemBoxData box)
	{
		return null;
	}

	static public void SettingQuestData(QuestData data)
	{
		// Condition, category and perform condition must not be null. They are lowercased so later
		// compares can be exact.
		data.m_strCondition = data.m_strCondition.ToLower();
		data.m_strCategory = data.m_strCategory.ToLower();
		data.m_strPerformCondition = data.m_strPerformCondition.ToLower();
		
		// The map is compared in lowercase, but it is stored in lowercase only when it equals
		// "all". Other map ids keep their case.
		if(data.m_strMap.ToLower() == "all")
		{
			data.m_strMap = "all";
		}
		if(data.m_strPerformCondition.ToLower() == "all")
		{
			data.m_strPerformCondition = "all";
		}
	}
	
	/// <summary>
	/// Cash, gold and exp ids get their own amount strings. Other items show a count only when it
	/// is positive, and otherwise just the name.
	/// </summary>
	static public string MakeInBoxDesc(InBoxInfo inbox)
	{
		string itemName = Localization.Get(inbox.m_strItemID);
		string ret;
		if(inbox.m_strItemID == GameData.CASH_ID)
		{
			ret = Localization.Get("#InBoxCash", inbox.m_iCount);
		}
		else if(inbox.m_strItemID == GameData.GOLD_ID)
		{
			ret = Localization.Get("#InBoxGold", inbox.m_iCount);
		}
		else if(inbox.m_strItemID == GameData.EXP_ID)
		{
			ret = Localization.Get("#InBoxExp", inbox.m_iCount);
		}
		else if(inbox.m_iCount > 0)
		{
			ret = Localization.Get("#InBoxItemCount", itemName, inbox.m_iCount);
		}
		else
		{
			ret = Localization.Get("#InBoxItem", itemName);
		}
		
		return ret;
	}

	public static string GetIconPath(string id)
	{
		// Gold and cash are matched by substring before any table lookup. Anything unmatched gets
		// the plus icon.
		if(IsGold2(id)) return GetIconPath2(id);
		else if(IsCash2(id)) return GetIconPath2(id);
		else if(IsRod(id)) return GetRodIconPath(id);
		else if(IsReel(id)) return GetReelIconPath(id);
		else if(IsLure(id)) return GetLureIconPath(id);
		else if(IsLine(id)) return GetLineIconPath(id);
		else if(IsEtc(id)) return GetEtcIconPath(id);
		else if(IsBox(id)) return GetBoxIconPath(id);
		else if(IsAccessory(id)) return GetAccessoryIconPath(id);
		else if(IsPearl(id)) return GetPearlIconPath(id);
		else if(IsMaterial(id)) return GetMaterialIconPath(id);
		else if(IsPearlFlour(id)) return GetIconPath2(id);
		else if(IsFishBook(id)) return GetFishBookIconPath(id);
		else if(IsGuildTitle(id)) return GetGuildTitleIconPath(id);

		return "Item/ShopV4Icon/Ie_plus";
	}


	
	/// <summary>
	/// These per-kind helpers do not null-check the lookup. An id missing from the matching table
	/// throws NullReferenceException inside GetIconPath.
	/// </summary>
	public static string GetRodIconPath(string id)
	{
		ItemRodData data = GetItemRod(id);
		return GetIconPath(data);
	}
	
	public static string GetReelIconPath(string id)
	{
		ItemReelData data = GetItemReel(id);
		return GetIconPath(data);
	}
	
	public static string GetLureIconPath(string lure_id)
	{
		ItemBaitData data = GetItemBait(lure_id);
		return GetIconPath(data);
	}
	
	public static string GetLineIconPath(string line_id)
	{
		ItemLineData data = GetItemLine(line_id);
		return GetIconPath(data);
	}
	
	public static string GetEtcIconPath(string etc_id)
	{
		// The empty booster slot has no ItemEtcData row, so its path is fixed here.
		if(etc_id == EMPTY_BOOSTER_ID)
		{
			return "Item/ShopV4Icon/bs_0000_01";
		}
		
		ItemEtcData data = GetItemEtc(etc_id);
		return GetIconPath(data);
	}
	
	public static string GetBoxIconPath(string box_id)
	{
		ItemBoxData data = GetItemBox(box_id);
		return GetIconPath(data);
	}

	public static string GetAccessoryIconPath(string acc_id)
	{
		ItemAccData data = GetItemAcc(acc_id);
		return GetIconPath(data);
	}
	
	/// <summary>
	/// Uses the pearl's grade 0 row, so the pearl must have one or the path builder throws.
	/// </summary>
	public static string GetPearlIconPath(string pearl_id)
	{
		JewelleryData data = GetJewelleryInfo(pearl_id, 0);
		return GetIconPath(data);
	}
	
	public static string GetMaterialIconPath(string mat_id)
	{
		ItemMaterialData data = GetItemMaterial(mat_id);
		return GetIconPath(data);
	}
	
	/// <summary>
	/// GetIconPath for FishBookData accepts null and returns an empty string, so an unknown fish
	/// book id gives "".
	/// </summary>
	public static string GetFishBookIconPath(string fishbook_id)
	{
		FishBookData data = GetFishBook(fishbook_id);
		return GetIconPath(data);
	}
	
	public static string GetGuildTitleIconPath(string guildtitle_id)
	{
		bool Bsmall = true;
		// A "_Large" suffix picks the large icon and is stripped before the title lookup.
		if(guildtitle_id.Contains("_Large"))
		{
			Bsmall = false;
			guildtitle_id = guildtitle_id.Replace("_Large", string.Empty);
		}
		GuildTitleData data = GetGuildTitleData(guildtitle_id);

		return GetIconPath(data, Bsmall);
	}
	
	public static string GetIconPath(JewelleryData data)
	{
		return "Item/Pearl/Prefabs/" + data.m_strIconID;
	}
	
	public static string GetIconPath(ItemEtcData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath(ItemRodData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath(ItemReelData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath(ItemBaitData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath(ItemLineData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	
	public static string GetIconPath(ItemBoxData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}

	public static string GetIconPath(ItemAccData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath(ItemMaterialData data)
	{
		return "Item/ShopV4Icon/" + data.m_strIcon;
	}
	
	public static string GetIconPath2(string strIcon)
	{
		return "Item/ShopV4Icon/" + strIcon;
	}
	
	/// <summary>
	/// Needs the map's main fish book to exist, because the fish book returned by GetFishBook is
	/// used without a null check.
	/// </summary>
	public static string GetIconPath(MapData data)
	{
		FishBookData fishBook = GetFishBook(data.m_strMainFishBookID);
		return "UI/FishBookPanel/" + fishBook.m_strIconID;
	}
	
	public static string GetIconPath(FishBookData data)
	{
		if(data != null)
		{
			return "UI/FishBookPanel/" + data.m_strIconID;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// The large variant appends "_Large" to the same icon id under the same folder.
	/// </summary>
	public static string GetIconPath(GuildTitleData data, bool bSmallIcon = true)
	{
		if(data == null)
		{
			return string.Empty;
		}
		else
		{
			if(bSmallIcon)
			{
				return "UI/GuildTitle/" + data.m_strIconID;
			}
			else
			{
				return "UI/GuildTitle/" + data.m_strIconID + "_Large";
			}
		}
	}

	public static string GetRodModelPath(ItemRodData data)
	{
		return "Item/Rod/Prefabs/" + data.m_strModel;
	}

	public static string GetReelModelPath(ItemReelData data)
	{
		return "Item/Reel/Prefabs/" + data.m_strReelModel;
	}

	public static string GetLureModelPath(ItemBaitData data)
	{
		return "Item/Lure/Prefabs/" + data.m_strModel;
	}

	public static string GetLineModelPath(ItemLineData data)
	{
		return "Item/Line/Prefabs/" + data.m_strModel;
	}
	
	public static string GetReelBtnPath(ItemReelData data)
	{
		return "UI/InGamePanel/" + data.m_strReelBtn;
	}
	
	/// <summary>
	/// An empty string for an id that is not a reel.
	/// </summary>
	public static string GetReelBtnPath(string id)
	{
		if(IsReel(id))
		{
			ItemReelData data = GetItemReel(id);
			return GetReelBtnPath(data);
		}
		return string.Empty;
	}
	
	public static string GetDefaultReelBtnPath()
	{
		return "UI/InGamePanel/Re_0001_01_Btn";
	}
	
	/// <summary>
	/// Returns an icon id rather than a resource path. Unlike GetIconPath, the table kinds are
	/// checked before the gold and cash substrings. Energy, gold, cash and gacha ids come back
	/// unchanged, and anything else gets "Ie_plus".
	/// </summary>
	public static string GetIconID(string id)
	{
		if(IsRod(id)) return GetRodIconID(id);
		else if(IsReel(id)) return GetReelIconID(id);
		else if(IsLure(id)) return GetLureIconID(id);
		else if(IsLine(id)) return GetLineIconID(id);
		else if(IsEtc(id)) return GetEtcIconID(id);
		else if(IsBox(id)) return GetBoxIconID(id);
		else if(IsPearl(id)) return GetPearlIconID(id);
		else if(IsMaterial(id)) return GetMaterialIconID(id);
		else if(IsEtc(id)) return GetEtcIconID(id);
		else if(IsFishBook(id)) return GetFishBookIconID(id);
		else if(IsGuildTitle(id)) return GetGuildTitleIconID(id);

	 	else if(IsEnergy2(id)) return id;
		else if(IsGold2(id)) return id;
		else if(IsCash2(id)) return id;
		else if(IsGacha(id)) return id;

		return "Ie_plus";
	}

	/// <summary>
	/// These id helpers read m_strIcon straight from the lookup, so an unknown id throws
	/// NullReferenceException.
	/// </summary>
	public static string GetRodIconID(string id)
	{
		ItemRodData data = GetItemRod(id);
		return data.m_strIcon;
	}
	
	public static string GetReelIconID(string id)
	{
		ItemReelData data = GetItemReel(id);
		return data.m_strIcon;
	}
	
	public static string GetLureIconID(string lure_id)
	{
		ItemBaitData data = GetItemBait(lure_id);
		return data.m_strIcon;
	}
	
	public static string GetLineIconID(string line_id)
	{
		ItemLineData data = GetItemLine(line_id);
		return data.m_strIcon;
	}
	
	public static string GetEtcIconID(string etc_id)
	{
		if(etc_id == EMPTY_BOOSTER_ID)
		{
			return EMPTY_BOOSTER_ID;
		}

		ItemEtcData data = GetItemEtc(etc_id);
		return data.m_strIcon;
	}
	
	public static string GetBoxIconID(string box_id)
	{
		ItemBoxData data = GetItemBox(box_id);
		return data.m_strIcon;
	}
	
	
	public static string GetPearlIconID(string pearl_id)
	{
		JewelleryData data = GetJewelleryInfo(pearl_id, 0);
		return data.m_strIconID;
	}

	public static string GetFishBookIconID(string fishbook_id)
	{
		FishBookData data = GetFishBook(fishbook_id);
		if(data != null)
		{
			return data.m_strIconID;
		}

		return string.Empty;
	}

	/// <summary>
	/// An unknown title falls back to "Ie_plus", while the fish book helper returns an empty
	/// string.
	/// </summary>
	public static string GetGuildTitleIconID(string guildtitle_id)
	{
		GuildTitleData data = GetGuildTitleData(guildtitle_id);
		if(data != null)
		{
			return data.m_strIconID;
		}

		return "Ie_plus";
	}

	public static string GetMaterialIconID(string mat_id)
	{
		ItemMaterialData data = GetItemMaterial(mat_id);
		return data.m_strIcon;
	}
	
	/// <summary>
	/// Attribute 1 of a reel is its upgraded damage from GetUpgradeDamage, truncated to an int.
	/// </summary>
	public static int GetReelAttr1Val(ItemReelData reel, int upgrade)
	{
		return GetUpgradeDamage(reel, upgrade);
	}

	public static int GetReelAttr2Val(ItemReelData rod, int upgrade)
	{
		return 0;
	}

	/// <summary>
	/// Empty for an unknown reel id. Otherwise it shows the localized label followed by the
	/// upgraded damage.
	/// </summary>
	public static string GetReelAttr1(string id, int upgrade)
	{
		ItemReelData data = GetItemReel(id);
		if(data == null)
		{
			return string.Empty;
		}

		return  string.Format("{0} {1}", Localization.Get("#S7_MyInfo_ReelDamage"), GetReelAttr1Val(data, upgrade));
	}

	public static string GetReelAttr2(string id, int upgrade)
	{
		return string.Empty;
	}

	/// <summary>
	/// Includes the evolution bonus on top of the upgrade, unlike GetReelAttr1, and looks the item
	/// up by id through GetEvolutionTotalDamage.
	/// </summary>
	public static string GetReelDamageString(string strItemID, int iUpgrade, int iEvoGrade)
	{
		return string.Format("{0} {1}", Localization.Get("#S7_MyInfo_ReelDamage"), GetEvolutionTotalDamage(strItemID, iUpgrade, iEvoGrade));
	}

	/// <summary>
	/// Truncated base damage with no upgrade applied. It is 0 for ids that are not reels.
	/// </summary>
	public static int GetReelItemDamage(string id)
	{
		if(IsReel(id))
		{
			return (int)GetItemReel(id).m_fDamage;
		}
		return 0;
	}


	public static int GetRodAttr1Val(ItemRodData rod, int upgrade)
	{
		return GetUpgradeDamage(rod, upgrade);
	}
	
	public static int GetRodAttr2Val(ItemRodData rod, int upgrade)
	{
		return 0;
	}

	public static int GetRodItemNo(string id)
	{
		if(IsRod(id))
		{
			return GetItemRod(id).m_iNO;
		}

		return 0;
	}

	public static int GetRodItemDamage(string id)
	{
		if(IsRod(id))
		{
			return (int)GetItemRod(id).m_fDamage;
		}
		return 0;
	}

	public static string GetRodAttr1(string id, int upgrade)
	{
		ItemRodData data = GetItemRod(id);
		if(data == null)
		{
			return string.Empty;
		}
		return  string.Format("{0} {1}", Localization.Get("#S7_MyInfo_RodDamage"), GetRodAttr1Val(data, upgrade));
	}

	public static string GetRodAttr2(string id, int upgrade)
	{
		return string.Empty;
	}

	public static string GetRodDamageString(string strItemID, int iUpgrade, int iEvoGrade)
	{
		return string.Format("{0} {1}", Localization.Get("#S7_MyInfo_RodDamage"), GetEvolutionTotalDamage(strItemID, iUpgrade, iEvoGrade));
	}

	/// <summary>
	/// Returns the raw m_fBigFishRatio. GetLureAttr1 prints it with a percent sign and no ×100
	/// scaling.
	/// </summary>
	public static float GetLureAttr1Val(ItemBaitData lure)
	{
		if(lure == null)
		{
			return 0;
		}

		return lure.m_fBigFishRatio;
	}	

	public static int GetLureItemNo(string id)
	{
		if(IsLure(id))
		{
			return GetItemBait(id).m_iNO;
		}
		return 0;
	}
	
	/// <summary>
	/// A missing lure shows 0% rather than failing, because GetLureAttr1Val returns 0 for null.
	/// </summary>
	public static string GetLureAttr1(string id)
	{
		ItemBaitData data = GetItemLure(id);
		return  string.Format("{0} {1:0.#}%", Localization.Get("#S7_MyInfo_FishSizeBonus"), GetLureAttr1Val(data));
	}
	
	public static float GetLureAttr2Val(ItemBaitData lure)
	{
		if(lure == null)
		{
			return 0;
		}

		return lure.m_fShopDisplayRareRatio;
	}
	
	public static string GetLureAttr2(string id)
	{
		ItemBaitData data = GetItemLure(id);
		return string.Format("{0} {1:0.#}%", Localization.Get("#S7_MyInfo_FishRareBonus"), GetLureAttr2Val(data));
	}
	
	public static float GetLineAttr1Val(ItemLineData line)
	{
		if(line == null)
		{
			return 0;
		}

		return line.m_fLineTension;
	}
	
	public static int GetLineAttr2Val(ItemLineData line)
	{
		if(line == null)
		{
			return 0;
		}
		
		return (int)line.m_fLength;	
	}

	public static int GetLineItemNo(string id)
	{
		if(IsLine(id))
		{
			return GetItemLine(id).m_iNO;
		}
		return 0;
	}

	public static int GetLineItemLength(string id)
	{
		if(IsLine(id))
		{
			return (int)GetItemLine(id).m_fLength;
		}
		return 0;
	}

	/// <summary>
	/// Tension is multiplied by 100 for display, so a stored 0.25 shows as 25%.
	/// </summary>
	public static string GetLineAttr1(string id)
	{
		ItemLineData data = GetItemLine(id);
		return string.Format("{0} {1:0.##}%", Localization.Get("#S7_MyInfo_LineTension"), GetLineAttr1Val(data) * 100);
	}

	/// <summary>
	/// Length is truncated to an int by GetLineAttr2Val before the localized distance formatting.
	/// </summary>
	public static string GetLineAttr2(string id)
	{
		ItemLineData data = GetItemLine(id);
		int val = GetLineAttr2Val(data);
		string length = Localization.GetLengthOfLineDistanceInt(val, true);
		return string.Format("{0} {1}", Localization.Get("#S7_MyInfo_LineLength"), length);
	}

	public static int GetBoosterItemNo(string id)
	{
		if(IsBooster(id))
		{
			return GetItemEtc(id).m_iNO;
		}
		return 0;
	}

	/// <summary>
	/// The localization key is built from the booster's id. The result is empty when that key does
	/// not exist, and an unknown id throws because the row is not null-checked.
	/// </summary>
	public static string GetBoosterAttr1(string id)
	{
		ItemEtcData data = GetItemEtc(id);
		string key = string.Format("#S7_MyInfo_{0}", data.m_strID);
		if(Localization.IsExists(key))
		{
			return Localization.Get(key, GetBoosterAttr1Val(data));
		}
		return string.Empty;
	}

	private static float GetCorrectionFloat(float fValue)
	{
		// The small bias keeps truncation from losing a unit to float error. For example, 0.29f *
		// 100 is just under 29; with the bias it becomes 29.
		return fValue + 0.000001f;
	}

	public static int GetBoosterAttr1Val(ItemEtcData data)
	{
		int val = 0;

		// Only the first positive booster field is shown.
		if(data.m_fExpBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fExpBooster) * 100);
		}
		else if(data.m_fGoldBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fGoldBooster) * 100);
		}
		else if(data.m_fRareBooster > 0.0f)
		{
			// The rare, critical, critical damage, hit and stamina fields are divided by 100
			// rather than multiplied, so a stored 500 shows as 5. The fixed damage field is shown
			// unscaled.
			val = (int)(GetCorrectionFloat(data.m_fRareBooster) / 100);
		}
		else if(data.m_fDamageBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fDamageBooster) * 100);
		}
		else if(data.m_fSizeBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fSizeBooster) * 100);
		}
		else if(data.m_fStunBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fStunBooster) * 100);
		}
		else if(data.m_fNamedDamageBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fNamedDamageBooster) * 100);
		}
		else if(data.m_fPearlExp > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fPearlExp) * 100);
		}
		else if(data.m_fFixedDamageBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fFixedDamageBooster));
		}
		else if(data.m_fCriticalBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fCriticalBooster) / 100);
		}
		else if(data.m_fCriticalDamageBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fCriticalDamageBooster) / 100);
		}
		else if(data.m_fHitBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fHitBooster) / 100);
		}
		else if(data.m_fStaminaBooster > 0.0f)
		{
			val = (int)(GetCorrectionFloat(data.m_fStaminaBooster) / 100);
		}

		return val;
	}

	public static int GetGrade(string strItemID)
	{
		if(IsRod(strItemID))
		{
			return GetItemRod(strItemID).m_iGrade;
		}
		else if(IsLure(strItemID))
		{
			return GetItemLure(strItemID).m_iGrade;
		}
		else if(IsLine(strItemID))
		{
			return GetItemLine(strItemID).m_iGrade;
		}
		else if(IsEtc(strItemID))
		{
			return GetItemEtc(strItemID).m_iGrade;
		}
		else if(IsReel(strItemID))
		{
			return GetItemReel(strItemID).m_iGrade;
		}
		else if(IsMaterial(strItemID))
		{
			return GetItemMaterial(strItemID).m_iGrade;
		}
		
		// Unknown or untyped ids default to grade 1. GetGrade2 returns 0 instead and does not
		// check etc or material items.
		return 1;
	}

	public static int GetGrade2(string strItemID)
	{
		if(IsRod(strItemID))
		{
			return GetItemRod(strItemID).m_iGrade;
		}
		else if (IsLure(strItemID))
		{
			return GetItemLure(strItemID).m_iGrade;
		}
		else if (IsLine(strItemID))
		{
			return GetItemLine(strItemID).m_iGrade;
		}
		else if (IsReel(strItemID))
		{
			return GetItemReel(strItemID).m_iGrade;
		}

		return 0;
	}
	
	public static int GetAquaMaxSize(FishingAquarium aqua)
	{
		AquariumData orginal = GetAquarium(aqua.m_strAquariumID);
		if(orginal == null)
		{
			if(D.L)
			{
				Debug.LogError("GetAquaMaxSize fail, not found aqua_id=" + aqua.m_strAquariumID);
			}
			return 0;
		}

		int size = orginal.m_iMaxSize;
		
		// Upgrade 1 adds no slots. For example, a base of 10 at upgrade 3 gives 10 + 2 ×
		// ADD_SLOT_NUM.
		return size + (aqua.m_nAquariumUpgrade - 1) * AquariumInfo.ADD_SLOT_NUM;
		
	}

	public static string GetBoosterLeftTime(int sec)
	{
		// Shows the largest whole unit, with integer division. For example, 90000 seconds shows 1
		// day.
		if(sec >= 60 * 60 * 24)
		{
			
			return Localization.Get("#S7_Day_Amount", (sec / (60 * 60 * 24)));
		}
		if(sec >= 60 * 60)
		{
			return Localization.Get("#S7_Hour_Amount", (sec / (60 * 60)));
		}
		if(sec >= 60)
		{
			return Localization.Get("#S7_Minute_Amount", sec / 60);
		}
		return Localization.Get("#S7_Second_Amount", sec);
	}

	
	/// <summary>
	/// Price is ceil(base × step bonus × 3.3), at least 1. For example, base 100 and bonus 1.5 give
	/// 495. It returns 0 when the item has no gold price or the step is not in UpgradeData.
	/// </summary>
	public static int GetUpgradeGoldPrice(ItemRodData data, int up)
	{
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeGoldPrice;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		if(val < 1.0f)
		{
			val = 1.0f;
		}

		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}

	/// <summary>
	/// Reel version of the gold price, with the same formula and the same 0 result for no price or
	/// a missing step.
	/// </summary>
	public static int GetUpgradeGoldPrice(ItemReelData data, int up)
	{
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeGoldPrice;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		
		if(val < 1.0f)
		{
			val = 1.0f;
		}
		
		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}

	public static int GetUpgradeCashPrice(ItemRodData data, int up)
	{
		// The cash price and ticket count are also gated on the gold price, so an item with no
		// gold price cannot be upgraded by any means.
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeCashPrice;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		
		if(val < 1.0f)
		{
			val = 1.0f;
		}
		
		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}

	/// <summary>
	/// Applies the price formula to m_iUpgradeTicketCount. A ticket count of 0 still gives 1,
	/// because the value is raised to at least 1 before rounding up.
	/// </summary>
	public static int GetUpgradeTicketCount(ItemRodData data, int up)
	{
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeTicketCount;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		
		if(val < 1.0f)
		{
			val = 1.0f;
		}
		
		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}

	public static int GetUpgradeCashPrice(ItemReelData data, int up)
	{
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeCashPrice;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		
		if(val < 1.0f)
		{
			val = 1.0f;
		}
		
		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}
	
	public static int GetUpgradeTicketCount(ItemReelData data, int up)
	{
		if(data.m_iUpgradeGoldPrice <= 0 ||  !dicUpgrade.ContainsKey(up)) 
		{
			return 0;
		}
		
		float bonus = dicUpgrade[up].m_fBonusPrice;
		float origin = data.m_iUpgradeTicketCount;
		float val = origin * bonus * K_UPGRADE_PRICE_MORE;
		
		if(val < 1.0f)
		{
			val = 1.0f;
		}
		
		int price = (int)Math.Ceiling(val);
		
		if(D.L)
		{
			Debug.LogError("p=" + price + ", a=" + origin + ", b=" + bonus + ", up=" + up);
		}
		
		return price;
	}

	/// <summary>
	/// Damage is base × (1 + the sum of bonuses for every step up to up). For example, base 100 and
	/// a bonus of 0.1 for each of steps 1 to 3 give 120 at up 2.
	/// </summary>
	public static int GetUpgradeDamage(ItemRodData rod, int up)
	{
		if(rod == null)
		{
			return 0;
		}

		// A step missing from UpgradeData, including 0, returns the unmodified base damage.
		if(!dicUpgrade.ContainsKey(up)) 
		{
			return (int)rod.m_fDamage;
		}
		
		float percent = 0f;
		foreach(KeyValuePair<int, UpgradeData> pair in dicUpgrade)
		{
			UpgradeData data = pair.Value;
			if(data.m_iStep > up)
			{
				continue;
			}

			percent += data.m_fBonusDamage;
		}
		
		float damage = rod.m_fDamage * (float)(1 + percent);
		return (int)damage;
	}

	/// <summary>
	/// Reel version of the same cumulative bonus sum. A null reel gives 0.
	/// </summary>
	public static int GetUpgradeDamage(ItemReelData reel, int up)
	{
		if(reel == null)
		{
			return 0;
		}
		
		if(!dicUpgrade.ContainsKey(up)) 
		{
			return (int)reel.m_fDamage;
		}
		
		float percent = 0f;
		foreach(KeyValuePair<int, UpgradeData> pair in dicUpgrade)
		{
			UpgradeData data = pair.Value;
			if(data.m_iStep > up)
			{
				continue;
			}
			
			percent += data.m_fBonusDamage;
		}
		
		float damage = reel.m_fDamage * (float)(1 + percent);
		return (int)damage;
	}

	/// <summary>
	/// The same bonus sum applied to a raw damage value. The id-based GetUpgradeDamage overload
	/// calls this one.
	/// </summary>
	public static int GetUpgradeDamage(float fDamage, int up)
	{
		if(!dicUpgrade.ContainsKey(up)) 
		{
			return (int)fDamage;
		}
		
		float percent = 0f;
		foreach(KeyValuePair<int, UpgradeData> pair in dicUpgrade)
		{
			UpgradeData data = pair.Value;
			if(data.m_iStep > up)
			{
				continue;
			}
			
			percent += data.m_fBonusDamage;
		}
		
		float damage = fDamage * (float)(1 + percent);
		return (int)damage;
	}

	/// <summary>
	/// Both the gold price and the cash price must come out positive for the item to be
	/// upgradeable.
	/// </summary>
	public static bool CanUpgrade(string itemid, int up)
	{
		if(!dicUpgrade.ContainsKey(up)) 
		{
			return false;
		}

		
		if(IsRod(itemid))
		{
			ItemRodData rod = GetItemRod(itemid);
			
			// Once the gold check passes, GetUpgradeCashPrice uses the same gates and returns at
			// least 1.
			if(GetUpgradeGoldPrice(rod, up) <= 0)
			{
				return false;
			}
			
			if(GetUpgradeCashPrice(rod, up) <= 0)
			{
				return false;
			}
			
			return true;
		}
		else if(IsReel(itemid))
		{
			ItemReelData reel = GetItemReel(itemid);
			
			if(GetUpgradeGoldPrice(reel, up) <= 0)
			{
				return false;
			}
			
			if(GetUpgradeCashPrice(reel, up) <= 0)
			{
				return false;
			}
			
			return true;
		}

		return false;
	}
	
	
	
	/// <summary>
	/// Reads m_bCanEvolve from the rod or reel row. Every other id gives false.
	/// </summary>
	public static bool CanEvolution(string itemid)
	{
		if(IsRod(itemid))
		{
			ItemRodData rod = GetItemRod(itemid);
			return rod.m_bCanEvolve;
		}
		else if(IsReel(itemid))
		{
			ItemReelData reel = GetItemReel(itemid);
			return reel.m_bCanEvolve;
		}
		
		return false;
	}


	public static int GetMaxUpgradeGrade()
	{
		int count = 1;
		// Counts steps from 1 until the first gap. Steps after a gap are ignored.
		while(dicUpgrade.ContainsKey(count))
		{
			count++;
		}
		
		// For example, keys 1, 2, 3 and 5 give 3.
		return count-1;
	}

	/// <summary>
	/// The same cumulative sum as GetUpgradeDamage, taken at resultLv, the level passed in. A level
	/// missing from UpgradeData returns the base damage.
	/// </summary>
	public static int GetUpgradeFailDamage(ItemRodData rod, int resultLv)
	{
		if(rod == null)
		{
			return 0;
		}

		
		if(!dicUpgrade.ContainsKey(resultLv)) 
		{
			return (int)rod.m_fDamage;
		}
		
		float percent = 0f;
		foreach(KeyValuePair<int, UpgradeData> pair in dicUpgrade)
		{
			UpgradeData data = pair.Value;
			if(data.m_iStep > resultLv)
			{
				continue;
			}
			
			percent += data.m_fBonusDamage;
		}
		
		float damage = rod.m_fDamage * (float)(1 + percent);
		return (int)damage;
	}

	public static int GetUpgradeFailDamage(ItemReelData reel, int resultLv)
	{
		if(reel == null)
		{
			return 0;
		}
		
		if(!dicUpgrade.ContainsKey(resultLv)) 
		{
			return (int)reel.m_fDamage;
		}
		
		float percent = 0f;
		foreach(KeyValuePair<int, UpgradeData> pair in dicUpgrade)
		{
			UpgradeData data = pair.Value;
			if(data.m_iStep > resultLv)
			{
				continue;
			}
			
			percent += data.m_fBonusDamage;
		}
		
		float damage = reel.m_fDamage * (float)(1 + percent);
		return (int)damage;
	}


	
	/// <summary>
	/// The exp threshold stored for the level, m_iNeedExpToThisLv. It is 0 for an unknown level.
	/// </summary>
	static public int GetMinExp(int level)
	{
		int ret = 0;
		foreach(LevelData data in ListLevel)
		{
			if(data.m_iLevel != level)
			{
				continue;
			}
			
			ret = data.m_iNeedExpToThisLv;
			break;
		}
		
		return ret;
	}

	/// <summary>
	/// m_iNeedExpToNextLv for the level, 0 when the level is unknown. GetExpPercent then reports a
	/// full bar.
	/// </summary>
	static public int GetMaxExp(int level)
	{
		int ret = 0;
		foreach(LevelData data in ListLevel)
		{
			if(data.m_iLevel != level)
			{
				continue;
			}
			
			ret = data.m_iNeedExpToNextLv;
			break;
		}
		
		return ret;
	}

	static public float GetLevelBonusDamage(int level)
	{
		try
		{
			int idx = level - 1 ;
			
			// Assumes ListLevel is ordered from level 1 with no gaps. An index out of range is
			// caught and returns 0.
			return ListLevel[idx].m_fLvDamage;
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GetLevelBonusDamage error. req level=" + level + ", e.message=" + e.Message);
			}
			return 0f;
		}
	}

	/// <summary>
	/// Same index rule as GetLevelBonusDamage: level minus 1 into ListLevel, with 0 on an
	/// out-of-range index.
	/// </summary>
	static public float GetLevelBonusLength(int level)
	{
		try
		{
			int idx = level - 1 ;
			return ListLevel[idx].m_fLvLineLength;
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GetLevelBonusLength error. req level=" + level + ", e.message=" + e.Message);
			}
			return 0f;
		}
	}

	public static float GetExpPercent(int level, int cur)
	{
		double minLv = GetMinExp(level);
		double maxLv = GetMaxExp(level);

		float ret = 1.0f;
		// Ratio of progress between this level's threshold and the next level's. When the next
		// threshold is 0, the result is 1. The result is capped at 1 but has no lower bound.
		if(maxLv > 0)
		{
			var gab = maxLv - minLv;
			var cur_gap = cur - minLv;
			// For example, min 100, next 300 and cur 250 give 150 / 200 = 0.75.
			ret = (float)(cur_gap / gab);
		}

		if(ret > 1)
		{
			ret = 1;
		}
		
		if(D.L)
		{
			Debug.Log("GetExpPercent: lv=" + level + ", cur=" + cur + ", ratio=" + ret + ", min=" + minLv + ", max=" + maxLv);
		}
		
		return ret;
	}

	/// <summary>
	/// Loads the prefab by model name and names the clone after the item id. Unlike CreateReel
	/// there is no fallback, and a missing prefab makes Instantiate throw.
	/// </summary>
	public static GameObject CreateRod(ItemRodData rod)
	{
		string path = "Item/Rod/Prefabs/" + rod.m_strModel;
		UnityEngine.Object resObj = Resources.Load(path);
		GameObject go = Instantiate(resObj) as GameObject;
		go.name = rod.m_strID;
		return go;
	}
	
	public static GameObject CreateReel(ItemReelData reel)
	{
		string path = "Item/Reel/Prefabs/" + reel.m_strReelModel;
		UnityEngine.Object resObj = Resources.Load(path);
		if(resObj == null)
		{
			if(D.L)
			{
				Debug.LogError("Load fail : " + path);
			}
			// A missing reel model falls back to the default reel prefab. The object is named
			// after the model, not the item id.
			resObj = Resources.Load("Item/Reel/Prefabs/Re_0001_01");
		}
		GameObject go = Instantiate(resObj) as GameObject;
		go.name = reel.m_strReelModel;
		return go;
	}
	
	public static GameObject CreateLure(ItemBaitData lure)
	{
		string path = "Item/Lure/Prefabs/" + lure.m_strModel;
		UnityEngine.Object resObj = Resources.Load(path);
		GameObject go = Instantiate(resObj) as GameObject;
		go.name = lure.m_strID;
		return go;
	}
	
	public static GameObject CreateLine(ItemLineData line)
	{
		string path = "Item/Line/Prefabs/" + line.m_strModel;
		UnityEngine.Object resObj = Resources.Load(path);
		GameObject go = Instantiate(resObj) as GameObject;
		go.name = line.m_strID;
		return go;
	}
	
	/// <summary>
	/// Returns null for ids of other kinds, such as pearls or materials. Box icons never get the
	/// maker badge.
	/// </summary>
	public static GameObject CreateIcon(string id, bool bShowMaker = true)
	{
		if(IsRod(id)) return CreateRodIcon(GetItemRod(id), bShowMaker);
		else if(IsReel(id)) return CreateReelIcon(GetItemReel(id), bShowMaker);
		else if(IsLure(id)) return CreateLureIcon(GetItemBait(id), bShowMaker);
		else if(IsLine(id)) return CreateLineIcon(GetItemLine(id), bShowMaker);
		else if(IsEtc(id)) return CreateEtcIcon(GetItemEtc(id), bShowMaker);
		else if(IsBox(id)) return CreateBoxIcon(GetItemBox(id));
		return null;
	}
	
	/// <summary>
	/// Returns null when the icon prefab is missing. The badge is attached only when bShowMaker is
	/// set and the maker matches.
	/// </summary>
	public static GameObject CreateRodIcon(ItemRodData rod, bool bShowMaker)
	{
		string path = GetIconPath(rod);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);
		if(bShowMaker)
		{
			AttachMakerIcon(clone.transform, rod.m_iMaker);
		}
		return clone;
	}
	
	public static GameObject CreateReelIcon(ItemReelData reel, bool bShowMaker)
	{
		string path = GetIconPath(reel);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);
		if(bShowMaker)
		{
			AttachMakerIcon(clone.transform, reel.m_iMaker);
		}
		return clone;
	}
	
	public static GameObject CreateLureIcon(ItemBaitData lure, bool bShowMaker)
	{
		string path = GetIconPath(lure);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);
		if(bShowMaker)
		{
			AttachMakerIcon(clone.transform, lure.m_iMaker);
		}
		return clone;
	}
	
	public static GameObject CreateLineIcon(ItemLineData line, bool bShowMaker)
	{
		string path = GetIconPath(line);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);
		if(bShowMaker)
		{
			AttachMakerIcon(clone.transform, line.m_iMaker);
		}
		return clone;
	}
	
	public static GameObject CreateEtcIcon(ItemEtcData etc, bool bShowMaker)
	{
		string path = GetIconPath(etc);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);
		if(bShowMaker)
		{
			AttachMakerIcon(clone.transform, etc.m_iMaker);
		}
		return clone;
	}
	
	public static GameObject CreateBoxIcon(ItemBoxData box)
	{
		string path = GetIconPath(box);
		GameObject resGo = Resources.Load(path) as GameObject;
		
		if(resGo == null)
		{
			return null;
		}
		
		GameObject clone = Instantiate(resGo);

		return clone;
	}
	
	public static void AttachMakerIcon(Transform parent, int maker)
	{
		// The badge is attached only for this maker type.
		if(maker == ShopInfo.MAKER_ID_DAIWA)
		{
			UnityEngine.Object obj = Resources.Load("UI/Common/Maker_DAIWA");
			if(obj != null)
			{
				GameObject goMaker = GameObject.Instantiate(obj) as GameObject;
				goMaker.name = "Maker_DAIWA";
				goMaker.transform.parent = parent;
				goMaker.transform.localPosition = new Vector3(-4.5f, -9, -0.2f);
				goMaker.transform.localScale = Vector3.one;
				goMaker.layer = UnityLayer.Show_NoInput;
			}
		}
	}
	
	/// <summary>
	/// Shows one of three shop popups: the in-app bonus popup while its event runs, the V3 popup
	/// while the UserInfo event flag is on, and otherwise the V2 cash shop. In each case func
	/// becomes the close callback when given.
	/// </summary>
	public static void PoupShowInAppCashShop(PopupCashV2Camera.DelegateClose func = null)
	{		
		//InApp Bonus 이벤트(InApp 구매횟수에 따른 이벤트)
		if(InappCashBonusInfo.IsEvent())
		{
			PopupInAppCashCamera popup_inApp = PopupInAppCashCamera.Instantiate();
			if(popup_inApp != null)
			{
				popup_inApp.Init();
				if(func != null)
				{
					popup_inApp.m_delegateClose = func;
				}
				popup_inApp.Show(PopupInAppCashCamera.SHOW_TYPE.ALL);
			}
		}
		else if(UserInfo.IsGoogleOneDallorEvent)
		{
			PopupCashV3Camera popup_cashV3 = PopupCashV3Camera.Instantiate();
			if(popup_cashV3 != null)
			{
				if(func != null)
				{
					popup_cashV3.m_delegateClose = func;
				}
				popup_cashV3.Show(PopupCashV3Camera.SHOW_TYPE.ALL);
			}
		}
		else
		{
			//일반 캐시샵 팝업을 띄움
			PopupCashV2Camera popup_cash = PopupCashV2Camera.InstantiateCashShop();

			if(func == null)
			{
				// A no-op delegate is assigned so the popup always has a close callback.
				popup_cash.m_delegateClose = 
				delegate() {};
			}
			else
			{
				popup_cash.m_delegateClose = func;
			}

			popup_cash.Show();
		}
	}
	
	/// <summary>
	/// Returns the name of the first direct child with a SkinnedMeshRenderer. Deeper descendants
	/// are not searched, and the result is empty when no child has one.
	/// </summary>
	public static string GetRodMeshName(Transform tm)
	{
		for(int i = 0; i<tm.childCount; i++)
		{
			SkinnedMeshRenderer render = tm.GetChild(i).GetComponent<SkinnedMeshRenderer>();
			if(render == null)
			{
				continue;
			}
			
			return render.name;
		}
		return string.Empty;
	}
	
	public static string GetCategoryName(string strItemID)
	{
		// Prefix matching ignores case. Reels and all other kinds fall under "etc".
		string strPrefix = UnityUtil.SafeSubstring(strItemID, 0, 2).ToUpper();
		if(strPrefix == "RO")		// ROD
		{
			return "rod";
		}
		else if(strPrefix == "LI")	// LINE
		{
			return "line";
		}
		else if(strPrefix == "BA")	// LURE
		{
			return "lure";
		}
		else						// ETC
		{
			return "etc";
		}
	}
	
	/// <summary>
	/// Default gear is never consumed. Rods and reels are consumed only when they have a positive
	/// max duration. All other items are consumed.
	/// </summary>
	public static bool IsConsumable(string strItemID)
	{
		if(DEFAULT_LURE_ID == strItemID)
		{
			return false;
		}
		
		if(DEFAULT_LINE_ID == strItemID)
		{
			return false;
		}
		
		if(DEFAULT_ROD_ID == strItemID)
		{
			return false;
		}

		if(DEFAULT_REEL_ID == strItemID)
		{
			return false;
		}
		
		if(IsRod(strItemID))
		{
			ItemRodData rodData = GameData.GetItemRod(strItemID);
			if(rodData.m_iMaxDuration <= 0)
			{
				return false;
			}
			
			return true;
		}
		else if(IsReel(strItemID))
		{
			ItemReelData reelData = GameData.GetItemReel(strItemID);
			if(reelData.m_iMaxDuration <= 0)
			{
				return false;
			}
			
			return true;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Default gear, rods and reels never stack. All other items do.
	/// </summary>
	public static bool IsOverlap(string strItemID)
	{
		if(DEFAULT_LURE_ID == strItemID)
		{
			return false;
		}
		
		if(DEFAULT_LINE_ID == strItemID)
		{
			return false;
		}
		
		if(DEFAULT_ROD_ID == strItemID)
		{
			return false;
		}
		
		
		if(DEFAULT_REEL_ID == strItemID)
		{
			return false;
		}
		
		if(IsRod(strItemID))
		{
			return false;
		}
		else if(IsReel(strItemID))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	
	
	/// <summary>
	/// Grades 1 to 7 select the D, C, B, A, S, SS and SSS growth gold fields in that order. Any
	/// other grade, and a null fish, gives 0.
	/// </summary>
	public static int GetGrowthGoldPerGrade(int iFishGrade, FishData data )
	{
		int iGrowthGold = 0;
		
		if(data == null)
		{
			return 0;
		}
		
		switch(iFishGrade)
		{
		case 1:
			iGrowthGold = data.m_iGoldPerGrowthD;
			break;
		case 2:
			iGrowthGold = data.m_iGoldPerGrowthC;
			break;
		case 3:
			iGrowthGold = data.m_iGoldPerGrowthB;
			break;
		case 4:
			iGrowthGold = data.m_iGoldPerGrowthA;
			break;
		case 5:
			iGrowthGold = data.m_iGoldPerGrowthS;
			break;
		case 6:
			iGrowthGold = data.m_iGoldPerGrowthSS;
			break;
		case 7:
			iGrowthGold = data.m_iGoldPerGrowthSSS;
			break;
		default:
			iGrowthGold = 0;
			break;
		}
		
		return iGrowthGold;
	}
	
	public static int GetFishGold(int primeGold, int goldPerGrowth, int baseGrowthMinutes, int elapsedMinutes)
	{
		int iOpenedFishGold = 0;
		// Counts whole growth cycles only. For example, prime 100, 5 per growth, 30-minute base
		// and 95 minutes elapsed give 3 cycles, so 115. A base of 0 throws.
		int iFishGoldCycle = elapsedMinutes / baseGrowthMinutes;
		
		iOpenedFishGold = primeGold + goldPerGrowth * iFishGoldCycle;
		
		return iOpenedFishGold;
	}

	public static int GetFishGoldPerSec(int primeGold, int goldPerGrowth, int baseGrowthMinutes, int totalSeconds)
	{
		int iOpenedFishGold = 0;
		int maxSec = baseGrowthMinutes * 60;

		// Counts partial cycles, floored at the end. For example, 100 + floor(5 × 2700 / 1800) =
		// 100 + floor(7.5) = 107.
		float periodDuration = (totalSeconds / (float)maxSec);
		iOpenedFishGold = primeGold + Mathf.FloorToInt(goldPerGrowth * periodDuration);

		return iOpenedFishGold;
	}

	public static JewelleryInvenExtendData GetBuyPearlSlot(int cur_slot_size)
	{
		// Keyed by the current bag size. Null means there is no further extension.
		if(dicJewelleryInvenExtend.ContainsKey(cur_slot_size))
		{
			return dicJewelleryInvenExtend[cur_slot_size];
		}

		if(D.L)
		{
			Debug.LogError("GetBuyPearlSlot: is not exists, cur_slot_size=" + cur_slot_size);
		}
		return null;
	}

	/// <summary>
	/// Keyed by the current bag size. Null means no extension row starts from that size.
	/// </summary>
	public static InvenExtendData GetBuySlot(int cur_slot_size)
	{
		if(dicInvenExtend.ContainsKey(cur_slot_size))
		{
			return dicInvenExtend[cur_slot_size];
		}
		
		if(D.L)
		{
			Debug.LogError("GetBuySlot: is not exists, cur_slot_size=" + cur_slot_size);
		}
		return null;
	}

	public static bool IsJewellery(string strSocketID)
	{
		return dicJewellerys.ContainsKey(strSocketID);
	}
	

	/// <summary>
	/// Null when the pearl id is unknown or it has no row for the requested grade.
	/// </summary>
	public static JewelleryData GetJewelleryInfo(string strSocketID, int iGrade)
	{
		if(!dicJewellerys.ContainsKey(strSocketID))
			return null;
		
		JewelleryDataEx dataex = dicJewellerys[strSocketID];
		if(!dataex.dicJewelleryData.ContainsKey(iGrade))
			return null;
		
		return dataex.dicJewelleryData[iGrade];
	}
	
	/// <summary>
	/// 0 when the grade has no exp row. The progress helpers then treat any exp as full.
	/// </summary>
	public static int GetJewelleryUpgradeNeedSlot(int iGrade)
	{
		if(!dicJewelleryExp.ContainsKey(iGrade))
			return 0;
		return dicJewelleryExp[iGrade].m_iUse_Socketitem;
	}

	public static int GetJewelleryUpgradeExp(int iGrade)
	{
		if(!dicJewelleryExp.ContainsKey(iGrade))
			return 0;
		return dicJewelleryExp[iGrade].m_iJewellery_Exp;
	}
	
	
	public static RandomJewelleryData GetRandomJewelleryData(string strIndex)
	{
		if(!dicRandomJewelleryData.ContainsKey(strIndex))
			return null;
		return dicRandomJewelleryData[strIndex];
	}

	public static List<RandomJewelleryData> GetRandomJewelleryDataList()
	{
		if(dicRandomJewelleryData == null)
			return null;

		return new List<RandomJewelleryData>(dicRandomJewelleryData.Values);
	}
	
	public static JewelleryProbability01Data GetJewelleryProbability01Data(int iIndex)
	{
		if(!dicJewelleryProbability01Data.ContainsKey(iIndex))
			return null;
		return dicJewelleryProbability01Data[iIndex];
	}
	
	public static JewelleryProbability02Data GetJewelleryProbability02Data(int iIndex)
	{
		if(!dicJewelleryProbability02Data.ContainsKey(iIndex))
			return null;
		return dicJewelleryProbability02Data[iIndex];
	}
	
	public static float GetJewelleryExpProgress(int iGrade, int iExp)
	{
		int curExp = GetJewelleryUpgradeExp(iGrade);		// max exp
		
		// A grade with no exp row has a max of 0, so any exp of 0 or more reports full.
		if(iExp >= curExp)
		{
			return 1f;
		}else if(iExp <= 0)
		{
			return 0f;
		}
		
		return iExp / (float)curExp;
	}
	
	/// <summary>
	/// Same bounds as GetJewelleryExpProgress, given as a truncated whole percent. For example, 30
	/// of 120 gives 25.
	/// </summary>
	public static int GetJewelleryExpPercent(int iGrade, int iExp)
	{
		int curExp = GetJewelleryUpgradeExp(iGrade);		// max exp
		
		if(iExp >= curExp)
		{
			return 100;
		}else if(iExp <= 0)
		{
			return 0;
		}
		
		return (int)(iExp / (float)curExp * 100f);
	}
	
	public static bool CheckUpgradePearl(EquipSocketItemInfo info)
	{
		int iRate = GetJewelleryExpPercent(info.m_iGrade, info.m_iExp);
		// A pearl cannot upgrade at grade 5 or above, or while its exp is full.
		if(iRate == 100 || info.m_iGrade >= 5)
		{
			return false;
		}
		
		return true;
	}
	
	public static List<JewelleryOptionValue> ParsingJewelleryOption(string options)
	{
		List<JewelleryOptionValue> ret = new List<JewelleryOptionValue>();
		if(options == null)
		{
			if(D.L)
			{
				Debug.LogError("ParsingJewelleryOption fail: options is null");
			}
			return ret;
		}
		
		// Entries are split on '/' with empty ones removed, then read as a two-character key plus
		// a level.
		string[] arrOptions = options.Split(new string[]{"/"}, StringSplitOptions.RemoveEmptyEntries);			// D_8G/M33W/S12Z/C14H/V2I/
		foreach(string item in arrOptions)
		{
			int nLv = -1;
			string key = UnityUtil.SafeSubstring(item, 0, 2);
			int.TryParse(UnityUtil.SafeSubstring(item, 2, 100), out nLv);
			
			// Levels below 1 are skipped, including unreadable ones that parse as 0. This differs
			// from ParsingRodOption, which keeps level 0.
			if(nLv < 1)
			{
				continue;
			}
			
			// CreateJewelleryOptionValue can return null for an unknown key or level, and that
			// null is still added to the result list.
			JewelleryOptionValue val = CreateJewelleryOptionValue(key, nLv);
			ret.Add(val);
		}
		
		return ret;
	}

	public static float GetJewelleryOptionValue(string key, int up)
	{
		RandomJewelleryData infoRandom = GetRandomJewelleryData(key);
		if(infoRandom == null)
		{
			if(D.L)
			{
				Debug.LogError("Not found in RandomJewelleryData! ( Key = " + key + " )");
			}
			return 0f;
		}
		
		JewelleryProbability01Data infoProb01 = GetJewelleryProbability01Data(up);
		if(infoProb01 == null)
		{
			if(D.L)
			{
				Debug.LogError("Not found in JewelleryProbability01Data! ( Key = " + up + " )");
			}
			return 0f;
		}
		
		// m_iValue selects the column: 1 for damage percent, 2 for percent, 3 for flat damage. Any
		// other value gives 0.
		if(infoRandom.m_iValue == 1)
		{
			return infoProb01.m_fDamagePercent;
		}
		else if(infoRandom.m_iValue == 2)
		{
			return infoProb01.m_fPercent;
		}
		else if(infoRandom.m_iValue == 3)
		{
			return infoProb01.m_fDamage;
		}

		return 0f;
	}
	
	public static JewelleryOptionValue.TYPE_VALUE GetJewelleryOptionValueType(string key, int up)
	{
		RandomJewelleryData infoRandom = GetRandomJewelleryData(key);
		if(infoRandom == null)
		{
			return JewelleryOptionValue.TYPE_VALUE.NONE;
		}
		
		// Only type 3 is a flat value. Every other found key is shown as a percentage.
		if(infoRandom.m_iValue == 3)
		{
			return JewelleryOptionValue.TYPE_VALUE.VALUE;
		}
		else
		{
			return JewelleryOptionValue.TYPE_VALUE.PERCENT;
		}
	}	

	/// <summary>
	/// Unlike GetJewelleryOptionValue, which returns 0, an unknown key, level or value type makes
	/// this return null.
	/// </summary>
	public static JewelleryOptionValue CreateJewelleryOptionValue(string key, int up)
	{
		JewelleryOptionValue ret = new JewelleryOptionValue();
		ret.key = key;
		
		RandomJewelleryData infoRandom = GetRandomJewelleryData(key);
		if(infoRandom == null)
		{
			if(D.L)
			{
				Debug.LogError("Not found in RandomJewelleryData! ( Key = " + key + " )");
			}
			return null;
		}
		
		JewelleryProbability01Data infoProb01 = GetJewelleryProbability01Data(up);
		if(infoProb01 == null)
		{
			if(D.L)
			{
				Debug.LogError("Not found in JewelleryProbability01Data! ( Key = " + up + " )");
			}
			return null;
		}
		
		if(infoRandom.m_iValue == 1)
		{
			ret.val = infoProb01.m_fDamagePercent;
		}
		else if(infoRandom.m_iValue == 2)
		{
			ret.val = infoProb01.m_fPercent;
		}
		else if(infoRandom.m_iValue == 3)
		{
			ret.val = infoProb01.m_fDamage;
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("Invalid RandomJewelleryData: key=" + key + ", value=" + infoRandom.m_iValue);
			}
			
			return null;
		}

		return ret;
	}
	
	/// <summary>
	/// Same word-order rules as LocalizationRodFullName, using the pearl's name and its first
	/// option title, with no upgrade prefix or evolution suffix.
	/// </summary>
	public static string LocalizationJewelleryFullName(EquipSocketItemInfo socketItemInfo)
	{
		if(socketItemInfo == null)
		{
			if(D.L)
			{
				Debug.LogError("Error socketItemInfo == null (LocalizationJewelleryFullName)");
			}
			return string.Empty;
		}

		string pearl_name = Localization.Get(socketItemInfo.m_strItemID);
		string opt_name = LocalizationRodFirstName(socketItemInfo.m_strAttr);
		string str = string.Empty;

		if(OptionInfo.eLanguage == LANGUAGE_OPTION.EN_PR || OptionInfo.eLanguage == LANGUAGE_OPTION.EN_KO)
		{
			str += pearl_name;
			if(opt_name.Length > 0)
			{
				str += " " + opt_name;
			}
		}
		else
		{
			if(opt_name.Length > 0)
			{	
				if(
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ID ||
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_US ||
					OptionInfo.eLanguage == LANGUAGE_OPTION.EN_JP
					
					)
				{
					str += opt_name;
				}
				else
				{
					str += opt_name + " ";
				}
			}
			
			str += pearl_name;
		}
		return str;
	}

	public static string LocalizationJewelleryOptionNameValue(JewelleryOptionValue data)
	{
		if(data == null)
		{
			if(D.L)
			{
				Debug.LogError("Error JewelleryOptionValue = null! (LocalizationJewelleryOptionNameValue)");
			}
			return string.Empty;
		}

		string strName = LocalizationJewelleryOptionName(data);
		string strValue = LocalizationJewelleryOptionValue(data);
		return string.Format("{0} +{1}", strName, strValue);
	}

	public static string LocalizationJewelleryOptionName(JewelleryOptionValue data)
	{
		if(data == null)
		{
			if(D.L)
			{
				Debug.LogError("Error JewelleryOptionValue = null! (LocalizationJewelleryOptionName)");
			}
			return string.Empty;
		}
		return Localization.Get("#S7_OptionNameOnly_" + data.key);
	}

	/// <summary>
	/// Always shown as a percent after GetMakeValue, whatever the option's value type.
	/// </summary>
	public static string LocalizationJewelleryOptionValue(JewelleryOptionValue data)
	{
		if(data == null)
		{
			if(D.L)
			{
				Debug.LogError("Error JewelleryOptionValue = null! (LocalizationJewelleryOptionValue)");
			}
			return string.Empty;
		}

		float value = GetMakeValue(data.val);
		return string.Format("{0:0.##}%", value);
	}
	
	public static float GetMakeValue(float val)
	{
		// Scales a fraction to percent, then subtracts 0.005, so "0.##" formatting tends to round
		// down. For example, 0.12345 becomes 12.345 - 0.005 = 12.34.
		val = (val * 100) - (float)0.005f;
		return val;
	}
	
	public static float GetMakeValue2(float val)
	{
		// Floors to one decimal of percent. For example, 0.1234 gives 12.3.
		return Mathf.Floor(val * 100 * 10) * 0.1f;
	}

	public static EvolutionInfo GetEvolutionInfo(string strItemID)
	{
		Dictionary<string,EvolutionInfo> temp = dicEvolutionInfo;

		// During the evolution event, every lookup uses the second table.
		if(UserInfo.IsEvolutionEvent)
		{
			if(D.L)
			{
				Debug.LogError("GetEvolutionInfo- UserInfo.IsEvolutionEvent: True.");
			}
			temp = dicEvolutionInfo2;
		}

		EvolutionInfo data = null;
		if(temp.ContainsKey(strItemID))
		{
			data = temp[strItemID];
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("There's no EvolutionInfo for ID=" + strItemID);
			}
		}
		return data;
	}

	/// <summary>
	/// Null for an upgrade count with no rate row. GetUpgradeBonusRate reads the result without a
	/// null check, so any count it passes must have a row.
	/// </summary>
	public static EvolutionRate GetEvolutionRate(int iUpgrade)
	{
		
		EvolutionRate data = null;
		if(dicEvolutionRate.ContainsKey(iUpgrade))
		{
			data = dicEvolutionRate[iUpgrade];
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("There's no EvolutionRate for upgrade=" + iUpgrade);
			}
		}
		return data;
	}

	public static int GetUpgradeBonusRate(int iUpgrade, string options)
	{
		if(iUpgrade <= 0)		//+0 인 경우
		{
			return 0;
		}

		// The first option's level counts as special upgrades. The remainder of iUpgrade counts as
		// normal upgrades.
		List<RodOptionValue> noltmallist = ParsingRodOption(options);
		
		int iSpecialUp = 0;
		
		if(noltmallist.Count == 0)
		{
			if(D.L)
			{
				Debug.LogError("GetUpgradeBonusRate() - Error.. No options.");
			}
		}
		else
		{
			// For example, +7 with a first option at level 3 gives 3 special and 4 normal, and
			// adds the two rates from EvolutionRate rows 3 and 4.
			iSpecialUp = noltmallist[0].upgrade;
		}
		
		int iNormalUp = iUpgrade - iSpecialUp;
		if(iNormalUp < 0)
		{
			if(D.L)
			{
				Debug.LogError("GetUpgradeBonusRate() - iNormalUp<0  [iUpgrade:" + iUpgrade + ", iSpecialUp:" + iSpecialUp + "]");
			}
			iNormalUp = 0;
		}
	
		int iBonusRate = 0;
		
		if(iSpecialUp > 0)
		{
			EvolutionRate dataRateSpe = GetEvolutionRate(iSpecialUp);
			iBonusRate += dataRateSpe.m_iSpecialRate;
		}
		
		if(iNormalUp > 0)
		{
			EvolutionRate dataRateNor = GetEvolutionRate(iNormalUp);
			iBonusRate += dataRateNor.m_iNormalRate;
		}
		
		return iBonusRate;
	}


	/// <summary>
	/// 0 when the fail count has no row, so the bonus can drop to 0 past the last listed count.
	/// </summary>
	public static int GetEvolutionFailBonus(int iFailCount)
	{
		int iBonus = 0;
		
		if(dicEvolutionFailBonus.ContainsKey(iFailCount))
		{
			iBonus = dicEvolutionFailBonus[iFailCount].m_iBonusRate;
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("There's no EvolutionFailBonus for failcount=" + iFailCount);
			}
		}
		return iBonus;
	}
	
	public static int GetEvolutionDamage(int iEvoGrade)
	{
		int iDamage = 0;
		
		if(iEvoGrade == 0)
		{
			// 진화 0일 때에는 realdamage 계산을 하지 않습니다.
			return iDamage;
		}
		
		if(dicEvolutionDamage.ContainsKey(iEvoGrade))
		{
			EvolutionDamage damageData = dicEvolutionDamage[iEvoGrade];
			// m_iAddMinus 1 makes the value negative and 2 makes it positive. Any other value
			// gives 0.
			if(damageData.m_iAddMinus == 1)
			{
				iDamage = -damageData.m_iValue;
			}else if(damageData.m_iAddMinus == 2)
			{
				iDamage = damageData.m_iValue;
			}else
			{
				iDamage = 0;
			}
		}
		else
		{
			if(D.L)
			{
				Debug.LogError("There's no EvolutionDamage for evo_grade=" + iEvoGrade);
			}
		}

		return iDamage;
	}
	
	public static int GetEvolutionBonusDamage(int damage, int iEvoGrade)
	{
		if(iEvoGrade == 0)
		{
			return 0;
		}
		
		// The evolution value is in units of 1/10000. For example, damage 1000 and value 500 give
		// a bonus of 50.
		float bonusratio = GetEvolutionDamage(iEvoGrade) / 10000f;
		
		int plusdmg = (int)(damage * bonusratio);
		
		return plusdmg;
	}
	
	public static int GetEvolutionTotalDamage(int damage, int iEvoGrade = 0)
	{
		if(iEvoGrade == 0)
		{
			return damage;
		}
		
		return damage + GetEvolutionBonusDamage(damage, iEvoGrade);
	}
	
	public static int GetEvolutionTotalDamage(string strItemID, int iUpgrade, int iEvoGrade = 0)
	{
		// Upgrade damage is computed from the item's base damage. Items with no rod or reel entry
		// give 0.
		int damage = GetUpgradeDamage(strItemID, iUpgrade);

		if(iEvoGrade == 0)
		{
			return damage;
		}
		
		return GetEvolutionTotalDamage(damage, iEvoGrade);
	}
	
	public static int GetBaseDamage(string strItemID)
	{
		int damage = 0;
		
		if(IsRod(strItemID))
		{
			ItemRodData rodData = GetItemRod(strItemID);
			damage = (int)rodData.m_fDamage;
		}
		else if(IsReel(strItemID))
		{
			ItemReelData reelData = GetItemReel(strItemID);
			damage = (int)reelData.m_fDamage;
		}
		return damage;
	}
	
	/// <summary>
	/// A base damage of 0, which unknown ids also give, returns 0 at once instead of applying
	/// upgrade bonuses.
	/// </summary>
	public static int GetUpgradeDamage(string strItemID, int iUpgrade)
	{
		int damage = 0;
		
		damage = GetBaseDamage(strItemID);
		
		if(damage == 0)
		{
			return 0;
		}
		damage = GetUpgradeDamage(damage, iUpgrade);
		
		return damage;
	}

	public static string ChangeValueString(int value)
	{
		float val = 0.0f;
		string strVal = string.Empty;
		if(value >= 1000000)
		{
			// Rounds up to two decimals. For example, 1234567 gives ceil(123.4567) = 124 →
			// "1.24M", and 1500 gives "1.5K".
			val = Mathf.Ceil(value * 0.0001f) * 0.01f;
			strVal = val + "M";
		}
		else if(value >= 1000)
		{
			val = Mathf.Ceil(value * 0.1f) * 0.01f;
			strVal = val + "K";
		}
		else
		{
			strVal = string.Format("{0:n0}", value);
		}

		return strVal;
	}

	public static string ChangeValueString(long value, int decimalDigit)
	{
		float val = 0.0f;
		string strVal = string.Empty;

		if(value >= 1000000)
		{
			// No rounding up here; the "n" format rounds to decimalDigit places and keeps trailing
			// zeros.
			val = value * 0.0001f * 0.01f;
			// For example, 1234567 with 1 digit gives "1.2M", and 1500 with 2 digits gives
			// "1.50K".
			string format_1 = "{0:n" + decimalDigit + "}M";
			strVal = string.Format("{0}", format_1);
			strVal = string.Format(strVal, val);
		}
		else if(value >= 1000)
		{
			val = value * 0.1f * 0.01f;
			string format_2 = "{0:n" + decimalDigit + "}K";
			strVal = string.Format("{0}", format_2);
			strVal = string.Format(strVal, val);
		}
		else
		{
			strVal = string.Format("{0:n0}", value);
		}
		
		return strVal;
	}

	public static string ChangeValueString2(long value, int decimalDigit)
	{
		float val = 0.0f;
		string strVal = string.Empty;
		// The "#." pattern drops trailing zeros. For example, 1500 with 2 digits gives "1.5K".
		string format_0 = "#.";
		for(int i = 0; i < decimalDigit; i++)
		{
			format_0 += "#";
		}
		if(value >= 1000000)
		{
			val = value * 0.0001f * 0.01f;
			string format_1 = "{0:" + format_0 + "}M";
			strVal = string.Format("{0}", format_1);
			strVal = string.Format(strVal, val);
		}
		else if(value >= 1000)
		{
			val = value * 0.1f * 0.01f;
			string format_2 = "{0:" + format_0 + "}K";
			strVal = string.Format("{0}", format_2);
			strVal = string.Format(strVal, val);
		}
		else
		{
			strVal = string.Format("{0:n0}", value);
		}
		
		return strVal;
	}

	public static GuildUnlockData GetGuildShopUnlockData(int iGuildShopLevel)
	{
		try
		{
			if(dicGuildUnlockData.ContainsKey(iGuildShopLevel))
				return dicGuildUnlockData[iGuildShopLevel];
			else
				return null;
		}
		catch(Exception e)
		{
			if(D.L)
			{
				Debug.LogError("GetGuildShopUnlockData error. req key=" + iGuildShopLevel + ", e.message=" + e.Message);
			}
			return null;
		}
	}
	
	/// <summary>
	/// m_iNeedLevelUpExp of the given guild level. It is 0 when the level is unknown.
	/// </summary>
	static public int GetMaxGuildExp(int level)
	{
		int ret = 0;
		foreach(GuildLevelData data in ListGuildLevel)
		{
			if(data.m_iLevel != level)
			{
				continue;
			}
			
			ret = data.m_iNeedLevelUpExp;
			break;
		}
		
		return ret;
	}

	static public int GetGuildLevelByGuildExp(int exp)
	{
		int level = 1;
		for(int i = 0; i<ListGuildLevel.Count; i++)
		{
			GuildLevelData ld = ListGuildLevel[i];
			// Uses m_iNeedLevelUpExp as each level's threshold and takes the highest level
			// reached. The result is at least 1.
			if(ld.m_iNeedLevelUpExp <= exp)
			{
				level = Math.Max(ld.m_iLevel, level);
			}
		}
		
		return level;
	}

	public static GuildBuffData GetGuildBuffData(int id)
	{
		if(dicGuildBuffData.ContainsKey(id))
		{
			return dicGuildBuffData[id];
		}

		if(D.L)
		{
			Debug.LogError("GetGuildBuffData failed. id=" + id);
		}
		return null;
	}

	/// <summary>
	/// A linear scan by m_strBuffId. The first match wins.
	/// </summary>
	public static GuildBuffSpecialData GetGuildBuffSpecialData(string strID)
	{
		foreach(GuildBuffSpecialData data in  ListGuildBuffSpecial)
		{
			if(data.m_strBuffId == strID)
			{
				return data;
			}
		}

		if(D.L)
		{
			Debug.LogError("No matched GuildBuffSpecialData. id=" + strID);
		}

		return null;
	}
	
	public static int GetGuildMaxMemberCount(int guild_level)
	{
		// Levels below 1 are treated as level 1. An unknown level gives 0 members.
		if(guild_level < 1)
		{
			guild_level = 1;
		}

		foreach(GuildLevelData data in ListGuildLevel)
		{
			if(data.m_iLevel != guild_level)
			{
				continue;
			}

			return data.m_iMaxMember;
		}

		return 0;
	}

	public static bool IsEmblemPartID(string strID)
	{
		return dicEmblemPartData.ContainsKey(strID);
	}

	public static EmblemPartData GetEmblemPartData(string strID)
	{
		if(strID == null)
		{
			if(D.L)
			{
				Debug.LogError("GetEmblemPartData: null");
			}
			return null;
		}

		if(dicEmblemPartData.ContainsKey(strID))
		{
			return dicEmblemPartData[strID];
		}
		return null;
	}

	/// <summary>
	/// Chains GetFishMaxGold and GetGuildPointWithMaxFishGold. An unknown fish gives 0 gold and so
	/// the minimum of 1 point.
	/// </summary>
	public static int GetGuildPointOfFish(string strFishID, int iPrimeGold, int iFishGrade, float fAquaOptionGold = 1f)
	{
		int iReturnPoint = 0;
		int iMaxFishGold = GetFishMaxGold(strFishID, iPrimeGold, iFishGrade, fAquaOptionGold);	// 해당 어신의 골드 산출	(등급, 성체골드(+어항효과), 어신ID 필요)
		
		iReturnPoint = GetGuildPointWithMaxFishGold(iMaxFishGold);
		return iReturnPoint;
	}

	public static int GetGuildPointWithMaxFishGold(int iMaxGold)
	{
		int iReturnPoint = 0;

		// One point per 100 gold, at least 1. For example, 250 gives 2 and 50 gives 1.
		iReturnPoint = iMaxGold / 100;

		if(iReturnPoint <= 0)
		{
			iReturnPoint = 1;
		}

		return iReturnPoint;
	}

	public static int GetFishMaxGold(string strFishID, int iPrimeGold, int iFishGrade, float fAquaOptionGold = 1f)
	{
		int iMaxGold = 0;
		
		FishData fishData = GetFish(strFishID);
		
		if(fishData == null)
		{
			return 0;
		}
		
		int iGoldgrowth = GetGrowthGoldPerGrade(iFishGrade, fishData);		// 등급별 골드량
		// For example, growth gold 5 with factor 1.5 floors 7.5 to 7. With prime 100 and
		// m_iGrowthMax 10 the result is 100 + 70 = 170.
		iGoldgrowth = Mathf.FloorToInt(iGoldgrowth * fAquaOptionGold);
		
		// The max gold is prime gold plus the per-grade growth gold, scaled by the aquarium factor
		// and floored, times the max growth count.
		iMaxGold = iPrimeGold + iGoldgrowth * fishData.m_iGrowthMax;
		return iMaxGold;
	}

	/// <summary>
	/// Null for an unknown league id.
	/// </summary>
	public static LeagueData GetLeagueData(int id)
	{
		if(dicLeagueData.ContainsKey(id))
		{
			return dicLeagueData[id];
		}
		
		return null;
	}

	public static LeagueData GetLeagueDataDefault()
	{
		if(dicLeagueData.ContainsKey(DEFAULT_LEAGUE_ID))
		{
			return dicLeagueData[DEFAULT_LEAGUE_ID];
		}
		
		return null;
	}

	public static LeagueData GetLeagueDataBase(int id)
	{
		LeagueData data = GetLeagueData(id);
		if(data == null)
		{
			return null;
		}
		
		// Returns the first league of the same type whose grade is 1, 4, 7 and so on. Such a row
		// must exist, or the result is null.
		LeagueData data2 = ListLeagueData.Find( delegate(LeagueData obj) { return obj.m_iType == data.m_iType && (obj.m_iGrade % 3) == 1; } );
		
		return data2;
	}

	/// <summary>
	/// A new list of every league with the given type, in list order.
	/// </summary>
	public static List<LeagueData> GetAllLeagueDataByType(int type)
	{
		return ListLeagueData.FindAll( delegate(LeagueData obj) { return obj.m_iType == type; } );
	}


	/// <summary>
	/// Orders lines by ascending priority.
	/// </summary>
	static int SortLineData( ItemLineData x, ItemLineData y )
	{
		if (x.m_iPriority > y.m_iPriority)
		{
			return 1;
		}
		if (x.m_iPriority < y.m_iPriority)
		{
			return -1;
		}

		return 0;
	}

	/// <summary>
	/// Orders buffs by ascending shop order. List.Sort is not stable, so buffs with equal orders
	/// may swap places.
	/// </summary>
	static int SortGuildBuffer( GuildBuffData x, GuildBuffData y )
	{
		return x.m_iShopOrder.CompareTo(y.m_iShopOrder);
	}


	/// <summary>
	/// Adds one pack's rows to the shared tables. Parent tables such as boxes, maps, gachas,
	/// battles and daily mission events are read before the child rows that attach to them. A child
	/// row whose parent is not yet loaded is logged or dropped. Tables filled with Add throw on a
	/// duplicate key, while others skip or overwrite duplicates.
	/// </summary>
	IEnumerator SeperateRead(JSONObject json)
	{
		
		// A null json yields once but still goes on to read it.
		if(json == null)
		{
			yield return null;
		}
		
		JSONObject root = json;
		// The data version comes from each pack, so the last pack read sets it.
		UserInfo.DataVersion = root["version_name"].safeStr;
		if(D.L)
		{
			Debug.Log("SeperateRead: DataVersion=" + UserInfo.DataVersion);
		}
		
		
		foreach(Json.Value v in root.GetList("FishData"))
		{
			FishData d = new FishData(v);
			dicFish.Add(d.m_strID, d);
		}
		
		foreach(Json.Value v in root.GetList("ItemBaitData"))
		{
			var d = new ItemBaitData(v);
			dicItemBait.Add(d.m_strID, d);
			ListItemBait.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("ItemEtcData"))
		{
			var d = new ItemEtcData(v);
			dicItemEtc.Add(d.m_strID, d);
			ListItemEtc.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("ItemBoxData"))
		{
			var d = new ItemBoxData(v);
			// Box contents are attached by the following BoxData loop. Box rows must be read
			// first.
			d.m_listItem = new List<BoxData>();
			dicItemBox.Add(d.m_strID, d);
		}
		
		// A BoxData row whose box is unknown is logged and dropped, so its contents are lost even
		// if the box appears in a later pack.
		foreach(Json.Value v in root.GetList("BoxData"))
		{
			var d = new BoxData(v);
			if(!dicItemBox.ContainsKey(d.m_strID))
			{
				if(D.L)
				{
					Debug.LogError("BoxData fail: not found ItemBox, id=" + d.m_strID);
				}
				continue;
			}
			
			dicItemBox[d.m_strID].m_listItem.Add(d);
		}
		
		// Rods and reels skip a duplicate id with a log instead of throwing, so the first row read
		// for an id stays.
		foreach(Json.Value v in root.GetList("ItemRodData"))
		{
			var d = new ItemRodData(v);
			if(dicItemRod.ContainsKey(d.m_strID))
			{
				if(D.L)
				{
					Debug.LogError("ItemRodData key duplicate: " + d.m_strID);
				}
				
				continue;
			}
			
			dicItemRod.Add(d.m_strID, d);
			ListItemRod.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("ItemReelData"))
		{
			var d = new ItemReelData(v);
			if(dicItemReel.ContainsKey(d.m_strID))
			{
				if(D.L)
				{
					Debug.LogError("ItemReelData key duplicate: " + d.m_strID);
				}
				
				continue;
			}
			
			dicItemReel.Add(d.m_strID, d);
			ListItemReel.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("ItemLineData"))
		{
			var d = new ItemLineData(v);
			dicItemLine.Add(d.m_strID, d);
			ListItemLine.Add(d);
		}
		// Sorted once after all lines of this pack are added.
		ListItemLine.Sort(SortLineData);
		
		
		foreach(Json.Value v in root.GetList("MapData"))
		{
			var d = new MapData(v);
			dicMap.Add(d.m_strID, d);
			// The fish list must exist before MapFishData rows are attached. Maps and fish must be
			// read before MapFishData.
			d.m_fishes = new List<MapFishData>();
			ListMap.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("MapFishData"))
		{
			var d = new MapFishData(v);
			if(dicMap.ContainsKey(d.m_strMapID))
			{
				if(dicFish.ContainsKey(d.m_strFishID))
				{
					d.m_fishData = dicFish[d.m_strFishID];
				}
				else
				{
					if(D.L)
					{
						Debug.LogError("MapFishData: unknown fish_id=" + d.m_strFishID);
					}
				}
				
				dicMap[d.m_strMapID].m_fishes.Add(d);
			}
			else
			{
				if(D.L)
				{
					Debug.LogError("MapFishData: unknown map_id=" + d.m_strMapID);
				}
			}
			
			float new_val = Math.Max(d.m_fFishMaxSize, d.m_fFishMaxSizeNight);
			if(dicFishMaxLen.ContainsKey(d.m_strFishID) == true)
			{
				float old_val = dicFishMaxLen[d.m_strFishID];
				if(old_val != new_val)
				{
					if(D.L)
					{
						Debug.LogError("duplicate fish_id other map, " + d.m_strFishID + ", " + d.m_strMapID);
					}
				}
			}
			// When a fish appears on several maps, the last row read sets its max length. A
			// differing value is only logged.
			dicFishMaxLen[d.m_strFishID] = new_val;
		}
		
		// Level rows are appended in read order with no sort. The index-based level helpers depend
		// on that order.
		foreach(Json.Value v in root.GetList("LevelData"))
		{
			var d = new LevelData(v);
			ListLevel.Add(d);
		}
		
		// Quests are sent by m_iType: types 11 to 13 go to the daily lists, and every other type
		// becomes a main quest and may enter the previous-quest index.
		foreach(Json.Value v in root.GetList("QuestData"))
		{
			var d = new QuestData(v);
			dicQuest.Add(d.m_strID, d);
			ListQuest.Add(d);
			switch(d.m_iType)
			{
			case 11:
				// ArrListDailyQuest is created in SeperateBegin. Without it these adds throw.
				ArrListDailyQuest[0].Add(d);
				break;
			case 12:
				ArrListDailyQuest[1].Add(d);
				break;
			case 13:
				ArrListDailyQuest[2].Add(d);
				break;
			default:
			{
				ListMainQuest.Add(d);
				// A quest pointing to itself is left out of the previous-quest index. Otherwise
				// walking the chain would never end.
				if (d.m_strNextQuestID == d.m_strID)
				{
					if(D.L)
					{
						Debug.LogError("skip, next and prev quest id is same: " + d.m_strID);
					}
					continue;
				}
				// The index is keyed by the next quest's id, so two quests naming the same next
				// quest throw.
				dicQuestPrev.Add(d.m_strNextQuestID, d);
				break;
			}
			}
		}
		
		foreach(Json.Value v in root.GetList("AchievementData"))
		{
			var d = new AchievementData(v);
			// Achievements are keyed by their Google Play id, not by m_strID.
			string strAchievementID = d.m_strGooglePlayID;
			if(dicAchievement.ContainsKey(strAchievementID))
			{
				if(D.L)
				{
					Debug.LogError("Achievement key error! Check your achievement data, id=" + strAchievementID);
				}
				continue;
			}
			dicAchievement.Add(strAchievementID, d);
			ListAchievement.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("GuildAchievementData"))
		{
			var d = new GuildAchievementData(v);
			if(dicGuildAchievement.ContainsKey(d.m_strID))
			{
				if(D.L)
				{
					Debug.LogError("GuildAchievement key error! Check your guild achievement data, id=" + d.m_strID);
				}
				continue;
			}
			dicGuildAchievement.Add(d.m_strID, d);
			ListGuildAchievement.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("SocialFeed"))
		{
			var d = new SocialFeed(v);
			// The indexer lets a later row with the same id replace an earlier one.
			dicSocialFeed[d.m_strID] = d;
			ListSocialFeed.Add(d);
		}
		
		// Written through the indexer, so a later row with the same index replaces an earlier one.
		foreach(Json.Value v in root.GetList("SkillPracticeData"))
		{
			var d = new SkillPracticeData(v);
			dicSkillPractice[d.m_iIndex] = d;
		}	
		
		foreach(Json.Value v in root.GetList("AquariumData"))
		{
			var d = new AquariumData(v);
			dicAquarium.Add(d.m_strID, d);
			ListAquarium.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("AquaFishData"))
		{
			var d = new AquaFishData(v);
			// The center position text is parsed once here, so readers can use m_v3FishCenterPos
			// directly.
			d.m_v3FishCenterPos = MakeVector3(d.m_strFishCenterPos);
			dicAquaFish.Add(d.m_strFishID, d);
		}
		
		foreach(Json.Value v in root.GetList("GachaData"))
		{
			var d = new GachaData(v);
			d.m_listItem = new List<GachaItemData>();
			dicGacha.Add(d.m_strID, d);
		}
		
		// Items whose gacha id is unknown are dropped with no log. The same rule applies to both
		// pearl gacha item lists below.
		foreach(Json.Value v in root.GetList("GachaItemData"))
		{
			var d = new GachaItemData(v);
			if(!dicGacha.ContainsKey(d.m_strGachaID)) continue;
			
			dicGacha[d.m_strGachaID].m_listItem.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("GachaJewelleryData"))
		{
			var d = new GachaJewelleryData(v);
			d.m_listItem = new List<GachaJewelleryItemData>();
			dicGachaJewelleryData.Add(d.m_strID, d);
		}
		
		foreach(Json.Value v in root.GetList("GachaJewelleryItemData"))
		{
			var d = new GachaJewelleryItemData(v);
			if(!dicGachaJewelleryData.ContainsKey(d.m_strGachaID)) continue;
			
			dicGachaJewelleryData[d.m_strGachaID].m_listItem.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("GachaJewelleryData2"))
		{
			var d = new GachaJewelleryData(v);
			d.m_listItem = new List<GachaJewelleryItemData>();
			dicGachaJewelleryData2.Add(d.m_strID, d);
		}
		
		foreach(Json.Value v in root.GetList("GachaJewelleryItemData2"))
		{
			var d = new GachaJewelleryItemData(v);
			if(!dicGachaJewelleryData2.ContainsKey(d.m_strGachaID)) continue;
			
			dicGachaJewelleryData2[d.m_strGachaID].m_listItem.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("FishBookData"))
		{
			var d = new FishBookData(v);
			ListFishBook.Add(d);
			dicFishBook.Add(d.m_strFishBookID, d);
		}
		
		foreach(Json.Value v in root.GetList("RodOptionData"))
		{
			var d = new RodOptionData(v);
			ListRodOption.Add(d);
		}
		
		// Upgrade steps use Add, so a step repeated in this pack or an earlier one throws and
		// stops the load.
		foreach(Json.Value v in root.GetList("UpgradeData"))
		{
			var d = new UpgradeData(v);
			dicUpgrade.Add(d.m_iStep, d);
		}
		
		foreach(Json.Value v in root.GetList("DailyQuestResetData"))
		{
			var d = new DailyQuestResetData(v);
			ListDailyQuestRest.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("BattleData"))
		{
			BattleData d = new BattleData(v);
			// Battles with a display order below 1 are excluded, and so are their rewards.
			if(d.m_iDisplayOrder < 1)
			{
				continue;
			}
			d.m_listReward = new List<BattleRewardData>();
			dicBattle.Add(d.m_strFishID, d);
			ListBattleData.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("BattleRewardData"))
		{
			var d = new BattleRewardData(v);
			if(!dicBattle.ContainsKey(d.m_strFishID)) continue;
			
			dicBattle[d.m_strFishID].m_listReward.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("MissionData"))
		{
			var d = new MissionData(v);
			dicMission.Add(d.m_strID, d);
			ListMissionData.Add(d);
		}
		
		// Keyed by size before the extension. A later row for the same size replaces an earlier
		// one.
		foreach(Json.Value v in root.GetList("InvenExtendData"))
		{
			var d = new InvenExtendData(v);
			dicInvenExtend[d.m_iBeforeBagSize] = d;
		}
		
		foreach(Json.Value v in root.GetList("JewelleryInvenExtendData"))
		{
			var d = new JewelleryInvenExtendData(v);
			dicJewelleryInvenExtend[d.m_iBeforeBagSize] = d;
		}
		
        foreach (Json.Value v in root.GetList("DailyMissionEventData1"))
        {
            var d = new DailyMissionEventData1(v);
            ListDailyMissionData1.Add(d);
            d.m_listEventInfo = new List<DailyMissionEventInfoData1>();
            dicDailyMissionEvent1.Add(d.m_iNO, d);
        }
        
        // Info rows attach to events by m_iNo. Rows for events not yet read are dropped with no
        // log.
        foreach (Json.Value v in root.GetList("DailyMissionEventInfoData1"))
        {
            var d = new DailyMissionEventInfoData1(v);
            if (!dicDailyMissionEvent1.ContainsKey(d.m_iNo)) continue;
            
            dicDailyMissionEvent1[d.m_iNo].m_listEventInfo.Add(d);
        }

        foreach (Json.Value v in root.GetList("DailyMissionEventData2"))
        {
            var d = new DailyMissionEventData2(v);
            ListDailyMissionData2.Add(d);
            d.m_listEventInfo = new List<DailyMissionEventInfoData2>();
            dicDailyMissionEvent2.Add(d.m_iNO, d);
        }

        foreach (Json.Value v in root.GetList("DailyMissionEventInfoData2"))
        {
            var d = new DailyMissionEventInfoData2(v);
            if (!dicDailyMissionEvent2.ContainsKey(d.m_iNo)) continue;

            dicDailyMissionEvent2[d.m_iNo].m_listEventInfo.Add(d);
        }

		foreach(Json.Value v in root.GetList("JewelleryData"))
		{
			var d = new JewelleryData(v);
			// Pearls are grouped by id, with one row per grade. A repeated id and grade pair
			// throws.
			if(dicJewellerys.ContainsKey(d.m_strID))
			{
				dicJewellerys[d.m_strID].dicJewelleryData.Add(d.m_iGrade, d);
			}
			else
			{
				var dataex = new JewelleryDataEx();
				dataex.m_strID = d.m_strID;
				dataex.dicJewelleryData.Add(d.m_iGrade, d);
				dicJewellerys.Add(dataex.m_strID, dataex);
			}
		}

		foreach(Json.Value v in root.GetList("JewelleryExpData"))
		{
			var d = new JewelleryExpData(v);
			// For these tables the first row with a key wins and later duplicates are skipped
			// silently.
			if(dicJewelleryExp.ContainsKey(d.m_iGrade)) continue;
			
			dicJewelleryExp.Add(d.m_iGrade, d);
		}

		foreach(Json.Value v in root.GetList("RandomJewelleryData"))
		{
			var d = new RandomJewelleryData(v);
			if(dicRandomJewelleryData.ContainsKey(d.m_strIndex)) continue;
			
			dicRandomJewelleryData.Add(d.m_strIndex, d);
		}
		
		foreach(Json.Value v in root.GetList("JewelleryProbability01Data"))
		{
			var d = new JewelleryProbability01Data(v);
			if(dicJewelleryProbability01Data.ContainsKey(d.m_iIndex)) continue;
			
			dicJewelleryProbability01Data.Add(d.m_iIndex, d);
		}
		
		foreach(Json.Value v in root.GetList("JewelleryProbability02Data"))
		{
			var d = new JewelleryProbability02Data(v);
			if(dicJewelleryProbability02Data.ContainsKey(d.m_iIndex)) continue;
			
			dicJewelleryProbability02Data.Add(d.m_iIndex, d);
		}
		
		// Keyed by accessory level with Add, so a repeated level throws.
		foreach(Json.Value v in root.GetList("AccessoryData"))
		{
			var d = new AccessoryData(v);
			dicAccessoryData.Add(d.m_iLV, d);
		}
		
		foreach(Json.Value v in root.GetList("ItemAccData"))
		{
			var d = new ItemAccData(v);
			dicItemAccData.Add(d.m_strID, d);
			ListItemAcc.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("ItemMaterialData"))
		{
			var d = new ItemMaterialData(v);
			dicItemMaterialData.Add(d.m_strID, d);
		}
		
		foreach(Json.Value v in root.GetList("DungeonFishData"))
		{
			var d = new DungeonFishData(v);
			dicDungeonFish.Add(d.m_strFishID, d);
		}
		
		foreach(Json.Value v in root.GetList("DungeonTurnData"))
		{
			var d = new DungeonTurnData(v);
			ListDungeonTurnData.Add(d);
		}
		
		// The evolution tables use Add, keyed by item id, upgrade, fail count and grade. Any
		// repeat throws.
		foreach(Json.Value v in root.GetList("EvolutionInfo"))
		{
			var d = new EvolutionInfo(v);
			dicEvolutionInfo.Add(d.m_strItemID, d);
		}
		
		
		foreach(Json.Value v in root.GetList("EvolutionInfo2"))
		{
			var d = new EvolutionInfo(v);
			dicEvolutionInfo2.Add(d.m_strItemID, d);
		}
		
		foreach(Json.Value v in root.GetList("EvolutionRate"))
		{
			var d = new EvolutionRate(v);
			dicEvolutionRate.Add(d.m_iUpgrade, d);
		}
		
		foreach(Json.Value v in root.GetList("EvolutionFail"))
		{
			var d = new EvolutionFail(v);
			dicEvolutionFailBonus.Add(d.m_iFailCount, d);
		}
		
		foreach(Json.Value v in root.GetList("EvolutionDamage"))
		{
			var d = new EvolutionDamage(v);
			dicEvolutionDamage.Add(d.m_iEvoGrade, d);
		}
		
		foreach(Json.Value v in root.GetList("GuildTitleData"))
		{
			var d = new GuildTitleData(v);
			dicGuildTitle.Add(d.m_strID, d);
		}
		
		foreach(Json.Value v in root.GetList("GuildLevelData"))
		{
			var d = new GuildLevelData(v);
			ListGuildLevel.Add(d);
		}
		
		// Buffs are appended here in read order. SeperateEnd sorts ListGuildBuff once, after every
		// pack.
		foreach(Json.Value v in root.GetList("GuildBuffData"))
		{
			var d = new GuildBuffData(v);
			ListGuildBuff.Add(d);
			dicGuildBuffData.Add(d.m_id, d);
		}
		
		
		foreach(Json.Value v in root.GetList("GuildBuffSpecialData"))
		{
			var d = new GuildBuffSpecialData(v);
			ListGuildBuffSpecial.Add(d);
		}
		
		
		// Keyed by item id. A duplicate is logged and skipped, so the first row read wins.
		foreach(Json.Value v in root.GetList("GuildShopData"))
		{
			var d = new GuildShopData(v);
			if(dicGuildShop.ContainsKey(d.m_strItemID))
			{
				if(D.L)
				{
					Debug.LogError("GuildShopData key duplicate: " + d.m_strItemID);
				}
				
				continue;
			}
			
			dicGuildShop.Add(d.m_strItemID, d);
			ListGuildShop.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("GuildUnlockData"))
		{
			var d = new GuildUnlockData(v);
			if(dicGuildUnlockData.ContainsKey(d.m_iShopLevel))
			{
				if(D.L)
				{
					Debug.LogError("GuildUnlockData key duplicate: " + d.m_iShopLevel);
				}
				
				continue;
			}
			
			dicGuildUnlockData.Add(d.m_iShopLevel, d);
			ListGuildUnlockData.Add(d);
			
		}
		
		foreach(Json.Value v in root.GetList("EmblemPartData"))
		{
			var d = new EmblemPartData(v);
			if(dicEmblemPartData.ContainsKey(d.m_strID))
			{
				if(D.L)
				{
					Debug.LogError("EmblemPartData key duplicate: " + d.m_strID);
				}
				
				continue;
			}
			
			dicEmblemPartData.Add(d.m_strID, d);
			ListEmblemPartData.Add(d);
		}
		
		foreach(Json.Value v in root.GetList("LeagueData"))
		{
			var d = new LeagueData(v);
			if(dicLeagueData.ContainsKey(d.m_iID))
			{
				if(D.L)
				{
					Debug.LogError("LeagueData key duplicate: " + d.m_iID);
				}
				
				continue;
			}
			
			dicLeagueData.Add(d.m_iID, d);
			ListLeagueData.Add(d);
		}

        // Store rows are keyed by store type and by in-app id. Duplicates of either are logged and
        // skipped.
        foreach (Json.Value v in root.GetList("PackageStore_mainData"))
        {
            var d = new PackageStore_mainData(v);
            if (dicPackageStore_main.ContainsKey(d.m_iPackageStoreType))
            {
                if (D.L)
                {
                    Debug.LogError("dicPackageStore_main key duplicate: " + d.m_iPackageStoreType);
                }

                continue;
            }

            dicPackageStore_main.Add(d.m_iPackageStoreType, d);
        }

        foreach (Json.Value v in root.GetList("PackageStoreItemData"))
        {
            var d = new PackageStoreItemData(v);
            if (dicPackageStore.ContainsKey(d.m_strInAppID))
            {
                if (D.L)
                {
                    Debug.LogError("PackageStoreItemData key duplicate: " + d.m_strInAppID);
                }

                continue;
            }

            dicPackageStore.Add(d.m_strInAppID, d);
        }
	}
	
	/// <summary>
	/// Empties the tables before the first pack is read, so a reload starts from nothing instead of
	/// adding onto the old rows.
	/// </summary>
	IEnumerator SeperateBegin()
	{
		// Yields once before clearing, so clearing starts on the next frame.
		yield return null;

		// The daily lists are recreated rather than cleared. Index 0 to 2 matches codes 11 to 13.
		ArrListDailyQuest = new List<QuestData>[3];
		for(int i =0; i<ArrListDailyQuest.Length; i++)
		{
			ArrListDailyQuest[i] = new List<QuestData>();
		}
		
		dicFish.Clear();
		dicItemBait.Clear();
		ListItemBait.Clear();
		dicItemEtc.Clear();
		ListItemEtc.Clear();
		dicItemBox.Clear();
		dicItemRod.Clear();
		ListItemRod.Clear();
		dicItemReel.Clear();
		ListItemReel.Clear();
		dicItemLine.Clear();
		ListItemLine.Clear();
		dicMap.Clear();
		ListMap.Clear();
		dicFishMaxLen.Clear();
		ListLevel.Clear();
		dicQuest.Clear();
		dicQuestPrev.Clear();
		ListQuest.Clear();
		dicMapQuestList.Clear();
		dicAchievement.Clear();
		ListAchievement.Clear();
		dicSocialFeed.Clear();
		ListSocialFeed.Clear();
		dicSkillPractice.Clear();
		dicAquarium.Clear();
		ListAquarium.Clear();
		dicAquaFish.Clear();
		dicGacha.Clear();
		dicGachaJewelleryData.Clear();
		dicGachaJewelleryData2.Clear();
		dicFishBook.Clear();
		ListFishBook.Clear();
		ListRodOption.Clear();
		dicUpgrade.Clear();
		ListDailyQuestRest.Clear();
		dicBattle.Clear();
		ListBattleData.Clear();
		dicMission.Clear();
		ListMissionData.Clear();
		ListMainQuest.Clear();
		ListItemAcc.Clear();
		ListDailyMissionData1.Clear();
		ListDailyMissionData2.Clear();
		dicInvenExtend.Clear();
		dicJewelleryInvenExtend.Clear();
        dicDailyMissionEvent1.Clear();
        dicDailyMissionEvent2.Clear();
		dicJewellerys.Clear();
		dicJewelleryExp.Clear();
		dicRandomJewelleryData.Clear();
		dicJewelleryProbability01Data.Clear();
		dicJewelleryProbability02Data.Clear();
		dicAccessoryData.Clear();
		dicItemAccData.Clear();
		dicItemMaterialData.Clear();
		dicDungeonFish.Clear();
		ListDungeonTurnData.Clear();
		dicEvolutionInfo.Clear();
		dicEvolutionInfo2.Clear();
		dicEvolutionRate.Clear();
		dicEvolutionFailBonus.Clear();
		dicEvolutionDamage.Clear();
		dicGuildTitle.Clear();
		ListGuildLevel.Clear();
		dicGuildBuffData.Clear();
		ListGuildBuff.Clear();
		ListGuildBuffSpecial.Clear();
		dicGuildShop.Clear();
		ListGuildShop.Clear();
		dicGuildUnlockData.Clear();
		ListGuildUnlockData.Clear();
		dicEmblemPartData.Clear();
		ListEmblemPartData.Clear();
		dicLeagueData.Clear();
		ListLeagueData.Clear();
		// Cleared along with the raw tables, so IsSupportItem is false for every id until
		// SeperateEnd fills it again.
		dicItemID.Clear();
		dicGuildAchievement.Clear();
		ListGuildAchievement.Clear();
        dicPackageStore_main.Clear();
        dicPackageStore.Clear();
	}
	
	/// <summary>
	/// Builds the indexes that need every pack: the supported item id set, per-quest
	/// post-processing, the per-map quest chains, the emblem update group and the guild buff order.
	/// </summary>
	IEnumerator SeperateEnd()
	{
		if(D.L)
		{
			Debug.Log("dicGuildAchievement=" + dicGuildAchievement.Count);
		}
		
		if(D.L)
		{
			Debug.Log("dicEmblemPartData=" + dicEmblemPartData.Count);
		}
        if (D.L)
        {
            Debug.Log("dicPackageStore_main=" + dicPackageStore_main.Count);
        }
        if (D.L)
        {
            Debug.Log("dicPackageStore=" + dicPackageStore.Count);
        }
		yield return null;
		
		// Only these item tables count as supported ids. Accessories are not included.
		foreach(ItemRodData data in dicItemRod.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemReelData data in dicItemReel.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemLineData data in dicItemLine.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemBaitData data in dicItemBait.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemEtcData data in dicItemEtc.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemBoxData data in dicItemBox.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(JewelleryDataEx data in dicJewellerys.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		foreach(ItemMaterialData data in dicItemMaterialData.Values)
		{
			dicItemID[data.m_strID] = 0;
		}
		
		// Runs after every pack is read, so each quest can refer to data from any pack.
		foreach(QuestData d in ListQuest)
		{
			GameDataLoadSecond.Proc(d);
		}
		
		foreach(QuestData q in ListMainQuest)
		{
			// Each map's chain is built once, from the first main quest seen for that map.
			if(dicMapQuestList.ContainsKey(q.m_strMap))
			{
				continue;
			}
			
			// For example, a chain A to B to C on map M, where C names a quest D on another map,
			// gives [A, B, C] for M.
			List<QuestData> list = new List<QuestData>();
			dicMapQuestList[q.m_strMap] = list;
			QuestData first_q = q;
			QuestData cur_q = q;
			// Walks back through previous quests while they stay on the same map, to find the
			// chain start.
			while((cur_q = GetQuestPrev(cur_q.m_strID)) != null)
			{
				if(cur_q.m_strMap != q.m_strMap)
				{
					break;
				}
				first_q = cur_q;
			}
			list.Add(first_q);
			
			cur_q = first_q;
			// Then walks forward through next quests until one is missing or belongs to another
			// map.
			while(IsQuest(cur_q.m_strNextQuestID))
			{
				cur_q = GetQuest(cur_q.m_strNextQuestID);
				if(q.m_strMap != cur_q.m_strMap)
				{
					break;
				}
				list.Add(cur_q);
			}
		}

		int updateGroup = Int32.MaxValue;
		foreach(EmblemPartData d in ListEmblemPartData)
		{
			if(d.m_iOpenType != (int)PopupEmblemPartListItem.OpenType.Dummy)
			{
				continue;
			}					

			updateGroup = Math.Min(updateGroup, d.m_iUpdateGroup);
		}

		// Takes the lowest update group among emblem-update parts, minus 1. With no such part this
		// is Int32.MaxValue - 1.
		GuildInfo.EmblemUpdateGroup = updateGroup - 1;

		// Sorted in place once per load, after every pack has added its buffs.
		ListGuildBuff.Sort(SortGuildBuffer);

		// Set last, so IsLoad turns true only after every index is built.
		Loaded = true;
	}
}
