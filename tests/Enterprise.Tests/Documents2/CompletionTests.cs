using System.Linq;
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
            Docs.Resources();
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
        public async Task ADocumentIsCompletedSentAndDeleted()
        {
            var output = Docs.Start("Tak\n");
            using var server = new Core.TestServer();
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = true;
            server.Routes["novi/documents/"] = (200, "Zrealizowano dokument ZAM/9/2026");
            server.Routes["novi/CompletionHistory/hist/ZAM/9/2026"] = (200, "{\"CompletionHistoryItems\":[{\"Date\":\"2026-12-13 10:00:00\",\"Number\":\"ZAM/9/2026\",\"Status\":\"zrealizowany\"}]}");
            var (page, vm, root) = await Open("ZAM/9/2026");
            Assert.Equal("zrealizowany", Assert.Single(vm.CompletionHistory).Status);

            // Two scans of A complete it at the default quantity 1.
            foreach (var i in new[] { 1, 2 })
            {
                vm.SearchedBarcode = "5901234123457";
                await vm.ExecuteOnSearchClickCommand();
            }
            // B is found by its location and completed on the position page.
            ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value = false;
            vm.ChangeScanTypeCommand.Execute(null);
            await Docs.Until(() => vm.ScanType == "Lokalizacja:");
            vm.SearchedBarcode = "R1-01";
            await vm.ExecuteOnSearchClickCommand();
            var edit = Assert.IsType<EditPositionPage>(root.CurrentPage);
            var editVm = (EditPositionViewModel)edit.BindingContext;
            editVm.tempQuantity = "1";
            await editVm.OnAdd();
            Assert.Same(page, root.CurrentPage);
            Assert.True((await Docs.Load(vm._document.Id)).IsCompleted);
            foreach (var sound in new[] { "btn_dodano", "btn_position_completed", "btn_document_completed" })
                Assert.Contains("[dźwięk] " + sound, output.ToString());

            vm.SendDocumentCommand.Execute(null);
            await Docs.Until(() => root.CurrentPage is TransmissionProcessPage);
            root.CurrentPage.SendAppearing();
            await Docs.Until(() => Docs.Load(vm._document.Id).Result.WasSended);
            var sent = Assert.Single(server.Posted).Body;
            Assert.Contains("ZAM/9/2026", sent);
            await root.PopAsync();

            vm.DeleteDocumentCommand.Execute(null);
            await Docs.Until(() => Docs.Stored("ZAM/9/2026") == null);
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
                await Docs.Until(() => output.ToString().Contains(message));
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
            Docs.Resources();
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
