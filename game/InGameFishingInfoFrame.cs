/*
 * Drives the fishing-fight HUD that follows the hooked fish on screen and shows its fight-state
 * icon, HP bar, line distance with warnings, and floating damage numbers. Update does nothing
 * while the state is Dismiss; otherwise each frame it refreshes the icon, the pointer position,
 * HP, line distance and damage popups, then ticks the HP-multiplier animation.
 * SetFishingInfoState(BringIn) calls Init, which must run before any Update work because it takes
 * the scene's proc singleton, allocates the damage slots and fills the line-effect delegate table.
 * Most of the displayed values are read from, and some written back to, shared static holders such
 * as TargetFishInfo, FightingProcData, EquipInfo and UserInfo. In named mode the fish's HP is
 * shown as 35000-point segments with an "xN" counter instead of a single ratio.
 */
using UnityEngine;
using System;
using System.Collections;


public class InGameFishingInfoFrame : MonoBehaviour {

	private const int NAMED_HP_N_TIMES = 20;
	/// <summary>
	/// HP held by one bar segment in named or god mode; for example 80000 HP gives ceil(2.29) = 3
	/// segments and a bar of (80000 - 70000) / 35000 ≈ 0.29.
	/// </summary>
	private const double NAMED_HP_ONE_POTION = 35000d;

	public InGameFishingInfoV2 m_fishingInfo;

	public UIProgressBar m_barHP;
	public SpriteText m_textLineDist;
	public SpriteText m_textLineMax;

	public SpriteText[] m_textDamage;
	public SpriteText[] m_textDamageCritical;
	public SpriteText[] m_textCritical;
	public SpriteText m_textMissAttack;

	public SpriteText m_textLineDistGuide;
	public SpriteRoot m_textLineDist_bar;
	public SpriteText m_textLineMaxGuide;
	public SpriteRoot m_textLineMax_bar;
	/// <summary>
	/// Guide-bar fields: m_bBarActive lets only the first PlayBarAnimation coroutine do any work,
	/// and it is cleared again only by ResetLineText.
	/// </summary>
	private float m_fSumMoveDist;
	private float m_fOldMoveDist;
	private bool m_bBarActive;

	public SpriteText m_textHPTimes;
	/// <summary>
	/// Ticked every frame by Update; DelegateAniHPTimes sets it back to Empty once its EndShow step
	/// runs.
	/// </summary>
	TimeAnimation m_aniHPTimes = TimeAnimation.Empty;

	/// <summary>
	/// Animation callback for the HP-segment change. It fades the bar background, outlines, state
	/// sprite and multiplier text with alpha -(v-1)^3 and grows the outline with 4 - 3(v-1)^4. For
	/// example v = 0 gives alpha 1 and scale 1, and v = 0.5 gives alpha 0.125 and scale about 3.81.
	/// </summary>
	void DelegateAniHPTimes(float v, TimeAnimation.Ani ani)
	{
		float vs = v-1;
		float vv = (-vs*vs*vs);
		Color color = m_textHPTimesFX.Color; color.a = vv;
		m_imgBarBG.SetColor(color);
		m_imgOutlineFish.SetColor(color);
		m_imgOutline.SetColor(color);
		m_spriteFishStateFX.SetColor(color);
		m_textHPTimesFX.GetComponent<Renderer>().material.SetColor("_Color", 			color);
		m_textHPTimesFX.GetComponent<Renderer>().material.SetColor("_OutlineColor",		new Color(0.15f, 0.15f, 0.15f, color.a));

		// The outline is stretched unevenly by v: at v = 1 the scale is (5, 2, 4).
		float scalev = 4f-3f*vs*vs*vs*vs;
		float diff = 0;diff = v;
		m_imgOutline.transform.localScale = new Vector3(scalev+diff, scalev-diff*2f, scalev);
		if(ani==TimeAnimation.Ani.BeginShow)
		{
			m_imgOutline.gameObject.SetActive(true);
		}
		else if(ani==TimeAnimation.Ani.EndShow)
		{
			// At the end every faded element is restored to opaque white, so nothing is left
			// partly transparent.
			color = Color.white;
			m_imgBarBG.SetColor(color);
			m_imgOutlineFish.SetColor(color);
			m_imgOutline.SetColor(color);
			m_spriteFishStateFX.SetColor(color);
			m_textHPTimesFX.GetComponent<Renderer>().material.SetColor("_Color", 			color);
			m_textHPTimesFX.GetComponent<Renderer>().material.SetColor("_OutlineColor",		new Color(0.15f, 0.15f, 0.15f));
			// The remaining segment count is published and the active scene's proc is told a
			// segment was used up, but only while segments remain.
			if(m_iHPTimes>0){
				FightingInfo.m_iFishHPTimes = m_iHPTimes;
				if (UnityScene.IsInGame) {
					m_InGameProc.SendFightingMessage (FIGHTING_MSG.TurnOverHPPotion);
				} else if (UnityScene.IsInGameSkill) {
					m_InGameSkillProc.SendFightingMessage (FIGHTING_MSG.TurnOverHPPotion);
				}
			}
			m_imgOutline.transform.localScale = Vector3.one;
			m_aniHPTimes = TimeAnimation.Empty;
			m_imgOutline.gameObject.SetActive(false);
		}
	}

	double m_fHPPotion;
	/// <summary>
	/// Number of 35000-HP segments still left, rounded up; shown as "xN" in m_textHPTimes.
	/// </summary>
	int m_iHPTimes;

	public SpriteText m_textHPTimesFX;

	public SpriteRoot m_imgBarBG;
	public SpriteRoot m_imgOutlineFish;
	public SpriteRoot m_imgOutline;
	public PackedSprite m_spriteFishStateFX;

	public PackedSprite m_spritePoint;
	public PackedSprite m_spriteFishState;
	public PackedSprite m_spriteWarning;

	/// <summary>
	/// Horizontal screen clamp for the pointer, set in Init to 30 pixels inside each edge; y is not
	/// clamped.
	/// </summary>
	Vector2 m_vScrPosMin, m_vScrPosMax;
	/// <summary>
	/// Direction the pointer sprite faces; Invalid is the reset value, so the first real direction
	/// after Init always differs from it and picks a frame.
	/// </summary>
	enum ARROW_DIR_STATE{
		Invalid			= 0,	
		DownDir,
		LeftDir,
		RightDir,
	}

	ARROW_DIR_STATE m_eArrowDirState;
	/// <summary>
	/// Last cycle state shown on the icon; outside the tutorial path the icon animation is replayed
	/// only when the state changes.
	/// </summary>
	FIGHTING_CYCLE_STATE m_ePrevCycleState;

	/// <summary>
	/// Phase angles for the vibrate effect, advanced at different rates so the x and y shakes stay
	/// out of step.
	/// </summary>
	float m_fVibAngleX;
	float m_fVibAngleY;
	Transform m_tmLineText;
	/// <summary>
	/// Rest position of the distance text, captured in Awake before any effect moves it.
	/// </summary>
	Vector3 m_vOrgTextPos;
	bool m_bTextScaleUp;

	// warning flickering
	private int m_iFlickerCnt;
	/// <summary>
	/// m_bFlickering marks an active blink, and m_fFlickerFreq accumulates the wait before the next
	/// blink.
	/// </summary>
	private bool m_bFlickering;
	private float m_fFlickerTime;
	private float m_fFlickerFreq;
	/// <summary>
	/// Lets ResetLineDistWarning do its work once each time the line goes back above 20% remaining.
	/// </summary>
	private bool m_bResetLineWarning;

	// damage effect
	private int m_iDamageNum;

	/// <summary>
	/// One floating damage-number slot. A slot is in use while m_bAlive is set, expires when
	/// m_fTime passes m_fLifeTime, and m_vPosition is written to its transform each frame.
	/// </summary>
	private struct REEL_DAMAGE
	{
		public bool m_bAlive;
		public bool m_bMiss;
		public float m_fAlpha;
		public float m_fTime;
		public float m_fLifeTime;
		public Vector3 m_vPosition;
		public Transform m_tmDamage;
	}

	/// <summary>
	/// Seconds since the last normal damage popup; a new one needs at least m_fNextDmgTime, which
	/// Init sets to 1.
	/// </summary>
	private float m_fDamageTime;
	private float m_fNextDmgTime;
	/// <summary>
	/// Slot pools that share their index with m_textDamage and with m_textDamageCritical /
	/// m_textCritical respectively.
	/// </summary>
	REEL_DAMAGE[] m_Damage;
	REEL_DAMAGE[] m_CriticalDamage;

	private Camera m_OrthoCamera;

	private bool m_bPlaySound;

	private InGameProc m_InGameProc = null;
	private InGameSkillProc m_InGameSkillProc = null;

	private FISHING_INFO_STATE m_eFishingInfoState;

	private LINE_DIST_EFFECT m_eLineDistEffect;
	/// <summary>
	/// Line-distance effect handlers indexed by the LINE_DIST_EFFECT value cast to int; Init fills
	/// all five entries.
	/// </summary>
	private LineDistEffectFunc[] m_delLineDistEffectFunc;

	/// <summary>
	/// Returns the active scene's state as an int: the fishing state in the normal scene, the skill
	/// state in the skill scene, and 0 in any other scene. GetFishObjPosition compares it against
	/// FISHING_STATE values in both cases.
	/// </summary>
	int eInGameState
	{
		get
		{
			if(UnityScene.IsInGame){
				return (int)m_InGameProc.m_eFishingState;
			}
			else if(UnityScene.IsInGameSkill){
				return (int)m_InGameSkillProc.m_eSkillState;
			}
			return 0;
		}
	}
	/// <summary>
	/// This property and the two below read from whichever proc matches the current scene, and
	/// return 0 or Vector3.zero outside both scenes.
	/// </summary>
	float fLureVirtualDist
	{
		get
		{
			if(UnityScene.IsInGame){
				return m_InGameProc.m_LureObject.GetVirtualDist ();
			}
			else if(UnityScene.IsInGameSkill){
				return m_InGameSkillProc.m_LureObject.GetVirtualDist ();
			}
			return 0;
		}
	}
	Vector3 vFishObjPos
	{
		get
		{
			if(UnityScene.IsInGame){
				return m_InGameProc.m_FishObject.GetPosition ();
			}
			else if(UnityScene.IsInGameSkill){
				return m_InGameSkillProc.m_FishObject.GetPosition ();
			}
			return Vector3.zero;
		}
	}
	Vector3 vFishLineObjPos
	{
		get
		{
			if(UnityScene.IsInGame){
				return m_InGameProc.m_FishLineObject.GetIntersectPt ();
			}
			else if(UnityScene.IsInGameSkill){
				return m_InGameSkillProc.m_FishLineObject.GetIntersectPt ();
			}
			return Vector3.zero;
		}
	}

	/// <summary>
	/// Caches the distance text's transform and rest position; the scale and vibrate effects later
	/// return the text to this position.
	/// </summary>
	void Awake (){
		m_tmLineText = m_textLineDist.transform;
		m_vOrgTextPos = m_tmLineText.localPosition;
	}

	void Start () {
		
	}

	/// <summary>
	/// The order matters: UpdateDamage runs after UpdateLineDist, and GenerateDamage runs before
	/// the display pass so a new slot gets its alpha in the same frame.
	/// </summary>
	void Update () {
		if (m_eFishingInfoState == FISHING_INFO_STATE.Dismiss) {
			return;
		}

		UpdateTargetFishState ();
		UpdateArrowDirState ();
		UpdateFishHP ();
		UpdateLineDist ();
		UpdateDamage ();
		m_aniHPTimes.Update ();
	}

	/// <summary>
	/// Per-fight reset, run from SetFishingInfoState(BringIn). It needs the damage text arrays to
	/// hold at least three entries and an object tagged "OrthoCamera" in the scene.
	/// </summary>
	public void Init () {
		if (UnityScene.IsInGame) {
			m_InGameProc = Singleton<InGameProc>.Instance;
		}

		if (UnityScene.IsInGameSkill) {
			m_InGameSkillProc = Singleton<InGameSkillProc>.Instance;
		}

		// A full bar is the starting value; in named mode it is replaced below by the fill of the
		// current segment.
		m_barHP.Value = 1.0f;		
		m_bResetLineWarning = false;

		m_textLineDist.GetComponent<Renderer>().material.SetColor("_Color", 			Color.white);
		m_textLineDist.GetComponent<Renderer>().material.SetColor("_OutlineColor",		new Color(0.15f, 0.15f, 0.15f));
		m_textLineMax.GetComponent<Renderer>().material.SetColor("_Color", 				Color.white);
		m_textLineMax.GetComponent<Renderer>().material.SetColor("_OutlineColor",		new Color(0.007f, 0.368f, 0.513f));

		m_textMissAttack.Color = new Color (1f, 0f, 0f, 0f);

		// Three slots in each pool; this count bounds every damage loop in the class.
		m_iDamageNum = 3;

		m_fDamageTime = 0f;
		m_fNextDmgTime = 1f;

		m_Damage = new REEL_DAMAGE[m_iDamageNum];
		m_CriticalDamage = new REEL_DAMAGE[m_iDamageNum];
		for (int i=0; i<m_iDamageNum; i++) {
			m_Damage [i].m_bAlive = false;
			m_Damage [i].m_bMiss = false;
			// Normal popups live 1 unit of slot time, critical ones 1.5; each display pass
			// advances the slot time faster than real time.
			m_Damage [i].m_fLifeTime = 1f;
			m_Damage [i].m_tmDamage = m_textDamage [i].transform;
			m_textDamage [i].Hide (true);
		}

		for (int i=0; i<m_iDamageNum; i++) {
			m_CriticalDamage [i].m_bAlive = false;
			m_CriticalDamage [i].m_bMiss = false;
			m_CriticalDamage [i].m_fLifeTime = 1.5f;
			m_CriticalDamage [i].m_tmDamage = m_textDamageCritical [i].transform;
			m_textDamageCritical [i].Hide (true);
			m_textCritical [i].Hide (true);
		}

		m_vScrPosMax = m_vScrPosMin = Vector3.zero;
		m_vScrPosMin.x = 30f;		
		m_vScrPosMax.x = Screen.width - 30f;
		m_eArrowDirState = ARROW_DIR_STATE.Invalid;
		m_ePrevCycleState = FIGHTING_CYCLE_STATE.Invalid;

		// Left as Dismiss here; SetFishingInfoState overwrites it with the requested state right
		// after Init returns.
		m_eFishingInfoState = FISHING_INFO_STATE.Dismiss;

		m_eLineDistEffect = LINE_DIST_EFFECT.Idle;
		// The array has five entries, one for each handler below, so the table index covers only
		// these five effect values.
		m_delLineDistEffectFunc = new LineDistEffectFunc[5];
		m_delLineDistEffectFunc [(int)LINE_DIST_EFFECT.Idle] 		= UpdateLineDistIdle;
		m_delLineDistEffectFunc [(int)LINE_DIST_EFFECT.ScaleUp] 	= UpdateLineDistScaleUp;
		m_delLineDistEffectFunc [(int)LINE_DIST_EFFECT.ScaleDown] 	= UpdateLineDistScaleDown;
		m_delLineDistEffectFunc [(int)LINE_DIST_EFFECT.Vibrate] 	= UpdateLineDistVibrate;
		m_delLineDistEffectFunc [(int)LINE_DIST_EFFECT.End] 		= UpdateLineDistEnd;

		m_fSumMoveDist = 0f;
		m_fOldMoveDist = 0f;

		// FindWithTag returns null when nothing has the tag, and the GetComponent call would then
		// throw.
		m_OrthoCamera = GameObject.FindWithTag ("OrthoCamera").GetComponent<Camera>();
		if (InGameInfo.IsNamedMode) {
			// Worked example: 100000 HP gives ceil(2.857) = 3 segments, "x3" and a bar of (100000
			// - 70000) / 35000 ≈ 0.86. Exactly 70000 HP gives 2 segments and a full bar. Zero HP
			// leaves the text empty and the bar at 0.
			double fCount = UserInfo.LastFishRes.m_fFishCurHp/NAMED_HP_ONE_POTION; 
			m_iHPTimes = (int)System.Math.Ceiling( fCount );
			if(D.L)Debug.Log ("Init " + m_iHPTimes);
			if(m_iHPTimes>0){
				m_textHPTimes.Text = string.Format ("x{0}", m_iHPTimes);
			}
			else{
				m_textHPTimes.Text = string.Empty;
			}
			double fBarRemain = 0;
			if(UserInfo.LastFishRes.m_fFishCurHp>0){
				fBarRemain = UserInfo.LastFishRes.m_fFishCurHp - NAMED_HP_ONE_POTION*(m_iHPTimes-1); 
			}
			m_barHP.Value = (float)(fBarRemain/NAMED_HP_ONE_POTION);
			m_imgOutline.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Only BringIn triggers Init; any other state is just stored, and storing Dismiss makes Update
	/// skip everything.
	/// </summary>
	public void SetFishingInfoState (FISHING_INFO_STATE eState) {
		switch (eState) {
		case FISHING_INFO_STATE.BringIn:
			Init ();
			break;
		}
		m_eFishingInfoState = eState;
	}

	/// <summary>
	/// Blinks the distance text and the warning sprite together, toggling them every 0.15 s. After
	/// two toggles (about 0.3 s) it clears the flicker state, so UpdateLineDistWarning starts a new
	/// wait before the next blink.
	/// </summary>
	private void LineTextFlickering () {
		m_fFlickerTime += Time.deltaTime;
		if (m_fFlickerTime > 0.15f) {
			m_fFlickerTime = 0f;
			// The new hidden state is the opposite of the current one, so the warning sprite
			// follows the text's visibility.
			bool isHidden = !m_textLineDist.IsHidden ();
			m_textLineDist.Hide (isHidden);
			m_spriteWarning.Hide (isHidden);
			m_iFlickerCnt++;
		}
		
		if (m_iFlickerCnt > 1) {
			m_iFlickerCnt = 0;
			m_fFlickerTime = 0f;
			m_fFlickerFreq = 0f;
			m_bFlickering = false;
		}
	}

	/// <summary>
	/// Puts the distance text back to white and visible and hides the warning sprite. The flag
	/// means this runs once per return to the safe range rather than every frame.
	/// </summary>
	private void ResetLineDistWarning () {
		if (m_bResetLineWarning) {
			return;
		}
		m_bResetLineWarning = true;

		m_iFlickerCnt = 0;
		m_fFlickerTime = 0f;
		m_fFlickerFreq = 0f;
		m_bFlickering = false;

		m_textLineDist.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		m_textLineDist.Hide (false);
		m_spriteWarning.Hide (true);
	}

	/// <summary>
	/// Public reset of the distance display. It restores the text's scale and position, refreshes
	/// both readouts from the lure distance and the equipped line length, and sizes the guide bars
	/// to their localized labels. It then hides the guides and clears m_bBarActive so
	/// PlayBarAnimation can run once more.
	/// </summary>
	public void ResetLineText () {
		m_fVibAngleX = m_fVibAngleY = 0f;
		m_tmLineText.localScale = Vector3.one;
		m_tmLineText.localPosition = m_vOrgTextPos;
		m_textLineDist.Text = Localization.GetLengthOfLineDistance (fLureVirtualDist);
		m_textLineMax.Text = Localization.GetLengthOfLineDistance (EquipInfo.m_fTotalLineLength);
		m_spriteWarning.Hide (true);

		m_eLineDistEffect = LINE_DIST_EFFECT.Idle;

		m_textLineDistGuide.LocalizedText = Localization.Get("#IngameCurLineDistGuide");
		m_textLineMaxGuide.LocalizedText = Localization.Get("#IngameMaxLineDistGuide");
        // The bars are padded 9 and 7 units past their label widths.
        m_textLineDist_bar.SetSize(m_textLineDistGuide.TotalWidth + 9f, m_textLineDist_bar.height);
		m_textLineMax_bar.SetSize(m_textLineMaxGuide.TotalWidth + 7f, m_textLineMax_bar.height);
		m_fSumMoveDist = 0f;
		m_fOldMoveDist = 0f;

		m_textLineDist_bar.Hide (true);
		m_textLineMax_bar.Hide (true);
		m_textLineDistGuide.Hide (true);
		m_textLineMaxGuide.Hide (true);
		m_bBarActive = false;
    }

	/// <summary>
	/// With a tutorial callback set, this forces TargetFishInfo's cycle state to match the current
	/// tutorial step on every frame and plays the matching icon frame. It then hands the callback
	/// the state read before any override. Without a callback, it maps the real cycle state to an
	/// icon animation only when the state has changed.
	/// </summary>
	private void UpdateTargetFishState () {
		FIGHTING_CYCLE_STATE eFishObjState = TargetFishInfo.m_eCycleState;
		if (m_fishingInfo.m_delChangeTutFishStateUI != null) {
			if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PostAppear) {
				TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting3StepCycle;
				m_spriteFishState.PlayAnim (2);
				m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
			} else if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PostSummary) {
				TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
				m_spriteFishState.PlayAnim (0);
				m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
			} else if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PreExPowerZone1) {
				TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
				m_spriteFishState.PlayAnim (0);
				m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
			} else if (UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.PreExPowerZone2 || UserInfo.eCurrInGamePowerZoneTut == UserInfo.InGamePowerZoneTutorial.ExPowerZone) {
				TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting3StepCycle;
				m_spriteFishState.PlayAnim (2);
				m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
			} else {
				if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.ComboSummary) {
					TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
					m_spriteFishState.PlayAnim (0);
					m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
				} else if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.FirstExConsecutiveSpins
				           || UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.ExConsecutiveSpins
				           || UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.InduceConsecutiveSpins) {
					TargetFishInfo.m_eCycleState = FIGHTING_CYCLE_STATE.Fighting1StepCycle;
					m_spriteFishState.PlayAnim (0);
					m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
				}
				else if (UserInfo.eCurrInGameStunTut == UserInfo.InGameStunTutorial.PreRealFighting) {
					// This step plays the three-step icon but leaves the fish's real cycle state
					// unchanged.
					m_spriteFishState.PlayAnim (2);
					m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
				} else {
				m_fishingInfo.m_delChangeTutFishStateUI (eFishObjState, m_spriteFishState);
				}
			}
		} else {
			if (m_ePrevCycleState == eFishObjState) {
				return;
			}
			// Animation indices: 0, 1 and 2 are the step cycles, 3 groggy or stun, 4 jerk fail or
			// run-away, and 5 the directional jump, which is paused. Any other state leaves the
			// icon as it is but still updates m_ePrevCycleState.
			switch (eFishObjState) {
			case FIGHTING_CYCLE_STATE.Fighting1StepCycle:
				m_spriteFishState.PlayAnim (0);
				break;
			case FIGHTING_CYCLE_STATE.Fighting2StepCycle:
				m_spriteFishState.PlayAnim (1);
				break;
			case FIGHTING_CYCLE_STATE.Fighting3StepCycle:
				m_spriteFishState.PlayAnim (2);
				break;
			case FIGHTING_CYCLE_STATE.GroggyCycle:
			case FIGHTING_CYCLE_STATE.TempGroggyCycle:
			case FIGHTING_CYCLE_STATE.StunCycle:
				m_spriteFishState.PlayAnim (3);
				break;
			case FIGHTING_CYCLE_STATE.JerkingFail1Cycle:
			case FIGHTING_CYCLE_STATE.JerkingFail2Cycle:
			case FIGHTING_CYCLE_STATE.RunAwayCycle:
				m_spriteFishState.PlayAnim (4);
				break;
			case FIGHTING_CYCLE_STATE.DirectionalJumpCycle:
				m_spriteFishState.PlayAnim (5);
				m_spriteFishState.PauseAnim ();
				break;
			}
			m_ePrevCycleState = eFishObjState;
		}
	}

	/// <summary>
	/// Picks the world point the HUD should follow, only during hooking, braking or fighting.
	/// Beyond 10.5 virtual distance it follows the line's intersection point unless the fish is
	/// jumping; closer in, it follows the fish. It returns false in other states, so the frame
	/// stays where it was.
	/// </summary>
	private bool GetFishObjPosition (out Vector3 vPos) {
		switch (eInGameState) {
		case (int)FISHING_STATE.Hooking:
		case (int)FISHING_STATE.TutBraking:
		case (int)FISHING_STATE.Braking:
		case (int)FISHING_STATE.TutFighting:
		case (int)FISHING_STATE.Fighting:
			if (TargetFishInfo.m_fVirtualDist > 10.5f) {
				if (TargetFishInfo.m_bJump) {
					vPos = vFishObjPos;
				} else {
					vPos = vFishLineObjPos;
				}
			} else {
				vPos = vFishObjPos;
			}
			break;
		default:
			vPos = Vector3.zero;
			return false;
		}

		return true;
	}

	/// <summary>
	/// Projects the tracked point with the main camera, clamps x to the screen margins and chooses
	/// the arrow direction. It then maps the clamped point back through the ortho camera and places
	/// this frame at a fixed offset of (-6, +13.5) with z = 83.
	/// </summary>
	private void UpdateArrowDirState () {
		Vector3 vWorldPos;
		if (!GetFishObjPosition (out vWorldPos)) {
			return;
		}

		ARROW_DIR_STATE eDirState = m_eArrowDirState;

		// Only x is clamped, so the pointer faces down whenever the point is horizontally on
		// screen, even if it is off the top or bottom.
		Vector3 vScrPos = Camera.main.WorldToScreenPoint (vWorldPos);
		if (vScrPos.x < m_vScrPosMin.x) {
			vScrPos.x = m_vScrPosMin.x;
			eDirState = ARROW_DIR_STATE.LeftDir;
		} else if (vScrPos.x > m_vScrPosMax.x) {
			vScrPos.x = m_vScrPosMax.x;
			eDirState = ARROW_DIR_STATE.RightDir;
		} else {
			eDirState = ARROW_DIR_STATE.DownDir;
		}

		Vector3 vPos = m_OrthoCamera.ScreenToWorldPoint (vScrPos);
		vPos.x += -6f;
		vPos.y += 13.5f;
		vPos.z = 83f;
		transform.position = vPos;

		// Named and god modes still move the frame but never change the pointer sprite.
		if (InGameInfo.IsNamedMode || InGameInfo.IsGodMode) {
			return;
		}

		if (m_eArrowDirState == eDirState) {
			return;
		}
		// Each direction is one paused frame (0, 1 or 2) of animation 0.
		switch (eDirState) {
		case ARROW_DIR_STATE.DownDir:
			m_spritePoint.PlayAnim (0, 0);
			m_spritePoint.PauseAnim ();
			break;
		case ARROW_DIR_STATE.LeftDir:
			m_spritePoint.PlayAnim (0, 1);
			m_spritePoint.PauseAnim ();
			break;
		case ARROW_DIR_STATE.RightDir:
			m_spritePoint.PlayAnim (0, 2);
			m_spritePoint.PauseAnim ();
			break;
		}
		m_eArrowDirState = eDirState;
		
	}

	/// <summary>
	/// In named or god mode the bar shows only the current segment. For example 40000 HP gives
	/// ceil(1.14) = 2 segments and a bar of (40000 - 35000) / 35000 ≈ 0.14. When the count drops,
	/// the text is updated and, in the fishing scene, the casting UI plays its count effect.
	/// </summary>
	private void UpdateFishHP () {
		if(InGameInfo.IsNamedMode || InGameInfo.IsGodMode){
			if(TargetFishInfo.m_fCurrHP <= 0){
				m_barHP.Value = 0.0f;
				m_textHPTimes.Text = string.Empty;
			}
			else{
				double fCount = TargetFishInfo.m_fCurrHP/NAMED_HP_ONE_POTION; 
				int iMinTime = (int)System.Math.Ceiling( fCount );
				if(iMinTime!=m_iHPTimes){
					m_iHPTimes = iMinTime;
					m_textHPTimes.Text = string.Format ("x{0}", m_iHPTimes);
					if (UnityScene.IsInGame) {
						m_InGameProc.m_InGameCastingUI.ShowHPCountEffect(m_iHPTimes);
					}
				}
				double fBarRemain = (TargetFishInfo.m_fCurrHP - NAMED_HP_ONE_POTION*(m_iHPTimes-1))/NAMED_HP_ONE_POTION;
				m_barHP.Value = (float)(fBarRemain);
			}
		}
		else{
			// In other modes the bar is simply current HP divided by maximum HP.
			m_barHP.Value = TargetFishInfo.m_fCurrHP/TargetFishInfo.m_fHP;
		}
	}

	/// <summary>
	/// External trigger for the distance-text effect. ScaleUp moves on to ScaleDown and then to
	/// Vibrate by itself, Vibrate holds until something sets End, and End returns to Idle.
	/// </summary>
	public void SetLineDistEffect (LINE_DIST_EFFECT eEffect) {
		m_eLineDistEffect = eEffect;
	}
	 
	/// <summary>
	/// Shows the current distance each frame and raises the recorded maximum distance when it is
	/// passed. While the in-game guide option is below 8 it keeps the guide label placed and starts
	/// the guide animation; it then runs the low-line warning and the current effect handler.
	/// </summary>
	private void UpdateLineDist () {
		m_textLineDist.Text = Localization.GetLengthOfLineDistance (TargetFishInfo.m_fVirtualDist);
		
		if (TargetFishInfo.m_fVirtualDist > TargetFishInfo.m_fMaxDistance) {
			TargetFishInfo.m_fMaxDistance = TargetFishInfo.m_fVirtualDist;
		}

		if (OptionInfo.i_IngameGuide < 8) {
			m_fSumMoveDist += Mathf.Abs (m_fOldMoveDist - TargetFishInfo.m_fVirtualDist);
			Vector3 vPos = m_textLineDistGuide.transform.localPosition;
			Vector3 vScale = m_tmLineText.localScale;
			// The guide sits above the distance text at the text's height times its scale, using
			// at least 1.2: scale 1 places it at BaseHeight × 1.2 above rest, and scale 3.5 at
			// BaseHeight × 3.5.
			vPos.y = vScale.y <= 1.2f ? (m_vOrgTextPos.y + (m_textLineDist.BaseHeight * 1.2f))
				: (m_vOrgTextPos.y + (m_textLineDist.BaseHeight * m_tmLineText.localScale.x));
			m_textLineDistGuide.transform.localPosition = vPos;
			// A coroutine is started by name on every frame, but each one after the first finds
			// m_bBarActive set and ends at once.
			StartCoroutine ("PlayBarAnimation");
		} else {
			m_textLineDist_bar.Hide (true);
			m_textLineMax_bar.Hide (true);
			m_textLineMaxGuide.Text = m_textLineDistGuide.Text = string.Empty;
		}

		UpdateLineDistWarning ();
		m_delLineDistEffectFunc [(int)m_eLineDistEffect] ();
	}


	/// <summary>
	/// Waits until the global fishing state leaves Braking, shows the guides for 2 s, then pulses
	/// their shared alpha at 2 per second. Starting from a fade-in, each rise past 1 counts once,
	/// and after three rises they fade out to 0. m_bBarActive stays set afterwards until
	/// ResetLineText.
	/// </summary>
	private IEnumerator PlayBarAnimation () {
		if (m_bBarActive == false) {
			m_bBarActive = true;
			bool bFadeIn = true;
			int iFadeCnt = 0;

			while (FishingManager.eFishingState == FISHING_STATE.Braking) {
				yield return null;
			}

			m_textLineDist_bar.Hide (false);
			m_textLineMax_bar.Hide (false);
			m_textLineMaxGuide.Hide (false);
			m_textLineDistGuide.Hide (false);
			
			yield return new WaitForSeconds (2f);

			while (iFadeCnt < 3) {
				if (bFadeIn == false) {
					Color InGuideColor = m_textLineDist_bar.Color;
					InGuideColor.a -= (Time.deltaTime * 2f);
					m_textLineDist_bar.Color = m_textLineMax_bar.Color = m_textLineDistGuide.Color = m_textLineMaxGuide.Color = InGuideColor;
					if (InGuideColor.a < 0f) {
						bFadeIn = true;
					}
				} else {
					if (bFadeIn == true) {
						Color InGuideColor = m_textLineDist_bar.Color;
						InGuideColor.a += (Time.deltaTime * 2f);
						m_textLineDist_bar.Color = m_textLineMax_bar.Color = m_textLineDistGuide.Color = m_textLineMaxGuide.Color = InGuideColor;
						if (InGuideColor.a > 1f) {
							bFadeIn = false;
							iFadeCnt++;
						}
					}
				}
				yield return null;
			}

			// The final fade-out, reading the alpha from the distance bar and applying it to all
			// four guide elements.
			while (m_textLineDist_bar.Color.a > 0f) {
				Color InGuideColor = m_textLineDist_bar.Color;
				InGuideColor.a -= (Time.deltaTime * 2f);
				m_textLineDist_bar.Color = m_textLineMax_bar.Color = m_textLineDistGuide.Color = m_textLineMaxGuide.Color = InGuideColor;
				yield return null;
			}
		}
		yield return null;
	}

	private void UpdateLineDistIdle () {

	}
	
	/// <summary>
	/// Grows the distance text by 53 units per second, roughly 0.11 s from scale 1 to the 7 cap,
	/// then switches to ScaleDown. It does nothing while the fish is jumping. The BigNumber sound
	/// plays once per cycle because m_bPlaySound is set only by UpdateLineDistEnd.
	/// </summary>
	private void UpdateLineDistScaleUp () {
		if (TargetFishInfo.m_bJump) {
			return;
		}

		if (m_bPlaySound) {
			m_bPlaySound = false;
			if (UnityScene.IsInGame) {
				m_InGameProc.PlayEffectSound (INGAME_EFFECT_SOUND.BigNumber);
			} else if (UnityScene.IsInGameSkill) {
				m_InGameSkillProc.PlayEffectSound (INGAME_EFFECT_SOUND.BigNumber);
			}
		}

		Vector3 vScale = m_tmLineText.localScale;
		vScale += Vector3.one * Time.deltaTime * 53.0f;
		if (vScale.x > 7.0f) {
			vScale = new Vector3(7.0f, 7.0f, 1.0f);
			m_eLineDistEffect = LINE_DIST_EFFECT.ScaleDown;
		}
		m_tmLineText.localScale = vScale;


		Vector3 vPos = m_tmLineText.localPosition;
		// Eases the text back toward its rest position with a feedback factor of 13, so any
		// leftover vibration offset settles.
		m_tmLineText.localPosition = MathUtil.SimpleFeedback (vPos, m_vOrgTextPos, 13f, Time.deltaTime);
	}

	/// <summary>
	/// Shrinks the text at 45 units per second from 7 to 3.5, about 0.08 s, then zeroes the phases
	/// and starts Vibrate.
	/// </summary>
	private void UpdateLineDistScaleDown () {
		Vector3 vScale = m_tmLineText.localScale;
		vScale -= Vector3.one * Time.deltaTime * 45.0f;
		if (vScale.x < 3.5f) {
			m_fVibAngleX = m_fVibAngleY = 0f;
			vScale = new Vector3 (3.5f, 3.5f, 1f);

			m_eLineDistEffect = LINE_DIST_EFFECT.Vibrate;
		}
		m_tmLineText.localScale = vScale;
	}

	/// <summary>
	/// Sets the position to a shake centred on (0, 0) using sin × 2.1 on x and cos × 0.5 on y; only
	/// z is taken from the rest position. The scale stays at 3.5 until another effect is set.
	/// </summary>
	private void UpdateLineDistVibrate () {
		Vector3 vPos = m_vOrgTextPos;
		m_fVibAngleX += Time.deltaTime * 43f;
		m_fVibAngleY += Time.deltaTime * 17f;
		vPos.x = Mathf.Sin (m_fVibAngleX) * 2.1f;
		vPos.y = Mathf.Cos (m_fVibAngleY) * 0.5f;
		m_tmLineText.localPosition = vPos;
	}

	/// <summary>
	/// Shrinks the text at 10 units per second, for example 0.25 s from 3.5 to 1. On reaching 1 it
	/// snaps the position back, re-arms and stops the BigNumber sound, and returns to Idle.
	/// </summary>
	private void UpdateLineDistEnd () {
		Vector3 vScale = m_tmLineText.localScale;
		vScale -= Vector3.one * (Time.deltaTime * 10.0f);
		if (vScale.x < 1.0f) {
			m_fVibAngleX = m_fVibAngleY = 0f;
			vScale = Vector3.one;
			m_tmLineText.localPosition = m_vOrgTextPos;

			m_bPlaySound = true;
			if (UnityScene.IsInGame) {
				m_InGameProc.StopEffectSound (INGAME_EFFECT_SOUND.BigNumber);
			} else if (UnityScene.IsInGameSkill) {
				m_InGameSkillProc.StopEffectSound (INGAME_EFFECT_SOUND.BigNumber);
			}

			m_eLineDistEffect = LINE_DIST_EFFECT.Idle;
		}
		m_tmLineText.localScale = vScale;

		Vector3 vPos = m_tmLineText.localPosition;
		m_tmLineText.localPosition = MathUtil.SimpleFeedback (vPos, m_vOrgTextPos, 13f, Time.deltaTime);
	}

	/// <summary>
	/// Warns when 20% or less of the line remains. For example, with 100 m of line a distance of 85
	/// turns the text yellow and 95 turns it red. The wait before each blink is remaining length ×
	/// 0.01 s, so 15 m left blinks about every 0.15 s and blinks come faster as the line runs out.
	/// </summary>
	private void UpdateLineDistWarning () {
		if (EquipInfo.currentLine == null) {
			return;
		}

		float fremainlen = EquipInfo.m_fTotalLineLength - TargetFishInfo.m_fVirtualDist;
		float fremainrate = 1.0f;
		// With no positive total length the rate stays at 1, which counts as safe.
		if (EquipInfo.m_fTotalLineLength > 0) {
			fremainrate = (float)(fremainlen / (float)EquipInfo.m_fTotalLineLength);
		}
		    if (fremainrate > 0.2f) {
			    ResetLineDistWarning ();
		    } else {
				if (!m_bFlickering) {
					m_fFlickerFreq += Time.deltaTime;
					if (m_fFlickerFreq > fremainlen*0.01f) {
						m_bFlickering = true;
					}
				} else {
					LineTextFlickering ();
				}

				// Re-arms ResetLineDistWarning for the next time the line goes back into the safe
				// range.
				m_bResetLineWarning = false;

				// A rate of exactly 0.2 counts as a warning but gets neither colour.
				if (fremainrate < 0.2f && fremainrate > 0.1f) {
					m_textLineDist.GetComponent<Renderer>().material.SetColor("_Color", Color.yellow);
				}
				if (fremainrate <= 0.1f) {
					m_textLineDist.GetComponent<Renderer>().material.SetColor("_Color", Color.red);
				}
		    }
		

	}

	/// <summary>
	/// Claims slot nIndex for a normal popup at (3.8, 8.5, 2) with unit scale. In tutorial mode the
	/// text is only hidden and the slot stays free.
	/// </summary>
	private void ResetDamage (int nIndex) {
		if (InGameInfo.IsTutorialMode) {
			m_textDamage [nIndex].Hide (true);
			return;
		}
		m_Damage [nIndex].m_bAlive = true;
		m_Damage [nIndex].m_bMiss = false;
		m_Damage [nIndex].m_fAlpha = 1f;
		m_Damage [nIndex].m_fTime = 0.0f;
		
		m_Damage [nIndex].m_vPosition = new Vector3 (3.8f, 8.5f, 2f);
		m_Damage [nIndex].m_tmDamage.localPosition = m_Damage [nIndex].m_vPosition;
		m_Damage [nIndex].m_tmDamage.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		m_textDamage [nIndex].anchor = SpriteText.Anchor_Pos.Middle_Left;
		m_textDamage [nIndex].alignment = SpriteText.Alignment_Type.Right;
		m_textDamage [nIndex].Hide (false);
	}

	/// <summary>
	/// Same as ResetDamage for the critical pool, but anchored middle-right and also showing the
	/// "critical" label.
	/// </summary>
	private void ResetCriticalDamage (int nIndex) {
		if (InGameInfo.IsTutorialMode) {
			m_textDamageCritical [nIndex].Hide (true);
			m_textCritical [nIndex].Hide (true);
			return;
		}

		m_CriticalDamage [nIndex].m_bAlive = true;
		m_CriticalDamage [nIndex].m_bMiss = false;
		m_CriticalDamage [nIndex].m_fAlpha = 1f;
		m_CriticalDamage [nIndex].m_fTime = 0.0f;

		m_CriticalDamage [nIndex].m_vPosition = new Vector3 (3.8f, 8.5f, 2f);
		m_CriticalDamage [nIndex].m_tmDamage.localPosition = m_CriticalDamage [nIndex].m_vPosition;
		m_CriticalDamage [nIndex].m_tmDamage.localScale = new Vector3 (1f, 1f, 1f);
		m_textDamageCritical [nIndex].anchor = SpriteText.Anchor_Pos.Middle_Right;
		m_textDamageCritical [nIndex].alignment = SpriteText.Alignment_Type.Right;
		m_textDamageCritical [nIndex].Hide (false);
		m_textCritical [nIndex].Hide (false);
	}

	/// <summary>
	/// Scales every slot in both pools to zero without freeing it. Critical slots regain scale in
	/// their next display pass; normal slots stay at zero until ResetDamage reuses them.
	/// </summary>
	public void HideCriticalDamageUI () {
		for (int i=0; i< m_iDamageNum; i++) {
			m_Damage [i].m_tmDamage.localScale = new Vector3 (0f, 0f, 0f);
			m_CriticalDamage [i].m_tmDamage.localScale = new Vector3 (0f, 0f, 0f);
		}
	}

	/// <summary>
	/// During the groggy cycle all popups and the miss UI are hidden and no damage is consumed. In
	/// tutorial mode damage is consumed but nothing is displayed.
	/// </summary>
	private void UpdateDamage () {
		if (TargetFishInfo.m_eCycleState == FIGHTING_CYCLE_STATE.GroggyCycle) {
			HideCriticalDamageUI ();
			if (UnityScene.IsInGame) {
				m_InGameProc.m_uiInGamePanel.m_InGameMsgV2.HideMissUI();
			}
			return;
		}

		GenerateDamage ();

		if (InGameInfo.IsTutorialMode) {
			return;
		}
		DisplayDamage ();
		DisplayCriticalDamage ();
	}

	/// <summary>
	/// Each call starts another coroutine; the text shakes until FightingAbilityProcData.bAttackHit
	/// becomes true and is then made fully transparent.
	/// </summary>
	public void ShowMissText () {
		StartCoroutine (ShowMissTextStart ());
	}

	private IEnumerator ShowMissTextStart () {
		float fSumTime = 0f;
		m_textMissAttack.Text = "miss";
		m_textMissAttack.transform.localPosition = new Vector3(0f, 10f, 2f);
		while (!FightingAbilityProcData.bAttackHit) {
			fSumTime += (Time.deltaTime * 3.0f);
			// fSumTime grows at 3 per second, so the sine runs at 27 rad/s. The x offset grows by
			// up to 1 unit per frame, so how far the text drifts depends on the frame rate.
			float factor = Mathf.Sin (fSumTime * 9);
			float curPosX = m_textMissAttack.transform.localPosition.x + factor *  1f;
			m_textMissAttack.transform.localPosition = new Vector3(curPosX, m_textMissAttack.transform.localPosition.y, m_textMissAttack.transform.localPosition.z);
			m_textMissAttack.Color = new Color (1f, 0f, 0f, 0.8f);
			m_textMissAttack.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			yield return null;
		}
		m_textMissAttack.Color = new Color (1f, 0f, 0f, 0f);
		yield return null;
	}

	/// <summary>
	/// Turns the damage accumulated in FightingProcData into a normal popup at most once per
	/// m_fNextDmgTime seconds, and only when the last attack hit. The cast truncates the value, so
	/// damage below 1 (for example 0.9) is ignored and left to keep accumulating.
	/// </summary>
	private void GenerateDamage () {
		m_fDamageTime += Time.deltaTime;
		if (m_fDamageTime < m_fNextDmgTime) {
			return;
		}

		int nDamage = (int)FightingProcData.fDamage;

		if (!FightingAbilityProcData.bAttackHit) {
			return;
		}

		if (nDamage <= 0) {
			return;
		}

		if (FightingProcData.fDamage > TargetFishInfo.m_fMaxDamagePerSec) {
			TargetFishInfo.m_fMaxDamagePerSec = FightingProcData.fDamage;
		}

		for (int i=0; i<m_iDamageNum; i++) {
			if (m_Damage [i].m_bAlive == false) {
				m_fDamageTime = 0f;

				ResetDamage (i);
				if (FeverTimeInfo.instance.isActive ()) {
					// Fever time tints the number orange instead of red. The 0.36 alpha is
					// replaced in the same frame by DisplayDamage, which sets the alpha from the
					// slot's m_fAlpha.
					m_textDamage [i].Color = new Color (1f, 0.5f, 0f, 0.36f);
				} else {
					m_textDamage [i].Color = new Color (1f, 0f, 0f, 0.36f);
				}
				m_textDamage [i].Text = "-" + nDamage.ToString ();
				// Clearing the shared value consumes it so the same damage is not shown again next
				// interval.
				FightingProcData.fDamage = 0f;
			}
		}
	}

	/// <summary>
	/// Public entry for critical hits; the work runs in a coroutine.
	/// </summary>
	public void DisplayCriticalDamage (float fDamage) {
		StartCoroutine (DisplayCriticalDamageStart (fDamage));
	}

	/// <summary>
	/// Plays the rod's critical particle, then uses the first free critical slot, placing it at
	/// (13.8, 21.5, 2). If all three slots are busy, the particle still plays but no number is
	/// shown.
	/// </summary>
	public IEnumerator DisplayCriticalDamageStart (float f_damage) {
		int nDamage = (int)f_damage;
		if (f_damage <= 0 || nDamage <= 0) {
			yield break;
		}

		m_InGameProc.m_RodObject.PlayCriticalParticle ();

		for (int i=0; i<m_iDamageNum; i++) {
			if (m_CriticalDamage [i].m_bAlive == false) {
				ResetCriticalDamage (i);
				Material m_mtrlText = m_textDamageCritical [i].gameObject.GetComponent<Renderer>().material;
				m_mtrlText.SetColor ("_Color", new Color(1f, 0f, 0f));
				m_mtrlText.SetColor ("_OutlineColor", new Color(0f, 0f, 0f));
				m_textDamageCritical [i].Text = "-" + nDamage.ToString ();
				Material m_mtrlCriticalText = m_textCritical [i].gameObject.GetComponent<Renderer>().material;
				m_mtrlCriticalText.SetColor ("_Color", new Color(1f, 0.92f, 0.016f));
				m_mtrlCriticalText.SetColor ("_OutlineColor", new Color(0f, 0f, 0f));
				m_CriticalDamage [i].m_vPosition.x += 10f;
				m_CriticalDamage [i].m_vPosition.y += 13f;
				m_CriticalDamage [i].m_tmDamage.localPosition = m_CriticalDamage [i].m_vPosition;
				yield break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Rises 10 units per second and fades alpha at 2.5 per second, reaching 0 after 0.4 s.
	/// Together with the increment above, slot time advances by 2 × deltaTime per frame, so the
	/// 1-unit lifetime ends after about 0.5 s of real time.
	/// </summary>
	private void DisplayDamage () {
		for (int n=0; n<m_iDamageNum; n++) {
			if (m_Damage [n].m_bAlive) {
				m_Damage [n].m_fTime += Time.deltaTime;
				if (m_Damage [n].m_fTime > m_Damage [n].m_fLifeTime) {
					m_Damage [n].m_bAlive = false;
					m_textDamage [n].Hide (true);
					continue;
				} else {
					m_Damage [n].m_fTime += Time.deltaTime;
					m_Damage [n].m_fAlpha -= Time.deltaTime * 2.5f;
					if (m_Damage [n].m_fAlpha < 0f) {
						m_Damage [n].m_fAlpha = 0f;
					}
					
					m_Damage [n].m_vPosition.y += Time.deltaTime * 10f;
					m_Damage [n].m_tmDamage.localPosition = m_Damage [n].m_vPosition;
					
					Color c = m_textDamage [n].Color;
					c.a = m_Damage [n].m_fAlpha;
					m_textDamage [n].SetColor (c);
				}
			}
		}
	}

	/// <summary>
	/// Animates each live critical slot in three phases of slot time, which advances at 1.5 ×
	/// deltaTime plus a per-phase extra. Below 0.375 (a quarter of the 1.5 life) it pops in with
	/// eased scale and alpha. From there to 1.0 it holds full alpha with an elastic scale. After
	/// 1.0 it shrinks elastically and fades out exponentially until the slot expires at 1.5.
	/// </summary>
	private void DisplayCriticalDamage () {
		for (int n=0; n<m_iDamageNum; n++) {
			if (m_CriticalDamage [n].m_bAlive) {
				m_CriticalDamage [n].m_fTime += (Time.deltaTime * 1.5f);
				if (m_CriticalDamage [n].m_fTime > m_CriticalDamage [n].m_fLifeTime) {
					m_CriticalDamage [n].m_bAlive = false;
					m_textDamageCritical [n].Hide (true);
					m_textCritical [n].Hide (true);
					continue;
				} else {
					float ftempscale = 1.0f;
					float ftempalpha = 0f; 
					float ftemptime = 0.25f;
					if (m_CriticalDamage [n].m_fTime < m_CriticalDamage [n].m_fLifeTime * ftemptime) {
						m_CriticalDamage [n].m_fTime += (Time.deltaTime * 2f);
						ftempscale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicIn, 
							                                 m_CriticalDamage [n].m_fTime,
						                                     m_CriticalDamage [n].m_fLifeTime * ftemptime,
															 8f, 1f);
						ftempalpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Linear, 
							                                 m_CriticalDamage [n].m_fTime,
						                                     m_CriticalDamage [n].m_fLifeTime * ftemptime,
															 0f, 1f);
					} else {
						if (m_CriticalDamage [n].m_fTime > ftemptime && m_CriticalDamage [n].m_fTime <= 1.0f) {
							m_CriticalDamage [n].m_fTime += Time.deltaTime;
							ftempscale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, 
								                                 (m_CriticalDamage [n].m_fTime - m_CriticalDamage [n].m_fLifeTime * ftemptime) / 1.0f,
							                                     1.0f,
																 3.5f, 1.25f);
							ftempalpha = 1.0f;
						} else {
							ftempscale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, 
								                                 m_CriticalDamage [n].m_fTime / 1.5f,
							                                     1.0f,
																 1.5f, 1.25f);
							ftempalpha = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialIn, 
								                                 m_CriticalDamage [n].m_fTime / 1.5f,
							                                     1.0f,
																 1f, 0f);
						}
					}
					m_CriticalDamage [n].m_tmDamage.localScale = new Vector3 (ftempscale, ftempscale, ftempscale);
					// The anchor switches from the middle-right used at reset to middle-centre
					// while the number scales.
					m_textDamageCritical [n].anchor = SpriteText.Anchor_Pos.Middle_Center;
					m_textDamageCritical [n].alignment = SpriteText.Alignment_Type.Right;
					Material m_mtrlText = m_textDamageCritical [n].gameObject.GetComponent<Renderer>().material;
					m_mtrlText.SetColor ("_Color", new Color(1f, 0f, 0f, ftempalpha));
					m_mtrlText.SetColor ("_OutlineColor", new Color(0f, 0f, 0f, ftempalpha));
					Material m_mtrlCriticalText = m_textCritical [n].gameObject.GetComponent<Renderer>().material;
					m_mtrlCriticalText.SetColor ("_Color", new Color(1f, 0.92f, 0.016f, ftempalpha));
					m_mtrlCriticalText.SetColor ("_OutlineColor", new Color(0f, 0f, 0f, ftempalpha));
				}
			}
		}
	}
}
