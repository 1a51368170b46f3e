// Stand-ins for Unity Analytics (UnityEngine.Analytics) and Unity's crash reporting
// (UnityEngine.CrashLog). Nothing is sent: a custom event prints one line with its name and values,
// and crash reporting does nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? "" : string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value));
            Debug.Log("Analytics: " + customEventName + " {" + values + "}");
            return AnalyticsResult.Ok;
        }
    }

    public enum AnalyticsResult { Ok }
}

namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static void Init(string appId, string version, string id) { }
    }
}
