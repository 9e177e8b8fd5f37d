/*
 * Read-only settings for an upload session: connection mode, remote address, port, timeout and
 * upload path.
 */
using System.Net;
using TransmissionFiles.Common;

namespace Uploader.Params {
    public interface IUploaderParameters {
        ConnectionTypes ConnectionType {
            get;
        }
        IPAddress RemoteDeviceIP {
            get;
        }
        int Port {
            get;
        }
        int Timeout {
            get;
        }
        string UploadPath {
            get;
        }
    }
}
