// Stand-in for Android.Content (Mono.Android): context, intents, broadcast receivers, package facts, resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string InputMethodService = "input_method";

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return new ActivityManager();
                case InputMethodService: return new InputMethodManager();
                default: return null;
            }
        }

        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public PackageManager PackageManager { get; } = new PackageManager();
        /// <summary>The app's package: the name of the program's entry assembly.</summary>
        public string PackageName => (Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
        public Resources Resources { get; } = new Resources();

        /// <summary>Registers a receiver; a sticky broadcast (the battery state) is delivered at once, on the main thread.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (filter.Action != Intent.ActionBatteryChanged)
                return null;
            var intent = new Intent(Intent.ActionBatteryChanged);
            // Battery voltage of this machine (µV in sysfs, mV in the intent); no battery, no extra.
            var dir = "/sys/class/power_supply";
            var file = Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(d => Path.Combine(d, "voltage_now")).FirstOrDefault(File.Exists) : null;
            if (file != null && long.TryParse(File.ReadAllText(file).Trim(), out long microVolts))
                intent.PutExtra("voltage", (int)(microVolts / 1000));
            Xamarin.Forms.Platform.Android.MainThread.BeginInvoke(() => receiver.OnReceive(this, intent));
            return intent;
        }

        /// <summary>Unregisters a receiver; this host keeps none after delivering the sticky broadcast.</summary>
        public void UnregisterReceiver(BroadcastReceiver receiver) { }

        /// <summary>Starts the activity the intent names by class; other components are not on this host.</summary>
        public virtual void StartActivity(Intent intent)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                .FirstOrDefault(t => t.FullName == intent.ClassName && typeof(Activity).IsAssignableFrom(t));
            if (type == null)
                throw new ActivityNotFoundException("No Activity found to handle " + intent.PackageName + "/" + intent.ClassName);
            Activity.Start(type, null);
        }

        public void StartActivity(Type type) => Activity.Start(type, null);
    }

    public class ContentResolver { }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        readonly Dictionary<string, int> extras = new Dictionary<string, int>();

        public Intent() { }
        public Intent(string action) { Action = action; }

        public string Action { get; set; }
        public string PackageName { get; private set; }
        public string ClassName { get; private set; }

        public Intent SetClassName(string packageName, string className)
        {
            PackageName = packageName;
            ClassName = className;
            return this;
        }

        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out int v) ? v : defaultValue;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ClipData : Java.Lang.Object
    {
        public string Label { get; private set; }
        public string Text { get; private set; }
        public static ClipData NewPlainText(string label, string text) => new ClipData { Label = label, Text = text };
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        /// <summary>Version of the program's entry assembly: "major.minor" and the build number.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var v = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0);
            return new PackageInfo { VersionName = v.Major + "." + v.Minor, VersionCode = Math.Max(v.Build, 0) };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>A drawable by resource id; there are no pixels on this host.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceId = id };
    }
}
