using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.UI.Controls.CutsomRadioButton;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarehouseView : ContentView
    {
        private WarehouseSelectionViewModel _viewModel;

        public WarehouseView()
        {
            InitializeComponent ();
            this.BindingContext = (_viewModel = new WarehouseSelectionViewModel());
        }

        /// <summary>
        /// Runs on every check change in the radio group; an Id of -1 or a sender that is not a
        /// CustomRadioButton is ignored, so nothing is stored or saved for it.
        /// </summary>
        private void WarehouseRadioButton_CheckedChanged(object sender, int e)
        {
            var selectedRadioButton = sender as CustomRadioButton;
            if (selectedRadioButton == null || selectedRadioButton.Id == -1)
            {
                return;
            }
            // The description is stored next to the value so the chosen warehouse's text is kept
            // with its Id. Saving runs after both are set.
            ParametersContainer.Instance.SelectWarehose.Value = selectedRadioButton.Id;
            ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.Description = selectedRadioButton.Text;
            _viewModel.SelectedIndex = (int) ParametersContainer.Instance.SelectWarehose.Value;
            new SavingParameters().Execute();
        }
    }
}
