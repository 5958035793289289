/*
 * Shows a confirmation popup with a title, two description lines, a warning line and two buttons
 * over a fading black overlay. A caller gets an instance from Instantiate, fills it with Init or
 * InitSTXT, then calls Show. Show pushes it onto PopupCameraManager at once, and one frame later
 * it activates the object and brings the panel in. Each button reports through m_delCommand which
 * of the two was pressed. Hide, also reached from OnEscape, pops the manager entry a frame later,
 * destroys the object and then runs m_delClose.
 */
using UnityEngine;
using System.Collections;

public class PopupSimpleConfirmCamera : MonoBehaviour, IPopupCamera
{
	public Camera	m_camera;
	
	public UIPanel		m_panel;
	public SpriteText		m_textTitle;
	public SpriteText		m_textDesc1;
	public SpriteText		m_textDesc2;
	public SpriteText		m_textWarnDesc;

	public UIButton		m_btnYes1;
	public UIButton		m_btnYes2;
	
	public SpriteRoot		m_imgBlack;

	/// <summary>
	/// Update advances this every frame, so it holds TimeAnimation.Empty until Init or InitSTXT
	/// builds the real fade with a 0.2 duration.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// The two flags never arrive both true: OnYes1 sends (true, false) and OnYes2 sends (false,
	/// true).
	/// </summary>
	public delegate void DelegateCommand( PopupSimpleConfirmCamera popup, bool bYes1, bool bYes2 );
	public DelegateCommand		m_delCommand;
	
	public Camera GetCamera() { return m_camera; }

	public PopupDelegateAction m_delClose = null;

	//===============================================================
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		// The overlay alpha is half of v, so v of 1 gives a half-transparent overlay and v of 0.4
		// gives 0.2.
		m_imgBlack.Color = new Color( 1,1,1, v * 0.5f );
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			// On BeginShow the overlay is stretched to 1.1 times full size before it is activated,
			// and on EndHide it is deactivated again.
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	//==============================================================
	public void OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape" );		
		Hide();
	}

	//===============================================================
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aniBlack.Update();
	}	
	
	//===============================================================
	public void Init( string strTitle, string strDesc1, string strDesc2, string strWarnDesc )
	{
		UnityUtil.SetButtonScript( this );
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
		
		m_textTitle.LocalizedText = strTitle;
		m_textDesc1.LocalizedText = strDesc1;
		m_textDesc2.LocalizedText = strDesc2;
		m_textWarnDesc.LocalizedText = strWarnDesc;

		// The button labels are fixed localization keys here, whereas InitSTXT takes both labels
		// as parameters.
		m_btnYes2.LocalizedText = "#ButtonJoin";
		m_btnYes1.LocalizedText = "#ButtonLater";

		// With no second line, desc1 moves down by half the gap to desc2 so it sits centered in
		// the space of both lines. For example, y 10 and y -10 give an offset of 10, so desc1 ends
		// at y 0. A null strDesc2 is not string.Empty and skips this.
		if( strDesc2 == string.Empty )
		{
			Transform trDesc1 = m_textDesc1.transform;
			Transform trDesc2 = m_textDesc2.transform;
			Vector3 pos = m_textDesc1.transform.localPosition;

			float fOffset = trDesc1.localPosition.y - trDesc2.localPosition.y;
			fOffset *= 0.5f;
			pos.y -= fOffset;

			m_textDesc1.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Does the same as Init, but first loads one bitmap font from Resources and applies it to all
	/// six texts. It then sets the raw text, not localized keys, including both button labels.
	/// </summary>
	public void InitSTXT( string strTitle, string strDesc1, string strDesc2, string strWarnDesc, string strBtnLater, string strBtnUpdate )
	{
		Material fontMaterial = Resources.Load("Font/Material/bm_special_Mini_Material", typeof(Material)) as Material;
		TextAsset fontDataFile = Resources.Load( "Font/TextureNoPatch/bm_special_mini", typeof(TextAsset) ) as TextAsset;
		
		UnityUtil.SetButtonScript( this );
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();

		m_textTitle.SetFont( fontDataFile, fontMaterial );
		m_textDesc1.SetFont( fontDataFile, fontMaterial );
		m_textDesc2.SetFont( fontDataFile, fontMaterial ); 
		m_textWarnDesc.SetFont( fontDataFile, fontMaterial );
		m_btnYes1.spriteText.SetFont( fontDataFile, fontMaterial );
		m_btnYes2.spriteText.SetFont( fontDataFile, fontMaterial );
		
		m_textTitle.text = strTitle;
		m_textDesc1.text = strDesc1;
		m_textDesc2.text = strDesc2;
		m_textWarnDesc.text = strWarnDesc;
		m_btnYes1.spriteText.text = strBtnLater;
		m_btnYes2.spriteText.text = strBtnUpdate;

		if( strDesc2 == string.Empty )
		{
			Transform trDesc1 = m_textDesc1.transform;
			Transform trDesc2 = m_textDesc2.transform;
			Vector3 pos = m_textDesc1.transform.localPosition;
			
			float fOffset = trDesc1.localPosition.y - trDesc2.localPosition.y;
			fOffset *= 0.5f;
			pos.y -= fOffset;
			
			m_textDesc1.transform.localPosition = pos;
		}
	}

	void OnYes1()
	{
		if( m_delCommand != null )
		{
			m_delCommand( this, true, false );
		}
	}

	void OnYes2()
	{
		if( m_delCommand != null )
		{
			m_delCommand( this, false, true );
		}
	}

	//===============================================================
	public void Show()
	{
		// The manager entry is pushed right away, while activation and the panel animation wait a
		// frame in ShowAfter.
		PopupCameraManager.Push( this, GetType().ToString() );
		StartCoroutine( ShowAfter() );
	}

	public void Hide()
	{
		StartCoroutine( HideAfter() );
	}

	//--------------------------------------------
	IEnumerator ShowAfter()
	{
		yield return null;
		
		gameObject.SetActive( true );
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}

	IEnumerator HideAfter()
	{
		yield return null;
		
		// Hiding pops the manager entry, dismisses the panel, starts the fade out and destroys the
		// object immediately; m_delClose runs last.
		PopupCameraManager.Pop( this );
		m_panel.Dismiss();
		m_aniBlack.Show(false);
		DestroyImmediate(gameObject);

		if( m_delClose != null )
		{
			m_delClose();
		}
	}
	
	/// <summary>
	/// Loads the prefab and returns its component. If the component is missing, the new object is
	/// destroyed and null is returned.
	/// </summary>
	public static PopupSimpleConfirmCamera Instantiate()
	{
		Object res = Resources.Load( "UI/PopupPanel/PopupSimpleConfirmCamera" );
		GameObject obj = Instantiate(res) as GameObject;
		PopupSimpleConfirmCamera ret = obj.GetComponent<PopupSimpleConfirmCamera>();
		if( null == ret )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupSimpleConfirmCamera) -> GetComponent<PopupSimpleConfirmCamera>() fail" );
			Destroy(obj);
			return null;
		}
		return ret;
	}

}
