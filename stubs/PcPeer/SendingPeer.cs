// Stand-in (see Peer.cs): the PC side that sends a file to the terminal through 009_Uploader.
using TransmissionFiles.Common;
using Uploader;
using Uploader.Brain;
using Uploader.Brain.View;
using Uploader.Brain.View.ConnectionAsClient;
using Uploader.Brain.View.Transmission;
using Uploader.Brain.View.TwoDirectionConnection;
using Uploader.Library.Brain;

namespace PcPeer
{
    public class SendingPeer : Peer, IUploader, ITransmissionView, IConnectionAsClientView, IConnectionAsServerView, ITwoDirectionConnectionView
    {
#pragma warning disable 67 // the library subscribes; a cancel goes through DisconnectRequest
        public event ActionWithoutParameters CloseRequest;
#pragma warning restore 67

        public override void Run(Options options)
        {
            new RunUploader().Do(this, options);
        }

        public IView ChangeView(Views view)
        {
            return this;
        }

        public void Notify(TransmissionViewMessage message, object data)
        {
            UploadFileParameters file = data as UploadFileParameters;
            Show(message, file != null ? file.Name + " " + file.Size : data, message == TransmissionViewMessage.FilePartSended);
        }

        public void Notify(ConnectionAsClientViewMessage message, object data) { Show(message, data, false); }
        public void Notify(ConnectionAsServerViewMessage message, object data) { Show(message, data, false); }
        public void Notify(TwoDirectionConnectionViewMessage message, object data) { Show(message, data, false); }
    }
}
