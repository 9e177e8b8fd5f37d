/*
 * Copies all five settings from the given parameters object into the static UploaderParameters,
 * which the rest of the uploader reads at use time, so this must run before any connection starts.
 */
namespace Uploader.Params
{
    internal class SetParameters
    {
        public void Execute(IUploaderParameters downloaderParameters)
        {
            UploaderParameters.ConnectionType = downloaderParameters.ConnectionType;
            UploaderParameters.UploadPath = downloaderParameters.UploadPath;
            UploaderParameters.Port = downloaderParameters.Port;
            UploaderParameters.RemoteDeviceIP = downloaderParameters.RemoteDeviceIP;
            UploaderParameters.Timeout = downloaderParameters.Timeout;
        }
    }
}
