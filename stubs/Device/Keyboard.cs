// Stand-in for the device's keyboard: lines read from the console go to a dialog that reads the console
// itself (Acr.UserDialogs' stand-in reads Console.In, which is this reader) when one waits, else to the screen.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DeviceHost
{
    public sealed class Keyboard : TextReader
    {
        readonly object gate = new object();
        readonly ManualResetEventSlim waiting = new ManualResetEventSlim();
        TaskCompletionSource<string> reader;

        /// <summary>Pause after each line so the work it started can show on the screen before it is printed.</summary>
        public static TimeSpan Settle { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>A dialog reads a line: it waits for the next line typed.</summary>
        public override string ReadLine()
        {
            TaskCompletionSource<string> line;
            lock (gate)
            {
                line = reader = new TaskCompletionSource<string>();
                waiting.Set();
            }
            return line.Task.Result;
        }

        bool Give(string line)
        {
            lock (gate)
            {
                if (reader == null)
                    return false;
                reader.SetResult(line);
                reader = null;
                waiting.Reset();
                return true;
            }
        }

        Action<Action> post;
        ManualResetEventSlim pending;
        bool going = true;

        /// <summary>Runs start on the main thread (post puts work on its loop) and shows the screen, then feeds each
        /// line of input to a waiting dialog or to the screen (on the main thread) until `quit`, the end of the
        /// input or back closes the app; then stop.</summary>
        public void Run(TextReader input, Screen screen, Action start, Action stop, Action<Action> post)
        {
            this.post = post;
            pending = Post(() =>
            {
                start();
                Device.StartTimer(TimeSpan.FromMilliseconds(200), () => { screen.Sync(); return true; });
                return true;
            });
            while (true)
            {
                // The line's work is done (not waiting in a dialog): let the app settle, then print the screen.
                if (WaitHandle.WaitAny(new[] { pending.WaitHandle, waiting.WaitHandle }) == 0)
                {
                    Thread.Sleep(Settle);
                    if (!going)
                        break;
                    if (!waiting.IsSet)
                        WaitHandle.WaitAny(new[] { Post(() => { screen.Refresh(); return true; }).WaitHandle, waiting.WaitHandle });
                }
                var line = input.ReadLine();
                if (line == null)
                    break;
                if (!Give(line))
                    pending = Post(() => screen.Handle(line));
            }
            Give(null);
            stop();
        }

        /// <summary>Puts work on the main thread; the event is set when it is done. False from the work ends the run.</summary>
        ManualResetEventSlim Post(Func<bool> work)
        {
            var done = new ManualResetEventSlim();
            post(() =>
            {
                try { going &= work(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                finally { done.Set(); }
            });
            return done;
        }
    }
}
