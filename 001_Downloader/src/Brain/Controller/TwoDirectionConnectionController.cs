/*
 * Connects two peers by trying both directions at once. Start runs a connection timeout, a
 * Connector dialing out on its own thread and a Server waiting for the peer to dial in. A socket
 * reported by either side is stored in a ClientConnection or a ServerConnection, and the first
 * report starts a single SelectConnection pass over both stores. The ConnectionCreated message
 * then stops all work, wraps the chosen socket in a Client and passes it to observers. A timeout
 * or a user disconnect stops all work and sends WorkEnded instead, and each of these three endings
 * detaches the view's disconnect handler through Dispose.
 */
using Downloader.Brain.Model.ClientModel;
using Downloader.Brain.Model.ConnectionAsClientModel;
using Downloader.Brain.Model.ServerModel;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using View = Downloader.Brain.View.TwoDirectionConnection;
using Downloader.Brain.View.TwoDirectionConnection;
using Downloader.Brain.Model;

namespace Downloader.Brain.Controller
{
    class TwoDirectionConnectionController : IController, IWatchingObjectDownloader, IObserverObjectDowloader
    {
        private ITwoDirectionConnectionView _view;
        /// <summary>
        /// Set by the first socket report from either side so that SelectConnection runs only once.
        /// It is never cleared.
        /// </summary>
        private bool _isPendingConnection = false;
        private Server _server;
        private Connector _connector;
        private ConnectionTimeoutChecker _connectionTimeoutChecker;
        /// <summary>
        /// Each store holds the socket that one direction produced, and SelectConnection is given
        /// both.
        /// </summary>
        private ServerConnection _serverConnection;
        private ClientConnection _clientConnection;
        private List<IWatchingObjectDownloader> _obserwers { get; set; }

        public TwoDirectionConnectionController(
            ITwoDirectionConnectionView view)
        {
            _obserwers = new List<IWatchingObjectDownloader>();

            _server = new Server();
            _connector = new Connector();

            _clientConnection = new ClientConnection();
            // Both stores are subscribed at construction, before any socket is stored in them.
            _clientConnection.AddObserver(this);

            _serverConnection = new ServerConnection();
            _serverConnection.AddObserver(this);

            _connectionTimeoutChecker = new ConnectionTimeoutChecker();
            _view = view;
            ViewEvents();
        }

        private void ViewEvents()
        {
            _view.DisconnectRequest += new System.EventHandler(DisconnectRequest);
        }

        /// <summary>
        /// Handles a user disconnect. All workers are stopped, ConnectingBreak is recorded and
        /// WorkEnded is sent, then this handler is detached so that a second request does nothing.
        /// </summary>
        private void DisconnectRequest(object sender, EventArgs e)
        {
            StopWork();
            SetErrorCode(Error.ConnectingBreak);
            InformObserwers(DownloaderMessage.WorkEnded, null);
            Dispose();
        }

        private void Dispose()
        {
            UnsubscribeDisconnectEvent();
        }

        private void UnsubscribeDisconnectEvent()
        {
            // Removing a newly built delegate works because delegates for the same method on the
            // same instance compare equal.
            _view.DisconnectRequest -= new System.EventHandler(DisconnectRequest);
        }

        private void StopConnector()
        {
            _connector.Stop();
        }

        private void StopTryingRunServer()
        {
            _server.StopTryingRunServer();
        }

        /// <summary>
        /// The timer starts first, then the outgoing attempt on its own thread, then RunServer with
        /// _server and this controller.
        /// </summary>
        public void Start()
        {
            RunConnectingTimeoutChecker();
            RunConnector();
            RunServer();
        }

        private void RunConnector()
        {
            new RunConnector(_connector, this);
        }

        private void RunServer()
        {
            new RunServer(_server, this);
        }

        private void RunConnectingTimeoutChecker()
        {
            // StopConnectingTimeoutChecker removes these same two handlers before stopping the
            // timer, so later ticks do not reach this controller.
            _connectionTimeoutChecker.ConnectionTimeout += new ConnectionTimeoutChecker.ConnectionTimeoutHandler(ConnectionTimeout);
            _connectionTimeoutChecker.TimeRemainingToConnectionTimeout += new ConnectionTimeoutChecker.TimeRemainingToConnectionTimeoutHandler(TimeRemainingToConnectionTimeout);
            _connectionTimeoutChecker.Run();
        }

        private void StopConnectingTimeoutChecker()
        {
            _connectionTimeoutChecker.ConnectionTimeout -= new ConnectionTimeoutChecker.ConnectionTimeoutHandler(ConnectionTimeout);
            _connectionTimeoutChecker.TimeRemainingToConnectionTimeout -= new ConnectionTimeoutChecker.TimeRemainingToConnectionTimeoutHandler(TimeRemainingToConnectionTimeout);
            _connectionTimeoutChecker.StopTimer();
        }

        /// <summary>
        /// Both server flags are cleared, so the server leaves whichever loop it is in: retrying to
        /// start its listener or polling for a pending client.
        /// </summary>
        private void StopWork()
        {
            StopConnectingTimeoutChecker();
            StopConnector();
            StopTryingRunServer();
            StopWaitingForClientConnection();
        }

        /// <summary>
        /// Shutdown requested by an owner: the same stop and detach as the other endings, but with
        /// no error code and no WorkEnded.
        /// </summary>
        public void Stop()
        {
            StopWork();
            Dispose();
        }

        private void StopWaitingForClientConnection()
        {
            _server.StopWaitingForClientConnection();
        }

        private void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        /// <summary>
        /// objectData is cast according to the message: a TcpClient for socket reports, an int for
        /// time remaining and a string for errors. Other messages are ignored.
        /// </summary>
        public void Update(DownloaderMessage message, object objectData)
        {
            switch (message)
            {
                case DownloaderMessage.ConnectInformationSentFromServer:
                    ConnectionAsServerIsDone((TcpClient)objectData);
                    break;
                case DownloaderMessage.ConnectInformationSentFromConnectorAsClient:
                    ConnectionAsClientIsDone((TcpClient)objectData);
                    break;
                case DownloaderMessage.ConnectionCreated:
                    ConnectionCreated((TcpClient)objectData);
                    break;
                case DownloaderMessage.ConnectionTimeout:
                    ConnectionTimeout();
                    break;
                case DownloaderMessage.TimeRemainingToConnectionTimeout:
                    TimeRemainingToConnectionTimeout((int)objectData);
                    break;
                case DownloaderMessage.ConnectingError:
                    TwoDirectionConnectionError((string)objectData);
                    break;
            }
        }

        private void ConnectionAsClientIsDone(TcpClient tcpClient)
        {
            _clientConnection.Set(tcpClient);
            ClientConnectionHandling();
        }

        private void ConnectionAsServerIsDone(TcpClient tcpClient)
        {
            _serverConnection.Set(tcpClient);
            ClientConnectionHandling();
        }

        /// <summary>
        /// The first socket from either side starts selection, and later reports only update their
        /// store. SelectConnection is observed only for the length of Do, so messages it sends
        /// during Do reach Update.
        /// </summary>
        private void ClientConnectionHandling()
        {
            if (!_isPendingConnection)
            {
                _isPendingConnection = true;
                SelectConnection selectConnection = new SelectConnection(_serverConnection, _clientConnection);
                selectConnection.AddObserver(this);
                selectConnection.Do();
                selectConnection.DeleteObserver(this);
            }
        }

        /// <summary>
        /// This only records the error and informs the view. The timer, connector and server keep
        /// running, and no WorkEnded is sent.
        /// </summary>
        private void TwoDirectionConnectionError(string errorMessage)
        {
            SetErrorCode(Error.Exception);
            InformView(TwoDirectionConnectionViewMessage.Error, errorMessage);
        }

        private void TimeRemainingToConnectionTimeout(int time)
        {
            InformView(TwoDirectionConnectionViewMessage.TimeRemainingToTimeout, time);
        }

        private void ConnectionTimeout()
        {
            StopWork();
            SetErrorCode(Error.ConnectingToServerTimeout);
            InformView(TwoDirectionConnectionViewMessage.ConnectingTimeout, null);
            InformObserwers(DownloaderMessage.WorkEnded, null);
            Dispose();
        }

        /// <summary>
        /// StopWork runs first so that neither direction keeps dialing or listening once a
        /// connection has been chosen. The chosen TcpClient is then wrapped for observers.
        /// </summary>
        private void ConnectionCreated(TcpClient tcpClient)
        {
            StopWork();
            Client client = CreateClientInstance(tcpClient);
            InformView(TwoDirectionConnectionViewMessage.ClientConnect, null);
            InformObserwers(DownloaderMessage.ClientConnectionCreated, client);
            Dispose();
        }

        private Client CreateClientInstance(TcpClient tcpClient)
        {
            Client client = new Client();
            client.SetTcpClient(tcpClient);
            return client;
        }

        private void InformView(TwoDirectionConnectionViewMessage viewMessage, object data)
        {
            if (_view != null)
            {
                _view.Notify(
                    viewMessage,
                    data);
            }
        }

        /// <summary>
        /// The new observer learns at once that this controller is active.
        /// </summary>
        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
            observer.Update(DownloaderMessage.ActiveController, this);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        private void InformObserwers(DownloaderMessage message, object objectData)
        {
            foreach (var observer in _obserwers)
            {
                observer.Update(
                    message,
                    objectData);
            }
        }
    }
}
