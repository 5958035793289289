/*
 * Plays the fly-to-counter and spend effects for gold, cash, XP, energy and guild currencies on a
 * separate particle camera, and spawns tooltips. The Instance getter creates the camera on demand
 * from a Resources prefab and keeps it across scene loads. Topbars register through PushTopbar and
 * PopTopbar into a static list; the last entry is the flight target and the first is used by the
 * GetFirst*ScreenPos helpers. The Play* statics go to CreateObject, which picks a coroutine by id
 * and by the sign of count. A gain flies an icon from the given world point to the topbar slot,
 * bursts a particle there and refreshes every topbar; a loss plays a consume particle at the slot
 * and then refreshes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GParticleCamera: NGUI에 랜더될 파티클을 관리함.
/// </summary>
public class GParticleCamera : MonoBehaviour
{
	/// <summary>
	/// Effect ids read by the CreateObject overloads; the int overload handles gold, cash, XP,
	/// energy and guild point, while ID_GUILD_GOLD is handled only by the long overload.
	/// </summary>
	public const int ID_GOLD = 1;
    public const int ID_CASH = 2;
    public const int ID_XP = 3;
    public const int ID_ENERGY = 4;
    public const int ID_GUILD_GOLD = 5;
    public const int ID_GUILD_POINT = 6;

    // ToolTip
    private const string TOOLTIP_GUILD_GOLD = "#Tooltip_Common_GG";
    /// <summary>
    /// Both keys are passed as msg to ShowPositionToolTip, which assigns them to the tooltip
    /// through LocalizedText rather than showing them as typed.
    /// </summary>
    private const string TOOLTIP_GUILD_POINT = "#Tooltip_Common_GP";

    private class FlowTextData
    {
        public string msg;
        public float life;
    }

	/// <summary>
	/// Singleton backing field, set by the Instance getter and cleared in OnDestroy only when the
	/// destroyed object is this same instance.
	/// </summary>
	private static GParticleCamera instance;

    /// <summary>
    /// Filled lazily by GetCamera on first use.
    /// </summary>
    private Camera m_Camera;
    /// <summary>
    /// Icons that fly toward the topbar; each *PlusAfter coroutine switches its icon to
    /// UnityLayer.GameParticle for the flight and back to UnityLayer.Hide when it lands.
    /// </summary>
    public GameObject m_goCash;
    public GameObject m_goEnergy;
    public GameObject m_goGold;
    public GameObject m_goXp;
    public GameObject m_goGuildGold;
    public GameObject m_goGuildPoint;
    /// <summary>
    /// Spend particles; the energy one is placed and played directly by CreateObject, and the
    /// others are played by the *MinusAfter coroutines at the topbar slot.
    /// </summary>
    public ParticleSystem m_particleConsumeCash;
    public ParticleSystem m_particleConsumeGold;
    public ParticleSystem m_particleConsumeEnergy;
    public ParticleSystem m_particleConsumeGuildGold;
    public ParticleSystem m_particleConsumeGuildPoint;
    /// <summary>
    /// Gain bursts played 5 units below the topbar slot once the icon lands; m_particleStar is the
    /// one used for XP.
    /// </summary>
    public ParticleSystem m_particleCash;
    public ParticleSystem m_particleGold;
    public ParticleSystem m_particleStar;
    public ParticleSystem m_particleEnergy;
    public ParticleSystem m_particleGuildGold;
    public ParticleSystem m_particleGuildPoint;
    public GameObject m_prefabTooltip;
    /// <summary>
    /// Panel and text that show how much energy was spent, for example "x3" when count is -3.
    /// </summary>
    public UIPanel m_panelConsumeEnergy;
    public SpriteText m_textConsumeEnergy;
    
    /// <summary>
    /// Static, so registrations outlive a destroyed singleton; the order matters because flights
    /// target the last entry and the GetFirst* helpers read the first.
    /// </summary>
    private static List<ITopbar> ListTopbar = new List<ITopbar>();
    /// <summary>
    /// Depth for the flying icons and for the energy spend particle, set in Awake to the camera's z
    /// plus 50.
    /// </summary>
    private float m_fWorldZ = 0.0f;

    public GameObject m_prefabFlowText;
    /// <summary>
    /// Awake deactivates this reference before Start replaces it with a fresh instance of
    /// m_prefabFlowText, so the prefab must already assign it.
    /// </summary>
    public GParticleFlowText m_FlowText = null;
    // 마지막 입력 좌표
    public static Vector3 LastInputPosition = Vector3.zero;
    /// <summary>
    /// TempPosition, TempCount and TempID are written only by the SetTempPosition overloads and are
    /// left for other code to read.
    /// </summary>
    public static Vector3 TempPosition = Vector3.zero;
    public static int TempCount = 0;
    public static int TempID = 0;

    /// <summary>
    /// Tells whether the singleton exists without creating it, unlike Instance.
    /// </summary>
    public static bool IsExists
    {
        get { return GParticleCamera.instance != null; }
    }

	public static GParticleCamera Instance
	{
		get
		{
			// The first access loads "UI/Common/GParticleCamera", instantiates it and keeps it
			// across scene loads; the prefab must carry a GParticleCamera component, or instance
			// stays null and every access instantiates another copy.
			if (GParticleCamera.instance == null)
			{
				Object prefab = Resources.Load("UI/Common/GParticleCamera");
				
				GameObject go = (GameObject)GameObject.Instantiate(prefab);
				
				go.name = "@GParticleCamera";
				
				// Awake has already run inside Instantiate before this assignment, so Awake must
				// not rely on instance; Start runs later, when instance == this, so this copy
				// passes the duplicate check in Start.
				instance = go.GetComponent<GParticleCamera>();
				
				DontDestroyOnLoad(go);

                RefreshTopbarList();
			}

			return instance;
		}
	}

    /// <summary>
    /// 파티클 카메라 찾기
    /// </summary>
    /// <returns></returns>
    public Camera GetCamera()
    {
        // Cached on the first call so later calls skip GetComponent.
        if (m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }

        return m_Camera;
    }

    private void Clear()
    {
    }

    public void Nothing()
    {
    }

    void Awake()
    {
        // Example: with the camera at z = -100, icons and the energy particle are placed at z =
        // -50.
        m_fWorldZ = transform.position.z + 50.0f;
        // Only the cash and gold icons are hidden here; the other icons take their layer from the
        // prefab until a flight changes it.
        m_goCash.layer = UnityLayer.Hide;
        m_goGold.layer = UnityLayer.Hide;
        // Every active child particle system is stopped and emptied so nothing plays until a
        // coroutine or CreateObject calls Play.
        ParticleSystem[] psList = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in psList) {
            ps.playOnAwake = false;
            ps.Clear();
            ps.Stop();
        }
        // The flow text stays inactive until ActiveFlowText is called.
        m_FlowText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 파괴할 때
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Any copy that is not the singleton, such as one placed in a scene, destroys itself and
        // returns before it creates a flow text.
        if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        // 텍스트 추가
        GameObject go = GameObject.Instantiate(m_prefabFlowText);
        // Parenting under this object carries the flow text across scene loads along with the
        // camera.
        go.transform.parent = this.transform;
        go.name = "@flow_text";
        go.transform.localPosition = Vector3.zero;
        m_FlowText = go.GetComponent<GParticleFlowText>();
        // Starts with an empty message; text arrives later through AddFlowText.
        m_FlowText.Init(string.Empty);
    }
	
	// Update is called once per frame
	void Update()
    {
        // Only touches update LastInputPosition, so it keeps the world position of the most recent
        // touch and does not follow mouse input.
        if (IsInputPosition)
        {
            LastInputPosition = InputPosition;
        }
    }

    /// <summary>
    /// 흐르는 메시지 사용
    /// </summary>
    public void ActiveFlowText()
    {
        // Must be called before AddFlowText, which drops messages while the flow text is inactive;
        // the layer change puts it where this camera draws it.
        m_FlowText.gameObject.SetActive(true);
        UnityUtil.SetLayerRecursively(m_FlowText, UnityLayer.GameParticle);
    }

    public void AddFlowText(string msg, float life, bool small = false)
    {
        // Messages sent while the flow text is inactive or disabled are discarded rather than
        // queued.
        if (m_FlowText.isActiveAndEnabled)
        {
            // small picks ShowSmall instead of Show; AddFlowTextSmall is the shortcut for small =
            // true.
            if(small){
                m_FlowText.ShowSmall(msg, life);
            }else{
                m_FlowText.Show(msg, life);
            }
        }
    }
    
    public void AddFlowTextSmall(string msg, float life)
    {
        AddFlowText(msg, life, true);
    }

    /// <summary>
    /// 파티클 기본 위치
    /// </summary>
    /// <returns></returns>
    public static Vector3 GetDefaultParticlePos(Component component)
    {
        // Without a Camera on component the result is (0, 1000, 0); with one, y becomes twice the
        // orthographic size, so a size of 40 gives (0, 80, 0).
        Vector3 pos = new Vector3(0, 1000, 0);
        Camera cm = component.GetComponent<Camera>();
        if (cm != null)
        {
            float height = cm.orthographicSize * 2;
            pos.y = height;
        }

        return pos;
    }

    /// <summary>
    /// Returns the first registered topbar's gold position, or the default position when no topbar
    /// is registered or when the first topbar's GameObject has the same name as component, so a
    /// topbar asking about itself gets the default.
    /// </summary>
    public static Vector3 GetFirstGoldScreenPos(Component component)
    {
        Vector3 pos = GetDefaultParticlePos(component);
        if (ListTopbar == null || ListTopbar.Count == 0)
        {
            return pos;
        }

        if (ListTopbar[0].GetComponent().gameObject.name == component.name)
        {
            return pos;
        }

        return ListTopbar[0].GetGoldScreenPos();
    }

    /// <summary>
    /// Same rule as GetFirstGoldScreenPos, using the first topbar's cash position.
    /// </summary>
    public static Vector3 GetFirstCashScreenPos(Component component)
    {
        Vector3 pos = GetDefaultParticlePos(component);
        if (ListTopbar == null || ListTopbar.Count == 0)
        {
            return pos;
        }

        if (ListTopbar[0].GetComponent().gameObject.name == component.name)
        {
            return pos;
        }

        return ListTopbar[0].GetCashScreenPos();
    }

    /// <summary>
    /// Same rule as GetFirstGoldScreenPos, using the first topbar's XP position.
    /// </summary>
    public static Vector3 GetFirstXpScreenPos(Component component)
    {
        Vector3 pos = GetDefaultParticlePos(component);
        if (ListTopbar == null || ListTopbar.Count == 0)
        {
            return pos;
        }

        if (ListTopbar[0].GetComponent().gameObject.name == component.name)
        {
            return pos;
        }

        return ListTopbar[0].GetXpScreenPos();
    }

    /// <summary>
    /// 토탈바 추가
    /// </summary>
    public static void PushTopbar(ITopbar tb)
    {
        // Touching Instance makes sure the particle camera exists before any topbar can ask for an
        // effect.
        Instance.Nothing();

        // 이미 포함되어 있는 경우
        foreach (ITopbar t in ListTopbar)
        {
            // A topbar already in the list is not added twice and SetShow is not called again.
            if (t == tb)
            {
                if (D.L)
                {
                    Debug.LogError("GParticleCamera.PushTopbar fail: Already Topbar Exists: " + tb.GetComponent().gameObject.name);
                }
                else
                {
                }
                return;
            }
        }

        // 추가하고
        ListTopbar.Add(tb);

        // 보여주고
        tb.SetShow();

        RefreshTopbarList();
    }

    public void Test()
    {
    }

    /// <summary>
    /// 토탈바 제거
    /// </summary>
    public static void PopTopbar(ITopbar tb)
    {
        // Removes only the first matching entry and does nothing if tb is not registered; the
        // break right after Remove is needed because moving on in a foreach over a changed List
        // throws InvalidOperationException.
        foreach (ITopbar t in ListTopbar)
        {
            if (t != tb)
            {
                continue;
            }

            ListTopbar.Remove(t);
            RefreshTopbarList();
            break;
        }
    }

    private static void RefreshTopbarList()
    {
    }

    /// <summary>
    /// 입력체크
    /// </summary>
    public static bool IsInputPosition
    {
        // Counts touches only; a mouse click does not make this true.
        get { return (Input.touchCount > 0); }
    }

	/// <summary>
	/// 입력위치
	/// </summary>
	/// <returns></returns>
    public static Vector3 InputPosition
    {
        get
        {
            if (Instance == null)
                return Vector3.zero;
            
            Vector3 pos = Vector3.zero;

            // Uses the touch with the highest index; with no touch, pos stays zero and the result
            // is the world point of the screen's bottom-left corner.
            if (Input.touchCount > 0)
            {
                pos = Input.touches[Input.touchCount - 1].position;
            }
            else if (D.L)
            {
                Debug.LogError("GParticleCamera: InputPosition fail: Input.touchCount = " + Input.touchCount);
            }
            else
            {
            }
            
            // Converts through the particle camera, so callers get a point in its world space.
            pos = Instance.GetCamera().ScreenToWorldPoint(pos);
            // The depth is fixed at 2 whatever the camera position.
            pos.z = 2.0f;

            return pos;
        }
    }

	/// <summary>
	/// 임시 좌표 설정
	/// </summary>
	public static void SetTempPosition()
	{
		// Reads InputPosition, so without a touch this stores the bottom-left corner point.
		TempPosition = InputPosition;
	}
	
	public static void SetTempPosition(Vector3 pos)
	{
		TempPosition = pos;
	}
	
	/// <summary>
	/// Records the current touch point together with a count and an effect id.
	/// </summary>
	public static void SetTempPosition(int count, int id)
	{
		TempPosition = InputPosition;
		TempCount = count;
		TempID = id;
	}

	/// <summary>
	/// 코인 효과
	/// </summary>
	/// <param name="count"></param>
    public static void PlayGold(int count, Vector3 pos)
    {
        // The Instance getter creates the camera on demand, so this check fails only if that
        // creation did not yield a component.
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_GOLD, pos);
        }
    }

    /// <summary>
    /// 젬 효과
    /// </summary>
    /// <param name="count"></param>
    public static void PlayCash(int count, Vector3 pos)
    {
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_CASH, pos);
        }
    }

    /// <summary>
    /// 경험치 추가 효과
    /// </summary>
    /// <param name="count"></param>
    public static void PlayExp(int count, Vector3 pos)
    {
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_XP, pos);
        }
    }

    /// <summary>
    /// 에너지 조정
    /// </summary>
    /// <param name="count"></param>
    public static void PlayEnergy(int count, Vector3 pos)
    {
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_ENERGY, pos);
        }
    }

    /// <summary>
    /// 명성포인트 적립
    /// </summary>
    /// <param name="count"></param>
    public static void PlayPoint(int count, Vector3 pos)
    {
        // PlayPoint and PlayGuildPoint both map to ID_GUILD_POINT and run the same effect.
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_GUILD_POINT, pos);
        }
    }

    /// <summary>
    /// The long count selects the long CreateObject overload, the only path that handles
    /// ID_GUILD_GOLD.
    /// </summary>
    public static void PlayGuildGold(long count, Vector3 pos)
    {
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_GUILD_GOLD, pos);
        }
    }

    public static void PlayGuildPoint(int count, Vector3 pos)
    {
        if (Instance != null)
        {
            Instance.CreateObject(count, ID_GUILD_POINT, pos);
        }
    }

    /// <summary>
    /// Waits 0.5 s, about the length of the gold flight, before quest completion is checked and
    /// shown with a 0.4 argument.
    /// </summary>
    IEnumerator CheckCompleteAndShow()
    {
        yield return new WaitForSeconds(0.5f);
        QuestInfo.CheckQuestCompleteAndShow(0.4f);
    }
    
    /// <summary>
    /// 오브젝트 생성하기
    /// </summary>
    /// <param name="count"></param>
    void CreateObject(int count, int id, Vector3 world_pos)
    {
        // Each call resets the orthographic size to 40, which fixes the screen-to-world mapping
        // that the coroutines use and makes GetDefaultParticlePos return y = 80 for this camera.
        Camera camera = GetCamera();
        if(camera != null){
            camera.orthographicSize = 40.0f;
        }
        
        // A zero count ends the call before any sound, effect or quest update; negative counts
        // mean spending.
        if (0 == count)
        {
            if (D.L)
            {
                Debug.Log("GParticleCamera ignore: count=" + count + ", id=" + id);
            }
            else
            {
            }

            return;
        }

        if (D.L)
        {
            Debug.Log("GParticleCamera: count=" + count + ", id=" + id);
        }
        else
        {
        }

        // particle is set only by the energy spend branch; every other branch hands its work to a
        // coroutine.
        ParticleSystem particle = null;
        Vector3 world_target = world_pos;
        if (ID_GOLD == id){
            if (count > 0) {
                SoundManager.Instance.PlayUISound(UI_SOUND.EarnGold);
                // The gold gain sound plays at once, while the flight and the topbar refresh
                // follow inside the coroutine.
                StartCoroutine(GoldPlusAfter(count, world_pos));
                // check quest
                if (UserInfo.eCurrInGameTutorial == UserInfo.InGameTutorialV2.InGameTutorialEnd &&
                    UserInfo.eBeginnerGuide != UserInfo.BeginnerGuide.MailGuide)
                {
                    // Quest and achievement progress counts only after the in-game tutorial has
                    // ended and outside the mail guide step; the achievement receives the player's
                    // total gold, not count.
                    QuestInfo.UpdateQuestGoldCollect(count);
                    AchievementInfo.UpdateAchievementGold(UserInfo.Data.m_iGold);
                    // show complete
                    StartCoroutine(CheckCompleteAndShow());
                }

            } else {
                // Started by its method name, unlike the other coroutines, so it can also be
                // stopped by that name.
                StartCoroutine("GoldMinusAfter");
            }
        } else if (ID_CASH == id) {
            if (count > 0) {
                StartCoroutine(CashPlusAfter(count, world_pos));
            } else {
                StartCoroutine(CashMinusAfter());
            }
        } else if (ID_XP == id) {
            // XP has no spend branch, so a negative count also starts the gain flight.
            StartCoroutine(XpPlusAfter(count, world_pos));
        } else if (ID_ENERGY == id) {
            if (D.L)
            {
                Debug.LogError("PlayEnerg: " + count);
            }
            else
            {
            }


            if (count > 0)
            {
                StartCoroutine(EnergyPlusAfter(count, world_pos));
            }
            else {
                // The spend particle is placed at the camera's x and at the input point's y, and
                // later at depth m_fWorldZ.
                particle = m_particleConsumeEnergy;
                Vector3 p = GParticleCamera.Instance.transform.position;

                world_target.x = p.x;


                // Example: count -3 sets the text to "x3", while count -1 clears it so that no
                // multiplier shows.
                int n = Mathf.Abs(count);
                if (n > 1)
                {
                    m_textConsumeEnergy.Text = string.Format("x{0}", n);
                }
                else
                {
                    m_textConsumeEnergy.Text = string.Empty;
                }

                // The panel is brought in first, then EnergyMinusAfter fades the text and
                // refreshes the topbars.
                m_panelConsumeEnergy.BringIn();
                StartCoroutine(EnergyMinusAfter());

               
            }
           
            } else if (ID_GUILD_POINT == id) {
                // Guild point gain flies to the topbar's guild point slot; a spend plays the
                // consume particle there.
                if (count > 0) {
                    StartCoroutine(GuildPointPlusAfter(count, world_pos));
                } else {
                    StartCoroutine(GuildPointMinusAfter());
                }
        } else {
            // Any other id ends here, including ID_GUILD_GOLD when it arrives with an int count.
            if (D.L)
            {
                Debug.LogError("GParticleCamera.CreateObject: fail, id unknown, id=" + id);
            }
            else
            {
            }

            return;
        }
        
        if (particle != null){
            // Only the energy spend branch reaches this point with a particle, and it is moved to
            // the icon depth before it plays.
            world_target.z = m_fWorldZ;
            particle.transform.position = world_target;
            particle.Play();
        }
    }

     /// <summary>
     /// Long-count variant for guild gold; unlike the int overload it leaves the camera size alone
     /// and returns on zero without logging.
     /// </summary>
     void CreateObject(long count, int id, Vector3 world_pos)
    {
        if (0 == count)
        {
            return;
        }

        Vector3 world_target = world_pos;

        if(ID_GUILD_GOLD == id){
            if (count > 0) {
                SoundManager.Instance.PlayUISound(UI_SOUND.EarnGold);
                StartCoroutine(GuildGoldPlusAfter(count, world_pos));
            } else {
                StartCoroutine(GuildGoldMinusAfter());
            }
        }else{
            if (D.L)
            {
                Debug.LogError("GParticleCamera.CreateObject: fail, id unknown, id=" + id);
            }
            else
            {
            }
            return;
        }
    }

    /// <summary>
    /// 차감 에너지 이펙트
    /// </summary>
    /// <returns></returns>
    IEnumerator EnergyMinusAfter()
    {
        // Waits 0.2 s, fades the spend text in and then out, and only after that refreshes the
        // energy on every topbar.
        if (D.L)
        {
            Debug.LogError("EnergyMinusAfter");
        }

        yield return new WaitForSeconds(0.2f);
        Color cText = Color.white;
        Color cOutline = Color.black;
        cText.a = 0;
        cOutline.a = 0;

        float fAlpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, Time.time, 0.20f, 0, 1.0f);

        while (cText.a < 1)
        {
            cText.a = fAlpha;
            cOutline.a = cText.a;
            m_textConsumeEnergy.OutlineTextColor = cText;
            m_textConsumeEnergy.OutlineLineColor = cOutline;
            yield return null;
        }

        // The fade-out takes Time.fixedDeltaTime off the alpha each rendered frame, so with a 0.02
        // step it lasts 50 frames whatever the frame rate.
        while (cText.a > 0)
        {
            cText.a -= Time.fixedDeltaTime;
            cOutline.a = cText.a;
            m_textConsumeEnergy.OutlineTextColor = cText;
            m_textConsumeEnergy.OutlineLineColor = cOutline;
            yield return null;
        }

   
        // Topbar energy values change only after the fade ends, not when the spend starts.
        foreach (ITopbar tb in ListTopbar)
        {
            tb.SetEnergy();
        }
	}

    /// <summary>
    /// 플러스 코인 이펙트
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    IEnumerator GoldPlusAfter(int count, Vector3 world_input_pos)
    {
        // With no topbar registered nothing happens, not even the sound.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        // The most recently pushed topbar is the flight target.
        ITopbar tb = ListTopbar[ListTopbar.Count -1];
        float z = m_fWorldZ;
        Transform tm = m_goGold.transform;
        GameObject go = tm.gameObject;
         
        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetGoldScreenPos();
        // A zero slot position means the topbar has nowhere to fly to, so the values are refreshed
        // and the sound plays without an animation.
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGold();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
            yield break;
        }
        // The topbar reports screen coordinates, which are converted to this camera's world space.
        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        // The flight lasts 0.5 s; the do-while draws at least one frame even when the timer runs
        // out at once.
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            // Scale and position are both driven by the timer ratio: scale goes from 1 toward 0.6
            // and x and y follow a bounce ease from the start point to the slot.
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.6f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s,s,1.0f);

            yield return null;
        } while (timer.IsLive);

        // Hiding the icon again lets the next flight reuse it.
        go.layer = UnityLayer.Hide;

        // The burst starts one frame after the icon is hidden.
        yield return null;
        // The burst sits 5 world units below the slot.
        pos2.y -= 5f;

        ParticleSystem particle = m_particleGold;
        particle.transform.position = pos2;
        particle.Play();
        

        // Every registered topbar refreshes, not only the one that was the target.
        foreach (ITopbar it in ListTopbar)
        {
            it.SetGold();
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
    }

    /// <summary>
  /// 차감 코인 이펙트
  /// </summary>
  /// <returns></returns>
    IEnumerator GoldMinusAfter()
    {
        // Gold spend: no flight, only the consume particle at the last topbar's gold slot,
        // followed by a refresh.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        if (D.L)
        {
            Debug.LogError("GoldMinusAfter");
        }
        
        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        Vector3 pos2 = tb.GetGoldScreenPos();
        // Without a slot position the values are refreshed and no particle plays.
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGold();
            }
            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        // The particle plays one frame after the conversion.
        yield return null;

         ParticleSystem particle = m_particleConsumeGold;
         particle.transform.position = pos2;
         particle.Play();
       
        foreach (ITopbar it in ListTopbar)
        {
            it.SetGold();
        }
    }

    /// <summary>
    /// 플러스 젬 이펙트
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    IEnumerator CashPlusAfter(int count, Vector3 world_input_pos)
    {
        // Same flow as GoldPlusAfter, using the cash icon, m_particleCash and SetCash.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        float z = m_fWorldZ;
        Transform tm = m_goCash.transform;
        GameObject go = tm.gameObject;

        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetCashScreenPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetCash();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.6f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s, s, 1.0f);

            yield return null;
        } while (timer.IsLive);

        go.layer = UnityLayer.Hide;

        yield return null;
        pos2.y -= 5f;

        ParticleSystem particle = m_particleCash;
        particle.transform.position = pos2;
        particle.Play();


        foreach (ITopbar it in ListTopbar)
        {
            it.SetCash();
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);

    }

    /// <summary>
    /// 차감 젬 이펙트
    /// </summary>
    /// <returns></returns>
    IEnumerator CashMinusAfter()
    {
        // Cash spend plays no particle and refreshes every topbar one frame later.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count - 1];

        Vector3 pos2 = tb.GetCashScreenPos();
        pos2 = GetCamera().ScreenToWorldPoint(pos2);
        yield return null;
        foreach (ITopbar it in ListTopbar)
        {
            it.SetCash();
        }
    }

    /// <summary>
    /// 플러스 경험치 이펙트
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    IEnumerator XpPlusAfter(int count, Vector3 world_input_pos)
    {
        // Same flow as GoldPlusAfter with the XP icon, whose scale ends at 0.5; it uses
        // m_particleStar and SetExp and plays no sound.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        float z = m_fWorldZ;
        Transform tm = m_goXp.transform;
        GameObject go = tm.gameObject;

        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetXpScreenPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetExp();
            }
            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.5f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s, s, 1.0f);

            yield return null;
        } while (timer.IsLive);

        go.layer = UnityLayer.Hide;

        yield return null;
        pos2.y -= 5f;

        ParticleSystem particle = m_particleStar;
        particle.transform.position = pos2;
        particle.Play();


        foreach (ITopbar it in ListTopbar)
        {
            it.SetExp();
        }

    }

    /// <summary>
    /// 플러스 에너지 이펙트
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    IEnumerator EnergyPlusAfter(int count, Vector3 world_input_pos)
    {
        // Same flow as XpPlusAfter, using the energy icon, m_particleEnergy and SetEnergy.
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        float z = m_fWorldZ;
        Transform tm = m_goEnergy.transform;
        GameObject go = tm.gameObject;

        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetEnergyScreenPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetEnergy();
            }
            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.5f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s, s, 1.0f);

            yield return null;
        } while (timer.IsLive);

        go.layer = UnityLayer.Hide;

        yield return null;
        pos2.y -= 5f;

        ParticleSystem particle = m_particleEnergy;
        particle.transform.position = pos2;
        particle.Play();


        foreach (ITopbar it in ListTopbar)
        {
            it.SetEnergy();
        }
    }

    /// <summary>
    /// Same flow as GoldPlusAfter for guild gold; GetGuildGoldPos is converted with
    /// ScreenToWorldPoint, so it must return screen coordinates.
    /// </summary>
    IEnumerator GuildGoldPlusAfter(long count, Vector3 world_input_pos)
    {
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count -1];
        float z = m_fWorldZ;
        Transform tm = m_goGuildGold.transform;
        GameObject go = tm.gameObject;

        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetGuildGoldPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGuildGold();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
            yield break;
        }
        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.6f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s,s,1.0f);

            yield return null;
        } while (timer.IsLive);

        go.layer = UnityLayer.Hide;

        yield return null;
        pos2.y -= 5f;

        ParticleSystem particle = m_particleGuildGold;
        particle.transform.position = pos2;
        particle.Play();
        

        foreach (ITopbar it in ListTopbar)
        {
            it.SetGuildGold();
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.GoldFalling);
    }
    
    /// <summary>
    /// Same flow as GoldMinusAfter, using the guild gold slot and m_particleConsumeGuildGold.
    /// </summary>
    IEnumerator GuildGoldMinusAfter()
    {
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }
        
        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        Vector3 pos2 = tb.GetGuildGoldPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGuildGold();
            }

            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);
        
        yield return null;
        
        ParticleSystem particle = m_particleConsumeGuildGold;
        particle.transform.position = pos2;
        particle.Play();

        foreach (ITopbar it in ListTopbar)
        {
            it.SetGuildGold();
        }
    }
    
    /// <summary>
    /// Same flow as GoldPlusAfter for guild points, playing the ButtonSuccess sound on both the
    /// flight and the no-slot path.
    /// </summary>
    IEnumerator GuildPointPlusAfter(int count, Vector3 world_input_pos)
    {
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count -1];
        float z = m_fWorldZ;
        Transform tm = m_goGuildPoint.transform;
        GameObject go = tm.gameObject;

        Vector3 pos1 = world_input_pos;
        Vector3 pos2 = tb.GetGuildPointPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGuildPoint();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSuccess);
            yield break;
        }
        pos2 = GetCamera().ScreenToWorldPoint(pos2);

        go.layer = UnityLayer.GameParticle;
        TimeHolder timer = new TimeHolder(0.5f);
        do
        {
            timer.Update();
            float r = timer.Ratio;
            float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, r, 1.0f, 1.0f, 0.6f);
            Vector3 pos;
            pos.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.x, pos2.x);
            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BounceOut, r, 1.0f, pos1.y, pos2.y);
            pos.z = z;

            tm.position = pos;
            tm.localScale = new Vector3(s,s,1.0f);

            yield return null;
        } while (timer.IsLive);

        go.layer = UnityLayer.Hide;

        yield return null;
        pos2.y -= 5f;

        ParticleSystem particle = m_particleGuildPoint;
        particle.transform.position = pos2;
        particle.Play();
        

        foreach (ITopbar it in ListTopbar)
        {
            it.SetGuildPoint();
        }
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSuccess);
    }
    
    /// <summary>
    /// Guild point spend plays the GuildPointUse sound whether or not the slot position exists.
    /// </summary>
    IEnumerator GuildPointMinusAfter()
    {
        if (ListTopbar.Count <= 0)
        {
            yield break;
        }

        ITopbar tb = ListTopbar[ListTopbar.Count - 1];
        Vector3 pos2 = tb.GetGuildPointPos();
        if (pos2 == Vector3.zero)
        {
            foreach (ITopbar it in ListTopbar)
            {
                it.SetGuildPoint();
            }
            SoundManager.Instance.PlayUISound(UI_SOUND.GuildPointUse);
            yield break;
        }

        pos2 = GetCamera().ScreenToWorldPoint(pos2);
        yield return null;

        ParticleSystem particle = m_particleConsumeGuildPoint;
        particle.transform.position = pos2;
        particle.Play();
        

        foreach (ITopbar it in ListTopbar)
        {
            it.SetGuildPoint();
        }

        SoundManager.Instance.PlayUISound(UI_SOUND.GuildPointUse);
    }

    /// <summary>
    /// 에너지 최신정보 갱신
    /// </summary>
    public static void RefreshTopbarEnergy()
    {
        // Refreshes energy on every registered topbar without playing an effect.
        foreach (ITopbar tb in ListTopbar)
        {
            tb.SetEnergy();
        }
    }

    public static PopupTooltipCamera ShowToolTip(string msg, Transform tmParent = null, TextAnchor eAnchor = TextAnchor.MiddleCenter)
    {
        // Returns null when UIManager has no UI cameras; otherwise PopupTooltipCamera.Show creates
        // the popup from msg.
        if (UIManager.instance.uiCameras.Length <= 0)
        {
            return null;
        }

        return PopupTooltipCamera.Show(msg);
    }

    public static ToolTip ShowPositionToolTip(string msg, Transform tmParent, TextAnchor eAnchor, bool bToggle)
    {
        if (UIManager.instance.uiCameras.Length <= 0)
        {
            return null;
        }

        // Going through Instance makes sure the camera exists so that its tooltip prefab can be
        // instantiated.
        GameObject go = GameObject.Instantiate(Instance.m_prefabTooltip);
        ToolTip tt = go.GetComponent<ToolTip>();
        tt.transform.parent = tmParent;
        tt.transform.localScale =  Vector3.one;
        // Local z of -1 places the tooltip just in front of its parent.
        tt.transform.localPosition = new Vector3(0, 0, -1f);
        tt.m_txt.LocalizedText = msg;
        // The caller gets the live ToolTip, already shown with the given anchor and toggle flag.
        tt.Show(eAnchor, bToggle);
        return tt;
    }

    public static ToolTip ShowPositionToolTip(string msg, Transform tmParent, Vector3 vPos, TextAnchor eAnchor, bool bToggle)
    {
        if (UIManager.instance.uiCameras.Length <= 0)
        {
            return null;
        }

        GameObject go = GameObject.Instantiate(Instance.m_prefabTooltip);
        ToolTip tt = go.GetComponent<ToolTip>();
        tt.transform.parent = tmParent;
        tt.transform.localScale =  Vector3.one;
        // Same as the overload above, except that the caller picks the local position.
        tt.transform.localPosition = vPos;
        tt.m_txt.LocalizedText = msg;
        tt.Show(eAnchor, bToggle);
        return tt;
    }

    public static ToolTip ShowPositionToolTip_GuildGold(Transform tmParent, TextAnchor eAnchor, bool bToggle)
    {
        // Guild gold tooltip, at the default local position in front of tmParent.
        return ShowPositionToolTip(TOOLTIP_GUILD_GOLD, tmParent, eAnchor, bToggle);
    }

    public static ToolTip ShowPositionToolTip_GuildGold(Transform tmParent, Vector3 vPos, TextAnchor eAnchor, bool bToggle)
    {
        // Guild gold tooltip at a caller-chosen local position.
        return ShowPositionToolTip(TOOLTIP_GUILD_GOLD, tmParent, vPos, eAnchor, bToggle);
    }

    public static ToolTip ShowPositionToolTip_GuildPoint(Transform tmParent, TextAnchor eAnchor, bool bToggle)
    {
        // Guild point tooltip, at the default local position in front of tmParent.
        return ShowPositionToolTip(TOOLTIP_GUILD_POINT, tmParent, eAnchor, bToggle);
    }

    public static ToolTip ShowPositionToolTip_GuildPoint(Transform tmParent, Vector3 vPos, TextAnchor eAnchor, bool bToggle)
    {
        // Guild point tooltip at a caller-chosen local position.
        return ShowPositionToolTip(TOOLTIP_GUILD_POINT, tmParent, vPos, eAnchor, bToggle);
    }

}
