/*
 * Code-behind for a Xamarin.Forms page that creates its own view model as binding context and has
 * it load items each time the page appears.
 */
using PelbeRen.PresentationLayer.Diagnostic.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Diagnostic.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticPage : ContentPage
	{
        private DiagnosticPageViewModel _viewModel;

        public DiagnosticPage ()
		{
			InitializeComponent ();
			// The same instance is kept in the field, so OnAppearing loads into the object the
			// XAML binds to.
			this.BindingContext = _viewModel = new DiagnosticPageViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so returning to the page reloads the items.
            await _viewModel.ExecuteLoadItemsCommand();
            
        }
    }
}
