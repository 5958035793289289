/*
 * Caches per-friend states (unknown, friend, block) in a static dictionary keyed by UID and stores
 * them as JSON in the current user's friends.txt. Read clears the cache and loads the file only if
 * its saved date is within UserInfo.SyncFriendInterval seconds of now. Otherwise Read returns
 * false, so the stale data is not used. Write stamps the file with the last login time and writes
 * out every cached entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FriendState
{
	public int state;
	public DateTime date = UnityUtil.DefaultDate;
}

// 친구 상태를 관리하는 DB (친구 목록과는 별도)
public class FriendStateDB
{
	public const int Unknown = 0; // 아직 모름 (새로운 사람)
	public const int Friend = 1;
	public const int Block = 2;

	public static DateTime LastDate = UnityUtil.DefaultDate;
	public static Dictionary<Int64, FriendState> Datas = new Dictionary<long, FriendState>();

	//----------------------------------------------------------------------------
	public static void Clear()
	{
		Datas.Clear();
	}

	public static bool Read()
	{
		try
		{
			// Clearing first means any false return, including one for an empty or stale file,
			// leaves the cache empty.
			Datas.Clear();

			string file = Application.persistentDataPath + "/" + UserInfo.HubUID + "/friends.txt";
			string text = File.ReadAllText(file);
			if (text.Length <= 0)
				return false;

			JSONObject obj = new JSONObject(text);
			string strDate = obj["date"].safeStr;
			LastDate = UnityUtil.SafeDateParse(strDate);

			// Example: a file saved 100 seconds ago with an interval of 60 gives deltaSec 100,
			// which is above 60, so Read returns false. LastDate has already been updated by that
			// point.
			TimeSpan delta = DateTime.Now.Subtract(LastDate);
			int deltaSec = (int)delta.TotalSeconds;
			if (deltaSec > UserInfo.SyncFriendInterval)
			{
				if (D.L) Debug.LogError("FriendStateDB.Read: old data, date=" + strDate + ", delta=" + deltaSec + ", server=" + UserInfo.SyncFriendInterval);
				return false;
			}

			JSONObject list = obj["list"];
			foreach (JSONObject node in PhpManager.safeList(list))
			{
				Int64 uid = node["uid"].safeLong;
				FriendState info = new FriendState();
				info.state = node["state"].safeInt;
				info.date = node["date"].safeDate;
				Datas[uid] = info;
			}

			if (D.L) Debug.Log("FriendStateDB.Read success, " + strDate + ", delta=" + deltaSec + " count=" + Datas.Count);
			return true;
		}
		catch (Exception e)
		{
			if (D.L) Debug.LogError("FriendStateDB.Read fail, error=" + e.Message);
			return false;
		}
	}

	public static void Write(string log)
	{
		try
		{
			// Stamping with the login time rather than DateTime.Now makes the next Read measure
			// the file's age from that login.
			LastDate = UserInfo.LastLoginDate; // 로그인 성공할 때 가져온 서버 시간
			JSONObject obj = JSONObject.obj;
			obj.SetField("date", LastDate);

			JSONObject list = JSONObject.arr;
			foreach (var kv in Datas)
			{
				Int64 uid = kv.Key;
				FriendState info = kv.Value;
				JSONObject node = JSONObject.obj;
				node.SetField("uid", uid);
				node.SetField("state", info.state);
				node.SetField("date", info.date);
				list.Add(node);
			}
			obj.SetField("list", list);

			string text = obj.ToString();
			string file = Application.persistentDataPath + "/" + UserInfo.HubUID + "/friends.txt";
			File.WriteAllText(file, text);

			if (D.L) Debug.Log("FriendStateDB.Write success: log=" + log + ", text=" + text);
		}
		catch (Exception e)
		{
			if (D.L) Debug.LogError("FriendStateDB.Write Fail: log=" + log + ", error=" + e.Message);
		}
	}
}
