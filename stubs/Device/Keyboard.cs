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

        /// <summary>Waits until the main-thread loop runs, runs start there and shows the screen, then feeds each
        /// line of input to a waiting dialog or to the screen (on the main thread) until `quit`, the end of the
        /// input or back closes the app; then stop.</summary>
        public void Run(TextReader input, Screen screen, Action start, Action stop)
        {
            while (!Device.IsInvokeRequired)
                Thread.Sleep(10);
            bool go = OnMainThread(() => { start(); return true; }) && OnMainThread(() => { screen.Refresh(); return true; }, false);
            Device.StartTimer(TimeSpan.FromMilliseconds(200), () => { screen.Sync(); return true; });
            string line;
            while (go && (line = input.ReadLine()) != null)
            {
                if (Give(line))
                    continue;
                go = OnMainThread(() => screen.Handle(line)) && OnMainThread(() => { screen.Refresh(); return true; }, false);
            }
            Give(null);
            stop();
        }

        /// <summary>Runs work on the main thread and waits for it, or until a dialog there waits for a line; then lets the app settle.</summary>
        bool OnMainThread(Func<bool> work, bool settle = true)
        {
            bool result = true;
            var done = new ManualResetEventSlim();
            Device.BeginInvokeOnMainThread(() =>
            {
                try { result = work(); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                finally { done.Set(); }
            });
            WaitHandle.WaitAny(new[] { done.WaitHandle, waiting.WaitHandle });
            if (done.IsSet && settle)
                Thread.Sleep(Settle);
            return result;
        }
    }
}
