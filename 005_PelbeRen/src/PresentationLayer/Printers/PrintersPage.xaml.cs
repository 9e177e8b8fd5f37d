/*
 * Lets the user choose a label printer over Bluetooth, TCP or the system default printer, connect
 * or disconnect it, and remember it. The live connection sits in the shared
 * TempSettings.LabelPrinter. Every handler reads it to decide whether a printer is connected, and
 * replaces or clears it; OnAppearing checks it again each time the page shows. The search handlers
 * build a candidate list from paired and scanned Bluetooth devices or from a subnet port sweep.
 * The connect button or a tap on a list entry then opens a socket, and the result is written to
 * the Settings repository as the active printer and as a short history of recent addresses. Busy,
 * error, list and button state reach the UI through the bound view model.
 */
using Android.Bluetooth;
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Sockets.Plugin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Printers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintersPage : ContentPage
    {
        /// <summary>
        /// Bound view model that carries all UI state: busy and error flags, the entered or
        /// selected address (BDevice), the candidate list (LPrinters) and the connect/disconnect
        /// label.
        /// </summary>
        private PrintersViewModel viewModel;
        private IBluetoothLE ble;
        private IAdapter adapter;
        private ObservableCollection<IDevice> deviceList;
        /// <summary>
        /// Classic Android Bluetooth adapter used by getBtSocket to resolve addresses;
        /// OnSearchClickBT re-reads the default adapter before listing paired devices.
        /// </summary>
        private Android.Bluetooth.BluetoothAdapter mBluetoothAdapter;
        public PrintersPage()
        {
            mBluetoothAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            InitializeComponent();
            ble = CrossBluetoothLE.Current;
            adapter = CrossBluetoothLE.Current.Adapter;
            // A scan started in OnSearchClickBT stops after 20 000 ms, so the BT search can take
            // up to 20 seconds before the list appears.
            adapter.ScanTimeout = 20 * 1000;
            deviceList = new ObservableCollection<IDevice>();
            IsBusy = false;
            // The page binds to this view model, and every handler below changes the UI only
            // through its properties.
            BindingContext = viewModel = new PrintersViewModel();
            // The page starts in the "not connected" state; OnAppearing switches it to the
            // disconnect label if a live printer is found.
            viewModel.ConnectionState = "Połącz";
            viewModel.IsDeviceConnect = false;
        }

        /// <summary>
        /// Runs on every display of the page and brings the view model back in line with
        /// TempSettings.LabelPrinter, which other pages may have changed or whose socket may have
        /// dropped meanwhile.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Indexes 0 and 1 are the Bluetooth and TCP transports, which support searching; any
            // other index (the system default printer option) hides the search button and the
            // list.
            if ((viewModel.RGSelectedIndex == 0) || (viewModel.RGSelectedIndex == 1))
            {
                viewModel.IsButtonSearchEnabled = true;
                viewModel.IsPrintersList = true;
            }
            else
            {
                viewModel.IsButtonSearchEnabled = false;
                viewModel.IsPrintersList = false;
            }
            // The radio option with Id 2 is the system default printer choice, which
            // ValueRadioButton_CheckedChanged handles through SetDefaultPrinter.
            var r = RB.rads.FirstOrDefault(x => x.Id == 2);

            // The parameter value is unboxed as bool; when it is false, option 2 is unchecked and
            // disabled so it cannot be chosen.
            if (!(bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                r.Checked = false;
                r.IsEnabled = false;
            }
            else
                r.IsEnabled = true;
            viewModel.IsError = false;
            IsBusy = false;
            // An entry exists, so check whether its socket is still open before the page shows it
            // as connected.
            if (TempSettings.LabelPrinter != null)
            {
                // The marker name set by SetDefaultPrinter; that entry has no socket, so it is
                // left alone without a connection check.
                if (TempSettings.LabelPrinter.Name != "Default Printer")
                {
                    bool isConn = false;
                    //czy obecna drukarka jest połączona
                    switch (TempSettings.LabelPrinter.Transmission)
                    {
                        case TransmissionControlProtocol.BT:
                            isConn = TempSettings.LabelPrinter.BtSocket != null && TempSettings.LabelPrinter.BtSocket.IsConnected;
                            if (isConn)
                                viewModel.RGSelectedIndex = 0;
                            break;
                        case TransmissionControlProtocol.TCP:
                            isConn = TempSettings.LabelPrinter.TcpClient != null && TempSettings.LabelPrinter.TcpClient.Socket.Connected;
                            if (isConn)
                                viewModel.RGSelectedIndex = 1;
                            break;
                    }
                    if (isConn)
                    {
                        viewModel.BDevice = TempSettings.LabelPrinter.Adres;
                        viewModel.ConnectionState = "Rozłącz";
                        viewModel.IsDeviceConnect = true;
                    }
                    else
                    {
                        viewModel.ConnectionState = "Połącz";
                        viewModel.IsDeviceConnect = false;
                        // A stale entry with a closed socket is dropped so later handlers do not
                        // treat it as a live printer.
                        TempSettings.LabelPrinter = null;
                    }
                }
            }
            else
            {
                viewModel.ConnectionState = "Połącz";
                viewModel.IsDeviceConnect = false;
                TempSettings.LabelPrinter = null;
            }
            // With nothing found yet, the list header stays blank.
            if (viewModel.LPrinters.Count == 0)
                viewModel.LPrintersHeader = "";
        }
        //połączenie / rozłączenie z
        private async void OnConnectedClick(object sender, EventArgs e)
        {
            // IsBusy is set here and reset at the end of the method; each early return in the TCP
            // branch resets it itself.
            viewModel.IsBusy = true;
            viewModel.IsError = false;
            // The same button disconnects when a device is connected and connects otherwise;
            // IsDeviceConnect decides which.
            if (viewModel.IsDeviceConnect)
            {
                //rozłącz
                if (TempSettings.LabelPrinter != null)
                {
                    // The socket is closed according to the transport it was opened with: the BT
                    // socket is closed directly, the TCP client is disconnected asynchronously.
                    switch (TempSettings.LabelPrinter.Transmission)
                    {
                        case TransmissionControlProtocol.BT:
                            {
                                TempSettings.LabelPrinter.BtSocket.Close();
                                break;
                            }
                        case TransmissionControlProtocol.TCP:
                            {
                                await TempSettings.LabelPrinter.TcpClient.DisconnectAsync();
                                break;
                            }
                    }
                }
                // The shared entry is cleared after closing, so other pages see no active printer.
                TempSettings.LabelPrinter = null;
                viewModel.ConnectionState = "Połącz";
                viewModel.IsDeviceConnect = false;

                // With addItem false, SaveToSettings only deletes the stored active-printer row
                // ("LPrinter") and writes nothing back.
                SaveToSettings("", "", "", false);
                //uzupełnij listę znalezionych drukarek o nowy parametr "połączono"
                if (viewModel.LPrinters != null)
                {
                    // Copies every listed printer with IsConnected forced to false, then assigns
                    // LPrinters a new list built from fresh copies instead of changing the
                    // existing items in place.
                    List<PocoLPrinter> lp = new List<PocoLPrinter>();
                    foreach (PocoLPrinter a in viewModel.LPrinters)
                    {
                        lp.Add(new PocoLPrinter()
                        {
                            Id = a.Id,
                            Name = a.Name,
                            Adres = a.Adres,
                            Opis = a.Opis,
                            IsConnected = false
                        });
                    }
                    viewModel.LPrinters = new List<PocoLPrinter>();
                    foreach (PocoLPrinter a in lp)
                    {
                        viewModel.LPrinters.Add(new PocoLPrinter()
                        {
                            Id = a.Id,
                            Name = a.Name,
                            Adres = a.Adres,
                            Opis = a.Opis,
                            IsConnected = a.IsConnected
                        });
                    }
                }
            }
            else
            {
                //połącz
                bool isConn = false;
                string saveAddress = "";
                string savePort = "";
                //zaznaczony transport bt
                if (RB.SelectedIndex == 0)
                {
                    // The upper-cased form of the typed address is kept aside and written back to
                    // BDevice after the attempt; the socket, TempSettings and the saved address
                    // all use the text as typed.
                    string a = viewModel.BDevice?.ToUpper();
                    // getBtSocket returns an unconnected RFCOMM socket, or null when the address
                    // cannot be resolved; null goes straight to the error flag below.
                    BluetoothSocket btSocket = getBtSocket(viewModel.BDevice);
                    if (btSocket != null)
                    {
                        try
                        {
                            await btSocket.ConnectAsync();
                            if (btSocket.IsConnected)
                            {
                                //uaktualnienie TempSettings
                                string name = btSocket.RemoteDevice != null ? btSocket.RemoteDevice.Name : "";
                                // A device name containing "XX" gets the "Zebra Printer"
                                // description; OnSearchClickBT applies the same rule to listed
                                // devices.
                                string desc = name.Contains("XX") ? "Zebra Printer" : "";

                                // The open socket is stored in the shared entry, which owns it
                                // from now on; the disconnect branch closes it through this entry.
                                TempSettings.LabelPrinter = new ActiveLabelPrinter()
                                {
                                    Adres = viewModel.BDevice,
                                    Name = name,
                                    Opis = desc,
                                    Transmission = TransmissionControlProtocol.BT,
                                    TcpClient = null,
                                    BtSocket = btSocket
                                };
                                // Only the address is saved for BT; the port stays empty.
                                saveAddress = viewModel.BDevice;
                                isConn = true;
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    viewModel.BDevice = a;
                    // A missing socket, a failed ConnectAsync (its exception is caught above) or a
                    // socket that is not connected all end here as an error.
                    if (btSocket == null || !btSocket.IsConnected)
                        viewModel.IsError = true;//błąd połączenia
                }
                //zaznaczony transport tcp
                else
                {
                    string dev = viewModel.BDevice;
                    if (dev == null)
                    {
                        viewModel.IsError = true;//błąd połączenia
                        viewModel.IsBusy = false;
                        return;
                    }
                    string[] devTab = dev.Split(":");
                    if (devTab.Length != 2)
                    {
                        viewModel.IsError = true;//błąd połączenia
                        viewModel.IsBusy = false;
                        return;
                    }
                    string addr = devTab[0];
                    string portStr = devTab[1];
                    int port = 0;
                    if (addr.Split(".").Length != 4)
                    {
                        viewModel.IsError = true;//błąd połączenia
                        viewModel.IsBusy = false;
                        return;
                    }
                    if (!int.TryParse(portStr, out port))
                    {
                        viewModel.IsError = true;//błąd połączenia
                        viewModel.IsBusy = false;
                        return;
                    }
                    try
                    {
                        TcpSocketClient tcpClient = new TcpSocketClient();
                        // IsError is raised before the connect and lowered after it, so an
                        // exception from ConnectAsync skips the reset and leaves the error shown.
                        viewModel.IsError = true;
                        await tcpClient.ConnectAsync(addr, port);
                        viewModel.IsError = false;
                        if (tcpClient != null)
                        {
                            if (tcpClient.Socket != null)
                            {
                                if (tcpClient.Socket.Connected)
                                {
                                    //uaktualnienie TempSettings
                                    TempSettings.LabelPrinter = new ActiveLabelPrinter()
                                    {
                                        Adres = viewModel.BDevice,
                                        Name = "",
                                        Opis = "",
                                        Transmission = TransmissionControlProtocol.TCP,
                                        BtSocket = null,
                                        TcpClient = tcpClient
                                    };
                                    // The host and the port are saved separately for the
                                    // active-printer row, while LabelPrinter.Adres and the history
                                    // row keep the combined "ip:port" text.
                                    saveAddress = addr;
                                    savePort = port.ToString();
                                    isConn = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                if (isConn)
                {
                    // Rebuilds the list so that the entry whose address equals BDevice is flagged
                    // as connected and all others are not.
                    if (viewModel.LPrinters != null)
                    {
                        //uzupełnij listę znalezionych drukarek o nowy parametr "połączono"
                        List<PocoLPrinter> lp = new List<PocoLPrinter>();
                        foreach (PocoLPrinter a in viewModel.LPrinters)
                        {
                            lp.Add(new PocoLPrinter()
                            {
                                Id = a.Id,
                                Name = a.Name,
                                Adres = a.Adres,
                                Opis = a.Opis,
                                IsConnected = a.Adres == viewModel.BDevice
                            });
                        }
                        viewModel.LPrinters = viewModel.LPrinters.OrderByDescending(i => i.IsConnected).ToList();
                        // LPrinters gets a new list built from fresh copies of the flagged
                        // entries.
                        viewModel.LPrinters = new List<PocoLPrinter>();
                        foreach (PocoLPrinter a in lp)
                        {
                            viewModel.LPrinters.Add(new PocoLPrinter()
                            {
                                Id = a.Id,
                                Name = a.Name,
                                Adres = a.Adres,
                                Opis = a.Opis,
                                IsConnected = a.IsConnected
                            });
                        }
                    }
                    // canSave decides whether the current address is added to the "Printer"
                    // history rows.
                    bool canSave = true;
                    // The transport tag comes from the radio index: 0 gives "BT", anything else
                    // "TCP". It is used both as Value1 of the saved rows and as the repository
                    // query key.
                    string param = RB.SelectedIndex == 0 ? "BT" : "TCP";
                    // Stores the active printer as the single "LPrinter" row: transport, address
                    // and port.
                    SaveToSettings(param, saveAddress, savePort, true);
                    // obsługa listy znalezionych aktywnych drukarek
                    List<Repository.Models.Settings> Prn = await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).GetAsync(param);
                    //znajdź maksymalnie 5 selektowanych aktywnych połączeń
                    if (Prn != null)
                    {
                        // Only history rows whose Value1 matches the current transport are counted
                        // toward the limit.
                        List<Repository.Models.Settings> lPrn = Prn.Where(v=>v.Value1==param).ToList();
                        if (lPrn != null && lPrn.Count > 0)
                        {
                            //znajdź czy jest aktualny adres na liście
                            if (lPrn.Find(s => s.Value3 == viewModel.BDevice) != null)
                            {
                                //aktualny adres jest już na liście
                                canSave = false;
                            }
                            //ilość adresów na liście > 4
                            if (canSave)
                            {
                                // With five or more rows for this transport, the first row
                                // returned is removed before the new one is added. Example: five
                                // stored addresses and a new one give 5 − 1 + 1 = 5. The delete
                                // matches on value3 only, so every "Printer" row with that address
                                // goes, whatever its transport.
                                if (lPrn.Count > 4)
                                {
                                    //usuwam pierwszy
                                    string addr = (lPrn[0].Value3 ?? "").Replace("'", "''");
                                    await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).DeleteItems("", "", "",
                                        $"delete from Settings where Property = 'Printer' and value3 = '{addr}'");
                                }
                            }
                        }

                    }
                    //dodaj nowy adres do listy
                    if (canSave)
                    {
                        // A history row holds Property "Printer", Value1 the transport, Value2
                        // today's short date and Value3 the address; OnArch later shows Value2 as
                        // the entry's name.
                        await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).AddItemsAsync(new List<Repository.Models.Settings>()
                        {
                            new Repository.Models.Settings()
                            {
                                Property="Printer",
                                Value1 =param,
                                Value2=DateTime.Now.ToShortDateString(),
                                Value3=viewModel.BDevice
                            }
                        });
                    }

                    // The button switches to the disconnect label only after a connection has been
                    // made.
                    viewModel.ConnectionState = "Rozłącz";
                    viewModel.IsDeviceConnect = true;
                }
            }
            viewModel.IsBusy = false;
        }
        //historia połączeń (z settings)
        private void OnArchClick(object sender, EventArgs e)
        {
            // The selected radio value is compared with entries 0 and 1 of RGValues; any other
            // selection (the default printer option) does nothing.
            if (viewModel.RGValues[RB.SelectedIndex] == viewModel.RGValues[0])
                OnArch(false);//BT
            else
                if (viewModel.RGValues[RB.SelectedIndex] == viewModel.RGValues[1])
                OnArch(true);//TCP
        }
        //historia połączeń BT + TCP (z settingsu)
        private async void OnArch(bool isTCP)
        {
            // Shows the stored connection history for one transport instead of a live search.
            viewModel.IsPrintersList = false;
            viewModel.IsBusy = true;
            viewModel.IsError = false;
            viewModel.LPrinters.Clear();
            string param = isTCP ? "TCP" : "BT";
            List<PocoLPrinter> lp = new List<PocoLPrinter>();
            // obsługa listy znalezionych aktywnych drukarek
            List<Repository.Models.Settings> Prn = await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).GetAsync(param);
            if (Prn != null)
            {
                foreach (Repository.Models.Settings p in Prn)
                {
                    // Each row becomes a list entry named by its saved date (Value2), addressed by
                    // Value3, with an empty Id.
                    lp.Add(new PocoLPrinter()
                    {
                        Name = p.Value2,
                        Opis = "",
                        Adres = p.Value3,
                        Id = Guid.Empty
                    });
                }
            }
            viewModel.LPrinters = lp.ToList();
            viewModel.IsBusy = false;
            // The list and its header appear only when at least one history row exists.
            viewModel.IsPrintersList = lp.Count > 0;
            viewModel.LPrintersHeader = lp.Count > 0 ? "Ostatnich pięć aktywnych adresów" : "";
        }
        //szukanie urządzeń
        private void OnSearchClick(object sender, EventArgs e)
        {
            // Dispatches to the Bluetooth or TCP search in the same way OnArchClick dispatches to
            // the history.
            if (viewModel.RGValues[RB.SelectedIndex] == viewModel.RGValues[0])
                OnSearchClickBT();
            else
                if (viewModel.RGValues[RB.SelectedIndex] == viewModel.RGValues[1])
                    OnSearchClickTCP();
        }
        //szukanie urządzeń - TCP
        private async void OnSearchClickTCP()
        {
            // The search button is disabled during the sweep, which blocks a second search from
            // starting while this one runs.
            viewModel.IsButtonSearchEnabled = false;
            viewModel.IsPrintersList = false;
            viewModel.IsBusy = true;
            viewModel.IsError = false;
            // Forces the TCP radio option so the later connect code takes the TCP branch.
            RB.SelectedIndex = 1;
            viewModel.LPrinters.Clear();
            List<PocoLPrinter> lp = new List<PocoLPrinter>();
            string localIp = DependencyService.Get<IIpAddressManager>().GetIpAddress();
            string baseIp = localIp.Substring(0, localIp.LastIndexOf('.')) + ".";
            // The sweep runs on a worker thread. It tries ports 6101 and then 9100 on each of the
            // 255 hosts, waiting up to 100 ms per attempt, so the worst case is 2 × 255 × 100 ms ≈
            // 51 seconds.
            await Task.Run(() =>
            {
                List<int> l = new List<int>();
                l.Add(6101);
                l.Add(9100);
                foreach (int port in l)
                {
                    for (int x = 1; x <= 255; x++)
                    {
                        Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        IAsyncResult result = s.BeginConnect(baseIp + x, port, null, null);
                        try
                        {
                            // WaitOne returns true once the connect attempt finishes, whether it
                            // succeeded or was refused; EndConnect throws for a refusal, the catch
                            // swallows it, and only accepted connections reach the list.
                            if (result.AsyncWaitHandle.WaitOne(100, true))
                            {
                                s.EndConnect(result);
                                // The address is stored as "ip:port", the format LPrintersOnClick
                                // and the connect button parse back.
                                lp.Add(new PocoLPrinter()
                                {
                                    Adres = $"{baseIp}{x.ToString()}:{port}",
                                    IsConnected = false,
                                    Id = Guid.Empty,
                                    Name = "",
                                    Opis = ""
                                });
                            }
                            else
                            {
                                s.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            });
            //dodaj dotąd połączony adres
            if (TempSettings.LabelPrinter != null)
            {
                if (TempSettings.LabelPrinter.TcpClient != null)
                {
                    if (TempSettings.LabelPrinter.TcpClient.Socket.Connected)
                    {
                        PocoLPrinter p = lp.FirstOrDefault(x => x.Adres == TempSettings.LabelPrinter.Adres);
                        if (p != null)
                        {
                            p.IsConnected = true;
                        }
                        else
                        {
                            lp.Add(new PocoLPrinter()
                            {
                                Id = Guid.Empty,
                                Name = TempSettings.LabelPrinter.Name,
                                Adres = TempSettings.LabelPrinter.Adres,
                                Opis = TempSettings.LabelPrinter.Opis,
                                IsConnected = true
                            });
                            
                        }
                    }
                }
            }
            else
            {
                TempSettings.LabelPrinter = null;
            }
            //utwórz wynikową listę
            viewModel.LPrinters = lp.OrderByDescending(i => i.IsConnected).ToList();
            viewModel.IsBusy = false;
            viewModel.IsButtonSearchEnabled = true;
            viewModel.IsPrintersList = lp.Count > 0;
            // The header names the two probed ports and is blank when nothing answered.
            viewModel.LPrintersHeader = lp.Count > 0 ? "Wykryte połącz.TCP na portach 6101, 9100" : "";
        }
        //szukanie urządzeń - BT
        private async void OnSearchClickBT()
        {
            // Forces the Bluetooth radio option so the later connect code takes the BT branch.
            RB.SelectedIndex = 0;//wybierz BT
            viewModel.LPrinters.Clear();
            // Stops with an alert before any busy flag is set, so the page is left as it was when
            // Bluetooth is off.
            if (ble.State != BluetoothState.On)
            {
                await DisplayAlert("Uwaga", "Masz wyłączone Bluetoth. Stan=" + ble.State.ToString(), "OK");
                return;
            }
            viewModel.IsButtonSearchEnabled = false;
            viewModel.IsPrintersList = false;
            viewModel.IsBusy = true;
            viewModel.IsError = false;
            mBluetoothAdapter = null;
            // The default adapter is read again so the paired list below reflects the adapter's
            // current state.
            mBluetoothAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
            //sparowane urządzenia
            List<PocoLPrinter> deviceFromMono = new List<PocoLPrinter>();
            try
            {
                if (mBluetoothAdapter != null)
                {
                    if (mBluetoothAdapter.IsEnabled)
                    {
                        // Paired (bonded) classic devices are listed without scanning; a null name
                        // becomes an empty name and description.
                        foreach (Android.Bluetooth.BluetoothDevice bd in mBluetoothAdapter.BondedDevices)
                        {
                            deviceFromMono.Add(new PocoLPrinter()
                            {
                                Adres = bd.Address,
                                Name = bd.Name != null ? bd.Name : "",
                                Opis = bd.Name != null ? (bd.Name.Contains("XX") ? "Zebra Printer" : "") : "",
                                Id = Guid.Empty
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            //znajdź nowe szukanie urządzenia
            if (!ble.Adapter.IsScanning)
            {
                await adapter.StartScanningForDevicesAsync();
            }
            //utwórz wynikową listę
            List<PocoLPrinter> lp = new List<PocoLPrinter>();
            // When CustomizationCode equals this value, a fixed entry is placed at the top of the
            // list ahead of every found device.
            if (ParametersContainer.Instance.CustomizationCode.Value.ToString() == "123")
            {
                lp.Add(new PocoLPrinter()
                {
                    Name = "Zebra printer",
                    Adres = "AC:3F:A4:F1:7B:87",
                    Opis = "",
                    IsConnected = false
                });
            }
            foreach (PocoLPrinter p in deviceFromMono)
                lp.Add(p);
            // Scanned devices follow the paired ones. The string form of NativeDevice becomes the
            // address passed later to getBtSocket, and Name3 keeps the device state text. A device
            // that is both paired and scanned appears twice.
            foreach (var dev in adapter.DiscoveredDevices)
            {
                lp.Add(new PocoLPrinter()
                {
                    Id = dev.Id,
                    Name = dev.Name != null ? dev.Name : "",
                    Adres = dev.NativeDevice.ToString(),
                    Opis = dev.Name != null ? (dev.Name.Contains("XX") ? "Zebra Printer" : "") : "",
                    Name3 = dev.State.ToString(),
                    IsConnected = false
                });
            }
            //dodaj dotąd połączony adres
            if (TempSettings.LabelPrinter != null)
            {
                if (TempSettings.LabelPrinter.BtSocket != null)
                {
                    // A connected BT printer is flagged at its first matching entry, or appended
                    // if the search did not list it.
                    if (TempSettings.LabelPrinter.BtSocket.IsConnected)
                    {
                        PocoLPrinter p = lp.FirstOrDefault(x => x.Adres == TempSettings.LabelPrinter.Adres);
                        if (p != null)
                        {
                            p.IsConnected = true;
                        }
                        else
                        {
                            lp.Add(new PocoLPrinter()
                            {
                                Id = Guid.Empty,
                                Name = TempSettings.LabelPrinter.Name,
                                Adres = TempSettings.LabelPrinter.Adres,
                                Opis = TempSettings.LabelPrinter.Opis,
                                IsConnected = true
                            });
                        }
                    }
                }
            }
            else
            {
                TempSettings.LabelPrinter = null;
            }
            //utwórz wynikową listę
            viewModel.LPrinters = lp.OrderByDescending(i => i.IsConnected).ToList();
            viewModel.IsBusy = false;
            viewModel.IsButtonSearchEnabled = true;
            viewModel.IsPrintersList = lp.Count > 0;
            viewModel.LPrintersHeader = lp.Count > 0 ? "Wykryte połącz.Bluetooth" : "";
        }
        /// <summary>
        /// Builds an unconnected RFCOMM socket to the given address for the fixed service UUID; the
        /// caller must await ConnectAsync. The insecure variant is used when SdkInt is at least 10.
        /// Any exception, such as an invalid address from GetRemoteDevice or a null adapter,
        /// returns null, which callers treat as a connection error.
        /// </summary>
        private BluetoothSocket getBtSocket(string deviceAddress)
        {
            try
            {
                BluetoothDevice device = mBluetoothAdapter.GetRemoteDevice(deviceAddress);
                BluetoothSocket btSocket;
                Java.Util.UUID uuid = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");
                if ((int)Android.OS.Build.VERSION.SdkInt >= 10)
                {
                    btSocket = device.CreateInsecureRfcommSocketToServiceRecord(uuid);
                }
                else
                {
                    btSocket = device.CreateRfcommSocketToServiceRecord(uuid);
                }
                return btSocket;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        //połączenie z drukarką przez dotknięcie adresu na liście
        private async void LPrintersOnClick(object sender, SelectedItemChangedEventArgs e)
        {
            if (lv.SelectedItem == null)
            {
                return;
            }
            if (viewModel.IsDeviceConnect)
            {
                //jest połączenie
                return;
            }
            viewModel.IsError = false;
            viewModel.IsButtonSearchEnabled = false;
            viewModel.IsPrintersList = false;
            viewModel.IsBusy = true;
            //połącz z drukarką i weź jej opis (nazwa + opis)
            var p = lv.SelectedItem as PocoLPrinter;
            // The tapped address is copied to BDevice so the entry field and the disconnect path
            // match the chosen printer.
            viewModel.BDevice = p.Adres;
            //zaznaczony transport bt
            if (RB.SelectedIndex == 0)
            {
                BluetoothSocket btSocket = getBtSocket(p.Adres);
                if (btSocket != null)
                {
                    try
                    {
                        await btSocket.ConnectAsync();
                        if (btSocket.IsConnected)
                        {
                            TempSettings.LabelPrinter = new ActiveLabelPrinter()
                            {
                                Name = p.Name,
                                Adres = p.Adres,
                                Opis = p.Opis,
                                Transmission = TransmissionControlProtocol.BT,
                                TcpClient = null,
                                BtSocket = btSocket
                            };
                            // The tapped item comes from LPrinters, so the lookup by address finds
                            // it and marks it connected.
                            viewModel.LPrinters.FirstOrDefault(x => x.Adres == p.Adres).IsConnected = true;
                            viewModel.IsDeviceConnect = true;
                            viewModel.ConnectionState = "Rozłącz";
                            // The active-printer row is stored; unlike the connect button, a tap
                            // adds no "Printer" history row.
                            SaveToSettings("BT", p.Adres, "", true);
                        }
                        else
                            viewModel.IsError = true;//błąd połączenia
                    }
                    catch (Exception ex)
                    {
                        viewModel.IsError = true;//błąd połączenia
                    }
                }
                else
                    viewModel.IsError = true;//błąd połączenia
            }
            //zaznaczony transport tcp
            else
            {
                // Same "a.b.c.d:port" check as the connect button; on failure the search button
                // and the list are restored before returning, so the user can pick again.
                string[] pTab = p.Adres.Split(":");
                if (pTab.Length != 2)
                {
                    viewModel.IsError = true;//błąd połączenia
                    viewModel.IsBusy = false;
                    viewModel.IsButtonSearchEnabled = true;
                    viewModel.IsPrintersList = true;
                    return;
                }
                string addr = pTab[0];
                string portStr = pTab[1];
                int port = 0;
                if (addr.Split(".").Length != 4 || !int.TryParse(portStr, out port))
                {
                    viewModel.IsError = true;//błąd połączenia
                    viewModel.IsBusy = false;
                    viewModel.IsButtonSearchEnabled = true;
                    viewModel.IsPrintersList = true;
                    return;
                }
                try
                {
                    TcpSocketClient tcpClient = new TcpSocketClient();
                    await tcpClient.ConnectAsync(addr, port);
                    // The entry is kept only when the socket reports connected; otherwise, and on
                    // any exception, the error flag is shown.
                    if (tcpClient != null && tcpClient.Socket != null && tcpClient.Socket.Connected)
                    {
                        TempSettings.LabelPrinter = new ActiveLabelPrinter()
                        {
                            Adres = p.Adres,
                            Name = "",
                            Opis = "",
                            Transmission = TransmissionControlProtocol.TCP,
                            BtSocket = null,
                            TcpClient = tcpClient
                        };
                        viewModel.LPrinters.FirstOrDefault(x => x.Adres == p.Adres).IsConnected = true;
                        viewModel.IsDeviceConnect = true;
                        viewModel.ConnectionState = "Rozłącz";
                        // For TCP, the host and the port go into separate columns of the
                        // active-printer row.
                        SaveToSettings("TCP", addr, port.ToString(), true);
                    }
                    else
                        viewModel.IsError = true;//błąd połączenia
                }
                catch (Exception)
                {
                    viewModel.IsError = true;//błąd połączenia
                }
            }
            //uzupełnij listę znalezionych drukarek o nowy parametr "połączono"
            List<PocoLPrinter> lp = new List<PocoLPrinter>();
            // Rebuilds LPrinters from fresh copies, with connected entries first, whatever the
            // outcome of the attempt.
            foreach (PocoLPrinter a in viewModel.LPrinters.OrderByDescending(o => o.IsConnected))
            {
                lp.Add(new PocoLPrinter()
                {
                    Id = a.Id,
                    Name = a.Name,
                    Adres = a.Adres,
                    Opis = a.Opis,
                    IsConnected = a.IsConnected
                });
            }
            viewModel.LPrinters = new List<PocoLPrinter>();
            foreach (PocoLPrinter a in lp)
            {
                viewModel.LPrinters.Add(new PocoLPrinter()
                {
                    Id = a.Id,
                    Name = a.Name,
                    Adres = a.Adres,
                    Opis = a.Opis,
                    IsConnected = a.IsConnected
                });
            }
            viewModel.IsBusy = false;
            viewModel.IsButtonSearchEnabled = true;
            // The list is shown again after the attempt, whether it succeeded or failed.
            viewModel.IsPrintersList = true;
        }
        //zapisanie ustawień komunikacyjnych z drukarką
        private async void SaveToSettings(string v1, string v2, string v3, bool addItem)
        {
            //usuń z settings
            await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).DeleteItems("Settings", "Property", "LPrinter", "");
            if (!addItem) return;
            // zapisz adres aktywnej drukarki do settings
            List<Repository.Models.Settings> sList = new List<Repository.Models.Settings>();
            sList.Add(new Repository.Models.Settings()
            {
                Property = "LPrinter",
                Value1 = v1,
                Value2 = v2,
                Value3 = v3
            });
            await DependencyService.Get<SettingsRepository>(DependencyFetchTarget.GlobalInstance).AddItemsAsync(sList);

        }
        //zmiana rodzaju transmisji
        private async void ValueRadioButton_CheckedChanged(object sender, int e)
        {
            viewModel.IsError = false;
            // Reacts to a change of transport; a sender that is not a CustomRadioButton, or the
            // option with Id −1, is ignored.
            UI.Controls.CutsomRadioButton.CustomRadioButton rb = sender as UI.Controls.CutsomRadioButton.CustomRadioButton;
            if (rb == null) return;
            if (rb.Id == -1) return;
            //jest połączenie
            if (TempSettings.LabelPrinter != null)
            {
                if (TempSettings.LabelPrinter.TcpClient != null)
                {
                    if (TempSettings.LabelPrinter.TcpClient.Socket.Connected)
                    {
                        viewModel.IsDeviceConnect = true;
                        return;
                    }
                }
                if (TempSettings.LabelPrinter.BtSocket != null)
                {
                    if (TempSettings.LabelPrinter.BtSocket.IsConnected)
                    {
                        viewModel.IsDeviceConnect = true;
                        return;
                    }
                }
            }
            // With no live connection, the address, the list and the shared printer entry are
            // reset before the new transport is applied.
            viewModel.BDevice = null;
            viewModel.RGSelectedIndex = rb.Id;
            viewModel.LPrinters = new List<PocoLPrinter>();
            TempSettings.LabelPrinter = null;
            if (rb.Id == 0)
            {
                viewModel.IsButtonSearchEnabled = true;
                // RGSelectedItem is set to a sample of the expected address format: a
                // colon-separated hardware address for BT, and "ip:port" for TCP.
                viewModel.RGSelectedItem = "np: A3:01:C9:00:A1:87";
            }
            else if (rb.Id == 1)
            {
                viewModel.IsButtonSearchEnabled = true;
                viewModel.RGSelectedItem = "np: 192.168.1.10:6101";
            }
            else if (rb.Id == 2)
            {
                // The default printer option loads the system printer into TempSettings; BDevice
                // then shows its description, or a message when there is none.
                await SetDefaultPrinter();
                viewModel.IsButtonSearchEnabled = false;
                viewModel.BDevice = TempSettings.LabelPrinter != null ? TempSettings.LabelPrinter.Opis : "Brak drukarki systemowej!";
            }
        }
        /// <summary>
        /// Asks the view model for the system default printer name. When one exists, it stores a
        /// socketless entry named "Default Printer", the name OnAppearing recognises, with the name
        /// stripped of double quotes as its description; otherwise the shared entry is cleared.
        /// </summary>
        private async Task SetDefaultPrinter()
        {
            string DefaultPrinterName = await viewModel.GetDefaultPrinterName();
            if (DefaultPrinterName != null)
            {
                TempSettings.LabelPrinter = new ActiveLabelPrinter()
                {
                    Adres = null,
                    Name = "Default Printer",
                    Opis = DefaultPrinterName.Replace("\"", ""),
                    Transmission = TransmissionControlProtocol.Default,
                    BtSocket = null,
                    TcpClient = null
                };
            }
            else
            {
                TempSettings.LabelPrinter = null;
            }
        }
    }
}
