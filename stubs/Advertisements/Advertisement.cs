// Stand-in for Unity Ads (UnityEngine.Advertisements 3.x API; the ad network is not available here):
// ready once initialised; a shown video finishes, reported to the result callback in the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions options)
        {
            PlayerLoop.Post(() => options?.resultCallback?.Invoke(initialized ? ShowResult.Finished : ShowResult.Failed));
        }
    }
}
