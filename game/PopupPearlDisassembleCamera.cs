/*
 * Shows one socket item in a popup, lets the player break it down into flour, plays the result,
 * and then turns the bottom button into a close button. Instantiate loads the prefab and runs
 * Init, which builds the flour counter and item views and creates two time animations. Show pushes
 * the popup onto the camera stack, fills the item and tip text, and a frame later fades in a dark
 * cover and brings in the panel. The disassemble button only hands m_data to m_delDisassemble.
 * PlayDiffFlour, called from outside with the flour change, plays the effect and counter and
 * finally sets m_bDisassembled so the same button closes. Hide pops the stack, calls m_delHide and
 * destroys the object a frame later.
 */
using UnityEngine;

public class PopupPearlDisassembleCamera : MonoBehaviour, IPopupCamera
{
    public delegate void DelegateHide();
    public DelegateHide m_delHide = null;

    public delegate void DelegateDisassemble(EquipSocketItemInfo data);
    public DelegateDisassemble m_delDisassemble = null;

    public SpriteRoot m_imgBlack;
    public UIPanel m_panel;
    public SpriteText m_textTitle;

    public Transform m_tmPearlFlour;
    public Transform m_tmItem;
    public SpriteText m_textTip1;
    public SpriteText m_textTip2;
    public SpriteText m_textBtnBottom;

    public ParticleEffect m_fxPearlDisassemble;

    public EquipSocketItemInfo m_data = null;

    private PearlFlourCountUI m_flourUI;
    private ItemInfoCommonUI m_scriptItem;
    private bool m_bDisassembled = false;
    private TimeAnimation m_aniBlack = TimeAnimation.Empty;

    private TimeAnimation m_aniGetFlour = TimeAnimation.Empty;
    private Vector3 m_posTextTip1;
    private Transform m_tmTextTip1;

    public Camera GetCamera()
    {
        return GetComponent<Camera>();
    }

    public void OnEscape()
    {
        if (D.L) Debug.Log("OnEscape. Pearl Disassemble camera.");

        OnClose();
    }

    /// 화면을 가리고 있는 스프라이트
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        // Alpha is v scaled by 0.5, so the fully shown cover is half transparent. For example, v =
        // 0.5 gives an alpha of 0.25.
        m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);
        switch( ani )
        {
        case TimeAnimation.Ani.BeginShow:
            {
                UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);

                m_imgBlack.gameObject.SetActive( true );
            }
            break;

        case TimeAnimation.Ani.EndHide :
            {
                m_imgBlack.gameObject.SetActive( false );
            }
            break;
        }
    }

    void DelegateAniGetFlour(float v, TimeAnimation.Ani ani)
    {
        // 위치
        Vector3 pos = m_posTextTip1;
        // The text drops in from 10 units below its stored rest position and settles back on it
        // with an elastic ease.
        pos.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.ElasticOut, v, 0.7f, m_posTextTip1.y-10.0f, m_posTextTip1.y );
        m_tmTextTip1.localPosition = pos;

        // 컬러
        Color c = m_textTip1.Color;
        // Fades in from alpha 0.3 to 1 over the same progress value.
        c.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.QuadraticOut, v, 0.7f, 0.3f, 1.0f );
        m_textTip1.Color = c;

        // scale
        if( v <= 0.5f )
        {
            m_tmTextTip1.localScale = Vector3.one;
        }
        else
        {
            // For v above 0.5, t runs from 0 to 0.5 and the scale is 1 + 2t(0.5 - t). It peaks at
            // 1.125 when v = 0.75 and returns to 1 when v = 1, giving a single pulse.
            float t = v - 0.5f;
            float s = 1.0f + (t * (0.5f - t) * 2.0f);
            m_tmTextTip1.localScale = Vector3.one * s;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    void Init()
    {
        // button script
        UnityUtil.SetButtonScript(this);

        m_bDisassembled = false;



        // 분해 Effect
        m_fxPearlDisassemble.SetActive(false);

        // 스크린을 꽉채워야 된다.
        UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
        // The cover is stretched past the screen by SetFullSizeMore, then re-centred vertically at
        // y = 0.
        Vector3 pos = m_imgBlack.transform.localPosition;
        pos.y = 0.0f;
        m_imgBlack.transform.localPosition = pos;

        m_tmTextTip1 = m_textTip1.transform;
        // The rest position is captured once here. DelegateAniGetFlour always offsets from this
        // value, not from wherever the text currently is.
        m_posTextTip1 = m_tmTextTip1.localPosition;

        // 가루 사용.
        UnityEngine.Object obj = Resources.Load("UI/Common/PearlFlourCountUI");
        GameObject objGO = (GameObject)GameObject.Instantiate(obj);
        objGO.name = "PearlFlourCountUI";
        objGO.transform.parent = m_tmPearlFlour;
        objGO.transform.localPosition = new Vector3(0, 0, -1);

        m_flourUI = objGO.GetComponent<PearlFlourCountUI>();
        m_flourUI.Refresh();


        // 아이템
        obj = Resources.Load("UI/Common/ItemInfoCommonUI");
        objGO = (GameObject)GameObject.Instantiate(obj);
        objGO.name = "ItemInfoCommonUI";
        objGO.transform.parent = m_tmItem;
        objGO.transform.localPosition = new Vector3(0, 0, -1);

        m_scriptItem = objGO.GetComponent<ItemInfoCommonUI>();

        // texts
        m_textTitle.LocalizedText = "#PearlDecomposition";
        m_textTip1.LocalizedText = "#PearlPowder_Make_Desc";
        m_textTip2.LocalizedText = "#PearlPowder_Make_Desc2";
        m_textBtnBottom.LocalizedText = "#Resolve";

        // animation
        m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
        // Both animations start hidden, so the first Show call plays them from the beginning.
        m_aniBlack.HideJust();

        m_aniGetFlour = new TimeAnimation(0.5f, new TimeAnimation.DelegateAni(DelegateAniGetFlour));
        m_aniGetFlour.HideJust();

        // Puts the tip text back at its rest position after any earlier offset.
        m_tmTextTip1.localPosition = m_posTextTip1;
    }

    // Update is called once per frame
    void Update()
    {
        m_aniBlack.Update();
        m_aniGetFlour.Update();
    }

    #region Button Handler
    void OnClose()
    {
        SoundManager.Instance.PlayXButtonSound();
        Hide();
    }

    // 분해하다
    void OnDisassemble()
    {
        // Input is locked for 0.5 seconds on every press, in both branches below.
        PluginManager.LockInputTimer(0.5f);

        // Before disassembly, a press only forwards m_data to m_delDisassemble. The flag is set
        // later, in WaitDiffAfter, so until then repeated presses keep calling the delegate.
        if (false == m_bDisassembled)
        {
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

            if (m_delDisassemble != null)
            {
                m_delDisassemble(m_data);
            }
        }
        else
        {
            // 닫기
            OnClose();
        }
    }
    #endregion

    public void Show()
    {
        PopupCameraManager.Push(this, GetType().ToString());
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

        m_fxPearlDisassemble.SetActive(false);
        m_bDisassembled = false;


        // With no data, the item view stays empty and tip1 keeps the localized key set in Init.
        if (m_data != null)
        {
            // 보석 보여줌.
            m_scriptItem.CreateItemInfo(m_data.m_strItemID, m_data.m_iGrade, 0, false);

            // 가루
            string text = Localization.Get("#PearlPowder_Make_Desc", GameData.LocalizationJewelleryFullName(m_data));
            m_textTip1.Text = text;
        }

        StartCoroutine(ShowAfter());
    }

    System.Collections.IEnumerator ShowAfter()
    {
        // Waits one frame, so the fade and panel entry start on the frame after Show.
        yield return null;

        m_aniBlack.Show(true);

        // panel 등장.
        m_panel.BringIn();
    }


    public void Hide()
    {
        PopupCameraManager.Pop(this);

        StartCoroutine(HideAfter());
    }

    System.Collections.IEnumerator HideAfter()
    {
        yield return null;


        m_panel.Dismiss();

        m_aniBlack.Show(false);

        // m_delHide runs before the object is destroyed in the same frame.
        if (m_delHide != null)
        {
            m_delHide();
        }

        Destroy(gameObject);
    }

    // 최종 가루값을 받았다.
    public void PlayDiffFlour(int iDiffFlour)
    {
        if (D.L) Debug.Log("PlaydiffFlour");

        // Input Lock
        UIManager.SafeLockInput();

        // 텍스트를 숨기고,
        m_textTip1.LocalizedText = string.Empty;
        // Both tips are cleared so the disassemble effect plays over an empty panel.
        m_textTip2.LocalizedText = string.Empty;

        // 분해 시작.
        m_fxPearlDisassemble.Play();
        SoundManager.Instance.PlayUISound(UI_SOUND.PlayLose);

        StartCoroutine( PlaydiffFlourAfter( iDiffFlour ) );
    }

    System.Collections.IEnumerator PlaydiffFlourAfter( int iDiffFlour )
    {
        // Waits 1.5 seconds for the effect before the item view is cleared.
        yield return new WaitForSeconds( 1.5f );

        // 분해됐으니 보석은 비우고.
        m_scriptItem.ResetNone();

        // 숫자가 오르내리고
        m_flourUI.PlayDiffFlour(iDiffFlour,
            () =>
            {
                // 애니메이션 Show
                m_aniGetFlour.HideJust();
                // The callback handed to the counter resets the get-flour animation, sets the
                // gained-flour message from iDiffFlour, and replays the animation.
                string text = Localization.Get("#PearlPowder_Get_Desc", iDiffFlour);
                m_textTip1.LocalizedText = text;
                m_aniGetFlour.Show(true);

                StartCoroutine( WaitDiffAfter() );
            }
        );
    }

    System.Collections.IEnumerator WaitDiffAfter()
    {
        // 사운드
        yield return new WaitForSeconds(0.2f);

        SoundManager.Instance.PlayUISound(UI_SOUND.ResultCoin);

        // 버튼글자를 "닫기"로 변경 얼마후에 글자 변경
        yield return new WaitForSeconds(0.3f);
        // This is 0.5 seconds after the callback in total. From here on, OnDisassemble closes the
        // popup instead of calling the delegate, and input is unlocked again.
        m_bDisassembled = true;

        m_textBtnBottom.LocalizedText = "#ButtonClose";

        // Input UnLock
        UIManager.SafeUnlockInput();
    }

	public static PopupPearlDisassembleCamera Instantiate()
	{
		UnityEngine.Object obj = Resources.Load("UI/PopupPanel/PopupPearlDisassembleCamera");
		GameObject objGO = (GameObject)GameObject.Instantiate(obj);
		PopupPearlDisassembleCamera camera = objGO.GetComponent<PopupPearlDisassembleCamera>();
		// If the prefab lacks this component, the clone is destroyed and null is returned. Init
		// runs only on success.
		if (null == camera)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupPearlDisassembleCamera) -> GetComponent<PopupPearlDisassembleCamera>() fail");
			Destroy(objGO);
			return null;
		}

		camera.Init();

		return camera;
	}
}
