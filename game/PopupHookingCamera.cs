/*
 * Runs a timed sale offer popup for one item. Instantiate loads the prefab and runs Init; the
 * caller fills the public fields and delegates, then Show hands the popup to PopupPriorityManager,
 * and ShowNow activates it, lays out gold and cash prices and buy buttons, loads the item icon and
 * starts the show animation. Every Update advances a countdown of m_fTimeLimit seconds that turns
 * red and blinks in its last 40 percent and closes the popup when it runs out. The buy and cancel
 * buttons report through m_delegateCommand, and closing goes through _Hide, which runs once, pops
 * the camera, calls m_delegateHide and destroys the object. The item detail popup pauses the
 * countdown until it closes.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupHookingCamera : MonoBehaviour, IPopupCamera
{
  public delegate void DelegateHide(PopupHookingCamera popup);
  /// <summary>
  /// The two flags tell which buy button was pressed: (true, false) for the first, (false, true)
  /// for the second, (false, false) for cancel.
  /// </summary>
  public delegate void DelegateCommand(PopupHookingCamera popup, bool yes1, bool yes2);
  public DelegateHide m_delegateHide = null;
  public DelegateCommand m_delegateCommand = null;
  public Camera m_cameraPopup = null;
  public UIPanel m_panel = null;
  public Transform m_tmItem = null;
  public Transform m_tmItemGlow = null;
  public Transform m_tmLine = null;
  public Transform m_tmItemPos = null;
  public Transform m_tmOriginPrice = null;
  public Transform m_tmSalePrice = null;
  public GameObject m_objOriginGold = null;
  public GameObject m_objSaleGold = null;
  public GameObject m_objOriginCash = null;
  public GameObject m_objSaleCash = null;
  public GameObject m_goTag = null;
  public UIPanel m_stampPanel = null;
  public SpriteRoot m_imgItemBGColor = null;
  public SpriteText m_textDummy = null;
  public SpriteText m_textItemName = null;
  public SpriteText m_textItemNameShadow = null;
  public SpriteText m_textDesc = null;
  public SpriteText m_textDiscountRate = null;
  public SpriteText m_textGoldPrice = null;
  public SpriteText m_textCashPrice = null;
  public SpriteText m_textResGold = null;
  public SpriteText m_textResCash = null;
  public SpriteText m_textBtnGoldPrice = null;
  public SpriteText m_textBtnCashPrice = null;
  public SpriteText m_textPopupTitle = null;
  public SpriteText m_textNpcDesc = null;
  public SpriteText m_textRemainTime = null;
  public UIButton m_buttonNo = null;
  public SpriteRoot m_imgBG = null;
  public SpriteRoot m_imgBlack = null;
  public UIButton m_btnOK1 = null;
  public UIButton m_btnOK2 = null;
  public PackedSprite m_imgGoldCancelLine = null;
  public PackedSprite m_imgCashCancelLine = null;
  public PackedSprite m_imgSaleBG = null;
  public PackedSprite m_imgSaleShadowBG = null;
  public PackedSprite m_imgItemGlow = null;
  public PackedSprite m_imgTimerBG = null;
  public PackedSprite m_imgTimerBar = null;
  public Vector3 m_vItemScale;
  public string m_strItemId = null;
  public string m_strItemPath = null;
  public string m_strItemAttr = null;
  public int m_iItemCount = 0;
  public int m_iLevel = 0;
  /// <summary>
  /// Sale prices per currency. A value below 1 means that currency is not offered; ShowNow checks
  /// cash first, so when both are below 1 only the gold layout is used.
  /// </summary>
  public int m_iSaleGold;
  public int m_iSaleCash;
  /// <summary>
  /// Original prices, drawn with a strike line sized to their text.
  /// </summary>
  public float m_fGold;
  public float m_fCash;
  /// <summary>
  /// Fraction shown as a percent, e.g. 0.5 is displayed as "50".
  /// </summary>
  public float m_fDiscountRate;

  private float m_fElapsedTime;
  /// <summary>
  /// Fraction of time left, from 1 down to 0; below 0.4 the bar turns red, blinks and the glow
  /// spins faster.
  /// </summary>
  private float m_fValue;
  /// <summary>
  /// Accumulates three times real time; each time it passes 0.5 the bar toggles, about every sixth
  /// of a second.
  /// </summary>
  private float m_fOnOffTimer;
  private float m_fTimeLimit;
  private Color m_timerColor;
  private bool m_bTimeBarOn = false;
  private bool m_bPauseTimer = false;
  /// <summary>
  /// Set by the first _Hide so later calls from escape, the timer or Hide do nothing.
  /// </summary>
  private bool m_bHiding = false;
  /// <summary>
  /// Loaded icon, destroyed in _Hide.
  /// </summary>
  private GameObject m_goLoadItem = null;

  /// <summary>
  /// Placeholder that Init replaces with a 0.2 second animation bound to DelegateAniBlack.
  /// </summary>
  TimeAnimation m_aniBlack = new TimeAnimation(1f, delegate(float a, TimeAnimation.Ani b) { });

  void DelegateAniBlack(float v, TimeAnimation.Ani ani)
  {
    // At full show the black backdrop is half transparent (v * 0.5). It is activated and stretched
    // to 1.1 times full screen when the show starts and deactivated once fully hidden.
    m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
    if (ani == TimeAnimation.Ani.BeginShow)
    {
      m_imgBlack.gameObject.SetActive(true);
      UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
    }
    else if (ani == TimeAnimation.Ani.EndHide)
      m_imgBlack.gameObject.SetActive(false);
  }

  #region INTERFASE_IPopupCamera
  public Camera GetCamera() { return m_cameraPopup; }

  public void OnEscape()
  {
    if (D.L) Debug.Log("OnEscape");
    Hide();
  }
  #endregion // INTERFASE_IPopupCamera

  //-------------------------------------------------------------------------------------------

  private void Init()
  {
    // Called only from Instantiate, so these are the starting values for every popup: a 60 second
    // limit, a green bar and no rod option yet.
    m_bPauseTimer = false;

    m_fElapsedTime = 0f;
    m_fValue = 0f;
    m_fOnOffTimer = 0f;
    m_fTimeLimit = 60f;
    m_timerColor = Color.green;
    m_bTimeBarOn = false;
    m_strItemAttr = null;

    UnityUtil.SetResize3x3(this);
    UnityUtil.SetButtonScript(this);

    m_buttonNo.Transitions = UnityUtil.DefaultButtonAnimation();

    // Binds the backdrop animation to this instance and puts it in its hidden state before Update
    // starts driving it.
    m_aniBlack = new TimeAnimation(0.20f, delegate(float a, TimeAnimation.Ani b) { DelegateAniBlack(a, b); });
    m_aniBlack.HideJust();
    
    UnityUtil.SetQuarterImageToCircle(m_imgSaleBG);
    UnityUtil.SetQuarterImageToCircle(m_imgSaleShadowBG);
    UnityUtil.SetQuarterImageToCircle(m_imgItemGlow);
  }

  private void AnimationBarOnOff()
  {
    m_fOnOffTimer += Time.deltaTime * 3.0f;
    if (m_fOnOffTimer > 0.5f)
    {
      m_fOnOffTimer = 0f;
      m_bTimeBarOn = !m_bTimeBarOn;
      m_imgTimerBar.Hide(m_bTimeBarOn);
    }
  }

  private void AnimationTimer()
  {
    m_fElapsedTime += Time.deltaTime;
    // Example with the 60 second limit: after 36.5 seconds the value is about 0.392, below 0.4, so
    // the bar is red and blinking, and the label shows (int)(60 - 36.5) = 23 seconds.
    m_fValue = 1.0f - (m_fElapsedTime / m_fTimeLimit);

    int iSec = (int)(m_fTimeLimit - m_fElapsedTime);
    string strTime = Localization.Get("#InduceRemainTime", iSec);

    if (m_fValue < 0.4f)
    {
      m_timerColor = Color.red;
      AnimationBarOnOff();
    }
    else
    {
      m_timerColor = Color.green;
    }

    // On expiry the timer pauses itself so the closing coroutine starts only once.
    if (m_fValue <= 0.0f)
    {
      m_fValue = 0.0f;
      m_textRemainTime.LocalizedText = "#InduceClosing";

      m_bPauseTimer = true;

      StartCoroutine(InduceClosing());
    }
    else
    {
      m_textRemainTime.LocalizedText = strTime;
    }

    UnityUtil.SetResize2x2(m_imgTimerBar, m_fValue);
    m_imgTimerBar.SetColor(m_timerColor);
  }

  private IEnumerator InduceClosing()
  {
    yield return new WaitForSeconds(0.1f);

    Hide();
  }
  //-------------------------------------------------------------------------------------------
  #region UNITY_FUNCTION

  private void Update()
  {
    m_aniBlack.Update();

    // The glow rotates twice as fast once the timer is in its red phase.
    if (m_fValue < 0.4f)
    {
      m_tmItemGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime * 2f);
    }
    else
    {
      m_tmItemGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime * 1f);
    }

    // The countdown advances on every Update while the object is active and not paused, including
    // while the item detail popup is open unless it paused it.
    if (!m_bPauseTimer)
    {
      AnimationTimer();
    }
  }
  #endregion // UNITY_FUNCTION
  //-------------------------------------------------------------------------------------------
  #region UI_EVENT

  private void OnYes1()
  {
    m_delegateCommand(this, true, false);
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
  }

  private void OnYes2()
  {
    m_delegateCommand(this, false, true);
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
  }

  private void OnNo()
  {
    m_delegateCommand(this, false, false);
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
  }
  #endregion // UI_EVENT

  //-------------------------------------------------------------------------------------------
  #region PUBLIC_FUNCTION

  public void PauseTimer(bool bPause)
  {
    m_bPauseTimer = bPause;
  }

  public void Show()
  {
    _ShowRequest();
  }

  public void Hide()
  {
    // The close sound plays on each call, even when _Hide then returns early.
    SoundManager.Instance.PlayXButtonSound();
    _Hide();
  }
  #endregion // PUBLIC_FUNCTION
  //-------------------------------------------------------------------------------------------
  #region CASTOM

  private void _ShowRequest()
  {
    if (m_delegateHide == null)
    {
      if (D.L) Debug.LogError("link is null");
    }

    if (m_delegateCommand == null)
    {
      if (D.L) Debug.LogError("link is null");
    }

    // The popup stays inactive, so it neither updates nor counts down, until ShowNow activates it.
    gameObject.SetActive(false);

    PopupPriorityManager.ShowRequest(this);
  }

  private string GetCurrencyFormat(float fPrice)
  {
    // Whole number with the current culture's group separators, e.g. 12345 becomes "12,345" in an
    // English culture.
    return string.Format("{0:n0}", fPrice);
  }

  private void ShowItemDetail()
  {
    PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
    int iGrade = 0;

    if (GameData.IsRod(m_strItemId))
    {
      // A rod gets one random option, drawn from its grade, the first time details are shown;
      // later taps reuse it.
      if (m_strItemAttr == null)
      {
        iGrade = GameData.GetItemRod(m_strItemId).m_iGrade;
        m_strItemAttr = GameData.GetRandomRodOption(iGrade);
      }

      popup.Show(m_strItemId, m_iItemCount, -1, m_strItemAttr, Box.MyKit);
    }
    else
    {
      popup.Show(m_strItemId, m_iItemCount);
    }

    // The countdown is held while the detail popup is open and resumes when that popup reports it
    // has hidden.
    m_bPauseTimer = true;

    popup.m_delHide = (PopupItemDetailCamera p) =>
    {
      m_bPauseTimer = false;
    };
  }

  public void OnItemInfo()
  {
    if (D.L) Debug.LogWarning("OnItemInfo : " + m_strItemId);
    
    ShowItemDetail();
  }

  public void ShowNow()
  {
    gameObject.SetActive(true);
    PopupCameraManager.Push(this, GetType().ToString());

    // Only rods, lures, lines and reels set a level; other items keep the earlier m_iLevel, 0 by
    // default, for the name color.
    if (GameData.IsRod(m_strItemId))
    {
      m_iLevel = GameData.GetItemRod(m_strItemId).m_iLevel;
    }
    else if (GameData.IsLure(m_strItemId))
    {
      m_iLevel = GameData.GetItemLure(m_strItemId).m_iLevel;
    }
    else if (GameData.IsLine(m_strItemId))
    {
      m_iLevel = GameData.GetItemLine(m_strItemId).m_iLevel;
    }
    else if (GameData.IsReel(m_strItemId))
    {
      m_iLevel = GameData.GetItemReel(m_strItemId).m_iLevel;
    }

    m_textItemName.SetColor(ShopInfo.GetGradeColor(m_iLevel));

    // Any earlier pending load is cancelled before the new one starts.
    ItemLoader.CancelLoadIcon(this);
    ItemLoader.LoadIcon(this, m_strItemId, delegate(IconLoadResult result)
    {
      m_goLoadItem = result.go;
      if (null == m_goLoadItem)
      {
        if (D.L) Debug.LogError("Load item error! ID=" + m_strItemId);
        return;
      }

      Transform tmLoadObject = m_goLoadItem.transform;
      tmLoadObject.parent = m_tmItemPos;
      tmLoadObject.localPosition = new Vector3(0f, 0f, -0.1f);

      tmLoadObject.localScale = new Vector3(0.85f, 0.85f, 1f);

      UnityUtil.AddSubjectOnParentPanel(m_goLoadItem);
    }, true);

    // Set OK button visibility
    Vector3 vPos = Vector3.zero;

    // Gold only: price rows and the first button are centred at x = 0, the cash parts and the
    // second button are hidden.
    if (m_iSaleCash < 1)
    {
      vPos = m_tmOriginPrice.localPosition;
      vPos.x = 0.0f;
      m_tmOriginPrice.localPosition = vPos;

      vPos = m_tmSalePrice.localPosition;
      vPos.x = 0.0f;
      m_tmSalePrice.localPosition = vPos;

      m_objOriginCash.SetActive(false);
      m_objSaleCash.SetActive(false);

      vPos = m_btnOK1.transform.localPosition;
      vPos.x = 0.0f;
      m_btnOK1.transform.localPosition = vPos;

      m_btnOK2.gameObject.SetActive(false);
    }
    else if (m_iSaleGold < 1)
    {
      vPos = m_tmOriginPrice.localPosition;
      vPos.x = -40.1f;
      m_tmOriginPrice.localPosition = vPos;

      vPos = m_tmSalePrice.localPosition;
      vPos.x = -40.1f;
      m_tmSalePrice.localPosition = vPos;

      m_objOriginGold.gameObject.SetActive(false);
      m_objSaleGold.gameObject.SetActive(false);

      vPos = m_btnOK1.transform.localPosition;
      vPos.x = 0.0f;
      m_btnOK1.gameObject.SetActive(false);

      m_btnOK2.transform.localPosition = vPos;
    }
    else
    {
      // Both currencies: cash parts and the second button are shown, and the prefab's positions
      // are kept.
      m_objOriginCash.SetActive(true);
      m_objSaleCash.SetActive(true);

      m_btnOK2.gameObject.SetActive(true);
    }

    m_textDiscountRate.Text = string.Empty + (m_fDiscountRate * 100.0f);
    m_textResGold.Text = GetCurrencyFormat(m_iSaleGold);
    m_textResCash.Text = GetCurrencyFormat(m_iSaleCash);
    m_textBtnGoldPrice.Text = GetCurrencyFormat(m_iSaleGold);
    m_textBtnCashPrice.Text = GetCurrencyFormat(m_iSaleCash);

    m_textBtnGoldPrice.Color = ShopInfo.colorGold_TopBar;
    m_textBtnCashPrice.Color = ShopInfo.colorCash_TopBar;
    m_textGoldPrice.Text = GetCurrencyFormat(m_fGold);
    m_textCashPrice.Text = GetCurrencyFormat(m_fCash);

    m_textItemName.LocalizedText = m_strItemId;
    m_textItemNameShadow.LocalizedText = m_strItemId;

    // The dummy text measures each original price so its strike line is the text width plus 16.
    Localization.SetSpriteText(m_textDummy, GetCurrencyFormat(m_fGold));
    m_imgGoldCancelLine.SetSize(m_textDummy.TotalWidth + 16f, m_imgGoldCancelLine.height);

    Localization.SetSpriteText(m_textDummy, GetCurrencyFormat(m_fCash));
    m_imgCashCancelLine.SetSize(m_textDummy.TotalWidth + 16f, m_imgCashCancelLine.height);

    m_textDesc.LocalizedText = "#EventItemInfoDESC";

    UnityUtil.SetResize3x3(m_imgGoldCancelLine);
    UnityUtil.SetResize3x3(m_imgCashCancelLine);

    // The panel animation starts in the coroutine one frame later.
    StartCoroutine(ShowAfter());
  }

  private void _Hide()
  {
    // Hiding runs once. A pending icon load is cancelled, and a loaded icon is destroyed.
    if (m_bHiding)
      return;
    m_bHiding = true;
    {
      m_imgTimerBG.gameObject.SetActive(false);
      ItemLoader.CancelLoadIcon(this);
      if (m_goLoadItem != null)
        UnityUtil.DestroyIcon(m_goLoadItem);
      // The camera is popped at once; the panel dismiss, the hide callback and destruction follow
      // in HideAfter.
      PopupCameraManager.Pop(this);
      StartCoroutine(HideAfter());
    }
  }

  private IEnumerator ShowAfter()
  {
    // wait until ui layout finished.
    yield return null;

    // pant show
    m_aniBlack.Show(true);
    m_panel.BringIn();

    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

    // stamp
    yield return new WaitForSeconds(0.30f);
    // The stamp follows the panel 0.3 seconds later.
    m_stampPanel.BringIn();
  }

  private IEnumerator HideAfter()
  {
    yield return null;

    // One frame after _Hide the panel and backdrop animate out, the owner is notified, and the
    // object is destroyed 0.5 seconds later so the dismiss can play.
    m_panel.Dismiss();
    m_aniBlack.Show(false);

    m_delegateHide(this);

    GameObject.Destroy(gameObject, 0.5f);
  }
  #endregion // CASTOM

  //-------------------------------------------------------------------------------------------
  #region VARIABLES

  public static PopupHookingCamera Instantiate()
  {
    // Returns null when the prefab cannot be loaded or has no PopupHookingCamera; in the second
    // case the created instance is destroyed first.
    UnityEngine.Object objLoad = Resources.Load("UI/PopupPanel/PopupHookingCamera");

    if (null == objLoad)
    {
      if (D.L) Debug.LogError("Resources.Load(PopupHookingCamera) fail");
      return null;
    }

    GameObject goInstance = (GameObject)GameObject.Instantiate(objLoad);
    PopupHookingCamera atInstance = goInstance.GetComponent<PopupHookingCamera>();

    if (null == atInstance)
    {
      if (D.L) Debug.LogError("Resources.Load(PopupHookingCamera) -> GetComponent<PopupHookingCamera>() fail");
      GameObject.Destroy(goInstance);
      return null;
    }

    // Init runs here, right after creation and before the caller sets any fields.
    atInstance.Init();
    return atInstance;
  }

  void OnDestroy()
  {
    ItemLoader.CancelLoadIcon(this);
  }
  #endregion // VARIABLES
}
