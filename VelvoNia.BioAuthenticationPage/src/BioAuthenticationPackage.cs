/*
 * Declares a memberless IPackage implementation for the bio auth page.
 */
using VelvoNia.Common;

namespace VelvoNia.BioAuthenticationPage
{
    public sealed class BioAuthenticationPackage : IPackage
    {
        public BioAuthenticationPackage()
        {
        }
    }
}
