using System.Collections.Generic;
using PelbeRen.BussinessLayer.BackButtonHandler;
using PelbeRen.PresentationLayer.Documents.DocumentsMainView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.MainMenu
{
    /// <summary>
    /// Main menu: each section opens its root page as the root of its own navigation (PopToRootAsync
    /// and ReturnToSelectedPage in the section return to it, back on it returns to the menu). A section's root
    /// page sends its message each time it is shown; the menu then marks its entry.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        readonly List<Frame> entries = new List<Frame>();

        public MainMenuPage()
        {
            InitializeComponent();
            AddSection<DocumentsMainPage>("DOKUMENTY", "Documents");
            AddSection<Transmission.Views.TransmissionMainPage>("TRANSMISJA", "TransmissionPage");
            AddSection<Configuration.Views.ConfigurationMainPage>("USTAWIENIA", "Configuration");
            AddSection<Management.ManagementMainPage>("ZARZĄDZANIE", "Management");
            AddSection<Media.Views.MediaPage>("MEDIA", "Media");
            AddSection<PriceCheckerPage.Views.PriceCheckerMainPage>("SPRAWDZANIE CEN", "PriceChecker");
        }

        /// <summary>
        /// Adds a section's entry: a tap opens a new TPage; the section's message marks the entry.
        /// </summary>
        void AddSection<TPage>(string text, string message) where TPage : Page, new()
        {
            var entry = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameStyle"],
                Content = new Label { Text = text, FontAttributes = FontAttributes.Bold, FontSize = 20, TextColor = (Color)Application.Current.Resources["TextColor"] }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (sender, e) => await Navigation.PushModalAsync(new NavigationPage(new TPage()) { BarBackgroundColor = Color.FromHex("#FF9800") });
            entry.GestureRecognizers.Add(tap);
            entries.Add(entry);
            Sections.Children.Add(entry);
            MessagingCenter.Subscribe<TPage>(this, message, page =>
            {
                foreach (var other in entries)
                    other.BackgroundColor = (Color)Application.Current.Resources["FrameBackgroundColor"];
                entry.BackgroundColor = (Color)Application.Current.Resources["MenuColor"];
            });
        }

        /// <summary>
        /// Back on the menu closes the app, as far as CloseApp.OnClose allows it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (CloseApp.OnClose)
                DependencyService.Get<ICloseApp>().ExitApp();
            return true;
        }
    }
}
