/*
 * Shows the comeback-event popup: a dimmed backdrop, an NPC with a description of the remaining
 * days, a countdown, one reward slot per day, and OK and "do not look back" controls.
 * ComebackEventInfo.Show creates it through Instantiate, calls Init with its parsed data, and then
 * calls Show with a callback. Init builds a PopupComebackEventItem for each reward in the
 * m_tmArrPos slots and keeps the slot for the target day. Show pushes the popup onto
 * PopupCameraManager, and after a short delay it reports and stamps the target day if that reward
 * is received. Hide pops the popup, destroys it and runs the callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupComebackEventCamera : MonoBehaviour, IPopupCamera
{
	public Camera			m_camera = null;
	public UIPanel			m_panel = null;

	public Transform[]		m_tmArrPos = null;
		
	public Transform		m_tmNpcPos = null;

	public Transform		m_tmTimerPos = null;

	public SpriteRoot		m_imgBlack = null;

	public UIButton			m_btnCheckBox = null;
	public UIButton			m_btnOK = null;

	public GameObject		m_objItem = null;
	public GameObject		m_objChecked = null;

	public SpriteText		m_textTitle = null;
	public SpriteText		m_textItemDetail = null;
	public SpriteText		m_textExpirationDate = null;
	public UIScrollText		m_sclText = null;

	/// <summary>
	/// Starts as TimeAnimation.Empty so Update can tick it before Init replaces it.
	/// </summary>
	private TimeAnimation	m_aniBlack = TimeAnimation.Empty;

	private TimerUI			m_timerUI = null;

	int						m_iCheckDay = 0;

	SimpleImage				m_imgPatchNpc = null;

	PopupComebackEventItem	m_targetScript = null;

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		OnHide();
	}

	void Start()
	{
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Called by m_aniBlack with progress v, and the backdrop alpha is half of it, so v = 0.4 gives
	/// 0.2; EndShow pins the alpha at 0.5.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		else if(ani == TimeAnimation.Ani.EndShow)
		{
			m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
			m_imgBlack.gameObject.SetActive(true);

			m_imgBlack.Color = new Color(1f, 1f, 1f, 0.5f);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}

	public bool Init(int iRemainDay, int iCheckDay, DateTime dtEnd,
		Dictionary<int, ComebackEventInfo.RewardInfo> dicData)
	{
		m_iCheckDay = iCheckDay;

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

		InitButton();
		InitNpcDesc(iRemainDay);
		InitText();
		InitTimer(dtEnd);

		int iIdx = 0;
		PopupComebackEventItem script = null;
		bool bSuccess = true;
		// The i-th reward in the dictionary's enumeration goes under m_tmArrPos[i], so the slot
		// array needs at least as many entries as there are rewards.
		foreach(ComebackEventInfo.RewardInfo rewardInfo in dicData.Values)
		{
			GameObject objItem = Instantiate(m_objItem);
			objItem.transform.parent = m_tmArrPos[iIdx++];
			objItem.transform.localPosition = Vector3.zero;
			script = objItem.GetComponent<PopupComebackEventItem>();
			bSuccess = script.Init(rewardInfo, iCheckDay);
			if(bSuccess == false)
				return false;

			// The target-day slot is kept so ShowAfter can stamp it.
			if(rewardInfo.m_iDay == iCheckDay)
				m_targetScript = script;
		}

		// script now holds the last slot created, so only the last enumerated reward is widened.
		script.ResizeLastDayUI();

		// m_objItem is the template; it is hidden only after every copy is made, so the copies
		// stay active.
		m_objItem.SetActive(false);

		StartCoroutine(LoadNpc());

		return bSuccess;
	}

	void InitButton()
	{
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnHide";
		
		m_btnOK.LocalizedText = "#ButtonOK";

		m_btnCheckBox.scriptWithMethodToInvoke = this;
		m_btnCheckBox.methodToInvoke = "OnCheckBox";

		m_btnCheckBox.spriteText.LocalizedText = "#FirstScene_NotLookBack";

		// The checkbox starts from today's stored flag.
		bool bChecked = ComebackEventInfo.CheckNotLookBack();
		m_objChecked.SetActive(bChecked);
	}

	void InitTimer(DateTime dtEnd)
	{
		// Guard so a second call does not create a second timer.
		if(m_timerUI != null)
			return;

		UnityEngine.Object objUI = Resources.Load("UI/Common/TimerUI");
		if(UnityUtil.IsNull("Resources.Load fail.", objUI) == true)
			return;

		GameObject objInst = Instantiate(objUI) as GameObject;
		if(UnityUtil.IsNull("Instantiate fail.", objInst) == true)
			return;

		objInst.transform.parent = m_tmTimerPos;
		objInst.transform.localPosition = Vector3.zero;
		objInst.transform.localScale = Vector3.one;

		m_timerUI = objInst.GetComponent<TimerUI>();
		if(m_timerUI != null)
		{
			m_timerUI.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
			m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Day);
			// Counts down to the event end and shows it in days.
			m_timerUI.SetTime(dtEnd, true);
		}
	}

	void InitText()
	{
		m_textTitle.LocalizedText = "#ReturnEvent_Title";
		m_textItemDetail.LocalizedText = "#ReturnEvent_Iteminfo";
		m_textExpirationDate.LocalizedText = "#ReturnEvent_ExpirationDate";
	}

	void InitNpcDesc(int iRemainDay)
	{
		if(m_sclText.Init() == true)
		{
			m_sclText.SetTextSize(5f);

			// The description text is formatted with the remaining day count.
			string strDesc = Localization.Get("#ReturnEvent_Description", iRemainDay);
			m_sclText.SetText(strDesc);
		}
	}

	public void Show(Action delHideAfter)
	{
		// Kept for Hide; the field starts as an empty action, so Hide can run even if Show was
		// never called.
		m_delHideAfter = delHideAfter;

		PopupCameraManager.Push(this, this.GetType().ToString());

		StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_aniBlack.Show(true);

		m_panel.BringIn();

		// The wait lets the panel's bring-in play before the stamp appears.
		yield return new WaitForSeconds(0.3f);

		// A received target day sends the request for m_iCheckDay and plays the stamp; a failed
		// response only shows the protocol error message.
		if(m_targetScript.IsReceived == true)
		{
			SendPacketShowUI();

			m_targetScript.PlayStamp();
		}
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

		// Unity's Destroy is deferred to the end of the frame, so the callback on the next line
		// still runs on this script.
		Destroy(gameObject);

		m_delHideAfter();
	}

	void OnHide()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		Hide();
	}

	void OnCheckBox()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		bool bChecked = ToggleNotLookBackInfo();
		m_objChecked.SetActive(bChecked);
	}

	/// <summary>
	/// Writes the opposite of today's state: today's date text to set the flag, or string.Empty in
	/// its place to clear it.
	/// </summary>
	bool ToggleNotLookBackInfo()
	{
		bool bChecked = ComebackEventInfo.CheckNotLookBack();
		bool bResult = !bChecked;

		if(bResult == true)
			UserInfo.Instance.AppendFirstEnter(ComebackEventInfo.KeyDoNotLookBack, DateTime.Today.ToString());
		else
			UserInfo.Instance.AppendFirstEnter(ComebackEventInfo.KeyDoNotLookBack, string.Empty);

		return bResult;
	}

	void SendPacketShowUI()
	{
		FishingReqComeBackEvent pkt = new FishingReqComeBackEvent();
		pkt.m_iTargetDay = m_iCheckDay;

		PhpManager.Instance.SendRequest(pkt, (FishingResComeBackEvent res) =>
		{
			if(res.IsReturnFail == true)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
			}
		});
	}

	/// <summary>
	/// Loads the NPC image once; the loader's callback fills m_imgPatchNpc, and the loop waits
	/// frame by frame until it arrives before placing it.
	/// </summary>
	IEnumerator LoadNpc()
	{
		if(m_imgPatchNpc != null)
			yield break;

		NpcImageLoader.LoadNpcImage(
			new NpcImageLoader.NpcLoaderArgument()
			{
				fname = NpcImageLoader.FILENAME_NPC_IMG[3]
			},
			(SimpleImage simg) =>
			{
				m_imgPatchNpc = simg;
			});

		while(m_imgPatchNpc == null)
			yield return null;

		m_imgPatchNpc.transform.parent = m_tmNpcPos;
		// z of -1 puts the NPC in front of the slot, and the 49 scale sizes the image in this
		// panel.
		m_imgPatchNpc.transform.localPosition = new Vector3(0f, 0f, -1f);
		m_imgPatchNpc.transform.localScale = new Vector3(49f, 49f, 1f);
	}

	/// <summary>
	/// Loads the prefab from Resources. It returns null if the load fails or the component is
	/// missing, and in the second case it destroys the spawned object first.
	/// </summary>
	public static PopupComebackEventCamera Instantiate()
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupComebackEventCamera");
		if(null == obj)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupComebackEventCamera) fail");

			return null;
		}

		GameObject goObj = Instantiate(obj) as GameObject;

		PopupComebackEventCamera script = goObj.GetComponent<PopupComebackEventCamera>();
		if(null == script)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupComebackEventCamera) -> GetComponent<PopupComebackEventCamera>() fail");

			if(goObj != null)
				Destroy(goObj);

			return null;
		}

		return script;
	}

	private Action	m_delHideAfter = () => {};
}
