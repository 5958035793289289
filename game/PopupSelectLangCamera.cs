/*
 * Language selection popup: Show pushes it onto the popup stack, marks the current language and
 * fades in a black backdrop, and each language button either refuses with a message while in game
 * or calls ChangeLanguage. When a patch URL is configured, the language needs its font files on
 * disk; missing or mismatched files are downloaded, checked by size and MD5, unpacked, logged to
 * the server and then loaded. Without a URL, OptionInfo.ChangeLanguage makes the change
 * asynchronously while input is locked. Closing pops the popup, runs m_delHide and destroys the
 * object a frame later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class PopupSelectLangCamera : MonoBehaviour, IPopupCamera 
{
	/// <summary>
	/// Receives true when the language was changed.
	/// </summary>
	public delegate void DelegateCommand( bool bYes );
	public DelegateCommand m_delegateCommand = delegate( bool a ) { }; // 변경 완료를 기다린다
	public DelegateCommand m_delCommand = delegate ( bool a ) { }; // 창 선택시 Command
	public delegate void DelegateHide();
	public DelegateHide m_delHide = delegate () { }; // 창 닫음과 동시에 호출

	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteText m_textTitle;
	public SpriteText m_textCloseBtn;
	public UIButton m_btnClose;
	/// <summary>
	/// Indexed by the integer value of a LANGUAGE_OPTION, so each entry's position must match its
	/// language's enum value; entries play "On" or "Off".
	/// </summary>
	public PackedSprite[] m_arrLanguageOnOff;

	/// <summary>
	/// Fades the backdrop over 0.2 s; Update advances it each frame.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	/// <summary>
	/// Fixed to true, so downloads fetch .zip files and progress uses zip sizes.
	/// </summary>
	public static bool USE_UNPACK
	{
		get { return true; }
	}

	public Camera GetCamera()
	{
		return m_camera;
	}
	
	public void OnEscape()
	{
		OnClose();
	}
	
	/// <summary>
	/// Maps fade progress v to backdrop alpha at half strength, so v = 1 gives alpha 0.5. The
	/// backdrop is enlarged and activated when showing begins and deactivated once hiding ends.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void Awake ()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript( this );
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
	}
	
	/// <summary>
	/// Reads the value under key s from an inline JSON string and writes it to the child text mesh
	/// named 12_BTN_TH.
	/// </summary>
	void Start()
	{
		string str = @"{""s"":""ไทย""}";
		JSONObject obj = new JSONObject(str);
		string strValue = obj["s"].safeStr;

		TextMesh[] texts = this.gameObject.GetComponentsInChildren<TextMesh>();
		foreach ( TextMesh txt in texts )
		{
			if(txt.name=="12_BTN_TH")
			{
				txt.text = strValue;
			}
		}
	}

	void Update ()
	{
		m_aniBlack.Update();
	}
	
	/// <summary>
	/// Repeats the Awake setup; Instantiate calls it after the prefab is created.
	/// </summary>
	void Init()
	{
		UnityUtil.SetButtonScript( this );
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
	}
	
	/// <summary>
	/// Sets the title and button text from localization keys; it runs again after a language change
	/// so they show in the new language.
	/// </summary>
	void Reflash()
	{
		m_textTitle.LocalizedText = "#OptionLanguageSetting";
		m_textCloseBtn.LocalizedText = "#ButtonOK";
	}
	
	public void Show()
	{
		PopupCameraManager.Push( this, GetType().ToString() );
		Reflash();
		
		int iSelected = (int)OptionInfo.eLanguage;
		// Only the current language's entry is set to On here; the other entries keep their prefab
		// state.
		m_arrLanguageOnOff[iSelected].PlayAnim("On");
		
		// The fade-in and panel motion start one frame later in ShowAfter.
		StartCoroutine(ShowAfter());
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop( this );
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		yield return null;
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	/// <summary>
	/// Waits a frame, starts the dismiss and fade-out, runs m_delHide, then destroys the object at
	/// once.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delHide();
		
		GameObject.DestroyImmediate(gameObject);
	}

	void OnYes()
	{
		OnClose();
	}
	
	/// <summary>
	/// Escape, Yes and the close button all end here.
	/// </summary>
	void OnClose()
	{
		if (D.L) Debug.Log("OnClose");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		Hide();
	}

	void ShowChangeLanguageFail()
	{
		PopupCamera.InstantiateSimple("#OptionLanguageSettingFail");
	}

	/// <summary>
	/// Each language handler refuses while a game is in progress and otherwise passes its
	/// LANGUAGE_OPTION to ChangeLanguage.
	/// </summary>
	void OnEnglish()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_US;
		ChangeLanguage(eLanguage);
	}

	void OnKorean()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_KO;
		ChangeLanguage(eLanguage);
	}
	
	void OnChinaHant()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ZH_Hant;
		ChangeLanguage(eLanguage);
	}

	void OnChinaHans()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ZH_Hans;
		ChangeLanguage(eLanguage);
	}

	void OnJapan()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_JP;
		ChangeLanguage(eLanguage);
	}
	
	void OnFrance()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_FR;
		ChangeLanguage(eLanguage);
	}
	
	void OnGermany()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_DE;
		ChangeLanguage(eLanguage);
	}
	
	void OnRussia()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_RU;
		ChangeLanguage(eLanguage);
	}
	
	void OnSpain()
	{
		if (D.L) Debug.Log("OnSpain");

		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		if (D.L) Debug.Log("OnSpain2");

		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ES;
		ChangeLanguage(eLanguage);
	}
	
	void OnPortugal()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_PR;
		ChangeLanguage(eLanguage);
	}
	
	void OnIndonesia()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_ID;
		ChangeLanguage(eLanguage);
	}

	void OnThailand()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_TH;
		ChangeLanguage(eLanguage);
	}

	void OnMalaysia()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_MY;
		ChangeLanguage(eLanguage);
	}

	void OnVietnam()
	{
		if( UnityScene.IsInGame )
		{
			ShowChangeLanguageFail();
			return;
		}
		LANGUAGE_OPTION eLanguage = LANGUAGE_OPTION.EN_VN;
		ChangeLanguage(eLanguage);
	}
	
	/// <summary>
	/// Picks one of two paths by whether a patch URL is set.
	/// </summary>
	void ChangeLanguage( LANGUAGE_OPTION eLanguage ) {
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		SResFirstData FirstData = FirstScene.FirstData;

		// Patch path: if the required font files already exist the language switches at once;
		// otherwise they are downloaded first, with an error popup if that fails.
		if (FirstData.m_strNuURL.Length > 0) 
		{
			bool fontExits = LanguageOptionHelper.MustExistsNuPatchFontFile(eLanguage, UserInfo.ExtraProhibitChatwordLanguage);

			if (fontExits) 
			{
				ChangeLanguageSuccess (eLanguage);
				PluginInfo.SetInGameLanguge(OptionInfo.GetLanguage( eLanguage ));
			}
			else 
			{
				StartCoroutine (DownloadMustExistsNuPatchFontFileAfter(eLanguage, delegate () 
				{
					PopupCamera.InstantiateSimple("#Error_ResFail");
				}));
			}
		}
		else {
			// Local path: the button states switch before the result arrives, and a false result
			// leaves them switched while skipping the command, refresh and plugin update.
			int idPrev = (int)OptionInfo.eLanguage;
			int idNext = (int)eLanguage;
			
			m_arrLanguageOnOff[idPrev].PlayAnim("Off");
			m_arrLanguageOnOff[idNext].PlayAnim("On");
			
			if (D.L) Debug.Log("PopupOptionCamera.ChangeLanguage: " + eLanguage + ", id=" + idPrev + " -> " + idNext);
			
			UIManager.SafeLockInput();
			// Input stays locked until the callback reports the result.
			OptionInfo.ChangeLanguage( eLanguage, delegate (bool result) {
				UIManager.SafeUnlockInput();
				if (result == true)
				{
					m_delegateCommand(true);
					Reflash();
					PluginInfo.SetInGameLanguge(OptionInfo.GetLanguage( eLanguage ));
				}
			});
		}
	}	

	/// <summary>
	/// Switches button states, loads the language's font JSON from patch_font under
	/// persistentDataPath, applies the language, refreshes text and sends the server the new
	/// language code. File.ReadAllText throws if the file is absent, so it runs only after the font
	/// files were found or downloaded and verified.
	/// </summary>
	void ChangeLanguageSuccess(LANGUAGE_OPTION eLanguage)
	{
		// idPrev comes from the stored language, read before the change is applied below.
		int idPrev = (int)OptionInfo.eLanguage;
		int idNext = (int)eLanguage;
		
		if (D.L) Debug.LogError("iChangeIdx = " + idNext);

		m_arrLanguageOnOff[idPrev].PlayAnim("Off");
		m_arrLanguageOnOff[idNext].PlayAnim("On");

		if (D.L) Debug.Log("ChangeLanguageSuccess: " + eLanguage + ", id=" + idPrev + " -> " + idNext);

		string patchFileName = LanguageOptionHelper.NuFontJsonFileName(eLanguage);
		string jsonFile = File.ReadAllText(Application.persistentDataPath + "/patch_font/" + patchFileName);
		Localization.LoadFontFromPatchNu(eLanguage, jsonFile );
		OptionInfo.ChangeLanguageForNuPatch (eLanguage);
		m_delegateCommand(true);
		Reflash();
		
		FishingMessenger.Instance.SendChangeLanguage(ChatUIUtil.LangCodeClientToServer((LANGUAGE_OPTION)idNext));
		if (D.L) Debug.Log("ChangeLanguageSuccess: nu font load ok, ver=" + FirstScene.FirstData.m_strNuFontVersion);
		
	}

	/// <summary>
	/// Downloads the required font files that are missing or differ from the server list, then
	/// applies the language. Any download, unpack or hash failure calls funcFail, fills the
	/// progress bar, unlocks input and stops before the language changes.
	/// </summary>
	IEnumerator DownloadMustExistsNuPatchFontFileAfter(LANGUAGE_OPTION lang, PopupDelegateAction funcFail)
	{
		UIManager.SafeLockInput();
		LoadingCamera.BringInDownloadWait ();
			
		// Holds the wait screen for 0.5 s before scanning files.
		TimeHolder timer = new TimeHolder(0.5f);
		do
		{
			timer.Update();
			yield return null;
		} while (timer.IsLive);	
			
		SResFirstData FirstData = FirstScene.FirstData;

		int total_size = 0;
		string url = FirstData.m_strNuURL + FirstData.m_strNuFontVersion + "/";
		string dir = Application.persistentDataPath + "/patch_font/";
			
		Dictionary<string,string> dic_must_exists_fname = LanguageOptionHelper.MakeMustExistsNuPatchFontFile (lang, UserInfo.ExtraProhibitChatwordLanguage);
		List<NuPatchInfo> list_need_nu = new List<NuPatchInfo>();
		Dictionary<string, NuPatchInfo> dic_web = FirstScene.MapNuPatchFont;
		// Only files in the must-exist set are checked; a file is skipped when its size and MD5
		// match, and a missing or unreadable file is caught and queued.
		foreach (KeyValuePair<string,NuPatchInfo> kv in dic_web) {
			NuPatchInfo info = kv.Value;
			
			if (!dic_must_exists_fname.ContainsKey(info.name))
				continue;
			try {
				byte[] bin = File.ReadAllBytes(dir + info.name);

				string local_md5 = PhpManagerUtil.MakeMD5(bin).ToLower();
				string web_md5 = info.md5.ToLower();
				
				if (info.size == bin.Length && web_md5 == local_md5)
				{
					// 변경할 필요 없는 파일
					continue;
				}
			}
			catch (System.Exception) { }
			
			list_need_nu.Add(info);
			// The progress total sums zip sizes because USE_UNPACK is true.
			total_size += (USE_UNPACK? info.zip_size : info.size);
			yield return null;
		}
			
		List<DownloadLog> list_download_log = new List<DownloadLog>();
		float ratio = 0.0f;
		float cur = 0.0f;
		// The total is padded by 10 percent, so the bar stays below full until the final
		// UpdateProgress(1.0f); 1000 bytes to fetch give a total of 1100.
		float total = total_size * 1.1f;
		foreach (NuPatchInfo patch_file in list_need_nu)
		{
			DateTime begin_date = DateTime.Now;
			string full_url = url + patch_file.name;
			if (USE_UNPACK) full_url += ".zip";
			else full_url += ".for_editor.txt";
			WWW web = new WWW(full_url);	
			while (!web.isDone) {
				if (web.error != null) {
					string err = "nu_font download fail: url=" + full_url + ", " + web.error;
					if (D.L) Debug.LogError(err);
					
					LoadingCamera.UpdateProgress(1.0f);
					funcFail();
					UIManager.SafeUnlockInput();
					yield break;
				}
					
				float file_cur = web.progress * (USE_UNPACK? patch_file.zip_size : patch_file.size);
				// Progress is finished bytes plus this file's fraction, and the bar updates only
				// when the ratio changes.
				float ratio2 = (cur + file_cur) / total;
				if (ratio != ratio2)
				{
					ratio = ratio2;
					LoadingCamera.UpdateProgress(ratio);
				}
				yield return null;
			}
				
			// Finished bytes grow by the actual downloaded length, which can differ from the
			// listed zip size.
			cur += web.bytes.Length;
			byte[] bin = null;
			string full_path = dir + patch_file.name;
			if (USE_UNPACK) {
				File.WriteAllBytes(full_path + ".zip", web.bytes);
				// The zip is unpacked beside itself; a null read of the result counts as an unpack
				// failure.
				FishingUnpack.Unpack(full_path + ".zip", full_path);
				bin = UnityUtil.SafeReadAllBytes(full_path);
				if (bin == null) {
					string err = "nu_data unpack fail: path=" + full_path;
					if (D.L) Debug.LogError(err);
					
					LoadingCamera.UpdateProgress(1.0f);
					funcFail();
					UIManager.SafeUnlockInput();
					yield break;
				}
			} else {
				File.WriteAllBytes(full_path, web.bytes);	
				bin = web.bytes;
			}
				
			string web_md5 = PhpManagerUtil.MakeMD5 (bin).ToLower();
			string patch_md5 = patch_file.md5.ToLower();
			// The unpacked file must match the listed uncompressed size and MD5, compared in lower
			// case.
			if (patch_file.size == bin.Length && patch_md5 == web_md5) {
				// 원래 길이/해시와 맞다
			} else {
				string err = "nu_font hash fail: url=" + patch_file.name + ", web=" + bin.Length + ", " + web_md5 
					+ ", hash=" + patch_file.size + ", " + patch_file.md5 + ", url=" + full_url;
				if (D.L) Debug.LogError(err);
				
				LoadingCamera.UpdateProgress(1.0f);
				funcFail();
				UIManager.SafeUnlockInput();
				yield break;
			}
				
			// 다운로드 로그 만든 것 보낸다
			DownloadLog download_log = new DownloadLog();
			download_log.url = full_url;
			download_log.size = web.bytes.Length;
			download_log.end_date = DateTime.Now;
			// The delay covers the time from the request's start to here, unpacking and hashing
			// included; wifi is true when reachability is local-area network.
			download_log.delay = download_log.end_date.Subtract(begin_date).TotalSeconds;
			download_log.wifi = (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
			list_download_log.Add(download_log);
		}

		// Logs are sent only when something was downloaded, and the reply is ignored.
		if (list_download_log.Count > 0)
		{
			SReqDownloadLog req = new SReqDownloadLog();
			foreach (DownloadLog log in list_download_log)
			{
				req.log_list.Add(log);
			}
				
			// 다운로드 로그 보낸다
			PhpManager.Instance.SendSimple(req, delegate(bool a, SResDownloadLog b) { });
		}

		// Also runs when no file needed downloading.
		ChangeLanguageSuccess(lang);
			
		LoadingCamera.UpdateProgress(1.0f);
		UIManager.SafeUnlockInput();
	}

	/// <summary>
	/// Loads the popup prefab and returns its script after Init, or destroys the object and returns
	/// null when the prefab lacks the script.
	/// </summary>
	public static PopupSelectLangCamera Instantiate () {

		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupSelectLangCamera");
		GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
		PopupSelectLangCamera script = obj.GetComponent<PopupSelectLangCamera>();
		
		if (null == script)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupSelectLangCamera) -> GetComponent<PopupSelectLangCamera>() fail");
			
			UnityEngine.Object.Destroy(obj);
			return null;
		}
		
		script.Init();
		return script;
	}
}
