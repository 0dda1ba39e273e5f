/*
 * Localized strings for the biometric prompt and page; the view model reads the reason, fallback,
 * too-fast help and press-to-authorize texts.
 */
namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public interface IBiometricAuthenticationTranslations
	{
		string BiometricAuthenticate { get; }
		string BiometricAuthenticateReason { get; }
		string UsePinInstead { get; }
		string FingerMovedToFast { get; }
		string PressToAuthorize { get; }
		string FaceUnlockName { get; }
		string FingerUnlockName { get; }
	}
}
