using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xunit;

namespace Enterprise.Tests.Repository
{
    [CollectionDefinition("Repository", DisableParallelization = true)]
    public class RepositoryCollection { }

    /// <summary>
    /// 006's repositories on one SQLite file of their own; the tests of this class run one after
    /// another and beside no other test, as they point the app's connection at that file (and for
    /// a while at a missing one) and move the console.
    /// </summary>
    [Collection("Repository")]
    public class RepositoryTests : IDisposable
    {
        static readonly string file = Path.Combine(Directory.CreateTempSubdirectory("repo").FullName, "PelbeRenDB.db3");
        readonly string appFile;

        public RepositoryTests()
        {
            TestDatabase.Init();
            appFile = TestDatabase.FilePath;
            TestDatabase.FilePath = file;
        }

        public void Dispose() => TestDatabase.FilePath = appFile;

        static Position NewPosition(string barcode, decimal quantity) => new Position { Barcode = barcode, Name = "Poz " + barcode, Quantity = quantity };

        [Fact]
        public async Task DocumentWithPositionsIsStoredReadUpdatedAndDeleted()
        {
            var repository = new DocumentRepository();
            var document = new Document { Number = "1/20261213", DocumentTypes = DocumentTypes.PZ, Positions = { NewPosition("111", 2), NewPosition("222", 3) } };
            var other = new Document { Number = "2/20261213", DocumentTypes = DocumentTypes.WZ, Positions = { NewPosition("333", 1) } };
            await repository.AddItemAsync(document);
            await repository.AddItemAsync(other);
            Assert.NotEqual(0, document.Id);
            Assert.NotEqual(document.Id, other.Id);

            var read = await repository.GetItemAsync(document.Id);
            Assert.Equal("1/20261213", read.Number);
            Assert.Equal(DocumentTypes.PZ, read.DocumentTypes);
            Assert.Equal(new[] { "111", "222" }, read.Positions.Select(p => p.Barcode).OrderBy(b => b));
            Assert.All(read.Positions, p => Assert.Equal(document.Id, p.DocumentId));

            // As AddPositionToDatabase does: append a position and save the document again.
            read.Positions.Add(NewPosition("444", 5));
            await repository.AddItemAsync(read);
            read.Uwagi = "pilne";
            read.Positions.RemoveAll(p => p.Barcode == "111");
            await repository.UpdateItemAsync(read);
            var updated = await repository.GetItemAsync(document.Id);
            Assert.Equal("pilne", updated.Uwagi);
            Assert.Equal(new[] { "222", "444" }, updated.Positions.Select(p => p.Barcode).OrderBy(b => b));
            Assert.Equal(new[] { "333" }, (await repository.GetItemAsync(other.Id)).Positions.Select(p => p.Barcode));
            Assert.Contains(document.Id, (await repository.GetDocuments()).Select(d => d.Id));

            await repository.DeleteItemAsync(updated);
            Assert.DoesNotContain(document.Id, (await repository.GetAllAsync()).Select(d => d.Id));
            var positions = await new PositionRepository().GetAllAsync();
            Assert.DoesNotContain(positions, p => p.Barcode == "222" || p.Barcode == "444");
            Assert.Contains(positions, p => p.Barcode == "333");
        }

        [Fact]
        public async Task DocumentsForCompletionAreKeptApartFromOthers()
        {
            var repository = new DocumentRepository();
            var completion = new Document { Number = "K/1", IsForCompletion = true, Positions = { NewPosition("555", 1) } };
            await repository.AddItemsAsync(new List<Document> { completion });

            Assert.Contains(completion.Id, (await repository.GetDocumentForCompletionAsync()).Select(d => d.Id));
            Assert.DoesNotContain(completion.Id, (await repository.GetDocuments()).Select(d => d.Id));
            Assert.Equal("K/1", (await repository.GetDocumentByProperty("Number", "K/1")).Number);
        }

        [Fact]
        public async Task UnknownDocumentIdAlertsAndGivesAnEmptyDocument()
        {
            var (stdout, stdin, output) = (Console.Out, Console.In, new StringWriter());
            Console.SetOut(output);
            Console.SetIn(new StringReader("\n"));

            var document = await new DocumentRepository().GetItemAsync(999999);
            Console.SetOut(stdout);
            Console.SetIn(stdin);

            Assert.Equal(0, document.Id);
            Assert.Empty(document.Positions);
            Assert.Contains("Wystąpił błąd podczas pobierania dokumentu z bazy danych", output.ToString());
        }

        [Fact]
        public async Task RepositoryOpensTheDatabaseAgainAfterAFailedStart()
        {
            var (stdout, stdin, output, path) = (Console.Out, Console.In, new StringWriter(), TestDatabase.FilePath);
            Console.SetOut(output);
            Console.SetIn(new StringReader("\n\n"));
            var repository = new ColorsRepository();

            TestDatabase.FilePath = Path.Combine(path + ".missing", "PelbeRenDB.db3");
            Assert.Empty(await repository.GetAllAsync());
            TestDatabase.FilePath = path;
            await repository.AddItemsAsync(new List<Colors> { new Colors() });
            var colors = await repository.GetAllAsync();
            Console.SetOut(stdout);
            Console.SetIn(stdin);

            Assert.Contains("Brak połączenia do lokalnej bazy danych", output.ToString());
            Assert.NotEmpty(colors);
        }

        [Fact]
        public async Task ProductsAddedInBulkAreFoundByBarcodeNameAndSymbol()
        {
            var repository = new ProductRepository();
            await repository.AddItemsAsync(new List<Product>
            {
                new Product { Id = 1, Barcode = "5901111", Name = "Kawa ziarnista", Symbol = "KW-1" },
                new Product { Id = 2, Barcode = "5902222", Name = "Herbata", Symbol = "HB-1" },
                new Product { Id = 3, Barcode = "4005901", Name = "Kawa mielona", Symbol = "KW-2" }
            });

            Assert.Equal("Herbata", (await repository.GetProductByBarcodeAsync("5902222")).Name);
            Assert.Null(await repository.GetProductByBarcodeAsync("000"));
            // Barcodes match by prefix, names and symbols anywhere; results come sorted.
            Assert.Equal(new[] { "5901111", "5902222" }, (await repository.GetItemsByPropertyAsync("Barcode", "590")).Select(p => p.Barcode));
            Assert.Equal(new[] { "Kawa mielona", "Kawa ziarnista" }, (await repository.GetItemsByPropertyAsync("Name", "awa")).Select(p => p.Name));
            Assert.Equal(new[] { 1, 3 }, (await repository.GetItemsByPropertyAsync("Symbol", "KW")).Select(p => p.Id));
        }

        [Fact]
        public async Task ContractorsAreFoundByGroup()
        {
            var repository = new ContractorRepository();
            await repository.AddItemsAsync(new List<Contractor>
            {
                new Contractor { Name = "Nowak", NIP = "111", IsFiltrIdx2 = true },
                new Contractor { Name = "Kowalski", NIP = "222", IsFiltrIdx2 = true },
                new Contractor { Name = "Kowalczyk", NIP = "333", IsFiltrIdx3 = true }
            });

            Assert.Equal(new[] { "Kowalski", "Nowak" }, (await repository.GetItemsByPropertyAsync("Name", "", "2")).Select(c => c.Name));
            Assert.Equal(new[] { "Kowalski" }, (await repository.GetItemsByPropertyAsync("Name", "Kow", "2")).Select(c => c.Name));
            Assert.Equal(new[] { "Kowalczyk", "Kowalski" }, (await repository.GetItemsByPropertyAsync("Name", "Kowal", "")).Select(c => c.Name));
        }

        [Fact]
        public async Task SettingsRowsAreWrittenReadAndDeleted()
        {
            var repository = new SettingsRepository();
            await repository.AddItemsAsync(new List<Settings>
            {
                new Settings { Property = "Printer", Value1 = "BT", Value2 = "00:11:22" },
                new Settings { Property = "Printer", Value1 = "TCP", Value2 = "127.0.0.1" },
                new Settings { Property = "Module", Value1 = "M1" }
            });

            Assert.Equal("00:11:22", (await repository.GetAsync("BT")).Single().Value2);
            await repository.DeleteItems("Settings", "Property", "Module");
            var all = await repository.GetAllAsync();
            Assert.DoesNotContain(all, s => s.Property == "Module");
            Assert.Equal(2, all.Count(s => s.Property == "Printer"));
        }
    }
}
