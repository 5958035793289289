using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

// Achievements and the fish book, from the README's start through the menu; and the rule the
// first-catch achievement rests on, on the game's own data.
[Collection("engine")]
public class AchievementTests
{
	private static readonly string[] s_start = { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200", "press m_btnMenu", "wait 200" };

	private static string[] Then(params string[] commands)
	{
		string[] all = new string[s_start.Length + commands.Length];
		s_start.CopyTo(all, 0);
		commands.CopyTo(all, s_start.Length);
		return all;
	}

	// The achievements list both of the game data's achievements, none done yet, with their
	// rewards; the second's reward (the cash item) tapped shows its detail with its name; the guild
	// tab without a guild tells so.
	[Fact]
	public void Achievements_ListTwoAndTheGuildTabWithoutAGuildShowsItsNotice()
	{
		string output = HostSession.Play(3000, Then("press m_buttons6", "wait 400", "look", "press m_tmItemParent 2", "wait 200", "look",
			"press m_btnClose", "wait 100", "press UITab_Btn", "wait 100", "look"));
		string list = HostSession.After(output, "pressed m_buttons6");
		Assert.Contains("== scene AchievementScene", list);
		Assert.Contains("text: Catch a fish", list);
		Assert.Contains("text: Equip a special item", list);
		Assert.Contains("text: x100", list);
		Assert.Contains("text: 0 / 1", list);
		Assert.Contains("popup: PopupItemDetailCamera\n  text: Ie_9999_01", HostSession.After(output, "pressed m_tmItemParent 2"));
		string guild = HostSession.After(output, "pressed UITab_Btn");
		Assert.Contains("popup: PopupCamera", guild);
		Assert.Contains("text: Achievement Notice", guild);
	}

	// The fish book shows its main book with the fish count of its books, and entering it shows
	// both sub-books; a fish tapped there opens its info (its habitat).
	[Fact]
	public void FishBook_ShowsTheMainBookAndEntersItsSubBooks()
	{
		string output = HostSession.Play(3000, Then("press m_buttons0", "wait 300", "press m_btnEnter", "wait 300", "look", "press m_btn 3", "wait 300", "look"));
		string book = HostSession.After(output, "pressed m_btnEnter");
		Assert.Contains("text: fb_main", book);
		Assert.Contains("text: [#73EAFF]0[#FFFFFF]/4", book);
		Assert.Contains("text: fb_001", book);
		Assert.Contains("text: fb_002", book);
		string info = HostSession.After(output, "pressed m_btn 3");
		Assert.Contains("popup: PopupFishBookInfoCamera", info);
		Assert.Contains("text: habitat_Fi_0001_01", info);
		Assert.DoesNotContain("is inactive", info);
	}

	// A fish landed (the README's fishing presses), then from the in-game pause: the fish book shows
	// it in its book, and the first-catch achievement is done; its reward taken adds its gold.
	[Fact]
	public void ACaughtFish_ShowsInItsBookAndItsAchievementRewardIsTaken()
	{
		List<string> commands = new List<string> { "wait 900", "press m_btnSkip", "wait 100", "press m_btnYes1", "wait 200",
			"press m_buttonGo", "wait 600", "press Loc01", "wait 100", "press m_buttonParent", "wait 1500", "press CastingBtn", "wait 250" };
		for (int i = 0; i < 14; i++) commands.AddRange(new string[] { "hold ReelSpool", "wait 30", "release ReelSpool", "wait 20" });
		for (int i = 0; i < 6; i++) commands.AddRange(new string[] { "hold ReelSpool", "wait 60", "release ReelSpool", "wait 5" });
		commands.AddRange(new string[] { "press m_btnSell", "wait 300", "press m_btnBack", "wait 100", "press m_buttons7", "wait 300",
			"press m_btnEnter", "wait 300", "look", "escape", "wait 100", "press m_btnBack", "wait 100", "press m_buttons8", "wait 600", "look",
			"press m_tmItemParent", "wait 300", "look" });
		string output = HostSession.Play(9000, commands.ToArray());
		string book = HostSession.After(output, "pressed m_btnEnter");
		Assert.Contains("text: [#73EAFF]1[#FFFFFF]/4", book);
		Assert.Contains("text: Fi_0001_01", book);
		string achievements = HostSession.After(output, "pressed m_buttons8");
		Assert.Contains("text: Caught a fish", achievements);
		string taken = HostSession.After(output, "pressed m_tmItemParent");
		Assert.Contains("gateway: FishingReqEventReward", taken);
		Assert.Equal(Gold(achievements) + 100, Gold(taken));
	}

	// The gold the achievement scene's top bar shows in the first look of the text.
	private static int Gold(string text)
	{
		Match m = Regex.Match(text, "text: Achieve\ntext: ([0-9,]+)");
		Assert.True(m.Success, "no gold shown");
		return int.Parse(m.Groups[1].Value.Replace(",", ""));
	}

	// The game data as the game loads it from the patch server's stand-in.
	private static void LoadGameData()
	{
		string data = null;
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null && data == null; d = d.Parent)
		{
			if (Directory.Exists(Path.Combine(d.FullName, "game", "data"))) data = Path.Combine(d.FullName, "game", "data");
		}
		string gateway = GameServer.Servers.Start(8890, 8891, data);
		string dir = Path.Combine(Application.persistentDataPath, "patch_data");
		Directory.CreateDirectory(dir);
		using (HttpClient http = new HttpClient())
		{
			string url = gateway.Substring(0, gateway.IndexOf("/fs_html/")) + "/patch/nu/";
			string hash = http.GetStringAsync(url + "hash.txt").Result;
			File.WriteAllText(Path.Combine(dir, "hash.txt"), hash);
			foreach (NuPatchInfo info in NuPatchInfo.ParseList(hash))
			{
				File.WriteAllBytes(Path.Combine(dir, info.name), http.GetByteArrayAsync(url + info.name).Result);
			}
		}
		bool done = false;
		GameData.Instance.LoadSeperatedGameData(ok => done = true);
		for (int i = 0; i < 600 && !done; i++)
		{
			EngineLoop.Frame();
			Thread.Sleep(1);
		}
		Assert.True(done, "game data load did not finish");
	}

	// A landing outside the tutorial brings the first-catch achievement to its target: it is new
	// (its reward waiting) until its reward is taken; the other achievement stays at 0.
	[Fact]
	public void FirstCatch_CompletesOnALandingAndIsNewUntilItsRewardIsTaken()
	{
		EngineLoop.Reset();
		LoadGameData();
		Assert.Equal(2, AchievementInfo.GetAchievementListData().Count);
		UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
		AchievementInfo.AddAchievementFromLocal();
		Assert.Equal(0, AchievementInfo.GetAchievementCount("ac_001"));
		Assert.False(AchievementInfo.IsNewUserAchieve());

		TargetFishInfo.m_strFishID = "Fi_0001_01";
		AchievementInfo.UpdateAchievementRarityOver();
		Assert.Equal(1, AchievementInfo.GetAchievementCount("ac_001"));
		Assert.Equal(0, AchievementInfo.GetAchievementCount("ac_002"));
		Assert.True(AchievementInfo.IsNewUserAchieve());

		FishingKeyValue taken = new FishingKeyValue();
		taken.m_strID = "ac_001";
		UserInfo.Data.m_listAchievementComplete.Add(taken);
		Assert.False(AchievementInfo.IsNewUserAchieve());
	}
}
