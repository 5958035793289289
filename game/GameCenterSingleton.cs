using UnityEngine;

/// <summary>
/// The platform game service (achievements) through UnityEngine.Social. Signs in when first used;
/// reports and the achievement view need a signed-in user.
/// </summary>
public class GameCenterSingleton
{
	static GameCenterSingleton s_instance = null;

	public static GameCenterSingleton Instance {
		get {
			if (s_instance == null) {
				s_instance = new GameCenterSingleton();
				Social.localUser.Authenticate(s_instance.HandleAuthenticated);
			}
			return s_instance;
		}
	}

	void HandleAuthenticated(bool success)
	{
		if (D.L) Debug.Log("GameCenterSingleton: authenticated=" + success);
	}

	/// <summary>
	/// fProgress is in percent (0 to 100).
	/// </summary>
	public void ReportAchievementProgress(string strId, float fProgress)
	{
		if (Social.localUser.authenticated == false)
			return;
		Social.ReportProgress(strId, fProgress, delegate(bool success) {
			if (D.L) Debug.Log("GameCenterSingleton.ReportAchievementProgress: " + strId + " " + fProgress + " -> " + success);
		});
	}

	public void ShowAchievementUI()
	{
		if (Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate(HandleAuthenticated);
			return;
		}
		Social.ShowAchievementsUI();
	}
}
