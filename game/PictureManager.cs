using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads user pictures: the profile picture (by hub user or by picture url), the country flag of
/// a hub user and any image url. Downloaded textures are kept by url for the session. The
/// callback gets null when nothing could be loaded.
/// </summary>
public class PictureManager : MonoBehaviour
{
	public delegate void DelegateTexture(Texture tex);

	/// <summary>
	/// Seconds a profile download may take.
	/// </summary>
	const float PROFILE_TIMEOUT = 10.0f;
	/// <summary>
	/// Country flags are textures in Resources, named by the hub's country code.
	/// </summary>
	const string FLAG_PATH = "UI/CountryFlag/";

	static PictureManager s_instance = null;
	public static PictureManager Instance {
		get {
			if (s_instance == null) {
				s_instance = new GameObject("@PictureManager") { layer = UnityLayer.Hide }.AddComponent<PictureManager>();
				GameObject.DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	public Texture m_texDefaultProfilePicture = null;

	Dictionary<string, Texture> m_mapTexture = new Dictionary<string, Texture>();

	public void RequestProfile(long hub_uid, DelegateTexture func)
	{
		GetHubUser(hub_uid, delegate(Hub2UserInfo user) {
			if (user == null) { func(null); return; }
			RequestProfile(user.picture, func);
		});
	}

	public void RequestProfile(string url, DelegateTexture func)
	{
		RequestURL(url, PROFILE_TIMEOUT, func);
	}

	public void RequestCountryFlag(long hub_uid, DelegateTexture func)
	{
		GetHubUser(hub_uid, delegate(Hub2UserInfo user) {
			if (user == null || string.IsNullOrEmpty(user.country)) { func(null); return; }
			func(Resources.Load(FLAG_PATH + user.country.ToLower()) as Texture);
		});
	}

	public void RequestURL(string url, float fTimeout, DelegateTexture func)
	{
		if (string.IsNullOrEmpty(url)) { func(null); return; }
		if (m_mapTexture.ContainsKey(url)) { func(m_mapTexture[url]); return; }
		StartCoroutine(DownloadAfter(url, fTimeout, func));
	}

	IEnumerator DownloadAfter(string url, float fTimeout, DelegateTexture func)
	{
		WWW web = new WWW(url);
		float start = Time.realtimeSinceStartup;
		while (web.isDone == false)
		{
			yield return null;
			if (Time.realtimeSinceStartup - start > fTimeout)
			{
				if (D.L) Debug.LogError("PictureManager: time over, url=" + url);
				func(null);
				yield break;
			}
		}
		if (string.IsNullOrEmpty(web.error) == false || web.texture == null)
		{
			if (D.L) Debug.LogError("PictureManager: load fail, url=" + url + ", error=" + web.error);
			func(null);
			yield break;
		}
		m_mapTexture[url] = web.texture;
		func(web.texture);
	}

	delegate void DelegateHubUser(Hub2UserInfo user);

	/// <summary>
	/// The hub user info, asked from the hub when not known yet.
	/// </summary>
	void GetHubUser(long hub_uid, DelegateHubUser func)
	{
		Hub2UserInfo user = Hub2Manager.Instance.GetHub2UserInfo(hub_uid);
		if (user != null) { func(user); return; }
		List<long> list = new List<long>();
		list.Add(hub_uid);
		Hub2Manager.Instance.Request_users(list, delegate(bool success, Dictionary<long, Hub2UserInfo> users) {
			Hub2UserInfo u = null;
			if (success && users != null)
				users.TryGetValue(hub_uid, out u);
			func(u);
		});
	}
}
