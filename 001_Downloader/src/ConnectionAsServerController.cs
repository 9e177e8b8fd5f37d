/*
 * Runs the server-side connection phase and reports its outcome to observers. Start arms a
 * start-server timeout checker and launches the server; messages then arrive through Update.
 * ServerStart stops that checker and shows the port, StartWaitingForClientConnection arms a second
 * checker, and ClientConnected stops it, wraps the TcpClient in a Client and passes it on as
 * ConnectionAsServerIsDone. Every failure, timeout and user disconnect ends with StopTransmission
 * to observers, and all but one also set the shared error code. Stop and DisconnectRequest clear
 * the view, after which view notifications are dropped.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace Downloader
{
    using Brain.View.ConnectionAsServer;
    using Brain.Model.ServerModel;
    using Brain.Model.Timeout;
    using Brain.Model.ClientModel;
    using Brain.Controller;

    class ConnectionAsServerController : IController, IWatchingObjectDownloader, IObserverObjectDowloader
    {
        IConnectionAsServerView _view;
        /// <summary>
        /// Whichever checker was run last, so stopping can end the current phase's timer without
        /// knowing which phase it is. It is null until Start.
        /// </summary>
        TimeoutChecker _activeTimeoutChecker;
        Server _server;
        StartServerTimeoutChecker _startServerTimeoutChecker;
        WaitingForClientConnectionTimeoutChecker _waitingForClientConnectionTimeoutChecker;
        List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public ConnectionAsServerController(IConnectionAsServerView view)
        {
            _server = new Server();
            _startServerTimeoutChecker = new StartServerTimeoutChecker();
            _waitingForClientConnectionTimeoutChecker = new WaitingForClientConnectionTimeoutChecker();
            _view = view;
            ViewEvents();
        }

        void ViewEvents()
        {
            _view.DisconnectRequest += new EventHandler(DisconnectRequest);
        }

        void DisconnectRequest(object sender, EventArgs e)
        {
            // Cleared first, so nothing triggered during shutdown reaches the view.
            _view = null;
            StopActiveTimeoutChecker();
            StopTryingRunServer();
            StopWaitingForClientConnection();
            // Set before observers are told, so the code is already in place when they handle
            // StopTransmission.
            SetErrorCode(Error.UserCloseDownloader);
            InformObserwers(DownloaderMessage.StopTransmission, null);
        }

        public void Start()
        {
            // The checker is armed before the server is launched, so a start that never reports
            // back still times out.
            RunServerTimeoutChecker();
            RunServer();
        }

        public void Stop()
        {
            // The same shutdown as a user disconnect, except that no error code is set and
            // observers are not told.
            _view = null;
            StopActiveTimeoutChecker();
            StopTryingRunServer();
            StopWaitingForClientConnection();
        }

        void RunServer()
        {
            // Only the constructor runs, with this controller passed in; the instance is not kept.
            new RunServer(_server, this);
        }

        void StopTryingRunServer()
        {
            _server.StopTryingRunServer();
        }

        void StopWaitingForClientConnection()
        {
            _server.StopWaitingForClientConnection();
        }

        void RunServerTimeoutChecker()
        {
            _startServerTimeoutChecker.AddObserver(this);
            _startServerTimeoutChecker.Run();
            _activeTimeoutChecker = _startServerTimeoutChecker;
        }

        void StopServerTimeoutChecker()
        {
            // Stops only the start-server checker; _activeTimeoutChecker keeps pointing at it
            // until the waiting checker is run.
            _startServerTimeoutChecker.StopTimer();
        }

        void RunTimeoutCheckerWaitingForClient()
        {
            _waitingForClientConnectionTimeoutChecker.AddObserver(this);
            _waitingForClientConnectionTimeoutChecker.Run();
            // From here on, StopActiveTimeoutChecker stops the waiting checker instead of the
            // start checker.
            _activeTimeoutChecker = _waitingForClientConnectionTimeoutChecker;
        }

        void StopTimeoutCheckerWaitingForClient()
        {
            _waitingForClientConnectionTimeoutChecker.StopTimer();
        }

        void StopActiveTimeoutChecker()
        {
            if (_activeTimeoutChecker != null)
                _activeTimeoutChecker.StopTimer();
        }

        void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        public void Update(DownloaderMessage message, object objectData)
        {
            // Each message fixes objectData's type: int for the port and the remaining times,
            // string for texts, TcpClient for a new client. A different type throws
            // InvalidCastException, and unlisted messages are ignored.
            switch (message)
            {
                case DownloaderMessage.ClientConnected:
                    ConnectionAsServerIsDone((TcpClient)objectData);
                    break;
                case DownloaderMessage.ServerStart:
                    ServerStartHandling((int)objectData);
                    break;
                case DownloaderMessage.TimeRemainingToWaitingTimeout:
                    TimeRemainingToWaitingForClientTimeoutHandling((int)objectData);
                    break;
                case DownloaderMessage.TimeRemainingToStartServerTimeout:
                    TimeRemainingToStartServerTimeout((int)objectData);
                    break;
                case DownloaderMessage.ServerStartError:
                    ServerStartError((string)objectData);
                    break;
                case DownloaderMessage.InformationFromServer:
                    InformationFromServer((string)objectData);
                    break;
                case DownloaderMessage.StartServerTimeout:
                    StartServerTimeout();
                    break;
                case DownloaderMessage.StartWaitingForClientConnection:
                    StartWaitingForClientConnection();
                    break;
                case DownloaderMessage.WaitingForClientTimeout:
                    WaitingForClientTimeout();
                    break;
                case DownloaderMessage.UnableToCommunicateWithConnectedClient:
                    UnableToCommunicateWithConnectedClient((string)objectData);
                    break;
                default:
                    break;
            }
        }

        void ServerStartHandling(int port)
        {
            // Stopped on success, so the start timeout cannot fire after the server is up. The
            // waiting timer starts only with StartWaitingForClientConnection.
            StopServerTimeoutChecker();
            InformView(ConnectionAsServerViewMessage.ServerStart, port);
        }

        void InformationFromServer(string message)
        {
            InformView(ConnectionAsServerViewMessage.Information, message);
        }

        void ServerStartError(string errorMessage)
        {
            StopServerTimeoutChecker();
            SetErrorCode(Error.ErrorDuringCreateServerOnGivenPort);
            InformView(ConnectionAsServerViewMessage.Error, errorMessage);
            InformObserwers(DownloaderMessage.StopTransmission, null);
        }

        void TimeRemainingToStartServerTimeout(int time)
        {
            InformView(ConnectionAsServerViewMessage.TimeRemainingToStartServerTimeout, time);
        }

        void TimeRemainingToWaitingForClientTimeoutHandling(int time)
        {
            InformView(ConnectionAsServerViewMessage.TimeRemainingToWaitingForClientTimeout, time);
        }

        void StartServerTimeout()
        {
            StopTryingRunServer();
            SetErrorCode(Error.Timeout);
            InformView(ConnectionAsServerViewMessage.StartServerTimeout, null);
            InformObserwers(DownloaderMessage.StopTransmission, null);
        }

        void StartWaitingForClientConnection()
        {
            RunTimeoutCheckerWaitingForClient();
        }

        void UnableToCommunicateWithConnectedClient(string errorMessage)
        {
            // Unlike the other failures, this sets no error code, so the code keeps whatever value
            // it held before. The active timer and the wait for a client are stopped.
            StopActiveTimeoutChecker();
            StopWaitingForClientConnection();
            InformView(ConnectionAsServerViewMessage.Error, errorMessage);
            InformObserwers(DownloaderMessage.StopTransmission, null);
        }

        void ConnectionAsServerIsDone(TcpClient tcpClient)
        {
            // The waiting timer is stopped first, so it cannot report a timeout after a client has
            // connected.
            StopTimeoutCheckerWaitingForClient();
            Client client = CreateClientInstance(tcpClient);
            InformView(ConnectionAsServerViewMessage.ClientConnect, null);
            // The Client is handed to observers as the message data; this controller keeps no
            // reference to it.
            InformObserwers(DownloaderMessage.ConnectionAsServerIsDone, client);
        }

        Client CreateClientInstance(TcpClient tcpClient)
        {
            Client client = new Client();
            client.SetTcpClient(tcpClient);
            return client;
        }

        void WaitingForClientTimeout()
        {
            StopWaitingForClientConnection();
            // Timeout is the same code a server start timeout records, so the two cases cannot be
            // told apart by the code alone.
            SetErrorCode(Error.Timeout);
            InformView(ConnectionAsServerViewMessage.WaitingForClientTimeout, null);
            InformObserwers(DownloaderMessage.StopTransmission, null);
        }

        void InformView(ConnectionAsServerViewMessage viewMessage, object data)
        {
            // Null after Stop or DisconnectRequest, so late messages from the server or the
            // checkers are dropped.
            if (_view != null)
                _view.Notify(viewMessage, data);
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
            // Each new observer is told at once, on the calling thread, with
            // StartConnectionAsServer and this controller as data, before any later message.
            observer.Update(DownloaderMessage.StartConnectionAsServer, this);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        void InformObserwers(DownloaderMessage message, object objectData)
        {
            // Observers are called synchronously, in registration order, on the caller's thread.
            foreach (IWatchingObjectDownloader observer in _obserwers)
            {
                observer.Update(message, objectData);
            }
        }
    }
}
