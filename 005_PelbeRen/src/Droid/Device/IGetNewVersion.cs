/*
 * Declares a parameterless GetNewVersion operation for Android code to implement.
 */
using Android.Content;
using Android.Net.Wifi;
using Xamarin.Forms.Internals;

namespace PelbeRen.Droid.Device
{
    public interface IGetNewVersion
    {
        void GetNewVersion();
    }
}
