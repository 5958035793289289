using UnityEngine;

/// <summary>
/// UI camera of the aquarium scene: the shown aquarium's name and fish count, its fish slots, and the
/// button that appears when a fish has grown to its maximum. Visiting a friend shows the friend's
/// aquarium. A tapped fish is shown close up (iQuariumFishInfoCamera) with its info panel, from which
/// it is sold or moved to another of the player's aquariums.
/// </summary>
public class iQuariumV2UICamera : MonoBehaviour
{
	public static iQuariumV2UICamera Instance;

	public SpriteText m_textAquaName;
	public SpriteText m_textFishCount;
	public UIButton m_btnMaxFish;

	// the fish slots of the aquarium on show, and the tapped fish's info panel
	public AquaFishInfo[] m_arrFishInfo;
	public UIPanel m_fishInfoPanel;
	public UIButton m_btnSellFish;
	public UIButton m_btnMoveFish;

	private string m_strCurrAquaId;
	private FishingAquaFish m_selectFish;
	private TopbarCommonUI m_commonTopbar;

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

	// The aquarium's own top bar, whose back button leaves it.
	private void Start()
	{
		m_commonTopbar = TopbarCommonUI.Instantiate();
		m_commonTopbar.Init();
		m_commonTopbar.Show(TopbarUIType.Aqua, OnTopbarBack);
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
		UpdateFishSlots();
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

	// One slot for each fish of the aquarium on show; the rest are empty.
	private void UpdateFishSlots()
	{
		BCryptList<FishingAquaFish> listFish = GetCurrentAquaFishList();
		for (int i = 0; i < m_arrFishInfo.Length; i++)
		{
			FishingAquaFish fish = listFish != null && i < listFish.Count ? listFish[i] : null;
			m_arrFishInfo[i].Init(i, fish);
			m_arrFishInfo[i].SetUISate(fish != null ? AquaFishInfo.FishInfoUIType.FishInfo : AquaFishInfo.FishInfoUIType.EmptySlot);
			m_arrFishInfo[i].m_delSelectFish = OnSelectFish;
		}
	}

	// A tapped fish is brought close up, with its info panel.
	private void OnSelectFish(AquaFishInfo info)
	{
		if (info.m_data == null)
			return;
		m_selectFish = info.m_data;
		iQuariumFishInfoCamera.Instance.SetFishInfoPanel(m_fishInfoPanel);
		iQuariumFishInfoCamera.Instance.ShowFishInfo(m_selectFish.m_nAquaFishUID, m_selectFish.m_strFishID, info.m_iIndex);
	}

	// The shown fish is sold, once the confirm popup is answered yes.
	private void OnSellFish()
	{
		if (m_selectFish == null || AquaInfo.m_bSocialMode)
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingAquaFish fish = m_selectFish;
		PopupAquaCamera popup = PopupAquaCamera.Instantiate();
		popup.Init(CurrAquaData);
		Localization.SetSpriteText(popup.m_textFishTitle, fish.m_strFishID);
		popup.m_textFishGold.Text = string.Format("{0:n0}", fish.m_iFishGold);
		popup.m_delegateHide = delegate (PopupAquaCamera p) { };
		popup.m_delegateCommand = delegate (PopupAquaCamera p, bool yes)
		{
			p.Hide();
			if (yes)
				SellFish(fish);
		};
		popup.Show(PopupAquaUIType.SellFish);
	}

	// The shown fish goes to the aquarium chosen in the move list, and leaves this one.
	private void OnMoveFish()
	{
		if (m_selectFish == null || AquaInfo.m_bSocialMode)
			return;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingAquaFish fish = m_selectFish;
		PopupAquaMoveListCamera.Show(fish, m_strCurrAquaId, delegate ()
		{
			iQuariumFishInfoCamera.Instance.HideFishInfoForMove();
			Singleton<iQuariumProc>.Instance.UnloadFish(fish.m_nAquaFishUID);
			m_selectFish = null;
			UpdateIQuariumUICamera(m_strCurrAquaId, null);
		});
	}

	private void SellFish(FishingAquaFish fish)
	{
		FishingReqSellAquaFish2 req = new FishingReqSellAquaFish2();
		req.m_nAquaFishUID = fish.m_nAquaFishUID;
		req.m_strAquaID = m_strCurrAquaId;
		PhpManager.Instance.SendRequest(req, delegate (FishingResSellAquaFish2 res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonSell);
			iQuariumFishInfoCamera.Instance.HideFishInfo();
			Singleton<iQuariumProc>.Instance.UnloadFish(fish.m_nAquaFishUID);
			m_selectFish = null;
			UpdateIQuariumUICamera(m_strCurrAquaId, null);
		});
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
