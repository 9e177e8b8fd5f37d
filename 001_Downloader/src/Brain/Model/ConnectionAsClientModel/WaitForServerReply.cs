/*
 * Waits on a newly connected socket for the peer to send the Connected command text, reading
 * frames until one matches. A timer set 3000 ms ahead clears the loop flag, and the stream's read
 * timeout is also 3000 ms. Do returns true only when a matching frame arrives. A closed
 * connection, an exception, or the timer ending the wait all give false.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.ConnectionAsClientModel
{
    class WaitForServerReply
    {
        private TcpClient _tcpClient;
        private Timer _timer;
        private string _connectedCommand;
        /// <summary>
        /// Loop flag, cleared by a match, by the timer and by InvokeError.
        /// </summary>
        private bool _shouldDo = true;

        public WaitForServerReply(TcpClient tcpClient)
        {
            _tcpClient = tcpClient;
            // The expected reply text, computed once per instance.
            _connectedCommand = new CommandToString().Get(Command.Connected);
        }

        public bool Do()
        {
            bool receivedConnectedCommand = false;
            try
            {
                NetworkStream networkStream = _tcpClient.GetStream();
                Byte[] buffer = new Byte[StreamBuffer.Size];
                // The timer starts before the first read, so its 3000 ms covers the whole wait.
                RunTimer();
                networkStream.ReadTimeout = 3000;
                while (_shouldDo)
                {
                    // Read blocks until data arrives, the stream fails or the read timeout passes.
                    // The stop flag is checked only between reads.
                    int readed = StreamBuffer.ReadFrame(networkStream, buffer);
                    if (readed > 0)
                    {
                        if (CheckIfCommandWasReceived(buffer, readed))
                        {
                            receivedConnectedCommand = true;
                            break;
                        }
                    }
                    else
                    {
                        // A read of 0 bytes: the peer has closed the connection.
                        break;
                    }
                }
                // Restores blocking reads for later users of the stream. This line runs only when
                // the loop ends without an exception.
                networkStream.ReadTimeout = System.Threading.Timeout.Infinite;
            }
            catch (Exception)
            {
                InvokeError();
            }
            return receivedConnectedCommand;
        }

        private void InvokeError()
        {
            StopWaiting();
        }

        private bool CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            bool receivedConnectedCommand = false;
            // The command read, with trailing spaces trimmed, must equal the expected one.
            if ((Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(' ')) == _connectedCommand)
            {
                // The timer is disposed so it cannot fire after the match.
                Stoptimer();
                StopWaiting();
                receivedConnectedCommand = true;
            }
            return receivedConnectedCommand;
        }

        private void RunTimer()
        {
            // Due after 3000 ms with a 1000 ms period, but the first tick disposes the timer, so
            // it fires only once.
            _timer = new Timer(timer_Tick, null, 3000, 1000);
        }

        private void timer_Tick(object state)
        {
            Stoptimer();
            StopWaiting();
        }

        private void StopWaiting()
        {
            _shouldDo = false;
        }

        private void Stoptimer()
        {
            _timer.Dispose();
        }
    }
}
