/*
 * A request holding a list of game-friend hub ids, and the matching response that carries a list
 * of FriendV4Info entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class SReqRandomUser
{
	public List<long> game_friend_hub_list = new List<long>();
	public delegate void ResFunc(bool success, SResRandomUser res);

	public SResRandomUser NewRes
	{
		get
		{
			return new SResRandomUser();
		}
	}
}

public class SResRandomUser : SResBase
{
	public List<FriendV4Info> m_listRandomUserInfo = new List<FriendV4Info>();

	public SResRandomUser() 
	{
	}
}
