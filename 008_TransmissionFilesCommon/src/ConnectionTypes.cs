namespace TransmissionFiles.Common
{
    /// <summary>
    /// USB is value 0: the default of an uninitialised field and the initial value in Parameters.
    /// </summary>
    public enum ConnectionTypes
    {
        USB,
        WIFI,
        Unknown
    }
}
