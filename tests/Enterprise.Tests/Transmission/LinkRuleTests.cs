using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PcPeer;
using TransmissionFiles.Common;
using Xunit;

namespace Enterprise.Tests.Transmission
{
    /// <summary>
    /// The wire rules, with this test as the other side: each frame is ESC STX "HEAD_"code ETX
    /// padded with spaces to 512 bytes; the file size goes as padded decimal, the file raw.
    /// </summary>
    [Collection("Transmission")]
    public class LinkRuleTests
    {
        static string Frame(string code)
        {
            return ("\u001b\u0002HEAD_" + code + "\u0003").PadRight(512);
        }

        static void Send(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text.PadRight(512));
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Sends the padded text in two pieces with a pause between, as TCP may hand it over.</summary>
        static void SendInParts(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text.PadRight(512));
            stream.Write(bytes, 0, 5);
            Thread.Sleep(100);
            stream.Write(bytes, 5, bytes.Length - 5);
        }

        static byte[] Read(NetworkStream stream, int count = 512)
        {
            byte[] buffer = new byte[count];
            for (int got = 0; got < count; )
            {
                int n = stream.Read(buffer, got, count - got);
                if (n == 0) throw new IOException("closed");
                got += n;
            }
            return buffer;
        }

        static string ReadText(NetworkStream stream)
        {
            return Encoding.ASCII.GetString(Read(stream));
        }

        /// <summary>Accepts the peer's connection as the server side and confirms it (ConnConf).</summary>
        static TcpClient Accept(TcpListener listener, Action<NetworkStream, string> send = null)
        {
            TcpClient client = listener.AcceptTcpClient();
            listener.Stop();
            client.GetStream().ReadTimeout = 5000;
            (send ?? Send)(client.GetStream(), Frame("ConnConf"));
            return client;
        }

        [Fact]
        public void UploaderSendsTheHandshakeInOrderThenTheFile()
        {
            // Each command of this side whole, then each in two pieces, as TCP may hand it over
            foreach (Action<NetworkStream, string> send in new Action<NetworkStream, string>[] { Send, SendInParts })
                using (Link link = new Link())
                {
                    byte[] data = File.ReadAllBytes(link.File("in.bin", 5000));
                    TcpListener listener = new TcpListener(IPAddress.Loopback, link.Port);
                    listener.Start();
                    SendingPeer u = Link.Quiet(new SendingPeer());
                    u.Run(link.Options(ConnectionTypes.ClientType, "127.0.0.1"));
                    using (TcpClient client = Accept(listener, send))
                    {
                        NetworkStream s = client.GetStream();
                        Assert.Equal(Frame("RTTU"), ReadText(s));
                        send(s, Frame("RTTD"));
                        Assert.Equal(Frame("RTSFS"), ReadText(s));
                        send(s, Frame("RTRFS"));
                        Assert.Equal("5000".PadRight(512), ReadText(s));
                        send(s, Frame("FSRC"));
                        Assert.Equal(Frame("RTSFile"), ReadText(s));
                        send(s, Frame("RTRFile"));
                        Assert.Equal(data, Read(s, data.Length));
                        send(s, Frame("TC"));
                        Assert.True(u.Done.Wait(5000));
                    }
                    Assert.Null(u.Failure);
                }
        }

        /// <summary>Starts the receiving peer as the client of this test's listener; its printed lines go to lines.</summary>
        static ReceivingPeer Receive(Link link, TcpListener listener, List<string> lines, int timeout = 5)
        {
            listener.Start();
            ReceivingPeer d = new ReceivingPeer();
            d.Print = line => { lock (lines) lines.Add(line); };
            d.Run(link.Options(ConnectionTypes.ConnectionAsClient, "127.0.0.1", timeout));
            return d;
        }

        [Fact]
        public void DownloaderTakesCommandsThatArriveInParts()
        {
            using (Link link = new Link())
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, link.Port);
                ReceivingPeer d = Receive(link, listener, new List<string>());
                using (TcpClient client = Accept(listener, SendInParts))
                {
                    NetworkStream s = client.GetStream();
                    SendInParts(s, Frame("RTTU"));
                    Assert.Equal(Frame("RTTD"), ReadText(s));
                    SendInParts(s, Frame("RTSFS"));
                    Assert.Equal(Frame("RTRFS"), ReadText(s));
                    SendInParts(s, "3");
                    Assert.Equal(Frame("FSRC"), ReadText(s));
                    SendInParts(s, Frame("RTSFile"));
                    Assert.Equal(Frame("RTRFile"), ReadText(s));
                    s.Write(new byte[] { 1, 2, 3 }, 0, 3);
                    Assert.True(d.Done.Wait(5000));
                }
                Assert.Null(d.Failure);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(link.Dir, "out.bin")));
            }
        }

        [Fact]
        public void DownloaderEndsWhenThePeerSendsDisconnectMidHandshake()
        {
            using (Link link = new Link())
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, link.Port);
                List<string> lines = new List<string>();
                ReceivingPeer d = Receive(link, listener, lines);
                using (TcpClient client = Accept(listener))
                {
                    Send(client.GetStream(), Frame("RTTU"));
                    Assert.Equal(Frame("RTTD"), ReadText(client.GetStream()));
                    Send(client.GetStream(), Frame("Disconn"));
                    Assert.True(d.Done.Wait(5000));
                }
                // ClientDisconnect, printed under either of its names
                lock (lines) Assert.Contains(lines, line => line.StartsWith("ClientDisconnect"));
            }
        }

        [Fact]
        public void DownloaderEndsAtOnceWhenThePeerClosesTheLinkWhileItWaitsOrMidFile()
        {
            // Closed while the downloader waits for a command (1 step), for the file size (2), or mid-file (3)
            foreach (int steps in new[] { 1, 2, 3 })
                using (Link link = new Link())
                {
                    TcpListener listener = new TcpListener(IPAddress.Loopback, link.Port);
                    List<string> lines = new List<string>();
                    ReceivingPeer d = Receive(link, listener, lines, 30);
                    using (TcpClient client = Accept(listener))
                    {
                        NetworkStream s = client.GetStream();
                        Send(s, Frame("RTTU"));
                        Assert.Equal(Frame("RTTD"), ReadText(s));
                        if (steps >= 2)
                        {
                            Send(s, Frame("RTSFS"));
                            Assert.Equal(Frame("RTRFS"), ReadText(s));
                        }
                        if (steps == 3)
                        {
                            Send(s, "5000");
                            Assert.Equal(Frame("FSRC"), ReadText(s));
                            Send(s, Frame("RTSFile"));
                            Assert.Equal(Frame("RTRFile"), ReadText(s));
                            s.Write(new byte[1000], 0, 1000);
                        }
                    }
                    // Long before the 30 s transmission timeout
                    Assert.True(d.Done.Wait(5000));
                    lock (lines) Assert.Contains(lines, line => line.StartsWith("ClientDisconnect"));
                }
        }

        [Fact]
        public void DownloaderEndsByTransmissionTimeoutWhenThePeerFallsSilent()
        {
            using (Link link = new Link())
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, link.Port);
                List<string> lines = new List<string>();
                ReceivingPeer d = Receive(link, listener, lines, 2);
                using (TcpClient client = Accept(listener))
                {
                    Assert.True(d.Done.Wait(5000));
                }
                // StopWork closes the socket, so the reader's error may end the work first; the timeout still shows
                Assert.True(SpinWait.SpinUntil(() => { lock (lines) return lines.Contains("TransmissionTimeout"); }, 5000));
            }
        }

        [Fact]
        public void ServerWithoutClientCountsDownThenTimesOut()
        {
            using (Link link = new Link())
            {
                List<string> lines = new List<string>();
                SendingPeer u = new SendingPeer();
                u.Print = line => { lock (lines) lines.Add(line); };
                link.File("in.bin", 10);
                u.Run(link.Options(ConnectionTypes.ServerType, "127.0.0.1", 2));
                Assert.True(u.Done.Wait(6000));
                lock (lines)
                {
                    int tick = lines.IndexOf("TimeRemainingToWaitingForClientTimeout: 1");
                    Assert.InRange(tick, 0, lines.IndexOf("WaitingForClientTimeout") - 1);
                }
            }
        }
    }
}
