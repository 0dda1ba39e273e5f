/*
 * Declares cancellable asynchronous load and evaluate operations, plus two synchronous clear
 * operations, for a cache.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VelvoNia.Common
{
	public interface ICache
	{
		Task LoadCacheAsync(CancellationToken token);
		Task EvaluateCacheAsync(CancellationToken token);
		void ClearInMemoryCache();
		void ClearWholeCache();
	}
}
