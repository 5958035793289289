/*
 * Runs the main title screen's bottom button bar. It sets up seven buttons, spaces five of them
 * evenly, and keeps the quest, new and event badges on them up to date. Awake publishes the static
 * Instance and subscribes to quest-mark events. Start anchors the bar to the bottom of the camera,
 * subscribes to guild events, draws the first badges and launches StartAfter. StartAfter moves the
 * two store positions to the left edge and, while loading, waits for MainTitleScene.m_bStoreReady.
 * Each button callback except OnGacha does nothing while a popup is open, and most popups pass a
 * close callback that refreshes badges or scene info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainTitleBottomUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this bar is destroyed.
	/// </summary>
	public static MainTitleBottomUI Instance;

	public UIButton m_btnBotEvent;
	public UIButton m_btnBotFriend;
	public UIButton m_btnBotMyBag;
	public UIButton m_btnBotGacha;
	public UIButton m_btnBotShop;
	public UIButton m_btnBotDailyStore;
	public UIButton m_btnBotPackageStore;

	/// <summary>
	/// m_tmBtnPos2 is hidden when there is no current daily store data; m_tmBtnPos3 is shown or
	/// hidden by SetPackageStoreBtn.
	/// </summary>
	public Transform m_tmBtnPos2;
	public Transform m_tmBtnPos3;

	/// <summary>
	/// Cached badge objects, one per button and badge kind. The IconMarkUtil setters take the
	/// current object and return the one to keep, so every call assigns its result back to the same
	/// field.
	/// </summary>
	GameObject m_objFriendQuestMark;
	GameObject m_objGachaQuestMark;
	GameObject m_objGachaNewMark;
	GameObject m_objShopQuestMark;
	GameObject m_objMyKitQuestMark;
	GameObject m_objEventNewMark;
	GameObject m_objGachaEventMark;
	GameObject m_objDailyStoreNewMark;
	GameObject m_objShopNewMark;
	GameObject m_objReqFriendNewMark;

	/// <summary>
	/// Local offsets from the button: m_vMarkPos for new marks, m_vMarkQuestPos for quest marks.
	/// </summary>
	private Vector3 m_vMarkPos = new Vector3( 8.63f, 6.6f, -2.0f );
	private Vector3 m_vMarkQuestPos = new Vector3( 0f, 11f, -1f );

	void Awake()
	{
		Instance = this;
		m_btnBotEvent.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotFriend.Transitions  = UnityUtil.DefaultButtonAnimation();
		m_btnBotGacha.Transitions  = UnityUtil.DefaultButtonAnimation();
		m_btnBotMyBag.Transitions  = UnityUtil.DefaultButtonAnimation();
		m_btnBotShop.Transitions  = UnityUtil.DefaultButtonAnimation();
		m_btnBotDailyStore.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBotPackageStore.Transitions = UnityUtil.DefaultButtonAnimation();

		// The pearl box flag depends only on whether a "NEWMARK_PEARLBOX" first-enter entry
		// exists, not on its value.
		if( UserInfo.GetFirstEnter( "NEWMARK_PEARLBOX" ) != null )
		{
			UserInfo.IsNewPearlBox = true;
		}
		else
		{ 
			UserInfo.IsNewPearlBox = false;
		}
		QuestInfo.Instance.AddMarkEventHandler( gameObject, QuestMarkEventHandler );
	}

	void Start()
	{
		// Localization keys; the package store label is the only one without a leading #.
		m_btnBotEvent.LocalizedText = "#MainTitle_Notice";
		m_btnBotFriend.LocalizedText = "#MainTitle_Friend";
		m_btnBotMyBag.LocalizedText = "#PauseV2MyOwn";
		m_btnBotGacha.LocalizedText = "#MainTitle_Gacha";
		m_btnBotShop.LocalizedText = "#MainTitle_Shop";
		m_btnBotDailyStore.LocalizedText = "#MainTitle_DailyStore";
		m_btnBotPackageStore.LocalizedText = "Sp_0001_01_Name";

		SpriteText[] txts = new SpriteText[]
		{
			m_btnBotEvent.spriteText,
			m_btnBotFriend.spriteText,
			m_btnBotMyBag.spriteText,
			m_btnBotGacha.spriteText,
			m_btnBotShop.spriteText,
			m_btnBotDailyStore.spriteText,
			m_btnBotPackageStore.spriteText
		};

		// Each label is moved to z -0.2 and sized for two lines. Afterwards the first label
		// (event) is reset to one line.
		foreach( SpriteText txt in txts )
		{
			TransformUtil.LocalPositionZ( txt.transform, -0.2f );
			txt.ResizeByLineCount( 2 );
		}

		txts[0].ResizeByLineCount( 1 );
		txts[2].ResizeByLineCount( 2 );

		// Needs a GameObject named "UI Camera" in the scene.
		Camera uiCam = GameObject.Find( "UI Camera" ).GetComponent<Camera>();

		Vector3 lpos = Vector3.zero;
		lpos = transform.localPosition;
		// orthographicSize is half the view height, so this puts the bar's origin on the bottom
		// edge of the view.
		lpos.y = -uiCam.orthographicSize;
		transform.localPosition = lpos;

		UIButton[] btns = null;
		// Only these five buttons are respaced. The daily store and package store positions are
		// set in StartAfter.
		btns = new UIButton[] { m_btnBotEvent, m_btnBotFriend, m_btnBotGacha, m_btnBotMyBag, m_btnBotShop };
		float minX = 9999f;
		float maxX = -9999f;

		foreach( UIButton btn in btns )
		{
			if( minX > btn.transform.localPosition.x )
				minX = btn.transform.localPosition.x;

			if( maxX < btn.transform.localPosition.x )
				maxX = btn.transform.localPosition.x;
		}

		// Spreads the buttons evenly between the leftmost and rightmost x. For example, with
		// extremes at -20 and 20, dist is 40 / 4 = 10, giving -20, -10, 0, 10, 20. The order of
		// btns decides which button gets which slot.
		float dist = ( maxX - minX ) / ( btns.Length - 1 );
		for( int i = 0; i < btns.Length; i++ )
		{
			lpos = btns[i].transform.localPosition;
			lpos.x = minX + ( dist * i );
			btns[i].transform.localPosition = lpos;
		}

		GuildInfo.AddNewEventHandler( GuildNewEventHandler );

		// Quest marks come first because UpdateNewMark hides the gacha new mark whenever the gacha
		// quest mark is active.
		UpdateQuestMark();
		UpdateNewMark();

		StartCoroutine( StartAfter() );

		if( DailyStoreData.GetCurrentDailStoreData() == null )
		{
			m_tmBtnPos2.gameObject.SetActive( false );
		}

		SetPackageStoreBtn();
	}

	public void SetPackageStoreBtn()
	{
		// Also called from OnPackageStore, both before the popup opens and after it closes, so the
		// button follows current availability.
		m_tmBtnPos3.gameObject.SetActive( PopupLimitPackageManager.IsShowEnable );
	}

	void OnDestroy()
	{
		Instance = null;
		GuildInfo.RemoveNewEventHandler( GuildNewEventHandler );
	}

	private IEnumerator StartAfter()
	{
		// Uses the parent's camera. Its left edge is -orthographicSize * aspect; for example, size
		// 10 and aspect 1.6 give -16, which the 2-unit margin moves to -14. Both store positions
		// get that x.
		Camera camera = transform.parent.GetComponent<Camera>();
		var vPos = m_tmBtnPos2.localPosition;
		vPos.x = -camera.orthographicSize * camera.aspect;
		vPos.x += 2;
		m_tmBtnPos2.localPosition = vPos;
		TransformUtil.LocalPositionX( m_tmBtnPos3, vPos.x );
		
		if( LoadingCamera.IsShow )
		{
			// In battle play mode the battle flow opens during loading. OnBattle still returns
			// early if a popup is already open.
			if( InGameInfo.ePlayMode == INGAME_MODE.Battle )
			{
				OnBattle();
			}

			// While the loading screen is up, this waits until m_bStoreReady is true before
			// finishing the loading progress.
			while( !MainTitleScene.m_bStoreReady )
			{
				yield return null;
			}
			// Progress is set to full only after the store is ready, followed by a 0.3 second
			// pause.
			LoadingCamera.UpdateProgress( 1.0f );
			yield return new WaitForSeconds( 0.3f );
		}
		
		yield return null;
		
		UnityUtil.SetButtonScript( this );
		
		// The flag is cleared before the popup check, so the request is dropped, not retried, if a
		// popup is already open.
		if( MainTitleInfo.m_bOpenFriendList == true )
		{
			MainTitleInfo.m_bOpenFriendList = false;
			
			if( PopupCameraManager.StackSize > 0 )
				yield break;
			// Guests get a join prompt; everyone else gets the friend invite popup. Both refresh
			// the scene's new marks on close.
			if( Hub2Manager.Instance.IsGuest )
			{
				PopupGuestJoinCamera.InstantiateAndShow( 3, ()=>
				{
					MainTitleScene.Instance.UpdateNewMark();
				});
			}
			else
			{
				var popupInvite = PopupFriendV3InviteCamera.Instantiate();
				popupInvite.m_delegateHide = () =>
				{
					MainTitleScene.Instance.UpdateNewMark();
				};
				popupInvite.Show();
			}
		}
	}

	public void UpdateQuestMark()
	{
		// Quest marks for the friend and gacha buttons, keyed by the condition names "friendvisit"
		// and "gacha".
		m_objFriendQuestMark = IconMarkUtil.SetQuestMark( m_objFriendQuestMark, "friendvisit", m_btnBotFriend.transform, m_vMarkQuestPos );
		m_objGachaQuestMark = IconMarkUtil.SetQuestMark( m_objGachaQuestMark, "gacha", m_btnBotGacha.transform, m_vMarkQuestPos );
	}
	
	public void UpdateNewMark()
	{
		m_objShopNewMark = IconMarkUtil.SetNewMark( m_objShopNewMark, IconMarkInfo.GuildShop, m_btnBotShop.transform, m_vMarkPos );
		
		// The gacha new mark gives way to the gacha quest mark so the two never show together.
		if( GameObjectUtil.IsActiveSelf( m_objGachaQuestMark ) )
		{
			GameObjectUtil.SmartActive( m_objGachaNewMark, false );
		}
		else
		{
			m_objGachaNewMark = IconMarkUtil.SetNewMark( m_objGachaNewMark, IconMarkInfo.GachaBox, m_btnBotGacha.transform, m_vMarkPos );
		}

		// The gacha event badge tries IconMarkInfo.Gacha first and falls back to GachaPearl when
		// that leaves the mark inactive. Both use the same offset below the button.
		m_objGachaEventMark = IconMarkUtil.SetEventMark( m_objGachaEventMark, IconMarkInfo.Gacha, m_btnBotGacha.transform, new Vector3( 0.65f, -2.67f, -0.1f ) );
		if( !GameObjectUtil.IsActiveSelf( m_objGachaEventMark ) )
		{
			m_objGachaEventMark = IconMarkUtil.SetEventMark( m_objGachaEventMark, IconMarkInfo.GachaPearl, m_btnBotGacha.transform, new Vector3( 0.65f, -2.67f, -0.1f ) );
		}

		m_objEventNewMark = IconMarkUtil.SetNewMark( m_objEventNewMark, IconMarkInfo.Notice, m_btnBotEvent.transform, m_vMarkPos );
		if(!GameObjectUtil.IsActiveSelf( m_objEventNewMark ))
			m_objEventNewMark = IconMarkUtil.SetNewMark( m_objEventNewMark, IconMarkInfo.Notice, m_btnBotEvent.transform, m_vMarkPos );

		// The friend request badge is created once while MapFriendV4Res has entries, and destroyed
		// and nulled when it is empty, so at most one exists.
		if( UserInfo.MapFriendV4Res.Count > 0 )
		{
			if( m_objReqFriendNewMark == null )
			{
				m_objReqFriendNewMark = UnityUtil.LoadNewMark( m_btnBotFriend.transform, m_vMarkPos );
			}
		}
		else if( m_objReqFriendNewMark != null )
		{
			GameObject.Destroy( m_objReqFriendNewMark );
			m_objReqFriendNewMark = null;
		}
	}
	
	void GuildNewEventHandler( object sender, GuildNewEventArgs arg )
	{
		// Clear only hides the shop new mark and keeps the object. Any other command rebuilds all
		// new marks.
		if( arg.Command == GuildNewEventArgs.CMD.Clear )
		{
			GameObjectUtil.SmartActive( m_objShopNewMark, false );
			return;
		}
		UpdateNewMark();
	}
	
	void QuestMarkEventHandler( object sender, QuestMarkEventArgs arg )
	{
		// Events with Category.None are ignored.
		if( arg.eItemType == Category.None )
			return;
		// On Add, Buy shows the shop badge, while Equip and Upgrade share the MyKit badge. Each
		// badge is loaded on first use, then activated.
		if( arg.eCMD == QuestMarkEventArgs.CMD.Add )
		{
			if( arg.eMarkType == QuestMarkType.Buy )
			{
				if( m_objShopQuestMark == null )
				{
					m_objShopQuestMark = UnityUtil.LoadQuestMark( m_btnBotShop.transform, m_vMarkQuestPos );
				}
				GameObjectUtil.SmartActive( m_objShopQuestMark, true );
			}
			else if( arg.eMarkType == QuestMarkType.Equip || arg.eMarkType == QuestMarkType.Upgrade )
			{
				if( m_objMyKitQuestMark == null )
				{
					m_objMyKitQuestMark = UnityUtil.LoadQuestMark( m_btnBotMyBag.transform, m_vMarkQuestPos );
				}
				GameObjectUtil.SmartActive( m_objMyKitQuestMark, true );
			}
		}
		
		if( arg.eCMD == QuestMarkEventArgs.CMD.Remove )
		{
			if( arg.eMarkType == QuestMarkType.Buy )
			{
				GameObjectUtil.SmartActive( m_objShopQuestMark, false );
			}
			else if( arg.eMarkType == QuestMarkType.Equip )
			{
				if( QuestInfo.Instance.IsExistCondition( "upgrade" ) == false )
				{
					GameObjectUtil.SmartActive( m_objMyKitQuestMark, false );
				}
			}
			else if( arg.eMarkType == QuestMarkType.Upgrade )
			{
				if( QuestInfo.Instance.IsExistCondition( "equipment" ) == false )
				{
					GameObjectUtil.SmartActive( m_objMyKitQuestMark, false );
				}
			}
		}
	}

	#region BUTTON_CALLBACK

	void OnMyBag()
	{
		// The button does nothing while any popup is on the stack.
		if( PopupCameraManager.StackSize > 0 )
			return;

		if( D.L )	Debug.Log( "OnMyBag" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		// Opens the shop on the MyKit box with the Rod category; DelegateShopHide runs when it
		// closes.
		ShopPanel.s_box = Box.MyKit;
		ShopPanel.s_category = Category.Rod;

		ShopInfo.Instance.m_delegateHide = DelegateShopHide;
		ShopInfo.Instance.Show();
	}

	void OnEvent()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;
		
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonCancel );
		
		int oldVersion = 0;
		// A missing stored notice version counts as 0. A newer server version is stored and saved
		// at once, then the badges are refreshed.
		string oldStr = UserInfo.GetFirstEnter( "Notice_Version" );
		if ( oldStr != null )
			oldVersion = int.Parse( oldStr );
		
		if ( UserInfo.NoticeVersion > oldVersion )
		{
			UserInfo.Instance.AppendFirstEnter ( "Notice_Version", UserInfo.NoticeVersion.ToString() );
			UserInfo.Instance._Save();
			UpdateNewMark();
		}

		// The input lock of 0.5 seconds follows the plugin call.
		PluginManager.Instance.Mercury_mercuryShowEx( UserInfo.HubUID, -14, string.Empty );
		PluginManager.LockInputTimer( 0.5f );
	}

	void OnPackageStore()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		// Refreshed before the check, so a store that has just become unavailable hides its button
		// and shows the closed message.
		SetPackageStoreBtn();

		if( PopupLimitPackageManager.IsShowEnable )
		{
			PopupLimitPackageManager.Show(() =>
			{
				SetPackageStoreBtn();
				MainTitleScene.Instance.UpdateInfo();
			});
		}
		else
		{
			PopupCamera.InstantiateSimple( "#DailyStore_Close" );
		}
	}

	void OnDailyStore()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		// During inspection the list popup opens whatever the item count.
		if(DailyStoreData.m_bInspection)
		{
			PopupLimitStorelistCamera popup = PopupLimitStorelistCamera.Instantiate();
			popup.m_delHide = () =>
			{
				MainTitleScene.Instance.UpdateInfo();
			};
			popup.Show();
		}
		else
		{
			// The count picks the popup. A count of 1 opens the single-item popup, and 2 or more
			// opens the two-item popup using entries 1 and 2 only. Any other count shows nothing.
			int iDailyStoreItemCount = DailyStoreData.GetCurrentDailStoreDataCount();
			if( D.L )	Debug.LogError( "iDailyStoreItemCount = " + iDailyStoreItemCount );

			if( iDailyStoreItemCount == 1 )
			{
				DailyStoreInfo dailyStoreInfo = DailyStoreData.GetCurrentDailStoreData();
				if( dailyStoreInfo != null )
				{
					// While the scene exists but its store is not ready, only a notice is shown.
					if( MainTitleScene.Instance != null && MainTitleScene.m_bStoreReady == false )
					{
						PopupCamera.InstantiateSimple( "#DailyStore_ReadyInApp" );
					}
					else
					{
						PopupLimitStoreCamera popup = PopupLimitStoreCamera.Instantiate( MainTitleScene.DoNotShowAgainDailyStore );
						// Checking the box stores today's date under the popup's name, and
						// unchecking stores an empty string. Either way it is saved at once.
						popup.m_delegateCheckBox = ( PopupLimitStoreCamera popuop, bool isCheck ) =>
						{
							if( isCheck )
							{
								UserInfo.Instance.AppendEvent( "PopupLimitStoreCamera", DateTime.Today.ToString() );
							}
							else
							{
								UserInfo.Instance.AppendEvent( "PopupLimitStoreCamera", string.Empty );
							}
							UserInfo.SaveNow();
						};
						popup.m_delHide = () =>
						{
							MainTitleScene.Instance.UpdateInfo();
						};
						popup.Show( dailyStoreInfo );
					}
				}
				else
				{
					PopupCamera.InstantiateSimple( "#DailyStore_Close" );
				}
			}
			else if( iDailyStoreItemCount >= 2 )
			{
				DailyStoreInfo dailyStoreInfo1 = DailyStoreData.GetCurrentDailStoreData( 1 );
				DailyStoreInfo dailyStoreInfo2 = DailyStoreData.GetCurrentDailStoreData( 2 );
				if( dailyStoreInfo1 != null && dailyStoreInfo2 != null )
				{
					if( MainTitleScene.Instance != null && MainTitleScene.m_bStoreReady == false )
					{
						PopupCamera.InstantiateSimple( "#DailyStore_ReadyInApp" );
					}
					else
					{
						PopupLimitStoreV2Camera popup = PopupLimitStoreV2Camera.Instantiate( MainTitleScene.DoNotShowAgainDailyStore );
						popup.m_delegateCheckBox = ( PopupLimitStoreV2Camera popuop, bool isCheck ) =>
						{
							if( isCheck )
							{
								UserInfo.Instance.AppendEvent( "PopupLimitStoreV2Camera", DateTime.Today.ToString() );
							}
							else
							{
								UserInfo.Instance.AppendEvent( "PopupLimitStoreV2Camera", string.Empty );
							}
							UserInfo.SaveNow();
						};
						popup.m_delHide = () =>
						{
							MainTitleScene.Instance.UpdateInfo();
						};
						popup.Show( dailyStoreInfo1, dailyStoreInfo2 );
					}
				}
				else
				{
					PopupCamera.InstantiateSimple( "#DailyStore_Close" );
				}
			}
		}
	}

	void OnFriend()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;
		
		if( D.L )	Debug.Log( "OnFriend" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		PopupFriendV3Camera.InstantiateAndShow( ()=>
		{
			UpdateNewMark();
		});
	}

	void OnShop()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		ShopPanel.s_box = Box.Shop;
		ShopPanel.s_category = Category.Acc;

		ShopInfo.Instance.m_delegateHide = DelegateShopHide;
		ShopInfo.Instance.Show();
	}

	void DelegateShopHide()
	{
		// Badges are refreshed first, before any early return below.
		UpdateNewMark();

		DailyMissionEventInfo eventInfo = DailyMissionEventInfo.Instance;
		FishingResDailyMission res = eventInfo.m_lastRes;
		if( DailyMissionEventInfo.Instance.m_bEnable == false )	return;

		DailyMissionEventData data = eventInfo.m_data;
		if( data != null )
		{
			// The event entry is indexed by success count minus one; for example, m_iSuccessCnt 3
			// reads m_listEventInfo[2].
			DailyMissionEventInfoData infoData = data.m_listEventInfo[ eventInfo.m_lastRes.m_iSuccessCnt - 1 ];

			// While reward requests are pending, the daily mission event is not reshown.
			if( DailyMissionEventInfo.Instance.m_listRewardReqInfo.Count > 0 )
			{
				return;
			}
			
			if( infoData.m_iType == 12
				|| infoData.m_iType == 20 )
			{
				MainTitleScene.Instance.ShowDailyMissionEvent( false );
			}
		}
	}

	void OnGacha()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		// The gacha event mark is set to full alpha before leaving for the gacha scene.
		if( m_objGachaEventMark != null )
		{
			m_objGachaEventMark.GetComponent<EventMark>().SetFullAlpha();
		}

		UnityScene.GoGacha();
	}

	void OnBattle()
	{
		if( PopupCameraManager.StackSize > 0 )
			return;

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		if( BattleInfo.IsEnableUI == false )
		{
			return;
		}
		
		// Players below level 16 get the level-limit dialog instead of the battle popup.
		if( UserInfo.Data.m_iLevel < 16 ) 
		{
			ShowBattleLevelLimit();
		}
		else
		{
			PopupFishingBattleCamera popup = PopupFishingBattleCamera.Instantiate();
			// Closing the battle popup clears BattleInfo.m_bPlay and refreshes the badges.
			popup.m_delegateHide = ( PopupFishingBattleCamera a ) =>
			{
				if( D.L )	Debug.LogError( "BattleInfo.m_bPlay = false;" );
				BattleInfo.m_bPlay = false;
				UpdateNewMark();
			};
			popup.Show();
		}
	}

	private void ShowBattleLevelLimit()
	{
		DebugUtil.Log( "ShowLevelLimit()" );
		PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
		// The close callback is empty; the dialog has a long, left-aligned black-screen style at
		// 0.8.
		popup.m_delegateClose = () =>
		{
		};

		NpcDialogUISytle npcDialogUISytle = new NpcDialogUISytle( DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Victor, 0.8f );
		popup.ShowCustomDialog( "#BattleLevelLimit", npcDialogUISytle );
	}

	#endregion BUTTON_CALLBACK
}
