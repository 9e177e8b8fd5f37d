/*
 * Code-behind for a Xamarin.Forms gallery page that binds to a GalleryViewModel, has it load items
 * once on construction and again on every appearance, and forwards item taps to it.
 */
using PelbeRen.PresentationLayer.Media.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Media.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryPage : ContentPage
    {
        GalleryViewModel _viewModel;
        INavigation navigation;
        public GalleryPage(INavigation navigation)
        {
            InitializeComponent();
            
            this.navigation = navigation;
            BindingContext = _viewModel = new GalleryViewModel(this.navigation);

            _viewModel.LoadItems();
        }

        protected override void OnAppearing()
        {
            _viewModel.LoadItems();
            this.InitializeComponent();
        }

        private void FlowListView_FlowItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The sender, which is the list view rather than e.Item, is what gets passed to the
            // view model.
            _viewModel.ShowItemPage(sender);
        }
    }
}
