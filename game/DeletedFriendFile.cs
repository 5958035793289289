/*
 * Stores removed friend IDs in a save-directory text file, one decimal ID per line. GetList parses
 * the file into a set-like dictionary and skips lines that are non-numeric or zero. Add reloads
 * the set, returns early if the ID is already there, and otherwise rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DeletedFriendFile
{
	//-----------------------------------------------------------------------------
	// 삭제한 친구 파일 관련
	public static Dictionary<Int64, Int64> GetList()
	{
		// Stays empty when the file is missing or unreadable, because the catch below swallows the
		// error.
		Dictionary<Int64, Int64> dic = new Dictionary<Int64, Int64>();
		try
		{
			string path = UserInfo.MakeSaveDir() + "/friend_del.txt";
			string[] lines = File.ReadAllLines(path);
			foreach (string line in lines)
			{
				Int64 uid = 0;
				if (Int64.TryParse(line, out uid) == false)
					continue;
				if (uid == 0) continue;
				dic[uid] = uid;
			}
		}
		catch (Exception) { }
		return dic;
	}

	public static void Add(Int64 hub_uid)
	{
		Dictionary<Int64, Int64> dic = GetList();
		if (dic.ContainsKey(hub_uid))
		{
			if (D.L) Debug.LogError("del_friend_list already exists, count=" + dic.Count + ", uid=" + hub_uid);
			return;
		}
		else
		{
			dic[hub_uid] = hub_uid;

			string content = string.Empty;
			foreach (var kv in dic)
			{
				content += kv.Key + "\n";
			}
			try
			{
				string path = UserInfo.MakeSaveDir() + "/friend_del.txt";
				File.WriteAllText(path, content);
			}
			catch (Exception) { }
		}
	}
}
