// 백버튼으로 닫을 수 있는 Camera형 팝업입니다.
// 본 템플릿은(PopupBasicTabCameraTempl.prefab) 상단에 Tab 용 버튼들이 존재하는 형식입니다.
using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// A popup with a dimmed backdrop and a two-tab header; Show registers it with PopupCameraManager,
/// and Hide unregisters and destroys it, so an instance is shown only once.
/// </summary>
public class PopupBasicTabCameraTempl : MonoBehaviour, IPopupCamera
{

	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public UIButton m_btnOK;

	public UITabButtonCtrl m_tabBtnCtrl = null; 

	Camera m_Camera = null;
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Looks up the Camera component on the first call and reuses the cached reference afterwards.
	/// </summary>
	public Camera GetCamera()
	{
		if(m_Camera == null) {
			m_Camera = GetComponent<Camera>();
		}
		return m_Camera;
	}
		
	/// <summary>
	/// The back key takes the same path as the OK button, with the same confirm sound and close.
	/// </summary>
	public void OnEscape()
	{
		Debug.Log ("OnEscape");
		OnOK();
	}
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Backdrop alpha is half of v, so v = 1 gives 0.5 and v = 0.4 gives 0.2.
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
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

	void Awake	()
	{
		// Built in Awake so the animation exists before Show, which calls HideJust on it.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start()
	{
		// The button invokes its handler by name, so OnOK must keep exactly this name.
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";

		m_btnOK.LocalizedText = "#ButtonOK";
	}

	void Update()
	{
		if(m_aniBlack != null)
		{
			m_aniBlack.Update();
		}
	}	
	
	private void InitTabBtnCtrl()
	{
		if(m_tabBtnCtrl == null)
		{
			Debug.LogError("m_tabBtnCtrl == null");
			return;
		}
			
		// Tabs start at index 0 and report clicks through DelegateTabBtnEventAfter.
		m_tabBtnCtrl.Init(0, DelegateTabBtnEventAfter, new string[] {
			"Tab1",
			"Tab2",
		});
		
		m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
		m_tabBtnCtrl.ResizeByLineCount(2);
		
		// Applies tab 0's look at once rather than waiting for a click.
		DelegateTabBtnEventAfter(0);
	}
	
	
	private void DelegateTabBtnEventAfter(int idx)
	{
		if (m_tabBtnCtrl == null)
		{
			Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			return;
		}
		
		m_tabBtnCtrl.UpdateUI(idx);
	}	

	/// <summary>
	/// The owner calls this after creating the popup; if m_tabBtnCtrl is unassigned it logs an
	/// error and the tabs stay unset.
	/// </summary>
	public void Init()
	{
		InitTabBtnCtrl();
	}


	
	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		m_aniBlack.HideJust();
		gameObject.SetActive(true);
	    // The fade, sound and BringIn wait one frame after the object is activated.
	    StartCoroutine(ShowAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_aniBlack.Show(true);
	    m_panel.BringIn();
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop(this);

		m_aniBlack.Show(false);
		gameObject.SetActive(false);

		// The object is destroyed here, so the instance must not be shown again after Hide.
		Destroy(gameObject);
	}
	private void OnOK()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}

	/// <summary>
	/// Loads the prefab at this path and returns null, after logging through UnityUtil.IsNull, if
	/// loading, instantiating or finding the component fails.
	/// </summary>
	public static PopupInGameGuildCamera Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupInGameGuildCamera");
		
		if (UnityUtil.IsNull("Load error", prefab)) return null;
		
		GameObject obj = GameObject.Instantiate(prefab) as GameObject;	

		if (UnityUtil.IsNull("Instantiate error", obj)) return null;

		PopupInGameGuildCamera popup = obj.GetComponent<PopupInGameGuildCamera>();
		
		if (UnityUtil.IsNull("GetComponente<PopupInGameGuildCamera> error", popup)) return null;
		
		return popup;
	}
}
