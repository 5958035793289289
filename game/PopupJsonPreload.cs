/*
 * Builds a JSON shape tree under a new GameObject and waits until each loadable node reports done.
 * It then reads the "chcmd" lines and passes itself to the completion callback. Create sets m_json
 * and the callback before Start runs.
 */
using UnityEngine;
using System.Collections;

public class PopupJsonPreload : MonoBehaviour
{
    public string [] m_listCHCommand;
    public JSONObject m_json;
    public delegate void DelegateLoadComplete(PopupJsonPreload obj);
    DelegateLoadComplete m_delegateLoadComplete;

    IEnumerator Start()
    {
        PopupJsonCamera.JsonToShape(transform, transform, m_json);

        bool loading = true;
        PopupJsonObject[] pj_list = transform.GetComponentsInChildren<PopupJsonObject>();
        do
        {
            loading = false;
            foreach (PopupJsonObject pj in pj_list)
            {
                if (pj.IsDone() == true)
                {
                    continue;
                }
                loading = true;
                break;
            }
            // The loop yields at least once, even when nothing is loading.
            yield return null;
        }
        while (loading == true);

        //get from json
        if (m_json.IsExists("chcmd"))
        {
            // Each newline-separated line becomes one entry.
            m_listCHCommand = m_json["chcmd"].safeStr.Split(new char[] { '\n' });
        }

        m_delegateLoadComplete(this);
    }

    public static void Create(JSONObject json, DelegateLoadComplete func)
    {
        GameObject go = new GameObject();
        go.name = json["name"].safeStr;
        PopupJsonPreload pjp = go.AddComponent<PopupJsonPreload>();
        pjp.m_json = json;
        pjp.m_delegateLoadComplete = func;
    }

    //PopupJsonPreload
}
