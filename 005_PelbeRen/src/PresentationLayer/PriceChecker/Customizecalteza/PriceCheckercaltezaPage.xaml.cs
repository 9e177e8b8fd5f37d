using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

using PelbeRen.PresentationLayer.Login;

using PelbeRen.DataLayer;
using PelbeRen.DataLayer.DatabaseClasses;
using PelbeRen.DataLayer.HelperClasses;
using PelbeRen.DataLayer.NovimondClasses;
using PelbeRen.DataLayer.StaticResources;
using PelbeRen.DataLayer.LocalizedResources;

namespace PelbeRen.PresentationLayer.PriceChecker.Customizecalteza
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceCheckercaltezaPage : ContentPage
    {
        // Page Constructor
        public PriceCheckercaltezaPage()
        {
            InitializeComponent();

            this.StampColorSettings();
			this.StampAdjustments();
        }

        // Methods to Calibrate Stamp size
        private void StampColorSettings()
        {
            stamp.BorderColor = Color.Black;
            stamp.BackgroundColor = Color.White;
        }

        private void StampAdjustments()
        {
            // Here we take into consideration of Devices with various Heights
#if __IOS__

            if (DeviceDefinitions.IsIPhoneX)
            {
                stamp.SetRelativeSize(0.7, 0.4);
                stamp.SetTextSize(25);     
            }
            else
            {
                stamp.SetRelativeSize(0.7, 0.6);
                stamp.SetTextSize(30);   
            }
#endif
        }

        private void NovimondPlusClicked()
        {
            (new Login.NovimondcaltezaPage()).ShowModally();
        }
    }
}
