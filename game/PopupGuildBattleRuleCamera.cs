/*
 * Shows a guild battle rules popup with three tabs, each a scroll list that holds a copy of a rule
 * panel. The popup is kept in a static field: Instantiate returns the cached instance, and Hide
 * deactivates the object instead of destroying it. Init fills only the empty lists, so a repeat
 * call does not add items again. It then selects tab 0. Show goes through PopupPriorityManager,
 * and ShowNow reactivates the object, pushes it and fades it in.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBattleRuleCamera : MonoBehaviour , IPopupCamera
{
	public SpriteRoot     m_imgBlack;
	public UIPanel        m_panel;
	public UIButton       m_btnOK;
	public GuildBattleRulePanel1    m_panelAboutBattle;
	public GuildBattleRulePanel2    m_panelHowToPlay;
	public GuildBattleRulePanel3    m_panelAboutLeague;
	public UITabButtonCtrl m_tabBtnCtrl;
	/// <summary>
	/// Scroll lists indexed like the tabs: battle, how to play, league.
	/// </summary>
	public UIScrollList[]  m_arrPanel;

	/// <summary>
	/// The list currently visible, hidden on the next tab switch.
	/// </summary>
	private UIScrollList   m_currPanel;
	/// <summary>
	/// The battle panel copy inside list 0, which is played when tab 0 is selected.
	/// </summary>
	private GuildBattleRulePanel1	m_scriptInScroll;
	public  PopupDelegateClose m_delClose = delegate() {};
	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private Camera			m_Camera;
	/// <summary>
	/// The single cached popup, reused by every Instantiate call.
	/// </summary>
	private static PopupGuildBattleRuleCamera m_popup;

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
		OnClose();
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
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
	
	
	void Start () 
	{
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnClose";
		m_btnOK.LocalizedText = "#ButtonOK";
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_aniBlack != null)
		{
			m_aniBlack.Update();
		}
	}
	
	public void Init()
	{
		m_aniBlack.HideJust();
		
		PreLoad(); 
		
		InitTabBtnCtrl();
	}
	
	private int SafeGetSclCount(int i)
	{
		// A null slot counts as an empty list.
		if(m_arrPanel[i] == null) return 0;
		return m_arrPanel[i].Count;
	}

	private void SetSlider(VerticalUIRoot root, UIScrollList scl)
	{
		float fHeight = root.GetTotalHeight();
		// The slider is shown only when the content is taller than the view, for example a total
		// height of 800 against a viewable height of 600.
		bool  bNeed   = fHeight > scl.viewableArea.y ? true : false;
		scl.slider.gameObject.SetActive( bNeed );
	}
	
	private void PreLoad()
	{
		// Only empty lists are filled, so running Init again on the reused popup does not
		// duplicate items.
		if(SafeGetSclCount(0) == 0)
		{
			m_panelAboutBattle.Init();
			// CreateItem builds the list item from the template; the component read back from item
			// 0 is the list's copy, which is the one Play runs on.
			IUIListObject iObj = m_arrPanel[0].CreateItem(m_panelAboutBattle.gameObject);
			
			if(m_arrPanel[0].GetItem(0) != null)
			{
				GameObject obj = m_arrPanel[0].GetItem(0).gameObject;
				
				m_scriptInScroll = obj.GetComponent<GuildBattleRulePanel1>();
			}

			SetSlider(m_panelAboutBattle, m_arrPanel[0]);
		}
		
		if(SafeGetSclCount(1) == 0)
		{
			m_panelHowToPlay.Init();
			m_arrPanel[1].CreateItem(m_panelHowToPlay.gameObject);	

			SetSlider(m_panelHowToPlay, m_arrPanel[1]);
		}
		
		if(SafeGetSclCount(2) == 0)
		{
			m_panelAboutLeague.Init();
			IUIListObject iObj = m_arrPanel[2].CreateItem(m_panelAboutLeague.gameObject);
			if(m_arrPanel[2].GetItem(0) != null)
			{
				GameObject obj = m_arrPanel[2].GetItem(0).gameObject;
				
				GuildBattleRulePanel3 script = obj.GetComponent<GuildBattleRulePanel3>();
				// League icons are loaded on the copy in the list, not on the template.
				script.LoadLeagueIcon();
			}
			SetSlider(m_panelAboutLeague, m_arrPanel[2]);
		}
		
		// The templates are hidden, and only their copies in the lists are shown.
		m_panelAboutBattle.gameObject.SetActive(false);
		m_panelHowToPlay.gameObject.SetActive(false);
		m_panelAboutLeague.gameObject.SetActive(false);
	}
	
	private void InitTabBtnCtrl()
	{
		if(m_tabBtnCtrl == null) 
		{
			if(D.L) Debug.LogError("m_tabBtnCtrl == null");
			return;
		}
		
		m_tabBtnCtrl.Init(0,
		                  DelegateTabBtnEventAfter, 
		                  new string[]{"#GuildBattleTitle",  "#HowToGuildBattleTitle", "#AboutLeagueTitle"}
		                  );
		m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
		m_tabBtnCtrl.ResizeByLineCount(2);
		
		// Selects tab 0 directly, without a click.
		DelegateTabBtnEventAfter(0);
	}
	
	private void DelegateTabBtnEventAfter(int idx)
	{
		if(m_tabBtnCtrl == null) 
		{
			if(D.L) Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			return;
		}
		
		// Indexes past the panel array are ignored.
		if(idx >= m_arrPanel.Length) return;
		
		// 把上个画面 给关闭.
		if(m_currPanel != null)
		{
			m_currPanel.gameObject.SetActive(false);
		}
		
		// 当前画面 打开.
		m_arrPanel[idx].gameObject.SetActive(true);
		m_currPanel = m_arrPanel[idx];
		
		if(idx==0)
		{
            // Only the battle tab replays its panel on selection.
            m_scriptInScroll.Play();
		}
		
		m_tabBtnCtrl.UpdateUI(idx);
	}

	private GameObject LoadGameObject(string strPath)
	{
		UnityEngine.Object o = Resources.Load(strPath);
		if(o == null) return null;
		
		return Instantiate(o) as GameObject;
	}

	public  void Show()
	{
		PopupPriorityManager.ShowRequest(this);
	}
	
	public void ShowNow()
	{
		// The object is reactivated because Hide deactivates it rather than destroying it.
		gameObject.SetActive( true ); 
		
		PopupCameraManager.Push(this, this.GetType().ToString() ); // stack.
		
		StartCoroutine(ShowAfter());
	}
	
	private IEnumerator ShowAfter()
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

		// The panel is moved to local y 500 before the object is deactivated.
		TransformUtil.LocalPositionY(m_panel.transform, 500);

		gameObject.SetActive( false ); 

		m_delClose();		
	}
	
	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide ();
	}
	
	public static PopupGuildBattleRuleCamera Instantiate()
	{		
		// Returns the cached popup when one exists, so the prefab is pooled only once.
		if(m_popup != null) return m_popup;

		GameObject obj = ObjectPool.Instantiate("UI/PopupPanel/PopupGuildBattleRuleCamera");
		if(UnityUtil.IsNull("ObjectPool.Instantiate(PopupGuildBattleRuleCamera) error", obj))
		{
			return null;
		}
		m_popup = obj.GetComponent<PopupGuildBattleRuleCamera>();
		if(UnityUtil.IsNull("GetComponente<PopupGuildBattleRuleCamera> error", m_popup))
		{
			return null;
		}
		return m_popup;
	}
}
