/*
 * Request and reply classes, mostly in pairs. Each request holds the fields to send, a ResFunc
 * delegate that hands a success flag and the typed reply to the caller, and a NewRes property that
 * makes the empty reply to fill. Reply classes derive from SResBase, and several add nothing to
 * it. SResContestRanking has no request here and builds its own rows through a factory method.
 * Collection and string fields start non-null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// The simple (sessionless) requests PhpManager sends with SendSimple, and their replies. Each
// request gives its reply through NewRes; PhpManager fills it from the server's answer.

public class SReqFirstData
{
	/// <summary>
	/// The callback's second parameter is the same reply type that NewRes returns, so one request
	/// class fixes both the callback's shape and the object that gets filled.
	/// </summary>
	public delegate void ResFunc(bool success, SResFirstData res);

	/// <summary>
	/// Each read builds a new, empty reply, so two reads never return the same object.
	/// </summary>
	public SResFirstData NewRes { get { return new SResFirstData(); } }
}

public class SResFirstData : SResBase
{
	/// <summary>
	/// The three leading flags and the maintenance begin and end times arrive in one reply; the
	/// string fields default to empty so one the answer leaves unset reads as empty, not null.
	/// </summary>
	public bool		m_bNotSupportVersion;
	public bool		m_bNotSupportDevice;
	public bool		m_bMaintenance;
	public DateTime	m_dateMaintenanceBegin;
	public DateTime	m_dateMaintenanceEnd;
	public bool		m_bTestMercury;
	public bool		m_bNeedAppUpdate;
	public string	m_strStoreURL = string.Empty;
	public string	m_strPatchVersion = string.Empty;
	public string	m_strPatchURL = string.Empty;
	public string	m_strNuURL = string.Empty;
	public string	m_strNuFontVersion = string.Empty;
	public string	m_strNuDataVersion = string.Empty;
	public string	m_strBinPath_Nu = string.Empty;
	public string	m_strBinPath_Font = string.Empty;
	public string	m_strAquaDecoURL = string.Empty;
	public string	m_strDynamicFontName = string.Empty;
	public float	m_fDynamicFontOffsetY;
	public float	m_fDynamicFontScale;
	public string	m_strNpcMaterialName = string.Empty;
}

public class SReqDownloadLog
{
	public List<DownloadLog> log_list = new List<DownloadLog>();

	public delegate void ResFunc(bool success, SResDownloadLog res);

	public SResDownloadLog NewRes { get { return new SResDownloadLog(); } }
}

public class SResDownloadLog : SResBase
{
}

public class SReqSendLog
{
	/// <summary>
	/// Members take the values 0 to 5 in declaration order, so inserting one before the end
	/// renumbers every member after it.
	/// </summary>
	public enum CATETORY
	{
		DOWNLOAD_FAIL,
		PATCH_CANCEL,
		LOGOUT_FAIL,
		GTP_GUEST_BIND,
		FACEBOOK_SHARE_OK,
		FACEBOOK_SHARE_FAIL,
	}

	public CATETORY category;
	public string message = string.Empty;

	public delegate void ResFunc(bool success, SResSendLog res);

	public SResSendLog NewRes { get { return new SResSendLog(); } }
}

public class SResSendLog : SResBase
{
}

public class SReqCheckLive
{
	/// <summary>
	/// Where the check is made from ("gacha", ...), sent as "wh".
	/// </summary>
	public string where = string.Empty;

	public delegate void ResFunc(bool success, SResCheckLive res);

	public SResCheckLive NewRes { get { return new SResCheckLive(); } }
}

public class SResCheckLive : SResBase
{
	public bool need_check;
}

public class SResContestRanking : SResBase
{
	/// <summary>
	/// The caller's own row and the list both start as new objects, so a reply with no entries
	/// still has an empty list and a default own row.
	/// </summary>
	public bool							m_bNotYet;
	public ContestRankingData			m_dataContestRankMe = new ContestRankingData();
	public List<ContestRankingData>		m_listContestRank = new List<ContestRankingData>();

	/// <summary>
	/// Returns a new, empty row each call, one per ranking entry to fill.
	/// </summary>
	public ContestRankingData NewContestRankingData()
	{
		return new ContestRankingData();
	}

	public class ContestRankingData
	{
		public long		m_nHubUID;
		public int		m_iLevel;
		public int		m_iRank;
		public float	m_fValue;
		public string	m_strRanking = string.Empty;
		public string	m_strHubID = string.Empty;
		public string	m_strGuildName = string.Empty;
		public string	m_strCountry = string.Empty;
		public string	m_strPicture = string.Empty;
		public int		m_iTier;

		/// <summary>
		/// The hub id the server sent, else the one the hub knows, else "G" and the hub uid.
		/// </summary>
		public string display_name
		{
			get
			{
				// Length is read without a null check, so the field's empty default keeps an unset
				// hub id on the fallback path.
				if (m_strHubID.Length > 0)
				{
					return m_strHubID;
				}
				// The fallback asks Hub2Manager for a user it knows by this uid and uses that
				// user's hub_id.
				Hub2UserInfo hub2_user = Hub2Manager.Instance.GetHub2UserInfo(m_nHubUID);
				if (hub2_user == null)
				{
					// With no hub id and uid 42 unknown to the hub, the name shown is "G42".
					return "G" + m_nHubUID;
				}
				return hub2_user.hub_id;
			}
		}
	}
}

public class SReqContestRewardList
{
	public string contest_id = string.Empty;

	public delegate void ResFunc(bool success, SResContestRewardList res);

	public SResContestRewardList NewRes { get { return new SResContestRewardList(); } }
}

public class SResContestRewardList : SResBase
{
	public List<FishingContestReward> m_listContestReward = new List<FishingContestReward>();
}

public class SReqSavePearlRentOption
{
	public PearlSortOptionData pearl_sort_option = new PearlSortOptionData();

	public delegate void ResFunc(bool success, SResSavePearlRentOption res);

	public SResSavePearlRentOption NewRes { get { return new SResSavePearlRentOption(); } }
}

public class SResSavePearlRentOption : SResBase
{
}

public class SReqFindHubID
{
	public string m_strFindHubID = string.Empty;

	public delegate void ResFunc(bool success, SResFindHubID res);

	public SResFindHubID NewRes { get { return new SResFindHubID(); } }
}

public class SResFindHubID : SResBase
{
	public int			m_iCode;
	public long			m_nFoundHubUID;
	/// <summary>
	/// Starts as a new FriendV4Info, so a fresh reply never holds null here.
	/// </summary>
	public FriendV4Info	m_data = new FriendV4Info();
}

public class SReqGuildChatHistory
{
	public int	login_key;
	public long	guild_uid;

	public delegate void ResFunc(bool success, SResGuildChatHistory res);

	public SResGuildChatHistory NewRes { get { return new SResGuildChatHistory(); } }
}

public class SResGuildChatHistory : SResBase
{
	/// <summary>
	/// Starts empty, so a reply with no history gives an empty list.
	/// </summary>
	public List<string> m_listHistory = new List<string>();
}

public class SReqNamedFishRewardList
{
	public string fish_id = string.Empty;

	public delegate void ResFunc(bool success, SResNamedFishRewardList res);

	public SResNamedFishRewardList NewRes { get { return new SResNamedFishRewardList(); } }
}

public class SResNamedFishRewardList : SResBase
{
	public List<NamedRewardItem> m_listNamedReward = new List<NamedRewardItem>();
}

/// <summary>
/// Report of a fight that ended without a catch; it gets no reply.
/// </summary>
public class SReqFightingFail
{
	/// <summary>
	/// Unlike the other requests it declares no ResFunc or NewRes; it carries only these fields.
	/// </summary>
	public string	fish_id = string.Empty;
	public float	fish_len;
	public string	map_id = string.Empty;
	public string	contest_id = string.Empty;
	public float	fighting_time;
	public int		retry_count;
	public string	reason = string.Empty;
}
