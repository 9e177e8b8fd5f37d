/*
 * Holds the TCP connection made from this side and, when asked, runs the selection handshake on
 * it: it sends the selected-connection command, then waits for the peer's matching one. Observers
 * are notified only after a successful handshake, with ConnectionIsSelected as the message and the
 * TcpClient as data.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model
{
    using Model.TwoDirectionConnectionModel;

    class ClientConnection : IObserverObjectDowloader
    {
        TcpClient _tcpClient;
        List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public void Set(TcpClient tcpClient)
        {
            _tcpClient = tcpClient;
        }

        public bool IsDone()
        {
            bool result = false;
            if (_tcpClient != null)
                result = _tcpClient.Connected;
            return result;
        }

        public bool Select()
        {
            bool result = new InformRemoteSideWhichConnectionIsSelected().Do(_tcpClient);
            if (result)
                InformObserwers(DownloaderMessage.ConnectionIsSelected, _tcpClient);
            return result;
        }

        public TcpClient Get()
        {
            return _tcpClient;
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
