/*
 * Shows a popup that offers paying an amount in cash or gold, optionally with an item info panel
 * built from a shared prefab, and reports the chosen currency through m_delCommand. A caller gets
 * an instance from Instantiate and calls one of the Init overloads. These fill the texts, size the
 * scroll list and background, and pick which buttons appear from the two amounts. Show pushes the
 * popup onto PopupCameraManager a frame later and brings the panel in. Each buy button locks
 * input, reports and hides. Hide pops the entry a frame later, runs m_delHide and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The value m_delCommand receives: Cash comes from OnBuyCash and Gold from OnBuyGold.
/// </summary>
public enum PopupSimpleCurrencyCommandType
{
	Cash,
	Gold
}

public class PopupSimpleCurrencyCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateCommand( PopupSimpleCurrencyCommandType type );
	public delegate void DelegateHide();
	
	public SpriteRoot	m_imgBlack;
	public UIPanel		m_panel;
	public Transform	m_tmHead;
	public SpriteText	m_textTitle;
	public Transform	m_tmTail;
	public SpriteRoot	m_imgBG;
	public UIListItemContainer	m_contents;
	public UIScrollList  m_scrollList;
	public Transform	m_tmBtnGold;
	public Transform 	m_tmBtnCash;
	public SpriteText	m_textBtnGold;
	public SpriteText	m_textBtnCash;
	public UIButton		m_btnOK;

	public Transform	m_tmItemInfoPos;
	private GameObject	m_objItemInfoCommonUI;
	private ItemInfoCommonUI m_scriptItemInfo;

	/// <summary>
	/// Both delegates default to empty lambdas, so HideAfter and the buy handlers call them without
	/// a null check; setting either one to null would make those calls throw.
	/// </summary>
	public DelegateHide		m_delHide = () => {return;};
	public DelegateCommand	m_delCommand = (PopupSimpleCurrencyCommandType a) => {return;};
	
	
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// These are kept from Init and decide which buttons show and what their labels read.
	/// </summary>
	private int m_iGold = 0;
	private int m_iCash = 0;
	
	/// <summary>
	/// Unlike a serialized field, the camera is looked up on this same GameObject on each call.
	/// </summary>
	public Camera GetCamera() { return GetComponent<Camera>(); }

	//==============================================================
	public void OnEscape()
	{
		if( D.L ) Debug.Log( "OnEscape. Upgrade reset camera" );		
		OnClose();
	}

	//===============================================================
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1,1,1, v * 0.5f );
		if( TimeAnimation.Ani.BeginShow == ani )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive(true);
		}
		else if( TimeAnimation.Ani.EndHide == ani )
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Any earlier item info instance is destroyed first, so repeated calls leave only one. The new
	/// one is parented under m_tmItemInfoPos with unit scale and a -0.1 z offset before it is
	/// filled.
	/// </summary>
	void LoadCommonItemInfo( string strItemId, int iGrade, int iNeedCnt )
	{
		if( m_objItemInfoCommonUI != null )
		{
			GameObject.Destroy( m_objItemInfoCommonUI );
		}

		Object res = Resources.Load( "UI/Common/ItemInfoCommonUI" );
		m_objItemInfoCommonUI = Instantiate( res ) as GameObject;
		
		m_tmItemInfoPos.localPosition = new Vector3( 0, 0, -0.1f );
		
		Transform tm = m_objItemInfoCommonUI.transform;
		tm.parent = m_tmItemInfoPos;
		tm.localScale = Vector3.one;
		tm.localPosition = new Vector3( 0, 0, -0.1f );
		m_scriptItemInfo = m_objItemInfoCommonUI.GetComponent<ItemInfoCommonUI>();
		
		m_scriptItemInfo.CreateItemInfo( strItemId, iGrade, iNeedCnt );
		m_scriptItemInfo.SetTopMessage( "#NeedCountTitle" );
	}
	//===============================================================
	public void Init( string title, string contents, int gold, int cash, int ticket )
	{
		// The item info must exist before the four-argument Init runs, because SetScrollListUI
		// lays things out differently when m_objItemInfoCommonUI is set. The ticket count is
		// passed as the needed count, with grade -1.
		LoadCommonItemInfo("Ie_9003_01", -1, ticket );

		Init( title, contents, gold, cash );
	}
	
	public void Init( string title, string contents, int gold, int cash )
	{
		m_textTitle.LocalizedText = title;
		m_contents.spriteText.LocalizedText = contents;
		// This must follow the contents assignment, since the layout is measured from the text's
		// TotalHeight.
		SetScrollListUI();
		
		m_iGold = gold;
		m_iCash = cash;
		m_btnOK.gameObject.SetActive( false );
		
		// With only cash, the gold button hides and cash centers at x 0, and only gold does the
		// reverse. With both, cash sits at x -23.02405 and gold at +23.02405. Anything else, such
		// as both zero or a negative amount, hides both buttons and shows the OK button, which
		// starts inactive.
		if( m_iCash > 0 && m_iGold == 0 )
		{
			m_tmBtnGold.gameObject.SetActive(false);
			Vector3 xu = m_tmBtnCash.localPosition;
			xu.x = 0.0f;
			m_tmBtnCash.localPosition = xu;
		}
		else if( m_iCash == 0 && m_iGold > 0 )
		{
			m_tmBtnCash.gameObject.SetActive(false);
			Vector3 xu = m_tmBtnGold.localPosition;
			xu.x = 0.0f;
			m_tmBtnGold.localPosition = xu;
		}
		else if( m_iCash > 0 && m_iGold > 0 )
		{
			Vector3 xu = m_tmBtnCash.localPosition;
			xu.x = -23.02405f;
			m_tmBtnCash.localPosition = xu;
			
			xu = m_tmBtnGold.localPosition;
			xu.x = 23.02405f;
			m_tmBtnGold.localPosition = xu;
		}
		else
		{
			m_tmBtnCash.gameObject.SetActive(false);
			m_tmBtnGold.gameObject.SetActive(false);
			m_btnOK.gameObject.SetActive(true);
			m_btnOK.LocalizedText = "#ButtonOK";
		}
		
		// The "#,###" format turns 1500 into "1,500" and turns 0 into an empty string, because it
		// has no zero placeholder.
		m_textBtnCash.Text = string.Format( "{0:#,###}", m_iCash );
		m_textBtnGold.Text = string.Format( "{0:#,###}", m_iGold );
	}

	/// <summary>
	/// The visible height is the text height capped at 70. Without item info, the list sits at y 0
	/// and the background keeps its height. With it, the list moves to y -17, the background
	/// becomes fScroll + 60, and the item info goes above the list: fScroll 40 and item height 30
	/// give -17 + 20 + 15 + 3 = 21. The head then sits on the background's top edge and the tail 6
	/// above its bottom edge, so height 100 gives 50 and -44.
	/// </summary>
	void SetScrollListUI()
	{
		// Recalc scrollList.
		float fScroll = m_contents.spriteText.TotalHeight;
		
		Vector3 posScroll = m_scrollList.transform.localPosition;
		if( m_objItemInfoCommonUI == null )
		{
			if( fScroll > 70f )
				fScroll = 70f;
			
			posScroll.y = 0f;
		}
		else
		{
			if( fScroll > 70f )
				fScroll = 70f;
			
			posScroll.y = -17;
			m_imgBG.SetHeight( fScroll + 60 );
			Vector3 posItemInfo= m_objItemInfoCommonUI.transform.localPosition;
			posItemInfo.y = -17 + fScroll * 0.5f + m_scriptItemInfo.GetSize().y * 0.5f + 3;
			m_objItemInfoCommonUI.transform.localPosition = posItemInfo;
		}
		
		m_scrollList.viewableArea = new Vector2( m_scrollList.viewableArea.x, fScroll );
		m_scrollList.UpdateCamera();
		m_scrollList.transform.localPosition = posScroll;
		
		float fHeightHalf = m_imgBG.height * 0.5f;
		posScroll = m_tmHead.transform.localPosition;
		posScroll.y = fHeightHalf;
		m_tmHead.transform.localPosition = posScroll;
		posScroll = m_tmTail.transform.localPosition;
		posScroll.y = -fHeightHalf + 6;
		m_tmTail.transform.localPosition = posScroll;
	}
	
	//===============================================================
	// Use this for initialization
	void Start () 
	{	
		// The overlay fade is built here rather than in Init, so Update drives it from the first
		// frame.
		UnityUtil.SetButtonScript( this );
		m_aniBlack = new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aniBlack.Update();
	}	


	//===============================================================
	public void Show()
	{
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
		
		// Unlike Hide's immediate effects elsewhere, the push here waits the one frame too.
		PopupCameraManager.Push( this, GetType().ToString() );	
		
		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	
	IEnumerator HideAfter()
	{
		yield return null;
		
		PopupCameraManager.Pop( this );
		m_aniBlack.Show(false);
		// m_delHide runs before the object is destroyed.
		m_delHide();
		GameObject.Destroy(gameObject);
	}

	//===============================================================
	public void OnBuyCash()
	{
		// Input is locked for 0.5 before the choice is reported and the popup hides; OnBuyGold
		// follows the same order.
		PluginManager.LockInputTimer(0.5f);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
	
		m_delCommand(PopupSimpleCurrencyCommandType.Cash);
		
		Hide();
	}

	public void OnBuyGold()
	{
		PluginManager.LockInputTimer(0.5f);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		m_delCommand(PopupSimpleCurrencyCommandType.Gold);
		
		Hide();
	}

	public void OnClose()
	{
		Hide();
		SoundManager.Instance.PlayXButtonSound();
	}

	//===============================================================
	public static PopupSimpleCurrencyCamera Instantiate()
	{
		// A failed load or a missing component both log an error and return null, and a missing
		// component also destroys the new object.
		Object res = Resources.Load( "UI/PopupPanel/PopupSimpleCurrencyCamera" );
		if( null == res )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupSimpleCurrencyCamera) fail" );
			return null;
		}
		
		GameObject obj = Instantiate(res) as GameObject;
		PopupSimpleCurrencyCamera ret = obj.GetComponent<PopupSimpleCurrencyCamera>();
		if( null == ret )
		{
			if( D.L ) Debug.LogError( "Resources.Load(PopupSimpleCurrencyCamera) -> GetComponent<PopupSimpleCurrencyCamera>() fail" );
			Destroy(obj);
			return null;
		}

		return ret;
	}
}
