/*
 * Hosts an NPC_Dialog, loaded from a prefab, under this popup's camera. Each Show method starts a
 * coroutine that waits a frame or a delay, pushes onto PopupCameraManager, loads the dialog if
 * needed, initialises it and sets its m_delHide to Hide before starting the requested mode. Custom
 * dialogs whose style uses DELAYED_UNTIL_DIALOG_END skip the push and only raise the camera depth
 * above the stack. Hide matches this through m_customDlgStyle by skipping the pop. Hide then
 * invokes m_delegateClose and destroys the object half a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupNpcDialogCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Returned by GetCamera; the show coroutines pass GetComponent&lt;Camera&gt;() to the dialog
	/// instead.
	/// </summary>
	public Camera m_camera;
	
	/// <summary>
	/// Null until the first LoadNpcDialog, then reused by later Show calls on the same popup.
	/// </summary>
	private NPC_Dialog	m_npcDialog;

	public delegate void DelegateClose();
	public DelegateClose	m_delegateClose;

	/// <summary>
	/// Stays null for non-custom dialogs, so Hide pops them from the camera stack.
	/// </summary>
	private NpcDialogUISytle m_customDlgStyle;

	public Camera GetCamera()
	{
		return m_camera;
	}
	

	
	public void OnEscape()
	{
		if(D.L) Debug.Log("OnEscape");

		// Escape is ignored during the in-game skill scene. Without a dialog it closes the popup;
		// in the option scene it advances the summary, and otherwise it acts as Yes.
		if(UnityScene.IsInGameSkill)
		{
			// 스킬튜토리얼 스킵 방지
			return;
		}

		if( null == m_npcDialog)
			OnHide();
		else
		{
			if(UnityScene.IsInOption)
			{
				m_npcDialog.OnNextSummary();
			}
			else
			{
				m_npcDialog.OnYes();
			}

		}
		
		
			
	}
		
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
		
	public void ShowFirstReadyDialog()
	{
		StartCoroutine( ShowFirstReadyDialogAfter() );
	}

	public void ShowTutorialDialog(NPC_DIALOG_MODE eMode)
	{
		StartCoroutine( ShowTutorialDialogAfter(eMode) );
	}

	public void ShowSkillTutorialDialog(NPC_DIALOG_MODE eMode, int curMode)
	{
		StartCoroutine( ShowSkillTutorialDialogAfter(eMode, curMode) );
	}
	
	public void ShowLinkingDialog(string strQuestId, bool bPre)
	{
		StartCoroutine( ShowLinkingDialogAfter(strQuestId, bPre) );
	}

	public void ShowCustomDialog(string strBaseTag, NpcDialogUISytle style)
	{
		m_customDlgStyle = style;
		StartCoroutine( ShowCustomDialogAfter(strBaseTag, style) );
	}

	public void ShowCustomDialog(Queue<CustomNpcDialogInfo> customDlgInfo, float fDelay = 0.0f)
	{
		// Only the first entry's style decides the push and pop behaviour; Peek throws
		// InvalidOperationException on an empty queue.
		m_customDlgStyle = customDlgInfo.Peek().m_style;
		StartCoroutine( ShowCustomDialogAfter(customDlgInfo, fDelay) );
	}

	public void Hide()
	{
		// The pop is skipped for DELAYED_UNTIL_DIALOG_END styles because those show coroutines
		// never pushed.
		if(m_customDlgStyle == null)
		{
			PopupCameraManager.Pop(this);
		}
		else if(m_customDlgStyle.eInputType != DialogInputType.DELAYED_UNTIL_DIALOG_END)
		{
			PopupCameraManager.Pop(this);
		}

		StartCoroutine( HideAfter() );
	}
	
	/// <summary>
	/// Requires a dialog loaded by an earlier Show coroutine; otherwise m_npcDialog is null.
	/// </summary>
	public void SaveCurrentInGameTutorial()
	{
		m_npcDialog.SaveCurrentInGameTutorial();
	}

	/// <summary>
	/// The dialog instance is parented to this popup and placed at local (0, 0, 50) under it.
	/// </summary>
	private void LoadNpcDialog()
	{
		if(null == m_npcDialog)
		{
			UnityEngine.Object obj = Resources.Load("UI/NPC_DIalogPanel/NPC_DialogUI");
			if(obj == null) {if(D.L) Debug.LogError("NPC_Dialog load fail");}
			GameObject obj_ = Instantiate(obj) as GameObject;
			m_npcDialog = obj_.GetComponent<NPC_Dialog>();
			obj_.transform.parent = transform;
			var pos = obj_.transform.localPosition;
			pos.x = 0;
			pos.y = 0;
			pos.z = 50.0f;
			obj_.transform.localPosition = pos;
		}
	}


	
	private IEnumerator ShowFirstReadyDialogAfter()
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());

		LoadNpcDialog();

		m_npcDialog.Init(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		m_npcDialog.ShowFirstReady();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private IEnumerator ShowTutorialDialogAfter(NPC_DIALOG_MODE eMode)
	{
		yield return null;
		
		PopupCameraManager.Push(this, GetType().ToString());
		
		LoadNpcDialog();
		
		m_npcDialog.Init(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		m_npcDialog.ShowTutorial(eMode);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

	}

	private IEnumerator ShowSkillTutorialDialogAfter(NPC_DIALOG_MODE eMode, int curMode)
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());
		
		LoadNpcDialog();

		// 스킬 튜토리얼
		m_npcDialog.InitForSkill(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		// The skill tutorial state changes before the dialog shows, with the dialog set up by
		// InitForSkill instead of Init.
		SkillTutoStateManager.Instance.ChangeState(curMode);
		m_npcDialog.ShowSkillTutorial(eMode);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
	}

	private IEnumerator ShowLinkingDialogAfter(string strQuestId, bool bPre)
	{
		yield return null;

		PopupCameraManager.Push(this, GetType().ToString());

		LoadNpcDialog();

		m_npcDialog.Init(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		m_npcDialog.ShowLinkingDialog(strQuestId, bPre);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private IEnumerator ShowCustomDialogAfter(System.Collections.Generic.Queue<CustomNpcDialogInfo> queueCustomInfo, float fDelay)
	{
		// A zero or negative delay skips the wait, so the push happens in the same frame as the
		// call.
		if (fDelay > 0.0f )
		{
			yield return new WaitForSeconds(fDelay);
		}

		NpcDialogUISytle style = queueCustomInfo.Peek().m_style;
		if(style.eInputType != DialogInputType.DELAYED_UNTIL_DIALOG_END)
		{
			PopupCameraManager.Push(this, GetType().ToString());
		}
		else
		{
			int stackSize = PopupCameraManager.StackSize;
			// With no push, the camera depth is set just above the stack, for example a stack size
			// of 3 gives depth 24.
			GetComponent<Camera>().depth = stackSize + 21;
		}

		// One frame passes after the push or depth change, before the dialog is loaded and shown.
		yield return null;
		
		LoadNpcDialog();
		
		m_npcDialog.Init(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		m_npcDialog.ShowCustomDialog( queueCustomInfo );

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	private IEnumerator ShowCustomDialogAfter(string strBaseTag, NpcDialogUISytle style)
	{
		// This variant always waits a frame first, then pushes or sets the depth.
		yield return null;
		
		if(style.eInputType != DialogInputType.DELAYED_UNTIL_DIALOG_END)
		{
			PopupCameraManager.Push(this, GetType().ToString());
		}
		else
		{
			int stackSize = PopupCameraManager.StackSize;
			GetComponent<Camera>().depth = stackSize + 21;
		}
		
		LoadNpcDialog();
		
		m_npcDialog.Init(GetComponent<Camera>());
		m_npcDialog.m_delHide = () => { Hide(); };
		m_npcDialog.ShowCustomDialog(strBaseTag, style);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	private IEnumerator HideAfter()
	{
		// Called before the frame wait and null-checked, because no default delegate is assigned.
		if(m_delegateClose != null) { m_delegateClose(); }
		
		yield return null;	//	팝업을 띄운 후 바로 다시 끌 경우 닫기 애니메이션이 재생되지 않는 문제를 방지하기 위해
		Destroy(gameObject, 0.5f);	//	닫기 애니메이션 대기를 위해 Delay를 넣었음...
	}
		
	private void OnHide()
	{
		if(D.L) Debug.Log("OnHide");
		Hide();
	}
	
	
	// 오리지널 resource prefab을 이용하여 새로운 팝업 생성 
	public static PopupNpcDialogCamera Instantiate()
	{
		//원본 리소스 읽기 
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupNpcDialogCamera");
		if(null == obj){
			if(D.L) Debug.LogError("Resources.Load(PopupNpcDialogCamera) fail");
			return null;
		}
		
		//인스턴스 생성 
		GameObject inst = Instantiate(obj) as GameObject;
		PopupNpcDialogCamera data = inst.GetComponent<PopupNpcDialogCamera>();
		if(null == data){
			if(D.L) Debug.LogError("Resources.Load(PopupNpcDialogCamera) -> GetComponent<PopupNpcDialogCamera>() fail");
			Destroy(inst);
			return null;
		}
		return data;
	}
}
