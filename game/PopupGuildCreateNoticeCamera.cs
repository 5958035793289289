/*
 * Shows a popup announcing that a guild was created or joined, with a dimmed backdrop, the guild
 * emblem, a close button that pops in, and fireworks. Show registers the popup with
 * PopupCameraManager, stores its arguments and starts ShowAfter, which brings in the panel, fills
 * it through Init, locks input for a second and then fires the particle systems one by one. Update
 * drives the two TimeAnimations, whose delegates fade the backdrop and the close button. OnClose
 * and OnEscape both go through Hide, which dismisses the panel a frame later, runs m_delHide and
 * destroys the object after one second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildCreateNoticeCamera : MonoBehaviour, IPopupCamera
{
	public Camera 				m_cameraPopup 					= null;
	public UIPanel 				m_panel 						= null;
	public SpriteRoot 			m_imgBlack 						= null;
	public SpriteRoot 			m_imgBG 						= null;
	public ParticleSystem[]		m_particle						= null;
	public Transform			m_tmRibbon						= null;
	public SpriteRoot			m_imgRibbonLeft					= null;
	public Transform			m_tmStar						= null;
	public SpriteRoot			m_imgStarLeft					= null;
	public SpriteText			m_textLevelNum					= null;
	public Transform			m_tmStarGlow					= null;
	public SpriteRoot			m_imgStarGlow1					= null;
	public UIButton				m_buttonClose					= null;
	public SpriteText			m_textTitle						= null;
	public SpriteText			m_textBodyTitle					= null;
	public SpriteText			m_textDesc						= null;

	public Vector3 Test_m_posRibbon									{ get { return m_posRibbon; } }
	private Vector3				m_posRibbon						= Vector3.zero;

	public delegate void DelegateHide();
	/// <summary>
	/// The empty default lets HideAfter call m_delHide without a null check when no callback is
	/// assigned.
	/// </summary>
	public DelegateHide			m_delHide 						= delegate() {};

	public EmblemComponent		m_emblem						= null;
	private TimeAnimation		m_aniBlack						= TimeAnimation.Empty;
	private TimeAnimation		m_aniClose						= TimeAnimation.Empty;
	private int					m_iLevel						= 0;
	private string				m_strGuildName					= string.Empty;
	private string				m_strIcon						= string.Empty;
	private int					m_iLeague						= 100;
	private POPUP_TYPE			m_ePopup_Type					= POPUP_TYPE.NONE;

	public enum POPUP_TYPE
	{
		NONE = 0,
		GUILD_CREATE,
		GUILD_JOIN,
	}

	////////////////////////////////////////////////////////////////////////////////////
	// interface

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);

		// 스케일 효과가 다른 버튼 보다 커야된다
		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	public Camera GetCamera()
	{
		return m_cameraPopup;
	}

	public void	OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape" );
		Hide();
	}

	////////////////////////////////////////////////////////////////////////////////////
	// member func

	public void Init()
	{
		m_textBodyTitle.LocalizedText = "#PopupLevelUpTitle";
		// For NONE, only the body title is set, and the title and description keep their prefab
		// text.
		if( m_ePopup_Type == POPUP_TYPE.GUILD_CREATE )
		{
			m_textTitle.LocalizedText = "#GUILD_CREATE";
			m_textDesc.LocalizedText = "#NOTICE_GUILD_CREATE_COMPLETE";
		}
		else if( m_ePopup_Type == POPUP_TYPE.GUILD_JOIN )
		{
			m_textTitle.LocalizedText = "#GUILD_JOIN";
			m_textDesc.LocalizedText = "#NOTICE_GUILD_JOIN_COMPLETE";
		}
		m_emblem.EmblemID = m_strIcon;
		m_emblem.Level = m_iLevel;
		m_emblem.League = m_iLeague;

		// Rebuilt on every Init, so ShowAfter must call Init before m_aniClose.Show for the
		// one-second button animation to run.
		m_aniClose = new TimeAnimation(1.0f, DelegateAniClose);
	}

	////////////////////////////////////////////////////////////////////////////////////

	public void Show(POPUP_TYPE eType, string strGuildName, string strIcon, int iLevel = 1, int iLeague = 100)
	{
		PopupCameraManager.Push(this, this.GetType().ToString());

		// These fields are stored before the coroutine starts, because Init reads them after the
		// first yield.
		m_strGuildName = strGuildName;
		m_strIcon = strIcon;
		m_iLevel = iLevel;
		m_iLeague = iLeague;
		m_ePopup_Type = eType;

		StartCoroutine( ShowAfter() );
	}

	IEnumerator ShowAfter()
	{
		m_aniClose.HideJust();
		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

		// When Show is called right after Instantiate, Start has not run yet. After this frame,
		// m_aniBlack is the 0.1 s animation built in Start rather than the initial Empty.
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		Init();
		m_aniClose.Show(true);

		UIManager.instance.LockInput();
		// Input stays locked for the same second the close button takes to animate in.
		yield return new WaitForSeconds(1f);
		UIManager.instance.UnlockInput();

		// Shuffling makes the fireworks fire in random order. With three systems and gaps of
		// 0.4–0.7 s, the last one plays about 0.8–1.4 s after the first.
		UnityUtil.Shuffle( m_particle );

		foreach( var p in m_particle )
		{
			p.loop = false;
			p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds( Random.Range(0.4f, 0.7f) );
		}
	}

	void Start()
	{
		m_buttonClose.scriptWithMethodToInvoke = this;
		m_buttonClose.LocalizedText = "#ButtonOK";

		// Stopped and set non-looping up front, so they only play once ShowAfter starts them.
		foreach( var p in m_particle )
		{
			p.loop = false;
			p.Stop();
		}

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniClose.Update();

		// At 45 degrees per second, the glow makes a full turn every 8 seconds.
		m_tmStarGlow.transform.Rotate( Vector3.forward, Time.deltaTime * 45.0f );
	}

	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

		foreach( var p in m_particle )
		{
			p.Stop();
			// Moving emitted particles to the Hide layer takes them out of view while the panel is
			// dismissed.
			p.gameObject.layer = UnityLayer.Hide;
		}

		Hide();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// A fully shown backdrop has v = 1, giving an alpha of 0.5.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns null on any failure, and destroys the new object if it lacks this component.
	/// </summary>
	public static PopupGuildCreateNoticeCamera Instantiate()
	{
		Object orig = Resources.Load("UI/PopupPanel/PopupGuildCreateNoticeCamera");
		if( UnityUtil.IsNull("Resources.Load(PopupGuildCreateNoticeCamera) fail", orig) )
			return null;

		GameObject go = Instantiate(orig) as GameObject;
		if( UnityUtil.IsNull("Instantiate(PopupGuildCreateNoticeCamera) fail", go) )
			return null;

		PopupGuildCreateNoticeCamera popup = go.GetComponent<PopupGuildCreateNoticeCamera>();
		if( UnityUtil.IsNull("GetComponent<PopupGuildCreateNoticeCamera>() fail", popup) )
		{
			Destroy(go);
			return null;
		}
		return popup;
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

		StartCoroutine( HideAfter() );
	}

	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		// m_delHide runs before the object is destroyed. The one-second delay leaves time for the
		// panel dismiss and the backdrop fade.
		m_delHide();

		Destroy(gameObject, 1f);
	}

	void DelegateAniClose(float v, TimeAnimation.Ani ani)
	{
		m_buttonClose.Color = new Color(1f, 1f, 1f, v);
		// The BackOut easing makes the scale overshoot before settling, so the button pops in.
		float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, v, 1f, 0f, 1f);
		m_buttonClose.transform.localScale = new Vector3(s, s, 1f);
		if( ani == TimeAnimation.Ani.BeginShow )
		{
			m_buttonClose.gameObject.SetActive(true);
			// The button is visible but not clickable until EndShow moves it to Show_Input.
			m_buttonClose.gameObject.layer = UnityLayer.Show_NoInput;
		}
		else
		if( ani == TimeAnimation.Ani.EndShow )
		{
			m_buttonClose.gameObject.layer = UnityLayer.Show_Input;
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_buttonClose.gameObject.SetActive(false);
		}
	}
}
