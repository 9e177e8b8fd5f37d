namespace PelbeRen
{
    /// <summary>
    /// The device's own IP address (implemented by the platform part, Droid/Device/IpAddressManager).
    /// </summary>
    public interface IIpAddressManager
    {
        string GetIpAddress();
    }
}
