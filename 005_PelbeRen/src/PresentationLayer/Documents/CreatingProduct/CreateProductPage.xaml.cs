/*
 * Shows a product-creation form backed by a view model built from the barcode, document and page
 * navigation, and focuses one of two product name fields on each appearance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Repository.Models;

namespace PelbeRen.PresentationLayer.Documents.CreatingProduct
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateProductPage : ContentPage
    {
        private CreateProductViewModel _viewModel;

        public CreateProductPage(string barcode, Document document)
        {         
            InitializeComponent();
            // The same instance is kept in a field so DisplayKeyboard can read its keyboard flag
            // later.
            BindingContext = _viewModel = new CreateProductViewModel(barcode,document, Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            DisplayKeyboard();
        }

        private void DisplayKeyboard()
        {
            // The view model's flag picks which product name field receives focus.
            if (_viewModel.CanDisplayKeyboard)
            {
                ProductName.Focus();
            }
            else
            {
                ProductNameNK.Focus();
            }
        }
    }
}
