/*
 * Implements IStatisticCenter by forwarding to AppCenterUtils static members, so enabling,
 * disabling and the enabled state are process-wide rather than per instance. SetUniqueUserId does
 * nothing.
 */
using VelvoNia.Common;

namespace CoreServices
{
    public sealed class StatisticCenter : IStatisticCenter
    {
        public void Enable()
        {
            AppCenterUtils.Enable();
        }

        public void Disable()
        {
            AppCenterUtils.Disable();
        }

        public void SetUniqueUserId(string userName)
        {
        }

        public void SendEvent(string eventName)
        {
            AppCenterUtils.TrackEvent(eventName);
        }

        /// <summary>
        /// The tuple element names differ from AppCenterUtils, but tuple names do not affect
        /// conversion, so the array passes through unchanged.
        /// </summary>
        public void SendEvent(string eventName, params (string key, string value)[] parameters)
        {
            AppCenterUtils.TrackEventWithParameters(eventName, parameters);
        }

        /// <summary>
        /// Reports the state last set by Enable or Disable, shared by all instances.
        /// </summary>
        public bool IsEnabled => AppCenterUtils.GetEnabledStatus();

    }
}
