/*
 * Holds the state of contractor selection: which field the search uses (name, symbol or NIP), the
 * text in each field, the contractor group in use and the resulting list. LoadContractors takes
 * the pattern and filter from the active field, decides whether groups apply and fetches the list
 * through GettingContractors. The group command steps through TempSettings.ContractorsType, whose
 * entries each give a group name and two scripts passed to that fetch. The search commands only
 * switch the active field and call the page's ChangeSearching callback. AddContractorToDocument
 * copies contractor data onto the stored document, saves it and opens AddPositionPage.
 */
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Contractors
{
    public class ChooseContractorPageViewModel : BaseViewModel
    {
        private GettingContractors _gettingContractors;
        private HttpContractorsViewModel _contractorsViewModel;
        private INavigation _navigation;

        public enum SearchByContractor
        {
            SearchByName,
            SearchBySymbol,
            SearchByNip
        }
        /// <summary>
        /// Plain field with no change notification; it starts as SearchByName, the enum's first
        /// value, and the page reads it to highlight buttons.
        /// </summary>
        public SearchByContractor SearchBy;

        /// <summary>
        /// Recomputed on each load: true only when more than one group exists and groups may be
        /// shown.
        /// </summary>
        private bool isContractorTypes;
        public bool IsContractorTypes
        {
            get { return isContractorTypes; }
            set { SetProperty(ref isContractorTypes, value); }
        }
        private string contractorTypeTitle;
        public string ContractorTypeTitle
        {
            get { return contractorTypeTitle; }
            set { SetProperty(ref contractorTypeTitle, value); }
        }
        /// <summary>
        /// Name of the group in use, "All" when no groups are configured; the two scripts are Item2
        /// and Item3 of the same ContractorsType entry.
        /// </summary>
        private string kindOfContractor = "";
        private string kindOfContractorScript = "";
        private string kindOfContractorFiltrScript = "";

        public Xamarin.Forms.Command SearchByNameCommand { get; set; }
        public Xamarin.Forms.Command SearchBySymbolCommand { get; set; }
        public Xamarin.Forms.Command SearchByNipCommand { get; set; }
        public Xamarin.Forms.Command ContractorChangeTypeCommand { get; set; }

        private string documentTitle;
        public string DocumentTitle
        {
            get { return documentTitle; }
            set { SetProperty(ref documentTitle, value); }
        }
        private string documentContractor;
        public string DocumentContractor
        {
            get { return documentContractor; }
            set { SetProperty(ref documentContractor, value); }
        }

        private bool isSearchByName;
        public bool IsSearchByName
        {
            get { return isSearchByName; }
            set { SetProperty(ref isSearchByName, value); }
        }

        private bool isSearchBySymbol;
        public bool IsSearchBySymbol
        {
            get { return isSearchBySymbol; }
            set { SetProperty(ref isSearchBySymbol, value); }
        }

        private bool isSearchByNip;
        public bool IsSearchByNip
        {
            get { return isSearchByNip; }
            set { SetProperty(ref isSearchByNip, value); }
        }

        private string searchByName = "";
        public string SearchByName
        {
            get { return searchByName; }
            set { SetProperty(ref searchByName, value); }
        }

        private string searchBySymbol = "";
        public string SearchBySymbol
        {
            get { return searchBySymbol; }
            set { SetProperty(ref searchBySymbol, value); }
        }

        private string searchByNip = "";
        public string SearchByNip
        {
            get { return searchByNip; }
            set { SetProperty(ref searchByNip, value); }
        }

        private List<PocoContractor> contractors;
        public List<PocoContractor> Contractors
        {
            get { return contractors; }
            set { SetProperty(ref contractors, value); }
        }

        private PocoContractor selectedContractor;
        public PocoContractor SelectedContractor
        {
            get { return selectedContractor; }
            set { SetProperty(ref selectedContractor, value); }
        }  

        public Action ChangeSearching { get; set; }

        public ChooseContractorPageViewModel(Document document, INavigation navigation)
        {
            _navigation = navigation;
            DocumentTitle = $"do dokumentu {document.DocumentTypes.ToString()}: {document.Number}";
            DocumentContractor = $"kontrahent: {document.ContrName}";

            IsSearchByName = true;
            IsSearchBySymbol = false;
            IsSearchByNip = false;

            ContractorTypeTitle = "";
            kindOfContractor = "All";
            // Starts from contractorTypeGetFirstIdx when it is not negative, otherwise from index
            // 0. A group named "All" leaves the title empty.
            if (TempSettings.ContractorsType.Count > 0)
            {
                int c = TempSettings.contractorTypeGetFirstIdx > -1 ? TempSettings.contractorTypeGetFirstIdx : 0;
                kindOfContractor = TempSettings.ContractorsType[c].Item1;
                kindOfContractorScript = TempSettings.ContractorsType[c].Item2;
                kindOfContractorFiltrScript = TempSettings.ContractorsType[c].Item3;
                ContractorTypeTitle = kindOfContractor == "All" ? "" : TempSettings.ContractorsType[c].Item1;
            }

            _gettingContractors = new GettingContractors();
            _contractorsViewModel = new HttpContractorsViewModel();

            ContractorChangeTypeCommand = new Xamarin.Forms.Command(async () =>
            {
                // The current group is found by exact match on its name. A result of -1 moves to
                // index 0.
                int idx = TempSettings.ContractorsType.FindIndex(i => i.Item1 == kindOfContractor);
                idx++;
                // Wraps after the last entry: with 3 groups and the current one at index 2, idx
                // becomes 3 and resets to 0.
                if (idx > TempSettings.ContractorsType.Count - 1)
                {
                    idx = 0;
                }
                kindOfContractor = TempSettings.ContractorsType[idx].Item1;
                kindOfContractorScript = TempSettings.ContractorsType[idx].Item2;
                kindOfContractorFiltrScript = TempSettings.ContractorsType[idx].Item3;
                ContractorTypeTitle = kindOfContractor == "All" ? "" : TempSettings.ContractorsType[idx].Item1;
                // Reloads at once so the list reflects the new group's scripts.
                await LoadContractors();
            });

            // Each search command makes exactly one of the three flags true, clears IsBusy,
            // records SearchBy and calls ChangeSearching; none of them reloads the list.
            SearchByNameCommand = new Xamarin.Forms.Command(() =>
            {
                IsSearchByName = true;
                IsSearchBySymbol = false;
                IsSearchByNip = false;
                IsBusy = false;
                SearchBy = SearchByContractor.SearchByName;
                ChangeSearching();
            });

            SearchBySymbolCommand = new Xamarin.Forms.Command(() =>
            {
                IsSearchByName = false;
                IsSearchBySymbol = true;
                IsSearchByNip = false;
                IsBusy = false;
                SearchBy = SearchByContractor.SearchBySymbol;
                ChangeSearching();
            });

            SearchByNipCommand = new Xamarin.Forms.Command(() =>
            {
                IsSearchByName = false;
                IsSearchBySymbol = false;
                IsSearchByNip = true;
                SearchBy = SearchByContractor.SearchByNip;
                IsBusy = false;
                ChangeSearching();
            });
        }

        public async Task LoadContractors()
        {
            IsBusy = true;

            // Name search is the default, and the symbol and NIP checks override it in that order,
            // so NIP wins if both flags were true. Example: IsSearchBySymbol true with
            // SearchBySymbol "AB" gives pattern "SYMBOL" and filter "AB".
            string patternType = "NAME";
            string filter = SearchByName;
            if (IsSearchBySymbol)
            {
                patternType = "SYMBOL";
                filter = SearchBySymbol;
            }
            if (IsSearchByNip)
            {
                patternType = "NIP";
                filter = SearchByNip;
            }

            bool show = true;
            // Groups are hidden when transmission is not over HTTP or contractors are offline,
            // unless isShowContractorsGroupOfline allows them.
            if ((bool)ParametersContainer.Instance.TransmissionThroughHttp.Value == false || (bool)ParametersContainer.Instance.IsContractorsOffline.Value)
            {
                if (TempSettings.isShowContractorsGroupOfline == false)
                {
                    show = false;
                }
            }

            // On bools, & is a logical AND that evaluates both sides; a single group never counts
            // as a choice.
            IsContractorTypes = TempSettings.ContractorsType.Count > 1 & show ? true : false;

            // The scripts are cleared in the fields themselves, so they stay empty on later loads
            // until the group command sets them again.
            if (!IsContractorTypes)
            {
                kindOfContractorScript = "";
                kindOfContractorFiltrScript = "";
            }
            Contractors = await _gettingContractors.GetContractors(patternType, filter, kindOfContractorScript, kindOfContractorFiltrScript);

            IsBusy = false;
        }

        public async Task AddContractorToDocument(int documentId, Contractor contractor)
        {
            // The document is read again by id, so the update starts from the stored copy rather
            // than the one given to the constructor.
            var repository = DependencyService.Get<DocumentRepository>();
            var document = await repository.GetItemAsync(documentId);

            document.ContractorNIP = contractor.NIP;
            document.ContrId = contractor.ContractorIdInWarehouse;
            // Blank names become empty, and longer names keep their first 35 characters: a
            // 40-character name loses its last 5.
            document.ContrName = string.IsNullOrWhiteSpace(contractor.Name) ? "" : contractor.Name.Length > 35 ? contractor.Name.Substring(0, 35) : contractor.Name;
            // An Extra of "0" means no shop number and is stored as empty.
            document.ShopNumber = contractor.Extra != "0" ? contractor.Extra : "";
            
            document.ContrPriceLevel = contractor.PriceLevel;

            // Set before saving and navigating, so the new page can tell it was reached from
            // contractor selection.
            TempSettings.AddPositionPageByContractorPage = true;

            await repository.UpdateItemAsync(document);
            // The page is pushed only after the update has been awaited and a further 100 ms has
            // passed.
            await Task.Delay(100);
            await _navigation.PushAsync(new AddPositionPage(document));
        }
    }
}
