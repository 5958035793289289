/*
 * Describes one mark update: the mark type, whether to show it, and its local position and scale.
 */
using UnityEngine;


public class UIMarkProxyData
{
    public UIMarkProxy.MarkType Type;
    public bool bShow;
    public Vector3 vPos;
    public Vector3 vScale;

    public UIMarkProxyData()
    {

    }
}
