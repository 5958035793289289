/*
 * Shows a guild battle reward popup with three tabs: reserved rewards, league rewards and guild
 * rewards. Show only sends a request to PopupPriorityManager; ShowNow pushes the popup on the
 * camera stack and reveals it after 0.5s. Tab 1 is the default, but tab 0 is chosen when reserved
 * rewards exist. Each tab change shows the matching panel, refreshes it and stores the index. Hide
 * plays a sound, waits a frame, pops the stack, dismisses the panel, runs the close callback and
 * destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupGuildBattleRewardCamera : MonoBehaviour , IPopupCamera
{
	private Camera             m_Camera;
	public  SpriteRoot         m_imgBlack;
	public UIPanel             m_panel;

	public UITabButtonCtrl     m_TabCtrl;
	public GuildBattleReservedRewardPanel m_rewardReservedPanel;
	public GuildBattleRewardWinLosePanel m_rewardWinLosePanel;
	public GuildBattleRewardMemberPanel m_rewardMemberPanel;
	public SpriteText          m_textButtonOK;

	public delegate void DelegateClose();
	public DelegateClose m_delegateClose = delegate (){};
	/// <summary>
	/// Starts at 1, the league tab; ShowAfter switches it to 0 when there are reserved rewards.
	/// </summary>
	private int					m_iCurrentTap = 1;
	
	public UnityEngine.Transform[] m_tmTabBtns;
	/// <summary>
	/// Panel transforms indexed like the tabs: 0 reserved, 1 win/lose, 2 member.
	/// </summary>
	public UnityEngine.Transform[] m_tmPanel;

	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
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

	public Camera GetCamera()
	{
		if (m_Camera == null)
			m_Camera = GetComponent<Camera>();
		return m_Camera;
	}

	// 返回键.
	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		OnClose();
	}

	void Awake()
	{
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
		m_textButtonOK.LocalizedText = "#ButtonOK";
	}

	
	void Start () 
	{
		if(m_TabCtrl != null)
		{
            String[] rTabName = { "#REWARD_GET", "#LEAGUE_REWARD", "#GUILD_REWARD" };
			m_TabCtrl.Init(m_iCurrentTap, OnTapEventAfter, rTabName);	
			m_TabCtrl.ResizeByLineCount(2);
			m_TabCtrl.SetTextColor(new Color(1f, 1f, 1f), new Color(0.14901961f, 0.36862746f, 0.5803922f));
		}
	}

	void Update()
	{
		m_aniBlack.Update();
	}

	private void ChangeTabObjs(int idx)
	{
		if(m_tmPanel != null && m_tmPanel.Length >= 1)
		{
			// The modulo turns on idx and turns off the other two; for idx 2 that is panel 2 on
			// and panels 0 and 1 off.
			m_tmPanel[((idx+0)%3)].gameObject.SetActive( true  );
			m_tmPanel[((idx+1)%3)].gameObject.SetActive( false );
			m_tmPanel[((idx+2)%3)].gameObject.SetActive( false );

			if(idx == 0)
			{
				m_rewardReservedPanel.RefreshUI();
			}
			else if(idx == 1)
			{
				m_rewardWinLosePanel.RefreshUI();
			}
			else
			{
				m_rewardMemberPanel.RefreshUI();
			}
		}
	}
    
	private void OnTapEventAfter(int idx) 
	{
		if(m_TabCtrl != null)
		{
			m_TabCtrl.UpdateUI(idx);
			ChangeTabObjs(idx);
			// Stores the tab control's own selected index, not idx.
			m_iCurrentTap = m_TabCtrl.SelectedIndex;
		}
	}
	
	private void OnClose()
	{
		Hide();
	}

	// IPopupCamera 接口 实作.
	public void Show()
	{
		PopupPriorityManager.ShowRequest(this);
	}

	public void ShowNow()
	{
		PopupCameraManager.Push(this, this.GetType().ToString() ); // 包括自己.
	
		StartCoroutine(ShowAfter(0.5f));
	}

	public void Hide()
	{ 
		StartCoroutine(HideAfter());
	}

    private IEnumerator ShowAfter(float fDelay = 0.5f)
	{
		yield return new WaitForSeconds(fDelay);

		// After the 0.5s delay, sets the render camera, fades in the overlay, brings in the panel
		// and plays the popup sound.
		UnityUtil.SetRenderCamera(this);
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		yield return null;

		// Reserved rewards take priority over the default tab.
		if(GuildInfo.Battle != null && GuildInfo.Battle.GetReservedReward().Count > 0 )
		{
			m_iCurrentTap = 0;
			m_TabCtrl.UpdateUI(m_iCurrentTap);
		}

		ChangeTabObjs(m_iCurrentTap);

		yield return new WaitForSeconds(0.3f);
	}
	
	private IEnumerator HideAfter()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// The confirm sound starts, and the stack pop and destroy follow one frame later.
		yield return null;

		PopupCameraManager.Pop(this);

		m_panel.Dismiss();
		m_aniBlack.Show(false);
	
		if(m_delegateClose != null)
		{
			m_delegateClose();
		}
	
		Destroy(this.gameObject);	
	}

	public static PopupGuildBattleRewardCamera Instantiate()
	{		
		UnityEngine.Object o = Resources.Load("UI/PopupPanel/PopupGuildBattleRewardCamera");
		if(null == o)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupGuildBattleRewardCamera) fail");
			return null;
		}
		GameObject obj = Instantiate(o) as GameObject;
		PopupGuildBattleRewardCamera script = obj.GetComponent<PopupGuildBattleRewardCamera>();
		if(null == script)
		{
			if(D.L) Debug.LogError("Resources.Load(PopupGuildBattleRewardCamera) -> GetComponent<PopupGuildBattleRewardCamera>() fail");
			// The instance is destroyed so no object without the script is left behind.
			Destroy(obj);
			return null;
		}
		return script;
	}
}
