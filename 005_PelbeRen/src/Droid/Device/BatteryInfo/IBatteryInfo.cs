namespace PelbeRen.Droid.Device.BatteryInfo
{
    /// <summary>
    /// The battery's state and power source as Polish texts (implemented by BatteryInfo).
    /// </summary>
    public interface IBatteryInfo
    {
        string BatteryStatus();
        string PowerSource();
    }
}
