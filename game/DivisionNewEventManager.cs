/*
 * Tracks which division new-markers and which animation flags are set, as a bool per enum key, and
 * tells subscribed handlers when a marker turns on or off. AddNewEvent and RemoveNewEvent update
 * the marker table, recompute the in-game flag through UpdateNewFlag, save UserInfo's new-division
 * data and raise an Add or Remove event only when the value really changed. RemoveAnimation also
 * copies three animation flags into that saved data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class DivisionNewEventManager
{
	private bool m_bExistInGameNew;

	public FishingNewDivisionData Data
	{
		get
		{
			return UserInfo.NewDivisionData;
		}
	}

	/// <summary>
	/// Answers false whenever the division cannot level, whatever UpdateNewFlag last cached.
	/// </summary>
	public bool IsExistInGameNew
	{
		get
		{
			if (UserInfo.Division.CanLevel)
			{
				return m_bExistInGameNew;
			}
			else
			{
				return false;
			}
		}
	}

	private event EventHandler<DivisionNewEventArgs> NewEventHandler;

	/// <summary>
	/// A missing key and a false value both read as false in CheckNew and CheckAni; only IsExistAni
	/// tells them apart.
	/// </summary>
	private Dictionary<DivisionNewType, bool> m_dicNewEvent = new Dictionary<DivisionNewType, bool>();
	private Dictionary<DivisionAniType, bool> m_dicAnimType = new Dictionary<DivisionAniType, bool>(); 

	/// <summary>
	/// Animation flags in m_dicAnimType survive Clear.
	/// </summary>
	public void Clear()
	{
		if (NewEventHandler != null)
		{
			NewEventHandler = null;
		}

		if (m_dicNewEvent != null)
		{
			m_dicNewEvent.Clear();
		}
	}

	public bool CheckNew(DivisionNewType eType)
	{
		bool bNewehent = false;
		if (m_dicNewEvent.ContainsKey(eType))
		{
			bNewehent = m_dicNewEvent[eType];
		}

		return bNewehent;
	}

	/// <summary>
	/// Reuses or adds a DivisionHandlerRemover on obj and hands it one delegate that subscribes
	/// handler and one that unsubscribes, so when each runs is up to that component.
	/// </summary>
	public void AddNewEventHandler(GameObject obj, EventHandler<DivisionNewEventArgs> handler)
	{
		DivisionHandlerRemover remover = obj.GetComponent<DivisionHandlerRemover>();
		if (remover == null)
		{
			remover = obj.AddComponent<DivisionHandlerRemover>();
		}

		remover.Init(handler, delegate()
		             {
			NewEventHandler += handler;
		});

		remover.m_delRemoveEvent = delegate (EventHandler<DivisionNewEventArgs> EventHandler)
		{
			NewEventHandler -= EventHandler;
		};
	}

	private void RemoveNewEventHandler(EventHandler<DivisionNewEventArgs> handler)
	{
		if (NewEventHandler != null)
		{
			NewEventHandler -= handler;
		}
	}

	/// <summary>
	/// The flag ends true only when one of the five listed markers is set and the FirstFishList
	/// animation flag is true; NewRank set with FirstFishList absent gives false.
	/// </summary>
	void UpdateNewFlag()
	{
		if (m_dicNewEvent == null)
		{
			return;
		}

		m_bExistInGameNew = false;
		foreach (KeyValuePair<DivisionNewType, bool> data in m_dicNewEvent)
		{
			if (data.Value == true)
			{
				switch (data.Key)
				{
				case DivisionNewType.First:
				case DivisionNewType.NewOpen:
				case DivisionNewType.Start:
				case DivisionNewType.NewRank:
				case DivisionNewType.NewRecord:
					{
						m_bExistInGameNew = true;
						break;
					}
				}
			}
		}

		if (m_bExistInGameNew)
		{
			m_bExistInGameNew = CheckAni(DivisionAniType.FirstFishList);
		}
	}

	public void CheckAndRemoveInvalidEvent()
	{
		// Outside UI state 2 this clears NewRank and every marker whose numeric value lies from
		// DailyRank_Gold to DailyRank_Battle, so it relies on the enum order.
		if (UserInfo.Division.m_iStateForUI != 2)
		{
			RemoveNewEvent(DivisionNewType.NewRank);
			for (int i = (int)DivisionNewType.DailyRank_Gold; i <= (int) DivisionNewType.DailyRank_Battle; i++)
			{
				if (D.L)
				{
					Debug.Log("CheckAndRemoveInvalidEvent - Remove event = " + (DivisionNewType)i);
				}

				RemoveNewEvent((DivisionNewType)i);
			}

			if (D.L)
			{
				Debug.Log("CheckAndRemoveInvalidEvent - Remove animation = DivisionAniType.NewRankByFishList");
			}

			RemoveAnimation(DivisionAniType.NewRankByFishList);
		}
	}

	public void AddAnimation(DivisionAniType eType)
	{
		if (m_dicAnimType.ContainsKey(eType))
		{
			m_dicAnimType[eType] = true;
		}
		else
		{
			m_dicAnimType.Add(eType, true);
		}
	}

	public void RemoveAnimation(DivisionAniType eType)
	{
		if (m_dicAnimType.ContainsKey(eType))
		{
			m_dicAnimType[eType] = false;
		}
		else
		{
			m_dicAnimType.Add(eType, false);
		}

		// Writes the three animation flags into the saved division data before saving it.
		FishingNewDivisionData Data = UserInfo.Division.NewEventManager.Data;
		Data.m_bStartAni = CheckAni(DivisionAniType.Start);
		Data.m_bRankingAni = CheckAni(DivisionAniType.FirstRanking);
		Data.m_bFishListAni = CheckAni(DivisionAniType.FirstFishList);

		UserInfo.Instance.Save_NewDivisionData();
	}

	public bool IsExistAni(DivisionAniType eType)
	{
		if (m_dicAnimType.ContainsKey(eType))
		{
			return true;
		}

		return false;
	}

	public bool CheckAni(DivisionAniType eType)
	{
		if (IsExistAni(eType))
		{
			return m_dicAnimType[eType];
		}

		return false;
	}

	public void AddNewEvent(DivisionNewType key)
	{
		if (UserInfo.Division.CanLevel == false)
		{
			return;
		}

		// A save and event follow only when the key is new or goes from false to true; repeating
		// an add sends nothing.
		bool bNew_Event = false;
		if (m_dicNewEvent.ContainsKey(key))
		{
			if (!m_dicNewEvent[key])
			{
				bNew_Event = true;
			}
			m_dicNewEvent[key] = true;
		}
		else
		{
			m_dicNewEvent.Add(key, true);
			bNew_Event = true;
		}

		UpdateNewFlag();
		// This may at once clear a marker just added, such as NewRank outside state 2, and that
		// Remove event is sent before the Add.
		CheckAndRemoveInvalidEvent();

		if (bNew_Event)
		{
			UserInfo.Instance.Save_NewDivisionData();

			if (D.L)
			{
				Debug.Log("Send AddEvent");
			}
			SendNewEvent(DivisionNewEventArgs.CMD.Add);
		}
	}

	public void RemoveNewEvent(DivisionNewType key)
	{
		bool bNew_Event = false;
		if (m_dicNewEvent.ContainsKey(key))
		{
			if (m_dicNewEvent[key])
			{
				bNew_Event = true;
			}
			m_dicNewEvent[key] = false;
		}
		else
		{
			// A key never seen before counts as a change, so its first removal still saves and
			// sends Remove.
			m_dicNewEvent.Add(key, false);
			bNew_Event = true;
		}

		UpdateNewFlag();
		if (bNew_Event)
		{
			UserInfo.Instance.Save_NewDivisionData();

			if (D.L)
			{
				Debug.Log("Send RemoveEvent");
			}
			SendNewEvent(DivisionNewEventArgs.CMD.Remove);
		}
	}

	void SendNewEvent(DivisionNewEventArgs.CMD eCmd)
	{
		if (NewEventHandler != null) {
			NewEventHandler (this, new DivisionNewEventArgs(eCmd));
		}
	}

	/// <summary>
	/// Calls to Print are compiled only in editor builds.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void Print()
	{
		foreach (KeyValuePair<DivisionNewType, bool> data in m_dicNewEvent)
		{
			if (D.L)
			{
				Debug.LogError("key = " + data.Key + ", value = " + data.Value);
			}
		}

		foreach (KeyValuePair<DivisionAniType, bool> data in m_dicAnimType)
		{
			if (D.L)
			{
				Debug.LogError("key = " + data.Key + ", value = " + data.Value);
			}
		}

		if (D.L)
		{
			Debug.LogError("IsExistInGameNew = " + UserInfo.Division.NewEventManager.IsExistInGameNew);
		}
	}
}

public class DivisionNewEventArgs : EventArgs
{
	public enum CMD
	{
		None = 0,
		Add,
		Remove,
	}

	public CMD m_eCmd;

	public DivisionNewEventArgs(CMD eCmd) 
	{
		m_eCmd = eCmd;
	}
}
