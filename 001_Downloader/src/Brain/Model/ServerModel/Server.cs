/*
 * Listens on DownloaderParameters.Port on all local addresses for one incoming peer and confirms
 * the connection with a reply. Start builds the listener and retries starting it until it succeeds
 * or StopTryingRunServer is called. It then polls for a pending connection until one arrives or
 * StopWaitingForClientConnection is called. An accepted client that receives the reply is passed
 * to observers as a TcpClient, while progress and errors go to observers as strings or the port
 * number. Once started, the listener is stopped whatever the outcome, and Start blocks throughout.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace Downloader.Brain.Model.ServerModel
{
    public sealed class Server : IObserverObjectDowloader
    {
        private TcpListener _listener;
        /// <summary>
        /// Cleared by StopWaitingForClientConnection, which ends the pending-connection poll.
        /// </summary>
        private bool _shouldWaitingForClientConnection;
        /// <summary>
        /// Cleared by StopTryingRunServer, which ends the retries to start the listener.
        /// </summary>
        private bool _shouldTryRunServer;
        private IPEndPoint _ipEndPoint;
        private TcpClient _tcpClient;
        private List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public Server()
        {
            _shouldWaitingForClientConnection = true;
            _shouldTryRunServer = true;
        }

        public void Start()
        {
            if (InitListener())
            {
                InformObserwers(
                    DownloaderMessage.MessageChangeOnLogArea,
                    Messages.TRYING_RUN_SERVER + _ipEndPoint.Port);
                TryRunnigServer();
            }
        }

        private bool InitListener()
        {
            bool initValid = false;
            try
            {
                // IPAddress.Any listens on every local interface. Any exception here is reported
                // with the port-out-of-range message.
                _ipEndPoint = new IPEndPoint(IPAddress.Any, DownloaderParameters.Port);
                _listener = new TcpListener(_ipEndPoint);
                initValid = true;
            }
            catch
            {
                initValid = false;
                ErrorCode.GetInstance().Set(Error.UnableToInitInstance);
                InformObserwers(
                    DownloaderMessage.MessageChangeOnErrorArea,
                    Messages.PORT_VALUE_IS_OUT_OF_RANGE);
            }
            return initValid;
        }

        /// <summary>
        /// A listener that fails to start, for example because the port is busy, is retried at once
        /// with no delay until it starts or the flag is cleared.
        /// </summary>
        private void TryRunnigServer()
        {
            bool didRun = false;
            while (_shouldTryRunServer)
            {
                if (StartServer())
                {
                    didRun = true;
                    break;
                }
            }

            if (didRun)
            {
                ServerStartSuccessFull();
            }
            else
            {
                ServerCantStart();
            }
        }

        private bool StartServer()
        {
            bool didRun = true;
            try
            {
                _listener.Start();
            }
            catch (Exception)
            {
                didRun = false;
            }
            return didRun;
        }

        private void ServerCantStart()
        {
            InformObserwers(
                DownloaderMessage.MessageChangeOnErrorArea,
                Messages.ATTEMPT_TO_START_SERVER_FAILED + _ipEndPoint.Port);
        }

        private void ServerStartSuccessFull()
        {
            InformObserwers(DownloaderMessage.ServerStarted, _ipEndPoint.Port);
            // Only a successful wait leads to accepting and replying. A cancelled wait just logs
            // that no client connected.
            if (WaitForClientConnection())
            {
                AcceptClient();
                SendReplyToClient();
            }
            else
            {
                InformObserwers(
                    DownloaderMessage.MessageChangeOnLogArea,
                    Messages.NO_CLIENT_HAS_CONNECTED);
            }
            // Stopping the listener ends listening but leaves an accepted TcpClient open, so the
            // socket already passed to observers stays usable.
            StopListener();
        }

        private void SendReplyToClient()
        {
            // If the reply cannot be sent, the accepted socket is closed and observers get an
            // error message instead of the socket.
            if (new ConnectedCommand().Send(_tcpClient))
            {
                InformObserwers(
                    DownloaderMessage.ConnectInformationSentFromServer,
                    _tcpClient);
            }
            else
            {
                _tcpClient.Close();
                InformObserwers(
                    DownloaderMessage.CommunicationWithClientError,
                    Messages.UNABLE_TO_COMMUNICATE_WITH_CONNECTED_CLIENT);
            }
        }

        private bool WaitForClientConnection()
        {
            InformObserwers(
                DownloaderMessage.WaitingForClientStarted,
                null);

            bool canDo = true;
            // Pending is polled without sleeping. When the loop exits because a connection is
            // pending, AcceptTcpClient returns that connection without waiting for a new one.
            while (!_listener.Pending())
            {
                if (!_shouldWaitingForClientConnection)
                {
                    canDo = false;
                    break;
                }
            }
            return canDo;
        }

        private void AcceptClient()
        {
            _tcpClient = _listener.AcceptTcpClient();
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

        private void StopListener()
        {
            _listener.Stop();
            InformObserwers(
               DownloaderMessage.MessageChangeOnLogArea,
               Messages.SERVER_STOPPED);
        }

        public void StopTryingRunServer()
        {
            _shouldTryRunServer = false;
        }

        public void StopWaitingForClientConnection()
        {
            _shouldWaitingForClientConnection = false;
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }
    }
}
