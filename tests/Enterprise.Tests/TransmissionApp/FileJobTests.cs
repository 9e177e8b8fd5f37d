using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PcPeer;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Licensing;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using TransmissionFiles.Common;
using Xamarin.Forms;
using Xunit;
using Link = Enterprise.Tests.Transmission.Link;

namespace Enterprise.Tests.TransmissionApp
{
    /// <summary>
    /// The section's jobs over the file link (two-direction mode), with the PC side (stubs/PcPeer)
    /// in this process. On one machine the receiving side's own connect must miss its IPv4
    /// listener, so the receiver is given ::1 and the sender 127.0.0.1 (see README).
    /// </summary>
    [Collection("Core")]
    public class FileJobTests : IDisposable
    {
        readonly Link link = new Link();

        public FileJobTests()
        {
            Section.Load();
            Core.App.Start();
            ParametersContainer.Instance.PortNumber.Value = link.Port.ToString();
            ParametersContainer.Instance.ServerName.Value = "::1";
        }

        public void Dispose() => link.Dispose();

        /// <summary>The PC sends the text once the app listens (Windows-1250 unless another encoding is given).</summary>
        SendingPeer PcSends(string text, Encoding encoding = null)
        {
            File.WriteAllText(Path.Combine(link.Dir, "in.bin"), text, encoding ?? Encoding.GetEncoding("Windows-1250"));
            link.WaitListening();
            var peer = Link.Quiet(new SendingPeer());
            peer.Run(link.Options(ConnectionTypes.TCP, "127.0.0.1"));
            return peer;
        }

        [Fact]
        public async Task ProductsFileReplacesTheLocalBaseAndTheInfoLineShowsTheDate()
        {
            using var section = new Section("Tak\n");

            section.Tap("POBIERZ", "TOWARY");
            var peer = PcSends("5900000000035;S1;Ser żółty;7;12.5\n5900000000042;S2;Mleko;1;3\n");
            section.Counted();

            Assert.True(peer.Done.Wait(5000));
            Assert.Null(peer.Failure);
            Assert.Equal("2", section.Process.ImportedRecords);
            var products = await new ProductRepository().GetAllAsync();
            Assert.Equal(new[] { "Mleko", "Ser żółty" }, products.Select(p => p.Name).OrderBy(n => n));
            await section.Navigation.PopAsync();
            Assert.StartsWith("Pobrano: " + DateTime.Now.ToShortDateString(), section.ViewModel.PobierzTowaryInfo);
        }

        [Fact]
        public async Task ContractorsFileReplacesTheLocalContractors()
        {
            using var section = new Section("Tak\n");

            section.Tap("POBIERZ", "KONTRAHENTÓW");
            // The app reads the contractors file as UTF-8 (GettingContractorsFromFile).
            PcSends("Hurtownia Łoś;5250000001;Łódź, Piotrkowska 1;901\nSklep Żak;5250000002;Kraków;902", Encoding.UTF8);
            section.Counted();

            Wait.Until(() => new ContractorRepository().GetAllAsync().Result.Count == 2);
            Assert.Contains(await new ContractorRepository().GetAllAsync(), c => c.Name == "Hurtownia Łoś" && c.Address == "Łódź, Piotrkowska 1");
        }

        [Fact]
        public async Task DocumentsFileBecomesDocumentsOfTheChosenType()
        {
            DependencyService.Get<License>().GetLicenseType();
            using var section = new Section();

            section.Tap("POBIERZ", "DOKUMENTY");
            var types = Elements.All(section.Current).OfType<ListView>().Single();
            types.SelectedItem = types.ItemsSource.Cast<object>().Single(t => ((System.Collections.Generic.KeyValuePair<int, string>)t).Key == (int)DocumentTypes.ZK);
            PcSends("ZK/P1;111\nZK/P1;111\nZK/P1;222\n");
            section.Counted();

            // Three rows of one document
            Assert.Equal("1", section.Process.ImportedRecords);
            var stored = await new DocumentRepository().GetDocumentByProperty("Number", "ZK/P1");
            var document = await new DocumentRepository().GetItemAsync(stored.Id);
            Assert.Equal(DocumentTypes.ZK, document.DocumentTypes);
            Assert.Equal(new[] { "111", "222" }, document.Positions.Select(p => p.Barcode).OrderBy(b => b));
        }

        [Fact]
        public async Task KcFirmaDocumentIsNumberedStoredOnceAndPricedInZloty()
        {
            DependencyService.Get<License>().GetLicenseType();
            await new DocumentRepository().DeleteAllAsync();
            // As choosing the profile does; its documents file has no number column (name, barcode, price in grosze, quantity).
            var profile = Profiles.ProfilesList.Single(p => p.Name == "KC Firma");
            ParametersContainer.Instance.DocumentsReceivedData.Value = profile.DocumentReceivedData.Value;
            ParametersContainer.Instance.DocumentsDownloadSeparator.Value = profile.DocumentsDownloadSeparator;
            ParametersContainer.Instance.Profile.Value = profile.Id - 1;
            using var section = new Section();

            section.Tap("POBIERZ", "DOKUMENTY");
            var types = Elements.All(section.Current).OfType<ListView>().Single();
            types.SelectedItem = types.ItemsSource.Cast<object>().Single(t => ((System.Collections.Generic.KeyValuePair<int, string>)t).Key == (int)DocumentTypes.ZK);
            PcSends("Kawa,111,1250,2\nSer,222,399,1\n");
            section.Counted();

            Assert.DoesNotContain("Usunąć dokument?", section.Printed);
            var stored = Assert.Single(await new DocumentRepository().GetAllAsync());
            Assert.Equal("1/" + DateTime.Now.ToString("yyyyMMdd"), stored.Number);
            var document = await new DocumentRepository().GetItemAsync(stored.Id);
            Assert.Equal(new[] { (12.5m, 12.5m), (3.99m, 3.99m) }, document.Positions.OrderBy(p => p.Barcode).Select(p => (p.Price, p.PriceSp)));
        }

        [Fact]
        public async Task SentDocumentArrivesInTheProfileLayoutAndIsDeletedOnRequest()
        {
            var document = new Document { Number = "WZ/6/2026", DocumentTypes = DocumentTypes.WZ, Date = "20261213",
                Positions = { new Position { Barcode = "5901234123457", Name = "Mleko", Quantity = 3 } } };
            await new DocumentRepository().AddItemAsync(document);
            ParametersContainer.Instance.ServerName.Value = "127.0.0.1";
            var pc = Link.Quiet(new ReceivingPeer());
            pc.Run(link.Options(ConnectionTypes.TCP, "::1"));
            link.WaitListening();
            using var section = new Section("Tak\n");

            section.Tap("WYŚLIJ", "DOKUMENTY");
            var list = Elements.All(section.Current).OfType<ListView>().Single();
            Wait.Until(() => list.ItemsSource.Cast<Document>().Any(d => d.Id == document.Id));
            list.SelectedItem = list.ItemsSource.Cast<Document>().Single(d => d.Id == document.Id);

            Assert.True(pc.Done.Wait(30000));
            Assert.Null(pc.Failure);
            Assert.StartsWith("WZ/6/2026;5901234123457;Mleko;3;0", File.ReadAllText(Path.Combine(link.Dir, "out.bin")));
            Wait.Until(() => new DocumentRepository().GetDocumentByProperty("Number", "WZ/6/2026").Result == null);
        }

        [Fact]
        public async Task RefusedConfirmationLeavesTheProductsAndReturns()
        {
            await new ProductRepository().AddItemsAsync(new System.Collections.Generic.List<Product> { new Product { Barcode = "999", Name = "Zostaje" } });
            using var section = new Section("Nie\n");

            section.Tap("POBIERZ", "TOWARY");

            Wait.Until(() => section.Current == section.Navigation.RootPage);
            Assert.NotNull(await new ProductRepository().GetProductByBarcodeAsync("999"));
        }

        [Fact]
        public void PeerThatNeverAnswersEndsInTheConnectingTimeout()
        {
            using var section = new Section("Tak\n");

            section.Tap("POBIERZ", "TOWARY");

            // The app gives the link 20 seconds.
            section.Status("Timeout", 30000);
            Assert.Equal("Próba połączenia w określonym czasie nie powiodła się", section.Process.TransmissionLog);
        }

        [Fact]
        public void WithoutAConnectionTheTetheringSettingsOpen()
        {
            Environment.SetEnvironmentVariable("PELBEREN_OFFLINE", "1");
            try
            {
                using var section = new Section();
                section.Tap("POBIERZ", "TOWARY");

                Assert.IsType<com.android.settings.TetherSettings>(Android.App.Activity.Current);
                Assert.Same(section.Navigation.RootPage, section.Current);
                Android.App.Activity.Current.OnBackPressed();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELBEREN_OFFLINE", null);
            }
        }
    }
}
