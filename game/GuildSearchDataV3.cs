using UnityEngine;

/// <summary>
/// c	= 리그
/// e	= 승률
/// r	= 최소 인원
/// p	= 최대 인원
/// lv	= 레벨
/// s	= 레벨 Zero Offset
/// sn	= 길드명(인코딩필요)
/// co	= 언어코드(기존과동일)
/// j	= 가입조건 (0: 가능, 1: 불가)
/// </summary>
public class GuildSearchDataV3
{
    /// <summary>
    /// -1 means all languages; every other field uses 0 as its default.
    /// </summary>
    public int iLanguageCode = -1;
    public int iJoinFree;
    public int iLeague;
    public int iMemberCount;
    public int iWinRate;
    public int iLevel;

	public GuildSearchDataV3()
	{
	}

	/// <summary>
	/// 1 = bronze1, 2 = bronze2, 3 = bronze3, 4 = silver1, 5 = silver2, 6 = silver3, 7 = gold1, 8 = gold2, 9 = gold3, 10 = platinum
	/// </summary>
	public int GetLeague()
	{
		if ( iLeague > 0 && iLeague <= 10 )
		{
			return iLeague * 100;
		}

		return 0;
	}

	public string GetMemberCount()
	{
		switch ( iMemberCount )
		{
			case 1: return "5-10";
			case 2: return "10-20";
			case 3: return "20-30";
			case 4: return "30-40";
			case 5: return "40-50";
		}

		return "0";
	}

	public int GetWinRate()
	{
		switch ( iWinRate )
		{
			case 1: return 25;
			case 2: return 50;
			case 3: return 75;
		}

		return 0;
	}

	public string GetLevel()
	{
		switch ( iLevel )
		{
			case 1: return "1-4";
			case 2: return "5-7";
			case 3: return "8-9";
			// As in V2, the top level is sent as "10-10".
			case 4: return "10-10";
		}

		return "1-10";
	}

	/// <summary>
	/// Also counts a nonzero join rule as a change.
	/// </summary>
	public bool IsModified()
	{
		if ( iLanguageCode != -1 )
			return true;
		
        if (iJoinFree != 0)
            return true;

        if (iLeague != 0)
            return true;
        
		if ( iMemberCount != 0 )
			return true;
		
        if (iWinRate != 0)
            return true;
        
        if (iLevel != 0)
            return true;
        
		return false;
	}
}
