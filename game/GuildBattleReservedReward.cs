/*
 * One entry in the list of reserved guild battle rewards. It shows the member reward and the
 * win/lose reward for a battle, each with its item icons and a claim button. Awake creates the
 * item widgets once. Init stores the data and RefreshUI draws text, buttons and items from it.
 * Each claim button sends a take request to the server. On success it marks that reward as taken
 * locally, redraws the entry and tells the battle info to refresh its reserved reward list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleReservedReward : MonoBehaviour
{
	/// <summary>
	/// Each icon widget rescans the children of this list item once its content has loaded, so the
	/// scroll list picks up newly created parts.
	/// </summary>
	private void Awake()
	{
		foreach (CommonItemInfoManager commonItemInfoManager in this.m_arrMemberItemMgr)
		{
			ItemInfoCommonUI itemInfoCommonUI = commonItemInfoManager.LoadCommonItemInfo();
			itemInfoCommonUI.m_delLoadAfter = delegate()
			{
				UnityUtil.ScanChildrenOfUIListItem(base.gameObject);
			};
			this.m_listMemberItem.Add(itemInfoCommonUI);
		}
		foreach (CommonItemInfoManager commonItemInfoManager2 in this.m_arrWinLoseItemMgr)
		{
			ItemInfoCommonUI itemInfoCommonUI2 = commonItemInfoManager2.LoadCommonItemInfo();
			itemInfoCommonUI2.m_delLoadAfter = delegate()
			{
				UnityUtil.ScanChildrenOfUIListItem(base.gameObject);
			};
			this.m_listWinLoseItem.Add(itemInfoCommonUI2);
		}
		this.m_btnMemberReward.LocalizedText = "#Mail_Receive";
		this.m_btnWinLoseReward.LocalizedText = "#Mail_Receive";
	}

	/// <summary>
	/// Null data is logged and ignored, leaving any earlier data and UI unchanged.
	/// </summary>
	public void Init(GuildBattleReservedRewardItemData data)
	{
		if (data == null)
		{
			if (D.L)
			{
				Debug.LogError("GuildBattleReservedReward.Init() - data is null.");
			}
			return;
		}
		this.m_data = data;
		this.RefreshUI();
	}

	public void RefreshUI()
	{
		this.SetText();
		this.SetButton();
		this.SetItem();
	}

	/// <summary>
	/// Both headers get the time left, formatted as text in parentheses. The result code maps 1 to
	/// a green Win, 0 to a grey Draw, and any other value, for example -1, to a red Lose.
	/// </summary>
	public void SetText()
	{
		if (this.m_data == null)
		{
			return;
		}
		string arg = UnityUtil.DeltaDateAgoToText(this.m_data.m_leftTime, false);
		string str = string.Format(" ({0})", arg);
		this.m_textMemberReward.LocalizedText = Localization.Get("#GUILD_REWARD", new object[0]) + str;
		this.m_textLeagueReward.LocalizedText = Localization.Get("#LEAGUE_REWARD", new object[0]) + str;
		this.m_textMemberRank.TextSP = this.m_data.m_strMemberPoint;
		this.m_textMemberRank.SetCharacterSize(4f);
		this.m_textMemberRank.ResizeByLineCount(1);
		if (this.m_data.m_iResult == 1)
		{
			this.m_textLeagueResult.LocalizedText = "#Win";
			this.m_textLeagueResult.Color = new Color(0.247f, 0.984f, 0.752f);
		}
		else if (this.m_data.m_iResult == 0)
		{
			this.m_textLeagueResult.LocalizedText = "#Draw";
			this.m_textLeagueResult.Color = Color.grey;
		}
		else
		{
			this.m_textLeagueResult.LocalizedText = "#Lose";
			this.m_textLeagueResult.Color = new Color(1f, 0.364f, 0.313f);
		}
		this.m_textLeagueResult.SetCharacterSize(4f);
		this.m_textLeagueResult.ResizeByLineCount(1);
	}

	/// <summary>
	/// A button stays clickable only while its reward has not been taken; with no data both are
	/// disabled.
	/// </summary>
	public void SetButton()
	{
		if (this.m_data == null)
		{
			this.m_btnMemberReward.controlIsEnabled = false;
			this.m_btnWinLoseReward.controlIsEnabled = false;
			return;
		}
		this.m_btnMemberReward.controlIsEnabled = !this.m_data.m_bTakenMemberReward;
		this.m_btnWinLoseReward.controlIsEnabled = !this.m_data.m_bTakenWinLoseReward;
	}

	/// <summary>
	/// Reward i fills slot i, so each reward list in the data must have at least as many entries as
	/// there are slots on that side. Any extra rewards are not shown.
	/// </summary>
	public void SetItem()
	{
		if (this.m_data == null)
		{
			return;
		}
		for (int i = 0; i < this.m_listMemberItem.Count; i++)
		{
			FishingItem fishingItem = this.m_data.m_listMemberReward[i];
			this.m_listMemberItem[i].CreateItemInfo(fishingItem, true);
			this.m_listMemberItem[i].m_delOnSelect2 = new ItemInfoCommonUI.DelegateOnSelect2(this.DelegateSelectItem);
		}
		for (int j = 0; j < this.m_listWinLoseItem.Count; j++)
		{
			FishingItem fishingItem2 = this.m_data.m_listWinLoseReward[j];
			this.m_listWinLoseItem[j].CreateItemInfo(fishingItem2, true);
			this.m_listWinLoseItem[j].m_delOnSelect2 = new ItemInfoCommonUI.DelegateOnSelect2(this.DelegateSelectItem);
		}
	}

	/// <summary>
	/// Opens the item detail popup with the item's ID and count. Input is locked for half a second
	/// first to block repeated taps.
	/// </summary>
	private void DelegateSelectItem(FishingItem item, int grade)
	{
		if (D.L)
		{
			Debug.Log("DelegateSelectItem " + item.m_strItemID);
		}
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupItemDetailCamera popupItemDetailCamera = PopupItemDetailCamera.Instantiate();
		popupItemDetailCamera.Show(item.m_strItemID, item.m_iCount, 0, string.Empty, Box.Shop);
	}

	/// <summary>
	/// Differs from OnWinLoseReward only in sending the member-reward flag as true and marking the
	/// member reward as taken.
	/// </summary>
	private void OnMemberReward()
	{
		if (D.L)
		{
			Debug.Log("OnMemberReward");
		}
		if (this.m_data == null)
		{
			return;
		}
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingReqGuildBattleRewardTake fishingReqGuildBattleRewardTake = new FishingReqGuildBattleRewardTake();
		fishingReqGuildBattleRewardTake.m_nBattleUID = this.m_data.m_nBattleUID;
		fishingReqGuildBattleRewardTake.m_nResultID = this.m_data.m_nRewardID;
		fishingReqGuildBattleRewardTake.m_bMemberReward = true;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(fishingReqGuildBattleRewardTake, delegate(FishingResGuildBattleRewardTake res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			// On a failed response, only the error popup is shown. The taken flag stays false and
			// the button stays enabled, so the claim can be tried again.
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			// A new mail means the items were sent to the mailbox; otherwise a plain notice is
			// shown.
			if (res.m_bNewMail)
			{
				PopupCamera.InstantiateSendItemByMail();
			}
			else
			{
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MAIL_ITEM_GET", null);
			}
			this.m_data.m_bTakenMemberReward = true;
			this.RefreshUI();
			GuildInfo.Battle.RefreshReservedReward();
		});
	}

	/// <summary>
	/// Same request as OnMemberReward with the member flag false, so the server grants the win/lose
	/// reward.
	/// </summary>
	private void OnWinLoseReward()
	{
		if (D.L)
		{
			Debug.Log("OnWinLoseReward");
		}
		if (this.m_data == null)
		{
			return;
		}
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingReqGuildBattleRewardTake fishingReqGuildBattleRewardTake = new FishingReqGuildBattleRewardTake();
		fishingReqGuildBattleRewardTake.m_nBattleUID = this.m_data.m_nBattleUID;
		fishingReqGuildBattleRewardTake.m_nResultID = this.m_data.m_nRewardID;
		fishingReqGuildBattleRewardTake.m_bMemberReward = false;
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(fishingReqGuildBattleRewardTake, delegate(FishingResGuildBattleRewardTake res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			if (res.m_bNewMail)
			{
				PopupCamera.InstantiateSendItemByMail();
			}
			else
			{
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MAIL_ITEM_GET", null);
			}
			this.m_data.m_bTakenWinLoseReward = true;
			this.RefreshUI();
			GuildInfo.Battle.RefreshReservedReward();
		});
	}

	public SpriteText m_textMemberReward;

	public SpriteText m_textMemberRank;

	public SpriteText m_textLeagueReward;

	public SpriteText m_textLeagueResult;

	public UIButton m_btnMemberReward;

	public UIButton m_btnWinLoseReward;

	public CommonItemInfoManager[] m_arrMemberItemMgr;

	public CommonItemInfoManager[] m_arrWinLoseItemMgr;

	private GuildBattleReservedRewardItemData m_data;

	private List<ItemInfoCommonUI> m_listMemberItem = new List<ItemInfoCommonUI>();

	private List<ItemInfoCommonUI> m_listWinLoseItem = new List<ItemInfoCommonUI>();
}
