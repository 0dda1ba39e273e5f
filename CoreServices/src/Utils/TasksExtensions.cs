using System;
using System.Threading;
using System.Threading.Tasks;

namespace CoreServices.Utils
{
    /// <summary>
    /// Lets an awaited task be abandoned after a deadline without stopping the underlying work.
    /// </summary>
    public static class TasksExtensions
    {
        /// <summary>
        /// Returns a proxy that faults with TimeoutException once the timeout elapses first;
        /// otherwise it mirrors the source task's outcome. Timeout.Infinite (-1) returns the
        /// original task unchanged.
        /// </summary>
        public static Task TimeoutAfter(this Task task, int millisecondsTimeout)
        {
            // Short-circuit #1: infinite timeout or task already completed
            if (task.IsCompleted || (millisecondsTimeout == Timeout.Infinite))
            {
                // Either the task has already completed or timeout will never occur.
                // No proxy necessary.
                return task;
            }

            // tcs.Task will be returned as a proxy to the caller
            var tcs = new TaskCompletionSource<VoidTypeStruct>();

            // Short-circuit #2: zero timeout
            if (millisecondsTimeout == 0)
            {
                // We've already timed out.
                tcs.SetException(new TimeoutException());
                return tcs.Task;
            }

            // Set up a timer to complete after the specified timeout period
            var timer = new Timer(state =>
            {
                // Recover your state information
                var myTcs = (TaskCompletionSource<VoidTypeStruct>)state;

                // Fault our proxy with a TimeoutException
                myTcs.TrySetException(new TimeoutException());

                // TrySetException is used because the continuation may already have completed the
                // proxy; if the timer fires late, the call does nothing.
                return;
            }, tcs, millisecondsTimeout, Timeout.Infinite);

            // Wire up the logic for what happens when source task completes
            task.ContinueWith((antecedent, state) =>
              {
                // Recover our state data
                var tuple = (Tuple<Timer, TaskCompletionSource<VoidTypeStruct>>)state;

                // Cancel the Timer
                tuple.Item1.Dispose();

                // Marshal results to proxy
                MarshalTaskResults(antecedent, tuple.Item2);

                // Disposing the timer stops a late timeout from being raised. If the timer has
                // already fired, the proxy is already faulted and the Try* calls in
                // MarshalTaskResults do nothing.
                return;
            },
                // You need to pass your state to the
                // antecedent/continuation. You can
                // use a tuple when you have more than one
                // piece of state to pass; otherwise just
                // pass the state object itself
                Tuple.Create(timer, tcs),
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously,
                TaskScheduler.Default
            );

            // The source task keeps running after a timeout; only the proxy reports the timeout.
            return tcs.Task;
        }

        /// <summary>
        /// Copies the finished source task's state onto the proxy. Only the first completion wins
        /// because every call is a Try* call.
        /// </summary>
        internal static void MarshalTaskResults<TResult>(
                Task source, TaskCompletionSource<TResult> proxy)
        {
            switch (source.Status)
            {
                case TaskStatus.Faulted:
                    // source.Exception is the AggregateException, so awaiting the proxy surfaces
                    // its first inner exception.
                    proxy.TrySetException(source.Exception);
                    break;
                case TaskStatus.Canceled:
                    proxy.TrySetCanceled();
                    break;
                case TaskStatus.RanToCompletion:
                    // A non-generic Task yields default(TResult) instead of a result.
                    Task<TResult> castedSource = source as Task<TResult>;
                    proxy.TrySetResult(
                        castedSource == null ? default(TResult) : // source is a Task
                            castedSource.Result); // source is a Task<TResult>
                    break;
            }
        }
    }
}
