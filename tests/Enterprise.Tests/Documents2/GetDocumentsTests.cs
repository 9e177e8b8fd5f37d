using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Completion.ViewModels;
using PelbeRen.PresentationLayer.Documents.GetDocuments;
using PelbeRen.UI.Controls;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Documents2
{
    [Collection("Core")]
    public class GetDocumentsTests
    {
        [Fact]
        public async Task DocumentsAreFoundByEachCriterionAndOneIsTakenIntoCompletion()
        {
            Docs.Start("Tak\n");
            using var server = new Management.ServerRun(data => File.WriteAllText(Path.Combine(data, "documents.json"),
                File.ReadAllText(Path.Combine(data, "documents.json")).Replace("\"Number\": \"ZAM/1/2026\",", "\"Number\": \"ZAM/1/2026\", \"ShopNumber\": \"T-7\",")));

            var page = new GetDocumentsPage();
            page.SendAppearing();
            var vm = (GetDocumentsViewModel)page.BindingContext;
            var radios = Elements.All(page).OfType<BindableRadioGroup>().First();
            var search = Elements.All(page).OfType<Button>().First(b => b.Text == "Szukaj");
            int i = 0;
            foreach (var text in new[] { "ZAM", "20261201", "Lipą", "T-7" })
            {
                radios.rads[i++].Checked = true;
                vm.SearchedText = text;
                ((IButtonController)search).SendClicked();
                await Wait.UntilAsync(() => !vm.IsBusy && vm.Documents.Count == 1 && vm.Documents[0].Number == "ZAM/1/2026");
            }
            Assert.Equal("Wpisz numer oryg.dokum.", vm.SelectedItem);

            Elements.All(page).OfType<ListView>().First().SelectedItem = vm.Documents[0];
            var completion = new CompletionListViewModel();
            await Wait.UntilAsync(() => Docs.Stored("ZAM/1/2026") != null);
            completion.LoadDocuments();
            await Wait.UntilAsync(() => completion.Documents.Any(d => d.Number == "ZAM/1/2026"));
            Assert.Equal(2, Docs.Stored("ZAM/1/2026").Positions.Count);
        }

        [Fact]
        public async Task NothingFoundShowsTheServersReasonElseTheNotFoundText()
        {
            Docs.Start();
            using var server = new Core.TestServer();
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            server.Routes["novi/documents/NUMBER/0/X"] = (200, "{\"isError\":true,\"Error\":\"Brak dostępu do magazynu\"}");
            server.Routes["novi/documents/NUMBER/0/Y"] = (200, "{\"NoviDocumentItems\":[]}");
            var vm = new GetDocumentsViewModel();
            vm.SearchedText = "X";
            await vm.SearchDocuments(0);
            Assert.True(vm.NoResults);
            Assert.Equal("Brak dostępu do magazynu", vm.Info);
            vm.SearchedText = "Y";
            await vm.SearchDocuments(0);
            Assert.Equal("Nie znaleziono dokumentu spełniającego kryteria wyszukiwania", vm.Info);
        }
    }
}
