/*
 * Displays a gold bonus rate over a dimmed background with a single close button. Callers get the
 * popup from the static Instantiate, then call Init with the rate to wire the camera, buttons,
 * overlay animation and localized texts, and then call Show. Closing by button or Escape blocks
 * input briefly and runs HideAfter. HideAfter pops the popup, dismisses the panel, notifies
 * m_delClose and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class PopupGoldBonusCamera : MonoBehaviour, IPopupCamera 
{
	public delegate void DelegateClose();
	
	public Camera			m_camera	= null;
	public UIPanel			m_panel		= null;
	public SpriteRoot		m_imgBlack	= null;
	
	public SpriteText		m_textTitle	= null;
	public SpriteText		m_textRate	= null;
	public SpriteText		m_textDesc	= null;
	
	public UIButton			m_btnClose	= null;
	
	public DelegateClose		m_delClose		= null;
	
	private int m_iRate							= 0;
	
	/// <summary>
	/// Starts as TimeAnimation.Empty, so Update does nothing harmful if it runs before Init builds
	/// the real animation.
	/// </summary>
	private TimeAnimation m_aniBlack	= TimeAnimation.Empty;
	
	public Camera GetCamera()
	{
		return m_camera;
	}
	
	public void OnEscape()
	{
		if(D.L)	Debug.Log("OnEscape");
		OnClose();
	}
	
	void OnClose()
	{	
		SoundManager.Instance.PlayXButtonSound();
		
		// Blocks input for 0.5 seconds while the popup closes.
		PluginManager.LockInputTimer(0.5f);
		
		if(D.L)	Debug.Log("OnClose");
		
		StartCoroutine(HideAfter());
	}
	
	public void Init(int rate)
	{
		UnityUtil.CheckRenderCamera(this, m_camera);		// don't remove this, almost
		UnityUtil.SetButtonScript(this);
		
		UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
		
		m_aniBlack 							= new TimeAnimation(0.2f, 
													(float v, TimeAnimation.Ani ani) =>
													{
														m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
														if(ani == TimeAnimation.Ani.BeginShow)
														{
															UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
															m_imgBlack.gameObject.SetActive(true);
															Vector3 p = m_imgBlack.transform.localPosition;
															// Both x and y are reset to 0, so the overlay is
															// centred each time it starts showing.
															p.x = p.y = 0f;
															m_imgBlack.transform.localPosition = p;
														}
														else if(ani == TimeAnimation.Ani.EndHide)
														{
															m_imgBlack.gameObject.SetActive(false);
														}
													});
		m_aniBlack.HideJust();		
		
		m_iRate				= rate;
		
		// set text
		m_textTitle.LocalizedText		= "#GoldBonusTitle";
		// Both texts format the same m_iRate, so the rate line and the description always show one
		// value.
		m_textRate.LocalizedText		= Localization.Get("#GoldBonus_Rate", m_iRate);
		m_textDesc.LocalizedText		= Localization.Get("#GoldBonus_DivisionDesc", m_iRate);
		
		m_btnClose.LocalizedText		= "#ButtonClose";
		m_btnClose.Transitions 			= UnityUtil.DefaultButtonAnimation();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aniBlack.Update();
	}
	
	public void Show()
	{
		StartCoroutine(ShowAfter());
	}
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		// Registration happens before any wait, in the same frame Show is called.
		PopupCameraManager.Push(this, GetType().ToString());
		
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		// Nothing follows this wait, so it only makes the coroutine end 0.3 seconds later.
		yield return new WaitForSeconds(0.3f);
	}
	IEnumerator HideAfter()
	{
		// When reached through OnClose, this plays after the close sound, so both sounds are
		// heard.
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);		// 버튼 소리
		
		yield return null;
		
		PopupCameraManager.Pop(this);
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		if(m_delClose != null)	m_delClose();
		
		// Destroyed immediately, after m_delClose has run.
		Destroy(this.gameObject);
	}
	
	static public PopupGoldBonusCamera Instantiate()
	{
		Object obj = Resources.Load("UI/PopupPanel/PopupGoldBonusCamera");
		if(null == obj)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGoldBonusCamera) fail");
			
			return null;
		}
		
		GameObject clone			= Instantiate(obj) as GameObject;
		PopupGoldBonusCamera popup	= clone.GetComponent<PopupGoldBonusCamera>();
		if(null == popup)
		{
			if(D.L)	Debug.LogError("Resources.Load(PopupGoldBonusCamera) -> GetComponent<PopupGoldBonusCamera>() fail");
			
			Destroy(clone);
			return null;
		}
		
		return popup;
	}
}
