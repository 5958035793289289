/*
 * Runs a one-off startup chain of plugin calls and offers a small immediate-mode test panel. Start
 * waits one second and then nests each request inside the previous one's callback: InitAgreement,
 * then Request_device_registered, then Request_user, then Request_Friends, so no step begins
 * before the prior callback fires. OnGUI draws three buttons that call PGSUnityPlugin directly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TestActiveUserHubFacebook : MonoBehaviour
{
	#region Start()

	public TestActiveUserHubFacebook()
	{
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);

		PluginManager.Instance.InitAgreement(delegate()
		{
			#region InitAgreement

			if (D.L)
				Debug.Log("InitAgreement");


			Hub2Manager.Instance.Request_device_registered(delegate(DeviceRegisteredReturn ret)
			{
				#region Request_Device_registered

				if (D.L)
					Debug.Log("Request_device_registered");

				Hub2Manager.Instance.Request_user(delegate(UserLoginReturn result) {
					if (D.L)
						Debug.Log("Request_user: " + result);

					// isSuccess is never checked, and friends.Count is read only when D.L is true.
					Hub2Manager.Instance.Request_Friends(0, 100, delegate(bool isSuccess, List<Hub2Friend> friends) {
						if (D.L)
							Debug.Log("Request_Friends: " + friends.Count);
					});
				});

				#endregion
			});

			#endregion
		});


	}

	#endregion
	#region OnGUI()

	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 200, 100), "start"))
		{
			PGSUnityPlugin.Start();
		}

		if (GUI.Button(new Rect(0, 200, 200, 100), "show"))
		{
			PGSUnityPlugin.ShowAchievement();
		}

		if (GUI.Button(new Rect(0, 400, 200, 100), "show"))
		{
			// Builds a payload whose friend_list holds 9999 entries with identical field values,
			// serializes it with ToString and passes the whole string to UnlockAchievement on
			// every press.
			JSONObject jsonObj1 = new JSONObject();
			jsonObj1.SetField("type", "friend");
			jsonObj1.SetField("error_code", 0);

			JSONObject arr = JSONObject.arr;
			for (int i = 0; i < 9999; i++)
			{
				var friend = JSONObject.obj;
				friend.SetField("uid", "10000001");
				friend.SetField("id", "tester1");
				friend.SetField("name", "Test User");
				friend.SetField("fbid", "100000001");
				friend.SetField("picture", "http://hubimage.example/hubweb/avatar_img/public/default2.png");
				friend.SetField("country", "KR");
				friend.SetField("game_friend", true);
				friend.SetField("test", "{}!@#%^&**'`',.<>");
				arr.Add(friend);
			}

			jsonObj1.SetField("friend_list", arr);

			PGSUnityPlugin.UnlockAchievement(jsonObj1.ToString());
		}
	}

	#endregion
}
