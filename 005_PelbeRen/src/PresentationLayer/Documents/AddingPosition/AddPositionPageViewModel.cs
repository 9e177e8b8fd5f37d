using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.CreatingProduct;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.PresentationLayer.Documents.EditingDocument;
using PelbeRen.PresentationLayer.Documents.PositionAdditives;
using PelbeRen.PresentationLayer.Licensing;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    /// <summary>
    /// Adding positions to a document: a product searched by barcode, index (symbol) or name,
    /// the list of products found, the document's remarks, the target warehouse and the signature.
    /// </summary>
    public class AddPositionPageViewModel : BaseViewModel
    {
        Document _document;
        readonly INavigation _navigation;
        readonly GettingProduct _gettingProduct = new GettingProduct();

        public AddPositionPageViewModel(Document document, INavigation navigation)
        {
            _document = document;
            _navigation = navigation;
            IsBarcode = true;
            UwagiButtonText = "Uwagi";
            ShowDocument(document);
            UwagiArch = Uwagi;
            ReturnCommand = new Command(() => ReturnToSelectedPage(typeof(DocumentsListView), _navigation));
            SaveSignProductPositonCommand = new Command(() => SaveSign?.Invoke());
            // The document's positions (view, change, delete).
            ShowDeletedCommand = new Command(async () => await _navigation.PushAsync(new EditDocumentPage(await DependencyService.Get<DocumentRepository>().GetItemAsync(_document.Id))));
        }

        /// <summary>Saves the signature from the page's signature pad (set by the page).</summary>
        public Action SaveSign { get; set; }

        public Command ReturnCommand { get; set; }
        public Command ShowDeletedCommand { get; set; }
        public Command SaveSignProductPositonCommand { get; set; }

        void ShowDocument(Document document)
        {
            DocNumber = document.Number;
            CurrentDocName = $"{document.DocumentTypes}: {document.Number}";
            ContrName = document.ContrName;
            Uwagi = document.Uwagi ?? "";
        }

        public async Task ReLoadDocument()
        {
            var document = await DependencyService.Get<DocumentRepository>().GetItemAsync(_document.Id);
            if (document == null)
                return;
            _document = document;
            ShowDocument(document);
            UwagiArch = Uwagi;
        }

        /// <summary>
        /// Searches for a product: "barcode" - one product by barcode (an unknown barcode: a new product when the
        /// settings allow it), "name" / "symbol" - a list of products. False when nothing was found.
        /// </summary>
        public async Task<bool> SearchProducts(string property)
        {
            var value = (property == "name" ? ProductName : property == "symbol" ? ProductSymbol : Barcode)?.Trim();
            if (string.IsNullOrEmpty(value))
            {
                IsNotFound = true;
                await WarninigMessage("Wprowadź kod, indeks lub nazwę towaru.", "Uwaga");
                return false;
            }
            if (TempSettings.NoviLic == NoviLicense.DEMO && _document.Positions.Count >= new DemoVersionConstraints().GetPositionsCount())
            {
                await WarninigMessage($"W wersji demonstracyjnej można dodać maksymalnie {new DemoVersionConstraints().GetPositionsCount()} pozycje", "Uwaga");
                return false;
            }
            var docType = _document.DocumentTypes.ToString();
            if (property == "barcode")
            {
                var product = await _gettingProduct.GetByBarcode(value, _document.WarehouseId, docType, contractorStrId: _document.ContrId ?? "", priceL: _document.ContrPriceLevel ?? "");
                if (product != null && product.Barcode != null)
                {
                    await OpenProduct(product);
                    return true;
                }
                IsNotFound = true;
                if ((bool)ParametersContainer.Instance.CanAddedNewProductToDatabase.Value)
                {
                    await _navigation.PushAsync(new CreateProductPage(value, _document));
                    return false;
                }
                await WarninigMessage($"Nie znaleziono produktu o kodzie {value}", "Nie znaleziono");
                return false;
            }
            var products = await _gettingProduct.GetProductsByProperty(property, value, _document.WarehouseId, docType, _document.ContrId ?? "", _document.ContrPriceLevel ?? "");
            Products = products ?? new List<Product>();
            if (Products.Count == 0)
            {
                IsNotFound = true;
                await WarninigMessage($"Nie znaleziono produktu: {value}", "Nie znaleziono");
                return false;
            }
            await _navigation.PushAsync(new ShowProductListPage(Products, _document, CurrentDocName, value, property));
            return true;
        }

        /// <summary>
        /// The chosen product: its quantity on the quantity page (the customer's version by the customization code), or,
        /// when the quantity is the default and the document asks for a serial number / location / description, only those fields.
        /// </summary>
        public async Task OpenProduct(Product product)
        {
            var p = ParametersContainer.Instance;
            bool additives = (bool)p.IsSerialCodeVisible.Value
                || (bool)p.IsLocationVisible.Value && !(bool)p.IsOneLocationAllBatch.Value
                || (bool)p.IsCommentVisible.Value && !(bool)p.IsOneCommentAllBatch.Value;
            if ((bool)p.CanDisplayDefaulQuantityOfProduct.Value && additives)
                await _navigation.PushAsync(new AddPositionAdditivesPage(product, _document));
            else if (TempSettings.CustomizationCode == "calteza" || TempSettings.CustomizationCode == "681447")
                await _navigation.PushAsync(new AddQuantitycaltezaPage(product, _document));
            else
                await _navigation.PushAsync(new AddQuantityPage(product, _document));
        }

        /// <summary>The document's remarks typed into the dialog; saved at once.</summary>
        public void EditUwagi()
        {
            UserDialogs.Instance.Prompt(new PromptConfig
            {
                Title = "Uwagi",
                Message = "Uwagi do dokumentu",
                Placeholder = Uwagi,
                IsCancellable = true,
                OnAction = async result =>
                {
                    if (!result.Ok)
                        return;
                    Uwagi = result.Text;
                    await UpdateDocumentUwagi(false);
                }
            });
        }

        /// <summary>Saves the remarks in the document (showMessage: a confirmation for the user).</summary>
        public async Task UpdateDocumentUwagi(bool showMessage)
        {
            var repository = DependencyService.Get<DocumentRepository>();
            var document = await repository.GetItemAsync(_document.Id);
            if (document == null)
                return;
            document.Uwagi = Uwagi;
            await repository.UpdateItemAsync(document);
            UwagiArch = Uwagi;
            if (showMessage)
                await WarninigMessage("Zapisano uwagi.", "Uwagi");
        }

        /// <summary>The target warehouse (MM) saved in the document in the contractor's place.</summary>
        public async Task UpdateDocumentWarehouseTo(int number, string name)
        {
            var repository = DependencyService.Get<DocumentRepository>();
            var document = await repository.GetItemAsync(_document.Id);
            if (document == null)
                return;
            document.ContrId = number.ToString();
            document.ContrName = name;
            await repository.UpdateItemAsync(document);
            ContrName = name;
        }

        string _barcode, _productName, _productSymbol, _contrName, _currentDocName, _uwagi, _uwagiButtonText;
        bool _isBarcode, _isProductName, _isProductSymbol, _isNotFound, _isSignPad, _isSignButtonSave, _isConnectBusy;
        List<Product> _products = new List<Product>();
        List<PocoWarehouses> _magazyny = new List<PocoWarehouses>();
        PocoWarehouses _magazinWarehouse;
        ImageSource _barCodeImage;
        double _barCodeImageWidthRequests;

        public string DocNumber { get; set; }
        public string UwagiArch { get; set; }
        public bool IsReturning { get; set; }

        public string Barcode { get => _barcode; set => SetProperty(ref _barcode, value); }
        public string ProductName { get => _productName; set => SetProperty(ref _productName, value); }
        public string ProductSymbol { get => _productSymbol; set => SetProperty(ref _productSymbol, value); }
        public string ContrName { get => _contrName; set => SetProperty(ref _contrName, value); }
        public string CurrentDocName { get => _currentDocName; set => SetProperty(ref _currentDocName, value); }
        public string Uwagi { get => _uwagi; set => SetProperty(ref _uwagi, value); }
        public string UwagiButtonText { get => _uwagiButtonText; set => SetProperty(ref _uwagiButtonText, value); }
        public bool IsBarcode { get => _isBarcode; set => SetProperty(ref _isBarcode, value); }
        public bool IsProductName { get => _isProductName; set => SetProperty(ref _isProductName, value); }
        public bool IsProductSymbol { get => _isProductSymbol; set => SetProperty(ref _isProductSymbol, value); }
        public bool IsNotFound { get => _isNotFound; set => SetProperty(ref _isNotFound, value); }
        public bool IsSignPad { get => _isSignPad; set => SetProperty(ref _isSignPad, value); }
        public bool IsSignButtonSave { get => _isSignButtonSave; set => SetProperty(ref _isSignButtonSave, value); }
        public bool IsConnectBusy { get => _isConnectBusy; set => SetProperty(ref _isConnectBusy, value); }
        public List<Product> Products { get => _products; set => SetProperty(ref _products, value); }
        public List<PocoWarehouses> Magazyny { get => _magazyny; set => SetProperty(ref _magazyny, value); }
        public PocoWarehouses MagazinWarehouse { get => _magazinWarehouse; set => SetProperty(ref _magazinWarehouse, value); }
        public ImageSource BarCodeImage { get => _barCodeImage; set => SetProperty(ref _barCodeImage, value); }
        public double BarCodeImageWidthRequests { get => _barCodeImageWidthRequests; set => SetProperty(ref _barCodeImageWidthRequests, value); }
    }
}
