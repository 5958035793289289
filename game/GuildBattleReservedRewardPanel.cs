/*
 * Lists every reserved guild battle reward as a row in a scroll list, or shows a "none" message
 * when there are none. The description text and the empty label are set once. Rows are created
 * from a prefab and each row draws itself from its own data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleReservedRewardPanel : MonoBehaviour
{
	private void Init()
	{
		if (this.m_bInit)
		{
			return;
		}
		if (this.m_scrollTextDesc.Init())
		{
			this.m_scrollTextDesc.SetText("#GuildBattle_ReservedReward_Desc");
		}
		this.m_textRewardNone.LocalizedText = "#GuildBattle_ReservedReward_None";
		this.m_bInit = true;
	}

	/// <summary>
	/// Once m_bInit is set, later calls return at once, so the list is built only on the first
	/// call.
	/// </summary>
	public void RefreshUI()
	{
		if (this.m_bInit)
		{
			return;
		}
		this.Init();
		List<GuildBattleReservedRewardItemData> reservedReward = GuildInfo.Battle.GetReservedReward();
		if (reservedReward.Count == 0)
		{
			this.m_goScrollListParent.SetActive(false);
			this.m_textRewardNone.gameObject.SetActive(true);
			return;
		}
		this.m_goScrollListParent.SetActive(true);
		this.m_textRewardNone.gameObject.SetActive(false);
		foreach (GuildBattleReservedRewardItemData data in reservedReward)
		{
			IUIListObject iuilistObject = null;
			GuildBattleReservedReward guildBattleReservedReward = null;
			UnityEngine.Object original = Resources.Load("UI/PopupPanel/GuildBattleReservedReward");
			iuilistObject = this.m_scrollList.CreateItem(original as GameObject);
			guildBattleReservedReward = iuilistObject.gameObject.GetComponent<GuildBattleReservedReward>();
			guildBattleReservedReward.Init(data);
		}
		// Lets the scroll list update its camera after all rows have been added.
		this.m_scrollList.UpdateCamera();
	}

	public void OnToolTip()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		string desc = Localization.Get("#GuildBattle_ReservedReward_Tooltip", new object[0]);
		GParticleCamera.ShowToolTip(desc, base.transform, TextAnchor.MiddleRight);
	}

	public UIScrollText m_scrollTextDesc;

	public UIScrollList m_scrollList;

	public GameObject m_goScrollListParent;

	public SpriteText m_textRewardNone;

	public Transform m_tmPool;

	private bool m_bInit;

	private List<IUIListObject> m_listPool = new List<IUIListObject>();
}
