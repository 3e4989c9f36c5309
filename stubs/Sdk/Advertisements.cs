// Stand-in for Unity Ads' UnityEngine.Advertisements: not ready unless a test sets an outcome; Show calls back with it.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static ShowResult? outcome; // test hook: the result of the next shown ad; null = no ad ready

        public static bool IsReady(string placementId) { return outcome.HasValue; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions.resultCallback != null) showOptions.resultCallback(outcome ?? ShowResult.Failed);
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }
}
