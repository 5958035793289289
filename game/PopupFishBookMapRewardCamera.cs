/*
 * Shows a reward popup when a new map unlocks, with a grade mark, localized texts, a dimmed
 * backdrop, a rotating glow and particle bursts. After Instantiate, the caller runs Init with a
 * ticket and the new map id, then ShowRequest hands the popup to PopupPriorityManager. ShowNow
 * pushes it onto PopupCameraManager and activates it. One frame later, ShowAfter fades in the
 * backdrop, brings in the panel, sends the confirm for the ticket and starts the particles. Both
 * buttons, wired in Start, end in Hide, which pops the camera, destroys the object and invokes
 * m_delClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupFishBookMapRewardCamera : MonoBehaviour, IPopupCamera
{
    public UIPanel m_panel;
    public SpriteRoot m_imgBlack;
    public Transform m_tmGradeMarkPos;
    public Transform m_tmStarGlow;
    public UIButton m_btnHide;
    public UIButton m_btnGoNextMap;
    public SpriteText m_textTitle;
    public SpriteText m_textBig;
    public SpriteText m_textSmall;
    public ParticleSystem[] m_particle;
    
    private GameObject m_objRewardGrade = null;
    /// <summary>
    /// Drives the backdrop fade through DelegateAniBlack; Awake replaces the Empty placeholder
    /// before Update first uses it.
    /// </summary>
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;
    private Camera m_Camera = null;
    private string m_strTicket = null;
    private string m_strNewMapId = null;
    private static DelegateClose s_delClose;

    /// <summary>
    /// Defaults to an empty delegate so Hide can invoke it without a null check; callers assign it
    /// to learn when the popup closes.
    /// </summary>
    public DelegateClose m_delClose = delegate() { };
    public delegate void DelegateClose();

    public Camera GetCamera()
    {
        // The camera component is looked up once and cached.
        if (null == m_Camera)
        {
            m_Camera = GetComponent<Camera>();
        }

        return m_Camera;
    }

    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape");

        OnHide();
    }

    #region INITIALIZE

    /// <summary>
    /// v is scaled so a fully shown backdrop has alpha 0.5, e.g. v = 0.4 gives alpha 0.2; at
    /// BeginShow the image is stretched to 1.1 times full size and activated, and at EndHide it is
    /// deactivated.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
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
        // A 0.2 second fade; HideJust starts it fully hidden so the backdrop is invisible until
        // ShowAfter calls Show.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlack.HideJust();
    }

	// Use this for initialization
	void Start () 
    {
        // The buttons call methods by name string, so renaming OnHide or OnGoNextMap silently
        // breaks them.
        m_btnHide.scriptWithMethodToInvoke = this;
        m_btnHide.methodToInvoke = "OnHide";

        m_btnGoNextMap.scriptWithMethodToInvoke = this;
        m_btnGoNextMap.methodToInvoke = "OnGoNextMap";
        m_btnGoNextMap.LocalizedText = "#GoNextMap";
	}

    #endregion

    #region RENDER

    void Update()
    {
        if (null != m_aniBlack) m_aniBlack.Update();
        
        // Spins the glow each frame by an angle proportional to Time.deltaTime, so the speed is
        // independent of frame rate.
        m_tmStarGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);
    }

    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// Must run before the popup is shown, because ShowAfter sends m_strTicket and OnGoNextMap
    /// loads m_strNewMapId.
    /// </summary>
    public void Init(string strTicket, string strNewMapId)
    {
        m_strTicket = strTicket;
        m_strNewMapId = strNewMapId;

        SetGradeMark();
        SetText();
    }

    void SetGradeMark()
    {
        // The grade mark is loaded only on the first Init; later calls reuse it and only set its
        // grade again.
        if (null == m_objRewardGrade)
        {
            m_objRewardGrade = UnityUtil.LoadGradeMark(m_tmGradeMarkPos, Vector3.zero);
            m_objRewardGrade.transform.localScale = Vector3.one;
        }

        GradeMark grade = null;
        grade = m_objRewardGrade.GetComponent<GradeMark>();

        if (null != grade)
        {
            grade.SetGrade(4);
        }
    }

    void SetText()
    {
        m_textTitle.LocalizedText = "#PopupFishBookRewardTitle";
        m_textBig.LocalizedText = "#Congratulation";

        // The small text names the map stored in m_strPreOpenMapID of the new map's data, not the
        // new map itself; if no data is found, the id stays empty.
        MapData data = GameData.GetMap(m_strNewMapId);
        string strLastMap = string.Empty;
        if (null != data) strLastMap = data.m_strPreOpenMapID;

        string strTempLastMapName = Localization.Get(strLastMap + "_Name");

        m_textSmall.LocalizedText = Localization.Get("#NewMapOpenByFishBook", strTempLastMapName);
    }
    #endregion

    #region SHOW & HIDE & DESTORY

    public void ShowRequest()
    {
        PopupPriorityManager.ShowRequest(this);
    }

    public void ShowNow()
    {
        // The popup is registered with the camera stack before activation, and HideJust resets the
        // backdrop in case an earlier fade left it visible.
        PopupCameraManager.Push(this, GetType().ToString());

        m_aniBlack.HideJust();
        gameObject.SetActive(true);

        StartCoroutine(ShowAfter());
    }

    IEnumerator ShowAfter()
    {
        // Waits one frame after activation before the sound, fade, panel motion and server
        // confirm.
        yield return null;

        SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

        m_aniBlack.Show(true);

        m_panel.BringIn();

        // The confirm goes out only when the popup is actually displayed, not at Init.
        MapInfo.Instance.SendNewMapConfirm(m_strTicket);

        PlayParticle();
    }

    public void Hide()
    {
        StopParticle();

        PopupCameraManager.Pop(this);

        // Destroy takes effect at the end of the frame, so m_delClose still runs, after the popup
        // has left the camera stack.
        Destroy(gameObject);
        m_delClose();
    } 

    void PlayParticle()
    {
        StartCoroutine(PlayParticleAfter());
    }

    /// <summary>
    /// Plays each particle system once, each with a firework sound, 0.5 s apart; e.g. three systems
    /// start at 0, 0.5 and 1.0 s.
    /// </summary>
    IEnumerator PlayParticleAfter()
    {
        foreach (ParticleSystem p in m_particle)
        {
            p.loop = false;
            p.Play();
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(0.5f);
        }
    }

    void StopParticle()
    {
        foreach (ParticleSystem p in m_particle)
        {
            p.loop = false;
            p.Play();
        }
    }

    void OnHide()
    {
        SoundManager.Instance.PlayXButtonSound();

        Hide();
    }

    void OnGoNextMap()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonGoFishing);
        // Hide runs first, but its Destroy is deferred, so the map id is still set and the game
        // scene load still starts.
        Hide();

        MapInfo.m_strMapID = m_strNewMapId;
        LoadingCamera.BringIn(true);
        LoadingCamera.UpdateProgress(0f);
        UnityScene.GoGame();
    }

    /// <summary>
    /// Loads the prefab from Resources on each call; IsNull logs the named step, and null is
    /// returned if the load, the clone or the component lookup fails.
    /// </summary>
    public static PopupFishBookMapRewardCamera Instantiate()
    {
        Object objOriginal = Resources.Load("UI/PopupPanel/PopupFishBookMapRewardCamera");
        if (UnityUtil.IsNull("Load error", objOriginal)) return null;

        GameObject objClone = Object.Instantiate(objOriginal) as GameObject;
        if (UnityUtil.IsNull("Instantiate error", objClone)) return null;
        
        PopupFishBookMapRewardCamera scriptClone = objClone.GetComponent<PopupFishBookMapRewardCamera>();
        if (UnityUtil.IsNull("GetComponente<PopupFishBookMapRewardCamera> error", scriptClone))
        {
            return null;
        }

        return scriptClone;
    }
    #endregion
}
