/*
 * Shows how each map of one world map fared in a guild battle. Init looks up the world map's map
 * ids and clones the m_item template as a row for each of the first three maps that have a result.
 * It counts the wins and fills the title and the description with the map name and that count.
 * Show pushes the camera, activates the object and fades in a frame later. Hide destroys the
 * object, and the m_bInit flag allows one Init per instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildBattleHistorySubCamera : MonoBehaviour, IPopupCamera {
	
	public UIPanel		m_panel;
	public SpriteText	m_textTitle;
	public SpriteText	m_textMapNameTitle;
	public SpriteText	m_textResultTitle;
	public SpriteText	m_textGptTitle;

	public SpriteRoot	m_imgBlack;
	public UIButton 	m_btnOK;
	public UIScrollText m_sclText;
	public GameObject 	m_item;
	public Transform 	m_tmItemParent;
	
	private new Camera	m_Camera;
	
	//---
	
	private bool		m_bInit				= false;

	/// <summary>
	/// Scripts of the rows that were kept, meaning the maps found in the result dictionary.
	/// </summary>
	private List<GuildBattleHistorySubItem> m_listItem = new List<GuildBattleHistorySubItem>();
	//--------------------------------
	//---動畫
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	
	//---
	//---實作--IPopupCamera----S
	public Camera GetCamera()
	{
		if( m_Camera == null )
			m_Camera = GetComponent<Camera>();
		
		return m_Camera;
	}
	
	public void OnEscape() 
	{
		if( D.L ) Debug.Log( "OnEscape" );
		OnOK();
	}
	//---實作--IPopupCamera----E
	//---
	
	//--------------------------------
	//---callback
	private void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );
		
		if( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );
		}
		else if( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}	
	//---
	//---
	private void Awake()
	{
		m_aniBlack					= new TimeAnimation( 0.2f, DelegateAniBlack );
		m_aniBlack.HideJust();
	}
	
	private void Start()
	{
		m_btnOK.scriptWithMethodToInvoke	= this;
		m_btnOK.methodToInvoke				= "OnOK";
		m_btnOK.LocalizedText				= "#ButtonOK";

		m_textMapNameTitle.LocalizedText	= "#MapNameTitle";
		m_textResultTitle.LocalizedText		= "#ResultTitle";
		m_textGptTitle.LocalizedText		= "#GptTitle";
	}
	
	private void Update()
	{
		if( m_aniBlack != null )
			m_aniBlack.Update();
	}

	public bool IsShow()
	{
		// Uses activeSelf, so a parent's active state is not taken into account.
		return gameObject.activeSelf;
	}

	public void Init( string strWorldMapId, Dictionary<string, GuildBattleData.BattleHistory.MapResult> dicData )
	{
		// A null dictionary or a repeated call leaves the popup unchanged, which stops rows from
		// being cloned twice.
		if( dicData == null || m_bInit )
		{
			return;
		}

		// Row i is placed at y = -10 * i, so the third row sits at -20. A row whose map has no
		// data is destroyed but keeps its slot, which leaves a gap.
		float fOffset = 10f;

		List<string> arrMapId	= GuildInfo.Battle.MakeMapIdByWorldMapId( strWorldMapId );
		int iTotalWinPoint 		= 0;
		// At most three rows: ids beyond the third are ignored, and missing indexes are skipped.
		for( int i = 0 ; i < 3 ; ++i )
		{
			if( i >= arrMapId.Count )
			{
				continue;
			}

			GameObject obj	= Instantiate( m_item );
			Transform tm	= obj.transform;
			tm.parent		= m_tmItemParent;
			TransformUtil.LocalPosition( tm, 0f, -fOffset * i, -0.1f );
			tm.localScale	= Vector3.one;
			
			GuildBattleHistorySubItem script = obj.GetComponent<GuildBattleHistorySubItem>();
			string strMapId = arrMapId[i];
			if( dicData.ContainsKey( strMapId ) )
			{
				script.SetData( dicData[strMapId] );

				// Only Win results count, so Win, Lose, Win gives a total of 2.
				if( dicData[strMapId].m_eResult == GuildBattleData.GBResult.Win )
				{
					++iTotalWinPoint;
				}
				
				m_listItem.Add( script );
			}
			else
			{
				Destroy( obj );
			}
		}

		// The map name key is the world map id followed by "_Name".
		string strMapName 	= Localization.Get( strWorldMapId + "_Name" );
		m_textTitle.LocalizedText	= Localization.Get( "#GuildBattleMapHistoryTitle", strMapName );

		if( m_sclText.Init() )
		{
			string strDesc = Localization.Get( "#GuildBattleMapHistoryDesc", strMapName, iTotalWinPoint );
			m_sclText.SetText( strDesc );

			if( D.L ) Debug.Log( "strMapName = " + strMapName + ", iTotalWinPoint = " +iTotalWinPoint );
		}

		// The template is hidden after cloning, so only the clones stay visible.
		m_item.SetActive( false );
		m_bInit = true;
	}
	
	//--------------------------------
	//--
	public void Show()
	{
		PopupCameraManager.Push( this, GetType().ToString() );
		
		m_aniBlack.HideJust();
		
		gameObject.SetActive( true );
		
		StartCoroutine( ShowAfter() );
	}
	
	private IEnumerator ShowAfter()
	{
		yield return null;

		// Unlike the other guild battle popups, this one plays no pop-up sound.
		m_aniBlack.Show( true );
		m_panel.BringIn();
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop( this );
		
		m_aniBlack.Show( false );
		
		// Destroys the object without deactivating it first.
		Destroy( gameObject );
	}
	
	//--------------------------------
	//---UI拉lis
	private void OnOK()
	{
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		
		Hide();
	}
	//--------------------------------
	
	//---Static--
	public static PopupGuildBattleHistorySubCamera Instantiate()
	{
		// Gets the object from ObjectPool and returns null if the component is missing.
		GameObject objRes	= ObjectPool.Instantiate( "UI/PopupPanel/PopupGuildBattleHistorySubCamera" );
		PopupGuildBattleHistorySubCamera popup				= objRes.GetComponent<PopupGuildBattleHistorySubCamera>();
		if( UnityUtil.IsNull( "GetComponente<PopupGuildBattleHistorySubCamera> error", popup ) )
		{
			return null;
		}
		
		return popup;
	}
}
