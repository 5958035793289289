/*
 * Pairs an achievement table entry with a float progress value and tests whether the entry's
 * target covers everything.
 */
using Json;

public class AchievementDataAndParam
{
    public AchievementData m_data;
    public float m_fProgress;
    
    public AchievementDataAndParam(AchievementData data, float progress)
    {
		m_data = data;
		m_fProgress = progress;
	}

	public bool CheckTargetAll()
	{
		string targetStr = m_data.m_strTarget;
		
		// The comparison ignores case, and both "all" and "none" return true. A null target
		// compares unequal to both and returns false.
		if( string.Compare(targetStr, "all", true) == 0 
		 || string.Compare(targetStr, "none", true) == 0 )
			return true;
		else
			return false;
	}

    private void CheckValidData()
    {

    }

    private void PrintDataError(string strMsg)
    {
		if (D.L) UnityEngine.Debug.LogError("Achievement ID : " + m_data.m_strID + " - " + strMsg);
    }
}
