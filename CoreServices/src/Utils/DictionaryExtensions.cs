/*
 * Adds small helpers to dictionaries for checking several keys, reading with a fallback, adding
 * without throwing on duplicates, and removing many keys.
 */
using System.Collections.Generic;

namespace CoreServices.Utils
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Keys are checked in the order given and the first one present wins; with no match it
        /// returns default(TKey), which cannot be told apart from a matching default key.
        /// </summary>
        public static TKey ContainsAnyKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys) {
            foreach(var key in keys) {
                if(dictionary.ContainsKey(key)) {
                    return key;
                }
            }

            return default;
        }

        public static bool NotContainsKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) {
            return !dictionary.ContainsKey(key);
        }

        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue value = default)
        {
            return !dictionary.TryGetValue(key, out var result) ? value : result;
        }

        /// <summary>
        /// Returns false and leaves the existing entry untouched when the key is already present.
        /// </summary>
        public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value = default) {
            if(dictionary.ContainsKey(key)) {
                return false;
            }

            dictionary.Add(key, value);

            return true;
        }

        public static void RemoveRange<TKey, TValue>(this IDictionary<TKey, TValue> dict, IEnumerable<TKey> keys) {
            foreach(var key in keys) {
                // Keys that are not in the dictionary are skipped, because IDictionary.Remove
                // returns false instead of throwing.
                dict.Remove(key);
            }
        }
    }
}
