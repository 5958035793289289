/*
 * Persistent Unity component that connects the game to the Chartboost ad SDK. It survives scene
 * loads and keeps a single instance through the static s_Gameobj. While enabled, it subscribes one
 * handler to each Chartboost event. Every handler formats a status text into the shared static
 * m_strMsg and writes it to the Unity log only when D.L is true, and the shouldDisplay handlers
 * also answer true. Show fetches an InPlay ad and Click forwards a click to the most recently
 * fetched one, so Show must run first; the static ShowChartboost and getVersion need no instance.
 */
using UnityEngine;

public class DRATADEXChartboostPlugin2 : MonoBehaviour
{
    /// <summary>
    /// Replaced on every Show call, with null when no ad is returned; only Click reads it.
    /// </summary>
    private CBInPlay inPlayAd;
    private static string m_strVer = "v5.0.3"; 
    /// <summary>
    /// Holds the latest event or status text; every handler, Show and ShowChartboost overwrite it,
    /// so only the most recent event is kept.
    /// </summary>
    private static string m_strMsg = "none";
    /// <summary>
    /// Set to the first instance that reaches Start; later instances find it non-null and destroy
    /// themselves.
    /// </summary>
    private static GameObject s_Gameobj;
    
    void Awake()
    {
        // Keeps this object alive across scene changes; Start then removes any extra copy that a
        // reloaded scene creates.
        DontDestroyOnLoad (gameObject);
    }
    
    // Use this for initialization
    void Start() //http://answers.unity3d.com/questions/432921/how-can-i-destroy-a-dontdestroyonload-while-it-is.html
    	{
        // Duplicates are destroyed only here, after Awake and OnEnable have already run for them,
        // so they briefly subscribe to the Chartboost events; destroying the object disables the
        // component, and OnDisable then removes those subscriptions.
        if ( s_Gameobj != null ){
            Destroy (gameObject);
        }else{
	        s_Gameobj = gameObject;
        }
    }
    
    // Update is called once per frame
    void Update()
    {

    }

    public void Click()
    {
        // Does nothing until Show has returned an ad; after a Show that got null, the field is
        // null again, so a click never reaches an earlier ad.
        if( inPlayAd != null ) inPlayAd.click();
    }

    public void Show()
    {
    	// Asks the SDK for an InPlay ad at the default location on every call rather than reusing
    	// the previous one.
    	inPlayAd = Chartboost.getInPlay( CBLocation.Default );
        if( inPlayAd != null ) inPlayAd.show();
        else{ m_strMsg = "inPlayAd == null";
        }
    }
    
	void OnGUI()
    {
    } 

    void OnEnable()
    {
        // listen for any/all delegate messages
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;

        Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
        Chartboost.didClickMoreApps += didClickMoreApps;
        Chartboost.didCacheMoreApps += didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didFailToRecordClick += didFailToRecordClick;

        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;

        Chartboost.didCacheInPlay += didCacheInPlay;
        Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
        Chartboost.willDisplayVideo += willDisplayVideo;

        Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
    }


    void OnDisable()
    {
        // Mirrors OnEnable line for line, so a disable followed by a re-enable leaves each handler
        // registered exactly once.
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial -= didDismissInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didClickInterstitial -= didClickInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;

        Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
        Chartboost.didDismissMoreApps -= didDismissMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
        Chartboost.didClickMoreApps -= didClickMoreApps;
        Chartboost.didCacheMoreApps -= didCacheMoreApps;
        Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
        Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
        Chartboost.didFailToRecordClick -= didFailToRecordClick;

        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
        Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;

        Chartboost.didCacheInPlay -= didCacheInPlay;
        Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
        Chartboost.willDisplayVideo -= willDisplayVideo;

        Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
    }


    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        m_strMsg =  string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location);
        // Logging is gated by D.L, but m_strMsg is updated whether or not it is true.
        if (D.L) Debug.Log(m_strMsg);
    }


    void didDismissInterstitial(CBLocation location)
    {
        m_strMsg = "didDismissInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCloseInterstitial(CBLocation location)
    {
        m_strMsg = "didCloseInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didClickInterstitial(CBLocation location)
    {
        m_strMsg = "didClickInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCacheInterstitial(CBLocation location)
    {
        m_strMsg = "didCacheInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    bool shouldDisplayInterstitial(CBLocation location)
    {
        m_strMsg = "shouldDisplayInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
        // Always answers true, so this component never vetoes an interstitial.
        return true;
    }


    void didDisplayInterstitial(CBLocation location)
    {
        m_strMsg = "didDisplayInterstitial: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    // MoreApps

    void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
    {
        m_strMsg = string.Format("didFailToLoadMoreApps: {0} at location {1}", error, location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didDismissMoreApps(CBLocation location)
    {
        m_strMsg = string.Format("didDismissMoreApps at location {0}", location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCloseMoreApps(CBLocation location)
    {
        m_strMsg = string.Format("didCloseMoreApps at location {0}", location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didClickMoreApps(CBLocation location)
    {
        m_strMsg = string.Format("didClickMoreApps at location {0}", location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCacheMoreApps(CBLocation location)
    {
        m_strMsg = string.Format("didCacheMoreApps at location {0}", location);
        if (D.L) Debug.Log(m_strMsg);
    }


    bool shouldDisplayMoreApps(CBLocation location)
    {
        m_strMsg = string.Format("shouldDisplayMoreApps at location {0}", location);
        if (D.L) Debug.Log(m_strMsg);
        // Always answers true, so this component never vetoes a MoreApps display.
        return true;
    }


    void didDisplayMoreApps(CBLocation location)
    {
        m_strMsg = "didDisplayMoreApps: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    // CBClickError

    void didFailToRecordClick(CBLocation location, CBImpressionError error)
    {
        m_strMsg = string.Format("didFailToRecordClick: {0} at location: {1}", error, location);
        if (D.L) Debug.Log(m_strMsg);
    }


    // RewardedVideo

    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        m_strMsg = string.Format("didFailToLoadRewardedVideo: {0} at location: {1}", error, location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didDismissRewardedVideo(CBLocation location)
    {
        m_strMsg = "didDismissRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCloseRewardedVideo(CBLocation location)
    {
        m_strMsg = "didCloseRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didClickRewardedVideo(CBLocation location)
    {
        m_strMsg = "didClickRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    void didCacheRewardedVideo(CBLocation location)
    {
        m_strMsg = "didCacheRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    bool shouldDisplayRewardedVideo(CBLocation location)
    {
        m_strMsg = "shouldDisplayRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
        // Always answers true, so this component never vetoes a rewarded video.
        return true;
    }


    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        // The reward amount is only written into the message and the log; nothing in this
        // component grants it.
        m_strMsg = string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location);
        if (D.L) Debug.Log(m_strMsg);
    }


    void didDisplayRewardedVideo(CBLocation location)
    {
        m_strMsg = "didDisplayRewardedVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }


    // InPlay

    void didCacheInPlay(CBLocation location)
    {
        // Reports the InPlay cache result; Show does not wait for it and uses whatever getInPlay
        // returns at that moment.
        m_strMsg = "didCacheInPlay called: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }

    void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
    {
        m_strMsg = string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location);
        if (D.L) Debug.Log(m_strMsg);
    }

    // Close/Load Video

    void didPauseClickForConfirmation()
    {
        // Takes no location, unlike the other handlers, so the message is a fixed string.
        m_strMsg = "didPauseClickForConfirmation called";
        if (D.L) Debug.Log(m_strMsg);
    }

    void willDisplayVideo(CBLocation location)
    {
        m_strMsg = "willDisplayVideo: " + location;
        if (D.L) Debug.Log(m_strMsg);
    }

    public static string getVersion()
    {
        // Returns the fixed text in m_strVer; nothing in this component changes it.
        return m_strVer;
    }
    
    public static void ShowChartboost()
    {
        // Static, so callers need no instance; it shows an interstitial at the default location
        // without checking that one was cached, and the outcome reaches the interstitial handlers
        // above only while an instance is enabled.
        Chartboost.showInterstitial( CBLocation.Default );
        m_strMsg = "pluginmgr : show chartboost";
        if (D.L) Debug.Log(m_strMsg);
    }
}
