using UnityEngine;

/// <summary>
/// Marks the farthest point a cast can reach on the water (InGameProc.m_objCastPoint).
/// </summary>
public class CastPointObject : MonoBehaviour
{
}
