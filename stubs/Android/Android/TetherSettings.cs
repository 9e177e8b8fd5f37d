// Stand-in for the system settings screen of USB tethering (com.android.settings.TetherSettings),
// which the app opens by its component name when the device has no connection.
using System;
using Android.OS;

namespace com.android.settings
{
    /// <summary>Shows that the settings screen is open; back closes it (Activity.OnBackPressed).</summary>
    public class TetherSettings : Android.App.Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Console.WriteLine("[Ustawienia] Tethering i przenośny hotspot: włącz tethering przez USB, potem wróć (back).");
        }
    }
}
