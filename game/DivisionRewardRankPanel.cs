/*
 * Fills a scroll list with one PopupDivisionRewardRankItem per key of the division rank reward
 * table, and sets the description text. Start builds it once and updates the list camera every
 * time it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class DivisionRewardRankPanel : MonoBehaviour
{
	// Inspector..
	public UIScrollText m_scrollText;
	public UIScrollList m_scrollList;
	
	// Local..
	bool m_bInit;

	void Init()
	{
		// Each dictionary key becomes one row, holding the key and its item list; rows follow the
		// dictionary's enumeration order.
		Dictionary<string, List<FishingItem>> dic = UserInfo.Division.GetRankRewardListAll();

		GameObject obj = Resources.Load("UI/PopupPanel/PopupDivisionRewardRankItem") as GameObject;
		foreach (KeyValuePair<string, List<FishingItem>> pair in dic)
		{
			IUIListObject item = m_scrollList.CreateItem(obj);
			PopupDivisionRewardRankItem itemInfo = item.gameObject.GetComponent<PopupDivisionRewardRankItem>();
			itemInfo.Init(pair.Key, pair.Value);
		}

		m_scrollText.Init();
		m_scrollText.SetText("#DivisionReward_Rank_Desc");

		m_bInit = true;
	}

	/// <summary>
	/// The guard stops the rows from being created twice if Start runs again.
	/// </summary>
	void Start()
	{
		if (!m_bInit)
			Init();

		m_scrollList.UpdateCamera();
	}

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string strDesc = Localization.Get("#DivisionReward_Rank_Tooltip");
		GParticleCamera.ShowToolTip(strDesc, transform, TextAnchor.MiddleRight);
	}
}
