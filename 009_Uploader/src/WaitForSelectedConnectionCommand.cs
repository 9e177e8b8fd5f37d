/*
 * Blocks reading fixed-size frames from a client's stream until one, with its padding trimmed,
 * equals the selected-connection command, and returns true only then. Three things end the wait
 * without success: a read returning 0, the five-minute timer or read timeout, and any exception
 * while reading. Stop and the timer act by clearing the shared loop flag from another thread.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using Uploader.Brain.Model.ClientModel;
using Uploader.Properties;
using TransmissionFiles.Common.Interfaces;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace Uploader
{
    internal class WaitForSelectedConnectionCommand
    {
        private TcpClient _tcpClient;
        private Timer _timer;
        /// <summary>
        /// Once cleared, this flag is never set again, so an instance can wait only once. The loop
        /// only sees the flag between reads, so a blocked Read keeps waiting until data arrives, the
        /// five-minute read timeout passes or the stream fails.
        /// </summary>
        private bool _shouldDo = true;
        private string _connectedCommand;

        public WaitForSelectedConnectionCommand()
        {
            this._connectedCommand = new CommandToString().Get(Command.SelectedConnection);
        }

        public bool Do(TcpClient tcpClient)
        {
            this._tcpClient = tcpClient;
            bool isDone = false;
            
            try
            {
                NetworkStream stream = this._tcpClient.GetStream();
                // 300000 ms is five minutes; a read blocked for longer throws, and the catch turns
                // that into false.
                stream.ReadTimeout = 300000;
                byte[] buffer = new byte[StreamBuffer.Size];
                
                this.RunTimer();
                
                while (this._shouldDo)
                {
                    int readed = StreamBuffer.ReadFrame(stream, buffer);
                    // A result of 0 is treated as the peer closing the stream, which ends the wait
                    // with false.
                    if (readed == 0)
                    {
                        this.Stop();
                        break;
                    }
                    // A result below zero is neither an end nor a match, so the loop reads again.
                    if (readed > 0 && this.CheckIfCommandWasReceived(buffer, readed))
                    {
                        isDone = true;
                        break;
                    }
                }
                // Restores unlimited reads for later users of the same stream; this line is
                // reached only when the loop exits without an exception.
                stream.ReadTimeout = Timeout.Infinite;
            }
            catch (Exception)
            {
                this.InvokeError();
            }

            return isDone;
        }

        public void Stop()
        {
            this.Stoptimer();
            this.StopWaiting();
        }

        private void InvokeError()
        {
            this.StopWaiting();
        }

        private bool CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            bool isCommand = false;
            // The command is matched with the padding spaces the sender added trimmed.
            string message = Encoding.ASCII.GetString(buffer, 0, readed).Trim(' ');
            if (message == this._connectedCommand)
            {
                this.Stoptimer();
                this.StopWaiting();
                isCommand = true;
            }

            return isCommand;
        }

        private void RunTimer()
        {
            // The timer fires after 300000 ms (five minutes), and its callback disposes it, so
            // later periods do not fire.
            this._timer = new Timer(new TimerCallback(this.timer_Tick), null, 300000, 300000);
        }

        private void timer_Tick(Object state)
        {
            this.Stoptimer();
            this.StopWaiting();
        }

        private void StopWaiting()
        {
            this._shouldDo = false;
        }

        private void Stoptimer()
        {
            if (this._timer != null)
                this._timer.Dispose();
        }
    }
}
