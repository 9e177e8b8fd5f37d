/*
 * Keeps the TCP connection accepted on the server side and offers it for selection. Select sends
 * the selected-connection command and waits for the peer's same command, and only when both
 * succeed do observers get ConnectionIsSelected with the TcpClient.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model
{
    using Model.TwoDirectionConnectionModel;

    class ServerConnection : IObserverObjectDowloader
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
