using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PelbeRen.PresentationLayer.MainMenu;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Enterprise.Tests.TransmissionApp
{
    /// <summary>
    /// The Transmission section as the app shows it on the platform (stubs/Android): the app's
    /// resources, the page on screen getting Appearing/Disappearing, taps on the tiles, dialogs
    /// answered by the test's lines and their texts kept in Printed. Settings are set before it opens.
    /// </summary>
    public sealed class Section : ConsoleAnswers
    {
        static readonly Application app;
        public readonly NavigationPage Navigation;

        sealed class Host : FormsAppCompatActivity
        {
            public Host(Application application) => LoadApplication(application);
        }

        /// <summary>Once, before the first section opens: the app as the platform loads it.</summary>
        static Section()
        {
            _ = Core.App.Dir;
            app = new PelbeRen.App();
            new Host(app);
        }

        /// <summary>Call before a test sets its settings: the app's start loads the settings file over them.</summary>
        public static void Load()
        {
        }

        public Section(string answers = "") : base(answers)
        {
            // The main menu's TRANSMISJA entry opens the section as its own navigation.
            var menu = new MainMenuPage();
            app.MainPage = new NavigationPage(menu);
            Tap(menu, "TRANSMISJA");
            Navigation = (NavigationPage)app.MainPage.Navigation.ModalStack.Single();
        }

        public TransmissionMainViewModel ViewModel => (TransmissionMainViewModel)Navigation.RootPage.BindingContext;
        public Page Current => Navigation.CurrentPage;
        public TransmissionViewModel Process => (TransmissionViewModel)Current.BindingContext;

        /// <summary>Taps the page's tile (frame) that shows all the given texts.</summary>
        public void Tap(params string[] texts) => Tap(Navigation.RootPage, texts);

        static void Tap(Page page, params string[] texts)
        {
            var frame = Elements.All(page).OfType<Frame>().Single(f => texts.All(t => Elements.All(f).OfType<Label>().Any(l => l.Text == t)));
            ((TapGestureRecognizer)frame.GestureRecognizers[0]).SendTapped(frame);
        }

        /// <summary>Waits until the transmission page shows the status.</summary>
        public void Status(string status, int milliseconds = 30000)
        {
            Wait.Until(() => Current.BindingContext is TransmissionViewModel vm && vm.TransmissionStatus == status, milliseconds);
        }

        /// <summary>Waits until the transmission page shows its import counts (set last).</summary>
        public void Counted(int milliseconds = 30000)
        {
            Wait.Until(() => Current.BindingContext is TransmissionViewModel vm && vm.NotImportedRecords != "", milliseconds);
        }

        public override void Dispose()
        {
            // Back to the menu.
            app.MainPage.Navigation.PopModalAsync(false).Wait();
            base.Dispose();
        }
    }
}
