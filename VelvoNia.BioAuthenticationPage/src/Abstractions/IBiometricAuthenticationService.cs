/*
 * Contract for turning biometric checks on or off, pausing and resuming them, reacting to the app
 * entering background, and reading the current status, delay and prompt message.
 */
using System.Threading.Tasks;

namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public interface IBiometricAuthenticationService
	{
		Task EnableAsync(AuthActivationTime activationTime);
		Task DisableAsync();
		void PostponeAuthentication();
		void ReenableAuthentication();
		Task NotifyAppDidEnterBackgroundAsync();
		Task HandleAuthenticationAsync();
		Task<BioAuthStatus> GetBioAuthStatusAsync();
		Task<AuthActivationTime> GetBioAuthActivationTimeMinutesAsync();
		Task<string> GetAuthMessageAsync();
	}
}
