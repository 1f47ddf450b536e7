// Stands in for the Android head's main (UI) thread and its looper: one thread with a work queue and a
// SynchronizationContext, so BeginInvokeOnMainThread work and async continuations run there.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Phone
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue =
            new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        volatile bool busy;
        long lastActivity = Environment.TickCount64;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI thread" };
            thread.Start();
        }

        /// <summary>Exceptions that escaped a piece of UI work (on a phone they would crash the app).</summary>
        public event Action<Exception> Crashed;

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>True when no work is queued or running.</summary>
        public bool IsIdle => queue.Count == 0 && !busy;

        public long LastActivity => Interlocked.Read(ref lastActivity);

        /// <summary>
        /// Returns this same context, where the base SynchronizationContext returns a new plain
        /// one, so a copy still posts to this thread's queue.
        /// </summary>
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// The base class hands posted work to the thread pool; here it is queued for the one UI
        /// thread, in posting order.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Exchange(ref lastActivity, Environment.TickCount64);
            queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            if (error != null)
                throw new AggregateException(error);
        }

        public void Post(Action action) => Post(_ => action(), null);

        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Send(_ => result = func(), null);
            return result;
        }

        public void Invoke(Action action) => Send(_ => action(), null);

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in queue.GetConsumingEnumerable())
            {
                busy = true;
                try
                {
                    callback(state);
                }
                catch (Exception ex)
                {
                    Crashed?.Invoke(ex);
                }
                finally
                {
                    busy = false;
                    Interlocked.Exchange(ref lastActivity, Environment.TickCount64);
                }
            }
        }
    }
}
