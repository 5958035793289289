/*
 * Test scene setup that loads game and option data, then opens the lure-making camera popup's
 * pre-panel with six material items.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestMakeLure : MonoBehaviour 
{

	// Use this for initialization
	private void Start () 
    {
        GameData.Load();
        OptionInfo.LoadOptionData(true);

        List<FishingItem> materialItems = new List<FishingItem>();
        // Adds six separate entries with the same ID, each with count 1, rather than one entry
        // with count 6.
        for (int i = 0; i < 6; ++i)
        {
            FishingItem item;
            item = new FishingItem();
            item.m_strItemID = "Ro_0002_01";
            item.m_iCount = 1;
            materialItems.Add(item);
        }

        PopupMakeLureCamera popup = PopupMakeLureCamera.Instantiate();
        // Same ID as the one passed to ShowPrePanel below.
        popup.makeLureItemInfo.ItemID = "Ba_0001_01";
        popup.ShowPrePanel("Ba_0001_01", materialItems);
	}

	// Update is called once per frame
	private void Update () 
    {
	
	}
}
