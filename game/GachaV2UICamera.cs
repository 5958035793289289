/*
 * Runs the gacha screen. It loads key and currency icons, builds one item-preview scroll list per
 * box type, and shows prices, key counts, event tags and marks for whichever box Gacha3dBoxCamera
 * has in front. Every box change or finished pull goes through UpdateUI, whose first step
 * UpdateKeyInfoUI redraws the prices and ends by rebuilding m_reqGacha through MakeReqItemPacket,
 * so the stored request matches what the screen shows. OnOpenBox and OnOpenBox10Gacha check
 * inventory space, adjust that request and hand it to SendPacket, which checks balances, sends it
 * and passes the reward to the 3D box for animation. The two play buttons stay disabled while a
 * request, popup or reward animation is pending, and OnGachaExit refuses to leave while they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GachaV2UICamera : MonoBehaviour
{
	/// <summary>
	/// Colour markup tags for SpriteText. UpdateUIText writes the same tag strings inline rather
	/// than through these constants.
	/// </summary>
	public const string strYellow = "[#f6750f]";
	public const string strSkyBlue = "[#05ffff]";
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no gacha screen is alive.
	/// </summary>
	public static GachaV2UICamera Instance;

	public Gacha3dBoxCamera m_gacha3dBoxUI;

	public Transform m_tmGlow;

	public SpriteRoot m_imgGlow;
	public SpriteRoot m_imgWhitOut;
	public UIPanel m_whiteOutPanel;
	public UIPanel m_keyInfoPanel;
	public UIPanel m_probabilityPanel;
	public Transform m_tmBottomPanel;

	public UIScrollList m_sclTicketItem;
	public UIScrollList m_sclGoldItem;
	public UIScrollList m_sclCashItem;
	public UIScrollList m_sclGoldPearlItem;
	public UIScrollList m_sclCashPearlItem;

	public UIListItemContainer m_item;
	public UIButton m_btnPlayGacha;
	public UIButton m_btnPlay11Gacha;
	public UIButton[] m_btnGachaBoxs;
	/// <summary>
	/// One scroll list per box, added once by CreateListItem. UpdateDisplayObject walks it to
	/// activate only the front box's list.
	/// </summary>
	private Dictionary<GachaBoxName, UIScrollList> m_dicSclListInBox = new Dictionary<GachaBoxName, UIScrollList>();

	public SpriteText m_textDesc;
	public SpriteText m_textPrice;
	public SpriteText m_textPriceFree;
	public SpriteText m_textOldPrice;
	public SpriteText m_text10xPrice;
	public SpriteText m_text10xCount;
	public SpriteText m_text10xOldPrice;
	public SpriteText m_textEventTag;
	public SpriteText m_textEventTag10x;
	public SpriteText m_textBtnName;
	public SpriteText m_textBtn1xName;
	public SpriteText m_textBtn10xName;
	public SpriteRoot m_gacha1xBg;
	public SpriteRoot m_gacha10xBg;

	public SpriteText m_textProbability;
	public SpriteText m_textGoMyKit;
	public SpriteText m_textItemListDesc;
	public SpriteText m_textBasicKeyCnt;
	public SpriteText m_textCashKeyCnt;
	public SpriteText m_textGoldKeyCnt;
	public SpriteText m_textCashPearlKeyCnt;
	public SpriteText m_textGoldPearlKeyCnt;

	public SpriteText m_textBoxName;
	public SpriteText m_textEquipBoxGroupName;
	public SpriteText m_textPearlBoxGroupName;

	public PackedSprite m_imgKeyInfoBG;
	public PackedSprite m_imgOldPriceLine;

	public GameObject m_objCashPearlBoxKeyLarge;
	public GameObject m_objGoldPearlBoxKeyLarge;
	public GameObject m_objCashBoxKeyLarge;
	public GameObject m_objGoldBoxKeyLarge;
	public GameObject m_objBasicBoxKeyLarge;

	public GameObject m_objCash;
	public GameObject m_objGold;
	public GameObject m_objTicket;

	public GameObject m_objPriceCashKey;
	public GameObject m_objPriceGoldKey;
	public GameObject m_objPriceCashPearlKey;
	public GameObject m_objPriceGoldPearlKey;

	public GameObject m_objGuideArrow;

	public GameObject m_objEventTag;
	public GameObject m_objEventTag10x;
	private GameObject m_objGachaEventMark;

	public GachaBoxNameAni m_objGachaBoxNameAni;

	public UIButton m_btnSelectCashGacha;
	/// <summary>
	/// Every price icon and large key icon, built in Init. HideAllKeyUI hides all of them so each
	/// UpdateKeyInfoUI case only has to switch on what it needs.
	/// </summary>
	private List<GameObject> m_listKeyUI;
	/// <summary>
	/// The five box data fields are filled by CreateListItem during Init, and m_cashGachaData can
	/// later be swapped by the cash selection popup. UpdateKeyInfoUI and MakeReqItemPacket
	/// dereference them, so CreateListItem must run before the first UpdateUI.
	/// </summary>
	private GachaData m_cashGachaData;
	private GachaData m_goldGachaData;
	private GachaJewelleryData m_cashPearlGachaData;
	private GachaJewelleryData m_goldPearlGachaData;
	private GachaData m_ticketGachaData;

	public GameObject[] m_obj10xIcon;

	/// <summary>
	/// The pending pull request. MakeReqItemPacket replaces it at the end of every UpdateKeyInfoUI.
	/// The success handler in SendPacket sets it to null and immediately calls UpdateKeyInfoUI to
	/// rebuild it, so the open handlers always find one.
	/// </summary>
	private FishingReqGacha m_reqGacha;
	private float m_fStartTime;
	/// <summary>
	/// Seconds of real time after Start before Update enables the play buttons. This keeps a tap
	/// made during scene entry from starting a pull.
	/// </summary>
	private const float FIRST_INPUT_BLOCK_TIME = 0.4f;
	private GameObject m_objGachaQuestMark;
	private GameObject m_objShopQuestMark;


	private GameObject m_objCashPearlBtnNewMark;
	private GameObject m_objCashPearlNewMark;
	private GameObject m_objGoldPearlNewMark;

	/// <summary>
	/// Starts at Total so that the first ChangeGachaBoxBtnAni call, made from the first UpdateUI,
	/// does not hit its early return.
	/// </summary>
	private GachaBoxName m_eOldGachaBoxName = GachaBoxName.Total;

	/// <summary>
	/// This field and the two below are public but are only written here: m_fEffectTime by the ball
	/// animation, and the two alphas by the alpha loop.
	/// </summary>
	[HideInInspector] public float m_fEffectTime = 0;
	public float m_fEffectAlpha1 = 0;
	public float m_fEffectAlpha2 = 0;
	
	private LoopAnimation m_aniAlpha = new LoopAnimation(0.6f);
	private RepeatAnimation m_aniEffectBall = new RepeatAnimation(0.6f);

	public float m_fListItemAlpha = 1;
	/// <summary>
	/// Rows that play the best-item ball effect. UpdateItemListUI adds the first m_iEffectItemCnt
	/// rows it newly creates for each box. The effect callback reads only element 0's state to
	/// decide the next phase for all of them.
	/// </summary>
	private List<GachaV2ListItem> m_listBestItem = new List<GachaV2ListItem>();
	/// <summary>
	/// Message keys of default popups that are currently open. ShowPopupDefault refuses to open a
	/// second popup with the same key until the first one's hide delegate removes it.
	/// </summary>
	private List<string> m_listPopupMsg = new List<string>();
	/// <summary>
	/// True until Update has enabled the play buttons after FIRST_INPUT_BLOCK_TIME. After that the
	/// check in Update never runs again.
	/// </summary>
	private bool m_bOpenBtnLock = true;
	private TopbarCommonUI m_commonTopbar;
	public int m_iArrowTwinkleCnt = 0;
	private PopupGachaSelectCamera m_popupSelect = null;

	/// <summary>
	/// Fixed at five slots and indexed in step with m_btnGachaBoxs. Awake would throw if more than
	/// five box buttons were assigned.
	/// </summary>
	private GameObject[] m_objGachaBoxsOutline = new GameObject[5];
	private ButtonAni[] m_GachaBoxsButtonAni = new ButtonAni[5];
	/// <summary>
	/// Local offsets for new marks: the first is used on a box button, the second on the play
	/// button.
	/// </summary>
	private Vector3 m_vMarkPos = new Vector3(17f, 10.66f, -1f);
	private Vector3 m_vMarkPos2 = new Vector3(16.6f, 5f, -1f);
	private float m_fElapsedTime = 0f;
	/// <summary>
	/// Static, so it outlives the component. Each UpdateKeyInfoUI flips it, and any running
	/// OnTextColorAni sees the change, resets its text and stops. Only the coroutines started in
	/// that same call keep running.
	/// </summary>
	private static bool m_bTextAni = true;

	/// <summary>
	/// Publishes the singleton and clears the probability URL. It then caches each box button's
	/// optional "Img_outline" child, hidden at first, and its ButtonAni, for ChangeGachaBoxBtnAni.
	/// </summary>
	private void Awake()
	{
		Instance = this;

		GachaInfo.m_strProbabilityURL = string.Empty;

		for (int i = 0; i < m_btnGachaBoxs.Length; i++)
		{
			var ts = m_btnGachaBoxs[i].gameObject.transform.FindChild("Img_outline");
			// Buttons without an outline child leave a null slot. ChangeGachaBoxBtnAni skips that
			// button entirely, including its ButtonAni.
			if (ts != null)
			{
				m_objGachaBoxsOutline[i] = ts.gameObject;
				m_objGachaBoxsOutline[i].layer = UnityLayer.Hide;
			}

			m_GachaBoxsButtonAni[i] = m_btnGachaBoxs[i].gameObject.GetComponent<ButtonAni>();
		}

		AppQuitCheckObject.On();
	}

	/// <summary>
	/// Init must run before ShowCommonTopbar and the mark updates because it loads the box data
	/// those rely on. The play buttons are disabled last so Update can re-enable them once the
	/// input block expires.
	/// </summary>
	private void Start()
	{
		UnityUtil.SetQuarterImageToCircle(m_imgGlow);
		Init();
		ShowCommonTopbar(TopbarUIType.Gacha, OnGachaExit);
		m_bOpenBtnLock = true;
		m_fStartTime = Time.realtimeSinceStartup;
		m_btnPlayGacha.controlIsEnabled = false;
		m_btnPlay11Gacha.controlIsEnabled = false;

		SetGuideAnimation();
		UpdateNewMark();
		UpdateEventMark();
	}

	/// <summary>
	/// Clears the static reference so no caller reaches a destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		Instance = null;
		UnityUtil.RemoveResourceMatIcon();
	}

	/// <summary>
	/// Wires the two looping animations. The alpha loop ramps the glow alphas up and down. The ball
	/// loop drives m_fEffectTime and, each time it completes, steps the best-item effect through
	/// MoveBall1, then MoveBall2, then a 1.5 s pause before the cycle restarts.
	/// </summary>
	void SetGuideAnimation()
	{
		float prevTime = 0f;
		m_aniAlpha.SetAni((v) =>
		{
			// The loop value only drops when the 0.6 s loop wraps. On those frames the elapsed
			// time falls at twice the rate it rises, clamped at 0.
			if (prevTime > v)
			{
				m_fElapsedTime -= Time.deltaTime * 2;
				if (m_fElapsedTime < 0)
				{
					m_fElapsedTime = 0;
				}
			}
			else
			{
				m_fElapsedTime += Time.deltaTime;
				// Once past 0.7 the value snaps straight to 1, so the alphas jump to full instead
				// of easing the last part.
				if (m_fElapsedTime > 0.7f)
				{
					m_fElapsedTime = 1;
				}
			}

			prevTime = v;

			// The last two arguments are the output range, as the grow and shrink pair in
			// PlaySelectBtnAni shows. Alpha1 therefore eases between 0 and 1 and alpha2 between 0
			// and 3.5 from the same elapsed time.
			m_fEffectAlpha1 = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.SinusOut,
												m_fElapsedTime,
												1, 0, 1);
			m_fEffectAlpha2 = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.SinusOut,
														m_fElapsedTime,
														1, 0, 3.5f);
		}, () =>
		{
			;
		});

		m_aniEffectBall.SetAni((v) =>
		{
			m_fEffectTime = v;
		}, () =>
		{
			// With no best items there is nothing to step, so the ball loop keeps running without
			// changing any state.
			if (m_listBestItem.Count == 0)
			{
				return;
			}

			// Invalid is treated like MoveBall1, so items that have just been reset also move on
			// to the second phase.
			if (m_listBestItem[0].GetEffectState() == GachaV2ListItem.EffectState.MoveBall1
				|| m_listBestItem[0].GetEffectState() == GachaV2ListItem.EffectState.Invalid)
			{
				SetBestItemEffectAniState(GachaV2ListItem.EffectState.MoveBall2);
			}
			else if (m_listBestItem[0].GetEffectState() == GachaV2ListItem.EffectState.MoveBall2)
			{
				// After MoveBall2 both loops stop and the alphas are zeroed. RepeatAni then
				// restarts everything after a pause, which is what makes the effect periodic.
				m_fEffectAlpha1 = m_fEffectAlpha2 = 0;
				m_aniAlpha.Stop();
				m_aniEffectBall.Stop();
				SetBestItemEffectAniState(GachaV2ListItem.EffectState.Invalid);
				RepeatAni();
			}
		});
		D.Log("Start Time : " + Time.realtimeSinceStartup);
	}

	void RepeatAni()
	{
		StartCoroutine(RepeatAniAfter());
	}

	/// <summary>
	/// After 1.5 s it zeroes the alpha state, puts every best item back to MoveBall1 and restarts
	/// both loops from the beginning. Init calls it once to start the first cycle.
	/// </summary>
	IEnumerator RepeatAniAfter()
	{
		yield return new WaitForSeconds(1.5f);

		m_fEffectAlpha1 = 0; m_fEffectAlpha2 = 0;
		m_fElapsedTime = 0;
		PlayGachaBestItemEffect();
		m_aniAlpha.Reset();
		m_aniAlpha.Play();
		m_aniEffectBall.Reset();
		m_aniEffectBall.Play();
	}

	/// <summary>
	/// Restarts the shared "GACHA_GUIDE_ARROW" timer, the same one OnGachaExit releases.
	/// </summary>
	public void ShowGuideArrow()
	{
		m_iArrowTwinkleCnt = 0;
		MyTimerManager.Instance.ResetTimer("GACHA_GUIDE_ARROW");
	}

	public void HideGuideArrow()
	{
	}

	/// <summary>
	/// Pumps the shared timer manager every frame. It then turns the glow by Time.deltaTime, so its
	/// speed does not depend on frame rate.
	/// </summary>
	private void Update()
	{
		MyTimerManager.Instance.Update();
		m_tmGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);

		if (m_bOpenBtnLock)
		{
			// Uses realtimeSinceStartup, like Start, so the 0.4 s block also runs out when
			// timeScale is zero.
			if (Time.realtimeSinceStartup - m_fStartTime > FIRST_INPUT_BLOCK_TIME)
			{
				m_btnPlayGacha.controlIsEnabled = true;
				m_btnPlay11Gacha.controlIsEnabled = true;
				m_bOpenBtnLock = false;
				// The quest mark is first drawn here, once input opens, not in Start.
				UpdateQuestMark();
			}
		}

		// Both animations only advance when ticked here, so they freeze if this component is
		// disabled.
		m_aniAlpha.Update();
		m_aniEffectBall.Update();
	}
	/// <summary>
	/// Builds the screen once. It binds button callbacks, requests every key icon asynchronously,
	/// creates the five item lists (which also fill the box data fields), starts the best-item
	/// effect, sets fixed texts and finally draws the front box with UpdateUI.
	/// </summary>
	void Init()
	{
		UnityUtil.SetButtonScript(this);
		UnityUtil.SetFullSizeMore(m_imgWhitOut, 1.1f);

		// Icon loads finish later. Each callback parents its icon under the target and sizes it
		// through LoadIconAfter, so an icon can appear after the first UpdateUI.
		ItemLoader.LoadIcon(this, "Ie_0001_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objTicket.transform, new Vector2(20.01974f, 18.85355f));
		}, true);

		ItemLoader.LoadIcon(this, "Ie_0002_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objPriceGoldKey.transform, new Vector2(21.38031f, 18.85355f));
		}, true);

		ItemLoader.LoadIcon(this, "Ie_0003_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objCashBoxKeyLarge.transform, new Vector2(20.62525f, 22.91695f));
		}, true);
		// The same icon ID is loaded twice because each load produces one object, and a second
		// target needs its own copy.
		ItemLoader.LoadIcon(this, "Ie_0003_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objPriceCashKey.transform, new Vector2(19.24228f, 21.38031f));
		}, true);

		ItemLoader.LoadIcon(this, "Ie_0004_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objGoldPearlBoxKeyLarge.transform, new Vector2(22.94044f, 20.2293f));
		}, true);
		ItemLoader.LoadIcon(this, "Ie_0004_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objPriceGoldPearlKey.transform, new Vector2(21.38031f, 18.85355f));
		}, true);


		ItemLoader.LoadIcon(this, "Ie_0005_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objCashPearlBoxKeyLarge.transform, new Vector2(22.6f, 19.5f));
		}, true);
		ItemLoader.LoadIcon(this, "Ie_0005_01", (IconLoadResult result) =>
		{
			LoadIconAfter(result, m_objPriceCashPearlKey.transform, new Vector2(22.29194f, 17.84f));
		}, true);

		// The ten-pull icons at indices 2, 3 and 4 are only loaded when the array has at least
		// five entries. Indices 0 and 1 are expected to come already assigned, and UpdateKeyInfoUI
		// toggles all five by index.
		if (m_obj10xIcon != null && m_obj10xIcon.Length > 4)
		{
			ItemLoader.LoadIcon(this, "Ie_0004_01", (IconLoadResult result) =>
			{
				LoadIconAfter(result, m_obj10xIcon[4].transform, new Vector2(20.01974f, 18.85355f));
			}, true);

			ItemLoader.LoadIcon(this, "Ie_0001_01", (IconLoadResult result) =>
			{
				LoadIconAfter(result, m_obj10xIcon[3].transform, new Vector2(20.01974f, 18.85355f));
			}, true);

			ItemLoader.LoadIcon(this, "Ie_0002_01", (IconLoadResult result) =>
			{
				LoadIconAfter(result, m_obj10xIcon[2].transform, new Vector2(20.01974f, 18.85355f));
			}, true);
		}

		m_listKeyUI = new List<GameObject>();
		m_listKeyUI.Add(m_objPriceCashPearlKey);
		m_listKeyUI.Add(m_objPriceGoldPearlKey);
		m_listKeyUI.Add(m_objPriceCashKey);
		m_listKeyUI.Add(m_objPriceGoldKey);
		m_listKeyUI.Add(m_objCash);
		m_listKeyUI.Add(m_objGold);
		m_listKeyUI.Add(m_objTicket);

		m_listKeyUI.Add(m_objCashPearlBoxKeyLarge);
		m_listKeyUI.Add(m_objGoldPearlBoxKeyLarge);
		m_listKeyUI.Add(m_objCashBoxKeyLarge);
		m_listKeyUI.Add(m_objGoldBoxKeyLarge);
		m_listKeyUI.Add(m_objBasicBoxKeyLarge);

		// The template row stays inactive. Rows are cloned from a resource in UpdateItemListUI.
		m_item.gameObject.SetActive(false);
		CreateListItem(GachaBoxName.Ticket);
		CreateListItem(GachaBoxName.Gold);
		CreateListItem(GachaBoxName.Cash);
		CreateListItem(GachaBoxName.GoldPearl);
		CreateListItem(GachaBoxName.CashPearl);

		// Must come after the lists are built, since the first effect cycle sets states on
		// m_listBestItem.
		RepeatAni();

		m_textGoMyKit.maxWidth = 24.0f;
		m_textItemListDesc.LocalizedText = "#GachaListDesc";
		m_textGoMyKit.LocalizedText = "#S7_GoMyOwn";
		m_textProbability.LocalizedText = "#Probability";
		m_textEquipBoxGroupName.LocalizedText = "#GachaBoxEquipGroup";
		m_textPearlBoxGroupName.LocalizedText = "#GachaBoxPearlGroup";

		Localization.ResizeToCustomLineLocalizedText(m_textGoMyKit, m_textGoMyKit.Text, 2);

		// The Spanish English option gets a smaller font for the list description, and the key is
		// reassigned after the size change.
		if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ES)
		{
			m_textItemListDesc.characterSize = 4.0f;
			m_textItemListDesc.LocalizedText = "#GachaListDesc";
		}
		float max_my_y = Gacha3dBoxCamera.Instance.m_tmCashBoxPos.position.y;
		Vector3 my_pos = m_btnSelectCashGacha.transform.position;

		// The button height appears on both sides, so this is just "is the cash box higher than
		// the button". For example, with the box at y 12 and the button at y 8, the button moves
		// up to y 12. A button already higher than the box stays where it is.
		if (m_btnSelectCashGacha.height + max_my_y > m_btnSelectCashGacha.height + my_pos.y)
		{
			my_pos.y = max_my_y;
			m_btnSelectCashGacha.transform.position = my_pos;
		}

		UpdateUI();

	}

	/// <summary>
	/// Creates the shared topbar once and reuses it. Each call re-shows it with the given type and
	/// back handler, which OnMyInventory relies on when the shop closes.
	/// </summary>
	void ShowCommonTopbar(TopbarUIType uiType, TopbarCommonUI.DelegateBack delBack)
	{
		if (m_commonTopbar == null)
		{
			m_commonTopbar = TopbarCommonUI.Instantiate();
			m_commonTopbar.Init();
		}

		m_commonTopbar.Show(uiType, delBack);
	}

	void HideCommonTopbar()
	{
		if (m_commonTopbar != null)
		{
			m_commonTopbar.Hide();
		}
	}

	/// <summary>
	/// Applies one state to every best-item row, so all rows stay in the same phase.
	/// </summary>
	void SetBestItemEffectAniState(GachaV2ListItem.EffectState eState)
	{
		foreach (var item in m_listBestItem)
		{
			item.SetEffectState(eState);
		}
	}

	void PlayGachaBestItemEffect()
	{
		foreach (var item in m_listBestItem)
		{
			item.SetEffectState(GachaV2ListItem.EffectState.MoveBall1);
		}
	}

	/// <summary>
	/// Baseline before each price redraw. It hides all key and price icons, the old price and the
	/// event tag, and resets the single price text to y 0 at size 5. Each case in UpdateKeyInfoUI
	/// then only turns on what it needs.
	/// </summary>
	private void HideAllKeyUI()
	{
		foreach (var item in m_listKeyUI)
		{
			UnityUtil.SetLayerRecursively(item, UnityLayer.Hide);
		}

		Vector3 vPos = m_textPrice.transform.localPosition;
		vPos.y = 0.0f;
		m_textPrice.transform.localPosition = vPos;
		m_textPrice.SetCharacterSize(5.0f);

		UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Hide);
	}


	/// <summary>
	/// Adds or removes two marks. The play button mark shows when an active "gacha" quest matches
	/// the front box's key ID. The shop link mark shows when any "item" quest is active. Marks are
	/// created only when missing and destroyed when no longer needed, so repeated calls never stack
	/// them.
	/// </summary>
	public void UpdateQuestMark()
	{
		var doingQuest = QuestInfo.Instance.GetDoingQuestList();

		bool bShowQuestIcon = false;
		bool bShowShopQuestIcon = false;

		string openBoxKeyId = string.Empty;
		// Scans every active quest, so any one matching gacha quest is enough to show the mark.
		foreach (var pair in doingQuest)
		{
			if (pair.m_data.m_strCategory == "gacha")
			{
				openBoxKeyId = GetBoxOpenKeyId();
				if (QuestInfo.CheckGachaQuestBox(pair, openBoxKeyId))
				{
					bShowQuestIcon = true;
				}
			}
		}

		bShowShopQuestIcon = QuestInfo.Instance.CheckDoingQuestCategory("item");

		if (bShowQuestIcon == true)
		{
			if (m_objGachaQuestMark == null)
			{
				m_objGachaQuestMark = UnityUtil.LoadQuestMark(m_btnPlayGacha.transform, new Vector3(0f, 7f, -1f));
			}
		}
		else
		{
			if (m_objGachaQuestMark != null)
			{
				Destroy(m_objGachaQuestMark);
				m_objGachaQuestMark = null;
			}
		}

		if (bShowShopQuestIcon == true)
		{
			if (m_objShopQuestMark == null)
			{
				m_objShopQuestMark = UnityUtil.LoadQuestMark(m_textGoMyKit.transform, new Vector3(7f, 6.5f, 2f));
			}
		}
		else
		{
			if (m_objShopQuestMark != null)
			{
				Destroy(m_objShopQuestMark);
				m_objShopQuestMark = null;
			}
		}
	}

	/// <summary>
	/// Only ever adds the mark, on the first box button, when GachaInfo.m_bAssuerOfGrade is set. It
	/// is called only from Start, so it is not redrawn when the flag changes later.
	/// </summary>
	private void UpdateEventMark()
	{
		if (GachaInfo.m_bAssuerOfGrade)
		{
			m_objGachaEventMark = UnityUtil.LoadEventMark(m_btnGachaBoxs[0].transform, new Vector3(0.65f, -2.67f, -0.1f));
		}
	}

	/// <summary>
	/// Shows new marks for the two pearl boxes. A third mark sits on the play button while the cash
	/// pearl box is in front. Marks are created once and then toggled with SetActive. Box buttons
	/// are indexed by the GachaBoxName value, so the button array order must follow the enum.
	/// </summary>
	public void UpdateNewMark()
	{
		bool bGachaCashPearlNewMark = IconMarkInfo.CheckNewMark(IconMarkInfo.GachaCashPearl);
		if (bGachaCashPearlNewMark == true)
		{
			if (m_objCashPearlNewMark == null)
			{
				m_objCashPearlNewMark = UnityUtil.LoadNewMark(m_btnGachaBoxs[(int)GachaBoxName.CashPearl].transform, m_vMarkPos);
			}
			else
			{
				m_objCashPearlNewMark.SetActive(true);
			}
		}
		else
		{
			if (m_objCashPearlNewMark != null)
			{
				m_objCashPearlNewMark.SetActive(false);
			}
		}

		if (bGachaCashPearlNewMark == true && m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl)
		{
			if (m_objCashPearlBtnNewMark == null)
			{
				m_objCashPearlBtnNewMark = UnityUtil.LoadNewMark(m_btnPlayGacha.transform, m_vMarkPos2);
			}
			else
			{
				m_objCashPearlBtnNewMark.SetActive(true);
			}
		}
		else
		{
			if (m_objCashPearlBtnNewMark != null)
			{
				m_objCashPearlBtnNewMark.SetActive(false);
			}
		}


		bool bGachaGoldPearlNewMark = IconMarkInfo.CheckNewMark(IconMarkInfo.GachaGoldPearl);
		if (bGachaGoldPearlNewMark == true)
		{
			if (m_objGoldPearlNewMark == null)
			{
				m_objGoldPearlNewMark = UnityUtil.LoadNewMark(m_btnGachaBoxs[(int)GachaBoxName.GoldPearl].transform, m_vMarkPos);
			}
			else
			{
				m_objGoldPearlNewMark.SetActive(true);
			}
		}
		else
		{
			if (m_objGoldPearlNewMark != null)
			{
				m_objGoldPearlNewMark.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The probability panel is dismissed while the 3D box animation plays. It is shown only under
	/// the EN_KO language option, and only for the Cash and CashPearl boxes, the two for which
	/// OnProbability can build a request.
	/// </summary>
	public void SetProbabilityBtn()
	{
		D.LogError("SetProbabilityBtn m_gacha3dBoxUI.m_eFrontBox=" + m_gacha3dBoxUI.m_eFrontBox);
		if (m_gacha3dBoxUI.m_eAniState == Gacha3dBoxCamera.GachaAniState.Play)
		{
			m_probabilityPanel.Dismiss();
			return;
		}

		if (OptionInfo.eLanguage != LANGUAGE_OPTION.EN_KO)
		{
			m_probabilityPanel.gameObject.SetActive(false);
			return;
		}

		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl ||
			m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash)
		{
			m_probabilityPanel.gameObject.SetActive(true);
			m_probabilityPanel.BringIn();
		}
		else
		{
			m_probabilityPanel.gameObject.SetActive(false);
		}
	}

	public void ShowKeyInfoUI()
	{
		m_keyInfoPanel.BringIn();
		if (m_objShopQuestMark != null)
		{
			m_objShopQuestMark.SetActive(true);
		}
	}

	/// <summary>
	/// Locks input for 2.5 s rather than hiding anything. It is called after a successful pull, so
	/// taps made during the reward animation are ignored.
	/// </summary>
	public void HideGachaBottomPanel()
	{
		PluginManager.LockInputTimer(2.5f);
	}

	/// <summary>
	/// Redraws everything that depends on the front box: key counts, single and ten-pull prices,
	/// discounts, event tags and which ten-pull icon shows. It ends with MakeReqItemPacket, so the
	/// next request uses the same payment choice that is on screen.
	/// </summary>
	public void UpdateKeyInfoUI()
	{
		int iPrice = 0;
		Vector3 vPos = new Vector3(0.0f, 0.0f, 0.0f);

		string gachaId = string.Empty;

		Color grayColor = new Color(0.0f, 0.0f, 0.0f);
		m_textBasicKeyCnt.Text = "x " + UserInfo.Data.m_iGachaTicket;
		m_textCashKeyCnt.Text = "x " + UserInfo.Data.m_iGachaCashTicket;
		m_textGoldKeyCnt.Text = "x " + UserInfo.Data.m_iGachaGoldTicket;
		m_textCashPearlKeyCnt.Text = "x " + UserInfo.Data.m_iGachaCashPearlTicket;
		m_textGoldPearlKeyCnt.Text = "x " + UserInfo.Data.m_iGachaGoldPearlTicket;
		m_textBasicKeyCnt.OutlineLineColor = grayColor;
		m_textCashKeyCnt.OutlineLineColor = grayColor;
		m_textGoldKeyCnt.OutlineLineColor = grayColor;
		m_textCashPearlKeyCnt.OutlineLineColor = grayColor;
		m_textGoldPearlKeyCnt.OutlineLineColor = grayColor;

		// Flipping the static flag stops the tag fade coroutines from the previous call before two
		// new ones start. Without it, each redraw would add more fades running on the same texts.
		m_bTextAni = !m_bTextAni;
		StartCoroutine(OnTextColorAni(true, m_textEventTag));
		StartCoroutine(OnTextColorAni(true, m_textEventTag10x));

		UnityUtil.SetLayerRecursively(m_textPrice, UnityLayer.Show_NoInput);
		UnityUtil.SetLayerRecursively(m_textPriceFree, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_gacha10xBg, UnityLayer.Hide);
		HideAllKeyUI();

		switch (m_gacha3dBoxUI.m_eFrontBox)
		{
			// The ticket box always pays with basic tickets. It shows icon 3 and a fixed "x 10"
			// for the ten-pull, and never shows a discount.
			case GachaBoxName.Ticket:
				{
					iPrice = m_ticketGachaData.m_iTicketPrice;
					m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
					m_textPrice.SetCharacterSize(5.0f);
					m_textPrice.SetColor(Color.white);

					m_text10xCount.Text = "x 10";
					m_text10xCount.SetCharacterSize(5.0f);
					m_text10xCount.SetColor(Color.white);

					Vector3 pos = m_btnPlayGacha.transform.localPosition;
					pos.y = -5f;
					m_btnPlayGacha.transform.localPosition = pos;

					UnityUtil.SetLayerRecursively(m_btnPlay11Gacha.transform.parent, UnityLayer.Show_Input);
					UnityUtil.SetLayerRecursively(m_objBasicBoxKeyLarge, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_tmGlow, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textDesc.transform, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_gacha10xBg, UnityLayer.Show_NoInput);

					UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objTicket, UnityLayer.Show_NoInput);
					UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Show_NoInput);

					if (m_obj10xIcon != null)
					{
						for (int i = 0; i < m_obj10xIcon.Length; i++)
						{
							if (i == 3)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Hide);
							}
						}
					}
					break;
				}
			case GachaBoxName.Gold:
				{
					UnityUtil.SetLayerRecursively(m_btnPlay11Gacha.transform.parent, UnityLayer.Show_Input);
					UnityUtil.SetLayerRecursively(m_objGoldBoxKeyLarge, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_tmGlow, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textDesc.transform, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_gacha10xBg, UnityLayer.Show_NoInput);
					UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Hide);

					if (m_obj10xIcon != null)
					{
						for (int i = 0; i < m_obj10xIcon.Length; i++)
						{
							// Ten or more gold tickets show the ticket icon (2) for the ten-pull.
							// Otherwise the gold icon (1) and a gold price are shown. The same ">
							// 9" test chooses the payment in OnOpenBox10Gacha.
							if (i == 2 && UserInfo.Data.m_iGachaGoldTicket > 9)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else if (i == 1 && UserInfo.Data.m_iGachaGoldTicket <= 9)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Hide);
							}
						}
					}

					m_textOldPrice.SetColor(Color.yellow);

					Vector3 pos = m_btnPlayGacha.transform.localPosition;
					pos.y = -5.0f;
					m_btnPlayGacha.transform.localPosition = pos;

					if (UserInfo.Data.m_iGachaGoldTicket > 9)
					{
						m_text10xCount.Text = "x 10";
						m_text10xCount.SetCharacterSize(5.0f);
						m_text10xCount.SetColor(Color.white);
						UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Show_NoInput);
					}
					else
					{
						// The ten-pull price is ten single gold prices, and a positive
						// GachaPriceInfo gold_price replaces the base. For example, a base of 500
						// with an override of 400 shows "x 4000" instead of "x 5000".
						gachaId = m_goldGachaData.m_strID;
						iPrice = m_goldGachaData.m_iGoldPrice * 10;
						m_text10xPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_text10xPrice.SetCharacterSize(5.0f);
						m_text10xPrice.SetColor(Color.yellow);
						TransformUtil.LocalPositionY(m_text10xPrice.transform, 0f);
						if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
						{
							var item = GachaPriceInfo.InstanceMap[gachaId];
							if (item.gold_price > 0)
							{
								m_text10xPrice.SetCharacterSize(6.0f);
								m_text10xPrice.Text = "x " + Localization.GetRealCurrency(item.gold_price * 10);
							}
						}

						UnityUtil.SetLayerRecursively(m_text10xPrice.gameObject, UnityLayer.Show_NoInput);
					}

					// A single gold ticket is enough for a single pull. Only with zero tickets is
					// gold charged, and only then can the discounted price appear with the old
					// price struck through.
					if (UserInfo.Data.m_iGachaGoldTicket > 0)
					{
						iPrice = m_goldGachaData.m_iTicketPrice;
						UnityUtil.SetLayerRecursively(m_objPriceGoldKey, UnityLayer.Show_NoInput);
						m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_textPrice.SetCharacterSize(5.0f);
						m_textPrice.SetColor(Color.white);
					}
					else
					{
						gachaId = m_goldGachaData.m_strID;
						iPrice = m_goldGachaData.m_iGoldPrice;
						UnityUtil.SetLayerRecursively(m_objGold, UnityLayer.Show_NoInput);
						m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_textPrice.SetCharacterSize(5.0f);
						m_textPrice.SetColor(Color.yellow);

						if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
						{
							var item = GachaPriceInfo.InstanceMap[gachaId];
							if (item.gold_price > 0)
							{
								vPos = m_textPrice.transform.localPosition;
								vPos.y = 2.0f;
								m_textPrice.transform.localPosition = vPos;
								m_textPrice.SetCharacterSize(6.0f);
								m_textPrice.Text = "x " + Localization.GetRealCurrency(item.gold_price);
								m_textOldPrice.Text = Localization.GetRealCurrency(iPrice);
								m_imgOldPriceLine.SetSize(15, m_imgOldPriceLine.height);
								UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Show_NoInput);
								UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Show_NoInput);
							}
						}
					}

					break;
				}
			// For the cash box the ten-pull is always charged in cash: ten times the single cash
			// price, unless cash10_price overrides it. The single pull uses a cash key when the
			// player has one.
			case GachaBoxName.Cash:
				{
					UnityUtil.SetLayerRecursively(m_textDesc.transform, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objCashBoxKeyLarge, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_tmGlow, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_btnPlay11Gacha.transform.parent, UnityLayer.Show_Input);

					UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Hide);

					if (m_obj10xIcon != null)
					{
						for (int i = 0; i < m_obj10xIcon.Length; i++)
						{
							if (i == 0)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Hide);
							}
						}
					}

					Vector3 pos = m_btnPlayGacha.transform.localPosition;
					pos.y = -5.0f;
					m_btnPlayGacha.transform.localPosition = pos;

					Color bakColor = new Color(0.68235296f, 0.9764706f, 0.6117647f, 1.0f);
					m_textPrice.SetColor(bakColor);
					m_textOldPrice.SetColor(bakColor);
					m_text10xPrice.SetColor(bakColor);
					m_text10xOldPrice.SetColor(bakColor);

					if (UserInfo.Data.m_iGachaCashTicket > 0)
					{
						iPrice = m_cashGachaData.m_iTicketPrice;
						UnityUtil.SetLayerRecursively(m_objPriceCashKey, UnityLayer.Show_NoInput);
						m_textPrice.SetColor(Color.white);
					}
					else
					{
						iPrice = m_cashGachaData.m_iCashPrice;
						UnityUtil.SetLayerRecursively(m_objCash, UnityLayer.Show_NoInput);
					}
					m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);

					m_text10xPrice.Text = "x " + Localization.GetRealCurrency(m_cashGachaData.m_iCashPrice * 10);
					m_text10xPrice.SetCharacterSize(5.0f);
					vPos = m_text10xPrice.transform.localPosition;
					vPos.y = 0.0f;
					m_text10xPrice.transform.localPosition = vPos;

					m_text10xOldPrice.Text = string.Empty;
					m_textOldPrice.Text = string.Empty;

					m_textEventTag.Text = "EVENT";
					m_textEventTag10x.Text = "EVENT";
					m_textEventTag.SetCharacterSize(4.0f);
					m_textEventTag10x.SetCharacterSize(4.0f);

					UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Hide);
					// The ten-pull event tag first follows the grade-assurance flag. A positive
					// cash10_price below can switch it on regardless.
					UnityUtil.SetLayerRecursively(m_objEventTag10x, GachaInfo.m_bAssuerOfGrade ? UnityLayer.Show_NoInput : UnityLayer.Hide);

					gachaId = m_cashGachaData.m_strID;
					if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
					{
						var item = GachaPriceInfo.InstanceMap[gachaId];
						// The single-pull discount is shown only when the player has no cash keys,
						// because with a key the price shown is a key count, not cash.
						if (item.cash_price > 0 && UserInfo.Data.m_iGachaCashTicket == 0)
						{
							vPos.y = 2.0f;
							m_textPrice.transform.localPosition = vPos;
							m_textPrice.SetCharacterSize(5.0f);
							m_textPrice.Text = "x " + Localization.GetRealCurrency(item.cash_price);
							m_textOldPrice.Text = Localization.GetRealCurrency(m_cashGachaData.m_iCashPrice);
							m_imgOldPriceLine.SetSize(10, m_imgOldPriceLine.height);
							UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Show_NoInput);
							UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Show_NoInput);
						}
						if (item.cash10_price > 0)
						{
							vPos.y = 2.0f;
							m_text10xPrice.transform.localPosition = vPos;
							m_text10xPrice.SetCharacterSize(5.0f);
							m_text10xPrice.Text = "x " + Localization.GetRealCurrency(item.cash10_price);
							m_text10xOldPrice.Text = Localization.GetRealCurrency(m_cashGachaData.m_iCashPrice * 10);
							UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Show_NoInput);
							UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Show_NoInput);
						}
					}

					break;
				}
			// The gold pearl box mirrors the gold box: ten or more gold pearl tickets pay the
			// ten-pull with icon 4, otherwise gold with icon 1. Discounts show only when the
			// single pull is paid in gold.
			case GachaBoxName.GoldPearl:
				{
					UnityUtil.SetLayerRecursively(m_btnPlay11Gacha.transform.parent, UnityLayer.Show_Input);
					UnityUtil.SetLayerRecursively(m_objGoldBoxKeyLarge, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_tmGlow, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textDesc.transform, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_gacha10xBg, UnityLayer.Show_NoInput);
					UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Hide);
					if (m_obj10xIcon != null)
					{
						for (int i = 0; i < m_obj10xIcon.Length; i++)
						{
							if (i == 4 && UserInfo.Data.m_iGachaGoldPearlTicket > 9)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else if (i == 1 && UserInfo.Data.m_iGachaGoldPearlTicket <= 9)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Hide);
							}
						}
					}

					m_textOldPrice.SetColor(Color.yellow);

					Vector3 pos = m_btnPlayGacha.transform.localPosition;
					pos.y = -5.0f;
					m_btnPlayGacha.transform.localPosition = pos;

					if (UserInfo.Data.m_iGachaGoldPearlTicket > 9)
					{
						m_text10xCount.Text = "x 10";
						m_text10xCount.SetCharacterSize(5.0f);
						m_text10xCount.SetColor(Color.white);
						UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Show_NoInput);
					}
					else
					{
						gachaId = m_goldPearlGachaData.m_strID;
						iPrice = m_goldPearlGachaData.m_iGoldPrice * 10;
						m_text10xPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_text10xPrice.SetCharacterSize(5.0f);
						m_text10xPrice.SetColor(Color.yellow);

						if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
						{
							var item = GachaPriceInfo.InstanceMap[gachaId];
							if (item.gold_price > 0)
							{
								m_text10xPrice.SetCharacterSize(6.0f);
								m_text10xPrice.Text = "x " + Localization.GetRealCurrency(item.gold_price * 10);
							}
						}
						else
						{
							TransformUtil.LocalPositionY(m_text10xPrice.transform, 0f);
						}
						UnityUtil.SetLayerRecursively(m_text10xPrice.gameObject, UnityLayer.Show_NoInput);
					}

					if (UserInfo.Data.m_iGachaGoldPearlTicket > 0)
					{
						iPrice = m_goldPearlGachaData.m_iTicketPrice;
						UnityUtil.SetLayerRecursively(m_objPriceGoldPearlKey, UnityLayer.Show_NoInput);
						m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_textPrice.SetCharacterSize(5.0f);
						m_textPrice.SetColor(Color.white);
					}
					else
					{
						gachaId = m_goldPearlGachaData.m_strID;
						iPrice = m_goldPearlGachaData.m_iGoldPrice;
						UnityUtil.SetLayerRecursively(m_objGold, UnityLayer.Show_NoInput);
						m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
						m_textPrice.SetCharacterSize(5.0f);
						m_textPrice.SetColor(Color.yellow);

						if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
						{
							var item = GachaPriceInfo.InstanceMap[gachaId];
							if (item.gold_price > 0)
							{
								vPos = m_textPrice.transform.localPosition;
								vPos.y = 2.0f;
								m_textPrice.transform.localPosition = vPos;
								m_textPrice.SetCharacterSize(6.0f);
								m_textPrice.Text = "x " + Localization.GetRealCurrency(item.gold_price);
								m_textOldPrice.Text = Localization.GetRealCurrency(iPrice);
								m_imgOldPriceLine.SetSize(15, m_imgOldPriceLine.height);
								UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Show_NoInput);
								UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Show_NoInput);
							}
						}
					}
					break;
				}
			case GachaBoxName.CashPearl:
				{
					UnityUtil.SetLayerRecursively(m_textDesc.transform, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objCashPearlBoxKeyLarge, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_tmGlow, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_btnPlay11Gacha.transform.parent, UnityLayer.Show_Input);

					UnityUtil.SetLayerRecursively(m_text10xCount, UnityLayer.Hide);

					if (m_obj10xIcon != null)
					{
						for (int i = 0; i < m_obj10xIcon.Length; i++)
						{
							if (i == 0)
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Show_NoInput);
							}
							else
							{
								UnityUtil.SetLayerRecursively(m_obj10xIcon[i], UnityLayer.Hide);
							}
						}
					}

					Vector3 pos = m_btnPlayGacha.transform.localPosition;
					pos.y = -5.0f;
					m_btnPlayGacha.transform.localPosition = pos;

					Color bakColor = new Color(0.68235296f, 0.9764706f, 0.6117647f, 1.0f);
					m_textPrice.SetColor(bakColor);
					m_textOldPrice.SetColor(bakColor);
					m_text10xPrice.SetColor(bakColor);
					m_text10xOldPrice.SetColor(bakColor);

					// Until the free pearl ticket is used, a free-pull notice replaces the price.
					// MakeReqItemPacket sends the fixed item ID for that case instead of any
					// price.
					if (!UserInfo.IsUseFreePearlTicket)
					{
						UnityUtil.SetLayerRecursively(m_textPriceFree, UnityLayer.Show_NoInput);
						UnityUtil.SetLayerRecursively(m_textPrice, UnityLayer.Hide);
						m_textPriceFree.Text = Localization.Get("#GachaCashPearlNotice_Free", 1);
						m_textPriceFree.SetCharacterSize(4.5f);
					}
					else
					{
						if (UserInfo.Data.m_iGachaCashPearlTicket > 0)
						{
							iPrice = m_cashPearlGachaData.m_iTicketPrice;
							UnityUtil.SetLayerRecursively(m_objPriceCashPearlKey, UnityLayer.Show_NoInput);
							m_textPrice.SetColor(Color.white);
						}
						else
						{
							iPrice = m_cashPearlGachaData.m_iCashPrice;
							UnityUtil.SetLayerRecursively(m_objCash, UnityLayer.Show_NoInput);
						}
						m_textPrice.Text = "x " + Localization.GetRealCurrency(iPrice);
					}

					m_text10xPrice.Text = "x " + Localization.GetRealCurrency(m_cashPearlGachaData.m_iCashPrice * 10);
					m_text10xPrice.SetCharacterSize(5.0f);
					vPos = m_text10xPrice.transform.localPosition;
					vPos.y = 0.0f;
					m_text10xPrice.transform.localPosition = vPos;

					m_text10xOldPrice.Text = string.Empty;
					m_textOldPrice.Text = string.Empty;

					m_textEventTag.Text = "EVENT";
					m_textEventTag10x.Text = "EVENT";
					m_textEventTag.SetCharacterSize(4.0f);
					m_textEventTag10x.SetCharacterSize(4.0f);

					UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Hide);
					UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Hide);

					gachaId = m_cashPearlGachaData.m_strID;
					if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
					{
						var item = GachaPriceInfo.InstanceMap[gachaId];
						if (item.cash_price > 0 && UserInfo.Data.m_iGachaCashPearlTicket == 0)
						{
							vPos.y = 2.0f;
							m_textPrice.transform.localPosition = vPos;
							m_textPrice.SetCharacterSize(5.0f);
							m_textPrice.Text = "x " + Localization.GetRealCurrency(item.cash_price);
							m_textOldPrice.Text = Localization.GetRealCurrency(m_cashPearlGachaData.m_iCashPrice);
							m_imgOldPriceLine.SetSize(10, m_imgOldPriceLine.height);
							UnityUtil.SetLayerRecursively(m_textOldPrice.gameObject, UnityLayer.Show_NoInput);
							UnityUtil.SetLayerRecursively(m_objEventTag, UnityLayer.Show_NoInput);
						}
						if (item.cash10_price > 0)
						{
							vPos.y = 2.0f;
							m_text10xPrice.transform.localPosition = vPos;
							m_text10xPrice.SetCharacterSize(5.0f);
							m_text10xPrice.Text = "x " + Localization.GetRealCurrency(item.cash10_price);
							m_text10xOldPrice.Text = Localization.GetRealCurrency(m_cashPearlGachaData.m_iCashPrice * 10);
							UnityUtil.SetLayerRecursively(m_text10xOldPrice.gameObject, UnityLayer.Show_NoInput);
							UnityUtil.SetLayerRecursively(m_objEventTag10x, UnityLayer.Show_NoInput);
						}
					}
					break;
				}
		}

		// Rebuilds m_reqGacha from the state just drawn.
		MakeReqItemPacket();
	}

	void SafeHideObject(GameObject obj)
	{
		if (obj != null)
		{
			Destroy(obj);
			obj = null;
		}
	}

	/// <summary>
	/// The cash gacha selector appears only while the cash box is in front. Its click is bound by
	/// method name, so renaming OnSelectCashGacha would break the button. It also pulses the button
	/// each time it is shown.
	/// </summary>
	void UpdateSelectBtn()
	{
		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash)
		{
			UnityUtil.SetLayerRecursively(m_btnSelectCashGacha, UnityLayer.Show_Input);
			// The button label is the current cash gacha ID used as a localization key.
			m_btnSelectCashGacha.LocalizedText = m_cashGachaData.m_strID;
			m_btnSelectCashGacha.scriptWithMethodToInvoke = this;
			m_btnSelectCashGacha.methodToInvoke = "OnSelectCashGacha";
			StartCoroutine(PlaySelectBtnAni());
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_btnSelectCashGacha, UnityLayer.Hide);
		}
	}

	/// <summary>
	/// Activates the scroll list of the front box and hides the others. It then scrolls the last
	/// list visited back to the top.
	/// </summary>
	void UpdateDisplayObject()
	{
		UIScrollList tempSclList = null;
		foreach (var key in m_dicSclListInBox.Keys)
		{
			bool bIsDisplay = (key == m_gacha3dBoxUI.m_eFrontBox) ? true : false;

			tempSclList = m_dicSclListInBox[key];
			tempSclList.gameObject.SetActive(bIsDisplay);

			if (bIsDisplay)
			{
				UnityUtil.SetLayerRecursively(tempSclList, UnityLayer.Show_Input);
			}
			else
			{
				UnityUtil.SetLayerRecursively(tempSclList, UnityLayer.Hide);
			}

			if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash
				|| m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl
				|| m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.GoldPearl
				|| m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Ticket
				|| m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Gold)
			{
				UnityUtil.SetLayerRecursively(m_textBtn1xName.transform, UnityLayer.Show_NoInput);
				UnityUtil.SetLayerRecursively(m_gacha1xBg.transform, UnityLayer.Show_NoInput);
			}
			else
			{
				UnityUtil.SetLayerRecursively(m_textBtn1xName.transform, UnityLayer.Hide);
				UnityUtil.SetLayerRecursively(m_gacha1xBg.transform, UnityLayer.Hide);
			}
		}

		if (tempSclList != null)
		{
			tempSclList.ScrollListTo(0.0f);
		}
	}

	/// <summary>
	/// Chooses the localized button texts for the front box. In the ten-pull text every "10" gets
	/// colour tags. For Cash and CashPearl a "+1" is also inserted, so "Open 10" becomes "Open
	/// [#05ffff] 10[#f6750f] +1 [#05ffff]".
	/// </summary>
	void UpdateUIText()
	{
		string openText = string.Empty;
		string base1xText = string.Empty;
		string base10xText = string.Empty;

		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Ticket)
		{
			openText = "#GachaOpenTicketBox";
			base1xText = Localization.Get("#GachaCashNotice", 1);
			base10xText = Localization.Get("#GachaCashNotice", 10);
			base10xText = base10xText.Replace("10", "[#05ffff]10");
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Gold)
		{
			openText = "#GachaOpenGoldBox";
			base1xText = Localization.Get("#GachaCashNotice", 1);
			base10xText = Localization.Get("#GachaCashNotice", 10);
			base10xText = base10xText.Replace("10", "[#05ffff]10");
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.GoldPearl)
		{
			openText = "#GachaOpenGoldPearlBox";
			base1xText = Localization.Get("#GachaCashNotice", 1);
			base10xText = Localization.Get("#GachaCashNotice", 10);
			base10xText = base10xText.Replace("10", "[#05ffff]10");
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash)
		{
			openText = "#GachaOpenCashBox";
			base1xText = Localization.Get("#GachaCashNotice", 1);
			base10xText = Localization.Get("#GachaCashNotice", 10);
			base10xText = base10xText.Replace("10", "[#05ffff] 10[#f6750f] +1 [#05ffff]");
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl)
		{
			openText = "#GachaOpenCashPearlBox";
			base1xText = Localization.Get("#GachaCashNotice", 1);
			base10xText = Localization.Get("#GachaCashPearlNotice", 10);
			base10xText = base10xText.Replace("10", "[#05ffff] 10[#f6750f] +1 [#05ffff]");
		}

		m_textBtnName.LocalizedText = openText;
		m_textBtn1xName.LocalizedText = base1xText;
		m_textBtn10xName.LocalizedText = base10xText;
		// The box title key is the prefix plus the enum's integer value, so a box whose value is 2
		// reads "#GachaBoxName2".
		m_textBoxName.LocalizedText = "#GachaBoxName" + ((int)m_gacha3dBoxUI.m_eFrontBox);
	}

	/// <summary>
	/// Single refresh entry point for box changes, cash gacha selection and finished pulls.
	/// UpdateKeyInfoUI runs first so the request is rebuilt before the quest mark, which reads the
	/// front box's key, is redrawn.
	/// </summary>
	public void UpdateUI()
	{
		UpdateKeyInfoUI();
		UpdateSelectBtn();
		UpdateDisplayObject();
		UpdateUIText();
		SetProbabilityBtn();
		ChangeGachaBoxBtnAni(m_gacha3dBoxUI.m_eFrontBox);
		m_objGachaBoxNameAni.Play();
		UpdateQuestMark();
		UpdateNewMark();
	}

	/// <summary>
	/// Highlights the chosen box button by showing its outline and playing its ButtonAni, and turns
	/// off all others. It returns early when the box has not changed, so repeated UpdateUI calls do
	/// not restart the animation.
	/// </summary>
	private void ChangeGachaBoxBtnAni(GachaBoxName eBoxName)
	{
		if (m_eOldGachaBoxName == eBoxName)
		{
			return;
		}

		m_eOldGachaBoxName = eBoxName;

		for (int i = 0; i < m_btnGachaBoxs.Length; i++)
		{
			if (m_objGachaBoxsOutline[i] == null)
			{
				continue;
			}

			if (i == (int)eBoxName)
			{
				m_objGachaBoxsOutline[i].layer = UnityLayer.Show_NoInput;
				m_GachaBoxsButtonAni[i].Play();
			}
			else
			{
				m_objGachaBoxsOutline[i].layer = UnityLayer.Hide;
				m_GachaBoxsButtonAni[i].Stop();
			}
		}
	}

	/// <summary>
	/// Loads one box's data, stores it in the matching field and registers its scroll list, then
	/// fills the list. The cash box starts with the first entry of GachaInfo's cash gacha list.
	/// </summary>
	void CreateListItem(GachaBoxName eBoxName)
	{
		UIScrollList sclList = null;
		GachaData boxGachaData = null;
		GachaJewelleryData boxJewelleryData = null;

		switch (eBoxName)
		{
			case GachaBoxName.Ticket:
				{
					m_ticketGachaData = GameData.GetTicketGacha(UserInfo.Data.m_iLevel);
					boxGachaData = m_ticketGachaData;
					sclList = m_sclTicketItem;
					break;
				}
			case GachaBoxName.Gold:
				{
					m_goldGachaData = GameData.GetGoldGacha(UserInfo.Data.m_iLevel);
					boxGachaData = m_goldGachaData;
					sclList = m_sclGoldItem;
					break;
				}
			case GachaBoxName.Cash:
				{
					var cashGachaList = GachaInfo.GetCashGachaList();
					m_cashGachaData = cashGachaList[0];
					boxGachaData = m_cashGachaData;
					sclList = m_sclCashItem;
					break;
				}
			case GachaBoxName.GoldPearl:
				{
					m_goldPearlGachaData = GameData.GetGoldPearlGacha();
					boxJewelleryData = m_goldPearlGachaData;
					sclList = m_sclGoldPearlItem;
					break;
				}
			case GachaBoxName.CashPearl:
				{
					m_cashPearlGachaData = GameData.GetCashPearlGacha();
					boxJewelleryData = m_cashPearlGachaData;
					sclList = m_sclCashPearlItem;
					break;
				}
		}

		// The guard keeps a second call for the same box from throwing on a duplicate key. The
		// existing list entry is kept.
		if (!m_dicSclListInBox.ContainsKey(eBoxName))
		{
			m_dicSclListInBox.Add(eBoxName, sclList);
		}

		UpdateItemListUI(eBoxName.ToString(), sclList, boxGachaData, boxJewelleryData);
	}

	/// <summary>
	/// Opens the shared selection popup, created once, with the current cash gacha. When a new one
	/// is chosen, it replaces m_cashGachaData, rebuilds the cash list and redraws the screen.
	/// </summary>
	void OnSelectCashGacha()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (m_popupSelect == null)
		{
			m_popupSelect = PopupGachaSelectCamera.Instantiate();
		}

		m_popupSelect.Init(m_cashGachaData);
		m_popupSelect.Show(delegate(GachaData data)
		{
			m_cashGachaData = data;
			UpdateItemListUI(GachaBoxName.Cash.ToString(), m_sclCashItem, m_cashGachaData, null);
			UpdateUI();
			StartCoroutine(PlaySelectBtnAni());
		});
	}

	/// <summary>
	/// Waits one frame, then scales the select button from 1 to 1.1 and back, 0.1 s each way. Only
	/// x and y change.
	/// </summary>
	IEnumerator PlaySelectBtnAni()
	{
		yield return null;

		Vector3 scale = Vector3.one;

		TimeHolder timer = new TimeHolder(0.1f);
		do
		{
			timer.Update();
			scale.x = scale.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear,
										timer.Ratio,
										1, 1, 1.1f);
			m_btnSelectCashGacha.transform.localScale = scale;
			yield return null;
		} while (timer.IsLive);

		timer.Reset(timer.Max);
		do
		{
			timer.Update();
			scale.x = scale.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear,
										timer.Ratio,
										1, 1.1f, 1);
			m_btnSelectCashGacha.transform.localScale = scale;
			yield return null;
		} while (timer.IsLive);
	}

	/// <summary>
	/// Widens the stored count range to cover a new entry. For example, a stored 2–5 merged with
	/// 1–3 becomes 1–5. The same object is modified and returned.
	/// </summary>
	GachaItemInfo UpdateMinMax(GachaItemInfo info, int iNewMin, int iNewMax)
	{
		if (info.m_iMinCount > iNewMin)
		{
			info.m_iMinCount = iNewMin;
		}

		if (info.m_iMaxCount < iNewMax)
		{
			info.m_iMaxCount = iNewMax;
		}
		return info;
	}

	/// <summary>
	/// Merges box entries into one row per item and fills the scroll list, reusing rows cached
	/// under the box name. Jewellery pearls are keyed by ID plus grade, so an item "X" at grade 3
	/// gets the row key "X_3" and each grade gets its own row.
	/// </summary>
	void UpdateItemListUI(string strBoxName, UIScrollList sclList, GachaData boxData, GachaJewelleryData jewelleryboxData)
	{
		Dictionary<string, GachaItemInfo> dic = new Dictionary<string, GachaItemInfo>();

		int iCount = 0;
		GachaItemInfo info = null;

		if (boxData != null)
		{
			foreach (GachaItemData data in boxData.m_listItem)
			{
				if (!dic.ContainsKey(data.m_strItemID))
				{
					info = new GachaItemInfo();
					info.m_data = data;
					info.m_iMinCount = data.m_iMinCount;
					info.m_iMaxCount = data.m_iMaxCount;
					dic.Add(data.m_strItemID, info);
				}
				else
				{
					dic[data.m_strItemID] = UpdateMinMax(dic[data.m_strItemID], data.m_iMinCount, data.m_iMaxCount);
				}
			}

			// The number of leading rows that get the best-item effect.
			iCount = boxData.m_iEffectItemCnt;
		}
		else if (jewelleryboxData != null)
		{
			foreach (GachaJewelleryItemData data in jewelleryboxData.m_listItem)
			{
				string choice_key = data.m_strItemID;
				if (GameData.IsPearl(data.m_strItemID))
				{
					choice_key = choice_key + "_" + data.m_iGrade;
				}
				if (!dic.ContainsKey(choice_key))
				{
					info = new GachaItemInfo();
					info.m_dataJewellery = data;
					info.m_iMinCount = data.m_iMinCount;
					info.m_iMaxCount = data.m_iMaxCount;
					dic.Add(choice_key, info);
				}
				else
				{
					dic[choice_key] = UpdateMinMax(dic[choice_key], data.m_iMinCount, data.m_iMaxCount);
				}
			}

			iCount = jewelleryboxData.m_iEffectItemCnt;
		}

		IUIListObject item = null;
		int iItemCounter = 0;
		// Loads and instantiates the row template, which CreateItem clones. The template copy is
		// destroyed at the end, after every row is built.
		Object objRes = Resources.Load("UI/GachaPanel/GachaV2ListItem");
		GameObject objItem = Instantiate(objRes) as GameObject;
		sclList.ClearListAndCaching(strBoxName);

		GachaV2ListItem itemScript = null;
		foreach (GachaItemInfo itemInfo in dic.Values)
		{
			// Cached rows are refreshed in place and are not added to m_listBestItem again. Only
			// newly created rows can join the effect list, which avoids duplicates on a rebuild.
			if (sclList.Count < sclList.GetCachingCount(strBoxName))
			{
				item = sclList.GetCachingItem(strBoxName, iItemCounter);
				itemScript = item.gameObject.GetComponent<GachaV2ListItem>();
				itemScript.UpdateUI(iItemCounter, itemInfo);
			}
			else
			{
				item = sclList.CreateItem(objItem);
				sclList.AddCachingList(strBoxName, item);
				itemScript = item.gameObject.GetComponent<GachaV2ListItem>();
				itemScript.Init(iItemCounter, itemInfo);
				if (iItemCounter < iCount)
				{
					m_listBestItem.Add(itemScript);
				}
			}

			++iItemCounter;
		}

		Destroy(objItem);
	}

	/// <summary>
	/// Asks the server for the probability page of the front cash or cash pearl gacha and opens
	/// GachaInfo.m_strProbabilityURL on success. Other boxes only log a warning and send nothing.
	/// </summary>
	void OnProbability()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		string strGachaID = null;
		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash)
		{
			strGachaID = m_cashGachaData.m_strID;
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl)
		{
			strGachaID = m_cashPearlGachaData.m_strID;
		}
		else
		{
			if (D.L)
			{
				D.LogWarning("Req id error. front box = " + m_gacha3dBoxUI.m_eFrontBox);
			}
			return;
		}

		var req = new FishingReqGachaProbabilityUrl();
		req.m_strGachaID = strGachaID;

		PhpManager.Instance.SendRequest(req, (FishingResGachaProbabilityUrl res) =>
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			if (GachaInfo.m_strProbabilityURL != null)
			{
				PluginManager.Instance.OpenURLWithAU(GachaInfo.m_strProbabilityURL, false);
			}
			else
			{
				PopupCamera.InstantiateSimple("#Popup_NotYet");
			}
		});
	}

	/// <summary>
	/// Ten-pull handler. It checks free slots (socket slots for pearl boxes, rod slots otherwise),
	/// then turns the single-pull request from MakeReqItemPacket into a ten-pull by rewriting its
	/// prices. It clears the item ID, so no quest roll item or free pearl ID is sent.
	/// </summary>
	void OnOpenBox10Gacha()
	{
		D.Log("OnOpenBox11Gacha");
		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl || m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.GoldPearl)
		{
			// A count at or above the slot limit means the inventory is full. The popup's hide and
			// command callbacks re-enable the play buttons.
			if (UserInfo.Data.m_iSlotSocket <= UserInfo.ListSocketItems.Count)
			{
				ShowPopupDefault("#PearlFullSlotMsg", "#PearlFullSlotOK", DelegateFullPearlSlotCommand);
				return;
			}
		}
		else
		{
			if (UserInfo.Data.m_iSlotRod <= UserInfo.Data.m_listItem.Count)
			{
				ShowPopupDefault("#GachaFullSlotMsg", "#GachaFullSlotOK", DelegateFullSlotCommand);
				D.Log("Show popup(full slot)");

				return;
			}
		}

		m_reqGacha.m_strItemID = string.Empty;
		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl)
		{
			m_reqGacha.m_iGachaPearlCashTicketPrice = 0;
			m_reqGacha.m_iGachaCashTicketPrice = 0;
			// The cash pearl ten-pull always pays cash. For example, a single price of 100 gives
			// 1000, or cash10_price when that is positive.
			m_reqGacha.m_iCashPrice = m_cashPearlGachaData.m_iCashPrice * 10;
			string gachaId = m_cashPearlGachaData.m_strID;
			if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
			{
				var item = GachaPriceInfo.InstanceMap[gachaId];
				if (item.cash10_price > 0)
				{
					m_reqGacha.m_iCashPrice = item.cash10_price;
				}
			}
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.GoldPearl)
		{
			// Ten or more gold pearl tickets pay with ten tickets and no gold. Otherwise gold is
			// charged for all ten, using the price override when present. This matches the
			// ten-pull icon UpdateKeyInfoUI chose.
			if (UserInfo.Data.m_iGachaGoldPearlTicket > 9)
			{
				m_reqGacha.m_iGachaPearlGoldTicketPrice = 10;
				m_reqGacha.m_iGoldPrice = 0;
			}
			else
			{
				m_reqGacha.m_iGachaPearlGoldTicketPrice = 0;
				m_reqGacha.m_iGoldPrice = m_goldPearlGachaData.m_iGoldPrice * 10;
				if (GachaPriceInfo.InstanceMap.ContainsKey(m_goldPearlGachaData.m_strID))
				{
					var item = GachaPriceInfo.InstanceMap[m_goldPearlGachaData.m_strID];
					if (item.gold_price > 0)
					{
						m_reqGacha.m_iGoldPrice = item.gold_price * 10;
					}
				}
			}
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Ticket)
		{
			// Only the ticket count is set here. The other prices keep the values
			// MakeReqItemPacket gave them.
			m_reqGacha.m_iGachaTicketPrice = 10;
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Gold)
		{
			if (UserInfo.Data.m_iGachaGoldTicket > 9)
			{
				m_reqGacha.m_iGachaGoldTicketPrice = 10;
				m_reqGacha.m_iGoldPrice = 0;
			}
			else
			{
				m_reqGacha.m_iGachaGoldTicketPrice = 0;
				m_reqGacha.m_iGoldPrice = m_goldGachaData.m_iGoldPrice * 10;

				if (GachaPriceInfo.InstanceMap.ContainsKey(m_goldGachaData.m_strID))
				{
					var item = GachaPriceInfo.InstanceMap[m_goldGachaData.m_strID];
					if (item.gold_price > 0)
					{
						m_reqGacha.m_iGoldPrice = item.gold_price * 10;
					}
				}
			}
		}
		else
		{
			m_reqGacha.m_iGachaPearlCashTicketPrice = 0;
			m_reqGacha.m_iGachaCashTicketPrice = 0;
			m_reqGacha.m_iCashPrice = m_cashGachaData.m_iCashPrice * 10;
			string gachaId = m_cashGachaData.m_strID;
			if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId))
			{
				var item = GachaPriceInfo.InstanceMap[gachaId];
				if (item.cash10_price > 0)
				{
					m_reqGacha.m_iCashPrice = item.cash10_price;
				}
			}
		}

		// Both buttons are disabled only after the slot checks pass. SendPacket's failure, cancel
		// and reward-complete paths enable them again.
		m_btnPlayGacha.controlIsEnabled = false;
		m_btnPlay11Gacha.controlIsEnabled = false;
		SendPacket(true);
	}
	/// <summary>
	/// Single-pull handler. It rebuilds the request first, then disables the buttons before the
	/// slot check, because the popup's hide delegate re-enables them.
	/// </summary>
	void OnOpenBox()
	{
		MakeReqItemPacket();
		D.Log("OnOpenBox");

		m_btnPlayGacha.controlIsEnabled = false;
		m_btnPlay11Gacha.controlIsEnabled = false;

		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl || m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.GoldPearl)
		{
			if (UserInfo.Data.m_iSlotSocket <= UserInfo.ListSocketItems.Count)
			{
				ShowPopupDefault("#PearlFullSlotMsg", "#PearlFullSlotOK", DelegateFullPearlSlotCommand);
				return;
			}
		}
		else
		{
			if (UserInfo.Data.m_iSlotRod <= UserInfo.Data.m_listItem.Count)
			{
				ShowPopupDefault("#GachaFullSlotMsg", "#GachaFullSlotOK", DelegateFullSlotCommand);
				D.Log("Show popup(full slot)");

				return;
			}
		}


		SendPacket();
	}

	/// <summary>
	/// Selects the Cash box, and the four handlers below each select the box they name in code.
	/// Highlighting the button here gives instant feedback before the 3D box finishes moving.
	/// </summary>
	void OnSelectGoldBox()
	{
		D.LogError("OnSelectGoldBox");
		ChangeGachaBoxBtnAni(GachaBoxName.Cash);
		m_gacha3dBoxUI.MoveBox(GachaBoxName.Cash);
	}

	void OnSelectSilverBox()
	{
		D.LogError("OnSelectSilverBox");
		ChangeGachaBoxBtnAni(GachaBoxName.Gold);
		m_gacha3dBoxUI.MoveBox(GachaBoxName.Gold);
	}

	void OnSelectBaseBox()
	{
		D.LogError("OnSelectBaseBox");
		ChangeGachaBoxBtnAni(GachaBoxName.Ticket);
		m_gacha3dBoxUI.MoveBox(GachaBoxName.Ticket);
	}

	void OnSelectGoldPearlBox()
	{
		D.LogError("OnSelectGoldPearlBox");
		ChangeGachaBoxBtnAni(GachaBoxName.CashPearl);
		m_gacha3dBoxUI.MoveBox(GachaBoxName.CashPearl);
	}


	/// <summary>
	/// The first visit to this box also records a first-enter entry and sets IsNewPearlBox, then
	/// refreshes the new marks.
	/// </summary>
	void OnSelectBasePearlBox()
	{
		D.LogError("OnSelectBasePearlBox");
		ChangeGachaBoxBtnAni(GachaBoxName.GoldPearl);
		m_gacha3dBoxUI.MoveBox(GachaBoxName.GoldPearl);

		if (UserInfo.IsNewPearlBox == false)
		{
			UserInfo.Instance.AppendFirstEnter("NEWMARK_PEARLBOX");
			UserInfo.IsNewPearlBox = true;
			UpdateNewMark();
		}
	}

	/// <summary>
	/// Returns the first active quest in the "gacha" category, or null. MakeReqItemPacket uses it
	/// to decide whether to roll a quest target.
	/// </summary>
	QuestDataAndParam FindGachaQuestInDoingQuest()
	{
		var doingQuest = QuestInfo.Instance.GetDoingQuestList();
		foreach (var item in doingQuest)
		{
			if (item.m_data.m_strCategory == "gacha")
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Maps whichever ticket price is positive to that ticket's item ID, checking cash, then gold,
	/// then basic. It returns null for a null request and for requests paid in currency or pearl
	/// tickets.
	/// </summary>
	private string GetBoxOpenKeyId(FishingReqGacha reqGacha)
	{
		if (reqGacha == null)
		{
			return null;
		}

		if (reqGacha.m_iGachaCashTicketPrice > 0)
		{
			return "Ie_0003_01";
		}
		else if (reqGacha.m_iGachaGoldTicketPrice > 0)
		{
			return "Ie_0002_01";
		}
		else if (reqGacha.m_iGachaTicketPrice > 0)
		{
			return "Ie_0001_01";
		}

		return null;
	}

	/// <summary>
	/// Key item ID for the front box regardless of payment, used for the quest mark. Any value
	/// outside the five boxes gives an empty string.
	/// </summary>
	private string GetBoxOpenKeyId()
	{
		var keyId = string.Empty;
		switch (m_gacha3dBoxUI.m_eFrontBox)
		{
			case GachaBoxName.Ticket:
				keyId = "Ie_0001_01";
				break;
			case GachaBoxName.Gold:
				keyId = "Ie_0002_01";
				break;
			case GachaBoxName.Cash:
				keyId = "Ie_0003_01";
				break;
			case GachaBoxName.GoldPearl:
				keyId = "Ie_0004_01";
				break;
			case GachaBoxName.CashPearl:
				keyId = "Ie_0005_01";
				break;
		}

		return keyId;
	}

	/// <summary>
	/// Builds a fresh single-pull request for the front box. A ticket is used when the player has
	/// at least one, otherwise the base currency price, which GachaPriceInfo can replace only when
	/// no ticket is held. It then sets the gacha ID and, for a matching unfinished gacha quest,
	/// asks for the quest's target item.
	/// </summary>
	void MakeReqItemPacket()
	{
		GachaData gachaData = null;
		GachaJewelleryData jewelleryData = null;

		m_reqGacha = new FishingReqGacha();

		switch (m_gacha3dBoxUI.m_eFrontBox)
		{
			case GachaBoxName.Ticket:
				{
					gachaData = m_ticketGachaData;
					m_reqGacha.m_iGachaTicketPrice = gachaData.m_iTicketPrice;

					break;
				}
			case GachaBoxName.Gold:
				{
					gachaData = m_goldGachaData;
					if (UserInfo.Data.m_iGachaGoldTicket > 0)
					{
						m_reqGacha.m_iGachaGoldTicketPrice = gachaData.m_iTicketPrice;
					}
					else
					{
						m_reqGacha.m_iGoldPrice = gachaData.m_iGoldPrice;
					}
					string gachaId = m_goldGachaData.m_strID;
					if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId) && UserInfo.Data.m_iGachaGoldTicket == 0)
					{
						var item = GachaPriceInfo.InstanceMap[gachaId];
						if (item.gold_price > 0)
						{
							m_reqGacha.m_iGoldPrice = item.gold_price;
						}
					}
					break;
				}
			case GachaBoxName.Cash:
				{
					gachaData = m_cashGachaData;
					if (UserInfo.Data.m_iGachaCashTicket > 0)
					{
						m_reqGacha.m_iGachaCashTicketPrice = gachaData.m_iTicketPrice;
					}
					else
					{
						m_reqGacha.m_iCashPrice = gachaData.m_iCashPrice;
					}
					string gachaId = m_cashGachaData.m_strID;
					if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId) && UserInfo.Data.m_iGachaCashTicket == 0)
					{
						var item = GachaPriceInfo.InstanceMap[gachaId];
						if (item.cash_price > 0)
						{
							m_reqGacha.m_iCashPrice = item.cash_price;
						}
					}
					break;
				}
			case GachaBoxName.CashPearl:
				{
					jewelleryData = m_cashPearlGachaData;

					// Before the free pearl ticket is used, the request carries the fixed item ID
					// and no price. SendPacket marks the ticket used once the server accepts it.
					if (!UserInfo.IsUseFreePearlTicket)
					{
						m_reqGacha.m_strItemID = "EV_TUT_PEARL_GC";
					}
					else
					{
						if (UserInfo.Data.m_iGachaCashPearlTicket > 0)
						{
							m_reqGacha.m_iGachaPearlCashTicketPrice = jewelleryData.m_iTicketPrice;
						}
						else
						{
							m_reqGacha.m_iCashPrice = jewelleryData.m_iCashPrice;
						}

						string gachaId = m_cashPearlGachaData.m_strID;
						if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId) && UserInfo.Data.m_iGachaCashPearlTicket == 0)
						{
							var item = GachaPriceInfo.InstanceMap[gachaId];
							if (item.cash_price > 0)
							{
								m_reqGacha.m_iCashPrice = item.cash_price;
							}
						}
					}

					break;
				}
			case GachaBoxName.GoldPearl:
				{
					jewelleryData = m_goldPearlGachaData;
					if (UserInfo.Data.m_iGachaGoldPearlTicket > 0)
					{
						m_reqGacha.m_iGachaPearlGoldTicketPrice = jewelleryData.m_iTicketPrice;
					}
					else
					{
						m_reqGacha.m_iGoldPrice = jewelleryData.m_iGoldPrice;
					}
					string gachaId = m_goldPearlGachaData.m_strID;
					if (GachaPriceInfo.InstanceMap.ContainsKey(gachaId) && UserInfo.Data.m_iGachaGoldPearlTicket == 0)
					{
						var item = GachaPriceInfo.InstanceMap[gachaId];
						if (item.gold_price > 0)
						{
							m_reqGacha.m_iGoldPrice = item.gold_price;
						}
					}
					break;
				}
		}

		ShopItemData itemData = null;

		string openBoxKeyId = null;
		string rollItemId = null;
		string randomOption = null;
		int iCount = 0;

		if (gachaData != null)
		{
			m_reqGacha.m_strGachaID = gachaData.m_strID;
		}
		else if (jewelleryData != null)
		{
			m_reqGacha.m_strGachaID = jewelleryData.m_strID;
		}

		// The quest check passes the key ID from the payment. A request paid in currency yields a
		// null key.
		var doingGachaQuest = FindGachaQuestInDoingQuest();
		if (doingGachaQuest != null)
		{
			if (D.L)
			{
				D.LogWarning("GetBoxOpenKeyId() : " + GetBoxOpenKeyId(m_reqGacha) + ", condition : " + doingGachaQuest.m_data.m_strPerformCondition);
			}

			if (!doingGachaQuest.IsComplete)
			{
				if (QuestInfo.CheckGachaQuestBox(doingGachaQuest, GetBoxOpenKeyId(m_reqGacha)))
				{
					rollItemId = doingGachaQuest.m_data.m_strPerformTarget;
				}
			}
		}

		if (rollItemId != null)
		{
			if (GameData.IsRod(rollItemId)
				|| GameData.IsReel(rollItemId))
			{
				itemData = ShopItemData.Create(rollItemId);
				randomOption = GameData.GetRandomRodOption(itemData.m_iGrade);
				iCount = 1;
			}
			else if (GameData.IsPearl(rollItemId))
			{
				iCount = 1;
			}

			// The quest target never overwrites the free pearl request's item ID.
			if (!m_reqGacha.m_strItemID.Contains("EV_TUT_PEARL_GC"))
			{
				m_reqGacha.m_strItemID = rollItemId;
			}
		}
	}

	/// <summary>
	/// Called when the pending request is cancelled. It only re-opens the play buttons.
	/// </summary>
	void DelegatePacketCancel()
	{
		D.Log("DelegatePacketCancel");
		m_btnPlayGacha.controlIsEnabled = true;
		m_btnPlay11Gacha.controlIsEnabled = true;
	}

	void SendPacketFailUI()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		m_btnPlayGacha.controlIsEnabled = true;
		m_btnPlay11Gacha.controlIsEnabled = true;
	}

	/// <summary>
	/// Checks the request against the local cash and gold balances, then sends it with a key type
	/// number chosen from the front box. On success it records the free pearl use, plays the single
	/// or multi reward animation, and redraws the screen. The buttons are only re-enabled when the
	/// animation completes.
	/// </summary>
	void SendPacket(bool bEvent = false)
	{
		if (UserInfo.Data.m_iCash < m_reqGacha.m_iCashPrice)
		{
			SendPacketFailUI();
			ShowPopupNotEnoughCash();
			return;
		}

		if (UserInfo.Data.m_iGold < m_reqGacha.m_iGoldPrice)
		{
			SendPacketFailUI();
			ShowPopupNotEnoughGold();
			return;
		}

		int useKeyType = 0;
		if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.Cash)
		{
			if (bEvent)
			{
				// Key types: Cash sends 1, or 3 for a ten-pull while the grade-assurance flag is
				// set; CashPearl sends 2; every other box sends 0.
				useKeyType = (GachaInfo.m_bAssuerOfGrade) ? 3 : 1;
			}
			else
			{
				useKeyType = 1;
			}
		}
		else if (m_gacha3dBoxUI.m_eFrontBox == GachaBoxName.CashPearl)
		{
			useKeyType = 2;
		}

		// Runs while waiting for the server. It shows the loading indicator and locks all input,
		// and the response handler undoes both first thing.
		PhpManager.DelegatePacketCancel delegatePacketWaiting = delegate()
		{
			PluginManager.Instance.ShowLoading();
			UIManager.instance.LockInput();
		};

		PhpManager.Instance.SendRequestGacha(m_reqGacha, useKeyType, delegatePacketWaiting, DelegatePacketCancel, delegate(FishingResGacha res)
		{
			PluginManager.Instance.HideLoading();
			UIManager.instance.UnlockInput();
			if (res.IsReturnFail)
			{
				SendPacketFailUI();
				if (res.IsReturn((int)ServerProtocolError.LackOfGachaCash))
				{
					ShowPopupNotEnoughCash();
				}
				else if (res.IsReturn((int)ServerProtocolError.LackOfGachaGold))
				{
					ShowPopupNotEnoughGold();
				}
				else if (res.IsReturn((int)ServerProtocolError.InvalidGachaTicket))
				{
					// Only the basic ticket failure popup hides its X button.
					ShowPopupDefault("#BuyWaitFail_NotEnoughTicket", "#QuestDone_OK", DelegatePopupGetMoreTicket, false);
				}
				else if (res.IsReturn((int)ServerProtocolError.InvalidGachaGoldTicket))
				{
					ShowPopupDefault("#BuyWaitFail_NotEnoughGoldTicket", "#QuestDone_OK", DelegatePopupGetMoreTicket);
				}
				else if (res.IsReturn((int)ServerProtocolError.InvalidGachaCashTicket))
				{
					ShowPopupDefault("#BuyWaitFail_NotEnoughCashTicket", "#QuestDone_OK", DelegatePopupGetMoreTicket);
				}
				else
				{
					PopupCamera.ShowProtocolErrorMsg(res);
				}

				return;
			}

			if (!UserInfo.IsUseFreePearlTicket)
			{
				if (m_reqGacha.m_strItemID.Contains("EV_TUT_PEARL_GC"))
				{
					UserInfo.IsUseFreePearlTicket = true;
					UpdateNewMark();
				}
			}

			if (m_reqGacha.m_iCashPrice > 0)
			{

			}
			else if (m_reqGacha.m_iGoldPrice > 0)
			{
				AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
			}

			if (GameData.IsRod(m_reqGacha.m_strItemID))
			{
			}

			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

			m_keyInfoPanel.Dismiss();
			HideGachaBottomPanel();

			if (m_objShopQuestMark != null)
			{
				m_objShopQuestMark.SetActive(false);
			}

			if (D.L)
			{
				D.Log(res.m_listItem.Count.ToString());
			}

			// More than one returned item means a multi pull and uses the eleven-item animation
			// with the whole list. Otherwise the single item's fields are passed.
			if (res.m_listItem.Count > 1)
			{
				m_gacha3dBoxUI.PlayAnimation11Gacha();
				m_gacha3dBoxUI.SetRewardItemInfo(res.m_listItem);
				m_gacha3dBoxUI.m_delRewardComplete = delegate()
				{
					m_btnPlayGacha.controlIsEnabled = true;
					m_btnPlay11Gacha.controlIsEnabled = true;
				};
			}
			else
			{
				m_gacha3dBoxUI.PlayAnimation();
				m_gacha3dBoxUI.SetRewardItemInfo(res.m_strItemID, res.m_iAddItemCount, res.m_strItemAttr, res.m_iItemUpgrade);
				m_gacha3dBoxUI.m_delRewardComplete = delegate()
				{
					m_btnPlayGacha.controlIsEnabled = true;
					m_btnPlay11Gacha.controlIsEnabled = true;
				};
			}

			// The key ID is read before the request is cleared, for the quest update below. Quests
			// only advance once the in-game tutorial has ended.
			string gachaId = GetBoxOpenKeyId(m_reqGacha);
			m_reqGacha = null;
			UpdateKeyInfoUI();
			if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
			{
				QuestInfo.UpdateQuestGacha(gachaId);
			}
			UpdateUI();
		});
	}

	/// <summary>
	/// Opens a notice popup unless one with the same message is already open. Closing it removes
	/// the message and re-enables both play buttons, whichever command was chosen.
	/// </summary>
	void ShowPopupDefault(string msg, string btnName, PopupCamera.DelegateCommand delegateCommand, bool bShowXBtn = true)
	{
		if (m_listPopupMsg.Contains(msg))
		{
			return;
		}
		m_listPopupMsg.Add(msg);

		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popupFail.m_textContents.LocalizedText = msg;
		popupFail.m_buttonYes.LocalizedText = btnName;
		if (!bShowXBtn)
		{
			popupFail.m_buttonNo.gameObject.SetActive(bShowXBtn);
		}

		// For Spanish text, the full-slot confirm label is drawn at size 5.5.
		if (Localization.IsES && btnName.Contains("#GachaFullSlotOK"))
		{
			popupFail.m_buttonYes.spriteText.characterSize = 5.5f;
		}

		popupFail.m_delegateHide = delegate(PopupCamera p)
		{
			m_listPopupMsg.Remove(msg);
			m_btnPlayGacha.controlIsEnabled = true;
			m_btnPlay11Gacha.controlIsEnabled = true;
		};
		popupFail.m_delegateCommand = delegateCommand;
		popupFail.Show();
	}

	/// <summary>
	/// Offers the in-app cash shop. Only a yes answer opens it, and either answer closes the popup.
	/// </summary>
	void ShowPopupNotEnoughCash()
	{
		D.Log("ShowPopupNotEnoughCash");
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_delegateHide = delegate(PopupCamera a)
		{
		};
		popupFail.m_delegateCommand = delegate(PopupCamera p, bool yes)
		{
			popupFail.Hide();

			if (yes)
			{
				GameData.PoupShowInAppCashShop();
			}
		};

		popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popupFail.Show();
	}

	/// <summary>
	/// When the gold shop is enabled it offers to open it. Otherwise a plain notice is shown.
	/// </summary>
	void ShowPopupNotEnoughGold()
	{
		D.Log("ShowPopupNotEnoughGold");
		if (PopupCashV2Camera.EnableGoldShop)
		{
			PopupCamera popupFail = PopupCamera.Instantiate();
			popupFail.m_delegateHide = delegate(PopupCamera a)
			{
			};
			popupFail.m_delegateCommand = delegate(PopupCamera p, bool yes)
			{
				popupFail.Hide();

				if (yes)
				{
					var popupCash = PopupCashV2Camera.InstantiateGoldShop();
					popupCash.m_delegateClose = delegate()
					{
					};
					popupCash.Show();
				}
			};

			popupFail.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popupFail.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popupFail.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}

	/// <summary>
	/// Resends the current request as a non-event pull after a yes.
	/// </summary>
	void DelegatePopupRetry(PopupCamera p, bool yes)
	{
		p.Hide();

		if (yes)
		{
			SendPacket();
		}
	}

	void DelegatePopupGetMoreTicket(PopupCamera p, bool yes)
	{
		p.Hide();
	}

	void DelegateFullSlotCommand(PopupCamera p, bool yes)
	{
		p.Hide();
		m_btnPlayGacha.controlIsEnabled = true;
		m_btnPlay11Gacha.controlIsEnabled = true;
		if (yes)
		{
			OnMyInventory();
		}
	}

	/// <summary>
	/// Like the rod case, but it also sets the pearl tutorial's flag before opening the inventory.
	/// </summary>
	void DelegateFullPearlSlotCommand(PopupCamera p, bool yes)
	{
		p.Hide();
		m_btnPlayGacha.controlIsEnabled = true;
		m_btnPlay11Gacha.controlIsEnabled = true;
		if (yes)
		{
			PearlTutInfo.Instance.m_bOpenPearlBag = true;
			OnMyInventory();
		}
	}

	/// <summary>
	/// Opens the shop on the player's own kit, rod category. The static box and category are set
	/// before Show reads them. The topbar is hidden meanwhile and restored by the shop's hide
	/// delegate.
	/// </summary>
	void OnMyInventory()
	{
		HideCommonTopbar();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		ShopPanel.s_box = Box.MyKit;
		ShopPanel.s_category = Category.Rod;
		ShopInfo.Instance.m_delegateHide = delegate()
		{
			ShowCommonTopbar(TopbarUIType.Gacha, OnGachaExit);
		};
		ShopInfo.Instance.Show();
	}

	/// <summary>
	/// Ignored while the play button is disabled: during the startup block, a pending request or a
	/// reward animation. This keeps the player from leaving mid-pull.
	/// </summary>
	public void OnGachaExit()
	{
		if (!m_btnPlayGacha.controlIsEnabled)
		{
			return;
		}

		MyTimerManager.Instance.ReleaseTimer("GACHA_GUIDE_ARROW", () =>
		{
			;
		});

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		StartCoroutine(OnGachaExitAfter());
	}

	/// <summary>
	/// Waits a frame, then returns to where the player came from. A game map gets the loading
	/// screen and a 0.1 s delay before the scene change, the world map scene goes to the world, and
	/// anything else goes to the main scene.
	/// </summary>
	IEnumerator OnGachaExitAfter()
	{
		yield return null;

		if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
		{
			LoadingCamera.BringIn(true);

			yield return new WaitForSeconds(0.1f);

			MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;
			UnityScene.GoGame();
		}
		else if ("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
		{
			PluginManager.Instance.ShowLoading();
			UnityScene.GoWorld();
		}
		else
		{
			UnityScene.GoMain();
		}
	}

	/// <summary>
	/// Pulses the text's alpha from 0 and keeps pulsing. It rises fast (3 × deltaTime per frame,
	/// about 0.05 at 60 fps) up to 0.8, then slowly (0.25 × deltaTime) to 0.99, then falls fast to
	/// 0.1 and repeats. Mathf.Lerp from 0 to 1 just clamps each step to at most 1.
	/// </summary>
	IEnumerator OnTextColorAni(bool bPlay, SpriteText targetText)
	{
		bool bPlayFlag = bPlay;
		Color text_color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		targetText.SetColor(text_color);
		var oldname = m_gacha3dBoxUI.m_eFrontBox;
		var b_oldTextAni = m_bTextAni;

		while (bPlay)
		{
			// A change of front box or a newer UpdateKeyInfoUI call ends this coroutine and leaves
			// the text invisible, so old and new pulses never fight over the same text.
			if (oldname != m_gacha3dBoxUI.m_eFrontBox || b_oldTextAni != m_bTextAni)
			{
				text_color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				targetText.SetColor(text_color);
				bPlay = false;
				yield break;
			}

			if (text_color.a <= 1.0f && bPlayFlag)
			{
				if (text_color.a < 0.8f)
				{
					text_color.a += Mathf.Lerp(0.0f, 1.0f, Time.deltaTime * 3);
				}
				else
				{
					text_color.a += Mathf.Lerp(0.0f, 1.0f, Time.deltaTime * 0.25f);
				}
				targetText.SetColor(text_color);

				if (text_color.a >= 0.99f)
				{
					text_color.a = 0.99f;
					bPlayFlag = false;
				}

				yield return null;
			}
			if (text_color.a > 0f && bPlayFlag == false)
			{
				text_color.a -= Mathf.Lerp(0.0f, 1.0f, Time.deltaTime * 3);
				targetText.SetColor(text_color);
				if (text_color.a <= 0.1f)
				{
					text_color.a = 0.1f;
					bPlayFlag = true;
				}

				yield return null;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Attaches a loaded icon under its target with unit scale and zero offset, and sets its size.
	/// A failed load only logs. Copying the parent's layer keeps the icon hidden or shown along
	/// with the parent under the layer-based visibility used throughout this screen.
	/// </summary>
	void LoadIconAfter(IconLoadResult result, Transform tmParent, Vector2 vSize)
	{
		if (result.go == null)
		{
			if (D.L)
			{
				D.LogError("Icon load fail. id=" + result.strID);
			}
			return;
		}

		var tr = result.go.transform;
		tr.parent = tmParent;
		tr.localScale = Vector3.one;
		tr.localPosition = Vector3.zero;
		result.go.layer = tmParent.gameObject.layer;
		SpriteRoot sprite = result.go.GetComponent<SpriteRoot>();
		sprite.SetSize(vSize.x, vSize.y);
	}
}
