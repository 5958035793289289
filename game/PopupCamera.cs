/*
 * A modal notice or confirm dialog. Static factories load the prefab, set the title, body and
 * button texts, install callbacks and call Show. Show runs a coroutine that waits, registers the
 * popup with PopupCameraManager, sizes the background to the body's line count, fades in the dark
 * overlay and brings in the panel. A button press runs m_delegateCommand, and the factory commands
 * call Hide, which unregisters the popup, runs m_delegateHide and destroys the object. The
 * ShowProtocolErrorMsg overloads pick the message text from server data, then from localization
 * keys, then from a default.
 */
using System.Collections;
using UnityEngine;

public class PopupCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public SpriteText m_textContents;
	public UIButton m_buttonYes;
	public GameObject m_buttonYesRed;
	public UIButton m_buttonYes2;
	public UIButton m_buttonNo;
	public Transform m_tmCheckBoxParent;
	public GameObject m_objCheckBox;
	public SpriteRoot m_imgCheck;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBlack;
	public Transform m_tmHead;
	public Transform m_tmTail;
	public Transform m_tmTooltip;
	/// <summary>
	/// The delegates start as empty lambdas because OnYes, OnNo, HideAfter and HideForce call
	/// m_delegateCommand and m_delegateHide with no null check, so assigning null to either would
	/// throw there.
	/// </summary>
	public DelegateHide m_delegateHide = (PopupCamera a) => { };
	public DelegateCommand m_delegateCommand = (PopupCamera a, bool b) => { };
	public DelegateCheckBox m_delegateCheckBox = (PopupCamera a, bool b) => { };
	public System.Action m_delegateUpdate = () => { };
	/// <summary>
	/// Holds the empty animation until Awake replaces it with the 0.2-second overlay fade.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// When true, ShowProtocolErrorMsg shows nothing and calls funcClose at once.
	/// </summary>
	public static bool DoNotShowResponseError = false;

	/// <summary>
	/// A null or empty value hides the tooltip in AutoEnableTooltip and makes OnToolTip return
	/// early.
	/// </summary>
	private string m_strTooltipText;
	/// <summary>
	/// Only stored by SetBlockDeviceInput and read through BlockDeviceInput; nothing in this class
	/// acts on it.
	/// </summary>
	private bool m_bBlockDeviceInput;
	/// <summary>
	/// Set before m_delegateCommand runs, so a command callback can read LastYes.
	/// </summary>
	private bool m_bLastYes;
	[HideInInspector]
	public bool m_bDefaultSound;
	/// <summary>
	/// Flipped by each OnCheckBox call; EnableCheckBox hides the check image but does not reset
	/// this flag.
	/// </summary>
	private bool m_bCheck;

	public bool BlockDeviceInput { get { return m_bBlockDeviceInput; } }
	public bool LastYes { get { return m_bLastYes; } }

	#region Animation

	/// <summary>
	/// Fade callback: the overlay alpha is half the animation value, so v = 1 gives 0.5 and v = 0.4
	/// gives 0.2. On BeginShow the image is stretched past full size by a factor of 1.1 and
	/// activated; on EndHide it is deactivated.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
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

	#endregion

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Closes without calling m_delegateCommand, so a funcClose passed to a factory does not run on
	/// escape; only m_delegateHide does.
	/// </summary>
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		Hide();
	}

	private void OnDestroy()
	{
		if (D.L) Debug.Log("OnDestroy: " + name);
	}

	/// <summary>
	/// The fade is built and then hidden at once, so the overlay starts invisible. The empty title
	/// and "#ButtonOK" label are defaults that the factories overwrite after Instantiate returns.
	/// </summary>
	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());
		UnityUtil.SetButtonScript(this);
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
		m_textTitle.Text = string.Empty;
		m_buttonYes.LocalizedText = "#ButtonOK";
		m_buttonYes.Transitions = UnityUtil.DefaultButtonAnimation();
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	private void Update()
	{
		m_aniBlack.Update();
		// Unlike the other delegates, m_delegateUpdate is null-checked.
		if (m_delegateUpdate != null) m_delegateUpdate();
	}

	/// <summary>
	/// The factory commands call Hide, which destroys the object only a frame later, so the sound
	/// call after the command still runs on a live component.
	/// </summary>
	private void OnYes()
	{
		if (D.L) Debug.Log("OnYes");
		m_bLastYes = true;
		m_delegateCommand(this, true);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	private void OnNo()
	{
		if (D.L) Debug.Log("OnNo");
		m_bLastYes = false;
		m_delegateCommand(this, false);
		SoundManager.Instance.PlayXButtonSound();
	}

	/// <summary>
	/// The Show_NoInput layer shows the check mark without taking input, and the Hide layer hides
	/// it; the checkbox callback is null-checked.
	/// </summary>
	private void OnCheckBox()
	{
		m_bCheck = !m_bCheck;
		if (m_bCheck)
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Show_NoInput);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
		}
		if (m_delegateCheckBox != null)
		{
			m_delegateCheckBox(this, m_bCheck);
		}
	}

	/// <summary>
	/// true shows the clickable checkbox with its mark cleared and swaps the main yes button for
	/// m_buttonYes2. false deactivates the checkbox and the second yes button and restores the main
	/// one.
	/// </summary>
	public void EnableCheckBox(bool bEnable)
	{
		if (bEnable)
		{
			m_tmCheckBoxParent.localPosition = Vector3.zero;
			UnityUtil.SetLayerRecursively(m_objCheckBox, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_imgCheck, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_buttonYes, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_buttonYes2, UnityLayer.Show_Input);
		}
		else
		{
			m_objCheckBox.SetActive(false);
            m_buttonYes2.gameObject.SetActive(false);
			UnityUtil.SetLayerRecursively(m_objCheckBox, UnityLayer.Hide);
			UnityUtil.SetLayerRecursively(m_buttonYes, UnityLayer.Show_Input);
			UnityUtil.SetLayerRecursively(m_buttonYes2, UnityLayer.Hide);
		}
	}

    #region Show / Hide

	/// <summary>
	/// The 0.1-second delay goes through ShowAfter; ShowHighPriority uses no delay and pushes with
	/// high priority.
	/// </summary>
	public void Show()
	{
		StartCoroutine(ShowAfter(0.1f, false));
	}

	public void ShowHighPriority()
	{
		if (D.L) Debug.LogError("ShowHighPriority");
		StartCoroutine(ShowAfter(0f, true));
	}

    public void Show(float delay)
    {
        StartCoroutine(ShowAfter(delay, false));
    }

	/// <summary>
	/// Runs synchronously, with no delay and no pop-up sound.
	/// </summary>
	public void ShowForce()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		PopupSizeFitable();
		m_aniBlack.Show(true);
		m_panel.BringIn();
	}

	/// <summary>
	/// Unlike Hide, this calls m_panel.Dismiss and destroys the object immediately, without
	/// disabling the buttons or waiting a frame.
	/// </summary>
	public void HideForce()
	{
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide(this);
		DestroyImmediate(gameObject);
	}

	public void Hide()
	{
		if (D.L) Debug.Log("Hide");
		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Ticks the timer once per frame and leaves after the first yield at which IsLive is false, so
	/// any positive delay waits at least one frame. A delay of 0 or less shows the popup inside the
	/// StartCoroutine call itself.
	/// </summary>
	private IEnumerator ShowAfter(float delay, bool high_priority)
	{
		if (delay > 0f)
		{
			TimeHolder timer = new TimeHolder(delay);
			while (true)
			{
				timer.Update();
				yield return null;
				if (!timer.IsLive) break;
			}
		}
		if (D.L) Debug.Log("ShowAfter: delay=" + delay + ", high_priority=" + high_priority + ", msg=" + m_textContents.Text);
		if (high_priority)
		{
			PopupCameraManager.PushHighPriority(this, GetType().ToString());
		}
		else
		{
			PopupCameraManager.Push(this, GetType().ToString());
		}
		// Sizing runs after the delay, so body text set right after Show() still counts toward the
		// height.
		PopupSizeFitable();
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	/// <summary>
	/// The buttons are disabled first, so a second tap during the waiting frame cannot run the
	/// command again. m_delegateHide runs before the object is destroyed.
	/// </summary>
	private IEnumerator HideAfter()
	{
		m_buttonYes.controlIsEnabled = false;
		m_buttonYes2.controlIsEnabled = false;
		m_buttonNo.controlIsEnabled = false;
		yield return null;
		PopupCameraManager.Pop(this);
		m_aniBlack.Show(false);
		m_delegateHide(this);
        DestroyImmediate(gameObject);
	}

	#endregion

	#region Static Functions

	/// <summary>
	/// Returns null if the prefab is missing or lacks the component; in the second case the spawned
	/// object is destroyed first.
	/// </summary>
	public static PopupCamera Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupCamera");
		if (null == prefab)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupCamera) fail");
			return null;
		}
		GameObject obj = Instantiate(prefab) as GameObject;
		PopupCamera popup = obj.GetComponent<PopupCamera>();
		if (null == popup)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupCamera) -> GetComponent<PopupCamera>() fail");
			Destroy(obj);
			return null;
		}
        if (popup.m_textTitle != null)
        {
            popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
        }
		return popup;
	}

	/// <summary>
	/// Builds a one-button notice with the header hidden; pressing the button hides the popup and
	/// then runs funcClose. The one-argument overload passes an empty action.
	/// </summary>
	public static PopupCamera InstantiateSimple(string text)
	{
		return InstantiateSimple(text, () => { });
	}

	/// <summary>
	/// Shows a one-button notice with the fixed "#BlockPayment_Google" text.
	/// </summary>
	public static void ShowBlockPayment()
	{
		InstantiateSimple("#BlockPayment_Google");
	}

	public static PopupCamera InstantiateSimple(string text, PopupDelegateAction funcClose)
	{
		PopupCamera popup = Instantiate();
		popup.m_textContents.LocalizedText = text;
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
			if (funcClose != null) funcClose();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.Show();
		return popup;
	}

    /// <summary>
    /// Like InstantiateSimple, but the header stays visible so the title shows. funcClose may be
    /// null.
    /// </summary>
    public static PopupCamera InstantiateSimpleTitle(string title, string text, PopupDelegateAction funcClose = null)
    {
        PopupCamera popup = Instantiate();
        popup.m_textTitle.LocalizedText = title;
        popup.m_textContents.LocalizedText = text;
        popup.m_buttonYes.LocalizedText = "#Error_Done";
        popup.m_delegateHide = (PopupCamera a) => { };
        popup.m_delegateCommand = (PopupCamera a, bool b) =>
        {
            popup.Hide();
            if (funcClose != null) funcClose();
        };
        UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_Input);
        UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
        popup.Show();
        return popup;
    }

	/// <summary>
	/// Here func is called without a null check, and the No button is both deactivated and moved to
	/// the Hide layer.
	/// </summary>
	public static void ShowHighPriority(string msg, PopupDelegateAction func)
	{
		if (D.L) Debug.LogError("ShowHighPriority set");
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
			func();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Hide);
		popup.ShowHighPriority();
	}

	/// <summary>
	/// Each fixed-error factory uses the same pattern: notice title, a fixed text key, No button
	/// off, header shown without input, and a command that only hides.
	/// </summary>
	public static void InstantiateErrorResIsNull()
	{
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = "#Error_ResIsNull";
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_NoInput);
		popup.Show();
	}

	public static void InstantiateErrorResDbFail()
	{
		if (D.L) Debug.LogError("error");
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = "#Error_ResFail";
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_NoInput);
		popup.Show();
	}

	public static PopupCamera InstantiateSendItemByMail()
	{
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = "#Error_NewMail_None";
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_NoInput);
		popup.Show();
		return popup;
	}

	public static void InstantiateSendItemByMail_InvenFull()
	{
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = "#InvenFull_SendMail";
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_NoInput);
		popup.Show();
	}

	public static PopupCamera InstantiateSendItemByMailKeyword(string msg)
	{
		return InstantiateSendItemByMailKeyword(msg, () => { });
	}
	
	/// <summary>
	/// If msg is not a localization key, it is replaced with the localized text of
	/// "#Error_NewMail_None", not the key itself. It is then trimmed and assigned in either case.
	/// funcClose is called unchecked; the one-argument overload supplies an empty action.
	/// </summary>
	public static PopupCamera InstantiateSendItemByMailKeyword(string msg, PopupDelegateAction funcClose)
	{
		if (!Localization.IsExists(msg))
		{
			msg = Localization.Get("#Error_NewMail_None");
		}
		msg = msg.Trim();
		PopupCamera popup = Instantiate();
		popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
		popup.m_textContents.LocalizedText = msg;
		popup.m_buttonNo.gameObject.SetActive(false);
		popup.m_buttonYes.LocalizedText = "#Error_Done";
		popup.m_delegateHide = (PopupCamera a) => { };
		popup.m_delegateCommand = (PopupCamera a, bool b) =>
		{
			popup.Hide();
			funcClose();
		};
		UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(popup.m_tmHead, UnityLayer.Show_NoInput);
		popup.Show();
		return popup;
	}

	/// <summary>
	/// The shorter overloads fill in "#ErrorMsg" as the default text and an empty close action.
	/// </summary>
	public static void ShowProtocolErrorMsg(BProtocolBase res)
	{
		ShowProtocolErrorMsg(res, "#ErrorMsg", () => { });
	}

	public static void ShowProtocolErrorMsg(BProtocolBase res, PopupDelegateAction funcClose)
	{
		ShowProtocolErrorMsg(res, "#ErrorMsg", funcClose);
	}

	public static void ShowProtocolErrorMsg(BProtocolBase res, string default_msg)
	{
		ShowProtocolErrorMsg(res, default_msg, () => { });
	}

	public static void ShowProtocolErrorMsg(BProtocolBase res, string default_msg, PopupDelegateAction funcClose)
	{
		if (DoNotShowResponseError)
		{
			if (D.L) Debug.LogError("ShowProtocolErrorMsg, but DO NOT SHOW POPUP"
				+ ", code=" + res.ReturnCode()
				+ ", msg=" + res.ServerErrorMsg()
				);
			funcClose();
			return;
		}

		if (D.L) Debug.LogError("ShowProtocolErrorMsg: code=" + res.ReturnCode() + ", msg=" + res.ServerErrorMsg());
		string key = res.GetType().ToString();
		string code = res.ReturnCode().ToString();
		string error_msg = res.ServerErrorMsg();
		// A non-empty server message wins. The sentinel "no_error_popup" returns with no popup and
		// without calling funcClose.
		if (error_msg != null && error_msg.Length > 0)
		{
			if (error_msg == "no_error_popup") return;
			int type = res.ServerErrorAction();
			// Action 1: the yes button opens the shop on MyKit and Rod, and funcClose runs only
			// when the shop hides. Pressing no just closes the popup, and funcClose is never
			// called.
			if (type == 1)
			{
				PopupCamera popup = Instantiate();
				popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
				popup.m_textContents
					.LocalizedText = error_msg;
				popup.m_buttonYes.LocalizedText = "#GachaFullSlotOK";
				if (Localization.IsES) popup.m_buttonYes.spriteText.characterSize = 5.5f;
				popup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					popup.Hide();
					if (yes)
					{
						// 壺を非表示にする.
						bool temp = PearlTutInfo.Instance.m_bOpenPearlBag;
						PearlTutInfo.Instance.m_bOpenPearlBag = false;

						// 道具屋を開く.
						ShopPanel.s_box = Box.MyKit;
						ShopPanel.s_category = Category.Rod;
						ShopInfo.Instance.m_delegateHide = () =>
						{
							funcClose();
							// 壺の表示復帰.
							PearlTutInfo.Instance.m_bOpenPearlBag = temp;
						};
						ShopInfo.Instance.Show();
					}
				};
				popup.Show();
			}
			else if (type == 2)
			{
				PopupCamera popup = Instantiate();
				popup.m_textTitle.LocalizedText = "#PopupTitle_Notice";
				popup.m_textContents
					.LocalizedText = error_msg;
				popup.m_buttonYes.LocalizedText = "#PearlFullSlotOK";
				if (Localization.IsES) popup.m_buttonYes.spriteText.characterSize = 5.5f;
				popup.m_delegateCommand = (PopupCamera p, bool yes) =>
				{
					popup.Hide();
					if (yes)
					{
						// 壺のボックス表示.
						PopupPearlCaseCamera ppbc = PopupPearlCaseCamera.Instantiate();
						ppbc.Show();
						ppbc.m_delHide = () => { funcClose(); };
					}
				};
				popup.Show();
			}
			else
			{
				// Any other action value gives a plain notice showing the server text.
				InstantiateSimpleTitle("#PopupTitle_Notice", error_msg, funcClose);
			}
			return;
		}

		// Fallback lookup order: for type string "X" and code 12, try "#ErrorMsg_X12", then
		// "#ErrorMsg_12", then default_msg. The type string is the full type name.
		string msg_key = "#ErrorMsg_" + key + code;
		if (Localization.IsExists(msg_key))
		{
            InstantiateSimpleTitle("#PopupTitle_Notice", msg_key, funcClose);
            return;
        }
		msg_key = "#ErrorMsg_" + code;
		if (Localization.IsExists(msg_key))
		{
            InstantiateSimpleTitle("#PopupTitle_Notice", msg_key, funcClose);
            return;
        }

        // A null or empty default falls back to "#ErrorMsg".
        if (default_msg == null || default_msg == string.Empty)
        {
            InstantiateSimpleTitle("#PopupTitle_Notice", "#ErrorMsg", funcClose);
        }
        else
        {
            InstantiateSimpleTitle("#PopupTitle_Notice", default_msg, funcClose);
        }
	}

	public static void ShowSimpleProtocolErrorMsg(SResBase res)
	{
		ShowSimpleProtocolErrorMsg(res, () => { });
	}

	public static void ShowSimpleProtocolErrorMsg(SResBase res, PopupDelegateAction funcClose)
	{
		// A null response and a null message both show "#Error_ResFail"; an empty message is shown
		// as is because only null is checked.
		if (null == res)
		{
			if (D.L) Debug.LogError("ShowSimpleProtocolErrorMsg: res=null");
			InstantiateSimpleTitle("#PopupTitle_Notice", "#Error_ResFail", funcClose);
			return;
		}
		if (null == res.ServerErrorMsg())
		{
			if (D.L) Debug.LogError("ShowSimpleProtocolErrorMsg: res=" + res.GetType() + ", msg=null");
			InstantiateSimpleTitle("#PopupTitle_Notice", "#Error_ResFail", funcClose);
			return;
		}
		if (D.L) Debug.LogError("ShowSimpleProtocolErrorMsg: res=" + res.GetType() + ", msg=" + res.ServerErrorMsg());
		InstantiateSimpleTitle("#PopupTitle_Notice", res.ServerErrorMsg(), funcClose);
	}

	#endregion

	// ポップアップのサイズに合わせたサイズの調節
	public void PopupSizeFitable()
	{
		AutoEnableTooltip();

		int line = m_textContents.GetDisplayLineCount();

		m_imgBG.SetHeight(10 * line + 40);
		Vector3 pos = m_tmTail.localPosition;
		pos.y = m_imgBG.transform.localPosition.y - m_imgBG.height * 0.5f + 10f;
		m_tmTail.localPosition = pos;
		pos = m_tmHead.localPosition;
		pos.y = m_imgBG.transform.localPosition.y + m_imgBG.height * 0.5f;
		m_tmHead.localPosition = pos;

		Vector3 posToolTip = m_tmTooltip.localPosition;
		posToolTip.y = pos.y - 13;
		m_tmTooltip.localPosition = posToolTip;
	}

	public void SetBlockDeviceInput( bool inputBlock )
	{
		m_bBlockDeviceInput = inputBlock;
	}

	public void SetTooltipString(string strTooltip)
	{
	    if (D.L) Debug.Log("SetTooltipString " + strTooltip);
		m_strTooltipText = strTooltip;
	}

	// ヘルプスプライトボタン
	public void OnToolTip() 
	{
		if (D.L) Debug.Log("OnToolTip");
		if (m_strTooltipText == null || m_strTooltipText == string.Empty) return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		GParticleCamera.ShowToolTip(m_strTooltipText, m_tmTooltip, TextAnchor.MiddleCenter);
	}

	/// <summary>
	/// Runs only from PopupSizeFitable, so tooltip text must be set before the popup shows for the
	/// button to appear.
	/// </summary>
	private void AutoEnableTooltip()
	{
		if (m_strTooltipText == null || m_strTooltipText == string.Empty)
		{
			m_tmTooltip.gameObject.SetActive(false);
		}
		else
		{
			m_tmTooltip.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Changes only this object's own layer, not its children, and nothing here sets it back.
	/// </summary>
	public void SetYesButtonRed()
	{
		m_buttonYesRed.layer = UnityLayer.Show_NoInput;
	}

	/// <summary>
	/// Delegate types for the hide, command and checkbox callbacks; each receives the popup that
	/// raised it.
	/// </summary>
	public delegate void DelegateHide(PopupCamera popup);
	public delegate void DelegateCommand(PopupCamera popup, bool yes);
	public delegate void DelegateCheckBox(PopupCamera popup, bool isCheck);
}
