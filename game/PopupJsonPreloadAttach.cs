/*
 * Holds the "parent" name that JsonToShapeUpdate reads from a node's JSON.
 */
using UnityEngine;

public class PopupJsonPreloadAttach : MonoBehaviour
{
    public string m_parent_name = string.Empty;

    //PopupJsonPreloadAttach
}
