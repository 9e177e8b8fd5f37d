/*
 * Sends one protocol command to the server as a step of the transmission procedure and tells
 * observers it was sent, or that sending failed. The wire form and a readable text of the command
 * are both fixed in the constructor; Do sends once unless Stop came first.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;

namespace Uploader.Brain.Model.Transmission
{
    public class SendCommand : ICommand, IObserverObjectUploader
    {
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        string _command;
        bool _shouldDo;
        /// <summary>
        /// Readable name used only in the info message, never on the wire.
        /// </summary>
        string _commandText;
        Client _client;

        public SendCommand(Command command, IWatchingObjectUploader observer, Client client)
        {
            _client = client;
            AddObserver(observer);
            _command = new CommandToString().Get(command);
            _commandText = new CommandToString().GetText(command);
            _shouldDo = true;
        }

        private void Send()
        {
            try
            {
                // The object is discarded, so its constructor is the whole write; if it throws,
                // the info message is skipped and an error is reported instead.
                new WriteToStream(_command, _client);
                Inform();
            }
            catch
            {
                InvokeError();
            }
        }

        public void Do()
        {
            if (_shouldDo)
            {
                Send();
            }
        }

        /// <summary>
        /// Only prevents a later Do; a send already under way is not interrupted.
        /// </summary>
        public void Stop()
        {
            _shouldDo = false;
        }

        private void InvokeError()
        {
            InformObserver(UploaderMessage.Error, Messages.ERROR_OCCURED_WHILE_SENDING_COMMAND);
        }

        private void Inform()
        {
            InformObserver(UploaderMessage.Info, Messages.SENDED_COMMAND + _commandText);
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
