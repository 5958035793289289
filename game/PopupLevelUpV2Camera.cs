/*
 * Shows the level-up popup: the new level, a reward row built from LevelUpRewardData plus an
 * energy item, an extra reward on every tenth level, a fading backdrop and a burst of firework
 * particles. The caller sets UserLevel and may call Init, then calls Show, which deactivates the
 * object and hands it to PopupPriorityManager. ShowNow does the actual display: it pushes the
 * popup camera, fills texts, builds reward items in SetItemPos and starts ShowAfter. Update drives
 * every animation each frame. Closing by button or escape goes through Hide, which pops the camera
 * at once and finishes in HideAfter a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupLevelUpV2Camera : MonoBehaviour, IPopupCamera 
{
	public Camera			m_cameraPopup;
	public UIPanel			m_panel;

	public SpriteRoot		m_imgBlack;
	public SpriteRoot		m_imgBG;

	public ParticleSystem[]	m_particle;

	public Transform		m_tmRibbon;
	public SpriteRoot		m_imgRibbonLeft;
	public Transform		m_tmStar;
	public SpriteRoot		m_imgStarLeft;
	public SpriteText		m_textLevelNum;
	public Transform		m_tmStarGlow;
	public SpriteRoot		m_imgStarGlow1;
	public UIButton			m_buttonClose;

	public SpriteText		m_textTitle;
	public SpriteText		m_textDesc;
	public SpriteText		m_textLevelUpReward;
	public SpriteText		m_text10xLevelUpReward;
	public Transform		m_tmRewardParent;
	public Transform		m_tmReward10xLevelUpParent;

	public Transform		m_tmRewardItemPos;
	public Transform		m_tmReward10xItemPos;

	/// <summary>
	/// Level shown in the title and used by SetItemPos; set through UserLevel before ShowNow.
	/// </summary>
	int						m_level;

	/// <summary>
	/// Ribbon position captured in Start and readable through Test_m_posRibbon.
	/// </summary>
	Vector3					m_posRibbon;

	TimeAnimation			m_aniTitle = TimeAnimation.Empty;
	TimeAnimation			m_aniClose = TimeAnimation.Empty;
	TimeAnimation			m_aniStar = TimeAnimation.Empty;
	LoopAnimation			m_aniRibbon = LoopAnimation.Empty;
	TimeAnimation			m_aniBlack = TimeAnimation.Empty;

	public delegate void DelegateClose();
	/// <summary>
	/// Invoked from HideAfter after the panel is dismissed; the empty default lets Invoke run
	/// without a null check.
	/// </summary>
	public DelegateClose	m_delegateClose = delegate() { };

	LevelUpRewardData		m_data = null;

	public int UserLevel
	{
		set
		{
			m_level = value;
		}
	}

	public Vector3 Test_m_posRibbon
	{
		get
		{
			return m_posRibbon;
		}
	}

	/// <summary>
	/// Same backdrop callback as the reward popup: alpha is v*0.5, and the image is resized with a
	/// 1.1 margin and activated on BeginShow, then deactivated on EndHide.
	/// </summary>
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.5f);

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

	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);

		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void Start() 
	{
		m_buttonClose.scriptWithMethodToInvoke = this;
		m_buttonClose.LocalizedText = "#ButtonOK";

		// Particles are made non-looping and stopped so nothing plays until ShowAfter fires them
		// one by one.
		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
		}

		// Backdrop fade lasts 0.1 second and starts hidden.
		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();
		m_posRibbon = m_tmRibbon.localPosition;
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniTitle.Update();
		m_aniClose.Update();
		m_aniStar.Update();
		m_aniRibbon.Update();

		// Spins the star glow 45 degrees per second around the z axis, independent of the
		// animations.
		m_tmStarGlow.transform.Rotate(Vector3.forward, Time.deltaTime * 45f);
	}

	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);		

		// Particles are stopped and moved to the Show_NoInput layer before Hide, since the object
		// itself is destroyed one second later.
		foreach (ParticleSystem p in m_particle)
		{
			p.Stop();
			p.gameObject.layer = UnityLayer.Show_NoInput;
		}

		Hide();
	}

	void DelegateAniStar(float v, TimeAnimation.Ani ani)
	{
	}

	void DelegateAniRibbon(float v)
	{
	}

	/// <summary>
	/// Close button callback: alpha follows v and scale follows a BackInOut eased curve of v. The
	/// button is activated and put on the Show_Input layer when showing begins, set to that layer
	/// again when showing ends, and deactivated when hiding ends.
	/// </summary>
	void DelegateAniClose(float v, TimeAnimation.Ani ani)
	{
		m_buttonClose.Color = new Color(1f, 1f, 1f, v);
		float s = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackInOut, v, 1.0f, 0f, 1.0f);
		m_buttonClose.transform.localScale = new Vector3(s, s, 1f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_buttonClose.gameObject.SetActive(true);
			m_buttonClose.gameObject.layer = UnityLayer.Show_Input;		// event on
		}
		else if (ani == TimeAnimation.Ani.EndShow)
		{
			m_buttonClose.gameObject.layer = UnityLayer.Show_Input;
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_buttonClose.gameObject.SetActive(false);
		}
	}

	//interface
	public UnityEngine.Camera GetCamera()
	{
		return m_cameraPopup;
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");

		Hide();
	}

	public void Init(LevelUpRewardData data)
	{
		m_data = data;
	}

	public void Show()
	{
		// The object stays inactive while the request goes to PopupPriorityManager; ShowNow
		// reactivates it.
		gameObject.SetActive(false);
		PopupPriorityManager.ShowRequest(this);
	}

	public void ShowNow()
	{
		gameObject.SetActive(true);

		PopupCameraManager.Push(this, GetType().ToString());

		m_textLevelNum.Text = m_level.ToString();
		m_textTitle.LocalizedText = "#PopupLevelUpTitle";
		m_textDesc.LocalizedText = "#PopupLevelUpRewardDesc";
		m_textLevelUpReward.LocalizedText = "#PopupLevelUpReward";
		m_text10xLevelUpReward.LocalizedText = string.Empty;

		// Animations are rebuilt on each ShowNow: one second for the close button and star, and a
		// two second loop for the ribbon.
		m_aniClose = new TimeAnimation(1f, DelegateAniClose);
		m_aniStar = new TimeAnimation(1f, DelegateAniStar);
		m_aniRibbon = new LoopAnimation(2f, DelegateAniRibbon);

		SetItemPos(m_level);

		StartCoroutine(ShowAfter());
	}

	/// <summary>
	/// Builds reward items from the PopupLevelUpV2Item prefab. On a level divisible by 10, e.g. 20,
	/// the two reward groups shift to x -20 and 20, and an extra item with a plus-one mark is added
	/// to the 10x slot; its z of -0.1 stays in vPos for the items below. Without data, a single
	/// energy item at full energy is shown.
	/// </summary>
	void SetItemPos(int curLevel)
	{
		Object item_prefab = Resources.Load("UI/PopupPanel/PopupLevelUpV2Item");
		GameObject go = null;
		Vector3 vPos = Vector3.zero;
		PopupLevelUpV2Item itemInfo;

		if (curLevel % 10 == 0)			// 10lv up reward
		{
			Vector3 vReward = m_tmRewardParent.localPosition;
			vReward.x = -20;
			m_tmRewardParent.localPosition = vReward;

			vReward = m_tmReward10xLevelUpParent.localPosition;
			vReward.x = 20;
			m_tmReward10xLevelUpParent.localPosition = vReward;

			m_text10xLevelUpReward.maxWidth = 50;
			m_text10xLevelUpReward.LocalizedText = Localization.Get("#PopupLevelUpReward_3", curLevel);
			
			go = Instantiate(item_prefab) as GameObject;
			go.transform.parent = m_tmReward10xItemPos;
			vPos.z = -0.1f;
			go.transform.localPosition = vPos;

			itemInfo = go.GetComponent<PopupLevelUpV2Item>();
			itemInfo.Init("Ie_9996_01", 0, "#PopupLevelUpReward_2");

			Object prefab = Resources.Load("Etc/feb_mark_plusOne");

			if (prefab == null)
			{
				if (D.L) Debug.LogError("prefab load error!");
			}

			GameObject targetGo = Instantiate(prefab) as GameObject;
			Transform targetTransform = targetGo.transform;

			targetTransform.parent = go.transform;
			targetTransform.localPosition = new Vector3(4.0f, 0f, -0.15f);
		}

		if (m_data == null)
		{
			if (D.L) Debug.LogError("m_data null");

			go = Instantiate(item_prefab) as GameObject;
			go.transform.parent = m_tmRewardItemPos;
			vPos.z = -0.1f;
			go.transform.localPosition = vPos;

			itemInfo = go.GetComponent<PopupLevelUpV2Item>();
			itemInfo.Init("Ie_9996_01", UserInfo.FullEnergy);
		}
		else
		{
			// One slot per basic reward plus a final energy slot. Each item after the first is
			// parented to the previous one and offset by 17.5 (16 + 1.5), so the row forms a
			// chain. Example: 2 basic rewards give 3 items at offsets 0, 17.5 and 17.5, totalX is
			// 35, and the row root moves to x -17.5 to center the row.
			int iRewardCnt = m_data.list_item_basic.Count + 1;
			float interval = 1.5f;
			float totalX = 0.0f;
			
			string item = null;
			int count = 0;

			List<Transform> itemList = new List<Transform>(); 

			for (int i = 0; i < iRewardCnt; i++)
			{
				go = Instantiate(item_prefab) as GameObject;
				itemInfo = go.GetComponent<PopupLevelUpV2Item>();

				if (i == 0)
				{
					vPos.x = 0f;
					go.transform.parent = m_tmRewardItemPos;
				}
				else
				{
					go.transform.parent = itemList[i - 1];
					vPos.x = 16f + interval;	
				}

				go.transform.localPosition = vPos;

				if (i == iRewardCnt - 1)	// 에너지		
				{
					item = "Ie_9996_01";
					count = UserInfo.FullEnergy;
				}
				else
				{
					item = m_data.list_item_basic[i].m_strItemID;
					count = m_data.list_item_basic[i].m_iCount;	
				}

				itemInfo.Init(item, count);
				itemList.Add(go.transform);
				totalX += vPos.x;
			}

			vPos = m_tmRewardItemPos.localPosition;
			vPos.x = -totalX * 0.5f;
			m_tmRewardItemPos.localPosition = vPos;
		}
	}

	public void Hide()
	{
		// The camera is popped immediately, while the panel dismissal, fade-out and close callback
		// wait one frame in HideAfter.
		PopupCameraManager.Pop(this);
		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		// Animations are reset to hidden first so that, after one frame, they fade in from zero
		// along with the backdrop and panel.
		m_aniStar.HideJust();
		m_aniTitle.HideJust();
		m_aniClose.HideJust();

		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

		yield return null; // for avoid error of launch of delegate.

		m_aniBlack.Show(true);
		m_panel.BringIn();

		m_aniStar.Show(true);
		m_aniTitle.Show(true);
		m_aniClose.Show(true);

		// Input is locked for the one second the fade-ins take, then released.
		UIManager.instance.LockInput();	// for avoid show alpha
		yield return new WaitForSeconds(1f);
		UIManager.instance.UnlockInput();

		// Particles fire in random order, each with a firework sound and a pause of 0.4 to 0.7
		// second before the next.
		UnityUtil.Shuffle<ParticleSystem>(m_particle);

		// fire works
		foreach (ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Play();

			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}
	}

	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();

		m_aniBlack.Show(false);

		m_delegateClose.Invoke();

		// Destruction is delayed one second after the close callback.
		Destroy(gameObject, 1f);	// may be destroyed a particles.
	}

	/// <summary>
	/// Loads the prefab and returns its component, or null on a failed load or a missing component,
	/// destroying the clone in the latter case. Only a successful creation reaches the achievement
	/// update below.
	/// </summary>
	public static PopupLevelUpV2Camera Instantiate() 
	{
		Object prefab = Resources.Load("UI/PopupPanel/PopupLevelUpV2Camera");
		if (null == prefab)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpV2Camera) fail");
			return null;
		}

		GameObject go = Instantiate(prefab) as GameObject;
		PopupLevelUpV2Camera p = go.GetComponent<PopupLevelUpV2Camera>();
		if (null == p)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupLevelUpV2Camera) -> GetComponent<PopupLevelUpV2Camera>() fail");
			Destroy(go);
			return null;
		}

		// 미션 추가
		AchievementInfo.UpdateAchievementLvUp();

		return p;
	}
}
