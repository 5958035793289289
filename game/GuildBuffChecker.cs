using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 길드 버프가 갱신되었는지(오래된) 검사.
/// </summary>
public class GuildBuffChecker
{
	public GuildBuffChecker() {}

	/// <summary>
	/// Last acknowledged state per buff id; CheckNewBuff compares the current buff list against it.
	/// </summary>
	private static Dictionary<int, FishingGuildBuff> dicLastBuffData = new Dictionary<int, FishingGuildBuff>();

	/// <summary>
	/// 길드 버프 체크 초기화.
	/// </summary>
	public static void Init()
	{
		dicLastBuffData.Clear();
	}

	/// <summary>
	/// 새로운 버프가 갱신되었는지 확인. 버프의 시작 종료 시간만 확인.
	/// </summary>
	public static bool CheckNewBuff()
	{
		if (GuildInfo.Data == null)
			return false;

		bool bCheck = false;
		DateTime now = DateTime.Now;
		
		foreach (var buff in GuildInfo.Data.m_listBuff)
		{
			if (dicLastBuffData.ContainsKey(buff.m_iBuffID) == true)
			{
				FishingGuildBuff oldData = dicLastBuffData[buff.m_iBuffID];
				DateTime oldDate = UnityUtil.SafeDateParse(oldData.m_strEndDate);
				DateTime newDate = UnityUtil.SafeDateParse(buff.m_strEndDate);
				if (newDate > now)
				{
					if (newDate > oldDate)
					{
						bCheck = true;
					}
				}
				else
				{
					oldData.Set(buff);
				}
			}
			else
			{
				// A first-seen buff is recorded at once, so a later call without SetOldBuff sees
				// it as already known.
				FishingGuildBuff newData = new FishingGuildBuff();
				newData.Set(buff);
				dicLastBuffData.Add(buff.m_iBuffID, newData);
				DateTime newDate = UnityUtil.SafeDateParse(buff.m_strEndDate);
				if (newDate > now)
				{
					bCheck = true;
				}
			}
		}
		
		return bCheck;
	}

	/// <summary>
	/// 현재 버프 리스트 모두 버프 확인을 한 것으로 설정.
	/// </summary>
	public static void SetOldBuffAll()
	{
		if (GuildInfo.Data == null)
			return;

		foreach (var buff in GuildInfo.Data.m_listBuff) {
			SetOldBuff(buff);
		}

		GuildInfo.RemoveGuildNewEvent(GuildInfo.eGUILD_NEW_TYPE.GUILD_BUFF);
	}

	/// <summary>
	/// 버프가 바뀌었었다는 것을 확인. (하나)
	/// </summary>
	/// <param name="buff">Buff.</param>
	public static void SetOldBuff(FishingGuildBuff buff)
	{
		if (buff == null)
			return;

		if (dicLastBuffData.ContainsKey(buff.m_iBuffID) == true)
		{
			FishingGuildBuff oldData = dicLastBuffData[buff.m_iBuffID];
			oldData.Set(buff);
		}
		else
		{
			FishingGuildBuff newData = new FishingGuildBuff();
			newData.Set(buff);
			dicLastBuffData.Add(buff.m_iBuffID, newData);
		}
	}

	/// <summary>
	/// 버프가 바뀌었었다는 것을 확인. (모두)
	/// </summary>
	/// <param name="listBuff">버프 리스트.</param>
	public static void SetOldBuffList(BCryptList<FishingGuildBuff> listBuff)
	{
		if (listBuff == null)
			return;

		foreach (var buff in listBuff) {
			SetOldBuff(buff);
		}
	}
}
