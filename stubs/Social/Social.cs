// Stand-in for the platform game service (Game Center / Google Play Games) behind UnityEngine.Social.
// It runs on this machine only: the local user is signed out until the game's own Authenticate call,
// which this service accepts; achievement progress reported while signed in is kept in memory and
// loaded back. It has no friends, no achievement descriptions and no achievements or leaderboard screen.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
	}

	public interface IAchievementDescription
	{
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class LocalUser : ILocalUser
		{
			bool m_authenticated;

			public void Authenticate(Action<bool> callback)
			{
				m_authenticated = true;
				callback(true);
			}

			public void LoadFriends(Action<bool> callback)
			{
				callback(m_authenticated);
			}

			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public bool authenticated { get { return m_authenticated; } }
		}

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public override string ToString()
			{
				return id + " " + percentCompleted + "%";
			}
		}

		static readonly LocalUser s_localUser = new LocalUser();
		static readonly Dictionary<string, Achievement> s_achievements = new Dictionary<string, Achievement>();

		public static ILocalUser localUser { get { return s_localUser; } }

		/// <summary>Keeps the progress of an achievement; fails while the user is signed out.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = s_localUser.authenticated && !string.IsNullOrEmpty(achievementID);
			if (ok)
			{
				Achievement a;
				if (!s_achievements.TryGetValue(achievementID, out a))
				{
					a = new Achievement();
					a.id = achievementID;
					s_achievements[achievementID] = a;
				}
				a.percentCompleted = progress;
			}
			if (callback != null)
				callback(ok);
		}

		/// <summary>The achievements reported so far; none while the user is signed out.</summary>
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			if (s_localUser.authenticated)
				list.AddRange(s_achievements.Values);
			callback(list.ToArray());
		}

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			callback(new IAchievementDescription[0]);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI: this machine has no achievements screen");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social.ShowLeaderboardUI: this machine has no leaderboard screen");
		}
	}
}
