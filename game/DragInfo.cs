/*
 * Holds one drag gesture's data: a sample count, a threshold set to 3, a direction vector, start
 * and end points, a ratio, and 100-slot position and direction arrays.
 */
using UnityEngine;

public class DragInfo
{
    public int m_iCnt;
    public float m_fThreshold;
    public Vector2 m_vWhichDir;
    public Vector2 m_vStartPos;
    public Vector2 m_vEndPos;
    public float m_fDragRatio;

    public Vector2[] m_vDragPos;
    public Vector2[] m_vDragDir;


    public DragInfo(float fDragRatio,Vector2 vWhichDir)
    {
        m_iCnt = 0;
        m_fThreshold = 3.0f;
        
        
        m_fDragRatio = fDragRatio;
        m_vWhichDir = vWhichDir;
        m_vDragPos = new Vector2[100];
        m_vDragDir = new Vector2[100];
    }
}
