/*
 * A list cell that, when shown, fills its radio group from the item source configured on the bound
 * ParameterObject. When the checked option changes, it records that option's index in Value and
 * the option's text in the configuration's Description.
 */
using PelbeRen.Configuration;
using PelbeRen.UI.Controls;
using PelbeRen.UI.Controls.CutsomRadioButton;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.UI.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioButtonTemplate : ViewCell
    {
        public RadioButtonTemplate()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            var bindingContext = (BindingContext as ParameterObject);
            DataRadioButton.ItemsSource = bindingContext.ParameterViewConfiguration.ItemSource;
            base.OnAppearing();
        }

        /// <summary>
        /// The sender is the radio button that was checked, and e is the index of the chosen
        /// option.
        /// </summary>
        void BindableRadioGroup_CheckedChanged(object sender, int e)
        {
            var ParameterObject = (BindingContext as ParameterObject);
            var CustomRadioButton = (sender as CustomRadioButton);
            ParameterObject.Value = e;
            // Description is overwritten on every change, so it always shows the label of the most
            // recent choice.
            ParameterObject.ParameterViewConfiguration.Description = CustomRadioButton.Text;
        }
    }  
}
