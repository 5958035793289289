/*
 * Shows a full-screen "fish book complete" celebration popup. A caller creates it with
 * Instantiate, sets m_delegateClose and calls Show. Show first asks PopupPriorityManager for a
 * turn; ShowNow is where the popup is activated, pushed onto PopupCameraManager and labelled.
 * Update drives the fade and pop-in animations on every frame, and ShowAfter starts them along
 * with the fireworks. Closing, whether from the button, the escape key or the fish book popup
 * being hidden, goes through OnClose. OnClose stops the particles, runs m_delegateClose and then
 * hides the panel.
 */
using System.Collections;
using UnityEngine;


public class PopupFishBookCompleteCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateClose();
	public DelegateClose	m_delegateClose;

	public Camera 		m_cameraPopup;
	public UIPanel		m_panel;

	public SpriteRoot	m_imgBlack;
	public SpriteRoot	m_imgBG;
	public ParticleSystem[]	m_particle;
	public Transform	m_tmRibbon;
	public SpriteRoot	m_imgRibbonLeft;
	public Transform	m_tmStarGlow;
	public SpriteRoot	m_imgStarGlow1;

	public UIButton		m_btnGoFishBook;

	public SpriteText	m_textPopupTitle;
	public SpriteText	m_textTitle;
	public SpriteText	m_textDesc;

	private TimeAnimation	m_aniBlack;

	private Vector3			m_posRibbon;
	public Vector3	Test_m_posRibbon{ get { return m_posRibbon; } }
	private TimeAnimation	m_aniTitle = TimeAnimation.Empty;
	private TimeAnimation	m_aniClose = TimeAnimation.Empty;
	private TimeAnimation 	m_aniStar = TimeAnimation.Empty;
	private LoopAnimation	m_aniRibbon = LoopAnimation.Empty;

	#region TimeAnimtion
	/// <summary>
	/// Fades the dimming backdrop, setting alpha to half of v, so a v of 1 gives 0.5 opacity. The
	/// backdrop is resized to full size with factor 1.1 and enabled on BeginShow, and disabled on
	/// EndHide.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);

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
	#endregion

	private void Start()
	{
		UnityUtil.SetResize3x3(m_imgBG);
		UnityUtil.SetHalfImageToBar(m_imgRibbonLeft);
		UnityUtil.SetQuarterImageToCircle(m_imgStarGlow1);
		m_btnGoFishBook.SetCustomMeshResize3x3();

		m_btnGoFishBook.scriptWithMethodToInvoke = this;
		m_btnGoFishBook.Transitions = UnityUtil.DefaultButtonAnimation();
		m_btnGoFishBook.LocalizedText = "#GoFishBook";

		// The particles are made non-looping and stopped here so that none of them play until
		// ShowAfter starts them.
		foreach (ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
		}

		// The title, button and star animations each take 1, the ribbon loop takes 2 and the
		// backdrop fade takes 0.1.
		m_aniTitle = new TimeAnimation(1, DelegateAniTitle);
		m_aniClose = new TimeAnimation(1, DelegateAniClose);
		m_aniStar = new TimeAnimation(1, DelegateAniStar);
		m_aniRibbon = new LoopAnimation(2, DelegateAniRibbon);
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		// Puts the backdrop straight into its hidden state so that nothing is dimmed before the
		// first Show.
		m_aniBlack.HideJust();

		m_posRibbon = m_tmRibbon.localPosition;
	}

	private void Update()
	{
		m_aniBlack.Update();

		m_aniTitle.Update();
		m_aniClose.Update();
		m_aniStar.Update();
		m_aniRibbon.Update ();

		// Spins the star glow around its local z axis by an amount scaled with frame time, so the
		// spin speed does not depend on frame rate.
		m_tmStarGlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);
	}

	#region UIButton Control Function.
	/// <summary>
	/// Opens the fish book popup on top of this one, and closes this popup too once that popup
	/// reports that it has been hidden.
	/// </summary>
	void OnFishBook()
	{
		PopupFishBookCamera popup = PopupFishBookCamera.Instantiate();
		popup.m_delegateHide = (PopupFishBookCamera p)=>
		{
			OnClose();
		};
		popup.Show();
	}
	/// <summary>
	/// Shared close path for the button, the escape key and the fish book popup. m_delegateClose
	/// must be set before this runs, because it is invoked without a null check.
	/// </summary>
	void OnClose()
	{
		SoundManager.Instance.PlayXButtonSound();
		foreach (ParticleSystem p in m_particle)
		{
			p.Stop();
			// Moving each particle onto the Hide layer stops it from being drawn even while its
			// already emitted particles are still alive.
			p.gameObject.layer = UnityLayer.Hide;
		}

		m_delegateClose();

		Hide();
	}
	#endregion

	private void DelegateAniTitle(float v, TimeAnimation.Ani ani)
	{
		Color c = m_textTitle.Color;
		c.a = v;
		m_textTitle.Color = c;

		// The scale follows an elastic-out curve driven by v, so the title overshoots and settles
		// while it fades in.
		float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, v, 1f, 0f, 1f);
		m_textTitle.transform.localScale = new Vector3(scale, scale, 1.0f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_textTitle.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_textTitle.gameObject.SetActive(false);
		}
	}

	private void DelegateAniStar(float v, TimeAnimation.Ani ani)
	{
	}

	private void DelegateAniRibbon(float v)
	{
	}

	private void DelegateAniClose(float v, TimeAnimation.Ani ani)
	{
		m_btnGoFishBook.Color = new Color (1, 1, 1, v);
		float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, v, 1f, 0f, 1f);
		m_btnGoFishBook.transform.localScale = new Vector3(scale, scale, 1.0f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_btnGoFishBook.gameObject.SetActive(true);
			// The button is visible but ignores input while it is animating in, and it only
			// accepts taps once EndShow switches it to Show_Input.
			UnityUtil.SetLayerRecursively(m_btnGoFishBook, UnityLayer.Show_NoInput);
		}
		else if (ani == TimeAnimation.Ani.EndShow)
		{
			UnityUtil.SetLayerRecursively(m_btnGoFishBook, UnityLayer.Show_Input);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_btnGoFishBook.gameObject.SetActive(false);
		}
	}

	#region IPopupCamera
	public Camera GetCamera()
	{
		return m_cameraPopup;
	}
	public void OnEscape()
	{
		if (D.L) Debug.Log ("OnEscape");

		OnClose();
	}
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);
	}
	#endregion
	
	public void Show()
	{
		_ShowRequest();
	}
	public void Hide()
	{
		_Hide();
	}
	/// <summary>
	/// Does not display anything itself: it deactivates the object and queues it with
	/// PopupPriorityManager, and the visible setup happens in ShowNow.
	/// </summary>
	private void _ShowRequest()
	{
		if(m_delegateClose == null && D.L)
			Debug.LogError("link is null");

		gameObject.SetActive(false);

		PopupPriorityManager.ShowRequest(this);
	}
	public void ShowNow()
	{
		gameObject.SetActive(true);
		
		// Registers the popup camera under the class name; _Hide removes it again with Pop.
		PopupCameraManager.Push(this, GetType().ToString());
		
		m_textPopupTitle.LocalizedText = "#FishBookComplete";
		m_textTitle.LocalizedText = "#PopupLevelUpTitle";
		m_textDesc.LocalizedText = "#FishBookComplete_Msg";

		StartCoroutine(ShowAfter());
	}
	private void _Hide()
	{
		PopupCameraManager.Pop(this);

		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Resets the star, title and button animations to hidden and waits one frame before starting
	/// them, so that every show plays from the beginning.
	/// </summary>
	private IEnumerator ShowAfter()
	{
		m_aniStar.HideJust();
		m_aniTitle.HideJust();
		m_aniClose.HideJust();
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);
		
		m_aniStar.Show(true);
		m_aniTitle.Show(true);
		m_aniClose.Show(true);

		// Starts the particle systems one after another, 0.5 seconds apart, each with a firework
		// sound. With three systems, they fire at 0, 0.5 and 1.0 seconds.
		foreach (ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(0.5f);
		}
	}
	/// <summary>
	/// Waits one frame after Pop before dismissing the panel and fading the backdrop out. The
	/// object itself is not destroyed here.
	/// </summary>
	private IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);
	}

	/// <summary>
	/// Takes the popup from ObjectPool by prefab path. If the object lacks this component, it is
	/// destroyed and null is returned.
	/// </summary>
	public static PopupFishBookCompleteCamera Instantiate()
	{
		GameObject obj = ObjectPool.Instantiate("UI/PopupPanel/PopupFishBookCompleteCamera");
		
		PopupFishBookCompleteCamera popup = obj.GetComponent<PopupFishBookCompleteCamera>();
		if (null == popup)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupFishBookCompleteCamera) -> GetComponent<PopupFishBookCompleteCamera>() fail");
			Destroy(obj);
			return null;
		}
		return popup;
	}
}
