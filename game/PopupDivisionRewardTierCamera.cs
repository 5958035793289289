/*
 * Shows a popup listing the division rewards for every tier. Awake prepares the 0.2 s backdrop
 * fade, the title, the button text and the scrolling description. Show goes straight to ShowAfter
 * without PopupPriorityManager. ShowAfter pushes the popup onto PopupCameraManager at once, then
 * after 0.1 s binds the render camera, fades in the backdrop and brings in the panel. A frame
 * later it fills the scroll list from UserInfo.Division. Hide pops the camera, dismisses the
 * panel, notifies m_delegateClose and destroys the object a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupDivisionRewardTierCamera : MonoBehaviour, IPopupCamera
{
	public SpriteRoot				m_imgBlack = null;	
	public UIPanel					m_panel = null;
	public SpriteText				m_textTitle = null;
	public UIScrollText				m_scrollText;
	public UIScrollList				m_scrollList = null;
		
	public SpriteText 				m_textButtonOK;

	public delegate void DelegateClose();
	public DelegateClose m_delegateClose = () => {};

	Camera	m_Camera = null;
	TimeAnimation 					m_aniBlack = TimeAnimation.Empty;

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1,1,1, v*0.5f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
			m_imgBlack.gameObject.SetActive(false);
	}
	public Camera GetCamera()
	{
		if(m_Camera == null)
			m_Camera = GetComponent<Camera>();
		return m_Camera;
	}
	public void OnEscape() 
	{
		if(D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnClose();
	}
	void Awake()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		
		// 타이틀 : 티어 별 보상
		m_textTitle.LocalizedText = "#DivisionReward_TierDetail_Title";
		m_textButtonOK.LocalizedText = "#ButtonOK";

		// The description is set only if the scroll text's Init returns true.
		bool scrollInited = m_scrollText.Init();
		if (scrollInited)
		{
			// 설명 : 1부문 서버의 티어별 ... 드립니다.
			m_scrollText.SetText("#DivisionReward_TierDetail_Desc");
		}
	}
	void Update()
	{
		m_aniBlack.Update();
	}
	void OnClose()
	{ 
		Hide();
	}
	//------------------------------------------------- 외부 참조
	public void Show()
	{	
		StartCoroutine(ShowAfter(0.1f));
	}
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}
	//------------------------------------------------- Coroutine
	IEnumerator ShowAfter(float fDelay = 0.5f)
	{
		// Pushed before the delay, so the camera stack already holds this popup while it is still
		// waiting to appear.
		PopupCameraManager.Push(this, GetType().ToString());
		yield return new WaitForSeconds(fDelay);
	
		UnityUtil.SetRenderCamera(this);
		
		m_aniBlack.Show(true);
		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		yield return null;

		// Rows are built one frame after BringIn starts.
		LoadRewardItems();
		yield return new WaitForSeconds(0.3f);
	}
	IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		yield return null;
		
		PopupCameraManager.Pop(this);
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		
		if(m_delegateClose != null) m_delegateClose();
		
		yield return null;
		Destroy(gameObject);
	}
	void LoadRewardItems()
	{
		// If the tier item prefab is missing, the method logs and returns before clearing, so the
		// list keeps whatever rows it already had.
		GameObject goTierItem = Resources.Load("UI/PopupPanel/DivisionRewardTierItem") as GameObject;
		if(goTierItem == null)
		{
			if( D.L ) { Debug.LogError("DivisionRewardTierItem load fail."); }
			return ;
		}

		Dictionary<int, List<FishingItem>> dicTierReward = UserInfo.Division.GetTierRewardListAll();

		m_scrollList.ClearList(true);

		// Creates one DivisionRewardTierItem per tier key, in the dictionary's enumeration order,
		// and gives each its tier number and reward list.
		foreach (KeyValuePair<int, List<FishingItem>> kvp in dicTierReward)
		{
			IUIListObject listitem = m_scrollList.CreateItem(goTierItem);
			DivisionRewardTierItem item = listitem.gameObject.GetComponent<DivisionRewardTierItem>();
			item.Init(kvp.Key, kvp.Value);
		}

		// Called once, after all rows are created.
		m_scrollList.UpdateCamera();
	}
	//------------------------------------------------- InstanceFunc
	public static PopupDivisionRewardTierCamera Instantiate()
	{
	    // Returns null if the prefab is missing or lacks this component, logging when D.L is set,
	    // and destroys the clone in the second case.
	    Object createObject = Resources.Load("UI/PopupPanel/PopupDivisionRewardTierCamera");
	    if( null == createObject ) 
	    {
	    	if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionRewardTierCamera) fail"); }
	        return null;
	    }
	    
	    GameObject kGameObject = Instantiate( createObject ) as GameObject;
	    PopupDivisionRewardTierCamera kPopupScript = kGameObject.GetComponent<PopupDivisionRewardTierCamera>();
	    if( null == kPopupScript )
	    {
	       if( D.L ) { UnityEngine.Debug.LogError("Resources.Load(PopupDivisionRewardTierCamera) -> GetComponent<PopupDivisionRewardTierCamera>() fail"); }
	       Destroy(kGameObject);
	       return null;
	    }
	    
	    return kPopupScript;
	}
	
}
