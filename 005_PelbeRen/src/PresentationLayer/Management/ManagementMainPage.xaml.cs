/*
 * Serves as a hub page: each time it appears it broadcasts a "Management" message through
 * MessagingCenter, and each handler pushes a newly created page onto the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Management
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManagementMainPage : ContentPage
    {
        public ManagementMainPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs again when a pushed page is popped, so subscribers receive this
            // message on each return, not just on first display.
            MessagingCenter.Send(this, "Management");
        }

        async void CommonParams(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CommonParamsPage());
        }

        async void DeviceParams(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new DeviceParamsPage());
        }

        async void UserList(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new UsersPage());
        }

        async void UserRestriction(object sender, EventArgs e)
        {
            // The same RestrictionPage type serves both restriction handlers; only the "user" or
            // "device" string passed to it differs.
            await Navigation.PushAsync(new RestrictionPage("user"));
        }

        async void DeviceRestriction(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new RestrictionPage("device"));
        }
    }
}
