using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Printers;
using PelbeRen.Repository.Repositories;
using PelbeRen.UI.Controls;
using Xunit;

namespace Enterprise.Tests.Configuration
{
    [Collection("Core")]
    public class PrintersTests
    {
        static (PrintersPage Page, PrintersViewModel Model, BindableRadioGroup Kind) Open()
        {
            TempSettings.LabelPrinter = null;
            var page = (PrintersPage)Section.Open(() => new PrintersPage()).RootPage;
            return (page, (PrintersViewModel)page.BindingContext, (BindableRadioGroup)page.FindByName("RB"));
        }

        [Fact]
        public async Task TcpPrinterIsConnectedAndKeptInTheLastAddresses()
        {
            var printer = new TcpListener(IPAddress.Loopback, 0);
            printer.Start();
            var address = "127.0.0.1:" + ((IPEndPoint)printer.LocalEndpoint).Port;
            var (page, model, kind) = Open();
            kind.rads[1].Checked = true;
            model.BDevice = address;
            Section.Tap(page, "Połącz");
            using var connection = await printer.AcceptTcpClientAsync().WaitAsync(TimeSpan.FromSeconds(10));
            Wait.Until(() => model.IsDeviceConnect && !model.IsBusy);

            Assert.Equal("Rozłącz", model.ConnectionState);
            Assert.Equal((TransmissionControlProtocol.TCP, address), (TempSettings.LabelPrinter.Transmission, TempSettings.LabelPrinter.Adres));
            Wait.Until(() => new SettingsRepository().GetAsync("TCP").Result?.Any(s => s.Value3 == address) == true);
            Section.Tap(page, "Rozłącz");
            Wait.Until(() => !model.IsDeviceConnect && !model.IsBusy);
            Section.Tap(page, "arch");
            Wait.Until(() => model.IsPrintersList);
            Assert.Contains(model.LPrinters, p => p.Adres == address);
            printer.Stop();
        }

        [Fact]
        public void TcpAddressWithoutPortIsAnError()
        {
            var (page, model, kind) = Open();
            kind.rads[1].Checked = true;
            model.BDevice = "127.0.0.1";
            Section.Tap(page, "Połącz");

            Assert.True(model.IsError);
            Assert.False(model.IsDeviceConnect);
            Assert.Null(TempSettings.LabelPrinter);
        }

        [Fact]
        public void PairedBluetoothPrinterIsFoundAndConnected()
        {
            Environment.SetEnvironmentVariable("PELBEREN_BLUETOOTH", "Zebra XX@AC:3F:A4:00:00:01");
            try
            {
                var (page, model, kind) = Open();
                Section.Tap(page, "szukaj");
                Wait.Until(() => model.IsPrintersList);
                Assert.Contains(model.LPrinters, p => p.Adres == "AC:3F:A4:00:00:01" && p.Opis == "Zebra Printer");
                model.BDevice = "AC:3F:A4:00:00:01";
                Section.Tap(page, "Połącz");
                Wait.Until(() => model.IsDeviceConnect);
                Assert.Equal(TransmissionControlProtocol.BT, TempSettings.LabelPrinter.Transmission);
                Assert.True(TempSettings.LabelPrinter.BtSocket.IsConnected);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELBEREN_BLUETOOTH", null);
            }
        }
    }
}
