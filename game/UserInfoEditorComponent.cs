/*
 * Shows and edits one guild member's profile in a user-info popup. Init stores the member's hub id
 * and UID and reads their current guild grade. It then fills the id and tier-point texts, requests
 * the profile and flag textures, hides the medals, builds the grade combo box and loads or updates
 * the division icon. The combo box lists only grades the viewer may assign. Picking one sends a
 * grade-change request, with a confirmation popup first when the pick is master. On success the
 * grade delegate runs and a notice popup is shown. m_listComboBoxItem is filled once and reused,
 * so later Init calls only reselect the current grade.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 유저 편집 UI
public class UserInfoEditorComponent : MonoBehaviour, UserInfoComponent
{
	public GameObject	m_picCountry;		// 국가
	public GameObject	m_picProfile;		// 얼굴 사진
	public Transform	m_tmUnderline;		// 밑줄
	public UIButton m_btnToolTip;
	public SpriteText	m_textId;			// id
	public SpriteText	m_textInfo;			// 정보
	public SpriteText m_textMemGradeName;	// 멤버 등급명
	public SpriteText		m_textTierPoint;	// tier 포인트

	public GameObject[]	m_arrObjMedal;	// 해당 국가 사용자 랭킹 메달들
	public ComboBoxHelper	m_comboBoxHelper;

	public DivisionIconManager m_divisionIconManager;	// Division Icon Manager
	private DivisionIcon m_divisionIcon;					// Division Icon

	private	string	m_strHubID;
	private long	m_nHubUID;
	/// <summary>
	/// Read from GuildInfo in Init; compared with 400 and 300 to decide editability and used to
	/// preselect the combo-box row.
	/// </summary>
	private int m_iUserGrade = 0;// 원래 유저 등급

	private	string 	m_strInfo;		// info string. (LFS / Lv. XX / LastLogin: 2 Days)
	private PopupUserInfoCamera.UIType m_eUIType = PopupUserInfoCamera.UIType.Info;

	private	FishingResUserEquipExtend m_res;			// 원본 정보

	private PopupCamera m_popup;

	/// <summary>
	/// Starts as an empty delegate so SendPacket can invoke it on success without a null check; it
	/// receives the newly set grade.
	/// </summary>
	public PopupUserInfoCamera.DelegateGuildMemberGradeChange m_delGradeChange = delegate(int grade) {};

	/// <summary>
	/// Grade values backing the combo-box rows, index for index; ClickRuleGetter and SendPacket
	/// read grades from it by the clicked row index.
	/// </summary>
	private List<int> m_listComboBoxItem = new List<int>();

	void Start() 
	{
	}

	void Update()
	{
	}

	public void Init(string strHubID, long nHubUID, FishingResUserEquipExtend res, PopupUserInfoCamera.UIType eUIType)
	{
		m_strHubID = strHubID;
		m_nHubUID = nHubUID;
		// Must be read before InitChangeGradeUI, which uses it to decide whether the combo box
		// appears and which row starts selected.
		m_iUserGrade = GuildInfo.GetMemberGrade(m_nHubUID);

		m_res = res;
		m_eUIType = eUIType;
		if (D.L) { Debug.Log("UserInfoEditorComponent SetUIType : " + m_eUIType); }

		// The button calls OnToolTip by name, so renaming that method silently breaks the tooltip.
		m_btnToolTip.scriptWithMethodToInvoke = this;
		m_btnToolTip.methodToInvoke = "OnToolTip";
		m_btnToolTip.gameObject.SetActive(true);

		// id
		if (Localization.IsExists(m_strHubID))
			m_textId.LocalizedText = m_strHubID;
		else
			m_textId.TextSP = m_strHubID;

		// N0 adds group separators and drops decimals, e.g. 12345 shows as 12,345 under an English
		// culture.
		m_textTierPoint.Text = res.m_iTierPoint.ToString("N0");

		SetUserInfoTexture();
		SetRankingInfo(res.m_iPointRank);
		InitChangeGradeUI();
		SetTier(res.m_iTier);
	}

	// 멤버 등급을 변경할 수 있는 콤보박스 표시를 위한 리스트 세팅 함수
	// 등급 : 400 길드장, 300 매니저, 220 / 210 / 200 일반 멤버
	// return	: 보여줘야하는경우 true
	bool SetGradeList()
	{
		// A master (400) member, or a manager viewed by a manager, only gets the grade name and no
		// combo box. Otherwise a master viewer gets rows 400, 300, 220, 210, 200, and any other
		// viewer gets 220, 210, 200.
		int nIamGrade = GuildInfo.GetMyMemberGrade();
		m_textMemGradeName.Text = string.Empty;
		if(m_iUserGrade == 400) 
		{
			m_textMemGradeName.LocalizedText = GetGradeNameForInfo(400);
			return false;
		}
		if (nIamGrade == 300 && m_iUserGrade == 300)
		{
			m_textMemGradeName.LocalizedText = GetGradeNameForInfo(300);
			return false;
		}

		m_comboBoxHelper.enabled = false;
		m_comboBoxHelper.m_toggleBtn.controlIsEnabled = true;

		// The list is kept across calls, so returning here stops the grades from being added a
		// second time.
		if(m_listComboBoxItem.Count > 0) return true;

		// 내가 길드장일경우
		if(nIamGrade == 400)
		{
			m_listComboBoxItem.Add(400);
			m_listComboBoxItem.Add(300);
		}

		// 일반적인 경우
		m_listComboBoxItem.Add(220);
		m_listComboBoxItem.Add(210);
		m_listComboBoxItem.Add(200);

		return true;
	}

	void InitChangeGradeUI()
	{
		// Taken before SetGradeList can fill the list, so combo-box items are created only on the
		// first call that shows the box.
		bool bItemsCreated = m_listComboBoxItem.Count > 0;
		if (!SetGradeList())
		{
			m_comboBoxHelper.gameObject.SetActive(false);
			return;
		}

		m_comboBoxHelper.gameObject.SetActive(true);

		m_comboBoxHelper.m_comboBox.maxRow = m_listComboBoxItem.Count;
		int iSelectedIdx = 0;
		for (int i = 0; i < m_listComboBoxItem.Count; ++i)
		{
			if (!bItemsCreated)
				m_comboBoxHelper.CreateItem(GetGradeNameForEditor(m_listComboBoxItem[i]), 
					new ComboBoxHelper.DelegateClickItem(ClickRuleGetter));
			// If the member's grade is not among the rows, row 0 stays selected.
			if (m_iUserGrade == m_listComboBoxItem[i])
				iSelectedIdx = i;
		}
		m_comboBoxHelper.SetCurSelectedText(iSelectedIdx);
	}

	/// <summary>
	/// Master gets its own change-to-master label; any other grade uses the display key, e.g. 210
	/// gives #GUILD_MEMBER_GRADE_210.
	/// </summary>
	string GetGradeNameForEditor(int grade)
	{
		if(grade == 400)
		{
			return Localization.Get("#ChangeToMaster");
		}

		return Localization.Get("#GUILD_MEMBER_GRADE_" + grade);
	}

	string GetGradeNameForInfo(int grade)
	{
		return Localization.Get("#GUILD_MEMBER_GRADE_"+grade);
	}

	void ClickRuleGetter(int index)
	{
		if (D.L) { Debug.Log(index.ToString()); }

		if (m_listComboBoxItem.Count < index) return;

		var iItemGrade = m_listComboBoxItem[index];
		var strItem = GetGradeNameForEditor(iItemGrade);
		// The master row is recognised by comparing localized labels, so this relies on the master
		// label differing from every other grade label.
		if (strItem == GetGradeNameForEditor(400))
		{
			// While a confirmation popup reference is held, further master picks do nothing.
			if (this.m_popup != null) return;

			this.m_popup = PopupCamera.Instantiate();
			this.m_popup.m_textTitle.LocalizedText = Localization.Get("#PopupTitle_ChangeMaster");
			this.m_popup.m_textContents.LocalizedText = Localization.Get("#AskChangeMaster");
			this.m_popup.m_buttonYes.LocalizedText = Localization.Get("#ChangeToMasterBtn");
			this.m_popup.Show();
			// The popup is hidden on either answer, and the request is sent only on yes.
			this.m_popup.m_delegateCommand = delegate(PopupCamera popup, bool yes)
			{
				popup.Hide();

				if (yes)
					SendPacket(index);
			};
		}
		else
		{
			SendPacket(index);
		}
		
	}

	void SendPacket(int index)
	{
		// Input stays locked and the loading indicator stays up until the response arrives; the
		// callback undoes both before handling success or failure.
		UIManager.SafeLockInput();
		PluginManager.Instance.ShowLoading();
		var req = new FishingReqGuildMemberGradeChange();
		req.m_nMemberHubUID = m_nHubUID;
		// The grade comes from the list by row index, so the list order must match the order the
		// combo-box items were created in.
		req.m_iGrade = m_listComboBoxItem[index];
		PhpManager.Instance.SendRequest(req, delegate(FishingResGuildMemberGradeChange res)
		{
			UIManager.SafeUnlockInput();
			PluginManager.Instance.HideLoading();

			if(res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else
			{
				// 성공
				m_delGradeChange(req.m_iGrade);

				// The success message depends on whether the new grade is master (400).
				var strSuccessMsg = string.Empty;
				if (req.m_iGrade == 400)
					strSuccessMsg = "#ChangeMasterSuccess";
				else
					strSuccessMsg = "#ChangeGradeSuccess";

				// 메세지 알림
				PopupCamera.InstantiateSimpleTitle(
					"#PopupTitle_Notice"
					, strSuccessMsg,
					delegate()
					{	// 기다릴 필요 없이 성공임
					}
					);

			}
		}
		);
	}

	/// <summary>
	/// Both textures arrive through callbacks, which check that the profile object still exists
	/// before touching renderers. A null flag texture hides the flag object.
	/// </summary>
	void SetUserInfoTexture()
	{
		// picture image
		PictureManager.Instance.RequestProfile(m_nHubUID, delegate(Texture tex) 
		{
			if (m_picProfile != null)
			{
				Renderer r = m_picProfile.GetComponent<Renderer>();
				if( r != null )
				{
					r.material.SetTexture("_MainTex", tex);
				}
			}
		});

		// 국기 image
		PictureManager.Instance.RequestCountryFlag(m_nHubUID, delegate(Texture tex) 
		{
			if (m_picProfile != null)
			{
				if (tex != null)
				{
					UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Show_NoInput);
					Renderer r = m_picCountry.GetComponent<Renderer>();
					if( r != null )
					{
						r.material.SetTexture("_MainTex", tex);
					}
				}
				else
				{	// 국기 텍스쳐가 널인경우 안보여지도록 레이어 변경
					UnityUtil.SetLayerRecursively(m_picCountry, UnityLayer.Hide);
				}
			}
		});	
	}

	void SetRankingInfo(int rank)
	{
		for (int i=0; i<m_arrObjMedal.Length; ++i)
		{	// 모두 감춘다.
			m_arrObjMedal[i].SetActive(false);
		}
	}

	public void SetPointText()
	{
		m_textInfo.Text = string.Empty;
	}

	// 마지막 로긴시간 표시
	public void SetLastLoginText(string strLastLogin)
	{
		// The text width is capped at the underline sprite's width, and the left-anchored text is
		// moved to x 0.
		SpriteRoot sr = m_tmUnderline.gameObject.GetComponent<SpriteRoot>();
		m_textInfo.maxWidth = sr.width;
		m_textInfo.characterSize = 5f;
		m_textInfo.Anchor = SpriteText.Anchor_Pos.Middle_Left;
		m_textInfo.LocalizedText = Localization.Get("#Min_0019", strLastLogin);
		
		TransformUtil.LocalPositionX(m_textInfo.transform, 0f);
	}

	// 레벨 표시
	public void SetLevelText(int level)
	{
		SpriteRoot sr = m_tmUnderline.gameObject.GetComponent<SpriteRoot>();
		m_textInfo.maxWidth = sr.width;
		m_textInfo.characterSize = 5f;
		m_textInfo.Anchor = SpriteText.Anchor_Pos.Middle_Left;
		
		// "Lv 38 / 마지막 로그인 : 48일"
		m_textInfo.LocalizedText = string.Format("Lv {0} / ", level);
		
		TransformUtil.LocalPositionX(m_textInfo.transform, 0f);
		// The grade name starts where the level text ends, e.g. if "Lv 38 / " is 12 units wide,
		// the grade name goes to x 12.
		TransformUtil.LocalPositionX(m_textMemGradeName.transform, m_textInfo.TotalWidth);
	}

	// ToolTip 버튼 클릭
	void OnToolTip()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		GParticleCamera.ShowToolTip("#GuildMemberGrade_ToolTip", m_btnToolTip.transform, TextAnchor.MiddleCenter);
	}

	void SetTier(int tier)
	{
		// The icon is loaded only once; later calls change the tier on the existing icon.
		if (this.m_divisionIcon == null)
		{
			this.m_divisionIcon = this.m_divisionIconManager.LoadDivisionIcon(tier);
		}
		else
		{
			this.m_divisionIcon.Tier = tier;
		}
	}

}
