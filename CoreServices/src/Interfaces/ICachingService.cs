/*
 * Generic key-value cache with removal by key and a full clear.
 */
namespace CoreServices.Interfaces
{
    public interface ICachingService
    {
        T Get<T>(string key);
        void Set<T>(string key, T value);
        void Remove(string key);
        void ClearAll();
    }
}
