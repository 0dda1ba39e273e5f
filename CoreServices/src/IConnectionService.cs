/*
 * Reports through a single property whether internet access is currently available.
 */
namespace CoreServices
{
    public interface IConnectionService
    {
        bool IsInternetAvailable { get; }
    }
}
