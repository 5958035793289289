/*
 * Runs a popup for editing a guild's settings: privacy through a two-item combo box, an
 * introduction text, an emblem picked in a child emblem popup, and language, rule and zone picked
 * in a search-filter popup. Show copies the guild's current values into private fields. A
 * coroutine then fills the texts a frame later, registers with PopupCameraManager and fades in a
 * half-alpha black backdrop. Edits change only those private copies until OnYes sends them in one
 * change request; on success the popup hides and the confirm delegate receives GuildInfo.Data.
 * Instantiate keeps returning the same instance through a static reference until the hide
 * coroutine clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGuildOptionCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateComfirm(FishingGuild guildInfo);

	public delegate void DelegateHide(PopupGuildOptionCamera popup);

	private const int MAX_RECOMMEND_VIEW = 3;

	public PopupGuildOptionCamera.DelegateComfirm m_delegateComfirm;

	public UIPanel m_panel;

	public UIButton m_buttonYes;

	public SpriteRoot m_imgBlack;

	public Transform m_tmParentObj;

	public ComboBoxHelper m_ComboBoxOpen;

	public EmblemComponent m_EmblemComponent;

	public UIEditBox m_txtfd_GuildExplain;

	/// <summary>
	/// Starts as an empty delegate, so HideForce and HideAfter can invoke it even when no caller
	/// has assigned one.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate
	{
	};

	private int m_iSelectLanguage;

	private int m_iRule;

	private int m_iZone;

	private string m_strIcon;

	/// <summary>
	/// Passed to the search-filter popup and replaced by whatever it returns, even on cancel; only
	/// a confirm copies its values into the fields that OnYes sends.
	/// </summary>
	private GuildSearchData m_searchOption = new GuildSearchData();

	private bool m_bPrivate;

	private FishingGuild m_FishingGuild;

	/// <summary>
	/// While true, OnEscape does nothing.
	/// </summary>
	private bool m_bBlockDeviceInput;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public static PopupGuildOptionCamera m_PopupGuildOption = null;

	/// <summary>
	/// Set by Show and reset at the end of HideAfter; while set, further Show calls are ignored.
	/// </summary>
	private bool m_bShow;

	private Transform m_tmBtnEditEmblem;

	/// <summary>
	/// Last applied new-mark state, letting SetGuildEmblemNew skip calls that would change nothing.
	/// </summary>
	private bool m_bNewEmblem;

	private GameObject m_objNewEmblem;

	public bool BlockDeviceInput
	{
		get
		{
			return this.m_bBlockDeviceInput;
		}
	}

	/// <summary>
	/// Called by m_aniBlack with a progress value v, and alpha is half of it: fully shown (v = 1)
	/// gives 0.5, and v = 0.4 gives 0.2. BeginShow enlarges the backdrop to 1.1 times full size and
	/// turns it on; EndHide turns it off.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		this.m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(this.m_imgBlack, 1.1f);
			this.m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			this.m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return base.GetComponent<Camera>();
	}

	/// <summary>
	/// Escape acts like pressing Yes, so it submits the edits instead of discarding them.
	/// </summary>
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
		if (!this.m_bBlockDeviceInput)
		{
			this.OnYes();
		}
	}

	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, base.GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		// 0.2 second fade; HideJust makes the backdrop start out hidden.
		this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		this.m_aniBlack.HideJust();
		// Cached so SetGuildEmblemNew can attach the new mark to the edit-emblem button.
		this.m_tmBtnEditEmblem = UnityUtil.FindTransform(this.m_tmParentObj, "10_Btn_Edit_Emblem");
	}

	private void Start()
	{
		if (this.m_ComboBoxOpen != null)
		{
			// Both items share ClickGuildOpen, so their creation order fixes the index mapping
			// used there and in InitText: 0 is open, 1 is closed.
			this.m_ComboBoxOpen.CreateItem("#OPTION_OPEN", new ComboBoxHelper.DelegateClickItem(this.ClickGuildOpen));
			this.m_ComboBoxOpen.CreateItem("#OPTION_CLOSE", new ComboBoxHelper.DelegateClickItem(this.ClickGuildOpen));
		}
		else if (D.L)
		{
			Debug.LogError("m_ComboBoxOpen == null");
		}
	}

	public void ClickGuildOpen(int index)
	{
		if (D.L)
		{
			Debug.LogError("ClickGuildOpen = " + index);
		}
		// Any index other than 0 counts as private.
		if (index == 0)
		{
			this.m_bPrivate = false;
		}
		else
		{
			this.m_bPrivate = true;
		}
	}

	private void GuildIntroHelpChange()
	{
		// The placeholder hint is hidden once the intro has at least one character and shown when
		// the text is null or empty.
		if (this.m_txtfd_GuildExplain.FilteredText != null && this.UTF8Counter(this.m_txtfd_GuildExplain.FilteredText) >= 1)
		{
			UnityUtil.SetChildObjActive(this.m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", false);
		}
		else
		{
			UnityUtil.SetChildObjActive(this.m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", true);
		}
	}

	/// <summary>
	/// Empty, null or a single space counts as 0, so a lone space still shows the placeholder.
	/// Other text is encoded with the default encoding, decoded as UTF-8, and the decoded character
	/// count is returned.
	/// </summary>
	private int UTF8Counter(string str)
	{
		int iLength = 0;
		if (str == string.Empty || str == null || str == " ")
		{
			return 0;
		}
		byte[] bytes = System.Text.Encoding.Default.GetBytes(str);
		string strText = System.Text.Encoding.UTF8.GetString(bytes);
		iLength = strText.Length;
		return iLength;
	}

	private void InitText()
	{
		// Needs m_FishingGuild, so it can only do its work after Show has stored the guild.
		if (this.m_tmParentObj == null || this.m_FishingGuild == null)
		{
			return;
		}
		if (!this.m_bPrivate)
		{
			this.m_ComboBoxOpen.SetCurSelectedText(0);
		}
		else
		{
			this.m_ComboBoxOpen.SetCurSelectedText(1);
		}
		UnityUtil.SetChildObjText(base.transform, "PopupMainPanel/BG_HEAD_WhiteBG/Text_Title", "#GUILD_OPTION_EDIT", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "04_Text_Guild", "#GUILD_INTRODUCTION_INPUT", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "06_Text_Guild_Emblem", "#GUILD_EMBLEM", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "07_Text_Guild_Open", "#GUILD_OPEN_SETTING", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "10_Btn_Edit_Emblem/control_text", "#EDIT", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "08_Text_Guild_Emblem_Exp", "#EMBLEM_BTN_EXP", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "11_Btn_Setting/control_text", "#GUILD_OPTION_SETTING", true, true);
		UnityUtil.SetChildObjText(this.m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", "#EDIT_EXP_DESC", true, true);
		UnityUtil.SetChildObjText(base.transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#Error_Done", true, true);
		if (this.m_txtfd_GuildExplain != null)
		{
			this.m_txtfd_GuildExplain.SetCommitDelegate(delegate
			{
				this.GuildIntroHelpChange();
			});
			// The 80-character cap matches the length limit that OnYes checks.
			int iMaxWidth = 90;
			int iMaxCharacter = 80;
			this.m_txtfd_GuildExplain.maxWidth = iMaxWidth;
			this.m_txtfd_GuildExplain.maxCharacter = iMaxCharacter;
			this.m_txtfd_GuildExplain.SetText(this.m_FishingGuild.m_strInfo, true, iMaxWidth, iMaxCharacter, 2.5f);
			this.GuildIntroHelpChange();
		}
		this.UpdateEmblemUI();
	}

	private void UpdateEmblemUI()
	{
		if (this.m_FishingGuild != null && this.m_EmblemComponent != null)
		{
			// The preview shows the pending m_strIcon rather than the guild's saved icon, so a new
			// pick appears before it is submitted.
			this.m_EmblemComponent.EmblemID = this.m_strIcon;
			this.m_EmblemComponent.Level = this.m_FishingGuild.m_iLevel;
			this.m_EmblemComponent.League = this.m_FishingGuild.m_iLeague;
		}
	}

	private void Update()
	{
		// Advances the backdrop fade every frame.
		this.m_aniBlack.Update();
	}

	private void OnYes()
	{
		// These guild values are used unchanged when there is no edit box.
		string strInfo = this.m_FishingGuild.m_strInfo;
		string strIcon = this.m_FishingGuild.m_strIcon;
		if (this.m_txtfd_GuildExplain != null)
		{
			int iLength = 0;
			// A null result or more than 80 characters shows the error popup and sends nothing;
			// for example, 80 characters pass and 81 are rejected.
			strInfo = this.m_txtfd_GuildExplain.GetFilteredText();
			if (strInfo == null)
			{
				if (D.L)
				{
					Debug.LogError("OnYes: strLastGuildExpPlain is null");
				}
				this.ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate
				{
				});
				return;
			}
			if (strInfo != null)
			{
				iLength = strInfo.Length;
			}
			if (iLength > 80)
			{
				this.ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate
				{
				});
				return;
			}
		}
		// Input lock and loading indicator are both released in the response callback, whether the
		// request succeeds or fails.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		FishingReqGuildChangeInfo fishingReqGuildChangeInfo = new FishingReqGuildChangeInfo();
		fishingReqGuildChangeInfo.m_bPrivate = this.m_bPrivate;
		fishingReqGuildChangeInfo.m_iLanguageCode = this.m_iSelectLanguage;
		fishingReqGuildChangeInfo.m_iRule = this.m_iRule;
		fishingReqGuildChangeInfo.m_iZone = this.m_iZone;
		fishingReqGuildChangeInfo.m_strInfo = strInfo;
		fishingReqGuildChangeInfo.m_strIcon = this.m_strIcon;
		PhpManager.Instance.SendRequest(fishingReqGuildChangeInfo, delegate(FishingResGuildChangeInfo res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			// On failure the popup stays open and the pending edits are kept.
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			// The hide coroutine is started before the delegate runs, and the delegate is given
			// GuildInfo.Data rather than m_FishingGuild.
			this.OnClose();
			if (this.m_delegateComfirm != null)
			{
				this.m_delegateComfirm(GuildInfo.Data);
			}
		});
	}

	/// <summary>
	/// Shows a notice with the given message after locking input for 0.5 seconds; func runs only
	/// after the notice is hidden.
	/// </summary>
	private void ShowPopupCamera(string strMsg, PopupGuildCreateCamera.DelegateComfirm func)
	{
		PluginManager.LockInputTimer(0.5f);
		PopupCamera popupCamera = PopupCamera.Instantiate();
		popupCamera.m_delegateHide = delegate(PopupCamera a)
		{
		};
		popupCamera.m_delegateCommand = delegate(PopupCamera popup2, bool yes)
		{
			popup2.Hide();
			func();
		};
		popupCamera.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popupCamera.m_buttonYes.LocalizedText = "#Error_Done";
		popupCamera.m_textContents.LocalizedText = strMsg;
		popupCamera.Show();
	}

	private void OnToolTipPress03()
	{
		if (this.m_tmParentObj == null)
		{
			return;
		}
		// The tooltip is anchored to the middle-right of this button; with no parent or no button,
		// nothing happens.
		GameObject childObjGameObj = UnityUtil.GetChildObjGameObj(this.m_tmParentObj, "13_BTN_ToolTip");
		if (childObjGameObj == null)
		{
			return;
		}
		string strTip = Localization.Get("#GUILD_CREATE_EXP_02", new object[0]);
		GParticleCamera.ShowToolTip(strTip, childObjGameObj.transform, TextAnchor.MiddleRight);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	private void OnEditEmblem()
	{
		if (D.L)
		{
			Debug.LogError("OnEditEmblem");
		}
		PopupEmblemSelectCamera popupEmblemSelectCamera = PopupEmblemSelectCamera.Instantiate();
		if (popupEmblemSelectCamera != null)
		{
			// Closing the emblem popup rechecks the new mark. Choosing an emblem changes only the
			// pending icon and its preview.
			popupEmblemSelectCamera.m_delegateHide = delegate
			{
				this.CheckNewMark();
			};
			popupEmblemSelectCamera.m_delegateOK = delegate(string emblemID)
			{
				this.m_strIcon = emblemID;
				if (D.L)
				{
					Debug.LogError("PopupGuildCreateCamera.s_strGuildIcon = " + this.m_strIcon);
				}
				this.UpdateEmblemUI();
			};
			popupEmblemSelectCamera.Show(this.m_strIcon);
		}
	}

	/// <summary>
	/// Opens the filter popup in Guild_modify mode, seeded with the pending language, rule and
	/// zone; its result comes back through SearchFilterClose.
	/// </summary>
	private void OnGuildOptionSetting()
	{
		PopupSearchFilterCamera popupSearchFilterCamera = PopupSearchFilterCamera.Instantiate();
		popupSearchFilterCamera.SetGetFilterDelegate(new PopupSearchFilterCamera.DelegateGetFilterData(this.SearchFilterClose));
		popupSearchFilterCamera.Show();
		popupSearchFilterCamera.m_TextTitle.LocalizedText = "#GUILD_INFO_MODIFY_title";
		this.m_searchOption.type = SearchFilterCameraType.Guild_modify;
		this.m_searchOption.iLanguageCode = this.m_iSelectLanguage;
		this.m_searchOption.iRule = this.m_iRule;
		this.m_searchOption.iZone = this.m_iZone;
		popupSearchFilterCamera.InitItems(this.m_searchOption);
	}

	private void SearchFilterClose(GuildSearchData data, bool bConfirm)
	{
		if (D.L)
		{
			Debug.Log(data.iLanguageCode);
		}
		this.m_searchOption = data;
		if (bConfirm)
		{
			this.m_iSelectLanguage = this.m_searchOption.iLanguageCode;
			this.m_iRule = this.m_searchOption.iRule;
			this.m_iZone = this.m_searchOption.iZone;
		}
	}

	public void Show(FishingGuild fishingGuild, PopupGuildOptionCamera.DelegateComfirm func)
	{
		// A second call while the popup is shown is ignored, keeping the first guild and delegate.
		if (this.m_bShow)
		{
			return;
		}
		this.m_bShow = true;
		this.m_delegateComfirm = func;
		this.m_FishingGuild = fishingGuild;
		this.m_bPrivate = this.m_FishingGuild.m_bPrivate;
		this.m_iSelectLanguage = this.m_FishingGuild.m_iLanguageCode;
		this.m_iRule = this.m_FishingGuild.m_iRule;
		this.m_iZone = this.m_FishingGuild.m_iZone;
		this.m_strIcon = this.m_FishingGuild.m_strIcon;
		this.Show(0.01f);
	}

	/// <summary>
	/// The actual setup happens in ShowAfter after the given delay.
	/// </summary>
	public void Show(float delay)
	{
		base.StartCoroutine(this.ShowAfter(delay));
	}

	/// <summary>
	/// Registers and fades in at once, skipping the text setup, the new-mark check and the sound
	/// that ShowAfter adds.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, base.GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		this.m_aniBlack.Show(true);
		this.m_panel.BringIn();
	}

	/// <summary>
	/// Same teardown as HideAfter, but run at once, with the object destroyed immediately.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		if (this.m_delegateClose != null)
		{
			this.m_delegateClose();
		}
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		this.Hide();
	}

	public void Hide()
	{
		base.StartCoroutine(this.HideAfter());
	}

	private IEnumerator ShowAfter(float delay)
	{
		// Waiting one frame lets Start run first when Show follows Instantiate in the same frame;
		// Start creates the combo items that InitText selects from.
		yield return null;
		this.InitText();
		yield return new WaitForSeconds(delay);
		PopupCameraManager.Push(this, base.GetType().ToString());
		UnityUtil.SetRenderCamera(this);
		this.CheckNewMark();
		this.m_aniBlack.Show(true);
		this.m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		yield break;
	}

	private IEnumerator HideAfter()
	{
		yield return null;
		PopupCameraManager.Pop(this);
		this.m_panel.Dismiss();
		this.m_aniBlack.Show(false);
		if (this.m_delegateClose != null)
		{
			this.m_delegateClose();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		// Cleared so the next Instantiate call loads a fresh prefab.
		PopupGuildOptionCamera.m_PopupGuildOption = null;
		this.m_bShow = false;
		yield break;
	}

	/// <summary>
	/// Loads and instantiates the prefab only when no instance is stored. A failed load, or a
	/// prefab without this component, returns null; in the second case the new object is destroyed.
	/// </summary>
	public static PopupGuildOptionCamera Instantiate()
	{
		if (PopupGuildOptionCamera.m_PopupGuildOption == null)
		{
			UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupGuildOptionCamera");
			if (null == @object)
			{
				if (D.L)
				{
					Debug.LogError("Resources.Load(PopupGuildOptionCamera) fail");
				}
				return null;
			}
			GameObject gameObject = UnityEngine.Object.Instantiate(@object) as GameObject;
			PopupGuildOptionCamera.m_PopupGuildOption = gameObject.GetComponent<PopupGuildOptionCamera>();
			if (null == PopupGuildOptionCamera.m_PopupGuildOption)
			{
				if (D.L)
				{
					Debug.LogError("Resources.Load(PopupGuildOptionCamera) -> GetComponent<PopupGuildOptionCamera>() fail");
				}
				UnityEngine.Object.Destroy(gameObject);
				return null;
			}
		}
		return PopupGuildOptionCamera.m_PopupGuildOption;
	}

	public void SetBlockDeviceInput(bool inputBlock)
	{
		this.m_bBlockDeviceInput = inputBlock;
	}

	private void CheckNewMark()
	{
		bool newEmblem = UserInfo.IsNewEmblemUpdate();
		this.SetGuildEmblemNew(newEmblem);
	}

	private void SetGuildEmblemNew(bool bNewEmblem)
	{
		// m_bNewEmblem starts false, so a false request before any mark exists does nothing and
		// loads nothing.
		if (this.m_bNewEmblem == bNewEmblem)
		{
			return;
		}
		if (this.m_objNewEmblem == null)
		{
			// The mark is created lazily at a fixed offset on the edit-emblem button. If loading
			// fails the flag stays false, so the next change retries.
			this.m_objNewEmblem = UnityUtil.LoadNewMark(this.m_tmBtnEditEmblem, new Vector3(14f, 4f, -1f));
			if (this.m_objNewEmblem == null)
			{
				this.m_bNewEmblem = false;
				return;
			}
		}
		GameObjectUtil.SmartActive(this.m_objNewEmblem, bNewEmblem);
		this.m_bNewEmblem = bNewEmblem;
	}
}
