/*
 * Blocks until the server sends the Connected command on a TcpClient or about three seconds pass,
 * returning true only on that reply. Do reads fixed-size frames in a loop; a one-shot timer and a
 * matching reply both end it by clearing the shared _shouldDo flag, and any read failure clears it
 * too.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TransmissionFiles.Common;

namespace Uploader.Brain.Model.ConnectionAsClientModel
{
    class WaitForServerReply
    {
        TcpClient _tcpClient;
        Timer _timer;
        string _connectedCommand;
        /// <summary>
        /// Cleared by the timer, a matched reply or an error, and never set back, so one instance
        /// waits only once.
        /// </summary>
        bool _shouldDo = true;

        public WaitForServerReply(TcpClient tcpClient)
        {
            _tcpClient = tcpClient;
            _connectedCommand = new CommandToString().Get(Command.Connected);
        }

        public bool Do()
        {
            bool result = false;
            
            try
            {
                NetworkStream ns = _tcpClient.GetStream();
                int previousReadTimeout = ns.ReadTimeout;
                // A 3000 ms read timeout keeps a silent server from blocking a read forever.
                ns.ReadTimeout = 3000;
                byte[] receivedBytes = new byte[StreamBuffer.Size];

                RunTimer();

                while (_shouldDo)
                {
                    // Read blocks for at most the read timeout; the timeout's stop flag is seen
                    // after more data, and a timed-out read ends the wait with an error.
                    int readed = StreamBuffer.ReadFrame(ns, receivedBytes);
                    // A read of 0 bytes: the server has closed the connection.
                    if (readed == 0)
                        break;
                    if (readed > 0 && CheckIfCommandWasReceived(receivedBytes, readed))
                    {
                        result = true;
                        break;
                    }
                }
                // Restored only when the loop exits without an exception.
                ns.ReadTimeout = previousReadTimeout;
            }
            catch (Exception)
            {
                InvokeError();
            }
 
           return result;
        }

         private void InvokeError()
        {
            StopWaiting();
        }

        private bool CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            bool result = false;

            // Frames arrive padded with trailing spaces, so they are trimmed before the exact
            // comparison.
            if(Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(new char[] { ' ' }) == _connectedCommand)
            {
                Stoptimer();
                StopWaiting();
                result = true;
            }
            return result;
        }

        private void RunTimer()
        {
            // First fires after 3000 ms; the tick disposes the timer, so the 1000 ms period never
            // repeats.
            _timer = new Timer(new TimerCallback(timer_Tick), null, 3000, 1000);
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
