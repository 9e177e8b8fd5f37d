using System.IO;
using System.Threading;
using PcPeer;
using TransmissionFiles.Common;
using Xunit;

namespace Enterprise.Tests.Transmission
{
    [Collection("Transmission")]
    public class FileLinkTests
    {
        [Fact]
        public void FileArrivesIdenticalInTwoDirectionMode()
        {
            using (Link link = new Link())
            {
                string sent = link.File("in.bin", 300000);
                // In one process the receiver's connect must not reach its own IPv4 listener.
                var (d, u) = link.Run(link.Options(ConnectionTypes.TCP, "::1"), link.Options(ConnectionTypes.TCP, "127.0.0.1"));
                Assert.Null(d.Failure);
                Assert.Null(u.Failure);
                Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(Path.Combine(link.Dir, "out.bin")));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FileArrivesIdenticalInServerClientMode(bool receiverIsServer)
        {
            using (Link link = new Link())
            {
                string sent = link.File("in.bin", 200000);
                ConnectionTypes receiver = receiverIsServer ? ConnectionTypes.ConnectionAsServer : ConnectionTypes.ConnectionAsClient;
                ConnectionTypes sender = receiverIsServer ? ConnectionTypes.ClientType : ConnectionTypes.ServerType;
                var (d, u) = link.Run(link.Options(receiver, "127.0.0.1"), link.Options(sender, "127.0.0.1"), receiverIsServer);
                Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(Path.Combine(link.Dir, "out.bin")));
            }
        }

        [Fact]
        public void MissingUploadFileIsReportedAndThePeerEndsByTimeout()
        {
            using (Link link = new Link())
            {
                ReceivingPeer d = Link.Quiet(new ReceivingPeer());
                SendingPeer u = Link.Quiet(new SendingPeer());
                d.Run(link.Options(ConnectionTypes.TCP, "::1", 1));
                link.WaitListening();
                u.Run(link.Options(ConnectionTypes.TCP, "127.0.0.1"));
                Assert.True(u.Done.IsSet);
                Assert.Equal(Messages.FILE_TO_UPLOAD_NOT_EXIST, u.Failure);
                // Nothing connects, so the receiver ends by its own connecting timeout.
                Assert.True(d.Done.Wait(5000));
                Assert.False(File.Exists(Path.Combine(link.Dir, "out.bin")));
            }
        }

        [Fact]
        public void UserCancelDuringTransferEndsBothSides()
        {
            using (Link link = new Link())
            {
                string sent = link.File("in.bin", 2000000);
                ReceivingPeer d = new ReceivingPeer();
                bool cancelled = false;
                // The user cancels at the first progress report, while the file is arriving.
                d.Print = line => { if (!cancelled && line.StartsWith("FilePartReceived")) { cancelled = true; d.Cancel(); } };
                SendingPeer u = Link.Quiet(new SendingPeer());
                d.Run(link.Options(ConnectionTypes.TCP, "::1"));
                link.WaitListening();
                u.Run(link.Options(ConnectionTypes.TCP, "127.0.0.1"));
                Assert.True(d.Done.Wait(10000));
                Assert.True(u.Done.Wait(10000));
                Assert.True(cancelled);
                // The partial file is moved into place once the reading loop notices the stop.
                string received = Path.Combine(link.Dir, "out.bin");
                Assert.True(SpinWait.SpinUntil(() => File.Exists(received), 5000));
                Assert.True(new FileInfo(received).Length < new FileInfo(sent).Length);
            }
        }
    }
}
