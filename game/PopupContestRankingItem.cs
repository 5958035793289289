/*
 * Draws one row of the contest ranking: the player's name, level and score, formatted by the rule
 * id, plus either a medal for ranks 1 to 3 or a rank text. Set chooses between the filled and the
 * empty layout. RequestImage later fetches the profile picture and country flag, at most once per
 * row, and the profile callback also loads or updates the tier icon. HideImage restores the
 * default picture, and FinishImage blanks the row when the popup closes.
 */
using UnityEngine;

public class PopupContestRankingItem : MonoBehaviour 
{
	public Transform m_tm;

	public TextMesh m_textName;
	public SpriteText m_textLevel;
	public SpriteText m_textPoint;
	public SpriteText m_textRank;
	
	public SpriteRoot m_imgRank1;
	public SpriteRoot m_imgRank2;
	public SpriteRoot m_imgRank3;

	public SpriteRoot m_imgProfileOutline;
	public GameObject m_picCountry;
	public GameObject m_picProfile;
	
	public GameObject m_objExistDataUI;
	public GameObject m_objEmptyDataUI;
	
	public DivisionIconManager m_divisionIconManager;
	/// <summary>
	/// Loaded on the first SetTier call and reused after that.
	/// </summary>
	DivisionIcon m_divisionIcon;

	SResContestRanking.ContestRankingData m_data;
	
	/// <summary>
	/// Set once RequestImage has asked for pictures, so later calls return early. Nothing here
	/// clears it.
	/// </summary>
	bool		m_bRequestPic = false;
	bool		m_bMyInfo = false;

	string		m_strContestRuleID = string.Empty;

	/// <summary>
	/// Last y position seen by the ranking popup, used to detect a row crossing its visible band.
	/// The popup overwrites it when it creates list rows.
	/// </summary>
	[HideInInspector] public float m_fOldY = -9999.0f;

	void Start()
	{
		HideImage();
	}

	public void Set(SResContestRanking.ContestRankingData data, string strRuleID, bool bMyInfo)
	{
		m_bMyInfo = bMyInfo;
		UnityUtil.SetLayerRecursively (this, UnityLayer.Show_Input);
		m_data = data;
		m_strContestRuleID = strRuleID;
		
		if (m_data == null)
		{
			SetEmptyUI();
		}
		else
		{
			SetExistDataUI();
		}
	}

	void SetEmptyUI()
	{
		m_objExistDataUI.SetActive(false);
		m_objEmptyDataUI.SetActive(true);
	}
	
	void SetExistDataUI()
	{
		int rank = m_data.m_iRank;
		m_objExistDataUI.SetActive(true);
		m_objEmptyDataUI.SetActive(false);

		m_textName.text = m_data.display_name;
		if(D.L) Debug.LogError("SetExistDataUI: " + m_data.m_iRank + ", " + m_data.m_nHubUID + ", " + m_data.display_name);
		
		// A level of 0 or below leaves the level text empty.
		if(m_data.m_iLevel > 0)
			m_textLevel.Text = string.Format("Lv {0:##}", m_data.m_iLevel);
		else
			m_textLevel.Text = string.Empty;

		string value;
		// Rule "1" shows the value as a whole-number count, "2" as a fish length and "3" as whole
		// points. A value of 12.7 shows as 12 under rules 1 and 3.
		if(m_strContestRuleID == "1")
		{
			value = Localization.Get("#ContestRecordRuleCount", (int)(m_data.m_fValue));
		}
		else if(m_strContestRuleID == "2")
		{
			value = Localization.GetLengthOfFish(m_data.m_fValue);
		}
		else if(m_strContestRuleID == "3")
		{
			value = Localization.Get("#ContestRecordRulePoint", (int)(m_data.m_fValue));
		}
		else
		{
			if(D.L) Debug.LogError("unknown ranking type, ");
			value = string.Empty;
		}
		m_textPoint.LocalizedText = value;
		
		// Ranks 1 to 3 show only the matching medal, by moving it to a visible layer, and clear
		// the rank text. Any other rank hides all three medals and shows the ranking string
		// instead.
		if(rank > 0 && rank <= 3)
		{
			m_imgRank1.gameObject.layer = (rank == 1)?UnityLayer.Show_NoInput:UnityLayer.Hide;
			m_imgRank2.gameObject.layer = (rank == 2)?UnityLayer.Show_NoInput:UnityLayer.Hide;
			m_imgRank3.gameObject.layer = (rank == 3)?UnityLayer.Show_NoInput:UnityLayer.Hide;
			m_textRank.Text = string.Empty;
		}
		else
		{
			m_imgRank1.gameObject.layer = UnityLayer.Hide;
			m_imgRank2.gameObject.layer = UnityLayer.Hide;
			m_imgRank3.gameObject.layer = UnityLayer.Hide;
			
			// The player's own row may wrap at width 14 with smaller characters. If the text still
			// takes more than one line, it is shrunk to fit a single line.
			if(m_bMyInfo)
			{
				m_textRank.multiline = true;
				m_textRank.maxWidth = 14;
				m_textRank.SetCharacterSize((8.0f));
			}
			else
			{
				m_textRank.multiline = false;
				m_textRank.maxWidth = 0;
				m_textRank.SetCharacterSize(9);
			}
			m_textRank.LocalizedText = m_data.m_strRanking;
			
			if(m_bMyInfo && m_textRank.GetDisplayLineCount() > 1)
			{
				Localization.ResizeToSinglelineLocalizeText(m_textRank, m_textRank.Text);
			}
		}
	}	
	
	public void RequestImage()
	{
		if(m_bRequestPic) return;
		// A row without data has no player to fetch pictures for.
		if(m_data == null) return;

		m_bRequestPic = true;
		PictureManager.Instance.RequestProfile(m_data.m_nHubUID, 
			(tex)=>{
				// Each callback ignores a missing texture and stops if the row was destroyed
				// before the reply came.
				if(tex == null) return;
				if(this == null) return;	// popup cache
				
				m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
				// The tier icon is set only after the profile picture has arrived.
				SetTier(m_data.m_iTier);
			});
		
		PictureManager.Instance.RequestCountryFlag(m_data.m_nHubUID,
			(tex)=>{
				if(tex == null) return;
				if(this == null) return;	// popup cache
				
				m_picCountry.SetActive(true);
				m_picCountry.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
			});
	}
	
	public void HideImage()
	{
		// Puts the default profile texture back and hides the flag until RequestImage delivers
		// real images.
		m_picProfile.GetComponent<Renderer>().material.SetTexture("_MainTex", PictureManager.Instance.m_texDefaultProfilePicture);
		m_picCountry.SetActive(false);
	}

	public void FinishImage()
	{
		// Unlike HideImage, this switches the picture objects off and blanks the name.
		m_picProfile.SetActive(false);
		m_picCountry.SetActive(false);
		m_textName.text = string.Empty;
	}

	void SetTier(int tier)
	{
		// The first call loads the icon and rescans the row's children. Later calls only change
		// the tier on the icon already loaded.
		if(m_divisionIcon == null)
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
