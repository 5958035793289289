/*
 * GuildSearchDataV2 holds guild search choices as combo indices, where 0 means all and a language
 * of -1 means all, and turns them into the values a search request carries.
 * PopupSearchFilterV2Camera builds a name field and five combo boxes in Awake, and each OnSelect
 * handler writes its index into that data. OnYes locks input, sends FishingReqGuildSearch2 through
 * PhpManager and, on success, opens PopupGuildSearchCamera with the results; this popup hides once
 * a join request there succeeds. Hiding waits one frame, pops the popup, passes the data and
 * confirm flag to m_delegateClose, and destroys the GameObject.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The defaults are language -1 and all other fields 0, which is the state IsModified treats as
/// unfiltered.
/// </summary>
public class GuildSearchDataV2
{
	/// <summary>
	/// OnSelectLanguage subtracts 1 from the combo index, so the leading All item (index 0) yields
	/// -1.
	/// </summary>
	public int iLanguageCode = -1;
	public int iLeague;
	public int iMemberCount;
	public int iWinRate;
	public int iLevel;

	public GuildSearchDataV2()
	{
	}

	/// <summary>
	/// 1 = bronze1, 2 = bronze2, 3 = bronze3, 4 = silver1, 5 = silver2, 6 = silver3, 7 = gold1, 8 = gold2, 9 = gold3, 10 = platinum
	/// </summary>
	public int GetLeague()
	{
		// League indices 1 to 10 scale by 100, so 3 becomes 300 and 10 becomes 1000; 0 or any
		// out-of-range value gives 0.
		if ( iLeague > 0 && iLeague <= 10 )
		{
			return iLeague * 100;
		}

		return 0;
	}

	public string GetMemberCount()
	{
		// Index 2 gives "10-20"; 0 (All) and any other value fall through to "0".
		switch ( iMemberCount )
		{
			case 1: return "5-10";
			case 2: return "10-20";
			case 3: return "20-30";
			case 4: return "30-40";
			case 5: return "40-50";
		}

		return "0";
	}

	public int GetWinRate()
	{
		// The index maps to a percentage threshold, for example 2 gives 50; 0 or anything else
		// gives 0.
		switch ( iWinRate )
		{
			case 1: return 25;
			case 2: return 50;
			case 3: return 75;
		}

		return 0;
	}

	public string GetLevel()
	{
		// Index 4 gives "10-10"; 0 (All) or any unknown value gives the full "1-10" span.
		switch ( iLevel )
		{
			case 1: return "1-4";
			case 2: return "5-7";
			case 3: return "8-9";
			case 4: return "10-10";
		}

		return "1-10";
	}

	/// <summary>
	/// True as soon as any field differs from its default (language -1, the rest 0).
	/// </summary>
	public bool IsModified()
	{
		if ( iLanguageCode != -1 )
			return true;

		if ( iLeague != 0 )
			return true;

		if ( iMemberCount != 0 )
			return true;

		if ( iWinRate != 0 )
			return true;

		if ( iLevel != 0 )
			return true;

		return false;
	}
}

public class PopupSearchFilterV2Camera : MonoBehaviour, IPopupCamera
{
	public UIPanel			m_panel;
	public SpriteRoot		m_imgBlack;
	public SpriteText m_textSearchField;
	public UIEditBox m_editBox_seachGuild;

	public ComboBoxHelper m_comboBoxLanguage;
	public ComboBoxHelper m_comboBoxLeague;
	public ComboBoxHelper m_comboBoxMemberCount;
	public ComboBoxHelper m_comboBoxWinRate;
	public ComboBoxHelper m_comboBoxLevel;

	public SpriteText m_textTitle;
	public SpriteText m_textLanguage;
	public SpriteText m_textLeague;
	public SpriteText m_textMemberCount;
	public SpriteText m_textWinRate;
	public SpriteText m_textLevel;
	public UIButton m_btnClose;
	public UIButton m_btnYes;

	/// <summary>
	/// Starts as an empty delegate, so HideAfter can call it without a null check; it receives the
	/// data and the confirm flag.
	/// </summary>
	public			DelegateGetFilterData	m_delegateClose			= delegate(GuildSearchDataV2 data, bool confirm) { };
	public delegate	void					DelegateGetFilterData(GuildSearchDataV2 data, bool confirm);

	private			GuildSearchDataV2		m_guildSearchData		= new GuildSearchDataV2();

	// private parameters
	private static		bool				m_bShow					= false;
	private				bool				m_bInitUI				= false;
	/// <summary>
	/// OnYes sets this to true, and OnClose clears it again.
	/// </summary>
	private				bool				m_bConfirm				= false;
	private				TimeAnimation		m_aniBlack				= TimeAnimation.Empty;

	public static PopupSearchFilterV2Camera Instance = null;	
	public static bool IsExists { get { return Instance != null; } }

	//-->Public
	/// <summary>
	/// 카메라 돌려주기
	/// </summary>
	/// <returns></returns>
	public Camera GetCamera() { return GetComponent<Camera>(); }

	/// <summary>
	/// v = 0 ~ 1
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani) {
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
		switch (ani) {
		case TimeAnimation.Ani.BeginShow:
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
			break;
		case TimeAnimation.Ani.EndHide:
			m_imgBlack.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// 에스켑 키 눌렸음
	/// </summary>
	public void OnEscape() {
		if (D.L) Debug.Log("OnEscape");
		OnClose();
	}

	//<--Public

	//-->Private

	private void OnClose()
	{
		if (D.L) Debug.Log("OnClose");
		m_bConfirm = false;
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	private void OnYes()
	{
		if (D.L) Debug.Log("OnYes");
		// Set before the request, so a later Hide triggered by a successful join reports true.
		m_bConfirm = true;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// Input stays locked and the loading indicator stays up until the response callback, which
		// undoes both before checking for failure.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();

		FishingReqGuildSearch2 req = new FishingReqGuildSearch2();
		req.m_strName = m_editBox_seachGuild.GetFilteredText();
		// The request starts at page 0, with recommend and join fixed at 0.
		req.m_iPage = 0;
		req.m_iLanguageCode = m_guildSearchData.iLanguageCode;
		req.m_iRecommend = 0;
		// Indices are converted here; for example, league 4, member 1, win 3 and level 0 send 400,
		// "5-10", 75 and "1-10".
		req.m_iLeague = m_guildSearchData.GetLeague();
		req.m_strMemberCount = m_guildSearchData.GetMemberCount();
		req.m_iWinRate = m_guildSearchData.GetWinRate();
		req.m_strLevel = m_guildSearchData.GetLevel();
		req.m_iJoinFree = 0;

		PhpManager.Instance.SendRequest( req, (FishingResGuildSearch2 res) =>
		{
			if (D.L) Debug.LogError("res, " + req.ToString() + ", " + res.m_iReturnCode);
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			// On failure, the error is shown and this popup stays open for another try.
			if( res.IsReturnFail )
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}

			PopupGuildSearchCamera cam = PopupGuildSearchCamera.Instantiate();
			cam.SetList (res.m_listGuild);

			// This popup closes only through this callback or through OnClose, not when the
			// results appear.
			cam.m_delJoinReqSuccess = delegate() {
				Hide();
			};

			cam.Show();
		} );

	}

	void Awake() {
		Instance = this;
		
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// Controls are built in Awake, which runs during Instantiate, so InitItems called right
		// afterwards finds m_bInitUI already set and refreshes them at once.
		m_textTitle.LocalizedText = "#SEARCH_GUILD";
		m_textSearchField.LocalizedText = "#GuildSearch_input";
		m_editBox_seachGuild.SetCommitDelegate( DelegateEditBoxCommit );

		// Language
		m_textLanguage.LocalizedText = "#GuildSearch_Filter_language";
		m_textLanguage.SetCharacterSize(5.0f);
		m_textLanguage.ResizeByLineCount(2);

		// Starting at -1 puts an All item first, giving fifteen items where the combo index equals
		// the language code + 1.
		for (int i = -1; i < 14; ++i)
		{
			if (i == -1)
			{
				m_comboBoxLanguage.CreateItemWithDynamicText(Localization.Get("#S7_Tab_All"), 96, true, OnSelectLanguage);
				continue;
			}

			string itemText = Localization.Get("#OptionLanguage" + (i + 1));
			m_comboBoxLanguage.CreateItemWithDynamicText(itemText, 96, true, OnSelectLanguage);
		}
		// Preselects the current game language: an enum value of k selects item k + 1, while k
		// itself is stored.
		m_comboBoxLanguage.SetCurSelectedText((int)OptionInfo.eLanguage + 1);
		m_guildSearchData.iLanguageCode = (int)OptionInfo.eLanguage;

		// Eleven entries: index 0 is All and 1 to 10 match the leagues GetLeague accepts.
		string[] leagueList = new string[] { "#S7_Tab_All", "#GuildFilter_BronzeT1", "#GuildFilter_BronzeT2", "#GuildFilter_BronzeT3", "#GuildFilter_SilverT1", "#GuildFilter_SilverT2", "#GuildFilter_SilverT3", "#GuildFilter_GoldT1", "#GuildFilter_GoldT2", "#GuildFilter_GoldT3", "#GuildFilter_Platinum" };
		m_textLeague.LocalizedText = "#GuildSearch_Filter_league";
		m_textLeague.SetCharacterSize(5.0f);
		m_textLeague.ResizeByLineCount(2);

		for (int i = 0; i < leagueList.Length; ++i)
		{
			m_comboBoxLeague.CreateItem(leagueList[i], OnSelectLeague);
		}

		// Entries 1 to 5 line up with the cases of GetMemberCount.
		string[] memberCountList = new string[] { "#S7_Tab_All", "5-10", "10-20", "20-30", "30-40", "40-50" };
		m_textMemberCount.LocalizedText = "#GuildSearch_Filter_member";
		m_textMemberCount.SetCharacterSize(5.0f);
		m_textMemberCount.ResizeByLineCount(2);

		for (int i = 0; i < memberCountList.Length; ++i)
		{
			m_comboBoxMemberCount.CreateItem(memberCountList[i], OnSelectMemberCount);
		}

		string[] winRateList = new string[] { "#S7_Tab_All", "25%", "50%", "75%" };
		m_textWinRate.LocalizedText = "#GuildSearch_Filter_win";
		m_textWinRate.SetCharacterSize(5.0f);
		m_textWinRate.ResizeByLineCount(2);

		// Entry 0 stays the All key; the others are formatted through #GuildFilter_OrMore, for
		// example "50%".
		for (int i = 0; i < winRateList.Length; ++i)
		{
			if (i == 0)
			{
				m_comboBoxWinRate.CreateItem(winRateList[i], OnSelectWinRate);
				continue;
			}

			string winRateText = Localization.Get("#GuildFilter_OrMore", new object[] { winRateList[i] });
			m_comboBoxWinRate.CreateItem(winRateText, OnSelectWinRate);
		}

		string[] levelList = new string[] { "#S7_Tab_All", "1-4", "5-7", "8-9", "10" };
		m_textLevel.LocalizedText = "#GuildSearch_Filter_level";
		m_textLevel.SetCharacterSize(5.0f);
		m_textLevel.ResizeByLineCount(2);

		// Covers indices 0 to 4, the whole levelList; item 4 shows "10", while GetLevel sends
		// "10-10".
		for (int i = 0; i <= 4; ++i)
		{
			if (i == 0)
			{
				m_comboBoxLevel.CreateItem(levelList[i], OnSelectLevel);
				continue;
			}

			string levelText = Localization.Get("#GuildFilter_Level", new object[] { levelList[i] });
			m_comboBoxLevel.CreateItem(levelText, OnSelectLevel);
		}

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnYes.scriptWithMethodToInvoke = this;

		// Set at the end of Awake, so SettingUI only ever runs on fully built combo boxes.
		m_bInitUI = true;
		
		UnityUtil.SetChildObjText(transform, "PANEL/BG_TAIL/BTN_Yes/TEXT_BtnName", "#Search", true, true);
		
		GameObject buttonToolTip = UnityUtil.GetChildObjGameObj(transform, "PANEL/BG/13_BTN_ToolTip");
		if (buttonToolTip != null)
		{
			UIButton button = buttonToolTip.GetComponent<UIButton>();
			if (button != null)
			{
				button.scriptWithMethodToInvoke = this;
			}
		}
	}

	private void SettingUI()
	{
		if (!m_bInitUI)
		{
			return;
		}

		// Adds the same +1 offset as Awake, so a code of k preselects combo item k + 1.
		m_comboBoxLanguage.SetCurSelectedText(m_guildSearchData.iLanguageCode + 1);

		// These four fields are stored combo indices, so they are used unchanged.
		m_comboBoxLeague.SetCurSelectedText(m_guildSearchData.iLeague);
		m_comboBoxMemberCount.SetCurSelectedText(m_guildSearchData.iMemberCount);
		m_comboBoxWinRate.SetCurSelectedText(m_guildSearchData.iWinRate);
		m_comboBoxLevel.SetCurSelectedText(m_guildSearchData.iLevel);
	}

	public void InitItems(GuildSearchDataV2 data)
	{
		// Awake has already run, so the controls update immediately.
		m_guildSearchData = data;
		SettingUI();
	}

	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// 출력
	/// </summary>
	public void Show()
	{
		// The flag is static, so one shown popup of this type blocks Show on any other instance.
		if (m_bShow) return;
		m_bShow = true;

		StartCoroutine(ShowAfter());
	}

	/// <summary>
	/// 숨김
	/// </summary>
	public void Hide()
	{
		m_bShow = false;

		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// 대기후에 출력
	/// </summary>
	/// <returns></returns>
	IEnumerator ShowAfter()
	{
		yield return null;  // 대기

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		PopupCameraManager.Push(this, GetType().ToString());
		m_panel.BringIn();
		
		m_aniBlack.Show(true);
	}

	IEnumerator HideAfter()
	{
		yield return null; // 대기

		// Pops the popup and dismisses the panel before the callback, then fades the backdrop and
		// destroys the object.
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();

		m_delegateClose(m_guildSearchData, m_bConfirm);

		m_aniBlack.Show(false);
		Destroy(gameObject);
	}

	public void OnSelectLanguage( int index )
	{
		// Index 0 (All) becomes -1, and index 3 becomes language code 2.
		m_guildSearchData.iLanguageCode = index - 1;
	}

	public void OnSelectLeague( int index )
	{
		m_guildSearchData.iLeague = index;
	}

	public void OnSelectMemberCount( int index )
	{
		m_guildSearchData.iMemberCount = index;
	}

	public void OnSelectWinRate( int index )
	{
		m_guildSearchData.iWinRate = index;
	}

	public void OnSelectLevel( int index )
	{
		m_guildSearchData.iLevel = index;
	}

	public static PopupSearchFilterV2Camera Instantiate()
	{
		// Returns null if the prefab is missing, so callers need to check the result.
		Object objPopupSearchFilterCamera = Resources.Load("UI/PopupPanel/PopupSearchFilterV2Camera");

		if (null == objPopupSearchFilterCamera)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupSearchFilterV2Camera) fail");
			return null;
		}

		GameObject goPopupSearchFilterCamera = GameObject.Instantiate(objPopupSearchFilterCamera) as GameObject;
		return goPopupSearchFilterCamera.GetComponent<PopupSearchFilterV2Camera>();
	}

	private void DelegateEditBoxCommit()
	{
		// On commit, the prompt text is cleared and Trim is called on the edit box.
		m_textSearchField.LocalizedText = string.Empty;

		m_editBox_seachGuild.Trim();
	}
	
	//<--Private
}
