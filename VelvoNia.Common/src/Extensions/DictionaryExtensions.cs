/*
 * Extension helpers for dictionaries: key lookups, a read with a fallback value, add-or-update and
 * add-if-absent, removal of a range of keys, and copying.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelvoNia.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Returns the first key in keys that is present, or default(TKey) if none is. With int
        /// keys, a result of 0 can mean either "key 0 found" or "nothing found".
        /// </summary>
        public static TKey ContainsAnyKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                if (dictionary.ContainsKey(key))
                {
                    return key;
                }
            }

            return default(TKey);
        }

        public static bool NotContainsKey<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.ContainsKey(key) == false;
        }

        /// <summary>
        /// The fallback is returned only when the key is missing. A present key whose stored value
        /// is null or default returns that stored value.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue value = default)
        {
            return dictionary.TryGetValue(key, out var result) == false ? value : result;
        }

        /// <summary>
        /// Returns true when an existing key was overwritten and false when the key was newly
        /// added.
        /// </summary>
        public static bool AddOrUpdate<TKey, TValue>(this IDictionary<TKey , TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
                return true;
            }

            dictionary.Add(key, value);
            return false;
        }

        /// <summary>
        /// Returns true only when the key was added; an existing entry keeps its value.
        /// </summary>
        public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value = default)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        /// <summary>
        /// Keys that are not present are passed to Remove and make no change.
        /// </summary>
        public static void RemoveRange<TKey, TValue>(this IDictionary<TKey, TValue> dict, IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                dict.Remove(key);
            }
        }

        /// <summary>
        /// The two-selector call binds to LINQ's Enumerable.ToDictionary, not to this method, and
        /// builds a new, independent Dictionary.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dict) => dict.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }
}
