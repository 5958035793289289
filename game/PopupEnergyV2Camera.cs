/*
 * A popup that offers five energy purchase slots and a free-energy entry, shown over a dimming
 * black overlay. Instantiate takes the prefab from the object pool and runs Init. Init localizes
 * the labels, creates the 0.3 s fade and builds the slots. The slots are built from generated item
 * ids, shop data keyed by item id, and icons matched by list position. Each id goes to the item
 * script picked by its shop data's Order. Show pushes the popup onto PopupCameraManager and fades
 * in one frame later; Hide runs the close delegate, fades out, deactivates and pops, and a
 * finished purchase in any slot also calls Hide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEnergyV2Camera : MonoBehaviour, IPopupCamera
{
	public Camera				m_camera;
	public UIPanel				m_panel;
	public GameObject			m_objParticle;

	public Transform[]			m_arrEnergyIcon;
	public PopupEnergyV2Item[]	m_arrItemScript;
	public PopupEnergyV2FreeItem m_freeItemScript;

	public SpriteText			m_textBtnName;
	public SpriteText			m_textChanceTag;
	public SpriteText[]			m_arrGameMoney;
	public SpriteText[]			m_arrBonusMoney;
	public SpriteRoot			m_imgBlack;

	/// <summary>
	/// Stays Empty until Init builds the real 0.3 s fade; Update advances it every frame.
	/// </summary>
	private TimeAnimation		m_aniBlack = TimeAnimation.Empty;
	/// <summary>
	/// Item ids in slot-building order; the other two collections are looked up by these ids.
	/// </summary>
	private List<string>		m_listEnergyIconId;
	private Dictionary<string, Transform>	m_dicEnergyIcon;
	private Dictionary<string, EnergyShopInfo> m_dicEnergyShopData;

	public delegate void DelegateClose();
	public DelegateClose		m_delegateClose;

	public Camera GetCamera(){ return m_camera; }

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is v * 0.5, so the overlay reaches at most half opacity; it is resized and
		// activated at the start of a show and deactivated once the hide ends.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	public void OnEscape()
	{
		if(D.L) Debug.Log ("OnEscape");
		
		Hide();
	}

	private void Start()
	{
	}

	private void Update()
	{
		m_aniBlack.Update();
	}

	private void Init()
	{
		if (D.L)
			Debug.Log ("Init");

		UnityUtil.SetButtonScript(this);
		m_freeItemScript.Init ();
		m_aniBlack = new TimeAnimation(0.3f, DelegateAniBlack);
		m_textBtnName.LocalizedText = "#ButtonOK";
		m_textChanceTag.LocalizedText = m_textChanceTag.Text;

		// A fitted length ratio above 0.74 wraps the tag over two lines; otherwise it stays on one
		// line, e.g. 0.8 wraps and 0.5 does not.
		bool changeSize = (Localization.GetFontLengthRatio(m_textChanceTag) > (0.74f)) ? true : false;
		if(changeSize)
		{
			Localization.ResizeToCustomLineLocalizedText(m_textChanceTag, m_textChanceTag.Text, 2);
		}
		else
		{
			Localization.ResizeToSinglelineLocalizeText(m_textChanceTag, m_textChanceTag.Text);
			
		}

		SetEnergyUI ();
	}

	private void SetEnergyUI()
	{
		// Order matters: SetEnergyData fills the id list and shop dictionary that the next two
		// steps read.
		SetEnergyData ();
		SetEnergyIconID ();
		SetEnergyItem ();
	}

	private void SetEnergyData()
	{
		m_listEnergyIconId = new List<string> ();
		m_dicEnergyShopData = new Dictionary<string, EnergyShopInfo> ();

		string iconID = null;
		// Runs for i = 1 to 5, giving ids "301" to "305".
		for(int i = 1; i < 6; i++)
		{
			iconID = string.Format("30{0}", i);
			m_listEnergyIconId.Add(iconID);
		}

		foreach(EnergyShopInfo data in EnergyShopInfo.InstanceList)
		{
			// Dictionary.Add throws if two shop entries share an ItemID.
			m_dicEnergyShopData.Add(data.ItemID, data);
		}
	}

	private void SetEnergyIconID()
	{
		m_dicEnergyIcon = new Dictionary<string, Transform>();
		string iconID = null;
		for(int i = 0; i < m_listEnergyIconId.Count; i++)
		{
			iconID = m_listEnergyIconId[i];
			// Pairs id i with icon i, so m_arrEnergyIcon needs at least as many entries as there
			// are ids.
			m_dicEnergyIcon.Add(iconID, m_arrEnergyIcon[i]);
		}
	}

	private void SetEnergyItem()
	{
		int order = 0;
		string iconID = null;
		EnergyShopInfo data = null;
		Transform tmIcon = null;
		for(int i = 0; i < m_listEnergyIconId.Count; i++)
		{
			iconID = m_listEnergyIconId[i];
			// Throws KeyNotFoundException if the shop data has no entry for an id. The slot comes
			// from data.Order, not the loop index; for example, "303" with Order 0 fills
			// m_arrItemScript[0], the slot the item script treats specially.
			data = m_dicEnergyShopData[iconID];
			order = data.Order;
			tmIcon = m_dicEnergyIcon[iconID];
			m_arrItemScript[order].Init(order, iconID, tmIcon, data);
			m_arrItemScript[order].SetInAppName(iconID);
			m_arrItemScript[order].SetDelegate(DelegateBuyEnd);
		}
	}

	private void DelegateBuyEnd()
	{
		Hide ();
	}

	public void Show()
	{
		m_objParticle.SetActive(true);
		this.gameObject.SetActive(true);
		
		PopupCameraManager.Push(this, GetType().ToString());
		// ShowAfter waits one frame before starting the fade and bringing in the panel.
		StartCoroutine(ShowAfter());
	}
	public void Hide()
	{
		// Does nothing once the popup object is inactive.
		if (GameObjectUtil.IsActiveSelf(this.gameObject)) {
			StartCoroutine(HideAfter());
		}
	}
	
	private IEnumerator ShowAfter()
	{
		yield return null;
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
	}
	private IEnumerator HideAfter()
	{
		// The close delegate runs at once, before the panel is dismissed.
		if (m_delegateClose != null) {
			m_delegateClose();
		}
		
		
		yield return null;
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		// Waits out the 0.3 s fade set in Init before deactivating and popping.
		yield return new WaitForSeconds(0.3f);
		
		m_objParticle.SetActive(false);
		this.gameObject.SetActive(false);
		PopupCameraManager.Pop(this);
	}
	
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide ();
	}

	public static PopupEnergyV2Camera Instantiate()
	{
		GameObject obj = ObjectPool.Instantiate("UI/PopupPanel/PopupEnergyV2Camera");
		PopupEnergyV2Camera script = obj.GetComponent<PopupEnergyV2Camera>();
		// If the pooled object lacks this component, it is destroyed and null is returned, so
		// callers must check the result.
		if(null == script)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupEnergyV2Camera) -> GetComponent<PopupEnergyV2Camera>() fail");
			Destroy(obj);
			return null;
		}
		script.Init ();
		return script;
	}

	private void OnFree()
	{
	}
}
