/*
 * Plays a chest-opening sequence for a guild teamwork reward, then shows a panel with the reward
 * items. Instantiate loads the prefab and starts loading one shared static SoundObject. Show
 * pushes the popup and calls Init, which fills the item slots from GuildInfo.Teamwork's reserved
 * reward and marks it received. It then starts ShowBoxOpen: darken the screen, bring the chest in,
 * twinkle, shake, flash white, and finally ShowNow moves the chest to the panel anchor, brings the
 * panel in and launches fireworks. Escape during the sequence sets m_bSkip so the guarded steps
 * are skipped; at other times escape or OK hides, dismisses, calls m_delegateClose, pops and
 * destroys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupTeamworkRewardCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateClose();

	/// <summary>
	/// The same clip is used to pose the chest closed (its first frame) and to play the opening.
	/// </summary>
	private const string strAni			= "ani_open";

	public Camera m_camera = null;
	public UIPanel m_panel = null;
	public SpriteRoot m_imgBlack = null;
	public ParticleSystem[] m_particle = null;
	public GameObject[] m_arrChestObj = null;
	private Animation m_aniCurrentBox = null;
	public SpriteText m_textTitle = null;
	public SpriteText m_textChestName = null;
	public SpriteText m_textCongrat = null;
	public SpriteText m_textDesc = null;
	public SpriteText m_textBtnOK = null;
	public Transform m_tmStarGlow = null;
	public Transform m_tmRewardLine = null;
	public Transform m_tmAnchor = null;
	public Transform m_tmBoxLightRoot = null;
	public Transform m_tmBoxScaleRot = null;
	public Transform m_tmLight = null;
	public UIButton m_btn = null;
	public CommonItemInfoManager[] m_arrItemInfo = null;
	public WhiteOut m_whiteOut = null;
	public ParticleSystem m_particleBoxGlow = null;
	public DelegateClose m_delegateClose = null;

	private GameObject m_goTwinkle = null;
	/// <summary>
	/// Created on first access and cached. It sits under m_tmBoxLightRoot, 18 units up, at scale 7,
	/// on the Show_NoInput layer.
	/// </summary>
	private GameObject Twinkle
	{
		get {
			// A Unity object that has been destroyed tests as false, so in that case a new one is
			// made.
			if (m_goTwinkle)
				return m_goTwinkle;

			Object obj = Resources.Load("UI/GachaPanel/Chest_Twinkling", typeof(GameObject));
			if (obj)
			{
				m_goTwinkle = Instantiate(obj) as GameObject;
				m_goTwinkle.transform.parent = m_tmBoxLightRoot;
				m_goTwinkle.transform.localPosition = new Vector3(0f, 18f, 0f);
				m_goTwinkle.transform.localEulerAngles = Vector3.zero;
				m_goTwinkle.transform.localScale = Vector3.one * 7f;
				ParticleSystem ps = m_goTwinkle.GetComponent<ParticleSystem>();
				ps.startSize = 16f;
				UnityUtil.SetLayerRecursively(m_goTwinkle, UnityLayer.Show_NoInput);
			}
			return m_goTwinkle;
		}
	}

	/// <summary>
	/// The full open run after the twinkle starts: 1.3 s before the shake plus 1.0 s of shake.
	/// </summary>
	private float m_fAniTime = 2.3f;
	
	/// <summary>
	/// The pair without "Open" is the pose on the panel; the "Open" pair is used during the
	/// sequence. Both light rotations are equal.
	/// </summary>
	private Vector3 m_vecBoxRot = new Vector3(18.0482f, 221.9415f, 13.5212f);
	private Vector3 m_vecBoxRotOpen = new Vector3(13f, 180f, 0f);
	private Vector3 m_vecLightRot = new Vector3(12.4005f, 8.892099f, 13.7911f);
	private Vector3 m_vecLightRotOpen = new Vector3(12.4005f, 8.892099f, 13.7911f);

	private List<ItemInfoCommonUI> m_listLoadItem = new List<ItemInfoCommonUI>();

	/// <summary>
	/// True from just after the first 0.5 s wait until ShowNow. Escape in that window sets m_bSkip
	/// instead of hiding.
	/// </summary>
	private bool m_bPlayBoxOpen = false;
	private bool m_bSkip = false;

	/// <summary>
	/// Shared by all instances. s_bSoundLoading stops a second load from starting while the
	/// SoundObject's Init callback is still pending.
	/// </summary>
	private static SoundObject s_soundObject = null;
	private static bool s_bSoundLoading = false;
	
	public Camera GetCamera()
	{
		return m_camera;
	}
	
	public void OnEscape()
	{
		if (D.L)
		{
			Debug.Log("OnEscape");
		}
		else
		{
		}

		if (m_bPlayBoxOpen)
		{
			m_bSkip = true;
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// 0.9 during the chest sequence, set back to 0.5 for the panel in ShowAfter.
	/// </summary>
	private float m_fBlackAlpha = 0.5f;
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * m_fBlackAlpha);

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

	void Start()
	{
		UnityUtil.CheckRenderCamera(this, m_camera);
		m_btn.scriptWithMethodToInvoke = this;
		StopParticle();

		m_aniBlack = new TimeAnimation(0.1f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_textTitle.LocalizedText = "#GuildTeamwork_Reward";
		m_textCongrat.LocalizedText = "#Congratulation";
		m_textDesc.LocalizedText = "#GuildTeamwork_Reward_Get_Desc";
		m_textBtnOK.LocalizedText = "#ButtonOK";
	}

	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();

		// The star glow turns 45 degrees per second.
		m_tmStarGlow.transform.Rotate(Vector3.forward, Time.deltaTime * 45f);
	}

	public void Init()
	{
		GuildTeamworkData.ReservedReward reward = GuildInfo.Teamwork.GetRewardData();
		if (reward != null)
		{
			GuildTeamworkData.ChestInfoData chestInfo = GuildInfo.Teamwork.GetChestInfo(reward.m_iChestLevel);
			SetChest(chestInfo.m_iChestModel);
			// The chest level is written with two digits: level 3 gives "Gc_0001_03".
			m_textChestName.LocalizedText = string.Format("Gc_0001_{0:00}", reward.m_iChestLevel);

			int nRewardCount = reward.m_listReward.Count;
			for (int i = 0; i < nRewardCount; i++)
			{
				// Slot i is used for reward i, so m_arrItemInfo needs at least as many entries as
				// there are rewards.
				ItemInfoCommonUI item = m_arrItemInfo[i].LoadCommonItemInfo();

				string itemId = reward.m_listReward[i].m_strItemID;
				ShopItemData itemData = ShopItemData.CreateOrNull(itemId);
				if (UnityUtil.IsNull("ShopItemData null", itemData))
					continue;

				bool bRodOrReel = (GameData.IsRod(itemId) || GameData.IsReel(itemId));
				// Copies i so each callback captures its own index rather than the shared loop
				// variable.
				int iRewardIndex = i;
				item.m_delOnSelect2 = delegate (FishingItem data, int iGrade) {
					PopupItemDetailCamera detail = PopupItemDetailCamera.Instantiate();
					// Rods and reels show the item's duration and the reward's upgrade level;
					// other items show their count.
					if (bRodOrReel)
					{
						detail.Show(data.m_strItemID, itemData.m_iDuration, 0, reward.m_listReward[iRewardIndex].m_iUpgrade, string.Empty, Box.MyKit);
					}
					else
					{
						detail.Show(data.m_strItemID, data.m_iCount, 0, string.Empty, Box.MyKit);
					}
				};
				m_listLoadItem.Add(item);
				item.CreateItemInfo(reward.m_listReward[i], false);

				// show Bonus tag
				if (i == reward.m_iBonusIndex)
				{
					UnityEngine.Object obj = UnityEngine.Resources.Load("UI/Common/CommonTag");
					GameObject goItemTag = UnityEngine.Object.Instantiate(obj) as GameObject;
					Transform tmItemTag = goItemTag.transform;
					tmItemTag.parent = item.transform;
					tmItemTag.localPosition = new Vector3(-3f, 3f, -5f);
					tmItemTag.localScale = Vector3.one * 1.1f;
					CommonTag commonTag = tmItemTag.GetComponent<CommonTag>();
					commonTag.Init(CommonTagStyle.BonusRed);
				}
			}

			// Moves the reward row left by 12.5 for each reward past the first: 3 rewards give x =
			// -25.
			TransformUtil.LocalPosition(m_tmRewardLine, -12.5f * (nRewardCount - 1), 0f, -0.1f);

			// The reward is marked received as soon as the panel is filled, before any animation
			// plays.
			GuildInfo.Teamwork.SetReceivedReward(reward);
		}
		m_bSkip = false;
	}

	private void SetChest(int idx)
	{
		// An index outside the array is logged, and the chests and m_aniCurrentBox are left as
		// they were.
		if (idx < 0 || idx >= m_arrChestObj.Length)
		{
			if (D.L)
			{
				Debug.LogError("SetChest() - idx range is invalid.");
			}
			else
			{
			}
			return;
		}

		for (int i = 0; i < m_arrChestObj.Length; ++i)
		{
			if (idx == i)
			{
				m_arrChestObj[i].SetActive(true);
				// The animation is read from the first child of the chosen chest.
				m_aniCurrentBox = m_arrChestObj[i].transform.GetChild(0).GetComponent<Animation>();
			}
			else
			{
				m_arrChestObj[i].SetActive(false);
			}
		}
		SetBoxClosed();
	}
	
	private void SetBoxClosed()
	{
		if (m_aniCurrentBox != null)
		{
			// Play, rewind to 0, Sample, then disable: this poses the chest on the clip's first
			// frame without letting the clip run.
			m_aniCurrentBox.Play(strAni);
			m_aniCurrentBox[strAni].normalizedTime = 0.0f;
			m_aniCurrentBox[strAni].enabled = true;
			m_aniCurrentBox.Sample();
			m_aniCurrentBox[strAni].enabled = false;
		}
		m_particleBoxGlow.Stop();
		m_particleBoxGlow.Clear();
	}
	
	private void PlayBoxOpen()
	{
		if (m_aniCurrentBox != null)
		{
			// Rewinds the clip, then plays. s_soundObject must be loaded by now.
			m_aniCurrentBox[strAni].normalizedTime = 0.0f;
			m_aniCurrentBox.Play();
			s_soundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Open);
		}
	}
	
	public void Show()
	{
		// Init has to run before the coroutine, because SetChest picks m_aniCurrentBox, which the
		// sequence uses.
		PopupCameraManager.Push(this, GetType().ToString());
		Init();
		StartCoroutine(ShowBoxOpen());
	}
	
	private IEnumerator ShowBoxOpen()
	{
		// During this wait m_bPlayBoxOpen is still false, so escape hides the popup instead of
		// skipping.
		yield return new WaitForSeconds(0.5f);
		
		m_bPlayBoxOpen = true;
		
		m_fBlackAlpha = 0.9f;
		m_aniBlack.Show(true);
		
		// The box stays hidden until EntranceBox shows it, starting from scale zero.
		m_tmBoxScaleRot.gameObject.SetActive(false);
		
		s_soundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Turn);
		yield return new WaitForSeconds(0.2f);
		
		// Entrance box
		yield return StartCoroutine(EntranceBox());
		
		float fBeforeShake = 1.3f;
		
		// Twinkle
		if (!m_bSkip)
		{
			Twinkle.SetActive(true);
			PlayBoxOpen();
			yield return new WaitForSeconds(fBeforeShake);
		}

		// ShakeBox
		if (!m_bSkip)
		{
			s_soundObject.PlayEffectSound(GACHA_EFFECT_SOUND.ShakeBox);
			// Waits the remaining 1.0 s (2.3 - 1.3).
			yield return new WaitForSeconds(m_fAniTime - fBeforeShake);
		}
		
		// Shine
		if (!m_bSkip)
		{
			s_soundObject.PlayEffectSound(GACHA_EFFECT_SOUND.Shine);
			m_whiteOut.Play(0.3f, 0.3f, EZAnimation.EASING_TYPE.QuinticOut, EZAnimation.EASING_TYPE.QuinticIn);
			yield return new WaitForSeconds(0.3f);
		}

		// Reached whether or not the steps were skipped.
		ShowNow();
	}
	
	private IEnumerator EntranceBox()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.Intro_impact);
		yield return new WaitForSeconds(0.2f);
		
		if (m_bSkip)
		{
			yield break;
		}
		
		// Starting pose. The loop below eases y between -10 and -25 and scale between 0 and 70,
		// and spins y through 720 degrees over 0.55 s.
		m_tmBoxLightRoot.localPosition = new Vector3(0f, -25f, 40f);
		m_tmBoxScaleRot.localScale = Vector3.zero;
		m_tmBoxScaleRot.localEulerAngles = m_vecBoxRotOpen;
		m_tmLight.localEulerAngles = m_vecLightRotOpen;
		
		m_tmBoxScaleRot.gameObject.SetActive(true);
		
		float fStart = Time.timeSinceLevelLoad;
		float fRange = 0.55f;
		
		while (fStart + fRange >= Time.timeSinceLevelLoad)
		{
			if (m_bSkip)
			{
				yield break;
			}
			
			float time = Time.timeSinceLevelLoad - fStart;
			
			Vector3 pos = m_tmBoxLightRoot.localPosition;
			pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, time, fRange, -10f, -25f);
			m_tmBoxLightRoot.localPosition = pos;
			
			float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticIn, time, fRange, 0f, 70f);
			m_tmBoxScaleRot.localScale = Vector3.one * scale;
			
			Vector3 rot = Vector3.zero;
			rot.x = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuarticOut, time, fRange, 0f, m_vecBoxRotOpen.x);
			rot.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.BackOut, time, fRange, 0f, 720f);
			m_tmBoxScaleRot.localEulerAngles = rot;
			
			yield return null;
		}

		// Snaps to the final pose, since the last frame may stop short of the end values.
		m_tmBoxLightRoot.localPosition = new Vector3(0f, -25f, 40f);
		m_tmBoxScaleRot.localScale = Vector3.one * 70f;
		m_tmBoxScaleRot.localEulerAngles = m_vecBoxRotOpen;

		m_particleBoxGlow.Play();
	}

	public void ShowNow()
	{
		m_bPlayBoxOpen = false;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		
		// Puts the chest under the panel anchor at scale 45 with the panel rotations, closed and
		// without the twinkle.
		m_tmBoxLightRoot.parent = m_tmAnchor;
		m_tmBoxLightRoot.localPosition = new Vector3(0f, 10f, -50f);
		m_tmBoxScaleRot.localScale = Vector3.one * 45f;
		m_tmBoxScaleRot.localEulerAngles = m_vecBoxRot;
		m_tmLight.localEulerAngles = m_vecLightRot;
		
		m_tmBoxScaleRot.gameObject.SetActive(true);
		Twinkle.SetActive(false);
		SetBoxClosed();
		
		StartCoroutine(ShowAfter());
	}
	
	public void Hide()
	{
		StopParticle();
		StartCoroutine(HideAfter());
	}
	
	IEnumerator ShowAfter()
	{
		yield return null;
		
		m_fBlackAlpha = 0.5f;
		// Sets the backdrop straight to 0.5 alpha, without a fade.
		m_imgBlack.Color = new Color(1f, 1f, 1f, 0.5f);
		
		m_panel.BringIn();
		
		PlayFirework();
	}
	
	void PlayFirework()
	{
		StartCoroutine(PlayFireworkAfter());
	}
	
	IEnumerator PlayFireworkAfter()
	{
		yield return new WaitForSeconds(0.8f);
		
		// The order is shuffled, then each effect fires in turn with a random gap of 0.4 to 0.7 s.
		UnityUtil.Shuffle<ParticleSystem>(m_particle);
		
		foreach(ParticleSystem p in m_particle)
		{
			// Non-looping, so each effect bursts once.
			p.loop = false;
			p.Play();
			UnityUtil.SetLayerRecursively(p.gameObject, UnityLayer.Show_NoInput);
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}
	}
	
	void StopParticle()
	{
		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
			// The Hide layer keeps the stopped effects out of view.
			UnityUtil.SetLayerRecursively(p.gameObject, UnityLayer.Hide);
		}
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		m_panel.Dismiss();
		
		m_aniBlack.Show(false);

		if (m_delegateClose != null)
		{
			// The close callback runs before the popup is popped, and the object is destroyed one
			// frame after the pop.
			m_delegateClose();
		}

		PopupCameraManager.Pop(this);
		yield return null;
		
		Destroy(gameObject);
	}

	void OnOK()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Hide();
	}

	// -------- static ---------

	public static PopupTeamworkRewardCamera Instantiate()
	{
		// Each step is checked with IsNull, which logs the message. If the component is missing,
		// the new object is destroyed.
		Object obj = Resources.Load("UI/PopupPanel/PopupTeamworkRewardCamera");
		if (UnityUtil.IsNull("Resources.Load(PopupTeamworkRewardCamera) fail", obj))
			return null;

		GameObject go = Instantiate(obj) as GameObject;
		if (UnityUtil.IsNull("Resources.Load(PopupTeamworkRewardCamera) fail", go))
			return null;
		
		PopupTeamworkRewardCamera script = go.GetComponent<PopupTeamworkRewardCamera>();
		if (UnityUtil.IsNull("GetComponent<PopupTeamworkRewardCamera>() fail", script))
		{
			Destroy(go);
			return null;
		}
		// The sound load starts only once the popup was created, and the sequence plays its
		// effects through s_soundObject.
		LoadSoundObject();
		return script;
	}

	public static void LoadSoundObject()
	{
		// Keeps it to at most one SoundObject; calls while one is loaded or loading do nothing.
		if (s_soundObject != null || s_bSoundLoading)
		{
			return;
		}

		s_bSoundLoading = true;
	
		GameObject go = new GameObject();
		go.name = "SoundObject-Gacha";
		UnityUtil.SetTag(go.transform, go.name, "Sound");
		s_soundObject = go.AddComponent<SoundObject>();
		// The loading flag is cleared whatever bResult is.
		s_soundObject.Init(SCENE_PROC.Gacha, delegate(bool bResult) {
				s_bSoundLoading = false;
		});
	}
	
	public static void ReleaseSoundObject()
	{
		if (s_soundObject == null)
		{
			return;
		}
	
		// Release is refused while a load is pending, so it has to be called again after the load
		// ends.
		if (s_bSoundLoading)
		{
			return;
		}
	
		Destroy(s_soundObject.gameObject);
		s_soundObject = null;
		s_bSoundLoading = false;
	}
}
