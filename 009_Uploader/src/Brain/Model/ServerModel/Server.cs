/*
 * Opens a TCP listener on the configured port on all interfaces, waits for one client, sends it
 * the Connected command and hands the accepted TcpClient to observers. Start runs the whole
 * sequence on the calling thread: InitListener builds the endpoint, TryRunnigServer retries the
 * listener until it starts or is told to stop, then ServerStartSuccessFull waits for a pending
 * connection, accepts it, replies and stops the listener. Two flags, cleared only by the public
 * stop methods, are the only way out of the retry and wait loops. Progress and errors go to
 * observers, not to return values.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common.Interfaces;
using Uploader.Params;

namespace Uploader.Brain.Model.ServerModel
{
    public sealed class Server : IObserverObjectUploader
    {
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        private TcpListener _listener;
        /// <summary>
        /// Both flags start true and are only ever cleared, by the two public stop methods, so each
        /// instance runs its loops once.
        /// </summary>
        private bool _shouldWaitingForClientConnection;
        private bool _shouldTryRunServer;
        private IPEndPoint _ipEndPoint;
        private TcpClient _tcpClient;
        
        public Server()
        {
            _shouldWaitingForClientConnection = true;
            _shouldTryRunServer = true;
        }
        
        public void Start()
        {
            if (InitListener())
            {
                InformObserwers(UploaderMessage.ServerInfo, Messages.TRYING_RUN_SERVER + _ipEndPoint.Port);
                TryRunnigServer();                
            }
        }

        private bool InitListener()
        {
            bool result = false;

            try
            {
                // IPEndPoint throws when the configured port is outside 0 to 65535, which the
                // catch reports as a wrong port range.
                _ipEndPoint = new IPEndPoint(IPAddress.Any, UploaderParameters.Port);
                _listener = new TcpListener(_ipEndPoint);
                result = true;
            }
            catch
            {
                result = false;
                ErrorCode.GetInstance().Set(Error.ServerErrorPortWrongRange);
                InformObserwers(UploaderMessage.ServerError, Messages.PORT_VALUE_IS_OUT_OF_RANGE);
            }

            return result;
        }

        private void TryRunnigServer()
        {
            bool result = false;
            // Retries immediately with no delay; if StopTryingRunServer was called before Start,
            // no attempt is made and ServerCantStart reports failure.
            while(_shouldTryRunServer)
            {
                result = TryStartServer();
                if (result == true)
                {
                    break;
                }
            }

            if (result == true)
            {
                ServerStartSuccessFull();    
            }
            else
            {
                ServerCantStart();
            }           
        }

        private bool TryStartServer()
        {
            bool result = true;

            try
            {
                // Start throws, for example, while another listener holds the port; the caller
                // then simply tries again.
                _listener.Start();
            }
            catch
            {               
                result = false;              
            }

            return result;
        }

        private void ServerCantStart()
        {
            InformObserwers(UploaderMessage.ServerError, Messages.ATTEMPT_TO_START_SERVER_FAILED + _ipEndPoint.Port);
        }

        private void ServerStartSuccessFull()
        {
            InformObserwers(UploaderMessage.ServerStarted, _ipEndPoint.Port);
            // The listener is stopped on both branches, but the accepted client stays open, since
            // stopping a TcpListener does not close clients it has already accepted.
            if (WaitForClientConnection() == true)
            {
                AcceptClient();
                SendReplyToClient();
            }
            else
            {
                InformObserwers(UploaderMessage.ServerInfo, Messages.NO_CLIENT_HAS_CONNECTED);
            }

            StopListener();
        }

        private void SendReplyToClient()
        {
            if (new ConnectedCommand().Send(_tcpClient))
            {
                // Observers receive the live TcpClient itself as the message data.
                InformObserwers(UploaderMessage.ServerConnectionGoodForTransmission, _tcpClient);
            }
            else
            {
                _tcpClient.Close();
                InformObserwers(UploaderMessage.ServerConnectionError, Messages.UNABLE_TO_COMMUNICATE_WITH_CONNECTED_CLIENT);
            }
        }

        private bool WaitForClientConnection()
        {
            InformObserwers(UploaderMessage.ServerWaitingForClientConnection, null);
            bool result = true;
            // Busy-polls Pending without sleeping, so the AcceptTcpClient that follows returns
            // without waiting; only a cleared flag makes this return false.
            while (!(_listener.Pending()))
            {               
                if (!(_shouldWaitingForClientConnection))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        private void AcceptClient()
        {
            _tcpClient = _listener.AcceptTcpClient();
        }

        private void InformObserwers(UploaderMessage message, object objectData)
        {
            // Observers are called synchronously on the server's thread, in the order they were
            // added.
            foreach(IWatchingObjectUploader watchingObject in _obserwers)
            {
                watchingObject.Update(message, objectData);
            }
        }

        private void StopListener()
        {
            _listener.Stop();
            InformObserwers(UploaderMessage.ServerInfo, Messages.SERVER_STOPPED);
        }

        public void StopTryingRunServer()
        {
            _shouldTryRunServer = false;
        }

        public void StopWaitingForClientConnection()
        {
            _shouldWaitingForClientConnection = false;
        }

        public void AddObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Remove(observer);
        }
    }
}
