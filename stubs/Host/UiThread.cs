// The phone's UI thread: one thread with a dispatch queue. It also tells when the app has settled
// after a touch: nothing queued, and no async void work (commands, handlers) still running.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace TalroNor.Host
{
    public class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;
        private int _outstanding, _running;
        private long _lastActivity;
        private readonly Stopwatch _clock = Stopwatch.StartNew();

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Set when the app waits for the user (a dialog or a popup is up).</summary>
        public Func<bool> WaitingForUser = () => false;

        public Action<Exception> Crashed = ex => Console.WriteLine("! " + ex);

        private void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref _running, 1);
                try { action(); }
                catch (Exception ex) { Crashed(ex); }
                finally
                {
                    Interlocked.Exchange(ref _lastActivity, _clock.ElapsedMilliseconds);
                    Interlocked.Exchange(ref _running, 0);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent) d(state);
            else Invoke(() => d(state));
        }

        public override void OperationStarted() => Interlocked.Increment(ref _outstanding);
        public override void OperationCompleted() => Interlocked.Decrement(ref _outstanding);
        public override SynchronizationContext CreateCopy() => this;

        public void Enqueue(Action action)
        {
            Interlocked.Exchange(ref _lastActivity, _clock.ElapsedMilliseconds);
            _queue.Add(action);
        }

        /// <summary>Runs the action on the UI thread and waits for it (not for what it starts).</summary>
        public void Invoke(Action action)
        {
            if (IsCurrent) { action(); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() => { try { action(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
        }

        /// <summary>Async void work still running; taken before a touch, it is the baseline that
        /// WaitIdle compares with, so that work left waiting earlier does not count.</summary>
        public int Outstanding => Volatile.Read(ref _outstanding);

        /// <summary>Waits until the app has settled: the queue is empty and either no async work
        /// started since the baseline is outstanding, or it has been quiet for a while (work waiting
        /// on the user or the network).</summary>
        public void WaitIdle(int baseline = 0, int quietMs = 3000, int maxMs = 30000)
        {
            var start = _clock.ElapsedMilliseconds;
            while (_clock.ElapsedMilliseconds - start < maxMs)
            {
                Thread.Sleep(10);
                if (_queue.Count > 0 || Volatile.Read(ref _running) == 1) continue;
                var quiet = _clock.ElapsedMilliseconds - Interlocked.Read(ref _lastActivity);
                if (Volatile.Read(ref _outstanding) <= baseline ? quiet >= 60 : quiet >= quietMs || (quiet >= 150 && WaitingForUser()))
                    return;
            }
        }
    }
}
