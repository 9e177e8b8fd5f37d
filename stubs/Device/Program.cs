// Stand-in for the device's start: Android starts the app's MainLauncher activity (found as Android finds it,
// by its Activity attribute) and runs the app's main thread; the console is the screen and the keyboard.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace DeviceHost
{
    public static class Program
    {
        public static void Main()
        {
            // The app's data folder (settings file, database) is there on a device before the app starts.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify));
            var input = Console.In;
            var keyboard = new Keyboard();
            // Acr.UserDialogs' stand-in reads its answers from Console.In: from here on that is the keyboard.
            Console.SetIn(keyboard);
            Run(input, Console.Out, keyboard);
        }

        /// <summary>Starts the app and runs its main thread on the calling thread until the input ends, `quit`, or back closes the app.</summary>
        public static void Run(TextReader input, TextWriter output, Keyboard keyboard)
        {
            var screen = new Screen(output)
            {
                // The back key the pages did not take goes to the activity; when it closes the last one the app ends.
                BackPressed = () =>
                {
                    Activity.Current?.OnBackPressed();
                    return Activity.Current != null;
                }
            };
            var launcher = typeof(PelbeRen.App).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var stop = new CancellationTokenSource();
            new Thread(() =>
            {
                while (!MainThread.IsInvokeRequired)
                    Thread.Sleep(10);
                keyboard.Run(input, screen, () => Activity.Start(launcher, null), stop.Cancel, MainThread.BeginInvoke);
            }) { IsBackground = true }.Start();
            MainThread.Run(stop.Token);
        }
    }
}
