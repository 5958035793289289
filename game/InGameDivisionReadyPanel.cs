/*
 * Drives the division ready panel. Init registers an event handler, loads a timer and a tier-gold
 * item from Resources, wires the buttons, fills the state descriptions and works out the UI type
 * once. UpdateUI then redraws the panel from that type. The type comes from UserInfo.Division: the
 * level check comes first, then m_iStateForUI. ChangeNextState moves it through Apply, Matching,
 * Running, Waiting and back to Apply, and returns the state number that callers pass to
 * ForceChangeState. When a state's deadline has passed, the timer advances the state and redraws
 * from the ForceChangeState callback, while PlayDivisionFinish plays a particle effect that is
 * loaded only when first needed.
 */
using UnityEngine;
using System.Collections.Generic;

public class InGameDivisionReadyPanel : MonoBehaviour
{
	private enum UIType
	{
		None = -2,
		LevelLimit	= -1,
		Apply		= 0,
		Matching	= 1,
		Running		= 2,
		Waiting		= 3,
	}

	// components -----------
	public Transform				m_tmParticlePos; // UIRoot/Particle
	public Transform				m_tmTimerPos;
	public Transform				m_tmTierGoldInfoPos;
	public SpriteText				m_textTitle;
	public SpriteText				m_textLevelLimit;
	public SpriteText				m_textDescByState;
	public UIButton					m_btnApply;
	public UIButton					m_btnAutoApply;
	public GameObject				m_objDivisionInfoUI;
	public GameObject				m_objApplyBtnCover;
	public GameObject				m_objAutoApplyCheck;

	private GameObject				m_objParticle; // Effect/Prefabs/feb_indfight001
	private bool					m_bInit = false;

	// components - from code -------------
	private PopupCamera				m_popup;
	public TimerUI					m_timerUI; // loaded by code
	private Camera					m_camUI;
	
	private InGameDivisionTierGoldItem	m_tierGoldInfo; // loaded by code
	
	// member ------------------
	private UIType					m_eUIType = UIType.None;
	private Dictionary<UIType, string> m_dicTypeDesc = new Dictionary<UIType, string>();
	private ParticleSystem[]		m_arrParticle;
	
	// get/set ---------------------------
	public bool IsInitialized { get { return m_bInit; } }
	
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}

	// public --------------------------
	public void Init()
	{
		// A repeated Init returns here, so the event handler is never registered twice.
		if(m_bInit)
			return;

		UserInfo.Division.AddNewEventHandler(this.gameObject, DivisionNewEventHandler);
		m_tmParticlePos.gameObject.SetActive(false);

		// InitTierGoldInfo must run before InitButton, because UpdateApplyBtnUI inside it touches
		// m_tierGoldInfo; at that point m_eUIType is still None, so both apply buttons start
		// hidden.
		InitTimer();
		InitTierGoldInfo();
		InitButton();
		InitDescLocal();

		m_textTitle.LocalizedText = "#Division";

		// Only the type is computed here; nothing is drawn until a caller runs UpdateUI.
		UpdateUIType();

		m_bInit = true;

	}

	public void UpdateUI()
	{
		// A level-limited user sees only the limit text; the timer, buttons and gold info are not
		// refreshed.
		if(m_eUIType == UIType.LevelLimit)
		{
			m_objDivisionInfoUI.gameObject.SetActive(false);
			m_textLevelLimit.LocalizedText = Localization.Get("#DivisionLevelLimitDesc", new object[] { 13 });
			return;
		}

		m_objDivisionInfoUI.gameObject.SetActive(true);
		UpdateDescText();
		UpdateApplyBtnUI();
		UpdateTierGoldInfo();
		UpdateTimer();
	}

	// private --------------------------
	void InitTierGoldInfo()
	{
		m_tierGoldInfo = LoadTierInfoItem();
		m_tierGoldInfo.Init();
	}

	void InitButton()
	{
		m_btnApply.scriptWithMethodToInvoke	= this;
		m_btnAutoApply.scriptWithMethodToInvoke = this;
		
		m_btnApply.AddInputDelegate(ApplyCoverHoverCB);
		UpdateApplyBtnUI();
	}

	void InitDescLocal()
	{
		if(m_dicTypeDesc.Count > 0)
			return;

		SetDescByUIType(UIType.Matching, "#DivisionMatchingState");
		SetDescByUIType(UIType.Running,	 "#DivisionRunningState");
		SetDescByUIType(UIType.Waiting,	 "#DivisionWaitingState");
	}

	InGameDivisionTierGoldItem LoadTierInfoItem()
	{
		// Returns null when instantiation fails; the item is parented at zero local position and
		// its scale is left as loaded.
		Object loadItem = Resources.Load("UI/InGamePanel/InGameDivisionTierGoldItem");
		GameObject objItem = Instantiate(loadItem) as GameObject;
		if(objItem == null)
		{
			if(D.L) Debug.LogError("Instantiate fail");
			return null;
		}

		Transform tmItem = objItem.transform;
		tmItem.parent = m_tmTierGoldInfoPos;
		tmItem.localPosition = Vector3.zero;
		
		return objItem.GetComponent<InGameDivisionTierGoldItem>();
	}

	void SetDescByUIType(UIType eType, string str)
	{
		// Overwrites an existing entry, since Dictionary.Add would throw on a duplicate key.
		if(m_dicTypeDesc.ContainsKey(eType))
			m_dicTypeDesc[eType] = str;
		else
			m_dicTypeDesc.Add(eType, str);
	}

	private string GetDescByUIType(UIType eType)
	{
		// Types with no entry (None, LevelLimit, Apply) yield an empty string, which clears the
		// description text.
		return m_dicTypeDesc.ContainsKey(eType) ? m_dicTypeDesc[eType] : string.Empty;
	}
	
	private void InitTimer()
	{
		// A timer assigned in the Inspector or loaded earlier is kept; on any failure below
		// m_timerUI stays null and UpdateTimer tries again.
		if(m_timerUI != null)
			return;
		
		Object loadItem = Resources.Load("UI/Common/TimerUI");
		if(UnityUtil.IsNull("Resources.Load fail.", loadItem))
			return;
		
		GameObject objItem = Instantiate(loadItem) as GameObject;
		if(UnityUtil.IsNull("Instantiate fail.", objItem))
			return;
		
		objItem.transform.parent = m_tmTimerPos;
		objItem.transform.localPosition = Vector3.zero;
		objItem.transform.localScale = Vector3.one;
		m_timerUI = objItem.GetComponent<TimerUI>();
	}

	private void SetUIType(UIType eState)
	{
		m_eUIType = eState;

		if(D.L) Debug.Log("SetUIType = " + m_eUIType);
	}

	public void UpdateUIType()
	{
		// The level check wins over any server state, so a level-limited user never reaches the
		// switch.
		if(UserInfo.Division.CanLevel == false)
		{
			SetUIType(UIType.LevelLimit);
			return;
		}

		// Values outside the cases leave m_eUIType as it was.
		switch(UserInfo.Division.m_iStateForUI)
		{
		case (int)UIType.Apply:		SetUIType(UIType.Apply);	break;
		case (int)UIType.Matching:	SetUIType(UIType.Matching);	break;
		case (int)UIType.Running:	SetUIType(UIType.Running);	break;
			
		case (int)UIType.Waiting:  SetUIType(UIType.Waiting); break;
		// State 10 is shown as Waiting, and the stored state is forced to Waiting's value 3.
		case 10:  SetUIType(UIType.Waiting); UserInfo.Division.ForceChangeState((int)UIType.Waiting); break;
		}
		
		if(D.L) Debug.Log("UserInfo.Division.m_iState = " + UserInfo.Division.m_iState + ", UserInfo.Division.m_iStateForUI = " + UserInfo.Division.m_iStateForUI + ", m_eUIType = " + m_eUIType);

		// 이상한 상황인 경우
		if(! UserInfo.Division.IsExistTimeInfo(UserInfo.Division.m_iStateForUI))
		{
			// For example, Apply with IsApply true becomes Matching, and state 1 is pushed to
			// UserInfo.Division.
			int iNext = ChangeNextState();
			UserInfo.Division.ForceChangeState(iNext);
			if(D.L) Debug.Log("ChangeNextState = " + UserInfo.Division.m_iStateForUI + ", uitype = " + m_eUIType);
		}

	}

	void UpdateTimer()
	{
		// The timer can be missing if an earlier load failed, so loading is retried before every
		// use.
		if(m_timerUI == null)
			InitTimer();

		// 레벨제한 정보는 필요없다.
		m_textLevelLimit.LocalizedText = string.Empty;
		if(D.L) Debug.Log("UpdateTimer() UserInfo.Division.m_iStateForUI = " + UserInfo.Division.m_iStateForUI);

		if(UserInfo.Division.IsExistTimeInfo(UserInfo.Division.m_iStateForUI))
		{
			m_timerUI.gameObject.SetActive(true);
			m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Hour);

			// The label key is built from the state number, e.g. state 1 gives
			// "#DivisionState1_Time".
			string strKey = string.Format("#DivisionState{0}_Time", UserInfo.Division.m_iStateForUI);
			SpriteTextProperty prop = m_timerUI.GetNameProperty();
			prop.fMaxwidth = 70f;
			m_timerUI.SetName(strKey, prop );
			m_timerUI.SetTextShadow(true);
			
			System.DateTime dtRemainTime = System.DateTime.Now;
			dtRemainTime = UserInfo.Division.GetRemainTime(UserInfo.Division.m_iStateForUI);
			// A positive span means the deadline is in the past; with a deadline of 10:00 and a
			// current time of 10:05, span is +5 minutes.
			System.TimeSpan span = System.DateTime.Now - dtRemainTime;
			if(span.TotalSeconds > 0)
			{
				int iNext = ChangeNextState();
				// The state advances and UpdateUI runs again from the callback, which re-enters
				// UpdateTimer for the new state.
				UserInfo.Division.ForceChangeState(iNext, () =>
				{
					UpdateUI();
				});

				return;
			}
			else
			{
				m_timerUI.SetTime(dtRemainTime, true);
				
				// Running (state 2) gets no time-over action; in every other state, expiry
				// advances the local UI type and asks the equip UI, if present, to refresh its
				// division view.
				if(UserInfo.Division.m_iStateForUI == 2)
				{
					m_timerUI.SetDelegateTimeOver(null);
				}
				else
				{
					m_timerUI.SetDelegateTimeOver(()=>
					                              {
						int iNext = ChangeNextState();
						if(InGameEquipUI3.Instance != null)
							InGameEquipUI3.Instance.UpdateDivision();
					});
				}
			}
		}
		else
		{
			// States without time info hide the timer and drop any pending time-over action.
			m_timerUI.gameObject.SetActive(false);
			m_timerUI.SetDelegateTimeOver(null);
		}
	}

	/// <summary>
	/// Returns true only when time info exists and the deadline is now or later (sec &lt;= 0).
	/// </summary>
	private bool CheckValidRemainTime(int iState)
	{
		if(UserInfo.Division.IsExistTimeInfo(iState) == false)
			return false;

		int sec = (int)(System.DateTime.Now - UserInfo.Division.GetRemainTime(iState)).TotalSeconds;
		if(sec > 0)
			return false;

		return true;
	}

	void UpdateDescText()
	{
		m_textDescByState.LocalizedText = GetDescByUIType(m_eUIType);
	}

	void UpdateTierGoldInfo()
	{
		m_tierGoldInfo.UpdateUI();
	}

	void UpdateApplyBtnUI()
	{
		// Both apply buttons are visible only in the Apply state.
		if(m_eUIType == (int)UIType.Apply)
		{
			m_btnApply.gameObject.SetActive(true);
			m_btnAutoApply.gameObject.SetActive(true);
			
			// With auto-apply on, the button shows a grayed cancel label, and pressing it opens a
			// notice popup instead of sending a request.
			if(UserInfo.Division.IsAutoApply)
			{
				m_btnApply.SetColor(Color.gray);
				m_btnApply.LocalizedText = "#DivisionCancelBtn";
				m_btnApply.methodToInvoke = "OnAutoApplyException";
			}
			else
			{
				m_btnApply.SetColor(Color.white);
				m_btnApply.methodToInvoke = "OnApply";

				// The label shows cancel once an application exists, since OnApply sends the
				// inverse of IsApply.
				if(UserInfo.Division.IsApply)
					m_btnApply.LocalizedText = "#DivisionCancelBtn";
				else
					m_btnApply.LocalizedText = "#Apply";
					
			}
		}
		else
		{
			m_btnApply.gameObject.SetActive(false);
			m_btnAutoApply.gameObject.SetActive(false);
		}

		// The tier-gold item takes the buttons' place: it is shown exactly when the auto-apply
		// button is hidden.
		m_tierGoldInfo.gameObject.SetActive(! m_btnAutoApply.gameObject.activeSelf);

		m_btnAutoApply.LocalizedText = "#DivisionAutoApply";
		// The check mark follows IsAutoApply even while the button is hidden.
		m_objAutoApplyCheck.SetActive(UserInfo.Division.IsAutoApply);
	}
	
	void InitFinishEffect()
	{
		// The effect is loaded and its particle systems cached only on first use, then reused.
		if(m_objParticle == null)
		{
			Object loadItem = Resources.Load("Effect/Prefabs/feb_indfight001");
			m_objParticle = Instantiate(loadItem) as GameObject;
			Transform tmParticle = m_objParticle.transform;
			tmParticle.parent = m_tmParticlePos;
			tmParticle.localPosition = Vector3.zero;
			tmParticle.localScale = Vector3.one;
			
			m_arrParticle = m_objParticle.GetComponentsInChildren<ParticleSystem>();
		}
	}
	
	public void PlayDivisionFinish()
	{
		InitFinishEffect();
		
		// Clears the pending Finish event and forces the Waiting state before playing the effect.
		UserInfo.Division.RemoveNewEvent(DivisionNewType.Finish);

		// 대기 상태로 체크하게한다.
		UserInfo.Division.ForceChangeState((int)UIType.Waiting);
		
		// The particle root was deactivated in Init and is enabled here for playback.
		m_tmParticlePos.gameObject.SetActive(true);
		if(m_arrParticle != null)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.Finish_Effect);
			for(int i = 0; i < m_arrParticle.Length; ++i)
			{
				// Calling Stop before Play makes each system restart from the beginning even if it
				// is still running.
				m_arrParticle[i].Stop();
				m_arrParticle[i].Play();
			}
		}
	}
	
	// 현재 다음상태로 변화된 값을 리턴
	private int ChangeNextState()
	{
		int iReturn = UserInfo.Division.m_iStateForUI;
		switch(m_eUIType)
		{
		case UIType.Apply:
			// Without an application, Apply stays Apply and the client is asked to update its next
			// data instead.
			if(UserInfo.Division.IsApply || UserInfo.Division.IsAutoApply)
			{
				iReturn = (int)UIType.Matching;
				SetUIType(UIType.Matching);
			}
			else
			{
				iReturn = (int)UIType.Apply;
				UserInfo.Division.UpdateNextDataByClient();
				SetUIType(UIType.Apply);
			}
			break;
		case UIType.Matching:
			iReturn = (int)UIType.Running;
			SetUIType(UIType.Running);
			break;
		case UIType.Running:
			// Running returns 10 rather than Waiting's 3; UpdateUIType later turns 10 into Waiting
			// and forces state 3.
			iReturn = 10;
			SetUIType(UIType.Waiting);
			break;
		case UIType.Waiting:
			iReturn = (int)UIType.Apply;
			SetUIType(UIType.Apply);
			break;
		}
		
		return iReturn;
	}
	
	void OnAutoApplyException()
	{
		// A new popup opens only while no popup reference is held.
		if(m_popup != null)
			return;
	
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_popup = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#AutoApplyException", null);
	}
	
	void OnApply()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		// Sends the opposite of the current application flag; the button refresh and auto-apply
		// save wait for the request callback.
		bool bSendState = !UserInfo.Division.IsApply;
		UserInfo.Division.SendRequestApply(bSendState, () => 
		{
			UpdateApplyBtnUI();
			UserInfo.Division.SaveAutoApply();
		});
	}
	
	void OnAutoApply()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		bool bSendState = !UserInfo.Division.IsAutoApply;
		UserInfo.Division.SendRequestAutoApply(bSendState, () => 
		{
			UpdateApplyBtnUI();
		});
	}
	
	// event handler ------------------
	void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg)
	{
		if(arg.m_eCmd == DivisionNewEventArgs.CMD.Add)
		{

		}
	}
	
	void ApplyCoverHoverCB(ref POINTER_INFO ptr)
	{
		// Passes the pointer event to UnityUtil.ChangeButtonCover together with the apply button's
		// cover object.
		UnityUtil.ChangeButtonCover(ptr.evt, m_objApplyBtnCover);
	}
}
