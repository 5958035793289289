/*
 * Builds and drives a league badge made of one icon sprite and three diamond sprites that mark
 * grade 1 to 3. Awake first looks for an existing child object and, failing that, instantiates a
 * prefab from Resources; MapVariablesLoadedObject then binds the four sprites, and any missing
 * part deactivates the object and sets a failure flag that most methods check before doing
 * anything. After a successful load, Init selects league 100, lays out the diamonds and registers
 * the sprites with an IUIContainer found among the ancestors. SetLeague reads the grade from
 * GameData, and RepositionLeagueDia shows, hides and places the diamonds from that grade. The
 * coroutines animate the visible diamonds one after another and invoke a callback when they
 * finish.
 */
using System;
using System.Collections;
using UnityEngine;

public class LeagueIconComponent : MonoBehaviour
{
    /// <summary>
    /// Applied only to the prefab instantiated in LoadFromResource; a child found in the hierarchy
    /// keeps its own scale.
    /// </summary>
    public float ScaleFactor = 1f;
    public bool bShowDiaOnAwake = true;

    private const string NAME_LEAGUE = "1_League";
    private const string NAME_LEAGUE_DIA1 = "Dia1";
    private const string NAME_LEAGUE_DIA2 = "Dia2";
    private const string NAME_LEAGUE_DIA3 = "Dia3";

    /// <summary>
    /// True after any failed step. Awake sets it before Load, and Load clears it at the start, so
    /// it reflects only the latest attempt.
    /// </summary>
    private bool m_bLoadFail;

    private GameObject m_goRoot;
    private SpriteRoot m_imgLeagueIcon;

    private Transform m_tmLeagueIcon;
    private SpriteRoot m_imgLeagueDia1;
    private SpriteRoot m_imgLeagueDia2;
    private SpriteRoot m_imgLeagueDia3;
    private Transform[] m_tmLeagueDia;
    private ParticleEffect[] m_fxDia;
    private ParticleEffect m_fxFinal;

	/// <summary>
	/// Controls whether the diamond objects are active; RepositionLeagueDia does nothing while this
	/// is false.
	/// </summary>
	private bool m_bShowDia;
    public bool IsShowDia
    {
        get { return m_bShowDia; }
        // Unchanged values return early. Turning the diamonds off skips the layout, because
        // RepositionLeagueDia returns while m_bShowDia is false.
        set
        {
            if (m_bShowDia == value) return;
            m_bShowDia = value;
            this.m_imgLeagueDia1.gameObject.SetActive(this.m_bShowDia);
            this.m_imgLeagueDia2.gameObject.SetActive(this.m_bShowDia);
            this.m_imgLeagueDia3.gameObject.SetActive(this.m_bShowDia);
            RepositionLeagueDia();
        }
    }

    /// <summary>
    /// Base length for every derived size. At the default of 30, a diamond is 6.9 (0.23 × 30), its
    /// row sits 10.2 below centre (0.34 × 30), and each glow particle starts at 20.1 (0.67 × 30).
    /// </summary>
    public float m_fHeightIcon = 30f;
    private int m_iLeague;
    public int League
    {
        get { return m_iLeague; }
        set { SetLeague(value); }
    }
    private LeagueData m_leagueData;
    private int m_iGrade;
    private const float LEAGUE_DIA_RATIO = 0.23f;
    private const float LEAGUE_DIA_POS_Y = 0.34f;
    private const float LEAGUE_DIA_FXSIZE = 0.67f;
    private const float LEAGUE_DIA_INTERVAL = 0.71f;

    /// <summary>
    /// Same three sprites as m_imgLeagueDia1..3 in index order, filled only by Init; HideDia and
    /// SetLeagueIconSize depend on it.
    /// </summary>
    private SpriteRoot[] m_imgDias;
    /// <summary>
    /// Looked up once and cached; RemoveChildrenFromParent clears it so the next
    /// AddChildrenToParent searches again.
    /// </summary>
    protected IUIContainer m_parentContainer;

    #region MonoBehaviour
	void Awake()
    {
        this.m_bLoadFail = true;
		this.Load();
		if (!IsLoadFail())
		{
            // Assigns the field directly rather than going through IsShowDia, whose equality check
            // could skip the SetActive calls and leave the objects' state out of step with the
            // flag.
            this.m_bShowDia = this.bShowDiaOnAwake;
            this.m_imgLeagueDia1.gameObject.SetActive(this.m_bShowDia);
            this.m_imgLeagueDia2.gameObject.SetActive(this.m_bShowDia);
            this.m_imgLeagueDia3.gameObject.SetActive(this.m_bShowDia);
			Init();
		}
	}

    private void Load()
    {
        this.m_bLoadFail = false;
        // LoadFail resets m_bShowDia to false, so the value is saved here and put back only when
        // loading succeeds.
        bool bShowDia = this.m_bShowDia;
        if (this.m_goRoot == null)
        {
            FindObjectFromChildren();
        }
        if (this.m_goRoot == null)
        {
            LoadFromResource();
        }
        // m_bLoadFail can already be true even with a root, when a child was found but one of its
        // sprites was missing.
        if (this.m_goRoot == null || this.m_bLoadFail)
        {
            LoadFail();
        }
        else
        {
            m_bLoadFail = false;
            this.gameObject.SetActive(true);
            this.m_bShowDia = bShowDia;
        }
    }

    private void FindObjectFromChildren()
    {
        Transform tm;
        // The name searched for is the one LoadFromResource gives its instance.
        if (UnityUtil.GetChild(this.transform, "LeagueIconComponent", out tm))
        {
            m_goRoot = tm.gameObject;
        }
        if (this.m_goRoot == null)
        {
            return;
        }
        MapVariablesLoadedObject();
        if (IsLoadFail())
        {
            return;
        }

        // Children that have no glow effect leave null entries. The spawn and stamp animations
        // skip these entries.
        m_fxDia = new ParticleEffect[3];
        for (int i = 0; i < 3; i++)
        {
            Transform tmFx;
            string nameFx = "feb_gwglow002";
            if (UnityUtil.GetChild(m_tmLeagueDia[i], nameFx, out tmFx))
            {
                m_fxDia[i] = tmFx.GetComponent<ParticleEffect>();
            }
        }
        Transform tmFinal;
        string nameFinal = "feb_gwglow004";
        if (UnityUtil.GetChild(m_tmLeagueIcon, nameFinal, out tmFinal))
        {
            m_fxFinal = tmFinal.GetComponent<ParticleEffect>();
        }
    }

    private void LoadFromResource()
    {
        UnityEngine.Object res = Resources.Load("UI/Common/LeagueIconComponent");
        this.m_goRoot = Instantiate(res) as GameObject;
        // Uses the same name FindObjectFromChildren searches for, so a copy of this object finds
        // the instance instead of loading a second one.
        this.m_goRoot.name = "LeagueIconComponent";
        Transform tm = this.m_goRoot.transform;
        tm.parent = this.transform;
        tm.localPosition = new Vector3(0f, 0f, 0f);
        tm.localScale = Vector3.one * ScaleFactor;

        MapVariablesLoadedObject();
        if (m_bLoadFail)
        {
            return;
        }

        float diaSize = this.m_fHeightIcon * LEAGUE_DIA_RATIO;

        m_fxDia = new ParticleEffect[3];
        {
            res = Resources.Load("Effect/Prefabs/feb_gwglow002");
            for (int i = 0; i < 3; i++)
            {
                GameObject goFx = Instantiate(res) as GameObject;
                goFx.name = "feb_gwglow002";
                Transform tmFx = goFx.transform;
                tmFx.parent = m_tmLeagueDia[i];
                // With the default height, diaSize is 6.9, so each glow sits 3.45 up, at the
                // middle of its diamond, and at z -1 relative to it.
                tmFx.localPosition = new Vector3(0f, diaSize / 2f, -1f);
                tmFx.localScale = Vector3.one;
                m_fxDia[i] = goFx.GetComponent<ParticleEffect>();
                m_fxDia[i].m_arrParticle[0].startSize = this.m_fHeightIcon * LEAGUE_DIA_FXSIZE;
            }
        }

        {
            res = Resources.Load("Effect/Prefabs/feb_gwglow004");
            GameObject goFx = Instantiate(res) as GameObject;
            goFx.name = "feb_gwglow004";
            Transform tmFx = goFx.transform;
            tmFx.parent = m_tmLeagueIcon;
            tmFx.localPosition = new Vector3(0f, 0f, -1f);
            tmFx.localEulerAngles = new Vector3(0f, 180f, 0f);
            // Height divided by 30 keeps the final glow at scale 1 for the default height; at a
            // height of 60 it doubles.
            tmFx.localScale = Vector3.one * this.m_fHeightIcon / 30f;
            m_fxFinal = goFx.GetComponent<ParticleEffect>();
        }
    }

    /// <summary>
    /// Binds the icon first, then Dia1, Dia2 and Dia3; the first missing child logs, calls LoadFail
    /// and returns, leaving the later fields null.
    /// </summary>
    private void MapVariablesLoadedObject()
    {
        Transform tm;
        Transform tmParent = this.m_goRoot.transform;

        if (UnityUtil.GetChild(tmParent, NAME_LEAGUE, out tm))
        {
            m_tmLeagueIcon = tm;
            m_imgLeagueIcon = GameObjectUtil.AddComponentIfNotExist<PackedSprite>(tm.gameObject);
            // League 0 and null diamonds only set a placeholder texture here; SetLeague applies
            // the real one later.
            LeagueIconUtil.SetLeagueIconTexture(0, this.m_imgLeagueIcon, null);
            m_imgLeagueIcon.SetSize(m_fHeightIcon, m_fHeightIcon);
            m_imgLeagueIcon.SetUVs(new Rect(0f, 0f, 1f, 1f));
            m_imgLeagueIcon.uvsInitialized = true;
        }
        else
        {
            if (D.L) Debug.LogError("Load Error. 1_League is none.");
            LoadFail();
            return;
        }
        // Indices 0 to 2 always correspond to Dia1 to Dia3, which is what the layout and the
        // animations rely on.
        m_tmLeagueDia = new Transform[3];
        float fDiaSize = this.m_fHeightIcon * LEAGUE_DIA_RATIO;
        if (UnityUtil.GetChild(tmParent, NAME_LEAGUE_DIA1, out tm))
        {
            m_tmLeagueDia[0] = tm;
            m_imgLeagueDia1 = GameObjectUtil.AddComponentIfNotExist<PackedSprite>(tm.gameObject);
            m_imgLeagueDia1.SetSize(fDiaSize, fDiaSize);
			m_imgLeagueDia1.uvsInitialized = true;
        }
        else
        {
            if (D.L) Debug.LogError("Load Error. Dia1 is none.");
            LoadFail();
            return;
        }
        if (UnityUtil.GetChild(tmParent, NAME_LEAGUE_DIA2, out tm))
        {
            m_tmLeagueDia[1] = tm;
            m_imgLeagueDia2 = GameObjectUtil.AddComponentIfNotExist<PackedSprite>(tm.gameObject);
            m_imgLeagueDia2.SetSize(fDiaSize, fDiaSize);
			m_imgLeagueDia2.uvsInitialized = true;
        }
        else
        {
            if (D.L) Debug.LogError("Load Error. Dia2 is none.");
            LoadFail();
            return;
        }
        if (UnityUtil.GetChild(tmParent, NAME_LEAGUE_DIA3, out tm))
        {
            m_tmLeagueDia[2] = tm;
            m_imgLeagueDia3 = GameObjectUtil.AddComponentIfNotExist<PackedSprite>(tm.gameObject);
            m_imgLeagueDia3.SetSize(fDiaSize, fDiaSize);
			m_imgLeagueDia3.uvsInitialized = true;
        }
        else
        {
            if (D.L) Debug.LogError("Load Error. Dia3 is none.");
            LoadFail();
            return;
        }
    }

    /// <summary>
    /// The object is deactivated, so Update, coroutines and rendering stop for it until something
    /// reactivates it.
    /// </summary>
    private void LoadFail()
    {
        this.m_bLoadFail = true;
        this.gameObject.SetActive(false);
        this.m_bShowDia = false;
    }
    public bool IsLoadFail()
    {
        return m_bLoadFail;
    }

    private void Init()
    {
        if (IsLoadFail())
        {
            if (D.L) Debug.LogError("PageComponent.Init() - LoadFailed.");
            return;
        }
        m_imgDias = new SpriteRoot[3];
        m_imgDias[0] = m_imgLeagueDia1;
        m_imgDias[1] = m_imgLeagueDia2;
        m_imgDias[2] = m_imgLeagueDia3;

        // Setting -1 defeats the same-league check in SetLeague, so the first SetLeague(100) loads
        // data and textures.
        m_iLeague = -1;
        SetLeague(100);
        
        RepositionLeagueDia();

        AddChildrenToParent();
    }

    /// <summary>
    /// The glow effects are not resized here, only the sprites and the layout; m_imgDias must
    /// already be set by Init.
    /// </summary>
    public void SetLeagueIconSize(float height)
    {
        if (IsLoadFail()) return;
        this.m_fHeightIcon = height;
        this.m_imgLeagueIcon.SetSize(height, height);

        float diaSize = this.m_fHeightIcon * LEAGUE_DIA_RATIO;
        foreach (SpriteRoot dia in this.m_imgDias)
        {
            dia.SetSize(diaSize, diaSize);
        }
        RepositionLeagueDia();
    }

    public void SetLeague(int league)
    {
        // Values below 100 are logged and replaced, so SetLeague(5) behaves as SetLeague(100).
        if (league < 100)
        {
            if (D.L) Debug.LogError("invalid league=" + league);
            league = 100;
        }
        // Only the first call for a given league loads data and textures; repeated calls with that
        // league return here.
        if (m_iLeague == league) return;
        m_iLeague = league;
        m_leagueData = GameData.GetLeagueData(league);
        if (m_leagueData == null)
        {
            m_leagueData = GameData.GetLeagueDataDefault();
        }
        if (m_leagueData != null)
        {
            m_iGrade = m_leagueData.m_iGrade;
        }
        else
        {
            m_iGrade = 0;
        }
        // Before Init, m_imgDias is still null, so only the icon gets its texture in that case.
        LeagueIconUtil.SetLeagueIconTexture(league, this.m_imgLeagueIcon, this.m_imgDias);
        RepositionLeagueDia();
    }

    /// <summary>
    /// Visibility is switched with layers, not SetActive, so the objects stay active and keep their
    /// positions when hidden. A grade outside 1 to 3 is written back as 0, which also makes the
    /// animations skip their work.
    /// </summary>
    private void RepositionLeagueDia()
    {
        if (IsLoadFail()) return;
        if (!this.m_bShowDia) return;
        // 등급
        if (m_iGrade < 1 || m_iGrade > 3) m_iGrade = 0;

        // 다이아 위치/크기
        float ry = this.m_fHeightIcon * LEAGUE_DIA_POS_Y;
        // Reads the current sprite width, so the spacing follows the latest SetLeagueIconSize.
        // With width 6.9, x is 4.899, and three diamonds sit at -4.9, 0 and 4.9.
        float diaSizeH = m_imgLeagueDia1.width;
        float x = diaSizeH * LEAGUE_DIA_INTERVAL;
        switch (m_iGrade)
        {
            case 1:
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);
                m_tmLeagueDia[0].localPosition = new Vector3(0f, -ry, -1f);
                break;
            case 2:
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);
                m_tmLeagueDia[0].localPosition = new Vector3(-x / 2f, -ry, -1f);
                // Each further diamond gets z lowered by 0.1 so no two diamonds share the same
                // depth.
                m_tmLeagueDia[1].localPosition = new Vector3(x / 2f, -ry, -1.1f);
                break;
            case 3:
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Show_NoInput);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Show_NoInput);
                m_tmLeagueDia[0].localPosition = new Vector3(-x, -ry, -1f);
                m_tmLeagueDia[1].localPosition = new Vector3(0f, -ry, -1.1f);
                m_tmLeagueDia[2].localPosition = new Vector3(x, -ry, -1.2f);
                break;
            default:
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[0], UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[1], UnityLayer.Hide);
                UnityUtil.SetLayerRecursively(m_tmLeagueDia[2], UnityLayer.Hide);
                break;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Registers the icon and all three diamonds, whether shown or not. Without an IUIContainer
    /// among the ancestors, nothing is registered.
    /// </summary>
    public void AddChildrenToParent()
    {
        if (IsLoadFail()) return;

        if (this.m_parentContainer == null)
        {
            this.m_parentContainer = UnityUtil.GetComponentInParent(this.transform, typeof(IUIContainer)) as IUIContainer;
        }

        if (this.m_parentContainer != null)
        {
            this.m_parentContainer.AddChild(this.m_imgLeagueIcon.gameObject);
            this.m_parentContainer.AddChild(this.m_imgLeagueDia1.gameObject);
            this.m_parentContainer.AddChild(this.m_imgLeagueDia2.gameObject);
            this.m_parentContainer.AddChild(this.m_imgLeagueDia3.gameObject);
        }
    }

    public void RemoveChildrenFromParent()
    {
        if (this.m_parentContainer == null || IsLoadFail()) return;

        this.m_parentContainer.RemoveChild(this.m_imgLeagueIcon.gameObject);
        this.m_parentContainer.RemoveChild(this.m_imgLeagueDia1.gameObject);
        this.m_parentContainer.RemoveChild(this.m_imgLeagueDia2.gameObject);
        this.m_parentContainer.RemoveChild(this.m_imgLeagueDia3.gameObject);

        this.m_parentContainer = null;
    }

    /// <summary>
    /// Stops any EZAnimator animations still running on the four sprites, but only when an animator
    /// instance exists.
    /// </summary>
    void OnDestroy()
    {
        if (IsLoadFail()) return;
        this.RemoveChildrenFromParent();

        if (EZAnimator.Exists())
        {
            EZAnimator.instance.Stop(this.m_imgLeagueIcon.gameObject);
            EZAnimator.instance.Stop(this.m_imgLeagueDia1.gameObject);
            EZAnimator.instance.Stop(this.m_imgLeagueDia2.gameObject);
            EZAnimator.instance.Stop(this.m_imgLeagueDia3.gameObject);
        }
    }
    #endregion

    public LeagueData GetLeagueData()
    {
        return this.m_leagueData;
    }
    #region 애니메이션

    /// <summary>
    /// Not guarded by IsLoadFail and uses m_imgDias, so it needs a completed Init.
    /// </summary>
    public void HideDia()
    {
        foreach (SpriteRoot dia in m_imgDias)
        {
            UnityUtil.SetLayerRecursively(dia, UnityLayer.Hide);
        }
    }
    // 다이아 나타나기
    public void PlayDiaSpawn(Action delDone)
    {
        HideDia();
        StartCoroutine(PlayDiaSpawnAfter(delDone));
    }
    /// <summary>
    /// With grade 3, the diamonds animate one after another for 0.3 s each, so the callback fires
    /// after roughly 1 s plus a few frames.
    /// </summary>
    IEnumerator PlayDiaSpawnAfter(Action delDone)
    {
        if (D.L) Debug.Log("PlayDiaSpawnAfter");
        // Grade 0 or a grade above the three diamonds calls the callback at once, so callers can
        // chain on it either way.
        if (m_iGrade <= 0 || m_iGrade > m_tmLeagueDia.Length)
        {
            if (delDone != null)
            {
                delDone();
            }
            yield break;
        }
        // Waits one frame after HideDia before the first diamond appears.
        yield return null;

        TimeHolder timer = new TimeHolder(0.3f);
        for (int i = 0; i < m_iGrade; i++)
        {
            timer.Reset();
            Transform tmDia = m_tmLeagueDia[i];
            SpriteRoot sprDia = m_imgDias[i];
            if (m_fxDia[i] != null) m_fxDia[i].Play();
            // 초기화
            Vector3 pos = tmDia.localPosition;
            // The starting point is one unit above the laid-out position; pos keeps the original,
            // including its z, for the reset after the loop.
            tmDia.localPosition = new Vector3(pos.x, pos.y + 1f, -20f);
            UnityUtil.SetLayerRecursively(tmDia, UnityLayer.Show_NoInput);
            Color c = sprDia.Color;
            c.a = 0f;
            sprDia.Color = c;
            yield return null;

            // Alpha rises as twice the ratio during the first half and stays at 1 after, for
            // example 0.5 at ratio 0.25, so each diamond fades in within 0.15 s.
            do
            {
                timer.Update();
                float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, 2f, 1f);
                if (timer.Ratio < 0.5f)
                {
                    c.a = 0f + timer.Ratio * 2f;
                }
                else
                {
                    c.a = 1f;
                }
                float posY = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1f, pos.y + 1f, pos.y);
                tmDia.localPosition = new Vector3(pos.x, posY, -20f);
                tmDia.localScale = Vector3.one * scale;
                sprDia.Color = c;
                yield return null;
            }
            while (timer.IsLive);

            // The exact position, unit scale and full alpha are set after the loop, so the final
            // frame of the easing never leaves a diamond slightly off.
            SoundManager.Instance.PlayUISound(UI_SOUND.Stop_Roll);
            tmDia.localPosition = pos;
            tmDia.localScale = Vector3.one;
            c.a = 1f;
            sprDia.Color = c;
        }
        yield return new WaitForSeconds(0.1f);
        if (delDone != null)
        {
            delDone();
        }
        yield break;
    }
    // 다이아 찍히기
    public void PlayDiaStamp(Action delDone)
    {
        HideDia();
        StartCoroutine(PlayDiaStampAfter(delDone));
    }
    /// <summary>
    /// Follows the same sequence as the spawn animation, with BackIn easing over a much larger
    /// drop. After each diamond lands, the icon shakes, and after the last one the final glow plays
    /// if present.
    /// </summary>
    IEnumerator PlayDiaStampAfter(Action delDone)
    {
        if (D.L) Debug.Log("PlayDiaStampAfter");
        if (m_iGrade <= 0 || m_iGrade > m_tmLeagueDia.Length)
        {
            if (delDone != null)
            {
                delDone();
            }
            yield break;
        }
        yield return null;

        TimeHolder timer = new TimeHolder(0.3f);
        for (int i = 0; i < m_iGrade; i++)
        {
            
            timer.Reset();
            Transform tmDia = m_tmLeagueDia[i];
            SpriteRoot sprDia = m_imgDias[i];
            if (m_fxDia[i] != null) m_fxDia[i].Play();
            // 초기화
            Vector3 pos = tmDia.localPosition;
            tmDia.localPosition = new Vector3(pos.x, pos.y, -20f);
            UnityUtil.SetLayerRecursively(tmDia, UnityLayer.Show_NoInput);
            Color c = sprDia.Color;
            c.a = 0f;
            sprDia.Color = c;
            yield return null;

            do
            {
                timer.Update();
                float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackIn, timer.Ratio, 1f, 40f, 1f);
                if (timer.Ratio < 0.5f)
                {
                    c.a = 0f + timer.Ratio * 2f;
                }
                else
                {
                    c.a = 1f;
                }
                // The drop starts 28 units above the laid-out position, compared with 1 unit in
                // the spawn animation.
                float posY = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackIn, timer.Ratio, 1f, pos.y + 28f, pos.y);
                tmDia.localPosition = new Vector3(pos.x, posY, -20f);
                tmDia.localScale = Vector3.one * scale;
                sprDia.Color = c;
                yield return null;
            }
            while (timer.IsLive);

            SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
            tmDia.localPosition = pos;
            tmDia.localScale = Vector3.one;
            c.a = 1f;
            sprDia.Color = c;
            // Started by name so that it can be stopped by name; a landing that overlaps a
            // previous shake restarts it instead of running two at once.
            StopCoroutine("ShakeLeagueIcon");
            StartCoroutine("ShakeLeagueIcon");
        }
        yield return new WaitForSeconds(0.1f);
        if (m_fxFinal != null) m_fxFinal.Play();
        if (delDone != null)
        {
            delDone();
        }
        yield break;
    }
    /// <summary>
    /// Pulses the icon's scale between 1 and 0.95 for 0.1 s, then puts back the scale captured at
    /// the start.
    /// </summary>
    IEnumerator ShakeLeagueIcon()
    {
        TimeHolder timer = new TimeHolder(0.1f);
        Transform tm = m_imgLeagueIcon.transform;
        Vector3 scale = tm.localScale;
        do
        {
            timer.Update();
            float m = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, timer.Ratio, 1f, 0.95f, 1f);
            tm.localScale = Vector3.one * m;
            yield return null;
        }
        while (timer.IsLive);
        tm.localScale = scale;
        yield break;
    }
    // 다이아 흔들기
    public void PlayDiaShake(Action delDone)
    {
        StartCoroutine(PlayDiaShakeAfter(delDone));
    }
    /// <summary>
    /// Unlike spawn and stamp, it does not hide the diamonds first and animates all visible ones
    /// together, rotating them about z only.
    /// </summary>
    IEnumerator PlayDiaShakeAfter(Action delDone)
    {
        if (D.L) Debug.Log("PlayDiaShakeAfter");
        if (m_iGrade <= 0 || m_iGrade > m_tmLeagueDia.Length)
        {
            if (delDone != null)
            {
                delDone();
            }
            yield break;
        }

        // Positions are saved before the shake and written back afterwards together with zero
        // rotation.
        Vector3[] pos = new Vector3[m_iGrade];
        for (int i = 0; i < m_iGrade; i++)
        {
            pos[i] = m_tmLeagueDia[i].localPosition;
        }
        yield return null;

        TimeHolder timer = new TimeHolder(0.3f);
        SoundManager.Instance.PlayUISound(UI_SOUND.LeagueDiaShake);
        yield return null;
        do
        {
            timer.Update();
            // The amplitude grows from 7 to 8.5 degrees over the 0.3 s, and sin(ratio × 8π) gives
            // four full swings; at ratio 0.0625 the angle is about 7.1 degrees.
            float d = timer.Ratio * 0.5f;
            float rMax = d * 3f + 7f;
            float r = Mathf.Sin(timer.Ratio * Mathf.PI * 8f) * rMax; // 흔들기
            for (int i = 0; i < m_iGrade; i++)
            {
                m_tmLeagueDia[i].localEulerAngles = new Vector3(0f, 0f, r);
            }
            yield return null;
        }
        while (timer.IsLive);
        // StopUISound after the extra 0.1 s wait ends the sound started before the loop, and then
        // the callback runs.
        for (int i = 0; i < m_iGrade; i++)
        {
            m_tmLeagueDia[i].localPosition = pos[i];
            m_tmLeagueDia[i].localEulerAngles = Vector3.zero;
        }

        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.StopUISound();
        if (delDone != null)
        {
            delDone();
        }
        yield break;
    }
    #endregion
}
