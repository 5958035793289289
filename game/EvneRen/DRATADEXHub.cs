/*
 * Central configuration for the EvneRen hub: it holds the fixed app identity and server settings,
 * string constants for social services and request names, and the platform-specific IEvneRen
 * instance chosen on first access. The Android implementation reads APP_ID, GAME_INDEX,
 * USE_TEST_SERVER, SERVER_STATE and MAIN_ACTIVITY_NAME when it initializes. EvneRenDummy is a
 * do-nothing IEvneRen that answers -16 from every call.
 */
using UnityEngine;

namespace EvneRen
{
	public static class DRATADEXHub
	{
		public static string APP_ID
		{
			get{ return "com.galrarex.acefishing.normal.freefull.google.global.android.common"; }
		}
		public static string GAME_INDEX
		{
			get{ return "2414"; }
		}
		/// <summary>
		/// A mutable field, unlike the getters around it, so code can change it before InitializeEx
		/// passes it to Java; it defaults to LiveServer, which is 0.
		/// </summary>
		public static int SERVER_STATE = HiveServerState.LiveServer;
		public static bool USE_TEST_SERVER
		{
			get{ return false; }
		}
		public static string MAIN_ACTIVITY_NAME
		{
			// Name of the Java class whose static controller field the Android implementation
			// looks up.
			get{ return PluginInfo.MainActivity; }
		}
		
		/// <summary>
		/// Created on the first access to this class: the Android bridge on Android, the desktop
		/// form elsewhere. The constructor ignores its argument, so MAIN_ACTIVITY_NAME is read
		/// again when Initialize runs.
		/// </summary>
		public static IEvneRen plugin = (Application.platform == RuntimePlatform.Android) ? new EvneRenAndroid(MAIN_ACTIVITY_NAME) : new EvneRenDesktop();
	}
	
	/// <summary>
	/// Plain ints numbered 0 to 3, the values SERVER_STATE can hold; they are static fields rather
	/// than constants, so they can be reassigned.
	/// </summary>
	public static class HiveServerState
	{
		public static int LiveServer = 0;
		public static int SandboxServer = 1;
		public static int TestServer = 2;
		public static int StagingServer = 3;
	}
	
	public static class SocialService
	{
		public static string Facebook = "facebook";
		public static string GooglePlus = "googleplus";
		public static string SinaWeibo = "sinaweibo";
	}
	
	public static class SocialRequestType
	{
		public static string Share           = "social/share_app_activity";
		public static string AppMessage      = "social/send_app_message";
		public static string AppInvitation   = "social/send_app_invitation";
		public static string InvitationList  = "social/request_invitation_list";
		public static string Query           = "social/query";
		public static string BusinessModel   = "social/business_model";
		public static string InviteDialog    = "social/invite_dialog";
		public static string ReceivedInvite  = "social/received_invite";
		public static string UserProfileImage = "social/user_profile_image";
	}
	
	public class EvneRenDummy : IEvneRen
	{
		/// <summary>
		/// Every member returns -16 and touches no state, so callers get the same result whatever
		/// the arguments, including null callback objects.
		/// </summary>
		public int Initialize()
		{
			return -16;
		}
		public int InitializeEx()
		{
			return -16;
		}
		public int Uninitialize()
		{
			return -16;
		}
		public int Auth(GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int Logout(GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int GuestAcquireUid(GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int GuestBind(string guestUid, string candidateUid, GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int ShowDialog(string relativePath, GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int AsyncRequest(string requestName, string param, GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int SocialRequest(string socialService, string requestName, string param, GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		
		public int PgsLoginProc(GameObject callbackObject, string callbackFunction)
		{
			return -16;
		}
		public int GetIsPGS()
		{
			return -16;
		}
		public int SetOption(string key, string value)
		{
			return -16;
		}
	}
}
