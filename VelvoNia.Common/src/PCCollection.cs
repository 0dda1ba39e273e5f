using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VelvoNia.Common
{
    /// <summary>
    /// Helpful when implementing a Producer-Consumer pattern
    /// This collection needs a producer context and consumer context (e.g. background thread)
    /// 
    /// Usage:
    /// 
    /// var collection = new PCCollection< OwnObject >();
    ///
    /// collection.Post( new OwnObject() );
    /// 
    /// collection.TryTake( out var result );
    ///
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public sealed class PCCollection<T> : IProducer<T>, IConsumer<T> where T : class
    {
        #region private members

        private readonly object _lockObject;

        private readonly ConcurrentQueue<T> _queue;

        private bool _completed;

        /// <summary>
        /// Can be used to track the number of produced items
        /// </summary>
        public int ProducedCount { get; private set; }

        /// <summary>
        /// Can be used to track the number of consumed items
        /// </summary>
        public int ConsumedCount { get; private set; }

        #endregion

        /// <summary>
        /// Invoked with the number of items taken, always inside the lock. Handlers must not call
        /// back into this collection from another thread while waiting, or they can deadlock.
        /// </summary>
        public event Action<int> OnTake = (int _) => { };

        #region public methods

        /// <summary>
        /// Initalize a new instance
        /// </summary>
        public PCCollection()
        {
            _lockObject = new object();
            _queue = new ConcurrentQueue<T>();
            _completed = false;
            // Debug
            this.ProducedCount = 0;
            this.ConsumedCount = 0;
        }

        public bool IsEmptyAndCompleted
        {
            get
            {
                lock (_lockObject)
                {
                    return _completed && _queue.Count == 0;
                }
            }
        }

        /// <summary>
        /// A null item is accepted and queued.
        /// </summary>
        public void Post(T item)
        {
            // The completion check is done outside the lock, so a Post racing with Complete can
            // still enqueue one item.
            if (_completed)
                throw new InvalidOperationException();

            lock (_lockObject)
            {
                _queue.Enqueue(item);

                // Debug
                this.ProducedCount += 1;
            }
        }

        /// <summary>
        /// Add a range of items in the target queue
        /// </summary>
        /// <param name="items"></param>
        /// <param name="cancellationToken"></param>
        /// <exception cref="InvalidOperationException">This is thrown if the 
        /// underlying IProducer has been marked as completed.</exception>
        public void PostRange(IEnumerable<T> items, CancellationToken cancellationToken)
        {
            if (_completed)
                throw new InvalidOperationException();

            // The whole range is enqueued under the lock, so consumers never see part of a batch.
            lock (_lockObject)
            {
                foreach (var item in items)
                {
                    // Cancelling mid-loop leaves the items already enqueued in place, while
                    // ProducedCount is not updated for them.
                    cancellationToken.ThrowIfCancellationRequested();

                    _queue.Enqueue(item);
                }

                // Debug
                this.ProducedCount += items.Count();
            }
        }

        /// <summary>
        /// Mark this producer as completed, complete also means no more items can be produced
        /// </summary>
        public void Complete()
        {
            // Only stops new posts. Items already queued can still be taken, and
            // IsEmptyAndCompleted becomes true once they are drained.
            _completed = true;
        }

        /// <summary>
        /// Try to take all items
        /// </summary>
        /// <param name="items"></param>
        /// <returns>True if it was able to get at least one item</returns>
        public bool TryTakeAll(out IEnumerable<T> items)
        {
            lock (_lockObject)
            {
                // The count is captured first so items are drained at most up to what was present.
                var expectedItems = _queue.Count;

                var resultItems = new List<T>();
                for (int i = 0; i < expectedItems; ++i)
                {
                    if (_queue.TryDequeue(out var item))
                    {
                        resultItems.Add(item);
                    }
                }

                // Debug
                this.ConsumedCount += expectedItems;
                // Fires even when zero items were taken.
                OnTake?.Invoke(expectedItems);

                items = resultItems;
                // Returns an empty list, never null, when nothing was taken.
                return resultItems.Count > 0;
            }
        }

        public bool TryTake(out T item)
        {
            lock (_lockObject)
            {
                if (_queue.TryDequeue(out var result))
                {
                    // Debug
                    OnTake?.Invoke(1);

                    item = result;
                    this.ConsumedCount += 1;
                    return true;
                }
            }

            item = default(T);
            return false;
        }

        #endregion
    }
}
