/*
 * Shows one guild buff as a list row. SetData stores the static buff data and an optional server
 * purchase record. CheckBuffState then derives a single BuffState from them. RefreshUI uses that
 * state to set the texts, show the matching backgrounds, load the icon asynchronously and set the
 * tag. While the buff is Active or Cooltime, Update rewrites the countdown each frame and
 * re-derives the state once the date passes. Because every display step reads m_eState,
 * CheckBuffState must run before RefreshUI.
 */
using UnityEngine;
using System;

public class GuildBuffListItem : MonoBehaviour
{
	/// <summary>
	/// Only CheckBuffState sets this. The three currency values mean the buff is buyable with that
	/// price, and Active and Cooltime need a server record with a future date.
	/// </summary>
	public enum BuffState
	{
		InvalidData,

		Cash,
		GuildGold,
		DualCurrency,

		Active,
		Cooltime,
		Lock
	}

	public SpriteRoot m_imgBGListItem;
	public SpriteRoot m_imgBGBuffIcon;
	public SpriteRoot m_imgBGBuffName;
	public SpriteText m_textBuffName;
	public SpriteText m_textCash;
	public SpriteText m_textGuildGold;
	public SpriteText m_textTimer;
	public SpriteText m_textLock;
	public SpriteText m_textIconValue;
	public Transform m_tmPosTag;
	public Transform m_tmBGIcon;
	public Transform m_tmName;
	public Transform m_tmBGCash;
	public Transform m_tmBGGuildGold;
	public Transform m_tmBGTimer;
	public Transform m_tmBGLock;
	public GameObject m_objPosTag;
	public GameObject m_objBGCash;
	public GameObject m_objBGGuildGold;
	public GameObject m_objBGTimer;
	public GameObject m_objTimerActive;
	public GameObject m_objTimerCooltime;
	public GameObject m_objBGLock;
	public GameObject m_objLockCash;
	public GameObject m_objLockGuildGold;

	public delegate void DelegateOnSelect(GuildBuffListItem item);
	public delegate void DelegateRefreshPanel();	// 선택으로 인해 전체 패널의 정보가 갱신되어야 할 때 호출하도록.

	/// <summary>
	/// These default to empty lambdas so callers may leave them unset. OnClick invokes
	/// m_delOnSelect without a null check, so it must not be assigned null.
	/// </summary>
	public DelegateOnSelect m_delOnSelect = (a) => { };
	public DelegateRefreshPanel m_delRefresh = () => { };

	/// <summary>
	/// A lone price background sits at x 48. With two currencies, cash moves to x 9 and guild gold
	/// stays at 48, so the two sit side by side.
	/// </summary>
	private static Vector3 POS_SINGLE_CURRENCY = new Vector3(48.0f, -5.0f, -1.0f);
	private static Vector3 POS_DUAL_CURRENCY = new Vector3(9.0f, -5.0f, -1.0f);

	// c6c6c6ff
	private static Color COLOR_NORMAL = new Color(198 / 255f, 198 / 255f, 198 / 255f);

	// 2ef3bcff
	private static Color COLOR_ACTIVE = new Color(46 / 255f, 243 / 255f, 188 / 255f);	

	// FFD800FF 노랑
	private static Color COLOR_ACTIVE_SPECIAL = new Color(255/255f, 216/255f, 0);

	// 1C1B2DFF 진한남색
	private static Color COLOR_TEXT_LINE = new Color(28/255f, 27/255f, 45/255f);		
	private static Color COLOR_TEXT_NORMAL = Color.white;							// FFFFFFFF
	private static Color COLOR_TEXT_ACTIVE = new Color(212/255f, 1f, 242/255f);		// D4FFF2FF	연두
	private static Color COLOR_TEXT_ACTIVE_SPECIAL = new Color(1f, 235/255f, 126/255f);		// FFEB7EFF 노랑

	private BuffState m_eState;
	private GuildBuffData m_buffData;
	private FishingGuildBuff m_buffServer;
	private CommonTag m_tag;

	private string m_strIconID;
	private GameObject m_objIcon;
	private bool m_bOnLoadingIcon;

	public BuffState State { get { return m_eState; } }
	public GuildBuffData BuffData { get { return m_buffData; } }
	public FishingGuildBuff BuffServer { get { return m_buffServer; } }
	public GameObject IconObject { get { return m_objIcon; } }

	void Awake()
	{
		UnityUtil.SetButtonScript(this);

		// m_tag is created once here under m_tmPosTag. SetTag relies on it, so SetTag can only run
		// after Awake.
		UnityEngine.Object prefab = Resources.Load("UI/Common/CommonTag");
		GameObject objTag = Instantiate(prefab) as GameObject;
		Transform tmTag = objTag.transform;
		tmTag.parent = m_tmPosTag;
		tmTag.localPosition = Vector3.zero;
		tmTag.localScale = Vector3.one * 0.9f;
		m_tag = tmTag.GetComponent<CommonTag>();
	}

	public void Init()
	{
		SetData(null);
	}

	public void SetData(GuildBuffData buffData, FishingGuildBuff buffServer = null)
	{
		string strID = "null";
		if (buffData != null)
			strID = buffData.m_id.ToString();

		m_buffData = buffData;
		m_buffServer = buffServer;

		// The state must be derived before RefreshUI, because every UI step branches on m_eState.
		CheckBuffState();

		RefreshUI();
	}

	/// <summary>
	/// The order of the checks decides the result. A record whose end date has passed but whose
	/// next-buy date is still ahead gives Cooltime, even if the guild level is now too low, because
	/// the level test comes later.
	/// </summary>
	private void CheckBuffState()
	{
		if (m_buffData == null)
		{
			m_eState = BuffState.InvalidData;	// 도감의 "???" 슬롯. 
			return;
		}

		if (GuildInfo.Data == null)	// 가입한 길드가 없음(다른 길드 or 프리저)
		{
			m_eState = BuffState.Lock;	// 모두 잠금 상태.
			return;
		}

		if (m_buffServer != null)
		{
			DateTime dtEnd = UnityUtil.SafeDateParse(m_buffServer.m_strEndDate);
			DateTime dtNow = DateTime.Now;
			TimeSpan span = dtEnd - dtNow;
			if (span > TimeSpan.Zero)
			{
				m_eState = BuffState.Active;
				return;
			}

			DateTime dtNext = UnityUtil.SafeDateParse(m_buffServer.m_strNextBuyDate);
			span = dtNext - dtNow;
			if (span > TimeSpan.Zero)
			{
				m_eState = BuffState.Cooltime;
				return;
			}
		}

		// Example: a buff of level 5 with a guild of level 3 gives Lock.
		if (m_buffData.m_iLevel > GuildInfo.Data.m_iLevel)	// 레벨 부족.
		{
			m_eState = BuffState.Lock;
			return;
		}

		// 길드버프는 가진 길드재화 or 캐쉬로 사는 경우뿐.(두가지 다 되는 경우도 있음.)
		int iGold = m_buffData.m_iGoldPrice;
		int iCash = m_buffData.m_iCashPrice;
		// Example: gold 100 and cash 0 gives GuildGold, and both above zero gives DualCurrency.
		// Both at zero or below falls through to InvalidData.
		if (iGold > 0 && iCash > 0)
		{
			m_eState = BuffState.DualCurrency;
			return;
		}
		if (iGold > 0)
		{
			m_eState = BuffState.GuildGold;
			return;
		}
		if (iCash > 0)
		{
			m_eState = BuffState.Cash;
			return;
		}

		if (D.L) Debug.LogError("BuffData id:" + m_buffData.m_id + ", cash:" + iCash + ", gold:" + iGold + " --> invalid data");
		m_eState = BuffState.InvalidData;
	}

	public void RefreshUI()
	{
		SetTexts();
		LayoutItems();
		LoadIcon();
		SetTag();
	}

	private void SetTexts()
	{
		// The name is set before the null check, so the empty slot also gets its name text.
		m_textBuffName.LocalizedText = Localization.GetGuildBuffName(m_buffData);
		if (m_buffData == null)
		{
			return;
		}

		// The cast truncates. An m_fOptionPercent of 0.155 shows "15%". Types other than 1 and 2
		// keep this percent text.
		string strIconValue = string.Format("{0}%", (int)(m_buffData.m_fOptionPercent * 100));
		if (m_buffData.m_iType == 1)
		{
			// "+%"형인 경우.
			strIconValue = string.Format("{0}%", (int)(m_buffData.m_fOptionPercent * 100));
		}
		else if(m_buffData.m_iType == 2)
		{
			// "x"형인 경우.
			GuildBuffSpecialData dataBuffSpecial = GameData.GetGuildBuffSpecialData(m_buffData.m_strOptionID);
			// Example: a special buff with m_iCount 3 shows "x3".
			strIconValue = string.Format("x{0}", dataBuffSpecial.m_iCount);
		}
		m_textIconValue.Text = strIconValue;

		switch (m_eState)
		{
		case BuffState.Cash:
			m_textCash.Text = Localization.GetRealCurrency(m_buffData.m_iCashPrice);
			break;
		case BuffState.GuildGold:
			m_textGuildGold.Text = Localization.GetRealCurrency(m_buffData.m_iGoldPrice);
			break;
		case BuffState.DualCurrency:
			m_textCash.Text = Localization.GetRealCurrency(m_buffData.m_iCashPrice);
			m_textGuildGold.Text = Localization.GetRealCurrency(m_buffData.m_iGoldPrice);
			break;
		case BuffState.Active:
		case BuffState.Cooltime:
			// This is a placeholder. Update overwrites it with the real remaining time from the
			// next frame on.
			m_textTimer.Text = "00:00:00";
			break;
		case BuffState.Lock:
			// The lock text shows the guild level the buff requires.
			m_textLock.LocalizedText = Localization.Get("#GuildBuff_Lock_Level", m_buffData.m_iLevel);
			break;
		}
	}

	
	/// <summary>
	/// Example: an option percent of 0.2 gives "&lt;name&gt; +20%".
	/// </summary>
	private string GetLocalizedBuffName()
	{
		if (m_buffData == null)
		{
			return "Invalid Data";
		}

		// skill name에서 "+%" 빼고 가져옴.
		string buffName = Localization.Get("#S7_OptionNameOnly_" + m_buffData.m_strOptionID);
		return string.Format("{0} +{1}%", buffName, (int)(m_buffData.m_fOptionPercent*100));
	}

	/// <summary>
	/// Each case shows its own background and hides the others. The timer sub-objects are toggled
	/// only in Active and Cooltime. Only InvalidData hides the tag holder here; SetTag decides it
	/// for every other state.
	/// </summary>
	public void LayoutItems()
	{
		switch (m_eState)
		{
		case BuffState.InvalidData:
			m_objBGCash.SetActive(false);
			m_objBGGuildGold.SetActive(false);
			m_objBGTimer.SetActive(false);
			m_objBGLock.SetActive(false);
			m_objPosTag.SetActive(false);
			break;

		case BuffState.Cash:
			m_objBGCash.SetActive(true);
			m_tmBGCash.localPosition = POS_SINGLE_CURRENCY;

			m_objBGGuildGold.SetActive(false);
			m_objBGTimer.SetActive(false);
			m_objBGLock.SetActive(false);
			break;

		case BuffState.GuildGold:
			m_objBGGuildGold.SetActive(true);
			m_tmBGGuildGold.localPosition = POS_SINGLE_CURRENCY;

			m_objBGCash.SetActive(false);
			m_objBGTimer.SetActive(false);
			m_objBGLock.SetActive(false);
			break;

		case BuffState.DualCurrency:
			m_objBGCash.SetActive(true);
			m_objBGGuildGold.SetActive(true);

			m_tmBGCash.localPosition = POS_DUAL_CURRENCY;
			m_tmBGGuildGold.localPosition = POS_SINGLE_CURRENCY;

			m_objBGTimer.SetActive(false);
			m_objBGLock.SetActive(false);
			break;

		case BuffState.Active:
			m_objBGTimer.SetActive(true);
			m_objTimerActive.SetActive(true);

			m_objBGCash.SetActive(false);
			m_objBGGuildGold.SetActive(false);
			m_objBGLock.SetActive(false);
			m_objTimerCooltime.SetActive(false);
			break;

		case BuffState.Cooltime:
			m_objBGTimer.SetActive(true);
			m_objTimerCooltime.SetActive(true);

			m_objBGCash.SetActive(false);
			m_objBGGuildGold.SetActive(false);
			m_objBGLock.SetActive(false);
			m_objTimerActive.SetActive(false);
			break;

		case BuffState.Lock:
			m_objBGLock.SetActive(true);

			m_objBGCash.SetActive(false);
			m_objBGGuildGold.SetActive(false);
			m_objBGTimer.SetActive(false);

			// m_buffData is never null in Lock, since null data yields InvalidData. A
			// dual-currency buff shows the cash lock, because only the cash price is tested.
			if (m_buffData.m_iCashPrice > 0)
			{
				m_objLockCash.SetActive(true);
				m_objLockGuildGold.SetActive(false);
			}
			else
			{
				m_objLockCash.SetActive(false);
				m_objLockGuildGold.SetActive(true);
			}
			break;
		}
	}

	private void LoadIcon()
	{
		if (m_eState == BuffState.InvalidData)
		{
			DestroyIcon();
			return;
		}

		// An unchanged icon id only recolors the existing icon. This avoids reloading it on every
		// state change.
		if (m_strIconID != m_buffData.m_strIcon)
		{
			DestroyIcon();

			m_strIconID = m_buffData.m_strIcon;
			// The callback clears this flag. OnDestroy reads it to cancel a load that is still
			// pending.
			m_bOnLoadingIcon = true;

			// The callback may arrive later, after SetData was called again; a result whose data
			// was cleared or whose icon id changed meanwhile is discarded.
			string strRequestID = m_strIconID;
			ItemLoader.LoadIcon(this, m_strIconID, (result) =>
			{
				if (m_buffData == null || m_strIconID != strRequestID)
				{
					if (result.go != null)
						Destroy(result.go);
					return;
				}
				m_objIcon = result.go;
				if (m_objIcon != null)
				{
					Transform tmIcon = m_objIcon.transform;
					tmIcon.parent = m_tmBGIcon;
					tmIcon.localPosition = new Vector3(0, 0.3f, -0.1f);
					// Icon ids starting with "bf_" are drawn larger, at 0.76 against 0.6.
					if (m_buffData.m_strIcon.StartsWith("bf_"))	// 새 버프 전용 아이콘.
						tmIcon.localScale = Vector3.one * 0.76f;
					else										// 기존(퀘스트)에서 뽑은 아이콘.
						tmIcon.localScale = Vector3.one * 0.6f;
					ResetIconColor();
				}
				else
				{
					if (D.L) Debug.LogError("Loading Icon Fail. icon=" + m_strIconID);
					// Clearing the id makes the next RefreshUI see a different id and retry the
					// load.
					m_strIconID = string.Empty;
				}
				m_bOnLoadingIcon = false;
			}, false);
		}
		else
		{
			ResetIconColor();
		}
	}

	/// <summary>
	/// An Active icon is tinted teal and a Cooltime icon yellow. Every other state gets grey, with
	/// matching outline colors on the value text.
	/// </summary>
	private void ResetIconColor()
	{
		if (m_objIcon != null)
		{
			SpriteRoot sprite = m_objIcon.GetComponent(typeof(SpriteRoot)) as SpriteRoot;
			if (sprite != null)
			{
				if (m_eState == BuffState.Active)
				{
					sprite.Color = COLOR_ACTIVE;
					m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE;
				}
				else if (m_eState == BuffState.Cooltime)
				{
					sprite.Color = COLOR_ACTIVE_SPECIAL;
					m_textIconValue.OutlineTextColor = COLOR_TEXT_ACTIVE_SPECIAL;

				}
				else
				{
					sprite.Color = COLOR_NORMAL;
					m_textIconValue.OutlineTextColor = COLOR_TEXT_NORMAL;
				}
				m_textIconValue.OutlineLineColor = COLOR_TEXT_LINE;
			}
		}
	}

	private void DestroyIcon()
	{
		// Nothing is recorded, so there is nothing to destroy.
		if (m_strIconID == null || m_strIconID == string.Empty || m_strIconID.Length == 0)
			return;

		// Clearing the id also means a still-pending load callback sees a mismatch and destroys
		// its own result.
		m_strIconID = string.Empty;

		Destroy(m_objIcon);
		m_objIcon = null;
	}

	/// <summary>
	/// An Active buff shows the "in use" tag in place of the event tag. A row with neither has its
	/// tag hidden.
	/// </summary>
	private void SetTag()
	{
		if (m_buffData == null)
		{
			m_objPosTag.SetActive(false);
			return;
		}

		bool bShow = false;
		if (m_eState == BuffState.Active)
		{
			bShow = true;
			m_tag.Init(new Color(104/255f, 63/255f, 254/255f), "#S7_In_Use", true);
		}
		else if (m_buffData.m_bEvent)
		{
			bShow = true;
			m_tag.Init(new Color(252f / 255f, 25f / 255f, 25f / 255f), "EVENT", false);
		}

		m_objPosTag.SetActive(bShow);
	}

	private void Update()
	{
		// 만료 시간에 도달하면 즉시 refresh exec.
		if (m_eState == BuffState.Active ||
			m_eState == BuffState.Cooltime)
		{
			// Active counts down to the end date, and Cooltime counts down to the next-buy date.
			string strDateEnd = m_buffServer.m_strEndDate;
			if (m_eState == BuffState.Cooltime)
			{
				strDateEnd = m_buffServer.m_strNextBuyDate;
			}

			DateTime dtEnd = UnityUtil.SafeDateParse(strDateEnd);
			DateTime dtNow = DateTime.Now;
			TimeSpan span = dtEnd - dtNow;
			if (span.TotalMilliseconds > 0)
			{
				// Hours excludes whole days, so a span of 1 day 2 hours shows "02:00:00".
				string strTime = string.Format("{0:00}:{1:00}:{2:00}",
					span.Hours, span.Minutes, span.Seconds);
				m_textTimer.Text = strTime;
			}
			else
			{
				// On expiry the state is re-derived. For example, Active becomes Cooltime if the
				// next-buy date is still ahead, otherwise it becomes a price state or Lock.
				// m_delRefresh then lets the owning panel update the data that depends on this
				// row.
				CheckBuffState();
				RefreshUI();

				if (m_delRefresh != null)
					m_delRefresh();
			}
		}
	}

	private void OnClick()
	{
		// The log reads m_buffData.m_id, so with logging on, a click on an empty slot would need
		// non-null data.
		if (D.L) Debug.Log("GuildBuffListItem.OnClick() - id=" + m_buffData.m_id + ", state=" + m_eState);

		m_delOnSelect(this);
	}

	private void OnDestroy()
	{
		// A load that is still pending is cancelled here, so its callback does not touch this
		// destroyed row.
		if (m_bOnLoadingIcon)
		{
			ItemLoader.CancelLoadIcon(this);
			m_bOnLoadingIcon = false;
			m_strIconID = string.Empty;
		}
	}
}
