/*
 * Drives a 3D gacha screen with five boxes: one sits in the center slot and the others wait at
 * side slots, and horizontal drags or MoveBox calls slide a neighbour in, wrapping between the
 * first and last list entries. Init must run first; it picks the front box, builds the box list
 * and fills the two delegate tables that Update and the pointer handler dispatch through.
 * PlayAnimation or PlayAnimation11Gacha loads a key model and starts the Play stage, which Update
 * advances through Bomb, Reward and End, one handler call per frame. Reward starts a coroutine
 * that opens item popups, using either the single-reward fields or the multi-item list. A tap
 * during an opening jumps it straight to the Bomb stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gacha3dBoxCamera : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake and reset to null in OnDestroy; with two live instances it
    /// points at whichever woke last, and destroying either one clears it.
    /// </summary>
    public static Gacha3dBoxCamera Instance = null;

	public GachaV2UICamera m_gachaV2UICamera = null;
    /// <summary>
    /// The ...BoxPos transforms are moved between the three slot offsets below. The ...Rot
    /// transforms are only handed to GachaBoxInfo. The ...Box transforms supply the Animation on
    /// their first child.
    /// </summary>
    public Transform m_tmTicketBoxPos = null;
    public Transform m_tmGoldBoxPos = null;
    public Transform m_tmCashBoxPos = null;
    public Transform m_tmGoldPearlBoxPos = null;
    public Transform m_tmCashPearlBoxPos = null;
    public Transform m_tmTicketBoxRot = null;
    public Transform m_tmGoldBoxRot = null;
    public Transform m_tmCashBoxRot = null;
    public Transform m_tmGoldPearlBoxRot = null;
    public Transform m_tmCashPearlBoxRot = null;
    public Transform m_tmTicketBox = null;
    public Transform m_tmGoldBox = null;
    public Transform m_tmCashBox = null;
    public Transform m_tmGoldPearlBox = null;
    public Transform m_tmCashPearlBox = null;
    /// <summary>
    /// Multi-item reward queue; ShowItemInfo displays and removes entries from its end, so items
    /// appear in reverse list order.
    /// </summary>
    private BCryptList<FishingItem> m_rewardItemList = new BCryptList<FishingItem>();
	public Transform m_tmBoxAxis = null;
	public UIButton m_btnBlockArea = null;
    /// <summary>
    /// Box currently in the center slot; its integer value doubles as the index into m_listBoxTm.
    /// </summary>
    public GachaBoxName m_eFrontBox = GachaBoxName.Cash;
	/// <summary>
	/// Multiplied by Time.deltaTime and added to the slide progress each frame, so a slide from 0
	/// to 1 lasts about 1/5.5 ≈ 0.18 s. At 60 fps that is 11 frames (11 × 5.5/60 ≈ 1.008, then
	/// clamped to 1).
	/// </summary>
	private float m_fBoxAniSpeed = 5.5f;
    /// <summary>
    /// Length of the box opening clip, refreshed from the Cash box's "ani_open" clip in
    /// StopModelAnimationAfter; PlayGacha and SkipAnimation time every box against it.
    /// </summary>
    public float m_fBoxAniLength = 0;
	/// <summary>
	/// Time at which ChangeKey and SkipAnimation pose the key clip and SkipAnimation poses the halo
	/// clip; left at 0, they are posed at the clip start.
	/// </summary>
	public float m_fKeyAniLength = 0;

    public UIStateToggleBtn m_btnBlackBg = null;
    public ParticleSystem m_particleBomb = null;
    public ParticleSystem m_particleCashKey = null;

    private List<GachaBoxInfo> m_listBoxTm = null;
    private SoundObject m_SoundObject = null;
    private string m_strRewardId = string.Empty;
	private string m_strRewardAttr = string.Empty;
    private int m_iRewardCnt = 0;
    private int m_iRewardUpgrade = 0;

	//////////////////////////////////////////////////////////////////////////
	public enum GachaAniState
	{
		/// <summary>
		/// Invalid is the idle stage: DelegateBoxArea accepts press, drag and release only while
		/// the stage is Invalid. Total sizes the handler table in Init, so a new stage needs a
		/// handler there.
		/// </summary>
		Invalid,
		Play,
		Bomb,
		Reward,
		End,

		Total,
	}

	private int m_iDiv = 0;
	/// <summary>
	/// Pointer position recorded on press, tap and release; m_vPtr is the previous drag sample, so
	/// each drag adds only the x change since the last event.
	/// </summary>
	private Vector3 m_vPressPtr = Vector3.zero;
	private Vector3 m_vPtr = Vector3.zero;

	private enum InputState
	{
		/// <summary>
		/// Index into m_delInput. DelegateBoxArea sets the current state from the pointer event,
		/// and the previous state guards against a repeated release.
		/// </summary>
		Invalid,
		Press,
		Drag,
		Release,

		Total
	}

	private Vector3 m_vDefaultBoxAngle = new Vector3(0, 180.0f, 0);
	private Vector3 m_vLocalTargetAngle = new Vector3(0, 45.0f, 0);
	private Vector3 m_vCurrAngle = Vector3.zero;
	private Vector3 m_vTargetAngle = Vector3.zero;
	private Vector3 m_vt3CurBox = new Vector3(0.0f,0.0f,0.0f);
	/// <summary>
	/// Slot offsets: each box's position transform rests at the center (0), left (-3) or right (+3)
	/// x offset, and drags and slides interpolate between them.
	/// </summary>
	private Vector3 m_vt3LeftBox = new Vector3(-3.0f,0.0f,0.0f);
	private Vector3 m_vt3RightBox = new Vector3(3.0f,0.0f,0.0f);
	/// <summary>
	/// Shared x offset applied to the center box and both neighbours while a drag is below the
	/// switch threshold.
	/// </summary>
	private Vector3 m_vt3CurMoveDelta = Vector3.zero;
	private Vector3 m_vt3CurPos = Vector3.zero;
	private Vector3 m_vt3TargetPos = Vector3.zero;

	private delegate void DelegateInput(ref POINTER_INFO ptr);
	/// <summary>
	/// Handlers indexed by (int)InputState, filled in Init.
	/// </summary>
	private DelegateInput[] m_delInput = null;
	private InputState m_eCurrInputState = InputState.Invalid;
	private InputState m_ePrevInputState = InputState.Invalid;

	private Animation m_aniCashBox = null;
	private Animation m_aniTicketBox = null;
	private Animation m_aniGoldBox = null;
	private Animation m_aniCashPearlBox = null;
	private Animation m_aniGoldPearlBox = null;
	/// <summary>
	/// Animation of the box being opened, picked in the PlayAnimation callbacks and read by
	/// SkipAnimation.
	/// </summary>
	private Animation m_aniCurrBox = null;
	/// <summary>
	/// Animation on the first child of the loaded key model, or null when that model has no
	/// "ani_open" clip.
	/// </summary>
	private Animation m_aniCurrKey = null;
    public Animation m_aniKeyHalo = null;
    public GameObject m_objKeyParent = null;
    public GameObject m_objKey = null;
    public Transform m_tmGachaIconList = null;
    private GachaIconManager m_gachaIconManager = null;

	/// <summary>
	/// Slide-in-progress flags. Update advances MoveLeft while m_bLeftAni is set, otherwise
	/// MoveRight while m_bRightAni is set, and the finishing frame clears the flag. Touch input and
	/// MoveBox ignore new requests while either flag is set.
	/// </summary>
	private bool m_bLeftAni = false;
	private bool m_bRightAni = false;
	/// <summary>
	/// Slide progress from 0 to 1, shared by MoveLeft and MoveRight and reset to 0 when a slide
	/// finishes.
	/// </summary>
	private float m_fBoxAniElapsedTime = 0.0f;
	private GachaAniState m_eAniState2 = GachaAniState.Invalid;
    /// <summary>
    /// Current opening stage; Update calls the handler stored at this index in m_delGachaAni.
    /// </summary>
    public GachaAniState m_eAniState 
    { 
        get { return m_eAniState2; }
        set { m_eAniState2 = value; }
    }
	private delegate void DelegateGachaAni();
	private DelegateGachaAni[] m_delGachaAni = null;
    public delegate void DelegateLoadKey(GameObject gameobj);
    public delegate void DelegateRewardComplete();
    /// <summary>
    /// Invoked by PlayRewardAfter after the reward popup has been opened and the white-out panel
    /// dismissed.
    /// </summary>
    public DelegateRewardComplete m_delRewardComplete = null;

    /// <summary>
    /// Seconds since the Play stage began, reset by EndGacha.
    /// </summary>
    private float m_fElapsedTime = 0.0f;
    /// <summary>
    /// Target box of the current slide; Update passes its integer value to MoveLeft or MoveRight as
    /// the list index.
    /// </summary>
    private GachaBoxName m_eNextBox = GachaBoxName.Cash;
    /// <summary>
    /// True from a press until the drag passes the threshold or the pointer is released. Once it is
    /// cleared, later drag events and InputRelease do nothing, so one gesture starts at most one
    /// slide.
    /// </summary>
    private bool m_bDragMode = false;
    /// <summary>
    /// Accumulated horizontal pointer travel since the press; its sign picks the slide direction.
    /// </summary>
    private float m_fDragDist = 0;
    /// <summary>
    /// Limits the shake sound to one play per opening; EndGacha clears it.
    /// </summary>
    private bool m_bPlayShakeSound = false;

    static SoundObject.DelegateAudioClipReault s_delAudioClipResult;

    /// <summary>
    /// Pairs a label with a position and a rotation; only the position and rotation are exposed
    /// through getters.
    /// </summary>
    private class BoxTmData
    {
        private string m_strBoxPos;
        private Vector3 m_vPos;
        private Quaternion m_qtRot;

        public BoxTmData() { }
        public BoxTmData(string strBoxPos, Vector3 vPos, Quaternion qtRot)
        {
            m_strBoxPos = strBoxPos;
            m_vPos = vPos;
            m_qtRot = qtRot;
        }

        public Vector3 GetPos() { return m_vPos; }
        public Quaternion GetRot() { return m_qtRot; }
    }

    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }

    void Start()
    {
        PluginManager.Instance.HideLoading();
    }

    #region INIT
    /// <summary>
    /// Chooses the front box, lays out the slots, then builds m_listBoxTm. An active quest in the
    /// "gacha" category forces Ticket. Otherwise, when EventInfo.bShowGachaArrow is set, the key
    /// item ID picks the box by substring, with Ticket as the fallback. Otherwise a "SilverBox"
    /// scene parameter equal to "true" picks Gold, and Cash is the default.
    /// </summary>
    void InitBoxTM()
    {
        m_listBoxTm = new List<GachaBoxInfo>();

        bool bCheck = QuestInfo.Instance.CheckDoingQuestCategory("gacha");

        if (bCheck)
        {
            m_eFrontBox = GachaBoxName.Ticket;
        }
        else
        {
            if (EventInfo.bShowGachaArrow)
            {
                // The checks run in order with Contains, so an ID holding several of these
                // substrings gets the first match.
                if (EventInfo.strGachaKeyItemID.Contains("Ie_0002_01"))
                {
                    m_eFrontBox = GachaBoxName.Gold;
                }
                else if (EventInfo.strGachaKeyItemID.Contains("Ie_0003_01"))
                {
                    m_eFrontBox = GachaBoxName.Cash;
                }
                else if (EventInfo.strGachaKeyItemID.Contains("Ie_0004_01"))
                {
                    m_eFrontBox = GachaBoxName.GoldPearl;
                }
                else if (EventInfo.strGachaKeyItemID.Contains("Ie_0005_01"))
                {
                    m_eFrontBox = GachaBoxName.CashPearl;
                }
                else
                {
                    m_eFrontBox = GachaBoxName.Ticket;
                }
            }
            else if (UnityScene.GetParam("SilverBox") == "true")
            {
                m_eFrontBox = GachaBoxName.Gold;
            }
            else
            {
                m_eFrontBox = GachaBoxName.Cash;
            }
        }

		// Parking every box at the left slot first means only the chosen front box ends up
		// centered.
		m_tmTicketBoxPos.localPosition = m_vt3LeftBox;
        m_tmGoldBoxPos.localPosition = m_vt3LeftBox;
        m_tmCashBoxPos.localPosition = m_vt3LeftBox;
        m_tmGoldPearlBoxPos.localPosition = m_vt3LeftBox;
        m_tmCashPearlBoxPos.localPosition = m_vt3LeftBox;

        if (m_eFrontBox == GachaBoxName.Cash)
		{
			m_tmCashBoxPos.localPosition = m_vt3CurBox;
		}

        else if (m_eFrontBox == GachaBoxName.Gold)
        {
            m_tmGoldBoxPos.localPosition = m_vt3CurBox;
        }

        else if (m_eFrontBox == GachaBoxName.Ticket)
        {
            m_tmTicketBoxPos.localPosition = m_vt3CurBox;
        }

        else if (m_eFrontBox == GachaBoxName.CashPearl)
        {
            m_tmCashPearlBoxPos.localPosition = m_vt3CurBox;
        }

        else if (m_eFrontBox == GachaBoxName.GoldPearl)
        {
            m_tmGoldPearlBoxPos.localPosition = m_vt3CurBox;
        }

        //LIST
        GachaBoxInfo box = null;
        //Cash
        box = new GachaBoxInfo("Cash", m_tmCashBoxPos, m_tmCashBoxRot);
        // Other methods index this list with (int)GachaBoxName. The add order (Cash, Gold, Ticket,
        // CashPearl, GoldPearl) therefore decides which entry each enum value reaches, and the
        // wraparound code treats indices 0 and 4 as the ends.
        m_listBoxTm.Add(box);
        //Gold
        box = new GachaBoxInfo("Gold", m_tmGoldBoxPos, m_tmGoldBoxRot);
        m_listBoxTm.Add(box);
        //Ticket
        box = new GachaBoxInfo("Ticket", m_tmTicketBoxPos, m_tmTicketBoxRot);
        m_listBoxTm.Add(box);
        //CashPearl
        box = new GachaBoxInfo("CashPearl", m_tmCashPearlBoxPos, m_tmCashPearlBoxRot);
        m_listBoxTm.Add(box);
        //GoldPearl
        box = new GachaBoxInfo("GoldPearl", m_tmGoldPearlBoxPos, m_tmGoldPearlBoxRot);
        m_listBoxTm.Add(box);
    }

	/// <summary>
	/// Must run before the first Update, which dispatches through m_delGachaAni. InitBoxTM places
	/// the boxes before UpdateUI refreshes the screen. StopModelAnimation fills the per-box
	/// Animation fields and m_fBoxAniLength before Init returns, because its coroutine runs
	/// synchronously up to its first yield.
	/// </summary>
	public void Init()
	{
        // 보상 파티클 가려지지 않게 하기.
        Vector3 vPos = m_particleBomb.transform.localPosition;
        // x = 3000 parks the burst particle far to the side until PlayBomb moves it back to 0.
        vPos.x = 3000.0f;
        m_particleBomb.transform .localPosition = vPos;
		//////////////////////////////////////////////////////////////////////////
        InitBoxTM();
		//////////////////////////////////////////////////////////////////////////

		m_gachaV2UICamera.UpdateUI();

		// Starting with the previous state at Release makes DelegateBoxArea drop a release that
		// arrives before any press or drag.
		m_ePrevInputState = m_eCurrInputState = InputState.Release;

        StopModelAnimation();

		m_btnBlockArea.AddInputDelegate(DelegateBoxArea);

		//////////////////////////////////////////////////////////////////////////
		m_eAniState = GachaAniState.Invalid;
		// Both tables are sized by their enum's Total and indexed by the enum's integer value, so
		// each stage and each input state needs a handler assigned here.
		m_delGachaAni = new DelegateGachaAni[(int)GachaAniState.Total];
		m_delGachaAni[(int)GachaAniState.Invalid] = Invalid;
		m_delGachaAni[(int)GachaAniState.Play] = PlayGacha;
		m_delGachaAni[(int)GachaAniState.Bomb] = PlayBomb;
		m_delGachaAni[(int)GachaAniState.Reward] = PlayReward;
		m_delGachaAni[(int)GachaAniState.End] = EndGacha;

		m_delInput = new DelegateInput[(int)InputState.Total];
		m_delInput[(int)InputState.Invalid] = InputInvalid;
		m_delInput[(int)InputState.Press] = InputPress;
		m_delInput[(int)InputState.Drag] = InputDrag;
		m_delInput[(int)InputState.Release] = InputRelease;

        // 사운드 초기화
        GameObject objSoundDummyObject = new GameObject();
        objSoundDummyObject.name = "SoundDummyObject";
        UnityUtil.SetTag(objSoundDummyObject.transform, objSoundDummyObject.name, "Sound");
        m_SoundObject = objSoundDummyObject.AddComponent<SoundObject>();
        m_SoundObject.Init(SCENE_PROC.Gacha,
            delegate(bool bResult)
            {
                return;
            }
            );

        // 17126 뽑기 11번 개선
        m_gachaIconManager = m_tmGachaIconList.GetComponent<GachaIconManager>();
	}

    /// <summary>
    /// Loads the key model for a box type, then calls func with the new instance, or with null when
    /// loading returns no object. The type maps to a number (Ticket 1, Gold 2, Cash 3, GoldPearl 4,
    /// CashPearl 5) that fills both resource names; for Cash they become "feb_ie_0003_01" and
    /// "tex_IE_Key004_03". Any other type keeps 0. The previous key instance is destroyed only once
    /// a new one has arrived.
    /// </summary>
    void ChangeKey(GachaBoxName eName, DelegateLoadKey func)
    {
        int i_num = 0;

        if (eName == GachaBoxName.Cash)
        { i_num = 3; }
        else if (eName == GachaBoxName.Gold)
        { i_num = 2; }
        else if (eName == GachaBoxName.Ticket)
        { i_num = 1; }
        else if (eName == GachaBoxName.GoldPearl)
        { i_num = 4; }

        else if (eName == GachaBoxName.CashPearl)
        { i_num = 5; }

        string strModel = string.Format("feb_ie_{0:d4}_01", i_num);
        string strTex = string.Format("tex_IE_Key004_{0:d2}", i_num);

        FishLoader.LoadEtc(strModel, strTex, delegate(EtcLoaderResult result)
        {
            if (result.go != null)
            {
                if (m_objKey != null)
                {
                    Destroy(m_objKey);
                    m_objKey = null;
                }
                m_objKey = Instantiate(result.go);
                m_objKey.layer = UnityLayer.Fish;

                if (m_objKeyParent != null)
                {
                    m_objKey.transform.parent = m_objKeyParent.transform;
                    m_objKey.transform.localPosition = new Vector3(0, 0, 0);
                }
                
                m_aniCurrKey = m_objKey.transform.GetChild(0).GetComponent<Animation>();

                // Play, set the time, enable, Sample, then disable: this poses the key at
                // m_fKeyAniLength without leaving the clip running.
                string strAni = "ani_open";
                if (m_aniCurrKey[strAni] != null)
                {
                    m_aniCurrKey.Play(strAni);
                    m_aniCurrKey[strAni].time = m_fKeyAniLength;
                    m_aniCurrKey[strAni].enabled = true;
                    m_aniCurrKey.Sample();
                    m_aniCurrKey[strAni].enabled = false;
                }
                else
                {
                    if (D.L)
                    {
                        Debug.LogError("Not Found " + strAni + "!" + "  strModel = " + strModel + " BoxName = " + eName);
                    }
                    // A key without the clip leaves m_aniCurrKey null; SkipAnimation,
                    // StopModelAnimation and the PlayAnimation callbacks test for that before
                    // using it.
                    m_aniCurrKey = null;
                }
                // The PlayAnimation callbacks ignore the object passed here and read the key
                // through m_aniCurrKey instead.
                func(m_objKey);
            }
            else
            {
                func(null);
            }
        });
    }

    /// <summary>
    /// Each frame advances at most one slide, left before right, then runs the handler for the
    /// current opening stage; Init must have filled m_delGachaAni first.
    /// </summary>
    void Update()
    {
        if (m_bLeftAni)
        {
            MoveLeft((int)m_eNextBox, true);
        }

        else if (m_bRightAni)
        {
            MoveRight((int)m_eNextBox, true);
        }
        m_delGachaAni[(int)m_eAniState]();
    }

    #region INPUT
    /// <summary>
    /// Pointer entry point registered on m_btnBlockArea. Multi-touch and NO_CHANGE events are
    /// ignored. A tap skips a running opening, while press, drag and release are dropped during an
    /// opening or a slide. Events that get through dispatch via m_delInput by the current input
    /// state, which is then reset to Invalid.
    /// </summary>
    void DelegateBoxArea(ref POINTER_INFO ptr)
    {
        if (Input.touchCount > 1)
        {
            return;
        }

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE)
        {
            return;
        }

        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (m_bLeftAni || m_bRightAni)
            {
                return;
            }
            m_vPressPtr = ptr.devicePos;

            if (m_eAniState != GachaAniState.Invalid)
            {
                SkipAnimation();
            }

			// Both states go to Invalid, so the dispatch below reaches the empty InputInvalid
			// handler.
			m_eCurrInputState = InputState.Invalid;
			m_ePrevInputState = InputState.Invalid;
        }

        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
        {
         }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            if (m_eAniState != GachaAniState.Invalid)
            {
                return;
            }
            if (m_bLeftAni || m_bRightAni)
            {
                return;
            }
            m_eCurrInputState = InputState.Press;
            m_bDragMode = true;
        }

        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            if (m_eAniState != GachaAniState.Invalid)
            {
                return;
            }

            if (m_bLeftAni || m_bRightAni)
            {
                return;
            }
            m_eCurrInputState = InputState.Drag;
            // Once the drag has already started a slide, further drag events of the same gesture
            // stop here.
            if (!m_bDragMode)
            {
                return;
            }
        }

        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || 
			ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
        {
            if (m_eAniState != GachaAniState.Invalid)
            {
                return;
            }

            if (m_bLeftAni || m_bRightAni)
            {
                return;
            }
            m_eCurrInputState = InputState.Release;
            // A second release with no press or drag in between is dropped.
            if (m_ePrevInputState == InputState.Release)
            {
                return;
            }
        }
        
		m_delInput[(int)m_eCurrInputState](ref ptr);
		
        m_eCurrInputState = InputState.Invalid;
    }

    #region INPUTDELEGATE
    void InputInvalid(ref POINTER_INFO ptr)
    {
    }

    /// <summary>
    /// Starts a gesture: the press point becomes the drag origin and the travel counter resets. A
    /// press while the multi-item icon sequence is playing also ends that sequence.
    /// </summary>
    void InputPress(ref POINTER_INFO ptr)
    {

		m_vPressPtr = ptr.devicePos;
		m_vPtr = m_vPressPtr;

		m_fDragDist = 0;

		m_ePrevInputState = InputState.Press;

        //17126 11x 
    

        if (m_gachaIconManager != null && m_gachaIconManager.b_IsPlay)
        {
            m_gachaIconManager.End11xGacha();
        }
    }

    /// <summary>
    /// Adds the x change since the last drag sample to m_fDragDist. Past a magnitude of 60, the
    /// slide starts at once and drag mode ends; below it, the three visible boxes follow the
    /// finger. For example, a press at x 100 followed by drags at 130 and 175 gives distances 30
    /// and then 75, so the second drag starts a rightward slide.
    /// </summary>
    void InputDrag(ref POINTER_INFO ptr)
    {
		m_fDragDist += ptr.devicePos.x - m_vPtr.x;
		// The target angle moves 0.2 per unit of travel against the drag, e.g. 15 below the
		// current angle for a travel of 75.
		m_vTargetAngle.y = -m_fDragDist * 0.2f + m_vCurrAngle.y;
        
		m_ePrevInputState = InputState.Drag;
		m_vPtr = ptr.devicePos;

        if (Mathf.Abs(m_fDragDist) > 60.0f)
        {
            if (D.L)
            {
                Debug.Log("m_bDragMode false");
            }
            
            m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Turn);
            m_bDragMode = false;
            PlayBoxRotation();
        }
        else
        {
            // UpdateDragBox shifts by m_fDragDist × 0.004, so the largest shift before the
            // threshold is about 60 × 0.004 = 0.24 of the 3-unit slot spacing.
            UpdateDragBox();
        }
        m_gachaV2UICamera.HideGuideArrow();
    }

    /// <summary>
    /// A release before the threshold still starts a slide in the direction of the travel so far;
    /// zero travel counts as the rightward case in PlayBoxRotation. A release after the drag has
    /// already started a slide returns at the first check.
    /// </summary>
    void InputRelease(ref POINTER_INFO ptr)
    {
        if (!m_bDragMode)
        {
            if (D.L)
            {
                Debug.Log("Aready ani");
            }

            return;
        }
        
        PlayBoxRotation();

        m_fDragDist = 0;
		m_ePrevInputState = InputState.Release;
        m_eCurrInputState = InputState.Invalid;
        m_vPressPtr = ptr.devicePos;

        m_bDragMode = false;
    }
    #endregion INPUTDELEGATE

    /// <summary>
    /// Negative travel slides the next box in from the right through MoveLeft; zero or positive
    /// travel slides the previous box in from the left through MoveRight. The wrap tests the front
    /// box: from GoldPearl a left slide targets Cash, and from Cash a right slide targets
    /// GoldPearl. Otherwise m_eNextBox itself is stepped by one. UI input stays locked until
    /// MoveLeft or MoveRight finishes and unlocks it.
    /// </summary>
    void PlayBoxRotation()
    {

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSlide);
        if (m_fDragDist < 0.0f)
        {
            m_bLeftAni = true;

            
            if (m_eFrontBox == GachaBoxName.GoldPearl)
            {
                m_eNextBox = GachaBoxName.Cash;
            }
            
            else
            {
                m_eNextBox++;
            }
            UIManager.SafeLockInput();
        }

        else
        {
            m_bRightAni = true;

            if (m_eFrontBox == GachaBoxName.Cash)
            {
                m_eNextBox = GachaBoxName.GoldPearl;
            }
            else
            {
                m_eNextBox--;
            }
            UIManager.SafeLockInput();
        }
    }

    /// <summary>
    /// Moves the front box and its two list neighbours together by the drag offset, while the other
    /// two boxes stay put. Neighbours wrap: with Cash (0) in front the left neighbour is index 4,
    /// and with index 4 in front the right neighbour is 0.
    /// </summary>
    void UpdateDragBox()
    {
        int i_current = (int)m_eFrontBox;
        int i_left = i_current - 1;
        if (i_left < 0)
        {
            i_left = 4;
        }
        int i_right = i_current + 1;
        if (i_right > 4)
        {
            i_right = 0;
        }

        m_vt3CurMoveDelta.x = m_fDragDist * 0.004f;
        m_listBoxTm[i_current].m_tmPos.localPosition = m_vt3CurBox + m_vt3CurMoveDelta;
        m_listBoxTm[i_left].m_tmPos.localPosition = m_vt3LeftBox + m_vt3CurMoveDelta;
        m_listBoxTm[i_right].m_tmPos.localPosition = m_vt3RightBox + m_vt3CurMoveDelta;
    }
    #endregion INPUT

	/// <summary>
	/// Slides straight to a chosen box without a drag, in one slide from the front box to the
	/// target, whatever lies between. A higher enum value slides left and a lower one slides right.
	/// The same box starts no slide, though the turn sound still plays.
	/// </summary>
	public void MoveBox(GachaBoxName eType)
	{
        if (m_bLeftAni || m_bRightAni)
        {
            return;
        }

        m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Turn);

        int i_current = (int)m_eFrontBox;
        
        m_eNextBox = eType;
        if (m_eNextBox > m_eFrontBox)
        {
            m_bLeftAni = true;
        }else if (m_eNextBox < m_eFrontBox)
        {
            m_bRightAni = true;
        }
	}

	/// <summary>
	/// One frame of a leftward slide: the front box moves from the center to the left slot while
	/// box iNextBox comes from the right slot to the center. With bAuto false, progress does not
	/// advance. At progress 1 both boxes snap to their slots, the target becomes the front box,
	/// input unlocks, the guide arrow returns and the UI refreshes. Without m_tmBoxAxis nothing
	/// happens and the flag stays set.
	/// </summary>
	public void MoveLeft(int iNextBox, bool bAuto)
	{
		if (m_tmBoxAxis == null)
		{
			return;
		}

        int i_current = (int)m_eFrontBox;

		if (bAuto)
		{
			m_fBoxAniElapsedTime += m_fBoxAniSpeed * Time.deltaTime;
			Vector3 vt_curBox = Vector3.Lerp(m_vt3CurBox, m_vt3LeftBox, m_fBoxAniElapsedTime);
            Vector3 vt_rightBox = Vector3.Lerp(m_vt3RightBox, m_vt3CurBox, m_fBoxAniElapsedTime);

            m_listBoxTm[i_current].m_tmPos.localPosition = vt_curBox;
            m_listBoxTm[iNextBox].m_tmPos.localPosition = vt_rightBox;
		}

		// Clamping lets the exact comparison below detect the finishing frame.
		if (m_fBoxAniElapsedTime > 1.0f)
		{
			m_fBoxAniElapsedTime = 1.0f;
		}

		if (m_fBoxAniElapsedTime == 1.0f)
		{
            PluginManager.LockInputTimer(0.05f);

			m_bLeftAni = false;
			UIManager.SafeUnlockInput();

			m_fBoxAniElapsedTime = 0.0f;

			m_gachaV2UICamera.ShowGuideArrow();

            m_listBoxTm[i_current].m_tmPos.localPosition = m_vt3LeftBox;
			m_listBoxTm[iNextBox].m_tmPos.localPosition = m_vt3CurBox;
            
			m_eFrontBox = (GachaBoxName)iNextBox;
			m_gachaV2UICamera.UpdateUI();
		}
	}

	/// <summary>
	/// Mirror of MoveLeft: the front box leaves to the right slot and box iNextBox arrives from the
	/// left slot, with the same progress, clamp and finishing steps.
	/// </summary>
	public void MoveRight(int iNextBox, bool bAuto)
	{
		if (m_tmBoxAxis == null)
		{
			return;
		}

		int i_current = (int)m_eFrontBox;

		if (bAuto)
		{
			m_fBoxAniElapsedTime += m_fBoxAniSpeed * Time.deltaTime;
			Vector3 vt_curBox = Vector3.Lerp(m_vt3CurBox, m_vt3RightBox, m_fBoxAniElapsedTime);
            Vector3 vt_leftBox = Vector3.Lerp(m_vt3LeftBox, m_vt3CurBox, m_fBoxAniElapsedTime);
            
            m_listBoxTm[i_current].m_tmPos.localPosition = vt_curBox;
            m_listBoxTm[iNextBox].m_tmPos.localPosition = vt_leftBox;
		}

		if (m_fBoxAniElapsedTime > 1.0f)
		{
			m_fBoxAniElapsedTime = 1.0f;
		}

		if (m_fBoxAniElapsedTime == 1.0f)
		{
            PluginManager.LockInputTimer(0.05f);

			m_bRightAni = false;
			UIManager.SafeUnlockInput();

			m_fBoxAniElapsedTime = 0.0f;

			m_gachaV2UICamera.ShowGuideArrow();
            
            m_listBoxTm[i_current].m_tmPos.localPosition = m_vt3RightBox;
            m_listBoxTm[iNextBox].m_tmPos.localPosition = m_vt3CurBox;

			m_eFrontBox = (GachaBoxName)iNextBox;
			m_gachaV2UICamera.UpdateUI();
		}
    }
	/// <summary>
	/// Jumps an opening to its end: the box clip is posed at m_fBoxAniLength, the key and halo
	/// clips at m_fKeyAniLength, the shine sound plays and the stage becomes Bomb, so the next
	/// Update fires the burst. It needs m_aniCurrBox, which the PlayAnimation callbacks set once
	/// the key has loaded.
	/// </summary>
	private void SkipAnimation()
	{
		string strAni = "ani_open";
        string strParticleAni = "ani_scamper";
		m_aniCurrBox[strAni].time = m_fBoxAniLength;
		m_aniCurrBox[strAni].enabled = true;
		m_aniCurrBox.Sample();
		m_aniCurrBox[strAni].enabled = false;

        if (m_aniCurrKey != null)
        {
            m_aniCurrKey.Play(strAni);
            m_aniCurrKey[strAni].time = m_fKeyAniLength;
            m_aniCurrKey[strAni].enabled = true;
            m_aniCurrKey.Sample();
            m_aniCurrKey[strAni].enabled = false;
            
        }
        m_aniKeyHalo[strParticleAni].time = m_fKeyAniLength;
        m_aniKeyHalo[strParticleAni].enabled = true;
        m_aniKeyHalo.Sample();
        m_aniKeyHalo[strParticleAni].enabled = false;

        m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Shine);
        m_eAniState = GachaAniState.Bomb;
	}

	private void Invalid()
	{

	}

	/// <summary>
	/// Times the opening by m_fElapsedTime: the shake sound plays once after 66% of
	/// m_fBoxAniLength, and the Bomb stage starts after 85%. With a 2 s clip, the shake comes at
	/// 1.32 s and Bomb at 1.7 s. The timer runs from the first Update after PlayAnimation sets
	/// Play, while the box clip starts only once the key load completes.
	/// </summary>
	private void PlayGacha()
	{
		m_fElapsedTime += Time.deltaTime;

		if (!m_bPlayShakeSound && m_fElapsedTime > m_fBoxAniLength * 0.66f)
		{
            PlayShakeBoxSound();
		}

		if (m_fElapsedTime > m_fBoxAniLength * 0.85f)
		{
            m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Shine);
			m_eAniState = GachaAniState.Bomb;
		}
	}

    void PlayShakeBoxSound()
    {
        m_bPlayShakeSound = true;
        m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.ShakeBox);
        
    }

	/// <summary>
	/// Brings the burst particle from its parked x of 3000 back to 0, plays it and moves on to
	/// Reward, so this stage lasts one frame.
	/// </summary>
	private void PlayBomb()
	{
        Vector3 vPos = m_particleBomb.transform.localPosition;
        vPos.x = 0.0f;
        m_particleBomb.transform.localPosition = vPos;
        m_particleBomb.Play();
		m_eAniState = GachaAniState.Reward;
	}
	#region REWARD
    /// <summary>
    /// Starts the reward coroutine and moves straight to End, so this stage also lasts one frame;
    /// the coroutine keeps running after the state machine returns to Invalid.
    /// </summary>
    private void PlayReward()
	{
		StartCoroutine(PlayRewardAfter());
		m_eAniState = GachaAniState.End;
	}

    /// <summary>
    /// Switches the background toggle to state 2, then 0.1 s later to state 3; it is started by
    /// name between consecutive items of a multi-item reward.
    /// </summary>
    IEnumerator PlayRewardWhiteFlash()
    {
        m_btnBlackBg.SetToggleState(2);
        yield return new WaitForSeconds(0.1f);
        m_btnBlackBg.SetToggleState(3);

        yield return null;
    }

    /// <summary>
    /// Locks input for the reveal. After 0.1 s the white-out panel comes in, and 0.3 s later the
    /// reward popup opens. 0.1 s after that the panel is dismissed and m_delRewardComplete runs,
    /// and input unlocks 0.5 s later, about 1 s in all. More than one queued item takes the list
    /// path; one or none uses the single-reward fields.
    /// </summary>
    IEnumerator PlayRewardAfter()
    {
        UIManager.SafeLockInput();
        yield return new WaitForSeconds(0.1f);
        m_gachaV2UICamera.m_whiteOutPanel.BringIn();

        yield return new WaitForSeconds(0.3f);

        if (m_rewardItemList.Count > 1)
        {
            ShowItemListInfo();
        }
        else
        {
            ShowItemInfo();
        }

        yield return new WaitForSeconds(0.1f);
        m_gachaV2UICamera.m_whiteOutPanel.Dismiss();

        if (m_delRewardComplete != null)
        {
            m_delRewardComplete();
        }

        yield return new WaitForSeconds(0.5f);
         UIManager.SafeUnlockInput();
    }

    /// <summary>
    /// Waits frame by frame until the icon manager stops playing, then resets the box models;
    /// without an icon manager it only yields once.
    /// </summary>
    IEnumerator PlayGacha11xAfter()
    {

        if (m_gachaIconManager != null)
        {
            while (m_gachaIconManager.b_IsPlay)
            {
                yield return null;
            }

            StopModelAnimation();
           
        }
        yield return null;
    }
    #endregion REWARD
    /// <summary>
    /// Resets the opening timer and the shake flag and returns to the idle Invalid stage, which
    /// lets touch input accept press, drag and release again.
    /// </summary>
    private void EndGacha()
    {
        m_fElapsedTime = 0.0f;
        m_eAniState = GachaAniState.Invalid;
        m_bPlayShakeSound = false;
    }
    #region Reward ShowItemInfo
    /// <summary>
    /// Stores the single reward that ShowItemInfo() reads when the multi-item list holds at most
    /// one entry.
    /// </summary>
    public void SetRewardItemInfo(string strId, int iCount, string strAttr, int iUpgrade)
    {
        if (D.L)
        {
            Debug.Log("item id : " + strId + "item attribute" + strAttr);
        }

        m_strRewardId = strId;
        m_iRewardCnt = iCount;
        m_strRewardAttr = strAttr;
        m_iRewardUpgrade = iUpgrade;
    }


    //리워드가 11연 뽑기라면~.
    public void SetRewardItemInfo(BCryptList<FishingItem> rewardItemList)
    {
        // Clear runs on the list held before the assignment. The field then holds the list passed
        // in, which ShowItemInfo consumes from the end and which also goes to the icon manager.
        m_rewardItemList.Clear();
        m_rewardItemList = rewardItemList;

        m_gachaIconManager.SetIconItemListData(m_rewardItemList);
    }



    /// <summary>
    /// Called from PlayRewardAfter only when more than one item is queued, so the last index is
    /// valid.
    /// </summary>
    void ShowItemListInfo()
    {
        if (D.L)
        {
           Debug.Log(m_rewardItemList.Count);
        }

        // 리스트의 아이템 개수만큼 돌아가는걸 구할 필요없이 가장 끝에 아이템을 하나 빼서 보이고 지운다. 
        FishingItem rewardItem = m_rewardItemList[m_rewardItemList.Count - 1];

        ShowItemInfo(rewardItem.m_strItemID, rewardItem.m_iCount, rewardItem.m_iUpgrade, rewardItem.m_strAttr);
    }
    
    /// <summary>
    /// Shows one item in a popup chosen by type: rods, reels and pearls get the option popup, and
    /// everything else gets the detail popup. Each close callback shows the next item from the end
    /// of the list with a white flash, or, once the list is empty, clears it and starts the icon
    /// animation. For an 11-item reward, item 10 shows and is removed, leaving 10, and each close
    /// shows the new last item.
    /// </summary>
    void ShowItemInfo(string strRewardItemId, int i_rewardCnt, int iUpgrade, string strRewardAttr)
    {
        if (GameData.IsRod(strRewardItemId) || GameData.IsReel(strRewardItemId) || GameData.IsPearl(strRewardItemId))
        {
            PopupRodOptionCamera p_popup = PopupRodOptionCamera.Instantiate();
            p_popup.m_delegateEvent = delegate(bool bYes)
            {
                PluginManager.LockInputTimer(0.5f);
                m_gachaV2UICamera.UpdateKeyInfoUI();

                QuestInfo.CheckQuestCompleteAndShow(0.4f);

                // 17126 11연 뽑기 아이템 리워드 보여줌.
                
                if (m_rewardItemList.Count > 0)
                {
                    StartCoroutine("PlayRewardWhiteFlash");

                    FishingItem rewardItem = m_rewardItemList[m_rewardItemList.Count - 1];

                    ShowItemInfo(rewardItem.m_strItemID, rewardItem.m_iCount, rewardItem.m_iUpgrade, rewardItem.m_strAttr);
                }
                else
                {
                    m_rewardItemList.Clear();
                    
                    m_gachaIconManager.StartAnimation();
                }
            };
            p_popup.m_uitype = PopupRodOptionCamera.UIType.Gacha;
            p_popup.m_item_id = strRewardItemId;
            p_popup.m_rodoption = strRewardAttr;
            p_popup.m_iUpgrade = iUpgrade;
            p_popup.Show();
        }
        else
        {
            PopupItemDetailCamera p_popup = PopupItemDetailCamera.Instantiate();

            p_popup.m_delHide = delegate(PopupItemDetailCamera p)
            {
                PluginManager.LockInputTimer(0.5f);
                m_gachaV2UICamera.UpdateKeyInfoUI();

                QuestInfo.CheckQuestCompleteAndShow(0.4f);

                if (m_rewardItemList.Count > 0)
                {
                    StartCoroutine("PlayRewardWhiteFlash");

                    FishingItem rewardItem = m_rewardItemList[m_rewardItemList.Count - 1];

                    ShowItemInfo(rewardItem.m_strItemID, rewardItem.m_iCount, rewardItem.m_iUpgrade, rewardItem.m_strAttr);
                }
                else
                {
                    m_rewardItemList.Clear();

                    m_gachaIconManager.StartAnimation();
                }
            };

            p_popup.Show(strRewardItemId, i_rewardCnt, -1, iUpgrade, strRewardAttr, Box.MyKit);
            p_popup.ShowParticle();
        }

        // Removes the item just shown once its popup is set up, so the close callbacks above find
        // only the items still waiting.
        if (m_rewardItemList.Count > 0)
        {
            m_rewardItemList.RemoveAt(m_rewardItemList.Count - 1);
        }
    }

    /// <summary>
    /// Single-reward path: shows the stored reward in the option or detail popup like the list
    /// version. Its close callback instead resets the box models, refreshes and shows the key info,
    /// and sets the probability button, without chaining to another item.
    /// </summary>
    void ShowItemInfo()
    {
        if (D.L)
        {
            Debug.LogError(">>>>>>>>>> m_strRewardId = " + m_strRewardId);
        }

        PluginManager.LockInputTimer(0.2f);
        if (GameData.IsRod(m_strRewardId) || GameData.IsReel(m_strRewardId) || GameData.IsPearl(m_strRewardId))
        {
            PopupRodOptionCamera p_popup = PopupRodOptionCamera.Instantiate();
            p_popup.m_delegateEvent = delegate(bool bYes)
		    {
			    StopModelAnimation();
			    m_gachaV2UICamera.UpdateKeyInfoUI();
			    m_gachaV2UICamera.ShowKeyInfoUI();
                m_gachaV2UICamera.SetProbabilityBtn();
                PluginManager.LockInputTimer(0.3f);
                QuestInfo.CheckQuestCompleteAndShow(0.4f);

                
		    };
		    p_popup.m_uitype = PopupRodOptionCamera.UIType.Gacha;
		    p_popup.m_item_id = m_strRewardId;
		    p_popup.m_iUpgrade = m_iRewardUpgrade;
		    p_popup.m_rodoption = m_strRewardAttr;
		    p_popup.Show();
        }
        else
        {
            PopupItemDetailCamera p_popup = PopupItemDetailCamera.Instantiate();

            p_popup.m_delHide = delegate(PopupItemDetailCamera p)
            {
                StopModelAnimation();
                m_gachaV2UICamera.UpdateKeyInfoUI();
                m_gachaV2UICamera.ShowKeyInfoUI();
                m_gachaV2UICamera.SetProbabilityBtn();
                PluginManager.LockInputTimer(0.3f);
                QuestInfo.CheckQuestCompleteAndShow(0.4f);
            };

            p_popup.Show(m_strRewardId, m_iRewardCnt, -1, m_iRewardUpgrade, m_strRewardAttr, Box.MyKit);
            p_popup.ShowParticle();
        }

        PluginManager.LockInputTimer(1);
    }
    #endregion Reward ShowItemInfo
    /// <summary>
    /// Instantiates the key particle prefab for the front box under tmParent; only Ticket, Gold and
    /// Cash have a prefab here, and PlayAnimation11Gacha uses LoadPearlKeyParticle for the pearl
    /// boxes.
    /// </summary>
    public GameObject LoadKeyParticle(Transform tmParent)
    {
        Object o_res = null;
        if (m_eFrontBox == GachaBoxName.Ticket)
        {
            o_res = Resources.Load("UI/GachaPanel/Particle_Key_Base");
        }

        else if (m_eFrontBox == GachaBoxName.Gold)
        {
            o_res = Resources.Load("UI/GachaPanel/Particle_Key_Silver");
        }

        else if (m_eFrontBox == GachaBoxName.Cash)
        {
            o_res = Resources.Load("UI/GachaPanel/Particle_Key");
        }

        if (o_res == null && D.L)
        {
            Debug.LogError("Particle_Key load error!");
        }
        GameObject objParticle = Instantiate(o_res) as GameObject;
        Transform tmParticle = objParticle.transform;
        tmParticle.parent = tmParent;

        return objParticle;
    }

    public GameObject LoadPearlKeyParticle(Transform tmParent)
    {
        Object o_res = null;
        // CashPearl loads the pearl key prefab; any other front box, which from
        // PlayAnimation11Gacha means GoldPearl, loads the pearl gold key prefab.
        if (m_eFrontBox == GachaBoxName.CashPearl)
        {
            o_res = Resources.Load("UI/GachaPanel/Particle_PearlKey");
        }
        else
        {
            o_res = Resources.Load("UI/GachaPanel/Particle_PearlGoldKey");
        }

        if (o_res == null && D.L)
        {
            Debug.LogError("Particle_Key load error!");
        }
        GameObject objParticle = Instantiate(o_res) as GameObject;
        Transform tmParticle = objParticle.transform;
        tmParticle.parent = tmParent;

        return objParticle;
    }

    /// <summary>
    /// Starts a single opening: sets the Play stage at once, then loads the front box's key. The
    /// load callback picks the front box's Animation, plays the open sound and starts the box, key
    /// and halo animations. It runs even when the key failed to load, in which case m_aniCurrKey
    /// keeps its earlier value.
    /// </summary>
    public void PlayAnimation()
    {
        m_eAniState = GachaAniState.Play;
        
        if (D.L)
        {
        	Debug.Log("PlayAnimation : " + m_eFrontBox);
        }
         
        ChangeKey(m_eFrontBox, delegate(GameObject gameobj)
        {
            switch (m_eFrontBox)
            {
                case GachaBoxName.Cash: m_aniCurrBox = m_aniCashBox; break;
                case GachaBoxName.Ticket: m_aniCurrBox = m_aniTicketBox; break;
                case GachaBoxName.Gold: m_aniCurrBox = m_aniGoldBox; break;
                case GachaBoxName.GoldPearl: m_aniCurrBox = m_aniGoldPearlBox; break;
                case GachaBoxName.CashPearl: m_aniCurrBox = m_aniCashPearlBox; break;
            }

			m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Open);

            m_aniCurrBox.Play();
            if (m_aniCurrKey != null)
            {
                m_aniCurrKey.Play("ani_open");
            }
            m_aniKeyHalo.Play();
        });
    }
    // 17126 11x
    public void PlayAnimation11Gacha()
    {
        // Same flow as PlayAnimation for a multi-item draw. In addition, each box type replaces
        // the key particle with a freshly loaded one, restarts it and sets the background toggle
        // to state 1.
        m_eAniState = GachaAniState.Play;

        if (D.L)
        {
            Debug.Log("PlayAnimation : " + m_eFrontBox);
        }

        ChangeKey(m_eFrontBox, delegate(GameObject gameobj)
        {
            switch (m_eFrontBox)
            {
                case GachaBoxName.Ticket:
                    {
                        m_aniCurrBox = m_aniTicketBox;

                        if (m_particleCashKey != null)
                        {
                            // The earlier particle object is destroyed before the next one is
                            // loaded, so these calls never leave two key particles behind.
                            Destroy(m_particleCashKey.gameObject);
                            m_particleCashKey = null;
                        }

                        m_particleCashKey = LoadKeyParticle(transform).GetComponent<ParticleSystem>();
                        m_particleCashKey.Stop();

                        if (m_particleCashKey != null)
                        {
                            m_particleCashKey.Play();
                        }

                        m_btnBlackBg.SetToggleState(1);

                    }
                    break;

                case GachaBoxName.Gold:
                    {
                        m_aniCurrBox = m_aniGoldBox;

                        if (m_particleCashKey != null)
                        {
                            Destroy(m_particleCashKey.gameObject);
                            m_particleCashKey = null;
                        }

                        m_particleCashKey = LoadKeyParticle(transform).GetComponent<ParticleSystem>();
                        m_particleCashKey.Stop();
                        m_particleCashKey.Play();

                        m_btnBlackBg.SetToggleState(1);

                    }  break;

                case GachaBoxName.Cash:
                    {
                        m_aniCurrBox = m_aniCashBox;

                        if (m_particleCashKey != null)
                        {
                            Destroy(m_particleCashKey.gameObject);
                            m_particleCashKey = null;
                        }

                        m_particleCashKey = LoadKeyParticle(transform).GetComponent<ParticleSystem>();
                        m_particleCashKey.Stop();
                        m_particleCashKey.Play();
                        m_btnBlackBg.SetToggleState(1);
                    } break;

                case GachaBoxName.GoldPearl:
                    {
                        m_aniCurrBox = m_aniGoldPearlBox;
                        if (m_particleCashKey != null)
                        {
                            Destroy(m_particleCashKey.gameObject);
                            m_particleCashKey = null;
                        }

                        m_particleCashKey = LoadPearlKeyParticle(transform).GetComponent<ParticleSystem>();
                        m_particleCashKey.Stop();
                        if (m_particleCashKey != null)
                        {
                            m_particleCashKey.Play();
                        }

                        m_btnBlackBg.SetToggleState(1);

                    }   break;

                case GachaBoxName.CashPearl:
                    {
                        m_aniCurrBox = m_aniCashPearlBox;
                        if (m_particleCashKey != null)
                        {
                            Destroy(m_particleCashKey.gameObject);
                            m_particleCashKey = null;
                        }

                        m_particleCashKey = LoadPearlKeyParticle(transform).GetComponent<ParticleSystem>();
                        m_particleCashKey.Stop();
                        if (m_particleCashKey != null)
                        {
                            m_particleCashKey.Play();
                        }
                        m_btnBlackBg.SetToggleState(1);

                    } break;
            }
		    m_SoundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Open);
            m_aniCurrBox.Play();
            if (m_aniCurrKey != null)
            {
                m_aniCurrKey.Play("ani_open");
            }
            m_aniKeyHalo.Play();

        });
    }

	public void StopModelAnimationExit()
	{
		// Resets every box model to the first frame of its opening clip.
		StopModelAnimation();
	}
    
    private void StopModelAnimation()
    {
        // 모션이 짤리는 증상이 있어 처음에 모션 길이를 구한다
		m_aniCashBox = m_tmCashBox.GetChild(0).GetComponent<Animation>();
		m_aniTicketBox = m_tmTicketBox.GetChild(0).GetComponent<Animation>();
		m_aniGoldBox = m_tmGoldBox.GetChild(0).GetComponent<Animation>();
		m_aniCashPearlBox = m_tmCashPearlBox.GetChild(0).GetComponent<Animation>();
		m_aniGoldPearlBox = m_tmGoldPearlBox.GetChild(0).GetComponent<Animation>();

        if (m_aniCurrKey != null && m_objKey != null)
        {
            m_aniCurrKey = m_objKey.transform.GetChild(0).GetComponent<Animation>();
        }

        m_btnBlackBg.SetToggleState(0);
        StartCoroutine(StopModelAnimationAfter());
    }

    private IEnumerator StopModelAnimationAfter()
    {
        // Each box is played, set to normalized time 0, sampled and disabled, which freezes it on
        // the clip's first frame instead of leaving it running; the halo is stopped outright. The
        // body runs synchronously up to the yield, so m_fBoxAniLength is set before
        // StopModelAnimation returns, and it takes the Cash box's clip length for every box.
        m_aniKeyHalo.Stop();

        string strAni = "ani_open";
        m_aniCashBox.Play(strAni);
        m_aniTicketBox.Play(strAni);
        m_aniGoldBox.Play(strAni);
        m_aniCashPearlBox.Play(strAni);
        m_aniGoldPearlBox.Play(strAni);

        m_aniCashBox[strAni].normalizedTime = 0.0f;
        m_aniCashBox[strAni].enabled = true;
        m_aniCashBox.Sample();
        m_aniCashBox[strAni].enabled = false;

        m_aniGoldBox[strAni].normalizedTime = 0.0f;
        m_aniGoldBox[strAni].enabled = true;
        m_aniGoldBox.Sample();
        m_aniGoldBox[strAni].enabled = false;

        m_aniCashPearlBox[strAni].normalizedTime = 0.0f;
        m_aniCashPearlBox[strAni].enabled = true;
        m_aniCashPearlBox.Sample();
        m_aniCashPearlBox[strAni].enabled = false;

        m_aniGoldPearlBox[strAni].normalizedTime = 0.0f;
        m_aniGoldPearlBox[strAni].enabled = true;
        m_aniGoldPearlBox.Sample();
        m_aniGoldPearlBox[strAni].enabled = false;

        m_aniTicketBox[strAni].normalizedTime = 0.0f;
        m_aniTicketBox[strAni].enabled = true;
        m_aniTicketBox.Sample();
        m_aniTicketBox[strAni].enabled = false;

        if (m_aniCurrKey != null)
        {
            m_aniCurrKey[strAni].normalizedTime = 0.0f;
            m_aniCurrKey[strAni].enabled = true;
            m_aniCurrKey.Sample();
            m_aniCurrKey[strAni].enabled = false;
        }

        m_fBoxAniLength = m_aniCashBox[strAni].length;
        yield return null;
    }
    #endregion
}
