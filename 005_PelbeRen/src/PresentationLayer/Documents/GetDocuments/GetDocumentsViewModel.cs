/*
 * Drives a document search screen. The user picks a search mode, enters text, and SearchDocuments
 * asks GettingDocuments for matches in the currently selected warehouse, filling the bindable
 * Documents collection. OnCheckedChanged stores the mode index and sets the matching input hint in
 * SelectedItem. SearchedValues and that hint use the same SearchDocumentsTypeEnum integer keys.
 * GetDocument loads a single document and picks a show parameter depending on whether it is
 * incomplete.
 */
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.GetDocuments
{
    class GetDocumentsViewModel : BaseViewModel
    {
        GettingDocuments _gettingDocuments;
        /// <summary>
        /// A plain field with no change notification, so bound views are not told when it changes.
        /// It is set true by the constructor and by the timer callback.
        /// </summary>
        public bool IsLoading = false;
        private string _selectedItem;
        private string info;
        private int _selectedIndex;
        private bool _isRunning;
        private bool _noResults;

        public ObservableRangeCollection<Document> Documents { get; set; }

        public Dictionary<int, string> SearchedValues { get; set; }

        public string SearchedText
        {
            get => _searchedText;
            set => SetProperty(ref _searchedText, value);
        }

        public string SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }
        public string Info
        {
            get => info;
            set => SetProperty(ref info, value);
        }
        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        public bool IsRunning
        {
            get => _isRunning;
            set => SetProperty(ref _isRunning, value);
        }
        public bool NoResults
        {
            get => _noResults;
            set => SetProperty(ref _noResults, value);
        }
        private System.Timers.Timer _timer = new System.Timers.Timer();

        private string _searchedText =string.Empty;

        public GetDocumentsViewModel()
        {
            Documents = new ObservableRangeCollection<Document>();
            _gettingDocuments = new GettingDocuments();
            IsLoading = true;
            Title = "Wyszukanie dokumentów";
            PopulateSearchedValues();
        }

        /// <summary>
        /// Arms a one-second timer. Its handler stops the timer, so it fires once per arming. The
        /// handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        public void IsBusyValueChanger()
        {
            _timer.Interval = 1000;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(ChangeIsBusyValueEvent);
            _timer.Enabled = true;
        }
        private void ChangeIsBusyValueEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            IsLoading = true;
            _timer.Stop();
        }

        public async Task SearchDocuments(int selectedIndex)
        {
            // Results are cleared and NoResults reset before the await, so old matches disappear
            // while the new search runs.
            Documents.Clear();
            NoResults = false;
            // Selects the warehouse pair whose Value equals the selected warehouse's description.
            // The Key of the first match is passed to the search as the warehouse identifier.
            var warehouse = ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList.Where(x => x.Value == ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.Description);
            var docs = await _gettingDocuments.GetDocuments(selectedIndex, SearchedText, warehouse.FirstOrDefault().Key);
            // A null or empty result shows the last error recorded in TempSettings when it is not
            // empty, otherwise a generic not-found message. NoResults is then raised.
            if(docs == null || docs.Count == 0)
            {
                Info = TempSettings.LastGetDocumentsError != "" ? TempSettings.LastGetDocumentsError : "Nie znaleziono dokumentu spełniającego kryteria wyszukiwania";
                NoResults = true;
            }
            if (docs != null)
            {
                Documents.AddRange(docs);
            }

        }

        private void ChangedPlaceholderValue()
        {
            // An index that matches none of the four modes leaves the previous hint unchanged.
            if (SelectedIndex == (int)SearchDocumentsTypeEnum.Numer)
            {
                SelectedItem = "Wpisz numer dokumentu";
                return;
            }
            if (SelectedIndex == (int)SearchDocumentsTypeEnum.Date)
            {
                SelectedItem = "Wpisz datę, np: 20180415";
                return;
            }
            if (SelectedIndex == (int)SearchDocumentsTypeEnum.CorporateOrClientName)
            {
                SelectedItem = "Wpisz nazwę kontrahenta";
                return;
            }

            if (SelectedIndex == (int)SearchDocumentsTypeEnum.Number)
            {
                SelectedItem = "Wpisz numer oryg.dokum.";

            }

        }

        private void PopulateSearchedValues()
        {
            // Keys are the enum's integer values and must be distinct, because Dictionary.Add
            // throws on a duplicate key.
            SearchedValues = new Dictionary<int, string>();
            SearchedValues.Add((int)SearchDocumentsTypeEnum.Numer, "Numer ");
            SearchedValues.Add((int)SearchDocumentsTypeEnum.Date, "Data ");
            SearchedValues.Add((int)SearchDocumentsTypeEnum.CorporateOrClientName, "Kontrah.");
            SearchedValues.Add((int)SearchDocumentsTypeEnum.Number, "NumOryg");
        }

        public void OnCheckedChanged(int index)
        {
            SelectedIndex = index;
            ChangedPlaceholderValue();
        }

        public async Task<Document> GetDocument(string name, int id, int warehouseId, bool isIncompleteDoc, string typ)
        {
            // True sends "SHOWIC" and false sends "SHOW". The value is passed on with the name,
            // id, warehouse and type.
            var showParameter = isIncompleteDoc ? "SHOWIC" : "SHOW";
            var document = await _gettingDocuments.GetDocument(name, id, warehouseId, showParameter, typ);
            return document;
        }
    }
}
