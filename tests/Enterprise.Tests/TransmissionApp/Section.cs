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
    public sealed class Section : IDisposable
    {
        static readonly Application app;
        readonly TextReader input = Console.In;
        readonly TextWriter output = Console.Out;
        readonly StringWriter printed = new StringWriter();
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

        public Section(string answers = "")
        {
            Console.SetIn(new StringReader(answers));
            Console.SetOut(printed);
            // The main menu's TRANSMISJA entry opens the section as its own navigation.
            var menu = new MainMenuPage();
            app.MainPage = new NavigationPage(menu);
            Tap(menu, "TRANSMISJA");
            Navigation = (NavigationPage)app.MainPage.Navigation.ModalStack.Single();
        }

        public TransmissionMainViewModel ViewModel => (TransmissionMainViewModel)Navigation.RootPage.BindingContext;
        public Page Current => Navigation.CurrentPage;
        public TransmissionViewModel Process => (TransmissionViewModel)Current.BindingContext;
        public string Printed => printed.ToString();

        /// <summary>Taps the page's tile (frame) that shows all the given texts.</summary>
        public void Tap(params string[] texts) => Tap(Navigation.RootPage, texts);

        static void Tap(Page page, params string[] texts)
        {
            var frame = All<Frame>(page).Single(f => texts.All(t => All<Label>(f).Any(l => l.Text == t)));
            ((TapGestureRecognizer)frame.GestureRecognizers[0]).SendTapped(frame);
        }

        public static IEnumerable<T> All<T>(Element root) where T : Element
        {
            foreach (Element child in ((IElementController)root).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (var inner in All<T>(child))
                    yield return inner;
            }
        }

        public static void Until(Func<bool> condition, int milliseconds = 30000) => Wait.Until(condition, milliseconds);

        /// <summary>Waits until the transmission page shows the status.</summary>
        public void Status(string status, int milliseconds = 30000)
        {
            Until(() => Current.BindingContext is TransmissionViewModel vm && vm.TransmissionStatus == status, milliseconds);
        }

        /// <summary>Waits until the transmission page shows its import counts (set last).</summary>
        public void Counted(int milliseconds = 30000)
        {
            Until(() => Current.BindingContext is TransmissionViewModel vm && vm.NotImportedRecords != "", milliseconds);
        }

        public void Dispose()
        {
            // Back to the menu.
            app.MainPage.Navigation.PopModalAsync(false).Wait();
            Console.SetIn(input);
            Console.SetOut(output);
        }
    }
}
