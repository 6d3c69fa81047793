// Stand-in for Microsoft.AppCenter.Analytics.Analytics: one events.log line per event.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name) => TrackEvent(name, null);

        /// <summary>
        /// Logged to events.log; the App Center SDK sends events to its backend.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties) =>
            AppCenter.Log(typeof(Analytics), "Analytics.TrackEvent " + name +
                (properties == null ? "" : string.Concat(properties.Select(p => " | " + p.Key + "=" + p.Value))));
    }
}
