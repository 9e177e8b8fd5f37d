/*
 * Builds the id-to-label list of document types offered for a new document, then opens the
 * creation page for the chosen type. The constructor starts loading, and because `PopulateList` is
 * async void the list may arrive after construction returns. The list comes from a web service or
 * from the local enum, depending on the transmission settings and connectivity. Both sources
 * assign through `DocumentsTypeList`, so its filtering and change notification apply to every
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.CreatingDocument;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;
using Plugin.Connectivity;

namespace PelbeRen.PresentationLayer.Documents.ChoosingDocumentType
{
    public class DocumentTypeViewModel : BaseViewModel
    {
        private INavigation _navigation;
        private HttpGetViewModel _getDocumentTypes;
        public DocumentTypeViewModel(INavigation navigation)
        {
            _navigation = navigation;
            _getDocumentTypes = new HttpGetViewModel();
            PopulateList();
        }
        public async void PopulateList()
        {
            // The service is used whenever HTTP transmission is on, unless online/offline
            // switching is allowed and there is no connection. For example, HTTP on, disconnected
            // and switching allowed falls back to the enum.
            if ((bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                if (CrossConnectivity.Current.IsConnected || !(bool)ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value)
                    await GetDocumentTypesFromService();
                else
                    GetDocumentTypesFromDatabase();
            }
            else
            {
                GetDocumentTypesFromDatabase();
            }
        }
        private void GetDocumentTypesFromDatabase()
        {
            // Each enum member is keyed by its integer value and labelled through `GetShortName`.
            // Enum members sharing a value would make `ToDictionary` throw.
            Dictionary<int, string> documentTypesDict = new List<DocumentTypes>((DocumentTypes[])Enum.GetValues(typeof(DocumentTypes))).
                ToDictionary(t => (int)t, t => GetShortName(t.ToString()));
            // Only this local path drops the member with value 0. `Remove` does nothing if that
            // key is absent.
            documentTypesDict.Remove(0);
            DocumentsTypeList = documentTypesDict;
        }
        private async Task GetDocumentTypesFromService()
        {
            IsBusy = true;
            // `IsBusy` brackets the request so the view can show progress until the list is
            // assigned.
            var documentTypes = await _getDocumentTypes.GetDocumentTypes();
            // Each returned value is cast to the enum, so values with no matching member keep
            // their number as the label. Duplicate values would make `ToDictionary` throw.
            DocumentsTypeList = documentTypes.Cast<DocumentTypes>().ToDictionary(t => (int)t, t => GetShortName(t.ToString()));
            IsBusy = false;
        }
        /// <summary>
        /// Turns an enum name into its display label. `MMW` and `MMP` share the labels of `MW` and
        /// `MP`, and any other name is returned unchanged.
        /// </summary>
        private static string GetShortName(string name)
        {
            switch (name)
            {
                case "PZ":
                    return "PZ - Przyjęcie Zewnętrzne";
                case "FZ":
                    return "FZ - Faktura Zakupu";
                case "INW":
                    return "INW - Arkusz Inwentaryzacyjny";
                case "WZ":
                    return "WZ - Wydanie Zewnętrzne";
                case "FS":
                    return "FS - Faktura Sprzedaży";
                case "PW":
                    return "PW - Przyjęcie Wewnętrzne";
                case "PWP":
                    return "PWP - Przyjęcie Prod.Złożonych";
                case "RW":
                    return "RW - Rozchód Wewnętrzny";
                case "MM":
                    return "MM - Przesunięcie międzymagazyn.";
                case "MW":
                    return "MW - Wydanie z magazynu";
                case "MP":
                    return "MP - Przyjęcie do magazynu";
                case "MMW":
                    return "MW - Wydanie z magazynu";
                case "MMP":
                    return "MP - Przyjęcie do magazynu";
                case "ZK":
                    return "ZK - Zamówienie Klienta";
                case "ZD":
                    return "ZD - Zamówienie Dostawcy";
                case "PC":
                    return "PC - Przecena";
                case "PA":
                    return "PA - Paragon";
                default:
                    return name;
            }
        }
        public async Task SelectDocumentType(KeyValuePair<int, string> item)
        {
            var documentType = (DocumentTypes)item.Key;

            // The restriction key is "Bez" plus the enum name, so type PZ is checked as "BezPZ". A
            // match in either the user list or the device list shows an alert and skips
            // navigation.
            var withoutdocumenttype = $"Bez{documentType.ToString()}";
            if ( TempSettings.UserRestriction.Contains(withoutdocumenttype)
                ||TempSettings.DeviceRestriction.Contains(withoutdocumenttype))
            {
                UserDialogs.Instance.Alert("Brak uprawnień", "Brak uprawnień", null);
                return;
            }

            // The flag is cleared before the creation page is pushed, so the page opened from here
            // starts with it false.
            TempSettings.AddPositionPageByContractorPage = false;
            await _navigation.PushAsync(new CreateDocumentPage(documentType));
        }

        /// <summary>
        /// The list starts empty, so bindings see a non-null dictionary before any load finishes.
        /// </summary>
        Dictionary<int, string> _documentsTypeList = new Dictionary<int, string>();
        public Dictionary<int, string> DocumentsTypeList
        {
            get { return _documentsTypeList; }
            set
            {
                // Both loads come through here, so the type the transmission page does not download
                // (key 5) is gone before the list is bound, whenever the load ends.
                if (TempSettings.AddDocumentTypeInTransmissionPage)
                    value.Remove(5);
                SetProperty(ref _documentsTypeList, value);
            }
        }
    }
}
