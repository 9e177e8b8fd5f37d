using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.ViewModels.Contractors;
using PelbeRen.PresentationLayer.Configuration.ViewModels.Documents;
using PelbeRen.PresentationLayer.Configuration.ViewModels.Products;
using PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    /// <summary>
    /// Holds the data-exchange profile choice and opens the import/export screens for products,
    /// contractors and documents.
    /// </summary>
    public class DataConfigurationViewModel : ConfigurationBaseViewModel
    {
        public Command GetProductsCommand { get; set; }
        public Command GetContractorsCommand { get; set; }
        public Command GetDocumentsCommand { get; set; }
        public Command SendDocumentsCommand { get; set; }
        public Command SelectProfileCommand { get; set; }
        private INavigation _navigation;
        private Dictionary<int, string> _selectedProfile;
        private int _selectedIndex;


        public DataConfigurationViewModel(INavigation navigation)
        {
            _navigation = navigation;
            PopulateProfileRadioButton();
            GetProductsCommand = new Command(async () => await ExecuteGetProductsCommand());
            GetContractorsCommand = new Command(async () => await ExecuteGetContractorsCommand());
            GetDocumentsCommand = new Command(async () => await ExecuteGetDocumentsCommand());
            SendDocumentsCommand = new Command(async () => await ExecuteSendDocumentsCommand());
            SelectProfileCommand = new Command(async () => await ExecuteSelectProfileCommand());
        }

        private async Task ExecuteSelectProfileCommand()
        {
            IsDisplayed = !IsDisplayed;
        }

        private async Task ExecuteSendDocumentsCommand()
        {
            // True marks the page as the upload (send) direction; the three receive screens pass
            // false.
            var parametersForPage = new DocumentsSendedDataViewModel(true);
            await _navigation.PushAsync(new ReceivedSendedDataConfigurationPage(parametersForPage));
        }

        private async Task ExecuteGetDocumentsCommand()
        {
            var parametersForPage = new DocumentsRecievedDataViewModel(false);
            await _navigation.PushAsync(new ReceivedSendedDataConfigurationPage(parametersForPage));
        }

        private async Task ExecuteGetContractorsCommand()
        {
            var parametersForPage = new ContractorsReceivedDataViewModel(false);
            await _navigation.PushAsync(new ReceivedSendedDataConfigurationPage(parametersForPage));
        }

        private async Task ExecuteGetProductsCommand()
        {
            var parametersForPage = new ProductsReceivedDataViewModel(false);
            await _navigation.PushAsync(new ReceivedSendedDataConfigurationPage(parametersForPage));
        }

        /// <summary>
        /// The keys 1 to 7 are the Ids of the radio buttons. OnCheckedChanged receives one of these
        /// keys and uses it to look up Profiles.ProfilesList by Id.
        /// </summary>
        private void PopulateProfileRadioButton()
        {
            _selectedProfile = new Dictionary<int, string>();
            _selectedProfile.Add(1, "Domyślny");
            _selectedProfile.Add(2, "Inwentaryzator");
            _selectedProfile.Add(3, "Manager SGT");
            _selectedProfile.Add(4, "Managert OPT");
            _selectedProfile.Add(5, "PC-Market(ScanPal2)");
            _selectedProfile.Add(6, "SmallBuissnes(Novimag)");
            _selectedProfile.Add(7, "KC Firma");
            // The stored Profile value becomes the initially selected index of the radio group.
            this.SelectedIndex = (int) ParametersContainer.Instance.Profile.Value;
        }

        /// <summary>
        /// Copies each import/export format and separator from the chosen profile into the shared
        /// parameters, then saves them all at once.
        /// </summary>
        public void OnCheckedChanged(int index)
        {
            // The index must match an Id in Profiles.ProfilesList; each line repeats the same
            // lookup.
            ParametersContainer.Instance.ProductsReceivedData.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().ProductReceivedData.Value;
            ParametersContainer.Instance.ProductsDownloadSeparator.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().ProductsDownloadSeparator;
            ParametersContainer.Instance.DocumentsReceivedData.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().DocumentReceivedData.Value;
            ParametersContainer.Instance.DocumentsDownloadSeparator.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().DocumentsDownloadSeparator;
            ParametersContainer.Instance.DocumentsSendedData.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().DocumentsSendedData.Value;
            ParametersContainer.Instance.DocumentsUploadSeparator.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().DocumentsUploadSeparator;
            ParametersContainer.Instance.ContractorReceivedData.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().ContractorReceivedData.Value;
            ParametersContainer.Instance.ContractorDownloadSeparator.Value = Profiles.ProfilesList.Where(x => x.Id == index).FirstOrDefault().ContractorDownloadSeparator;
            // The profile is stored as index - 1, so the dictionary key 1 is saved as 0. The value
            // read back in PopulateProfileRadioButton is this stored number.
            ParametersContainer.Instance.Profile.Value = index - 1;
            // Saving comes last so all eight values and the profile are written together.
            SaveParametersCommand.Execute(null);
        }

        public Dictionary<int, string> SelectedProfile
        {
            get { return _selectedProfile; }
            set
            {
                SetProperty(ref _selectedProfile, value);
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetProperty(ref _selectedIndex, value);
            }
        }
    }
}
