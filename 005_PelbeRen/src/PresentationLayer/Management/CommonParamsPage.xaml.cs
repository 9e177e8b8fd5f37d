/*
 * A Xamarin.Forms page that binds to a CommonParamsVM built with its Navigation, reloads the
 * parameters on every appearance and passes back presses and switch toggles to that view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Management
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonParamsPage : ContentPage
    {
        CommonParamsVM viewModel;
        public CommonParamsPage()
        {
            InitializeComponent();
            BindingContext = viewModel = new CommonParamsVM(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadCommonParams();
        }

        protected override bool OnBackButtonPressed()
        {
            // Navigation toward ManagementMainPage is requested first, then the base result is
            // returned unchanged.
            viewModel.ReturnToSelectedPage(typeof(ManagementMainPage), Navigation);
            return base.OnBackButtonPressed();
        }

        private void OnToggled(object sender, ToggledEventArgs e)
        {
            // The cast throws if this handler is wired to anything but a Switch.
            Switch myswitch = (Switch)sender;
            viewModel.OnSwichToggled(myswitch);
        }
    }
}
