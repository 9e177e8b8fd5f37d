// Stand-in for Android.App (Mono.Android): activities, the application context, the activity manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute { }

    /// <summary>An activity: the host creates it and runs OnCreate, then OnResume. Back goes to the one below it.</summary>
    public class Activity : Context
    {
        static readonly List<Activity> stack = new List<Activity>();

        /// <summary>The activity on top (the one the user sees); null before the first start.</summary>
        public static Activity Current { get { lock (stack) return stack.LastOrDefault(); } }

        public ScreenOrientation RequestedOrientation { get; set; }
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }

        /// <summary>Starts an activity as the launcher does (e.g. the MainLauncher one): create, OnCreate, OnResume.</summary>
        public static Activity Start(Type type, Bundle bundle)
        {
            var from = Current;
            var activity = (Activity)System.Activator.CreateInstance(type);
            lock (stack)
            {
                // An activity marked NoHistory leaves the stack as soon as it starts another one.
                if (from != null && from.GetType().GetCustomAttributes(typeof(ActivityAttribute), false).OfType<ActivityAttribute>().Any(a => a.NoHistory))
                    stack.Remove(from);
                stack.Add(activity);
            }
            activity.OnCreate(bundle);
            activity.OnResume();
            return activity;
        }

        /// <summary>The back key: by default closes this activity.</summary>
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            IsFinishing = true;
            lock (stack) stack.Remove(this);
        }
    }

    public class Application
    {
        static Context context;
        /// <summary>The application context; the first activity's context, or a plain one.</summary>
        public static Context Context => context ??= (Context)Activity.Current ?? new Context();
    }

    public class ActivityManager
    {
        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
            public long AvailMem { get; set; }
        }

        /// <summary>Reads this machine's /proc/meminfo (values in kB).</summary>
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            foreach (var line in File.Exists("/proc/meminfo") ? File.ReadLines("/proc/meminfo") : Enumerable.Empty<string>())
            {
                var parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2 || !long.TryParse(parts[1], out long kb)) continue;
                if (parts[0] == "MemTotal") outInfo.TotalMem = kb * 1024;
                if (parts[0] == "MemAvailable") outInfo.AvailMem = kb * 1024;
            }
        }
    }
}
