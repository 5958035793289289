/*
 * Drives a test scene for fish book data and scene navigation. Start destroys every object listed
 * in m_arrObjDestroy. OnGUI stacks 50-pixel-high buttons that check reward icons, show the fish
 * book popup, switch scenes or hide the panel for good.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TestFishBook : MonoBehaviour
{
	public GameObject[] m_arrObjDestroy;
	bool m_bShowGui = true;

	void Awake()
	{
	}

	void Start()
	{
		for (int i = 0; i < m_arrObjDestroy.Length; i++)
		{
			// DestroyImmediate removes each entry at once instead of at frame end, so the objects
			// are gone before the first OnGUI.
			GameObject.DestroyImmediate(m_arrObjDestroy[i]);
		}
	}

	void Update()
	{
	}

	void OnGUI()
	{
		if (m_bShowGui == false)
			return;

		int iLineNo = 0;
		int iHeight = 50;

		// iLineNo++ gives each button the next slot, putting the first at y 0, the second at y 50,
		// and so on.
		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "DataTest"))
		{
			List<string> idx = new List<string>();

			if (D.L)
				Debug.LogError("GameData.ListFishBook.Count : " + GameData.ListFishBook.Count);

			foreach(FishBookData fishbookdata in GameData.ListFishBook)
			{
				// Entries with a zero reward count are skipped. All others check all seven reward
				// IDs, whatever their count.
				if (fishbookdata.m_iRewardCount == 0)
					continue;

				idx.Clear();

				idx.Add(fishbookdata.m_strRewardID_1);
				idx.Add(fishbookdata.m_strRewardID_2);
				idx.Add(fishbookdata.m_strRewardID_3);
				idx.Add(fishbookdata.m_strRewardID_4);
				idx.Add(fishbookdata.m_strRewardID_5);
				idx.Add(fishbookdata.m_strRewardID_6);
				idx.Add(fishbookdata.m_strRewardID_7);

				GameObject rewardObj = null;


				foreach(string rewardData in idx)
				{		
					UnityEngine.Object rewardIcon = Resources.Load( GameData.GetIconPath(rewardData));

					// A missing icon is only logged, and the check goes on with the next ID.
					if ( rewardIcon == null && D.L )
						Debug.LogError("o is null! reward id : " + rewardData + ", fishbook id : " + fishbookdata.m_strFishBookID);
					if ( rewardIcon == null )
						continue;

					// Each icon found is instantiated into the scene, and rewardObj is overwritten
					// by the next one. Only a failed cast to GameObject is logged.
					rewardObj = Instantiate( rewardIcon ) as GameObject;

					if ( rewardObj == null && D.L )
						Debug.LogError("obj is null! reward id : " + rewardData);

				}//foreach end


			}//foreach end
		}

		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "Show"))
		{
			PopupFishBookCamera popup = PopupFishBookCamera.Instantiate();
			popup.m_delegateHide = delegate(PopupFishBookCamera popup_ref)
			{
			};
			popup.Show();
		}

		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "GoMain"))
		{
			UnityScene.GoMain();
		}

		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "GoWorldMap"))
		{
			UnityScene.GoWorld();
		}

		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "GoInGame"))
		{
			UnityScene.GoGame();
		}

		if (GUI.Button(new Rect(0, iHeight * iLineNo++, 100, iHeight), "Hide gui"))
		{
			// Once this is false, OnGUI returns at once on every later frame, and nothing here
			// sets it back.
			m_bShowGui = false;
		}
	}
}
