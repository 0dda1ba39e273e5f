// A stand-in for the phone's main (UI) thread: one thread that runs posted work in order, with a
// SynchronizationContext so that awaits in the app's code come back to it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Quality.Host
{
    public class UiThread : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<(Action Action, bool Quiet)> _queue = new BlockingCollection<(Action, bool)>();
        private readonly Thread _thread;
        private readonly Action<Exception> _crashed;
        private int _operations;
        private int _running;
        private long _lastWork = Environment.TickCount64;

        public UiThread(Action<Exception> crashed)
        {
            _crashed = crashed;
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>True when no work is queued or running, no async void method of the app is unfinished,
        /// and nothing ran for the given time.</summary>
        public bool IsIdle(int quietMilliseconds) => _queue.Count == 0 && _running == 0 && Volatile.Read(ref _operations) <= 0
            && Environment.TickCount64 - Interlocked.Read(ref _lastWork) >= quietMilliseconds;

        public void Post(Action action, bool quiet = false)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add((action, quiet));
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the function on the UI thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> function, bool quiet = false)
        {
            if (IsCurrent)
                return function();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, quiet);
                done.Wait();
            }
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (action, quiet) in _queue.GetConsumingEnumerable())
            {
                Interlocked.Increment(ref _running);
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    _crashed(ex);
                }
                finally
                {
                    if (!quiet)
                        Interlocked.Exchange(ref _lastWork, Environment.TickCount64);
                    Interlocked.Decrement(ref _running);
                }
            }
        }

        public void Dispose() => _queue.CompleteAdding();
    }
}
