using System;
using System.Collections.Generic;
using System.Linq;
using PelbeRen;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Droid.Custom;
using PelbeRen.Droid.Device;
using Xamarin.Forms;

namespace Enterprise.Tests.Configuration
{
    /// <summary>A page of the configuration section on the app's screen (Media.OnScreen), the settings file holding the defaults.</summary>
    public static class Section
    {
        public static NavigationPage Open(Func<Page> root)
        {
            Console.SetIn(new System.IO.StringReader(""));
            // The platform part's services (its Dependency attributes are read only by the first lookup, which may
            // have come before the platform started).
            DependencyService.Register<IAppVersionProvider, AppVersionProvider>();
            DependencyService.Register<IIpAddressManager, IpAddressManager>();
            DependencyService.Register<PelbeRen.Droid.Device.DeviceInfo.IDeviceInfo, PelbeRen.Droid.MainActivity>();
            var screen = Media.OnScreen.Open(root);
            new SavingParameters().Execute();
            return screen;
        }

        /// <summary>A tap on the button with the text.</summary>
        public static void Tap(Page page, string text) => ((IButtonController)Elements.All(page).OfType<Button>().First(b => b.Text == text)).SendClicked();

        /// <summary>The cells a list shows (made from its template as the screen makes them).</summary>
        public static T[] Cells<T>(ListView list) where T : Cell => list.TemplatedItems.OfType<T>().ToArray();
    }
}
