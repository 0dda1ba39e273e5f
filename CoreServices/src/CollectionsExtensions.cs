using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CoreServices
{
	/// <summary>
	/// Helpers for checking, filling, ordering and iterating collections, plus throttled parallel
	/// loops.
	/// </summary>
	public static class CollectionsExtensions
	{
		/// <summary>
		/// Determines whether the <see cref="ICollection{T}"/> is null or contains no elements.
		/// </summary>
		/// <param name="collection">The <see cref="ICollection{T}"/> to check.</param>
		/// <returns>True if the <see cref="ICollection{T}"/> is null or empty.</returns>
		public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
				=> collection == null || collection.Count == 0;

		public static bool IsNotNullOrEmpty<T>(this ICollection<T> collection)
			=> !IsNullOrEmpty(collection);

		/// <summary>
		/// Any() starts enumerating the sequence, so a lazy source runs up to its first element.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
			=> collection == null || !collection.Any();

		public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> collection)
			=> !IsNullOrEmpty(collection);

		/// <summary>
		/// Determines if every element in a sequence does not satisfy a condition.
		/// </summary>
		/// <typeparam name="T">The type of elements in the input collection.</typeparam>
		/// <param name="collection">The collection to apply the predicate to.</param>
		/// <param name="predicate">The predicate to apply to each element.</param>
		public static bool NotAny<T>(this IEnumerable<T> collection, Func<T, bool> predicate)
			=> !collection.Any(predicate);

		/// <summary>
		/// Determines whether the collection is empty (contains no elements).
		/// </summary>
		/// <typeparam name="T">Type of elements in the collection.</typeparam>
		/// <param name="collection">The collection to check.</param>
		/// <returns>True if the collection conatins no elements.</returns>
		public static bool IsEmpty<T>(this ICollection<T> collection) => collection.Count == 0;

		/// <summary>
		/// Determines whether the collection is not empty (contains more than 0 elements).
		/// </summary>
		/// <typeparam name="T">Type of elements in the collection.</typeparam>
		/// <param name="collection">The collection to check.</param>
		/// <returns>True if the collection contains at least one element.</returns>
		public static bool IsNotEmpty<T>(this ICollection<T> collection) => !IsEmpty(collection);

		/// <summary>
		/// Unlike IsNullOrEmpty, a null collection makes Any() throw ArgumentNullException.
		/// </summary>
		public static bool IsEmpty<T>(this IEnumerable<T> collection) => !collection.Any();

		public static bool IsNotEmpty<T>(this IEnumerable<T> collection) => !IsEmpty(collection);

		/// <summary>
		/// Converts the <see cref="IEnumerable{T}"/> to an equivalent <see cref="HashSet{T}"/> and
		/// uses the given comparer for hash equality/comparison
		/// </summary>
		/// <param name="source">The <see cref="IEnumerable{T}"/> to convert.</param>
		/// <param name="comparer">An optional comparer to use to compare items for equality.</param>
		/// <returns>A set of equatable items that are distinct.</returns>
		public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source, IEqualityComparer<TSource> comparer = null)
			=> new HashSet<TSource>(source, comparer);

		/// <summary>
		/// Adds multiple items to the set with each item tested for existence before being added, triggering no exception.
		/// </summary>
		/// <param name="set">The set to which new items may be added.</param>
		/// <param name="items">The items to add.</param>
		public static bool AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
		{
			// Uses &= rather than && so every item is still added after a duplicate. The result is
			// false if any item was already in the set or repeated within items.
			var allAdded = true;
			foreach (var item in items)
			{
				allAdded &= set.Add(item);
			}

			return allAdded;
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
		/// Each item removes only its first equal occurrence. Items not present are ignored.
		/// </summary>
		public static void RemoveRange<T>(this ObservableCollection<T> observableCollection, IEnumerable<T> collection)
		{
			foreach (var item in collection)
			{
				observableCollection.Remove(item);
			}
		}

		/// <summary>
		/// Orders a collection based on the given orderingfunction;
		/// </summary>
		/// <typeparam name="T">The Type of the ObservableCollection</typeparam>
		/// <typeparam name="K">Type of the selected key to order by</typeparam>
		/// <param name="collection">Collection to be sorted</param>
		/// <param name="orderingFunc">The expression to select the key by which should be ordered</param>
		public static void Sort<T, K>(this ObservableCollection<T> collection, Func<T, K> orderingFunc)
		{
			// Moves items into place instead of clearing and re-adding, so the items stay in the
			// collection and only Move notifications are raised.
			var sorted = collection.OrderBy(orderingFunc).ToList();
			for (var i = 0; i < sorted.Count; i++)
			{
				collection.Move(collection.Skip(i).ToList().IndexOf(sorted[i]) + i, i);
			}
		}

		public static string Serialize<T>(this IEnumerable<T> obj) => JsonConvert.SerializeObject(obj);

		/// <summary>
		/// A null item returns the list unchanged. An item not in the list is still inserted at
		/// index 0. Only its first occurrence is removed. The same list is returned for chaining.
		/// </summary>
		public static IList<T> MoveToFirstIndex<T>(this IList<T> collection, T item)
		{
			if (item == null)
			{
				return collection;
			}

			collection.Remove(item);
			collection.Insert(0, item);
			return collection;
		}

		/// <summary>
		/// Visits elements in order until the predicate returns false. That element is the last one
		/// visited.
		/// </summary>
		public static void ForEach<T>(this IList<T> list, Func<T, bool> predicate)
		{
			foreach (var element in list)
			{
				if (!predicate(element))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Awaits each call before starting the next. The first false result stops the loop.
		/// </summary>
		public static async Task ForEachAsync<T>(this IList<T> list, Func<T, Task<bool>> func)
		{
			foreach (var element in list)
			{
				if (!await func(element))
				{
					break;
				}
			}
		}

		#region ForEach Parallelism

		/// <summary>
		/// On iterates a collection in parallel
		/// </summary>
		public static async Task<List<TU>> ForEachParallelLimited<T, TU>(this IEnumerable<T> source, int concurencyLevel, Func<T, Task<TU>> body,
			CancellationToken token = default(CancellationToken))
		{
			// A new semaphore with concurencyLevel slots is created on every call. A negative
			// level throws ArgumentOutOfRangeException.
			var throttler = new SemaphoreSlim(concurencyLevel);

			//make sure to only push things as far ahead as needed
			using (var enumerator = source.GetEnumerator())
			{
				var tasks = new System.Collections.Concurrent.ConcurrentBag<Task<TU>>();
				while (enumerator.MoveNext())
				{
					var element = enumerator.Current;
					// A slot must be free before the next element is read, so at most
					// concurencyLevel bodies run and the source is read only as far as needed.
					// Cancelling here throws OperationCanceledException.
					await throttler.WaitAsync(token);
					tasks.Add(Task.Run(async () =>
					{
						try
						{
							return await body(element).ConfigureAwait(false);
						}
						finally
						{

							// Released in finally so a body that throws still frees its slot.
							throttler.Release();
						}
					}, token));
				}

				// ConcurrentBag does not keep insertion order, so results need not follow source
				// order. WhenAll waits for all tasks and then rethrows their failures.
				var result = new List<TU>(await Task.WhenAll(tasks));
				return result;
			}

		}

		static Dictionary<string, SemaphoreSlim> _forEachParDictionary = new Dictionary<string, SemaphoreSlim>();

		static SemaphoreSlim _key = new SemaphoreSlim(1, 1);

		/// <summary>
		/// Executes a task on a queue
		/// </summary>
		/// <param name="source">Queue of a list for processing</param>
		/// <param name="body">Acction which should be executed for each entry in the queue</param>
		/// <param name="loopKey">Key to identify multiple loops working at the sime time</param>
		/// <returns>Awaitable for the whole while loop</returns>
		public static async Task ForEachParallelLimited<T>(this IEnumerable<T> source, int concurencyLevel, Func<T, Task> body, string loopKey, CancellationToken token = default(CancellationToken))
		{
			// _key serializes the check-and-add on the shared dictionary.
			await _key.WaitAsync(token);
			if (!_forEachParDictionary.ContainsKey(loopKey))
			{
				// The semaphore for a loopKey is created only once. Later calls with the same key
				// reuse it with its first limit, and their concurencyLevel has no effect.
				_forEachParDictionary.Add(loopKey, new SemaphoreSlim(concurencyLevel));
			}
			var throttler = _forEachParDictionary[loopKey];
			_key.Release();

			//make sure to only push things as far ahead as needed
			using (var enumerator = source.GetEnumerator())
			{
				var tasks = new System.Collections.Concurrent.ConcurrentBag<Task>();
				while (enumerator.MoveNext())
				{
					var element = enumerator.Current;
					// Loops sharing a loopKey draw from the same slots, so together they run at
					// most that key's limit.
					await throttler.WaitAsync(token);
					tasks.Add(Task.Run(async () =>
					{
						try
						{
							await body(element).ConfigureAwait(false);
						}
						finally
						{
							// Releasing in finally frees the slot even when the body throws.
							throttler.Release();

						}
					}));
				}

				await Task.WhenAll(tasks);
			}
		}
		#endregion
	}
}
