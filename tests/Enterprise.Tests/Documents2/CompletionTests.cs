using System.IO;
using System.Linq;
using PelbeRen.BussinessLayer.Documents;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Licensing;
using PelbeRen.PresentationLayer.Completion.Views;
using PelbeRen.PresentationLayer.Documents.Completion;
using PelbeRen.PresentationLayer.Documents.DocumentsMainView;
using PelbeRen.PresentationLayer.Documents.EditingPosition;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Documents2
{
    [Collection("Core")]
    public class CompletionTests
    {
        /// <summary>A completion document (2 of A, 1 of B at location R1-01) open on its page, on a device in its trial.</summary>
        static async Task<(CompletionPage Page, CompletionViewModel Vm, NavigationPage Root)> Open(string number)
        {
            new License().GetLicenseType();
            var document = await Docs.Stored(DocumentTypes.Order, true, ("5901234123457", 0, 2), ("5901234123464", 0, 1));
            document.Number = number;
            await new DocumentRepository().UpdateItemAsync(document);
            var b = document.Positions.Single(p => p.Barcode == "5901234123464");
            b.Additives = "R1-01";
            await new PositionRepository().UpdateItemAsync(b);
            var page = new CompletionPage(await Docs.Load(document.Id));
            var root = new NavigationPage(new ContentPage());
            await root.PushAsync(page);
            page.SendAppearing();
            return (page, (CompletionViewModel)page.BindingContext, root);
        }

        [Fact]
        public async Task ADocumentIsCompletedSentWithItsHistoryAndDeleted()
        {
            var output = Docs.Start("Tak\nTak\n");
            using var server = new Management.ServerRun(data => File.WriteAllText(Path.Combine(data, "documents.json"),
                File.ReadAllText(Path.Combine(data, "documents.json")).Replace("\"5901234123464\", ", "\"5901234123464\", \"Additives\": \"R1-01\", ")));
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = true;
            new License().GetLicenseType();
            await new DocumentRepository().AddItemAsync(await new GettingDocuments().GetDocument("ZAM/1/2026", 0, 1, "SHOW", ""));
            var page = new CompletionPage(Docs.Stored("ZAM/1/2026"));
            var root = new NavigationPage(new ContentPage());
            await root.PushAsync(page);
            page.SendAppearing();
            var vm = (CompletionViewModel)page.BindingContext;
            Assert.Empty(vm.CompletionHistory);

            // Two scans of the milk add the default quantity 1 each.
            foreach (var i in new[] { 1, 2 })
            {
                vm.SearchedBarcode = "5901234123457";
                await vm.ExecuteOnSearchClickCommand();
            }
            // The bread is found by its location and completed on the position page.
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = false;
            vm.ChangeScanTypeCommand.Execute(null);
            await Wait.UntilAsync(() => vm.ScanType == "Lokalizacja:");
            vm.SearchedBarcode = "R1-01";
            await vm.ExecuteOnSearchClickCommand();
            var editVm = (EditPositionViewModel)Assert.IsType<EditPositionPage>(root.CurrentPage).BindingContext;
            editVm.tempQuantity = "4";
            await editVm.OnAdd();
            Assert.Same(page, root.CurrentPage);
            Assert.Equal(new[] { 2m, 4m }, Docs.Stored("ZAM/1/2026").Positions.OrderBy(p => p.Barcode).Select(p => p.Quantity));
            foreach (var sound in new[] { "btn_dodano", "btn_position_completed" })
                Assert.Contains("[dźwięk] " + sound, output.ToString());

            // Sent incomplete (confirmed): the server takes the quantities off and writes the history.
            vm.SendDocumentCommand.Execute(null);
            await Wait.UntilAsync(() => root.CurrentPage is TransmissionProcessPage);
            root.CurrentPage.SendAppearing();
            await Wait.UntilAsync(() => Docs.Stored("ZAM/1/2026").WasSended);
            Assert.Contains("częściowo zrealizowany", server.Read("completionhistory"));
            await root.PopAsync();
            vm.IsInitializeVM_orSend = true;
            page.SendDisappearing();
            page.SendAppearing();
            await Wait.UntilAsync(() => vm.CompletionHistory.Count == 1);

            vm.DeleteDocumentCommand.Execute(null);
            await Wait.UntilAsync(() => Docs.Stored("ZAM/1/2026") == null);
        }

        [Fact]
        public async Task AnUnknownBarcodeChangesNothingAndSoundsTheMissingProduct()
        {
            var output = Docs.Start();
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = true;
            var (page, vm, root) = await Open("ZAM/10/2026");
            vm.SearchedBarcode = "0000000000000";
            await vm.ExecuteOnSearchClickCommand();
            Assert.Contains("[dźwięk] btn_produkt_brakdanych", output.ToString());
            Assert.All((await Docs.Load(vm._document.Id)).Positions, p => Assert.Equal(0, p.Quantity));
            Assert.Same(page, root.CurrentPage);
        }

        [Fact]
        public async Task ScansPastTheQuantityAndSendsOfNothingOfAnIncompleteDocumentOrOnTheDemoAreRefused()
        {
            var output = Docs.Start();
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = true;
            var (page, vm, root) = await Open("ZAM/11/2026");
            async Task Scan(string barcode)
            {
                vm.SearchedBarcode = barcode;
                await vm.ExecuteOnSearchClickCommand();
            }
            async Task Refused(string message)
            {
                vm.SendDocumentCommand.Execute(null);
                await Wait.UntilAsync(() => output.ToString().Contains(message));
            }

            await Refused("Żadnej pozycji nie skompletowano.");
            await Scan("5901234123464");
            await Scan("5901234123464");
            Assert.Contains("[dźwięk] btn_error", output.ToString());
            Assert.Equal(1, vm._document.Positions.Single(p => p.Barcode == "5901234123464").Quantity);
            vm._document.AllowIncomplete = false;
            await Refused("Dokument nieskompletowany.");
            await Scan("5901234123457");
            await Scan("5901234123457");
            TempSettings.NoviLic = NoviLicense.DEMO;
            await Refused("Ograniczenia dla wersji demonstracyjnej");
            Assert.Same(page, root.CurrentPage);
        }

        [Fact]
        public void TheBasicLicenceShowsTheNoPermissionsPageInPlaceOfTheCompletionList()
        {
            Docs.Start();
            TempSettings.NoviLic = NoviLicense.BASIC; // as License.IsBasic sets it for a basic activation code
            TempSettings.DocumentTabPage = 2;
            var page = new DocumentsMainPage();
            page.SendAppearing();
            Assert.IsType<CompletionNoPermissionsPage>(page.CurrentPage);
            Assert.DoesNotContain(page.Children, c => c is CompletionListPage);

            new License().GetLicenseType();
            Assert.IsType<CompletionListPage>(new DocumentsMainPage().Children[1]);
        }
    }
}
