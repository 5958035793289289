/*
 * Holds the store product ids, push id bases, market codes and Android bridge calls the game uses.
 * Each product id is one shared bundle id joined to a per-product suffix, and InAppList takes a
 * snapshot of those ids in a fixed order when the class is first used. Native queries go through
 * AJC, a static Java class created on first use and then cached. UI helpers go through a
 * separately cached UtilityPlugin object built around the current Unity activity. Window and
 * system-bar changes store their value in a static field, then post a callback to the Android UI
 * thread that reads the field back.
 */
using UnityEngine;
using System;

public class PluginInfo {
	/// <summary>
	/// The static initializer evaluates every getter once, when the type is first used, so the
	/// array holds fixed strings. The order is not the order the properties are declared in: the
	/// four Event ids come last, after SmartPack01, so an index must not be read as a suffix
	/// number. A new product needs its own property and an entry added here.
	/// </summary>
	public static string[] InAppList = {				
		InAppID_Cash1,
		InAppID_Cash2,
		InAppID_Cash3,
		InAppID_Cash4,
		InAppID_Cash5,
		InAppID_Cash6,
		InAppID_Gold1,
		InAppID_Gold2,
		InAppID_Gold3,
		InAppID_Gold4,
		InAppID_Gold5,
		InAppID_Gold6,
		InAppID_Daily1,
		InAppID_Daily2,
		InAppID_Daily3,
		InAppID_Daily4,
		InAppID_Daily5,
		InAppID_Daily6,
		InAppID_Daily7,
		InAppID_Daily8,
		InAppID_Daily9,
		InAppID_SPack1,
		InAppID_SPack2,
		InAppID_Package1,
		InAppID_Package2,
		InAppID_Package3,
		InAppID_Package4,
		InAppID_Package5,
		InAppID_Package6,
		InAppID_Package7,
		InAppID_Package8,
		InAppID_Package9,
		InAppID_Package10,
		InAppID_Package11,
		InAppID_Package12,
		InAppID_Package13,
		InAppID_Package14,
		InAppID_Holiday01,
		InAppID_Holiday02,
		InAppID_SmartPack01,
		InAppID_Event1,
		InAppID_Event2,
		InAppID_Event3,
		InAppID_Event4
	};

	public static int AdwaysID = 0;
	public static string AdwaysKey = "YOUR_ADWAYS_KEY";

	public static string iTuneID = string.Empty;

	// Multi Store Markets
	public const string MarketID_Apple    = "AP";
	public const string MarketID_Google   = "GO";
	public const string MarketID_Lebi     = "LB";
	public const string MarketID_Samsung  = "SA";
	public const string MarketID_Amazon   = "AM";
	public const string MarketID_Editor   = "ED";
		
	
	public const string InappTestbudleId = "com.galrarex.acefishing.normal.freefull.google.global.android.common";
	public const string InappSamsungBundleID = "com.galrarex.acefishing.normal.freefull.samsungapps.global.android.samsung";
	public const string InappAmazonBundleID = "com.galrarex.acefishing.normal.freefull.amazon.global.android.common";
	
	public const int GoldFishBasePushID = 30000;
	public const int GoldFishPushIDMax = 7;		// 0 to 7 (8가지)
	/// <summary>
	/// The bases are 10000 apart: GoldFishBasePushID is 30000, this one is 40000 and ContestPushID
	/// is 50000.
	/// </summary>
	public const int FullEnergyPushID = GoldFishBasePushID + 10000;
	public const int ContestPushID = FullEnergyPushID + 10000;

	public static string MAT_ADVERTISER_ID = "YOUR_MAT_ADVERTISER_ID";
	public static string MAT_CONVERSION_KEY = "YOUR_MAT_CONVERSION_KEY";
	
	public const string ChartBoostID = "YOUR_CHARTBOOST_APP_ID";
	public const string ChartBoostSign = "YOUR_CHARTBOOST_APP_SIGNATURE";

	/// <summary>
	/// Every product id is the bundle id plus a suffix, for example InappTestbudleId + ".cash01"
	/// gives "com.galrarex.acefishing.normal.freefull.google.global.android.common.cash01".
	/// </summary>
	public static string InAppID_Cash1{
		get { 
			return InappTestbudleId + ".cash01";
		}
	}
	
	public static string InAppID_Cash2{
		get { 
			return InappTestbudleId + ".cash02";
		}
	}
	
	
	public static string InAppID_Cash3{
		get { 
			return InappTestbudleId + ".cash03";
		}
	}
	
	public static string InAppID_Cash4{
		get { 
			return InappTestbudleId + ".cash04";
		}
	}
	
	public static string InAppID_Cash5{
		get { 
			return InappTestbudleId + ".cash05";
		}
	}
	
	public static string InAppID_Cash6{
		get { 
			return InappTestbudleId + ".cash06";
		}
	}
	
	public static string InAppID_Gold1{
		get { 
			return InappTestbudleId + ".gold01";
		}
	}
	
	public static string InAppID_Gold2{
		get { 
			return InappTestbudleId + ".gold02";
		}
	}
	
	public static string InAppID_Gold3{
		get { 
			return InappTestbudleId + ".gold03";
		}
	}
	
	public static string InAppID_Gold4{
		get { 
			return InappTestbudleId + ".gold04";
		}
	}
	
	public static string InAppID_Gold5{
		get { 
			return InappTestbudleId + ".gold05";
		}
	}
	
	public static string InAppID_Gold6{
		get { 
			return InappTestbudleId + ".gold06";
		}
	}
	
	public static string InAppID_Daily1{
		get { 
			return InappTestbudleId + ".pack01";
		}
	}
	
	public static string InAppID_Daily2{
		get { 
			return InappTestbudleId + ".pack02";
		}
	}
	
	public static string InAppID_Daily3{
		get { 
			return InappTestbudleId + ".pack03";
		}
	}
	
	public static string InAppID_Daily4{
		get { 
			return InappTestbudleId + ".pack04";
		}
	}
	
	public static string InAppID_Daily5{
		get { 
			return InappTestbudleId + ".pack05";
		}
	}
	
	public static string InAppID_Daily6{
		get { 
			return InappTestbudleId + ".pack06";
		}
	}
	
	public static string InAppID_Daily7{
		get { 
			return InappTestbudleId + ".pack07";
		}
	}
	
	public static string InAppID_Daily8{
		get { 
			return InappTestbudleId + ".pack08";
		}
	}
	
	public static string InAppID_Daily9{
		get { 
			return InappTestbudleId + ".pack09";
		}
	}
	
	/// <summary>
	/// The Event ids continue the pack numbering after Daily9, using pack10 to pack12, while Event4
	/// uses a suffix outside that sequence.
	/// </summary>
	public static string InAppID_Event1{
		get{
			return InappTestbudleId + ".pack10";
		}
	}
	
	public static string InAppID_Event2{
		get{
			return InappTestbudleId + ".pack11";
		}
	}
	
	public static string InAppID_Event3{
		get{
			return InappTestbudleId + ".pack12";
		}
	}
	
	public static string InAppID_Event4{
		get{
			return InappTestbudleId + ".promocode1";
		}
	}
	
	/// <summary>
	/// SPack1 and SPack2 use pack14 and pack15. Package1 to Package14 then run from pack16 to
	/// pack29, Holiday01 and Holiday02 take pack30 and pack31, and SmartPack01 takes pack32.
	/// </summary>
	public static string InAppID_SPack1{
		get { 
			return InappTestbudleId + ".pack14";
		}
	}
	
	public static string InAppID_SPack2{
		get { 
			return InappTestbudleId + ".pack15";
		}
	}

	public static string InAppID_Package1{
		get { 
 			return InappTestbudleId + ".pack16";
		}
	}

	public static string InAppID_Package2{
		get { 
			return InappTestbudleId + ".pack17";
		}
	}

	public static string InAppID_Package3{
		get { 
			return InappTestbudleId + ".pack18";
		}
	}

	public static string InAppID_Package4{
		get { 
			return InappTestbudleId + ".pack19";
		}
	}

	public static string InAppID_Package5{
		get { 
			return InappTestbudleId + ".pack20";
		}
	}

	public static string InAppID_Package6{
		get { 
			return InappTestbudleId + ".pack21";
		}
	}

	public static string InAppID_Package7{
		get { 
			return InappTestbudleId + ".pack22";
		}
	}

	public static string InAppID_Package8{
		get { 
			return InappTestbudleId + ".pack23";
		}
	}

	public static string InAppID_Package9{
		get { 
			return InappTestbudleId + ".pack24";
		}
	}

	public static string InAppID_Package10{
		get { 
			return InappTestbudleId + ".pack25";
		}
	}

	public static string InAppID_Package11{
		get { 
			return InappTestbudleId + ".pack26";
		}
	}

	public static string InAppID_Package12{
		get { 
			return InappTestbudleId + ".pack27";
		}
	}

	public static string InAppID_Package13{
		get { 
			return InappTestbudleId + ".pack28";
		}
	}

	public static string InAppID_Package14{
		get { 
			return InappTestbudleId + ".pack29";
		}
	}

	public static string InAppID_Holiday01{
		get { 
			return InappTestbudleId + ".pack30";
		}
	}

	public static string InAppID_Holiday02{
		get { 
			return InappTestbudleId + ".pack31";
		}
	}
	
	public static string InAppID_SmartPack01{
			get { 
			return InappTestbudleId + ".pack32";
		}
	}

	/// <summary>
	/// This id and InAppGroupID both return the bare bundle id with no product suffix.
	/// </summary>
	public static string PluginAppID { get { return InappTestbudleId; } }
	/// <summary>
	/// Maps the current store to a number. When PluginCommonSetting.IsGoogle is true,
	/// InAppCallBack.IsLebi picks 8 and otherwise 15 is returned. Any other store logs an error
	/// when D.L is set and falls through to 0, so callers get 0 rather than an exception.
	/// </summary>
	public static int InAppStoreID {
		get{	
			if (PluginCommonSetting.IsGoogle)
			{
				if (InAppCallBack.IsLebi) return 8; //leby
				else return 15; // google
			}
			else
			{
				if (D.L) Debug.LogError("InAppStoreID is not correct Id");
			}
			return 0;
		}
	}
	public static string InAppGroupID { get { return InappTestbudleId; } }

	public static string MainActivity { get { return "com.galrarex.acefishing.normal.freefull.google.global.android.common.MainActivity"; } }
	
	private static AndroidJavaClass s_javaclass = null;
	private static bool  s_javaclass_loaded = false;
	/// <summary>
	/// Creates the Java class named by MainActivity on first access and returns that same instance
	/// after that. Every native call in the COMMON CODE region, and SetInGameLanguge, goes through
	/// it.
	/// </summary>
	public  static AndroidJavaClass  AJC {
		get {
			if(s_javaclass != null) return s_javaclass;
			s_javaclass_loaded = true;
			s_javaclass = new AndroidJavaClass( MainActivity );
			if(s_javaclass == null && D.L) Debug.LogError("MainActivity Java Class is null");
			return s_javaclass;
		}
	}

#region COMMON CODE============================================================================================
	
	public static string GetLanguage()
	{
		try
		{
			// AJC is read inside the try, so an exception while creating the Java class is also
			// caught here and turns into string.Empty.
			string LangType = AJC.CallStatic<string>("GetLanguage");
			if (D.L) Debug.Log("Get Native Language : "+LangType);
			return LangType;
		}
		catch(Exception e)
		{
			if (D.L) Debug.LogError("GetLanguage fail: "+e.Message);
		}
			
		// Reached only when the native call or the creation of AJC throws; the caller then gets
		// string.Empty rather than null.
		return string.Empty;
	}

	/// <summary>
	/// Same pattern as GetLanguage: one native static call, a log line when D.L is set, and
	/// string.Empty on any exception.
	/// </summary>
	public static string GetCountry()
	{
		try {
			string content = AJC.CallStatic<string>("GetCountry");
			if (D.L) Debug.Log("Get Native GetCountry : "+content);
			return content;
		}
		catch(Exception e) {
			if (D.L) Debug.LogError("GetCountry fail: "+e.Message);
		}
		
		return string.Empty;
	}
	public static string GetMercuryVersion()
	{
		try {
			string content =  AJC.CallStatic<string>("GetMercuryVersion");
			if (D.L) Debug.Log("Get Native GetMercuryVersion : "+content);
			return content;
		}
		catch(Exception e) {
			if (D.L) Debug.LogError("GetMercuryVersion fail: "+e.Message);
		}
		
		return string.Empty;
	}
		
	/// <summary>
	/// Calls the native GetAudioMode and passes its int straight through; nothing here maps or
	/// checks the range of the value.
	/// </summary>
	public static int GetDeviceAudioSetting()
	{
		try {
			int content = AJC.CallStatic<int>("GetAudioMode");
			if (D.L) Debug.Log("Get Native Audio : "+content);
			return content;
		}
		catch(Exception e) {
			if (D.L) Debug.LogError("Get Native Audio fail: "+e.Message);
		}
		
		// Returned only when the call throws, so callers should treat -1 as "no reading".
		return -1;	
	}
	
	/// <summary>
	/// Unlike the getters above, these log forwarders have no try/catch, so an exception from
	/// creating AJC or from the Java call reaches the caller.
	/// </summary>
	public static void LogInfo(string s) {
	
		if(AJC != null) AJC.CallStatic("LogInfo", s);
	}
	

	public static void LogError(string s) {
	
		if(AJC != null) AJC.CallStatic("LogError", s);
	}

#endregion <== COMMON CODE  end =================================================================================






	
	/// <summary>
	/// All three game-center helpers do nothing here: Show and SendScore return at once and ignore
	/// their arguments, and IsAvailable always returns 0.
	/// </summary>
	public static void GamecenterHelper_Show()
	{
		return;
	}
	
	public static void GamecenterHelper_SendScore(string key, int point)
	{
		return;
	}
	
	public static int GamecenterHelper_IsAvailable()
	{
		return 0;
	}
	


	static AndroidJavaObject utilityPlugin = null;
	
	private const uint DEFAULT_BACKGROUND_COLOR = 0xFF000000; // Default #ff000000
	/// <summary>
	/// These are single-bit View.SYSTEM_UI_FLAG values, so they can be OR-ed into one int and
	/// passed to setSystemUiVisibility.
	/// </summary>
	private const int VIEW_SYSTEM_UI_FLAG_VISIBLE = 0x00000000; // Default
	private const int VIEW_SYSTEM_UI_FLAG_LOW_PROFILE = 0x00000001;
	private const int VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION = 0x00000002;
	private const int VIEW_SYSTEM_UI_FLAG_FULLSCREEN = 0x00000004;
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_STABLE = 0x00000100;
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 0x00000200;
	private const int VIEW_SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 0x00000400;
	private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE = 0x00000800; // 4.4 Device only
	private const int VIEW_SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 0x00001000; // 4.4 Device only

	/// <summary>
	/// This field and flagsValue hand values to the UI thread. The public setter stores its value
	/// here before posting, and the posted callback reads the field back when it runs. The store
	/// must therefore come before runOnAndroidUiThread.
	/// </summary>
	private static int systemUiVisibilityValue;
	private static int flagsValue;
	
	private static int WINDOW_FLAG_FULLSCREEN = 0x00000400; // WindowManager.LayoutParams.FLAG_FULLSCREEN
	private static int WINDOW_FLAG_FORCE_NOT_FULLSCREEN = 0x00000800; // WindowManager.LayoutParams.FLAG_FORCE_NOT_FULLSCREEN
	private static int WINDOW_FLAG_LAYOUT_IN_SCREEN = 0x00000100; // WindowManager.LayoutParams.FLAG_LAYOUT_IN_SCREEN
	private static int WINDOW_FLAG_TRANSLUCENT_STATUS = 0x04000000; // WindowManager.LayoutParams.FLAG_TRANSLUCENT_STATUS
	private static int WINDOW_FLAG_TRANSLUCENT_NAVIGATION = 0x08000000; // WindowManager.LayoutParams.FLAG_TRANSLUCENT_NAVIGATION
	/// <summary>
	/// unchecked is needed because 0x80000000 is larger than int.MaxValue; the cast keeps the bit
	/// pattern as a negative int.
	/// </summary>
	private static int WINDOW_FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS = unchecked((int)0x80000000); // WindowManager.LayoutParams.FLAG_DRAWS_SYSTEM_BAR_BACKGROUNDS
	
	/// <summary>
	/// Built on first use from UnityPlayer.currentActivity and cached in utilityPlugin. Every
	/// wrapper below therefore shares one Java instance, bound to whichever activity was current at
	/// that first call.
	/// </summary>
	private static AndroidJavaObject UtilityPlugin
	{
		get
		{
			if (utilityPlugin == null)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				
				utilityPlugin = new AndroidJavaObject("com.galrarex.bigfishing.util.UtilityPlugin",currentActivity);
			}
			
			return utilityPlugin;
		}
	}
	//-------------------------------------------------------------------	
	// Local Language Change
	public static void SetInGameLanguge(string strlang)
	{
		// Goes through AJC rather than UtilityPlugin, and is skipped without error when AJC is
		// null.
		if(AJC != null) AJC.CallStatic("SetInGameLanguage", strlang);
	}
	//-------------------------------------------------------------------
	// Network Indicator
	public static void ShowIndicator()
	{
		UtilityPlugin.Call("ShowIndicator");
	}
	
	//-------------------------------------------------------------------
	public static void HideIndicator()
	{
		UtilityPlugin.Call("HideIndicator");
	}
	
	//-------------------------------------------------------------------
	public static void OpenURL(string url)
	{
		UtilityPlugin.Call("OpenURL", url);
	}
	
	//-------------------------------------------------------------------
	public static int SendSMS(string msg)
	{
		// Returns whatever int the Java sendSMS produces. None of the UtilityPlugin wrappers catch
		// exceptions, so a Java-side failure reaches the caller.
		return UtilityPlugin.Call<int>("sendSMS", msg);
	}
	
	//-------------------------------------------------------------------
	public static int SendEMail(string title, string msg)
	{
		return UtilityPlugin.Call<int>("sendMail", title, msg);
	}
	
	//-------------------------------------------------------------------
	public static bool CheckInstallationByBundleID(string bundleID)
	{
		// Passes the Java method's bool straight back; there is no fallback value if the call
		// throws.
		return UtilityPlugin.Call<bool>("checkInstallationByBundleID", bundleID);
	}
	
	//-------------------------------------------------------------------
	public static bool CheckInstallationByScheme(string scheme)
	{
		return UtilityPlugin.Call<bool>("checkInstallationByScheme", scheme);
	}	
	
	//---Google Android Specific
	//-------------------------------------------------------------------
	public static void UpdatePurchaseGoogle()
	{
		UtilityPlugin.Call("UpdatePurchaseGoogle");
	}

	//-------------------------------------------------------------------
	public static void HideNavigationBar()
	{
		// Hides the navigation bar by setting the full-screen window flags and then the
		// hide-navigation visibility flag.
		PluginInfo.applyUIStatesAndroid();
	}
	//-------------------------------------------------------------------
	private static void applyUIStatesAndroid()
	{
		// Only FLAG_FULLSCREEN and FLAG_LAYOUT_IN_SCREEN are set; the mask in
		// setFlagsInThread limits the change to these flags, so other window flags are kept.
		int flags = 0;
		// 0x400 | 0x100 gives 0x500, the value stored in flagsValue.
		flags |= WINDOW_FLAG_FULLSCREEN | WINDOW_FLAG_LAYOUT_IN_SCREEN;

		// Each of the two calls posts its own runnable, with the window flags first and the
		// visibility second. Runnables posted to the UI thread run in the order they were posted.
		setFlags(flags);
		setSystemUiVisibility(VIEW_SYSTEM_UI_FLAG_HIDE_NAVIGATION);
	}
	
	/// <summary>
	/// Window and view state must be changed on the Android UI thread, so the Action is wrapped in
	/// an AndroidJavaRunnable and handed to runOnUiThread. The using blocks release the local Java
	/// references as soon as the call returns, which can be before the runnable has run.
	/// </summary>
	private static void runOnAndroidUiThread(Action target)
	{
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			activity.Call("runOnUiThread", new AndroidJavaRunnable(target));
		}
	}
	
    //-------------------------------------------------------------------
    private static void setSystemUiVisibility(int value)
    {
        systemUiVisibilityValue = value;
        // Passes the method itself as the Action; it takes no arguments, which is why the value
        // travels through the static field.
        runOnAndroidUiThread(setSystemUiVisibilityInThread);
    }
    
    
    //-------------------------------------------------------------------
    private static void setSystemUiVisibilityInThread()
    {
        // Looks up the current activity again on the UI thread instead of reusing UtilityPlugin's,
        // then walks from the activity to its window and to the decor view.
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow")) 
        using (AndroidJavaObject decorView = window.Call<AndroidJavaObject>("getDecorView"))
        {
            // The field is read when this runs, not when it was posted, so it applies the value
            // stored last before the runnable executes.
            decorView.Call("setSystemUiVisibility", PluginInfo.systemUiVisibilityValue);
        }
    }	

	//-------------------------------------------------------------------
	private static void setFlags(int value)
	{
		flagsValue = value;
		// Same hand-off as setSystemUiVisibility: the value is stored first, then the callback is
		// posted.
		runOnAndroidUiThread(setFlagsInThread);
	}
	
	//-------------------------------------------------------------------
	private static void setFlagsInThread()
	{
		// Gets the window from the current activity on the UI thread, the same way
		// setSystemUiVisibilityInThread does.
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaObject window = activity.Call<AndroidJavaObject>("getWindow"))
		{
			// Passing flagsValue as the mask makes setFlags set only those flags, so any flag not
			// in flagsValue is kept rather than cleared.
			window.Call("setFlags", PluginInfo.flagsValue, PluginInfo.flagsValue);
		}
	}
	
	//-------------------------------------------------------------------	
	
	
}

//OutApp구매가격 정보
public class InappProductPriceInfo
{
	/// <summary>
	/// The product id this price entry belongs to.
	/// </summary>
	public string m_strProductID;
	/// <summary>
	/// The price in US dollars, held as a double.
	/// </summary>
	public double m_dUSD_Price;		// 주의 달러 가격을 표시하자
}
