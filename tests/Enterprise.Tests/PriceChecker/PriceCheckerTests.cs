using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Enterprise.Tests.Media;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.PriceCheckerPage.Views;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.PriceChecker
{
    /// <summary>The price check on the local base: by barcode, and by name through the product list.</summary>
    [Collection("Core")]
    public class PriceCheckerTests
    {
        readonly NavigationPage screen = OnScreen.Open(() => new PriceCheckerMainPage());
        PriceCheckerMainPage Page => (PriceCheckerMainPage)screen.RootPage;

        public PriceCheckerTests()
        {
            TempSettings.UserRestriction = new List<string>();
            TempSettings.LastShowProductListPage = new LastShowProductListPageClass();
            new ProductRepository().DeleteAllAsync().Wait();
            new ProductRepository().AddItemsAsync(new List<Product>
            {
                new Product { Barcode = "5907000000011", Name = "Kawa ziarnista 1kg", Symbol = "KAW-1", Jm = "szt", PriceZak = 41.20m, PriceSp = 59.90m, WarehouseState = 12 },
                new Product { Barcode = "5907000000028", Name = "Kawa mielona 250g", Symbol = "KAW-2", Jm = "szt", PriceZak = 9.10m, PriceSp = 14.50m }
            }).Wait();
        }

        [Fact]
        public async Task ProductFoundByBarcodeShowsItsPriceRows()
        {
            await Page.SearchByBarcode("5907000000011");
            var row = Assert.Single(Page.Rows);
            Assert.Equal(("Kawa ziarnista 1kg", "59,90 zł"), (row.Item1left, row.Item1right.Replace('.', ',')));
            Assert.True(row.IsItem5);

            TempSettings.UserRestriction = new List<string> { "CenaZak" };
            await Page.SearchByBarcode("0000000000000");
            Assert.Empty(Page.Rows);
            await Page.SearchByBarcode("5907000000028");
            Assert.False(Page.Rows[0].IsItem5);
        }

        [Fact]
        public async Task ProductChosenByNameOnTheProductListShowsItsPriceRows()
        {
            await Page.SearchByName("kawa");
            var list = Assert.IsType<ShowProductListPage>(screen.CurrentPage);
            var rows = (ListView)((StackLayout)list.Content).Children[0];
            var found = rows.ItemsSource.Cast<PocoProduct>().ToList();
            Assert.Equal(2, found.Count);
            rows.NotifyRowTapped(found.FindIndex(p => p.Barcode == "5907000000028"), null);
            Assert.Same(Page, screen.CurrentPage);
            Assert.Equal("KAW-2", Page.Rows[0].Item2right);

            // The same name again within five minutes shows the kept list, even after the base changed.
            await new ProductRepository().DeleteAllAsync();
            await Page.SearchByName("kawa");
            Assert.IsType<ShowProductListPage>(screen.CurrentPage);
        }
    }
}
