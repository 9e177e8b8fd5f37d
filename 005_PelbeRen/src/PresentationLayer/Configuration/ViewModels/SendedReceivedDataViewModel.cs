/*
 * Abstract base for screens that pick which data fields a transfer uses and in what order. It
 * keeps used fields in DataStructureParameters and unused ones in
 * AllPossibleDataStructureParameters, and moves items between the two on MessagingCenter messages.
 * Subclasses supply the field catalogue and the stored profile list through abstract methods.
 * Loading takes the used fields from GetProfile and fills the unused list from the catalogue,
 * minus any id already in use. It also tracks the separator choice and whether the slide-out panel
 * is open.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Configuration;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using PelbeRen.Data;
using System.Diagnostics;
using System.Linq;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public abstract class SendedReceivedDataViewModel : ConfigurationBaseViewModel
    {
        public ObservableRangeCollection<DataStructureParameter> AllPossibleDataStructureParameters { get; set; }
        public ObservableRangeCollection<DataStructureParameter> DataStructureParameters { get; set; }
        public Command LoadItemsCommand { get; set; }
        /// <summary>
        /// Resolved from DependencyService on every access.
        /// </summary>
        public IConstantParametersService ConstantParametersService => DependencyService.Get<IConstantParametersService>();
        public Command CloseTappedCommand { get; set; }
        public Command SlideOpenCommand { get; set; }

        double _defaultHeight;
        public double DefaultHeight
        {
            get => _defaultHeight;
            set
            {
                SetProperty(ref _defaultHeight, value);
            }
        }

        bool _isSlide;
        public bool IsSlide
        {
            get => _isSlide;
            set
            {
                SetProperty(ref _isSlide, value);
            }
        }

        bool _showOrdinalNumber;
        public bool ShowOrdinalNumber
        {
            get => _showOrdinalNumber;
            set
            {
                SetProperty(ref _showOrdinalNumber, value);
            }
        }

        bool _letToSettingFieldsLength = true;
        public bool LetToSettingFieldsLength
        {
            get => _letToSettingFieldsLength;
            set
            {
                SetProperty(ref _letToSettingFieldsLength, value);
            }
        }

        Dictionary<int, string> _searchedValues;
        public Dictionary<int, string> SearchedValues
        {
            get => _searchedValues;
            set
            {
                SetProperty(ref _searchedValues, value);
            }
        }

        int _selectedIndex;
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                SetProperty(ref _selectedIndex, value);
            }
        }

        public event EventHandler OnSelectedIndexChanged;

        public SendedReceivedDataViewModel(bool letToSettingFieldsLength) 
        {
            LetToSettingFieldsLength = letToSettingFieldsLength;
            // Ordinal numbers are shown exactly when length editing is off.
            ShowOrdinalNumber = !letToSettingFieldsLength;
            AllPossibleDataStructureParameters = new ObservableRangeCollection<DataStructureParameter>();
            DataStructureParameters = new ObservableRangeCollection<DataStructureParameter>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
            CloseTappedCommand = new Command(CloseMenu);
            SlideOpenCommand = new Command(SlideOpen);
            // Read once at construction, so Application.Current.MainPage must already be set.
            DefaultHeight = Application.Current.MainPage.Height;
            IsSlide = false;
            // Fills the backing field directly, so no change notification is raised for
            // SearchedValues.
            AddRadioButtonElementsValue();
            SubscribeMessagingCenter();
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                DataStructureParameters.Clear();

                // GetProfile's Value must hold DataStructureParameter items. Only those with
                // OrdinalNumber above 0 count as used.
                var items = (IEnumerable<DataStructureParameter>)GetProfile().Value;
                DataStructureParameters.ReplaceRange(items.Where(p => p.OrdinalNumber > 0));

                AllPossibleDataStructureParameters.Clear();

                var allPossibleItem = (IEnumerable<DataStructureParameter>)(await GetAllPossibleData()).Value;
                // Catalogue entries are excluded by matching Id, not by reference. A used field
                // therefore never also appears in the unused list.
                AllPossibleDataStructureParameters.ReplaceRange(allPossibleItem.Where(p => 
                    !DataStructureParameters.Any(l => p.Id== l.Id)));
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                await WarninigMessage("Unable to load items", "Błąd");
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected abstract Task<ParameterObject> GetAllPossibleData();
        protected abstract ParameterObject GetData();
        /// <summary>
        /// GetProfile returns the parameter whose Value is the stored field list that loading reads
        /// from.
        /// </summary>
        protected abstract ParameterObject GetProfile();

        void AddRadioButtonElementsValue()
        {
            _searchedValues = new Dictionary<int, string>();
            // The key is the separator index that subclasses store: 0 is a comma, 1 a semicolon
            // and 2 a tab.
            _searchedValues.Add(0, ",");
            _searchedValues.Add(1, ";");
            _searchedValues.Add(2, "[TAB]");
        }

        void SubscribeMessagingCenter()
        {
            // Subscriptions are never removed, so each new instance adds handlers and the messages
            // reach every live instance; each acts only on a field of its own lists.
            MessagingCenter.Subscribe<PresentationLayer.Configuration.Views.DataReceivedSended.ReceivedSendedDataConfigurationPage, DataStructureParameter>(this, "AddItem", async (obj, item) =>
            {
                // Items not in this instance's unused list are ignored, so a repeated message
                // cannot add a field twice.
                if (!AllPossibleDataStructureParameters.Contains(item))
                    return;
                DataStructureParameters.Add(item);
                AllPossibleDataStructureParameters.Remove(item);
            });

            MessagingCenter.Subscribe<DataFieldSettingsViewModel, DataStructureParameter>(this, "DeleteDataStructureParameter", async (obj, item) =>
            {
                // Remove returns false when the field is not in this instance's used list; in that
                // case nothing moves.
                if (!DataStructureParameters.Remove(item))
                    return;
                AllPossibleDataStructureParameters.Add(item);
                // Resets the ordinal of every unused field to 0, so the OrdinalNumber filter
                // treats them as unused after a save and reload.
                AllPossibleDataStructureParameters.ForEach(x => x.OrdinalNumber = 0);
            });
        }

        void CloseMenu()
        {
            IsSlide = false;
        }

        /// <summary>
        /// Toggles the panel open or closed, while CloseMenu only ever closes it.
        /// </summary>
        void SlideOpen()
        {
            if (IsSlide)
            {
                IsSlide = false;
                return;
            }
            IsSlide = true;
        }

        public void OnCheckedChanged(int index)
        {
            SelectedIndex = index;
            // Both subclasses subscribe in their constructors. The event is invoked without a null
            // check, so a handler must be attached before this runs.
            OnSelectedIndexChanged(this, EventArgs.Empty);
        }
    }
}
