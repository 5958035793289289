/*
 * Drives the title scene from launch to the main scene. It builds a small string table from
 * font_mini.txt, plays the logo and tap-to-start animations, then, on a tap or once by itself per
 * process, runs a long asynchronous chain. The chain asks the server for first data, registers the
 * device, downloads and verifies patch files, and logs in as a guest or hub user. It then sends
 * the session, login, device and live sync, friend and guild requests, prepares tutorials,
 * effects, fonts and chat words, and switches to the main scene. Each step is a coroutine or
 * request callback that starts the next one; a failure calls LoginFail, which returns the scene to
 * waiting for a tap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Must sit on an object that also has a Camera, because Start and ResizeBackground call
/// GetComponent&lt;Camera&gt;() and read its orthographic size and world-space resolution.
/// </summary>
public class FirstScene : MonoBehaviour
{
    public const bool USE_UNPACK = true;
    /// <summary>
    /// Batch size for the SReqDownloadLog requests sent at the end of PatchDownloadAfter. For
    /// example, 95 collected logs go out as requests of 40, 40 and 15, one frame apart.
    /// </summary>
    public const int MaxSendDownloadLog = 40;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no title scene is alive.
	/// </summary>
	public static FirstScene Instance = null;
	public static List<string> ServerNotice = new List<string>();
	/// <summary>
	/// These three values are read only when the hub session reply carries return code 317.
	/// Block_endDate is treated as seconds left. Its default of -1 divides down to 0 days and 0
	/// hours, and it is not raised to one hour because it is not above zero.
	/// </summary>
	public static string Block_case = string.Empty;
	public static string Block_toContact = string.Empty;
	public static int Block_endDate = -1;

    /// <summary>
    /// Reply to SReqFirstData, stored by StartLoginAfter before its device, version and maintenance
    /// checks. This lets the store-link popup callback and every later patch step read URLs,
    /// versions and font settings from it.
    /// </summary>
    public static SResFirstData FirstData = null;
    /// <summary>
    /// Filled by the font pass of NuPatchDownload.Download near the end of PatchDownloadAfter; it
    /// is replaced with a new empty dictionary on every run.
    /// </summary>
    public static Dictionary<string, NuPatchInfo> MapNuPatchFont = null;
    /// <summary>
    /// Maps a key to its text in the current language. It is built in Start and set back to null in
    /// GoMainAfter, after which GetFontMiniLocal returns empty strings and ExistsFontMiniLocal
    /// returns false.
    /// </summary>
    public static Dictionary<string, string> MapLocal = null;
	public static bool UseSyncDevice = false;
	public static bool LoginSuccess = false;
    /// <summary>
    /// Because this field is static, only the first title scene of a process starts login by itself
    /// when the logo fade ends. Later visits in the same process wait for a tap.
    /// </summary>
    public static bool AutoStartFirst = true;

    /// <summary>
    /// Result callback for PatchNuDataAfter and PatchNuFontAfter; the string is either an error
    /// text or a short status such as "same".
    /// </summary>
    private delegate void DelegatePatchResult(bool success, string error);

    /// <summary>
    /// Stages that follow the patch download. SetLoading_DownloadCompleteSeq divides a stage's
    /// ordinal by Max (6), so LoadGameData_End fills the bar to 2/6. The order of the members is
    /// therefore the order in which the bar grows.
    /// </summary>
    private enum DownloadComplateSeq
    {
        DownloadComplate = 0,
        LoadSound_End,
        LoadGameData_End,
        HubLogin_Begin,
        HubLogin_End,
        HubSession_Begin,
        Max
    }
    /// <summary>
    /// Stages of the server login, shown on the bar as ordinal / Max (7). ResHub_End is 0, so the
    /// bar starts empty after the hub session; ResLogin_End shows 1/7; GoMainAfter passes Max
    /// itself to fill the bar.
    /// </summary>
    private enum LoginSeq
    {
        ResHub_End = 0,
        ResLogin_End,
        ResSyncDevice_End,
        ResSyncLive_End,
        ResFriendV4GetList_End,
        ResFriendV4Sync_End,
        ResGuildUpdate_End,
        Max
    }

    public UIButton m_btnBackground;
	public SpriteRoot m_imgLogoDefault;
	public SpriteRoot m_imgLogoJP;
	public SpriteRoot m_imgLogoKR;
	public SpriteRoot m_imgLogoRU;
	public SpriteRoot m_imgLogoCH_Hant;
	public SpriteRoot m_imgLogoCH_Hans;
	public SpriteRoot m_imgWhiteScreen;
	public SpriteRoot m_imgGoogleSplitScreen;
	public SpriteRoot m_imgAllIcon;

	public Transform m_tmLoading;
	public SpriteRoot m_imgLoadingEmpty;
	public SpriteRoot m_imgLoadingFull;
	public TextMesh m_textLoading;
	public TextMesh m_textLoadingShadow;
    public SpriteText m_stxtLoading;
    public SpriteText m_stxtLoadingShadow;

	public TextMesh m_textCopyright;
	public TextMesh m_textCopyrightShadow;

	public TextMesh m_textChina_Number;
	public TextMesh m_textChina_NumberShadow;
	public TextMesh m_textChina_Rull01;
	public TextMesh m_textChina_Rull01Shadow;

	public Transform m_tmTouchToStart;
	public TextMesh m_textTouchToStart;
	public TextMesh m_textTouchToStartShadow;
    public SpriteText m_stxtTouchToStart;
    public SpriteText m_stxtTouchToStartShadow;

    /// <summary>
    /// The two TimeAnimations are built in Start, and every one of the three animations is advanced
    /// once per frame by Update.
    /// </summary>
    private TimeAnimation m_aniWhiteScreen;
    private TimeAnimation m_aniTitleImage;
    private LoopAnimation m_aniTouchToStart;

	/// <summary>
	/// Holds GoMainAfter back while server notices are on screen. ShowServerNoticeEndAfter clears
	/// it 0.3 s after the queue runs dry.
	/// </summary>
	private bool m_bBlockGoToMainTitle = false;
	private bool m_bLoginComplete = false;

	/// <summary>
	/// Each wrapper holds a TextMesh pair and a SpriteText pair (text and shadow), so one Text
	/// assignment updates both rendering paths.
	/// </summary>
	private DynamicOrBitmapText m_dbtxtLoading = null;
	private DynamicOrBitmapText m_dbtxtTouchToStart = null;

    /// <summary>
    /// Resets per-session state before any other step: options reload, user data and its crypt
    /// state, game data, dynamic fonts, guild event handlers, the popup error flag and the chat
    /// login. A return to this scene therefore starts a login from a blank state.
    /// </summary>
    void Awake ()
    {
        Instance = this;
        // A loading overlay left up by the previous scene is pushed to a full bar rather than left
        // part-way.
        if (LoadingCamera.IsShow)
        {
            LoadingCamera.UpdateProgress(1.0f);
        }

        // load option
        OptionInfo.LoadOptionData(false);

        // nothing
        PhpManager.Instance.Nothing();

        // clear userinfo
        UserInfo.Instance.Clear();
        UserInfo.ClearStaticCrypt();
        GameData.Unload();

        // font clear
        DynamicFontLoader.Clear();

		// event callback clear
		GuildInfo.ClearNewEventHandler();

		PopupCamera.DoNotShowResponseError = false;

		FishingMessenger.LogoutChat();

		// Both text wrappers are cleared at once, so no stale text shows before Start fills them
		// from the string table.
		m_dbtxtLoading = new DynamicOrBitmapText(new TextMesh[]{ m_textLoading, m_textLoadingShadow }, new SpriteText[]{ m_stxtLoading, m_stxtLoadingShadow });
		{
			m_dbtxtLoading.Text = string.Empty;
		}
		m_dbtxtTouchToStart = new DynamicOrBitmapText(new TextMesh[]{ m_textTouchToStart, m_textTouchToStartShadow }, new SpriteText[]{ m_stxtTouchToStart, m_stxtTouchToStartShadow });
		{
			m_dbtxtTouchToStart.Text = string.Empty;
		}
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Back-key quit prompt. While the main localization table lacks #PopupQuit (it is not loaded
    /// yet), the popup is built from font_mini strings and only offers quitting. Otherwise a
    /// two-button popup is used: the first button quits and the second opens the more-games dialog.
    /// </summary>
    public void OnSceneEscape()
    {
        if (Localization.IsExists("#PopupQuit") == false)
        {
            if (D.L) { Debug.LogError("OnSceneEscape: Localization is not loaded, use ttf"); }
            PopupFirstSceneCamera.ShowSTXT(GetFontMiniLocal("#PopupTitle_Notice"), GetFontMiniLocal("#PopupQuit"), GetFontMiniLocal("#ButtonQuit"),
                delegate(bool yes)
                {
                    if (D.L) { Debug.Log("PopupQuit: yes=" + yes); }
                    if (yes)
                    {
                        Application.Quit();
                    }
                }
            );
        }
        else
        {
            PopupCamera2 popup = PopupCamera2.Instantiate();
            popup.SetBtnColor(PopupCamera2.BTN_COLOR.Blue, PopupCamera2.BTN_COLOR.Red);
            popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
            popup.m_textContents.LocalizedText = "#PopupQuit";
            popup.m_buttonYes1.LocalizedText = "#ButtonQuit";
            popup.m_buttonYes2.LocalizedText = "#MoreGames";
            // An empty hide delegate is given, so closing the popup does nothing beyond hiding it.
            popup.m_delegateHide = delegate(PopupCamera2 a)
            {
            };
            popup.m_delegateCommand = delegate(PopupCamera2 p, bool bYes1, bool bYes2)
            {
                p.Hide();
                if(bYes1)
                {
                    Application.Quit();
                }else
                {
                    Hub2Manager.Instance.ShowMoreGamesDialog();
                }
            };
            popup.Show();
        }
    }

	/// <summary>
	/// The argument is a font_mini key. A key missing from MapLocal is shown as-is, because
	/// GetFontMiniLocal falls back to the key as the format.
	/// </summary>
	private void SetLoadingText(string text)
	{
		m_dbtxtLoading.Text = GetFontMiniLocal(text);
	}

	// 로고 폰트 모두 낚시전용폰트....
    IEnumerator Start()
    {
		// layer 이미지 안날라오는 문제 수정
		m_imgAllIcon.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		// Every logo, and the China-only texts further down, start on 3DUI_BACK_SCROLL. Later code
		// moves exactly one logo, and on Simplified Chinese the China texts, to 3DUI_BACK_FADEOUT.
		m_imgLogoDefault.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgLogoKR.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgLogoJP.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgLogoCH_Hant.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgLogoCH_Hans.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgLogoRU.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");

		m_textCopyright.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		m_textCopyrightShadow.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");

		m_textChina_Number.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_textChina_NumberShadow.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_textChina_Rull01.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_textChina_Rull01Shadow.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");

		m_textTouchToStart.characterSize = 1.5f;
		m_textTouchToStartShadow.characterSize = 1.5f;

		m_textLoading.characterSize = 1.5f;
		m_textLoadingShadow.characterSize = 1.5f;

		m_imgWhiteScreen.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_imgGoogleSplitScreen.SetSize(50.62023f, 7.952423f);
		m_imgGoogleSplitScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		m_imgAllIcon.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");

		//구글일 경우 splitscreen 활성화, 로고이미지 가림
		if ( PluginCommonSetting.IsGoogle )
		{
			m_imgGoogleSplitScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}

		Vector3 pos = m_imgGoogleSplitScreen.transform.localPosition;
		pos.z = 40.0f;
		m_imgGoogleSplitScreen.transform.localPosition = pos;

		m_tmLoading.gameObject.SetActive(false);

        // The white screen is stretched to 1.1 times the view so its edges never show. On Apple it
        // starts fully transparent and the background is made opaque instead.
        UnityUtil.SetFullSizeMore(m_imgWhiteScreen, 1.1f);
        m_imgWhiteScreen.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        m_imgWhiteScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
        bool use_white_screen = false;
		if ( PluginCommonSetting.IsApple )
		{
            use_white_screen = true;
		}

        if (use_white_screen)
        {
            m_imgWhiteScreen.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            m_imgWhiteScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
            m_btnBackground.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        pos = m_imgWhiteScreen.transform.localPosition;
        pos.z = 41.0f;
        m_imgWhiteScreen.transform.localPosition = pos;

		// resize
        UnityUtil.SetFullSizeMore(m_imgWhiteScreen, 1.1f);
        m_imgWhiteScreen.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        m_imgWhiteScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
        use_white_screen = false;
		if ( PluginCommonSetting.IsApple )
		{
            use_white_screen = true;
		}

        if (use_white_screen)
        {
            m_imgWhiteScreen.Color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            m_imgWhiteScreen.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
            m_btnBackground.Color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }

        pos = m_imgWhiteScreen.transform.localPosition;
        pos.z = 41.0f;
        m_imgWhiteScreen.transform.localPosition = pos;

        // white screen                
        m_aniWhiteScreen = new TimeAnimation(1.0f,
            delegate(float v, TimeAnimation.Ani ani)
            {
    			if ( PluginCommonSetting.IsGoogle )
				{
					Color colorWhiteScreen = m_imgWhiteScreen.Color;
					colorWhiteScreen.a = v;
					m_imgWhiteScreen.Color = colorWhiteScreen;

					Color colorAnotherRogo = m_imgGoogleSplitScreen.Color;
					colorAnotherRogo.a = v;
					m_imgGoogleSplitScreen.Color = colorAnotherRogo;
				}else
				{
					Color color = m_imgWhiteScreen.Color;
					color.a = v;
	                m_imgWhiteScreen.Color = color;
					m_imgAllIcon.Color = color;
				}

            }
        );

        // play sound
		if ( PluginCommonSetting.IsGoogle )
		{
			m_aniWhiteScreen.ShowJust();
		}
		else if (IntroInfo.IsShowIntroMovie())
        {
			if ( PluginCommonSetting.IsGoogle )
			{
				m_aniWhiteScreen.ShowJust();
			}
			else
			{
	            m_aniWhiteScreen.ForcedShow();
			}
				
        }
        else
        {
            m_aniWhiteScreen.HideJust();
        }

        // font
		string font_mini_url = "jar:file://" + Application.dataPath + "!/assets/font_mini.txt";
        WWW font_mini_web = new WWW(font_mini_url);
        yield return font_mini_web;

		// set language local file
		LANGUAGE_OPTION lang = OptionInfo.eLanguage;
		
		string font_mini_text = font_mini_web.text;
        MapLocal = new Dictionary<string, string>();

		// Each StringData entry holds its key in m1 and one column per language; the language
		// option picks the column. Any language not listed reads m3. If a key appears twice, the
		// later entry wins because the map uses indexer assignment.
		JSONObject jlist = new JSONObject(font_mini_text);
		foreach (JSONObject jitem in jlist["StringData"].list)
		{
			string key = jitem["m1"].safeStr;
			string val = null;

			if (lang == LANGUAGE_OPTION.EN_KO)
			{
				val = jitem["m2"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_ZH_Hant)
			{
				val = jitem["m4"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_ZH_Hans)
			{
				val = jitem["m5"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_JP)
			{
				val = jitem["m6"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_RU)
			{
				val = jitem["m7"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_PR)
			{
				val = jitem["m8"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_ID)
			{
				val = jitem["m9"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_DE)
			{
				val = jitem["m10"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_ES)
			{
				val = jitem["m11"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_TH)
			{
				val = jitem["m12"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_FR)
			{
				val = jitem["m13"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_MY)
			{
				val = jitem["m14"].safeStr;
			}
			else if (lang == LANGUAGE_OPTION.EN_VN)
			{
				val = jitem["m15"].safeStr;
			}
			else
			{
				val = jitem["m3"].safeStr;
			}
			MapLocal[key] = val;
		}

		// Brings only the chosen language's logo forward, with the default logo for every other
		// language. Korean also keeps the all-icon image on the back layer.
		if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_KO)
		{
			m_imgLogoKR.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
			m_imgAllIcon.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_SCROLL");
		}
		else if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_JP)
		{
			m_imgLogoJP.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}
		else if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ZH_Hant)
		{
			m_imgLogoCH_Hant.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}
		else if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ZH_Hans)
		{
			m_imgLogoCH_Hans.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}
		else if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_RU)
		{
			m_imgLogoRU.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}
		else
		{
			m_imgLogoDefault.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}

        // title image
        m_aniTitleImage = new TimeAnimation(1.5f,
            delegate(float v, TimeAnimation.Ani ani)
            {
                Color color = m_btnBackground.Color;
                color.a = v;
				m_imgLogoKR.Color = color;
				m_imgLogoJP.Color = color;
				m_imgLogoDefault.Color = color;
				m_imgLogoCH_Hant.Color = color;
				m_imgLogoCH_Hans.Color = color;
				m_imgAllIcon.Color = color;
				// The Russian logo is checked for null here, unlike the other logos.
				if(m_imgLogoRU != null)
				{
					m_imgLogoRU.Color = color;
				}

                if (ani == TimeAnimation.Ani.EndShow)
                {
                    m_btnBackground.methodToInvoke = "OnTouchToStart";
                    m_tmTouchToStart.gameObject.SetActive(true);
                    m_aniTouchToStart.Play();
                    // Auto-start goes through the same DoTouchToStart guards as a tap, but with
                    // user_input false, so no confirm sound plays.
                    if (AutoStartFirst)
                    {
                        AutoStartFirst = false;
                        DoTouchToStart(false);
                    }
                }
            }
        );
        m_aniTitleImage.HideJust();

        // touch to start
		pos = m_tmTouchToStart.transform.localPosition;
		// An orthographic size is half the view height, so -size + 13.5 places the prompt 13.5
		// units above the bottom edge. For example, a size of 100 gives y = -86.5.
		pos.y = -GetComponent<Camera>().orthographicSize + 13.5f;
		m_tmTouchToStart.transform.localPosition = pos;
		m_tmTouchToStart.gameObject.SetActive(false);
		m_textTouchToStart.gameObject.SetActive(true);
        // Blink loop: the callback shows the prompt text when v is 0 and hides it when v is 1.
        m_aniTouchToStart = new LoopAnimation(1,
            delegate(float v)
            {
                if (v == 0)
                {
                    m_textTouchToStart.gameObject.SetActive(true);
                }
                else if (v == 1)
                {
                    m_textTouchToStart.gameObject.SetActive(false);
                }
            }
        );
        // Kept stopped until the logo fade ends. LoginFail reads IsPlay to decide whether to bring
        // the prompt back.
        m_aniTouchToStart.Stop();

        // loading
        pos = m_tmLoading.transform.localPosition;
        // Uses the same bottom offset as the prompt, because the loading bar replaces the prompt
        // in the same spot once login begins.
        pos.y = -GetComponent<Camera>().orthographicSize + 13.5f;
        m_tmLoading.transform.localPosition = pos;
        m_tmLoading.gameObject.SetActive(false);
        m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);
        SetLoadingText("#FirstScene_Downloading");

        // background
        ResizeBackground();

        m_dbtxtTouchToStart.Text = GetFontMiniLocal("#FirstScene_TapToStart");

        // Started as a separate coroutine so that Start finishes; StartAfter then waits one more
        // frame before its work.
        StartCoroutine(StartAfter());
    }

	/// <summary>
	/// Returns false until Start has built the table and again after GoMainAfter clears it.
	/// </summary>
	public static bool ExistsFontMiniLocal(string key)
	{
		if (MapLocal == null)
		{
			return false;
		}
		return MapLocal.ContainsKey(key);
	}

    /// <summary>
    /// Looks up the key as a format and translates each argument that is itself a key. For example,
    /// with "#A" mapped to "Size {0}" and "#B" mapped to "big", GetFontMiniLocal("#A", "#B") gives
    /// "Size big". A key not in the map is used as its own format.
    /// </summary>
    public static string GetFontMiniLocal(string key, params string[] args)
    {
		string text = string.Empty;

        if (MapLocal == null)
        {
			if (D.L) { Debug.LogError("SetFontMiniLocal: MapLocal is null, key=" + key); }
			return text;
        }

        string format = key;
        if (MapLocal.ContainsKey(key))
        {
            format = MapLocal[key];
        }

        object[] objs = new object[args.Length];
        for (int i = 0; i < args.Length; ++i)
        {
            objs[i] = args[i];
            if (MapLocal.ContainsKey(args[i]))
            {
                objs[i] = MapLocal[args[i]];
            }
        }

		// If formatting throws, for example because the format refers to more arguments than were
		// given, the result becomes the raw format followed by ", arg" for each argument.
		try
		{
			text = string.Format(format, objs);
		}
		catch (System.Exception)
		{
			text += format;
			foreach (var e in objs)
			{
				text += ", " + e;
			}
		}

		return text;
    }

    /// <summary>
    /// Scales a 150 x 200 background so it covers the screen while keeping its aspect. A 100 x 160
    /// view gives 120 x 160. A 200 x 160 view first gives a width of 120, which is too narrow, so
    /// both sides grow by 200/120 to 200 x 266.7.
    /// </summary>
    private void ResizeBackground()
    {
        float width = 150.0f;
        float height = 200.0f;
        float size_x = 0.0f;
        float size_y = 0.0f;

        Vector2 resolution;
        UnityUtil.GetResolutionWorldSpace(GetComponent<Camera>(), out resolution);
        size_y = resolution.y;
        float rate_size = size_y / height;
        size_x = width * rate_size;

        if (size_x < resolution.x)
        {
            rate_size = resolution.x / size_x;
            size_x = resolution.x;
            size_y *= rate_size;
        }

        m_btnBackground.SetSize(size_x, size_y);
    }

	/// <summary>
	/// Runs one frame after Start. It starts the agreement flow, whose callback continues in
	/// StartNoIntroAfter, then releases input locks and loading spinners that earlier scenes may
	/// have left.
	/// </summary>
	private IEnumerator StartAfter()
    {
        yield return null;

		UserInfo.IsMovingToFirstScene = false;

		PluginManager.Instance.InitAgreement(AgreementComplete);

        // unlock input
        int lock_count = UIManager.GetLockInputCount();
        for (int i = 0; i < lock_count; ++i)
        {
            UIManager.SafeUnlockInput();
        }

        // hide loading
        int loading_count = PluginManager.Instance.GetLoadingCount();
        for (int i = 0; i < loading_count; ++i)
        {
            PluginManager.Instance.HideLoading();
        }
    }

	private void AgreementComplete()
    {
        StartCoroutine(StartNoIntroAfter());
    }

    /// <summary>
    /// Waits 0.3 s after agreement, then shows the logos at full alpha at once and starts fading
    /// the white screen.
    /// </summary>
    IEnumerator StartNoIntroAfter()
    {
        yield return new WaitForSeconds(0.3f);
        m_aniTitleImage.ShowJust();
        m_aniWhiteScreen.Show(false);
    }

    /// <summary>
    /// Animations in this scene advance only here, once per frame, and each is checked for null
    /// because Start builds them across several frames.
    /// </summary>
    void Update()
    {
        if (m_aniTitleImage != null)
        {
            m_aniTitleImage.Update();
        }

        if (m_aniWhiteScreen != null)
        {
            m_aniWhiteScreen.Update();
        }

        if (m_aniTouchToStart != null)
        {
            m_aniTouchToStart.Update();
        }
    }

    void OnSkipIntro()
    {
    }

    /// <summary>
    /// Called by name: Start sets m_btnBackground.methodToInvoke to "OnTouchToStart" when the logo
    /// fade ends, so renaming this method breaks the tap.
    /// </summary>
    void OnTouchToStart()
    {
        if (D.L) { Debug.Log("OnTouchToStart"); }
        DoTouchToStart(true);
    }

    /// <summary>
    /// Ignores the request while any plugin loading spinner is up or the loading bar is visible.
    /// This keeps a second tap, or the auto-start, from running the login chain twice.
    /// </summary>
    private void DoTouchToStart(bool user_input)
    {
        if (PluginManager.Instance.GetLoadingCount() > 0)
        {
            if (D.L) { Debug.LogError("DoTouchToStart: user_input=" + user_input + ", loading=" + PluginManager.Instance.GetLoadingCount()); }
            return;
        }
        
        if (m_tmLoading != null && m_tmLoading.gameObject.activeSelf)
        {
            if (D.L) { Debug.LogError("DoTouchToStart: user_input=" + user_input + ", m_tmLogin is active"); }
            return;
        }

        if (D.L) { Debug.Log("DoTouchToStart: user_input=" + user_input); }
        if (user_input)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        }
        StartCoroutine(StartLoginAfter());
    }

    /// <summary>
    /// Swaps the prompt for the loading bar and requests first data. It then stops on any of these:
    /// request failure, unsupported device, unsupported version, maintenance, or a chosen app
    /// update. Otherwise it asks the hub to register the device, and only a successful registration
    /// continues into PatchDownloadAfter.
    /// </summary>
    private IEnumerator StartLoginAfter()
    {
        PluginManager.Instance.ShowLoading();
        m_tmTouchToStart.gameObject.SetActive(false);
        m_tmLoading.gameObject.SetActive(true);
        m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);
        SetLoadingText("#FirstScene_Downloading");

        // SendReqFirstData
        bool wait = true;
        bool success = false;
        SResFirstData res = null;
        // The callback hides the spinner and stores the result. The loop below polls wait once per
        // frame until the callback has run.
        PhpManager.Instance.SendSimple(new SReqFirstData(), delegate(bool success2, SResFirstData res2)
        {
            PluginManager.Instance.HideLoading();
            wait = false;
            success = success2;
            res = res2;
        });

        while (wait)
        {
            yield return null;
        }

		// The China layout change runs before the success check, so it also applies when the
		// request fails.
		if (OptionInfo.eLanguage == LANGUAGE_OPTION.EN_ZH_Hans || UserInfo.ExtraProhibitChatwordLanguage == LANGUAGE_OPTION.EN_ZH_Hans)
		{
			TransformUtil.LocalPositionY(m_tmLoading, -80f);
			TransformUtil.LocalPositionY(m_textCopyright.gameObject.transform, -96.5f);
			m_textChina_Number.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
			m_textChina_NumberShadow.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
			m_textChina_Rull01.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
			m_textChina_Rull01Shadow.gameObject.layer = LayerMask.NameToLayer("3DUI_BACK_FADEOUT");
		}

        if (success == false)
        {
            if (D.L) { Debug.LogError("SReqFirstData fail"); }
            LoginFail();
            ShowConnectFail();
            yield break;
        }

        // FirstData is stored before the checks below, so the version popup's callback can read
        // m_strStoreURL from it even after this coroutine has ended.
        PluginManager.Instance.Mercury_Init(res.m_bTestMercury);
        FirstData = res;

		//check device
		if (res.m_bNotSupportDevice == true) 
		{
			if (D.L) { Debug.LogError ("SReqFirstData fail, not support device"); }
			LoginFail ();
			PopupFirstSceneCamera.ShowSTXT (
				GetFontMiniLocal ("#PopupTitle_Notice"),
				GetFontMiniLocal ("#Error_ResFail_NotSupportDevice"),
				GetFontMiniLocal ("#Error_Done"),
				delegate (bool a) {
					
				}
			);
			yield break;
		}

		if (res.m_bNotSupportVersion == true)
		{
			if (D.L) { Debug.LogError("SReqFirstData fail, not support version"); }
			LoginFail();
			PopupFirstSceneCamera.ShowSTXT(
				GetFontMiniLocal("#PopupTitle_Notice"),
				GetFontMiniLocal("#ErrorMsg_AppVersion"),
				GetFontMiniLocal("#FirstScene_NewVersion_Button"),
				delegate(bool yes)
				{
					if (yes)
					{
                        PluginInfo.OpenURL(FirstData.m_strStoreURL);
					}
				}
            );
			yield break;
		}

        if (res.m_bMaintenance == true)
        {
            if (D.L) { Debug.LogError("SReqFirstData fail, server maintenance"); }
            LoginFail();
            ShowMaintenance(res.m_dateMaintenanceBegin, res.m_dateMaintenanceEnd);
            yield break;
        }

        // Optional update prompt. The first button means "later" and login goes on; the second
        // opens the store and stops login. Closing the popup counts as "later".
        if (res.m_bNeedAppUpdate)
        {
            wait = true;

            bool bUseAppUpdate = false;
            PopupSimpleConfirmCamera popupNewVersion = PopupSimpleConfirmCamera.Instantiate();
            popupNewVersion.InitSTXT(GetFontMiniLocal("#FirstScene_NewVersion_Title"),
                GetFontMiniLocal("#FirstScene_NewVersion_Desc"), string.Empty,
                GetFontMiniLocal("#FirstScene_NewVersion_Warning"),
                GetFontMiniLocal("#ButtonLater"),
                GetFontMiniLocal("#FirstScene_NewVersion_Button"));
            popupNewVersion.m_delCommand = delegate(PopupSimpleConfirmCamera p, bool bYes1, bool bYes2)
            {
                wait = false;
                bUseAppUpdate = bYes2;
                popupNewVersion.Hide();
            };
            popupNewVersion.m_delClose = delegate()
            {
                if (D.L) { Debug.LogError("popupNewVersion.m_delClose"); }
                wait = false;
                bUseAppUpdate = false;
            };
            popupNewVersion.Show();

            while (wait)
            {
                yield return null;
            }

            if (bUseAppUpdate)
            {
                LoginFail();
                PluginInfo.OpenURL(FirstData.m_strStoreURL);
                yield break;
            }
        }

        // device id registry
        {
            PluginManager.Instance.ShowLoading();
            // Only Success continues to the patch step. DeviceBlock shows a device-block notice,
            // and every other result shows the generic connection failure. Each failure path calls
            // LoginFail first.
            Hub2Manager.Instance.Request_device_registered((DeviceRegisteredReturn hive_ret) =>
            {
                Hub2Manager.Instance.PrintCurrentInformation("Request_device_registered, ret=" + hive_ret);
                PluginManager.Instance.HideLoading();

                if (DeviceRegisteredReturn.Success != hive_ret)
                {
                    if (DeviceRegisteredReturn.DeviceBlock == hive_ret)
                    {
                        LoginFail();
                        PopupFirstSceneCamera.ShowSTXT(GetFontMiniLocal("#PopupTitle_Notice"), GetFontMiniLocal("#FirstScene_Notice_DeviceBlock"), GetFontMiniLocal("#Error_Done"),
                            delegate(bool a) { }
                        );
                    }
                    else if (DeviceRegisteredReturn.ApiDenied == hive_ret)
                    {
                        LoginFail();
                        ShowConnectFail();
                    }
                    else if (DeviceRegisteredReturn.UnknownError == hive_ret)
                    {
                        LoginFail();
                        ShowConnectFail();
                    }
                    else
                    {
                        LoginFail();
                        ShowConnectFail();
                    }
                    return;
                }

				// download and check
				StartCoroutine(PatchDownloadAfter ());
            });
        }
    }

    /// <summary>
    /// Guest login path. The bar moves to 3/6 before the request and 4/6 when it answers. On
    /// success the guest uid becomes both HubUID and an ID with a G prefix: guest uid 12345 gives
    /// HubID "G12345".
    /// </summary>
    void OnGuestLogin()
    {
        if (D.L) { Debug.Log("OnGuestLogin"); }
        SetLoading_DownloadCompleteSeq(DownloadComplateSeq.HubLogin_Begin);
        Hub2Manager.Instance.Request_guest((GuestLoginReturn hive_ret) =>
        {
            SetLoading_DownloadCompleteSeq(DownloadComplateSeq.HubLogin_End);

            Hub2Manager.Instance.PrintCurrentInformation("Request_guest, ret=" + hive_ret);
            if (GuestLoginReturn.Success == hive_ret)
            {
                long guest_uid = long.Parse(Hub2Manager.Instance.guestuid);
                UserInfo.HubUID = guest_uid;
                UserInfo.HubID = string.Format("G{0}", guest_uid);
                DoPatchLoading();
            }
            else if (GuestLoginReturn.LoginBlock == hive_ret)
            {
                GuestLoginFail("#FirstScene_Notice_LoginBlock_2");
            }
            else if (GuestLoginReturn.ApiDenied == hive_ret)
            {
                GuestLoginFail("#FirstScene_Notice_ApiError");
            }
            else
            {
                GuestLoginFail("#LoginWaitFail");
            }
        });
    }

    /// <summary>
    /// Unlike LoginFail alone, this also hides the spinner and reactivates the tap prompt before
    /// the popup, so the user can retry at once.
    /// </summary>
    void GuestLoginFail(string msg)
    {
		PluginManager.Instance.HideLoading();
        m_tmTouchToStart.gameObject.SetActive(true);
        PopupCamera.InstantiateSimple(msg);
        LoginFail();
    }

    /// <summary>
    /// Member login path. It uses the same bar steps as guest login and sends a coupon request for
    /// the new HubUID before loading. A cancel ends login with no popup; blocks, API denials and
    /// other errors show a matching message.
    /// </summary>
    void OnHubLogin()
    {
        if (D.L) { Debug.Log("OnHubLogin"); }
        SetLoading_DownloadCompleteSeq(DownloadComplateSeq.HubLogin_Begin);
        Hub2Manager.Instance.Request_user((UserLoginReturn hive_ret) =>
        {
            SetLoading_DownloadCompleteSeq(DownloadComplateSeq.HubLogin_End);

            Hub2Manager.Instance.PrintCurrentInformation("Request_user: ret=" + hive_ret);
            if (UserLoginReturn.Success == hive_ret)
            {
                UserInfo.HubUID = Hub2Manager.Instance.uid;
                UserInfo.HubID = Hub2Manager.Instance.id;

                PluginManager.Instance.Mercury_CouponRequest(UserInfo.HubUID.ToString());
                DoPatchLoading();
            }
            else if (UserLoginReturn.Cancel == hive_ret)
            {
                LoginFail();
            }
            else if (UserLoginReturn.LoginBlock == hive_ret)
            {
                LoginFail();
                PopupCamera.InstantiateSimple("#FirstScene_Notice_LoginBlock_2");
            }
            else if (UserLoginReturn.ApiDenied == hive_ret)
            {
                LoginFail();
                PopupCamera.InstantiateSimple("#FirstScene_Notice_ApiError");
            }
            else
            {
                LoginFail();
                PopupCamera.InstantiateSimple("#LoginWaitFail");
            }
        });
    }

    /// <summary>
    /// The text is always the "download complete" key, whatever the stage; only the bar fraction
    /// changes with the stage.
    /// </summary>
    private void SetLoading_DownloadCompleteSeq(DownloadComplateSeq seq)
    {
		float value = (int)seq;
        float max = (int)DownloadComplateSeq.Max;
        m_imgLoadingFull.SetCustomMeshResizeBar((float)value / (float)max);
        SetLoadingText("#FirstScene_Loading_DownLoadComplete");
    }
    /// <summary>
    /// A null msg leaves the current loading text alone and only moves the bar.
    /// </summary>
    private void SetLoading_LoginSeq(LoginSeq seq, string msg)
    {
        float value = (int)seq;
        float max = (int)LoginSeq.Max;
        m_imgLoadingFull.SetCustomMeshResizeBar((float)value / (float)max);
        if (msg != null)
        {
            SetLoadingText(msg);
        }
    }

    /// <summary>
    /// Waits for the split game data load. On failure it reloads the first scene through
    /// UnityScene.GoFirst instead of calling LoginFail; on success it moves the bar to 2/6 and
    /// opens the hub session.
    /// </summary>
    IEnumerator TryLogin_2_ReadGameData()
    {
        if (D.L) { Debug.Log("TryLogin_2_ReadGameData start"); }
        bool wait = true;
        bool success = false;
        GameData.Instance.LoadSeperatedGameData(
            delegate (bool success2)
            {
                success = success2;
                wait = false;
            }
        );

        while (wait)
        {
            yield return null;
        }

        if (success == false)
        {
            UnityScene.GoFirst();
            yield break;
        }

        SetLoading_DownloadCompleteSeq(DownloadComplateSeq.LoadGameData_End);
        TryLogin_3_SendReqHubSession();
    }

    /// <summary>
    /// Reads patch_data/data.txt, laid out as a 16-byte MD5, a 4-byte uncompressed size, then the
    /// encrypted body. A 1,000-byte file therefore has a 980-byte body. The result goes to func:
    /// decoded text, or null when decryption or the MD5 check fails.
    /// </summary>
    IEnumerator LoadGameDataFromNu(PopupDelegateString func)
    {
        yield return null;

        byte[] bin = UnityUtil.SafeReadAllBytes(Application.persistentDataPath + "/patch_data/data.txt");

        byte[] md5_raw = new byte[16];
        int size_raw = 0;
        byte[] bin_enc = new byte[bin.Length - 16 - 4];

        int i = 0;

        // md5
        for (int j = 0; j < md5_raw.Length; ++j)
        {
            md5_raw[j] = bin[i];
            ++i;
        }

        byte[] bsize_raw = new byte[4];
        for (int j = 0; j < bsize_raw.Length; ++j)
        {
            bsize_raw[j] = bin[i];
            ++i;
        }
        // BitConverter reads the size in the machine's own byte order.
        size_raw = BitConverter.ToInt32(bsize_raw, 0);

        // data
        for (int j = 0; j < bin_enc.Length; ++j)
        {
            bin_enc[j] = bin[i];
            ++i;
        }

        if (D.L) { Debug.Log("md5_raw.Length=" + md5_raw.Length); }
        if (D.L) { Debug.Log("bin_enc.Length=" + bin_enc.Length); }

        byte[] bin_lzf = null;
        bool dec_wait = true;
        PhpManager.Instance.WaitDecBin(bin_enc, delegate(byte[] bin_dec)
            {
                bin_lzf = bin_dec;
                dec_wait = false;
            }
        );

        while (dec_wait)
        {
            yield return null;
        }

        if (bin_lzf == null)
        {
            string msg = "dec fail, ";
            if (D.L) { Debug.LogError(msg); }
            func(null);
            yield break;
        }

        // The LZF output length is taken from the stored size, not from the compressed data.
        byte[] bin_raw = PhpManagerUtil.LZFDecompress(bin_lzf, size_raw);

        if (D.L) { Debug.Log("LZF: " + bin_lzf.Length + " --> " + bin_raw.Length); }

        // The MD5 is checked on the decompressed bytes, so both the decryption and the
        // decompression must be right to pass.
        byte[] md5_last = PhpManagerUtil.MakeMD5Bin(bin_raw);
        if (PhpManagerUtil.CompareBin(md5_raw, md5_last) == false)
        {
            string msg = "last md5 fail, " + PhpManagerUtil.BytesToHex(md5_raw) + " != " + PhpManagerUtil.BytesToHex(md5_last);
            if (D.L) { Debug.LogError(msg); }
            func(null);
            yield break;
        }

        string text = PhpManagerUtil.BytesToString(bin_raw);
        func(text);
    }

    /// <summary>
    /// Opens the hub session (bar at 5/6), then branches on the return code. On success it sets the
    /// bar to 0/7, loads the user's saved local data, passes the HubUID to the Mercury plugin and
    /// continues to the login request.
    /// </summary>
    void TryLogin_3_SendReqHubSession()
    {
        SetLoading_DownloadCompleteSeq(DownloadComplateSeq.HubSession_Begin);

        FishingReqHubSession req_hub = new FishingReqHubSession();
        PhpManager.Instance.SendRequest(req_hub, delegate(FishingResHubSession resHub)
        {
			// is this version patched? you must run latest version
			if (resHub.m_iReturnCode == -3)
			{
				PopupCamera popupFail = PopupCamera.Instantiate();
				popupFail.m_delegateHide = delegate(PopupCamera a)
				{
				};
				popupFail.m_delegateCommand = delegate(PopupCamera a, bool b)
				{
					PluginInfo.OpenURL(resHub.m_strUpdateUrl);
					popupFail.Hide();
				};
				popupFail.m_textContents.LocalizedText = "#ErrorMsg_AppVersion";
				popupFail.m_buttonYes.LocalizedText = "#Error_Done";
				popupFail.m_buttonNo.gameObject.SetActive(false);
				popupFail.Show();
				if (D.L) { Debug.LogError("FishingResHubSession fail: ReturnCode_Fail_AppVersion"); }
				LoginFail();
				return;
			}
			else if (resHub.m_iReturnCode == 201)
			{
                ShowMaintenance(UnityUtil.DefaultDate, UnityUtil.DefaultDate);
				if (D.L) { Debug.LogError("FishingResHubSession fail: RETURN_FAIL_MAINTENANCE"); }
				LoginFail();
				return;
			}

			if (resHub.IsReturnFail)
            {
                if (D.L) { Debug.LogError("FishingResHubSession fail: " + resHub.m_iReturnCode); }
                LoginFail();

				// Code 317 builds a block message from the static Block_ values. A remaining time
				// of 30 days or less is shown as days and hours; anything longer is shown as
				// endless.
				if (resHub.m_iReturnCode == 317)
                {
                    int A = 0;
                    int B = 0;
					int blockenddate = Block_endDate;
					string blockCase = Block_case;
					string toContact = Block_toContact;

					string errMsg = string.Empty;

                    // getting to blockday and blockhour
                    try
                    {
						// if blockson value is 86400(24h), A state is 1, B state is 0. idea 0day 24hour!
						A = blockenddate / 86400;
                    	// Worked example: 190800 seconds gives A = 190800 / 86400 = 2 and B =
                    	// 190800 / 3600 % 24 = 53 % 24 = 5, so 2 days 5 hours. A value of 1800
                    	// would give 0 and 0, which the next check raises to 1 hour.
                    	B = blockenddate / 3600 % 24;

						if(A == 0 && B == 0 && blockenddate > 0)
						{
							B = 1;
						}

                    }
                    catch (FormatException)
                    {
                        // blockday = 0
                    }
                    
					string qaErrorString = Localization.Get("#Error_BlockUser_QA_2");

					if (A <= 30)
					{
						errMsg = Localization.Get("#Error_BlockUser_Title") + "\r\n\r\n\r\n" +Localization.Get ("#Error_BlockUser_Reason") 
																			+ " " + Localization.Get (blockCase) + "\r\n"
																			 + Localization.Get("#Error_BlockUser_Time") 
																			+ " " + Localization.Get("#Error_BlockUser_LastTime", A, B) + "\r\n\r\n\r\n"
																			+ qaErrorString;
					}
					else 			//그 외 endless block을 표현
					{														  
						errMsg = Localization.Get("#Error_BlockUser_Title") + "\r\n\r\n\r\n" +Localization.Get("#Error_BlockUser_Reason")
																			+ " " + Localization.Get (blockCase) + "\r\n"
																			+ Localization.Get("#Error_BlockUser_Time") 
																			+ " " + Localization.Get("#Endless_Block") + "\r\n\r\n\r\n"
																			+ qaErrorString;
					}
					PopupCamera popup = PopupCamera.Instantiate();
					popup.m_textContents.LocalizedText = errMsg;	
					popup.m_buttonYes.LocalizedText = "#Error_Done";
                    popup.m_textTitle.Text = string.Empty;
					// The No button is moved to the same layer the scene uses for logos that are
					// not picked, leaving only the confirm button.
					UnityUtil.SetLayerRecursively(popup.m_buttonNo, LayerMask.NameToLayer("3DUI_BACK_SCROLL"));
					popup.m_delegateHide = delegate(PopupCamera a)
					{
					};
					popup.m_delegateCommand = delegate(PopupCamera a, bool b)
					{
						popup.Hide();
					};
					popup.Show();
					// The text sizes are set after Show.
					popup.m_textTitle.SetCharacterSize(5f);
					popup.m_textContents.characterSize = 1.8f;
                    return;
                }

				PopupCamera.ShowProtocolErrorMsg(resHub);
                return;
            }

            SetLoading_LoginSeq(LoginSeq.ResHub_End, "#FirstScene_Loading_HubSession");
            UserInfo.Instance.Load();

			PluginManager.Instance.Mercury_SetHubUID(UserInfo.HubUID);
            TryLogin_5_SendReqLogin();
        });
    }

    /// <summary>
    /// Sends the login request. On success, if device sync is needed (always on a first login), the
    /// chain goes device sync, then live sync; otherwise it goes straight to live sync. Both
    /// branches swap the live service info and start the friend sync coroutine.
    /// </summary>
    void TryLogin_5_SendReqLogin()
    {
        FishingReqLogin req = new FishingReqLogin();
        PhpManager.Instance.SendRequest(req, delegate(FishingResLogin resLogin)
        {
            if (resLogin.IsReturnFail)
            {
                if (D.L) { Debug.LogError("FishingReqLogin fail: " + resLogin.m_iReturnCode); }
                LoginFail();
                PopupCamera.ShowProtocolErrorMsg(resLogin);
                return;
            }

            SetLoading_LoginSeq(LoginSeq.ResLogin_End, "#FirstScene_Loading_Login");

			// Forcing the flag on the reply object makes a first login always take the device sync
			// branch.
			if (UserInfo.FirstLogin)
			{
				resLogin.m_bNeedSyncDevice = true;
			}

            // sync device
            if (resLogin.m_bNeedSyncDevice)
            {
                FishingReqSyncDevice req_sync = new FishingReqSyncDevice();
                PhpManager.Instance.SendRequest(req_sync, delegate(FishingResSyncDevice resSyncDevice)
                {
                    if (resSyncDevice.IsReturnFail)
                    {
                        if (D.L) { Debug.LogError("FishingResSyncDevice: " + resSyncDevice.m_iReturnCode); }
                        LoginFail();
                        PopupCamera.ShowProtocolErrorMsg(resSyncDevice);
                        return;
                    }
                    SetLoading_LoginSeq(LoginSeq.ResSyncDevice_End, "#FirstScene_Loading_SyncDevice");

                    // sync live_service
                    FishingReqSyncLive req_sync_live = new FishingReqSyncLive();
                    PhpManager.Instance.SendRequest(req_sync_live, delegate(FishingResSyncLive resSyncLive)
                    {
                        if (resSyncLive.IsReturnFail)
                        {
                            if (D.L) { Debug.LogError("FishingResSyncLive: " + resSyncLive.m_iReturnCode); }
                            LoginFail();
                            PopupCamera.ShowProtocolErrorMsg(resSyncLive);
                            return;
                        }
                        SetLoading_LoginSeq(LoginSeq.ResSyncLive_End, "#FirstScene_Loading_SyncLive");

						LiveServiceInfo.Swap();
						StartCoroutine(TryLogin_6_SyncFriend());
                    });
                });

                // Without this return, the outer code would also send the second live sync request
                // below, and the friend sync would start twice.
                return;
            }

            // sync live_service
            FishingReqSyncLive req_sync_live_2 = new FishingReqSyncLive();
            PhpManager.Instance.SendRequest(req_sync_live_2, delegate(FishingResSyncLive resSyncLive)
            {
                if (resSyncLive.IsReturnFail)
                {
                    if (D.L) { Debug.LogError("FishingResSyncLive: " + resSyncLive.m_iReturnCode); }
                    LoginFail();
                    PopupCamera.ShowProtocolErrorMsg(resSyncLive);
                    return;
                }
                SetLoading_LoginSeq(LoginSeq.ResSyncLive_End, "#FirstScene_Loading_SyncLive");

                LiveServiceInfo.Swap();
				StartCoroutine(TryLogin_6_SyncFriend());
            });
        });
    }

    /// <summary>
    /// Coroutine that polls each reply until its callback has set it. It fetches the friend list
    /// and, if the server asks for a sync, sends a sync request and fetches the list again. The
    /// last list is merged with hub profiles, then a guild update without recommendations leads to
    /// TryLogin_7_Complete.
    /// </summary>
    IEnumerator TryLogin_6_SyncFriend()
    {
        // get
        FishingResFriendV4GetList resGetList = null;
        PhpManager.Instance.SendRequest(new FishingReqFriendV4GetList(), delegate(FishingResFriendV4GetList res)
        {
            resGetList = res;
        });

        // Relies on the callback always delivering a non-null reply; the failure check comes after
        // the wait.
        while (resGetList == null)
        {
            yield return null;
        }

        if (resGetList.IsReturnFail)
        {
            if (D.L) { Debug.LogError("FishingResFriendV4GetList fail"); }
            LoginFail();
			PopupCamera.ShowProtocolErrorMsg(resGetList);
            yield break;
        }

        SetLoading_LoginSeq(LoginSeq.ResFriendV4GetList_End, null);


        // sync
        if (resGetList.m_bNeedSync)
        {
            if (D.L) { Debug.Log("FishingResFriendV4GetList: need sync"); }

            List<Hub2Friend> listFriend = new List<Hub2Friend>();

            // RESET, SYNC
            FishingResFriendV4Sync resFriendV4Sync = null;
            FishingReqFriendV4Sync reqFriendV4Sync = new FishingReqFriendV4Sync();

            foreach (Hub2Friend friend in listFriend)
            {
                FishingLong fLong = new FishingLong();
                fLong.m_long = friend.hub_uid;
                reqFriendV4Sync.m_listFriendHubUID.Add(fLong);
            }

            PhpManager.Instance.SendRequest(reqFriendV4Sync, delegate(FishingResFriendV4Sync res)
            {
                resFriendV4Sync = res;
            });

            while (resFriendV4Sync == null)
            {
                yield return null;
            }

            if (resFriendV4Sync.IsReturnFail)
            {
                if (D.L) { Debug.LogError("FishingResFriendV4Sync fail"); }
                LoginFail();
				PopupCamera.ShowProtocolErrorMsg(resFriendV4Sync);
                yield break;
            }

            SetLoading_LoginSeq(LoginSeq.ResFriendV4Sync_End, null);


            // GET AGAIN
            resGetList = null;
            PhpManager.Instance.SendRequest(new FishingReqFriendV4GetList(), delegate(FishingResFriendV4GetList res)
            {
                resGetList = res;
            });

            while (resGetList == null)
            {
                yield return null;
            }

            // Yielding StartCoroutine makes this coroutine wait until the merge has finished
            // before the guild request is sent.
            yield return StartCoroutine(FriendV4GetListSuccessAfter(resGetList));
        }
        else
        {
            yield return StartCoroutine(FriendV4GetListSuccessAfter(resGetList));
        }


        // guild update
        FishingReqGuildUpdate req = new FishingReqGuildUpdate();
        req.m_bNoRecommend = true;
		PhpManager.Instance.SendRequest(req, delegate (FishingResGuildUpdate res)
		{
			if (res.IsReturnFail)
			{
				LoginFail();
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			SetLoading_LoginSeq(LoginSeq.ResGuildUpdate_End, null);

			// When no new guild data has been loaded for the user, guild new-event state is set to
			// its initial type.
			if (UserInfo.IsLoadNewGuildData == false)
			{
				GuildInfo.SetGuildNewEventData(GuildInfo.eGUILD_NEW_TYPE.INIT);
			}

			TryLogin_7_Complete();
		});
		
    }

    /// <summary>
    /// Joins the server friend list with hub profiles fetched in one Request_users call. Hub fields
    /// supply uid, picture and country; server fields supply the rest. The left-time values are
    /// turned into dates through UnityUtil.GetLeftTimeDate.
    /// </summary>
    IEnumerator FriendV4GetListSuccessAfter(FishingResFriendV4GetList res)
    {
        Dictionary<long, FishingFriendV4Server> dic_friend_server = new Dictionary<long, FishingFriendV4Server>();
        List<long> list_hub_uid = new List<long>();
        foreach (FishingFriendV4Server friend in res.m_listFriend)
        {
            dic_friend_server[friend.m_nHubUID] = friend;
            list_hub_uid.Add(friend.m_nHubUID);
        }

        Dictionary<long, Hub2UserInfo> dic_friend_hub = null;
        Hub2Manager.Instance.Request_users(list_hub_uid, delegate (bool success, Dictionary<long, Hub2UserInfo> users)
        {
            dic_friend_hub = users;
        });

        // Waits until the users dictionary arrives; the success flag from the callback is not
        // read.
        while (dic_friend_hub == null)
        {
            yield return null;
        }

        foreach (KeyValuePair<long, Hub2UserInfo> kv in dic_friend_hub)
        {
            // A hub user with no matching server entry is skipped, so only friends present in both
            // lists are stored.
            if (dic_friend_server.ContainsKey(kv.Key) == false)
            {
                continue;
            }

            Hub2UserInfo hub = kv.Value;
            FishingFriendV4Server server = dic_friend_server[kv.Key];

            FriendV4Info friend = new FriendV4Info();
            friend.hub_uid = hub.hub_uid;
            friend.hub_id = server.m_strHubID;
            friend.picture = hub.picture;
            friend.country = hub.country;
            friend.user_uid = server.m_nUserUID;
            friend.level = server.m_iLevel;
			friend.date_login = UnityUtil.GetLeftTimeDate(server.m_iLeftTimeLastLogin);
			friend.date_send = UnityUtil.GetLeftTimeDate(server.m_iLeftTimeLastEnergySend);
			friend.point = server.m_iPoint;
            friend.guild_name = server.m_strGuildName;
			friend.date_rent = UnityUtil.GetLeftTimeDate(server.m_iLeftTimeLastRentalPearl);
			friend.main_pearl.Set(server.m_mainPearl);
			friend.tier = server.m_iTier;
            // 100 = rent pearl owner
            if (server.m_iState == 1)
            {
                UserInfo.MapFriendV4[friend.hub_uid] = friend;
            }
            else if (server.m_iState == 2)
            {
                UserInfo.MapFriendV4Req[friend.hub_uid] = friend;
            }
            else if (server.m_iState == 3)
            {
                UserInfo.MapFriendV4Res[friend.hub_uid] = friend;
            }
            else if (server.m_iState == 100)
            {
                UserInfo.NpcFriendV4PearlRent = friend;
            }
            else
            {
                if (D.L) { Debug.LogError("FriendV4 unknown state=" + server.m_iState + ", hub_uid=" + UserInfo.HubUID + ", friend_uid=" + server.m_nHubUID); }
            }
        }
    }

    /// <summary>
    /// Final local setup after the server login: it normalizes tutorial progress, prunes pearl-rent
    /// entries, raises tutorial progress from completed events, resets several info modules,
    /// registers effect resources and re-sorts pearls, then calls LoginComplete.
    /// </summary>
    void TryLogin_7_Complete()
    {
        /////////////////////////////////////////////////////// Tutorial Change Logic
        UserInfo.eCurrInGameTutorial = UserInfo.Instance.GetInGameTutorial();
        // A user stopped at casting or at reeling is put back to the start of casting with every
        // sub-tutorial reset. Every first-enter record named after a tutorial stage is also
        // removed.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameCasting)
        {
            // 신유저는 캐스팅부터 같이 출발
            UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
            UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;
            UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Summary;
            UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.EnterShop;
            UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
            UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Start;
            UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Introduce;
            for (int i = 0; i < (int)UserInfo.InGameTutorialV2.InGameTutorialEnd; ++i)
            {
                string tutorial = ((UserInfo.InGameTutorialV2)i).ToString();
                // RemoveFirstEnter is called until it returns false, so duplicate records under
                // the same name are all removed.
                while (UserInfo.Instance.RemoveFirstEnter(tutorial))
                {
                };
            }
        }
        else if(UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameReeling)
        {
             // 릴링에서 중단한 유저도 캐스팅부터 다시 출발
            UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
            UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;
            UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Summary;
            UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.EnterShop;
            UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Start;
            UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Start;
            UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Introduce;
            for (int i = 0; i < (int)UserInfo.InGameTutorialV2.InGameTutorialEnd; ++i)
            {
                string tutorial = ((UserInfo.InGameTutorialV2)i).ToString();
                while (UserInfo.Instance.RemoveFirstEnter(tutorial))
                {
                };
            }
        }

        //friend pearl rent
        List<long> receiveRemoveList = new List<long>();

        // Entries whose friend is no longer found are collected and removed after the loop,
        // because removing keys from a Dictionary during foreach throws. Entries that are kept get
        // the friend's current main pearl id and grade.
        foreach (KeyValuePair<long, ReceivePearlPointInfo> pearlPointInfo in ReceivePearlPointSingleton.m_dicReceivePearlPointInfo)
        {
            ReceivePearlPointInfo info = pearlPointInfo.Value;

            if (UserInfo.FindFriendInGame(info.m_friendUid) == null)
            {
                receiveRemoveList.Add(pearlPointInfo.Key);
            }
            else
            {
                FriendV4Info friend = UserInfo.FindFriendInGame(info.m_friendUid);
                string id = friend.main_pearl.m_strItemID;
                int grade = friend.main_pearl.m_iGrade;

                //pearl id check
                ReceivePearlPointSingleton.m_dicReceivePearlPointInfo[info.m_friendUid].m_representPearlId = id;
                ReceivePearlPointSingleton.m_dicReceivePearlPointInfo[info.m_friendUid].m_mainPearlGrade = grade;
                ReceivePearlPointSingleton.IsReceiveFriend = true;
            }
        }

        for (int i = 0; i < receiveRemoveList.Count; i++)
        {
            ReceivePearlPointSingleton.m_dicReceivePearlPointInfo.Remove(receiveRemoveList[i]);
        }
        receiveRemoveList.Clear();

        // The flag is also cleared when no entries are left, for example when every entry was
        // pruned or none existed.
        if (ReceivePearlPointSingleton.m_dicReceivePearlPointInfo.Count <= 0)
        {
            ReceivePearlPointSingleton.IsReceiveFriend = false;
        }

        // 튜토리얼 이벤트완료 조작
        if (D.L) { Debug.Log("TryLogin_7_Complete: 5"); }
        // Completed tutorial events only raise the current stage, never lower it, by comparing
        // enum ordinals. EV_TUT_C_A or EV_TUT_C_5 jumps to the end and stops the scan; other IDs
        // are ignored.
        foreach (FishingKeyValue eventInfo in UserInfo.Data.m_listEventComplete)
        {
            if (D.L) { Debug.Log("[Event] : " + eventInfo.m_strID); }

            if (eventInfo.m_strID == "EV_TUT_C_A")
            {
                if (UserInfo.eCurrInGameTutorial < UserInfo.InGameTutorialV2.InGameTutorialEnd)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
                    break;
                }
            }
            else if (eventInfo.m_strID == "EV_TUT_C_5")
            {
                if (UserInfo.eCurrInGameTutorial < UserInfo.InGameTutorialV2.InGameTutorialEnd)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
                    break;
                }
            }
            else if (eventInfo.m_strID == "EV_TUT_C_4")
            {
                if (UserInfo.eCurrInGameTutorial < UserInfo.InGameTutorialV2.InGamePowerZone)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGamePowerZone;
                }
            }
            else if (eventInfo.m_strID == "EV_TUT_C_3")
            {
                if (UserInfo.eCurrInGameTutorial < UserInfo.InGameTutorialV2.InGameJerking)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
                }
            }
            else if (eventInfo.m_strID == "EV_TUT_1")
            {
                if (UserInfo.eCurrInGameTutorial < UserInfo.InGameTutorialV2.InGameEquip)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameEquip;
                }
            }
            else
            {
                continue;
            }
        }

        EventInfo.Init();
        AquariumInfo.Init();
        PearlTutInfo.Instance.Init();
        ContestInfo.Reset();
        
        if (D.L) { Debug.Log("UserInfo.eCurrInGameTutorial : " + UserInfo.eCurrInGameTutorial); }
        PhpManager.SendUserBuff();


        // effect resource
        IEnumerable<EffectResource> effect_resource_list = EffectType.GetResources();
        // Every effect resource type is registered before the main scene, with the mode the
        // existing comment calls not streaming.
        foreach (EffectResource resource in effect_resource_list)
        {
            // not streaming
            EffectManager.SetResource(resource, 2);
        }

		EffectManager.SetLayerOnShowEffect = EffectUtil.SetLayerOnShowEffect;

        // sort pearl
        DataSort.SortUtil.ResetPearlSortList();

		// complete
		LoginComplete();
    }

    /// <summary>
    /// Waits for one download while watching for failure. A change in network reachability, a
    /// progress value that stays the same for more than 60 s, or a WWW error after completion sets
    /// is_fail and error and sends a failure log. func runs every frame while waiting and once more
    /// after success.
    /// </summary>
    IEnumerator DownloadAndCheckFail(DownloadCheck download_check, PopupDelegateAction func)
    {
        NetworkReachability reachability = Application.internetReachability;
        DateTime download_begin = DateTime.Now;
        DateTime last_update = DateTime.Now;
        float last_value = 0.0f;
        while (download_check.web.isDone == false)
        {
            if (reachability != Application.internetReachability)
            {
                download_check.is_fail = true;
                download_check.error = "reachability fail, " + reachability + " -> " + Application.internetReachability;
                PhpManager.SendLogDonwloadFail(download_check.web, download_begin);
                yield break;
            }

            if (download_check.web.progress == last_value)
            {
                // last_update moves only when progress changes. For example, a download stuck at
                // 0.42 from 10 s to 71 s fails with "timeover".
                TimeSpan span = DateTime.Now.Subtract(last_update);
                if (span.TotalSeconds > 60)
                {
                    download_check.is_fail = true;
                    download_check.error = "timeover, progress=" + last_value + ", timeover=" + span.TotalSeconds;
                    PhpManager.SendLogDonwloadFail(download_check.web, download_begin);
                    yield break;
                }
            }
            else
            {
                last_update = DateTime.Now;
                last_value = download_check.web.progress;
            }

            func();
            yield return null;
        }

        if (download_check.web.error != null)
        {
            download_check.is_fail = true;
            download_check.error = download_check.web.error;
            PhpManager.SendLogDonwloadFail(download_check.web, download_begin);
            yield break;
        }

        func();
    }

    /// <summary>
    /// Deletes files in dir whose creation time is at least `days` days from now in either
    /// direction. In file_day (1 day), a 2.5-day-old file is deleted and a 0.4-day-old one is kept.
    /// Creating the directory first lets GetFiles succeed on a first run.
    /// </summary>
    static void DeleteOldCacheFile(string dir, float days)
    {
        if (D.L) { Debug.Log("DeleteOldCacheFile: " + dir + ", " + days); }
        try
        {
            Directory.CreateDirectory(dir);
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            FileInfo[] fileInfo = dirInfo.GetFiles();
            foreach (FileInfo file in fileInfo)
            {
                TimeSpan span = DateTime.Now.Subtract(file.CreationTime);
                float nDays = (float)span.TotalDays;
                if (nDays < 0.0f)
                {
                    nDays *= -1;
                }
                if (nDays < days)
                {
                    if (D.L) { Debug.Log("DeleteOldCacheFile, not yet, name=" + file.Name + ", " + nDays + "/" + days); }
                    continue;
                }

                if (D.L) { Debug.LogError("delete old file: " + file.Name + ", day=" + nDays + "/" + nDays); }
                File.Delete(file.FullName);
            }
        }
        catch (Exception e)
        {
            if (D.L) { Debug.LogError("DeleteOldCacheFile catch, " + dir + ", " + days + ", " + e.Message); }
        }
    }

    /// <summary>
    /// Appending a separator to dir keeps a sibling such as "/d/patch50x" from matching
    /// "/d/patch50". A path like "/d/patch50/../x" resolves to "/d/x" and returns false. Any
    /// exception from path resolution also returns false.
    /// </summary>
    private static bool IsPathInsideDir(string dir, string path)
    {
        try
        {
            string full_dir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full_path = Path.GetFullPath(path);
            return full_path.StartsWith(full_dir, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

	/// <summary>
	/// Brings the patch directory up to the server version, then downloads and verifies the nu data
	/// and fonts, sends the download logs in batches, loads the nu font and starts the guest or hub
	/// login. Every failure calls LoginFail and shows the connection-failure popup. Download
	/// progress appears on the loading text as stages (1/4) and (2/4).
	/// </summary>
	private IEnumerator PatchDownloadAfter ()
    {
        string platform = "/android/";

        List<DownloadLog> list_download_log = new List<DownloadLog>();

        string server_url = FirstData.m_strPatchURL;
        string server_version = FirstData.m_strPatchVersion;
        PatchInfo.strPatchVersion = FirstData.m_strPatchVersion;

        // setting
		m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);
        SetLoadingText(string.Format("{0} {1:#0}% (1/4)", GetFontMiniLocal("#FirstScene_Downloading"), 0));

        // Current patch files live in patch50; the older patch46 directory is emptied and removed
        // below, and a failure there is only logged.
        string dir_patch = Application.persistentDataPath + "/patch50";
        if (D.L) { Debug.Log(dir_patch); }
        Directory.CreateDirectory(dir_patch);

        // delete old temp
        DeleteOldCacheFile(Application.temporaryCachePath + "/" + "file_day", 1);
        DeleteOldCacheFile(Application.temporaryCachePath + "/" + "file_week", 7);
        DeleteOldCacheFile(Application.temporaryCachePath + "/" + "file_month", 30);

        // 46 dir is prohibit. 
        try
        {
			string dir_old_patch = Application.persistentDataPath + "/patch46";
            if (Directory.Exists(dir_old_patch))
            {
                DirectoryInfo dir_info = new DirectoryInfo(dir_old_patch);
                FileInfo[] file_list = dir_info.GetFiles();
                foreach (FileInfo file_info in file_list)
                {
                    File.Delete(file_info.FullName);
                }
                Directory.Delete(dir_old_patch);
            }
        }
        catch (Exception e_remove)
        {
            if (D.L) { Debug.LogError("remove old patch_file fail: " + e_remove.Message); }
        }

        // check patch version
        bool need_patch_update = true;
        string client_version = string.Empty;
        try
        {
            client_version = File.ReadAllText(dir_patch + "/ver.txt");
            if (client_version == server_version)
            {
                string text_hash = File.ReadAllText(dir_patch + "/hash.txt");
                Dictionary<string, PatchInfo> local_hash = PatchInfo.Decode(text_hash);
                if (local_hash != null && local_hash.Count > 0)
                {
                    need_patch_update = false;
                }
            }
        }
        catch (Exception)
        {
            // new patch_file
        }

        if (need_patch_update)
        {
            // When the version is different and is downloaded.
            if (D.L) { Debug.Log("Patch Version: Not Match, c=" + client_version + ", s=" + server_version); }
            string url = server_url + server_version + platform;
            DownloadCheck web_hash = new DownloadCheck(url + "hash.txt");
            yield return StartCoroutine(DownloadAndCheckFail(web_hash, () => {}));
            if (web_hash.is_fail == true)
            {
                if (D.L) { Debug.LogError("hash.txt: download fail, hash.txt, " + web_hash.error); }
                LoginFail();
                ShowConnectFail();
                yield break;
            }


            Dictionary<string, PatchInfo> dic_web = PatchInfo.Decode(web_hash.text);
            DateTime date_begin = DateTime.Now;
            int total_size = 0;
            int yield_count = 0;
            Dictionary<string, PatchInfo> dic_need = new Dictionary<string, PatchInfo>();
            {
                float count = 0;

                // A file is queued when it is missing, has the wrong size, or has a different MD5
                // (compared in lower case). A matching file is skipped. Queued sizes are summed
                // for the mobile-data prompt.
                foreach (KeyValuePair<string, PatchInfo> kv in dic_web)
                {
                    ++count;
                    PatchInfo patch_info = kv.Value;

                    byte[] bin = null;
                    try
                    {
                        bin = System.IO.File.ReadAllBytes(dir_patch + "/" + patch_info.name);
                    }
                    catch (Exception)
                    {
                        bin = null;
                    }

                    if (bin == null) { }
                    else if (bin.Length != patch_info.size)
                    {
                        if (D.L) { Debug.LogError("patch_info fail: size fail, " + patch_info.name + ", " + bin.Length + " != " + patch_info.size); }
                    }
                    else if (bin != null && bin.Length == patch_info.size)
                    {
                        string local_hash = PhpManagerUtil.MakeMD5(bin);
                        string patch_hash = patch_info.hash.ToLower();
                        if (local_hash == patch_hash)
                        {
                            // same file, continue
                            continue;
                        }
                        else
                        {
                            if (D.L) { Debug.LogError("patch_info fail: hash fail, " + patch_info.name + ", " + local_hash + " != " + patch_hash); }
                        }
                    }
                    else
                    {
                        continue;
                    }

                    dic_need[kv.Key] = patch_info;
                    total_size += patch_info.size;

                    ++yield_count;
                    // The bar updates and the coroutine yields after every 11 queued files. With
                    // 300 listed entries, count 150 gives 50.0% in stage 1/4.
                    if (yield_count > 10)
                    {
                        yield_count = 0;
                        float value = UnityUtil.MakeRatio(count, dic_web.Count);
                        m_imgLoadingFull.SetCustomMeshResizeBar(value);
                        SetLoadingText(string.Format("{0} {1:#0.0}% (1/4)", GetFontMiniLocal("#FirstScene_Downloading"), (float)value * 100.0f));
                        yield return null;
                    }
                }
            }
            DateTime date_end = DateTime.Now;
            TimeSpan delta = date_end - date_begin;
            if (D.L) { Debug.Log("patch_file check: elapse=" + delta.TotalMilliseconds + "ms, count=" + dic_web.Count + ", found=" + dic_need.Count); }
            yield return null;



            m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);
            SetLoadingText(string.Format("{0} {1:#0}% (2/4)", GetFontMiniLocal("#FirstScene_Downloading"), 0));

            // patch canceling
            string key_patch_cancel = "last_patch_download_size";
            int last_patch_download_size = PlayerPrefs.GetInt(key_patch_cancel, 0);
            if (D.L) { Debug.Log("last_patch_download_size=" + last_patch_download_size); }
            if (last_patch_download_size > 0)
            {
                PhpManager.SendLog(SReqSendLog.CATETORY.PATCH_CANCEL, "size=" + last_patch_download_size + ",type=start");
                PlayerPrefs.DeleteKey(key_patch_cancel);
            }

            // ask download
            bool is_wifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            bool is_ask_download = false;
            if (is_wifi == false)
            {
                if (total_size > 5 * 1024 * 1024)
                {
                    is_ask_download = true;
                }
            }
            if (is_ask_download == true)
            {
                PluginManager.Instance.HideLoading();

                PlayerPrefs.SetInt(key_patch_cancel, total_size);
                bool wait = true;
                bool ok = false;
                // For example, 7,340,032 bytes becomes "7.0 MB" in the prompt.
                float size_mb = total_size / (1024.0f * 1024.0f);
                string str_total_size = String.Format("{0:0.0} MB", size_mb);
                if (D.L) { Debug.LogError("FirstScene_Download_Q: " + String.Format("{0:0.00} MB", size_mb)); }

                // ask download
                PopupFirstSceneCamera.ShowSTXT(GetFontMiniLocal("#PopupTitle_Notice"), GetFontMiniLocal("#FirstScene_Download_Q", str_total_size), GetFontMiniLocal("#Error_Done"), delegate(bool yes)
                {
                    wait = false;
                    ok = yes;
                });

                // The close button is hidden so the answer comes only from the popup's button
                // callback.
                if(PopupFirstSceneCamera.Instance != null)
                {
                    PopupFirstSceneCamera.Instance.HideXBtn();
                }
                
                while (wait == true)
                {
                    yield return null;
                }

                // canceled
                if (ok == false)
                {
                    if (D.L) { Debug.LogError("download cancel"); }
                    LoginFail();
                    PhpManager.SendLog(SReqSendLog.CATETORY.PATCH_CANCEL, "size=" + total_size + ",type=cancel");
                    PlayerPrefs.DeleteKey(key_patch_cancel);
                    yield break;
                }

                // continue
                PluginManager.Instance.ShowLoading();
                PlayerPrefs.DeleteKey(key_patch_cancel);
            }

            // download and save
            {
                PluginManager.Instance.ShowLoading();
                float count = 0;
                float total_progress = dic_need.Count;
                foreach (KeyValuePair<string, PatchInfo> kv in dic_need)
                {
                    DateTime begin_date = DateTime.Now;
                    PatchInfo patch_file = kv.Value;

                    // Each name from the server's hash list must resolve inside patch50 before
                    // anything is downloaded or written under it.
                    if (IsPathInsideDir(dir_patch, dir_patch + "/" + patch_file.name) == false)
                    {
                        if (D.L) { Debug.LogError(patch_file.name + ": invalid patch file name"); }
                        LoginFail();
                        ShowConnectFail();
                        yield break;
                    }

                    DownloadCheck web_file = new DownloadCheck(url + patch_file.name);
                    if (D.L) { Debug.Log("PatchDownloadAfter: " + url + patch_file.name); }

                    yield return StartCoroutine(DownloadAndCheckFail(web_file,
                        delegate()
                        {
                            // Overall progress counts finished files plus the current file's
                            // fraction. With 4 files and the second one half done, (0.5 + 1) / 4 =
                            // 0.375, shown as 37.5%.
                            float value = (web_file.progress + count) / total_progress;
                            m_imgLoadingFull.SetCustomMeshResizeBar(value);
                            SetLoadingText(string.Format("{0} {1:#0.0}% (2/4)", GetFontMiniLocal("#FirstScene_Downloading"), (float)value * 100.0f));
                        }
                    ));
                    if (web_file.is_fail == true)
                    {
                        if (D.L) { Debug.LogError(patch_file.name + ": download fail, " + web_file.error); }
                        LoginFail();
                        ShowConnectFail();
                        yield break;
                    }
                    ++count;

                    // check
                    if (web_file.bytes.Length != patch_file.size)
                    {
                        if (D.L) { Debug.LogError(patch_file.name + ": " + web_file.bytes.Length + " != " + patch_file.size); }
                        LoginFail();
                        ShowConnectFail();
                        yield break;
                    }

                    string download_hash = PhpManagerUtil.MakeMD5(web_file.bytes);
                    string patch_hash = patch_file.hash.ToLower();
                    if (download_hash != patch_hash)
                    {
                        if (D.L) { Debug.LogError(patch_file.name + ": " + download_hash + " != " + patch_hash); }
                        LoginFail();
                        ShowConnectFail();
                        yield break;
                    }

                    DateTime end_date = DateTime.Now;


                    // save
                    string path = dir_patch + "/" + patch_file.name;
                    File.WriteAllBytes(path, web_file.bytes);

                    // log
                    DownloadLog download_log = new DownloadLog();
                    download_log.url = url + patch_file.name;
                    download_log.size = patch_file.size;
                    download_log.end_date = end_date;
                    download_log.delay = (download_log.end_date.Subtract(begin_date)).TotalSeconds;
                    download_log.wifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
                    list_download_log.Add(download_log);
                }

                // save hash, ver
                File.WriteAllText(dir_patch + "/hash.txt", web_hash.text);
                File.WriteAllText(dir_patch + "/ver.txt", server_version);
                
            }
        }

        // download and patch
        bool b_success = false;
        string str_error = null;
        // The nu data download goes to patch_data with a throwaway map, followed by the data and
        // font version passes. The font files are then downloaded into patch_font with
        // MapNuPatchFont as the result map.
        yield return StartCoroutine(NuPatchDownload.Download(server_url + FirstData.m_strBinPath_Nu, Application.persistentDataPath + "/patch_data/", new Dictionary<string, NuPatchInfo>(), delegate(bool success) { b_success = success; }));
        if (b_success == false)
        {
            LoginFail();
            ShowConnectFail();
            yield break;
        }
        yield return StartCoroutine(PatchNuDataAfter(list_download_log, delegate(bool success, string error)
            {
                b_success = success;
                str_error = error;
            }
        ));

        if (b_success == false)
        {
            if (D.L) { Debug.LogError("PatchNuDataAfter fail, " + str_error); }
            LoginFail();
            ShowConnectFail();
            yield break;
        }
        if (D.L) { Debug.Log("PatchNuDataAfter success, " + str_error); }


        yield return StartCoroutine(PatchNuFontAfter(list_download_log, delegate(bool success, string error)
            {
                b_success = success;
                str_error = error;
            }
        ));

        if (b_success == false)
        {
            if (D.L) { Debug.LogError("PatchNuFontAfter fail, " + str_error); }
            LoginFail();
            ShowConnectFail();
            yield break;
        }
        if (D.L) { Debug.Log("PatchNuFontAfter success, " + str_error); }
        MapNuPatchFont = new Dictionary<string, NuPatchInfo>();
        yield return StartCoroutine(NuPatchDownload.Download(server_url + FirstData.m_strBinPath_Font, Application.persistentDataPath + "/patch_font/", MapNuPatchFont, delegate(bool success) { b_success = success; }));
        if (b_success == false)
        {
            LoginFail();
            ShowConnectFail();
            yield break;
        }

        // patch complate
        m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);
        SetLoadingText("#FirstScene_Loading_DownLoadComplete");
        yield return null;

        // Drains the log list front-first in requests of at most MaxSendDownloadLog entries.
        // Replies are ignored, and the coroutine waits one frame between requests.
        while (list_download_log.Count > 0)
        {
            SReqDownloadLog req = new SReqDownloadLog();
            while (true)
            {
                if (req.log_list.Count >= MaxSendDownloadLog)
                {
                    break;
                }
                if (list_download_log.Count <= 0)
                {
                    break;
                }
                req.log_list.Add(list_download_log[0]);
                list_download_log.RemoveAt(0);
            }
            if (req.log_list.Count > 0)
            {
                if (D.L) { Debug.Log("SReqDownloadLog, count=" + req.log_list.Count); }
                PhpManager.Instance.SendSimple(req, delegate(bool a, SResDownloadLog b)
                {
                });
                yield return null;
            }
        }

        // A nu font version from the server is required. When it is present, the current
        // language's font file is loaded into Localization if it can be read; an unreadable file
        // is skipped.
        if (FirstData.m_strNuFontVersion.Length > 0)
        {
            // load font from nu 
            string fname = LanguageOptionHelper.NuFontJsonFileName(OptionInfo.eLanguage);
            string font_text = UnityUtil.SafeReadAllText(Application.persistentDataPath + "/patch_font/" + fname);
            if (font_text != null)
            {
                Localization.LoadFontFromPatchNu(OptionInfo.eLanguage, font_text); 
            }
            if (D.L) { Debug.Log("nu font success, var=" + FirstData.m_strNuFontVersion); }
        }
        else
        {
            if (D.L) { Debug.LogError("must need nu font version"); }
            LoginFail();
            ShowConnectFail();
            yield break;
        }

		// The hub manager's state picks the login path; both paths end in DoPatchLoading on
		// success.
		if (Hub2Manager.Instance.state == Hub2Manager.LoginState.GUEST)
        {
            OnGuestLogin();
        }
        else
        {
            OnHubLogin();
        }
    }

	/// <summary>
	/// Moves the bar to 1/6 and starts reading game data, the first step after a successful hub
	/// login.
	/// </summary>
	private void DoPatchLoading()
	{
		SetLoading_DownloadCompleteSeq(DownloadComplateSeq.LoadSound_End);

		StartCoroutine(TryLogin_2_ReadGameData());
	}


    /// <summary>
    /// Checks every nu data key in the user's patch map. A key counts as current when its local
    /// "&lt;path&gt;.txt" marker lists the same var. Other keys are downloaded, test-parsed with
    /// UserInfo.ParseMainPatch, and written to "&lt;path&gt;". If anything was downloaded, fresh
    /// markers are written for all keys; func is told "same" or "web_complete".
    /// </summary>
    private IEnumerator PatchNuDataAfter(List<DownloadLog> list_download_log, DelegatePatchResult func)
    {
        // check needs
        List<NuPatchInfo> list_check = new List<NuPatchInfo>();
        List<NuPatchInfo> list_need = new List<NuPatchInfo>();
        foreach (KeyValuePair<string, NuPatchInfo> kv in UserInfo.Data.m_mapNuPatch)
        {
            string file_name = LanguageOptionHelper.NuDataFileName(OptionInfo.eLanguage, kv.Key);

            NuPatchInfo check_info = new NuPatchInfo();
            check_info.key = kv.Key;
            check_info.var = UserInfo.Data.m_mapNuPatch[kv.Key].var;
            check_info.path = file_name;

            list_check.Add(check_info);
            // The same object is added to both lists, so list_need.Remove(patch) later finds it by
            // reference.
            list_need.Add(check_info);
        }

        // check local
        DateTime check_date_begin = DateTime.Now;
        string patch_local_path = Application.persistentDataPath + "/patch_data/";

        foreach (NuPatchInfo patch in list_check)
        {
            string local_path = patch_local_path + patch.path + ".txt";
            string push_path_local_patch = local_path;
            string text_check = UnityUtil.SafeReadAllText(push_path_local_patch);
            if (text_check != null)
            {
                // Yields one frame whenever at least 0.1 s has passed since the last yield, so
                // reading many markers does not stall a frame.
                if (check_date_begin != DateTime.MinValue)
                {
                    DateTime now = DateTime.Now;
                    double check_delay = (now - check_date_begin).TotalSeconds;

                    if (check_delay >= 0.1d)
                    {
                        check_date_begin = DateTime.MinValue;
                        yield return null;
                        check_date_begin = DateTime.Now;
                    }
                }

                List<NuPatchInfo> a_list_nu_info = NuPatchInfoHelper.DecodeFromText(text_check);
				foreach (NuPatchInfo item in a_list_nu_info)
				{
					// If any entry in the marker carries this key's var, the key counts as
					// current.
					if (patch.var == item.var)
					{
						list_need.Remove(patch);
					}
				}
            }
        }

        // check web
        string url = FirstData.m_strPatchURL + FirstData.m_strBinPath_Nu;
        foreach (NuPatchInfo patch in list_need)
        {
            DownloadCheck web_patch = new DownloadCheck(url + patch.path);
            if (D.L) { Debug.Log("N: " + url + patch.path); }
            yield return StartCoroutine(DownloadAndCheckFail(web_patch,
                delegate()
                {
                }
            ));
            if (web_patch.is_fail == true)
            {
                string error_log = LanguageOptionHelper.NuDataFileName(OptionInfo.eLanguage, patch.key);
                if (D.L) { Debug.LogError("patch_nu: download fail, " + error_log + ", " + web_patch.error); }
                func(false, "patch_nu: download fail, " + error_log + ", " + web_patch.error);
                yield break;
            }

			byte[] check_data = web_patch.web.bytes;

            // web verify
            {
                if (D.L) { Debug.Log("web verify: " + check_data.Length); }
                double verify_date_begin = DateTime.Now.Ticks;
                // The downloaded bytes are parsed once only to confirm they form a main patch; the
                // parsed state is cleared again right after.
                UserInfo.ParseMainPatch(check_data);
                double verify_date_end = DateTime.Now.Ticks;
                double verify_delay = verify_date_end - verify_date_begin;
                if (D.L) { Debug.LogError("verify data delay = " + verify_delay); }
                if (D.L) { Debug.Log("UserInfo.HasMainPatch()=" + UserInfo.HasMainPatch()); }
                if (UserInfo.HasMainPatch() == false)
                {
                    string error_log = LanguageOptionHelper.NuDataFileName(OptionInfo.eLanguage, patch.key);
                    if (D.L) { Debug.LogError("patch_nu: parse fail, " + error_log + ", " + patch.path); }
                    func(false, "patch_nu: parse fail, " + error_log + ", " + patch.path);
                    yield break;
                }
                UserInfo.ClearMainPatch();
            }
            if (D.L) { Debug.Log("N: push, add=" + patch.path); }

            // push
            {
                List<BinaryPatchInfo.Pair> list_patch = new List<BinaryPatchInfo.Pair>();
                // Data is written to the path without .txt; the .txt beside it is the version
                // marker handled below.
                list_patch.Add(new BinaryPatchInfo.Pair(patch_local_path + patch.path, check_data));
                list_download_log.Add(new DownloadLog(url + patch.path, patch.zip_size, DateTime.Now));
                BinaryPatchInfo.Write(list_patch);
            }
        }

        if (D.L) { Debug.Log("PatchNu result: " + list_need.Count); }
        if (list_need.Count == 0)
        {
            func(true, "same");
            yield break;
        }

        // save local
        {
            List<BinaryPatchInfo.Pair> list = new List<BinaryPatchInfo.Pair>();
            foreach (NuPatchInfo info in list_check)
            {
                string push_path_local_patch = patch_local_path + info.path;
                string push_next_text = NuPatchInfoHelper.EncodeVarOnly(UserInfo.Data.m_mapNuPatch);
                string write_path_local_patch = push_path_local_patch + ".txt";
                list.Add(new BinaryPatchInfo.Pair(write_path_local_patch, System.Text.Encoding.UTF8.GetBytes(push_next_text)));
            }
            BinaryPatchInfo.Write(list);
        }

        func(true, "web_complete");
        yield break;
    }

    /// <summary>
    /// Fails at once when the server sends no font version. Otherwise it clears stale files from
    /// patch_font and, when the language needs a font patch, downloads the language's font JSON if
    /// the client font version differs or the local file cannot be read. Every path past the first
    /// check reports success.
    /// </summary>
    private IEnumerator PatchNuFontAfter(List<DownloadLog> list_download_log, DelegatePatchResult func)
    {
        if (FirstData.m_strNuFontVersion.Length == 0)
        {
            func(false, "server has no font version");
            yield break;
        }

        try
        {
            string patch_font_dir = Application.persistentDataPath + "/patch_font/";
            if (Directory.Exists(patch_font_dir))
            {
                DirectoryInfo dir_info = new DirectoryInfo(patch_font_dir);
                FileInfo[] file_list = dir_info.GetFiles();
                foreach (FileInfo file_info in file_list)
                {
                    // Only the current language's JSON and a file named exactly as the server font
                    // version are kept; a failed delete is only logged.
                    if (file_info.Name != LanguageOptionHelper.NuFontJsonFileName(OptionInfo.eLanguage)
                        && file_info.Name != FirstData.m_strNuFontVersion)
                    {
                        File.Delete(file_info.FullName);
                    }
                }
            }
        }
        catch (Exception e_remove)
        {
            if (D.L) { Debug.LogError("remove outdated font_file fail: " + e_remove.Message); }
        }

        if (D.L) { Debug.Log(
            "nu_font_version=" + FirstData.m_strNuFontVersion
            + "\r\nclient_version=" + UserInfo.Data.m_strClientFontVersion
            + "\r\nserver_version=" + FirstData.m_strNuFontVersion
            ); }

        // check
        bool client_needs_font_patch = false;
        // A font patch is needed when any entry in the patch map needs one for the current
        // language.
        foreach (KeyValuePair<string, NuPatchInfo> kv in UserInfo.Data.m_mapNuPatch)
        {
            if (LanguageOptionHelper.NeedsFontPatch(OptionInfo.eLanguage, kv.Value.path) == false)
            {
                continue;
            }

            client_needs_font_patch = true;
            break;
        }

        string local_path = Application.persistentDataPath + "/patch_font/" + LanguageOptionHelper.NuFontJsonFileName(OptionInfo.eLanguage);

		if(client_needs_font_patch)
		{
			if (FirstData.m_strNuFontVersion != UserInfo.Data.m_strClientFontVersion
			    || UnityUtil.SafeReadAllText(local_path) == null)
			{
				if (D.L) { Debug.Log("----client------------------"); }
				string url = FirstData.m_strPatchURL + FirstData.m_strBinPath_Font;
				string fname = LanguageOptionHelper.NuFontJsonFileName(OptionInfo.eLanguage);
				DateTime begin_date = DateTime.Now;
				DownloadCheck web = new DownloadCheck(url + fname);
				if (D.L) { Debug.Log("N: " + url + fname); }
				yield return StartCoroutine(DownloadAndCheckFail(web, delegate() { }));
				if (web.is_fail == true)
				{
					if (D.L) { Debug.LogError("patch_nu: download fail, " + fname + ", " + web.error); }
					func(false, "patch_nu: download fail, " + fname + ", " + web.error);
					yield break;
				}
				if (D.L) { Debug.LogError("fp81: download success, " + fname); }
			
				// log
				DownloadLog download_log = new DownloadLog();
				download_log.url = url + fname;
				download_log.size = web.web.bytes.Length;
				download_log.delay = DateTime.Now.Subtract(begin_date).TotalSeconds;

				download_log.end_date = DateTime.Now;

				download_log.wifi = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
				list_download_log.Add(download_log);

				// 폰트로컬파일은 언어옵션선택시마다 받아온 웹파일 local에 write한다.
				File.WriteAllBytes(local_path, web.web.bytes);
			
				string write_path_local_patch = local_path;
				List<BinaryPatchInfo.Pair> list = new List<BinaryPatchInfo.Pair>();
				BinaryPatchInfo.CreatePair(write_path_local_patch);
				BinaryPatchInfo.Write(list);
			}

			//for dev log
			else if (D.L)
			{
				Debug.Log("patch_nu: read local, " + local_path + ", cid=" + UserInfo.Data.m_strClientFontVersion);
			} 
		}   // end to client_needs_font_patch
		
        
		//for dev log
		else if (D.L)
		{
			Debug.Log("patch_nu: font patch fail, " + local_path + ", cid=" + UserInfo.Data.m_strClientFontVersion);
		} 
        

        // finish
        func(true, "success");
        yield break;
    }

    /// <summary>
    /// Marks login complete, sets the guild-create popup's first flag, shows the completion text
    /// and starts the move to the main scene.
    /// </summary>
    private void LoginComplete()
    {
        m_bLoginComplete = true;
		PopupGuildCreateV2Camera.s_bFirst = true;

		// login complete
		SetLoadingText("#FirstScene_Loading_Complete");
		SetLoadingText("#FirstScene_Loading_Complete");

        StartCoroutine(GoMainAfter());
    }

    /// <summary>
    /// Prepares the main scene in order: NPC material, full bar, waiting out any Xigncode error, a
    /// user-data save and dynamic font load, server notices, the loading overlay, the temp run
    /// directory, the in-app callback, energy and guild buffs, chat words, chat connect and item
    /// data. Then it switches scenes.
    /// </summary>
    private IEnumerator GoMainAfter()
    {
        NpcImageLoader.LoadNpcMaterial(FirstData.m_strNpcMaterialName);
        yield return null;

        // login complete
        SetLoading_LoginSeq(LoginSeq.Max, null);
        

		// 만약 클라이언트 에러발생시 바로 뜨도록 순서 변경
		while (PluginManager.Instance.Xigncode_IsShowError == true)
		{
			yield return null;
		}

        // load font
        UserInfo.SaveNow();
        bool wait = true;
        DynamicFontLoader.Load(FirstData.m_strDynamicFontName, FirstData.m_fDynamicFontScale, FirstData.m_fDynamicFontOffsetY,
            delegate()
            {
                wait = false;
            });
        while (wait)
        {
            yield return null;
        }

        // notice 
        if (ServerNotice.Count > 0)
        {
            while (PluginManager.Instance.GetLoadingCount() > 0)
            {
                PluginManager.Instance.HideLoading();
            }

            m_bBlockGoToMainTitle = true;

            ShowServerNotice();

            while (m_bBlockGoToMainTitle)
            {
                yield return null;
            }
        }

        // wait for ui callback
        UIManager.SafeLockInput();
        LoadingCamera.BringIn(false);
        yield return new WaitForSeconds(0.3f);
        UIManager.SafeUnlockInput();

        // clear temp cache

        try
        {
            Directory.Delete(Application.temporaryCachePath + "/run", true);
            Directory.CreateDirectory(Application.temporaryCachePath + "/run");
        }
        catch (Exception)
        {
            Directory.CreateDirectory(Application.temporaryCachePath + "/run");
        }

		PluginManager.Instance.Init_FirstSceneEnd();
		PluginManager.Instance.Mercury_mercuryShowEx(UserInfo.HubUID, -11, string.Empty);

		//cafe2 mainscene 돼야치 인앱콜백 인식하게됨.
		while (InAppCallBack.IsRecvBuyPacket == false)
		{
			yield return null;
		}
		
        // money
        UserInfo.Instance.RefreshEnergy();
        GuildBuffChecker.Init();

        // clear font
        MapLocal = null;
       
        //*****CLEAR USERINFO CACHE******////
        PopupFriendV3InviteCamera.ClearCache();

        // chatword
        wait = true;
        string chatword_full_text = string.Empty;

		string path = Application.persistentDataPath + "/patch_data/" + "chatword_v2.txt";

		// Prohibited chat words are joined from up to three decrypted files: the base list, the
		// current language's list and, if set and different, an extra language's list. Each read
		// is awaited in turn, so the order is fixed.
		PhpManager.Instance.SimpleDecFile(path, (string chatword_text) =>
        {
            wait = false;
            chatword_full_text += chatword_text;
        });
        while (wait)
        {
            yield return null;
        }

        wait = true;
        path = Application.persistentDataPath + "/patch_font/" + LanguageOptionHelper.NuFontChatwordFileName(OptionInfo.eLanguage);
        PhpManager.Instance.SimpleDecFile(path, (string chatword_text) =>
        {
            wait = false;
			chatword_full_text += chatword_text;
        });
        while (wait)
        {
            yield return null;
        }

		// 금지단어 교차로딩
		if (UserInfo.ExtraProhibitChatwordLanguage != LANGUAGE_OPTION.null_language
		    && UserInfo.ExtraProhibitChatwordLanguage != OptionInfo.eLanguage)
		{
			wait = true;
			path = Application.persistentDataPath + "/patch_font/" + LanguageOptionHelper.NuFontChatwordFileName(UserInfo.ExtraProhibitChatwordLanguage);
			if (D.L) { Debug.LogError("UserInfo.ExtraProhibitChatwordLanguage, path=" + path); }
			PhpManager.Instance.SimpleDecFile(path, (string chatword_text) =>
			{
				wait = false;
				chatword_full_text += chatword_text;
			});
			while (wait)
			{
				yield return null;
			}
		}

        FishingChat.LoadChatProhibitedWordFromPatch(chatword_full_text);        

        // chat
        FishingMessenger.Instance.RequestNewConnect();

        // inven
        ItemLoader itemLoader = ItemLoader.Instance;
        // Polls each frame until the item loader reports its data is loaded, then turns on the
        // flowing-text effect and switches scenes.
        while (itemLoader.IsDataLoaded() == false)
        {
            yield return null;
        }

		// active flowing text showative effect
		GParticleCamera.Instance.ActiveFlowText();

        // scene
        UnityScene.GoMain();
    }

    /// <summary>
    /// Shared reset for every failed step: it clears the login flags, hides and empties the loading
    /// bar, and removes every spinner and input lock. The tap prompt returns only once the logo
    /// fade has started its blink; before that, the fade's own end handler shows it.
    /// </summary>
    private void LoginFail()
    {
		LoginSuccess = false;
		UseSyncDevice = false;
        m_tmLoading.gameObject.SetActive(false);
        m_imgLoadingFull.SetCustomMeshResizeBar(0.0f);

        while (PluginManager.Instance.GetLoadingCount() > 0)
        {
            PluginManager.Instance.HideLoading();
        }

        while (UIManager.GetLockInputCount() > 0)
        {
            UIManager.SafeUnlockInput();
        }

        if (m_aniTouchToStart.IsPlay)
        {
            m_tmTouchToStart.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// The 0.3 s delay lets the last popup's UI callback finish before GoMainAfter continues.
	/// </summary>
	private System.Collections.IEnumerator ShowServerNoticeEndAfter()
    {
        // wait for ui callback
        yield return new WaitForSeconds(0.3f);

        m_bBlockGoToMainTitle = false;
    }
	/// <summary>
	/// Shows the next notice one frame after the previous popup's callback.
	/// </summary>
	private System.Collections.IEnumerator ShowServerNoticeAfter()
    {
        yield return null;
        ShowServerNotice();
    }

    /// <summary>
    /// Shows one queued notice and calls itself again, through ShowServerNoticeAfter, from the
    /// popup callback until the queue is empty. Plain text goes to a TTF popup. A URL opens the
    /// notice popup unless the user ticked "do not show again" today, which skips it.
    /// </summary>
    private void ShowServerNotice()
    {
        if (ServerNotice.Count <= 0)
        {
            StartCoroutine(ShowServerNoticeEndAfter());
            return;
        }
        string text = ServerNotice[0];
        ServerNotice.RemoveAt(0);
        // IndexOf(...) != 0 means the text does not start with that scheme, so text with a URL
        // later in it is still treated as plain text.
        if (text.IndexOf("http://") != 0 && text.IndexOf("https://") != 0)
        {
            PopupTTFCamera.Show(Localization.Get("#FirstScene_Notice"), text, null,
                delegate(bool a)
                {
                    StartCoroutine(ShowServerNoticeAfter());
                }
            );
            return;
        }

        // notice
        string today = DateTime.Today.ToString("yyyy-MM-dd");
        string day = UserInfo.GetFirstEnter("FirstSceneNotice");
        bool show = true;
        // The stored day is the yyyy-MM-dd string saved by the checkbox. Because one record covers
        // every URL notice, ticking it once hides all URL notices for the rest of that day.
        if (day == today)
        {
            show = false;
        }

        if (show == false)
        {
            StartCoroutine(ShowServerNoticeAfter());
            return;
        }

        PopupNoticeCamera popup = PopupNoticeCamera.Instantiate();
        popup.m_delegateCommand = delegate(PopupNoticeCamera a, bool b)
        {
            popup.Hide();
            StartCoroutine(ShowServerNoticeAfter());
        };
        popup.m_delegateCheckBox = delegate(PopupNoticeCamera _popup, bool check)
        {
            // Ticking stores today's date; unticking stores an empty string, so the notice shows
            // again next time. The user data is saved at once.
            UserInfo.Instance.AppendEvent("FirstSceneNotice", check ? today : string.Empty);
            UserInfo.SaveNow();
        };

        popup.m_textTitle.LocalizedText = "#FirstScene_Notice";
        popup.m_textContents.Text = string.Empty;
        popup.m_textCheckBoxDesc.LocalizedText = "#FirstScene_NotLookBack";

        popup.Show(text);
    }


    /// <summary>
    /// Shows the generic maintenance text unless the end date is still in the future. In that case
    /// the begin and end dates are put into the detailed text. Confirming opens the Mercury view.
    /// </summary>
    private void ShowMaintenance(DateTime dateBegin, DateTime dateEnd)
    {
        // 201 (200 is not binded)
        string errMsg = "#ErrorMsg_201";

        // 101 or not fixed
        if (dateEnd > DateTime.Now) 
        {
            string strBegin = UnityUtil.SafeDateStr(dateBegin);
            string strEnd = UnityUtil.SafeDateStr(dateEnd);
            errMsg = string.Format(GetFontMiniLocal("#ErrorMsg_201_2"), strBegin, strEnd);
        }

        PopupFirstSceneCamera.ShowSTXT(GetFontMiniLocal("#FirstScene_Notice"), GetFontMiniLocal(errMsg), GetFontMiniLocal("#Error_Done"),
            delegate(bool yes)
        {
            if (D.L) { Debug.Log("forced show mercury"); }
			if(yes == true)
			{
				PluginManager.Instance.Mercury_mercuryShowEx(UserInfo.HubUID, -14, string.Empty);
			}
		}
        );
	}

    /// <summary>
    /// Generic connection-failure popup used by most failed steps. The close button is hidden so
    /// the popup is answered through its button.
    /// </summary>
    private void ShowConnectFail()
    {
		PopupFirstSceneCamera.ShowSTXT(GetFontMiniLocal("#PopupTitle_Notice"), GetFontMiniLocal("#Error_ResFail"), GetFontMiniLocal("#Error_Done"),
			delegate(bool yes) {}
		);

		if(PopupFirstSceneCamera.Instance != null)
		{
			PopupFirstSceneCamera.Instance.HideXBtn();
		}
    }
}
