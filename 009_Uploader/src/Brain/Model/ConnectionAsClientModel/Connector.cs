/*
 * Dials the configured remote address and port over TCP and reports the result to its observers.
 * Connect validates the endpoint, then loops. An attempt whose server reply check fails is closed
 * and retried, while any exception ends the loop. Success passes the open TcpClient on with
 * ConnectionAsClientIsDone, and every failure ends in ConnectorError with a message text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

using Uploader.Params;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common.Interfaces;

namespace Uploader.Brain.Model.ConnectionAsClientModel {
    public sealed class Connector : IObserverObjectUploader {

        // Variables
        private IPEndPoint _remoteTarget = null;
        private TcpClient _tcpClient = null;
        /// <summary>
        /// This flag is shared by Stop and the retry loop, and only the constructor sets it true.
        /// After a stop or an exception, a later Connect call reports CantConnect without dialling.
        /// </summary>
        private bool _shouldTryRunningServer;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();

        // Constructor
        public Connector() {
            _shouldTryRunningServer = true;
        }

        // Init
        private bool InitConnector() {
            bool isOK = false;
            try {
                _remoteTarget = new IPEndPoint(
                    UploaderParameters.RemoteDeviceIP,
                    UploaderParameters.Port);
                isOK = true;
            }
            catch ( Exception ex ) {
                isOK = false;

                string errorMessage = string.Empty;
                // The exception's Message is compared with two exact texts. A match picks the
                // address or port message; any other text gets the combined address-or-port
                // message.
                switch ( ex.Message ) {
                    case "Określono nieprawidłowy adres IP.":
                        errorMessage = Messages.ADDRESS_IP_IS_NOT_VALID;
                        break;
                    case "Określony argument jest spoza zakresu prawidłowych wartości.\r\nNazwa parametru: port":
                        errorMessage = Messages.PORT_VALUE_IS_OUT_OF_RANGE;
                        break;
                    default:
                        errorMessage = Messages.ADDRESS_IP_OR_PORT_VALUE_IS_NOT_VALID;
                        break;
                }

                ErrorCode.GetInstance().Set( Error.PARAMETERS_VALUE_IS_NOT_VALID );
                InformObserwers( UploaderMessage.ConnectorError, errorMessage );
            }
            return isOK;
        }

        // Methods
        public void Connect() {
            if ( InitConnector() ) {
                InformObserwers( UploaderMessage.ConnectorInformation, Messages.TRYING_CONNECT_TO_SERVER );
                TryConnectingToServer();
            }
        }
        public void Stop() {
            _shouldTryRunningServer = false;
        }

        // Methods connetion as client
        private void TryConnectingToServer() {
            bool isConnected = false;

            // Example: the TCP connect succeeds but WaitForServerReply returns false, so the
            // socket is closed and the loop dials again. A refused connection throws instead,
            // which clears the flag and ends the loop after one attempt.
            while ( _shouldTryRunningServer ) {
                if ( ConnectToServer() ) {
                    isConnected = true;
                    break;
                }
            }
            if ( isConnected ) {
                ConnectedSuccessfull();
            }
            else {
                CantConnect();
            }
        }
        private bool ConnectToServer() {
            bool isConnected = false;

            try {
                _tcpClient = new TcpClient();
                _tcpClient.Connect( _remoteTarget );
                // The connection counts only once the server's reply check passes; the open
                // TcpClient stays in _tcpClient for ConnectedSuccessfull.
                if ( new WaitForServerReply( _tcpClient ).Do() ) {
                    isConnected = true;
                }
                else {
                    _tcpClient.Close();
                }
            }
            catch ( Exception ) {
                // Clearing the flag here makes any exception final, so TryConnectingToServer falls
                // through to CantConnect.
                _shouldTryRunningServer = false;
                if ( _tcpClient != null ) {
                    _tcpClient.Close();
                }
                return isConnected = false;
            }
            return isConnected;
        }
        private void CantConnect() {
            InformObserwers( UploaderMessage.ConnectorError, Messages.CANT_CONNECT_TO_SERVER );
        }
        private void ConnectedSuccessfull() {
            // Observers receive the live TcpClient; the Connector does not close it on this path.
            InformObserwers( UploaderMessage.ConnectionAsClientIsDone, _tcpClient );
        }

        // Observer IObserver interface
        public void AddObserver( IWatchingObjectUploader observer ) {
            _obserwers.Add( observer );
        }
        public void DeleteObserver( IWatchingObjectUploader observer ) {
            _obserwers.Remove( observer );
        }
        private void InformObserwers( UploaderMessage message, object objectData ) {
            foreach ( IWatchingObjectUploader observer in _obserwers ) {
                observer.Update( message, objectData );
            }
        }
    }
}
