/*
 * Gates one-time tutorial dialogs, arrows and popups for named fish, and sends the named fish
 * reward and result requests. The tutorial gates run through Check, which passes only when the
 * user level reaches the required level of the NAMED_MIN_LOC map and none of the given flags is
 * yet in UserInfo's first-enter list. Most Show methods append their own flag before opening a
 * dialog, so each shows once; the boost shop, world map and help arrow steps instead record only
 * their server key, once the server answers. UpdateFirstEnter pre-marks several flags for users
 * who already caught a named fish, and ShowRewardPopup caches reward lists in NamedReward.
 */
using UnityEngine;
using System.Collections.Generic;

public class NamedHelper
{
	/// <summary>
	/// Map whose required level is the minimum level for every tutorial gate here; both Check and
	/// UpdateFirstEnter read it.
	/// </summary>
	public const string						NAMED_MIN_LOC	= "M_0003_01";
	public const string						NAMED_COLLECTION_ID = "Co_5001_00";
	public const float						NAMED_LANDING_FAIL_TIME = 4f;	// 전투 시간 초과(실패) 시, 연출형 착지 시간!! fish.LandingTime과 달리 고유하다! 중앙값의 공식임.
	
	private const string LV_UP_TRIAL					= "NamedLvUpTrial";
	private const string LV_UP_TRIAL_DESC			= "#NamedLvUpTrialDesc";
	private const string LURE_SHOP					= "NamedLureShop";
	private const string LURE_SHOP_DESC				= "#NamedLureShopDesc";
	private const string BOOST_SHOP					= "NamedBoostShop";
	private const string BOOST_SHOP_DESC			= "#NamedBoostShopDesc";
	/// <summary>
	/// Server event IDs such as this one are also stored as first-enter flags, appended in the
	/// server response callback, so their gates close only once the server has answered.
	/// </summary>
	private const string BOOST_SHOP_SERVER_KEY	= "EV_TUT_NAMED_3";
	private const string REWARD_FIRST_SHOW			= "NamedRewardFirstShow";
	private const string FIGHT_FAIL					= "NamedFightFail";
	private const string FIGHT_FAIL_DESC			= "#NamedFightFailDesc";
	private const string COLLECTION					= "NamedCollection";
	private const string COLLECTION_DESC			= "#NamedCollectionDesc";
	private const string COLLECTION_DETAIL			= "NamedCollectionDetail";
	private const string COLLECTION_DETAIL_DESC		= "#NamedCollectionDetailDesc";
	private const string WORLDMAP					= "NamedWorldMap";
	private const string WORLDMAP_DESC				= "#NamedWorldMapDesc";
	private const string WORLDMAP_SERVER_KEY		= "EV_TUT_NAMED_1";
	private const string POPUP_DROP_TITLE			= "#NamedPopupDrop_Title";		// 획득한 아이템
	private const string LANDING_FAIL_MSG			= "#NamedLandingFail_NPCMSG_{0:00}";	// {0:00} - 01, 02, 03
	private const string HELP_TEXT_ARROW			= "NamedHelpArrow";
	private const string HELP_TEXT_STR				= "#NamedHelpText";
	private const string HELP_TEXT_ARROW_SERVER_KEY = "EV_TUT_NAMED_2";

	// ===================================
	private static PopupNpcDialogCamera.DelegateClose s_delClose;
	
	public static void Reset() {
		
	}
	
	// ==================
	// 최근접(근접) 유저대상 별도 처리
	public static void UpdateFirstEnter() {
		// Below the required level nothing is marked here, and Check fails as well, so no dialog
		// shows either.
		MapData m = GameData.GetMap(NAMED_MIN_LOC);
		bool bLv = UserInfo.Data.m_iLevel >= m.m_iRequiresLevel;
		
		if(!bLv)
			return;
		
		// 제한: m_listRecord에서 Named Fish가 하나라도 있는지 체크
		bool bEnter = false;
		// A single named fish anywhere in the catch record is enough; the loop stops at the first
		// one found.
		foreach (FishingRecord r in UserInfo.Data.m_listRecord) {
			if (!GameData.IsNamedFish(r.m_strFishID))
				continue;
			
			bEnter = true;
			break;
		}
		
		if(bEnter) {
			// m_listStringFirstEnter.Contains => true => 이미 체크함, 기록에 추가하지 마시오.
			UserInfo.Instance.AppendFirstEnter(LV_UP_TRIAL);
			UserInfo.Instance.AppendFirstEnter(WORLDMAP);
			UserInfo.Instance.AppendFirstEnter(LURE_SHOP);
			UserInfo.Instance.AppendFirstEnter(REWARD_FIRST_SHOW);
			UserInfo.Instance.AppendFirstEnter(FIGHT_FAIL);
			// COLLECTION은 여기서 Append 무의미함
		}
	}
	
	private static bool Check(string flag) {
		string[] flags = new string[] {flag};
		return Check(flags);
	}
	
	// ==================
	// AND의 조건 검사
	private static bool Check(params string[] flags) {
		// Level gate first: below the required level every tutorial check fails, whatever the
		// flags.
		MapData m = GameData.GetMap(NAMED_MIN_LOC);
		bool bLv = UserInfo.Data.m_iLevel >= m.m_iRequiresLevel;

		if(!bLv) {
			return false;
		}
		
		// false == 체크 환영!!! true == 체크 반려
		foreach (string s in flags) {
			// Any one recorded flag blocks the whole check; e.g. with COLLECTION and the
			// help-arrow server key, the dialog shows only while neither is recorded.
			if (UserInfo.GetFirstEnter(s) != null) {
				if(D.L)	Debug.LogError("CHECK: found " + s);
				return false;
			}
		}

		return true;
	}
	
	// Usage: Fishsale
	public static void ShowLevelUpTrialDesc() {
		if(Check(LV_UP_TRIAL)) {
			if(D.L)	Debug.LogError(LV_UP_TRIAL);
			// The flag is appended before the dialog opens, so the next Check of this flag fails
			// and the dialog shows once.
			UserInfo.Instance.AppendFirstEnter(LV_UP_TRIAL);
			
			// 카밀라 0.8초 페이드인
			NpcDialogUISytle	style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(LV_UP_TRIAL_DESC, style);
		}
	}
	
	// Usage: FishLureMain
	public static void ShowNamedLureShopDesc() {
		if(Check(LURE_SHOP)) {
			if(D.L)	Debug.LogError(LURE_SHOP);
			UserInfo.Instance.AppendFirstEnter(LURE_SHOP);
			
			NpcDialogUISytle	style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(LURE_SHOP_DESC, style);
		}
	}
	
	// Usage: NamedHelper.UseItemBuy
	public static void ShowRewardFirst() {
		if(D.L)	Debug.LogError(REWARD_FIRST_SHOW);
		// There is no Check here; CheckRewardFirst is the separate gate for this flag, and the
		// flag is marked even when no last fishing result exists.
		UserInfo.Instance.AppendFirstEnter(REWARD_FIRST_SHOW);
		
		// NamedReward에서 UserInfo.LastFishRes와 기타 정보를 받아옴
		if (UserInfo.LastFishRes != null) {
			ShowRewardPopup(UserInfo.LastFishRes.m_strFishID);
		}
	}
	
	public static bool CheckRewardFirst() {
		return Check(REWARD_FIRST_SHOW);
	}
	
	// Usage: PopupWheel
	public static void ShowNamedBoostShopDesc() {
		// BOOST_SHOP itself is never appended here; only the server key is recorded, and only when
		// the response arrives, so until then this check still passes.
		if(Check(new string[] {BOOST_SHOP, BOOST_SHOP_SERVER_KEY})) {
			if(D.L)	Debug.LogError(BOOST_SHOP);
			
			NpcDialogUISytle	style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(BOOST_SHOP_DESC, style);
			
			FishingReqEventReward req = new FishingReqEventReward();
			req.m_strEventID = BOOST_SHOP_SERVER_KEY;
			req.m_bDoNotSessionClear = true;
			PhpManager.Instance.SendRequest(req, 
				delegate(FishingResEventReward res) {
					// 여기가 별도로 Firstenter 처리하는 곳!!
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				});
		}
	}
	
	// Usage: FishBattleMainCamera.NamedLoseCallback
	public static void ShowFightFailDesc(PopupNpcDialogCamera.DelegateClose del) {
		// Shown only in named mode and only once; otherwise del runs at once, and when the dialog
		// does show, del becomes its close delegate instead.
		if(Check(FIGHT_FAIL) && InGameInfo.IsNamedMode) {
			if(D.L)	Debug.LogError(FIGHT_FAIL);
			UserInfo.Instance.AppendFirstEnter(FIGHT_FAIL);
			
			NpcDialogUISytle	style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Steve, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(FIGHT_FAIL_DESC, style);
			pop.m_delegateClose = del;
		} else {
			del();
		}
	}
	
	// Usage: PopupFishBookCamera.InstantiateMain
	public static void ShowCollectionDesc(Transform tmParent, int idx) {
		// Both blocks share the help-arrow server key, so once ShowHelpArrow's request is answered
		// neither the collection dialog nor the arrow setup runs again.
		if(Check(new string[] {COLLECTION, HELP_TEXT_ARROW_SERVER_KEY})) {
			if(D.L)	Debug.LogError(COLLECTION);
			UserInfo.Instance.AppendFirstEnter(COLLECTION);
			
			NpcDialogUISytle style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Alexa, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(COLLECTION_DESC, style);
		}
		
		if(Check(new string[] {COLLECTION_DETAIL, HELP_TEXT_ARROW_SERVER_KEY})) {
			
			// 화살표 추가
			Transform key = null;
			// Unity names instantiated copies with a (Clone) suffix, so this lookup keeps repeated
			// calls from stacking a second arrow under the same parent.
			if (!UnityUtil.GetChild(tmParent, "feb_arrow_01(Clone)", out key)) {
				GameObject arrow = Object.Instantiate(Resources.Load("Effect/Prefabs/feb_arrow_01")) as GameObject;
				arrow.transform.parent = tmParent;
				arrow.transform.localPosition = new Vector3(0f, 5f, -0.1f);
				arrow.transform.localRotation = Quaternion.identity;
			}
			
			// 키를 검은 화면 위로 보내기
			Transform trans = PopupFishBookCamera.Instance.m_objBlackCover.transform;
			Vector3 vec = tmParent.position;
			// Only z changes: e.g. a cover at z 0 puts the parent at z -0.1, with x and y
			// unchanged.
			vec.z = trans.position.z - 0.1f;
			tmParent.position = vec;
			
			// Named 컬렉션 강제 전환
			PopupFishBookCamera.Instance.SetEnableOneMainListWithBlackScreen(NAMED_COLLECTION_ID);
			
			// Entries past index 2 get ScrollListTo(1f); e.g. idx 3 scrolls, idx 2 leaves the list
			// as it is.
			if (idx > 2) {
				PopupFishBookCamera.Instance.m_sclListMainFishBook.ScrollListTo(1f);
			}
		}
	}
	
	public static void ShowCollectionDetailDesc() {
		// ShowHelpArrow is reached on both branches: handed to the dialog's close delegate when
		// this step is still pending, or called at once otherwise.
		if(Check(new string[] {COLLECTION_DETAIL, HELP_TEXT_ARROW_SERVER_KEY})) {
			
			if(D.L)	Debug.LogError(COLLECTION_DETAIL);
			UserInfo.Instance.AppendFirstEnter(COLLECTION_DETAIL);
			
			// 대화창 호출
			NpcDialogUISytle style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Alexa, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			// Set before ShowCustomDialog, so the arrow step waits until this dialog is dismissed.
			pop.m_delegateClose = delegate() {
				ShowHelpArrow();
			};
			pop.ShowCustomDialog(COLLECTION_DETAIL_DESC, style);
		} else {
			ShowHelpArrow();
		}
	}
	
	// Usage: FishWorldMapMain
	public delegate void DelegateShowInappBonusPopup(bool bActive);
	public static void ShowWorldMapDesc(DelegateShowInappBonusPopup func) {
		// func receives whether the in-app bonus popup may stay active: false when this dialog
		// takes the screen, true whenever it is skipped.
		if(Check(new string[] {WORLDMAP, WORLDMAP_SERVER_KEY})) {
			
			func(false);
			
			if(D.L)	Debug.LogError(WORLDMAP);
			
			NpcDialogUISytle	style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Steve, 0.8f);
			PopupNpcDialogCamera pop = PopupNpcDialogCamera.Instantiate();
			pop.ShowCustomDialog(WORLDMAP_DESC, style);
			
			FishingReqEventReward req = new FishingReqEventReward();
			req.m_strEventID = WORLDMAP_SERVER_KEY;
			req.m_bDoNotSessionClear = true;
			PhpManager.Instance.SendRequest(req, 
				delegate(FishingResEventReward res) {
					// 여기가 별도로 Firstenter 처리하는 곳!!
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				});
		} else {
			func(true);
		}
	}
	
	// Usage: FishBattleMainCamera.ShowPopupFishing.CaseClear_DROP_COMPLETE
	public static void ShowLandingPopup() {
		// Precondition: UserInfo.LastFishRes holds the last fishing result, whose reward items
		// fill the popup.
		PopupNamedDropCamera.Instantiate().Show(POPUP_DROP_TITLE,
			UserInfo.LastFishRes.m_listRewardItem.ToArray()
		);
	}
	
	public static string GetLandingFailMessageRandom() {
		// Random.Range with int arguments excludes the upper bound, so this picks 1, 2 or 3; e.g.
		// 2 formats as the key ending in _02.
		return Localization.Get(string.Format(LANDING_FAIL_MSG, Random.Range(1, 4)));
	}
	
	// 착지 실패시
	public static string GetLandingFailMessage(int i) {
		// The number is zero-padded to two digits, e.g. 1 becomes _01.
		return Localization.Get(string.Format(LANDING_FAIL_MSG, i));
	}
	
	// Usage: PopupFishBookCamera.OnClickToolTip
	public static void ShowHelpArrow() {
		// The local HELP_TEXT_ARROW flag is set by OpenedHelpText and the server key by this
		// method's response callback; either one stops this arrow.
		if(Check(new string[] {HELP_TEXT_ARROW, HELP_TEXT_ARROW_SERVER_KEY})) {
			
			if(D.L)	Debug.LogError(HELP_TEXT_ARROW);
		
			// 화살표 추가
			Transform key = PopupFishBookCamera.Instance.m_btnToolTip.transform;
			Transform arrow_key = null;
			if (!UnityUtil.GetChild(key, "feb_arrow_01(Clone)", out arrow_key)) {
				GameObject arrow_obj = Object.Instantiate(Resources.Load("Effect/Prefabs/feb_arrow_01")) as GameObject;
				arrow_obj.transform.parent = key;
				// Offset to the left of the tooltip button and turned 90 degrees about z, unlike
				// the collection arrow, which sits above its parent unrotated.
				arrow_obj.transform.localPosition = new Vector3(-5f, 0f, -0.1f);
				arrow_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);	// 화살표 방향
			}
			
			// 키를 검은 화면 위로 보내기
			Transform trans = PopupFishBookCamera.Instance.m_objBlackCover.transform;
			Vector3 vec = key.position;
			vec.z = trans.position.z - 0.1f;
			key.position = vec;
			
			PopupFishBookCamera.Instance.SetEnableNamedHelpWithBlackScreen();
			
			FishingReqEventReward req = new FishingReqEventReward();
			req.m_strEventID = HELP_TEXT_ARROW_SERVER_KEY;
			req.m_bDoNotSessionClear = true;
			PhpManager.Instance.SendRequest(req, 
				delegate(FishingResEventReward res) {
					// 여기가 별도로 Firstenter 처리하는 곳!!
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				});
		}
	}
	
	// Usage: FishBattle->FishHelpMain
	public static void OpenedHelpText() {
		// Marks the arrow step done so a later ShowHelpArrow does nothing, then shows the help
		// tooltip on the sub-book panel.
		UserInfo.Instance.AppendFirstEnter(HELP_TEXT_ARROW);
		GParticleCamera.ShowToolTip(HELP_TEXT_STR, PopupFishBookCamera.Instance.m_objSubBookPanel.transform, TextAnchor.LowerRight);
	}
	
	public static void ShowRewardPopup(string fishID) {
		// Non-named IDs stop here, matching NamedReward, which rejects them too.
		if (!GameData.IsNamedFish(fishID)) {
			if (D.L)
				Debug.LogError("NamedHelper:ShowRewardPopup - fishID is not Named Fish.");
			return ;
		}
		
		List<NamedRewardItem> lst = NamedReward.GetRewardList(fishID);
		
		// null means nothing is cached for this fish: the server list is fetched, stored via
		// SetRewardList and shown, so later calls skip the request.
		if (lst == null) {
			SReqNamedFishRewardList req = new SReqNamedFishRewardList();
			req.fish_id = fishID;
			
			PhpManager.Instance.SendSimple(req, 
				delegate(bool success, SResNamedFishRewardList res) {
					// On failure nothing is cached or shown, so the next call requests again.
					if (!success) {
					    PopupCamera.ShowSimpleProtocolErrorMsg(res);
						return ;
					}
					
					NamedReward.SetRewardList(fishID, res.m_listNamedReward);
					PopupNamedRewardCamera pop = PopupNamedRewardCamera.Instantiate();
					pop.Show(res.m_listNamedReward.ToArray());
				});
			
		} 
		else {
			PopupNamedRewardCamera pop = PopupNamedRewardCamera.Instantiate();
			pop.Show(lst.ToArray());
		}
	}
	
	// 잡았을 때/실패했을 때 전송
	public static void SendFishRewardNamed(bool bCatch, bool bFacebookShare, FishingReqFishRewardNamed2.ResFunc funcComplete) {
		FishingReqFishRewardNamed2 req = new FishingReqFishRewardNamed2();
		// UserInfo.LastFishRes설정 이후 항상 호출(불러오기)
		req.m_fMaxHp = UserInfo.LastFishRes.m_fFishMaxHp;
		req.m_fCurHp = TargetFishInfo.m_fCurrHP;
		// Damage dealt this fight: e.g. a fish that started at 100 HP and now has 30 sends 70.
		req.m_fDecHp = UserInfo.LastFishRes.m_fFishCurHp - TargetFishInfo.m_fCurrHP;
		req.m_bCatch = bCatch;
		req.m_bFacebookShare = bFacebookShare;
		
		// Input lock and loading screen are released first in the callback, before the failure
		// check, so they clear on both outcomes; funcComplete runs only on success.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading ();
		PhpManager.Instance.SendRequest(req,
			delegate(FishingResFishRewardNamed2 res) {
				UIManager.SafeUnlockInput();
				PluginManager.Instance.HideLoading();
				if (res.IsReturnFail) {
					PopupCamera.ShowProtocolErrorMsg(res);
					return ;
				}
				
				funcComplete(res);
			});
	}
}
