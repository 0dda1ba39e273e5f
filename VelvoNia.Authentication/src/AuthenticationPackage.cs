/*
 * Empty class implementing IPackage, with only a parameterless constructor.
 */
using VelvoNia.Common;

namespace VelvoNia.Authentication
{
	public sealed class AuthenticationPackage : IPackage
	{
		public AuthenticationPackage()
		{}
	}
}
