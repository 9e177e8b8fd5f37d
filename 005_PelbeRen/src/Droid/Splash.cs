/*
 * Launcher activity shown with the splash theme that immediately starts MainActivity; NoHistory
 * keeps it off the back stack, so Back does not return to it.
 */
using Android.App;
using Android.OS;

namespace PelbeRen.Droid
{
    [Activity(Theme = "@style/splashTheme", MainLauncher = true, NoHistory = true)]
    public class Splash : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(typeof(MainActivity));
        }
    }
}
