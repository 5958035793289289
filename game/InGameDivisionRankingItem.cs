/*
 * Drives one row of the in-game division ranking list, showing a medal or rank number, hub ID and
 * points, and for the top-rank variant the minutes since the last result. Data arrives through
 * UpdateRankingInfo or UpdateData, and then most rows render at once. The player's own row instead
 * runs a coroutine that waits for popups to close and for the shared in-game animation window,
 * plays a point-increase arrow and reports through a caller-supplied callback whether a rank
 * animation should follow. At the end it clears the shared flags in UserInfo.Division. Init must
 * run before PlayChangeRankAni, because Init builds the list that PlayChangeRankAni indexes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameDivisionRankingItem : MonoBehaviour {
  public GameObject               m_objBG;
  public GameObject               m_objRow;
  public SpriteText               m_textRank;
  public SpriteText               m_textRecord;
  public SpriteText               m_textName;
  public SpriteText               m_textLastTime;
  public SpriteText               m_textDummyPts;
  public GameObject[]             m_arrMedal;
  public IncreaseArrowAni         m_aniIncrease;
  public PunchScaleAni            m_aniPunchScale;
  public ButtonStrikeAni          m_aniStrike;
  public ParticleSystem           m_particle;
  /// <summary>
  /// When true, the row is the top-rank variant: it shows m_objRow, uses narrower single-line text,
  /// refreshes the last-time label every frame, and IsMyRank never treats it as the player's row.
  /// </summary>
  private bool                    m_bTopRankUI;
  /// <summary>
  /// InitBeforeStrikeAni moves the row to this offset, and the strike animation goes from here to
  /// zero.
  /// </summary>
  private Vector3                 m_vStartAniPos      = new Vector3(50f, 0, 0);
  /// <summary>
  /// Only the x components are passed to the punch animation, so it scales from 3 down to 1.
  /// </summary>
  private Vector3                 m_vPunchStartScale  = new Vector3(3.0f, 3.0f, 1f);
  private Vector3                 m_vPunchEndScale    = Vector3.one;
  /// <summary>
  /// Holds one entry per medal in array order, followed by one entry for the rank text, so rank r
  /// uses index r-1.
  /// </summary>
  private List<PunchScaleAni>     m_listRankAni       = new List<PunchScaleAni>();
  private UserDivisionData.RankingData m_data;
  /// <summary>
  /// Starts as a no-op, so the coroutine can invoke it without a null check.
  /// </summary>
  private System.Action<bool>         m_delChangeRankTiming = (a) => { };
  
	void Start () {}
	void Update () {
    if (m_bTopRankUI)
    {
      UpdateLastTime();
    }
  }

  public void Init()
  {
    m_textDummyPts.TextSP = " " + Localization.Get("#Points");
    SetEmptyUI();
    m_aniStrike.Init(m_vStartAniPos, Vector3.zero);
    m_aniPunchScale.Init(m_vPunchStartScale.x, m_vPunchEndScale.x);

    // This guard keeps a repeated Init from appending the same components to the list again.
    if (m_listRankAni.Count == 0)
    {
      PunchScaleAni punchScale = null;
      for (int i = 0; i < m_arrMedal.Length; ++i)
      {
        punchScale = GetPunchScaleAni(m_arrMedal[i]);

        if (punchScale != null)
        {
          punchScale.Init(5f, 0.5f);
          m_listRankAni.Add(punchScale);
        }
      }

      punchScale = GetPunchScaleAni(m_textRank.gameObject);
      
      if (punchScale != null)
      {
        punchScale.Init(5f, 1.0f);
        m_listRankAni.Add(punchScale);
      }
    }
  }

  public void InitBeforePunchAni()
  {
    m_aniPunchScale.gameObject.SetActive(false);
  }

  public void InitBeforeStrikeAni()
  {
    StopMyRankParticle();
    // The row is placed at the strike start offset so that PlayStrikeAni can move it back in.
    this.transform.localPosition = m_vStartAniPos;
  }

  public void PlayPunchAni(float fDelay)
  {
    // Unity cannot start a coroutine on an inactive object, so the punch is skipped in that case.
    if (gameObject.activeSelf)
    {
      StartCoroutine(PlayPunchAniAfter(fDelay));
    }
  }

  IEnumerator PlayPunchAniAfter(float fDelay)
  {
    yield return new WaitForSeconds(fDelay);
    m_aniPunchScale.gameObject.SetActive(true);
    m_aniPunchScale.Play(0.5f);
  }

  public void PlayStrikeAni(float fDelay)
  {
    if (isActiveAndEnabled)
    {
      StartCoroutine(PlayStrikeAniAfter(fDelay));
    }
  }

  IEnumerator PlayStrikeAniAfter(float fDelay)
  {
    yield return new WaitForSeconds(fDelay);
    m_aniStrike.Play(0.3f);
  }

  public void ResetPosition()
  {
    m_aniStrike.ForceEnd();
    m_aniIncrease.Init();
    m_aniPunchScale.Reset();

    foreach (PunchScaleAni punchScale in m_listRankAni)
    {
      punchScale.Reset();
    }
  }

  public void SetDataUI()
  {
    if (m_data != null)
    {
      UpdateRankUI();
      SetPoint(m_data.m_iPoint);
    }
  }

  /// <summary>
  /// For the player's row this stores the callback, shows the points and starts the animation
  /// coroutine, unless another row already holds the shared playing flag. A top row gets its full
  /// data, other rows with data get only their points, and rows without data are cleared.
  /// </summary>
  public void PlayChangeRecordAni(bool bChangeRank, 
                                  bool bChangePoint, 
                                  System.Action<bool> delChangeRankTiming)
  {
    SetHubId();
    SetBG();

    if (IsMyRank())
    {
      m_delChangeRankTiming = delChangeRankTiming;
      SetPoint(m_data.m_iPoint);

      if (isActiveAndEnabled && !UserInfo.Division.m_bPlayingRankingAni)
      {
        StartCoroutine(PlayMyRankingAniAfter(bChangeRank, bChangePoint));
      }
    }
    else if (m_bTopRankUI)
    {
      SetDataUI();
    }
    else if (m_data != null)
    {
      SetPoint(m_data.m_iPoint);
    }
    else
    {
      SetEmptyUI();
    }
  }

  public void UpdateRankUI()
  {
    SetRank(m_data.m_iRank);
  }

  public void PlayChangeRankAni(float fDelay)
  {
    StartCoroutine(PlayChangeRankAniAfter(fDelay));
  }

  /// <summary>
  /// The wait ends only when no popup is stacked and the shared animation window is open, and then
  /// the delay runs.
  /// </summary>
  IEnumerator PlayChangeRankAniAfter(float fDelay)
  {
    while (PopupCameraManager.StackSize > 0)
    { yield return null; }

    while (!UserInfo.Division.m_bInGameAnimationTime)
    { yield return null; }

    yield return new WaitForSeconds(fDelay);

    if (m_data != null)
    {
      UpdateRankUI();

      // Rank 2 plays m_listRankAni[1], the second medal. Rank 7 plays index 3, which is the rank
      // text animation when there are three medals.
      if (m_data.m_iRank < 4)
      {
        m_listRankAni[m_data.m_iRank - 1].Play(0.7f);
      }
      else
      {
        m_listRankAni[3].Play(0.7f);
      }
    }

    yield return null;
  }

  IEnumerator PlayMyRankingAniAfter(bool bChangeRank, bool bChangePoint)
  {
    // The flag is set first, so other rows calling PlayChangeRecordAni skip starting a second
    // coroutine until it is cleared at the end.
    UserInfo.Division.m_bPlayingRankingAni = true;

    while (PopupCameraManager.StackSize > 0)
    { yield return null; }

    while (UserInfo.Division.m_bPlayingIncreaseAni ||
           !UserInfo.Division.m_bInGameAnimationTime)
    { yield return null; }

    UserInfo.Division.RemoveNewEvent(DivisionNewType.NewRank);
    UserInfo.Division.RemoveAnimation(DivisionAniType.NewRank);
    UserInfo.Division.RemoveAnimation(DivisionAniType.NewPoint);

    if (bChangePoint)
    {
      Singleton<InGameProc>.Instance.PlayEffectSound(INGAME_EFFECT_SOUND.LightEffect);
      m_particle.Play();

      // The arrow normally counts from the previous point total to the current one. In default or
      // dungeon mode it instead counts from 0 to the last result's reward, keeping iEnd if there
      // is no result. For example, with a previous total of 1200, a current total of 1500 and a
      // reward of 300 in default mode, the arrow counts 0 to 300.
      int iBegin = UserInfo.Division.InGameRanking.m_iMyPrevPoint;
      int iEnd = m_data.m_iPoint;

      if (iBegin != iEnd)
      {
        if (InGameInfo.IsDefaultMode)
        {
          iBegin = 0;
          iEnd = UserInfo.LastFishRes != null ? UserInfo.LastFishRes.m_iRewardPoint : iEnd;
        }
        else if (InGameInfo.IsDungeonMode)
        {
          iBegin = 0;
          iEnd = UserInfo.LastDungeonFishRes != null ? UserInfo.LastDungeonFishRes.m_iRewardPoint : iEnd;
        }

        PlayIncreaseArrow(iBegin, iEnd);

        // The completion callback in PlayIncreaseArrow deactivates the arrow object, which ends
        // this wait.
        while (m_aniIncrease.gameObject.activeSelf)
        { yield return null; }
      }
    }

    SoundManager.Instance.StopUISound();
    SetPoint(m_data.m_iPoint);
    yield return null;

    // The callback gets true when both point and rank changed. Otherwise it gets the pending
    // NewRankByFishList flag, and the rank is redrawn immediately.
    if (bChangePoint && bChangeRank)
    {
      m_delChangeRankTiming(true);
    }
    else
    {
      bool bPlayRankAni = UserInfo.Division.CheckAni(DivisionAniType.NewRankByFishList);
      m_delChangeRankTiming(bPlayRankAni);
      UpdateRankUI();
      UserInfo.Division.RemoveAnimation(DivisionAniType.NewRankByFishList);
    }

    yield return new WaitForSeconds(0.4f);
    // The current points become the baseline for the next comparison. Clearing both flags closes
    // the animation window, so waiting coroutines stay blocked until something reopens it.
    UserInfo.Division.InGameRanking.m_iMyPrevPoint = m_data.m_iPoint;
    UserInfo.Division.m_bPlayingRankingAni = false;
    UserInfo.Division.m_bInGameAnimationTime = false;
  }

  void PlayIncreaseArrow(int iBegin, int iEnd)
  {
    m_aniIncrease.gameObject.SetActive(true);
    string strForm = "{0:n0} " + Localization.Get("#Points");

    m_aniIncrease.PlayAnimation(strForm, iBegin, iEnd, false, 
    () =>
    {
      m_aniIncrease.gameObject.SetActive(false);
    });

    Transform tnArrow = m_aniIncrease.m_imgArrow.transform;
    Vector3 vArrowPos = tnArrow.localPosition;
    // The arrow is placed just left of the first increase text, with a 0.5 gap.
    vArrowPos.x = -m_aniIncrease.m_arrMoreText[0].TotalWidth - 0.5f;
    tnArrow.localPosition = vArrowPos;

    Transform tnMore = m_aniIncrease.transform;
    Vector3 vMorePos = tnMore.localPosition;
    // m_textDummyPts holds only the points suffix, so this difference is the width of the number
    // part of the record text.
    vMorePos.x = m_textRecord.TotalWidth - m_textDummyPts.TotalWidth;
    tnMore.localPosition = vMorePos;
  }

  /// <summary>
  /// An existing PunchScaleAni is reused, and one is added only when the object has none.
  /// </summary>
  PunchScaleAni GetPunchScaleAni(GameObject obj)
  {
    PunchScaleAni punchScale = obj.GetComponent<PunchScaleAni>();

    if (punchScale == null)
    {
      punchScale = obj.AddComponent<PunchScaleAni>();
    }

    return punchScale;
  }

  public void StopMyRankParticle()
  {
    m_particle.Stop();
  }

  public void UpdateData(UserDivisionData.RankingData data)
  {
    m_data = data;
  }

  public void UpdateRankingInfo(UserDivisionData.RankingData data, bool bTopRankUI = false)
  {
    UpdateData(data);
    m_bTopRankUI = bTopRankUI;

    if (m_data == null)
    {
      SetEmptyUI();
    }
    else
    {
      UpdateUI();
    }
  }

  void UpdateUI()
  {
    m_objRow.SetActive(m_bTopRankUI);

    if (m_bTopRankUI)
    {
      m_textName.maxWidth = 20f;
      m_textRecord.maxWidth = 20f; 
      m_textName.multiline = false;
      m_textRecord.multiline = false;
      UpdateLastTime();
    }
    else
    {
      m_textName.maxWidth = 28f;
      m_textRecord.maxWidth = 28f;
      m_textName.multiline = true;
      m_textRecord.multiline = true;
      m_textLastTime.LocalizedText = string.Empty;
    }

    SetBG();
    SetHubId();
    SetDataUI();
  }

  void UpdateLastTime()
  {
    UserDivisionData.InGameRankingInfo rankInfo = UserInfo.Division.InGameRanking;

    // The label only refreshes while fishing is in the Ready state, and otherwise keeps its last
    // text.
    if (rankInfo == null ||
        Singleton<InGameProc>.Instance.m_eFishingState != FISHING_STATE.Ready)
    {
      return;
    }

    // Whole minutes are truncated and raised to at least 1, so 30 seconds shows 1 and 150 seconds
    // shows 2.
    int iMin = (int)(System.DateTime.Now - rankInfo.m_dateLastRes).TotalMinutes;

    if (iMin < 1)
    {
      iMin = 1;
    }

    m_textLastTime.LocalizedText = Localization.Get("FM_Rally_TimeAlarm2", iMin);
  }

  public bool IsMyRank()
  {
    if (m_data == null)
    {
      return false;
    }

    if (m_bTopRankUI)
    {
      return false;
    }

    return UserInfo.HubUID == m_data.m_nHubUID ? true : false;
  }

  void SetHubId()
  {
    // Hub IDs shorter than two characters show "---".
    if (m_data != null && m_data.m_strHubID.Length > 1)
    {
      m_textName.LocalizedText = m_data.m_strHubID;
    }
    else
    {
      m_textName.LocalizedText = "---";
    }
  }

  void SetRank(int iRank)
  {
    // Only the medal at index rank-1 is shown. A rank beyond the medal count hides every medal and
    // shows the number instead.
    for (int i = 0; i < m_arrMedal.Length; ++i)
    {
      if (i == iRank - 1)
      {
        UnityUtil.SetLayerRecursively(m_arrMedal[i], UnityLayer.Show_NoInput);
      }
      else
      {
        UnityUtil.SetLayerRecursively(m_arrMedal[i], UnityLayer.Hide);
      }
    }

    if (iRank > 3)
    {
      m_textRank.TextSP = iRank.ToString();
    }
    else
    {
      m_textRank.TextSP = string.Empty;
    }

    m_aniPunchScale.Reset();
  }

  void SetPoint(int iPoint)
  {
    string strPoint = string.Empty;

    // Zero or negative points show "---", while 12345 shows "12,345" plus the localized suffix,
    // with N0 following the current culture.
    if (iPoint > 0)
    {
      strPoint = string.Format("{0} {1}", iPoint.ToString("N0"), Localization.Get("#Points"));
    }
    else
    {
      strPoint = "---";
    }

    m_textRecord.TextSP = strPoint;
  }

  void SetBG()
  {
    // The background highlight appears only on the player's own non-top row.
    if (m_data == null || m_bTopRankUI)
    {
      m_objBG.SetActive(false);
    }
    else
    {
      m_objBG.SetActive(IsMyRank());
    }
  }

  void SetEmptyUI()
  {
    for (int i = 0; i < m_arrMedal.Length; ++i)
    {
      UnityUtil.SetLayerRecursively(m_arrMedal[i], UnityLayer.Hide);
    }

    // SetBG runs with the current m_data, so it hides the background when there is no data.
    SetBG();
    m_textRank.LocalizedText     = "---";
    m_textRecord.LocalizedText   = "---";
    m_textName.LocalizedText     = "---";
    m_objRow.SetActive(false);
    m_aniIncrease.gameObject.SetActive(false);
  }
}
