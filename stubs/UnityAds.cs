// Stand-in for the Unity Ads SDK (ad service): every placement is ready on a later frame after Initialize; Show answers Finished on a later frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static float initTime;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            initTime = Time.time;
        }

        // Ready once game time has moved on since Initialize.
        public static bool IsReady(string placementId)
        {
            return isInitialized && Time.time != initTime;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Host.Schedule(0, () => { if (options.resultCallback != null) options.resultCallback(ShowResult.Finished); });
        }
    }
}
