/*
 * Backs the transmission main page: the constructor binds a view model that shares the page's
 * Navigation, and each appearance reloads that model's state from TempSettings and
 * ParametersContainer, then broadcasts a "TransmissionPage" message.
 */
using System;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.ChoosingDocumentType;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Transmission.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransmissionMainPage : ContentPage
    {
        TransmissionMainViewModel _viewModel;
        public TransmissionMainPage()
        {
            InitializeComponent();

            // The same instance is kept in _viewModel so OnAppearing can update the bound
            // properties directly.
            BindingContext = _viewModel = new TransmissionMainViewModel(Navigation);
        }
        protected override void OnAppearing()
        {
            // Content is visible only while work is not blocked.
            _viewModel.IsVisiblee = TempSettings.IsBlockedWork == false;
            TempSettings.GetLoginPopup(false);
            // The parameter value must hold a boxed bool, because a null or any other type makes
            // this cast throw.
            _viewModel.TransmissionThroughHttp = (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
            _viewModel.IsClickable = _viewModel.CheckIfClickable();
            MessagingCenter.Send<TransmissionMainPage>(this, "TransmissionPage");
            TempSettings.AddDocumentTypeInTransmissionPage = true;
            _viewModel.PobierzTowaryInfo = (string)ParametersContainer.Instance.DownloadProductsInfo.Value;
            _viewModel.PobierzKontrahentowInfo = (string)ParametersContainer.Instance.DownloadContractorsInfo.Value;
            base.OnAppearing();
        }
        public async void DownloadDocuments_Tapped(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new DocumentTypePage());
        }
    }
}
