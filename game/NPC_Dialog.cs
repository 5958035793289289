/*
 * Drives one on-screen dialog box that shows localized NPC lines, tutorial steps and narration
 * over the game. A Show* entry point sets a mode, resets the line counter and activates the
 * object. SetNextDesc then builds a localization tag from the mode and the counter, applies an
 * input type and a visual style, and writes the text, while ShowAfter waits briefly and brings in
 * the panels that the style collected in m_listUIComponent. Each accepted tap in OnYes moves to
 * the next line until a tag is missing; the mode then decides whether to hide, advance tutorial
 * state or request a reward. Hide and AutoHide fade the overlays, dismiss the panels, deactivate
 * the object and call m_delHide, and tutorial progress lives in static UserInfo enums that this
 * code reads, steps forward and saves to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPC_Dialog : MonoBehaviour
{
    /// <summary>
    /// Seconds that taps stay ignored after a tutorial dialog opens. ShowTutorial writes this value
    /// into m_fInputLockTime each time, except for the PowerZone Appear and Introduce steps, which
    /// use 2.1 seconds instead.
    /// </summary>
    const float INPUT_FIRST_LOCK_TIME = 1.4f;

    /// <summary>
    /// Shorter lock that Update switches to once the first lock has run out, so each later accepted
    /// OnYes tap ignores input for 0.7 seconds, about 42 frames at 60 fps.
    /// </summary>
    const float INPUT_LOCK_TIME = 0.7f;

    /// <summary>
    /// Shared instance set in Awake and cleared in OnDestroy; the equip purchase callback in
    /// BuyRodForEquipTutorial clears m_delHide through it.
    /// </summary>
    public static NPC_Dialog Instance;

    /// <summary>
    /// Lock length that Update compares against; it starts at the first-lock value and drops to
    /// INPUT_LOCK_TIME after the first lock has elapsed.
    /// </summary>
    float m_fInputLockTime = INPUT_FIRST_LOCK_TIME;

	Camera m_camUI;

	/// <summary>
	/// Screen anchors placed by InitScreenPlacement; SetDescPos reparents the description panel
	/// under the center, left-bottom or right-bottom anchor depending on the text alignment.
	/// </summary>
	public Transform m_tmCenter;
	public Transform m_tmLeftBottom;
	public Transform m_tmRightBottom;
	public Transform m_tmLeft;
	public Transform m_tmRight;

	public UIPanel m_leftNpcPanel;
	public UIPanel m_rightNpcPanel;

	public UIPanel m_longDescPanel;
	public UIPanel m_shortDescPanel;
	public UIPanel m_infoPanel;
	
	public UIPanel m_descPanel;
	public UIPanel m_objPosPanel;
	public UIPanel m_npcPosPanel;
	public UIPanel m_skipPanel;

	public UIPanel m_skipSummaryPanel;
	public UIPanel m_leftNpcName;
	public UIPanel m_rightNpcName;
	
	public UIButton m_btnNextSummary;
	public UIButton m_btnPrevSummary;

	public SpriteRoot m_imgSkip;
	public SpriteRoot m_imgBlackScreen;
	public SpriteRoot m_imgBlueCircle;
	public SpriteRoot m_btnInputBlock;
	public SpriteRoot m_btnInputBlockSkill;
	public SpriteRoot m_imgDescBG;
	public SpriteRoot m_imgNpcBG;
	
	/// <summary>
	/// Line strips stretched to the full screen width in Init and InitForSkill.
	/// </summary>
	public SpriteRoot[] m_arrDescLine;
	public SpriteRoot m_imgTopLineColor;
	public SpriteRoot m_imgTopLineWhite;
	public SpriteRoot m_imgTopLineBlue;

	public Transform m_tmNpcPos;
	public GameObject m_objWarningIcon;

	/// <summary>
	/// Parents of the three face sets: set 1 is used by long dialogs through SetNPC, set 2 by short
	/// dialogs and set 3 by warning and information dialogs. Faces are shown or hidden by moving
	/// them between layers, not by deactivating them.
	/// </summary>
	public Transform m_tmNpcFace1;
	public Transform m_tmNpcFace2;
	public Transform m_tmNpcFace3;

	/// <summary>
	/// Indexed by the int value of NpcType. SetNPC checks the range and null before using set 1,
	/// but SetDialogShort, SetDialogWarning and SetDialogInfomation index sets 2 and 3 directly, so
	/// the NpcType they receive needs a non-null entry there.
	/// </summary>
	public SpriteRoot[] m_arrNpcFace1;
	public SpriteRoot[] m_arrNpcFace2;
	public SpriteRoot[] m_arrNpcFace3;

	public SpriteText m_textLeftNpcName;
	public SpriteText m_textRightNpcName;

	public SpriteText m_textLongDesc;
	public SpriteText m_textShortDesc;
	public SpriteText m_textInfoDesc;

	public SpriteText m_textNpcNameLeft;
	public SpriteText m_textNpcNameRight;

	public SpriteText m_textTempText;

	/// <summary>
	/// Text that receives the current line. SetDialogLong, SetDialogShort, SetDialogWarning and
	/// SetDialogInfomation each point it at their own text, so a style has to be applied before the
	/// line is written.
	/// </summary>
	private SpriteText m_textCurrDesc;

	public SpriteText m_textPress;

	public Transform m_tmDownloadNpcPos;
	/// <summary>
	/// Only one downloaded portrait is kept: each completed download destroys the previous one
	/// before parenting the new one under m_tmDownloadNpcPos.
	/// </summary>
	private Transform m_tmDownloadNpc;

	/// <summary>
	/// Chooses the branch taken by SetNextDesc, NextState and BringInUI; each Show* entry point
	/// sets it before asking for the first line.
	/// </summary>
	private NPC_DIALOG_MODE m_eDialogMode;

	/// <summary>
	/// Map id used for FirstReady tags and the base tag used for Custom tags, for example base
	/// "Intro" with counter 1 gives "Intro_01".
	/// </summary>
	private string m_strCurrMapId;
	private string m_strCustomTag;

    /// <summary>
    /// One-based number of the next line in the current tag family, formatted with two digits. Most
    /// branches post-increment it, so after showing a "_03" tag it holds 4. Show* entry points,
    /// NextState and SkipTutChapter put it back to 1.
    /// </summary>
    private int m_iDescNum;

    /// <summary>
    /// Update ticks both animations every frame, so they start as one-second animations with an
    /// empty callback until Init or InitForSkill replaces them with 0.2-second fades bound to
    /// DelegateAniBlack and DelegateAniBlue.
    /// </summary>
    TimeAnimation m_aniBlack = new TimeAnimation(1.0f, (v, ani) => { return; });
    TimeAnimation m_aniBlue = new TimeAnimation(1.0f, (v, ani) => { return; });
    /// <summary>
    /// Peak opacity of the black and blue overlays, set for each line before its style is applied.
    /// ActiveBlackScreen hides the black overlay when this is exactly 0 and adds the blue circle
    /// only when it is exactly 1.
    /// </summary>
    float m_fBlackScreenAlpha = 0.01f;
    /// <summary>
    /// Current alpha of the blinking press-screen text, kept between 0.3 and 1 by
    /// UpdatePressTextAni.
    /// </summary>
    float m_fTextAlpha = 1.0f;

    /// <summary>
    /// Guards Init and InitForSkill so that only the first call of either one does any work.
    /// </summary>
    private bool m_bInit = false;

    // NPC가 어떤 대사를 추가할 수 있게 해주는 기능
    // <int 대사번호, NpcParameter 파라미터> - > "Please, give me $1 count" SucceedCount = 3
    // SetNextDesc()에서 값을 null 판단과 적용을 함.
    private Dictionary<int, NpcParameterInfo> m_dicNpcParameterInfo = new Dictionary<int, NpcParameterInfo>();

    // NPC 대사가 진행됨에 따라 바뀌는 UI.(ex. 퀘스트 대사는 항상 대사창 안에 NPC 이름 표시. 튜토리얼은 한쪽에 NPC느낌으로 설명)
    private NpcDialogUISytle m_customStyle;
    
    /// <summary>
    /// Quest id that SetLinkDialog formats into its PRE and POST tags; set by ShowLinkingDialog.
    /// </summary>
    private string m_strQuestId;

    // 간단한 튜토리얼들 연계 시 씀. (설정메뉴 들어가면 무시처리)
    [HideInInspector]
    public TutorialObject m_TutorialObject;
    /// <summary>
    /// True from the point ShowAfter has finished any portrait download until HideAfter or
    /// AutoHideAfter completes.
    /// </summary>
    public bool m_bShowDialog = false;

    /// <summary>
    /// Time collected by Update while input is blocked; reset to zero when the lock is released.
    /// </summary>
    private float m_fElapsedTime = 0.0f;

    // NPC 대사 중에도 인게임 '렉'과 같은 것 방지.
    private bool m_bInputBlock = false;

    // 치트키로 스킵 후, 스킵 버튼 클릭하지 못하도록.
    private DialogInputType m_eTutInputType = DialogInputType.None;

    // 스크린 터치 안내 텍스트 깜빡거림.
    private bool m_bAlphaUp = false;

    // 튜토리얼 요약 강의.
    private GameObject m_objTutSummary;
    /// <summary>
    /// Transform of the summary object, reparented under m_objPosPanel whenever a summary image is
    /// shown.
    /// </summary>
    private Transform m_tmTutSummary;

    /// <summary>
    /// Set by the warning and information styles so that SetInGameTutText copies the next line into
    /// m_textTempText once and then clears the flag.
    /// </summary>
    private bool m_bCheckTempText = false;

    /// <summary>
    /// m_delHide runs at the end of HideAfter and AutoHideAfter; m_delCommand receives true from
    /// OnYes after the line has advanced, and false from OnNo.
    /// </summary>
    public DelegateHide m_delHide;
    public DelegateCommand m_delCommand;

    /// <summary>
    /// Panels that BringInUI shows and DismissUI dismisses as a group. Each style method clears and
    /// rebuilds it, and SetNPC and the summary image methods append to it afterwards.
    /// </summary>
    private List<UIPanel> m_listUIComponent;

    /// <summary>
    /// Speaker initials that SetLinkDialog tries in this order; the first one with an existing tag
    /// wins, so the order decides which speaker is used when several tags exist for the same line.
    /// </summary>
    private string[] m_arrNpcInitial = { "R", "C", "V", "S", "A", "D" };
    /// <summary>
    /// Initials of the previous and current speaker. When they differ at the time a long dialog is
    /// styled, SetDialogLong dismisses the name and portrait panels and brings the dialog in again
    /// after 0.3 seconds.
    /// </summary>
    private string m_strPrevNpc = string.Empty;
    private string m_strCurrNpc = string.Empty;

    public delegate void DelegateCommand(bool yes);
    public delegate void DelegateHide();

    private enum DialogStyle
    {
        None,
        Summary,
        TitleAndDesc,
        OnlyDesc,
        NPC_Talk
    }

    /// <summary>
    /// Overlay alpha is the animation value scaled by m_fBlackScreenAlpha, for example v = 0.5 with
    /// 0.75 gives 0.375. On BeginShow the black image is resized to 1.1 times the screen before it
    /// is activated; on EndHide it is deactivated.
    /// </summary>
    void DelegateAniBlack(float v, TimeAnimation.Ani ani)
    {
        m_imgBlackScreen.Color = new Color(1.0f, 1.0f, 1.0f, v * m_fBlackScreenAlpha);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);
            m_imgBlackScreen.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlackScreen.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same curve for the blue circle, sharing m_fBlackScreenAlpha with the black overlay but
    /// without resizing.
    /// </summary>
    void DelegateAniBlue(float v, TimeAnimation.Ani ani)
    {
        m_imgBlueCircle.Color = new Color(1.0f, 1.0f, 1.0f, v * m_fBlackScreenAlpha);

        if (ani == TimeAnimation.Ani.BeginShow)
        {
            m_imgBlueCircle.gameObject.SetActive(true);
        }
        else if (ani == TimeAnimation.Ani.EndHide)
        {
            m_imgBlueCircle.gameObject.SetActive(false);
        }
    }

    #region param

    /// <summary>
    /// dialog desc-index, param
    /// </summary>
    public void ResetParam()
    {
        // Entries are keyed only by line number, and the Custom branch of SetNextDesc looks them
        // up for any custom dialog, so parameters stay in effect until this clears them.
        m_dicNpcParameterInfo.Clear();
    }

    /// <summary>
    /// NPC의 대화에 파라미터를 추가
    /// 예) Succeed=2 Fail=0 일경우
    /// "Succeed=$0 Fail=$1" => Succeed=2 Fail=0
    /// </summary>
    public int AddParam(int iDescindex, object objParam)
    {
        // Finds or creates the entry for the line index and appends the value through
        // NpcParameterInfo.AddParam, returning its result. The key is the number used in a Custom
        // tag: values added for index 2 are formatted into the "Tag_02" line.
        NpcParameterInfo info = null;
        // 파라미터 추가
        if (m_dicNpcParameterInfo.ContainsKey(iDescindex) == false)
        {
            // 존재하지 않는 desc index가 추가됨
            info = new NpcParameterInfo();
            m_dicNpcParameterInfo.Add(iDescindex, info);
            info.m_iDescIndex = iDescindex;
            return info.AddParam(objParam);
        }

        info = m_dicNpcParameterInfo[iDescindex];
        return info.AddParam(objParam);
    }

    /// <summary>
    /// Returns null when nothing was added for the index; the Custom branch of SetNextDesc checks
    /// both null and an empty parameter list.
    /// </summary>
    public NpcParameterInfo GetParam(int iDescindex)
    {
        if (m_dicNpcParameterInfo.ContainsKey(iDescindex) == false)
        {
            return null;
        }

        return m_dicNpcParameterInfo[iDescindex];
    }
    #endregion

	void Awake()
	{
        // Cleared so that Init or InitForSkill does its work once for this component.
        m_bInit = false;
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

    void Start()
    {
        // Start clears parameters and resets the panel layout; when Init ran first, InitPanelUI
        // here can already use m_camUI to place the skip summary panel.
        ResetParam();

        InitPanelUI();
    }

    /// <summary>
    /// Replaces the summary object with a fresh instance loaded from Resources. The previous
    /// instance is destroyed first, and Unity performs that destruction at the end of the frame, so
    /// any kept reference to the old m_objTutSummary stops being valid after this call.
    /// </summary>
    void LoadSummaryObject()
    {
        if (D.L) Debug.Log("LoadSummaryObject");

        if (m_objTutSummary != null)
        {
            Destroy(m_objTutSummary);
        }

        var objPrefab = Resources.Load("UI/NPC_DialogPanel/TutorialSummary");
        if (objPrefab == null)
        {
            if (D.L) Debug.LogError("TutorialSummary null!");
        }
        
        m_objTutSummary = Instantiate(objPrefab) as GameObject;
        if (m_objTutSummary == null)
        {
            if (D.L) Debug.LogError("TutorialSummary gameobject null!");
        }
    }

    public void Init(Camera camera)
    {
        // The camera is set first so that Init skips its own camera lookup.
        m_camUI = camera;

        Init();
    }

    public void InitForSkill(Camera camera)
    {
        // The camera is set first so that InitForSkill skips its own camera lookup.
        m_camUI = camera;

        InitForSkill();
    }

    void InitScreenPlacement()
    {
        // Anchors the five transforms to the screen center, edges and bottom corners for the UI
        // camera. The object, NPC and info panels go to the left-center edge, from which
        // InitPanelUI and the summary image methods offset them.
        UnityUtil.SetScreenPlacement(m_camUI, m_tmCenter, SCREEN_HORIZONTAL_ALIGN.CENTER, SCREEN_VERTICAL_ALIGN.CENTER);
        UnityUtil.SetScreenPlacement(m_camUI, m_tmLeft, SCREEN_HORIZONTAL_ALIGN.LEFT, SCREEN_VERTICAL_ALIGN.CENTER);
        UnityUtil.SetScreenPlacement(m_camUI, m_tmRight, SCREEN_HORIZONTAL_ALIGN.RIGHT, SCREEN_VERTICAL_ALIGN.CENTER);
        UnityUtil.SetScreenPlacement(m_camUI, m_tmLeftBottom, SCREEN_HORIZONTAL_ALIGN.LEFT, SCREEN_VERTICAL_ALIGN.BOTTOM);
        UnityUtil.SetScreenPlacement(m_camUI, m_tmRightBottom, SCREEN_HORIZONTAL_ALIGN.RIGHT, SCREEN_VERTICAL_ALIGN.BOTTOM);

        UnityUtil.SetScreenPlacement(m_camUI, m_objPosPanel.transform, SCREEN_HORIZONTAL_ALIGN.LEFT, SCREEN_VERTICAL_ALIGN.CENTER);
        UnityUtil.SetScreenPlacement(m_camUI, m_npcPosPanel.transform, SCREEN_HORIZONTAL_ALIGN.LEFT, SCREEN_VERTICAL_ALIGN.CENTER);
        UnityUtil.SetScreenPlacement(m_camUI, m_infoPanel.transform, SCREEN_HORIZONTAL_ALIGN.LEFT, SCREEN_VERTICAL_ALIGN.CENTER);
    }

    public void Init()
    {
        // A second call to Init or InitForSkill returns here.
        if (m_bInit)
        {
            return;
        }

        m_bInit = true;

        // Camera fallback: the option popup camera inside the options scene, otherwise the camera
        // on the object tagged UICamera.
        if (m_camUI == null)
        {
            if (UnityScene.IsInOption)
            {
                m_camUI = PopupOptionV2Camera.Instance.GetCamera();
            }
            else
            {
                m_camUI = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            }
        }
        UnityUtil.SetRenderCamera(this);
        
        InitScreenPlacement();

        // Init uses the general input blocker and disables the skill one, and InitForSkill does
        // the reverse; SetDialogInputType only toggles m_btnInputBlock.
        m_btnInputBlockSkill.gameObject.SetActive(false);
        UnityUtil.SetFullSizeMore(m_btnInputBlock, 1.1f);
        
        UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);

        UnityUtil.SetFullWidth(m_imgDescBG);
        
        for (int i = 0; i < m_arrDescLine.Length; i++)
        {
            UnityUtil.SetFullWidth(m_arrDescLine[i]);
        }

        // The NPC background takes the width of the first face sprite and the height of the
        // description background.
        m_imgNpcBG.SetSize(m_arrNpcFace1[0].width, m_imgDescBG.height);

        UnityUtil.SetResize3x3(this);

        UnityUtil.SetHalfImageToBar(m_imgSkip);

        // 0.2-second fades for both overlays; HideJust puts them into the hidden state at once so
        // nothing fades in before the first line.
        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlue = new TimeAnimation(0.2f, DelegateAniBlue);
        
        m_aniBlack.HideJust();
        m_aniBlue.HideJust();

        m_iDescNum = 1;
        m_listUIComponent = new List<UIPanel>();

        // The dialog starts inactive; each Show* entry point activates it again.
        gameObject.SetActive(false);

        // The tutorial object is fetched only in game while the tutorial is unfinished;
        // NextAfterInGameTutorial and UpdateTutorialUI use it.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd
            && UnityScene.IsInGame)
        {
            m_TutorialObject = Singleton<InGameProc>.Instance.m_TutorialObject;
        }

        // The summary object is needed only in the options scene or during the tutorial; it is
        // loaded and kept on the hidden layer until a summary step shows it.
        if (UnityScene.IsInOption || UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            LoadSummaryObject();
            UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Hide);
        }

        m_textPress.LocalizedText = "#PressScreen";

        // 위에서 하면 안됨. (텍스트를 알 수 없으므로 스프라이트가 정상화되지 않음)
        InitPanelUI();

        // FirstReady is the default mode until a Show* entry point chooses another.
        m_eDialogMode = NPC_DIALOG_MODE.FirstReady;
    }

    public void InitForSkill()
    {
        if (m_bInit)
        {
            return;
        }

        m_bInit = true;

        if (m_camUI == null)
        {
            if (UnityScene.IsInOption)
            {
                m_camUI = PopupOptionV2Camera.Instance.GetCamera();
            }
            else
            {
                m_camUI = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
            }
        }
        UnityUtil.SetRenderCamera(this);

        InitScreenPlacement();

        // Skill mode enables the skill input blocker instead of the general one and loads the
        // summary object whatever the tutorial state.
        m_btnInputBlock.gameObject.SetActive(false);
        UnityUtil.SetFullSizeMore(m_btnInputBlockSkill, 1.1f);

        UnityUtil.SetFullSizeMore(m_imgBlackScreen, 1.1f);

        UnityUtil.SetFullWidth(m_imgDescBG);

        for (int i = 0; i < m_arrDescLine.Length; i++)
        {
            UnityUtil.SetFullWidth(m_arrDescLine[i]);
        }

        m_imgNpcBG.SetSize(m_arrNpcFace1[0].width, m_imgDescBG.height);

        UnityUtil.SetResize3x3(this);

        UnityUtil.SetHalfImageToBar(m_imgSkip);

        m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
        m_aniBlue = new TimeAnimation(0.2f, DelegateAniBlue);

        m_aniBlack.HideJust();
        m_aniBlue.HideJust();

        m_iDescNum = 1;
        m_listUIComponent = new List<UIPanel>();

        gameObject.SetActive(false);

        LoadSummaryObject();
        UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Hide);

        InitPanelUI();

        m_eDialogMode = NPC_DIALOG_MODE.FirstReady;
    }

    public void InitPanelUI()
    {
        // Resets the layout after each hide: face set 1 is hidden and the NPC and info panels are
        // pushed to x = 300 on their left-center anchor.
        HideNpcFaces(m_tmNpcFace1);

        m_npcPosPanel.gameObject.SetActive(false);

        m_npcPosPanel.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
        m_infoPanel.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
        // With a camera the skip summary panel sits on the bottom-right screen corner, for example
        // orthographic size 160 and aspect 1.5 give (240, -160); without one it falls back to x =
        // 300.
        if (m_camUI == null)
        {
            m_skipSummaryPanel.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
        }
        else
        {
            var transform = m_skipSummaryPanel.transform.localPosition;
            transform.x = m_camUI.orthographicSize * m_camUI.aspect;
            transform.y = -m_camUI.orthographicSize;
            m_skipSummaryPanel.transform.localPosition = transform;
        }

        m_skipSummaryPanel.gameObject.SetActive(false);
        m_skipPanel.gameObject.SetActive(false);

        // Only the Next button stays visible; SetNextSummary shows Prev again once the summary
        // pages move past Casting.
        if (m_btnPrevSummary.gameObject.activeSelf)
        {
            m_btnPrevSummary.gameObject.SetActive(false);
        }

        m_btnNextSummary.LocalizedText = "#NextSummary";
        m_btnPrevSummary.LocalizedText = "#PrevSummary";

        float parentWidth = m_imgDescBG.width;
        // Long text wraps at 55 percent of the background width, the same ratio SetDescPos uses
        // for left and right alignment.
        m_textLongDesc.maxWidth = parentWidth * 0.55f;
    }

    #region Input

    void Update()
    {
        // While blocked the press text is fully transparent and time collects; once it is strictly
        // greater than the lock length, input unblocks and later locks use the short length. A
        // 1.4-second lock lasts about 84 frames at 60 fps.
        if (m_bInputBlock)
        {
            m_textPress.Color = new Color(0.0f, 0.0f, 0.0f, 0.0f);

            m_fElapsedTime += Time.deltaTime;
            if (m_fElapsedTime > m_fInputLockTime)
            {
                m_fInputLockTime = INPUT_LOCK_TIME;
                m_bInputBlock = false;
                m_fElapsedTime = 0.0f;
            }
        }
        else
        {
            UpdatePressTextAni();
        }

        // Both overlay animations are ticked every frame, blocked or not.
        m_aniBlack.Update();
        m_aniBlue.Update();
    }

	private void UpdatePressTextAni()
	{
		// Blinking runs only for input types that accept screen taps; SetDialogInputType hides the
		// press text for the four types listed here.
		switch (m_eTutInputType)
		{
			case DialogInputType.None:
			case DialogInputType.Auto:
			case DialogInputType.OtherObject:
			case DialogInputType.ObjectAndSkipBtn:
				return;
		}

		// Alpha moves one unit per second and bounces between 0.3 and 1, so a full blink takes 1.4
		// seconds.
		if( m_bAlphaUp == false ) { m_fTextAlpha -= Time.deltaTime;	}
		else					  { m_fTextAlpha += Time.deltaTime;	}

		if(m_fTextAlpha <= 0.3f)  { m_fTextAlpha = 0.3f;	m_bAlphaUp = true; }
		else if(m_fTextAlpha>=1f) { m_fTextAlpha = 1.0f;	m_bAlphaUp = false;}

		// Fixed light-blue color, with only the alpha changing.
		m_textPress.Color = new Color(0.45f, 0.835f, 1.0f, m_fTextAlpha);
	}

    public void OnYes()
    {
        // NPC 대사 중에도 인게임 '렉'과 같은 것 방지.
        if (UnityScene.IsInOption || m_bInputBlock)
        {
            return;
        }

        // 치트키로 스킵 후, 스킵 버튼 클릭하지 못하도록.
        switch (m_eTutInputType)
        {
            case DialogInputType.Auto:
            case DialogInputType.OtherObject:
            case DialogInputType.ObjectAndSkipBtn:
                if (D.L) Debug.Log("Cancel! m_eTutInputType : " + m_eTutInputType);
                return;
        }

        // Taps reach this point only outside the options scene, after the lock has expired, and
        // for input types other than Auto, OtherObject and ObjectAndSkipBtn.
        if (D.L) Debug.Log("m_eTutInputType: " + m_eTutInputType);

        // The line is advanced first, then m_delCommand is told, then a new lock starts, so even
        // the tap that ends the dialog begins a lock.
        SetNextDesc();

        if (m_delCommand != null)
        {
            m_delCommand(true);
        }

        m_bInputBlock = true;
    }

    void OnNo()
    {
        if (m_delCommand != null)
        {
            m_delCommand(false);
        }
    }

    void SetDialogInputType(DialogInputType eType)
    {
        // In the options scene every dialog forces input type None, releases the game input lock
        // and hides the press text, whatever type was asked for.
        if (UnityScene.IsInOption)
        {
            m_eTutInputType = DialogInputType.None;
            InGameData.bInputLock = false;
            m_textPress.Hide(true);
            return;
        }

        m_eTutInputType = eType;

        switch (m_eTutInputType)
        {
            // Auto locks game input and covers the screen, but OnYes ignores taps in this mode and
            // the press text is hidden, so the next line has to be triggered from outside.
            case DialogInputType.Auto:
                InGameData.bInputLock = true;
                m_btnInputBlock.gameObject.SetActive(true);
                m_textPress.Hide(true);
                break;

            // Tap-to-continue types lock game input and enable the full-screen blocker so taps
            // land on the dialog. During the in-game tutorial they also mute sound effects, which
            // HideAfter turns back on under the same condition.
            case DialogInputType.BlackScreen:
            case DialogInputType.ScreenAndSkipBtn:
                if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd
                    && UnityScene.IsInGame)
                {
                    Singleton<InGameProc>.Instance.m_SoundObject.SetSFXState(false);
                }
                InGameData.bInputLock = true;
                m_btnInputBlock.gameObject.SetActive(true);
                m_textPress.Hide(false);
                break;

            // 현재 OtherObject는 튜토리얼 내용을 Skip하면 안됨. (치트 사용해 강제로 ObjectAndSkipBtn 설정 가)
            case DialogInputType.OtherObject:
            case DialogInputType.ObjectAndSkipBtn:
                InGameData.bInputLock = false;
                m_btnInputBlock.gameObject.SetActive(false);
                m_textPress.Hide(true);
                break;

            // None and any type not listed release the game input lock and remove the blocker, so
            // taps pass through to the game.
            default:
                InGameData.bInputLock = false;
                m_btnInputBlock.gameObject.SetActive(false);
                m_textPress.Hide(true);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Fetches the line for the current mode and counter, applies the input type, overlay opacity
    /// and style, and writes the text. Each branch decides what happens when its tag does not
    /// exist, which is how a dialog ends.
    /// </summary>
    void SetNextDesc()
    {
        string strDesc = null;
        string strLocalDataTag = null;

        switch (m_eDialogMode)
        {
            // [NEW]
            case NPC_DIALOG_MODE.FirstReady:
                // Example: map id "M1" with counter 2 gives "M1_DESC_02", and the counter becomes
                // 3 for the next tap.
                strLocalDataTag = string.Format("{0}_DESC_{1:00}", m_strCurrMapId, m_iDescNum++);

                if (Localization.IsExists(strLocalDataTag))
                {
                    strDesc = MapDesc(strLocalDataTag);
                    m_fBlackScreenAlpha = 0.75f;

                    // Input type and style are set before the text, because the style chooses
                    // which text object m_textCurrDesc points at.
                    SetDialogInputType(DialogInputType.BlackScreen);
                    SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Rachel_Large);

                    StartCoroutine(
                        SetTextDescAfter(
                            strDesc
                        )
                    );
                }
                else
                {
                    // A missing FirstReady line only hides the dialog; NextState is not called
                    // from this branch.
                    Hide();
                }
                break;

            // [NEW]
            case NPC_DIALOG_MODE.MainTitleTutorial:
                // This family ends in an underscore, for example counter 1 gives
                // "MainTitle_Tut_01_".
                strLocalDataTag = string.Format("MainTitle_Tut_{0:00}_", m_iDescNum++);

                if (Localization.IsExists(strLocalDataTag))
                {
                    strDesc = this.GetString(strLocalDataTag);
                    m_fBlackScreenAlpha = 1.0f;

                    SetDialogInputType(DialogInputType.BlackScreen);
                    SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Rachel_Large);

                    StartCoroutine(
                        SetTextDescAfter(
                            strDesc
                        )
                    );
                }
                else
                {
                    // When the title tutorial runs out of lines, HideAndNextState hides the dialog
                    // and NextState activates the title scene boat.
                    HideAndNextState();
                }

                break;

            case NPC_DIALOG_MODE.InGameTutorial:
                // SetInGameTutText both chooses the style for the current tutorial sub-step and
                // writes the text; false means no line exists, which ends the sub-step through
                // RequestRewardAndHide.
                if (SetInGameTutText() == false)
                {
                    RequestRewardAndHide();
                }
                break;

            // [NEW]
            case NPC_DIALOG_MODE.WorldMapGuide:
                // Example: counter 4 gives "WorldMap_Guide_04".
                strLocalDataTag = string.Format("WorldMap_Guide_{0:00}", m_iDescNum++);

                if (Localization.IsExists(strLocalDataTag))
                {
                    strDesc = this.GetString(strLocalDataTag);
                    m_fBlackScreenAlpha = 1.0f;

                    SetDialogInputType(DialogInputType.BlackScreen);
                    SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Rachel_Large);

                    StartCoroutine(
                        SetTextDescAfter(
                            strDesc
                        )
                    );
                }
                else
                {
                    HideAndNextState();
                }

                break;

            case NPC_DIALOG_MODE.PreQuest:
                // The current number goes to SetLinkDialog and the counter advances afterwards.
                SetLinkDialog(m_iDescNum++, true);
                break;

            case NPC_DIALOG_MODE.PostQuest:
                SetLinkDialog(m_iDescNum++, false);
                break;

            case NPC_DIALOG_MODE.Custom:
                // Custom tags are the base tag plus the two-digit counter, for example "Shop_01",
                // "Shop_02". When the next one is missing, the next queued CustomNpcDialogInfo, if
                // any, takes over with its own base tag and style, starting again at 01; with no
                // queued entry the dialog hides.
                strLocalDataTag = string.Format("{0}_{1:00}", m_strCustomTag, m_iDescNum++);
                // 설명이 없으면 기본으로 치환한다.
                if (Localization.IsExists(strLocalDataTag))
                {
                }
                else
                {
                    // Numbering restarts for the next queued entry. Example: queue [A, B], lines
                    // A_01 and A_02 exist, A_03 does not, so B's first line "B_01" is shown on
                    // that same tap.
                    m_iDescNum = 1;

                    CustomNpcDialogInfo info = null;
                    if (m_queueCustomDlgInfo.Count > 0)
                    {
                        info = m_queueCustomDlgInfo.Dequeue();
                    }

                    if (info != null)
                    {
                        m_strCustomTag = info.m_strBaseTag;
                        m_customStyle = info.m_style;

                        strLocalDataTag = string.Format("{0}_{1:00}", m_strCustomTag, m_iDescNum++);
                        var bOK = Localization.IsExists(strLocalDataTag);
                    }
                    else
                    {
                        Hide();
                        break;
                    }
                }

                // Reached both for a continuing line and for the first line of a newly dequeued
                // entry.
                if (Localization.IsExists(strLocalDataTag))
                {
                    strDesc = GetString(strLocalDataTag);
                    // The counter was already incremented, so one less is the number in the tag:
                    // the line "Shop_03" uses the parameters added for index 3, which are passed
                    // to string.Format with the localized text.
                    NpcParameterInfo paramInfo = GetParam(m_iDescNum - 1);
                    if(paramInfo != null && paramInfo.m_objParams.Count > 0)
                    {
                        strDesc = string.Format(strDesc, paramInfo.GetParam());
                    }

                    // A custom style supplies the overlay opacity, the input type and the layout,
                    // including the NPC, for every line of its entry.
                    m_fBlackScreenAlpha = m_customStyle.m_fBgAlpha;
                    SetDialogInputType(m_customStyle.eInputType);
                    SetDialogStyle(m_customStyle.eType, m_customStyle.eDescAlign, m_customStyle.eNpcType);

                    StartCoroutine(
                        SetTextDescAfter(
                            strDesc
                        )
                    );
                }
                else
                {
                    Hide();
                }

                break;
        }
    }
    
    IEnumerator SetTextDescAfter(string strDesc)
    {
        // StartCoroutine runs a coroutine up to its first yield at once, so the text is assigned
        // during the call itself and the coroutine then ends one frame later.
        m_textCurrDesc.LocalizedText = strDesc;
        yield return null;
    }

    private void SetQuestNPC(out NpcType eNpcType, out DescAlignment eAlignment)
    {
        // R maps to the large Rachel portrait with right-aligned text; S, C, V, A and D map to
        // their NPCs with left-aligned text; any other value gives no NPC and centered text.
        switch (m_strCurrNpc)
        {
            case "R":
                eNpcType = NpcType.Rachel_Large;
                eAlignment = DescAlignment.Right;
                break;
            case "S":
                eNpcType = NpcType.Steve;
                eAlignment = DescAlignment.Left;
                break;
            case "C":
                eNpcType = NpcType.Camilla;
                eAlignment = DescAlignment.Left;
                break;
            case "V":
                eNpcType = NpcType.Victor;
                eAlignment = DescAlignment.Left;
                break;
            case "A":
                eNpcType = NpcType.Alexa;
                eAlignment = DescAlignment.Left;
                break;
            case "D":
                eNpcType = NpcType.Dominique;
                eAlignment = DescAlignment.Left;
                break;
            default:
                eNpcType = NpcType.None;
                eAlignment = DescAlignment.Center;
                break;
        }
    }

    private void SetLinkDialog(int descNum, bool bPre)
    {
        string questId = this.m_strQuestId;

        string baseTag = null;
        string localTag = null;
        string desc = null;

        NpcType npc = NpcType.None;
        DescAlignment alignment = DescAlignment.Left;
        
        bool set = false;

        if (bPre)
        {
            baseTag = string.Format("#{0}_PRE_{1:00}", questId, descNum);
        }
        else
        {
            baseTag = string.Format("#{0}_POST_{1:00}", questId, descNum);
        }

        // The loop writes each initial into m_strCurrNpc as it tries it, so after a full loop with
        // no match m_strCurrNpc holds the last initial.
        for (int i = 0; i < m_arrNpcInitial.Length; i++)
        {
            m_strCurrNpc = m_arrNpcInitial[i];

            localTag = string.Format("{0}_{1}", baseTag, m_strCurrNpc);
            if (D.L) Debug.Log("Tag : " + localTag);

            if (Localization.IsExists(localTag))
            {
                SetQuestNPC(out npc, out alignment);
                desc = Localization.Get(localTag);
                if (D.L)
                {
                    Debug.LogWarning("strDesc - " + i + ", " + desc);
                }

                if (desc != null)
                {
                    m_fBlackScreenAlpha = 0.75f;

                    SetDialogInputType(DialogInputType.BlackScreen);
                    // SetDialogStyle compares m_strPrevNpc with the new speaker here, before the
                    // previous speaker is overwritten below.
                    SetDialogStyle(DialogType.Long, alignment, npc);

                    StartCoroutine(
                        SetTextDescAfter(
                            desc
                        )
                    );

                    set = true;
                }

                // Recorded after styling so that the next line with the same speaker keeps the
                // name and portrait panels in place instead of bringing them in again.
                m_strPrevNpc = m_strCurrNpc;
                break;
            }
        }

        // NPC의 '_숫자'로 대사를 끝냈는데, 뒤에 NPC 이니셜 없이 단순 - 또는 * 표기로 퀘스트 특징 기획을 존재할 경우가 있다.
        // (ex. 에블런 태풍 퀘스트 전, 사라진 청년 설명)
        if (set == false) 
        {
            // A line may exist without a speaker suffix; it is shown centered with no NPC.
            // Clearing the previous speaker makes the following speaker line bring its panels in
            // again.
            m_strPrevNpc = string.Empty;

            if (Localization.IsExists(baseTag))
            {
                desc = Localization.Get(baseTag);
                if (desc != null)
                {
                    m_fBlackScreenAlpha = 0.75f;

                    SetDialogInputType(DialogInputType.BlackScreen);
                    SetDialogStyle(DialogType.Long, DescAlignment.Center, NpcType.None);

                    StartCoroutine(
                        SetTextDescAfter(
                            desc
                        )
                    );
                }
            }
            else
            {
                // Neither a speaker tag nor the bare tag exists, which ends the quest dialog.
                Hide();
            }
		}
    }

    private void SetContestCheerMsg()
    {
        // Does nothing outside Contest mode.
        if (m_eDialogMode != NPC_DIALOG_MODE.Contest)
        {
            return;
        }

        string strDesc = null;
        string strLocalDataTag = null;

        // The counter is not advanced here; ShowContestCheer picks it at random, so each showing
        // displays exactly one message.
        strLocalDataTag = string.Format("#ContestCheerMsg{0:00}", m_iDescNum);
        strDesc = GetString(strLocalDataTag);
        m_fBlackScreenAlpha = 0.0f;

        // Input type None and zero opacity leave the game playable under the message.
        SetDialogInputType(DialogInputType.None);
        SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);

        // A result equal to the tag itself, ignoring case, is taken as no text and hides the
        // dialog.
        if (string.Compare(strDesc, strLocalDataTag, true) != 0)
        {
            Localization.SetSpriteText(m_textCurrDesc, strDesc);
        }
        else
        {
            Hide();
        }
    }
        
    private void SetInGameInfoDesc()
    {
        if (m_eDialogMode != NPC_DIALOG_MODE.InGameInfo)
        {
            return;
        }

        string strDesc = null;
        string strLocalDataTag = null;

        // Unlike the title tutorial family, this tag has no trailing underscore, for example
        // "MainTitle_Tut_01".
        strLocalDataTag = string.Format("MainTitle_Tut_{0:00}", m_iDescNum++);
        strDesc = GetString(strLocalDataTag);
        m_fBlackScreenAlpha = 0.0f;
        
        SetDialogInputType(DialogInputType.None);
        SetDialogStyle(DialogType.Infomation, NpcType.Rachel_Small);

        if (string.Compare(strDesc, strLocalDataTag, true) != 0)
        {
            Localization.SetSpriteText(m_textCurrDesc, strDesc);
        }
        else
        {
            Hide();
        }
    }

    private string GetTitleTag(string str)
    {
        // Appends "_Title" to the given tag.
        return string.Format("{0}_Title", str);
    }

    private string GetDescTag(string str)
    {
        // Appends "_Msg" to the given tag.
        return string.Format("{0}_Msg", str);
    }

    /// <summary>
    /// Each Casting sub-step sets the input type, tag, overlay opacity and style in one place and
    /// returns the tag for SetInGameTutText. The counter numbers lines within the sub-step, so
    /// "Tut_Casting_01", "Tut_Casting_02" and so on follow taps until one is missing.
    /// </summary>
    private string GetInGameCastingTutDesc()
    {
        string strLocalDataTag = string.Empty;

        switch (UserInfo.eCurrInGameCastingTut)
        {
            case UserInfo.InGameCastingTutorial.Summary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Casting_{0:00}_Summary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                // Summary steps show no NPC and pass the skip flag, which adds the skip summary
                // panel only inside the options scene.
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;

            case UserInfo.InGameCastingTutorial.HitGage:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_HitGage_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameCastingTutorial.Casting:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Casting_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameCastingTutorial.Complete:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Casting_{0:00}_Complete", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                // The save is requested while the completion line is being built, once for each
                // such line; SaveCurrentInGameTutorial returns early for the chapter once
                // IsInGameTutorialFirst reports false.
                SaveCurrentInGameTutorial();
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGameReelingTutDesc()
    {
        string strLocalDataTag = string.Empty;

        switch (UserInfo.eCurrInGameReelingTut)
        {
            // Fighting only sets the input type and leaves the tag empty.
            case UserInfo.InGameReelingTutorial.Fighting:
                SetDialogInputType(DialogInputType.OtherObject);
                break;

            case UserInfo.InGameReelingTutorial.Summary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Reeling_{0:00}_Summary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;
            
            case UserInfo.InGameReelingTutorial.ReelPress:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Reeling_{0:00}_Press", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameReelingTutorial.ReelRelease:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Reeling_{0:00}_Release", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameReelingTutorial.HighTension:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_HighTension_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Warning, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameReelingTutorial.LowTension:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_LowTension_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Warning, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameReelingTutorial.Start:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Reeling_{0:00}_Start", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                // Start centers the short text under the small Rachel face.
                SetDialogStyle(DialogType.Short, DescAlignment.Center, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameReelingTutorial.Complete:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Reeling_{0:00}_Complete", m_iDescNum++);
                m_fBlackScreenAlpha = 0.85f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Rachel_Large);
                // Reeling completion is saved here; RequestRewardAndHide additionally requests a
                // reward once this step's lines run out.
                SaveCurrentInGameTutorial();
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGameEquipTutDesc()
    {
        string strLocalDataTag = string.Empty;

        switch (UserInfo.eCurrInGameEquipTut)
        {
            case UserInfo.InGameEquipTutorial.EnterShop:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Equip_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                // Entering the shop uses the short panel on the right with the skip flag.
                SetDialogStyle(DialogType.Short, DescAlignment.Right, NpcType.Rachel_Small, true);
                break;

            case UserInfo.InGameEquipTutorial.Introduce:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Shop_{0:00}_Introduce", m_iDescNum++);
                m_fBlackScreenAlpha = 0.85f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Rachel_Large, true);
                break;

            case UserInfo.InGameEquipTutorial.Select:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Shop_{0:00}_Help", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Right, NpcType.Rachel_Small, true);
                // Places the short panel for the Select step: the first UI camera's local position
                // raised by 14, with depth 495 beyond the top outline of the shop header. The
                // style is applied first, so the short panel is already active and
                // SetShortPanelPos brings the dialog in again if the position changed.
                Vector3 vWorldPosition = UIManager.instance.uiCameras[0].camera.transform.localPosition;
                vWorldPosition.y += 14f;
                var zTranStart = PopupShopV7Camera.Instance.m_imgHeadShopOutlineTop.transform.position.z;
                vWorldPosition.z = zTranStart + 495;
                SetShortPanelPos(vWorldPosition);
                break;

            case UserInfo.InGameEquipTutorial.Desc:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Shop_{0:00}_Desc", m_iDescNum++);
                m_fBlackScreenAlpha = 0.85f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Rachel_Large, true);
                break;

            case UserInfo.InGameEquipTutorial.Complete:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Equip_{0:00}_Complete", m_iDescNum++);
                m_fBlackScreenAlpha = 0.85f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Rachel_Large);
                // No save is made here; equip completion is saved through
                // SaveInGameEquipTutorialComplete.
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGameJerkingTutDesc()
    {
        string strLocalDataTag = string.Empty;
        // Default short panel position for every Jerking line; the Jerking step below moves it
        // down to y = -24.
        SetShortPanelPos(new Vector3(0.0f, 10.0f, 5.0f));

        switch (UserInfo.eCurrInGameJerkingTut)
        {
            case UserInfo.InGameJerkingTutorial.Fighting:
                SetDialogInputType(DialogInputType.OtherObject);
                break;

            case UserInfo.InGameJerkingTutorial.Start:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Jerking_{0:00}_Start", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Center, NpcType.Rachel_Small, true); 
                // The Start step also advances the scene's day-night cycle each time one of its
                // lines is built.
                Singleton<InGameProc>.Instance.NextDayNightCycle();
                break;

            case UserInfo.InGameJerkingTutorial.PreSummary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Jerking_{0:00}_Introduce", m_iDescNum++);
                m_fBlackScreenAlpha = 0.85f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Rachel_Large);
                break;

            case UserInfo.InGameJerkingTutorial.Summary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Jerking_{0:00}_Summary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;
		
            case UserInfo.InGameJerkingTutorial.HighTension:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_HighTension_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Warning, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameJerkingTutorial.LowTension:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_LowTension_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Warning, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameJerkingTutorial.Jerking:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Jerking_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetShortPanelPos(new Vector3(0.0f, -24.0f, 5.0f));
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameJerkingTutorial.Reeling:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Jerking_Reeling_{0:00}", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Rachel_Small);
                break;

            case UserInfo.InGameJerkingTutorial.Complete:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Jerking_{0:00}_Complete", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Rachel_Large);
                SaveCurrentInGameTutorial();
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGamePowerZoneTutDesc()
    {
        string strLocalDataTag = string.Empty;
        // Default short panel position for every PowerZone line.
        SetShortPanelPos(new Vector3(0.0f, 10.0f, 5.0f));

        switch (UserInfo.eCurrInGamePowerZoneTut)
        {
            case UserInfo.InGamePowerZoneTutorial.Start:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Start", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Left, NpcType.Rachel_Small, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.Appear:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Appear", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.Introduce:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Introduce", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.Summary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Summary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.Fail:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Fail", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Warning, DescAlignment.Left, NpcType.Steve, true);
                break;

            // Both pre-drag steps share the "Tut_Dragging_NN_Desc" family.
            case UserInfo.InGamePowerZoneTutorial.PreExPowerZone1:
            case UserInfo.InGamePowerZoneTutorial.PreExPowerZone2:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Desc", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.ExPowerZone:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Release", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.FirstSuccess:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_FirstSuccess", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGamePowerZoneTutorial.Success:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Dragging_{0:00}_Success", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve, true);
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGameStunTutDesc()
    {
        string strLocalDataTag = string.Empty;
        // Stun lines use the same height but a deeper z of 25 for the short panel.
        SetShortPanelPos(new Vector3(0.0f, 10.0f, 25.0f));

        switch (UserInfo.eCurrInGameStunTut)
        {
            case UserInfo.InGameStunTutorial.Introduce:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_ComboIntroduce", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve);
                break;

            case UserInfo.InGameStunTutorial.ComboSummary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_ComboSummary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;

            case UserInfo.InGameStunTutorial.PreSummary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Introduce", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Steve, true);
                break;	

            case UserInfo.InGameStunTutorial.Summary:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Summary", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.None, true);
                break;

            case UserInfo.InGameStunTutorial.Relax:
                // Relax uses Auto input: the screen is blocked and taps are ignored, so this line
                // has to be moved on from outside the dialog.
                SetDialogInputType(DialogInputType.Auto);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Relax", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Right, NpcType.Steve, true);
                break;

            case UserInfo.InGameStunTutorial.InduceConsecutiveSpins:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_InduceCombo", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Right, NpcType.Steve, true);
                break;

            case UserInfo.InGameStunTutorial.FirstExConsecutiveSpins:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_UseCombo", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Left, NpcType.Steve, true);
                // The first combo step also advances the day-night cycle and starts rain each time
                // one of its lines is built.
                Singleton<InGameProc>.Instance.NextDayNightCycle();
                Singleton<InGameProc>.Instance.ActiveRain(true);
                break;

            case UserInfo.InGameStunTutorial.ExConsecutiveSpins:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_UseCombo", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGameStunTutorial.PostExConsecutiveSpins:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_ComboSuccess", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Left, NpcType.Steve, true);
                break;

            case UserInfo.InGameStunTutorial.Use:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Use", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Steve);
                break;

            case UserInfo.InGameStunTutorial.Reeling:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Reeling", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Steve);
                // The Reeling step turns on the scene's lightning object.
                Singleton<InGameProc>.Instance.m_objLightning.SetActive(true);
                break;

            case UserInfo.InGameStunTutorial.PreRealFighting:
                SetDialogInputType(DialogInputType.OtherObject);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_RealFighting", m_iDescNum++);
                m_fBlackScreenAlpha = 0.0f;
                SetDialogStyle(DialogType.Short, NpcType.Steve);
                break;

            case UserInfo.InGameStunTutorial.Complete:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Complete", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                // This overload defaults to left alignment.
                SetDialogStyle(DialogType.Long, NpcType.Steve);
                SaveCurrentInGameTutorial();
                break;

            case UserInfo.InGameStunTutorial.Reward:
                SetDialogInputType(DialogInputType.BlackScreen);
                strLocalDataTag = string.Format("Tut_Stun_{0:00}_Reward", m_iDescNum++);
                m_fBlackScreenAlpha = 1.0f;
                SetDialogStyle(DialogType.Long, DescAlignment.Right, NpcType.Rachel_Large);
                break;
        }

        return strLocalDataTag;
    }

    private string GetInGameTutEndDesc()
    {
        string strLocalDataTag = string.Empty;

        // An end line is built only when the whole tutorial has finished; otherwise the tag stays
        // empty.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            SetDialogInputType(DialogInputType.BlackScreen);
            strLocalDataTag = string.Format("Tut_{0:00}_End", m_iDescNum++);
            m_fBlackScreenAlpha = 1.0f;
            SetDialogStyle(DialogType.Long, DescAlignment.Center, NpcType.None, true);
        }

        return strLocalDataTag;
    }

    private bool SetInGameTutText()
    {
        // Getting the tag also applies the sub-step's input type, overlay opacity and style as
        // side effects, so m_textCurrDesc already points at the right text below.
        string strLocalDataTag = this.GetInGameTutorialTag();
        string desc = string.Empty;
        
        desc = strLocalDataTag;
        if (Localization.IsExists(desc))
        {
            Localization.SetSpriteText(m_textCurrDesc, desc);
            // Warning and information styles set this flag so their text is also copied into
            // m_textTempText.
            if (m_bCheckTempText)
            {
                SetTempText(m_textCurrDesc);
                m_bCheckTempText = false;
            }
            return true;
        }
        if (D.L) Debug.LogWarning("IsExists false : " + desc);

        return false;
    }

    private string GetInGameTutorialTag()
    {
        var strLocalDataTag = string.Empty;
		// UserInfo.eCurrInGameTutorial에 따라 strLocalDataTag가 결정되기 때문에,
		// 여기서 분기를 만들어 주도록 효율적으로 switch
		switch (UserInfo.eCurrInGameTutorial)
		{
			case UserInfo.InGameTutorialV2.InGameCasting	: strLocalDataTag = GetInGameCastingTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGameReeling	: strLocalDataTag = GetInGameReelingTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGameEquip		: strLocalDataTag = GetInGameEquipTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGameJerking	: strLocalDataTag = GetInGameJerkingTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGamePowerZone	: strLocalDataTag = GetInGamePowerZoneTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGameStun		: strLocalDataTag = GetInGameStunTutDesc();  break;
			case UserInfo.InGameTutorialV2.InGameTutorialEnd: strLocalDataTag = GetInGameTutEndDesc();  break;
		}
        return strLocalDataTag;
    }

    private string GetString(string strDescTag)
    {
        // Both helpers return Localization.Get for the tag unchanged.
        return Localization.Get(strDescTag);
    }

    private string MapDesc(string strDescTag)
    {
        return Localization.Get(strDescTag);
    }

    public void ActiveNPC_Dialog(bool bActive)
    {
        // Turns the dialog object on or off without touching panels, input state or overlays.
        gameObject.SetActive(bActive);
    }
    
    public void RequestRewardAndHide()
    {
        // Any chapter other than Reeling, or Reeling before its Complete step, simply hides.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameReeling)
        {
            Hide();
        }
        else if (UserInfo.eCurrInGameReelingTut != UserInfo.InGameReelingTutorial.Complete)
        {
            Hide();
        }
        else
        {
            // Only after the Reeling Complete lines does the dialog request the reward, hiding
            // when the response arrives.
            FishingReqEventReward req = new FishingReqEventReward();
            req.m_strEventID = "EV_TUT_1";
            req.m_bDoNotSessionClear = true;

            PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
            {
                if (res.IsReturnFail)
                {
                    // -3 only logs and leaves the dialog open; -4 shows the error and hides; other
                    // failures show the error and leave it open.
                    if (res.IsReturn(-3))
                    {
                        if (D.L) Debug.Log("Request fail!");
                    }
                    else if (res.IsReturn(-4))
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                        Hide();
                    }
                    else
                    {
                        PopupCamera.ShowProtocolErrorMsg(res);
                    }
                }
                else
                {
                    if (D.L) Debug.Log("Success reward");
                    Hide();
                }
            });
        }
    }

    public void HideAndNextState()
    {
        if (D.L) Debug.LogWarning("HideAndNextState");
        // Only starts when the object is active in the hierarchy, because a coroutine cannot start
        // on an inactive one.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(HideAndNextAfter());
        }
        else
        {
            if (D.L) Debug.LogWarning("Already hide");
        }
    }

    IEnumerator HideAndNextAfter()
    {
        // The press text is cleared first and the hide waits one frame.
        m_textPress.Text = string.Empty;

        yield return null;

        // Hide starts its own coroutine, so NextState runs in the same frame while the fade-out is
        // still going.
        Hide();
        NextState();

        yield return new WaitForSeconds(0.5f);
    }

    public void NextState()
    {
        m_iDescNum = 1;

        switch (m_eDialogMode)
        {
            case NPC_DIALOG_MODE.FirstReady:
                Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Ready);
                break;
            case NPC_DIALOG_MODE.MainTitleTutorial:
            case NPC_DIALOG_MODE.WorldMapGuide:
                // Expects an object named MainTitleScene with that component in the loaded scene.
                MainTitleScene titleScene = GameObject.Find("MainTitleScene").GetComponent<MainTitleScene>();
                titleScene.ActiveBoat();
                break;
            case NPC_DIALOG_MODE.InGameTutorial:
                NextAfterInGameTutorial();
                break;
        }
    }

    /// <summary>
    /// Moves the current chapter's sub-step enum forward by one; reaching Max refreshes the
    /// tutorial UI and moves to the next chapter.
    /// </summary>
    void NextAfterInGameTutorial()
    {
        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameCasting:
                if (D.L) Debug.Log("Prev CastingTut : " + UserInfo.eCurrInGameCastingTut);

                // The increment relies on the enum declaration order, with Max after the last
                // sub-step; for example, if Complete is declared just before Max, finishing
                // Complete moves to Max and the chapter changes.
                UserInfo.eCurrInGameCastingTut++;

                if (D.L) Debug.Log("Curr CastingTut : " + UserInfo.eCurrInGameCastingTut);

                if (UserInfo.eCurrInGameCastingTut == UserInfo.InGameCastingTutorial.Max)
                {
                    // Needs m_TutorialObject, which Init only sets in game while the tutorial is
                    // unfinished.
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            case UserInfo.InGameTutorialV2.InGameReeling:
                if (D.L) Debug.Log("Prev Reeling Tut : " + UserInfo.eCurrInGameReelingTut);

                UserInfo.eCurrInGameReelingTut++;

                if (D.L) Debug.Log("--> Curr Reeling Tut : " + UserInfo.eCurrInGameReelingTut);

                if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.Max)
                {
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            case UserInfo.InGameTutorialV2.InGameEquip:
                if (D.L) Debug.Log("Prev Equip Tut : " + UserInfo.eCurrInGameEquipTut);

                UserInfo.eCurrInGameEquipTut++;

                if (D.L) Debug.Log("--> Curr Equip Tut : " + UserInfo.eCurrInGameEquipTut);

                if (UserInfo.eCurrInGameEquipTut == UserInfo.InGameEquipTutorial.Max)
                {
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            case UserInfo.InGameTutorialV2.InGameJerking:
                if (D.L) Debug.Log("Prev Jerking Tut : " + UserInfo.eCurrInGameJerkingTut);

                UserInfo.eCurrInGameJerkingTut++;

                if (D.L) Debug.Log("--> Curr Jerking Tut : " + UserInfo.eCurrInGameJerkingTut);

                if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.Max)
                {
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            case UserInfo.InGameTutorialV2.InGamePowerZone:
                if (D.L) Debug.Log("Prev PowerZone Tut : " + UserInfo.eCurrInGamePowerZoneTut);

                UserInfo.eCurrInGamePowerZoneTut++;

                if (D.L) Debug.Log("--> Curr PowerZone Tut : " + UserInfo.eCurrInGamePowerZoneTut);

                if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Max)
                {
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            case UserInfo.InGameTutorialV2.InGameStun:
                if (D.L) Debug.Log("Prev Stun Tut : " + UserInfo.eCurrInGameStunTut);

                UserInfo.eCurrInGameStunTut++;

                if (D.L) Debug.Log("--> Curr Stun Tut : " + UserInfo.eCurrInGameStunTut);

                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Max)
                {
                    m_TutorialObject.UpdateTutorialUIState();
                    SetTutNextChapter();
                }
                break;

            default:
                if (D.L) Debug.Log("Not found state. " + UserInfo.eCurrInGameTutorial);
                break;
        }
    }

    public void SetTutNextChapter()
    {
        // Records the chapter being left, then steps to the next value of the chapter enum.
        UserInfo.ePrevInGameTutorial = UserInfo.eCurrInGameTutorial;
        UserInfo.eCurrInGameTutorial++;
    }

    public void SaveInGameEquipTutorialComplete()
    {
        if (D.L) Debug.Log("SaveInGameEquipTutorialComplete = " + UserInfo.eCurrInGameTutorial + 1);
        // 서버에 튜토리얼 상황 저장
        SendTutCompletePacket("EV_TUT_C_3");
    }

    public void SaveCurrentInGameTutorial()
    {
        if (D.L) Debug.LogWarning("SaveCurrentInGameTutorial req : " + UserInfo.eCurrInGameTutorial);

        // Returns when IsInGameTutorialFirst reports the current chapter as not first, which stops
        // repeated completion requests.
        if (UserInfo.Instance.IsInGameTutorialFirst(UserInfo.eCurrInGameTutorial) == false)
        {
            if (D.L) Debug.LogError("Already save : " + UserInfo.eCurrInGameTutorial);
            return;
        }

        if (D.L) Debug.LogWarning("SaveCurrentInGameTutorial req ok");

        string strId = null;

        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameCasting:
                strId = "EV_TUT_C_1";
                break;
            case UserInfo.InGameTutorialV2.InGameReeling:
                strId = "EV_TUT_C_2";
                break;
            case UserInfo.InGameTutorialV2.InGameEquip:
                // 장비 튜토리얼 완료는 인벤토리 PropertyWindow 상의 장비버튼을 눌렀을 때 Save할 것.
                break;
            case UserInfo.InGameTutorialV2.InGameJerking:
                strId = "EV_TUT_C_4";
                break;
            case UserInfo.InGameTutorialV2.InGamePowerZone:
                // 파워존 튜토리얼 완료는 보내지 않음.
                break;
            case UserInfo.InGameTutorialV2.InGameStun:
                strId = "EV_TUT_C_5";
                break;
        }

        // Chapters without an id, Equip and PowerZone, send nothing here.
        if (strId != null)
        {
            SendTutCompletePacket(strId);
        }
    }

    void SendTutCompletePacket(string strEventID)
    {
        // Sends a completion event and handles the response: -3 logs and shows the error, -4 only
        // logs, other failures show the error, and success saves tutorial state locally.
        FishingReqEventReward req = new FishingReqEventReward();
        req.m_strEventID = strEventID;
        req.m_bDoNotSessionClear = true;

        PhpManager.Instance.SendRequest(req, (FishingResEventReward res) =>
        {
            if (res.IsReturnFail)
            {
                if (res.IsReturn(-3))
                {
                    if (D.L) Debug.LogError("Request fail!");

                    PopupCamera.ShowProtocolErrorMsg(res);
                }
                else if (res.IsReturn(-4))
                {
                    if (D.L) Debug.LogError("Request AlreadyExist!");
                }
                else
                {
                    PopupCamera.ShowProtocolErrorMsg(res);
                }
            }
            else
            {
                if (D.L) Debug.Log("TutPacket success. id : " + strEventID + ", CurrSaveState = " + UserInfo.eCurrInGameTutorial);
                if (D.L) Debug.Log("CurrSaveState = " + UserInfo.eCurrInGameTutorial);
                // The chapter saved is the one current when the response arrives, not necessarily
                // the one current when the request was sent.
                UserInfo.Instance.SaveInGameTutorial(UserInfo.eCurrInGameTutorial);
            }
        });
    }

	#region dismiss하고 다시 bring할때문제가 되는 부분 주석

    /// <summary>
    /// BlackScreen input is applied again for FirstReady and MainTitleTutorial before the panels
    /// return.
    /// </summary>
    private void BringInUI()
    {
        switch (m_eDialogMode)
        {
            case NPC_DIALOG_MODE.FirstReady:
                SetDialogInputType(DialogInputType.BlackScreen);
                break;

            case NPC_DIALOG_MODE.MainTitleTutorial:
                SetDialogInputType(DialogInputType.BlackScreen);
                break;

            case NPC_DIALOG_MODE.InGameTutorial:
                break;
        }

        // Every collected panel is activated before BringIn, so panels switched off by a style or
        // by a previous hide come back.
        for (int i = 0; i < m_listUIComponent.Count; i++)
        {
            m_listUIComponent[i].gameObject.SetActive(true);
            m_listUIComponent[i].BringIn();
        }

        // Overlays fade in after the panels, using the opacity set by the current line.
        ActiveBlackScreen();
    }

    private void DismissUI()
    {
        // Overlays are hidden at once rather than faded.
        m_aniBlack.HideJust();
        m_aniBlue.HideJust();

        for (int i = 0; i < m_listUIComponent.Count; i++)
        {
            m_listUIComponent[i].Dismiss();
        }

        // Resetting the input type to None releases the game input lock and removes the input
        // blocker.
        SetDialogInputType(DialogInputType.None);

        // The list is emptied, so the next style has to rebuild it before BringInUI.
        m_listUIComponent.Clear();
    }

    // 인게임 튜토리얼에서 몇 가지 대사는 UI 밖에서 갱신 해줘야 함.
    private void UpdateTutorialUI()
    {
        // Only in game and outside the options scene, where m_TutorialObject is expected to be
        // set.
        if (UnityScene.IsInGame && !UnityScene.IsInOption)
        {
            m_TutorialObject.UpdateTutorialUIState();
        }
    }

    private void ActiveBlackScreen()
    {
        // 치트로 스킵했을 경우, BlackScreen 값 조절.
        if (m_fBlackScreenAlpha == 0.0f)
        {
            // Opacity 0 means no overlay for this line.
            m_aniBlack.HideJust();
        }
        else
        {
            // Full opacity adds the blue circle under the black overlay; both fades call
            // Show(false) before Show(true).
            if (m_fBlackScreenAlpha == 1.0f)
            {
                m_aniBlue.Show(false);
                m_aniBlue.Show(true);
            }

            m_aniBlack.Show(false);
            m_aniBlack.Show(true);
        }
    }

    private void SetDialogStyle(DialogType eType)
    {
        // The shorter overloads default to left alignment, no NPC and no skip panel.
        SetDialogStyle(eType, DescAlignment.Left, NpcType.None);
    }

    private void SetDialogStyle(DialogType eType, NpcType eNpcType)
    {
        SetDialogStyle(eType, DescAlignment.Left, eNpcType);
    }

    private void SetDialogStyle(DialogType eType, DescAlignment eDescAlign, NpcType eNpcType)
    {
        SetDialogStyle(eType, eDescAlign, eNpcType, false);
    }

    private void SetDialogStyle(DialogType eType, DescAlignment eDescAlign, NpcType eNpcType, bool bSkip)
    {
        // Long lines take alignment and skip into account; short lines take the skip flag; warning
        // and information lines use only the NPC type.
        switch (eType)
        {
            case DialogType.Long:
                SetDialogLong(eDescAlign, eNpcType, bSkip);
                break;
            case DialogType.Short:
                SetDialogShort(eNpcType, bSkip);
                break;
            case DialogType.Warning:
                SetDialogWarning(eNpcType);
                break;
            case DialogType.Infomation:
                SetDialogInfomation(eNpcType);
                break;
        }
    }

    public void SetShortPanelPos(Vector3 vPos)
    {
        // Writes the position into the first animation parameter of the short panel's bring-in
        // transition. If the panel is active and the position changed, BringInUI runs again so the
        // panel moves to the new spot; otherwise the value waits for the next bring-in.
        if (m_shortDescPanel.gameObject.activeSelf 
            && m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec != vPos)
        {
            m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec = vPos;

            BringInUI();
        }
        else
        {
            m_shortDescPanel.GetTransition(UIPanelManager.SHOW_MODE.BringInForward).animParams[0].vec = vPos;
        }
    }

    // 스킵하기 위한 [스크린 터치]시에 뜨는 텍스트.
    private void SetPressTextPos(DescAlignment eDescAlign)
    {
        // Puts the press text in the bottom corner on the same side as the text, 2 units in from
        // the camera edges; every alignment other than Left uses the right corner.
        Transform tmTarget = m_textPress.transform;

        tmTarget.localPosition = Vector3.zero;

        Vector3 vPos = tmTarget.localPosition;

        switch (eDescAlign)
        {
            // 왼쪽 하단 정렬.
            case DescAlignment.Left:
                m_textPress.anchor = SpriteText.Anchor_Pos.Lower_Left;
                // Example: orthographic size 160 and aspect 1.5 give a half width of 240, so the
                // text sits at (-238, -158).
                vPos.x = -m_camUI.orthographicSize * m_camUI.aspect + 2.0f;
                vPos.y = -m_camUI.orthographicSize + 2.0f;
                vPos.z = -0.1f;
                tmTarget.localPosition = vPos;
                break;

            // 오른쪽 하단 정렬.
            default:
                m_textPress.anchor = SpriteText.Anchor_Pos.Lower_Right;
                vPos.x = m_camUI.orthographicSize * m_camUI.aspect - 2.0f;
                vPos.y = -m_camUI.orthographicSize + 2.0f;
                vPos.z = -0.1f;
                tmTarget.localPosition = vPos;
                break;
        }
    }

    private void SetDescPos(DescAlignment eDescAlign)
    {
        // Reparents the description panel under the anchor for the alignment, then sets its local
        // position; z is always -0.1.
        Transform tmTarget = m_descPanel.transform;
        Vector3 vPos = tmTarget.localPosition;

        // NPC 정렬을 누군가에게 맞추면서 Desc를 해당 Step에 맞게 세트.
        switch (eDescAlign)
        {
            // 왼쪽 정렬.
            case DescAlignment.Left:
                tmTarget.parent = m_tmLeftBottom;
                m_textCurrDesc.Anchor = SpriteText.Anchor_Pos.Middle_Left;
                m_textCurrDesc.SetAlignment(SpriteText.Alignment_Type.Left);
                m_textCurrDesc.maxWidth = (m_imgDescBG.width * 0.55f);
                // Left text sits 3 units right of the left-bottom anchor and 107 units up,
                // wrapping at 55 percent of the background width.
                vPos.x = 3.0f;
                vPos.y = 107.0f;
                break;

            // 가운데 정렬.
            case DescAlignment.Center:
                tmTarget.parent = m_tmCenter;
                m_textCurrDesc.Anchor = SpriteText.Anchor_Pos.Middle_Center;
                m_textCurrDesc.SetAlignment(SpriteText.Alignment_Type.Center);
                // Centered text gets a maximum width of 0 and is raised by one character height
                // above the screen center.
                m_textCurrDesc.maxWidth = 0.0f;
                vPos.x = 0.0f;
                vPos.y = m_textCurrDesc.characterSize;
                break;

            // 오른쪽 정렬.
            case DescAlignment.Right:
                tmTarget.parent = m_tmRightBottom;
                m_textCurrDesc.Anchor = SpriteText.Anchor_Pos.Middle_Left;
                m_textCurrDesc.SetAlignment(SpriteText.Alignment_Type.Left);
                m_textCurrDesc.maxWidth = (m_imgDescBG.width * 0.55f);
                // Right text is still left-aligned but starts one wrap width to the left of the
                // right-bottom anchor; a 400-wide background gives a wrap width of 220 and x =
                // -220.
                vPos.x = -(m_textCurrDesc.maxWidth);
                vPos.y = 107.0f;
                break;
        }

        vPos.z = -0.1f;

        tmTarget.localPosition = vPos;
    }

    private void HideNpcPanel()
    {
        // Dismisses both name panels, both portrait panels and the small NPC panel.
        m_leftNpcName.Dismiss();
        m_rightNpcName.Dismiss();
        m_leftNpcPanel.Dismiss();
        m_rightNpcPanel.Dismiss();
        m_npcPosPanel.Dismiss();
    }

    private void ShowNpcFace(Transform tm)
    {
        // Faces are shown and hidden by layer, not by activation.
        UnityUtil.SetLayerRecursively(tm, UnityLayer.Show_NoInput);
    }

    private void HideNpcFaces(Transform tm)
    {
        UnityUtil.SetLayerRecursively(tm, UnityLayer.Hide);
    }

    private void SetNPC(DescAlignment eDescAlign, NpcType eNpcType)
    {
        // Name text used when the branch below does not choose one; only large Rachel with left
        // alignment switches it to the left name text.
        SpriteText pText = m_textNpcNameRight;
        if (Localization.IsKO)
        {
            // Korean names use character size 9 on both name texts.
            m_textNpcNameRight.characterSize = 9.0f;
            m_textNpcNameLeft.characterSize = 9.0f;
        }

        string strLocalName = string.Empty;

        // 기존 NPC 캐릭터 이미지 갖고 있던 긑 끄기.
        HideNpcFaces(m_tmNpcFace1);

        // The face index is the NpcType value, checked against set 1; for Ashley, Alice and Yohen
        // without a face there, the holder of the downloaded portrait is shown instead.
        int iTableIdx = (int)eNpcType;
        if (iTableIdx > -1 && iTableIdx < m_arrNpcFace1.Length && m_arrNpcFace1[iTableIdx] != null)
        {
            ShowNpcFace(m_arrNpcFace1[iTableIdx].transform);
        }
        else if (iTableIdx == (int)NpcType.Ashley 
            || iTableIdx == (int)NpcType.Alice 
            || iTableIdx == (int)NpcType.Yohen)
        {
            if (D.L) Debug.LogError("Download face index=" + iTableIdx);
            ShowNpcFace(m_tmDownloadNpcPos);
        }

        switch (eNpcType)
        {
            case NpcType.None:
                m_leftNpcPanel.gameObject.SetActive(false);
                m_leftNpcName.gameObject.SetActive(false);
                m_rightNpcPanel.gameObject.SetActive(false);
                m_rightNpcName.gameObject.SetActive(false);
                break;

            // 인게임 대화와 같이 Left, Right에 따라.
            case NpcType.Rachel_Large:
                // Large Rachel sits on the side opposite the text: right text uses the left
                // portrait and the right name panel, left text uses the right portrait and the
                // left name panel.
                if (eDescAlign == DescAlignment.Right)
                {
                    m_listUIComponent.Add(m_leftNpcPanel);
                    m_listUIComponent.Add(m_rightNpcName);

                    pText = m_textNpcNameRight;
                    strLocalName = Localization.Get("NPC01");
                    pText.Text = strLocalName;
                }
                else
                {
                    m_listUIComponent.Add(m_rightNpcPanel);
                    m_listUIComponent.Add(m_leftNpcName);

                    pText = m_textNpcNameLeft;
                    strLocalName = Localization.Get("NPC01");
                }

                // English names on large Rachel get a white fill and black outline.
                if (Localization.IsEN)
                {
                    pText.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
                    pText.GetComponent<Renderer>().material.SetColor("_OutlineColor", Color.black);
                }
                break;

            // 튜토리얼과 같이 NPC는 왼쪽. 메세지는 오른쪽.
            case NpcType.Rachel_Small:
                // Every other named NPC uses the small NPC panel and the right name panel.
                strLocalName = Localization.Get("NPC01");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Camilla:
                strLocalName = Localization.Get("NPC02");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Victor:
                strLocalName = Localization.Get("NPC03");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Steve:
                strLocalName = Localization.Get("NPC04");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Alexa:
                strLocalName = Localization.Get("NPC05");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Dominique:
            case NpcType.Dominique1:
            case NpcType.Dominique2:
                strLocalName = Localization.Get("NPC06");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Ashley:
                strLocalName = Localization.Get("NPC09");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

            case NpcType.Alice:
                strLocalName = Localization.Get("NPC10");
                m_listUIComponent.Add(m_npcPosPanel);
                m_listUIComponent.Add(m_rightNpcName);
                break;

			case NpcType.Yohen:	// 요헨
					strLocalName = Localization.Get("NPC11");
				m_listUIComponent.Add(m_npcPosPanel);
				m_listUIComponent.Add(m_rightNpcName);
				break;
        }

        // English names are set as plain text; other languages pass the already localized name
        // through LocalizedText.
        if (Localization.IsEN)
        {
            pText.Text = strLocalName;
        }
        else
        {
            pText.LocalizedText = strLocalName;
        }
    }

    /// <summary>
    /// Builds the long layout: clears the panel list, keeps only the long panel active, adds the
    /// skip summary panel inside the options scene when requested, positions the text and press
    /// hint, and starts loading the NPC.
    /// </summary>
    private void SetDialogLong
        (DescAlignment eDescAlign, NpcType eNpcType, bool bSkip)
    {
        m_listUIComponent.Clear();
        m_shortDescPanel.gameObject.SetActive(false);
        m_infoPanel.gameObject.SetActive(false);
        m_longDescPanel.gameObject.SetActive(true);

        if (bSkip)
        {
            if (UnityScene.IsInOption)
            {
                m_listUIComponent.Add(m_skipSummaryPanel);
            }
        }
        
        m_listUIComponent.Add(m_longDescPanel);

        // Later calls that write text go to the long text from here on.
        m_textCurrDesc = m_textLongDesc;
        
        // 내려쓰기 설정.
        if(Localization.IsES)
        {
            // Spanish long text is shrunk to size 5 with 0.9 line spacing.
            m_textCurrDesc.characterSize = 5f;
            m_textCurrDesc.lineSpacing = 0.9f;
        }

        // NPC 대사창은 NPC의 정렬에 맞는 대사창 위치로 치환 된다.
        SetDescPos(eDescAlign);

        // NPC 대사창은 무조건 붙이고
        m_listUIComponent.Add(m_descPanel);

        // 대사창호 스킵 안내 텍스트는 NPC 대사창 정렬에 따라.
        SetPressTextPos(eDescAlign);

        // NPC는 튜토리얼 단계, 이미지 전체 등등에 따라 다양하게 붙음.
        StartCoroutine(
            SetNPCAfter(
                eDescAlign, 
                eNpcType
            )
        );

        // 인게임 튜토리얼 부분 이미지 표시.
        if (m_eDialogMode == NPC_DIALOG_MODE.InGameTutorial)
        {
            SetInGameSummaryImage();
        }

        // When the speaker changes, the old name and portrait panels are dismissed and the whole
        // dialog is brought in again after 0.3 seconds.
        if (m_strPrevNpc != m_strCurrNpc)
        {
            if (D.L) Debug.LogWarning("m_strPrevNpc : " + m_strPrevNpc + ", m_strCurrNpc : " + m_strCurrNpc);

            HideNpcPanel();
            StartCoroutine(
                ShowAfter(
                    0.3f
                )
            );
        }
    }

    /// <summary>
    /// Skill-tutorial version of the long layout: the text, alignment, NPC and animation come from
    /// SkillTutoStateManager, and the overlay opacity is fixed at 0.5.
    /// </summary>
    private void SetSkillDialogLong(bool bSkip)
    {
        m_listUIComponent.Clear();
        m_shortDescPanel.gameObject.SetActive(false);
        m_infoPanel.gameObject.SetActive(false);
        m_longDescPanel.gameObject.SetActive(true);
        m_fBlackScreenAlpha = 0.5f;

        if (bSkip)
        {
            if (UnityScene.IsInOption)
            {
                m_listUIComponent.Add(m_skipSummaryPanel);
            }
        }

        m_listUIComponent.Add(m_longDescPanel);

        m_textCurrDesc = m_textLongDesc;

        m_textCurrDesc.LocalizedText = SkillTutoStateManager.Instance.GetCurDescText();

        // 내려쓰기 설정.
        if (Localization.IsES)
        {
            m_textCurrDesc.characterSize = 5f;
            m_textCurrDesc.lineSpacing = 0.9f;
        }

        DescAlignment eDescAlign = SkillTutoStateManager.Instance.GetDescAlign();
        NpcType eNpcType = SkillTutoStateManager.Instance.GetCurNpc();

        // NPC 대사창은 NPC의 정렬에 맞는 대사창 위치로 치환 된다.
        SetDescPos(eDescAlign);

        // NPC 대사창은 무조건 붙이고
        m_listUIComponent.Add(m_descPanel);

        // 대사창호 스킵 안내 텍스트는 NPC 대사창 정렬에 따라.
        SetPressTextPos(eDescAlign);

        // NPC는 튜토리얼 단계, 이미지 전체 등등에 따라 다양하게 붙음.
        if (eNpcType != NpcType.None 
            && SkillTutoStateManager.Instance.GetCurPageIndex() == 0)
        {
            // The NPC is loaded and brought in only on the first page; later pages switch the NPC
            // panels on directly without adding them to the panel list.
            StartCoroutine(
                SetNPCAfter(
                    eDescAlign,
                    eNpcType
                )
            );
        }
        else if (eNpcType != NpcType.None
           && SkillTutoStateManager.Instance.GetCurPageIndex() > 0)
        {
            m_npcPosPanel.gameObject.SetActive(true);
            m_leftNpcPanel.gameObject.SetActive(true);
            m_leftNpcName.gameObject.SetActive(true);
            m_rightNpcPanel.gameObject.SetActive(true);
            m_rightNpcName.gameObject.SetActive(true);
        }
        else
        {
            // Without an NPC every NPC panel is switched off.
            m_npcPosPanel.gameObject.SetActive(false);
            m_leftNpcPanel.gameObject.SetActive(false);
            m_leftNpcName.gameObject.SetActive(false);
            m_rightNpcPanel.gameObject.SetActive(false);
            m_rightNpcName.gameObject.SetActive(false);
        }

        // 인게임 튜토리얼 부분 이미지 표시.
        TutorialSummary.TutorialAnimation eCurAni = SkillTutoStateManager.Instance.GetCurAniState();
        if (m_eDialogMode == NPC_DIALOG_MODE.SkillTuto)
        {
            // The summary image appears only in SkillTuto mode.
            SetInGameSkillSummaryImage(eCurAni);
        }

        if (m_strPrevNpc != m_strCurrNpc)
        {
            if (D.L) Debug.LogWarning("m_strPrevNpc : " + m_strPrevNpc + ", m_strCurrNpc : " + m_strCurrNpc);

            HideNpcPanel();
            StartCoroutine(
                ShowAfter(
                    0.3f
                )
            );
        }
    }

    /// <summary>
    /// For Ashley, Alice and Yohen, downloads the portrait first, using file indices 3, 4 and 5,
    /// and waits frame by frame until the loader callback has parented it at scale 54.5. Then it
    /// waits one more frame before SetNPC, so NPC panels join the list after the style has built
    /// it.
    /// </summary>
    IEnumerator SetNPCAfter(DescAlignment eDescAlign, NpcType eNpcType)
    {
        int iFileIdx = -1;
        if (eNpcType == NpcType.Ashley) iFileIdx = 3;
        if (eNpcType == NpcType.Yohen) iFileIdx = 5;
        if (eNpcType == NpcType.Alice) iFileIdx = 4;

        if (iFileIdx >= 0)
        {
            bool load_ok = false;
            NpcImageLoader.LoadNpcImage(
                new NpcImageLoader.NpcLoaderArgument() { fname = NpcImageLoader.FILENAME_NPC_IMG[iFileIdx] },
                (simg) =>
                {
                    if (m_tmDownloadNpc != null)
                    {
                        Destroy(m_tmDownloadNpc.gameObject);
                    }
                    m_tmDownloadNpc = simg.transform;
                    m_tmDownloadNpc.parent = m_tmDownloadNpcPos;
                    m_tmDownloadNpc.localPosition = new Vector3(0, 0, 0);
                    m_tmDownloadNpc.localScale = new Vector3(54.5f, 54.5f, 54.5f);

                    load_ok = true;
                }
            );
            while (!load_ok)
            {
                yield return null;
            }
        }

        // NPC 이미지가 모든 리소스 로딩 후 Set 되면 뜸.
        yield return null;
        SetNPC(eDescAlign, eNpcType);
    }

    // 다른 SpriteText의 내용을 임시 텍스트에 세팅하는 함수.
    private void SetTempText(SpriteText text)
    {
        // Copies size, wrap width, line mode and text from the given text into m_textTempText.
        m_textTempText.characterSize = text.characterSize;
        m_textTempText.maxWidth = text.maxWidth;

        m_textTempText.multiline = text.multiline;
        m_textTempText.LocalizedText = text.Text;
    }

    private void SetDialogShort(NpcType eNpcType)
    {
        // Short dialogs without the skip flag.
        SetDialogShort(eNpcType, false);
    }

    private void SetDialogShort(NpcType eNpcType, bool bSkip)
    {
        // Clears the list and keeps only the short panel active and listed.
        m_listUIComponent.Clear();
        m_shortDescPanel.gameObject.SetActive(true);
        m_infoPanel.gameObject.SetActive(false);
        m_longDescPanel.gameObject.SetActive(false);
        m_listUIComponent.Add(m_shortDescPanel);

        m_textCurrDesc = m_textShortDesc;
        
        HideNpcFaces(m_tmNpcFace2);
        int iTableIdx = (int)eNpcType;
        // Only the face matching the NPC type in set 2 is shown.
        ShowNpcFace(m_arrNpcFace2[iTableIdx].transform);
    }

    private void SetDialogWarning(NpcType eNpcType)
    {
        // Warning layout: the info panel with its warning icon on.
        m_listUIComponent.Clear();
        m_shortDescPanel.gameObject.SetActive(false);
        m_infoPanel.gameObject.SetActive(true);
        m_objWarningIcon.SetActive(true);
        m_longDescPanel.gameObject.SetActive(false);
        m_listUIComponent.Add(m_infoPanel);

        m_textCurrDesc = m_textInfoDesc;
        // The next tutorial line is also copied into m_textTempText.
        m_bCheckTempText = true;

        HideNpcFaces(m_tmNpcFace3);

        int iTableIdx = (int)eNpcType;
        ShowNpcFace(m_arrNpcFace3[iTableIdx].transform);
    }

    private void SetDialogInfomation(NpcType eNpcType)
    {
        // Information layout: the same info panel as warnings but with the warning icon off.
        m_listUIComponent.Clear();
        m_shortDescPanel.gameObject.SetActive(false);
        m_infoPanel.gameObject.SetActive(true);
        m_longDescPanel.gameObject.SetActive(false);
        m_objWarningIcon.SetActive(false);
        m_listUIComponent.Add(m_infoPanel);

        m_textCurrDesc = m_textInfoDesc;
        m_bCheckTempText = true;

        HideNpcFaces(m_tmNpcFace3);

        int iTableIdx = (int)eNpcType;
        ShowNpcFace(m_arrNpcFace3[iTableIdx].transform);
    }

    /// <summary>
    /// 인게임 스킬 튜토리얼 부분 이미지 표시.
    /// </summary>
    /// <returns></returns>
    private bool SetInGameSkillSummaryImage(TutorialSummary.TutorialAnimation eAni)
    {
        // Shows the summary object for the skill tutorial, places it with the same transform as
        // SetInGameSummaryImage, enables the given animation and adds the object panel to the
        // list, then returns the flag.
        bool bSummary = true;

        if (bSummary)
        {
            UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Show_NoInput);
            m_tmTutSummary = m_objTutSummary.transform;
            m_tmTutSummary.parent = m_objPosPanel.transform;
            m_tmTutSummary.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            TutorialSummary ts = m_objTutSummary.GetComponent<TutorialSummary>();
            ts.SetRenderCamera(m_camUI);

            // The object panel moves 150 units left of its left-center anchor, and the summary
            // sits 10.7 units below it at 0.85 scale.
            m_objPosPanel.transform.localPosition = new Vector3(-150.0f, 0.0f, 0.0f);

            Vector3 pos = Vector3.zero;
            pos.y = -10.7f;
            m_tmTutSummary.localPosition = pos;

            m_objTutSummary.GetComponent<TutorialSummary>().EnableSummaryObjectForSkill(eAni);

            m_listUIComponent.Add(m_objPosPanel);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Hide);
            m_objTutSummary.GetComponent<TutorialSummary>().DisableSummaryObject();
        }

        return bSummary;
    }

    /// <summary>
    /// 인게임 튜토리얼 부분 이미지 표시.
    /// </summary>
    /// <returns></returns>
    private bool SetInGameSummaryImage()
    {
        // Summary sub-steps are Summary in Casting, Reeling, Jerking and PowerZone, plus
        // ComboSummary and Summary in Stun; every other state hides and disables the summary
        // object.
        bool bSummary = false;

        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameCasting:
                if(UserInfo.eCurrInGameCastingTut == UserInfo.InGameCastingTutorial.Summary)
                {
                    bSummary = true;
                }
                break;
            case UserInfo.InGameTutorialV2.InGameReeling:
                if (UserInfo.eCurrInGameReelingTut == UserInfo.InGameReelingTutorial.Summary)
                {
                    bSummary = true;
                }
                break;
            case UserInfo.InGameTutorialV2.InGameJerking:
                if (UserInfo.eCurrInGameJerkingTut == UserInfo.InGameJerkingTutorial.Summary)
                {
                    bSummary = true;
                }
                break;
            case UserInfo.InGameTutorialV2.InGamePowerZone:
                if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Summary)
                {
                    bSummary = true;
                }
                break;
            case UserInfo.InGameTutorialV2.InGameStun:
                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.ComboSummary
                    || UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Summary)
                {
                    bSummary = true;
                }
                break;
            default:
                break;
        }

        // Requires m_objTutSummary, which Init loads only in the options scene or while the
        // tutorial is unfinished.
        if (bSummary)
        {
            UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Show_NoInput);
            m_tmTutSummary = m_objTutSummary.transform;
            m_tmTutSummary.parent = m_objPosPanel.transform;
            m_tmTutSummary.localScale = new Vector3(0.85f, 0.85f, 0.85f);
            TutorialSummary ts = m_objTutSummary.GetComponent<TutorialSummary>();
            ts.SetRenderCamera(m_camUI);

            m_objPosPanel.transform.localPosition = new Vector3(-150.0f, 0.0f, 0.0f);

            Vector3 pos = Vector3.zero;
            pos.y = -10.7f;
            m_tmTutSummary.localPosition = pos;
            m_objTutSummary.GetComponent<TutorialSummary>().EnableSummaryObject();

            // Added after the style has rebuilt the list, so BringInUI brings the summary in with
            // the text.
            m_listUIComponent.Add(m_objPosPanel);
        }
        else
        {
            UnityUtil.SetLayerRecursively(m_objTutSummary, UnityLayer.Hide);
            m_objTutSummary.GetComponent<TutorialSummary>().DisableSummaryObject();
        }

        return bSummary;
    }

    // 인게임 스킵 버튼 표시 및 처리.
    private void OnSkipChapter()
    {
        // The chapter is saved while SkipTutChapterAfter is still waiting, so it records the
        // chapter that was current when the skip button was pressed.
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        SkipTutChapter();
        UserInfo.Instance.SaveInGameTutorial(UserInfo.eCurrInGameTutorial);
    }

    public void OnNextSkillSummary()
    {
        // 다음 단계 있으면 여기서 튜토리얼 재시작.
        if (SkillTutoStateManager.Instance.ChangeNextPage())
        {
            // If another skill page exists, the skill dialog is shown again for it.
            ShowSkillTutorial(NPC_DIALOG_MODE.SkillTuto);
        }
        // 다음 단계 없으면 튜토리얼 끝냄.
        else
        {
            // The last page destroys the summary object before hiding.
            if (m_objTutSummary != null)
            {
                Destroy(m_objTutSummary);
            }
            Hide();
        }
    }

    // 인게임 튜토리얼 요약 다음.
    public void OnNextSummary()
    {
        // Ignored while the input lock is running.
        if (m_bInputBlock)
        {
            return;
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Leaving the last Stun summary page marks every chapter and sub-step as finished and
        // hides.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameStun
            && UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.Summary)
        {
            UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameTutorialEnd;
            UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Max;
            UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Max;
            UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Max;
            UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Max;
            UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Max;
            UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Max;
            Hide();
            return;
        }

        // Nothing further once the tutorial has ended.
        if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd)
        {
            return;
        }

        // The input lock starts before the next page so that fast taps cannot skip it.
        m_bInputBlock = true;

        // A fresh summary object is loaded for every page, and SetNextSummary moves the tutorial
        // enums to the next summary step.
        LoadSummaryObject();
        SetNextSummary();
        ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
    }

    // 인게임 튜토리얼 요약 이전.
    private void OnPrevSummary()
    {
        if (m_bInputBlock)
        {
            return;
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

        // Same flow as OnNextSummary, but moving back one summary page.
        m_bInputBlock = true;
        LoadSummaryObject();
        SetPrevSummary();
        ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
    }

    /// <summary>
    /// 튜토리얼 중 상점 튜토리얼 전, 낚시대 구매
    /// </summary>
    private void BuyRodForEquipTutorial()
    {
        // Buys a fixed rod with its table gold price and a random option, then chains into the
        // equip completion line.
        string strItemId = "Ro_0039_01";

        ItemRodData rodData = GameData.GetItemRod(strItemId);

        int iPrice = rodData.m_iBuyGold;

        FishingReqBuyCashItem req = new FishingReqBuyCashItem();
        req.m_iCashPrice = 0;
        req.m_iGoldPrice = iPrice;
        req.m_strAction = "BUY_ITEM";
        req.m_strItemID = strItemId;
        req.m_iItemCount = 20;
        req.m_strItemAttr = GameData.GetRandomRodOption(1);

        string strPopupBuyTitle = "#BuyButton2";
        string strPopupBuyDesc = null;

        PhpManager.DelegatePacketCancel delCancel = delegate ()
        {
        };

        PhpManager.Instance.SendRequestBuyCashItem(
            strPopupBuyTitle,
            strPopupBuyDesc,
            delCancel,
            req,
            delegate (FishingResBuyCashItem res) 
        {
            // A failed purchase shows a popup whose confirm button hides it and tries the purchase
            // again.
            if (res.IsReturnFail == true)
            {
                var popup = PopupCamera.Instantiate();
                popup.m_delegateHide = delegate (PopupCamera onP)
                {
                };
                popup.m_delegateCommand = delegate (PopupCamera popupP, bool yes)
                {
                    if (yes)
                    {
                        popupP.Hide();
                        BuyRodForEquipTutorial();
                    }
                };
                popup.m_textTitle.LocalizedText = string.Empty;
                popup.m_textContents.LocalizedText = "#QuestCompleteWaitFail";
                popup.m_buttonYes.LocalizedText = "#GachaFailRetry";
                popup.Show();
            }
            else
            {
                SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

                // On success, equip jumps to its Complete step and that line is shown.
                UserInfo.eCurrInGameEquipTut = UserInfo.InGameEquipTutorial.Complete;
                DismissUI();
                ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);

                // After the Complete line hides, this moves to the next tutorial state, equips the
                // bought item, reloads the gear, saves locally and on the server, refreshes the
                // in-game UI, and finally removes itself through Instance.
                m_delHide = delegate ()
                {
                    NextState();
                    ShowTutorial(NPC_DIALOG_MODE.InGameTutorial);
                    Singleton<InGameProc>.Instance.SetEquipUIState(EQUIP_UI_STATE.Hide);
                    UserInfo.Instance.Equip(res.m_nItemUID);
                    Singleton<InGameProc>.Instance.LoadRod();
                    Singleton<InGameProc>.Instance.LoadReel();
                    Singleton<InGameProc>.Instance.LoadLure();
                    Singleton<InGameProc>.Instance.ChangeFishLine();
                    EquipUtil.SetEquipInfo();
                    UserInfo.SaveNow();
                    PhpManager.Instance.SendSimpleSReqSaveEquip();
                    Singleton<InGameProc>.Instance.InitInGamePanelUI();
                    InGameEquipUI3.Refresh();

                    Instance.m_delHide = null;
                };
            }
        });
    }

	/**	@brief	[NPC_Dialog] 말풍선을 스킵시켜 줌.
	 */
	private void SkipTutChapter()
	{
        m_iDescNum = 1;

        // The coroutine runs DismissUI at once and then waits; the save below happens in the same
        // frame.
        StartCoroutine(SkipTutChapterAfter());

        UserInfo.Instance.SaveInGameTutorial(UserInfo.eCurrInGameTutorial);
    }

	/**	@brief	튜토리얼 스킵 버튼 누르면 나오는것
	 */
	IEnumerator SkipTutChapterAfter()
    {
        // 이 함수가 실행되면서, UserInfo.eCurrInGameTutorial를 수정하게됨.
        DismissUI();

        yield return new WaitForSeconds(0.5f);

        // Casting and Reeling both jump to Reeling Complete with Casting recorded as the previous
        // chapter; Jerking and Stun jump to their Complete step; Equip buys the rod; PowerZone is
        // not handled here.
        switch (UserInfo.eCurrInGameTutorial)
        {
            // 캐스팅 스킵 버튼 눌렀을 때.
            case UserInfo.InGameTutorialV2.InGameCasting:
            // 리딩 스킵 버튼 눌렀을 때.
            case UserInfo.InGameTutorialV2.InGameReeling:
                // 현재 튜토리얼 단계를 리딩 완료 단계로 강제로 이전시킴.
                UserInfo.ePrevInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameReeling;
                UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Complete;

                Singleton<InGameProc>.Instance.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
                // Fishing info is dismissed and fishing returns to the tutorial ready state so the
                // completion line can follow.
                Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.TutReady);
                break;

            case UserInfo.InGameTutorialV2.InGameEquip:
                // The equip chapter completes through the purchase callback instead of a state
                // jump.
                BuyRodForEquipTutorial();
                break;

            case UserInfo.InGameTutorialV2.InGameJerking:
                UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Complete;

                Singleton<InGameProc>.Instance.m_InGameFishingInfo.SetFishingInfoState(FISHING_INFO_STATE.Dismiss);
                Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.TutReady);
                break;

            // 스턴 스킵 버튼 눌렀을 때.
            case UserInfo.InGameTutorialV2.InGameStun:
                UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Complete;

                Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.TutReady);
                break;
        }
    }

    /// <summary>
    /// Left without a body.
    /// </summary>
    private void SetNextSkillSummary()
    {
    }

    /// <summary>
    /// Summary pages run Casting, Reeling, Jerking, PowerZone, then Stun ComboSummary and Stun
    /// Summary; Equip has no page. Each step sets both the chapter and its Summary sub-step, for
    /// example PowerZone goes to Stun ComboSummary.
    /// </summary>
    private void SetNextSummary()
    {
        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameCasting:
                // The Prev button appears once the pages move past Casting.
                m_btnPrevSummary.gameObject.SetActive(true);
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameReeling;
                UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGameReeling:
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
                UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGameJerking:
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGamePowerZone;
                UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGamePowerZone:
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameStun;
                UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.ComboSummary;
                break;

            case UserInfo.InGameTutorialV2.InGameStun:
                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.ComboSummary)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameStun;
                    UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.Summary;
                }
                // From ComboSummary this moves to the last page and relabels the button;
                // OnNextSummary then ends the tutorial on the next press.
                m_btnNextSummary.LocalizedText = "#EndSummary";
                break;
        }
    }

    /// <summary>
    /// Reverses SetNextSummary: Reeling back to Casting hides the Prev button, and leaving the last
    /// Stun page restores the Next label.
    /// </summary>
    private void SetPrevSummary()
    {
        switch (UserInfo.eCurrInGameTutorial)
        {
            case UserInfo.InGameTutorialV2.InGameReeling:
                m_btnPrevSummary.gameObject.SetActive(false);
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameCasting;
                UserInfo.eCurrInGameCastingTut = UserInfo.InGameCastingTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGameJerking:
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameReeling;
                UserInfo.eCurrInGameReelingTut = UserInfo.InGameReelingTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGamePowerZone:
                UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameJerking;
                UserInfo.eCurrInGameJerkingTut = UserInfo.InGameJerkingTutorial.Summary;
                break;

            case UserInfo.InGameTutorialV2.InGameStun:
                if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.ComboSummary)
                {
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGamePowerZone;
                    UserInfo.eCurrInGamePowerZoneTut = UserInfo.InGamePowerZoneTutorial.Summary;
                }
                else
                {
                    m_btnNextSummary.LocalizedText = "#NextSummary";
                    UserInfo.eCurrInGameTutorial = UserInfo.InGameTutorialV2.InGameStun;
                    UserInfo.eCurrInGameStunTut = UserInfo.InGameStunTutorial.ComboSummary;
                }
                break;
        }
    }
    #endregion

    #region 컨텐츠나, 천기성 획득 내레이션에 쓰임.
    /// <summary>
    /// Shows the map-arrival narration only on the first visit to the current map, matching ids
    /// without case; an already visited map switches fishing straight to Ready and shows no line.
    /// </summary>
    public void ShowFirstReady()
    {
        m_iDescNum = 1;
        m_eDialogMode = NPC_DIALOG_MODE.FirstReady;
        m_strCurrMapId = MapInfo.currentMap.m_strID;
        gameObject.SetActive(true);

        // 처음 온 맵인지 판단 업적 여기서 처리.
        FishingKeyValue keyItemNew = new FishingKeyValue();
        keyItemNew.m_strID = MapInfo.currentMap.m_strID;

        // AddFirstMap 쓰지 않고 변경함. (ObtainCountAchieve() 호출 때문)
        foreach (FishingKeyValue keyItem in UserInfo.Data.m_listFirstEnter)
        {
            if (string.Compare(keyItem.m_strID, keyItemNew.m_strID, true) == 0)
            {
                if (D.L) Debug.LogWarning("Already entered");

                Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Ready);
                return;
            }
        }

        // The first line is chosen before the delayed bring-in, so its panels are already in the
        // list when ShowAfter calls BringInUI.
        SetNextDesc();

        StartCoroutine(
            ShowAfter(
                0.3f
            )
        );

        // The map is stored as visited and saved only after the narration has started.
        UserInfo.Data.m_listFirstEnter.Add(keyItemNew);
        UserInfo.Save();

        // [시작 가이드 놓친 경우 보정].
        if (UserInfo.eBeginnerGuide == UserInfo.BeginnerGuide.WorldMapGuide)
        {
            // A beginner still at the world map guide step is moved to the guide end here.
            UserInfo.eBeginnerGuide = UserInfo.BeginnerGuide.GuideEnd;
        }

        if (D.L) Debug.Log("First enter. map id : " + keyItemNew.m_strID);
    }

    public void ShowContestCheer(float fShowingTime)
    {
        // Unity's integer Random.Range excludes the upper bound, so one of four messages, 1 to 4,
        // is chosen.
        m_iDescNum = UnityEngine.Random.Range(1, 5);
        m_eDialogMode = NPC_DIALOG_MODE.Contest;
        gameObject.SetActive(true);

        SetContestCheerMsg();

        StartCoroutine(
            ShowContestCheerAfter(
                0.3f,
                fShowingTime
            )
        );
    }

    /// <summary>
    /// Waits for the show delay, brings the message in, then hides it after the showing time.
    /// </summary>
    private IEnumerator ShowContestCheerAfter(float fShowDelay, float fShowingTime)
    {
        yield return new WaitForSeconds(fShowDelay);

        BringInUI();

        AutoHide(fShowingTime);
    }

    /// <summary>
    /// Shows one information line, numbered from 1, without tap handling.
    /// </summary>
    public void ShowInGameInfo()
    {
        m_iDescNum = 1;
        m_eDialogMode = NPC_DIALOG_MODE.InGameInfo;
        gameObject.SetActive(true);

        SetInGameInfoDesc();

        StartCoroutine(
            ShowAfter(
                0.3f
            )
        );
    }
    #endregion
    
	/// <summary>
	/// Waits one frame, downloads a portrait when the custom style names Ashley, Alice or Yohen,
	/// marks the dialog as shown, waits the delay and brings in all collected panels.
	/// </summary>
	IEnumerator ShowAfter(float delay)
    {
        // 이미지 로드 대기.
        yield return null;

        // load custom desc npc image if need
        if (m_customStyle != null)
        {
            NpcType type = m_customStyle.eNpcType;
            int iFileIdx = -1;
            if (type == NpcType.Ashley) iFileIdx = 3;
            if (type == NpcType.Yohen) iFileIdx = 5;
            if (type == NpcType.Alice) iFileIdx = 4;

            if(iFileIdx >= 0)
            {
                bool load_ok = false;
                NpcImageLoader.LoadNpcImage(
                    new NpcImageLoader.NpcLoaderArgument() { fname = NpcImageLoader.FILENAME_NPC_IMG[iFileIdx] },
                    (simg) =>
                    {
                        if (m_tmDownloadNpc != null)
                        {
                            Destroy(m_tmDownloadNpc.gameObject);
                        }
                        m_tmDownloadNpc = simg.transform;
                        m_tmDownloadNpc.parent = m_tmDownloadNpcPos;
                        m_tmDownloadNpc.localPosition = new Vector3(0, 0, 0);
                        m_tmDownloadNpc.localScale = new Vector3(54.5f, 54.5f, 54.5f);

                        load_ok = true;
                    }
                );
                while (!load_ok)
                {
                    yield return null;
                }
            }
        }

        // Set before the delay, so this reads true while the panels are still waiting to come in.
        m_bShowDialog = true;

        yield return new WaitForSeconds(delay);

        BringInUI();
    }

    #region 퀘스트 전 후로 NPC 대사 나눌 때 쓰임.
    public void ShowLinkingDialog(string strQuestId, bool bPreQuest)
    {
        this.m_strQuestId = strQuestId;
        m_iDescNum = 1;

        if (bPreQuest)
        {
            m_eDialogMode = NPC_DIALOG_MODE.PreQuest;
        }
        else
        {
            m_eDialogMode = NPC_DIALOG_MODE.PostQuest;
        }

        if (D.L) Debug.LogWarning("m_eDialogMode : " + m_eDialogMode);

        gameObject.SetActive(true);

        SetNextDesc();

        StartCoroutine(
            ShowAfter(
                0.3f
            )
        );
    }

    public void ShowCustomDialog(string strBaseTag, NpcDialogUISytle style)
    {
        // A single custom entry: the base tag and style are used until its lines run out, then any
        // entries still in m_queueCustomDlgInfo follow.
        m_strCustomTag = strBaseTag;
        m_customStyle = style;
        m_iDescNum = 1;
        m_eDialogMode = NPC_DIALOG_MODE.Custom;
        
        gameObject.SetActive(true);

        SetNextDesc();

        StartCoroutine(
            ShowAfter(
                0.3f
            )
        );
    }

    /// <summary>
    /// Holds custom entries still waiting; the Custom branch of SetNextDesc dequeues from it when
    /// the current entry runs out.
    /// </summary>
    private Queue<CustomNpcDialogInfo> m_queueCustomDlgInfo = new Queue<CustomNpcDialogInfo>();
    public void ShowCustomDialog(Queue<CustomNpcDialogInfo> queueInfo)
    {
        // Stores the caller's queue object itself, so dequeuing here and in SetNextDesc also
        // removes entries from the caller's queue.
        m_queueCustomDlgInfo = queueInfo;

        // The queue must hold at least one entry, because Dequeue on an empty Queue throws.
        CustomNpcDialogInfo info = m_queueCustomDlgInfo.Dequeue();
        m_strCustomTag = info.m_strBaseTag;
        m_customStyle = info.m_style;
        m_iDescNum = 1;
        m_eDialogMode = NPC_DIALOG_MODE.Custom;

        gameObject.SetActive(true);

        SetNextDesc();

        StartCoroutine(
            ShowAfter(
                0.3f
            )
        );
    }

    #endregion

    #region 스텝 튜토리얼에서 쓰임.
    public void ShowTutorial(NPC_DIALOG_MODE eMode)
    {
        // Default show delay of 0.3 seconds.
        ShowTutorial(eMode, 0.3f);
    }
    public void ShowSkillTutorial(NPC_DIALOG_MODE eMode)
    {
        m_eDialogMode = eMode;

        // Locks plugin input for half a second while the skill page comes up.
        PluginManager.LockInputTimer(0.5f);

        gameObject.SetActive(true);

        StartCoroutine(
            ShowSkillTutorialAfter(
                0.3f
            )
        );
    }

    public void ShowTutorial(NPC_DIALOG_MODE eMode, float fShowDelay)
    {
        m_eDialogMode = eMode;
        m_iDescNum = 1;

        // The two PowerZone steps with long Steve lines get a 2.1-second first lock; every other
        // tutorial uses the 1.4-second first lock.
        if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Appear
            || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.Introduce)
        {
            m_fInputLockTime = 2.1f;
        }
        else
        {
            m_fInputLockTime = INPUT_FIRST_LOCK_TIME;
        }

        // The lock starts before the dialog is visible, so taps during the bring-in are ignored.
        m_bInputBlock = true;

        gameObject.SetActive(true);

        StartCoroutine(
            ShowTutorialAfter(
                fShowDelay
            )
        );
    }

    private IEnumerator ShowTutorialAfter(float fShowDelay)
    {
        // The first line is chosen here, not through OnYes, and the tutorial UI is refreshed for
        // the new sub-step.
        SetNextDesc();
        UpdateTutorialUI();

        // A short wait before ShowAfter starts its own one-frame wait and show delay.
        yield return new WaitForSeconds(0.1f);

        StartCoroutine(
            ShowAfter(
                fShowDelay
            )
        );
    }

    private IEnumerator ShowSkillTutorialAfter(float fShowDelay)
    {
        // The skill page is styled and filled before ShowAfter brings it in.
        SetSkillDialogLong(true);

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(
            ShowAfter(
                fShowDelay
            )
        );

        yield return null;
    }

    /// <summary>
    /// 튜토리얼 완료 후, 끄기
    /// </summary>
    public void AutoHide(float fDelayTime)
    {
        // Only starts while the object is active; otherwise it just logs.
        if (gameObject.activeSelf)
        {
            StartCoroutine(
                AutoHideAfter(
                    fDelayTime
                )
            );
        }
        else
        {
            if (D.L) Debug.LogWarning("Already hide");
        }
    }

    private IEnumerator AutoHideAfter(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Same teardown as HideAfter after the delay, but it leaves the long text alpha and the
        // tutorial sound effects alone.
        m_aniBlack.Show(false);
        m_aniBlue.Show(false);
        yield return null;

        // Clearing both speakers makes the next long dialog bring its NPC panels in again.
        m_strCurrNpc = m_strPrevNpc = string.Empty;

        DismissUI();
        yield return new WaitForSeconds(0.1f);

        // No yield follows this deactivation, so the rest of the step still runs, including
        // m_delHide; Unity stops an object's coroutines when it is deactivated.
        gameObject.SetActive(false);
        InitPanelUI();

        m_bShowDialog = false;
        if (m_delHide != null)
        {
            if (D.L)
            {
                Debug.Log("Send delHide");
            }
            m_delHide();
        }
    }
    #endregion

    /// <summary>
    /// 인게임 튜토리얼 이후, 이미지 표시 끄기
    /// </summary>
    public void Hide()
    {
        // Does nothing when the object is already inactive, so repeated calls start at most one
        // hide while it stays inactive.
        if (gameObject.activeSelf)
        {
            StartCoroutine(
                HideAfter()
            );
        }
    }

    private void SetTextAlphaZero(SpriteText text)
    {
        // Keeps the color and sets only alpha to zero.
        Color alpha = text.Color;
        alpha.a = 0.0f;
        text.Color = alpha;
    }

    IEnumerator HideAfter()
    {
        // Both overlays start fading out and the dismissal waits one frame.
        m_aniBlack.Show(false);
        m_aniBlue.Show(false);
        yield return null;

        // The long text is made transparent before the panels leave.
        SetTextAlphaZero(m_textLongDesc);

        m_strCurrNpc = m_strPrevNpc = string.Empty;

        // Dismissing resets the input type to None, which releases the game input lock.
        DismissUI();
        yield return new WaitForSeconds(0.1f);

        // After this deactivation the remaining lines still run because no yield follows;
        // InitPanelUI resets the layout for the next show.
        gameObject.SetActive(false);
        InitPanelUI();

        // Sound effects muted by a tap-to-continue input type come back on here during the in-game
        // tutorial.
        if (UserInfo.eCurrInGameTutorial != UserInfo.InGameTutorialV2.InGameTutorialEnd
            && UnityScene.IsInGame)
        {
            Singleton<InGameProc>.Instance.m_SoundObject.SetSFXState(true);
        }

        // The flag is cleared and m_delHide runs last, after the dialog is inactive, so a callback
        // that opens another dialog starts from a reset layout.
        m_bShowDialog = false;
        if (m_delHide != null)
        {
            if (D.L)
            {
                Debug.Log("Send delHide");
            }
            m_delHide();
        }
    }
}
