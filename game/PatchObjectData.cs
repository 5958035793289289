/// <summary>
/// Wraps one JSONObject as a map of named string fields: the indexer reads a field through safeStr
/// and writes it with SetField. GetJsonObject hands out the same instance, so changes made through
/// either path show in the other. A null JSONObject is replaced by an empty one, so every
/// constructor leaves a non-null object.
/// </summary>
public class PatchObjectData
{
    private JSONObject m_jsonPatchObject;

    public PatchObjectData()
    {
        m_jsonPatchObject = new JSONObject();
    }

    public PatchObjectData(string strJson)
    {
        m_jsonPatchObject = new JSONObject(strJson);
    }

    public PatchObjectData(JSONObject json)
    {
        if (json != null)
        {
            m_jsonPatchObject = json;
        }
        else
        {
            m_jsonPatchObject = new JSONObject();
        }
    }

    public string this[string strObjectName]
    {
        get
        {
            return m_jsonPatchObject[strObjectName].safeStr;
        }

        set
        {
            m_jsonPatchObject.SetField(strObjectName, value);
        }
    }

    public JSONObject GetJsonObject()
    {
        return m_jsonPatchObject;
    }

    public string ToJsonString()
    {
        return m_jsonPatchObject.ToString();
    }
}
