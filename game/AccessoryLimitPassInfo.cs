/*
 * A lazily created singleton decides whether the player's equipped accessory can be upgraded to
 * its next table entry. UpdateAccData looks up the current and next entries from
 * UserInfo.AccessoryLevel and rebuilds the material list from the next entry's four material
 * slots. UpdateEnableState then checks the player's inventory against that list and stores the
 * result in m_eEnableState, which IsEnable refreshes on every read. IsMaxLevel compares the
 * current entry's limit level with the highest in the table and records a first-enter keyword when
 * it is reached, which IsNewMaxLevel and RemoveNewMaxLevelKeyword read and clear. SendEvent posts
 * an event-reward request and records the event ID on success.
 */
using System;
using System.Collections.Generic;

public class AccessoryLimitPassInfo
{
	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run.
	/// </summary>
	private static AccessoryLimitPassInfo sInstance;
	public static AccessoryLimitPassInfo Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new AccessoryLimitPassInfo();
			}
			return sInstance;
		}
	}


	public bool IsTutorial
	{
		get
		{
			// SendEvent appends the event ID as a first-enter key on success, so a successful
			// SendEvent(Tut_First) turns this false.
			if(UserInfo.GetFirstEnter(Tut_First) == null)
			{
				return true;
			}
			return false; //튜토리얼 아닌 경우
		}
	}

	//아이템 보유량 0 경우 확인. dummy data pass
	public bool IsDummyData
	{
		get
		{
			// Reads the cached list without refreshing it, so UpdateAccData or UpdateEnableState
			// must run first. An empty list returns false; the first material whose count is 0
			// returns true.
			List<MaterialInfo> ls = GetMaterialList ();
			for(int i = 0; i < ls.Count; ++i)
			{
				if(ls[i].GetItemCount() == 0)
					return true; //더미 데이터일 때
			}
			return false; //더미 데이터 아닐 때
		}
	}

	//현재 입은 의상으로 만렙 확인.
	public bool IsMaxLevel
	{
		get
		{
			// An unknown current ID counts as not max, and the keyword below is then not recorded.
			if(GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID) == null)
			{
				return false;
			}
			int lv = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID).m_iLimitLevel;
			// GetMaxLevelInData scans the whole accessory table on every read.
			int maxLv = GetMaxLevelInData();
			
			if( lv >= maxLv )
			{	//최대 레벨에 도달한 상태
				// This getter has a side effect: each read at max level appends the keyword again.
				UserInfo.Instance.AppendFirstEnter(Keyword_UpgradeMax);
				return true;
			}
			else
				return false;
		}
	}

	public bool IsNewMaxLevel
	{
		get
		{
			// True only when the keyword was recorded earlier but the current level is now below
			// the table maximum. Evaluating IsMaxLevel here can itself append the keyword first.
			if (!IsMaxLevel && UserInfo.GetFirstEnter(Keyword_UpgradeMax) != null)
				return true;
			else
				return false;
		}
	}

	public void RemoveNewMaxLevelKeyword()
	{
		UserInfo.Instance.RemoveFirstEnter(Keyword_UpgradeMax);
	}

	string Keyword_UpgradeMax = "AccUpgradeMax";

	private int GetMaxLevelInData()
	{
		// Starting at 0 makes an empty table return 0. Example: limit levels 3, 7, 5 give 7.
		int maxLv = 0;
		for(int i = 0; i < GameData.ListItemAcc.Count; ++i)
		{
			int tempLv = GameData.ListItemAcc[i].m_iLimitLevel;
			if(tempLv > maxLv)
				maxLv = tempLv;
		}
		return maxLv;
	}

	public bool IsEnable
	{
		get
		{
			// This early return skips the refresh, so m_eEnableState and the cached data keep
			// their values from the last update.
			if(StatusInfo.IsLimitLevel() == true)
				return false;

			UpdateEnableState();

			if(m_eEnableState == EnableState.Enable)
				return true;

			return false;
		}
	}


	public const string Tut_First = "EV_TUT_ACC_1";

	/// <summary>
	/// Public, and holds the result of the most recent UpdateEnableState call.
	/// </summary>
	public EnableState m_eEnableState = EnableState.Disable;
	private ItemAccData m_currAccData;
	private ItemAccData m_nextAccData = null;
	private List<MaterialInfo> m_listMaterial = new List<MaterialInfo>();

	public enum EnableState
	{
		Enable = 0,
		Disable = 1,
	}

	public ItemAccData GetCurrentAccData()
	{
		return m_currAccData;
	}

	public ItemAccData GetNextAccData()
	{
		return m_nextAccData;
	}

	public List<MaterialInfo> GetMaterialList()
	{
		return m_listMaterial;
	}

	public void UpdateEnableState()
	{
		// Runs first so that the material list and both entries match the accessory currently
		// equipped.
		UpdateAccData();

		m_eEnableState = EnableState.Disable;

		// At max level the state stays Disable and the materials are not checked.
		if(IsMaxLevel)
			return;

		int iSatisfyRequire = 0;
		for (int i = 0; i < m_listMaterial.Count; ++i) 
		{
			FishingItem item = UserInfo.Instance.FindItem(m_listMaterial[i].GetItemId());
			// An item the player does not own counts as an unmet requirement.
			if (item == null)
				continue;
			
			if (item.m_iCount >= m_listMaterial[i].GetItemCount())
			{
				iSatisfyRequire++;
			}
		}
		// Every material must be met. Example: three materials with enough of only two gives 2 <
		// 3, so Disable. An empty list gives 0 >= 0, so Enable.
		if (iSatisfyRequire >= m_listMaterial.Count)
		{
			m_eEnableState = EnableState.Enable;
		}
		else
		{
			m_eEnableState = EnableState.Disable;
		}
	}

	public void UpdateAccData()
	{
		// Cleared first so that no stale requirements remain. When the next entry is missing, the
		// list stays empty.
		m_listMaterial.Clear();

		m_currAccData = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strID);
		m_nextAccData = GameData.GetItemAcc(UserInfo.AccessoryLevel.m_strNextID);

		if (m_nextAccData != null)
		{				
			AddMaterialInfo(m_nextAccData.m_strMaterialItemID1, m_nextAccData.m_iMaterialItemCount1);
			AddMaterialInfo(m_nextAccData.m_strMaterialItemID2, m_nextAccData.m_iMaterialItemCount2);
			AddMaterialInfo(m_nextAccData.m_strMaterialItemID3, m_nextAccData.m_iMaterialItemCount3);
			AddMaterialInfo(m_nextAccData.m_strMaterialItemID4, m_nextAccData.m_iMaterialItemCount4);
		}
	}

	private void AddMaterialInfo(string strId, int iCount)
	{
		// A null ID or "0" marks an unused slot. The count itself is not checked.
		if (strId == null || string.Compare(strId, "0") == 0)
			return;
		
		MaterialInfo info = new MaterialInfo(strId, iCount);
		m_listMaterial.Add(info);
	}


	public static void SendEvent(string strEvent)
	{
		FishingReqEventReward req = new FishingReqEventReward();

		if (D.L) UnityEngine.Debug.LogError ("strEvent : " + strEvent);


		req.m_strEventID = strEvent;
		PhpManager.Instance.SendRequest(req,
		    new FishingReqEventReward.ResFunc(delegate (FishingResEventReward res)
		    {
				// A request error and an already-existing event are only logged, and any other
				// code shows a protocol error popup. In none of these cases is the event recorded.
				if (res.IsReturnFail)
				{
					if (res.IsReturn((int) PacketReturnCode.FISH_REQUEST_ERR))
					{
						if (D.L) UnityEngine.Debug.Log("Request fail!");
					}
					else if (res.IsReturn((int) PacketReturnCode.FISH_ALREADY_EXISTS))
					{
						if (D.L) UnityEngine.Debug.Log("Request AlreadyExists!");
					}
					else
					{
						PopupCamera.ShowProtocolErrorMsg(res);
					}
					return;
				}
				
				if (D.L) UnityEngine.Debug.LogError ("AccessoryLimitPassInfo.SENDEVENT : " + req.m_strEventID);
				
				// The event ID is recorded as a first-enter key and saved at once, so later
				// IsTutorial checks on that key see it.
				UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				
				UserInfo.SaveNow();
		    })
		);
	}
}
