// Stand-in for the ad service (UnityEngine.Advertisements). Like an ad service with nothing to
// show, it is never ready; only a test's own call (SetUpForTest) makes it ready and chooses the
// result that Show reports.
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
        static bool ready;
        static ShowResult result;

        public static bool isShowing { get { return false; } }

        public static bool IsReady(string placementId = null) { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (!ready) return;
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }

        internal static void SetUpForTest(bool isReady, ShowResult showResult)
        {
            ready = isReady;
            result = showResult;
        }

        internal static void Reset()
        {
            ready = false;
        }
    }
}
