/*
 * Chooses the connection strategy from the configured ConnectionType, creating a new server,
 * two-direction or client starter on each call.
 */
using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader
{
    internal class ConnectionType
    {
        /// <summary>
        /// Returns null for any connection type other than server, two-direction or client, so
        /// callers must check the result.
        /// </summary>
        public IConnectionType Get()
        {
            IConnectionType connectionType = null;
            
            switch (this.GetConnectionTypeFromParameters())
            {
                case ConnectionTypes.ServerType:
                    connectionType = new ConnectionAsServer();
                    break;
                case ConnectionTypes.TwoDirectionType:
                    connectionType = new ConnectionTwoDirection();
                    break;
                case ConnectionTypes.ClientType:
                    connectionType = new ConnectionAsClient();
                    break;
            }

            return connectionType;
        }

        /// <summary>
        /// Reads the static parameter at call time, so SetParameters must already have run for user
        /// settings to count; otherwise the default server type is used.
        /// </summary>
        private ConnectionTypes GetConnectionTypeFromParameters()
        {
            return UploaderParameters.ConnectionType;
        }
    }
}
