using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PelbeRen.PresentationLayer.Configuration.ViewModels;

namespace PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldSettingsPage : ContentPage
    {
        private DataFieldSettingsViewModel viewModel;

        public FieldSettingsPage()
        {
            InitializeComponent();
        }

        public FieldSettingsPage(DataFieldSettingsViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = this.viewModel = viewModel;
        }

        private async void DeleteItemClicked(object sender, EventArgs args)
        {
            viewModel.DeleteItemCommand.Execute(null);
            // Leaves the page only after the field is deleted.
            await Navigation.PopAsync();
        }

        private void ItemToggled(object sender, EventArgs e)
        {
            // IsToggled is bound to Length through the converter, so each branch writes a value
            // that converter maps back; switching off seeds the entry with 20.
            if (Switch.IsToggled)
                viewModel.DataStructureParameter.Length = "Oryginalna";
            else viewModel.DataStructureParameter.Length = "20";
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
