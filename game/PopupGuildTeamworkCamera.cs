/*
 * Shows a four-tab popup for the teamwork battle: participation benefits, rewards, rules and
 * points. Show places the buttons depending on whether a game scene is running, then ShowAfter
 * pushes the camera, waits one frame and fades in. Tab clicks go from UITabButtonCtrl to
 * OnTapEventAfter and then to ChangeTabObjs, which turns on one tab object and initialises its
 * panel. The yes button's OnGoFish enters the teamwork map when entry is allowed. Closing pops the
 * camera, runs m_delegateClose and destroys the popup.
 */
using System.Collections;

using UnityEngine;

/*
    팀워크 배틀 규칙 탭 팝업
*/
public class PopupGuildTeamworkCamera : MonoBehaviour, IPopupCamera
{
	public Camera			m_cameraPopup = null;
	
	public SpriteBase		m_imgBlack = null;
	
	public UIPanel 			m_panel = null;
	
	public UIButton			m_buttonYes = null;
	public UIButton			m_buttonClose = null;

	// tab 처리
	public UITabButtonCtrl	m_TabCtrl = null;
	
	public Transform[]		m_tmTabBtns = null;
	
	/// <summary>
	/// Needs at least four entries, or ChangeTabObjs does nothing.
	/// </summary>
	public GameObject[]		m_goTabs		= null;
	
	public TeamworkInfoPanel		m_panelTeamworkInfo = null;
	public TeamworkRewardPanel		m_panelTeamworkReward = null;
	public TeamworkRulePanel		m_panelTeamworkRule = null;
	/// <summary>
	/// The rule tab's content lives inside this scroll list and is created only once.
	/// </summary>
	public UIScrollList				m_sclRule = null;

	// 팀워크 포인트 탭
	public TeamworkPointPanel		m_panelTeamworkPoint = null;

	/// <summary>
	/// Index of the tab that opens first. It is kept in step with the tab control's SelectedIndex.
	/// </summary>
	private int m_iCurrentTap = 0;
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	public PopupCashV2Camera.DelegateClose m_delegateClose = delegate(){};

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	/// <summary>
	/// Plays ButtonPress, and HideAfter then also plays ButtonConfirm.
	/// </summary>
	public void OnEscape()
	{
		if(D.L)	D.debug.Log("OnEscape");

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnClose();
	}
	
	#region impl of MonoBehaviour

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start()
	{
		if(m_TabCtrl != null)
		{
			// Title order matches the tab indices 0 to 3 that ChangeTabObjs switches on.
			string[] tabTitles = new string[4] { "#GuildTeamwork_Condition"	// 참여 혜택
				, "#GuildBattle_Reward"
				, "#GuildBattle_Rule"
				, "#GuildTeamwork_Point"	// 포인트
			};
			m_TabCtrl.Init(m_iCurrentTap, OnTapEventAfter, tabTitles);
			m_TabCtrl.ResizeByLineCount(2);
			m_TabCtrl.SetTextColor(new Color(1f, 1f, 1f), new Color(38f / 255f , 94f / 255f, 148f / 255f));
			ChangeTabObjs(m_iCurrentTap);
		}

		m_buttonYes.spriteText.LocalizedText = "#PopupGuildTeamworkBtn";
		m_buttonYes.spriteText.SetCharacterSize(6.5f);
		m_buttonYes.spriteText.ResizeByLineCount(1);

		m_buttonClose.spriteText.LocalizedText = "#ButtonClose";
		m_buttonClose.spriteText.SetCharacterSize(6.5f);
		m_buttonClose.spriteText.ResizeByLineCount(1);
	}

	void Update()
	{
		m_aniBlack.Update();
	}
	#endregion	// #region impl of MonoBehaviour

	/// <summary>
	/// In a game scene the yes button is hidden and close is centred at x 0. Otherwise yes is shown
	/// and close moves to x -30.
	/// </summary>
	private void LayoutButton()
	{
		if(UnityScene.IsInGame == true)
		{
			m_buttonYes.gameObject.SetActive(false);

			Vector3 vClosePos = m_buttonClose.transform.localPosition;
			vClosePos.x = 0f;
			m_buttonClose.transform.localPosition = vClosePos;
		}
		else
		{
			m_buttonYes.gameObject.SetActive(true);
			Vector3 vClosePos = m_buttonClose.transform.localPosition;
			vClosePos.x = -30f;
			m_buttonClose.transform.localPosition = vClosePos;
		}
	}

	private void OnClose()
	{
		Hide();
	}

	
	public void Show()
	{
		LayoutButton();

		// ShowAfter does not use this delay value. It waits exactly one frame.
		StartCoroutine(ShowAfter(0.3f));
	}
	
	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	
	IEnumerator ShowAfter(float delay)
	{
		// The camera is pushed before the frame wait, while the fade-in begins after it.
		PopupCameraManager.Push(this, GetType().ToString());

		yield return null;
		
		// ShowForce
		{
			// Layer 변경.
			UnityUtil.SetRenderCamera(this);
			
			m_aniBlack.Show(true);
			m_panel.BringIn();
			
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		}
	}
	
	IEnumerator HideAfter()
	{
		// Plays before the frame wait, so the sound starts as soon as Hide is called.
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		yield return null;
		
		// HideForce
		{
			PopupCameraManager.Pop(this);
			m_panel.Dismiss();
			m_aniBlack.Show(false);
			
			if (m_delegateClose != null)
			{
				m_delegateClose();
			}
			
			GameObject.Destroy(gameObject);
		}
	}

	#region Tab Control

	/// <summary>
	/// Refreshes the tab visuals, swaps the content, then stores the control's own SelectedIndex.
	/// </summary>
	private void OnTapEventAfter(int idx)
	{
		if (m_TabCtrl != null)
		{
			m_TabCtrl.UpdateUI(idx);
			ChangeTabObjs(idx);
			m_iCurrentTap = m_TabCtrl.SelectedIndex;
		}
	}
	
	private void ChangeTabObjs(int idx)
	{
		int initTabs = 4;
		// 초기 Popup Modal 처리 ->순서가 중요함.
		if (m_goTabs != null && m_goTabs.Length >= initTabs)	// 탭 추가됨에 따라. 조건 변경.
		{
			// Modulo turns on one object and turns off the next three. For idx 2, tab 2 is on and
			// tabs 3, 0 and 1 are off. Entries past the fourth are left untouched.
			m_goTabs[idx % initTabs].SetActive(true);
			m_goTabs[(idx + 1) % initTabs].SetActive(false);
			m_goTabs[(idx + 2) % initTabs].SetActive(false);
			m_goTabs[(idx + 3) % initTabs].SetActive(false);	// 탭 추가됨에 따라.
			
			if (idx == 0)
			{
				m_panelTeamworkInfo.Init();
			}
			else if (idx == 1)
			{
				m_panelTeamworkReward.Init();
			}
			else if (idx == 2)
			{
				InitRuleTab();
			}
			else if (idx == 3)
			{
					m_panelTeamworkPoint.Init();
			}
		}	
	}

	/// <summary>
	/// Fills the list only while it is empty, using the rule panel as the item template.
	/// UpdateCamera runs before measuring. The slider is shown only when the content is taller than
	/// the view, for example a height of 500 against a viewable 300.
	/// </summary>
	private void InitRuleTab()
	{
		if(m_sclRule.Count == 0)
		{	// init ScrollList
			IUIListObject obj = m_sclRule.CreateItem(m_panelTeamworkRule.gameObject);
			TeamworkRulePanel ruleInfo = obj.gameObject.GetComponent<TeamworkRulePanel>();
			
			if(ruleInfo != null)
			{
				ruleInfo.Init();
				
				m_sclRule.UpdateCamera();
				
				bool bScroll = ruleInfo.GetTotalHeight() > m_sclRule.viewableArea.y;
				
				if(m_sclRule.slider != null)
				{
					m_sclRule.slider.gameObject.SetActive(bScroll);
				}
			}
		}
	}

	#endregion // Tab Control

	#region Instance Create
	
	/// <summary>
	/// Spawns a new copy on every call and destroys it if the component is missing.
	/// </summary>
	public static PopupGuildTeamworkCamera Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupGuildTeamworkCamera");
		
		if(null == prefab)
		{
			if(D.L)	D.debug.LogError("Resources.Load(PopupGuildTeamworkCamera) fail");
			return null;
		}
		
		GameObject goPopup = Object.Instantiate(prefab) as GameObject;
		
		PopupGuildTeamworkCamera popup = goPopup.GetComponent<PopupGuildTeamworkCamera>();
		
		if(null == popup)
		{
			if(D.L)	D.debug.LogError("Resources.Load(PopupGuildTeamworkCamera) -> GetComponent<PopupGuildTeamworkCamera>() fail");
			
			Object.Destroy(goPopup);
			return null;
		}
		
		return popup;
	}

	#endregion	// Instance Create

	private void OnGoFish()
	{
		if(D.L) D.debug.Log("OnGoFish");
		// When entry is not allowed, only the fail popup appears.
		if (GuildTeamworkInfo.IsEnterGolden == true)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);
			
			// The map id is set before the check, so it stays changed even when the check below
			// fails and only logs.
			MapInfo.m_strMapID = GuildTeamworkInfo.MAP_ID;

			if(MapInfo.currentMap.m_strID == GuildTeamworkInfo.MAP_ID)
			{
				LoadingCamera.BringIn(true);
				UnityScene.GoGame();
			}
			else
			{
				if(D.L) D.debug.LogError("Map data error. id = " + GuildTeamworkInfo.MAP_ID);
			}
		}
		else
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
			GuildTeamworkInfo.ShowEnterFailPopup();
		}

	}

} // class PopupGuildTeamworkCamera : MonoBehaviour
