/*
 * Fills one row of the division rank reward list. It shows a medal for ranks 1 to 3 or the rank
 * text otherwise. The first reward that is not pearl flour appears through a reused item-info
 * widget, and the pearl flour reward appears as an icon with its count. Selecting the item widget
 * opens the item detail popup for that first item, and OnPearlFlour shows a tooltip over the pearl
 * flour icon.
 */
using UnityEngine;
using System.Collections.Generic;

// 디비젼 부문 순위 보상 아이템
public class PopupDivisionRewardRankItem : MonoBehaviour
{
	public GameObject m_goRankIconParent = null;
	public GameObject[] m_goRankIcon = null;
	public SpriteText m_textRank;
	public SpriteText m_textReward;

	public Transform m_tmPosIcon = null;
	public SpriteText m_textItemCount = null;
	public CommonItemInfoManager m_itemInfoMgr = null;

	ItemInfoCommonUI m_itemInfo = null;
	FishingItem m_dataFirst = null;
	FishingItem m_dataPearlFlour = null;

	void Awake()
	{
		m_textReward.LocalizedText = "#SkillPractice_Reward";
	}

	public void Init(string rank, List<FishingItem> list)
	{
		m_dataFirst = null;
		m_dataPearlFlour = null;

		// The item-info widget and its callbacks are created once and reused by later Init calls.
		if(m_itemInfo == null)	 
		{
			m_itemInfo = m_itemInfoMgr.LoadCommonItemInfo();
			m_itemInfo.m_delLoadAfter = () => {	UnityUtil.ScanChildrenOfUIListItem(this.gameObject);}; 
			m_itemInfo.m_delOnSelect2 = DelegateItemSelect; 
		}

		SetRank(rank);

		// Keeps the first non-pearl item and the latest pearl flour item seen, stopping once both
		// are set. For [P1, P2, A], P2 replaces P1, A becomes the first item, and the loop stops
		// there.
		foreach(FishingItem item in list)
		{
			if(GameData.IsPearlFlour(item.m_strItemID))
			{
				m_dataPearlFlour = item;
			}
			else if(m_dataFirst == null)
				m_dataFirst = item;

			if (m_dataFirst != null && m_dataPearlFlour != null)
				break;
		}

		m_itemInfo.CreateItemInfo(m_dataFirst, true);

		// The icon arrives asynchronously and is parented under m_tmPosIcon at half scale. The
		// count text below is set without waiting for it.
		ItemLoader.LoadIcon(this, m_dataPearlFlour.m_strItemID, (IconLoadResult result)=> 
		{
			if(result.go != null)
			{
				Transform t = result.go.transform;
				t.parent = m_tmPosIcon ;
				t.localPosition = Vector3.zero;
				t.localScale = Vector3.one * 0.5f;

				UnityUtil.ScanChildrenOfUIListItem(this.gameObject);
			}
		}, true);
		m_textItemCount.Text = m_dataPearlFlour.m_iCount.ToString();
	}

	void SetRank(string rank)
	{
		// Only "1", "2" and "3" use medals, with "2" enabling m_goRankIcon[1]; any other string is
		// shown as text.
		if (rank.Equals("1") || rank.Equals("2") || rank.Equals("3"))
		{
			m_goRankIconParent.SetActive(true);
			m_textRank.gameObject.SetActive(false);
			foreach (GameObject go in m_goRankIcon)
				go.SetActive(false);

			int iMedal = 0;
			if (int.TryParse(rank, out iMedal))
				m_goRankIcon[iMedal-1].SetActive(true);
		}
		else
		{
			m_goRankIconParent.SetActive(false);
			m_textRank.gameObject.SetActive(true);
			m_textRank.Text = rank;
		}
	}

	/// <summary>
	/// The selection arguments are ignored; the detail popup always shows m_dataFirst.
	/// </summary>
	void DelegateItemSelect(FishingItem itemInfo, int iGrade)
	{
		OnClick();
	}

	void OnClick()
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		PopupItemDetailCamera popup = PopupItemDetailCamera.Instantiate();
		popup.Show(m_dataFirst.m_strItemID, m_dataFirst.m_iCount, 0, m_dataFirst.m_iUpgrade, string.Empty, Box.Shop);
	}

	void OnPearlFlour()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		string strComment = "#DungeonPearlToolTip";
		GParticleCamera.ShowPositionToolTip(strComment , m_tmPosIcon, new Vector3(0f, 0f, -10f), TextAnchor.LowerCenter, true);
	}
}
