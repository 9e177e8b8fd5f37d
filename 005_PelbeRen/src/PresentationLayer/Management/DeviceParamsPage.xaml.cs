/*
 * A page that hands its navigation to a new view model, reloads device parameters from it whenever
 * shown, and passes back-button presses and switch toggles to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Management
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceParamsPage : ContentPage
    {
        DeviceParamsVM viewModel;
        public DeviceParamsPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new DeviceParamsVM(Navigation);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just once, so returning to the page reloads the
            // parameters.
            viewModel.LoadDeviceParams();
        }

        protected override bool OnBackButtonPressed()
        {
            viewModel.ReturnToSelectedPage(typeof(ManagementMainPage), Navigation);
            // The base result is still returned, so the default back handling decides whether the
            // press is consumed.
            return base.OnBackButtonPressed();
        }

        void OnToggled(object sender, ToggledEventArgs e)
        {
            // The cast throws if this handler is attached to anything other than a Switch.
            Switch evenner = (Switch)sender;
            viewModel.OnSwichToggled(evenner);

        }

    }
}
