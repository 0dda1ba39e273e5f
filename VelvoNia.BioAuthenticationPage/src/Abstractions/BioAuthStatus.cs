/*
 * Two-state biometric switch; Enabled is zero, so it is the default value.
 */
namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public enum BioAuthStatus
	{
		Enabled = 0,
		Disabled = 1
	}
}
