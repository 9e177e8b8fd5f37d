/*
 * Drives a single outgoing connection attempt. Start runs a timeout timer and a Connector on its
 * own thread, and Update receives the messages from both, forwarding progress to the view and
 * ending the attempt. The disconnect and timeout paths stop the timer and the Connector, record an
 * ErrorCode and send WorkEnded to observers, while a connect error stops only the timer. Success
 * instead wraps the TcpClient in a Client and sends ClientConnectionCreated. Observers added
 * through AddObserver are told at once that this controller is active, which is how an owner
 * learns what to stop on close.
 */
using Downloader.Brain.Model.ClientModel;
using Downloader.Brain.Model.ConnectionAsClientModel;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using Downloader.Brain.View.ConnectionAsClient;
using View = Downloader.Brain.View.ConnectionAsClient;

namespace Downloader.Brain.Controller
{
    class ConnectionAsClientController : IController, IWatchingObjectDownloader, IObserverObjectDowloader
    {
        private IConnectionAsClientView _view;
        private Connector _connector;
        private ConnectingToServerTimeoutChecker _connectingToServerTimeoutChecker;
        /// <summary>
        /// Receivers of WorkEnded and ClientConnectionCreated; they are called on whichever thread
        /// raised the message, including the Connector's worker thread.
        /// </summary>
        private List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public ConnectionAsClientController(IConnectionAsClientView view)
        {
            _connector = new Connector();
            _connectingToServerTimeoutChecker = new ConnectingToServerTimeoutChecker();
            _view = view;
            ViewEvents();
        }

        private void ViewEvents()
        {
            _view.DisconnectRequest += new System.EventHandler(DisconnectRequest);
        }

        /// <summary>
        /// Handles the view's request to disconnect. Both workers are stopped, ConnectingBreak is
        /// recorded and observers get WorkEnded, but the view itself gets no message.
        /// </summary>
        private void DisconnectRequest(object sender, EventArgs e)
        {
            StopConnectingToServerTimeoutChecker();
            StopConnector();
            SetErrorCode(Error.ConnectingBreak);
            InformObserwers(DownloaderMessage.WorkEnded, null);
        }

        /// <summary>
        /// _view is cleared first, so any message still arriving from a worker thread is dropped by
        /// InformView's null check rather than reaching the view.
        /// </summary>
        public void Stop()
        {
            _view = null;
            StopConnectingToServerTimeoutChecker();
            StopConnector();
        }

        /// <summary>
        /// The timer starts before the connector thread, so the countdown is already running when
        /// connecting begins.
        /// </summary>
        public void Start()
        {
            RunConnectingToServerTimeoutChecker();
            RunConnector();
        }

        private void RunConnector()
        {
            // The RunConnector object is not kept. Its constructor starts a thread that subscribes
            // this controller to _connector and runs Connect, so results come back through Update
            // on that thread.
            new RunConnector(_connector, this);
        }

        private void StopConnector()
        {
            // This only clears the Connector's retry flag, so a connect or reply wait already in
            // progress runs to its end first.
            _connector.Stop();
        }

        private void RunConnectingToServerTimeoutChecker()
        {
            _connectingToServerTimeoutChecker.AddObserver(this);
            _connectingToServerTimeoutChecker.Run();
        }

        private void StopConnectingToServerTimeoutChecker()
        {
            _connectingToServerTimeoutChecker.StopTimer();
        }

        private void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        /// <summary>
        /// objectData is cast according to the message: an int for time remaining, a string for
        /// information and errors, and a TcpClient on success. Messages not listed here are
        /// ignored.
        /// </summary>
        public void Update(DownloaderMessage message, object objectData)
        {
            switch (message)
            {
                case DownloaderMessage.TimeRemainingToConnectingToServerTimeout:
                    TimeRemainingToConnectingToServerTimeout((int)objectData);
                    break;
                case DownloaderMessage.ConnectingToServerTimeout:
                    ConnectingToServerTimeout();
                    break;
                case DownloaderMessage.InformationFromConnectorToCommon:
                    InformationFromConnector((string)objectData);
                    break;
                case DownloaderMessage.ConnectingToServerError:
                    ConnectingToServerError((string)objectData);
                    break;
                case DownloaderMessage.ConnectInformationSentFromConnectorAsClient:
                    ConnectionAsClientIsDone((TcpClient)objectData);
                    break;
            }
        }

        private void InformationFromConnector(string message)
        {
            InformView(ConnectionAsClientViewMessage.Information, message);
        }

        /// <summary>
        /// Reached when the Connector cannot build its endpoint or gives up. Its work has already
        /// finished by then, so only the timer needs stopping.
        /// </summary>
        private void ConnectingToServerError(string message)
        {
            StopConnectingToServerTimeoutChecker();
            SetErrorCode(Error.Exception);
            InformView(ConnectionAsClientViewMessage.Error, message);
            InformObserwers(DownloaderMessage.WorkEnded, null);
        }

        private void ConnectingToServerTimeout()
        {
            // Stops the timer and the connector, so no connection is made after work has ended.
            StopConnectingToServerTimeoutChecker();
            StopConnector();
            SetErrorCode(Error.ConnectingToServerTimeout);
            InformView(ConnectionAsClientViewMessage.ConnectingToServerTimeout, null);
            InformObserwers(DownloaderMessage.WorkEnded, null);
        }

        /// <summary>
        /// The countdown is stopped so no timeout follows the success. The wrapped socket then goes
        /// to observers, while the view only learns that a client connected.
        /// </summary>
        private void ConnectionAsClientIsDone(TcpClient tcpClient)
        {
            StopConnectingToServerTimeoutChecker();
            Client client = CreateClientInstance(tcpClient);
            InformView(ConnectionAsClientViewMessage.ClientConnect, null);
            InformObserwers(DownloaderMessage.ClientConnectionCreated, client);
        }

        private Client CreateClientInstance(TcpClient tcpClient)
        {
            Client client = new Client();
            client.SetTcpClient(tcpClient);
            return client;
        }

        private void TimeRemainingToConnectingToServerTimeout(int time)
        {
            InformView(ConnectionAsClientViewMessage.TimeRemainingToTimeout, time);
        }

        private void InformView(ConnectionAsClientViewMessage viewMessage, object data)
        {
            // _view is null after Stop while worker threads may still send messages, so this check
            // keeps those messages from reaching the view.
            if (_view != null)
            {
                _view.Notify(
                   viewMessage,
                   data);
            }
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
            // The new observer receives this controller as ActiveController straight away, before
            // any work message.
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
