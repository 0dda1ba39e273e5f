/*
 * Exposes an initialization task to await, plus a flag that tells whether initialization failed.
 */
using System.Threading.Tasks;

namespace CoreServices
{
    public interface IAsyncInitialization
    {
        Task Initialization { get; }
        bool InitializationError { get; }
    }
}
