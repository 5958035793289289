/*
 * Android implementation of IEvneRen that forwards each call to a Java controller object through
 * Unity's AndroidJavaObject interop. Initialize or InitializeEx fetches that controller from the
 * static field mHubUnityController of the class named by DRATADEXHub.MAIN_ACTIVITY_NAME and stores
 * it in hub. Every other method calls a Java method on hub and returns its int result, so one of
 * those two must run first.
 */
using UnityEngine;
using EvneRen;

public class EvneRenAndroid : EvneRen.IEvneRen
{
	/// <summary>
	/// Null until Initialize or InitializeEx runs; any other call before that throws
	/// NullReferenceException.
	/// </summary>
	private AndroidJavaObject hub;
	
	
	public EvneRenAndroid (string strMainActivity)
	{
	}
	
	public int Initialize ()
	{
		AndroidJavaClass javaRootClass;
		javaRootClass = new AndroidJavaClass (DRATADEXHub.MAIN_ACTIVITY_NAME);
		hub = javaRootClass.GetStatic<AndroidJavaObject> ("mHubUnityController");
		// Passes the app id, the game index and the test-server flag, which is false.
		return hub.Call<int> ("Initialize", DRATADEXHub.APP_ID, DRATADEXHub.GAME_INDEX, DRATADEXHub.USE_TEST_SERVER);
	}
	
	public int InitializeEx ()
	{
		AndroidJavaClass javaRootClass;
		javaRootClass = new AndroidJavaClass (DRATADEXHub.MAIN_ACTIVITY_NAME);
		hub = javaRootClass.GetStatic<AndroidJavaObject> ("mHubUnityController");
		// Unlike Initialize, passes the numeric SERVER_STATE in place of GAME_INDEX and the test
		// flag.
		return hub.Call<int> ("InitializeEx", DRATADEXHub.APP_ID, DRATADEXHub.SERVER_STATE);
	}
	
	public int Uninitialize ()
	{
		return hub.Call<int> ("Uninitizlize");
	}
	
	public int Auth (GameObject callbackObject, string callbackFunction)
	{
		// Only the GameObject's name and the method name go to Java; a null callbackObject throws
		// here before any Java call.
		return hub.Call<int> ("Auth", callbackObject.name, callbackFunction);
	}
	
	public int GuestAcquireUid (GameObject callbackObject, string callbackFunction)
	{
		return hub.Call<int> ("GuestAcquireUid", callbackObject.name, callbackFunction);
	}
	
	public int GuestBind (string guestUid, string candidateUid, GameObject callbackObject, string callbackFunction)
	{
		return hub.Call<int> ("GuestBind", guestUid, candidateUid, callbackObject.name, callbackFunction);
	}
	
	public int ShowDialog(string relativePath, GameObject callbackObject, string callbackFunction)
	{
		return hub.Call<int> ("ShowDialog", relativePath, callbackObject.name, callbackFunction);
	}
	
	public int AsyncRequest (string requestName, string param, GameObject callbackObject, string callbackFunction)
	{
		// A null param is sent to Java as an empty string.
		if(param==null)
			param = string.Empty;
		return hub.Call<int> ("AsyncRequest", requestName, param, callbackObject.name, callbackFunction);
	}
	
	public int SocialRequest (string socialService, string requestName, string param, GameObject callbackObject, string callbackFunction)
	{
		if(param==null)
			param = string.Empty;
		return hub.Call<int> ("SocialRequest", socialService, requestName, param, callbackObject.name, callbackFunction);
	}

	public int PgsLoginProc (GameObject callbackObject, string callbackFunction)
	{
		return hub.Call<int> ("PgsLoginProc", callbackObject.name, callbackFunction);
	}

	public int GetIsPGS ()
	{
		return hub.Call<int> ("GetIsPGS");
	}

	public int Logout (GameObject callbackObject, string callbackFunction)
	{
		return hub.Call<int> ("Logout", callbackObject.name, callbackFunction);
	}
	
	public int SetOption (string key, string value)
	{
		return hub.Call<int> ("SetOption", key, value);
	}
}
