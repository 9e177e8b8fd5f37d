/*
 * Code-behind for the photo preview screen: it stores the navigation and sets the page's binding
 * context to a PhotoPreviewViewModel built from the given image source.
 */
using PelbeRen.PresentationLayer.Media.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Media.Views
{
#pragma warning disable CS0618
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoPreviewPage : ContentPage
    {
        PhotoPreviewViewModel _viewModel;
        private Xamarin.Forms.INavigation navigation;

        public PhotoPreviewPage(ImageSource source, INavigation navigation)
        {
            this.navigation = navigation;
            InitializeComponent();
            // This runs after InitializeComponent, so the controls declared in the page's markup
            // already exist when the binding context is assigned.
            BindingContext = _viewModel = new PhotoPreviewViewModel(source, this.navigation);
        }
    }
#pragma warning restore CS0618
}
