/*
 * Holds the transforms for a gacha box. The two-argument constructor leaves m_tmPos null, and
 * neither constructor stores strName.
 */
using UnityEngine;

public class GachaBoxInfo
{
    public Transform m_tmPos = null;
    public Transform m_tmRot = null;
    public GameObject m_objEffect = null;

    public GachaBoxInfo(string strName, Transform tmRot)
    {
        m_tmRot = tmRot;
    }

    public GachaBoxInfo(string strName, Transform tmPos, Transform tmRot)
    {
        m_tmPos = tmPos;
        m_tmRot = tmRot;
    }

    public Transform GetRotTM()
    {
        return m_tmRot;
    }
}
