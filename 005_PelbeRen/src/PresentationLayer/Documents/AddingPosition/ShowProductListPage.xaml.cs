/*
 * Lists products so the user can pick one. The pick is either handed back to the price checker
 * page through static settings or used to open a quantity-entry page for the current document.
 * When the price checker opens this page, the constructor also stores the list, search term and
 * property in those settings. A busy flag blocks repeat selections while navigation runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Converters;
using PelbeRen.Repository.Mappers;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowProductListPage : ContentPage
    {
        /// <summary>
        /// Set while a selection is being handled, so that further selection events are ignored.
        /// </summary>
        bool _isBusy = false;
        Document _document;
        string fromPage;
        string kodKastomizacji = "";
        private ShowProductListViewModel _viewModel;

        public ShowProductListPage(List<Product> pr, Document document, string documentName, string searchProduct, string property, string _fromPage = "")
        {
            InitializeComponent();
            fromPage = _fromPage;

            _document = document;

            if (fromPage == "PriceCheckerPage")
            {
                TempSettings.LastShowProductListPage.products = pr;
                
                // The timestamp is refreshed only when it is at least five minutes old, so
                // openings within five minutes keep the earlier time.
                if ((DateTime.Now - TempSettings.LastShowProductListPage.data).TotalMinutes >= 5)
                    TempSettings.LastShowProductListPage.data = DateTime.Now;

                TempSettings.LastShowProductListPage.searchProduct = searchProduct;
                TempSettings.LastShowProductListPage.property = property;
            }
            
            
            // A missing document is passed to the view model as "brak" instead of a type name.
            string dokumentType = document != null ? document.DocumentTypes.ToString() : "brak";
            BindingContext = _viewModel = new ShowProductListViewModel(pr, documentName, searchProduct, property, dokumentType, Navigation);
        }

        public async Task GoToPage(Page page)
        {                      
            await Navigation.PushAsync(page);
        }

        async void OnProductSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (_isBusy) return;

            _isBusy = true;
            // The selected list item is a PocoProduct and is mapped to a Product before use.
            Product wybranyProdukt = new ProductMapper().PocoProductToProduct((PocoProduct)((ListView)sender).SelectedItem);

            if (fromPage == "PriceCheckerPage")
            {
                // The chosen product goes back to the caller through static settings, which are
                // read after the pop.
                TempSettings.ProductObj = wybranyProdukt;
                TempSettings.showKeyboard = false;
                await Navigation.PopAsync();
            }
            else if (TempSettings.CustomizationCode == "calteza" || TempSettings.CustomizationCode == "681447")
                await GoToPage(new AddQuantitycaltezaPage(wybranyProdukt,_document));
            else
                await GoToPage(new AddQuantityPage(wybranyProdukt, _document));
            // This is cleared only after the awaited navigation above has finished.
            _isBusy = false;
        }
    }
}
