/*
 * Hosts the Forms application and serves the same instance as the dependency behind app exit and
 * device information. While the activity is resumed, a nested receiver listens for battery changes
 * and writes the voltage and total RAM into static fields, which BatteryVoltage reads. Before the
 * first broadcast arrives, BatteryVoltage returns just "V". The other information methods query
 * build properties, /proc/meminfo or external storage space afresh on each call.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Xamarin.Forms;
using PelbeRen.BussinessLayer.BackButtonHandler;
using PelbeRen.Droid.Device.DeviceInfo;
using System.Diagnostics;
using Java.Text;
using Android.Util;
using Android.OS.Storage;
using Android.Runtime;
using Acr.UserDialogs;
using Android.Content;
using Android.Support.V7.App;
using Java.Lang.Reflect;
using Java.Lang;
using Java.IO;

[assembly: Dependency(typeof(PelbeRen.Droid.MainActivity))]

namespace PelbeRen.Droid
{
    /// <summary>
    /// Listing ScreenSize and Orientation means those changes do not recreate the activity, so
    /// OnCreate and its initialisation do not run again.
    /// </summary>
    [Activity(Label = "PelbeRen", Theme = "@style/MyTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, ICloseApp, IDeviceInfo
    {
        /// <summary>
        /// The receiver instance is kept so that OnPause can unregister exactly the one that
        /// OnResume registered.
        /// </summary>
        Broadcast broadcast = null;
        IntentFilter voltageIntent = null;

        protected override void OnResume()
        {
            base.OnResume();

            // A new receiver is made on each resume, and OnPause unregisters it and nulls it, so
            // at most one is registered at a time.
            broadcast = new Broadcast();
            voltageIntent = new IntentFilter(Intent.ActionBatteryChanged);
            // Battery-changed is a sticky broadcast, so the receiver gets the current value soon
            // after registering, not only at the next change.
            RegisterReceiver(broadcast, voltageIntent);


        }
        protected override void OnPause()
        {
            if (broadcast != null)
            {
                UnregisterReceiver(broadcast);
                broadcast = null;
            }
            base.OnPause();
        }
        protected override void OnCreate(Bundle bundle)
        {
            // The tab and toolbar layouts have to be set before base.OnCreate so that the
            // AppCompat Forms activity can inflate them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            this.ReadSerialNumberProperty();

            // The current-activity plugin, Forms and UserDialogs are all initialised before
            // LoadApplication, because the App and its dialogs use them from the start.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
            global::Acr.UserDialogs.UserDialogs.Init(this);
            this.RequestedOrientation = ScreenOrientation.Portrait;
            LoadApplication(new App());

        }

        /// <summary>
        /// Calls the hidden SystemProperties.get through Java reflection to read a vendor property,
        /// and swallows any failure, such as a missing class or method.
        /// </summary>
        private void ReadSerialNumberProperty()
        {
            try
            {
                Java.Lang.Class systemPropertiesClass = Java.Lang.Class.ForName("android.os.SystemProperties");
                string serial = ((Java.Lang.String)systemPropertiesClass.GetMethod("get", new Java.Lang.Class[] { Java.Lang.Class.FromType(typeof(Java.Lang.String)) })
                                .Invoke(systemPropertiesClass, new Java.Lang.Object[] { "persist.sys.deviceinfo.serialnumber" })).ToString().Trim();

            }
            catch
            { }
        }

        public void ExitApp()
        {
            // Kills the process at once; no further lifecycle callbacks such as OnPause run.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        public string Producent()
        {
            return Android.OS.Build.Manufacturer.ToUpper();
        }

        public string Kernel()
        {
            // Spaces become underscores, so a value like "Unix 3.18.71" is returned as
            // "Unix_3.18.71".
            string version = System.Environment.OSVersion.VersionString.Replace(' ', '_');
            return version;
        }


        /// <summary>
        /// Reads the first line of /proc/meminfo, which holds a kB figure, and scales it to the
        /// largest unit above 1. On any failure it returns an empty string.
        /// </summary>
        public string Ram()
        {
            RandomAccessFile reader = null;
            string load = null;
            DecimalFormat twoDecimalForm = new DecimalFormat("#.##");
            double totRam = 0;
            string lastValue = "";
            try
            {

                reader = new RandomAccessFile("/proc/meminfo", "r");
                load = reader.ReadLine();

                // Get the Number value from the string
                Java.Util.Regex.Pattern p = Java.Util.Regex.Pattern.Compile("(\\d+)");
                Java.Util.Regex.Matcher m = p.Matcher(load);
                string value = "";
                // Every run of digits is matched and only the last one is kept, so the value is
                // the final number on the line.
                while (m.Find())
                {
                    value = m.Group(1);

                }
                reader.Close();

                totRam = Java.Lang.Double.ParseDouble(value);

                double mb = totRam / 1024.0;
                double gb = totRam / 1048576.0;
                double tb = totRam / 1073741824.0;
                // Each threshold is strictly greater than 1. For example, 3882100 kB gives gb ≈
                // 3.70 and "3.7 GB" (#.## drops trailing zeros), while exactly 1024 kB gives mb =
                // 1 and falls through to "1024 KB".
                if (tb > 1)
                {
                    lastValue = twoDecimalForm.Format(tb) + " TB";
                }
                else if (gb > 1)
                {
                    lastValue = twoDecimalForm.Format(gb) + " GB";
                }
                else if (mb > 1)
                {
                    lastValue = twoDecimalForm.Format(mb) + " MB";
                }
                else
                {
                    lastValue = twoDecimalForm.Format(totRam) + " KB";
                }

            }
            catch
            {

            }
            return lastValue;
        }

        public string AllMemory()
        {
            // Total space of the external public storage root, found by the empty directory name,
            // is integer-divided to MB, so any fraction is truncated.
            return ((Android.OS.Environment.GetExternalStoragePublicDirectory("").TotalSpace / 1024) / 1024).ToString() + "MB";
        }

        public string SerialNumber()
        {
            // Returns the raw build serial, which may be "unknown"; AndroidDevice falls back to
            // the Android ID in that case.
            return Android.OS.Build.Serial;
        }

        public string AppInfo()
        {
            return ("Solrinia_1_00_Android");
        }

        [BroadcastReceiver]
        class Broadcast : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // The voltage extra is in millivolts, so 4200 becomes about 4.2. A missing extra
                // gives "0".
                voltage = (intent.GetIntExtra("voltage", 0) * 0.001).ToString();
                ActivityManager am = context.GetSystemService(Context.ActivityService) as ActivityManager;
                ActivityManager.MemoryInfo mi = new ActivityManager.MemoryInfo();
                am.GetMemoryInfo(mi);
                // The total RAM from ActivityManager is integer-divided to MB and stored in the
                // static field.
                ram = (mi.TotalMem / 1024 / 1024).ToString() + "MB";
            }
        }
        /// <summary>
        /// These fields are static so that the nested receiver can write them without a reference
        /// to the activity.
        /// </summary>
        public static string voltage;
        public static string ram;
        public string BatteryVoltage()
        {
            return voltage+"V";
        }
        public string FreeMemory()
        {
            // Free space on the same storage root, truncated to whole MB in the same way as
            // AllMemory.
            return ((Android.OS.Environment.GetExternalStoragePublicDirectory("").FreeSpace / 1024) / 1024).ToString() + "MB";
        }
    }
}
