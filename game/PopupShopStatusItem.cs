/*
 * Renders one row of a stat list for a single stat (critical chance, critical damage, hit rate or
 * stamina), either as an upgrade row with a button or as a read-only information row.
 * InitBeforeCreate scales the row, then InitForUpgrade or InitForInfomation sets the mode, lays
 * out the texts and fills them through UpdateStatusInfo. Pressing upgrade leads to one of three
 * things: the tutorial dialog, a level-limit popup, or a confirm popup. Confirming runs
 * SendPacket, and a successful response starts the UpgradeSuccess coroutine, which ends in two
 * TimeAnimations that Update advances every frame. SetNextPriceInfo stores m_nextPriceData for the
 * confirm popup and the request, and the owner must assign all three delegates before the tutorial
 * or upgrade paths invoke them.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupShopStatusItem : MonoBehaviour
{
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgUpgradeBtnBG;
	public UIButton m_btnUpgrade;
	public UIButton m_btnToolTip;
	public UIButton[] m_arrVirtualToolTip;
	public SpriteText[] m_arrStatNameText;
	public SpriteText[] m_arrStatInfoText;
	public SpriteText m_textCurrLevel;
	public SpriteText m_textMaxLevel;
	public SpriteText[] m_arrUpgradeValue;
	public SpriteRoot m_imgArrow;
	public Transform m_tmUpgradeValue;
	/// <summary>
	/// Set by SetNextPriceInfo when the current level has reached StatusInfo.GetLimitLevel();
	/// OnUpgrade then shows the limit popup instead of the confirm popup.
	/// </summary>
	private bool m_bLevelLimit;
	/// <summary>
	/// With m_fBgRight, the left edge of a background centred on the row origin. Both are
	/// recomputed whenever the background width changes and place the name text and the upgrade
	/// button.
	/// </summary>
	private float m_fBgLeft;
	private float m_fBgRight;
	private int m_iMaxLevel;
	private PopupCamera m_popup;
	private PopupNpcDialogCamera m_popupNpc;
	private GameObject m_objNewMark;
	private GameObject m_objUpgradeMark;
	private GameObject m_objTutArrow;
	/// <summary>
	/// Accessory data for the level after GetAccessoryLevel(type, false); it supplies the prices
	/// and the target grade for the confirm popup and the request.
	/// </summary>
	private AccessoryData m_nextPriceData;
	private Season2StatusUser.StatType m_eStatType;
	private PopupShopStatusItem.UIType m_eUIType;
	/// <summary>
	/// Invoked with no null check from the tutorial close callback, so it must be assigned before
	/// ShowTutorial can run.
	/// </summary>
	public PopupShopStatusItem.DelegateTutAfter m_delTutAfter;
	/// <summary>
	/// Invoked with no null check from the successful upgrade response.
	/// </summary>
	public PopupShopStatusItem.DelegatePlayParticle m_delPlayParticle;
	/// <summary>
	/// Invoked with no null check from UpgradeSuccess, with the negated flour price.
	/// </summary>
	public PopupShopStatusItem.DelegateUpgradeAfter m_delUpgradeAfter;
	private TimeAnimation m_aniStatusUpgrade;
	private TimeAnimation m_aniTextEffect;
	private SoundObject m_SoundObject;
	/// <summary>
	/// Stat value captured just before the upgrade request. m_iDiffCount holds new minus before,
	/// and the count-up animation runs from this value to the new one.
	/// </summary>
	private int m_iBeforeValue;
	private int m_iDiffCount;
	private bool m_bTutComplete;
	/// <summary>
	/// Guards ShowConfirmPopup: while it is non-null, no second confirm popup opens.
	/// </summary>
	private PopupCamera m_popupConfirm;
	private PopupTooltipCamera m_popupToolTip;

	public PopupShopStatusItem()
	{
	}

	private void Start()
	{
		// Also reads the sound object from the shop popup when one exists; DelegateAniTextEffect
		// and the success response use m_SoundObject without checking it.
		UnityUtil.SetRenderCamera(this);
		this.SetButtonMethod();
		if (PopupShopV7Camera.Instance != null)
		{
			this.m_SoundObject = PopupShopV7Camera.Instance.m_SoundObject;
		}
		return;
	}

	private void OnDestroy()
	{
		return;
	}

	/// <summary>
	/// TimeAnimation is driven by hand, so both upgrade animations only advance while this Update
	/// runs.
	/// </summary>
	private void Update()
	{
		if (this.m_aniStatusUpgrade != null)
		{
			this.m_aniStatusUpgrade.Update();
		}
		if (this.m_aniTextEffect != null)
		{
			this.m_aniTextEffect.Update();
		}
		// The tutorial arrow exists only when SetUpgradeButton created it. In upgrade mode it
		// follows the row into and out of the visible scroll area until the tutorial completes,
		// then stays hidden.
		if (this.m_objTutArrow)
		{
			if (this.m_eUIType == PopupShopStatusItem.UIType.Upgrade)
			{
				if (!this.m_bTutComplete)
				{
					if (!(PopupShopStatusDetail.Instance == null))
					{
						bool bInArea = PopupShopStatusDetail.Instance.CheckScrollListArea(this.transform.position);
						this.m_objTutArrow.SetActive(bInArea);
					}
				}
				else
				{
					this.m_objTutArrow.SetActive(false);
				}
			}
		}
		return;
	}

	/// <summary>
	/// InitForUpgrade and InitForInfomation read m_imgBG.width, so the background size at the time
	/// they run determines the whole layout.
	/// </summary>
	public void InitBeforeCreate(float fResizeRateX, float fResizeRateY)
	{
		this.SetResizeBtn(fResizeRateX, fResizeRateY);
		this.SetBackground(fResizeRateX, fResizeRateY);
		this.AddPlusIcon();
		return;
	}

	/// <summary>
	/// Scales each virtual tooltip hit area by the same rates as the background; for example, a
	/// width of 40 with a rate of 1.5 becomes 60.
	/// </summary>
	private void SetResizeBtn(float fResizeRateX, float fResizeRateY)
	{
		int i = 0;
		while (i < this.m_arrVirtualToolTip.Length)
		{
			this.m_arrVirtualToolTip[i].SetSize(this.m_arrVirtualToolTip[i].width * fResizeRateX, this.m_arrVirtualToolTip[i].height * fResizeRateY);
			i++;
		}
		return;
	}

	/// <summary>
	/// Every virtual tooltip button forwards its input to m_btnToolTip.OnInput, so a press anywhere
	/// in those areas behaves like a press on the tooltip button itself.
	/// </summary>
	private void SetButtonMethod()
	{
		if (this.m_btnToolTip != null)
		{
			this.m_btnToolTip.scriptWithMethodToInvoke = this;
		}
		int i = 0;
		while (i < this.m_arrVirtualToolTip.Length)
		{
			if (this.m_arrVirtualToolTip[i] != null)
			{
				this.m_arrVirtualToolTip[i].scriptWithMethodToInvoke = this;
			}
			this.m_arrVirtualToolTip[i].AddInputDelegate(delegate(ref POINTER_INFO _ptr)
			{
				this.m_btnToolTip.OnInput(_ptr);
				return;
			});
			i++;
		}
		return;
	}

	/// <summary>
	/// Sets m_eStatType before SetUpgradeButton, which checks the tutorial state for that stat.
	/// SetUpgradeButton must run before SetUIDefaultPosition, which reads the button's final x in
	/// upgrade mode.
	/// </summary>
	public void InitForUpgrade(Season2StatusUser.StatType eStatType, int iMaxLevel)
	{
		this.m_eUIType = PopupShopStatusItem.UIType.Upgrade;
		StatusInfo.AddUpgradeEventHandler(this, new EventHandler<StatUpgradeEventArgs>(this.EnoughFlourEventHandler));
		this.m_btnUpgrade.gameObject.SetActive(true);
		this.m_btnUpgrade.scriptWithMethodToInvoke = this;
		this.m_btnToolTip.scriptWithMethodToInvoke = this;
		this.m_eStatType = eStatType;
		float fHalfWidth = this.m_imgBG.width * 0.5f;
		this.m_fBgLeft = -fHalfWidth;
		this.m_fBgRight = fHalfWidth;
		this.SetUpgradeButton();
		this.SetUIDefaultPosition();
		this.UpdateStatusInfo(iMaxLevel);
		return;
	}

	/// <summary>
	/// Ignores events for other stats and any event while the new mark is showing. Otherwise it
	/// creates the evolution mark on first use at the button's top-right corner and shows it only
	/// when arg.m_bEnoughFlour is true.
	/// </summary>
	private void EnoughFlourEventHandler(object sender, StatUpgradeEventArgs arg)
	{
		if (arg.m_eStatusType != this.m_eStatType || GameObjectUtil.IsActiveSelf(this.m_objNewMark) == true)
		{
			return;
		}
		if (this.m_btnUpgrade == null)
		{
			return;
		}
		if (this.m_objUpgradeMark == null)
		{
			Transform tmButton = this.m_btnUpgrade.transform;
			this.m_objUpgradeMark = UnityUtil.LoadEvolutionMark(tmButton, new Vector3(this.m_btnUpgrade.width * 0.5f, this.m_btnUpgrade.height * 0.5f, -0.1f));
			UnityUtil.ScanChildrenOfUIListItem(this.m_objUpgradeMark);
		}
		GameObjectUtil.SmartActive(this.m_objUpgradeMark, arg.m_bEnoughFlour);
		return;
	}

	/// <summary>
	/// Lifts the new mark to the button's top edge (y = half the button height) while keeping its x
	/// and z.
	/// </summary>
	public void CreateAfter()
	{
		if (this.m_objNewMark != null)
		{
			Transform tmMark = this.m_objNewMark.transform;
			Vector3 pos = tmMark.localPosition;
			pos.y = this.m_btnUpgrade.height * 0.5f;
			tmMark.localPosition = pos;
		}
		return;
	}

	/// <summary>
	/// Hides the upgrade button and scales the background by 1.2 in width and 0.9 in height, which
	/// recomputes the edges. SetUpgradeButton still runs, so tutorial marks can be attached to the
	/// hidden button, and the level texts align to the background edge with a gap of 5.
	/// </summary>
	public void InitForInfomation(Season2StatusUser.StatType eStatType, int iMaxLevel)
	{
		this.m_eUIType = PopupShopStatusItem.UIType.Infomation;
		this.m_btnUpgrade.gameObject.SetActive(false);
		this.m_eStatType = eStatType;
		float fHalfWidth = this.m_imgBG.width * 0.5f;
		this.m_fBgLeft = -fHalfWidth;
		this.m_fBgRight = fHalfWidth;
		this.SetBackground(1.2f, 0.9f);
		this.SetLineForInfomationUI();
		this.SetUpgradeButton();
		this.SetUIDefaultPosition();
		this.UpdateStatusInfo(iMaxLevel);
		return;
	}

	/// <summary>
	/// Order matters here: the max level is stored before SetStatusInfo formats it, and
	/// SetFixedText positions the tooltip from the name width it has just set.
	/// </summary>
	public void UpdateStatusInfo(int iMaxLevel)
	{
		this.SetNextPriceInfo();
		this.SetMaxLevel(iMaxLevel);
		this.SetStatusInfo();
		this.SetFixedText();
		return;
	}

	/// <summary>
	/// Both animations are created on first use (0.8s count-up, 1s floating "+n" text). HideJust
	/// followed by Show restarts each one from its beginning, and the price data is refreshed
	/// because the level has changed.
	/// </summary>
	private void PlayStatusEffect()
	{
		if (this.m_aniStatusUpgrade == null)
		{
			this.m_aniStatusUpgrade = new TimeAnimation(0.8f, new TimeAnimation.DelegateAni(this.DelegateAniStatusUpgrade));
		}
		if (this.m_aniTextEffect == null)
		{
			this.m_aniTextEffect = new TimeAnimation(1f, new TimeAnimation.DelegateAni(this.DelegateAniTextEffect));
		}
		int i = 0;
		while (i < this.m_arrUpgradeValue.Length)
		{
			this.m_arrUpgradeValue[i].characterSize = 5.5f;
			this.m_arrUpgradeValue[i].Text = this.m_iDiffCount.ToString();
			i++;
		}
		this.m_aniStatusUpgrade.HideJust();
		this.m_aniStatusUpgrade.Show(true);
		this.m_aniTextEffect.HideJust();
		this.m_aniTextEffect.Show(true);
		this.SetNextPriceInfo();
		this.SetFixedText();
		return;
	}

	/// <summary>
	/// v is the progress TimeAnimation passes in. With before = 100, diff = 20 and v = 0.5, the
	/// text shows 110; the int cast truncates fractions. On EndShow, SetStatusInfo replaces the
	/// interpolated value with the stored one.
	/// </summary>
	private void DelegateAniStatusUpgrade(float v, TimeAnimation.Ani ani)
	{
		int iValue = this.m_iBeforeValue + (int)(m_iDiffCount * v);
		string strInfo = this.GetStatusInfo(iValue);
		int i = 0;
		while (i < this.m_arrStatInfoText.Length)
		{
			this.m_arrStatInfoText[i].LocalizedText = strInfo;
			i++;
		}
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			this.SetLevelInfo();
		}
		else
		{
			if (ani == TimeAnimation.Ani.EndShow)
			{
				this.SetStatusInfo();
			}
		}
		return;
	}

	/// <summary>
	/// The "+n" text starts 4 units above the stat value and 2 units to its right, then rises 3
	/// more with exponential-out easing. Its alpha and the arrow's alpha fade linearly from 1 to 0.
	/// </summary>
	private void DelegateAniTextEffect(float v, TimeAnimation.Ani ani)
	{
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			this.m_SoundObject.PlayEffectSound(SHOP_EFFECT_SOUND.StatUpgradeTextEffect);
			this.m_tmUpgradeValue.gameObject.SetActive(true);
		}
		else
		{
			if (ani == TimeAnimation.Ani.EndShow)
			{
				this.m_tmUpgradeValue.gameObject.SetActive(false);
			}
		}
		Color color;
		Vector3 pos = this.m_tmUpgradeValue.localPosition;
		float fStartY = this.m_arrStatInfoText[0].transform.localPosition.y + 4f;
		float fEndY = fStartY + 3f;
		pos.x = this.m_arrStatInfoText[0].transform.localPosition.x + 2f;
		pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, v, 0.8f, fStartY, fEndY);
		this.m_tmUpgradeValue.localPosition = pos;
		float fAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, v, 1.3f, 1f, 0f);
		int i = 0;
		while (i < this.m_arrUpgradeValue.Length)
		{
			color = this.m_arrUpgradeValue[i].Color;
			color.a = fAlpha;
			this.m_arrUpgradeValue[i].Color = color;
			i++;
		}
		color = this.m_imgArrow.Color;
		color.a = fAlpha;
		this.m_imgArrow.Color = color;
		return;
	}

	/// <summary>
	/// Loads the plus prefab from Resources and parents it to the upgrade button at 0.23 scale,
	/// offset -0.1 on z as the other marks are.
	/// </summary>
	private void AddPlusIcon()
	{
		Transform tmButton = this.m_btnUpgrade.transform;
		UnityEngine.Object prefab = Resources.Load("Item/ShopV4Icon/Ie_plus");
		GameObject objIcon = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Transform tmIcon = objIcon.transform;
		tmIcon.parent = tmButton;
		tmIcon.localScale = new Vector3(0.23f, 0.23f, 1f);
		tmIcon.localPosition = new Vector3(0f, 0f, 0f - 0.1f);
		return;
	}

	/// <summary>
	/// Places the new mark at the button's right edge.
	/// </summary>
	private void AddNewIcon()
	{
		Transform tmButton = this.m_btnUpgrade.transform;
		this.m_objNewMark = UnityUtil.LoadNewMark(tmButton, new Vector3(this.m_btnUpgrade.width * 0.5f, 0f, 0f - 0.1f));
		UnityUtil.ScanChildrenOfUIListItem(this.m_objNewMark);
		return;
	}

	/// <summary>
	/// Places the tutorial arrow at the button's left edge, at z -30, rotated 90 degrees about z.
	/// </summary>
	private void AddTutArrow()
	{
		Transform tmButton = this.m_btnUpgrade.transform;
		this.m_objTutArrow = UnityUtil.LoadArrow(tmButton, new Vector3(0f - this.m_btnUpgrade.width * 0.5f, 0f, -30f), Quaternion.Euler(new Vector3(0f, 0f, 90f)));
		return;
	}

	/// <summary>
	/// Multiplies the current size, so repeated calls compound. For example, width 100 at rate 1.2
	/// becomes 120, giving edges of -60 and 60.
	/// </summary>
	private void SetBackground(float fResizeRateX, float fResizeRateY)
	{
		this.m_imgBG.SetSize(this.m_imgBG.width * fResizeRateX, this.m_imgBG.height * fResizeRateY);
		float fHalfWidth = this.m_imgBG.width * 0.5f;
		this.m_fBgLeft = -fHalfWidth;
		this.m_fBgRight = fHalfWidth;
		return;
	}

	private void SetLineForUpgradeUI(float fResizeRateX)
	{
		return;
	}

	private void SetLineForInfomationUI()
	{
		return;
	}

	/// <summary>
	/// Right-aligns the button 3 units inside the background: with a right edge of 60 and a button
	/// width of 20, x = 60 - 3 - 10 = 47. A pending tutorial adds the new mark, and the arrow is
	/// added as well only for CriticalDamage.
	/// </summary>
	private void SetUpgradeButton()
	{
		Transform tmButton = this.m_btnUpgrade.transform;
		Vector3 pos = tmButton.localPosition;
		pos.x = this.m_fBgRight - 3f - this.m_btnUpgrade.width * 0.5f;
		tmButton.localPosition = pos;
		if (StatusInfo.IsExistTut(this.m_eStatType) == true && this.m_eStatType == Season2StatusUser.StatType.CriticalDamage)
		{
			this.AddTutArrow();
			this.AddNewIcon();
		}
		else
		{
			if (StatusInfo.IsExistTut(this.m_eStatType) == true)
			{
				this.AddNewIcon();
			}
		}
		return;
	}

	/// <summary>
	/// A stat type outside the switch leaves the key null for every name text. The tooltip button
	/// is positioned afterwards because its placement depends on the text just set.
	/// </summary>
	private void SetFixedText()
	{
		string strKey = null;
		switch (this.m_eStatType)
		{
			case Season2StatusUser.StatType.CriticalChance:
			{
				strKey = "#CriticalChance";
				break;
			}
			case Season2StatusUser.StatType.CriticalDamage:
			{
				strKey = "#CriticalDamage";
				break;
			}
			case Season2StatusUser.StatType.HitRate:
			{
				strKey = "#HitRate";
				break;
			}
			case Season2StatusUser.StatType.Stamina:
			{
				strKey = "#Stamina";
				break;
			}
		}
		int i = 0;
		while (i < this.m_arrStatNameText.Length)
		{
			this.m_arrStatNameText[i].LocalizedText = strKey;
			i++;
		}
		Transform tmName = this.m_arrStatNameText[0].transform;
		Vector3 pos = tmName.localPosition;
		pos.x = this.m_fBgLeft + 5f;
		tmName.localPosition = pos;
		this.SetToolTipButton();
		return;
	}

	/// <summary>
	/// For a wrapped name, the width of the last displayed line puts the button right after where
	/// the text ends; if splitting on '\n' disagrees with the line count, the full width is used.
	/// The y offset moves down half a character size per extra line: 2 lines at size 6 give -3.
	/// </summary>
	private void SetToolTipButton()
	{
		Transform tmToolTip = this.m_btnToolTip.transform;
		SpriteText textName = this.m_arrStatNameText[0];
		Vector3 pos = tmToolTip.localPosition;
		int iLineCount = textName.GetDisplayLineCount();
		if (iLineCount > 1)
		{
			float fWidth = textName.TotalWidth;
			string[] arrLines = textName.GetDisplayString().Split(new char[]
			{
				'\n'
			});
			if (iLineCount == arrLines.Length)
			{
				string strLastLine = arrLines[textName.GetDisplayLineCount() - 1];
				fWidth = textName.GetWidth(strLastLine);
			}
			pos.x = fWidth + this.m_btnToolTip.width * 0.6f;
		}
		else
		{
			pos.x = textName.TotalWidth + this.m_btnToolTip.width * 0.6f;
		}
		pos.y = -textName.characterSize * 0.5f * (textName.GetDisplayLineCount() - 1);
		tmToolTip.localPosition = pos;
		return;
	}

	/// <summary>
	/// In upgrade mode, the level texts right-align to the button's left edge with a gap of 2: a
	/// button at x 47 with width 20 gives 37 - 2 = 35. Otherwise they align to the background edge
	/// minus 5, and the max-level text shares the current level's x.
	/// </summary>
	private void SetUIDefaultPosition()
	{
		Transform tm = this.m_arrStatNameText[0].transform;
		Vector3 pos = tm.localPosition;
		pos.x = 0f;
		tm.localPosition = pos;
		float fRight = this.m_fBgRight;
		float fGap = 5f;
		if (this.m_eUIType == PopupShopStatusItem.UIType.Upgrade)
		{
			fRight = this.m_btnUpgrade.transform.localPosition.x - this.m_btnUpgrade.width * 0.5f;
			fGap = 2f;
		}
		float fLevelX = fRight - fGap;
		tm = this.m_textCurrLevel.transform;
		pos = tm.localPosition;
		pos.x = fLevelX;
		tm.localPosition = pos;
		tm = this.m_textMaxLevel.transform;
		pos = tm.localPosition;
		pos.x = this.m_textCurrLevel.transform.localPosition.x;
		tm.localPosition = pos;
		return;
	}

	/// <summary>
	/// Hides the floating "+n" text and shows the stored stat value, then refreshes both level
	/// texts.
	/// </summary>
	private void SetStatusInfo()
	{
		this.m_tmUpgradeValue.gameObject.SetActive(false);
		int iValue = StatusInfo.GetAccessoryValue(this.m_eStatType);
		string strInfo = this.GetStatusInfo(iValue);
		int i = 0;
		while (i < this.m_arrStatInfoText.Length)
		{
			this.m_arrStatInfoText[i].LocalizedText = strInfo;
			i++;
		}
		this.SetLevelInfo();
		return;
	}

	/// <summary>
	/// The max-level text colour is only changed here, and only when AccessoryLimitPassInfo reports
	/// the max level.
	/// </summary>
	private void SetLevelInfo()
	{
		if (AccessoryLimitPassInfo.Instance.IsMaxLevel)
		{
			this.m_textMaxLevel.Color = new Color(0.94509804f, 0.5882353f, 0.14117648f);
		}
		this.m_textCurrLevel.LocalizedText = this.GetCurrentLevelInfo();
		this.m_textMaxLevel.LocalizedText = this.GetMaxLevelInfo();
		return;
	}

	private void SetMaxLevel(int iMaxLevel)
	{
		this.m_iMaxLevel = iMaxLevel;
		return;
	}

	/// <summary>
	/// The value is formatted through Localization.GetRealCurrency before being placed in the plain
	/// "{0}" pattern.
	/// </summary>
	private string GetStatusInfo(int iValue)
	{
		string strValue = Localization.GetRealCurrency(iValue);
		string strInfo = StringUtil.Format("{0}", new object[]
		{
			strValue
		});
		return strInfo;
	}

	private string GetCurrentLevelInfo()
	{
		int iLevel = StatusInfo.GetAccessoryLevel(this.m_eStatType, true);
		string strLevel = Localization.GetRealCurrency(iLevel);
		string strInfo = StringUtil.Format("Lv.{0}", new object[]
		{
			strLevel
		});
		return strInfo;
	}

	private string GetMaxLevelInfo()
	{
		string strLevel = Localization.GetRealCurrency(this.m_iMaxLevel);
		string strInfo = StringUtil.Format("Max.{0}", new object[]
		{
			strLevel
		});
		return strInfo;
	}

	/// <summary>
	/// The price uses GetAccessoryLevel(type, false) + 1, while the limit uses
	/// GetAccessoryLevel(type, true). For example, a current level of 10 with a limit of 10 sets
	/// the flag.
	/// </summary>
	private void SetNextPriceInfo()
	{
		int iLevel = StatusInfo.GetAccessoryLevel(this.m_eStatType, false);
		this.m_nextPriceData = GameData.GetAccessoryData(iLevel + 1);
		int iCurrLevel = StatusInfo.GetAccessoryLevel(this.m_eStatType, true);
		int iLimitLevel = StatusInfo.GetLimitLevel();
		if (iCurrLevel >= iLimitLevel)
		{
			this.m_bLevelLimit = true;
		}
		else
		{
			this.m_bLevelLimit = false;
		}
		return;
	}

	/// <summary>
	/// The dialog key is built from the stat's enum name. Closing the dialog hides both marks, sets
	/// m_bTutComplete and sends the event. When the event's callback runs, it passes the flour
	/// change to m_delTutAfter: 50 before and 80 after gives 30.
	/// </summary>
	private void ShowTutorial()
	{
		NpcDialogUISytle style = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
		this.m_popupNpc = PopupNpcDialogCamera.Instantiate();
		this.m_popupNpc.ShowCustomDialog("#Stat_Tut_" + this.m_eStatType.ToString(), style);
		this.m_popupNpc.m_delegateClose = delegate()
		{
			GameObjectUtil.SmartActive(this.m_objNewMark, false);
			GameObjectUtil.SmartActive(this.m_objTutArrow, false);
			StatusInfo.UpdateEvolutionMark();
			this.m_bTutComplete = true;
			int iPrevFlourCnt = UserInfo.Data.m_iPearlFlour;
			StatusInfo.SendEvent(this.m_eStatType, delegate
			{
				int iDiffFlour = UserInfo.Data.m_iPearlFlour - iPrevFlourCnt;
				this.m_delTutAfter(iDiffFlour);
				return;
			});
			return;
		};
		return;
	}

	/// <summary>
	/// Input is locked for 0.5s. When CheckAreaState is false, the button's input area is bound to
	/// the detail popup's scroll list. A pending tutorial takes priority over the limit check, and
	/// the limit check takes priority over the confirm popup.
	/// </summary>
	private void OnUpgrade()
	{
		PluginManager.LockInputTimer(0.5f);
		if (!this.m_btnUpgrade.CheckAreaState())
		{
			UIScrollList list = PopupShopStatusDetail.Instance.m_list;
			this.m_btnUpgrade.SetInputArea(list);
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if (StatusInfo.IsExistTut(this.m_eStatType))
		{
			this.ShowTutorial();
			return;
		}
		if (D.L)
		{
			Debug.Log("OnUpgrade()");
		}
		if (this.m_bLevelLimit)
		{
			this.Popup_Limit_Level();
			return;
		}
		this.ShowConfirmPopup();
		return;
	}

	/// <summary>
	/// The prices come from m_nextPriceData, while the next value comes from
	/// GetAccessoryLevel(type, true) + 1. The increase is next minus current (for example 120 - 100
	/// = 20). Any increase of 0 or less, including a stat type outside the switch, opens no popup.
	/// </summary>
	private void ShowConfirmPopup()
	{
		if (this.m_popupConfirm != null)
		{
			if (D.L)
			{
				Debug.LogWarning("return. m_popupConfirm != null.");
			}
			return;
		}
		int iCurrValue = StatusInfo.GetAccessoryValue(this.m_eStatType);
		int iNextValue = iCurrValue;
		int iNeedGold = this.m_nextPriceData.m_iNeedGold;
		int iNeedFlour = this.m_nextPriceData.m_iNeedPearlFlour;
		int iCurrLevel = StatusInfo.GetAccessoryLevel(this.m_eStatType, true);
		AccessoryData nextData = GameData.GetAccessoryData(iCurrLevel + 1);
		int iIncreaseValue = 0;
		switch (this.m_eStatType)
		{
			case Season2StatusUser.StatType.CriticalDamage:
			{
				iNextValue = nextData.m_iCriticalDamage;
				break;
			}
			case Season2StatusUser.StatType.CriticalChance:
			{
				iNextValue = nextData.m_iCriticalChance;
				break;
			}
			case Season2StatusUser.StatType.HitRate:
			{
				iNextValue = nextData.m_iHitRate;
				break;
			}
			case Season2StatusUser.StatType.Stamina:
			{
				iNextValue = nextData.m_iStamina;
				break;
			}
		}
		iIncreaseValue = iNextValue - iCurrValue;
		if (iIncreaseValue <= 0)
		{
			if (D.L)
			{
				Debug.LogError("OnUpgrade skip. iIncreaseValue = " + iIncreaseValue);
			}
			return;
		}
		this.m_popupConfirm = PopupCamera.Instantiate();
		this.m_popupConfirm.m_textTitle.LocalizedText = "#AccessoryTitle";
		string strDesc = Localization.Get("#Accessory_NeedResource_Desc", new object[]
		{
			iNeedFlour,
			Localization.GetRealCurrency(iNeedGold),
			this.m_arrStatNameText[0].Text,
			iIncreaseValue
		});
		// Wraps only the next value in the colour tag markup that SpriteText renders.
		string strNextValue = StringUtil.Format("[#79ff7d]{0}", new object[]
		{
			Localization.GetRealCurrency(iNextValue)
		});
		string strCurrValue = Localization.GetRealCurrency(iCurrValue);
		string strStatName = this.m_arrStatNameText[0].Text;
		string strChange = StringUtil.Format("\n{0}: {1} {2} {3}", new object[]
		{
			strStatName,
			strCurrValue,
			Localization.Get("#S7_->", new object[0]),
			strNextValue
		});
		string strContents = StringUtil.Format("{0}\n{1}", new object[]
		{
			strDesc,
			strChange
		});
		this.m_popupConfirm.m_textContents.LocalizedText = strContents;
		// The popup is hidden on either answer; only "yes" sends the upgrade request.
		this.m_popupConfirm.m_delegateCommand = delegate(PopupCamera popup, bool yes)
		{
			popup.Hide();
			if (yes)
			{
				this.SendPacket();
			}
			return;
		};
		this.m_popupConfirm.Show();
		return;
	}

	/// <summary>
	/// Flour is checked before gold, both against local user data, before anything is sent. Input
	/// stays locked from the send until a failure response arrives, or until UpgradeSuccess
	/// finishes after a success.
	/// </summary>
	private void SendPacket()
	{
		FishingReqUpgradeUserStatus req = new FishingReqUpgradeUserStatus();
		req.m_iStatType = (int)this.m_eStatType;
		req.m_iNextGrade = this.m_nextPriceData.m_iLV;
		req.m_iPearlFlourPrice = this.m_nextPriceData.m_iNeedPearlFlour;
		req.m_iGoldPrice = this.m_nextPriceData.m_iNeedGold;
		if (UserInfo.Data.m_iPearlFlour < req.m_iPearlFlourPrice)
		{
			this.Popup_BuyFail_NotEnoughFlour();
		}
		else
		{
			if (UserInfo.Data.m_iGold < req.m_iGoldPrice)
			{
				this.Popup_BuyFail_NotEnoughGold();
			}
			else
			{
				UIManager.SafeLockInput();
				this.m_iBeforeValue = StatusInfo.GetAccessoryValue(this.m_eStatType);
				PhpManager.Instance.SendRequest(req, delegate(FishingResUpgradeUserStatus res)
				{
					if (res.IsReturnFail)
					{
						UIManager.SafeUnlockInput();
						// Return codes -6 and -3 map to the flour and gold failure popups; any
						// other failure shows the generic protocol error.
						if (res.IsReturn(-6))
						{
							this.Popup_BuyFail_NotEnoughFlour();
						}
						else
						{
							if (res.IsReturn(-3))
							{
								this.Popup_BuyFail_NotEnoughGold();
							}
							else
							{
								PopupCamera.ShowProtocolErrorMsg(res);
							}
						}
					}
					else
					{
						this.m_SoundObject.PlayEffectSound(SHOP_EFFECT_SOUND.StatUpgradePress);
						// The diff is measured from the stat after the response, minus the value
						// captured before the send; it drives both the "+n" text and the count-up.
						int iNewValue = StatusInfo.GetAccessoryValue(this.m_eStatType);
						this.m_iDiffCount = iNewValue - this.m_iBeforeValue;
						this.m_delPlayParticle();
						base.StartCoroutine(this.UpgradeSuccess(-req.m_iPearlFlourPrice, delegate
						{
							UIManager.SafeUnlockInput();
							return;
						}));
					}
					return;
				});
			}
		}
		return;
	}

	/// <summary>
	/// Waits 0.2s, reports the spent flour as a negative amount (price 30 gives -30), waits another
	/// 0.2s, starts the effect, and only then unlocks input.
	/// </summary>
	private IEnumerator UpgradeSuccess(int iMinus, Action delUnlockInputTiming)
	{
		yield return new WaitForSeconds(0.2f);
		this.m_delUpgradeAfter(iMinus);
		yield return new WaitForSeconds(0.2f);
		this.PlayStatusEffect();
		delUnlockInputTiming();
	}

	/// <summary>
	/// In upgrade mode, presses on rows scrolled outside the list area are ignored. The tooltip key
	/// uses the stat's numeric enum value, whereas the tutorial key uses its name.
	/// </summary>
	private void OnToolTipPress()
	{
		if (this.m_eUIType == PopupShopStatusItem.UIType.Upgrade && !PopupShopStatusDetail.Instance.CheckScrollListArea(this.transform.position))
		{
			if (D.L)
			{
				Debug.LogError("OnToolTipPress");
			}
			return;
		}
		if (this.m_popupToolTip != null)
		{
			return;
		}
		if (D.L)
		{
			Debug.Log("OnToolTipPress");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string strKey = "#S7_Tooltip_Status_Desc_" + (int)this.m_eStatType;
		this.m_popupToolTip = GParticleCamera.ShowToolTip(strKey, null, TextAnchor.MiddleCenter);
		return;
	}

	/// <summary>
	/// With the gold shop enabled, this shows a popup guarded by m_popup that offers the shop.
	/// Otherwise it shows a simple message without that guard.
	/// </summary>
	public void Popup_BuyFail_NotEnoughGold()
	{
		if (PopupCashV2Camera.EnableGoldShop)
		{
			if (this.m_popup != null)
			{
				return;
			}
			this.m_popup = PopupCamera.Instantiate();
			this.m_popup.m_textTitle.LocalizedText = "#AccessoryUpgrade";
			this.m_popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			this.m_popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			this.m_popup.m_delegateCommand = this.DelegatePopupGetMoreGold;
			this.m_popup.m_delegateHide = delegate(PopupCamera a)
			{
				return;
			};
			this.m_popup.m_buttonNo.gameObject.SetActive(true);
			this.m_popup.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
		return;
	}

	/// <summary>
	/// Hides the popup and opens the gold shop only on "yes".
	/// </summary>
	private void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			PopupCashV2Camera goldShop = PopupCashV2Camera.InstantiateGoldShop();
			goldShop.m_delegateClose = delegate()
			{
				return;
			};
			goldShop.Show();
		}
		return;
	}

	/// <summary>
	/// Shares the m_popup guard with the flour and gold popups, so none of them opens while m_popup
	/// is non-null. It has a single OK button.
	/// </summary>
	public void Popup_Limit_Level()
	{
		if (this.m_popup != null)
		{
			return;
		}
		this.m_popup = PopupCamera.Instantiate();
		this.m_popup.m_textTitle.LocalizedText = "#AccessoryUpgrade";
		this.m_popup.m_textContents.LocalizedText = "#UpgradeFail_NotEnoughLimit";
		this.m_popup.m_buttonYes.LocalizedText = "#ButtonOK";
		this.m_popup.m_buttonNo.gameObject.SetActive(false);
		this.m_popup.m_delegateCommand = delegate(PopupCamera popup, bool yes)
		{
			popup.Hide();
			return;
		};
		this.m_popup.m_delegateHide = delegate(PopupCamera a)
		{
			return;
		};
		this.m_popup.Show();
		return;
	}

	/// <summary>
	/// Same layout and guard as the limit popup, with the not-enough-flour text.
	/// </summary>
	public void Popup_BuyFail_NotEnoughFlour()
	{
		if (this.m_popup != null)
		{
			return;
		}
		this.m_popup = PopupCamera.Instantiate();
		this.m_popup.m_textTitle.LocalizedText = "#AccessoryUpgrade";
		this.m_popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughFlour";
		this.m_popup.m_buttonYes.LocalizedText = "#ButtonOK";
		this.m_popup.m_buttonNo.gameObject.SetActive(false);
		this.m_popup.m_delegateCommand = delegate(PopupCamera popup, bool yes)
		{
			popup.Hide();
			return;
		};
		this.m_popup.m_delegateHide = delegate(PopupCamera a)
		{
			return;
		};
		this.m_popup.Show();
		return;
	}

	/// <summary>
	/// Returns the background height after any scaling by InitBeforeCreate or InitForInfomation.
	/// </summary>
	public float GetHeight()
	{
		return this.m_imgBG.height;
	}

	public delegate void DelegatePlayParticle();

	public delegate void DelegateTutAfter(int iDiffCnt);

	/// <summary>
	/// SendPacket passes the negated pearl flour price through UpgradeSuccess, so this value
	/// arrives negative.
	/// </summary>
	public delegate void DelegateUpgradeAfter(int iConsumedFlour);

	/// <summary>
	/// Upgrade shows the button and subscribes to StatusInfo upgrade events; Infomation hides the
	/// button and uses the wider background.
	/// </summary>
	private enum UIType
	{
		Upgrade,
		Infomation
	}
}
