/*
 * Supplies the Android package version to shared code through the Xamarin.Forms DependencyService,
 * built from the package's VersionName and VersionCode.
 */
using Android.Content;
using PelbeRen.Data;

[assembly: Xamarin.Forms.Dependency(typeof(PelbeRen.Droid.Custom.AppVersionProvider))]

namespace PelbeRen.Droid.Custom
{
    public class AppVersionProvider : IAppVersionProvider
    {
        public string AppVersion
        {
            get
            {
                Context context = Android.App.Application.Context;
                // For example, VersionName 1.2 and VersionCode 7 give 1.2.7; the package info is
                // fetched once for each part.
                return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName + "."+ context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
            }
        }
    }
}
