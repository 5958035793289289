/*
 * Drives the in-game division panel, which shows either a "no ranking" view with the
 * division-start stamp animation or a ranking view with a tier/gold item and up to four ranking
 * rows. Init builds the timer, tier item and rows from Resources prefabs and subscribes to
 * division events. UpdateUI then picks the view from UserInfo.Division.InGameRanking. Animations
 * run as coroutines gated by flags shared on UserInfo.Division, which the coroutines set and
 * clear. OnDisable and OnDestroy reset those flags so they are not left raised when the panel goes
 * away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameDivisionRankingPanel : MonoBehaviour 
{
    public UIPanel m_aniFadeInIcon       = null;
	public UIPanel m_aniStamp           = null;
    public SpriteRoot m_imgIcon         = null;
    public PunchScaleAni m_aniTitle     = null;
    public SpriteText m_textTitle       = null;
    public SpriteText m_textDescByState = null;
    public Transform m_tmTierGoldInfoPos = null;
    /// <summary>
    /// Parent slots for the ranking rows, indexed by row; a row whose index is past the end of this
    /// array is instantiated but left unparented.
    /// </summary>
    public Transform[] m_arrTmRankingPos = null;
	public Transform m_tmTimerPos       = null;
    public Transform m_tmParticlePos    = null;
    public UIButton m_btnRecord         = null;
    public GameObject m_objBtnCover     = null;

    public GameObject m_objRanking      = null;
    public GameObject m_objNoRanking    = null;

    /// <summary>
    /// Looping effect shown while the division is running without a visible ranking; SetRankUI
    /// stops it and deactivates it.
    /// </summary>
    public ParticleSystem m_particleForRunning = null;
    public ParticleSystem m_particleForStamp   = null;

    // private.
    private GameObject m_objParticleForStart    = null;
    /// <summary>
    /// New-mark object created lazily on the record button by UpdateNewMark and reused afterwards.
    /// </summary>
    private GameObject m_objDivisionNew = null;
    /// <summary>
    /// Row 0 always shows the top-rank entry; InGameRanking.m_listRanking[i] is shown in row i + 1.
    /// </summary>
    private List<InGameDivisionRankingItem> m_listRanking = new List<InGameDivisionRankingItem>();  
    public TimerUI m_timerUI                    = null;      
    private Camera m_camUI                      = null;
    private bool m_bInit                = false;
    /// <summary>
    /// Particle systems found under the start effect, cached so step 2 of the start animation can
    /// play every one of them.
    /// </summary>
    private ParticleSystem[] m_arrParticle = null;

	private InGameDivisionTierGoldItem m_tierGoldInfo = null;

    public bool IsInitialized { get { return m_bInit; } }
   
    /// <summary>
    /// Clears the shared animation flags so that code polling UserInfo.Division does not see an
    /// animation as running once the panel is gone.
    /// </summary>
    void OnDestroy()
    {
		
        StopAllCoroutine();
        UserInfo.Division.m_bPlayingStartAni = false;
        UserInfo.Division.m_bPlayingRankingAni = false;
        UserInfo.Division.m_bInGameAnimationTime = false;
    }

    /// <summary>
    /// If an animation was in progress, this removes its queued animation and event entries and
    /// snaps the visuals to their end state instead of leaving them half-way.
    /// </summary>
    void OnDisable()
    {
        if(D.L) Debug.Log("OnDisable");
        if ( UserInfo.Division.m_bPlayingStartAni == true )
        {
            if(D.L) Debug.Log("Remove start ani");
            UserInfo.Division.RemoveAnimation(DivisionAniType.Start);
            m_aniFadeInIcon.BringIn();
            m_aniStamp.gameObject.SetActive(false);
        }

        if (UserInfo.Division.m_bPlayingRankingAni == true)
        {
            if(D.L) Debug.Log("Remove ranking ani");
            UserInfo.Division.RemoveAnimation(DivisionAniType.FirstRanking);
            UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRank);
            UserInfo.Division.RemoveAnimation(DivisionAniType.NewRank);
            UserInfo.Division.RemoveAnimation(DivisionAniType.NewPoint);
            ResetPosition();
            SoundManager.Instance.StopUISound();
        }

        UserInfo.Division.m_bPlayingStartAni = false;
        UserInfo.Division.m_bPlayingRankingAni = false;
        UserInfo.Division.m_bInGameAnimationTime = false;
    }
    
    private void StopAllCoroutine()
    {
        StopCoroutine("PlayDivisionStartAfter");
        StopCoroutine("PlayFirstRankAniAfter");
    }
   
    void Start() 
    {

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Runs once, guarded by m_bInit; a second call returns immediately. Every item is put in its
    /// pre-strike state so the first-rank animation can start from it.
    /// </summary>
    public void Init()
    {
        if (m_bInit == true) return;

        // The button cover starts on the no-input layer; OnRecordButtonInput switches it with each
        // pointer event.
        UnityUtil.SetLayerRecursively(m_objBtnCover, UnityLayer.Show_NoInput);
        m_btnRecord.AddInputDelegate(OnRecordButtonInput);

        InitTimer();

        {
            m_textTitle.LocalizedText       = "#Division";
            m_btnRecord.scriptWithMethodToInvoke = this;
            m_btnRecord.methodToInvoke      = "OnMyRecord";
        }

		m_tierGoldInfo = LoadTierInfoItem();      

        // Loads at most four rows and stops at the first failed load, so the list only holds
        // consecutive rows that loaded.
        for ( int i = 0; i < 4; ++i )
        {
            InGameDivisionRankingItem item = LoadRankingItem(i);
            if ( item == null ) break;

            item.Init();
            item.InitBeforeStrikeAni();
            m_listRanking.Add(item);
        }

		m_tierGoldInfo.Init();
		m_tierGoldInfo.InitBeforeStrikeAni();

        if ( m_aniTitle != null ) m_aniTitle.Init(3f, 1f);
		if (m_tierGoldInfo != null) m_tierGoldInfo.Init();

		// The stamp stays hidden until PlayDivisionStartAfter brings it in.
		m_aniStamp.gameObject.SetActive(false);

        // 새로운 소식은 NewEventHadler에서 처리.
        UserInfo.Division.AddNewEventHandler(gameObject, DivisionNewEventHandler);
        // Sets the new mark's starting state before any division event reaches the handler.
        UpdateNewMark();

        m_bInit = true;
    }

    /// <summary>
    /// Does nothing when a timer already exists; if the load or instantiate fails, m_timerUI stays
    /// null.
    /// </summary>
    void InitTimer()
    {
        if (m_timerUI != null) return;
        
        // Init timer.
        Object objTimerUI = Resources.Load("UI/Common/TimerUI");
        if(UnityUtil.IsNull("Resources.Load fail.", objTimerUI)) return;

        GameObject objTimer = Instantiate(objTimerUI) as GameObject;
        if(UnityUtil.IsNull("Instantiate fail.", objTimer)) return;
        
        objTimer.transform.parent           = m_tmTimerPos;
        objTimer.transform.localPosition    = Vector3.zero;
        objTimer.transform.localScale       = Vector3.one;
        m_timerUI = objTimer.GetComponent<TimerUI>();
        UnityUtil.SetLayerRecursively(m_timerUI.gameObject, UnityLayer.Show_NoInput);
    }

    /// <summary>
    /// Builds the start effect once under m_tmParticlePos and caches its particle systems; later
    /// calls reuse it.
    /// </summary>
    void InitStartEffect()
    {
        if (m_objParticleForStart == null)
        {
            Object objEffect = Resources.Load("Effect/Prefabs/feb_indfight001");

            m_objParticleForStart = Instantiate(objEffect) as GameObject;
            Transform tmObj = m_objParticleForStart.transform;
            tmObj.parent = m_tmParticlePos;
            tmObj.localPosition = Vector3.zero;
            tmObj.localScale = Vector3.one;

            m_arrParticle = m_objParticleForStart.GetComponentsInChildren<ParticleSystem>();
        } 
    }

    /// <summary>
    /// The reset to pre-strike state always happens. The coroutine starts only when the panel is
    /// active and no ranking animation is running, so a rejected call leaves the items reset but
    /// not animated.
    /// </summary>
    public void PlayFirstRankAni(float fDelay)
    {
        // ani ready
        if (m_aniTitle != null) m_aniTitle.Reset();
        if (m_tierGoldInfo != null) m_tierGoldInfo.InitBeforeStrikeAni();
        for (int i = 0; i < m_listRanking.Count; ++i)
        {
            m_listRanking[i].InitBeforeStrikeAni();
        }

        if (isActiveAndEnabled == true && UserInfo.Division.m_bPlayingRankingAni == false)
        {
            StopAllCoroutine();
            StartCoroutine(PlayFirstRankAniAfter(fDelay));
        }
    }
    
    IEnumerator PlayFirstRankAniAfter(float fDelay) 
    {
        if (UserInfo.Division.m_bPlayingRankingAni == true)
        {
            if (D.L) Debug.LogError("Playing");
			yield break;
        }

        // Raised before any waiting, so a second PlayFirstRankAni during the waits is rejected by
        // its flag check.
        UserInfo.Division.m_bPlayingRankingAni = true;

        // Waits until no popup camera is stacked and loading is hidden, then for the delay, then
        // until other code raises m_bInGameAnimationTime.
        while (PopupCameraManager.StackSize > 0 || LoadingCamera.IsShow)
            yield return null;

        yield return new WaitForSeconds(fDelay);
        while (UserInfo.Division.m_bInGameAnimationTime == false) yield return null;

        // 1. play title ani
        if(m_aniTitle != null) m_aniTitle.Play(0.3f);

        // 2. play ranking ani
        float fAniDelay = 0.2f;
        // Staggered strikes: with the tier item and four rows, the tier item starts at 0.2 s and
        // the rows at 0.3, 0.4, 0.5 and 0.6 s, leaving fAniDelay at 0.7.
        if (m_tierGoldInfo != null)
        {
            m_tierGoldInfo.gameObject.SetActive(true);
            m_tierGoldInfo.PlayStrikeAni(fAniDelay);
            fAniDelay += 0.1f;
        }
        for ( int i = 0; i < m_listRanking.Count; ++i )
        {
            m_listRanking[i].PlayStrikeAni( fAniDelay );
            fAniDelay += 0.1f;
        }

        // Waits for the full stagger so every strike has started before the rows get their data.
        yield return new WaitForSeconds(fAniDelay);

        for (int i = 0; i < m_listRanking.Count; ++i)
        {
            InGameDivisionRankingItem item = m_listRanking[i];
            item.SetDataUI();
        }

        // 3. remove animation
        UserInfo.Division.RemoveAnimation(DivisionAniType.FirstRanking);

        // m_bInGameAnimationTime is consumed here, so the next animation waits for it to be raised
        // again.
        UserInfo.Division.m_bPlayingRankingAni = false;
        UserInfo.Division.m_bInGameAnimationTime = false;
    }

    /// <summary>
    /// Snaps the title, tier item and every row to their final positions without animating; used
    /// when no first-rank animation is due and on disable.
    /// </summary>
    void ResetPosition()
    {
        if(D.L) Debug.Log("ResetPosition");
        m_aniTitle.Reset();
		m_tierGoldInfo.gameObject.SetActive(true);
		m_tierGoldInfo.ResetPosition();
        for (int i = 0; i < m_listRanking.Count; ++i)
        {
            m_listRanking[i].ResetPosition();
        }
    }

    /// <summary>
    /// A null ranking list, a pending start animation or missing own data all lead to the no-rank
    /// view; only the remaining case builds the ranking view.
    /// </summary>
    public void UpdateUI()
    {
		m_tierGoldInfo.UpdateUI();

        List<UserDivisionData.RankingData> listRanking = UserInfo.Division.InGameRanking.m_listRanking; 
        if (listRanking == null)
        {
            SetNoRankUI();
            return;
        }

        if (UserInfo.Division.CheckStartAni() ||
            UserInfo.Division.InGameRanking.m_myData == null)
        {
            SetNoRankUI();
        }
        else
        {
            UpdateTitleUI();
            UpdateTierGoldInfo();
            SetRankUI();
        }
    }

    /// <summary>
    /// Resets only when no first-rank animation is pending, so the pose that animation starts from
    /// is not overwritten.
    /// </summary>
    void UpdateTitleUI()
    {
        if (UserInfo.Division.CheckAni(DivisionAniType.FirstRanking) == false)
            m_aniTitle.Reset();
    }

    void UpdateTierGoldInfo()
    {
        if (UserInfo.Division.CheckAni(DivisionAniType.FirstRanking) == false)
            m_tierGoldInfo.ResetPosition();

		m_tierGoldInfo.UpdateUI();
    }

    void UpdateDescText()
    {
        m_textDescByState.LocalizedText = "#DivisionRunningState";
    }

    /// <summary>
    /// With a start animation pending, this plays it. Otherwise it shows the finished start state
    /// (icon faded in, stamp hidden, running particle on) and clears every row.
    /// </summary>
    void SetNoRankUI()
    {
        m_objRanking.SetActive(false);
        m_objNoRanking.SetActive(true);

        if (UserInfo.Division.CheckStartAni())
        {
            PlayDivisionStart();
        }
        else
        {
            PlayRunningParticle();
            m_aniFadeInIcon.BringIn();
            m_aniStamp.gameObject.SetActive(false);

            for (int i = 0; i < m_listRanking.Count; ++i)
            {
                m_listRanking[i].InitBeforeStrikeAni();
                m_listRanking[i].UpdateRankingInfo(null, false);
            }
        }

        UpdateDescText();
    }

    /// <summary>
    /// Switches to the ranking view, fills the rows and chooses between the first-rank animation,
    /// change animations and a plain update.
    /// </summary>
    void SetRankUI()
    {
        StopRunningParticle();
        m_objRanking.SetActive(true);
        m_objNoRanking.SetActive(false);

        // data
        UserDivisionData.InGameRankingInfo inGameInfo = UserInfo.Division.InGameRanking; 
        List<UserDivisionData.RankingData> listRanking = inGameInfo.m_listRanking;

        // 못잡은 사람들은 랭킹이 없으니까.
        if(inGameInfo.m_topRankData == null) {
            for (int i = 0; i < m_listRanking.Count; ++i)
            {
                m_listRanking[i].InitBeforeStrikeAni();
            }
            return;
        }

		// The timer counts down to the end of the running state, with no callback when it runs
		// out.
		System.DateTime dtEnd = UserInfo.Division.GetRemainTime(UserDivisionInfo.STATE_RUNNING);
		m_timerUI.SetTime(dtEnd, true);
		m_timerUI.SetDelegateTimeOver(null);

        // A pending ranking animation plays the strike sequence after 0.3 s; otherwise the items
        // are snapped into place.
        bool bRankingAni = UserInfo.Division.CheckRankingAni();

        // play first rank ani
        if (bRankingAni == true)
            PlayFirstRankAni(0.3f);
        else
            ResetPosition();

        // update 1st
        m_listRanking[0].UpdateRankingInfo(inGameInfo.m_topRankData, true);

        // Entries are shifted down one row. With 4 rows and 10 entries, iMinCount is 4, but only
        // entries 0 to 2 are shown in rows 1 to 3, and i = 3 hits the break.
        int iMinCount = Mathf.Min(listRanking.Count, m_listRanking.Count);
        bool bNewRank = UserInfo.Division.CheckAni(DivisionAniType.NewRank);
        bool bNewPoint = UserInfo.Division.CheckAni(DivisionAniType.NewPoint);
        // A new rank or a new point triggers the change-record path below, but only outside the
        // first-rank animation.
        bool bNewState = bNewPoint || bNewRank;
        
        // On the first animation the gold is set directly; otherwise the increase is animated.
        if(bRankingAni){
            // first ani. initial setting
            m_tierGoldInfo.UpdateUI();
        }else {
            m_tierGoldInfo.PlayIncreaseGold();
        }

        for (int i = 0; i < iMinCount; ++i)
        {
            // rankingData[0]들어갈 position = rankingData[1]
            if (i + 1 >= m_listRanking.Count)
                break;

            // change rank animation. 신기록 갱신할때는 그냥 Update해줌.
            if(!bRankingAni && bNewState) {
                // The row takes the new data first, then plays the record-change animation, which
                // calls DelegateChangeRankTiming back.
                m_listRanking[i + 1].UpdateData(listRanking[i]);
                m_listRanking[i + 1].PlayChangeRecordAni(bNewRank, bNewPoint, DelegateChangeRankTiming);
            }else {
                m_listRanking[i + 1].UpdateRankingInfo(listRanking[i], false);
            }
        }

    }

    /// <summary>
    /// Row 0 holds the top rank and is skipped. Rows from 1 up either play their rank-change
    /// animation 0.4 s apart (0, 0.4, 0.8 s for three rows) or refresh their rank at once.
    /// </summary>
    public void DelegateChangeRankTiming(bool bAnimation)
    {
        // change rank animation
        float fAniDelay = 0.0f;
        for (int i = 1; i < m_listRanking.Count; ++i)
        {
            if (bAnimation)
            {
                m_listRanking[i].PlayChangeRankAni(fAniDelay);
                fAniDelay += 0.4f;
            }
            else 
            {
                m_listRanking[i].UpdateRankUI();
            }
        }
    }

	/// <summary>
	/// Instantiates the tier/gold item at the origin of m_tmTierGoldInfoPos; returns null if
	/// instantiation fails.
	/// </summary>
	InGameDivisionTierGoldItem LoadTierInfoItem()
	{
		Object objItem = Resources.Load("UI/InGamePanel/InGameDivisionTierGoldItem");
		GameObject objRanking = Instantiate(objItem) as GameObject;
		if (objRanking == null)
		{
			if(D.L) Debug.LogError("Instantiate fail");
			return null;
		}

		Transform tmObj = objRanking.transform;
		tmObj.parent = m_tmTierGoldInfoPos;
		tmObj.localPosition = Vector3.zero;

		return objRanking.GetComponent<InGameDivisionTierGoldItem>();
	}

    /// <summary>
    /// The row is parented to m_arrTmRankingPos[iParentIdx] only when that index exists; returns
    /// null if instantiation fails.
    /// </summary>
    InGameDivisionRankingItem LoadRankingItem(int iParentIdx)
    {
        Object objItem = Resources.Load("UI/InGamePanel/InGameDivisionRankingItem");
        GameObject objRanking = Instantiate(objItem) as GameObject;
        if (objRanking == null)
        {
            if(D.L) Debug.LogError("Instantiate fail");
            return null;
        }

        Transform tmObj = objRanking.transform;
        if (iParentIdx < m_arrTmRankingPos.Length)
        {
            tmObj.parent = m_arrTmRankingPos[iParentIdx];
            tmObj.localPosition = Vector3.zero;
        }

        return objRanking.GetComponent<InGameDivisionRankingItem>();
    }

    /// <summary>
    /// Dims the icon to alpha 0.313 so the fade-in in PlayDivisionStartAfter starts from a faded
    /// icon.
    /// </summary>
    public void ReadyDivisionStartAni()
    {
        Color color = m_imgIcon.color;
        color.a = 0.313f;
        m_imgIcon.SetColor(color);
    }
   
    /// <summary>
    /// The dimming, the effect creation and the NewOpen event removal happen even when the
    /// coroutine is not started. When the animation ends, the Start entry is removed. The whole UI
    /// is then refreshed if a ranking animation is pending and own data exists; otherwise only the
    /// running particle is kept on.
    /// </summary>
    public void PlayDivisionStart()
    {
        ReadyDivisionStartAni();     // 파티클 show 때문에 어쩔 수 없음.
        InitStartEffect();

        UserInfo.Division.RemoveNewEvent(DivisionNewType.NewOpen);

        if (isActiveAndEnabled == true && UserInfo.Division.m_bPlayingStartAni == false)
        {
            StopAllCoroutine();
            StartCoroutine(PlayDivisionStartAfter(0.3f, () =>
            {
                UserInfo.Division.RemoveAnimation(DivisionAniType.Start);
                if (UserInfo.Division.CheckRankingAni() &&
                    (UserInfo.Division.InGameRanking.m_myData != null))
                {
                    UpdateUI();
                }
                else
                {
                    PlayRunningParticle();
                }
            }));
        }
        else
        {
            if(D.L) Debug.LogError("PlayDivisionStart timing Error!");
        }
    }

    public void PlayStampParticle()
    {
        if (m_particleForStamp.isPlaying == false) m_particleForStamp.Play();
    }
    
    void PlayRunningParticle()
    {
        m_particleForRunning.gameObject.SetActive(true);
        if (m_particleForRunning.isPlaying == false) m_particleForRunning.Play();
    }

    void StopRunningParticle()
    {
        m_particleForRunning.Stop();
        m_particleForRunning.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs as a timed sequence: stamp and sound, 0.1 s, stamp and running particles, 1 s, icon
    /// fade-in and start particles, 0.5 s, finish sound, 2 s. It then clears the flags and invokes
    /// the callback, about 3.6 s after m_bInGameAnimationTime is seen.
    /// </summary>
    IEnumerator PlayDivisionStartAfter(float fDelay, System.Action delEnd)
    {
        UserInfo.Division.m_bPlayingStartAni = true;

        // before. wait for popup cameras.
        while (PopupCameraManager.StackSize > 0 || LoadingCamera.IsShow)
            yield return null;

        yield return new WaitForSeconds(fDelay);
        while (UserInfo.Division.m_bInGameAnimationTime == false) yield return null;

        // 1. stamped ani
        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
        m_aniStamp.gameObject.SetActive(true);
        m_aniStamp.BringIn();
        yield return new WaitForSeconds(0.1f);        //TweenScale time.
        PlayStampParticle();
        PlayRunningParticle();
        yield return new WaitForSeconds(1f);

        // 2. fade in ani
        m_aniFadeInIcon.BringIn();
        // The particle parent is activated first, because particle systems under an inactive
        // object cannot play.
        m_tmParticlePos.gameObject.SetActive(true);
        if (m_arrParticle != null)
        {
            for (int i = 0; i < m_arrParticle.Length; ++i)
            {
                m_arrParticle[i].Play();
            }
        }
        yield return new WaitForSeconds(0.5f);    // fade in time.

        // 3. play sound
        SoundManager.Instance.PlayUISound(UI_SOUND.Finish_Effect);

        yield return new WaitForSeconds(2f);

        UserInfo.Division.m_bPlayingStartAni = false;
        UserInfo.Division.m_bInGameAnimationTime = false;

        if (delEnd != null) delEnd();
    }

    /// <summary>
    /// Creates the mark once under the record button, then shows it when there is a new record
    /// event, a pending first fish list animation or a new record. The non-short-circuit | runs all
    /// three checks.
    /// </summary>
    void UpdateNewMark()
    {
        if(m_btnRecord == null) return;

        if(m_objDivisionNew == null)
        {
            m_objDivisionNew = UnityUtil.LoadNewMark(m_btnRecord.transform, new Vector3(3.33f, 2f, -1));
            m_objDivisionNew.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        }

        bool bNew = UserInfo.Division.CheckNew(DivisionNewType.NewRecord) |
                    UserInfo.Division.CheckAni(DivisionAniType.FirstFishList) |
                    UserInfo.Division.CheckNewRecord();

        GameObjectUtil.SmartActive(m_objDivisionNew, bNew);
    }

    /// <summary>
    /// Reacts to each division event by refreshing the new mark; on a finish event it also forces
    /// the waiting state first.
    /// </summary>
    void DivisionNewEventHandler(object sender, DivisionNewEventArgs arg)
    {
        // When the division finishes, the state is forced to waiting and the equip UI
        // refreshes its division view.
        if(UserInfo.Division.CheckNew(DivisionNewType.Finish))
        {
            UserInfo.Division.ForceChangeState(UserDivisionInfo.STATE_WAITING);
            // 기록 애니메이션이 있는지 확인하고 천천히 넣어줌.
            if(InGameEquipUI3.Instance != null) InGameEquipUI3.Instance.UpdateDivision();
        }
        UpdateNewMark();
    }

    /// <summary>
    /// Clears the new-record event, then hides the mark and moves it to the no-input layer while
    /// the fish camera popup is open.
    /// </summary>
    void OnMyRecord()
    {
        UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRecord);
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        GameObjectUtil.SmartActive(m_objDivisionNew, false);
        UnityUtil.SetLayerRecursively(m_objDivisionNew, UnityLayer.Show_NoInput);
        UserInfo.Division.ShowFishCamera(UserInfo.Division.DivisionUID, UserInfo.UserUID, false, (PopupDivisionFishCamera popup) =>
        {
            // If a new record was flagged while the popup was open, the event is removed;
            // otherwise the mark is refreshed from the current state.
            if(UserInfo.Division.CheckNew(DivisionNewType.NewRecord))
            {
                UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRecord);
            }else {
                UpdateNewMark();
            }

            // Puts the mark back on the input layer now that the popup has returned.
            if(m_objDivisionNew != null)
                UnityUtil.SetLayerRecursively(m_objDivisionNew, UnityLayer.Show_Input);

            if(UserInfo.Division.CheckAni(DivisionAniType.NewRankByFishList))
            {
                InGameEquipUI3.Instance.UpdateDivision();
            }
        }, true);
    }

    /// <summary>
    /// Swaps the button cover to match each pointer event on the record button.
    /// </summary>
    void OnRecordButtonInput(ref POINTER_INFO ptr)
    {
        UnityUtil.ChangeButtonCover(ptr.evt, m_objBtnCover);
    }
}
