/*
 * Holds a label printer's name, two descriptive strings, its transport choice, and fields for a
 * Bluetooth socket and a TCP client.
 */
using Android.Bluetooth;
using Sockets.Plugin;

namespace PelbeRen.Configuration
{
    public class ActiveLabelPrinter
    {
        public string Name;
        public string Opis, Adres;
        public TransmissionControlProtocol Transmission;
        public BluetoothSocket BtSocket;
        public TcpSocketClient TcpClient;
    }
}
