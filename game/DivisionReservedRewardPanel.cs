/*
 * Lists all of the user's reserved division rewards in a scroll list, or shows a "none" label when
 * there are none. RefreshUI runs the one-time Init for the description texts, then clears the list
 * and creates one DivisionReservedRewardItem row per entry from the division data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DivisionReservedRewardPanel : MonoBehaviour
{
	// Inspector..
	public UIScrollText m_scrollTextDesc;
	public UIScrollList m_scrollList;
	public GameObject m_goScrollListParent;
	public SpriteText m_textRewardNone;

	// Local..
	bool m_bInit;

	void Init()
	{
		if (m_bInit)
			return;

		bool chk = m_scrollTextDesc.Init();
		if (chk)
			m_scrollTextDesc.SetText("#Division_ReservedReward_Desc");

		m_textRewardNone.LocalizedText = "#Division_ReservedReward_None";

		m_bInit = true;
	}

	/// <summary>
	/// Init runs only on the first call; the list is rebuilt on every call.
	/// </summary>
	public void RefreshUI()
	{
		Init();

		List<DivisionReservedRewardItemData> list = UserInfo.Division.GetReservedRewardList();
		// An empty list hides the scroll list parent and returns before ClearList, so the old rows
		// are not cleared.
		if (list.Count == 0)
		{
			m_goScrollListParent.SetActive(false);
			m_textRewardNone.gameObject.SetActive(true);
			return;
		}
		m_goScrollListParent.SetActive(true);
		m_textRewardNone.gameObject.SetActive(false);

		// Existing rows are destroyed first, so repeated refreshes never duplicate entries.
		m_scrollList.ClearList(true);

		IUIListObject item = null;
		DivisionReservedRewardItem divItem = null;
		foreach (DivisionReservedRewardItemData data in list)
		{
			// The prefab is loaded inside the loop, once per row.
			UnityEngine.Object obj = Resources.Load("UI/PopupPanel/DivisionReservedRewardItem");
			item = m_scrollList.CreateItem(obj as GameObject);
			divItem = item.gameObject.GetComponent<DivisionReservedRewardItem>();
			divItem.Init(data);
		}

		// The camera is updated once, after all rows exist.
		m_scrollList.UpdateCamera();
	}

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string strDesc = Localization.Get("#Division_ReservedReward_Tooltip");
		GParticleCamera.ShowToolTip(strDesc, transform, TextAnchor.MiddleRight);
	}
}
