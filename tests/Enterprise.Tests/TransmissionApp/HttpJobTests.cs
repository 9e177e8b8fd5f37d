using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.TransmissionApp
{
    /// <summary>The section's jobs over HTTP, against stubs/Server with its sample data.</summary>
    [Collection("Core")]
    public class HttpJobTests : IDisposable
    {
        readonly Management.ServerRun server;

        public HttpJobTests()
        {
            Section.Load();
            Core.App.Start();
            server = new Management.ServerRun();
            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
        }

        public void Dispose() => server.Dispose();

        [Fact]
        public async Task ProductsReplaceTheLocalBaseAndTheInfoLineShowsTheDate()
        {
            await new ProductRepository().AddItemsAsync(new List<Product> { new Product { Barcode = "111", Name = "Stary" } });
            using var section = new Section("Tak\n");

            section.Tap("POBIERZ", "TOWARY");
            section.Counted();

            Assert.Equal("4", section.Process.ImportedRecords);
            var products = await new ProductRepository().GetAllAsync();
            Assert.Equal(new[] { "2900001000007", "5901234123457", "5901234123464", "5901234123471" }, products.Select(p => p.Barcode).OrderBy(b => b));
            await section.Navigation.PopAsync();
            Assert.Contains(DateTime.Now.ToShortDateString(), section.ViewModel.PobierzTowaryInfo);
        }

        [Fact]
        public async Task ContractorsReplaceTheLocalOnes()
        {
            using var section = new Section("Tak\n");

            section.Tap("POBIERZ", "KONTRAHENTÓW");
            section.Counted();

            var contractors = await new ContractorRepository().GetAllAsync();
            Assert.Equal(new[] { "JANTAR", "KLOS", "LIPA" }, contractors.Select(c => c.Symbol).OrderBy(s => s));
            await section.Navigation.PopAsync();
            Assert.Contains(DateTime.Now.ToShortDateString(), section.ViewModel.PobierzKontrahentowInfo);
        }

        [Fact]
        public async Task WorkContextStoresTheContractorGroups()
        {
            using var section = new Section();

            section.Tap("POBIERZ", "UKŁAD PRACY");
            Wait.Until(() => section.Printed.Contains("Pobrano definicję grup kontrahenta."));

            Assert.Equal(new[] { "All", "Dostawcy", "Odbiorcy" }, TempSettings.ContractorsType.Select(t => t.Item1));
            var rows = await new SettingsRepository().GetAllAsync();
            Assert.Equal(new[] { "All", "Dostawcy", "Odbiorcy" }, rows.Where(r => r.Property == "ContractorType").Select(r => r.Value1));
            Assert.Equal("1", rows.Single(r => r.Property == "ShowContractorTypeOffline").Value1);
        }

        [Fact]
        public async Task SentDocumentIsStoredByTheServerAndMarkedSent()
        {
            var document = new Document { Number = "WZ/5/2026", DocumentTypes = DocumentTypes.WZ, Date = "20261213", WarehouseId = 1,
                Positions = { new Position { Barcode = "5901234123457", Name = "Mleko 3,2% 1L", Quantity = 3, Price = 3.49m } } };
            await new DocumentRepository().AddItemAsync(document);
            using var section = new Section();

            section.Tap("WYŚLIJ", "DOKUMENTY");
            var list = Elements.All(section.Current).OfType<ListView>().Single();
            Wait.Until(() => list.ItemsSource.Cast<Document>().Any(d => d.Id == document.Id));
            list.SelectedItem = list.ItemsSource.Cast<Document>().Single(d => d.Id == document.Id);
            Wait.Until(() => new DocumentRepository().GetItemAsync(document.Id).Result.WasSended);

            Assert.Equal("Informacja", section.Process.TransmissionStatus);
            Assert.StartsWith("Przyjęto dokument WZ/5/2026 jako SRV/", section.Process.TransmissionLog);
            Assert.Contains("\"TerminalNumber\": \"WZ/5/2026\"", server.Read("documents"));
        }

        [Fact]
        public async Task ASentCompletionStaysMarkedSentWhenItsRefreshFails()
        {
            // The server takes the completion but has no copy to refresh it from.
            using var refreshless = new Core.TestServer();
            refreshless.Routes["novi/documents/"] = (200, "Przyjęto dokument KOMP/1/2026");
            ParametersContainer.Instance.PortNumber.Value = refreshless.Port.ToString();
            ParametersContainer.Instance.RefreshCompletionDocument.Value = true;
            var document = new Document { Number = "KOMP/1/2026", DocumentTypes = DocumentTypes.Completion, Date = "20261213", WarehouseId = 1,
                Positions = { new Position { Barcode = "5901234123457", Name = "Mleko 3,2% 1L", Quantity = 3 } } };
            await new DocumentRepository().AddItemAsync(document);
            // Enter closes the warning.
            using var section = new Section("\n");

            section.Tap("WYŚLIJ", "DOKUMENTY");
            var list = Elements.All(section.Current).OfType<ListView>().Single();
            Wait.Until(() => list.ItemsSource.Cast<Document>().Any(d => d.Id == document.Id));
            list.SelectedItem = list.ItemsSource.Cast<Document>().Single(d => d.Id == document.Id);
            // The warning is answered, then the section returns to its menu.
            Wait.Until(() => section.Printed.Contains("Niepowodzenie przy próbie uaktulnienia dokumentu kompletacji") && section.Current == section.Navigation.RootPage);

            var kept = await new DocumentRepository().GetItemAsync(document.Id);
            Assert.True(kept.WasSended);
            Assert.Single(kept.Positions);
        }

        [Fact]
        public void AdminLoginAsksForAUserEvenWhenTheDeviceNeedsNoneAndSwitchesTheUser()
        {
            File.WriteAllText(Path.Combine(server.Data, "users.json"), server.Read("users").Replace("\"IsActive\": false", "\"IsActive\": true"));
            // A wrong password is refused (Enter closes the alert), then Anna Nowak logs in, then Jan Kowalski.
            using var section = new Section("AN\nzle\n\nAN\n1234\nJK\n4321\n");

            section.Tap("LOGOWANIE ADMINISTRATORA");
            Wait.Until(() => section.Printed.Contains("Nieprawidłowy użytkownik lub hasło."));
            Assert.Equal("", TempSettings.UserLoggedName);

            section.Tap("LOGOWANIE ADMINISTRATORA");
            Wait.Until(() => TempSettings.UserLoggedName == "Anna Nowak");
            Assert.Equal(new[] { "BezWZ" }, TempSettings.UserRestriction);
            Assert.False(TempSettings.IsBlockedWork);

            section.Tap("LOGOWANIE ADMINISTRATORA");
            Wait.Until(() => TempSettings.UserLoggedName == "Jan Kowalski");
            Assert.Empty(TempSettings.UserRestriction);
            Assert.Same(section.Navigation.RootPage, section.Current);
        }

        [Fact]
        public void FailedAdminLoginLeavesTheLoggedInUserWorking()
        {
            File.WriteAllText(Path.Combine(server.Data, "devices.json"), "[{\"Id\":3,\"SN\":\"SN-TEST-1\",\"UserLoginRequired\":true}]");
            // The device asks for a login as the section opens; the admin login's wrong password is refused; the download is confirmed.
            using var section = new Section("AN\n1234\nAN\nzle\n\nTak\n");
            Wait.Until(() => TempSettings.UserLoggedName == "Anna Nowak");

            section.Tap("LOGOWANIE ADMINISTRATORA");
            Wait.Until(() => section.Printed.Contains("Nieprawidłowy użytkownik lub hasło."));
            section.Tap("POBIERZ", "TOWARY");
            section.Counted();

            Assert.Equal("4", section.Process.ImportedRecords);
        }

        [Fact]
        public async Task ServerThatIsDownEndsEachJobWithTheCodesMessage()
        {
            ParametersContainer.Instance.PortNumber.Value = Transmission.Link.FreePort().ToString();
            var document = new Document { Number = "WZ/7/2026", DocumentTypes = DocumentTypes.WZ, Positions = { new Position { Barcode = "111", Quantity = 1 } } };
            await new DocumentRepository().AddItemAsync(document);
            await new ProductRepository().AddItemsAsync(new List<Product> { new Product { Barcode = "998", Name = "Zostaje" } });
            // Enter closes the alert, then the download is confirmed.
            using var section = new Section("\nTak\n");

            section.Tap("POBIERZ", "UKŁAD PRACY");
            Wait.Until(() => section.Printed.Contains("Brak odpowiedzi z NoviSerwisu."));

            section.Tap("POBIERZ", "TOWARY");
            section.Counted();
            Assert.Equal("0", section.Process.ImportedRecords);
            Assert.NotNull(await new ProductRepository().GetProductByBarcodeAsync("998"));
            await section.Navigation.PopAsync();

            section.Tap("WYŚLIJ", "DOKUMENTY");
            var list = Elements.All(section.Current).OfType<ListView>().Single();
            Wait.Until(() => list.ItemsSource.Cast<Document>().Any(d => d.Id == document.Id));
            list.SelectedItem = list.ItemsSource.Cast<Document>().Single(d => d.Id == document.Id);
            section.Status("Transmisja zakończona niepowodzeniem");
            Assert.False((await new DocumentRepository().GetItemAsync(document.Id)).WasSended);
        }

        [Fact]
        public async Task AnErrorAnswerLeavesTheLocalProductsAndContractors()
        {
            using var errors = new Core.TestServer();
            errors.Routes["novi/products"] = (200, "{\"isError\":true,\"Error\":\"awaria\"}");
            errors.Routes["novi/contractors"] = (200, "{\"isError\":true,\"Error\":\"awaria\"}");
            ParametersContainer.Instance.PortNumber.Value = errors.Port.ToString();
            await new ProductRepository().AddItemsAsync(new List<Product> { new Product { Barcode = "998", Name = "Zostaje" } });
            await new ContractorRepository().AddItemsAsync(new List<Contractor> { new Contractor { Symbol = "ZOSTAJE", Name = "Zostaje" } });
            using var section = new Section("Tak\nTak\n");

            section.Tap("POBIERZ", "TOWARY");
            section.Counted();
            await section.Navigation.PopAsync();
            section.Tap("POBIERZ", "KONTRAHENTÓW");
            section.Counted();

            Assert.NotNull(await new ProductRepository().GetProductByBarcodeAsync("998"));
            Assert.Contains(await new ContractorRepository().GetAllAsync(), c => c.Symbol == "ZOSTAJE");
        }

        [Fact]
        public void DownloadsTheUserMayNotDoAreRefused()
        {
            TempSettings.UserRestriction = new List<string> { "PobierzTowary", "PobierzKontrah" };
            try
            {
                using var section = new Section();

                section.Tap("POBIERZ", "TOWARY");
                section.Tap("POBIERZ", "KONTRAHENTÓW");

                Wait.Until(() => section.Printed.Split("Brak uprawnień.").Length == 3);
                Assert.Same(section.Navigation.RootPage, section.Current);
            }
            finally
            {
                TempSettings.UserRestriction = new List<string>();
            }
        }
    }
}
