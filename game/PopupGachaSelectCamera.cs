/*
 * Lets the player pick one of the cash-purchasable gachas from a two-column scroll list and
 * returns the pick through a callback. A single instance is created by the static Instantiate
 * through ObjectPool and kept in a static field. Hide deactivates that instance rather than
 * destroying it, so later calls reuse it. Callers run Init with the current selection, which
 * builds the button grid once and highlights the matching button, and then Show with the callback.
 * Each button click updates m_selectData and the highlight; OK and Escape pass the selection to
 * the callback, while Close hides without reporting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupGachaSelectCamera : MonoBehaviour, IPopupCamera 
{
	public UIPanel			m_panel		= null;
	public UIScrollList 	m_sclWorldMap 	= null;
	public Transform 		m_tmParent 		= null;
	public SpriteText		m_textTitle 	= null;
	public UIScrollText 	m_sclText 		= null;
	public SpriteRoot 		m_imgBlack		= null;
	public UIButton 		m_btnOK			= null;
	public UIButton 		m_btnClose		= null;
	public UIButton 		m_btnToolTip	= null;
	public GachaSelectItem 	m_item			= null;
	
	private GachaData m_selectData			= null;
	private List<GachaSelectBtn> m_listItem = new List<GachaSelectBtn>();
	
	// delegate
	public delegate void DelegateSelect(GachaData data);
	private DelegateSelect m_delSelect;
	
	private Camera		m_Camera			= null;
	
	/// <summary>
	/// Cached instance returned by Instantiate; once it is set, the pooled prefab is not requested
	/// again.
	/// </summary>
	private static PopupGachaSelectCamera m_popup = null;
	
	// animation
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;	
	
	public Camera GetCamera() 
	{
		if(m_Camera == null)
			m_Camera = GetComponent<Camera>();
		
		return m_Camera;
	}

	public void OnEscape()
	{
		if(D.L)	Debug.Log("OnEscape");
		// Escape is treated like OK, so the current selection is reported to the callback.
		OnOK();	
	}
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{		
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	void Awake()
	{
		// animation 초기화
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
 	}
			
	// Use this for initialization
	void Start () 
	{
		// 버튼 스크립트 초기화
		m_btnOK.scriptWithMethodToInvoke		= this;
		m_btnOK.methodToInvoke					= "OnOK";
		m_btnOK.LocalizedText 					= "#ButtonOK";
			
		m_btnClose.scriptWithMethodToInvoke		= this;
		m_btnClose.methodToInvoke				= "OnClose";
				
		m_btnToolTip.scriptWithMethodToInvoke	= this;
		m_btnToolTip.methodToInvoke				= "OnToolTipPress";
		
		// parametir 초기화
		m_textTitle.LocalizedText				= "#GachaSelectTitle";
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(m_aniBlack != null)
			m_aniBlack.Update();
	}
	
	public void Init(GachaData data)
	{
		m_selectData = data;
		
		// desc
		if(m_sclText.Init())
		{
			m_sclText.SetTextSize(4.5f);
			m_sclText.SetText("#GachaSelectDesc");
		}	
		
		// The grid is built only on the first Init; later calls keep the existing buttons and only
		// refresh the highlight.
		if(m_sclWorldMap.Count == 0)
		{
			InitList();
		}
		
		UpdateSelectUI();
	}
	
	private void InitList()
	{
		m_listItem.Clear();
	
		// 캐쉬로 살수있는 가챠만 들고온다.
		List<GachaData> list = GachaInfo.GetCashGachaList();

		// item prev
		int count = (list.Count + 1) / 2;
		// Each row holds a left and a right button, so the row count is rounded up: 5 gachas give
		// 3 rows and 6 buttons, and the sixth button stays inactive.
		for(int i = 0; i < count; ++ i)
		{
			var item = m_sclWorldMap.CreateItem(m_item.gameObject);
			GachaSelectItem gachaItem = item.gameObject.GetComponent<GachaSelectItem>();
			
			GachaSelectBtn leftBtn = gachaItem.GetBtnLeft();
			GachaSelectBtn rightBtn = gachaItem.GetBtnRight();
			if(leftBtn != null)
			{
				leftBtn.gameObject.SetActive(false);
				m_listItem.Add(leftBtn);
			}
			
			if(rightBtn != null)
			{
				rightBtn.gameObject.SetActive(false);
				m_listItem.Add(rightBtn);
			}
		}
		
		for(int i = 0; i < list.Count; ++ i)
		{
			// Stops early if fewer buttons were collected than there are gachas, which happens
			// when a row lacks a left or right button.
			if(i >= m_listItem.Count)
				break;
				
			m_listItem[i].gameObject.SetActive(true);
			// Clicking a button makes its gacha the selection and re-highlights the grid; nothing
			// is reported to the caller until OK.
			m_listItem[i].Init(list[i], delegate(GachaData data){
				m_selectData = data;
				
				UpdateSelectUI();
			});
		}
	}
	
	private void UpdateSelectUI()
	{
		// m_selectData must be set before this runs, which Init does. Only the button whose ID
		// equals the selected gacha's m_strID is highlighted.
		string selectID = m_selectData.m_strID;
		foreach(GachaSelectBtn btn in m_listItem)
		{
			if(selectID.CompareTo(btn.ID) == 0)
				btn.SelectData(true);
			else
				btn.SelectData(false);
		}
	}
	
	public void Show(DelegateSelect delSelect)
	{
		m_delSelect = delSelect;
						
		PopupCameraManager.Push(this, GetType().ToString());
		
		// The overlay is put back to its hidden state here and faded in one frame later by
		// ShowAfter.
		m_aniBlack.HideJust();
		gameObject.SetActive(true);		// 팝업은 allclear에서 보이지 않을수있기에. SetActive 를 해줌.
		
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
		
		// Puts the panel back at a fixed local position before deactivation, so a later Show
		// starts from that placement rather than from wherever the last transition left it.
		TransformUtil.LocalPosition(m_panel.transform, 0f, 400f, 98f);		// 다시 보여줄때 문제가 생기서 셋팅해줌.
		
		gameObject.SetActive(false);
	}
	
	void OnOK()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);				// 버튼 소리
		
		Hide();
		// Hide runs first, so the callback runs with the popup already popped from
		// PopupCameraManager and deactivated.
		m_delSelect(m_selectData);
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		
		Hide();
	}
	
	void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);				// 버튼 소리
		
		GParticleCamera.ShowToolTip("#GachaSelectToolTip", null, TextAnchor.MiddleRight);
	}
	
	public static PopupGachaSelectCamera Instantiate()
	{
		if(m_popup != null)
			return m_popup;
		
		GameObject clone = ObjectPool.Instantiate("UI/PopupPanel/PopupGachaSelectCamera");

		
		m_popup = clone.GetComponent<PopupGachaSelectCamera>();
		
		// If the pooled object lacks this component, null is returned and m_popup stays null, so
		// the next call tries again.
		if(UnityUtil.IsNull("GetComponente<PopupGachaSelectCamera> error", m_popup))
			return null;
		
		return m_popup;
	}
}
