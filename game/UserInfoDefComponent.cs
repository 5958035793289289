/*
 * Fills one user-profile panel from a FishingResUserEquipExtend response: name, profile picture,
 * country flag, tier icon, tier points, a guild button and a chat-block button. Init stores the
 * hub ID, UID, response and view type first, because UpdateUserInfoUI and the button helpers read
 * those fields. UpdateUserInfoUI picks an InviteBtnState, using the editor rules when the viewer's
 * own guild grade is 300 or 400. SetRelatedInviteBtnUI turns that state into the guild button's
 * label, handler and height, then lays out the block button. Buttons reach their handlers by name
 * through methodToInvoke, and a successful guild invite flags the response and reruns
 * UpdateUserInfoUI to redraw the guild button.
 */
using System;
using UnityEngine;

public class UserInfoDefComponent : MonoBehaviour, UserInfoComponent
{
    public Transform m_tmObjParent;
    public GameObject m_picCountry;
    public GameObject m_picProfile;
    public UIButton m_btnChatBlock;
    public UIButton m_btnGuildInfo;
    public UIButton m_btnToolTip;
    public SpriteRoot m_bgImg;
    public Transform m_tmUnderline;
    public SpriteText m_textId;
    public SpriteText m_textInfo;
    public CustomTextMesh m_textMesh;

    public SpriteText m_textTierPoint;
    public GameObject[] m_arrObjMedal;

    public DivisionIconManager m_divisionIconManager;
    private DivisionIcon m_divisionIcon;

    private string m_strHubID;
    private long m_nHubUID;
    private PopupUserInfoCamera.UIType m_eUIType;
    private FishingResUserEquipExtend m_res;

    private InviteBtnState m_eInviteBtnType;

    private PopupCamera m_popup;

    /// <summary>
    /// Decides what the guild button shows: nothing, a disabled no-guild label, an enabled invite,
    /// a disabled already-invited label, or the target's guild name, which opens guild info.
    /// </summary>
    private enum InviteBtnState
    {
        Hide,
        NoGuild,
        Enable,
        AlreadyInvite,
        AlreadyMember
    }

    /// <summary>
    /// One reused wrapper: each read of blockedId overwrites its m_long with the current hub UID
    /// and returns the same instance, so anyone holding an earlier result sees the later value.
    /// </summary>
    private FishingLong __blockId = new FishingLong();
    public FishingLong blockedId
    {
        get
        {
            __blockId.m_long = m_nHubUID;
            return __blockId;
        }
    }

    private void Start()
    {
        // Lets both button labels wrap across lines.
        m_btnGuildInfo.spriteText.multiline = true;
        m_btnChatBlock.spriteText.multiline = true;
    }

    public void Init(string strHubID, long nHubUID, FishingResUserEquipExtend res, PopupUserInfoCamera.UIType eUIType)
    {
        m_strHubID = strHubID;
        m_nHubUID = nHubUID;
        m_res = res;
        m_eUIType = eUIType;

        // Both buttons call their methodToInvoke by name on this component, which is how
        // OnGuildInfo, OnGuildInvite and OnBlockUserToggle are reached.
        m_btnGuildInfo.scriptWithMethodToInvoke = this;
        m_btnChatBlock.scriptWithMethodToInvoke = this;

        if (D.L) Debug.Log("SetUIType = " + m_eUIType);

        // Both start hidden; SetUserChatBlockBtnUI, reached through UpdateUserInfoUI, may show the
        // block button again.
        m_btnToolTip.gameObject.SetActive(false);
        m_btnChatBlock.gameObject.SetActive(false);

        UpdateUserInfoUI();

        // A hub ID that is also a localization key is shown localized; any other ID is shown as
        // raw text.
        if (Localization.IsExists(m_strHubID))
        {
            m_textId.LocalizedText = m_strHubID;
        }
        else
        {
            m_textId.TextSP = m_strHubID;
        }

        SetUserInfoTexture();

        SetRankingInfo(res.m_iPointRank);
        SetTier(res.m_iTier);
        // N0 adds group separators and no decimals; for example, 1234567 shows as 1,234,567 under
        // an English culture.
        m_textTierPoint.Text = res.m_iTierPoint.ToString("N0");

    }

    /// <summary>
    /// Called from Init and again after a successful invite, so the guild button follows the
    /// current state of m_res.
    /// </summary>
    private void UpdateUserInfoUI()
    {
        if (IsEditor())
        {
            SetGuildInfoBtnForEditor();
        }
        else
        {
            SetGuildInfoBtnForNormalUser();
        }
    }

    /// <summary>
    /// Reads the viewer's own guild grade, not the viewed user's; only grades 400 and 300 take the
    /// editor path.
    /// </summary>
    private bool IsEditor()
    {
        if (GuildInfo.GetMyMemberGrade() == 400
            || GuildInfo.GetMyMemberGrade() == 300)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

	private bool IsExistGuildName()
	{
		if (null != m_res && null != m_res.m_strGuildName && m_res.m_strGuildName.Length > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Opens a confirm popup for the opposite of the current block state. Only a Yes answer, read
    /// from popup.LastYes, changes the block list and flips the button label, and the popup is
    /// hidden either way.
    /// </summary>
    private void OnBlockUserToggle()
    {
        if (FishingMessengerInfo.IsBlockUser(blockedId))
        {
            PopupCamera popup = PopupCamera.Instantiate();
            popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
            popup.m_textContents.LocalizedText = "#Chat_UnBlock_Confirm";
            popup.m_buttonYes.LocalizedText = "#ButtonYes";
            popup.m_delegateCommand = (PopupCamera a, bool b) =>
            {
                if (popup.LastYes)
                {
                    FishingMessengerInfo.RemoveBlockUser(blockedId);
                    m_btnChatBlock.LocalizedText = "#Chat_Block_User";
                }

                popup.Hide();
            };
            popup.Show();
        }
        else
        {
            PopupCamera popup = PopupCamera.Instantiate();
            popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
            popup.m_textContents.LocalizedText = "#Chat_Block_Confirm";
            popup.m_buttonYes.LocalizedText = "#ButtonYes";
            popup.m_delegateCommand = (PopupCamera a, bool b) =>
            {
                if (popup.LastYes)
                {
                    FishingMessengerInfo.AddBlockUser(blockedId);
                    m_btnChatBlock.LocalizedText = "#Chat_UnBlock_User";
                }

                popup.Hide();
            };
            popup.Show();
        }
    }

    private void SetUserChatBlockBtnUI(bool bExistInviteBtn)
    {
        // Only the plain profile view (UIType.Info) shows the block button. Other views keep it
        // hidden from Init.
        if (PopupUserInfoCamera.UIType.Info != m_eUIType)
        {
            return;
        }

        // Viewing one's own profile, where the hub IDs compare equal, keeps the block button
        // hidden.
        if (UserInfo.HubID.CompareTo(m_strHubID) == 0)
        {
            m_btnChatBlock.gameObject.SetActive(false);
        }
        else
        {
            m_btnChatBlock.gameObject.SetActive(true);
            m_btnChatBlock.methodToInvoke = "OnBlockUserToggle";

            if (FishingMessengerInfo.IsBlockUser(blockedId))
            {
                m_btnChatBlock.LocalizedText = "#Chat_UnBlock_User";
            }
            else
            {
                m_btnChatBlock.LocalizedText = "#Chat_Block_User";
            }

            // When an enabled guild button sits above it, the parent is moved to y = 0 and the
            // block button 1.5 button heights down; for example, a height of 8 puts it at y = -12.
            if (bExistInviteBtn)
            {
                TransformUtil.LocalPositionY(m_tmObjParent, 0.0f);
                TransformUtil.LocalPositionY(m_btnChatBlock.transform, m_btnChatBlock.height * -1.5f);
            }
        }
    }

    private void SetRelatedInviteBtnUI()
    {
        // Each state sets the guild button's label, handler and enabled flag, and that enabled
        // flag then tells SetUserChatBlockBtnUI whether to place the block button below it.
        switch (m_eInviteBtnType)
        {
            case InviteBtnState.Hide:
                SetActiveGuildInfo(false);
            break;
            case InviteBtnState.AlreadyMember:
                SetActiveGuildInfo(true);
                // The guild name comes from the response rather than from a localization key, so
                // it is drawn with the dynamic font.
                SetGuildInfoBtn(m_res.m_strGuildName, "OnGuildInfo", true, true);
            break;
            case InviteBtnState.AlreadyInvite:
                SetActiveGuildInfo(true);
                SetGuildInfoBtn("#RequestAddFriendDoneTitle", string.Empty, false);
            break;
            case InviteBtnState.Enable:
                SetActiveGuildInfo(true);
                SetGuildInfoBtn("#GuildInvite", "OnGuildInvite", true);
            break;
            case InviteBtnState.NoGuild:
                SetActiveGuildInfo(true);
                SetGuildInfoBtn("#NoGuild", string.Empty, false);
            break;
        }

        SetUserChatBlockBtnUI(m_btnGuildInfo.controlIsEnabled); 
    }

    /// <summary>
    /// Checks run in priority order: the guild join and member-info views hide the button; a target
    /// with a guild shows its name; an already invited target shows the done label; the GuildInvite
    /// view shows NoGuild; anything else allows inviting. Example: in the Info view, with no guild
    /// name and m_bCanNotGuildInvite false, the state is Enable.
    /// </summary>
    private void SetGuildInfoBtnForEditor()
    {
        if (m_eUIType == PopupUserInfoCamera.UIType.GuildJoinProc
            || m_eUIType == PopupUserInfoCamera.UIType.GuildMemberInfo)
        {
            m_eInviteBtnType = InviteBtnState.Hide;
        }
        else if (IsExistGuildName())
        {
            m_eInviteBtnType = InviteBtnState.AlreadyMember;
        }
        else if (m_res.m_bCanNotGuildInvite)
        {
            m_eInviteBtnType = InviteBtnState.AlreadyInvite;
        }
        else if (m_eUIType == PopupUserInfoCamera.UIType.GuildInvite)
        {
            m_eInviteBtnType = InviteBtnState.NoGuild;
        }
        else
        {
            m_eInviteBtnType = InviteBtnState.Enable;
        }

        SetRelatedInviteBtnUI();
    }

    public void SetDynamicText(string str)
    {
        // Syncs the font before setting the text, then sets the character size and resets the mesh
        // to y = 0.
        m_textMesh.SyncFontSever();
        m_textMesh.SetDynamicText(str, 60, true, 1.0f);
        m_textMesh.SetCharacSize(2.2f);
        m_textMesh.SetPositionY(0.0f);
    }

	private void SetGuildInfoBtn(string strName, string strMethodName, bool bControlIsEnabled, 
		bool bDynamicFont = false)
	{
		SetActiveGuildInfo(true);

		m_btnGuildInfo.controlIsEnabled = bControlIsEnabled;
		m_btnGuildInfo.methodToInvoke = strMethodName;

		// Only one text source shows text: the dynamic mesh for names, or the localized label,
		// with the mesh set to a single space to blank it.
		if (bDynamicFont)
		{
			m_btnGuildInfo.LocalizedText = string.Empty;
			SetDynamicText(strName);
		}
		else
		{
			SetDynamicText(" ");
			m_btnGuildInfo.LocalizedText = strName;
		}

        // Enabled buttons get height 8 and disabled ones 7.4; UpdateCamera then refreshes the
        // button after these changes.
        if (m_btnGuildInfo.controlIsEnabled)
        {
            m_btnGuildInfo.SetHeight(8f);
        }
        else
        {
            m_btnGuildInfo.SetHeight(7.4f);
        }

        m_btnGuildInfo.UpdateCamera();
	}

    private void SetActiveGuildInfo(bool bActive)
    {
        m_btnGuildInfo.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// Outside the editor grades there is never an invite option: a target with a guild shows its
    /// name, except in the member-info view, and a target without one shows NoGuild.
    /// </summary>
    private void SetGuildInfoBtnForNormalUser()
    {
        if (null != m_res && null != m_res.m_strGuildName && m_res.m_strGuildName.Length > 0)
        {
            if (PopupUserInfoCamera.UIType.GuildMemberInfo == m_eUIType)
            {
                m_eInviteBtnType = InviteBtnState.Hide;
            }
            else
            {
                m_eInviteBtnType = InviteBtnState.AlreadyMember;
            }
        }
        else
        {
            m_eInviteBtnType = InviteBtnState.NoGuild;
        }

        SetRelatedInviteBtnUI();
    }

    private void SetUserInfoTexture()
    {
        // Both images arrive through callbacks, so each checks its target object before use;
        // Unity's == also reports destroyed objects as null.
        PictureManager.Instance.RequestProfile(m_nHubUID,
            (Texture tex) =>
            {
                if (m_picProfile != null)
                {
                    Renderer rendererMat = m_picProfile.GetComponent<Renderer>();
                    if (rendererMat != null)
                    {
                        rendererMat.material.SetTexture("_MainTex", tex);
                    }
                }
            });

        PictureManager.Instance.RequestCountryFlag(m_nHubUID,
            (Texture tex) =>
            {
                if (m_picCountry != null)
                {
                    // A null flag texture moves the flag object to the Hide layer; a real texture
                    // moves it to Show_NoInput and applies the texture.
                    if (tex != null)
                    {
                        UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Show_NoInput);
                        Renderer rendererMat = m_picCountry.GetComponent<Renderer>();
                        if (rendererMat != null)
                        {
                            rendererMat.material.SetTexture("_MainTex", tex);
                        }
                    }
                    else
                    {
                        UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Hide);
                    }
                }
            });
    }

    private void SetRankingInfo(int rank)
    {
        for (int i = 0; i < m_arrObjMedal.Length; i++)
        {
            m_arrObjMedal[i].SetActive(false);
        }
    }
    public void SetPointText()
    {
        m_textInfo.Text = string.Empty;
    }

    public void SetLastLoginText(string strLastLogin)
    {
        // Matches the text width to the underline sprite and anchors the text middle-left at x =
        // 0; SetLevelText uses the same layout.
        SpriteRoot spUnderline = m_tmUnderline.gameObject.GetComponent<SpriteRoot>();
        m_textInfo.maxWidth = spUnderline.width;
        m_textInfo.characterSize = 5;
        m_textInfo.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        m_textInfo.LocalizedText = Localization.Get("#Min_0019", strLastLogin);

        TransformUtil.LocalPositionX(m_textInfo.transform, 0.0f);
    }

    public void SetLevelText(int level)
    {
        SpriteRoot spUnderline = m_tmUnderline.gameObject.GetComponent<SpriteRoot>();
        m_textInfo.maxWidth = spUnderline.width;
        m_textInfo.characterSize = 5;
        m_textInfo.Anchor = SpriteText.Anchor_Pos.Middle_Left;
        // Level 7, for example, gives "Lv 7 / " with a trailing slash and space.
        m_textInfo.LocalizedText = string.Format("Lv {0} / ", level);

        TransformUtil.LocalPositionX(m_textInfo.transform, 0.0f);
    }

	private void OnGuildInvite()
	{
		// A non-null m_popup makes later taps return before a second confirm popup can open.
		if (null != m_popup)
		{
			return;
		}

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(D.L) Debug.Log("OnGuildInvite: " + m_nHubUID);

		m_popup = PopupCamera.Instantiate();
		m_popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        m_popup.m_textContents.LocalizedText = Localization.Get("#AskGuildInvitation", m_strHubID);
		m_popup.m_delegateCommand = delegate(PopupCamera p, bool yes)
		{
			p.Hide();

			if (yes)
			{
				// Input is locked and a loading indicator shown until the server answers; the
				// response callback undoes both before it handles success or failure.
				UIManager.SafeLockInput();
				PluginManager.Instance.ShowLoading();

				FishingReqGuildInvite req = new FishingReqGuildInvite();
				req.m_nTargetHubUID = m_nHubUID;

				PhpManager.Instance.SendRequest(req, (FishingResGuildInvite res) =>
				{
					UIManager.SafeUnlockInput();
					PluginManager.Instance.HideLoading();

					if (res.IsReturnFail)
					{
						PopupCamera.ShowProtocolErrorMsg(res);
					}
					else
					{
                        PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice"
                            , "#RequestAddFriendDoneTitle"
                            , delegate() {});

						// Marking the response lets UpdateUserInfoUI redraw the button; on the
						// editor path a target without a guild then lands in AlreadyInvite and
						// shows the disabled done label.
						m_res.m_bCanNotGuildInvite = true;
						UpdateUserInfoUI();
					}
				});
			}
		};
		m_popup.Show();
	}

	private void OnGuildInviteError()
	{
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#CannotGuildInvite", delegate(){});
	}

    private void OnGuildInfo()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if(D.L) Debug.LogError("OnGuildInfo");
        // Looks the guild up by the viewed user's hub UID.
        GuildInfo.ShowGuildInfoPopup(PopupGuildInfoV2Camera.POPUP_TYPE.GUILD_INFO, 0, m_nHubUID);
    }

    private void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        GParticleCamera.ShowToolTip("#GuildMemberGrade_ToolTip", m_btnToolTip.transform, TextAnchor.MiddleCenter);
    }

    private void SetTier(int tier)
    {
        // The first call loads an icon through the manager and keeps it; later calls only update
        // its Tier, so the icon is loaded once.
        if (null == m_divisionIcon)
        {
            m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
        }
        else
        {
            m_divisionIcon.Tier = tier;
        }
    }
}
