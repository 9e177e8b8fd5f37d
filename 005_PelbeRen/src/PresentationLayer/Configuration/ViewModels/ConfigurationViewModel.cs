/*
 * Lists the parameters placed on one configuration view and keeps their visibility in step as
 * switches are toggled. Loading filters the container's parameters by view and IsVisible, fills
 * Parameters, and hooks Item_ItemClicked to switch rows. A click updates the dependent parameter's
 * IsVisible, applies fixed cross-rules keyed by parameter id, and then reruns the same filter so
 * rows appear or disappear. Visibility is stored on the container's shared parameter objects, so
 * it outlasts this view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;
using ConfigurationParameters = PelbeRen.Configuration;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public class ConfigurationViewModel : ConfigurationBaseViewModel
    {
        /// <summary>
        /// View identifier matched against each parameter's PlacedOnView when filtering.
        /// </summary>
        ConfigurationViews _view;
        public ObservableRangeCollection<ParameterObject> Parameters { get; set; }
        public Command LoadItemsCommand { get; set; }
        public ConfigurationViewModel(ConfigurationViews view, string title)
        {
            IsBusy = false;
            _view = view;
            Title = title;
            Parameters = new ObservableRangeCollection<ParameterObject>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        async Task ExecuteLoadItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Emptied before the await, so the list shows nothing while parameters are being
                // fetched.
                Parameters.Clear();

                var items = await GetOnlyVisibleParametersForViewAsync();

                Parameters.ReplaceRange(items);

                foreach (var item in Parameters)
                {
                    // Only switch rows raise ItemClicked, so only they can change other rows'
                    // visibility.
                    if (item.ParameterViewConfiguration.ParameterTemplate == ParameterTemplate.Switch)
                    {
                        item.ParameterViewConfiguration.ItemClicked += Item_ItemClicked;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                await WarninigMessage("Unable to load items", "Błąd");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The LINQ query is deferred and wrapped in a completed task. The view and visibility test
        /// actually runs when ReplaceRange enumerates it, so it sees IsVisible values as they are
        /// at that moment.
        /// </summary>
        async Task<IEnumerable<ParameterObject>> GetOnlyVisibleParametersForViewAsync()
        {
            return await Task.FromResult((from p in await ParametersContainer.GetAll()
                                          where p.ParameterViewConfiguration.PlacedOnView == _view && p.ParameterViewConfiguration.IsVisible
                                          select p));
        }

        /// <summary>
        /// Runs when a switch row is clicked. It does nothing unless the row declares
        /// HasDependencies. The dependent parameter is fetched from the container by id.
        /// </summary>
        async void Item_ItemClicked(ParameterObject item)
        {
            if (item.ParameterViewConfiguration.HasDependencies)
            {
                // IsVisibleDependencies holds the id of a parameter that is shown while this
                // switch is on and hidden while it is off; 0 means there is none.
                if (item.ParameterViewConfiguration.IsVisibleDependencies != 0)
                {
                    var parameter = await ParametersContainer.GetById(item.ParameterViewConfiguration.IsVisibleDependencies);

                    if ((bool)item.Value)
                    {
                        parameter.ParameterViewConfiguration.IsVisible = true;
                    }
                    else
                    {
                        parameter.ParameterViewConfiguration.IsVisible = false;
                    }
                }

                // The negative dependency works the other way round: the target is hidden while
                // the switch is on and shown while it is off.
                if (item.ParameterViewConfiguration.IsNegativeVisibleDependencies != 0)
                {
                    // ModifyWarehouseState is a special case. It is hidden whatever the switch
                    // value is, and is never made visible here.
                    if (item.ParameterViewConfiguration.IsNegativeVisibleDependencies == ParametersContainer.ModifyWarehouseState.Id)
                    {
                        var parameter = await ParametersContainer.GetById(ParametersContainer.ModifyWarehouseState.Id);
                        parameter.ParameterViewConfiguration.IsVisible = false;
                    }
                    else
                    {
                        var parameter = await ParametersContainer.GetById(item.ParameterViewConfiguration.IsNegativeVisibleDependencies);

                        if ((bool)item.Value)
                        {
                            parameter.ParameterViewConfiguration.IsVisible = false;
                        }
                        else
                        {
                            parameter.ParameterViewConfiguration.IsVisible = true;
                        }
                    }
                }

                // Fixed rules applied by the clicked parameter's id, after the dependency handling
                // above.
                switch (item.Id)
                {
                    // The default VAT row is shown only while adding new products to the database
                    // is allowed. This reads the container flag, not item.Value.
                    case 2:
                        ParametersContainer.DefaultVatOfNewProduct.ParameterViewConfiguration.IsVisible = (bool)ParametersContainer.CanAddedNewProductToDatabase.Value;
                        break;
                    // Turning HTTP transmission off forces ChangeBetweenOnlineAndOffline to true.
                    case 39:
                        if (!(bool)ParametersContainer.TransmissionThroughHttp.Value)
                        {
                            ParametersContainer.ChangeBetweenOnlineAndOffline.Value = true;
                        }
                        break;
                    // Cases 54 and 56 form a pair. Hiding location clears
                    // one-location-for-all-batch, and enabling that option makes location visible
                    // again. This stops the option from being on while location is hidden. Cases
                    // 55 and 57 do the same for comments.
                    case 54:
                        if (!(bool)ParametersContainer.IsLocationVisible.Value)
                        {
                            ParametersContainer.IsOneLocationAllBatch.Value = false;
                        }
                        break;
                    case 55:
                        if (!(bool)ParametersContainer.IsCommentVisible.Value)
                        {
                            ParametersContainer.IsOneCommentAllBatch.Value = false;
                        }
                        break;
                    case 56:
                        if ((bool)ParametersContainer.IsOneLocationAllBatch.Value)
                        {
                            ParametersContainer.IsLocationVisible.Value = true;
                        }
                        break;
                    case 57:
                        if ((bool)ParametersContainer.IsOneCommentAllBatch.Value)
                        {
                            ParametersContainer.IsCommentVisible.Value = true;
                        }
                        break;
                }

                // Rebuilds the list from the updated IsVisible flags, so newly shown or hidden
                // rows take effect.
                var items = await GetOnlyVisibleParametersForViewAsync();
                Parameters.ReplaceRange(items);
            }
        }
    }
}
