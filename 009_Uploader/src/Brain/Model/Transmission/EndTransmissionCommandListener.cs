/*
 * Watches the client's stream on a background thread for the server's TransmissionComplete or
 * DisconnectRequest command and reports whichever comes first to observers. Do returns at once
 * after starting the thread, so the next step in the procedure runs while this one listens on the
 * same stream. The loop ends when a matching command arrives, when Stop clears the shared flag, or
 * when a read throws, which is reported as an error; any other received text is ignored.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;

namespace Uploader.Brain.Model.Transmission
{
    class EndTransmissionCommandListener : ICommand, IObserverObjectUploader
    {
        string _disconnectCommand;
        string _transmissionCompletedCommand;
        List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        /// <summary>
        /// Polled by the listening thread and cleared by Stop, either from that thread after a
        /// match or from outside; Do does nothing once it is false.
        /// </summary>
        bool _shouldDo;
        Client _client;

        public EndTransmissionCommandListener(IWatchingObjectUploader observer, Client client)
        {
            _client = client;
            AddObserver(observer);
            _disconnectCommand = new CommandToString().Get(Command.DisconnectRequest);
            _transmissionCompletedCommand = new CommandToString().Get(Command.TransmissionComplete);
            _shouldDo = true;
        }
        
        private void Start()
        {
            Thread watchingThread = new Thread(() => StarListen());
            watchingThread.Start();          
        }

        private void StarListen()
        {
            try
            {
                NetworkStream ns = _client.GetStream();
                byte[] receivedBytes = new byte[StreamBuffer.Size];
                while (_shouldDo)
                {
                    // Checking DataAvailable first means the loop spins without blocking, so a
                    // cleared flag is noticed even when the server sends nothing.
                    if (ns.DataAvailable)
                    {
                        // One whole command is read, however the network splits it.
                        int readed = StreamBuffer.ReadFrame(ns, receivedBytes);

                        if (readed > 0)
                        {
                            CheckReceivedCommand(receivedBytes, readed);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                InvokeError();
            }
        }

        private void CheckReceivedCommand(byte[] buffer, int readed)
        {
            // Frames are space-padded, so trailing spaces are trimmed before the exact comparison.
            string result = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(new char[] { ' ' });

            if(result == _transmissionCompletedCommand)
            {
                // Stopping first ends the loop even if the observer call throws into the catch
                // below.
                Stop();
                InformObserver(UploaderMessage.TransmissionCompleted, null);
            }
            else if (result == _disconnectCommand)
            {
                Stop();
                InformObserver(UploaderMessage.DisconnectRequestByServer, null);
            }          
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        public void Do()
        {
            if (_shouldDo)
            {
                Start();
            }
        }

        private void InvokeError()
        {

            InformObserver(UploaderMessage.Error, Messages.ERROR_OCCURED_WHILE_LISTENING_FOR_COMMAND);
        }

        private void InformObserver(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader watchingObject in _obserwers)
            {
                watchingObject.Update(message, objectData);
            }
        }

        public void AddObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Remove(observer);
        }
    }
}
