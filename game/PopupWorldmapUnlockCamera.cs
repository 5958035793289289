/*
 * Shows a modal popup that lists what a locked world-map area needs before it opens. Instantiate
 * loads the prefab from Resources, and Init fills the texts from a MapData, or schedules Hide when
 * it gets none. Show pushes the popup onto PopupCameraManager, brings in the panel and fades in a
 * black backdrop. Show and Hide each wait one frame in a coroutine before acting. Hide pops the
 * camera and destroys the whole GameObject, so each instance is used only once.
 */
using UnityEngine;
using System;
using System.Collections;

public class PopupWorldmapUnlockCamera : MonoBehaviour, IPopupCamera
{
  private BCryptInt __iCash = new BCryptInt(true);
  public UIPanel m_panel;
  public SpriteRoot m_imgBlack;
  public SpriteText m_textTitle;
  public SpriteText m_textCondition1;
  public SpriteText m_textCondition2;
  public SpriteText m_textDesc;
  public SpriteText m_textBtnName;
  public UIButton m_btnBuyCash;
  public UIButton m_btnFishBook;
  /// <summary>
  /// Starts as a no-op lambda, so OnYes can call it without a null check when no caller has
  /// assigned one.
  /// </summary>
  public PopupWorldmapUnlockCamera.DelegateYes m_delegateYes = (PopupWorldmapUnlockCamera p) => { };
  /// <summary>
  /// Stays an empty placeholder until Awake builds the real 0.2 second fade, which Update then
  /// drives every frame.
  /// </summary>
  private TimeAnimation m_aniBlack = TimeAnimation.Empty;
  private Action m_delReqFishBook;

  public int m_iCash
  {
    get
    {
      return this.__iCash.val;
    }
    set
    {
      this.__iCash.val = value;
    }
  }

  /// <summary>
  /// Fade callback for the backdrop. The alpha is v halved, so a fully shown backdrop has alpha
  /// 0.5, and v = 0.4 gives 0.2. BeginShow activates and resizes the backdrop, EndHide deactivates
  /// it, and every other phase only recolors it.
  /// </summary>
  private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
  {
    this.m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
    if (ani == TimeAnimation.Ani.BeginShow)
    {
      this.m_imgBlack.gameObject.SetActive(true);
      UnityUtil.SetFullSizeMore(this.m_imgBlack, 1.1f);
    }
    else
    {
      if (ani != TimeAnimation.Ani.EndHide)
        return;
      this.m_imgBlack.gameObject.SetActive(false);
    }
  }

  public Camera GetCamera()
  {
    return this.GetComponent<Camera>();
  }

  public void OnEscape()
  {
    if (D.L)
      Debug.Log("OnEscape");
    this.OnHide();
  }

  private void Awake()
  {
    // HideJust puts the new fade in its hidden state at once, so the backdrop starts inactive
    // until Show(true).
    this.m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
    this.m_aniBlack.HideJust();
  }

  private void Start()
  {
    UnityUtil.CheckRenderCamera(this, this.GetComponent<Camera>());
    UnityUtil.SetButtonScript(this);
  }

  private void Update()
  {
    this.m_aniBlack.Update();
  }

  public void Init(MapData data)
  {
    if (data == null)
    {
      // With null data no text is filled and the object is destroyed a frame later.
      this.Hide();
    }
    else
    {
      this.m_btnBuyCash.spriteText.Color = new Color(0.69f, 1f, 0.8f);
      // The same m_iReqCash also goes into the description text below, so the button label and the
      // text stay in step.
      this.m_btnBuyCash.LocalizedText = Localization.GetRealCurrency(data.m_iReqCash);
      this.m_btnFishBook.scriptWithMethodToInvoke = this;
      // The button calls OnFishBook on this script by its method name, so renaming that method
      // cuts the button off.
      this.m_btnFishBook.methodToInvoke = "OnFishBook";
      this.m_btnFishBook.LocalizedText = "#FishBookEnter";
      this.m_textTitle.LocalizedText = "#BuyMapTicketWaitTitleV2";
      this.m_textCondition1.LocalizedText = Localization.Get("#MapOpenConditionDesc1", new object[1]{ data.m_iRequiresLevel });
      this.m_textCondition2.LocalizedText = "#MapOpenConditionDesc2";
      this.m_textDesc.LocalizedText = Localization.Get("#MapOpenConditionDesc", new object[1]{ data.m_iReqCash });
    }
  }

  public void Show()
  {
    this.StartCoroutine(this.ShowAfter());
  }

  /// <summary>
  /// Waiting one frame (yield return null) means that when Show is called right after Instantiate
  /// and Init, the push and animations run after this object's Start.
  /// </summary>
  private IEnumerator ShowAfter()
  {
    yield return null;
    PopupCameraManager.Push(this, this.GetType().ToString());
    this.m_aniBlack.Show(true);
    this.m_panel.BringIn();
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
  }

  public void Hide()
  {
    this.StartCoroutine(this.HideAfter());
  }

  private IEnumerator HideAfter()
  {
    // Destroy comes last, after the pop and the dismiss. The object is gone at the end of the
    // frame, so this instance cannot be shown again.
    yield return null;
    PopupCameraManager.Pop(this);
    this.m_panel.Dismiss();
    this.m_aniBlack.Show(false);
    UnityEngine.Object.Destroy(this.gameObject);
  }

  private void OnYes()
  {
    if (D.L)
      Debug.Log("OnYes");
    this.m_delegateYes(this);
  }

  private void OnHide()
  {
    if (D.L)
      Debug.Log("OnHide");
    SoundManager.Instance.PlayXButtonSound();
    this.Hide();
  }

  /// <summary>
  /// Looks up the map through MapInfo.currentMap.m_strPreOpenMapID, not through the MapData given
  /// to Init. If the lookup fails it logs and stops before ShowSubFishBook.
  /// </summary>
  private void OnFishBook()
  {
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
    PopupFishBookCamera popup = PopupFishBookCamera.Instantiate();
    MapData map = GameData.GetMap(MapInfo.currentMap.m_strPreOpenMapID);
    if (map == null)
    {
      if (D.L)
        Debug.LogError("MapData Error. strMapID = " + MapInfo.currentMap.m_strPreOpenMapID);
      return;
    }
    popup.ShowSubFishBook(map.m_strMainFishBookID, false);
    // Replaces the fish-book popup's hide callback with a no-op.
    PopupFishBookCamera.Instance.m_delegateHide = p => { };
  }

  /// <summary>
  /// Returns null when the prefab fails to load or lacks this component. In the second case the
  /// spawned object is destroyed so it does not linger, and callers must check for null.
  /// </summary>
  public static PopupWorldmapUnlockCamera Instantiate()
  {
    UnityEngine.Object original = Resources.Load("UI/PopupPanel/PopupWorldmapUnlockCamera");
    if (original == null)
    {
      if (D.L)
        Debug.LogError("Resources.Load(PopupWorldmapUnlockCamera) fail");
      return null;
    }
    GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
    PopupWorldmapUnlockCamera component = gameObject.GetComponent<PopupWorldmapUnlockCamera>();
    if (component != null)
      return component;
    if (D.L)
      Debug.LogError("Resources.Load(PopupWorldmapUnlockCamera) -> GetComponent<PopupWorldmapUnlockCamera>() fail");
    UnityEngine.Object.Destroy(gameObject);
    return null;
  }

  public delegate void DelegateYes(PopupWorldmapUnlockCamera p);
}
