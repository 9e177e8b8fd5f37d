using PelbeRen.Data;
using Android.Provider;

namespace PelbeRen.Droid
{
    /// <summary>
    /// Provides the device identifier: the build serial when the system reports one, otherwise the
    /// Android ID.
    /// </summary>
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
