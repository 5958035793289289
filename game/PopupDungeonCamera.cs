/*
 * Shows the dungeon popup: a list of maps and, for the selected map, a list of steps with their
 * target fish and rewards, plus an enter button and a dungeon time text. Init builds the map list
 * and selects an open map, and selecting a map rebuilds the step list through DelegateOnSelectMap.
 * Show plays the opening and scrolls both lists to targets remembered in m_iMapScrollIdx,
 * m_iStepScrollIdx and m_listSclTarget while the lists were built. Update watches
 * DungeonInfo.CurrUIState and refreshes the enter button whenever it changes. Hide closes the
 * popup but keeps the object, while OnEnter destroys it and enters the selected map.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PopupDungeonCamera : MonoBehaviour, IPopupCamera
{
    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public SpriteText m_textTitle;
    public UIButton m_btnEnter;
    public SpriteText m_textTime;
	public SpriteText m_textBtn;
	public SpriteText m_textNotOpen;
    public UIScrollList m_sclTime;
    public UIScrollList m_sclMap;
    public UIScrollList m_sclStep;
	public Transform m_tmItemPool;
	public PearlFlourCountUI m_flourUI;

    /// <summary>
    /// dungeon item reward
    /// </summary>
    public GameObject m_objRewardItem;

	/// <summary>
	/// Gray copy of the enter button, created on first need by SetButtonState and shown in its
	/// place while entry is not allowed.
	/// </summary>
	UIButton m_btnEnterGray;
	
    /// <summary>
    /// list of map
    /// ---------------------------
    /// |    -------------------  |
    /// |    |  map item      |  |
    /// |    |                |  |
    /// |    -------------------  |
    /// ---------------------------
    /// </summary>
    List<PopupDungeonMapItem> m_listMapItem = new List<PopupDungeonMapItem>();

    /// <summary>
    /// Map set by SetStepInfoList; OnEnter enters this map.
    /// </summary>
    string m_strEnterMapId;

    /// <summary>
    /// Index of the last open map in the map list, set by SetMapList and used by Show to scroll.
    /// </summary>
    int m_iMapScrollIdx;
    /// <summary>
    /// Index of the reward row of the player's current step in the step list, or 0 when the play
    /// level is 1 or no step matches.
    /// </summary>
    int m_iStepScrollIdx;

    /// <summary>
    /// Last DungeonInfo.CurrUIState seen; Update compares against it to detect changes.
    /// </summary>
    DungeonUIState m_eUIStateAfterShow;

    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    TimeInfoState m_eTimeInfoState = TimeInfoState.None;
    bool m_bFirstInit;
    /// <summary>
    /// Whether the selected map is open; SetButtonInfo keeps the enter button off while it is
    /// false.
    /// </summary>
    bool m_bSelectedMapOpen;

    // after show and become target memory
    List<int> m_listSclTarget = new List<int>();

    /// <summary>
    /// Tutorial arrow on the enter button, loaded once and hidden when tutorial mode is turned off.
    /// </summary>
    GameObject m_objArrow;
    
    /// <summary>
    /// Text row created in m_sclTime the first time the time text needs scrolling, and reused
    /// afterwards.
    /// </summary>
    SpriteText m_textTimeInScl;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        if (D.L) {
            Debug.Log("OnEscape");
        }

        OnHide();
    }

	void DelegateAniBlack( float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if ( ani == TimeAnimation.Ani.BeginShow ) {
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.3f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if ( ani == TimeAnimation.Ani.EndHide ) {
			m_imgBlack.gameObject.SetActive(false);
		}
	}

    void Awake()
    {
		UnityUtil.SetRenderCamera(this);
        UnityUtil.SetButtonScript(this);
        
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }

    void Start()
    {
        bool bInTime = DungeonInfo.CheckDungeonTime();
        // The state starts at None, so this first call is never skipped by the equality check.
        SetTimeInfoUI(bInTime ? TimeInfoState.Current : TimeInfoState.Next);

        m_flourUI.m_delTouchFlour = delegate() {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
            string str = "#DungeonPearlToolTip";
            GParticleCamera.ShowPositionToolTip(str, m_flourUI.transform, TextAnchor.LowerCenter, true);
        };
    }

    public void SetTutorialUI(bool bTutorial)
    {
        if (!bTutorial) {
            GameObjectUtil.SmartActive(m_objArrow, false);
            return;
        }

        // An existing arrow ends the call, so repeated calls never add a second arrow.
        if (m_objArrow != null) {
            return;
        }

        m_objArrow = UnityUtil.LoadArrow(m_btnEnter.transform, new Vector3(0, 5f, -1f), Quaternion.identity);
    }

    public void Init()
    {
        if (!m_bFirstInit) {
            m_bFirstInit = true;
        }

        m_textTitle.LocalizedText = "#DungeonLocation";
        SetMapList();
    }

    void SetButtonInfo()
    {
        m_btnEnter.LocalizedText = "#PopupGofishingButton";

        m_textNotOpen.Color = Color.gray;
        m_textNotOpen.LocalizedText = "#Dungeon_FailEnter_Step";

        // Entry is allowed only inside dungeon time and with an open map selected.
        if (!DungeonInfo.CheckDungeonTime() || !m_bSelectedMapOpen) {
            SetButtonState(false);
        } else {
            SetButtonState(true);
        }
    }

    // #maplist PopupDungeonMapItem
    void SetMapList()
    {
        UnityEngine.Object go = Resources.Load("UI/PopupPanel/PopupDungeonMapItem");
        // Template instance for map rows, destroyed at the end of SetMapList.
        GameObject item = Instantiate(go) as GameObject;

        int iIndex = 0;
        int iLevel = 1;

        bool bOpen = false;
        IUIListObject iObject = null;
        PopupDungeonMapItem pMapItem = null;
        m_listMapItem.Clear();
        // The "M_0002_05" first-enter record is written as "open" when missing, and that map is
        // also forced open in the loop.
        string first = UserInfo.GetFirstEnter("M_0002_05");
        if(first == null)
        {
            UserInfo.Instance.AppendFirstEnter("M_0002_05", "open");
            UserInfo.Save();
        }
        // Maps without map data or without turn data for their play level are skipped and take no
        // index, so iIndex matches the position in m_listMapItem.
        foreach (string strMap in DungeonServerInfo.DicState.Keys) {
            if (GameData.GetMap(strMap) == null) {
                if (D.L) {
                    Debug.LogError("NotFound MapData. strMapId=" + strMap);
                }
                continue;
            }

            iLevel = DungeonInfo.GetPlayLevel(strMap);
            DungeonTurnData turnData = GameData.GetDungeonTurnData(strMap, iLevel);
            if (turnData == null) {
                if (D.L) {
                    Debug.LogError("NotFound error. strMapId=" + strMap + ", play level=" + iLevel);
                }
                continue;
            }
            int iConsumeEnergy = turnData.m_iConsumeEnergy;

            iObject = m_sclMap.CreateItem(item);
            pMapItem = iObject.gameObject.GetComponent<PopupDungeonMapItem>();

            string selectmap = UserInfo.GetFirstEnter(strMap);

            // A map is open if the server marks it open or its first-enter record equals "open".
            if (DungeonServerInfo.DicState[strMap].m_bOpen || (selectmap != null && selectmap.CompareTo("open") == 0))
            {
                bOpen = true;
            }
            else
            {
                bOpen = false;
            }

            if(strMap.CompareTo("M_0002_05") == 0)
            {
                bOpen = true;
            }
            
            pMapItem.Init(iIndex, strMap, iConsumeEnergy, bOpen);

            if (bOpen) {
                // Later open maps overwrite this, so it ends on the last open one; open maps at 0
                // and 2 give 2.
                m_iMapScrollIdx = iIndex;
            }

            // memory delegate
            pMapItem.m_delOnSelect = DelegateOnSelectMap;

            // save for release event
            m_listMapItem.Add(pMapItem);

            // next loop
            iIndex++;

        } // foreach()

        // iLevel holds the play level of the last map the loop processed.
        if (iLevel > 1) {
            // The target is a fraction of the list length: index 2 of 5 maps scrolls to 0.4.
            m_sclMap.ScrollListTo(m_iMapScrollIdx /(float)m_sclMap.Count);
        }

        // Guards against indexing past the list, e.g. when no map was added.
        if (m_iMapScrollIdx < m_listMapItem.Count) {
            m_listMapItem[m_iMapScrollIdx].OnSelectExceptSound();
        }

        Destroy(item);

    }

    void DelegateOnSelectMap(int idx, string strMapId, bool bOpen)
    {
        // Every row except the chosen one is reset, so only one map looks selected.
        for (int i = 0; i < m_listMapItem.Count; i++) {
            if (i == idx) continue;
            m_listMapItem[i].ResetBtnType();
        }

        m_bSelectedMapOpen = bOpen;
        if (bOpen) {
            SetOpenMapUI();

            SetStepInfoList(strMapId);
            UpdateScrollListToTarget();
        }
        else {
            SetCloseMapUI();
        }
    }

    GameObject InstantiateObj(string path)
    {
        GameObject go = null;

        UnityEngine.Object obj = Resources.Load(path);
        go = Instantiate(obj) as GameObject;

        return go;
    }

    // #stepitem #infoitem

    void SetStepInfoList(string strMapId)
    {

        // Without turn info for the map, the step list and m_strEnterMapId stay as they were.
        if (!DungeonInfo.DicTurnInfo.ContainsKey(strMapId)) {
            if (D.L) {
                Debug.LogWarning("NotFound data. strMapId:" + strMapId);
            }

            return;
        }

        m_strEnterMapId = strMapId;
        GameObject prefabStepItem = InstantiateObj("UI/PopupPanel/PopupDungeonStepItem");

        List<DungeonTurnInfo> turnInfos = DungeonInfo.DicTurnInfo[strMapId];

        DungeonTurnInfo stepInfo;
        IUIListObject stepObject;
        PopupDungeonStepItem stepItem;
        PopupDungeonInfoItem infoItem;

        List<string> listFish;
        List<bool> listGotState;

        GameObject prefabInfoItem;

        // The step list and reward targets are cleared first, so rows of a previously selected map
        // never remain.
        m_sclStep.ClearList(true);
        m_listSclTarget.Clear();

        int iPlayerLevel = DungeonInfo.GetPlayLevel(strMapId);
        m_iStepScrollIdx = 0;

        // Each step adds one step row, one row per target fish, then one reward row.
        for (int i = 0; i < turnInfos.Count; i++) {

            stepInfo = turnInfos[i];
            if (stepInfo == null) continue;

            // step ui
            stepObject = m_sclStep.CreateItem(prefabStepItem);
            stepItem = stepObject.gameObject.GetComponent<PopupDungeonStepItem>();
            stepItem.Init(stepInfo.m_iLevel);

            listFish = stepInfo.m_listTargetFish;
            listGotState = stepInfo.m_listGotState;

            if (iPlayerLevel > 1 && stepInfo.m_iLevel == iPlayerLevel) {
                // Count already includes the new step row, so adding the fish count gives this
                // step's reward row: with 5 rows before and 3 fish, the step is 5, the fish 6 to
                // 8, and the reward 9 = 6 + 3.
                m_iStepScrollIdx = m_sclStep.Count + listFish.Count;
            }

            // fish info ui
            string strFish = null;
            bool bCleared = true;

            for (int j = 0; j < listFish.Count; j++) {

                DungeonInfoItemType eType = DungeonInfoItemType.Enable;
                prefabInfoItem = InstantiateObj("UI/PopupPanel/PopupDungeonInfoItem");
                strFish = listFish[j];
                bool bGot = listGotState[j];
                if (bGot) {
                    eType = DungeonInfoItemType.Complete;
                }
                else {
                    bCleared = false;
                    // Uncaught fish in a step above the play level are locked; uncaught fish at or
                    // below it are enabled.
                    if (stepInfo.m_iLevel > iPlayerLevel) {
                        eType = DungeonInfoItemType.Lock;
                    }
                    else {
                        eType = DungeonInfoItemType.Enable;
                    }
                }
                
                // The grade is set on the template instance before it is passed to CreateItem;
                // Init then runs on the row the list returns.
                infoItem = prefabInfoItem.GetComponent<PopupDungeonInfoItem>();
                infoItem.CreateFishGrade(strFish, eType);

                stepObject = m_sclStep.CreateItem(prefabInfoItem);
                infoItem = stepObject.gameObject.GetComponent<PopupDungeonInfoItem>();
                infoItem.Init(strFish, eType);

                // Each fish uses its own template instance, destroyed once its row exists.
                Destroy(prefabInfoItem);
            }

            // reward item
            SetRewardItem(stepInfo, strMapId, iPlayerLevel, bCleared);
        }

        // The reward template is only hidden, not destroyed, because the next rebuild uses it
        // again.
        if (m_objRewardItem != null) {
            m_objRewardItem.SetActive(false);
        }

        if (prefabStepItem != null) {
            Destroy(prefabStepItem);
        }
    }

    void UpdateScrollListToTarget()
    {
        // Reward rows recorded by SetRewardItem take priority over the current step's row.
        int iTargetIdx = m_iStepScrollIdx; // by step
        if (m_listSclTarget.Count > 0) {
            iTargetIdx = m_listSclTarget[0]; // by information has reward
        }

        // Targets 0 and 1 cause no scroll; target 9 of 20 rows scrolls to 0.45.
        if (iTargetIdx > 1) {
            m_sclStep.ScrollListTo(iTargetIdx / (float)m_sclStep.Count);
        }
    }

    void SetRewardItem(DungeonTurnInfo data, string strMap, int iPlayLevel, bool bStepComplete)
    {
        JSONObject jsonReward = DungeonServerInfo.DicJsonReward[strMap];
        
        IUIListObject stepObject = m_sclStep.CreateItem(m_objRewardItem);
        PopupDungeonRewardItem item = stepObject.gameObject.GetComponent<PopupDungeonRewardItem>();
        // True when the step's level is above the play level.
        bool bOpen = (data.m_iLevel > iPlayLevel);
        item.Init(data.GetData(), jsonReward, bStepComplete, bOpen);

        // save info
        if (item.IsExistReward()) {
            // The reward row is the last one created, so Count - 1 is its index.
            m_listSclTarget.Add(m_sclStep.Count - 1);
        }

        // in popup
        item.SetRewardComplete(delegate(int iDiffFlour) {
            m_flourUI.PlayDiffFlour(iDiffFlour, delegate() {
                PopupCamera popup = PopupCamera.InstantiateSimpleTitle(
                    "#PopupTitle_Notice",
                    "#DungeonRewardComplete",
                    null);
                popup.m_delegateHide = delegate(PopupCamera p) { };
            });
        });
    }

    // Update is called once per frame
    void Update()
    {
        m_aniBlack.Update();
        
        // Button state is refreshed only on a change of DungeonInfo.CurrUIState, not every frame.
        if (IsChangeState()) {
            m_eUIStateAfterShow = DungeonInfo.CurrUIState;
            SetButtonInfo();
        }
    }

    bool IsChangeState()
    {
        if (m_eUIStateAfterShow != DungeonInfo.CurrUIState) {
            return true;
        }

        return false;
    }

    void SetTimeInfoUI(TimeInfoState eState)
    {
        // Repeating the current state does nothing.
        if (m_eTimeInfoState == eState) {
            return;
        }

        m_eTimeInfoState = eState;
        bool bCurrentTimeInfo = (m_eTimeInfoState == TimeInfoState.Current);

        TimeSpan diffTime = TimeSpan.Zero;
        string strTimeInfo = string.Empty;

        string strSentence = DungeonInfo.GetUITimeInfo(bCurrentTimeInfo);

        // #scroll_list
        m_textTime.LocalizedText = strSentence;
        // More than three displayed lines moves the text into the scroll list.
        bool bChangeScroll = (m_textTime.GetDisplayLineCount() > 3) ? true : false;
        m_sclTime.gameObject.SetActive(bChangeScroll);

        if (bChangeScroll) {
            if (m_textTimeInScl == null) {
                // The scroll row is built once from m_textTime and reused on later calls.
                IUIListObject item = m_sclTime.CreateItem(m_textTime.gameObject);
                m_textTimeInScl = item.gameObject.GetComponent<SpriteText>();
            }

            m_textTime.gameObject.SetActive(false);
            m_textTimeInScl.LocalizedText = strSentence;
        }
        else {
            if (m_textTimeInScl != null) {
                m_textTimeInScl.gameObject.SetActive(false);
            }

            m_textTime.gameObject.SetActive(true);
            m_textTime.LocalizedText = strSentence;
        }
    }

    void SetOpenMapUI()
    {
        // For an open map, only the OnTime state enables entry.
        if(DungeonInfo.CurrUIState == DungeonUIState.OnTime) {
            SetButtonState(true);
        } else {
            SetButtonState(false);
        }

        m_sclStep.gameObject.SetActive(true);
        m_textNotOpen.transform.parent.gameObject.SetActive(false);
    }

    void SetCloseMapUI()
    {
        SetButtonState(false);
        m_sclStep.gameObject.SetActive(false);
        m_textNotOpen.transform.parent.gameObject.SetActive(true);
    }

    void SetButtonState(bool bOpen)
    {
        if (bOpen) {
            m_btnEnter.gameObject.SetActive(true);
            if (m_btnEnterGray != null) {
				m_btnEnterGray.gameObject.SetActive(false);
			}
        }
        else {
            m_btnEnter.gameObject.SetActive(false);

            // The gray button's message gives the reason: outside dungeon time, or otherwise the
            // step message.
            if (!DungeonInfo.CheckDungeonTime() )
			{
				if (m_btnEnterGray == null) {
					m_btnEnterGray = ButtonGray.CreateButtonSameSize(m_btnEnter);
				}
				m_btnEnterGray.gameObject.SetActive(true);
                // The gray copy takes the enter button's current text.
                m_btnEnterGray.LocalizedText = m_btnEnter.spriteText.Text;
				ButtonGray.SetMessage(m_btnEnterGray, "#Dungeon_FailEnter_Time");
			}
			else
			{
				if (m_btnEnterGray == null) {
					m_btnEnterGray = ButtonGray.CreateButtonSameSize(m_btnEnter);
				}
				m_btnEnterGray.gameObject.SetActive(true);
                m_btnEnterGray.LocalizedText = m_btnEnter.spriteText.Text;
				ButtonGray.SetMessage(m_btnEnterGray, "#Dungeon_FailEnter_Step"); 
			}
        }
    }
    
    //------------------------------------------------------

    public void Show()
    {
		m_flourUI.Refresh();
        gameObject.SetActive(true);
        StartCoroutine(ShowAfter());
    }
    
    IEnumerator ShowAfter()
    {
        // The push happens inside the coroutine, one frame before the overlay and panel animate.
        PopupCameraManager.Push(this, GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        
        yield return null;
        
        m_aniBlack.Show(true);
        m_panel.BringIn();

        // Restores the map scroll chosen in SetMapList; index 0 needs no scroll.
        if (m_iMapScrollIdx > 0) {
            m_sclMap.ScrollListTo(m_iMapScrollIdx / (float)m_sclMap.Count);
        }

        UpdateScrollListToTarget();

        // Records the current state so Update does not refresh again until it changes.
        m_eUIStateAfterShow = DungeonInfo.CurrUIState;
        SetButtonInfo();
    }
    
    public void Hide()
    {
        // Cancels silhouette loads registered with this popup.
        FishLoader.CancelLoadSilhouette(this);

        StartCoroutine(HideAfter());
    }

    IEnumerator HideAfter()
    {
        m_aniBlack.Show(false);
        m_panel.Dismiss();
		PopupCameraManager.Pop(this);

        // Deactivation waits 0.3 seconds after the dismiss and fade start.
        yield return new WaitForSeconds(0.3f);

        gameObject.SetActive(false);
    }

    public void OnEnter()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);
        if (D.L) {
            Debug.Log("OnEnter");
        }

		// Pops from the camera manager before destroying, then enters the map saved by
		// SetStepInfoList.
		PopupCameraManager.Pop(this);
		Destroy(gameObject);

        DungeonInfo.Enter(m_strEnterMapId);
    }
    
    public void OnHide()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    public void OnHelp()
    {
        if (D.L) {
            Debug.Log("OnHelp");
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        GParticleCamera.ShowToolTip("#DungeonHelp", transform, TextAnchor.MiddleCenter);
    }
    
    //------------------------------------------------------

    public static PopupDungeonCamera Instantiate()
    {
        // Creates a new instance on every call; an instance without this component is destroyed
        // and null is returned.
        UnityEngine.Object go = Resources.Load("UI/PopupPanel/PopupDungeonCamera");
        if (null == go) {
            if (D.L) {
                Debug.LogError("Resources.Load(PopupCamera) fail");
            }
            return null;
        }

        GameObject instance = Instantiate(go) as GameObject;
        PopupDungeonCamera popup = instance.GetComponent<PopupDungeonCamera>();
        if (null == popup) {
            if (D.L) {
                Debug.LogError("Resources.Load(PopupDungeonCamera) -> GetComponent<PopupDungeonCamera>() fail");
            }
            Destroy(instance);
            return null;
        }

        return popup;
    }

    enum TimeInfoState
    {
        /// <summary>
        /// None is -1, distinct from Current and Next, so the first SetTimeInfoUI call always
        /// passes the equality check.
        /// </summary>
        None = -1,
        Current,
        Next,
    }

}
