using System.Collections.Generic;
using PelbeRen.BussinessLayer.BackButtonHandler;
using PelbeRen.PresentationLayer.Documents.DocumentsMainView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.MainMenu
{
    /// <summary>
    /// Menu główne: każda sekcja otwiera swoją stronę główną jako korzeń własnej nawigacji (PopToRootAsync
    /// i ReturnToSelectedPage w sekcji wracają do niej, wstecz na niej wraca do menu). Strona główna sekcji
    /// zgłasza się komunikatem przy każdym pokazaniu; menu zaznacza wtedy jej pozycję.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {
        readonly List<Frame> entries = new List<Frame>();

        public MainMenuPage()
        {
            InitializeComponent();
            // Sekcje, których strony są w budowie, dopisują się tu, np.:
            // AddSection<DocumentsMainPage>("DOKUMENTY", "Documents");
            AddSection<DocumentsMainPage>("DOKUMENTY", "Documents");
            AddSection<Transmission.Views.TransmissionMainPage>("TRANSMISJA", "TransmissionPage");
            AddSection<Configuration.Views.ConfigurationMainPage>("USTAWIENIA", "Configuration");
            AddSection<Management.ManagementMainPage>("ZARZĄDZANIE", "Management");
            AddSection<Media.Views.MediaPage>("MEDIA", "Media");
            AddSection<PriceCheckerPage.Views.PriceCheckerMainPage>("SPRAWDZANIE CEN", "PriceChecker");
        }

        /// <summary>
        /// Dodaje pozycję sekcji: dotknięcie otwiera nową stronę TPage; komunikat sekcji zaznacza pozycję.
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
        /// Wstecz w menu zamyka aplikację, o ile CloseApp.OnClose na to pozwala.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (CloseApp.OnClose)
                DependencyService.Get<ICloseApp>().ExitApp();
            return true;
        }
    }
}
