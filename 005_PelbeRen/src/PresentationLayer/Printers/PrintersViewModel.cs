/*
 * Holds the state of a printer screen as properties: a list of printers and one chosen entry, a
 * header, five flags, device and connection text, and a selected item and index. Every setter
 * hands its new value to SetProperty from BaseViewModel. The only outside call is
 * GetDefaultPrinterName, which goes through an HTTP view model created once in the constructor.
 */
namespace PelbeRen.PresentationLayer.Printers
{
    using System.Collections.Generic;
    using PelbeRen.PresentationLayer.ViewModels;
    using PelbeRen.Repository.Models;
    using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
    using System.Threading.Tasks;

    public class PrintersViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as an empty list, so LPrinters returns a non-null list until a caller assigns
        /// null.
        /// </summary>
        private List<PocoLPrinter> lPrinters = new List<PocoLPrinter>();
        private PocoLPrinter lPrinter;
        private string lPrintersHeader;
        private bool isButtonSearchEnabled;
        private bool isPrintersList;
        private bool isRefreshing;
        private bool isDeviceConnect;
        private bool isError;
        private string bDevice;
        private string connectionState;
        private string rgSelectedItem;
        private int rgSelectedIndex;
        /// <summary>
        /// Created once per instance in the constructor and reused by every GetDefaultPrinterName
        /// call.
        /// </summary>
        private HttpDefaultPrinterViewModel _viewModel;
         
        public PrintersViewModel()
        {
            _viewModel = new HttpDefaultPrinterViewModel();
        }
        /// <summary>
        /// Returns the HTTP view model's task without awaiting it, so any failure surfaces only
        /// where the caller awaits; the relative path is fixed here.
        /// </summary>
        public Task<string> GetDefaultPrinterName()
        {
            return _viewModel.GetDefaultPrinterName("novi/defaultprinter");
        }
        public Dictionary<int, string> RGValues
        {
            // Builds a new dictionary on every read, so changes a caller makes to the returned
            // object are gone on the next read; the keys run 0, 1, 2.
            get
            {                
                Dictionary<int, string> devices = new Dictionary<int, string>();
                devices.Add(0, "Bluetooth");
                devices.Add(1, "TCP");
                devices.Add(2, "Systemowa-Windows");
                return devices;
            }
        }
        public List<PocoLPrinter> LPrinters
        {
            get => this.lPrinters;
            // Only assigning a different list goes through SetProperty; adding or removing items
            // in the same list instance bypasses this setter.
            set
            {
                SetProperty(ref this.lPrinters, value);
            }
        }
        public PocoLPrinter LPrinter
        {
            get => this.lPrinter;
            set
            {
                SetProperty(ref this.lPrinter, value);
            }
        }

        public string LPrintersHeader
        {
            get => this.lPrintersHeader;
            set
            {
                SetProperty(ref this.lPrintersHeader, value);
            }
        }

        public bool IsButtonSearchEnabled
        {
            get => this.isButtonSearchEnabled;
            set
            {
                SetProperty(ref this.isButtonSearchEnabled, value);
            }
        }

        public bool IsPrintersList
        {
            get => this.isPrintersList;
            set
            {
                SetProperty(ref this.isPrintersList, value);
            }
        }

        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set
            {
                SetProperty(ref this.isRefreshing, value);
            }
        }

        public bool IsDeviceConnect
        {
            get => this.isDeviceConnect;
            set
            {
                SetProperty(ref this.isDeviceConnect, value);
            }
        }

        public bool IsError
        {
            get => this.isError;
            set
            {
                SetProperty(ref this.isError, value);
            }
        }

        public string BDevice
        {
            get => this.bDevice;
            set
            {
                SetProperty(ref this.bDevice, value);
            }
        }

        public string ConnectionState
        {
            get => this.connectionState;
            set
            {
                SetProperty(ref this.connectionState, value);
            }
        }

        public string RGSelectedItem
        {
            get => this.rgSelectedItem;
            set
            {
                SetProperty(ref this.rgSelectedItem, value);
            }
        }

        /// <summary>
        /// The setter takes any int; nothing here checks it against RGSelectedItem or against the
        /// keys of RGValues, so callers keep them in step.
        /// </summary>
        public int RGSelectedIndex
        {
            get => this.rgSelectedIndex;
            set
            {
                SetProperty(ref this.rgSelectedIndex, value);
            }
        }
        
    }
}
