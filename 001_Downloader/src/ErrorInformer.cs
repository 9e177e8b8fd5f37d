/*
 * Relays error texts to subscribers. Invoke sends every registered observer the ErrorInformer
 * message with the text as data, synchronously and in registration order. RunDownloader subscribes
 * itself and stops all procedures when it receives one.
 */
using System.Collections.Generic;
using TransmissionFiles.Common;

namespace Downloader
{
    public sealed class ErrorInformer
    {
        List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();


        public void Invoke(string errorMessage)
        {
            InformObserwers(DownloaderMessage.ErrorInformer, errorMessage);
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        void InformObserwers(DownloaderMessage message, object objectData)
        {
            foreach (IWatchingObjectDownloader observer in _obserwers)
            {
                observer.Update(message, objectData);
            }
        }
    }
}
