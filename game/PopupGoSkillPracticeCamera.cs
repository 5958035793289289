/*
 * Asks the player yes or no before starting skill practice and hands the answer to a
 * caller-supplied command delegate. The static Instantiate loads the prefab and runs Init, which
 * wires the buttons and replaces the placeholder overlay animation. The caller sets
 * m_delegateCommand, and optionally m_delegateHide, before Show, which fills the texts, registers
 * the popup and brings the panel in a frame later. Yes and No only report through the delegate.
 * Closing happens when Hide is called: it pops the popup at once, then a frame later notifies
 * m_delegateHide and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupGoSkillPracticeCamera : MonoBehaviour,
											IPopupCamera
{
	public delegate void DelegateHide(PopupGoSkillPracticeCamera popup);
	public delegate void DelegateCommand(PopupGoSkillPracticeCamera popup, bool yes);

	public DelegateHide 		m_delegateHide		= null;
	public DelegateCommand		m_delegateCommand	= null;
	public Camera 				m_cameraPopup		= null;
	public UIPanel				m_panel;
	public SpriteText			m_textTitle;
	public SpriteText			m_textYes;
	
	public SpriteText 			m_textDesc;
	public SpriteText			m_textDescShadow;
	
	public UIButton 			m_buttonParent		= null;
	public UIButton 			m_buttonNo			= null;
	public SpriteRoot			m_imgBlack			= null;
	public GameObject			m_imgBlueBtn			= null;
	
	public Transform 			m_tmAquaBG			= null;

	[HideInInspector]
	public bool					m_bDefaultSound 	= false;
	
	/// <summary>
	/// Placeholder with an empty callback, so Update has something to drive before Init installs
	/// the real 0.1-second overlay animation.
	/// </summary>
	private	TimeAnimation				m_aniBlack		= new TimeAnimation(1.0f, delegate(float a, TimeAnimation.Ani b){});
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}
	
	public void OnEscape()
	{
		if(D.L)	Debug.Log("OnEscape");
		// Escape counts as answering No.
		OnNo();
	}
	
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);		// don't remove this, almost
	}
	
	void Init ()
	{
		UnityUtil.SetButtonScript(this);
		
		m_buttonParent.Transitions = UnityUtil.DefaultButtonAnimation();
		
		m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();
		
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
	
	void Update ()
	{
		m_aniBlack.Update();
	}
	
	void OnYes()
	{	
		// m_delegateCommand must be set before the player can press a button. The popup stays open
		// unless the delegate hides it.
		m_delegateCommand(this, true);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}
	
	void OnNo()
	{
		m_delegateCommand(this, false);
				
		SoundManager.Instance.PlayXButtonSound();		
		
		
	}
	
	public void Show()
	{
		if(m_delegateCommand == null && D.L)	Debug.LogError("link is null");
		
		UnityUtil.SetLayerRecursively(m_tmAquaBG, UnityLayer.Show_NoInput);
		
		m_textYes.LocalizedText			= "#PopupGofishingButton";
		m_textTitle.LocalizedText		= "#SkillPractice_Start_Title";

		m_textDesc.LocalizedText = "#SkillPractice_Start_Desc";
		
		// The shadow text gets the same key so it matches the description.
		m_textDescShadow.LocalizedText = "#SkillPractice_Start_Desc";
		
		PopupCameraManager.Push(this, GetType().ToString());
		
		StartCoroutine(ShowAfter());
	}
	public void Hide()
	{	
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		PopupCameraManager.Pop(this);
		// PopupCameraManager.Pop runs immediately, while the hide callback and destruction wait a
		// frame inside HideAfter.
		StartCoroutine(HideAfter());
	}
	IEnumerator ShowAfter()
	{
		yield return null;
		m_aniBlack.Show(true);
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		if(m_delegateHide != null)
			m_delegateHide(this);
		// The object is destroyed at once, with no panel dismissal or overlay fade beforehand.
		Destroy(gameObject);
	}
	
	static public PopupGoSkillPracticeCamera Instantiate()
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupGoSkillPracticeCamera");
		if(null == obj)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGoSkillPracticeCamera) fail");
			
			return null;
		}
		
		GameObject clone		= Instantiate(obj) as GameObject;
		PopupGoSkillPracticeCamera popup	= clone.GetComponent<PopupGoSkillPracticeCamera>();
		if(null == popup)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGoSkillPracticeCamera) -> GetComponent<PopupGoSkillPracticeCamera>() fail");
			
			Destroy(clone);
			return null;
		}
		// Init runs here so the buttons and the overlay animation are ready before the caller sets
		// delegates and calls Show.
		popup.Init();
		
		return popup;
	}
}
