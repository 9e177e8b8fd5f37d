/*
 * Converts repository products into display products for a product picker, decides once whether
 * prices may be shown, and, for a name, symbol or location search, splits the searched field into
 * the text before, at and after the match so the matched part can be shown separately. The
 * constructor does all the work and assigns the result to Products; SelectedProduct holds the
 * chosen entry.
 */
using System.Collections.Generic;
using System.Linq;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    public class ShowProductListViewModel : BaseViewModel
    {
        private List<PocoProduct> _products;
        private PocoProduct _selectedProduct;
        public INavigation Navigation { get; set; }

        public ShowProductListViewModel(List<Product> pr, string title, string searchFrame, string property, string docT, INavigation navigation)
        {
            Navigation = navigation;

            Title = title;

            // Prices are hidden in two cases: the user has the "CenaZak" restriction and the
            // document type is in DocumentTypesPriceZakList, or the user has the "CenaSprz"
            // restriction and the document type is not in that list.
            var restrictPrice = TempSettings.UserRestriction.Contains("CenaSprz");
            var priceZak = TempSettings.UserRestriction.Contains("CenaZak");
            var priceZakList = TempSettings.DocumentTypesPriceZakList.Contains(docT);
            var isPriceVisible = true;

            if (priceZak & priceZakList)
                isPriceVisible = false;
            if (restrictPrice && !priceZakList)
                isPriceVisible = false;

            // The search text length gives the length of the middle, matched segment in every
            // split below.
            var word = searchFrame.Length;

            var po = new List<PocoProduct>();

            foreach (var k in pr)
            {
                // For an additional barcode with QuantityTimes above 1, stock is shown in that
                // barcode's units, e.g. WarehouseState 12 with QuantityTimes 6 gives 2; the
                // unconverted figure is kept in WarehouseStateOryg.
                var p = new PocoProduct
                {
                    Id = k.Id,
                    Jm = k.Jm,
                    Barcode = k.Barcode,
                    IsAdditionalBarcode = k.IsAdditionalBarcode,

                    WarehouseState = k.IsAdditionalBarcode && k.QuantityTimes > 1 ? k.WarehouseState / k.QuantityTimes : k.WarehouseState,
                    WarehouseStateOryg = k.WarehouseState,

                    WhatPrices = k.WhatPrices,
                    Vat = k.Vat,
                    Price = k.Price,
                    IsPriceVisible = isPriceVisible,
                    PriceZak = k.PriceZak,
                    PriceSp = k.PriceSp,
                    PriceLitr = k.PriceLitr,
                    NewPrice = k.NewPrice,

                    Description = k.Description,
                    Quantity = k.Quantity,
                    QuantityTimes = k.QuantityTimes,
                    Additives = k.Additives,
                    SerialCode = k.SerialCode,
                    Location = k.Location,
                    Comment = k.Comment,

                    IsJsonInInfor = k.IsJsonInInfor,
                    IsImage = k.IsImage,
                    Infor = k.Infor,
                    Info = k.Info,
                    IsLocation = false,
                    IsProductBatch = k.IsProductBatch
                };


                if (property == "name")
                {
                    // Idx is a 1-based match position, with 0 meaning no split. For Name "Red
                    // apple", search "app" (word 3) and Idx 5: Name1 "Red ", Name2 "app", Name3
                    // "le". Idx - 1 + word must not exceed the field length, or Substring throws.
                    p.Name1 = k.Idx == 0 ? k.Name : k.Name.Substring(0, k.Idx - 1);
                    p.Name2 = k.Idx == 0 ? "" : k.Name.Substring(k.Idx - 1, word);
                    p.Name3 = k.Idx == 0 ? "" : k.Name.Substring((word + k.Idx) - 1);
                    p.Symbol1 = k.Symbol;
                    p.Symbol2 = "";
                    p.Symbol3 = "";
                }
                else if (property == "symbol")
                {
                    p.Symbol1 = k.Idx == 0 ? k.Symbol : k.Symbol.Substring(0, k.Idx - 1);
                    p.Symbol2 = k.Idx == 0 ? "" : k.Symbol.Substring(k.Idx - 1, word);
                    p.Symbol3 = k.Idx == 0 ? "" : k.Symbol.Substring((word + k.Idx) - 1);
                    p.Name1 = k.Name;
                    p.Name2 = "";
                    p.Name3 = "";
                }
                else if (property == "location")
                {
                    // IsLocation is true only when the search was by location, so the location
                    // parts are filled only then.
                    p.IsLocation = true;
                    p.Location1 = k.Idx == 0 ? k.Location : k.Location.Substring(0, k.Idx - 1);
                    p.Location2 = k.Idx == 0 ? "" : k.Location.Substring(k.Idx - 1, word);
                    p.Location3 = k.Idx == 0 ? "" : k.Location.Substring((word + k.Idx) - 1);
                    p.Name1 = k.Name;
                    p.Name2 = "";
                    p.Name3 = "";
                    p.Symbol1 = k.Symbol;
                    p.Symbol2 = "";
                    p.Symbol3 = "";
                }
                else
                {
                    // For any other property value, Name1 and Symbol1 hold the whole texts, and
                    // the second and third parts and the location parts stay unset.
                    p.Name1 = k.Name;
                    p.Symbol1 = k.Symbol;
                }
                po.Add(p);
            }
            // Assigning through the property rather than the field passes the list to SetProperty.
            Products = po;
        }



        public List<PocoProduct> Products
        {
            get => _products;
            set => SetProperty(ref _products, value);
        }

        public PocoProduct SelectedProduct
        {
            get => _selectedProduct;
            set => SetProperty(ref _selectedProduct, value);
        }

    }
}
