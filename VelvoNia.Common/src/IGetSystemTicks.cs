/*
 * Exposes a read-only integer tick count through an interface marked with Preserve.
 */
namespace VelvoNia.Common
{
	[Preserve]
	public interface IGetSystemTicks
	{
		int TickCount { get; }
	}
}
