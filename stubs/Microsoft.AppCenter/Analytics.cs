// Stand-in for the Microsoft App Center SDK's analytics, a service that can't be had here: events
// are recorded in the log and sent nowhere.
using System.Collections.Generic;
using System.Linq;
using VelvoNia.Common;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        internal static bool IsStarted { get; set; }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var text = $"event \"{name}\" of user {AppCenter.UserId}"
                + (properties == null ? string.Empty : ": " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
            if (IsStarted)
            {
                Logger.Info("Analytics " + text);
            }
            else
            {
                Logger.Warning("Analytics is not started, dropped " + text);
            }
        }
    }
}
