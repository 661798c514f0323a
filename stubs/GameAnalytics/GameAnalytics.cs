// Stand-in for the GameAnalytics SDK: no analytics service; events are logged and kept in order.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public class GameAnalytics : MonoBehaviour
    {
        /// <summary>What was sent, in order ("Initialize", "design:...", "progression:...").</summary>
        public static readonly List<string> Events = new List<string>();

        static void Record(string e)
        {
            Debug.Log("GameAnalytics " + e);
            Events.Add(e);
        }

        public static void Initialize() => Record("Initialize");
        public static void NewDesignEvent(string eventName) => Record("design:" + eventName);

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score) =>
            Record($"progression:{progressionStatus}:{progression01}:{progression02}:{score}");
    }
}
