/*
 * Shows a popup that lists the contents of an item box and has a price button. The static
 * Instantiate clones the prefab and calls Init, which wires the buttons and builds the 0.2-second
 * backdrop animation. The caller then sets a price through CashPrice, GoldPrice or a discount
 * setter, and calls Show with the box data, which adds one scroll-list row per entry. Show pushes
 * the popup manager stack immediately and animates in a frame later. OnClose and OnEscape report
 * false through m_delCommand and then Hide, which pops the stack, dismisses a frame later, calls
 * m_delHide and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupBoxItemInfoCamera : MonoBehaviour, IPopupCamera
{
	public Camera m_camera;
	public UIPanel m_panel;

	public SpriteRoot m_imgBlack;

	public GameObject m_objSlider;
	public GameObject m_objSliderBG;

	public UIScrollList m_sclItem;

	public SpriteText m_textTitle;

	/// <summary>
	/// Last stored cash price. SetCashPrice stores the discounted amount here, while GoldPrice and
	/// SetGoldPrice never touch it.
	/// </summary>
	private int m_iCashPrice;

	public SpriteRoot m_imgCashIcon;
	public SpriteRoot m_imgGoldIcon;
	public SpriteRoot m_imgCancelLine;

	public SpriteText m_textBtnName;
	public SpriteText m_textPrice;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	public DelegateCommand m_delCommand = (bool bYes) => { };
	public DelegateHide m_delHide = () => { };

	public delegate void DelegateCommand(bool bYes);

	public delegate void DelegateHide();

	/// <summary>
	/// Setting a cash price clears the button label, shows the cash icon and the price text, hides
	/// the gold icon, and gives the price a fixed colour.
	/// </summary>
	public int CashPrice
	{
		get { return m_iCashPrice; }
		set
		{
			m_iCashPrice = value;
			m_textBtnName.Text = string.Empty;
			m_imgCashIcon.gameObject.layer = UnityLayer.Show_NoInput;
			m_imgGoldIcon.gameObject.layer = UnityLayer.Hide;
			m_textPrice.gameObject.layer = UnityLayer.Show_NoInput;
			m_textPrice.LocalizedText = Localization.GetRealCurrency(value);
			m_textPrice.Color = new Color(0.3f, 0.87f, 0.33f, 1f);
		}
	}

	/// <summary>
	/// Write-only gold counterpart of CashPrice. It shows the gold icon instead and stores nothing.
	/// </summary>
	public int GoldPrice
	{
		set
		{
			m_textBtnName.Text = string.Empty;
			m_imgCashIcon.gameObject.layer = UnityLayer.Hide;
			m_imgGoldIcon.gameObject.layer = UnityLayer.Show_NoInput;
			m_textPrice.gameObject.layer = UnityLayer.Show_NoInput;
			m_textPrice.LocalizedText = Localization.GetRealCurrency(value);
			m_textPrice.Color = new Color(1f, 0.89f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// Shows a struck-through original price followed by the discounted one. The text is first set
	/// to the original amount alone, so TotalWidth measures only that amount. The strike line is
	/// 1.3 times that width and 0.5 high. After the full text is set, the line moves left by 0.55
	/// of the new total width; for example, a total width of 100 gives x = -55.
	/// </summary>
	public void SetCashPrice(int iRealCash, int iDiscountCash)
	{
		m_textBtnName.Text = string.Empty;
		m_imgCashIcon.gameObject.layer = UnityLayer.Show_NoInput;
		m_imgGoldIcon.gameObject.layer = UnityLayer.Hide;
		m_textPrice.gameObject.layer = UnityLayer.Show_NoInput;
		m_textPrice.LocalizedText = Localization.GetRealCurrency(iRealCash);

		float width = m_textPrice.TotalWidth * 1.3f;
		UnityUtil.SetLayerRecursively(m_imgCancelLine.transform, UnityLayer.Show_NoInput);
		m_imgCancelLine.SetSize(width, 0.5f);
		UnityUtil.SetResize3x3(m_imgCancelLine);
		m_imgCancelLine.UpdateCamera();

		m_textPrice.LocalizedText =
			Localization.GetRealCurrency(iRealCash) + " " + Localization.Get("#S7_->") + " " + Localization.GetRealCurrency(iDiscountCash);
		// The discounted amount becomes the value CashPrice returns.
		m_iCashPrice = iDiscountCash;

		Vector3 v3Cancel = m_imgCancelLine.transform.localPosition;
		v3Cancel.x = -m_textPrice.TotalWidth * 0.55f;
		m_imgCancelLine.transform.localPosition = v3Cancel;

		m_textPrice.Color = ShopInfo.colorCash_TopBar;
	}

	/// <summary>
	/// Gold version of SetCashPrice, using the gold icon and gold colour. It stores no price.
	/// </summary>
	public void SetGoldPrice(int iRealGold, int iDiscountGold)
	{
		m_textBtnName.Text = string.Empty;
		m_imgCashIcon.gameObject.layer = UnityLayer.Hide;
		m_imgGoldIcon.gameObject.layer = UnityLayer.Show_NoInput;
		m_textPrice.gameObject.layer = UnityLayer.Show_NoInput;

		// The width is measured from the original gold amount, written alone first.
		m_textPrice.LocalizedText = Localization.GetRealCurrency(iRealGold);
		float width = m_textPrice.TotalWidth * 1.3f;
		UnityUtil.SetLayerRecursively(m_imgCancelLine.transform, UnityLayer.Show_NoInput);
		m_imgCancelLine.SetSize(width, 0.5f);
		UnityUtil.SetResize3x3(m_imgCancelLine);
		m_imgCancelLine.UpdateCamera();

		m_textPrice.LocalizedText =
			Localization.GetRealCurrency(iRealGold) + " " + Localization.Get("#S7_->") + " " + Localization.GetRealCurrency(iDiscountGold);
		Vector3 v3Cancel = m_imgCancelLine.transform.localPosition;
		v3Cancel.x = -m_textPrice.TotalWidth * 0.55f;
		m_imgCancelLine.transform.localPosition = v3Cancel;

		m_textPrice.Color = ShopInfo.colorGold_TopBar;
	}

	/////////////////////////////////////////////////
	// IPopupCamera interface.
	////////////////////////////////////////////////

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		// Escape behaves exactly like the close button, including reporting false.
		OnClose();
	}
	/////////////////////////////////////////////////

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		if (TimeAnimation.Ani.BeginShow == ani)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			m_imgBlack.gameObject.SetActive(true);
		}
		else if (TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void Awake()
	{
		// The price text and both currency icons stay hidden until a price setter runs.
		m_textPrice.Text = string.Empty;
		m_imgGoldIcon.gameObject.layer = UnityLayer.Hide;
		m_imgCashIcon.gameObject.layer = UnityLayer.Hide;
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	void Init()
	{
		// Called by Instantiate straight after cloning. Until then Update ticks the Empty
		// placeholder animation.
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// Default button label. Every price setter clears it.
		m_textBtnName.LocalizedText = "#BuyMapTicketButtonBuyCash";
	}

	public void Show(ItemBoxData data)
	{
		PopupCameraManager.Push(this, GetType().ToString());

		List<BoxData> list = data.m_listItem;
		// For the PR and ES localizations the title is shrunk to a single line; otherwise the ID
		// is used directly as a localization key.
		if (Localization.IsPR || Localization.IsES)
			Localization.ResizeToSinglelineLocalizeText(m_textTitle, data.m_strID);
		else
			m_textTitle.LocalizedText = data.m_strID;
		// The slider and its background appear only with six or more entries; five entries hide
		// them.
		if (list.Count < 6)
		{
			m_objSlider.SetActive(false);
			m_objSliderBG.SetActive(false);
		}
		else
		{
			m_objSlider.SetActive(true);
			m_objSliderBG.SetActive(true);
		}

		var loadObj = Resources.Load("UI/PopupPanel/ItemInfoInList");
		// One template instance is cloned into each list row; the template itself is destroyed
		// afterwards.
		GameObject itemInfo = Instantiate(loadObj) as GameObject;
		foreach (var d in list)
		{
			var item = m_sclItem.CreateItem(itemInfo);
			var iteminfo = item.gameObject.GetComponent<ItemInfoInList>();
			iteminfo.Init(d, false, 0f);
		}
		Destroy(itemInfo);

		StartCoroutine(ShowAfter());
	}

	/// <summary>
	/// Pops the stack immediately. The dismissal and destruction follow a frame later in HideAfter.
	/// </summary>
	public void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;//~Update()

		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}


	IEnumerator HideAfter()
	{
		yield return null;//~Update()

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		// m_delHide runs after the dismissal and fade-out start, and before the object is
		// destroyed.
		m_delHide();

		Destroy(gameObject);
	}

	void OnYes()
	{
		if (D.L)
		{
			Debug.Log("OnYes");
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Reports acceptance only. Whether the popup then hides is left to the m_delCommand
		// handler.
		m_delCommand(true);
	}

	void OnClose()
	{
		if (D.L)
		{
			Debug.Log("OnClose");
		}

		SoundManager.Instance.PlayXButtonSound();

		// The caller receives false before the popup starts hiding.
		m_delCommand(false);
		Hide();
	}




	/// <summary>
	/// If the clone lacks this component, the clone is destroyed and null is returned. Otherwise
	/// Init runs before the instance is returned.
	/// </summary>
	public static PopupBoxItemInfoCamera Instantiate()
	{
		var loadObj = Resources.Load("UI/PopupPanel/PopupBoxItemInfoCamera");
		var gameObject = Instantiate(loadObj) as GameObject;
		var _this = gameObject.GetComponent<PopupBoxItemInfoCamera>();
		if (null == _this)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupBoxItemInfoCamera) -> GetComponent<PopupBoxItemInfoCamera>() fail");
			}
			Destroy(gameObject);
			return null;
		}
		_this.Init();

		return _this;
	}
}
