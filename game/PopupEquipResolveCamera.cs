/*
 * Shows the results of an equipment disassembly. Instantiate loads the prefab and runs Init, and
 * the caller hands over the items with SetItemListData. ShowItemListInfo fills the scroll list and
 * then opens each item in turn in a rod-option or item-detail popup; closing the last one calls
 * Show. Show pushes this camera and runs ShowAfter, which plays the backdrop, panel, glow, expand
 * and firework steps in sequence. Play runs a separate disassembly effect on the shared
 * PopupShopV7Camera shop models and gauge, and invokes its callback partway through.
 */
using UnityEngine;
using System.Collections;

public class PopupEquipResolveCamera : MonoBehaviour, IPopupCamera
{
	static private DelegateCommand s_delCommand;		// yes=true, nothing=false
	static private DelegateHide s_delHide;

	public Camera m_camera;

	public UIPanel m_panel;
	public ParticleSystem [] m_particle;
	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgWhite;
	public SpriteRoot m_imgBG;
	public SpriteRoot m_imgBgCover;
	public Transform m_tmBG;
	public Transform m_tmBottom;
	public GameObject m_objSlider;
	public GameObject m_objSliderBG;
	public GameObject m_objItem;
	public UIScrollList m_sclItem;

	public SpriteText m_textTitle;
	public SpriteText m_textBtnName;

	public Transform m_tmStarGlow;
	public SpriteRoot m_imgStarGlow;
	public Transform m_tmBigFishWrapper;
	public GameObject m_objAceFishing;
	public GameObject m_objWildCatch;

	private bool m_bSkipState;

	public delegate void DelegateCommand(bool bYes);
	public delegate void DelegateHide();
	/// <summary>
	/// Both delegates start as empty bodies, so OnYes, OnClose and HideAfter can invoke them
	/// without a null check when the caller assigns nothing.
	/// </summary>
	public DelegateCommand m_delCommand = delegate(bool a) { };
	public DelegateHide m_delHide = delegate() { };

	/// <summary>
	/// PlayAfter reads ItemID here: a rod ID moves the rod model, and any other ID moves the reel
	/// model.
	/// </summary>
	public PopupResolveInfo disassembleItemInfo = new PopupResolveInfo();

	[HideInInspector] public string  m_strDisassembleItemID;

	/// <summary>
	/// Must be set through SetItemListData before ShowItemListInfo or Show, because both read it
	/// without a null check.
	/// </summary>
	FishingItem [] m_listItem;
	int m_iPlayIndex = 0;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	TimeAnimation m_aniSizeUp = TimeAnimation.Empty;
	TimeAnimation m_aniStarGlow = TimeAnimation.Empty;
	TimeAnimation m_aniBigFish = TimeAnimation.Empty;

	enum ResolveAniState
	{
		None,
		FishAppearBlack,
		FishFadeBlack,
		FinishAniMad

	};
	ResolveAniState m_resolveState = ResolveAniState.None;


	public Camera GetCamera() { return m_camera; }

	public void OnEscape()
	{
		OnClose();
	}

	/// <summary>
	/// The caller's v fades the black overlay to at most half alpha, so v = 0.6 gives alpha 0.3.
	/// BeginShow stretches the overlay to 1.1 times full screen before enabling it, and EndHide
	/// disables it.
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

	/// <summary>
	/// Switches the bottom panel between a collapsed layout (height 130 - 72 = 58, bottom at y -57,
	/// background at y 30) and an expanded one (height 130, bottom at -129, background at 70). The
	/// scroll list is hidden when the expand begins and only takes input once it ends.
	/// </summary>
	void DelegateAniSizeUp(float v, TimeAnimation.Ani ani)
	{
		float moveLenth = 72f;
		if (ani == TimeAnimation.Ani.BeginShow || ani ==TimeAnimation.Ani.EndHide)
		{
			m_imgBG.SetSize(m_imgBG.width, 130 - moveLenth);
			m_imgBgCover.SetSize(m_imgBgCover.width, 130 - moveLenth);

			Vector3 pos3 = m_tmBottom.localPosition; pos3.y = -57f; m_tmBottom.localPosition = pos3; 
			pos3 = m_tmBG.localPosition; pos3.y = 30; m_tmBG.localPosition = pos3;

			if(ani == TimeAnimation.Ani.BeginShow)
				UnityUtil.SetLayerRecursively(m_sclItem, UnityLayer.Hide);
		}
		else if (ani == TimeAnimation.Ani.EndShow || ani==TimeAnimation.Ani.BeginHide)
		{
			m_imgBG.SetSize(m_imgBG.width, 130);
			m_imgBgCover.SetSize(m_imgBgCover.width, 130);

			Vector3 pos3 = m_tmBottom.localPosition; pos3.y = -129; m_tmBottom.localPosition = pos3; 
			pos3 = m_tmBG.localPosition; pos3.y = 70f; m_tmBG.localPosition = pos3;
			m_sclItem.viewableArea.y = 72;
			if (ani == TimeAnimation.Ani.EndShow)
			{
				UnityUtil.SetLayerRecursively(m_sclItem, UnityLayer.Show_Input);
			}
		}
		else if (ani == TimeAnimation.Ani.Moving)
		{
			// v1 eases from 0 to 72 as v goes from 0 to 1. At v1 = 72 the height is 130 and the
			// bottom sits at -57 - 72 = -129, matching the expanded state.
			float v1 = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticInOut, v, 1f, 0f, moveLenth);
			m_imgBG.SetSize(m_imgBG.width, 130 - moveLenth + v1);
			m_imgBgCover.SetSize(m_imgBgCover.width, 130 - moveLenth + v1);
			Vector3 posV1 = m_tmBottom.localPosition; posV1.y = -57 - v1; m_tmBottom.localPosition = posV1; 
				
			v1 = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticInOut, v, 1f, 30f, 70f);
			posV1 = m_tmBG.localPosition; posV1.y = v1; m_tmBG.localPosition = posV1;
		}
	}

	/// <summary>
	/// Star glow alpha peaks at 0.8. The object is enabled only while the glow is being shown or is
	/// fading.
	/// </summary>
	void DelegateAniStarGlow(float v, TimeAnimation.Ani ani)
	{
		m_imgStarGlow.Color = new Color(1f, 1f, 1f, v  * 0.8f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgStarGlow.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgStarGlow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Scale eases from 5 down to 1 with an exponential-out curve, so the wrapper starts large and
	/// settles at its normal size.
	/// </summary>
	void DelegateAniBigFish(float v, TimeAnimation.Ani ani)
	{
		float v1 = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, v, 1f, 5f, 1f);
		m_tmBigFishWrapper.localScale = new Vector3(v1, v1, v1); 
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_tmBigFishWrapper.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_tmBigFishWrapper.gameObject.SetActive(false);
				
		}
	}

	void Start()
	{
	}

	/// <summary>
	/// Only the black, size-up and star-glow animations advance here; each TimeAnimation needs this
	/// per-frame Update to move.
	/// </summary>
	void Update()
	{
		m_aniBlack.Update();
		m_aniSizeUp.Update();
		m_aniStarGlow.Update();
		// While active, the glow spins 45 degrees per second, independent of frame rate.
		if (m_tmStarGlow.gameObject.activeSelf)
		{
			m_tmStarGlow.Rotate(Vector3.forward, Time.deltaTime * 45f);	
		}

		if(Input.touchCount > 0 && D.L)
		{
			Debug.Log(Input.touchCount);
		}
	}

	/// <summary>
	/// Called only from Instantiate. HideJust sets each animation straight to its hidden state, and
	/// the particles are stopped and set not to loop so nothing plays before ShowAfter.
	/// </summary>
	void Init()
	{
		UnityUtil.SetButtonScript(this);
		
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		m_aniSizeUp = new TimeAnimation(0.6f, DelegateAniSizeUp);
		m_aniSizeUp.HideJust();

		m_textBtnName.LocalizedText = "#ButtonOK";
		foreach (ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
		}
	}

	/// <summary>
	/// The slider appears only with four or more items, so three items show no slider. The item
	/// template and the scroll list stay hidden until the size-up animation finishes.
	/// </summary>
	public void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());
		m_textTitle.LocalizedText = "#EquipDisAssemble";
		if (m_listItem.Length < 4)
		{
			m_objSlider.SetActive(false);
			m_objSliderBG.SetActive(false);
		}
		else
		{
			m_objSlider.SetActive(true);
			m_objSliderBG.SetActive(true);
		}
		UnityUtil.SetLayerRecursively(m_sclItem, UnityLayer.Hide);
		
		m_objItem.SetActive(false);
		// Pushes the shop's shared black bottom image back to z 20 and disables it. PlayAfter
		// leaves it in this same state when it finishes.
		Vector3 pos3 = PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.transform.localPosition;
		pos3.z = 20f;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.transform.localPosition = pos3;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.gameObject.SetActive(false);
 
		// The star-glow animation is rebuilt on every Show, so each call starts it from the hidden
		// state.
		m_aniStarGlow = new TimeAnimation(0.3f, DelegateAniStarGlow);
		m_aniStarGlow.HideJust();

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);
		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Waits one frame, then fades in the backdrop and brings in the panel. After 0.9 s the glow
	/// and expand start, and 0.3 s later each firework plays in shuffled order, spaced 0.4 to 0.7 s
	/// apart.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		// disassemble
		m_aniBlack.Show(true);
		m_panel.BringIn();
		
		SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);

		yield return new WaitForSeconds(0.3f);

		yield return new WaitForSeconds(0.6f);

		m_aniStarGlow.Show(true);
		m_aniSizeUp.Show(true);

		yield return new WaitForSeconds(0.3f);

		UnityUtil.Shuffle(m_particle);
		foreach (ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}
	}

	/// <summary>
	/// Waits one frame before dismissing. The hide callback runs before the object is destroyed, so
	/// it can still read this popup.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);

		m_delHide();
		Destroy(gameObject);
	}

	public void SetItemListData(FishingItem [] listItem)
	{
		m_listItem = listItem;
	}

	/// <summary>
	/// Needs at least one item, because index 0 is read straight away. Input is locked for 1.75 s
	/// while one list row per item is built from the template.
	/// </summary>
	public void ShowItemListInfo()
	{
		m_iPlayIndex = 0;
		FishingItem RewardItem = m_listItem[m_iPlayIndex];
		
		PluginManager.LockInputTimer(1.75f);
		foreach (FishingItem resolveItem in m_listItem)
		{
			IUIListObject iuiListObj = m_sclItem.CreateItem(m_objItem);
			PopupBoxItemInfoItem pbitem = iuiListObj.gameObject.GetComponent<PopupBoxItemInfoItem>();
			pbitem.Init(resolveItem);
		}
		ShowItemInfo(RewardItem.m_strItemID, RewardItem.m_iCount, RewardItem.m_iUpgrade, RewardItem.m_strAttr);
	}

	/// <summary>
	/// Rods, reels, and pearls with an upgrade above 0 open the rod-option popup in Gacha mode;
	/// everything else opens the item-detail popup. Each close handler advances through the list,
	/// so with three items the closes open items 1 and 2, and closing item 2 calls Show.
	/// </summary>
	void ShowItemInfo(string strRewardItemId, int i_rewardCnt, int iUpgrade, string strRewardAttr)
	{
		if (GameData.IsRod(strRewardItemId) || GameData.IsReel(strRewardItemId) || (GameData.IsPearl(strRewardItemId) && iUpgrade > 0))
		{
			PopupRodOptionCamera popupRodOptionCamera= PopupRodOptionCamera.Instantiate();

			// This close handler matches the item-detail one: it locks input for 0.5 s, checks
			// quests, then opens the next item or shows this popup.
			popupRodOptionCamera.m_delegateEvent = delegate(bool bYes)
			{
				PluginManager.LockInputTimer(0.5f);
				QuestInfo.CheckQuestCompleteAndShow(0.4f);
				if (m_iPlayIndex < m_listItem.Length -1)
				{
					m_iPlayIndex++;
					FishingItem RewardItem = m_listItem[m_iPlayIndex];
					ShowItemInfo(RewardItem.m_strItemID, RewardItem.m_iCount, RewardItem.m_iUpgrade, RewardItem.m_strAttr);
				}
				else
				{
					Show();
				}
			};

			popupRodOptionCamera.m_uitype = PopupRodOptionCamera.UIType.Gacha;
			popupRodOptionCamera.m_item_id = strRewardItemId;
			popupRodOptionCamera.m_rodoption = strRewardAttr;
			popupRodOptionCamera.m_iUpgrade = iUpgrade;

			popupRodOptionCamera.Show();
		}
		else
		{
			PopupItemDetailCamera popupItemDetailCamera= PopupItemDetailCamera.Instantiate();

			popupItemDetailCamera.m_delHide =
				delegate(PopupItemDetailCamera p)
				{
					PluginManager.LockInputTimer(0.5f);
					QuestInfo.CheckQuestCompleteAndShow(0.4f);
					if (m_iPlayIndex < m_listItem.Length -1)
					{
						m_iPlayIndex++;
						FishingItem RewardItem = m_listItem[m_iPlayIndex];
						ShowItemInfo(RewardItem.m_strItemID, RewardItem.m_iCount, RewardItem.m_iUpgrade, RewardItem.m_strAttr);
					}
					else
					{
						Show();
					}
				};
			
			popupItemDetailCamera.Show(strRewardItemId, i_rewardCnt, -1, iUpgrade, strRewardAttr, Box.MyKit);
		}	
	}
	
	/// <summary>
	/// Only reports true to the caller; unlike OnClose it does not hide the popup.
	/// </summary>
	void OnYes()
	{
		m_delCommand(true);
	}

	/// <summary>
	/// Reports false first, then plays the close sound and hides. OnEscape routes here as well.
	/// </summary>
	void OnClose()
	{
		m_delCommand(false);
		
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// If the loaded prefab lacks this component, the clone is destroyed and null is returned, so
	/// callers must check. Init runs only on success.
	/// </summary>
	static public PopupEquipResolveCamera Instantiate()
	{
		Object reqObj = Resources.Load("UI/PopupPanel/PopupEquipResolveCamera");
		GameObject go = Object.Instantiate(reqObj) as GameObject;
		PopupEquipResolveCamera popupCameras = go.GetComponent<PopupEquipResolveCamera>();
		if (null == popupCameras)
		{
			if (D.L)
			{
				Debug.LogError("Resources.Load(PopupEquipResolveCamera) -> GetComponent<PopupEquipResolveCamera>() fail");
			}
			Object.Destroy(go);
			return null;
		}
		
		popupCameras.Init();
		return popupCameras;
	}

	public delegate void DelegatePlay();
	/// <summary>
	/// Both coroutines start on the same frame and run in parallel. func is invoked by PlayAfter,
	/// not here.
	/// </summary>
	public void Play(DelegatePlay func)
	{
		StartCoroutine(PlayAfter(func));
		StartCoroutine(PlayGaugeAfter());
	}
	
	/// <summary>
	/// Fills the upgrade gauge over 2 s in step with the elapsed time. Because time can overshoot,
	/// the last ratio can go slightly above 1, for example 2.016 / 2 = 1.008. The gauge stays full
	/// for 1 s and is then hidden.
	/// </summary>
	IEnumerator PlayGaugeAfter()
	{
		float fTimeRatio = 0f;
		float sumDeltaTime = 0;
		float fAllAniPlayTime = 2.0f; 
		
		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Show_NoInput;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Show_NoInput;

		UnityUtil.SetResize2x2(PopupShopV7Camera.Instance.m_imgUpgradeFull, fTimeRatio);
		while (sumDeltaTime < fAllAniPlayTime)
		{
			sumDeltaTime += Time.deltaTime;
			fTimeRatio = sumDeltaTime / fAllAniPlayTime;
			UnityUtil.SetResize2x2(PopupShopV7Camera.Instance.m_imgUpgradeFull, fTimeRatio);

			yield return null;
		}
		fTimeRatio = sumDeltaTime/ fAllAniPlayTime;
		UnityUtil.SetResize2x2(PopupShopV7Camera.Instance.m_imgUpgradeFull, fTimeRatio);

		yield return new WaitForSeconds(1f);

		PopupShopV7Camera.Instance.m_imgUpgradeEmpty.gameObject.layer = UnityLayer.Hide;
		PopupShopV7Camera.Instance.m_imgUpgradeFull.gameObject.layer = UnityLayer.Hide;
	}

	IEnumerator PlayAfter(DelegatePlay func)
	{
		UIManager.instance.LockInput();

		Transform tmLure = PopupShopV7Camera.Instance.m_goShopModelLure.transform;
		Transform tmLine = PopupShopV7Camera.Instance.m_goShopModelLine.transform;
		Transform tmReel = PopupShopV7Camera.Instance.m_goShopModelReel.transform;
		Transform tmRod = PopupShopV7Camera.Instance.m_goShopModelRod.transform; 
		
		Vector3 imgBlackBottomPos = PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.transform.localPosition;
		
		Vector3 posReelStart = tmReel.position;
		Vector3 posRodStart = tmRod.position;
		Vector3 posReelEnd = PopupShopV7Camera.Instance.m_tmShopModelUpgradeReelCenter.position;
		Vector3 posRodEnd = posRodStart;
		posRodEnd.y += 2f;
		posRodEnd.z += 0.5f;

		Vector3 pos = tmLure.position; pos.y -= 3f; tmLure.position = pos;
		pos = tmLine.position; pos.y -= 3f; tmLine.position = pos;

		float sumDeltaTime = 0;

		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.gameObject.SetActive(true);
		Color c = PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.Color;
		c.a = 0.5f;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.Color = c;
		imgBlackBottomPos.z = 10f;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.transform.localPosition = imgBlackBottomPos;
		
		foreach(ParticleSystem p in PopupShopV7Camera.Instance.m_particleDisassemble)
		{
			p.Play();
		}


		sumDeltaTime = 0f;
		c = m_imgWhite.Color;
		c.a = 0f;
		m_imgWhite.Color = c;
		m_imgWhite.gameObject.layer = UnityLayer.Show_NoInput;

		bool bflashStart = false;
		foreach (ParticleSystem p in PopupShopV7Camera.Instance.m_particleDisassemble)
		{
			p.gameObject.layer = UnityLayer.ShopModel;
		}
		while (sumDeltaTime < 1.0f)
		{
			sumDeltaTime += Time.deltaTime;
			// r eases from 0 to 1 over the first second. The rod rises 2 and moves forward 0.5, or
			// the reel moves to the shop's upgrade center.
			float r = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticInOut, sumDeltaTime, 1f, 0f, 1f);
			if (GameData.IsRod(disassembleItemInfo.ItemID))
			{
				tmRod.position = posRodStart + (posRodEnd - posRodStart) * r;
			}
			else
			{
				tmReel.position = posReelStart + (posReelEnd - posReelStart) * r;
			}
			// The white flash peaks at 0.5 s. At 0.25 s and again at 0.75 s its alpha is 0.5.
			if (sumDeltaTime > 0f && sumDeltaTime < 0.5f)
			{
				c = Color.Lerp(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), sumDeltaTime * 2f);
				if (!bflashStart)
				{
					bflashStart = true;
				}
			}
			if (sumDeltaTime > 0.5f)
			{
				c = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), (sumDeltaTime - 0.5f) * 2f);
			}
			m_imgWhite.Color = c;
			yield return null;
		}		

		sumDeltaTime = 0f;
		c = m_imgWhite.Color;
		c.a = 0f;
		m_imgWhite.Color = c;

		bool bPositioning = false;
		float fAllAniPlayTime = 2.5f;
		float fDisassemblePlayTime = 1f;
		float fFlashInTime = 0.5f;
		while (sumDeltaTime < fAllAniPlayTime)
		{
			sumDeltaTime += Time.deltaTime;

			// Before 1 s, c keeps the zero alpha set just above, so the white image stays
			// invisible. At 1.25 s the alpha is 0.25.
			if (sumDeltaTime > fDisassemblePlayTime && sumDeltaTime < fDisassemblePlayTime + fFlashInTime)
			{
				c = Color.Lerp(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), sumDeltaTime - fDisassemblePlayTime);
			}
			if (sumDeltaTime > fDisassemblePlayTime + fFlashInTime)
			{
				// Runs once, after 1.5 s. It unlocks input, undoes the 3-unit drop and the model
				// move, stops and hides the particles, and then invokes the caller's callback.
				if (!bPositioning)
				{
					UIManager.instance.UnlockInput();

					pos = tmLure.position; pos.y += 3f; tmLure.position = pos;
					pos = tmLine.position; pos.y += 3f; tmLine.position = pos;
					if (GameData.IsRod(disassembleItemInfo.ItemID))
					{
						tmRod.position = posRodStart;
					}
					else
					{
						tmReel.position = posReelStart;
					}

					foreach (ParticleSystem p in PopupShopV7Camera.Instance.m_particleDisassemble)
					{
						p.gameObject.layer = UnityLayer.Hide;
						p.Stop();
					}

					func();
					bPositioning = true;
				}
				// The flash fades back out over the next second. At 2.0 s the alpha is 0.5, and by
				// 2.5 s it reaches 0.
				c = Color.Lerp(new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), sumDeltaTime - fDisassemblePlayTime - fFlashInTime);
			}
			m_imgWhite.Color = c;
			yield return null;
		}
	

		yield return null;

		sumDeltaTime = 0f;
		
		Color startColor = PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.Color;

		while (sumDeltaTime < 1.0f)
		{
			// Time runs five times faster here, so the black image fades out in about 0.2 s.
			sumDeltaTime += (Time.deltaTime * 5f);
			c = Color.Lerp(startColor, new Color(startColor.r,startColor.g,startColor.b,0f), sumDeltaTime);
			PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.Color = c;
			yield return null;
		}
		
		sumDeltaTime = 0f;
		// Restores the z 20 and disabled state that Show also sets.
		imgBlackBottomPos.z = 20f;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.transform.localPosition = imgBlackBottomPos;
		PopupShopV7Camera.Instance.m_imgBlackUpgradeBottom.gameObject.SetActive(false);
		yield return null;
	}
}
