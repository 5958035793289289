/*
 * Shows a tip popup listing reward tiers, each with its state. Init, called once, sets the button
 * transitions. Show places the popup, pushes it onto PopupCameraManager, enables its camera and
 * builds one FishBookRewardItem per anchor in m_arrTmReward. It marks each tier by comparing the
 * tier's grade to the current grade and reward state. Escape or OnTouch calls Hide, which pops the
 * camera at once and deactivates the object a frame later rather than destroying it, since
 * Instantiate takes it from ObjectPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupFishBookTipCamera : MonoBehaviour, IPopupCamera
{
    public UIButton m_btn;
    public SpriteRoot m_img; 
    public SpriteText m_txt;
    public UIScrollList m_sclText;
    public Transform[] m_arrTmReward;
    /// <summary>
    /// Allocated on the first Show with one slot per anchor; later shows keep the array but fill
    /// every slot with a new item.
    /// </summary>
    private FishBookRewardItem[] m_arrScript = null;

    /// <summary>
    /// Not cached; GetComponent runs on each call.
    /// </summary>
    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }


    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape");
        Hide();
    }


    #region INITIALIZE

	// Use this for initialization
	void Awake() 
    {	
        
	}

    // Use this for initialization
    void Start()
    {

    }

    #endregion

    #region DELEGATE
    void OnTouch()
    {
        Hide();
    }
    #endregion

    #region SHOW & HIDE
    void Hide()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
        StartCoroutine(HideAfter());
    }

    /// <summary>
    /// Popping and disabling the camera happen immediately, so the popup stops rendering at once;
    /// the GameObject is deactivated only after one frame.
    /// </summary>
    IEnumerator HideAfter()
    {
        PopupCameraManager.Pop(this);
        GetComponent<Camera>().enabled = false;

        yield return null; // 1 Frame after

        gameObject.SetActive(false);
    }
    #endregion

    #region PUBLIC

    public void Init()
    {
        m_btn.Transitions = UnityUtil.DefaultButtonAnimation();
    }

    public void Show(FishBookData data, int iCurrRewardGrade, FishBookState eRewardState)
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        // Places the popup at the same fixed local offset on every show.
        transform.localPosition = new Vector3(2500.0f, -3500.0f, -1500.0f);

        PopupCameraManager.Push(this, GetType().ToString());
        gameObject.SetActive(true);
        GetComponent<Camera>().enabled = true;

        UnityUtil.SetRenderCamera(this);

        m_btn.scriptWithMethodToInvoke = this;
        // The button is stretched past full screen at half alpha, so it doubles as a dimmed
        // backdrop covering the screen.
        UnityUtil.SetFullSizeMore(m_btn, 1.1f);
        m_btn.Color = new Color(1f, 1f, 1f, 0.5f);

        m_txt.LocalizedText = "#FishBookRewardDesc";

        m_sclText.UpdateCamera();

        if (null == m_arrScript) m_arrScript = new FishBookRewardItem[m_arrTmReward.Length];

        for (int i = 0; i < m_arrTmReward.Length; ++i)
        {
            m_arrScript[i] = FishBookRewardItem.Instantiate("RewardInfo" + i, m_arrTmReward[i]);
            if (null == m_arrScript[i] && D.L) Debug.LogError("m_arrScript[i] null");
            
            // Tier grades start at 1; e.g. with current grade 2, tier 1 is Complete and tier 3 is
            // Disable. Tier 2 is Complete for RewardComplete, Enable for PreRewardComplete and
            // otherwise Disable.
            int iShowGrade = i + 1;
            m_arrScript[i].Init(iShowGrade, data);

            if (iShowGrade < iCurrRewardGrade) m_arrScript[i].SetRewardState(FishBookRewardUIState.Complete);
            else if (iShowGrade > iCurrRewardGrade) m_arrScript[i].SetRewardState(FishBookRewardUIState.Disable);
            else
            {
                if (eRewardState == FishBookState.RewardComplete)
                {
                    m_arrScript[i].SetRewardState(FishBookRewardUIState.Complete);
                }
                else if (eRewardState == FishBookState.PreRewardComplete)
                {
                    m_arrScript[i].SetRewardState(FishBookRewardUIState.Enable);
                }
                else
                {
                    m_arrScript[i].SetRewardState(FishBookRewardUIState.Disable);
                }
            }
        }
    }
    #endregion

    #region STATIC METHOD
    public static PopupFishBookTipCamera Instantiate()
    {
        // The object comes from ObjectPool; if it lacks this component, it is destroyed and null
        // is returned.
        GameObject objClone = ObjectPool.Instantiate("UI/PopupPanel/PopupFishBookTipCamera");
        PopupFishBookTipCamera scriptClone = objClone.GetComponent<PopupFishBookTipCamera>();
        if (null == scriptClone)
        {
            if (D.L)
            {
                Debug.LogError("Resources.Load(PopupFishBookTipCamera) -> GetComponent<PopupFishBookTipCamera>() fail");
            }

            Destroy(objClone);
            return null;
        }

        return scriptClone;
    }

    #endregion

}
