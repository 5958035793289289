/*
 * A pearl socket popup with two modes. With no pearl it lets the player pick one to equip; given
 * an already placed pearl it offers change, unequip, evolution and sell. Awake builds the
 * indicator, item list, page control and sort bar from Resources prefabs and points their
 * callbacks back at this class. Init picks the mode, SetLayout places the widgets, and Show pushes
 * the popup onto PopupCameraManager before a coroutine fades it in. Picking a list item opens a
 * sub-popup that is created on first use. Each confirmed action goes to the owner through
 * m_delCommand, and Hide pops the popup and destroys it a frame later.
 */
using System.Collections;
using UnityEngine;

public class PopupPearlEquipCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();
	/// <summary>
	/// Called by HideAfter just before the GameObject is destroyed. It defaults to an empty
	/// delegate so the call is harmless when nobody subscribes.
	/// </summary>
	public PopupPearlEquipCamera.DelegateHide m_delHide = delegate
	{
	};

	public delegate void DelegateCommand(PopupPearlEquipCommandType type, PopupPearlEquipCommandData data);
	/// <summary>
	/// Receives every confirmed action (Equip, Sell, Change, Unequip, Evolution) with its pearl and
	/// prices. This class only builds the request, and the owner carries out the operation.
	/// </summary>
	public PopupPearlEquipCamera.DelegateCommand m_delCommand = delegate(PopupPearlEquipCommandType a, PopupPearlEquipCommandData b)
	{
	};

	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;
	public Transform m_tmHead;
	public SpriteText m_textTitle;
	public GameObject m_objBtnClose;
	public SpriteRoot m_imgBG;
	public PopupPearlIndicator m_pearlIndicator;
	public SpriteText m_textDesc;
	public Transform m_tmPearlListWrapper;

	public PopupPearlEquipItem[] m_btnPearls;
	public Transform m_tmBottom;
	public UIButton m_btnBottomBlue;
	public SpriteText m_textBtnBottomBlue;
	public SpriteText m_textBtnBottomGray;
	public UIButton m_btnBottomGray;

	/// <summary>
	/// Points at whichever of the blue or gray bottom button SetBottomButton last made active. It
	/// stays null until the first SetBottomButton call.
	/// </summary>
	private UIButton m_btnBottom;

	/// <summary>
	/// Mirrors the last SetBottomButton argument. OnEquip reads it to choose between sending Equip
	/// and showing the guide popup.
	/// </summary>
	private bool m_bBtnBottomCtrl = true;

	private SpriteText m_textBtnBottom;

	/// <summary>
	/// Stays Empty until Start replaces it with a real 0.2 s animation.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Copied from the last list item passed to DelegateSelect, together with m_eDimType.
	/// DelegateChange uses both to decide between warning and swapping.
	/// </summary>
	private bool m_bDim;

	private PEARL_DIM_TYPE m_eDimType;

	private GameObject m_objIcon;

	private PopupPearlEquipItemList m_PearlItemList;

	private PopupPearlEquipSubPopup m_subPopup;

	private PopupPearlEquipItemSortExtend m_PearSortExtend;

	private Transform m_tmPageControl;
	private PopupPageControl m_pageControl;

	/// <summary>
	/// True when Init received a pearl. It selects the change layout, the sub-popup style and the
	/// OK/close behaviour of the bottom button.
	/// </summary>
	private bool m_bChangeLayout;

	/// <summary>
	/// Lets Show apply a layout when Init was never called. In that case m_bChangeLayout is still
	/// false, so the equip layout is used.
	/// </summary>
	private bool m_bDoneLayout;

	/// <summary>
	/// The pearl being acted on. In change mode it is the pearl given to Init; in equip mode it is
	/// the selected pearl, and ShowAfter clears it. DelegateChange, DelegateUnequip and
	/// DelegateEvolution read its item ID and grade for prices.
	/// </summary>
	private EquipSocketItemInfo m_data;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Escape follows the same path as the close button, which plays the X sound and then calls
	/// Hide.
	/// </summary>
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape. Upgrade reset camera");
		}
		OnClose();
	}

	/// <summary>
	/// The item list must be created and initialised before the page control, because SetPage reads
	/// the list's page text and its prev/next flags. All positions here are local offsets inside
	/// m_imgBG or the list wrapper, and SetLayout later moves some of them per mode.
	/// </summary>
	private void Awake()
	{
		Object @object = Resources.Load("UI/PopupPanel/PopupPearlIndicator");
		GameObject goIndicator = Object.Instantiate(@object) as GameObject;
		goIndicator.name = "1_Pearl_Indicator";
		goIndicator.transform.parent = m_imgBG.transform;
		goIndicator.transform.localPosition = new Vector3(0f, 67f, -0.1f);
		m_pearlIndicator = goIndicator.GetComponent<PopupPearlIndicator>();

		m_pearlIndicator.m_delUnequip = DelegateUnequip;
		m_pearlIndicator.m_delEvolution = DelegateEvolution;
		m_pearlIndicator.m_delRefreshData = DelegateRefreshData;

		@object = Resources.Load("UI/PopupPanel/PopupPearlEquipItemList");
		GameObject goItemList = Object.Instantiate(@object) as GameObject;
		goItemList.name = "PopupPearlEquipItemList";
		m_PearlItemList = goItemList.GetComponent<PopupPearlEquipItemList>();
		m_PearlItemList.m_delSelectChild2 = DelegateSelect;
		m_PearlItemList.transform.parent = m_tmPearlListWrapper;
		m_PearlItemList.transform.localPosition = new Vector3(0f, -4f, 0f);
		m_PearlItemList.Init(-0.1f, 5, 2, PEARL_LIST_TYPE.ALL_DIM_SELECTED_EQUIP, true);

		@object = Resources.Load("UI/PopupPanel/PopupPageControl");
		GameObject goPageControl = Object.Instantiate(@object) as GameObject;
		goPageControl.name = "4_PageControl";
		m_tmPageControl = goPageControl.transform;
		m_tmPageControl.parent = m_imgBG.transform;
		m_tmPageControl.localPosition = new Vector3(0f, -64f, -0.1f);
		m_pageControl = goPageControl.GetComponent<PopupPageControl>();
		// Fills the page control from the list right away. ShowAfter sets it again once the popup
		// is visible.
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev,
			m_PearlItemList.IsEnableNext);

		m_pageControl.m_delLeft = OnPrevPage;
		m_pageControl.m_delRight = OnNextPage;

		@object = Resources.Load("UI/PopupPanel/PopupPearlSortExtend");
		GameObject goSortExtend = Object.Instantiate(@object) as GameObject;
		goSortExtend.name = "PopupPearlSortExtend";
		m_PearSortExtend = goSortExtend.GetComponent<PopupPearlEquipItemSortExtend>();
		m_PearSortExtend.transform.parent = m_tmPearlListWrapper;
		m_PearSortExtend.transform.localPosition = new Vector3(0f, -14f, 0f);
		// Sort changes from the sort bar go straight to the item list.
		m_PearSortExtend.m_ChangeSortOrderFunc = ChangeSortOrder;
		m_PearSortExtend.Init(true, true);

		// Points the tutorial at the list, but only when its first slot holds data. SetTutorial
		// returns early outside the game scene or without a tutorial instance.
		SetTutorial(PearlBasicTutState.PearlSelect);

		m_btnBottomBlue.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnBottomGray.Transitions = UnityUtil.DefaultButtonAnimation();

		// The buttons invoke a method by name on this component. SetMethodToInvoke supplies that
		// name.
		m_btnBottomBlue.scriptWithMethodToInvoke = this;
		m_btnBottomGray.scriptWithMethodToInvoke = this;
	}

	private void ChangeSortOrder(eSORT_TYPE eSortType, eORDER_TYPE eOrderType, bool bEquipSort)
	{
		m_PearlItemList.ChangeSort(eSortType, eOrderType, bEquipSort);
	}

	/// <summary>
	/// With null data the popup uses equip mode and a simple indicator. With a pearl it uses change
	/// mode, shows the Unequip-style indicator and stores the pearl in m_data. Init should run
	/// before Show, since it sets the mode that SetLayout and the lazily built SubPopup read. The
	/// list is then told which pearl is current, which may be null.
	/// </summary>
	public void Init(EquipSocketItemInfo data = null)
	{
		if (data == null)
		{
			m_bChangeLayout = false;
			m_pearlIndicator.Style = PopupPearlIndicator.PopupStyle.Simple;
		}
		else
		{
			m_bChangeLayout = true;
			m_pearlIndicator.Style = PopupPearlIndicator.PopupStyle.Unequip;
			SetPearlUIData(data);
		}
		SetLayout();
		m_PearlItemList.SetCurrentPearl(data);
	}

	/// <summary>
	/// The two layouts differ mostly in vertical offsets. Change mode puts the list wrapper at -25
	/// instead of -13, the page control at -65 instead of -53 and the bottom bar at -71.82 instead
	/// of -59.82, so each sits 12 units lower. The description sits at -6 instead of 8, which is 14
	/// lower.
	/// </summary>
	private void SetLayout()
	{
		m_textTitle.LocalizedText = "#PopupPearlEquipTitle";
		if (m_bChangeLayout)
		{
			// Change mode has no close button. The enabled blue button reads OK and calls OnClose.
			SetBottomButton(true);
			m_objBtnClose.SetActive(false);
			SetLocalizedText("#ButtonOK");

			m_textDesc.LocalizedText = "#PopupPearlChangeDesc";
			Vector3 localPosition = m_textDesc.transform.localPosition;
			localPosition.y = -6f;
			m_textDesc.transform.localPosition = localPosition;

			localPosition = m_tmPearlListWrapper.localPosition;
			localPosition.y = -25f;
			m_tmPearlListWrapper.localPosition = localPosition;

			localPosition = m_tmPageControl.localPosition;
			localPosition.y = -65f;
			m_tmPageControl.localPosition = localPosition;

			localPosition = m_tmBottom.localPosition;
			localPosition.y = -71.82385f;
			m_tmBottom.localPosition = localPosition;

			SetMethodToInvoke("OnClose");
			m_btnBottom.scriptWithMethodToInvoke = this;
			// This first access to SubPopup creates it, with its style fixed from m_bChangeLayout
			// as set just before.
			SubPopup.transform.localPosition = new Vector3(0f, -4f, -2f);
			SubPopup.Hide();
		}
		else
		{
			m_objBtnClose.SetActive(true);
			// Equip mode starts on the gray button with its control disabled, so nothing can be
			// equipped until DelegateSelect switches buttons.
			SetBottomButton(false);
			SetLocalizedText("#PopupPearl_ButtonEquip");
			m_pearlIndicator.transform.localPosition = new Vector3(0f, 64f, -0.1f);

			m_textDesc.LocalizedText = "#PopupPearlEquipDesc";
			Vector3 localPosition = m_textDesc.transform.localPosition;
			localPosition.y = 8f;
			m_textDesc.transform.localPosition = localPosition;

			localPosition = m_tmPearlListWrapper.localPosition;
			localPosition.y = -13f;
			m_tmPearlListWrapper.localPosition = localPosition;

			localPosition = m_tmPageControl.localPosition;
			localPosition.y = -53f;
			m_tmPageControl.localPosition = localPosition;

			localPosition = m_tmBottom.localPosition;
			localPosition.y = -59.82385f;
			m_tmBottom.localPosition = localPosition;

			SetMethodToInvoke("OnEquip");
			m_btnBottom.controlIsEnabled = false;
			m_btnBottom.scriptWithMethodToInvoke = this;

			m_pearlIndicator.m_objDescription.transform.localPosition = new Vector3(0f, -1.35f, 0f);
			SubPopup.transform.localPosition = new Vector3(0f, 68f, -2f);
			SubPopup.Hide();
		}
		m_bDoneLayout = true;
	}

	private void Start()
	{
		// ShowAfter yields a frame before using m_aniBlack, and by then Start has replaced the
		// Empty animation.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	private void Update()
	{
		m_aniBlack.Update();
	}

	private PopupPearlEquipSubPopup SubPopup
	{
		get
		{
			if (m_subPopup == null)
			{
				Object @object = Resources.Load("UI/PopupPanel/PopupPearlEquipSubPopup");
				GameObject gameObject = Object.Instantiate(@object) as GameObject;
				m_subPopup = gameObject.GetComponent<PopupPearlEquipSubPopup>();
				gameObject.transform.parent = m_imgBG.transform;
				gameObject.transform.localPosition = new Vector3(0f, -3f, -2f);
				m_subPopup.m_delSelect = DelegateIngredientSelect;
				m_subPopup.m_delChange = DelegateChange;
				m_subPopup.m_delSell = DelegateSell;
				if (m_bChangeLayout)
				{
					m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Change;
				}
				else
				{
					m_subPopup.Style = PopupPearlEquipSubPopup.PopupStyle.Equip;
				}
			}
			return m_subPopup;
		}
	}

	/// <summary>
	/// The animation value is halved for the dim overlay's alpha, so a fully shown value of 1 gives
	/// alpha 0.5. On BeginShow the overlay is stretched to 1.1 times full size and activated, and
	/// on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	private void OnClose()
	{
		if (D.L)
		{
			Debug.Log("OnClose");
		}
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	public void Show()
	{
		// The popup is pushed onto the camera manager right away, while the visual fade-in waits
		// for the coroutine.
		PopupCameraManager.Push(this, GetType().ToString());
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		if (!m_bDoneLayout)
		{
			SetLayout();
		}
		StartCoroutine("ShowAfter");
	}

	/// <summary>
	/// In equip mode this clears m_data and lets the indicator show its no-pearl state, chosen by
	/// whether the list is empty. The page control is set before the panel comes in and again after
	/// the 0.3 s wait.
	/// </summary>
	private IEnumerator ShowAfter()
	{
		yield return null;
		if (!m_bChangeLayout)
		{
			m_data = null;
			bool hasNoPearls = (m_PearlItemList.GetTotalItemCount() == 0);
			m_pearlIndicator.ShowWithoutPearl(hasNoPearls, false);
		}
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev,
				m_PearlItemList.IsEnableNext);
		yield return null;
		m_aniBlack.Show(true);
		m_panel.BringIn();
		yield return new WaitForSeconds(0.3f);
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev,
			m_PearlItemList.IsEnableNext);
		yield break;
	}

	/// <summary>
	/// After turning the page it resyncs the page control, the sort bar's extend type, the bottom
	/// button and the tutorial pointer, all from the list's new state. OnNextPage does the same
	/// after moving forward.
	/// </summary>
	public void OnPrevPage()
	{
		m_PearlItemList.ChangePagePre();
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev,
			m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeBottomBtn();
		SetTutorial(PearlBasicTutState.PearlSelect);
	}

	public void OnNextPage()
	{
		m_PearlItemList.ChangePageNext();
		m_pageControl.SetPage(m_PearlItemList.GetPageText(), m_PearlItemList.IsEnablePrev,
			m_PearlItemList.IsEnableNext);
		m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
		ChangeBottomBtn();
		SetTutorial(PearlBasicTutState.PearlSelect);
	}

	/// <summary>
	/// PearlSelect points at the list only when slot 0 has data, and otherwise resets that step.
	/// PearlEquipBtn resets and then points at whatever m_btnBottom is at call time. EquipAfter
	/// sets the step with no target.
	/// </summary>
	private void SetTutorial(PearlBasicTutState eState)
	{
		if (PearlBasicTutorial.Instance == null)
		{
			return;
		}

		if (UnityScene.IsInGame == false)
		{
			return;
		}

		switch (eState)
		{
		case PearlBasicTutState.PearlSelect:
			if (m_PearlItemList.IsExistData(0) == true)
			{
				PearlBasicTutorial.Instance.SetState(eState, m_PearlItemList.transform);
			}
			else
			{
				PearlBasicTutorial.Instance.ResetState(eState);
			}
			break;
		case PearlBasicTutState.PearlEquipBtn:
			PearlBasicTutorial.Instance.ResetState(PearlBasicTutState.PearlEquipBtn);
			PearlBasicTutorial.Instance.SetState(eState, m_btnBottom.transform);
			break;
		case PearlBasicTutState.EquipAfter:
			PearlBasicTutorial.Instance.SetState(eState, null);
			break;
		}
	}

	/// <summary>
	/// Pop happens at once. Dismissing the panel, fading the overlay, calling m_delHide and
	/// destroying the object all wait one frame in HideAfter.
	/// </summary>
	public void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine("HideAfter");
	}

	private IEnumerator HideAfter()
	{
		yield return null;
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delHide();
		Object.Destroy(gameObject);
		yield break;
	}

	/// <summary>
	/// Returns null, and destroys the instance, when the prefab lacks this component, so callers
	/// must check the result.
	/// </summary>
	public static PopupPearlEquipCamera Instantiate()
	{
		Object @object = Resources.Load("UI/PopupPanel/PopupPearlEquipCamera");
		GameObject gameObject = Object.Instantiate(@object) as GameObject;
		PopupPearlEquipCamera component = gameObject.GetComponent<PopupPearlEquipCamera>();
		if (null == component)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupPearlEquipCamera) -> GetComponent<PopupPearlEquipCamera>() fail");
			}
			Object.Destroy(gameObject);
			return null;
		}
		return component;
	}

	/// <summary>
	/// Passed to the upgrade popup as its success callback. It plays the effect, reloads list data
	/// and reports Evolution with no payload.
	/// </summary>
	public void PlayEvolution()
	{
		m_pearlIndicator.PlayEvolution();
		m_PearlItemList.ReflashData_Data();
		m_delCommand(PopupPearlEquipCommandType.Evolution, null);
	}

	/// <summary>
	/// Three cases. An UPGRADE extend type on the current list page turns the button into the
	/// case-extend purchase in either mode. Change mode restores OK/OnClose without changing which
	/// button is active. Equip mode enables the blue Equip button only when the selected pearl's
	/// m_nTargetItemUID is 0. For example, a selected pearl with target 0 gives blue, while no
	/// selection or a nonzero target gives gray.
	/// </summary>
	private void ChangeBottomBtn()
	{
		eEXTEND_TYPE extendType = m_PearlItemList.GetExtendType();

		if (extendType == eEXTEND_TYPE.UPGRADE)
		{
			SetBottomButton(true);
			SetMethodToInvoke("OnPearlCaseExtend");
			SetLocalizedText("#PearlCaseExtend");
		}
		else if (m_bChangeLayout == true)
		{
			SetMethodToInvoke("OnClose");
			SetLocalizedText("#ButtonOK");
		}
		else
		{
			bool enable = false;
			EquipSocketItemInfo selectedData = m_PearlItemList.GetSelectedItemInfo();
			if (selectedData != null)
			{
				if (selectedData.m_nTargetItemUID == 0L )
				{
					enable = true;
				}
			}
			SetBottomButton(enable);
			SetMethodToInvoke("OnEquip");
			SetLocalizedText("#PopupPearl_ButtonEquip");
		}
	}

	/// <summary>
	/// Exactly one of the two buttons is active. m_btnBottom and m_textBtnBottom follow that choice
	/// so later calls reach the visible one.
	/// </summary>
	private void SetBottomButton(bool bEnable)
	{
		m_bBtnBottomCtrl = bEnable;
		m_btnBottomBlue.gameObject.SetActive(bEnable);
		m_btnBottomGray.gameObject.SetActive(!bEnable);

		if (bEnable == true)
		{
			m_btnBottom = m_btnBottomBlue;
			m_textBtnBottom = m_textBtnBottomBlue;
		}
		else
		{
			m_btnBottom = m_btnBottomGray;
			m_textBtnBottom = m_textBtnBottomGray;
		}
	}

	/// <summary>
	/// Both buttons get the method name so that switching between them keeps the action. The extra
	/// m_btnBottom assignment hits whichever of them is current.
	/// </summary>
	private void SetMethodToInvoke(string method)
	{
		m_btnBottomBlue.methodToInvoke = method;
		m_btnBottomGray.methodToInvoke = method;
		if (m_btnBottom != null)
		{
			m_btnBottom.methodToInvoke = method;
		}
	}

	private void SetLocalizedText(string text)
	{
		m_textBtnBottomBlue.LocalizedText = text;
		m_textBtnBottomGray.LocalizedText = text;
		if (m_textBtnBottom != null)
		{
			m_textBtnBottom.LocalizedText = text;
		}
	}

	/// <summary>
	/// Input is locked for 0.3 s on every selection, including selections that fail the null checks
	/// below.
	/// </summary>
	public void DelegateSelect(int index, PearlItemInfo pearlItemInfo)
	{
		PluginManager.LockInputTimer(0.3f);
		if (pearlItemInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("Error : pearlItemInfo == null ");
			}
			return;
		}
		if (pearlItemInfo.m_PearlData == null)
		{
			if (D.L)
			{
				Debug.LogError("Error : pearlItemInfo.m_PearlData == null ");
			}
			return;
		}
		m_bDim = pearlItemInfo.m_bDim;
		m_eDimType = pearlItemInfo.m_eDimType;
		SetTutorial(PearlBasicTutState.PearlEquipBtn);
		// Change mode hides the description, list and page control while the sub-popup is open.
		// The hide callback set below brings them back and clears the list selection.
		if (m_bChangeLayout)
		{
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();
			SubPopup.m_delHide = delegate
			{
				// 펄 설명 보여주기
				m_textDesc.gameObject.SetActive(true);
				m_tmPearlListWrapper.gameObject.SetActive(true);
				m_tmPageControl.gameObject.SetActive(true);
				m_PearlItemList.UnSelectedItem();
			};
			m_textDesc.gameObject.SetActive(false);
			m_tmPearlListWrapper.gameObject.SetActive(false);
			m_tmPageControl.gameObject.SetActive(false);
		}
		else
		{
			// Target UID 0 enables equipping. Otherwise the current button is enabled before
			// switching to gray. When gray was already current, as after SetLayout, the gray
			// button becomes clickable, and OnEquip then explains which item holds the pearl.
			if (pearlItemInfo.m_PearlData.m_nTargetItemUID == 0L)
			{
				SetBottomButton(true);
			}
			else
			{
				m_btnBottom.controlIsEnabled = true;
				SetBottomButton(false);
			}

			m_data = pearlItemInfo.m_PearlData;
			SubPopup.Init(index, pearlItemInfo.m_PearlData);
			SubPopup.Show();
			m_pearlIndicator.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With a pearl the indicator shows it. With null it shows the no-pearl state, flagged empty
	/// when the user owns no socket items at all.
	/// </summary>
	private void SetPearlUIData(EquipSocketItemInfo data)
	{
		m_data = data;
		if (data != null)
		{
			m_pearlIndicator.Show(data, true);
		}
		else
		{
			bool hasNoPearls = (UserInfo.ListSocketItems.Count <= 0);
			m_pearlIndicator.ShowWithoutPearl(hasNoPearls, false);
		}
	}

	/// <summary>
	/// A pearl whose m_nTargetItemUID is nonzero cannot be sold, and only a simple failure popup is
	/// shown. A missing jewellery table entry for the ID and grade aborts without any popup.
	/// </summary>
	public void DelegateSell(int index, EquipSocketItemInfo data)
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		EquipSocketItemInfo equipSocketItemInfo = data;
		if (equipSocketItemInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("socketItemInfo == null");
			}
			return;
		}
		if (equipSocketItemInfo.m_nTargetItemUID != 0L)
		{
			if (D.L)
			{
				Debug.LogError("socketItemInfo.m_nTargetItemUID !=  0");
			}
			PopupCamera.InstantiateSimple("#PopupPearl_Fail_Equiped");
			return;
		}

		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(equipSocketItemInfo.m_strItemID, equipSocketItemInfo.m_iGrade);
		if (jewelleryInfo == null)
		{
			if (D.L)
			{
				Debug.LogError("Not found in JewelleryInfos! ( SocketItemID = " + equipSocketItemInfo.m_strItemID + " Grade =" + equipSocketItemInfo.m_iGrade + " )");
			}
			return;
		}

		// The full name is wrapped in the grade's color tag and followed by a white tag so the
		// rest of the message keeps its normal color.
		string colorName = ShopInfo.GetGradeColorStr(data.m_iGrade) + GameData.LocalizationJewelleryFullName(equipSocketItemInfo) + "[#ffffff]";

		string message = Localization.Get("#S7_Sell_Rod_1", colorName, jewelleryInfo.m_iSell_Gold);
		PopupShopBuyCamera popup = PopupShopBuyCamera.Instantiate();
		popup.ItemID = jewelleryInfo.m_strID;
		popup.Grade = data.m_iGrade;
		popup.TitleName = "#S7_Sell";
		popup.ContentsText = message;
		popup.GoldPrice = jewelleryInfo.m_iSell_Gold;
		popup.m_delegateHide = delegate
		{
		};
		// Only the BuyGold button confirms the sale, which sends Sell with the pearl and closes
		// the sub-popup. Any other button just closes the confirmation.
		popup.m_delegateCommand = delegate(PopupShopBuyCamera.ButtonType a)
		{
			if (a == PopupShopBuyCamera.ButtonType.BuyGold)
			{
				popup.Hide();
				PopupPearlEquipCommandData arg = new PopupPearlEquipCommandData();
				arg.pearlData = data;
				m_delCommand(PopupPearlEquipCommandType.Sell, arg);
				SubPopup.Hide();
			}
			else
			{
				popup.Hide();
			}
		};
		popup.Show();
	}

	/// <summary>
	/// For a dimmed selection, equip mode first resets the bottom button and the indicator. If the
	/// dim type is EQUIP, a guide popup names the item holding the pearl, using the Equip02 text
	/// when that item is equipped and Equip04 otherwise. For an undimmed selection, the change cost
	/// comes from m_data's disassemble prices.
	/// </summary>
	public void DelegateChange(int index, EquipSocketItemInfo data)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		if (m_bDim)
		{
			if (m_bChangeLayout == false)
			{
				if (data.m_nTargetItemUID == 0L)
				{
					SetBottomButton(true);
				}
				else
				{
					SetBottomButton(false);
				}
				SetPearlUIData(null);
			}

			if (m_eDimType == PEARL_DIM_TYPE.EQUIP)
			{
				FishingItem itemT = UserInfo.Instance.GetItem(data.m_nTargetItemUID);
				string itemName = Localization.Get(itemT.m_strItemID);

				string msg = Localization.Get("#Warning_Pearl_Equip04", itemName);
				if (UserInfo.Instance.IsEquip(data.m_nTargetItemUID))
				{
					msg = Localization.Get("#Warning_Pearl_Equip02", itemName);
				}
				
				ShopItemData shopItem = ShopItemData.Create(itemT.m_strItemID);
				PopupEquipItemGuideCamera guide = PopupEquipItemGuideCamera.Instantiate();
				guide.Init(shopItem, msg, false);
				guide.Show();
			}
		}
		else
		{
			JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
			PopupSimpleCurrencyCamera popup = PopupSimpleCurrencyCamera.Instantiate();
			popup.Init("#PopupPearlChangeTitle", "#PopupPearlChangeMsg", jewelleryInfo.m_iDisassemble_Gold, jewelleryInfo.m_iDisassemble_Cash);
			// Only the chosen currency carries a price and the other stays 0. The command pairs
			// the current pearl (m_data) with the chosen replacement (data).
			popup.m_delCommand = delegate(PopupSimpleCurrencyCommandType type)
			{
				int goldPrice = 0;
				int cashPrice = 0;
				if (type == PopupSimpleCurrencyCommandType.Cash)
				{
					cashPrice = jewelleryInfo.m_iDisassemble_Cash;
				}
				else
				{
					goldPrice = jewelleryInfo.m_iDisassemble_Gold;
				}
				PopupPearlEquipCommandData popupPearlEquipCommandData = new PopupPearlEquipCommandData();
				popupPearlEquipCommandData.pearlData = m_data;
				popupPearlEquipCommandData.changeData = data;
				popupPearlEquipCommandData.goldPrice = goldPrice;
				popupPearlEquipCommandData.cashPrice = cashPrice;
				m_delCommand(PopupPearlEquipCommandType.Change, popupPearlEquipCommandData);
				SubPopup.Hide();
			};
			popup.Show();
		}
	}

	/// <summary>
	/// Prices come from m_data rather than the data parameter, so m_data must already hold the
	/// placed pearl, which is what Init sets in change mode.
	/// </summary>
	public void DelegateUnequip(EquipSocketItemInfo data)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
		PopupSimpleCurrencyCamera popup = PopupSimpleCurrencyCamera.Instantiate();
		popup.Init("#PopupPearl_ButtonUnequip", "#PopupPearlUnequipMsg", jewelleryInfo.m_iDisassemble_Gold, jewelleryInfo.m_iDisassemble_Cash);
		// Gold is used for every answer other than Cash. The sub-popup is left open here, unlike
		// in the change flow.
		popup.m_delCommand = delegate(PopupSimpleCurrencyCommandType type)
		{
			int goldPrice = 0;
			int cashPrice = 0;
			if (type == PopupSimpleCurrencyCommandType.Cash)
			{
				cashPrice = jewelleryInfo.m_iDisassemble_Cash;
			}
			else
			{
				goldPrice = jewelleryInfo.m_iDisassemble_Gold;
			}
			PopupPearlEquipCommandData popupPearlEquipCommandData = new PopupPearlEquipCommandData();
			popupPearlEquipCommandData.pearlData = m_data;
			popupPearlEquipCommandData.goldPrice = goldPrice;
			popupPearlEquipCommandData.cashPrice = cashPrice;
			m_delCommand(PopupPearlEquipCommandType.Unequip, popupPearlEquipCommandData);
			
		};
		popup.Show();
	}

	/// <summary>
	/// The upgrade popup reports success through PlayEvolution. A case extension made inside it
	/// refreshes the list's slot pages, the sort bar and the bottom button.
	/// </summary>
	public void DelegateEvolution(EquipSocketItemInfo data)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		JewelleryData jewelleryInfo = GameData.GetJewelleryInfo(m_data.m_strItemID, m_data.m_iGrade);
		PopupPearlUpgradeCamera popup = PopupPearlUpgradeCamera.Instantiate();
		popup.Init(data);
		popup.m_delSuccessEvolution = PlayEvolution;
		popup.m_delPearlExtend = delegate
		{
			m_PearlItemList.Reflash_PearCaseSlotPage();
			m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
			ChangeBottomBtn();
		};
		popup.Show();
	}

	public void DelegateIngredientSelect(int index, EquipSocketItemInfo data)
	{
	}

	/// <summary>
	/// The indicator calls this to reload the list's data and redraw the current page.
	/// </summary>
	public void DelegateRefreshData(EquipSocketItemInfo data)
	{
		m_PearlItemList.ReflashData_Data();
		m_PearlItemList.Reflash_CurentPage();
	}

	/// <summary>
	/// When the last SetBottomButton call enabled the button, Equip is sent with m_data, and the
	/// first time the EV_TUT_PEARL event is incomplete the tutorial advances and the event is
	/// ended. Otherwise the same item guide as in DelegateChange is shown for the pearl's holder
	/// item.
	/// </summary>
	public void OnEquip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		PopupPearlEquipCommandData popupPearlEquipCommandData = new PopupPearlEquipCommandData();
		popupPearlEquipCommandData.pearlData = m_data;
		if (m_bBtnBottomCtrl)
		{
			m_delCommand(PopupPearlEquipCommandType.Equip, popupPearlEquipCommandData);
			if (EventInfo.IsCompletedEvent("EV_TUT_PEARL") == false)
			{
				SetTutorial(PearlBasicTutState.EquipAfter);
				EventInfo.EndEvent("EV_TUT_PEARL");
			}
		}
		else
		{
			if (popupPearlEquipCommandData != null && popupPearlEquipCommandData.pearlData != null)
			{
				FishingItem itemT = UserInfo.Instance.GetItem(popupPearlEquipCommandData.pearlData.m_nTargetItemUID);
				string itemName = Localization.Get(itemT.m_strItemID);

				string msg = Localization.Get("#Warning_Pearl_Equip04", itemName);
				if (UserInfo.Instance.IsEquip(popupPearlEquipCommandData.pearlData.m_nTargetItemUID))
				{
					msg = Localization.Get("#Warning_Pearl_Equip02", itemName);
				}

				ShopItemData shopItem = ShopItemData.Create(itemT.m_strItemID);
				PopupEquipItemGuideCamera guide = PopupEquipItemGuideCamera.Instantiate();
				guide.Init(shopItem, msg, false);
				guide.Show();
			}
		}
		
	}

	/// <summary>
	/// The price entry is looked up from the user's current socket slot count, and with no entry no
	/// purchase popup is shown.
	/// </summary>
	public void OnPearlCaseExtend()
	{
		JewelleryInvenExtendData dataPearlSlot = GameData.GetBuyPearlSlot(UserInfo.Data.m_iSlotSocket);
		if (dataPearlSlot == null)
		{
			return;
		}

		PopupShopV7BuyPearlSlot popupBuyPearlSlot = PopupShopV7BuyPearlSlot.Instantiate();
		popupBuyPearlSlot.Init(dataPearlSlot);

		popupBuyPearlSlot.m_delegateHide = delegate(PopupShopV7BuyPearlSlot _popup)
		{
		};
		popupBuyPearlSlot.m_delegateCommand = delegate (PopupShopV7BuyPearlSlot popup, bool yes)
		{
			// The confirmation closes before the request is sent, and a "no" answer stops there.
			popupBuyPearlSlot.Hide();
			if (yes == false)
			{
				return;
			}
			//slot 구입 
			FishingReqBuyCashItem request = new FishingReqBuyCashItem();
			request.m_strAction = "BUY_SOCKET_INVENSLOT";
			request.m_iCashPrice = dataPearlSlot.m_iCashPrice;
			request.m_iGoldPrice = dataPearlSlot.m_iGoldPrice;
			request.m_strItemID = dataPearlSlot.m_strID;
			string msgTitle = "#PearlCaseExtend_Title";
			string msgText = null;
			PhpManager.DelegatePacketCancel funcCancel = delegate
			{
			};
			// Return code -2 leads to the not-enough-cash popup and -3 to the not-enough-gold
			// popup. Any other failure shows the protocol error. On success the list's slot pages,
			// the sort bar and the bottom button are refreshed before the extend effect plays.
			PhpManager.Instance.SendRequestBuyCashItem(msgTitle, msgText, funcCancel, request, delegate(FishingResBuyCashItem res)
			{
				DebugUtil.Log();
				if (res.IsReturnFail)
				{
					SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
					if (res.IsReturn(-2))
					{
						Popup_BuyFail_NotEnoughCash();
						return;
					}
					if (res.IsReturn(-3))
					{
						Popup_BuyFail_NotEnoughGold();
						return;
					}
					popupBuyPearlSlot.Hide();
					PopupCamera.ShowProtocolErrorMsg(res);
				}
				else
				{
					SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
					m_PearlItemList.Reflash_PearCaseSlotPage();
					m_PearSortExtend.ChangeExtedType(m_PearlItemList.GetExtendType());
					ChangeBottomBtn();
					m_PearSortExtend.ExtendEffectStart();
				}
			});
		};
		popupBuyPearlSlot.Show();
	}

	public void Popup_BuyFail_NotEnoughCash()
	{
		//팝업.
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_delegateHide = delegate(PopupCamera _popup)
		{
		};
		popup.m_delegateCommand = DelegatePopupGetMoreCash;

		popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughCash";
		popup.m_buttonYes.LocalizedText = "#ButtonGetMoreCash";
		popup.Show();
	}

	/// <summary>
	/// The get-more-gold offer appears only when the gold shop is enabled. Otherwise a plain
	/// message is shown.
	/// </summary>
	public void Popup_BuyFail_NotEnoughGold()
	{
		if (PopupCashV2Camera.EnableGoldShop)
		{
			//팝업.
			PopupCamera popup = PopupCamera.Instantiate();
			popup.m_delegateHide = delegate(PopupCamera _popup)
			{
			};
			popup.m_delegateCommand = DelegatePopupGetMoreGold;

			popup.m_textContents.LocalizedText = "#BuyWaitFail_NotEnoughGold";
			popup.m_buttonYes.LocalizedText = "#ButtonGetMoreGold";
			popup.Show();
		}
		else
		{
			PopupCamera.InstantiateSimple("#BuyWaitFail_NotEnoughGold");
		}
	}

	private void Popup_BuyFail()
	{
		//팝업.
		PopupCamera popupFail = PopupCamera.Instantiate();
		popupFail.m_textContents.LocalizedText = "#BuyWaitFail";
		popupFail.m_delegateHide = delegate(PopupCamera a)
		{
		};
		popupFail.m_delegateCommand = delegate(PopupCamera a, bool b)
		{
			popupFail.Hide();
		};
		popupFail.Show();
	}

	/// <summary>
	/// Hides the prompt in either case and opens the in-app cash shop only on yes.
	/// </summary>
	private void DelegatePopupGetMoreCash(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			GameData.PoupShowInAppCashShop(null);
		}
	}

	/// <summary>
	/// On yes it opens the gold shop with an empty close callback.
	/// </summary>
	private void DelegatePopupGetMoreGold(PopupCamera popup, bool yes)
	{
		popup.Hide();
		if (yes)
		{
			PopupCashV2Camera popupGold = PopupCashV2Camera.InstantiateGoldShop();
			popupGold.m_delegateClose = delegate
			{
			};
			popupGold.Show();
		}
	}

	/// <summary>
	/// Redraws the indicator from m_data, which falls back to the no-pearl state when it is null,
	/// and then reloads the list and its current page.
	/// </summary>
	public void RefreshUI()
	{
		SetPearlUIData(m_data);
		m_PearlItemList.ReflashData_Data();
		m_PearlItemList.Reflash_CurentPage();
	}
}
