/*
 * Static router for moving between scenes. Most Go methods first unload unused pooled assets, pop
 * all popups and stop effects. They then record the new name with ChangeSceneName and call
 * LoadScene, which refreshes the quest list before asking Unity to switch. Some transitions wait
 * for a font preload or a server response and do the switch inside that callback. A one-entry
 * parameter dictionary lets a caller hand a value to the next scene. Escape sends the back action
 * to whichever scene singleton is currently alive.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class UnityScene
{
	public const string First		= "FirstScene";
	public const string Main		= "MainTitleScene";
	public const string World		= "WorldMapScene";
	public const string InGame		= "InGameScene";
	public const string InGameSkill = "InGameSkillScene";
	public const string Option		= "OptionScene";
	public const string Aquarium	= "iQuariumV2Scene";
	public const string Gacha		= "GachaV2Scene";
	public const string MailBox		= "MailBoxScene";
	public const string Achievement	= "AchievementScene";
	public const string Credit		= "CreditScene";
	public const string Battle		= "FishingBattleScene";

	/// <summary>
	/// Holds at most one pending key/value for the next scene; SetParams writes it and GetParam
	/// consumes it.
	/// </summary>
	static Dictionary<string, string> param;

	static void SetParams(string key, string value)
	{
		if (param == null)
		{
			param = new Dictionary<string, string>();
		}
		// Clearing first keeps a single entry and stops Add from throwing when the same key is set
		// twice.
		param.Clear();
		param.Add(key, value);
	}

	public static string GetParam(string key)
	{
		var ret = string.Empty;
		if (param != null && param.ContainsKey(key)) {
			ret = param [key];
		}
		// Any read empties the dictionary, even a read for a different key, so a pending value
		// survives only one GetParam call; a missing key yields an empty string.
		if (param != null) {
			param.Clear();
		}
		return ret;
	}

	// 현재 Scene 이름.
	private static string currentSceneName = First;
	// 이전 Scene 이름.
	private static string lastSceneName = string.Empty;
	
	/// <summary>
	/// This reads Unity's active scene, not the currentSceneName field, so it still reports the old
	/// scene until a requested load has finished.
	/// </summary>
	public static string CurrentSceneName
	{
		get { return SceneManager.GetActiveScene().name; }
	}
	
	public static string LastSceneName
	{
		get { return UnityScene.lastSceneName; }
	}

	/// <summary>
	/// Called just before LoadScene so that LastSceneName reports the scene being left; the field
	/// starts as First.
	/// </summary>
	public static void ChangeSceneName(string scene)
	{
		UnityScene.lastSceneName = UnityScene.currentSceneName;
		UnityScene.currentSceneName = scene;
	}

	/// <summary>
	/// Every transition in this class passes through here, so the in-progress quest list is updated
	/// before the scene is left.
	/// </summary>
	static void LoadScene(string strSceneName) {
		QuestInfo.Instance.UpdateDoingQuestList ();

		SceneManager.LoadScene(strSceneName);
	}

	public static void GoFirst() {
		
		BCryption2.Clear();
		// Restores normal time, since the first scene can be entered from a slowed or paused
		// state.
		Time.timeScale = 1.0f;
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();
		
		UserInfo.IsMovingToFirstScene = true;
		
		PluginManager.Instance.ShowLoading();
		
		ChangeSceneName(First);
		
		LoadScene (First);
	}
	
	public static void GoMain() {
		BCryption2.Clear();
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading ();
		// The scene name is recorded and the scene loaded only after the title fonts have finished
		// preloading.
		DynamicFontLoader.PreloadMainTitle(delegate() {
			ChangeSceneName(Main);
			LoadScene (Main);
		});
	}
	
	public static void GoWorld() {
		//World Page 0이면 서식지모드 , 포인트상점을 통한 월드맵 진입
		//World Page 1이면 일반모드
		if (IsInGameSkill) 
		{
			WorldMapData.nSelMapPage = 0;
		} 
		else if (!IsInGame) 
		{
			SelectWorldMapPage ();
		} else if (InGameInfo.IsTeamworkMode) {
			SelectWorldMapPage();
		}
		
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading ();
		DynamicFontLoader.PreloadWorldMap(delegate() {
			ChangeSceneName(World);
			
			FishingReqWorldMapEnter req = new FishingReqWorldMapEnter();
			req.m_bReqLevelUpReward = true;
			// The level-up reward is requested only when no level-up event info is pending and the
			// reward is not already complete.
			if (UserInfo.ListLevelUpEventInfo.Count > 0) {
				req.m_bReqLevelUpReward = false;
			}
			else if (UserInfo.CompleteLevelUpReward) {
				req.m_bReqLevelUpReward = false;
			}
			
			if (GuildInfo.IsJoined()) {
				req.m_bReqGuildBattleUpdate = true;
			}
			else {
				req.m_bReqGuildBattleUpdate = false;
			}
			
			req.m_bReqGuildBattleResult = true;
			
			string newFreePassLastMapId = string.Empty;
			// The assignment inside the condition stores the lookup result in
			// m_bReqNewMapByFishBook; the map id is attached only when it is true.
			if (req.m_bReqNewMapByFishBook = MapInfo.GetObtainableTicketInfo(out newFreePassLastMapId)) {
				req.m_strGradeALastMapId = newFreePassLastMapId;
			}
			
			PluginManager.Instance.ShowLoading();
			
			UIManager.instance.LockInput();
			
			PhpManager.Instance.SendRequest(req, delegate(FishingResWorldMapEnter res) {
				PluginManager.Instance.HideLoading();
				
				UIManager.instance.UnlockInput();
				
				if (res.IsReturnFail) {
					// On failure the error popup is shown, and the world map still loads once the
					// popup's callback runs.
					PopupCamera.ShowProtocolErrorMsg(res, delegate() {
						LoadScene (World);
					});
					return;
				}
				
				LoadScene (World);
				
			});
		});
	}

	/// <summary>
	/// Returns the zero-based page whose "M_" piece appears in the id. For example, "M_0002"
	/// matches at i = 1 and returns 1. No match, including an empty id, returns 0.
	/// </summary>
	public static int GetWorldMapPage(string strMapId)
	{
		int ret = 0;
		for (int i = 0; i < WorldMapData.nMapPageMax; ++i) {
			string strMapIdPiece = string.Format("M_{0:D4}", i+1);
			if (strMapId.Contains(strMapIdPiece))
			{
				ret = i;
				break;
			}
		}
		return ret;
	}

	public static void SelectWorldMapPage()
	{
		// 레벨제한상 접근 가능한 해외맵까지 보여주기 
		string strMapId = string.Empty;
		int nLevelRequired = 0;
		for (int i = 0; i < GameData.ListMap.Count; ++i) {
			var map = GameData.ListMap[i];

			// 해외맵 제외
			if (MapInfo.GetLocIdx(map.m_strID) != 1)
				continue;

			// Equal levels pass this check, so among maps with the same requirement the later one
			// in the list wins. With requirements 1, 5 and 10 and a user at level 7, the map
			// requiring 5 is kept.
			if (map.m_iRequiresLevel < nLevelRequired)
				continue;

			// 접근가능한 맵이라면 담는다. 
			if (UserInfo.Data.m_iLevel >= map.m_iRequiresLevel) {
				strMapId = map.m_strID;
				nLevelRequired = map.m_iRequiresLevel;
			}
		}

		// page동기화
		WorldMapData.nSelMapPage = GetWorldMapPage (strMapId);
	}

	public static void GoGame()
	{
		BCryption2.Clear();
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		DynamicFontLoader.PreloadInGame(delegate() {
			ChangeSceneName(InGame);
			LoadScene (InGame);
			// Collection runs right after the load request, once the previous scene's objects have
			// been released by the cleanup above.
			GC.Collect ();
		});
	}
	
	public static void GoSkillPractice()
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		// Must run before ChangeSceneName overwrites currentSceneName, so the skill scene knows
		// which scene to return to.
		SkillInfo.SetEscapeScene(currentSceneName);
		
		ChangeSceneName(InGameSkill);

		LoadScene(InGameSkill);
	}

	public static void GoBattle()
	{
		// Guests skip the server request, the cleanup and ChangeSceneName, so the recorded scene
		// names are not updated for them.
		if (Hub2Manager.Instance.IsGuest) {
			LoadScene(Battle);
			return;
		}
		
		PluginManager.Instance.ShowLoading();
		FishingReqBattleGet req = new FishingReqBattleGet ();

		UIManager.SafeLockInput();

		PhpManager.Instance.SendRequest (req, delegate(FishingResBattleGet res) {
			PluginManager.Instance.HideLoading();
			
			UIManager.SafeUnlockInput();
			
			// Briefly blocks input after the response, before the scene switch or the error popup.
			PluginManager.LockInputTimer(0.5f);
			
			if (res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// Cleanup happens only after a successful response, so a failed request leaves the
			// current scene untouched.
			ObjectPool.UnloadUnusedAssets ();
			PopupCameraManager.PopAll();
			EffectManager.StopAllEffect();

			// 배틀_상수값으로 대체 
			ChangeSceneName(Battle);
			LoadScene(Battle);
		});
	}

	public static void GoOption()
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading();
		ChangeSceneName(Option);
		
		LoadScene(Option);
	}
	
	public static void GoAchievement()
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading();
		// The name is recorded before the guild update is sent; the scene loads only when the
		// response arrives.
		ChangeSceneName(Achievement);

		
		// 길드진입상태에 대한 SceneUpdate 요청
		
		if(GuildInfo.IsJoined()) {
			
			UIManager.SafeLockInput();
			PluginManager.Instance.ShowLoading();
			FishingReqGuildUpdate req = new FishingReqGuildUpdate ();
			PhpManager.Instance.SendRequest(req, delegate(FishingResGuildUpdate res) {
				
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading();
				LoadScene (Achievement);
			});
			
		}else {
			
			LoadScene (Achievement);
		}
		
	}

	public static void GoAquarium() 
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading();
		ChangeSceneName(Aquarium);
		
		LoadScene (Aquarium);
	}
	
	public static void GoGacha()
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		PluginManager.Instance.ShowLoading();
		ChangeSceneName(Gacha);
		
		LoadScene (Gacha);
	}
	
	/// <summary>
	/// 실버박스 1개짜리 무료 변신 이벤트 바로가기
	/// </summary>
	public static void GoGachaWithSilverBox()
	{
		GoGacha();

		// This is set after GoGacha returns and still reaches the gacha scene, because Unity's
		// SceneManager.LoadScene finishes on a later frame, where it can be read with GetParam.
		SetParams ("SilverBox", "true");
	}
	
	//메일함 요청은 전글로벌 체크
	public static void GoMailBox()
	{
		// Mail is fetched before leaving, so a failed request keeps the user in the current scene
		// with an error popup.
		PhpManager.SendReqGetMail2(delegate(FishingResGetMail2 res) {
			if(res.IsReturnFail) {
				PopupCamera.ShowProtocolErrorMsg (res);
				return;
			}

			ObjectPool.UnloadUnusedAssets ();
			PopupCameraManager.PopAll();
			EffectManager.StopAllEffect();
			PluginManager.Instance.ShowLoading();
			ChangeSceneName(MailBox);
			LoadScene (MailBox);
		});
	}
	
	public static void GoCredit()
	{
		ObjectPool.UnloadUnusedAssets ();
		PopupCameraManager.PopAll();
		EffectManager.StopAllEffect();

		ChangeSceneName(Credit);
		LoadScene (Credit);
	}
	
	/// <summary>
	/// Escape 키처리 / 해당 씬에 따른 Escape처리
	/// </summary>
	public static void Escape()
	{
		// The first live scene singleton in this order receives the escape, so the order decides
		// which one wins if two are alive at once.
		if (IsInAqua) {
			iQuariumSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInGacha) {
			GachaSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInGame) {
			InGameSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInGameSkill) {
			SkillSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInMainTitle) {
			MainTitleScene.Instance.OnSceneEscape();
			return;
		}
		if (IsInWorldMap) {
			WorldMapSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInOption) {
			OptionSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInMailBox) {
			MailBoxSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInCredit) {
			CreditUIObject.Instance.OnSceneEscape();
			return;
		}
		if (IsInFirst) {
			FirstScene.Instance.OnSceneEscape();
			return;
		}
		if (IsInAchieve) {
			AchievementSceneManager.Instance.OnSceneEscape();
			return;
		}
		if (IsInBattle) {
			return;
		}
	}

	/// <summary>
	/// Scene detection depends on each scene's singleton Instance being non-null; IsInOption checks
	/// the option popup camera rather than a scene manager.
	/// </summary>
	public static bool IsInGame {
		get { return InGameSceneManager.Instance != null; }
	}
	public static bool IsInGameSkill {
		get { return SkillSceneManager.Instance != null; }
	}
	public static bool IsInWorldMap {
		get { return WorldMapSceneManager.Instance != null; }
	}	
	public static bool IsInMainTitle {
		get { return MainTitleScene.Instance != null; }
	}	
	public static bool IsInGacha {
		get { return GachaSceneManager.Instance != null; }
	}	
	public static bool IsInAqua {
		get { return iQuariumSceneManager.Instance != null; }
	}	
	public static bool IsInOption {
		get { return PopupOptionV2Camera.Instance != null; }
	}	
	public static bool IsInMailBox {
		get { return MailBoxSceneManager.Instance != null; }
	}
	public static bool IsInCredit {
		get { return CreditUIObject.Instance != null; }
	}
	public static bool IsInFirst {
		get { return FirstScene.Instance != null; }
 	}
	public static bool IsInAchieve {
		get { return AchievementSceneManager.Instance != null; } 
	}
	public static bool IsInBattle {
		get {
			return false;
		}
	}
}
