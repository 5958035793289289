/*
 * Announces in a popup that the guild shop has opened at a certain guild level. Show pushes the
 * popup onto PopupCameraManager, fills its texts from GuildInfo.Data and starts ShowAfter.
 * ShowAfter fades in a dimming backdrop and the panel, animates the close button in and holds
 * input locked for one second. It then fires the particle systems one by one in shuffled order.
 * Closing, by button or escape, runs HideAfter, which pops the camera, fades out, calls m_delHide
 * and destroys the GameObject. Update drives both TimeAnimations every frame and spins the star
 * glow.
 */
using UnityEngine;
using System.Collections;

/*
    길드 상점 레벨 업 카메라 팝업 
*/
public class PopupGuildShopLevelUpCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Callback with no arguments that HideAfter invokes just before the popup destroys itself.
	/// </summary>
	public delegate void DelegateHide();

	//==============================
	// multi call, can't multi call

	//==============================

	// this popup components
	public Camera			m_cameraPopup = null;

	public UIPanel 			m_panel = null;
	
	public SpriteRoot		m_imgBlack = null;
	public SpriteRoot		m_imgBG = null;	// UP

	/// <summary>
	/// Start stops these with looping off, ShowAfter plays them one at a time, and OnClose stops
	/// them and moves them to the Hide layer.
	/// </summary>
	public ParticleSystem[] m_particle = null;

	public Transform m_tmRibbon = null;		// ribbon의 상위, 밀려오는 역활 dir=left
	public SpriteRoot m_imgRibbonLeft = null;

	// star의 상위, 밀려오는 역활 dir=left
	public Transform m_tmStar = null;
	public SpriteRoot m_imgStarLeft = null;
	public SpriteText m_textLevelNum = null;

	// 별 이펙트의 상위
	public Transform m_tmStarGlow = null;
	public SpriteRoot m_imgStarGlow1 = null;
	
	public UIButton 		m_buttonClose = null;

	// title
	public SpriteText		m_textTitle = null;
	public SpriteText		m_textBodyTitle = null;
	public SpriteText		m_textDesc = null;
	
	public EmblemComponent	m_emblem = null;

	// delegate
	public DelegateHide m_delHide = ()=>{};

	/// <summary>
	/// Starts as TimeAnimation.Empty so Update can call it safely before Show builds the real one.
	/// </summary>
	private TimeAnimation m_aniClose = TimeAnimation.Empty;
	/// <summary>
	/// Starts as TimeAnimation.Empty so Update can call it safely before Start builds the real one.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// v sets the backdrop alpha at half strength, so v = 1 gives alpha 0.5. BeginShow stretches
	/// the image to 1.1 times full size and activates it, and EndHide deactivates it.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);
		
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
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

		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
		}

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// cache
		m_posRibbon = m_tmRibbon.localPosition;
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniClose.Update();

		// Turns 45 degrees per second around the z axis, so one full turn takes 8 seconds.
		m_tmStarGlow.transform.Rotate(Vector3.forward, Time.deltaTime * 45f);
	}
	
	/// <summary>
	/// Stops the particles and moves them to the Hide layer so bursts still running vanish before
	/// the fade-out starts.
	/// </summary>
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);
		
		foreach(ParticleSystem p in m_particle)
		{
			p.Stop();
			p.gameObject.layer = UnityLayer.Hide;
		}

		Hide();
	}

	/// <summary>
	/// v drives the button's alpha and a Punch-eased scale. The button stays on the Hide layer
	/// while it animates in and only accepts input from EndShow on.
	/// </summary>
	void DelegateAniClose(float v, TimeAnimation.Ani ani)
	{
		m_buttonClose.Color = new Color(1f, 1f, 1f, v);

		float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Punch, v, 1f, 0f, 1f);
		m_buttonClose.transform.localScale = new Vector3(s, s, 1f);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			m_buttonClose.gameObject.SetActive(true);
			m_buttonClose.gameObject.layer = UnityLayer.Hide;
		}
		else if(ani == TimeAnimation.Ani.EndShow)
		{
			m_buttonClose.gameObject.layer = UnityLayer.Show_Input;
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_buttonClose.gameObject.SetActive(false);
		}
	}

	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	/// <summary>
	/// Calls Hide directly, so escape plays no cancel sound and leaves the particles running.
	/// </summary>
	public void OnEscape() 
	{	
		if(D.L)	D.debug.Log("OnEscape");

		Hide();
	}

	// 첫번째 로직
	Vector3 m_posRibbon = Vector3.zero;

	public Vector3 Test_m_posRibbon
	{
		get { return m_posRibbon; }
	}

	/// <summary>
	/// Sets the emblem with its level shown. Show later overwrites EmblemID and turns IsShowLevel
	/// off, so a later Show does not keep this level display.
	/// </summary>
	public void Init()
	{
		m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
		m_emblem.Level = GuildInfo.Data.m_iLevel;
		m_emblem.League = GuildInfo.Data.m_iLeague;
		m_emblem.IsShowLevel = true;
	}

	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		// Shows the level at which the shop unlocks, not the guild's current level.
		m_textLevelNum.Text = GuildInfo.Data.m_iUnlockLevel.ToString();

		// title
		m_textTitle.LocalizedText = "#GuildShopUnlockTitle";	// 길드 상점 개방

		m_textBodyTitle.LocalizedText = "#LevelUpTitle";

		m_textDesc.LocalizedText = Localization.Get("#ShopUnlockAfter", GuildInfo.Data.m_iUnlockLevel);	// 길드 레벨 XX 달성
		
		m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
		m_emblem.IsShowLevel = false;

		// A new one-second close-button animation is built on every Show.
		m_aniClose = new TimeAnimation(1f, DelegateAniClose);

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		// Hidden before the first yield, so the button does not appear during the first frame.
		m_aniClose.HideJust();
		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();	// NGUI Panel 알파 투명도 애니

		m_aniClose.Show(true);

		// Input stays locked for the one second the close button takes to animate in.
		UIManager.instance.LockInput();

		// 주변 파티클 연출을 나중에 시작
		yield return new WaitForSeconds(1f);

		UIManager.instance.UnlockInput();
		
		UnityUtil.Shuffle(m_particle);

		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Play();
		
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			// Waits 0.4 to 0.7 seconds between bursts, so five systems would span roughly 2 to 3.5
			// seconds.
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}
	}

	IEnumerator HideAfter()
	{
		yield return null;

		PopupCameraManager.Pop(this);

		m_panel.Dismiss();	// NGUI Panel 알파 투명도 애니

		m_aniBlack.Show(false);

		// The field defaults to an empty lambda, so this call works when no caller has assigned a
		// handler.
		m_delHide();

		// Destroy self
		GameObject.Destroy(gameObject);
	}

	/// <summary>
	/// Loads and spawns a new copy on every call. Returns null on each failure step and destroys
	/// the spawned object when the component is missing.
	/// </summary>
	public static PopupGuildShopLevelUpCamera Instantiate()
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupGuildShopLevelUpCamera");

		if(UnityUtil.IsNull("Resources.Load(PopupGuildShopLevelUpCamera) fail", prefab))
			return null;

		GameObject goPopup = Object.Instantiate(prefab) as GameObject;

		if(UnityUtil.IsNull("Instantiate(PopupGuildShopLevelUpCamera) fail", goPopup))
			return null;

		PopupGuildShopLevelUpCamera popup = goPopup.GetComponent<PopupGuildShopLevelUpCamera>();

		if(UnityUtil.IsNull("GetComponent<PopupGuildShopLevelUpCamera>() fail", popup))
		{
			Object.Destroy(goPopup);
			return null;
		}

		// return
		return popup;
	}

} // class PopupGuildShopLevelUpCamera : MonoBehaviour
