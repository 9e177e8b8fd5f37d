/*
 * Drives one outbound connection attempt and reports the outcome to registered observers and,
 * until Stop, to a view. Start announces the controller to observers, starts the timeout checker,
 * then launches the Connector on its own thread. The Connector and the checker call back into
 * Update, which routes each message to a handler. Failure, timeout and cancel end in JobDone,
 * while success hands a wrapped Client on with CreateTransmissionView. Observers must be added
 * before Start so they receive SettingObserver.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using Uploader.Brain.View.ConnectionAsClient;
using Uploader.Brain.Model.ConnectionAsClientModel;
using Uploader.Brain.Model.ClientModel;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using TransmissionFiles.Common.Errors;

namespace Uploader.Brain.Controller {
    class ConnectionAsClientController : IController, IObserverObjectUploader {

        // Variables
        private IConnectionAsClientView _view = null;
        private Connector _connector = null;
        private ConnectingToServerTimeoutChecker _connectingToServerTimeoutChecker = null;
        /// <summary>
        /// Messages go out in order of registration: SettingObserver, JobDone and
        /// CreateTransmissionView.
        /// </summary>
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();

        // Constructor
        public ConnectionAsClientController( IConnectionAsClientView view ) {
            _connector = new Connector();
            _connectingToServerTimeoutChecker = new ConnectingToServerTimeoutChecker();

            _view = view;
            ViewEvents();
        }

        // Attach events to view
        private void ViewEvents() {
            _view.DisconnectRequest += DisconnectRequest;
        }

        // Events from view
        private void DisconnectRequest( object sender, EventArgs e ) {
            // StopConnector only clears the Connector's retry flag, so a connect attempt already
            // under way runs to its end and its result still arrives through Update.
            StopConnectingToServerTimeoutChecker();
            StopConnector();

            SetErrorCode( Error.USER_CANCEL_OPERATION );

            InformObserwers( UploaderMessage.JobDone, null );
        }

        // Start and stop methods
        public void Stop() {
            _view = null; // set to null for no informing about changes in the model

            StopConnectingToServerTimeoutChecker();
            StopConnector();
        }
        public void Start() {
            // MainController stores the sender of SettingObserver as its active controller, which
            // is how a close request later reaches Stop.
            InformObserwers( UploaderMessage.SettingObserver, this );

            RunConnectingToServerTimeoutChecker();
            RunConnector();
        }

        // Methods connect to server as client
        private void RunConnector() {
            // The RunConnector object is not kept; its constructor starts a thread that registers
            // this controller on the Connector and calls Connect, so the handlers below run on
            // that thread.
            new RunConnector( _connector, this );
        }
        private void StopConnector() {
            _connector.Stop();
        }
        private void RunConnectingToServerTimeoutChecker() {
            _connectingToServerTimeoutChecker.AddObserver( this );
            _connectingToServerTimeoutChecker.Run();
        }
        private void StopConnectingToServerTimeoutChecker() {
            _connectingToServerTimeoutChecker.StopTimer();
        }
        
        // Other methods
        private void SetErrorCode( Error error ) {
            ErrorCode.GetInstance().Set( error );
        }

        // Observer interface
        public void Update( UploaderMessage message, object objectData ) {
            // Each case casts objectData to what its sender passes: a TcpClient for a finished
            // connection, an int for the remaining time, and a string for connector text. Other
            // messages are ignored.
            switch ( message ) {
                case UploaderMessage.ConnectionAsClientIsDone:
                    ConnectionAsClientIsDone( ( TcpClient )objectData );
                    break;
                case UploaderMessage.TimeRemainingToConnectingToServerTimeout:
                    TimeRemainingToConnectingToServerTimeout( ( int )objectData );
                    break;
                case UploaderMessage.ConnectingToServerTimeout:
                    ConnectingToServerTimeout();
                    break;
                case UploaderMessage.ConnectorInformation:
                    InformationFromConnector( ( string )objectData );
                    break;
                case UploaderMessage.ConnectorError:
                    ConnectingToServerError( ( string )objectData );
                    break;
                default:
                    break;
            }
        }

        // Informing from model
        private void InformationFromConnector( string message ) {
            InformView( ConnectionAsClientViewMessage.Information, message );
        }
        private void ConnectingToServerError( string message ) {
            // Only the checker is stopped: the Connector sends ConnectorError either when
            // InitConnector fails or after its retry loop has ended, so it is no longer trying.
            StopConnectingToServerTimeoutChecker();

            SetErrorCode( Error.USER_CANCEL_CONNECTING );

            InformView( ConnectionAsClientViewMessage.Error, message );
            InformObserwers( UploaderMessage.JobDone, null );
        }
        private void ConnectingToServerTimeout() {
            StopConnectingToServerTimeoutChecker();
            StopConnector();

            SetErrorCode( Error.CONNECTING_TIMEOUT_IS_OVER );

            InformView( ConnectionAsClientViewMessage.ConnectingToServerTimeout, null );
            InformObserwers( UploaderMessage.JobDone, null );
        }
        private void ConnectionAsClientIsDone( TcpClient tcpClient ) {
            // The connector is not stopped here because it reports success only after leaving its
            // loop.
            StopConnectingToServerTimeoutChecker();

            Client client = CreateClientInstance( tcpClient );

            InformView( ConnectionAsClientViewMessage.ClientConnect, null );
            // MainController answers CreateTransmissionView by switching to the transmission view
            // and starting a TransmissionController; no JobDone is sent on this path.
            InformObserwers( UploaderMessage.CreateTransmissionView, client );
        }
        private Client CreateClientInstance( TcpClient tcpClient ) {
            Client client = new Client();
            client.SetTcpClient( tcpClient );

            return client;
        }
        private void TimeRemainingToConnectingToServerTimeout( int time ) {
            InformView( ConnectionAsClientViewMessage.TimeRemainingToTimeout, time );
        }

        // Inform view
        private void InformView( ConnectionAsClientViewMessage viewMessage, object data ) {
            // _view is null after Stop, so late callbacks from the connector or checker are
            // dropped instead of reaching the view.
            if ( _view != null ) {
                _view.Notify( viewMessage, data );
            }
        }

        // Observer IObserver interface
        public void AddObserver( IWatchingObjectUploader observer ) {
            _obserwers.Add( observer );
        }
        public void DeleteObserver( IWatchingObjectUploader observer ) {
            _obserwers.Remove( observer );
        }
        private void InformObserwers( UploaderMessage message, object objectData ) {
            foreach ( var obserwer in _obserwers ) {
                obserwer.Update( message, objectData );
            }
        }
    }
}
