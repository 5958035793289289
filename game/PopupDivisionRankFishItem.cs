/*
 * Shows one slot of a division fish ranking, either empty or holding a fish with its grade, length
 * and points. The parameterless Init clears the data for an empty slot. The other Init stores the
 * fish values, lays out the slot and loads a silhouette model asynchronously. A slot counts as
 * filled only when its points are above zero, which decides the visible sections, line colors and
 * whether the button works. Clicking a loaded fish opens one fishbook info popup at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupDivisionRankFishItem : MonoBehaviour {
	#region Delegate
	public delegate void DelegateFishLoadDone();
	/// <summary>
	/// Starts as an empty lambda and is invoked after the silhouette has been placed, so callers
	/// can react once loading completes.
	/// </summary>
	public DelegateFishLoadDone m_delegateFishLoadDone = () =>{};
	#endregion

	#region var
	public UIButton m_bgBtn;

	[Header("Left")]
	public Transform m_tmLeft;
	public CommonGradeManager m_star;
	public Transform m_tmFish;

	[Header("Right")]
	public Transform m_tmRight;
	public SpriteText m_textLength;
	public SpriteText m_textLengthUnit;
	public SpriteText m_textPoint;

	[Header("Not Exist")]
	public Transform m_tmNotExist;

	[Header("Line")]
	public List<SpriteBase> m_listImgLine;
	public List<SpriteBase> m_listImgLineSub;

	private int m_nRare;
	private string m_strFishID;
	private float m_fFishLen;
	private int m_nPoint;

	private GameObject m_objFish;

	readonly Color COLOR_ENABLE_LINE 	= new Color(0f, 0.18039216f, 0.30588236f, 1f);
	readonly Color COLOR_ENABLE_LINE_SUB= new Color(0.21568628f, 0.3882353f, 0.5137255f, 1f);
	readonly Color COLOR_DISABLE_LINE 	= new Color(0f, 0f, 0f, 1f);
	readonly Color COLOR_DISABLE_LINE_SUB= new Color(0.11372549f, 0.21176471f, 0.25882354f, 1f);

	private PopupFishBookInfoCamera m_popupInfo;
	#endregion

	#region UnityMethod
	/// <summary>
	/// Resets the slot to zero points and no fish, so the layout shows the "not exist" section and
	/// SetData writes nothing.
	/// </summary>
	public void Init()
	{
		m_nRare = 0;
		m_nPoint=0;
		m_strFishID = string.Empty;
		m_fFishLen = 0f;

		InitLayout();
		SetData();
	}

	public void Init(string fishID, int rare, float length, int point)
	{
		m_nRare = rare;
		m_strFishID = fishID;
		m_fFishLen = length;
		m_nPoint=point;

		UnityUtil.SetButtonScript(this);

		InitLayout();
		SetData();
		LoadFish();
	}

	private void InitLayout()
	{
		// Zero or negative points count as an empty slot, whatever fish ID or length was passed.
		bool bExist = (m_nPoint > 0);

		if(!bExist)
		{
			m_tmLeft.gameObject.SetActive(false);
			m_tmRight.gameObject.SetActive(false);
			m_tmNotExist.gameObject.SetActive(true);

			m_bgBtn.SetColor(new Color(191f/255f, 191f/255f, 191f/255f));
			m_bgBtn.controlIsEnabled = false;
		}
		else
		{
			m_tmLeft.gameObject.SetActive(true);
			m_tmRight.gameObject.SetActive(true);
			m_tmNotExist.gameObject.SetActive(false);

			m_bgBtn.controlIsEnabled = true;
		}

		InitLineColor(bExist);
	}

	private void InitLineColor(bool bEnable)
	{
		Color cLine;
		Color cLineSub;

		cLine 		= (bEnable) ? COLOR_ENABLE_LINE 	: COLOR_DISABLE_LINE;
		cLineSub 	= (bEnable) ? COLOR_ENABLE_LINE_SUB 	: COLOR_DISABLE_LINE_SUB;

		foreach(SpriteBase sp in m_listImgLine)
		{
			sp.SetColor(cLine);
		}

		foreach(SpriteBase sp in m_listImgLineSub)
		{
			sp.SetColor(cLineSub);
		}
	}

	private void SetData()
	{
		if(m_nPoint > 0)
		{
			m_star.SetGrade(CommonGradeAnchor.Left, m_nRare, false);
			m_textPoint.Text = string.Format("{0}", m_nPoint.ToString("N0"));
 			m_textLengthUnit.Text = Localization.GetLengthOfFishUnit(m_fFishLen);
 			m_textLength.Text = Localization.GetLengthOfFish(m_fFishLen, false);
			UpdateUI();
		}
	}

	private void UpdateUI()
	{
		// Places the length text to the left of the unit, offset by the unit's width plus 0.5.
		TransformUtil.LocalPositionX(m_textLength.transform, -m_textLengthUnit.TotalWidth - 0.5f);

		// Points of 10000 or more are formatted by "N0" with a group separator, for example
		// 12,345, and use the smaller 5.5 character size.
		if(m_nPoint >= 10000)
			m_textPoint.SetCharacterSize(5.5f);
		else
			m_textPoint.SetCharacterSize(6f);
	}

	private void LoadFish()
	{
		// Loads at most once per slot, and only when a fish ID is set.
		if(m_objFish == null && m_strFishID.Length > 0)
		{
			FishLoader.LoadSilhouette(this
				                          ,m_strFishID
				                          ,(result)=>{ LoadFishAfter(result); });
		}
	}

	private void LoadFishAfter(SilhouetteLoadResult result)
	{
 		GameObject objFish = null;
 		Transform tmFishParent = null;
 		// When no model comes back, the slot keeps no fish, m_objFish stays null and clicks do
 		// nothing.
 		if(result.go == null)
 		{
 			return;
 		}
 		
 		objFish = Instantiate(result.go);
 		
 		string strShader = string.Empty;
 		strShader = "Custom/Transparent";
 		
 		MeshRenderer objRenderer = objFish.GetComponentInChildren<MeshRenderer>();
 		objRenderer.material.shader = Shader.Find(strShader);
		
		UnityUtil.SetLayerRecursively(objFish.transform, UILayer.Popup);
 		
 		tmFishParent = objFish.transform;
 		tmFishParent.parent = m_tmFish;

 		tmFishParent.localPosition = new Vector3(0f, 0f, -0.1f);
		
		tmFishParent.localScale = new Vector3(2f, 2f, 1f);
		
		// Both switch branches set the scale: the two listed IDs get 0.9 and every other fish gets
		// 0.7.
		switch(result.id)
		{
		case "Fi_0018_01":
		case "Fi_0004_01":
			tmFishParent.localScale = new Vector3(0.9f, 0.9f, 0.9f);
			break;
			
		default:
			tmFishParent.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			break;
		}
		
		// Assigned only after setup, so OnClick ignores clicks until the model is in place.
		m_objFish = objFish;

		m_delegateFishLoadDone();
	}

	public Vector2 GetSize()
	{
		return new Vector2(m_bgBtn.width, m_bgBtn.height);
	}

	public void OnClose()
	{
		m_bgBtn.gameObject.SetActive(false);
		m_tmFish.gameObject.SetActive(false);
	}

	#endregion

	#region Control
	private void OnClick()
	{
		if(m_objFish != null && m_strFishID.Length > 0)
		{
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

			UserDivisionData.DivisionFishData data = new UserDivisionData.DivisionFishData();
			data.m_fFishLen = m_fFishLen;
			data.m_strFishId = m_strFishID;
			data.m_iRare = m_nRare;

			ShowFishbookInfo(data, true);
		}
	}

	private void ShowFishbookInfo(UserDivisionData.DivisionFishData divisionFishData, bool bGotFish)
	{
		// Only one info popup may be open. The hide callback clears the reference so another can
		// be opened.
		if(m_popupInfo != null)		return;
		
		FishData fishData = GameData.GetFish(divisionFishData.m_strFishId);
		if(fishData == null)	return;

		m_popupInfo = PopupFishBookInfoCamera.Instantiate();

		m_popupInfo.m_delegateHide = (PopupFishBookInfoCamera a) =>	// Hide
		{
			m_popupInfo = null;
		};

		m_popupInfo.m_delegateCommand = (popup, yes) =>
		{
			popup.Hide();
		};

		string str = Localization.Get(divisionFishData.m_strFishId);

		// When the fish has not been caught the title is masked, but the resize still measures the
		// real name. OnClick in this file always passes true.
		if(bGotFish) 	m_popupInfo.m_textTitle.LocalizedText = str;
		else 			m_popupInfo.m_textTitle.LocalizedText = "???";

		Localization.ResizeMultilineLocalizedText(m_popupInfo.m_textTitle, str);

		string 	strModel 	= fishData.m_strModel;
		int	 	iRare 		= fishData.m_iRareRate;
		string 	strHabitat 	= fishData.m_strHabitat;
		
		m_popupInfo.ShowDivisionfish(divisionFishData, divisionFishData.m_strFishId, strModel, strHabitat, bGotFish, 63f, iRare); 
	}
	#endregion
}
