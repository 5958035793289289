/*
 * Shows a guild board post in a popup whose behaviour is chosen by an integer type. Type 1 hides
 * the author block and registers a new entry. Type 2 edits or deletes an existing entry. Type 3
 * only views a post and closes. InstantiateAndShow loads the prefab, then calls Init, installs the
 * command callback, calls SetData and calls Show. Text committed in the input field is filtered
 * into m_strMsg, which the buttons send to the server; each result goes back through
 * m_delegateCommand with a code before Hide pops the popup and destroys it.
 */
using System.Collections;
using UnityEngine;

public class PopupGuildBoardCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateClose();
	public delegate void DelegateCommand(FishingGuildBoardData guildboarddata, int itype);
	public delegate void DelegateComfirm(bool bYes);
	/// <summary>
	/// Both delegates start as empty anonymous methods, so invoking them needs no null check;
	/// InstantiateAndShow replaces m_delegateCommand, while m_delegateClose stays empty unless a
	/// caller assigns it.
	/// </summary>
	public DelegateClose m_delegateClose = delegate { };
	public DelegateCommand m_delegateCommand = delegate { };

	public UIPanel				m_panel;
	public SpriteRoot			m_imgBlack;
	public GameObject			m_objUserInfo;
	public SpriteText			m_textDesc01;
	public SpriteText			m_textDesc02;
	public CustomTextMesh		m_textContents;
	public UITextField			m_tfContents;
	public SpriteText			m_textTitle;
	public SpriteText			m_textBtnLeft;
	public SpriteText			m_textBtnRight;
	public SpriteText			m_textName;
	public SpriteText			m_textLevel;
	public SpriteText			m_textGrade;
	public SpriteText			m_textDay;
	public SpriteRoot			m_imgProfileOutline;
	public GameObject			m_picProfile;
	public UIButton				m_btnClose;
	public GameObject			m_objBtnLeft;
	public GameObject			m_objBtnRight;

	public DivisionIconManager	m_divisionIconManager;
	private DivisionIcon		m_divisionIcon;

	/// <summary>
	/// Set only by SetData; InitDynamicText does nothing while this is still null.
	/// </summary>
	private FishingGuildBoardData m_Data;
	/// <summary>
	/// Stays 0 until Init runs; the values 1, 2 and 3 select every mode branch in the class.
	/// </summary>
	private int					m_iType = 0;
	/// <summary>
	/// Used both as the input field's maxLength and as the number inserted into the type 1
	/// description text.
	/// </summary>
	const int m_iMaxWord = 200;
	/// <summary>
	/// The text the buttons send; commits fill it, and types 2 and 3 also seed it from the existing
	/// post's contents.
	/// </summary>
	string						m_strMsg;
	/// <summary>
	/// Lets SetData rerun InitDynamicText when Start has already run; otherwise Start's own call
	/// picks up the data.
	/// </summary>
	bool						m_bStart = false;
	/// <summary>
	/// Prevents SetData from requesting the profile picture a second time.
	/// </summary>
	bool						m_bLoadImage = false;
	Camera						m_Camera;

	public Camera GetCamera() { if(m_Camera == null) { m_Camera = this.GetComponent<Camera>(); } return m_Camera; }
		
	public void OnEscape()
	{
		if(D.L) { Debug.Log("OnEscape"); }
		OnClose();
	}

	void Awake()	{}

	/// <summary>
	/// The callback can arrive after the popup is destroyed; Unity's overloaded == makes this ==
	/// null true then, so m_picProfile is not touched. A null texture leaves the current material
	/// unchanged.
	/// </summary>
	public void RequestImage(long hubUId)
	{
		m_bLoadImage = true;
		PictureManager.Instance.RequestProfile(hubUId,
			delegate(Texture tex)
			{
				if(tex == null) { return;}
				if(this == null) { return; }
				Renderer Picture = m_picProfile.GetComponent<Renderer>();
				if(Picture != null) { Picture.material.SetTexture("_MainTex", tex); }
			}

		);
	}

	/// <summary>
	/// Only types 1 and 2 use the input field, so only they drop its focus when the app pauses.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(m_iType == 1 || m_iType == 2)
			m_tfContents.LostFocus();
	}

	void Start()
	{
		m_tfContents.type = TouchScreenKeyboardType.Default;

		UnityUtil.CheckRenderCamera(this, GetCamera());
		UnityUtil.SetButtonScript(this);

		StartCoroutine(InitDynamicText());
		m_bStart = true;
	}

	/// <summary>
	/// Types 1 and 3 show a single button: the left one is centred at x = 0 and the right one is
	/// hidden. Type 2 keeps both buttons.
	/// </summary>
	public void Init(int itype)
	{
		m_iType = itype;
		if(m_iType == 1 || m_iType == 3)
		{
			if(m_objBtnLeft != null)
			{
				Vector3 pos = m_objBtnLeft.transform.localPosition;
				pos.x = 0;
				m_objBtnLeft.transform.localPosition = pos;
			}
			if(m_objBtnRight != null)
			{
				m_objBtnRight.SetActive(false);
			}
		}
	}

	/// <summary>
	/// For types 2 and 3, m_strMsg is seeded from the post so the left button has text without a
	/// commit. In type 1 it stays null until a commit, so pressing Join first shows the empty
	/// warning. The tier icon is set only when the author is found among GuildInfo.Data members.
	/// </summary>
	void SetData(FishingGuildBoardData data)
	{
		m_Data = data;
		m_textTitle.LocalizedText = "#PopupTitle_Notice";
		if(m_iType == 1)
		{
			m_objUserInfo.SetActive(false);
			m_textBtnLeft.LocalizedText = "#ButtonJoin";
			m_textDesc01.Text = Localization.Get("#PopupGuildBoard_Desc01", m_iMaxWord);
			m_textDesc02.LocalizedText = "#PopupGuildBoard_Desc02";
		}
		else if(m_iType == 2)
		{
			m_textBtnLeft.LocalizedText = "#PopupGuildBoard_Repair"; // 수정
			m_textBtnRight.LocalizedText = "#PopupGuildBoard_Delete"; // 삭제
		}
		else if(m_iType == 3)
		{
			m_textBtnLeft.LocalizedText = "#Error_Done"; // 확인
			m_btnClose.gameObject.SetActive(false);
			m_tfContents.gameObject.SetActive(false);
		}

		if(m_iType == 2 || m_iType == 3)
		{
			m_textDay.Text = m_Data.m_strDate;
			m_textGrade.Text = GuildInfo.GetGuildMemberGradeLocalKey(m_Data.m_iGrade);
			m_textName.Text = m_Data.m_strHubID;
			m_textLevel.Text = "Lv " + m_Data.m_iLevel;
			m_strMsg = m_Data.m_strContents;
			m_textDesc01.gameObject.SetActive(false);
			m_textDesc02.gameObject.SetActive(false);
		}

		if(m_bStart)
		{
			StartCoroutine(InitDynamicText());
		}

		if(m_bLoadImage == false)
		{
			RequestImage(m_Data.m_nHubUID);
		}

		FishingGuildMember member = GuildInfo.GetMember(GuildInfo.Data, m_Data.m_nHubUID);
		if(member != null)
		{
			SetTier(member.m_iTier);
		}
	}
		
	/// <summary>
	/// Waits one frame before building the text. Focus and commit delegates are registered only for
	/// types 1 and 2, and are not registered at all when m_Data is null.
	/// </summary>
	IEnumerator InitDynamicText()
	{
		// 기존 텍스트 설정코드
		if(m_Data == null) yield break;
		yield return null;

		string limitedMessage = CharRangeLimiter.LimitCharRange(m_Data.m_strContents);
		RichText defaultText = new RichText(limitedMessage);

		m_textContents.SyncFontSever();
		m_textContents.SetCharacSize(2.0f);
		m_textContents.SetPositionY(-12.2f);
		m_textContents.SetDynamicText(defaultText.GetPlainText(), 90, true , 1f);

		if(m_iType == 1 || m_iType == 2)
		{
			m_tfContents.SetFocusDelegate(OnFocus);
			m_tfContents.SetCommitDelegate(OnMsgCommit);

			m_tfContents.maxLength = m_iMaxWord;
		}
	}

	void OnFocus(UITextField field)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(D.L) { Debug.Log("focus"); }
    }
		
	/// <summary>
	/// An empty commit switches m_textDesc02 to Show_NoInput and keeps the previous m_strMsg.
	/// </summary>
	void OnMsgCommit(IKeyFocusable control)
	{
		if(D.L) { Debug.LogError("OnMsgCommit"); }
		string strContents = control.Content;
		if(strContents.Length > 0)
		{
			UnityUtil.SetLayerRecursively(m_textDesc02, UnityLayer.Show_Input);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textDesc02, UnityLayer.Show_NoInput);
			return;
		}

		// Only a final newline is dropped: "hi\n" becomes "hi". A lone "\n" becomes empty and
		// returns, yet m_textDesc02 has already been switched to Show_Input.
		int nFind = strContents.LastIndexOf("\n");
		if(nFind != -1)
		{
			if(nFind == (strContents.Length - 1))
				strContents = strContents.Remove(strContents.Length - 1, 1);
		}
		if(strContents.Length == 0)
		{
			if(D.L) { Debug.LogError("message length 0");}
			return;
		}
		// Text longer than m_iMaxWord is only logged here, not truncated.
		if(strContents.Length > m_iMaxWord)
		{
			if(D.L) { Debug.Log("over m_iMaxWord : " + strContents.Length);}
		}

		string content = CharRangeLimiter.LimitCharRange(strContents);
		RichText defaultText = new RichText(content);
		string copyString = defaultText.GetPlainText();

		// m_strMsg receives the filtered text, while the preview below shows the unfiltered plain
		// text.
		string strFinalString = FishingChat.FilteringProhibitedWord(copyString);
		m_strMsg = strFinalString;

		if(m_iType == 1 || m_iType == 2)
		{
			m_textContents.SyncFontSever();
			m_textContents.SetCharacSize(2.0f);
			m_textContents.SetPositionY(-12.2f);
			m_textContents.SetDynamicText(defaultText.GetPlainText(), 90, true , 1f);
		}

		// The field is emptied after each commit, so it works as an entry box while m_textContents
		// shows the result.
		int caretPos = 0;
		control.SetInputText(string.Empty, ref caretPos);
	}
		
	public void Show()
	{
		StartCoroutine(ShowAfter());
	}

	/// <summary>
	/// Waits one frame, so a popup shown from InstantiateAndShow registers with PopupCameraManager
	/// on the next frame.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.BeginShow));

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
		
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Pop happens before the frame wait. After the wait, the close callback runs, the panel is
	/// dismissed and the object is destroyed at once.
	/// </summary>
	IEnumerator HideAfter()
	{
		StartCoroutine(AniBlack(0.5f, TimeAnimation.Ani.EndHide));

		PopupCameraManager.Pop(this);

		yield return null;

		m_delegateClose();
		m_panel.Dismiss();
		DestroyImmediate(this.gameObject);
	}

	/// <summary>
	/// The trim is used only for the emptiness check, so a whitespace-only message shows a warning;
	/// the request itself carries the untrimmed m_strMsg.
	/// </summary>
	void OnBtnLeft() // join, 수정
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		string strMsg = null;

		if (m_strMsg != null) {
			strMsg = m_strMsg.Trim();
		}
		if (strMsg == null || strMsg.Length <= 0) {
			ShowPopupCamera("#PopupTitle_Notice", "#PopupGuildBoard_Warning_null", "#Error_Done",
				delegate(bool bYes) { });
			return;
		}

		if(m_iType == 1)
		{
			// 가입 신청
			FishingReqGuildBoardRegist req = new FishingReqGuildBoardRegist();
			req.m_strContents = m_strMsg;

			PhpManager.Instance.SendRequest(req,
				delegate(FishingResGuildBoardRegist res)
				{
					if(res.IsReturnFail) {
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}

					// The first board entry in the response is passed back with code 2, or null
					// when the list is empty.
					if(res.m_listGuildBoard.Count > 0)
					{
						m_delegateCommand(res.m_listGuildBoard[0], 2);
					}
					else
					{
						m_delegateCommand(null, 2);
					}

					Hide();
				}

			);
		}
		else if(m_iType == 2)
		{
			// 수정 요청
			FishingReqGuildBoardModify req = new FishingReqGuildBoardModify();
			req.m_strContents = m_strMsg;
			req.m_iIndex = m_Data.m_iIndex;
			// The same request class also performs deletion: 0 here means modify, while OnBtnRight
			// sends 1.
			req.m_iType = 0;

			PhpManager.Instance.SendRequest(req,
				delegate(FishingResGuildBoardModify res)
				{
					if(res.IsReturnFail) {
						PopupCamera.ShowProtocolErrorMsg(res);
						return;
					}

					if(res.m_listGuildBoard.Count > 0)
					{
						m_delegateCommand(res.m_listGuildBoard[0], 0);
					}
					else
					{
						m_delegateCommand(null, 0);
					}

					Hide();
				}
			);
		}
		else if(m_iType == 3)
		{
			// Read-only mode reports code -1 with no data.
			m_delegateCommand(null, -1); // 읽기만 할경우
			Hide();
		}
	}

	/// <summary>
	/// The dialog's command delegate hides the dialog before forwarding the answer; the hide
	/// delegate does nothing.
	/// </summary>
	private void ShowPopupCamera(string strtitle, string strMsg, string strbutton, DelegateComfirm func)
	{
		PluginManager.LockInputTimer(0.5f);
		PopupCamera popup = PopupCamera.Instantiate();

		popup.m_delegateHide = delegate(PopupCamera popup2) { };
		popup.m_delegateCommand = delegate(PopupCamera popup2, bool yes) { popup2.Hide(); func(yes); };

		popup.m_textTitle.LocalizedText = strtitle;
		popup.m_buttonYes.LocalizedText = strbutton;
		popup.m_textContents.LocalizedText = strMsg;
		popup.Show();
	}

	/// <summary>
	/// Acts only in type 2, and the delete request is sent only after a yes in the confirmation
	/// dialog.
	/// </summary>
	void OnBtnRight() // 삭제하기.
	{
		// 삭제 요청
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if(m_iType == 2)
		{
			ShowPopupCamera(/*Title*/"#PopupGuildBoard_DeleteNotice", 
				/*Msg*/ "#PopupGuildBoard_Warning_Delete", 
				/*Button*/"#PopupGuildBoard_Delete",
				delegate(bool bYes)
				{
					if(bYes)
					{
						FishingReqGuildBoardModify req = new FishingReqGuildBoardModify();
						req.m_strContents = m_strMsg;
						req.m_iIndex = m_Data.m_iIndex;
						req.m_iType = 1;
						PhpManager.Instance.SendRequest(req,
							delegate(FishingResGuildBoardModify res)
							{
								if(res.IsReturnFail) {
									PopupCamera.ShowProtocolErrorMsg(res);
									return;
								}

								if(res.m_listGuildBoard.Count > 0)
								{
									m_delegateCommand(res.m_listGuildBoard[0], 1);
								}
								else
								{
									m_delegateCommand(null, 1);
								}

								Hide();
							}
						);
					}
				}
			);
		}
	}

	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	const string m_strPopupCamera = "UI/PopupPanel/PopupGuildBoardCamera";
	/// <summary>
	/// Init must run before SetData because SetData's branches read m_iType. Returns null if the
	/// prefab is missing, or if it lacks this component, in which case the clone is destroyed.
	/// </summary>
	public static PopupGuildBoardCamera InstantiateAndShow(DelegateCommand delFunc, FishingGuildBoardData data, int itype)
	{
		var objCamera = Resources.Load(m_strPopupCamera);
		if(null == objCamera)
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupGuildBoardCamera) fail"); }
			return null;
		}
		var objNew = Object.Instantiate(objCamera) as GameObject;
		var scriptCamera = objNew.GetComponent<PopupGuildBoardCamera>();
		if(null == scriptCamera)
		{
			if(D.L) { Debug.LogError("Resources.Load(PopupGuildBoardCamera) -> GetComponent<PopupGuildBoardCamera>() fail"); }
			Object.Destroy(objNew);
			return null;
		}

		scriptCamera.Init(itype);
		scriptCamera.m_delegateCommand = delFunc;
		scriptCamera.SetData(data);
		scriptCamera.Show();
		return scriptCamera;
	}

	/// <summary>
	/// BeginShow raises alpha by twice the frame time until it reaches v. For example, with v = 0.5
	/// at 60 fps this takes about 15 frames, and the last alpha can exceed v by up to one step.
	/// EndHide lowers alpha from v at real-time rate, then deactivates the image. EndShow sets
	/// alpha v at once.
	/// </summary>
	private IEnumerator AniBlack(float v, TimeAnimation.Ani ani)
	{
		float timeDelta = 0;

		if(TimeAnimation.Ani.BeginShow == ani)
		{
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			// 0 ~ v
			while(timeDelta < v)
			{
				timeDelta += Time.deltaTime * 2.0f;
				m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, timeDelta);
				yield return null;
			}
			yield return null;
		}
			// 보이기 -> 감추기
		else if(TimeAnimation.Ani.EndHide == ani)
		{
			m_imgBlack.gameObject.SetActive(true);
			while((v - timeDelta) > 0)
			{
				timeDelta += Time.deltaTime * 1.0f;
				m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, (v - timeDelta));
				yield return null;
			}
			m_imgBlack.gameObject.SetActive(false);
			yield return null;
		}
		else if(TimeAnimation.Ani.EndShow == ani)
		{
			m_imgBlack.gameObject.SetActive(true);
			m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// The first call loads the icon and rescans this object's children so the new icon is
	/// included; later calls only change the existing icon's Tier.
	/// </summary>
	void SetTier(int tier)
	{
		if(m_divisionIcon == null)
		{
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(gameObject);
		}
		else
		{
			m_divisionIcon.Tier = tier;
		}
	}
}
