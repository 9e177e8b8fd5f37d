/*
 * A list cell that, when shown, fills its picker from the item source configured on the bound
 * ParameterObject and writes each new selection index back to that object's Value.
 */
using PelbeRen.Configuration;
using PelbeRen.UI.Controls;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.UI.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PickerTemplate : ViewCell
    {
        public PickerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cell's binding context must already hold a ParameterObject by the time it
            // appears.
            var bindingContext = (BindingContext as ParameterObject);
            // The configured item source must implement IList, because the picker's ItemsSource is
            // typed that way.
            DataPicker.ItemsSource = (System.Collections.IList)bindingContext.ParameterViewConfiguration.ItemSource;
            base.OnAppearing();
        }
        void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ParameterObject = (BindingContext as ParameterObject);
            var Picker = (sender as Picker);
            // Value receives the position rather than the item itself, so it matches the item
            // source's order.
            ParameterObject.Value = Picker.SelectedIndex;
        }
    }
}
