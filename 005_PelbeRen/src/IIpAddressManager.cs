namespace PelbeRen
{
    /// <summary>The device's own IP address (the printers page searches its network for TCP printers).</summary>
    public interface IIpAddressManager
    {
        string GetIpAddress();
    }
}
