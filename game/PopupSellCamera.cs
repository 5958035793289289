/*
 * Shows a sale-price confirmation popup. Init picks which currency rows to show and fills their
 * amounts, OnYes hands the popup to m_delegateYes, and closing runs Hide. Show and Hide each defer
 * one frame through coroutines that push or pop the popup on PopupCameraManager, move the panel
 * and fade the half-transparent black overlay. HideAfter then calls m_delegateHide and destroys
 * the object after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSellCamera : MonoBehaviour, IPopupCamera
{
    public Camera m_camera;
    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public SpriteText m_textPopupTitle;
    public SpriteText m_textDesc;
    public SpriteText m_textSellTitle;
    public SpriteText m_textBtnName;
    public SpriteText m_textGold;
    public SpriteText m_textGuildGold;
    public SpriteText m_textCash;
    public SpriteText m_textGuildPoint;
    public GameObject m_objGold;
    public GameObject m_objGuildGold;
    public GameObject m_objCash;
    public GameObject m_objGuildPoint;

    /// <summary>
    /// 隱藏對話框之後執行的delegate，可設定可不設定
    /// </summary>
    public delegate void DelegateHide();
    public DelegateHide m_delegateHide = () => {
        if (D.m_bEnableLog) Debug.Log("Default hide delegate");
    };

    /// <summary>
    /// 按下Yes按鈕之後會執行的動作(必須指定)
    /// </summary>
	public delegate void DelegateYes(PopupSellCamera popup);
    /// <summary>
    /// The default only logs an error. OnYes does not hide the popup, so closing after Yes is left
    /// to the assigned delegate.
    /// </summary>
    public DelegateYes m_delegateYes = (popup) =>
    {
        if (D.m_bEnableLog) Debug.LogError("Not exist error! DelegateYes()");
    };

    TimeAnimation m_aniBlack = TimeAnimation.Empty;

    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        // Overlay alpha is half the animation value; BeginShow sizes the overlay to 1.1 times full
        // screen and enables it, and EndHide disables it.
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

    public Camera GetCamera()
    {
        return m_camera;
    }

    public void OnEscape()
    {
        if (D.m_bEnableLog) Debug.Log("OnEscape");
        OnHide();
    }

	void Start ()
    {
        UnityUtil.SetButtonScript(this);
        m_textSellTitle.LocalizedText = "#SalePrice";

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        // Start creates the fade and hides it at once; until then m_aniBlack is
        // TimeAnimation.Empty.
        m_aniBlack.HideJust();
	}

    /// <summary>
    /// Init
    /// </summary>
    public void Init(int gold, int cash, bool isGuild = false)
    {
        // Guild mode always shows the guild gold and guild point rows, even for zero amounts, and
        // hides the player currency rows.
        if (isGuild)
        {
            m_objGuildGold.SetActive(true);
            m_objGuildPoint.SetActive(true);
            m_objGold.SetActive(false);
            m_objCash.SetActive(false);

            m_textGuildGold.LocalizedText = Localization.GetRealCurrency(gold);
            m_textGuildPoint.LocalizedText = Localization.GetRealCurrency(cash);
        }
        else
        {
            m_objGuildGold.SetActive(false);
            m_objGuildPoint.SetActive(false);
            // Outside guild mode a row shows only for a positive amount: gold 100 with cash 0
            // shows the gold row alone, though both texts are still filled.
            m_objGold.SetActive(gold > 0 ? true : false);
            m_objCash.SetActive(cash > 0 ? true : false);

            m_textGold.LocalizedText = Localization.GetRealCurrency(gold);
            m_textCash.LocalizedText = Localization.GetRealCurrency(cash);
        }
    }

    void Update()
    {
        m_aniBlack.Update();
    }

    void OnYes()
	{
        // Locks input for 0.5 s before the Yes action runs; OnHide does the same before closing.
        PluginManager.LockInputTimer(0.5f);
		if (D.m_bEnableLog) Debug.Log("OnYes");
		
		// sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		m_delegateYes(this);
	}
	
	void OnHide()
	{   
        PluginManager.LockInputTimer(0.5f);
		if (D.m_bEnableLog) Debug.Log("OnHide");
		
		// sound
        SoundManager.Instance.PlayXButtonSound();
		
		Hide();
	}

    public void Show()
    {
        StartCoroutine(ShowAfter());
    }

    public void Hide()
    {
        StartCoroutine(HideAfter());
    }

    IEnumerator ShowAfter()
    {
        yield return null;

        PopupCameraManager.Push(this, this.GetType().ToString());
        m_aniBlack.Show(true);
        m_panel.BringIn();
        // sound
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
    }

    IEnumerator HideAfter()
    {
        yield return null;

        PopupCameraManager.Pop(this);
        m_panel.Dismiss();

        m_aniBlack.Show(false);

        m_delegateHide();
        // The one-second delay leaves time for the 0.2 s fade and the panel dismissal to run
        // before the object is removed.
        GameObject.Destroy(gameObject, 1f);
    }

    public static PopupSellCamera Instantiate()
    {
        Object obj = Resources.Load("UI/PopupPanel/PopupSellCamera");
        if (null == obj)
        {
            if (D.m_bEnableLog) Debug.LogError("Resources.Load(PopupSellCamera) fail");
            return null;
        }

        GameObject prefab = GameObject.Instantiate(obj) as GameObject;
        PopupSellCamera script = prefab.GetComponent<PopupSellCamera>();
        // If the clone lacks this component, the clone is destroyed and null is returned.
        if (null == script)
        {
            if (D.m_bEnableLog) Debug.LogError("Resources.Load(PopupSellCamera) -> GetComponent<PopupSellCamera>() fail");
            GameObject.Destroy(prefab);
            return null;
        }
       
        return script;
    }
}
