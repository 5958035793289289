/*
 * Shows one selectable dungeon map entry in a list. Init stores the list index, map ID and open
 * flag, fills the name and energy labels, loads the entry's image and sets the entry to Unselect.
 * Every selection change goes through SetBtnType, which ignores a request for the state already
 * held. Because of that, OnSelect and OnSelectExceptSound raise m_delOnSelect only on a real
 * change. The owner calls ResetBtnType to return an entry to Unselect, and must assign
 * m_delOnSelect before either select method runs, since it is invoked without a null check.
 */
using UnityEngine;

public class PopupDungeonMapItem : MonoBehaviour
{
	#region UI 변수
	public UIButton m_btn;
	public GameObject m_objBgSelect;
	public GameObject m_objDisableCover;
	public SpriteText m_textName;
	public SpriteText m_textConsumeEnergy;
	public SpriteText m_textLock;
	#endregion

	public delegate void DelegateOnSelect( int iItemIdx, string strMapId, bool bOpen );

	bool m_bOpen;						// 현재 던전 오픈 여부
	int m_iIndex;						// 리스트 인덱스
	string m_strMapId;
	
	// Dungeon Map Item Btn Type
	DungeonMapItemType	None		= DungeonMapItemType.None;
	/// <summary>
	/// Starting as None means the first Init's switch to Unselect counts as a change, so the
	/// Unselect UI is applied.
	/// </summary>
	DungeonMapItemType	m_eCurrType	= DungeonMapItemType.None;
	DungeonMapItemType	m_ePrevType;
	DungeonMapItemType	Select		= DungeonMapItemType.Select;
	DungeonMapItemType	Unselect	= DungeonMapItemType.Unselect;

	public DelegateOnSelect m_delOnSelect;
		
	void Start()
	{
		UnityUtil.SetRenderCamera(this);
		UnityUtil.SetButtonScript(this);
	}

	void Update()
	{
	}

	public string MapID	{	get { return m_strMapId; }	}

	/// <summary>
	/// 컨텐츠 초기화.
	/// </summary>
	public void Init( int idx, string strMapId, int iConsumeEnergy, bool bOpen )
	{
		m_iIndex		= idx;
		m_strMapId		= strMapId;
		m_bOpen			= bOpen;

		// The name is a localization key built from the map ID, e.g. map ID M3 gives key M3_Name;
		// a closed map's name is drawn gray.
		m_textName.LocalizedText = string.Format("{0}_Name", strMapId);
		if( m_bOpen )	{	m_textName.Color = Color.white;		}
		else			{	m_textName.Color = Color.gray;		}
		m_textLock.Text = "?";

		// A zero or negative cost leaves the label empty instead of showing a number.
		if( 0 < iConsumeEnergy )	{ m_textConsumeEnergy.Text = iConsumeEnergy.ToString(); }
		else						{ m_textConsumeEnergy.Text = string.Empty; }
		
		LoadRepresentImg(m_iIndex);

		// 버튼 타입
		SetBtnType(DungeonMapItemType.Unselect);
	}


	// 대표 이미지 동적 로드
	void LoadRepresentImg( int idx )
	{
		// The image is chosen by list position, not by map ID: index 0 loads DungeonFish1 and
		// index 4 loads DungeonFish5.
		string strPath = string.Format("UI/DungeonPanel/DungeonFish{0}", (1 + idx));

		Object objPrefab = Resources.Load(strPath);
		if( null == objPrefab )
		{
			if( D.L ){ Debug.LogError("Resources.Load fail. path = " + strPath); } else{}
			return;
		}

		GameObject objFish = Instantiate(objPrefab) as GameObject;
		if( null == objFish )
		{
			if( D.L ){ Debug.LogError("Instantiate fail. path = " + strPath); } else{}
			return;
		}

		Transform tmFish = objFish.transform;
		tmFish.parent		= m_btn.transform;
		tmFish.localScale	= new Vector3( 0.9f, 0.9f, 1f);

		// A closed map's image is tinted black and placed at depth -1.1 instead of -2. In both
		// cases it sits 0.75 in from the button's left edge, e.g. a width of 20 gives x = -9.25.
		if( false == m_bOpen )
		{
			objFish.GetComponent<SpriteRoot>().Color = Color.black;
			tmFish.localPosition = new Vector3(-m_btn.width * 0.5f + 0.75f, 0f, -1.1f);
		}
		else
		{
			tmFish.localPosition = new Vector3(-m_btn.width * 0.5f + 0.75f, 0f, -2f);
		}
		
		UnityUtil.ScanChildrenOfUIListItem(gameObject);
	}
	
	bool SetBtnType( DungeonMapItemType eType )
	{
		// Returning false here lets the select methods skip the sound and the callback on a
		// repeated tap.
		if( m_eCurrType == eType )	{	return false;	}
		m_eCurrType = eType;

		if( None == m_eCurrType )			{	SetNoneUI();		}
		else if( Select == m_eCurrType )	{	SetSelectUI();		}
		else if( Unselect == m_eCurrType )	{	SetUnselectUI();	}

		m_ePrevType = m_eCurrType;
		return true;
	}

	public void ResetBtnType()
	{
		SetBtnType(Unselect);
	}

	void SetNoneUI()
	{
		m_objDisableCover.SetActive(false);
	}
	
	void SetLockUI()
	{
		m_btn.controlIsEnabled	= false;
		m_objDisableCover.SetActive(true);
		m_objBgSelect.SetActive(false);
	}

	// 선택하지 않은 상태의 UI 등록
	void SetUnselectUI()
	{
		m_btn.controlIsEnabled = true;
		// The button stays enabled for closed maps too; the cover only reflects m_bOpen. The
		// callback receives bOpen, so the owner decides what selecting a closed map does.
		m_objDisableCover.SetActive(false == m_bOpen);
		m_objBgSelect.SetActive(false);
	}

	// 선택한 상태의 UI
	void SetSelectUI()
	{
		m_btn.controlIsEnabled = true;
		m_objDisableCover.SetActive(false == m_bOpen);
		m_objBgSelect.SetActive(true);
	}

	/// <summary>
	/// 버튼 클릭시.
	/// </summary>
	public void OnSelect()
	{
		bool b = SetBtnType(DungeonMapItemType.Select);
		if( false == b )	{	return;		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
				
		m_delOnSelect(m_iIndex, m_strMapId, m_bOpen);
	}

	/// <summary>
	/// 버튼 클릭시. 사운드 제외.
	/// </summary>
	public void OnSelectExceptSound()
	{
		bool b = SetBtnType(DungeonMapItemType.Select);
		if( false == b )	{	return;		}

		m_delOnSelect(m_iIndex, m_strMapId, m_bOpen);
	}
}
