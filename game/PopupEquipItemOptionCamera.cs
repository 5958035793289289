/*
 * Shows a modal notice about an equip item and its rod options. The static Show creates the popup,
 * sets m_show and stores the callback in the same frame, before Unity runs Start. Start reads rod
 * or reel data for m_item_id, clones the option row template into five rows, and fills the texts,
 * icon, stars and notice message. It then starts ShowAfter, which pushes the popup onto
 * PopupCameraManager, fades in the dim background and enables the button. The button or escape
 * calls the delegate with true and runs HideAfter, which pops the popup, dismisses the panel and
 * destroys the object one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupEquipItemOptionCamera : MonoBehaviour, IPopupCamera
{
	// Notice
	public enum UIType
	{
		Notice,
	}
	/// <summary>
	/// Callback signature for the close result; in this class OnYes is the only caller, and it
	/// always passes true.
	/// </summary>
	public delegate void DelegateEvent( bool yes );
	/// <summary>
	/// The empty default keeps OnYes from invoking null when the field has not been replaced; Show
	/// overwrites it with its argument.
	/// </summary>
	public DelegateEvent m_delegateEvent = delegate(bool yes) {};

	public SpriteRoot m_imgBlack;
	public UIPanel m_panel;

	public SpriteRoot m_imgIcon;
	public SpriteRoot m_imgIconOutline;
	public UIButton m_btnYes;
	public UIButton m_btnTooltipRodDuration;
	public UIButton m_btnTooltipRodAttr1;
	public SpriteText m_textTitle;
	public SpriteText m_textItemName;

	public SpriteText[] m_textItemAttr;

	public GameObject m_goRodOption;
	public SpriteRoot m_imgLine;
	public SpriteText m_textDesc;

	/// <summary>
	/// Encoded option string: ParsingRodOption turns it into the option rows, and it also feeds the
	/// item name and the after-equip ability.
	/// </summary>
	public string m_rodoption;
	public string m_item_id;
	/// <summary>
	/// Checked with IsEquip to choose between the two notice messages.
	/// </summary>
	public long m_nItemUID;

	public UIType m_uitype = UIType.Notice;
	public GameObject[] m_arrObjStar;
	/// <summary>
	/// Only the value 2 adds the maker badge over the icon.
	/// </summary>
	public int m_iMaker = 1;
	GameObject		m_goIcon;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Only Show sets this to true; Start destroys any instance where it is still false.
	/// </summary>
	bool 			m_show = false;
	bool 			m_skip = false;

	PopupRodOptionItem[]	m_arrRodOption;
	List<RodOptionValue>	m_listRodOption;
	float					m_fRodOptionTxtSize;

	/// <summary>
	/// Called by m_aniBlack with v, and sets the overlay alpha to half of v, so v of 1 gives alpha
	/// 0.5. On BeginShow the overlay is stretched to 1.1 times full size and centred at x = y = 0
	/// before it is activated; on EndHide it is deactivated.
	/// </summary>
	void DelegateAniBlack( float v, TimeAnimation.Ani ani )
	{
		m_imgBlack.Color = new Color( 1f, 1f, 1f, v * 0.5f );

		if ( ani == TimeAnimation.Ani.BeginShow )
		{
			UnityUtil.SetFullSizeMore( m_imgBlack, 1.1f );
			m_imgBlack.gameObject.SetActive( true );

			Vector3 tm = m_imgBlack.transform.localPosition;
			tm.x = tm.y = 0f;
			m_imgBlack.transform.localPosition = tm;
		}
		else if ( ani == TimeAnimation.Ani.EndHide )
		{
			m_imgBlack.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Returns the Camera component on this object through the MonoBehaviour camera property, as
	/// IPopupCamera requires.
	/// </summary>
	public Camera GetCamera()
	{
		return camera;
	}

	void Awake()
	{
		// Created in Awake so that Update and ShowAfter can rely on it; it starts in the hidden
		// state.
		m_aniBlack	= new TimeAnimation( 0.01f, DelegateAniBlack );
		m_aniBlack.HideJust();

		UnityUtil.SetButtonScript(this);
	}

	// Use this for initialization
	void Start ()
	{
		// Guards against instances that were not created through Show.
		if ( m_show == false )
		{
			if(D.L)
			{
				Debug.LogWarning( "PopupRodOptionCamera is not show" );
			}
			Destroy( gameObject );
			return;
		}

		// When the id is neither a rod nor a reel, itemRod and itemReel stay null, iconPath stays
		// empty and grade stays 0. Only the description step below logs this case.
		bool isRod = GameData.IsRod( this.m_item_id );
		bool isReel = GameData.IsReel( this.m_item_id );

		ItemRodData itemRod = null;
		ItemReelData	itemReel = null;
		string	iconPath = string.Empty;
		int duration = 0;
		int grade = 0;
		int socket = 0;
		
		if ( isRod )
		{
			itemRod = GameData.GetItemRod( this.m_item_id );
			iconPath = GameData.GetIconPath(itemRod);
			grade = itemRod.m_iGrade;
			duration = itemRod.m_iMaxDuration;
			socket = itemRod.m_iSocket;
		}
		else if ( isReel )
		{
			itemReel = GameData.GetItemReel( this.m_item_id );
			iconPath = GameData.GetIconPath(itemReel);
			grade = itemReel.m_iGrade;
			duration = itemReel.m_iMaxDuration;
			socket = itemReel.m_iSocket;
		}
		
		
		// option create.
		
		
		
		float subGap = 0f;

		// There is one row for each of the handlers OnToopTip_0 to OnToopTip_4. Each clone shares
		// the template's parent and sits 7 units lower per index; subGap is 0, so row 2 is 14
		// below the template.
		m_arrRodOption = new PopupRodOptionItem[5];

		for (int i=0; i<m_arrRodOption.Length; i++)
		{
			GameObject obj = Instantiate( m_goRodOption );
			m_arrRodOption[i] = new PopupRodOptionItem( obj, i );
			m_arrRodOption[i].m_tm.parent = m_goRodOption.transform.parent;
			m_arrRodOption[i].Show( false );

			Vector3 v3 = m_goRodOption.transform.localPosition;
			v3.y -= i * 7 + subGap;
			obj.transform.localPosition = v3;
		}
		m_fRodOptionTxtSize = m_arrRodOption[0].m_text.characterSize;

		// The template is hidden after cloning, so only the copies can appear.
		m_goRodOption.SetActive( false );

		
		
		
		
		// Options past the fifth get no row. Rows past the option count are left unset. Every row
		// stays hidden until the later loop shows the filled ones.
		m_listRodOption = GameData.ParsingRodOption( this.m_rodoption );
		
		
		for (int i=0; i<m_arrRodOption.Length; i++)
		{
			if ( i < m_listRodOption.Count )
			{
				m_arrRodOption[i].Set( m_listRodOption[i], this );
			}
			m_arrRodOption[i].Show( false );
		}
		
		
		
		// The line, the description and the button start on the hidden layer; ShowAfter moves them
		// to visible layers one frame after the panel is brought in.
		m_imgLine.gameObject.layer = UnityLayer.Hide;
		m_textDesc.gameObject.layer = UnityLayer.Hide;

		m_btnYes.gameObject.layer = UnityLayer.Hide;
		m_btnYes.spriteText.gameObject.layer = UnityLayer.Hide;


		string strItemDesc = string.Empty;
		if ( isRod )
		{
			// Both attributes are read at upgrade 0, joined on two lines and then copied into
			// every attribute text.
			strItemDesc = GameData.GetRodAttr1(this.m_item_id, 0) + "\n" + GameData.GetRodAttr2(this.m_item_id, 0);
		}
		else if ( isReel )
		{
			strItemDesc = GameData.GetReelAttr1(this.m_item_id, 0) + "\n" + GameData.GetReelAttr2(this.m_item_id, 0);
		}
		else
		{
			if(D.L)
			{
				Debug.LogError( "unsupport item_id="+this.m_item_id );
			}
		}
		
		foreach ( SpriteText text in m_textItemAttr)
		{
			text.LocalizedText = strItemDesc;
		}
		
		
		
		float fScale = 0.8f;
		
		// The icon is instantiated under the icon frame at 0.8 scale, resized, and registered with
		// the panel so the panel's show and hide include it.
		Object objIcon = Resources.Load( iconPath );
		m_goIcon = Instantiate( objIcon ) as GameObject;
		m_goIcon.transform.parent 			= m_imgIcon.transform;
		m_goIcon.transform.localPosition 	= new Vector3(0.3f, -0.3f, -1f);
		m_goIcon.transform.localScale 	= new Vector3( fScale, fScale, 1f );
		UnityUtil.ResizeIcon(m_goIcon);
		m_panel.AddSubject(m_goIcon);
		
		// maker icon
		{
			if ( 2 == m_iMaker )
			{
				objIcon = Resources.Load( "UI/Common/Maker_DAIWA" );
				GameObject imm = Instantiate( objIcon ) as GameObject;
				imm.transform.parent = m_goIcon.transform;
				imm.transform.localPosition = new Vector3(-4.5f, -8.5f, -0.2f);
				imm.transform.localScale 	= Vector3.one;

				imm.layer = UnityLayer.Show_NoInput;
			}
		}
		
		m_imgIconOutline.Color = ShopInfo.GetGradeOutlineColor( grade );

		// Stars with an index below grade are shown; for example, grade 3 shows stars 0 to 2 and
		// hides the rest.
		for ( int i=0; i<m_arrObjStar.Length; ++i)
		{
			if ( i >= grade)
			{
				m_arrObjStar[i].SetActive( false );
			}
			else
			{
				m_arrObjStar[i].SetActive( true );
			}
		}

		m_textTitle.LocalizedText = "Notice";
		Localization.ResizeMultilineLocalizedText( m_textTitle, m_textTitle.Text );

		m_textItemName.LocalizedText = GameData.LocalizationRodFullName( this.m_item_id, 0, m_rodoption );
		Localization.ResizeMultilineLocalizedText( m_textItemName, m_textItemName.Text );

		
		
		// Set to the item id of the currently equipped rod or reel, which supplies the name in the
		// not-equipped message.
		string search_item_id = string.Empty;
		if ( isRod )
		{
			FishingItem fish_rod = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nRodUID );
			search_item_id = fish_rod.m_strItemID;

			// Filled from the equipped rod's attributes and upgrade and from this item's options
			// at upgrade 0; both objects are local to this block.
			EquipAbilityInfo ability_before = new EquipAbilityInfo();
			EquipAbilityInfo ability_after = new EquipAbilityInfo();

			string old_option = string.Empty;
			string new_option = string.Empty;
			
			
			ability_before.SetRod( EquipInfo.currentRod, fish_rod.m_strAttr, fish_rod.m_iUpgrade, string.Empty );
			ability_after.SetRod( itemRod, m_rodoption, 0, string.Empty );
		}
		else if ( isReel )
		{
			FishingItem fish_rod = UserInfo.Instance.GetItem( UserInfo.Data.m_equipment.m_nReelUID );
			search_item_id = fish_rod.m_strItemID;

			EquipAbilityInfo ability_before = new EquipAbilityInfo();
			EquipAbilityInfo ability_after = new EquipAbilityInfo();

			string old_option = string.Empty;
			string new_option = string.Empty;

			ability_before.SetReel( EquipInfo.currentReel, fish_rod.m_strAttr, fish_rod.m_iUpgrade, string.Empty );
			ability_after.SetReel( itemReel, m_rodoption, 0, string.Empty );
		}





		// Shows only the rows that hold an option, so the number of visible rows is the smaller of
		// the option count and 5.
		List<SpriteText>	listRodOption = new List<SpriteText>();

		int index1 = 0;
		foreach ( PopupRodOptionItem item in this.m_arrRodOption )
		{
			if ( index1 < m_listRodOption.Count )
			{
				listRodOption.Add( item.m_text );
				item.Show(true);
			}
			++index1;
		}

		// If this item's UID is already equipped, the equipped warning is shown. Otherwise the
		// warning is formatted with the localized name of the currently equipped item.
		if ( (int)UIType.Notice == m_uitype )
		{
			m_btnYes.LocalizedText = "#ButtonClose";

			if ( UserInfo.Instance.IsEquip( m_nItemUID) )
			{
				m_textDesc.LocalizedText = "#Warning_Pearl_Equip02";
			}
			else
			{
				string item_name = Localization.Get( search_item_id );
				string expand_value = Localization.Get( "#Warning_Pearl_Equip04", item_name );

				m_textDesc.LocalizedText = expand_value;
			}			
		}


		SetQuestMark();


		StartCoroutine( ShowAfter() );
	}


	GameObject m_objQuestMark;
	/// <summary>
	/// Attaches a quest marker above the button when any active quest has category item, condition
	/// equipment and a target equal to m_item_id. The category and condition match
	/// case-sensitively; the target ignores case. Any earlier marker is destroyed first, so
	/// repeated calls leave at most one.
	/// </summary>
	void SetQuestMark()
	{
		if ( m_objQuestMark != null )
		{
			DestroyImmediate( m_objQuestMark );
		}

		Dictionary<string, QuestDataAndParam>.ValueCollection list = QuestInfo.Instance.GetDoingQuestList();
		bool needMark = false;
		foreach ( QuestDataAndParam data in list )
		{
			if ( System.String.Compare( data.m_data.m_strCategory, "item" ) == 0 &&
			     System.String.Compare( data.m_data.m_strPerformCondition, "equipment" ) == 0)
			{
				if ( System.String.Compare( m_item_id, data.m_data.m_strPerformTarget, true ) == 0 )
				{
					needMark = true;
					break;
				}
			}
		}

		if ( needMark == false )
		{
			return;
		}

		m_objQuestMark = UnityUtil.LoadQuestMark( m_btnYes.transform, new Vector3( 0, 2.5f, -1f ) ); 
	}


	/// <summary>
	/// Makes the line and description transparent, then pushes the popup, plays the sound, starts
	/// the fade and brings in the panel. After one frame it moves the hidden parts to visible
	/// layers and restores full alpha. Last, it puts the button on the input layer, so the button
	/// accepts input only once the rest is shown.
	/// </summary>
	IEnumerator ShowAfter()
	{
		Color col;
		

		col = new Color( 1f, 1f, 1f, 0f );

		
		m_imgLine.Color = col;
		m_textDesc.Color = col;


		PopupCameraManager.Push( this, this.GetType().ToString() );

		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPopUp );
		m_aniBlack.Show(true);

		m_panel.BringIn();

		m_goIcon.layer = UnityLayer.Show_NoInput;
		yield return null;




		float ani = 0.1f;
		float delay = 0f;
		
		
		m_imgLine.gameObject.layer = UnityLayer.Show_NoInput;
		m_textDesc.gameObject.layer = UnityLayer.Show_NoInput;

		m_btnYes.gameObject.layer = UnityLayer.Show_NoInput;
		m_btnYes.spriteText.gameObject.layer = UnityLayer.Show_NoInput;
		
		
		
		col = m_imgLine.Color;
		col.a = 1f;
		m_imgLine.Color = col;

		m_textDesc.Color = col;
		
		col.a = 1f;
		m_textDesc.Color = col;
		
		col.a = 1f;
		m_btnYes.Color = col;
		m_btnYes.spriteText.Color = col;

		m_btnYes.gameObject.layer = UnityLayer.Show_Input;
	}

	/// <summary>
	/// Input stays locked from the pop until the next frame, when the fade-out and dismiss start.
	/// Destroying after one second leaves time for them to play.
	/// </summary>
	IEnumerator HideAfter()
	{
		m_skip = true;

		UIManager.instance.LockInput();

		PopupCameraManager.Pop( this );
		yield return null;

		m_aniBlack.Show(false);

		m_panel.Dismiss();

		UIManager.instance.UnlockInput();

		yield return new WaitForSeconds(1f);
		Destroy( gameObject );
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aniBlack.Update();
	}

	/// <summary>
	/// Escape acts the same as the close button.
	/// </summary>
	public void OnEscape()
	{
		OnYes();
	}

	void OnYes()
	{
		if(D.L)
		{
			Debug.Log( "OnYes" );
		}
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonConfirm );
		// The callback runs before the hide coroutine starts.
		m_delegateEvent( true );
		StartCoroutine( HideAfter() );
	}

	/// <summary>
	/// Builds the tooltip key from the row's option Key and anchors the tooltip at the lower right
	/// of the row's button. The next four handlers differ only in the row index.
	/// </summary>
	void OnToopTip_0()
	{
		PopupRodOptionItem item = m_arrRodOption[0];
		string strKey = "#S7_Tooltip_Option_"+item.Key;
		GParticleCamera.ShowToolTip( strKey, item.m_btn.transform, TextAnchor.LowerRight );
	}
	void OnToopTip_1()
	{
		PopupRodOptionItem item = m_arrRodOption[1];
		string strKey = "#S7_Tooltip_Option_"+item.Key;
		GParticleCamera.ShowToolTip( strKey, item.m_btn.transform, TextAnchor.LowerRight );
	}
	void OnToopTip_2()
	{
		PopupRodOptionItem item = m_arrRodOption[2];
		string strKey = "#S7_Tooltip_Option_"+item.Key;
		GParticleCamera.ShowToolTip( strKey, item.m_btn.transform, TextAnchor.LowerRight );
	}
	void OnToopTip_3()
	{
		PopupRodOptionItem item = m_arrRodOption[3];
		string strKey = "#S7_Tooltip_Option_"+item.Key;
		GParticleCamera.ShowToolTip( strKey, item.m_btn.transform, TextAnchor.LowerRight );
	}
	void OnToopTip_4()
	{
		PopupRodOptionItem item = m_arrRodOption[4];
		string strKey = "#S7_Tooltip_Option_"+item.Key;
		GParticleCamera.ShowToolTip( strKey, item.m_btn.transform, TextAnchor.LowerRight );
	}
	void OnToopTip_RodDuration()
	{
	}
	void OnToopTip_RodAttr1()
	{
		GParticleCamera.ShowToolTip( "#S7_Tooltip_RodAttr1", m_btnTooltipRodAttr1.transform, TextAnchor.MiddleRight );
	}

	// main process
	public static PopupEquipItemOptionCamera Show( DelegateEvent func )
	{
		// Returns null after logging if the prefab fails to load or lacks this component; in the
		// second case the instance is destroyed. Because Start reads fields such as m_item_id and
		// m_rodoption, they must be set on the returned script before its Start runs.
		Object obj = Resources.Load( "UI/PopupPanel/PopupEquipItemOptionCamera" );
		if ( null == obj )
		{
			if(D.L)
			{
				Debug.LogError( "PopupEquipItemOptionCamera: Resources.Load() fail" );
			}
			return null;
		}

		GameObject go = Instantiate( obj ) as GameObject;
		PopupEquipItemOptionCamera scr = go.GetComponent<PopupEquipItemOptionCamera>();
		if ( null == scr )
		{
			if(D.L)
			{
				Debug.LogError( "PopupRodOPtionCamera: GetComponent() fail" );
			}
			Destroy( go );
			return null;
		}

		scr.m_show = true;

		scr.m_delegateEvent = func;

		return scr;
	}
}
