/*
 * Makes an outgoing TCP connection to DownloaderParameters.RemoteDeviceIP and Port, then confirms
 * it with a server reply. Connect builds the endpoint and loops: each pass opens a new TcpClient
 * and waits for the reply, repeating while no reply arrives and Stop has not been called. Any
 * exception during a pass ends the loop. Results go to observers as a string message or, on
 * success, as the connected TcpClient. Connect blocks for the whole attempt, which is why
 * RunConnector runs it on a separate thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using System.Collections.Generic;

namespace Downloader.Brain.Model.ConnectionAsClientModel
{
    public sealed class Connector : IObserverObjectDowloader
    {
        private IPEndPoint _remoteTarget;
        private TcpClient _tcpClient;
        /// <summary>
        /// Retry flag for TryConnectingToServer, cleared by Stop and by any exception during a
        /// pass.
        /// </summary>
        private bool _shouldTryRunningServer;
        private List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        public Connector()
        {
            _shouldTryRunningServer = true;
        }

        /// <summary>
        /// Returns false and reports ConnectingToServerError when the endpoint cannot be built, for
        /// example when the address is null or the port lies outside 0 to 65535.
        /// </summary>
        private bool InitConnector()
        {
            bool doOk = false;
            try
            {
                _remoteTarget = new IPEndPoint(DownloaderParameters.RemoteDeviceIP, DownloaderParameters.Port);
                doOk = true;
            }
            catch (Exception ex)
            {
                doOk = false;
                string messageInfo = string.Empty;
                // The user message is chosen by comparing the exception's message text exactly
                // with two fixed strings, one of which names the port parameter. Any other text
                // gets the general address-or-port message.
                switch (ex.Message)
                {
                    case "Określono nieprawidłowy adres IP.":
                        messageInfo = Messages.ADDRESS_IP_IS_NOT_VALID;
                        break;
                    case "Określony argument jest spoza zakresu prawidłowych wartości.\r\nNazwa parametru: port":
                        messageInfo = Messages.PORT_VALUE_IS_OUT_OF_RANGE;
                        break;
                    default:
                        messageInfo = Messages.ADDRESS_IP_OR_PORT_VALUE_IS_NOT_VALID;
                        break;
                }
                ErrorCode.GetInstance().Set(Error.UnableToInitInstance);
                InformObserwers(
                    DownloaderMessage.ConnectingToServerError,
                    messageInfo);
            }
            return doOk;
        }

        public void Connect()
        {
            if (InitConnector())
            {
                InformObserwers(
                    DownloaderMessage.InformationFromConnectorToCommon,
                    Messages.TRYING_CONNECT_TO_SERVER);
                TryConnectingToServer();
            }
        }

        public void Stop()
        {
            _shouldTryRunningServer = false;
        }

        /// <summary>
        /// Retries happen only while passes fail without an exception, that is, when a connection
        /// was made but no reply came. If Stop clears the flag first, the loop ends without success
        /// and CantConnect reports an error.
        /// </summary>
        private void TryConnectingToServer()
        {
            bool connectionExist = false;
            while (_shouldTryRunningServer)
            {
                if (ConnectToServer())
                {
                    connectionExist = true;
                    break;
                }
            }

            if (connectionExist)
            {
                ConnectedSuccessfull();
            }
            else
            {
                CantConnect();
            }
        }

        /// <summary>
        /// Example: the server refuses the connection, so Connect throws, the flag is cleared and
        /// false is returned. The loop then exits and CantConnect reports the failure. A server
        /// that accepts but does not reply in time instead gives false without clearing the flag,
        /// so a fresh TcpClient is tried.
        /// </summary>
        private bool ConnectToServer()
        {
            bool didConnect = false;
            try
            {
                _tcpClient = new TcpClient();
                _tcpClient.Connect(_remoteTarget);
                if (new WaitForServerReply(_tcpClient).Do())
                {
                    didConnect = true;
                }
                else
                {
                    // The socket is closed here because the next pass replaces _tcpClient with a
                    // new one.
                    _tcpClient.Close();
                }
            }
            catch (Exception)
            {
                _shouldTryRunningServer = false;
                if (_tcpClient != null)
                {
                    _tcpClient.Close();
                }
                return didConnect = false;
            }
            return didConnect;
        }

        private void CantConnect()
        {
            InformObserwers(
                DownloaderMessage.ConnectingToServerError,
                Messages.CANT_CONNECT_TO_SERVER);
        }

        private void ConnectedSuccessfull()
        {
            // The open _tcpClient is passed on, and Connector does not close it afterwards.
            InformObserwers(DownloaderMessage.ConnectInformationSentFromConnectorAsClient, _tcpClient);
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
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
