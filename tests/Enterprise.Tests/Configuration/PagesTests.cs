using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Colors;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended;
using PelbeRen.PresentationLayer.Diagnostic.ViewModels;
using PelbeRen.PresentationLayer.Diagnostic.Views;
using PelbeRen.PresentationLayer.Licensing;
using PelbeRen.PresentationLayer.Printers;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using PelbeRen.UI.Controls;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Configuration
{
    /// <summary>The warehouse, labels, licence, colours and diagnostics tabs.</summary>
    [Collection("Core")]
    public class PagesTests
    {
        /// <summary>The app started again: settings file and the settings rows the pages wrote read back.</summary>
        static void Restart(Func<bool> loaded)
        {
            TempSettings.LabelName = "";
            TempSettings.ColorSettings = new System.Collections.Generic.List<Colors>();
            var app = new PelbeRen.App();
            app.SendStart();
            Wait.Until(loaded);
        }

        [Fact]
        public void WarehouseIsChosenFromTheServersList()
        {
            using var server = new Core.TestServer();
            server.Routes["novi/warehouses"] = (200, "{\"NoviWarehouseItems\":[{\"Id\":\"1\",\"Name\":\"Magazyn główny\"},{\"Id\":\"7\",\"Name\":\"Sklep\"}]}");
            var page = (DataConfigurationPage)Section.Open(() =>
            {
                ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
                ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
                return new DataConfigurationPage();
            }).RootPage;
            var view = (ContentView)page.Content;
            var model = (WarehouseSelectionViewModel)view.BindingContext;
            Section.Tap(page, "Pobierz dostępne magazyny");
            var radios = (BindableRadioGroup)view.FindByName("WarehouseRadioButton");
            Wait.Until(() => model.SelectedWarehouses.Count == 2 && radios.rads.Count == 2);
            radios.rads[1].Checked = true;

            // the choice is saved on the app's thread: read the settings again until it is there
            Wait.Until(() =>
            {
                ParametersContainer.Instance = new ParametersContainer();
                new LoadingParameters().Execute();
                return Equals(1, ParametersContainer.Instance.SelectWarehose.Value);
            });
            var warehouse = ParametersContainer.Instance.SelectWarehose;
            Assert.Equal(1, warehouse.Value);
            Assert.Equal("Sklep", warehouse.ParameterViewConfiguration.Description);
            Assert.Equal(7, warehouse.ParameterViewConfiguration.PairsList[(int)warehouse.Value].Key);
            Assert.Equal("Sklep", TempSettings.Warehouses[7]);
        }

        [Fact]
        public void LabelsFromTheAppAndFromTheServerAreChosenAndKept()
        {
            using var server = new Core.TestServer();
            server.Routes["Novi/Labels"] = (200, "[\"cena.zpl\",\"zle.txt\"]");
            server.Routes["Novi/Labels/cena.zpl"] = (200, "[\"^XA^FD{nazwa} {cena}^FS^XZ\"]");
            server.Routes["Novi/Labels/zle.txt"] = (200, "[\"nie etykieta\"]");
            var page = (LabelsPage)Section.Open(() =>
            {
                ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();
                return new LabelsPage();
            }).RootPage;
            var list = (ListView)page.FindByName("lv");
            var model = (LabelsViewModel)page.BindingContext;
            list.SelectedItem = model.LLabels.Single(l => l.ClassId == "ZPL3");
            Assert.Equal(("wzór 02,32x20 CODE128 ZPL unicode", "ZPL3", "NAT"), (TempSettings.LabelName, TempSettings.LabelCode, TempSettings.LabelType));

            ((IButtonController)Elements.All(page).OfType<Button>().Single()).SendClicked();
            Wait.Until(() => model.LLabels.Count == 7);
            Console.SetIn(new StringReader("\n"));
            list.SelectedItem = model.LLabels.Single(l => l.Text == "zle.txt");
            Wait.Until(() => TempSettings.LabelName != "zle.txt" && model.ActiveLabel == "wzór 02,32x20 CODE128 ZPL unicode");
            list.SelectedItem = model.LLabels.Single(l => l.Text == "cena.zpl");
            Wait.Until(() => new SettingsRepository().GetAllAsync().Result.Where(r => r.Property == "Label").Select(r => r.Value1).SequenceEqual(new[] { "cena.zpl" }));

            Restart(() => TempSettings.LabelName != "");
            Assert.Equal(("cena.zpl", "^XA^FD{0} {2}^FS^XZ", "ZPL"), (TempSettings.LabelName, TempSettings.LabelCode, TempSettings.LabelType));
        }

        [Fact]
        public async Task InvalidActivationCodeIsRefusedAndANewDeviceRunsTheTrial()
        {
            var marker = Path.Combine(Core.App.Storage, "DAT");
            if (Directory.Exists(marker))
                Directory.Delete(marker);
            var page = (LicensePage)Section.Open(() => new LicensePage()).RootPage;
            var model = (LicensePageViewModel)page.BindingContext;
            var screen = new StringWriter();
            Console.SetOut(screen);
            Console.SetIn(new StringReader("Ok\n"));
            try
            {
                var entry = Elements.All(page).OfType<Entry>().First(e => e.Text == "");
                entry.Text = "1234-5678-90";
                ((IEntryController)entry).SendCompleted();
                Wait.Until(() => screen.ToString().Contains("Kod aktywacyjny niepoprawy"));
            }
            finally
            {
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            }
            Assert.Equal("Testowa", model.LicenseType);
            Assert.Equal("1234-5678-90", ParametersContainer.Instance.ActivationCode.Value);
            Assert.False(model.IsHideCode);
            await Task.CompletedTask;
        }

        [Fact]
        public void ColoursChangedAreKeptAndDiagnosticsShowTheDevice()
        {
            var nav = Section.Open(() => new ColorSettingsPage());
            var page = (ColorSettingsPage)nav.RootPage;
            var picker = Elements.All(page).OfType<Picker>().Single(p => p.Title == "Produkt.Lokalizacja");
            var green = picker.ItemsSource.Cast<PocoColors>().First(c => c.ColorHex.Contains('#'));
            picker.SelectedIndex = picker.ItemsSource.IndexOf(green);
            Assert.Equal(Color.FromHex(green.ColorHex), ((Label)page.FindByName("LokalizacjaLabel")).BackgroundColor);
            nav.PushAsync(new DiagnosticPage());
            Wait.Until(() => TempSettings.ColorSettings.Count == 6);
            var diagnostics = (DiagnosticPageViewModel)nav.CurrentPage.BindingContext;
            Wait.Until(() => diagnostics.Parameters.Count > 2);
            Assert.Contains(diagnostics.Parameters, p => p.ParameterViewConfiguration.Text == "Producent" && (string)p.Value == Android.OS.Build.Manufacturer.ToUpper());
            Assert.Contains(diagnostics.Parameters, p => p.ParameterViewConfiguration.Text == "Numer seryjny");

            Restart(() => TempSettings.ColorSettings.Count > 0);
            Assert.Equal(green.ColorHex, TempSettings.ColorSettings.Single(c => c.Property == "Produkt.Lokalizacja").ColorHex);
            Assert.Equal("#FF000000", TempSettings.ColorSettings.Single(c => c.Property == "Produkt.CenaZakupu").ColorHex);
        }
    }
}
