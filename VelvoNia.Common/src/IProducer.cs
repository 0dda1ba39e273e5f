using System.Collections.Generic;
using System.Threading;

namespace VelvoNia.Common
{
	/// <summary>
	/// Represents an asynchronous producer, that can be lazily enumerated.
	/// </summary>
	public interface IProducer<in T> where T : class
	{
		/// <summary>
		/// Publish a new object to the asynchronous producer.
		/// </summary>
		void Post(T item);

		/// <summary>
		/// Publish a range of new objects to the asynchronous producer.
		/// </summary>
		void PostRange(IEnumerable<T> items, CancellationToken cancellationToken);

		/// <summary>
		/// Terminate the asynchronous producer's production.
		/// </summary>
		void Complete();

		/// <summary>
		/// Items posted so far; after Complete, the consumer is done when ConsumedCount reaches
		/// this value.
		/// </summary>
		int ProducedCount { get; }
	}
}
