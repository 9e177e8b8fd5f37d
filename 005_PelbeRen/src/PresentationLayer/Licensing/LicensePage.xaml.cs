/*
 * Code-behind for a page that passes activation, customization and module codes typed into entries
 * to a view model and awaits its matching confirm step. One view model, made in the constructor,
 * is both field and binding context, and OnAppearing reloads license data from it.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Licensing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePage : ContentPage
    {
        private LicensePageViewModel _viewModel;
        private bool _isBusy;
        public LicensePage()
        {
            InitializeComponent();
            _isBusy = false;
            // The field and the bindings share one instance, so handler updates reach what the
            // page displays.
            BindingContext = _viewModel = new LicensePageViewModel();
        }

        async void ActivationCodeEntry_Completed(object sender, EventArgs e)
        {
            _viewModel.ActivationCode = ((Entry)sender).Text;
            await _viewModel.ExecuteGoToConfirmActivationCodeCommand();
        }

        async void CustomizationCodeEntry_Completed(object sender, EventArgs e)
        {
            _viewModel.CustomizationCode = ((Entry)sender).Text;
            await _viewModel.ExecuteGoToConfirmCustomizationCodeCommand();
            // Runs after the awaited confirm, so the label reflects the code just entered.
            SetCustomizationCodeLabel();
        }

        async void ModulesCodeEntry_Completed(object sender, EventArgs e)
        {
            _viewModel.ModulesCode = ((Entry)sender).Text;
            await _viewModel.ExecuteGoToConfirmModulesCodeCommand();
            // Both module entries are emptied after every confirm.
            ModuleCode.Text = "";
            ModuleCodeNK.Text = "";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.LicenseType = _viewModel.GetLicenseType();
            _viewModel.ActivationCode = _viewModel.GetActivationCode();

            SetCustomizationCodeLabel();
            // The cast throws if Value is null or not a bool.
            _viewModel.CanDisplayKeyboard = (bool)PelbeRen.Configuration.ParametersContainer.Instance.CanDisplayKeyboard.Value;
        }

        private void SetCustomizationCodeLabel()
        {
            // Nothing changes when the code is missing from the list, so earlier label text stays.
            if (_viewModel.CustomizationList.Contains(_viewModel.CustomizationCode))
            {
                CustomizationCodeLabel.Text = "Wersja skastomizowana";
            }
        }
    }
}
