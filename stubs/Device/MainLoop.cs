// Part of the Device stand-in (the phone): the app's main thread. Work posted to it runs in order on the
// thread that pumps it, and async void work is counted (OperationStarted/OperationCompleted), so the
// phone knows when the app has finished what an action started.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PhoneDevice
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        int _operations;

        public int Operations => Volatile.Read(ref _operations);

        public override void Post(SendOrPostCallback callback, object state) => _queue.Add(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state) => callback(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            _queue.Add(() => { });
        }

        /// <summary>
        /// Runs the next posted work, waiting up to the timeout for it; false when none came.
        /// </summary>
        public bool RunNext(TimeSpan timeout)
        {
            if (!_queue.TryTake(out var work, timeout))
                return false;
            work();
            return true;
        }

        public bool HasWork => _queue.Count > 0;
    }
}
