namespace TransmissionFiles.Common
{
    /// <summary>
    /// USB is value 0: the default of an uninitialised field and the initial value in Parameters.
    /// </summary>
    public enum ConnectionTypes
    {
        USB,
        WIFI,
        Unknown,
        // The connection modes of 001 and 009, each one value under the names the libraries and 005 use.
        TwoDirectionalConnection, TwoDirection = TwoDirectionalConnection, TwoDirectionType = TwoDirectionalConnection, TCP = TwoDirectionalConnection,
        ConnectionAsServer = 4, ServerType = ConnectionAsServer,
        ConnectionAsClient = 5, ClientType = ConnectionAsClient
    }
}
