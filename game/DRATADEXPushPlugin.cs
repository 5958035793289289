/*
 * Wraps an Android Java push-notification object through Unity's Java bridge. createPlugin reads
 * the current Unity activity and passes it to the library's static getInstance. Every other method
 * forwards its arguments to the Java method of the same name on that instance, so createPlugin
 * must run before any of them. registerUnityCallbackHandler stores a C# callback and gives Java
 * this GameObject's name. The two setOnReceived methods parse tab-separated strings and pass two
 * ints on to that stored callback.
 */
using System;
using UnityEngine;

public class DRATADEXPushPlugin : MonoBehaviour
{
	public const int GCMPush = 1;
	public const int LocalPush = 2;

	public const int DEFAULT_FALSE = 0;
	public const int DEFAULT_TRUE = 1;

	public const int USER_FALSE = 2;
	public const int USER_TRUE = 3;

	public const int Push_FALSE = 0;
	public const int Push_TRUE = 1;

	/// <summary>
	/// Set only by registerUnityCallbackHandler. Both setOnReceived methods dereference it, so they
	/// throw NullReferenceException if they run before registration.
	/// </summary>
	DRATADEXPushCallback pushCB = null;

	/// <summary>
	/// Both stay null until createPlugin runs. No forwarding method checks pushLibrary before using
	/// it.
	/// </summary>
	AndroidJavaObject currentActivity = null;
	AndroidJavaObject pushLibrary = null;

	public void createPlugin()
	{
		// The library's getInstance takes the activity as its only argument, so it is read from
		// UnityPlayer's static currentActivity first.
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		
		AndroidJavaClass pushLibraryClass = new AndroidJavaClass("com.com2us.module.push.Push");
		pushLibrary = pushLibraryClass.CallStatic<AndroidJavaObject>("getInstance", new object[] { currentActivity });
	}

	public void start()
	{
		pushLibrary.Call("start");
	}

	public void setUseThirdPartyPush(bool isUseThirdPartyPush)
	{
		pushLibrary.Call("setUseThirdPartyPush", new object[] { isUseThirdPartyPush });
	}

	public bool setExtendsSenderIDs(params String[] senderIDs)
	{
		// Null or empty input returns false without calling Java. Otherwise the array is wrapped
		// as one element, because a bare string[] would convert to object[] and be spread into
		// separate arguments.
		if (senderIDs != null && senderIDs.Length > 0)
		{
			object[] args = new object[] { senderIDs };
			return pushLibrary.Call<bool>("setExtendsSenderIDs", args);
		}
		return false;
	}

	public void setUseTestServer(bool useTestServer)
	{
		pushLibrary.Call("setUseTestServer", new object[] { useTestServer });
	}

	public String getVersion()
	{
		return pushLibrary.Call<String>("getVersion");
	}

	public void setPush(int push)
	{
		pushLibrary.Call("setPush", new object[] { push });
	}

	public void setSound(int sound)
	{
		pushLibrary.Call("setSound", new object[] { sound });
	}

	public void setVib(int vib)
	{
		pushLibrary.Call("setVib", new object[] { vib });
	}

	public int getPush()
	{
		return pushLibrary.Call<int>("getPush");
	}

	public int getSound()
	{
		return pushLibrary.Call<int>("getSound");
	}

	public int getVib()
	{
		return pushLibrary.Call<int>("getVib");
	}

	public void setAgree(int notice, int night)
	{
		pushLibrary.Call("setAgree", new object[] { notice, night });
	}

	public int getAgreeNotice()
	{
		return pushLibrary.Call<int>("getAgreeNotice");
	}

	public int getAgreeNight()
	{
		return pushLibrary.Call<int>("getAgreeNight");
	}

	/// <summary>
	/// Each registerLocalpush overload packs its arguments in declared order. The argument count
	/// and types, including after as a long, decide which Java method the bridge looks for.
	/// </summary>
	public void registerLocalpush(int pushID, String title, String msg, String ticker, String type, String icon, String sound, String active, long after)
	{
		pushLibrary.Call("registerLocalpush", new object[] { pushID, title, msg, ticker, type, icon, sound, active, after });
	}
	
	public void registerLocalpush(int pushID, String title, String msg, String ticker, String type, String icon, String sound, String active, long after, String broadcastAction)
	{
		pushLibrary.Call("registerLocalpush", new object[] { pushID, title, msg, ticker, type, icon, sound, active, after, broadcastAction });
	}
	
	public void registerLocalpush(int pushID, String title, String msg, String bigmsg, String ticker, String type, String icon, String sound, String active, long after, String broadcastAction)
	{
		pushLibrary.Call("registerLocalpush", new object[] { pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction });
	}
	
	public void registerLocalpush(int pushID, String title, String msg, String bigmsg, String ticker, String type, String icon, String sound, String active, long after, String broadcastAction, int buckettype, int bucketsize)
	{
		pushLibrary.Call("registerLocalpush", new object[] { pushID, title, msg, bigmsg, ticker, type, icon, sound, active, after, broadcastAction, buckettype, bucketsize });
	}

	/// <summary>
	/// This overload passes the whole push description as one JSON string instead of separate
	/// fields.
	/// </summary>
	public void registerLocalpush(String jsonPushData)
	{
		pushLibrary.Call("registerLocalpush", new object[] { jsonPushData });
	}

	public void unRegisterLocalpush(int pushID)
	{
		pushLibrary.Call("unRegisterLocalpush", new object[] { pushID });
	}

	public void unRegisterAllLocalpush()
	{
		pushLibrary.Call("unRegisterAllLocalpush");
	}

	/// <summary>
	/// Only the GameObject's name is passed to Java; the C# callback object is kept here in pushCB.
	/// </summary>
	public void registerUnityCallbackHandler(DRATADEXPushCallback pushCallback)
	{
		pushCB = pushCallback;
		pushLibrary.Call("registerUnityCallbackHandler", new object[] { this.gameObject.name });
	}

	public void unRegisterUnityCallbackHandler()
	{
		// pushCB is left set after unregistering on the Java side.
		pushLibrary.Call("unRegisterUnityCallbackHandler");
	}

	public void setOperationLocalPushOnRunning(bool b)
	{
		pushLibrary.Call("setOperationLocalPushOnRunning", new object[] { b });
	}

	public void setOperationGCMPushOnRunning(bool b)
	{
		pushLibrary.Call("setOperationGCMPushOnRunning", new object[] { b });
	}

	public bool getOperationLocalPushOnRunning()
	{
		return pushLibrary.Call<bool>("getOperationLocalPushOnRunning");
	}

	public bool getOperationGCMPushOnRunning()
	{
		return pushLibrary.Call<bool>("getOperationGCMPushOnRunning");
	}

	public void setLogged(bool b)
	{
		pushLibrary.Call("setLogged", new object[] { b });
	}

	public void setAppIdForIdentity(String _appid)
	{
		pushLibrary.Call("setAppIdForIdentity", new object[] { _appid }); 
	}

	public void destroy()
	{
		pushLibrary.Call("destroy");
	}

	public void setOnReceivedGCMPush(string pushGCMCallbackMsg)
	{
		// Expects at least two tab-separated integers: "3\t1" gives context 3 and pushType 1.
		// Further fields are ignored, fewer throw IndexOutOfRangeException, and non-numeric fields
		// throw FormatException.
		string[] pushInfo = pushGCMCallbackMsg.Split('\t');
		int context = int.Parse(pushInfo[0]);
		int pushType = int.Parse(pushInfo[1]);

		pushCB.onReceivedGCMPush(context, pushType);
	}
	
	public void setOnReceivedLocalPush(string pushLocalCallbackMsg)
	{
		// Uses the same tab-separated format and failure cases as setOnReceivedGCMPush, but calls
		// onReceivedLocalPush.
		string[] pushInfo = pushLocalCallbackMsg.Split('\t');
		int context = int.Parse(pushInfo[0]);
		int pushType = int.Parse(pushInfo[1]);
		
		pushCB.onReceivedLocalPush(context, pushType);
	}

	public String getRegistrationId()
	{
		return pushLibrary.Call<String>("getRegistrationId");
	}

	public void setOperationOnRunning(bool b)
	{
		pushLibrary.Call("setOperationOnRunning", new object[] { b });
	}
}
