/*
 * Builds a panel that lists package stores, placed just below the shop camera's bottom background
 * and sized to match it. Init must run first. It places the root, then SetBackgroundUI stretches
 * the background and records m_vResizeRatio, and only then does CreateList build the rows, passing
 * that ratio to each item through AddList. Each item reports a finished purchase to
 * DelegateBuyEnd, which takes the special-price row out of the list. OnTerms and OnItemInfo are
 * button handlers.
 */
using UnityEngine;

using System.Collections.Generic;

public class PopupSpecialInappDetail : MonoBehaviour
{
	public SpriteRoot m_imgDetailBG = null;
	public SpriteRoot m_imgDetailBGBlack = null;
	public SpriteRoot m_imgDetailBGTop = null;
	public SpriteRoot m_imgDetailBGBottom = null;
	public UIScrollList m_list = null;
	public UISlider m_slider = null;
	public SpriteRoot m_sliderBG = null;
	public GameObject m_Terms = null;
	public SpriteRoot m_TermsBG = null;
	public SpriteText m_TermsText = null;
	public SpriteText m_TermsButtonText = null;
	public UIButton m_TermsButton = null;
	public Transform m_tmEnergyIcon = null;
	public Transform m_tmGoldIcon = null;
	public Transform m_tmCashIcon = null;

	private Transform m_tm = null;
	private PopupItemDetailCamera m_popupDetail = null;
	/// <summary>
	/// How much the background grew from its authored size to the bottom background's size. For
	/// example, a width of 100 stretched to 150 gives x = 1.5.
	/// </summary>
	private Vector2 m_vResizeRatio = Vector2.one;

	/// <summary>
	/// Every item made by AddList is appended here. DelegateBuyEnd removes rows from m_list but
	/// does not touch this list.
	/// </summary>
	private List<PopupShopV7SpecialInappItem> m_listPrefab = new List<PopupShopV7SpecialInappItem>();

	public void Init()
	{
		m_tm = transform;

		PopupShopV7Camera cam = PopupShopV7Camera.Instance;
		float fH = cam.m_imgBottomBGFull.height;
		Vector3 vPos = cam.m_imgBottomBGFull.transform.position;
		// The root goes one full background height below the bottom background's position and half
		// its width to the right, and keeps its own z.
		vPos.y -= fH;
		vPos.x += cam.m_imgBottomBGFull.width / 2;
		vPos.z = m_tm.position.z;
		m_tm.position = vPos;

		// Makes the terms button call its handler on this component.
		m_TermsButton.scriptWithMethodToInvoke = this;

		SetBackgroundUI();
		SetScrollList();
	}

	void SetBackgroundUI()
	{
		PopupShopV7Camera cam = PopupShopV7Camera.Instance;
		float fH = cam.m_imgBottomBGFull.height;

		// The authored size is saved before SetSize so the resize ratio can be worked out from it.
		Vector2 vRatio = new Vector2(m_imgDetailBG.width, m_imgDetailBG.height);
		m_imgDetailBG.SetSize(cam.m_imgBottomBGFull.width, cam.m_imgBottomBGFull.height);
		m_vResizeRatio.x = m_imgDetailBG.width / vRatio.x;
		m_vResizeRatio.y = m_imgDetailBG.height / vRatio.y;

		TransformUtil.LocalPosition(m_imgDetailBG.transform, 0f, fH / 2f, -1f);

		m_imgDetailBGTop.SetSize(m_imgDetailBG.width, 5f);
		// Puts the 5-unit strip on the upper edge, 10 units nearer in z. For a height of 200 this
		// gives y = (200 - 5) / 2 = 97.5.
		TransformUtil.LocalPosition(m_imgDetailBGTop.transform, 0f, (m_imgDetailBG.height - m_imgDetailBGTop.height) / 2f, m_imgDetailBG.transform.localPosition.z - 10f);
		m_imgDetailBGBottom.SetSize(m_imgDetailBG.width, 5f);
		TransformUtil.LocalPosition(m_imgDetailBGBottom.transform, 0f, (-m_imgDetailBG.height + m_imgDetailBGBottom.height) / 2f, m_imgDetailBG.transform.localPosition.z - 10f);

		// The black inner panel is inset by 5 units on each side.
		m_imgDetailBGBlack.SetSize(m_imgDetailBG.width - 10f, m_imgDetailBG.height - 10f);
		TransformUtil.LocalPosition(m_imgDetailBGBlack.transform, 0f, 0f, -0.1f);

		m_Terms.SetActive(false);
	}

	void SetScrollList()
	{
		CreateList();
	}

	void CreateList()
	{
		PopupShopV7Camera cam = PopupShopV7Camera.Instance;
		float fH = cam.m_imgBottomBGFull.height;
		// fTermsH is zero, so the list gets the whole black panel and no room is kept for the
		// terms block, which SetBackgroundUI hides.
		float fTermsH = 0f;

		m_list.itemSpacing = -0.5f;
		// The end spacing cancels the negative item spacing: -(-0.5) = 0.5.
		m_list.extraEndSpacing = -m_list.itemSpacing;
		TransformUtil.LocalPosition(m_list.transform, -1f, fH / 2 + fTermsH / 2, m_imgDetailBGBlack.transform.localPosition.z - 5f);
		m_list.viewableArea.Set(m_imgDetailBGBlack.width, m_imgDetailBGBlack.height - fTermsH);
		m_list.UpdateCamera();

		TransformUtil.LocalPosition(m_slider.transform, (m_imgDetailBGBlack.width / 2) - m_slider.height + 0.8f, 0f, -0.1f);
		// The slider length comes from the list's visible height (viewableArea.y), less the knob
		// width and 3 units.
		m_slider.SetWidth(m_list.viewableArea.y - m_slider.knobSize.x - 3f);
		m_sliderBG.SetWidth(m_list.viewableArea.y - m_slider.knobSize.x / 2);

		//Special Inapp
		foreach (PackageSpecialStoreInfo store in PackageSpecialData.m_Storelist) 
		{
			// A special-price store gets a row only when its first package still has a count above
			// zero. Every other store type always gets a row.
			if(store.m_eStoreType == PACKAGESTORE_TYPE.SPECICAL_PRICE)
			{
				if(store.m_Packagelist.Count > 0 && store.m_Packagelist[0].m_iLeftount > 0)
				{
					AddList(store.m_eStoreType);
				}
			}
			else
				AddList(store.m_eStoreType);
		}
	}

	void AddList(PACKAGESTORE_TYPE type)
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupShopV7SpecialInappItem");
		GameObject goItem = Instantiate(obj) as GameObject;
		IUIListObject iuiListItem = m_list.CreateItem(goItem);
		
		// The component is read from the object that CreateItem returns, not from goItem, which is
		// destroyed at the end of this method.
		PopupShopV7SpecialInappItem item = iuiListItem.gameObject.GetComponent<PopupShopV7SpecialInappItem>();
		// Only the horizontal resize ratio is applied; the vertical scale stays 1.
		item.InitBeforeCreate(m_vResizeRatio.x, 1.0f);
		item.Init(type);
		item.m_delBuyEnd = DelegateBuyEnd;
		m_listPrefab.Add(item);

		UnityEngine.Object.Destroy(goItem);
	}
	
	void DelegateBuyEnd(PACKAGESTORE_TYPE type)
	{
		// Other store types are ignored. The loop removes the first row whose item type is special
		// price.
		if(type == PACKAGESTORE_TYPE.SPECICAL_PRICE)
		{
			for(int i=0; i< m_list.Count; i++)
			{
				IUIListObject listItem = m_list.GetItem(i);
				if(listItem != null)
				{
					PopupShopV7SpecialInappItem item = listItem.gameObject.GetComponent<PopupShopV7SpecialInappItem>();
					if(item != null && item.m_type == PACKAGESTORE_TYPE.SPECICAL_PRICE)
					{
						m_list.RemoveItem(i, false, true);
						// Stops after one removal, because removing a row shifts the indexes of
						// the rows after it.
						break;
					}
				}
			}
		}
	}
	
	void OnTerms()
	{
		if (D.L)
		{
			Debug.Log("OnTerms");
		}
		else
		{
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PluginManager.Instance.ShowTermsCancel();
	}

	void OnItemInfo()
	{
		// While a detail popup reference is held, more clicks do nothing.
		if (m_popupDetail != null)
		{
			return;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		m_popupDetail = PopupItemDetailCamera.Instantiate();
	}
}
