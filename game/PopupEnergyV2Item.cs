/*
 * One purchase slot of the energy popup. Init stores the slot index, item id, icon and shop data.
 * SetData then shows or hides the event tag, moves the icon under this slot and fills the amount,
 * bonus and price texts. OnBuy sends a BUY_ENERGY cash-item request. On success it plays a sound
 * and calls the buy-end delegate that the popup supplies; on failure it shows an error popup.
 */
using UnityEngine;

public class PopupEnergyV2Item : MonoBehaviour 
{
	public SpriteText		m_textGameMoney;
	public SpriteText		m_textBonusEnergy;
	public SpriteText		m_textRealPrice;
	public SpriteText		m_textEventName;
	public SpriteText		m_textInAppName;
	public GameObject		m_objEventTag;

	private int				m_iIdx;
	private string			m_strIconId;
	private Transform		m_tmIcon;
	private EnergyShopInfo	m_data;

	public delegate void	DelegateBuyEnd();
	public DelegateBuyEnd	m_delBuyEnd;

	void Start()
	{

	}
	
	void Update()
	{

	}

	public void Init(int idx, string strIconId, Transform tmIcon, EnergyShopInfo data)
	{
		UnityUtil.SetButtonScript(this);
		m_iIdx = idx;
		m_strIconId = strIconId;
		m_tmIcon = tmIcon;
		m_data = data;
		SetData();
	}

	public void SetInAppName(string name)
	{
		m_textInAppName.LocalizedText = "#InApp_" + name;
	}

	public void SetDelegate(DelegateBuyEnd delBuyEnd)
	{
		m_delBuyEnd = delBuyEnd;
	}

	private void SetData()
	{
		// A non-empty EventName shows the tag with that name; with none, slot 0 labels the tag
		// with the special-chance text, leaving its active state unchanged, and other slots hide
		// it.
		if(m_data.EventName.Length > 0)
		{
			m_objEventTag.SetActive(true);
			m_textEventName.LocalizedText = m_data.EventName;
		}
		else
		{
			if(m_iIdx != 0) 
			{
				m_objEventTag.SetActive(false);
			}
			else 
			{
				m_textEventName.LocalizedText = "#CashShop_SpecialChance";
			}
		}

		SetIconTransform();
		SetTextUI();
	}

	private void SetIconTransform()
	{
		// Reparenting moves the icon from the popup into this slot; slot 0 sits at the origin and
		// the others at (-12.5, -1.5, 0).
		m_tmIcon.parent = this.transform;
		Vector3 pos = Vector3.one;
		if(m_iIdx == 0) pos = Vector3.zero;
		else pos = new Vector3(-12.5f, -1.5f, 0f);
		m_tmIcon.localPosition = pos;
	}

	private void SetTextUI()
	{
		float gameMoney = 0f;

		string strEnergyWord = string.Empty;
		float energyEvent1 = 0f;
		float energyEvent2 = 0f;		
		strEnergyWord = Localization.Get("Ie_9996_01");
		
		gameMoney = m_data.AddEnergy;
		energyEvent1 = m_data.BonusEnergy1;
		energyEvent2 = m_data.BonusEnergy2;
		
		string textBuffer = string.Format("{0} {1}", Localization.GetRealCurrency(gameMoney), strEnergyWord);
		m_textGameMoney.LocalizedText = textBuffer;
		
		string bonus_energy1 = Localization.GetRealCurrency(energyEvent1);
		string bonus_energy2 = Localization.GetRealCurrency(energyEvent2);
		bonus_energy1 = string.Format("+{0} {1}", bonus_energy1, strEnergyWord);
		bonus_energy2 = string.Format("+{0} {1}", bonus_energy2, strEnergyWord);
		
		string bonusEnergy = string.Empty;
		// Example: bonuses 10 and 5 give two lines "+10" and "+5" at size 4; bonus 10 alone gives
		// one line at size 5; both 0 leave the text empty.
		if(energyEvent2 > 0f)
		{
			bonusEnergy = (bonus_energy1 + "\n" + bonus_energy2);
			m_textBonusEnergy.characterSize = 4f;
		}
		else
		{
			bonusEnergy = (energyEvent1 == 0f) ? (string.Empty) : (bonus_energy1);			
			m_textBonusEnergy.characterSize = 5f;
		}
		m_textBonusEnergy.LocalizedText = bonusEnergy;
		

		// Shows CashPrice followed by the localized currency word.
		m_textRealPrice.LocalizedText = m_data.CashPrice + " " + Localization.Get("Ie_9999_01");
	}

	private void Request()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		FishingReqBuyCashItem req = new FishingReqBuyCashItem();
		req.m_strItemID = m_strIconId;
		req.m_iCashPrice = m_data.CashPrice;
		// The request carries the total energy, e.g. AddEnergy 100 with bonuses 20 and 10 sends
		// 130.
		req.m_iAddEnergy = m_data.AddEnergy + m_data.BonusEnergy1 + m_data.BonusEnergy2;
		req.m_strAction = "BUY_ENERGY";

		string strWaitWord = "#CashShop_EnergyShop";

		string strWaitWord2 = null;

		// Cancelling the wait does nothing.
		PhpManager.DelegatePacketCancel dpi = ()=>{};
		PhpManager.Instance.SendRequestBuyCashItem(strWaitWord, strWaitWord2, dpi, req, Delegate_ResBuyCashItem);
	}



	private void Delegate_ResBuyCashItem(FishingResBuyCashItem res)
	{
		PopupCamera popup = null;
		if( res.IsReturnFail )
		{
			// Return code -2 shows a not-enough-cash popup that offers the cash shop; other
			// failures get the generic error. Either way the return skips the buy-end callback.
			if( res.IsReturn(-2) )
			{
				popup = PopupCamera.Instantiate();
				popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
				popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
				popup.m_delegateHide = delegate(PopupCamera a){};
				popup.m_delegateCommand = DelegatePopupGetMoreCash;
				popup.Show();
			}
			else
			{
				PopupCamera.ShowProtocolErrorMsg(res, "#BuyWaitFail" );
			}
			return;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
		// In the popup this delegate is DelegateBuyEnd, which hides the popup.
		if(m_delBuyEnd != null) m_delBuyEnd();
	}

	private void Delegate_ResPurchaseEnd(FishingResPurchaseEnd3 res)
	{
		if( res.IsReturnFail )
		{
			PopupCamera.ShowProtocolErrorMsg(res);
			return;
		}
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
		if(m_delBuyEnd != null) m_delBuyEnd();	
	}

	private void DelegatePopupGetMoreCashHide(PopupCamera popup)
	{
	}

	/// <summary>
	/// The popup closes either way; only a yes answer opens the in-app cash shop.
	/// </summary>
	private void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if(yes)
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	private void OnBuy()
	{
		if(D.L) Debug.Log("OnBuy");
		
		Request();
	}
}
