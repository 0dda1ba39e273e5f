/*
 * Exposes a single task, Initialization, which callers can await.
 */
using System.Threading.Tasks;

namespace VelvoNia.Common
{
	public interface IAsyncInitialization
	{
		Task Initialization { get; }
	}
}
