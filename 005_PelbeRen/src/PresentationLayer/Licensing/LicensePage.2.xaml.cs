/*
 * Code-behind for a licensing page that forwards each code entry's Completed event to a matching
 * command on its LicensingPageViewModel binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.PresentationLayer.DMS.Models;
using PelbeRen.UI.Controls;

namespace PelbeRen.PresentationLayer.Licensing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensePage : ContentPage
    {
        public LicensePage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void ModulesCodeEntry_Completed(object sender, System.EventArgs e)
        {
            (BindingContext as LicensingPageViewModel).ActivateModuleCommand.Execute(((Entry)sender).Text);
            // Clears the module code field only after the command has run with the entry's text.
            ModuleCode.Text = "";
        }

        /// <summary>
        /// Passes null, so no typed text reaches the command, unlike the module handler above.
        /// </summary>
        void ActivationCodeEntry_Completed(object sender, EventArgs e)
        {
            (BindingContext as LicensingPageViewModel).ActivateLicenceCommand.Execute(null);
        }

        void CustomizationCodeEntry_Completed(object sender, EventArgs e)
        {
            (BindingContext as LicensingPageViewModel).ActivateCustomizationCommand.Execute(null);
        }
    }
}
