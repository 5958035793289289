/*
 * Shows one member's row in the teamwork point list: name, level, points, a division tier icon and
 * a profile picture that is fetched asynchronously. Awake makes sure the profile renderer has a
 * 16x16 PackedSprite with full UVs, so the loaded texture fills it. Clicking the row opens the
 * user info popup for the stored member.
 */
using UnityEngine;

public class TeamworkPointItem : MonoBehaviour
{
	public MeshRenderer m_meshRendererProfile;
	public UserInfoNameComponent m_userinfoName;
	public SpriteText m_textLevel;
	public SpriteText m_textPoint;
	public DivisionIconManager m_divisionIconManager;

	private DivisionIcon m_divisionIcon;
	private GuildTeamworkData.PointInfo m_data;

	#region Unity Callback
	void Awake()
	{
		PackedSprite image = m_meshRendererProfile.gameObject.GetComponent<PackedSprite>();
		if (image == null)
		{
			image = m_meshRendererProfile.gameObject.AddComponent<PackedSprite>();
		}
		image.SetSize(16f, 16f);
		image.SetUVs(new Rect(0f, 0f, 1f, 1f));
	}
	#endregion

	public void Init(GuildTeamworkData.PointInfo point)
	{
		// A null point logs an error and keeps the previous m_data, so OnClick still refers to the
		// earlier member.
		if (point == null)
		{
			if (D.L) Debug.LogError("Init() - point is null.");
			return;
		}
		m_data = point;

		m_userinfoName.TextSP = m_data.m_strHubID;
		m_userinfoName.SetData(m_data.m_nHubUID);
		m_textLevel.TextSP = "Lv " + m_data.m_iLevel;
		m_textPoint.TextSP = m_data.m_iPoint.ToString();

		// The this == null check skips the whole callback when the item was destroyed before the
		// picture arrived.
		PictureManager.Instance.RequestProfile(m_data.m_nHubUID, delegate(Texture tex) {
			if (this == null) return;
			// The tier icon is set only once the picture request answers, even when no texture
			// came back.
			SetTier(m_data.m_iTier);
			if (tex != null && this != null)
			{
				m_meshRendererProfile.material.SetTexture("_MainTex", tex);
			}
		});	
	}

	#region Button
	private void OnClick()
	{
		if (D.L) Debug.Log("OnClick");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		PopupUserInfoCamera popup = PopupUserInfoCamera.Instantiate();
		popup.Init(PopupUserInfoCamera.UIType.Info, null);
		popup.Show(m_data.m_strHubID, m_data.m_nHubUID);
    }
    #endregion

    /// <summary>
    /// The first call loads the icon and then calls ScanChildrenOfUIListItem on this object. Later
    /// calls only change Tier on the existing icon.
    /// </summary>
    protected void SetTier(int tier)
    {
        if (m_divisionIcon == null)
        {
            m_divisionIcon = m_divisionIconManager.LoadDivisionIcon(tier);
            UnityUtil.ScanChildrenOfUIListItem(gameObject);
        }
        else
        {
            m_divisionIcon.Tier = tier;
        }
    }
}
