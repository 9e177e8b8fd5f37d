using System;
using Xamarin.Forms;

namespace Enterprise.Tests.Media
{
    /// <summary>
    /// A section's root page on the device's screen in the app (its resources and services), with fresh
    /// settings: the page shown gets Appearing as navigation changes, as on the device.
    /// </summary>
    public static class OnScreen
    {
        public static NavigationPage Open(Func<Page> root)
        {
            Core.App.Start();
            var app = new PelbeRen.App();
            Core.App.Start();
            var screen = new NavigationPage(root());
            app.MainPage = screen;
            new Host(app);
            return screen;
        }

        class Host : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
        {
            public Host(Application app) => LoadApplication(app);
        }
    }
}
