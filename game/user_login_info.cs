/*
 * A request for login information about a list of hub ids, and a response mapping each hub id to a
 * FriendV4Info; LoginInfo's date defaults to UnityUtil.DefaultDate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SReqUserLoginInfo
{
	public List<long> m_listHubUID = new List<long>();
	public delegate void ResFunc(bool success, SResUserLoginInfo res);

	public SResUserLoginInfo NewRes
	{
		get
		{
			return new SResUserLoginInfo();
		}
	}
}

public class SResUserLoginInfo : SResBase
{
	public Dictionary<long, FriendV4Info> m_mapLoginInfo = new Dictionary<long, FriendV4Info>();

	public class LoginInfo
	{
		public long user_uid;
		public int level;
		public DateTime date_login = UnityUtil.DefaultDate;
	}
}
