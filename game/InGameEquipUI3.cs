using UnityEngine;

/// <summary>
/// Equipment panel of the fishing scene. It holds the mode's info panel on the right (default,
/// contest, dungeon or teamwork), the equipment buttons, the shop button and the rental pearl
/// quick slot. Taps on the buttons go to the delegate set with SetDelegateEvent.
/// </summary>
public class InGameEquipUI3 : MonoBehaviour
{
	public delegate void DelegateEquipEvent(EQUIP_UI_EVENT evt);

	public static InGameEquipUI3 Instance;

	private static DelegateEquipEvent s_delEquipEvent;
	private static bool s_bShowRight = true;

	public UIPanel m_panelEquip;

	public InGameDefaultInfo m_scriptDefaultInfo;
	public InGameContestInfo m_scriptContestInfo;
	public InGameDungeonInfo m_scriptDungeonInfo;
	public InGameTeamworkUI m_scriptTeamworkUI;

	// The mode info panel on the right, folded away and back by the arrow.
	public GameObject m_objRightPanel;
	public Transform m_tmBoosterParent;

	// One button per EQUIP_UI_EVENT value (empty slots allowed).
	public UIButton[] m_arrEventButton;

	public UIButton m_btnShop;
	public GameObject m_objEventSale;

	public Transform m_tmPearlQuickSlot;
	public GameObject m_objRentalPearl;
	public GameObject m_objRentalTutMark;
	public SpriteText m_textSocketCount;

	private Vector3 m_vShopBtnPos;

	public static bool IsShowRight
	{
		get { return s_bShowRight; }
	}

	public Transform TmPearlQuickSlot
	{
		get { return m_tmPearlQuickSlot; }
	}

	public InGameTeamworkUI TeamworkUI
	{
		get { return InGameInfo.IsTeamworkMode ? m_scriptTeamworkUI : null; }
	}

	public static void SetDelegateEvent(DelegateEquipEvent delEvent)
	{
		s_delEquipEvent = delEvent;
	}

	public static void Refresh()
	{
		if (Instance == null)
			return;

		Instance.UpdateSocketUI();
		Instance.UpdateRentalPearl();
		if (Instance.IsDefaultInfo())
			Instance.m_scriptDefaultInfo.Refresh();
		if (Instance.TeamworkUI != null)
			Instance.TeamworkUI.UpdateUI();
	}

	public static void ShowEventSale()
	{
		if (Instance != null)
			Instance.UpdateEventSale();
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
	/// Shows the info panel of the current mode and hooks the buttons up.
	/// </summary>
	public void Init()
	{
		SetActive(m_scriptContestInfo, InGameInfo.IsContestMode);
		SetActive(m_scriptDungeonInfo, InGameInfo.IsDungeonMode);
		SetActive(m_scriptTeamworkUI, InGameInfo.IsTeamworkMode);
		SetActive(m_scriptDefaultInfo, IsDefaultInfo());

		if (IsDefaultInfo())
			m_scriptDefaultInfo.Init();
		if (InGameInfo.IsTeamworkMode)
			m_scriptTeamworkUI.Init();

		if (m_arrEventButton != null)
		{
			for (int i = 0; i < m_arrEventButton.Length; ++i)
			{
				if (m_arrEventButton[i] == null)
					continue;
				EQUIP_UI_EVENT evt = (EQUIP_UI_EVENT)i;
				m_arrEventButton[i].AddInputDelegate(delegate (ref POINTER_INFO ptr)
				{
					if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && s_delEquipEvent != null)
						s_delEquipEvent(evt);
				});
			}
		}

		if (m_btnShop != null)
			m_vShopBtnPos = m_btnShop.transform.localPosition;
		if (m_objRightPanel != null)
			m_objRightPanel.SetActive(s_bShowRight);

		UpdateSocketUI();
		UpdateEventSale();
		UpdateRentalTutorial();
	}

	public void InitDungeonInfo()
	{
		m_scriptDungeonInfo.Init(m_tmBoosterParent);
	}

	public void Show(bool bShow)
	{
		if (m_panelEquip == null)
			return;
		if (bShow)
			m_panelEquip.BringIn();
		else
			m_panelEquip.Dismiss();
	}

	public void OnTapRightArrow()
	{
		s_bShowRight = !s_bShowRight;
		if (m_objRightPanel != null)
			m_objRightPanel.SetActive(s_bShowRight);
	}

	public void SetMission()
	{
		if (IsDefaultInfo())
			m_scriptDefaultInfo.SetMission();
	}

	public void SetMissionShader()
	{
		if (IsDefaultInfo())
			m_scriptDefaultInfo.SetMissionShader();
	}

	public void ShowMissionPopup()
	{
		if (IsDefaultInfo())
			m_scriptDefaultInfo.ShowMissionPopup();
	}

	public void RefreshQuest()
	{
		if (IsDefaultInfo())
			m_scriptDefaultInfo.RefreshQuest();
	}

	public void UpdateDivision()
	{
		if (InGameInfo.IsContestMode)
			m_scriptContestInfo.UpdateDivisionUI();
		else if (InGameInfo.IsDungeonMode)
			m_scriptDungeonInfo.UpdateDivisionUI();
		else if (IsDefaultInfo())
			m_scriptDefaultInfo.UpdateDivisionUI();
	}

	/// <summary>
	/// The sale mark on the shop button shows while a discount event runs.
	/// </summary>
	public void UpdateEventSale()
	{
		if (m_objEventSale != null)
			m_objEventSale.SetActive(EventInfo.IsExistEvent("EV_DC1") || EventInfo.IsExistEvent("EV_DC2"));
	}

	/// <summary>
	/// Number of pearls set in the equipped rod and reel.
	/// </summary>
	public void UpdateSocketUI()
	{
		if (m_textSocketCount == null)
			return;
		int iCount = 0;
		if (EquipInfo.currRodSocketInfo != null)
			iCount += EquipInfo.currRodSocketInfo.Count;
		if (EquipInfo.currReelSocketInfo != null)
			iCount += EquipInfo.currReelSocketInfo.Count;
		m_textSocketCount.Text = iCount.ToString();
	}

	/// <summary>
	/// After the friends' main pearls are known: shows the quick slot and the rental tutorial mark.
	/// </summary>
	public void FirstLoadRentalPearl()
	{
		UpdateRentalPearl();
		UpdateRentalTutorial();
	}

	/// <summary>
	/// The quick slot shows a pearl while a friend's pearl is rented; the abilities are
	/// recomputed with it.
	/// </summary>
	public void UpdateRentalPearl()
	{
		EquipUtil.SetEquipInfo();
		if (m_objRentalPearl != null)
			m_objRentalPearl.SetActive(UserInfo.SelectedFriendMainPearl != null);
	}

	public void UpdateRentalTutorial()
	{
		if (m_objRentalTutMark != null)
			m_objRentalTutMark.SetActive(PearlTutInfo.Instance.IsReachLevelTut() || PearlTutInfo.Instance.IsMainPearlTut());
	}

	/// <summary>
	/// The tutorial brings the shop button in front of its dark cover.
	/// </summary>
	public void ActiveShopButtonInTutorial()
	{
		if (m_btnShop == null)
			return;
		Vector3 vPos = m_vShopBtnPos;
		vPos.z = -7f;
		m_btnShop.transform.localPosition = vPos;
	}

	public void ResetShopButtonInTutorial()
	{
		if (m_btnShop != null)
			m_btnShop.transform.localPosition = m_vShopBtnPos;
	}

	private bool IsDefaultInfo()
	{
		return !InGameInfo.IsContestMode && !InGameInfo.IsDungeonMode && !InGameInfo.IsTeamworkMode && m_scriptDefaultInfo != null;
	}

	private static void SetActive(MonoBehaviour script, bool bActive)
	{
		if (script != null)
			script.gameObject.SetActive(bActive);
	}
}
