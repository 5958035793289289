using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The program's bridge to the device and its plugins: loading indicator, input lock timer,
/// in-app store, push settings, anti-cheat (Xigncode), promotion (Mercury), terms and game center.
/// On this machine there is no device: what would go to the device is kept here as state and
/// logged, and what the game reads back comes from that state.
/// </summary>
public class PluginManager : MonoBehaviour
{
	static PluginManager s_instance = null;

	public static PluginManager Instance {
		get {
			if (s_instance == null) {
				s_instance = new GameObject("@PluginManager") { layer = UnityLayer.Hide }.AddComponent<PluginManager>();
				s_instance.Init();
				GameObject.DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// USD prices of the in-app products, filled from the server's usd_price_list.
	/// </summary>
	public static List<InappProductPriceInfo> m_InappProductPriceInfoLists = new List<InappProductPriceInfo>();

	public DRATADEXInAppPlugin InAppPlugIn = null;
	public InAppCallBack InAppCB = null;
	public DRATADEXOfferwallPlugin OfferWall = null;
	GameCenterSingleton m_gameCenter = null;
	public GameCenterSingleton GameCenter { get { return m_gameCenter; } }

	public bool pluginInitialized = false;
	public bool m_bRequestReview = false;
	public int m_nLoadingcount = 0;

	bool m_bInputLocked = false;
	float m_fUnlockTime = 0.0f;

	// push (DRATADEXPushPlugin values: 0 default off, 1 default on, 2 user off, 3 user on)
	int m_iPush = DRATADEXPushPlugin.DEFAULT_TRUE;
	int m_iAgreeNotice = DRATADEXPushPlugin.Push_FALSE;
	int m_iAgreeNight = DRATADEXPushPlugin.Push_FALSE;
	Dictionary<int, DateTime> m_mapLocalPush = new Dictionary<int, DateTime>();

	// Xigncode: no anti-cheat engine runs here, so no cookie is ever made.
	bool m_bXigncodeShowError = false;
	public bool Xigncode_IsShowError { get { return m_bXigncodeShowError; } }

	bool m_bTestMercury = false;
	long m_lMercuryHubUID = 0;

	void Init()
	{
		InAppCB = new InAppCallBack();
		InAppPlugIn = gameObject.AddComponent<DRATADEXInAppPlugin>();
		InAppPlugIn.createPlugin();
		InAppPlugIn.setCallback(InAppCB);
		OfferWall = gameObject.AddComponent<DRATADEXOfferwallPlugin>();
	}

	void Update()
	{
		if (m_bInputLocked && Time.realtimeSinceStartup >= m_fUnlockTime)
		{
			m_bInputLocked = false;
			UIManager.SafeUnlockInput();
		}
	}

	public static void Console(string format, params string[] args)
	{
		if (D.L) Debug.Log(args.Length > 0 ? string.Format(format, args) : format);
	}

	/// <summary>
	/// Locks the UI input for fTime seconds. Works once the plugin manager exists; a second call
	/// while locked only extends the time.
	/// </summary>
	public static void LockInputTimer(float fTime)
	{
		if (s_instance == null)
			return;
		float fEnd = Time.realtimeSinceStartup + fTime;
		if (s_instance.m_bInputLocked == false)
		{
			s_instance.m_bInputLocked = true;
			s_instance.m_fUnlockTime = fEnd;
			UIManager.SafeLockInput();
		}
		else if (fEnd > s_instance.m_fUnlockTime)
		{
			s_instance.m_fUnlockTime = fEnd;
		}
	}

	/// <summary>
	/// true: back to the first scene, false: quit.
	/// </summary>
	public static void ResetGame(bool bGoFirst)
	{
		if (D.L) Debug.Log("PluginManager.ResetGame: " + bGoFirst);
		if (bGoFirst)
			UnityScene.GoFirst();
		else
			Application.Quit();
	}

	#region loading indicator
	public void ShowLoading()
	{
		++m_nLoadingcount;
		if (D.L) Debug.Log("PluginManager.ShowLoading: count=" + m_nLoadingcount);
	}

	public void HideLoading()
	{
		if (m_nLoadingcount > 0)
			--m_nLoadingcount;
		if (D.L) Debug.Log("PluginManager.HideLoading: count=" + m_nLoadingcount);
	}

	public int GetLoadingCount()
	{
		return m_nLoadingcount;
	}
	#endregion

	#region in-app
	/// <summary>
	/// The store product id of a shop data id: the bundle id plus the data id, as PluginInfo's
	/// InAppID_* are made.
	/// </summary>
	public static string GetInAppProductID(string id)
	{
		return PluginInfo.InAppGroupID + "." + id;
	}

	public static ItemList FindInAppItem(string id)
	{
		return InAppCallBack.FindInAppItem(GetInAppProductID(id));
	}

	/// <summary>
	/// The store's price text of the item, or strDefault (the table price) when the store has none.
	/// </summary>
	public static string GetInAppPrice(string id, string strDefault)
	{
		if (InAppCallBack.IsItemLoadedComplete == false)
			return strDefault;
		ItemList item = FindInAppItem(id);
		if (item == null || string.IsNullOrEmpty(item.formattedString))
			return strDefault;
		return item.formattedString;
	}

	/// <summary>
	/// The USD price the server gave for a product id, 0 when it gave none.
	/// </summary>
	public static double GetInAppUSDPrice(string product_id)
	{
		foreach (InappProductPriceInfo info in m_InappProductPriceInfoLists)
		{
			if (info.m_strProductID == product_id)
				return info.m_dUSD_Price;
		}
		return 0.0;
	}

	public static bool CanMakePayment
	{
		get { return s_instance != null && s_instance.InAppPlugIn != null && InAppCallBack.IsStoreInit; }
	}

	public bool InAppItemLoaded { get { return InAppCallBack.IsItemLoaded; } }

	/// <summary>
	/// Purchase report to the ad-tracking service: logged.
	/// </summary>
	public void MATSendPayment(string title, int quantity, string currency, double price, string transaction_id)
	{
		if (D.L) Debug.Log("PluginManager.MATSendPayment: " + title + ", " + quantity + ", " + currency + " " + price + ", tid=" + transaction_id);
	}
	#endregion

	/// <summary>
	/// End of the first scene: the store is made ready and asked for its target; its answer comes
	/// back through InAppCB.
	/// </summary>
	public void Init_FirstSceneEnd()
	{
		InAppCallBack.StartReady();
		InAppPlugIn.iapSelectTarget(InAppCB);
		pluginInitialized = true;
	}

	public void InitGameCenter()
	{
		if (m_gameCenter == null)
			m_gameCenter = GameCenterSingleton.Instance;
	}

	#region terms
	/// <summary>
	/// The device shows the terms to accept on first start and calls back once accepted; here
	/// there is no terms view, so the callback follows at once.
	/// </summary>
	public void InitAgreement(Action funcComplete)
	{
		if (D.L) Debug.Log("PluginManager.InitAgreement");
		if (funcComplete != null)
			funcComplete();
	}

	public void ShowTerms()
	{
		if (D.L) Debug.Log("PluginManager.ShowTerms");
	}

	public void ShowTermsCancel()
	{
		if (D.L) Debug.Log("PluginManager.ShowTermsCancel");
	}

	/// <summary>
	/// The hub's login view: the guest signs in as the device's member (the hub form's account),
	/// the game server moves the guest's play to it, and the game starts again as that member.
	/// </summary>
	public void ShowHubLoginView()
	{
		if (D.L) Debug.Log("PluginManager.ShowHubLoginView");
		Hub2Manager.Instance.Request_GTP(delegate(bool success) {
			if (success)
				ResetGame(true);
		});
	}
	#endregion

	/// <summary>
	/// The device's browser opens the page; here it is logged.
	/// </summary>
	public void OpenURL(string url)
	{
		if (D.L) Debug.Log("PluginManager.OpenURL: " + url);
	}

	public void OpenURLWithAU(string url, bool bAuth)
	{
		if (D.L) Debug.Log("PluginManager.OpenURLWithAU: " + url + ", auth=" + bAuth);
	}

	#region push
	public void Push_setPush(bool bPush)
	{
		m_iPush = bPush ? DRATADEXPushPlugin.USER_TRUE : DRATADEXPushPlugin.USER_FALSE;
	}

	public int Push_getPush()
	{
		return m_iPush;
	}

	public void Push_setAgree(int notice, int night)
	{
		m_iAgreeNotice = notice;
		m_iAgreeNight = night;
	}

	public int Push_getAgreeNotice()
	{
		return m_iAgreeNotice;
	}

	public int Push_getAgreeNight()
	{
		return m_iAgreeNight;
	}

	/// <summary>
	/// Schedules the local push for the moment the energy is full (while the game is paused).
	/// </summary>
	public void UpdateFullEnergyLocalPush()
	{
		ResetFullEnergyLocalPush();
		if (OptionInfo.bUseDevicePush == false || UserInfo.Data == null)
			return;
		int iLack = UserInfo.FullEnergy - UserInfo.Data.m_iEnergy;
		if (iLack <= 0)
			return;
		// the next point comes in LeftEnergySecond, each further one EnergyToSecond later
		long lSec = UserInfo.LeftEnergySecond + (long)(iLack - 1) * UserInfo.EnergyToSecond;
		RegisterLocalPush(PluginInfo.FullEnergyPushID, DateTime.Now.AddSeconds(lSec));
	}

	public void ResetFullEnergyLocalPush()
	{
		m_mapLocalPush.Remove(PluginInfo.FullEnergyPushID);
	}

	/// <summary>
	/// Schedules one local push for each contest time in ContestInfo's push list (seconds from now).
	/// </summary>
	public void UpdateContestLocalPush()
	{
		ResetContestLocalPush();
		if (OptionInfo.bUseDevicePush == false)
			return;
		List<long> list = ContestInfo.GetPushList();
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] > 0)
				RegisterLocalPush(PluginInfo.ContestPushID + i, DateTime.Now.AddSeconds(list[i]));
		}
	}

	public void ResetContestLocalPush()
	{
		List<int> ids = new List<int>(m_mapLocalPush.Keys);
		foreach (int id in ids)
		{
			if (id >= PluginInfo.ContestPushID)
				m_mapLocalPush.Remove(id);
		}
	}

	void RegisterLocalPush(int id, DateTime at)
	{
		m_mapLocalPush[id] = at;
		if (D.L) Debug.Log("PluginManager local push " + id + " at " + at);
	}
	#endregion

	#region Xigncode
	public void Xigncode_init()
	{
		if (D.L) Debug.LogError("PluginManager.Xigncode_init: no anti-cheat engine on this device");
	}

	/// <summary>
	/// The anti-cheat cookie sent with each request: empty, as the engine is not running.
	/// </summary>
	public string Xigncode_get()
	{
		return string.Empty;
	}

	public string Xigncode_get2(string seed)
	{
		return Xigncode_get();
	}

	/// <summary>
	/// The server's anti-cheat verdict: the game shows it and ends.
	/// </summary>
	public void Xigncode_onCallback(string msg)
	{
		if (D.L) Debug.LogError("PluginManager.Xigncode_onCallback: " + msg);
		m_bXigncodeShowError = true;
		PopupCamera.InstantiateSimple(msg, delegate() {
			Application.Quit();
		});
	}
	#endregion

	#region Mercury (promotion)
	public void Mercury_Init(bool bTest)
	{
		m_bTestMercury = bTest;
		if (D.L) Debug.Log("PluginManager.Mercury_Init: test=" + bTest);
	}

	public void Mercury_SetHubUID(long hub_uid)
	{
		m_lMercuryHubUID = hub_uid;
	}

	public void Mercury_CouponRequest(string hub_uid)
	{
		if (D.L) Debug.Log("PluginManager.Mercury_CouponRequest: " + hub_uid);
	}

	public void Mercury_mercuryShowEx(long hub_uid, int type, string param)
	{
		if (D.L) Debug.Log("PluginManager.Mercury_mercuryShowEx: " + hub_uid + ", " + type + ", " + param + ", test=" + m_bTestMercury + ", set uid=" + m_lMercuryHubUID);
	}
	#endregion
}
