namespace PelbeRen.Droid.Device.DeviceInfo
{
    /// <summary>
    /// Facts about the device as texts (implemented by MainActivity).
    /// </summary>
    public interface IDeviceInfo
    {
        string Producent();
        string Kernel();
        string Ram();
        string AllMemory();
        string SerialNumber();
        string AppInfo();
        string BatteryVoltage();
        string FreeMemory();
    }
}
