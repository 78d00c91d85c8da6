// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): prints each event with its values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        /// <summary>
        /// Always returns Ok in this stub; Unity Analytics can report other AnalyticsResult values.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? string.Empty : " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}";
            Console.WriteLine("Analytics: " + customEventName + values);
            return AnalyticsResult.Ok;
        }
    }
}
