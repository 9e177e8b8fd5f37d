/*
 * Blocks until the client sends the file size as a frame of decimal digits. It then hands the
 * number to the IFileSize target (the shared ReadData) and reports it as ClientFileSizeInfo.
 * Frames are read whole with StreamBuffer.ReadFrame. A closed stream ends the wait with
 * ClientDisconnected, and any frame that is not a valid Int32 ends it with an Error message.
 */
using System;
using System.Text;
using Downloader.Brain.Model.Transmission.Interfaces;
using TransmissionFiles.Common;
using System.Net.Sockets;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class defines procedure of waiting for file size
    /// </summary>
    class WaitForFileSize : ICommand, IObserverObjectDowloader
    {
        /// <summary>
        /// Kept only to be sent with the ClientFileSizeInfo message.
        /// </summary>
        private int _fileSize;
        private Boolean _shouldDo;
        private String _disconnectCommand;
        private IFileSize _IfileSize;
        private ClientModel.Client _client;

        private System.Collections.Generic.List<IWatchingObjectDownloader> _obserwers = new System.Collections.Generic.List<IWatchingObjectDownloader>();
          
        public WaitForFileSize(IFileSize fileSize, IWatchingObjectDownloader observer, ClientModel.Client client)
        {
            _client = client;
            AddObserver(observer);
            _disconnectCommand = new CommandToString().Get(Command.DisconnectRequest);
            _IfileSize = fileSize;
            _shouldDo = true;
        }

        /// <summary>
        /// Method to wait for file size
        /// </summary>
        private void Wait()
        {
            try
            {
                NetworkStream stream = _client.GetStream();
                byte[] buffer = new byte[StreamBuffer.Size];

                while (_shouldDo)
                {
                    int readed = StreamBuffer.ReadFrame(stream, buffer);

                    if (readed > 0)
                    {
                        // Both checks run on every frame, so a disconnect frame is also passed to
                        // the size parser.
                        CheckIfDisconnectionCommandWasReceived(buffer, readed);
                        CheckIfFileSizeWasReceived(buffer, readed);
                    }
                    else
                    {
                        // Zero bytes from ReadFrame is treated as the connection being closed.
                        _shouldDo = false;
                        InformObserver(DownloaderMessage.ClientDisconnected, null);
                    }
                }
            }
            catch (Exception)
            {
                // Reached on read errors and on a failed parse. The loop ends, and observers get a
                // fixed error text without exception details.
                InvokeError();
            }
        }

        private void CheckIfFileSizeWasReceived(byte[] buffer, int readed)
        {
            String command = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(' ');
            try
            {
                // Int32.Parse accepts an optional sign and surrounding whitespace, so for example
                // "2048" followed by padding gives 2048. Text that is not a number throws
                // FormatException, and a value beyond Int32 throws OverflowException.
                int fileSize = Int32.Parse(command);
                this._fileSize = fileSize;
                // Cleared before the size is handed on, so the wait ends after this frame.
                _shouldDo = false;
                // Must happen before ReadData runs, because ReadData compares its byte count
                // against this value.
                _IfileSize.FileSizeInfo(fileSize);
                Inform();
            }
            catch (Exception)
            {
                // Rethrown unchanged to the catch in Wait.
                throw;
            }
            
        }

        private void CheckIfDisconnectionCommandWasReceived(byte[] buffer, int readed)
        {
            String command = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(' ');
            
            if (command == _disconnectCommand)
            {
                InformObserver(DownloaderMessage.ClientDisconnected, null);
            }
        }

        private void InvokeError()
        {
            InformObserver(DownloaderMessage.Error, Messages.ERROR_OCCURED_WHILE_WAITING_FOR_RECEIVE_FILE_SIZE);
        }

        private void Inform()
        {
            InformObserver(DownloaderMessage.ClientFileSizeInfo, this._fileSize);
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
