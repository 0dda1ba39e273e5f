// Stand-in for the Microsoft App Center SDK (analytics and crash reports), a service that can't be
// had here: it keeps what it is given and records it in the log, and sends nothing.
using System;
using System.Linq;
using VelvoNia.Common;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static string UserId { get; private set; }

        /// <summary>
        /// Starts the given services (typeof(Analytics), typeof(Crashes)); nothing is sent, so the app secret is unused.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Logger.Info("AppCenter started with " + string.Join(", ", services.Select(s => s.Name)));
            if (services.Contains(typeof(Analytics.Analytics)))
            {
                Analytics.Analytics.IsStarted = true;
            }

            if (services.Contains(typeof(Crashes.Crashes)))
            {
                Crashes.Crashes.Start();
            }
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Logger.Info("AppCenter user id: " + userId);
        }
    }
}
