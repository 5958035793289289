/*
 * Builds a page navigator from the "UI/Common/PageComponent" prefab: on Awake it instantiates the
 * prefab under this object and looks up the left button, right button, their dim covers and the
 * page text. If any of these parts is missing, the component is marked failed and its GameObject
 * is deactivated. On success, the buttons are wired to OnLeft and OnRight, which forward to the
 * m_delLeft and m_delRight delegates, and the component subscribes to the nearest parent UIPanel's
 * popup events. SetPage updates the text and enables or dims each arrow. Every public member does
 * nothing while the load has failed.
 */
using UnityEngine;

public class PageComponent : PopupComponent
{
	public delegate void DelegatePage();
	/// <summary>
	/// Both delegates start as empty methods, so OnLeft and OnRight can call them before any caller
	/// assigns a handler.
	/// </summary>
	public DelegatePage m_delLeft = delegate() { };
	public DelegatePage m_delRight = delegate() { };

	const string NAME_LEFT_BUTTON = "1_BTN_LEFT";
	const string NAME_TEXT_PAGE = "2_TEXT_Page";
	const string NAME_RIGHT_BUTTON = "3_BTN_RIGHT";
	const string NAME_DIM_COVER = "Dim_Cover";
	/// <summary>
	/// Stays true unless Load reaches its end. The public members check it before touching any
	/// looked-up reference.
	/// </summary>
	bool m_bLoadFail;

	UIButton m_btnLeft;
	UIButton m_btnRight;
	SpriteText m_textPage;

	GameObject m_objLeftDim;
	GameObject m_objRightDim;
	SpriteRoot m_imgLeftDim;
	SpriteRoot m_imgRightDim;

	public float ScaleFactor = 1.0f;
	public float ButtonGap = 10.5f;
	float m_fHeightButton = 9.0f;

	void Awake()
	{
		// Set before Load so that any early return inside Load leaves the component failed.
		m_bLoadFail = true;
		Load();
		if (!IsLoadFail())
		{
			Init();
			AttachPopupComponentEvent();
		}
	}

	void Load()
	{
		UnityEngine.Object obj = Resources.Load("UI/Common/PageComponent");
		GameObject copy = Instantiate(obj) as GameObject;
		copy.name = "PageComponent";
		Transform parent = copy.transform;
		parent.parent = this.transform;
		parent.localPosition = Vector3.zero;
		// ScaleFactor and ButtonGap are read only here, during Awake. Changing them afterwards has
		// no effect.
		parent.localScale = Vector3.one * ScaleFactor;

		// With the defaults, ButtonGap 10.5 plus half of the button height 9.0 gives 15. The
		// buttons sit at x = -15 and x = +15 in prefab space, and z -0.5 places them in front.
		float fButtonGap = ButtonGap + m_fHeightButton / 2;
		Transform tmFind;

		// left button
		if (UnityUtil.GetChild(parent, NAME_LEFT_BUTTON, out tmFind))
		{
			tmFind.localPosition = new Vector3(-fButtonGap, 0.0f, -0.5f);
			m_btnLeft = tmFind.GetComponent<UIButton>();
		}
		else
		{
			if (D.L) Debug.LogError("Load Error. 1_BTN_LEFT is none.");
			LoadFail();
			return;
		}

		// left SpriteRoot
		if (UnityUtil.GetChild(tmFind, NAME_DIM_COVER, out tmFind))
		{
			m_objLeftDim = tmFind.gameObject;
			m_imgLeftDim = m_objLeftDim.GetComponent("SpriteRoot") as SpriteRoot;
		}
		else
		{
			if (D.L) Debug.LogError("Load Error. Left Button Dim_Cover is none.");
			LoadFail();
			return;
		}

		// right button
		if (UnityUtil.GetChild(parent, NAME_RIGHT_BUTTON, out tmFind))
		{
			tmFind.localPosition = new Vector3(fButtonGap, 0.0f, -0.5f);
			m_btnRight = tmFind.GetComponent<UIButton>();
		}
		else
		{
			if (D.L) Debug.LogError("Load Error. 3_BTN_RIGHT is none.");
			LoadFail();
			return;
		}

		// right SpriteRoot
		if (UnityUtil.GetChild(tmFind, NAME_DIM_COVER, out tmFind))
		{
			m_objRightDim = tmFind.gameObject;
			m_imgRightDim = m_objRightDim.GetComponent("SpriteRoot") as SpriteRoot;
		}
		else
		{
			if (D.L) Debug.LogError("Load Error. Right Button Dim_Cover is none.");
			LoadFail();
			return;
		}

		// text page
		if (UnityUtil.GetChild(parent, NAME_TEXT_PAGE, out tmFind))
		{
			m_textPage = tmFind.GetComponent<SpriteText>();
		}
		else
		{
			if (D.L) Debug.LogError("Load Error. 2_TEXT_Page is none.");
			LoadFail();
			return;
		}
		// Reached only when all five lookups succeeded.
		m_bLoadFail = false;
	}

	void LoadFail()
	{
		m_bLoadFail = true;
		gameObject.SetActive(false);
	}

	public bool IsLoadFail()
	{
		return m_bLoadFail;
	}

	void Init()
	{
		// check LoadFail
		if (IsLoadFail())
		{
			if (D.L) Debug.LogError("PageComponent.Init() - LoadFailed.");
			return;
		}


		// init page
		m_textPage.Text = "1/1";
		// The buttons call their target by method name. The strings "OnLeft" and "OnRight" must
		// match the public methods below.
		UnityUtil.SetButtonScript(this);
		m_btnLeft.methodToInvoke = "OnLeft";
		m_btnRight.methodToInvoke = "OnRight";
	}

	public bool IsEnableLeft
	{
		get
		{
			if (IsLoadFail()) return false;
			return m_btnLeft.controlIsEnabled;
		}
		set
		{
			// check LoadFail
			if (IsLoadFail()) return;

			m_btnLeft.controlIsEnabled = value;

			// The dim cover is shown exactly when its button is disabled.
			m_imgLeftDim.gameObject.SetActive(!value);
			
			if (value == false)
			{
				// Each time a button is disabled, its cover alpha is reset to 190/255, about
				// 0.745.
				RestoreDimAlpha(m_imgLeftDim);
			}
		}
	}

	public bool IsEnableRight
	{
		get
		{
			if (IsLoadFail()) return false;
			return m_btnRight.controlIsEnabled;
		}
		set
		{
			// check LoadFail
			if (IsLoadFail()) return;

			m_btnRight.controlIsEnabled = value;
			
			m_imgRightDim.gameObject.SetActive(!value);
			
			if (value == false)
			{
				RestoreDimAlpha(m_imgRightDim);
			}
		}
	}

	void RestoreDimAlpha(SpriteRoot img)
	{
		if (img == null)
		{
			if (D.L) Debug.LogError("PageComponent.RestoreDimAlpha(). null img.");
			return;
		}

		Color co = img.Color;
		co.a = 190f / 255f;
		img.Color = co;
	}

	/// <summary>
	/// For example, SetPage("2/5", true, false) shows "2/5", enables the left arrow and dims the
	/// right one.
	/// </summary>
	public void SetPage(string pageText, bool bEnableLeft, bool bEnableRight)
	{
		// check LoadFail
		if (IsLoadFail()) return;

		m_textPage.Text = pageText;
		IsEnableLeft = bEnableLeft;
		IsEnableRight = bEnableRight;
	}

	#region PCEvent
	UIPanel m_panel;
	bool m_bAttached;
	void AttachPopupComponentEvent()
	{
		if (!m_bAttached)
		{
			// The panel is searched once, from Awake. If no parent UIPanel exists, the component
			// stays unattached.
			m_panel = UnityUtil.GetComponentInParent<UIPanel>(transform);
			
			if (m_panel != null)
			{
				m_panel.PopupComponentEvent += new System.EventHandler<PCEventArgs>(this.PopupHandler);
				m_bAttached = true;
			}
		}
		else
		{
			if (D.L) Debug.LogError("PageComponent already attached.");
		}
	}
	
	void DetachPopupComponentEvent()
	{
		if (m_bAttached)
		{
			// A new delegate instance still removes the subscription, because delegates compare
			// equal by target and method.
			m_panel.PopupComponentEvent -= new System.EventHandler<PCEventArgs>(this.PopupHandler);
			m_panel = null;
			m_bAttached = false;
		}
	}
	
	protected override void PopupHandler(object sender, PCEventArgs e)
	{
		UIPanel panel = sender as UIPanel;
		
		if (panel == null)
		{
			if (D.L) Debug.LogError("PopupHandler - sender is null.");
			return;
		}
		
		// A panel still raising events to an unattached handler gets the handler removed from it.
		if (!m_bAttached)
		{
			if (D.L) Debug.LogError("PopupHandler - not attached but PopupComponentEvent raised.");
			panel.PopupComponentEvent -= new System.EventHandler<PCEventArgs>(this.PopupHandler);
			return;
		}
		
		if (panel != m_panel)
		{
			if (D.L) Debug.LogError("PopupHandler - invalid sender.");
			// An event from a panel other than the remembered one unsubscribes from that sender
			// and clears the attached state.
			panel.PopupComponentEvent -= new System.EventHandler<PCEventArgs>(this.PopupHandler);
			m_panel = null;
			m_bAttached = false;
			return;
		}
		
		switch (e.Type)
		{
		case PCEventType.BeforeBringIn:
			if (D.L) Debug.Log("PageComponent.PopupHandler - BeforeBringIn");
			break;
		case PCEventType.AfterBringIn:
			if (D.L) Debug.Log("PageComponent.PopupHandler - AfterBringIn");
			break;
		case PCEventType.BeforeDismiss:
			if (D.L) Debug.Log("PageComponent.PopupHandler - BeforeDismiss");
			break;
		case PCEventType.AfterDismiss:
			if (D.L) Debug.Log("PageComponent.PopupHandler - AfterDismiss");
			break;
		case PCEventType.PopupDestroy:
			if (D.L) Debug.Log("PageComponent.PopupHandler - PopupDestroy");
			// Unsubscribes when the popup is destroyed, so the panel no longer holds this handler.
			DetachPopupComponentEvent();
			break;
		default:
			if (D.L) Debug.LogError("PageComponent.PopupHandler - Not Implemented PCEventType. " + e.Type);
			break;
		}
	}
	#endregion

	void OnDestroy()
	{
		// A second detach, after PopupDestroy, is a no-op because m_bAttached is already false.
		DetachPopupComponentEvent();
	}

	public void OnLeft()
	{
		m_delLeft();
	}

	public void OnRight()
	{
		m_delRight();
	}
}
