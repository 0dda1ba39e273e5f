using System;
using Microsoft.Extensions.Caching.Memory;
using CoreServices.Interfaces;

namespace CoreServices.CachingService
{
    /// <summary>
    /// Service for caching in memory, to store temporary created values that don't need to be presisted.
    /// </summary>
    public class CachingService : ICachingService
    {
        private IMemoryCache _cache;
        /// <summary>
        /// Applies only to items set after it changes; stored items keep their own absolute expiry.
        /// </summary>
        public int ExpirationFromDays { get; set; }

        public CachingService()
        {
            _cache = new MemoryCache(new MemoryCacheOptions());
            ExpirationFromDays = 7;
        }

        /// <summary>
        /// Loads cached value.
        /// </summary>
        /// <param name="key">key of item.</param>
        /// <returns>Object value or default.</returns>
        public T Get<T>(string key)
        {
            // A missing or expired key, or a value that is not a T, returns default(T).
            if (_cache.TryGetValue(key, out T value))
            {
                return value;
            }
            return default;
        }

        /// <summary>
        /// Caches value.
        /// </summary>
        /// <param name="key">key of value, assingned from caller.</param>
        /// <param name="value">value of object.</param>
        public void Set<T>(string key, T value)
        {
            // The expiry is absolute: with the default of 7 days an item set now is dropped 7 days
            // later however often it is read.
            _cache.Set(key, value, DateTime.Now.AddDays(ExpirationFromDays));
        }

        /// <summary>
        /// Removes value from cache.
        /// </summary>
        /// <param name="key">key of value, assingned from caller.</param>
        public void Remove(string key)
        {
            _cache.Remove(key);
        }

        /// <summary>
        /// Removed all cached items.
        /// </summary>
        public void ClearAll()
        {
            // Disposing drops every entry at once; a fresh cache with default options replaces it,
            // so later calls keep working.
            _cache.Dispose();
            _cache = new MemoryCache(new MemoryCacheOptions());
        }
    }
}
