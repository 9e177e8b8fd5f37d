// Stand-in for Plugin.BLE: Bluetooth LE state and scanning. A scan finds the devices the setting
// PELBEREN_BLUETOOTH names as not paired (marked "?"; the paired ones are the host adapter's BondedDevices);
// without it Bluetooth is unavailable.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        public static IBluetoothLE Current { get; } = new BluetoothLE();
    }

    class BluetoothLE : IBluetoothLE
    {
        public BluetoothState State => Android.Bluetooth.BluetoothAdapter.DefaultAdapter != null ? BluetoothState.On : BluetoothState.Unavailable;
        public IAdapter Adapter { get; } = new Adapter();
    }

    class Adapter : IAdapter
    {
        readonly List<IDevice> discovered = new List<IDevice>();

        public int ScanTimeout { get; set; } = 10000;
        public bool IsScanning { get; private set; }
        public IReadOnlyList<IDevice> DiscoveredDevices => discovered;

        public Task StartScanningForDevicesAsync()
        {
            IsScanning = true;
            discovered.Clear();
            foreach (var d in Android.Bluetooth.BluetoothAdapter.DefaultAdapter?.InRange.Where(d => d.BondState != Android.Bluetooth.Bond.Bonded) ?? new List<Android.Bluetooth.BluetoothDevice>())
                discovered.Add(new Device(d));
            IsScanning = false;
            return Task.CompletedTask;
        }
    }

    class Device : IDevice
    {
        public Device(Android.Bluetooth.BluetoothDevice device)
        {
            NativeDevice = device;
            // As on Android: the MAC address in the last 12 hex digits of the id.
            Id = Guid.Parse("00000000-0000-0000-0000-" + device.Address.Replace(":", ""));
        }

        public Guid Id { get; }
        public string Name => NativeDevice.Name;
        public Android.Bluetooth.BluetoothDevice NativeDevice { get; }
        object IDevice.NativeDevice => NativeDevice;
        public DeviceState State => DeviceState.Disconnected;
    }
}

namespace Plugin.BLE.Abstractions
{
    public enum DeviceState { Disconnected, Connecting, Connected, Limited }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public enum BluetoothState { Unknown, Unavailable, Unauthorized, TurningOn, On, TurningOff, Off }

    public interface IBluetoothLE
    {
        BluetoothState State { get; }
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        int ScanTimeout { get; set; }
        bool IsScanning { get; }
        IReadOnlyList<IDevice> DiscoveredDevices { get; }
        Task StartScanningForDevicesAsync();
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        object NativeDevice { get; }
        DeviceState State { get; }
    }
}
