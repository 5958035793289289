/*
 * A pooled shop popup with its own camera that shows either six cash packages or six gold
 * packages, plus a free-reward entry. InstantiateCashShop or InstantiateGoldShop takes the object
 * from ObjectPool and calls Init. Init builds the id list, filters InappShopInfo records by
 * currency, maps each id to an icon transform and fills the item slot chosen by each record's
 * Order. Show registers with PopupCameraManager and fades in on the next frame. Hide unregisters
 * at once, notifies m_delegateClose, resets the item slots and deactivates the object after the
 * 0.3 s fade instead of destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupCashV2Camera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; deactivation by Hide leaves it set.
	/// </summary>
	public static PopupCashV2Camera Instance;

	public Camera m_camera;
	public UIPanel m_panel;
	public GameObject m_objParticle;
	public GameObject m_objCashIconParent;
	public GameObject m_objGoldIconParent;
	public Transform[] m_arrCashIcon;
	public Transform[] m_arrGoldIcon;
	public PopupCashV2Item[] m_arrItemScript;
	public PopupCashV2FreeItem m_freeItemScript;
	public SpriteText m_textBtnName;
	public SpriteText m_textChanceTag;
	public SpriteText[] m_arrGameMoney;
	public SpriteText[] m_arrBonusMoney;
	public SpriteText[] m_arrTier;
	public SpriteText m_textLastLebi;
	public GameObject m_BG_Img;
	public GameObject m_Tail;
	public GameObject m_Terms;
	public SpriteText m_textTermsDesc;
	public SpriteText m_textTermsBtn;
	public SpriteRoot m_imgBlack;

	/// <summary>
	/// Chosen once in Init; it decides both which UI is built and what the free entry does.
	/// </summary>
	private bool m_bCashShop = false;
    private List<string> m_listCashIconId;
    private List<string> m_listGoldIconId;
    private Dictionary<string, Transform> m_dicCashIcon;
    private Dictionary<string, Transform> m_dicGoldIcon;
	private Dictionary<string, InappShopInfo> m_dicCashShopData;
	private Dictionary<string, InappShopInfo> m_dicGoldShopData;

    public delegate void DelegateClose();
	public DelegateClose m_delegateClose;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Always true in this code.
	/// </summary>
	public static bool EnableGoldShop {
		get {
			return true;
		}
	}

	public Camera GetCamera()
	{
		return m_camera;
	}
	
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		Hide();
	}

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Backdrop alpha peaks at 0.5 when v reaches 1.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow) {
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}

		else if (ani == TimeAnimation.Ani.EndShow) {
			// At the end of a show the backdrop is forced active, full size and at exactly half
			// opacity.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
			m_imgBlack.Color = new Color(1f, 1f, 1f, 0.5f);
		}
		else if (ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// Terms.
		if (Localization.IsKO)
		{
			m_Terms.SetActive(true);
			OfferCancelManager.InitStyle(m_Terms, m_textTermsDesc, m_textTermsBtn);
			// Korean builds show the terms panel, so the background and tail take the taller
			// layout; other languages hide the panel and shrink the background to 96% height.
			m_BG_Img.transform.localPosition = new Vector3(0, 5.149902f, 0);
			m_BG_Img.transform.localScale = new Vector3(1, 1, 1);
			m_Tail.transform.localPosition = new Vector3(0, -83.3f, -2);
		}
		else
		{
			m_Terms.SetActive(false);
			m_BG_Img.transform.localPosition = new Vector3(0, 9.96f, 0);
			m_BG_Img.transform.localScale = new Vector3(1, 0.96f, 1);
			m_Tail.transform.localPosition = new Vector3(0, -70.6f, -2);
		}
	}

	private void Update()
	{
		m_aniBlack.Update();
	}

	void Init(bool bCashShop)
	{
		if (D.L) Debug.Log("Init : " + bCashShop);

		UnityUtil.SetButtonScript(this);

		// A ratio above 0.74 means the tag text is too wide for one line, so it is wrapped to two
		// lines; otherwise it is fitted to one line.
		bool bBad = Localization.GetFontLengthRatio(m_textChanceTag) > 0.74f;
		if (bBad)
		{
			Localization.ResizeToCustomLineLocalizedText(m_textChanceTag, m_textChanceTag.Text, 2);
		}
		else
  	    {
			Localization.ResizeToSinglelineLocalizeText(m_textChanceTag, m_textChanceTag.Text);
		}

		m_textBtnName.LocalizedText = "#ButtonOK";

		// The 0.3 s fade matches the wait in HideAfter before the object is deactivated.
		m_aniBlack = new TimeAnimation(0.3f, DelegateAniBlack);

		m_bCashShop = bCashShop;

		if (m_bCashShop)
		{
			SetCashUI();
		}
		else
		{
			SetGoldUI();
		}
	}

	private void SetCashUI()
	{
		// Both icon parents stay inactive for the cash shop; only SetGoldUI turns its parent on.
		m_objCashIconParent.SetActive(false);
		m_objGoldIconParent.SetActive(false);

		SetCashData();
		SetCashIconID();
		SetCashItem();
	}

	private void SetCashData()
	{
        m_listCashIconId = new List<string>();

		string strID = null;
		// Builds ids 201 to 206; i stops before 7, so there are six entries.
		for (int i = 1; i < 7; ++i)
		{
            strID = string.Format("20{0}", i);
			m_listCashIconId.Add(strID);
		}

		m_dicCashShopData = new Dictionary<string, InappShopInfo>();

		foreach (InappShopInfo data in InappShopInfo.InstanceList)
		{
			// Only records with a positive cash base are added; two such records with the same
			// ItemID would make Add throw.
			if (data.CashBase > 0)
			{
			m_dicCashShopData.Add(data.ItemID, data);
			}
		}
	}

	private void SetCashIconID()
	{
		m_dicCashIcon = new Dictionary<string, Transform>();
		string strID = null;

		// The i-th id takes the i-th icon transform, so m_arrCashIcon needs at least six entries.
		for (int i = 0; i < m_listCashIconId.Count; ++i)
		{
			strID = m_listCashIconId[i];
			m_dicCashIcon.Add(strID, m_arrCashIcon[i]);
		}
	}

	private void SetCashItem()
	{
		int iOrder = 0;
        string strID = null;
		InappShopInfo inappShopInfo = null;
		Transform transformParent = null;

		for (int i = 0; i < m_listCashIconId.Count; ++i)
		{
			strID = m_listCashIconId[i];
			// Throws if any id from 201 to 206 has no cash record.
			inappShopInfo = m_dicCashShopData[strID];

            // Order, not the loop position, picks the item slot, so it must be a valid index into
            // m_arrItemScript.
            iOrder = inappShopInfo.Order;
			transformParent = m_dicCashIcon[strID];

			m_arrItemScript[iOrder].Init(iOrder, strID, transformParent, m_objCashIconParent.transform, inappShopInfo, true);
            m_arrItemScript[iOrder].SetInAppName(strID);
			m_arrItemScript[iOrder].SetDelegate(DelegateBuyEnd);
		}

		m_freeItemScript.gameObject.SetActive(true);
		m_freeItemScript.Init();
		m_freeItemScript.m_delSelectFree = DelegateSelectFree;

		// The balance label appears only when IsLebi holds; otherwise it is moved to the hidden
		// layer.
		if (InAppCallBack.IsLebi)
			UpdateCurLebi();
		else
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
	}

	private void DelegateBuyEnd()
	{
        Hide();
	}

	private void SetGoldUI()
	{
		m_dicGoldIcon = new Dictionary<string, Transform>();

		m_objCashIconParent.SetActive(false);
		m_objGoldIconParent.SetActive(true);

		SetGoldData();
        SetGoldIconID();
        SetGoldItem();
	}

	private void SetGoldData()
	{
        m_listGoldIconId = new List<string>();

		string strID = null;
		for (int i = 1; i < 7; ++i)
        {
            // Gold ids run from 101 to 106.
            strID = string.Format("10{0}", i);
            m_listGoldIconId.Add(strID);
		}

		m_dicGoldShopData = new Dictionary<string, InappShopInfo>();

		foreach (InappShopInfo data in InappShopInfo.InstanceList)
		{
			// Same filter as the cash side, keyed by ItemID, but on a positive gold base.
			if(data.GoldBase > 0)
			{
				m_dicGoldShopData.Add(data.ItemID, data);
		  }
		}
	}

	private void SetGoldIconID()
	{
		m_dicGoldIcon = new Dictionary<string, Transform>();
		string strID = null;

        for (int i = 0; i < m_listGoldIconId.Count; ++i)
        {
            strID = m_listGoldIconId[i];
			m_dicGoldIcon.Add(strID, m_arrGoldIcon[i]);
		}
	}

	private void SetGoldItem()
	{
        int iOrder = 0;
        string strID = null;
		InappShopInfo inappShopInfo = null;
		Transform transformParent = null;

		for (int i = 0; i < m_listGoldIconId.Count; ++i)
		{
			strID = m_listGoldIconId[i];
			inappShopInfo = m_dicGoldShopData[strID];

            iOrder = inappShopInfo.Order;
			transformParent = m_dicGoldIcon[strID];


            // Same slot and icon mapping as SetCashItem, with the gold icon parent and false
            // passed for the cash flag.
            m_arrItemScript[iOrder].Init(iOrder, strID, transformParent, m_objGoldIconParent.transform, inappShopInfo, false);
			m_arrItemScript[iOrder].SetInAppName(strID);
			m_arrItemScript[iOrder].SetDelegate(DelegateBuyEnd);
      }

		// The free entry is hidden while the V7 shop's detail view is open; otherwise it is set up
		// as in the cash shop.
		if (PopupShopV7Camera.Instance != null && PopupShopV7Camera.Instance.m_detail.gameObject.activeSelf) {
			m_freeItemScript.gameObject.SetActive(false);
		}
		else {
		  m_freeItemScript.gameObject.SetActive(true);
		  m_freeItemScript.Init();
		  m_freeItemScript.m_delSelectFree = DelegateSelectFree;
        }

        if (InAppCallBack.IsLebi)
			UpdateCurLebi();
		else
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
	}

	public void UpdateCurLebi()
	{
		// Stays 0 when no in-app plugin exists, so the label then shows a balance of 0.
		int curLebi = 0;

		if (PluginManager.Instance.InAppPlugIn)
		{
			// 먼저 요청을 보내고...
			curLebi = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());
		}

		// A negative balance from the plugin hides the label instead of showing it.
		if (curLebi >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Show_NoInput);

			m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + curLebi.ToString();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}

	private void DelegateSelectFree(PopupCashV2FreeItem item)
	{
		// In the cash shop the free entry opens the offer wall and the popup stays open; in the
		// gold shop the popup closes and the shop is sent to the Hit category for the best box.
		if (IsCashShop())
		{
			PluginManager.Instance.OfferWall.show();
		}
		else
		{
			Hide();

			ShopPanel.s_box = Box.Shop;
			ShopPanel.s_category = Category.Hit;
      
      // If the shop is already showing, only the tab switches; otherwise the shop is opened at
      // that box.
      if (ShopInfo.Instance.IsShow) {
        ShopInfo.Instance.GotoHitTab(item.GetBestBoxId());
        } else {
		      ShopInfo.Instance.ShowGotoInShop(item.GetBestBoxId());
        }
		}
	}

	public bool IsCashShop()
	{
		return m_bCashShop;
	}

	public void Show()
	{
		_Show(true);
	}

	public void Hide()
	{
		_Show(false);
	}

	private void _Show(bool show)
	{
		if (show)
		{
			m_objParticle.SetActive(true);
			// Places the popup object at a fixed spot away from the scene; the manager positions
			// m_camera separately.
			transform.localPosition = new Vector3(-600, -1100, -1100);

			PopupCameraManager.Push(this, GetType().ToString());

			// Activation must come before StartCoroutine, because Unity cannot start a coroutine
			// on an inactive object.
			gameObject.SetActive(true);
			StartCoroutine(ShowAfter());
		}
		else
		{
			m_objParticle.SetActive(false);

			m_freeItemScript.HideLoadedObject();

			// Unlike showing, unregistering happens at once rather than inside the coroutine.
			PopupCameraManager.Pop(this);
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
		// m_delegateClose runs synchronously inside StartCoroutine, before the first yield, so
		// listeners learn of the close immediately.
		if (m_delegateClose != null)
			m_delegateClose();

		yield return null;

		m_panel.Dismiss();

		m_aniBlack.Show(false);

		for (int i = 0; i < m_arrItemScript.Length; ++i)
		{
			// 로드된 데이터 초기화
			m_arrItemScript[i].Reset();
		}

		// Waits out the 0.3 s fade so the backdrop can finish before the object is deactivated,
		// not destroyed.
		yield return new WaitForSeconds(0.3f);

		gameObject.SetActive(false);
	}

	//--------------------------------------------------------
	private void OnTerms()
	{
		if (D.L) Debug.Log("OnTerms");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	  PluginManager.Instance.ShowTermsCancel();
  }

	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide();
	}

	//--------------------------------------------------------
	public static PopupCashV2Camera InstantiateCashShop()
	{
		return Instantiate(true);
	}

	public static PopupCashV2Camera InstantiateGoldShop()
	{
		return Instantiate(false);
	}

	private static PopupCashV2Camera Instantiate(bool bCashShop)
	{
		// Takes the instance from ObjectPool; if the component is missing, the instance is
		// destroyed and null is returned without Init.
		GameObject instance = ObjectPool.Instantiate("UI/PopupPanel/PopupCashV2Camera");

		PopupCashV2Camera script = instance.GetComponent<PopupCashV2Camera>();
		if (null == script)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupCashV2Camera) -> GetComponent<PopupCashV2Camera>() fail");
			Destroy(instance);
			return null;
		}

		// Init runs on every instantiation and rebuilds the data and item slots for the chosen
		// currency.
		script.Init(bCashShop);

		return script;
	}
}
