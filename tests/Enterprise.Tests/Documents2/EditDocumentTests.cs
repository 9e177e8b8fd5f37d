using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.EditingDocument;
using PelbeRen.PresentationLayer.Documents.EditingPosition;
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
            var first = document.Positions.First(p => p.Barcode == "5901234123457");

            var edit = new EditPositionViewModel(first, document, Docs.Navigation(), false);
            edit.tempQuantity = "3,5";
            edit.tmpNewPrice = "4.20";
            await edit.OnAdd();

            var second = document.Positions.First(p => p.Barcode == "5901234123464");
            var delete = new EditPositionViewModel(second, document, Docs.Navigation(), false);
            delete.GoToDeletePositionCommand.Execute(null);
            await Docs.Until(() => Docs.Load(document.Id).Result.Positions.Count == 1);

            var list = new EditDocumentViewModel(await Docs.Load(document.Id));
            await Docs.Until(() => list.Positions != null);
            var left = Assert.Single(list.Positions);
            Assert.Equal(3.5m, left.Quantity);
            Assert.Equal(4.20m, left.NewPrice);
        }
    }
}
