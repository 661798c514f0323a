// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service. It keeps what was asked of it;
// a placement is ready once initialised, and showing it uses it.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>What was asked, in order.</summary>
        public static readonly List<string> Asked = new List<string>();
        static bool initialized;
        static readonly HashSet<string> used = new HashSet<string>();
        const string DefaultPlacement = "defaultVideoAndPictureZone";

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Asked.Add("Initialize " + gameId);
        }

        public static bool IsReady() => IsReady(DefaultPlacement);
        public static bool IsReady(string placementId) => initialized && !used.Contains(placementId);
        public static void Show() => Show(DefaultPlacement);

        public static void Show(string placementId)
        {
            used.Add(placementId);
            Asked.Add("Show " + placementId);
        }

        internal static void Reset()
        {
            Asked.Clear();
            used.Clear();
            initialized = false;
        }
    }
}
