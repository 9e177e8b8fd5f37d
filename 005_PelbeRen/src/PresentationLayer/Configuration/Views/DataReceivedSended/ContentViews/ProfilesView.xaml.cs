using PelbeRen.Configuration;
using PelbeRen.Converters;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.UI;
using PelbeRen.UI.Controls.CutsomRadioButton;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilesView : ContentView
    {
        DataConfigurationViewModel _viewModel;

        public ProfilesView()
        {
            InitializeComponent();
            // The view model is given this view's Navigation.
            BindingContext = _viewModel = new DataConfigurationViewModel(Navigation);
        }

        public ProfilesView(DataConfigurationViewModel viewModel)
		{
			InitializeComponent ();
            BindingContext = _viewModel = new DataConfigurationViewModel(Navigation);
        }

        /// <summary>
        /// Raised by the radio group; the checked button's Id, plus one, is what gets passed on.
        /// </summary>
        void ProfileRadioButton_CheckedChanged(object sender, int e)
        {
            var rb = sender as CustomRadioButton;
            int currentSelectedProfile = (int)ParametersContainer.Instance.Profile.Value;

            // Only a real change reaches the view model: a missing sender, an Id of -1, or the
            // profile already stored in the parameters container is ignored.
            if (rb!= null && rb.Id != -1 && rb.Id != currentSelectedProfile)
                _viewModel.OnCheckedChanged(rb.Id + 1);
        }

    }
}
