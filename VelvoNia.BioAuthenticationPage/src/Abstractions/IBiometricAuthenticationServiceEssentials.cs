/*
 * Navigation hooks a service needs: the biometric page's name, the top stack entry, and navigating
 * there.
 */
using System.Threading.Tasks;

namespace VelvoNia.BioAuthenticationPage.Abstractions
{
	public interface IBiometricAuthenticationServiceEssentials
	{
		string GetBioAuthPageName();
		string PeekNavigationStack();
		Task NavigateToBioAuthPageAsync();
	}
}
