/*
 * Xamarin.Forms page code that binds a MediaViewModel built from the page's Navigation, and sends
 * a "Media" message on each appearance.
 */
using PelbeRen.PresentationLayer.Media.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Media.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaPage : ContentPage
    {
        private MediaViewModel _viewModel;
        public MediaPage()
        {
            InitializeComponent();
            BindingContext = _viewModel = new MediaViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            // Subscribers to "Media" receive this page as sender, before base.OnAppearing runs.
            MessagingCenter.Send(this, "Media");
            base.OnAppearing();
        }
    }
}
