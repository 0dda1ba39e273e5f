/*
 * Extension helpers over collections. They provide null-or-empty and emptiness tests, negated LINQ
 * checks, an async filter, range add and remove, in-place sorting of observable and plain lists,
 * and queue helpers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace VelvoNia.Common.Extensions
{
    public static class CollectionsExtensions
    {
        /// <summary>
        /// For a List or any other ICollection, overload resolution picks this version, which reads
        /// Count; other sequences use the IEnumerable version, which calls Any and so enumerates at
        /// most one element.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection is null || collection.Count == 0;
        }
        public static bool IsNotNullOrEmpty<T>(this ICollection<T> collection)
        {
            return IsNullOrEmpty(collection) == false;
        }
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection is null || collection.Any() == false;
        }

        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return IsNullOrEmpty(collection) == false;
        }

        /// <summary>
        /// No null check here, so LINQ's Any throws ArgumentNullException for a null collection or
        /// predicate.
        /// </summary>
        public static bool NotAny<T>(this IEnumerable<T> collection, Func<T, bool> predicate)
        {
            return collection.Any(predicate) == false;
        }

        /// <summary>
        /// Select starts every predicate at once, and WhenAll awaits them all concurrently. WhenAll
        /// returns results in task order, so the source order is kept: [1,2,3] with an is-even
        /// predicate yields [2].
        /// </summary>
        public static async Task<IEnumerable<T>> WhereAsync<T>(
            this IEnumerable<T> source, Func<T, Task<bool>> predicate)
        {
            var result = await Task.WhenAll(
                source.Select(async item => (value: item, isValid: await predicate(item))));

            return from x in result
                   where x.isValid
                   select x.value;
        }

        /// <summary>
        /// Unlike IsNullOrEmpty, these emptiness checks do not test for null, so a null collection
        /// throws.
        /// </summary>
        public static bool IsEmpty<T>(this ICollection<T> collection)
        {
            return collection.Count == 0;
        }
        public static bool IsNotEmpty<T>(this ICollection<T> collection)
        {
            return IsEmpty(collection) == false;
        }
        public static bool IsEmpty<T>(this IEnumerable<T> collection)
        {
            return collection.Any() == false;
        }

        public static bool IsNotEmpty<T>(this IEnumerable<T> collection)
        {
            return IsEmpty(collection) == false;
        }

        /// <summary>
        /// A null comparer makes the HashSet use the default equality comparer.
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> source,
                                               IEqualityComparer<T> comparer = null)
        {
            return new HashSet<T>(source, comparer);
        }

        /// <summary>
        /// Returns true only if every item was new. The &amp; operator evaluates both sides, so
        /// every item is still added after a duplicate: set {1} plus [1,2] returns false and leaves
        /// {1,2}.
        /// </summary>
        public static bool AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
        {
            var state = true;

            foreach (var item in items)
            {
                state &= set.Add(item);
            }

            return state;
        }

        /// <summary>
        /// Each Add raises its own CollectionChanged notification.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> observableCollection, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                observableCollection.Add(item);
            }
        }

        /// <summary>
        /// Remove takes out only the first equal occurrence, and items that are absent are skipped
        /// silently.
        /// </summary>
        public static void RemoveRange<T>(this ObservableCollection<T> observableCollection, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                observableCollection.Remove(item);
            }
        }

        /// <summary>
        /// OrderBy is a stable sort. Each item is then moved from its current index to its target
        /// index, so observers get Move notifications. Example: [c,a,b] becomes [a,c,b] when a
        /// moves to 0, then [a,b,c] when b moves to 1, and c is already at 2.
        /// </summary>
        public static void Sort<T, K>(this ObservableCollection<T> collection, Func<T, K> orderingFunc)
        {
            var sortedCollection = collection.OrderBy(orderingFunc).ToList();

            for (var indexToMoveTo = 0; indexToMoveTo < sortedCollection.Count; indexToMoveTo++)
            {
                collection.Move(collection.IndexOf(sortedCollection[indexToMoveTo]), indexToMoveTo);
            }
        }

        /// <summary>
        /// Sorts in place by removing each item and inserting it at its sorted index; Remove
        /// matches the first equal element.
        /// </summary>
        public static void Sort<T, K>(this IList<T> collection, Func<T, K> orderingFunc)
        {
            var sortedCollection = collection.OrderBy(orderingFunc).ToList();

            for (var indexToMoveTo = 0; indexToMoveTo < sortedCollection.Count; indexToMoveTo++)
            {
                collection.Remove(sortedCollection[indexToMoveTo]);
                collection.Insert(indexToMoveTo, sortedCollection[indexToMoveTo]);
            }
        }

        public static Queue<T> ToQueue<T>(this IEnumerable<T> items)
        {
            return new Queue<T>(items);
        }

        /// <summary>
        /// Dequeue throws InvalidOperationException on an empty queue; the same queue instance is
        /// returned so calls can be chained.
        /// </summary>
        public static Queue<T> RemoveFirst<T>(this Queue<T> items)
        {
            items.Dequeue();

            return items;
        }

        public static bool SequenceNotEqual<T>(this IEnumerable<T> firstCollection, IEnumerable<T> secondCollection)
        {
            return firstCollection.SequenceEqual(secondCollection) == false;
        }
    }

}
