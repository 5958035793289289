/*
 * Shows one user's rank, points, profile picture and tier icon, and opens that user's info popup
 * when pressed. With null user data SetData only disables the background button; otherwise it
 * caches the values, writes the texts with "---" for zero or less, and starts the picture request
 * and the tier icon.
 */
using UnityEngine;

public class PopupDivisionRankUserProfile : MonoBehaviour {
	public UIButton		m_bgBtn;
	public SpriteText	m_textRank;
	public MeshRenderer	m_meshRendererProfile;
	public DivisionIconManager m_divisionIconManager;
	public SpriteText	m_textPoint;

	UserDivisionData.UserData m_userData;
	int m_nRank;
	int m_nPoint;
	long m_nHiveUID;
	int m_nDivisionTier;
	DivisionIcon m_divisionIcon;

	void Awake() {
		PackedSprite imgProfile = m_meshRendererProfile.gameObject.GetComponent<PackedSprite>();
		if(imgProfile == null) {
			imgProfile = m_meshRendererProfile.gameObject.AddComponent<PackedSprite>();
		}
		imgProfile.SetSize(16, 16);
		imgProfile.SetUVs(new Rect(0f, 0f, 1f, 1f));
	}

	/// <summary>
	/// point comes in separately and is not read from the user's ranking data.
	/// </summary>
	public void SetData(UserDivisionData.UserData userData, int point) {
		m_userData = userData;
		if(m_userData != null) {
			m_nRank =  m_userData.m_rankingData.m_iRank;
			m_nHiveUID = userData.m_rankingData.m_nHubUID;
			m_nDivisionTier = m_userData.m_iTier;
			m_nPoint = point;

			UnityUtil.SetButtonScript(this);

			m_textRank.Text = string.Format("{0}", m_nRank > 0 ? m_nRank.ToString (): "---");
			m_textPoint.Text = string.Format("{0}", m_nPoint > 0 ? m_nPoint.ToString("N0") : "---");

			LoadProfileImage();
			LoadDivisionTier();
		}
		else {
			m_bgBtn.controlIsEnabled = false;
		}
	}
	void LoadProfileImage(){
		// Skips the texture when none arrived or when this object was destroyed first.
		PictureManager.Instance.RequestProfile(m_nHiveUID, delegate(Texture tex) {	
			if(tex != null && this != null) {
				m_meshRendererProfile.material.SetTexture("_MainTex", tex);
			}
		});
	}

	/// <summary>
	/// The first call creates the icon and rescans children; later calls only update its tier.
	/// </summary>
	void LoadDivisionTier(){
		if(m_divisionIcon == null){
			m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(m_nDivisionTier);
			UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
		}else{
			m_divisionIcon.Tier = m_nDivisionTier;
		}
	}

	void OnButton() {
		// Does nothing when SetData was given null.
		if( m_userData == null ) return;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
		popup.Init( PopupUserInfoCamera.UIType.Info );
		popup.Show (m_userData.m_rankingData.m_strHubID, m_userData.m_rankingData.m_nHubUID);
	}	
}
