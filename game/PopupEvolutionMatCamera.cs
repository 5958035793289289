/*
 * Runs a material-selection popup for one ShopItemData: Awake builds an indicator, a paged item
 * list and a page control under the background, and OnYes hands the chosen materials back through
 * m_delSelectMaterial. Each selection change from the list arrives in DelegateSelect, which
 * refreshes the indicator, the OK button state, the description and the success-rate readout. A
 * rate change starts the PlayRateAniAfter coroutine, which counts the percentage to its new value
 * and slides an up or down arrow. Show pushes the camera and locks input, and ShowAfter unlocks it
 * after the intro. Hide pops the camera before HideAfter destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEvolutionMatCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();
	public delegate void DelegateSelectMaterial( List<ShopItemData> list );

	public SpriteRoot				m_imgBlack;
	public UIPanel					m_panel;
	public SpriteText				m_textTitle;
	public SpriteRoot				m_imgBG;
	public PopupMatItemIndicator	m_matItemIndicator;
	public SpriteText				m_textDesc;
	public Transform				m_tmItemListWrapper;
	public Transform				m_tmBottom;
	public UIButton					m_btnBottom;
	public SpriteText				m_textBtnBottom;
	public GameObject				m_objTutBlackScreen;
	public SpriteText				m_textRate;
	public SpriteText				m_textRateValue;
	public SpriteRoot				m_imgArrow;
	/// <summary>
	/// Cached in Awake from m_imgArrow and used for layer switching and per-frame positioning
	/// during the rate animation.
	/// </summary>
	GameObject						m_objImgArrow;
	Transform						m_tmImgArrow;


	PopupEvolutionMatItemList		m_matItemList;
	ShopItemData					m_data;	
	Transform						m_tmPageControl;
	PopupPageControl				m_pageControl;

	/// <summary>
	/// Last rate shown. UpdateRateValue compares each new rate against it to decide whether to
	/// animate, and ResetRateAni prints it.
	/// </summary>
	float							m_fEvoRate;
	/// <summary>
	/// Created lazily by the first SetBottomGray call and reused afterwards.
	/// </summary>
	UIButton						m_btnBottomGray;

	/// <summary>
	/// No-op defaults, so Hide and OnYes can invoke the callbacks without null checks.
	/// </summary>
	public DelegateHide				m_delHide				= delegate() { return; };
	public DelegateSelectMaterial	m_delSelectMaterial		= delegate( List<ShopItemData> a ) { return; };

	TimeAnimation	m_aniBlack		= TimeAnimation.Empty;


	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if ( D.L ) Debug.Log( "OnEscape. Upgrade reset camera" );
		OnClose();
	}

	/// <summary>
	/// Fade callback for m_aniBlack: alpha is v × 0.5, and the backdrop is resized and enabled when
	/// showing begins and disabled when hiding ends.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1.0f, 1.0f, 1.0f, v * 0.5f );
		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// A null msg shows the real OK button and hides the gray one. Any other msg does the reverse
	/// and gives the gray button the OK button's current text plus msg as its message. The gray
	/// button is built on the first call, whatever msg is, so both branches can toggle it.
	/// </summary>
	public void SetBottomGray( string msg )
	{
		if ( D.L ) Debug.LogError( "SetBottomGray: " + msg );

		if ( m_btnBottomGray == null )
		{
			m_btnBottomGray				= ButtonGray.CreateButton();
			m_btnBottomGray.gameObject.layer= UnityLayer.Show_Input;
			m_btnBottomGray.gameObject.name	= "ButtonBottomGray_" + msg;
			// Copies the parent, position, scale and size of the real button, so the gray one sits
			// exactly over it.
			m_btnBottomGray.transform.parent= m_btnBottom.transform.parent;
			m_btnBottomGray.transform.localPosition	= m_btnBottom.transform.localPosition;
			m_btnBottomGray.transform.localScale	= m_btnBottom.transform.localScale;
			m_btnBottomGray.SetSize( m_btnBottom.width, m_btnBottom.height );
		}

		if ( msg == null )
		{
			m_btnBottom.gameObject.SetActive( true );
			m_btnBottomGray.gameObject.SetActive( false );
		}
		else
		{
			m_btnBottom.gameObject.SetActive( false );
			m_btnBottomGray.gameObject.SetActive( true );
			m_btnBottomGray.LocalizedText	= m_btnBottom.spriteText.Text;
			ButtonGray.SetMessage( m_btnBottomGray, msg );
		}
	}

	void Awake()
	{

		//--------------MatItemIndicator------------------
		Object preMain		= Resources.Load( "UI/PopupPanel/PopupMatItemIndicator" );
		GameObject newObj 	= Instantiate( preMain ) as GameObject;
		newObj.name				= "1_MatItem_Indicator";
		newObj.transform.parent	= m_imgBG.transform;
		newObj.transform.localPosition	= new Vector3( 0.0f, 56.0f, -0.1f );

		m_matItemIndicator		= newObj.GetComponent<PopupMatItemIndicator>();


		//-------------EvoMatList-------------------------
		preMain				= Resources.Load( "UI/PopupPanel/PopupEvolutionMatItemList" );
		newObj 				= Instantiate( preMain ) as GameObject;
		newObj.name				= "PopupEvolutionMatItemList";
		m_matItemList		= newObj.GetComponent<PopupEvolutionMatItemList>();
		// The list reports every toggle back through DelegateSelect, which drives all the popup's
		// refreshes.
		m_matItemList.m_delSelectChild2	= DelegateSelect;
		m_matItemList.transform.parent		= m_tmItemListWrapper;
		m_matItemList.transform.localPosition	= new Vector3( 0.0f, -4.0f, 0.0f );
		m_matItemList.Init( -0.1f, 5, 2 );
		

		
		//--------------PopupPageControl--------------------
		preMain		= Resources.Load( "UI/PopupPanel/PopupPageControl" );
		newObj 		= Instantiate( preMain ) as GameObject;
		newObj.name					= "4_PageControl";
		m_tmPageControl				= newObj.transform;
		m_tmPageControl.parent		= m_imgBG.transform;
		m_tmPageControl.localPosition	= new Vector3( 0.0f, -50.0f, -0.1f );

		m_pageControl				= newObj.GetComponent<PopupPageControl>();
		// The page control starts with the list's first page text and prev/next availability;
		// OnPrevPage and OnNextPage keep it in sync after each turn.
		m_pageControl.SetPage( m_matItemList.GetPageText(), m_matItemList.IsEnablePrev, m_matItemList.IsEnableNext );
		m_pageControl.m_delLeft		= OnPrevPage;
		m_pageControl.m_delRight	= OnNextPage;


		//--------------BottomButton------------------------
		m_btnBottom.Transitions		= UnityUtil.DefaultButtonAnimation();


		m_objImgArrow				= m_imgArrow.gameObject;
		m_tmImgArrow				= m_imgArrow.transform;
	}

	void Start()
	{
		// Built in Start, which runs before this object's first Update. ShowAfter calls
		// m_aniBlack.Show only after two yielded frames, by which time Start has run.
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}

	void Update()
	{
		m_aniBlack.Update();
	}


	void OnClose()
	{
		if ( D.L ) Debug.Log( "OnClose" );

		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}

	/// <summary>
	/// Input stays locked from here until the end of ShowAfter, about two frames plus 0.3 seconds
	/// later. listSelected is passed to the list together with data before the rate and button
	/// state are read.
	/// </summary>
	public void Show( ShopItemData data, List<ShopItemData> listSelected = null )
	{
		UIManager.SafeLockInput();

		PopupCameraManager.Push( this, GetType().ToString() );

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );

		m_data = data;

		m_matItemList.SetItemData( m_data, listSelected );
		// The rate is read before ResetRateAni, so the first readout shows the current value
		// without animating.
		m_fEvoRate = m_matItemList.GetEvoRate();
		ResetRateAni();

		m_textBtnBottom.LocalizedText = "#ButtonOK";
		m_textTitle.LocalizedText = "#Evolution_MaterialSelect";


		// OK stays usable only while CheckSelectedCount returns true; otherwise the gray button
		// carries the more-materials message.
		if ( m_matItemList.CheckSelectedCount() == true )
		{
			SetBottomGray( null );
		}
		else
		{
			SetBottomGray( "#Evolution_MaterialMorePopup" );
		}

		m_textRate.LocalizedText = Localization.Get("#Evolution_Success_02")+ ":";
		SetDescText();
		StartCoroutine( "ShowAfter" );
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		// The page control is refreshed after the first frame and again after the 0.3-second
		// intro, so it reflects the list once that list has data.
		m_pageControl.SetPage( m_matItemList.GetPageText(), m_matItemList.IsEnablePrev, m_matItemList.IsEnableNext );


		yield return null;
		m_aniBlack.Show( true );
		m_panel.BringIn();
		m_matItemIndicator.ShowDesc();

		yield return new WaitForSeconds( 0.3f );

		ResetRateAni();

		m_pageControl.SetPage( m_matItemList.GetPageText(), m_matItemList.IsEnablePrev, m_matItemList.IsEnableNext );
		// The tutorial black screen is shown and handed to the indicator only while
		// PopupItemEvolutionCamera.IsCompleteTutorial is false.
		if ( PopupItemEvolutionCamera.IsCompleteTutorial() == false )
		{
			m_objTutBlackScreen.SetActive( true );
			m_matItemIndicator.SetTutorial( m_objTutBlackScreen );
		}
		else
		{
			m_objTutBlackScreen.SetActive( false );
		}

		UIManager.SafeUnlockInput();
	}

	/// <summary>
	/// Picks one of three texts. While CheckSelectedCount is false, the text embeds
	/// GetRequiredMaterialCount, with a separate key when GameData.IsRod is true for the item; once
	/// it is true, a fixed text is shown.
	/// </summary>
	void SetDescText()
	{
		if ( m_matItemList.CheckSelectedCount() == false )
		{
			if ( GameData.IsRod( m_data.m_strItemID) == false )
			{
				m_textDesc.LocalizedText = Localization.Get( "#Evolution_MainDesc_03", m_matItemList.GetRequiredMaterialCount() );
			}
			else
			{
				m_textDesc.LocalizedText = Localization.Get( "#Evolution_MainDesc_04", m_matItemList.GetRequiredMaterialCount() );
			}
		}
		else
		{
			m_textDesc.LocalizedText = "#Evolution_MainDesc_05";
		}
	}

	public void OnPrevPage()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );

		m_matItemList.ChangePagePre();
		m_pageControl.SetPage( m_matItemList.GetPageText(), m_matItemList.IsEnablePrev,  m_matItemList.IsEnableNext );
	}

	public void OnNextPage()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		
		m_matItemList.ChangePageNext();
		m_pageControl.SetPage( m_matItemList.GetPageText(), m_matItemList.IsEnablePrev, m_matItemList.IsEnableNext );
	}
	
	/// <summary>
	/// The camera is popped at once; dismissal, fade and destruction follow in HideAfter.
	/// </summary>
	public void Hide()
	{
		PopupCameraManager.Pop( this );

		StartCoroutine( "HideAfter" );
	}

	IEnumerator HideAfter()
	{
		// Stops a running rate animation and its count sound, so neither outlives the popup.
		StopCoroutine( "PlayRateAniAfter" );

		PopupShopV7Camera.Instance.m_SoundObject.StopEffectSound( SHOP_EFFECT_SOUND.CountLength );

		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show( false );
		m_matItemList.gameObject.SetActive( false );

		// Destruction waits 0.3 seconds for the dismiss and the fade, and m_delHide fires just
		// before it.
		yield return new WaitForSeconds( 0.3f );

		m_delHide();

		Destroy( gameObject );
	}

	/// <summary>
	/// Returns null and destroys the clone when the loaded prefab lacks this component.
	/// </summary>
	static public PopupEvolutionMatCamera Instantiate()
	{
		Object preMain		= Resources.Load( "UI/PopupPanel/PopupEvolutionMatCamera" );
		GameObject newObj 	= Instantiate( preMain ) as GameObject;
		PopupEvolutionMatCamera instance	= newObj.GetComponent<PopupEvolutionMatCamera>();

		if ( null == instance )
		{
			if ( D.L ) Debug.LogError( "Resources.Load(PopupEvolutionMatCamera) -> GetComponent<PopupEvolutionMatCamera>() fail" );
			Destroy( newObj );		
			return null;
		}

		return instance;
	}


	/// <summary>
	/// Animates only on a real change: going from 40.0 to 55.0 starts an animation from 40 to 55,
	/// while an equal value is just stored.
	/// </summary>
	void UpdateRateValue()
	{
		float newRate = m_matItemList.GetEvoRate();

		if ( newRate != m_fEvoRate )
		{
			PlayRateAni( m_fEvoRate, newRate );
		}

		m_fEvoRate = newRate;
	}

	/// <summary>
	/// Any running animation is stopped, and the readout is reset to m_fEvoRate, which is still the
	/// old rate because UpdateRateValue assigns the new one afterwards. A quick second change
	/// therefore restarts from the last stored target, not from the number shown mid-animation.
	/// </summary>
	void PlayRateAni( float curRate, float newRate )
	{
		StopCoroutine( "PlayRateAniAfter" );
		ResetRateAni();

		RateAniData dataAni 	= new RateAniData();
		dataAni.curRate			= curRate;
		dataAni.newRate			= newRate;

		// Started by string name, because StopCoroutine(string) only stops coroutines that were
		// started that way.
		StartCoroutine( "PlayRateAniAfter", dataAni );
	}

	/// <summary>
	/// Hides the arrow and prints m_fEvoRate with one decimal, so 12.34 shows as "12.3%".
	/// </summary>
	void ResetRateAni()
	{
		UnityUtil.SetLayerRecursively( m_objImgArrow, UnityLayer.Hide );

		m_textRateValue.Text	= string.Format( "{0:0.0}%", m_fEvoRate );
		m_textRateValue.SetCharacterSize( 5.0f );
		m_textRateValue.ResizeByLineCount( 1 );

		if ( D.L ) Debug.Log( "1>> ResetRateAni() = line count:" + m_textRateValue.GetDisplayLineCount() );
	}

	/// <summary>
	/// Two 0.3-second phases after a one-frame wait. First the number eases from curRate to
	/// newRate, and the arrow slides from y 3 to 6 when the rate rises, or from -3 to -6 rotated
	/// 180° otherwise. Then the arrow fades from alpha 1 to 0 and is hidden.
	/// </summary>
	IEnumerator PlayRateAniAfter( RateAniData dataAni )
	{
		yield return null;
		TimeHolder timer			= new TimeHolder( 0.3f );

		float deltaRate				= dataAni.newRate - dataAni.curRate;
		bool  bPlus					= deltaRate > 0.0f;
		if ( D.L ) Debug.Log( deltaRate );

		Vector3 pos					= m_tmImgArrow.localPosition;
		PopupShopV7Camera.Instance.m_SoundObject.PlayEffectSound( SHOP_EFFECT_SOUND.CountLength );

		float yStart, yEnd;
		if ( bPlus == true )
		{
			m_imgArrow.Color		= new Color( 57.0f / 255.0f, 221.0f / 255.0f, 1.0f );
			yStart					= 3.0f;
			yEnd					= 6.0f;

			m_tmImgArrow.localEulerAngles = Vector3.zero;
		}
		else
		{
			m_imgArrow.Color		= new Color( 1.0f, 88.0f  / 255.0f, 88.0f  / 255.0f );
			yStart					= -3.0f;
			yEnd					= -6.0f;

			m_tmImgArrow.localEulerAngles = new Vector3( 0.0f, 0.0f, 180.0f );
		}
		UnityUtil.SetLayerRecursively( m_objImgArrow, UnityLayer.Show_NoInput );

		float yDelta				= yEnd - yStart;

		do
		{
			timer.Update();
			
			// Arguments are time, start, change and duration; with duration 1 the timer ratio acts
			// as normalised time, so curRate 40 with delta 15 ends at 55.
			float rate				= EZAnimation.quarticOut( timer.Ratio, dataAni.curRate, deltaRate, 1.0f );
			m_textRateValue.Text	= string.Format( "{0:0.0}%", rate );
			m_textRateValue.SetCharacterSize( 5.0f );
			m_textRateValue.ResizeByLineCount( 1 );


			pos.y					= EZAnimation.exponentialOut( timer.Ratio, yStart, yDelta, 1.0f );
			m_tmImgArrow.localPosition= pos;
			
			yield return null;
			
		} while( timer.IsLive == true );

		// The count sound stops when the number reaches its target; HideAfter also stops it in
		// case the popup closes mid-count.
		PopupShopV7Camera.Instance.m_SoundObject.StopEffectSound( SHOP_EFFECT_SOUND.CountLength );

		//↑ 도착후 잠시후
		timer.Reset( 0.3f );

		Color	cArrow				= m_imgArrow.Color;
		do
		{
			timer.Update();
			
			cArrow.a				= EZAnimation.sinusIn( timer.Ratio, 1.0f, -1.0f, 1.0f );
			m_imgArrow.Color		= cArrow;
			
			yield return null;
			
		} while( timer.IsLive == true );

		UnityUtil.SetLayerRecursively( m_objImgArrow, UnityLayer.Hide );
	}

	/// <summary>
	/// A selection shows that item in the indicator, and a deselection returns it to the
	/// description. SetDescText and UpdateRateValue run last, so they read the list's updated
	/// selection.
	/// </summary>
	void DelegateSelect( int index, ShopItemData data, bool bSelect )
	{
		if ( bSelect == true )
		{
			m_matItemIndicator.Show( data );
		}
		else
		{
			m_matItemIndicator.ShowDesc();
		}


		if ( m_matItemList.CheckSelectedCount() == true )
		{
			SetBottomGray( null );
		}
		else
		{
			SetBottomGray( "#Evolution_MaterialMorePopup" );
		}

		SetDescText();
		UpdateRateValue();
	}
	
	void OnYes()
	{
		PluginManager.LockInputTimer( 0.7f );

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );

		// The owner receives the selected materials before the popup starts closing.
		m_delSelectMaterial( m_matItemList.GetSelectedMatList() );
		Hide();
	}

	/// <summary>
	/// Packs both rates into one object, because StartCoroutine(string, object) accepts a single
	/// argument.
	/// </summary>
	class RateAniData
	{
		public float curRate;
		public float newRate;
	}
}
