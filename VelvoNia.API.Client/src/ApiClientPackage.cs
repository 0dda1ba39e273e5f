/*
 * Empty IPackage implementation; it has no state or behavior of its own.
 */
using VelvoNia.Common;

namespace VelvoNia.API.Client
{
    public sealed class ApiClientPackage : IPackage
    {
        public ApiClientPackage()
        {
        }
    }
}
