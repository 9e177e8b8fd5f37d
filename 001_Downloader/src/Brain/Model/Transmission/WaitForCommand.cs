/*
 * Blocks until the client sends one expected command. The constructor resolves the expected and
 * disconnect command strings. Wait then reads whole frames with StreamBuffer.ReadFrame, compares
 * each one after trimming padding spaces, and reports the result to observers. The wait ends on
 * the expected command, on a closed stream, on an exception or after Stop. Other frames, including
 * the disconnect command, leave it waiting.
 */
using System;
using System.Text;
using Downloader.Brain.Model.Transmission.Interfaces;
using TransmissionFiles.Common;
using System.Net.Sockets;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class to define procedure of waiting for dommand
    /// </summary>
    class WaitForCommand : ICommand, IObserverObjectDowloader
    {
        private String _command;
        /// <summary>
        /// Cleared by Stop and also when the wait finishes, so a second Do call returns at once.
        /// </summary>
        private Boolean _shouldDo;
        private String _disconnectCommand;
        private String _commandText;
        private ClientModel.Client _client;

        System.Collections.Generic.List<IWatchingObjectDownloader> _obserwers = new System.Collections.Generic.List<IWatchingObjectDownloader>();
          
        public WaitForCommand(Command command, IWatchingObjectDownloader observer, ClientModel.Client client)
        {
            _client = client;
            AddObserver(observer);
            _command = new CommandToString().Get(command);
            _commandText = new CommandToString().GetText(command);
            _disconnectCommand = new CommandToString().Get(Command.DisconnectRequest);
            _shouldDo = true;
        }

        /// <summary>
        /// Method to wait for commend
        /// </summary>
        private void Wait()
        {
            try
            {
                NetworkStream stream = _client.GetStream();
                byte[] buffer = new byte[StreamBuffer.Size];

                // Checked once per frame, so Stop takes effect only after the current read
                // returns.
                while (_shouldDo)
                {
                    // One whole command is read, however the network splits it.
                    int readed = StreamBuffer.ReadFrame(stream, buffer);

                    if (readed > 0)
                    {
                        CheckIfCommandWasReceived(buffer, readed);
                    }
                    else
                    {
                        // ReadFrame returned nothing, which is treated as the client closing the
                        // connection, and the wait ends.
                        _shouldDo = false;
                        InformObserver(DownloaderMessage.ClientDisconnected, null);
                    }
                }
            }
            catch(Exception exc)
            {
                // Reported as an Error with the exception text. The exception is not rethrown, so
                // Transmiter moves on to the next step.
                InvokeError(exc.Message);
            }
        }

        private void CheckIfCommandWasReceived(byte[] buffer, int readed)
        {
            // Example: a frame holding the expected command string followed by padding spaces
            // trims to that string and matches, while any extra non-space byte breaks the match.
            String command = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(' ');
            
            if (command == _disconnectCommand)
            {
                // Reported, but the loop keeps reading.
                InformObserver(DownloaderMessage.ClientDisconnected, null);
            }
            else if(command == _command)
            {
                _shouldDo = false;
                Inform();
            }
        }

        #region ICommand

        public void Do()
        {
            if (_shouldDo) { Wait(); }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        #endregion

        private void Inform()
        {
            // The Information text is the CLIENT prefix followed by the command's readable text.
            InformObserver(DownloaderMessage.Information, Messages.CLIENT + _commandText);
        }

        private void InvokeError(String error)
        {
            String errorMessage = String.Format("{0}:{1}", Messages.ERROR_OCCURED_WHILE_WAITING_FOR_COMMAND, error);
            InformObserver(DownloaderMessage.Error, errorMessage);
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
