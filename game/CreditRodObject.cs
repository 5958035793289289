using UnityEngine;

/// <summary>
/// The rod of the credits: the intro's rod, whose cast lets the credits' lure fly.
/// </summary>
public class CreditRodObject : IntroRodObject
{
	/// <summary>
	/// After a jerk the next one may start again.
	/// </summary>
	public void ResetJerkingVariable()
	{
		InGameInfo.m_bStartJerk = false;
		InGameInfo.m_bRodJerkTime = false;
		InGameInfo.m_bRodJerkSuccess = false;
	}

	protected override void CastLure()
	{
		GameObject.FindWithTag("MainCamera").GetComponent<CreditProc>().m_LureObject.SetLureState(LURE_STATE.Casting);
	}
}
