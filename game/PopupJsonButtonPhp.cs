/*
 * Sends this button's name and m_data to the server, along with the JSON of each PopupJsonNamed
 * under m_tm_first, then applies the returned update_list to those objects.
 * PopupJsonCamera.JsonToShapeUpdate attaches this component for action "php" and wires the
 * UIButton to OnPhp. Input stays locked and the loading indicator stays visible until the response
 * arrives.
 */
using UnityEngine;

public class PopupJsonButtonPhp : MonoBehaviour
{
    public Transform m_tm_first;
    public string m_data;

    void OnPhp()
    {
        if (D.L)
            Debug.Log("OnPhp: " + name + ", " + m_data);

        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
        UIManager.instance.LockInput();

        PluginManager.Instance.ShowLoading();

        // The named objects are gathered before the request, so the response handler matches
        // update entries against this same set.
        PopupJsonNamed[] nameds = m_tm_first.GetComponentsInChildren<PopupJsonNamed>();

        FishingReqJsonAction req = new FishingReqJsonAction();
        //send
        req.m_jsend.SetField("name", name);
        req.m_jsend.SetField("data", m_data);
        if (nameds.Length > 0)
        {
            JSONObject jarr = JSONObject.arr;
            foreach (PopupJsonNamed named in nameds)
            {
                jarr.Add(named.m_json);
            }
            req.m_jsend.SetField("named_list", jarr);
        }

        PhpManager.Instance.SendRequest(req, (FishingResJsonAction res)=>
        {
            PluginManager.Instance.HideLoading();
            UIManager.instance.UnlockInput();

            if(res.IsReturnFail == true)
            {
                PopupCamera.ShowProtocolErrorMsg(res);
                return;
            }

            // Each entry is applied to every named object whose GameObject name equals the entry's
            // "name". An entry with no match is only logged.
            foreach (JSONObject jobj in res.m_jrecv["update_list"].list)
            {
                string name = jobj["name"].safeStr;
                bool found = false;
                foreach (PopupJsonNamed named in nameds)
                {
                    if (named.name != name)
                    {
                        continue;
                    }
                    found = true;
                    PopupJsonCamera.JsonToShapeUpdate(m_tm_first, named.gameObject, jobj);
                }
                if (found == false)
                {
                    if(D.L)
                        Debug.LogError("update fail, not found name=" + name);
                }
            }
        });
    }

    //PopupJsonButtonPhp
}
