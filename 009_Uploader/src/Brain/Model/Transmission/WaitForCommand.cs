/*
 * Blocks the transmission thread until the server sends one expected command, then reports it as
 * info. Wait reads fixed-size frames and trims padding spaces before comparing; a zero-byte read,
 * meaning the server closed the connection, or an exception ends the wait with an error message. A
 * DisconnectRequest is reported to observers but does not end the wait, so only the expected
 * command, Stop, a closed connection or an error stop the loop.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;

namespace Uploader.Brain.Model.Transmission
{
    class WaitForCommand : ICommand, IObserverObjectUploader
    {
        string _expectedCommandAsString;
        string _disconnectCommandAsString;
        string _expectedCommandText;
        List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        bool _shouldDo;
        Client _client;

        public WaitForCommand(Command command, IWatchingObjectUploader observer, Client client)
        {
            _client = client;
            AddObserver(observer);
            _expectedCommandAsString = new CommandToString().Get(command);
            _expectedCommandText = new CommandToString().GetText(command);
            // Each instance watches for DisconnectRequest besides its own command, so a disconnect
            // during any handshake step is reported.
            _disconnectCommandAsString = new CommandToString().Get(Command.DisconnectRequest);
            _shouldDo = true;
        }

        private void Wait()
        {
            try
            {
                NetworkStream ns = _client.GetStream();
                byte[] receivedBytes = new byte[StreamBuffer.Size];
                
                while (_shouldDo)
                {
                    // The _shouldDo check happens only between reads, so Stop takes effect once
                    // the current read returns.
                    int readed = StreamBuffer.ReadFrame(ns, receivedBytes);
                    if (readed > 0)
                    {
                        CheckIfCommandWasReceived(receivedBytes, readed);
                    }
                    else
                    {
                        _shouldDo = false;
                        InvokeError();
                    }
                }
            }
            catch (System.Exception)
            {
                InvokeError();
            }
        }

        private void CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            string result = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(new char[] { ' ' });

            // Checked before the expected command; after reporting, the loop keeps reading.
            if (result == _disconnectCommandAsString)
            {
                InformObserver(UploaderMessage.DisconnectRequestByServer, null);
                return;
            }

            if (result == _expectedCommandAsString)
            {
                // Clearing the flag ends the loop and also makes any later Do on this instance a
                // no-op.
                _shouldDo = false;
                Inform();
            }

        }

        public void Do()
        {
            if (_shouldDo)
            {
                Wait();
            }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        private void Inform()
        {
            InformObserver(UploaderMessage.Info, Messages.SERVER + _expectedCommandText);
        }

        private void InvokeError()
        {
            InformObserver(UploaderMessage.Error, Messages.ERROR_OCCURED_WHILE_WAITING_FOR_COMMAND);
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
