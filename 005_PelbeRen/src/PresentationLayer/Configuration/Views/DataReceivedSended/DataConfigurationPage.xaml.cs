using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended.ContentViews;

namespace PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataConfigurationPage : ContentPage
    {
        private DataConfigurationViewModel _viewModel;

        /// <summary>
        /// Both views are built once and swapped in as Content, so each keeps its state between
        /// switches.
        /// </summary>
        ProfilesView profilesView = new ProfilesView();
        WarehouseView warehouseView = new WarehouseView();

        public DataConfigurationPage()
        {
            InitializeComponent();

            _viewModel = new DataConfigurationViewModel(Navigation);

            // Read only at construction, unlike the transmission flag.
            _viewModel.SelectedIndex = (int)ParametersContainer.Instance.Profile.Value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Read on every appearance, not once, so a transmission change made elsewhere switches
            // the view when the user returns.
            _viewModel.TransmissionThroughHttp = (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
            
            if(_viewModel.TransmissionThroughHttp == false)
            {
                Title = "Budowa plików";
                this.Content = profilesView;
                _viewModel.IsDisplayed = false;
            }

            if(_viewModel.TransmissionThroughHttp == true)
            {
                Title = "Magazyn";
                this.Content = warehouseView;
            }
        }
    }
}
