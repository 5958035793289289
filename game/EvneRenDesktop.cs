// Stand-in for the sign-in hub's platform bridge on a desktop (EvneRenAndroid is the Android form).
// This form answers on this machine for the guest of this device and, once the guest has signed in
// (bound to a member), for the device's member, which it keeps in the device's settings; what only
// the hub service knows (the users, the friend requests) it asks the service's stand-in, beside the
// gateway's. Each answer is the JSON text the hub sends, delivered to the named method of the
// callback object with SendMessage, as the Android bridge does.
using UnityEngine;
using EvneRen;

public class EvneRenDesktop : EvneRen.IEvneRen
{
	/// <summary>
	/// The guest of this device: its uid and device id follow from the device's unique id, so a
	/// guest created in one run signs in again in the next.
	/// </summary>
	private static long GuestUID
	{
		get { return UnityUtil.MakeHubUID(SystemInfo.deviceUniqueIdentifier); }
	}

	/// <summary>
	/// The member signed in on this device (kept across starts), 0 while it is a guest.
	/// </summary>
	private static long MemberUID
	{
		get { long uid; return long.TryParse(PlayerPrefs.GetString("hub_member_uid", string.Empty), out uid) ? uid : 0; }
	}

	/// <summary>
	/// Asks the hub service (at the gateway's server, /hub/) a request for this device; null when it
	/// can't be reached.
	/// </summary>
	private static JSONObject Service(string requestName, JSONObject param)
	{
		string gateway = System.Environment.GetEnvironmentVariable("GAME_GATEWAY_URL");
		if (string.IsNullOrEmpty(gateway))
			return null;
		param.SetField("did", Hub2Manager.EditorDID);
		try {
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient()) {
				System.Net.Http.StringContent body = new System.Net.Http.StringContent(param.ToString());
				string text = http.PostAsync(new System.Uri(new System.Uri(gateway), "/hub/" + requestName), body).Result.Content.ReadAsStringAsync().Result;
				return new JSONObject(text);
			}
		} catch (System.Exception ex) {
			if (D.L) Debug.LogError("EvneRenDesktop.Service " + requestName + ": " + ex.Message);
			return null;
		}
	}

	private static JSONObject Answer(string type, int error_code)
	{
		JSONObject json = JSONObject.obj;
		json.SetField("type", type);
		json.SetField("error_code", error_code);
		return json;
	}

	private static int Reply(GameObject callbackObject, string callbackFunction, JSONObject json)
	{
		callbackObject.SendMessage(callbackFunction, json.ToString());
		return ErrorCode.SUCCESS;
	}

	public int Initialize()
	{
		return ErrorCode.SUCCESS;
	}

	public int InitializeEx()
	{
		return ErrorCode.SUCCESS;
	}

	public int Uninitialize()
	{
		return ErrorCode.SUCCESS;
	}

	/// <summary>
	/// The device's member signs in (the hub service is told which member this device is); with no
	/// member the sign-in ends as closed by the user.
	/// </summary>
	public int Auth(GameObject callbackObject, string callbackFunction)
	{
		if (MemberUID == 0)
			return Reply(callbackObject, callbackFunction, Answer("auth", ErrorCode.DIALOG_CLOSE));
		JSONObject param = JSONObject.obj;
		param.SetField("uid", MemberUID);
		param.SetField("id", Hub2Manager.EditorID);
		param.SetField("name", Hub2Manager.EditorID);
		Service("auth", param);
		JSONObject json = Answer("auth", ErrorCode.SUCCESS);
		json.SetField("did", Hub2Manager.EditorDID);
		json.SetField("sessionkey", Hub2Manager.EditorEmail);
		json.SetField("auth_by", "hub");
		return Reply(callbackObject, callbackFunction, json);
	}

	public int Logout(GameObject callbackObject, string callbackFunction)
	{
		PlayerPrefs.SetString("hub_member_uid", string.Empty);
		return Reply(callbackObject, callbackFunction, Answer("logout", ErrorCode.SUCCESS));
	}

	/// <summary>
	/// The hub login view's sign-in: the member account of this device (the editor's member) is the
	/// candidate the guest becomes.
	/// </summary>
	public int GuestAcquireUid(GameObject callbackObject, string callbackFunction)
	{
		JSONObject json = Answer("guest/acquire_uid", ErrorCode.SUCCESS);
		json.SetField("uid", Hub2Manager.EditorUID);
		return Reply(callbackObject, callbackFunction, json);
	}

	/// <summary>
	/// The guest is bound to the member: the device is the member's from now on.
	/// </summary>
	public int GuestBind(string guestUid, string candidateUid, GameObject callbackObject, string callbackFunction)
	{
		PlayerPrefs.SetString("hub_member_uid", candidateUid);
		JSONObject json = Answer("guest/bind", ErrorCode.SUCCESS);
		json.SetField("guest_uid", guestUid);
		json.SetField("uid", candidateUid);
		return Reply(callbackObject, callbackFunction, json);
	}

	/// <summary>
	/// No hub page can be shown: the dialog closes at once.
	/// </summary>
	public int ShowDialog(string relativePath, GameObject callbackObject, string callbackFunction)
	{
		return Reply(callbackObject, callbackFunction, Answer(relativePath, ErrorCode.DIALOG_CLOSE));
	}

	public int AsyncRequest(string requestName, string param, GameObject callbackObject, string callbackFunction)
	{
		JSONObject json = Answer(requestName, ErrorCode.SUCCESS);
		string uid = GuestUID.ToString();
		switch (requestName)
		{
		case "device/registered":
			// A device bound to a member signs in as that member, otherwise as a guest.
			json.SetField("is_registered", MemberUID != 0);
			break;
		case "guest/create":
		case "guest/auth":
			// the hub service is told which guest this device is (its users' records name it)
			JSONObject jguest = JSONObject.obj;
			jguest.SetField("guest_uid", GuestUID);
			Service("guest", jguest);
			if (requestName == "guest/create")
				json.SetField("guest_uid", uid);
			else
				json.SetField("is_auth", new JSONObject(param)["guest_uid"].safeLong == GuestUID);
			json.SetField("did", Hub2Manager.EditorDID);
			break;
		case "user/me":
			json.SetField("uid", MemberUID != 0 ? MemberUID : GuestUID);
			json.SetField("id", MemberUID != 0 ? Hub2Manager.EditorID : "G" + uid);
			json.SetField("name", MemberUID != 0 ? Hub2Manager.EditorID : "G" + uid);
			json.SetField("fbid", string.Empty);
			json.SetField("picture", string.Empty);
			json.SetField("country", string.Empty);
			json.SetField("email", string.Empty);
			break;
		case "friends":
		case "friends/game":
		case "friends/other":
			// A guest has no friends on the hub.
			json.SetField("friend_list", JSONObject.arr);
			break;
		case "users":
		case "friends/request":
		case "friends/reject_request":
			// known to the hub service only
			JSONObject answer = Service(requestName, new JSONObject(param));
			if (answer == null)
				return ErrorCode.NOTSUP;
			answer.SetField("type", requestName);
			json = answer;
			break;
		default:
			return ErrorCode.NOTSUP;
		}
		return Reply(callbackObject, callbackFunction, json);
	}

	public int SocialRequest(string socialService, string requestName, string param, GameObject callbackObject, string callbackFunction)
	{
		return ErrorCode.SOCIAL_NOTSUP;
	}

	public int PgsLoginProc(GameObject callbackObject, string callbackFunction)
	{
		return ErrorCode.NOTSUP;
	}

	public int GetIsPGS()
	{
		return ErrorCode.SOCIAL_PGS_FALSE;
	}

	public int SetOption(string key, string value)
	{
		return ErrorCode.SUCCESS;
	}
}
