// Stand-in for Unity's Social API (Game Center sign-in service): a local user that never signs in; no rendering, physics or sound.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; set; }
    }

    internal sealed class OfflineLocalUser : ILocalUser
    {
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Only the namespace is needed (a using directive in the scripts).
    internal static class GameCenterPlaceholder
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser s_LocalUser = new OfflineLocalUser();

        public static ILocalUser localUser => s_LocalUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);

        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);

        public static void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(new IAchievement[0]);

        public static void ShowAchievementsUI() { }
    }
}
