using System.Collections.Generic;

namespace VelvoNia.Common
{
	/// <summary>
	/// Represents an asynchronous consumer, that can be lazily enumerated.
	/// </summary>
	public interface IConsumer<T> where T : class
	{
		/// <summary>
		/// Try to take an item from the <see cref="IProducer{T}"/>, blocking if necesary until an item becomes available.
		/// </summary>
		bool TryTake(out T item);

		/// <summary>
		/// Try to take all items from the <see cref="IProducer{T}"/>, blocking if necesary until any item becomes available.
		/// </summary>
		bool TryTakeAll(out IEnumerable<T> items);

		/// <summary>
		/// True only once the producer has called Complete and no items remain; then TryTake cannot
		/// yield more.
		/// </summary>
		bool IsEmptyAndCompleted { get; }

		/// <summary>
		/// The count of items taken so far; it can be compared with ProducedCount.
		/// </summary>
		int ConsumedCount { get; }
	}
}
