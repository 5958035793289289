/*
 * Wraps the EvneRen.DRATADEXHub plugin in one persistent Unity component that handles the device
 * check, account and guest login, guest binding, friends lists, user lookups, invitations, logout,
 * and Facebook profile and share calls. Most public Request or Show methods store the caller's
 * delegate in a field, then start an asynchronous plugin call that names this GameObject and a
 * callback method as a string. That callback parses the JSON reply, updates the login fields,
 * answers the stored delegate and then resets it. Login ids and the session key live in instance
 * fields that Clear resets, while fetched user profiles go into a static cache that Clear leaves
 * alone. Each kind of request has a single delegate slot, so a second request of the same kind
 * started before the first one answers replaces the first caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Hub2Manager : MonoBehaviour {
	/// <summary>
	/// Counts Facebook-related plugin operations in flight. FacebookWorkingBegin raises it at once,
	/// FacebookWorkingEnd lowers it about 0.3 seconds later, and IsFacebookWorking reports whether
	/// it is above zero.
	/// </summary>
	private int FacebookWorkingCount = 0;
	
	/// <summary>
	/// UNKNOWN after Clear or a failed device check. DeviceRegisterdCallback sets GUEST or BINDED
	/// from the server's is_registered flag. GUEST also makes the users requests add guest_uid and
	/// did to their body.
	/// </summary>
	public enum LoginState {
		UNKNOWN,
		GUEST,
		BINDED,
	}
	
	[HideInInspector]public LoginState state = LoginState.UNKNOWN;
	[HideInInspector]public string id;
	[HideInInspector]public string fb_id;
	/// <summary>
	/// Hub user number read from user/me; it stays 0 until a login succeeds.
	/// </summary>
	[HideInInspector]public long uid = 0;
	[HideInInspector]public string did;
	[HideInInspector]public string email;
	/// <summary>
	/// Held only in memory; PrintCurrentInformation masks it when it is set.
	/// </summary>
	[HideInInspector]public string sessionkey;
	/// <summary>
	/// Set by GuestCallback and mirrored in PlayerPrefs under the key "guestuid". IsGuest is only a
	/// non-empty test on this field.
	/// </summary>
	[HideInInspector]public string guestuid;
	[HideInInspector]public string picture;
	[HideInInspector]public string country;
	[HideInInspector]public string auth_by;
	/// <summary>
	/// Filled by the Facebook profile reply or, while still empty, by the addressee of a received
	/// invitation. An empty FacebookScreenName makes the share flow fetch the profile before it
	/// builds the post text.
	/// </summary>
	[HideInInspector]public string FacebookAppScopedID = string.Empty;
	[HideInInspector]public string FacebookScreenName = string.Empty;
	/// <summary>
	/// Hub uids queued by Reserve_userinfo for the next batched users request. Only the keys
	/// matter; the int value is a marker, and a repeated uid collapses into one key.
	/// </summary>
	private Dictionary<long, int> m_dicReervedUserInfo = new Dictionary<long, int>();
	/// <summary>
	/// Hub uids sent in the batch that is in flight. While this is non-empty
	/// Update_Reserve_userinfo starts no new batch, and Update_Reserve_userinfo_Callback empties
	/// it.
	/// </summary>
	private Dictionary<long, int> m_dicWorkingUserInfo = new Dictionary<long, int>();
	
	public delegate void Delegate_Response_user(UserLoginReturn ret);	
	public delegate void Response_guest(GuestLoginReturn ret);
	public delegate void Response_DialogClose();
	
	public bool m_bLoginFail = false;
	
	
	/// <summary>
	/// Each callback calls its stored delegate once and then replaces it with a no-op or null, so
	/// each caller is answered once per request.
	/// </summary>
	private Delegate_Response_user m_func_user;
	private Response_guest m_func_guest;
	private Response_DialogClose m_func_dialog_close;
	private PopupDelegateReturnBool m_func_edit_facebook_dialog;
	
	public delegate void DelegateDeviceRegistered(DeviceRegisteredReturn ret);
	private DelegateDeviceRegistered m_func_device_registered;
	
	/////////////////
	
	private Response_GTP m_func_gtp;
	/// <summary>
	/// Hub uid returned by GuestAcquireUid. Request_GTP resets it to 0, and both the overwrite
	/// retry and the final GuestBind read it.
	/// </summary>
	private long m_candidate_hub_uid;
	public delegate void Response_GTP(bool success);
	
	/////////////////
	
	private Response_Friends m_func_friends;
	private Response_FriendsGame m_func_friendsgame;
	private Response_FriendsOther m_func_friendsother;
	private DelegateFriendRequest m_funcFriendRequest;
	private long m_nFriendRequestHubUID;
	private bool m_bForcedAccept;
	private static long[] arr_friend_uid = new long[] {
	};
	private PopupDelegateReturnBool m_funcFriendRejectRequest;
	private long m_nFriendRejectRequestHubUID;
	
	public delegate void Response_Friends(bool success, List<Hub2Friend> list);
	public delegate void Response_FriendsGame(bool success, List<Hub2Friend> list);
	public delegate void Response_FriendsOther(bool success, List<Hub2Friend> list);
	public delegate void DelegateFriendRequest(bool success, bool add_friend);
	
	/////////////////
	
	private PopupDelegateReturnBool m_funcFacebookShare = delegate(bool success) { return; };
	/// <summary>
	/// Image URL and post description of the latest share; both share result logs append it.
	/// </summary>
	private string m_facebook_share_upload_log = string.Empty;
	private FacebookShareDesc m_descFacebookShare = null;
	/// <summary>
	/// Set to 2 together with the serialized post each time a share is posted.
	/// </summary>
	private int m_retry_share_app_activity_count = 0;
	private string m_retry_share_app_activity_req = string.Empty;
	
	/// <summary>
	/// Describes a caught fish for a share post. fish_type picks the localization key pair and
	/// is_new picks its First variant. The screen name, map_id, fish_id and fish_len fill the
	/// format arguments in that order.
	/// </summary>
	public class FacebookShareDesc {
		public enum FishType {
			Normal,
			Boss,
			Hidden,
			Wild,
			Secret,
		}
		
		public FishType fish_type;
		public string fish_id = string.Empty;
		public string map_id = string.Empty;
		public string fish_len = string.Empty;
		public bool is_new = false;
	}
	
	/////////////////
	
	public DelegateInvitationCalback m_delInvitationHubCallback;
	public DelegateInvitationCalback m_delInvitationFBCallback;
	
	/// <summary>
	/// Busy marker shared by Request_users_After and Update_Reserve_userinfo. It is non-null while
	/// a users request is outstanding and holds the uids whose answer is expected. Each side waits
	/// until it is null before starting, and their callbacks set it back to null.
	/// </summary>
	private List<long> m_listUsersReq = null;
	/// <summary>
	/// No-op default so the users callbacks can call it without a null check.
	/// </summary>
	private DelegateUsers m_delegateUsers = delegate(bool success, Dictionary<long, Hub2UserInfo> users) { return; };
	
	public delegate void DelegateInvitationCalback(bool isSuccess);
	private DelegateFacebookInviteDialog m_func_facebook_invite_dialog;
	public delegate void DelegateFacebookInviteDialog(int count);
	public delegate void DelegateUsers(bool success, Dictionary<long, Hub2UserInfo> users);
	
	private PopupDelegateReturnBool m_func_facebook_profile;
	
	////////// ////////// //////////
	
	private DelegateFacebookReceivedInvitation m_func_facebook_received_invitation;
	public delegate void DelegateFacebookReceivedInvitation(bool success, bool cacnel, List<FriendFacebookReceivedInvite> list);
	
	////////// ////////// //////////
	
	public static Hub2Manager Instance {
		// Created on first access. A new GameObject on the hide layer gets this component, Init
		// resets the fields and initializes the plugin, and DontDestroyOnLoad keeps the object
		// across scene loads, so callbacks addressed to it by name still find it.
		get {
			if (s_instance == null) {
				s_instance = new GameObject("@Hub2Manager") { layer = UnityLayer.Hide }.AddComponent<Hub2Manager>();
				s_instance.Init();
				GameObject.DontDestroyOnLoad(s_instance);
			}
			return s_instance;
		}
	}
	
	/// <summary>
	/// Lets code test for the manager without creating it as a side effect.
	/// </summary>
	public static bool ExistsInstance {
		get { return s_instance != null; }
	}
	static private Hub2Manager s_instance = null;
	
	/// <summary>
	/// Clear sets guestuid to empty, so this is false after logout until GuestCallback succeeds
	/// again.
	/// </summary>
	public bool IsGuest {
		get {
			return (guestuid.Length > 0);
		}
	}
	
	/// <summary>
	/// fb_id comes from user/me and from the edit-Facebook flow; an empty or null value means no
	/// linked Facebook account.
	/// </summary>
	public bool IsFacebookAuth {
		get {
			return (fb_id != null) && (fb_id.Length > 0);
		}
	}
	
	public bool IsFacebookWorking {
		get {
			return (FacebookWorkingCount > 0);
		}
	}
	
	public void Test()
	{
	}
	
	public void CacheClearAfterLogin() {
		
	}
	
	
	/// <summary>
	/// Returns the login and profile fields to their empty defaults and zeros the Facebook
	/// in-flight count. The static user cache and the stored delegates are left as they are.
	/// EquipInfo.ResetForLogout also resets equipment data as part of logout.
	/// </summary>
	private void Clear()
	{
		this.state = LoginState.UNKNOWN;
		this.id = string.Empty;
		this.fb_id = string.Empty;
		this.uid = 0;
		this.did = string.Empty;
		this.sessionkey = string.Empty;
		this.guestuid = string.Empty;
		this.picture = string.Empty;
		this.country = string.Empty;
		this.auth_by = string.Empty;
		this.email = string.Empty;
		this.FacebookAppScopedID = string.Empty;
		this.FacebookScreenName = string.Empty;
		this.FacebookWorkingCount = 0;
		
		EquipInfo.ResetForLogout();
	}
	
	/// <summary>
	/// Builds a multi-line dump and writes it only when D.L is set. The session key appears only as
	/// asterisks, or as nothing when it is empty.
	/// </summary>
	public void PrintCurrentInformation(string title)
	{
		string strLog = "== "+title+" ===\n";
		strLog += "state    : " + state + "\n";
		strLog += "guestuid : " + guestuid + "\n";
		strLog += "uid      : " + uid + "\n";
		strLog += "id       : " + id + "\n";
		strLog += "did      : " + did + "\n";
		strLog += "session  : " + (string.IsNullOrEmpty(sessionkey) ? string.Empty : "******") + "\n";
		strLog += "picture  : " + picture + "\n";
		strLog += "country  : " + country + "\n";
		
		if (D.L) Debug.Log(strLog);
	}
	
	/// <summary>
	/// Runs once, from the Instance getter. The fields are cleared before the plugin is
	/// initialized.
	/// </summary>
	private void Init()
	{
		Clear();
		
		EvneRen.DRATADEXHub.plugin.Initialize();
	}
	
	/// <summary>
	/// Derives a numeric id by summing each character code of SystemInfo.deviceUniqueIdentifier
	/// times its position, counting from 0. For "AB" that is 65*0 + 66*1 = 66, returned as "66".
	/// Two different identifiers can produce the same sum.
	/// </summary>
	public static string EditorDID {
		get {
			string uid = SystemInfo.deviceUniqueIdentifier;
			int x = 0;
			long y = 0;
			foreach (char c in uid) {
			    y += c * x++;
			}
			return y.ToString();
		}
	}
	
	public static string EditorID {
		get {
			return SystemInfo.deviceName;
		}
	}
	
	/// <summary>
	/// Converts the device name into a hub uid through UnityUtil.MakeHubUID.
	/// </summary>
	public static long EditorUID {
		get {
			return UnityUtil.MakeHubUID(EditorID);
		}
	}
	
	public static string EditorEmail {
		get {
			return EditorUID.ToString() + "@editor.com";
		}
	}
	
	/// <summary>
	/// Called when the edit-Facebook dialog, the share upload, the invite dialog, the profile
	/// request and the received-invitation request start. Each of these should reach
	/// FacebookWorkingEnd in its callback.
	/// </summary>
	private void FacebookWorkingBegin() {
		++FacebookWorkingCount;
	}
	
	private void FacebookWorkingEnd(string log) {
		StartCoroutine(FacebookWorkingEndAfter(log));
	}
	
	/// <summary>
	/// Ticks a 0.3 second TimeHolder once per frame before decrementing, so IsFacebookWorking stays
	/// true briefly after a reply. If Clear zeroed the count in the meantime, this logs and leaves
	/// the count at zero.
	/// </summary>
	private IEnumerator FacebookWorkingEndAfter(string log)
	{
		TimeHolder timer = new TimeHolder(0.3f);
		do
		{
			timer.Update();
			yield return null;
		}
		while(timer.IsLive);
		
		if (FacebookWorkingCount <= 0)
		{
			if (D.L) Debug.LogError("FacebookWorkingEndAfter: count fail, log="+log);
			
			yield break;
		}
		--FacebookWorkingCount;
	}
	
	////////// ////////// //////////
	
	private static void ConsoleWrite(string format, params string[] args) {
		PluginManager.Console(format, args);
	}
	
	////////// ////////// //////////
	
	public void Request_device_registered(DelegateDeviceRegistered func) {
		Clear();
		
		this.m_func_device_registered = func;
		
		var iret = EvneRen.DRATADEXHub.plugin.AsyncRequest("device/registered", null, base.gameObject, "DeviceRegisterdCallback");
		if (D.L) Debug.Log("Request_device_registered: ret="+iret);
	}
	
	/// <summary>
	/// With error_code 0, is_registered true sets BINDED and false sets GUEST, and both report
	/// Success.
	/// </summary>
	public void DeviceRegisterdCallback(string strJSON) {
		if (D.L) ConsoleWrite("DeviceRegisterdCallback: " + strJSON);
		
		JSONObject jsonObject = new JSONObject(strJSON);
		JSONObject field_error_code = jsonObject["error_code"];
		if (field_error_code != null && field_error_code.safeInt == 0) {			
			if (jsonObject.GetField("is_registered").b) {
				this.state = LoginState.BINDED;
				this.m_func_device_registered(DeviceRegisteredReturn.Success);
				this.m_func_device_registered = null;
			} else {
				this.state = LoginState.GUEST;
				this.m_func_device_registered(DeviceRegisteredReturn.Success);
				this.m_func_device_registered = null;
			}
		} else {
			// Any other code resets state to UNKNOWN. Codes 1400 and 1401 become DeviceBlock, 1402
			// becomes ApiDenied, and anything else becomes UnknownError.
			DeviceRegisteredReturn ret = DeviceRegisteredReturn.UnknownError;
			
			int error_code = field_error_code.safeInt;
			if (error_code == 1400 || error_code == 1401) {
				ret = DeviceRegisteredReturn.DeviceBlock;
			} else if (error_code == 1402) {
				ret = DeviceRegisteredReturn.ApiDenied;
			} else {
				if (D.L) Debug.LogError("DeviceRegisterdCallback: unknown error, error="+error_code);
			}
			
			this.state = LoginState.UNKNOWN;
			this.m_func_device_registered(ret);
			this.m_func_device_registered = null;
		}
	}
	
	////////// ////////// //////////
	
	public void Request_user(Delegate_Response_user func) {
		UIManager.SafeLockInput();
		this.m_func_user = func;
		
		var ret = EvneRen.DRATADEXHub.plugin.Auth(base.gameObject, "AuthCallback" );
		
		if (D.L) Debug.Log("DRATADEXHub.plugin.Auth, ret="+ret);
	}
	
	private void AuthCallback(string strJSON) {
		if (D.L) ConsoleWrite("AuthCallback: "+strJSON);
		
		JSONObject jsonObject = new JSONObject(strJSON);
		JSONObject field_error_code = jsonObject["error_code"];
			
		// On success the device id, session key and auth source are stored, then user/me is
		// requested. Input stays locked until that reply arrives.
		if (field_error_code != null && field_error_code.safeInt == 0) {
			this.did = jsonObject["did"].safeStr;
			this.sessionkey = jsonObject["sessionkey"].safeStr;
			this.auth_by = jsonObject["auth_by"].safeStr;
			
			EvneRen.DRATADEXHub.plugin.AsyncRequest("user/me", string.Empty, base.gameObject, "UserMeCallback" );
		} else if (field_error_code != null && field_error_code.safeInt == 2001) { // auth cancel
			UIManager.SafeUnlockInput();
			
			this.did = string.Empty;
			this.sessionkey = string.Empty;
			
			this.m_func_user( UserLoginReturn.Cancel );
			this.m_func_user = delegate(UserLoginReturn ret) { return; };
		} else {
			// Any other code clears all login state and reports UnknownError.
			UIManager.SafeUnlockInput();
			
			this.Clear();
			
			this.m_func_user( UserLoginReturn.UnknownError );
			this.m_func_user = delegate(UserLoginReturn ret) { return; };
		}
	}
	
	/// <summary>
	/// Second step of Request_user. It fills the profile fields, answers the caller, and caches the
	/// user's own entry.
	/// </summary>
	private void UserMeCallback( string strJSON ) {
		if (D.L) ConsoleWrite("UserMeCallback: "+strJSON);

		UIManager.SafeUnlockInput();
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		
		if (field_error_code != null && field_error_code.safeInt == 0) { // postlogin
			if (D.L) Debug.Log("UserMeCallback : success");
			
			this.uid = json["uid"].safeLong;
			this.id = json["id"].safeStr;
			// The display name is stored in the GameObject's name and falls back to the hub id
			// when empty. The cache entry below reads it back through this.name.
			base.name = json["name"].safeStr;
			this.fb_id = json["fbid"].safeStr;
			this.picture = json["picture"].safeStr;
			this.country = json["country"].safeStr;
			this.email = json["email"].safeStr;
			if (base.name == string.Empty)
				base.name = id;
			
			// The caller is answered before the user's own entry goes into Hub2UserList, so a
			// lookup of the own uid inside that handler still misses.
			this.m_func_user(UserLoginReturn.Success);
			this.m_func_user = delegate(UserLoginReturn ret) { return; };
			
			Hub2Manager.Hub2UserList.Set
			(
				new Hub2UserInfo()
				{
					hub_uid = this.uid,
					hub_id = this.id,
					real_name = this.name,
					picture = this.picture,
					country = this.country
				}
			);
			
			if (D.L) Debug.LogError("DRATADEXHub.plugin.GetIsPGS="+EvneRen.DRATADEXHub.plugin.GetIsPGS());
		} else {
			// On failure the login state is cleared. Codes 1400 and 1401 map to LoginBlock, 1402
			// to ApiDenied, and the rest to UnknownError.
			this.Clear();
			
			if (field_error_code != null) {
				int error_code = field_error_code.safeInt;
				if (error_code == 1400 || error_code == 1401) {
					this.m_func_user(UserLoginReturn.LoginBlock);
					this.m_func_user = delegate(UserLoginReturn ret) { return; };
				} else if (error_code == 1402) {
					this.m_func_user(UserLoginReturn.ApiDenied);
					this.m_func_user = delegate(UserLoginReturn ret) { return; };
				} else {
					this.m_func_user(UserLoginReturn.UnknownError);
					this.m_func_user = delegate(UserLoginReturn ret) { return; };
				}
			}
		}
	}
	
	////////// ////////// //////////
	
	public void Request_guest(Response_guest func) {
		UIManager.SafeLockInput();
		
		if (D.L) Debug.Log("Request_guest");
		
		string cuid = PlayerPrefs.GetString("guestuid", string.Empty);
		this.m_func_guest = func;
		
		if (cuid == string.Empty) {
			var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("guest/create", string.Empty, base.gameObject, "GuestCallback" );
			if (D.L) Debug.Log("Request_guest: AsyncRequest, guest/create, ret="+ret);
		} else {
			string cuid_json = "{\"guest_uid\":"+cuid+"}";
			var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("guest/auth", cuid_json, base.gameObject, "GuestCallback" );
			if (D.L) Debug.Log("Request_guest: AsyncRequest, guest/auth, ret="+ret+", data="+cuid_json);
		}
	}
	
	/// <summary>
	/// The reply's type field tells which request answered, guest/create or guest/auth.
	/// </summary>
	private void GuestCallback(string strJSON)
	{
		if (D.L) ConsoleWrite("GuestCallback: "+strJSON);
		
		UIManager.SafeUnlockInput();
		
		GuestLoginReturn result = GuestLoginReturn.Success;
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0) {
			string typestr = json["type"].safeStr;
			// A new guest gets its uid and device id stored. The uid is also persisted so the next
			// Request_guest takes the guest/auth path.
			if (typestr.CompareTo("guest/create") == 0) {
				this.guestuid = json["guest_uid"].safeStr;
				this.did = json["did"].safeStr;
				
				PlayerPrefs.SetString("guestuid", this.guestuid);
				
				this.country = string.Empty;
			} else if (typestr.CompareTo("guest/auth") == 0) {
				bool is_auth = json["is_auth"].safeBool;
				// The saved guest id was rejected. It is erased from PlayerPrefs and Request_guest
				// runs again with the same caller, now taking the guest/create path. Input was
				// unlocked above and that call locks it again, so locks and unlocks stay paired.
				if (!is_auth) {
					PlayerPrefs.SetString("guestuid", string.Empty);
					this.Request_guest( this.m_func_guest );
					return;
				}
				
				this.did = json["did"].safeStr;
				
				// The uid is read back from PlayerPrefs, not from the reply, because guest/auth
				// was sent with that saved value.
				this.guestuid = PlayerPrefs.GetString("guestuid", string.Empty);
				
				this.country = string.Empty;
			} else {
				if (D.L) Debug.LogError("GuestCallback: unknown typeString="+typestr);
				this.Clear();
				
				result = GuestLoginReturn.UnknownError;
			}
		} else {
			// Codes 1400 and 1401 become LoginBlock and 1402 becomes ApiDenied. A missing or
			// unknown code stays UnknownError, and the state is cleared in every case.
			result = GuestLoginReturn.UnknownError;
			
			if (field_error_code != null) {
				int error_code = field_error_code.safeInt;
				if (error_code == 1400 || error_code == 1401) {
					result = GuestLoginReturn.LoginBlock;
				} else if (error_code == 1402) {
					result = GuestLoginReturn.ApiDenied;
				} else {
					if (D.L) Debug.LogError("GuestCallback: unknown error="+error_code);
				}
			}
			
			this.Clear();
		}
		
		// This is the single point that answers the caller, except on the retry path above, which
		// returns early.
		this.m_func_guest( result );
		this.m_func_guest = delegate(GuestLoginReturn ret) { return; };
	}
	
	////////// ////////// //////////
	
	public void ShowDialog(Response_DialogClose func) {
		this.m_func_dialog_close = func;
		
		EvneRen.DRATADEXHub.plugin.ShowDialog("home", base.gameObject, "DialogCloseCallback");
	}

	public void ShowDialogInquiry(Response_DialogClose func) {
		this.m_func_dialog_close = func;
		
		EvneRen.DRATADEXHub.plugin.ShowDialog("inquiry", base.gameObject, "DialogCloseCallback");
	}
	
	/// <summary>
	/// Opens the plugin's game page without storing a close handler.
	/// </summary>
	public void ShowMoreGamesDialog()
	{
		EvneRen.DRATADEXHub.plugin.ShowDialog("game", base.gameObject, "DialogCloseCallback");
	}
	
	/// <summary>
	/// The JSON content is only logged. The close handler is called and then replaced with a no-op.
	/// </summary>
	private void DialogCloseCallback(string strJSON)
	{
		if (D.L) ConsoleWrite("DialogCloseCallback: IsFacebookAuth="+this.IsFacebookAuth+", "+strJSON);

		this.m_func_dialog_close();
		this.m_func_dialog_close = delegate() { return; };
	}
	
	/// <summary>
	/// Guests get false at once and no plugin call is made. Otherwise the Facebook count is raised
	/// and the edit/facebook page opens. When it closes, user/me is fetched again to learn whether
	/// an account is now linked.
	/// </summary>
	public void ShowEditFacebookDialog(PopupDelegateReturnBool func) {
		if (IsGuest) {
			func(false);
			return;
		}
		
		FacebookWorkingBegin();
		
		m_func_edit_facebook_dialog = func;
		
		var ret = EvneRen.DRATADEXHub.plugin.ShowDialog("edit/facebook", base.gameObject, "ShowEditFacebookDialog_callback" );
		if (D.L) Debug.Log("ShowEditFacebookDialog edit/facebook, ret="+ret);
	}
	
	private void ShowEditFacebookDialog_callback(string text) {
		if (D.L) ConsoleWrite("ShowEditFacebookDialog_callback: "+text);		
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("user/me", string.Empty, base.gameObject, "ShowEditFacebookDialog_callback_userme_callback" );
		if (D.L) Debug.Log("ShowEditFacebookDialog_callback user/me, ret="+ret);
	}
	
	/// <summary>
	/// The count is lowered before the type check. A non-zero error_code answers false. Otherwise
	/// fb_id is refreshed and the caller gets IsFacebookAuth, which is true only when fbid came
	/// back non-empty.
	/// </summary>
	private void ShowEditFacebookDialog_callback_userme_callback(string text) {
		if (D.L) ConsoleWrite("ShowEditFacebookDialog_callback_userme_callback: " + text);
		
		FacebookWorkingEnd("ShowEditFacebookDialog_callback_userme_callback");
		
		JSONObject json = new JSONObject(text);
		string type = json["type"].safeStr;
		if (type != "user/me") {
			if (D.L) Debug.LogError("ShowEditFacebookDialog_callback_userme_callback type fail: "+json["type"].safeStr);
			return;
		}
		
		int code = json["error_code"].safeInt;
		if (code != 0) {
			m_func_edit_facebook_dialog(false);
			m_func_edit_facebook_dialog = null;
			return;
		}
		
		this.fb_id = json["fbid"].safeStr;
		m_func_edit_facebook_dialog(IsFacebookAuth);

		m_func_edit_facebook_dialog = null;
	}

	////////// ////////// //////////
	
	public void Request_GTP(Response_GTP func) {
		this.m_func_gtp = func;
		
		this.m_candidate_hub_uid = 0;
		
		var ret = EvneRen.DRATADEXHub.plugin.GuestAcquireUid(base.gameObject, "Request_GTP_acquire_uid");
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_GTP fail: "+ret);
			
			m_func_gtp(false);
			m_func_gtp = delegate(bool success) { return; };
		}
	}
	
	/// <summary>
	/// Stores the candidate uid and sends the first FishingReqGTP with overwrite off. The whole
	/// plugin reply goes along in m_jsonHiveGTP.
	/// </summary>
	private void Request_GTP_acquire_uid(string strJSON) {
		if (D.L) ConsoleWrite("Request_GTP_acquire_uid: " + strJSON);
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0) {
			this.m_candidate_hub_uid = json["uid"].safeLong;
			
			var reqGTP = new FishingReqGTP();
			reqGTP.m_bOverwrite = false;
			reqGTP.m_nCandidateHubUID = this.m_candidate_hub_uid;
			reqGTP.m_jsonHiveGTP = json;
			
			PhpManager.Instance.SendRequest(reqGTP, DelegateFishingResGTP);
		} else {
			m_func_gtp(false);
			m_func_gtp = delegate(bool success) { return; };
		}
	}
	
	/// <summary>
	/// A -2 result from the server means the overwrite must be confirmed. A popup asks the player:
	/// No answers false, and Yes resends with m_bOverwrite true and the same candidate uid, whose
	/// reply comes back into this method. Other failures show the protocol error popup.
	/// </summary>
	private void DelegateFishingResGTP(FishingResGTP res) {
		if (res.IsReturnFail) {
			if (res.IsReturn(-2)) {
				PopupCamera popup_overwrite = PopupCamera.Instantiate();
				popup_overwrite.m_textTitle.LocalizedText = "#GTP_Title";
				popup_overwrite.m_textContents.LocalizedText = "#GTP_Overwrite_Question";
				popup_overwrite.m_buttonYes.LocalizedText = "#GTP_Overwrite";
				
				popup_overwrite.m_delegateHide = delegate(PopupCamera a) { return; };
				popup_overwrite.m_delegateCommand = delegate(PopupCamera popup_overwrite2, bool yes) {
					popup_overwrite.Hide();
					
					if (yes == false) {
						m_func_gtp(false);
						m_func_gtp = delegate(bool success) { return; };
						
						return;
					}
					
					var reqGTP = new FishingReqGTP();
					reqGTP.m_bOverwrite = true;
					reqGTP.m_nCandidateHubUID = this.m_candidate_hub_uid;
					
					PhpManager.Instance.SendRequest(reqGTP, DelegateFishingResGTP);
				};
				
				popup_overwrite.Show();
				
				return;
			}
			
			PopupCamera.ShowProtocolErrorMsg(res);
			return;
		}
		
		// On success the local save folders of the current and candidate hub uids are deleted, the
		// candidate folder is recreated empty, and its cuid.txt is removed. Directory.Delete
		// throws when a folder is missing, which skips the remaining steps of this block. The
		// exception is only logged and binding goes ahead.
		long currentUID = UserInfo.HubUID;
		long candidateUID = this.m_candidate_hub_uid;
		
		try {
			string src_dir = UserInfo.MakeSaveDirByHubUID(currentUID);
			string dst_dir = UserInfo.MakeSaveDirByHubUID(candidateUID);
			
			System.IO.Directory.Delete(src_dir, true);
			System.IO.Directory.Delete(dst_dir, true);
			
			System.IO.Directory.CreateDirectory(dst_dir);

			string cuid_file_path = dst_dir + "/cuid.txt";
			System.IO.File.Delete(cuid_file_path);
		} catch (System.Exception ex) {
			if (D.L) Debug.LogError("DelegateFishingResGTP: copy fail, e = " + ex.Message);
		}
		
		// Binds the stored guest uid to the candidate hub uid, passed as a string. A non-zero
		// return means the call did not start and answers false.
		var ret = EvneRen.DRATADEXHub.plugin.GuestBind( this.guestuid, this.m_candidate_hub_uid.ToString(), base.gameObject, "GuestBindCallback" );
		if (ret != 0) {
			if (D.L) Debug.LogError("DelegateFishingResGTP: GuestBind fail: "+ret);
			
			m_func_gtp(false);
			m_func_gtp = delegate(bool success) { return; };
			return;
		}
	}
	
	/// <summary>
	/// Adds client_info with the game's user uid and hub uid to the plugin reply and sends it as a
	/// GTP_GUEST_BIND log. The caller is answered only in the log's completion delegate. With
	/// error_code 0 the saved guest uid is erased, so the next guest login creates a new guest and
	/// does not authenticate the bound one.
	/// </summary>
	private void GuestBindCallback(string _strJSON)
	{
		if (D.L) ConsoleWrite("GuestBindCallback: "+_strJSON);
		
		JSONObject jsonObject = new JSONObject(_strJSON);
		
		JSONObject objClient = JSONObject.obj;
		objClient.SetField("uid", UserInfo.UserUID);
		objClient.SetField("hid", UserInfo.HubUID);
		jsonObject.SetField("client_info", objClient);
		
		PhpManager.SendLog(SReqSendLog.CATETORY.GTP_GUEST_BIND, jsonObject.ToString(), delegate() {
			JSONObject field_error_code = jsonObject.GetField("error_code");
			if (field_error_code != null && field_error_code.safeInt == 0) {
				PlayerPrefs.SetString("guestuid", string.Empty);
				
				m_func_gtp(true);
				m_func_gtp = delegate(bool success) { return; };
			} else {
				m_func_gtp(false);
				m_func_gtp = delegate(bool success) { return; };
			}
		});
	}
	
	////////// ////////// //////////

	public void Request_Friends(int start, int count, Response_Friends func) {
		count = System.Math.Max(count, 30);
		
		this.m_func_friends = func;
		
		string param = string.Empty;
		param = "{"+
			"\"paging\":{"+
			  "\"page\":"+start+","+
			  "\"length\":"+count+""+
			"}"+
		"}";
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("friends", param, base.gameObject, "FriendsCallback" );
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_Friends fail: "+ret);
			
			List<Hub2Friend> list = new List<Hub2Friend>();
			m_func_friends(false, list);
			
			m_func_friends = delegate(bool success, List<Hub2Friend> friends) { return; };
		}
	}
	
	/// <summary>
	/// Each entry of friend_list becomes a Hub2Friend, with game_friend taken from the reply. Each
	/// is also written to the shared user cache, replacing any older entry for that uid. Failure
	/// answers false with an empty list.
	/// </summary>
	private void FriendsCallback (string strJSON) {
		if (D.L) ConsoleWrite("Request_Friends: strJSON="+strJSON);
		
		List<Hub2Friend> listFriend = new List<Hub2Friend>();
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0)
		{
			if (D.L) Debug.Log("FriendsCallback: success");
			
			int fi = 0;
			
			foreach (JSONObject friend in PhpManager.safeList(json["friend_list"])) {
				++fi;
				
				Hub2Friend hub_friend = new Hub2Friend();
				hub_friend.hub_uid         = friend["uid"].safeLong;
				hub_friend.hub_id          = friend["id"].safeStr;
				hub_friend.real_name       = friend["name"].safeStr;
				hub_friend.fbid            = friend["fbid"].safeLong;
				hub_friend.picture         = friend["picture"].safeStr;
				hub_friend.country         = friend["country"].safeStr;
				hub_friend.game_friend     = friend["game_friend"].safeBool;
				
				listFriend.Add( hub_friend );
				
				Hub2Manager.Hub2UserList.Set(new Hub2UserInfo(){
					hub_uid = hub_friend.hub_uid,
					hub_id = hub_friend.hub_id,
					real_name = hub_friend.real_name,
					picture = hub_friend.picture,
					country = hub_friend.country
				});
			}
			
			m_func_friends(true, listFriend);
			m_func_friends = delegate(bool success, List<Hub2Friend> list) { return; };
		}
		else
		{
			if (D.L) Debug.Log("FriendsCallback: fail, "+ json["error_code"].safeInt );
			
			m_func_friends(false, listFriend);
			m_func_friends = delegate(bool success, List<Hub2Friend> list) { return; };
		}
	}
	
	/// <summary>
	/// Same paging rule and body as Request_Friends, sent to friends/game.
	/// </summary>
	public void Request_FriendsGame(int start, int count, Response_FriendsGame func) {
		count = System.Math.Max(count, 30);
		
		this.m_func_friendsgame = func;
		
		string param = string.Empty;
		param = "{"+
			"\"paging\":{"+
			  "\"page\":"+start+","+
			  "\"length\":"+count+""+
			"}"+
		"}";
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("friends/game", param, base.gameObject, "Request_FriendsGame_Callback" );
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_FriendsGame fail: "+ret);
			
			List<Hub2Friend> list = new List<Hub2Friend>();
			m_func_friendsgame(true, list);
			
			m_func_friendsgame = delegate(bool success, List<Hub2Friend> friends) { return; };
		}
	}
	
	/// <summary>
	/// Same parsing as FriendsCallback, except that every entry is marked as a game friend.
	/// </summary>
	private void Request_FriendsGame_Callback (string strJSON) {
		if (D.L) ConsoleWrite("Request_FriendsGame_Callback: strJSON="+strJSON);
		
		List<Hub2Friend> listFriend = new List<Hub2Friend>();
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0)
		{
			if (D.L) Debug.Log("Request_FriendsGame: success");
			
			int fi = 0;
			
			foreach (JSONObject friend in PhpManager.safeList(json["friend_list"])) {
				++fi;
				
				Hub2Friend hub_friend = new Hub2Friend();
				hub_friend.hub_uid         = friend["uid"].safeLong;
				hub_friend.hub_id          = friend["id"].safeStr;
				hub_friend.real_name       = friend["name"].safeStr;
				hub_friend.fbid            = friend["fbid"].safeLong;
				hub_friend.picture         = friend["picture"].safeStr;
				hub_friend.country         = friend["country"].safeStr;
				hub_friend.game_friend     = true;
				
				listFriend.Add( hub_friend );
				
				Hub2Manager.Hub2UserList.Set(new Hub2UserInfo(){
					hub_uid = hub_friend.hub_uid,
					hub_id = hub_friend.hub_id,
					real_name = hub_friend.real_name,
					picture = hub_friend.picture,
					country = hub_friend.country
				});
				
				if (D.L) Debug.Log("Request_FriendsGame: " + fi + ", " + hub_friend.hub_uid + ", " + hub_friend.hub_id);
			}
			
			m_func_friendsgame(true, listFriend);
			m_func_friendsgame = delegate(bool success, List<Hub2Friend> list) { return; };
		}
		else
		{
			if (D.L) Debug.LogError("FriendsGameCallback: fail, "+ json["error_code"].safeInt );
			
			m_func_friendsgame(false, listFriend);
			m_func_friendsgame = delegate(bool success, List<Hub2Friend> list) { return; };
		}
	}
	
	/// <summary>
	/// Same paging rule and body as Request_Friends, sent to friends/other.
	/// </summary>
	public void Request_FriendsOther(int start, int count, Response_FriendsOther func) {
		count = System.Math.Max(count, 30);
		
		this.m_func_friendsother = func;
		
		string param = string.Empty;
		param = "{"+
			"\"paging\":{"+
			  "\"page\":"+start+","+
			  "\"length\":"+count+""+
			"}"+
		"}";
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("friends/other", param, base.gameObject, "FriendsOtherCallback" );
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_FriendsOther fail: "+ret);
			
			List<Hub2Friend> list = new List<Hub2Friend>();
			m_func_friendsother(false, list);

			m_func_friendsother = delegate(bool success, List<Hub2Friend> friends) { return; };
		}
	}
	
	/// <summary>
	/// Same parsing as FriendsCallback, except that every entry is marked as not a game friend.
	/// </summary>
	private void FriendsOtherCallback (string strJSON) {
		if (D.L) ConsoleWrite("Request_FriendsOther: strJSON="+strJSON);
		
		List<Hub2Friend> listFriend = new List<Hub2Friend>();
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0)
		{
			if (D.L) Debug.Log("Request_FriendsOther: success");
			
			int fi = 0;
			
			foreach (JSONObject friend in PhpManager.safeList(json["friend_list"])) {
				++fi;
				
				Hub2Friend hub_friend = new Hub2Friend();
				hub_friend.hub_uid         = friend["uid"].safeLong;
				hub_friend.hub_id          = friend["id"].safeStr;
				hub_friend.real_name       = friend["name"].safeStr;
				hub_friend.fbid            = friend["fbid"].safeLong;
				hub_friend.picture         = friend["picture"].safeStr;
				hub_friend.country         = friend["country"].safeStr;
				hub_friend.game_friend     = false;
				
				listFriend.Add( hub_friend );
				
				Hub2Manager.Hub2UserList.Set(new Hub2UserInfo(){
					hub_uid = hub_friend.hub_uid,
					hub_id = hub_friend.hub_id,
					real_name = hub_friend.real_name,
					picture = hub_friend.picture,
					country = hub_friend.country
				});
				
				if (D.L) Debug.Log("Request_FriendsOther: " + fi + ", " + hub_friend.hub_uid + ", " + hub_friend.hub_id);
			}
			
			m_func_friendsother(true, listFriend);
			m_func_friendsother = delegate(bool success, List<Hub2Friend> list) { return; };
		}
		else
		{
			if (D.L) Debug.LogError("Request_FriendsOther: fail, "+ json["error_code"].safeInt );
			
			m_func_friendsother(false, listFriend);
			m_func_friendsother = delegate(bool success, List<Hub2Friend> list) { return; };
		}
	}
	
	/// <summary>
	/// In the editor no request is sent and the caller gets (true, forced_accept). On a device the
	/// body has the form {"friend_uid":N, "show_status":true}. A non-zero return answers (false,
	/// false).
	/// </summary>
	public void Request_FriendRequest(long friend_hub_uid, bool forced_accept, DelegateFriendRequest funcFriendRequest)
	{
		if (D.L) Debug.Log("Request_FriendRequest: friend_hub_uid="+friend_hub_uid+", forced_accept="+forced_accept);
		
		this.m_funcFriendRequest = funcFriendRequest;
		this.m_nFriendRequestHubUID = friend_hub_uid;
		this.m_bForcedAccept = forced_accept;
		
		if (Application.isEditor) {
			this.m_funcFriendRequest(true, forced_accept);
			this.m_funcFriendRequest = delegate(bool success, bool add_friend) { return; };
			return;
		}
		
		string param = "{\"friend_uid\":"+friend_hub_uid+", \"show_status\":true}";
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("friends/request", param, base.gameObject, "FriendRequestCallback" );
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_FriendRequest fail: ret="+ret);
			
			this.m_funcFriendRequest(false, false);
			this.m_funcFriendRequest = delegate(bool success, bool add_friend) { return; };
		}
	}
	
	/// <summary>
	/// On success the server's request_result becomes the add_friend flag. Any failure answers
	/// (false, false).
	/// </summary>
	private void FriendRequestCallback( string strJSON ) {
		if (D.L) ConsoleWrite("FriendRequestCallback: "+strJSON);
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0) {
			bool isAddFriend = json["request_result"].safeBool;
			this.m_funcFriendRequest(true, isAddFriend);
			this.m_funcFriendRequest = delegate(bool success, bool add_friend) { return; };
		} else {
			this.m_funcFriendRequest(false, false);
			this.m_funcFriendRequest = delegate(bool success, bool add_friend) { return; };
		}
	}
	
	/// <summary>
	/// In the editor no request is sent and the caller gets false. On a device the body is
	/// {"uid":N}. The callback name passed as a string must match the method spelling below,
	/// including its double t.
	/// </summary>
	public void Request_FriendRejectRequest(long friend_hub_uid, PopupDelegateReturnBool funcFriendRejectRequest)
	{
		if (D.L) ConsoleWrite("Request_FriendRejectRequest: friend_hub_uid="+friend_hub_uid);
		
		this.m_funcFriendRejectRequest = funcFriendRejectRequest;
		this.m_nFriendRejectRequestHubUID = friend_hub_uid;
		
		if (Application.isEditor) {
			this.m_funcFriendRejectRequest(false);
			this.m_funcFriendRejectRequest = delegate(bool success) { return; };
			return;
		}
		
		string op_desc = "{\"uid\":"+friend_hub_uid+"}";
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("friends/reject_request", op_desc, base.gameObject, "FriendRejectRequesttCallback");
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_FriendRequest fail: ret="+ret);
			
			this.m_funcFriendRejectRequest(false);
			this.m_funcFriendRejectRequest = delegate(bool success) { return; };
		}
	}
	
	/// <summary>
	/// Success means error_code is present and equal to 0.
	/// </summary>
	private void FriendRejectRequesttCallback( string strJSON ) {
		if (D.L) ConsoleWrite("FriendRejectRequesttCallback: "+strJSON);
		
		bool success = false;
		
		JSONObject json = new JSONObject(strJSON);
		
		JSONObject field_error_code = json.GetField("error_code");
		if (field_error_code != null && field_error_code.safeInt == 0) {
			success = true;
		}
		
		this.m_funcFriendRejectRequest(success);
		this.m_funcFriendRejectRequest = delegate(bool a) { return; };
	}
	
	////////// ////////// //////////

	public void Request_Logout() {
		EvneRen.DRATADEXHub.plugin.Logout(base.gameObject, "Request_Logout_callback");
	}
	
	/// <summary>
	/// Replies of another type are only logged. A non-zero code shows the database error popup,
	/// sends a LOGOUT_FAIL log and keeps the login state. Success clears the state and returns to
	/// the first scene.
	/// </summary>
	private void Request_Logout_callback(string text) {
		if (D.L) ConsoleWrite("Request_Logout_callback: "+text);
		
		JSONObject json = new JSONObject(text);
		
		string type = json["type"].safeStr;
		if (type != "logout") {
			if (D.L) Debug.LogError("Request_Logout_callback type fail: "+type);
			return;
		}
		
		int code = json["error_code"].safeInt;
		if (code != 0) {
			PopupCamera.InstantiateErrorResDbFail();
			PhpManager.SendLog(SReqSendLog.CATETORY.LOGOUT_FAIL, json["error_code"].safeStr + "," + json["error_msg"].safeStr);
			return;
		}
		
		this.Clear();
		UnityScene.GoFirst();
	}

	////////// ////////// //////////
	
	public void Request_facebook_share(FacebookShareDesc desc, PopupDelegateReturnBool func)
	{
		if (D.L) ConsoleWrite("Request_screenshot_facebook");
		
		this.m_funcFacebookShare = func;
		this.m_descFacebookShare = desc;
		
		if (TopbarV2UI.Instance != null) TopbarV2UI.Instance.gameObject.SetActive(false);
		StartCoroutine(Request_facebook_share_upload());
	}
	
	/// <summary>
	/// Disables the particle camera and waits one frame so the change takes effect. It then waits
	/// for the end of the frame so ReadPixels reads the finished image. The loop body runs once and
	/// ends with break.
	/// </summary>
	private IEnumerator Request_facebook_share_upload() {
		if (D.L) Debug.Log("Request_facebook_share_upload");
		
		if (GParticleCamera.Instance != null && GParticleCamera.Instance.GetComponent<Camera>() != null)
			GParticleCamera.Instance.GetComponent<Camera>().enabled = false;
		
		yield return null;
		
		while (true) {
			yield return new WaitForEndOfFrame();
			
			byte[] imageByte = null;
			Texture2D tex = null;
			
			// Screens up to 1024 pixels tall are captured at full size.
			if (Screen.height <= 1024) {
				tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
				tex.Apply();
			}
			else {
				// Taller screens are halved by keeping every second pixel of every second row. At
				// 1536x2048, w is 768 and h is 1024, and output row y starts at source index
				// y*2*768*2 = y*3072, which is source row 2y. Column x reads source column 2x.
				tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
				tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
				tex.Apply();
				
				int sw = Screen.width;
				int sh = Screen.height;

				int w = sw / 2;
				int h = sh / 2;

				Color32[] pixel_list = tex.GetPixels32();
				Color32[] pixel2_list = new Color32[w * h];

				for (int y=0; y<h; ++y) {
					int yw = y * w;
					int y2w2 = y * 2 * w * 2;

					for (int x=0; x<w; ++x) {
						pixel2_list[yw + x] = pixel_list[y2w2 + x*2];
					}
				}

				// Resize sets the new size, and SetPixels32 then fills it with the w*h sampled
				// pixels. The Resize result is only logged.
				bool isResize = tex.Resize(w, h);
				tex.SetPixels32(pixel2_list);
				
				if (D.L) Debug.Log("Request_facebook_share_upload: Resize: b=" + isResize + ", " + sw + "x" + sh + " -> " + w + "x" + h);
			}
			
			// The texture is destroyed right after JPG encoding, because only the bytes are needed
			// from here on.
			imageByte = tex.EncodeToJPG();
			DestroyImmediate(tex);
			
			yield return null;
			
			// Restores the particle camera and the top bar hidden before the capture.
			if (GParticleCamera.Instance != null && GParticleCamera.Instance.GetComponent<Camera>() != null)
				GParticleCamera.Instance.GetComponent<Camera>().enabled = true;
			
			if (TopbarV2UI.Instance != null) TopbarV2UI.Instance.gameObject.SetActive(true);
			
			// The caller hears true as soon as the capture is done, before the upload starts, and
			// the slot becomes a no-op. Later share results go to whatever the slot holds at that
			// time.
			m_funcFacebookShare(true);
			m_funcFacebookShare = delegate(bool success) { return; };
			
			// Raised for the upload and lowered in Request_facebook_share_upload_callback_after.
			FacebookWorkingBegin();
			
			// The JPG bytes travel Base64-encoded in the "image" field.
			string byte2str = System.Convert.ToBase64String(imageByte);
			
			JSONObject json = JSONObject.obj;
			json.SetField("image", byte2str);
			var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("upload/image_with_json", json.ToString(), base.gameObject, "Request_facebook_share_upload_callback" );
			if (D.L) Debug.Log("Request_facebook_share_upload: upload/image_with_json:"+ret);
			
			break;
		}
	}
	
	/// <summary>
	/// Hides the popup; the Yes branch does nothing more.
	/// </summary>
	private void DelegatePopupDefaultComplete(PopupCamera p, bool yes)
	{
		p.Hide();
		
		if (yes == true)
		{
			
		}
	}
	
	/// <summary>
	/// Builds a localized popup with a no-op hide handler. The given command delegate is
	/// responsible for hiding it.
	/// </summary>
	private void ShowPopupDefault(string msg, string btnName, PopupCamera.DelegateCommand delegateCommand)
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonYes.LocalizedText = btnName;
		
		popup.m_delegateHide = delegate(PopupCamera p) { };
		popup.m_delegateCommand = delegateCommand;
		popup.Show();
	}
	
	/// <summary>
	/// Same as ShowPopupDefault, with a localized title added.
	/// </summary>
	private void ShowPopupDefaultWithTitle(string title, string msg, string btnName, PopupCamera.DelegateCommand delegateCommand)
	{
		PopupCamera popup = PopupCamera.Instantiate();
		popup.m_textTitle.LocalizedText = title;
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonYes.LocalizedText = btnName;
		
		popup.m_delegateHide = delegate(PopupCamera p) { };
		popup.m_delegateCommand = delegateCommand;
		popup.Show();
	}
	
	/// <summary>
	/// Moves the work into a coroutine because the profile fetch may have to wait across frames.
	/// </summary>
	private void Request_facebook_share_upload_callback(string text) {
		StartCoroutine( Request_facebook_share_upload_callback_after(text) );
	}
	
	private IEnumerator Request_facebook_share_upload_callback_after(string text) {
		if (D.L) ConsoleWrite("Request_facebook_share_upload_callback: "+text);
		
		JSONObject jres = new JSONObject(text);
		string type = jres["type"].safeStr;
		if (type != "upload/image_with_json") {
			if (D.L) Debug.LogError("Request_facebook_share_upload_callback type fail: "+type);
			
			yield break;
		}
		
		// The count is lowered only after the type check has passed.
		FacebookWorkingEnd("Request_facebook_share_upload_callback_after");
		
		bool success = false;
		// A missing error_code counts as failure, just like a non-zero one.
		if (jres.IsExists("error_code") == false || jres["error_code"].safeInt != 0) {
			if (D.L) Debug.LogError("Request_facebook_share_upload_callback: fail");
			
			m_funcFacebookShare(success);
			m_funcFacebookShare = delegate(bool a) { return; };
			
			yield break;
		}
		
		// The post text needs the screen name. If it is unknown, the profile is requested and this
		// coroutine polls each frame until that request's delegate has run.
		if (FacebookScreenName == string.Empty)
		{
			bool wait = true;
			bool success_name = false;
			Request_facebook_profile( delegate(bool success_ret) {
				wait = false;
				success_name = success_ret;
			} );
			while (wait) {
				yield return null;
			}
			
			if (success_name == false)
			{
				if (D.L) Debug.LogError("Request_facebook_share_upload_callback: facebook name fail");
				
				m_funcFacebookShare(success);
				m_funcFacebookShare = delegate(bool a) { return; };
				
				yield break;
			}
		}
		
		string img_url = jres["img_url"].safeStr;
		if (D.L) Debug.Log("Request_facebook_share_upload_callback: img_url="+img_url);
		
		// The post links to PhpManager.HiveMainUrl.
		string app_url = PhpManager.HiveMainUrl;
		
		string title = Localization.Get("#FB2_Pride_Title");
		
		string desc = null;
		FacebookShareDesc data = this.m_descFacebookShare;
		// For example, a Boss fish with is_new true uses "#FB2_PrideBossFirst". Normal, and any
		// type not listed here, takes the last branch.
		if (data.fish_type == FacebookShareDesc.FishType.Boss) {
			desc = Localization.Get(data.is_new ? "#FB2_PrideBossFirst" : "#FB2_PrideBoss", FacebookScreenName, data.map_id, data.fish_id, data.fish_len);
		} else if (data.fish_type == FacebookShareDesc.FishType.Hidden) {
			desc = Localization.Get(data.is_new ? "#FB2_PrideHiddenFirst" : "#FB2_PrideHidden", FacebookScreenName, data.map_id, data.fish_id, data.fish_len);
		} else if (data.fish_type == FacebookShareDesc.FishType.Wild) {
			desc = Localization.Get(data.is_new ? "#FB2_Pride_WildFirst" : "#FB2_Pride_Wild", FacebookScreenName, data.map_id, data.fish_id, data.fish_len);
		} else if (data.fish_type == FacebookShareDesc.FishType.Secret) {
			desc = Localization.Get(data.is_new ? "#FB2_Pride_SecretFirst" : "#FB2_Pride_Secret", FacebookScreenName, data.map_id, data.fish_id, data.fish_len);
		}  else {
			desc = Localization.Get(data.is_new ? "#FB2_PrideNormalFirst" : "#FB2_PrideNormal", FacebookScreenName, data.map_id, data.fish_id, data.fish_len);
		}
		
		m_facebook_share_upload_log = "img="+img_url+",desc="+desc;
		
		// The post carries a title, the link, the description and the uploaded image URL.
		JSONObject jreq = JSONObject.obj;
          jreq.SetField("name", title);
          jreq.SetField("link", app_url);
		jreq.SetField("description", desc);
          jreq.SetField("picture"	, img_url);
		
		this.m_retry_share_app_activity_count = 2;
		this.m_retry_share_app_activity_req = jreq.ToString();
		
		// Posts through the plugin's Facebook social/share_app_activity call. The result arrives
		// at the method named here by string.
		var ret = EvneRen.DRATADEXHub.plugin.SocialRequest(
			EvneRen.SocialService.Facebook,
			"social/share_app_activity", m_retry_share_app_activity_req, base.gameObject,
			"Request_facebook_share_upload_callback_share_app_activity"
		);
		if (D.L) Debug.Log("Request_facebook_share_upload_callback_share_app_activity: ret="+ret);
	}
	
	/// <summary>
	/// Error codes treated as a user cancel. The received-invitation callback reports them as a
	/// cancel, not a failure.
	/// </summary>
	static int[] FACEBOOK_CANCEL_CODES = new int[] {
		2001,
		2002,
		2004,
		3000,
	};
	
	/// <summary>
	/// Linear scan of the short cancel list.
	/// </summary>
	private bool IsFacebookCancelCode(int code) {
		foreach (int e in FACEBOOK_CANCEL_CODES) {
			if (code == e) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Replies of another type are only logged.
	/// </summary>
	private void Request_facebook_share_upload_callback_share_app_activity(string text) {
		if (D.L) ConsoleWrite("Request_facebook_share_upload_callback_share_app_activity: text="+text);

		JSONObject json = new JSONObject(text);
		string type = json["type"].safeStr;
		if (type != "social/share_app_activity") {
			if (D.L) Debug.LogError("Request_facebook_share_upload_callback_share_app_activity type fail: "+type);
			return;
		}
		
		int code = json["error_code"].safeInt;
		// Code 2004 also shows a share-cancel popup. Every non-zero code answers false and sends a
		// FACEBOOK_SHARE_FAIL log with the code, the message and the upload log.
		if (code != 0) {
			if (D.L) Debug.LogError("Request_facebook_share_upload_callback_share_app_activity: 1");
			if (code == 2004) {
				if (D.L) Debug.LogError("Request_facebook_share_upload_callback_share_app_activity: 2");
				ShowPopupDefaultWithTitle(string.Empty, "#FB_Share_Cancel", "#Error_Done", DelegatePopupDefaultComplete);
			}
			
			string msg = json["error_msg"].safeStr;
			
			m_funcFacebookShare(false);
			m_funcFacebookShare = delegate(bool success) { return; };
			
			PhpManager.SendLog(SReqSendLog.CATETORY.FACEBOOK_SHARE_FAIL, string.Empty + code + "," + msg + "," + m_facebook_share_upload_log);
			
			return;
		}
		
		// A true result shows the success popup and answers the caller. Whatever the result, the
		// stored description is dropped and a FACEBOOK_SHARE_OK log is sent, since the code was 0.
		bool result = json["result"].safeBool;
		
		if (result == true)
		{
			ShowPopupDefaultWithTitle("#FBShareSuccess_Title", "#FB_Share_Complete", "#Error_Done", DelegatePopupDefaultComplete);
		
			m_funcFacebookShare(result);
			m_funcFacebookShare = delegate(bool success) { return; };
			
		}
		
		//Clear
		this.m_descFacebookShare = null;
		
		PhpManager.SendLog(SReqSendLog.CATETORY.FACEBOOK_SHARE_OK, string.Empty + code + ",success," + m_facebook_share_upload_log);
	}
	
	/// <summary>
	/// Only logs the reply.
	/// </summary>
	public void FBUploadCallback( string strJSON ) {
		if (D.L) ConsoleWrite("FBUploadCallback: " + strJSON);
	}
	
	////////// ////////// //////////
	
	public void Request_share_google(string name, string pic, string desc, string link, string text) {
		JSONObject jreq = JSONObject.obj;
          jreq.SetField("name", name);
          jreq.SetField("picture"	, pic);
          jreq.SetField("description", desc);
          jreq.SetField("link", link);
          jreq.SetField("text", text);
		var ret = EvneRen.DRATADEXHub.plugin.SocialRequest(EvneRen.SocialService.GooglePlus, EvneRen.SocialRequestType.Share, jreq.ToString(), base.gameObject, "ShareCallback");
		
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_share_google fail: "+ret);
		}
	}
	
	////////// ////////// //////////
	
	public void Request_invitation_hub(string hub_uid, string msg, DelegateInvitationCalback callback)
	{
		if (this.IsGuest) {
			callback(false);
			return;
		}
		
		this.m_delInvitationHubCallback = callback;
		
		JSONObject jreq = JSONObject.obj;
		jreq.SetField("uid", hub_uid);
		jreq.SetField("text", msg);
		jreq.SetField("push", "true");
		jreq.SetField("invite", "true");
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("message/write", jreq.ToString(), base.gameObject, "InvitationHubCallback" );
		
		if (ret != 0 && D.L) Debug.Log("AsyncRequest hub fail: ret="+ret+", json="+jreq.ToString());
	}
	
	/// <summary>
	/// The checks compare JSON text: error_code must print as "0", and receivers must not print as
	/// "[null]". The callback field is not reset after it is called.
	/// </summary>
	private void InvitationHubCallback (string strJson) {
		if (D.L) ConsoleWrite("InvitationHubCallback: "+strJson);
		
		JSONObject json = new JSONObject(strJson);
		string code = json.GetField("error_code").ToString();
		string recevier = json.GetField("receivers").ToString();
		
		if (D.L) Debug.LogWarning("[InvitationHubCallback] error code : "+code+", Receivers : "+recevier);
		
		if (code == "0" && recevier != "[null]") {
			m_delInvitationHubCallback(true);
		} else {
			m_delInvitationHubCallback(false);
		}
	}
	
	////////// ////////// //////////
	
	public void Request_users(List<long> list_hub_uid, DelegateUsers callback) {
		StartCoroutine(Request_users_After(list_hub_uid, callback));
	}
	
	private IEnumerator Request_users_After(List<long> list_hub_uid, DelegateUsers callback) {
		// An empty list is answered at once with an empty dictionary.
		if (list_hub_uid.Count <= 0) {
			Dictionary<long, Hub2UserInfo> users = new Dictionary<long, Hub2UserInfo>();
			callback(true, users);
			
			yield break;
		}
		
		// Waits while any other users request, direct or batched, is outstanding.
		while (m_listUsersReq != null) {
			yield return null;
		}
		
		m_listUsersReq = list_hub_uid;
		this.m_delegateUsers = callback;
		
		//-- array
		int need_count = 0;
		JSONObject json_user_list = JSONObject.arr;
		// Only uids missing from the cache go into uid_list.
		foreach (long hub_uid in list_hub_uid) {
			JSONObject j = JSONObject.MakeValue(hub_uid);
			
			if (Hub2Manager.Hub2UserList.IsExists(hub_uid) == true) continue;
			
			json_user_list.Add(j);
			++need_count;
		}
		
		// When every uid is cached, the caller is answered from the cache, the marker is cleared,
		// and no server call is made.
		if (need_count <= 0) {
			if (D.L) Debug.Log("Request_users: need_count=0");
			
			Dictionary<long, Hub2UserInfo> users = new Dictionary<long, Hub2UserInfo>();
			foreach (long hub_uid in list_hub_uid) {
				Hub2UserInfo user = Hub2Manager.Hub2UserList.Get(hub_uid);
				users[hub_uid] = user;
			}
			m_delegateUsers(true, users);
			m_delegateUsers = delegate(bool success, Dictionary<long, Hub2UserInfo> userMap) { return; };
			
			m_listUsersReq = null;
			yield break;
		}
		
		JSONObject json = JSONObject.obj;
		// Guest sessions also send guest_uid and did with the request.
		if (this.state == LoginState.GUEST)
		{
			json.SetField("guest_uid", guestuid);
			json.SetField("did" , did);
		}
		json.SetField("uid_list", json_user_list);
		
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("users", json.ToString(), base.gameObject, "Request_users_Callback");
		
		// A failure to start answers with an empty dictionary and clears the marker so later
		// requests can proceed.
		if (ret != 0) {
			if (D.L) Debug.LogError("Request_users: fail, "+ret);
			
			Dictionary<long, Hub2UserInfo> users = new Dictionary<long, Hub2UserInfo>();
			m_delegateUsers(true, users);
			m_delegateUsers = delegate(bool success, Dictionary<long, Hub2UserInfo> userMap) { return; };
			
			m_listUsersReq = null;
			yield break;
		}
		
		if (D.L) Debug.Log("Request_users: success, req="+json_user_list.ToString());
	}
	
	/// <summary>
	/// Writes each returned user into the cache. Then each requested uid is answered either from
	/// the cache or, if still missing, with a placeholder whose id is "G" plus the uid (77 gives
	/// "G77") and whose other fields are empty. result is true only when error_code exists and is
	/// 0. The finally block clears the marker and answers even after an exception.
	/// </summary>
	private void Request_users_Callback(string text) {
		if (D.L) ConsoleWrite("Request_users_Callback: "+text);
		
		bool result = false;
		Dictionary<long, Hub2UserInfo> users = new Dictionary<long, Hub2UserInfo>();
		
		try {
			JSONObject json = new JSONObject(text);
			if (json.IsExists("error_code") == true) {
				int error_code = json["error_code"].safeInt;
				if (error_code == 0) {
					foreach (JSONObject user in PhpManager.safeList(json["user_list"])) {
						Hub2Manager.Hub2UserList.Set(new Hub2UserInfo(){
							hub_uid = user["uid"].safeLong,
							hub_id = user["id"].safeStr,
							real_name = user["name"].safeStr,
							picture = user["picture"].safeStr,
							country = user["country"].safeStr
						});
					}
					
					foreach (long _hub_uid in m_listUsersReq) {
						Hub2UserInfo unknown = Hub2Manager.Hub2UserList.Get(_hub_uid);
						if (unknown != null) {
							users[_hub_uid] = unknown;
							continue;
						}
						
						Hub2UserInfo i = new Hub2UserInfo();
						i.hub_uid = _hub_uid;
						i.hub_id = "G" + _hub_uid;
						i.real_name = string.Empty;
						i.picture = string.Empty;
						i.country = string.Empty;
						Hub2Manager.Hub2UserList.Set( i );
						if (D.L) Debug.LogError("users, add unknown, " + i.hub_id);
						users[_hub_uid] = i;
					}
					
					result = true;
				}
			}
		} catch (System.Exception ex) {
			if (D.L) Debug.LogError("Request_users_Callback catch: " + ex.Message);
		} finally {
			m_listUsersReq = null;
			m_delegateUsers(result, users);
			m_delegateUsers = delegate(bool success, Dictionary<long, Hub2UserInfo> userMap) { return; };
		}
	}
	
	/// <summary>
	/// A cached uid returns its entry with fail false. An uncached uid that is queued or in flight
	/// returns null with fail false, meaning the caller should wait. Any other uid returns null
	/// with fail true.
	/// </summary>
	public Hub2UserInfo GetHub2UserInfo(long hub_uid, out bool fail) {
		fail = false;
		
		if (Hub2Manager.Hub2UserList.IsExists(hub_uid) == false) {
			if (m_dicReervedUserInfo.ContainsKey(hub_uid) == false && m_dicWorkingUserInfo.ContainsKey(hub_uid) == false) {
				fail = true;
				return null;
			}
			return null;
		}
		
		return Hub2Manager.Hub2UserList.Get(hub_uid);
	}
	
	////////// ////////// //////////
	
	public bool IsExistsHubUser(long hub_uid) {
		return Hub2Manager.Hub2UserList.IsExists(hub_uid);
	}
	public Hub2UserInfo GetHub2UserInfo (long hub_uid) {
		return Hub2Manager.Hub2UserList.Get(hub_uid);
	}
	/// <summary>
	/// An unknown uid shows as "G" plus the uid. A known hub_id is passed through Localization.Get
	/// before it is returned.
	/// </summary>
	public string GetHub2DisplayName (long hub_uid) {
		Hub2UserInfo info = GetHub2UserInfo(hub_uid);
		if (info == null) return "G"+hub_uid;
		
		return Localization.Get(info.hub_id);
	}
	public string GetHub2UserPicture (long hub_uid) {
		Hub2UserInfo info = Hub2Manager.Hub2UserList.Get(hub_uid);
		if (info == null) return string.Empty;
		
		return info.picture;
	}
	public string GetHub2UserCountry (long hub_uid) {
		Hub2UserInfo info = Hub2Manager.Hub2UserList.Get(hub_uid);
		if (info == null) return string.Empty;
		
		return info.country;
	}
	/// <summary>
	/// Ignores uid 0 and uids already cached. Each call queues the uid and starts a batch
	/// coroutine; the coroutines that find an empty queue or a batch in flight exit.
	/// </summary>
	public void Reserve_userinfo(long hub_uid)
	{
		if (hub_uid == 0 || Hub2Manager.Hub2UserList.IsExists(hub_uid) == true) {
			if (D.L) Debug.LogWarning("Reserve_userinfo skip: already exists, hub_uid="+hub_uid);
			return;
		}
		
		m_dicReervedUserInfo[hub_uid] = 1;
		StartCoroutine(Update_Reserve_userinfo());
	}
	
	/// <summary>
	/// Static cache keyed by hub uid, shared by every instance and never emptied by Clear or
	/// logout.
	/// </summary>
	private class Hub2UserList {
		static private Dictionary<long, Hub2UserInfo> m_dicUserInfo = new Dictionary<long, Hub2UserInfo>();
		
		static public bool IsExists(long hub_uid) {
			return m_dicUserInfo.ContainsKey(hub_uid);
		}
		static public Hub2UserInfo Get(long hub_uid) {
			if (m_dicUserInfo.ContainsKey(hub_uid) == false)	return null;
			
			return m_dicUserInfo[hub_uid];
		}
		/// <summary>
		/// Null is ignored. An empty hub_id is replaced in the passed object by "G" plus the uid,
		/// so uid 42 gets "G42". Any existing entry for that uid is replaced.
		/// </summary>
		static public void Set(Hub2UserInfo hubuser) {
			if (hubuser == null) return;
			
			if (hubuser.hub_id == string.Empty)
			{
				hubuser.hub_id = "G"+hubuser.hub_uid;
			}
			
			m_dicUserInfo[hubuser.hub_uid] = hubuser;
		}
	}
	
	/// <summary>
	/// Waits one second so that uids reserved within that window go out in one batch. It exits if
	/// nothing is queued or a batch is already in flight, because that batch's callback restarts
	/// it.
	/// </summary>
	private IEnumerator Update_Reserve_userinfo()
	{
		yield return new WaitForSeconds(1.0f);
		
		if (m_dicReervedUserInfo.Count <= 0)
		{
			yield break;
		}
		
		if (m_dicWorkingUserInfo.Count > 0)
		{
			yield break;
		}
		
		while (m_listUsersReq != null) {
			yield return null;
		}
		
		// Moves the queued uids into the in-flight set and the marker list before building
		// uid_list from the in-flight keys.
		m_listUsersReq = new List<long>();
		foreach (KeyValuePair<long,int> kvp in m_dicReervedUserInfo) {
			m_dicWorkingUserInfo[kvp.Key]  = 1;
			m_listUsersReq.Add( kvp.Key );
		}
		m_dicReervedUserInfo.Clear();
		
		//-- array
		JSONObject json_user_list = JSONObject.arr;
		foreach (KeyValuePair<long,int> kvp in m_dicWorkingUserInfo) {
			JSONObject j = JSONObject.MakeValue(kvp.Key);
			json_user_list.Add(j);
		}

		JSONObject json = JSONObject.obj;
		if (this.state == LoginState.GUEST)
		{
			json.SetField("guest_uid", guestuid);
			json.SetField("did" , did);
		}
		json.SetField("uid_list", json_user_list);
		
		string req = json.ToString();
		var ret = EvneRen.DRATADEXHub.plugin.AsyncRequest("users", json.ToString(), base.gameObject, "Update_Reserve_userinfo_Callback");
		
		// If the request cannot start, the batch is dropped: its uids are no longer queued or in
		// flight, and the marker is cleared.
		if (ret != 0) {
			if (D.L) Debug.Log("Update_Reserve_userinfo fail: "+ret+", "+req);
			
			m_dicWorkingUserInfo.Clear();
			m_listUsersReq = null;
			yield break;
		}
		
		if (D.L) Debug.Log("Update_Reserve_userinfo success: "+req);
	}
	
	/// <summary>
	/// Clears the in-flight set and caches the returned users. Every requested uid still missing
	/// then gets a "G" placeholder, even when the reply failed, so Reserve_userinfo will skip it
	/// later. The marker is cleared and the batch coroutine restarts to pick up uids reserved
	/// meanwhile.
	/// </summary>
	private void Update_Reserve_userinfo_Callback(string text) {
		if (D.L) ConsoleWrite("Update_Reserve_userinfo_Callback: "+text);
		
		try {
			m_dicWorkingUserInfo.Clear();
			
			JSONObject json = new JSONObject(text);
			if (json.IsExists("error_code") == true) {
				int error_code = json["error_code"].safeInt;
				if (error_code == 0) {
					foreach (JSONObject user in PhpManager.safeList(json["user_list"])) {
						Hub2Manager.Hub2UserList.Set(new Hub2UserInfo(){
							hub_uid = user["uid"].safeLong,
							hub_id = user["id"].safeStr,
							real_name = user["name"].safeStr,
							picture = user["picture"].safeStr,
							country = user["country"].safeStr
						});
					}
				}
			}
		} catch (System.Exception ex) {
			if (D.L) Debug.LogError("Update_Reserve_userinfo_Callback catch: " + ex.Message);
		}
		
		foreach (long _hub_uid in m_listUsersReq) {
			if (Hub2Manager.Hub2UserList.Get(_hub_uid) != null) continue;
			
			Hub2UserInfo i = new Hub2UserInfo();
			i.hub_uid = _hub_uid;
			i.hub_id = "G" + _hub_uid;
			i.real_name = string.Empty;
			i.picture = string.Empty;
			i.country = string.Empty;
			Hub2Manager.Hub2UserList.Set( i );
			if (D.L) Debug.LogError("users, add unknown, " + i.hub_id);
		}
		
		m_listUsersReq = null;

		StartCoroutine(Update_Reserve_userinfo());
	}
	
	/// <summary>
	/// Sends the fixed invite message through the Facebook invite dialog and raises the Facebook
	/// count.
	/// </summary>
	public void Show_facebook_invite_dialog(DelegateFacebookInviteDialog func) {
		if (D.L) Debug.Log("Show_facebook_invite_dialog");
		
		FacebookWorkingBegin();
		
		m_func_facebook_invite_dialog = func;
		
		JSONObject req = JSONObject.obj;
		req.SetField("message", "Invite you!!!");
		var ret = EvneRen.DRATADEXHub.plugin.SocialRequest(EvneRen.SocialService.Facebook, "social/invite_dialog", req.ToString(), base.gameObject, "Show_facebook_invite_dialog_callback");
		
		if (D.L) Debug.Log("ShowFacebookInviteDialogClose ret="+ret);
	}
	
	/// <summary>
	/// The count is lowered only after the type check. Any error answers 0; success answers the
	/// number of entries in receivers.
	/// </summary>
	private void Show_facebook_invite_dialog_callback(string text) {
		if (D.L) ConsoleWrite("Show_facebook_invite_dialog_callback: "+text);
		
		JSONObject json = new JSONObject(text);
		string type = json["type"].safeStr;
		if (type != "social/invite_dialog") {
			if (D.L) Debug.LogError("Show_facebook_invite_dialog_callback type fail: "+type);
			return;
		}
		
		FacebookWorkingEnd("Show_facebook_invite_dialog_callback");
		
		int code = json["error_code"].safeInt;
		if (code != 0) {
			this.m_func_facebook_invite_dialog(0);
			this.m_func_facebook_invite_dialog = null;
			return;
		}

		JSONObject receivers = json["receivers"];
		this.m_func_facebook_invite_dialog(receivers.list.Count);
		this.m_func_facebook_invite_dialog = null;
	}
	
	/// <summary>
	/// Raises the Facebook count and asks the plugin for the user's Facebook profile.
	/// </summary>
	public void Request_facebook_profile(PopupDelegateReturnBool func) {
		FacebookWorkingBegin();

		m_func_facebook_profile = func;
		var ret = EvneRen.DRATADEXHub.plugin.SocialRequest(EvneRen.SocialService.Facebook, "social/request_user_profile", string.Empty, base.gameObject, "Request_facebook_profile_callback");
		if (D.L) Debug.Log("Request_facebook_profile ret="+ret);
	}
	
	/// <summary>
	/// On success the app-scoped id and screen name are set before the caller is answered, so the
	/// share flow can use the name at once.
	/// </summary>
	private void Request_facebook_profile_callback(string text) {
		if (D.L) ConsoleWrite("Request_facebook_profile_callback text=" + text);
		
		JSONObject json = new JSONObject(text);
		string type = json["type"].safeStr;
		if (type != "social/request_user_profile") {
			if (D.L) Debug.LogError("Request_facebook_profile_callback type fail: "+json["type"].safeStr);
			return;
		}
		
		FacebookWorkingEnd("Request_facebook_profile_callback");
		
		int code = json["error_code"].safeInt;
		if (code != 0) {
			m_func_facebook_profile(false);
			m_func_facebook_profile = null;
			return;
		}
		
		this.FacebookAppScopedID = json["uid"].safeStr;
		this.FacebookScreenName = json["screen_name"].safeStr;
		m_func_facebook_profile(true);
		m_func_facebook_profile = null;
		
		if (D.L) Debug.Log("Request_facebook_profile_callback set FacebookAppScopedID="+this.FacebookAppScopedID);
		if (D.L) Debug.Log("Request_facebook_profile_callback set FacebookScreenName="+this.FacebookScreenName);
	}
	
	////////// ////////// //////////
	
	public void Request_facebook_received_invitation(DelegateFacebookReceivedInvitation func) {
		FacebookWorkingBegin();

		m_func_facebook_received_invitation = func;
		
		JSONObject req = JSONObject.obj;
		req.SetField("limit", UserInfo.MaxFacebookReceivedInvitation.ToString());
		var ret = EvneRen.DRATADEXHub.plugin.SocialRequest(EvneRen.SocialService.Facebook, "social/received_invite", req.ToString(), base.gameObject, "Request_facebook_received_invitation_callback");
		
		if (D.L) Debug.Log("Request_facebook_received_invitation ret="+ret);
	}
	
	/// <summary>
	/// Cancel codes are answered as success with the cancel flag set; any other non-zero code
	/// answers (false, false, empty list).
	/// </summary>
	private void Request_facebook_received_invitation_callback(string text) {
		if (D.L) ConsoleWrite("Request_facebook_received_invitation_callback text=" + text);
		
		List<FriendFacebookReceivedInvite> listResult = new List<FriendFacebookReceivedInvite>();
		
		JSONObject json = new JSONObject(text);
		string type = json["type"].safeStr;
		if (type != "social/received_invite") {
			if (D.L) Debug.LogError("Request_facebook_received_invitation_callback type fail: "+json["type"].safeStr);
			return;
		}
		
		FacebookWorkingEnd("Request_facebook_received_invitation_callback");
		
		int code = json["error_code"].safeInt;
		bool byCancel = IsFacebookCancelCode(code);
		if (code != 0 && byCancel == false) {
			m_func_facebook_received_invitation(false, false, listResult);
			m_func_facebook_received_invitation = null;
			return;
		}
		
		// Each entry's sender becomes a FriendFacebookReceivedInvite. The addressee's id and name
		// fill the user's own Facebook fields only while those are still empty.
		foreach (JSONObject triend in PhpManager.safeList(json["data"])) {
			string b_app_name = triend["application"]["name"].safeStr;
			string b_app_id = triend["application"]["id"].safeStr;
			string b_created_time = triend["created_time"].safeStr;
			string b_from_id = triend["from"]["id"].safeStr;
			string b_from_name = triend["from"]["name"].safeStr;
			string b_to_id = triend["to"]["id"].safeStr;
			string b_to_name = triend["to"]["name"].safeStr;
			
			FriendFacebookReceivedInvite value = new FriendFacebookReceivedInvite();
			value.m_strAppScopedID = b_from_id;
			value.m_strScreenName = b_from_name;
			value.m_strDateGMT = b_created_time;
			listResult.Add(value);
			
			if (D.L) Debug.LogError(value.m_strAppScopedID+value.m_strScreenName+value.m_strDateGMT);
			
			if (this.FacebookAppScopedID == string.Empty) {
				this.FacebookAppScopedID = b_to_id;
				
				if (D.L) Debug.Log("Request_facebook_received_invitation_callback set FacebookAppScopedID="+this.FacebookAppScopedID);
			}
			
			if (this.FacebookScreenName == string.Empty) {
				this.FacebookScreenName = b_to_name;
				
				if (D.L) Debug.Log("Request_facebook_received_invitation_callback set FacebookScreenName="+this.FacebookScreenName);
			}
		}
		
		m_func_facebook_received_invitation(true, byCancel, listResult);
		m_func_facebook_received_invitation = null;
	}

	////////// ////////// //////////
	
	private PopupDelegateAction m_func_pgs_login;
	
	/// <summary>
	/// Starts the plugin's PgsLoginProc and keeps the caller's action for
	/// Request_pgs_login_callback.
	/// </summary>
	public void Request_pgs_login(PopupDelegateAction func) {
		m_func_pgs_login = func;
		
		JSONObject json = JSONObject.obj;
		json.SetField("limit", UserInfo.MaxFacebookReceivedInvitation.ToString());
		var ret = EvneRen.DRATADEXHub.plugin.PgsLoginProc(base.gameObject, "Request_pgs_login_callback");
		if (D.L) Debug.Log("Request_pgs_login_callback ret="+ret);
	}
	
	/// <summary>
	/// Calls the stored action whatever the reply text says, then drops it.
	/// </summary>
	private void Request_pgs_login_callback(string text) {
		ConsoleWrite("Request_pgs_login_callback text=" + text);
		m_func_pgs_login();
		m_func_pgs_login = null;
	}
}
