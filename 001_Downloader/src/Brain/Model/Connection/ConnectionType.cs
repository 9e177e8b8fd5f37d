/*
 * Chooses which connection mode to run from the global DownloaderParameters.ConnectionType setting
 * and returns a new instance of the matching IConnectionType.
 */
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Connection
{
    /// <summary>
    /// Class is responsibe for creating proper type of connection
    /// </summary>
    class ConnectionType
    {
        public IConnectionType Get()
        {
            // Stays null, and null is returned, for any setting other than the three handled
            // cases, so callers get no default mode.
            IConnectionType connectionType = null;
            switch (GetConnectionTypeFromParameters())
            {
                case ConnectionTypes.ConnectionAsClient: connectionType = new ConnectionAsClient(); break;
                case ConnectionTypes.ConnectionAsServer: connectionType = new ConnectionAsServer(); break;
                case ConnectionTypes.TwoDirectionalConnection: connectionType = new ConnectionTwoDirection(); break;
            }
            return connectionType;
        }

        private ConnectionTypes GetConnectionTypeFromParameters()
        {
            return DownloaderParameters.ConnectionType;
        }
    }
}
