/*
 * Shows a modal two-choice prompt over a half-transparent black overlay and reports the player's
 * choice through a callback. The static Show loads the prefab from Resources, attaches the
 * caller's handler and starts the show coroutine. One frame later that coroutine localizes the
 * texts, registers the popup with PopupCameraManager and brings the panel in. The two choice
 * buttons only report their event and leave the popup open, so the handler is expected to call
 * Hide. The close button hides first and then reports PostClose.
 */
using UnityEngine;
using System.Collections;

// 이어하기 팝업
public class PopupGTPCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel		m_panel = null;
	public SpriteRoot	m_imgBlack = null;
	
	public SpriteText	m_textQuestion = null;
	public SpriteText 	m_textTitle = null;
	
	public UIButton		m_btnClose = null;
	public UIButton 	m_btnOverwrite = null;
	public UIButton 	m_btnUseOld = null;
	
	public enum ButtonEvent
	{
		Overwrite = 0,
		UseOld,
		PostClose,
	}
	public delegate void DelegateButtonEvent(ButtonEvent evt);
	/// <summary>
	/// These shared no-op defaults let both delegate fields be invoked without null checks when
	/// nothing has been assigned.
	/// </summary>
	private static PopupDelegateClose s_emptyClose = new PopupDelegateClose( () => {} );
	private static DelegateButtonEvent s_emptyButtonEvent = new DelegateButtonEvent( (ButtonEvent a) => { } );
	public PopupDelegateClose m_delegateClose							= s_emptyClose;
	public DelegateButtonEvent m_delegateButtonEvent					= s_emptyButtonEvent;
	
	/// <summary>
	/// Starts as TimeAnimation.Empty and is replaced in Awake, so Update has an instance to drive
	/// from its first call.
	/// </summary>
	private TimeAnimation m_aniBlack	= TimeAnimation.Empty;
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	public void OnEscape()
	{
		if(D.L)	Debug.LogError("OnEscape");
	}
	
	// Use this for initialization
	void Awake ()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());		// don't remove this, almost
		UnityUtil.SetButtonScript(this);
		
		m_btnClose.Transitions 		= UnityUtil.DefaultButtonAnimation();
		m_btnOverwrite.Transitions	= UnityUtil.DefaultButtonAnimation();
		m_btnUseOld.Transitions		= UnityUtil.DefaultButtonAnimation();
		
		m_aniBlack 							= new TimeAnimation(0.2f, 
														(float v, TimeAnimation.Ani ani) =>
														{
															// Overlay alpha is half the animation value, so a
															// fully shown overlay is 0.5 opaque.
															m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
															if(ani == TimeAnimation.Ani.BeginShow)
															{
																UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
																m_imgBlack.gameObject.active = true;
																Vector3 p = m_imgBlack.transform.localPosition;
																p.y = 0f;
																m_imgBlack.transform.localPosition = p;
															}
															else if(ani == TimeAnimation.Ani.EndHide)
															{
																m_imgBlack.gameObject.active = false;
																Vector3 p = m_imgBlack.transform.localPosition;
																// On hide the overlay is also moved up to y = 200,
																// and it is brought back to y = 0 when showing
																// begins.
																p.y = 200f;
																m_imgBlack.transform.localPosition = p;
															}
														});
		m_aniBlack.HideJust();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aniBlack.Update();
	}
	
	void OnOverwrite()
	{
		if(D.L)	Debug.Log("OnOverwrite");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		m_delegateButtonEvent(ButtonEvent.Overwrite);
	}
	void OnUseOld()
	{
		if(D.L)	Debug.Log("OnUseOld");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		m_delegateButtonEvent(ButtonEvent.UseOld);
	}
	void OnClose()
	{
		if(D.L)	Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();
		
		// Hide only starts a coroutine that waits a frame, so PostClose reaches the handler before
		// the popup is popped from PopupCameraManager and dismissed.
		Hide();
		m_delegateButtonEvent(ButtonEvent.PostClose);
	}
	
	
	private void Show()
	{
		StartCoroutine(ShowAfter());
	}
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		// Defers all show work to the frame after the static Show created the popup.
		yield return null;
		
		m_textTitle.LocalizedText		= "#GTP_Title";
		m_textQuestion.LocalizedText	= "#GTP_Question";
		m_btnOverwrite.LocalizedText	= "#GTP_Overwrite";
		m_btnUseOld.LocalizedText		= "#GTP_UseOld";
										
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		PopupCameraManager.Push(this, GetType().ToString());
		
		m_panel.BringIn();
		
		m_aniBlack.Show(true);
	}
	IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);
		// m_delegateClose defaults to the empty delegate, so this call does nothing when no close
		// handler was set.
		m_delegateClose();
		
		// Destruction is delayed by one second so the panel dismissal and overlay fade started
		// above can still play.
		Destroy(this.gameObject, 1f);
	}
	
	
	/// <summary>
	/// Returns without showing anything if the prefab or its component is missing, logging only
	/// when D.L is set. In the second case the clone is destroyed so no stray object remains.
	/// </summary>
	static public void Show(DelegateButtonEvent func)
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupGTPCamera");
		if(null == obj)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGTPCamera) fail");
			
			return;
		}
		
		GameObject clone		= Instantiate(obj) as GameObject;
		PopupGTPCamera popup	= clone.GetComponent<PopupGTPCamera>();
		if(null == popup)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGTPCamera) -> GetComponent<PopupGTPCamera>() fail");
			
			Destroy(clone);
			return;
		}
		
		popup.m_delegateButtonEvent						= func;
		
		popup.Show();
	}
}
