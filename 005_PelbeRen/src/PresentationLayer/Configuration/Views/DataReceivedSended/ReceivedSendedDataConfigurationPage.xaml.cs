/*
 * Shows the data structure parameters of a received/sent data configuration and keeps each
 * parameter's ordinal number in step with its position. The second constructor binds the view
 * model, subscribes to "ItemDrag" messages from two Android drag components, and loads the items.
 * After each drag, add and appearance, SortData renumbers the parameters. Leaving the page saves
 * them.
 */
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.UI.Controls;
using PelbeRen.UI.Controls.CutsomRadioButton;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceivedSendedDataConfigurationPage : ContentPage
    {
        /// <summary>
        /// Set only by the view-model constructor; every handler and override below reads it.
        /// </summary>
        private SendedReceivedDataViewModel _viewModel;

        public ReceivedSendedDataConfigurationPage()
        {
            InitializeComponent();
        }

        public ReceivedSendedDataConfigurationPage(SendedReceivedDataViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = _viewModel = viewModel;

            // Both drag sources send the same message, and each triggers renumbering after the
            // user reorders rows.
            MessagingCenter.Subscribe<Droid.Renderers.DragAndDropListViewRenderer>(this, "ItemDrag", (obj) =>
            {
                SortData();
            });

            MessagingCenter.Subscribe<Droid.Custom.ItemDragListener>(this, "ItemDrag", (obj) =>
            {
                SortData();
            });

            viewModel.LoadItemsCommand.Execute(null);
        }

        private void SortData()
        {
            // If the list's source is not a sequence of parameters, the method logs the problem
            // and returns without renumbering.
            var DataStructure = ItemsListView.ItemsSource as IEnumerable<DataStructureParameter>;

            if (DataStructure == null)
            {
                Console.WriteLine("Error: ItemsSource is not a list of data structure parameters");
                return;
            }

            foreach (var DataStructureParameter in DataStructure)
            {
                // The number comes from the view model's collection, not from the enumeration
                // order: the item at index 2 there gets OrdinalNumber 3.
                DataStructureParameter.OrdinalNumber = _viewModel.DataStructureParameters.IndexOf(DataStructureParameter) + 1;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Items are reloaded before renumbering, so the ordinals match the fresh data.
            _viewModel.LoadItemsCommand.Execute(null);

            SortData();
        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Pushing FieldSettingsPage also raises OnDisappearing, so parameters are saved before
            // a field is edited.
            _viewModel.SaveParametersCommand.Execute(null);
        }

        async void OnItemSelected(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as DataStructureParameter;
            if (item == null)
            {
                return;
            }

            await Navigation.PushAsync(new FieldSettingsPage(new DataFieldSettingsViewModel(item, _viewModel.LetToSettingFieldsLength)));

            // Manually deselect item.
            ItemsListView.SelectedItem = null;
        }

        async void AddItem(object sender, SelectedItemChangedEventArgs args)
        {
            var item = args.SelectedItem as DataStructureParameter;

            if (item == null)
            {
                return;
            }

            // The chosen item is broadcast rather than added here, so the subscribers to "AddItem"
            // do the insertion.
            MessagingCenter.Send<ReceivedSendedDataConfigurationPage, DataStructureParameter>(this, "AddItem", item);

            _viewModel.CloseTappedCommand.Execute(null);

            // Clearing the selection lets the same menu entry be picked again.
            MenuItemsListView.SelectedItem = null;

            SortData();
        }


        private void SeparatorRadioButton_CheckedChanged(object sender, int e)
        {
            var radioButton = sender as CustomRadioButton;

            // An Id of -1 is ignored and never reaches the view model.
            if (radioButton == null || radioButton.Id == -1)
            {
                return;
            }

            _viewModel.OnCheckedChanged(radioButton.Id);
        }
    }
}
