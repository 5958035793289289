/*
 * Signs the local user into Unity's Social platform on Start. Only after a successful sign-in does
 * it request the friend list, achievements and achievement descriptions. Achievement results are
 * copied into AchievementInfo as id and progress pairs, while friends and descriptions are only
 * logged. ReportProgress and ShowLeaderboard check authentication first and do nothing when the
 * user is not signed in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class IosGameCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Social.localUser.Authenticate(HandleAuthenticated);
	}

	void HandleAuthenticated(bool success)
	{
        if (D.L) Debug.Log ("*** Handle Authenticated : " + success);

		// A failed sign-in only logs, so none of the three loads runs and no later retry happens
		// here.
		if(success)
		{
	        // The three loads start together, and none of their handlers depends on another's
	        // result.
	        Social.localUser.LoadFriends (HandleFriendsLoaded);
	        Social.LoadAchievements (HandleAchievementsLoaded);
	        Social.LoadAchievementDescriptions (HandleAchievementDescriptionsLoaded);
		}
	}

	void HandleFriendsLoaded(bool success)
	{
        if (D.L) Debug.Log("***HandelFriendsLoaded:" + success);

        foreach (IUserProfile friend in Social.localUser.friends)
        {
            if (D.L) Debug.Log ("* friend = " + friend);
        }
	}

	void HandleAchievementsLoaded (IAchievement[] achievements)
	{
        string id = null;
        float progress = 0.0f;

        if (D.L) Debug.Log ("*** HandleAchievementDescriptionsloaded");

        // Each achievement's percentCompleted is narrowed from double to float before it is handed
        // to AchievementInfo.AddAchievementFromServer.
        for(var counter = 0; counter < achievements.Length; ++counter)
        {
            id = achievements[counter].id;
            progress = (float)achievements[counter].percentCompleted;

            if (D.L) Debug.Log("Achievement id = " + id + ", progress = " + progress);

            AchievementInfo.AddAchievementFromServer(id, progress);
        }

        // This second pass over the same array only logs each achievement.
        foreach (IAchievement achievement in achievements)
        {
            if (D.L) Debug.Log ("* achievement = " + achievement);
        }
	}

	void HandleAchievementDescriptionsLoaded (IAchievementDescription[] achievementDescriptions)
	{
	        if (D.L) Debug.Log ("*** HandleAchievementDescriptionsLoaded");

        	foreach (IAchievementDescription achievementDescription in achievementDescriptions) 
        	{
            		if (D.L) Debug.Log ("* achievementDescription = " + achievementDescription);
        	}
	}

	public void ReportProgress(string achievementId, double progress)
	{
            // When not authenticated, the progress value is dropped: it is neither queued nor
            // reported through HandleProgressReported.
            if (Social.localUser.authenticated) {
			Social.ReportProgress (achievementId, progress, HandleProgressReported);
		}
	}

	void HandleProgressReported(bool success)
	{
	        if (D.L) Debug.Log("*** HandleProgressReported =" + success);
	}

	public void HandleScoreReported(bool success)
	{
	        if (D.L) Debug.Log("*** HandleScoreReported =" + success);
	}

	public void ShowLeaderboard()
	{
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
