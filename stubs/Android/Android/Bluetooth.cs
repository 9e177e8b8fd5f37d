// Stand-in for Android.Bluetooth (Mono.Android). The devices in range are named by the setting
// PELBEREN_BLUETOOTH ("Name@AA:BB:CC:DD:EE:FF;..."): paired ones, and, marked by a leading "?", ones not
// paired, which only a scan finds (Plugin.BLE's stand-in); without it this host has no Bluetooth adapter.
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
                    var bond = entry.Trim().StartsWith('?') ? Bond.None : Bond.Bonded;
                    entry = entry.Trim().TrimStart('?');
                    int at = entry.LastIndexOf('@');
                    return at < 0 ? new BluetoothDevice(null, entry.Trim(), bond) : new BluetoothDevice(entry.Substring(0, at).Trim(), entry.Substring(at + 1).Trim(), bond);
                }).ToList();
                return new BluetoothAdapter { InRange = devices };
            }
        }

        public bool IsEnabled => true;
        public ICollection<BluetoothDevice> BondedDevices => InRange.Where(d => d.BondState == Bond.Bonded).ToList();
        /// <summary>Not Android's: every device in range, paired or not (what a scan can find).</summary>
        public IList<BluetoothDevice> InRange { get; private set; }

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(address ?? "", "^([0-9A-Fa-f]{2}:){5}[0-9A-Fa-f]{2}$"))
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            return InRange.FirstOrDefault(d => string.Equals(d.Address, address, StringComparison.OrdinalIgnoreCase)) ?? new BluetoothDevice(null, address.ToUpperInvariant());
        }
    }

    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }

    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string name, string address, Bond bond = Bond.Bonded) { Name = name; Address = address; BondState = bond; }

        public string Name { get; }
        public string Address { get; }
        public Bond BondState { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);
        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

        public override string ToString() => Address;
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        internal BluetoothSocket(BluetoothDevice device) { RemoteDevice = device; }

        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected { get; private set; }

        /// <summary>Connects when the setting names the device (one not paired pairs on the way, as the user agrees on
        /// Android); otherwise fails as an unreachable device does.</summary>
        public Task ConnectAsync()
        {
            var inRange = BluetoothAdapter.DefaultAdapter?.InRange ?? new List<BluetoothDevice>();
            if (!inRange.Any(d => string.Equals(d.Address, RemoteDevice.Address, StringComparison.OrdinalIgnoreCase)))
                return Task.FromException(new Java.IO.IOException("read failed, socket might closed or timeout"));
            IsConnected = true;
            return Task.CompletedTask;
        }

        public void Close() => IsConnected = false;
    }
}
