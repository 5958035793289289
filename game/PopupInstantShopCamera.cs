/*
 * A checkout popup for a purchase. The player toggles four item choices, each adding 100 gold to
 * the cost, then closes it to pay for them. Instantiate loads the prefab and runs Init, which
 * clears the static Use* flags and draws the starting cost. Each OnItem handler flips a flag and
 * calls RefreshCost. OnClose either sends the player to buy gold or commits the purchase. On
 * commit it copies the choices into the statics, deducts the gold and calls Hide, whose coroutine
 * fades the overlay, calls m_delegateHide and destroys the object.
 */
using UnityEngine;

public class PopupInstantShopCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupInstantShopCamera popup);

	/// <summary>
	/// Called from HideAfter once the panel and overlay are dismissed, so the owner learns the
	/// popup is closing.
	/// </summary>
	public DelegateHide m_delegateHide;

	public Camera m_cameraPopup;

	public UIPanel m_panel;

	public UIButton m_buttonHide;

	public UIButton m_buttonItem1;

	public UIButton m_buttonItem2;

	public UIButton m_buttonItem3;

	public UIButton m_buttonItem4;

	public SpriteRoot m_imgBG;

	public SpriteRoot m_imgBlack;

	public SpriteText m_textCost;

	public SpriteText m_textTitle;

	/// <summary>
	/// Total price of the current selection, recomputed from the four flags by RefreshCost.
	/// </summary>
	private int m_iCost;

	private bool m_bItem1;

	private bool m_bItem2;

	private bool m_bItem3;

	private bool m_bItem4;

	/// <summary>
	/// Set once the purchase commits, so a second close click can't charge the gold twice.
	/// </summary>
	private bool m_bClosed;

	/// <summary>
	/// These results outlive the popup. Init resets them to false, and OnClose sets them from items
	/// 1, 2 and 4 only after payment.
	/// </summary>
	public static bool UseBigFish = false;

	public static bool UseRareFish = false;

	public static bool UseStunGauge = false;

	private TimeAnimation m_aniBlack;

	/// <summary>
	/// Tint of a selected item button (magenta); unselected buttons use plain white.
	/// </summary>
	private Color on = new Color(1f, 0f, 1f, 1f);

	private Color off = new Color(1f, 1f, 1f, 1f);

	public int Cost => m_iCost;

	public bool Item1 => m_bItem1;

	public bool Item2 => m_bItem2;

	public bool Item3 => m_bItem3;

	public bool Item4 => m_bItem4;

	/// <summary>
	/// Callback for the overlay fade; v is the animation progress, so a full show gives alpha 0.5
	/// (v 1 × 0.5).
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		// The overlay is resized just before it fades in and turned off once the fade-out ends, so
		// it blocks nothing while hidden.
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.active = true;
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.active = false;
		}
	}

	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	/// <summary>
	/// Only logs when D.L is set; the popup stays open.
	/// </summary>
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.LogError("OnEscape");
		}
	}

	private void Init()
	{
		UnityUtil.SetResize3x3(m_imgBG);
		UnityUtil.SetButtonScript(this);
		// The 0.5-second fade animation is created hidden, so the overlay starts invisible until
		// ShowAfter fades it in.
		m_aniBlack = new TimeAnimation(0.5f, DelegateAniBlack);
		m_aniBlack.HideJust();
		m_textTitle.LocalizedText = "#InstantShop_Title";
		m_buttonItem1.LocalizedText = "#InstantShop_Item1";
		m_buttonItem2.LocalizedText = "#InstantShop_Item2";
		m_buttonItem4.LocalizedText = "#InstantShop_Item4";
		UseBigFish = false;
		UseRareFish = false;
		UseStunGauge = false;
		RefreshCost();
	}

	private void Update()
	{
		m_aniBlack.Update();
	}

	private void RefreshCost()
	{
		m_buttonItem1.Color = (m_bItem1 ? on : off);
		m_buttonItem2.Color = (m_bItem2 ? on : off);
		m_buttonItem4.Color = (m_bItem4 ? on : off);
		// Example: items 1 and 4 selected gives 100 + 100 = 200; with 150 gold the cost text turns
		// red.
		m_iCost = 0;
		m_iCost += (m_bItem1 ? 100 : 0);
		m_iCost += (m_bItem2 ? 100 : 0);
		m_iCost += (m_bItem3 ? 100 : 0);
		m_iCost += (m_bItem4 ? 100 : 0);
		m_textCost.Text = m_iCost.ToString();
		if (m_iCost > 0 && UserInfo.Data.m_iGold < m_iCost)
		{
			m_textCost.Color = Color.red;
		}
		else
		{
			m_textCost.Color = Color.white;
		}
	}

	private void OnClose()
	{
		// Stops repeat clicks once the purchase has gone through.
		if (m_bClosed)
		{
			return;
		}
		// A cost of 0 always passes, so closing with nothing selected hides the popup at no
		// charge.
		if (m_iCost > 0 && UserInfo.Data.m_iGold < m_iCost)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonNotYet);
			// Not enough gold: either the gold shop opens, or only a message is shown, and the
			// popup stays open either way.
			if (PopupCashV2Camera.EnableGoldShop)
			{
				PopupCashV2Camera t = PopupCashV2Camera.InstantiateGoldShop();
				t.m_delegateClose = delegate
				{
				};
				t.Show();
			}
			else
			{
				PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
			}
		}
		else
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
			m_bClosed = true;
			Hide();
			// The statics are assigned before the deduction, from the flags as they stood when the
			// player clicked close.
			UseBigFish = m_bItem1;
			UseRareFish = m_bItem2;
			UseStunGauge = m_bItem4;
			UserInfo.Data.m_iGold -= m_iCost;
		}
	}

	private void OnItem1()
	{
		if (D.L)
		{
			Debug.Log("OnItem1");
		}
		m_bItem1 = !m_bItem1;
		RefreshCost();
	}

	private void OnItem2()
	{
		if (D.L)
		{
			Debug.Log("OnItem2");
		}
		m_bItem2 = !m_bItem2;
		RefreshCost();
	}

	private void OnItem3()
	{
		if (D.L)
		{
			Debug.Log("OnItem3");
		}
		m_bItem3 = !m_bItem3;
		RefreshCost();
	}

	private void OnItem4()
	{
		if (D.L)
		{
			Debug.Log("OnItem4");
		}
		m_bItem4 = !m_bItem4;
		RefreshCost();
	}

	public void Show()
	{
		_Show(show: true);
	}

	public void Hide()
	{
		_Show(show: false);
	}

	private void _Show(bool show)
	{
		// A missing hide callback is only logged here; the popup is still pushed or popped.
		if (m_delegateHide == null && D.L)
		{
			Debug.LogError("link is null");
		}
		if (show)
		{
			PopupCameraManager.Push(this, GetType().ToString());
			StartCoroutine(ShowAfter());
		}
		else
		{
			PopupCameraManager.Pop(this);
			StartCoroutine(HideAfter());
		}
	}

	/// <summary>
	/// Input stays locked for the whole 1-second entrance (0.5 s before the overlay fades, 0.5 s
	/// before the panel slides in).
	/// </summary>
	private System.Collections.IEnumerator ShowAfter()
	{
		UIManager.instance.LockInput();
		yield return new WaitForSeconds(0.5f);
		m_aniBlack.Show(b: true);
		yield return new WaitForSeconds(0.5f);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		UIManager.instance.UnlockInput();
	}

	private System.Collections.IEnumerator HideAfter()
	{
		// Waits one frame before starting the dismissal, then 0.5 s before fading the overlay.
		yield return null;
		m_panel.Dismiss();
		yield return new WaitForSeconds(0.5f);
		m_aniBlack.Show(b: false);
		m_delegateHide(this);
		// The 1-second delay lets the overlay fade finish before the object is removed.
		UnityEngine.Object.Destroy(base.gameObject, 1f);
	}

	/// <summary>
	/// Returns null if the prefab is missing or lacks this component, destroying the stray instance
	/// in the latter case.
	/// </summary>
	public static PopupInstantShopCamera Instantiate()
	{
		Object original = Resources.Load("UI/PopupPanel/PopupInstantShopCamera");
		if (null == original)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupInstantShopCamera) fail");
			}
			return null;
		}
		GameObject gameObject = Object.Instantiate(original) as GameObject;
		PopupInstantShopCamera component = gameObject.GetComponent<PopupInstantShopCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupInstantShopCamera) -> GetComponent<PopupInstantShopCamera>() fail");
			}
			Object.Destroy(gameObject);
			return null;
		}
		component.Init();
		return component;
	}
}
