namespace PelbeRen.Data
{
    /// <summary>
    /// The device the app runs on; the platform part implements it.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Device serial, used for the licence.
        /// </summary>
        string GetIdentifier();
    }
}
