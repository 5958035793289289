/*
 * Shows a guild level-up celebration using the popup fields of PopupGuildShopLevelUpCamera. Show
 * pushes the popup on PopupCameraManager, sets the emblem and starts ShowAfter. ShowAfter plays
 * the sound, fades in the backdrop, fills the texts through Init and animates the close button in
 * over one second while input is locked. It then fires the particles one by one in shuffled order.
 * OnClose stops the particles before calling Hide.
 */
using UnityEngine;
using System.Collections;

public class PopupGuildLevelUpCamera : PopupGuildShopLevelUpCamera, IPopupCamera
{
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	TimeAnimation m_aniClose = TimeAnimation.Empty;
	
	void Awake()
	{
		UnityUtil.CheckRenderCamera(this, m_cameraPopup);

		//// 닫기버튼도 에니메이션 있다
		m_buttonClose.Transitions = UnityUtil.DefaultButtonAnimation();
	}
	
	/// <summary>
	/// The description gets a second line when any GuildUnlockData entry has the current guild
	/// level, e.g. level 5 with an entry for level 5. Each call also builds a new one-second
	/// close-button animation.
	/// </summary>
	public void Init()
	{
		m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
		m_emblem.Level = GuildInfo.Data.m_iLevel;
		m_emblem.League = GuildInfo.Data.m_iLeague;
		
		m_aniClose = new TimeAnimation(1.0f, new TimeAnimation.DelegateAni(this.DelegateAniClose));
		m_textLevelNum.Text = GuildInfo.Data.m_iLevel.ToString();
		m_textBodyTitle.LocalizedText = "#PopupLevelUpTitle";
		m_textDesc.lineSpacing = 1.1f;

		bool newStoreOpen = false;
		foreach(GuildUnlockData data in GameData.ListGuildUnlockData)
		{
			if(data.m_iGuildLevel == GuildInfo.Data.m_iLevel)
			{
				newStoreOpen = true;
				break;			
			}
		}

		if(newStoreOpen)
			m_textDesc.LocalizedText = Localization.Get("#GUILD_CHAT_LEVELUP") + "\n" + Localization.Get("#GUILD_CHAT_STOREOPEN");
		else
			m_textDesc.LocalizedText = Localization.Get("#GUILD_CHAT_LEVELUP");
	}
	
	/// <summary>
	/// Hides the base Show and pushes onto the popup manager before the coroutine starts.
	/// </summary>
	public new void Show()
	{
		PopupCameraManager.Push(this, GetType().ToString());

		m_emblem.EmblemID = GuildInfo.Data.m_strIcon;
		m_emblem.Level = GuildInfo.Data.m_iLevel;
		m_emblem.League = GuildInfo.Data.m_iLeague;
		m_emblem.IsShowLevel = true;

		StartCoroutine(ShowAfter());
	}
	
	IEnumerator ShowAfter()
	{
		m_aniClose.HideJust();
		SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		Init();
		
		m_aniClose.Show(true);
		// Input stays locked for the one-second close-button animation, so nothing can be pressed
		// until it finishes.
		UIManager.instance.LockInput();
		yield return new WaitForSeconds(1.0f);
		UIManager.instance.UnlockInput();

		UnityUtil.Shuffle(m_particle);

		// Each particle system plays once with its own firework sound, then waits a random 0.4 to
		// 0.7 seconds before the next one.
		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Play();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
			yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
		}		
	}

	void Start()
	{
		m_buttonClose.scriptWithMethodToInvoke	= this;
		m_buttonClose.LocalizedText				= "#ButtonOK";
		
		// Particles are stopped and set not to loop here, so they only play during ShowAfter.
		foreach(ParticleSystem p in m_particle)
		{
			p.loop = false;
			p.Stop();
		}
		
		m_aniBlack = new TimeAnimation(0.1f, new TimeAnimation.DelegateAni(this.DelegateAniBlack));
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
		m_aniClose.Update();
		// The star glow turns 45 degrees per second.
		m_tmStarGlow.transform.Rotate(Vector3.forward, Time.deltaTime * 45.0f);
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonCancel);

		foreach(ParticleSystem p in m_particle)
		{
			p.Stop();
			// Stopped particles are moved to the button-ignore layer before the popup hides.
			p.gameObject.layer = (int)GUICollider.EZ_BUTTON_IGNORE;
		}
		
		Hide();
	}

	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Color(1, 1, 1, v*0.5f);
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
	
	// 화면 출력
	public static PopupGuildLevelUpCamera Instantiate()
	{
		// No instance is cached; each call makes a new popup and returns null if any step fails.
		Object res = Resources.Load("UI/PopupPanel/PopupGuildLevelUpCamera");
		if(UnityUtil.IsNull("Resources.Load(PopupGuildLevelUpCamera) fail", res))
			return null;
		
		GameObject go =  Instantiate(res) as GameObject;
		if(UnityUtil.IsNull("Instantiate(PopupGuildLevelUpCamera) fail", go))
			return null;
		
		PopupGuildLevelUpCamera popup = go.GetComponent<PopupGuildLevelUpCamera>();
		if(UnityUtil.IsNull("GetComponent<PopupGuildLevelUpCamera>() fail", popup))
		{
			Destroy(go);
			return null;
		}

		return popup;
	}
	
	/// <summary>
	/// Waits one frame, then dismisses the panel, fades out the backdrop, calls m_delHide and
	/// destroys the popup.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;
		
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delHide();
		Destroy(gameObject);
	}

	/// <summary>
	/// Alpha follows v directly, and scale follows v through an ElasticOut ease. BeginShow
	/// activates the button on the button layer, EndShow moves it to the gray-ignore layer, and
	/// EndHide deactivates it.
	/// </summary>
	void DelegateAniClose(float v, TimeAnimation.Ani ani)
	{
		m_buttonClose.Color = new Color(1, 1, 1, v);
		float scale = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ElasticOut, v, 1.0f, 0.0f, 1.0f);
		m_buttonClose.transform.localScale = new Vector3(scale,scale,1);

		if(ani == TimeAnimation.Ani.BeginShow)
		{
			m_buttonClose.gameObject.SetActive(true);
			m_buttonClose.gameObject.layer = (int)GUICollider.EZ_BUTTON_LAYER;
		}
		else if(ani == TimeAnimation.Ani.EndShow)
		{
			m_buttonClose.gameObject.layer = (int)GUICollider.EZ_BUTTON_GRAY_IGNORE;
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_buttonClose.gameObject.SetActive(false);
		}
	}
}
