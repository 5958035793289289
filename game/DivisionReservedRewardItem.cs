/*
 * Shows one reserved division reward entry in a scroll list, with rank, tier and guild reward
 * sections, each with its own item slots and claim button. Awake builds the item slot UIs once,
 * and Init stores the data and calls RefreshUI, which fills in the text, the button states and the
 * items, then relayouts the row. A button press sends a claim request for that reward type; on
 * success the matching taken flag is set, the row is refreshed, and the shared division data is
 * told to refresh its reserved reward list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DivisionReservedRewardItem : MonoBehaviour
{
	// Const..
	private static Vector3 HSL_BUTTON_NORMAL = Vector3.zero;
	private static Vector3 HSL_BUTTON_GRAY = new Vector3(0f, -100f, -18f);

	// Inspector..
	public SpriteRoot m_imgBG;
	public GameObject m_objGuildReward;
	public SpriteText m_textRankReward;
	public SpriteText m_textRank;
	public SpriteText m_textTierReward;
	public SpriteText m_textTierResult;
	public SpriteText m_textGuildReward;
	public UIButton m_btnRankReward;
	public UIButton m_btnTierReward;
	public UIButton m_btnGuildReward;
	public GameObject m_objBtnGuildRewardGray;
	public CommonItemInfoManager[] m_arrRankItemMgr;
	public CommonItemInfoManager[] m_arrTierItemMgr;
	public CommonItemInfoManager[] m_arrGuildItemMgr;

	// Local..
	DivisionReservedRewardItemData m_data;
	List<ItemInfoCommonUI> m_listRankItem = new List<ItemInfoCommonUI>();
	List<ItemInfoCommonUI> m_listTierItem = new List<ItemInfoCommonUI>();
	List<ItemInfoCommonUI> m_listGuildItem = new List<ItemInfoCommonUI>();
	/// <summary>
	/// Cached list container of this row, fetched lazily by ResizeGuildItem and reused for camera
	/// updates and repositioning.
	/// </summary>
	IUIListObject m_uiListObject = null;
	
	/// <summary>
	/// Loads the UI for every slot manager up front, so SetItem only fills existing slots; each
	/// slot rescans this list item's children after it loads, so later-loaded parts join the list
	/// item.
	/// </summary>
	void Awake()
	{
		foreach (CommonItemInfoManager mgr in m_arrRankItemMgr)
		{
			ItemInfoCommonUI item = mgr.LoadCommonItemInfo();
			item.m_delLoadAfter = delegate() {
				UnityUtil.ScanChildrenOfUIListItem(gameObject);
			};
			m_listRankItem.Add(item);
		}

		foreach (CommonItemInfoManager mgr in m_arrTierItemMgr)
		{
			ItemInfoCommonUI item = mgr.LoadCommonItemInfo();
			item.m_delLoadAfter = delegate() {
				UnityUtil.ScanChildrenOfUIListItem(gameObject);
			};
			m_listTierItem.Add(item);
		}

		foreach (CommonItemInfoManager mgr in m_arrGuildItemMgr)
		{
			ItemInfoCommonUI item = mgr.LoadCommonItemInfo();
			item.m_delLoadAfter = delegate() {
				UnityUtil.ScanChildrenOfUIListItem(gameObject);
			};
			m_listGuildItem.Add(item);
		}

		m_btnRankReward.LocalizedText = "#Mail_Receive";
		m_btnTierReward.LocalizedText = "#Mail_Receive";
		m_btnGuildReward.LocalizedText = "#Mail_Receive";
	}
	
	/// <summary>
	/// A null argument only logs and returns, leaving any earlier data and UI as they were.
	/// </summary>
	public void Init(DivisionReservedRewardItemData data)
	{
		if (data == null)
		{
			if (D.L)
				Debug.LogError("DivisionReservedRewardItem.Init() - data is null.");
			return;
		}

		m_data = data;
		RefreshUI();
	}

	/// <summary>
	/// The order matters: the items are filled before ResizeGuildItem relayouts the row and
	/// repositions the scroll list.
	/// </summary>
	public void RefreshUI()
	{
		SetText();
		SetButton();
		SetItem();
		ResizeGuildItem();
	}

	void Start()
	{
		UnityUtil.SetRenderCamera(this);
	}
	
	public void SetText()
	{
		if (m_data == null)
			return;

		// The same remaining-time suffix, for example " (text)", is appended to all three section
		// titles.
		string strTime = UnityUtil.DeltaDateAgoToText(m_data.m_leftTime, false);
		string strTotal = String.Format(" ({0})", strTime);

		m_textRankReward.LocalizedText = Localization.Get("#RANK_REWARD") + strTotal;
		m_textTierReward.LocalizedText = Localization.Get("#TIER_REWARD") + strTotal;
		m_textGuildReward.LocalizedText = Localization.Get("#GUILD_REWARD") + strTotal;

		m_textRank.TextSP = m_data.m_iRank.ToString();
		m_textRank.SetCharacterSize(5f);
		m_textRank.ResizeByLineCount(1);

		m_textTierResult.TextSP = "T" + m_data.m_iTier;
		m_textTierResult.SetCharacterSize(5f);
		m_textTierResult.ResizeByLineCount(1);
	}

	/// <summary>
	/// With no data, all three buttons are disabled. Rank and tier buttons are enabled only while
	/// their reward is untaken.
	/// </summary>
	public void SetButton()
	{
		if (m_data == null)
		{
			EnableButton(m_btnRankReward, false);
			EnableButton(m_btnTierReward, false);
			EnableButton(m_btnGuildReward, false);
			return;
		}

		EnableButton(m_btnRankReward, m_data.m_bTakenRankReward ? false : true);
		EnableButton(m_btnTierReward, m_data.m_bTakenTierReward ? false : true);

		// Guild button has three states: untaken gives enabled with no gray overlay; taken with
		// m_bGuildRewardZero gives enabled with the gray overlay, so a press still reaches
		// OnGuildReward and shows the notice; taken otherwise gives disabled.
		if (m_data.m_bTakenGuildReward == false)
		{
			EnableButton(m_btnGuildReward, true);
			m_objBtnGuildRewardGray.SetActive(false);
		}
		else
		{
			if (m_data.m_bGuildRewardZero)
			{
				EnableButton(m_btnGuildReward, true);
				m_objBtnGuildRewardGray.SetActive(true);
			}
			else
			{
				EnableButton(m_btnGuildReward, false);
				m_objBtnGuildRewardGray.SetActive(false);
			}
		}
	}

	void EnableButton(UIButton button, bool bEnable)
	{
		if (button == null)
			return;

		button.controlIsEnabled = bEnable;
	}

	public void SetItem()
	{
		if (m_data == null)
			return;

		// Indexes the data lists by UI slot count, so each reward list must hold at least as many
		// entries as there are slots of that kind.
		for (int i = 0; i < m_listRankItem.Count; i++)
		{
			FishingItem data = m_data.m_listRankReward[i];
			m_listRankItem[i].CreateItemInfo(data, true);
			m_listRankItem[i].m_delOnSelect2 = DelegateItemSelect;
		}

		for (int i = 0; i < m_listTierItem.Count; i++)
		{
			FishingItem data = m_data.m_listTierReward[i];	
			m_listTierItem[i].CreateItemInfo(data, true);
			// A zero count gets its count label forced to "x0" after the item info is created.
			if (data.m_iCount == 0)
			{
				m_listTierItem[i].m_textUpgradCount.Text = "x0";
			}
			m_listTierItem[i].m_delOnSelect2 = DelegateItemSelect;
		}

		// An empty guild reward list leaves the guild slots as they were.
		if (m_data.m_listGuildReward.Count > 0)
		{
			for (int i = 0; i < m_listGuildItem.Count; i++)
			{
				FishingItem data = m_data.m_listGuildReward[i];
				m_listGuildItem[i].CreateItemInfo(data, true);
				if (data.m_iCount == 0)
				{
					m_listGuildItem[i].m_textUpgradCount.Text = "x0";
				}
				m_listGuildItem[i].m_delOnSelect2 = DelegateItemSelect;
			}
		}
	}
	/// <summary>
	/// Always shows the guild section and sets the background height to 74, then refreshes this
	/// row's camera and, when the row is already inside a scroll list, repositions its items so
	/// neighbours follow the new size.
	/// </summary>
	public void ResizeGuildItem()
	{
		m_objGuildReward.SetActive(true);
		m_imgBG.SetHeight(74);

		if (m_uiListObject == null)
		{
			m_uiListObject = gameObject.GetComponent<UIListItemContainer>();
		}
		m_uiListObject.UpdateCameraImmediately();
		if (m_uiListObject.GetScrollList() != null)
		{
			m_uiListObject.GetScrollList().RepositionItems();
		}
	}
	/// <summary>
	/// Reward type codes sent to the server: 1 is rank, 0 is tier and 2 is guild, matching the
	/// checks in SendRewardTake's callback.
	/// </summary>
	void OnRankReward()
	{
		SendRewardTake(1);
	}

	void OnTierReward()
	{
		SendRewardTake(0);
	}

	void OnGuildReward()
	{
		// For an empty guild reward, no request is sent; the notice text depends on m_bLeftGuild,
		// and the buttons are reapplied.
		if (m_data.m_bGuildRewardZero)
		{
			string msg = "#DivisionReward_GuildReward_None2";
			if (m_data.m_bLeftGuild)
				msg = "#DivisionReward_GuildReward_None1";
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", msg);
			SetButton();
			return;
		}

		SendRewardTake(2);
	}

	void SendRewardTake(int type)
	{
		FishingReqDivisionRewardTake request = new FishingReqDivisionRewardTake();
		request.m_nDivisionUID = m_data.m_nDivisionUID;
		request.m_iRewardType = type;

		// Input is locked and loading shown until the response arrives; the callback releases both
		// before checking for failure, so they are undone on either path.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		PhpManager.Instance.SendRequest(request, delegate(FishingResDivisionRewardTake res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			if (res.m_bNewMail)
				PopupCamera.InstantiateSendItemByMail();
			else
				PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#MAIL_ITEM_GET");

			// Only after a successful response is the local taken flag set, so a failed request
			// leaves the button enabled for a retry.
			if (type == 0) // tier reward
				m_data.m_bTakenTierReward = true;
			else if (type == 1) // rank reward
				m_data.m_bTakenRankReward = true;
			else if (type == 2) // guild reward
				m_data.m_bTakenGuildReward = true;	

			RefreshUI();
			UserInfo.Division.RefreshReservedReward();
		});
	}

	/// <summary>
	/// Opens the item detail popup for a tapped reward; input is locked for half a second to stop
	/// double taps, and the count text is forced so a zero count shows too.
	/// </summary>
	void DelegateItemSelect(FishingItem itemSelected, int iGrade)
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(itemSelected.m_strItemID, itemSelected.m_iCount, 0, string.Empty, Box.Shop);
		popup.SetCountTextForce(itemSelected.m_iCount);
	}
}
