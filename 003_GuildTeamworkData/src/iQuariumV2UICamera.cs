using UnityEngine;

/// <summary>
/// UI camera of the aquarium scene: the shown aquarium's name and fish count, and the button that
/// appears when a fish has grown to its maximum. Visiting a friend shows the friend's aquarium.
/// </summary>
public class iQuariumV2UICamera : MonoBehaviour
{
	public static iQuariumV2UICamera Instance;

	public SpriteText m_textAquaName;
	public SpriteText m_textFishCount;
	public UIButton m_btnMaxFish;

	private string m_strCurrAquaId;

	/// <summary>
	/// Data of the aquarium on show, with its upgrade; null before one is shown.
	/// </summary>
	public AquariumData CurrAquaData
	{
		get
		{
			if (string.IsNullOrEmpty(m_strCurrAquaId))
				return null;
			if (AquaInfo.m_bSocialMode)
				return GameData.GetAquarium(m_strCurrAquaId);
			FishingAquarium aqua = GetMyAquarium();
			return aqua != null ? GameData.GetAquariumByIdAndUpgrade(aqua) : GameData.GetAquarium(m_strCurrAquaId);
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Shows the aquarium strAquaId and then calls delComplete.
	/// </summary>
	public void UpdateIQuariumUICamera(string strAquaId, System.Action delComplete)
	{
		m_strCurrAquaId = strAquaId;

		AquariumData data = CurrAquaData;
		// The aquarium's name is localized under its base ID, as in the aquarium list.
		if (m_textAquaName != null && data != null)
			m_textAquaName.LocalizedText = data.m_strBaseID;
		if (m_textFishCount != null)
		{
			BCryptList<FishingAquaFish> listFish = GetCurrentAquaFishList();
			m_textFishCount.Text = (listFish != null ? listFish.Count : 0).ToString();
		}
		ShowMaxFishBtn(false);

		if (delComplete != null)
			delComplete();
	}

	/// <summary>
	/// The fish of the aquarium on show: the visited friend's, or one of the player's own.
	/// </summary>
	public BCryptList<FishingAquaFish> GetCurrentAquaFishList()
	{
		if (AquaInfo.m_bSocialMode)
			return AquaInfo.m_resFriendAqua.m_listAquaFish;

		FishingAquarium aqua = GetMyAquarium();
		return aqua != null ? aqua.m_listAquaFish : null;
	}

	public void ShowMaxFishBtn(bool bShow)
	{
		if (m_btnMaxFish != null)
			m_btnMaxFish.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// The top bar's back button (and the device's) leaves the aquarium.
	/// </summary>
	public void OnTopbarBack()
	{
		iQuariumSceneManager.Instance.OnQuit();
	}

	private FishingAquarium GetMyAquarium()
	{
		foreach (FishingAquarium aqua in UserInfo.Data.m_listAquarium)
		{
			if (aqua.m_strAquariumID == m_strCurrAquaId)
				return aqua;
		}
		return null;
	}
}
