/*
 * Picks one of two candidate connections for use. The server-side one is tried first, and the
 * client-side one only if the server side is not connected or its handshake fails. On success the
 * chosen connection's own observers are told; this class notifies its own observers only when both
 * attempts fail, asking them to restart the search.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model
{
    class SelectConnection : IObserverObjectDowloader
    {
        ServerConnection _serverConnection;
        ClientConnection _clientConnection;
        List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public SelectConnection(ServerConnection serverConnection, ClientConnection clientConnection)
        {
            _serverConnection = serverConnection;
            _clientConnection = clientConnection;
        }

        public void Do()
        {
            // Short-circuit order, for example: with the server side unconnected and the client
            // side connected and handshaking, the first call returns false, the second returns
            // true, and no restart message is sent.
            if (!SelectServerConnection() && !SelectClientConnection())
                InformObserwers(DownloaderMessage.RestartSearchingConnection, "Wystąpił błąd przy próbie nawiązania połączenia");
        }

        bool SelectClientConnection()
        {
            bool result = false;
            if (_clientConnection.IsDone())
                result = _clientConnection.Select();
            return result;
        }

        bool SelectServerConnection()
        {
            bool result = false;
            if (_serverConnection.IsDone())
                result = _serverConnection.Select();
            return result;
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
