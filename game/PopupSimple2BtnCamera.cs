/*
 * A camera-based popup with a title, a description and two buttons. InstantiateAndShow loads the
 * prefab, configures it and shows it, and returns null if the prefab or its component is missing.
 * Show waits a frame, registers the popup with PopupCameraManager, fades a black backdrop in and
 * brings the panel in. Hide fades it out, unregisters it, calls the close delegate and destroys
 * the object. Each button press reports which button it was through m_delegateCommand, and hides
 * the popup only when auto-hide is on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupSimple2BtnCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
    public SpriteText m_textTitle;
    public SpriteText m_textDesc;
	public SpriteText m_textBtnLeft;
	public SpriteText m_textBtnRight;
	public UIButton m_btnClose;

	/// <summary>
	/// Static, so the last InstantiateAndShow call sets the backdrop alpha and auto-hide for every
	/// instance.
	/// </summary>
	private static float m_fWindowAlpha = 0.2f;	
	private static bool m_bAutoHide = false;

    public DelegateClose m_delegateClose = () => {};
    public DelegateCommand m_delegateCommand = (bool bBtnLeft, bool bBtnRight) => {};
	public delegate void DelegateClose();
	public delegate void DelegateCommand(bool bBtnLeft, bool bBtnRight);

	public Camera GetCamera()
	{
		return this.GetComponent<Camera>();
	}

	// popup 중첩일때 뒤로 가기 버튼 처리
	public void OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape" );
		OnClose();
	}

	private void Awake()
	{
	}
	
	
	// Use this for initialization
	private void Start()
	{
		UnityUtil.CheckRenderCamera( this, GetComponent<Camera>() );
		UnityUtil.SetButtonScript(this);
	}

	public void Init(bool bShowCloseBtn)
	{
		// The close button is first made clickable, then moved to the hidden layer when it should
		// not show.
		UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Show_Input);
		if(!bShowCloseBtn)
			UnityUtil.SetLayerRecursively(m_btnClose, UnityLayer.Hide);
	}
    
	private void SetTexts(string str_title, string str_content, string str_left ,string str_right)
	{
		m_textTitle.LocalizedText = str_title;
        m_textDesc.LocalizedText = str_content;
		m_textBtnLeft.LocalizedText = str_left;
		m_textBtnRight.LocalizedText = str_right;
	}

	public void Show()
	{
        StartCoroutine(ShowAfter());
	}

    private IEnumerator ShowAfter()
    {
        // Waits one frame before registering and animating.
        yield return null;
        PopupCameraManager.Push(this, this.GetType().ToString());

		StartCoroutine(AniBlack(m_fWindowAlpha, TimeAnimation.Ani.BeginShow));

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

	public void Hide()
	{
		StartCoroutine (HideAfter ());
	}
	
	private IEnumerator HideAfter()
	{
		StartCoroutine(AniBlack( m_fWindowAlpha, TimeAnimation.Ani.EndHide));

		PopupCameraManager.Pop(this);
		yield return null;
        // Runs on every hide, including one after a button press with auto-hide, and on escape.
        m_delegateClose();
		m_panel.Dismiss();
		DestroyImmediate( this.gameObject );
	}

	private void OnBtnLeft()
	{
		if( D.L ) Debug.Log( "OnBtnLeft()" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_delegateCommand(true, false);

		if( m_bAutoHide )
			Hide();
	}

	private void OnBtnRight()
	{
		if( D.L ) Debug.Log( "OnBtnRight()" );
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_delegateCommand(false, true);

		if( m_bAutoHide )
			Hide();
	}

	private void OnClose()
	{                
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

    public static PopupSimple2BtnCamera InstantiateAndShow(DelegateCommand delFunc, bool bShowCloseBtn ,string str_title, string str_content, string str_left ,string str_right,
	                                                       float windowAlpha = 0.2f, bool autoHide = false)
    {
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupSimple2BtnCamera");
		
		if (null == prefab)
		{
				if( D.L ) Debug.LogError("Resources.Load(PopupSimple2BtnCamera) fail");
				return null;
		}
		
        GameObject go = Instantiate(prefab) as GameObject;
        PopupSimple2BtnCamera script = go.GetComponent<PopupSimple2BtnCamera>();
		
		if (null == script)
		{
			if( D.L ) Debug.LogError("Resources.Load(PopupSimple2BtnCamera) -> GetComponent<PopupSimple2BtnCamera>() fail");
		
			Destroy(go);
			return null;
		}

		// 외부에서 설정할 속성
        m_fWindowAlpha = windowAlpha;
		m_bAutoHide = autoHide;
		
		script.Init(bShowCloseBtn);
		script.m_delegateCommand = delFunc;
		script.SetTexts( str_title, str_content, str_left, str_right );

		script.Show();

		return script;
	}

	/// <summary>
	/// BeginShow raises alpha by twice the frame time until it reaches v. With v 0.2 at 60 fps this
	/// takes about six frames and may end slightly above v. EndHide lowers alpha from v at normal
	/// speed, then deactivates the backdrop. EndShow sets v at once.
	/// </summary>
	private IEnumerator AniBlack(float v, TimeAnimation.Ani ani)
	{
		float timeDelta = 0.0f;
		if(ani == TimeAnimation.Ani.BeginShow) {
			m_imgBlack.gameObject.SetActive(true);
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

			while(timeDelta < v) {
				timeDelta += Time.deltaTime * 2;
				m_imgBlack.Color = new Color(1, 1, 1, timeDelta);
				yield return null;
			}
			yield return null;
		}
		else if(ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(true);

			while((v - timeDelta) > 0f) {
				timeDelta += Time.deltaTime * 1;
				m_imgBlack.Color = new Color(1, 1, 1, v - timeDelta);
				yield return null;
			}
			m_imgBlack.gameObject.SetActive(false);
			yield return null;
		}
		else if(ani == TimeAnimation.Ani.EndShow) {
			m_imgBlack.gameObject.SetActive(true);
			m_imgBlack.Color = new Color(1, 1, 1, v);
			yield return null;
		}
		yield return null;
	}
}
