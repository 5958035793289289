/*
 * Shows a guild settings popup and sends the edited settings to the server as a guild change-info
 * request. Instantiate keeps one shared instance in a static field. Show copies the guild's values
 * into private working fields, and a coroutine later fills in the texts, pushes the camera and
 * slides the panel in. The combo boxes, the emblem picker and the search-filter popup each write
 * only to those working fields. OnYes (also reached through OnEscape) checks the introduction
 * text, then sends the working fields. On success the popup hides itself, which destroys it and
 * clears the shared instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class PopupGuildOptionV2Camera : MonoBehaviour, IPopupCamera
{
	private const int MAX_RECOMMEND_VIEW = 3;

	public delegate void DelegateComfirm ( FishingGuild guildInfo );
	public PopupGuildOptionV2Camera.DelegateComfirm m_delegateComfirm = null;
	
	/// <summary>
	/// Starts as an empty lambda, so the null checks in HideForce and HideAfter only matter if a
	/// caller assigns null.
	/// </summary>
	public PopupCashV2Camera.DelegateClose m_delegateClose = (() => {});
	public delegate void DelegateHide(PopupGuildOptionV2Camera popup);
	
	public UIPanel m_panel;
	public UIButton m_buttonYes;
	public SpriteRoot m_imgBlack;
	public Transform m_tmParentObj;

	public ComboBoxHelper m_ComboBoxOpen;
	public EmblemComponent m_EmblemComponent;
	public UIEditBox m_txtfd_GuildExplain;

	private int m_iSelectLanguage = 0;
	private int m_iRule = 0;
	private int m_iZone = 0;
	private string m_strIcon;
	private bool m_bPrivate;
	private FishingGuild m_FishingGuild = null; 
	
	private GuildSearchData m_searchOption = new GuildSearchData();

	private bool m_bBlockDeviceInput;

	[Header("JoinFree")]
	public ComboBoxHelper m_comboBoxJoinFree;
	private int m_iJoinFree;

	public static PopupGuildOptionV2Camera m_PopupGuildOption = null;

	private bool m_bShow = false;

	Transform m_tmBtnEditEmblem;
	bool m_bNewEmblem = false;
	GameObject m_objNewEmblem = null;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public bool BlockDeviceInput
	{
		get{ return m_bBlockDeviceInput; }
	}

	/// <summary>
	/// Callback for the dim overlay. The alpha is half the animation value, so a fully shown
	/// overlay (v = 1) has alpha 0.5. The overlay is resized to 1.1 times full screen and turned on
	/// when showing begins, and turned off only once hiding ends.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			
			m_imgBlack.gameObject.SetActive(true);
		}
		else
		if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return this.GetComponent<Camera>();
	}

	/// <summary>
	/// Escape submits the form rather than cancelling it, unless input was blocked through
	/// SetBlockDeviceInput.
	/// </summary>
	public void OnEscape()
	{
		D.Log( "OnEscape" );
		
		if ( !m_bBlockDeviceInput )
		{
			OnYes();
		}
	}

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		
		UnityUtil.SetButtonScript( this );

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		// Puts the overlay in its hidden state at once, so it does not appear before Show runs.
		m_aniBlack.HideJust();

		// Remembered so SetGuildEmblemNew can attach the new-emblem badge under this button.
		m_tmBtnEditEmblem = UnityUtil.FindTransform(m_tmParentObj, "10_Btn_Edit_Emblem"); 

	}

	void Start ()
	{
		if (m_ComboBoxOpen != null)
		{
			// The creation order sets the indices: 0 is open and 1 is closed. ClickGuildOpen and
			// InitText depend on this mapping.
			m_ComboBoxOpen.CreateItem("#OPTION_OPEN", ClickGuildOpen);
			m_ComboBoxOpen.CreateItem("#OPTION_CLOSE", ClickGuildOpen);
		}
		else
		{
			D.LogError( "m_ComboBoxOpen == null" );
		}

		if (m_comboBoxJoinFree != null)
		{
			// Index 0 is off and 1 is on. ClickJoinFree stores the index itself as the join-free
			// value sent to the server.
			m_comboBoxJoinFree.CreateItem("#Off", ClickJoinFree);
			m_comboBoxJoinFree.CreateItem("#On", ClickJoinFree);
		}
	}

	public void ClickGuildOpen(int index)
	{
		D.LogError( "ClickGuildOpen = " + index );
		if (index == 0) 
		{
			m_bPrivate = false;
		} 
		else 
		{
			// Any index other than 0 counts as private.
			m_bPrivate = true;
		}
	}

	public void ClickJoinFree(int index)
	{
		m_iJoinFree = index;
	}
	
	private void UpdateJoinFreeUI()
	{
		m_comboBoxJoinFree.SetCurSelectedText(m_iJoinFree);
	}

	/// <summary>
	/// Hides the placeholder hint once the edit box holds at least one counted character, and shows
	/// it again when the box is empty. It runs on each commit of the edit box.
	/// </summary>
	private void GuildIntroHelpChange()
	{
		if ( null != m_txtfd_GuildExplain.FilteredText && UTF8Counter(m_txtfd_GuildExplain.FilteredText) >= 1 )
		{
			UnityUtil.SetChildObjActive(m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", false);
		}
		else
		{
			UnityUtil.SetChildObjActive(m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", true);
		}
	}
	
	private Int32 UTF8Counter(string str)
	{
		Int32 length = 0;
		
		// Null, empty and a single space all count as zero characters, which keeps the placeholder
		// visible.
		if( string.Empty == str || null == str || " " == str) {
			return 0;
		}
		
		byte[] textbyte = System.Text.Encoding.Default.GetBytes(str);
		// 실제 측정
		string tempText = System.Text.Encoding.UTF8.GetString(textbyte);
		length = tempText.Length;
		return length;
	}

	private void InitText()
	{
		// Requires Show to have set the guild first. Without it, nothing is initialised.
		if (m_tmParentObj == null || m_FishingGuild == null)
			return;

		// Selects the combo entry that matches the copied privacy flag, using the same 0 = open, 1
		// = private mapping as ClickGuildOpen.
		if( !m_bPrivate )
			m_ComboBoxOpen.SetCurSelectedText(0);
		else
			m_ComboBoxOpen.SetCurSelectedText(1);

		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_HEAD_WhiteBG/Text_Title", "#GUILD_OPTION_EDIT", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "04_Text_Guild", "#GUILD_INTRODUCTION_INPUT", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "TM_Emblem/06_Text_Guild_Emblem", "#GUILD_EMBLEM", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "07_Text_Guild_Open", "#GUILD_OPEN_SETTING", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "TM_Emblem/10_Btn_Edit_Emblem/control_text", "#EMBLEM_EDIT", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "08_Text_Guild_Emblem_Exp", "#EMBLEM_BTN_EXP", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "TEXT_Setting", "#GUILD_OPTION_SETTING", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "11_Btn_Setting/control_text", "#GUILD_SETTING", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "05_EditBox_GuildExp/Text_Desc", "#EDIT_EXP_DESC", true, true);
		UnityUtil.SetChildObjText(m_tmParentObj, "TM_JoinFree/Text_JoinFree", "#JoinFree", true, true);
		UnityUtil.SetChildObjText(transform, "PopupMainPanel/BG_TAIL/BTN_Yes/TEXT_BtnName", "#Error_Done", true, true);
		
		if(m_txtfd_GuildExplain != null)
		{
			m_txtfd_GuildExplain.SetCommitDelegate(() => { this.GuildIntroHelpChange(); });
			
			int limitWidth = 90;
			// The 80-character limit here matches the length check in OnYes.
			int limitCharacter = 80;
			m_txtfd_GuildExplain.maxWidth = limitWidth;
			m_txtfd_GuildExplain.maxCharacter = limitCharacter;
			m_txtfd_GuildExplain.SetText(m_FishingGuild.m_strInfo, true, limitWidth, limitCharacter, 2.5f);
			GuildIntroHelpChange();
		}

		// Join-free is taken from the guild here, not in Show, so it is set only after the first
		// frame has passed.
		m_iJoinFree = m_FishingGuild.m_iJoinFree;
		UpdateJoinFreeUI();
		UpdateEmblemUI();
	}

	private void InitToolTipUI()
	{
		GameObject goText = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_Emblem/06_Text_Guild_Emblem");
		GameObject goButton = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_Emblem/06_Text_Guild_Emblem/13_BTN_ToolTip");
		GameObject goTextJF = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_JoinFree/Text_JoinFree");
		GameObject goButtonJF = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_JoinFree/Text_JoinFree/BTN_ToolTip_JoinFree");

		if (goText != null && goButton != null)
		{
			SpriteText textBox = goText.GetComponent<SpriteText>();
			SpriteBase buttonBox = goButton.GetComponent<SpriteBase>();

			if (textBox != null && buttonBox != null)
			{
				// The tooltip button is a child of its label, so this places it just to the right
				// of the text. For example, a label 120 wide and a button 30 wide put the button's
				// centre at x = 135.
				TransformUtil.LocalPositionX(goButton.transform, textBox.Size.x + (buttonBox.width / 2));
			}
		}

		if (goTextJF != null && goButtonJF != null)
		{
			SpriteText textBox = goTextJF.GetComponent<SpriteText>();
			SpriteBase buttonBox = goButtonJF.GetComponent<SpriteBase>();
			
			if (textBox != null && buttonBox != null)
			{
				TransformUtil.LocalPositionX(goButtonJF.transform, textBox.Size.x + (buttonBox.width / 2));
			}
		}
	}

	private void UpdateEmblemUI()
	{
		if (m_FishingGuild != null && m_EmblemComponent != null)
		{
			// Uses the working icon rather than the guild's own icon, so a choice made in the
			// emblem picker shows at once.
			m_EmblemComponent.EmblemID = m_strIcon;
			m_EmblemComponent.Level = m_FishingGuild.m_iLevel;
			m_EmblemComponent.League = m_FishingGuild.m_iLeague;
		}
	}

	void Update() 
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Requires Show to have set m_FishingGuild first. If the edit box is missing, the guild's
	/// current introduction is sent unchanged.
	/// </summary>
	void OnYes()
	{
		// 길드 소개글
		string m_strLastGuildExpPlain = m_FishingGuild.m_strInfo;
		// 길드 마크
		string m_strLastIconString = m_FishingGuild.m_strIcon;

		if(m_txtfd_GuildExplain != null)
		{
			int guildIntroLength = 0;
			m_strLastGuildExpPlain = m_txtfd_GuildExplain.GetFilteredText();

			if(null == m_strLastGuildExpPlain)
			{
				D.LogError ("OnYes: strLastGuildExpPlain is null");
				ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate() {
				});
				return;
			}
			
			if(null != m_strLastGuildExpPlain)
				guildIntroLength = m_strLastGuildExpPlain.Length;
			
			// A null text and a text over 80 characters both show the same error, and neither
			// sends a request.
			if( guildIntroLength > 80 )
			{
				ShowPopupCamera("#ErrorMsg_FishingResGuildCreate-7", delegate() {
				});
				return;
			}
		}

		// Input stays locked and the loading indicator stays up until the server callback undoes
		// both, on success and on failure alike.
		UIManager.SafeLockInput();

		PluginManager.Instance.ShowLoading();
		
		FishingReqGuildChangeInfo reqSendGuildCreate = new FishingReqGuildChangeInfo();
		reqSendGuildCreate.m_bPrivate = m_bPrivate;
		reqSendGuildCreate.m_iLanguageCode = m_iSelectLanguage;
		reqSendGuildCreate.m_iRule = m_iRule;
		reqSendGuildCreate.m_iZone = m_iZone;
		reqSendGuildCreate.m_strInfo = m_strLastGuildExpPlain;
		reqSendGuildCreate.m_strIcon = m_strIcon;
		reqSendGuildCreate.m_iJoinFree = m_iJoinFree;
		
		// On failure the popup stays open so the user can retry. On success the popup closes
		// first, and then the confirm callback receives GuildInfo.Data.
		PhpManager.Instance.SendRequest (reqSendGuildCreate, delegate (FishingResGuildChangeInfo res) { 
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();
			
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else
			{
				OnClose();

				if ( m_delegateComfirm != null )
				{
					m_delegateComfirm(GuildInfo.Data);
				}
			}
		});
	}
	
	void ShowPopupCamera(string strMsg, PopupGuildCreateCamera.DelegateComfirm func)
	{
		PluginManager.LockInputTimer( 0.5f ); // 사운드 땜에 PopupCamera.show 1 사운드가 2개 울리는 것을 방지
		
		PopupCamera popupCamera = PopupCamera.Instantiate();
		
		popupCamera.m_delegateHide = delegate(PopupCamera popupHide) 
		{
			
		};
		// Whichever button is pressed, the message popup hides and then the caller's callback
		// runs.
		popupCamera.m_delegateCommand = delegate(PopupCamera popup2, bool yes) 
		{
			popup2.Hide();
			
			func();	
			
		};
		
		popupCamera.m_textTitle.LocalizedText = ("#PopupTitle_Notice");
		popupCamera.m_buttonYes.LocalizedText = ("#Error_Done");
		popupCamera.m_textContents.LocalizedText = strMsg;
		
		popupCamera.Show();
	}

	void OnToolTipPress03()
	{
		if (m_tmParentObj == null)
			return;

		GameObject goButton = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_Emblem/06_Text_Guild_Emblem/13_BTN_ToolTip");
		if (goButton == null)
			return;
		
		string strMsg = Localization.Get("#GUILD_CREATE_EXP_02"); 
		GParticleCamera.ShowToolTip(strMsg, goButton.transform, TextAnchor.MiddleRight); 
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void OnToolTipPressJoinFree()
	{
		if (m_tmParentObj == null)
			return;
		
		GameObject goButton = UnityUtil.GetChildObjGameObj(m_tmParentObj, "TM_JoinFree/Text_JoinFree/BTN_ToolTip_JoinFree");
		if (goButton == null)
			return;
		
		string strMsg = Localization.Get("#GUILD_CREATE_JOINFREE_TOOLTIP"); 
		GParticleCamera.ShowToolTip(strMsg, goButton.transform, TextAnchor.MiddleRight); 
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	void OnEditEmblem()
	{
		D.LogError ( "OnEditEmblem" );
		PopupEmblemSelectCamera popup = PopupEmblemSelectCamera.Instantiate();
		if (popup != null)
		{
			// Re-checks the new-emblem badge whenever the picker closes, whether or not an emblem
			// was chosen.
			popup.m_delegateHide = delegate() 
			{
				CheckNewMark();
			};

			popup.m_delegateOK = delegate(string emblemID)
			{
				m_strIcon = emblemID;
				D.LogError ( "PopupGuildCreateCamera.s_strGuildIcon = " + m_strIcon );
				UpdateEmblemUI();
			};
			
			// Opens the picker with the current working icon selected.
			popup.Show( m_strIcon );
		}
	}

	void OnGuildOptionSetting()
	{
		PopupSearchFilterCamera popup = PopupSearchFilterCamera.Instantiate();
		popup.SetGetFilterDelegate(SearchFilterClose);
		popup.Show();

		popup.m_TextTitle.LocalizedText = "#GUILD_INFO_MODIFY_title";
		
		// The search option is refreshed from the working fields on each open, so a value left
		// from a cancelled filter is never shown again.
		m_searchOption.type = SearchFilterCameraType.Guild_modify;
		m_searchOption.iLanguageCode = m_iSelectLanguage;
		m_searchOption.iRule = m_iRule;
		m_searchOption.iZone = m_iZone;
		popup.InitItems(m_searchOption);
	}

	void SearchFilterClose(GuildSearchData data, bool bConfirm)
	{
		D.Log(data.iLanguageCode);
		// The returned data is always kept, but the working values change only when the user
		// confirms. Cancelling leaves the values that OnYes sends untouched.
		m_searchOption = data;

		if (bConfirm)
		{
			m_iSelectLanguage = m_searchOption.iLanguageCode;
			m_iRule = m_searchOption.iRule;
			m_iZone = m_searchOption.iZone;
		}
	}





	public void Show( FishingGuild fishingGuild, PopupGuildOptionV2Camera.DelegateComfirm func )
	{
		// Ignores repeat calls while this instance is showing. HideAfter clears the flag.
		if (m_bShow == true)
			return;

		m_bShow = true;

		m_delegateComfirm = func;

		m_FishingGuild = fishingGuild;
		m_bPrivate = m_FishingGuild.m_bPrivate;
		m_iSelectLanguage = m_FishingGuild.m_iLanguageCode;
		m_iRule = m_FishingGuild.m_iRule;
		m_iZone = m_FishingGuild.m_iZone;
		m_strIcon = m_FishingGuild.m_strIcon;

		// The short delay only postpones the slide-in. The coroutine first waits one frame.
		Show( 0.01f );		
	}
	
	public void Show(float delay)
	{
		StartCoroutine(ShowAfter(delay));
	}

	/// <summary>
	/// Shows at once, without the delayed setup. Texts, tooltips, the badge and the popup sound are
	/// all skipped.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		
		UnityUtil.SetRenderCamera(this);
		
		m_aniBlack.Show(true);
		
		m_panel.BringIn();
	}
	
	/// <summary>
	/// Same teardown as HideAfter, but done immediately without waiting a frame, and the object is
	/// destroyed immediately.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
		
		if ( m_delegateClose != null )
		{
			m_delegateClose();
		}
		
		DestroyImmediate(this.gameObject);
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		
		Hide();					
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	IEnumerator ShowAfter(float delay)
	{
		// Waiting one frame lets Start create the combo box items before InitText selects among
		// them.
		yield return null;
		InitText();
		InitToolTipUI();

		yield return new WaitForSeconds(delay);

		
		PopupCameraManager.Push(this, GetType().ToString());

		UnityUtil.SetRenderCamera(this);

		CheckNewMark();

		
		m_aniBlack.Show(true);
		
		
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	/// <summary>
	/// Waits one frame, then pops the camera, dismisses the panel, fades the overlay and runs the
	/// close callback before destroying the object. Clearing the static makes the next Instantiate
	/// load a fresh prefab.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
		
		if ( m_delegateClose != null )
		{
			m_delegateClose();
		}

		
		Destroy(this.gameObject);
		
		m_PopupGuildOption = null;
		m_bShow = false;
	}

	/// <summary>
	/// Returns the existing instance if there is one, otherwise loads and instantiates the prefab.
	/// It returns null if the resource or its component is missing, and in the component case the
	/// spawned object is destroyed.
	/// </summary>
	public static PopupGuildOptionV2Camera Instantiate()
	{
		if ( null == m_PopupGuildOption )
		{
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupGuildOptionV2Camera");
			
			if (null == obj )
			{
				D.LogError ( "Resources.Load(PopupGuildOptionV2Camera) fail" );
				return null;
			}
			
			GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
			
			m_PopupGuildOption = go.GetComponent<PopupGuildOptionV2Camera>();
			
			if( null == m_PopupGuildOption )
			{
				D.LogError ( "Resources.Load(PopupGuildOptionV2Camera) -> GetComponent<PopupGuildOptionV2Camera>() fail" );
				Destroy(go);
				return null;
			}
		}

		return m_PopupGuildOption;
	}

	public void SetBlockDeviceInput(bool inputBlock)
	{
		m_bBlockDeviceInput = inputBlock;
	}


	private void CheckNewMark()
	{
		bool bNewInform = UserInfo.IsNewEmblemUpdate();
		SetGuildEmblemNew(bNewInform);
	}


	private void SetGuildEmblemNew(bool bNewEmblem)
	{
		// Does nothing when the state is unchanged. Because the flag starts false, an initial
		// false request never loads the badge.
		if (m_bNewEmblem == bNewEmblem)
			return;
		
		if( m_objNewEmblem == null )
		{
			// The badge is loaded lazily under the edit-emblem button. If loading fails, the flag
			// stays false so a later true request tries again.
			m_objNewEmblem = UnityUtil.LoadNewMark(m_tmBtnEditEmblem, new Vector3(22.8f, 4.0f, -1.0f));
			if( m_objNewEmblem == null)
			{
				m_bNewEmblem = false;
				return;
			}
		}
		
		GameObjectUtil.SmartActive(m_objNewEmblem, bNewEmblem);
		m_bNewEmblem = bNewEmblem;
	}
}
