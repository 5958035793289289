// 인벤토리 확장 상점 팝업.
using UnityEngine;
using System.Collections;

public class PopupShopV7BuyBag : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened popup of
	/// this type.
	/// </summary>
	public static PopupShopV7BuyBag		Instance;

	public delegate void DelegateCommand(PopupShopV7BuyBag popup, bool yes);
	/// <summary>
	/// OnYes calls this with true; OnNo calls it with false only if it is set.
	/// </summary>
	public DelegateCommand				m_delegateCommand;

	public delegate void DelegateCommand2(PopupShopV7BuyBag popup, bool gold, bool cash);
	/// <summary>
	/// Only OnNo calls this one, always with both flags false.
	/// </summary>
	public DelegateCommand2				m_delegateCommand2;

	public delegate void DelegateHide(PopupShopV7BuyBag popup);
	/// <summary>
	/// Called from HideFishPanelAfter after the panel is dismissed and the fade-out starts, before
	/// the object is destroyed.
	/// </summary>
	public DelegateHide					m_delegateHide;

	public Camera						m_cameraPopup;
	public SpriteRoot					m_imgBlack;
	public SpriteRoot[]					m_arrBg3x3;
	public UIButton[]					m_arrBtn;
	public UIPanel						m_BuyBagPanel;		// 모바일 리소스 추가.
	public SpriteText					m_textBuyBagTitle;	// 모바일 리소스 추가.
	public SpriteText					m_textMyBag;		// 모바일 리소스 추가.
	public SpriteText					m_textBuyBagQuestion;
	public SpriteText					m_textBuyBagDesc;
	public SpriteText					m_textBuyBagGold;
	public GameObject					m_goCashIcon;		// 유료재화-다이아.
	public GameObject					m_goGoldIcon;		// 무료재화-골드.

	[HideInInspector]
	public bool							m_bDefaultSound = false;

	/// <summary>
	/// A no-op animation, so Update works before Init replaces it with the 0.1 second fade.
	/// </summary>
	private TimeAnimation m_aniBlack = new TimeAnimation(1f, (float a, TimeAnimation.Ani b) => {});

	private InvenExtendData				m_data;





	//################################################//
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Progress 0 to 1 maps to alpha 0 to 0.5.
		m_imgBlack.Color	= new Color(1f, 1f, 1f, v*0.5f);

		if( TimeAnimation.Ani.BeginShow == ani )
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	#region IPopupCamera
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	public void OnEscape()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	#endregion // IPopupCamera
	//################################################//





	//################################################//
	void Awake()
	{
		Instance = this;
		
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);

	}

	void OnDestroy()
	{
		Instance = null;
	}

	void InitLocalization()
	{
		// (Desciption) -> (Desciption) : Text
		// (Name) -> Fish name : Text
		Localization.SetSpriteText(m_textBuyBagDesc, "#SellAquaFishDESC", new object[] {"Fish name"});
	}

	/// <summary>
	/// With null data only the buttons, backgrounds and fade are set up; titles, counts and price
	/// keep their prefab values.
	/// </summary>
	public void Init(InvenExtendData data = null)
	{
		m_data = data;

		UnityUtil.SetButtonScript(this);
		InitLocalization();

		for( int i=0; i<m_arrBg3x3.Length; ++i )
			if( null != m_arrBg3x3[i] )						UnityUtil.SetResize3x3(m_arrBg3x3[i]);

		for( int j=0; j<m_arrBtn.Length; ++j )
		{
			UnityUtil.SetResize3x3(m_arrBtn[j]);
			m_arrBtn[j].Transitions		= UnityUtil.DefaultButtonAnimation();
		}

		m_aniBlack			= new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();

		if( null == m_data ) return;

		Localization.SetSpriteText(m_textBuyBagTitle, "#S7_BuyBagTitle", new object[] {});
		// 나의 소유 출력.
		string st = Localization.Get("#S7_MyOwn");
		// Label plus owned item count over m_iSlotRod, e.g. 12 items with m_iSlotRod 20 shows
		// "(12/20)" after the label, with inline colour tags.
		string myCount = StringUtil.Format("[#6fe8ff]{0} [#ffffff]({1}/{2})", st, UserInfo.Data.m_listItem.Count, UserInfo.Data.m_iSlotRod);
		m_textMyBag.LocalizedText = myCount;

		m_textBuyBagQuestion.LocalizedText	= Localization.Get("#S7_BuyBag_Question", 5);
		// The description shows the bag size after the extension.
		m_textBuyBagDesc.LocalizedText = Localization.Get("#S7_BuyBag_Desc", data.m_iAfterBagSize);

		// 가격 갱신.
		if (data.m_iCashPrice > 0)
		{
			m_textBuyBagGold.Text = StringUtil.Format("{0:n0}", data.m_iCashPrice);
			m_goCashIcon.SetActive(true);
			m_goGoldIcon.SetActive(false);
		}
		else
		{
			m_textBuyBagGold.Text = StringUtil.Format("{0:n0}", data.m_iGoldPrice);
			m_goCashIcon.SetActive(false);
			m_goGoldIcon.SetActive(true);
		}
	}
	
	void Update()
	{
		m_aniBlack.Update();
	}

	#region EventHandler
	void OnYes()
	{
		// Yes only calls the delegate; closing the popup is left to that delegate.
		m_delegateCommand.Invoke(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		m_bDefaultSound = true;
	}

	void OnNo()
	{
		if( null != m_delegateCommand )		m_delegateCommand(this, false);
		if( null != m_delegateCommand2 )	m_delegateCommand2(this, false, false);

		SoundManager.Instance.PlayXButtonSound();
		m_bDefaultSound = true;
	}
	#endregion // EventHandler
	//################################################//





	//################################################//
	public void Show()
	{
		_Show();
	}

	public void Hide()
	{
		_Hide();
	}

	void _Show()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		PopupCameraManager.Push(this, this.GetType().ToString());
		StartCoroutine(ShowFishPanelAfter());
	}

	void _Hide()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// Missing delegates are only logged when D.L is on; hiding continues anyway.
		if( null == m_delegateHide )		if(D.L) Debug.LogError("link is null");
		if( null == m_delegateCommand && null == m_delegateCommand2 )		if(D.L) Debug.LogError("link is null");

		PopupCameraManager.Pop(this);
		StartCoroutine(HideFishPanelAfter());
	}

	IEnumerator ShowFishPanelAfter()
	{
		yield return null;

		// The fade starts one frame after Show, and the panel slides in 0.1 seconds later.
		m_aniBlack.Show(true);
		yield return new WaitForSeconds(0.1f);

		// 모바일 리소스 교체.
		m_BuyBagPanel.BringIn();
	}

	IEnumerator HideFishPanelAfter()
	{
		yield return null;

		// 모바일 리소스 교체.
		m_BuyBagPanel.Dismiss();

		// Waits 0.2 seconds after the panel dismissal before fading the backdrop out.
		yield return new WaitForSeconds(0.2f);
		m_aniBlack.Show(false);

		m_delegateHide(this);

		// The 0.5 second delay gives the 0.1 second fade-out time to run in Update before the
		// object is removed.
		Destroy(gameObject, 0.5f);
	}
	//################################################//





	//################################################//
	public static PopupShopV7BuyBag Instantiate()
	{
		// Loads the prefab, clones it and returns its component, or null; a clone without the
		// component is destroyed. Callers then set the delegates, call Init and Show.
		Object res = Resources.Load("UI/PopupPanel/PopupShopV7BuyBag");
		if(null == res)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupShopV7BuyBag) fail");
			return null;
		}

		GameObject resClone					= Instantiate(res) as GameObject;
		PopupShopV7BuyBag newPopup			= resClone.GetComponent<PopupShopV7BuyBag>();
		if(null == newPopup)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupShopV7BuyBag) -> GetComponent<PopupShopV7BuyBag>() fail");
			Destroy(resClone);
			return null;
		}

		return newPopup;
	}
	//################################################//
}
