/*
 * Activation delay choices whose numeric values equal the named span in minutes.
 */
namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public enum AuthActivationTime
	{
		Immediately = 0,
		Minute = 1,
		FifteenMinutes = 15,
		Hour = 60
	}
}
