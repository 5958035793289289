/*
 * Drives a drop-down list built on UIComboBox: items are cloned from a template object, a
 * full-screen background button catches taps outside the list, and tapping an item runs the
 * caller's callback, updates the shown selection and closes the list. Showing and hiding works by
 * moving the list's transform tree between the Hide and Show_Input layers. A static field records
 * the helper that is open, so opening one helper first closes the one recorded before it. Start
 * builds the background button; open and close check it for null, so they still work if it was
 * never made.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ComboBoxHelper : MonoBehaviour
{
	/// <summary>
	/// True while the list is on the Show_Input layer; ToggleComboBox reads it to choose between
	/// opening and closing.
	/// </summary>
	private bool bShow;
	/// <summary>
	/// Set by DelayAndClose for the length of its delayed close; while it is true, ToggleComboBox
	/// ignores the toggle button.
	/// </summary>
	private bool bForceClose;

	private UIButton backgroundImgBtn;
	public UIButton m_toggleBtn;
	public UIComboBox	m_comboBox;
	public SpriteText	m_curSelectText;
	public GameObject	m_insertItem;
	/// <summary>
	/// Sort-item display on this same object, looked up lazily in Start or SetCurSelectedSortItem,
	/// and used to show a chosen sort item instead of m_curSelectText.
	/// </summary>
	[NonSerialized]private PopupPearlSortComboItemTemplate m_sortItemBtn;//choice item Info
	/// <summary>
	/// Dynamic text meshes of items made by CreateItemWithDynamicText; their clipping is refreshed
	/// whenever the combo box content moves.
	/// </summary>
	List<CustomTextMesh> listTextMesh = new List<CustomTextMesh>();
	/// <summary>
	/// Labels in creation order, looked up by an item's Index to show the current selection.
	/// </summary>
	List<string> listItemName = new List<string>();
	List<PopupPearlSortComboItemTemplate> listSortItem = new List<PopupPearlSortComboItemTemplate>();

	string lastSelectedText = string.Empty;

	public bool IsShow { get { return bShow; } }

	public delegate void DelegateOpenCombobox();
	/// <summary>
	/// Called after the toggle button opens the list; the empty default lets it be called without a
	/// null check.
	/// </summary>
	public DelegateOpenCombobox m_delOpenCombobox = delegate () { };
	
	/// <summary>
	/// Receives the clicked item's Index.
	/// </summary>
	public delegate void DelegateClickItem(int index);

		
	void Start ()
	{
		// The template stays on the Hide layer and is only cloned.
		UnityUtil.SetLayerRecursively(m_insertItem.transform, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_comboBox.transform, UnityLayer.Hide);

		UnityUtil.SetButtonScript(this);
		m_comboBox.m_delegateMove = DelegateMove;

		// If the background prefab fails to load, Start returns here, so backgroundImgBtn stays
		// null and m_sortItemBtn is not looked up yet.
		UnityEngine.Object obj = Resources.Load("UI/GuildPanel/ComboBoxBg");
		
		if (null == obj)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupGuildOptionCamera) fail");
			return;
		}
		GameObject objComboBg = UnityEngine.Object.Instantiate(obj) as GameObject;
		objComboBg.transform.parent = transform;
		objComboBg.transform.localPosition = Vector3.zero;
		Vector2 resolution = Vector2.zero;
		Camera cameraUINGUI = UIManager.instance.uiCameras[0].camera;

		UnityUtil.GetResolutionWorldSpace(cameraUINGUI, out resolution);
		// The background sits at the helper's local origin, so doubling the world-space view size
		// makes it cover the screen from any position; a 10 by 6 view gives a 20 by 12 button.
		resolution = resolution * 2;
		backgroundImgBtn = objComboBg.GetComponent<UIButton>();
		backgroundImgBtn.SetSize(resolution.x, resolution.y);
		// The background button invokes its method on this helper, where OnClickBg closes the
		// list.
		backgroundImgBtn.scriptWithMethodToInvoke = this;
		backgroundImgBtn.gameObject.SetActive(false);

		if(m_sortItemBtn == null)
		{
			m_sortItemBtn = GetComponent<PopupPearlSortComboItemTemplate>();
		}
	}

	/// <summary>
	/// Shows the label at index if it is a named item, otherwise the sort item at that index, and
	/// logs an error when neither list reaches it. With three labels, index 2 shows the third label
	/// and index 3 falls through to the sort list.
	/// </summary>
	public void SetCurSelectedText(int index)
	{
		if (index < listItemName.Count)
		{
			SetCurSelectedText(listItemName[index]);
		}
		else if (index < listSortItem.Count && m_sortItemBtn != null)
		{
			m_sortItemBtn.SetUI(listSortItem[index]);
		}
		else if (D.L) Debug.LogError("SetCurSelectedText index error. index = " + index + ", listItemName.Count = " + listItemName.Count);
	}

	/// <summary>
	/// Sets the localized text and resizes it to fit two lines.
	/// </summary>
	public void SetCurSelectedText(string text)
	{
		m_curSelectText.LocalizedText = text;
		Localization.ResizeToCustomLineLocalizedText(m_curSelectText, m_curSelectText.Text, 2);
	}

	/// <summary>
	/// Shows a sort type and order on the sort-item display, finding the component first if Start
	/// has not done so.
	/// </summary>
	public void SetCurSelectedSortItem(eSORT_TYPE eSort, eORDER_TYPE eOrder)
	{
		if(m_sortItemBtn == null)
		{
			m_sortItemBtn = GetComponent<PopupPearlSortComboItemTemplate>();					
		}
		m_sortItemBtn.SetUI(eSort, eOrder);
	}
	
	
	/// <summary>
	/// Clones the template into the list, labels it and hooks tap or release to the callback and
	/// then OnClickItem.
	/// </summary>
	public void CreateItem(string itemLocalizedName, DelegateClickItem itemClick) {
		IUIComboBoxObject newItem;

		listItemName.Add( itemLocalizedName );
		newItem = m_comboBox.CreateItem( m_insertItem );

		UIComboBoxItemContainer item = newItem.gameObject.GetComponent<UIComboBoxItemContainer>();

		item.spriteText.LocalizedText = itemLocalizedName;
		// The label is resized only when it would take more than two lines.
		if( 2 < item.spriteText.GetDisplayLineCount() ) 
		{
			Localization.ResizeToCustomLineLocalizedText( item.spriteText, item.spriteText.Text, 2);
		}

		item.AddInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			// A tap or release counts as a click except while the list scrolls, so a scroll that
			// ends over an item does not select it.
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
				{
					if (m_comboBox.IsScrolling == true)
						return;
					// The caller's callback runs before OnClickItem updates the label and closes
					// the list.
					itemClick(item.Index);
					OnClickItem(item);
				}
			}
		});

		// Every new item resets the shown selection to the first label.
		if( 0 < listItemName.Count ) {
			SetCurSelectedText( listItemName[0] );
		}
	}
	
	/// <summary>
	/// Like CreateItem, but draws the label on the item's dynamic text mesh with a width limit and
	/// records the mesh so it clips to the list's visible area.
	/// </summary>
	public void CreateItemWithDynamicText(string itemLocalizedName, int maxWidth, bool mutiLine, DelegateClickItem itemClick) {
		IUIComboBoxObject newItem;
		
		listItemName.Add( itemLocalizedName );
		newItem = m_comboBox.CreateItem( m_insertItem );
		
		UIComboBoxItemContainer item = newItem.gameObject.GetComponent<UIComboBoxItemContainer>();
		// Items whose dynamic text lacks a CustomTextMesh get no label and are not recorded, but
		// still respond to taps.
		if(item.m_dynamicText != null && item.m_dynamicText.GetComponent<CustomTextMesh>() != null)
		{
			CustomTextMesh textMesh = item.m_dynamicText.GetComponent<CustomTextMesh>();
			
			textMesh.SyncFontSever();
			textMesh.SetDynamicText( itemLocalizedName, maxWidth, mutiLine, 1 );
			textMesh.SetCharacSize( 2.0f );
			textMesh.SetPositionY( 1.0f );
			listTextMesh.Add( item.m_dynamicText.GetComponent<CustomTextMesh>() );
		}

		item.AddInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
				{
					if (m_comboBox.IsScrolling == true)
						return;
					itemClick(item.Index);
					OnClickItem(item);
				}
			}
		});
		
		// Re-clips every recorded mesh, earlier ones included, each time an item is added.
		SetClippingArea( m_comboBox );

		if( 0 < listItemName.Count ) {
			SetCurSelectedText( listItemName[0] );
		}
	}

	/// <summary>
	/// Builds an item showing a sort type and order; a click copies the tapped template onto
	/// m_sortItemBtn and closes the list, and listItemName is left unchanged.
	/// </summary>
	public void CreateItemPearlSortComboItem(eSORT_TYPE eSort, eORDER_TYPE eOrder, DelegateClickItem itemClick)
	{
		IUIComboBoxObject newItem;

		newItem = m_comboBox.CreateItem( m_insertItem );
		
		UIComboBoxItemContainer item = newItem.gameObject.GetComponent<UIComboBoxItemContainer>();
		PopupPearlSortComboItemTemplate pearlSortTemplate = newItem.gameObject.GetComponentInChildren<PopupPearlSortComboItemTemplate>();
		if(pearlSortTemplate != null)
		{
			pearlSortTemplate.SetUI(eSort, eOrder);				
		}

		item.AddInputDelegate(delegate(ref POINTER_INFO ptr)
		{
			if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
			    ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				if (ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG)
				{
					if (m_comboBox.IsScrolling == true)
						return;
					itemClick(item.Index);
					// Read from the pointer's target object; if that object has no template, the
					// display keeps its previous content.
					PopupPearlSortComboItemTemplate tempScript = ptr.targetObj.gameObject.GetComponent<PopupPearlSortComboItemTemplate>();
					if(m_sortItemBtn != null && tempScript != null)
					{
						m_sortItemBtn.SetUI(tempScript);
					}
					CloseComboBox();
				}
			}
		});
	}

	void OnClickBg()
	{
		CloseComboBox();
	}

	private void OnClickToggleBtn()
	{
		ToggleComboBox();
	}

	/// <summary>
	/// Indexes past the end of listItemName leave the shown label unchanged; the list still closes.
	/// </summary>
	void OnClickItem(UIComboBoxItemContainer item)
	{
		if (D.L) Debug.Log(item.Index);

		if( item.Index < listItemName.Count ) {
			SetCurSelectedText( listItemName[item.Index] );
		}
		
		CloseComboBox();
	}

	/// <summary>
	/// Ignored during a delayed close; otherwise opens the list and fires m_delOpenCombobox, or
	/// closes it.
	/// </summary>
	void ToggleComboBox()
	{
		if (bForceClose)
			return;

		if (bShow == false) 
		{
			OpenCombeBox();
			m_delOpenCombobox();
		}
		else
		{
			CloseComboBox();
		}
	}

	/// <summary>
	/// Closes the helper recorded as open before showing this one, then records this one.
	/// </summary>
	public void OpenCombeBox()
	{
		CloseOpenedComboBox();
		UnityUtil.SetLayerRecursively(m_comboBox.transform, UnityLayer.Show_Input);
		if (backgroundImgBtn != null)
		{
			backgroundImgBtn.gameObject.SetActive(true);
		}
		bShow = true;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		s_comboOpened = this;
	}

	/// <summary>
	/// Can run when already closed: it hides again, plays the sound, and clears the static record
	/// only when it points at this helper.
	/// </summary>
	public void CloseComboBox()
	{
		UnityUtil.SetLayerRecursively(m_comboBox.transform, UnityLayer.Hide);
		if (backgroundImgBtn != null)
		{
			backgroundImgBtn.gameObject.SetActive(false);
		}
		bShow = false;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		if (s_comboOpened == this)
			s_comboOpened = null;
	}

	/// <summary>
	/// The helper currently open, shared by all instances.
	/// </summary>
	static ComboBoxHelper s_comboOpened = null;
	static void CloseOpenedComboBox()
	{
		if (s_comboOpened == null)
			return;
		s_comboOpened.CloseComboBox();
	}

	/// <summary>
	/// Points each recorded mesh's clipping at the combo box and recomputes it.
	/// </summary>
	void SetClippingArea( UIComboBox comboBox )
	{
		foreach( CustomTextMesh textMesh in listTextMesh ) {
			textMesh.SetClippingArea( comboBox );
			textMesh.UpdateClipping();
		}
	}
	
	/// <summary>
	/// Assigned in Start as the combo box's move handler, so the dynamic labels clip to the new
	/// scroll position.
	/// </summary>
	void DelegateMove()
	{
		SetClippingArea( m_comboBox );
		foreach( CustomTextMesh textMesh in listTextMesh ) 
		{
			textMesh.UpdateClippingComboBox();
		}
	}
	
	/// <summary>
	/// Waits 0.1 s and closes the list unless it is already hidden, scrolling or touched;
	/// bForceClose blocks toggling and reentry during the wait, and for another 0.1 s after
	/// closing.
	/// </summary>
	IEnumerator DelayAndClose()
	{
		if (bForceClose)
			yield break;
		bForceClose = true;
		yield return new WaitForSeconds(0.1f);
		if (!bShow || m_comboBox.IsScrolling || m_comboBox.IsTouch)
		{
			bForceClose = false;
			yield break;
		}
		if (bForceClose == true)
		{
			CloseComboBox();
			yield return new WaitForSeconds(0.1f);
		}
		
		bForceClose = false;
		yield return null;
	}

	/// <summary>
	/// Clears the static record so a destroyed helper is not closed later.
	/// </summary>
	void OnDestroy()
	{
		if (s_comboOpened == this)
			s_comboOpened = null;
	}
}
