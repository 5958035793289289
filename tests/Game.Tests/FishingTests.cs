using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The fishing scene: set up as the game has it before the scene (the game data loaded from
// the shipped data, the user logged in), loaded as the world map loads it, and driven by the input
// its code reads; its fishing state machine steps from casting through hooking and fighting to landing.
[Collection("engine")]
public class FishingTests
{
	private static string s_gateway;
	private readonly ITestOutputHelper m_out;

	public FishingTests(ITestOutputHelper output)
	{
		m_out = output;
	}

	// game/data, found above the test's own folder.
	private static string DataFolder()
	{
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
		{
			string data = Path.Combine(d.FullName, "game", "data");
			if (Directory.Exists(data)) return data;
		}
		throw new DirectoryNotFoundException("game/data");
	}

	// Runs frames until done() holds; false when max frames passed first. The web answers come in
	// real time, so the frames keep near it.
	private static bool RunUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max; i++)
		{
			if (done()) return true;
			EngineLoop.Frame();
			Thread.Sleep(1);
		}
		return done();
	}

	// The servers' stand-ins on this machine, and the game pointed at them (as the host does).
	private static void StartServers()
	{
		if (s_gateway == null) s_gateway = GameServer.Servers.Start(8790, 8791, DataFolder());
		Environment.SetEnvironmentVariable("GAME_GATEWAY_URL", s_gateway);
	}

	// The patch step: the asset bundles and the data packs the patch server hands out (in the
	// first data's version, for the device's platform), with their lists, stored where the game
	// reads them.
	private static void FetchPatch()
	{
		string base_url = s_gateway.Substring(0, s_gateway.IndexOf("/fs_html/")) + "/patch/";
		Fetch(base_url + "1/android/", Path.Combine(Application.persistentDataPath, "patch50"));
		Fetch(base_url + "nu/", Path.Combine(Application.persistentDataPath, "patch_data"));
	}

	private static void Fetch(string url, string dir)
	{
		Directory.CreateDirectory(dir);
		using (HttpClient http = new HttpClient())
		{
			string hash = http.GetStringAsync(url + "hash.txt").Result;
			File.WriteAllText(Path.Combine(dir, "hash.txt"), hash);
			foreach (NuPatchInfo info in NuPatchInfo.ParseList(hash))
			{
				File.WriteAllBytes(Path.Combine(dir, info.name), http.GetByteArrayAsync(url + info.name).Result);
			}
		}
	}

	[Fact]
	public void FishingStateMachine_StepsFromCastingThroughHookingAndFightingToLanding()
	{
		EngineLoop.Reset();
		StartServers();
		// The fishing scene and what it holds besides its root that the code finds by name or by the
		// scripts' own Awake.
		EngineLoop.RegisterScene(UnityScene.InGame, typeof(InGameSceneManager), "AchieveMessage", typeof(InGameEquipUI3), typeof(TopbarV2UI),
			"FishingInfoObject/InfoFrame", "FishingInfoObject/InfoFrame_Big");

		// The game data, read by the game's own loader.
		FetchPatch();
		bool loaded = false;
		bool load_done = false;
		GameData.Instance.LoadSeperatedGameData(ok => { loaded = ok; load_done = true; });
		Assert.True(RunUntil(() => load_done, 600), "game data load did not finish");
		Assert.True(loaded, "game data load failed");

		// The login, answered by the gateway and taken in by the game's own handling.
		// (PhpManager is internal to the game's assembly, so its public members are reached by name.)
		FishingResLogin login = null;
		Type php = typeof(FishingReqLogin).Assembly.GetType("PhpManager");
		object manager = php.GetProperty("Instance").GetValue(null);
		php.GetMethod("SendRequest", new Type[] { typeof(FishingReqLogin), typeof(FishingReqLogin.ResFunc) })
			.Invoke(manager, new object[] { new FishingReqLogin(), new FishingReqLogin.ResFunc(res => login = res) });
		Assert.True(RunUntil(() => login != null, 3000), "no login answer");
		Assert.False(login.IsReturnFail, "login failed: " + login.m_iReturnCode);
		FishingResSyncLive live = null;
		php.GetMethod("SendRequest", new Type[] { typeof(FishingReqSyncLive), typeof(FishingReqSyncLive.ResFunc) })
			.Invoke(manager, new object[] { new FishingReqSyncLive(), new FishingReqSyncLive.ResFunc(res => live = res) });
		Assert.True(RunUntil(() => live != null, 3000), "no live service answer");
		Assert.False(live.IsReturnFail, "live service sync failed: " + live.m_iReturnCode);

		// A user who has been through the in-game tutorial (as its last page records it), and the
		// tutorial step login works out from that record.
		UserInfo.Instance.SaveInGameTutorial(UserInfo.InGameTutorialV2.InGameTutorialEnd);
		UserInfo.eCurrInGameTutorial = UserInfo.Instance.GetInGameTutorial();

		// The map, as the world map picks it, and the scene change it makes.
		MapInfo.m_strMapID = FishDefData.DefaultMapID;
		UnityScene.GoGame();
		Assert.True(RunUntil(() => InGameSceneManager.Instance != null, 600), "the fishing scene did not load");

		InGameProc proc = Singleton<InGameProc>.Instance;
		Assert.True(RunUntil(() => proc.IsLoadComplete && proc.m_eFishingState == FISHING_STATE.Ready, 6000),
			"loading stalled at " + proc.m_eLoadingState + ", state " + proc.m_eFishingState);

		// The player turns on casting by tilting the device (the option the options popup sets).
		OptionInfo.ChangeDeviceAccel(true);

		List<FISHING_STATE> seen = new List<FISHING_STATE>();
		seen.Add(proc.m_eFishingState);
		bool reeling = false;
		for (int frame = 0; frame < 60 * 180 && !seen.Contains(FISHING_STATE.Landing); frame++)
		{
			FISHING_STATE state = proc.m_eFishingState;
			// Ready: a flick of the device upwards casts; then the device is held still.
			EngineLoop.SetAcceleration(state == FISHING_STATE.Ready && frame % 30 < 15 ? new Vector3(0f, 1f, 0f) : Vector3.zero);
			// Fighting: the player holds the reel's spool down (as the toolkit reports a press not yet
			// released) while the tension gauge allows, lets go when it runs high, and touches again
			// after a missed attack; while the fish runs with the line (braking) it is let go.
			bool fight = state == FISHING_STATE.Fighting
				&& (reeling ? EquipInfo.m_fCurrTensionRatio < 0.8f && FightingAbilityProcData.IsNormalAttackHit : EquipInfo.m_fCurrTensionRatio < 0.5f);
			GameObject spool = GameObject.Find("ReelSpool");
			if (spool != null && fight != reeling)
			{
				POINTER_INFO ptr = new POINTER_INFO();
				ptr.evt = fight ? POINTER_INFO.INPUT_EVENT.PRESS : POINTER_INFO.INPUT_EVENT.RELEASE;
				ptr.targetObj = spool.GetComponent<UIButton>();
				spool.GetComponent<UIButton>().OnInput(ptr);
				reeling = fight;
			}
			EngineLoop.Frame();
			Thread.Sleep(1);
			// A state entered and left within one frame is still on record as the one left.
			if (proc.m_eFishingState != seen[seen.Count - 1])
			{
				if (proc.m_ePrevFishingState != seen[seen.Count - 1]) seen.Add(proc.m_ePrevFishingState);
				seen.Add(proc.m_eFishingState);
			}
		}
		m_out.WriteLine(string.Join(" ", seen));
		m_out.WriteLine("fish at " + TargetFishInfo.m_fVirtualDist + ", hp " + TargetFishInfo.m_fCurrHP + "/" + TargetFishInfo.m_fHP + ", tension " + EquipInfo.m_fCurrTensionRatio);
		Assert.Equal(new FISHING_STATE[] { FISHING_STATE.Ready, FISHING_STATE.Casting, FISHING_STATE.Waiting, FISHING_STATE.Loading,
			FISHING_STATE.Hooking, FISHING_STATE.Braking, FISHING_STATE.Fighting, FISHING_STATE.Landing }, seen.ToArray());
	}

	// Each start's login loads the game data, and a sign-in starts the game again: loaded a second
	// time, the data holds each row once (the weekly missions, the daily mission's days, the battles,
	// the accessories).
	[Fact]
	public void GameData_LoadedASecondTime_HoldsEachRowOnce()
	{
		EngineLoop.Reset();
		StartServers();
		FetchPatch();
		int[] counts = null;
		for (int load = 0; load < 2; load++)
		{
			bool done = false;
			GameData.Instance.LoadSeperatedGameData(ok => done = true);
			Assert.True(RunUntil(() => done, 600), "game data load did not finish");
			int[] now = { GameData.ListMissionData.Count, GameData.ListDailyMissionData1.Count, GameData.ListBattleData.Count,
				GameData.ListItemAcc.Count, GameData.GetMainQuestList().Count };
			if (counts == null) counts = now;
			Assert.Equal(counts, now);
		}
		Assert.Single(GameData.ListBattleData);
	}

	// The battles' fish list, a row a map with room for four battles: the data's one battle (closed)
	// gives the first map's row, which hides.
	[Fact]
	public void BattleFishRow_OfAMapWithOneBattle_IsBuiltAndHides()
	{
		Fresh.Engine();
		JSONObject root = new JSONObject(File.ReadAllText(Path.Combine(DataFolder(), "nu", "data.json")));
		GameData.ListBattleData.Clear();
		foreach (JSONObject row in root["BattleData"].list) GameData.ListBattleData.Add(new BattleData(new Json.Value(row)));
		FishingBattleSelectListItem item = new GameObject("row").AddComponent<FishingBattleSelectListItem>();
		item.m_objLvText = new GameObject("lv");

		item.Init(0, 0);

		Assert.False(item.gameObject.activeSelf);
		Assert.False(item.m_objLvText.activeSelf);
	}

	// The sale the fishing scene offers, closed by the back key before its item's icon has come: it leaves
	// the screen and tells its owner, whose fishing goes on.
	[Fact]
	public void HookingSale_ClosedBeforeItsIconCameLeavesTheScreen()
	{
		Fresh.Engine();
		PopupHookingCamera popup = PopupHookingCamera.Instantiate();
		bool hidden = false;
		popup.m_delegateHide = p => hidden = true;
		popup.m_delegateCommand = (p, gold, cash) => { };
		popup.m_strItemId = "etc_001";
		popup.ShowNow();
		Assert.Equal(1, PopupCameraManager.StackSize);

		PopupCameraManager.Escape();
		for (int i = 0; i < 5; ++i) EngineLoop.Frame();
		Assert.Equal(0, PopupCameraManager.StackSize);
		Assert.True(hidden);
		Fresh.Engine();
	}
}
