/*
 * Shows the guild battle result popup for a loss, a draw or a demotion. A caller gets an instance
 * from the static Instantiate, fills it with Init from GuildBattleData.LastResultData, and queues
 * it with Show; ShowNow then pushes the popup camera and runs a delayed coroutine that fades in a
 * half-transparent black backdrop, brings in the panel and plays the title icon animation. The
 * close button and Escape both end in Hide, which destroys the object, pops the camera and calls
 * m_delegateClose. m_aniBlack is the shared fade state, built in Start and advanced every frame in
 * Update.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildBattleLoseCamera : MonoBehaviour, IPopupCamera
{
    /// <summary>
    /// Holds TimeAnimation.Empty until Start builds the real 0.1-second fade, so Update always has
    /// an animation object to advance.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    public Camera m_cameraPopup;
    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public SpriteRoot m_imgBG;
    public ParticleSystem[] m_particle;
    public UIButton m_buttonClose;
    public SpriteText m_textTitle;
    public VerticalUIContainer m_itemContainer;
    public Transform m_tmTextParent;
    public GuildTitleIconAniPlayer m_aniTitleIcon;

    public delegate void DelegateClose();
    /// <summary>
    /// Starts as a no-op delegate so callers can assign a handler; HideAfter still checks for null
    /// in case one assigns null.
    /// </summary>
    public DelegateClose m_delegateClose = new DelegateClose(() => { });

    /// <summary>
    /// Fade callback for m_aniBlack: alpha is half of v, so v = 1 gives a backdrop at alpha 0.5. On
    /// BeginShow the backdrop is stretched to 1.1 times full size and enabled; on EndHide it is
    /// disabled.
    /// </summary>
    private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
            m_imgBlack.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlack.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        UnityUtil.CheckRenderCamera(this, m_cameraPopup);

        m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    void Start()
    {
        // The button invokes its method on this component.
        m_buttonClose.scriptWithMethodToInvoke = this;
        m_buttonClose.LocalizedText = "#ButtonOK";

        // Every particle system is made non-looping and stopped, so none is playing when the popup
        // opens.
        foreach (ParticleSystem par in m_particle)
        {
            par.loop = false;
            par.Stop();
        }
        
        m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        // The backdrop starts hidden, without a fade.
        m_aniBlack.HideJust();
    }

    void Update()
    {
        m_aniBlack.Update();
    }

    /// <summary>
    /// Button handler: particles are stopped and moved to the Hide layer so they no longer render
    /// during the frame before HideAfter destroys the object.
    /// </summary>
    void OnClose()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        foreach (ParticleSystem par in m_particle)
        {
            par.Stop();
            par.gameObject.layer = UnityLayer.Hide;
        }

        Hide();
    }

    public Camera GetCamera()
    {
        return m_cameraPopup;
    }

    /// <summary>
    /// Unlike OnClose, Escape plays no sound and leaves the particles as they are before hiding.
    /// </summary>
    public void OnEscape()
    {
        if (D.L)
            Debug.Log("OnEscape");

        Hide();
    }

    /// <summary>
    /// Must run before the popup is shown; with no LastResultData it returns and every text stays
    /// as the prefab set it. The result is forced to Demotion whenever the league dropped, whatever
    /// m_eResult says: old 300 and now 200 gives Demotion, with the grade name of league 200 put
    /// into the message. Any result other than Demotion, Lose or Draw matches no case and leaves
    /// all strings empty.
    /// </summary>
    public void Init()
    {
        if (GuildBattleData.LastResultData == null)
            return;
            
        m_aniTitleIcon.Init(false);

        int nNowLeaguePoint = GuildBattleData.LastResultData.m_iNowLeague;
        int nOldLeaguePoint = GuildBattleData.LastResultData.m_iOldLeague;
        
        string strTitle = string.Empty;
        string strMain = string.Empty;
        string strSub = string.Empty;
        string strLeague = string.Empty;

        GuildBattleData.GBResult eResult = (nNowLeaguePoint < nOldLeaguePoint) ? GuildBattleData.GBResult.Demotion : GuildBattleData.LastResultData.m_eResult;
        switch (eResult)
        {
        case GuildBattleData.GBResult.Demotion:
            strLeague = GameData.GetLeagueData(nNowLeaguePoint).m_strGradeName;
            strLeague = Localization.Get(strLeague);
            strTitle = "#GuildBattleDemotionTitle";
            strMain = Localization.Get("#GuildBattleDemotionMsg", strLeague);
            strSub = "#RewardToMailBox2";
            break;
        case GuildBattleData.GBResult.Lose:
            strTitle = "#GuildBattleResult";
            strMain = "#GuildBattleLoseMsg";
            strSub = "#RewardToMailBox2";
            break;
        case GuildBattleData.GBResult.Draw:
            strTitle = "#GuildBattleDrawTitle";
            strMain = "#GuildBattleDrawMsg";
            strSub = "#RewardToMailBox2";
            break;
        }

        m_textTitle.LocalizedText = strTitle;
        m_itemContainer.SetText(strMain, strSub);

        // Positions must be updated before GetHeight, which the centering below relies on.
        m_itemContainer.UpdatePosition();

        float fHeight = m_itemContainer.GetHeight();

        // Centers the text parent on the container: a height of 40 gives y = 20, or 12.5 when the
        // user's guild has a title.
        float fPosY = fHeight * 0.5f;
        if (GuildInfo.IsExistTitle(UserInfo.HubUID) == true)
        {
            fPosY = fHeight * 0.5f - 7.5f;
        }
        TransformUtil.LocalPositionY(m_tmTextParent, fPosY);
    }

    /// <summary>
    /// Only queues the request with PopupPriorityManager; ShowNow does the real work.
    /// </summary>
    public void Show()
    {
        PopupPriorityManager.ShowRequest(this);
    }

    public void ShowNow()
    {
        // Stores the battle UID as seen before the popup appears.
        GuildInfo.Battle.SaveLastBattleUID();

        PopupCameraManager.Push(this, base.GetType().ToString());

        // The half-second delay comes before anything becomes visible.
        StartCoroutine(ShowAfter(0.5f));
    }

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Timeline: wait fDelay, play the popup sound, fade in the backdrop and bring in the panel,
    /// wait 0.3 s, then start the title icon scale animation.
    /// </summary>
    private IEnumerator ShowAfter(float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        m_aniBlack.Show(true);
        m_panel.BringIn();

        yield return new WaitForSeconds(0.3f);

        float fWaitForTitleIconAni = m_aniTitleIcon.PlayOnlyScale();
        // A positive duration from PlayOnlyScale locks input for exactly that long, so taps cannot
        // land during the icon animation.
        if (fWaitForTitleIconAni > 0f)
        {
            UIManager.SafeLockInput();
            yield return new WaitForSeconds(fWaitForTitleIconAni);
            UIManager.SafeUnlockInput();
        }
    }

    /// <summary>
    /// Waits one frame, then destroys the object, pops the camera and calls the close handler;
    /// Unity defers Destroy to the end of the frame, so the rest of this step still runs.
    /// </summary>
    private IEnumerator HideAfter()
    {
        yield return null;

        Destroy(this.gameObject);
        PopupCameraManager.Pop(this);

        if (m_delegateClose != null)
            m_delegateClose();
    }

    /// <summary>
    /// Loads the popup prefab from Resources, clones it and returns its component. Returns null if
    /// the load fails, or if the component is missing, in which case the clone is destroyed.
    /// </summary>
    static public PopupGuildBattleLoseCamera Instantiate()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupGuildBattleLoseCamera");
        if (null == obj)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupGuildBattleLoseCamera) fail");
            return null;
        }

        GameObject goPopup = Object.Instantiate(obj) as GameObject;

        PopupGuildBattleLoseCamera popup = goPopup.GetComponent<PopupGuildBattleLoseCamera>();
        if (null == popup)
        {
            if (D.L) Debug.LogError("Resources.Load(PopupGuildBattleLoseCamera) -> GetComponent<PopupGuildBattleLoseCamera>() fail");
            Destroy(goPopup);
            return null;
        }

        return popup;
    }
}
