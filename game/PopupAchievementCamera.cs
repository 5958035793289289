/*
 * Runs the achievements popup: a user tab and a guild tab, each with a scroll list of items, a
 * completion bar and up to three recent achievements. The static Instantiate loads the prefab and
 * calls Init at once for layout. Unity runs Start later, which registers the popup with
 * PopupCameraManager, builds the top bar and tab control, and shows the default tab. SetTabObject
 * fills a list only while it is empty, then refreshes the recent and progress panels. The recent
 * list lives in UserInfo.Instance.m_listLastAchievement and is kept in achieve_etc.txt through the
 * save and load helpers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class PopupAchievementCamera : MonoBehaviour, IPopupCamera
{
    public static PopupAchievementCamera Instance;
    public Camera m_cameraPopup;

    public UITabButtonCtrl m_tabCtrl;
    public UIScrollList m_sclListForUser;
    public UIScrollList m_sclListForGuild;
    public Transform m_tmTop;
    public Transform m_tmBottom;
    public SpriteRoot m_imgBG;

    public SpriteRoot[] m_arrSliderBG;
    public UISlider[] m_arrSlider;
    public PackedSprite m_imgProgressBar;
    public SpriteText m_textResentlyAchieveTitle;
    public SpriteText m_textProgressTitle;
    public SpriteText m_textCompletePercentage;
    //UI/AchievementPanel/SpriteText71(복사본) 최근 업적 X
    public SpriteText m_resentlyAchieveNone;

    public SpriteText[] m_arrResentlyAchieve;
    public SpriteText[] m_arrResentlyAchieveDate;

    public UIButton m_btnGameCenter_apple;

    public SpriteRoot m_imgTopClipping;
    public SpriteRoot m_imgBottomClipping;

    /// <summary>
    /// Both ratios run from 0 to 1. Each is computed when its tab's list is first built and reused
    /// on later tab switches, since the list is not rebuilt.
    /// </summary>
    float m_fUserCompleteRatio = 0f;
    float m_fGuildCompleteRatio = 0f;

    public delegate void DelegateHide();
    /// <summary>
    /// Hide invokes this last, after the camera has been destroyed or scheduled for destruction.
    /// </summary>
    public DelegateHide m_delHide;

    TopbarCommonUI m_commonTopbar;

    public Camera GetCamera()
    {
        return m_cameraPopup;
    }

    /// <summary>
    /// Escape takes the same path as the back button.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
            Debug.Log("Scene Escape");

        OnBack();
    }

    /// <summary>
    /// Hide runs first in every case. Only outside a game does this also pick the next scene. The
    /// previous camera name is checked before the last map ID, so returning to options takes
    /// priority over a map.
    /// </summary>
    void OnBack()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        if (D.L)
            Debug.Log("OnBack");

        if (D.L)
            Debug.Log(AchievementInfo.GetOldCameraName());

        Hide();

        if (UnityScene.IsInGame)
        {
            return;
        }

        if (AchievementInfo.GetOldCameraName().Contains("PopupOptionV2Camera"))
        {
            PluginManager.Instance.ShowLoading();
            UnityScene.GoOption();
        }
        else if (GameData.IsMap(MapInfo.m_strLastLeaveMapID))
        {
            LoadingCamera.BringIn(true);

            // The map left last becomes the current map, so GoGame reopens it.
            MapInfo.m_strMapID = MapInfo.m_strLastLeaveMapID;
            UnityScene.GoGame();
        }
        else if ("WorldMapScene" == MapInfo.m_strLastLeaveMapID)
        {
            PluginManager.Instance.ShowLoading();
            UnityScene.GoWorld();
        }
        else
        {
            PluginManager.Instance.ShowLoading();
            UnityScene.GoMain();
        }
    }


    void Start()
    {
        // Hide later pops this same entry.
        PopupCameraManager.Push(this, GetType().ToString());

        // StartCoroutine runs the coroutine up to its first yield at once, so m_commonTopbar
        // exists before SetTabObject calls ChangeWithAnimation on it.
        ShowCommonTopbar(TopbarUIType.Aqua, OnBack);

        if (m_tabCtrl == null)
        {
            if (D.L)
                Debug.LogError("UITabButtonCtrl is null.");

            return;
        }

        // Index 0 is the user tab and 1 the guild tab, matching the two label keys and the
        // branches of SetTabObject.
        m_tabCtrl.Init(AchievementInfo.m_iDefaultTabIdx, DelegateTapButton,
            new string[] { 
                "#Achieve_Default", "#Achieve_Guild"
            }
        );

        m_tabCtrl.SetTextColor(Color.white, new Color(0.6f, 0.6f, 0.6f));

        SetTabObject(AchievementInfo.m_iDefaultTabIdx);
    }

    GameObject AddNewMark(int iTabIdx)
    {
        GameObject objNewMark = UnityUtil.LoadNewMark(null, Vector3.zero);
        m_tabCtrl.AddObject(iTabIdx, objNewMark, new Vector3(18, 6, -1));
        
        return objNewMark;
    }
    
    /// <summary>
    /// The tab control calls this back; it plays the press sound and switches tab.
    /// </summary>
    void DelegateTapButton(int idx)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SetTabObject(idx);
    }

    void UpdateNewMark()
    {
    }
    
    /// <summary>
    /// On the user tab, order matters: SetUserAchieveListInfo computes the ratio and reloads the
    /// recent list before the two Update calls read them.
    /// </summary>
    void SetTabObject(int idx)
    {
        if (idx == 0)
        {
            m_sclListForUser.gameObject.SetActive(true);
            m_sclListForGuild.gameObject.SetActive(false);
            SetUserAchieveListInfo();

            m_commonTopbar.ChangeWithAnimation(TopbarUIType.UserAchieve);

            UpdateLastAchieveInfo(false);
            UpdateTotalProgressUI(false);
        }
        else if (idx == 1)
        {
            if (GuildInfo.IsJoined())
            {
                m_sclListForUser.gameObject.SetActive(false);
                m_sclListForGuild.gameObject.SetActive(true);
                SetGuildAchieveListInfo();

                m_commonTopbar.ChangeWithAnimation(TopbarUIType.GuildAchieve);
            }
            else
            {
                // Without a guild, a notice is shown and the user tab is used instead. The
                // recursive call already updates the tab control, hence the early return.
                PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#Guild_AchievementNotice");
                SetTabObject(0);
                return;
            }

            UpdateLastAchieveInfo(true);
            UpdateTotalProgressUI(true);
        }
        else
        {
            // Any index other than 0 or 1 is logged and leaves the tabs unchanged.
            if (D.L)
                Debug.LogError("Invalid Tap Index. idx=" + idx);

            return;
        }

        m_tabCtrl.UpdateUI(idx);
    }

    void ShowCommonTopbar(TopbarUIType uiType, TopbarCommonUI.DelegateBack delBack)
    {
        StartCoroutine(_ShowCommonTopbar(uiType, delBack));
    }

    IEnumerator _ShowCommonTopbar(TopbarUIType uiType, TopbarCommonUI.DelegateBack delBack)
    {
        // The top bar is created once and reused on later calls.
        if (m_commonTopbar == null)
        {
            m_commonTopbar = TopbarCommonUI.Instantiate();
            m_commonTopbar.Init();
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
        m_commonTopbar.Show(uiType, delBack);

        m_commonTopbar.ChangeUICategory(TopbarUICategory.Normal);
        yield return null;
    }
    
    void Init()
    {
        // This runs right after instantiation, before Start, so the layout is ready when the tabs
        // are filled.
        PluginManager.Instance.HideLoading();

        UnityUtil.CheckRenderCamera(this, GetCamera());
        Vector2 vtResolution;
        UnityUtil.GetResolutionWorldSpace(GetCamera(), out vtResolution);

        UnityUtil.SetButtonScript(this);

        // orthographicSize is half the view height, so these anchors sit on the top and bottom
        // edges of the camera.
        TransformUtil.LocalPositionY(m_tmTop, GetCamera().orthographicSize);
        TransformUtil.LocalPositionY(m_tmBottom, -GetCamera().orthographicSize);


        UnityUtil.SetFullSizeMore(m_imgBG, 1.1f);

        InitScrollListSize();
        InitText();

        bool isLebi = false;
        if (InAppCallBack.IsLebi)
        {
            isLebi = true;
        }

        // When InAppCallBack.IsLebi is set, the Game Center button is hidden.
        if (isLebi)
        {
            if (D.L)
                Debug.Log("InAppCallBack.IsLebi : " + InAppCallBack.IsLebi);

            m_btnGameCenter_apple.gameObject.SetActive(false);
        }
    }
    
    void InitText()
    {
        m_textProgressTitle.LocalizedText = "#AchieveProgressTitle";
        m_textResentlyAchieveTitle.LocalizedText = "#AchieveResentUpdate";

        m_resentlyAchieveNone.LocalizedText = "#AchieveResentNone";
    }

    void InitScrollListSize()
    {
        float fClippingHeight = m_imgTopClipping.height + m_imgBottomClipping.height;
        // Example: an orthographicSize of 320 with clipping images 60 and 40 high gives 640 - 100
        // = 540 for both lists.
        float fScrollListheight = GetCamera().orthographicSize * 2 - fClippingHeight;

        m_sclListForUser.viewableArea = new Vector2(m_sclListForUser.viewableArea.x, fScrollListheight);
        m_sclListForGuild.viewableArea = new Vector2(m_sclListForGuild.viewableArea.x, fScrollListheight);

        m_sclListForUser.positionItemsImmediately = true;
        m_sclListForGuild.positionItemsImmediately = true;

        foreach (SpriteRoot eachSpriteRoot in m_arrSliderBG)
        {
            // Slider backgrounds get the list height minus 5 and sliders minus 15, so 535 and 525
            // in the same example.
            eachSpriteRoot.SetSize(eachSpriteRoot.width, fScrollListheight - 5.0f);
        }

        foreach (UISlider eachUISlider in m_arrSlider)
        {
            eachUISlider.SetSize(fScrollListheight - 15.0f, eachUISlider.height);
        }
    }

    void Update()
    {
        
    }

    void Hide()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        PopupCameraManager.Pop(this);

        // Inside a game the camera object is destroyed at once; elsewhere it is destroyed after
        // 0.3 s.
        if (UnityScene.IsInGame)
        {
            GameObject cameraObject = GetCamera().gameObject;
            Destroy(cameraObject);
        }
        else
        {
            GameObject cameraObject = GetCamera().gameObject;
            Destroy(cameraObject, 0.3f);
        }

        if (m_delHide != null)
        {
            m_delHide();
        }
    }

    void UpdateTotalProgressUI(bool bGuild)
    {
        if (bGuild == true)
        {
            m_imgProgressBar.resizeBarValue = m_fGuildCompleteRatio;
            m_imgProgressBar.SetCustomMesh();
            // The int cast truncates, so a ratio of 0.678 shows as 67%.
            m_textCompletePercentage.TextSP = ((int)(m_fGuildCompleteRatio * 100f)).ToString() + "%";
        }
        else
        {
            m_imgProgressBar.resizeBarValue = m_fUserCompleteRatio;
            m_imgProgressBar.SetCustomMesh();
            m_textCompletePercentage.TextSP = ((int)(m_fUserCompleteRatio * 100f)).ToString() + "%";
        }
    }

    void UpdateLastAchieveInfo(bool bGuild)
    {
        // Every slot is cleared first, so slots beyond the number of entries stay blank.
        for (int ii = 0; ii < m_arrResentlyAchieve.Length; ii++)
        {
            m_arrResentlyAchieve[ii].LocalizedText = string.Empty;
            m_arrResentlyAchieveDate[ii].LocalizedText = string.Empty;
        }

        if(bGuild == true)
        {
            // With no entries, only the "none" text is shown.
            if (GuildInfo.Achievement.LastData.Count == 0)
            {
                m_resentlyAchieveNone.Hide(false);
                return;
            }
            m_resentlyAchieveNone.Hide(true);
            int cnt = 0;
            foreach (GuildAchievementInfo.LastAchieveData eachItem in GuildInfo.Achievement.LastData)
            {
                m_arrResentlyAchieve[cnt].LocalizedText = eachItem.m_strTitle;
                m_arrResentlyAchieveDate[cnt].LocalizedText = eachItem.m_strRewardedDate;
                cnt++;

                // The loop stops at the number of slots, so extra guild entries are not shown.
                if(cnt >= m_arrResentlyAchieve.Length)
                {
                    break;
                }
            }
        }
        else
        {
            int cnt = 0;
            if(UserInfo.Instance.m_listLastAchievement.Count == 0)
            {
                m_resentlyAchieveNone.Hide(false);
                return;
            }
            m_resentlyAchieveNone.Hide(true);
            // The list is walked backwards, so the newest entry, appended last by
            // AddResentlyAchieveText, fills the first slot.
            for (int ii = UserInfo.Instance.m_listLastAchievement.Count - 1; ii >= 0; ii--)
            {
                string achieveTitle = Localization.Get(UserInfo.Instance.m_listLastAchievement[ii].m_strAchieveId);
                string achieveDate = UserInfo.Instance.m_listLastAchievement[ii].m_achieveDate;

                m_arrResentlyAchieve[cnt].LocalizedText = achieveTitle;
                m_arrResentlyAchieveDate[cnt].LocalizedText = achieveDate;

                cnt++;
            }
        }
    }

    void SetGuildAchieveListInfo()
    {
        // The list is built once, and a non-empty list means this tab was filled before. The
        // stored ratio is then reused.
        if (m_sclListForGuild.Count != 0)
        {
            return;
        }

        GameObject objItem = Resources.Load("UI/AchievementPanel/AchievementListItem") as GameObject;

        IUIListObject listObject = null;
        AchievementListItem scriptPopupStoreItem = null;

        foreach (GuildAchievementInfo.UIData achieveData in GuildInfo.Achievement.Data)
        {
            listObject = m_sclListForGuild.CreateItem(objItem);
            scriptPopupStoreItem = listObject.gameObject.GetComponent<AchievementListItem>();

            scriptPopupStoreItem.Init(achieveData);
        }

        // The ratio is TotalComplete over the number of guild achievements. Example: 5 of 20 gives
        // 0.25.
        m_fGuildCompleteRatio = GuildInfo.Achievement.TotalComplete / (float)GuildInfo.Achievement.Data.Count;
    }

    void SetUserAchieveListInfo()
    {
        if (m_sclListForUser.Count != 0)
        {
            return;
        }

        // These restores run before GetSortedList reads the achievement counts.
        AchievementInfo.RestoreAchievementBossFish();
        AchievementInfo.RestoreAchievementEquipment();

        GameObject objItem = Resources.Load("UI/AchievementPanel/AchievementListItem") as GameObject;

        IUIListObject listObject = null;
        AchievementListItem scriptPopupStoreItem = null;
        List<AchievementData> listData = GetSortedList();

        int iCount = 0;
        for (int ii = 0; ii < listData.Count; ii++)
        {
            listObject = m_sclListForUser.CreateItem(objItem);
            
            scriptPopupStoreItem = listObject.gameObject.GetComponent<AchievementListItem>();

            scriptPopupStoreItem.Init(listData[ii]);
            // Counts the items whose IsComplete is true. Example: 3 of 12 gives a ratio of 0.25.
            iCount += scriptPopupStoreItem.IsComplete() ? 1 : 0;            
        }

        // An empty list keeps the earlier ratio, which starts at 0.
        if (listData.Count > 0)
        {
            m_fUserCompleteRatio = iCount / (float)listData.Count;
        }
        // The recent list is reloaded from disk right after the list is built, before SetTabObject
        // shows it.
        AchievLoadLocalDevice();
    }

    /// <summary>
    /// Makes three passes. First come reached achievements with an unclaimed reward, then reached
    /// ones with no reward or a claimed one, then those not yet reached; source order holds within
    /// each group. The conditions are complementary, so an achievement whose count does not change
    /// during the passes lands in exactly one group.
    /// </summary>
    List<AchievementData> GetSortedList()
    {
        int iLoopCnt = 3;

        List<AchievementData> listAchievement = AchievementInfo.GetAchievementListData();
        List<AchievementData> listSorted = new List<AchievementData>();
        for (int phase = 0; phase < iLoopCnt; phase++)
        {
            for (int ii = 0; ii < listAchievement.Count; ii++)
            {
                string achieveId = string.Empty;
                achieveId = listAchievement[ii].m_strGooglePlayID;

                if (phase == 0
                    && listAchievement[ii].m_iTargetParam <= AchievementInfo.GetAchievementCount(achieveId)
                    && listAchievement[ii].m_iRewardItemCnt > 0
                    && !CheckAlreadyReward(listAchievement[ii]))
                {
                    // Example: target 10, count 12 and 2 reward items not yet claimed puts the
                    // achievement here, ahead of all the others.
                    listSorted.Add(listAchievement[ii]);
                }
                else if (phase == 1
                    && listAchievement[ii].m_iTargetParam <= AchievementInfo.GetAchievementCount(achieveId)
                    && (listAchievement[ii].m_iRewardItemCnt == 0 ? true : CheckAlreadyReward(listAchievement[ii])))
                {
                    listSorted.Add(listAchievement[ii]);
                    // Reached and settled achievements are also reported at 100 every time the
                    // list is built.
                    AchievementInfo.ReportAchievement(achieveId, 100);
                }
                else if (phase == 2
                    && listAchievement[ii].m_iTargetParam > AchievementInfo.GetAchievementCount(achieveId))
                {
                    listSorted.Add(listAchievement[ii]);
                }
            }
        }

        return listSorted;
    }

    /// <summary>
    /// Returns true when the achievement's ID appears in the user's list of claimed achievements.
    /// </summary>
    bool CheckAlreadyReward(AchievementData achieveData)
    {
        foreach (FishingKeyValue eachAchieve in UserInfo.Data.m_listAchievementComplete)
        {
            // The last argument makes the ID comparison ignore case.
            if (string.Compare(eachAchieve.m_strID, achieveData.m_strID, true) == 0)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Keeps at most three recent entries; an ID already present is ignored. Otherwise the oldest
    /// entry at index 0 is dropped when three are held, the new entry with the current date is
    /// appended, and the list is written to disk at once.
    /// </summary>
    public static void AddResentlyAchieveText(string strItem)
    {
        

        CompleteAchieveInfo newItem;
        newItem.m_strAchieveId = strItem;
        newItem.m_achieveDate = Localization.GetDateNow();

        bool isSame = false;
        //업적 중복해서 최근 업적에 들어가는거 방지
        foreach (CompleteAchieveInfo eachItem in UserInfo.Instance.m_listLastAchievement)
        {
            if (eachItem.m_strAchieveId == newItem.m_strAchieveId)
            {
                isSame = true;
            }
        }

        if (isSame == false)
        {
            if (UserInfo.Instance.m_listLastAchievement.Count == 3)
            {
                UserInfo.Instance.m_listLastAchievement.RemoveAt(0);
            }

            UserInfo.Instance.m_listLastAchievement.Add(newItem);

            AchievSaveLocalDevice();
        }
    }

    void OnGameCenter()
    {
        GameCenterSingleton.Instance.ShowAchievementUI();


    }

    public static void AchieveSave(JSONObject json)
    {
        
        // Entries are saved in list order, oldest first, each as an object under "lastAchieve"
        // with m1 for the ID and m2 for the date. AchieveLoad reads the same keys.
        JSONObject json_t = JSONObject.arr;
        foreach (CompleteAchieveInfo eachItem in UserInfo.Instance.m_listLastAchievement)
        {
            JSONObject json_inT = JSONObject.obj;
            json_inT.SetField("m1", eachItem.m_strAchieveId);
            json_inT.SetField("m2", eachItem.m_achieveDate);
            json_t.Add(json_inT);
        }

        json.SetField("lastAchieve", json_t);
    }

    /// <summary>
    /// Appends without clearing the list; AchievLoadLocalDevice clears it first.
    /// </summary>
    public void AchieveLoad(JSONObject json)
    {
        JSONObject json_achieve = json["lastAchieve"];
        foreach (JSONObject eachItem in json_achieve.list)
        {
            CompleteAchieveInfo newItem;
            newItem.m_strAchieveId = eachItem["m1"].str;
            newItem.m_achieveDate = eachItem["m2"].str;

            UserInfo.Instance.m_listLastAchievement.Add(newItem);
        }
    }

    public static void AchievSaveLocalDevice()
    {
        try
        {
            // Creates the save folder if needed. Any error in these steps is caught and only
            // logged.
            string dir = UserInfo.MakeSaveDir();
            Directory.CreateDirectory(dir);

            JSONObject save = JSONObject.obj;

            AchieveSave(save);

            string path = dir + "/achieve_etc.txt";
            File.WriteAllText(path, save.ToString());
        }
        catch (Exception e)
        {
            if (D.L)
                Debug.LogError("Save  Achievement user: exception: " + e.Message);
        }
    }

    public void AchievLoadLocalDevice()
    {
        // The list is cleared before reading, so a missing or unreadable file leaves it empty
        // rather than doubled.
        UserInfo.Instance.m_listLastAchievement.Clear();

        try
        {
            string dir = UserInfo.MakeSaveDir();

            string path = dir + "/achieve_etc.txt";
            if (File.Exists(path) == true)
            {

                byte[] fileBytes = File.ReadAllBytes(path);
                // The file's bytes are decoded as UTF-8 before being parsed as JSON.
                string text = System.Text.Encoding.UTF8.GetString(fileBytes);

                JSONObject save = new JSONObject(text);
                AchieveLoad(save);
            }
        }
        catch (Exception e)
        {
            if (D.L)
                Debug.LogError("UserInfo.Load: MigrationFile: save exception, " + e.Message);
        }
    }
    
    private static void Instantiate()
    {
        UnityEngine.Object goTemp = Resources.Load("UI/PopupPanel/PopupAchieveCamera");
        if (null == goTemp)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupAchieveCamera) fail");
        }

        // With one argument, this call resolves to UnityEngine.Object.Instantiate, not to this
        // parameterless method.
        GameObject go = Instantiate(goTemp) as GameObject;
        PopupAchievementCamera popupAchievementCamera = go.GetComponent<PopupAchievementCamera>();
        if (null == popupAchievementCamera)
        {
            if (D.L)
                Debug.LogError("Resources.Load(PopupAchieveCamera) -> GetComponent<PopupAchieveCamera>() fail");
            Destroy(go);
        }
        // Init runs here, before Unity calls Start on the new object.
        popupAchievementCamera.Init();
    }

    /// <summary>
    /// Creates and initializes the popup through Instantiate.
    /// </summary>
    public static void InstantiateAndShow(bool bPopup)
    {
        Instantiate();
    }
}
