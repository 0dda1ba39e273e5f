/*
 * Sends named events with optional key/value string pairs, and can be enabled, disabled and given
 * a user id.
 */
namespace VelvoNia.Common
{
	public interface IStatisticCenter
	{
		bool IsEnabled { get; }
		void Enable();
		void Disable();
		void SetUniqueUserId(string userName);
		void SendEvent(string eventName);
		void SendEvent(string eventName, params (string key, string value)[] parameters);
	}
}
