/*
 * Builds and refreshes the guild battle panel for UI state 2. The panel holds a scrolling
 * description, a world map list, a visual component comparing the two guilds, both guild names and
 * a countdown timer. Init loads the visual component that OnShowAfter animates, so Init has to run
 * before OnShow. Init and Refresh both go through InitWorldMapInfo, which builds the list once
 * from GuildBattleData.DicWorldMapTotal and afterwards only re-inits existing items. When the
 * countdown ends, the timer hides itself, the time-over text appears and the battle state is
 * forced to 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleRunningPanel : MonoBehaviour, GuildBattlePanelBase
{
    public Transform m_tmComponentParent = null;

    public UIScrollText m_sclText = null;

    public UIScrollList m_sclWorldMap = null;
    public GameObject m_item = null;

    public Transform m_tmTimerPos = null;
    /// <summary>
    /// Created once by InitTimer and kept for the life of the panel.
    /// </summary>
    private TimerUI m_timerUI = null;
    public SpriteText m_textTimeOver = null;

    public CustomTextMesh m_textMyGuild = null;
    public CustomTextMesh m_textRivalGuild = null;

    /// <summary>
    /// Item scripts in the order InitListInfo created them. A non-empty list means the world map
    /// list is already built, so later refreshes update these items instead of creating new ones.
    /// </summary>
    private readonly List<GuildBattleWorldMapItem> m_listScript = new List<GuildBattleWorldMapItem>();

    /// <summary>
    /// Loaded from Resources on the first Init and reused on every later Init.
    /// </summary>
    private GuildBattleVisualComponent m_visualComponent = null;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Init()
    {
        // Any state other than 2 leaves the panel exactly as it was.
        if (GuildInfo.Battle.m_iStateForUI != 2) { return; }

        // Text size and description are applied only when the scroll text's Init reports true.
        if (m_sclText.Init() == true)
        {
            m_sclText.SetTextSize(4.5f);
            m_sclText.SetText("#GuildBattleDesc");
        }

        InitWorldMapInfo();

        if (m_visualComponent == null)
        {
            Object objPrefab = Resources.Load("UI/Common/GuildBattleVisualComponent");
            GameObject objInstance = Instantiate(objPrefab) as GameObject;

            objInstance.transform.parent = m_tmComponentParent;
            TransformUtil.LocalPosition(objInstance.transform, 0f, 0f, -0.1f);
            objInstance.transform.localScale = Vector3.one;
            m_visualComponent = objInstance.GetComponent<GuildBattleVisualComponent>();
        }

        if (m_visualComponent != null)
        {
            m_visualComponent.SetData(GuildBattleInfo.MyGuild, GuildBattleInfo.RivalGuild);

            // The key comes from the battle type, so type 1 gives "#GuildBattleType1". If no such
            // localization key exists, the flow text is set to an empty string rather than the raw
            // key.
            string strKey = string.Format("#GuildBattleType{0}", GuildInfo.Battle.m_iBattleType);
            string strWinStr = string.Empty;
            if (Localization.IsExists(strKey) == true)
            {
                strWinStr = Localization.Get(strKey);
            }
            m_visualComponent.SetFlowText(strWinStr);
        }

        // Clears the time-over text so nothing shows there until the timer delegate fills it.
        m_textTimeOver.LocalizedText = string.Empty;
        InitTimer();
        SetGuildName(m_textMyGuild, GuildBattleInfo.MyGuild.m_strName);
        SetGuildName(m_textRivalGuild, GuildBattleInfo.RivalGuild.m_strName);
    }

    private void InitTimer()
    {
        // A repeated Init returns here with the existing timer, so neither its remaining time nor
        // its delegate is reset.
        if (m_timerUI != null) { return; }

        Object objPrefab = Resources.Load("UI/Common/TimerUI");
        if (UnityUtil.IsNull("Resources.Load fail.", objPrefab) == true) { return; }

        GameObject objTimer = Instantiate(objPrefab) as GameObject;
        if (UnityUtil.IsNull("Instantiate fail.", objTimer) == true) { return; }

        objTimer.transform.parent = m_tmTimerPos;
        objTimer.transform.localPosition = Vector3.zero;
        objTimer.transform.localScale = Vector3.one;

        m_timerUI = objTimer.GetComponent<TimerUI>();
        m_timerUI.SetMode(TimerUI.Mode.Timer, TimerUI.ShowType.Hour);

        // With state 2 this builds "#GuildBattleState2_Time".
        string strTimeKey = string.Format("#GuildBattleState{0}_Time", GuildInfo.Battle.m_iStateForUI);
        SpriteTextProperty sprName = m_timerUI.GetNameProperty();
        sprName.fMaxwidth = 56f;
        sprName.bMultiline = true;
        m_timerUI.SetName(strTimeKey, sprName);
        m_timerUI.m_textTimerName.ResizeByLineCount(1);
        TransformUtil.LocalPositionX(m_timerUI.m_textTimerName.transform, 1.5f);

        // Counts down the remaining time of state 2.
        m_timerUI.SetTime(GuildInfo.Battle.GetStateRemainTime(2), true);
        // Runs when the countdown ends. It deactivates the timer, moves it to the Hide layer,
        // shows the time-over text and forces state 3, then clears itself so it fires only once.
        m_timerUI.SetDelegateTimeOver(() =>
        {
            m_timerUI.gameObject.SetActive(false);
            UnityUtil.SetLayerRecursively(m_timerUI.transform, UnityLayer.Hide);
            m_textTimeOver.LocalizedText = string.Format("#GuildBattleState{0}_TimeOver", 2);

            GuildInfo.Battle.ForceChangeState(3);
            m_timerUI.SetDelegateTimeOver(null);
        });
    }

    public void OnShow()
    {
        StartCoroutine(OnShowAfter());
    }

    /// <summary>
    /// Waits one frame between InitAnimation and PlayAnimation, so playback starts on the frame
    /// after initialisation.
    /// </summary>
    private IEnumerator OnShowAfter()
    {
        m_visualComponent.InitAnimation();
        yield return null;
        m_visualComponent.PlayAnimation(true);
    }

    public void Refresh()
    {
        if (GuildInfo.Battle.m_iStateForUI != 2) { return; }
        InitWorldMapInfo();
    }

    private void SetGuildName(CustomTextMesh textMesh, string strName)
    {
        string strNameText = Localization.Get(strName);
        RichText richText = new RichText(strNameText);
        textMesh.SyncFontSever();
        textMesh.SetDynamicText(richText.GetPlainText(), 30, false);
        textMesh.SetCharacSize(1.98f);
    }

    private void InitWorldMapInfo()
    {
        Dictionary<string, GuildBattleData.WorldMapTotalRecord> list = GuildBattleData.DicWorldMapTotal;
        // The first call builds the list; later calls reuse the item scripts already created.
        if (m_listScript.Count > 0)
        {
            UpdateListInfo(list);
        }
        else
        {
            InitListInfo(list);
        }
    }

    private void UpdateListInfo(Dictionary<string, GuildBattleData.WorldMapTotalRecord> dicData)
    {
        foreach (GuildBattleWorldMapItem script in m_listScript)
        {
            GuildBattleData.WorldMapTotalRecord data = script.GetData();
            // An item without data makes the whole list rebuild. The break is required because
            // InitListInfo refills m_listScript, and continuing a foreach over a modified List
            // throws InvalidOperationException.
            if (data == null)
            {
                m_sclWorldMap.ClearList(true);
                m_listScript.Clear();
                InitListInfo(dicData);
                break;
            }
            // Items whose ID is missing from the new dictionary keep their old data. IDs new to
            // the dictionary get no item on this path.
            if (dicData.ContainsKey(data.m_strWorldMapID) == true)
            {
                script.Init(dicData[data.m_strWorldMapID]);
            }
        }
    }
    private void InitListInfo(Dictionary<string, GuildBattleData.WorldMapTotalRecord> dicData)
    {
        IUIListObject listItem = null;
        List<GuildBattleData.WorldMapTotalRecord> listSort = new List<GuildBattleData.WorldMapTotalRecord>();

        foreach (GuildBattleData.WorldMapTotalRecord data in dicData.Values)
        {
            listSort.Add(data);
        }

        // Items are created in world map ID order using string comparison.
        listSort.Sort((data1, data2) =>
           {
               return data1.m_strWorldMapID.CompareTo(data2.m_strWorldMapID);
           });

        foreach (GuildBattleData.WorldMapTotalRecord data in listSort)
        {
            listItem = m_sclWorldMap.CreateItem(m_item);

            GuildBattleWorldMapItem script = listItem.gameObject.GetComponent<GuildBattleWorldMapItem>();
            script.Init(data);

            m_listScript.Add(script);
        }

        // m_item is the template passed to CreateItem; it is hidden once the copies exist.
        m_item.SetActive(false);
    }

    /// <summary>
    /// Plays the confirm sound and shows the battle tooltip anchored middle right.
    /// </summary>
    private void OnToolTipPress()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
        GParticleCamera.ShowToolTip("#GuildBattleToolTip", null, TextAnchor.MiddleRight);
    }
}
