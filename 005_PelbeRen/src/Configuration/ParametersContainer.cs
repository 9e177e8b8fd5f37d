using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorrerio.SettingsOrganizer.Data.Enums;
using PelbeRen.Droid.Device.DeviceInfo;
using Xamarin.Forms;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// All settings of the app, one ParameterObject each, saved as XML by SavingParameters and read
    /// back by LoadingParameters. A setting missing from the file keeps the default given here.
    /// Ids 2, 39 and 54-57 are the ones the configuration screen's rules name.
    /// </summary>
    public class ParametersContainer
    {
        public static ParametersContainer Instance { get; set; } = new ParametersContainer();

        // Documents screen ("Ustawienia")
        public ParameterObject CanDisplayKeyboard { get; set; } = Setting(1, true, "Wyświetlaj klawiaturę ekranową", ConfigurationViews.Documents);
        public ParameterObject CanAddedNewProductToDatabase { get; set; } = Setting(2, false, "Dodawaj nowe towary do bazy", ConfigurationViews.Documents, dependency: 3);
        public ParameterObject DefaultVatOfNewProduct { get; set; } = Setting(3, "23", "Domyślna stawka VAT nowego towaru", ConfigurationViews.Documents, ParameterTemplate.TextInputOnlyNumbers, visible: false);
        public ParameterObject ModifyWarehouseState { get; set; } = Setting(4, false, "Zmieniaj stan magazynowy", ConfigurationViews.Documents);
        public ParameterObject ShowContractor { get; set; } = Setting(5, true, "Wybór kontrahenta dokumentu", ConfigurationViews.Documents);
        public ParameterObject CanAddDocumentsWithTheSameNumber { get; set; } = Setting(6, false, "Dokumenty o tym samym numerze", ConfigurationViews.Documents);
        public ParameterObject DontAddTheSameDocumentItems { get; set; } = Setting(7, false, "Nie dodawaj powtórzonych pozycji", ConfigurationViews.Documents);
        public ParameterObject BlockTheSamePosition { get; set; } = Setting(8, false, "Blokuj powtórzoną pozycję", ConfigurationViews.Documents);
        public ParameterObject CanDisplayDefaulQuantityOfProduct { get; set; } = Setting(9, false, "Domyślna ilość towaru", ConfigurationViews.Documents, dependency: 10);
        public ParameterObject DefaulQuantityOfProduct { get; set; } = Setting(10, "1", "Ilość domyślna", ConfigurationViews.Documents, ParameterTemplate.TextInputOnlyNumbers, visible: false);
        public ParameterObject IsSerialCodeVisible { get; set; } = Setting(11, false, "Numery seryjne pozycji", ConfigurationViews.Documents);
        public ParameterObject ShortDocumentListItems { get; set; } = Setting(12, false, "Skrócona lista dokumentów", ConfigurationViews.Documents);
        public ParameterObject RefreshCompletionDocument { get; set; } = Setting(13, false, "Odświeżaj dokument kompletacji", ConfigurationViews.Documents);
        public ParameterObject IsVoiceMessage { get; set; } = Setting(14, false, "Komunikaty głosowe", ConfigurationViews.Documents);
        public ParameterObject HideWarehouseForINW { get; set; } = Setting(15, false, "Ukryj stan magazynowy w inwentaryzacji", ConfigurationViews.Documents);
        public ParameterObject IsCurrentWarehouseInOperations { get; set; } = Setting(16, false, "Operacje tylko na wybranym magazynie", ConfigurationViews.Documents);
        public ParameterObject WeightCodeLength { get; set; } = Setting(17, "10", "Długość kodu wagowego", ConfigurationViews.Documents, ParameterTemplate.TextInputOnlyNumbers);
        public ParameterObject IsLocationVisible { get; set; } = Setting(54, false, "Lokalizacja pozycji", ConfigurationViews.Documents, dependency: 56);
        public ParameterObject IsCommentVisible { get; set; } = Setting(55, false, "Komentarz pozycji", ConfigurationViews.Documents, dependency: 57);
        public ParameterObject IsOneLocationAllBatch { get; set; } = Setting(56, false, "Jedna lokalizacja dla wszystkich partii", ConfigurationViews.Documents, visible: false, rules: true);
        public ParameterObject IsOneCommentAllBatch { get; set; } = Setting(57, false, "Jeden komentarz dla wszystkich partii", ConfigurationViews.Documents, visible: false, rules: true);

        // Transmission screen ("Transmisja")
        public ParameterObject TransmissionThroughHttp { get; set; } = Setting(39, false, "Transmisja przez HTTP (NoviSerwis)", ConfigurationViews.Transmission, dependency: 40);
        public ParameterObject ChangeBetweenOnlineAndOffline { get; set; } = Setting(40, true, "Bez połączenia pracuj na bazie lokalnej", ConfigurationViews.Transmission, visible: false);
        public ParameterObject IsContractorsOffline { get; set; } = Setting(41, false, "Kontrahenci zawsze z bazy lokalnej", ConfigurationViews.Transmission);
        public ParameterObject ServerName { get; set; } = Setting(42, "127.0.0.1", "Adres serwera (IP)", ConfigurationViews.Transmission, ParameterTemplate.TextInput);
        public ParameterObject PortNumber { get; set; } = Setting(43, "5080", "Numer portu", ConfigurationViews.Transmission, ParameterTemplate.TextInputOnlyNumbers);
        public ParameterObject DownloadPath { get; set; } = Setting(44, StorageFile("odbior.txt"), "Plik odbierany", ConfigurationViews.Transmission, ParameterTemplate.TextInput);
        public ParameterObject UploadPath { get; set; } = Setting(45, StorageFile("wysylka.txt"), "Plik wysyłany", ConfigurationViews.Transmission, ParameterTemplate.TextInput);

        // Diagnostics screen
        public ParameterObject DownloadProductsInfo { get; set; } = Setting(46, "", "Ostatnie pobranie towarów", ConfigurationViews.Diagnostic, ParameterTemplate.DisplayText);
        public ParameterObject DownloadContractorsInfo { get; set; } = Setting(47, "", "Ostatnie pobranie kontrahentów", ConfigurationViews.Diagnostic, ParameterTemplate.DisplayText);

        // Set on their own screens (profiles, file layouts, warehouse, licence)
        public ParameterObject Profile { get; set; } = Setting(48, 0, "Profil", ConfigurationViews.NoView, ParameterTemplate.RadioButton);
        public ParameterObject ProductsDownloadSeparator { get; set; } = Setting(49, Profiles.ProfilesList[0].ProductsDownloadSeparator, "Separator pliku towarów", ConfigurationViews.NoView, ParameterTemplate.Picker);
        public ParameterObject DocumentsDownloadSeparator { get; set; } = Setting(50, Profiles.ProfilesList[0].DocumentsDownloadSeparator, "Separator pliku dokumentów odbieranych", ConfigurationViews.NoView, ParameterTemplate.Picker);
        public ParameterObject DocumentsUploadSeparator { get; set; } = Setting(51, Profiles.ProfilesList[0].DocumentsUploadSeparator, "Separator pliku dokumentów wysyłanych", ConfigurationViews.NoView, ParameterTemplate.Picker);
        public ParameterObject ContractorDownloadSeparator { get; set; } = Setting(52, Profiles.ProfilesList[0].ContractorDownloadSeparator, "Separator pliku kontrahentów", ConfigurationViews.NoView, ParameterTemplate.Picker);
        public ParameterObject SelectWarehose { get; set; } = Setting(53, 0, "Magazyn", ConfigurationViews.NoView, ParameterTemplate.Picker);
        public ParameterObject ActivationCode { get; set; } = Setting(58, "", "Kod aktywacyjny", ConfigurationViews.NoView, ParameterTemplate.TextInput);
        public ParameterObject CustomizationCode { get; set; } = Setting(59, "", "Kod kastomizacji", ConfigurationViews.NoView, ParameterTemplate.TextInput);

        // File layouts (default: the first profile's)
        public ParameterObject ProductsReceivedData { get; set; } = Layout(ReceivedParameters.Products, Profiles.ProfilesList[0].ProductReceivedData);
        public ParameterObject DocumentsSendedData { get; set; } = Layout(ReceivedParameters.SaveDocument, Profiles.ProfilesList[0].DocumentsSendedData);
        public ParameterObject DocumentsReceivedData { get; set; } = Layout(ReceivedParameters.Documents, Profiles.ProfilesList[0].DocumentReceivedData);
        public ParameterObject ContractorReceivedData { get; set; } = Layout(ReceivedParameters.Contractors, Profiles.ProfilesList[0].ContractorReceivedData);

        /// <summary>The settings shown on the configuration screens (the file layouts are not among them).</summary>
        public Task<IEnumerable<ParameterObject>> GetAll()
        {
            var layouts = new[] { ProductsReceivedData, DocumentsSendedData, DocumentsReceivedData, ContractorReceivedData };
            return Task.FromResult(GetType().GetProperties().Where(p => p.PropertyType == typeof(ParameterObject))
                .Select(p => (ParameterObject)p.GetValue(this)).Where(p => p != null && !layouts.Contains(p)).ToList().AsEnumerable());
        }

        public async Task<ParameterObject> GetById(int id)
        {
            return (await GetAll()).FirstOrDefault(p => p.Id == id);
        }

        /// <summary>The diagnostic settings, then the device's facts (the platform part's IDeviceInfo; id 0, not saved).</summary>
        public async Task<List<ParameterObject>> GetDiagnosticParameters()
        {
            var parameters = (await GetAll()).Where(p => p.ParameterViewConfiguration.PlacedOnView == ConfigurationViews.Diagnostic).ToList();
            var device = DependencyService.Get<IDeviceInfo>();
            if (device != null)
                foreach (var (text, value) in new[] { ("Producent", device.Producent()), ("Jądro", device.Kernel()), ("Pamięć RAM", device.Ram()),
                    ("Pamięć", device.AllMemory()), ("Wolna pamięć", device.FreeMemory()), ("Numer seryjny", device.SerialNumber()),
                    ("Aplikacja", device.AppInfo()), ("Napięcie baterii", device.BatteryVoltage()) })
                    parameters.Add(Setting(0, value, text, ConfigurationViews.Diagnostic, ParameterTemplate.DisplayText));
            return parameters;
        }

        static ParameterObject Setting(int id, object value, string text, ConfigurationViews view, ParameterTemplate template = ParameterTemplate.Switch,
            bool visible = true, int dependency = 0, bool rules = false)
        {
            return new ParameterObject
            {
                Id = id,
                Value = value,
                ParameterViewConfiguration = new ParameterViewConfiguration
                {
                    Text = text,
                    ParameterTemplate = template,
                    PlacedOnView = view,
                    IsVisible = visible,
                    HasDependencies = dependency != 0 || rules,
                    IsVisibleDependencies = dependency
                }
            };
        }

        static ParameterObject Layout(ReceivedParameters id, ParameterObject profileLayout)
        {
            return new ParameterObject { Id = (int)id, Value = new List<DataStructureParameter>((List<DataStructureParameter>)profileLayout.Value) };
        }

        /// <summary>A file of the transmission link in the app's folder on the external storage (the folder is made here).</summary>
        static string StorageFile(string name)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "PelbeRen"));
            return Path.Combine(folder.FullName, name);
        }
    }
}
