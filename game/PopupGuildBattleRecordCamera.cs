/*
 * Shows a popup of guild battle records, with one tab per battle map derived from a world map id,
 * and lets the player enter the selected map. Instantiate loads the prefab and Init does the
 * setup: it fills the description text, creates the record panel once, builds the map id list and
 * tabs, and loads tab 0 straight away. Show only activates the object and stores a one-shot
 * callback. The first tab load that succeeds uses that callback to push the popup on the camera
 * stack and run the show sequence; a failed load destroys the popup instead. Each later tab change
 * waits 0.2s and then asks the record panel for data. A successful load updates the tab, stores
 * the shown map id and toggles between the OK and gray buttons by ticket.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildBattleRecordCamera : MonoBehaviour, IPopupCamera
{
	public UIPanel			m_panel;
	public Transform		m_tmParent;
	public SpriteRoot		m_imgBlack;
	public UIButton			m_btnOK;
	public UIButton			m_btnClose;
	public UIButton			m_btnToolTip;
	public UIScrollText		m_sclText;
	public UITabButtonCtrl	m_tabBtnCtrl;

	/// <summary>
	/// Map ids in tab order, so entry i belongs to tab i; Init replaces this list with the ids
	/// built from the world map id.
	/// </summary>
	private List<string>	m_listMapId = new List<string>();
	private GameObject		m_objPanel = null;
	private GuildBattleRecordPanel	m_recordPanel;
	/// <summary>
	/// Map id whose record is currently shown; set only after a successful panel update, and read
	/// by UpdateButton, OnEnter and OnLimit.
	/// </summary>
	private String			m_strMapIdInUI;
	/// <summary>
	/// Same-size copy of the OK button, shown in its place when the current map has no ticket.
	/// </summary>
	private UIButton		m_btnGray;
	private PopupDelegateClose m_delClose = delegate() {};

	private Camera			m_Camera;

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

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is v * 0.5, so the overlay reaches at most half opacity; it is enlarged to 1.1
		// times full size and activated at BeginShow, and deactivated at EndHide.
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
		// 0.2s fade for the black overlay, put straight into its hidden state.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Start () 
	{
		// Only the target is assigned here; no method name is set for this button in this code.
		m_btnToolTip.scriptWithMethodToInvoke = this;

		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnEnter";
		m_btnOK.LocalizedText = "#PopupGuildBattleBtn";

		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "OnClose";

		// Created once in Start; it carries the same label but invokes OnLimit instead of OnEnter.
		m_btnGray = ButtonGray.CreateButtonSameSize(m_btnOK);
		m_btnGray.scriptWithMethodToInvoke = this;
		m_btnGray.methodToInvoke = "OnLimit";
		m_btnGray.LocalizedText = "#PopupGuildBattleBtn";

	}

	// Update is called once per frame
	void Update () 
	{
		if(m_aniBlack != null)
		{
			m_aniBlack.Update();
		}
	}
	
	/// <summary>
	/// Reuses the panel once it has been instantiated; otherwise instantiates it under m_tmParent
	/// at unit scale and z -0.1, and returns null if instantiation yields no GameObject.
	/// </summary>
	private GuildBattleRecordPanel LoadRecordPanel()
	{	
		if(m_objPanel != null) return m_objPanel.GetComponent<GuildBattleRecordPanel>(); // 已经生成这个对象的话.

		string strPath = null;
		UnityEngine.Object o ;
		Transform t;

		{
			strPath = "UI/PopupPanel/GuildBattleRecordPanel";
			o = Resources.Load(strPath);
			m_objPanel = Instantiate(o) as GameObject;
			if (m_objPanel != null) 
			{
				t		= m_objPanel.transform;
				t.parent = m_tmParent;   // 设定 父Camera.
				t.localScale = Vector3.one;
				TransformUtil.LocalPosition(t, 0, 0, -0.1f);
				
				return m_objPanel.GetComponent<GuildBattleRecordPanel>();
			}
		}

		return null;
	}

	public void Init(string strWorldMapId)
	{
		m_aniBlack.HideJust();

		// Size and text are applied only when the scroll text's Init reports true.
		if(m_sclText.Init())
		{
			m_sclText.SetTextSize(5f);
			m_sclText.SetText("#GuildBattleRecordDesc");
		}

		m_recordPanel = LoadRecordPanel();

		if(m_recordPanel != null)
		{
			m_recordPanel.Init();
		}

		m_listMapId = GuildInfo.Battle.MakeMapIdByWorldMapId(strWorldMapId);

		InitTabBtnCtrl();
	}

	private void InitTabBtnCtrl()
	{
		if(m_tabBtnCtrl == null) 
		{
			if(D.L) Debug.LogError("m_tabBtnCtrl == null");
			return;
		}

		// There are always three labels; missing map ids fall back to the index, so with two ids
		// the third tab reads "2".
		m_tabBtnCtrl.Init(0,
		                  DelegateTabBtnEventAfter, 
		                  new string[]{SafeGetMapName(0),  SafeGetMapName(1), SafeGetMapName(2)}
		                  );
		m_tabBtnCtrl.SetTextColor(Color.white, new Color(0.16f, 0.36f, 0.57f));
		m_tabBtnCtrl.ResizeByLineCount(2);

		// Tab 0 is loaded at once, without the 0.2s delay that clicks go through.
		SetTabObject(0); // 第一个要跳过动画直接显示.

	}

	private String SafeGetMapName(int idx)
	{
		if(idx < m_listMapId.Count)
		{
			return Localization.Get(m_listMapId[idx] + "_Name");
		}

		return idx.ToString();
	}

	private void DelegateTabBtnEventAfter(int idx)
	{
		StartCoroutine(UpdateTabObject(idx));
	}
	
	/// <summary>
	/// Waits 0.2s after a tab click before loading that tab's data.
	/// </summary>
	private IEnumerator UpdateTabObject(int idx)
	{
		yield return new WaitForSeconds(0.2f); 

		SetTabObject(idx);
	}

	private void SetTabObject(int idx)
	{
		if(m_tabBtnCtrl == null) 
		{
			if(D.L) Debug.LogError("DelegateTabBtnEventAfter error! m_tabBtnCtrl == null");
			return;
		}

		// Tabs past the end of the map list, such as fallback-labelled ones, do nothing.
		if(idx >= m_listMapId.Count) return;

		string strMapId = m_listMapId[idx];
		Dictionary<string, GuildBattleData.MapRecord> dic = GuildBattleData.DicWorldMapDetail;

		if(dic.ContainsKey(strMapId))
		{
			GuildBattleData.MapRecord m = dic[strMapId];
			// OK is disabled while the record panel loads and is re-enabled in the callback
			// whether or not the load succeeded.
			m_btnOK.controlIsEnabled = false; 
			UpdatePanel(m, (bool bSuccess) => {

				m_btnOK.controlIsEnabled = true;

				if(bSuccess)
				{
					m_tabBtnCtrl.UpdateUI(idx); // 之前在做完动画 设定的这个.在动画中途就设定ui更新. 现在挪到资料都更新后才做. 結果資料獲取不可以马上更新UI了.

					// The one-shot callback from Show takes precedence, and ShowAfter then plays
					// the panel animation itself; later switches play it here.
					if(m_delSelectTabAfter != null) m_delSelectTabAfter(true);
					else
					{
						m_recordPanel.PlayAnimation();
					}
					m_strMapIdInUI = strMapId;
					UpdateButton();
				}
				else
				{
					// On failure the tab highlight and m_strMapIdInUI keep their previous values.
					PopupCamera objPopup = PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#PleaseUpdateForNewMap", null);
					if(m_delSelectTabAfter != null) m_delSelectTabAfter(false);
				}
			});
		}
		else
		{
			if(D.L) Debug.LogError("NotFound data mapid = " + strMapId);
		}
	}

	private GameObject LoadGameObject(string strPath)
	{
		UnityEngine.Object o = Resources.Load(strPath);
		if(o == null) return null;

		GameObject obj  = Instantiate(o) as GameObject;
		if(obj != null)
		{
			// Result marks are scaled to 0.7 on x and y.
			obj.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
		}
		return obj;
	}

	private void SetResultMark(int i)
	{
		GameObject obj = null;

		string				   strMapId = m_listMapId[i];
		Dictionary<string, GuildBattleData.MapRecord> dic = GuildBattleData.DicWorldMapDetail;
		GuildBattleData.MapRecord m = null;

		if(!dic.ContainsKey(strMapId)) return;
		m = dic[strMapId];

		// Our 3 vs rival 1 gives a win mark, 1 vs 3 a loss, 2 vs 2 a draw, and 0 vs 0 no mark.
		if(m.m_iOurPoint > m.m_iRivalPoint) 
		{
			obj = LoadGameObject("Etc/feb_mark_win");
		}
		else if(m.m_iOurPoint < m.m_iRivalPoint) 
		{
			obj = LoadGameObject("Etc/feb_mark_lose");
		}
		else if(m.m_iOurPoint > 0) // 战斗数 > 0 才有可能是平手.
		{
			obj = LoadGameObject("Etc/feb_mark_draw");
		}

		if(obj != null)
		{
			// The position is local to the tab button, because AddResultMark parents the mark to
			// that button.
			AddResultMark(i, obj, new Vector3(14, 6, -0.5f));
		}
	}

	private void AddResultMark(int idx, GameObject obj, Vector3 pos)
	{
		UITabButton tb = m_tabBtnCtrl.GetTabButton(idx);
		if(tb)
		{
			obj.transform.parent        = tb.transform;
			obj.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Called once from ShowAfter; it adds a mark for each map that has record data.
	/// </summary>
	private void UpdateResultMark()
	{
		for(int i=0; i<m_listMapId.Count; i++)
		{
			SetResultMark(i);
		}
	}

	private void UpdatePanel(GuildBattleData.MapRecord data, Action<bool> delUpdateAfter)
	{
		m_recordPanel.UpdatePanelInfo(data, delUpdateAfter);
	}

	/// <summary>
	/// The camera stack push waits for the first successful tab load rather than happening here; a
	/// null delClose replaces the default no-op, and Hide checks for null.
	/// </summary>
	public void Show(PopupDelegateClose delClose = null)
	{
		m_delClose = delClose;
		gameObject.SetActive(true);

		// The delegate clears itself first, so later tab switches take the ordinary PlayAnimation
		// path.
		m_delSelectTabAfter = delegate(bool bSuccess){ m_delSelectTabAfter = null; if(bSuccess) {
			PopupCameraManager.Push(this, this.GetType().ToString() ); // stack.
			StartCoroutine(ShowAfter());
		} else { Destroy(this.gameObject); } };
	}

	Action<bool> m_delSelectTabAfter = null;

	private IEnumerator ShowAfter()
	{
		// Waits one frame, fades in the overlay and panel, adds result marks after 0.3s, then
		// plays the panel animation after another 0.2s.
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();



		yield return new WaitForSeconds(0.3f);

		UpdateResultMark();

		yield return new WaitForSeconds(0.2f);

		m_recordPanel.PlayAnimation();
	}

	/// <summary>
	/// Pops the stack, runs the close callback, stops UI sound, starts the fade-out and destroys
	/// the popup.
	/// </summary>
	public void Hide()
	{
		PopupCameraManager.Pop(this);

		if(m_delClose != null) m_delClose();
		SoundManager.Instance.StopUISound();
		
		m_aniBlack.Show(false);
		Destroy(this.gameObject);	
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();

		// The close sound plays first, and the popup is hidden 0.2s later.
		StartCoroutine(OnCloseAfter());
	}

	private IEnumerator OnCloseAfter()
	{
		yield return new WaitForSeconds(0.2f);

		Hide();
	}

	private void OnToolTipPress()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);		
		GParticleCamera.ShowToolTip("#GuildBattleRecordToolTip");
	}

	private void UpdateButton()
	{
		// Exactly one of OK and gray is active, chosen by the ticket for the shown map.
		bool bHasTicket = MapInfo.HasTicket(m_strMapIdInUI);

		m_btnOK.gameObject.SetActive(bHasTicket);
		m_btnGray.gameObject.SetActive(!bHasTicket);
	}

	void OnEnter()
	{
		SoundManager.Instance.StopUISound();
		SoundManager.Instance.PlayUISound (UI_SOUND.ButtonGoFishing);
		
		LoadingCamera.BringIn(true);
		LoadingCamera.UpdateProgress(0.0f);
		
		// The map id and world map page are set before the scene change, on top of the loading
		// screen started at progress 0.
		MapInfo.m_strMapID		   = m_strMapIdInUI;
		WorldMapData.nSelMapPage   = UnityScene.GetWorldMapPage(m_strMapIdInUI);
		
		StartCoroutine(OnEnterAfter());
	}
	
	private IEnumerator OnEnterAfter()
	{
		// Waits one frame before switching to the game scene.
		yield return null;
		
		UnityScene.GoGame();
	}

	private void OnLimit()
	{
		if(D.L) Debug.LogError("OnLimit = " + m_strMapIdInUI);

		MapData data = GameData.GetMap(m_strMapIdInUI);
		
		// The button and world map are refreshed when the callback runs, whatever bSuccess is.
		WorldMapUtil.ProcEnterException(data, delegate(bool bSuccess) { 
			
			UpdateButton();	
			WorldMapUtil.RefreshWorldMap(data.m_strID);
		});
		
		return;
	}

	public static PopupGuildBattleRecordCamera Instantiate()
	{		
		UnityEngine.Object o = Resources.Load("UI/PopupPanel/PopupGuildBattleRecordCamera");
		GameObject obj = Instantiate(o) as GameObject;
		PopupGuildBattleRecordCamera script = obj.GetComponent<PopupGuildBattleRecordCamera>();

		// Returns null if the loaded object has no component of this type.
		if(UnityUtil.IsNull("GetComponente<PopupGuildBattleRecordCamera> error", script))
		{
			return null;
		}

		return script;
	}
}
