// Stand-in for the Silverlight plug-in runtime: the UI thread's dispatcher and its SynchronizationContext.
namespace System.Windows.Threading
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// In this stub the Dispatcher is itself the SynchronizationContext, and BeginInvoke returns
    /// nothing. In Silverlight a DispatcherSynchronizationContext wraps the Dispatcher, and
    /// BeginInvoke returns a DispatcherOperation.
    /// </summary>
    public sealed class Dispatcher : SynchronizationContext
    {
        private readonly Queue<Action> queue = new Queue<Action>();
        private int outstanding;

        public void BeginInvoke(Action a)
        {
            this.Post(state => a(), null);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (this.queue)
            {
                this.queue.Enqueue(() => d(state));
                Monitor.Pulse(this.queue);
            }
        }

        public override void OperationStarted()
        {
            lock (this.queue)
            {
                this.outstanding++;
            }
        }

        public override void OperationCompleted()
        {
            lock (this.queue)
            {
                this.outstanding--;
                Monitor.Pulse(this.queue);
            }
        }

        // Runs queued work until nothing is queued and no asynchronous operation is outstanding.
        internal void Run(Action<Exception> onError)
        {
            while (true)
            {
                Action next;
                lock (this.queue)
                {
                    while (this.queue.Count == 0 && this.outstanding > 0)
                    {
                        Monitor.Wait(this.queue);
                    }
                    if (this.queue.Count == 0)
                    {
                        return;
                    }
                    next = this.queue.Dequeue();
                }
                try
                {
                    next();
                }
                catch (Exception exception)
                {
                    onError(exception);
                }
            }
        }
    }
}
