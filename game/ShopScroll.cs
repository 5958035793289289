/*
 * On start, fills the UIScrollList on this object with sixteen shop item prefabs, each loaded from
 * Resources and instantiated.
 */
using UnityEngine;

public class ShopScroll : MonoBehaviour
{
    void Start()
    {
        UIScrollList list = GetComponent<UIScrollList>();
        // Loads ScrollItem01 to ScrollItem16; a missing prefab makes Instantiate throw.
        for (int i = 0; i < 16; ++i)
        {
            // The {0:00} format pads to two digits, so i = 0 gives ScrollItem01 and i = 15 gives
            // ScrollItem16.
            string strPath = string.Format("UI/ShopPanel/ScrollItem{0:00}", i + 1);
            GameObject objTemp = (GameObject)Resources.Load(strPath);
            GameObject objInst = Instantiate(objTemp);
            list.AddItem(objInst);
        }
    }

    void Update()
    {

    }
}
