/*
 * Shows the popup for an item dropped on landing, with a dimmed background, the item model, a
 * title, a description and either a name or a count. Init stores the item ID and count, and
 * SetItemPos later reads them. Show only files a request with PopupPriorityManager. ShowNow
 * activates the popup, pushes its camera, rebuilds the TimeAnimations, builds the item display and
 * runs ShowAfter. Update advances four TimeAnimations each frame, and their delegates turn
 * progress v into alpha and scale and toggle activity and layers at phase edges. Hide pops the
 * camera and runs HideAfter, which dismisses the panel and invokes m_delegateClose.
 */
using UnityEngine;
using System.Collections;

public class PopupLandingDropCamera : MonoBehaviour, IPopupCamera
{
  public delegate void DelegateClose();

  /// <summary>
  /// The empty default lets HideAfter invoke the delegate with no null check.
  /// </summary>
  public DelegateClose m_delegateClose = delegate { };

  public Camera     m_cameraPopup;      // 이 팝업용 카메라

  public UIPanel    m_panel;
  public SpriteRoot m_imgBlack;
  public SpriteRoot m_imgBG;
  public UIButton   m_buttonClose;
  public SpriteText m_textTitle;
  public SpriteText m_textDesc;
  public SpriteText m_textItemName;
  public SpriteText m_textItemCount;
  public Transform  m_tmRewardPos;
  public Transform  m_tmStarGlow;
  public SpriteRoot m_imgStarGlow;

  string            m_strItemID;
  int               m_iItemCnt;
  private GameObject m_objItem;

  /// <summary>
  /// The Empty placeholders let Update tick every animation before ShowNow replaces them.
  /// </summary>
  private TimeAnimation m_aniClose   = TimeAnimation.Empty;
  private TimeAnimation m_aniBlack   = TimeAnimation.Empty;
  private TimeAnimation m_aniItemName   = TimeAnimation.Empty;
  private TimeAnimation m_aniStarGlow   = TimeAnimation.Empty;

  // TimeAnimation.DelegateAni 으로 캐스팅이 되지 않는 문제 때문에.
  private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
  {
    // The overlay reaches half opacity when fully shown (v=1 gives alpha 0.5), and it is enlarged
    // to 1.1 times full size when it appears.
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

  private void DelegateAniStarGlow(float v, TimeAnimation.Ani ani)
  {
    // The glow peaks at alpha 0.6.
    m_imgStarGlow.Color = new Color(1f, 1f, 1f, v * 0.6f);

    if (ani == TimeAnimation.Ani.BeginShow)
    {
      m_imgStarGlow.gameObject.SetActive(true);
    }
    else if (ani == TimeAnimation.Ani.EndHide)
    {
      m_imgStarGlow.gameObject.SetActive(false);
    }
  }

  void Awake()
  {
    UnityUtil.CheckRenderCamera(this, m_cameraPopup);
    m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
  }

  void Start()
  {
    m_buttonClose.scriptWithMethodToInvoke = this;
    m_buttonClose.LocalizedText = "#ButtonOK";

    // The black fade lasts 0.1 seconds and starts hidden.
    m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(DelegateAniBlack));
    m_aniBlack.HideJust();
  }

  void Update()
  {
    m_aniBlack.Update();
    m_aniClose.Update();
    m_aniItemName.Update();
    m_aniStarGlow.Update();

    // The glow spins at 45 degrees per second, about 0.75 degrees per frame at 60 fps.
    if (m_tmStarGlow.gameObject.activeSelf == true)
    {
      float rot_speed = 45f;

      m_tmStarGlow.Rotate(Vector3.forward, Time.deltaTime * rot_speed);
    }
  }

  void OnClose()
  {
    SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
    Hide();
  }

  private void DelegateAniItemName(float v, TimeAnimation.Ani ani)
  {
    m_textItemName.Color = new Color(1f, 1f, 1f, v);
    // Scale follows an ElasticIn easing of v. The text sits on the Lobby_Popup layer while
    // animating and moves to Touchable once fully shown.
    float fScale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticIn, v, 1f, 0f, 1f);
    m_textItemName.transform.localScale = new Vector3(fScale, fScale, 1f);

    if (ani == TimeAnimation.Ani.BeginShow)
    {
      m_textItemName.gameObject.SetActive(true);
      m_textItemName.gameObject.layer = UILayer.Lobby_Popup;
    }
    else if (ani == TimeAnimation.Ani.EndShow)
    {
      m_textItemName.gameObject.layer = UILayer.Touchable;
    }
    else if (ani == TimeAnimation.Ani.EndHide)
    {
      m_textItemName.gameObject.SetActive(false);
    }
  }

  private void DelegateAniClose(float v, TimeAnimation.Ani ani)
  {
    m_buttonClose.Color = new Color(1f, 1f, 1f, v);
    // This uses the same fade, scale and layer scheme as the item name, applied to the close
    // button.
    float fScale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticIn, v, 1f, 0f, 1f);
    m_buttonClose.transform.localScale = new Vector3(fScale, fScale, 1f);

    if (ani == TimeAnimation.Ani.BeginShow)
    {
      m_buttonClose.gameObject.SetActive(true);
      m_buttonClose.gameObject.layer = UILayer.Lobby_Popup;
    }
    else if (ani == TimeAnimation.Ani.EndShow)
    {
      m_buttonClose.gameObject.layer = UILayer.Touchable;
    }
    else if (ani == TimeAnimation.Ani.EndHide)
    {
      m_buttonClose.gameObject.SetActive(false);
    }
  }

  // 이 클래스의 특이한 상태 : gameObject 는 Hide 되어 있음.

  public Camera GetCamera() { return m_cameraPopup; }
  public void OnEscape()
  {
    if (D.L) Debug.Log("OnEscape");
    Hide();
  }

  public void Init(string strItemID, int iItemCnt)
  {
    m_strItemID = strItemID;
    m_iItemCnt = iItemCnt;
  }

  public void Show()
  {
    // The object stays inactive until ShowNow runs.
    gameObject.SetActive(false);
    PopupPriorityManager.ShowRequest(this);
  }

  public void ShowNow()
  {
    gameObject.SetActive(true);
    PopupCameraManager.Push(this, GetType().ToString());

    // The animations are recreated on every ShowNow, lasting 1 s, 1 s and 0.3 s.
    m_aniClose = new TimeAnimation(1f, new TimeAnimation.DelegateAni(DelegateAniClose));
    m_aniItemName = new TimeAnimation(1f, new TimeAnimation.DelegateAni(DelegateAniItemName));
    m_aniStarGlow = new TimeAnimation(0.3f, new TimeAnimation.DelegateAni(DelegateAniStarGlow));

    SetItemPos();

    StartCoroutine("ShowAfter");
  }

  void SetItemPos()
  {
    UnityEngine.Object preFab = Resources.Load("UI/PopupPanel/PopupLevelUpV2Item");

    // Any earlier item instance is destroyed first, so repeated shows don't stack models.
    if (m_objItem != null)
    {
      DestroyImmediate(m_objItem);
      m_objItem = null;
    }

    Vector3 vecObjPos = Vector3.zero;

    m_objItem = Instantiate(preFab) as GameObject;

    PopupLevelUpV2Item pItem = m_objItem.GetComponent<PopupLevelUpV2Item>();

    pItem.InitForDrop(m_strItemID, m_iItemCnt);

    m_objItem.transform.parent = m_tmRewardPos;
    m_objItem.transform.localPosition = vecObjPos;

    // This case-insensitive match keeps that one item ID at unit scale, while every other item is
    // drawn at 1.3 times.
    if (string.Compare("Ie_9001_01", m_strItemID, true) == 0)
    {
      m_objItem.transform.localScale = Vector3.one;
    }
    else
    {
      m_objItem.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }

    m_textTitle.LocalizedText = "#Landing_DropTitle";

    string strMessageBody = Localization.Get("#Landing_DropMessage", Localization.Get(m_strItemID), m_iItemCnt);

    m_textDesc.LocalizedText = strMessageBody;

    // Equipment shows its name in its grade colour and pearls use the grade 0 colour. Any other
    // item shows "x N" instead, moves the model 10 units left, and is coloured for gold or cash.
    if (GameData.IsRod(m_strItemID)
      || GameData.IsReel(m_strItemID)
      || GameData.IsLine(m_strItemID)
      || GameData.IsLure(m_strItemID)
      )
    {
      m_textItemName.gameObject.SetActive(true);
      m_textItemCount.gameObject.SetActive(false);
      m_textItemName.LocalizedText = m_strItemID;
      m_textItemName.Color = ShopInfo.GetGradeColor(ShopItemData.Create(m_strItemID).m_iGrade);
    }
    else if (GameData.IsPearl(m_strItemID))
    {
      m_textItemName.gameObject.SetActive(true);
      m_textItemCount.gameObject.SetActive(false);
      m_textItemName.LocalizedText = m_strItemID;
      m_textItemName.Color = ShopInfo.GetGradeColor(0);
    }
    else
    {
      // The glow stays hidden for count-style items, which matches ShowAfter showing the glow only
      // for equipment and pearls.
      m_aniStarGlow.HideJust();

      m_textItemCount.gameObject.SetActive(true);
      m_textItemName.gameObject.SetActive(false);
      m_textItemCount.Text = StringUtil.Format("x {0}", m_iItemCnt);

      vecObjPos.x = -10;
      m_objItem.transform.localPosition = vecObjPos;

      if (GameData.IsGold(m_strItemID))
      {
        m_textItemCount.Color = ShopInfo.colorGold_TopBar;
      }
      else if (GameData.IsCash(m_strItemID))
      {
        m_textItemCount.Color = ShopInfo.colorCash_TopBar;
      }
    }
  }

  public void Hide()
  {
    PopupCameraManager.Pop(this);
    StartCoroutine(HideAfter());
  }

  IEnumerator ShowAfter()
  {
    // Everything starts hidden, and one frame passes before the show animations begin.
    m_aniClose.HideJust();
    m_aniItemName.HideJust();
    m_aniStarGlow.HideJust();

    yield return null;

    DebugUtil.Log("ShowAfter");

    m_aniBlack.Show(true);
    m_panel.gameObject.SetActive(true);
    m_panel.BringIn();
    SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);
    m_aniClose.Show(true);

    if (GameData.IsRod(m_strItemID)
      || GameData.IsReel(m_strItemID)
      || GameData.IsLine(m_strItemID)
      || GameData.IsLure(m_strItemID)
      || GameData.IsPearl(m_strItemID)
      )
    {
      m_aniItemName.Show(true);
      m_aniStarGlow.Show(true);
    }


    // Input is locked for the first second so the intro can't be skipped by taps.
    UIManager.instance.LockInput();
    yield return new WaitForSeconds(1f);

    UIManager.instance.UnlockInput();
  }

  IEnumerator HideAfter()
  {
    yield return null;

    m_panel.Dismiss();
    m_aniBlack.Show(false);

    // The close callback fires right away, while the panel is deactivated 0.3 seconds later, after
    // the dismiss and the fade.
    m_delegateClose();

    yield return new WaitForSeconds(0.3f);
    m_panel.gameObject.SetActive(false);
  }

  static public PopupLandingDropCamera Instantiate()
  {
    // If the pooled object lacks this component, it is destroyed and null is returned.
    GameObject obj = ObjectPool.Instantiate("UI/PopupPanel/PopupLandingDropCamera");
    PopupLandingDropCamera script = obj.GetComponent<PopupLandingDropCamera>();

    if (null == script)
    {
      if (D.L) Debug.LogError("Resources.Load(PopupLandingDropCamera) -> GetComponent<PopupLandingDropCamera>() fail");
      Destroy(obj);
      return null;
    }
    else
    {
      return script;
    }
  }
}
