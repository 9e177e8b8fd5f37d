/*
 * Tries to link with the remote device in both directions at once. The Connector dials out as a
 * client while the Server waits for an incoming connection, under one shared timeout checker. A
 * connection finished on either side is parked in ClientConnection or ServerConnection, which
 * share one WaitForReplyIfThisConnectionIsSelected and wait to be selected. When
 * CreateConnectionAsClient or CreateConnectionAsServer arrives, the other side's wait is
 * cancelled, all work is stopped and the chosen TcpClient is handed on as a Client. Cancel,
 * timeout and success all call StopWork; only timeout and success also detach the view event.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

using Uploader.Brain.View.TwoDirectionConnection;
using Uploader.Brain.Model.ConnectionAsClientModel;
using Uploader.Brain.Model.ServerModel;
using Uploader.Brain.Model.ClientModel;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using TransmissionFiles.Common.Errors;

namespace Uploader.Brain.Controller {
    class TwoDirectionConnectionController : IController, IObserverObjectUploader {

        // Variables
        private ITwoDirectionConnectionView _view = null;
        private Connector _connector = null;
        private Server _server = null;            
        private ClientConnection _clientConnection = null;
        private ServerConnection _serverConnection = null;
        private ConnectionTimeoutChecker _connectionTimeoutChecker = null;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();

        // Constructor
        public TwoDirectionConnectionController( ITwoDirectionConnectionView view ) {
            _connector = new Connector();
            _server = new Server();
            // The same instance is given to both wrappers, and this controller subscribes to both
            // before any connection exists.
            WaitForReplyIfThisConnectionIsSelected waitForReplyIfThisConnectionIsSelected = new WaitForReplyIfThisConnectionIsSelected();
            _clientConnection = new ClientConnection( waitForReplyIfThisConnectionIsSelected );
            _clientConnection.AddObserver( this );
            _serverConnection = new ServerConnection( waitForReplyIfThisConnectionIsSelected );
            _serverConnection.AddObserver( this );
            _connectionTimeoutChecker = new ConnectionTimeoutChecker();

            _view = view;
            ViewEvents();
        }

        // Attach events to view
        private void ViewEvents() {
            _view.DisconnectRequest += DisconnectRequest;
        }

        // Events from view
        private void DisconnectRequest( object sender, EventArgs e ) {
            // A cancel does not call Dispose, so the view's DisconnectRequest handler stays
            // attached.
            StopWork();

            SetErrorCode( Error.USER_CANCEL_OPERATION );

            InformObserwers( UploaderMessage.JobDone, null );
        }

        // Methods connect as client and connect as server
        private void StopConnector() {
            _connector.Stop();
        }
        private void StopTryingRunServer() {
            _server.StopTryingRunServer();
        }

        // Start and stop methods
        public void Start() {
            InformObserwers( UploaderMessage.SettingObserver, this );

            // Both directions run at the same time; ConnectionCreated stops whichever one is not
            // used.
            RunConnectingTimeoutChecker();
            RunConnector();
            RunServer();
        }

        // Methods connect to server as client
        private void RunConnector() {
            new RunConnector( _connector, this );
        }

        // Methods connect to server as server
        private void RunServer() {
            new RunServer( this, _server );
        }

        // Connection timeout checker
        private void RunConnectingTimeoutChecker() {
            _connectionTimeoutChecker.AddObserver( this );
            _connectionTimeoutChecker.Run();
        }
        private void StopConnectingTimeoutChecker() {
            _connectionTimeoutChecker.StopTimer();
        }

        // Stop all connection methods
        private void StopWork() {
            // Stops every source of messages: the countdown, the connector's retry loop, the
            // server's start attempts and its wait for a client. Cancel, timeout, success and Stop
            // all call this, so each step must cope with a part that is idle or already stopped.
            StopConnectingTimeoutChecker();
            StopConnector();
            StopTryingRunServer();
            StopWaitingForClientConnection();
        }
        public void Stop() {
            StopWork();
            // Stop detaches the view event but does not clear _view, so InformView can still reach
            // the view afterwards.
            Dispose();
        }

        // Other methods
        private void Dispose() {
            UnsubscribeDisconnectEvent();
        }
        private void UnsubscribeDisconnectEvent() {
            _view.DisconnectRequest -= DisconnectRequest;
        }
        private void StopWaitingForClientConnection() {
            _server.StopWaitingForClientConnection();
        }
        private void SetErrorCode( Error error ) {
            ErrorCode.GetInstance().Set( error );
        }

        // Observer interface
        public void Update( UploaderMessage message, object objectData ) {
            // The Connector's ConnectorInformation and ConnectorError messages have no case here
            // and are ignored, as are all other unlisted messages.
            switch ( message ) {
                case UploaderMessage.CreateConnectionAsClient:
                    ConnectionCreatedAsClient( ( TcpClient )objectData );
                    break;
                case UploaderMessage.CreateConnectionAsServer:
                    ConnectionCreatedAsServer( ( TcpClient )objectData );
                    break;
                case UploaderMessage.TwoDirectionConnectionTimeout:
                    ConnectionTimeout();
                    break;
                case UploaderMessage.TimeRemainingToTwoDirectionConnectionError:
                    TimeRemainingToConnectionTimeout( ( int )objectData );
                    break;
                case UploaderMessage.TwoDirectionConnectionError:
                    TwoDirectionConnectionError( ( string )objectData );
                    break;
                case UploaderMessage.ConnectionAsServerIsDone:
                    ConnectionAsServerIsDone( ( TcpClient )objectData );
                    break;
                case UploaderMessage.ConnectionAsClientIsDone:
                    ConnectionAsClientIsDone( ( TcpClient )objectData );
                    break;
                default:
                    break;
            }
        }

        private void ConnectionAsClientIsDone( TcpClient tcpClient ) {
            // A finished outbound connection is stored and left waiting to be selected; the
            // transmission starts only after a CreateConnectionAsClient message.
            _clientConnection.Set( tcpClient );
            _clientConnection.WaitForSelecting();
        }
        private void ConnectionAsServerIsDone( TcpClient tcpClient ) {
            _serverConnection.Set( tcpClient );
            _serverConnection.WaitForSelecting();
        }

        // Informing from model
        private void TwoDirectionConnectionError( string errorMessage ) {
            // An error only sets the code and informs the view. No work is stopped and no JobDone
            // is sent, so the other direction or the timeout still decides the outcome.
            SetErrorCode( Error.USER_CANCEL_CONNECTING );

            InformView( TwoDirectionConnectionViewMessage.Error, errorMessage );
        }
        private void TimeRemainingToConnectionTimeout( int time ) {
            InformView( TwoDirectionConnectionViewMessage.TimeRemainingToTimeout, time );
        }
        private void ConnectionTimeout() {
            // Everything is stopped before observers hear JobDone, and the view event is detached
            // last so a later disconnect click cannot send a second JobDone.
            StopWork();

            SetErrorCode( Error.CONNECTING_TIMEOUT_IS_OVER );

            InformView( TwoDirectionConnectionViewMessage.ConnectingTimeout, null );
            InformObserwers( UploaderMessage.JobDone, null );

            Dispose();
        }
        private void ConnectionCreatedAsServer( TcpClient tcpClient ) {
            // When the server side is chosen, the parked outbound connection stops waiting for
            // selection; ConnectionCreatedAsClient mirrors this for the server side.
            _clientConnection.StopWaitingForSelecting();
            ConnectionCreated( tcpClient );
        }
        private void ConnectionCreatedAsClient( TcpClient tcpClient ) {
            _serverConnection.StopWaitingForSelecting();
            ConnectionCreated( tcpClient );
        }
        private void ConnectionCreated( TcpClient tcpClient ) {
            // StopWork runs first, so the checker, connector and server are told to stop before
            // the Client goes out through CreateTransmissionView, which MainController uses to
            // start the transmission.
            StopWork();

            Client client = new Client();
            client.SetTcpClient( tcpClient );

            StopConnectingTimeoutChecker();
            InformView( TwoDirectionConnectionViewMessage.ClientConnect, null );
            InformObserwers( UploaderMessage.CreateTransmissionView, client );

            // Detaching the view event means the old view can no longer reach this controller once
            // the transmission view takes over.
            Dispose();
        }

        // Inform view
        private void InformView( TwoDirectionConnectionViewMessage viewMessage, object data ) {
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
            foreach ( var observer in _obserwers ) {
                observer.Update( message, objectData );
            }
        }
    }
}
