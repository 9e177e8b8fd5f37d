using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Contractors;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.Documents.ChoosingDocumentType;
using PelbeRen.PresentationLayer.Documents.CreatingDocument;
using PelbeRen.PresentationLayer.Documents.CreatingDocumentt;
using PelbeRen.PresentationLayer.Documents.CreatingProduct;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Documents
{
    /// <summary>
    /// Documents, part 1: the list, a new document (type, number, contractor) and adding positions,
    /// through the pages and view models as the app joins them, on a temp database.
    /// </summary>
    [Collection("Core")]
    public class DocumentsTests : ConsoleAnswers
    {
        readonly NavigationPage nav;
        readonly DocumentRepository documents = new DocumentRepository();

        public DocumentsTests()
        {
            // The app loaded as MainActivity loads it (the page on screen gets Appearing), without its start-up
            // reading the settings rows other tests left.
            Core.App.Start();
            new Host().Load(new PelbeRen.App());
            Core.App.Start();
            TempSettings.NoviLic = NoviLicense.DEMO;
            TempSettings.UserRestriction.Clear();
            TempSettings.DeviceRestriction.Clear();
            TempSettings.AddPositionPageByContractorPage = false;
            TempSettings.AddDocumentTypeInTransmissionPage = false;
            TempSettings.ContractorsType.Clear();
            TempSettings.isShowContractorsGroupOfline = false;
            Answer("");
            documents.DeleteAllAsync().Wait();
            nav = new NavigationPage(new ContentPage());
            Application.Current.MainPage = nav;
        }

        class Host : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
        {
            public void Load(Application app) => LoadApplication(app);
        }

        Page Top => nav.Navigation.NavigationStack.Last();

        async Task<Document> StoreDocument(string number, DocumentTypes type = DocumentTypes.PZ, int positions = 0)
        {
            var document = new Document { Number = number, DocumentTypes = type, Date = DateTime.Now.ToString("yyyyMMdd"), ContrName = "Pominięto kontahenta !", DocInfo = "|" };
            for (int i = 0; i < positions; i++)
                document.Positions.Add(new Position { Barcode = "P" + i, Name = "Pozycja " + i, Quantity = 1 });
            await documents.AddItemAsync(document);
            return document;
        }

        static async Task<Product> StoreProduct(string barcode, string symbol, string name, decimal stock = 0)
        {
            var product = new Product { Barcode = barcode, Symbol = symbol, Name = name, PriceZak = 2.5m, PriceSp = 4m, QuantityTimes = 1, Jm = "szt.", WarehouseState = stock };
            await new ProductRepository().AddItemAsync(product);
            return product;
        }

        async Task<AddPositionPage> OpenAddPosition(Document document)
        {
            var page = new AddPositionPage(document);
            await nav.PushAsync(page);
            return page;
        }

        /// <summary>Types the quantity on the quantity page and confirms it, as the scanner's Enter does.</summary>
        static void EnterQuantity(Page quantityPage, string quantity)
        {
            var entry = quantityPage.FindByName<Entry>("EntryQuantity");
            entry.Text = quantity;
            entry.SendCompleted();
        }

        [Fact]
        public async Task ListShowsTheStoredDocumentsDeletesAllOnlyAfterYesAndOpensOne()
        {
            var first = await StoreDocument("1/LISTA");
            await StoreDocument("2/LISTA");
            var list = new DocumentsListView();
            await nav.PushAsync(list);
            var model = (DocumentsListViewModel)list.BindingContext;
            await Wait.UntilAsync(() => model.Documents.Count == 2);

            var rows = (ListView)((StackLayout)list.Content).Children[0];
            rows.SelectedItem = model.Documents.First(d => d.Number == "1/LISTA");
            list.OnDocumentSelected(rows, EventArgs.Empty);
            Assert.IsType<AddPositionPage>(Top);
            await nav.PopAsync();

            Answer("Nie");
            model.GoToDeleteDocumentsCommand.Execute(null);
            await Task.Delay(200);
            Assert.Equal(2, (await documents.GetDocuments()).Count);
            Assert.Contains("Usunąć wszystkie dokumenty?", Printed);

            Answer("Tak");
            model.GoToDeleteDocumentsCommand.Execute(null);
            await Wait.UntilAsync(() => model.Documents.Count == 0);
            Assert.Empty(await documents.GetDocuments());
        }

        [Fact]
        public async Task TrialAllowsTwoDocumentsAndThreePositions()
        {
            var document = await StoreDocument("1/DEMO", positions: 3);
            await StoreDocument("2/DEMO");
            var list = new DocumentsListView();
            await nav.PushAsync(list);
            var model = (DocumentsListViewModel)list.BindingContext;
            await Wait.UntilAsync(() => model.Documents.Count == 2);

            list.OnAddPosition(null, EventArgs.Empty);
            await Wait.UntilAsync(() => Printed.Contains("maksymalnie 2 dokumenty"));
            Assert.Same(list, Top);
            Assert.False(await model.CheckIfDocumentCanBeAdded());

            await StoreProduct("5907000000301", "DEMO-1", "Towar demo");
            var add = await OpenAddPosition(document);
            var addModel = (AddPositionPageViewModel)add.BindingContext;
            addModel.Barcode = "5907000000301";
            Assert.False(await addModel.SearchProducts("barcode"));
            Assert.Contains("maksymalnie 3 pozycje", Printed);
            Assert.Same(add, Top);
        }

        [Fact]
        public async Task NewDocumentGetsTypeNumberByDateRefusesDuplicateAndGoesToContractor()
        {
            var types = new DocumentTypePage();
            await nav.PushAsync(types);
            var typeModel = (DocumentTypeViewModel)types.BindingContext;
            Assert.Equal("PZ - Przyjęcie Zewnętrzne", typeModel.DocumentsTypeList[(int)DocumentTypes.PZ]);
            await typeModel.SelectDocumentType(typeModel.DocumentsTypeList.First(t => t.Key == (int)DocumentTypes.PZ));
            var create = Assert.IsType<CreateDocumentPage>(Top);
            var model = (CreateDocumentViewModel)create.BindingContext;

            await model.SetDocumentNumber();
            Assert.Equal("1/" + DateTime.Now.ToString("yyMMdd"), model.Number);
            await model.ExecuteOnCreateClickCommand();
            Assert.IsType<ChooseContractorPage>(Top);
            var stored = Assert.Single(await documents.GetDocuments());
            Assert.Equal(DocumentTypes.PZ, stored.DocumentTypes);
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), stored.Date);

            // The next number of the day follows the stored one; the same number again is refused unless allowed.
            var again = new CreateDocumentViewModel(nav.Navigation, DocumentTypes.PZ);
            await again.SetDocumentNumber();
            Assert.Equal("2/" + DateTime.Now.ToString("yyMMdd"), again.Number);
            again.Number = stored.Number;
            await again.ExecuteOnCreateClickCommand();
            Assert.Equal("Dokument o tym numerze już istnieje", again.Error);
            again.Number = "";
            await again.ExecuteOnCreateClickCommand();
            Assert.Equal("Nie podano numeru dokumentu", again.Error);
            Assert.Single(await documents.GetDocuments());

            ParametersContainer.Instance.CanAddDocumentsWithTheSameNumber.Value = true;
            var allowed = new CreateDocumentViewModel(nav.Navigation, DocumentTypes.PZ) { Number = stored.Number };
            await allowed.ExecuteOnCreateClickCommand();
            Assert.Equal(2, (await documents.GetDocuments()).Count);
        }

        [Fact]
        public async Task WithHttpTheTypesComeFromTheServer()
        {
            using var server = new Core.TestServer();
            server.Routes["novi/documenttypes"] = (200, "[\"WZ\",\"MM\",\"FS\"]");
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            var model = new DocumentTypeViewModel(nav.Navigation);
            await Wait.UntilAsync(() => model.DocumentsTypeList.Count == 3);
            Assert.Equal(new[] { "WZ - Wydanie Zewnętrzne", "MM - Przesunięcie międzymagazyn.", "FS - Faktura Sprzedaży" }, model.DocumentsTypeList.Values);

            // Opened from the transmission page the list has no FS (5), though the types arrive after the page appeared.
            TempSettings.AddDocumentTypeInTransmissionPage = true;
            server.Delay = 500;
            var page = new DocumentTypePage();
            await nav.PushAsync(page);
            var fromTransmission = (DocumentTypeViewModel)page.BindingContext;
            await Wait.UntilAsync(() => fromTransmission.DocumentsTypeList.Count > 0);
            Assert.Equal(new[] { "WZ - Wydanie Zewnętrzne", "MM - Przesunięcie międzymagazyn." }, fromTransmission.DocumentsTypeList.Values);
        }

        [Fact]
        public async Task OneLocationAndCommentPerDocumentAreAskedWhenConfigured()
        {
            ParametersContainer.Instance.IsOneLocationAllBatch.Value = true;
            ParametersContainer.Instance.IsLocationVisible.Value = true;
            var model = new CreateDocumentViewModel(nav.Navigation, DocumentTypes.Receipt) { Number = "1/LOK" };
            Assert.True(model.IsOneLocationInDoc);
            await model.ExecuteOnCreateClickCommand();
            Assert.Equal("Wymagane wprowadzenie lokalizacji dla tego dokumentu.", model.Error);

            model.Location = "A-01";
            await model.ExecuteOnCreateClickCommand();
            Assert.Equal("Location=A-01|", Assert.Single(await documents.GetDocuments()).DocInfo);
        }

        [Fact]
        public async Task ContractorIsFoundByNameSymbolOrNipOrSkipped()
        {
            ParametersContainer.Instance.IsContractorsOffline.Value = true;
            var contractors = new ContractorRepository();
            await contractors.DeleteAllAsync();
            await contractors.AddItemsAsync(new List<Contractor>
            {
                new Contractor { Name = "Hurtownia Kowalski", Symbol = "KOW", NIP = "5250001111", ContractorIdInWarehouse = "11" },
                new Contractor { Name = "Sklep Nowak", Symbol = "NOW", NIP = "5250002222", ContractorIdInWarehouse = "12", IsFiltrIdx1 = true },
            });
            var document = await StoreDocument("1/KONTR");
            var page = new ChooseContractorPage(document);
            await nav.PushAsync(page);
            var model = (ChooseContractorPageViewModel)page.BindingContext;
            await Wait.UntilAsync(() => model.Contractors?.Count == 2 && !model.IsBusy);

            model.SearchByName = "kowal";
            await model.LoadContractors();
            Assert.Equal("Hurtownia Kowalski", string.Concat(Assert.Single(model.Contractors).Name1, model.Contractors[0].Name2, model.Contractors[0].Name3));
            model.SearchBySymbolCommand.Execute(null);
            model.SearchBySymbol = "NOW";
            await model.LoadContractors();
            Assert.Equal("5250002222", Assert.Single(model.Contractors).NIP);
            model.SearchByNipCommand.Execute(null);
            model.SearchByNip = "5250001111";
            await model.LoadContractors();
            var found = Assert.Single(model.Contractors);

            await model.AddContractorToDocument(document.Id, new Contractor { Name = "Hurtownia Kowalski", NIP = found.NIP, ContractorIdInWarehouse = found.ContractorIdInWarehouse });
            Assert.IsType<AddPositionPage>(Top);
            var stored = await documents.GetItemAsync(document.Id);
            Assert.Equal("Hurtownia Kowalski", stored.ContrName);
            Assert.Equal("11", stored.ContrId);

            // Contractor groups (offline when so configured): the next group filters the list.
            TempSettings.ContractorsType.AddRange(new[] { Tuple.Create("All", "", ""), Tuple.Create("Dostawcy", "D", "1") });
            TempSettings.contractorTypeGetFirstIdx = 0;
            TempSettings.isShowContractorsGroupOfline = true;
            var groups = (ChooseContractorPageViewModel)new ChooseContractorPage(document).BindingContext;
            await groups.LoadContractors();
            Assert.True(groups.IsContractorTypes);
            Assert.Equal(2, groups.Contractors.Count);
            groups.ContractorChangeTypeCommand.Execute(null);
            await Wait.UntilAsync(() => groups.ContractorTypeTitle == "Dostawcy" && groups.Contractors.Count == 1);
            Assert.Equal("12", groups.Contractors[0].ContractorIdInWarehouse);

            // "Pomiń" opens the positions without a contractor.
            TempSettings.AddPositionPageByContractorPage = false;
            var other = await StoreDocument("2/KONTR");
            var skipPage = new ChooseContractorPage(other);
            await nav.PushAsync(skipPage);
            var skip = Elements.All(skipPage.Content).OfType<Button>().First(b => b.Text == "Pomiń");
            ((IButtonController)skip).SendClicked();
            await Wait.UntilAsync(() => Top is AddPositionPage);
            Assert.True(TempSettings.AddPositionPageByContractorPage);

            // Back on the positions goes to the section's root once (the section stays open).
            Assert.True(nav.SendBackButtonPressed());
            await Wait.UntilAsync(() => nav.Navigation.NavigationStack.Count == 1);
        }

        [Fact]
        public async Task PositionsAreAddedByBarcodeAndMergedOrRefusedAsConfigured()
        {
            await StoreProduct("5907000000011", "CUK-1", "Cukier biały");
            var document = await StoreDocument("1/POZ");
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;

            // An empty search is refused with a message.
            Assert.False(await model.SearchProducts("barcode"));
            Assert.True(model.IsNotFound);

            model.Barcode = "5907000000011";
            Assert.True(await model.SearchProducts("barcode"));
            var quantity = Assert.IsType<AddQuantityPage>(Top);
            EnterQuantity(quantity, "0");
            await Task.Delay(100);
            Assert.Empty((await documents.GetItemAsync(document.Id)).Positions);
            EnterQuantity(quantity, "2,5");
            await Wait.UntilAsync(() => Top == add);
            var position = Assert.Single((await documents.GetItemAsync(document.Id)).Positions);
            Assert.Equal(2.5m, position.Quantity);
            Assert.Equal(2.5m, position.Price);

            // The same product again (scanned again: the field is cleared on return): merged into the position by default ...
            model.Barcode = "5907000000011";
            await model.SearchProducts("barcode");
            EnterQuantity(Top, "1");
            await Wait.UntilAsync(() => Top == add);
            Assert.Equal(3.5m, Assert.Single((await documents.GetItemAsync(document.Id)).Positions).Quantity);

            // ... refused when the setting blocks the same position.
            ParametersContainer.Instance.BlockTheSamePosition.Value = true;
            model.Barcode = "5907000000011";
            await model.SearchProducts("barcode");
            EnterQuantity(Top, "1");
            await Wait.UntilAsync(() => Printed.Contains("Istnieje już taka pozycja."));
            Assert.Equal(3.5m, Assert.Single((await documents.GetItemAsync(document.Id)).Positions).Quantity);

            // The toolbar opens the document's positions.
            await nav.PopToRootAsync();
            await nav.PushAsync(add);
            model.ShowDeletedCommand.Execute(null);
            await Wait.UntilAsync(() => Top is PelbeRen.PresentationLayer.Documents.EditingDocument.EditDocumentPage);
        }

        [Fact]
        public async Task ProductsBySymbolOrNameComeAsAListAndSecondLineWhenNotMerged()
        {
            await StoreProduct("5907000000028", "MAK-7", "Makaron świderki");
            ParametersContainer.Instance.DontAddTheSameDocumentItems.Value = true;
            var document = await StoreDocument("1/LISTA-TOW", DocumentTypes.WZ);
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;

            model.ProductSymbol = "mak-7";
            Assert.True(await model.SearchProducts("symbol"));
            var list = Assert.IsType<ShowProductListPage>(Top);
            Assert.Equal("Makaron świderki", Assert.Single(model.Products).Name);
            await nav.PopAsync();

            model.ProductName = "brak takiego";
            Assert.False(await model.SearchProducts("name"));
            Assert.Contains("Nie znaleziono produktu: brak takiego", Printed);
            model.ProductName = "świder";
            Assert.True(await model.SearchProducts("name"));
            Assert.IsType<ShowProductListPage>(Top);

            for (int i = 0; i < 2; i++)
            {
                await model.OpenProduct(model.Products[0]);
                EnterQuantity(Top, "1");
                await Wait.UntilAsync(() => Top == add);
            }
            var positions = (await documents.GetItemAsync(document.Id)).Positions;
            Assert.Equal(2, positions.Count);
            Assert.All(positions, p => Assert.Equal(4m, p.Price));
        }

        [Fact]
        public async Task PriceDocumentTakesTheNewPriceOncePerProduct()
        {
            await StoreProduct("5907000000035", "PRZ-1", "Herbata", stock: 7);
            var document = await StoreDocument("1/PRZECENA", DocumentTypes.ChangingPrice);
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;
            for (int i = 0; i < 2; i++)
            {
                model.Barcode = "5907000000035";
                await model.SearchProducts("barcode");
                var price = Top.FindByName<Entry>("EntryNewPrice");
                price.Text = "5,5";
                price.SendCompleted();
                await Wait.UntilAsync(() => Top == add || Printed.Contains("Istnieje już przecena"));
            }
            var position = Assert.Single((await documents.GetItemAsync(document.Id)).Positions);
            Assert.Equal(5.5m, position.NewPrice);
            Assert.Equal(7m, position.Quantity);
        }

        [Fact]
        public async Task SerialNumberIsAskedOnItsOwnPageWhenTheQuantityIsDefault()
        {
            await StoreProduct("5907000000042", "SER-1", "Wiertarka");
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = true;
            ParametersContainer.Instance.IsSerialCodeVisible.Value = true;
            var document = await StoreDocument("1/SERIA");
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;
            model.Barcode = "5907000000042";
            await model.SearchProducts("barcode");
            var serial = Assert.IsType<PelbeRen.PresentationLayer.Documents.PositionAdditives.AddPositionAdditivesPage>(Top).FindByName<Entry>("SerialCodeK");

            serial.SendCompleted();
            await Wait.UntilAsync(() => Printed.Contains("Wprowadź daną właściwość do pozycji"));
            serial.Text = "SN-0001";
            serial.SendCompleted();
            await Wait.UntilAsync(() => Top == add);
            var position = Assert.Single((await documents.GetItemAsync(document.Id)).Positions);
            Assert.Equal("SN-0001", position.SerialCode);
            Assert.Equal(1m, position.Quantity);
        }

        [Fact]
        public async Task UnknownBarcodeBecomesANewProductWhenAllowed()
        {
            var document = await StoreDocument("1/NOWY");
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;
            model.Barcode = "2000000000999";
            Assert.False(await model.SearchProducts("barcode"));
            Assert.Contains("Nie znaleziono produktu o kodzie 2000000000999", Printed);
            Assert.Same(add, Top);

            ParametersContainer.Instance.CanAddedNewProductToDatabase.Value = true;
            model.Barcode = "2000000000999";
            await model.SearchProducts("barcode");
            var create = Assert.IsType<CreateProductPage>(Top);
            var product = (CreateProductViewModel)create.BindingContext;
            Assert.True(product.CenyNetto);
            await product.AddPosition();
            Assert.Contains("Podaj nazwę nowego towaru.", Printed);
            product.Product.Name = "Nowy towar z kodu";
            product.tmpPriceZak = "3,20";
            await product.AddPosition();
            Assert.IsType<AddQuantityPage>(Top);
            var stored = await new ProductRepository().GetProductByBarcodeAsync("2000000000999");
            Assert.Equal("Nowy towar z kodu", stored.Name);
            Assert.Equal(3.20m, stored.Price);
            Assert.Equal(23m, stored.Vat);

            EnterQuantity(Top, "4");
            await Wait.UntilAsync(() => Top == add);
            Assert.Equal("Nowy towar z kodu", Assert.Single((await documents.GetItemAsync(document.Id)).Positions).Name);
        }

        [Fact]
        public async Task SignatureIsSavedForTheTypesThatAskForIt()
        {
            // The device's pictures folder (MyPictures) in a temp folder.
            var pictures = Directory.CreateTempSubdirectory("pictures").FullName;
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", pictures);
            var number = "PZ/7/2026";
            var file = Path.Combine(pictures, "PZ-7-2026.png");
            var document = await StoreDocument(number, DocumentTypes.PZ);
            var add = await OpenAddPosition(document);
            var model = (AddPositionPageViewModel)add.BindingContext;
            await Wait.UntilAsync(() => model.IsSignPad);
            try
            {
                add.FindByName<SignaturePadView>("PadView").AddStroke(new[] { new Point(1, 1), new Point(30, 12) });
                await Wait.UntilAsync(() => File.Exists(file));
                var png = File.ReadAllBytes(file);
                Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", null);
            }

            var issue = await OpenAddPosition(await StoreDocument("1/BEZPODPISU", DocumentTypes.WZ));
            await Task.Delay(300);
            Assert.False(((AddPositionPageViewModel)issue.BindingContext).IsSignPad);
        }
    }
}
