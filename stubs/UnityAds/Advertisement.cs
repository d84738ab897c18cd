// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready; Show plays a blank ad that ends at once and
// calls back ShowResult.Finished inside the call (the SDK calls back on the main thread); an exception the callback
// throws is reported.
using System;
using UnityEngine.StandIn;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>A blank ad ends inside Show, so none is ever showing.</summary>
        public static bool isShowing { get { return false; } }

        public static void Initialize(string gameId, bool testMode) { }

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var callback = showOptions?.resultCallback;
            if (callback == null) return;
            try { callback(ShowResult.Finished); }
            catch (Exception e) { Engine.Report(e); }
        }
    }
}
