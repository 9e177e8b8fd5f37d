/*
 * Builds a Xamarin.Forms page from compiled XAML, with its busy flag cleared and a fixed title set
 * in code.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.PresentationLayer.Completion.ViewModels;

namespace PelbeRen.PresentationLayer.Completion.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletionNoPermissionsPage : ContentPage
    {
        public CompletionNoPermissionsPage()
        {
            IsBusy = false;
            Title = "Kompletacja";
            InitializeComponent();
            // Repeating these after InitializeComponent lets the code values override any the XAML
            // sets.
            IsBusy = false;
            Title = "Kompletacja";
        }
    }
}
