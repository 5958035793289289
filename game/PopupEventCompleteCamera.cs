/*
 * Shows an event-complete reward popup with an item icon, three description lines, a spinning star
 * glow and a fading black backdrop. The caller uses Instantiate, then Init to load the icon and
 * set the texts, then Show. Show activates the popup, pushes it onto PopupCameraManager and plays
 * the level-up sound, and the fade and panel entrance follow one frame later. The close button or
 * escape calls Hide, which pops the popup at once. One frame later, HideAfter dismisses the panel,
 * starts the fade-out, calls m_delClose and destroys the object after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupEventCompleteCamera : MonoBehaviour, IPopupCamera
{
	// Reference
	public Camera m_cameraPopup;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgBG;
	public ParticleSystem[] m_particle;
	public Transform m_tmIconPos;
	public Transform m_tmStarGlow;
	public UIButton m_buttonClose;
	public SpriteText m_textDesc1;
	public SpriteText m_textDesc2;
	public SpriteText m_textDesc3;
	
	/// <summary>
	/// Defaults to a no-op so HideAfter can call it without a null check. Assigning null would make
	/// that call throw.
	/// </summary>
	public DelegateClose m_delClose = new DelegateClose(delegate { return; });
	
	static DelegateClose s_delClose;
	
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	public delegate void DelegateClose();
	
	void DelegateAniBlack (float v, TimeAnimation.Ani ani) {
		// The alpha peaks at 0.5. BeginShow stretches the image to 1.1 times full size and
		// activates it, and EndHide deactivates it.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if (ani == TimeAnimation.Ani.BeginShow) {
			// 배경 화면의 버튼 클릭 방지
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		
		else if (ani == TimeAnimation.Ani.EndHide) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Awake ()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);
		
		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	// Use this for initialization
	void Start ()
	{
		m_buttonClose.scriptWithMethodToInvoke = this;
		m_buttonClose.LocalizedText = "#ButtonOK";
		
		// Particles are made non-looping and stopped so they don't play on their own once the
		// popup appears.
		foreach(ParticleSystem particle in m_particle)
		{
			particle.loop = false;
			particle.Stop();
		}
		
		// 화면 페이드 인 준비
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack); // TimeAnimation 생성자 초기화
		
		// 화면 페이드 인 - 즉시
		m_aniBlack.HideJust();
	}
	
	// Update is called once per frame
	void Update () {
		// 화면 페이드 인/아웃
		m_aniBlack.Update();
		
		// Unlike PopupEventCamera, the glow spins every frame with no condition.
		m_tmStarGlow.RotateAround(Vector3.forward, Time.deltaTime);
	}
	
	public void Init(string itemId, string strDesc1, string strDesc2, string strDesc3)
	{
		LoadItemIcon(itemId);
		
		m_textDesc1.LocalizedText = strDesc1;
		m_textDesc2.LocalizedText = strDesc2;
		m_textDesc3.LocalizedText = strDesc3;
	}

	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		Hide();
	}
	
	/// <summary>
	/// The close button's alpha tracks v and its scale follows an eased curve of v. The button
	/// stays on the no-input layer until EndShow, so it can't be pressed mid-animation.
	/// </summary>
	void DelegateAniClose (float v, TimeAnimation.Ani ani) {
		m_buttonClose.Color = new Color(1f, 1f, 1f, v);
		float value = UnityUtil.Interpolation((EZAnimation.EASING_TYPE)41, v, 1f, 0f, 1f);
		m_buttonClose.transform.localScale = new Vector3(value, value, 1f);
		
		if (ani == TimeAnimation.Ani.BeginShow) {
			m_buttonClose.gameObject.SetActive(true);
			m_buttonClose.gameObject.layer = UnityLayer.Show_NoInput;
		}
		
		else if (ani == TimeAnimation.Ani.EndShow) {
			m_buttonClose.gameObject.layer = UnityLayer.Show_Input;
		}
		
		else if (ani == TimeAnimation.Ani.EndHide) {
			m_buttonClose.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera ()
	{
		return m_cameraPopup;
	}
	
	public void OnEscape ()
	{
		if (D.L)
			Debug.Log("OnEscape");
		
		Hide();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		PopupCameraManager.Push(this, GetType().ToString());
		StartCoroutine(ShowAfter());
	}
	
	public void LoadItemIcon(string strItemId)
	{
		ItemLoader.CancelLoadIcon(this);
		
		// Cancelling first means only the latest requested icon is loaded. The icon goes onto the
		// no-input layer, 0.1 units in front of m_tmIconPos, at 1.2 times scale.
		ItemLoader.LoadIcon(this, strItemId, delegate(IconLoadResult result) {
			
			GameObject go = result.go;
			
			if (go == null)
			{
				if (D.L)
					Debug.LogError("Load Icon Fail. id=" + strItemId);
				return;
			}
			UnityUtil.SetLayerRecursively(go, UnityLayer.Show_NoInput);
			Transform tmIcon = go.transform;
			tmIcon.parent = m_tmIconPos;
			Vector3 lp = Vector3.zero;
			lp.z = -0.1f;
			tmIcon.localPosition = lp;
			tmIcon.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			UnityUtil.AddSubjectOnParentPanel(go);
			
		}, true); // isForce
	}
	
	public void Hide()
	{
		// 변경: 선물상자 - 돼지저금통 - 정산 : pop을 최대한 빠르게 하여 연출시 자연스럽게 보이도록 했음
		PopupCameraManager.Pop(this);
		
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);
		
		yield return null;
		
		// 화면 페이드 인 - 연출 시작
		m_aniBlack.Show(true);
		
		m_panel.BringIn();
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		
		m_panel.Dismiss();
		
		// 화면 페이드 아웃 - 연출 시작 - 이외의 다른 코드보다 이 코드가 아래에 위치하면 안됨. 연출이 꼬이게 됨.
		m_aniBlack.Show(false);
		
		m_delClose();
		// The one-second delay is longer than the 0.1-second fade, so the fade-out can finish
		// before the object is destroyed.
		Destroy(gameObject, 1f);
	}

	/// <summary>
	/// Returns null if either the prefab or its PopupEventCompleteCamera component is missing. In
	/// the second case the clone is destroyed first.
	/// </summary>
	public static PopupEventCompleteCamera Instantiate()
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupEventCompleteCamera");
		if (null == obj)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupEventCompleteCamera) fail");
			return null;
		}
		GameObject dirlight = GameObject.Instantiate(obj) as GameObject;

		PopupEventCompleteCamera src = dirlight.GetComponent<PopupEventCompleteCamera>();
		if (null == src)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupEventCompleteCamera) -> GetComponent<PopupEventCompleteCamera>() fail");
			Destroy(dirlight);
			return null;
		}
		
		return src;
	}
	
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}
}
