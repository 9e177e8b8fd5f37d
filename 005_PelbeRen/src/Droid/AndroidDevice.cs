/*
 * Provides a device identifier to the Forms dependency service: the build serial when it is not
 * "unknown", otherwise the secure Android ID read through the Forms context's content resolver.
 */
using PelbeRen.Data;
using Android.Provider;

[assembly: Xamarin.Forms.Dependency(typeof(PelbeRen.Droid.AndroidDevice))]

namespace PelbeRen.Droid
{
    public class AndroidDevice : IDevice
    {
        public string GetIdentifier()
        {
            string serial;
            if (Android.OS.Build.Serial != "unknown")
                serial = Android.OS.Build.Serial;
            else
                serial = Settings.Secure.GetString(Xamarin.Forms.Forms.Context.ContentResolver, Settings.Secure.AndroidId);
            return serial;
        }
    }
}
