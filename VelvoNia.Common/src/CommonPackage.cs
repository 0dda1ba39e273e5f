/*
 * An IPackage implementation with no state and an empty constructor.
 */
namespace VelvoNia.Common
{
    public sealed class CommonPackage : IPackage
    {
        public CommonPackage()
        {
        }
    }
}
