/*
 * Lists the guild buffs from game data in a scroll list, pairs each one with the guild's server
 * buff record by buff ID, and runs the buy flow from row tap to server request. Awake builds the
 * rows once from a prefab. RefreshUI then sorts GameData.ListGuildBuff in place and rebinds the
 * rows by index, so it runs again after every purchase. A row tap opens a buy or info popup, and a
 * confirmed command goes through a currency check and confirm popup to SendBuyBuff. The guild gold
 * and point counters are written by SetShow and later animated from that displayed text, so
 * SetShow must run before SetGuildGold or SetGuildPoint. OnShow registers the panel as a topbar
 * with GParticleCamera, and OnHide and OnDestroy remove it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GuildBuffPanel : MonoBehaviour, ITopbar
{
	public Transform m_tmBGGuildGold;						// 길드 골드
	public Transform m_tmBGGuildPoint;						// 길드 포인트

	public SpriteText m_textGuildGold;						// 길드 생성비 보유 수치
	public SpriteText m_textGuildPoint;						// 길드 포인트 보유 수치
	public GameObject m_objBuffListItem;					// 버프 리스트(아이템) 프리팹
	public UIScrollList m_sclListBuff;						// 버프 목록 스크롤 리스트

	/// <summary>
	/// Rows in creation order. RefreshUI rebinds row i to sorted entry i, so a row does not keep
	/// the buff it was created with.
	/// </summary>
	private List<GuildBuffListItem> m_listBuffItem;			// 버프 아이템 목록
	/// <summary>
	/// Stays false when the game data list was empty, so a later RefreshUI tries to build the rows
	/// again.
	/// </summary>
	private bool m_bBuffListItemCreated;					// 버프 아이템 리스트가 만들어졌는지 체크

	/// <summary>
	/// Set only in OnShow, and GetGuildGoldPos and GetGuildPointPos rely on it, so they expect
	/// OnShow to have run.
	/// </summary>
	private Camera m_cam;									// UI 카메라
	/// <summary>
	/// Filled lazily by GetGuildGoldPos once the child lookup succeeds.
	/// </summary>
	private Transform m_tmIconGuildGold;					// 골드 아이콘 Object
	private Transform m_tmIconGuildPoint;					// 포인트 아이콘 Object

	#region Awake
	private void Awake()
	{
		m_listBuffItem = new List<GuildBuffListItem>();
		m_bBuffListItemCreated = false;
		UnityUtil.SetButtonScript(this);

		CreateBuffListItem();
	}
	#endregion

	#region CreateBuffListItem
	private void CreateBuffListItem()
	{
		// Makes building idempotent, because the prefab is destroyed after the first successful
		// build.
		if (m_bBuffListItemCreated)
		{
			if (D.L)
				Debug.Log("BuffListItems are already created.");
			return;
		}

		// This early return comes before the prefab is destroyed, so the prefab is still there for
		// a retry.
		if (GameData.ListGuildBuff.Count == 0)
		{
			if (D.L)
				Debug.LogError("No GameData.");
			return;
		}

		m_listBuffItem.Clear();

		foreach (var info in GameData.ListGuildBuff)
		{
			// 버프 아이템을 하나씩 생성한다.
			var item = m_sclListBuff.CreateItem(m_objBuffListItem);
			if (item == null)
			{
				if (D.L)
					Debug.LogError("ScrollList.CreateItem() is null.");
				// A skipped row leaves m_listBuffItem shorter than the data list, which is why
				// RefreshUI binds only the smaller count.
				continue;
			}

			// 버프 아이템 스크립트를 가져온다.
			var script = item.gameObject.GetComponent<GuildBuffListItem>();
			if (script == null)
			{
				if (D.L)
					Debug.LogError("GetComponent<GuildBuffListItem>() is null.");
				continue;
			}

			// Stays null when there is no guild data or the guild has no record for this buff ID;
			// the first match wins.
			FishingGuildBuff serverInfo = null;
			if (GuildInfo.Data != null)
			{
				foreach (var info_s in GuildInfo.Data.m_listBuff)
				{
					if (info_s.m_iBuffID == info.m_id)
					{
						serverInfo = info_s;
						break;
					}
				}
			}

			// 버프 아이템을 초기화한다.
			script.Init();
			// Row taps come back to DelegateSelectBuffItem, and m_delRefresh lets a row ask the
			// panel to refresh.
			script.m_delOnSelect = DelegateSelectBuffItem;
			script.m_delRefresh = RefreshUI;
			script.SetData(info, serverInfo);
			m_listBuffItem.Add(script);
		}

		// 버프 아이템 프리팹을 파괴한다.
		Destroy(m_objBuffListItem);

		// 버프 아이템 리스트를 생성완료체크한다.
		m_bBuffListItemCreated = true;
	}
	#endregion

	#region OnShow
	public void OnShow()
	{
		// Uses the first UI camera for the world-to-screen conversions in the position getters.
		m_cam = UIManager.instance.uiCameras[0].camera;
		GParticleCamera.PushTopbar(this);

		RefreshUI();

		// 스크롤 위치를 맨 위로 이동한다.
		m_sclListBuff.ScrollListTo(0);
		m_sclListBuff.UpdateCamera();
	}
	#endregion

	#region OnHide
	public void OnHide()
	{
		GParticleCamera.PopTopbar(this);
	}
	#endregion

	#region RefreshUI
	/// <summary>
	/// Sorts GameData.ListGuildBuff in place, then rebinds each row by index. Rows are built here
	/// if they were not built yet. Only as many entries as there are rows are bound.
	/// </summary>
	public void RefreshUI()
	{
		CreateBuffListItem();

		// Reorders the shared game data list itself, so any other reader of GameData.ListGuildBuff
		// sees the new order.
		GameData.ListGuildBuff.Sort(DelegateBuffSort);

		// Example: with 8 buffs in game data but only 7 rows built, entry 8 after sorting is not
		// shown.
		int cnt = Math.Min(GameData.ListGuildBuff.Count, m_listBuffItem.Count);
		for (int i = 0; i < cnt; ++i)
		{
			var info = GameData.ListGuildBuff[i];
			var item = m_listBuffItem[i];

			FishingGuildBuff serverInfo = null;
			if (GuildInfo.Data != null)
			{
				foreach (var info_s in GuildInfo.Data.m_listBuff)
				{
					if (info_s.m_iBuffID == info.m_id)
					{
						serverInfo = info_s;
						break;
					}
				}
			}

			item.SetData(info, serverInfo);
		}

		GuildBuffChecker.SetOldBuffAll();
	}
	#endregion

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	#region DelegateSelectBuffItem
	/// <summary>
	/// Every state opens the same popup. Only Cash, GuildGold and DualCurrency attach
	/// DelegatePopupGuildBuffBuy, so only those rows can return a buy command, while Active,
	/// Cooltime and Lock open it for information. A state not listed opens nothing.
	/// </summary>
	private void DelegateSelectBuffItem(GuildBuffListItem item)
	{
		if (item == null || item.BuffData == null)
			return;

		if (D.L)
			Debug.Log("DelegateSelectBuffItem()  id=" + item.BuffData.m_id);

		GuildBuffData data = item.BuffData;
		FishingGuildBuff dataSrv = item.BuffServer;

		switch (item.State)
		{
			case GuildBuffListItem.BuffState.Cash:
				{
					// 캐쉬구매 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.m_delCommand = DelegatePopupGuildBuffBuy;
					pop.Show();
				}
				break;

			case GuildBuffListItem.BuffState.GuildGold:
				{
					// 길드골드구매 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.m_delCommand = DelegatePopupGuildBuffBuy;
					pop.Show();
				}
				break;

			case GuildBuffListItem.BuffState.DualCurrency:
				{
					// 듀얼 구매 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.m_delCommand = DelegatePopupGuildBuffBuy;
					pop.Show();
				}
				break;

			case GuildBuffListItem.BuffState.Active:
				{
					// 정보 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.Show();
				}
				break;

			case GuildBuffListItem.BuffState.Cooltime:
				{
					// 정보 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.Show();
				}
				break;

			case GuildBuffListItem.BuffState.Lock:
				{
					// 정보 팝업
					var pop = PopupGuildBuffBuyCamera.Instantiate();
					pop.Init(item);
					pop.Show();
				}
				break;
		}
	}
	#endregion

	#region DelegatePopupGuildBuffBuy
	/// <summary>
	/// Any command other than Cash takes the guild gold branch. Each branch runs only if the row's
	/// state allows that currency; otherwise no popup appears.
	/// </summary>
	private void DelegatePopupGuildBuffBuy(PopupGuildBuffBuyCamera.Command cmd, GuildBuffListItem listItem)
	{
		if (listItem == null)
		{
			if (D.L)
				Debug.LogError("Invalid Acess. listItem is null.");
			return;
		}

		if (cmd == PopupGuildBuffBuyCamera.Command.Cash)
		{
			if (listItem.State == GuildBuffListItem.BuffState.Cash
				|| listItem.State == GuildBuffListItem.BuffState.DualCurrency)
			{
				var popup = PopupCamera.Instantiate();
				// The check uses <=, so a price of 100 with exactly 100 cash still reaches the
				// confirm popup.
				if (listItem.BuffData.m_iCashPrice <= UserInfo.Data.m_iCash)
				{
					// 결제 팝업창
					popup.m_textContents.LocalizedText = Localization.Get("#ConsumeCashDesc", new object[] { Localization.GetRealCurrency(listItem.BuffData.m_iCashPrice) });
					popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
					{
						popup.Hide();
						if (yes)
							SendBuyBuff(listItem, true);
					};
					popup.m_buttonYes.LocalizedText = "#ButtonOK";
					popup.m_textTitle.LocalizedText = "#Guild_Buff_Buy_Cash";
				}
				else
				{
					// 캐시부족 팝업
					popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
					popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
					{
						popup.Hide();
						if (yes)
							GameData.PoupShowInAppCashShop();
					};
					popup.m_buttonYes.LocalizedText = "#Guild_Buff_Buy_button";
					popup.m_textTitle.LocalizedText = "#ErrorGuild_Notenough_Cash";
				}
				// The No button goes to the Show_Input layer here, while the completion popup in
				// SendBuyBuff puts it on Hide, so these popups offer two choices and that one
				// offers only OK.
				UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Show_Input);

				popup.m_delegateHide = delegate (PopupCamera a) { };
				popup.Show();
			}
		}
		else
		{
			if (listItem.State == GuildBuffListItem.BuffState.GuildGold
				|| listItem.State == GuildBuffListItem.BuffState.DualCurrency)
			{
				var popup = PopupCamera.Instantiate();
				// Compares against the guild's gold held in GuildInfo.Data, not the user's own
				// currency.
				if (listItem.BuffData.m_iGoldPrice <= GuildInfo.Data.m_nGold)
				{
					// 결제 팝업창
					popup.m_textContents.LocalizedText = Localization.Get("#ConsumeGuildGoldDesc", new object[] { Localization.GetRealCurrency(listItem.BuffData.m_iGoldPrice) });
					popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
					{
						popup.Hide();
						if (yes)
							SendBuyBuff(listItem, false);
					};
					popup.m_textTitle.LocalizedText = "#Guild_Buff_Buy_Gold";
				}
				else
				{
					// 길드골드부족 팝업
					popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGuildGold";
					// The not-enough-gold popup only closes; unlike the cash path, it offers no
					// shop.
					popup.m_delegateCommand = delegate (PopupCamera p, bool yes)
					{
						popup.Hide();
					};
					popup.m_textTitle.LocalizedText = "#ErrorGuild_Notenough_GG";
				}
				popup.m_buttonYes.LocalizedText = "#ButtonOK";
				UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Show_Input);

				popup.m_delegateHide = delegate (PopupCamera a) { };
				popup.Show();
			}
		}
	}
	#endregion

	#region SendBuyBuff
	/// <summary>
	/// Builds a request with exactly one nonzero price. Example: a DualCurrency row with cash price
	/// 50, gold price 1000 and isCashOnDual false sends cash 0 and gold 1000. A row in any other
	/// state leaves reqBuy null, and nothing is sent.
	/// </summary>
	private void SendBuyBuff(GuildBuffListItem item, bool isCashOnDual = false)
	{
		if (item == null || item.BuffData == null)
			return;

		FishingReqGuildBuffBuy reqBuy = null;

		if (item.State == GuildBuffListItem.BuffState.Cash)
		{
			reqBuy = new FishingReqGuildBuffBuy();
			reqBuy.m_iBuffID = item.BuffData.m_id;
			reqBuy.m_iPriceCash = item.BuffData.m_iCashPrice;
			reqBuy.m_iPriceGuildGold = 0;
		}
		else if (item.State == GuildBuffListItem.BuffState.GuildGold)
		{
			reqBuy = new FishingReqGuildBuffBuy();
			reqBuy.m_iBuffID = item.BuffData.m_id;
			reqBuy.m_iPriceCash = 0;
			reqBuy.m_iPriceGuildGold = item.BuffData.m_iGoldPrice;
		}
		else if (item.State == GuildBuffListItem.BuffState.DualCurrency)
		{
			reqBuy = new FishingReqGuildBuffBuy();
			reqBuy.m_iBuffID = item.BuffData.m_id;
			if (isCashOnDual)
			{
				reqBuy.m_iPriceCash = item.BuffData.m_iCashPrice;
				reqBuy.m_iPriceGuildGold = 0;
			}
			else
			{
				reqBuy.m_iPriceCash = 0;
				reqBuy.m_iPriceGuildGold = item.BuffData.m_iGoldPrice;
			}
		}

		if (reqBuy != null)
		{
			// Input stays locked until the response arrives, and the callback unlocks it first,
			// before the failure check.
			UIManager.SafeLockInput();

			PhpManager.Instance.SendRequest(reqBuy, delegate (FishingResGuildBuffBuy res) {
				UIManager.SafeUnlockInput();

				if (res.IsReturnFail)
				{
					PopupCamera.ShowProtocolErrorMsg(res);
					return;
				}

				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

				// 완료 팝업
				PopupCamera popup = PopupCamera.Instantiate();
				// Possession buffs use one fixed message, and consume buffs append their option ID
				// to the key. Any other type leaves the contents text unset.
				if (item.BuffData.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession)
				{
					// (소유) 버프를 구매했습니다.
					popup.m_textContents.LocalizedText = "#Guild_Buff_Activated";
				}
				else if (item.BuffData.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume)
				{
					// (소모) 버프를 구매했습니다.
					popup.m_textContents.LocalizedText = "#Guild_Buff_Activated_" + item.BuffData.m_strOptionID;
                }
                popup.m_buttonYes.LocalizedText = "#ButtonOK";
				popup.m_textTitle.LocalizedText = "#BuyComplete";
				UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);

				popup.m_delegateHide = delegate (PopupCamera a) { };
				popup.m_delegateCommand = delegate (PopupCamera a, bool b) {
					popup.Hide();
				};
				popup.Show();

				// UI 데이터 갱신
				RefreshUI();
			});
		}
	}
	#endregion

	#region OnTooltipGuildGold
	private void OnTooltipGuildGold()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowPositionToolTip_GuildGold(m_tmBGGuildGold, new Vector3(-20.0f, 0.0f, -3.0f), TextAnchor.UpperLeft, true);
	}
	#endregion

	#region OnTooltipGuildPoint
	private void OnTooltipGuildPoint()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowPositionToolTip_GuildPoint(m_tmBGGuildPoint, new Vector3(00.0f, 0.0f, -3.0f), TextAnchor.UpperCenter, true);
	}
	#endregion

	#region OnToolTipPress
	private void OnToolTipPress()
	{
		if (D.L)
			Debug.LogError("OnToolTipPress");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		string str = Localization.Get("#GuildBuff_Tooltip");

		GParticleCamera.ShowToolTip(str, transform, TextAnchor.MiddleRight);
	}
	#endregion

	#region ITopbar member functions
	/// <summary>
	/// Returns the panel itself, so the GParticleCamera position lookups below are given this
	/// panel.
	/// </summary>
	public Component GetComponent()
	{
		return this;
	}

	public Vector3 GetGoldScreenPos()
	{
		return GParticleCamera.GetFirstGoldScreenPos(GetComponent());
	}

	public Vector3 GetCashScreenPos()
	{
		return GParticleCamera.GetFirstCashScreenPos(GetComponent());
	}

	/// <summary>
	/// XP and energy are not shown on this panel, so both positions are zero.
	/// </summary>
	public Vector3 GetXpScreenPos()
	{
		return Vector3.zero;
	}

	public Vector3 GetEnergyScreenPos()
	{
		return Vector3.zero;
	}
	#endregion

	#region Set
	/// <summary>
	/// The n0 format adds group separators for the current culture; only the gold text is resized
	/// to fit.
	/// </summary>
	public void SetShow()
	{
		long gold = 0;
		if (GuildInfo.Data != null)
			gold = GuildInfo.Data.m_nGold;

		// Example: 1234567 gold displays as "1,234,567" under a comma-grouping culture, and as 0
		// when there is no guild data.
		m_textGuildGold.Text = string.Format("{0:n0}", gold);
		m_textGuildPoint.Text = string.Format("{0:n0}", UserInfo.Data.m_iGuildPoint);

		ResizeTextSize(m_textGuildGold);
	}
	/// <summary>
	/// Text that wraps onto more than one line is shrunk to a single line; otherwise the size goes
	/// back to 5.5 on one line.
	/// </summary>
	private void ResizeTextSize(SpriteText text)
	{
		if (text == null)
		{
			if (D.L)
				Debug.LogError("text is null!!");
			return;
		}

		if (text.GetDisplayLineCount() > 1)
		{
			Localization.ResizeToSinglelineText(text, text.Text);
		}
		else
		{
			text.SetCharacterSize(5.5f);
			text.ResizeByLineCount(1);
		}
	}

	/// <summary>
	/// The ITopbar setters for gold, cash, XP and energy do nothing on this panel.
	/// </summary>
	public void SetGold()
	{

	}

	public void SetCash()
	{

	}

	public void SetExp()
	{

	}

	public void SetEnergy()
	{

	}

	/// <summary>
	/// Prefers the icon child's position and falls back to the background's. A failed lookup is
	/// retried on every call because nothing is cached.
	/// </summary>
	public Vector3 GetGuildGoldPos()
	{
		Vector3 pos = m_tmBGGuildGold.position;

		if (m_tmIconGuildGold == null)
		{
			if (UnityUtil.GetChild(m_tmBGGuildGold, "Icon_GuildGold", out m_tmIconGuildGold))
				pos = m_tmIconGuildGold.position;
		}
		else
		{
			pos = m_tmIconGuildGold.position;
		}

		return m_cam.WorldToScreenPoint(pos);
	}

	public Vector3 GetGuildPointPos()
	{
		Vector3 pos = m_tmBGGuildPoint.position;

		if (m_tmIconGuildPoint == null)
		{
			if (UnityUtil.GetChild(m_tmBGGuildPoint, "Icon_GuildPoint", out m_tmIconGuildPoint))
				pos = m_tmIconGuildPoint.position;
		}
		else
		{
			pos = m_tmIconGuildPoint.position;
		}

		return m_cam.WorldToScreenPoint(pos);
	}

	/// <summary>
	/// Parses the previous value back from the displayed text with its commas removed, for example
	/// "1,234" becomes 1234. This depends on SetShow having written a number first. Empty or
	/// non-numeric text makes Parse throw. Group separators of the current culture are accepted.
	/// </summary>
	public void SetGuildGold()
	{
		string strPrevNum = m_textGuildGold.Text.Replace(",", string.Empty);
		long prevNum = long.Parse(strPrevNum, NumberStyles.Number, CultureInfo.CurrentCulture);
		// With no guild data the target is 0, so the counter animates down to 0.
		long curNum = 0;
		if (GuildInfo.Data != null)
			curNum = GuildInfo.Data.m_nGold;
		StartCoroutine(SetGuildGoldAfter(prevNum, curNum));

	}

	public void SetGuildPoint()
	{
		string strPrevNum = m_textGuildPoint.Text.Replace(",", string.Empty);
		// Reads the user's guild point, not guild data, and parses as int to match the int
		// coroutine.
		int prevNum = int.Parse(strPrevNum, NumberStyles.Number, CultureInfo.CurrentCulture);
		StartCoroutine(SetGuildPointAfter(prevNum, UserInfo.Data.m_iGuildPoint));
	}

	/// <summary>
	/// Counts linearly from start to end over one second of real time, which Time.timeScale does
	/// not affect. Example: from 1000 to 2000, after 0.25 s it shows about 1250.
	/// </summary>
	private IEnumerator SetGuildGoldAfter(long start, long end)
	{
		SpriteText text = m_textGuildGold;

		float last = Time.realtimeSinceStartup;
		float life = 1.0f;

		float delta;

		do
		{
			delta = Time.realtimeSinceStartup - last;

			float r = delta / life;
			// The cast to long truncates any fractional part of the interpolated value.
			long cur = (long)(UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end));

			text.Text = string.Format("{0:n0}", cur);
			ResizeTextSize(text);

			yield return null;
		}
		while (delta < life);

		// The last loop pass can have r at or above 1, so this write sets the exact end value.
		text.Text = string.Format("{0:n0}", end);
		ResizeTextSize(text);
	}

	/// <summary>
	/// Same one-second count as the gold version, but the point text is not resized.
	/// </summary>
	private IEnumerator SetGuildPointAfter(int start, int end)
	{
		SpriteText text = m_textGuildPoint;

		float last = Time.realtimeSinceStartup;
		float life = 1.0f;

		float delta;

		do
		{
			delta = Time.realtimeSinceStartup - last;

			float r = delta / life;
			int cur = (int)(UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, start, end));

			text.Text = string.Format("{0:n0}", cur);

			yield return null;
		}
		while (delta < life);

		text.Text = string.Format("{0:n0}", end);
	}
	#endregion

	private void OnDestroy()
	{
		// Removes the panel from GParticleCamera's topbars when the object is destroyed while
		// still shown.
		OnHide();
	}

	/// <summary>
	/// Orders consume buffs before possession buffs. Within a type, a buff whose timer is running
	/// comes first: the cooldown for consume, the active period for possession. Running ones are
	/// ordered by the earlier time, and ties and all other cases fall back to ascending shop order.
	/// Example: consume X becomes buyable again in 10 minutes and Y in 30, so X comes first.
	/// </summary>
	private int DelegateBuffSort(GuildBuffData x, GuildBuffData y)
	{
		// 비일정 버프가 상위로 오도록 한다.
		if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume &&
			y.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession)
		{
			return -1;
		}
		if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession &&
			y.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume)
		{
			return 1;
		}

		// From here x and y have the same type, because mixed consume and possession pairs have
		// already returned.
		FishingGuildBuff buffSrvX = GetBuffServerInfo(x.m_id);
		FishingGuildBuff buffSrvY = GetBuffServerInfo(y.m_id);

		// Read on each comparison and compared with the parsed server date strings.
		DateTime curTime = DateTime.Now;

		if (buffSrvX == null && buffSrvY != null)
		{
			// Only y has a server record, so y comes first if its timer is still running.
			if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume)
			{
				DateTime nextDate = UnityUtil.SafeDateParse(buffSrvY.m_strNextBuyDate);
				if (nextDate > curTime)		// 쿨타임 중이면
				{
					return 1;
				}
			}
			else if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession)
			{
				DateTime endDate = UnityUtil.SafeDateParse(buffSrvY.m_strEndDate);
				if (endDate > curTime)		// 버프 활성화 중이면
				{
					return 1;
				}
			}
		}
		else if (buffSrvX != null && buffSrvY == null)
		{
			// Only x has a server record, so x comes first if its timer is still running.
			if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume)
			{
				DateTime nextDate = UnityUtil.SafeDateParse(buffSrvX.m_strNextBuyDate);
				if (nextDate > curTime)		// 쿨타임 중이면
				{
					return -1;
				}
			}
			else if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession)
			{
				DateTime endDate = UnityUtil.SafeDateParse(buffSrvX.m_strEndDate);
				if (endDate > curTime)		// 버프 활성화 중이면
				{
					return -1;
				}
			}
		}
		else if (buffSrvX != null && buffSrvY != null)
		{
			if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyConsume)
			{
				DateTime nextDateX = UnityUtil.SafeDateParse(buffSrvX.m_strNextBuyDate);
				DateTime nextDateY = UnityUtil.SafeDateParse(buffSrvY.m_strNextBuyDate);

				if (nextDateX > curTime && nextDateY > curTime)
				{
					// 남은 쿨타임 시간이 적을수록 상위
					return nextDateX.CompareTo(nextDateY);
				}
				else if (nextDateX > curTime && nextDateY <= curTime)
				{
					return -1;
				}
				else if (nextDateX <= curTime && nextDateY > curTime)
				{
					return 1;
				}
			}
			else if (x.m_iType == (int)FishingDefine.FishingGuildBuffType.BuyPossession)
			{
				DateTime endDateX = UnityUtil.SafeDateParse(buffSrvX.m_strEndDate);
				DateTime endDateY = UnityUtil.SafeDateParse(buffSrvY.m_strEndDate);

				if (endDateX > curTime && endDateY > curTime)
				{
					// 남은 만료 시간이 적을수록 상위
					return endDateX.CompareTo(endDateY);
				}
				else if (endDateX > curTime && endDateY <= curTime)
				{
					return -1;
				}
				else if (endDateX <= curTime && endDateY > curTime)
				{
					return 1;
				}
			}
		}

		// Reached when neither buff has a running timer, or the type is neither consume nor
		// possession.
		return x.m_iShopOrder.CompareTo(y.m_iShopOrder);
	}

	/// <summary>
	/// The same first-match ID search that CreateBuffListItem and RefreshUI do inline; returns null
	/// when there is no guild data or no match.
	/// </summary>
	private FishingGuildBuff GetBuffServerInfo(int id)
	{
		FishingGuildBuff ret = null;
		if (GuildInfo.Data != null)
		{
			foreach (var info_s in GuildInfo.Data.m_listBuff)
			{
				if (info_s.m_iBuffID == id)
				{
					ret = info_s;
					break;
				}
			}
		}
		return ret;
	}
}
