/*
 * Gives the biometric page its localized texts and a way to remove itself.
 */
using System.Threading.Tasks;

namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public interface IBiometricAuthenticationEssentials
	{
		IBiometricAuthenticationTranslations Translations { get; }
		Task PopPageAsync();
	}
}
