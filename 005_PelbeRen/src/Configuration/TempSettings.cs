using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Data;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.Repository.Models;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// The state of the running app, not saved with the settings: licence, the logged-in user and
    /// what the user and the device may not do, label printer and label, contractor groups,
    /// warehouses, colours, the last product list.
    /// </summary>
    public static class TempSettings
    {
        public static NoviLicense NoviLic = NoviLicense.DEMO;

        /// <summary>Keys of the operations denied to the logged-in user / to this device (server restrictions).</summary>
        public static List<string> UserRestriction = new List<string>();
        public static List<string> DeviceRestriction = new List<string>();
        public static List<string> Modules = new List<string>();

        /// <summary>Document types priced with purchase prices; the others take sales prices.</summary>
        public static List<string> DocumentTypesPriceZakList = new List<string>
        {
            "PZ", "FZ", "ZD", "PZwO", "FwrPZ", "FwrInvP", "HandlowyPrzyjecie", "NK_Wycenowe_Zakupu", "Receipt"
        };

        /// <summary>Contractor groups: name, server filter, offline group ("1".."4").</summary>
        public static List<Tuple<string, string, string>> ContractorsType = new List<Tuple<string, string, string>>();
        public static int contractorTypeGetFirstIdx;
        public static bool isShowContractorsGroupOfline;

        public static ActiveLabelPrinter LabelPrinter;
        public static string LabelName = "";
        public static string LabelCode = "";
        public static string LabelType = "";
        public static Etykieta LabelEtykieta;

        public static Dictionary<int, string> Warehouses = new Dictionary<int, string>();
        public static List<Colors> ColorSettings = new List<Colors>();
        public static LastShowProductListPageClass LastShowProductListPage = new LastShowProductListPageClass();
        public static Product ProductObj;

        /// <summary>Type given to documents read from a file.</summary>
        public static DocumentTypes AddedDocumentType;

        public static string LastGetDocumentsError = "";
        public static string PercentDownloadProductsfromPT = "";
        public static string CustomizationCode = "";
        public static string UserLoggedName = "";

        /// <summary>Work waits for a user login the device requires.</summary>
        public static bool IsBlockedWork;
        public static bool AddPositionPageByContractorPage;
        public static bool AddDocumentTypeInTransmissionPage;
        public static bool IsDownloadProductsfromPT;
        public static bool ProductWithAscii;
        public static bool WaitingForNoviSerwisAnswer;
        public static bool HttpSettingsState;
        public static bool showKeyboard;
        public static int DocumentTabPage;

        static bool loginOpen;

        /// <summary>
        /// With HTTP transmission: reads this device's entry and restrictions from the server, and when
        /// the device requires a user login (or admin asks for one) and nobody is logged in, blocks
        /// work and asks for the user's symbol and password; a good login fills the user's name and
        /// restrictions and unblocks work.
        /// </summary>
        public static void GetLoginPopup(bool admin = false)
        {
            if (!(bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                IsBlockedWork = false;
                return;
            }
            if (!admin && UserLoggedName != "")
            {
                IsBlockedWork = false;
                return;
            }
            var device = Wait(ThisDevice);
            if (device != null)
                DeviceRestriction = Wait(() => ActiveRestrictions("device", device.Id));
            if (!admin && (device == null || !device.UserLoginRequired))
            {
                IsBlockedWork = false;
                return;
            }
            IsBlockedWork = true;
            if (loginOpen)
                return;
            loginOpen = true;
            UserDialogs.Instance.Prompt(new PromptConfig
            {
                Title = "Logowanie",
                Message = "Symbol użytkownika",
                OkText = "Dalej",
                CancelText = "Anuluj",
                IsCancellable = true,
                OnAction = user =>
                {
                    if (!user.Ok)
                    {
                        loginOpen = false;
                        return;
                    }
                    UserDialogs.Instance.Prompt(new PromptConfig
                    {
                        Title = "Logowanie",
                        Message = "Hasło",
                        OkText = "Zaloguj",
                        CancelText = "Anuluj",
                        IsCancellable = true,
                        OnAction = pass =>
                        {
                            loginOpen = false;
                            if (pass.Ok)
                                LogIn(user.Text, pass.Text);
                        }
                    });
                }
            });
        }

        static void LogIn(string symbol, string pass)
        {
            var users = Wait(() => HttpClientService.GetAsync<NoviUsers>("novi/user/active"));
            var user = users?.UserItems?.FirstOrDefault(u => u.Symbol == symbol && u.Pass == pass);
            if (user == null)
            {
                UserDialogs.Instance.Alert(users == null ? "Brak komunikacji z NoviSerwisem." : "Nieprawidłowy użytkownik lub hasło.", "Odmowa");
                return;
            }
            UserLoggedName = user.Name;
            UserRestriction = Wait(() => ActiveRestrictions("user", user.Id));
            IsBlockedWork = false;
        }

        /// <summary>The server can be asked: its address and port are set and the device is connected.</summary>
        public static bool IsCanLogin(string server, string port, bool showMessage)
        {
            bool can = !string.IsNullOrWhiteSpace(server) && int.TryParse(port, out _) && CrossConnectivity.Current.IsConnected;
            if (!can && showMessage)
                UserDialogs.Instance.Alert("Brak komunikacji z NoviSerwisem.", "Uwaga");
            return can;
        }

        /// <summary>Makes the server know this device (by its serial) when HTTP transmission is switched on.</summary>
        public static async void SNDeviceRegister()
        {
            var serial = Serial();
            var devices = await HttpClientService.GetAsync<NoviDevices>("novi/device");
            if (devices == null)
            {
                UserDialogs.Instance.Alert("Brak komunikacji z NoviSerwisem.", "Uwaga");
                return;
            }
            if (devices.DeviceItems != null && devices.DeviceItems.Any(d => d.SN == serial))
                return;
            var response = await HttpClientService.SendAsync(new Uri("novi/device", UriKind.Relative),
                new NoviDevice { SN = serial, Name = Android.OS.Build.Manufacturer, Info = "" });
            if (response.IsError)
                UserDialogs.Instance.Alert("Nie zarejestrowano urządzenia " + serial + ". " + response.Response, "Uwaga");
        }

        static string Serial() => DependencyService.Get<IDevice>()?.GetIdentifier() ?? "";

        static async Task<NoviDevice> ThisDevice()
        {
            var serial = Serial();
            var devices = await HttpClientService.GetAsync<NoviDevices>("novi/device");
            return devices?.DeviceItems?.FirstOrDefault(d => d.SN == serial);
        }

        static async Task<List<string>> ActiveRestrictions(string what, int id)
        {
            var restrictions = await HttpClientService.GetAsync<NoviRestrictions>($"novi/Restrictions/{what}/{id}");
            return restrictions?.RestrictionItems?.Where(r => r.IsActive).Select(r => r.Key).ToList() ?? new List<string>();
        }

        /// <summary>The callers read the outcome right after the call, so the server's answer is waited for (off the main thread).</summary>
        static T Wait<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();
    }
}
