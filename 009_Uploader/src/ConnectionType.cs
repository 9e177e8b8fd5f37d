using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader
{
    internal class ConnectionType
    {
        /// <summary>
        /// Returns null for any connection type other than server or two-direction, including a
        /// client type, so callers must check the result.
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
            }

            return connectionType;
        }

        private ConnectionTypes GetConnectionTypeFromParameters()
        {
            return UploaderParameters.ConnectionType;
        }
    }
}
