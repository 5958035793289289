/*
 * Shows one fish-book entry in the main list. Init stores the book data and shows either its title
 * or, below the open level, a level-limit text with both covers switched on. Start registers the
 * button script and refreshes the blinking "new" badge, which Update animates only while
 * m_bNewComplete is set. Entering calls back to the owner through the delegate given to Init, and
 * is ignored for locked books.
 */
using UnityEngine;

public class FishBookMainListItem : MonoBehaviour {
	public SpriteText 	m_textMainTitle;
	public SpriteText	m_textCollectFish;
	public SpriteText	m_textProgress;
	public SpriteText	m_textGotFishTitle;
	public SpriteText	m_textEnter;
	
	public Transform	m_tmMainImgPos;

	public Transform	m_tmNew;
	public SpriteRoot	m_imgNew;
	
	public int 			m_iIdx;
	
	public bool			m_bNewComplete = false;
	
	public FishBookData m_data;	
	
	public GameObject	m_goIconCover;
	
	public GameObject	m_goItemCover;
	
	public delegate void DelegateEnter(FishBookMainListItem	fishbookMapListItem);
	
	private DelegateEnter m_delEnter = null;
	
	LoopAnimation m_aniNew = new LoopAnimation(0.7f);
	
	// Use this for initialization
	void Start () {		
		UnityUtil.SetButtonScript(this);
		UpdateUI();
	}
	
	// Update is called once per frame
	void Update () {
		if( m_bNewComplete ) {
			m_aniNew.Update();
		}
	}
	
	public void Init(int iNo, FishBookData data, DelegateEnter	delEnter) {
		m_iIdx = iNo;	
		m_bNewComplete = false;
		
		m_data = data;
		
		m_delEnter = delEnter;
		
		// 개방 레벨
		if( UserInfo.Data.m_iLevel < m_data.m_iOpenLevel) {
			m_textMainTitle.LocalizedText = Localization.Get("#LevelLimit_AvailableAt", m_data.m_iOpenLevel);
			
			m_goIconCover.SetActive(true);
			m_goItemCover.SetActive(true);
		}
		else {		
			m_textMainTitle.LocalizedText = Localization.Get(m_data.m_strFishBookID);
			m_goIconCover.SetActive(false);
			m_goItemCover.SetActive(false);
		}
		LoadFishBookIcon();
		
		SetDefaultText();
	} // Init
	
	void LoadFishBookIcon() {

		ItemLoader.LoadIcon(this, m_data.m_strFishBookID, delegate (IconLoadResult result) {
			GameObject goIcon = result.go;
		
			if( goIcon != null) {
				Transform tmIcon = goIcon.transform;
				tmIcon.parent = m_tmMainImgPos;
				
				// Icons from a patch are resized to 36 and kept at scale 1; built-in icons are
				// only scaled to 0.85.
				if( result.bFromPatch ) {
					UnityUtil.ResizeIcon(goIcon, 36f);
					tmIcon.localScale = Vector3.one;
				}
				else {				
					tmIcon.localScale = new Vector3(0.85f, 0.85f, 0.85f);
				}
				
				tmIcon.localPosition = new Vector3(0f, 0f, -0.1f);		
				UnityUtil.ScanChildrenOfUIListItem(goIcon);
			}
		}, true);
	}
	
	// UI 
	
	// 기본 텍스트 
	void SetDefaultText() {		
		if( Localization.IsDE) {
			m_textEnter.SetMaxWidth(30f);						
			m_textEnter.lineSpacing = 0.8f;
		}
		m_textEnter.LocalizedText	= "#FishBookEnter";
		m_textGotFishTitle.LocalizedText = "#FishBookGotFishTitle";
	}
	
	// 진행률 텍스트
	public void SetProgressText(int iCompleteCount) {
	
		// For 3 of 10 fish this builds "[#73EAFF]3[#FFFFFF]/10"; locked books hide both numbers.
		string strProgressText = "[#73EAFF]" + iCompleteCount + "[#FFFFFF]/" + m_data.m_iFishCount;
		
		if( UserInfo.Data.m_iLevel < m_data.m_iOpenLevel) {
			strProgressText = "[#73EAFF]??[#FFFFFF]/??";
		}
		
		m_textProgress.Text = strProgressText;
	}
	
	public void SetNewComplete(bool bComplete) {
		// 개방 레벨 
		if( UserInfo.Data.m_iLevel < m_data.m_iOpenLevel) {
			UnityUtil.SetLayerRecursively(m_tmNew, GUICamera.CashShopLayer);
			return;
		}
		
		// The locked branch above returns before this line, so a locked item keeps its previous
		// flag.
		m_bNewComplete = bComplete;
		
		Vector3 pos = m_tmNew.localPosition;
		// Places the badge 5 units past the end of the title: a title at x 10 with width 40 puts
		// it at 55.
		pos.x = m_textMainTitle.transform.localPosition.x + m_textMainTitle.TotalWidth + 5f;
		m_tmNew.localPosition = pos;
		
		if( m_bNewComplete ) {
			m_aniNew.Play();
			// The animation drives only the badge alpha and leaves its RGB white.
			m_aniNew.SetAni( delegate (float v) {		
				m_imgNew.Color = new Color(1f, 1f, 1f, v);				
			});
			
			UnityUtil.SetLayerRecursively(m_tmNew, GUICamera.BackgroundLayer);
		}
		else {
			UnityUtil.SetLayerRecursively(m_tmNew, GUICamera.CashShopLayer);
		}
		
		// Only this collection id, on the main list during the first init, triggers the collection
		// description helper.
		if( m_data.m_strFishBookID == "Co_5001_00" ) {
			if(	PopupFishBookCamera.Instance.IsMainList && PopupFishBookCamera.Instance.IsFirstInit ) {
				NamedHelper.ShowCollectionDesc(m_textEnter.transform.parent, m_iIdx);
			}
		}
	}
	
	public bool IsNewComplete() {
		return m_bNewComplete;
	}
	
	public void OnEnter() {
		// 레벨 개방 체크
		if( UserInfo.Data.m_iLevel < m_data.m_iOpenLevel) {
			return;	
		}
			
		if( D.L ) {
			Debug.Log("OnEnter");
		}
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		if( m_delEnter == null ) {
			if( D.L ) {
				Debug.Log("m_delEnter == null");	
			}
			
			return;
		}
		
		m_delEnter(this);
	}
	
	public void UpdateUI() {		
		// Reapplies the current flag, which also recomputes the badge position after the title
		// text has changed.
		SetNewComplete(m_bNewComplete);
	}
}
