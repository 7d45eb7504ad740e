// Stand-in for Unity's Social / game-center sign-in service: sign-in succeeds; reported scores and progress are recorded in a list a test can read.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        public static readonly ILocalUser localUser = new LocalUser();

        // (achievement or leaderboard id, progress or score), in the order reported.
        public static readonly List<KeyValuePair<string, double>> Reports = new List<KeyValuePair<string, double>>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Reports.Add(new KeyValuePair<string, double>(achievementID, progress));
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Reports.Add(new KeyValuePair<string, double>(board, score));
            callback(true);
        }
    }
}
