/*
 * Declares an interface of int-returning calls for auth, guest binding, dialogs, requests and
 * options, plus the integer codes in ErrorCode. Several calls take a Unity GameObject and a
 * method-name string rather than a delegate.
 */
using UnityEngine;

namespace EvneRen
{
	public interface IEvneRen
	{
		int Initialize();

		int InitializeEx();

		int Uninitialize();

		int Auth(GameObject callbackObject, string callbackFunction);

		int Logout(GameObject callbackObject, string callbackFunction);

		int GuestAcquireUid(GameObject callbackObject, string callbackFunction);

		int GuestBind(string guestUid, string candidateUid, GameObject callbackObject, string callbackFunction);

		int ShowDialog(string relativePath, GameObject callbackObject, string callbackFunction);

		int AsyncRequest(string requestName, string param, GameObject callbackObject, string callbackFunction);

		int SocialRequest(string socialService, string requestName, string param, GameObject callbackObject, string callbackFunction);

		int PgsLoginProc(GameObject callbackObject, string callbackFunction);

		int GetIsPGS();

		int SetOption(string key, string value);
	}
	/// <summary>
	/// Holds integer codes. SUCCESS is 0, the listed negative codes run from -8 down to -101, and
	/// the positive codes are grouped by hundreds from 1100 to 2004.
	/// </summary>
	public static class ErrorCode
	{
		public const int SUCCESS = 0;

		public const int INUSE = -8;

		public const int INVALID = -9;

		public const int NOTSUP = -16;

		public const int NOMEMORY = -17;

		public const int NOTEXIST = -28;

		public const int FBNOTOPEN = -100;

		public const int SOCIAL_NOTSUP = -101;

		public const int UNKNOWN = 1100;

		public const int NOT_CONNECT_DB = 1101;

		public const int INVALID_URL = 1200;

		public const int INVALID_JSON = 1201;

		public const int AUTH_FAIL = 1300;

		public const int DEVICE_DENIED = 1400;

		public const int USER_DENIED = 1401;

		public const int GUEST_API_DENIED = 1402;

		public const int GATEWAY_TIMEOUT = 1500;

		public const int GATEWAY_BAD_RESPONSE = 1501;

		public const int SYSTEM_ERROR = 2000;

		public const int DIALOG_CLOSE = 2001;

		public const int SOCIAL_AUTH_FAIL = 2002;

		public const int SOCIAL_ACTION_FAIL = 2003;

		public const int SOCIAL_USER_CANCELLED = 2004;

		/// <summary>
		/// SOCIAL_PGS_TRUE is 1 and SOCIAL_PGS_FALSE is 0, the same value as SUCCESS, so a returned
		/// 0 can only be read through its context.
		/// </summary>
		public const int SOCIAL_PGS_TRUE = 1;

		public const int SOCIAL_PGS_FALSE = 0;
	}
}
