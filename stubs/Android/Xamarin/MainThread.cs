// Stand-in for the Android main (UI) thread and its looper, which Xamarin.Forms' Android platform posts to.
// The device program runs the loop (MainThread.Run); until a loop runs, posted work runs at once on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainThread : SynchronizationContext
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static int threadId = -1;

        /// <summary>True while a loop runs and the caller is not on its thread.</summary>
        public static bool IsInvokeRequired => threadId != -1 && Environment.CurrentManagedThreadId != threadId;

        public static void BeginInvoke(Action action)
        {
            if (threadId == -1)
                action();
            else
                queue.Add(action);
        }

        /// <summary>Runs posted work on the calling thread (which becomes the main thread) until cancelled.
        /// An exception thrown by posted work is written to the error output and the loop goes on.</summary>
        public static void Run(CancellationToken cancel)
        {
            threadId = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(new MainThread());
            try
            {
                foreach (var action in queue.GetConsumingEnumerable(cancel))
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine(e); }
                }
            }
            catch (OperationCanceledException) { }
            finally { threadId = -1; }
        }

        public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (!IsInvokeRequired) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                BeginInvoke(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
                if (error != null) throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
