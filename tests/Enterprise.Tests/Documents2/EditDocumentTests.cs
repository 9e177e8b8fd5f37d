using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.EditingDocument;
using PelbeRen.PresentationLayer.Documents.EditingPosition;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Documents2
{
    [Collection("Core")]
    public class EditDocumentTests
    {
        [Fact]
        public async Task QuantityAndPriceChangeAndAPositionIsDeleted()
        {
            Docs.Start("Tak\n");
            var document = await Docs.Stored(DocumentTypes.WZ, false, ("5901234123457", 2, 0), ("5901234123464", 1, 0));
            var root = new NavigationPage(new ContentPage());
            var page = new EditDocumentPage(document);
            await root.PushAsync(page);
            page.SendAppearing();
            var list = (EditDocumentViewModel)page.BindingContext;
            await Wait.UntilAsync(() => list.Positions?.Count() == 2);

            // A tap on a row opens the position; quantity and price are typed and confirmed.
            Elements.All(page).OfType<ListView>().First(l => l.IsVisible).SelectedItem = list.Positions.First(p => p.Barcode == "5901234123457");
            var edit = (EditPositionViewModel)root.CurrentPage.BindingContext;
            edit.tempQuantity = "3,5";
            edit.tmpNewPrice = "4.20";
            await edit.OnAdd();
            Assert.Same(page, root.CurrentPage);

            page.SendDisappearing();
            page.SendAppearing();
            await Wait.UntilAsync(() => list.Positions?.Count() == 2);
            Elements.All(page).OfType<ListView>().First(l => l.IsVisible).SelectedItem = list.Positions.First(p => p.Barcode == "5901234123464");
            ((EditPositionViewModel)root.CurrentPage.BindingContext).GoToDeletePositionCommand.Execute(null);
            await Wait.UntilAsync(() => root.CurrentPage == page);

            page.SendDisappearing();
            page.SendAppearing();
            await Wait.UntilAsync(() => list.Positions?.Count() == 1);
            var left = Assert.Single(list.Positions);
            Assert.Equal(3.5m, left.Quantity);
            Assert.Equal(4.20m, left.NewPrice);
        }

        [Fact]
        public async Task BatchCountsGiveThePositionsQuantityUpToWhatEachBatchHolds()
        {
            var output = Docs.Start();
            using var server = new Core.TestServer();
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            server.Routes["novi/ProductBatchAttr/1"] = (200, "{\"BatchItems\":[{\"Val1\":\"Partia\",\"Val2\":\"\",\"Val2b\":\"\",\"Val3\":\"\"}]}");
            server.Routes["novi/ProductBatch/1/1;1"] = (200, "{\"BatchItems\":[{\"Val1\":\"P-01\",\"Val2\":\"2\",\"Val2b\":\"\",\"Val3\":\"\"},{\"Val1\":\"P-02\",\"Val2\":\"10\",\"Val2b\":\"\",\"Val3\":\"\"}]}");
            var document = await Docs.Stored(DocumentTypes.WydanieMM, false, ("5901234123457", 0, 0));
            var edit = new EditPositionViewModel(document.Positions[0], document, Docs.Navigation(), false);
            edit.SetBatchSearchFocus = edit.SetQuantityFocus = () => { };

            await edit.ExecuteOnBatchClick();
            Assert.True(edit.IsProductBatchList);
            Assert.Equal(new[] { "P-01", "P-02" }, edit.ProductBatches.Skip(1).Select(b => b.Val1));
            foreach (var row in new[] { 1, 1, 1, 2 })
                await edit.RefreshBatchs(row, true);
            Assert.Equal(new[] { "____2", "____1" }, edit.ProductBatches.Skip(1).Select(b => b.Val3));
            Assert.Equal("3", edit.tempQuantity);
            Assert.Contains("[dźwięk] btn_brak", output.ToString());
            await edit.OnAdd();
            Assert.Equal(3m, (await Docs.Load(document.Id)).Positions[0].Quantity);
        }

        [Fact]
        public async Task ACompletedPositionIsCountedOnceAndReopensWhenItsBatchTotalIsLowered()
        {
            Docs.Start();
            using var server = new Core.TestServer();
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
            server.Routes["novi/ProductBatchAttr/1"] = (200, "{\"BatchItems\":[{\"Val1\":\"Partia\",\"Val2\":\"\",\"Val2b\":\"\",\"Val3\":\"\"}]}");
            server.Routes["novi/ProductBatch/1/1;1"] = (200, "{\"BatchItems\":[{\"Val1\":\"P-01\",\"Val2\":\"10.50\",\"Val2b\":\"\",\"Val3\":\"\"}]}");
            var document = await Docs.Stored(DocumentTypes.Order, true, ("5901234123457", 0, 3), ("5901234123464", 0, 1));
            var page = new EditPositionPage(document.Positions[0], document, true);
            await new NavigationPage(new ContentPage()).PushAsync(page);
            var edit = (EditPositionViewModel)page.BindingContext;
            await edit.ExecuteOnBatchClick();
            foreach (var row in new[] { 1, 1, 1 })
                await edit.RefreshBatchs(row, true);

            // The batch total reaches the position's quantity, and is confirmed again: one completed position.
            await edit.OnAdd();
            await edit.OnAdd();
            var stored = await Docs.Load(document.Id);
            Assert.Equal((1, false), (stored.CompletedPositions, stored.IsCompleted));

            // A lower count typed for the batch (it holds 10.5) reopens the position.
            edit.ProductBatches[1].Val3 = "2";
            await edit.RefreshAllBatchs();
            await edit.RefreshBatchs2();
            await edit.OnAdd();
            stored = await Docs.Load(document.Id);
            Assert.Equal((0, 2m), (stored.CompletedPositions, stored.Positions[0].Quantity));
        }
    }
}
