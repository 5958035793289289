/*
 * Shows a notice banner whose text runs through a scroll list. Init chooses a layout from the
 * current scene or game mode, inserts the message into the list and caches each list item's
 * SpriteText. UpdateText writes a new message into every cached item. SetTextAnimation then either
 * centers short text and blinks it every 0.5 s through the ON/OFF states driven by Update, or lays
 * long text out as two copies to flow. Show with a duration hides the banner again after that
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NoticeCommonUI : MonoBehaviour
{
	public enum UIState
	{
		NONE = 0,
		WORLDMAP = 1,
		CONTEST = 2,
		DUNGEON = 3,
		INGAME = 4,
		GUILD_TEAMWORK = 5,
		TEST = 6,
		Max,
	}

	enum eANI_STATE
	{
		NONE = 0,
		ON,
		OFF,
	}

	public UIScrollList m_sclFlowText;
	public Transform m_tmTextBar;
	public Transform m_tmTimeBar;
	public SpriteText m_textFlowMsg;
	public SpriteText m_textTime;
	GameObject m_objSuper = null;
	UIState m_eUIState = UIState.NONE;
	eANI_STATE m_eAniState = eANI_STATE.NONE;
	float m_fCurrentTime;
	float m_fRemainTime;
	float m_fDeltaAlpha;

	bool m_bPlay = false;
	
	List<SpriteText> m_items = new List<SpriteText>();

	void Awake()
	{
		m_objSuper = gameObject;
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( m_bPlay )
		{
			UpdateOnOffTextAni();	
		}
	}

	/// <summary>
	/// Must run before UpdateText, which reads m_items. Because of the branch order, the world map
	/// check wins over any game mode.
	/// </summary>
	public void Init()
	{
		m_textFlowMsg.LocalizedText = "Empty message";
		
		UnityUtil.SetLayerRecursively( m_textFlowMsg.transform, UnityLayer.Hide );
		
		if ( UnityScene.IsInWorldMap )
		{
			InitForWorldMapScene();
		}
		else if ( InGameInfo.IsDefaultMode )
		{
			InitForDefaultMode();
		}
		else if ( InGameInfo.IsTeamworkMode )
		{
			InitForTeamworkMode();
		}
		else if ( InGameInfo.IsContestMode )
		{
			InitForContestMode();			
		}
		else if ( InGameInfo.IsDungeonMode )
		{
			InitForDungeonMode();			
		}
		else//don't care
		{
			Hide();
		}
	}

	void InitForTest()
	{
		if (D.L) Debug.LogError("Test init");
		
		m_eUIState = UIState.TEST;
		
		UnityUtil.SetLayerRecursively( m_tmTextBar, UnityLayer.Show_NoInput );
		UnityUtil.SetLayerRecursively( m_tmTimeBar, UnityLayer.Hide );
				
		m_sclFlowText.InsertTextFlow( m_textFlowMsg.gameObject );
		
		m_items.Clear();
		
		SpriteText item = null;
		
		for ( int i = 0; i < m_sclFlowText.Count; ++i )
		{
			item = m_sclFlowText.GetItem(i).gameObject.GetComponent<SpriteText>();	
			m_items.Add( item );
		}
	}

	void InitForWorldMapScene()
	{
		m_eUIState = UIState.WORLDMAP;
		
		UnityUtil.SetLayerRecursively( m_tmTextBar, UnityLayer.Show_NoInput );
		UnityUtil.SetLayerRecursively( m_tmTimeBar, UnityLayer.Show_NoInput );
				
		m_sclFlowText.InsertTextFlow( m_textFlowMsg.gameObject );
		
		m_items.Clear();
		
		SpriteText item = null;
		
		for ( int i = 0; i < m_sclFlowText.Count; ++i )
		{
			item = m_sclFlowText.GetItem(i).gameObject.GetComponent<SpriteText>();	
			m_items.Add( item );
		}
		
		// Only the world map sets flow spacing here, and SetTextAnimation returns early on the
		// world map, so this layout stays fixed.
		m_sclFlowText.TextItemFlowHorizontaly(10);
		m_sclFlowText.UpdateCamera();
	}

	/// <summary>
	/// Shared setup for the in-game modes: same as the world map but the time bar is hidden
	/// and no flow spacing is set here; SetTextAnimation decides it per message.
	/// </summary>
	void SetTextFlowMode()
	{
		UnityUtil.SetLayerRecursively( m_tmTextBar, UnityLayer.Show_NoInput );
		UnityUtil.SetLayerRecursively( m_tmTimeBar, UnityLayer.Hide );
				
		m_sclFlowText.InsertTextFlow( m_textFlowMsg.gameObject );
		
		m_items.Clear();
		
		SpriteText item = null;
		
		for ( int i = 0; i < m_sclFlowText.Count; ++i )
		{
			item = m_sclFlowText.GetItem(i).gameObject.GetComponent<SpriteText>();	
			m_items.Add( item );
		}
	}

	void InitForDefaultMode()
	{
		m_eUIState = UIState.INGAME;
		SetTextFlowMode();
	}

	void InitForTeamworkMode()
	{
		m_eUIState = UIState.GUILD_TEAMWORK;
		SetTextFlowMode();
	}

	void InitForContestMode()
	{
		m_eUIState = UIState.CONTEST;
		SetTextFlowMode();
	}
	
	void InitForDungeonMode()
	{
		m_eUIState = UIState.DUNGEON;
		SetTextFlowMode();
	}

	/// <summary>
	/// Each state lasts m_fRemainTime, and when it runs out the list is toggled, giving 0.5 s on
	/// and 0.5 s off.
	/// </summary>
	void UpdateOnOffTextAni()
	{
    	float fDelta = Time.deltaTime;
		
		m_fCurrentTime += fDelta;
		
		if ( m_fCurrentTime < m_fRemainTime )
		{
			return;
		}
				
		switch ( m_eAniState )
		{
			case eANI_STATE.ON:
			{
				ChangeState( eANI_STATE.OFF );			
			}
			break;

			case eANI_STATE.OFF:
			{
				ChangeState( eANI_STATE.ON );
			}
			break;
		}
	}

	void ChangeState( eANI_STATE eState )
	{
		m_eAniState = eState;
		m_fCurrentTime = 0;
		
		switch ( m_eAniState )
		{
			// NONE stops the blink but leaves the list visible, so stopping while the list is off
			// does not leave the text hidden.
			case eANI_STATE.NONE:
			{
				m_fRemainTime = 0f;
				m_bPlay = false;
				
				m_sclFlowText.gameObject.SetActive(true);
			}
			break;

			case eANI_STATE.ON:
			{
				m_fRemainTime = 0.5f;
				m_sclFlowText.gameObject.SetActive(true);
			}
			break;

			case eANI_STATE.OFF:
			{
				m_fRemainTime = 0.5f;
				m_sclFlowText.gameObject.SetActive(false);
			}
			break;
		}
	}

	void SetTextAnimation()
	{
		if ( m_eUIState == UIState.WORLDMAP )
		{
			return;
		}
		
		if ( m_items.Count == 0 )
		{
			return;
		}

		Vector3 vPos = m_sclFlowText.transform.localPosition;
		
		// Text narrower than the view is centered and blinked; for example, a view 10 wide and
		// text 6 wide gives x = 5 - 3 = 2. The second item is emptied so only one copy shows,
		// which needs at least two items.
		if ( m_items[0].TotalWidth < m_sclFlowText.viewableArea.x )
		{
			m_bPlay = true;
			ChangeState(eANI_STATE.ON);
			
			m_items[1].LocalizedText = string.Empty;
			m_sclFlowText.ScrollListTo(0);

			m_sclFlowText.TextItemFlowHorizontaly(0);
			vPos.x = (m_sclFlowText.viewableArea.x * 0.5f) - (m_items[0].TotalWidth * 0.5f);			
		}
		else
		{
			// Wider text stops blinking, copies the text into the second item, and spaces the
			// items 10 apart from a fixed start x of 3.2.
			ChangeState(eANI_STATE.NONE);
			
			m_items[1].LocalizedText = m_items[0].Text;
			m_sclFlowText.ScrollListTo(0);
			
			m_sclFlowText.TextItemFlowHorizontaly(10);
			
			vPos.x = 3.2f;
		}
		
		m_sclFlowText.transform.localPosition = vPos;
		m_sclFlowText.UpdateCamera();
	}

	public void Show()
	{
		m_objSuper.SetActive(true);
		m_sclFlowText.gameObject.SetActive(true);
	}

	float m_fDuration = 0;
	public void ResetDurationTime() { m_fDuration = 0; }

	/// <summary>
	/// Ignored while an earlier timed show is pending; m_fDuration goes back to zero when ShowAfter
	/// or Hide runs.
	/// </summary>
	public void Show(float fDuration)
	{
		if (m_fDuration > 0)
			return;
		
		m_fDuration = fDuration;
		
		Show();
		StartCoroutine(ShowAfter(fDuration));
	}

	IEnumerator ShowAfter(float fDuration)
	{
		yield return new WaitForSeconds(fDuration);
		ResetDurationTime();
		Hide();
	}

	/// <summary>
	/// Also clears the timed-show guard and stops the blink before the root object is deactivated.
	/// </summary>
	public void Hide()
	{
		ResetDurationTime();
		ChangeState( eANI_STATE.NONE );
		m_objSuper.SetActive(false);
	}

	public void UpdateAll( string strText, string strTime )
	{
		UpdateText(strText);
		UpdateTimeText(strTime);
	}

	public void UpdateText( string text )
	{
		// The localized form of the key is compared with what the first item shows, so sending the
		// same message again does nothing.
		string strOldText = Localization.Get(text);
		
		bool bTextDifferent = ( m_items[0].Text.CompareTo(strOldText) == 0 ) ? false : true;
		
		if ( !bTextDifferent )
		{
			return;
		}
		
		foreach ( SpriteText item in m_items )
		{
			item.LocalizedText = text;
		}
		
		if ( bTextDifferent )
		{
			m_sclFlowText.RepositionItems();
		}
		
		SetTextAnimation();
	}

	public void UpdateTimeText( string strTime )
	{
		m_textTime.Text = strTime;
	}
	
	public UIState GetUIState() { return m_eUIState; }
}
