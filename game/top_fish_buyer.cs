/*
 * A request for top catch records of one fish id, and the response with world-best and own-best
 * lengths; both dates start at UnityUtil.DefaultDate until set.
 */
using UnityEngine;
using System;

public class SReqTopFishRecord
{
	public string	m_strFishID = string.Empty;

	public delegate void ResFunc(bool success, SResTopFishRecord res);
	
	public SResTopFishRecord NewRes
	{
		get
		{
			return new SResTopFishRecord();
		}
	}
}

public class SResTopFishRecord : SResBase
{
	public long		m_nWorldBestHubUID;
	public float	m_fWorldBestFishLength;
	public DateTime m_dateWorldBest = UnityUtil.DefaultDate;
	public float	m_fMyBestFishLength;
	public DateTime m_dateMyBest = UnityUtil.DefaultDate;

	public SResTopFishRecord()
	{
	}
}
