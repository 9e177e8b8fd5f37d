/*
 * Backs the warehouse picker. The constructor seeds the picker list and selected index from the
 * stored SelectWarehose parameter and copies its id-name pairs into TempSettings.Warehouses.
 * GetWarehousesCommand fetches warehouses over HTTP. When the server answers, it rebuilds
 * TempSettings.Warehouses, the picker list and the stored pairs and item source. When the response
 * is null, the picker shows one blank entry and the stored lists and TempSettings stay as they
 * were.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;
using ConfigurationParameters = PelbeRen.Configuration;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public class WarehouseSelectionViewModel : BaseViewModel
    {
        public Command GetWarehousesCommand { get; set; }
        List<string> _selectedWarehouses;
        public List<string> SelectedWarehouses
        {
            get => _selectedWarehouses; set
            {
                SetProperty(ref _selectedWarehouses, value);
            }
        }
        int _selectedIndex;
        public int SelectedIndex
        {
            get => _selectedIndex; set
            {
                SetProperty(ref _selectedIndex, value);
            }
        }

        public WarehouseSelectionViewModel()
        {
            GetWarehousesCommand = new Command(async () => await ExecuteGetWarehousesCommand());

            var parameters = ConfigurationParameters.ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList;

            SelectedWarehouses = ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.ItemSource;
            // Value holds the picker index, not a warehouse key.
            SelectedIndex = (int)ConfigurationParameters.ParametersContainer.Instance.SelectWarehose.Value;

            // A fresh dictionary is made on every construction. Add throws if PairsList contains a
            // key twice.
            TempSettings.Warehouses = new Dictionary<int, string>();

            foreach (var item in parameters)
            {
                TempSettings.Warehouses.Add(item.Key, item.Value);
            }
            IsBusy = false;
        }

        /// <summary>
        /// IsBusy is set for the whole fetch and cleared before the stored lists are updated.
        /// </summary>
        async Task ExecuteGetWarehousesCommand()
        {
            IsBusy = true;
            List<CustomKeyValuePair<int, string>> warehouses = new List<CustomKeyValuePair<int, string>>();
            List<string> itemSource = new List<string>();

            // GlobalInstance returns the same shared HttpWarehousesViewModel on every call.
            var response = await DependencyService.Get<HttpWarehousesViewModel>(DependencyFetchTarget.GlobalInstance).GetWarehouses();

            if (response != null)
            {
                // Replaced only when a response arrived, so a failed fetch keeps the previous
                // mapping.
                TempSettings.Warehouses = new Dictionary<int, string>();

                foreach (var item in response)
                {
                    warehouses.Add(item);
                    itemSource.Add(item.Value);
                    // Dictionary.Add throws if the response repeats a warehouse key.
                    TempSettings.Warehouses.Add(item.Key, item.Value);
                }
            }
            else
            {
                // A single blank row keeps the picker's item list non-empty when nothing was
                // fetched.
                itemSource.Add(string.Empty);
            }

            SelectedWarehouses = itemSource;
            IsBusy = false;
            // This compares references, and warehouses is a new list here, so the stored lists are
            // overwritten whenever the server answered and kept when it did not.
            if (response == null || ConfigurationParameters.ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList == warehouses)
                return;

            // The new lists replace the stored ones, but SelectedIndex is not changed, so it now
            // points into the new list.
            ConfigurationParameters.ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList = warehouses;
            ConfigurationParameters.ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.ItemSource = itemSource;
        }
    }
}
