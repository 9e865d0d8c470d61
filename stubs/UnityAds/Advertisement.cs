// Stand-in for Unity Ads (UnityEngine.Advertisements), classic API shape. No ad service: once
// initialized, Show logs that it showed the ad and reports ShowResult.Finished at once; Show
// before Initialize reports ShowResult.Failed. Reset() forgets initialization (between tests).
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            if (!isInitialized)
            {
                UnityEngine.Debug.Log("Ads stand-in: could not show ad '" + placementId + "': not initialized");
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            UnityEngine.Debug.Log("Ads stand-in: showed rewarded ad '" + placementId + "'");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static void Reset()
        {
            isInitialized = false;
        }
    }
}
