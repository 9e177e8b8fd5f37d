using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>The files of the PC link, read and written in the chosen profile's layout.</summary>
    [Collection("Core")]
    public class FileConverterTests
    {
        public FileConverterTests() => App.Start();

        /// <summary>As choosing a profile on the profiles screen does (DataConfigurationViewModel.OnCheckedChanged).</summary>
        static void ChooseProfile(string name)
        {
            var profile = Profiles.ProfilesList.Single(p => p.Name == name);
            var settings = ParametersContainer.Instance;
            settings.ProductsReceivedData.Value = profile.ProductReceivedData.Value;
            settings.ProductsDownloadSeparator.Value = profile.ProductsDownloadSeparator;
            settings.DocumentsReceivedData.Value = profile.DocumentReceivedData.Value;
            settings.DocumentsDownloadSeparator.Value = profile.DocumentsDownloadSeparator;
            settings.DocumentsSendedData.Value = profile.DocumentsSendedData.Value;
            settings.DocumentsUploadSeparator.Value = profile.DocumentsUploadSeparator;
            settings.ContractorReceivedData.Value = profile.ContractorReceivedData.Value;
            settings.ContractorDownloadSeparator.Value = profile.ContractorDownloadSeparator;
            settings.Profile.Value = profile.Id - 1;
        }

        static string Received(string text)
        {
            var path = (string)ParametersContainer.Instance.DownloadPath.Value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text, Encoding.GetEncoding("Windows-1250"));
            return path;
        }

        static List<DataStructureParameter> Layout(ParameterObject setting) => (List<DataStructureParameter>)setting.Value;

        [Fact]
        public void ProductRowsThatDoNotConvertAreCountedAndSkipped()
        {
            ChooseProfile("Domyślny");
            var path = Received("5900000000035;S1;Ser;2;\n5900000000042;S2;Mleko;dużo;1\nbez separatora\n");

            var reader = new GettingProductsFromFile();
            var products = reader.Get(path, Layout(ParametersContainer.Instance.ProductsReceivedData));

            Assert.Equal(new[] { "5900000000035" }, products.Select(p => p.Barcode));
            Assert.Equal(0m, products.Single().Price);
            Assert.Equal(1, reader.NotImported);
        }

        [Fact]
        public async Task DocumentsFileBecomesDocumentsWithSummedPositions()
        {
            ChooseProfile("Inwentaryzator");
            TempSettings.AddedDocumentType = DocumentTypes.ZK;
            var path = Received("ZK/T1,111,2\nZK/T2,111,1\nZK/T3,333,4\nZK/T1,111,3\nZK/T1,222,1\n");

            new GettingDocumentsFromFile().Get(path, Layout(ParametersContainer.Instance.DocumentsReceivedData));

            var repository = new DocumentRepository();
            var first = await repository.GetItemAsync((await repository.GetDocumentByProperty("Number", "ZK/T1")).Id);
            Assert.Equal(DocumentTypes.ZK, first.DocumentTypes);
            Assert.True(first.IsForCompletion);
            Assert.Equal(new[] { ("111", 5m), ("222", 1m) }, first.Positions.OrderBy(p => p.Barcode).Select(p => (p.Barcode, p.QuantityToCompletion)));
            var second = await repository.GetItemAsync((await repository.GetDocumentByProperty("Number", "ZK/T2")).Id);
            Assert.Equal(new[] { ("111", 1m) }, second.Positions.Select(p => (p.Barcode, p.QuantityToCompletion)));
            Assert.Single(await repository.GetAllAsync(), d => d.Number == "ZK/T3");
        }

        [Fact]
        public async Task DocumentBecomesTheUploadFileTextInTheProfileLayout()
        {
            ChooseProfile("Domyślny");
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            var document = new Document { Number = "PZ/9", Positions = { new Position { Barcode = "111", Name = "Kawa", Quantity = 2, Price = 1.5m, Symbol = "K1" }, new Position { Barcode = "222", Name = "Ser", Quantity = 1, Price = 4 } } };

            var text = await new DocumentsToStringConverter(Layout(ParametersContainer.Instance.DocumentsSendedData)).Execute(document);

            Assert.Equal("PZ/9;111;Kawa;2;1.5\r\nPZ/9;222;Ser;1;4", text);
        }

        [Fact]
        public async Task UploadFieldWithALengthIsPaddedOrCut()
        {
            ChooseProfile("Manager SGT");
            var layout = Layout(ParametersContainer.Instance.DocumentsSendedData).Select(f => new DataStructureParameter { Value = f.Value, OrdinalNumber = f.OrdinalNumber, Length = f.Value == "Barcode" ? "5" : f.Length }).ToList();
            var document = new Document { Number = "X", Positions = { new Position { Barcode = "1234567", Quantity = 3 }, new Position { Barcode = "12", Quantity = 1 } } };

            var text = await new DocumentsToStringConverter(layout).Execute(document);

            Assert.Equal("12345;3\r\n12   ;1", text);
        }
    }
}
