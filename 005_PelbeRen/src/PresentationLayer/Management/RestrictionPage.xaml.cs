/*
 * Binds a RestrictionVM as the page's context and forwards the page's events to it. The view model
 * then reloads restrictions for either the prompt state or the chosen list item. Each time the
 * page appears, the selection is cleared. On back, the view model is asked to return to
 * ManagementMainPage.
 */
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Repository.Models;

namespace PelbeRen.PresentationLayer.Management
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestrictionPage : ContentPage
    {


        private RestrictionVM viewModel;
        string what;


        public RestrictionPage(string what)
        {
            this.what = "";
            InitializeComponent();
            // The view model gets this page's Navigation, and the same instance is kept in a field
            // so the event handlers below can reach it.
            BindingContext = viewModel = new RestrictionVM(this.Navigation);
            this.what = what;
            viewModel.What = what;
        }


      
      

        protected override void OnAppearing()
        {
            base.OnAppearing();
           
            // Clearing SelectedId before LoadRestriction makes every reappearance reload with no
            // selection, under one of two prompt titles chosen by whether what equals "user".
            viewModel.SelectedId = "";
            viewModel.Title = what=="user"?"Wybierz użytkownika" : "Wybierz kolektor" ;
            viewModel.LoadRestriction();
        }

        public void OnSelected(object sender, System.EventArgs e)
        {
            TempObj item = (TempObj)((ListView)sender).SelectedItem;
            // The selected row's Name becomes the title and its Id, as a string, becomes
            // SelectedId before the reload.
            viewModel.Title = item.Name;
            viewModel.SelectedId = item.Id.ToString();
            viewModel.LoadRestriction();
        }

        protected override bool OnBackButtonPressed()
        {

            viewModel.ReturnToSelectedPage(typeof(ManagementMainPage), this.Navigation);

            // The base result still decides whether default back handling runs after the view
            // model's navigation call.
            return base.OnBackButtonPressed();

        }



        void OnToggled(object sender, ToggledEventArgs e)
        {
            Switch s = (Switch)sender;
            viewModel.OnSwichToggled(s);
        }




    }

}
