// Stand-in (see Peer.cs): the PC side that receives the terminal's file through 001_Downloader.
using Downloader;
using Downloader.Brain;
using Downloader.Brain.View;
using Downloader.Brain.View.ConnectionAsClient;
using Downloader.Brain.View.ConnectionAsServer;
using Downloader.Brain.View.TwoDirectionConnection;
using Downloader.Library.Brain;
using TransmissionFiles.Common;

namespace PcPeer
{
    public class ReceivingPeer : Peer, IDownloader, ITransmissionView, IConnectionAsClientView, IConnectionAsServerView, ITwoDirectionConnectionView
    {
#pragma warning disable 67 // the library subscribes; a cancel goes through DisconnectRequest
        public event ActionWithoutParameters CloseRequest;
#pragma warning restore 67

        public override void Run(Options options)
        {
            new RunDownloader().Do(this, options);
        }

        public IView ChangeView(Views view)
        {
            return this;
        }

        public void Notify(TransmissionViewMessage message, object data)
        {
            DownloadedFileParameters file = data as DownloadedFileParameters;
            Show(message, file != null ? file.Name + " " + file.Size : data, message == TransmissionViewMessage.FilePartReceived);
        }

        public void Notify(ConnectionAsClientViewMessage message, object data) { Show(message, data, false); }
        public void Notify(ConnectionAsServerViewMessage message, object data) { Show(message, data, false); }
        public void Notify(TwoDirectionConnectionViewMessage message, object data) { Show(message, data, false); }
    }
}
