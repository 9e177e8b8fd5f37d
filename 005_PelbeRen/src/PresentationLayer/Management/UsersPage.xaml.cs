/*
 * Shows a user list bound to a UsersVM that shares this page's navigation. The page reloads users
 * on each appearance, hands back presses to the view model, and passes switch toggles to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Management
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsersPage : ContentPage
    {
        UsersVM viewModel;

        public UsersPage()
        {
            InitializeComponent();
            // One instance serves as both binding source and handler target.
            BindingContext = viewModel = new UsersVM(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            viewModel.LoadUsers();
        }

        protected override bool OnBackButtonPressed()
        {
            // Runs before the default back handling, whose result is still returned.
            viewModel.ReturnToSelectedPage(typeof(ManagementMainPage), Navigation);
            return base.OnBackButtonPressed();
        }

        void OnToggled(object sender, ToggledEventArgs e)
        {
            // Throws InvalidCastException if the event source is not a Switch.
            var b = (Switch)sender;
            viewModel.OnSwichToggled(b);
        }
    }
}
