/*
 * Renders one row of a division ranking: rank medal or number, name, level, points, tier points,
 * profile picture and tier icon, and reports clicks through m_delegateRankItem. Awake prepares the
 * profile quad before any data arrives. SetData(FishingDivisionRankData) fills the texts at once
 * and finishes the tier icon and picture in the profile callback. SetData(long) builds that data
 * object from the client-side total ranking for one user, then widens the row with ResizeLayout.
 */
using UnityEngine;

/// <summary>
/// 탑 랭킹 항목
/// </summary>
public class PopupDivisionRankItem : MonoBehaviour {
	public delegate void DelegateRankItem();
	/// <summary>
	/// Starts as an empty delegate so OnClick can invoke it without a null check.
	/// </summary>
	public DelegateRankItem		m_delegateRankItem = delegate() {};

	public delegate void DelegateProfileLoadDone( PopupDivisionRankItem obj );
	/// <summary>
	/// Also starts empty, so invoking it never needs a null check.
	/// </summary>
	public DelegateProfileLoadDone m_delegateProfileLoadDone = delegate(PopupDivisionRankItem obj) {};

	public SpriteBase m_BG;
	public Transform m_tmRankIcon;
	public SpriteText m_textRank;
	public Transform m_tmProfile;
	public UserInfoNameComponent m_name;
	public SpriteText m_textLevel;
	public MeshRenderer m_meshRendererProfile;
	public DivisionIconManager m_divisionIconManager;
	public SpriteText m_textDivisionPoint;
	public SpriteText m_textDivisionPts;
	public Transform m_tmRowBar;
	public SpriteText m_textTierPoint;
	
	private FishingDivisionRankData m_data;
	private DivisionIcon m_divisionIcon;
	
	private void Awake() {
		// Ensures the profile mesh has a PackedSprite sized 16x16 whose UVs span the whole
		// texture, so a downloaded picture fills the quad.
		PackedSprite imgProfile = m_meshRendererProfile.gameObject.GetComponent<PackedSprite>();
		if(imgProfile == null) {
			imgProfile = m_meshRendererProfile.gameObject.AddComponent<PackedSprite>();
		}
		imgProfile.SetSize(16, 16);
		imgProfile.SetUVs(new Rect(0f, 0f, 1f, 1f));
		m_textDivisionPts.Text = Localization.Get("#Points");
		UnityUtil.SetButtonScript( this );
	}
	
	/// <summary>
	/// Returns false, changing nothing, when userUID is not in
	/// UserInfo.Division.TotalRanking.m_listRanking; otherwise copies the matching entry's fields
	/// and returns true.
	/// </summary>
	public bool SetData(long userUID) {
		UserDivisionData.UserData userData = UserInfo.Division.TotalRanking.m_listRanking.Find (
			obj=>{if(obj.m_rankingData.m_nUserUID.CompareTo(userUID)==0)return true;return false;});
		
		if(userData==null) return false;
		
		FishingDivisionRankData data = new FishingDivisionRankData();
		data.m_strHubID = userData.m_rankingData.m_strHubID;
		data.m_nHubUID = userData.m_rankingData.m_nHubUID;
		data.m_iLevel = userData.m_iLevel;
		data.m_iRank = userData.m_rankingData.m_iRank;
		data.m_nUserUID = userData.m_rankingData.m_nUserUID;
		data.m_iTier = userData.m_iTier;
		data.m_iPoint = userData.m_rankingData.m_iPoint;
		data.m_iTierPoint = userData.m_rankingData.m_iTierPoint;
		SetData(data);
		// Each successful call widens the row by another 4 units, because ResizeLayout adds to the
		// current sizes.
		ResizeLayout();
		return true;
	}
	/// <summary>
	/// Grows the background and each PackedSprite under m_tmRowBar by 4, moves the left group (rank
	/// icon, rank text, profile) 2 left and the right group (name, level, points, label) 2 right;
	/// for example a background 100 wide becomes 104 and a rank icon at x 10 moves to 8.
	/// </summary>
	private void ResizeLayout() {
		float addWidth = 4f;
		float halfWidth = addWidth/2f;
		m_BG.SetWidth(m_BG.width + addWidth);
		
		m_tmRankIcon.LocalPositionX( m_tmRankIcon.transform.localPosition.x-halfWidth);
		m_textRank.transform.LocalPositionX( m_textRank.transform.localPosition.x-halfWidth);
		m_tmProfile.transform.LocalPositionX( m_tmProfile.transform.localPosition.x-halfWidth);
		
		m_name.transform.LocalPositionX( m_name.transform.localPosition.x+halfWidth);
		m_textLevel.transform.LocalPositionX( m_textLevel.transform.localPosition.x+halfWidth);
		m_textDivisionPoint.transform.LocalPositionX( m_textDivisionPoint.transform.localPosition.x+halfWidth);
		m_textDivisionPts.transform.LocalPositionX( m_textDivisionPts.transform.localPosition.x+halfWidth);
		
		PackedSprite[] images = m_tmRowBar.GetComponentsInChildren<PackedSprite>();
		foreach(PackedSprite item in images) {
			item.SetWidth(item.width + addWidth);
		}
		
		UIButton uiButton = m_BG.GetComponent<UIButton>();
		if( uiButton ) {
		}
		
	}
	
	public void SetData(FishingDivisionRankData data) {
		// Stores the reference rather than a copy, so SetRank's write-back below changes the
		// caller's object as well.
		m_data = data;
		
		SetRank(m_data.m_iRank);
		
		m_name.LocalizedText = m_data.m_strHubID;

		m_textLevel.Text = string.Format("Lv {0}", data.m_iLevel);
		
		// Points of zero or less show "---"; N0 adds group separators and no decimals, e.g. 12345
		// gives "12,345" under an English culture.
		m_textDivisionPoint.Text = data.m_iPoint > 0 ? data.m_iPoint.ToString("N0") : "---";
		// Tier points are always shown, including zero.
		m_textTierPoint.Text = data.m_iTierPoint.ToString ("N0");
		
		// The tier icon is only set once the profile callback runs, even if no texture comes back.
		// The this == null check skips the whole callback when the row was destroyed before the
		// picture arrived.
		PictureManager.Instance.RequestProfile(m_data.m_nHubUID, delegate(Texture tex) {
			if(this == null) return;
			SetTier(m_data.m_iTier);
			
			if(tex != null && this != null) {
				m_meshRendererProfile.material.SetTexture("_MainTex", tex);
			}
		});
	}
	
	/// <summary>
	/// The first call creates the icon through the manager and rescans this list item's children;
	/// later calls only change Tier on the existing icon.
	/// </summary>
	void SetTier(int tier){
		if(m_divisionIcon == null){
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}else{
			m_divisionIcon.Tier = tier;
		}
	}
	
	/// <summary>
	/// Ranks 1 to 3 show the matching medal child, 0 and anything above 3 show the number, with 0
	/// as "---"; a negative rank takes the medal branch with all three medals hidden.
	/// </summary>
	public void SetRank(int rank, bool bEffect = false) {
		if(rank>3||rank==0){
			m_tmRankIcon.gameObject.SetActive(false);	
			m_textRank.gameObject.SetActive(true);
			m_textRank.Text = rank > 0 ? rank.ToString() : "---";
		}
		else{
			// m_tmRankIcon must have children with these three names, otherwise the SetActive
			// calls below fail on null.
			Transform t1 = m_tmRankIcon.FindChild("ITEM_ICON_1");
			Transform t2 = m_tmRankIcon.FindChild("ITEM_ICON_2");
			Transform t3 = m_tmRankIcon.FindChild("ITEM_ICON_3");
			t1.gameObject.SetActive(false);
			t2.gameObject.SetActive(false);
			t3.gameObject.SetActive(false);
			if( rank == 1 ) {
				t1.gameObject.SetActive(true);
			} else if( rank == 2 ) {
				t2.gameObject.SetActive(true);
			} else if( rank == 3 ) {
				t3.gameObject.SetActive(true);
			}
			m_tmRankIcon.gameObject.SetActive(true);
			m_textRank.gameObject.SetActive(false);
		}
		// Requires m_data to be set already, as SetData does before calling this.
		m_data.m_iRank = rank;
	}
	
	void OnClick() {
		// Ignores clicks before any data is set; otherwise plays the press sound and then runs the
		// row's handler.
		if(m_data == null) return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		m_delegateRankItem();
	}
}
