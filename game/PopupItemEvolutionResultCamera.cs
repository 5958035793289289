/*
 * Shows the popup that reports an item evolution result, in a success or a failure variant. A
 * caller gets an instance from the static Instantiate, which loads the prefab and runs Init, then
 * calls ShowFail or ShowSuccess. Either one pushes the popup onto PopupCameraManager, fills every
 * text through SetDefaultInfo and starts the ShowAfter coroutine. On success ShowAfter plays a
 * flash, a star stamp, an option roulette and fireworks; on failure it plays a short fade. Update
 * drives the three TimeAnimation fades each frame. Hide fades the popup out, calls m_delHide, pops
 * it from the manager and destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupItemEvolutionResultCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();

	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgWhite;
	public UIPanel m_panel;
	public SpriteText m_textTitle;
	public ParticleSystem[] m_particle;

	public Transform m_tmItem;
	public Transform m_tmItemGlow;
	public SpriteRoot m_imgItemGlow;
	public SpriteText m_textName;
	public SpriteText m_textDuration;
	public SpriteText m_textDamage;
	public SpriteText m_textEvoGrade;
	public SpriteText m_textPearlSlotCount;
	public SpriteText[] m_arrTextOptions;
	public SpriteText m_textOptionReset;

	public Transform m_tmRollOption;
	public GameObject m_objRollOption;
	public SpriteText m_textRollOption;
	/// <summary>
	/// One hidden text clone per entry of GameData.ListRodOption, built in SetDefaultInfo and
	/// animated by RollAfter during the roulette.
	/// </summary>
	List<SpriteText> m_listRollRodOption;
	/// <summary>
	/// Set only on success, and only when the last parsed option's index falls inside
	/// m_arrTextOptions; ShowAfter reveals this slot when the roulette ends.
	/// </summary>
	GameObject m_objNewOption;
	SpriteText m_textNewOption;

	public Transform m_tmTop;
	public GameObject m_objTopBtnClose;

	public Transform m_tmBottom;
	public UIButton m_btnBottom;
	public SpriteText m_textBtnBottom;

	/// <summary>
	/// Both default to empty delegates, so they can be invoked without a null check: m_delUpdate
	/// runs once the panel is brought in, and m_delHide runs after the hide fade, before the object
	/// is destroyed.
	/// </summary>
	public DelegateHide m_delHide = delegate(){};
	public DelegateHide m_delUpdate = delegate(){};

	ItemInfoCommonUI m_itemInfo;
	PearlUpgradeEffect m_effect;

	/// <summary>
	/// These are placeholders until Init replaces them with real fades; Update ticks them every
	/// frame.
	/// </summary>
	TimeAnimation m_aniBlack = TimeAnimation.Empty;
	TimeAnimation m_aniWhite = TimeAnimation.Empty;
	TimeAnimation m_aniStarGlow = TimeAnimation.Empty;

	Transform m_tmTextEvoGrade;

	ShopItemData m_data;
	bool m_bSuccess = false;
	int m_iPrevDamage = 0;
	
	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}
	
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The alpha is scaled by 0.8, so the black board tops out at 80% opacity (v = 1 gives
		// 0.8).
		m_imgBlack.Color = new Color(1f,1f,1f,v*0.8f);
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			// 반드시 검정판은 카메라 시야보다 커야만 한다~
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void DelegateAniWhite(float v, TimeAnimation.Ani ani)
	{
		m_imgWhite.Color = new Color(1f,1f,1f,v);
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			// 반드시 검정판은 카메라 시야보다 커야만 한다~
			UnityUtil.SetFullSizeMore(m_imgWhite, 1.1f);
			m_imgWhite.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgWhite.gameObject.SetActive(false);
		}
	}

	void DelegateAniStarGlow(float v, TimeAnimation.Ani ani)
	{
		// circularIn keeps the glow faint for most of the fade and brightens it near the end.
		float alpha = EZAnimation.circularIn(v, 0.0f, 1.0f, 1.0f);
		m_imgItemGlow.Color = new Color(1f, 1f, 1f, alpha);
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			m_imgItemGlow.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgItemGlow.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Awake()
	{
		// 아이템 장착 실패/성공 공용 정보
		var res = Resources.Load("UI/Common/ItemInfoCommonUI");
		// The shared item info UI is parented under m_tmItem at unit scale and offset by -1 on
		// local z.
		var go = Instantiate(res) as GameObject;
		go.name = "ItemInfoCommonUI";
		var tm = go.transform;
		tm.parent = m_tmItem;
		tm.localScale = Vector3.one;
		tm.localPosition = new Vector3(0f,0f,-1f);
		m_itemInfo = go.GetComponent<ItemInfoCommonUI>();
		
		// The upgrade effect sits 3 world units lower on z than m_tmItem.
		res = Resources.Load("Effect/Prefabs/feb_plight001");
		go = Instantiate(res) as GameObject;
		var v = m_tmItem.position;
		v.z -= 3.0f;
		go.transform.parent = m_tmItem;
		go.transform.position = v;
		m_effect = go.GetComponent<PearlUpgradeEffect>();
	}

	void Init()
	{
		// Both boards are re-centred on y, and the white one starts transparent and inactive so
		// the success flash fades in from nothing.
		var v = m_imgBlack.transform.localPosition;
		v.y = 0.0f;
		m_imgBlack.transform.localPosition = v;

		v = m_imgWhite.transform.localPosition;
		v.y = 0.0f;
		m_imgWhite.transform.localPosition = v;
		m_imgWhite.Color = new Color(1f, 1f, 1f, 0f);
		m_imgWhite.gameObject.SetActive(false);
		
		// Fade lengths: the black fade takes 0.3 s, the white flash 0.2 s and the star glow 0.3 s.
		m_aniBlack = new TimeAnimation(0.3f, DelegateAniBlack);
		m_aniWhite = new TimeAnimation(0.2f, DelegateAniWhite);
		m_aniStarGlow = new TimeAnimation(0.3f, DelegateAniStarGlow);
		
		// The fireworks are made non-looping and stopped so that they only fire from ShowAfter's
		// success branch.
		foreach (var ps in m_particle)
		{
			ps.loop = false;
			ps.Stop();
		}
	}

	public void ShowFail(ShopItemData data)
	{
		PopupCameraManager.Push(this, GetType().ToString());

		m_data = data;
		m_bSuccess = false;
		m_textTitle.LocalizedText = "#Evolution_FailTitle";
		// The rod name is wrapped in its grade colour tag and followed by a reset to white, then
		// passed as an argument to the failure description.
		m_textName.LocalizedText = Localization.Get("#Evolution_FailDesc"
			, ShopInfo.GetGradeColorStr(m_data.m_iGrade) 
				+ GameData.LocalizationRodFullName(m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_strRodOption)
				+ "[#ffffff]"
		);

		SetDefaultInfo();

		// It is started by name so that HideAfter can stop it with StopCoroutine("ShowAfter").
		StartCoroutine("ShowAfter");
	}

	public void ShowSuccess(ShopItemData data, int iPrevDamage)
	{
		PopupCameraManager.Push(this, GetType().ToString());

		m_data = data;
		m_iPrevDamage = iPrevDamage;
		m_bSuccess = true;
		m_textTitle.LocalizedText = "#Evolution_SuccessTitle";
		m_textName.LocalizedText = GameData.LocalizationRodFullName(m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_strRodOption);
		m_textName.Color = ShopInfo.GetGradeColor(m_data.m_iGrade);
		// The transform is cached for the slide-in played by ShowEvoGrade.
		m_tmTextEvoGrade = m_textEvoGrade.transform;

		SetDefaultInfo();

		StartCoroutine("ShowAfter");
	}

	void SetDefaultInfo()
	{
		bool bNoPenalty = false; // PVE2.0 페널티 없는 토큰 보유 여부
		m_itemInfo.CreateItemInfo(m_data.m_strItemID, m_data.m_iGrade, "+", m_data.m_iUpgrade, bNoPenalty);
		

		// A consumable, repairable item shows its current and maximum duration; a consumable,
		// non-repairable item shows only its current duration; anything else shows as unlimited.
		if( m_data.m_bConsumable )
		{
			if( m_data.m_bRepairable )
			{
				m_textDuration.LocalizedText = Localization.Get("#S7_Duration_Rod", m_data.m_iDuration, m_data.m_iMaxDuration);
			}
			else
			{
				m_textDuration.LocalizedText = Localization.Get("#S7_Duration_Rod_NoRepair", m_data.m_iDuration);
			}
		}
		else
		{
			m_textDuration.LocalizedText = "#S7_Duration_Rod_Unlimit";
		}
		var iTotalDamage = 0;
		iTotalDamage = GameData.GetEvolutionTotalDamage(m_data.m_strItemID, m_data.m_iUpgrade, m_data.m_iEvoGrade);
		
		if( m_bSuccess )
		{
			m_textDamage.LocalizedText = Localization.Get("#Evolution_FailDamage", iTotalDamage);
		}
		else
		{
			m_textDamage.LocalizedText = Localization.Get("#Evolution_FailDamage", iTotalDamage);
		}

		// An evolution grade of 0 shows the no-grade text rather than a number.
		if( m_data.m_iEvoGrade == 0 )
		{
			m_textEvoGrade.LocalizedText = "#Evolution_NoGrade";
		}
		else
		{
			m_textEvoGrade.LocalizedText = Localization.Get("#Evolution_SuccessGrade", m_data.m_iEvoGrade);
		}

		m_textPearlSlotCount.LocalizedText = Localization.Get("#S7_Socket_Cnt", m_data.m_iSocket);

		var listValue = GameData.ParsingRodOption(m_data.m_strRodOption);
		// The last parsed option is treated as the new one. Example: with 3 options and 5 slots,
		// slots 0 and 1 are shown and slot 2 is the last; on success it is hidden and the roulette
		// anchor moves to it, on failure it is shown; slots 3 and 4 are hidden.
		for( int i=0; i<m_arrTextOptions.Length; i++ )
		{
			if( i < listValue.Count-1 )
			{
				var v = listValue[i];
				m_arrTextOptions[i].gameObject.SetActive(true);
				m_arrTextOptions[i].LocalizedText = Localization.POINT + " " + GameData.LocalizationRodOptionNameValue(v);
			}
			else if( i == listValue.Count-1 )
			{
				if( m_bSuccess )
				{
					var v = listValue[i];
					m_textNewOption = m_arrTextOptions[i];
					m_objNewOption = m_arrTextOptions[i].gameObject;
					m_objNewOption.SetActive(false);
					m_arrTextOptions[i].LocalizedText = Localization.POINT + " " + GameData.LocalizationRodOptionNameValue(v);
					m_tmRollOption.localPosition = m_arrTextOptions[i].transform.localPosition;
				}
				else
				{
					var v = listValue[i];
					m_arrTextOptions[i].gameObject.SetActive(true);
					m_arrTextOptions[i].LocalizedText = Localization.POINT + " " + GameData.LocalizationRodOptionNameValue(v);
				}
			}
			else
			{
				m_arrTextOptions[i].gameObject.SetActive(false);
			}
		}
		// This reads the first slot's character size, so m_arrTextOptions must not be empty.
		Localization.ResizeToSinglelineLocalizeText(m_arrTextOptions, m_arrTextOptions[0].characterSize);

		// The reset notice appears when the flag for the item's grade is false: grades up to 5
		// check m_bEquipInit, grades 6 and up check m_bEvoEquipInit. The text is set in both
		// branches so that ShowAfter can reveal the notice later.
		if( ( m_data.m_iGrade <= 5 && !m_data.m_bEquipInit ) 
		 || ( m_data.m_iGrade >= 6 && !m_data.m_bEvoEquipInit ) )
		{
			m_textOptionReset.gameObject.SetActive(true);
			m_textOptionReset.LocalizedText = Localization.POINT + " " + Localization.Get("#Evolution_NotInitialize");
		}
		else
		{
			m_textOptionReset.gameObject.SetActive(false);
			m_textOptionReset.LocalizedText = Localization.POINT + " " + Localization.Get("#Evolution_NotInitialize");
		}
		
		// 룰렛돌릴 때 사용할 TEXT ;)
		m_listRollRodOption = new List<SpriteText>();
		foreach(var data in GameData.ListRodOption)
		{
			// Each clone sits at the origin of the template's parent on the Hide layer until
			// RollAfter switches its layer.
			GameObject go = GameObject.Instantiate(m_textRollOption.gameObject);
			go.transform.parent = m_textRollOption.transform.parent;
			go.transform.localPosition = Vector3.zero;
			UnityUtil.SetLayerRecursively(go.transform, UnityLayer.Hide);
			
			var sprText = go.GetComponent<SpriteText>();		
			// The order is zero-padded to three digits; for example, order 7 gives the suffix
			// "_007".
			sprText.name = string.Format("{0}_{1:000}", m_textRollOption.name, data.m_iOrder);
			
			RodOptionValue rodOption = new RodOptionValue();
			rodOption.key = data.m_strKey;
			// The roulette texts show each option's value at upgrade 1.
			rodOption.upgrade = 1;
			rodOption.order = data.m_iOrder;
			
			sprText.LocalizedText = Localization.POINT + " " + GameData.LocalizationRodOptionNameValue(rodOption);
			m_listRollRodOption.Add(sprText);
		}
		if (D.L) Debug.Log("m_listRollRodOption " + m_listRollRodOption.Count );
		///////////////////////////
		
		m_textRollOption.gameObject.SetActive(false);
		m_objRollOption.SetActive(false);

		if( m_bSuccess )
		{
			// On success, an item that is already equipped gets an OK button and no top close
			// button, and an unequipped item gets an equip button. A failure always gets OK.
			if( UserInfo.Instance.IsEquip(m_data.m_nItemUID) )
			{
				// 이미 장착한 상태로 열린 경우 하단 버튼 OK버튼
				// 장착창에서 열린 경우 Close버튼으로 바꿔준다~
				m_objTopBtnClose.SetActive(false);
				m_textBtnBottom.LocalizedText = "#ButtonOK";
			}
			else
			{
				m_objTopBtnClose.SetActive(true);
				m_textBtnBottom.LocalizedText = "#S7_Equip";
			}
		}
		else
		{
			m_objTopBtnClose.SetActive(false);
			m_textBtnBottom.LocalizedText = "#ButtonOK";
		}
	}

	IEnumerator ShowAfter()
	{
		// Input stays locked for the sequence; each branch unlocks it. On success the unlock comes
		// before the fireworks.
		UIManager.SafeLockInput();

		yield return null;

		// 플래시 등장
		if( m_bSuccess )
		{
			// The evolution grade text stays hidden until ShowEvoGrade moves it to a visible
			// layer.
			UnityUtil.SetLayerRecursively(m_textEvoGrade, UnityLayer.Hide);

			m_itemInfo.m_equipGradeManager.PrepareForLastStamp();

			SoundManager.Instance.PlayUISound(UI_SOUND.LandingRewardGood);
			// The white flash and the item glow fade in while the black board snaps off; the black
			// board fades back in once the panel is shown.
			m_aniWhite.Show(true);
			m_aniStarGlow.Show(true);
			m_aniBlack.HideJust();
			yield return new WaitForSeconds(0.3f);

			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
			m_panel.BringIn();
			
			
			// 검은화면 난타전
			m_aniBlack.Show(true);
			
			m_delUpdate();

			m_aniWhite.Show(false);
			yield return new WaitForSeconds(0.6f);
			
			// 별 스탬프
			var bStampDone = false;
			// The callback only sets a flag, and the loop below polls it once per frame.
			m_itemInfo.m_equipGradeManager.PlayLastStamp( () => {
				bStampDone = true;
			});

			while(!bStampDone) {
				yield return null;
			}

			// This runs alongside the rest of this coroutine.
			StartCoroutine("ShowEvoGrade");

			yield return new WaitForSeconds(0.3f);

			// 룰렛!
			m_objRollOption.SetActive(true);
			
			TimeHolder timer = new TimeHolder(0.5f);
		
			SoundManager.Instance.PlayUISound(UI_SOUND.RouletteSpin);
				

			float ani = 0.1f; // 속도 애니 처음 움직이는 많큼 꾸므럭~
			float delay = 0f;
			int count = 0;
			// The roll starts are staggered. The first roll starts at 0 s and lasts 0.1 s; the
			// next lasts 0.12 s and starts at 0.06 s; the third lasts 0.14 s and starts at 0.13 s.
			// The break is checked after each start, so at most twelve rolls run.
			foreach (var roll in m_listRollRodOption)
			{				
				StartCoroutine(RollAfter(roll, delay, ani));
				if (10 < count) break; // 너무 많으면 걍 빠이~
				ani += 0.02f;
				delay += ani / 2f;
				++count;
			}
			ani = 0.15f;
			yield return new WaitForSeconds(delay);

			SoundManager.Instance.StopUISound();
			yield return new WaitForSeconds(0.3f);
			SoundManager.Instance.PlayUISound(UI_SOUND.Stop_Roll);

			m_objNewOption.SetActive(true);
			// The new option slides between y+10 and its resting y with a quadratic ease-out over
			// 0.3 s, and its alpha follows the timer ratio.
			var y = m_textNewOption.transform.localPosition.y;
			timer.Reset(0.3f);
			var c = m_textNewOption.Color;
			c.a = 0f;
			m_textNewOption.Color = c;
			do
			{
				timer.Update();
				var r = timer.Ratio;
				var p = m_textNewOption.transform.localPosition;
				p.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.QuadraticOut, r, 1f, 10f + y, y);
				m_textNewOption.transform.localPosition = p;
				c = m_textNewOption.Color;
				c.a = r;
				m_textNewOption.Color = c;

				yield return null;
			} while(timer.IsLive);

			yield return new WaitForSeconds(0.3f);
			
			m_effect.Show();
			SoundManager.Instance.PlayUISound(UI_SOUND.Firework);

			yield return new WaitForSeconds(0.8f);

			UIManager.SafeUnlockInput();
			// 폭죽!
			UnityUtil.Shuffle(m_particle);
			foreach( var ps in m_particle )
			{
				ps.loop = false;
				ps.Play();
				SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
			}

			// 초기화 불가의 경우 이펙트 후 노출 처리
			if(m_data.m_iGrade >= 6 && m_data.m_bEvoEquipInit)
			{
				m_textOptionReset.gameObject.SetActive(true);
			}

		}
		else
		{
			// 패배화면 등장
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
			// On failure there is no roulette, flash or glow: those are cut at once and only the
			// black fade plays.
			m_objRollOption.SetActive(false);
			m_panel.BringIn();
			
			m_aniWhite.HideJust();
			m_aniStarGlow.HideJust();
			m_aniBlack.Show(true);
			
			// 별 스탬프 닐~ㅋ

			yield return new WaitForSeconds(0.3f);

			SoundManager.Instance.PlayUISound(UI_SOUND.PlayLose);

			m_delUpdate();
			
			UIManager.SafeUnlockInput();
		}

		yield return new WaitForSeconds(0.3f);

	}

	IEnumerator RollAfter(SpriteText roll, float delay, float life)
	{
		// Each roll waits for its own start delay, then moves to a visible layer.
		yield return new WaitForSeconds(delay);
		roll.gameObject.layer = UnityLayer.Show_NoInput;
		
		var tmRoll = roll.transform;
		var pos = tmRoll.localPosition;
		var scale = tmRoll.localScale;
		var c = roll.Color;
		c.a = 0f;
		roll.Color = c;
		
		TimeHolder timer = new TimeHolder(life);
		do
		{
			timer.Update();
			var r = timer.Ratio;
			
			// Example: with sin(r·π), the alpha goes 0 → 1 at r = 0.5 → 0. The vertical scale
			// follows the alpha, while y sweeps between 4 and -4, so each roll ends fully
			// transparent.
			c.a = Mathf.Sin(r*Mathf.PI);
			roll.Color = c;
			
			scale.y = c.a;
			tmRoll.localScale = scale;
			
			pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Default, r, 1f, 4f, -4f);
			tmRoll.localPosition = pos;
			
			yield return null;
		}while(timer.IsLive);
	}

	IEnumerator ShowEvoGrade()
	{
		TimeHolder timer = new TimeHolder(0.5f);
		var pos = m_tmTextEvoGrade.localPosition;
		var xTo = pos.x;
		var xDelta = 30f;
		var xFrom = xTo + xDelta;
		var c = m_textEvoGrade.Color;
		c.a = 0f;
		m_textEvoGrade.Color = c;
		
		UnityUtil.SetLayerRecursively(m_textEvoGrade, UnityLayer.Show_NoInput);

		do
		{
			timer.Update();
			// The backOut easing overshoots before settling. The text starts 30 units right of its
			// rest x and ends there; for example, a rest x of 100 starts at 130.
			c.a = EZAnimation.backOut(timer.Ratio, 0.0f, 1.0f, 1.0f);
			m_textEvoGrade.Color = c;
			
			pos.x = EZAnimation.backOut(timer.Ratio, xFrom, -xDelta, 1f);
			m_tmTextEvoGrade.localPosition = pos;
			
			yield return null;
		}while(timer.IsLive);
	}

	public void Hide()
	{
		StartCoroutine("HideAfter");
	}

	IEnumerator HideAfter()
	{
		// This waits one frame, then stops only ShowAfter. RollAfter and ShowEvoGrade were started
		// separately and keep running until the object is destroyed.
		yield return null;

		StopCoroutine("ShowAfter");
		
		m_aniBlack.Show(false);
		m_panel.Dismiss();
	
		yield return new WaitForSeconds(0.3f);

		// m_delHide runs before the popup is popped and destroyed.
		m_delHide();
		PopupCameraManager.Pop(this);
		Destroy(gameObject);
	}

	public void OnEscape()
	{
		OnClose();
	}

	void OnBottom()
	{
		if (D.L) Debug.Log("OnBottom");

		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// Only a success on an unequipped item opens the shop's equip detail; every other case
		// closes the popup like the X button does.
		if( m_bSuccess && !UserInfo.Instance.IsEquip(m_data.m_nItemUID) )
		{
			PopupShopV7Camera.Instance.OnEvent(PopupShopV7Camera.ShopEvent.DetailEquip, m_data);
			Hide();
		}
		else
		{
			OnClose();
		}
	}

	void OnClose()
	{
		if (D.L) Debug.Log("OnClose");

		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		m_aniBlack.Update();
		m_aniWhite.Update();
		m_aniStarGlow.Update();

		// While the glow is active it spins at 45 degrees per second.
		if( m_tmItemGlow.gameObject.activeSelf )
			m_tmItemGlow.Rotate(Vector3.forward, Time.deltaTime*45f);
	}

	public static PopupItemEvolutionResultCamera Instantiate()
	{
		var res = Resources.Load("UI/PopupPanel/PopupItemEvolutionResultCamera");
		var go = Instantiate(res) as GameObject;
		var s = go.GetComponent<PopupItemEvolutionResultCamera>();
		// A prefab without this component is destroyed and null is returned, skipping Init, so
		// callers must check for null.
		if( null == s )
		{
			if (D.L) Debug.LogError("Resources.Load(PopupItemEvolutionResultCamera) -> GetComponent<PopupItemEvolutionResultCamera>() fail");
			Destroy(go);
			return null;
		}
		s.Init();
		return s;
	}
}
