using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.PriceCheckerPage.Views
{
    /// <summary>
    /// The price check: a product found by its barcode, or chosen by name on the product list (its
    /// "PriceCheckerPage" mode hands the choice back in TempSettings.ProductObj), shown in the price rows.
    /// </summary>
    public partial class PriceCheckerMainPage
    {
        public List<WarehouseInfo> Rows { get; private set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (TempSettings.ProductObj != null)
            {
                Show(TempSettings.ProductObj);
                TempSettings.ProductObj = null;
            }
        }

        async void OnBarcodeCompleted(object sender, EventArgs e) => await SearchByBarcode(EntryBarcode.Text);

        async void OnNameCompleted(object sender, EventArgs e) => await SearchByName(EntryName.Text);

        public async Task SearchByBarcode(string barcode)
        {
            if (string.IsNullOrWhiteSpace(barcode))
                return;
            Show(await new GettingProduct().GetByBarcode(barcode.Trim()), barcode);
        }

        /// <summary>The same name searched again within five minutes shows the list kept from the last search.</summary>
        public async Task SearchByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return;
            var last = TempSettings.LastShowProductListPage;
            var products = last.products != null && last.searchProduct == name && last.property == "name" && (DateTime.Now - last.data).TotalMinutes < 5
                ? last.products : await new GettingProduct().GetProductsByProperty("name", name);
            if (products.Count == 0)
                Show(null, name);
            else
                await Navigation.PushAsync(new ShowProductListPage(products, null, "Wybierz towar", name, "name", "PriceCheckerPage"));
        }

        void Show(Product p, string searched = "")
        {
            LabelInfo.Text = p == null ? "Nie znaleziono towaru: " + searched : "";
            var sp = !TempSettings.UserRestriction.Contains("CenaSprz");
            Rows = p == null ? new List<WarehouseInfo>() : new List<WarehouseInfo> { new WarehouseInfo
            {
                IsItem1 = true, Item1left = p.Name, Item1right = sp ? p.Price.ToString("N2") + " zł" : "",
                IsItem2 = true, Item2left = "Symbol", Item2right = p.Symbol,
                IsItem3 = true, Item3left = "Kod", Item3right = p.Barcode,
                IsItem4 = sp, Item4left = "Cena sprzedaży", Item4right = p.PriceSp.ToString("N2") + " zł",
                IsItem5 = !TempSettings.UserRestriction.Contains("CenaZak"), Item5left = "Cena zakupu", Item5right = p.PriceZak.ToString("N2") + " zł",
                IsItem6 = true, Item6left = "Stan", Item6right = p.WarehouseState.ToString("N2") + " " + p.Jm
            } };
            PriceList.ItemTemplate = new DataTemplate(CreatePriceItemCell);
            PriceList.ItemsSource = Rows;
        }
    }
}
