using System.Linq;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace Enterprise.Tests.Configuration
{
    /// <summary>
    /// The configuration section as the app shows it: the core started (Core.App), the app's shared
    /// resources, a main page, the services the section's pages ask DependencyService for.
    /// </summary>
    public static class Section
    {
        static Section()
        {
            Core.App.Start();
            DependencyService.Register<SettingsRepository>();
            DependencyService.Register<ColorsRepository>();
            DependencyService.Register<IConstantParametersService, ConstantParametersService>();
            DependencyService.Register<HttpWarehousesViewModel>();
            DependencyService.Register<IAppVersionProvider, Version>();
            var app = new Application();
            foreach (var key in new[] { "BackgroundColor", "TextColor", "PlaceholderColor", "SearchBoxColor", "MenuColor" })
                app.Resources[key] = Color.Gray;
            app.Resources["FrameStyle"] = new Style(typeof(Frame));
            app.Resources["ButtonStyle"] = new Style(typeof(Button));
            Application.Current = app;
            app.MainPage = new NavigationPage(new ContentPage());
        }

        /// <summary>Fresh default settings and session.</summary>
        public static void Start()
        {
            new LoadingParameters().Execute();
            Core.App.Start();
            new SavingParameters().Execute();
        }

        /// <summary>The cells a list shows (made from its template as the screen makes them).</summary>
        public static T[] Cells<T>(ListView list) where T : Cell => list.TemplatedItems.OfType<T>().ToArray();

        class Version : IAppVersionProvider
        {
            public string AppVersion => "1.0";
        }
    }
}
