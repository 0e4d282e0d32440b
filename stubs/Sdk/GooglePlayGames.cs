// Stand-in for Google Play Games: there is no sign-in service here. Its local user signs in as a
// local player, achievements are recorded while signed in, and the list is printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    /// <summary>
    /// Registers itself as Social.Active on Activate, like the plugin, but sign-in here always
    /// succeeds at once and achievements at 100 stay in a local list.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return "Local Player"; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        public static PlayGamesPlatform Instance { get; private set; }

        readonly LocalPlayer user = new LocalPlayer();
        public readonly List<string> UnlockedAchievements = new List<string>();

        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool recorded = user.authenticated && progress >= 100.0;
            if (recorded && !UnlockedAchievements.Contains(achievementID))
            {
                UnlockedAchievements.Add(achievementID);
            }
            callback?.Invoke(recorded);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("Achievements: " + string.Join(", ", UnlockedAchievements));
        }
    }
}
