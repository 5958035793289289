// Stand-in for the sign-in hub's platform bridge on a desktop (EvneRenAndroid is the Android form).
// The hub service can't be had here: this form answers on this machine as a guest user of this
// device. Each answer is the JSON text the hub sends, delivered to the named method of the callback
// object with SendMessage, as the Android bridge does.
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
	/// A desktop has no member account to sign in with: the sign-in ends as closed by the user.
	/// </summary>
	public int Auth(GameObject callbackObject, string callbackFunction)
	{
		return Reply(callbackObject, callbackFunction, Answer("auth", ErrorCode.DIALOG_CLOSE));
	}

	public int Logout(GameObject callbackObject, string callbackFunction)
	{
		return Reply(callbackObject, callbackFunction, Answer("logout", ErrorCode.SUCCESS));
	}

	public int GuestAcquireUid(GameObject callbackObject, string callbackFunction)
	{
		return ErrorCode.NOTSUP;
	}

	public int GuestBind(string guestUid, string candidateUid, GameObject callbackObject, string callbackFunction)
	{
		return ErrorCode.NOTSUP;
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
			// The device is bound to no member account, so it signs in as a guest.
			json.SetField("is_registered", false);
			break;
		case "guest/create":
			json.SetField("guest_uid", uid);
			json.SetField("did", Hub2Manager.EditorDID);
			break;
		case "guest/auth":
			JSONObject jparam = new JSONObject(param);
			json.SetField("is_auth", jparam["guest_uid"].safeLong == GuestUID);
			json.SetField("did", Hub2Manager.EditorDID);
			break;
		case "user/me":
			json.SetField("uid", GuestUID);
			json.SetField("id", "G" + uid);
			json.SetField("name", "G" + uid);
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
