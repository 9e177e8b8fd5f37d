/*
 * Final step of the transmission procedure. Do writes the TransmissionCompleted command as a
 * padded frame and then tells observers TransmissionCompleted with no data. If the write throws,
 * observers get an Error with a fixed text instead. Stop before Do skips the send.
 */
using System;
using TransmissionFiles.Common;
using Downloader.Brain.Model.Transmission.Interfaces;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class is responsibe sending command which shows
    /// that transmission was successfully completed.
    /// </summary>
    class SendCommandTransmissionCompleted : ICommand, IObserverObjectDowloader
    {
        /// <summary>
        /// Starts true and is cleared only by Stop; Do does not clear it.
        /// </summary>
        private Boolean _shouldDo = true;
        private System.Collections.Generic.List<IWatchingObjectDownloader> _obserwers = new System.Collections.Generic.List<IWatchingObjectDownloader>();
        private ClientModel.Client _client;
    
        public SendCommandTransmissionCompleted(IWatchingObjectDownloader observer, ClientModel.Client client)
        {
            _client = client;
            AddObserver(observer);
        }

        #region ICommand

        public void Do()
        {
            if (_shouldDo)
            {
                try
                {
                    // Runs even when the preceding ReadData step ended early, since Transmiter
                    // calls every step in turn.
                    new WriteToStream(GetCommandAsString(), _client);
                    // Runs only when WriteToStream returned, so observers see completion only for
                    // a frame that was handed to the stream.
                    Inform();
                }
                catch
                {
                    InvokeError();
                }
            }
        }

        private string GetCommandAsString()
        {
            return new CommandToString().Get(Command.TransmissionCompleted);
        }

        private void InvokeError()
        {
            InformObserver(DownloaderMessage.Error, "Error occured while sending command");
        }

        private void Inform()
        {
            InformObserver(DownloaderMessage.TransmissionCompleted, null);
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
