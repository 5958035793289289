/*
 * Shows an animated reward popup for a list of FishingItem entries. Show registers the popup with
 * PopupCameraManager, adds one scroll-list row per item and starts ShowAfter, which runs the
 * backdrop, big-fish, star-glow and panel-growth animations in turn, then fires the particle
 * systems. Four TimeAnimation fields hold the shared animation state. Update advances all four
 * every frame, and each delegate applies the current value v to sprites and transforms.
 * Instantiate loads the prefab and calls Init, which builds the backdrop and size-up animations
 * that ShowAfter later starts. Closing reports false through m_delCommand, pops the manager and
 * destroys the object after calling m_delHide.
 */
using UnityEngine;
using System.Collections;

public class PopupNamedDropCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateCommand(bool bYes);
	/// <summary>
	/// The empty default lets OnYes and OnClose call m_delCommand without a null check when nobody
	/// has subscribed. It receives true from OnYes and false from OnClose.
	/// </summary>
	public DelegateCommand m_delCommand = delegate(bool a) {};
	public delegate void DelegateHide();
	public DelegateHide m_delHide = delegate() {};

	public Camera m_camera;
	public UIPanel m_panel;
	public ParticleSystem[] m_particle;
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBgCover;
	public Transform m_tmBG;
	public Transform m_tmBottom;
	public GameObject m_objSlider;
	public GameObject m_objSliderBG;
	public GameObject m_objItem;
	public UIScrollList m_sclItem;
	public SpriteText m_textTitle;
	public SpriteText m_textDesc;
	public SpriteText m_textBtnName;
	public Transform m_tmStarGlow;
	public SpriteRoot m_imgStarGlow;
	public Transform m_tmBigFishWrapper;
	public GameObject m_objAceFishing;
	public GameObject m_objWildCatch;

	/// <summary>
	/// Each field starts as TimeAnimation.Empty so that Update can advance all four before Init and
	/// Show replace them.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	TimeAnimation m_aniSizeUp = TimeAnimation.Empty;
	TimeAnimation m_aniStarGlow = TimeAnimation.Empty;
	TimeAnimation m_aniBigFish = TimeAnimation.Empty;

	//----------------------------------------------------------------
	public Camera GetCamera() { return m_camera; }
	public void OnEscape() { OnClose(); }

	#region AnimationState Functions
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Alpha is v times 0.5, so the backdrop is half-transparent when v is 1.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			// The backdrop is resized with the factor 1.1 only when showing begins, just before it
			// is activated.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// The fixed states give a collapsed layout of height 140 - 66 = 74 with the bottom at -73 and
	/// the background at 46. The expanded layout has height 140 with the bottom at -139 and the
	/// background at 72. While Moving, an eased w is added to the collapsed height and subtracted
	/// from the bottom position.
	/// </summary>
	void DelegateAniSizeUp(float v, TimeAnimation.Ani ani)
	{
		float imageHeight = 66f;

		if (ani == TimeAnimation.Ani.BeginShow || ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBG.SetSize(m_imgBG.width, 140f - imageHeight);
			m_imgBgCover.SetSize(m_imgBgCover.width, 140f - imageHeight);

			Vector3 v1 = m_tmBottom.localPosition;
			v1.y = -73;
			m_tmBottom.localPosition = v1;

			v1 = m_tmBG.localPosition;
			v1.y = 46f;
			m_tmBG.localPosition = v1;
		}
		else if (ani == TimeAnimation.Ani.EndShow || ani == TimeAnimation.Ani.BeginHide)
		{
			m_imgBG.SetSize(m_imgBG.width, 140f);
			m_imgBgCover.SetSize(m_imgBgCover.width, 140f);

			Vector3 v1 = m_tmBottom.localPosition;
			v1.y = -139;
			m_tmBottom.localPosition = v1;

			v1 = m_tmBG.localPosition;
			v1.y = 72f;
			m_tmBG.localPosition = v1;

			if (ani == TimeAnimation.Ani.EndShow)
			{
				// The item list is activated only at the end of the show, once the panel has
				// reached its full 140 height.
				m_sclItem.gameObject.SetActive(true);
			}
		}
		else if (ani == TimeAnimation.Ani.Moving)
		{
			float w = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, v, 1f, 0f, imageHeight);
			m_imgBG.SetSize(m_imgBG.width, 140f - imageHeight + w);
			m_imgBgCover.SetSize(m_imgBgCover.width, 140f - imageHeight + w);

			Vector3 v1 = m_tmBottom.localPosition;
			v1.y = -73 - w;
			m_tmBottom.localPosition = v1;

			// The background position uses the same BackOut easing with the arguments 46 and 72,
			// which match its collapsed and expanded y values.
			w = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, v, 1f, 46f, 72f);
			v1 = m_tmBG.localPosition;
			v1.y = w;
			m_tmBG.localPosition = v1;
		}
	}

	void DelegateAniStarGlow(float v, TimeAnimation.Ani ani)
	{
		// The glow peaks at alpha 0.8.
		m_imgStarGlow.Color = new Color(1f, 1f, 1f, v * 0.8f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgStarGlow.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgStarGlow.gameObject.SetActive(false);
		}
	}

	void DelegateAniBigFish(float v, TimeAnimation.Ani ani)
	{
		// The scale is interpolated with ExponentialOut from the arguments 5 and 1 and applied
		// equally on all three axes.
		float w = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, v, 1f, 5f, 1f);
		m_tmBigFishWrapper.localScale = new Vector3(w, w, w);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_tmBigFishWrapper.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_tmBigFishWrapper.gameObject.SetActive(false);
		}
	}
	#endregion //AnimationState Functions

	//---------------------------------------------------------------- System Functions
	void Start()
	{
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniSizeUp.Update();
		m_aniStarGlow.Update();
		m_aniBigFish.Update();

		// The glow transform turns 45 degrees per second whenever its object is active, separately
		// from the fade animation.
		if (m_tmStarGlow.gameObject.activeSelf == true)
		{
			m_tmStarGlow.Rotate(Vector3.forward, Time.deltaTime * 45f);
		}
	}

	//---------------------------------------------------------------- 
	void Init()
	{
		UnityUtil.SetButtonScript(this);

		// The backdrop animation (0.2 s) and the size-up animation (0.6 s) are built once here.
		// The glow and big-fish animations are rebuilt on every Show.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_aniSizeUp = new TimeAnimation(0.6f, DelegateAniSizeUp);
		m_aniSizeUp.HideJust();

		m_textBtnName.LocalizedText = "#ButtonOK";

		// Looping is turned off and every system is stopped, so no particles play until ShowAfter
		// starts them one by one.
		foreach (ParticleSystem particle in m_particle) {
			particle.loop = false;
			particle.Stop();
		}
	}

	public void Show(string strTitle, FishingItem[] listItem) 
	{
		PopupCameraManager.Push(this, this.GetType().ToString());

		m_textTitle.LocalizedText = strTitle;
		m_textDesc.LocalizedText = "#FishDrop_MailReward";

		// The slider is shown only for 4 or more items. For example, 3 items hide it and 4 items
		// show it.
		if (listItem.Length < 4)
		{
			m_objSlider.SetActive(false);
			m_objSliderBG.SetActive(false);
		}
		else
		{
			m_objSlider.SetActive(true);
			m_objSliderBG.SetActive(true);
		}

		foreach (FishingItem item in listItem)
		{
			// m_objItem is passed to CreateItem for each entry. The object that comes back must
			// carry a PopupBoxItemInfoItem component, which is then filled from the item.
			IUIListObject obj = m_sclItem.CreateItem(m_objItem);
			PopupBoxItemInfoItem info = obj.gameObject.GetComponent<PopupBoxItemInfoItem>();
			info.Init(item);
		}

		// The object passed to CreateItem is deactivated only after every row has been created.
		m_objItem.SetActive(false);

		m_aniStarGlow = new TimeAnimation(0.3f, DelegateAniStarGlow);
		m_aniBigFish = new TimeAnimation(0.5f, DelegateAniBigFish);

		m_aniStarGlow.HideJust();
		m_aniBigFish.HideJust();

		//ace, wild set
		if (true == InGameInfo.IsGodMode)
		{
			m_objWildCatch.SetActive(false);
			m_objAceFishing.SetActive(true);
		}
		else
		{
			m_objWildCatch.SetActive(true);
			m_objAceFishing.SetActive(false);
		}

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Timeline after Show: one frame later, the backdrop fade, panel BringIn and sound start. At
	/// +0.3 s the big fish appears, and at +0.9 s the glow and size-up begin. At +1.2 s the first
	/// particle system fires, and each next one follows a random 0.4 to 0.7 s later with its own
	/// firework sound.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);

		yield return new WaitForSeconds(0.3f);
		m_aniBigFish.Show(true);

		yield return new WaitForSeconds(0.6f);
		m_aniStarGlow.Show(true);
		m_aniSizeUp.Show(true);

		yield return new WaitForSeconds(0.3f);
		// Shuffling makes the firing order change on every show.
		UnityUtil.Shuffle(m_particle);
		foreach (ParticleSystem particle in m_particle) {
			particle.loop = false;
			particle.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
		}
	}

	/// <summary>
	/// HideAfter waits one frame, dismisses the panel, starts the backdrop fade-out and calls
	/// m_delHide before destroying the whole popup object.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		m_delHide();

		Destroy(gameObject);
	}

	void OnYes()
	{
		m_delCommand(true);
	}

	/// <summary>
	/// Reached from the close button and from OnEscape. It reports false before playing the close
	/// sound and hiding.
	/// </summary>
	void OnClose()
	{
		m_delCommand(false);
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	//---------------------------------------------------------------- 
	public static PopupNamedDropCamera Instantiate()
	{
		// Init runs only when the loaded prefab has this component. Otherwise the new instance is
		// destroyed and null is returned.
		Object firstObject = Resources.Load("UI/PopupPanel/PopupNamedDropCamera");
		GameObject go = Instantiate(firstObject) as GameObject;
		PopupNamedDropCamera camera = go.GetComponent<PopupNamedDropCamera>();
		if (null == camera)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupNamedDropCamera) -> GetComponent<PopupNamedDropCamera>() fail"); }
			Destroy(go);    //not create
			return null;
		}

		camera.Init();
		return camera;
	}
}
