// Stand-in for Unity Ads (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult): ready once initialised and online; showing prints the ad and reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>
        /// Reports Failed when no ad is ready, as the real service does.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady(placementId))
            {
                Console.WriteLine("Unity Ads: showing rewarded video " + placementId);
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        /// <summary>
        /// TEST ONLY: back to not initialised.
        /// </summary>
        public static void Reset()
        {
            isInitialized = false;
        }
    }
}
