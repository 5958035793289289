/*
 * Holds one static counter, nEnterMainTitleCnt, that starts at zero, and instances carry no state.
 */
using UnityEngine;

public class SceneData
{
    public static int nEnterMainTitleCnt = 0;
   

    public SceneData()
    {
      
    }
}
