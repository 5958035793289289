/*
 * Keeps its own copy of a named JSON node, which PopupJsonButtonPhp sends.
 */
using UnityEngine;

public class PopupJsonNamed : MonoBehaviour
{
    public JSONObject m_json;

    public void SetJson(JSONObject jdata)
    {
        m_json = JSONObject.obj;
        m_json.CopyValue(jdata);
    }

    //PopupJsonNamed
}
