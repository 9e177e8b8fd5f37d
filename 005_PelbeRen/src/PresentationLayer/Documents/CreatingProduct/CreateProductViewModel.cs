using System.Globalization;
using System.Threading.Tasks;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.CreatingProduct
{
    /// <summary>
    /// A new product for an unknown barcode: name, net purchase price and gross sales price; saved in the
    /// device's database, it goes to the quantity page as a found product does.
    /// </summary>
    public class CreateProductViewModel : BaseViewModel
    {
        readonly Document _document;
        readonly INavigation _navigation;
        readonly NumberFormatInfo nf = new NumberFormatInfo { NumberDecimalSeparator = "." };
        Product _product;
        bool _isVisibleCenyNetto, _cenyNetto;
        string _tmpPriceZak, _tmpPriceSp;

        public Command AddPositionCommand { get; set; }

        public CreateProductViewModel(string barcode, Document document, INavigation navigation)
        {
            _document = document;
            _navigation = navigation;
            Title = "Nowy towar";
            Product = new Product
            {
                Barcode = barcode,
                Jm = "szt.",
                QuantityTimes = 1,
            };
            Product.Vat = Parse(ParametersContainer.Instance.DefaultVatOfNewProduct.Value?.ToString());
            // The mark at the price the document uses (net purchase or gross sales).
            CenyNetto = TempSettings.DocumentTypesPriceZakList.Contains(document.DocumentTypes.ToString());
            IsVisibleCenyNetto = true;
            AddPositionCommand = new Command(async () => await AddPosition());
        }

        public async Task AddPosition()
        {
            if (IsBusy)
                return;
            if (string.IsNullOrWhiteSpace(Product.Name))
            {
                await WarninigMessage("Podaj nazwę nowego towaru.", "Uwaga");
                return;
            }
            IsBusy = true;
            var docType = _document.DocumentTypes.ToString();
            Product.PriceZak = Parse(tmpPriceZak);
            Product.PriceSp = Parse(tmpPriceSp);
            Product.Price = DocumentAdaptation.GetRightPrice(docType, Product.PriceZak, Product.PriceSp);
            Product.WhatPrices = DocumentAdaptation.GetPriceDesc(docType);
            await new AddProductToDatabase().Add(Product);
            IsBusy = false;
            await _navigation.PushAsync(new AddQuantityPage(Product, _document));
        }

        decimal Parse(string text)
        {
            return decimal.TryParse((text ?? "").Replace(',', '.'), NumberStyles.Number, nf, out decimal value) ? value : 0;
        }

        public Product Product { get => _product; set => SetProperty(ref _product, value); }
        public bool IsVisibleCenyNetto { get => _isVisibleCenyNetto; set => SetProperty(ref _isVisibleCenyNetto, value); }
        public bool CenyNetto { get => _cenyNetto; set => SetProperty(ref _cenyNetto, value); }
        public string tmpPriceZak { get => _tmpPriceZak; set => SetProperty(ref _tmpPriceZak, value); }
        public string tmpPriceSp { get => _tmpPriceSp; set => SetProperty(ref _tmpPriceSp, value); }
    }
}
