/*
 * Waits on a connected client's stream for the peer's selected-connection command, limited by a
 * 300-second read timeout and a 300-second timer. Do returns true only when a received frame,
 * trimmed of spaces, equals the command text. A closed stream, the timer or any exception ends the
 * wait with false.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model
{
    class WaitForSelectedConnectionCommand
    {
        TcpClient _tcpClient;
        Timer _timer;
        string _connectedCommand;
        /// <summary>
        /// Loop flag, cleared by a match, a closed stream, the timer or an error.
        /// </summary>
        bool _shouldDo = true;
        

        public WaitForSelectedConnectionCommand(TcpClient tcpClient)
        {
            _tcpClient = tcpClient;
            _connectedCommand = new CommandToString().Get(Command.ConnectionSelected);
        }

        public bool Do()
        {
            bool result = false;
            try
            {
                NetworkStream NetworkStream = _tcpClient.GetStream();
                // ReadTimeout is in milliseconds, so each read may wait up to 300 seconds.
                NetworkStream.ReadTimeout = 300 * 1000;
                byte[] buffer = new byte[StreamBuffer.Size];

                RunTimer();

                while (_shouldDo)
                {
                    // Read blocks, so the timer flag is only checked after the next read returns;
                    // a silent peer ends the wait through the read timeout.
                    int readed = StreamBuffer.ReadFrame(NetworkStream, buffer);
                    // A zero return means the peer closed the stream, which ends the wait.
                    if (readed == 0)
                    {
                        Stoptimer();
                        StopWaiting();
                        break;
                    }
                    if (readed > 0)
                        if (CheckIfCommandWasReceived(buffer, readed))
                        {
                            result = true;
                            break;
                        }
                }
                // Reached after a match or a closed stream. Restoring unbounded reads means later
                // use of the same stream is not cut off by this wait's limit.
                NetworkStream.ReadTimeout = System.Threading.Timeout.Infinite;
            }
            catch (Exception)
            {
                InvokeError();
            }
            return result;
        }

        void InvokeError()
        {
            StopWaiting();
        }

        bool CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            bool result = false;
            // The command is matched with its padding removed on both sides.
            string received = Encoding.ASCII.GetString(buffer, 0, readed).Trim(' ');
            if (received == _connectedCommand)
            {
                Stoptimer();
                StopWaiting();
                result = true;
            }
            return result;
        }

        void RunTimer()
        {
            // Due time and period are both 300000 ms. The first tick disposes the timer, so in
            // practice it fires once.
            _timer = new Timer(new TimerCallback(timer_Tick), null, 300 * 1000, 300 * 1000);
        }

        void timer_Tick(object state)
        {
            Stoptimer();
            StopWaiting();
        }

        void StopWaiting()
        {
            _shouldDo = false;
        }

        void Stoptimer()
        {
            _timer.Dispose();
        }
    }
}
