// Stand-in for Android.Bluetooth (Mono.Android). The paired devices are named by the setting
// PELBEREN_BLUETOOTH ("Name@AA:BB:CC:DD:EE:FF;..."); without it this host has no Bluetooth adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>Null when the setting names no device (a device without Bluetooth).</summary>
        public static BluetoothAdapter DefaultAdapter
        {
            get
            {
                var setting = System.Environment.GetEnvironmentVariable("PELBEREN_BLUETOOTH");
                if (string.IsNullOrWhiteSpace(setting))
                    return null;
                var devices = setting.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(entry =>
                {
                    int at = entry.LastIndexOf('@');
                    return at < 0 ? new BluetoothDevice(null, entry.Trim()) : new BluetoothDevice(entry.Substring(0, at).Trim(), entry.Substring(at + 1).Trim());
                }).ToList();
                return new BluetoothAdapter { BondedDevices = devices };
            }
        }

        public bool IsEnabled => true;
        public ICollection<BluetoothDevice> BondedDevices { get; private set; }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(address ?? "", "^([0-9A-Fa-f]{2}:){5}[0-9A-Fa-f]{2}$"))
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            return BondedDevices.FirstOrDefault(d => string.Equals(d.Address, address, StringComparison.OrdinalIgnoreCase)) ?? new BluetoothDevice(null, address.ToUpperInvariant());
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string name, string address) { Name = name; Address = address; }

        public string Name { get; }
        public string Address { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

        public override string ToString() => Address;
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice device) { RemoteDevice = device; }

        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected { get; private set; }

        /// <summary>Connects when the device is among the paired ones the setting names; otherwise fails as an unreachable device does.</summary>
        public Task ConnectAsync()
        {
            var paired = BluetoothAdapter.DefaultAdapter?.BondedDevices ?? new List<BluetoothDevice>();
            if (!paired.Any(d => string.Equals(d.Address, RemoteDevice.Address, StringComparison.OrdinalIgnoreCase)))
                return Task.FromException(new Java.IO.IOException("read failed, socket might closed or timeout"));
            IsConnected = true;
            return Task.CompletedTask;
        }

        public void Close() => IsConnected = false;
    }
}
