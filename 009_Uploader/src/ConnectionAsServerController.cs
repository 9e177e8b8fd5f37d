/*
 * Runs the server side of connection setup. Start announces the controller to observers, starts
 * the start-server timer and launches the server; from then on, progress comes back through
 * Update. When the server is up, the first timer stops and the port is shown. When waiting for a
 * client begins, a second timer starts, and a connected client is wrapped in a Client and handed
 * to observers as ConnectionEstablished. Failures, timeouts and a user cancel stop the relevant
 * work and end with Disconnected, setting the shared error code on all but the
 * communication-failure path.
 */
using System;
using System.Collections.Generic;
using Uploader.Brain.Controller;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.ServerModel;
using Uploader.Brain.Model.Timeout;
using Uploader.Properties;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ConnectionAsServerController : IController
    {
        private IConnectionAsServerView _view;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        /// <summary>
        /// Points at whichever timer was started last, so Stop and a cancel halt the running one
        /// without knowing the phase; it stays null until Start runs.
        /// </summary>
        private TimeoutChecker _activeTimeoutChecker;
        private Server _server;
        private StartServerTimeoutChecker _startServerTimeoutChecker;
        private WaitingForClientConnectionTimeoutChecker _waitingForClientConnectionTimeoutChecker;

        public ConnectionAsServerController(IConnectionAsServerView view)
        {
            this._server = new Server();
            this._startServerTimeoutChecker = new StartServerTimeoutChecker();
            this._waitingForClientConnectionTimeoutChecker = new WaitingForClientConnectionTimeoutChecker();

            this._view = view;
            this.ViewEvents();
        }

        private void ViewEvents()
        {
            this._view.DisconnectRequest += new EventHandler(this.DisconnectRequest);
        }

        private void DisconnectRequest(object sender, EventArgs e)
        {
            // Clearing the view first means reports that still arrive from the server or the
            // timers are dropped by InformView instead of reaching a view the user has left.
            this._view = null;
            this.StopActiveTimeoutChecker();
            this.StopTryingRunServer();
            this.StopWaitingForClientConnection();
            // The error code is set before Disconnected goes out, so observers handling that
            // message can already read UserCancel.
            this.SetErrorCode(Error.UserCancel);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        public void Start()
        {
            // Passes the controller itself, so observers hold a reference they can call Stop on
            // later.
            this.InformObserwers(UploaderMessage.ControllerCreated, this);

            // The timer starts before the server, so a start that never reports back is still cut
            // off.
            this.RunServerTimeoutChecker();
            this.RunServer();
        }

        /// <summary>
        /// Like a user cancel but silent: no error code is set and no Disconnected message is sent.
        /// </summary>
        public void Stop()
        {
            this._view = null;
            this.StopActiveTimeoutChecker();
            this.StopTryingRunServer();
            this.StopWaitingForClientConnection();
        }

        private void RunServer()
        {
            // Nothing is kept from the created object; the shared Server instance is what Stop and
            // the cancel act on later.
            new RunServer(this, this._server);
        }

        private void StopTryingRunServer()
        {
            this._server.StopTryingRunServer();
        }

        private void StopWaitingForClientConnection()
        {
            this._server.StopWaitingForClientConnection();
        }

        private void RunServerTimeoutChecker()
        {
            // The controller is registered before Run, so the first tick already reaches Update.
            this._startServerTimeoutChecker.AddObserver(this);
            this._startServerTimeoutChecker.Run();
            this._activeTimeoutChecker = this._startServerTimeoutChecker;
        }

        private void StopServerTimeoutChecker()
        {
            this._startServerTimeoutChecker.StopTimer();
        }

        private void RunTimeoutCheckerWaitingForClient()
        {
            this._waitingForClientConnectionTimeoutChecker.AddObserver(this);
            this._waitingForClientConnectionTimeoutChecker.Run();
            this._activeTimeoutChecker = this._waitingForClientConnectionTimeoutChecker;
        }

        private void StopTimeoutCheckerWaitingForClient()
        {
            this._waitingForClientConnectionTimeoutChecker.StopTimer();
        }

        private void StopActiveTimeoutChecker()
        {
            if (this._activeTimeoutChecker != null)
                this._activeTimeoutChecker.StopTimer();
        }

        private void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        /// <summary>
        /// Payloads are unboxed by message type: ServerIsUp and the time messages need an int, the
        /// error and information messages need a string, and ClientConnected needs a TcpClient. A
        /// mismatch throws InvalidCastException. Messages not listed are ignored.
        /// </summary>
        public void Update(UploaderMessage message, object objectData)
        {
            switch (message)
            {
                case UploaderMessage.ClientConnected:
                    this.ConnectionAsServerIsDone((System.Net.Sockets.TcpClient)objectData);
                    break;
                case UploaderMessage.ServerIsUp:
                    this.ServerStartHandling((int)objectData);
                    break;
                case UploaderMessage.TimeRemainingToWaitingForClientTimeout:
                    this.TimeRemainingToWaitingForClientTimeoutHandling((int)objectData);
                    break;
                case UploaderMessage.TimeRemainingToStartServerTimeout:
                    this.TimeRemainingToStartServerTimeout((int)objectData);
                    break;
                case UploaderMessage.ServerStartProblem:
                    this.ServerStartError((string)objectData);
                    break;
                case UploaderMessage.UnableToCommunicateWithClient:
                    this.UnableToCommunicateWithConnectedClient((string)objectData);
                    break;
                case UploaderMessage.ServerInformation:
                    this.InformationFromServer((string)objectData);
                    break;
                case UploaderMessage.StartServerTimeoutOccurred:
                    this.StartServerTimeout();
                    break;
                case UploaderMessage.StartedWaitingForClientConnection:
                    this.StartWaitingForClientConnection();
                    break;
                case UploaderMessage.WaitingForClientConnectionTimeoutOccurred:
                    this.WaitingForClientTimeout();
                    break;
            }
        }

        /// <summary>
        /// Only the start timer is stopped here; the wait-for-client timer starts separately once
        /// StartedWaitingForClientConnection arrives.
        /// </summary>
        private void ServerStartHandling(int port)
        {
            this.StopServerTimeoutChecker();
            this.InformView(ConnectionAsServerViewMessage.ServerStart, port);
        }

        private void InformationFromServer(string message)
        {
            this.InformView(ConnectionAsServerViewMessage.Information, message);
        }

        private void ServerStartError(string errorMessage)
        {
            this.StopServerTimeoutChecker();
            this.SetErrorCode(Error.ServerStartProblem);
            this.InformView(ConnectionAsServerViewMessage.Error, errorMessage);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        private void TimeRemainingToStartServerTimeout(int time)
        {
            this.InformView(ConnectionAsServerViewMessage.TimeRemainingToStartServerTimeout, time);
        }

        private void TimeRemainingToWaitingForClientTimeoutHandling(int time)
        {
            this.InformView(ConnectionAsServerViewMessage.TimeRemainingToWaitingForClientTimeout, time);
        }

        /// <summary>
        /// Abandons the server start, then records Timeout before the view and observers hear of
        /// it, so observers handling Disconnected see Timeout as the cause.
        /// </summary>
        private void StartServerTimeout()
        {
            this.StopTryingRunServer();
            this.SetErrorCode(Error.Timeout);
            this.InformView(ConnectionAsServerViewMessage.StartServerTimeout, null);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        private void StartWaitingForClientConnection()
        {
            this.RunTimeoutCheckerWaitingForClient();
        }

        /// <summary>
        /// Unlike the other failure paths, no error code is set here; the active timer and the
        /// wait for a client are stopped.
        /// </summary>
        private void UnableToCommunicateWithConnectedClient(string errorMessage)
        {
            this.StopActiveTimeoutChecker();
            this.StopWaitingForClientConnection();
            this.InformView(ConnectionAsServerViewMessage.Error, errorMessage);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        /// <summary>
        /// Stops only the wait-for-client timer, which is the active one at this point, then hands
        /// the connection on as a Client. The view is told before the observers.
        /// </summary>
        private void ConnectionAsServerIsDone(System.Net.Sockets.TcpClient tcpClient)
        {
            this.StopTimeoutCheckerWaitingForClient();
            Client client = this.CreateClientInstance(tcpClient);
            this.InformView(ConnectionAsServerViewMessage.ClientConnect, null);
            this.InformObserwers(UploaderMessage.ConnectionEstablished, client);
        }

        private Client CreateClientInstance(System.Net.Sockets.TcpClient tcpClient)
        {
            Client client = new Client();
            client.SetTcpClient(tcpClient);

            return client;
        }

        /// <summary>
        /// The server stops waiting for a client, and Timeout is recorded before the view and
        /// observers are told.
        /// </summary>
        private void WaitingForClientTimeout()
        {
            this.StopWaitingForClientConnection();
            this.SetErrorCode(Error.Timeout);
            this.InformView(ConnectionAsServerViewMessage.WaitingForClientTimeout, null);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        /// <summary>
        /// Every view update goes through here, so a cleared view silently drops it.
        /// </summary>
        private void InformView(ConnectionAsServerViewMessage viewMessage, object data)
        {
            if (this._view != null)
                this._view.Notify(viewMessage, data);
        }

        #region Interface IWatchingObjectUploader methods

        /// <summary>
        /// Duplicates are kept; an observer added twice hears each message twice.
        /// </summary>
        public void AddObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Remove(observer);
        }

        private void InformObserwers(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader fase in this._obserwers)
                fase.Update(message, objectData);
        }	

	#endregion
    }
}
