/*
 * Drives the info panel of the evolution popup. It fills the texts and the two ItemInfoCommonUI
 * panels from the PopupItemEvolutionStatus given to Init, counts the total rate up or down when
 * the drug changes, and plays the arrow sequences for success and failure. Init and the other
 * public calls use state that Awake builds: the arrow sprite array, the two particle effects and
 * the drug icons, which load asynchronously. m_fEvoRate carries the last shown rate between
 * SetTextsAndValues, ChangeDrugRate and the count coroutine. Between sequences a RepeatAnimation
 * ticked in Update sweeps a faint glow along the arrows, and both sequences stop it and restart it
 * after calling the caller's finish callback.
 */
using UnityEngine;
using System.Collections;

public class PopupItemEvolutionInfo : MonoBehaviour
{
	public SpriteText m_textItemName = null;
	public ItemInfoCommonUI m_itemInfoOld = null;
	public ItemInfoCommonUI m_itemInfoNew = null;
	public SpriteText m_textEvoRateItem = null;
	public SpriteText m_textEvoRateDrug = null;
	public SpriteText m_textEvoRateValue = null;
	
	public GameObject[] m_arrEvoProgressArrows = null;
	/// <summary>
	/// Filled in Awake with the SpriteRoot of the object at the same index in
	/// m_arrEvoProgressArrows, so every animation fades an arrow through this array.
	/// </summary>
	private SpriteRoot[] m_arrImgEvoProgressArrows = null;
	
	public SpriteText m_textEvoGradeOld = null;
	public SpriteText m_textEvoGradeNew = null;
	
	public SpriteText m_textDamage = null;
	public SpriteText m_textDamageValueOld = null;
	public SpriteText m_textDamageValueArrow = null;
	public SpriteText m_textDamageValueNew = null;
	
	public SpriteText m_textDesc = null;
	
	public Transform m_tmEvoDrugIconParent = null;
	
	private PopupItemEvolutionStatus m_status = null;
	
	private ParticleEffect m_effectEvolution = null;
	
	private ParticleEffect m_effectChangeDrug = null;
	
	/// <summary>
	/// Total rate currently on screen. ChangeDrugRate passes it as the start of the count before
	/// overwriting it with the new total.
	/// </summary>
	private float m_fEvoRate = 0f;
	
	private GameObject m_objEvoDrugIconPremium = null;
	private GameObject m_objEvoDrugIconNormal = null;
	
	/// <summary>
	/// Idle glow loop over the arrows. It advances only through Update, and it is stopped while a
	/// success or failure sequence plays.
	/// </summary>
	private RepeatAnimation m_aniArrowProgressRepeat = RepeatAnimation.Empty;
	
	private static Color COLOR_NORMAL = new Color( 92.0f/255.0f, 248.0f/255.0f, 157.0f/255.0f );	//교배레이트가 100% 이하일때 숫자 색깔
	private static Color COLOR_OVER = new Color( 255.0f/255.0f, 223.0f/255.0f, 1.0f/255.0f );			//교배레이트가 100%가 넘었을때 숫자 색깔
	
	/// <summary>
	/// Carries both rates into PlayRateAniAfter, because a coroutine started by name can receive
	/// only one argument.
	/// </summary>
	class RateAniData
	{
		public float curRate = 0f;
		public float newRate = 0f;
	}
	
	/// <summary>
	/// Role of an arrow inside the three-arrow window of the idle glow. Each role has its own alpha
	/// curve in SetProgressImageAlpha.
	/// </summary>
	enum ProgressRepeatType
	{
		Prev = 0,
		Curr,
		Next,
	}
	
	public void Init( PopupItemEvolutionStatus status ) {
		m_status = status;
		
		// 진화 할 때 목표 레벨에 달한 진화 단계의 아이콘을 보여주기 위해 진화가 모두 끝나기 전까지 숨겨 둠
		HideProgressArrow();
		
		SetTextsAndValues();
		
		ChangeDrugIcon();
	}
	
	public void UpdateUI() {
		SetTextsAndValues();
		ChangeDrugIcon();
	}
	
	/// <summary>
	/// Refreshes the item and drug rate texts, then counts the total from the previously shown
	/// value to the status's new EvoRate, for example from 80 to 110.
	/// </summary>
	public void ChangeDrugRate() {
		m_textEvoRateItem.Text = m_status.GetEvoRateItem();
		m_textEvoRateDrug.Text = m_status.GetEvoRateDrug();
		float fTotalEvoRate = m_status.EvoRate;
				
		// 숫자를 애니메이션으로 나오게 해준다..
		PlayRateAni( m_fEvoRate, fTotalEvoRate );
		m_fEvoRate = fTotalEvoRate;
		
		ChangeDrugIcon();
	}
	
	/// <summary>
	/// Stopping by name works because the coroutine is also started by name. ResetRateAni then
	/// writes m_fEvoRate, which still holds the target of any interrupted count, so the label jumps
	/// to that value before the new count starts.
	/// </summary>
	private void PlayRateAni( float curRate, float newRate ) {
		StopCoroutine( "PlayRateAniAfter" );
		ResetRateAni();
		RateAniData data = new RateAniData();
		data.curRate = curRate;
		data.newRate = newRate;
		StartCoroutine( "PlayRateAniAfter", data );
	}
	
	private void ResetRateAni() {
		SetTotalEvoRate( m_fEvoRate );
	}
	
	/// <summary>
	/// Waits 0.3 s, plays the drug-change effect, then eases the label from curRate to newRate with
	/// quarticOut over 0.3 s. For 80 to 110, deltaRate is 30, and a timer ratio of 1 shows 110.0%
	/// in COLOR_OVER. The counting sound starts only for a nonzero change, but the stop call runs
	/// either way.
	/// </summary>
	private IEnumerator PlayRateAniAfter( RateAniData dataAni ) {
		yield return new WaitForSeconds( 0.3f );
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ResultMark);
		
		m_effectChangeDrug.Play();
		
		TimeHolder timer = new TimeHolder( 0.3f );
		float deltaRate = dataAni.newRate - dataAni.curRate;
		
		if( D.L) Debug.Log(deltaRate);
		
		if(deltaRate != 0){
			PopupShopV7Camera.Instance.m_SoundObject.PlayEffectSound(SHOP_EFFECT_SOUND.CountLength);
		}
				
		// The do-while writes the label at least once, even if the timer is no longer live after
		// its first update.
		do {
			timer.Update();		// 타이머 업데이트
			float rate = EZAnimation.quarticOut( timer.Ratio, dataAni.curRate, deltaRate, 1.0f );
			SetTotalEvoRate( rate );
			yield return null;
		} while( timer.IsLive );
		
		PopupShopV7Camera.Instance.m_SoundObject.StopEffectSound(SHOP_EFFECT_SOUND.CountLength);
	}
	
	/// <summary>
	/// Formats the rate to one decimal but picks the colour from the unrounded value. So 100.04
	/// prints as 100.0% yet gets COLOR_OVER, because only values above 100 switch colour.
	/// </summary>
	private void SetTotalEvoRate( float fRate ) {
		m_textEvoRateValue.Text = string.Format( "{0:0.0}%", fRate );
		if( fRate > 100.0f ) {
			m_textEvoRateValue.Color = COLOR_OVER;
		}
		else {
			m_textEvoRateValue.Color = COLOR_NORMAL;
		}
	}
	
	/// <summary>
	/// Sets m_fEvoRate directly, with no count, so a later ChangeDrugRate counts from this value.
	/// </summary>
	public void SetTextsAndValues() {
		// [itemID] +[grade]
		m_textItemName.LocalizedText = m_status.GetItemName();
		m_textItemName.Color = m_status.GetItemColor();
		m_status.SetItemInfo( m_itemInfoOld, m_itemInfoNew );
		
		// (~~) lv27 낚싯대(10/30성장)
		m_textEvoGradeOld.LocalizedText = m_status.GetEvoGradeOld();
		m_textEvoGradeNew.LocalizedText = m_status.GetEvoGradeNew();
		
		// 교배 조합 아이템1lv55 + 교배 조합아이템2 lv30 = 성장예정치 + 약을 넣으면 +%
		m_textEvoRateItem.Text = m_status.GetEvoRateItem();
		m_textEvoRateDrug.Text = m_status.GetEvoRateDrug();
		m_fEvoRate = m_status.EvoRate;
		SetTotalEvoRate( m_fEvoRate );
		
		// 공격력 (업글한 파워)lv27 -> (업글한 파워)lv55예정
		m_textDamageValueOld.Text = m_status.GetOldDamage().ToString();
		m_textDamageValueArrow.LocalizedText = Localization.Get( "#S7_->" );
		m_textDamageValueNew.Text = m_status.GetNewDamage().ToString();
	}
	
	/// <summary>
	/// Shows one of the two drug icons from Awake on Show_NoInput and puts the other on Hide. A
	/// selected drug ID of Ie_7001_02 shows the Ie_7001_02 icon. Any other ID, or a null status,
	/// shows the Ie_7001_01 icon.
	/// </summary>
	private void ChangeDrugIcon() {
		int iType = 0;
		if( m_status != null ) {
			if( m_status.GetSelectedDrugID() == "Ie_7001_02" )
				iType = 1;
		}
		
		if( iType == 1 ) {
			UnityUtil.SetLayerRecursively( m_objEvoDrugIconPremium, UnityLayer.Hide );
			UnityUtil.SetLayerRecursively( m_objEvoDrugIconNormal, UnityLayer.Show_NoInput );
		}
		else {
			UnityUtil.SetLayerRecursively( m_objEvoDrugIconPremium, UnityLayer.Show_NoInput );
			UnityUtil.SetLayerRecursively( m_objEvoDrugIconNormal, UnityLayer.Hide );
		}
	}
	
	private void HideProgressArrow() {
		foreach( GameObject obj in m_arrEvoProgressArrows ) {
			obj.SetActive( false );
		}
	}
	
	/// <summary>
	/// delFinish is invoked from inside the sequence, before its last step ends.
	/// </summary>
	public void PlayEvolutionProgress( System.Action delFinish ) {
		StartCoroutine(PlayEvolutionProgressAfter2( delFinish ));
	}
	
	/// <summary>
	/// All arrows become active at alpha 0, and the evolution effect starts one frame later. Every
	/// arrow except the last bounces in over fTime, which grows by 0.15 * i after each arrow. With
	/// four arrows, arrows 0, 1 and 2 take 0.3, 0.3 and 0.45 s.
	/// </summary>
	private IEnumerator PlayEvolutionProgressAfter2( System.Action delFinish ) {
		m_aniArrowProgressRepeat.Stop();
		
		foreach( SpriteRoot sprite in m_arrImgEvoProgressArrows ) {
			Color c = sprite.Color;
			c.a = 0f;
			sprite.Color = c;
			
			sprite.gameObject.SetActive( true );
		}

		yield return null;
		
		m_effectEvolution.Play();
		
		float fTime = 0.3f;
		TimeHolder timer = new TimeHolder( fTime );
		for( int i=0; i<m_arrEvoProgressArrows.Length; i++ ) {
			m_arrEvoProgressArrows[i].SetActive( true );
			SpriteRoot img = m_arrImgEvoProgressArrows[i];
			
			if( i < m_arrEvoProgressArrows.Length - 1 ) {
				timer.Reset( fTime );
				do {
					timer.Update();
					Color c = img.Color;
					c.a = EZAnimation.bounceIn( timer.Ratio, 0.3f, 1.0f, 1.0f );
					img.Color = c;
					yield return null;
				} while( timer.IsLive );
			}
			else {
				// The last arrow fades up to 0.3 over 0.2 s, pulses five times, then rises to full
				// alpha.
				int count = 0;
				float f = 0f;
				
				float fMin = 0.3f;	// 낮은 값 0.3
				float fMax = 0.6f;	// 높은 값 0.6
				
				bool bSound = true;
				
				timer.Reset( 0.2f );
				
				do {
					timer.Update();
					Color c = img.Color;
					c.a = EZAnimation.cubicIn( timer.Ratio, 0.0f, fMin, 1.0f );
					img.Color = c;
					yield return null;
				} while( timer.IsLive );
				
				// Each pulse rises from fMin to fMax during the first half of the timer and falls
				// back during the second, so the sinus curves get duration 0.5. The first three
				// pulses take 0.3 s, with ranges 0.3 to 0.7, 0.4 to 0.75 and 0.5 to 0.8. The last
				// two take 0.1 s and keep 0.5 to 0.8, because fMin and fMax only change while
				// count < 3.
				while( count < 5 ) {
					if( count < 3 ) {
						timer.Reset( 0.3f );
					}
					else {
						timer.Reset( 0.1f );
					}
					
					if( count < 3 ) {
						fMin = 0.3f + (count * 0.1f);	// 0.3 0.4 0.5
						fMax = 0.7f + (count * 0.05f);	// 0.7 0.75 0.8
					}
					
					do {
						timer.Update();
						Color c = img.Color;
						
						if( timer.Ratio <= 0.5f ) {
							f = timer.Ratio;
							c.a = EZAnimation.sinusIn( f, fMin, fMax - fMin, 0.5f );
						}
						else {
							f = timer.Ratio - 0.5f;
							c.a = EZAnimation.sinusOut( f, fMax, fMin - fMax, 0.5f );
						}
						img.Color = c;

						// Plays the impact sound once, at the midpoint of the first pulse.
						if( count == 0 && bSound == true && timer.Ratio > 0.5f ) {
							bSound = false;
							SoundManager.Instance.PlayUISound(UI_SOUND.Intro_impact);
						}
	
						yield return null;
						
					} while( timer.IsLive );
					
					count ++;
				}
				
				// Starts from the last pulse's floor, an fMin of 0.5, and rises to full alpha.
				timer.Reset( 0.3f );
				do {
					timer.Update();
					Color c = img.Color;
					c.a = EZAnimation.exponentialOut( timer.Ratio, fMin, 1.0f - fMin, 1.0f );
					img.Color = c;
					yield return null;
				} while( timer.IsLive );
			}
			fTime += 0.15f * i;
		}
		
		// delFinish runs before the effect is hidden and the idle loop restarts, so the caller's
		// finish work overlaps the final 0.1 s.
		yield return new WaitForSeconds(0.2f);
		delFinish();
		yield return new WaitForSeconds(0.1f);
		
		m_effectEvolution.SetActive( false );
		m_aniArrowProgressRepeat.Reset();
		m_aniArrowProgressRepeat.Play();
	}
	
	public void PlayEvolutionProgressFail( System.Action delFinish ) {
		StartCoroutine(PlayEvolutionProgressFailAfter2( delFinish ));
	}
	
	/// <summary>
	/// Fills the arrows as the success sequence does, except the last arrow gets four passes and
	/// never reaches full alpha. Afterwards every arrow fades out, from last to first.
	/// </summary>
	private IEnumerator PlayEvolutionProgressFailAfter2( System.Action delFinish ) {
		m_aniArrowProgressRepeat.Stop();
		
		foreach( SpriteRoot sprite in m_arrImgEvoProgressArrows ) {
			Color c = sprite.Color;
			c.a = 0f;
			sprite.Color = c;
			
			sprite.gameObject.SetActive( true );
		}
		
		yield return null;
		
		m_effectEvolution.Play();
		
		float fTime = 0.3f;
		TimeHolder timer = new TimeHolder( fTime );
		for( int i=0; i<m_arrEvoProgressArrows.Length; i++ ) {
			m_arrEvoProgressArrows[i].SetActive( true );
			SpriteRoot img = m_arrImgEvoProgressArrows[i];
			
			if( i < m_arrEvoProgressArrows.Length - 1 ) {
				timer.Reset( fTime );
				do {
					timer.Update();
					Color c = img.Color;
					c.a = EZAnimation.bounceIn( timer.Ratio, 0.3f, 1.0f, 1.0f );
					img.Color = c;
					yield return null;
				} while( timer.IsLive );

			}
			else {
				int count = 0;
				float f = 0f;
				
				float fMin = 0.3f;	// 낮은 값 0.3
				float fMax = 0.6f;	// 높은 값 0.6
				
				bool bSound = true;
				
				timer.Reset( 0.2f );
				
				do {
					timer.Update();
					Color c = img.Color;
					c.a = EZAnimation.cubicIn( timer.Ratio, 0.0f, fMin, 1.0f );
					img.Color = c;
					yield return null;
				} while( timer.IsLive );
				
				// fMin and fMax are recomputed on every pass here. The fourth pass (count 3)
				// therefore uses 0.6 and 0.85, and instead of a pulse it rises once with
				// quadraticOut over 0.4 s.
				while( count < 4 ) {
					if( count < 3 ) {
						timer.Reset( 0.3f );
					}
					else {
						timer.Reset( 0.4f );
					}
					
					fMin = 0.3f + (count * 0.1f);	// 0.3 0.4 0.5
					fMax = 0.7f + (count * 0.05f);	// 0.7 0.75 0.8
					
					do {
						timer.Update();
						Color c = img.Color;
						
						if( count < 3 ) {
							if( timer.Ratio <= 0.5f ) {
								f = timer.Ratio;
								c.a = EZAnimation.sinusIn( f, fMin, fMax - fMin, 0.5f );
							}
							else {
								f = timer.Ratio - 0.5f;
								c.a = EZAnimation.sinusOut( f, fMax, fMin - fMax, 0.5f );
							}
						}
						else {
							c.a = EZAnimation.quadraticOut( timer.Ratio, fMin, fMax - fMin, 1f );
						}
						img.Color = c;

						if( count == 0 && bSound == true && timer.Ratio > 0.5f ) {
							bSound = false;
							SoundManager.Instance.PlayUISound(UI_SOUND.Intro_impact);
						}
	
						yield return null;
						
					} while( timer.IsLive );
					
					count ++;
				}
			}
			fTime += 0.15f * i;
		}
		// Each arrow, last one first, goes from alpha 1 to 0 in 0.03 s, and a sound plays after
		// each one.
		for( int i=m_arrEvoProgressArrows.Length-1 ; i>=0; i-- ) {
			SpriteRoot img = m_arrImgEvoProgressArrows[i];
			
			timer.Reset( 0.03f );
			
			// 두번째에서 사라지기 시작 할 때 꺼져버림..
			if( i == m_arrEvoProgressArrows.Length - 2) {
				m_effectEvolution.SetActive( false );
			}
			
			do {
				timer.Update();
				Color c = img.Color;
				c.a = EZAnimation.sinusIn( timer.Ratio, 1.0f, -1.0f, 1.0f );
				img.Color = c;
				
				yield return null;
				
			} while( timer.IsLive );
			
			// 한번에 떨어질 때 사운드 재생
			SoundManager.Instance.PlayUISound(UI_SOUND.Evolution_Effect1);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		delFinish();
		
		yield return new WaitForSeconds(0.1f);
		m_aniArrowProgressRepeat.Reset();
		m_aniArrowProgressRepeat.Play();
	}
		
	/// <summary>
	/// Builds the sprite array and hides every arrow. Instantiates the evolution effect beside the
	/// new item panel and the drug-change effect beside the drug rate text, both inactive. Gives
	/// the idle loop a 1 s cycle after a 4 s delay, then requests both drug icons. The icon fields
	/// stay null until each load callback runs.
	/// </summary>
	private void Awake() {
		m_arrImgEvoProgressArrows = new SpriteRoot[m_arrEvoProgressArrows.Length];
		for( int i = 0; i < m_arrEvoProgressArrows.Length; ++i ) {
			GameObject obj = m_arrEvoProgressArrows[i];
			m_arrImgEvoProgressArrows[i] = obj.GetComponent( typeof( SpriteRoot ) ) as SpriteRoot;
			obj.SetActive( false );
		}
		
		Object effect = Resources.Load( "Effect/Prefabs/feb_itemevol001" );
		GameObject objEffect = ((GameObject)Object.Instantiate( effect ));
		objEffect.transform.parent = m_itemInfoNew.transform.parent;
		objEffect.transform.localPosition = new Vector3( 36.5f, 9.0f, -50.0f );
		m_effectEvolution = objEffect.GetComponent<ParticleEffect>();
		m_effectEvolution.SetActive(false);
		
		
		Object effectChangeDrug = Resources.Load( "Effect/Prefabs/feb_ulight001" );
		GameObject objEffectChangeDrug = ((GameObject)Object.Instantiate( effectChangeDrug ));
		// Takes the world position of the drug rate text, shifted +5 on x and -3 on z.
		Vector3 vParentPos = m_textEvoRateDrug.transform.position;
		vParentPos.x += 5f;
		vParentPos.z -= 3f;
		objEffectChangeDrug.transform.parent = this.transform;
		objEffectChangeDrug.transform.position = vParentPos;
		m_effectChangeDrug = objEffectChangeDrug.GetComponent<ParticleEffect>();
		objEffectChangeDrug.SetActive( false );
		
		
		m_aniArrowProgressRepeat = new RepeatAnimation( 1.0f, DelegateAniArrowProgressRepeat );
		m_aniArrowProgressRepeat.SetDelay( 4f );
		
		ItemLoader.LoadIcon( this, "Ie_7001_01", delegate(IconLoadResult result) {
			m_objEvoDrugIconPremium = result.go;
			
			if( m_objEvoDrugIconPremium != null ) {
				Transform tmIcon = m_objEvoDrugIconPremium.transform;
				tmIcon.parent = m_tmEvoDrugIconParent;
				tmIcon.localPosition = new Vector3( 0f, 0f, -1f );
				tmIcon.localScale = Vector3.one * 0.4f;
				UnityUtil.AddSubjectOnParentPanel( m_objEvoDrugIconPremium );
			}
		}, true);
		
		ItemLoader.LoadIcon( this, "Ie_7001_02", delegate(IconLoadResult result) {
			m_objEvoDrugIconNormal = result.go;
			
			if( m_objEvoDrugIconNormal != null ) {
				Transform tmIcon = m_objEvoDrugIconNormal.transform;
				tmIcon.parent = m_tmEvoDrugIconParent;
				tmIcon.localPosition = new Vector3( 0f, 0f, -1f );
				tmIcon.localScale = Vector3.one * 0.4f;
				UnityUtil.AddSubjectOnParentPanel( m_objEvoDrugIconNormal );
			}
		}, true);
	}
	
	// Use this for initialization
	void Start()
	{
		m_textDesc.LocalizedText = "#Evolution_MainDesc_01";
		
		Localization.ResizeToSinglelineLocalizeText(m_textDamage, "#S7_MyInfo_RodDamage");
	}
	
	// Update is called once per frame
	void Update()
	{
		// Without this tick the idle glow loop never advances.
		m_aniArrowProgressRepeat.Update();
	}
	
	/// <summary>
	/// Counterpart of ShowAfter. It clears both item panels, stops the glow and deactivates the
	/// arrows.
	/// </summary>
	public void HideAfter() {
		m_itemInfoOld.UpdateInfo(0);
		m_itemInfoNew.UpdateInfo(0);
		
		m_aniArrowProgressRepeat.Stop();
		
		foreach( GameObject objArrow in m_arrEvoProgressArrows ) {
			objArrow.SetActive( false );
		}
	}
	
	/// <summary>
	/// Reactivates the arrows at alpha 0. From here on the idle loop sets their alpha.
	/// </summary>
	public void ShowAfter() {
		foreach( SpriteRoot sprite in m_arrImgEvoProgressArrows ) {
			Color c = sprite.Color;
			c.a = 0f;
			sprite.Color = c;
			
			sprite.gameObject.SetActive( true );
		}
		
		m_aniArrowProgressRepeat.Play();
		
		ChangeDrugIcon();
	}
	
	/// <summary>
	/// Maps loop progress v onto a three-arrow window. cnt is the arrow count plus 2, so the window
	/// can slide fully past the last arrow. With 4 arrows, cnt is 6, and v = 0.55 gives t = 3 and
	/// vt of about 0.3. Arrow 1 then fades as Prev, arrow 2 brightens as Curr, arrow 3 appears as
	/// Next, and arrow 0 is cleared.
	/// </summary>
	private void DelegateAniArrowProgressRepeat( float v ) {
		int cnt = m_arrEvoProgressArrows.Length + 2;
		
		int t = (int)(v * cnt);
		float vt = (v * cnt) - t;
		
		int prevIdx = t - 2;
		int currIdx = t - 1;
		int nextIdx = t;
		
		for( int i = 0; i < m_arrImgEvoProgressArrows.Length; ++i ) {
			
			if( i < (t - 2) || i > t ) {
				Color c = m_arrImgEvoProgressArrows[i].Color;
				c.a = 0f;
				m_arrImgEvoProgressArrows[i].Color = c;
			}
			else {
				if( i == prevIdx ) {
					SetProgressImageAlpha( m_arrImgEvoProgressArrows[i], ProgressRepeatType.Prev, vt );
				}
				else if( i == currIdx ) {
					SetProgressImageAlpha( m_arrImgEvoProgressArrows[i], ProgressRepeatType.Curr, vt );
				}
				else if( i == nextIdx ) {
					SetProgressImageAlpha( m_arrImgEvoProgressArrows[i], ProgressRepeatType.Next, vt );
				}
			}
		}
	}
	
	/// <summary>
	/// As fTime goes from 0 to 1, Next rises from 0 to 0.08, Curr from 0.08 to 0.15, and Prev falls
	/// from 0.15 to 0. The values meet at each handover, so an arrow's alpha is continuous as it
	/// moves through the window.
	/// </summary>
	private void SetProgressImageAlpha( SpriteRoot sprite, ProgressRepeatType type, float fTime ) {
		if( sprite == null ) {
			return;
		}
		
		Color c = sprite.Color;
		switch( type ) {
		case ProgressRepeatType.Prev:
			c.a = EZAnimation.sinusIn( fTime, 0.15f, -0.15f, 1.0f );
			break;
		case ProgressRepeatType.Curr:
			c.a = EZAnimation.sinusIn( fTime, 0.08f, 0.07f, 1.0f );
			break;
		case ProgressRepeatType.Next:
			c.a = EZAnimation.sinusIn( fTime, 0.0f, 0.08f, 1.0f );
			break;
		}
		sprite.Color = c;
	}

	/// <summary>
	/// Blocks input for 0.5 s and shows a tooltip anchored on this panel, with the maximum damage
	/// from m_status filled into the help text.
	/// </summary>
	public void OnToolTip() {
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		
		string strMsg;
		strMsg = Localization.Get("#Evolution_MainHelp2", m_status.GetEvoMaxDamage());
		PopupTooltipCamera camTemplate = GParticleCamera.ShowToolTip( strMsg, this.transform, TextAnchor.MiddleCenter );
	}
	
	/// <summary>
	/// Pairs with the LoadIcon calls in Awake, which passed this component as the owner.
	/// </summary>
	private void OnDestroy() {
		ItemLoader.CancelLoadIcon( this );
	}
}
