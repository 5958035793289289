/*
 * Holds one material requirement, an item id and a needed count, set once in the constructor and
 * read through two getters.
 */
using UnityEngine;

public class MaterialInfo
{
    private string  m_strItemId;
    private int     m_iNeedCount;

    public MaterialInfo(string strId, int iCount)
    {
        m_strItemId     = strId;
        m_iNeedCount    = iCount;
    }

    public string GetItemId()
    {
        return m_strItemId;
    }

    public int GetItemCount()
    {
        return m_iNeedCount;
    }
}
