// Stand-in for the PC program at the other end of the terminal's TCP file link (not in the code
// base): the screen that 001_Downloader / 009_Uploader report to, printed as text lines.
using System;
using System.Net;
using System.Threading;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace PcPeer
{
    /// <summary>
    /// The settings of one run, as both libraries read them.
    /// </summary>
    public class Options : Downloader.IDownloaderParameters, Uploader.Params.IUploaderParameters
    {
        public ConnectionTypes ConnectionType { get; set; } = ConnectionTypes.TwoDirectionalConnection;
        public IPAddress RemoteDeviceIP { get; set; } = IPAddress.Loopback;
        public int Port { get; set; } = 8080;
        public int Timeout { get; set; } = 20;
        public string DownloadPath { get; set; }
        public string UploadPath { get; set; }
    }

    /// <summary>
    /// One view for every stage: ChangeView returns the peer itself. Done is set when the library
    /// ends its work (WorkCompleted) or reports a failure (ErrorOccured).
    /// </summary>
    public abstract class Peer
    {
        public Action<string> Print = Console.WriteLine;
        public readonly ManualResetEventSlim Done = new ManualResetEventSlim();
        /// <summary>Set at the first file part sent or received.</summary>
        public readonly ManualResetEventSlim Transferring = new ManualResetEventSlim();
        public string Failure;
        public event EventHandler DisconnectRequest;

        public abstract void Run(Options options);

        /// <summary>The user's cancel: the stage at work stops and tells the other side.</summary>
        public void Cancel()
        {
            DisconnectRequest?.Invoke(this, EventArgs.Empty);
        }

        public void WorkCompleted()
        {
            Print("WorkCompleted");
            Done.Set();
        }

        public void ErrorOccured(string message)
        {
            Failure = message;
            Print("ErrorOccured: " + message);
            Done.Set();
        }

        /// <summary>The library's ErrorCode, or UnknownError for a failure that set none.</summary>
        public int ExitCode
        {
            get
            {
                int code = ErrorCode.GetInstance().GetCode();
                return code == 0 && Failure != null ? (int)Error.UnknownError : code;
            }
        }

        protected void Show(object message, object data, bool filePart)
        {
            if (filePart)
                Transferring.Set();
            Print(data == null ? message.ToString() : message + ": " + data);
        }
    }
}
