/*
 * One send step of the transmission procedure. The constructor turns a Command into its wire
 * string and its readable text once. Do writes the wire string as a padded frame through
 * WriteToStream and then reports Information with the readable text. Any failure becomes an Error
 * message instead of an exception.
 */
using System;
using Downloader.Brain.Model.Transmission.Interfaces;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class to define procedure of sending command
    /// </summary>
    public class SendCommand : ICommand, IObserverObjectDowloader
    {
        /// <summary>
        /// _command is what goes on the wire, while _commandText is used only in the Information
        /// message.
        /// </summary>
        private String _command;
        private Boolean _shouldDo;
        private String _commandText;
        private ClientModel.Client _client;

        private System.Collections.Generic.List<IWatchingObjectDownloader> _obserwers = new System.Collections.Generic.List<IWatchingObjectDownloader>();
          
        public SendCommand(Command command, IWatchingObjectDownloader observer, ClientModel.Client client)
        {
            _client = client;
            AddObserver(observer);
            _command = new CommandToString().Get(command);
            _commandText = new CommandToString().GetText(command);
            // Never cleared after sending, so each further Do call sends the command again, and
            // only Stop prevents it.
            _shouldDo = true;
        }

        private void Send()
        {
            try
            {
                new WriteToStream(_command,_client);
                // Reported only after the write returned without throwing.
                Inform();
            }
            catch (Exception)
            {
                // Exception details are dropped, and observers get the fixed sending-error text.
                InvokeError();
            }
        }

        #region ICommand

        public void Do()
        {
            if (_shouldDo) { Send(); }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        #endregion

        private void InvokeError()
        {
            InformObserver(DownloaderMessage.Error, Messages.ERROR_OCCURED_WHILE_SENDING_COMMAND);
        }

        private void Inform()
        {
            InformObserver(DownloaderMessage.Information, Messages.SENDED_COMMAND + _commandText);
        }

        #region IWatchingObject implementation

        private void InformObserver(DownloaderMessage message, Object objectData)
        {
            foreach (IWatchingObjectDownloader observer in _obserwers)
            {
                observer.Update(message, objectData);
            }
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        #endregion

    }
}
