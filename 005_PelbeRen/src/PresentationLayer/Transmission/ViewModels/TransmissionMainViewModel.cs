/*
 * Backs the transmission menu. Each command checks the transport mode, permissions and connection
 * before pushing either a page that runs a download or the document selection page. In HTTP mode,
 * contractor and product downloads first show the login popup and stop if work is blocked or the
 * restriction list names that action. Otherwise the device must be connected or USB-tethered, and
 * if it is neither, Android's tethering settings open instead. A separate command fetches
 * contractor group definitions over HTTP, stores them in TempSettings and replaces the matching
 * settings rows.
 */
using Android.Content;
using Java.Util;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using SettingsRepository = PelbeRen.Repository.Repositories.SettingsRepository;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    public class TransmissionMainViewModel : BaseViewModel
    {
        private INavigation _navigation;
        private string pobierzTowaryInfo;
        public string PobierzTowaryInfo {
                get { return pobierzTowaryInfo; }
                set { SetProperty(ref pobierzTowaryInfo, value); }
        }

        private string pobierzKontrahentowInfo;
        public string PobierzKontrahentowInfo
        {
            get { return pobierzKontrahentowInfo; }
            set { SetProperty(ref pobierzKontrahentowInfo, value); }
        }

        private bool _isClickable;
        public bool IsClickable
        {
            get { return _isClickable; }
            set
            {
                SetProperty(ref _isClickable, value);
            }
        }

        private bool pobDokVisible;
        public bool PobDokVisible {
            get {
                return pobDokVisible;
            }
            set {
                SetProperty(ref pobDokVisible, value);
            }
        }

        public Command DownloadProductsCommand { get; set; }
        public Command UploadDocumentsCommand { get; set; }
        public Command DownloadDocumentsCommand { get; set; }
        public Command DownloadContractorsCommand { get; set; }
        public Command GetWorkContext { get; set; }
        public Command GetAdminLogin { get; set; }

        /// <summary>
        /// Command takes a plain Action, so each async lambda is fire-and-forget. The command
        /// returns at the first await, and a later exception is not seen by the command.
        /// </summary>
        public TransmissionMainViewModel(INavigation navigation)
        {
            _navigation = navigation;
            DownloadProductsCommand = new Command(async () => await ExecuteDownloadProductsCommand());
            UploadDocumentsCommand = new Command(async () => await ExecuteUploadDocumentsCommand());
            DownloadDocumentsCommand = new Command(async () => await ExecuteDownloadDocumentsCommand());
            DownloadContractorsCommand = new Command(async () => await ExecuteDownloadContractorsCommand());
            GetWorkContext = new Command(async () => await ExecuteGetWorkContextCommand());
            GetAdminLogin = new Command( () =>  ExecuteGetAdminLoginCommand());
            
            // The document download button is shown only when TransmissionThroughHttp is false,
            // and that value must be a bool.
            PobDokVisible = !(bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
        }

        /// <summary>
        /// This constructor leaves _navigation and every command unset.
        /// </summary>
        public TransmissionMainViewModel() { }

        /// <summary>
        /// This is the only call that passes true to GetLoginPopup; every other command passes
        /// false.
        /// </summary>
        void ExecuteGetAdminLoginCommand()
        {
            TempSettings.GetLoginPopup(true);
        }

        async Task ExecuteGetWorkContextCommand()
        {
            TempSettings.GetLoginPopup(false);
            // IsBlockedWork is checked right after the popup, so a blocked session never reaches
            // the server.
            if (TempSettings.IsBlockedWork) return;

            ServerName = (string)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (string)ParametersContainer.Instance.PortNumber.Value;

            // The host and port read above fill a fixed Novi/WorkSettings path over plain http.
            string address = $"http://{ServerName}:{PortNumber}/Novi/WorkSettings";
            // When IsCanLogin returns false, no request is made and only the warning in the final
            // else is shown.
            if (TempSettings.IsCanLogin(ServerName,PortNumber, false))
            {
                // The flag is set before the request and cleared after whichever of the three
                // outcomes is shown.
                TempSettings.WaitingForNoviSerwisAnswer = true;

                var response = await getWorkContextGettHttpResult<WorkSettings>(address);

                if (response != null && !response.isError)
                {
                    TempSettings.ContractorsType = response.KindOfContractor;
                    TempSettings.contractorTypeGetFirstIdx = response.FirstIdx;
                    TempSettings.isShowContractorsGroupOfline = response.isShowContractorsGroupOffline;

                    // One ContractorType row is added per group, with Item1 to Item3 copied into
                    // Value1 to Value3. For example, three groups with FirstIdx 0 give five rows:
                    // three group rows, the first-index row and the offline flag.
                    List<Settings> settingsKindOfKontrahents = new List<Settings>();
                    foreach (var element in response.KindOfContractor)
                    {
                        settingsKindOfKontrahents.Add(
                            new Settings()
                            {
                                Property = "ContractorType",
                                Value1 = element.Item1,
                                Value2 = element.Item2,
                                Value3 = element.Item3
                            }
                            );
                    }

                    // A FirstIdx of -1 or below skips the first-index row.
                    if (response.KindOfContractor.Count > 0 && response.FirstIdx > -1)
                    {
                        settingsKindOfKontrahents.Add(
                            new Settings()
                            {
                                Property = "ContractorTypeFirstIdx",
                                Value1 = response.FirstIdx.ToString(),
                                Value2 = "",
                                Value3 = ""
                            }
                            );
                    }
                    
                    if (response.KindOfContractor.Count > 0)
                    {
                        settingsKindOfKontrahents.Add(
                            new Settings()
                            {
                                Property = "ShowContractorTypeOffline",
                                Value1 = response.isShowContractorsGroupOffline ? "1" : "0",
                                Value2 = "",
                                Value3 = ""
                            }
                            );
                    }
                    // The old rows for all three properties are deleted before the new ones are
                    // added, so a repeated fetch replaces them rather than duplicating them. With
                    // an empty group list, the old rows are removed and none are added.
                    await DependencyService.Get<SettingsRepository>().DeleteItems("Settings", "Property", "ContractorType","");
                    await DependencyService.Get<SettingsRepository>().DeleteItems("Settings", "Property", "ContractorTypeFirstIdx","");
                    await DependencyService.Get<SettingsRepository>().DeleteItems("Settings", "Property", "ShowContractorTypeOffline", "");
                    await DependencyService.Get<SettingsRepository>().AddItemsAsync(settingsKindOfKontrahents);
                    await WarninigMessage("Pobrano definicję grup kontrahenta.", "Info:");
                }
                else if (response != null && response.isError) {
                    await WarninigMessage(response.Error, "Uwaga");
                }
                else
                {
                    await WarninigMessage("Brak odpowiedzi z NoviSerwisu.", "Uwaga");
                }

                TempSettings.WaitingForNoviSerwisAnswer = false;
            }
            else
            {
                await WarninigMessage("Brak komunikacji z NoviSerwisem.", "Uwaga");
            }
        }

        private async Task<T> getWorkContextGettHttpResult<T>(string address)
        {
            return await HttpClientService.GetAsync<T>(address);
        }

        async Task ExecuteDownloadContractorsCommand()
        {
            if (TransmissionThroughHttp)
            {
                TempSettings.GetLoginPopup(false);
                if (TempSettings.IsBlockedWork) return;

                // A restriction list that contains PobierzKontrah stops the user at the
                // no-permission warning.
                if (TempSettings.UserRestriction.Contains("PobierzKontrah"))
                {
                    await WarninigMessage("Brak uprawnień.", "Uwaga");
                } else
                {
                    await _navigation.PushAsync(new TransmissionProcessPage(_navigation, new HttpContractorsViewModel()));

                }
            }
            else
            {
                // The tethering check runs only when there is no connection. A connected or
                // USB-tethered device proceeds; otherwise the tethering settings open and no page
                // is pushed.
                bool exit = !CrossConnectivity.Current.IsConnected;
                if (exit) exit = !await IsUSBTetheringEnabled();

                if (exit)
                {
                    OpenTetheringOptions();
                }
                else
                {
                    await _navigation.PushAsync(new TransmissionProcessPage(_navigation, new ContractorDownloaderViewModel()));
                }
            }

            
        }


        /// <summary>
        /// Sending has no HTTP branch, so the connection-or-tethering check always applies before
        /// the selection page opens.
        /// </summary>
        async Task ExecuteUploadDocumentsCommand()
        {

            bool exit = !CrossConnectivity.Current.IsConnected;
            if (exit) exit = !await IsUSBTetheringEnabled();

            if (exit)
            {
                OpenTetheringOptions();
            }
            else
            {
                await _navigation.PushAsync(new SelectDocumentToSendPage());
            }
        }

        public async Task ExecuteDownloadDocumentsCommand()
        {
            // The demo license check comes first, so it blocks downloads in both modes. The HTTP
            // branch pushes its page without the login popup or the restriction check.
            if ((TempSettings.NoviLic)==NoviLicense.DEMO)
            {
                await WarninigMessage("W wersji demonstracyjnej nie można pobierać dokumentów", "Uwaga");
            }
            else if (TransmissionThroughHttp)
            {
                await _navigation.PushAsync(new TransmissionProcessPage(_navigation, new HttpReceivedDocumentViewModel()));
            }
            else
            {
                bool exit = !CrossConnectivity.Current.IsConnected;
                if (exit) exit = !await IsUSBTetheringEnabled();

                if (exit)
                {
                    OpenTetheringOptions();
                }
                else
                {
                    await _navigation.PushAsync(new TransmissionProcessPage(_navigation, new DocumentsDownloaderViewModel()));
                }
            }
        }


        async Task ExecuteDownloadProductsCommand()
        {
            if (TransmissionThroughHttp)
            {
                TempSettings.GetLoginPopup(false);
                if (TempSettings.IsBlockedWork) return;

                if (TempSettings.UserRestriction.Contains("PobierzTowary"))
                {
                    await WarninigMessage("Brak uprawnień.", "Uwaga");
                }
                else
                {
                    await _navigation.PushAsync(new TransmissionProcessPage(_navigation,new HttpProductsViewModel(_navigation)));
                } 
            }
            else
            {
                bool exit = !CrossConnectivity.Current.IsConnected;
                if (exit) exit = !await IsUSBTetheringEnabled();

                if (exit)
                {
                    OpenTetheringOptions();
                }
                else
                {
                    // While IsDownloadProductsfromPT is set, the text in
                    // PercentDownloadProductsfromPT is shown as the warning and no new download
                    // starts.
                    if (TempSettings.IsDownloadProductsfromPT)
                    {
                        await WarninigMessage(TempSettings.PercentDownloadProductsfromPT, "Uwaga");
                    }
                    else
                    {
                        // The flag and its text are reset before the downloader page is pushed.
                        TempSettings.IsDownloadProductsfromPT = false;
                        TempSettings.PercentDownloadProductsfromPT = "";
                        await _navigation.PushAsync(new TransmissionProcessPage(_navigation, new ProductsDownloaderViewModel(_navigation)));
                    }
                }
            }

        }

        /// <summary>
        /// Opens the tethering screen through an explicit intent that names the settings app's
        /// TetherSettings activity, started from the Forms context.
        /// </summary>
        public void OpenTetheringOptions()
        {
            Android.Content.Intent intent = new
                 Android.Content.Intent();
            intent.SetClassName("com.android.settings",
                 "com.android.settings.TetherSettings");
            Xamarin.Forms.Forms.Context.StartActivity(intent);
        }

        public async Task<bool> IsUSBTetheringEnabled()
        {
            bool result = false;
            try
            {
                // The Java enumeration of network interfaces is copied into a list. An interface
                // whose name starts with rndis0 counts as USB tethering, and the first match ends
                // the search.
                System.Collections.IEnumerable interfaces = Collections.List(Java.Net.NetworkInterface.NetworkInterfaces);
                foreach (Java.Net.NetworkInterface intf in interfaces)
                {
                    if (intf.Name.StartsWith("rndis0"))
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while listing interfaces shows a warning and leaves the result
                // false, so the callers then open the tethering settings.
                string message = "Wystąpił błąd przy próbie otwarcia okna ustawień";
                await WarninigMessage(message, "Uwaga");
            }
            return result;
        }

        public bool CheckIfClickable()
        {
            // Returns true unless HTTP mode is on with ChangeBetweenOnlineAndOffline off. HTTP off
            // gives true, HTTP on with the switch on gives true, and HTTP on with the switch off
            // gives false.
            if ((TransmissionThroughHttp && (bool)ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value)
                || !TransmissionThroughHttp)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
